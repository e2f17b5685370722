/*
 * Shows a column filter's editor in a borderless drop-down form, with apply, clear and cancel
 * buttons docked below it. Show gets the editor from the filter and initializes it for the column.
 * It then themes and styles the editor, records the preferred sizes of the editor and the button
 * panel, docks both into the panel and opens the form. GetContentSize later uses those recorded
 * sizes. The buttons and the Enter key set DialogResult and close the form, and OnClosing applies
 * the grid's filters when the result is OK.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Themes;
using C1.Framework;
using C1.Win.Localization;

namespace C1.Win.FlexGrid
{
	internal partial class FilterEditorForm : DropDownFormBase
	{
		/// <summary>
		/// Cleared only while OnRightToLeftLayoutChanged runs, so a deactivation raised by that
		/// layout change does not close the form.
		/// </summary>
		private bool _closeOnDeactivation = true;

		private IC1ColumnFilter _filter;
		private IC1ColumnFilterEditor _editor;
		private C1FlexGridBase _owner;
		private global::FilterButtonsView _filterButtons;
		private object _gridTheme;

		/// <summary>
		/// Measured in Show before the editor is docked with Fill, so they hold preferred sizes
		/// rather than sizes imposed by docking.
		/// </summary>
		private Size _filterButtonsPanelPreferredSize;
		private Size _editorControlPreferredSize;
		private Rectangle _bounds;

		/// <summary>
		/// Starts true, turns false on activation and true again after closing; OnClosing checks it
		/// so filters are applied only by a form that was actually activated.
		/// </summary>
		internal bool IsClosed { get; private set; } = true;

		public FilterEditorForm(IDropDownOwner owner, C1FlexGrid grid):base(owner)
		{
			_owner = grid;

			InitializeComponent();
			this.KeyPreview = true;
            _filterButtons = new global::FilterButtonsView(grid);

            _filterButtons.ApplyButtonElement.Click += _btnApplyFilter_Click;
            _filterButtons.ClearButtonElement.Click += _btnClearFilter_Click;
            _filterButtons.CancelButtonElement.Click += _btnCancel_Click;

			base.PlainBorders = true;
			base.FormSizingMode = FormSizingMode.FormSizingModeFixed;
			base.FormBorderStyle = FormBorderStyle.None;
			base.Focusable = true;
            this._gridTheme = grid.CurrentTheme;
		}

		/// <summary>
		/// For a control editor the size is the largest of the current size and the stacked
		/// preferred sizes; e.g. editor height 270, buttons 30 and panel padding 4 top and 4 bottom
		/// give max(Height, 270 + 30 + 2 * 8 = 316). The same size becomes MinimumSize, so the form
		/// cannot shrink below it.
		/// </summary>
		protected override Size GetContentSize()
		{
			if (_editor is Control)
			{
				int contentWidth = Math.Max(Width, Math.Max(_editorControlPreferredSize.Width, _filterButtonsPanelPreferredSize.Width));
				int contentHeight = Math.Max(Height, _editorControlPreferredSize.Height
					+ _filterButtonsPanelPreferredSize.Height + 2 * _panel.Padding.Vertical);
				this.MinimumSize = new Size(contentWidth, contentHeight);

				return new Size(contentWidth, contentHeight);
			}
			return this.Size;
		}

		/// <summary>
		/// The style and dpi passed here are ignored; the form is styled from the grid's filter
		/// style manager by the parameterless overload.
		/// </summary>
		public override void ApplyStyle(BaseStyle style, int dpi)
		{
		}

		internal void ApplyStyle()
		{
			_owner.FilterStyleManager.ApplyCellStyle(_owner.Styles.FilterEditor, false);
			C1.Framework.Style style = _owner.FilterStyleManager.GetStyle("Form");
			this.BorderColor = style.BorderColor;
			// A back color that is not fully opaque is skipped, leaving the current back color in
			// place.
			if (style.BackColor.A == 255)
				this.BackColor = style.BackColor;
			this.Font = style.Font;
			this.Corners = style.Corners;
			this.Padding = style.Padding;

			_filterButtons.ApplyStyles(_owner.FilterStyleCache, _owner.FilterStyleManager);

			// Each known editor type has its own ApplyStyle and ApplyTheme; an editor of any other
			// type gets no styling here, and the theme is applied only if the grid had one when
			// the form was built.
			if (_editor is ColumnFilterEditor)
			{
				((ColumnFilterEditor)_editor).ApplyStyle(_owner.FilterStyleCache, _owner.FilterStyleManager);
				if (_gridTheme != null)
                {
					((ColumnFilterEditor)_editor).ApplyTheme(_gridTheme);
				}
			}
			else if (_editor is ConditionFilterEditor)
            {
				((ConditionFilterEditor)_editor).ApplyStyle(_owner.FilterStyleCache, _owner.FilterStyleManager);
				if (_gridTheme != null)
                {
					((ConditionFilterEditor)_editor).ApplyTheme(_gridTheme);
				}
			}
			else if(_editor is ValueFilterEditor)
            {
				((ValueFilterEditor)_editor).ApplyStyle(_owner.FilterStyleCache, _owner.FilterStyleManager);
				if (_gridTheme != null)
				{
					((ValueFilterEditor)_editor).ApplyTheme(_gridTheme);
				}
			}
		}

        protected override Rectangle GetOwnerBounds()
        {
            return this._bounds;
        }

        /// <summary>
        /// Returns Cancel without opening when the filter supplies no editor, and OK in every other
        /// case, whatever the user later picks. The order matters: styling runs before measuring
        /// because an editor's ApplyStyle can change its width, and measuring runs before docking
        /// with Fill.
        /// </summary>
        public DialogResult Show(int columnIndex, Rectangle rc, IC1ColumnFilter filter)
		{
            this._bounds = rc;
			// Mirrors the grid's direction; changing RightToLeftLayout raises
			// OnRightToLeftLayoutChanged, which keeps deactivation from closing the form
			// meanwhile.
			this.RightToLeft = _owner.RightToLeft;
			this.RightToLeftLayout = this.RightToLeft == RightToLeft.Yes;
            StringsManager.LocalizeControl(typeof(RuntimeStrings), _filterButtons, typeof(FilterEditorForm), RuntimeStrings.GetCulture(_owner));

			_filter = filter;
			_editor = filter.GetEditor();
			if (_editor == null)
				return DialogResult.Cancel;

			_editor.Initialize(_owner, columnIndex, filter);
            Control editorControl = _editor as Control;
            if (this._gridTheme != null)
            {
                var design = new global::ThemeAdapter(this._gridTheme);
                design.ApplyThemeToControlTree(this);
                design.ApplyThemeToControlTree(editorControl);
            }

            this.ApplyStyle();
            _filterButtons.ResizeToFitButtons();
            _filterButtonsPanelPreferredSize = _filterButtons.Size;
            editorControl.PerformLayout();
            _editorControlPreferredSize = editorControl.Size;
            editorControl.Dock = DockStyle.Fill;

            this._panel.Controls.Add(editorControl);

            // Added after the Fill-docked editor, so WinForms docks the buttons first and the
            // editor fills only the space above them.
            _filterButtons.Dock = DockStyle.Bottom;
            this._panel.Controls.Add(_filterButtons);

            base.OpenForm();
           ((Control)this._editor).Focus();
            return DialogResult.OK;
        }

		protected override void OnFontChanged(EventArgs e)
		{
			_filterButtons.Font = this.Font;
			base.OnFontChanged(e);
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			this.IsClosed = false;
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			// Close the form on deactivate.
			if (!_editor.KeepFormOpen && _closeOnDeactivation)
			{
				if ((MouseButtons) != MouseButtons.Middle)
				{
					// The close is queued to run after the current deactivation handling finishes
					// instead of happening inside it.
					this.BeginInvoke(new Action(() =>
					{
						this.Close();
					}));
				}
			}
		}

		/// <summary>
		/// Applies filters only when closing is not cancelled, the result is OK (set by Apply or
		/// Clear) and the form was activated; the grid is repainted in every case.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			if (!e.Cancel && this.DialogResult == DialogResult.OK && !this.IsClosed)
				_owner.ApplyFilters();

			_owner.Invalidate();
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			this.IsClosed = true;
		}

		/// <summary>
		/// Enter acts as the Apply button, Alt (Keys.Menu) underlines mnemonics on the buttons and
		/// editor, and Escape closes.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!e.Handled)
			{
				switch (e.KeyCode)
				{
					case Keys.Enter:
						_btnApplyFilter_Click(this, EventArgs.Empty);
						break;
					case Keys.Menu:
						UpdateEditorsHotKeyPrefix(HotkeyPrefix.Show);
						break;
					case Keys.Escape:
						this.Close();
						break;
				}
			}
		}

		protected override void OnRightToLeftLayoutChanged(EventArgs e)
		{
			_closeOnDeactivation = false;
			base.OnRightToLeftLayoutChanged(e);
			_closeOnDeactivation = true;
		}

		/// <summary>
		/// When validation fails the form stays open and the editor's changes are not applied.
		/// </summary>
		private void _btnApplyFilter_Click(object sender, EventArgs e)
		{
			if (this.Validate())
			{
				_editor.ApplyChanges();
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		/// <summary>
		/// Resets the filter directly instead of going through the editor, and reports OK so
		/// OnClosing reapplies the grid's filters with the reset one.
		/// </summary>
		private void _btnClearFilter_Click(object sender, EventArgs e)
		{
			_filter.Reset();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void _btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		internal global::FilterButtonsView FilterButtons
		{
			get
			{
				return _filterButtons;
			}
		}

		internal bool IsCancelClosing
		{
			// Cancel close on next deactivation. This is required in cases when form's child
			// window got focus (e.g. drop-down list).
			get { return base.ClosingUp; }
			set { base.ClosingUp = value; }
		}

		/// <summary>
		/// Only the buttons and the column and condition editors are updated; other editor types
		/// keep their current mnemonic display.
		/// </summary>
		private void UpdateEditorsHotKeyPrefix(HotkeyPrefix hotkeyPrefix)
		{
			_filterButtons.SetHotkeyPrefix(HotkeyPrefix.Show);
			if (_editor is ColumnFilterEditor)
			{
				((ColumnFilterEditor)_editor).UpdateHotkeyPrefix(HotkeyPrefix.Show);
			}
			else if (_editor is ConditionFilterEditor)
			{
				((ConditionFilterEditor)_editor).UpdateHotkeyPrefix(HotkeyPrefix.Show);
			}
		}

		/// <summary>
		/// The three click handlers are removed before the buttons view is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
                if (this._filterButtons != null)
                {
					this._filterButtons.ApplyButtonElement.Click -= this._btnApplyFilter_Click;
					this._filterButtons.ClearButtonElement.Click -= this._btnClearFilter_Click;
					this._filterButtons.CancelButtonElement.Click -= this._btnCancel_Click;
					this._filterButtons.Dispose();
				}

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
