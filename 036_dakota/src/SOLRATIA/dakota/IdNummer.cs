namespace SOLRATIA.dakota.Datentypen
{
    using System.Linq;
    using SOLRATIA.dakota.Extensions;
    using SOLRATIA.dakota.Konstanten;

    /// <summary>
    /// Klasse IdNummer zur Prüfung der Gültigkeit
    /// </summary>
    public class IdNummer
    {
        /// <summary>
        /// Festlegung der gültigen Länge der ID-Nummer
        /// </summary>
        public const int Length = 8;

        /// <summary>
        /// Konstruktor der Klasse
        /// </summary>
        public IdNummer()
        {
            // Starts empty rather than null.
            this.Value = string.Empty;
        }

        /// <summary>
        /// Gesonderte ID-Nummer
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Prüft die Gültigkeit der übergebenen ID-Nummer und setzt den Infotext.
        /// </summary>
        /// <param name="value">Die zu prüfende ID-Nummer.</param>
        /// <param name="idLength">Die zu prüfende Länge der ID.</param>
        /// <param name="idName">Name in der Anwendung, gültiger Wert: "SWN-ID", "ID"; "Gesonderte Absender-Nr." oder "Gesonderte Empfänger-Nr."</param>
        /// <param name="info">Text mit Informationen zur ID, hier wird ggf. ein Info- bzw. Fehler-Text gesetzt.</param>
        /// <returns>True wenn die ID-Nummer gültig ist.</returns>
        public static bool IsValid(string value, int idLength, string idName, out string info)
        {
            // Null, empty and whitespace-only values all land here, so the Length check below
            // never sees null.
            if (value.IsEmpty())
            {
                info = string.Format(DakotaConstant.FormatProvider, Properties.IdNummer.Default.IsEmpty, idName);
                return false;
            }

            // Length must match exactly: with idLength 8, "1234567" and "123456789" both fail.
            if (value.Length != idLength)
            {
                info = string.Format(DakotaConstant.FormatProvider, Properties.IdNummer.Default.HasInvalidLength, idName, idLength);
                return false;
            }

            var gesondert = value.Substring(0, 1) == new AbsenderNummer().Praefix;
            var gesondertValid = gesondert && value.Substring(1).All(t => t >= '0' && t <= '9');
            // A value passes only when every character is a digit, e.g. "ABCDEFG1" with idLength 8
            // is rejected.
            var anschlussValid = value.All(t => t >= '0' && t <= '9');

            if (gesondertValid || anschlussValid)
            {
                // On success info is reset to empty, so callers can test it for a message.
                info = string.Empty;
                return true;
            }

            info = string.Format(DakotaConstant.FormatProvider, Properties.IdNummer.Default.IsInvalid, idName);
            return false;
        }


        /// <summary>
        /// Prüft die Gültigkeit der übergebenen ID-Nummer.
        /// </summary>
        /// <param name="value">Die zu prüfende ID-Nummer.</param>
        /// <param name="idLength">Die zu prüfende Länge der ID.</param>
        /// <param name="idName">Name in der Anwendung, gültiger Wert: "SWN-ID", "ID"; "Gesonderte Absender-Nr." oder "Gesonderte Empfänger-Nr."</param>
        /// <returns>True wenn die ID-Nummer gültig ist.</returns>
        public static bool IsValid(string value, int idLength, string idName)
        {
            string info;
            // The message is discarded; only the result is returned.
            return IsValid(value, idLength, idName, out info);
        }


        /// <summary>
        /// Prüft die Gültigkeit der übergebenen ID-Nummer.
        /// </summary>
        /// <param name="value">Die zu prüfende ID-Nummer.</param>
        /// <param name="idLength">Die zu prüfende Länge der ID.</param>
        /// <returns>True wenn die ID-Nummer gültig ist.</returns>
        public static bool IsValid(string value, int idLength)
        {
            string info;
            // idName is empty here, so any message would lack the name; it is discarded anyway.
            return IsValid(value, idLength, string.Empty, out info);
        }
    }
}
