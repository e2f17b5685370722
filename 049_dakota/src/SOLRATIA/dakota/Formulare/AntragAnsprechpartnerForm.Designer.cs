namespace SOLRATIA.dakota.Formulare
{
    partial class AntragAnsprechpartnerForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AntragAnsprechpartnerForm));
            this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel1 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.txtVorname = new System.Windows.Forms.TextBox();
            this.c1SuperLabel3 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.txtNachname = new System.Windows.Forms.TextBox();
            this.lblEmailAdresse = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.txtEmailAdresse = new System.Windows.Forms.TextBox();
            this.cboAnrede = new System.Windows.Forms.ComboBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Location = new System.Drawing.Point(10, 10);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(575, 132);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = resources.GetString("lblInfo.Text");
            this.lblInfo.UseMnemonic = true;
            // 
            // c1SuperLabel1
            // 
            this.c1SuperLabel1.AutoSize = true;
            this.c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel1.Location = new System.Drawing.Point(11, 147);
            this.c1SuperLabel1.Name = "c1SuperLabel1";
            this.c1SuperLabel1.Size = new System.Drawing.Size(50, 19);
            this.c1SuperLabel1.TabIndex = 1;
            this.c1SuperLabel1.Text = "An&rede <font color='red'>*</font>:";
            this.c1SuperLabel1.UseMnemonic = true;
            // 
            // c1SuperLabel2
            // 
            this.c1SuperLabel2.AutoSize = true;
            this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel2.Location = new System.Drawing.Point(11, 172);
            this.c1SuperLabel2.Name = "c1SuperLabel2";
            this.c1SuperLabel2.Size = new System.Drawing.Size(58, 19);
            this.c1SuperLabel2.TabIndex = 3;
            this.c1SuperLabel2.Text = "&Vorname <font color='red'>*</font>:";
            this.c1SuperLabel2.UseMnemonic = true;
            // 
            // txtVorname
            // 
            this.txtVorname.Location = new System.Drawing.Point(105, 172);
            this.txtVorname.Name = "txtVorname";
            this.txtVorname.Size = new System.Drawing.Size(421, 20);
            this.txtVorname.TabIndex = 4;
            // 
            // c1SuperLabel3
            // 
            this.c1SuperLabel3.AutoSize = true;
            this.c1SuperLabel3.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel3.Location = new System.Drawing.Point(10, 197);
            this.c1SuperLabel3.Name = "c1SuperLabel3";
            this.c1SuperLabel3.Size = new System.Drawing.Size(68, 19);
            this.c1SuperLabel3.TabIndex = 5;
            this.c1SuperLabel3.Text = "Na&chname <font color='red'>*</font>:";
            this.c1SuperLabel3.UseMnemonic = true;
            // 
            // txtNachname
            // 
            this.txtNachname.Location = new System.Drawing.Point(105, 197);
            this.txtNachname.Name = "txtNachname";
            this.txtNachname.Size = new System.Drawing.Size(421, 20);
            this.txtNachname.TabIndex = 6;
            // 
            // lblEmailAdresse
            // 
            this.lblEmailAdresse.AutoSize = true;
            this.lblEmailAdresse.BackColor = System.Drawing.Color.Transparent;
            this.lblEmailAdresse.Location = new System.Drawing.Point(10, 222);
            this.lblEmailAdresse.Name = "lblEmailAdresse";
            this.lblEmailAdresse.Size = new System.Drawing.Size(86, 19);
            this.lblEmailAdresse.TabIndex = 7;
            this.lblEmailAdresse.Text = "&E-Mail-Adresse <font color='red'>*</font>:";
            this.lblEmailAdresse.UseMnemonic = true;
            // 
            // txtEmailAdresse
            // 
            this.txtEmailAdresse.Location = new System.Drawing.Point(105, 222);
            this.txtEmailAdresse.Name = "txtEmailAdresse";
            this.txtEmailAdresse.Size = new System.Drawing.Size(421, 20);
            this.txtEmailAdresse.TabIndex = 8;
            // 
            // cboAnrede
            // 
            this.cboAnrede.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cboAnrede.FormattingEnabled = true;
            this.cboAnrede.Location = new System.Drawing.Point(105, 147);
            this.cboAnrede.Name = "cboAnrede";
            this.cboAnrede.Size = new System.Drawing.Size(84, 21);
            this.cboAnrede.TabIndex = 2;
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            // 
            // AntragAnsprechpartnerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(595, 252);
            this.Controls.Add(this.cboAnrede);
            this.Controls.Add(this.lblEmailAdresse);
            this.Controls.Add(this.txtEmailAdresse);
            this.Controls.Add(this.c1SuperLabel3);
            this.Controls.Add(this.txtNachname);
            this.Controls.Add(this.c1SuperLabel2);
            this.Controls.Add(this.txtVorname);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.c1SuperLabel1);
            this.Name = "AntragAnsprechpartnerForm";
            this.Text = "AntragAnsprechpartnerForm";
            this.Load += new System.EventHandler(this.AntragAnsprechpartnerForm_Load);
            this.Shown += new System.EventHandler(this.AntragAnsprechpartnerForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AntragAnsprechpartnerForm_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel1;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel2;
        public System.Windows.Forms.TextBox txtVorname;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel3;
        public System.Windows.Forms.TextBox txtNachname;
        public System.Windows.Forms.TextBox txtEmailAdresse;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblEmailAdresse;
        public System.Windows.Forms.ComboBox cboAnrede;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
