/*
 * Parses one fixed-width text line into the string properties of a Teil-k proof record. The
 * constructor builds a CFeld helper over the line and offset and registers each field with its
 * position, width, data type, requirement and a setter callback. The field table depends on the
 * DSLW version. The constructor then checks the line length and the table length, and finally
 * calls every setter once. Each setter reads its field's value back through the shared CFeldHelper
 * member.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    using Feld = SOLRATIA.svnet.Feld.CFeld.Feld;

    /// <summary>
    /// Der DBTK ist die Nachweiszeile je Bezugszeitraum (Teil k) des
    /// Bescheinigungsbausteins Insolvenzgeld und Abführung von
    /// Übergangsdaten (DB)
    /// </summary>
    public class DBTK : BausteinGemeinsam
    {
        /// <summary>
        /// Throws ArgumentException for a null or empty line, for a line shorter than Laenge, or
        /// for a field table whose last end position differs from Laenge.
        /// </summary>
        public DBTK(string zeile, int offset, string dslwVersion)
        {
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBTK;
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(this.SteinTyp)));
            }
            else
            {
                this.OffSet = offset;
                // MaxAnzahl and Anzahl are both 1, so this block holds one occurrence, and the
                // setters are called with index 0.
                this.MaxAnzahl = 1;
                this.Anzahl = 1;

                this.Zeile = zeile;
                var CFeldHelper = new CFeld(Zeile, OffSet);

                // Worked example: version "07" or "08" registers seven fields ending at position
                // 52, so Laenge is 52. Any other value, including null, registers six fields
                // ending at 44, and AufstockungsBetrag then stays null.
                if (dslwVersion == "07" || dslwVersion == "08")
                {
                    this.Laenge = 52;

                    // Positions are 1-based and inclusive, with width equal to end minus start
                    // plus one; for example, 5 to 12 gives 8 characters.
                    CFeldHelper.Add(new Feld(1, 4, 4, Feld.DatenTyp.AlphaNumerisch, Feld.ArtTyp.Mussangabe, "KE", SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne) );
                    CFeldHelper.Add(new Feld(5, 12, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "BRSO", SetBruttoSoll, BausteinGemeinsam.BauSteinTyp.Ohne) );
                    CFeldHelper.Add(new Feld(13, 20, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "NESO", SetNettoSoll, BausteinGemeinsam.BauSteinTyp.Ohne) );
                    CFeldHelper.Add(new Feld(21, 28, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TRKU", SetTransferKug, BausteinGemeinsam.BauSteinTyp.Ohne) );
                    CFeldHelper.Add(new Feld(29, 36, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "BRIS", SetBruttoIst, BausteinGemeinsam.BauSteinTyp.Ohne) );
                    CFeldHelper.Add(new Feld(37, 44, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "NEIS", SetNettoIst, BausteinGemeinsam.BauSteinTyp.Ohne) );
                    CFeldHelper.Add(new Feld(45, 52, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "AUF-STOCKUNGS-BETRAG", SetAufstockungsBetrag, BausteinGemeinsam.BauSteinTyp.Ohne) );
                }
                else 
                {
                    // Must equal the end position of the last field in this branch, which is NEIS
                    // at 44.
                    this.Laenge = 44;

                    CFeldHelper.Add(new Feld(1, 4, 4, Feld.DatenTyp.AlphaNumerisch, Feld.ArtTyp.Mussangabe, "KE", SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                    CFeldHelper.Add(new Feld(5, 12, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "BRSO", SetBruttoSoll, BausteinGemeinsam.BauSteinTyp.Ohne));
                    CFeldHelper.Add(new Feld(13, 20, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "NESO", SetNettoSoll, BausteinGemeinsam.BauSteinTyp.Ohne));
                    CFeldHelper.Add(new Feld(21, 28, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TRKU", SetTransferKug, BausteinGemeinsam.BauSteinTyp.Ohne));
                    CFeldHelper.Add(new Feld(29, 36, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "BRIS", SetBruttoIst, BausteinGemeinsam.BauSteinTyp.Ohne));
                    CFeldHelper.Add(new Feld(37, 44, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "NEIS", SetNettoIst, BausteinGemeinsam.BauSteinTyp.Ohne));
                }

                // Prüfung Zeilenlänge
                if (this.Zeile.Length < this.Laenge)
                {
                    // Example: a 44-character line under version "08" fails here because 44 is
                    // less than 52. The comparison uses the whole string length.
                    throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
                }

                // Prüfung Länge des zugrunde liegenden Datensatzes
                if (this.Laenge != CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].StelleBis)
                {
                    // Only the last registered field is compared, so fields must be added in
                    // ascending position order for this check to be meaningful.
                    throw new ArgumentException(String.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(this.SteinTyp)));
                }

                // The setters read this member, not the local variable of the same name, so this
                // assignment must come before the initialisation loop.
                this.CFeldHelper = CFeldHelper;

                // Alle Felder einmal initialisieren
                foreach (var feld in CFeldHelper.Felder)
                {
                    // Index 0 selects the single occurrence. KE is registered first, so its setter
                    // runs before any other field is read.
                    feld.Setter(feld.Name, 0);
                    if (!this.KennungKorrekt)
                    {
                        // When the identifier check fails, the remaining setters are skipped, and
                        // their properties keep their default null.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Bruttoarbeitseinkommen für den Bezugszeitraum lt. Soll-Berechnung.
        /// </summary>
        public string BruttoSoll { get; private set; }

        /// <summary>
        /// Nettoarbeitseinkommen für den Bezugszeitraum lt. Soll-Berechnung.
        /// </summary>
        public string NettoSoll { get; private set; }

        /// <summary>
        /// Transferkurzarbeitergeld für den Bezugszeitraum.
        /// </summary>
        public string TransferKug { get; private set; }

        /// <summary>
        /// Bruttoarbeitseinkommen für den Bezugszeitraum. (lt. Ist-Meldung des SV-Entgelts)
        /// </summary>
        public string BruttoIst { get; private set; }

        /// <summary>
        /// Nettoarbeitseinkommen für den Bezugszeitraum (lt. Ist-Meldung des SV-Entgelts)
        /// </summary>
        public string NettoIst { get; private set; }

        /// <summary>
        /// Aufstockungsbetrag lt. Soll-Berechnung (nur bei dslwVersion "07" und "08").
        /// </summary>
        public string AufstockungsBetrag { get; private set; }

        #region Setter

        /// <summary>
        /// Each setter stores the helper's string for the given field name and occurrence index.
        /// The setter is called through the delegate passed to its Feld, not directly.
        /// </summary>
        private void SetBruttoSoll(string name, int index)
        {
            BruttoSoll = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetNettoSoll(string name, int index)
        {
            NettoSoll = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTransferKug(string name, int index)
        {
            TransferKug = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBruttoIst(string name, int index)
        {
            BruttoIst = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetNettoIst(string name, int index)
        {
            NettoIst = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAufstockungsBetrag(string name, int index)
        {
            // Only reached when the 52-character table is in use, because only that table
            // registers a field with this setter.
            AufstockungsBetrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
    }
}
