using System.Drawing;
using System.Globalization;
using System.Resources;

namespace SOLRATIA.dakota.DakotaGui.Core.Properties;

/// <summary>
/// Die Bilddateien der Resources.resx fehlen: jede Bild-Ressource ist ein leeres Bitmap (16x16),
/// jede *_icon-Ressource das eingebettete leere Symbol aus Resources\&lt;Name&gt;.ico.
/// </summary>
internal sealed class PlatzhalterResourceManager : ResourceManager
{
    private const string IconSuffix = "_icon";

    public override object GetObject(string name, CultureInfo culture)
    {
        if (!name.EndsWith(IconSuffix))
        {
            return new Bitmap(16, 16);
        }
        string resourceName = $"SOLRATIA.dakota.DakotaGui.Core.Resources.{name.Substring(0, name.Length - IconSuffix.Length)}.ico";
        using var stream = typeof(PlatzhalterResourceManager).Assembly.GetManifestResourceStream(resourceName);
        return new Icon(stream);
    }
}
