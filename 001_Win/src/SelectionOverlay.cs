using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

// Paints a hatched rectangle over the owner, erasing the previous one
internal class SelectionOverlay
{
  /// <summary>
  /// The last rectangle painted, kept so the next update can erase it; Rectangle.Empty means
  /// nothing is on screen.
  /// </summary>
  Rectangle _lastrc;
  Control _owner;
  /// <summary>
  /// Shared by every overlay and created once by the first constructor; it is never disposed.
  /// </summary>
  static Brush _brush;

  internal SelectionOverlay(Control owner)
  {
    _owner = owner;
    _lastrc = Rectangle.Empty;
    if (_brush == null)
    {
      _brush = new HatchBrush(HatchStyle.Percent50, Color.Black, Color.White);
    }
  }

  internal void Clear()
  {
    Update(Rectangle.Empty);
  }

  internal void Update(Rectangle rc)
  {
    if (!_lastrc.Equals(rc))
    {
      // erase previous screen region:
      if (_lastrc.Width > 0 && _lastrc.Height > 0)
      {
        // The owner repaints the old area synchronously, so the old hatch is gone before the new
        // one is drawn.
        _owner.Invalidate(_lastrc);
        _owner.Update();
      }

      // paint new screen region (if any):
      if (rc.Width > 0 && rc.Height > 0)
      {
        // Drawn directly on the screen rather than in OnPaint, so any repaint of the owner wipes
        // it without updating _lastrc.
        using (Graphics g = _owner.CreateGraphics())
        {
          g.FillRectangle(_brush, rc);
        }
      }

      // save this rectangle
      _lastrc = rc;
    }
  }
}
