using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota.FunktionenCore;

/// <summary>
/// Transfernummer des Auftragssatzes (dreistellig numerisch, z. B. "042").
/// </summary>
public static class TransferNumber
{
    /// <summary>
    /// Standardwert, wenn keine Transfernummer ermittelt werden kann.
    /// </summary>
    public const string Standardwert = "000";

    /// <summary>
    /// Prüft die Transfernummer und gibt sie dreistellig zurück, z. B. "42" ergibt "042".
    /// </summary>
    /// <exception cref="FormatException">Die Transfernummer ist leer, länger als drei Zeichen oder nicht numerisch.</exception>
    public static string Parse(string transferNummer)
    {
        string wert = transferNummer?.Trim() ?? string.Empty;
        if (wert.Length == 0 || wert.Length > DakotaConstant.TRANSFERNUMBER_LENGTH || wert.Any(c => c < '0' || c > '9'))
        {
            throw new FormatException($"Die Transfernummer \"{transferNummer}\" ist ungültig!");
        }

        return wert.PadLeft(DakotaConstant.TRANSFERNUMBER_LENGTH, '0');
    }

    /// <summary>
    /// Gibt den ersten Eintrag einer durch Semikolon oder Komma getrennten Angabe zurück; ohne
    /// Eintrag den Standardwert.
    /// </summary>
    public static string GetFirstOrDefault(string transferNummern)
    {
        string? erste = (transferNummern ?? string.Empty)
            .Split([';', ','], StringSplitOptions.RemoveEmptyEntries)
            .Select(t => t.Trim())
            .FirstOrDefault(t => t.Length > 0);

        return erste ?? Standardwert;
    }
}
