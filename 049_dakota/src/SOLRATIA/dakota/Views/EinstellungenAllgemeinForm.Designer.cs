namespace Solratia.dakota.Views
{
  using System.Windows.Forms;

  using C1.Win.C1SuperTooltip;

  partial class EinstellungenAllgemeinForm
  {
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Bereinigen aller verwendeten Ressourcen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.chkEmailStandardProgramm = new CheckBox();
      this.chkVerzeichnisAusgabe = new CheckBox();
      this.udTage = new NumericUpDown();
      this.label11 = new Label();
      this.lblTage2 = new Label();
      this.c1SuperLabel2 = new C1SuperLabel();
      this.c1SuperLabel1 = new C1SuperLabel();
      this.c1SuperLabel3 = new C1SuperLabel();
      this.lblKurzProtokoll1 = new Label();
      this.udKurzprotokollRestAnzahl = new NumericUpDown();
      this.lblKurzProtokoll2 = new Label();
      this.udKurzprotokollMaximaleAnzahl = new NumericUpDown();
      this.lblKurzProtokoll3 = new Label();
      this.chkKurzprotokollBegrenzen = new CheckBox();
      this.cmdImgVerzeichnis = new Button();
      this.txtImgVerzeichnis = new TextBox();
      this.lblImgVerzeichnis = new Label();
      this.lblImgTitel = new C1SuperLabel();
      ((System.ComponentModel.ISupportInitialize)(this.udTage)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.udKurzprotokollRestAnzahl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.udKurzprotokollMaximaleAnzahl)).BeginInit();
      this.SuspendLayout();
      // 
      // chkEmailStandardProgramm
      // 
      this.chkEmailStandardProgramm.AutoSize = true;
      this.chkEmailStandardProgramm.Location = new System.Drawing.Point(14, 39);
      this.chkEmailStandardProgramm.Name = "chkEmailStandardProgramm";
      this.chkEmailStandardProgramm.Size = new System.Drawing.Size(439, 17);
      this.chkEmailStandardProgramm.TabIndex = 1;
      this.chkEmailStandardProgramm.Text = "&Auf Starten von \"Microsoft Outlook\" hinweisen, wenn eine Nachricht übergeben wurde.";
      this.chkEmailStandardProgramm.UseVisualStyleBackColor = true;
      this.chkEmailStandardProgramm.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
      // 
      // chkVerzeichnisAusgabe
      // 
      this.chkVerzeichnisAusgabe.AutoSize = true;
      this.chkVerzeichnisAusgabe.Location = new System.Drawing.Point(14, 104);
      this.chkVerzeichnisAusgabe.Name = "chkVerzeichnisAusgabe";
      this.chkVerzeichnisAusgabe.Size = new System.Drawing.Size(343, 17);
      this.chkVerzeichnisAusgabe.TabIndex = 3;
      this.chkVerzeichnisAusgabe.Text = "An&zeigen der Informationsdatei, wenn eine Nachricht erstellt wurde.";
      this.chkVerzeichnisAusgabe.UseVisualStyleBackColor = true;
      this.chkVerzeichnisAusgabe.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
      // 
      // udTage
      // 
      this.udTage.Location = new System.Drawing.Point(74, 166);
      this.udTage.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
      this.udTage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.udTage.Name = "udTage";
      this.udTage.Size = new System.Drawing.Size(44, 20);
      this.udTage.TabIndex = 6;
      this.udTage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.udTage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.udTage.ValueChanged += new System.EventHandler(this.udTage_ValueChanged);
      // 
      // label11
      // 
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(14, 170);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(54, 13);
      this.label11.TabIndex = 5;
      this.label11.Text = "&Warnung:";
      // 
      // lblTage2
      // 
      this.lblTage2.AutoSize = true;
      this.lblTage2.Location = new System.Drawing.Point(120, 170);
      this.lblTage2.Name = "lblTage2";
      this.lblTage2.Size = new System.Drawing.Size(227, 13);
      this.lblTage2.TabIndex = 7;
      this.lblTage2.Text = "Tage vor dem Ablauf des Zertifikates anzeigen";
      // 
      // c1SuperLabel2
      // 
      this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
      this.c1SuperLabel2.Location = new System.Drawing.Point(10, 10);
      this.c1SuperLabel2.Name = "c1SuperLabel2";
      this.c1SuperLabel2.Size = new System.Drawing.Size(442, 23);
      this.c1SuperLabel2.TabIndex = 0;
      this.c1SuperLabel2.Text = "<b>Einstellungen für  das E-Mail-Standardprogramm</b>";
      this.c1SuperLabel2.UseMnemonic = true;
      // 
      // c1SuperLabel1
      // 
      this.c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
      this.c1SuperLabel1.Location = new System.Drawing.Point(10, 75);
      this.c1SuperLabel1.Name = "c1SuperLabel1";
      this.c1SuperLabel1.Size = new System.Drawing.Size(442, 23);
      this.c1SuperLabel1.TabIndex = 2;
      this.c1SuperLabel1.Text = "<b>Einstellungen für die Verzeichnisausgabe</b>";
      this.c1SuperLabel1.UseMnemonic = true;
      // 
      // c1SuperLabel3
      // 
      this.c1SuperLabel3.BackColor = System.Drawing.Color.Transparent;
      this.c1SuperLabel3.Location = new System.Drawing.Point(10, 137);
      this.c1SuperLabel3.Name = "c1SuperLabel3";
      this.c1SuperLabel3.Size = new System.Drawing.Size(442, 23);
      this.c1SuperLabel3.TabIndex = 4;
      this.c1SuperLabel3.Text = "<b>Sonstige Einstellungen</b>";
      this.c1SuperLabel3.UseMnemonic = true;
      // 
      // lblKurzProtokoll1
      // 
      this.lblKurzProtokoll1.AutoSize = true;
      this.lblKurzProtokoll1.Location = new System.Drawing.Point(33, 229);
      this.lblKurzProtokoll1.Name = "lblKurzProtokoll1";
      this.lblKurzProtokoll1.Size = new System.Drawing.Size(26, 13);
      this.lblKurzProtokoll1.TabIndex = 10;
      this.lblKurzProtokoll1.Text = "Auf ";
      // 
      // udKurzprotokollRestAnzahl
      // 
      this.udKurzprotokollRestAnzahl.Increment = new decimal(new int[] {
            250,
            0,
            0,
            0});
      this.udKurzprotokollRestAnzahl.Location = new System.Drawing.Point(57, 225);
      this.udKurzprotokollRestAnzahl.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
      this.udKurzprotokollRestAnzahl.Minimum = new decimal(new int[] {
            250,
            0,
            0,
            0});
      this.udKurzprotokollRestAnzahl.Name = "udKurzprotokollRestAnzahl";
      this.udKurzprotokollRestAnzahl.Size = new System.Drawing.Size(48, 20);
      this.udKurzprotokollRestAnzahl.TabIndex = 11;
      this.udKurzprotokollRestAnzahl.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.udKurzprotokollRestAnzahl.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
      this.udKurzprotokollRestAnzahl.ValueChanged += new System.EventHandler(this.udKurzprotokollRestAnzahl_ValueChanged);
      // 
      // lblKurzProtokoll2
      // 
      this.lblKurzProtokoll2.AutoSize = true;
      this.lblKurzProtokoll2.Location = new System.Drawing.Point(107, 229);
      this.lblKurzProtokoll2.Name = "lblKurzProtokoll2";
      this.lblKurzProtokoll2.Size = new System.Drawing.Size(189, 13);
      this.lblKurzProtokoll2.TabIndex = 12;
      this.lblKurzProtokoll2.Text = "Einträge kürzen, wenn die Anzahl von ";
      // 
      // udKurzprotokollMaximaleAnzahl
      // 
      this.udKurzprotokollMaximaleAnzahl.Increment = new decimal(new int[] {
            250,
            0,
            0,
            0});
      this.udKurzprotokollMaximaleAnzahl.Location = new System.Drawing.Point(298, 225);
      this.udKurzprotokollMaximaleAnzahl.Maximum = new decimal(new int[] {
            5250,
            0,
            0,
            0});
      this.udKurzprotokollMaximaleAnzahl.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
      this.udKurzprotokollMaximaleAnzahl.Name = "udKurzprotokollMaximaleAnzahl";
      this.udKurzprotokollMaximaleAnzahl.Size = new System.Drawing.Size(48, 20);
      this.udKurzprotokollMaximaleAnzahl.TabIndex = 13;
      this.udKurzprotokollMaximaleAnzahl.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.udKurzprotokollMaximaleAnzahl.Value = new decimal(new int[] {
            750,
            0,
            0,
            0});
      this.udKurzprotokollMaximaleAnzahl.ValueChanged += new System.EventHandler(this.udKurzprotokollMaximaleAnzahl_ValueChanged);
      // 
      // lblKurzProtokoll3
      // 
      this.lblKurzProtokoll3.AutoSize = true;
      this.lblKurzProtokoll3.Location = new System.Drawing.Point(352, 229);
      this.lblKurzProtokoll3.Name = "lblKurzProtokoll3";
      this.lblKurzProtokoll3.Size = new System.Drawing.Size(141, 13);
      this.lblKurzProtokoll3.TabIndex = 14;
      this.lblKurzProtokoll3.Text = "Einträgen überschritten wird.";
      // 
      // chkKurzprotokollBegrenzen
      // 
      this.chkKurzprotokollBegrenzen.AutoSize = true;
      this.chkKurzprotokollBegrenzen.Location = new System.Drawing.Point(14, 198);
      this.chkKurzprotokollBegrenzen.Name = "chkKurzprotokollBegrenzen";
      this.chkKurzprotokollBegrenzen.Size = new System.Drawing.Size(140, 17);
      this.chkKurzprotokollBegrenzen.TabIndex = 9;
      this.chkKurzprotokollBegrenzen.Text = "Kurz&protokoll begrenzen";
      this.chkKurzprotokollBegrenzen.UseVisualStyleBackColor = true;
      this.chkKurzprotokollBegrenzen.CheckStateChanged += new System.EventHandler(this.chkKurzprotokollBegrenzen_CheckStateChanged);
      // 
      // cmdImgVerzeichnis
      // 
      this.cmdImgVerzeichnis.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.cmdImgVerzeichnis.Image = global::Solratia.dakota.Properties.Resources.dateiOeffnenKlein;
      this.cmdImgVerzeichnis.Location = new System.Drawing.Point(490, 290);
      this.cmdImgVerzeichnis.Name = "cmdImgVerzeichnis";
      this.cmdImgVerzeichnis.Size = new System.Drawing.Size(26, 26);
      this.cmdImgVerzeichnis.TabIndex = 18;
      this.cmdImgVerzeichnis.UseVisualStyleBackColor = true;
      this.cmdImgVerzeichnis.Click += new System.EventHandler(this.cmdImgVerzeichnis_Click);
      // 
      // txtImgVerzeichnis
      // 
      this.txtImgVerzeichnis.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
      this.txtImgVerzeichnis.Location = new System.Drawing.Point(127, 293);
      this.txtImgVerzeichnis.Name = "txtImgVerzeichnis";
      this.txtImgVerzeichnis.Size = new System.Drawing.Size(357, 20);
      this.txtImgVerzeichnis.TabIndex = 17;
      this.txtImgVerzeichnis.TextChanged += new System.EventHandler(this.txtImgVerzeichnis_TextChanged);
      // 
      // lblImgVerzeichnis
      // 
      this.lblImgVerzeichnis.AutoSize = true;
      this.lblImgVerzeichnis.Location = new System.Drawing.Point(16, 296);
      this.lblImgVerzeichnis.Name = "lblImgVerzeichnis";
      this.lblImgVerzeichnis.Size = new System.Drawing.Size(105, 13);
      this.lblImgVerzeichnis.TabIndex = 16;
      this.lblImgVerzeichnis.Text = "Ausgabe&verzeichnis:";
      // 
      // lblImgTitel
      // 
      this.lblImgTitel.BackColor = System.Drawing.Color.Transparent;
      this.lblImgTitel.Location = new System.Drawing.Point(14, 264);
      this.lblImgTitel.Name = "lblImgTitel";
      this.lblImgTitel.Size = new System.Drawing.Size(442, 23);
      this.lblImgTitel.TabIndex = 15;
      this.lblImgTitel.Text = "<b>Einstellungen für IMG-Dateien</b>";
      this.lblImgTitel.UseMnemonic = true;
      // 
      // EinstellungenAllgemeinForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(523, 324);
      this.Controls.Add(this.lblImgTitel);
      this.Controls.Add(this.cmdImgVerzeichnis);
      this.Controls.Add(this.txtImgVerzeichnis);
      this.Controls.Add(this.lblImgVerzeichnis);
      this.Controls.Add(this.chkKurzprotokollBegrenzen);
      this.Controls.Add(this.lblKurzProtokoll3);
      this.Controls.Add(this.udKurzprotokollMaximaleAnzahl);
      this.Controls.Add(this.lblKurzProtokoll2);
      this.Controls.Add(this.udKurzprotokollRestAnzahl);
      this.Controls.Add(this.lblKurzProtokoll1);
      this.Controls.Add(this.c1SuperLabel3);
      this.Controls.Add(this.c1SuperLabel1);
      this.Controls.Add(this.c1SuperLabel2);
      this.Controls.Add(this.udTage);
      this.Controls.Add(this.label11);
      this.Controls.Add(this.lblTage2);
      this.Controls.Add(this.chkVerzeichnisAusgabe);
      this.Controls.Add(this.chkEmailStandardProgramm);
      this.Name = "EinstellungenAllgemeinForm";
      this.Text = "EinstellungenAllgemeinForm";
      this.Load += new System.EventHandler(this.EinstellungenAllgemeinForm_Load);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EinstellungenAllgemeinForm_HelpRequested);
      this.Enter += new System.EventHandler(this.EinstellungenAllgemeinForm_Enter);
      ((System.ComponentModel.ISupportInitialize)(this.udTage)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.udKurzprotokollRestAnzahl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.udKurzprotokollMaximaleAnzahl)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    public System.Windows.Forms.CheckBox chkEmailStandardProgramm;
    public System.Windows.Forms.CheckBox chkVerzeichnisAusgabe;
    public System.Windows.Forms.NumericUpDown udTage;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label lblTage2;
    private C1SuperLabel c1SuperLabel2;
    private C1SuperLabel c1SuperLabel1;
    private C1SuperLabel c1SuperLabel3;
    public Label lblKurzProtokoll1;
    public NumericUpDown udKurzprotokollRestAnzahl;
    public Label lblKurzProtokoll2;
    public NumericUpDown udKurzprotokollMaximaleAnzahl;
    public Label lblKurzProtokoll3;
    public System.Windows.Forms.CheckBox chkKurzprotokollBegrenzen;
    private System.Windows.Forms.Button cmdImgVerzeichnis;
    public TextBox txtImgVerzeichnis;
    private System.Windows.Forms.Label lblImgVerzeichnis;
    private C1SuperLabel lblImgTitel;
  }
}
