// Stand-in for ComponentOne C1.Win.FlexGrid (not served by any registry): C1FlexGrid, a grid built on
// a WinForms DataGridView. Grid rows count the fixed (heading) rows: row 0 is the column headings,
// data rows start at Rows.Fixed. Boolean cells are shown as check boxes; a click toggles them and
// raises CellChecked.
using System.Collections;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace C1.Win.FlexGrid;

/// <summary>A grid of cells addressed as this[row, col].</summary>
public class C1FlexGrid : DataGridView
{
    private string _columnInfo;
    private SelectionModeEnum _selectionMode = SelectionModeEnum.Default;

    public C1FlexGrid()
    {
        Rows = new RowCollection(this);
        Cols = new ColumnCollection(this);
        ReadOnly = true;
        AllowUserToAddRows = false;
        AllowUserToDeleteRows = false;
        AllowUserToResizeRows = false;
        RowHeadersVisible = false;
        MultiSelect = false;
        BackgroundColor = SystemColors.Window;
        ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        Cols.Count = 10;
        Rows.Count = 50;
    }

    /// <summary>Raised after a click has changed a check box cell.</summary>
    public event RowColEventHandler CellChecked;

    /// <summary>Raised when the mouse enters a cell.</summary>
    public event RowColEventHandler MouseEnterCell;

    /// <summary>Raised before a cell is drawn when DrawMode is OwnerDraw.</summary>
    public event OwnerDrawCellEventHandler OwnerDrawCell;

    public AllowDraggingEnum AllowDragging
    {
        get => AllowUserToOrderColumns ? AllowDraggingEnum.Columns : AllowDraggingEnum.None;
        set => AllowUserToOrderColumns = value != AllowDraggingEnum.None;
    }

    /// <summary>Spill: a text runs on over the empty cells to its right.</summary>
    public AllowMergingEnum AllowMerging { get; set; }

    /// <summary>The column of the current cell (-1 without one).</summary>
    public int Col => CurrentCell?.ColumnIndex ?? -1;

    public ColumnCollection Cols { get; }

    /// <summary>Columns as saved by the designer: "count,fixed,...,Columns:0{Caption:"..";Width:..;}\t1{...}".</summary>
    public string ColumnInfo
    {
        get => _columnInfo;
        set
        {
            _columnInfo = value;
            Cols.Einlesen(value);
        }
    }

    public DrawModeEnum DrawMode { get; set; }

    public FocusRectEnum FocusRect { get; set; }

    /// <summary>The row of the current cell (-1 without one).</summary>
    public int Row => CurrentCell == null ? -1 : CurrentCell.RowIndex + Rows.Fixed;

    public new RowCollection Rows { get; }

    public new SelectionModeEnum SelectionMode
    {
        get => _selectionMode;
        set
        {
            _selectionMode = value;
            base.SelectionMode = value == SelectionModeEnum.Row ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
            MultiSelect = value == SelectionModeEnum.CellRange;
        }
    }

    /// <summary>Styles as saved by the designer (not read by the stand-in).</summary>
    public string StyleInfo { get; set; }

    /// <summary>The DataGridView rows (data rows only).</summary>
    internal DataGridViewRowCollection Base => base.Rows;

    /// <summary>The value of a cell; row 0 (below Rows.Fixed) holds the column headings.</summary>
    public object this[int row, int col]
    {
        get
        {
            if (row < Rows.Fixed)
            {
                return base.Columns[col].HeaderText;
            }

            return base.Rows[row - Rows.Fixed].Cells[col].Value;
        }
        set
        {
            if (row < Rows.Fixed)
            {
                base.Columns[col].HeaderText = Convert.ToString(value);
                return;
            }

            DataGridViewRow zeile = base.Rows[row - Rows.Fixed];
            bool istCheck = zeile.Cells[col] is DataGridViewCheckBoxCell;
            if (value is bool && !istCheck)
            {
                zeile.Cells[col] = new DataGridViewCheckBoxCell();
            }
            else if (value is not bool && value != null && istCheck)
            {
                zeile.Cells[col] = new DataGridViewTextBoxCell();
            }

            zeile.Cells[col].Value = value;
        }
    }

    public void BeginUpdate()
    {
        SuspendLayout();
    }

    public void EndUpdate()
    {
        ResumeLayout();
        Invalidate();
    }

    /// <summary>Makes (row, col) the current cell.</summary>
    public void Select(int row, int col)
    {
        int zeile = row - Rows.Fixed;
        if (zeile < 0 || zeile >= base.Rows.Count || col < 0 || col >= base.Columns.Count || !base.Columns[col].Visible)
        {
            return;
        }

        CurrentCell = base.Rows[zeile].Cells[col];
    }

