/*
 * Extension methods map a variant's type to its GUI image: AG and LE each get their own resource
 * bitmap or icon, and any other type gets the system application icon.
 */
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.Variante;
using System.Drawing;

namespace SOLRATIA.dakota.DakotaGui.Core;

public static class VarianteGuiExtensions
{
    /// <summary>
    /// In the fallback case, ToBitmap creates a new bitmap on every call.
    /// </summary>
    public static Bitmap GetBitmap(this Variante.Variante variante) =>
        variante.VarianteTyp switch
        {
            DakotaVariante.AG => Resources.solratia_ag,
            DakotaVariante.LE => Resources.solratia_le,
            _ => SystemIcons.Application.ToBitmap()
        };

    public static Icon GetIcon(this Variante.Variante variante) =>
        variante.VarianteTyp switch
        {
            DakotaVariante.AG => Resources.solratia_ag_icon,
            DakotaVariante.LE => Resources.solratia_le_icon,
            _ => SystemIcons.Application
        };

}
