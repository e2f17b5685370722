namespace Solratia.dakota.Views
{
  partial class ZertifizierungsAntwortForm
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
      this.cmdAbbrechen = new System.Windows.Forms.Button();
      this.cmdZurueck = new System.Windows.Forms.Button();
      this.cmdWeiter = new System.Windows.Forms.Button();
      this.panelMain = new System.Windows.Forms.Panel();
      this.SuspendLayout();
      // 
      // cmdAbbrechen
      // 
      this.cmdAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdAbbrechen.Location = new System.Drawing.Point(3, 376);
      this.cmdAbbrechen.Name = "cmdAbbrechen";
      this.cmdAbbrechen.Size = new System.Drawing.Size(85, 26);
      this.cmdAbbrechen.TabIndex = 6;
      this.cmdAbbrechen.Text = "&Abbrechen";
      this.cmdAbbrechen.UseVisualStyleBackColor = true;
      // 
      // cmdZurueck
      // 
      this.cmdZurueck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdZurueck.Location = new System.Drawing.Point(526, 376);
      this.cmdZurueck.Name = "cmdZurueck";
      this.cmdZurueck.Size = new System.Drawing.Size(85, 26);
      this.cmdZurueck.TabIndex = 7;
      this.cmdZurueck.Text = "&Zurück";
      this.cmdZurueck.UseVisualStyleBackColor = true;
      this.cmdZurueck.Visible = false;
      this.cmdZurueck.Click += new System.EventHandler(this.cmdZurueck_Click);
      // 
      // cmdWeiter
      // 
      this.cmdWeiter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdWeiter.Location = new System.Drawing.Point(617, 376);
      this.cmdWeiter.Name = "cmdWeiter";
      this.cmdWeiter.Size = new System.Drawing.Size(85, 26);
      this.cmdWeiter.TabIndex = 5;
      this.cmdWeiter.Text = "&Weiter";
      this.cmdWeiter.UseVisualStyleBackColor = true;
      this.cmdWeiter.Click += new System.EventHandler(this.cmdWeiter_Click);
      // 
      // panelMain
      // 
      this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.panelMain.BackColor = System.Drawing.Color.White;
      this.panelMain.Location = new System.Drawing.Point(3, 3);
      this.panelMain.Name = "panelMain";
      this.panelMain.Size = new System.Drawing.Size(699, 367);
      this.panelMain.TabIndex = 4;
      // 
      // ZertifizierungsAntwortForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.ClientSize = new System.Drawing.Size(705, 410);
      this.Controls.Add(this.cmdAbbrechen);
      this.Controls.Add(this.cmdZurueck);
      this.Controls.Add(this.cmdWeiter);
      this.Controls.Add(this.panelMain);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ZertifizierungsAntwortForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "ZertifizierungsAntwortForm";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ZertifizierungsAntwortForm_FormClosing);
      this.Shown += new System.EventHandler(this.ZertifizierungsAntwortForm_Shown);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.Button cmdAbbrechen;
    public System.Windows.Forms.Button cmdZurueck;
    public System.Windows.Forms.Button cmdWeiter;
    public System.Windows.Forms.Panel panelMain;
  }
}
