namespace Solratia.dakota.Views
{
    using Solratia.dakota.Properties;

    partial class EinstellungenEntschluesselnForm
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
            this.chkVsNrVerarbeiten = new System.Windows.Forms.CheckBox();
            this.lblVsNr = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.cmdEingangsVerzeichnis = new System.Windows.Forms.Button();
            this.txtEingangsVerzeichnis = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmdAusgangsVerzeichnis = new System.Windows.Forms.Button();
            this.txtAusgangsVerzeichnis = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkVsNrAnzeigen = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // chkVsNrVerarbeiten
            // 
            this.chkVsNrVerarbeiten.AutoSize = true;
            this.chkVsNrVerarbeiten.Location = new System.Drawing.Point(14, 133);
            this.chkVsNrVerarbeiten.Name = "chkVsNrVerarbeiten";
            this.chkVsNrVerarbeiten.Size = new System.Drawing.Size(273, 17);
            this.chkVsNrVerarbeiten.TabIndex = 8;
            this.chkVsNrVerarbeiten.Text = "Rück&gemeldete Versicherungsnummern verarbeiten.";
            this.chkVsNrVerarbeiten.UseVisualStyleBackColor = true;
            this.chkVsNrVerarbeiten.CheckStateChanged += new System.EventHandler(this.chkVsNrVerarbeiten_CheckStateChanged);
            // 
            // lblVsNr
            // 
            this.lblVsNr.BackColor = System.Drawing.Color.Transparent;
            this.lblVsNr.Location = new System.Drawing.Point(10, 108);
            this.lblVsNr.Name = "lblVsNr";
            this.lblVsNr.Size = new System.Drawing.Size(477, 19);
            this.lblVsNr.TabIndex = 7;
            this.lblVsNr.Text = "<b>Einstellungen für rückgemeldete Versicherungsnummern</b>";            
            this.lblVsNr.UseMnemonic = true;
            // 
            // c1SuperLabel2
            // 
            this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel2.Location = new System.Drawing.Point(10, 10);
            this.c1SuperLabel2.Name = "c1SuperLabel2";
            this.c1SuperLabel2.Size = new System.Drawing.Size(442, 23);
            this.c1SuperLabel2.TabIndex = 0;
            this.c1SuperLabel2.Text = "<b>Einstellungen für die Verzeichnisse zum Entschlüsseln</b>";
            this.c1SuperLabel2.UseMnemonic = true;
            // 
            // cmdEingangsVerzeichnis
            // 
            this.cmdEingangsVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdEingangsVerzeichnis.Image = Resources.dateiOeffnenKlein;
            this.cmdEingangsVerzeichnis.Location = new System.Drawing.Point(469, 34);
            this.cmdEingangsVerzeichnis.Name = "cmdEingangsVerzeichnis";
            this.cmdEingangsVerzeichnis.Size = new System.Drawing.Size(26, 26);
            this.cmdEingangsVerzeichnis.TabIndex = 3;
            this.toolTip1.SetToolTip(this.cmdEingangsVerzeichnis, "Ein Verzeichnis auswählen.");
            this.cmdEingangsVerzeichnis.UseVisualStyleBackColor = true;
            this.cmdEingangsVerzeichnis.Click += new System.EventHandler(this.cmdEingangsVerzeichnis_Click);
            // 
            // txtEingangsVerzeichnis
            // 
            this.txtEingangsVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEingangsVerzeichnis.Location = new System.Drawing.Point(123, 38);
            this.txtEingangsVerzeichnis.Name = "txtEingangsVerzeichnis";
            this.txtEingangsVerzeichnis.Size = new System.Drawing.Size(341, 20);
            this.txtEingangsVerzeichnis.TabIndex = 2;
            this.txtEingangsVerzeichnis.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(107, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "E&ingangsverzeichnis:";
            // 
            // cmdAusgangsVerzeichnis
            // 
            this.cmdAusgangsVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAusgangsVerzeichnis.Image = Resources.dateiOeffnenKlein;
            this.cmdAusgangsVerzeichnis.Location = new System.Drawing.Point(469, 66);
            this.cmdAusgangsVerzeichnis.Name = "cmdAusgangsVerzeichnis";
            this.cmdAusgangsVerzeichnis.Size = new System.Drawing.Size(26, 26);
            this.cmdAusgangsVerzeichnis.TabIndex = 6;
            this.toolTip1.SetToolTip(this.cmdAusgangsVerzeichnis, "Ein Verzeichnis auswählen.");
            this.cmdAusgangsVerzeichnis.UseVisualStyleBackColor = true;
            this.cmdAusgangsVerzeichnis.Click += new System.EventHandler(this.cmdAusgangsVerzeichnis_Click);
            // 
            // txtAusgangsVerzeichnis
            // 
            this.txtAusgangsVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAusgangsVerzeichnis.Location = new System.Drawing.Point(123, 69);
            this.txtAusgangsVerzeichnis.Name = "txtAusgangsVerzeichnis";
            this.txtAusgangsVerzeichnis.Size = new System.Drawing.Size(341, 20);
            this.txtAusgangsVerzeichnis.TabIndex = 5;
            this.txtAusgangsVerzeichnis.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 73);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "A&usgangsverzeichnis:";
            // 
            // chkVsNrAnzeigen
            // 
            this.chkVsNrAnzeigen.AutoSize = true;
            this.chkVsNrAnzeigen.Location = new System.Drawing.Point(14, 156);
            this.chkVsNrAnzeigen.Name = "chkVsNrAnzeigen";
            this.chkVsNrAnzeigen.Size = new System.Drawing.Size(263, 17);
            this.chkVsNrAnzeigen.TabIndex = 9;
            this.chkVsNrAnzeigen.Text = "Rück&gemeldete Versicherungsnummern anzeigen.";
            this.chkVsNrAnzeigen.UseVisualStyleBackColor = true;
            this.chkVsNrAnzeigen.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // EinstellungenEntschluesselnForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(498, 237);
            this.Controls.Add(this.chkVsNrAnzeigen);
            this.Controls.Add(this.cmdAusgangsVerzeichnis);
            this.Controls.Add(this.txtAusgangsVerzeichnis);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkVsNrVerarbeiten);
            this.Controls.Add(this.lblVsNr);
            this.Controls.Add(this.c1SuperLabel2);
            this.Controls.Add(this.cmdEingangsVerzeichnis);
            this.Controls.Add(this.txtEingangsVerzeichnis);
            this.Controls.Add(this.label3);
            this.Name = "EinstellungenEntschluesselnForm";
            this.Text = "EinstellungenEntschluesselnForm";
            this.Load += new System.EventHandler(this.EinstellungenEntschluesselnForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EinstellungenEntschluesselnForm_HelpRequested);
            this.Enter += new System.EventHandler(this.EinstellungenEntschluesselnForm_Enter);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public System.Windows.Forms.CheckBox chkVsNrVerarbeiten;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel2;
        private System.Windows.Forms.Button cmdEingangsVerzeichnis;
        public System.Windows.Forms.TextBox txtEingangsVerzeichnis;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button cmdAusgangsVerzeichnis;
        public System.Windows.Forms.TextBox txtAusgangsVerzeichnis;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.CheckBox chkVsNrAnzeigen;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblVsNr;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
