/*
 * Lays out a horizontal strip of tab headers, one FilterEditorRadioButton per editor control,
 * inside a RowPanel. AddEditor appends a header and calls UpdateSize, which measures every
 * header's text, sets a common header width and stores the strip's size. DefaultSize and
 * GetPreferredSize both return that stored size. OnLayout then stretches the panel to the parent's
 * width and splits the view's width evenly among the headers. ApplyStyle styles the strip, then
 * each header. The headers read FlexGrid from this view when their styles update.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.FlexGrid;

internal class FilterEditorView : XViewLight {
    private RowPanel _panel;
    private C1FlexGridBase _grid;
    /// <summary>
    /// Replaced by UpdateSize once at least one editor has been added.
    /// </summary>
    private Size _defaultSize = new Size(150, 40);

    public FilterEditorView() {
        _panel = new RowPanel(new Style());
        _panel.AutoHeight = true;
        _panel.AutoWidth = true;
        _panel.AutoHeight = true;
        this.Element = _panel;
        this.HandleElementFocus = true;
    }

    /// <summary>
    /// Each header's UpdateStyle dereferences this, so it has to be set before the headers are
    /// drawn.
    /// </summary>
    internal C1FlexGridBase FlexGrid {
        get { return _grid; }
        set { _grid = value; }
    }

    public void AddEditor(ColumnFilterEditor editor, Control c) {
        // The header keeps a reference back to this view so it can reach FlexGrid.
        FilterEditorRadioButton tabHeader = new FilterEditorRadioButton(editor, c, this);
        _panel.Children.Add(tabHeader);

        this.UpdateSize();
    }

    public ElementList EditorItems {
        get { return _panel.Children; }
    }

    protected override void OnLayout(LayoutEventArgs levent) {
        base.OnLayout(levent);

        if (this.Parent != null) {
            // Makes the panel follow the parent's width, whatever size was measured.
            _panel.Width = this.Parent.Width;
        }

        if (this.EditorItems.Count == 0) {
            return;
        }

        // Integer division: a width of 301 with 3 tabs gives 100 each, and 1 pixel is left over.
        // These widths replace the ones set in UpdateSize.
        int tabWidth = this.Width / this.EditorItems.Count;
        // The cast assumes every child is a FilterEditorRadioButton, which is true for children
        // added through AddEditor.
        foreach (FilterEditorRadioButton element in _panel.Children) {
            element.Width = tabWidth;
        }
    }

    protected override Size DefaultSize {
        get { return _defaultSize; }
    }

    /// <summary>
    /// Ignores proposedSize and always reports the measured size.
    /// </summary>
    public override Size GetPreferredSize(Size proposedSize) {
        return _defaultSize;
    }

    /// <summary>
    /// Returns early when there are no headers, keeping the previous size. The first header's style
    /// stands in for all headers, and it may be null before ApplyStyle runs, in which case its
    /// terms count as zero.
    /// </summary>
    internal void UpdateSize() {
        if (this.EditorItems.Count == 0) {
            return;
        }

        using (Graphics g = this.CreateGraphics()) {
            int gapH, gapW, vMargins, hMargins;

            Thickness thickness = _panel.Style.Padding;
            // The panel's horizontal padding counts once per tab.
            gapH = thickness.Width * this.EditorItems.Count; // NOTE: Horizontal gap between the tabs.

            int controlHPadding;
            if (_panel.Children[0].Style != null) {
                thickness = _panel.Children[0].Style.Padding;
                controlHPadding = thickness.Width;
            } else {
                controlHPadding = 0;
            }

            gapW = controlHPadding;

            thickness = _panel.Style.Padding;
            vMargins = thickness.Height;

            if (_panel.Children[0].Style != null) {
                vMargins += _panel.Children[0].Style.Margins.Height;
            }

            int controlVPadding;
            if (_panel.Children[0].Style != null) {
                thickness = _panel.Children[0].Style.Padding;
                controlVPadding = thickness.Height;
            } else {
                controlVPadding = 0;
            }

            // hMargins holds the first header's vertical padding. It is added below to both the
            // width and the height terms.
            hMargins = controlVPadding;

            int maxTabWidth = 0;
            int maxTabHeight = 0;
            foreach (FilterEditorRadioButton element in _panel.Children) {
                // Only the text is measured, so icons or other content do not enter the size.
                var textSize = element.Measure(g, element.Text);

                maxTabWidth = Math.Max(maxTabWidth, textSize.Width);
                maxTabHeight = Math.Max(maxTabHeight, textSize.Height);
            }

            foreach (FilterEditorRadioButton element in _panel.Children) {
                // Every header gets the widest text plus the first header's horizontal padding.
                element.Width = maxTabWidth + gapW;
            }

            // Example: with 2 tabs, a widest text of 55, hMargins of 17 and gapH of 0, the width
            // is (55 + 17) * 2 = 144.
            _defaultSize.Width = (maxTabWidth + hMargins) * this.EditorItems.Count + gapH;
            _defaultSize.Height = maxTabHeight + hMargins + vMargins;

            // Resizes the view right away to the newly computed size.
            base.Size = _defaultSize;
        }
    }

    public void ApplyStyle(StyleCache defaultStyle, StyleManager editorStyle) {
        Style defaultAreaStyle = defaultStyle.GetStyle("TabArea");
        Style areaStyle = editorStyle.GetStyle("TabArea");
        // The StyleCache's shared "TabArea" style is changed in place here, not cloned, and then
        // becomes the panel's style.
        defaultAreaStyle.Font = areaStyle.Font;

        this.ApplyPadding(defaultAreaStyle, areaStyle);
        _panel.Style = defaultAreaStyle;

        // NOTE: Update header styles.
        foreach (FilterEditorRadioButton element in _panel.Children) {
            element.ApplyStyles(defaultStyle, editorStyle);
        }
    }

    /// <summary>
    /// The back brush and text color are always copied. The other values are copied only when they
    /// are not empty, and corners are always cleared.
    /// </summary>
    void ApplyPadding(Style style, Style source) {
        style.BackBrush = source.BackBrush;
        style.ForeColor = source.ForeColor;

        if (source.Padding != Thickness.Empty) {
            style.Padding = source.Padding;
        }

        if (source.Margins != Thickness.Empty) {
            style.Margins = source.Margins;
        }

        style.Corners = Corners.Empty;

        if (source.Border != Thickness.Empty) {
            style.Border = source.Border;
        }

        if (!source.BorderEdges.IsEmpty) {
            style.BorderEdges = source.BorderEdges;
        }
    }

    /// <summary>
    /// Returns false when no element owns the character, so the key continues through normal
    /// processing.
    /// </summary>
    protected override bool ProcessMnemonic(char mnemonic) {
        IMnemonicElement element = Element.FindMnemonic(this.Element, mnemonic);
        if (element == null) {
            return false;
        }

        return element.HandleMnemonic();
    }

    /// <summary>
    /// Applies the prefix mode to every header that exists now. Headers added later keep their
    /// default.
    /// </summary>
    internal void SetHotkeyPrefix(HotkeyPrefix hotkeyPrefix) {
        foreach (FilterEditorRadioButton element in _panel.Children) {
            element.HotkeyPrefix = hotkeyPrefix;
        }
    }
}
