namespace SOLRATIA.dakota.DakotaGui.Views
{
    partial class EinstellungenSicherungForm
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
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            c1SuperLabel2 = new C1.Win.SuperTooltip.C1SuperLabel();
            chkArchiv = new System.Windows.Forms.CheckBox();
            cmdVerzeichnis = new System.Windows.Forms.Button();
            txtVerzeichnis = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            lblTage2 = new System.Windows.Forms.Label();
            udTage = new System.Windows.Forms.NumericUpDown();
            lblTage1 = new System.Windows.Forms.Label();
            optDeaktivieren = new System.Windows.Forms.RadioButton();
            optHinweis = new System.Windows.Forms.RadioButton();
            label1 = new System.Windows.Forms.Label();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            ((System.ComponentModel.ISupportInitialize)udTage).BeginInit();
            SuspendLayout();
            // 
            // c1SuperLabel2
            // 
            c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
            c1SuperLabel2.Location = new System.Drawing.Point(10, 10);
            c1SuperLabel2.Name = "c1SuperLabel2";
            c1SuperLabel2.Size = new System.Drawing.Size(330, 23);
            c1SuperLabel2.TabIndex = 0;
            c1SuperLabel2.Text = "<b>Einstellungen für die Sicherung</b>";
            c1SuperLabel2.UseMnemonic = true;
            // 
            // chkArchiv
            // 
            chkArchiv.AutoSize = true;
            chkArchiv.Location = new System.Drawing.Point(15, 71);
            chkArchiv.Name = "chkArchiv";
            chkArchiv.Size = new System.Drawing.Size(169, 17);
            chkArchiv.TabIndex = 4;
            chkArchiv.Text = "Archivierte Dateien &mitsichern.";
            chkArchiv.UseVisualStyleBackColor = true;
            chkArchiv.CheckStateChanged += ControlValueChanged;
            // 
            // cmdVerzeichnis
            // 
            cmdVerzeichnis.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmdVerzeichnis.Image = Core.Properties.Resources.dateiOeffnenKlein;
            cmdVerzeichnis.Location = new System.Drawing.Point(433, 35);
            cmdVerzeichnis.Name = "cmdVerzeichnis";
            cmdVerzeichnis.Size = new System.Drawing.Size(26, 26);
            cmdVerzeichnis.TabIndex = 3;
            toolTip1.SetToolTip(cmdVerzeichnis, "Ein Verzeichnis auswählen.");
            cmdVerzeichnis.UseVisualStyleBackColor = true;
            cmdVerzeichnis.Click += cmdVerzeichnis_Click;
            // 
            // txtVerzeichnis
            // 
            txtVerzeichnis.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtVerzeichnis.Location = new System.Drawing.Point(83, 38);
            txtVerzeichnis.Name = "txtVerzeichnis";
            txtVerzeichnis.Size = new System.Drawing.Size(345, 20);
            txtVerzeichnis.TabIndex = 2;
            txtVerzeichnis.TextChanged += ControlValueChanged;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(13, 41);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(64, 13);
            label3.TabIndex = 1;
            label3.Text = "&Verzeichnis:";
            // 
            // lblTage2
            // 
            lblTage2.AutoSize = true;
            lblTage2.Location = new System.Drawing.Point(110, 128);
            lblTage2.Name = "lblTage2";
            lblTage2.Size = new System.Drawing.Size(254, 13);
            lblTage2.TabIndex = 8;
            lblTage2.Text = "Tage auf das Durchführen der Sicherung hinweisen.";
            // 
            // udTage
            // 
            udTage.Location = new System.Drawing.Point(60, 124);
            udTage.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            udTage.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            udTage.Name = "udTage";
            udTage.Size = new System.Drawing.Size(44, 20);
            udTage.TabIndex = 7;
            udTage.Value = new decimal(new int[] { 1, 0, 0, 0 });
            udTage.ValueChanged += udTage_ValueChanged;
            // 
            // lblTage1
            // 
            lblTage1.AutoSize = true;
            lblTage1.Location = new System.Drawing.Point(28, 128);
            lblTage1.Name = "lblTage1";
            lblTage1.Size = new System.Drawing.Size(24, 13);
            lblTage1.TabIndex = 6;
            lblTage1.Text = "A&lle";
            // 
            // optDeaktivieren
            // 
            optDeaktivieren.AutoSize = true;
            optDeaktivieren.Location = new System.Drawing.Point(12, 150);
            optDeaktivieren.Name = "optDeaktivieren";
            optDeaktivieren.Size = new System.Drawing.Size(132, 17);
            optDeaktivieren.TabIndex = 9;
            optDeaktivieren.TabStop = true;
            optDeaktivieren.Text = "Kein Hinweis anzeigen";
            optDeaktivieren.UseVisualStyleBackColor = true;
            optDeaktivieren.CheckedChanged += option_CheckedChanged;
            // 
            // optHinweis
            // 
            optHinweis.AutoSize = true;
            optHinweis.Location = new System.Drawing.Point(15, 101);
            optHinweis.Name = "optHinweis";
            optHinweis.Size = new System.Drawing.Size(242, 17);
            optHinweis.TabIndex = 5;
            optHinweis.TabStop = true;
            optHinweis.Text = "Auf das Durchführen der Sicherung &hinweisen";
            optHinweis.UseVisualStyleBackColor = true;
            optHinweis.CheckedChanged += option_CheckedChanged;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(28, 170);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(365, 13);
            label1.TabIndex = 11;
            label1.Text = "Das Durchführen der Sicherung wird über das Menü manuell vorgenommen.";
            // 
            // EinstellungenSicherungForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(465, 273);
            Controls.Add(label1);
            Controls.Add(lblTage2);
            Controls.Add(udTage);
            Controls.Add(lblTage1);
            Controls.Add(optDeaktivieren);
            Controls.Add(optHinweis);
            Controls.Add(chkArchiv);
            Controls.Add(cmdVerzeichnis);
            Controls.Add(txtVerzeichnis);
            Controls.Add(label3);
            Controls.Add(c1SuperLabel2);
            Name = "EinstellungenSicherungForm";
            Text = "EinstellungenDatensicherungForm";
            Load += EinstellungenSicherungForm_Load;
            HelpRequested += EinstellungenSicherungForm_HelpRequested;
            Enter += EinstellungenSicherungForm_Enter;
            ((System.ComponentModel.ISupportInitialize)udTage).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel2;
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
