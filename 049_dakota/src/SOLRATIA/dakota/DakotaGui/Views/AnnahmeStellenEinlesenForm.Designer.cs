namespace SOLRATIA.dakota.DakotaGui.Views
{
	partial class AnnahmeStellenEinlesenForm
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnnahmeStellenEinlesenForm));
			lblInfo = new C1.Win.SuperTooltip.C1SuperLabel();
			cmdDatei = new Button();
			openFileDialog = new OpenFileDialog();
			toolTip1 = new ToolTip(components);
			cmdInternet = new C1.Win.Input.C1Button();
			cmdCancel = new Button();
			lblInfo2 = new C1.Win.SuperTooltip.C1SuperLabel();
			txtDatei = new TextBox();
			lblDatei = new Label();
			bgWorker = new System.ComponentModel.BackgroundWorker();
			pgbProgressBar = new ProgressBar();
			lblProgress = new Label();
			((System.ComponentModel.ISupportInitialize)cmdInternet).BeginInit();
			SuspendLayout();
			// 
			// lblInfo
			// 
			lblInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lblInfo.BackColor = Color.Transparent;
			lblInfo.Images.Add(new C1.Win.SuperTooltip.ImageEntry("dateiOeffnenKlein.png", new Bitmap(16, 16)));
			lblInfo.Location = new Point(15, 17);
			lblInfo.Margin = new Padding(5, 6, 5, 6);
			lblInfo.Name = "lblInfo";
			lblInfo.Size = new Size(896, 194);
			lblInfo.TabIndex = 0;
			lblInfo.Text = string.Empty;
			lblInfo.UseMnemonic = true;
			lblInfo.LinkClicked += lblInfo_LinkClicked;
			// 
			// cmdDatei
			// 
			cmdDatei.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cmdDatei.Image = SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.dateiOeffnenKlein;
			cmdDatei.ImageAlign = ContentAlignment.MiddleLeft;
			cmdDatei.Location = new Point(741, 143);
			cmdDatei.Margin = new Padding(5, 6, 5, 6);
			cmdDatei.Name = "cmdDatei";
			cmdDatei.Size = new Size(129, 30);
			cmdDatei.TabIndex = 3;
			cmdDatei.Text = "Einlesen...";
			toolTip1.SetToolTip(cmdDatei, "Die Annahmestellendatei auswählen und einlesen.");
			cmdDatei.UseVisualStyleBackColor = true;
			// 
			// openFileDialog
			// 
			openFileDialog.FileName = "openFileDialog1";
			openFileDialog.ShowReadOnly = true;
			// 
			// cmdInternet
			// 
			cmdInternet.Icon = new C1.Framework.C1BitmapIcon(null, new Size(16, 16), Color.Transparent, SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.herunterLadenKlein);
			cmdInternet.Location = new Point(75, 326);
			cmdInternet.Name = "cmdInternet";
			cmdInternet.Size = new Size(297, 30);
			cmdInternet.TabIndex = 6;
			cmdInternet.Text = "über den &Stammdaten-Server herunterladen";
			cmdInternet.TextImageRelation = TextImageRelation.ImageBeforeText;
			toolTip1.SetToolTip(cmdInternet, "Stammdaten über den Stammdaten-Server herunterladen und aktualisieren.");
			cmdInternet.Visible = false;
			// 
			// cmdCancel
			// 
			cmdCancel.ImageAlign = ContentAlignment.MiddleLeft;
			cmdCancel.Location = new Point(532, 182);
			cmdCancel.Margin = new Padding(5, 6, 5, 6);
			cmdCancel.Name = "cmdCancel";
			cmdCancel.Size = new Size(129, 30);
			cmdCancel.TabIndex = 9;
			cmdCancel.Text = "Abbrechen";
			toolTip1.SetToolTip(cmdCancel, "Das Einlesen der Datei abbrechen.");
			cmdCancel.UseVisualStyleBackColor = true;
			cmdCancel.Visible = false;
			cmdCancel.Click += cmdCancel_Click;
			// 
			// lblInfo2
			// 
			lblInfo2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lblInfo2.BackColor = Color.Transparent;
			lblInfo2.Images.Add(new C1.Win.SuperTooltip.ImageEntry("herunterLadenKlein.png", new Bitmap(16, 16)));
			lblInfo2.Location = new Point(18, 282);
			lblInfo2.Margin = new Padding(5, 6, 5, 6);
			lblInfo2.Name = "lblInfo2";
			lblInfo2.Size = new Size(896, 35);
			lblInfo2.TabIndex = 5;
			lblInfo2.Text = "<b>oder</b> wählen Sie \"<img src='res://herunterLadenKlein.png'> <b> über den Stammdaten-Server herunterladen\"</b> aus, um die Datei über den Stammdaten-Server herunterzuladen!";
			lblInfo2.UseMnemonic = true;
			lblInfo2.Visible = false;
			// 
			// txtDatei
			// 
			txtDatei.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtDatei.Location = new Point(75, 147);
			txtDatei.Margin = new Padding(5, 6, 5, 6);
			txtDatei.Name = "txtDatei";
			txtDatei.Size = new Size(654, 23);
			txtDatei.TabIndex = 2;
			// 
			// lblDatei
			// 
			lblDatei.AutoSize = true;
			lblDatei.Location = new Point(18, 152);
			lblDatei.Margin = new Padding(5, 0, 5, 0);
			lblDatei.Name = "lblDatei";
			lblDatei.Size = new Size(37, 15);
			lblDatei.TabIndex = 1;
			lblDatei.Text = "Datei:";
			// 
			// bgWorker
			// 
			bgWorker.WorkerReportsProgress = true;
			bgWorker.WorkerSupportsCancellation = true;
			bgWorker.DoWork += DoWork;
			bgWorker.ProgressChanged += bgWorker_ProgressChanged;
			bgWorker.RunWorkerCompleted += bgWorker_RunWorkerCompleted;
			// 
			// pgbProgressBar
			// 
			pgbProgressBar.Location = new Point(75, 183);
			pgbProgressBar.Margin = new Padding(5, 6, 5, 6);
			pgbProgressBar.MarqueeAnimationSpeed = 50;
			pgbProgressBar.Name = "pgbProgressBar";
			pgbProgressBar.Size = new Size(447, 29);
			pgbProgressBar.Step = 1;
			pgbProgressBar.Style = ProgressBarStyle.Continuous;
			pgbProgressBar.TabIndex = 8;
			pgbProgressBar.Visible = false;
			// 
			// lblProgress
			// 
			lblProgress.AutoSize = true;
			lblProgress.Location = new Point(88, 220);
			lblProgress.Margin = new Padding(5, 0, 5, 0);
			lblProgress.Name = "lblProgress";
			lblProgress.Size = new Size(285, 15);
			lblProgress.TabIndex = 10;
			lblProgress.Text = "Dauer: 00:00:00 - voraussichtliche Restdauer: 00:00:00";
			lblProgress.Visible = false;
			// 
			// AnnahmeStellenEinlesenForm
			// 
			AutoScaleDimensions = new SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(927, 375);
			Controls.Add(lblProgress);
			Controls.Add(cmdCancel);
			Controls.Add(pgbProgressBar);
			Controls.Add(txtDatei);
			Controls.Add(lblDatei);
			Controls.Add(lblInfo2);
			Controls.Add(cmdInternet);
			Controls.Add(cmdDatei);
			Controls.Add(lblInfo);
			Margin = new Padding(5, 6, 5, 6);
			Name = "AnnahmeStellenEinlesenForm";
			Text = "AnnahmeStellenEinlesenForm";
			FormClosing += AnnahmeStellenEinlesenForm_FormClosing;
			HelpRequested += AnnahmeStellenEinlesenForm_HelpRequested;
			((System.ComponentModel.ISupportInitialize)cmdInternet).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		public Button cmdDatei;
		public OpenFileDialog openFileDialog;
		public C1.Win.Input.C1Button cmdInternet;
		public C1.Win.SuperTooltip.C1SuperLabel lblInfo2;
		public TextBox txtDatei;
		public Label lblDatei;
		public ToolTip toolTip1;
		private System.ComponentModel.BackgroundWorker bgWorker;
		private ProgressBar pgbProgressBar;
		public Button cmdCancel;
		private Label lblProgress;
		private C1.Win.SuperTooltip.C1SuperLabel lblInfo;
	}
}
