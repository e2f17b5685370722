/*
 * Forwards each IGraphics call unchanged to a System.Drawing.Graphics, so layout code written
 * against IGraphics draws on a real print page. Konfiguration.Print wraps the page's Graphics in
 * this adapter for each page it prints. The adapter holds no state beyond the wrapped object and
 * does not dispose of it.
 */
using System.Drawing;

namespace SOLRATIA.dakota.Drucken;

public class GraphicsAdapter(Graphics graphics) : IGraphics
{
    private Graphics Graphics { get; } = graphics;

    public void DrawImage(Image image, float x, float y, float width, float height)
    {
        Graphics.DrawImage(image, x, y, width, height);
    }

    public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
    {
        Graphics.DrawLine(pen, x1, y1, x2, y2);
    }

    public void DrawString(string s, Font font, Brush brush, float x, float y)
    {
        Graphics.DrawString(s, font, brush, x, y);
    }

    public void DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
    {
        Graphics.DrawString(s, font, brush, layoutRectangle, format);
    }

    public void DrawString(string s, Font font, Brush black, Rectangle rectangle)
    {
        Graphics.DrawString(s, font, black, rectangle);
    }

    /// <summary>
    /// The int coordinates widen implicitly to the float overload of Graphics.DrawString.
    /// </summary>
    public void DrawString(string s, Font font, Brush brush, int spalte, int zeile, StringFormat format)
    {
        Graphics.DrawString(s, font, brush, spalte, zeile, format);
    }

    public SizeF MeasureString(string text, Font font)
    {
        return Graphics.MeasureString(text, font);
    }

    /// <summary>
    /// The width limits line wrapping, so the size returned is that of the text laid out within
    /// that width, which can be several lines high.
    /// </summary>
    public SizeF MeasureString(string text, Font font, int width = int.MaxValue)
    {
        return Graphics.MeasureString(text, font, width);
    }
}
