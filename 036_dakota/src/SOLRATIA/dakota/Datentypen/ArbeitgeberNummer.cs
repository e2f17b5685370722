using SOLRATIA.dakota.Extensions;

namespace SOLRATIA.dakota.Datentypen;

/// <summary>
/// Arbeitgebernummer (gesondert vergebene Absendernummer)
/// </summary>
/// <remarks>Gesondert vergebene Absendernummer besteht aus dem Präfix A, der Anzahl der Arbeitgeber der Arbeitgeberadresse und der laufenden Nummer</remarks>
public class ArbeitgeberNummer
{
    public const int Length = 8;

    public ArbeitgeberNummer()
    {
        Value = string.Empty;
    }

    public string Value { get; set; }

    /// <summary>
    /// Überprüft, ob die übergebene Zeichenfolge syntaktisch gültig ist.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    public static bool IsValid(string value, out string info)
    {
        // An empty value stops here, so the four checks below never see it.
        if (value.IsEmpty())
        {
            info = "Die Absendernummer ist leer.";
            return false;
        }

        // The number kinds are tried in this order, and the first one that accepts the value wins.
        // When all four fail, info holds the message from the last check, ZahlstellenNummer, and
        // not from the other three.
        if (AbsenderNummer.IsValid(value, out info))
            return true;

        if (HochschulNummer.IsValid(value, out info))
            return true;

        if (BetriebsNummer.IsValid(value, out info))
            return true;

        if (ZahlstellenNummer.IsValid(value, out info))
            return true;

        // No check accepted the value, so info keeps the ZahlstellenNummer message.
        return false;
    }

    /// <summary>
    /// Überprüft, ob die übergebene Zeichenfolge syntaktisch gültig ist.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsValid(string value)
    {
        return IsValid(value, out var _);
    }
}
