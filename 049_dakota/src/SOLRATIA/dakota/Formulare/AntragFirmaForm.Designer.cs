namespace SOLRATIA.dakota.Formulare
{
    partial class AntragFirmaForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblId;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel1;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel2;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel3;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel4;
        public System.Windows.Forms.TextBox txtTelefax;
        public System.Windows.Forms.TextBox txtTelefon;
        public System.Windows.Forms.TextBox txtOrt;
        public System.Windows.Forms.TextBox txtLand;
        public System.Windows.Forms.TextBox txtHausNummer;
        public System.Windows.Forms.TextBox txtStrasse;
        public System.Windows.Forms.TextBox txtInstitution;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel5;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel6;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel7;
        public System.Windows.Forms.TextBox txtPLZ;
        public System.Windows.Forms.TextBox txtId;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button cmdRechnungsEmpfaenger;
        public System.Windows.Forms.Button cmdRegistrierungWiederholen;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AntragFirmaForm));
            this.txtTelefax = new System.Windows.Forms.TextBox();
            this.txtTelefon = new System.Windows.Forms.TextBox();
            this.txtOrt = new System.Windows.Forms.TextBox();
            this.txtLand = new System.Windows.Forms.TextBox();
            this.txtHausNummer = new System.Windows.Forms.TextBox();
            this.txtStrasse = new System.Windows.Forms.TextBox();
            this.txtInstitution = new System.Windows.Forms.TextBox();
            this.lblId = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel1 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel3 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel4 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.txtPLZ = new System.Windows.Forms.TextBox();
            this.c1SuperLabel5 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel6 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel7 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.txtId = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.cmdRechnungsEmpfaenger = new System.Windows.Forms.Button();
            this.cmdRegistrierungWiederholen = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtTelefax
            // 
            this.txtTelefax.Location = new System.Drawing.Point(147, 275);
            this.txtTelefax.Name = "txtTelefax";
            this.txtTelefax.Size = new System.Drawing.Size(164, 20);
            this.txtTelefax.TabIndex = 17;
            // 
            // txtTelefon
            // 
            this.txtTelefon.Location = new System.Drawing.Point(147, 250);
            this.txtTelefon.Name = "txtTelefon";
            this.txtTelefon.Size = new System.Drawing.Size(164, 20);
            this.txtTelefon.TabIndex = 15;
            // 
            // txtOrt
            // 
            this.txtOrt.Location = new System.Drawing.Point(147, 224);
            this.txtOrt.Name = "txtOrt";
            this.txtOrt.Size = new System.Drawing.Size(421, 20);
            this.txtOrt.TabIndex = 13;
            // 
            // txtLand
            // 
            this.txtLand.Location = new System.Drawing.Point(147, 199);
            this.txtLand.Name = "txtLand";
            this.txtLand.Size = new System.Drawing.Size(71, 20);
            this.txtLand.TabIndex = 10;
            this.txtLand.TabStop = false;
            // 
            // txtHausNummer
            // 
            this.txtHausNummer.Location = new System.Drawing.Point(147, 174);
            this.txtHausNummer.Name = "txtHausNummer";
            this.txtHausNummer.Size = new System.Drawing.Size(71, 20);
            this.txtHausNummer.TabIndex = 8;
            // 
            // txtStrasse
            // 
            this.txtStrasse.Location = new System.Drawing.Point(147, 149);
            this.txtStrasse.Name = "txtStrasse";
            this.txtStrasse.Size = new System.Drawing.Size(421, 20);
            this.txtStrasse.TabIndex = 6;
            // 
            // txtInstitution
            // 
            this.txtInstitution.Location = new System.Drawing.Point(147, 124);
            this.txtInstitution.Name = "txtInstitution";
            this.txtInstitution.Size = new System.Drawing.Size(421, 20);
            this.txtInstitution.TabIndex = 4;
            // 
            // lblId
            // 
            this.lblId.AutoSize = true;
            this.lblId.BackColor = System.Drawing.Color.Transparent;
            this.lblId.Location = new System.Drawing.Point(11, 100);
            this.lblId.Name = "lblId";
            this.lblId.Size = new System.Drawing.Size(127, 19);
            this.lblId.TabIndex = 1;
            this.lblId.Text = "&Institutionskennzeichen <font color=\'red\'>*</font>:";
            this.lblId.UseMnemonic = true;
            // 
            // c1SuperLabel1
            // 
            this.c1SuperLabel1.AutoSize = true;
            this.c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel1.Location = new System.Drawing.Point(11, 125);
            this.c1SuperLabel1.Name = "c1SuperLabel1";
            this.c1SuperLabel1.Size = new System.Drawing.Size(90, 19);
            this.c1SuperLabel1.TabIndex = 3;
            this.c1SuperLabel1.Text = "Name der F&irma <font color=\'red\'>*</font>:";
            this.c1SuperLabel1.UseMnemonic = true;
            // 
            // c1SuperLabel2
            // 
            this.c1SuperLabel2.AutoSize = true;
            this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel2.Location = new System.Drawing.Point(11, 150);
            this.c1SuperLabel2.Name = "c1SuperLabel2";
            this.c1SuperLabel2.Size = new System.Drawing.Size(47, 19);
            this.c1SuperLabel2.TabIndex = 5;
            this.c1SuperLabel2.Text = "&Straße <font color=\'red\'>*</font>:";
            this.c1SuperLabel2.UseMnemonic = true;
            // 
            // c1SuperLabel3
            // 
            this.c1SuperLabel3.AutoSize = true;
            this.c1SuperLabel3.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel3.Location = new System.Drawing.Point(11, 175);
            this.c1SuperLabel3.Name = "c1SuperLabel3";
            this.c1SuperLabel3.Size = new System.Drawing.Size(78, 19);
            this.c1SuperLabel3.TabIndex = 7;
            this.c1SuperLabel3.Text = "&Hausnummer <font color=\'red\'>*</font>:";
            this.c1SuperLabel3.UseMnemonic = true;
            // 
            // c1SuperLabel4
            // 
            this.c1SuperLabel4.AutoSize = true;
            this.c1SuperLabel4.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel4.Location = new System.Drawing.Point(11, 200);
            this.c1SuperLabel4.Name = "c1SuperLabel4";
            this.c1SuperLabel4.Size = new System.Drawing.Size(65, 19);
            this.c1SuperLabel4.TabIndex = 9;
            this.c1SuperLabel4.Text = "Land/&PLZ <font color=\'red\'>*</font>:";
            this.c1SuperLabel4.UseMnemonic = true;
            // 
            // txtPLZ
            // 
            this.txtPLZ.Location = new System.Drawing.Point(222, 199);
            this.txtPLZ.Name = "txtPLZ";
            this.txtPLZ.Size = new System.Drawing.Size(89, 20);
            this.txtPLZ.TabIndex = 11;
            // 
            // c1SuperLabel5
            // 
            this.c1SuperLabel5.AutoSize = true;
            this.c1SuperLabel5.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel5.Location = new System.Drawing.Point(11, 225);
            this.c1SuperLabel5.Name = "c1SuperLabel5";
            this.c1SuperLabel5.Size = new System.Drawing.Size(30, 19);
            this.c1SuperLabel5.TabIndex = 12;
            this.c1SuperLabel5.Text = "&Ort <font color=\'red\'>*</font>:";
            this.c1SuperLabel5.UseMnemonic = true;
            // 
            // c1SuperLabel6
            // 
            this.c1SuperLabel6.AutoSize = true;
            this.c1SuperLabel6.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel6.Location = new System.Drawing.Point(11, 250);
            this.c1SuperLabel6.Name = "c1SuperLabel6";
            this.c1SuperLabel6.Size = new System.Drawing.Size(52, 19);
            this.c1SuperLabel6.TabIndex = 14;
            this.c1SuperLabel6.Text = "&Telefon <font color=\'red\'>*</font>:";
            this.c1SuperLabel6.UseMnemonic = true;
            // 
            // c1SuperLabel7
            // 
            this.c1SuperLabel7.AutoSize = true;
            this.c1SuperLabel7.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel7.Location = new System.Drawing.Point(11, 276);
            this.c1SuperLabel7.Name = "c1SuperLabel7";
            this.c1SuperLabel7.Size = new System.Drawing.Size(44, 19);
            this.c1SuperLabel7.TabIndex = 16;
            this.c1SuperLabel7.Text = "Telefa&x:";
            this.c1SuperLabel7.UseMnemonic = true;
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Location = new System.Drawing.Point(10, 10);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(554, 82);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = resources.GetString("lblInfo.Text");
            this.lblInfo.UseMnemonic = true;
            // 
            // txtId
            // 
            this.txtId.Location = new System.Drawing.Point(147, 98);
            this.txtId.Name = "txtId";
            this.txtId.Size = new System.Drawing.Size(100, 20);
            this.txtId.TabIndex = 2;
            // 
            // cmdRechnungsEmpfaenger
            // 
            this.cmdRechnungsEmpfaenger.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdRechnungsEmpfaenger.Location = new System.Drawing.Point(355, 305);
            this.cmdRechnungsEmpfaenger.Name = "cmdRechnungsEmpfaenger";
            this.cmdRechnungsEmpfaenger.Size = new System.Drawing.Size(209, 26);
            this.cmdRechnungsEmpfaenger.TabIndex = 18;
            this.cmdRechnungsEmpfaenger.Text = "Abweichender &Rechnungsempfänger...";
            this.toolTip.SetToolTip(this.cmdRechnungsEmpfaenger, "Abweichende Rechnungsadresse erfassen.");
            this.cmdRechnungsEmpfaenger.UseVisualStyleBackColor = true;
            this.cmdRechnungsEmpfaenger.Click += new System.EventHandler(this.cmdRechnungsEmpfaenger_Click);
            // 
            // cmdRegistrierungWiederholen
            // 
            this.cmdRegistrierungWiederholen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdRegistrierungWiederholen.Location = new System.Drawing.Point(147, 305);
            this.cmdRegistrierungWiederholen.Name = "cmdRegistrierungWiederholen";
            this.cmdRegistrierungWiederholen.Size = new System.Drawing.Size(164, 26);
            this.cmdRegistrierungWiederholen.TabIndex = 19;
            this.cmdRegistrierungWiederholen.Text = "Registrierung &wiederholen...";
            this.toolTip.SetToolTip(this.cmdRegistrierungWiederholen, "Beantragen des Zertifikats abbrechen und die Registrierung wiederholen.");
            this.cmdRegistrierungWiederholen.UseVisualStyleBackColor = true;
            // 
            // AntragFirmaForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(581, 342);
            this.Controls.Add(this.cmdRegistrierungWiederholen);
            this.Controls.Add(this.cmdRechnungsEmpfaenger);
            this.Controls.Add(this.txtId);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.c1SuperLabel7);
            this.Controls.Add(this.c1SuperLabel6);
            this.Controls.Add(this.c1SuperLabel5);
            this.Controls.Add(this.txtPLZ);
            this.Controls.Add(this.c1SuperLabel4);
            this.Controls.Add(this.c1SuperLabel3);
            this.Controls.Add(this.c1SuperLabel2);
            this.Controls.Add(this.c1SuperLabel1);
            this.Controls.Add(this.lblId);
            this.Controls.Add(this.txtTelefax);
            this.Controls.Add(this.txtTelefon);
            this.Controls.Add(this.txtOrt);
            this.Controls.Add(this.txtLand);
            this.Controls.Add(this.txtHausNummer);
            this.Controls.Add(this.txtStrasse);
            this.Controls.Add(this.txtInstitution);
            this.Name = "AntragFirmaForm";
            this.Text = "FirmaForm";
            this.Load += new System.EventHandler(this.AntragFirmaForm_Load);
            this.Shown += new System.EventHandler(this.AntragFirmaForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AntragFirmaForm_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
