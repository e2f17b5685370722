namespace SOLRATIA.dakota.DakotaGui.Views
{
    partial class AntragVersandErfolgreichForm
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
            this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Location = new System.Drawing.Point(10, 10);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(624, 222);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "dakota.ag hat Ihren Zertifizierungsantrag erfolgreich an das SOLRATIA Trust Center übermittelt!<br>\r\n<br>\r\nBitte überprüfen Sie den ausgedruckten Zertifizierungsantrag unter";
            this.lblInfo.UseMnemonic = true;
            this.lblInfo.LinkClicked += new C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventHandler(this.lblInfo_LinkClicked);
            // 
            // AntragVersandErfolgreichForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(645, 243);
            this.Controls.Add(this.lblInfo);
            this.Name = "AntragVersandErfolgreichForm";
            this.ShowInTaskbar = false;
            this.Text = "AntragVersandErfolgreichForm";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AntragVersandErfolgreichForm_HelpRequested);
            this.ResumeLayout(false);
        }

        #endregion

        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
    }
}
