/*
 * Shows a dialog where the user picks a backup folder, by typing it or through a folder browser,
 * and reports the chosen path to the caller through a TextChanged handler the caller passes in.
 * The constructor gets its helpers from the service provider and may append the current archive
 * size to the info text. Public controls let the caller read the path and show or hide the
 * buttons. FormClosing turns a confirmed cancellation into a normal end: it may write the result
 * file, sets exit code Ok and sets DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.ProgArg;

namespace SOLRATIA.dakota.DakotaGui.Views
{
	/// <summary>
	/// Asks for the backup folder. In the backup before uninstalling, when a backup is required, closing by
	/// any route other than SchliesseFormular asks the user to confirm the cancellation first.
	/// </summary>
	public class DatenSicherungForm : Form
	{
		#region Properties

		public bool DialogModus { get; set; }

		private IContainer components;

		/// <summary>
		/// Set only by SchliesseFormular, right before Close; FormClosing then returns at once and
		/// skips every check below.
		/// </summary>
		private bool SchliesseFormularProgrammGesteuert { get; set; }

		private IServiceProvider ServiceProvider { get; }

		private Helper.Helper Helper { get; }

		private FormularHelper FormularHelper { get; }

		private IMessageBoxService MessageBoxService { get; }

		private ILogger<DatenSicherungForm> Logger { get; }

		public DatenSicherungForm(IServiceProvider serviceProvider, Helper.Helper helper, EventHandler textChanged, Variante.Variante variante)
		{
			ServiceProvider = serviceProvider;
			Helper = helper;
			FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();
			MessageBoxService = ServiceProvider.GetRequiredService<IMessageBoxService>();
			Logger = ServiceProvider.GetRequiredService<ILogger<DatenSicherungForm>>();

			FormularHelper.SystemZeichenSatzSetzen(this);

			this.InitializeComponent();

			this.SetVarianteIcon(variante);

			// Attached after InitializeComponent because txtVerzeichnis exists only from then on;
			// the caller's handler runs on every edit, including the path set by the folder
			// browser.
			this.txtVerzeichnis.TextChanged += textChanged;

			// Wenn nicht im RemoteDesktop-Assistenten, dann die Größe des Sendearchivs anzeigen
			if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp != ProgramKind.Assistent)
			{
				if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupMitArchiv)
				{
					// Only GesamtGroesse is used; the directory and file counts are filled in but
					// not shown.
					long Verzeichnis = 0;
					long Dateien = 0;
					long GesamtGroesse = 0;

					Sendearchiv Sendearchiv = ServiceProvider.GetRequiredService<Sendearchiv>();
					Sendearchiv.ErmittleWerteDesArchivVerzeichnisses(this, out Verzeichnis, out Dateien, out GesamtGroesse);

					// lblInfo.Text is still empty from InitializeComponent here, so this sentence
					// is its whole text unless a caller changes it later; the <b> tag is markup
					// that C1SuperLabel renders as bold.
					this.lblInfo.Text += string.Format(StringHelper.FormatProvider, " <b>Das Archiv wird mitgesichert und belegt derzeit {0} Speicherplatz.</b>", Helper.FormatiereBytes(GesamtGroesse));
				}
			}

		}

		#endregion

		/// <summary>Handles the Shown event of the DatenSicherungForm control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void DatenSicherungForm_Shown(object sender, EventArgs e)
		{
			FormularHelper.SelectFirstEnabledControl(this);
		}

		private void cmdVerzeichnis_Click(object sender, EventArgs e)
		{

			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.Description = "Bitte wählen Sie das Sicherungsverzeichnis aus.";
			dialog.ShowNewFolderButton = true;
			dialog.RootFolder = DakotaGui.GetRootFolder();
			// Starts the browser at the typed path, or at the user's Personal (Documents) folder
			// when the box is empty.
			dialog.SelectedPath = (!string.IsNullOrEmpty(txtVerzeichnis.Text) ? txtVerzeichnis.Text : Environment.GetFolderPath(Environment.SpecialFolder.Personal));

			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				// Only on OK; setting Text raises TextChanged, so the caller's handler sees the
				// new path.
				txtVerzeichnis.Text = dialog.SelectedPath;
			}
		}

		/// <summary>Handles the Load event of the DatenSicherungForm control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void DatenSicherungForm_Load(object sender, EventArgs e)
		{
			// On focus the box's text is selected, so typing replaces the old path.
			txtVerzeichnis.GotFocus += (i, f) => FormularHelper.SelectText(txtVerzeichnis, true);

			this.Text = "Konfigurationsassistent von " + MessageBoxService.Caption + " - Sicherung erstellen";
		}

		/// <summary>Handles the FormClosing event of the DatenSicherungForm control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="FormClosingEventArgs" /> instance containing the event data.</param>
		private void DatenSicherungForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.SchliesseFormularProgrammGesteuert)
			{
				return;
			}

			// The confirmation only matters for the backup run before uninstalling; other program
			// functions close without asking.
			if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.SicherungErstellenBeimDeinstallieren)
			{
				return;
			}

			// Closing is only guarded when the Sicherung service reports that a backup is still
			// needed.
			if (!ServiceProvider.GetRequiredService<Sicherung>().SicherungNotwendig())
			{
				return;
			}

			string msg = "Sie haben ein fertig konfiguriertes Zertifikat oder ein Zetifikat kostenpflichtig beantragt! " + Environment.NewLine + Environment.NewLine + "Wenn Sie keine Sicherung erstellen, müssen Sie erneut ein kostenpflichtiges Zertifikat erstellen! " + Environment.NewLine + Environment.NewLine + "Wollen Sie die Sicherung trotzdem abbrechen?";

			// Button2 (No) is the default, so pressing Enter keeps the form open; No sets e.Cancel
			// and the form stays.
			if (MessageBoxService.Show(this, MessageBoxIcon.Question, msg, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
			{
				e.Cancel = true;
				return;
			}

			// Wenn gesetzt, Ergebnis in die Datei schreiben.
			if (!string.IsNullOrEmpty(FunktionenCore.FunktionenCore.ProgrammArgumente.BackupErgebnisDatei))
			{
				string cStandard = "Der Anwender hat die Datensicherung abgebrochen!";

				string cSchreibeMeldung;

				// Any failure while reading the Windows identity is swallowed, and the message
				// without a user name is kept.
				try
				{
					System.Security.Principal.WindowsIdentity PrincipalName = System.Security.Principal.WindowsIdentity.GetCurrent();

					if (PrincipalName != null)
					{
						cStandard = string.Format(StringHelper.FormatProvider, "Der Anwender \"{0}\" hat die Datensicherung abgebrochen!", PrincipalName.Name);
					}
				}
				catch
				{
				}

				Logger.LogWarning("{Warning}", cStandard);

				// cStandard is only logged; the result file's content comes from Sicherung, and
				// the out text it returns is logged when not empty.
				ServiceProvider.GetRequiredService<Sicherung>().SchreibeSicherungsErgebnisDatei(FunktionenCore.FunktionenCore.ProgrammArgumente.BackupErgebnisDatei, out cSchreibeMeldung);

				if (!string.IsNullOrEmpty(cSchreibeMeldung))
				{
					Logger.LogWarning("{Warning}", cSchreibeMeldung);
				}
			}

			// Das Programm ist regulär beendet worden trotz des Abbruches beim Anwender
			Environment.ExitCode = (int)ExitCode.Ok;

			// Setting DialogResult while closing makes a modal ShowDialog return OK, even when the
			// close came from cmdAbbrechen, whose DialogResult is Cancel.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Schliesses the formular.
		/// </summary>
		public void SchliesseFormular()
		{
			// The flag must be set before Close, since Close raises FormClosing, which reads it.
			this.SchliesseFormularProgrammGesteuert = true;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>Handles the HelpRequested event of the DatenSicherungForm control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="hlpevent">The <see cref="HelpEventArgs" /> instance containing the event data.</param>
		private void DatenSicherungForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1065);
		}

		/// <summary>Handles the Click event of the cmdAbbrechen control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void cmdAbbrechen_Click(object sender, EventArgs e)
		{
			// The button starts hidden; once a caller shows it, this close still passes through
			// the FormClosing checks.
			this.Close();
		}

		/// <summary>Releases unmanaged resources and optionally releases managed resources.</summary>
		/// <param name="disposing">
		/// <see langword="true" /> to release both managed and unmanaged
		/// resources; <see langword="false" /> to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}


		/// <summary>Required method for Designer support - do not modify
		/// the contents of this method with the code editor.</summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmdVerzeichnis = new System.Windows.Forms.Button();
			this.txtVerzeichnis = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.c1SuperLabel1 = new C1.Win.C1SuperTooltip.C1SuperLabel();
			this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
			this.cmdSichern = new System.Windows.Forms.Button();
			this.cmdAbbrechen = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// cmdVerzeichnis
			// 
			this.cmdVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdVerzeichnis.Image = Core.Properties.Resources.dateiOeffnenKlein;
			this.cmdVerzeichnis.Location = new System.Drawing.Point(562, 114);
			this.cmdVerzeichnis.Name = "cmdVerzeichnis";
			this.cmdVerzeichnis.Size = new System.Drawing.Size(26, 26);
			this.cmdVerzeichnis.TabIndex = 3;
			this.toolTip1.SetToolTip(this.cmdVerzeichnis, "Ein Verzeichnis auswählen.");
			this.cmdVerzeichnis.UseVisualStyleBackColor = true;
			this.cmdVerzeichnis.Click += new System.EventHandler(this.cmdVerzeichnis_Click);
			// 
			// txtVerzeichnis
			// 
			this.txtVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtVerzeichnis.Location = new System.Drawing.Point(132, 117);
			this.txtVerzeichnis.Name = "txtVerzeichnis";
			this.txtVerzeichnis.Size = new System.Drawing.Size(416, 20);
			this.txtVerzeichnis.TabIndex = 2;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(10, 121);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(116, 13);
			this.label3.TabIndex = 1;
			this.label3.Text = "&Sicherungsverzeichnis:";
			// 
			// c1SuperLabel1
			// 
			this.c1SuperLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
			this.c1SuperLabel1.Location = new System.Drawing.Point(10, 154);
			this.c1SuperLabel1.Name = "c1SuperLabel1";
			this.c1SuperLabel1.Size = new System.Drawing.Size(577, 61);
			this.c1SuperLabel1.TabIndex = 4;
			this.c1SuperLabel1.Text = string.Empty;
			this.c1SuperLabel1.UseMnemonic = true;
			// 
			// lblInfo
			// 
			this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lblInfo.BackColor = System.Drawing.Color.Transparent;
			this.lblInfo.Images.Add(new C1.Win.C1SuperTooltip.ImageEntry("dateiOeffnenKlein.png", Core.Properties.Resources.dateiOeffnenKlein));
			this.lblInfo.Location = new System.Drawing.Point(10, 10);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(577, 100);
			this.lblInfo.TabIndex = 0;
			this.lblInfo.Text = string.Empty;
			this.lblInfo.UseMnemonic = true;
			// 
			// cmdSichern
			// 
			this.cmdSichern.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdSichern.Location = new System.Drawing.Point(500, 223);
			this.cmdSichern.Name = "cmdSichern";
			this.cmdSichern.Size = new System.Drawing.Size(85, 26);
			this.cmdSichern.TabIndex = 5;
			this.cmdSichern.Text = "&Sichern";
			this.toolTip1.SetToolTip(this.cmdSichern, "Die Sicherung starten.");
			this.cmdSichern.UseVisualStyleBackColor = true;
			this.cmdSichern.Visible = false;
			// 
			// cmdAbbrechen
			// 
			this.cmdAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdAbbrechen.Location = new System.Drawing.Point(10, 223);
			this.cmdAbbrechen.Name = "cmdAbbrechen";
			this.cmdAbbrechen.Size = new System.Drawing.Size(85, 26);
			this.cmdAbbrechen.TabIndex = 6;
			this.cmdAbbrechen.Text = "&Abbrechen";
			this.cmdAbbrechen.UseVisualStyleBackColor = true;
			this.cmdAbbrechen.Visible = false;
			this.cmdAbbrechen.Click += new System.EventHandler(this.cmdAbbrechen_Click);
			// 
			// DatenSicherungForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(594, 255);
			this.Controls.Add(this.cmdAbbrechen);
			this.Controls.Add(this.cmdSichern);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.c1SuperLabel1);
			this.Controls.Add(this.cmdVerzeichnis);
			this.Controls.Add(this.txtVerzeichnis);
			this.Controls.Add(this.label3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DatenSicherungForm";
			this.Text = "DatenSicherungForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DatenSicherungForm_FormClosing);
			this.Load += new System.EventHandler(this.DatenSicherungForm_Load);
			this.Shown += new System.EventHandler(this.DatenSicherungForm_Shown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DatenSicherungForm_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Button cmdVerzeichnis;
		/// <summary>
		/// Public so the caller can read the chosen directory after the dialog closes.
		/// </summary>
		public System.Windows.Forms.TextBox txtVerzeichnis;
		private System.Windows.Forms.Label label3;
		private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel1;
		/// <summary>
		/// Starts hidden and has no Click handler here; a caller can show it and react to it
		/// through the public field.
		/// </summary>
		public System.Windows.Forms.Button cmdSichern;
		public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
		public System.Windows.Forms.Button cmdAbbrechen;
		private System.Windows.Forms.ToolTip toolTip1;
	}
}
