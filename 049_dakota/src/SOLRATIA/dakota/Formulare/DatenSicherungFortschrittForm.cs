using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.ProgArg;

namespace SOLRATIA.dakota.DakotaGui.Views
{
	/// <summary>
	/// Runs the backup on a BackgroundWorker once the form is shown, and closes itself when the
	/// worker finishes. Ergebnis stays false unless a finished run reports true.
	/// </summary>
	public class DatenSicherungFortschrittForm : Form
	{
		#region Private Klasse SicherungsErgebnis

		/// <summary>
		/// Ergebnis der Sicherung
		/// </summary>
		private class SicherungsErgebnis
		{
			/// <summary>
			/// Wenn false, dann ist ein Fehler aufgetreten.
			/// </summary>
			public bool Ergebnis
			{
				get;
				set;
			}

			/// <summary>
			/// Zusammenfassung der Fehlermeldungen
			/// </summary>
			public string FehlerMeldung
			{
				get;
				set;
			}
		}
		#endregion

		#region Private Enumeration ProgressBarEnum

		private enum ProgressBarEnum
		{
			Gesamt,
			Zertifikat
		}

		#endregion

		#region Properties

		/// <summary>
		/// Wenn false, dann ist ein Fehler aufgetreten.
		/// </summary>
		public bool Ergebnis
		{
			get;
			private set;
		}

		/// <summary>
		/// Zusammenfassung der Fehlermeldungen
		/// </summary>
		public string FehlerMeldung
		{
			get;
			private set;
		}

		/// <summary>
		/// Rückgabewert, wenn ein Zertifikat gesichert werden kann
		/// </summary>
		public Konfiguration.Zertifikat ZuSicherndesZertifikat { private get; set; }

		#endregion

		#region Methoden

		/// <summary>
		/// DatenSicherungFortschrittForm
		/// </summary>
		public DatenSicherungFortschrittForm(IServiceProvider serviceProvider, Helper.Helper helper, Variante.Variante variante)
		{
			ServiceProvider = serviceProvider;
			Helper = helper;

			ServiceProvider.GetRequiredService<FormularHelper>().SystemZeichenSatzSetzen(this);

			this.InitializeComponent();

			this.SetVarianteIcon(variante);
		}

		private IServiceProvider ServiceProvider { get; }

		private Helper.Helper Helper { get; }

		/// <summary>
		/// Wird in einem anderen Thread aufgerufen.
		/// 
		/// sender.CancellationPending kann gesetzt sein und damit kann die Schleife abgebrochen werden.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// in Thread, wird als parameter übergeben und muss bearbeitet werden
			try
			{
				// This is the object passed to RunWorkerAsync in the Shown handler.
				SicherungsErgebnis SichenErgebnis = e.Argument as SicherungsErgebnis;

				if (SichenErgebnis == null)
				{
					// No e.Result is set on this path, so the completion handler keeps this
					// message, and Ergebnis keeps its default of false.
					FehlerMeldung = "Die Sicherung ist nicht möglich, da die Ergebnisklasse ungültig ist!";

					return;
				}

				// A folder given in the program arguments wins over the configured backup folder.
				string cVerzeichnis = FunktionenCore.FunktionenCore.ProgrammArgumente.BackupVerzeichnis;

				if (string.IsNullOrEmpty(cVerzeichnis))
				{
					cVerzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
				}

				string cFehlerMeldung;

				Sicherung Objekt = ServiceProvider.GetRequiredService<Sicherung>();

				#region ProgressChanges-Eventhandler

				// Damit die Daten im anderen Thread (Forms..) verwendet werden dürfen

				Objekt.ProgressChangedGesamt += (s, f) => bgWorker.ReportProgress(f.ProgressPercentage, ProgressBarEnum.Gesamt);
				// ReportProgress hands the value to the UI thread, and the enum in UserState tells
				// the handler which bar to move. Percentages must stay within 0 to 100, the range
				// set in Load, or setting the bar's Value throws.
				Objekt.ProgressChangedZertifikat += (s, f) => bgWorker.ReportProgress(f.ProgressPercentage, ProgressBarEnum.Zertifikat);

				#endregion

				// Wenn gesetzt, Ergebnis in die Datei schreiben.
				string cErgebnisDatei = string.Empty;

				// Diese Meldung kann auch vom Programm-Aufrufer (Remote-Desktop-Übergabe, Daten-Import | Daten-Export)
				if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungErstellenBeimDeinstallieren)
				{
					// Outside the backup before uninstalling an empty file name is passed on.
					cErgebnisDatei = FunktionenCore.FunktionenCore.ProgrammArgumente.BackupErgebnisDatei;
				}

