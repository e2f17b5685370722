/*
 * Extends a split button with a drop-down list whose look comes from the grid's FilterEditorStyle.
 * ApplyStyles builds DPI-scaled styles, each a StyleCache clone with the editor's font and
 * non-empty spacing copied in, and hands the list styles to FilterDropDownList.
 * OnSelectedIndexChanged uses _prevSelectedIndex to give the old item its default style back and
 * the new item the selected style. UpdateStyle supplies colors and borders for the button and icon
 * states at draw time. OnStateChanged keeps the icon's hot look in step with the button's hot and
 * pressed states.
 */
using C1.Framework;
using C1.Win.FlexGrid;

internal class FilterSplitButton : SplitButtonElement {
    private C1.Win.FlexGrid.C1FlexGridBase _grid;
    /// <summary>
    /// Remembers the last selected item so its style can be reset. A value of -1 means no item was
    /// selected.
    /// </summary>
    private int _prevSelectedIndex;
    /// <summary>
    /// Both item styles start empty and are replaced in ApplyStyles.
    /// </summary>
    private Style _defaultDropdownItemStyle;
    private Style _selectedDropdownItemStyle;

    public FilterSplitButton(C1FlexGridBase grid) {
        _grid = grid;
        this.Focusable = true;
        // Captured before DropDown is assigned, from whatever SelectedIndex the base reports at
        // construction.
        _prevSelectedIndex = this.SelectedIndex;
        _defaultDropdownItemStyle = new Style();
        _selectedDropdownItemStyle = new Style();
        this.DropDown = new FilterDropDownList(this);
    }

    protected override void OnStateChanged(ElementFlags flags) {
        base.OnStateChanged(flags);
        // Acts only when events are not suppressed and the Hot or Pressed bit in flags differs
        // from the current IsHot or IsPressed. The icon then looks hot while the button is either
        // hot or pressed.
        if ((!this.SuppressEvents && this.IsHot != ((flags & ElementFlags.Hot) == ElementFlags.Hot)) ||
            (!this.SuppressEvents && this.IsPressed != ((flags & ElementFlags.Pressed) == ElementFlags.Pressed))) {
            this.Icon.IsHot = this.IsHot || this.IsPressed;
        }
    }

    /// <summary>
    /// Example: moving the selection from 0 to 2 gives item 0 the default style and item 2 the
    /// selected style, and both are marked dirty; _prevSelectedIndex becomes 2.
    /// </summary>
    protected override void OnSelectedIndexChanged() {
        base.OnSelectedIndexChanged();

        // NOTE: Restore default style.
        if (_prevSelectedIndex != -1) {
            this.DropDown.Items[_prevSelectedIndex].Style = _defaultDropdownItemStyle;
            this.DropDown.Items[_prevSelectedIndex].SetDirty(true, true);
        }

        if (this.SelectedIndex != -1) {
            this.DropDown.Items[this.SelectedIndex].Style = _selectedDropdownItemStyle;
            this.DropDown.Items[this.SelectedIndex].SetDirty(true, true);
        }

        _prevSelectedIndex = this.SelectedIndex;
    }

    /// <summary>
    /// Pressed takes precedence over Hot, and Hot over the default. The background, border brush,
    /// text color and border thickness are copied from the grid's style for that state.
    /// </summary>
    protected override bool UpdateStyle(DynamicStyle style, Element currentStyleSourceElement) {
        if (style.Name == "SplitButtonDefault" ||
            style.Name == "SplitButtonHot" ||
            style.Name == "SplitButtonPressed") {
            Style ownerStyle;
            if (this.IsPressed) {
                ownerStyle = _grid.FilterEditorStyle.GetStyle("SplitButtonPressed");
            } else if (this.IsHot) {
                ownerStyle = _grid.FilterEditorStyle.GetStyle("SplitButtonHot");
            } else {
                ownerStyle = _grid.FilterEditorStyle.GetStyle("SplitButtonDefault");
            }

            style.BackBrushProvider = ownerStyle.BackBrushProvider;
            style.BorderBrush = ownerStyle.BorderBrush;
            style.ForeColor = ownerStyle.ForeColor;
            style.Border = ownerStyle.Border;

            return true;
        } else if (style.Name == "IconDefault" || style.Name == "IconHot") {
            Element owner = currentStyleSourceElement.Parent;
            Style buttonStyle;
            if (owner != null && owner.IsHot) {
                buttonStyle = _grid.FilterEditorStyle.GetStyle("IconHot");
            } else {
                buttonStyle = _grid.FilterEditorStyle.GetStyle("IconDefault");
            }

            style.BackBrushProvider = buttonStyle.BackBrushProvider;
            style.BorderBrush = buttonStyle.BorderBrush;
            style.ForeColor = buttonStyle.ForeColor;

            return true;
        }

        return base.UpdateStyle(style, currentStyleSourceElement);
    }

