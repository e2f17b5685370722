namespace SOLRATIA.dakota.DakotaGui.Views
{
  partial class RegistrierungForm
  {
    private global::System.ComponentModel.IContainer components;

    public global::System.Windows.Forms.ToolTip toolTip;
    public global::System.Windows.Forms.TextBox txtId;
    public global::C1.Win.SuperTooltip.C1SuperLabel lblInfo;
    private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel6;
    private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel5;
    public global::System.Windows.Forms.TextBox txtPLZ;
    private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel4;
    private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel3;
    private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel2;
    private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel1;
    public global::C1.Win.SuperTooltip.C1SuperLabel lblId;
    public global::System.Windows.Forms.TextBox txtTelefon;
    public global::System.Windows.Forms.TextBox txtOrt;
    public global::System.Windows.Forms.TextBox txtLand;
    public global::System.Windows.Forms.TextBox txtHausNummer;
    public global::System.Windows.Forms.TextBox txtStrasse;
    public global::System.Windows.Forms.TextBox txtInstitution;
    public global::C1.Win.SuperTooltip.C1SuperLabel lblEmailAdresse;
    public global::System.Windows.Forms.TextBox txtEmailAdresse;
    private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel8;
    public global::System.Windows.Forms.TextBox txtNachname;
    private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel9;
    public global::System.Windows.Forms.TextBox txtVorname;
    private C1.Win.Input.C1Button cmdOk;
    private C1.Win.Input.C1Button cmdAbbrechen;
    public global::System.Windows.Forms.Button cmdSicherungImportieren;
    public global::System.Windows.Forms.ImageList imageList;
    public global::System.Windows.Forms.OpenFileDialog openFileDialog;
    public global::C1.Win.SuperTooltip.C1SuperLabel lblIdHinweis;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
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
      this.components = new global::System.ComponentModel.Container();
      global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::SOLRATIA.dakota.DakotaGui.Views.RegistrierungForm));
      this.toolTip = new global::System.Windows.Forms.ToolTip(this.components);
      this.cmdSicherungImportieren = new global::System.Windows.Forms.Button();
      this.txtId = new global::System.Windows.Forms.TextBox();
      this.lblInfo = new global::C1.Win.SuperTooltip.C1SuperLabel();
      this.c1SuperLabel6 = new global::C1.Win.SuperTooltip.C1SuperLabel();
      this.c1SuperLabel5 = new global::C1.Win.SuperTooltip.C1SuperLabel();
      this.txtPLZ = new global::System.Windows.Forms.TextBox();
      this.c1SuperLabel4 = new global::C1.Win.SuperTooltip.C1SuperLabel();
      this.c1SuperLabel3 = new global::C1.Win.SuperTooltip.C1SuperLabel();
      this.c1SuperLabel2 = new global::C1.Win.SuperTooltip.C1SuperLabel();
      this.c1SuperLabel1 = new global::C1.Win.SuperTooltip.C1SuperLabel();
      this.lblId = new global::C1.Win.SuperTooltip.C1SuperLabel();
      this.txtTelefon = new global::System.Windows.Forms.TextBox();
      this.txtOrt = new global::System.Windows.Forms.TextBox();
      this.txtLand = new global::System.Windows.Forms.TextBox();
      this.txtHausNummer = new global::System.Windows.Forms.TextBox();
      this.txtStrasse = new global::System.Windows.Forms.TextBox();
      this.txtInstitution = new global::System.Windows.Forms.TextBox();
      this.lblEmailAdresse = new global::C1.Win.SuperTooltip.C1SuperLabel();
      this.txtEmailAdresse = new global::System.Windows.Forms.TextBox();
      this.c1SuperLabel8 = new global::C1.Win.SuperTooltip.C1SuperLabel();
      this.txtNachname = new global::System.Windows.Forms.TextBox();
      this.c1SuperLabel9 = new global::C1.Win.SuperTooltip.C1SuperLabel();
      this.txtVorname = new global::System.Windows.Forms.TextBox();
      this.cmdOk = new global::C1.Win.Input.C1Button();
      this.cmdAbbrechen = new global::C1.Win.Input.C1Button();
      this.imageList = new global::System.Windows.Forms.ImageList(this.components);
      this.openFileDialog = new global::System.Windows.Forms.OpenFileDialog();
      this.lblIdHinweis = new global::C1.Win.SuperTooltip.C1SuperLabel();
      ((global::System.ComponentModel.ISupportInitialize)(this.cmdOk)).BeginInit();
      ((global::System.ComponentModel.ISupportInitialize)(this.cmdAbbrechen)).BeginInit();
      this.SuspendLayout();
      // 
      // cmdSicherungImportieren
      // 
      this.cmdSicherungImportieren.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left)));
      this.cmdSicherungImportieren.ImageAlign = global::System.Drawing.ContentAlignment.TopRight;
      this.cmdSicherungImportieren.Location = new global::System.Drawing.Point(148, 395);
      this.cmdSicherungImportieren.Name = "cmdSicherungImportieren";
      this.cmdSicherungImportieren.Size = new global::System.Drawing.Size(147, 26);
      this.cmdSicherungImportieren.TabIndex = 26;
      this.cmdSicherungImportieren.Text = "Sicherung &importieren...";
      this.toolTip.SetToolTip(this.cmdSicherungImportieren, "Vorhandene Sicherung auswählen und importieren.");
      this.cmdSicherungImportieren.UseVisualStyleBackColor = true;
      this.cmdSicherungImportieren.Click += new global::System.EventHandler(this.cmdSicherungImportieren_Click);
      // 
      // txtId
      // 
      this.txtId.Location = new global::System.Drawing.Point(148, 138);
      this.txtId.Name = "txtId";
      this.txtId.Size = new global::System.Drawing.Size(100, 20);
      this.txtId.TabIndex = 2;
      // 
      // lblInfo
      // 
      this.lblInfo.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left)
            | global::System.Windows.Forms.AnchorStyles.Right)));
      this.lblInfo.BackColor = global::System.Drawing.Color.Transparent;
      this.lblInfo.Location = new global::System.Drawing.Point(12, 12);
      this.lblInfo.Name = "lblInfo";
      this.lblInfo.Size = new global::System.Drawing.Size(734, 120);
      this.lblInfo.TabIndex = 0;
      this.lblInfo.Text = string.Empty;
      this.lblInfo.UseMnemonic = true;
      // 
      // c1SuperLabel6
      // 
      this.c1SuperLabel6.AutoSize = true;
      this.c1SuperLabel6.BackColor = global::System.Drawing.Color.Transparent;
      this.c1SuperLabel6.Location = new global::System.Drawing.Point(12, 290);
      this.c1SuperLabel6.Name = "c1SuperLabel6";
      this.c1SuperLabel6.Size = new global::System.Drawing.Size(52, 19);
      this.c1SuperLabel6.TabIndex = 14;
      this.c1SuperLabel6.Text = "&Telefon <font color=\'red\'>*</font>:";
      this.c1SuperLabel6.UseMnemonic = true;
      // 
      // c1SuperLabel5
      // 
      this.c1SuperLabel5.AutoSize = true;
      this.c1SuperLabel5.BackColor = global::System.Drawing.Color.Transparent;
      this.c1SuperLabel5.Location = new global::System.Drawing.Point(12, 265);
      this.c1SuperLabel5.Name = "c1SuperLabel5";
      this.c1SuperLabel5.Size = new global::System.Drawing.Size(30, 19);
      this.c1SuperLabel5.TabIndex = 12;
      this.c1SuperLabel5.Text = "&Ort <font color=\'red\'>*</font>:";
      this.c1SuperLabel5.UseMnemonic = true;
      // 
      // txtPLZ
      // 
      this.txtPLZ.Location = new global::System.Drawing.Point(223, 239);
      this.txtPLZ.Name = "txtPLZ";
      this.txtPLZ.Size = new global::System.Drawing.Size(89, 20);
      this.txtPLZ.TabIndex = 11;
      // 
      // c1SuperLabel4
      // 
      this.c1SuperLabel4.AutoSize = true;
      this.c1SuperLabel4.BackColor = global::System.Drawing.Color.Transparent;
      this.c1SuperLabel4.Location = new global::System.Drawing.Point(12, 240);
      this.c1SuperLabel4.Name = "c1SuperLabel4";
      this.c1SuperLabel4.Size = new global::System.Drawing.Size(65, 19);
      this.c1SuperLabel4.TabIndex = 9;
      this.c1SuperLabel4.Text = "Land/&PLZ <font color=\'red\'>*</font>:";
      this.c1SuperLabel4.UseMnemonic = true;
      // 
      // c1SuperLabel3
      // 
      this.c1SuperLabel3.AutoSize = true;
      this.c1SuperLabel3.BackColor = global::System.Drawing.Color.Transparent;
      this.c1SuperLabel3.Location = new global::System.Drawing.Point(12, 215);
      this.c1SuperLabel3.Name = "c1SuperLabel3";
      this.c1SuperLabel3.Size = new global::System.Drawing.Size(78, 19);
      this.c1SuperLabel3.TabIndex = 7;
      this.c1SuperLabel3.Text = "&Hausnummer <font color=\'red\'>*</font>:";
      this.c1SuperLabel3.UseMnemonic = true;
      // 
      // c1SuperLabel2
      // 
      this.c1SuperLabel2.AutoSize = true;
      this.c1SuperLabel2.BackColor = global::System.Drawing.Color.Transparent;
      this.c1SuperLabel2.Location = new global::System.Drawing.Point(12, 190);
      this.c1SuperLabel2.Name = "c1SuperLabel2";
      this.c1SuperLabel2.Size = new global::System.Drawing.Size(47, 19);
      this.c1SuperLabel2.TabIndex = 5;
      this.c1SuperLabel2.Text = "&Straße <font color=\'red\'>*</font>:";
      this.c1SuperLabel2.UseMnemonic = true;
      // 
      // c1SuperLabel1
      // 
      this.c1SuperLabel1.AutoSize = true;
      this.c1SuperLabel1.BackColor = global::System.Drawing.Color.Transparent;
      this.c1SuperLabel1.Location = new global::System.Drawing.Point(12, 165);
      this.c1SuperLabel1.Name = "c1SuperLabel1";
      this.c1SuperLabel1.Size = new global::System.Drawing.Size(90, 19);
      this.c1SuperLabel1.TabIndex = 3;
      this.c1SuperLabel1.Text = "Name der F&irma <font color=\'red\'>*</font>:";
      this.c1SuperLabel1.UseMnemonic = true;
      // 
      // lblId
      // 
      this.lblId.AutoSize = true;
      this.lblId.BackColor = global::System.Drawing.Color.Transparent;
      this.lblId.Location = new global::System.Drawing.Point(12, 140);
      this.lblId.Name = "lblId";
      this.lblId.Size = new global::System.Drawing.Size(127, 19);
      this.lblId.TabIndex = 1;
      this.lblId.Text = "&Institutionskennzeichen <font color=\'red\'>*</font>:";
      this.lblId.UseMnemonic = true;
      // 
      // txtTelefon
      // 
      this.txtTelefon.Location = new global::System.Drawing.Point(148, 290);
      this.txtTelefon.Name = "txtTelefon";
      this.txtTelefon.Size = new global::System.Drawing.Size(164, 20);
      this.txtTelefon.TabIndex = 15;
      // 
      // txtOrt
      // 
      this.txtOrt.Location = new global::System.Drawing.Point(148, 264);
      this.txtOrt.Name = "txtOrt";
      this.txtOrt.Size = new global::System.Drawing.Size(421, 20);
      this.txtOrt.TabIndex = 13;
      // 
      // txtLand
      // 
      this.txtLand.Location = new global::System.Drawing.Point(148, 239);
      this.txtLand.Name = "txtLand";
      this.txtLand.Size = new global::System.Drawing.Size(71, 20);
      this.txtLand.TabIndex = 10;
      this.txtLand.TabStop = false;
      // 
      // txtHausNummer
      // 
      this.txtHausNummer.Location = new global::System.Drawing.Point(148, 214);
      this.txtHausNummer.Name = "txtHausNummer";
      this.txtHausNummer.Size = new global::System.Drawing.Size(71, 20);
      this.txtHausNummer.TabIndex = 8;
      // 
      // txtStrasse
      // 
      this.txtStrasse.Location = new global::System.Drawing.Point(148, 189);
      this.txtStrasse.Name = "txtStrasse";
      this.txtStrasse.Size = new global::System.Drawing.Size(421, 20);
      this.txtStrasse.TabIndex = 6;
      // 
      // txtInstitution
      // 
      this.txtInstitution.Location = new global::System.Drawing.Point(148, 164);
      this.txtInstitution.Name = "txtInstitution";
      this.txtInstitution.Size = new global::System.Drawing.Size(421, 20);
      this.txtInstitution.TabIndex = 4;
      // 
      // lblEmailAdresse
      // 
      this.lblEmailAdresse.AutoSize = true;
      this.lblEmailAdresse.BackColor = global::System.Drawing.Color.Transparent;
      this.lblEmailAdresse.Location = new global::System.Drawing.Point(12, 366);
      this.lblEmailAdresse.Name = "lblEmailAdresse";
      this.lblEmailAdresse.Size = new global::System.Drawing.Size(86, 19);
      this.lblEmailAdresse.TabIndex = 24;
      this.lblEmailAdresse.Text = "&E-Mail-Adresse <font color=\'red\'>*</font>:";
      this.lblEmailAdresse.UseMnemonic = true;
      // 
      // txtEmailAdresse
      // 
      this.txtEmailAdresse.Location = new global::System.Drawing.Point(148, 366);
      this.txtEmailAdresse.Name = "txtEmailAdresse";
      this.txtEmailAdresse.Size = new global::System.Drawing.Size(421, 20);
      this.txtEmailAdresse.TabIndex = 25;
      // 
      // c1SuperLabel8
      // 
      this.c1SuperLabel8.AutoSize = true;
      this.c1SuperLabel8.BackColor = global::System.Drawing.Color.Transparent;
      this.c1SuperLabel8.Location = new global::System.Drawing.Point(12, 341);
      this.c1SuperLabel8.Name = "c1SuperLabel8";
      this.c1SuperLabel8.Size = new global::System.Drawing.Size(68, 19);
      this.c1SuperLabel8.TabIndex = 22;
      this.c1SuperLabel8.Text = "Na&chname <font color=\'red\'>*</font>:";
      this.c1SuperLabel8.UseMnemonic = true;
      // 
      // txtNachname
      // 
      this.txtNachname.Location = new global::System.Drawing.Point(148, 341);
      this.txtNachname.Name = "txtNachname";
      this.txtNachname.Size = new global::System.Drawing.Size(421, 20);
      this.txtNachname.TabIndex = 23;
      // 
      // c1SuperLabel9
      // 
      this.c1SuperLabel9.AutoSize = true;
      this.c1SuperLabel9.BackColor = global::System.Drawing.Color.Transparent;
      this.c1SuperLabel9.Location = new global::System.Drawing.Point(12, 316);
      this.c1SuperLabel9.Name = "c1SuperLabel9";
      this.c1SuperLabel9.Size = new global::System.Drawing.Size(51, 19);
      this.c1SuperLabel9.TabIndex = 20;
      this.c1SuperLabel9.Text = "&Vorname:";
      this.c1SuperLabel9.UseMnemonic = true;
      // 
      // txtVorname
      // 
      this.txtVorname.Location = new global::System.Drawing.Point(148, 316);
      this.txtVorname.Name = "txtVorname";
      this.txtVorname.Size = new global::System.Drawing.Size(421, 20);
      this.txtVorname.TabIndex = 21;
      // 
      // cmdOk
      // 
      this.cmdOk.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
      this.cmdOk.Location = new global::System.Drawing.Point(568, 395);
      this.cmdOk.Name = "cmdOk";
      this.cmdOk.Size = new global::System.Drawing.Size(85, 26);
      this.cmdOk.TabIndex = 27;
      this.cmdOk.Text = "OK";
      this.cmdOk.Click += new global::System.EventHandler(this.cmdOk_Click);
      // 
      // cmdAbbrechen
      // 
      this.cmdAbbrechen.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
      this.cmdAbbrechen.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
      this.cmdAbbrechen.Location = new global::System.Drawing.Point(659, 395);
      this.cmdAbbrechen.Name = "cmdAbbrechen";
      this.cmdAbbrechen.Size = new global::System.Drawing.Size(85, 26);
      this.cmdAbbrechen.TabIndex = 28;
      this.cmdAbbrechen.Text = "Abbrechen";
      this.cmdAbbrechen.Click += new global::System.EventHandler(this.cmdAbbrechen_Click);
      // 
      // imageList
      // 
      this.imageList.ColorDepth = global::System.Windows.Forms.ColorDepth.Depth8Bit;
      this.imageList.ImageSize = new global::System.Drawing.Size(12, 12);
      this.imageList.TransparentColor = global::System.Drawing.Color.Transparent;
      // 
      // openFileDialog
      // 
      this.openFileDialog.FileName = "openFileDialog1";
      this.openFileDialog.ShowReadOnly = true;
      // 
      // lblIdHinweis
      // 
      this.lblIdHinweis.AutoSize = true;
      this.lblIdHinweis.BackColor = global::System.Drawing.Color.Transparent;
      this.lblIdHinweis.Location = new global::System.Drawing.Point(254, 139);
      this.lblIdHinweis.Name = "lblIdHinweis";
      this.lblIdHinweis.Size = new global::System.Drawing.Size(440, 19);
      this.lblIdHinweis.TabIndex = 29;
      this.lblIdHinweis.Text = "(Betriebsnr., gesonderte Absendernr., Hochschulnr. oder Zahlstellennr.)";
      this.lblIdHinweis.UseMnemonic = true;
      this.lblIdHinweis.Visible = false;
      // 
      // RegistrierungForm
      // 
      this.AcceptButton = this.cmdOk;
      this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = global::System.Drawing.Color.White;
      this.CancelButton = this.cmdAbbrechen;
      this.ClientSize = new global::System.Drawing.Size(760, 455);
      this.Controls.Add(this.lblIdHinweis);
      this.Controls.Add(this.cmdSicherungImportieren);
      this.Controls.Add(this.cmdOk);
      this.Controls.Add(this.cmdAbbrechen);
      this.Controls.Add(this.lblEmailAdresse);
      this.Controls.Add(this.txtEmailAdresse);
      this.Controls.Add(this.c1SuperLabel8);
      this.Controls.Add(this.txtNachname);
      this.Controls.Add(this.c1SuperLabel9);
      this.Controls.Add(this.txtVorname);
      this.Controls.Add(this.txtId);
      this.Controls.Add(this.lblInfo);
      this.Controls.Add(this.c1SuperLabel6);
      this.Controls.Add(this.c1SuperLabel5);
      this.Controls.Add(this.txtPLZ);
      this.Controls.Add(this.c1SuperLabel4);
      this.Controls.Add(this.c1SuperLabel3);
      this.Controls.Add(this.c1SuperLabel2);
      this.Controls.Add(this.c1SuperLabel1);
      this.Controls.Add(this.lblId);
      this.Controls.Add(this.txtTelefon);
      this.Controls.Add(this.txtOrt);
      this.Controls.Add(this.txtLand);
      this.Controls.Add(this.txtHausNummer);
      this.Controls.Add(this.txtStrasse);
      this.Controls.Add(this.txtInstitution);
      this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "RegistrierungForm";
      this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "RegistrierungForm";
      this.Load += new global::System.EventHandler(this.RegistrierungForm_Load);
      this.Shown += new global::System.EventHandler(this.RegistrierungForm_Shown);
      this.HelpRequested += new global::System.Windows.Forms.HelpEventHandler(this.RegistrierungForm_HelpRequested);
      ((global::System.ComponentModel.ISupportInitialize)(this.cmdOk)).EndInit();
      ((global::System.ComponentModel.ISupportInitialize)(this.cmdAbbrechen)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
