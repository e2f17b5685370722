/*
 * Parses a 95-character DBBG record into eighteen string properties, one for each column after the
 * four-character KE column. The constructor rejects an empty line and registers all nineteen
 * columns with a CFeld helper in position order. It then checks the line length and that the last
 * column ends at Laenge, and calls each column's setter in that order. The setters read through
 * CFeldHelper, so it is assigned before the loop; the loop stops as soon as KennungKorrekt is
 * false, which leaves the later properties null.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    /// <summary>
    /// Beitragsgruppenbaustein
    /// </summary>
    public class DBBG : BausteinGemeinsam
    {
        #region Consturctor
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile"></param>
        /// <param name="offset"></param>
        public DBBG(string zeile, int offset)
        {
            // SteinTyp is set first so that the messages of every ArgumentException below can name
            // the block.
            SteinTyp = BauSteinTyp.DBBG;

            // Null and empty lines both throw here, before any other state is stored.
            if (String.IsNullOrEmpty(zeile))
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));

            // Length from the columns below: 4 + 1 + 6 × 7 + 2 × 8 + 1 + 2 + 6 × 1 + 23 = 95.
            Laenge = 95;

            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;

            // Felder initialisieren
            var cFeldHelper = new CFeld(Zeile, OffSet);

            // The columns are contiguous, each starting one position after the previous one ends
            // (1..4, 5..5, 6..12 and so on up to 73..95); only the last entry is compared with
            // Laenge below, so a gap or overlap earlier in the list is not caught by that check.
            cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", new CFeld.Feld.SetValue(SetStornierung), BauSteinTyp.Ohne));
            // The six 7-character columns at positions 6 to 47 feed, in order, KvEntgeltLaufend,
            // RvEntgeltLaufend, AvEntgeltLaufend and then the three Einmal properties.
            cFeldHelper.Add(new CFeld.Feld(6, 12, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "GAEGKV", new CFeld.Feld.SetValue(SetKvEntgeltLaufend), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(13, 19, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GAEGRV", new CFeld.Feld.SetValue(SetRvEntgeltLaufend), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(20, 26, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GAEGAlV", new CFeld.Feld.SetValue(SetAvEntgeltLaufend), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(27, 33, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EGAKV", new CFeld.Feld.SetValue(SetKvEntgeltEinmal), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(34, 40, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EGARV", new CFeld.Feld.SetValue(SetRvEntgeltEinmal), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(41, 47, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EGAAV", new CFeld.Feld.SetValue(SetAvEntgeltEinmal), BauSteinTyp.Ohne));
            // Two 8-character columns, 48 to 55 and 56 to 63, feed ZeitraumBeginn and
            // ZeitraumEnde.
            cFeldHelper.Add(new CFeld.Feld(48, 55, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", new CFeld.Feld.SetValue(SetZeitraumBeginn), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(56, 63, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN", new CFeld.Feld.SetValue(SetZeitraumEnde), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(64, 64, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZRK", new CFeld.Feld.SetValue(SetRechtskreis), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(65, 66, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SVTAGE", new CFeld.Feld.SetValue(SetSvTage), BauSteinTyp.Ohne));
            // Six one-character columns at positions 67 to 72 feed the KennzUeber properties,
            // first the three Lauf ones and then the three Einm ones, each in the order Kv, Rv,
            // Av.
            cFeldHelper.Add(new CFeld.Feld(67, 67, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZLAUFKV", new CFeld.Feld.SetValue(SetKennzUeberLaufEntgKv), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(68, 68, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZLAUFRV", new CFeld.Feld.SetValue(SetKennzUeberLaufEntgRv), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(69, 69, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZLAUFAV", new CFeld.Feld.SetValue(SetKennzUeberLaufEntgAv), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(70, 70, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZEINMKV", new CFeld.Feld.SetValue(SetKennzUeberEinmEntgKv), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(71, 71, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZEINMRV", new CFeld.Feld.SetValue(SetKennzUeberEinmEntgRv), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(72, 72, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZEINMAV", new CFeld.Feld.SetValue(SetKennzUeberEinmEntgAv), BauSteinTyp.Ohne));
            // RESERVE takes the last 23 positions, 73 to 95, so its end position is the one that
            // must equal Laenge.
            cFeldHelper.Add(new CFeld.Feld(73, 95, 23, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", new CFeld.Feld.SetValue(SetReserve), BauSteinTyp.Ohne));

            // With Laenge 95, a 94-character line throws here, and a line of 95 or more characters
            // passes.
            if (Zeile.Length < Laenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));

            // If a column is added or resized without changing Laenge, the last end position no
            // longer matches and the constructor throws here.
            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));

            // Feld für die "CField" - Test Methoden etc. (nachträglich) setzen
            CFeldHelper = cFeldHelper;

            // Setters run in the order the columns were added, each with index 0; KE comes first,
            // so if KennungKorrekt is false after it, the break stops the loop and every other
            // property stays null.
            foreach (CFeld.Feld feld in cFeldHelper.Felder)
            {
                feld.Setter.Invoke(feld.Name, 0);
                if (!KennungKorrekt) break;
            }
        }

        /// <summary>
        /// Each setter copies the column with the given name and index out of CFeldHelper into its
        /// property as a string.
        /// </summary>
        private void SetStornierung(string name, int index)
        {
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKvEntgeltLaufend(string name, int index)
        {
            KvEntgeltLaufend = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetRvEntgeltLaufend(string name, int index)
        {
            RvEntgeltLaufend = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAvEntgeltLaufend(string name, int index)
        {
            AvEntgeltLaufend = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKvEntgeltEinmal(string name, int index)
        {
            KvEntgeltEinmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetRvEntgeltEinmal(string name, int index)
        {
            RvEntgeltEinmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAvEntgeltEinmal(string name, int index)
        {
            AvEntgeltEinmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumBeginn(string name, int index)
        {
            ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumEnde(string name, int index)
        {
            ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetRechtskreis(string name, int index)
        {
            Rechtskreis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// SvTage receives the 2-digit column at positions 65 and 66.
        /// </summary>
        private void SetSvTage(string name, int index)
        {
            SvTage = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberLaufEntgKv(string name, int index)
        {
            KennzUeberLaufEntgKv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberLaufEntgRv(string name, int index)
        {
            KennzUeberLaufEntgRv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberLaufEntgAv(string name, int index)
        {
            KennzUeberLaufEntgAv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberEinmEntgKv(string name, int index)
        {
            KennzUeberEinmEntgKv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberEinmEntgRv(string name, int index)
        {
            KennzUeberEinmEntgRv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberEinmEntgAv(string name, int index)
        {
            KennzUeberEinmEntgAv = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// RESERVE is read like every other column, so its content is available through the Reserve
        /// property.
        /// </summary>
        private void SetReserve(string name, int index)
        {
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region Properties
        /// <summary>
        /// All properties, amounts and dates included, hold the strings from GetFieldValueToString;
        /// none is converted here, and any property whose setter did not run is null.
        /// </summary>
        public string Stornierung { get; private set; }
        public string KvEntgeltLaufend { get; private set; }
        public string RvEntgeltLaufend { get; private set; }
        public string AvEntgeltLaufend { get; private set; }
        public string KvEntgeltEinmal { get; private set; }
        public string RvEntgeltEinmal { get; private set; }
        public string AvEntgeltEinmal { get; private set; }
        public string ZeitraumBeginn { get; private set; }
        public string ZeitraumEnde { get; private set; }
        public string Rechtskreis { get; private set; }
        public string SvTage { get; private set; }
        public string KennzUeberLaufEntgKv { get; private set; }
        public string KennzUeberLaufEntgRv { get; private set; }
        public string KennzUeberLaufEntgAv { get; private set; }
        public string KennzUeberEinmEntgKv { get; private set; }
        public string KennzUeberEinmEntgRv { get; private set; }
        public string KennzUeberEinmEntgAv { get; private set; }
        public string Reserve { get; private set; }
        #endregion
    }
}