    /// <summary>
    /// These styles replace the empty ones created in the constructor, and the list receives them
    /// at the end.
    /// </summary>
    public void ApplyStyles(StyleCache defaultStyle, StyleManager editorStyle) {
        // NOTE: ComboBox styles.
        this.Style = ApplyStyle("SplitButtonDefault", defaultStyle, editorStyle);
        this.Style.Hot = ApplyStyle("SplitButtonHot", defaultStyle, editorStyle);
        this.Style.Pressed = ApplyStyle("SplitButtonPressed", defaultStyle, editorStyle);

        // NOTE: Button icon styles.
        if (this.Icon != null) {
            this.Icon.Style = ApplyStyle("IconDefault", defaultStyle, editorStyle);
            this.Icon.Style.Hot = ApplyStyle("IconHot", defaultStyle, editorStyle);
        }

        // NOTE: List items styles.
        _defaultDropdownItemStyle = ApplyDropDownItemStyle("DropdownItemDefault", defaultStyle, editorStyle);
        // The default item style must be built first, because the selected style below reuses its
        // Hot variant.
        _defaultDropdownItemStyle.Hot = ApplyDropDownItemStyle("DropdownItemHot", defaultStyle, editorStyle);

        _selectedDropdownItemStyle = ApplyDropDownItemStyle("DropdownItemSelected", defaultStyle, editorStyle);
        _selectedDropdownItemStyle.Hot = _defaultDropdownItemStyle.Hot;

        // NOTE: Popup styles.
        var listBackground = ApplyDropDownItemStyle("DropdownArea", defaultStyle, editorStyle);
        (this.DropDown as FilterDropDownList).ApplyDropDownStyles(listBackground, _defaultDropdownItemStyle, _selectedDropdownItemStyle);

        this.SetDirty();
    }

    /// <summary>
    /// Clones the cache entry so the shared default is not altered. It then copies the editor's
    /// font and non-empty spacing, and scales the result to the device DPI last.
    /// </summary>
    Style ApplyStyle(string associatedDefaultStyleName, StyleCache defaultStyle, StyleManager editorStyle) {
        Style ownerStyle = defaultStyle.GetStyle(associatedDefaultStyleName).Clone();
        Style defaultOwnerStyle = editorStyle.GetStyle(associatedDefaultStyleName);

        ownerStyle.Font = defaultOwnerStyle.Font;

        this.ApplyPadding(ownerStyle, defaultOwnerStyle);
        this.ScaleToDeviceDPI(ownerStyle);
        return ownerStyle;
    }

    /// <summary>
    /// Unlike the tab versions, this one copies corners only when they are set and leaves
    /// BorderEdges alone.
    /// </summary>
    void ApplyPadding(Style style, Style source) {
        if (source.Padding != Thickness.Empty) {
            style.Padding = source.Padding;
        }

        if (source.Margins != Thickness.Empty) {
            style.Margins = source.Margins;
        }

        if (source.Corners != Corners.Empty) {
            style.Corners = source.Corners;
        }

        if (source.Border != (Thickness)0) {
            style.Border = source.Border;
        }
    }

    /// <summary>
    /// On top of ApplyStyle, the colors, gradient settings and border color are copied without any
    /// check. Empty editor values therefore overwrite the cache values.
    /// </summary>
    Style ApplyDropDownItemStyle(string associatedDefaultStyleName, StyleCache defaultStyle, StyleManager editorStyle) {
        Style ownerStyle = this.ApplyStyle(associatedDefaultStyleName, defaultStyle, editorStyle);
        Style defaultOwnerStyle = editorStyle.GetStyle(associatedDefaultStyleName);

        ownerStyle.BackColor = defaultOwnerStyle.BackColor;
        ownerStyle.BackColor2 = defaultOwnerStyle.BackColor2;
        ownerStyle.GradientMode = defaultOwnerStyle.GradientMode;
        ownerStyle.GradientInterpolationColors = defaultOwnerStyle.GradientInterpolationColors;
        ownerStyle.GradientCenter = defaultOwnerStyle.GradientCenter;
        ownerStyle.GradientBlend = defaultOwnerStyle.GradientBlend;
        ownerStyle.BorderColor = defaultOwnerStyle.BorderColor;
        ownerStyle.ForeColor = defaultOwnerStyle.ForeColor;

        return ownerStyle;
    }

    /// <summary>
    /// Drop down list.
    /// </summary>
    internal class FilterDropDownList : SplitButtonElement.DropDownList {
        public FilterDropDownList(SplitButtonElement owner)
            : base(owner) {
        }

        /// <summary>
        /// Every item gets the default style first, then the item at the selected index, if it is
        /// in range, gets the selected style. UpdateLayout runs last so the new padding and fonts
        /// take effect.
        /// </summary>
        internal void ApplyDropDownStyles(Style backgroundStyle, Style itemDefaultStyle, Style itemSelectedStyle) {
            this.Font = backgroundStyle.Font;

            this.ForeColor = backgroundStyle.ForeColor;
            this.BorderColor = backgroundStyle.BorderColor;
            this.BackColor = backgroundStyle.BackColor;

            (this.Control as XView).Element.Style.Padding = backgroundStyle.Padding;

            foreach (DropDownListItemElement item in this.Items) {
                item.Style = itemDefaultStyle;
            }

            if (this.SelectedIndex >= 0 && this.SelectedIndex < this.Items.Count) {
                this.Items[this.SelectedIndex].Style = itemSelectedStyle;
            }

            this.UpdateLayout();
        }
    }
}
