/*
 * Keeps a per-instance set of named default Style objects whose layout values (padding, margins,
 * borders, corners, alignment) the filter editor views combine with their editor styles. The
 * constructor fills 28 named entries once, and 5 of them are created without a link back to the
 * cache. GetStyle looks a name up and throws KeyNotFoundException for any name that was never
 * created. GetOrCreateStyle returns an existing entry or adds a new one. Dispose disposes every
 * stored style and empties the dictionary, so any lookup after that throws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Framework;

internal class StyleCache : IDisposable {
    /// <summary>
    /// These static values are shared by all instances and are not reassigned anywhere here.
    /// </summary>
    private static Padding _defaultControlPadding = new Padding(3);
    private static Padding _defaultElementPadding = new Padding(3);
    private static Thickness _defaultElementMargins = new Thickness(0);

    // NOTE: SplitButtonDefault/Hot/Pressed
    private static Padding _buttonAreaPadding = new Padding(3, 2, 3, 3);
    private static Thickness _buttonDefaultMargins = new Thickness(0, 0, 5, 0);

    // NOTE: TextEditorDefault/Focused/Disabled
    private static Padding _textEditorPadding = new Padding(0);
    private static Thickness _textEditorMargins = new Thickness(2, 1, 1, 1);

    // IconDefault/Hot
    private static Padding _iconDefaultPadding = new Padding(0);
    private static Thickness _iconDefaultMargins = new Thickness(1);

    // RadioButtonDefault/Checked
    private static Padding _radioButtonPadding = new Padding(0, 3, 3, 3);

    // DropdownItemDefault/Hot/Selected
    private static Padding _dropdownElementPadding = new Padding(2, 1, 2, 1);
    /// <summary>
    /// Declared as Padding but cast to Thickness wherever it is used.
    /// </summary>
    private static Padding _dropdownElementMargins = new Padding(1);

    // ListArea
    private static Padding _listAreaPadding = new Padding(4);

    // ConditionArea
    private static Padding _conditionAreaMargins = (Padding)new Thickness(4);

    // TabHeaderDefault/Pressed
    private static Padding _tabHeaderPadding = new Padding(5, 7, 5, 10);
    private static Thickness _tabHeaderBorderSelected = new Thickness(0, 0, 0, 4);

    // TabArea
    private static Thickness _tabAreaBorder = new Thickness(0, 0, 0, 1);
    /// <summary>
    /// Cast to Thickness to give the buttons a 1-unit border.
    /// </summary>
    private static int _borderSize = 1;

    private bool _isDisposed;
    /// <summary>
    /// Keys use the default case-sensitive string comparison, so names must match exactly.
    /// </summary>
    private readonly Dictionary<string, Style> _styles = new Dictionary<string, Style>();

    internal StyleCache() {
        this.Initialize();
    }

    /// <summary>
    /// The dictionary is empty when this runs and all 28 names differ, so every call here creates a
    /// new style.
    /// </summary>
    private void Initialize() {
        Style formStyle = this.GetOrCreateStyle("Form");
        formStyle.Corners = Corners.Empty;
        // Padding values are cast to Thickness because Style works with Thickness.
        formStyle.Padding = (Thickness)_defaultControlPadding;

        Style filterButtonsAreaStyle = this.GetOrCreateStyle("FilterButtonsArea");
        filterButtonsAreaStyle.HorizontalAlignment = Alignment.Far;
        filterButtonsAreaStyle.VerticalAlignment = Alignment.Center;
        filterButtonsAreaStyle.Padding = (Thickness)_listAreaPadding;
        filterButtonsAreaStyle.Corners = Corners.Empty;

        Style buttonStyle = this.GetOrCreateStyle("ButtonDefault");
        buttonStyle.Border = (Thickness)_borderSize;
        buttonStyle.Corners = Corners.Empty;
        buttonStyle.Padding = (Thickness)_defaultElementPadding;
        buttonStyle.Margins = _defaultElementMargins;
        buttonStyle.HorizontalAlignment = Alignment.Center;
        buttonStyle.VerticalAlignment = Alignment.Center;

        Style buttonHotStyle = this.GetOrCreateStyle("ButtonHot");
        buttonHotStyle.Border = (Thickness)_borderSize;
        buttonHotStyle.Corners = Corners.Empty;
        buttonHotStyle.Padding = (Thickness)_defaultElementPadding;
        buttonHotStyle.Margins = _defaultElementMargins;
        buttonHotStyle.HorizontalAlignment = Alignment.Center;
        buttonHotStyle.VerticalAlignment = Alignment.Center;

        Style buttonPressedStyle = this.GetOrCreateStyle("ButtonPressed");
        buttonPressedStyle.Border = (Thickness)_borderSize;
        buttonPressedStyle.Corners = Corners.Empty;
        buttonPressedStyle.Padding = (Thickness)_defaultElementPadding;
        buttonPressedStyle.Margins = _defaultElementMargins;
        buttonPressedStyle.HorizontalAlignment = Alignment.Center;
        buttonPressedStyle.VerticalAlignment = Alignment.Center;

        Style iconDefaultStyle = this.GetOrCreateStyle("IconDefault");
        iconDefaultStyle.Padding = (Thickness)_iconDefaultPadding;
        iconDefaultStyle.Margins = _iconDefaultMargins;
        iconDefaultStyle.VerticalAlignment = Alignment.Center;
        iconDefaultStyle.HorizontalAlignment = Alignment.Center;

        Style iconHotStyle = this.GetOrCreateStyle("IconHot");
        iconHotStyle.Padding = (Thickness)_iconDefaultPadding;
        iconHotStyle.Margins = _iconDefaultMargins;
        iconHotStyle.VerticalAlignment = Alignment.Center;
        iconHotStyle.HorizontalAlignment = Alignment.Center;

        Style tabHeaderDefaultStyle = this.GetOrCreateStyle("TabHeaderDefault");
        tabHeaderDefaultStyle.Corners = (Corners)0;
        tabHeaderDefaultStyle.Border = (Thickness)0;
        tabHeaderDefaultStyle.Padding = (Thickness)_tabHeaderPadding;
        tabHeaderDefaultStyle.HorizontalAlignment = Alignment.Center;

        Style tabHeaderPressedStyle = this.GetOrCreateStyle("TabHeaderSelected");
        tabHeaderPressedStyle.Corners = (Corners)0;
        tabHeaderPressedStyle.Border = _tabHeaderBorderSelected;
        tabHeaderPressedStyle.Padding = (Thickness)_tabHeaderPadding;
        tabHeaderDefaultStyle.HorizontalAlignment = Alignment.Center;

        Style listAreaStyle = this.GetOrCreateStyle("ListArea");
        listAreaStyle.Padding = (Thickness)_listAreaPadding;

        // Passing false creates the style without the cache as its owner.
        Style tabAreaStyle = this.GetOrCreateStyle("TabArea", false);
        tabAreaStyle.Corners = (Corners)0;
        tabAreaStyle.Border = _tabAreaBorder;
        tabAreaStyle.HorizontalAlignment = Alignment.Stretch;

        Style conditionAreaStyle = this.GetOrCreateStyle("ConditionArea");
        conditionAreaStyle.Border = (Thickness)0;
        conditionAreaStyle.Padding = (Thickness)_listAreaPadding;
        conditionAreaStyle.Margins = (Thickness)_conditionAreaMargins;
        conditionAreaStyle.HorizontalAlignment = Alignment.Stretch;

        Style listItemStyle = this.GetOrCreateStyle("ListItemDefault");
        listItemStyle.Border = (Thickness)0;
        listItemStyle.Corners = (Corners)0;
        listItemStyle.Padding = (Thickness)_dropdownElementPadding;
        listItemStyle.VerticalAlignment = Alignment.Center;
        listItemStyle.Margins = (Thickness)_dropdownElementMargins;

        Style listItemHotStyle = this.GetOrCreateStyle("ListItemHot");
        listItemHotStyle.Border = (Thickness)0;
        listItemHotStyle.Corners = (Corners)0;
        listItemHotStyle.Padding = (Thickness)_dropdownElementPadding;
        listItemHotStyle.VerticalAlignment = Alignment.Center;
        listItemHotStyle.Margins = (Thickness)_dropdownElementMargins;

        Style listItemSelectedStyle = this.GetOrCreateStyle("ListItemSelected");
        listItemSelectedStyle.Border = (Thickness)0;
        listItemSelectedStyle.Corners = (Corners)0;
        listItemSelectedStyle.Padding = (Thickness)_dropdownElementPadding;
        listItemSelectedStyle.Margins = (Thickness)_dropdownElementMargins;
        listItemSelectedStyle.VerticalAlignment = Alignment.Center;

        Style splitButtonDefaultStyle = this.GetOrCreateStyle("SplitButtonDefault");
        splitButtonDefaultStyle.Border = (Thickness)_borderSize;
        splitButtonDefaultStyle.Corners = Corners.Empty;
        splitButtonDefaultStyle.Padding = (Thickness)_buttonAreaPadding;
        splitButtonDefaultStyle.Margins = _buttonDefaultMargins;
        splitButtonDefaultStyle.HorizontalAlignment = Alignment.Stretch;
        splitButtonDefaultStyle.VerticalAlignment = Alignment.Center;

        Style splitButtonHotStyle = this.GetOrCreateStyle("SplitButtonHot");
        splitButtonHotStyle.Border = (Thickness)_borderSize;
        splitButtonHotStyle.Corners = Corners.Empty;
        splitButtonHotStyle.Padding = (Thickness)_buttonAreaPadding;
        splitButtonHotStyle.Margins = _buttonDefaultMargins;
        splitButtonHotStyle.HorizontalAlignment = Alignment.Stretch;
        splitButtonHotStyle.VerticalAlignment = Alignment.Center;

        Style splitButtonPressedStyle = this.GetOrCreateStyle("SplitButtonPressed");
        splitButtonPressedStyle.Border = (Thickness)_borderSize;
        splitButtonPressedStyle.Corners = Corners.Empty;
        splitButtonPressedStyle.Padding = (Thickness)_buttonAreaPadding;
        splitButtonPressedStyle.Margins = _buttonDefaultMargins;
        splitButtonPressedStyle.HorizontalAlignment = Alignment.Stretch;
        splitButtonPressedStyle.VerticalAlignment = Alignment.Center;

        // The drop-down area and the three drop-down item styles are also created without the
        // owner link.
        Style dropdownAreaStyle = this.GetOrCreateStyle("DropdownArea", false);
        dropdownAreaStyle.Corners = Corners.Empty;
        dropdownAreaStyle.Padding = (Thickness)_defaultControlPadding;

        Style dropdownItemDefaultStyle = this.GetOrCreateStyle("DropdownItemDefault", false);
        dropdownItemDefaultStyle.Border = (Thickness)0;
        dropdownItemDefaultStyle.Corners = (Corners)0;
        dropdownItemDefaultStyle.Padding = (Thickness)_dropdownElementPadding;
        dropdownItemDefaultStyle.Margins = (Thickness)_dropdownElementMargins;
        dropdownItemDefaultStyle.VerticalAlignment = Alignment.Center;

        Style dropdownItemHotStyle = this.GetOrCreateStyle("DropdownItemHot", false);
        dropdownItemHotStyle.Border = (Thickness)0;
        dropdownItemHotStyle.Corners = (Corners)0;
        dropdownItemHotStyle.Padding = (Thickness)_dropdownElementPadding;
        dropdownItemHotStyle.Margins = (Thickness)_dropdownElementMargins;

        Style dropdownItemSelectedStyle = this.GetOrCreateStyle("DropdownItemSelected", false);
        dropdownItemSelectedStyle.Border = (Thickness)0;
        dropdownItemSelectedStyle.Corners = (Corners)0;
        dropdownItemSelectedStyle.Padding = (Thickness)_dropdownElementPadding;
        dropdownItemSelectedStyle.Margins = (Thickness)_dropdownElementMargins;

        Style textEditorStyle = this.GetOrCreateStyle("TextEditorDefault");
        textEditorStyle.Border = (Thickness)1;
        textEditorStyle.Padding = (Thickness)_textEditorPadding;
        textEditorStyle.Margins = _textEditorMargins;
        textEditorStyle.Corners = (Corners)0;

        Style textEditorFocusedStyle = this.GetOrCreateStyle("TextEditorFocused");
        textEditorFocusedStyle.Border = (Thickness)1;
        textEditorFocusedStyle.Padding = (Thickness)_textEditorPadding;
        textEditorFocusedStyle.Margins = _textEditorMargins;
        textEditorFocusedStyle.Corners = (Corners)0;

        Style textEditorDisabledStyle = this.GetOrCreateStyle("TextEditorDisabled");
        textEditorDisabledStyle.Border = (Thickness)1;
        textEditorDisabledStyle.Padding = (Thickness)_textEditorPadding;
        textEditorDisabledStyle.Margins = _textEditorMargins;
        textEditorDisabledStyle.Corners = (Corners)0;

        Style radioButtonDefaultStyle = this.GetOrCreateStyle("RadioButtonDefault");
        radioButtonDefaultStyle.Padding = (Thickness)_radioButtonPadding;
        radioButtonDefaultStyle.VerticalAlignment = Alignment.Stretch;

        Style radioButtonCheckedStyle = this.GetOrCreateStyle("RadioButtonChecked");
        radioButtonCheckedStyle.Padding = (Thickness)_radioButtonPadding;
        radioButtonCheckedStyle.VerticalAlignment = Alignment.Stretch;

        Style labelStyle = this.GetOrCreateStyle("TextLabel");
        // TextLabel has no side padding and 3 on the top and bottom.
        labelStyle.Padding = (Thickness)new Padding(0, 3, 0, 3);
    }

    /// <summary>
    /// Has no fallback: names that Initialize did not create throw.
    /// </summary>
    internal Style GetStyle(string name) {
        return _styles[name];
    }

    /// <summary>
    /// For a name that already exists, the stored style is returned and trackable is ignored.
    /// </summary>
    internal Style GetOrCreateStyle(string name, bool trackable = true) {
        if (_styles.ContainsKey(name)) {
            return _styles[name];
        } else {
            // A trackable style receives this cache in its constructor.
            var style = trackable ? new Style(this) : new Style();
            style.Name = name;
            _styles.Add(name, style);
            return _styles[name];
        }
    }

    /// <summary>
    /// Because this implements IDisposable explicitly, it can only be called through an IDisposable
    /// reference. Calls after the first return at once.
    /// </summary>
    void IDisposable.Dispose() {
        if (_isDisposed) {
            return;
        }

        _isDisposed = true;

        // Disposes the untracked styles as well, including the ones the views took and assigned
        // without cloning.
        foreach (Style style in _styles.Values) {
            style.Dispose();
        }

        _styles.Clear();
    }
}
