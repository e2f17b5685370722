namespace Solratia.dakota.Views
{
    partial class StartseiteForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblLetztesStammdatenUpdate = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblAktivesZertifikat = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.picSolratia = new C1.Win.C1Input.C1PictureBox();
            this.cmdVerarbeiten = new C1.Win.C1Input.C1Button();
            this.cmdBeenden = new C1.Win.C1Input.C1Button();
            this.picDakota = new C1.Win.C1Input.C1PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblHinweisNeueStammdaten = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.lblInfoStammdatenServer = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picSolratia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdVerarbeiten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdBeenden)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDakota)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLetztesStammdatenUpdate
            // 
            this.lblLetztesStammdatenUpdate.AutoSize = true;
            this.lblLetztesStammdatenUpdate.Location = new System.Drawing.Point(218, 192);
            this.lblLetztesStammdatenUpdate.Name = "lblLetztesStammdatenUpdate";
            this.lblLetztesStammdatenUpdate.Size = new System.Drawing.Size(139, 13);
            this.lblLetztesStammdatenUpdate.TabIndex = 20;
            this.lblLetztesStammdatenUpdate.Text = "Letztes Stammdatenupdate:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(218, 160);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 19;
            this.label1.Text = "Aktives Zertifikat:";
            // 
            // lblAktivesZertifikat
            // 
            this.lblAktivesZertifikat.AutoSize = true;
            this.lblAktivesZertifikat.Location = new System.Drawing.Point(313, 160);
            this.lblAktivesZertifikat.Name = "lblAktivesZertifikat";
            this.lblAktivesZertifikat.Size = new System.Drawing.Size(47, 13);
            this.lblAktivesZertifikat.TabIndex = 18;
            this.lblAktivesZertifikat.TabStop = true;
            this.lblAktivesZertifikat.Text = "TestZert";
            this.toolTip1.SetToolTip(this.lblAktivesZertifikat, "Die Eigenschaften des aktiven Zertifikats anzeigen.");
            this.lblAktivesZertifikat.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblAktivesZertifikat_LinkClicked);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 231);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 13);
            this.label2.TabIndex = 21;
            this.label2.Text = "Ein Produkt der";
            // 
            // picSolratia
            // 
            this.picSolratia.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.picSolratia.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSolratia.Image = global::Solratia.dakota.Properties.Resources.solratia_logo;
            this.picSolratia.Location = new System.Drawing.Point(12, 246);
            this.picSolratia.Name = "picSolratia";
            this.picSolratia.Size = new System.Drawing.Size(100, 61);
            this.picSolratia.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSolratia.TabIndex = 15;
            this.picSolratia.TabStop = false;
            this.toolTip1.SetToolTip(this.picSolratia, "Die Programminformation anzeigen.");
            this.picSolratia.Click += new System.EventHandler(this.picSolratia_Click);
            // 
            // cmdVerarbeiten
            // 
            this.cmdVerarbeiten.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdVerarbeiten.Image = global::Solratia.dakota.Properties.Resources.datenVerarbeitenKlein;
            this.cmdVerarbeiten.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdVerarbeiten.Location = new System.Drawing.Point(221, 279);
            this.cmdVerarbeiten.Name = "cmdVerarbeiten";
            this.cmdVerarbeiten.Size = new System.Drawing.Size(129, 28);
            this.cmdVerarbeiten.TabIndex = 17;
            this.cmdVerarbeiten.Text = "     Daten &verarbeiten...";
            this.toolTip1.SetToolTip(this.cmdVerarbeiten, "Die Daten verarbeiten.");
            this.cmdVerarbeiten.UseVisualStyleBackColor = true;
            this.cmdVerarbeiten.Click += new System.EventHandler(this.cmdVerarbeiten_Click);
            // 
            // cmdBeenden
            // 
            this.cmdBeenden.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdBeenden.Image = global::Solratia.dakota.Properties.Resources.beendenKlein;
            this.cmdBeenden.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdBeenden.Location = new System.Drawing.Point(530, 279);
            this.cmdBeenden.Name = "cmdBeenden";
            this.cmdBeenden.Size = new System.Drawing.Size(129, 28);
            this.cmdBeenden.TabIndex = 16;
            this.cmdBeenden.Text = "&Beenden";
            this.toolTip1.SetToolTip(this.cmdBeenden, "Das Programm beenden.");
            this.cmdBeenden.UseVisualStyleBackColor = true;
            this.cmdBeenden.Click += new System.EventHandler(this.cmdBeenden_Click);
            // 
            // picDakota
            // 
            this.picDakota.Image = global::Solratia.dakota.Properties.Resources.solratia_ag;
            this.picDakota.Location = new System.Drawing.Point(221, 10);
            this.picDakota.Name = "picDakota";
            this.picDakota.Size = new System.Drawing.Size(438, 132);
            this.picDakota.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picDakota.TabIndex = 14;
            this.picDakota.TabStop = false;
            // 
            // lblHinweisNeueStammdaten
            // 
            this.lblHinweisNeueStammdaten.AutoSize = true;
            this.lblHinweisNeueStammdaten.BackColor = System.Drawing.Color.Transparent;
            this.lblHinweisNeueStammdaten.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblHinweisNeueStammdaten.Location = new System.Drawing.Point(218, 216);
            this.lblHinweisNeueStammdaten.Name = "lblHinweisNeueStammdaten";
            this.lblHinweisNeueStammdaten.Size = new System.Drawing.Size(145, 19);
            this.lblHinweisNeueStammdaten.TabIndex = 22;
            this.lblHinweisNeueStammdaten.Text = "Neue Stammdaten verfügbar!";
            this.lblHinweisNeueStammdaten.UseMnemonic = true;
            this.lblHinweisNeueStammdaten.Visible = false;
            // 
            // lblInfoStammdatenServer
            // 
            this.lblInfoStammdatenServer.AutoSize = true;
            this.lblInfoStammdatenServer.Location = new System.Drawing.Point(218, 248);
            this.lblInfoStammdatenServer.Name = "lblInfoStammdatenServer";
            this.lblInfoStammdatenServer.Size = new System.Drawing.Size(306, 13);
            this.lblInfoStammdatenServer.TabIndex = 23;
            this.lblInfoStammdatenServer.Text = "Letzte erfolgreiche Verbindung mit dem Stammdaten-Server am:";
            // 
            // StartseiteForm
            // 
            this.AcceptButton = this.cmdVerarbeiten;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(695, 321);
            this.Controls.Add(this.lblInfoStammdatenServer);
            this.Controls.Add(this.lblHinweisNeueStammdaten);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.picSolratia);
            this.Controls.Add(this.lblLetztesStammdatenUpdate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblAktivesZertifikat);
            this.Controls.Add(this.cmdVerarbeiten);
            this.Controls.Add(this.cmdBeenden);
            this.Controls.Add(this.picDakota);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "StartseiteForm";
            this.Text = "Startseite";
            this.Shown += new System.EventHandler(this.StartseiteForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.StartseiteForm_HelpRequested);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.StartseiteForm_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.picSolratia)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdVerarbeiten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdBeenden)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDakota)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public C1.Win.C1Input.C1PictureBox picSolratia;
        public System.Windows.Forms.Label lblLetztesStammdatenUpdate;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.LinkLabel lblAktivesZertifikat;
        private C1.Win.C1Input.C1Button cmdBeenden;
        public C1.Win.C1Input.C1PictureBox picDakota;
        private System.Windows.Forms.Label label2;
        public C1.Win.C1Input.C1Button cmdVerarbeiten;
        private System.Windows.Forms.ToolTip toolTip1;
        private C1.Win.C1SuperTooltip.C1SuperLabel lblHinweisNeueStammdaten;
        public System.Windows.Forms.Label lblInfoStammdatenServer;
    }
}
