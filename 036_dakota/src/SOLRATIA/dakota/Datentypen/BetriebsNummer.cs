using System;
using System.Linq;
using SOLRATIA.dakota.Extensions;

namespace SOLRATIA.dakota.Datentypen;

/// <summary>
///     Betriebsnummer
/// </summary>
public class BetriebsNummer
{
    public const int Length = 8;
    public const string TestNumber = "12345678";

    public BetriebsNummer()
    {
        Value = string.Empty;
    }

    public string Value { get; set; }

    /// <summary>
    ///     Überprüft, ob die übergebene Zeichenfolge syntaktisch gültig ist.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    public static bool IsValid(string value, out string info)
    {
        // Wenn der Wert leer ist
        if (string.IsNullOrWhiteSpace(value))
        {
            info = "Die Betriebsnummer ist leer.";
            return false;
        }

        // The fixed test number is accepted before the length, digit, prefix and check digit
        // rules, so it passes even if those rules would reject it.
        if (string.Equals(value, TestNumber, StringComparison.Ordinal))
        {
            info = string.Empty;
            return true;
        }

        // Wenn die Länge nicht stimmt
        if (value.Length != Length)
        {
            info = $"Die Betriebsnummer muss {Length}-stellig sein.";
            return false;
        }

        // Überprüfen ob der Wert nur aus Zahlen besteht
        if (value.Any(t => t < '0' || t > '9'))
        {
            info = "Die Betriebsnummer darf nur Ziffern enthalten.";
            return false;
        }

        // The prefix is checked before the check digit, and the check digit is checked only for an
        // 8-digit all-numeric value.
        if (!PraefixValid(value, out info))
            return false;

        // Die Prüfziffer überprüfen
        if (Funktionen.IsCheckDigitValid<BetriebsNummer>(value))
        {
            info = string.Empty;
            return true;
        }

        info = "Die ersten drei Stellen der Betriebsnummer müssen \"001\" bis \"099\" oder größer als \"110\" sein.";
        return false;
    }

    /// <summary>
    ///     Überprüft, ob die übergebene Zeichenfolge syntaktisch gültig ist.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsValid(string value)
    {
        return IsValid(value, out _);
    }

    /// <summary>
    /// This expects at least 3 characters, which IsValid guarantees by checking the length first.
    /// The comparison is ordinal, which matches numeric order here because all characters are
    /// digits.
    /// </summary>
    private static bool PraefixValid(string value, out string info)
    {
        info = string.Empty;
        // "000" is rejected because it sorts below "001".
        if (string.Compare(value[..3], "001", StringComparison.Ordinal) < 0)
        {
            info = "Die ersten drei Stellen der Betriebsnummer müssen \"001\" bis \"099\" oder größer als \"110\" sein.";
            return false;
        }

        // Prefixes "100" to "109" are rejected. "099" is the highest accepted value below that
        // range, and "110" itself passes because it is not less than "110".
        if (string.Compare(value[..3], "099", StringComparison.Ordinal) > 0 && string.Compare(value[..3], "110", StringComparison.Ordinal) < 0)
        {
            info = "Die ersten drei Stellen der Betriebsnummer müssen \"001\" bis \"099\" oder größer als \"110\" sein.";
            return false;
        }

        return true;
    }
}
