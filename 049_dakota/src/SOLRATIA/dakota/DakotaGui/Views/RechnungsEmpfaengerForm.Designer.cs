namespace SOLRATIA.dakota.DakotaGui.Views;

partial class RechnungsEmpfaengerForm
{
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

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
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RechnungsEmpfaengerForm));
		this.toolTip = new System.Windows.Forms.ToolTip(this.components);
		this.cmdLoeschen = new System.Windows.Forms.Button();
		this.lblInfo = new C1.Win.SuperTooltip.C1SuperLabel();
		this.c1SuperLabel5 = new C1.Win.SuperTooltip.C1SuperLabel();
		this.txtPLZ = new System.Windows.Forms.TextBox();
		this.c1SuperLabel4 = new C1.Win.SuperTooltip.C1SuperLabel();
		this.c1SuperLabel3 = new C1.Win.SuperTooltip.C1SuperLabel();
		this.c1SuperLabel2 = new C1.Win.SuperTooltip.C1SuperLabel();
		this.c1SuperLabel1 = new C1.Win.SuperTooltip.C1SuperLabel();
		this.txtOrt = new System.Windows.Forms.TextBox();
		this.txtLand = new System.Windows.Forms.TextBox();
		this.txtHausNummer = new System.Windows.Forms.TextBox();
		this.txtStrasse = new System.Windows.Forms.TextBox();
		this.txtInstitution = new System.Windows.Forms.TextBox();
		this.c1SuperLabel8 = new C1.Win.SuperTooltip.C1SuperLabel();
		this.txtNachname = new System.Windows.Forms.TextBox();
		this.c1SuperLabel9 = new C1.Win.SuperTooltip.C1SuperLabel();
		this.txtVorname = new System.Windows.Forms.TextBox();
		this.cmdOk = new C1.Win.Input.C1Button();
		this.cmdAbbrechen = new C1.Win.Input.C1Button();
		this.lblPostfach = new C1.Win.SuperTooltip.C1SuperLabel();
		this.txtPostfach = new System.Windows.Forms.TextBox();
		((System.ComponentModel.ISupportInitialize)(this.cmdOk)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.cmdAbbrechen)).BeginInit();
		this.SuspendLayout();
		// 
		// cmdLoeschen
		// 
		this.cmdLoeschen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.cmdLoeschen.Location = new System.Drawing.Point(147, 319);
		this.cmdLoeschen.Name = "cmdLoeschen";
		this.cmdLoeschen.Size = new System.Drawing.Size(166, 26);
		this.cmdLoeschen.TabIndex = 20;
		this.cmdLoeschen.Text = "Eingabefelder &löschen...";
		this.toolTip.SetToolTip(this.cmdLoeschen, "Die Eingabefelder löschen.");
		this.cmdLoeschen.UseVisualStyleBackColor = true;
		this.cmdLoeschen.Click += new System.EventHandler(this.cmdLoeschen_Click);
		// 
		// lblInfo
		// 
		this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.lblInfo.BackColor = System.Drawing.Color.Transparent;
		this.lblInfo.Location = new System.Drawing.Point(12, 12);
		this.lblInfo.Name = "lblInfo";
		this.lblInfo.Size = new System.Drawing.Size(558, 82);
		this.lblInfo.TabIndex = 0;
		this.lblInfo.Text = string.Empty;
		this.lblInfo.UseMnemonic = true;
		// 
		// c1SuperLabel5
		// 
		this.c1SuperLabel5.AutoSize = true;
		this.c1SuperLabel5.BackColor = System.Drawing.Color.Transparent;
		this.c1SuperLabel5.Location = new System.Drawing.Point(13, 281);
		this.c1SuperLabel5.Name = "c1SuperLabel5";
		this.c1SuperLabel5.Size = new System.Drawing.Size(23, 19);
		this.c1SuperLabel5.TabIndex = 18;
		this.c1SuperLabel5.Text = "&Ort:";
		this.c1SuperLabel5.UseMnemonic = true;
		// 
		// txtPLZ
		// 
		this.txtPLZ.Location = new System.Drawing.Point(224, 255);
		this.txtPLZ.Name = "txtPLZ";
		this.txtPLZ.Size = new System.Drawing.Size(89, 20);
		this.txtPLZ.TabIndex = 17;
		// 
		// c1SuperLabel4
		// 
		this.c1SuperLabel4.AutoSize = true;
		this.c1SuperLabel4.BackColor = System.Drawing.Color.Transparent;
		this.c1SuperLabel4.Location = new System.Drawing.Point(13, 256);
		this.c1SuperLabel4.Name = "c1SuperLabel4";
		this.c1SuperLabel4.Size = new System.Drawing.Size(58, 19);
		this.c1SuperLabel4.TabIndex = 15;
		this.c1SuperLabel4.Text = "Land/&PLZ:";
		this.c1SuperLabel4.UseMnemonic = true;
		// 
		// c1SuperLabel3
		// 
		this.c1SuperLabel3.AutoSize = true;
		this.c1SuperLabel3.BackColor = System.Drawing.Color.Transparent;
		this.c1SuperLabel3.Location = new System.Drawing.Point(13, 203);
		this.c1SuperLabel3.Name = "c1SuperLabel3";
		this.c1SuperLabel3.Size = new System.Drawing.Size(71, 19);
		this.c1SuperLabel3.TabIndex = 11;
		this.c1SuperLabel3.Text = "&Hausnummer:";
		this.c1SuperLabel3.UseMnemonic = true;
		// 
		// c1SuperLabel2
		// 
		this.c1SuperLabel2.AutoSize = true;
		this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
		this.c1SuperLabel2.Location = new System.Drawing.Point(13, 178);
		this.c1SuperLabel2.Name = "c1SuperLabel2";
		this.c1SuperLabel2.Size = new System.Drawing.Size(40, 19);
		this.c1SuperLabel2.TabIndex = 9;
		this.c1SuperLabel2.Text = "&Straße:";
		this.c1SuperLabel2.UseMnemonic = true;
		// 
		// c1SuperLabel1
		// 
		this.c1SuperLabel1.AutoSize = true;
		this.c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
		this.c1SuperLabel1.Location = new System.Drawing.Point(13, 152);
		this.c1SuperLabel1.Name = "c1SuperLabel1";
		this.c1SuperLabel1.Size = new System.Drawing.Size(83, 19);
		this.c1SuperLabel1.TabIndex = 7;
		this.c1SuperLabel1.Text = "Name der F&irma:";
		this.c1SuperLabel1.UseMnemonic = true;
		// 
		// txtOrt
		// 
		this.txtOrt.Location = new System.Drawing.Point(149, 280);
		this.txtOrt.Name = "txtOrt";
		this.txtOrt.Size = new System.Drawing.Size(421, 20);
		this.txtOrt.TabIndex = 19;
		// 
		// txtLand
		// 
		this.txtLand.Location = new System.Drawing.Point(149, 255);
		this.txtLand.Name = "txtLand";
		this.txtLand.Size = new System.Drawing.Size(71, 20);
		this.txtLand.TabIndex = 16;
		this.txtLand.TabStop = false;
		// 
		// txtHausNummer
		// 
		this.txtHausNummer.Location = new System.Drawing.Point(149, 202);
		this.txtHausNummer.Name = "txtHausNummer";
		this.txtHausNummer.Size = new System.Drawing.Size(71, 20);
		this.txtHausNummer.TabIndex = 12;
		// 
		// txtStrasse
		// 
		this.txtStrasse.Location = new System.Drawing.Point(149, 177);
		this.txtStrasse.Name = "txtStrasse";
		this.txtStrasse.Size = new System.Drawing.Size(421, 20);
		this.txtStrasse.TabIndex = 10;
		// 
		// txtInstitution
		// 
		this.txtInstitution.Location = new System.Drawing.Point(149, 151);
		this.txtInstitution.Name = "txtInstitution";
		this.txtInstitution.Size = new System.Drawing.Size(421, 20);
		this.txtInstitution.TabIndex = 8;
		// 
		// c1SuperLabel8
		// 
		this.c1SuperLabel8.AutoSize = true;
		this.c1SuperLabel8.BackColor = System.Drawing.Color.Transparent;
		this.c1SuperLabel8.Location = new System.Drawing.Point(13, 125);
		this.c1SuperLabel8.Name = "c1SuperLabel8";
		this.c1SuperLabel8.Size = new System.Drawing.Size(61, 19);
		this.c1SuperLabel8.TabIndex = 5;
		this.c1SuperLabel8.Text = "Na&chname:";
		this.c1SuperLabel8.UseMnemonic = true;
		// 
		// txtNachname
		// 
		this.txtNachname.Location = new System.Drawing.Point(149, 125);
		this.txtNachname.Name = "txtNachname";
		this.txtNachname.Size = new System.Drawing.Size(421, 20);
		this.txtNachname.TabIndex = 6;
		// 
		// c1SuperLabel9
		// 
		this.c1SuperLabel9.AutoSize = true;
		this.c1SuperLabel9.BackColor = System.Drawing.Color.Transparent;
		this.c1SuperLabel9.Location = new System.Drawing.Point(13, 100);
		this.c1SuperLabel9.Name = "c1SuperLabel9";
		this.c1SuperLabel9.Size = new System.Drawing.Size(51, 19);
		this.c1SuperLabel9.TabIndex = 3;
		this.c1SuperLabel9.Text = "&Vorname:";
		this.c1SuperLabel9.UseMnemonic = true;
		// 
		// txtVorname
		// 
		this.txtVorname.Location = new System.Drawing.Point(149, 100);
		this.txtVorname.Name = "txtVorname";
		this.txtVorname.Size = new System.Drawing.Size(421, 20);
		this.txtVorname.TabIndex = 4;
		// 
		// cmdOk
		// 
		this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.cmdOk.Location = new System.Drawing.Point(392, 319);
		this.cmdOk.Name = "cmdOk";
		this.cmdOk.Size = new System.Drawing.Size(85, 26);
		this.cmdOk.TabIndex = 21;
		this.cmdOk.Text = "OK";
		this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
		// 
		// cmdAbbrechen
		// 
		this.cmdAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdAbbrechen.Location = new System.Drawing.Point(483, 319);
		this.cmdAbbrechen.Name = "cmdAbbrechen";
		this.cmdAbbrechen.Size = new System.Drawing.Size(85, 26);
		this.cmdAbbrechen.TabIndex = 22;
		this.cmdAbbrechen.Text = "Abbrechen";
		// 
		// lblPostfach
		// 
		this.lblPostfach.AutoSize = true;
		this.lblPostfach.BackColor = System.Drawing.Color.Transparent;
		this.lblPostfach.Location = new System.Drawing.Point(13, 228);
		this.lblPostfach.Name = "lblPostfach";
		this.lblPostfach.Size = new System.Drawing.Size(51, 19);
		this.lblPostfach.TabIndex = 13;
		this.lblPostfach.Text = "Pos&tfach:";
		this.lblPostfach.UseMnemonic = true;
		// 
		// txtPostfach
		// 
		this.txtPostfach.Location = new System.Drawing.Point(149, 227);
		this.txtPostfach.Name = "txtPostfach";
		this.txtPostfach.Size = new System.Drawing.Size(164, 20);
		this.txtPostfach.TabIndex = 14;
		// 
		// RechnungsEmpfaengerForm
		// 
		this.AcceptButton = this.cmdOk;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.Color.White;
		this.CancelButton = this.cmdAbbrechen;
		this.ClientSize = new System.Drawing.Size(584, 357);
		this.Controls.Add(this.lblPostfach);
		this.Controls.Add(this.txtPostfach);
		this.Controls.Add(this.cmdLoeschen);
		this.Controls.Add(this.cmdOk);
		this.Controls.Add(this.cmdAbbrechen);
		this.Controls.Add(this.c1SuperLabel8);
		this.Controls.Add(this.txtNachname);
		this.Controls.Add(this.c1SuperLabel9);
		this.Controls.Add(this.txtVorname);
		this.Controls.Add(this.lblInfo);
		this.Controls.Add(this.c1SuperLabel5);
		this.Controls.Add(this.txtPLZ);
		this.Controls.Add(this.c1SuperLabel4);
		this.Controls.Add(this.c1SuperLabel3);
		this.Controls.Add(this.c1SuperLabel2);
		this.Controls.Add(this.c1SuperLabel1);
		this.Controls.Add(this.txtOrt);
		this.Controls.Add(this.txtLand);
		this.Controls.Add(this.txtHausNummer);
		this.Controls.Add(this.txtStrasse);
		this.Controls.Add(this.txtInstitution);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "RechnungsEmpfaengerForm";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "RechnungsEmpfaengerForm";
			this.Load += new System.EventHandler(this.RechnungsEmpfaengerForm_Load);
			this.Shown += new System.EventHandler(this.RechnungsEmpfaengerForm_Shown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.RechnungsEmpfaengerForm_HelpRequested);
		((System.ComponentModel.ISupportInitialize)(this.cmdOk)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.cmdAbbrechen)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	private System.Windows.Forms.ToolTip toolTip;
	public C1.Win.SuperTooltip.C1SuperLabel lblInfo;
	private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel5;
	public System.Windows.Forms.TextBox txtPLZ;
	private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel4;
	private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel3;
	private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel2;
	private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel1;
	public System.Windows.Forms.TextBox txtOrt;
	public System.Windows.Forms.TextBox txtLand;
	public System.Windows.Forms.TextBox txtHausNummer;
	public System.Windows.Forms.TextBox txtStrasse;
	public System.Windows.Forms.TextBox txtInstitution;
	private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel8;
	public System.Windows.Forms.TextBox txtNachname;
	private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel9;
	public System.Windows.Forms.TextBox txtVorname;
	private C1.Win.Input.C1Button cmdOk;
	private C1.Win.Input.C1Button cmdAbbrechen;
	private System.Windows.Forms.Button cmdLoeschen;
	private System.String info = string.Empty;
	private C1.Win.SuperTooltip.C1SuperLabel lblPostfach;
	public System.Windows.Forms.TextBox txtPostfach;
	#endregion
}
