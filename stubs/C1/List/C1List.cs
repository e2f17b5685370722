// Stand-in for ComponentOne C1.Win.List (not served by any registry): C1List in AddItem mode, a
// multi-column list built on a WinForms DataGridView. Columns come from AddItemTitles, rows from
// AddItem; cells can be styled per call through FetchCellStyle / FetchRowStyle.
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace C1.Win.List;

/// <summary>A multi-column list; items are added as separated strings (DataMode AddItem).</summary>
public class C1List : DataGridView, ISupportInitialize
{
    private readonly Split _split;
    private SelectionModeEnum _selectionMode = SelectionModeEnum.One;
    private CellTipEnum _cellTips;

    public C1List()
    {
        _split = new Split(this);
        Splits = new SplitCollection(_split);
        ReadOnly = true;
        AllowUserToAddRows = false;
        AllowUserToDeleteRows = false;
        AllowUserToResizeRows = false;
        AllowUserToOrderColumns = true;
        RowHeadersVisible = false;
        MultiSelect = false;
        base.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        BackgroundColor = SystemColors.Window;
        ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        ShowCellToolTips = false;
        StandardTab = true;
    }

    /// <summary>Raised for every cell of a column whose FetchStyle is set, before it is drawn.</summary>
    public event FetchCellStyleEventHandler FetchCellStyle;

    /// <summary>Raised for every row before it is drawn when FetchRowStyles is set.</summary>
    public event FetchRowStyleEventHandler FetchRowStyle;

    /// <summary>Raised when a column heading is clicked.</summary>
    public event ColEventHandler ColHeadClick;

    /// <summary>The character that separates the columns in AddItem, AddItemTitles and SetAddItemData.</summary>
    public char AddItemSeparator { get; set; } = ';';

    public bool AllowColMove
    {
        get => AllowUserToOrderColumns;
        set => AllowUserToOrderColumns = value;
    }

    /// <summary>Sorting on heading clicks is left to the ColHeadClick handler.</summary>
    public bool AllowSort { get; set; }

    /// <summary>Caption bar text (not shown by the stand-in).</summary>
    public string Caption { get; set; } = string.Empty;

    public CellTipEnum CellTips
    {
        get => _cellTips;
        set
        {
            _cellTips = value;
            ShowCellToolTips = value != CellTipEnum.NoCellTips;
        }
    }

    public DataModeEnum DataMode { get; set; } = DataModeEnum.AddItem;

    /// <summary>Background of the area without rows.</summary>
    public Color DeadAreaBackColor
    {
        get => BackgroundColor;
        set => BackgroundColor = value;
    }

    /// <summary>Raises FetchRowStyle for the rows.</summary>
    public bool FetchRowStyles { get; set; }

    public int ItemHeight
    {
        get => RowTemplate.Height;
        set
        {
            RowTemplate.Height = value;
            foreach (DataGridViewRow row in Rows)
            {
                row.Height = value;
            }
        }
    }

    /// <summary>Number of items.</summary>
    public int ListCount => Rows.Count;

    /// <summary>Type-ahead timeout in milliseconds (no type-ahead in the stand-in).</summary>
    public long MatchEntryTimeout { get; set; } = 2000L;

    public PreviewInfo PreviewInfo { get; } = new PreviewInfo();

    /// <summary>Saved layout of the designer (not read by the stand-in).</summary>
    public string PropBag { get; set; }

    public Color RowSubDividerColor
    {
        get => GridColor;
        set => GridColor = value;
    }

    /// <summary>The indexes of the selected items, in ascending order.</summary>
    public SelectedRowCollection SelectedIndices
    {
        get
        {
            var indizes = new List<int>();
            foreach (DataGridViewRow row in SelectedRows)
            {
                indizes.Add(row.Index);
            }

            indizes.Sort();
            return new SelectedRowCollection(indizes);
        }
    }

    public new SelectionModeEnum SelectionMode
    {
        get => _selectionMode;
        set
        {
            _selectionMode = value;
            MultiSelect = value != SelectionModeEnum.One;
        }
    }

    public SplitCollection Splits { get; }

