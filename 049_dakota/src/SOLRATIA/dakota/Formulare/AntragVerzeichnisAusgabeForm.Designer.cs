namespace SOLRATIA.dakota.DakotaGui.Views
{
  partial class AntragVerzeichnisAusgabeForm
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
      this.label3 = new System.Windows.Forms.Label();
      this.txtVerzeichnis = new System.Windows.Forms.TextBox();
      this.cmdVerzeichnis = new System.Windows.Forms.Button();
      this.lblHinweis = new System.Windows.Forms.Label();
      this.c1SuperLabel2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.lblHinweisAg = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(10, 114);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(105, 13);
      this.label3.TabIndex = 1;
      this.label3.Text = "Ausgabeverzeichnis:";
      // 
      // txtVerzeichnis
      // 
      this.txtVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.txtVerzeichnis.Location = new System.Drawing.Point(121, 110);
      this.txtVerzeichnis.Name = "txtVerzeichnis";
      this.txtVerzeichnis.Size = new System.Drawing.Size(423, 20);
      this.txtVerzeichnis.TabIndex = 2;
      // 
      // cmdVerzeichnis
      // 
      this.cmdVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdVerzeichnis.Image = global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.dateiOeffnenKlein;
      this.cmdVerzeichnis.Location = new System.Drawing.Point(557, 107);
      this.cmdVerzeichnis.Name = "cmdVerzeichnis";
      this.cmdVerzeichnis.Size = new System.Drawing.Size(26, 26);
      this.cmdVerzeichnis.TabIndex = 3;
      this.toolTip1.SetToolTip(this.cmdVerzeichnis, "Ein Verzeichnis auswählen.");
      this.cmdVerzeichnis.UseVisualStyleBackColor = true;
      this.cmdVerzeichnis.Click += new System.EventHandler(this.cmdVerzeichnis_Click);
      // 
      // lblHinweis
      // 
      this.lblHinweis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblHinweis.Location = new System.Drawing.Point(10, 192);
      this.lblHinweis.Name = "lblHinweis";
      this.lblHinweis.Size = new System.Drawing.Size(573, 51);
      this.lblHinweis.TabIndex = 4;
      this.lblHinweis.Text = "Sie finden nach jedem Verarbeitungsvorgang im entsprechenden Unterordner der jeweiligen Krankenkasse eine Textdatei, die beschreibt, wie Sie die erstellten Dateien versenden können.";
      // 
      // c1SuperLabel2
      // 
      this.c1SuperLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
      this.c1SuperLabel2.Images.Add(new C1.Win.C1SuperTooltip.ImageEntry("dateiOeffnenKlein.png", global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.dateiOeffnenKlein));
      this.c1SuperLabel2.Location = new System.Drawing.Point(10, 10);
      this.c1SuperLabel2.Name = "c1SuperLabel2";
      this.c1SuperLabel2.Size = new System.Drawing.Size(568, 87);
      this.c1SuperLabel2.TabIndex = 0;
      this.c1SuperLabel2.Text = string.Empty;
      this.c1SuperLabel2.UseMnemonic = true;
      // 
      // lblHinweisAg
      // 
      this.lblHinweisAg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblHinweisAg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblHinweisAg.Location = new System.Drawing.Point(10, 144);
      this.lblHinweisAg.Name = "lblHinweisAg";
      this.lblHinweisAg.Size = new System.Drawing.Size(573, 36);
      this.lblHinweisAg.TabIndex = 5;
      this.lblHinweisAg.Text = "Die Versandart Verzeichnisausgabe kann im Arbeitgeberverfahren nicht für den Versand von Echtdaten an die Annahmestellen der Krankenkassen und DRV genutzt werden.";
      // 
      // AntragVerzeichnisAusgabeForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(602, 252);
      this.Controls.Add(this.lblHinweisAg);
      this.Controls.Add(this.c1SuperLabel2);
      this.Controls.Add(this.lblHinweis);
      this.Controls.Add(this.cmdVerzeichnis);
      this.Controls.Add(this.txtVerzeichnis);
      this.Controls.Add(this.label3);
      this.Name = "AntragVerzeichnisAusgabeForm";
      this.Text = "VerzeichnisAusgabeForm";
      this.Shown += new System.EventHandler(this.AntragVerzeichnisAusgabeForm_Shown);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AntragVerzeichnisAusgabeForm_HelpRequested);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Button cmdVerzeichnis;
    public System.Windows.Forms.Label lblHinweis;
    public System.Windows.Forms.TextBox txtVerzeichnis;
    private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel2;
    private System.Windows.Forms.ToolTip toolTip1;
    public System.Windows.Forms.Label lblHinweisAg;
  }
}
