namespace Solratia.dakota.Views
{
    using Solratia.dakota.Properties;

    partial class EinstellungenSicherungForm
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

        #region Windows Form Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.c1SuperLabel2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.chkArchiv = new System.Windows.Forms.CheckBox();
            this.cmdVerzeichnis = new System.Windows.Forms.Button();
            this.txtVerzeichnis = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblTage2 = new System.Windows.Forms.Label();
            this.udTage = new System.Windows.Forms.NumericUpDown();
            this.lblTage1 = new System.Windows.Forms.Label();
            this.optDeaktivieren = new System.Windows.Forms.RadioButton();
            this.optHinweis = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.udTage.BeginInit();
            this.SuspendLayout();
            // 
            // c1SuperLabel2
            // 
            this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel2.Location = new System.Drawing.Point(10, 10);
            this.c1SuperLabel2.Name = "c1SuperLabel2";
            this.c1SuperLabel2.Size = new System.Drawing.Size(330, 23);
            this.c1SuperLabel2.TabIndex = 0;
            this.c1SuperLabel2.Text = "<b>Einstellungen für die Sicherung</b>";
            this.c1SuperLabel2.UseMnemonic = true;
            // 
            // chkArchiv
            // 
            this.chkArchiv.AutoSize = true;
            this.chkArchiv.Location = new System.Drawing.Point(15, 71);
            this.chkArchiv.Name = "chkArchiv";
            this.chkArchiv.Size = new System.Drawing.Size(169, 17);
            this.chkArchiv.TabIndex = 4;
            this.chkArchiv.Text = "Archivierte Dateien &mitsichern.";
            this.chkArchiv.UseVisualStyleBackColor = true;
            this.chkArchiv.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // cmdVerzeichnis
            // 
            this.cmdVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdVerzeichnis.Image = Resources.dateiOeffnenKlein;
            this.cmdVerzeichnis.Location = new System.Drawing.Point(433, 35);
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
            this.txtVerzeichnis.Location = new System.Drawing.Point(83, 38);
            this.txtVerzeichnis.Name = "txtVerzeichnis";
            this.txtVerzeichnis.Size = new System.Drawing.Size(345, 20);
            this.txtVerzeichnis.TabIndex = 2;
            this.txtVerzeichnis.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "&Verzeichnis:";
            // 
            // lblTage2
            // 
            this.lblTage2.AutoSize = true;
            this.lblTage2.Location = new System.Drawing.Point(110, 128);
            this.lblTage2.Name = "lblTage2";
            this.lblTage2.Size = new System.Drawing.Size(254, 13);
            this.lblTage2.TabIndex = 8;
            this.lblTage2.Text = "Tage auf das Durchführen der Sicherung hinweisen.";
            // 
            // udTage
            // 
            this.udTage.Location = new System.Drawing.Point(60, 124);
            this.udTage.Maximum = new decimal(new int[] {120, 0, 0, 0});
            this.udTage.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.udTage.Name = "udTage";
            this.udTage.Size = new System.Drawing.Size(44, 20);
            this.udTage.TabIndex = 7;
            this.udTage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.udTage.Value = new decimal(new int[] {1, 0, 0, 0});
            this.udTage.ValueChanged += new System.EventHandler(this.udTage_ValueChanged);
            // 
            // lblTage1
            // 
            this.lblTage1.AutoSize = true;
            this.lblTage1.Location = new System.Drawing.Point(28, 128);
            this.lblTage1.Name = "lblTage1";
            this.lblTage1.Size = new System.Drawing.Size(24, 13);
            this.lblTage1.TabIndex = 6;
            this.lblTage1.Text = "A&lle";
            // 
            // optDeaktivieren
            // 
            this.optDeaktivieren.AutoSize = true;
            this.optDeaktivieren.Location = new System.Drawing.Point(12, 150);
            this.optDeaktivieren.Name = "optDeaktivieren";
            this.optDeaktivieren.Size = new System.Drawing.Size(132, 17);
            this.optDeaktivieren.TabIndex = 9;
            this.optDeaktivieren.TabStop = true;
            this.optDeaktivieren.Text = "Kein Hinweis anzeigen";
            this.optDeaktivieren.UseVisualStyleBackColor = true;
            this.optDeaktivieren.CheckedChanged += new System.EventHandler(this.option_CheckedChanged);
            // 
            // optHinweis
            // 
            this.optHinweis.AutoSize = true;
            this.optHinweis.Location = new System.Drawing.Point(15, 101);
            this.optHinweis.Name = "optHinweis";
            this.optHinweis.Size = new System.Drawing.Size(242, 17);
            this.optHinweis.TabIndex = 5;
            this.optHinweis.TabStop = true;
            this.optHinweis.Text = "Auf das Durchführen der Sicherung &hinweisen";
            this.optHinweis.UseVisualStyleBackColor = true;
            this.optHinweis.CheckedChanged += new System.EventHandler(this.option_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 170);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(365, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Das Durchführen der Sicherung wird über das Menü manuell vorgenommen.";
            // 
            // EinstellungenSicherungForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(465, 273);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblTage2);
            this.Controls.Add(this.udTage);
            this.Controls.Add(this.lblTage1);
            this.Controls.Add(this.optDeaktivieren);
            this.Controls.Add(this.optHinweis);
            this.Controls.Add(this.chkArchiv);
            this.Controls.Add(this.cmdVerzeichnis);
            this.Controls.Add(this.txtVerzeichnis);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.c1SuperLabel2);
            this.Name = "EinstellungenSicherungForm";
            this.Text = "EinstellungenDatensicherungForm";
            this.Load += new System.EventHandler(this.EinstellungenSicherungForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EinstellungenSicherungForm_HelpRequested);
            this.Enter += new System.EventHandler(this.EinstellungenSicherungForm_Enter);
            this.udTage.EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel2;
        public System.Windows.Forms.CheckBox chkArchiv;
        private System.Windows.Forms.Button cmdVerzeichnis;
        public System.Windows.Forms.TextBox txtVerzeichnis;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.Label lblTage2;
        public System.Windows.Forms.NumericUpDown udTage;
        public System.Windows.Forms.Label lblTage1;
        public System.Windows.Forms.RadioButton optDeaktivieren;
        public System.Windows.Forms.RadioButton optHinweis;
        public System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
