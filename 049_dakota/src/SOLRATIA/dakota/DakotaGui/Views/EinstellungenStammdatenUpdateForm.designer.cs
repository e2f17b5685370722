namespace SOLRATIA.dakota.DakotaGui.Views
{
    partial class EinstellungenStammdatenUpdateForm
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
            c1SuperLabel2 = new C1.Win.SuperTooltip.C1SuperLabel();
            optHinweis = new System.Windows.Forms.RadioButton();
            optAutomatischDurchfuehren = new System.Windows.Forms.RadioButton();
            optDeaktivieren = new System.Windows.Forms.RadioButton();
            lblManuell = new System.Windows.Forms.Label();
            lblTage1 = new System.Windows.Forms.Label();
            udTage = new System.Windows.Forms.NumericUpDown();
            lblTage2 = new System.Windows.Forms.Label();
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
            c1SuperLabel2.Text = "<b>Einstellungen für das Aktualisieren der Stammdaten</b>";
            c1SuperLabel2.UseMnemonic = true;
            // 
            // optHinweis
            // 
            optHinweis.AutoSize = true;
            optHinweis.Location = new System.Drawing.Point(14, 38);
            optHinweis.Name = "optHinweis";
            optHinweis.Size = new System.Drawing.Size(254, 17);
            optHinweis.TabIndex = 1;
            optHinweis.TabStop = true;
            optHinweis.Text = "Auf das Aktualisieren der Stammdaten &hinweisen";
            optHinweis.UseVisualStyleBackColor = true;
            optHinweis.CheckedChanged += option_CheckedChanged;
            // 
            // optAutomatischDurchfuehren
            // 
            optAutomatischDurchfuehren.AutoSize = true;
            optAutomatischDurchfuehren.Location = new System.Drawing.Point(14, 88);
            optAutomatischDurchfuehren.Name = "optAutomatischDurchfuehren";
            optAutomatischDurchfuehren.Size = new System.Drawing.Size(206, 17);
            optAutomatischDurchfuehren.TabIndex = 5;
            optAutomatischDurchfuehren.TabStop = true;
            optAutomatischDurchfuehren.Text = "Stammdaten automatisch a&ktualisieren";
            optAutomatischDurchfuehren.UseVisualStyleBackColor = true;
            optAutomatischDurchfuehren.CheckedChanged += option_CheckedChanged;
            // 
            // optDeaktivieren
            // 
            optDeaktivieren.AutoSize = true;
            optDeaktivieren.Location = new System.Drawing.Point(14, 116);
            optDeaktivieren.Name = "optDeaktivieren";
            optDeaktivieren.Size = new System.Drawing.Size(132, 17);
            optDeaktivieren.TabIndex = 6;
            optDeaktivieren.TabStop = true;
            optDeaktivieren.Text = "Kein Hinweis anzeigen";
            optDeaktivieren.UseVisualStyleBackColor = true;
            optDeaktivieren.CheckedChanged += option_CheckedChanged;
            // 
            // lblManuell
            // 
            lblManuell.AutoSize = true;
            lblManuell.Location = new System.Drawing.Point(28, 138);
            lblManuell.Name = "lblManuell";
            lblManuell.Size = new System.Drawing.Size(377, 13);
            lblManuell.TabIndex = 7;
            lblManuell.Text = "Das Aktualisieren der Stammdaten wird über das Menü manuell vorgenommen.";
            // 
            // lblTage1
            // 
            lblTage1.AutoSize = true;
            lblTage1.Location = new System.Drawing.Point(28, 65);
            lblTage1.Name = "lblTage1";
            lblTage1.Size = new System.Drawing.Size(24, 13);
            lblTage1.TabIndex = 2;
            lblTage1.Text = "A&lle";
            // 
            // udTage
            // 
            udTage.Location = new System.Drawing.Point(58, 61);
            udTage.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            udTage.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            udTage.Name = "udTage";
            udTage.Size = new System.Drawing.Size(44, 20);
            udTage.TabIndex = 3;
            udTage.Value = new decimal(new int[] { 1, 0, 0, 0 });
            udTage.ValueChanged += udTage_ValueChanged;
            // 
            // lblTage2
            // 
            lblTage2.AutoSize = true;
            lblTage2.Location = new System.Drawing.Point(108, 65);
            lblTage2.Name = "lblTage2";
            lblTage2.Size = new System.Drawing.Size(266, 13);
            lblTage2.TabIndex = 4;
            lblTage2.Text = "Tage auf das Aktualisieren der Stammdaten hinweisen.";
            // 
            // EinstellungenStammdatenUpdateForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(489, 177);
            Controls.Add(lblTage2);
            Controls.Add(udTage);
            Controls.Add(lblTage1);
            Controls.Add(lblManuell);
            Controls.Add(optDeaktivieren);
            Controls.Add(optAutomatischDurchfuehren);
            Controls.Add(c1SuperLabel2);
            Controls.Add(optHinweis);
            Name = "EinstellungenStammdatenUpdateForm";
            Text = "EinstellungenStammdatenUpdateForm";
            Load += EinstellungenStammdatenUpdateForm_Load;
            HelpRequested += EinstellungenStammdatenUpdateForm_HelpRequested;
            Enter += EinstellungenStammdatenUpdateForm_Enter;
            ((System.ComponentModel.ISupportInitialize)udTage).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel2;
        public System.Windows.Forms.RadioButton optHinweis;
        public System.Windows.Forms.RadioButton optAutomatischDurchfuehren;
        public System.Windows.Forms.RadioButton optDeaktivieren;
        public System.Windows.Forms.Label lblManuell;
        public System.Windows.Forms.Label lblTage1;
        public System.Windows.Forms.NumericUpDown udTage;
        public System.Windows.Forms.Label lblTage2;
    }
}
