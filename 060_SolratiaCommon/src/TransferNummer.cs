using System.Globalization;

namespace Solratia.Common
{
    /// <summary>
    /// Klasse zur Unterstützung von TransferNummer-Problemen
    /// </summary>
    public static class TransferNummer
    {
        /// <summary>
        /// Gives "000".
        /// </summary>
        private static string GetMinimumNumber => MIN_NUMBER.ToString(TransferNumberFormat, Constant.FormatProvider);

        /// <summary>
        /// Das Format der Formatierten Transfernummer
        /// </summary>
        public const string TransferNumberFormat = "000";

        private const int FIRST_NUMBER = 1;
        private const int MIN_NUMBER = 0;
        private const int MAX_NUMBER = 999;

        /// <summary>
        /// Die Methode zum Holen der ersten Nummer
        /// </summary>
        /// <param name="value">der zu prüfende Wert</param>
        /// <returns>der angepasste Wert</returns>
        public static string GetFirstOrDefault(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                // Empty input gives "001". The wrap in IncrementNumber goes to "000" instead.
                return FIRST_NUMBER.ToString(TransferNumberFormat, Constant.FormatProvider);
            }

            return GetNumber(value);
        }

        /// <summary>
        /// Holt den Wert zuverlässig und prüft ihn auf zulässigkeit
        /// </summary>
        /// <param name="value">der, zu prüfende, Wert</param>
        /// <returns>der gültige Wert</returns>
        private static string GetNumber(string value)
        {
            string newValue = value;
            if (string.IsNullOrWhiteSpace(newValue))
            {
                newValue = GetMinimumNumber;
            }

            // Non-numeric text throws FormatException and values beyond int throw
            // OverflowException. Nothing catches either.
            int number = int.Parse(newValue, CultureInfo.InvariantCulture);

            // A negative value or one above 999 is reset to "000". A valid value is padded, e.g.
            // "7" gives "007".
            if (number < MIN_NUMBER || number > MAX_NUMBER)
            {
                return GetMinimumNumber;
            }

            return number.ToString(TransferNumberFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Die Methode erhöht den Wert um eine Einheit
        /// </summary>
        /// <param name="value">der, zu erhöhende, Wert</param>
        /// <returns>der neue Wert</returns>
        public static string IncrementNumber(string value)
        {
            // Empty input is treated as "000" and increments to "001".
            int i = int.Parse(GetNumber(value), CultureInfo.InvariantCulture);
            i++;
            // "999" wraps to "000".
            if (i > MAX_NUMBER)
            {
                i = MIN_NUMBER;
            }

            return i.ToString(TransferNumberFormat, CultureInfo.InvariantCulture);
        }
    }
}
