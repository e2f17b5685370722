/*
 * Holds two filter editors for grid columns and an event-args type. ConditionEditorPanel edits one
 * filter condition: an And/Or choice (or a label in its place), an operator drop-down, a hosted
 * value control and a trash-icon remove button. SetValueEditor must run before LoadCondition, the
 * value and operator handlers, or the drop-down checks, because they all use the value editor it
 * creates. GridValueFilterEditor collects the distinct values of a column from rows that pass
 * every other active column filter, and shows them as a checked list keyed by formatted text.
 * ApplyChanges then writes the checked raw values back to the ValueFilter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.FlexGrid;
using C1.Win.Localization;

/// <summary>
/// Stacks two rows: a header row with the label or the And/Or radios plus the remove button, and a
/// row with the operator drop-down beside the hosted value control.
/// </summary>
internal class ConditionEditorPanel : ColumnPanel
{
	private RadioButtonWithIconElement _btnOr;
	private RadioButtonWithIconElement _btnAnd;
	private TextElement _label;
	private FilterSplitButton _cmbOp1;
	private ClearFilterButton _btnRemove;
	private ControlHostElement _valueControl;
	private string _columnLabel;
	private RowPanel _row1;
	private RowPanel _row2;
	private RowPanel _row3;

	/// <summary>
	/// Backs OperatorChoiceVisible; true shows the And/Or radios and hides the label.
	/// </summary>
	private bool _isFirst;
	/// <summary>
	/// Set only by LoadCondition; the IsAnd setter writes through to it when the value changes, so
	/// such an assignment needs LoadCondition to have run first.
	/// </summary>
	private Condition _condition;
	private Padding padding = new Padding(2, 3, 2, 3);

	private ControlValueEditor _conditionValueEditor;

	public ConditionEditorPanel(C1FlexGridBase grid)
	{
		_isFirst = true;
		RightToLeft = grid.RightToLeft == RightToLeft.Yes;

		_label = new TextElement(new Style()) { Text = "Show rows where:" };
		_btnOr = new RadioButtonWithIconElement { Text = "&Or", Checked = false };
		_btnAnd = new RadioButtonWithIconElement { Text = "A&nd", Checked = true };
		var trashPathIcon = new C1PathIcon("", new Size(15, 15), Color.Black, C1IconTemplate.TrashBinIcon)
		{
			ViewBox = new Rectangle(-1, -1, 14, 14),
			AllowSmoothing = true
		};
		_btnRemove = new ClearFilterButton("", grid) { ShowArrow = false, RightToLeft = grid.RightToLeft == RightToLeft.Yes };
		_btnRemove.AutoWidth = true;
		_btnRemove.AutoHeight = true;
		// The default children are cleared so the button shows only the trash icon added below.
		_btnRemove.Children.Clear();

		var iconElement = IconElement.CreateElement(trashPathIcon);
		iconElement.AutoHeight = true;
		iconElement.AutoWidth = true;
		_btnRemove.Children.Add(iconElement);
		_btnRemove.Click += _buttonMouseClicked;

		_valueControl = new ControlHostElement();
		_valueControl.AutoHeight = true;
		_valueControl.Style = new Style
		{
			Corners = Corners.Empty,
			Border = Thickness.Empty,
			Padding = Thickness.Empty,
			Margins = Thickness.Empty,
			VerticalAlignment = Alignment.Stretch,
			HorizontalAlignment = Alignment.Stretch
		};

		// operator dropdown
		_cmbOp1 = new FilterSplitButton(grid);
		// Operator casts SelectedIndex straight to ConditionOperator, so the order of these
		// '|'-separated items must follow the enum's numeric order.
		_cmbOp1.AddItems(RuntimeStrings.ConditionFilterEditorCmbItems.Split('|'));
		_cmbOp1.SelectedItemChanged += OnOperatorSelectedItemChanged;
		_cmbOp1.AutoHeight = true;

		_row2 = new RowPanel(new Style { HorizontalAlignment = Alignment.Near, VerticalAlignment = Alignment.Stretch, Padding = Thickness.Empty });
		_row2.Children.Add(_btnAnd);
		_row2.Children.Add(_btnOr);
		_row2.AutoHeight = true;

		_row1 = new RowPanel(new Style { HorizontalAlignment = Alignment.Stretch, VerticalAlignment = Alignment.Center, Margins = padding });
		_row1.AutoHeight = true;
		_row1.Children.Add(_label);
		// Hidden at first because _isFirst starts true, which shows the radios instead.
		_label.Visible = false;
		_row1.Children.Add(_row2);
		_row1.Children.Add(_btnRemove);

		_row3 = new RowPanel(new Style { HorizontalAlignment = Alignment.Stretch, VerticalAlignment = Alignment.Stretch, Margins = padding });
		_row3.AutoHeight = true;
		_row3.Children.Add(_cmbOp1);
		_row3.Children.Add(_valueControl);

		Children.Add(_row1);
		Children.Add(_row3);

		AutoWidth = true;
		AutoHeight = true;
	}

	/// <summary>
	/// Stays null until SetValueEditor assigns it.
	/// </summary>
	public ControlValueEditor ValueEditor
	{
		get => _conditionValueEditor;
		set => _conditionValueEditor = value;
	}

	/// <summary>
	/// True when the value editor or the operator list is dropped down. In this case we want to keep form opened.
	/// </summary>
	public bool IsAnyDroppedDown => ValueEditor.IsDroppedDown || _cmbOp1.IsDroppedDown;

	public void CloseDropDowns()
	{
		if (ValueEditor.IsDroppedDown)
		{
			ValueEditor.CloseDropDown();
		}

		if (_cmbOp1.IsDroppedDown)
		{
			((IDropDownOwner)_cmbOp1).CloseForm();
		}
	}

	public bool IsAnd
	{
		get => _btnAnd.Checked;
		set
		{
			// Returning early when nothing changes skips rewriting both radios and the loaded
			// condition.
			if(IsAnd == value)
				return;

			_btnAnd.Checked = value;
			_btnOr.Checked = !value;
			_condition.IsAnd = value;
		}
	}

	public ConditionOperator Operator
	{
		get => (ConditionOperator)_cmbOp1.SelectedIndex;
		set
		{
			if(Operator == value)
				return;

			_cmbOp1.SelectedIndex = (int)value;
		}
	}

	public bool OperatorChoiceVisible
	{
		get => _isFirst;
		set
		{
			// Swaps the label and the radios, then marks the panel dirty so the next Layout call
			// is not skipped.
			if(_isFirst == value)
				return;

			_isFirst = value;
			_label.Visible = !value;
			_btnAnd.Visible = value;
			_btnOr.Visible = value;
			SetDirty(true);
		}
	}

	public bool ClearButtonVisible
	{
		get => _btnRemove.Visible;
		set => _btnRemove.Visible = value;
	}

	private void OnOperatorSelectedItemChanged(object sender, EventArgs e)
	{
		// Operators that take no parameter disable the value control. Any other operator enables
		// it and moves focus into the hosted control.
		switch ((ConditionOperator)_cmbOp1.SelectedIndex)
		{
			case ConditionOperator.None:
			case ConditionOperator.IsBlank:
			case ConditionOperator.IsDistinct:
			case ConditionOperator.IsDuplicate:
			case ConditionOperator.IsUnique:
				_valueControl.Enabled = false;
				break;
			default:
				_valueControl.Enabled = true;
				_valueControl.Control.Focus();
				break;
		}
		Invalidate();
	}


	/// <summary>
	/// Raises the cancelable removing event first. If it is not cancelled, the condition is cleared
	/// and the panel is reset to And, the first operator and a null value. The removed event then
	/// carries this panel as Owner.
	/// </summary>
	private void _buttonMouseClicked(object sender, EventArgs e)
	{
		CancelEventArgs cea = new CancelEventArgs();
		OnFilterConditionIsRemoving(cea);
		if (cea.Cancel)
			return;

		if (_condition != null)
			_condition.Clear();

		IsAnd = true;
		Operator = ConditionOperator.None;
		_cmbOp1.SelectedIndex = 0;
		ValueEditor.SetValue(null);
		ConditionRemovedEventArgs args = new ConditionRemovedEventArgs(this);
		OnFilterConditionRemoved(args);
	}

	internal event EventHandler<CancelEventArgs> FilterConditionIsRemoving2;

	internal virtual void OnFilterConditionIsRemoving(CancelEventArgs e)
	{
		FilterConditionIsRemoving2?.Invoke(this, e);
	}

	internal event EventHandler<ConditionRemovedEventArgs> FilterConditionRemoved2;

	internal virtual void OnFilterConditionRemoved(ConditionRemovedEventArgs e)
	{
		FilterConditionRemoved2?.Invoke(this, e);
	}

	public void SetValueEditor(
		Control editor,
		Type valueType,
		string columnLabel)
	{
		_columnLabel = columnLabel;

		// Cleared before the branches below, so the old editor is never kept once this method
		// runs.
		this.ValueEditor = null;

		// A supplied editor is wrapped as is. A DateTime column with no editor gets a short-format
		// picker that spans the full DateTime range. Every other type gets a plain TextBox.
		if (editor != null)
		{
			this.ValueEditor = new ControlValueEditor(editor, valueType);
		}
		else if (valueType == typeof(DateTime))
		{
			var dateTimePicker = new DateTimeEditor
			{
				MinDate = DateTime.MinValue,
				MaxDate = DateTime.MaxValue,
				Format = DateTimePickerFormat.Short
			};
			this.ValueEditor = new ControlValueEditor(dateTimePicker, valueType);
		}
		else
		{
			this.ValueEditor = new ControlValueEditor(new TextBox(), valueType);
		}

		var conditionValueControl = this.ValueEditor.HostControl;

		// Enter selects all text in text boxes. Validating keeps focus in the editor while its
		// text cannot be converted.
		conditionValueControl.TabIndex = 2;
		conditionValueControl.Enter += textBoxEditor_Enter;
		conditionValueControl.Validating += ConditionValueEditor_Validating;

		_valueControl.Control = conditionValueControl;
		// Starts disabled; OnOperatorSelectedItemChanged enables it when the selected operator
		// needs a value.
		_valueControl.Enabled = false;

		Invalidate();
	}

	/// <summary>
	/// A cell-based condition shows an empty string. A null parameter on a DateTime column shows
	/// the current time. Otherwise the stored parameter is shown. IsAnd is set last, after
	/// _condition points at c, so its setter writes to the same condition.
	/// </summary>
	public void LoadCondition(Condition c, Type valueType)
	{
		_condition = c;
		Operator = c.Operator;
		if (_condition.IsCellBased)
			this.ValueEditor.SetValue("");
		else
			if (c.Parameter == null && valueType == typeof(DateTime))
				this.ValueEditor.SetValue(DateTime.Now);
			else
				this.ValueEditor.SetValue(c.Parameter);
		IsAnd = c.IsAnd;
	}

	/// <summary>
	/// Uses the control's text, or for an IConditionValueEditor the string form of its converted
	/// value. Empty input always passes. Non-empty input is converted with GetValue, and any
	/// exception cancels validation.
	/// </summary>
	private void ConditionValueEditor_Validating(object sender, CancelEventArgs e)
	{
		Control ed = sender as Control;
		string s = ed.Text;
		if (ed is IConditionValueEditor)
		{
			s = this.ValueEditor.GetValue()?.ToString();
		}
		if (!string.IsNullOrEmpty(s))
		{
			try
			{
				this.ValueEditor.GetValue();
			}
			catch
			{
				e.Cancel = true;
			}
		}
	}

	private void textBoxEditor_Enter(object sender, EventArgs e)
	{
		if (sender is TextBoxBase tb)
			tb.SelectAll();
	}

	public void ApplyLocalization(C1FlexGridBase grid)
	{
		RuntimeStrings.Localize(_cmbOp1, "ConditionFilterEditorCmbItems", grid);
		StringsManager.LocalizeElement(typeof(RuntimeStrings), this, typeof(ConditionFilterEditor), RuntimeStrings.GetLocalizer(grid));
	}

	/// <summary>
	/// Does nothing unless the panel is dirty. After the base layout, the operator drop-down and
	/// the value control each get half of the larger of ContentWidth and the row width. For
	/// example, ContentWidth 300 and a row 240 wide give both 150.
	/// </summary>
	public override void Layout(Graphics g)
	{
		if (!IsDirty)
			return;
		SizeToParent();
		base.Layout(g);

		// operator dropdown is displayed wider than the largest operator + icon
		if (_cmbOp1.Parent != null)
		{
			int maxWidth = _cmbOp1.Parent.Width;
			_cmbOp1.Width = Math.Max(ContentWidth, maxWidth) / 2;
			_valueControl.Width = _cmbOp1.Width;
		}
	}

	/// <summary>
	/// Takes the widest operator item after its style's inflation, doubles it, adds the drop-down
	/// icon inflated by the icon's style and then the button's style, and inflates the sum by the
	/// row style. For example, a widest item of 80 and an icon of 20 give _row3's inflation of 180.
	/// </summary>
	internal int ContentWidth
	{
		get
		{
			var maxWidth = 0;
			foreach (SplitButtonElement.DropDownList.DropDownListItemElement cmbOp1Item in _cmbOp1.Items)
			{
				maxWidth = Math.Max(maxWidth, cmbOp1Item.Style.InflateWidth(cmbOp1Item.Width));
			}

			var dropDownIconWidth = _cmbOp1.Style.InflateWidth(_cmbOp1.Icon.Style.InflateWidth(_cmbOp1.Icon.Width));

			var result = _row3.Style.InflateWidth((2 * maxWidth) + dropDownIconWidth);
			return result;
		}
	}

	internal void SetHotkeyPrefix(HotkeyPrefix prefix)
	{
		_btnOr.HotkeyPrefix = prefix;
		_btnAnd.HotkeyPrefix = prefix;
	}

	/// <summary>
	/// Styles the remove button and its icon, the panel itself ("ConditionArea"), the radios and
	/// the label, and scales each to the device DPI. SetDirty makes the next Layout recompute
	/// sizes.
	/// </summary>
	internal void ApplyStyle(StyleCache styleSet, StyleManager colorSet)
	{
		_btnRemove.ApplyStyle(styleSet, colorSet, Thickness.Empty);
		_btnRemove.Style.HorizontalAlignment = Alignment.Far;
		var defStyle = getStyle("IconDefault", styleSet, colorSet);
		var hotStyle = getStyle("IconHot", styleSet, colorSet);
		ScaleToDeviceDPI(defStyle);
		ScaleToDeviceDPI(hotStyle);
		_btnRemove.GetIconElement().Style = defStyle;
		_btnRemove.GetIconElement().Style.Hot = hotStyle;

		var groupStyle = styleSet.GetStyle("ConditionArea").Clone();
		var groupColor = colorSet.GetStyle("ConditionArea");
		groupStyle.Font = groupColor.Font;
		this.updateGeometry(groupStyle, groupColor);
		ScaleToDeviceDPI(groupStyle);
		base.Style = groupStyle;

		var radioDefStyle = getStyle("RadioButtonDefault", styleSet, colorSet);
		var radioSelStyle = getStyle("RadioButtonChecked", styleSet, colorSet);
		ScaleToDeviceDPI(radioDefStyle);
		ScaleToDeviceDPI(radioSelStyle);
		_btnAnd.Style = radioDefStyle;
		_btnAnd.Style.Hot = radioSelStyle;
		// Both radios share one Style instance, so changing it later affects And and Or together.
		_btnOr.Style = radioDefStyle;
		_btnOr.Style.Hot = radioSelStyle;

		var labelStyle = getStyle("TextLabel", styleSet, colorSet);
		ScaleToDeviceDPI(labelStyle);
		_label.Style = labelStyle;
		_cmbOp1.ApplyStyles(styleSet, colorSet);
		SetDirty();
	}

	/// <summary>
	/// Clones the cached style so the cache itself is not changed. It takes the font from the color
	/// set and overlays any geometry that the color set defines.
	/// </summary>
	private Style getStyle(string styleName, StyleCache styleSet, StyleManager colorSet)
	{
		var style = styleSet.GetStyle(styleName).Clone();
		var color = colorSet.GetStyle(styleName);
		style.Font = color.Font;
		updateGeometry(style, color);
		return style;
	}

	/// <summary>
	/// Copies only values that are not Empty, so an empty source keeps the cached geometry.
	/// </summary>
	private void updateGeometry(Style dest, Style source)
	{
		if (source.Padding != Thickness.Empty)
			dest.Padding = source.Padding;
		if (source.Margins != Thickness.Empty)
			dest.Margins = source.Margins;
		if (source.Corners != Corners.Empty)
			dest.Corners = source.Corners;
		if (source.Border != Thickness.Empty)
			dest.Border = source.Border;
	}
}

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Column filter based on its values.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class GridValueFilterEditor : ListBoxElement, IC1ColumnFilterEditor
	{
		ValueFilter _filter;
		Type _type;
		string _format;
		/// <summary>
		/// Distinct raw values of the column; null after the values limit is exceeded.
		/// </summary>
		UniqueValueList _uniqueValues;
		/// <summary>
		/// Localized fallback text for null cells, used when NullString is empty.
		/// </summary>
		string _nullText;
		C1FlexGridBase _grid;

		Style _defaultItemStyle;
		Style _selectedItemStyle;

		#region object model

		/// <summary>
		/// Creates a new instance of the <see cref="GridValueFilterEditor"/> class.
		/// </summary>
		public GridValueFilterEditor()
		{
		}

		#endregion

		#region IColumnFilterEditor Members

		/// <summary>
		/// Reads localized texts and the column's editing type and format. It resets overflow,
		/// chooses the null/empty display strings, gathers the distinct values and fills the check
		/// list.
		/// </summary>
		void IC1ColumnFilterEditor.Initialize(C1FlexGridBase grid, int columnIndex, IC1ColumnFilter filter)
		{
			CheckAll.Text = StringsManager.GetString(typeof(RuntimeStrings), "Forms.ValueFilterEditor._lbSelectAll.Text", "(Select All)", RuntimeStrings.GetLocalizer(grid));
			_nullText = StringsManager.GetString(typeof(RuntimeStrings), "Forms.ValueFilterEditor._lblNull.Text", "(null)", RuntimeStrings.GetLocalizer(grid));
			this.RightToLeft = grid.RightToLeft == RightToLeft.Yes;

			_grid = grid;
			Column col = grid.Cols[columnIndex];
			_type = ValueTypeHelper.GetEditingType(col);
			_format = col.Format;

			_filter = filter as ValueFilter;
			// Reset here; GetUniqueValues sets it back to true when the values limit is exceeded.
			_filter.Overflow = false;

			// When the grid's NullEmptyString still equals its declared default, both parts are
			// localized, falling back to the parts around the ';'. A value the user changed is
			// used unchanged.
			var propertyInfo = typeof(C1FlexGridBase).GetProperty(nameof(C1FlexGridBase.NullEmptyString));
			var defaultAttribute = System.Reflection.CustomAttributeExtensions.GetCustomAttribute(propertyInfo, typeof(DefaultValueAttribute)) as DefaultValueAttribute;
			if (defaultAttribute != null && (string)defaultAttribute.Value == grid.NullEmptyString)
			{
				this.NullEmptyString = String.Join(";", new string[] {
					StringsManager.GetString(typeof(RuntimeStrings), "NullString", grid.NullEmptyString.Split(';')[0], RuntimeStrings.GetLocalizer(grid)),
					StringsManager.GetString(typeof(RuntimeStrings), "EmptyString", grid.NullEmptyString.Split(';')[1], RuntimeStrings.GetLocalizer(grid)),
				});
			}
			else
			{
				this.NullEmptyString = grid.NullEmptyString;
			}

			_uniqueValues = GetUniqueValues(grid, columnIndex);

			// If _uniqueValues is null after overflow, this dictionary is empty and the list gets
			// no items.
			var values = GetListBoxValues();

			// Items are added in bulk with UpdateCheckList set, then the select-all state is
			// computed once.
			UpdateCheckList = true;
			ClearItems();
			foreach (var key in values.Keys)
			{
				var ovm = values[key];
				AddItem(key, ovm);
			}
			UpdateCheckList = false;
			UpdateSelectAllCheckState();

			Invalidate();
		}

		/// <summary>
		/// With every item checked, ShowValues becomes null. Otherwise each raw value whose
		/// formatted text is checked is kept, so raw values sharing a text go together. For
		/// example, with format "0.0", 1.0 and 1.04 both show "1.0", and checking that item keeps
		/// both.
		/// </summary>
		void IC1ColumnFilterEditor.ApplyChanges()
		{
			if (AreAllItemsChecked(true))
			{
				_filter.ShowValues = null;
				return;
			}

			var tmp = new List<object>();
			foreach (var k in _uniqueValues)
			{
				var val = GetFormattedValue(k);
				if (IsItemChecked(val))
				{
					tmp.Add(k);
				}
			}
			_filter.ShowValues = tmp.ToArray();
		}

		bool IC1ColumnFilterEditor.KeepFormOpen => false;
		#endregion

		/// <summary>
		/// A non-empty format applies to IFormattable values, and a format error falls through to
		/// the plain path. Null and DBNull show NullString or the localized null text. CR and LF
		/// are removed so each item stays on one line, and an empty result shows EmptyString if one
		/// is set.
		/// </summary>
		private string GetFormattedValue(object value)
		{
			if (!String.IsNullOrEmpty(_format))
			{
				IFormattable f = value as IFormattable;
				if (f != null)
				{
					try
					{
						return f.ToString(_format, CultureInfo.CurrentCulture);
					}
					catch
					{
						// if invalid format: ignore error
						// and use ToString below...
					}
				}
			}
			if (value == null || value == DBNull.Value)
			{
				if (!String.IsNullOrEmpty(this.NullString))
					return this.NullString;
				return _nullText;
			}

			var result = value.ToString().Replace("\r", string.Empty).Replace("\n", string.Empty);
			if (String.IsNullOrEmpty(result) && !String.IsNullOrEmpty(this.EmptyString))
			{
				return this.EmptyString;
			}

			return result;
		}

		/// <summary>
		/// Keys are formatted texts, so raw values that format alike share one item. That item is
		/// checked if any of them passes the current filter.
		/// </summary>
		internal Dictionary<string, bool> GetListBoxValues()
		{
			Dictionary<string, bool> values = new Dictionary<string, bool>();
			if (_uniqueValues != null)
			{
				foreach (object v in _uniqueValues)
				{
					var fv = GetFormattedValue(v);

					bool check;
					values.TryGetValue(fv, out check);
					check |= _filter.Apply(v);

					values[fv] = check;
				}
			}
			return values;
		}

		/// <summary>
		/// Boolean and enum columns are seeded with all their values and are not sorted. Node rows
		/// and rows rejected by any other active column filter are skipped. With ValuesLimit above
		/// zero, a qualifying row found when Count has reached the limit sets Overflow and returns
		/// null. For example, with limit 3 and Count 3, the next such row ends the scan. Sorting
		/// follows the column's sort, descending only for Descending, and a failed sort leaves the
		/// order unchanged.
		/// </summary>
		internal UniqueValueList GetUniqueValues(C1FlexGridBase grid, int columnIndex)
		{
			bool sort = true;
			var uniqueValues = new UniqueValueList();
			var col = grid.Cols[columnIndex];
			if (_type == typeof(System.Boolean))
			{
				sort = false;
				uniqueValues.Add(true);
				uniqueValues.Add(false);
			}
			else if (_type != null && _type.IsEnum)
			{
				sort = false;
				foreach (object ev in Enum.GetValues(_type))
				{
					uniqueValues.Add(ev);
				}
			}

			var rowCount = grid.Rows.Count;

			// One flag per column, fixed columns included, so each other filter's ResolvedValues
			// are cleared once per call, before its first use.
			var conditionApplied = new List<bool>();
			for (int j = 0; j < grid.Cols.Count; j++)
			{
				conditionApplied.Add(true);
			}

			for (int row = grid.Rows.Fixed; row < rowCount; row++)
			{
				if (grid.Rows[row].IsNode)
					continue;

				bool cond = false;
				for (int j = grid.Cols.Fixed; j < grid.Cols.Count; j++)
				{
					IC1ColumnFilter f = grid.Cols[j].Filter;
					if (f != null && f.IsActive)
					{
						if (j != columnIndex)
						{
							if (conditionApplied[j])
							{
								var conditionFilter = f as ConditionFilter;
								if (null != conditionFilter)
								{
									conditionFilter.ResolvedValues?.Clear();
								}

								var filter = f as ColumnFilter;
								if (null != filter)
								{
									filter.ConditionFilter.ResolvedValues?.Clear();
								}

								conditionApplied[j] = false;
							}
							var cv1 = GetMappedCellValue(grid, row, j);
							if (f.Apply(cv1) == false)
							{
								cond = true;
								break;
							}
						}
					}
				}
				if (cond == true)
				{
					continue;
				}
				object value = GetMappedCellValue(grid, row, columnIndex);
				if (_filter.ValuesLimit > 0)
				{
					if (uniqueValues.Count < _filter.ValuesLimit)
					{
						uniqueValues.Add(value);
					}
					else
					{
						_filter.Overflow = true;
						return null;
					}
				}
				else
				{
					uniqueValues.Add(value);
				}
			}
			if (sort)
			{
				try
				{
					var sortFlag = !(col.Sort == SortFlags.Descending);
					uniqueValues.Sort(sortFlag);
				}
				catch { }
			}
			return uniqueValues;
		}

		/// <summary>
		/// A column with a DataMap has non-null cell values replaced by the mapped entry; null
		/// values and columns without a map pass through.
		/// </summary>
		private object GetMappedCellValue(C1FlexGridBase grid, int row, int col)
		{
			object v = grid.GetData(row, col, true);
			var dmap = grid.Cols[col].DataMap;
			if (v == null || dmap == null)
				return v;
			return dmap[v];
		}

		/// <summary>
		/// Index -1 stands for the select-all item. Checked and indeterminate states both get the
		/// selected style.
		/// </summary>
		protected override void OnItemChecked(C1ItemCheckEventArgs e)
		{
			base.OnItemChecked(e);

			if (e.Index > Items.Count || e.Index < -1)
			{
				return;
			}

			CheckBoxButtonElement cbbe;
			if (e.Index >= 0)
				cbbe = Items[e.Index] as CheckBoxButtonElement;
			else
				cbbe = CheckAll;

			if (e.NewValue == CheckState.Indeterminate || e.NewValue == CheckState.Checked)
			{
				cbbe.Style = _selectedItemStyle;
			}
			else
			{
				cbbe.Style = _defaultItemStyle;
			}

		}

		/// <summary>
		/// List items resolve their colors by state: hot wins over checked, and checked wins over
		/// default. The colors come from the grid's element style set. ListArea and ConditionArea
		/// copy their colors directly, and every other name goes to the base class.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
		{
			if (ds.Name == "ListItemDefault"
				|| ds.Name == "ListItemHot"
				|| ds.Name == "ListItemSelected")
			{
				Style s;
				CheckBoxButtonElement be = targetElement as CheckBoxButtonElement;
				if (be.IsHot)
					s = _grid.ElementStyleSet.GetStyle("ListItemHot");
				else if (be.Checked)
					s = _grid.ElementStyleSet.GetStyle("ListItemSelected");
				else
					s = _grid.ElementStyleSet.GetStyle("ListItemDefault");

				ds.BackBrushProvider = s.BackBrushProvider;
				ds.BorderBrush = s.BorderBrush;
				ds.ForeColor = s.ForeColor;
				return true;
			}
			else if (ds.Name == "ListArea")
			{
				var s = _grid.ElementStyleSet.GetStyle(ds.Name);
				ds.BackBrushProvider = s.BackBrushProvider;
				ds.ForeColor = s.ForeColor;
				return true;
			}
			else if (ds.Name == "ConditionArea")
			{
				var s = _grid.ElementStyleSet.GetStyle(ds.Name);
				ds.BackBrushProvider = s.BackBrushProvider;
				ds.BorderBrush = s.BorderBrush;
				ds.ForeColor = s.ForeColor;
				return true;
			}

			return base.UpdateStyle(ds, targetElement);
		}

		/// <summary>
		/// Builds the list, default and selected item styles from cloned cache entries with the
		/// color set's fonts and geometry. One hot style serves as Hot for both item styles. Then
		/// every item, select-all included, is restyled by its checked state.
		/// </summary>
		internal void ApplyStyle(StyleCache styleSet, StyleManager colorSet)
		{
			var listStyle = styleSet.GetStyle("ListArea").Clone();
			var listColor = colorSet.GetStyle("ListArea");
			UpdateGeometry(listStyle, listColor);
			Style = listStyle;
			ScaleToDeviceDPI(Style);

			_defaultItemStyle = styleSet.GetStyle("ListItemDefault").Clone();
			var defaultItemColor = colorSet.GetStyle("ListItemDefault");
			_defaultItemStyle.Font = defaultItemColor.Font;
			UpdateGeometry(_defaultItemStyle, defaultItemColor);
			ScaleToDeviceDPI(_defaultItemStyle);

			var hotItemStyle = styleSet.GetStyle("ListItemHot").Clone();
			var hotItemColor = colorSet.GetStyle("ListItemHot");
			hotItemStyle.Font = hotItemColor.Font;
			UpdateGeometry(hotItemStyle, hotItemColor);
			ScaleToDeviceDPI(hotItemStyle);

			_selectedItemStyle = styleSet.GetStyle("ListItemSelected").Clone();
			var selItemColor = colorSet.GetStyle("ListItemSelected");
			_selectedItemStyle.Font = selItemColor.Font;
			UpdateGeometry(_selectedItemStyle, selItemColor);
			ScaleToDeviceDPI(_selectedItemStyle);

			_defaultItemStyle.Hot = hotItemStyle;
			_selectedItemStyle.Hot = hotItemStyle;

			if (CheckAll.Checked)
			{
				CheckAll.Style = _selectedItemStyle;
			}
			else
			{
				CheckAll.Style = _defaultItemStyle;
			}

			foreach (CheckBoxButtonElement cbe in Items)
			{
				if (cbe.Checked)
				{
					cbe.Style = _selectedItemStyle;
				}
				else
				{
					cbe.Style = _defaultItemStyle;
				}
			}

		}

		private void UpdateGeometry(Style dest, Style source)
		{
			if (source.Padding != Thickness.Empty)
				dest.Padding = source.Padding;
			if (source.Margins != Thickness.Empty)
				dest.Margins = source.Margins;
			if (source.Corners != Corners.Empty)
				dest.Corners = source.Corners;
			if (source.Border != Thickness.Empty)
				dest.Border = source.Border;
		}

		/// <summary>
		/// Returns early for a null theme or a missing list content. It disposes the current styles
		/// of the vertical scroll bar's children before loading and applying scroll bar styles from
		/// the theme.
		/// </summary>
		internal void ApplyTheme(object theme)
		{
			if (null == theme)
				return;

			var themeObj = new ThemeAdapter(theme);

			if (themeObj == null)
				return;

			if(null == ScrollableCheckList.ContentElement)
				return;

			((Element)ScrollableCheckList.ScrollBarVertical).Children.Cast<Element>().ToList().ForEach(x => { if (x.Style != null) x.Style.Dispose(); });

			var styleLoader = new Shared.Themes.ScrollBarElementStyles();
			styleLoader.StoreScrollBarElementStyles(theme, @"BaseThemeProperties\ScrollBars");
			styleLoader.ApplyScrollBarElementStyles(base.ScrollableCheckList.ScrollBarVertical, false);
		}
	}
}

/// <summary>
/// Carries the panel that raised the removal, so subscribers can tell which condition row was
/// removed.
/// </summary>
internal class ConditionRemovedEventArgs : EventArgs
{
	private readonly ConditionEditorPanel _panel;
	public ConditionRemovedEventArgs(ConditionEditorPanel panel)
	{
		_panel = panel;
	}
	public ConditionEditorPanel Owner => _panel;
}
