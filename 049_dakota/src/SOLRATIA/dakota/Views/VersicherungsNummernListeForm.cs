/*
 * Shows a details-view list of returned insurance numbers with column sorting, a right-click
 * context menu and help topic 1135. Column clicks drive a ListViewSorter that must already be
 * assigned as the list's ListViewItemSorter. The last sort column and direction are copied into
 * SortColumn and SortOrder. ResizeColumnHeaders fits the columns to their content and runs again
 * whenever the user finishes resizing the window.
 */
using C1.Win.C1FlexGrid;
using Solratia.dakota.Misc;
using Solratia.dakota.Properties;

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Solratia.dakota.Views {
	public class VersicherungsNummernListeForm : System.Windows.Forms.Form {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.ListView listVersicherungsNummern;
		private System.Windows.Forms.ContextMenuStrip contextMenu;
		public System.Windows.Forms.ToolStripMenuItem detailsAnzeigenToolStrip;
		public System.Windows.Forms.ToolStripMenuItem listeDruckenToolStrip;
		public System.Windows.Forms.ToolStripMenuItem eintragDruckenToolStrip;
		public System.Windows.Forms.ToolStripMenuItem entryDeleteToolStrip;
		/// <summary>
		/// These hold the direction and column of the most recent header-click sort; they are
		/// written only in listVersicherungsNummern_ColumnClick.
		/// </summary>
		public SortOrder SortOrder { get; set; }
		public int SortColumn { get; set; }

		#region Konstruktor
		public VersicherungsNummernListeForm() {
			Formular.SystemZeichenSatzSetzen(this);

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Ikone setzen
			Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.SOLRATIA_AG
				? Resources.solratia_ag_icon
				: Resources.solratia_le_icon;

		}
		#endregion Konstruktor
		#region IDisposable
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion IDisposable

		/// <summary>
		/// Every column except the last is sized to its content, then the last gets width -2, which
		/// makes the ListView stretch it over the remaining width. At least one column must exist,
		/// since the last index is Count - 1.
		/// </summary>
		public void ResizeColumnHeaders() {
			for (int i = 0; i < listVersicherungsNummern.Columns.Count - 1; i++) {
				listVersicherungsNummern.AutoResizeColumn  (i, ColumnHeaderAutoResizeStyle.ColumnContent);
			}
			listVersicherungsNummern.Columns[listVersicherungsNummern.Columns.Count - 1].Width = -2;
		}

		private void VersicherungsNummernListeForm_ResizeEnd(object sender, System.EventArgs e) {
			ResizeColumnHeaders();
		}

		private void VersicherungsNummernListeForm_Shown(object sender, System.EventArgs e) {
			listVersicherungsNummern.Focus();
			listVersicherungsNummern.Select();
			// Selecting item 0 gives keyboard navigation a starting point; the Count check keeps
			// an empty list from throwing.
			if (listVersicherungsNummern.Items.Count > 0) {
				listVersicherungsNummern.Items[0].Selected = true;
			}
		}

		private void listVersicherungsNummern_ColumnClick(object sender, ColumnClickEventArgs e) {
			ListViewSorter sorter = (ListViewSorter)listVersicherungsNummern.ListViewItemSorter;
			sorter.ColumnToSort = e.Column;
			// The direction flips on every click, even when the column changes. For example,
			// ascending on column 0 followed by a click on column 2 sorts column 2 descending.
			sorter.OrderOfSort = sorter.OrderOfSort == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
			// The wait cursor covers the synchronous Sort call and is reset afterwards.
			Cursor = Cursors.WaitCursor;
			listVersicherungsNummern.Sort();
			Cursor = Cursors.Default;
			SortOrder = sorter.OrderOfSort;
			SortColumn = e.Column;
		}

		private void listVersicherungsNummern_MouseClick(object sender, MouseEventArgs e) {
			if (e.Button != MouseButtons.Right) return;

			// Check if item was right-clicked
			if (listVersicherungsNummern.FocusedItem.Bounds.Contains(e.Location) == true) {
				contextMenu.Show(Cursor.Position);
			}
		}

		private void VersicherungsNummernListeForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent) {
			Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1135);
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			listVersicherungsNummern = new System.Windows.Forms.ListView();
			contextMenu = new System.Windows.Forms.ContextMenuStrip(components);
			listeDruckenToolStrip = new System.Windows.Forms.ToolStripMenuItem();
			eintragDruckenToolStrip = new System.Windows.Forms.ToolStripMenuItem();
			detailsAnzeigenToolStrip = new System.Windows.Forms.ToolStripMenuItem();
			entryDeleteToolStrip = new System.Windows.Forms.ToolStripMenuItem();
			contextMenu.SuspendLayout();
			SuspendLayout();
			// 
			// listVersicherungsNummern
			// 
			this.listVersicherungsNummern.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listVersicherungsNummern.FullRowSelect = true;
			this.listVersicherungsNummern.HideSelection = false;
			this.listVersicherungsNummern.Location = new System.Drawing.Point(0, 0);
			this.listVersicherungsNummern.MultiSelect = false;
			this.listVersicherungsNummern.Name = "listVersicherungsNummern";
			this.listVersicherungsNummern.Size = new System.Drawing.Size(439, 189);
			this.listVersicherungsNummern.TabIndex = 0;
			this.listVersicherungsNummern.UseCompatibleStateImageBehavior = false;
			this.listVersicherungsNummern.View = System.Windows.Forms.View.Details;
			this.listVersicherungsNummern.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listVersicherungsNummern_ColumnClick);
			this.listVersicherungsNummern.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listVersicherungsNummern_MouseClick);
			// 
			// contextMenu
			// 
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.listeDruckenToolStrip,
            this.eintragDruckenToolStrip,
            this.detailsAnzeigenToolStrip,
            this.entryDeleteToolStrip});
			this.contextMenu.Name = "contextMenuStrip1";
			this.contextMenu.Size = new System.Drawing.Size(181, 114);
			// 
			// listeDruckenToolStrip
			// 
			this.listeDruckenToolStrip.Image = global::Solratia.dakota.Properties.Resources.listeDrucken;
			this.listeDruckenToolStrip.Name = "listeDruckenToolStrip";
			this.listeDruckenToolStrip.Size = new System.Drawing.Size(180, 22);
			this.listeDruckenToolStrip.Text = "&Liste drucken";
			// 
			// eintragDruckenToolStrip
			// 
			this.eintragDruckenToolStrip.Image = global::Solratia.dakota.Properties.Resources.listeDrucken;
			this.eintragDruckenToolStrip.Name = "eintragDruckenToolStrip";
			this.eintragDruckenToolStrip.Size = new System.Drawing.Size(180, 22);
			this.eintragDruckenToolStrip.Text = "&Eintrag drucken";
			// 
			// detailsAnzeigenToolStrip
			// 
			this.detailsAnzeigenToolStrip.Image = global::Solratia.dakota.Properties.Resources.eigenschaftenKlein;
			this.detailsAnzeigenToolStrip.Name = "detailsAnzeigenToolStrip";
			this.detailsAnzeigenToolStrip.Size = new System.Drawing.Size(180, 22);
			this.detailsAnzeigenToolStrip.Text = "D&etails anzeigen";
			// 
			// entryDeleteToolStrip
			// 
			this.entryDeleteToolStrip.Image = global::Solratia.dakota.Properties.Resources.loeschenKlein;
			this.entryDeleteToolStrip.Name = "eintragLöschenToolStripMenuItem";
			this.entryDeleteToolStrip.Size = new System.Drawing.Size(180, 22);
			this.entryDeleteToolStrip.Text = "Eintrag l&öschen";
			// 
			// VersicherungsNummernListeForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(438, 189);
			this.Controls.Add(this.listVersicherungsNummern);
			this.Name = "VersicherungsNummernListeForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Rückgemeldete  Versicherungsnummern";
			this.Shown += new System.EventHandler(this.VersicherungsNummernListeForm_Shown);
			this.ResizeEnd += new System.EventHandler(this.VersicherungsNummernListeForm_ResizeEnd);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.VersicherungsNummernListeForm_HelpRequested);
			contextMenu.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion
	}
}
