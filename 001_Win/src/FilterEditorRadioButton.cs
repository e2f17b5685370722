/*
 * Acts as a tab header bound to one editor Control inside the filter editor's tab strip. The
 * header's text follows the control's Text through a TextChanged subscription. Checking the header
 * shows the control and makes its IC1ColumnFilterEditor the ColumnFilterEditor's ActiveEditor;
 * unchecking hides it. ApplyStyles builds the normal and pressed header styles from StyleCache
 * clones. UpdateStyle resolves colors and borders at draw time from the grid reached through the
 * FilterEditorView, so that view's FlexGrid must be set first. Dispose removes the TextChanged
 * handler.
 */
using System;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.FlexGrid;

// This is custom button element with specific requirements. Used inside of the tab header only.
internal class FilterEditorRadioButton : MnemonicRadioButtonElement, IDisposable {
    /// <summary>
    /// The editor that owns this tab. Its ActiveEditor is set when the header becomes checked.
    /// </summary>
    private ColumnFilterEditor _split;
    private FilterEditorView _tabArea;
    private Control _control;
    /// <summary>
    /// Makes Dispose idempotent.
    /// </summary>
    private bool _isDisposed;
    private IC1ColumnFilterEditor _interface;

    public FilterEditorRadioButton(ColumnFilterEditor split, Control control, FilterEditorView tabArea) {
        _split = split;
        _control = control;
        _tabArea = tabArea;
        // This is null when the control does not implement IC1ColumnFilterEditor. OnCheckedChanged
        // then compares ActiveEditor with null.
        _interface = control as IC1ColumnFilterEditor;
        this.Text = _control.Text;
        // This subscription keeps the button reachable from the control until Dispose removes it.
        _control.TextChanged += this.ControlTextChanged;
        this.Checked = false;
        this.AutoHeight = true;
        this.AutoWidth = true;
    }

    private void ControlTextChanged(object sender, EventArgs e) {
        this.Text = _control.Text;
    }

    public IC1ColumnFilterEditor EditorInterface {
        get { return _interface; }
    }

    public Control EditorControl {
        get { return _control; }
    }

    protected override void OnCheckedChanged() {
        base.OnCheckedChanged();
        // Only the checked header's control is visible.
        _control.Visible = this.Checked;
        // Skips the assignment when this editor is already active, so ActiveEditor is not set
        // again to the same value.
        if (this.Checked && _split.ActiveEditor != _interface) {
            _split.ActiveEditor = _interface;
        }

        this.Invalidate();
    }

    public void ApplyStyles(StyleCache defaultStyle, StyleManager editorStyle) {
        // The cache style is cloned so the change here does not alter the shared entry. The
        // editor's style is only read.
        Style normalTabStyle = defaultStyle.GetStyle("TabHeaderDefault").Clone();
        Style defaultNormalTabStyle = editorStyle.GetStyle("TabHeaderDefault");

        normalTabStyle.Font = defaultNormalTabStyle.Font;

        // Copies padding, margins, border and edges from the editor style before DPI scaling, so
        // the copied values get scaled too.
        this.ApplyPadding(normalTabStyle, defaultNormalTabStyle);
        this.ScaleToDeviceDPI(normalTabStyle);

        Style pressedTabStyle = defaultStyle.GetStyle("TabHeaderSelected").Clone();
        Style defaultPressedTabStyle = editorStyle.GetStyle("TabHeaderSelected");

        pressedTabStyle.Font = defaultPressedTabStyle.Font;

        this.ApplyPadding(pressedTabStyle, defaultPressedTabStyle);
        this.ScaleToDeviceDPI(pressedTabStyle);

        this.Style = normalTabStyle;
        // The pressed style is built the same way from "TabHeaderSelected" and attached as the
        // Pressed variant.
        this.Style.Pressed = pressedTabStyle;
        this.Style.HorizontalAlignment = Alignment.Center;
    }

    /// <summary>
    /// For the two tab header names, the choice between the "Selected" and "Default" variants
    /// follows Checked. The background, text color and bottom border brush come from
    /// FilterEditorStyle, and the border thickness comes from FilterAdditionalStyle. Returning true
    /// marks the style as handled; any other name goes to the base class.
    /// </summary>
    protected override bool UpdateStyle(DynamicStyle style, Element element) {
        if (style.Name == "TabHeaderDefault" || style.Name == "TabHeaderSelected") {
            Style temp;
            Style defaultTemp;
            if (this.Checked) {
                temp = _tabArea.FlexGrid.FilterAdditionalStyle.GetStyle("TabHeaderSelected");
                defaultTemp = _tabArea.FlexGrid.FilterEditorStyle.GetStyle("TabHeaderSelected");
            } else {
                temp = _tabArea.FlexGrid.FilterAdditionalStyle.GetStyle("TabHeaderDefault");
                defaultTemp = _tabArea.FlexGrid.FilterEditorStyle.GetStyle("TabHeaderDefault");
            }

            style.BackBrushProvider = defaultTemp.BackBrushProvider;
            style.ForeColor = defaultTemp.ForeColor;
            // Turns the bottom edge color into a brush for the bottom border.
            style.BorderBottom = Style.BrushFromColor(defaultTemp.BorderEdges.Bottom);
            style.Border = temp.Border;
            return true;
        }

        return base.UpdateStyle(style, element);
    }

    /// <summary>
    /// Copies only values that are not empty, so cache defaults remain where the editor style sets
    /// nothing. Corners are always cleared.
    /// </summary>
    void ApplyPadding(Style style, Style source) {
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
    /// A second call returns at once. Only the event handler is removed; the control itself is not
    /// disposed.
    /// </summary>
    public void Dispose() {
        if (_isDisposed) {
            return;
        }

        if (_control != null) {
            _control.TextChanged -= this.ControlTextChanged;
        }

        _isDisposed = true;
    }
}
