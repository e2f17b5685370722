/*
 * Holds a separate sender number with its prefix and description and checks a candidate string
 * against them. IsValidNumber runs a fixed chain of checks: not blank, exactly eight characters,
 * matching prefix, digits after the first character, not only zeros, valid check digit. It stops
 * at the first failure, returning false with a formatted resource message in info. Praefix and
 * Description feed both the checks and the messages, so both must be set before validating.
 */
using SOLRATIA.dakota.Konstanten;
using System;
using System.Linq;

namespace SOLRATIA.dakota.Datentypen
{
    public class GesonderteAbsenderNummer
    {
        /// <summary>
        /// Every value must have exactly this length; it is also used to build the all-zero
        /// pattern.
        /// </summary>
        public const int Length = 8;

        /// <summary>
        /// Only passed into the message; the digit test itself starts at index 1.
        /// </summary>
        public const int NumerischAbStelle = 2;

        /// <summary>
        /// Initialisiert die generische Klasse GesonderteAbsenderNummer.
        /// </summary>
        protected internal GesonderteAbsenderNummer()
        {
            // Value starts non-null, while Praefix and Description stay unset until assigned.
            this.Value = string.Empty;
        }

        public string Praefix { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// die eigentliche Nummer
        /// </summary>
        public string Value { get; set; }

        internal bool IsValidNumber(string value, out string info)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                info = Properties.GesonderteAbsenderNummer.Default.IsEmpty;
                return false;
            }

            // Runs before the prefix comparison, so that Substring stays inside the value for
            // prefixes up to eight characters.
            if (value.Length != Length)
            {
                info = string.Format(DakotaConstant.FormatProvider, Properties.GesonderteAbsenderNummer.Default.HasInvalidLength, this.Description, Length);
                return false;
            }

            if (string.CompareOrdinal(value.Substring(0, this.Praefix.Length), this.Praefix) != 0)
            {
                info = string.Format(DakotaConstant.FormatProvider, Properties.GesonderteAbsenderNummer.Default.PraefixWrong, this.Description, this.Praefix);
                return false;
            }

            if (value.Substring(1).Any(t => t < '0' || t > '9'))
            {
                info = string.Format(DakotaConstant.FormatProvider, Properties.GesonderteAbsenderNummer.Default.OnlyDigitsAllowed, this.Description, NumerischAbStelle);
                return false;
            }

            // The prefix followed by seven zeros; a prefix "X" gives "X0000000", which passes
            // every earlier check yet is refused.
            string number = this.Praefix + "".PadLeft(Length, '0').Substring(1);
            if (string.Compare(value, number, StringComparison.Ordinal) == 0)
            {
                info = string.Format(DakotaConstant.FormatProvider, Properties.GesonderteAbsenderNummer.Default.NotOnlyNull, this.Description, number);
                return false;
            }

            // Reached only once all format checks pass; an empty info means valid.
            if (Funktionen.IsCheckDigitValid<AbsenderNummer>(value))
            {
                info = string.Empty;
                return true;
            }

            info = string.Format(DakotaConstant.FormatProvider, Properties.GesonderteAbsenderNummer.Default.CheckDigitWrong, this.Description);
            return false;
        }
    }
}
