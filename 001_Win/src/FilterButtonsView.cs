/*
 * Hosts three auto-sized buttons (Apply, Clear, Cancel) in one row panel, which becomes the view's
 * element. ApplyStyles gives each button the shared margins, then takes padding, border and
 * alignment for the "FilterButtonsArea" style from the StyleCache and puts them on the editor's
 * own style. ResizeToFitButtons measures the buttons, makes them all as wide as the widest, and
 * stores the total size that DefaultSize reports. Calling it after ApplyStyles makes that size
 * include the applied padding and margins. ProcessMnemonic sends accelerator keys to whichever
 * button owns the matching character.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using C1.Framework;
using C1.Win.FlexGrid;

internal class FilterButtonsView : XViewLight {
    private ClearFilterButton _btnApplyFilter;
    private ClearFilterButton _btnClearFilter;
    private ClearFilterButton _btnCancel;
    private RowPanel _panel;
    /// <summary>
    /// Starts as 150x40 and is replaced by ResizeToFitButtons. DefaultSize returns whatever value
    /// it holds at the time.
    /// </summary>
    private Size _defaultSize = new Size(150, 40);
    /// <summary>
    /// These margins go to all three buttons in ApplyStyles.
    /// </summary>
    private Thickness _buttonMargins = new Thickness(4, 2);

    public FilterButtonsView(C1FlexGridBase grid) {
        // The '&' marks the accelerator character of each label (A, L, C). ProcessMnemonic
        // resolves these characters, and SetHotkeyPrefix controls how they are drawn.
        _btnApplyFilter = new ClearFilterButton("&Apply", grid);
        _btnClearFilter = new ClearFilterButton("C&lear", grid);
        _btnCancel = new ClearFilterButton("&Cancel", grid);
        _btnApplyFilter.AutoHeight = true;
        _btnApplyFilter.AutoWidth = true;
        _btnCancel.AutoHeight = true;
        _btnCancel.AutoWidth = true;
        _btnClearFilter.AutoHeight = true;
        _btnClearFilter.AutoWidth = true;

        _panel = new RowPanel(new Style());
        _panel.Children.Add(_btnApplyFilter);
        _panel.Children.Add(_btnClearFilter);
        _panel.Children.Add(_btnCancel);
        _panel.AutoWidth = true;
        _panel.AutoHeight = true;

        this.Element = _panel;
        this.HandleElementFocus = true;
    }

    public void ApplyStyles(StyleCache defaultStyle, StyleManager editorStyle) {
        _btnApplyFilter.ApplyStyle(defaultStyle, editorStyle, _buttonMargins);
        _btnCancel.ApplyStyle(defaultStyle, editorStyle, _buttonMargins);
        _btnClearFilter.ApplyStyle(defaultStyle, editorStyle, _buttonMargins);

        // The cache supplies the layout values. The editor's style object is changed in place, so
        // its other properties, such as colors, stay as the editor set them.
        Style defaultAreaStyle = defaultStyle.GetStyle("FilterButtonsArea");
        Style areaStyle = editorStyle.GetStyle("FilterButtonsArea");

        // Area style.
        areaStyle.Padding = defaultAreaStyle.Padding;
        areaStyle.Border = defaultAreaStyle.Border;
        areaStyle.HorizontalAlignment = defaultAreaStyle.HorizontalAlignment;
        areaStyle.VerticalAlignment = defaultAreaStyle.VerticalAlignment;

        _panel.Style = areaStyle;
    }

    protected override Size DefaultSize {
        get { return _defaultSize; }
    }

    internal void ResizeToFitButtons() {
        using (Graphics g = this.CreateGraphics()) {
            _btnApplyFilter.Layout(g);
            _btnCancel.Layout(g);
            _btnClearFilter.Layout(g);
            // The buttons are laid out with this Graphics before their Size values are read below,
            // so the widths and heights are current.
            base.PerformLayout();

            // NOTE: Calculate preferred size.
            int gap = _panel.Style.Padding.Width * 3; // NOTE: Horizontal gap between the buttons.
            // Uses the Apply button's margins for all three, because they share _buttonMargins.
            int vMargins = Math.Max(_panel.Style.Padding.Height, _btnApplyFilter.Style.Margins.Height);
            Size sizeApply = _btnApplyFilter.Size;
            Size sizeCancel = _btnCancel.Size;
            Size sizeClear = _btnClearFilter.Size;
            int maxButtonWidth = Math.Max(sizeApply.Width, Math.Max(sizeCancel.Width, sizeClear.Width));
            // Equal widths keep the row uniform whichever label is longest.
            _btnApplyFilter.Width = maxButtonWidth;
            _btnCancel.Width = maxButtonWidth;
            _btnClearFilter.Width = maxButtonWidth;
            _defaultSize.Width = maxButtonWidth * 3 + gap;
            _defaultSize.Height = Math.Max(sizeApply.Height, Math.Max(sizeCancel.Height, sizeClear.Height)) + vMargins;

            // Resizes the view right away. DefaultSize then goes on returning the same value.
            base.Size = _defaultSize;
        }
    }

    public ButtonElement ApplyButtonElement {
        get { return _btnApplyFilter; }
    }

    public ButtonElement ClearButtonElement {
        get { return _btnClearFilter; }
    }

    public ButtonElement CancelButtonElement {
        get { return _btnCancel; }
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

    internal void SetHotkeyPrefix(HotkeyPrefix hotkeyPrefix) {
        _btnApplyFilter.HotkeyPrefix = hotkeyPrefix;
        _btnCancel.HotkeyPrefix = hotkeyPrefix;
        _btnClearFilter.HotkeyPrefix = hotkeyPrefix;
    }
}