    /// <summary>Columns share the spare width (kept by the caller's widths in the stand-in).</summary>
    public bool SpringMode { get; set; }

    /// <summary>The first visible item.</summary>
    public int TopIndex
    {
        get => FirstDisplayedScrollingRowIndex;
        set
        {
            if (value >= 0 && value < Rows.Count)
            {
                FirstDisplayedScrollingRowIndex = value;
            }
        }
    }

    /// <summary>Adds an item; the columns are separated by AddItemSeparator.</summary>
    public void AddItem(string item)
    {
        string[] teile = (item ?? string.Empty).Split(AddItemSeparator);
        if (Columns.Count == 0)
        {
            SpaltenAnlegen(new string[teile.Length]);
        }

        var werte = new object[Columns.Count];
        Array.Copy(teile, werte, Math.Min(teile.Length, werte.Length));
        bool ohneAuswahl = SelectedRows.Count == 0;
        int index = Rows.Add(werte);
        Rows[index].Height = RowTemplate.Height;

        // The grid makes the first row current and selected; a new list has no selected items.
        if (ohneAuswahl)
        {
            ClearSelection();
        }
    }

    /// <summary>Sets the columns and their headings; the titles are separated by AddItemSeparator.</summary>
    public void AddItemTitles(string titles)
    {
        SpaltenAnlegen((titles ?? string.Empty).Split(AddItemSeparator));
    }

    /// <summary>Removes all items.</summary>
    public void ClearItems()
    {
        Rows.Clear();
    }

    /// <summary>The text of a cell.</summary>
    public string GetDisplayText(int row, int col)
    {
        return Convert.ToString(Rows[row].Cells[col].Value) ?? string.Empty;
    }

    public bool GetSelected(int index)
    {
        return Rows[index].Selected;
    }

    /// <summary>Sets the text of a cell.</summary>
    public void SetAddItemData(int row, int col, string value)
    {
        Rows[row].Cells[col].Value = value;
    }

    public void SetSelected(int index, bool selected)
    {
        Rows[index].Selected = selected;
    }

    public void BeginInit()
    {
    }

    public void EndInit()
    {
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        OhneAutoAuswahl(() => base.OnHandleCreated(e));
    }

    protected override void OnBindingContextChanged(EventArgs e)
    {
        OhneAutoAuswahl(() => base.OnBindingContextChanged(e));
    }

    protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
    {
        base.OnColumnHeaderMouseClick(e);
        ColHeadClick?.Invoke(this, new ColEventArgs(e.ColumnIndex));
    }

    protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
    {
        base.OnCellFormatting(e);
        if (FetchRowStyles && e.RowIndex >= 0)
        {
            var args = new FetchRowStyleEventArgs(e.RowIndex);
            FetchRowStyle?.Invoke(this, args);
            if (args.CellStyle.ForeColor is Color farbe)
            {
                e.CellStyle.ForeColor = farbe;
                e.CellStyle.SelectionForeColor = farbe;
            }
        }
    }

    protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
    {
        base.OnCellPainting(e);
        if (e.Handled || e.RowIndex < 0 || e.ColumnIndex < 0 || !_split.DisplayColumns[e.ColumnIndex].FetchStyle)
        {
            return;
        }

        var args = new FetchCellStyleEventArgs(e.RowIndex, e.ColumnIndex);
        FetchCellStyle?.Invoke(this, args);
        Image bild = args.CellStyle.ForegroundImage;
        if (bild == null && args.CellStyle.ForeColor == null)
        {
            return;
        }

        // Background and border as usual; the image goes to the left, the text after it.
        e.Paint(e.ClipBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.SelectionBackground);
        Rectangle innen = e.CellBounds;
        innen.Inflate(-2, 0);
        if (bild != null)
        {
            int hoehe = Math.Min(bild.Height, innen.Height - 2);
            int breite = bild.Height > 0 ? bild.Width * hoehe / bild.Height : 0;
            e.Graphics.DrawImage(bild, innen.Left, innen.Top + (innen.Height - hoehe) / 2, breite, hoehe);
            innen.X += breite + 2;
            innen.Width -= breite + 2;
        }

        bool gewaehlt = (e.State & DataGridViewElementStates.Selected) != 0;
        Color farbe = args.CellStyle.ForeColor ?? (gewaehlt ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor);
        TextRenderer.DrawText(e.Graphics, Convert.ToString(e.FormattedValue), e.CellStyle.Font, innen, farbe,
            TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
        e.Handled = true;
    }

    /// <summary>The grid clears the selection and selects the row it makes current: the items selected before are
    /// selected again, and only they.</summary>
    private void OhneAutoAuswahl(Action basis)
    {
        var vorher = new HashSet<int>(SelectedIndices);
        basis();
        foreach (DataGridViewRow row in Rows)
        {
            row.Selected = vorher.Contains(row.Index);
        }
    }

    private void SpaltenAnlegen(string[] titel)
    {
        Rows.Clear();
        Columns.Clear();
        foreach (string t in titel)
        {
            Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = t,
                SortMode = DataGridViewColumnSortMode.NotSortable,
            });
        }

