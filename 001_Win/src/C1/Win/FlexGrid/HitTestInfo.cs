using System.Drawing;

namespace C1.Win.FlexGrid
{
  /// <summary>Provides information about a user's action.</summary>
  public struct HitTestInfo
  {
    /// <summary>
    /// Any negative row or column is normalised to -1, so callers only need to test for -1.
    /// </summary>
    internal HitTestInfo(int x, int y, int row, int col, HitTestTypeEnum type, bool isFooter = false)
    {
      this.Row = row < 0 ? -1 : row;
      this.Column = col < 0 ? -1 : col;
      Point = new Point(x, y);
      Type = type;
      IsFooter = isFooter;
    }

    /// <summary>
    /// Returns the row index of the cell under the user's action or -1 if there is no intersection
    /// with the cell.
    /// </summary>
    public int Row { get; }

    /// <summary>
    /// Returns the column index of the cell under the user's action or -1 if there is no intersection
    /// with the cell.
    /// </summary>
    public int Column { get; }

    /// <summary>
    /// Gets the pixel-level hit test information.
    /// </summary>
    public Point Point { get; }

    /// <summary>
    /// Gets the pixel-level horizontal hit test information (<see cref="Point"/>.X).
    /// </summary>
    public int X
    {
      // The X and Y properties are shortcuts into Point and always agree with it.
      get { return Point.X; }
    }

    /// <summary>
    /// Gets the pixel-level vertical hit test information (<see cref="Point"/>.Y).
    /// </summary>
    public int Y
    {
      get { return Point.Y; }
    }

    /// <summary>
    /// Gets information about the part of the <see cref="FlexGrid"/> that the mouse is over.
    /// </summary>
    public HitTestTypeEnum Type { get; }

    ///<summary>
    /// Determines whether a footer row is under the cursor.
    ///</summary>
    public bool IsFooter { get; }
  }
}
