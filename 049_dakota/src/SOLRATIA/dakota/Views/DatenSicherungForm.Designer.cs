using System.Windows.Forms;
namespace Solratia.dakota.Views
{
    partial class DatenSicherungForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Solratia.dakota.Views.DatenSicherungForm));
            this.cmdVerzeichnis = new System.Windows.Forms.Button();
            this.txtVerzeichnis = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.c1SuperLabel1 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.cmdSichern = new System.Windows.Forms.Button();
            this.cmdAbbrechen = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // cmdVerzeichnis
            // 
            this.cmdVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdVerzeichnis.Image = global::Solratia.dakota.Properties.Resources.dateiOeffnenKlein;
            this.cmdVerzeichnis.Location = new System.Drawing.Point(562, 114);
            this.cmdVerzeichnis.Name = "cmdVerzeichnis";
            this.cmdVerzeichnis.Size = new System.Drawing.Size(26, 26);
            this.cmdVerzeichnis.TabIndex = 3;
            this.toolTip1.SetToolTip(this.cmdVerzeichnis, "Ein Verzeichnis auswählen.");
            this.cmdVerzeichnis.UseVisualStyleBackColor = true;
            this.cmdVerzeichnis.Click += new System.EventHandler(this.cmdVerzeichnis_Click);
            // 
            // txtVerzeichnis
            // 
            this.txtVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVerzeichnis.Location = new System.Drawing.Point(132, 117);
            this.txtVerzeichnis.Name = "txtVerzeichnis";
            this.txtVerzeichnis.Size = new System.Drawing.Size(416, 20);
            this.txtVerzeichnis.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 121);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(116, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "&Sicherungsverzeichnis:";
            // 
            // c1SuperLabel1
            // 
            this.c1SuperLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel1.Location = new System.Drawing.Point(10, 154);
            this.c1SuperLabel1.Name = "c1SuperLabel1";
            this.c1SuperLabel1.Size = new System.Drawing.Size(577, 61);
            this.c1SuperLabel1.TabIndex = 4;
            this.c1SuperLabel1.Text = resources.GetString("c1SuperLabel1.Text");
            this.c1SuperLabel1.UseMnemonic = true;
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Images.Add(new C1.Win.C1SuperTooltip.ImageEntry("dateiOeffnenKlein.png", global::Solratia.dakota.Properties.Resources.dateiOeffnenKlein));
            this.lblInfo.Location = new System.Drawing.Point(10, 10);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(577, 100);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = resources.GetString("lblInfo.Text");
            this.lblInfo.UseMnemonic = true;
            // 
            // cmdSichern
            // 
            this.cmdSichern.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSichern.Location = new System.Drawing.Point(500, 223);
            this.cmdSichern.Name = "cmdSichern";
            this.cmdSichern.Size = new System.Drawing.Size(85, 26);
            this.cmdSichern.TabIndex = 5;
            this.cmdSichern.Text = "&Sichern";
            this.toolTip1.SetToolTip(this.cmdSichern, "Die Sicherung starten.");
            this.cmdSichern.UseVisualStyleBackColor = true;
            this.cmdSichern.Visible = false;
            // 
            // cmdAbbrechen
            // 
            this.cmdAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdAbbrechen.Location = new System.Drawing.Point(10, 223);
            this.cmdAbbrechen.Name = "cmdAbbrechen";
            this.cmdAbbrechen.Size = new System.Drawing.Size(85, 26);
            this.cmdAbbrechen.TabIndex = 6;
            this.cmdAbbrechen.Text = "&Abbrechen";
            this.cmdAbbrechen.UseVisualStyleBackColor = true;
            this.cmdAbbrechen.Visible = false;
            this.cmdAbbrechen.Click += new System.EventHandler(this.cmdAbbrechen_Click);
            // 
            // DatenSicherungForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(594, 255);
            this.Controls.Add(this.cmdAbbrechen);
            this.Controls.Add(this.cmdSichern);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.c1SuperLabel1);
            this.Controls.Add(this.cmdVerzeichnis);
            this.Controls.Add(this.txtVerzeichnis);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatenSicherungForm";
            this.Text = "DatenSicherungForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DatenSicherungForm_FormClosing);
            this.Load += new System.EventHandler(this.DatenSicherungForm_Load);
            this.Shown += new System.EventHandler(this.DatenSicherungForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DatenSicherungForm_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button cmdVerzeichnis;
        /// <summary> 
        /// Das Verzeichnis
        /// </summary>
        public System.Windows.Forms.TextBox txtVerzeichnis;
        private System.Windows.Forms.Label label3;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel1;
        /// <summary>
        /// Der Button Sichern
        /// </summary>
        public System.Windows.Forms.Button cmdSichern;
        /// <summary>
        /// Das Info-LAbel
        /// </summary>
        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
        /// <summary>
        /// Der Button Abbrechen
        /// </summary>
        public System.Windows.Forms.Button cmdAbbrechen;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
