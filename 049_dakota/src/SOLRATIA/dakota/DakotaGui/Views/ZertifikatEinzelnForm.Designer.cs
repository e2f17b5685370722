using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.Input;
using C1.Win.SuperTooltip;

namespace SOLRATIA.dakota.DakotaGui.Views
{
  public partial class ZertifikatEinzelnForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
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
      this.cmdOk = new System.Windows.Forms.Button();
      this.txtBezeichnung = new System.Windows.Forms.TextBox();
      this.c1SuperLabel15 = new C1.Win.SuperTooltip.C1SuperLabel();
      this.txtId = new System.Windows.Forms.TextBox();
      this.c1SuperLabel6 = new C1.Win.SuperTooltip.C1SuperLabel();
      this.c1SuperLabel4 = new C1.Win.SuperTooltip.C1SuperLabel();
      this.c1SuperLabel2 = new C1.Win.SuperTooltip.C1SuperLabel();
      this.c1SuperLabel1 = new C1.Win.SuperTooltip.C1SuperLabel();
      this.lblId = new C1.Win.SuperTooltip.C1SuperLabel();
      this.txtTelefon = new System.Windows.Forms.TextBox();
      this.txtOrt = new System.Windows.Forms.TextBox();
      this.txtStrasse = new System.Windows.Forms.TextBox();
      this.picLogo = new C1.Win.Input.C1PictureBox();
      this.c1SuperLabel3 = new C1.Win.SuperTooltip.C1SuperLabel();
      this.txtAntrag = new System.Windows.Forms.TextBox();
      this.c1SuperLabel5 = new C1.Win.SuperTooltip.C1SuperLabel();
      this.txtBestaetigt = new System.Windows.Forms.TextBox();
      this.c1SuperLabel8 = new C1.Win.SuperTooltip.C1SuperLabel();
      this.txtEingelesen = new System.Windows.Forms.TextBox();
      this.c1SuperLabel9 = new C1.Win.SuperTooltip.C1SuperLabel();
      this.txtGueltigVon = new System.Windows.Forms.TextBox();
      this.txtGueltigBis = new System.Windows.Forms.TextBox();
      this.c1SuperLabel12 = new C1.Win.SuperTooltip.C1SuperLabel();
      this.lblVerzeichnis = new C1.Win.SuperTooltip.C1SuperLabel();
      this.txtSignaturAlgorithmus = new System.Windows.Forms.TextBox();
      this.c1SuperLabel13 = new C1.Win.SuperTooltip.C1SuperLabel();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.lblUebertragungsArt = new C1.Win.SuperTooltip.C1SuperLabel();
      this.txtInstitution = new System.Windows.Forms.TextBox();
      this.c1SuperLabel10 = new C1.Win.SuperTooltip.C1SuperLabel();
      this.c1SuperLabel14 = new C1.Win.SuperTooltip.C1SuperLabel();
      this.txtSerienNummer = new System.Windows.Forms.TextBox();
      this.c1SuperLabel16 = new C1.Win.SuperTooltip.C1SuperLabel();
      this.txtKeyLength = new System.Windows.Forms.TextBox();
      this.c1SuperLabel11 = new C1.Win.SuperTooltip.C1SuperLabel();
      this.cmdCertStore = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // cmdOk
      // 
      this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdOk.Location = new System.Drawing.Point(516, 598);
      this.cmdOk.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.cmdOk.Name = "cmdOk";
      this.cmdOk.Size = new System.Drawing.Size(115, 35);
      this.cmdOk.TabIndex = 2;
      this.cmdOk.Text = "OK";
      this.cmdOk.UseVisualStyleBackColor = true;
      this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
      // 
      // txtBezeichnung
      // 
      this.txtBezeichnung.Dock = System.Windows.Forms.DockStyle.Fill;
      this.txtBezeichnung.Location = new System.Drawing.Point(287, 3);
      this.txtBezeichnung.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.txtBezeichnung.Name = "txtBezeichnung";
      this.txtBezeichnung.Size = new System.Drawing.Size(243, 23);
      this.txtBezeichnung.TabIndex = 1;
      // 
      // c1SuperLabel15
      // 
      this.c1SuperLabel15.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.c1SuperLabel15.AutoSize = true;
      this.c1SuperLabel15.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.SetColumnSpan(this.c1SuperLabel15, 2);
      this.c1SuperLabel15.Location = new System.Drawing.Point(5, 4);
      this.c1SuperLabel15.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.c1SuperLabel15.Name = "c1SuperLabel15";
      this.c1SuperLabel15.Size = new System.Drawing.Size(77, 21);
      this.c1SuperLabel15.TabIndex = 0;
      this.c1SuperLabel15.Text = "&Bezeichnung:";
      this.c1SuperLabel15.UseMnemonic = true;
      // 
      // txtId
      // 
      this.txtId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.txtId.Location = new System.Drawing.Point(287, 33);
      this.txtId.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.txtId.Name = "txtId";
      this.txtId.ReadOnly = true;
      this.txtId.Size = new System.Drawing.Size(243, 23);
      this.txtId.TabIndex = 3;
      // 
      // c1SuperLabel6
      // 
      this.c1SuperLabel6.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.c1SuperLabel6.AutoSize = true;
      this.c1SuperLabel6.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.SetColumnSpan(this.c1SuperLabel6, 2);
      this.c1SuperLabel6.Location = new System.Drawing.Point(5, 154);
      this.c1SuperLabel6.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.c1SuperLabel6.Name = "c1SuperLabel6";
      this.c1SuperLabel6.Size = new System.Drawing.Size(48, 21);
      this.c1SuperLabel6.TabIndex = 10;
      this.c1SuperLabel6.Text = "Telefon:";
      this.c1SuperLabel6.UseMnemonic = true;
      // 
      // c1SuperLabel4
      // 
      this.c1SuperLabel4.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.c1SuperLabel4.AutoSize = true;
      this.c1SuperLabel4.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.SetColumnSpan(this.c1SuperLabel4, 2);
      this.c1SuperLabel4.Location = new System.Drawing.Point(5, 124);
      this.c1SuperLabel4.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.c1SuperLabel4.Name = "c1SuperLabel4";
      this.c1SuperLabel4.Size = new System.Drawing.Size(82, 21);
      this.c1SuperLabel4.TabIndex = 8;
      this.c1SuperLabel4.Text = "Land/PLZ/Ort:";
      this.c1SuperLabel4.UseMnemonic = true;
      // 
      // c1SuperLabel2
      // 
      this.c1SuperLabel2.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.c1SuperLabel2.AutoSize = true;
      this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.SetColumnSpan(this.c1SuperLabel2, 2);
      this.c1SuperLabel2.Location = new System.Drawing.Point(5, 94);
      this.c1SuperLabel2.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.c1SuperLabel2.Name = "c1SuperLabel2";
      this.c1SuperLabel2.Size = new System.Drawing.Size(42, 21);
      this.c1SuperLabel2.TabIndex = 6;
      this.c1SuperLabel2.Text = "Straße:";
      this.c1SuperLabel2.UseMnemonic = true;
      // 
      // c1SuperLabel1
      // 
      this.c1SuperLabel1.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.c1SuperLabel1.AutoSize = true;
      this.c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.SetColumnSpan(this.c1SuperLabel1, 2);
      this.c1SuperLabel1.Location = new System.Drawing.Point(5, 64);
      this.c1SuperLabel1.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.c1SuperLabel1.Name = "c1SuperLabel1";
      this.c1SuperLabel1.Size = new System.Drawing.Size(98, 21);
      this.c1SuperLabel1.TabIndex = 4;
      this.c1SuperLabel1.Text = "Institution/Firma:";
      this.c1SuperLabel1.UseMnemonic = true;
      // 
      // lblId
      // 
      this.lblId.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.lblId.AutoSize = true;
      this.lblId.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.SetColumnSpan(this.lblId, 2);
      this.lblId.Location = new System.Drawing.Point(5, 34);
      this.lblId.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.lblId.Name = "lblId";
      this.lblId.Size = new System.Drawing.Size(134, 21);
      this.lblId.TabIndex = 2;
      this.lblId.Text = "Institutionskennzeichen:";
      this.lblId.UseMnemonic = true;
      // 
      // txtTelefon
      // 
      this.txtTelefon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.tableLayoutPanel1.SetColumnSpan(this.txtTelefon, 2);
      this.txtTelefon.Location = new System.Drawing.Point(287, 153);
      this.txtTelefon.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.txtTelefon.Name = "txtTelefon";
      this.txtTelefon.ReadOnly = true;
      this.txtTelefon.Size = new System.Drawing.Size(346, 23);
      this.txtTelefon.TabIndex = 11;
      // 
      // txtOrt
      // 
      this.txtOrt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.tableLayoutPanel1.SetColumnSpan(this.txtOrt, 2);
      this.txtOrt.Location = new System.Drawing.Point(287, 123);
      this.txtOrt.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.txtOrt.Name = "txtOrt";
      this.txtOrt.ReadOnly = true;
      this.txtOrt.Size = new System.Drawing.Size(346, 23);
      this.txtOrt.TabIndex = 9;
      // 
      // txtStrasse
      // 
      this.txtStrasse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.tableLayoutPanel1.SetColumnSpan(this.txtStrasse, 2);
      this.txtStrasse.Location = new System.Drawing.Point(287, 93);
      this.txtStrasse.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.txtStrasse.Name = "txtStrasse";
      this.txtStrasse.ReadOnly = true;
      this.txtStrasse.Size = new System.Drawing.Size(346, 23);
      this.txtStrasse.TabIndex = 7;
      // 
      // picLogo
      // 
      this.picLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.picLogo.BackColor = System.Drawing.Color.White;
      this.picLogo.Image = Core.Properties.Resources.zertifikat;
      this.picLogo.Location = new System.Drawing.Point(585, 3);
      this.picLogo.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.picLogo.Name = "picLogo";
      this.tableLayoutPanel1.SetRowSpan(this.picLogo, 2);
      this.picLogo.Size = new System.Drawing.Size(48, 48);
      this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.picLogo.TabIndex = 63;
      this.picLogo.TabStop = false;
      // 
      // c1SuperLabel3
      // 
      this.c1SuperLabel3.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.c1SuperLabel3.AutoSize = true;
      this.c1SuperLabel3.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.SetColumnSpan(this.c1SuperLabel3, 2);
      this.c1SuperLabel3.Location = new System.Drawing.Point(5, 199);
      this.c1SuperLabel3.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.c1SuperLabel3.Name = "c1SuperLabel3";
      this.c1SuperLabel3.Size = new System.Drawing.Size(179, 21);
      this.c1SuperLabel3.TabIndex = 14;
      this.c1SuperLabel3.Text = "Zertifizierungsantrag gestellt am:";
      this.c1SuperLabel3.UseMnemonic = true;
      // 
      // txtAntrag
      // 
      this.txtAntrag.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.txtAntrag.Location = new System.Drawing.Point(287, 198);
      this.txtAntrag.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.txtAntrag.Name = "txtAntrag";
      this.txtAntrag.ReadOnly = true;
      this.txtAntrag.Size = new System.Drawing.Size(160, 23);
      this.txtAntrag.TabIndex = 15;
      this.txtAntrag.Text = "14.09.2012 15:13:39";
      this.txtAntrag.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // c1SuperLabel5
      // 
      this.c1SuperLabel5.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.c1SuperLabel5.AutoSize = true;
      this.c1SuperLabel5.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.SetColumnSpan(this.c1SuperLabel5, 2);
      this.c1SuperLabel5.Location = new System.Drawing.Point(5, 229);
      this.c1SuperLabel5.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.c1SuperLabel5.Name = "c1SuperLabel5";
      this.c1SuperLabel5.Size = new System.Drawing.Size(187, 21);
      this.c1SuperLabel5.TabIndex = 16;
      this.c1SuperLabel5.Text = "Zertifizierungsantrag bestätigt am:";
      this.c1SuperLabel5.UseMnemonic = true;
      // 
      // txtBestaetigt
      // 
      this.txtBestaetigt.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.txtBestaetigt.Location = new System.Drawing.Point(287, 228);
      this.txtBestaetigt.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.txtBestaetigt.Name = "txtBestaetigt";
      this.txtBestaetigt.ReadOnly = true;
      this.txtBestaetigt.Size = new System.Drawing.Size(160, 23);
      this.txtBestaetigt.TabIndex = 17;
      this.txtBestaetigt.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // c1SuperLabel8
      // 
      this.c1SuperLabel8.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.c1SuperLabel8.AutoSize = true;
      this.c1SuperLabel8.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.SetColumnSpan(this.c1SuperLabel8, 2);
      this.c1SuperLabel8.Location = new System.Drawing.Point(5, 259);
      this.c1SuperLabel8.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.c1SuperLabel8.Name = "c1SuperLabel8";
      this.c1SuperLabel8.Size = new System.Drawing.Size(204, 21);
      this.c1SuperLabel8.TabIndex = 18;
      this.c1SuperLabel8.Text = "Zertifizierungsantwort eingelesen am:";
      this.c1SuperLabel8.UseMnemonic = true;
      // 
      // txtEingelesen
      // 
      this.txtEingelesen.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.txtEingelesen.Location = new System.Drawing.Point(287, 258);
      this.txtEingelesen.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.txtEingelesen.Name = "txtEingelesen";
      this.txtEingelesen.ReadOnly = true;
      this.txtEingelesen.Size = new System.Drawing.Size(160, 23);
      this.txtEingelesen.TabIndex = 19;
      this.txtEingelesen.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // c1SuperLabel9
      // 
      this.c1SuperLabel9.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.c1SuperLabel9.AutoSize = true;
      this.c1SuperLabel9.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.SetColumnSpan(this.c1SuperLabel9, 2);
      this.c1SuperLabel9.Location = new System.Drawing.Point(5, 289);
      this.c1SuperLabel9.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.c1SuperLabel9.Name = "c1SuperLabel9";
      this.c1SuperLabel9.Size = new System.Drawing.Size(113, 21);
      this.c1SuperLabel9.TabIndex = 20;
      this.c1SuperLabel9.Text = "Zertifikat gültig von:";
      this.c1SuperLabel9.UseMnemonic = true;
      // 
      // txtGueltigVon
      // 
      this.txtGueltigVon.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.txtGueltigVon.Location = new System.Drawing.Point(287, 288);
      this.txtGueltigVon.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.txtGueltigVon.Name = "txtGueltigVon";
      this.txtGueltigVon.ReadOnly = true;
      this.txtGueltigVon.Size = new System.Drawing.Size(160, 23);
      this.txtGueltigVon.TabIndex = 21;
      this.txtGueltigVon.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // txtGueltigBis
      // 
      this.txtGueltigBis.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.txtGueltigBis.Location = new System.Drawing.Point(287, 318);
      this.txtGueltigBis.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.txtGueltigBis.Name = "txtGueltigBis";
      this.txtGueltigBis.ReadOnly = true;
      this.txtGueltigBis.Size = new System.Drawing.Size(160, 23);
      this.txtGueltigBis.TabIndex = 23;
      this.txtGueltigBis.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // c1SuperLabel12
      // 
      this.c1SuperLabel12.AutoSize = true;
      this.c1SuperLabel12.BackColor = System.Drawing.Color.Transparent;
      this.c1SuperLabel12.Location = new System.Drawing.Point(11, 568);
      this.c1SuperLabel12.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.c1SuperLabel12.Name = "c1SuperLabel12";
      this.c1SuperLabel12.Size = new System.Drawing.Size(67, 21);
      this.c1SuperLabel12.TabIndex = 28;
      this.c1SuperLabel12.Text = "Verzeichnis:";
      this.c1SuperLabel12.UseMnemonic = true;
      // 
      // lblVerzeichnis
      // 
      this.lblVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblVerzeichnis.BackColor = System.Drawing.Color.Transparent;
      this.lblVerzeichnis.Location = new System.Drawing.Point(124, 568);
      this.lblVerzeichnis.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.lblVerzeichnis.Name = "lblVerzeichnis";
      this.lblVerzeichnis.Size = new System.Drawing.Size(509, 24);
      this.lblVerzeichnis.TabIndex = 29;
      this.lblVerzeichnis.Text = "c1SuperLabel13";
      this.lblVerzeichnis.UseMnemonic = true;
      this.lblVerzeichnis.LinkClicked += new C1.Win.SuperTooltip.C1SuperLabelLinkClickedEventHandler(this.lblVerzeichnis_LinkClicked);
      // 
      // txtSignaturAlgorithmus
      // 
      this.txtSignaturAlgorithmus.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.txtSignaturAlgorithmus.Location = new System.Drawing.Point(287, 378);
      this.txtSignaturAlgorithmus.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.txtSignaturAlgorithmus.Name = "txtSignaturAlgorithmus";
      this.txtSignaturAlgorithmus.ReadOnly = true;
      this.txtSignaturAlgorithmus.Size = new System.Drawing.Size(160, 23);
      this.txtSignaturAlgorithmus.TabIndex = 27;
      this.txtSignaturAlgorithmus.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // c1SuperLabel13
      // 
      this.c1SuperLabel13.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.c1SuperLabel13.AutoSize = true;
      this.c1SuperLabel13.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.SetColumnSpan(this.c1SuperLabel13, 2);
      this.c1SuperLabel13.Location = new System.Drawing.Point(5, 379);
      this.c1SuperLabel13.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.c1SuperLabel13.Name = "c1SuperLabel13";
      this.c1SuperLabel13.Size = new System.Drawing.Size(117, 21);
      this.c1SuperLabel13.TabIndex = 26;
      this.c1SuperLabel13.Text = "Signaturalgorithmus:";
      this.c1SuperLabel13.UseMnemonic = true;
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 4;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 186F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 253F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 103F));
      this.tableLayoutPanel1.Controls.Add(this.lblUebertragungsArt, 0, 16);
      this.tableLayoutPanel1.Controls.Add(this.c1SuperLabel15, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.txtBezeichnung, 2, 0);
      this.tableLayoutPanel1.Controls.Add(this.c1SuperLabel13, 0, 13);
      this.tableLayoutPanel1.Controls.Add(this.lblId, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.c1SuperLabel1, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.c1SuperLabel2, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.c1SuperLabel9, 0, 10);
      this.tableLayoutPanel1.Controls.Add(this.c1SuperLabel4, 0, 4);
      this.tableLayoutPanel1.Controls.Add(this.c1SuperLabel6, 0, 5);
      this.tableLayoutPanel1.Controls.Add(this.c1SuperLabel5, 0, 8);
      this.tableLayoutPanel1.Controls.Add(this.c1SuperLabel3, 0, 7);
      this.tableLayoutPanel1.Controls.Add(this.c1SuperLabel8, 0, 9);
      this.tableLayoutPanel1.Controls.Add(this.picLogo, 3, 0);
      this.tableLayoutPanel1.Controls.Add(this.txtInstitution, 2, 2);
      this.tableLayoutPanel1.Controls.Add(this.txtStrasse, 2, 3);
      this.tableLayoutPanel1.Controls.Add(this.txtOrt, 2, 4);
      this.tableLayoutPanel1.Controls.Add(this.txtTelefon, 2, 5);
      this.tableLayoutPanel1.Controls.Add(this.txtAntrag, 2, 7);
      this.tableLayoutPanel1.Controls.Add(this.txtBestaetigt, 2, 8);
      this.tableLayoutPanel1.Controls.Add(this.txtEingelesen, 2, 9);
      this.tableLayoutPanel1.Controls.Add(this.txtGueltigVon, 2, 10);
      this.tableLayoutPanel1.Controls.Add(this.txtSignaturAlgorithmus, 2, 13);
      this.tableLayoutPanel1.Controls.Add(this.txtId, 2, 1);
      this.tableLayoutPanel1.Controls.Add(this.c1SuperLabel10, 0, 11);
      this.tableLayoutPanel1.Controls.Add(this.txtGueltigBis, 2, 11);
      this.tableLayoutPanel1.Controls.Add(this.c1SuperLabel14, 0, 12);
      this.tableLayoutPanel1.Controls.Add(this.txtSerienNummer, 2, 12);
      this.tableLayoutPanel1.Controls.Add(this.c1SuperLabel16, 0, 14);
      this.tableLayoutPanel1.Controls.Add(this.txtKeyLength, 2, 14);
      this.tableLayoutPanel1.Controls.Add(this.c1SuperLabel11, 0, 15);
      this.tableLayoutPanel1.Location = new System.Drawing.Point(5, 3);
      this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 17;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(636, 557);
      this.tableLayoutPanel1.TabIndex = 0;
      // 
      // lblUebertragungsArt
      // 
      this.lblUebertragungsArt.BackColor = System.Drawing.Color.Transparent;
      this.lblUebertragungsArt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.tableLayoutPanel1.SetColumnSpan(this.lblUebertragungsArt, 4);
      this.lblUebertragungsArt.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblUebertragungsArt.Location = new System.Drawing.Point(5, 468);
      this.lblUebertragungsArt.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.lblUebertragungsArt.Name = "lblUebertragungsArt";
      this.lblUebertragungsArt.Size = new System.Drawing.Size(628, 86);
      this.lblUebertragungsArt.TabIndex = 65;
      this.lblUebertragungsArt.Text = "Versandart:";
      this.lblUebertragungsArt.UseMnemonic = true;
      // 
      // txtInstitution
      // 
      this.txtInstitution.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.tableLayoutPanel1.SetColumnSpan(this.txtInstitution, 2);
      this.txtInstitution.Location = new System.Drawing.Point(287, 63);
      this.txtInstitution.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.txtInstitution.Name = "txtInstitution";
      this.txtInstitution.ReadOnly = true;
      this.txtInstitution.Size = new System.Drawing.Size(346, 23);
      this.txtInstitution.TabIndex = 5;
      // 
      // c1SuperLabel10
      // 
      this.c1SuperLabel10.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.c1SuperLabel10.AutoSize = true;
      this.c1SuperLabel10.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.SetColumnSpan(this.c1SuperLabel10, 2);
      this.c1SuperLabel10.Location = new System.Drawing.Point(5, 319);
      this.c1SuperLabel10.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.c1SuperLabel10.Name = "c1SuperLabel10";
      this.c1SuperLabel10.Size = new System.Drawing.Size(108, 21);
      this.c1SuperLabel10.TabIndex = 22;
      this.c1SuperLabel10.Text = "Zertifikat gültig bis:";
      this.c1SuperLabel10.UseMnemonic = true;
      // 
      // c1SuperLabel14
      // 
      this.c1SuperLabel14.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.c1SuperLabel14.AutoSize = true;
      this.c1SuperLabel14.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.SetColumnSpan(this.c1SuperLabel14, 2);
      this.c1SuperLabel14.Location = new System.Drawing.Point(5, 349);
      this.c1SuperLabel14.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.c1SuperLabel14.Name = "c1SuperLabel14";
      this.c1SuperLabel14.Size = new System.Drawing.Size(87, 21);
      this.c1SuperLabel14.TabIndex = 24;
      this.c1SuperLabel14.Text = "Seriennummer:";
      this.c1SuperLabel14.UseMnemonic = true;
      // 
      // txtSerienNummer
      // 
      this.txtSerienNummer.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.txtSerienNummer.Location = new System.Drawing.Point(287, 348);
      this.txtSerienNummer.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.txtSerienNummer.Name = "txtSerienNummer";
      this.txtSerienNummer.ReadOnly = true;
      this.txtSerienNummer.Size = new System.Drawing.Size(160, 23);
      this.txtSerienNummer.TabIndex = 25;
      this.txtSerienNummer.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // c1SuperLabel16
      // 
      this.c1SuperLabel16.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.c1SuperLabel16.AutoSize = true;
      this.c1SuperLabel16.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.SetColumnSpan(this.c1SuperLabel16, 2);
      this.c1SuperLabel16.Location = new System.Drawing.Point(5, 409);
      this.c1SuperLabel16.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.c1SuperLabel16.Name = "c1SuperLabel16";
      this.c1SuperLabel16.Size = new System.Drawing.Size(83, 21);
      this.c1SuperLabel16.TabIndex = 66;
      this.c1SuperLabel16.Text = "Schlüssellänge";
      this.c1SuperLabel16.UseMnemonic = true;
      // 
      // txtKeyLength
      // 
      this.txtKeyLength.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.txtKeyLength.Location = new System.Drawing.Point(287, 408);
      this.txtKeyLength.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.txtKeyLength.Name = "txtKeyLength";
      this.txtKeyLength.ReadOnly = true;
      this.txtKeyLength.Size = new System.Drawing.Size(160, 23);
      this.txtKeyLength.TabIndex = 67;
      this.txtKeyLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // c1SuperLabel11
      // 
      this.c1SuperLabel11.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.c1SuperLabel11.AutoSize = true;
      this.c1SuperLabel11.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.SetColumnSpan(this.c1SuperLabel11, 2);
      this.c1SuperLabel11.Location = new System.Drawing.Point(5, 439);
      this.c1SuperLabel11.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.c1SuperLabel11.Name = "c1SuperLabel11";
      this.c1SuperLabel11.Size = new System.Drawing.Size(64, 21);
      this.c1SuperLabel11.TabIndex = 64;
      this.c1SuperLabel11.Text = "Versandart:";
      this.c1SuperLabel11.UseMnemonic = true;
      // 
      // cmdCertStore
      // 
      this.cmdCertStore.Location = new System.Drawing.Point(264, 598);
      this.cmdCertStore.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.cmdCertStore.Name = "cmdCertStore";
      this.cmdCertStore.Size = new System.Drawing.Size(223, 35);
      this.cmdCertStore.TabIndex = 30;
      this.cmdCertStore.Text = "Zertifikats&speicher anzeigen";
      this.cmdCertStore.UseVisualStyleBackColor = true;
      this.cmdCertStore.Click += new System.EventHandler(this.cmdCertStore_Click);
      // 
      // ZertifikatEinzelnForm
      // 
      this.AcceptButton = this.cmdOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.CancelButton = this.cmdOk;
      this.ClientSize = new System.Drawing.Size(645, 645);
      this.Controls.Add(this.cmdCertStore);
      this.Controls.Add(this.tableLayoutPanel1);
      this.Controls.Add(this.cmdOk);
      this.Controls.Add(this.c1SuperLabel12);
      this.Controls.Add(this.lblVerzeichnis);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ZertifikatEinzelnForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Eigenschaften des Zertifikats";
      this.Load += new System.EventHandler(this.ZertifikatEinzelnForm_Load);
      this.Shown += new System.EventHandler(this.ZertifikatEinzelnForm_Shown);
      ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    public Button cmdOk;
    public TextBox txtBezeichnung;
    private C1SuperLabel c1SuperLabel15;
    public TextBox txtId;
    private C1SuperLabel c1SuperLabel6;
    private C1SuperLabel c1SuperLabel4;
    private C1SuperLabel c1SuperLabel2;
    private C1SuperLabel c1SuperLabel1;
    public C1SuperLabel lblId;
    public TextBox txtTelefon;
    public TextBox txtOrt;
    public TextBox txtStrasse;
    private C1PictureBox picLogo;
    private C1SuperLabel c1SuperLabel3;
    public TextBox txtAntrag;
    private C1SuperLabel c1SuperLabel5;
    public TextBox txtBestaetigt;
    private C1SuperLabel c1SuperLabel8;
    public TextBox txtEingelesen;
    private C1SuperLabel c1SuperLabel9;
    public TextBox txtGueltigVon;
    public TextBox txtGueltigBis;
    private C1SuperLabel c1SuperLabel12;
    public C1SuperLabel lblVerzeichnis;
    public TextBox txtSignaturAlgorithmus;
    private C1SuperLabel c1SuperLabel13;
    private TableLayoutPanel tableLayoutPanel1;
    public TextBox txtInstitution;
    private C1SuperLabel c1SuperLabel10;
    private C1SuperLabel c1SuperLabel14;
    private TextBox txtSerienNummer;
    public C1SuperLabel lblUebertragungsArt;
    private C1SuperLabel c1SuperLabel16;
    public TextBox txtKeyLength;
    private C1SuperLabel c1SuperLabel11;
    public System.Windows.Forms.Button cmdCertStore;
  }
}
