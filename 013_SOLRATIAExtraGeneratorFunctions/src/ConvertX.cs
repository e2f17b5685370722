using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;


namespace SOLRATIA.ExtraGenerator.Functions
{
    public static class ConvertX
    {
        /// <summary>
        /// Kopiert eine Datei und konvertiert dabei den Zeichensatz.
        /// </summary>
        /// <param name="sourceFile">Quelldatei</param>
        /// <param name="destFile">Zieldatei</param>
        /// <param name="srcEncoding">Eingangs-Zeichensatz</param>
        /// <param name="destEncoding">Ausgangs-Zeichensatz</param>
        public static void ConvertEncoding(string sourceFile, string destFile, Encoding srcEncoding, Encoding destEncoding)
        {
            // ReadBlock only returns 0 at end of input, so the loop copies the whole file
            // regardless of how many chars each call delivers.
            using (var sr = new StreamReader(sourceFile, srcEncoding, false)) {
                using (var sw = new StreamWriter(destFile, false, destEncoding)) {
                    int charsRead;
                    var buffer = new char[4096];
                    while ((charsRead = sr.ReadBlock(buffer, 0, buffer.Length)) > 0) {
                        sw.Write(buffer, 0, charsRead);
                    }
                }
            }
        }

        /// <summary>
        /// Konvertiert eine Datei (Stream) in einen base64-String (in MemoryStream) mit angegebenen Zeichensatz.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="srcEncoding">Eingangs-Zeichensatz</param>
        /// <param name="destEncoding">Ausgangs-Zeichensatz</param>
        /// <returns></returns>
        public static MemoryStream ConvertToBase64Stream(string file, Encoding srcEncoding, Encoding destEncoding)
        {
            // FileShare.None keeps other writers and readers out while the file is copied into
            // memory.
            using (var fs = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.None)) {
                return ConvertToBase64Stream(fs, srcEncoding, destEncoding);
            }
        }

        /// <summary>
        /// Konvertiert eine Datei (Stream) in einen base64-String (in MemoryStream) mit angegebenen Zeichensatz.
        /// </summary>
        /// <param name="fileStream">Ein-/Ausgabe-Stream</param>
        /// <param name="srcEncoding">Eingangs-Zeichensatz</param>
        /// <param name="destEncoding">Ausgangs-Zeichensatz</param>
        /// <returns>Ausgabe-Stream</returns>
        public static MemoryStream ConvertToBase64Stream(Stream fileStream, Encoding srcEncoding, Encoding destEncoding)
        {
            // The input is copied so the caller's stream is not consumed. Afterwards it is rewound
            // where it supports seeking.
            var memStream = new MemoryStream();
            fileStream.CopyTo(memStream);
            fileStream.SeekToStart();

            using (var sr = new StreamReader(memStream, srcEncoding, false)) {
                // CopyTo left the copy positioned at its end. Without rewinding, an empty Base64
                // string would be produced.
                sr.BaseStream.SeekToStart();

                var content = Convert.ToBase64String(sr.BaseStream.ReadAllBytes());

                // The Base64 text is pure ASCII. destEncoding only decides its byte form, e.g. two
                // bytes per char for UTF-16. The returned stream starts at position 0.
                return new MemoryStream(destEncoding.GetBytes(content));
            }
        }


        public static string FromBytes(this byte[] val, Encoding enc = null)
        {
            // null yields an empty string rather than an exception.
            if (val == null) return string.Empty;
            // Encoding.Default depends on the runtime: UTF-8 on .NET Core, the system ANSI code
            // page on .NET Framework.
            enc = enc ?? Encoding.Default;
            return enc.GetString(val);
        }

