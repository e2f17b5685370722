using System.ComponentModel;
using System.Drawing;
using C1.Framework;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Represents a standard filter editor for grid columns set up to use the <see cref="ConditionFilter"/> filter.
	/// This editor contains drop-down lists that enable end users to specify one or two filter conditions.
	/// </summary>
	[ToolboxItem(false)]
	public class ConditionFilterEditor : XViewLight, IC1ColumnFilterEditor
	{
		private GridConditionFilterEditor _conditionFilterEditor;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionFilterEditor"/> class.
		/// </summary>
		public ConditionFilterEditor()
		{
			// The inner element does all the editing; this control only hosts it and forwards the
			// filter-editor calls to it.
			_conditionFilterEditor = new GridConditionFilterEditor();
			Element = _conditionFilterEditor;
			Size = this.DefaultViewSize;
			this.HandleElementFocus = true;
		}

		void IC1ColumnFilterEditor.Initialize(C1FlexGridBase grid, int columnIndex, IC1ColumnFilter filter)
		{
			((IC1ColumnFilterEditor)_conditionFilterEditor).Initialize(grid, columnIndex, filter);
		}

		void IC1ColumnFilterEditor.ApplyChanges()
		{
			((IC1ColumnFilterEditor)_conditionFilterEditor).ApplyChanges();
		}

		bool IC1ColumnFilterEditor.KeepFormOpen
		{
			get
			{
				return ((IC1ColumnFilterEditor)_conditionFilterEditor).KeepFormOpen;
			}
		}

		internal Size DefaultViewSize
		{
			get
			{
				// 150 by 270 logical units, scaled to the current DPI so the editor keeps its
				// proportions on high-DPI screens.
				return base.LogicalToDeviceUnits(new Size(150, 270));
			}
		}

		internal GridConditionFilterEditor EditorElement
		{get{return _conditionFilterEditor;}}

		/// <summary>
		/// Try to process Mnemonics.
		/// </summary>
		/// <param name="charCode">Character value.</param>
		/// <returns>Method execution status.</returns>
        protected override bool ProcessMnemonic(char charCode)
        {
			// Mnemonic keys are resolved by the hosted element because the control itself has no
			// child controls carrying them.
			return _conditionFilterEditor.FindMnemonics(charCode);
        }

		internal void UpdateHotkeyPrefix(System.Drawing.Text.HotkeyPrefix hotkeyPrefix)
		{
			_conditionFilterEditor.HotkeyPrefix = hotkeyPrefix;
		}

		internal void ApplyStyle(global::StyleCache styleSet, global::StyleManager colorSet)
		{
			_conditionFilterEditor.ApplyStyle(styleSet, colorSet);
			// Width is taken from the element after styling, since fonts and padding from the
			// style change the minimum width it needs.
			base.Width = _conditionFilterEditor.GetMinimumWidth();
		}

		internal void ApplyTheme(object theme)
		{
			_conditionFilterEditor.ApplyTheme(theme);
		}
	}
}
