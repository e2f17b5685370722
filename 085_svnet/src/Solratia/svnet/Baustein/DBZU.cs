/*
 * Parses a fixed-width block of pay-continuation data from a text line into string properties. Its
 * length depends on the version string. "04" or "05" give 191 characters, ending in a
 * 100-character reserve field, and any other value, including null, gives 91 characters. The
 * constructor first registers the thirteen common entries, then adds the reserve entry and sets
 * Laenge according to the version. After checking the line length and that the last field ends at
 * Laenge, it stores the helper. It then runs the setters in order until KennungKorrekt turns
 * false.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Baustein Entgeltfortzahlung: Krank, Mutterschutz, Familienpflegezeit, pflegebedingte Freistellung
    /// </summary>
    public class DBZU : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Eine Zeile aus der Quelle</param>
        /// <param name="offset">Die Offset im der Zeile</param>
        /// <param name="dserVersion">Version der DSVZ / DSER-Meldung</param>
        public DBZU(string zeile, int offset, string dserVersion)
        {
            // SteinTyp is set first so that the exception messages can name the block type.
            this.SteinTyp = BauSteinTyp.DBZU;
            // A null or empty line throws before anything else is set up.
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }
            // Laenge is not set here but in the version branch below, after the common fields.
            // Nothing in between reads it.
            this.OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.Zeile = zeile;

            // CFeldHelper selbst aufbauen
            CFeld cFeldHelper = new CFeld(this.Zeile, this.OffSet);
            // The positions are 1-based and inclusive, and the length is end minus start plus one.
            // For example, BRUTMON runs from 39 to 47, which gives 9. The entries are contiguous
            // from 1 to 91, and the setters run in this order, starting with KE.
            cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(this.SetKennung), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZV", new CFeld.Feld.SetValue(this.SetKennzVerarbeitung), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM", new CFeld.Feld.SetValue(this.SetErstZeitrVom), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS", new CFeld.Feld.SetValue(this.SetErstZeitrBis), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAB", new CFeld.Feld.SetValue(this.SetArtAbrechnung), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SFRIST-VOM", new CFeld.Feld.SetValue(this.SetSchutzfristVon), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(31, 38, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SFRIST-BIS", new CFeld.Feld.SetValue(this.SetSchutzfristBis), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(39, 47, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRUTMON", new CFeld.Feld.SetValue(this.SetBruttoMonatlich), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(48, 56, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTG", new CFeld.Feld.SetValue(this.SetNettoTaeglich), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(57, 65, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETMON", new CFeld.Feld.SetValue(this.SetNettoMonatlich), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(66, 74, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZUMUG", new CFeld.Feld.SetValue(this.SetZuschussZumMug), BauSteinTyp.Ohne));
            // NETBESCH and MUTEN are the two Pflichtangabe entries, while the others are
            // Mussangabe.
            cFeldHelper.Add(new CFeld.Feld(75, 83, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NETBESCH", new CFeld.Feld.SetValue(this.SetNettoEntgeltAndereBeschaeftigung), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(84, 91, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "MUTEN", new CFeld.Feld.SetValue(this.SetMutmasslicherEntbindungstag), BauSteinTyp.Ohne));
            
            // dserVersion 04 oder 05 haben laengere Zeilen
            if(dserVersion != null && (dserVersion == "05" || dserVersion == "04"))
            {
                // After MUTEN ends at 91, RESERVE1 fills 92 to 191, which is 100 characters. That
                // makes 191 both the block length and the end position of the last field.
                this.Laenge = 191;
                cFeldHelper.Add(new CFeld.Feld(92, 191, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", new CFeld.Feld.SetValue(this.SetReserve1), BauSteinTyp.Ohne));
            }
            else
            {
                // For null or any other version, no reserve entry is added, and MUTEN, ending at
                // 91, stays last.
                this.Laenge = 91;
            }

            // muss ausreichend groß sein !
            if (this.Zeile.Length < this.Laenge)
            {
                // This compares the whole line length, counted from its first character, with
                // Laenge. For example, a 150-character line with version "05" throws, because it
                // needs 191.
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!"
                                                          , GetSteinTyp(this.SteinTyp)
                                                          , this.Laenge));
            }
            // The StelleBis of the last added entry must equal Laenge. Here that is 191 with
            // RESERVE1 or 91 with MUTEN, so a new field or a changed length must keep the two in
            // step.
            if (this.Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Helper übernehmen
            this.CFeldHelper = cFeldHelper;
            // The setters read through this.CFeldHelper, so it is assigned just above. Each one
            // receives its own field name and index 0.
            foreach (CFeld.Feld f in cFeldHelper.Felder)
            {
                // alle setter iterieren
                f.Setter(f.Name, 0);

                // abbrechen, falls ein fehler aufgetreten ist
                if (!this.KennungKorrekt)
                {
                    // Fields after the point where KennungKorrekt turned false are not read, and
                    // their properties stay null.
                    break;
                }
            }
        }

        /// <summary>
        /// Each Set method is the SetValue delegate of one Feld. It stores the string that
        /// GetFieldValueToString returns for that name and index.
        /// </summary>
        private void SetKennzVerarbeitung(string name, int index)
        {
            this.KennzVerarbeitung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetErstZeitrVom(string name, int index)
        {
            this.ErstZeitrVom = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetErstZeitrBis(string name, int index)
        {
            this.ErstZeitrBis = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArtAbrechnung(string name, int index)
        {
            this.ArtAbrechnung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSchutzfristVon(string name, int index)
        {
            this.SchutzfristVon = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSchutzfristBis(string name, int index)
        {
            this.SchutzfristBis = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBruttoMonatlich(string name, int index)
        {
            this.BruttoMonatlich = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetNettoTaeglich(string name, int index)
        {
            this.NettoTaeglich = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetNettoMonatlich(string name, int index)
        {
            this.NettoMonatlich = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZuschussZumMug(string name, int index)
        {
            this.ZuschussZumMug = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetNettoEntgeltAndereBeschaeftigung(string name, int index)
        {
            this.NettoEntgeltAndereBeschaeftigung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMutmasslicherEntbindungstag(string name, int index)
        {
            this.MutmasslicherEntbindungstag = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// This runs only when the reserve entry was registered, for version "04" or "05".
        /// Otherwise Reserve1 stays null.
        /// </summary>
        private void SetReserve1(string name, int index)
        {
            this.Reserve1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Kennzeichen Verarbeitung
        /// </summary>
        public string KennzVerarbeitung { get; private set; }

        /// <summary>
        /// Beginn des Erstattungszeitraums
        /// </summary>
        public string ErstZeitrVom { get; private set; }

        /// <summary>
        /// Ende des Erstattungszeitraums
        /// </summary>
        public string ErstZeitrBis { get; private set; }

        /// <summary>
        /// Art der Abrechnung
        /// </summary>
        public string ArtAbrechnung { get; private set; }

        /// <summary>
        /// Beginn der Schutzfrist
        /// </summary>
        public string SchutzfristVon { get; private set; }

        /// <summary>
        /// Ende der Schutzfrist
        /// </summary>
        public string SchutzfristBis { get; private set; }

        /// <summary>
        /// Monatliches Bruttoentgelt
        /// </summary>
        public string BruttoMonatlich { get; private set; }

        /// <summary>
        /// Tägliches Nettoentgelt
        /// </summary>
        public string NettoTaeglich { get; private set; }

        /// <summary>
        /// Monatliches Nettoentgelt
        /// </summary>
        public string NettoMonatlich { get; private set; }

        /// <summary>
        /// Zuschuss zum Mutterschaftsgeld
        /// </summary>
        public string ZuschussZumMug { get; private set; }

        /// <summary>
        /// Nettoentgelt aus anderer Beschäftigung
        /// </summary>
        public string NettoEntgeltAndereBeschaeftigung { get; private set; }

        /// <summary>
        /// Mutmaßlicher Entbindungstag
        /// </summary>
        public string MutmasslicherEntbindungstag { get; private set; }

        /// <summary>
        /// Reserviert
        /// </summary>
        public string Reserve1 { get; private set; }
    }
}
