/*
 * Records drawing calls instead of rendering them, so a layout written against IGraphics can run
 * without a printer and its output can be checked as text. Images and lines keep their
 * coordinates, but every DrawString overload keeps only the string, so position, font and format
 * are not recorded. GetPrintedText joins the recorded strings and masks the print timestamp, so
 * output taken at different moments compares equal.
 */
using System.Drawing;
using System.Text.RegularExpressions;

namespace SOLRATIA.dakota.Drucken;

public class FakeGraphics : IGraphics
{
    public void DrawImage(Image image, float x, float y, float width, float height)
    {
        DrawnImages.Add((image, x, y, width, height));
    }

    public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
    {
        DrawnLines.Add((pen, x1, y1, x2, y2));
    }

    public void DrawString(string s, Font font, Brush brush, float x, float y)
    {
        DrawnTexts.Add(s);
    }

    public void DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
    {
        DrawnTexts.Add(s);
    }

    public void DrawString(string s, Font font, Brush black, Rectangle rectangle)
    {
        DrawnTexts.Add(s);
    }

    public void DrawString(string s, Font font, Brush black, int spalte, int zeile, StringFormat stringFormat)
    {
        DrawnTexts.Add(s);
    }

    public string GetPrintedText(bool replaceDruckdatum = true)
    {
        // Joining with \n and then replacing every \n gives CRLF separators, including line breaks
        // that were already inside a single string, such as the two-line page header.
        var value = string.Join("\n", DrawnTexts).Replace("\n", "\r\n");

        if (replaceDruckdatum)
        {
            // Matches the dd.MM.yyyy HH:mm:ss form that Konfiguration writes into its footer.
            value = Regex.Replace(
                value,
                "Druckdatum:\\s*\\d{2}\\.\\d{2}\\.\\d{4}\\s*\\d{2}:\\d{2}:\\d{2}",
                "Druckdatum: [IGNORED]");
        }

        return value;
    }

    public List<(Image image, float x, float y, float width, float height)> DrawnImages { get; } = [];
    public List<(Pen pen, float x1, float y1, float x2, float y2)> DrawnLines { get; } = [];
    public List<string> DrawnTexts { get; } = [];

    /// <summary>
    /// Width is a fixed seven units per character, so a 10-character string measures 70 wide; the
    /// height comes from the real font.
    /// </summary>
    public SizeF MeasureString(string s, Font font)
    {
        return new SizeF(s.Length * 7, font.Height);
    }

    /// <summary>
    /// Returns the requested width rather than the text's width, so with the default the result is
    /// int.MaxValue wide.
    /// </summary>
    public SizeF MeasureString(string s, Font font, int width = int.MaxValue)
    {
        return new SizeF(width, font.Height);
    }
}
