/*
 * Runs the master data update from the GUI, either by download from the server or from a local
 * file, and shows the one-time notices about certificate expiry and pending updates. It also runs
 * the wizard that changes how a certificate's data is sent. StammdatenUpdate builds the form and
 * stores it in the static stammdatenUpdateFormular, which FuelleProxy, FileDialogFileOk and
 * WaehleStammdateDateiAus later read, so that method must run first. Each path queries the server
 * when online updates are allowed and keeps any response in
 * FunktionenCore.StammdatenServerResponse. AktualisiereStammdatenVersion and the update notice
 * read that response to decide their text. Cancel and failure paths set exit code 6 in some
 * program functions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Views;
using Solratia.StammdatenServer;
using Solratia.Common.Tracing;
using Solratia.Common.SolratiaFunctions;

namespace Solratia.dakota;

public partial class DakotaGui 
{
	/// <summary>
	/// Shows the expiry notice at most once per run, and only in dialog mode, for the Dakota
	/// program kind and the certificate-answer function, when the active request has an expiry
	/// date.
	/// </summary>
	private static void ZeigeHinweisAufWarnZeitAn()
	{
		if(HinweisAufWarnZeitAngezeigt)
			return;

		// The flag is set before any condition is checked, so a later call returns at once even
		// when this call showed nothing.
		HinweisAufWarnZeitAngezeigt = true;

		if(!FunktionenCore.ProgrammArgumente.DialogModus)
			return;

		if(FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramKind.Dakota)
			return;

		if(FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.VerarbeitungZertifikatsAntwort)
			return;

		if(FunktionenCore.KonfigurationGesamt.Zertifikate == null)
			return;

		if(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
			return;

		if(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag == null)
			return;

		ZertifikatsDaten zDat = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag;

		if(!zDat.ZertifikatGueltigBis.HasValue)
			return;

		// The result is negative once the expiry date has passed.
		TimeSpan differenz = zDat.ZertifikatGueltigBis.Value-DateTime.Now;

		// An expired certificate gets no notice. With a configured limit of 30 days, an expiry
		// 12.7 days away passes both checks and is shown as 12 days, while one 45 days away is
		// skipped.
		if(differenz.TotalDays < 0)
			return;

		if(differenz.TotalDays > FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen)
			return;

		// The (int) cast truncates toward zero, so less than one remaining day is reported as 0
		// days.
		string txt = string.Format(DakotaConstant.FormatProvider, string.Format("Ihr Zertifikat ist noch {0} Tage gültig!{1}{2}", (int)differenz.TotalDays, Environment.NewLine, Environment.NewLine) +
						string.Format("Bitte schließen Sie Ihren aktuellen Verarbeitungslauf ab und beantragen Sie innerhalb von {0} ", (int)differenz.TotalDays) +
						"Tagen ein neues Zertifikat beim " + DakotaConstant.SolratiaTrustCenter + "!" +
						Environment.NewLine + Environment.NewLine +
						"Beachten Sie, dass das Bearbeiten des Zertifizierungsantrags mehrere Tage in Anspruch nimmt!");

		MsgBox.Show(Hauptformular, txt, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifikat läuft bald ab", txt);
	}

	/// <summary>
	/// Public entry point that forwards to the static StammdatenUpdate.
	/// </summary>
	public void StammdatenUpdateExtern()
	{
		StammdatenUpdate();
	}
	
	/// <summary>
	/// Rebuilds the info label text. Any form that is not a StammdatenUpdateForm is ignored. It is
	/// called when the form is built and again after a successful download.
	/// </summary>
	private static void AktualisiereStammdatenVersion(Form form)
	{
		StammdatenUpdateForm sdf = form as StammdatenUpdateForm;
		if(sdf == null)
			return;

		DateTime? stamDatVersion = null;
		// The stored version must match "yyyy.MM.dd" exactly. A null provider means the current
		// culture is used. If the string is empty or does not parse, the sentence about the
		// installed version is left out.
		if(!string.IsNullOrWhiteSpace(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion) && 
			DateTime.TryParseExact(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion, "yyyy.MM.dd", null, DateTimeStyles.None, out DateTime sdv))
			stamDatVersion = sdv;

		if(!FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich)
		{
			sdf.lblInfo.Text = "Aktualisieren Sie die Stammdaten durch Einlesen einer Stammdatendatei. Die Aktualisierung über den Stammdaten-Server ist in dieser Programmversion deaktiviert!";
			// {0}{0} inserts a blank line. {1:dd.MM.yyyy} formats the value held inside the
			// nullable date.
			sdf.lblInfo.Text += stamDatVersion.HasValue ? string.Format("{0}{0}Derzeit sind die Stammdaten vom {1:dd.MM.yyyy} installiert.", Environment.NewLine, stamDatVersion) : string.Empty;
		}
		else
		{
			sdf.lblInfo.Text = "Aktualisieren Sie die Stammdaten über den Stammdaten-Server oder lesen Sie eine Stammdatendatei ein.";
			sdf.lblInfo.Text += stamDatVersion.HasValue ? string.Format("{0}{0}Derzeit sind die Stammdaten vom {1:dd.MM.yyyy} installiert.", Environment.NewLine, stamDatVersion) : string.Empty;
		}

		// A response exists only after an earlier server query in this run. Without one, no note
		// about new server data is added.
		if(FunktionenCore.StammdatenServerResponse == null)
			return;

		if(FunktionenCore.StammdatenServerResponse.UpdatePruefung == UpdateResult.UpdateFuerVorhandeneStammdatenskriptDeklarationVorhanden)
			sdf.lblInfo.Text += " Auf dem Stammdaten-Server sind neue Stammdaten verfügbar!";
	}

	/// <summary>
	/// Creates a new form on each call and stores it in the static field that the click handlers
	/// read. The online button is enabled, and gets its handler, only when an online update is
	/// allowed.
	/// </summary>
	private static void StammdatenUpdate()
	{
		stammdatenUpdateFormular = new StammdatenUpdateForm
		{
			cmdInternet =
			{
                Enabled = FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich
            }
		};

        if(stammdatenUpdateFormular.cmdInternet.Enabled)
        {
            stammdatenUpdateFormular.cmdInternet.Click += new EventHandler
            (
                delegate { LadeStammdatenDateiHerunter(stammdatenUpdateFormular, false); }
            );
        }

        stammdatenUpdateFormular.cmdDatei.Click += new EventHandler
		(
			delegate { WaehleStammdateDateiAus(); }
		);

		// Fills the info label before the form is shown or embedded.
		AktualisiereStammdatenVersion(stammdatenUpdateFormular);

		// In the certificate-answer function the form is embedded in the main panel and this
		// method returns at once. In every other function it opens as a standalone modal window
		// with cancel and proxy buttons.
		if(FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.VerarbeitungZertifikatsAntwort)
		{
			SetzeFormularInHauptPanel(stammdatenUpdateFormular);
		}
		else
		{
			stammdatenUpdateFormular.ShowInTaskbar = true;
			stammdatenUpdateFormular.StartPosition = FormStartPosition.CenterScreen;
			stammdatenUpdateFormular.Text = "Konfigurationsassistent von " + FunktionenCore.ProgrammTitel + " - Stammdaten aktualisieren";
			stammdatenUpdateFormular.cmdAbbrechen.Visible = true;
			stammdatenUpdateFormular.cmdProxy.Visible = true;
			stammdatenUpdateFormular.cmdProxy.Click += FuelleProxy;

			DialogResult result = stammdatenUpdateFormular.ShowDialog();

			// Only Cancel sets exit code 6. Any other dialog result leaves the exit code
			// unchanged.
			if(result == DialogResult.Cancel)
				Environment.ExitCode = 6;
		}
	}

	/// <summary>
	/// Always fills the static update form, not the sender.
	/// </summary>
	private static void FuelleProxy(object sender, System.EventArgs e)
	{
		new ProxyEinstellung
		{
			// Counts as dialog mode when either dialog or OLE mode is active.
			DialogModus = FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus
		}.FuelleProxyFormular(stammdatenUpdateFormular);
	}

	/// <summary>
	/// Downloads a master data file and processes it, returning true on success. The owner may be
	/// either form type, and the busy flag of whichever one it is gets set here and cleared on
	/// every return path. The steps run in order: server query (only when online updates are
	/// allowed), temp file path, download behind a progress dialog, processing, cleanup.
	/// </summary>
	private static bool LadeStammdatenDateiHerunter(Form owner, bool zertifizierungsAntwortWirdEingelesen)
	{
		StammdatenUpdateForm sdu = owner as StammdatenUpdateForm;
		if(sdu != null)
			sdu.Arbeite = true;

		AnnahmeStellenEinlesenForm asf = owner as AnnahmeStellenEinlesenForm;
		if(asf != null)
			asf.Arbeite = true;

		// The registration file in the system directory is passed along with the server query.
		string registrierungsDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");

		StammdatenServerResponse response = null;

		StammdatenServerAnbindung sa = new StammdatenServerAnbindung { ServerAnbindungIstNotwendig = true };

		// Short-circuit: when online updates are not allowed, no query is sent, response stays
		// null, and the download below is still attempted.
		if(FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich && !sa.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, registrierungsDatei, out response, out _, out string err))
		{
			if(sdu != null)
				sdu.Arbeite = false;

			if(asf != null)
				asf.Arbeite = false;

			FunktionenCore.ProgrammLogger.Warn(err);

			if(FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
				MsgBox.Show(err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Das Stammdatenupdate ist nicht möglich", err);

			return false;
		}

		// A null response keeps any response stored earlier.
		if(response != null)
			FunktionenCore.StammdatenServerResponse = response;

        // From here on, every return path deletes this directory recursively.
        string tmpVerzeichnis = Helper.GetTempDirectory();
        string stammdatenDatei;

		try
		{
			// The extension is DUA for the Kernverfahren variant and DUE otherwise, matching the
			// check in DateiZulaessig.
			stammdatenDatei = Path.Combine(tmpVerzeichnis, string.Format(DakotaConstant.FormatProvider, "StammdatenUpdate.{0}", 
				FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Kernverfahren ? "DUA" : "DUE"));
				}
		catch(Exception ex)
		{
			if(sdu != null)
				sdu.Arbeite = false;

			if(asf != null)
				asf.Arbeite = false;

			string txt = string.Format(DakotaConstant.FormatProvider, "Die Stammdatendatei kann nicht ermittelt werden! {0}", ex.Message);

			if(FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                MsgBox.Show(owner, txt, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Stammdatenupdate", txt);

			FunktionenCore.ProgrammLogger.Warn(txt);

			Helper.DeleteDirectory(tmpVerzeichnis, true);

			return false;
		}

		StammdatenDownLoad sdd = new StammdatenDownLoad
		{
			Parameter = new StammdatenDownLoad.StammdatenDownloadParameter
			{
				StammdatenServer = FunktionenCore.KundenServer,
				StammdatenDatei = stammdatenDatei
			},
			Ergebnis = new StammdatenUpdateErgebnis()
	};

		// The progress form runs the download worker and its completion callback. ShowDialog
		// blocks until it closes, so Ergebnis is complete when it is read below.
		HttpFortSchrittForm fsf = new HttpFortSchrittForm(sdd.BgWorkerDownload, sdd.BgWorkerCompleted, sdd.Parameter);

		// Assigned before the dialog is shown, so the worker can reach the form while it runs.
		sdd.BackgroundWorkerForm = fsf;

		fsf.ShowDialog(owner);


		if(sdd.Ergebnis.AnfrageErgebnis != ServerResponseResult.Erfolgreich)
		{
			if(sdu != null)
				sdu.Arbeite = false;

			if(asf != null)
				asf.Arbeite = false;

			string txt;

			// The fixed texts for a missing URL or maintenance are used only when the server sent
			// no error message. Otherwise the generic text carries the message.
			if(string.IsNullOrWhiteSpace(sdd.Ergebnis.Fehlermeldung) && sdd.Ergebnis.AnfrageErgebnis == ServerResponseResult.StammdatenUpdateURLNichtGesetzt)
				txt = "Die URL des Stammdaten-Server ist nicht konfiguriert!";
			else if (string.IsNullOrWhiteSpace(sdd.Ergebnis.Fehlermeldung) && sdd.Ergebnis.AnfrageErgebnis == ServerResponseResult.Wartungsarbeiten)
				txt = "Derzeit werden Wartungsarbeiten auf dem Stammdaten-Server ausgeführt! Bitte versuchen Sie es später noch einmal.";
			else
				txt = string.Format(DakotaConstant.FormatProvider, "Die Stammdatendatei kann nicht heruntergeladen werden! {0}", sdd.Ergebnis.Fehlermeldung);
			

			if(FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
				MsgBox.Show(owner, txt, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Stammdatenupdate", txt);

			FunktionenCore.ProgrammLogger.Warn(txt);

			Helper.DeleteDirectory(tmpVerzeichnis, true);

			return false;
		}

		// Passes on whether a certificate answer is being read in, so processing can take that
		// mode into account.
		StammdatenUpdate su = new StammdatenUpdate { ZertifizierungsAntwortWirdEingelesen = zertifizierungsAntwortWirdEingelesen };

		if(!su.VerarbeiteStammdatenDatei(owner, stammdatenDatei, out err))
		{
			if(sdu != null)
				sdu.Arbeite = false;

			if(asf != null)
				asf.Arbeite = false;

			string txt = string.Format(DakotaConstant.FormatProvider, "Die Stammdatendatei kann nicht verarbeitet werden!{0}{0}{1}", Environment.NewLine, err);

			if(FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
				MsgBox.Show(owner, txt, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Stammdatenupdate", txt);

			FunktionenCore.ProgrammLogger.Warn(txt);
			
			Helper.DeleteDirectory(tmpVerzeichnis, true);

			return false;
		}

		if(sdu != null)
		{
			sdu.Arbeite = false;
			// Refreshing after success lets the label show the newly installed version.
			AktualisiereStammdatenVersion(sdu);
		}

		if(asf != null)
			asf.Arbeite = false;


		Helper.DeleteDirectory(tmpVerzeichnis, true);

		// Only the StammdatenAktualisieren function closes the owner with OK. In other functions
		// the owner stays open.
		if(FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.StammdatenAktualisieren)
			return true;

		owner.DialogResult = DialogResult.OK;
		owner.Close();

		return true;
	}

	/// <summary>
	/// FileOk handler that validates the chosen file before the dialog closes. Setting e.Cancel
	/// keeps the file dialog open so another file can be picked. The wait cursor is reset only on
	/// the success branch.
	/// </summary>
	private static void FileDialogFileOk(object sender, CancelEventArgs e)
	{
		Cursor.Current = Cursors.WaitCursor;

		OpenFileDialog dgl = (OpenFileDialog)sender;
		if(dgl == null)
			return;

		string datei = dgl.FileName;
		// The full file path is stored here and later used as InitialDirectory.
		FunktionenCore.LetztesExplorerVerzeichnis = datei;

		if(DateiZulaessig(datei, out string err))
		{
			Cursor.Current = Cursors.Default;
		}
		else
		{
			MsgBox.Show(stammdatenUpdateFormular, MessageBoxIcon.Asterisk, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Stammdatenupdate", err);
			e.Cancel = true;
		}
	}

	/// <summary>
	/// Accepts a file only if its extension matches the variant, ignoring case, and it is not
	/// empty. For a non-Kernverfahren variant, "x.Due" passes and "x.dua" fails. Errors from
	/// FileInfo, such as a missing file, are returned as text instead of being thrown.
	/// </summary>
	private static bool DateiZulaessig(string datei, out string err)
	{
		err = string.Empty;
		string ext = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Kernverfahren ? ".DUA" : ".DUE";

		if(string.Compare(Path.GetExtension(datei), ext, StringComparison.OrdinalIgnoreCase) != 0)
		{
			// The message names the current variant, so the user sees which kind of file was
			// expected.
			err = string.Format(DakotaConstant.FormatProvider, "Dies ist keine Stammdatendatei von {0}!", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
			return false;
		}

		try
		{
			FileInfo fi = new FileInfo(datei);

			if(fi.Length == 0)
			{
				err = string.Format(DakotaConstant.FormatProvider, "Die Stammdatendatei \"{0}\" ist nicht zulässig, da sie leer ist!", datei);
				return false;
			}
		}
		catch(Exception ex)
		{
			err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Stammdatendatei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Handles the file button. It sends the same server query as the download, but without setting
	/// ServerAnbindungIstNotwendig. A failed query stops before the file dialog opens, and exit
	/// code 6 is set only in the StammdatenAktualisieren function.
	/// </summary>
	private static void WaehleStammdateDateiAus()
	{
		string registrierungsDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");

		StammdatenServerResponse response = null;

		StammdatenServerAnbindung sa = new StammdatenServerAnbindung();

		if(FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich && !sa.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, registrierungsDatei, out response, out _, out string err))
		{
			FunktionenCore.ProgrammLogger.Warn(err);

			if(FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
				MsgBox.Show(err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Lizenzprüfung", err);

			if(FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.StammdatenAktualisieren)
				Environment.ExitCode = 6;

			return;
		}

		// A null response keeps any response stored earlier.
		if(response != null)
			FunktionenCore.StammdatenServerResponse = response;

		stammdatenUpdateFormular.openFileDialog.Title = "Wählen Sie die Stammdatendatei aus, die Sie einlesen wollen.";
		stammdatenUpdateFormular.openFileDialog.InitialDirectory = FunktionenCore.LetztesExplorerVerzeichnis;
		stammdatenUpdateFormular.openFileDialog.FileName = string.Empty;
		stammdatenUpdateFormular.openFileDialog.ShowReadOnly = false;
		stammdatenUpdateFormular.openFileDialog.AutoUpgradeEnabled = true;
		// Removing before adding keeps exactly one handler attached, so repeated clicks do not run
		// the validation several times.
		stammdatenUpdateFormular.openFileDialog.FileOk -= FileDialogFileOk;
		stammdatenUpdateFormular.openFileDialog.FileOk += FileDialogFileOk;
		// For a non-Kernverfahren variant this builds "Stammdatendatei (*.due)|*.due", a single
		// filter entry, which is why FilterIndex is 1.
		string filter = "Stammdatendatei ";
		filter += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Kernverfahren ? "(*.dua)" : "(*.due)";
		filter += "|";
		filter += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Kernverfahren ? "*.dua" : "*.due";
		stammdatenUpdateFormular.openFileDialog.Filter = filter;
		stammdatenUpdateFormular.openFileDialog.FilterIndex = 1;
			
		// Cancelling the file dialog returns with nothing changed.
		if(stammdatenUpdateFormular.openFileDialog.ShowDialog(stammdatenUpdateFormular) == DialogResult.Cancel)
			return;

		string datei = stammdatenUpdateFormular.openFileDialog.FileName;

		// The busy flag is cleared again on both the failure and the success path below.
		stammdatenUpdateFormular.Arbeite = true;
		StammdatenUpdate tu = new StammdatenUpdate();
		// When processing fails, the form stays open. The error is reported by the message box
		// and the log.
		if(!tu.VerarbeiteStammdatenDatei(stammdatenUpdateFormular, datei, out err))
		{
			stammdatenUpdateFormular.Arbeite = false;
			string txt = string.Format(DakotaConstant.FormatProvider, "Die Stammdatendatei kann nicht verarbeitet werden{0}{0}{1}", Environment.NewLine, err);
			MsgBox.Show(stammdatenUpdateFormular, txt, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Stammdatenupdate", txt);
			FunktionenCore.ProgrammLogger.Warn(txt);
			return;
		}

		stammdatenUpdateFormular.Arbeite = false;

		// As with the download, only the StammdatenAktualisieren function closes the form with OK
		// after success.
		if(FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.StammdatenAktualisieren)
			return;

		stammdatenUpdateFormular.DialogResult = DialogResult.OK;
		stammdatenUpdateFormular.Close();
	}

	/// <summary>
	/// Sets the out flag to true only when the user answers Yes. The shown-flag is set before any
	/// check, so the notice is considered at most once per run. InformAboutUpdate decides whether a
	/// notice is due at all.
	/// </summary>
	private static void ZeigeHinweisAufStammdatenUpdateAn(out bool stammdatenAktualisieren)
	{
		stammdatenAktualisieren = false;

		if(HinweisAufStammdatenUpdateAngezeigt)
			return;

		HinweisAufStammdatenUpdateAngezeigt = true;

		if(!FunktionenCore.ProgrammArgumente.DialogModus)
			return;

		if(FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramKind.Dakota)
			return;

		if(FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.VerarbeitungZertifikatsAntwort)
			return;

		StammdatenUpdate su = new StammdatenUpdate();

		if(!su.InformAboutUpdate())
			return;

		StammdatenHinweisForm shf = new StammdatenHinweisForm();
		// The label text uses tags such as <b> and <br>, so lblInfo is fed markup, not plain text.
		shf.lblInfo.Text = "<b>Stammdaten aktualisieren</b><br><br>";

		// When the server reported new data for the installed declaration, the notice says so and
		// hides the settings button. Otherwise it shows the periodic reminder with the date of the
		// last update, or a note that none has run.
		if(FunktionenCore.StammdatenServerResponse != null && 
			FunktionenCore.StammdatenServerResponse.UpdatePruefung == UpdateResult.UpdateFuerVorhandeneStammdatenskriptDeklarationVorhanden)
		{
			shf.lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "Es sind neue Stammdaten für {0} verfügbar.<br><br>", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
			shf.lblInfo.Text += "Wollen Sie die Stammdaten jetzt aktualisieren?";
			shf.cmdEinstellungen.Visible = false;
		}
		else
		{
			shf.lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "Sie haben angegeben, dass {0} Sie in regelmäßigen Abständen ", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
			shf.lblInfo.Text += "auf das Aktualisieren der Stammdaten hinweisen soll.<br><br>";

			if(!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm.HasValue)
			{
				shf.lblInfo.Text += "Die Aktualisierung wurde noch nie ausgeführt.<br><br>";
			}
			else
			{
				shf.lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "Die Aktualisierung wurde zuletzt am {0:dd.MM.yyyy} ausgeführt.<br><br>", 
					FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm);
			}

			shf.lblInfo.Text += "Wollen Sie die Stammdaten jetzt aktualisieren?";
		}

		DialogResult result = shf.ShowDialog();

        // The reminder time is saved whatever the answer, before acting on it. A failed save is
        // reported and logged but does not stop the code below.
        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateZuletztAm = DateTime.Now;
        if(!FunktionenCore.KonfigurationGesamt.Allgemein.SetAllgemein(string.Empty, out string err))
        {
            MsgBox.Show(Hauptformular, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Konfiguration speichern", err);
            FunktionenCore.ProgrammLogger.Warn(err);
        }

        // Yes switches the menu to master data. OK opens the master data update settings. Any
        // other result does nothing.
        if(result == DialogResult.Yes)
		{
			stammdatenAktualisieren = true;
			MenueSteuerung(MenueSelection.Stammdaten);
		}
		else if (result == DialogResult.OK)
		{
			EinstellungenAnzeigen(EinstellungsBereich.StammdatenUpdate, false);
		}
	}

	/// <summary>
	/// Runs the wizard that changes the send type of a certificate. The wizard has four pages keyed
	/// by TransferKind: the first depends on the variant, and the two configuration pages have no
	/// form set here. The certificate's send data is copied twice, into old and new data, before
	/// the wizard opens.
	/// </summary>
	public void VersandArtAendern(Zertifikat zuAenderndesZertifikat)
	{
		Versand versand = new Versand
		{
			VersandArtFormulare = new List<VersandArtUnterFormular>
			{
				FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Kernverfahren
					? new VersandArtUnterFormular {Formular = new VersandArtAgForm(), Index = TransferKind.VersandArtAuswaehlen}
					: new VersandArtUnterFormular {Formular = new VersandArtLeForm(), Index = TransferKind.VersandArtAuswaehlen},
				new VersandArtUnterFormular {Formular = null, Index = TransferKind.VersandArtKonfigurieren},
				new VersandArtUnterFormular {Formular = null, Index = TransferKind.ErsatzVerfahrenKonfigurieren},
				new VersandArtUnterFormular {Formular = new VersandArtAendernFertigForm(), Index = TransferKind.Fertig}
			},
			ZuAenderndesZertifikat = new Versand.VersandDaten { Zertifikat = zuAenderndesZertifikat },
			AlteVersandDaten = new Versand.VersandDaten
			{
				Zertifikat = new Zertifikat(FunktionenCore.Konfiguration) { ProxyKonfiguration = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration }
			},
			NeueVersandDaten = new Versand.VersandDaten
			{
				Zertifikat = new Zertifikat(FunktionenCore.Konfiguration) { ProxyKonfiguration = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration }
			}
		};
		// Replaces the Zertifikat created in the initializer with a fresh one before copying into
		// it.
		versand.AlteVersandDaten.Zertifikat = new Zertifikat(FunktionenCore.Konfiguration)
		{
			ProxyKonfiguration = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration
		};
		// The old copy is filled from the certificate being changed, while the new copy below
		// receives the same data for the wizard to edit.
		KopiereVersandDaten(versand.ZuAenderndesZertifikat, versand.AlteVersandDaten);

		versand.NeueVersandDaten.Zertifikat = new Zertifikat(FunktionenCore.Konfiguration)
		{
			ProxyKonfiguration = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration
		};
		KopiereVersandDaten(versand.ZuAenderndesZertifikat, versand.NeueVersandDaten);

		VersandArtAendernForm vaf = new VersandArtAendernForm(versand);

		// The start page is set after the form is built and before it is shown.
		versand.FormularIndex = TransferKind.VersandArtAuswaehlen;

		// Outside the certificate-answer function the wizard runs as a standalone window, centered
		// on screen and shown in the taskbar.
		if(FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.VerarbeitungZertifikatsAntwort)
		{
			vaf.ShowInTaskbar = true;
			vaf.StartPosition = FormStartPosition.CenterScreen;
		}

		vaf.ShowDialog(Hauptformular);

		// FormularErgebnis, not the return value of ShowDialog, decides the outcome. Any result
		// other than OK resets the settings and, outside the certificate-answer function, sets
		// exit code 6.
		if(vaf.FormularErgebnis != DialogResult.OK)
		{
			if(FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.VerarbeitungZertifikatsAntwort)
				Environment.ExitCode = 6;

			versand.EinstellungenZurueckSetzen();
			return;
		}

		// On success, exit code 0 is set only outside the certificate-answer function.
		if(FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.VerarbeitungZertifikatsAntwort)
			Environment.ExitCode = 0;
	}
}
