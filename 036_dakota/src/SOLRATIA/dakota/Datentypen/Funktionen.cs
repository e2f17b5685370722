using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SOLRATIA.dakota.Datentypen
{
    public static class Funktionen
    {
        /// <summary>
        /// Adds up the decimal digits of the value, e.g. 16 gives 1 + 6 = 7. The value must not be
        /// negative, because a minus sign does not parse as a digit.
        /// </summary>
        internal static int CrossSum(int value)
        {
            //Quersumme der einzelnen Stellen berechnen
            return value.ToString(CultureInfo.InvariantCulture).Select(ch => Convert.ToInt32(ch.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)).ToList().Aggregate(0, (current, i) => current + i);
        }

        /// <summary>
        /// Methode zum Prüfen der Prüfziffer
        /// </summary>
        /// <param name="value">die zu prüfene Zeichenkette</param>
        /// <typeparam name="T">den Typ der zu prüfenden Zeichenkette</typeparam>
        /// <returns>true wenn die Prüfziffer im Wert und die Berechnete formal gleich sind</returns>
        internal static bool IsCheckDigitValid<T>(string value)
        {
            // Unsupported types throw here, before any character is read. The length check also
            // keeps the digit loop in GetCheckDigit inside the string.
            int length = GetCheckDigitLength<T>();

            if (value.Length != length)
            {
                return false;
            }

            int digit = GetCheckDigit<T>(value);

            // Each of the two checks returns false for types that are not its own, so only one of
            // them can apply to a given T.
            if (IsValidNumber<T>(value, length, digit))
            {
                return true;
            }

            if (IsValidInstitutionskennzeichen<T>(value, length, digit))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Methode zum Prüfen der Prüfziffer einer Nummer
        /// </summary>
        /// <typeparam name="T">den Typ der zu prüfenden Zeichenkette</typeparam>
        /// <param name="value">die zu prüfene Zeichenkette</param>
        /// <param name="length">die zu überprüfenden Länge der Zeichenkette</param>
        /// <param name="digit">die Prüfziffer</param>
        private static bool IsValidNumber<T>(string value,int length, int digit)
        {
            // für alle anderen ist die folgende Prüfzifferberechnung nich möglich
            if (typeof(T) != typeof(BetriebsNummer) &&
               typeof(T) != typeof(AbsenderNummer) &&
               typeof(T) != typeof(HochschulNummer))
            {
                return false;
            }

            // Adding 48 turns 0..9 into the characters '0'..'9'. Two check digits are accepted:
            // the computed one, or that one plus 5 modulo 10. For example, a computed 3 accepts
            // '3' or '8'.
            if (CompareCheckDigit(value, length, digit + 48) ||
               CompareCheckDigit(value, length, ((digit + 5) % 10) + 48))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// methode zum Vergleich der beiden übergebenenen Prüfziffern
        /// </summary>
        /// <param name="value">die zu prüfene Zeichenkette</param>
        /// <param name="length">die zu überprüfenden Länge der Zeichenkette</param>
        /// <param name="digit">die Prüfziffer</param>
        /// <returns>true wenn die Prüfziffern gleich sind</returns>
        private static bool CompareCheckDigit(string value, int length, int digit)
        {
            // This repeats the length guard so that Substring(length - 1) stays in range when the
            // method is called on its own.
            if (value.Length != length)
            {
                return false;
            }

            // die tatsächliche Prüfziffer des Wertes
            char predefinedDigit = Convert.ToChar(value.Substring(length - 1, 1), CultureInfo.InvariantCulture);
            // die berechnete, erwartete Prüfziffer des Wertes
            char calculatedDigit = Convert.ToChar(digit, CultureInfo.InvariantCulture);
            if (predefinedDigit == calculatedDigit)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// methode zum Vergleich der beiden übergebenenen Prüfziffern
        /// </summary>
        /// <param name="value">die zu prüfene Zeichenkette</param>
        /// <param name="length">die zu überprüfenden Länge der Zeichenkette</param>
        /// <param name="digit">die Prüfziffer</param>
        /// <typeparam name="T">den Typ der zu prüfenden Zeichenkette</typeparam>
        /// <returns>true wenn die Prüfziffern gleich sind</returns>
        private static bool IsValidInstitutionskennzeichen<T>(string value, int length, int digit)
        {
            //Spezialmethode für Institutionskennzeichen
            if (typeof(T) == typeof(InstitutionsKennzeichen) &&
               value.Length == length &&
               Convert.ToChar(value.Substring(length - 1, 1), CultureInfo.InvariantCulture) == Convert.ToChar(digit + 48, CultureInfo.InvariantCulture))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Methode zum Ermitteln der Länge der Prüfziffer
        /// </summary>
        /// <typeparam name="T">den Typ der zu prüfenden Zeichenkette</typeparam>
        /// <exception cref="InvalidDataException">die Prüfung der Prüfziffer für diesn Datentyp ist nicht implementiert</exception>
        private static int GetCheckDigitLength<T>()
        {
            // These lengths must match the lengths set in GetCheckDigit for the same type.
            if (typeof(T) == typeof(BetriebsNummer))
            {
                return 8;
            }

            if (typeof(T) == typeof(AbsenderNummer) ||
                typeof(T) == typeof(HochschulNummer))
            {
                return 8;
            }

            if (typeof(T) == typeof(InstitutionsKennzeichen))
            {
                return 9;
            }

            // Fehlerfall, kommt vorher eingabefehler oder ist noch nicht implementiert worden.
            throw new InvalidDataException(string.Format("Für den Datentyp {0} ist die Prüfziffernberechnung nicht implementiert", typeof(T)));
        }

        /// <summary>
        /// Methode zum berechnen der Prüfziffer
        /// </summary>
        /// <param name="value">die zu prüfene Zeichenkette</param>
        /// <typeparam name="T">den Typ der zu prüfenden Zeichenkette</typeparam>
        /// <exception cref="InvalidDataException">die Prüfung der Prüfziffer für diesn Datentyp ist nicht implementiert</exception>
        internal static int GetCheckDigit<T>(string value)
        {
            int multiplier, startIndex, length;

            // Weights run over positions 0..6, starting with 1.
            if (typeof(T) == typeof(BetriebsNummer))
            {
                startIndex = 0;
                multiplier = 1;
                length = 8;
            }
            else if (typeof(T) == typeof(AbsenderNummer) ||
                      typeof(T) == typeof(HochschulNummer))
            {
                // Position 0 is skipped. The weights run over positions 1..6, starting with 1.
                startIndex = 1;
                multiplier = 1;
                length = 8;
            }
            else if (typeof(T) == typeof(InstitutionsKennzeichen))
            {
                // Positions 0 and 1 are skipped. The weights run over positions 2..7, starting
                // with 2.
                startIndex = 2;
                multiplier = 2;
                length = 9;
            }
            else
            {
                // Fehlerfall, kommt vorher eingabefehler oder ist noch nicht implementiert worden.
                throw new InvalidDataException($"Für den Datentyp {typeof(T)} ist die Prüfziffernberechnung nicht implementiert");
            }

            return CalculateCheckDigit(value, startIndex, multiplier, length);
        }

        /// <summary>
        /// hilfsmethode zum Berechnen der Prüfziffe
        /// </summary>
        /// <param name="value">der zu prüfende Wert</param>
        /// <param name="startIndex">der Start-Index</param>
        /// <param name="multiplier">der Multiplikator</param>
        /// <param name="length">die Länge der Prüfziffer</param>
        /// <returns>die berechnete Prüfziffer</returns>
        private static int CalculateCheckDigit(string value, int startIndex, int multiplier, int length)
        {
            int sum = 0;

            int mult = multiplier;
            // The loop stops before the last position, because that position holds the check digit
            // itself.
            for (int i = startIndex; i < length - 1; i++)
            {
                char ch = value[i];

                // Subtracting '0' gives the digit value. This assumes the callers have already
                // allowed only ASCII digits.
                int product = mult * (ch - '0');

                // A product is at most 2 * 9 = 18, which adds up to 1 + 8 = 9.
                sum += CrossSum(product);

                // The weights alternate 1, 2, 1, 2 … starting from the multiplier that was passed
                // in.
                mult = mult == 2 ? 1 : 2;
            }
            //die letzte Stelle der Summe der Quersummen = Prüfziffer

            sum %= 10;


            // Only the last digit of the sum is kept. For "12345678" as a BetriebsNummer:
            // 1+4+3+8+5+(1+2)+7 = 31, so the check digit is 1.
            return sum;
        }
    }
}
