using Solratia.Common.Properties;

namespace Solratia.Common
{
    /// <summary>
    /// Klasse zur Prüfung der Zulässigkeit einer ArbeitgeberNummer
    /// </summary>
    public class ArbeitgeberNummer
    {
        #region Konstanten

        /// <summary>
        /// die länge aller ArbeitgeberNummern 
        /// </summary>
        public const int Length = 8;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialisiert die generische Klasse ArbeitgeberNummer.
        /// </summary>
        public ArbeitgeberNummer()
        {
            this.Value = string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// die eigentliche ArbeitgeberNummer
        /// </summary>
        public string Value { get; set; }

        #endregion

        #region Methoden 

        /// <summary>
        /// Methode zum Überprüfen der zulässigkeit der Arbeitgebernummer
        /// also Absender- oder Hochschul- oder Betriebs- oder Zahlstellen-Nummer
        /// </summary>
        /// <param name="value">die zu prüfende Zeichenkette</param>
        /// <param name="info">die erweiternde Fehlerbeschreibung</param>
        /// <returns>true wenn es eine korrekten Arbeitgebernummer ist</returns>
        public static bool IsValid(string value, out string info)
        {
            info = string.Empty;

            if (string.IsNullOrWhiteSpace(value))
            {
                info = Properties.ArbeitgeberNummer.Default.IsEmpty;
                return false;
            }

            // The first check that passes wins. Each call overwrites info, so when all four fail,
            // info holds the ZahlstellenNummer message.
            if (AbsenderNummer.IsValid(value, out info))
            {
                return true;
            }

            if (HochschulNummer.IsValid(value, out info))
            {
                return true;
            }

            if (BetriebsNummer.IsValid(value, out info))
            {
                return true;
            }

            // ZahlstellenNummer is the only check here without a check digit. Its prefixes
            // 106..108 are rejected by BetriebsNummer, so the two checks do not overlap.
            if (ZahlstellenNummer.IsValid(value, out info))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Methode zum Überprüfen der zulässigkeit der Arbeitgebernummer
        /// also Absender- oder Hochschul- oder Betriebs- oder Zahlstellen-Nummer
        /// </summary>
        /// <param name="value">die zu prüfende Zeichnette</param>
        /// <returns>true wenn es eine korrekten Arbeitgebernummer ist</returns>
        public static bool IsValid(string value)
        {
            string info;
            return IsValid(value, out info);
        }

        #endregion
    }
}
