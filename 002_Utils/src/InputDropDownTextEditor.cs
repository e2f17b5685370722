/*
 * Text editor inside a drop-down combo: it leaves Escape unhandled while the list is open, and
 * hides the caret when read-only, rechecking on focus and read-only changes.
 */
using C1.Util.Win;
using C1.Win.Input.Base.Editors;
using System;

internal class InputDropDownTextEditor : InputTextEditor
{
	private ComboEditor comboEditor;

	internal override void Initialize(EditorBase editor)
	{
		base.Initialize(editor);
		// This cast throws if the given editor is not a ComboEditor.
		comboEditor = (ComboEditor)editor;
		base.Name = "InputDropDownTextEditor";
	}

	protected override bool ShouldHandleEscape()
	{
		return !comboEditor.DroppedDown;
	}

	protected override void OnReadOnlyChanged(EventArgs e)
	{
		base.OnReadOnlyChanged(e);
		UpdateCaret();
	}

	protected override void OnGotFocus(EventArgs e)
	{
		base.OnGotFocus(e);
		// Reapplied on focus so the caret matches ReadOnly again.
		UpdateCaret();
	}

	private void UpdateCaret()
	{
		if (base.ReadOnly)
		{
			Win32.HideCaret(base.Handle);
		}
		else
		{
			Win32.ShowCaret(base.Handle);
		}
	}
}
