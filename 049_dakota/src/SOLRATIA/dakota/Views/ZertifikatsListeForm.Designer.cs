namespace Solratia.dakota.Views
{
    partial class ZertifikatsListeForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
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

        #region NET-Framework CCA generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listZertifikate = new System.Windows.Forms.ListView();
            this.cmdEntfernen = new System.Windows.Forms.Button();
            this.cmdEigenschaften = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextEigenschaften = new System.Windows.Forms.ToolStripMenuItem();
            this.contextStandard = new System.Windows.Forms.ToolStripMenuItem();
            this.contextAktiv = new System.Windows.Forms.ToolStripMenuItem();
            this.contextEntfernen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cboStandard = new System.Windows.Forms.ComboBox();
            this.cboAktiv = new System.Windows.Forms.ComboBox();
            this.c1SuperLabel1 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.lblStandard = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel4 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.cmdAbbrechen = new System.Windows.Forms.Button();
            this.cmdOk = new System.Windows.Forms.Button();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listZertifikate
            // 
            this.listZertifikate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listZertifikate.FullRowSelect = true;
            this.listZertifikate.HideSelection = false;
            this.listZertifikate.Location = new System.Drawing.Point(2, 77);
            this.listZertifikate.MultiSelect = false;
            this.listZertifikate.Name = "listZertifikate";
            this.listZertifikate.Size = new System.Drawing.Size(624, 193);
            this.listZertifikate.TabIndex = 6;
            this.listZertifikate.UseCompatibleStateImageBehavior = false;
            this.listZertifikate.View = System.Windows.Forms.View.Details;
            this.listZertifikate.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listZertifikate_ColumnClick);
            this.listZertifikate.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listZertifikate_MouseDoubleClick);
            this.listZertifikate.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listZertifikate_MouseClick);
            this.listZertifikate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listZertifikate_KeyDown);
            this.listZertifikate.SelectedIndexChanged += new System.EventHandler(this.listZertifikate_SelectedIndexChanged);
            // 
            // cmdEntfernen
            // 
            this.cmdEntfernen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdEntfernen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdEntfernen.Image = global::Solratia.dakota.Properties.Resources.loeschenKlein;
            this.cmdEntfernen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdEntfernen.Location = new System.Drawing.Point(630, 121);
            this.cmdEntfernen.Name = "cmdEntfernen";
            this.cmdEntfernen.Size = new System.Drawing.Size(113, 26);
            this.cmdEntfernen.TabIndex = 8;
            this.cmdEntfernen.Text = "     Ent&fernen...";
            this.toolTip1.SetToolTip(this.cmdEntfernen, "Das markierte Zertifikat entfernen.");
            this.cmdEntfernen.UseVisualStyleBackColor = true;
            this.cmdEntfernen.Click += new System.EventHandler(this.cmdEntfernen_Click);
            // 
            // cmdEigenschaften
            // 
            this.cmdEigenschaften.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdEigenschaften.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdEigenschaften.Image = global::Solratia.dakota.Properties.Resources.eigenschaftenKlein;
            this.cmdEigenschaften.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdEigenschaften.Location = new System.Drawing.Point(630, 89);
            this.cmdEigenschaften.Name = "cmdEigenschaften";
            this.cmdEigenschaften.Size = new System.Drawing.Size(113, 26);
            this.cmdEigenschaften.TabIndex = 7;
            this.cmdEigenschaften.Text = "   &Eigenschaften...";
            this.toolTip1.SetToolTip(this.cmdEigenschaften, "Die Eigenschaften des markierten Zertifikats anzeigen.");
            this.cmdEigenschaften.UseVisualStyleBackColor = true;
            this.cmdEigenschaften.Click += new System.EventHandler(this.cmdEigenschaften_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextEigenschaften,
            this.contextStandard,
            this.contextAktiv,
            this.contextEntfernen});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(237, 92);
            // 
            // contextEigenschaften
            // 
            this.contextEigenschaften.Image = global::Solratia.dakota.Properties.Resources.eigenschaftenKlein;
            this.contextEigenschaften.Name = "contextEigenschaften";
            this.contextEigenschaften.Size = new System.Drawing.Size(236, 22);
            this.contextEigenschaften.Text = "Eigenschaften anzeigen";
            this.contextEigenschaften.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // contextStandard
            // 
            this.contextStandard.Image = global::Solratia.dakota.Properties.Resources.zertifikatKleinStandard;
            this.contextStandard.Name = "contextStandard";
            this.contextStandard.Size = new System.Drawing.Size(236, 22);
            this.contextStandard.Text = "Als Standardzertifikat festlegen";
            this.contextStandard.Click += new System.EventHandler(this.contextStandard_Click);
            // 
            // contextAktiv
            // 
            this.contextAktiv.Image = global::Solratia.dakota.Properties.Resources.zertifikatKleinAktiv;
            this.contextAktiv.Name = "contextAktiv";
            this.contextAktiv.Size = new System.Drawing.Size(236, 22);
            this.contextAktiv.Text = "Als aktives Zertifikat festlegen";
            this.contextAktiv.Click += new System.EventHandler(this.contextAktiv_Click);
            //
            // contextEntfernen
            //
            this.contextEntfernen.Image = global::Solratia.dakota.Properties.Resources.loeschenKlein;
            this.contextEntfernen.Name = "contextEntfernen";
            this.contextEntfernen.Size = new System.Drawing.Size(236, 22);
            this.contextEntfernen.Text = "Zertifikat entfernen..";
            this.contextEntfernen.Click += new System.EventHandler(this.contextEntfernen_Click);
            // 
            // cboStandard
            // 
            this.cboStandard.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboStandard.FormattingEnabled = true;
            this.cboStandard.Location = new System.Drawing.Point(490, 10);
            this.cboStandard.Name = "cboStandard";
            this.cboStandard.Size = new System.Drawing.Size(136, 21);
            this.cboStandard.TabIndex = 2;
            this.toolTip1.SetToolTip(this.cboStandard, "Das Zertifikat auswählen, dass beim Programmstart immer genutzt werden soll.");
            // 
            // cboAktiv
            // 
            this.cboAktiv.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboAktiv.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAktiv.FormattingEnabled = true;
            this.cboAktiv.Location = new System.Drawing.Point(490, 39);
            this.cboAktiv.Name = "cboAktiv";
            this.cboAktiv.Size = new System.Drawing.Size(136, 21);
            this.cboAktiv.TabIndex = 5;
            this.toolTip1.SetToolTip(this.cboAktiv, "Das Zertifikat auswählen, dass für die aktuelle Verarbeitung genutzt werden soll." +
        "");
            // 
            // c1SuperLabel1
            // 
            this.c1SuperLabel1.AutoSize = true;
            this.c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel1.Images.Add(new C1.Win.C1SuperTooltip.ImageEntry("zertifikatKleinStandard.png", global::Solratia.dakota.Properties.Resources.zertifikatKleinStandard));
            this.c1SuperLabel1.Location = new System.Drawing.Point(377, 8);
            this.c1SuperLabel1.Name = "c1SuperLabel1";
            this.c1SuperLabel1.Size = new System.Drawing.Size(107, 25);
            this.c1SuperLabel1.TabIndex = 1;
            this.c1SuperLabel1.Text = "<img src=\'res://zertifikatKleinStandard.png\'> &Standardzertifikat:";
            this.c1SuperLabel1.UseMnemonic = true;
            // 
            // c1SuperLabel2
            // 
            this.c1SuperLabel2.AutoSize = true;
            this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel2.Images.Add(new C1.Win.C1SuperTooltip.ImageEntry("zertifikatKleinAktiv.png", global::Solratia.dakota.Properties.Resources.zertifikatKleinAktiv));
            this.c1SuperLabel2.Location = new System.Drawing.Point(377, 37);
            this.c1SuperLabel2.Name = "c1SuperLabel2";
            this.c1SuperLabel2.Size = new System.Drawing.Size(104, 25);
            this.c1SuperLabel2.TabIndex = 4;
            this.c1SuperLabel2.Text = "<img src=\'res://zertifikatKleinAktiv.png\'> &Aktives Zertifikat:";
            this.c1SuperLabel2.UseMnemonic = true;
            // 
            // lblStandard
            // 
            this.lblStandard.AutoSize = true;
            this.lblStandard.BackColor = System.Drawing.Color.Transparent;
            this.lblStandard.Location = new System.Drawing.Point(11, 11);
            this.lblStandard.Name = "lblStandard";
            this.lblStandard.Size = new System.Drawing.Size(360, 19);
            this.lblStandard.TabIndex = 0;
            this.lblStandard.Text = "<b>Beim Start von dakota.ag immer folgendes Zertifikat benutzen:</b>";
            this.lblStandard.UseMnemonic = true;
            //
            // c1SuperLabel4
            //
            this.c1SuperLabel4.AutoSize = true;
            this.c1SuperLabel4.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel4.Location = new System.Drawing.Point(11, 40);
            this.c1SuperLabel4.Name = "c1SuperLabel4";
            this.c1SuperLabel4.Size = new System.Drawing.Size(344, 19);
            this.c1SuperLabel4.TabIndex = 3;
            this.c1SuperLabel4.Text = "<b>Für die aktuelle Verarbeitung folgendes Zertifikat benutzen:</b>";
            this.c1SuperLabel4.UseMnemonic = true;
            //
            // cmdAbbrechen
            //
            this.cmdAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdAbbrechen.Location = new System.Drawing.Point(630, 212);
            this.cmdAbbrechen.Name = "cmdAbbrechen";
            this.cmdAbbrechen.Size = new System.Drawing.Size(113, 26);
            this.cmdAbbrechen.TabIndex = 9;
            this.cmdAbbrechen.Text = "&Abbrechen";
            this.cmdAbbrechen.UseVisualStyleBackColor = true;
            this.cmdAbbrechen.Visible = false;
            //
            // cmdOk
            //
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Location = new System.Drawing.Point(630, 244);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(113, 26);
            this.cmdOk.TabIndex = 10;
            this.cmdOk.Text = "OK";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Visible = false;
            //
            // ZertifikatsListeForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(748, 276);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.cmdAbbrechen);
            this.Controls.Add(this.c1SuperLabel4);
            this.Controls.Add(this.lblStandard);
            this.Controls.Add(this.c1SuperLabel2);
            this.Controls.Add(this.c1SuperLabel1);
            this.Controls.Add(this.cboAktiv);
            this.Controls.Add(this.cboStandard);
            this.Controls.Add(this.cmdEigenschaften);
            this.Controls.Add(this.cmdEntfernen);
            this.Controls.Add(this.listZertifikate);
            this.Name = "ZertifikatsListeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ZertifikatsListeForm";
            this.Load += new System.EventHandler(this.ZertifikatsListeForm_Load);
            this.Shown += new System.EventHandler(this.ZertifikatsListeForm_Shown);
            this.ResizeEnd += new System.EventHandler(this.ZertifikatsListeForm_ResizeEnd);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ZertifikatsListeForm_HelpRequested);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public System.Windows.Forms.ListView listZertifikate;
        public System.Windows.Forms.Button cmdEntfernen;
        public System.Windows.Forms.Button cmdEigenschaften;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem contextEigenschaften;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripMenuItem contextStandard;
        private System.Windows.Forms.ToolStripMenuItem contextAktiv;
        private System.Windows.Forms.ToolStripMenuItem contextEntfernen;
        public System.Windows.Forms.ComboBox cboStandard;
        public System.Windows.Forms.ComboBox cboAktiv;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel1;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel2;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblStandard;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel4;
        public System.Windows.Forms.Button cmdAbbrechen;
        public System.Windows.Forms.Button cmdOk;

    }
}
