namespace SOLRATIA.dakota.DakotaGui.Views
{
    partial class EinstellungenForm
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Allgemein");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Verschlüsseln");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Entschlüsseln");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Stammdaten aktualisieren");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Kommunikationsserver");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Sicherung");
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("Weitere Einstellungen");
            this.panelMain = new System.Windows.Forms.Panel();
            this.treeView = new System.Windows.Forms.TreeView();
            this.cmdAbbrechen = new System.Windows.Forms.Button();
            this.cmdOk = new System.Windows.Forms.Button();
            this.cmdUebernehmen = new System.Windows.Forms.Button();
            this.cmdKonfigIniAuswaehlen = new System.Windows.Forms.Button();
            this.lblSize = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMain.BackColor = System.Drawing.Color.White;
            this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMain.Location = new System.Drawing.Point(175, 14);
            this.panelMain.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(715, 407);
            this.panelMain.TabIndex = 1;
            // 
            // treeView
            // 
            this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.treeView.FullRowSelect = true;
            this.treeView.Indent = 17;
            this.treeView.Location = new System.Drawing.Point(13, 14);
            this.treeView.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.treeView.Name = "treeView";
            treeNode1.Name = "keyAllgemein";
            treeNode1.Text = "Allgemein";
            treeNode2.Name = "keyVerschluesseln";
            treeNode2.Text = "Verschlüsseln";
            treeNode3.Name = "keyEntschluesseln";
            treeNode3.Text = "Entschlüsseln";
            treeNode4.Name = "keyStammdatenUpdate";
            treeNode4.Text = "Stammdaten aktualisieren";
            treeNode5.Name = "keyKommunikationsserver";
            treeNode5.Text = "Kommunikationsserver";
            treeNode6.Name = "keySicherung";
            treeNode6.Text = "Sicherung";
            treeNode7.Name = "keyWeitereEinstellungen";
            treeNode7.Text = "Weitere Einstellungen";
            this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5,
            treeNode6,
            treeNode7});
            this.treeView.ShowLines = false;
            this.treeView.ShowPlusMinus = false;
            this.treeView.ShowRootLines = false;
            this.treeView.Size = new System.Drawing.Size(156, 405);
            this.treeView.TabIndex = 0;
            this.treeView.TabStop = false;
            this.treeView.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.treeView_HelpRequested);
            // 
            // cmdAbbrechen
            // 
            this.cmdAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdAbbrechen.Location = new System.Drawing.Point(674, 427);
            this.cmdAbbrechen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmdAbbrechen.Name = "cmdAbbrechen";
            this.cmdAbbrechen.Size = new System.Drawing.Size(99, 30);
            this.cmdAbbrechen.TabIndex = 3;
            this.cmdAbbrechen.Text = "&Abbrechen";
            this.cmdAbbrechen.UseVisualStyleBackColor = true;
            this.cmdAbbrechen.Click += new System.EventHandler(this.cmdAbbrechen_Click);
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.Location = new System.Drawing.Point(573, 427);
            this.cmdOk.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(99, 30);
            this.cmdOk.TabIndex = 2;
            this.cmdOk.Text = "OK";
            this.cmdOk.UseVisualStyleBackColor = true;
            // 
            // cmdUebernehmen
            // 
            this.cmdUebernehmen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdUebernehmen.Enabled = false;
            this.cmdUebernehmen.Location = new System.Drawing.Point(791, 427);
            this.cmdUebernehmen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmdUebernehmen.Name = "cmdUebernehmen";
            this.cmdUebernehmen.Size = new System.Drawing.Size(99, 30);
            this.cmdUebernehmen.TabIndex = 4;
            this.cmdUebernehmen.Text = "Ü&bernehmen";
            this.cmdUebernehmen.UseVisualStyleBackColor = true;
            // 
            // cmdKonfigIniAuswaehlen
            // 
            this.cmdKonfigIniAuswaehlen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdKonfigIniAuswaehlen.Location = new System.Drawing.Point(13, 427);
            this.cmdKonfigIniAuswaehlen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmdKonfigIniAuswaehlen.Name = "cmdKonfigIniAuswaehlen";
            this.cmdKonfigIniAuswaehlen.Size = new System.Drawing.Size(156, 30);
            this.cmdKonfigIniAuswaehlen.TabIndex = 6;
            this.cmdKonfigIniAuswaehlen.Text = "\"Konfig.ini\" auswählen...";
            this.cmdKonfigIniAuswaehlen.UseVisualStyleBackColor = true;
            this.cmdKonfigIniAuswaehlen.Visible = false;
            // 
            // lblSize
            // 
            this.lblSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSize.Location = new System.Drawing.Point(306, -1);
            this.lblSize.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(479, 23);
            this.lblSize.TabIndex = 7;
            this.lblSize.Text = "label1";
            this.lblSize.Visible = false;
            // 
            // EinstellungenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdAbbrechen;
            this.ClientSize = new System.Drawing.Size(904, 463);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.cmdKonfigIniAuswaehlen);
            this.Controls.Add(this.cmdUebernehmen);
            this.Controls.Add(this.cmdAbbrechen);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.panelMain);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MinimumSize = new System.Drawing.Size(920, 502);
            this.Name = "EinstellungenForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Konfigurationseinstellungen";
            this.Shown += new System.EventHandler(this.EinstellungenForm_Shown);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.Panel panelMain;
        public System.Windows.Forms.TreeView treeView;
        public System.Windows.Forms.Button cmdOk;
        public System.Windows.Forms.Button cmdUebernehmen;
        public System.Windows.Forms.Button cmdAbbrechen;
        public System.Windows.Forms.Button cmdKonfigIniAuswaehlen;
        private System.Windows.Forms.Label lblSize;
    }
}
