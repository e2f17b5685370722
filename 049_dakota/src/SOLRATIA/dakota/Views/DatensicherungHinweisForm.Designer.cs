using System;
using System.Windows.Forms;
namespace Solratia.dakota.Views
{
    partial class DatensicherungHinweisForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Solratia.dakota.Views.DatensicherungHinweisForm));
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.cmdEinstellungen = new System.Windows.Forms.Button();
            this.cmdNein = new System.Windows.Forms.Button();
            this.cmdJa = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // picLogo
            // 
            this.picLogo.BackColor = System.Drawing.Color.White;
            this.picLogo.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.picLogo.Image = global::Solratia.dakota.Properties.Resources.programmInfo;
            this.picLogo.InitialImage = global::Solratia.dakota.Properties.Resources.programmInfo;
            this.picLogo.Location = new System.Drawing.Point(9, 10);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(48, 48);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picLogo.TabIndex = 69;
            this.picLogo.TabStop = false;
            // 
            // lblInfo
            // 
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Location = new System.Drawing.Point(61, 10);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(283, 167);
            this.lblInfo.TabIndex = 68;
            this.lblInfo.Text = resources.GetString("lblInfo.Text");
            this.lblInfo.UseMnemonic = true;
            // 
            // cmdEinstellungen
            // 
            this.cmdEinstellungen.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEinstellungen.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdEinstellungen.Location = new System.Drawing.Point(239, 183);
            this.cmdEinstellungen.Name = "cmdEinstellungen";
            this.cmdEinstellungen.Size = new System.Drawing.Size(89, 26);
            this.cmdEinstellungen.TabIndex = 67;
            this.cmdEinstellungen.Text = "&Einstellungen...";
            this.toolTip1.SetToolTip(this.cmdEinstellungen, "Die Einstellungen für die Sicherung ändern.");
            this.cmdEinstellungen.UseVisualStyleBackColor = false;
            this.cmdEinstellungen.Click += new System.EventHandler(this.cmdEinstellungen_Click);
            // 
            // cmdNein
            // 
            this.cmdNein.BackColor = System.Drawing.SystemColors.Control;
            this.cmdNein.DialogResult = System.Windows.Forms.DialogResult.No;
            this.cmdNein.Location = new System.Drawing.Point(146, 183);
            this.cmdNein.Name = "cmdNein";
            this.cmdNein.Size = new System.Drawing.Size(85, 26);
            this.cmdNein.TabIndex = 66;
            this.cmdNein.Text = "&Nein";
            this.cmdNein.UseVisualStyleBackColor = false;
            this.cmdNein.Click += new System.EventHandler(this.cmdNein_Click);
            // 
            // cmdJa
            // 
            this.cmdJa.BackColor = System.Drawing.SystemColors.Control;
            this.cmdJa.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.cmdJa.Location = new System.Drawing.Point(51, 183);
            this.cmdJa.Name = "cmdJa";
            this.cmdJa.Size = new System.Drawing.Size(85, 26);
            this.cmdJa.TabIndex = 65;
            this.cmdJa.Text = "&Ja";
            this.cmdJa.UseVisualStyleBackColor = false;
            this.cmdJa.Click += new System.EventHandler(this.cmdJa_Click);
            // 
            // DatensicherungHinweisForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(356, 225);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.cmdEinstellungen);
            this.Controls.Add(this.cmdNein);
            this.Controls.Add(this.cmdJa);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatensicherungHinweisForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DatensicherungHinweisForm";
            this.Shown += new System.EventHandler(this.StammdatenHinweisForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox picLogo;
        /// <summary>
        /// Das Info-Label
        /// </summary>
        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
        private System.Windows.Forms.Button cmdEinstellungen;
        private System.Windows.Forms.Button cmdNein;
        private System.Windows.Forms.Button cmdJa;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
