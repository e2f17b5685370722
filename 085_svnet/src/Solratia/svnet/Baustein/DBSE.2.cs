/*
 * Reads one DBSE entry from a fixed-width text line into four string properties: Steuerklasse,
 * Faktor, KinderFreibetrag and BeginnAenderungSteuereckdaten. The constructor picks one of two
 * column layouts from versionsNrAlg and registers each column with a CFeld together with a private
 * setter. It then checks the line length and the end of the layout, stores the CFeld in
 * CFeldHelper and calls the setters in column order. Each setter reads its value from CFeldHelper
 * by field name at index 0, so CFeldHelper must be assigned before the setter loop runs.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    /// <summary>
    /// BESCHREIBUNG: Kennung DBSE
    ///               Die Kennung DBSE ist Bestandteil des Bausteins A_BA-Daten.
    ///               Die Kennung kann bis zu 99-mal pro Mitteilung auftreten.
    ///               Mit der Kennung DBSE werden Daten der Beitragsabrechnung des Arbeitgebers/gemeldeten Unternehmens an den Empfänger übermittelt.
    /// </summary>
    public class DBSE : BausteinGemeinsam
    {
        /// <summary>
        /// Die Datenbausteine DBA beinhalten Daten einer Beitragsabrechnung.
        /// </summary>
        /// <param name="zeile">
        /// Laenge = 20 oder 19
        /// </param>
        /// <param name="offset">
        /// Pflichtangabe (P)
        /// </param>
        /// <param name="versionsNrAlg">
        /// 01, 02 oder 03
        /// </param>
        public DBSE(string zeile, int offset, string versionsNrAlg)
        {
            // SteinTyp is set before the null check so that the exception message can name this
            // entry type through GetSteinTyp.
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBSE;
            if (string.IsNullOrEmpty(zeile))
            {
                // A null or empty line is rejected before any other state is stored.
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            }
            OffSet = offset;
            // MaxAnzahl records an upper bound of 99 occurrences, while this instance counts
            // itself as one through Anzahl.
            MaxAnzahl = 99;
            Anzahl = 1;
            Zeile = zeile;
            // Columns are added below with 1-based, inclusive positions, so the length argument
            // always equals StelleBis minus StelleVon plus one (1..4 gives 4).
            CFeld cFeld = new CFeld(Zeile, OffSet);
            // Only the exact strings "02" and "03" select the 20-character layout, while "01",
            // null or any other value falls to the 19-character layout. The two layouts differ
            // only in the width of KINDER-FREIBETRAG, which moves the date column.
            if (versionsNrAlg == "02" || versionsNrAlg == "03")
            {
                // This value must equal the StelleBis of the last column added in this branch, or
                // the layout check below throws.
                Laenge = 20;
                cFeld.Add(new CFeld.Feld(
                    1,                                              // StelleVon
                    4,                                              // StelleBis
                    4,                                              // Laenge
                    CFeld.Feld.DatenTyp.AlphaNumerisch,             // DatenTyp
                    CFeld.Feld.ArtTyp.Mussangabe,                   // ArtTyp
                    "KE",                                           // Name
                    new CFeld.Feld.SetValue(SetKennung),            // Setter
                    BausteinGemeinsam.BauSteinTyp.Ohne              // BausteinTyp
                    ));
                cFeld.Add(new CFeld.Feld(
                    5,
                    5,
                    1,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Kannangabe,
                    "STEUERKLASSE",
                    new CFeld.Feld.SetValue(SetSteuerklasse),
                    BausteinGemeinsam.BauSteinTyp.Ohne)
                );
                cFeld.Add(new CFeld.Feld(
                    6,
                    9,
                    4,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Kannangabe,
                    "FAKTOR",
                    new CFeld.Feld.SetValue(SetFaktor),
                    BausteinGemeinsam.BauSteinTyp.Ohne)
                );
                cFeld.Add(new CFeld.Feld(
                    10,
                    12,
                    3,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Kannangabe,
                    "KINDER-FREIBETRAG",
                    new CFeld.Feld.SetValue(SetKinderFreibetrag),
                    BausteinGemeinsam.BauSteinTyp.Ohne)
                );
                // KINDER-FREIBETRAG ends at 12 in this layout, so the eight-character date runs
                // from 13 to 20, which matches Laenge.
                cFeld.Add(new CFeld.Feld(
                    13,
                    20,
                    8,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Kannangabe,
                    "AENDERUNGEN STEUERECKDATEN BEGINN",
                    new CFeld.Feld.SetValue(SetBeginnAenderungSteuereckdaten),
                    BausteinGemeinsam.BauSteinTyp.Ohne)
                );

            }
            else
            {
                // Here the last column ends at 19, so the layout check passes with this value.
                Laenge = 19;
                cFeld.Add(new CFeld.Feld(
                    1,                                              // StelleVon
                    4,                                              // StelleBis
                    4,                                              // Laenge
                    CFeld.Feld.DatenTyp.AlphaNumerisch,             // DatenTyp
                    CFeld.Feld.ArtTyp.Mussangabe,                   // ArtTyp
                    "KE",                                           // Name
                    new CFeld.Feld.SetValue(SetKennung),            // Setter
                    BausteinGemeinsam.BauSteinTyp.Ohne              // BausteinTyp
                ));
                cFeld.Add(new CFeld.Feld(
                    5,
                    5,
                    1,
                    CFeld.Feld.DatenTyp.Numerisch,
                    CFeld.Feld.ArtTyp.Kannangabe,
                    "STEUERKLASSE",
                    new CFeld.Feld.SetValue(SetSteuerklasse),
                    BausteinGemeinsam.BauSteinTyp.Ohne)
                );
                cFeld.Add(new CFeld.Feld(
                    6,
                    9,
                    4,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Kannangabe,
                    "FAKTOR", 
                    new CFeld.Feld.SetValue(SetFaktor),
                    BausteinGemeinsam.BauSteinTyp.Ohne)
                );
                // Here KINDER-FREIBETRAG is two characters wide instead of three, which shifts the
                // date to columns 12 to 19.
                cFeld.Add(new CFeld.Feld(
                    10,
                    11,
                    2,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Kannangabe,
                    "KINDER-FREIBETRAG",
                    new CFeld.Feld.SetValue(SetKinderFreibetrag),
                    BausteinGemeinsam.BauSteinTyp.Ohne)
                );
                cFeld.Add(new CFeld.Feld(
                    12,
                    19,
                    8,
                    CFeld.Feld.DatenTyp.AlphaNumerisch,
                    CFeld.Feld.ArtTyp.Kannangabe,
                    "AENDERUNGEN STEUERECKDATEN BEGINN",
                    new CFeld.Feld.SetValue(SetBeginnAenderungSteuereckdaten),
                    BausteinGemeinsam.BauSteinTyp.Ohne)
                );
            }

            // The length is checked only after the layout is chosen, and only as a minimum, so
            // longer lines pass. For example, a 19-character line throws with "02" but is accepted
            // with "01".
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // Changing a column in either branch without also changing Laenge makes every
            // construction fail here.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            }

            // This must be assigned before the loop, because every setter reads through
            // CFeldHelper.
            CFeldHelper = cFeld;
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // The setters run in the order the columns were added, each with index 0, so KE is
                // read first.
                feld.Setter(feld.Name, 0);
                // As soon as KennungKorrekt is false after a setter, the constructor returns, and
                // the properties of the columns not yet read keep their default null.
                if (!KennungKorrekt) { return; }
            }
        }
        private void SetSteuerklasse(string name, int index)
        {
            Steuerklasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The value stays a string even though the column is declared Numerisch, and no conversion
        /// happens here.
        /// </summary>
        public string Steuerklasse { get; private set; }

        private void SetFaktor(string name, int index)
        {
            Faktor = CFeldHelper.GetFieldValueToString(name, index);
        }

        public string Faktor { get; private set; }

        private void SetKinderFreibetrag(string name, int index)
        {
            KinderFreibetrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The value holds two or three characters, depending on the layout chosen by
        /// versionsNrAlg.
        /// </summary>
        public string KinderFreibetrag { get; private set; }

        private void SetBeginnAenderungSteuereckdaten(string name, int index)
        {
            BeginnAenderungSteuereckdaten = CFeldHelper.GetFieldValueToString(name, index);
        }

        public string BeginnAenderungSteuereckdaten { get; private set; }
    }
}
