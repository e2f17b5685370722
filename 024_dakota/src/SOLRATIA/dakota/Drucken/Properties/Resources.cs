using System.Drawing;

namespace SOLRATIA.dakota.Drucken.Properties;

/// <summary>
/// Die Ressourcen der Ausdrucke. Das Logo ist ein leerer Platzhalter (das Bild liegt nicht vor).
/// </summary>
internal static class Resources
{
    private static readonly Bitmap Logo = new Bitmap(180, 88);

    /// <summary>
    /// Das Logo oben rechts auf jeder Druckseite.
    /// </summary>
    internal static Bitmap solratia_logo => Logo;
}
