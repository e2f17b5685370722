/*
 * Loads the AG and LE variant icons embedded in this assembly: each public getter passes a fixed
 * manifest resource name to one shared loader, which builds an Icon from that resource stream.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace SOLRATIA.dakota.DakotaGui.Core;

/// <summary>Liefert die eingebetteten Variante-Symbole als <see cref="Icon"/> (Anzeigesymbole).</summary>
public static class DakotaIconProvider
{
    private const string AgIcon = "SOLRATIA.dakota.DakotaGui.Core.Resources.solratia_ag.ico";
    private const string LeIcon = "SOLRATIA.dakota.DakotaGui.Core.Resources.solratia_le.ico";

    public static Icon GetDakotaAgIcon()
    {
        return GetEmbeddedIcon(AgIcon);
    }

    public static Icon GetDakotaLeIcon()
    {
        return GetEmbeddedIcon(LeIcon);
    }

    /// <summary>
    /// If the resource name is not found, this throws InvalidOperationException instead of
    /// returning null, and the stream is disposed on return.
    /// </summary>
    private static Icon GetEmbeddedIcon(string resourceName)
    {
        Assembly assembly = typeof(DakotaIconProvider).Assembly;

        using Stream stream = assembly.GetManifestResourceStream(resourceName)
            ?? throw new InvalidOperationException($"Die eingebettete Ressource '{resourceName}' wurde nicht gefunden.");

        return new Icon(stream);
    }
}
