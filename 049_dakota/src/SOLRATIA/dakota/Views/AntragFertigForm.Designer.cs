namespace Solratia.dakota.Views
{
    partial class AntragFertigForm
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
            this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Location = new System.Drawing.Point(10, 10);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(624, 222);
            this.lblInfo.TabIndex = 1;
            this.lblInfo.Text = "Jetzt ist alles fertig!";
            this.lblInfo.UseMnemonic = true;
            // 
            // AntragFertigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(645, 243);
            this.Controls.Add(this.lblInfo);
            this.Name = "AntragFertigForm";
            this.Text = "AntragFertigForm";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AntragFertigForm_HelpRequested);
            this.ResumeLayout(false);
        }

        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;

        #endregion
    }
}
