namespace Solratia.dakota.Views
{
    partial class AntragIntroForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AntragIntroForm));
            this.lblInfo3 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.lblInfo4 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.lblInfo1 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.lblInfo2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.SuspendLayout();
            // 
            // lblInfo3
            // 
            this.lblInfo3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
             | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo3.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo3.Location = new System.Drawing.Point(10, 195);
            this.lblInfo3.Name = "lblInfo3";
            this.lblInfo3.Size = new System.Drawing.Size(690, 118);
            this.lblInfo3.TabIndex = 8;
            this.lblInfo3.Text = resources.GetString("lblInfo3.Text");
            this.lblInfo3.UseMnemonic = true;
            this.lblInfo3.LinkClicked += new C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventHandler(this.c1SuperLabel3_LinkClicked);
            // 
            // lblInfo4
            // 
            this.lblInfo4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
             | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo4.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo4.Location = new System.Drawing.Point(10, 73);
            this.lblInfo4.Name = "lblInfo4";
            this.lblInfo4.Size = new System.Drawing.Size(690, 116);
            this.lblInfo4.TabIndex = 7;
            this.lblInfo4.Text = resources.GetString("lblInfo4.Text");
            this.lblInfo4.UseMnemonic = true;
            // 
            // lblInfo1
            // 
            this.lblInfo1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
             | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo1.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo1.Location = new System.Drawing.Point(10, 10);
            this.lblInfo1.Name = "lblInfo1";
            this.lblInfo1.Size = new System.Drawing.Size(690, 57);
            this.lblInfo1.TabIndex = 6;
            this.lblInfo1.Text = "In den folgenden Schritten wird dakota nun einen Antrag auf Zertifizierung erstell" +
                "en. Dieses Zertifikat dient der Sicherheit bei der Übertragung Ihrer personenbez" +
                "ogenen Daten.";
            this.lblInfo1.UseMnemonic = true;
            // 
            // lblInfo2
            // 
            this.lblInfo2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
             | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo2.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo2.Location = new System.Drawing.Point(10, 328);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Size = new System.Drawing.Size(690, 39);
            this.lblInfo2.TabIndex = 9;
            this.lblInfo2.Text = "Wählen Sie <b>\"Weiter\"</b>, um den Antrag zu beginnen.\n" +
                "\n";
            this.lblInfo2.UseMnemonic = true;
            // 
            // AntragIntroForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(699, 401);
            this.Controls.Add(this.lblInfo2);
            this.Controls.Add(this.lblInfo3);
            this.Controls.Add(this.lblInfo4);
            this.Controls.Add(this.lblInfo1);
            this.Name = "AntragIntroForm";
            this.Text = "AntragIntroForm";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AntragIntroForm_HelpRequested);
            this.ResumeLayout(false);
        }

        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo1;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo2;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo3;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo4;

        #endregion
    }
}
