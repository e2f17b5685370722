namespace SOLRATIA.dakota.Formulare
{
  partial class AnnahmeStellenEinlesenForm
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnnahmeStellenEinlesenForm));
      this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
      this.cmdDatei = new System.Windows.Forms.Button();
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.cmdProxy = new System.Windows.Forms.Button();
      this.cmdInternet = new C1.Win.C1Input.C1Button();
      this.lblInfo2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
      this.txtDatei = new System.Windows.Forms.TextBox();
      this.lblDatei = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.cmdInternet)).BeginInit();
      this.SuspendLayout();
      // 
      // lblInfo
      // 
      this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblInfo.BackColor = System.Drawing.Color.Transparent;
      this.lblInfo.Images.Add(new C1.Win.C1SuperTooltip.ImageEntry("dateiOeffnenKlein.png", global::SOLRATIA.dakota.Properties.Resources.dateiOeffnenKlein));
      this.lblInfo.Location = new System.Drawing.Point(10, 10);
      this.lblInfo.Name = "lblInfo";
      this.lblInfo.Size = new System.Drawing.Size(537, 109);
      this.lblInfo.TabIndex = 0;
      this.lblInfo.Text = resources.GetString("lblInfo.Text");
      this.lblInfo.UseMnemonic = true;
      this.lblInfo.LinkClicked += new C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventHandler(this.c1SuperLabel2_LinkClicked);
      // 
      // cmdDatei
      // 
      this.cmdDatei.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdDatei.Image = global::SOLRATIA.dakota.Properties.Resources.dateiOeffnenKlein;
      this.cmdDatei.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.cmdDatei.Location = new System.Drawing.Point(415, 122);
      this.cmdDatei.Name = "cmdDatei";
      this.cmdDatei.Size = new System.Drawing.Size(110, 26);
      this.cmdDatei.TabIndex = 3;
      this.cmdDatei.Text = "Einlesen...";
      this.toolTip1.SetToolTip(this.cmdDatei, "Die Annahmestellendatei auswählen und einlesen.");
      this.cmdDatei.UseVisualStyleBackColor = true;
      // 
      // openFileDialog
      // 
      this.openFileDialog.FileName = "openFileDialog1";
      this.openFileDialog.ShowReadOnly = true;
      // 
      // cmdProxy
      // 
      this.cmdProxy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdProxy.Location = new System.Drawing.Point(415, 197);
      this.cmdProxy.Name = "cmdProxy";
      this.cmdProxy.Size = new System.Drawing.Size(110, 26);
      this.cmdProxy.TabIndex = 6;
      this.cmdProxy.Text = "Pro&xy einstellen...";
      this.toolTip1.SetToolTip(this.cmdProxy, "Proxy einstellen.");
      this.cmdProxy.UseVisualStyleBackColor = true;
      this.cmdProxy.Visible = false;
      // 
      // cmdInternet
      // 
      this.cmdInternet.Image = global::SOLRATIA.dakota.Properties.Resources.herunterLadenKlein;
      this.cmdInternet.Location = new System.Drawing.Point(27, 197);
      this.cmdInternet.Name = "cmdInternet";
      this.cmdInternet.Size = new System.Drawing.Size(244, 26);
      this.cmdInternet.TabIndex = 5;
      this.cmdInternet.Text = "über den &Stammdaten-Server herunterladen";
      this.cmdInternet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.toolTip1.SetToolTip(this.cmdInternet, "Stammdaten über den Stammdaten-Server herunterladen und aktualisieren.");
      this.cmdInternet.UseVisualStyleBackColor = true;
      this.cmdInternet.Visible = false;
      // 
      // lblInfo2
      // 
      this.lblInfo2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblInfo2.BackColor = System.Drawing.Color.Transparent;
      this.lblInfo2.Images.Add(new C1.Win.C1SuperTooltip.ImageEntry("herunterLadenKlein.png", global::SOLRATIA.dakota.Properties.Resources.herunterLadenKlein));
      this.lblInfo2.Location = new System.Drawing.Point(10, 152);
      this.lblInfo2.Name = "lblInfo2";
      this.lblInfo2.Size = new System.Drawing.Size(537, 39);
      this.lblInfo2.TabIndex = 4;
      this.lblInfo2.Text = "<b>oder</b> wählen Sie \"<img src='res://herunterLadenKlein.png'> <b> über den Stammdatenupdate-Server herunterladen\"</b> aus, um die Datei über den Stammdaten-Server herunterzuladen!";
      this.lblInfo2.UseMnemonic = true;
      this.lblInfo2.Visible = false;
      // 
      // txtDatei
      // 
      this.txtDatei.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.txtDatei.Location = new System.Drawing.Point(48, 125);
      this.txtDatei.Name = "txtDatei";
      this.txtDatei.Size = new System.Drawing.Size(362, 20);
      this.txtDatei.TabIndex = 2;
      // 
      // lblDatei
      // 
      this.lblDatei.AutoSize = true;
      this.lblDatei.Location = new System.Drawing.Point(11, 128);
      this.lblDatei.Name = "lblDatei";
      this.lblDatei.Size = new System.Drawing.Size(35, 13);
      this.lblDatei.TabIndex = 1;
      this.lblDatei.Text = "Datei:";
      // 
      // AnnahmeStellenEinlesenForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(557, 231);
      this.Controls.Add(this.txtDatei);
      this.Controls.Add(this.lblDatei);
      this.Controls.Add(this.lblInfo2);
      this.Controls.Add(this.cmdProxy);
      this.Controls.Add(this.cmdInternet);
      this.Controls.Add(this.cmdDatei);
      this.Controls.Add(this.lblInfo);
      this.Name = "AnnahmeStellenEinlesenForm";
      this.Text = "AnnahmeStellenEinlesenForm";
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AnnahmeStellenEinlesenForm_HelpRequested);
      ((System.ComponentModel.ISupportInitialize)(this.cmdInternet)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
    public System.Windows.Forms.Button cmdDatei;
    public System.Windows.Forms.OpenFileDialog openFileDialog;
    private System.Windows.Forms.ToolTip toolTip1;
    public System.Windows.Forms.Button cmdProxy;
    public C1.Win.C1Input.C1Button cmdInternet;
    public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo2;
    public System.Windows.Forms.TextBox txtDatei;
    public System.Windows.Forms.Label lblDatei;
  }
}
