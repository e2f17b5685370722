namespace SOLRATIA.dakota.Formulare
{
  partial class VersicherungsNummernListeForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.listVersicherungsNummern = new System.Windows.Forms.ListView();
      this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.listeDruckenToolStrip = new System.Windows.Forms.ToolStripMenuItem();
      this.eintragDruckenToolStrip = new System.Windows.Forms.ToolStripMenuItem();
      this.detailsAnzeigenToolStrip = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenu.SuspendLayout();
      this.SuspendLayout();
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
            this.detailsAnzeigenToolStrip});
      this.contextMenu.Name = "contextMenuStrip1";
      this.contextMenu.Size = new System.Drawing.Size(160, 70);
      // 
      // listeDruckenToolStrip
      // 
      this.listeDruckenToolStrip.Image = global::SOLRATIA.dakota.Properties.Resources.listeDrucken;
      this.listeDruckenToolStrip.Name = "listeDruckenToolStrip";
      this.listeDruckenToolStrip.Size = new System.Drawing.Size(159, 22);
      this.listeDruckenToolStrip.Text = "&Liste drucken";
      // 
      // eintragDruckenToolStrip
      // 
      this.eintragDruckenToolStrip.Image = global::SOLRATIA.dakota.Properties.Resources.listeDrucken;
      this.eintragDruckenToolStrip.Name = "eintragDruckenToolStrip";
      this.eintragDruckenToolStrip.Size = new System.Drawing.Size(159, 22);
      this.eintragDruckenToolStrip.Text = "&Eintrag drucken";
      // 
      // detailsAnzeigenToolStrip
      // 
      this.detailsAnzeigenToolStrip.Image = global::SOLRATIA.dakota.Properties.Resources.eigenschaftenKlein;
      this.detailsAnzeigenToolStrip.Name = "detailsAnzeigenToolStrip";
      this.detailsAnzeigenToolStrip.Size = new System.Drawing.Size(159, 22);
      this.detailsAnzeigenToolStrip.Text = "D&etails anzeigen";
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
      this.contextMenu.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    public System.Windows.Forms.ListView listVersicherungsNummern;
    private System.Windows.Forms.ContextMenuStrip contextMenu;
    public System.Windows.Forms.ToolStripMenuItem detailsAnzeigenToolStrip;
    public System.Windows.Forms.ToolStripMenuItem listeDruckenToolStrip;
    public System.Windows.Forms.ToolStripMenuItem eintragDruckenToolStrip;
  }
}
