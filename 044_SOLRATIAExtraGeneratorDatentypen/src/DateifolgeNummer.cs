/*
 * Formats, validates and increments six-digit sequence numbers in the range 1 to 999999, always
 * returned as zero-padded strings. String inputs go through int.Parse, so non-numeric text throws
 * FormatException, while blank or out-of-range numbers quietly fall back to "000001". Parse(int)
 * instead throws ArgumentOutOfRangeException for values outside the range.
 */
using System;
using System.Globalization;
using SOLRATIA.ExtraGenerator.Constant;

namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public static class DateifolgeNummer
    {
        public const int LengthDateifolgenummer = 6;

        /// <summary>
        /// Six '0' characters, i.e. "000000", a custom numeric format that pads to six digits: 42
        /// becomes "000042".
        /// </summary>
        public static readonly string DateifolgeNumberFormat = string.Empty.PadLeft(LengthDateifolgenummer, '0');

        private const int MaximumNumber = 999999;

        private const int MinimumNumber = 1;

        private static string GetMinimumNumber
        {
            get { return MinimumNumber.ToString(DateifolgeNumberFormat, Constant.Constant.FormatProvider); }
        }

        public static string GetFirstOrDefault(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return MinimumNumber.ToString(DateifolgeNumberFormat, Constant.Constant.FormatProvider);
            }
            return GetNumber(value);
        }

        /// <summary>
        /// The input is normalised by GetNumber first, so "0" is reset to 1 and yields "000002".
        /// </summary>
        public static string IncrementNumber(string value)
        {
            var num = int.Parse(GetNumber(value), CultureInfo.InvariantCulture);

            num++;
            // Wraps after the maximum: IncrementNumber("999999") returns "000001".
            if (num > MaximumNumber)
            {
                num = MinimumNumber;
            }

            return num.ToString(DateifolgeNumberFormat, CultureInfo.InvariantCulture);
        }

        public static string Parse(int number)
        {
            if (number < MinimumNumber)
            {
                throw new ArgumentOutOfRangeException(string.Format("Die Dateifolgenummer darf nicht kleiner als {0} sein!", MinimumNumber));
            }
            if (number > MaximumNumber)
            {
                throw new ArgumentOutOfRangeException(string.Format("Die Dateifolgenummer darf nicht größer als {0} sein!", MaximumNumber));
            }

            return GetNumber(number.ToString());
        }

        /// <summary>
        /// Blank input becomes the minimum, and any parsed value outside 1..999999 is replaced by
        /// "000001" rather than rejected.
        /// </summary>
        private static string GetNumber(string value)
        {
            string number = value;
            if (string.IsNullOrWhiteSpace(number))
            {
                number = GetMinimumNumber;
            }

            int num = int.Parse(number, CultureInfo.InvariantCulture);

            return num < MinimumNumber || num > MaximumNumber
                ? GetMinimumNumber
                : num.ToString(DateifolgeNumberFormat, CultureInfo.InvariantCulture);
        }
    }
}
