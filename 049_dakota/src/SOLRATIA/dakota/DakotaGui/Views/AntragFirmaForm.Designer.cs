#pragma warning disable CA2000

namespace SOLRATIA.dakota.DakotaGui.Views;

public partial class AntragFirmaForm
{
    private System.ComponentModel.IContainer components;

    public C1.Win.SuperTooltip.C1SuperLabel lblId;

    private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel1;

    public C1.Win.SuperTooltip.C1SuperLabel lblStrasse;

    public C1.Win.SuperTooltip.C1SuperLabel lblHausNummer;

    public C1.Win.SuperTooltip.C1SuperLabel lblLandPlz;

    public C1.Win.SuperTooltip.C1SuperLabel lblOrt;

    public C1.Win.SuperTooltip.C1SuperLabel lblTelefon;

    private System.Windows.Forms.ToolTip toolTip;

    public System.Windows.Forms.TextBox txtTelefon;

    public System.Windows.Forms.TextBox txtOrt;

    public System.Windows.Forms.TextBox txtLand;

    public System.Windows.Forms.TextBox txtHausNummer;

    public System.Windows.Forms.TextBox txtStrasse;

    public System.Windows.Forms.TextBox txtInstitution;

    public System.Windows.Forms.TextBox txtPLZ;

    public System.Windows.Forms.TextBox txtId;

    public C1.Win.SuperTooltip.C1SuperLabel lblInfo;

    public C1.Win.SuperTooltip.C1SuperLabel lblEmailRechnung;

    public System.Windows.Forms.TextBox txtEmailRechnung;

    public System.Windows.Forms.Button cmdRechnungsEmpfaenger;

