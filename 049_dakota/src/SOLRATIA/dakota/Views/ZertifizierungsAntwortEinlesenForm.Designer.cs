namespace SOLRATIA.dakota.DakotaGui.Views
{
  partial class ZertifizierungsAntwortEinlesenForm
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

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.lblInfo1 = new C1.Win.C1SuperTooltip.C1SuperLabel();
      this.cmdProxy = new System.Windows.Forms.Button();
      this.lblAuftragsNummer = new System.Windows.Forms.Label();
      this.txtAuftragsNummer = new System.Windows.Forms.TextBox();
      this.lblInfo2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
      this.lblHinweisAuftragsverfolgung = new C1.Win.C1SuperTooltip.C1SuperLabel();
      this.txtDatei = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.cmdEinlesen = new System.Windows.Forms.Button();
      this.cmdAbholen = new System.Windows.Forms.Button();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // lblInfo1
      // 
      this.lblInfo1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.lblInfo1.BackColor = System.Drawing.Color.Transparent;
      this.lblInfo1.Images.Add(new C1.Win.C1SuperTooltip.ImageEntry("herunterLadenKlein.png", (global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.herunterLadenKlein)));
      this.lblInfo1.Location = new System.Drawing.Point(10, 10);
      this.lblInfo1.Name = "lblInfo1";
      this.lblInfo1.Size = new System.Drawing.Size(625, 81);
      this.lblInfo1.TabIndex = 0;
      this.lblInfo1.Text = string.Empty;
      this.lblInfo1.UseMnemonic = true;
      // 
      // cmdProxy
      // 
      this.cmdProxy.Location = new System.Drawing.Point(337, 100);
      this.cmdProxy.Name = "cmdProxy";
      this.cmdProxy.Size = new System.Drawing.Size(110, 26);
      this.cmdProxy.TabIndex = 4;
      this.cmdProxy.Text = "Pro&xy einstellen...";
      this.cmdProxy.UseVisualStyleBackColor = true;
      // 
      // lblAuftragsNummer
      // 
      this.lblAuftragsNummer.AutoSize = true;
      this.lblAuftragsNummer.Location = new System.Drawing.Point(20, 107);
      this.lblAuftragsNummer.Name = "lblAuftragsNummer";
      this.lblAuftragsNummer.Size = new System.Drawing.Size(86, 13);
      this.lblAuftragsNummer.TabIndex = 1;
      this.lblAuftragsNummer.Text = "Auftragsnummer:";
      // 
      // txtAuftragsNummer
      // 
      this.txtAuftragsNummer.Location = new System.Drawing.Point(116, 103);
      this.txtAuftragsNummer.Name = "txtAuftragsNummer";
      this.txtAuftragsNummer.ReadOnly = true;
      this.txtAuftragsNummer.Size = new System.Drawing.Size(89, 20);
      this.txtAuftragsNummer.TabIndex = 2;
      // 
      // lblInfo2
      // 
      this.lblInfo2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.lblInfo2.BackColor = System.Drawing.Color.Transparent;
      this.lblInfo2.Images.Add(new C1.Win.C1SuperTooltip.ImageEntry("dateiOeffnenKlein.png", (global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.dateiOeffnenKlein)));
      this.lblInfo2.Location = new System.Drawing.Point(10, 150);
      this.lblInfo2.Name = "lblInfo2";
      this.lblInfo2.Size = new System.Drawing.Size(625, 81);
      this.lblInfo2.TabIndex = 6;
      this.lblInfo2.Text = string.Empty;
      this.lblInfo2.UseMnemonic = true;
      // 
      // lblHinweisAuftragsverfolgung
      // 
      this.lblHinweisAuftragsverfolgung.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.lblHinweisAuftragsverfolgung.BackColor = System.Drawing.Color.Transparent;
      this.lblHinweisAuftragsverfolgung.Location = new System.Drawing.Point(10, 274);
      this.lblHinweisAuftragsverfolgung.Name = "lblHinweisAuftragsverfolgung";
      this.lblHinweisAuftragsverfolgung.Size = new System.Drawing.Size(625, 57);
      this.lblHinweisAuftragsverfolgung.TabIndex = 10;
      this.lblHinweisAuftragsverfolgung.Text = string.Empty;
      this.lblHinweisAuftragsverfolgung.UseMnemonic = true;
      this.lblHinweisAuftragsverfolgung.LinkClicked += new C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventHandler(this.c1SuperLabel2_LinkClicked);
      // 
      // txtDatei
      // 
      this.txtDatei.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.txtDatei.Location = new System.Drawing.Point(56, 240);
      this.txtDatei.Name = "txtDatei";
      this.txtDatei.Size = new System.Drawing.Size(454, 20);
      this.txtDatei.TabIndex = 8;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(15, 244);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(35, 13);
      this.label1.TabIndex = 7;
      this.label1.Text = "&Datei:";
      // 
      // openFileDialog
      // 
      this.openFileDialog.FileName = "openFileDialog1";
      this.openFileDialog.ShowReadOnly = true;
      // 
      // cmdEinlesen
      // 
      this.cmdEinlesen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdEinlesen.Image = (global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.dateiOeffnenKlein);
      this.cmdEinlesen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.cmdEinlesen.ImageKey = "(Keine)";
      this.cmdEinlesen.Location = new System.Drawing.Point(520, 237);
      this.cmdEinlesen.Name = "cmdEinlesen";
      this.cmdEinlesen.Size = new System.Drawing.Size(110, 26);
      this.cmdEinlesen.TabIndex = 9;
      this.cmdEinlesen.Text = "Aus&wählen";
      this.toolTip1.SetToolTip(this.cmdEinlesen, "Die Zertifizierungsantwort auswählen.");
      this.cmdEinlesen.UseVisualStyleBackColor = true;
      // 
      // cmdAbholen
      // 
      this.cmdAbholen.Image = (global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.herunterLadenKlein);
      this.cmdAbholen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.cmdAbholen.ImageKey = "(Keine)";
      this.cmdAbholen.Location = new System.Drawing.Point(218, 100);
      this.cmdAbholen.Name = "cmdAbholen";
      this.cmdAbholen.Size = new System.Drawing.Size(110, 26);
      this.cmdAbholen.TabIndex = 3;
      this.cmdAbholen.Text = "Ab&holen";
      this.toolTip1.SetToolTip(this.cmdAbholen, "Die Zertifizierungsantwort vom SOLRATIA Trust Center herunterladen und einlesen.");
      this.cmdAbholen.UseVisualStyleBackColor = true;
      // 
      // ZertifizierungsAntwortEinlesenForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.ClientSize = new System.Drawing.Size(640, 373);
      this.Controls.Add(this.txtDatei);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.lblHinweisAuftragsverfolgung);
      this.Controls.Add(this.cmdEinlesen);
      this.Controls.Add(this.lblInfo2);
      this.Controls.Add(this.txtAuftragsNummer);
      this.Controls.Add(this.lblAuftragsNummer);
      this.Controls.Add(this.cmdAbholen);
      this.Controls.Add(this.cmdProxy);
      this.Controls.Add(this.lblInfo1);
      this.Name = "ZertifizierungsAntwortEinlesenForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "ZertifizierungsAntwortEinlesenForm";
      this.Load += new System.EventHandler(this.ZertifizierungsAntwortEinlesenForm_Load);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ZertifizierungsAntwortEinlesenForm_HelpRequested);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo1;
    public System.Windows.Forms.Button cmdProxy;
    public System.Windows.Forms.Button cmdAbholen;
    private System.Windows.Forms.Label lblAuftragsNummer;
    public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo2;
    public System.Windows.Forms.Button cmdEinlesen;
    public C1.Win.C1SuperTooltip.C1SuperLabel lblHinweisAuftragsverfolgung;
    private System.Windows.Forms.Label label1;
    public System.Windows.Forms.TextBox txtAuftragsNummer;
    public System.Windows.Forms.TextBox txtDatei;
    public System.Windows.Forms.OpenFileDialog openFileDialog;
    private System.Windows.Forms.ToolTip toolTip1;
  }
}
