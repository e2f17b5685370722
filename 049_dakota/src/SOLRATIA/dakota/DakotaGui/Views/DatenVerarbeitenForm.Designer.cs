namespace SOLRATIA.dakota.DakotaGui.Views
{
  partial class DatenVerarbeitenForm
  {
    private System.ComponentModel.IContainer components;

    public C1.Win.Input.C1Button cmdAbbrechen;
    private System.Windows.Forms.Label lblGesamt;
    private System.Windows.Forms.Label lblMarkiert;
    public C1.Win.Command.C1DockingTabPage tabUebertragen;
    public C1.Win.Input.C1Button cmdUebertragen;
    public C1.Win.Input.C1Button cmdEntschluesseln;
    public C1.Win.Command.C1DockingTab tabControl;
    public C1.Win.Command.C1DockingTabPage tabEntschluesseln;
    public System.Windows.Forms.Label lblExtraInformation;
    public C1.Win.Ribbon.C1StatusBar c1StatusBar;
    private C1.Win.Ribbon.RibbonProgressBar ribbonProgressBar;
    public C1.Win.Ribbon.RibbonLabel ribbonLabel;
    public C1.Win.List.C1List listUebertragen;
    public C1.Win.List.C1List listEntschluesseln;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatenVerarbeitenForm));
      cmdAbbrechen = new C1.Win.Input.C1Button();
      lblGesamt = new System.Windows.Forms.Label();
      lblMarkiert = new System.Windows.Forms.Label();
      tabControl = new C1.Win.Command.C1DockingTab();
      tabUebertragen = new C1.Win.Command.C1DockingTabPage();
      listUebertragen = new C1.Win.List.C1List();
      lblExtraInformation = new System.Windows.Forms.Label();
      cmdUebertragen = new C1.Win.Input.C1Button();
      tabEntschluesseln = new C1.Win.Command.C1DockingTabPage();
      listEntschluesseln = new C1.Win.List.C1List();
      cmdEntschluesseln = new C1.Win.Input.C1Button();
      c1StatusBar = new C1.Win.Ribbon.C1StatusBar();
      ribbonLabel = new C1.Win.Ribbon.RibbonLabel();
      ribbonProgressBar = new C1.Win.Ribbon.RibbonProgressBar();
      ((System.ComponentModel.ISupportInitialize)cmdAbbrechen).BeginInit();
      ((System.ComponentModel.ISupportInitialize)tabControl).BeginInit();
      tabControl.SuspendLayout();
      tabUebertragen.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)listUebertragen).BeginInit();
      ((System.ComponentModel.ISupportInitialize)cmdUebertragen).BeginInit();
      tabEntschluesseln.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)listEntschluesseln).BeginInit();
      ((System.ComponentModel.ISupportInitialize)cmdEntschluesseln).BeginInit();
      ((System.ComponentModel.ISupportInitialize)c1StatusBar).BeginInit();
      SuspendLayout();
      // 
      // cmdAbbrechen
      // 
      cmdAbbrechen.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      cmdAbbrechen.Location = new System.Drawing.Point(920, 464);
      cmdAbbrechen.Name = "cmdAbbrechen";
      cmdAbbrechen.Size = new System.Drawing.Size(128, 26);
      cmdAbbrechen.TabIndex = 34;
      cmdAbbrechen.Text = "Abbrechen";
      // 
      // lblGesamt
      // 
      lblGesamt.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      lblGesamt.AutoSize = true;
      lblGesamt.Location = new System.Drawing.Point(547, 464);
      lblGesamt.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      lblGesamt.Name = "lblGesamt";
      lblGesamt.Size = new System.Drawing.Size(50, 15);
      lblGesamt.TabIndex = 38;
      lblGesamt.Text = "Gesamt:";
      lblGesamt.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // lblMarkiert
      // 
      lblMarkiert.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      lblMarkiert.AutoSize = true;
      lblMarkiert.Location = new System.Drawing.Point(454, 479);
      lblMarkiert.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      lblMarkiert.Name = "lblMarkiert";
      lblMarkiert.Size = new System.Drawing.Size(143, 15);
      lblMarkiert.TabIndex = 39;
      lblMarkiert.Text = "zur Verarbeitung markiert:";
      lblMarkiert.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // tabControl
      // 
      tabControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      tabControl.Animate = false;
      tabControl.Controls.Add(tabUebertragen);
      tabControl.Controls.Add(tabEntschluesseln);
      tabControl.HotTrack = true;
      tabControl.Location = new System.Drawing.Point(5, 3);
      tabControl.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      tabControl.Name = "tabControl";
      tabControl.SelectedTabBold = true;
      tabControl.Size = new System.Drawing.Size(1043, 451);
      tabControl.TabIndex = 40;
      tabControl.SelectedTabChanged += tabControl_SelectedTabChanged;
      // 
      // tabUebertragen
      // 
      tabUebertragen.BackColor = System.Drawing.Color.White;
      tabUebertragen.Controls.Add(listUebertragen);
      tabUebertragen.Controls.Add(lblExtraInformation);
      tabUebertragen.Controls.Add(cmdUebertragen);
      tabUebertragen.Location = new System.Drawing.Point(1, 27);
      tabUebertragen.Name = "tabUebertragen";
      tabUebertragen.Size = new System.Drawing.Size(1041, 423);
      tabUebertragen.TabIndex = 0;
      tabUebertragen.Text = "&Verschlüsseln";
      // 
      // listUebertragen
      // 
      listUebertragen.AllowColMove = false;
      listUebertragen.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      listUebertragen.Caption = "";
      listUebertragen.CellTips = C1.Win.List.CellTipEnum.Anchored;
      listUebertragen.DataMode = C1.Win.List.DataModeEnum.AddItem;
      listUebertragen.DeadAreaBackColor = System.Drawing.Color.White;
      listUebertragen.Location = new System.Drawing.Point(5, 3);
      listUebertragen.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      listUebertragen.MatchEntryTimeout = 2000L;
      listUebertragen.Name = "listUebertragen";
      listUebertragen.PreviewInfo.Caption = "DruckVorschau Fenster";
      listUebertragen.PreviewInfo.Location = new System.Drawing.Point(0, 0);
      listUebertragen.PreviewInfo.Size = new System.Drawing.Size(0, 0);
      listUebertragen.PreviewInfo.ZoomFactor = 75D;
      listUebertragen.PropBag = string.Empty;
      listUebertragen.RowSubDividerColor = System.Drawing.Color.DarkGray;
      listUebertragen.SelectionMode = C1.Win.List.SelectionModeEnum.MultiExtended;
      listUebertragen.Size = new System.Drawing.Size(1031, 360);
      listUebertragen.TabIndex = 38;
      listUebertragen.Text = "c1List1";
      listUebertragen.FetchCellStyle += listUebertragen_FetchCellStyle;
      listUebertragen.Click += listUebertragen_Click;
      // 
      // lblExtraInformation
      // 
      lblExtraInformation.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      lblExtraInformation.AutoSize = true;
      lblExtraInformation.Location = new System.Drawing.Point(6, 457);
      lblExtraInformation.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      lblExtraInformation.Name = "lblExtraInformation";
      lblExtraInformation.Size = new System.Drawing.Size(108, 15);
      lblExtraInformation.TabIndex = 39;
      lblExtraInformation.Text = "lblExtraInformation";
      lblExtraInformation.Visible = false;
      // 
      // cmdUebertragen
      // 
      cmdUebertragen.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      cmdUebertragen.Icon = new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.dateiUebertragenKlein);
      cmdUebertragen.Location = new System.Drawing.Point(908, 369);
      cmdUebertragen.Name = "cmdUebertragen";
      cmdUebertragen.Size = new System.Drawing.Size(128, 26);
      cmdUebertragen.TabIndex = 37;
      cmdUebertragen.Text = "Übertragen";
      cmdUebertragen.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      cmdUebertragen.Click += cmdUebertragen_Click;
      // 
      // tabEntschluesseln
      // 
      tabEntschluesseln.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      tabEntschluesseln.Controls.Add(listEntschluesseln);
      tabEntschluesseln.Controls.Add(cmdEntschluesseln);
      tabEntschluesseln.Location = new System.Drawing.Point(1, 27);
      tabEntschluesseln.Name = "tabEntschluesseln";
      tabEntschluesseln.Size = new System.Drawing.Size(1041, 423);
      tabEntschluesseln.TabIndex = 1;
      tabEntschluesseln.Text = "&Entschlüsseln";
      // 
      // listEntschluesseln
      // 
      listEntschluesseln.AllowColMove = false;
      listEntschluesseln.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      listEntschluesseln.Caption = "";
      listEntschluesseln.CellTips = C1.Win.List.CellTipEnum.Anchored;
      listEntschluesseln.DataMode = C1.Win.List.DataModeEnum.AddItem;
      listEntschluesseln.DeadAreaBackColor = System.Drawing.Color.White;
      listEntschluesseln.Location = new System.Drawing.Point(5, 3);
      listEntschluesseln.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      listEntschluesseln.MatchEntryTimeout = 2000L;
      listEntschluesseln.Name = "listEntschluesseln";
      listEntschluesseln.PreviewInfo.Caption = "DruckVorschau Fenster";
      listEntschluesseln.PreviewInfo.Location = new System.Drawing.Point(0, 0);
      listEntschluesseln.PreviewInfo.Size = new System.Drawing.Size(0, 0);
      listEntschluesseln.PreviewInfo.ZoomFactor = 75D;
      listEntschluesseln.PropBag = string.Empty;
      listEntschluesseln.RowSubDividerColor = System.Drawing.Color.DarkGray;
      listEntschluesseln.SelectionMode = C1.Win.List.SelectionModeEnum.MultiExtended;
      listEntschluesseln.Size = new System.Drawing.Size(1031, 360);
      listEntschluesseln.TabIndex = 40;
      listEntschluesseln.Text = "c1List1";
      listEntschluesseln.FetchCellStyle += listEntschluesseln_FetchCellStyle;
      listEntschluesseln.Click += listEntschluesseln_Click;
      // 
      // cmdEntschluesseln
      // 
      cmdEntschluesseln.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      cmdEntschluesseln.Icon = new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.entschluesselnKlein);
      cmdEntschluesseln.Location = new System.Drawing.Point(908, 369);
      cmdEntschluesseln.Name = "cmdEntschluesseln";
      cmdEntschluesseln.Size = new System.Drawing.Size(128, 26);
      cmdEntschluesseln.TabIndex = 39;
      cmdEntschluesseln.Text = "E&ntschlüsseln";
      cmdEntschluesseln.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      cmdEntschluesseln.Click += cmdEntschluesseln_Click;
      // 
      // c1StatusBar
      // 
      c1StatusBar.LeftPaneItems.Add(ribbonLabel);
      c1StatusBar.LeftPaneItems.Add(ribbonProgressBar);
      c1StatusBar.Location = new System.Drawing.Point(0, 515);
      c1StatusBar.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      c1StatusBar.Name = "c1StatusBar";
      c1StatusBar.Size = new System.Drawing.Size(1060, 22);
      // 
      // ribbonLabel
      // 
      ribbonLabel.Name = "ribbonLabel";
      ribbonLabel.Text = "verarbeite...";
      // 
      // ribbonProgressBar
      // 
      ribbonProgressBar.Name = "ribbonProgressBar";
      ribbonProgressBar.Step = 1;
      ribbonProgressBar.Width = 300;
      ribbonProgressBar.ValueChanged += ribbonProgressBar_ValueChanged;
      // 
      // DatenVerarbeitenForm
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      BackColor = System.Drawing.Color.White;
      CancelButton = cmdAbbrechen;
      ClientSize = new System.Drawing.Size(1060, 537);
      Controls.Add(c1StatusBar);
      Controls.Add(tabControl);
      Controls.Add(lblMarkiert);
      Controls.Add(lblGesamt);
      Controls.Add(cmdAbbrechen);
      Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      MinimumSize = new System.Drawing.Size(1024, 548);
      Name = "DatenVerarbeitenForm";
      ShowInTaskbar = false;
      StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      Text = "Daten verarbeiten";
      Load += DatenVerarbeitenForm_Load;
      Shown += DatenVerarbeitenForm_Shown;
      HelpRequested += DatenVerarbeitenForm_HelpRequested;
      ((System.ComponentModel.ISupportInitialize)cmdAbbrechen).EndInit();
      ((System.ComponentModel.ISupportInitialize)tabControl).EndInit();
      tabControl.ResumeLayout(false);
      tabUebertragen.ResumeLayout(false);
      tabUebertragen.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)listUebertragen).EndInit();
      ((System.ComponentModel.ISupportInitialize)cmdUebertragen).EndInit();
      tabEntschluesseln.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)listEntschluesseln).EndInit();
      ((System.ComponentModel.ISupportInitialize)cmdEntschluesseln).EndInit();
      ((System.ComponentModel.ISupportInitialize)c1StatusBar).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
