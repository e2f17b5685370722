/*
 * Adds two extension methods for Windows Forms. One switches on double buffering for any control
 * through reflection, except in a terminal server session. The other sets a form's icon from a
 * Variante.
 */
using System.Reflection;

using SOLRATIA.dakota.DakotaGui.Core;

namespace SOLRATIA.dakota.DakotaGui;

/// <summary>
/// Bietet Erweiterungsmethoden für Windows-Forms-Elemente.
/// </summary>
public static class FormExtension
{
    public static void DoubleBuffer(this Control control)
    {
        // RD Workaround https://stackoverflow.com/questions/5814134/how-do-you-improve-painting-performance-in-datagridview-control-casting-its-pai
        if (SystemInformation.TerminalServerSession)
        {
            return;
        }
        // DoubleBuffered is not public on Control, so it is looked up with NonPublic instance
        // binding. If the lookup finds nothing, the null-conditional call on the next line does
        // nothing instead of throwing.
        PropertyInfo? dbp = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
        dbp?.SetValue(control, true, null);
    }

    public static void SetVarianteIcon(this Form form, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(form);
        ArgumentNullException.ThrowIfNull(variante);
        form.Icon = variante.GetIcon();
    }
}
