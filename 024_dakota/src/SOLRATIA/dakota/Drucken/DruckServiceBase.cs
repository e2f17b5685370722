/*
 * Holds the drawing resources and page state shared by the print layouts that derive from it. The
 * pen, fonts and centred StringFormat are static, so every layout instance reuses the same
 * objects. zeile, index and the page counters belong to each instance, and the subclass advances
 * them while it draws. druckDatum is fixed when the instance is created.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace SOLRATIA.dakota.Drucken;

public class DruckServiceBase
{
    internal static readonly Pen blackPen = new Pen(System.Drawing.Color.Black, 1f);
    internal static readonly Font printFont9 = new Font("Arial", 9);
    internal static readonly Font printFont9B = new Font("Arial", 9, FontStyle.Bold);
    internal static readonly Font printFont10 = new Font("Arial", 10);
    internal static readonly Font printFont10B = new Font("Arial", 10, FontStyle.Bold);
    internal static readonly Font printFont10Bku = new Font("Arial", 10, FontStyle.Bold | FontStyle.Italic | FontStyle.Underline);
    internal static readonly Font printFont10Bu = new Font("Arial", 10, FontStyle.Bold | FontStyle.Underline);
    internal static readonly Font printFont12 = new Font("Arial", 12);
    internal static readonly Font printFont12B = new Font("Arial", 12, FontStyle.Bold);
    internal static readonly Font printFont12Bu = new Font("Arial", 12, FontStyle.Bold | FontStyle.Underline);
    internal static readonly Font printFont14B = new Font("Arial", 14, FontStyle.Bold);
    internal static readonly StringFormat CenterFormat = new StringFormat
    {
        Alignment = StringAlignment.Center,
        LineAlignment = StringAlignment.Center,
    };
    /// <summary>
    /// Vertical position in page units where the next line is drawn; Konfiguration sets it to 40 at
    /// the start of each page and moves it down section by section.
    /// </summary>
    internal int zeile;
    internal int index;
    internal int aktuelleSeite = 1;
    internal int anzahlSeiten = 1;
    internal readonly DateTime druckDatum = DateTime.Now;
    /// <summary>
    /// The setter is public so callers can fill it in an object initializer; only the layouts in
    /// this assembly read it.
    /// </summary>
    public string DakotaVersion { internal get; set; } = string.Empty;
}
