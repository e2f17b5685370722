// Stand-in for ComponentOne C1.Win.C1FlexGrid (not served by any registry), the older API of the
// grid that the ported forms use. The grid is the C1.Win.FlexGrid one, so code of either API can
// work with it; the designer-facing enums and the MouseEnterCell / OwnerDrawCell events come in the
// older types.
namespace C1.Win.C1FlexGrid;

/// <summary>A grid of cells (see <see cref="C1.Win.FlexGrid.C1FlexGrid"/>).</summary>
public class C1FlexGrid : C1.Win.FlexGrid.C1FlexGrid
{
    /// <summary>Raised when the mouse enters a cell.</summary>
    public new event RowColEventHandler MouseEnterCell;

    /// <summary>Raised before a cell is drawn when DrawMode is OwnerDraw.</summary>
    public new event OwnerDrawCellEventHandler OwnerDrawCell;

    public new AllowDraggingEnum AllowDragging
    {
        get => (AllowDraggingEnum)base.AllowDragging;
        set => base.AllowDragging = (C1.Win.FlexGrid.AllowDraggingEnum)value;
    }

    public new DrawModeEnum DrawMode
    {
        get => (DrawModeEnum)base.DrawMode;
        set => base.DrawMode = (C1.Win.FlexGrid.DrawModeEnum)value;
    }

    public new FocusRectEnum FocusRect
    {
        get => (FocusRectEnum)base.FocusRect;
        set => base.FocusRect = (C1.Win.FlexGrid.FocusRectEnum)value;
    }

    public new SelectionModeEnum SelectionMode
    {
        get => (SelectionModeEnum)base.SelectionMode;
        set => base.SelectionMode = (C1.Win.FlexGrid.SelectionModeEnum)value;
    }

    protected override void OnMouseEnterCell(C1.Win.FlexGrid.RowColEventArgs e)
    {
        base.OnMouseEnterCell(e);
        MouseEnterCell?.Invoke(this, new RowColEventArgs(e.Row, e.Col));
    }

    protected override void OnOwnerDrawCell(C1.Win.FlexGrid.OwnerDrawCellEventArgs e)
    {
        base.OnOwnerDrawCell(e);
        var args = new OwnerDrawCellEventArgs(e.Graphics, e.Row, e.Col, e.Bounds);
        OwnerDrawCell?.Invoke(this, args);
        e.Handled |= args.Handled;
    }
}

/// <summary>Data of MouseEnterCell (see <see cref="C1.Win.FlexGrid.RowColEventArgs"/>).</summary>
public class RowColEventArgs : C1.Win.FlexGrid.RowColEventArgs
{
    public RowColEventArgs(int row, int col) : base(row, col)
    {
    }
}

/// <summary>Data of OwnerDrawCell (see <see cref="C1.Win.FlexGrid.OwnerDrawCellEventArgs"/>).</summary>
public class OwnerDrawCellEventArgs : C1.Win.FlexGrid.OwnerDrawCellEventArgs
{
    public OwnerDrawCellEventArgs(Graphics graphics, int row, int col, Rectangle bounds) : base(graphics, row, col, bounds)
    {
    }
}

public delegate void RowColEventHandler(object sender, RowColEventArgs e);

public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);

// Same values as the C1.Win.FlexGrid enums.
public enum AllowDraggingEnum
{
    None,
    Columns,
}

public enum DrawModeEnum
{
    Normal,
    OwnerDraw,
}

public enum FocusRectEnum
{
    Light,
    None,
}

public enum SelectionModeEnum
{
    Default,
    CellRange,
    Row,
}
