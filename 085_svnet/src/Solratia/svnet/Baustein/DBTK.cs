using System;
using Solratia.svnet.Feld;

// Alle Klassen, die zum Nutzdaten-Dll gehören, liegen im Solratia.svnet.Baustein-Namespace
// um eine funktionale Trennung von SOLRATIA-svnet BasisDll und SOLRATIA-svnet Nutzdaten zu erhalten.
namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Satzart 10.1 - Datenbaustein Kug (DBTK)
    /// </summary>
    public class DBTK : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">One-Zeile, die für diesen Satzart relevant ist.</param>
        /// <param name="offset">Offset der Stellenangaben.</param>
        /// <param name="dslwVersion">To check what version of DSLW is used</param>
        public DBTK(string zeile, int offset, string dslwVersion)
        {
            // Set before the null check because the exception message uses GetSteinTyp(SteinTyp).
            SteinTyp = BauSteinTyp.DBTK;

            // Prüfung der Zeile, ob sie NULL, empty ist
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // Inhalt der Zeile übergeben, Länge und Offset sind immer
            // gleich groß

            OffSet = offset;
            // Only one occurrence of this block is allowed.
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;
            // Feldparser anwenden
            CFeld feldParser = new CFeld(Zeile, OffSet);

            // Check version to decide which part of the code to use
            // DSLW to select - 07 08 09 10
            if (dslwVersion != null && (dslwVersion == "07" || dslwVersion == "08" || dslwVersion == "09" || dslwVersion == "10"))
            {
                // -----------------------------------
                // **** use the new length of 52 ****
                // -----------------------------------

                // Inhalt der Zeile übergeben, Länge und Offset sind immer
                // gleich groß
                Laenge = 52;

                // Only the exact strings 07, 08, 09 and 10 select this 52-character layout. Any
                // other value, including null, falls to the 44-character layout.
                feldParser.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                feldParser.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRSO", SetBruttoSoll));
                feldParser.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NESO", SetNettoSoll));
                feldParser.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TRKU", SetTransferKug));
                feldParser.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRIS", SetBruttoIst));
                feldParser.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NEIS", SetNettoIst));
                // This is the only field beyond position 44. In the older layout it is never
                // added, so AufstockungsBetrag stays null there.
                feldParser.Add(new CFeld.Feld(45, 52, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AUF-STOCKUNGS-BETRAG", SetAufstockungsBetrag));
            }
            else
            {
                // -----------------------------------
                // **** use the OLD length of 44 ****
                // -----------------------------------

                // Inhalt der Zeile übergeben, Länge und Offset sind immer
                // gleich groß
                Laenge = 44;

                // Felder erfassen - version is not DSLW
                feldParser.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                // Positions 1 to 44 are identical in both branches. An edit to one branch's field
                // table has to be repeated in the other.
                feldParser.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRSO", SetBruttoSoll));
                feldParser.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NESO", SetNettoSoll));
                feldParser.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TRKU", SetTransferKug));
                feldParser.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRIS", SetBruttoIst));
                feldParser.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NEIS", SetNettoIst));
            }



            // The minimum length depends on the branch taken. A 44-character line passes when the
            // version is not 07 to 10, but throws when it is.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
                    GetSteinTyp(SteinTyp),
                    Laenge));
            }

            // The last field must end exactly at Laenge: 52 in the new layout and 44 in the old
            // one. Adding a field at the end without raising Laenge throws here.
            if (Laenge != feldParser.Felder[feldParser.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // Datenvalidierung
            CFeldHelper = feldParser;

            // Validierung der Felder und ihrer Inhalte erfassen
            foreach (CFeld.Feld feld in feldParser.Felder)
            {
                // CFeldHelper is assigned just above because every setter reads from it. Index 0
                // since MaxAnzahl is 1.
                feld.Setter(feld.Name, 0);

                // Kennung passt nicht, schleife abbrechen, die Prüfung des Bausteins wird hier abgebrochen
                if (!KennungKorrekt)
                    return;
            }
        }

        /// <summary>
        /// Bestimmung des Property BruttoSoll
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBruttoSoll(string name, int index)
        {
            // Amounts are kept as the raw field text with no numeric conversion, so leading zeros
            // and blanks survive as read.
            BruttoSoll = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property NettoSoll
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetNettoSoll(string name, int index)
        {
            NettoSoll = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property TransferKug
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetTransferKug(string name, int index)
        {
            TransferKug = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property BruttoIst
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBruttoIst(string name, int index)
        {
            BruttoIst = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property NettoIst
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetNettoIst(string name, int index)
        {
            NettoIst = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property AufstockungsBetrag
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetAufstockungsBetrag(string name, int index)
        {
            AufstockungsBetrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Pflichtfeld<br />
        /// Brutto-Soll
        /// </summary>
        public string BruttoSoll
        {
            get;
            private set;
        }

        /// <summary>
        /// Bedingungsfeld<br />
        /// Netto-Soll<br />
        /// Das Feld ist nur dann mit Werten zu belegen, wenn auch im Datenbaustein Ist (DBIS) ein Wert übergeben wird.<br />
        /// Ansonsten ist das Feld mit Nullen, bzw. Leerzeichen an allen Positionen zu belegen.
        /// </summary>
        public string NettoSoll
        {
            get;
            private set;
        }

        /// <summary>
        /// Pflichtfeld<br />
        /// Transfer-Kug
        /// </summary>
        public string TransferKug
        {
            get;
            private set;
        }

        /// <summary>
        /// Bedingungsfeld<br />
        /// Brutto-Ist<br />
        /// Das Feld ist nur dann mit Werten zu belegen, wenn auch im Datenbaustein Ist (DBIS) ein Wert übergeben wird.<br />
        /// Ansonsten ist das Feld mit Nullen, bzw. Leerzeichen an allen Positionen zu belegen.
        /// </summary>
        public string BruttoIst
        {
            get;
            private set;
        }

        /// <summary>
        /// Bedingungsfeld<br />
        /// Netto-Ist<br />
        /// Das Feld ist nur dann mit Werten zu belegen, wenn auch im Datenbaustein Ist (DBIS) ein Wert übergeben wird.<br />
        /// Ansonsten ist das Feld mit Nullen, bzw. Leerzeichen an allen Positionen zu belegen.
        /// </summary>
        public string NettoIst
        {
            get;
            private set;
        }

        /// <summary>
        /// Aufstockungsbetrag
        /// </summary>
        public string AufstockungsBetrag
        {
            get;
            private set;
        }
    }
}
