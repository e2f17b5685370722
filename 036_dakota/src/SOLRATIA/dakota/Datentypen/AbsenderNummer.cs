namespace SOLRATIA.dakota.Datentypen;

/// <summary>
/// Absendernummer
/// </summary>
/// <remarks>Absendernummer ohne Praefix A0001...</remarks>
public class AbsenderNummer : GesonderteAbsenderNummer
{
    /// <summary>
    /// Praefix and Description are set here, before any check runs, so that the inherited
    /// IsValidNumber checks the value against the "A" prefix and reports with this description.
    /// </summary>
    public AbsenderNummer()
    {
        Praefix = "A";
        Description = "Absendernummer";
        Value = string.Empty;
    }

    /// <summary>
    /// Überprüft, ob die übergebene Zeichenfolge syntaktisch gültig ist.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    public static bool IsValid(string value, out string info)
    {
        // A fresh instance is needed because IsValidNumber is an instance member that reads the
        // Praefix set in the constructor.
        return new AbsenderNummer().IsValidNumber(value, out info);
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
