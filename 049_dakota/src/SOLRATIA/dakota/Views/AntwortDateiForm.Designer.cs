namespace SOLRATIA.dakota.DakotaGui.Views
{
    partial class AntwortDateiForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">true, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls false.</param>
        protected override void Dispose( bool disposing )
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
            this.components = new System.ComponentModel.Container();
            this.cmdAbbrechen = new C1.Win.C1Input.C1Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.lblDatei = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.cmdDatei = new C1.Win.C1Input.C1Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.cmdAbbrechen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdDatei)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdAbbrechen
            // 
            this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdAbbrechen.Location = new System.Drawing.Point(65, 201);
            this.cmdAbbrechen.Name = "cmdAbbrechen";
            this.cmdAbbrechen.Size = new System.Drawing.Size(85, 26);
            this.cmdAbbrechen.TabIndex = 2;
            this.cmdAbbrechen.Text = "Abbrechen";
            this.cmdAbbrechen.UseVisualStyleBackColor = true;
            this.cmdAbbrechen.VisualStyle = C1.Win.C1Input.VisualStyle.System;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Registrierung";
            // 
            // lblInfo1
            // 
            this.lblInfo1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo1.Location = new System.Drawing.Point(12, 40);
            this.lblInfo1.Name = "lblInfo1";
            this.lblInfo1.Size = new System.Drawing.Size(383, 27);
            this.lblInfo1.TabIndex = 4;
            this.lblInfo1.Text = "Ihr Softwarehaus hat Ihre Lizenz noch nicht freigeschaltet. Senden Sie die";
            // 
            // lblInfo2
            // 
            this.lblInfo2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo2.Location = new System.Drawing.Point(12, 103);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Size = new System.Drawing.Size(383, 35);
            this.lblInfo2.TabIndex = 5;
            this.lblInfo2.Text = "per E-Mail an Ihr Softwarehaus, um dakota freischalten zu lassen. Setzen Sie sich ggf. mit Ihrem Softwarehaus in Verbindung.";
            // 
            // lblDatei
            // 
            this.lblDatei.AutoSize = true;
            this.lblDatei.Location = new System.Drawing.Point(12, 67);
            this.lblDatei.Name = "lblDatei";
            this.lblDatei.Size = new System.Drawing.Size(97, 13);
            this.lblDatei.TabIndex = 6;
            this.lblDatei.TabStop = true;
            this.lblDatei.Text = "Registrierungsdatei";
            this.lblDatei.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblDatei_LinkClicked);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(12, 151);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(383, 35);
            this.label2.TabIndex = 7;
            this.label2.Text = "Wenn Sie die Antwortdatei zu Ihrer Registrierung bereits erhalten haben, können Sie sie jetzt einlesen.";
            // 
            // cmdDatei
            // 
            this.cmdDatei.Image = global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.dateiOeffnenKlein;
            this.cmdDatei.Location = new System.Drawing.Point(192, 201);
            this.cmdDatei.Name = "cmdDatei";
            this.cmdDatei.Size = new System.Drawing.Size(149, 28);
            this.cmdDatei.TabIndex = 8;
            this.cmdDatei.Text = "Antwortdatei &einlesen...";
            this.cmdDatei.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.cmdDatei, "Antwortdatei auswählen und einlesen.");
            this.cmdDatei.UseVisualStyleBackColor = true;
            this.cmdDatei.Click += new System.EventHandler(this.cmdDatei_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog1";
            this.openFileDialog.ShowReadOnly = true;
            // 
            // AntwortDateiForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.cmdAbbrechen;
            this.ClientSize = new System.Drawing.Size(407, 237);
            this.Controls.Add(this.cmdDatei);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblDatei);
            this.Controls.Add(this.lblInfo2);
            this.Controls.Add(this.lblInfo1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmdAbbrechen);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AntwortDateiForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Lizenz noch nicht freigeschaltet";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AntwortDateiForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.cmdAbbrechen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdDatei)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private C1.Win.C1Input.C1Button cmdAbbrechen;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label lblInfo1;
        public System.Windows.Forms.Label lblInfo2;
        public System.Windows.Forms.LinkLabel lblDatei;
        public System.Windows.Forms.Label label2;
        public C1.Win.C1Input.C1Button cmdDatei;
        public System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
