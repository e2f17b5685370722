/*
 * Handles the master-data (Stammdaten) workflow of the GUI: downloading a master-data file from
 * the server through a progress dialog, or letting the user pick a local file, and handing either
 * one to StammdatenServices.StammdatenUpdate for processing. It also refreshes the info text of
 * the update form and shows one-time startup notices about pending updates and old returned files.
 * The methods share the stammdatenUpdateFormular field, the static configuration and
 * StammdatenServerResponse in FunktionenCore, and the flags HinweisAufStammdatenUpdateAngezeigt
 * and RueckgemeldeteDateienGeprueft. DoStammdatenUpdate must run first, because it creates the
 * form and wires its buttons to LadeStammdatenDateiHerunter and WaehleStammdateDateiAus, and the
 * latter throws when the form is missing. When the program runs only as the update wizard, exit
 * code 6 marks a cancel or a failure.
 */
using System.ComponentModel;
using SOLRATIA.dakota.DakotaGui.Core;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.StammdatenServer;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.DakotaGui;

/// <summary>
/// Provides GUI methods and functions for this program.
/// </summary>
public partial class DakotaGui : IDisposable
{
    #region methods

    /// <summary>
    /// Downloads the master-data file and processes it, returning true only when the server request
    /// (if made), the download and the processing all succeed. Steps run in this order: server
    /// request, storing its response, download inside the modal progress form, result checks,
    /// processing, deleting the download directory, and closing the owner in update-only mode.
    /// Every return path clears the busy flag of a StammdatenUpdateForm or
    /// AnnahmeStellenEinlesenForm owner.
    /// </summary>
    internal bool LadeStammdatenDateiHerunter(Form owner, bool zertifizierungsAntwortWirdEingelesen)
    {
        // Marks the owner as busy while work runs; each return below sets Arbeite back to false.
        if (owner is StammdatenUpdateForm stammdatenUpdateForm)
        {
            stammdatenUpdateForm.Arbeite = true;
        }

        if (owner is AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm)
        {
            annahmeStellenEinlesenForm.Arbeite = true;
        }

        string xmlRegistrierungDatei = Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path,
            "Registrierung.xml");

        StammdatenServerResponse? stammdatenServerResponse = null;
        // Flags the shared server connection as required before the request is sent.
        StammdatenServices.StammdatenServerAnbindung.ServerAnbindungIstNotwendig = true;
        string err;

