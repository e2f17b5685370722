/*
 * Serves a DateTimePicker as a condition value editor that returns only the date. It tracks its
 * calendar drop-down and, while the calendar is open, sets IsCancelClosing on the hosting
 * FilterEditorForm.
 */
using System;
using System.Windows.Forms;
using C1.Win.FlexGrid;

internal class DateTimeEditor : DateTimePicker, IConditionValueEditor
{
	public bool IsDroppedDown
	{get;
    set;}

	public object GetValue()
	{
		// The time of day is dropped, so a picked value at 15:30 yields midnight of that day.
		return this.Value.Date;
	}

	public void SetValue(object value)
	{
		// Anything that is not a DateTime is assigned as text.
		if (value != null && value is DateTime)
			this.Value = (DateTime)value;
		else
			this.Text = (value == null) ? "" : value.ToString();
	}

	protected override void OnCloseUp(EventArgs eventargs)
	{
		base.OnCloseUp(eventargs);
		this.IsDroppedDown = false;
		// Outside a FilterEditorForm only IsDroppedDown changes.
		var editorForm = this.FindForm() as FilterEditorForm;
		if (editorForm != null)
			editorForm.IsCancelClosing = false;
	}

	protected override void OnDropDown(EventArgs eventargs)
	{
		base.OnDropDown(eventargs);
		this.IsDroppedDown = true;
		var editorForm = this.FindForm() as FilterEditorForm;
		if (editorForm != null)
			editorForm.IsCancelClosing = true;
	}
}
