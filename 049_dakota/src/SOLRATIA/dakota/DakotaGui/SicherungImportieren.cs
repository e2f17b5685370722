/*
 * Imports a backup file that the user picks, restores it and then refreshes registration and
 * master data. The dialog's FileOk handler checks the chosen file and stores the certificate name
 * and id taken from it. Importiere then reads those two values between two progress-form passes:
 * the first pass finds the target directory and the second restores into it, with a naming dialog
 * in between. Initialize must be called with a dialog before Importiere, which otherwise throws.
 * Once the restore succeeds, later registration or server failures are only logged, and the import
 * still counts as successful.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Drucken;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Variante;
using Restore = SOLRATIA.dakota.FunktionenCore.Restore;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Extensions;

namespace SOLRATIA.dakota.DakotaGui;

public class SicherungImportieren
{
    /// <summary>
    /// Every argument is checked for null first. The logger, message box service and form helper
    /// come from the provider through GetRequiredService, which throws if a service is not
    /// registered. Both certificate strings start empty so Importiere can test them even when no
    /// file has been validated yet.
    /// </summary>
    public SicherungImportieren(IServiceProvider serviceProvider, Helper.Helper helper, KonfigHelper konfigHelper, StammdatenServices stammdatenServices, SOLRATIA.dakota.CryptServices.CryptServices cryptServices)
    {
        ArgumentNullException.ThrowIfNull(serviceProvider);
        ArgumentNullException.ThrowIfNull(helper);
        ArgumentNullException.ThrowIfNull(konfigHelper);
        ArgumentNullException.ThrowIfNull(stammdatenServices);
        ArgumentNullException.ThrowIfNull(cryptServices);
        this.ServiceProvider = serviceProvider;
        this.Helper = helper;
        this.KonfigHelper = konfigHelper;
        this.StammdatenServices = stammdatenServices;
        this.CryptServices = cryptServices;
        this.Logger = ServiceProvider.GetRequiredService<ILogger<SicherungImportieren>>();
        this.MessageBoxService = ServiceProvider.GetRequiredService<IMessageBoxService>();
        this.FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();
        this.BezeichnungDesZertifikats = string.Empty;
        this.IdDesZertifikats = string.Empty;
    }

    /// <summary>
    /// Setzt das Besitzerfenster und das Dateiauswahl-Fenster.
    /// </summary>
    public void Initialize(IWin32Window owner, OpenFileDialog openFileDialog)
    {
        ArgumentNullException.ThrowIfNull(owner);
        this.Owner = owner;
        // A null dialog keeps Owner updated but leaves any earlier dialog in place; if no dialog
        // was ever set, Importiere throws.
        if (openFileDialog == null)
        {
            return;
        }
        this.OpenFileDialog = openFileDialog;
        // Removing the handler before adding it keeps it attached only once when Initialize is
        // called repeatedly with the same dialog.
        this.OpenFileDialog.FileOk -= this.BackupDateiGueltig;
        this.OpenFileDialog.FileOk += this.BackupDateiGueltig;
    }

#region Eigenschaften

    /// <summary>
    /// Eigenschaft: Bezeichnung des Zertifikats
    /// </summary>
    private string BezeichnungDesZertifikats { get; set; }

    /// <summary>
    /// Eigenschaft: CryptServices
    /// </summary>
    private SOLRATIA.dakota.CryptServices.CryptServices CryptServices { get; }

    /// <summary>
    /// Eigenschaft: FormularHelper
    /// </summary>
    private FormularHelper FormularHelper { get; }

    /// <summary>
    /// Eigenschaft: Helper
    /// </summary>
    private Helper.Helper Helper { get; }

    /// <summary>
    /// Eigenschaft: Id des Zertifikats
    /// </summary>
    private string IdDesZertifikats { get; set; }

    /// <summary>
    /// Eigenschaft: KonfigHelper
    /// </summary>
    private KonfigHelper KonfigHelper { get; }

	/// <summary>
	/// Serviceprovider
	/// </summary>
	private IServiceProvider ServiceProvider { get; }

    /// <summary>
    /// Eigenschaft: Logger
    /// </summary>
    private ILogger<SicherungImportieren> Logger { get; }

    /// <summary>
    /// Eigenschaft: MessageBoxService
    /// </summary>
    private IMessageBoxService MessageBoxService { get; }

    /// <summary>
    /// Eigenschaft: OpenFileDialog
    /// </summary>
    private OpenFileDialog? OpenFileDialog { get; set; }

    /// <summary>
    /// Eigenschaft: Owner
    /// </summary>
    private IWin32Window? Owner { get; set; }

    /// <summary>
    /// Eigenschaft: StammdatenServices
    /// </summary>
    private StammdatenServices StammdatenServices { get; }

#endregion

#region Methoden

    /// <summary>
    /// Die vom Benutzer ausgwählte Sicherung wird importiert.
    /// </summary>
    public bool Importiere()
    {
       
        // Guards against Importiere being called before Initialize has supplied a dialog.
        if (this.OpenFileDialog == null)
        {
            throw new InvalidOperationException("OpenFileDialog ist null.");
        }
        OpenFileDialog.Title = "Wählen Sie die Sicherung aus, die Sie importieren wollen.";
        OpenFileDialog.InitialDirectory = this.GetInitialDirectory();
        // Clears the name from the previous run so the dialog does not preselect an old backup.
        OpenFileDialog.FileName = string.Empty;
        OpenFileDialog.ShowReadOnly = false;
        OpenFileDialog.AutoUpgradeEnabled = true;
        OpenFileDialog.Filter = this.GetImportFilter();
        OpenFileDialog.FilterIndex = 1;

        // Dateiauswahl-Fenster anzeigen.
        if ((OpenFileDialog.ShowDialog(Owner)) == DialogResult.Cancel)
        {
            // Only Cancel aborts; every other dialog result goes on with the chosen file, which
            // FileOk has already validated.
            return false;
        }
        var backupFile = OpenFileDialog.FileName;
        // The full file path is stored here, and GetInitialDirectory falls back to this value next
        // time.
        FunktionenCore.FunktionenCore.LastSelectedDirectory = backupFile;

        // Declared outside the try block so the finally block can dispose whichever form instance
        // is current, including after early returns.
        DatenSicherungImportFortschrittForm? datenSicherungImportFortschrittForm = null;
        string errorMsg;
        try
        {
            // The first pass only determines the target directory from the backup; that directory
            // is read back afterwards and handed to the restore pass.
            datenSicherungImportFortschrittForm = new DatenSicherungImportFortschrittForm(this.ServiceProvider, this.Helper, this.CryptServices, this.KonfigHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante)
            {
                Funktion = DatenSicherungImportFortschrittForm.EnmFunktion.ErmittleZielVerzeichnis,
                BackupDatei = backupFile,
                ShowInTaskbar = false
            };
            datenSicherungImportFortschrittForm.ShowDialog(Owner);
            errorMsg = datenSicherungImportFortschrittForm.FehlerMeldung;
            var zielVerzeichnis = datenSicherungImportFortschrittForm.ZielVerzeichnis;
            // A failed pass shows its error text, and the import ends with false before anything
            // is restored.
            if (!datenSicherungImportFortschrittForm.Ergebnis)
            {
                MessageBoxService.Show(Owner, MessageBoxIcon.Information, errorMsg);
                return false;
            }
            // If the backup carried no name, the certificate id becomes the suggested name.
            if (BezeichnungDesZertifikats.IsEmpty())
            {
                BezeichnungDesZertifikats = IdDesZertifikats;
            }
            // Cancelling the naming dialog ends the import with false; the finally block still
            // disposes the first form.
            if (!ErfrageDieBezeichnungDesZertifikats(BezeichnungDesZertifikats, IdDesZertifikats, out string zertifikatsBezeichnung))
            {
                return false;
            }
            // The first form is disposed before the variable is reused, because the finally block
            // only sees the latest instance.
            datenSicherungImportFortschrittForm?.Dispose();
            datenSicherungImportFortschrittForm = new DatenSicherungImportFortschrittForm(this.ServiceProvider, this.Helper, this.CryptServices, this.KonfigHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante)
            {
                Funktion = DatenSicherungImportFortschrittForm.EnmFunktion.SicherungWiederherstellen,
                BackupDatei = backupFile,
                ZielVerzeichnis = zielVerzeichnis,
                Bezeichnung = zertifikatsBezeichnung,
                ShowInTaskbar = false
            };
            datenSicherungImportFortschrittForm.ShowDialog(Owner);
            errorMsg = datenSicherungImportFortschrittForm.FehlerMeldung;
            if (!datenSicherungImportFortschrittForm.Ergebnis)
            {
                MessageBoxService.Show(Owner, MessageBoxIcon.Information, errorMsg);
                return false;
            }
        }
        finally
        {
            datenSicherungImportFortschrittForm?.Dispose();
        }
        // These defaults remain when the configuration cannot be read, and in that case the
        // registration steps are skipped.
        string lizenznummer = string.Empty;
        DateTime? registerDatum = null;

        // Registrierung des Zertifikates erneuerns, ohne Rückfrage beim Benutzer.
        if (FunktionenCore.FunktionenCore.LeseKonfiguration(out errorMsg))
        {
          // The registration core works on the certificate list and license number from the
          // configuration that was just loaded.
          var registrierungsCore = new RegistrierungCore(ServiceProvider, this.Helper, FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
            {
                SystemVerzeichnis = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path,
                Lizenznummer = FunktionenCore.FunktionenCore.KonfigurationGesamt.Lizenznummer
            };
          registrierungsCore.AktualisiereRegistrierDaten(out lizenznummer, out registerDatum, out errorMsg);

          var ctlRegistrierung = new Registrierung(ServiceProvider, this.Helper, this.StammdatenServices);
          // Because of short-circuit evaluation, the second update runs only when the core update
          // left no error text. Either failure is logged and returns true, because the restore
          // itself has already succeeded.
          if (!errorMsg.IsEmpty() || !ctlRegistrierung.AktualisiereRegistrierDaten(out registerDatum, out errorMsg))
          {
            this.Logger.LogWarning("{Warning}", errorMsg);
            return true;
          }
          // The date stored here is the one from the second update, which overwrote the value from
          // the core update.
          FunktionenCore.FunktionenCore.RegistrierDatum = registerDatum;

          // Stammdaten vom Stammdatenserver laden
          StammdatenServices.StammdatenServerAnbindung.ServerAnbindungIstNotwendig = true;
          // The license number passed here comes from the registration update, while the
          // configuration license number is passed separately.
          if (!StammdatenServices.StammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(FunktionenCore.FunktionenCore.KonfigurationGesamt.KuServer, FunktionenCore.FunktionenCore.KonfigurationGesamt.Lizenznummer, FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich,
            lizenznummer, FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, out StammdatenServerResponse? serverResponse, out _, out errorMsg))
          {
            this.Logger.LogWarning("{Warning}", errorMsg);
            return true;
          }
           // A null response keeps the previously stored server response instead of clearing it.
           if (serverResponse != null)
           {
            FunktionenCore.FunktionenCore.StammdatenServerResponse = serverResponse;
           }
        }
        else if (!string.IsNullOrWhiteSpace(errorMsg))
        {
          // A failed configuration read with blank error text is not logged at all.
          this.Logger.LogWarning("{Warning}", errorMsg);
        }
        return true;
    }

    /// <summary>
    /// Wird beim Bestätigen der Dateiauswahl aufgerufen.
    /// Es wird geprüft, ob die ausgewählte Sicherung gültig ist.
    /// Bei einer gültigen Sicherung werden Bezeichnung und Id des Zertifikats übernommen.
    /// </summary>
    private void BackupDateiGueltig(object? sender, System.ComponentModel.CancelEventArgs e)
    {
        if (this.OpenFileDialog == null)
        {
            throw new InvalidOperationException("OpenFileDialog ist null.");
        }
        // Validating the backup can take a while, so the wait cursor is shown during the check.
        Cursor.Current = Cursors.WaitCursor;
        string backupFile = OpenFileDialog.FileName;

        var restore = new Restore(this.ServiceProvider, FunktionenCore.FunktionenCore.GetSystemVerzeichnis, this.CryptServices, this.Helper, this.KonfigHelper);
        // An invalid file shows the reason, and setting e.Cancel keeps the file dialog open so the
        // user can pick another file.
        if (!restore.BackupDateiGueltig(backupFile, out string errorMessageText))
        {
            MessageBoxService.Show(Owner, MessageBoxIcon.Information, errorMessageText);
            e.Cancel = true;
            return;
        }

        Cursor.Current = Cursors.Default;
        // Bezeichnung und Id des Zertifikats aus der Sicherung wurden geholt.
        BezeichnungDesZertifikats = restore.Bezeichnung;
        IdDesZertifikats = restore.IdSicherung;
    }

    /// <summary>
    /// Dem Benutzer wird vorgeschlagen, unter welcher Bezeichnung das Zertifikat importiert werden soll.
    /// </summary>
    private bool ErfrageDieBezeichnungDesZertifikats(string zertifikatsBezeichnung, string id, out string bezeichnung)
    {
        // The using declaration disposes the form when the method returns, after its text box has
        // been read.
        using var zertifikatsNameForm = new ZertifikatsNameForm(this.FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante, zertifikatsBezeichnung)
        {
            lblInfo =
            {
                Text = $"Das Zertifikat für {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.ArtikelUndIdBezeichnung} {id} wird mit folgender Bezeichnung importiert:"
            }
        };
        // When the program runs only to restore a backup, the dialog is centred on screen and
        // brought to the front explicitly.
        if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.SicherungWiederherstellen)
        {
            zertifikatsNameForm.StartPosition = FormStartPosition.CenterScreen;
            FormularHelper.FensterAktivieren(zertifikatsNameForm.Handle);
        }
        var dlgResult = zertifikatsNameForm.ShowDialog(Owner);
        // Blank or whitespace-only input falls back to the suggestion, so "  " yields the
        // suggested name. The out value is set even on cancel, but the caller uses it only after
        // OK.
        bezeichnung = zertifikatsNameForm.txtBezeichnung.Text.Trim().IfEmpty(zertifikatsBezeichnung);
        return dlgResult == DialogResult.OK;
    }

    /// <summary>
    /// Liest aus der Konfiguration das Backup-Verzeichnis aus.
    /// Falls nicht gesetzt, wird stattdessen letztes ausgewähltes Verzeichnis verwendet.
    /// </summary>
    private string? GetInitialDirectory()
    {
        // Takes the configured backup directory, with LastSelectedDirectory (the last chosen file
        // path) as the IfEmpty fallback.
        return FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup.IfEmpty(FunktionenCore.FunktionenCore.LastSelectedDirectory);
    }

    /// <summary>
    /// Erstellt den Backup-Filter
    /// </summary>
    private string GetImportFilter()
    {
        // For the AG variant this yields "Sicherung (*.dag)|*.dag" and otherwise "Sicherung
        // (*.dle)|*.dle". That is a single filter entry, so FilterIndex 1 selects it.
        return "Sicherung " + (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "(*.dag)" : "(*.dle)") + "|" +
               (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "*.dag" : "*.dle");
    }

#endregion
}
