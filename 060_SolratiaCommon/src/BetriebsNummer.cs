using System;
using System.Linq;
using Solratia.Common.Konstanten;
using Solratia.Common.Properties;

namespace Solratia.Common
{
    /// <summary>
    /// Klasse zur Prüfung der Zulässigkeit einer Betriebsnummer
    /// </summary>
    public class BetriebsNummer
    {
        #region Konstanten

        /// <summary>
        /// die länge aller BetriebsNummern 
        /// </summary>
        public const int Length = 8;

        /// <summary>
        /// Nummer die als Test-Nummer gilt (wie Diagnosedaten)
        /// </summary>
        public const string TestNumber = "12345678";

        /// <summary>
        /// Initialisiert die generische Klasse BetriebsNummer.
        /// </summary>
        public BetriebsNummer()
        {
            this.Value = string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// die eigentliche BetriebsNummer
        /// </summary>
        public string Value { get; set; }

        #endregion

        #region Methoden 

        /// <summary>
        /// methode zum überprüfen der zulässigkeit der Betriebsnummer
        /// </summary>
        /// <param name="value">die zu prüfende Zeichnette</param>
        /// <param name="info">die erweiternde Fehlerbeschreibung</param>
        /// <returns>true wenn es eine korrekten Betriebsnummer ist </returns>
        public static bool IsValid(string value, out string info)
        {
            // The test number is accepted before the check digit is tested. "12345678" computes to
            // 1 (or 6), not 8, so it would fail without this shortcut.
            if (string.Compare(value, TestNumber, StringComparison.Ordinal) == 0)
            {
                info = string.Empty;
                return true;
            }

            if (string.IsNullOrWhiteSpace(value))
            {
                info = Solratia.Common.Properties.BetriebsNummer.Default.IsEmpty;
                return false;
            }

            // The length must be checked before PraefixValid, because Substring(0, 3) needs at
            // least three characters.
            if (value.Length != Length)
            {
                info = string.Format(Constant.FormatProvider, Solratia.Common.Properties.BetriebsNummer.Default.HasInvalidLength, Length);
                return false;
            }

            // Only ASCII '0'..'9' are allowed.
            if (value.Any(t => t < '0' || t > '9'))
            {
                info = Solratia.Common.Properties.BetriebsNummer.Default.OnlyDigitsAllowed;
                return false;
            }

            if (!PraefixValid(value, out info))
            {
                return false;
            }

            if (Funktionen.IsCheckDigitValid<BetriebsNummer>(value))
            {
                info = string.Empty;
                return true;
            }

            info = Solratia.Common.Properties.BetriebsNummer.Default.PraefixWrong;
            return false;
        }

        /// <summary>
        /// methode zur Prüfung der Präfix
        /// </summary>
        /// <param name="value">die zu prüfende Zeichnette</param>
        /// <param name="info">die erweiternde Fehlerbeschreibung</param>
        /// <returns>true wenn es eine korrekten Betriebsnummer ist </returns>
        private static bool PraefixValid(string value, out string info)
        {
            info = string.Empty;

            // Ordinal comparison of three-digit strings follows numeric order, so this rejects
            // only "000".
            if (string.Compare(value.Substring(0, 3), "001", StringComparison.Ordinal) < 0)
            {
                info = Solratia.Common.Properties.BetriebsNummer.Default.PraefixWrong;
                return false;
            }

            // This rejects the prefixes 100..109. Allowed prefixes are 001..099 and 110..999.
            if (string.Compare(value.Substring(0, 3), "099", StringComparison.Ordinal) > 0 &&
                string.Compare(value.Substring(0, 3), "110", StringComparison.Ordinal) < 0)
            {
                info = Solratia.Common.Properties.BetriebsNummer.Default.PraefixWrong;
                return false;
            }

            return true;
        }

        /// <summary>
        /// methode überprüfen der zulässigkeit der Betriebsnummer
        /// </summary>
        /// <param name="value">die zu prüfende Zeichenkette</param>   
        /// <returns>true wenn es eine korrekten Betriebsnummer ist </returns>
        public static bool IsValid(string value)
        {
            string info;
            return IsValid(value, out info);
        }

        #endregion
    }
}
