/*
 * Adapts any control to IConditionValueEditor. A control that implements the interface itself gets
 * the interface members forwarded to it. Otherwise reflection looks up public instance "Value" and
 * "DroppedDown" properties once in the constructor, and values fall back to the control's Text,
 * converted to the expected type.
 */
using System.Windows.Forms;
using System;
using System.Data;
using System.Reflection;
using C1.Win.FlexGrid;

internal class ControlValueEditor : IConditionValueEditor
{
	private IConditionValueEditor _cellEditor;
	private bool _hasValueProperty;
	private System.Reflection.PropertyInfo _valueProperty;
	private bool _hasDroppedDownProperty;
	private System.Reflection.PropertyInfo _droppedDownProperty;
	private Type _valueType;
	internal ControlValueEditor(Control editor, Type valueType)
	{
		_cellEditor = editor as IConditionValueEditor;
		this.HostControl = editor;
		_valueType = valueType;
		_valueProperty = this.HostControl.GetType().GetProperty("Value", BindingFlags.Instance | BindingFlags.Public);
		_hasValueProperty = (_valueProperty != null);
		_droppedDownProperty = this.HostControl.GetType().GetProperty("DroppedDown", BindingFlags.Instance | BindingFlags.Public);
		// DroppedDown is used only when it is typed bool, so the cast in IsDroppedDown holds.
		_hasDroppedDownProperty = _droppedDownProperty != null && _droppedDownProperty.PropertyType == typeof(bool);
	}

	/// <summary>
	/// The Value property is used only when writable and typed exactly as the expected type;
	/// otherwise the text is set, with null becoming an empty string.
	/// </summary>
	public void SetValue(object value)
	{
		if (_cellEditor != null)
			_cellEditor.SetValue(value);
		else 
			if (_hasValueProperty && _valueProperty.CanWrite && _valueProperty.PropertyType == _valueType)
				_valueProperty.SetValue(this.HostControl, value, null);
			else
				this.HostControl.Text = (value == null) ? "" : value.ToString();
	}
	
	/// <summary>
	/// Any exception while reading or converting yields the raw text instead.
	/// </summary>
	public object GetValue()
	{
		if (_cellEditor != null)
			return _cellEditor.GetValue();

		try
		{
			if (_hasValueProperty && _valueProperty.CanRead && _valueProperty.PropertyType == _valueType)
				return _valueProperty.GetValue(this.HostControl, null);
			else
				return ConvertValue(this.HostControl.Text);
		}
		catch
		{
			return this.HostControl.Text;
		}
	}

	public bool IsDroppedDown
	{
		get
		{
			if (_cellEditor != null)
				return _cellEditor.IsDroppedDown;
			try
			{
				if (_hasDroppedDownProperty && _droppedDownProperty.CanRead)
					return (bool)_droppedDownProperty.GetValue(this.HostControl);
				else
					return false;
			}
			catch
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Sets DroppedDown to false when it is writable; if that throws, nothing more happens.
	/// Controls without such a property get an Escape keystroke sent to the active application.
	/// </summary>
	public void CloseDropDown()
	{
		try
		{
			if (_hasDroppedDownProperty && _droppedDownProperty.CanWrite)
			{
				_droppedDownProperty.SetValue(this.HostControl, false);
				return;
			}
		}
		catch
		{
			return;
		}

		// pretty crude, but works for now for all controls unsupported by reflection.
        SendKeys.Send ("{ESC}");
	}

	public Control HostControl { get; private set; }

	/// <summary>
	/// With value type int, "" gives DBNull, "12" gives 12 and "abc" gives "abc" because ChangeType
	/// throws. Enum names parse case-insensitively, and a parse failure propagates to GetValue's
	/// catch.
	/// </summary>
	private object ConvertValue(string s)
	{
		if (_valueType == null || _valueType == typeof(object))
			return s;
		if (string.IsNullOrEmpty(s) && _valueType != typeof(string))
			return System.DBNull.Value;
		if (_valueType.IsEnum)
			return Enum.Parse(_valueType, s, true);
		else
		{
			try
			{
				return System.Convert.ChangeType(s, _valueType);
			}
			catch
			{
			}
		}
		return s;
	}

}