        /// <summary>
        /// Gibt die Beschreibung (Description) des übergebenen Enum zurück.
        /// </summary>
        /// <param name="en">Enum-Wert, dessen Description zurückgegeben werden soll</param>
        /// <returns></returns>
        public static string GetEnumDescription(Enum en)
        {
            if (en == null) return string.Empty;
            Type type = en.GetType();

            // A combined flags value such as "A, B" or an undefined numeric value matches no
            // member and falls through to ToString().
            MemberInfo[] memInfo = type.GetMember(en.ToString());

            if (memInfo.Length > 0) {
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attrs.Length > 0) {
                    return ((DescriptionAttribute)attrs[0]).Description;
                }
            }

            return en.ToString();
        }

        /// <summary>
        /// Returns DateTime.MinValue for empty input or input starting with eight zeros. Any parse
        /// failure becomes an ArgumentException and the original exception is dropped.
        /// </summary>
        public static DateTime ToDateTimeOrThrow(this string value, params string[] formats)
        {
            if (value.IsEmpty() || value.StartsWith("00000000")) return DateTime.MinValue;

            try {
                if (formats.Length == 0) {
                    // Without formats, the current culture decides how the string is read.
                    return DateTime.Parse(value);
                } else {
                    // NoCurrentDateDefault gives a time-only format the date 0001-01-01 instead of
                    // today.
                    return DateTime.ParseExact(value, formats, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault);
                }
            } catch (Exception) {
                throw new ArgumentException("Der Wert \"{0}\" kann nicht als Zeitpunkt interpretiert werden (Format-Definition: {1})".FormatWith(value, string.Join(" / ", formats)));
            }
        }

        /// <summary>
        /// Konvertiert einen String in einen Enum-Wert, wenn der Wert zulässig ist.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">Zu konvertierender Wert</param>
        /// <param name="def">Defaultwert wenn Value leer ist oder nicht rückgewendelt werden kann</param>
        /// <returns></returns>
        public static T ToEnumDef<T>(this string value, T def)
        {
            // IsDefined matches names case-sensitively, so "red" for member Red returns def
            // despite the case-insensitive Parse. Numeric strings such as "1" also return def. T
            // must be an enum type.
            if (value.IsEmpty() || Enum.IsDefined(typeof(T), value) == false) return def;
            return (T)Enum.Parse(typeof(T), value, true);
        }
        /// <summary>
        /// Konvertiert einen String in einen Enum-Wert, wenn der Wert zulässig ist.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">Zu konvertierender Wert</param>
        /// <param name="def">Defaultwert wenn Value leer ist oder nicht rückgewendelt werden kann</param>
        /// <param name="except">Verhindert Parsen dieses Wertes. Wird stattdessen def genommen</param>
        /// <returns></returns>
        public static T ToEnumDef<T>(this string value, T def, T except)
        {
            // except is compared to the boxed parsed value. Matching it returns def just like an
            // unknown name.
            if (value.IsEmpty() || Enum.IsDefined(typeof(T), value) == false ||
                Enum.Parse(typeof(T), value, true).Equals(except)) return def;
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// Konvertiert einen String in einen int. Gibt es Probleme bei der Konvertierung, wird der alternative Wert zurückgeliefert.
        /// </summary>
        /// <param name="value">Zu konvertierender Wert</param>
        /// <param name="def">Anderer Rückgabewert</param>
        /// <returns></returns>
        public static int ToIntDef(this string value, int def)
        {
            if (value.IsEmpty()) return def;
            // Overflow also returns def, e.g. "2147483648". TryParse uses the current culture and
            // allows surrounding whitespace and a leading sign.
            if (!int.TryParse(value, out int ret)) return def;
            return ret;
        }

        /// <summary>
        /// Konvertiert einen String in einen long. Gibt es Probleme bei der Konvertierung, wird der alternative Wert zurückgeliefert.
        /// </summary>
        /// <param name="value">Zu konvertierender Wert</param>
        /// <param name="def">Anderer Rückgabewert</param>
        /// <returns></returns>
        public static long ToLongDef(this string value, long def)
        {
            if (value.IsEmpty()) return def;
            // Same rules as ToIntDef, with the long range.
            if (!long.TryParse(value, out long ret)) return def;
            return ret;
        }
    }
}