    /// <summary>Sets a check box cell.</summary>
    public void SetCellCheck(int row, int col, CheckEnum check)
    {
        this[row, col] = check == CheckEnum.Checked;
    }

    /// <summary>Sorts the data rows by the values of a column.</summary>
    public void Sort(SortFlags order, int col)
    {
        bool absteigend = (order & SortFlags.Descending) != 0;
        Sort(new Vergleich(col, absteigend));
    }

    protected virtual void OnCellChecked(RowColEventArgs e)
    {
        CellChecked?.Invoke(this, e);
    }

    protected virtual void OnMouseEnterCell(RowColEventArgs e)
    {
        MouseEnterCell?.Invoke(this, e);
    }

    protected virtual void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
    {
        OwnerDrawCell?.Invoke(this, e);
    }

    protected override void OnCellContentClick(DataGridViewCellEventArgs e)
    {
        base.OnCellContentClick(e);
        if (e.RowIndex < 0 || e.ColumnIndex < 0 || base.Rows[e.RowIndex].Cells[e.ColumnIndex] is not DataGridViewCheckBoxCell zelle)
        {
            return;
        }

        zelle.Value = !(zelle.Value is true);
        OnCellChecked(new RowColEventArgs(e.RowIndex + Rows.Fixed, e.ColumnIndex));
    }

    protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
    {
        base.OnCellMouseEnter(e);
        if (e.ColumnIndex >= 0)
        {
            OnMouseEnterCell(new RowColEventArgs(e.RowIndex < 0 ? 0 : e.RowIndex + Rows.Fixed, e.ColumnIndex));
        }
    }

    protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
    {
        base.OnCellPainting(e);
        if (e.Handled || e.ColumnIndex < 0)
        {
            return;
        }

        if (DrawMode == DrawModeEnum.OwnerDraw)
        {
            var args = new OwnerDrawCellEventArgs(e.Graphics, e.RowIndex < 0 ? 0 : e.RowIndex + Rows.Fixed, e.ColumnIndex, e.CellBounds);
            OnOwnerDrawCell(args);
            if (args.Handled)
            {
                e.Handled = true;
                return;
            }
        }

        Image bild = e.RowIndex >= 0 ? Cols[e.ColumnIndex].Style.BackgroundImage : null;
        if (bild == null)
        {
            return;
        }

        e.Paint(e.ClipBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.SelectionBackground);
        Rectangle innen = e.CellBounds;
        innen.Inflate(-1, -1);
        if (Cols[e.ColumnIndex].Style.BackgroundImageLayout == ImageAlignEnum.Scale && bild.Width > 0 && bild.Height > 0)
        {
            // Scaled to fit, keeping the proportions, centred.
            float faktor = Math.Min((float)innen.Width / bild.Width, (float)innen.Height / bild.Height);
            var groesse = new Size((int)(bild.Width * faktor), (int)(bild.Height * faktor));
            e.Graphics.DrawImage(bild, new Rectangle(innen.Left + (innen.Width - groesse.Width) / 2, innen.Top + (innen.Height - groesse.Height) / 2, groesse.Width, groesse.Height));
        }
        else
        {
            e.Graphics.DrawImage(bild, innen.Left + (innen.Width - bild.Width) / 2, innen.Top + (innen.Height - bild.Height) / 2, bild.Width, bild.Height);
        }

        e.Paint(e.ClipBounds, DataGridViewPaintParts.ContentForeground);
        e.Handled = true;
    }

    protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
    {
        base.OnRowPostPaint(e);
        if (AllowMerging != AllowMergingEnum.Spill)
        {
            return;
        }

        // A text runs on over the empty visible cells that follow it.
        DataGridViewRow zeile = base.Rows[e.RowIndex];
        for (int c = 0; c < base.Columns.Count; c++)
        {
            string text = zeile.Cells[c].Value as string;
            if (string.IsNullOrEmpty(text) || !base.Columns[c].Visible)
            {
                continue;
            }

            Rectangle bereich = GetCellDisplayRectangle(c, e.RowIndex, false);
            int n = c + 1;
            for (; n < base.Columns.Count && (zeile.Cells[n].Value == null || zeile.Cells[n].Value as string == string.Empty); n++)
            {
                if (base.Columns[n].Visible)
                {
                    bereich = Rectangle.Union(bereich, GetCellDisplayRectangle(n, e.RowIndex, false));
                }
            }

            if (n > c + 1 && bereich.Width > 0)
            {
                Color hinten = zeile.Selected ? DefaultCellStyle.SelectionBackColor : DefaultCellStyle.BackColor;
                Color vorne = zeile.Selected ? DefaultCellStyle.SelectionForeColor : DefaultCellStyle.ForeColor;
                using (var pinsel = new SolidBrush(hinten))
                {
                    e.Graphics.FillRectangle(pinsel, Rectangle.Inflate(bereich, -1, -1));
                }

                TextRenderer.DrawText(e.Graphics, text, Font, bereich, Enabled ? vorne : SystemColors.GrayText,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            }

            c = n - 1;
        }
    }

    /// <summary>Orders rows by one column's values (DBNull/null first when ascending).</summary>
    private sealed class Vergleich : IComparer
    {
        private readonly int _col;
        private readonly bool _absteigend;

        public Vergleich(int col, bool absteigend)
        {
            _col = col;
            _absteigend = absteigend;
        }

        public int Compare(object x, object y)
        {
            object a = ((DataGridViewRow)x).Cells[_col].Value;
            object b = ((DataGridViewRow)y).Cells[_col].Value;
            int ergebnis = a == null ? (b == null ? 0 : -1)
                : b == null ? 1
                : a is IComparable vergleichbar && a.GetType() == b.GetType() ? vergleichbar.CompareTo(b)
                : string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCulture);
            return _absteigend ? -ergebnis : ergebnis;
        }
    }
}

/// <summary>The rows of a <see cref="C1FlexGrid"/>, fixed rows included.</summary>
public class RowCollection
{
    private readonly C1FlexGrid _grid;
    private int _fixed = 1;

    internal RowCollection(C1FlexGrid grid)
    {
        _grid = grid;
    }

    /// <summary>All rows, the fixed ones included.</summary>
    public int Count
    {
        get => _grid.Base.Count + _fixed;
        set
        {
            int daten = Math.Max(0, value - _fixed);
            while (_grid.Base.Count > daten)
            {
                _grid.Base.RemoveAt(_grid.Base.Count - 1);
            }

            if (_grid.Base.Count < daten && _grid.ColumnCount > 0)
            {
                _grid.Base.Add(daten - _grid.Base.Count);
            }
        }
    }

    /// <summary>Height of new rows.</summary>
    public int DefaultSize
    {
        get => _grid.RowTemplate.Height;
        set
        {
            _grid.RowTemplate.Height = value;
            foreach (DataGridViewRow row in _grid.Base)
            {
                row.Height = value;
            }
        }
    }

    /// <summary>Number of heading rows (0 or 1).</summary>
    public int Fixed
    {
        get => _fixed;
        set
        {
            _fixed = Math.Max(0, value);
            _grid.ColumnHeadersVisible = _fixed > 0;
        }
    }

    /// <summary>Adds a data row at the end.</summary>
    public Row Add()
    {
        return new Row(_grid.Base.Add() + _fixed);
    }

    /// <summary>Adds several data rows at the end.</summary>
    public void Add(int count)
    {
        if (count > 0)
        {
            _grid.Base.Add(count);
        }
    }

    /// <summary>Removes the row with the grid index.</summary>
    public void Remove(int index)
    {
        _grid.Base.RemoveAt(index - _fixed);
    }
}

/// <summary>A row of a <see cref="C1FlexGrid"/>.</summary>
public class Row
{
    internal Row(int index)
    {
        Index = index;
    }

    /// <summary>The grid index (fixed rows counted).</summary>
    public int Index { get; }
}

/// <summary>The columns of a <see cref="C1FlexGrid"/>.</summary>
public class ColumnCollection
{
    private static readonly Regex Eintrag = new Regex(@"(\d+)\{((?:[^}""]|""[^""]*"")*)\}", RegexOptions.Compiled);
    private static readonly Regex Wert = new Regex(@"(\w+):(""[^""]*""|[^;]*);", RegexOptions.Compiled);

    private readonly C1FlexGrid _grid;
    private readonly List<Column> _spalten = new List<Column>();
    private int _fixed = 1;

    internal ColumnCollection(C1FlexGrid grid)
    {
        _grid = grid;
    }

    public int Count
    {
        get => _spalten.Count;
        set
        {
            while (_spalten.Count > value)
            {
                _grid.Columns.RemoveAt(_spalten.Count - 1);
                _spalten.RemoveAt(_spalten.Count - 1);
            }

            while (_spalten.Count < value)
            {
                var column = new DataGridViewTextBoxColumn { SortMode = DataGridViewColumnSortMode.NotSortable };
                _grid.Columns.Add(column);
                _spalten.Add(new Column(column));
            }

            Fixed = _fixed;
        }
    }

