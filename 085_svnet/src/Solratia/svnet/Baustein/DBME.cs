/*
 * Parses one DBME segment of a fixed-width record string into string properties, choosing the
 * column layout from the version string passed in. The constructor checks the buffer and builds a
 * CFeld table. Each table entry holds a start, end, width, data type, requirement kind, name and
 * setter callback. The constructor checks that the table's end matches Laenge, stores the table in
 * CFeldHelper and then runs each entry's callback in order. Each private setter reads its column
 * back from CFeldHelper by name, so CFeldHelper must be assigned before the callbacks run.
 * Versions 04 to 06 and 03 use 147-character layouts, and any other value uses a 46-character one.
 */
using System;
using SolratiaFeld = Solratia.svnet.Feld.CFeld;

namespace Solratia.svnet.Baustein
{
    public class DBME : BausteinGemeinsam
    {
        /// <summary>
        /// Each property holds the raw column text returned by CFeldHelper.GetFieldValueToString.
        /// It stays null when the chosen layout has no such column, or when the parse loop stopped
        /// early because KennungKorrekt was false.
        /// </summary>
        public string Stornierung { get; private set; }
        /// <summary>
        /// Always read from position 6. The column is named KENNZMIDI in the 04 to 06 layouts and
        /// KENNZGLE in the 03 and default layouts.
        /// </summary>
        public string Midijob { get; private set; }
        public string ZeitraumBeginn { get; private set; }
        public string ZeitraumEnde { get; private set; }
        public string ZahlTage { get; private set; }
        public string Waehrungskennzeichen { get; private set; }
        public string Entgelt { get; private set; }
        public string BeitragsGruppe { get; private set; }
        public string TaetigkeitsSchluessel { get; private set; }
        public string Rechtskreis { get; private set; }
        public string Mehrfachbeschaeftigung { get; private set; }
        /// <summary>
        /// Only filled by the 03 to 06 layouts. The 46-character default layout ends before
        /// position 47.
        /// </summary>
        public string AdditionsPflege { get; private set; }
        /// <summary>
        /// Only filled by the 04, 05 and 06 layouts, at position 48.
        /// </summary>
        public string SaisonArbeitnehmer { get; private set; }
        /// <summary>
        /// Only filled by the 05 and 06 layouts, at positions 49 to 54.
        /// </summary>
        public string EntgeltRentenBerechnung { get; private set; }
        /// <summary>
        /// Trailing filler that always ends at 147. Its width is 100 in 03, 99 in 04 and 93 in 05
        /// and 06, and it stays null in the default layout.
        /// </summary>
        public string Reserve { get; private set; }

