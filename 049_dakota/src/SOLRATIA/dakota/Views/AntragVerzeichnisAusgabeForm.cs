/*
 * Provides two dialogs for the folder output: AntragVerzeichnisAusgabeForm lets the user type or
 * browse to an output folder and passes every change of that text box to the handler the caller
 * hands in. VerzeichnisAusgabeHinweisForm shows a rich-text notice whose links are opened through
 * the shell. Both build their controls in InitializeComponent before setting the icon from the
 * program variant. The folder dialog opens help topic 1030 on request and focuses its first
 * enabled control when shown.
 */
using Solratia.dakota.FunktionenCore;
using Solratia.dakota.Konfiguration;
using Solratia.dakota.Misc;
using Solratia.dakota.Properties;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Solratia.dakota.Views {
	public class AntragVerzeichnisAusgabeForm : Form {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		private Label label3;
		private Button cmdVerzeichnis;
		public Label lblHinweis;
		public TextBox txtVerzeichnis;
		private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel2;
		private ToolTip toolTip1;
		public Label lblHinweisAg;

		#region Properties
		public bool DialogModus { private get; set; }
		#endregion Properties

		#region Konstruktor
		/// <summary>
		/// The caller's handler is attached to txtVerzeichnis, so it runs for each typed edit and
		/// also for each folder picked in the browser, because the chosen path is written into the
		/// same box.
		/// </summary>
		public AntragVerzeichnisAusgabeForm(EventHandler textChanged) {
			Formular.SystemZeichenSatzSetzen(this);
			InitializeComponent();

			// Ikone setzen
			Icon = FunktionenCore.FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.SOLRATIA_AG
				? Resources.solratia_ag_icon
				: Resources.solratia_le_icon;

			// Events verdrahten
			txtVerzeichnis.TextChanged += textChanged;
		}
		#endregion Konstruktor

		private void AntragVerzeichnisAusgabeForm_Shown(object sender, EventArgs e) {
			Formular.SelectFirstEnabledControl(this);
		}

		private void cmdVerzeichnis_Click(object sender, EventArgs e) {
			// The browser's root is My Documents for a Citrix installation and the Desktop
			// otherwise. The start path is the current box text, with IfEmpty supplying the
			// Personal folder as the alternative.
			FolderBrowserDialog ofd = new FolderBrowserDialog {
				Description = "Bitte wählen Sie das Ausgabeverzeichnis aus.",
				ShowNewFolderButton = true,
				RootFolder = ((KonfigurationCore)FunktionenCore.FunktionenCore.Konfiguration).InstallationsTyp == KonfigurationCore.InstallationType.Citrix ? Environment.SpecialFolder.MyDocuments : Environment.SpecialFolder.Desktop,
				SelectedPath = txtVerzeichnis.Text.IfEmpty(Environment.GetFolderPath(Environment.SpecialFolder.Personal))
			};
			// Only OK writes the path back. Cancel leaves the text unchanged, so no TextChanged is
			// raised.
			if (ofd.ShowDialog(this) == DialogResult.OK) {
				txtVerzeichnis.Text = ofd.SelectedPath;
			}
		}

		private void AntragVerzeichnisAusgabeForm_HelpRequested(object sender, HelpEventArgs hlpevent) {
			Formular.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1030);
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AntragVerzeichnisAusgabeForm));
            this.label3 = new System.Windows.Forms.Label();
            this.txtVerzeichnis = new System.Windows.Forms.TextBox();
            this.cmdVerzeichnis = new System.Windows.Forms.Button();
            this.lblHinweis = new System.Windows.Forms.Label();
            this.c1SuperLabel2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblHinweisAg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 114);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(105, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Ausgabeverzeichnis:";
            // 
            // txtVerzeichnis
            // 
            this.txtVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVerzeichnis.Location = new System.Drawing.Point(121, 110);
            this.txtVerzeichnis.Name = "txtVerzeichnis";
            this.txtVerzeichnis.Size = new System.Drawing.Size(423, 20);
            this.txtVerzeichnis.TabIndex = 2;
            // 
            // cmdVerzeichnis
            // 
            this.cmdVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdVerzeichnis.Image = global::Solratia.dakota.Properties.Resources.dateiOeffnenKlein;
            this.cmdVerzeichnis.Location = new System.Drawing.Point(557, 107);
            this.cmdVerzeichnis.Name = "cmdVerzeichnis";
            this.cmdVerzeichnis.Size = new System.Drawing.Size(26, 26);
            this.cmdVerzeichnis.TabIndex = 3;
            this.toolTip1.SetToolTip(this.cmdVerzeichnis, "Ein Verzeichnis auswählen.");
            this.cmdVerzeichnis.UseVisualStyleBackColor = true;
            this.cmdVerzeichnis.Click += new System.EventHandler(this.cmdVerzeichnis_Click);
            // 
            // lblHinweis
            // 
            this.lblHinweis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHinweis.Location = new System.Drawing.Point(10, 192);
            this.lblHinweis.Name = "lblHinweis";
            this.lblHinweis.Size = new System.Drawing.Size(573, 51);
            this.lblHinweis.TabIndex = 4;
            this.lblHinweis.Text = "Sie finden nach jedem Verarbeitungsvorgang im entsprechenden Unterordner der jewe" +
                "iligen Krankenkasse eine Textdatei, die beschreibt, wie Sie die erstellten Datei" +
                "en versenden können.";
            // 
            // c1SuperLabel2
            // 
            this.c1SuperLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel2.Images.Add(new C1.Win.C1SuperTooltip.ImageEntry("dateiOeffnenKlein.png", global::Solratia.dakota.Properties.Resources.dateiOeffnenKlein));
            this.c1SuperLabel2.Location = new System.Drawing.Point(10, 10);
            this.c1SuperLabel2.Name = "c1SuperLabel2";
            this.c1SuperLabel2.Size = new System.Drawing.Size(568, 87);
            this.c1SuperLabel2.TabIndex = 0;
            this.c1SuperLabel2.Text = resources.GetString("c1SuperLabel2.Text");
            this.c1SuperLabel2.UseMnemonic = true;
            // 
            // lblHinweisAg
            // 
            this.lblHinweisAg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHinweisAg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHinweisAg.Location = new System.Drawing.Point(10, 144);
            this.lblHinweisAg.Name = "lblHinweisAg";
            this.lblHinweisAg.Size = new System.Drawing.Size(573, 36);
            this.lblHinweisAg.TabIndex = 5;
            this.lblHinweisAg.Text = "Die Versandart Verzeichnisausgabe kann im Arbeitgeberverfahren nicht für den Vers" +
                "and von Echtdaten an die Annahmestellen der Krankenkassen und DRV genutzt werden" +
                ".";
            // 
            // AntragVerzeichnisAusgabeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(602, 252);
            this.Controls.Add(this.lblHinweisAg);
            this.Controls.Add(this.c1SuperLabel2);
            this.Controls.Add(this.lblHinweis);
            this.Controls.Add(this.cmdVerzeichnis);
            this.Controls.Add(this.txtVerzeichnis);
            this.Controls.Add(this.label3);
            this.Name = "AntragVerzeichnisAusgabeForm";
            this.Text = "VerzeichnisAusgabeForm";
            this.Shown += new System.EventHandler(this.AntragVerzeichnisAusgabeForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AntragVerzeichnisAusgabeForm_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion Web Form Designer generated code
	}

	/// <summary>
	/// Hinweisfenster für die Verzeichnisausgabe
	/// </summary>
	public class VerzeichnisAusgabeHinweisForm : Form {

		#region Felder
		/// <summary>
		/// Needed designer variable.
		/// </summary>
		private IContainer components;
		/// <summary>
		/// This button is the form's AcceptButton and has DialogResult OK, so both Enter and a
		/// click close the dialog with OK.
		/// </summary>
		private Button cmdOk;
		public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
		#endregion Felder

		#region Konstruktor

		public VerzeichnisAusgabeHinweisForm() {
			Formular.SystemZeichenSatzSetzen(this);
			InitializeComponent();

			// Ikone setzen
			Icon = FunktionenCore.FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.SOLRATIA_AG
				? Resources.solratia_ag_icon
				: Resources.solratia_le_icon;
		}

		#endregion Konstruktor

		#region Events
		private void lblInfo_LinkClicked(object sender, C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventArgs e) {
			try {
				// A mailto link is only handed to the shell when a default mail program exists.
				// Otherwise a warning is shown and nothing is started.
				if (e.HRef.Contains("mailto") && !Helper.IstEmailStandardProgrammInstalliert()) {
					string message = "Die Aktion kann nicht gestartet werden, da keine E-Mail-Clients installiert sind.";
					MsgBox.Show(this,
								message,
								FunktionenCore.FunktionenCore.ProgrammTitel,
								C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning,
								"Aktion ausführen",
								message);
				}else {
					// Any other link target, for example a web address or a file, is opened with
					// its associated program.
					System.Diagnostics.Process.Start(e.HRef);
				}
			} catch (Exception ex) {
				// Any exception while starting the link target is caught here and shown as a
				// warning with its message, so the dialog stays open.
				string message = "Die Aktion kann nicht gestartet werden! " + ex.Message;
				MsgBox.Show(this,
							message,
							FunktionenCore.FunktionenCore.ProgrammTitel,
							C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning,
							"Aktion ausführen",
							message);
			}
		}
		#endregion Events

		#region IDisposable
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// The null check matters here because this form's InitializeComponent never creates
			// components, so the field stays null.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion IDisposable

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VerzeichnisAusgabeHinweisForm));
            this.cmdOk = new System.Windows.Forms.Button();
            this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.SuspendLayout();
            // 
            // cmdOk
            // 
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Location = new System.Drawing.Point(194, 269);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(85, 26);
            this.cmdOk.TabIndex = 3;
            this.cmdOk.Text = "OK";
            this.cmdOk.UseVisualStyleBackColor = true;
            // 
            // lblInfo
            // 
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Location = new System.Drawing.Point(13, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(446, 251);
            this.lblInfo.TabIndex = 4;
            this.lblInfo.Text = resources.GetString("lblInfo.Text");
            this.lblInfo.UseMnemonic = true;
            this.lblInfo.LinkClicked += new C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventHandler(this.lblInfo_LinkClicked);
            // 
            // VerzeichnisAusgabeHinweisForm
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(473, 300);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.cmdOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VerzeichnisAusgabeHinweisForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Hinweis zur Verzeichnisausgabe";
            this.ResumeLayout(false);

		}
		#endregion Web Form Designer generated code
	}
}