    /// <summary>Number of fixed columns at the left (frozen, drawn like headings).</summary>
    public int Fixed
    {
        get => _fixed;
        set
        {
            _fixed = Math.Max(0, value);
            for (int i = 0; i < _spalten.Count; i++)
            {
                DataGridViewColumn column = _spalten[i].Spalte;
                column.Frozen = i < _fixed;
                column.DefaultCellStyle.BackColor = i < _fixed ? SystemColors.Control : Color.Empty;
            }
        }
    }

    public Column this[int index] => _spalten[index];

    /// <summary>Reads count, fixed count, captions, widths, visibility and boolean columns.</summary>
    internal void Einlesen(string columnInfo)
    {
        if (string.IsNullOrEmpty(columnInfo))
        {
            return;
        }

        int start = columnInfo.IndexOf("Columns:", StringComparison.Ordinal);
        string[] kopf = (start >= 0 ? columnInfo.Substring(0, start) : columnInfo).Split(',');
        if (kopf.Length > 1 && int.TryParse(kopf[0], out int anzahl) && int.TryParse(kopf[1], out int fest))
        {
            Count = anzahl;
            Fixed = fest;
        }

        if (start < 0)
        {
            return;
        }

        foreach (Match eintrag in Eintrag.Matches(columnInfo.Substring(start)))
        {
            int index = int.Parse(eintrag.Groups[1].Value);
            if (index >= Count)
            {
                Count = index + 1;
            }

            Column spalte = this[index];
            foreach (Match wert in Wert.Matches(eintrag.Groups[2].Value))
            {
                string text = wert.Groups[2].Value.Trim('"');
                switch (wert.Groups[1].Value)
                {
                    case "Caption":
                        spalte.Caption = text;
                        break;
                    case "Name":
                        spalte.Name = text;
                        break;
                    case "Width":
                        if (int.TryParse(text, out int breite) && breite > 0)
                        {
                            spalte.Width = breite;
                        }

                        break;
                    case "Visible":
                        spalte.Visible = !string.Equals(text, "False", StringComparison.OrdinalIgnoreCase);
                        break;
                    case "DataType":
                        spalte.DataType = Type.GetType(text);
                        break;
                }
            }
        }
    }
}

/// <summary>A column of a <see cref="C1FlexGrid"/>.</summary>
public class Column
{
    internal Column(DataGridViewColumn spalte)
    {
        Spalte = spalte;
    }

    internal DataGridViewColumn Spalte { get; }

    public string Caption
    {
        get => Spalte.HeaderText;
        set => Spalte.HeaderText = value;
    }

    /// <summary>Type of the values (kept; a bool value put into a cell makes it a check box).</summary>
    public Type DataType { get; set; }

    public string Name
    {
        get => Spalte.Name;
        set => Spalte.Name = value;
    }

    public CellStyle Style { get; } = new CellStyle();

    public bool Visible
    {
        get => Spalte.Visible;
        set => Spalte.Visible = value;
    }

    public int Width
    {
        get => Spalte.Width;
        set => Spalte.Width = Math.Max(value, Spalte.MinimumWidth);
    }
}

/// <summary>Appearance of the cells of a column.</summary>
public class CellStyle
{
    /// <summary>An image drawn in every data cell of the column.</summary>
    public Image BackgroundImage { get; set; }

    public ImageAlignEnum BackgroundImageLayout { get; set; } = ImageAlignEnum.CenterCenter;
}

/// <summary>Data of CellChecked and MouseEnterCell: grid row (fixed rows counted) and column.</summary>
public class RowColEventArgs : EventArgs
{
    public RowColEventArgs(int row, int col)
    {
        Row = row;
        Col = col;
    }

    public int Row { get; }

    public int Col { get; }
}

/// <summary>Data of OwnerDrawCell; set Handled when the cell has been drawn.</summary>
public class OwnerDrawCellEventArgs : EventArgs
{
    public OwnerDrawCellEventArgs(Graphics graphics, int row, int col, Rectangle bounds)
    {
        Graphics = graphics;
        Row = row;
        Col = col;
        Bounds = bounds;
    }

    public Graphics Graphics { get; }

    public int Row { get; }

    public int Col { get; }

    /// <summary>The cell's rectangle in grid coordinates.</summary>
    public Rectangle Bounds { get; }

    public bool Handled { get; set; }
}

public delegate void RowColEventHandler(object sender, RowColEventArgs e);

public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);

public enum AllowDraggingEnum
{
    None,
    Columns,
}

public enum AllowMergingEnum
{
    None,
    Spill,
}

public enum CheckEnum
{
    Checked,
    Unchecked,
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

public enum ImageAlignEnum
{
    CenterCenter,
    Scale,
}

public enum SelectionModeEnum
{
    Default,
    CellRange,
    Row,
}

[Flags]
public enum SortFlags
{
    None = 0,
    Descending = 2,
}