        // When an online update is not possible, the request is skipped by short-circuit,
        // stammdatenServerResponse stays null and the download is still attempted; the request's
        // second out value is discarded.
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich &&
            !StammdatenServices.StammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(
                FunktionenCore.FunktionenCore.KonfigurationGesamt.KuServer,
                FunktionenCore.FunktionenCore.KonfigurationGesamt.Lizenznummer,
                FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich,
                xmlRegistrierungDatei, 
                FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, 
                out stammdatenServerResponse, 
                out _, 
                out err))
        {
            if (owner is StammdatenUpdateForm form)
            {
                form.Arbeite = false;
            }
            if (owner is AnnahmeStellenEinlesenForm annahmeForm)
            {
                annahmeForm.Arbeite = false;
            }

            this.Logger.LogWarning("{Warning}", err);
            // The error is always logged, but a message box appears only in dialog or OLE mode.
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
            {
                this.MessageBoxService.Show(err);
            }
            return false;
        }

        // Keeps the previously stored global response when no new one was produced, for example
        // because the request was skipped.
        if (stammdatenServerResponse != null)
        {
            FunktionenCore.FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
        }

        // The download object carries its own parameter and result objects, which the progress
        // form and the checks below read.
        var stammdatenDownLoad = new StammdatenDownLoad(StammdatenServices.StammdatenServerAnbindung)
        {
            Parameter = new StammdatenDownloadParameter(),
            Ergebnis = new StammdatenUpdateErgebnis()
        };

        // The progress form receives the worker's work and completion handlers plus the
        // parameters, so the download runs while this dialog is shown.
        var httpFortSchrittForm = new HttpFortSchrittForm(stammdatenDownLoad.BgWorkerDownload,
            stammdatenDownLoad.BgWorkerCompleted, stammdatenDownLoad.Parameter, FormularHelper,
            FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);

        // Gives the download object a reference to the progress form that runs it.
        stammdatenDownLoad.BackgroundWorkerForm = httpFortSchrittForm;

        // ShowDialog blocks until the progress form closes, so Ergebnis is read only after the
        // download has finished or stopped.
        httpFortSchrittForm.ShowDialog(owner);

        // On this path no download directory is deleted, since no file path is known.
        if (stammdatenDownLoad.Ergebnis == null || stammdatenDownLoad.Ergebnis.AnfrageErgebnis == null)
        {
            if (owner is StammdatenUpdateForm form)
            {
                form.Arbeite = false;
            }
            if (owner is AnnahmeStellenEinlesenForm annahmeForm)
            {
                annahmeForm.Arbeite = false;
            }
            string pMessage =
                "Die Stammdatendatei kann nicht heruntergeladen werden! stammdatenDownLoad.Ergebnis oder stammdatenDownLoad.Ergebnis.AnfrageErgebnis ist null ";
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
            {
                this.MessageBoxService.Show(owner, pMessage);
            }
            this.Logger.LogWarning("{Warning}", pMessage);
            return false;
        }

        // Picks the message for a non-Ok result: an empty error text with VerbindungNichtNotwendig
        // gives the "URL not configured" text, an empty error text with WartungsArbeiten gives the
        // maintenance text, and any other case gives the generic text followed by Fehlermeldung.
        if (stammdatenDownLoad.Ergebnis.AnfrageErgebnis.Result != ServerResponseResult.Ok)
        {
            if (owner is StammdatenUpdateForm form)
            {
                form.Arbeite = false;
            }
            if (owner is AnnahmeStellenEinlesenForm annahmeForm)
            {
                annahmeForm.Arbeite = false;
            }

            string pMessage;
            if (string.IsNullOrWhiteSpace(stammdatenDownLoad.Ergebnis.Fehlermeldung) &&
                stammdatenDownLoad.Ergebnis.AnfrageErgebnis.Result == ServerResponseResult.VerbindungNichtNotwendig)
            {
                pMessage = "Die URL des Stammdaten-Server ist nicht konfiguriert!";
            }
            else if (stammdatenDownLoad.Ergebnis.Fehlermeldung.IsEmpty() &&
                stammdatenDownLoad.Ergebnis.AnfrageErgebnis.Result == ServerResponseResult.WartungsArbeiten)
            {
                pMessage =
                    "Derzeit werden Wartungsarbeiten auf dem Stammdaten-Server ausgeführt! Bitte versuchen Sie es später noch einmal.";
            }
            else
            {
                pMessage =
                    "Die Stammdatendatei kann nicht heruntergeladen werden! " + stammdatenDownLoad.Ergebnis.Fehlermeldung;
            }

            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
            {
                this.MessageBoxService.Show(owner, pMessage);
            }
            this.Logger.LogWarning("{Warning}", pMessage);

            // Removes the directory that holds the downloaded file, so a rejected download leaves
            // no data on disk.
            Helper.DeleteDirectory(Path.GetDirectoryName(stammdatenDownLoad.Ergebnis.AnfrageErgebnis.StammdatenDatei), true);
            return false;
        }

        // The flag is set on the shared update service before processing so
        // VerarbeiteStammdatenDatei sees it; this path passes false as third argument, while a
        // user-picked file passes true.
        StammdatenServices.StammdatenUpdate.ZertifizierungsAntwortWirdEingelesen = zertifizierungsAntwortWirdEingelesen;
        if (!StammdatenServices.StammdatenUpdate.VerarbeiteStammdatenDatei(owner,
                stammdatenDownLoad.Ergebnis.AnfrageErgebnis.StammdatenDatei, false, out err))
        {
            if (owner is StammdatenUpdateForm form)
            {
                form.Arbeite = false;
            }
            if (owner is AnnahmeStellenEinlesenForm annahmeForm)
            {
                annahmeForm.Arbeite = false;
            }

            string pMessage = "Die Stammdatendatei kann nicht verarbeitet werden!" + Environment.NewLine +
                              Environment.NewLine + err;
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
            {
                this.MessageBoxService.Show(owner, pMessage);
            }
            this.Logger.LogWarning("{Warning}", pMessage);

            Helper.DeleteDirectory(Path.GetDirectoryName(stammdatenDownLoad.Ergebnis.AnfrageErgebnis.StammdatenDatei), true);
            return false;
        }

        // Only the update form gets its info label refreshed; an AnnahmeStellenEinlesenForm owner
        // only has its busy flag cleared.
        if (owner is StammdatenUpdateForm stammdatenUpdateForm2)
        {
            stammdatenUpdateForm2.Arbeite = false;
            AktualisiereStammdatenVersion(stammdatenUpdateForm2);
        }

        if (owner is AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm2)
        {
            annahmeStellenEinlesenForm2.Arbeite = false;
        }

        // The download directory is also removed after successful processing.
        Helper.DeleteDirectory(Path.GetDirectoryName(stammdatenDownLoad.Ergebnis.AnfrageErgebnis.StammdatenDatei), true);

        // In other program functions the owner stays open; in update-only mode the OK result
        // closes the modal dialog from DoStammdatenUpdate without setting exit code 6.
        if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.StammdatenUpdate)
        {
            return true;
        }

        owner.DialogResult = DialogResult.OK;
        owner.Close();

        return true;
    }

    /// <summary>
    /// Rebuilds the info label of the update form from three parts: a base sentence that depends on
    /// whether online updates are possible, the date of the installed data if it can be read, and a
    /// note when the last server response reported an update. Other form types are ignored.
    /// </summary>
    private void AktualisiereStammdatenVersion(Form form)
    {
        if (form is not StammdatenUpdateForm stammdatenUpdateForm)
        {
            return;
        }

        DateTime? letzteStammdatenUpdateAm = null;
        // The configured version is parsed strictly as year.month.day; an empty value or one in
        // any other form leaves the date sentence out, and a valid one is shown as day.month.year.
        if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion.IsEmpty() &&
            DateTime.TryParseExact(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion, "yyyy.MM.dd", null, System.Globalization.DateTimeStyles.None, out var parsedDate))
        {
            letzteStammdatenUpdateAm = parsedDate;
        }

        if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich)
        {
            stammdatenUpdateForm.lblInfo.Text =
                "Aktualisieren Sie die Stammdaten durch Einlesen einer Stammdatendatei. Die Aktualisierung über den Stammdaten-Server ist in dieser Programmversion deaktiviert!";

            stammdatenUpdateForm.lblInfo.Text += letzteStammdatenUpdateAm.HasValue
                ? $"{Environment.NewLine}{Environment.NewLine}Derzeit sind die Stammdaten vom {letzteStammdatenUpdateAm:dd.MM.yyyy} installiert."
                : string.Empty;
        }
        else
        {
            stammdatenUpdateForm.lblInfo.Text =
                "Aktualisieren Sie die Stammdaten über den Stammdaten-Server oder lesen Sie eine Stammdatendatei ein.";

            stammdatenUpdateForm.lblInfo.Text += letzteStammdatenUpdateAm.HasValue
                ? $"{Environment.NewLine}{Environment.NewLine}Derzeit sind die Stammdaten vom {letzteStammdatenUpdateAm:dd.MM.yyyy} installiert."
                : string.Empty;
        }

        // Uses the response stored by the last server request, so the note reflects that request
        // and not a fresh check.
        if (FunktionenCore.FunktionenCore.StammdatenServerResponse != null &&
            FunktionenCore.FunktionenCore.StammdatenServerResponse.UpdatePruefung == UpdateResult.UpdateVorhanden)
        {
            stammdatenUpdateForm.lblInfo.Text += " Auf dem Stammdaten-Server sind neue Stammdaten verfügbar!";
        }
    }

    /// <summary>
    /// Checks a picked file before the open dialog accepts it: the extension must match the variant
    /// and the file must not be empty. Returns true with an empty err on success, otherwise false
    /// with a user-facing message.
    /// </summary>
    private bool DateiZulaessig(string datei, out string err)
    {
        err = string.Empty;

        // The AG variant expects .DUA files, every other variant .DUE files.
        string extension = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp ==
                           SOLRATIA.dakota.Variante.DakotaVariante.AG
            ? ".DUA"
            : ".DUE";

        // GetExtension keeps the dot, so "daten.due" yields ".due", which matches ".DUE" because
        // the comparison ignores case; a name without extension yields an empty string and fails.
        if (!string.Equals(Path.GetExtension(datei), extension, StringComparison.OrdinalIgnoreCase))
        {
            err = "Dies ist keine Stammdatendatei von " + FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name + "!";
            return false;
        }

        // Reading Length throws for a missing or inaccessible file; the exception becomes the err
        // message instead of propagating.
        try
        {
            var fileInfo = new FileInfo(datei);
            if (fileInfo.Length == 0)
            {
                err = "Die Stammdatendatei \"" + datei + "\" ist nicht zulässig, da sie leer ist!";
                return false;
            }
        }
        catch (Exception ex)
        {
            err = "Die Dateiinformation der Stammdatendatei \"" + datei + "\" kann nicht ermittelt werden! " + ex.Message;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Creates the update form and stores it in stammdatenUpdateFormular, which
    /// WaehleStammdateDateiAus and FileDialogFileOk rely on. Depending on the program function the
    /// form is embedded in the main window or shown as a modal wizard.
    /// </summary>
    private void DoStammdatenUpdate()
    {
        stammdatenUpdateFormular = new StammdatenUpdateForm(this.FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante)
        {
            cmdInternet =
            {
                Enabled = FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer
                    .StammdatenupdateOnlineMoeglich
            }
        };

        // The download handler is attached only when the button is enabled, that is when online
        // updates are possible.
        if (stammdatenUpdateFormular.cmdInternet.Enabled)
        {
            stammdatenUpdateFormular.cmdInternet.Click += (_, _) =>
            {
                LadeStammdatenDateiHerunter(stammdatenUpdateFormular, false);
            };
        }

        // Reading a local file is offered in every configuration.
        stammdatenUpdateFormular.cmdDatei.Click += (_, _) =>
        {
            WaehleStammdateDateiAus();
        };

        // Fills the info label before the form is shown.
        AktualisiereStammdatenVersion(stammdatenUpdateFormular);

        // In Programm mode the form is embedded in the main panel and this method returns at once;
        // otherwise it runs as a standalone modal wizard with a visible cancel button.
        if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.Programm)
        {
            SetzeFormularInHauptPanel(stammdatenUpdateFormular);
        }
        else
        {
            stammdatenUpdateFormular.ShowInTaskbar = true;
            stammdatenUpdateFormular.StartPosition = FormStartPosition.CenterScreen;
            stammdatenUpdateFormular.Text = "Konfigurationsassistent von " + this.MessageBoxService.Caption +
                                        " - Stammdaten aktualisieren";
            stammdatenUpdateFormular.cmdAbbrechen.Visible = true;

            // Cancel sets exit code 6; the success paths close the form with OK instead.
            if (stammdatenUpdateFormular.ShowDialog() == DialogResult.Cancel)
            {
                Environment.ExitCode = 6;
            }
        }
    }

    /// <summary>
    /// Runs when the user confirms a file in the open dialog, before it closes; setting e.Cancel
    /// keeps the dialog open so another file can be chosen.
    /// </summary>
    private void FileDialogFileOk(object? sender, CancelEventArgs e)
    {
        Cursor.Current = Cursors.WaitCursor;
        var fileDialog = (OpenFileDialog?)sender;
        if (fileDialog == null)
        {
            return;
        }

        string filename = fileDialog.FileName;
        // The chosen path is stored before validation, and WaehleStammdateDateiAus uses it as
        // InitialDirectory next time.
        FunktionenCore.FunktionenCore.LastSelectedDirectory = filename;

        // A valid file restores the cursor and lets the dialog close.
        if (DateiZulaessig(filename, out string err))
        {
            Cursor.Current = Cursors.Default;
            return;
        }

        this.MessageBoxService.Show(stammdatenUpdateFormular, MessageBoxIcon.Information, err);
        e.Cancel = true;
    }

    /// <summary>
    /// Returns the directory part of a path, or an empty string when it cannot be found, logging an
    /// error in that case. For example "C:\daten\x.due" yields "C:\daten", while a root path such
    /// as "C:\" gives null from GetDirectoryName and thus an empty string.
    /// </summary>
    private string GetVerzeichnis(string stammdatenDatei)
    {
        try
        {
            string? stammdatenDir = Path.GetDirectoryName(stammdatenDatei);
            if (string.IsNullOrWhiteSpace(stammdatenDir))
            {
                this.Logger.LogError("Das Verzeichnis der Datei \"{StammdatenDatei}\" kann nicht ermittelt werden!",
                    stammdatenDatei);
            }

            return stammdatenDir ?? string.Empty;
        }
        catch (Exception ex)
        {
            this.Logger.LogError(ex, "Das Verzeichnis der Datei \"{StammdatenDatei}\" kann nicht ermittelt werden!",
                stammdatenDatei);

            return string.Empty;
        }
    }

    /// <summary>
    /// Lets the user pick a local master-data file and processes it. The server is queried first,
    /// as in the download path, and a failed request ends the method before the file dialog opens.
    /// Requires that DoStammdatenUpdate has created stammdatenUpdateFormular.
    /// </summary>
    private void WaehleStammdateDateiAus()
    {
        string xmlRegistrierungDatei = Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path,
            "Registrierung.xml");

        StammdatenServerResponse? stammdatenServerResponse = null;

        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich &&
            !StammdatenServices.StammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(
                FunktionenCore.FunktionenCore.KonfigurationGesamt.KuServer,
                FunktionenCore.FunktionenCore.KonfigurationGesamt.Lizenznummer,
                FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich,
                xmlRegistrierungDatei, FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                out stammdatenServerResponse,
                out _,
                out string err))
        {
            this.Logger.LogWarning("{Warning}", err);
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
            {
                this.MessageBoxService.Show(err);
            }

            // In update-only mode a failed request sets exit code 6, while the form stays open.
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.StammdatenUpdate)
            {
                Environment.ExitCode = 6;
            }

            return;
        }

        if (stammdatenServerResponse != null)
        {
            FunktionenCore.FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
        }

        // Guards the field set by DoStammdatenUpdate.
        if (stammdatenUpdateFormular == null)
        {
            throw new InvalidOperationException("stammdatenUpdateFormular ist null!");
        }

        stammdatenUpdateFormular.openFileDialog.Title =
            "Wählen Sie die Stammdatendatei aus, die Sie einlesen wollen.";
        stammdatenUpdateFormular.openFileDialog.InitialDirectory = FunktionenCore.FunktionenCore.LastSelectedDirectory;
        stammdatenUpdateFormular.openFileDialog.FileName = string.Empty;
        stammdatenUpdateFormular.openFileDialog.ShowReadOnly = false;
        stammdatenUpdateFormular.openFileDialog.AutoUpgradeEnabled = true;
        // Removing before adding keeps exactly one FileOk handler attached however often this
        // method runs; removing a handler that is not attached does nothing.
        stammdatenUpdateFormular.openFileDialog.FileOk -= FileDialogFileOk;
        stammdatenUpdateFormular.openFileDialog.FileOk += FileDialogFileOk;
        // Builds a single filter pair, for the AG variant "Stammdatendatei (*.dua)|*.dua" and
        // otherwise "Stammdatendatei (*.due)|*.due"; FilterIndex is one-based, so 1 selects that
        // pair.
        string filter = "Stammdatendatei ";
        filter += FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp ==
                  SOLRATIA.dakota.Variante.DakotaVariante.AG
            ? "(*.dua)"
            : "(*.due)";
        filter += "|";
        filter += FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp ==
                  SOLRATIA.dakota.Variante.DakotaVariante.AG
            ? "*.dua"
            : "*.due";
        stammdatenUpdateFormular.openFileDialog.Filter = filter;
        stammdatenUpdateFormular.openFileDialog.FilterIndex = 1;

        // Cancelling the file dialog returns without a message and without changing the exit code.
        if (stammdatenUpdateFormular.openFileDialog.ShowDialog(stammdatenUpdateFormular) == DialogResult.Cancel)
        {
            return;
        }

        string stammdatenDatei = stammdatenUpdateFormular.openFileDialog.FileName;

        // The busy flag brackets the processing and is cleared on both the failure and the success
        // path.
        stammdatenUpdateFormular.Arbeite = true;
        // Passes true as third argument, unlike the download path, which passes false.
        if (!StammdatenServices.StammdatenUpdate.VerarbeiteStammdatenDatei(stammdatenUpdateFormular, stammdatenDatei,
                true, out string stammdatenErr))
        {
            stammdatenUpdateFormular.Arbeite = false;
            string pMessage = $"Die Stammdatendatei kann nicht verarbeitet werden{Environment.NewLine}{Environment.NewLine}{stammdatenErr}";
            this.MessageBoxService.Show(stammdatenUpdateFormular, pMessage);
            this.Logger.LogWarning("{Warning}", pMessage);
            // The label is refreshed even after a failure, since processing may have changed the
            // stored version.
            AktualisiereStammdatenVersion(stammdatenUpdateFormular);
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.StammdatenUpdate)
            {
                Environment.ExitCode = 6;
            }

            return;
        }

        stammdatenUpdateFormular.Arbeite = false;

        AktualisiereStammdatenVersion(stammdatenUpdateFormular);

        if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.StammdatenUpdate)
        {
            return;
        }

        stammdatenUpdateFormular.DialogResult = DialogResult.OK;
        stammdatenUpdateFormular.Close();
    }

    /// <summary>
    /// Shows a one-time hint suggesting a master-data update; stammdatenAktualisieren is true only
    /// when the user answers Yes. The hint appears only in dialog mode, for the Dakota program
    /// type, in the Programm function and when the update service reports an available update.
    /// </summary>
    private void ZeigeHinweisAufStammdatenUpdateAn(out bool stammdatenAktualisieren)
    {
        stammdatenAktualisieren = false;

        if (HinweisAufStammdatenUpdateAngezeigt)
        {
            return;
        }

        // The flag is set before the other checks, so the hint counts as handled for this instance
        // even when a later check skips it.
        HinweisAufStammdatenUpdateAngezeigt = true;

        if (!FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus)
        {
            return;
        }

        if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp != ProgramKind.Dakota)
        {
            return;
        }

        if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm)
        {
            return;
        }

        if (!StammdatenServices.StammdatenUpdate.IsStammdatenUpdateAvailable())
        {
            return;
        }

        DialogResult dlgResult;
        // The result is copied to dlgResult inside the using block because the form is disposed
        // right after.
        using (var hinweisForm = new StammdatenHinweisForm(this.FormularHelper, this.MessageBoxService, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante))
        {
            hinweisForm.lblInfo.Text = "<b>Stammdaten aktualisieren</b><br><br>";
            // A server-reported update gives a short text and hides the settings button; otherwise
            // the text explains the periodic reminder and the date of the last update, and the
            // settings button stays available.
            if (FunktionenCore.FunktionenCore.StammdatenServerResponse != null &&
                FunktionenCore.FunktionenCore.StammdatenServerResponse.UpdatePruefung == UpdateResult.UpdateVorhanden)
            {
                hinweisForm.lblInfo.Text +=
                    "Es sind neue Stammdaten für " + FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name + " verfügbar.<br><br>";
                hinweisForm.lblInfo.Text += "Wollen Sie die Stammdaten jetzt aktualisieren?";
                hinweisForm.cmdEinstellungen.Visible = false;
            }
            else
            {
                hinweisForm.lblInfo.Text += "Sie haben angegeben, dass " + FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name +
                                            " Sie in regelmäßigen Abständen ";
                hinweisForm.lblInfo.Text += "auf das Aktualisieren der Stammdaten hinweisen soll.<br><br>";

                if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen
                    .StammdatenupdateZuletztAusgefuehrtAm == null)
                {
                    hinweisForm.lblInfo.Text += "Die Aktualisierung wurde noch nie ausgeführt.<br><br>";
                }
                else
                {
                    hinweisForm.lblInfo.Text +=
                        $"Die Aktualisierung wurde zuletzt am {FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen
                            .StammdatenupdateZuletztAusgefuehrtAm:dd.MM.yyyy} ausgeführt.<br><br>";
                }

                hinweisForm.lblInfo.Text += "Wollen Sie die Stammdaten jetzt aktualisieren?";
            }

            dlgResult = hinweisForm.ShowDialog();
        }

        // The time of this hint is stored and saved whatever the user answered; a failed save is
        // shown and logged, but the answer is still handled.
        FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateZuletztAm =
            DateTime.Now;

        if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.SetAllgemein(string.Empty, out string err))
        {
            this.MessageBoxService.Show(this.Hauptformular, err);
            this.Logger.LogWarning("{Warning}", err);
        }

        // Yes opens the master-data page, OK opens the update settings, and any other result does
        // nothing more.
        if (dlgResult == DialogResult.Yes)
        {
            stammdatenAktualisieren = true;
            MenueSteuerung(Enumeration.MenueSelection.Stammdaten);
        }
        else if (dlgResult == DialogResult.OK)
        {
            // Einstellungen
            EinstellungenAnzeigen(DakotaGui.EinstellungsBereich.StammdatenUpdate, false);
        }
    }

    /// <summary>
    /// Fills the start page with the variant image, the active certificate name ("unbekannt" when
    /// none is set), the date of the last master-data update and the logo, then moves focus to the
    /// process button. Throws when the main form is missing, since its panel is needed for focus.
    /// </summary>
    private void SetzeStartSeite(StartseiteForm startseiteForm, SOLRATIA.dakota.Variante.Variante variante)
    {
        if (this.Hauptformular == null) throw new InvalidOperationException("Hauptformular ist null.");

        // Bild setzen
        startseiteForm.picDakota.Image = variante.GetBitmap();

        // aktives Zertifikat anzeigen
        startseiteForm.lblAktivesZertifikat.Text = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat?.Bezeichnung ?? "unbekannt";

        // Meldung Stammdatenupdate muss ausgeführt werden
        startseiteForm.lblLetztesStammdatenUpdate.Text =
            FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm == null ? "Stammdatenupdate wurde noch nie ausgeführt!" : $"Stammdatenupdate zuletzt ausgeführt am: {FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm:dd.MM.yyyy}";
        // The never-run case is also shown in red so it stands out.
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm == null)
        {
            startseiteForm.lblLetztesStammdatenUpdate.ForeColor = System.Drawing.Color.IndianRed;
        }

        // SOLRATIA Logo setzen
        var solratiaImage = Core.Properties.Resources.solratia_logo;
        startseiteForm.picSolratia.Image = solratiaImage;

        // Focus setzen
        this.Hauptformular.panelMain.Select();
        startseiteForm.Select();
        startseiteForm.cmdVerarbeiten.Select();
    }

    /// <summary>
    /// Checks once per instance whether returned files older than the configured number of days
    /// still exist and, if so, points the user to the journal. It runs only in dialog mode, for the
    /// Dakota program type, in the Programm function and when both related options are enabled.
    /// </summary>
    private void PruefeRueckgemeldeteDateien()
    {
        if (RueckgemeldeteDateienGeprueft)
        {
            return;
        }

        // Set before the other checks, so the search is attempted at most once even when a
        // condition below ends it.
        RueckgemeldeteDateienGeprueft = true;

        if (!FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus)
        {
            return;
        }

        if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp != ProgramKind.Dakota)
        {
            return;
        }

        if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm)
        {
            return;
        }

        if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien)
        {
            return;
        }

        if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen)
        {
            return;
        }

        bool rueckmeldeDateienVorhanden = false;

        // Liste mit Verzeichnissen und Dateimustern, die durchsucht werden soll
        var dateisucheListe = new List<SucheRueckgemeldeteDateien>()
        {
            new()
            {
                Verzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt,
                Muster = "*", NurInUnterVerzeichnissenSuchen = true
            },
            new()
            {
                Verzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra,
                Muster = "*.qit.xml"
            },
            new()
            {
                Verzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra,
                Muster = "*.erg.xml"
            }
        };

        foreach (SucheRueckgemeldeteDateien dateisuche in dateisucheListe)
        {
            this.Logger.LogDebug(
                "durchsuche \"{Verzeichnis}\" nach {Muster}-Dateien, die älter als {AelterAls} Tage sind",
                dateisuche.Verzeichnis, dateisuche.Muster,
                FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckgemeldeteDateienAelterAls);

            try
            {
                string[] dirList;
                // With NurInUnterVerzeichnissenSuchen only the immediate subfolders are listed and
                // then searched recursively, so files lying directly in the decrypted output
                // folder are not considered; otherwise the folder itself is searched recursively.
                if (dateisuche.NurInUnterVerzeichnissenSuchen)
                {
                    dirList = Directory.GetDirectories(dateisuche.Verzeichnis, "*", SearchOption.TopDirectoryOnly);
                }
                else
                {
                    dirList = [dateisuche.Verzeichnis];
                }

                foreach (string dir in dirList)
                {
                    // Each level has its own try/catch, so an unreadable file or folder is logged
                    // and the search goes on with the next one.
                    try
                    {
                        // ReSharper disable once PossibleNullReferenceException
                        foreach (string file in Directory.GetFiles(dir, dateisuche.Muster, SearchOption.AllDirectories))
                        {
                            try
                            {
                                var fileInfo = new FileInfo(file);
                                // A file counts when its age in days exceeds the option; with a
                                // limit of 30, a file last written 30.5 days ago matches, one
                                // written exactly 30 days ago does not.
                                if ((DateTime.Now - fileInfo.LastWriteTime).TotalDays >
                                    FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen
                                        .RueckgemeldeteDateienAelterAls)
                                {
                                    rueckmeldeDateienVorhanden = true;
                                    // This break only leaves the file loop; the flag checks below
                                    // end the folder and search loops too, so the search stops at
                                    // the first match.
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                this.Logger.LogWarning(ex,
                                    "Die Dateiinformation der Datei \"{Datei}\" kann nicht ermittelt werden!", file);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        this.Logger.LogWarning(ex, "Das Verzeichnis \"{Verzeichnis}\" kann nicht durchsucht werden!",
                            dir);
                    }

                    if (rueckmeldeDateienVorhanden)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                this.Logger.LogWarning(ex, "Das Verzeichnis \"{Verzeichnis}\" kann nicht durchsucht werden!",
                    dateisuche.Verzeichnis);
            }

            if (rueckmeldeDateienVorhanden)
            {
                break;
            }
        }

        // No message is shown when no old file was found or every search failed.
        if (!rueckmeldeDateienVorhanden)
        {
            return;
        }

        // Meldung anzeigen dass sich noch unbearbeitete Dateien auf dem Systemen befinden
        string pMessage = "Auf Ihrem System befinden sich noch unbearbeitete Dateien!" + Environment.NewLine +
                          Environment.NewLine +
                          @"Diese Dateien werden Ihnen nach Auswahl von ""Journal"" angezeigt!";
        this.MessageBoxService.Show(this.Hauptformular, pMessage);
    }

    #endregion
}
