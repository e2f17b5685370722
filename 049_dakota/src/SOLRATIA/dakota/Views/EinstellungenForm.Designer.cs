namespace Solratia.dakota.Views
{
    /// <summary>
    /// Die Klasse EinstellungenForm stellt das Formular der Konfigurationseinstellungen dar.
    /// </summary>
    public partial class EinstellungenForm
    {
        #region Declarations

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Bereich, in dem die jeweilige Einstellungsseite angezeigt wird.
        /// </summary>
        public System.Windows.Forms.Panel panelMain;

        /// <summary>
        /// Navigation zwischen den Einstellungsseiten.
        /// </summary>
        public System.Windows.Forms.TreeView treeView;

        /// <summary>
        /// Schaltfläche OK.
        /// </summary>
        public System.Windows.Forms.Button cmdOk;

        /// <summary>
        /// Schaltfläche Übernehmen.
        /// </summary>
        public System.Windows.Forms.Button cmdUebernehmen;

        /// <summary>
        /// Schaltfläche Abbrechen.
        /// </summary>
        public System.Windows.Forms.Button cmdAbbrechen;

        /// <summary>
        /// Schaltfläche für die Proxy-Einstellungen.
        /// </summary>
        public System.Windows.Forms.Button cmdProxy;

        /// <summary>
        /// Schaltfläche zur Auswahl der Konfig.ini.
        /// </summary>
        public System.Windows.Forms.Button cmdKonfigIniAuswaehlen;

        private System.Windows.Forms.Label lblSize;

        #endregion

        #region Methods

        /// <summary>
        /// Es werden die vom Formular benutzten Ressourcen freigegeben.
        /// </summary>
        /// <param name="disposing">True- wenn verwaltete Ressourcen freigegeben werden sollen; andernfalls false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Es ist eine erforderliche Methode für die Useroberflächenerstellung
        /// und kann mit dem Codebearbeitungsprogramm nicht modifiziert werden.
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
            this.cmdProxy = new System.Windows.Forms.Button();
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
            this.panelMain.Location = new System.Drawing.Point(150, 12);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(613, 323);
            this.panelMain.TabIndex = 1;
            // 
            // treeView
            // 
            this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.treeView.FullRowSelect = true;
            this.treeView.Indent = 17;
            this.treeView.Location = new System.Drawing.Point(11, 12);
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
            this.treeView.Size = new System.Drawing.Size(134, 321);
            this.treeView.TabIndex = 0;
            this.treeView.TabStop = false;
            this.treeView.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.treeView_HelpRequested);
            // 
            // cmdAbbrechen
            // 
            this.cmdAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdAbbrechen.Location = new System.Drawing.Point(578, 340);
            this.cmdAbbrechen.Name = "cmdAbbrechen";
            this.cmdAbbrechen.Size = new System.Drawing.Size(85, 26);
            this.cmdAbbrechen.TabIndex = 3;
            this.cmdAbbrechen.Text = "&Abbrechen";
            this.cmdAbbrechen.UseVisualStyleBackColor = true;
            this.cmdAbbrechen.Click += new System.EventHandler(this.cmdAbbrechen_Click);
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.Location = new System.Drawing.Point(491, 340);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(85, 26);
            this.cmdOk.TabIndex = 2;
            this.cmdOk.Text = "OK";
            this.cmdOk.UseVisualStyleBackColor = true;
            // 
            // cmdUebernehmen
            // 
            this.cmdUebernehmen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdUebernehmen.Enabled = false;
            this.cmdUebernehmen.Location = new System.Drawing.Point(678, 340);
            this.cmdUebernehmen.Name = "cmdUebernehmen";
            this.cmdUebernehmen.Size = new System.Drawing.Size(85, 26);
            this.cmdUebernehmen.TabIndex = 4;
            this.cmdUebernehmen.Text = "Ü&bernehmen";
            this.cmdUebernehmen.UseVisualStyleBackColor = true;
            // 
            // cmdProxy
            // 
            this.cmdProxy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdProxy.Location = new System.Drawing.Point(150, 340);
            this.cmdProxy.Name = "cmdProxy";
            this.cmdProxy.Size = new System.Drawing.Size(101, 26);
            this.cmdProxy.TabIndex = 5;
            this.cmdProxy.Text = "Pro&xy einstellen...";
            this.cmdProxy.UseVisualStyleBackColor = true;
            // 
            // cmdKonfigIniAuswaehlen
            // 
            this.cmdKonfigIniAuswaehlen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdKonfigIniAuswaehlen.Location = new System.Drawing.Point(11, 340);
            this.cmdKonfigIniAuswaehlen.Name = "cmdKonfigIniAuswaehlen";
            this.cmdKonfigIniAuswaehlen.Size = new System.Drawing.Size(134, 26);
            this.cmdKonfigIniAuswaehlen.TabIndex = 6;
            this.cmdKonfigIniAuswaehlen.Text = "\"Konfig.ini\" auswählen...";
            this.cmdKonfigIniAuswaehlen.UseVisualStyleBackColor = true;
            this.cmdKonfigIniAuswaehlen.Visible = false;
            // 
            // lblSize
            // 
            this.lblSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSize.Location = new System.Drawing.Point(262, -1);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(411, 20);
            this.lblSize.TabIndex = 7;
            this.lblSize.Text = "label1";
            this.lblSize.Visible = false;
            // 
            // EinstellungenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdAbbrechen;
            this.ClientSize = new System.Drawing.Size(775, 371);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.cmdKonfigIniAuswaehlen);
            this.Controls.Add(this.cmdProxy);
            this.Controls.Add(this.cmdUebernehmen);
            this.Controls.Add(this.cmdAbbrechen);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.panelMain);
            this.MinimumSize = new System.Drawing.Size(791, 410);
            this.Name = "EinstellungenForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Konfigurationseinstellungen";
            this.Shown += new System.EventHandler(this.EinstellungenForm_Shown);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
