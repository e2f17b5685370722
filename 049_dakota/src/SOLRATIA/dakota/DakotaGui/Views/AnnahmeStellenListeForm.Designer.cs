namespace SOLRATIA.dakota.DakotaGui.Views
{
	partial class AnnahmeStellenListeForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			listAnnahmeStellen = new ListView();
			contextMenu = new ContextMenuStrip(components);
			ShowItem = new ToolStripMenuItem();
			DeleteItem = new ToolStripMenuItem();
			contextMenu.SuspendLayout();
			SuspendLayout();
			// 
			// listAnnahmeStellen
			// 
			listAnnahmeStellen.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			listAnnahmeStellen.FullRowSelect = true;
			listAnnahmeStellen.HideSelection = false;
			listAnnahmeStellen.Location = new System.Drawing.Point(3, 3);
			listAnnahmeStellen.MultiSelect = false;
			listAnnahmeStellen.Name = "listAnnahmeStellen";
			listAnnahmeStellen.Size = new System.Drawing.Size(497, 235);
			listAnnahmeStellen.TabIndex = 0;
			listAnnahmeStellen.UseCompatibleStateImageBehavior = false;
			listAnnahmeStellen.View = View.Details;
			listAnnahmeStellen.ColumnClick += listAnnahmeStellen_ColumnClick;
			listAnnahmeStellen.KeyDown += listAnnahmeStellen_KeyDown;
			listAnnahmeStellen.MouseClick += listAnnahmeStellen_MouseClick;
			listAnnahmeStellen.MouseDoubleClick += listAnnahmeStellen_MouseDoubleClick;
			// 
			// contextMenuStrip1
			// 
			contextMenu.Items.AddRange(new ToolStripItem[] { ShowItem, DeleteItem });
			contextMenu.Name = "contextMenuStrip1";
			contextMenu.Size = new System.Drawing.Size(181, 70);
			contextMenu.Opening += contextMenu_Opening;
			// 
			// ShowItem
			// 
			ShowItem.Image = Core.Properties.Resources.eigenschaften;
			ShowItem.Name = "ShowItem";
			ShowItem.Size = new System.Drawing.Size(180, 22);
			ShowItem.Text = "Details anzeigen";
			ShowItem.ToolTipText = "Ausgewählten Eintrag anzeigen.";
			ShowItem.Click += ShowItem_Click;
			// 
			// DeleteItem
			// 
			DeleteItem.Image = Core.Properties.Resources.loeschenKlein;
			DeleteItem.Name = "DeleteItem";
			DeleteItem.Size = new System.Drawing.Size(180, 22);
			DeleteItem.Text = "Löschen";
			DeleteItem.ToolTipText = "Ausgewählte Einträge löschen.";
			DeleteItem.Visible = false;
			DeleteItem.Click += DeleteItem_Click;
			// 
			// AnnahmestellenListeForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(501, 242);
			Controls.Add(listAnnahmeStellen);
			Name = "AnnahmeStellenListeForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "AnnahmeStellenListeForm";
			Shown += AnnahmeStellenListeForm_Shown;
			ResizeEnd += AnnahmeStellenListeForm_ResizeEnd;
			HelpRequested += AnnahmeStellenListeForm_HelpRequested;
			contextMenu.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion
		public System.Windows.Forms.ListView listAnnahmeStellen;
		internal System.Windows.Forms.ContextMenuStrip contextMenu;
		private System.Windows.Forms.ToolStripMenuItem ShowItem;
		internal System.Windows.Forms.ToolStripMenuItem DeleteItem;
	}
}
