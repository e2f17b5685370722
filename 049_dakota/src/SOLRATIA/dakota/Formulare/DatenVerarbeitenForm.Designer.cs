namespace SOLRATIA.dakota.Formulare
{
    partial class DatenVerarbeitenForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public C1.Win.C1Input.C1Button cmdAbbrechen;
        private System.Windows.Forms.Label lblGesamt;
        private System.Windows.Forms.Label lblMarkiert;
        public C1.Win.C1Command.C1DockingTabPage tabUebertragen;
        public C1.Win.C1Input.C1Button cmdUebertragen;
        public C1.Win.C1Input.C1Button cmdEntschluesseln;
        public C1.Win.C1Command.C1DockingTab tabControl;
        public C1.Win.C1Command.C1DockingTabPage tabEntschluesseln;
        public C1.Win.C1List.C1List listUebertragen;
        public C1.Win.C1List.C1List listEntschluesseln;
        public System.Windows.Forms.Label lblExtraInformation;
        public C1.Win.C1Ribbon.C1StatusBar c1StatusBar;
        private C1.Win.C1Ribbon.RibbonProgressBar ribbonProgressBar;
        public C1.Win.C1Ribbon.RibbonLabel ribbonLabel;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatenVerarbeitenForm));
            this.cmdAbbrechen = new C1.Win.C1Input.C1Button();
            this.lblGesamt = new System.Windows.Forms.Label();
            this.lblMarkiert = new System.Windows.Forms.Label();
            this.tabControl = new C1.Win.C1Command.C1DockingTab();
            this.tabUebertragen = new C1.Win.C1Command.C1DockingTabPage();
            this.lblExtraInformation = new System.Windows.Forms.Label();
            this.listUebertragen = new C1.Win.C1List.C1List();
            this.cmdUebertragen = new C1.Win.C1Input.C1Button();
            this.tabEntschluesseln = new C1.Win.C1Command.C1DockingTabPage();
            this.listEntschluesseln = new C1.Win.C1List.C1List();
            this.cmdEntschluesseln = new C1.Win.C1Input.C1Button();
            this.c1StatusBar = new C1.Win.C1Ribbon.C1StatusBar();
            this.ribbonLabel = new C1.Win.C1Ribbon.RibbonLabel();
            this.ribbonProgressBar = new C1.Win.C1Ribbon.RibbonProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.cmdAbbrechen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabUebertragen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listUebertragen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdUebertragen)).BeginInit();
            this.tabEntschluesseln.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listEntschluesseln)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdEntschluesseln)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1StatusBar)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdAbbrechen
            // 
            this.cmdAbbrechen.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdAbbrechen.Location = new System.Drawing.Point(684, 348);
            this.cmdAbbrechen.Name = "cmdAbbrechen";
            this.cmdAbbrechen.Size = new System.Drawing.Size(85, 26);
            this.cmdAbbrechen.TabIndex = 34;
            this.cmdAbbrechen.Text = "Abbrechen";
            this.cmdAbbrechen.UseVisualStyleBackColor = true;
            this.cmdAbbrechen.VisualStyle = C1.Win.C1Input.VisualStyle.System;
            // 
            // lblGesamt
            // 
            this.lblGesamt.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblGesamt.AutoSize = true;
            this.lblGesamt.Location = new System.Drawing.Point(402, 348);
            this.lblGesamt.Name = "lblGesamt";
            this.lblGesamt.Size = new System.Drawing.Size(46, 13);
            this.lblGesamt.TabIndex = 38;
            this.lblGesamt.Text = "Gesamt:";
            this.lblGesamt.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMarkiert
            // 
            this.lblMarkiert.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblMarkiert.AutoSize = true;
            this.lblMarkiert.Location = new System.Drawing.Point(321, 361);
            this.lblMarkiert.Name = "lblMarkiert";
            this.lblMarkiert.Size = new System.Drawing.Size(127, 13);
            this.lblMarkiert.TabIndex = 39;
            this.lblMarkiert.Text = "zur Verarbeitung markiert:";
            this.lblMarkiert.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tabControl
            // 
            this.tabControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabControl.Animate = false;
            this.tabControl.Controls.Add(this.tabUebertragen);
            this.tabControl.Controls.Add(this.tabEntschluesseln);
            this.tabControl.HotTrack = true;
            this.tabControl.Location = new System.Drawing.Point(3, 3);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedTabBold = true;
            this.tabControl.Size = new System.Drawing.Size(766, 339);
            this.tabControl.TabIndex = 40;
            this.tabControl.TabsSpacing = 0;
            this.tabControl.TabStyle = C1.Win.C1Command.TabStyleEnum.Classic;
            this.tabControl.VisualStyle = C1.Win.C1Command.VisualStyle.Windows7;
            this.tabControl.VisualStyleBase = C1.Win.C1Command.VisualStyle.Windows7;
            this.tabControl.SelectedTabChanged += new System.EventHandler(this.tabControl_SelectedTabChanged);
            // 
            // tabUebertragen
            // 
            this.tabUebertragen.BackColor = System.Drawing.Color.White;
            this.tabUebertragen.Controls.Add(this.lblExtraInformation);
            this.tabUebertragen.Controls.Add(this.listUebertragen);
            this.tabUebertragen.Controls.Add(this.cmdUebertragen);
            this.tabUebertragen.Location = new System.Drawing.Point(2, 25);
            this.tabUebertragen.Name = "tabUebertragen";
            this.tabUebertragen.Size = new System.Drawing.Size(760, 310);
            this.tabUebertragen.TabIndex = 0;
            this.tabUebertragen.Text = "&Verschlüsseln";
            // 
            // lblExtraInformation
            // 
            this.lblExtraInformation.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblExtraInformation.AutoSize = true;
            this.lblExtraInformation.Location = new System.Drawing.Point(4, 342);
            this.lblExtraInformation.Name = "lblExtraInformation";
            this.lblExtraInformation.Size = new System.Drawing.Size(93, 13);
            this.lblExtraInformation.TabIndex = 39;
            this.lblExtraInformation.Text = "lblExtraInformation";
            this.lblExtraInformation.Visible = false;
            // 
            // listUebertragen
            // 
            this.listUebertragen.AddItemSeparator = ';';
            this.listUebertragen.AllowColMove = false;
            this.listUebertragen.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listUebertragen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listUebertragen.Caption = "";
            this.listUebertragen.CellTips = C1.Win.C1List.CellTipEnum.Anchored;
            this.listUebertragen.ColumnCaptionHeight = 20;
            this.listUebertragen.DataMode = C1.Win.C1List.DataModeEnum.AddItem;
            this.listUebertragen.DeadAreaBackColor = System.Drawing.Color.White;
            this.listUebertragen.Images.Add((System.Drawing.Image)resources.GetObject("listUebertragen.Images"));
            this.listUebertragen.Location = new System.Drawing.Point(3, 3);
            this.listUebertragen.MatchEntryTimeout = 2000L;
            this.listUebertragen.Name = "listUebertragen";
            this.listUebertragen.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.listUebertragen.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.listUebertragen.PreviewInfo.ZoomFactor = 75D;
            this.listUebertragen.PrintInfo.PageSettings = (System.Drawing.Printing.PageSettings)resources.GetObject("listUebertragen.PrintInfo.PageSettings");
            this.listUebertragen.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.listUebertragen.SelectionMode = C1.Win.C1List.SelectionModeEnum.CheckBox;
            this.listUebertragen.ShowHeaderCheckBox = false;
            this.listUebertragen.Size = new System.Drawing.Size(754, 270);
            this.listUebertragen.SpringMode = true;
            this.listUebertragen.TabIndex = 38;
            this.listUebertragen.Text = "c1List1";
            this.listUebertragen.FetchCellStyle += new C1.Win.C1List.FetchCellStyleEventHandler(this.listUebertragen_FetchCellStyle);
            this.listUebertragen.Click += new System.EventHandler(this.listUebertragen_Click);
            this.listUebertragen.PropBag = resources.GetString("listUebertragen.PropBag");
            // 
            // cmdUebertragen
            // 
            this.cmdUebertragen.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cmdUebertragen.Image = global::SOLRATIA.dakota.Properties.Resources.dateiUebertragenKlein;
            this.cmdUebertragen.Location = new System.Drawing.Point(609, 279);
            this.cmdUebertragen.Name = "cmdUebertragen";
            this.cmdUebertragen.Size = new System.Drawing.Size(148, 28);
            this.cmdUebertragen.TabIndex = 37;
            this.cmdUebertragen.Text = "Übertragen";
            this.cmdUebertragen.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cmdUebertragen.UseVisualStyleBackColor = true;
            this.cmdUebertragen.VisualStyle = C1.Win.C1Input.VisualStyle.System;
            this.cmdUebertragen.Click += new System.EventHandler(this.cmdUebertragen_Click);
            // 
            // tabEntschluesseln
            // 
            this.tabEntschluesseln.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabEntschluesseln.Controls.Add(this.listEntschluesseln);
            this.tabEntschluesseln.Controls.Add(this.cmdEntschluesseln);
            this.tabEntschluesseln.Location = new System.Drawing.Point(2, 25);
            this.tabEntschluesseln.Name = "tabEntschluesseln";
            this.tabEntschluesseln.Size = new System.Drawing.Size(760, 310);
            this.tabEntschluesseln.TabIndex = 1;
            this.tabEntschluesseln.Text = "&Entschlüsseln";
            // 
            // listEntschluesseln
            // 
            this.listEntschluesseln.AddItemSeparator = ';';
            this.listEntschluesseln.AllowColMove = false;
            this.listEntschluesseln.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listEntschluesseln.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listEntschluesseln.Caption = "";
            this.listEntschluesseln.CellTips = C1.Win.C1List.CellTipEnum.Anchored;
            this.listEntschluesseln.ColumnCaptionHeight = 20;
            this.listEntschluesseln.DataMode = C1.Win.C1List.DataModeEnum.AddItem;
            this.listEntschluesseln.DeadAreaBackColor = System.Drawing.Color.White;
            this.listEntschluesseln.Images.Add((System.Drawing.Image)resources.GetObject("listEntschluesseln.Images"));
            this.listEntschluesseln.Location = new System.Drawing.Point(3, 3);
            this.listEntschluesseln.MatchEntryTimeout = 2000L;
            this.listEntschluesseln.Name = "listEntschluesseln";
            this.listEntschluesseln.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.listEntschluesseln.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.listEntschluesseln.PreviewInfo.ZoomFactor = 75D;
            this.listEntschluesseln.PrintInfo.PageSettings = (System.Drawing.Printing.PageSettings)resources.GetObject("listEntschluesseln.PrintInfo.PageSettings");
            this.listEntschluesseln.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.listEntschluesseln.SelectionMode = C1.Win.C1List.SelectionModeEnum.CheckBox;
            this.listEntschluesseln.ShowHeaderCheckBox = false;
            this.listEntschluesseln.Size = new System.Drawing.Size(754, 270);
            this.listEntschluesseln.SpringMode = true;
            this.listEntschluesseln.TabIndex = 40;
            this.listEntschluesseln.Text = "c1List1";
            this.listEntschluesseln.FetchCellStyle += new C1.Win.C1List.FetchCellStyleEventHandler(this.listEntschluesseln_FetchCellStyle);
            this.listEntschluesseln.Click += new System.EventHandler(this.listEntschluesseln_Click);
            this.listEntschluesseln.PropBag = resources.GetString("listEntschluesseln.PropBag");
            // 
            // cmdEntschluesseln
            // 
            this.cmdEntschluesseln.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cmdEntschluesseln.Image = global::SOLRATIA.dakota.Properties.Resources.entschluesselnKlein;
            this.cmdEntschluesseln.Location = new System.Drawing.Point(633, 279);
            this.cmdEntschluesseln.Name = "cmdEntschluesseln";
            this.cmdEntschluesseln.Size = new System.Drawing.Size(124, 28);
            this.cmdEntschluesseln.TabIndex = 39;
            this.cmdEntschluesseln.Text = "E&ntschlüsseln";
            this.cmdEntschluesseln.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cmdEntschluesseln.UseVisualStyleBackColor = true;
            this.cmdEntschluesseln.VisualStyle = C1.Win.C1Input.VisualStyle.System;
            this.cmdEntschluesseln.Click += new System.EventHandler(this.cmdEntschluesseln_Click);
            // 
            // c1StatusBar
            // 
            this.c1StatusBar.LeftPaneItems.Add(this.ribbonLabel);
            this.c1StatusBar.LeftPaneItems.Add(this.ribbonProgressBar);
            this.c1StatusBar.Location = new System.Drawing.Point(0, 381);
            this.c1StatusBar.Name = "c1StatusBar";
            this.c1StatusBar.Size = new System.Drawing.Size(779, 22);
            this.c1StatusBar.VisualStyle = C1.Win.C1Ribbon.VisualStyle.Windows7;
            // 
            // ribbonLabel
            // 
            this.ribbonLabel.Name = "ribbonLabel";
            this.ribbonLabel.Text = "verarbeite...";
            // 
            // ribbonProgressBar
            // 
            this.ribbonProgressBar.Name = "ribbonProgressBar";
            this.ribbonProgressBar.Step = 1;
            this.ribbonProgressBar.Width = 300;
            this.ribbonProgressBar.ValueChanged += new System.EventHandler(this.ribbonProgressBar_ValueChanged);
            // 
            // DatenVerarbeitenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.cmdAbbrechen;
            this.ClientSize = new System.Drawing.Size(779, 403);
            this.Controls.Add(this.c1StatusBar);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.lblMarkiert);
            this.Controls.Add(this.lblGesamt);
            this.Controls.Add(this.cmdAbbrechen);
            this.MinimumSize = new System.Drawing.Size(757, 421);
            this.Name = "DatenVerarbeitenForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Daten verarbeiten";
            this.Load += new System.EventHandler(this.DatenVerarbeitenForm_Load);
            this.Shown += new System.EventHandler(this.DatenVerarbeitenForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DatenVerarbeitenForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.cmdAbbrechen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabUebertragen.ResumeLayout(false);
            this.tabUebertragen.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listUebertragen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdUebertragen)).EndInit();
            this.tabEntschluesseln.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listEntschluesseln)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdEntschluesseln)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1StatusBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
