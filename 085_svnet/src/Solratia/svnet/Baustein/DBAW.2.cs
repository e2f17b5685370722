/*
 * Parses a fixed-width DBAW record from a text line into string properties, using one of two
 * column layouts chosen by the dslwVersion argument. The constructor validates the line and
 * registers every column with a CFeld helper. It then checks the line length and that the last
 * column ends at Laenge, and runs each column's setter in order. Each setter reads its value back
 * through CFeldHelper, so that property is assigned before the setters run, and parsing stops
 * early once KennungKorrekt is false.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    /// <summary>
    /// Tagesabweichende Beitragsgruppe
    /// </summary>
    public class DBAW : BausteinGemeinsam
    {
        #region Consturctor
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile"></param>
        /// <param name="offset"></param>
        /// <param name="dslwVersion"></param>
        public DBAW(string zeile, int offset, string dslwVersion)
        {
            // SteinTyp is set before any check so that the error messages below can name the block
            // through GetSteinTyp.
            SteinTyp = BauSteinTyp.DBAW;

            // Null and empty lines both end here with an ArgumentException, before OffSet, Zeile
            // or any column is stored.
            if (String.IsNullOrEmpty(zeile))
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));

            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;

            // Felder initialisieren
            var cFeldHelper = new CFeld(Zeile, OffSet);

            // Only the exact strings "07" and "08" select the short layout; every other value,
            // null included, gets the long layout.
            if (dslwVersion == "07" || dslwVersion == "08")
            {
                // Short layout: KE (4) plus three 2-digit columns gives 4 + 2 + 2 + 2 = 10, which
                // is the end position of TG3.
                Laenge = 10;

                cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(5, 6, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG1", new CFeld.Feld.SetValue(SetTage1), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(7, 8, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG2", new CFeld.Feld.SetValue(SetTage2), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(9, 10, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG3", new CFeld.Feld.SetValue(SetTage3), BauSteinTyp.Ohne));
            }
            else
            {
                // Long layout: KE (4) plus three groups of begin (8), end (8) and days (2) gives 4
                // + 3 × 18 = 58, which is the end position of TG3.
                Laenge = 58;

                cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BG1", new CFeld.Feld.SetValue(SetBeginn1), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EN1", new CFeld.Feld.SetValue(SetEnde1), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(21, 22, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG1", new CFeld.Feld.SetValue(SetTage1), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BG2", new CFeld.Feld.SetValue(SetBeginn2), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(31, 38, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EN2", new CFeld.Feld.SetValue(SetEnde2), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(39, 40, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG2", new CFeld.Feld.SetValue(SetTage2), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(41, 48, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BG3", new CFeld.Feld.SetValue(SetBeginn3), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(49, 56, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EN3", new CFeld.Feld.SetValue(SetEnde3), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(57, 58, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG3", new CFeld.Feld.SetValue(SetTage3), BauSteinTyp.Ohne));
            }

            // The full string length is compared with Laenge; with the short layout a 9-character
            // line throws and a 10-character line passes.
            if (Zeile.Length < Laenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));

            // Compares Laenge with the end of the last entry in Felder, so a column table that
            // does not end exactly at Laenge throws here.
            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));

            // Feld für die "CField" - Test Methoden etc. (nachträglich) setzen
            CFeldHelper = cFeldHelper;

            // The assignment to CFeldHelper must stay before this loop, because every setter reads
            // through that property rather than through the local variable.
            foreach (CFeld.Feld feld in cFeldHelper.Felder)
            {
                // Setters run in registration order with index 0, so KE is handled first; if
                // KennungKorrekt is false after a setter, the break leaves the remaining
                // properties null.
                feld.Setter.Invoke(feld.Name, 0);
                if (!KennungKorrekt) break;
            }
        }

        /// <summary>
        /// Each setter copies the column with the given name and index from CFeldHelper into its
        /// property as a string; in the short layout no BG or EN column is registered, so the
        /// Beginn and Ende properties stay null.
        /// </summary>
        private void SetBeginn1(string name, int index)
        {
            Beginn1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEnde1(string name, int index)
        {
            Ende1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTage1(string name, int index)
        {
            Tage1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginn2(string name, int index)
        {
            Beginn2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEnde2(string name, int index)
        {
            Ende2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTage2(string name, int index)
        {
            Tage2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginn3(string name, int index)
        {
            Beginn3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEnde3(string name, int index)
        {
            Ende3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTage3(string name, int index)
        {
            Tage3 = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region Properties
        /// <summary>
        /// All values are kept as the strings returned by GetFieldValueToString; this class
        /// converts none of them to numbers or dates.
        /// </summary>
        public string Beginn1 { get; private set; }
        public string Ende1 { get; private set; }
        public string Tage1 { get; private set; }

        public string Beginn2 { get; private set; }
        public string Ende2 { get; private set; }
        public string Tage2 { get; private set; }

        public string Beginn3 { get; private set; }
        public string Ende3 { get; private set; }
        public string Tage3 { get; private set; }
        #endregion
    }
}
