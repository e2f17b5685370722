using SOLRATIA.dakota.Konstanten;
using System.Linq;

namespace SOLRATIA.dakota.Datentypen
{
    /// <summary>
    /// Klasse zur Prüfung der Zulässigkeit einer Zahlstellennummer
    /// </summary>
    public class ZahlstellenNummer
    {
        #region Konstanten

        /// <summary>
        /// die länge aller ZahlstellenNummern 
        /// </summary>
        public const int Length = 8;

        #endregion

        #region Properties

        /// <summary>
        /// die eigentliche ZahlstellenNummer
        /// </summary>
        public string Value { get; set; }

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Initialisiert die generische Klasse ZahlstellenNummer.
        /// </summary>
        public ZahlstellenNummer()
        {
            this.Value = string.Empty;
        }

        #endregion

        #region Methoden 

        /// <summary>
        /// methode zum überprüfen der zulässigkeit der Zahlstellenummer
        /// </summary>
        /// <param name="value">die zu prüfende Zeichnette</param>
        /// <param name="info">die erweiternde Fehlerbeschreibung</param>
        /// <returns>true wenn es eine korrekten Zahlstellenummer ist </returns>
        public static bool IsValid(string value, out string info)
        {
            // Null and whitespace are caught first so that Length is never read on null.
            if (string.IsNullOrWhiteSpace(value))
            {
                info = Properties.ZahlstellenNummer.Default.IsEmpty;
                return false;
            }

            // The length must be checked before PraefixValid, because Substring(0, 3) needs at
            // least three characters.
            if (value.Length != Length)
            {
                info = string.Format(DakotaConstant.FormatProvider, Properties.ZahlstellenNummer.Default.HasInvalidLength, Length);
                return false;
            }

            // Only ASCII '0'..'9' are allowed.
            if (value.Any(t => t < '0' || t > '9'))
            {
                info = Properties.ZahlstellenNummer.Default.OnlyDigitsAllowed;
                return false;
            }

            // PraefixValid sets info itself on failure. No check digit is computed for this number
            // type.
            if (!PraefixValid(value, out info))
            {
                return false;
            }

            info = string.Empty;
            return true;
        }

        /// <summary>
        /// methode zur Prüfung der Präfix
        /// </summary>
        /// <param name="value">die zu prüfende Zeichnette</param>
        /// <param name="info">die erweiternde Fehlerbeschreibung</param>
        /// <returns>true wenn es eine korrekten Zahlstellenummer ist </returns>
        private static bool PraefixValid(string value, out string info)
        {
            info = string.Empty;

            // Only the prefixes 106, 107 and 108 are accepted. BetriebsNummer rejects 100..109, so
            // these numbers can only pass as a ZahlstellenNummer.
            if (string.CompareOrdinal(value.Substring(0, 3), "106") != 0 &&
                string.CompareOrdinal(value.Substring(0, 3), "107") != 0 &&
                string.CompareOrdinal(value.Substring(0, 3), "108") != 0)
            {
                info = Properties.ZahlstellenNummer.Default.PraefixWrong;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Kurz die Methode zur Überprüfung der zulässigkeit der Zahlstellenummer
        /// </summary>
        /// <param name="value">die zu prüfende Zeichnette</param>
        /// <returns>true wenn es eine korrekten Zahlstellenummer ist </returns>
        public static bool IsValid(string value)
        {
            string info;
            return IsValid(value, out info);
        }

        #endregion
    }
}