    public C1.Win.SuperTooltip.C1SuperLabel lblIdHinweis;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components             = new System.ComponentModel.Container();
        var resources               = new System.ComponentModel.ComponentResourceManager(typeof(AntragFirmaForm));
        this.txtTelefon             = new System.Windows.Forms.TextBox();
        this.txtOrt                 = new System.Windows.Forms.TextBox();
        this.txtLand                = new System.Windows.Forms.TextBox();
        this.txtHausNummer          = new System.Windows.Forms.TextBox();
        this.txtStrasse             = new System.Windows.Forms.TextBox();
        this.txtInstitution         = new System.Windows.Forms.TextBox();
        this.lblId                  = new C1.Win.SuperTooltip.C1SuperLabel();
        this.c1SuperLabel1          = new C1.Win.SuperTooltip.C1SuperLabel();
        this.lblStrasse             = new C1.Win.SuperTooltip.C1SuperLabel();
        this.lblHausNummer          = new C1.Win.SuperTooltip.C1SuperLabel();
        this.lblLandPlz             = new C1.Win.SuperTooltip.C1SuperLabel();
        this.txtPLZ                 = new System.Windows.Forms.TextBox();
        this.lblOrt                 = new C1.Win.SuperTooltip.C1SuperLabel();
        this.lblTelefon             = new C1.Win.SuperTooltip.C1SuperLabel();
        this.lblInfo                = new C1.Win.SuperTooltip.C1SuperLabel();
        this.txtId                  = new System.Windows.Forms.TextBox();
        this.toolTip                = new System.Windows.Forms.ToolTip(this.components);
        this.cmdRechnungsEmpfaenger = new System.Windows.Forms.Button();
        this.lblEmailRechnung       = new C1.Win.SuperTooltip.C1SuperLabel();
        this.txtEmailRechnung       = new System.Windows.Forms.TextBox();
        this.lblIdHinweis           = new C1.Win.SuperTooltip.C1SuperLabel();
        this.SuspendLayout();
        //
        // txtTelefon
        //
        this.txtTelefon.Location = new System.Drawing.Point(172, 288);
        this.txtTelefon.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtTelefon.Name = "txtTelefon";
        this.txtTelefon.Size = new System.Drawing.Size(191, 23);
        this.txtTelefon.TabIndex = 15;
        //
        // txtOrt
        //
        this.txtOrt.Location = new System.Drawing.Point(172, 258);
        this.txtOrt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtOrt.Name = "txtOrt";
        this.txtOrt.Size = new System.Drawing.Size(490, 23);
        this.txtOrt.TabIndex = 13;
        //
        // txtLand
        //
        this.txtLand.Location = new System.Drawing.Point(172, 230);
        this.txtLand.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtLand.Name = "txtLand";
        this.txtLand.Size = new System.Drawing.Size(82, 23);
        this.txtLand.TabIndex = 10;
        this.txtLand.TabStop = false;
        //
        // txtHausNummer
        //
        this.txtHausNummer.Location = new System.Drawing.Point(172, 201);
        this.txtHausNummer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtHausNummer.Name = "txtHausNummer";
        this.txtHausNummer.Size = new System.Drawing.Size(82, 23);
        this.txtHausNummer.TabIndex = 8;
        //
        // txtStrasse
        //
        this.txtStrasse.Location = new System.Drawing.Point(172, 172);
        this.txtStrasse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtStrasse.Name = "txtStrasse";
        this.txtStrasse.Size = new System.Drawing.Size(490, 23);
        this.txtStrasse.TabIndex = 6;
        //
        // txtInstitution
        //
        this.txtInstitution.Location = new System.Drawing.Point(172, 143);
        this.txtInstitution.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtInstitution.Name = "txtInstitution";
        this.txtInstitution.Size = new System.Drawing.Size(490, 23);
        this.txtInstitution.TabIndex = 4;
        //
        // lblId
        //
        this.lblId.AutoSize = true;
        this.lblId.BackColor = System.Drawing.Color.Transparent;
        this.lblId.Location = new System.Drawing.Point(13, 115);
        this.lblId.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.lblId.Name = "lblId";
        this.lblId.Size = new System.Drawing.Size(142, 21);
        this.lblId.TabIndex = 1;
        this.lblId.Text = "&Institutionskennzeichen <font color='red'>*</font>:";
        this.lblId.UseMnemonic = true;
        //
        // c1SuperLabel1
        //
        this.c1SuperLabel1.AutoSize = true;
        this.c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
        this.c1SuperLabel1.Location = new System.Drawing.Point(13, 144);
        this.c1SuperLabel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.c1SuperLabel1.Name = "c1SuperLabel1";
        this.c1SuperLabel1.Size = new System.Drawing.Size(102, 21);
        this.c1SuperLabel1.TabIndex = 3;
        this.c1SuperLabel1.Text = "Name der F&irma <font color='red'>*</font>:";
        this.c1SuperLabel1.UseMnemonic = true;
        //
        // lblStrasse
        //
        this.lblStrasse.AutoSize = true;
        this.lblStrasse.BackColor = System.Drawing.Color.Transparent;
        this.lblStrasse.Location = new System.Drawing.Point(13, 173);
        this.lblStrasse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.lblStrasse.Name = "lblStrasse";
        this.lblStrasse.Size = new System.Drawing.Size(50, 21);
        this.lblStrasse.TabIndex = 5;
        this.lblStrasse.Text = "&Straße <font color='red'>*</font>:";
        this.lblStrasse.UseMnemonic = true;
        //
        // lblHausNummer
        //
        this.lblHausNummer.AutoSize = true;
        this.lblHausNummer.BackColor = System.Drawing.Color.Transparent;
        this.lblHausNummer.Location = new System.Drawing.Point(13, 202);
        this.lblHausNummer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.lblHausNummer.Name = "lblHausNummer";
        this.lblHausNummer.Size = new System.Drawing.Size(90, 21);
        this.lblHausNummer.TabIndex = 7;
        this.lblHausNummer.Text = "&Hausnummer <font color='red'>*</font>:";
        this.lblHausNummer.UseMnemonic = true;
        //
        // lblLandPlz
        //
        this.lblLandPlz.AutoSize = true;
        this.lblLandPlz.BackColor = System.Drawing.Color.Transparent;
        this.lblLandPlz.Location = new System.Drawing.Point(13, 231);
        this.lblLandPlz.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.lblLandPlz.Name = "lblLandPlz";
        this.lblLandPlz.Size = new System.Drawing.Size(68, 21);
        this.lblLandPlz.TabIndex = 9;
        this.lblLandPlz.Text = "Land/&PLZ <font color='red'>*</font>:";
        this.lblLandPlz.UseMnemonic = true;
        //
        // txtPLZ
        //
        this.txtPLZ.Location = new System.Drawing.Point(259, 230);
        this.txtPLZ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtPLZ.Name = "txtPLZ";
        this.txtPLZ.Size = new System.Drawing.Size(103, 23);
        this.txtPLZ.TabIndex = 11;
        //
        // lblOrt
        //
        this.lblOrt.AutoSize = true;
        this.lblOrt.BackColor = System.Drawing.Color.Transparent;
        this.lblOrt.Location = new System.Drawing.Point(13, 260);
        this.lblOrt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.lblOrt.Name = "lblOrt";
        this.lblOrt.Size = new System.Drawing.Size(34, 21);
        this.lblOrt.TabIndex = 12;
        this.lblOrt.Text = "&Ort <font color='red'>*</font>:";
        this.lblOrt.UseMnemonic = true;
        //
        // lblTelefon
        //
        this.lblTelefon.AutoSize = true;
        this.lblTelefon.BackColor = System.Drawing.Color.Transparent;
        this.lblTelefon.Location = new System.Drawing.Point(13, 288);
        this.lblTelefon.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.lblTelefon.Name = "lblTelefon";
        this.lblTelefon.Size = new System.Drawing.Size(56, 21);
        this.lblTelefon.TabIndex = 14;
        this.lblTelefon.Text = "&Telefon <font color='red'>*</font>:";
        this.lblTelefon.UseMnemonic = true;
        //
        // lblInfo
        //
        this.lblInfo.Anchor        = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top   |
                                  System.Windows.Forms.AnchorStyles.Left) |
                                  System.Windows.Forms.AnchorStyles.Right)));
        this.lblInfo.BackColor     = System.Drawing.Color.Transparent;
        this.lblInfo.Location      = new System.Drawing.Point(12, 12);
        this.lblInfo.Margin        = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.lblInfo.Name          = "lblInfo";
        this.lblInfo.Size          = new System.Drawing.Size(798, 95);
        this.lblInfo.TabIndex      = 0;
        this.lblInfo.Text          = string.Empty;
        this.lblInfo.UseMnemonic   = true;
        //
        // txtId
        //
        this.txtId.Location = new System.Drawing.Point(172, 113);
        this.txtId.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtId.Name = "txtId";
        this.txtId.Size = new System.Drawing.Size(116, 23);
        this.txtId.TabIndex = 2;
        //
        // cmdRechnungsEmpfaenger
        //
        this.cmdRechnungsEmpfaenger.Anchor   = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
        this.cmdRechnungsEmpfaenger.Location = new System.Drawing.Point(566, 417);
        this.cmdRechnungsEmpfaenger.Margin   = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.cmdRechnungsEmpfaenger.Name     = "cmdRechnungsEmpfaenger";
        this.cmdRechnungsEmpfaenger.Size     = new System.Drawing.Size(244, 30);
        this.cmdRechnungsEmpfaenger.TabIndex = 21;
        this.cmdRechnungsEmpfaenger.Text     = "Abweichender &Rechnungsempfänger...";
        this.toolTip.SetToolTip(this.cmdRechnungsEmpfaenger, "Abweichende Rechnungsadresse erfassen.");
        this.cmdRechnungsEmpfaenger.UseVisualStyleBackColor = true;
        this.cmdRechnungsEmpfaenger.Click += this.cmdRechnungsEmpfaenger_Click;
        //
        // lblEmailRechnung
        //
        this.lblEmailRechnung.AutoSize  = true;
        this.lblEmailRechnung.BackColor = System.Drawing.Color.Transparent;
        this.lblEmailRechnung.Location  = new System.Drawing.Point(13, 318);
        this.lblEmailRechnung.Margin    = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.lblEmailRechnung.Name      = "lblEmailRechnung";
        this.lblEmailRechnung.Size      = new System.Drawing.Size(144, 21);
        this.lblEmailRechnung.TabIndex  = 18;
        this.lblEmailRechnung.Text      = "Rechnung per &E-Mail an <font color='red'>*</font>:";
        this.lblEmailRechnung.UseMnemonic = true;
        //
        // txtEmailRechnung
        //
        this.txtEmailRechnung.Location = new System.Drawing.Point(172, 317);
        this.txtEmailRechnung.Margin   = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtEmailRechnung.Name     = "txtEmailRechnung";
        this.txtEmailRechnung.Size     = new System.Drawing.Size(486, 23);
        this.txtEmailRechnung.TabIndex = 19;
        //
        // lblIdHinweis
        //
        this.lblIdHinweis.AutoSize        = true;
        this.lblIdHinweis.BackColor       = System.Drawing.Color.Transparent;
        this.lblIdHinweis.Location        = new System.Drawing.Point(295, 114);
        this.lblIdHinweis.Margin          = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.lblIdHinweis.Name            = "lblIdHinweis";
        this.lblIdHinweis.Size            = new System.Drawing.Size(380, 21);
        this.lblIdHinweis.TabIndex        = 30;
        this.lblIdHinweis.Text            = "(Betriebsnr., gesonderte Absendernr., Hochschulnr. oder Zahlstellennr.)";
        this.lblIdHinweis.UseMnemonic     = true;
        this.lblIdHinweis.Visible         = false;
        //
        // AntragFirmaForm
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize          = new System.Drawing.Size(830, 459);
        this.Controls.Add(this.lblIdHinweis);
        this.Controls.Add(this.lblEmailRechnung);
        this.Controls.Add(this.txtEmailRechnung);
        this.Controls.Add(this.cmdRechnungsEmpfaenger);
        this.Controls.Add(this.txtId);
        this.Controls.Add(this.lblInfo);
        this.Controls.Add(this.lblTelefon);
        this.Controls.Add(this.lblOrt);
        this.Controls.Add(this.txtPLZ);
        this.Controls.Add(this.lblLandPlz);
        this.Controls.Add(this.lblHausNummer);
        this.Controls.Add(this.lblStrasse);
        this.Controls.Add(this.c1SuperLabel1);
        this.Controls.Add(this.lblId);
        this.Controls.Add(this.txtTelefon);
        this.Controls.Add(this.txtOrt);
        this.Controls.Add(this.txtLand);
        this.Controls.Add(this.txtHausNummer);
        this.Controls.Add(this.txtStrasse);
        this.Controls.Add(this.txtInstitution);
        this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.Name    = "AntragFirmaForm";
        this.Text    =  "FirmaForm";
        this.Load    += this.AntragFirmaForm_Load;
        this.Shown   += this.AntragFirmaForm_Shown;
        this.HelpRequested += this.AntragFirmaForm_HelpRequested;
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
