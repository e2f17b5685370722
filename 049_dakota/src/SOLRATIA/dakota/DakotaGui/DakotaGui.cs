/*
 * Drives the Windows Forms front end. The constructor takes in the services and builds a table
 * that maps each menu selection to a handler. Child forms are either placed in the main window's
 * panel or shown as modal dialogs. Backup and restore run inside the main window or as standalone
 * dialogs, depending on the program function from the command-line arguments. In the standalone
 * case the outcome is reported through Environment.ExitCode. A backup first passes
 * PruefeDatenSicherung, which normalizes, checks and saves the target directory, and then
 * SichereZertifikatsDaten, which runs the progress dialog. Static flags record one-time notices,
 * so they hold across all instances in the same process.
 */
using SOLRATIA.dakota.DakotaGui.Enumeration;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Drucken;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.FunktionenCore.Services;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration.Enumeration;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui
{
    /// <summary>
    /// DakotaGui - Die grafische Oberfläche von Dakota LE.
    /// </summary>
    public partial class DakotaGui : IDisposable
    {
        /// <summary>
        /// Semicolon-separated column headings for the transfer and decryption lists of the two
        /// program variants; the decryption headings of both variants are identical.
        /// </summary>
        private const string UeberschriftUebertragenAg = "Id;Datei;Kasse;Dateifolgenummer;Prüfen;Verschlüsseln;Übertragen;Versandart";
        private const string UeberschriftEntschluesselnAg = "Id;Absender;Kasse;Name;Prüfen;Entschlüsseln;Datei";
        private const string UeberschriftUebertragenLe = "Id;Datei;Absender;Empfänger;Prüfen;Verschlüsseln;Übertragen;Versandart";
        private const string UeberschriftEntschluesselnLe = "Id;Absender;Kasse;Name;Prüfen;Entschlüsseln;Datei";

        private string _lastUpdatedCertificateVerzeichnis;
        /// <summary>
        /// Maps a menu selection to the action that shows it; MenueSteuerung looks the selection up
        /// here and rebuilds the table if it is null.
        /// </summary>
        private Dictionary<MenueSelection, Action<MenueSelection>> _menuHandlers;
        private bool disposed;
        private StammdatenUpdateForm? stammdatenUpdateFormular;

        /// <summary>
        /// Every dependency is checked for null before any of them is stored, so a missing service
        /// fails with ArgumentNullException instead of leaving a half-built object. Logger, message
        /// box service and form helper are resolved from the provider rather than passed in. The
        /// menu table is built last, so handlers created there can use any of the stored services.
        /// </summary>
        public DakotaGui(IServiceProvider? serviceProvider, Helper.Helper? helper, StammdatenServices? stammdatenServices, CryptServices.CryptServices? cryptServices, ExtraGenerator.Generator.ExtraGeneratorService? extraGeneratorService, Verarbeiten? verarbeiten, VerarbeitenService? verarbeitenService, 
                         AnnahmeStellen annahmeStellen, IDateiVersand dateiVersand, IExtraRequestBuilderService? extraRequestBuilderService, Journal  journal, DruckService? druckService, ZertifizierungsAntrag? zertifizierungsAntrag, VersandArt? versandArt)
        {
            ArgumentNullException.ThrowIfNull(serviceProvider);
            ArgumentNullException.ThrowIfNull(helper);
            ArgumentNullException.ThrowIfNull(stammdatenServices);
            ArgumentNullException.ThrowIfNull(cryptServices);
            ArgumentNullException.ThrowIfNull(extraGeneratorService);
            ArgumentNullException.ThrowIfNull(verarbeiten);
            ArgumentNullException.ThrowIfNull(verarbeitenService);
            ArgumentNullException.ThrowIfNull(annahmeStellen);
            ArgumentNullException.ThrowIfNull(dateiVersand);
            ArgumentNullException.ThrowIfNull(extraRequestBuilderService);
            ArgumentNullException.ThrowIfNull(journal);
            ArgumentNullException.ThrowIfNull(druckService);
            ArgumentNullException.ThrowIfNull(zertifizierungsAntrag);
            ArgumentNullException.ThrowIfNull(versandArt);

            this.ServiceProvider = serviceProvider;
            this.Helper = helper;
            this.StammdatenServices = stammdatenServices;
            this.CryptServices = cryptServices;
            this.ExtraGeneratorService = extraGeneratorService;
            this.Verarbeiten = verarbeiten;
            this.VerarbeitenService = verarbeitenService;
            this.AnnahmeStellen = annahmeStellen;
            this.DateiVersand = dateiVersand;
            this.ExtraRequestBuilderService = extraRequestBuilderService;
            this.Journal = journal;
            this.DruckService = druckService;
            this.ZertifizierungsAntrag = zertifizierungsAntrag;
            this.VersandArt = versandArt;

            // GetRequiredService throws InvalidOperationException when the type is not registered,
            // so construction fails here rather than leaving these properties null.
            Logger = ServiceProvider.GetRequiredService<ILogger<DakotaGui>>();
            MessageBoxService = ServiceProvider.GetRequiredService<IMessageBoxService>();
            FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();
            _lastUpdatedCertificateVerzeichnis = string.Empty;
            _menuHandlers = InitMenuHandlers();
        }

        /// <summary>
        /// Methods that work on the main window either throw InvalidOperationException
        /// (AnnahmestellenAnzeigen, DatenWiederherstellen) or return early (MenueSteuerung) while
        /// this is null.
        /// </summary>
        public MainForm? Hauptformular { get; private set; }

        /// <summary>
        /// MenueSteuerung ignores a request equal to this value, so assigning it from outside
        /// suppresses the next call for the same entry.
        /// </summary>
        public MenueSelection MenueAuswahl { get; set; }

        private static Hilfe? DakotaHilfe { get; set; }

        private static ErgebnisDateien? ErgebnisDateienAnzeigen { get; set; }

        private static bool HinweisAufAbgelaufenesZertifikatAngezeigt { get; set; }

        /// <summary>
        /// These flags are static, so a notice shown once is not shown again by another instance in
        /// the same process.
        /// </summary>
        private static bool HinweisAufDatenSicherungAngezeigt { get; set; }

        private static bool HinweisAufStammdatenUpdateAngezeigt { get; set; }

        private static bool HinweisAufWarnZeitAngezeigt { get; set; }

        private static KurzProtokoll? KurzProtokollAnzeigen { get; set; }

        private static Loeschauftraege? LoeschauftraegeAnzeigen { get; set; }

        private static bool RueckgemeldeteDateienGeprueft { get; set; }

        private static Rueckmeldungen? RueckmeldungenAnzeigen { get; set; }

        private static Sendearchiv? SendearchivAnzeigen { get; set; }

        private static VersicherungsNummer? VersicherungsNummerAnzeigen { get; set; }

        private AnnahmeStellen AnnahmeStellen { get; }

        private CryptServices.CryptServices CryptServices { get; }

        private IDateiVersand DateiVersand { get; }

        private DruckService DruckService { get; }

        private ExtraGenerator.Generator.ExtraGeneratorService ExtraGeneratorService { get; }

        private IExtraRequestBuilderService ExtraRequestBuilderService { get; }

        private FormularHelper FormularHelper { get; }

        private Helper.Helper Helper { get; }

        private Journal Journal { get; }

        private ILogger<DakotaGui> Logger { get; }

        private IMessageBoxService MessageBoxService { get; }

        private IServiceProvider ServiceProvider { get; }

        private StammdatenServices StammdatenServices { get; }

        private Verarbeiten Verarbeiten { get; }

        private VerarbeitenService VerarbeitenService { get; }

        private VersandArt VersandArt { get; }

        private ZertifizierungsAntrag ZertifizierungsAntrag { get; }

        /// <summary>
        /// Destruktor.
        /// </summary>
        ~DakotaGui()
        {
            // Passes false so that the finalizer path does not touch managed objects, which may
            // already have been finalized.
            Dispose(disposing: false);
        }

        /// <summary>
        /// Shows a wait cursor while the acceptance-point data is refreshed, then places the list
        /// form in the main panel. If the refresh reports failure, nothing is shown.
        /// </summary>
        public void AnnahmestellenAnzeigen()
        {
            // Thrown before the try block, so the cursor is never changed in this case.
            if (Hauptformular is null)
            {
                throw new InvalidOperationException("Hauptformular ist null");
            }

            try
            {
                Hauptformular.Cursor = Cursors.WaitCursor;
                // On false the early return skips the cursor reset at the end of the try block.
                if (!RefreshAnnahmeStellenData())
                {
                    return;
                }

                AnnahmeStellenListeForm annahmeStellenFormular = ServiceProvider.GetRequiredService<AnnahmeStellenListeForm>();
                SetzeFormularInHauptPanel(annahmeStellenFormular);
                Hauptformular.Cursor = Cursors.Default;
            }
            finally
            {
                // The cursor is reset here only for ProgramFunction.Programm. In other functions it is
                // reset only by the last line of the try block.
                if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.Programm)
                {
                    Hauptformular.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Zeigt das Formular 'AnnahmeStellenEinlesenForm' an, entweder im Hauptfenster
        /// oder im Assistenten.
        /// </summary>
        /// <param name="owner">Das Formular, das diese Funktion aufruft.</param>
        /// <param name="addCertificates">Wird an das Einlese-Formular weitergegeben.</param>
        public void AnnahmeStellenEinlesen(Form owner, bool addCertificates)
        {
            // Only two owner types are handled and any other owner does nothing. From the main
            // window the form is configured through AnnahmeStellen.SetFormEvents and embedded in
            // the main panel. From the wizard it is filled for file selection, embedded in the
            // wizard's panel, and the wizard is shown modally.
            AnnahmeStellenEinlesenForm annahmeStellenEinlesenFormular;

            if (owner is MainForm mainFormular)
            {
                mainFormular.Cursor = Cursors.WaitCursor;
                annahmeStellenEinlesenFormular = ServiceProvider.GetRequiredService<AnnahmeStellenEinlesenForm>();
                annahmeStellenEinlesenFormular.SetInfoText(addCertificates);
                AnnahmeStellen.SetFormEvents(annahmeStellenEinlesenFormular, addCertificates);
                SetzeFormularInHauptPanel(annahmeStellenEinlesenFormular);
                mainFormular.Cursor = Cursors.Default;
            }
            else if (owner is AnnahmeStellenAssistentForm annahmeStellenAssistentForm)
            {
                annahmeStellenEinlesenFormular = ServiceProvider.GetRequiredService<AnnahmeStellenEinlesenForm>();
                // The wizard is handed over as owner only when the program was started to read
                // acceptance points; in every other function the form gets null.
                annahmeStellenEinlesenFormular.SetOwnerForm(FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.AnnahmestellenEinlesen ?
                                                            annahmeStellenAssistentForm :
                                                            null);
                // The handler receives both forms, so processing a chosen certificate file can act
                // on the wizard as well as on the embedded form.
                annahmeStellenEinlesenFormular.cmdDatei.Click += (_, _) => AnnahmeStellen.VerarbeiteZertifikatsDatei(annahmeStellenEinlesenFormular, annahmeStellenAssistentForm);
                // False means no certificate response is being read, so the internet button is
                // also wired to the master-data update.
                FuelleAnnahmeStellenEinlesen(annahmeStellenEinlesenFormular, false);
                SetzeFormularInPanel(annahmeStellenEinlesenFormular, annahmeStellenAssistentForm.panelMain);
                // ShowDialog blocks until the wizard closes; any result other than OK, cancel
                // included, sets exit code 6, and OK sets 0.
                Environment.ExitCode = annahmeStellenAssistentForm.ShowDialog() != DialogResult.OK ? 6 : 0;
            }
        }

        /// <summary>
        /// Implementiert IDisponsable.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            // Keeps the finalizer from running a second cleanup after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The mode is stored on AnnahmeStellen rather than on the form, so it stays in effect
        /// until the next call sets it again.
        /// </summary>
        public void FuelleAnnahmeStellenEinlesen(AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm, bool zertifizierungsAntwortWirdEingelesen)
        {
            AnnahmeStellen.ZertifizierungsAntwortWirdEingelesen = zertifizierungsAntwortWirdEingelesen;
            annahmeStellenEinlesenForm.cmdDatei.Text = "Aus&wählen";
            if (!zertifizierungsAntwortWirdEingelesen)
            {
                // Each call with false adds another subscription, and the handler then runs once
                // per subscription when the button is clicked.
                annahmeStellenEinlesenForm.cmdInternet.Click += StammdatenUpdateClick;
            }
            // The info text is always set with false here, whatever mode was passed in.
            annahmeStellenEinlesenForm.SetInfoText(false);
            annahmeStellenEinlesenForm.lblInfo2.Visible = true;
            annahmeStellenEinlesenForm.cmdInternet.Visible = true;
            annahmeStellenEinlesenForm.lblDatei.Visible = true;
            annahmeStellenEinlesenForm.txtDatei.Visible = true;
        }

        /// <summary>
        /// With false nothing is configured, for runs that show no window. Visual styles and the
        /// text rendering default must be set before the first window is created, because
        /// SetCompatibleTextRenderingDefault throws once a window exists.
        /// </summary>
        public void Initialize(bool windowsFormsAktivieren)
        {
            if (!windowsFormsAktivieren)
            {
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }

        /// <summary>
        /// Öffnet einen Dialog zum Sichern der aktuellen Dateien.
        /// </summary>
        public void DatenSichernExtern()
        {
            // Public entry point for the private backup dialog.
            DatenSichern();
        }

        /// <summary>
        /// Öffnet einen Dialog zum Wiederherstellen der gesicherten Dateien.
        /// </summary>
        public void DatenWiederherstellenExtern()
        {
            // Public entry point for the private restore dialog.
            DatenWiederherstellen();
        }

        /// <summary>
        /// Checks run in a fixed order: the text box is trimmed and must not be empty, the variant
        /// folder name is appended, the directory is checked, and then the directory is stored and
        /// saved. Any failure returns false. A message box is shown only in dialog mode, so in
        /// logging mode the failure is silent here. The text box keeps the appended folder name
        /// even when a later step fails.
        /// </summary>
        internal bool PruefeDatenSicherung(DatenSicherungForm datenSicherungForm, bool dialogModus)
        {
            string meldung;

            // Eingabewerte prüfen
            FormularHelper.TextBoxTrim(datenSicherungForm);
            if (datenSicherungForm.txtVerzeichnis.Text.IsEmpty())
            {
                if (dialogModus)
                {
                    meldung = "Geben Sie ein Sicherungsverzeichnis an oder wählen Sie eines aus!";
                    MessageBoxService.Show(datenSicherungForm, MessageBoxIcon.Information, meldung);
                    datenSicherungForm.txtVerzeichnis.Select();
                }
                return false;
            }
            // Example: with variant AG and input C:\Backup, the text becomes C:\Backup\dakota_s.
            // Input already ending in DAKOTA_S, in any case, is kept unchanged. The test looks
            // only at the end of the text, not at a path segment, so a folder named xdakota_s is
            // also kept as it is.
            var backupDirName =  FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG
                ? "dakota_s"
                : "dakota_le";
            if (!datenSicherungForm.txtVerzeichnis.Text.EndsWith(backupDirName, StringComparison.OrdinalIgnoreCase))
            {
                datenSicherungForm.txtVerzeichnis.Text = Path.Combine(datenSicherungForm.txtVerzeichnis.Text, backupDirName);
            }
            // VerzeichnisPruefen returns its reason in meldung, which is prefixed here to build
            // the message.
            if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(datenSicherungForm.txtVerzeichnis.Text, DirectoryType.Backup, out meldung))
            {
                if (dialogModus)
                {
                    meldung = $@"Das Sicherungsverzeichnis ist nicht zulässig! {meldung}";
                    MessageBoxService.Show(datenSicherungForm, MessageBoxIcon.Information, meldung);
                    datenSicherungForm.txtVerzeichnis.Select();
                }
                return false;
            }

            // Verzeichnis speichern falls die Daten gesichert werden können
            FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup = datenSicherungForm.txtVerzeichnis.Text;
            // SetVerzeichnis saves the directory settings, including the Backup value assigned
            // just above. If saving fails, that in-memory value stays changed.
            if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.SetVerzeichnis(out meldung))
            {
                if (dialogModus)
                {
                    meldung = $@"Das Sicherungsverzeichnis kann nicht gespeichert werden! {meldung}";
                    MessageBoxService.Show(datenSicherungForm, MessageBoxIcon.Information, meldung);
                    datenSicherungForm.txtVerzeichnis.Select();
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Wird von verschiedenen Funktionen aufgerufen und bestimmt die Art der Anzeige des Datensicherung-Forms bzw. des Dialogs bzw.
        /// ob das Logging aktiviert wurde.
        /// </summary>
        /// <param name="owner">Das aufrufende Form bzw. der aufrufende Dialog.<see cref="Form"/></param>
        /// <param name="dialogModus">Bestimmt die Art der Aufrufenden Windows Form bzw. des Dialogs, ob im DialogModus oder LoggingModus.</param>
        /// <param name="zuSicherndesZertifikat">Das zu sichernde Zertifikat oder null.</param>
        /// <returns>true: Die Sicherung wurde erfolgreich durchgeführt. false: Die Sicherung wurde nicht erfolgreich durchgeführt.</returns>
        internal bool SichereZertifikatsDaten(IWin32Window owner, bool dialogModus, Konfiguration.Zertifikat? zuSicherndesZertifikat)
        {
            // The progress form performs the backup while it is shown modally. Result and error
            // text are read before the using block disposes it.
            string fehlerMeldung = string.Empty;
            bool ergebnisSichern;

            using (var datenSicherungFortschrittsFormular = new DatenSicherungFortschrittForm(ServiceProvider, Helper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante) { ZuSicherndesZertifikat = zuSicherndesZertifikat })
            {
                datenSicherungFortschrittsFormular.ShowDialog(owner);
                ergebnisSichern = datenSicherungFortschrittsFormular.Ergebnis;
                fehlerMeldung = datenSicherungFortschrittsFormular.FehlerMeldung;
            }

            if (!ergebnisSichern)
            {
                if (dialogModus)
                {
                    var meldung = "Die Sicherung konnte nicht erstellt werden!" + $"{Environment.NewLine}{Environment.NewLine}{fehlerMeldung}";
                    MessageBoxService.Show(owner, meldung);
                }
                else
                {
                    // In logging mode the failure goes to the log as a warning instead of a
                    // message box.
                    Logger.LogWarning("{Warning}", fehlerMeldung);
                }
            }
            else
            {
                // A success message appears only in dialog mode and not for the certificate
                // administration program kind; both skipped cases return true directly.
                if (!dialogModus || FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp == ProgramKind.Zertifikatsverwaltung)
                {
                    return true;
                }

                MessageBoxService.Show(owner, "Die Sicherung wurde erfolgreich erstellt!");
            }

            // Reached with false after the failure was reported, or with true after the success
            // message.
            return ergebnisSichern;
        }

        private void DatenSichern()
        {
            // The form gets SicherungsVerzeichnisTextChanged, which enables the save button only
            // while a directory is entered. In the standalone functions it becomes a modal dialog
            // with its own taskbar entry and sets the exit code. Otherwise it is embedded in the
            // main panel.
            DatenSicherungForm datenSicherungForm = new(ServiceProvider, Helper, new EventHandler(SicherungsVerzeichnisTextChanged), FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
            datenSicherungForm.cmdSichern.Visible = true;
            datenSicherungForm.cmdSichern.Click += (_, _) => SichernClick(datenSicherungForm);
            // The cancel button is shown only for SicherungErstellen, so the backup offered during
            // uninstall has no cancel button.
            datenSicherungForm.cmdAbbrechen.Visible = FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungErstellen;
            // Prefilled with the configured backup directory, which PruefeDatenSicherung
            // overwrites once a backup is checked successfully.
            datenSicherungForm.txtVerzeichnis.Text = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;

            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungErstellenBeimDeinstallieren ||
                FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungErstellen)
            {
                datenSicherungForm.ShowInTaskbar = true;
                datenSicherungForm.StartPosition = FormStartPosition.CenterScreen;
                if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungErstellenBeimDeinstallieren)
                {
                    var programmName = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name;
                    datenSicherungForm.lblInfo.Text = $"<b>Sicherung erstellen</b><br><br>Sichern Sie vor dem Deinstallieren von {programmName} Ihre Schlüsseldaten!<br>" +
                                                      $"<b>Hinweis zur Datenrücksicherung:</b> {programmName} erstellt für jedes Zertifikat und für jede Antragstellung eine eigene Datensicherung. " +
                                                      $"Bitte importieren Sie bei einer {programmName} Datenrücksicherung alle gültigen Zertifikate und Anträge.";
                }
                datenSicherungForm.cmdSichern.Text = "&Sichern";
                // A dialog is not disposed by closing it; left to its finalizer, Mono lays out the
                // form again there, with fonts already freed, and the process ends with 255.
                using (datenSicherungForm) Environment.ExitCode = datenSicherungForm.ShowDialog() == DialogResult.OK ? 0 : 6;
                return;
            }
            // Inside the main window the form is embedded instead of shown modally, and no exit
            // code is set.
            SetzeFormularInHauptPanel(datenSicherungForm);
        }

        /// <summary>
        /// In standalone restore there is no main window, so a separate owner form and a new file
        /// dialog are created, and owner stays null for the final message. Otherwise the main form
        /// and its file dialog are used.
        /// </summary>
        private void DatenWiederherstellen()
        {
            SicherungImportieren sicherungImportieren;
            IWin32Window? owner = null;

            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungWiederherstellen)
            {
                // Created only to be passed to SicherungImportieren as owner, carrying the program
                // icon and the system font.
                Form ownerFormular = new()
                {
                    StartPosition = FormStartPosition.WindowsDefaultLocation,
                    Icon = FunktionenCore.FunktionenCore.DakotaIcon
                };
                FormularHelper.SystemZeichenSatzSetzen(ownerFormular);
                OpenFileDialog openFileDialog = new()
                {
                    ShowReadOnly = true
                };
                sicherungImportieren = ServiceProvider.GetRequiredService<SicherungImportieren>();
                sicherungImportieren.Initialize(ownerFormular, openFileDialog);
            }
            else
            {
                if (Hauptformular is null)
                {
                    throw new InvalidOperationException("Hauptformular ist null.");
                }
                owner = Hauptformular;
                sicherungImportieren = ServiceProvider.GetRequiredService<SicherungImportieren>();
                sicherungImportieren.Initialize(Hauptformular, Hauptformular.openFileDialog);
            }

            // A failed or cancelled import sets exit code 6 in standalone restore and returns
            // silently inside the main window.
            if (!sicherungImportieren.Importiere())
            {
                if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungWiederherstellen)
                {
                    Environment.ExitCode = 6;
                }
                return;
            }

            // In standalone restore owner is null, so the message box has no owner window.
            MessageBoxService.Show(owner, MessageBoxIcon.Information, "Die Sicherung wurde erfolgreich importiert!");
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungWiederherstellen)
            {
                Environment.ExitCode = (int)ExitCode.Ok;
                return;
            }

            if (Hauptformular is null)
            {
                throw new InvalidOperationException("Hauptformular ist null.");
            }
            // After a restore inside the main window, the certificate list is reloaded if it is
            // the view currently in the panel. If another view is shown, only a warning is logged.
            var zertifikatsListeFormular = Hauptformular.panelMain.Controls.OfType<ZertifikatsListeForm>().FirstOrDefault();
            if (zertifikatsListeFormular is not null)
            {
                zertifikatsListeFormular.ReloadView(true);
                return;
            }
            Logger.LogWarning("ZertifikatsListeForm im panelMain nicht gefunden – Reload wird später ausgeführt.");
        }

        /// <summary>
        /// The file pattern depends on the variant: *.dag for AG and *.dle otherwise.
        /// Directory.GetFiles throws for a missing directory, so the caller checks that the
        /// directory exists first.
        /// </summary>
        private ICollection<string> GetBackupFiles(string path)
        {
            return Directory.GetFiles(path, FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG
                ? "*.dag"
                : "*.dle");
        }

        /// <summary>
        /// Finds the newest LastWriteTime among the backup files; with two files, the later write
        /// time wins. The default text remains when the directory is missing, when it holds no
        /// matching files, or when the first file already fails.
        /// </summary>
        private void GetLastBackupTime(out string text)
        {
            text = "Es wurde noch keine Sicherung erstellt.<br><br>";

            var backupVerzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
            if (!Directory.Exists(backupVerzeichnis))
            {
                return;
            }

            DateTime letzteSicherung = DateTime.MinValue;
            foreach (string datei in GetBackupFiles(backupVerzeichnis))
            {
                try
                {
                    FileInfo dateiInfo = new(datei);
                    if (letzteSicherung < dateiInfo.LastWriteTime)
                    {
                        letzteSicherung = dateiInfo.LastWriteTime;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogWarning("Die letzte Sicherungsdatei kann nicht ermittelt werden! {Exception}", ex);
                    // The loop stops at the first file that cannot be read, but a time found
                    // before that is still reported.
                    break;
                }
            }

            // DateTime.MinValue serves as the marker for no file found, because every real write
            // time is later.
            if (letzteSicherung != DateTime.MinValue)
            {
                text = $"Die letzte Sicherung wurde am {letzteSicherung:dd.MM.yyyy} erstellt.<br><br>";
            }
        }

        /// <summary>
        /// The flag is set before the conditions are evaluated, so the notice is considered at most
        /// once per process even when the conditions say no. The conditions short-circuit, so the
        /// Sicherung service is resolved and asked only when the first three hold.
        /// </summary>
        private bool NeedToShowHinweisAufDatenSicherung()
        {
            if (HinweisAufDatenSicherungAngezeigt)
            {
                return false;
            }
            HinweisAufDatenSicherungAngezeigt = true;

            return FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus
                && FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp == ProgramKind.Dakota
                && FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.Programm
                && ServiceProvider.GetRequiredService<FunktionenCore.Sicherung>().MussHinweisAufDatenSicherungAngezeigtWerden();
        }

        /// <summary>
        /// Runs the check and then the backup. On failure the form stays open so the user can
        /// correct the entry. In the standalone functions the form is closed only after success.
        /// </summary>
        private void SichernClick(DatenSicherungForm datenSicherungForm)
        {
            if (!PruefeDatenSicherung(datenSicherungForm, true))
            {
                return;
            }
            if (!SichereZertifikatsDaten(datenSicherungForm, true, null))
            {
                return;
            }
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungErstellenBeimDeinstallieren ||
                FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungErstellen)
            {
                // Closing ends the modal ShowDialog call in DatenSichern, whose result then
                // decides the exit code.
                datenSicherungForm.SchliesseFormular();
            }
        }

        private void SicherungsVerzeichnisTextChanged(object? sender, EventArgs e)
        {
            // Reacts only when the sender is a Button whose parent is a DatenSicherungForm; for
            // any other sender the button state stays unchanged.
            if ((sender as Button)?.Parent is not DatenSicherungForm datenSicherungForm)
            {
                return;
            }
            datenSicherungForm.cmdSichern.Enabled = !datenSicherungForm.txtVerzeichnis.Text.IsEmpty();
        }

        /// <summary>
        /// sicherungErstellen becomes true only when the user answers Yes. The last-backup line
        /// comes from the backup files' write times if no notice time is stored yet, and otherwise
        /// from BackupZuletztAusgefuehrtAm in the options.
        /// </summary>
        private void ZeigeHinweisAufDatenSicherungAn(out bool sicherungErstellen)
        {
            DialogResult dialogErgebnis;

            sicherungErstellen = false;
            if (!NeedToShowHinweisAufDatenSicherung())
            {
                return;
            }

            var optionen = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen;
            using (DatensicherungHinweisForm hinweisFormular = new(FormularHelper, MessageBoxService, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante))
            {
                hinweisFormular.lblInfo.Text = "<b>Sicherung erstellen</b><br><br>";
                hinweisFormular.lblInfo.Text += $"Sie haben angegeben, dass {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} Sie in regelmäßigen Abständen auf das Erstellen einer Sicherung hinweisen soll.<br><br>";
                if (!optionen.HinweisAufBackupZuletztAm.HasValue)
                {
                    GetLastBackupTime(out string letzteSicherungText);
                    hinweisFormular.lblInfo.Text += letzteSicherungText;
                }
                else
                {
                    hinweisFormular.lblInfo.Text += $"Die letzte Sicherung wurde am {optionen.BackupZuletztAusgefuehrtAm:dd.MM.yyyy} ausgeführt.<br><br>";
                }
                hinweisFormular.lblInfo.Text += "Wollen Sie jetzt eine Sicherung erstellen?";
                dialogErgebnis = hinweisFormular.ShowDialog(null);
            }

            // The time of this notice is recorded and saved whatever the answer. A save failure is
            // shown and logged, but the answer is still handled.
            optionen.HinweisAufBackupZuletztAm = DateTime.Now;
            if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.SetAllgemein(string.Empty, out var fehler))
            {
                MessageBoxService.Show(Hauptformular, fehler);
                Logger.LogWarning("{Warning}", fehler);
            }

            // Yes starts a backup through the menu, and OK opens the settings at the backup
            // section; any other result ends here.
            if (dialogErgebnis == DialogResult.Yes)
            {
                sicherungErstellen = true;
                MenueSteuerung(MenueSelection.SicherungErstellen);
                return;
            }
            if (dialogErgebnis == DialogResult.OK)
            {
                EinstellungenAnzeigen(EinstellungsBereich.Sicherung, false);
            }
        }

        /// <summary>
        /// Does nothing without a main window. Otherwise it resets the status text, ignores a
        /// second selection of the active entry, then updates the ribbon, stores the selection and
        /// runs the matching handler. A selection without a handler is stored, but nothing else
        /// happens.
        /// </summary>
        public void MenueSteuerung(MenueSelection menueAuswahl)
        {
            if (Hauptformular is null)
            {
                return;
            }

            // The status text is reset even when the same entry is chosen again.
            Hauptformular.lblStatus.Text = "bereit";

            if (MenueAuswahl == menueAuswahl)
            {
                return;
            }

            SetRibbonVisible();
            MenueAuswahl = menueAuswahl;
            // Clearing AcceptButton stops Enter from triggering the default button of the previous
            // view until the new view sets its own.
            Hauptformular.AcceptButton = null;

            // The constructor already fills the table, so this rebuilds it only when it has been
            // set to null in the meantime.
            if (_menuHandlers is null)
            {
                _menuHandlers = InitMenuHandlers();
            }

            if (_menuHandlers is not null && _menuHandlers.TryGetValue(menueAuswahl, out var handler))
            {
                handler(menueAuswahl);
            }
        }
    }
}
