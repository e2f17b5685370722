namespace SOLRATIA.dakota.FunktionenCore;

/// <summary>
/// Festgelegte Schlüssel einer dakota-Statusabfrage.
/// </summary>
public static class VerfahrenDefine
{
    /// <summary>
    /// Schlüssel für die Abholung über das Web (eXTra).
    /// </summary>
    public const string Web = "WEB";
}
