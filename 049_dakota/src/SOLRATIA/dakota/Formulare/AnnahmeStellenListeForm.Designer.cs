namespace SOLRATIA.dakota.Formulare
{
  partial class AnnahmeStellenListeForm
  {
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.listAnnahmeStellen = new System.Windows.Forms.ListView();
      this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // listAnnahmeStellen
      // 
      this.listAnnahmeStellen.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.listAnnahmeStellen.FullRowSelect = true;
      this.listAnnahmeStellen.HideSelection = false;
      this.listAnnahmeStellen.Location = new System.Drawing.Point(3, 3);
      this.listAnnahmeStellen.MultiSelect = false;
      this.listAnnahmeStellen.Name = "listAnnahmeStellen";
      this.listAnnahmeStellen.Size = new System.Drawing.Size(497, 235);
      this.listAnnahmeStellen.TabIndex = 0;
      this.listAnnahmeStellen.UseCompatibleStateImageBehavior = false;
      this.listAnnahmeStellen.View = System.Windows.Forms.View.Details;
      this.listAnnahmeStellen.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listAnnahmeStellen_ColumnClick);
      this.listAnnahmeStellen.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listAnnahmeStellen_KeyDown);
      this.listAnnahmeStellen.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listAnnahmeStellen_MouseClick);
      this.listAnnahmeStellen.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listAnnahmeStellen_MouseDoubleClick);
      // 
      // contextMenuStrip1
      // 
      this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.Size = new System.Drawing.Size(160, 26);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Image = global::SOLRATIA.dakota.Properties.Resources.eigenschaften;
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new System.Drawing.Size(159, 22);
      this.toolStripMenuItem1.Text = "Details anzeigen";
      this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
      // 
      // AnnahmeStellenListeForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(501, 242);
      this.Controls.Add(this.listAnnahmeStellen);
      this.Name = "AnnahmeStellenListeForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "AnnahmeStellenListeForm";
      this.Shown += new System.EventHandler(this.AnnahmeStellenListeForm_Shown);
      this.ResizeEnd += new System.EventHandler(this.AnnahmeStellenListeForm_ResizeEnd);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AnnahmeStellenListeForm_HelpRequested);
      this.contextMenuStrip1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    public System.Windows.Forms.ListView listAnnahmeStellen;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
  }
}