        _split.SpaltenNeu();
    }
}

/// <summary>The selected indexes of a <see cref="C1List"/>.</summary>
public class SelectedRowCollection : ReadOnlyCollection<int>
{
    internal SelectedRowCollection(IList<int> indizes)
        : base(indizes)
    {
    }
}

/// <summary>The splits (views) of a list; the stand-in has one.</summary>
public class SplitCollection : ReadOnlyCollection<Split>
{
    internal SplitCollection(Split split)
        : base(new[] { split })
    {
    }
}

/// <summary>A view of the list with its display columns.</summary>
public class Split
{
    private readonly C1List _list;

    internal Split(C1List list)
    {
        _list = list;
        Style = new Style(style => _list.DefaultCellStyle.Alignment = style.Ausrichtung(_list.DefaultCellStyle.Alignment));
    }

    public bool AllowColMove
    {
        get => _list.AllowUserToOrderColumns;
        set => _list.AllowUserToOrderColumns = value;
    }

    public C1DisplayColumnCollection DisplayColumns { get; private set; } = new C1DisplayColumnCollection(new List<C1DisplayColumn>());

    public Style Style { get; }

    internal void SpaltenNeu()
    {
        var spalten = new List<C1DisplayColumn>();
        foreach (DataGridViewColumn column in _list.Columns)
        {
            spalten.Add(new C1DisplayColumn(column));
        }

        DisplayColumns = new C1DisplayColumnCollection(spalten);
    }
}

/// <summary>The display columns of a split.</summary>
public class C1DisplayColumnCollection : ReadOnlyCollection<C1DisplayColumn>
{
    internal C1DisplayColumnCollection(IList<C1DisplayColumn> spalten)
        : base(spalten)
    {
    }
}

/// <summary>How a column is shown.</summary>
public class C1DisplayColumn
{
    private readonly DataGridViewColumn _column;
    private int _width;
    private bool _visible = true;

    internal C1DisplayColumn(DataGridViewColumn column)
    {
        _column = column;
        _width = column.Width;
        Style = new Style(style =>
        {
            _column.DefaultCellStyle.Alignment = style.Ausrichtung(_column.DefaultCellStyle.Alignment);
            _column.DefaultCellStyle.WrapMode = style.WrapText ? DataGridViewTriState.True : DataGridViewTriState.False;
        });
        HeadingStyle = new Style(style =>
        {
            _column.HeaderCell.Style.Alignment = style.Ausrichtung(_column.HeaderCell.Style.Alignment);
            _column.HeaderCell.Style.WrapMode = style.WrapText ? DataGridViewTriState.True : DataGridViewTriState.False;
        });
    }

    /// <summary>Raises FetchCellStyle for the cells of this column.</summary>
    public bool FetchStyle { get; set; }

    public Style HeadingStyle { get; }

    public int MinWidth
    {
        get => _column.MinimumWidth;
        set => _column.MinimumWidth = Math.Max(2, value);
    }

    public Style Style { get; }

    public bool Visible
    {
        get => _visible;
        set
        {
            _visible = value;
            Anwenden();
        }
    }

