namespace SOLRATIA.dakota.DakotaGui.Views;

partial class EinstellungenVerschluesselnForm
{
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer? components = null;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        c1SuperLabel2 = new C1.Win.SuperTooltip.C1SuperLabel();
        cmdVerzeichnis = new System.Windows.Forms.Button();
        txtVerzeichnis = new System.Windows.Forms.TextBox();
        label3 = new System.Windows.Forms.Label();
        c1SuperLabel1 = new C1.Win.SuperTooltip.C1SuperLabel();
        chkBcc = new System.Windows.Forms.CheckBox();
        lblBcc = new C1.Win.SuperTooltip.C1SuperLabel();
        txtBcc = new System.Windows.Forms.TextBox();
        c1SuperLabel3 = new C1.Win.SuperTooltip.C1SuperLabel();
        toolTip1 = new System.Windows.Forms.ToolTip(components);
        c1SuperLabel4 = new C1.Win.SuperTooltip.C1SuperLabel();
        chkArchivLoeschen = new System.Windows.Forms.CheckBox();
        lblArchivLoeschenTage = new System.Windows.Forms.Label();
        chkNichtArchivieren = new System.Windows.Forms.CheckBox();
        udArchivLoeschenTage = new System.Windows.Forms.NumericUpDown();
        ((System.ComponentModel.ISupportInitialize)udArchivLoeschenTage).BeginInit();
        SuspendLayout();
        // 
        // c1SuperLabel2
        // 
        c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
        c1SuperLabel2.Location = new System.Drawing.Point(10, 10);
        c1SuperLabel2.Name = "c1SuperLabel2";
        c1SuperLabel2.Size = new System.Drawing.Size(363, 53);
        c1SuperLabel2.TabIndex = 0;
        c1SuperLabel2.Text = "<b>Einstellungen für das Datenverzeichnis</b><br><br>\r\n\r\nÄndern Sie dieses Verzeichnis <u>nur</u> auf Anweisung Ihres Softwarehauses!";
        c1SuperLabel2.UseMnemonic = true;
        // 
        // cmdVerzeichnis
        // 
        cmdVerzeichnis.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        cmdVerzeichnis.Image = global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.dateiOeffnenKlein;
        cmdVerzeichnis.Location = new System.Drawing.Point(484, 65);
        cmdVerzeichnis.Name = "cmdVerzeichnis";
        cmdVerzeichnis.Size = new System.Drawing.Size(26, 26);
        cmdVerzeichnis.TabIndex = 3;
        toolTip1.SetToolTip(cmdVerzeichnis, "Ein Verzeichnis auswählen.");
        cmdVerzeichnis.UseVisualStyleBackColor = true;
        cmdVerzeichnis.Click += cmdVerzeichnis_Click;
        // 
        // txtVerzeichnis
        // 
        txtVerzeichnis.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        txtVerzeichnis.Location = new System.Drawing.Point(80, 68);
        txtVerzeichnis.Name = "txtVerzeichnis";
        txtVerzeichnis.Size = new System.Drawing.Size(398, 20);
        txtVerzeichnis.TabIndex = 2;
        txtVerzeichnis.TextChanged += ControlValueChanged;
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Location = new System.Drawing.Point(10, 71);
        label3.Name = "label3";
        label3.Size = new System.Drawing.Size(64, 13);
        label3.TabIndex = 1;
        label3.Text = "&Verzeichnis:";
        // 
        // c1SuperLabel1
        // 
        c1SuperLabel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
        c1SuperLabel1.Location = new System.Drawing.Point(10, 111);
        c1SuperLabel1.Name = "c1SuperLabel1";
        c1SuperLabel1.Size = new System.Drawing.Size(268, 19);
        c1SuperLabel1.TabIndex = 4;
        c1SuperLabel1.Text = "<b>Einstellungen für E-Mail-Blindkopien</b>";
        c1SuperLabel1.UseMnemonic = true;
        // 
        // chkBcc
        // 
        chkBcc.AutoSize = true;
        chkBcc.Location = new System.Drawing.Point(21, 136);
        chkBcc.Name = "chkBcc";
        chkBcc.Size = new System.Drawing.Size(357, 17);
        chkBcc.TabIndex = 5;
        chkBcc.Text = "Alle E-Mails als Blind&kopie (BCC) an folgende E-Mail-Adressen senden:";
        chkBcc.UseVisualStyleBackColor = true;
        chkBcc.CheckStateChanged += ControlValueChanged;
        chkBcc.Click += chkBcc_Click;
        // 
        // lblBcc
        // 
        lblBcc.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lblBcc.BackColor = System.Drawing.Color.Transparent;
        lblBcc.Location = new System.Drawing.Point(91, 183);
        lblBcc.Name = "lblBcc";
        lblBcc.Size = new System.Drawing.Size(419, 41);
        lblBcc.TabIndex = 8;
        lblBcc.Text = "Sie können mehrere E-Mail-Adressen nacheinander eintragen, je durch Semikolon (;) getrennt.";
        lblBcc.UseMnemonic = true;
        // 
        // txtBcc
        // 
        txtBcc.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        txtBcc.Location = new System.Drawing.Point(35, 157);
        txtBcc.Name = "txtBcc";
        txtBcc.Size = new System.Drawing.Size(452, 20);
        txtBcc.TabIndex = 6;
        txtBcc.TextChanged += ControlValueChanged;
        // 
        // c1SuperLabel3
        // 
        c1SuperLabel3.BackColor = System.Drawing.Color.Transparent;
        c1SuperLabel3.Location = new System.Drawing.Point(35, 183);
        c1SuperLabel3.Name = "c1SuperLabel3";
        c1SuperLabel3.Size = new System.Drawing.Size(57, 31);
        c1SuperLabel3.TabIndex = 7;
        c1SuperLabel3.Text = "<b>Hinweis:</b>";
        c1SuperLabel3.UseMnemonic = true;
        // 
        // c1SuperLabel4
        // 
        c1SuperLabel4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        c1SuperLabel4.BackColor = System.Drawing.Color.Transparent;
        c1SuperLabel4.Location = new System.Drawing.Point(13, 229);
        c1SuperLabel4.Name = "c1SuperLabel4";
        c1SuperLabel4.Size = new System.Drawing.Size(296, 19);
        c1SuperLabel4.TabIndex = 9;
        c1SuperLabel4.Text = "<b>Einstellungen für das Archivieren von Dateien</b>";
        c1SuperLabel4.UseMnemonic = true;
        // 
        // chkArchivLoeschen
        // 
        chkArchivLoeschen.AutoSize = true;
        chkArchivLoeschen.Location = new System.Drawing.Point(21, 278);
        chkArchivLoeschen.Name = "chkArchivLoeschen";
        chkArchivLoeschen.Size = new System.Drawing.Size(197, 17);
        chkArchivLoeschen.TabIndex = 11;
        chkArchivLoeschen.Text = "Archivierte Dateien, die älter sind als";
        chkArchivLoeschen.UseVisualStyleBackColor = true;
        chkArchivLoeschen.CheckStateChanged += ControlValueChanged;
        // 
        // lblArchivLoeschenTage
        // 
        lblArchivLoeschenTage.AutoSize = true;
        lblArchivLoeschenTage.Location = new System.Drawing.Point(295, 280);
        lblArchivLoeschenTage.Name = "lblArchivLoeschenTage";
        lblArchivLoeschenTage.Size = new System.Drawing.Size(72, 13);
        lblArchivLoeschenTage.TabIndex = 13;
        lblArchivLoeschenTage.Text = "Tage löschen";
        // 
        // chkNichtArchivieren
        // 
        chkNichtArchivieren.AutoSize = true;
        chkNichtArchivieren.Location = new System.Drawing.Point(21, 254);
        chkNichtArchivieren.Name = "chkNichtArchivieren";
        chkNichtArchivieren.Size = new System.Drawing.Size(144, 17);
        chkNichtArchivieren.TabIndex = 10;
        chkNichtArchivieren.Text = "Dateien nicht archivieren";
        chkNichtArchivieren.UseVisualStyleBackColor = true;
        chkNichtArchivieren.CheckStateChanged += ControlValueChanged;
        // 
        // udArchivLoeschenTage
        // 
        udArchivLoeschenTage.Location = new System.Drawing.Point(232, 276);
        udArchivLoeschenTage.Maximum = new decimal(new int[] { 240, 0, 0, 0 });
        udArchivLoeschenTage.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        udArchivLoeschenTage.Name = "udArchivLoeschenTage";
        udArchivLoeschenTage.Size = new System.Drawing.Size(46, 20);
        udArchivLoeschenTage.TabIndex = 12;
        udArchivLoeschenTage.ThousandsSeparator = true;
        udArchivLoeschenTage.Value = new decimal(new int[] { 30, 0, 0, 0 });
        udArchivLoeschenTage.ValueChanged += ControlValueChanged;
        // 
        // EinstellungenVerschluesselnForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(520, 305);
        Controls.Add(udArchivLoeschenTage);
        Controls.Add(chkNichtArchivieren);
        Controls.Add(lblArchivLoeschenTage);
        Controls.Add(chkArchivLoeschen);
        Controls.Add(c1SuperLabel4);
        Controls.Add(c1SuperLabel3);
        Controls.Add(txtBcc);
        Controls.Add(lblBcc);
        Controls.Add(chkBcc);
        Controls.Add(c1SuperLabel1);
        Controls.Add(c1SuperLabel2);
        Controls.Add(cmdVerzeichnis);
        Controls.Add(txtVerzeichnis);
        Controls.Add(label3);
        Name = "EinstellungenVerschluesselnForm";
        Text = "EinstellungenVerschluesselnForm";
        Load += EinstellungenVerschluesselnForm_Load;
        HelpRequested += EinstellungenVerschluesselnForm_HelpRequested;
        Enter += EinstellungenVerschluesselnForm_Enter;
        ((System.ComponentModel.ISupportInitialize)udArchivLoeschenTage).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel2;
    private System.Windows.Forms.Button cmdVerzeichnis;
    public System.Windows.Forms.TextBox txtVerzeichnis;
    private System.Windows.Forms.Label label3;
    private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel1;
    public C1.Win.SuperTooltip.C1SuperLabel lblBcc;
    public System.Windows.Forms.TextBox txtBcc;
    public System.Windows.Forms.CheckBox chkBcc;
    public C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel3;
    private System.Windows.Forms.ToolTip toolTip1;
    private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel4;
    public System.Windows.Forms.CheckBox chkArchivLoeschen;
    private System.Windows.Forms.Label lblArchivLoeschenTage;
    public System.Windows.Forms.CheckBox chkNichtArchivieren;
    public System.Windows.Forms.NumericUpDown udArchivLoeschenTage;
}
