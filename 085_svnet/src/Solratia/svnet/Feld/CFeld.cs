/*
 * Reads typed values from one fixed-width text line. Field definitions are registered first with
 * Add, which requires each field's length to match its position range, each field to start right
 * after the previous one, and names to be unique regardless of case. The getters find a field by
 * name, cut its slice from the line, trim it and strip null characters, then pad it back to full
 * width; the int, long and bool getters parse that string. An index selects a repeated block of
 * all fields placed after the offset.
 */
using Solratia.svnet.Baustein;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solratia.svnet.Feld
{
    public class CFeld
    {
        /// <summary>
        /// Stays null until the first Add; the getters use it without a null check whenever the
        /// line is not empty, so fields must be added before reading.
        /// </summary>
        public List<Feld> Felder;

        private string Zeile { get; set; }
        /// <summary>
        /// Number of characters before the first block of fields.
        /// </summary>
        private int OffSet { get; set; }
        /// <summary>
        /// Zero means any index may be read; otherwise only indexes below this count.
        /// </summary>
        private int MaxAnzahl { get; set; }

        public CFeld(string zeile, int offset = 0)
        {
            Zeile = zeile;
            OffSet = offset;
            MaxAnzahl = 0;
        }

        /// <summary>
        /// The index argument becomes MaxAnzahl: with 3, indexes 0 to 2 can be read and index 3
        /// yields an empty string.
        /// </summary>
        public CFeld(string zeile, int offset, int index)
        {
            Zeile = zeile;
            OffSet = offset;
            MaxAnzahl = index;
        }

        public void Add(Feld feld)
        {
            if (Felder == null)
            {
                Felder = new List<Feld>();
            }

            // Positions are 1-based and inclusive, so StelleVon 5 and StelleBis 8 require Laenge
            // 4.
            if (feld.Laenge != feld.StelleBis - feld.StelleVon + 1)
            {
                throw new ArgumentOutOfRangeException(feld.Name + ". Die Länge- und Stellenangaben sind unplausibel (Länge <> Bis - Von)!");
            }
            // The first field may start anywhere; each later one must start one past its
            // predecessor, e.g. after StelleBis 8 the next StelleVon must be 9.
            if (Felder.Count > 0 && Felder[Felder.Count - 1].StelleBis + 1 != feld.StelleVon)
            {
                throw new ArgumentOutOfRangeException(feld.Name + ". Der Wert für \"StelleVon\" ist ungültig (Vorgänger.Bis +1 <> Nachfolger.Von)!");
            }

            foreach (Feld f in Felder)
            {
                if (string.Compare(f.Name, feld.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    throw new ArgumentOutOfRangeException(feld.Name + ". Der Wert für \"Name\" wurde bereits vergeben!");
                }
            }

            Felder.Add(feld);
        }

        private static string RemoveNullChar(string input)
        {
            // Copies every non-null character into a buffer of the input's length and builds the
            // result from the filled part only.
            int j = 0;
            char[] charsToKeep = new char[input.Length];
            foreach (char c in input)
            {
                if (c != '\0')
                {
                    charsToKeep[j++] = c;
                }
            }
            return new string(charsToKeep, 0, j);
        }

        public string GetFieldValueToString(string name)
        {
            return GetFieldValueToString(name, 0);
        }

        public string GetFieldValueToString(string name, int index)
        {
            if (string.IsNullOrEmpty(Zeile))
            {
                return string.Empty;
            }

            // Width of one block, the sum of all field lengths, used to step from one index to the
            // next.
            int feldLaenge = Felder.Sum(feld => feld.Laenge);
            foreach (Feld feld in Felder.Where(feld => string.Compare(name, feld.Name, StringComparison.InvariantCultureIgnoreCase) == 0))
            {
                if (index >= MaxAnzahl && MaxAnzahl != 0)
                {
                    return string.Empty;
                }
                // Example: offset 10, block width 20, index 2 and a field at positions 5 to 8 need
                // a line of at least 58 characters; the slice then starts at 10 + 40 + 5 - 1 = 54,
                // converting the 1-based position to a 0-based one.
                if (Zeile.Length < OffSet + (index * feldLaenge) + feld.StelleBis)
                {
                    return string.Empty;
                }

                // Findet einen Wert im Datensatz als ein String
                string findValue = Zeile.Substring(OffSet + (index * feldLaenge) + feld.StelleVon - 1, feld.Laenge);
                // Padding restores the full width after trimming, so a numeric "  42" of length 4
                // becomes "0042" and an all-blank numeric field becomes all zeros, which the
                // number getters parse as 0.
                findValue = findValue.Trim();
                findValue = RemoveNullChar(findValue);
                if (feld.Typ == Feld.DatenTyp.Numerisch)
                {
                    findValue = findValue.PadLeft(feld.Laenge, '0');
                }
                else
                {
                    findValue = findValue.PadRight(feld.Laenge, ' '); ;
                }
                return findValue;
            }

            // Reached when no field has this name.
            return string.Empty;
        }

        public int GetFieldValueToInt(string name)
        {
            return GetFieldValueToInt(name, 0);
        }

        public int GetFieldValueToInt(string name, int index)
        {
            // Any empty result from the string getter (unknown name, short line, index beyond the
            // limit) fails parsing and throws, with the whole line in the message.
            if (int.TryParse(GetFieldValueToString(name, index), out int findValue))
            {
                return findValue;
            }

            throw new Exception("Fehler in \"" + CNutzDaten.GetMethodenName() + "\" beim Konvertieren des Wertes aus \"" + name + "\"!" + Environment.NewLine + Zeile);
        }

        public bool GetFieldValueToBool(string name)
        {
            return GetFieldValueToBool(name, 0);
        }

        public bool GetFieldValueToBool(string name, int index)
        {
            string findValue = GetFieldValueToString(name, index);
            // A field of non-zero length never comes back empty from the string getter, so this
            // catches the early empty returns.
            if (string.IsNullOrEmpty(findValue))
            {
                throw new ArgumentException("Fehler in \"" + CNutzDaten.GetMethodenName() + "\" beim Konvertieren des Wertes aus \"" + name + "\"!" + Environment.NewLine + Zeile);
            }

            // Any field wider than one character gives false; a one-character field gives true
            // only for "J" or "j".
            if (findValue.Length != 1)
            {
                return false;
            }

            return string.Compare(findValue, "J", StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        public long GetFieldValueToLong(string name)
        {
            return GetFieldValueToLong(name, 0);
        }

        public long GetFieldValueToLong(string name, int index)
        {
            if (long.TryParse(GetFieldValueToString(name, index), out long findValue))
            {
                return findValue;
            }

            throw new Exception("Fehler in \"" + CNutzDaten.GetMethodenName() + "\" beim Konvertieren des Wertes aus \"" + name + "\"!" + Environment.NewLine + Zeile);
        }

        public class Feld
        {
            public enum ArtTyp
            {
                Pflichtangabe = 0,
                Mussangabe = 1,
                Kannangabe = 2,
                MussangabeBedingungen = 3
            }
            public enum DatenTyp
            {
                AlphaNumerisch = 0,
                Numerisch = 1
            }

            public delegate void SetValue(string name, int index = 0);
            public readonly SetValue Setter;

            internal Feld(int stelleVon, int stelleBis, int laenge, DatenTyp typ, ArtTyp art, string name, SetValue setter, BausteinGemeinsam.BauSteinTyp bauSteinTyp = BausteinGemeinsam.BauSteinTyp.Ohne)
            {
                StelleVon = stelleVon;
                StelleBis = stelleBis;
                Typ = typ;
                Laenge = laenge;
                Art = art;
                Name = name;
                Setter = setter;
                BauSteinTyp = bauSteinTyp;
            }

            /// <summary>
            /// Positions within one block, 1-based and inclusive.
            /// </summary>
            public int StelleVon { get; private set; }

            public int StelleBis { get; private set; }

            public DatenTyp Typ { get; private set; }

            public int Laenge { get; private set; }

            private ArtTyp Art { get; set; }

            public string Name { get; private set; }

            private BausteinGemeinsam.BauSteinTyp BauSteinTyp { get; set; }
        }
    }
}
