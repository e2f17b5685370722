/*
 * Keeps a dictionary of named Style objects, such as Form, ListItemHot and TextEditorFocused, and
 * fills it in three ways. Initialize sets defaults from system colors and fonts. ApplyTheme
 * rebuilds every style from keyed theme values read through GetColor, GetInt, GetThickness and
 * ApplyBackgroundBrush. ApplyCellStyle then overrides only the font, fore color and back color
 * that a grid cell style defines. Reload and ApplyTheme both dispose and clear all styles before
 * rebuilding, and within each builder later styles copy values from earlier ones, so the order of
 * the steps matters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Framework;
using C1.Win.FlexGrid;

/// <summary>
/// Holds the named styles used by the column filter, with defaults based on system colors
/// and values taken from a <see cref="ThemeAdapter"/> or a <see cref="CellStyle"/>.
/// </summary>
internal class StyleManager : IDisposable
{
	/// <summary>
	/// Copies only the elements the cell style marks as defined onto fixed groups of styles. For
	/// example, a cell style that defines just BackColor changes the back color of the five styles
	/// in BackColorStyleNames and nothing else. Every name in the lists, and ListItemSelected, must
	/// already exist, or the dictionary indexer throws KeyNotFoundException; after ClearStyles with
	/// no rebuild, this call fails.
	/// </summary>
	public void ApplyCellStyle(CellStyle cellStyle, bool forceFont = false)
	{
		StyleElementFlags flags = cellStyle.DefinedElements;
		// forceFont makes the font branch run even when the cell style does not define a font, so
		// its Font value is copied anyway.
		bool hasFont = ((flags & StyleElementFlags.Font) != 0) || forceFont;
		bool hasForeColor = ((flags & StyleElementFlags.ForeColor) != 0);
		bool hasBackColor = ((flags & StyleElementFlags.BackColor) != 0);

		// Nothing is defined and nothing is forced, so every style stays as it is.
		if (!hasFont && !hasForeColor && !hasBackColor)
			return;

		//Change foreground colors.
		if (hasForeColor)
		{
			// ForeColorStyleNames and BackColorStyleNames list the same five styles, so fore and
			// back colors always change on the same set of areas.
			foreach (string key in ForeColorStyleNames)
				this.styles[key].ForeColor = cellStyle.ForeColor;
		}

		//Change background colors.
		if (hasBackColor)
		{
			foreach (string key in BackColorStyleNames)
				this.styles[key].BackColor = cellStyle.BackColor;
		}

		// ListItemSelected is not in FontStyleNames because it gets a derived font: the cell
		// font's style with Bold added. An Italic cell font, for example, gives Italic|Bold.
		if (hasFont)
		{
			//Change fonts.
			foreach (string key in FontStyleNames)
				this.styles[key].Font = cellStyle.Font;
			//selected item differs by style:
			this.styles["ListItemSelected"].Font = new Font(cellStyle.Font, cellStyle.Font.Style | FontStyle.Bold);
		}
	}

	private static readonly List<string> BackColorStyleNames = new List<string>
	{
		"Form",
		"TabArea",
		"TabHeaderDefault",
		"TabHeaderSelected",
		"FilterButtonsArea"
	};

	private static readonly List<string> ForeColorStyleNames = new List<string>
	{
		"Form",
		"TabArea",
		"TabHeaderDefault",
		"TabHeaderSelected",
		"FilterButtonsArea"
	};

	/// <summary>
	/// Styles that take the cell font as is; ListItemSelected is left out because ApplyCellStyle
	/// gives it a bold variant instead.
	/// </summary>
	private static readonly List<string> FontStyleNames = new List<string>
	{
		"Form",
		"TabHeaderDefault",
		"TabHeaderSelected",
		"FilterButtonsArea",
		"ConditionArea",
		"ListArea",
		"DropdownArea",
		"RadioButtonDefault",
		"RadioButtonChecked",

		"ListItemDefault",
		"ListItemHot",

		"ButtonDefault",
		"ButtonHot",
		"ButtonPressed",

		"DropdownItemDefault",
		"DropdownItemHot",
		"DropdownItemSelected",

		"SplitButtonDefault",
		"SplitButtonHot",
		"SplitButtonPressed",

		"TextEditorDefault",
		"TextEditorFocused",
		"TextEditorDisabled"
	};

	/// <summary>
	/// All styles, keyed by name with the default case-sensitive string comparison; this manager
	/// disposes every value when it clears or is disposed.
	/// </summary>
	private readonly Dictionary<string, Style> styles = new Dictionary<string, Style>();
	/// <summary>
	/// Set on the first Dispose call so later calls return at once instead of disposing the styles
	/// again.
	/// </summary>
	private bool disposed;

	#region Initialize

	/// <summary>
	/// Initializes the <see cref="StyleManager"/> class.
	/// </summary>
	internal StyleManager()
	{
		// Fills the dictionary with system-color defaults, so every style name that ApplyCellStyle
		// needs exists from construction on.
		Initialize();
	}

	/// <summary>
	/// Each style is built after the styles it reads from. For example, ButtonHot merges
	/// ButtonDefault, so ButtonDefault must be fully set first. GetOrCreateStyle reuses an existing
	/// entry, which is why Reload clears the dictionary before calling this.
	/// </summary>
	private void Initialize()
	{
		Style formStyle = GetOrCreateStyle("Form");
		formStyle.BackColor = SystemColors.Window;
		formStyle.BorderColor = SystemColors.ActiveBorder;
		formStyle.Corners = Corners.Empty;
		formStyle.Font = SystemFonts.DefaultFont;
		formStyle.ForeColor = SystemColors.WindowText;

		Style filterButtonsAreaStyle = GetOrCreateStyle("FilterButtonsArea");
		filterButtonsAreaStyle.BackColor = SystemColors.MenuBar;
		filterButtonsAreaStyle.ForeColor = SystemColors.ControlText;
		filterButtonsAreaStyle.BorderColor = SystemColors.Control;
		filterButtonsAreaStyle.Corners = Corners.Empty;

		Style commandButtonStyle = GetOrCreateStyle("ButtonDefault");
		commandButtonStyle.BackColor = SystemColors.ControlLightLight;
		commandButtonStyle.BorderColor = SystemColors.ActiveBorder;
		commandButtonStyle.Border = 1;
		commandButtonStyle.Corners = Corners.Empty;
		commandButtonStyle.Padding = Thickness.Empty;
		commandButtonStyle.Margins = Thickness.Empty;
		commandButtonStyle.Font = formStyle.Font;
		commandButtonStyle.ForeColor = SystemColors.ControlText;

		Style commandButtonHotStyle = GetOrCreateStyle("ButtonHot");
		// Merge runs before the assignments below it, so these lines set ButtonHot's own back,
		// border and fore colors on top of what it took from ButtonDefault.
		commandButtonHotStyle.Merge(commandButtonStyle);
		commandButtonHotStyle.BackColor = SystemColors.Highlight;
		commandButtonHotStyle.BorderColor = SystemColors.ControlDark;
		commandButtonHotStyle.ForeColor = SystemColors.HighlightText;

		Style commandButtonPressedStyle = GetOrCreateStyle("ButtonPressed");
		// ButtonPressed here takes everything from ButtonHot. ApplyTheme instead merges it from
		// ButtonDefault and then reads its own theme values.
		commandButtonPressedStyle.Merge(commandButtonHotStyle);

		// Icon colors copy the button fore colors set just above, so they must follow those
		// assignments.
		GetOrCreateStyle("IconDefault").ForeColor = commandButtonStyle.ForeColor;
		GetOrCreateStyle("IconHot").ForeColor = commandButtonHotStyle.ForeColor;

		Style tabAreaStyle = GetOrCreateStyle("TabArea");
		tabAreaStyle.BackColor = SystemColors.Window;
		tabAreaStyle.ForeColor = SystemColors.WindowText;
		tabAreaStyle.Corners = Corners.Empty;
		// Only the bottom border edge gets a color. TabHeaderSelected overrides that same edge
		// with the highlight color.
		tabAreaStyle.BorderEdges.Bottom = SystemColors.Control;

		Style tabHeaderDefaultStyle = GetOrCreateStyle("TabHeaderDefault");
		tabHeaderDefaultStyle.BackColor = SystemColors.Window;
		tabHeaderDefaultStyle.Corners = Corners.Empty;
		tabHeaderDefaultStyle.ForeColor = SystemColors.WindowText;

		Style tabHeaderSelectedStyle = GetOrCreateStyle("TabHeaderSelected");
		tabHeaderSelectedStyle.Merge(tabHeaderDefaultStyle);
		tabHeaderSelectedStyle.BorderEdges.Bottom = SystemColors.Highlight;

		Style listAreaStyle = GetOrCreateStyle("ListArea");
		listAreaStyle.BackColor = SystemColors.Window;
		listAreaStyle.ForeColor = SystemColors.WindowText;
		listAreaStyle.Font = formStyle.Font;

		Style listItemDefaultStyle = GetOrCreateStyle("ListItemDefault");
		listItemDefaultStyle.BackColor = listAreaStyle.BackColor;
		listItemDefaultStyle.BorderColor = Color.Transparent;
		listItemDefaultStyle.Font = listAreaStyle.Font;
		listItemDefaultStyle.ForeColor = SystemColors.ControlText;
		listItemDefaultStyle.Corners = Corners.Empty;

		Style listItemHotStyle = GetOrCreateStyle("ListItemHot");
		listItemHotStyle.Merge(listItemDefaultStyle);
		listItemHotStyle.BackColor = SystemColors.MenuHighlight;
		listItemHotStyle.ForeColor = SystemColors.HighlightText;

		Style listItemSelectedStyle = GetOrCreateStyle("ListItemSelected");
		listItemSelectedStyle.Merge(listItemDefaultStyle);
		listItemSelectedStyle.ForeColor = SystemColors.ControlText;

		// Builds a bold variant of the list item font, keeping any styles the base font already
		// has.
		listItemSelectedStyle.Font = new Font(listItemDefaultStyle.Font, listItemDefaultStyle.Font.Style | FontStyle.Bold);

		Style conditionStyle = GetOrCreateStyle("ConditionArea");
		conditionStyle.BackColor = SystemColors.ControlLightLight;
		conditionStyle.Corners = Corners.Empty;
		conditionStyle.ForeColor = SystemColors.WindowText;
		conditionStyle.BorderColor = SystemColors.ControlDark;
		conditionStyle.Font = formStyle.Font;
		conditionStyle.Border = 1;

		Style dropdownAreaStyle = GetOrCreateStyle("DropdownArea");
		// DropdownArea starts from all of Form's values, then takes its colors and font from
		// ListArea.
		dropdownAreaStyle.Merge(formStyle);
		dropdownAreaStyle.BackColor = listAreaStyle.BackColor;
		dropdownAreaStyle.ForeColor = listAreaStyle.ForeColor;
		dropdownAreaStyle.Font = listAreaStyle.Font;

		Style dropdownItemDefaultStyle = GetOrCreateStyle("DropdownItemDefault");
		dropdownItemDefaultStyle.Merge(listItemDefaultStyle);

		GetOrCreateStyle("DropdownItemHot").Merge(listItemHotStyle);

		Style dropdownItemSelectedStyle = GetOrCreateStyle("DropdownItemSelected");
		dropdownItemSelectedStyle.Merge(dropdownItemDefaultStyle);
		// The selected dropdown item differs from the default item only by its Control back color.
		dropdownItemSelectedStyle.BackColor = SystemColors.Control;

		// The three split button states mirror the three command button states one to one.
		GetOrCreateStyle("SplitButtonDefault").Merge(commandButtonStyle);
		GetOrCreateStyle("SplitButtonHot").Merge(commandButtonHotStyle);
		GetOrCreateStyle("SplitButtonPressed").Merge(commandButtonPressedStyle);

		Style textEditorDefaultStyle = GetOrCreateStyle("TextEditorDefault");
		textEditorDefaultStyle.BackColor = SystemColors.Window;
		textEditorDefaultStyle.Font = conditionStyle.Font;
		textEditorDefaultStyle.ForeColor = SystemColors.ControlText;
		textEditorDefaultStyle.BorderColor = SystemColors.ControlDark;
		textEditorDefaultStyle.Border = 1;

		Style textEditorFocousedStyle = GetOrCreateStyle("TextEditorFocused");
		textEditorFocousedStyle.Merge(textEditorDefaultStyle);
		textEditorFocousedStyle.BorderColor = SystemColors.Highlight;

		Style textEditorDisabledStyle = GetOrCreateStyle("TextEditorDisabled");
		textEditorDisabledStyle.Merge(textEditorDefaultStyle);
		textEditorDisabledStyle.BackColor = SystemColors.Control;
		textEditorDisabledStyle.ForeColor = SystemColors.ControlDarkDark;

		Style radioButtonDefaultStyle = GetOrCreateStyle("RadioButtonDefault");
		radioButtonDefaultStyle.Font = conditionStyle.Font;
		radioButtonDefaultStyle.ForeColor = SystemColors.ControlText;

		Style radioButtonCheckedStyle = GetOrCreateStyle("RadioButtonChecked");
		radioButtonCheckedStyle.Merge(radioButtonDefaultStyle);

		// TextLabel sets only a fore color; its other properties keep whatever a new Style starts
		// with.
		GetOrCreateStyle("TextLabel").ForeColor = SystemColors.ControlText;
	}

	/// <summary>
	/// Disposes the current styles and rebuilds the system-color defaults. Any theme or cell style
	/// applied earlier is lost, and Style objects fetched before this call are disposed.
	/// </summary>
	public void Reload()
	{
		this.ClearStyles();

		//Initialize again.
		Initialize();
	}

	/// <summary>
	/// Disposes every Style before clearing the dictionary. Any reference a caller still holds
	/// points to a disposed object afterwards.
	/// </summary>
	public void ClearStyles()
	{
		//If there are any styles, dispose it.
		foreach (Style newStyle in this.styles.Values)
		{
			newStyle.Dispose();
		}

		this.styles.Clear();
	}

	#endregion Initialize

	/// <summary>
	/// Lookup without creation; an unknown name throws KeyNotFoundException from the dictionary
	/// indexer.
	/// </summary>
	internal Style GetStyle(string name)
	{
		return this.styles[name];
	}

	/// <summary>
	/// Returns the stored style for the name, or adds and returns a new Style with that name.
	/// Repeated calls with one name therefore share one object.
	/// </summary>
	internal Style GetOrCreateStyle(string name)
	{
		if (this.styles.ContainsKey(name))
			return this.styles[name];

		this.styles.Add(name, new Style(name));

		return this.styles[name];
	}

	/// <summary>
	/// Stores the given style under the name and sets its Name to match, replacing any entry
	/// already held for that name.
	/// </summary>
	internal void SetStyle(string name, Style style)
	{
		if (!this.styles.ContainsKey(name))
			this.styles.Add(name, new Style(name));

		style.Name = name;
		this.styles[name] = style;
	}

	/// <summary>
	/// The first call disposes and clears all styles; any later call returns at once because of the
	/// disposed flag.
	/// </summary>
	public void Dispose()
	{
		if (this.disposed)
			return;

		this.disposed = true;

		//If there are any styles, dispose it.
		foreach (Style newStyle in this.styles.Values)
		{
			newStyle.Dispose();
		}

		this.styles.Clear();
	}

	#region Apply theme

	/// <summary>
	/// Rebuilds every style from theme keys. The second argument to each GetColor, GetInt and
	/// GetThickness call comes from the cell style, a system color or a style set earlier in this
	/// method, so the order of the steps must be kept.
	/// </summary>
	public void ApplyTheme(ThemeAdapter theme, CellStyle cellStyle)
	{
		// Clearing first means GetOrCreateStyle below creates fresh Style objects, so no value
		// left over from Initialize or an earlier theme survives.
		this.ClearStyles();

		bool handled;
		// Shared key prefixes; the item key is extended below with state segments such as Default,
		// Hot and HotPressed.
		const string tileControlDropDownBackgroundName = "C1Input\\C1SplitButton\\DropDown\\Background";
		const string tileControlItemProperty = "C1Input\\C1SplitButton\\Item";

		Style formStyle = this.GetOrCreateStyle("Form");
		formStyle.BackColor = theme.GetColor("C1TileControl\\Common\\BackColor", cellStyle.BackColor);
		formStyle.BorderColor = theme.GetColor("C1TileControl\\Tiles\\TileBorderColor", Style.ColorFromBrush(cellStyle.e));
		// The integer read from the theme is cast to Corners, so with a value of 0 the cast gives
		// whatever Corners value has all its bits at zero.
		formStyle.Corners = (Corners)theme.GetInt("BaseThemeProperties\\Geometry\\Corners\\Small", 0);
		formStyle.Font = cellStyle.Font;
		formStyle.ForeColor = theme.GetColor("C1TileControl\\Common\\ForeColor", cellStyle.ForeColor);
		formStyle.Padding = 0;

		Style filterButtonsAreaStyle = this.GetOrCreateStyle("FilterButtonsArea");
		filterButtonsAreaStyle.BackColor = theme.GetColor("C1Command\\C1MainMenu\\Bar\\BackColor", SystemColors.MenuBar);
		filterButtonsAreaStyle.ForeColor = theme.GetColor("C1Command\\C1MainMenu\\Item\\Default\\ForeColor", SystemColors.ControlText);
		// The border color copies the back color just read, so the buttons area border blends into
		// its background.
		filterButtonsAreaStyle.BorderColor = filterButtonsAreaStyle.BackColor;
		filterButtonsAreaStyle.Corners = Corners.Empty;

		Style commandButtonStyle = GetOrCreateStyle("ButtonDefault");
		// handled comes back true only when the theme key gave no recognized background and the
		// default color was used. In that case the button fore color comes from Form instead of
		// the theme's button fore color.
		ApplyBackgroundBrush(commandButtonStyle.BackBrushProvider, theme, "C1Input\\C1Button\\Default\\Background", Color.Transparent, out handled);
		commandButtonStyle.BorderColor = theme.GetColor("C1Input\\C1Button\\Default\\BorderColor", SystemColors.ControlDark);
		commandButtonStyle.Border = 1;
		commandButtonStyle.Corners = (Corners)theme.GetInt("BaseThemeProperties\\Geometry\\Corners\\Smallest", 0);
		commandButtonStyle.Font = formStyle.Font;
		if (handled)
		{
			commandButtonStyle.ForeColor = formStyle.ForeColor;
		}
		else
		{
			commandButtonStyle.ForeColor = theme.GetColor("C1Input\\C1Button\\Default\\ForeColor", formStyle.ForeColor);
		}

		Style commandButtonHotStyle = this.GetOrCreateStyle("ButtonHot");
		commandButtonHotStyle.Merge(commandButtonStyle);
		ApplyBackgroundBrush(commandButtonHotStyle.BackBrushProvider, theme, "C1Input\\C1Button\\Hot\\Background", SystemColors.Highlight, out handled);
		commandButtonHotStyle.BorderColor = theme.GetColor("C1Input\\C1Button\\Hot\\BorderColor", SystemColors.ButtonHighlight);
		commandButtonHotStyle.ForeColor = theme.GetColor("C1Input\\C1Button\\Hot\\ForeColor", SystemColors.HighlightText);

		Style commandButtonPressedStyle = this.GetOrCreateStyle("ButtonPressed");
		// Unlike Initialize, ButtonPressed merges from ButtonDefault here and then reads its own
		// HotPressed background, border and fore colors.
		commandButtonPressedStyle.Merge(commandButtonStyle);
		ApplyBackgroundBrush(commandButtonPressedStyle.BackBrushProvider, theme, "C1Input\\C1Button\\HotPressed\\Background", commandButtonStyle.BackColor, out handled);
		commandButtonPressedStyle.BorderColor = theme.GetColor("C1Input\\C1Button\\HotPressed\\BorderColor", SystemColors.ButtonHighlight);
		commandButtonPressedStyle.ForeColor = theme.GetColor("C1Input\\C1Button\\HotPressed\\ForeColor", SystemColors.HighlightText);

		// Runs after the button fore colors are final, so the icons follow the theme's button text
		// colors.
		this.GetOrCreateStyle("IconDefault").ForeColor = commandButtonStyle.ForeColor;
		this.GetOrCreateStyle("IconHot").ForeColor = commandButtonHotStyle.ForeColor;

		Style tabAreaStyle = this.GetOrCreateStyle("TabArea");
		tabAreaStyle.BackColor = filterButtonsAreaStyle.BackColor;
		tabAreaStyle.ForeColor = filterButtonsAreaStyle.ForeColor;
		// Only the top two corners copy Form's radii and the bottom two are zero. For example,
		// form corners of 3 on every side give tab corners of 3, 3, 0, 0.
		tabAreaStyle.Corners = new Corners(formStyle.Corners.LeftTop, formStyle.Corners.RightTop, 0, 0);
		tabAreaStyle.Font = formStyle.Font;
		tabAreaStyle.BorderEdges.Bottom = formStyle.BorderColor;

		Style tabHeaderDefaultStyle = this.GetOrCreateStyle("TabHeaderDefault");
		tabHeaderDefaultStyle.BackColor = tabAreaStyle.BackColor;
		tabHeaderDefaultStyle.Corners = tabAreaStyle.Corners;
		tabHeaderDefaultStyle.ForeColor = tabAreaStyle.ForeColor;

		Style tabHeaderSelectedStyle = this.GetOrCreateStyle("TabHeaderSelected");
		tabHeaderSelectedStyle.Merge(tabHeaderDefaultStyle);
		// The selected tab differs from the default only by the color of its bottom edge, read
		// from the theme's check border color.
		tabHeaderSelectedStyle.BorderEdges.Bottom = theme.GetColor("C1TileControl\\Tiles\\CheckBorderColor", SystemColors.ButtonHighlight);

		Style listAreaStyle = this.GetOrCreateStyle("ListArea");
		// When the dropdown background key gives no recognized background, the list takes Form's
		// back color and fore color. Otherwise it reads the item fore color and falls back to
		// Form's when that comes back Transparent.
		ApplyBackgroundBrush(listAreaStyle.BackBrushProvider, theme, tileControlDropDownBackgroundName, formStyle.BackColor, out handled);
		if (handled)
		{
			listAreaStyle.ForeColor = formStyle.ForeColor;
		}
		else
		{
			listAreaStyle.ForeColor = theme.GetColor(tileControlItemProperty + "\\Default\\ForeColor", formStyle.ForeColor);
			if (listAreaStyle.ForeColor == Color.Transparent) listAreaStyle.ForeColor = formStyle.ForeColor;
		}
		listAreaStyle.Font = formStyle.Font;

		Style listItemDefaultStyle = this.GetOrCreateStyle("ListItemDefault");
		ApplyBackgroundBrush(listItemDefaultStyle.BackBrushProvider, theme, tileControlItemProperty + "\\Default\\Background", listAreaStyle.BackColor, out handled);
		// A list item that falls back to the default, or whose back color reads as Transparent,
		// takes the list area's fore color instead of the theme's item fore color.
		if (handled || listItemDefaultStyle.BackColor == Color.Transparent)
		{
			listItemDefaultStyle.ForeColor = listAreaStyle.ForeColor;
		}
		else
		{
			listItemDefaultStyle.ForeColor = theme.GetColor(tileControlItemProperty + "\\Default\\ForeColor", listAreaStyle.ForeColor);
			if (listItemDefaultStyle.ForeColor == Color.Transparent) listItemDefaultStyle.ForeColor = listAreaStyle.ForeColor;
		}
		listItemDefaultStyle.Font = listAreaStyle.Font;
		// Corners and padding are set before ListItemHot and ListItemSelected merge from this
		// style, so both inherit them.
		listItemDefaultStyle.Corners = (Corners)theme.GetInt("BaseThemeProperties\\Geometry\\Corners\\Smallest", 0);
		listItemDefaultStyle.Padding = theme.GetThickness("C1Input\\C1Label\\Padding", Thickness.Empty);

		Style listItemHotStyle = GetOrCreateStyle("ListItemHot");
		listItemHotStyle.Merge(listItemDefaultStyle);
		// The hot item keeps the default item's fore color when the theme's hot fore color comes
		// back Transparent.
		ApplyBackgroundBrush(listItemHotStyle.BackBrushProvider, theme, tileControlItemProperty + "\\Hot\\Background", SystemColors.Highlight, out handled);
		listItemHotStyle.ForeColor = theme.GetColor(tileControlItemProperty + "\\Hot\\ForeColor", listItemDefaultStyle.ForeColor);
		if (listItemHotStyle.ForeColor == Color.Transparent) listItemHotStyle.ForeColor = listItemDefaultStyle.ForeColor;

		Style listItemSelectedStyle = this.GetOrCreateStyle("ListItemSelected");
		listItemSelectedStyle.Merge(listItemDefaultStyle);
		// As in Initialize, the selected item differs from the default item only by its bold font.
		listItemSelectedStyle.Font = new Font(listItemDefaultStyle.Font, listItemDefaultStyle.Font.Style | FontStyle.Bold);

		Style conditionStyle = GetOrCreateStyle("ConditionArea");
		conditionStyle.BackColor = theme.GetColor("C1TileControl\\Tiles\\TileBackColor", SystemColors.ControlLightLight);
		conditionStyle.Corners = (Corners)theme.GetInt("BaseThemeProperties\\Geometry\\Corners\\Small", 0);
		conditionStyle.ForeColor = theme.GetColor("C1TileControl\\Tiles\\TileForeColor", SystemColors.WindowText);
		conditionStyle.BorderColor = theme.GetColor("C1TileControl\\Tiles\\TileBorderColor", SystemColors.ControlLight);
		conditionStyle.Font = formStyle.Font;
		conditionStyle.Border = 1;

		//Menu
		Style dropdownAreaStyle = this.GetOrCreateStyle("DropdownArea");
		dropdownAreaStyle.Merge(formStyle);
		dropdownAreaStyle.BackColor = listAreaStyle.BackColor;
		dropdownAreaStyle.ForeColor = listAreaStyle.ForeColor;
		dropdownAreaStyle.Font = listAreaStyle.Font;

		Style dropdownItemDefaultStyle = this.GetOrCreateStyle("DropdownItemDefault");
		dropdownItemDefaultStyle.Merge(listItemDefaultStyle);

		Style dropdownItemHotStyle = this.GetOrCreateStyle("DropdownItemHot");
		dropdownItemHotStyle.Merge(listItemHotStyle);

		Style dropdownItemSelectedStyle = this.GetOrCreateStyle("DropdownItemSelected");
		dropdownItemSelectedStyle.Merge(dropdownItemDefaultStyle);
		// The default passed here is the hot item's back color, so a theme without a recognized
		// HotPressed background shows selected items like hot ones.
		ApplyBackgroundBrush(dropdownItemSelectedStyle.BackBrushProvider, theme, tileControlItemProperty + "\\HotPressed\\Background", dropdownItemHotStyle.BackColor, out handled);
		dropdownItemSelectedStyle.ForeColor = theme.GetColor(tileControlItemProperty + "\\HotPressed\\ForeColor", listAreaStyle.ForeColor);
		// A Transparent HotPressed fore color falls back to the default item's fore color, not to
		// the list area color passed into GetColor.
		if (dropdownItemSelectedStyle.ForeColor == Color.Transparent) dropdownItemSelectedStyle.ForeColor = dropdownItemDefaultStyle.ForeColor;

		this.GetOrCreateStyle("SplitButtonDefault").Merge(commandButtonStyle);
		this.GetOrCreateStyle("SplitButtonHot").Merge(commandButtonHotStyle);
		this.GetOrCreateStyle("SplitButtonPressed").Merge(commandButtonPressedStyle);

		Style textEditorDefaultStyle = GetOrCreateStyle("TextEditorDefault");
		ApplyBackgroundBrush(textEditorDefaultStyle.BackBrushProvider, theme, "C1Input\\C1TextBox\\Default\\Background", SystemColors.Window, out handled);
		textEditorDefaultStyle.ForeColor = theme.GetColor("C1Input\\C1Button\\Default\\BorderColor", SystemColors.ControlText);
		textEditorDefaultStyle.Border = 1;
		textEditorDefaultStyle.Corners = (Corners)theme.GetInt("BaseThemeProperties\\Geometry\\Corners\\Smallest", 0);

		Style textEditorFocousedStyle = GetOrCreateStyle("TextEditorFocused");
		textEditorFocousedStyle.Merge(textEditorDefaultStyle);
		ApplyBackgroundBrush(textEditorFocousedStyle.BackBrushProvider, theme, "C1Input\\C1TextBox\\Focused\\Background", textEditorDefaultStyle.BackColor, out handled);
		textEditorFocousedStyle.ForeColor = theme.GetColor("C1Input\\C1TextBox\\Focused\\ForeColor", textEditorDefaultStyle.ForeColor);
		// The focused border always uses the system highlight color, whatever the theme holds.
		textEditorFocousedStyle.BorderColor = SystemColors.Highlight;

		Style textEditorDisabledStyle = GetOrCreateStyle("TextEditorDisabled");
		textEditorDisabledStyle.Merge(textEditorDefaultStyle);
		ApplyBackgroundBrush(textEditorDisabledStyle.BackBrushProvider, theme, "C1Input\\C1TextBox\\Disabled\\Background", SystemColors.Control, out handled);
		textEditorDisabledStyle.ForeColor = theme.GetColor("C1Input\\C1TextBox\\Disabled\\ForeColor", textEditorDefaultStyle.ForeColor);

		Style radioButtonDefaultStyle = this.GetOrCreateStyle("RadioButtonDefault");
		radioButtonDefaultStyle.ForeColor = conditionStyle.ForeColor;
		radioButtonDefaultStyle.Padding = theme.GetThickness("C1Input\\C1CheckBox\\Padding", Thickness.Empty);

		// The checked radio button takes everything from the default one, including the padding
		// set just above.
		this.GetOrCreateStyle("RadioButtonChecked").Merge(radioButtonDefaultStyle);

		Style textLabelStyle = this.GetOrCreateStyle("TextLabel");
		textLabelStyle.ForeColor = conditionStyle.ForeColor;
		textLabelStyle.Padding = theme.GetThickness("C1Input\\C1Label\\Padding", Thickness.Empty);
	}

	/// <summary>
	/// Resets the brush to a plain transparent state, then fills it from the theme value found for
	/// colorVarName. Solid and two-color gradient or radial values set BackColor; interpolated
	/// values set only InterpolationColors and leave BackColor Transparent. Any other value gets
	/// defaultColor and sets handled to true, which callers use to choose a fallback fore color.
	/// </summary>
	internal static void ApplyBackgroundBrush(BackgroundBrushProvider bkBrush, ThemeAdapter theme, string colorVarName, Color defaultColor, out bool handled)
	{
		ThemeValue setting = ThemeResolver.h(theme, colorVarName, null);

		// The reset stops values left from an earlier theme, such as a gradient mode or blend,
		// from mixing with the new setting. The center (50, 50) and gamma correction on are the
		// starting values the branches below may replace.
		bkBrush.BackColor = Color.Transparent;
		bkBrush.GradientColor = Color.Transparent;
		bkBrush.GradientMode = GradientMode.None;
		bkBrush.InterpolationColors = null;
		bkBrush.Blend = null;
		bkBrush.Center = new Point(50, 50);
		bkBrush.GammaCorrection = true;
		handled = false;

		// The checks run in a fixed order against five background types. A null setting matches
		// none of them and ends in the default branch.
		if (setting is SolidBackground)
		{
			bkBrush.BackColor = ((SolidBackground)setting).a;
		}
		else if (setting is GradientBackground)
		{
			GradientBackground bgColorSetting = (GradientBackground)setting;
			bkBrush.GradientMode = (GradientMode)GradientModeMapper.e(((GradientBase)bgColorSetting).b);
			bkBrush.GammaCorrection = ((GradientBase)bgColorSetting).a;
			bkBrush.BackColor = bgColorSetting.a;
			bkBrush.GradientColor = bgColorSetting.b;
			bkBrush.Blend = bgColorSetting.c;
		}
		else if (setting is RadialBackground)
		{
			RadialBackground radialSetting = (RadialBackground)setting;
			bkBrush.Center = ((RadialCenterBase)radialSetting).a;
			// Radial settings always force GradientMode.Radial instead of mapping a mode from the
			// setting.
			bkBrush.GradientMode = GradientMode.Radial; // radial setting.
			bkBrush.BackColor = radialSetting.a;
			bkBrush.GradientColor = radialSetting.b;
			bkBrush.Blend = radialSetting.c;
		}
		else if (setting is InterpolatedGradientBackground)
		{
			InterpolatedGradientBackground gradientSetting = (InterpolatedGradientBackground)setting;
			bkBrush.GradientMode = (GradientMode)GradientModeMapper.e(gradientSetting.b);
			bkBrush.GammaCorrection = ((GradientBase)gradientSetting).a;
			// Only the interpolation colors are set here, so BackColor and GradientColor keep
			// Transparent from the reset.
			bkBrush.InterpolationColors = gradientSetting.a;
		}
		else if (setting is InterpolatedRadialBackground)
		{
			InterpolatedRadialBackground radialSetting = (InterpolatedRadialBackground)setting;
			bkBrush.Center = ((RadialCenterBase)radialSetting).a;
			bkBrush.GradientMode = GradientMode.Radial;
			bkBrush.InterpolationColors = radialSetting.a;
		}
		else
		{
			// This is the only branch that uses defaultColor and the only one that sets handled to
			// true.
			bkBrush.BackColor = defaultColor;
			handled = true;
		}
	}
	#endregion Apply theme
}