        /// <summary>
        /// Initialisiereung des DBME Bausteines
        /// </summary>
        /// <param name="zeile">Feldinhalt CEXCH</param>
        /// <param name="offset">Position im Inhalt ab der gelesen werden soll</param>
        /// <param name="dsmeVersion">Die zu verwendende DSME Bausteinversion (03, 04, 05 oder 06)</param>
        public DBME(string zeile, int offset, string dsmeVersion)
        {
            // Set first so that GetSteinTyp can name the segment in every error message thrown
            // below.
            SteinTyp = BauSteinTyp.DBME;

            // A null or empty buffer is rejected before any other state is set.
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            OffSet = offset;
            // Only one occurrence is parsed, which is why every setter call below passes index 0.
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // Binds the field table to the buffer and the read offset. In each Feld below, the
            // first two arguments are positions counted from 1. The third is the width, which
            // always equals end minus start plus one; for example, 26 to 31 gives 6.
            SolratiaFeld cFeld = new SolratiaFeld(Zeile, OffSet);

            // Cases 04, 05 and 06 share one layout through position 48, and case 03 puts the
            // reserve at 48. Any other value, including null, falls to the default 46-character
            // layout.
            switch (dsmeVersion)
            {
                case "04":
                case "05":
                case "06":
                    {
                        //Länge des Bausteins ohne Kennung
                        Laenge = 147;
                        // KE is the first entry in every layout and is handled by SetKennung. If
                        // KennungKorrekt is false after it, the loop below stops before any other
                        // property is filled.
                        cFeld.Add(new SolratiaFeld.Feld(1, 4, 4, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                        cFeld.Add(new SolratiaFeld.Feld(5, 5, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung));
                        cFeld.Add(new SolratiaFeld.Feld(6, 6, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KENNZMIDI", SetMidijob));
                        cFeld.Add(new SolratiaFeld.Feld(7, 14, 8, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "ZRBG", SetZeitraumBeginn));
                        cFeld.Add(new SolratiaFeld.Feld(15, 22, 8, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "ZREN", SetZeitraumEnde));
                        cFeld.Add(new SolratiaFeld.Feld(23, 24, 2, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "ZLTG", SetZahlTage));
                        cFeld.Add(new SolratiaFeld.Feld(25, 25, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "WG", SetWaehrungskennzeichen));
                        cFeld.Add(new SolratiaFeld.Feld(26, 31, 6, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "EG", SetEntgelt));
                        cFeld.Add(new SolratiaFeld.Feld(32, 35, 4, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "BYGR", SetBeitragsGruppe));
                        cFeld.Add(new SolratiaFeld.Feld(36, 44, 9, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "TTSC", SetTaetigkeitsSchluessel));
                        cFeld.Add(new SolratiaFeld.Feld(45, 45, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KENNZRK", SetRechtskreis));
                        cFeld.Add(new SolratiaFeld.Feld(46, 46, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KENNZMF", SetMehrfachbeschaeftigung));
                        cFeld.Add(new SolratiaFeld.Feld(47, 47, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Kannangabe, "KENNZEICHEN ADDITIONS-PFLEGE", SetAdditionsPflege));
                        cFeld.Add(new SolratiaFeld.Feld(48, 48, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.MussangabeBedingungen, "KENNZSAN", SetSaisonArbeitnehmer));
                        // After position 48 the layouts differ. Version 04 fills the rest with
                        // reserve, while 05 and 06 insert EGRB first.
                        if (dsmeVersion == "04")
                        {
                            cFeld.Add(new SolratiaFeld.Feld(49, 147, 99, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve));
                        }
                        else if (dsmeVersion == "05" || dsmeVersion == "06")
                        {
                            // EGRB takes positions 49 to 54, so the reserve shrinks to 55 to 147,
                            // width 147 - 55 + 1 = 93. The last end stays 147 and still matches
                            // Laenge.
                            cFeld.Add(new SolratiaFeld.Feld(49, 54, 6, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.MussangabeBedingungen, "EGRB", SetEntgeltRentenBerechnung));
                            cFeld.Add(new SolratiaFeld.Feld(55, 147, 93, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve));
                        }
                    }
                    break;
                case "03":
                    {
                        //Länge des Bausteins ohne Kennung
                        Laenge = 147;
                        cFeld.Add(new SolratiaFeld.Feld(1, 4, 4, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                        cFeld.Add(new SolratiaFeld.Feld(5, 5, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung));
                        // Same position and setter as KENNZMIDI in the newer layouts, but under a
                        // different field name. The loop passes feld.Name to the setter, so the
                        // lookup uses this name.
                        cFeld.Add(new SolratiaFeld.Feld(6, 6, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KENNZGLE", SetMidijob));
                        cFeld.Add(new SolratiaFeld.Feld(7, 14, 8, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "ZRBG", SetZeitraumBeginn));
                        cFeld.Add(new SolratiaFeld.Feld(15, 22, 8, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "ZREN", SetZeitraumEnde));
                        cFeld.Add(new SolratiaFeld.Feld(23, 24, 2, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "ZLTG", SetZahlTage));
                        cFeld.Add(new SolratiaFeld.Feld(25, 25, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "WG", SetWaehrungskennzeichen));
                        cFeld.Add(new SolratiaFeld.Feld(26, 31, 6, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "EG", SetEntgelt));
                        cFeld.Add(new SolratiaFeld.Feld(32, 35, 4, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "BYGR", SetBeitragsGruppe));
                        cFeld.Add(new SolratiaFeld.Feld(36, 44, 9, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "TTSC", SetTaetigkeitsSchluessel));
                        cFeld.Add(new SolratiaFeld.Feld(45, 45, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KENNZRK", SetRechtskreis));
                        cFeld.Add(new SolratiaFeld.Feld(46, 46, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KENNZMF", SetMehrfachbeschaeftigung));
                        cFeld.Add(new SolratiaFeld.Feld(47, 47, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Kannangabe, "KENNZEICHEN ADDITIONS-PFLEGE", SetAdditionsPflege));
                        // With no KENNZSAN column, the reserve starts at 48 and has width 100, so
                        // the layout still ends at 147.
                        cFeld.Add(new SolratiaFeld.Feld(48, 147, 100, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve));
                    }
                    break;
                 default:
                    // The short layout ends with KENNZMF at position 46 and has no reserve. The
                    // end check below therefore compares 46 with 46.
                    Laenge = 46;
                    
                    cFeld.Add(new SolratiaFeld.Feld(1, 4, 4, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                    cFeld.Add(new SolratiaFeld.Feld(5, 5, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung));
                    cFeld.Add(new SolratiaFeld.Feld(6, 6, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KENNZGLE", SetMidijob));
                    cFeld.Add(new SolratiaFeld.Feld(7, 14, 8, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "ZRBG", SetZeitraumBeginn));
                    cFeld.Add(new SolratiaFeld.Feld(15, 22, 8, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "ZREN", SetZeitraumEnde));
                    cFeld.Add(new SolratiaFeld.Feld(23, 24, 2, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "ZLTG", SetZahlTage));
                    cFeld.Add(new SolratiaFeld.Feld(25, 25, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "WG", SetWaehrungskennzeichen));
                    cFeld.Add(new SolratiaFeld.Feld(26, 31, 6, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "EG", SetEntgelt));
                    cFeld.Add(new SolratiaFeld.Feld(32, 35, 4, SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "BYGR", SetBeitragsGruppe));
                    cFeld.Add(new SolratiaFeld.Feld(36, 44, 9, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "TTSC", SetTaetigkeitsSchluessel));
                    cFeld.Add(new SolratiaFeld.Feld(45, 45, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KENNZRK", SetRechtskreis));
                    cFeld.Add(new SolratiaFeld.Feld(46, 46, 1, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KENNZMF", SetMehrfachbeschaeftigung));
                    break;
            }

            
            
            //Prüfen ob der Puffer lang genug ist
            if (Zeile.Length < Laenge)
            {
                // Thrown when the buffer string is shorter than Laenge. For example, a
                // 100-character buffer fails against 147 but passes against the default 46.
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
                    GetSteinTyp(SteinTyp), Laenge));
            }

            //Prüfen ob die Liste Felder korrekt ist
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");

            //Reihenfolge der Felder im CFeld enthalten
            CFeldHelper = cFeld;

            // Fills the properties in table order, one setter per column. The loop stops after the
            // first setter that leaves KennungKorrekt false.
            foreach (var feld in cFeld.Felder)
            {
                // Each setter receives its own field name, and index 0 for the single occurrence.
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt)
                    break;
            }
        }

        /// <summary>
        /// Every setter below has the same shape and matches the (name, index) callback stored in
        /// each Feld. It reads the column from CFeldHelper, so it only works after CFeldHelper has
        /// been assigned in the constructor.
        /// </summary>
        private void SetStornierung(string name, int index)
        {
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMidijob(string name, int index)
        {
            Midijob = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumBeginn(string name, int index)
        {
            ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumEnde(string name, int index)
        {
            ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZahlTage(string name, int index)
        {
            ZahlTage = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetWaehrungskennzeichen(string name, int index)
        {
            Waehrungskennzeichen = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEntgelt(string name, int index)
        {
            Entgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragsGruppe(string name, int index)
        {
            BeitragsGruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTaetigkeitsSchluessel(string name, int index)
        {
            TaetigkeitsSchluessel = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetRechtskreis(string name, int index)
        {
            Rechtskreis = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMehrfachbeschaeftigung(string name, int index)
        {
            Mehrfachbeschaeftigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAdditionsPflege(string name, int index)
        {
            AdditionsPflege = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSaisonArbeitnehmer(string name, int index)
        {
            SaisonArbeitnehmer = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Registered only in the 05 and 06 layouts, so in other versions this setter is never
        /// called.
        /// </summary>
        private void SetEntgeltRentenBerechnung(string name, int index)
        {
            EntgeltRentenBerechnung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Used by the 03 to 06 layouts with different start positions. Each layout ends at 147.
        /// </summary>
        private void SetReserve(string name, int index)
        {
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