    /// <summary>The width; 0 hides the column.</summary>
    public int Width
    {
        get => _width;
        set
        {
            _width = value;
            Anwenden();
        }
    }

    private void Anwenden()
    {
        _column.Visible = _visible && _width > 0;
        if (_width > 0)
        {
            _column.Width = Math.Max(_width, _column.MinimumWidth);
        }
    }
}

/// <summary>Appearance of cells, headings or a split.</summary>
public class Style
{
    private readonly Action<Style> _geaendert;
    private AlignHorzEnum _horizontalAlignment;
    private AlignVertEnum _verticalAlignment = AlignVertEnum.Center;
    private bool _wrapText;

    internal Style(Action<Style> geaendert = null)
    {
        _geaendert = geaendert;
    }

    /// <summary>Text colour; null keeps the list's colour.</summary>
    public Color? ForeColor { get; set; }

    /// <summary>An image drawn before the text.</summary>
    public Image ForegroundImage { get; set; }

    public AlignHorzEnum HorizontalAlignment
    {
        get => _horizontalAlignment;
        set
        {
            _horizontalAlignment = value;
            _geaendert?.Invoke(this);
        }
    }

    public StringTrimming Trimming { get; set; } = StringTrimming.EllipsisCharacter;

    public AlignVertEnum VerticalAlignment
    {
        get => _verticalAlignment;
        set
        {
            _verticalAlignment = value;
            _geaendert?.Invoke(this);
        }
    }

    public bool WrapText
    {
        get => _wrapText;
        set
        {
            _wrapText = value;
            _geaendert?.Invoke(this);
        }
    }

    internal DataGridViewContentAlignment Ausrichtung(DataGridViewContentAlignment bisher)
    {
        int spalte = _horizontalAlignment switch
        {
            AlignHorzEnum.Center => 1,
            _ => 0,
        };
        int zeile = _verticalAlignment == AlignVertEnum.Top ? 0 : 1;

        // DataGridViewContentAlignment: TopLeft = 1, TopCenter = 2, TopRight = 4, MiddleLeft = 16 ...
        return (DataGridViewContentAlignment)(1 << (zeile * 4 + spalte));
    }
}

/// <summary>Print preview settings (the stand-in does not print).</summary>
public class PreviewInfo
{
    public string Caption { get; set; }

    public Point Location { get; set; }

    public Size Size { get; set; }

    public double ZoomFactor { get; set; } = 75D;
}

public enum AlignHorzEnum
{
    General,
    Near,
    Center,
}

public enum AlignVertEnum
{
    Top,
    Center,
}

public enum CellTipEnum
{
    NoCellTips,
    Anchored,
    Floating,
}

public enum DataModeEnum
{
    Normal,
    AddItem,
}

public enum SelectionModeEnum
{
    One,
    MultiExtended,
}

/// <summary>Data of <see cref="C1List.FetchCellStyle"/>: set CellStyle to style the cell.</summary>
public class FetchCellStyleEventArgs : EventArgs
{
    public FetchCellStyleEventArgs(int row, int col)
    {
        Row = row;
        Col = col;
    }

    public int Row { get; }

    public int Col { get; }

    public Style CellStyle { get; } = new Style();
}

/// <summary>Data of <see cref="C1List.FetchRowStyle"/>: set CellStyle to style the row.</summary>
public class FetchRowStyleEventArgs : EventArgs
{
    public FetchRowStyleEventArgs(int row)
    {
        Row = row;
    }

    public int Row { get; }

    public Style CellStyle { get; } = new Style();
}

/// <summary>Data of <see cref="C1List.ColHeadClick"/>.</summary>
public class ColEventArgs : EventArgs
{
    public ColEventArgs(int colIndex)
    {
        ColIndex = colIndex;
    }

    public int ColIndex { get; }
}

public delegate void FetchCellStyleEventHandler(object sender, FetchCellStyleEventArgs e);

public delegate void FetchRowStyleEventHandler(object sender, FetchRowStyleEventArgs e);

public delegate void ColEventHandler(object sender, ColEventArgs e);
