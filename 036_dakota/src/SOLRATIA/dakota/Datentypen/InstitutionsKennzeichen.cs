using SOLRATIA.dakota.Konstanten;
using System;
using System.Linq;

namespace SOLRATIA.dakota.Datentypen
{
    /// <summary>
    /// Klasse zur Prüfung der Zulässigkeit eines Instituk-tionskennzeichens
    /// Also: Ordnungsmerkmale: Institutions-/Betriebsnummer zusammen, Versionsnummer
    /// </summary>
    public class InstitutionsKennzeichen
    {
        #region Konstanten

        /// <summary>
        /// die Länge des Instituk-tionskennzeichens CK-Nummer
        /// </summary>
        public const int Length = 9;

        /// <summary>
        /// Nummer die als Test-Nummer gilt (wie Diagnosedaten)
        /// </summary>
        public const string TestNumber = "123456789";

        /// <summary>
        /// Initialisiert die generische Klasse InstitutionsKennzeichen.
        /// </summary>
        public InstitutionsKennzeichen()
        {
            this.Value = string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// die eigentliche Instituk-tionskennzeichennummer
        /// </summary>
        public string Value { get; set; }

        #endregion

        #region Methoden 

        /// <summary>
        /// methode zum überprüfen der zulässigkeit der InstitutionsKennzeichennummer
        /// </summary>
        /// <param name="value">die zu prüfende Zeichnette</param>
        /// <param name="info">die erweiternde Fehlerbeschreibung</param>
        /// <returns>true wenn es eine korrekten Instituk-tionskennzeichennummer ist </returns>
        public static bool IsValid(string value, out string info)
        {
            // The test number is accepted before any other check, so it never goes through the
            // check-digit rule. An ordinal Compare with null returns non-zero, so null falls
            // through to the next check.
            if (string.Compare(value, TestNumber, StringComparison.Ordinal) == 0)
            {
                info = string.Empty;
                return true;
            }

            if (string.IsNullOrWhiteSpace(value))
            {
                info = Properties.InstitutionsKennzeichen.Default.IsEmpty;
                return false;
            }

            if (value.Length != Length)
            {
                info = string.Format(DakotaConstant.FormatProvider, Properties.InstitutionsKennzeichen.Default.HasInvalidLength, Length);
                return false;
            }

            // Only ASCII '0'..'9' are allowed. Other Unicode digits are rejected.
            if (value.Any(t => t < '0' || t > '9'))
            {
                info = Properties.InstitutionsKennzeichen.Default.OnlyDigitsAllowed;
                return false;
            }

            // "000000000" has to be rejected explicitly. Its weighted sum is 0, so its last digit
            // '0' would otherwise pass the check-digit test.
            string number = "".PadLeft(Length, '0');
            if (string.Compare(value, number, StringComparison.Ordinal) == 0)
            {
                info = string.Format(DakotaConstant.FormatProvider, Properties.InstitutionsKennzeichen.Default.NotOnlyNull, number);
                return false;
            }

            if (Funktionen.IsCheckDigitValid<InstitutionsKennzeichen>(value))
            {
                info = string.Empty;
                return true;
            }

            info = Properties.InstitutionsKennzeichen.Default.CheckDigitWrong;
            return false;
        }

        /// <summary>
        /// methode überprüfen der zulässigkeit der InstitutionsKennzeichennummer
        /// </summary>
        /// <param name="value">die zu prüfende Zeichenkette</param>   
        /// <returns>true wenn es eine korrekten Instituk-tionskennzeichennummer ist </returns>
        public static bool IsValid(string value)
        {
            string info;
            return IsValid(value, out info);
        }

        /// <summary>
        /// methode zum generieren der InstitutionsKennzeichennummer
        /// </summary>
        /// <param name="kennung">die Institutionskennung mit 2 Stellen</param>
        /// <returns>ein InstitutionsKennzeichen-Objekt</returns>
        public static InstitutionsKennzeichen Generate(string kennung)
        {
            if (string.IsNullOrEmpty(kennung))
            {
                return null;
            }

            // The length check uses the trimmed value, but the digit check below uses the
            // untrimmed one. Any surrounding space therefore still leads to null, so exactly two
            // digits are required.
            if (kennung.Trim().Length != 2)
            {
                return null;
            }

            if (kennung.Any(t => t < '0' || t > '9'))
            {
                return null;
            }

            int k;
            if (!int.TryParse(kennung, out k))
            {
                return null;
            }

            // "00" is rejected, so only the codes 01..99 can be generated.
            if (k < 1)
            {
                return null;
            }

            // "999999" plus two digits gives 8 characters. The check digit appended below brings
            // the total to Length = 9.
            InstitutionsKennzeichen institutionsKennzeichen = new InstitutionsKennzeichen
            {
                Value = "999999" + kennung
            };

            // For "01" the weights over "999901" give 9+9+9+9+0+1 = 37, so the check digit is 7
            // and the result is "999999017".
            institutionsKennzeichen.Value += Convert.ToChar(Funktionen.GetCheckDigit<InstitutionsKennzeichen>(institutionsKennzeichen.Value) + 48).ToString();

            return institutionsKennzeichen;
        }

        #endregion
    }
}