				// Aufruf der Sicherung
				SichenErgebnis.Ergebnis = Objekt.ErstelleSicherung(this, cVerzeichnis, cErgebnisDatei, true, ZuSicherndesZertifikat, out cFehlerMeldung);

				SichenErgebnis.FehlerMeldung = cFehlerMeldung;

				// Result an das Ergebnis übergeben
				e.Result = SichenErgebnis;
			}
			catch (Exception ex)
			{
				// The exception is handled here, so e.Error stays null and e.Result is not set.
				// The completion handler then keeps these values.
				Ergebnis = false;

				FehlerMeldung = "Die Sicherung ist nicht möglich! " + ex.Message;
			}
		}

		/// <summary>
		/// Aufruf wenn der Thread beendet wurde
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Zurückübergeben des Fehlers
			if (e.Error != null)
			{
				// Fehler aufgetreten
				Ergebnis = false;

				FehlerMeldung = e.Error.Message;
			}
			else if (e.Cancelled)
			{
				// Abgebrochen
			}
			else
			{
				// Keine beim Reguläre Beendigung auftretende Exception (Hintergrund-Task)
				SicherungsErgebnis SichenErgebnis = e.Result as SicherungsErgebnis;

				if (SichenErgebnis != null)
				{
					Ergebnis = SichenErgebnis.Ergebnis;
					FehlerMeldung = SichenErgebnis.FehlerMeldung;
				}
			}

			// Progress-Bar nach ccompleted zurücksetzen - es kann sein, dass die ProgressChanged nie aufgerufen wurde, weil die Verzeichnisse leer oder sehr klein waren
			this.pgbBarGesamt.Value = this.pgbBarGesamt.Maximum;
			this.pgbBarZertifkat.Value = this.pgbBarZertifkat.Maximum;

			// Dialog schliessen
			Cursor.Current = Cursors.Default;
			this.Cursor = Cursors.Default;

			// The worker is no longer busy here, so the FormClosing handler lets the form close.
			this.Close();
		}

		#endregion

		private void DatenSicherungFortschrittForm_Load(object sender, EventArgs e)
		{
			this.pgbBarGesamt.Maximum = 100;
			this.pgbBarGesamt.Minimum = 0;
			this.pgbBarGesamt.Value = 0;

			this.pgbBarZertifkat.Maximum = 100;
			this.pgbBarZertifkat.Minimum = 0;
			this.pgbBarZertifkat.Value = 0;

		}

		/// <summary>
		/// Handles the Shown event of the DatenSicherungFortschrittForm control.   
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private void DatenSicherungFortschrittForm_Shown(object sender, EventArgs e)
		{
			// Work starts on Shown rather than Load, so the form is already visible while the
			// backup runs.
			Cursor.Current = Cursors.WaitCursor;
			this.Cursor = Cursors.WaitCursor;
			this.pgbBarGesamt.Visible = true;
			this.pgbBarZertifkat.Visible = true;

			// ZuSicherndesZertifikat must be set before the form is shown, because the worker
			// reads it once it starts.
			SicherungsErgebnis SichenErgebnis = new SicherungsErgebnis();

			// in Thread starten und Ergbnis z.B. Referenz auf das Ergebnisobjekt,
			// seiner Klasse übergeben - wird von RunWorkerCompleted aus e.Result entnommen
			this.bgWorker.RunWorkerAsync(SichenErgebnis);
		}

		/// <summary>
		/// Handles the FormClosing event of the DatenSicherungFortschrittForm control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs" /> instance containing the event data.</param>
		private void DatenSicherungFortschrittForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Keeps the form open while the backup runs. With the control box hidden, the form
			// closes only through the completion handler.
			e.Cancel = this.bgWorker.IsBusy;
		}

		/// <summary>
		/// Handles the ProgressChanged event of the bgWorker control.
		/// 
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.ProgressChangedEventArgs" /> instance containing the event data.</param>
		private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Any UserState other than Gesamt moves the certificate bar.
			ProgressBar ProgressBar = (ProgressBarEnum)e.UserState == ProgressBarEnum.Gesamt ? this.pgbBarGesamt : this.pgbBarZertifkat;

			if (ProgressBar == null)
			{
				return;
			}

			ProgressBar.Value = e.ProgressPercentage;
		}

		#region Vom Anwender ausgelöste Events

		/// <summary>
		/// Releases unmanaged resources and optionally releases managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Designer generierter Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.bgWorker = new System.ComponentModel.BackgroundWorker();
			this.pgbBarGesamt = new System.Windows.Forms.ProgressBar();
			this.lblInfo = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.pgbBarZertifkat = new System.Windows.Forms.ProgressBar();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// bgWorker
			// 
			this.bgWorker.WorkerReportsProgress = true;
			this.bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker_DoWork);
			this.bgWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorker_ProgressChanged);
			this.bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker_RunWorkerCompleted);
			// 
			// pgbBarGesamt
			// 
			this.pgbBarGesamt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pgbBarGesamt.Location = new System.Drawing.Point(10, 34);
			this.pgbBarGesamt.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
			this.pgbBarGesamt.MarqueeAnimationSpeed = 50;
			this.pgbBarGesamt.Name = "pgbBarGesamt";
			this.pgbBarGesamt.Size = new System.Drawing.Size(312, 24);
			this.pgbBarGesamt.Step = 1;
			this.pgbBarGesamt.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.pgbBarGesamt.TabIndex = 1;
			// 
			// lblInfo
			// 
			this.lblInfo.AutoSize = true;
			this.lblInfo.Location = new System.Drawing.Point(6, 3);
			this.lblInfo.Margin = new System.Windows.Forms.Padding(6, 3, 3, 0);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(283, 13);
			this.lblInfo.TabIndex = 2;
			this.lblInfo.Text = "Ihre Zertifikatsdaten werden gesichert. Bitte etwas Geduld.";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.pgbBarZertifkat, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.pgbBarGesamt, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.lblInfo, 0, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(332, 94);
			this.tableLayoutPanel1.TabIndex = 3;
			// 
			// pgbBarZertifkat
			// 
			this.pgbBarZertifkat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pgbBarZertifkat.Location = new System.Drawing.Point(10, 65);
			this.pgbBarZertifkat.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
			this.pgbBarZertifkat.MarqueeAnimationSpeed = 25;
			this.pgbBarZertifkat.Name = "pgbBarZertifkat";
			this.pgbBarZertifkat.Size = new System.Drawing.Size(312, 24);
			this.pgbBarZertifkat.Step = 1;
			this.pgbBarZertifkat.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.pgbBarZertifkat.TabIndex = 3;
			// 
			// DatenSicherungFortschrittForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(332, 94);
			this.ControlBox = false;
			this.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DatenSicherungFortschrittForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Sicherung erstellen";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DatenSicherungFortschrittForm_FormClosing);
			this.Load += new System.EventHandler(this.DatenSicherungFortschrittForm_Load);
			this.Shown += new System.EventHandler(this.DatenSicherungFortschrittForm_Shown);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		#region Deklarationen

		private IContainer components;

		private System.ComponentModel.BackgroundWorker bgWorker;

		private System.Windows.Forms.ProgressBar pgbBarGesamt;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.ProgressBar pgbBarZertifkat;

		#endregion

		#endregion

	}
}
