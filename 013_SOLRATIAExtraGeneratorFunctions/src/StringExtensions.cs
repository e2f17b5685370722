using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;


namespace SOLRATIA.ExtraGenerator.Functions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Prüft, ob der Substring-Vergleich im übergebenen Vergleichssinn gegeben ist. Beispiel: Match.Contains(String1, StringComparison.InvariantCultureIgnoreCase)
        /// </summary>
        /// <param name="val">Quellstring</param>
        /// <param name="sub">Substring, der drin vorkommen muss</param>
        /// <param name="typ">Vergleichstyp</param>
        /// <returns></returns>
        public static bool Contains(this string val, string sub, StringComparison typ)
        {
            // A null, empty or whitespace-only value or sub always yields false, e.g. "a
            // b".Contains(" ", ...) is false.
            return !val.IsEmpty() && !sub.IsEmpty() && !(val.IndexOf(sub, typ) == -1);
        }

        /// <summary>
        /// Prüft, ob der Substring ohne Beachtung der Groß-/Kleinschreibung enthalten ist. Beispiel: Match.ContainsIC(String1)
        /// </summary>
        /// <param name="val"></param>
        /// <param name="sub"></param>
        /// <returns></returns>
        public static bool ContainsIC(this string val, string sub)
        {
            // Ordinal comparison, so casing rules do not depend on the current culture.
            return Contains(val, sub, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Placeholders are formatted with the current culture.
        /// </summary>
        public static string FormatWith(this string value, params object[] args) => string.Format(value, args);

        /// <summary>
        /// Gibt den Anteil des Strings hinter des letzten Trennzeichens wieder oder sich selber, wenn kein Trennzeichen enthalten ist.
        /// </summary>
        /// <param name="value">Quellstring</param>
        /// <param name="delimiter">Ein oder mehrere Trennzeichen</param>
        /// <returns></returns>
        public static string GetLast(this string value, params char[] delimiter)
        {
            // null and whitespace-only strings are returned unchanged.
            if (value.IsEmpty()) return value;
            int ix = value.LastIndexOfAny(delimiter);
            // "a/b\c".GetLast('/', '\') gives "c". A trailing delimiter gives an empty string.
            return value.Substring(ix == -1 ? 0 : ix + 1);
        }

        public static string IfEmpty(this string value, string defaultValue)
        {
            return value.IsEmpty() ? defaultValue : value;
        }

        /// <summary>
        /// Prüft, ob der String leer ist wenn dieser leer, null oder Leerzeichen enthält.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsEmpty(this string value)
        {
            // Whitespace-only strings count as empty here and in every helper built on this one.
            return string.IsNullOrWhiteSpace(value);
        }

        public static string Join(this IEnumerable<string> value, string separator = ", ")
        {
            // null entries become empty strings, and a null sequence gives an empty string.
            return string.Join(separator, value.ToArrayString());
        }

        /// <summary>
        /// Prüft, ob ein String leer ist oder eines der angegebenen Zeichen enthält.
        /// Wenn ja, wird der String in Anführungszeichen gequotet.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="spzList"></param>
        /// <returns></returns>
        public static string Quote(this string value, params char[] spzList)
        {
            // Empty values and calls without a character list are always quoted, e.g. null gives
            // "". Embedded quotes are left as they are.
            if (value.IsEmpty() || spzList.Length == 0 ||
                value.IndexOfAny(spzList) != -1) {
                return "\"" + value + "\"";
            }
            return value;
        }

        /// <summary>
        /// Prüft, ob der String mit dem Wert in match insensitiv anfängt.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="match"></param>
        /// <returns></returns>
        public static bool StartsWithIC(this string value, string match)
        {
            // An empty or whitespace-only value never matches.
            return !value.IsEmpty() && value.StartsWith(match, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Prüft, ob der String nur gültige XML-Zeichen enthält und korrigiert diesen auf gültige XML-Zeichen, wenn nicht.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToPlainXml(this string value)
        {
            if (value.IsEmpty()) return value;
            // IsXmlChar rejects each half of a surrogate pair, so characters outside the Basic
            // Multilingual Plane are removed too.
            return new string(value.Where(c => XmlConvert.IsXmlChar(c)).ToArray());
        }
    }
}
