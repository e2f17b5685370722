using System.Drawing;

namespace SOLRATIA.dakota.Drucken;

/// <summary>
/// Zeichenoberfläche der Druckseiten: die Teile von <see cref="Graphics"/>, die die Drucker nutzen.
/// <see cref="GraphicsAdapter"/> leitet sie an eine echte Graphics weiter, <see cref="FakeGraphics"/> zeichnet sie auf.
/// </summary>
public interface IGraphics
{
    void DrawImage(Image image, float x, float y, float width, float height);

    void DrawLine(Pen pen, float x1, float y1, float x2, float y2);

    void DrawString(string s, Font font, Brush brush, float x, float y);

    void DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format);

    void DrawString(string s, Font font, Brush brush, Rectangle rectangle);

    void DrawString(string s, Font font, Brush brush, int spalte, int zeile, StringFormat format);

    SizeF MeasureString(string text, Font font);

    SizeF MeasureString(string text, Font font, int width = int.MaxValue);
}
