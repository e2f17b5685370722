/*
 * Reads and formats fields of a fixed-width text line. Each nested Feld describes one column by
 * its 1-based start and end position, its length and its data type. Add accepts fields only in
 * gapless order with unique names, so together they tile one record. The getters find a field by
 * case-insensitive name and slice it out of Zeile after OffSet, optionally from the index-th
 * repetition of the whole record. They then trim it, strip NUL characters and pad it back to full
 * width, and the typed getters parse that string. GetFieldValue applies the same normalising to a
 * value that is to be written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solratia.svnet.Baustein;

namespace Solratia.svnet.Feld
{
    /// <summary>
    /// Enumerating yields the Feld entries in the order they were added; enumerating before any Add
    /// fails because Felder is still null.
    /// </summary>
    public class CFeld : System.Collections.IEnumerable
    {
        public class Feld
        {
            /// <summary>
            /// Callback type stored on each field; nothing in this class invokes it.
            /// </summary>
            public delegate void SetValue(string name, int index = 0);
            public readonly SetValue Setter;

            public enum ArtTyp { Pflichtangabe, Mussangabe, Kannangabe, MussangabeBedingungen };
            public enum DatenTyp { AlphaNumerisch, Numerisch };

            /// <summary>
            /// Whether length and positions agree is not checked here but in CFeld.Add.
            /// </summary>
            internal Feld(int stelleVon, int stelleBis, int anzahlZeichen, DatenTyp datenTyp, ArtTyp artTyp, string name, SetValue setter, object getter, BausteinGemeinsam.BauSteinTyp subStein = BausteinGemeinsam.BauSteinTyp.Ohne)
            {
                StelleVon = stelleVon;
                StelleBis = stelleBis;
                Typ = datenTyp;
                Laenge = anzahlZeichen;
                Art = artTyp;
                Name = name;
                Setter = setter;
                FieldValue = getter;
                BauSteinTyp = subStein;
            }

            public int StelleVon { get; private set; }
            public int StelleBis { get; private set; }
            public DatenTyp Typ { get; private set; }
            public int Laenge { get; private set; }
            /// <summary>
            /// Stored by the constructor but readable only inside Feld.
            /// </summary>
            ArtTyp Art { get; set; }

            public string Name { get; private set; }
            internal BausteinGemeinsam.BauSteinTyp BauSteinTyp { get; set; }
            public object FieldValue { get; private set; }
        }

        /// <summary>
        /// Created lazily by the first Add; every getter assumes at least one field has been added
        /// once Zeile is not empty.
        /// </summary>
        public List<Feld> Felder;
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => Felder.GetEnumerator();
        String Zeile { get; set; }
        int OffSet { get; set; }
        /// <summary>
        /// Number of repetitions the line may hold; 0 means there is no upper limit on index.
        /// </summary>
        int MaxAnzahl { get; set; }

        public CFeld(string zeile, int offset = 0)
        {
            this.Zeile = zeile;
            this.OffSet = offset;
            this.MaxAnzahl = 0;
        }

        /// <summary>
        /// index here becomes the repetition limit MaxAnzahl, not a position.
        /// </summary>
        public CFeld(string zeile, int offset, int index)
        {
            this.Zeile = zeile;
            this.OffSet = offset;
            this.MaxAnzahl = index;
        }

        /// <summary>
        /// Example: if the last field ends at 8, the next one must start at 9, and a field spanning
        /// 9..12 must have Laenge 4. A name equal to an existing one, ignoring case, is rejected.
        /// Any violation throws ArgumentOutOfRangeException before the field is appended.
        /// </summary>
        public void Add(Feld feld)
        {
            if (Felder == null)
            {
                Felder = new List<Feld>();
            }

            // Plausibilität prüfen
            if (feld.Laenge != (feld.StelleBis - feld.StelleVon + 1))
            {
                throw new ArgumentOutOfRangeException(feld.Name + ". Die Länge- und Stellenangaben sind unplausibel (Länge <> Bis - Von)!");
            }
            if (Felder.Count > 0 && Felder[Felder.Count - 1].StelleBis + 1 != feld.StelleVon)
            {
                throw new ArgumentOutOfRangeException(feld.Name + ". Der Wert für \"StelleVon\" ist ungültig (Vorgänger.Bis +1 <> Nachfolger.Von)!");
            }
            foreach (var f in Felder)
            {
                if (String.Compare(f.Name, feld.Name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    throw new ArgumentOutOfRangeException(feld.Name + ". Der Wert für \"Name\" wurde bereits vergeben!");
                }
            }

            Felder.Add(feld);
        }

        /// <summary>
        /// Drops every U+0000 character, so A, NUL, B becomes AB; other characters keep their
        /// order.
        /// </summary>
        private static string RemoveNullChar(string value)
        {
            int newIdx = 0;
            char[] newChar = new char[value.Length];
            foreach (var item in value)
            {
                if (item == 0) { continue; }
                newChar[newIdx++] = item;
            }
            return new String(newChar, 0, newIdx);
        }

        public string GetFieldValueToString(string name)
        {
            return GetFieldValueToString(name, 0);
        }

        /// <summary>
        /// Returns empty when Zeile is empty, the name is unknown, index reaches a non-zero
        /// MaxAnzahl, or the line is too short for that repetition.
        /// </summary>
        public string GetFieldValueToString(string name, int index)
        {
            if (string.IsNullOrEmpty(Zeile))
            {
                return string.Empty;
            }
            // Width of one repetition; with fields of length 3 and 5 it is 8, so repetition 2
            // starts 16 characters after OffSet.
            int feldSum = Felder.Sum(feld => feld.Laenge);
            foreach (Feld f in Felder.Where(feld => String.Compare(name, feld.Name, StringComparison.OrdinalIgnoreCase) == 0))
            {
                if (index >= MaxAnzahl && MaxAnzahl != 0)
                {
                    return string.Empty;
                }
                // The line must reach the field's end: OffSet 10, index 2 and StelleBis 8 need at
                // least 10 + 16 + 8 = 34 characters.
                if (Zeile.Length < OffSet + (index * feldSum) + f.StelleBis)
                {
                    return string.Empty;
                }
                // StelleVon is 1-based, hence the -1: with StelleVon 4 and the numbers above,
                // Substring starts at 29 and takes Laenge characters.
                string ret = Zeile.Substring(OffSet + (index * feldSum) + (f.StelleVon - 1), f.Laenge);
                ret = ret.Trim();
                // After trimming and stripping, the value is padded back to Laenge, so a found
                // value always has exactly the field width. A blank numeric field becomes all
                // zeros, such as 00000, and parses as 0.
                ret = RemoveNullChar(ret);
                if (f.Typ == Feld.DatenTyp.Numerisch)
                {
                    ret = ret.PadLeft(f.Laenge, '0');
                }
                else
                {
                    ret = ret.PadRight(f.Laenge, ' ');
                }
                return ret;
            }
            return string.Empty;
        }

        /// <summary>
        /// Formats a value for writing into the named field: strings stay as they are and bool
        /// becomes J or N. The result is padded like a read value, numeric ones on the left with
        /// zeros (42 at width 5 gives 00042). Values longer than Laenge are not shortened. Returns
        /// empty for an unknown name.
        /// </summary>
        public string GetFieldValue(string name, Object value)
        {
            foreach (Feld f in Felder.Where(feld => String.Compare(name, feld.Name, StringComparison.OrdinalIgnoreCase) == 0))
            {
                string retValue = string.Empty;
                if (value is string valueString)
                {
                    retValue = valueString;
                }
                else if (value is bool valueBool)
                {
                    if (valueBool == true)
                    {
                        retValue = "J";
                    }
                    else
                    {
                        retValue = "N";
                    }
                }
                else
                {
                    // A null value yields an empty string here; other values use their string form
                    // under the current culture.
                    retValue = String.Format("{0}", value);
                }
                retValue = retValue.Trim();
                retValue = RemoveNullChar(retValue);
                if (f.Typ == Feld.DatenTyp.Numerisch)
                {
                    retValue = retValue.PadLeft(f.Laenge, '0');
                }
                else
                {
                    retValue = retValue.PadRight(f.Laenge, ' ');
                }
                return retValue;
            }
            return string.Empty;
        }

        public int GetFieldValueToInt(string name)
        {
            return GetFieldValueToInt(name, 0);
        }

        /// <summary>
        /// Blank numeric fields parse as 0, and int.TryParse with default styles accepts the spaces
        /// that pad an alphanumeric field. An unknown name, an index at or beyond a non-zero
        /// MaxAnzahl, or a line that is too short gives empty text. That text fails to parse and
        /// raises the exception, with the whole line in its message.
        /// </summary>
        public int GetFieldValueToInt(string name, int index)
        {
            int ret;
            if (int.TryParse(GetFieldValueToString(name, index), out ret))
            {
                return ret;
            }

            throw new Exception("Fehler in \"" + CNutzDaten.GetMethodenName() + "\" beim Konvertieren des Wertes aus \"" + name + "\"!" + Environment.NewLine + this.Zeile);

        }

        public bool GetFieldValueToBool(string name)
        {
            return GetFieldValueToBool(name, 0);
        }

        /// <summary>
        /// Found values are padded to the field width, so only a one-character field can yield
        /// true, and only for J or j; wider fields always return false. Empty text means the field
        /// was not found or is not present in the line, and it throws instead.
        /// </summary>
        public bool GetFieldValueToBool(string name, int index)
        {
            string wert = GetFieldValueToString(name, index);
            if (string.IsNullOrEmpty(wert))
            {
                throw new ArgumentException("Fehler in \"" + CNutzDaten.GetMethodenName() + "\" beim Konvertieren des Wertes aus \"" + name + "\"!" + Environment.NewLine + this.Zeile);
            }
            if (wert.Length != 1)
            {
                return false;
            }

            return (String.Compare(wert, "J", StringComparison.OrdinalIgnoreCase) == 0);
        }

        public long GetFieldValueToLong(string name)
        {
            return GetFieldValueToLong(name, 0);
        }

        /// <summary>
        /// Follows the same rules as GetFieldValueToInt, with the wider long range.
        /// </summary>
        public long GetFieldValueToLong(string name, int index)
        {
            long ret;
            if (long.TryParse(GetFieldValueToString(name, index), out ret))
            {
                return ret;
            }

            throw new Exception("Fehler in \"" + CNutzDaten.GetMethodenName() + "\" beim Konvertieren des Wertes aus \"" + name + "\"!" + Environment.NewLine + this.Zeile);

        }


    }
}
