/*
 * Runs a modal, paged dialog that imports the reply to one certificate request, then loads
 * acceptance-point data and backs up the certificate data. Einlesen builds the main form and three
 * sub-forms, wires their buttons to private handlers and shows the dialog; the shared Index
 * selects the page that FuelleFormular fills and PruefeFormular checks and acts on. A reply
 * arrives either as a chosen .p7c file or fetched over the network, and both paths end in
 * VerarbeiteZertifizierungsAntwortDatei, after ZertifizierungsAntragBestaetigen has made sure the
 * request is confirmed. ZeigeHinweisAufZertifizierungsantwortEinlesenAn offers this dialog, in a
 * fresh instance, for each pending request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.SolratiaFunctions;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Datentypen.Enumeration;
using static SOLRATIA.dakota.Konstanten.DakotaConstant;
using SOLRATIA.dakota.DakotaGui.Enumeration;
using CertificateStatus = SOLRATIA.dakota.Datentypen.Enumeration.CertificateStatus;

namespace SOLRATIA.dakota.DakotaGui
{
    /// <summary>
    /// Führt die die Einlesen der Zertifizierungsantwort
    /// </summary>
    public class ZertifizierungsAntwortEinlesen
    {
        #region private members

        /// <summary>
        /// Der Logger für die Klasse
        /// </summary>
        private ILogger<ZertifizierungsAntwortEinlesen> Logger { get; }

        /// <summary>
        /// Der Index des formulars
        /// </summary>
        public ZertifizierungsAntwortEnum Index { get; set; }

        /// <summary>
        /// Liste der unterformulare
        /// </summary>
        public List<ZertifizierungsAntwortUnterFormular> UnterFormulare { get; private set; } = new();

        /// <summary>
        /// Formular zertifizierungsAntwortForm
        /// </summary>
        private Views.ZertifizierungsAntwortForm? ZertifizierungsAntwortFormular { get; set; }

        /// <summary>
        /// Pfad und Name der Zertifizierungsantwortdatei
        /// </summary>
        private string ZertifizierungsAntwortDatei { get; set; } = string.Empty;

        /// <summary>
        /// Das aktive Zertifikat mit dem Antrag
        /// </summary>
        public Zertifikat AktivesZertifikat
        {
            // Only this class can read the certificate back; Einlesen assigns it before any form
            // is built. The null checks in the private methods therefore only fire if one of them
            // runs on an instance whose Einlesen was never called, because the initial value is
            // the suppressed null.
            private get; set;
        } = null!;

        /// <summary>
        /// Flag damit nur einmal der Hinweis angezeigt wird
        /// </summary>
        private bool HinweisAufZertifizierungsantwortEinlesesenAngezeigt
        {
            // Instance state, set as soon as the scan finds the first pending request. A second
            // call on the same instance returns at once, but a new instance resolved from the
            // container starts with false again.
            get; set;
        }

        /// <summary>
        /// Die Guid um alle Protokolleinträge die zu diesen Antrag gehören zu finden
        /// </summary>
        private string Guid
        {
            // Starts as a fresh value from helper.GetGuid in the constructor.
            // ProtokolliereZertifizierungsAntwort replaces it with the Guid of an existing request
            // log entry for the same Id and directory. Later reply and confirmation entries
            // written by this instance then share one Guid with the request's entries.
            get; set;
        }

        /// <summary>
        /// true wenn die Aktion des Formulars automatisch ausgeführt werden soll
        /// </summary>
        private bool AktionAutomatischAusfuehren
        {
            // Set in Einlesen only when the program was started for reading the reply or
            // processing the private key. FuelleFormular then fetches the reply and runs the
            // master-data update without a click, and clears the flag after each automatic step so
            // that a step is not repeated when a page is filled again.
            get; set;
        }

        #endregion

        #region private properties

        /// <summary>
        /// Der ServiceProvider
        /// </summary>
        private IServiceProvider ServiceProvider { get; }

        /// <summary>
        /// DakotaGui
        /// </summary>
        private DakotaGui Gui { get; }

        /// <summary>
        /// Alle helper Funktionen
        /// </summary>
        private Helper.Helper Helper { get; }        

        /// <summary>
        /// Funktionen für Direktaufrufe für die StammdatenCore
        /// </summary>
        private StammdatenServices StammdatenServices { get; }

        /// <summary>
        /// Alle cryptfunktionen
        /// </summary>
        private CryptServices.CryptServices CryptServices { get; }

        /// <summary>
        /// Die Helper Klasse für die Formulare
        /// </summary>
        private FormularHelper FormularHelper { get; }

        /// <summary>
        /// Der private HinweisService
        /// </summary>
        private IMessageBoxService MessageBoxService { get; }

        /// <summary>
        /// Die privte Ostc
        /// </summary>
        private Ostc.Ostc Ostc { get; }

        #endregion

        #region constructor

        /// <param name="serviceProvider">Der ServiceProvider</param>
        /// <param name="helper">Hilfsfunktionen</param>
        /// <param name="stammdatenServices">Zugriff auf StammdatenCore</param>
        /// <param name="cryptServices">Der CryptServices</param>
        /// <param name="ostc">OsciCore</param>
        /// <param name="gui">DakotaGui</param>
        /// <exception cref="ArgumentNullException"></exception>
        public ZertifizierungsAntwortEinlesen(IServiceProvider serviceProvider, Helper.Helper helper, StammdatenServices stammdatenServices, CryptServices.CryptServices cryptServices, Ostc.Ostc ostc, DakotaGui gui)
        { 
            // Each injected dependency is checked before anything is stored, so a missing
            // registration fails here with ArgumentNullException instead of later inside a button
            // handler.
            ArgumentNullException.ThrowIfNull(serviceProvider);
            ArgumentNullException.ThrowIfNull(helper);
            ArgumentNullException.ThrowIfNull(stammdatenServices);
            ArgumentNullException.ThrowIfNull(cryptServices);
            ArgumentNullException.ThrowIfNull(ostc);
            ArgumentNullException.ThrowIfNull(gui);

            this.ServiceProvider = serviceProvider;
            Helper = helper;
            this.StammdatenServices = stammdatenServices;
            CryptServices = cryptServices;
            Ostc = ostc;
            Gui = gui;
            // These three services come from the container and not from parameters;
            // GetRequiredService throws InvalidOperationException when one of them is not
            // registered.
            this.Logger = serviceProvider.GetRequiredService<ILogger<ZertifizierungsAntwortEinlesen>>();
            MessageBoxService = serviceProvider.GetRequiredService<IMessageBoxService>();
            FormularHelper = serviceProvider.GetRequiredService<FormularHelper>();
            // Each instance gets its own Guid, so the entries of two dialogs run one after another
            // are grouped apart unless an earlier request entry supplies a shared one.
            this.Guid = helper.GetGuid();
        }
        #endregion

        #region public functions

        /// <summary>
        /// Liest die Datei ein
        /// </summary>
        /// <param name="zertifizierungsAntwortDatei">Pfad und Name der Zertifizierungsantwortdatei</param>
        /// <param name="aktivesZertifikat">Das aktive Zertifikat mit der Zertifizierung</param>
        /// <returns>false wenn Fehler auftrat</returns>
        public bool Einlesen(string zertifizierungsAntwortDatei, Zertifikat aktivesZertifikat)
        {
            // Wird für die Anzeige benutzt

            this.AktivesZertifikat = aktivesZertifikat;

            // The stored path is used twice: FuelleZertifizierungsAntwortEinlesen copies it into
            // txtDatei, and the file chooser preselects it if it passes the validity check. An
            // empty string, as the pending-request loop passes, leaves both untouched.
            this.ZertifizierungsAntwortDatei = zertifizierungsAntwortDatei;


            // Alle Formular öffnen
            // Das 1. Formular öffnen
            ZertifizierungsAntwortFormular = new(FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante, this, MessageBoxService);

            // Das 2. Formular Einlesen der Zertifizierungsantwort öffnen
            UnterFormulare = new()
            {
                new ZertifizierungsAntwortUnterFormular()
                {
                    // The order of the entries is a rule the whole class relies on:
                    // FuelleFormular, PruefeFormular and the handlers look pages up with
                    // UnterFormulare[(int)Index], so entry 0 must be the reply page, 1 the
                    // acceptance-point page and 2 the backup page, matching enum values 0, 1 and
                    // 2. Fertig (3) has no entry and is answered without indexing.
                    Index = ZertifizierungsAntwortEnum.ZertifizierungsAntwortEinlesen,
                    Formular = new Views.ZertifizierungsAntwortEinlesenForm(MessageBoxService, FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante)
                }
            };
            // The as-cast yields null if the entry holds another form type; the button handlers
            // are then not attached. The same local is later used as owner of the warning shown
            // when the certificate cannot be deleted.
            var zertifizierungsAntwortEinlesenForm = UnterFormulare[0].Formular as Views.ZertifizierungsAntwortEinlesenForm;
            if (zertifizierungsAntwortEinlesenForm != null)
            {
                // The lambdas capture the form so that the chooser and the fetch work on this
                // exact page instance, independent of the current Index.
                zertifizierungsAntwortEinlesenForm.cmdEinlesen.Click += (a, c) =>
                {
                    this.WaehleZertifizierungsAntwortDateiAus(zertifizierungsAntwortEinlesenForm);
                };
                // The fetch button runs the network path, which on success moves Index on to the
                // acceptance-point page by itself.
                zertifizierungsAntwortEinlesenForm.cmdAbholen.Click += (a, c) =>
                {
                    this.HoleZertifizierungsAntwortDateiAb(zertifizierungsAntwortEinlesenForm);
                };
            }

            // Das 3. Formular AnnahmeStelleneinlesen
            UnterFormulare.Add(new ZertifizierungsAntwortUnterFormular()
            {
                Index = ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen,
                Formular = new Views.AnnahmeStellenEinlesenForm(ServiceProvider, this.Helper, this.StammdatenServices, this.CryptServices, Gui, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante)
            });
            // The acceptance-point page is shared with other parts of the program, so it is
            // adapted here: SetInfoText gets false, the file button is rewired to this class's
            // chooser and relabelled with a mnemonic on "w", and the internet button runs
            // StammdatenUpdateClick, which advances to the backup page after a successful
            // download.
            if (UnterFormulare[1].Formular is Views.AnnahmeStellenEinlesenForm zertifizierungsAntwortAnnahmestellenForm)
            {
                zertifizierungsAntwortAnnahmestellenForm.SetInfoText(false);
                zertifizierungsAntwortAnnahmestellenForm.cmdDatei.Click += this.AnnahmeStellenDateiAuswahl_Click;
                zertifizierungsAntwortAnnahmestellenForm.cmdDatei.Text = @"Aus&wählen";
                zertifizierungsAntwortAnnahmestellenForm.cmdInternet.Click += this.StammdatenUpdateClick;
            }

            // Das 4. Formular Sicherung
            this.UnterFormulare.Add(new ZertifizierungsAntwortUnterFormular()
            {
                Index = ZertifizierungsAntwortEnum.Sicherung,
                Formular = new Views.DatenSicherungForm(ServiceProvider, this.Helper, this.SicherungsVerzeichnisTextChangedAntwort, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante)
            });

            // Both program functions start the dialog in automatic mode; any other function,
            // including the normal program start, leaves every step to the user.
            this.AktionAutomatischAusfuehren = FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion is ProgramFunction.ZertifizierungsantwortEinlesen || FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion is ProgramFunction.PrivatenSchluesselVerarbeiten;

            // Formular anzeigen
            var result = this.ZertifizierungsAntwortFormular.ShowDialog();         

            // Zertifikat wieder löschen wenn der Benutzer auf "Abbrechen" drückt
            if (result == DialogResult.Abort)
            {
                // Abort is only produced by ZertifizierungsAntragBestaetigen when the user chooses
                // not to confirm. The certificate is first removed from the configured list and
                // then its directory is deleted recursively; a failure of the first step is shown
                // and logged, but the directory deletion is still attempted.
                if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.LoescheZertifikat(aktivesZertifikat.ZertifikatsVerzeichnis, out string err))
                {
                    var message = @"Das Zertifikat kann nicht gelöscht werden! " + err;
                    MessageBoxService.Show(zertifizierungsAntwortEinlesenForm, MessageBoxIcon.Warning, message);
                    Logger.LogWarning(@"{Warning}", err);
                }

                // The outcome of the directory deletion is only logged, not shown, in both the
                // failure and the success case.
                if (!Helper.DeleteDirectory(aktivesZertifikat.ZertifikatsVerzeichnis, true, out err))
                {
                    Logger.LogWarning(@"{Warning}", err);
                }
                else
                {
                    Logger.LogInformation(@"Das Zertifikatsverzeichnis ""{ZertifikatsVerzeichnis}"" wurde gelöscht", aktivesZertifikat.ZertifikatsVerzeichnis);
                }
            }

            // Formular schließen: closing does not dispose the dialog. Mono leaves each message box shown
            // over a page undisposed and owned by the page; finalized at exit, it lays the page out again
            // with fonts already freed and the process ends with 255.
            UnterFormulare.ForEach(unterFormular => unterFormular.Formular.Dispose());
            ZertifizierungsAntwortFormular.Dispose();
            // Every result other than OK, including Cancel and Abort, sets exit code 6; OK sets 0.
            // The pending-request loop reads Environment.ExitCode after this call rather than the
            // returned bool.
            Environment.ExitCode = result != DialogResult.OK ? 6 : 0;

            // The bool is derived from the exit code just set, so it is true only when the dialog
            // ended with OK and that code matches ExitCode.Ok.
            return Environment.ExitCode == (int)ExitCode.Ok;
        }

        /// <summary>
        /// Füllt das aktuell angezeigte Formular
        /// </summary>
        public void FuelleFormular()
        {
            // Each case matches the enum value first and only then evaluates its when clause, so
            // the list is indexed only for the three page values. If the entry at that index is
            // not of the expected form type, nothing is filled.
            switch (Index)
            {
                case ZertifizierungsAntwortEnum.ZertifizierungsAntwortEinlesen when UnterFormulare[(int)Index].Formular is Views.ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm:
                    // Filling can already switch automatic mode off, because
                    // FuelleZertifizierungsAntwortEinlesen runs the confirmation and clears the
                    // flag when it fails; the check below reads the flag after that.
                    this.FuelleZertifizierungsAntwortEinlesen(zertifizierungsAntwortEinlesenForm);
                    if (this.AktionAutomatischAusfuehren)
                    {
                        this.HoleZertifizierungsAntwortDateiAb(zertifizierungsAntwortEinlesenForm);
                        // A successful fetch sets Index to AnnahmeStellenEinlesen at its end. The
                        // flag is then kept so that the acceptance-point page runs its own
                        // automatic step; after a failed fetch Index is unchanged and the flag is
                        // cleared.
                        if (this.Index != ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen)
                        {
                            this.AktionAutomatischAusfuehren = false;
                        }
                    }
                    break;

                case ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen when UnterFormulare[(int)Index].Formular is Views.AnnahmeStellenEinlesenForm zertifizierungsAntwortAnnahmestellenForm:
                    this.Gui.FuelleAnnahmeStellenEinlesen(zertifizierungsAntwortAnnahmestellenForm, true);
                    if (this.AktionAutomatischAusfuehren)
                    {
                        // Runs the same handler as the internet button, with this as sender and no
                        // event args. The flag is cleared whatever the download result, so a
                        // failure is not retried automatically.
                        this.StammdatenUpdateClick(this, null);                        
                        this.AktionAutomatischAusfuehren = false;
                    }
                    break;

                case ZertifizierungsAntwortEnum.Sicherung when UnterFormulare[(int)Index].Formular is Views.DatenSicherungForm datenSicherungForm:
                    // The backup page only needs its directory prefilled; it has no automatic
                    // step.
                    this.FuelleDatenSicherung(datenSicherungForm);
                    break;
            }
        }

        /// <summary>
        /// Prüft das aktuell angezeigten Formular vor Clicken von "Weiter" oder "Fertigstellen"
        /// Führt auch die weitere Aktion auf dem Formular aus
        /// </summary>
        /// <returns>true wenn alle Eingabefelder korrekt sind</returns>
        public bool PruefeFormular()
        {
            // Called before moving to the next page; a page's check also performs its action, so
            // returning true means the work of that page is done.
            switch (Index)
            {
                case ZertifizierungsAntwortEnum.ZertifizierungsAntwortEinlesen:
                    // The reply page first needs a confirmed request. A false result may mean that
                    // the user closed the dialog through the confirmation questions, which has
                    // already set its DialogResult.
                    if (!this.ZertifizierungsAntragBestaetigen())
                    {
                        return false;
                    }

                    // Validates the entered file and imports it; the same import is reached by the
                    // fetch button without this check.
                    if (this.UnterFormulare[(int)Index].Formular is Views.ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm)
                    {
                        return this.PruefeZertifizierungsAntwortEinlesen(zertifizierungsAntwortEinlesenForm);
                    }
                    break;

                case ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen:
                    if (this.UnterFormulare[(int)Index].Formular is Views.AnnahmeStellenEinlesenForm zertifizierungsAntwortAnnahmestellenForm)
                    {
                        return this.PruefeAnnahmeStellenEinlesen(zertifizierungsAntwortAnnahmestellenForm);
                    }
                    break;

                case ZertifizierungsAntwortEnum.Sicherung:
                    if (this.UnterFormulare[(int)Index].Formular is Views.DatenSicherungForm datenSicherungForm)
                    {
                        // The backup is written only after the Gui check of the page succeeds,
                        // both times with the certificate handled by this dialog.
                        var result = this.Gui.PruefeDatenSicherung(datenSicherungForm, true);
                        if (result)
                        {
                            result = this.Gui.SichereZertifikatsDaten(datenSicherungForm, true, this.AktivesZertifikat);
                        }
                        return result;
                    }
                    break;

                // The final page has no form in the list and nothing left to check.
                case ZertifizierungsAntwortEnum.Fertig:
                    return true;
            }

            // Reached when the entry at the current index has an unexpected form type.
            return false;
        }

        /// <summary>
        /// Aktiviert die Windows-Anzeige
        /// </summary>
        /// <param name="value">true falls gewünscht wird</param>
        public void WindowsFormsAktivieren(bool value)
        {
            // EnableVisualStyles and SetCompatibleTextRenderingDefault only take effect before the
            // first window is created; SetCompatibleTextRenderingDefault throws
            // InvalidOperationException once a window exists. false selects TextRenderer-based
            // text drawing for controls that support both.
            if (value)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
            }
        }

        /// <summary>
        /// Startet die Zertifizierungsantwort einlesen
        /// </summary>
        public void ZeigeHinweisAufZertifizierungsantwortEinlesenAn()
        {
            // The public entry passes true, so after a successful import the method stops before
            // navigating to the start page.
            this.ZeigeHinweisAufZertifizierungsantwortEinlesenAn(true);
        }

        /// <summary>
        /// Startet die Zertifizierungsantwort einlesen
        /// </summary>
        /// <param name="externerAufruf">Der Rückgabewert wird direkt gesetzt damit der Aufrufer bescheid weiß an</param>
        internal void ZeigeHinweisAufZertifizierungsantwortEinlesenAn(bool externerAufruf)
        {
            // Der Hinweis soll nur am Anfang einmal angezeigt werden
            if (this.HinweisAufZertifizierungsantwortEinlesesenAngezeigt)
            {
                return;
            }

            // The hint is offered only in dialog mode, for the Dakota program kind and for the
            // three program functions listed below; in every other case the method returns without
            // touching the exit code.
            if (!FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus)
            {
                return;
            }

            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp != ProgramKind.Dakota)
            {
                return;
            }

            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm && FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.ZertifizierungsantwortEinlesen && FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.PrivatenSchluesselVerarbeiten)
            {
                return;
            }

            // Starts at the non-OK value and becomes 0 only after an accepted import has left
            // Environment.ExitCode at Ok; it decides below whether the configuration is reloaded.
            int returnWert = 6;

            string message;
            // After an accepted request the foreach is left and the whole list is scanned again,
            // because the nested dialog may have changed the configured certificates.
            bool wiederholen = true;
            // Ids already asked about, compared case-insensitively. Because the scan restarts
            // after each accepted request, this list makes sure each pending request is asked
            // exactly once, whether the user answered yes or no.
            List<string> antragsId = [];

            while (wiederholen)
            {
                wiederholen = false;

                foreach (var zertifikat in FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                {
                    // A certificate counts as pending when it is not deleted, its request status
                    // is ZertifizierungsAntwortNichtEingelesen and its Id has not been asked about
                    // yet.
                    if (zertifikat.IstGeloescht == false && zertifikat.Antrag.CertificateStatus == CertificateStatus.ZertifizierungsAntwortNichtEingelesen && !antragsId.Any(id => string.Equals(id, zertifikat.Antrag.Id, StringComparison.OrdinalIgnoreCase)))
                    {
                        // Set at the first hit, so a later call on this instance returns at once
                        // even if the user declines every question.
                        this.HinweisAufZertifizierungsantwortEinlesesenAngezeigt = true;
                        antragsId.Add(zertifikat.Antrag.Id);

                        // The request time is formatted as day.month.year hours:minutes:seconds;
                        // the wording of the Id comes from the variant.
                        message = @$"Sie haben am {zertifikat.Antrag.AntragGestelltAm:dd.MM.yyyy HH:mm:ss} einen Zertifizierungsantrag für {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.ArtikelUndIdBezeichnung} {zertifikat.Antrag.Id} gestellt!{Environment.NewLine}{Environment.NewLine}Wollen Sie jetzt die Zertifizierungsantwort einlesen?";
                        if (MessageBoxService.Show(Gui.Hauptformular, MessageBoxIcon.Question, message, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            // A new instance from the container gets its own sub-forms, Guid and
                            // flags, so each pending request runs in a separate modal dialog;
                            // Einlesen shows that dialog and returns after it closes.
                            ZertifizierungsAntwortEinlesen neuerAntrag = this.ServiceProvider.GetRequiredService<ZertifizierungsAntwortEinlesen>();

                            neuerAntrag.Einlesen(string.Empty, zertifikat);

                            // Only the first successful import switches returnWert to 0, and later
                            // failures do not undo it. Example: the first accepted request ends
                            // with Ok, so returnWert becomes 0; a second accepted request ends
                            // with 6, and returnWert stays 0.
                            if (Environment.ExitCode == (int)ExitCode.Ok && returnWert == 6)
                            {
                                returnWert = 0;
                            }

                            wiederholen = true;

                            break;
                        }
                    }
                }
            }

            // No accepted request ended successfully. If at least one pending request was asked
            // about, the program function is restored and the exit code reset to Ok so that
            // declining or failing does not end the program with an error; if none was found, the
            // exit code is left as it was.
            if (returnWert != 0)
            {
                if (antragsId.Count > 0)
                {
                    FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion = FunktionenCore.FunktionenCore.ProgrammArgumente.OriginalProgrammfunktion;
                    Environment.ExitCode = (int)ExitCode.Ok;
                }
                return;
            }
            // At least one import succeeded; the imports have rewritten certificate files, so the
            // configuration is read again before the program continues.
            Environment.ExitCode = (int)ExitCode.Ok;

            // Die Konfiguration neu einlesen
            if (!FunktionenCore.FunktionenCore.LeseKonfiguration(out string err))
            {
                // Without a readable configuration the program cannot continue, so the user is
                // told and the program is ended through the menu.
                message = $@"Die Konfiguration konnte nicht gelesen werden!{Environment.NewLine}{err}{Environment.NewLine}{Environment.NewLine}{FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} wird jetzt beendet!";
                MessageBoxService.Show(MessageBoxIcon.Warning, message);
                Gui.MenueSteuerung(MenueSelection.Beenden);
                return;
            }

            // Programmtyp und Programmfunktion wieder setzen
            FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp = ProgramKind.Dakota;
            // The nested dialogs may have run under another program function; both values are set
            // back to the normal program start.
            FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion = ProgramFunction.Programm;

            // Startseite
            if (externerAufruf)
            {
                // For the external call the caller decides what follows. The internal call first
                // clears the menu selection and then requests the start page.
                return;
            }

            Gui.MenueAuswahl = MenueSelection.Unbekannt;
            Gui.MenueSteuerung(MenueSelection.Startseite);
        }
        #endregion

        #region private functions

        /// <summary>
        /// Ruft die AnnahmeStellen auf für die Auswahl
        /// </summary>
        /// <param name="sender">wird nicht gebraucht</param>
        /// <param name="e">wird nicht gebraucht</param>
        private void AnnahmeStellenDateiAuswahl_Click(object sender, EventArgs e)
        {
            // The button belongs to the acceptance-point page, so the handler acts only while that
            // page is current; the file chooser itself is provided by a freshly resolved
            // AnnahmeStellen.
            if (this.UnterFormulare[(int)Index].Formular is not Views.AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm)
            {
                return;
            }

            AnnahmeStellen annahmeStellen = this.ServiceProvider.GetRequiredService<AnnahmeStellen>();
            annahmeStellen.WaehleAnnahmeStellenDateiAus(annahmeStellenEinlesenForm);
        }

        /// <summary>
        /// Füllt die Datensichrung
        /// </summary>
        /// <param name="datenSicherungForm">Das aktuell angezeigte <see cref="Form">Formular</see></param>
        private void FuelleDatenSicherung(Views.DatenSicherungForm datenSicherungForm)
        {
            // Prefills the backup directory from the general configuration; the directory
            // text-changed handler then enables or disables the backup button.
            datenSicherungForm.txtVerzeichnis.Text = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
        }

        /// <summary>
        /// Füllt das Zertifizierungsantwortensformular aus
        /// </summary>
        /// <param name="zertifizierungsAntwortEinlesenForm">Das aktuell angezeigte <see cref="Form">Formular</see></param>
        private void FuelleZertifizierungsAntwortEinlesen(Views.ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm)
        {
            if (this.AktivesZertifikat == null)
            {
                // Einlesen assigns the certificate before showing any page, so this only fails if
                // the page is filled on an instance whose Einlesen was never called.
                throw new InvalidOperationException(@"AktivesZertifikat ist null.");
            }

            // Auftragsnr für Abholung der Zertifizierungsaantwort über Extra      
            zertifizierungsAntwortEinlesenForm.txtAuftragsNummer.Text = AktivesZertifikat.Antrag.AuftragsNummer;

            // Button erst aktivieren wenn Auftragsnr gefüllt ist
            zertifizierungsAntwortEinlesenForm.cmdAbholen.Enabled = !string.IsNullOrWhiteSpace(zertifizierungsAntwortEinlesenForm.txtAuftragsNummer.Text);

            // Wenn keine Auftragsnr vorhanden ist dann soll von vornherein die Auswahl "Auswählen" aktiv sein
            if (string.IsNullOrWhiteSpace(zertifizierungsAntwortEinlesenForm.txtAuftragsNummer.Text))
            {
                // Without an order number the fetch button stays disabled, so focus goes to the
                // file selection button instead.
                zertifizierungsAntwortEinlesenForm.cmdEinlesen.Select();
            }
            // The expected file name is the first eight characters of the request Id plus .p7c,
            // the same prefix rule ZertifizierungsAntwortDateiGueltig enforces. Example: Id
            // "AB12CD34EF01" gives "AB12CD34.p7c". An Id shorter than eight characters makes the
            // range throw ArgumentOutOfRangeException.
            zertifizierungsAntwortEinlesenForm.lblInfo2.Text = $@"Wenn Sie die Zertifizierungsantwort per E-Mail erhalten haben, können Sie die Datei ""{AktivesZertifikat.Antrag.Id[..8]}.p7c"" auch in ein Verzeichnis Ihrer Festplatte speichern (z.B. unter ""{AktivesZertifikat.ZertifikatsVerzeichnis}""). <br>Klicken Sie anschließend <b>""<img src='res://dateiOeffnenKlein.png'> Auswählen""</b> an und wählen Sie die Datei <b>""{AktivesZertifikat.Antrag.Id[..8]}.p7c""</b> aus.";
            if (!string.IsNullOrWhiteSpace(this.ZertifizierungsAntwortDatei))
            {
                // A path handed to Einlesen is shown unchecked; it is only validated when the user
                // continues or opens the chooser.
                zertifizierungsAntwortEinlesenForm.txtDatei.Text = this.ZertifizierungsAntwortDatei;
            }

            // The label text carries markup, including a link built from the configured tracking
            // URL.
            zertifizierungsAntwortEinlesenForm.lblHinweisAuftragsverfolgung.Text = @"<b>Hinweis</b>" + Environment.NewLine + @"<br><br>" + Environment.NewLine + @"Unter <a href=""" + Konstanten.DakotaConstant.UrlOnlineAntragsverfolgung + @""">Online Auftragsverfolgung</a> können Sie jederzeit den Bearbeitungsstand Ihres Zertifizierungsantrags einsehen.";

            // Filling the page already runs the confirmation, which may ask questions or send the
            // confirmation request; if it does not succeed, automatic mode is switched off so that
            // FuelleFormular does not go on to fetch.
            if (!this.ZertifizierungsAntragBestaetigen())
            {
                this.AktionAutomatischAusfuehren = false;
            }
        }

        /// <summary>
        /// Hol die Zertifizierungsantwortdatei per Osci ab
        /// </summary>
        /// <param name="zertifizierungsAntwortEinlesenForm">Das aktuell ausgewählte Fenster</param>
        private void HoleZertifizierungsAntwortDateiAb(Views.ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm)
        {
            // Erst muss der Zertifizierungsantrag bestätigt sein
            if (!this.ZertifizierungsAntragBestaetigen())
            {
                // The confirmation has shown its own messages or closed the dialog, so the method
                // returns silently.
                return;
            }

            if (this.AktivesZertifikat == null)
            {
                throw new InvalidOperationException(@"AktivesZertifikat ist null.");
            }

            // Marks the page busy during the network steps; the failure paths below set it back to
            // false before returning.
            zertifizierungsAntwortEinlesenForm.Arbeite = true;

            string pfadRequestDatei;
            string pfadResponseDatei;
            OstcBestaetigeZertifizierungsAntrag ostcBestaetigeZertifizierungsAntrag;

            // Both paths are built from the certificate directory, the request Id and the request
            // time formatted for file names. The try guards against Path.Combine throwing, for
            // example on a null directory; such a failure is shown, logged and recorded as a
            // failed reply entry.
            try
            {
                // Request Datei erzeugen der die Auftragsnr enthält.
                // Dateiname: OstcSchluesselRequest_<Zertifikatsnr>_<Datum & Uhrzeit>.xml
                pfadRequestDatei = Path.Combine(this.AktivesZertifikat.ZertifikatsVerzeichnis, $@"OstcSchluesselRequest_{AktivesZertifikat.Antrag.Id}_{AktivesZertifikat.Antrag.AntragGestelltAm.GetUtcDateForFileName()}.xml");
                // Response Datei mit dem öffentlichen Schlüssel der Registierung
                pfadResponseDatei = Path.Combine(this.AktivesZertifikat.ZertifikatsVerzeichnis, $@"OstcSchluesselResponse_{AktivesZertifikat.Antrag.Id}_{AktivesZertifikat.Antrag.AntragGestelltAm.GetUtcDateForFileName()}.xml");
            }
            catch (Exception e)
            {
                var message = @"Die Zertifizierungsantwort kann nicht abgeholt werden! " + e.Message;
                MessageBoxService.Show(zertifizierungsAntwortEinlesenForm, MessageBoxIcon.Information, message);
                Logger.LogWarning(@"{Meldung}", e);

                zertifizierungsAntwortEinlesenForm.Arbeite = false;
                this.ProtokolliereZertifizierungsAntwort(message, false);
                return;
            }

            // Prüfe ob die Zertifikatsnr vorhanden ist
            if (string.IsNullOrWhiteSpace(this.AktivesZertifikat.Antrag.AuftragsNummer))
            {
                // The order number is what the fetch request carries, so without it nothing can be
                // fetched.
                var message = @"Die Auftragsnummer des Zertifizierungsantrags ist ungültig!";
                MessageBoxService.Show(zertifizierungsAntwortEinlesenForm, MessageBoxIcon.Information, message);
                this.ProtokolliereZertifizierungsAntwort(message, false);

                zertifizierungsAntwortEinlesenForm.Arbeite = false;
                return;
            }

            // Prüfe ob es ein aktives Zertifikat gibt
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
            {
                // The globally active certificate is needed because its Id and Institution become
                // the sender of the transport data; it can differ from the certificate this dialog
                // handles.
                var message = @"Es ist kein aktives Zertifikat vorhanden!";
                MessageBoxService.Show(zertifizierungsAntwortEinlesenForm, MessageBoxIcon.Information, message);
                this.ProtokolliereZertifizierungsAntwort(message, false);

                zertifizierungsAntwortEinlesenForm.Arbeite = false;
                return;
            }

            // A separate Ostc object only creates the request file. The transfer form below is
            // given the injected Ostc, and the public key is read from that injected instance
            // afterwards.
            Ostc.Ostc ostc = new(this.ServiceProvider.GetRequiredService<ILogger<Ostc.Ostc>>(), this.Helper, this.CryptServices, this.ServiceProvider.GetRequiredService<IOstcConfigProvider>());

            // The request identifies the reply by the order number and Id of the certificate
            // handled by this dialog, not of the globally active one.
            Ostc.Extra.SchluesselDaten schluesselDaten = new()
            {
                Auftragsnummer = this.AktivesZertifikat.Antrag.AuftragsNummer,
                Id = this.AktivesZertifikat.Antrag.Id,                
            };

            // The receiver and application values come from configuration; the procedure passed
            // along with this data is Arbeitgeberverfahren for the AG variant and
            // Leistungserbringerverfahren for every other variant.
            TransportDaten transportDaten = new()
            {
                Sender = new()
                {
                    // Immer die aktive Zertifikatsnr
                    Id = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,

                    // Immer die aktive Institution
                    Name = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Institution,
                },
                Receiver = new()
                {
                    // Immer fester Wert
                    Id = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.TrustCenterId,

                },
                Application = new()
                {
                    // Immer fester Wert
                    Product = FunktionenCore.FunktionenCore.KonfigurationGesamt.DakotaApplication.Product,

                    // Immer fester Wert 
                    Manufacturer = FunktionenCore.FunktionenCore.KonfigurationGesamt.DakotaApplication.Manufacturer,

                    // Immer fester Wert 
                    RegistrationId = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.RegistrationId
                }
            };

            // Festlegen ob eXTra oder OSCI verwendet wird            
            var procedure = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? Procedure.Arbeitgeberverfahren : Procedure.Leistungserbringerverfahren;

            // Nun den RequestSchluessel senden und die ResponseDatei abholen
            if (!ostc.SchluesselDateiAbholenErzeugen(pfadRequestDatei, procedure, schluesselDaten, transportDaten, out string err))
            {
                // A failure to create the request file is shown, recorded and ends the fetch; no
                // request or response file is cleaned up on this path.
                var message = @"Die Zertifizierungsantwort kann nicht abgeholt werden! " + err;
                MessageBoxService.Show(zertifizierungsAntwortEinlesenForm, MessageBoxIcon.Information, message);
                this.ProtokolliereZertifizierungsAntwort(message, false);

                zertifizierungsAntwortEinlesenForm.Arbeite = false;
                return;
            }

            // Used here only to delete the request and response files once the transfer has ended.
            ostcBestaetigeZertifizierungsAntrag = new(this.ServiceProvider, this.Helper);

            // öffentlichen Schlüssel aus der Response extrahieren
            string pubSchluessel;
            // The transfer form is modal and disposed by the using block; URL, port, SSL flag,
            // registration id and credentials for fetching a certificate come from configuration,
            // and it works on the two file paths built above.
            using (Views.OstcVersandForm ostcVersandForm = new(this.ServiceProvider, this.Helper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante, this.MessageBoxService, this.FormularHelper, this.Ostc)
            {
                // Den richtigen Titel auswählen
                Text = @"Zertifizierungsantwort abholen",
                OstcFunction = OstcFunction.ZertifizierungsAntwortAbholen,

                // Es wird immer ein Zertifikat abgeholt.
                Url = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.UrlZertifikatAbholen,

                Port = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.PortZertifikatAbholen,
                Ssl = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.SslZertifikatAbholen,
                RegistrationId = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.RegistrationId,
                Benutzername = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.Benutzername,
                Kennwort = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.Kennwort,
                RequestDatei = pfadRequestDatei,
                ResponseDatei = pfadResponseDatei,
            })
            {
                ostcVersandForm.ShowDialog(zertifizierungsAntwortEinlesenForm);

                // On a failed transfer the form's error text is logged and recorded, both files
                // are deleted and the page is released.
                if (!ostcVersandForm.UebertragungErfolgreich)
                {
                    Logger.LogWarning(@"{Meldung}", ostcVersandForm.FehlerMeldung);
                    this.ProtokolliereZertifizierungsAntwort(ostcVersandForm.FehlerMeldung, false);
                    ostcBestaetigeZertifizierungsAntrag.LoescheRequestUndResponseDatei(pfadRequestDatei, pfadResponseDatei);

                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    return;
                }

                // The key is taken from the injected Ostc given to the transfer form, not from the
                // local instance that created the request.
                pubSchluessel = this.Ostc.OeffentlicherSchluessel;
            }

            // Both files are deleted on the success path as well, before the key is checked.
            ostcBestaetigeZertifizierungsAntrag.LoescheRequestUndResponseDatei(pfadRequestDatei, pfadResponseDatei);

            // An empty or whitespace key means the response carried no certificate; this is shown
            // and recorded as a failure.
            if (string.IsNullOrWhiteSpace(pubSchluessel))
            {
                MessageBoxService.Show(zertifizierungsAntwortEinlesenForm, MessageBoxIcon.Information, @"Die Zertifizierungsantwort enthält keinen öffentlichen Schlüssel!");
                this.ProtokolliereZertifizierungsAntwort(@"Die Zertifizierungsantwort enthält keinen öffentlichen Schlüssel!", false);

                zertifizierungsAntwortEinlesenForm.Arbeite = false;
                return;

            }

            // Temporäres Verzeichnis erzeugen
            var temporaeresVerzeichnis = Helper.GetTempDirectory();

            // The decoded key is written to a file in a temporary directory so that it can go
            // through the same processing as a file the user chose.
            if (!Helper.CreateDirectory(temporaeresVerzeichnis!, out err))
            {
                var message = @"Der öffentliche Schlüssel kann nicht verarbeitet werden! " + err;
                MessageBoxService.Show(zertifizierungsAntwortEinlesenForm, MessageBoxIcon.Information, message);
                Logger.LogWarning(@"{Meldung}", message);
                this.ProtokolliereZertifizierungsAntwort(message, false);

                zertifizierungsAntwortEinlesenForm.Arbeite = false;
                // Temporäres Verzeichnis wieder löschen
                Helper.DeleteDirectory(temporaeresVerzeichnis!, true);
                return;
            }

            // err is reused here: the check below fails if decoding threw, if the decode returned
            // null, or if err is not empty after the directory step.
            byte[]? base64BinaryEncodedString = null;
            try
            {
                base64BinaryEncodedString = SOLRATIA.dakota.Datentypen.Base64Helper.DecodeToBytes(pubSchluessel);
            }
            catch (Exception e)
            {
                err = $"Der öffentliche Schlüssel kann nicht dekodiert werden! {e}";
            }

            if (base64BinaryEncodedString == null || !err.IsEmpty())
            {
                var message = @"Der öffentliche Schlüssel kann nicht verarbeitet werden! " + err;
                MessageBoxService.Show(zertifizierungsAntwortEinlesenForm, MessageBoxIcon.Information, message);
                Logger.LogWarning(@"{Meldung}", message);
                this.ProtokolliereZertifizierungsAntwort(message, false);

                zertifizierungsAntwortEinlesenForm.Arbeite = false;
                return;
            }

            // Pfad der Pkcs7 Datei zusammensetzen
            string dateiName;
            try
            {
                // The file is named with the full request Id and .p7c, so it always starts with
                // the eight-character prefix that ZertifizierungsAntwortDateiGueltig requires.
                dateiName = Path.Combine(temporaeresVerzeichnis!, this.AktivesZertifikat.Antrag.Id + @".p7c");

                using FileStream lv_oFile = new(dateiName, FileMode.Create, FileAccess.Write, FileShare.None);
                // BinaryWriter.Write with a byte array writes the raw bytes without a length
                // prefix; FileMode.Create overwrites an earlier file of the same name.
                BinaryWriter oWriter = new(lv_oFile);
                oWriter.Write(base64BinaryEncodedString);
                oWriter.Close();
                lv_oFile.Close();
            }
            catch (Exception e)
            {
                var message = @"Der öffentliche Schlüssel kann nicht verarbeitet werden! " + e.Message;
                MessageBoxService.Show(zertifizierungsAntwortEinlesenForm, MessageBoxIcon.Information, message);
                Logger.LogWarning(@"{Meldung}", message);
                this.ProtokolliereZertifizierungsAntwort(message, false);

                zertifizierungsAntwortEinlesenForm.Arbeite = false;
                // Temporäres Verzeichnis wieder löschen
                Helper.DeleteDirectory(temporaeresVerzeichnis!, true);
                return;
            }

            // From here on the fetched reply is handled like a chosen file. On failure the stored
            // path is cleared and the temporary directory removed; the processing has already
            // shown and recorded its own messages.
            if (!this.VerarbeiteZertifizierungsAntwortDatei(zertifizierungsAntwortEinlesenForm, dateiName))
            {
                this.ZertifizierungsAntwortDatei = string.Empty;
                // Temporäres Verzeichnis wieder löschen
                Helper.DeleteDirectory(temporaeresVerzeichnis!, true);
                return;
            }

            // Temporäres Verzeichnis wieder löschen
            Helper.DeleteDirectory(temporaeresVerzeichnis!, true);

            // Alles OK
            this.ProtokolliereZertifizierungsAntwort(string.Empty, true);

            // Arbeit beendet
            zertifizierungsAntwortEinlesenForm.Arbeite = false;

            // The main form is needed to refresh the display; it exists whenever Einlesen has run.
            if (this.ZertifizierungsAntwortFormular == null)
            {
                throw new InvalidOperationException(@"ZertifizierungsAntwortFormular ist null.");
            }

            // Jetzt geht es weiter mit Annahmestellen. Dauer für Anzeige muss vorher gesetzt werden 
            this.Index = ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen;
            // Moving Index on is what lets FuelleFormular keep automatic mode for the
            // acceptance-point page.
            this.ZertifizierungsAntwortFormular.AktualsiereAnzeige();
        }

        /// <summary>
        /// Schreibt einen ZertifizierungsAntrag Protokolleintrag
        /// </summary>
        /// <param name="aktion">Welche Aktion</param>
        /// <param name="aktivesZertifikat">Das Zertifikat mit dem Antrag</param>
        /// <param name="guidDesProtokollEintrags">Die Guid mit der die zusammengehörigen Aufträge zum Antrag gefunden werden</param>
        /// <param name="information">Eine zusätzliche Information</param>
        /// <param name="aktionErfolgreichAusgefuehrt">Ist es gelungen der Vorgang zu machen</param>
        private void ProtokolliereZertifizierungsAntrag(ActionType aktion, Zertifikat? aktivesZertifikat, string guidDesProtokollEintrags, string information, bool aktionErfolgreichAusgefuehrt)
        {
            // A new AntragProtokollieren is created for each entry; the caller passes this
            // instance's Guid so that confirmation entries are grouped with the reply entries.
            AntragProtokollieren antragProtokollieren = new(this.ServiceProvider.GetRequiredService<ILogger<AntragProtokollieren>>(), Helper);
            antragProtokollieren.ProtokolliereZertifizierungsAntrag(aktion, aktivesZertifikat, guidDesProtokollEintrags, information, aktionErfolgreichAusgefuehrt);
        }

        /// <summary>
        /// Schreibt einen ZertifizierungsAntwort Protokolleintrag
        /// </summary>
        /// <param name="information">Eine zusätzliche Information</param>
        /// <param name="aktionErfolgreichAusgefuehrt">Ist es gelungen der Vorgang zu machen</param>
        private void ProtokolliereZertifizierungsAntwort(string information, bool aktionErfolgreichAusgefuehrt)
        {
            // The log lives in the certificate's directory, so no entry can be written without the
            // certificate.
            if (this.AktivesZertifikat == null)
            {
                throw new InvalidOperationException(@"AktivesZertifikat ist null.");
            }

            // The entry limits come from the short-log options of the general configuration.
            SOLRATIA.dakota.Protokoll.Protokoll protokoll = new(this.Helper, this.AktivesZertifikat.ZertifikatsVerzeichnis)
            {
                LimitEntries = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen,
                MaxEntries = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl,
                Threshold = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl
            };

            // Die Guid wird nicht mehr neu erzeugt. Wenn es einen Eintrag bereits gibt dann wird dieser verwendet
            var logEntries = protokoll.GetLogEntries(out string err);

            // If the log cannot be read, the error is ignored and the instance's Guid is kept.
            if (logEntries != null)
            {
                foreach (var logEntry in logEntries)
                {
                    // The first request entry with the same Id and directory, both compared
                    // case-insensitively, supplies the Guid. Because Guid is instance state, every
                    // later entry written by this instance reuses it as well.
                    if (logEntry.DateiTyp == FileType.ZertifizierungsAntrag && string.Equals(logEntry.Id, this.AktivesZertifikat.Antrag.Id, StringComparison.OrdinalIgnoreCase) && string.Equals(logEntry.ZertifikatsVerzeichnis, this.AktivesZertifikat.ZertifikatsVerzeichnis, StringComparison.OrdinalIgnoreCase))
                    {
                        this.Guid = logEntry.Guid!;
                        break;
                    }
                }
            }

            // The entry is stored as a reply action over HTTP; trailing white space is cut from
            // the information text, and a missing order number is written as "unbekannt".
            ProtokollItem eintrag = new()
            {
                Guid = this.Guid,
                Zeitpunkt = DateTime.Now,
                Id = this.AktivesZertifikat.Antrag.Id,
                ZertifikatsVerzeichnis = this.AktivesZertifikat.ZertifikatsVerzeichnis,
                Dateiname = @"Zertifizierungsantwort",
                DateiTyp = FileType.ZertifizierungsAntrag,
                Aktion = ActionType.ZertifizierungsAntwortEinlesen,
                AktionErfolgreichAusgefuehrt = aktionErfolgreichAusgefuehrt,
                Information = !string.IsNullOrWhiteSpace(information) ? information.TrimEnd() : information,
                UebertragungsArt = TransmissionType.Http,
                ExtraServer = Konstanten.DakotaConstant.Extra.ExtraServerType.OSTC,
                AuftragsNr = this.AktivesZertifikat.Antrag.AuftragsNummer ?? "unbekannt",
            };
            // A failed write is only logged; the dialog carries on as if the entry had been
            // written.
            if (protokoll.TryWriteLogEntry(eintrag, out err) != ProcessingResult.Erfolgreich)
            {
                Logger.LogWarning(@"{Warning}", err);
            }
        }

        /// <summary>
        /// Prüft die Zertifizierungsantwortsdatei und liest sie ein
        /// </summary>
        /// <param name="annahmeStellenEinlesenForm"></param>
        /// <returns></returns>
        private bool PruefeAnnahmeStellenEinlesen(Views.AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm)
        {
            // Trimming first makes sure the checks below see the path without leading or trailing
            // blanks.
            this.FormularHelper.TextBoxTrim(annahmeStellenEinlesenForm);

            if (string.IsNullOrWhiteSpace(annahmeStellenEinlesenForm.txtDatei.Text))
            {
                var message = @"Geben Sie die Datei mit den Annahmestellen an oder wählen Sie eine aus!";
                MessageBoxService.Show(annahmeStellenEinlesenForm, MessageBoxIcon.Error, message);
                annahmeStellenEinlesenForm.txtDatei.Select();
                return false;
            }

            if (!File.Exists(annahmeStellenEinlesenForm.txtDatei.Text))
            {
                var message = @"Die Datei mit den Annahmestellen existiert nicht!";
                MessageBoxService.Show(annahmeStellenEinlesenForm, MessageBoxIcon.Error, message);
                annahmeStellenEinlesenForm.txtDatei.Select();
                return false;
            }

            // The content check is done by AnnahmeStellen; its error text is shown unchanged.
            AnnahmeStellen annahmeStellen = this.ServiceProvider.GetRequiredService<AnnahmeStellen>();
            if (!annahmeStellen.IsAnnahmeStellenDateiValid(annahmeStellenEinlesenForm.txtDatei.Text, out string err))
            {
                var message = err;
                MessageBoxService.Show(annahmeStellenEinlesenForm, MessageBoxIcon.Error, message);
                annahmeStellenEinlesenForm.txtDatei.Select();
                return false;
            }

            var temp = Helper.GetTempDirectory();
            // So tun als wäre die Datei von KOM-LE
            List<string> zertifikatsDateien = [annahmeStellenEinlesenForm.txtDatei.Text];
            this.StammdatenServices.StammdatenUpdate.LadeZertifikatsDateiHerunter(ref zertifikatsDateien);
            if (!this.StammdatenServices.StammdatenUpdate.VerarbeiteZertifikatsDatei(zertifikatsDateien, this.AktivesZertifikat, string.Empty, temp, false, out err))
            {
                // A failure is shown with the error text and keeps the page open by returning
                // false.
                annahmeStellenEinlesenForm.Arbeite = false;
                MessageBoxService.Show(annahmeStellenEinlesenForm, err);
                Logger.LogWarning(@"{Warning}", err);
                // Wenn der Aufruf direkt war als Norobo oder Antragswechsler dann beenden
                if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm)
                {
                    // Ohne diesen Wert wird False zurückgegeben
                    Environment.ExitCode = 6;
                }
                return false;
            }

            // The page is released and the success shown before PruefeFormular lets the dialog
            // move on.
            annahmeStellenEinlesenForm.Arbeite = false;
            _ = MessageBoxService.Show(annahmeStellenEinlesenForm, @"Die Annahmestellendatei wurde erfolgreich eingelesen!");
            return true;
        }

        /// <summary>
        /// Prüft die Zertifizierungsantwortsdatei und liest sie ein
        /// </summary>
        /// <param name="zertifizierungsAntwortEinlesenForm">Das Formular für den Nutzer</param>
        /// <returns>true wenn alles geklappt hat</returns>
        private bool PruefeZertifizierungsAntwortEinlesen(Views.ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm)
        {
            // Trims nur für Eingabefelder des Formulars
            this.FormularHelper.TextBoxTrim(zertifizierungsAntwortEinlesenForm);

            // Empty input keeps the user on the page with focus on the file box.
            if (string.IsNullOrWhiteSpace(zertifizierungsAntwortEinlesenForm.txtDatei.Text))
            {
                var message = @"Geben Sie die Datei mit der Zertifizierungsantwort an oder wählen Sie eine aus!";
                MessageBoxService.Show(zertifizierungsAntwortEinlesenForm, MessageBoxIcon.Information, message);
                zertifizierungsAntwortEinlesenForm.txtDatei.Select();
                return false;
            }

            if (!File.Exists(zertifizierungsAntwortEinlesenForm.txtDatei.Text))
            {
                var message = @"Die Datei mit der Zertifizierungsantwort existiert nicht!";
                MessageBoxService.Show(zertifizierungsAntwortEinlesenForm, MessageBoxIcon.Information, message);
                zertifizierungsAntwortEinlesenForm.txtDatei.Select();
                return false;
            }

            // Das Verzeichnis merken
            FunktionenCore.FunktionenCore.LastSelectedDirectory = zertifizierungsAntwortEinlesenForm.txtDatei.Text;

            // The same check is repeated inside VerarbeiteZertifizierungsAntwortDatei because the
            // fetch path reaches that method without passing through here.
            if (!this.ZertifizierungsAntwortDateiGueltig(zertifizierungsAntwortEinlesenForm.txtDatei.Text, out string err))
            {
                var message = err;
                MessageBoxService.Show(zertifizierungsAntwortEinlesenForm, MessageBoxIcon.Information, message);
                zertifizierungsAntwortEinlesenForm.txtDatei.Select();
                return false;
            }

            // The import shows and records its own messages, so its result is returned as the
            // result of the page check.
            return this.VerarbeiteZertifizierungsAntwortDatei(zertifizierungsAntwortEinlesenForm, zertifizierungsAntwortEinlesenForm.txtDatei.Text);
        }

        /// <summary>
        /// Registriert die Software nach dem die Zertifizierungsantwort abgeholt wurde
        /// </summary>
        private void RegistrierungZertifizierungsAntwortEingelesen()
        {
            // Runs after a request was confirmed; a missing certificate is treated as a
            // programming error.
            if (this.AktivesZertifikat == null)
            {
                throw new InvalidOperationException(@"AktivesZertifikat ist null.");
            }

            // Die Anwort kommt im Benutzerverzeichnis an und das ist das Dakota-Verzeichnis
            RegistrierungCore registrierungCore = new(this.ServiceProvider, this.Helper, FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
            {
                SystemVerzeichnis = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path,
                Lizenznummer = FunktionenCore.FunktionenCore.KonfigurationGesamt.Lizenznummer
            };

            // The registration data are updated from the request; any error text ends the
            // registration with only a log entry, and nothing is shown to the user.
            registrierungCore.AktualisiereRegistrierDaten(this.AktivesZertifikat.Antrag, out StammdatenServerResponse? stammdatenServerResponse, out DateTime? registrierDatum, out string? registrierAntwortDatei, out string err);               

            if (!err.IsEmpty())
            {
                Logger.LogWarning(@"{Warning}", err);
                return;
            }

            // Registrierdatum wird erst bei erfolgreicher Registrierung in der Software angezeigt
            FunktionenCore.FunktionenCore.RegistrierDatum = registrierDatum;

            // Kommunikation mit Stammdatenserver
            if (!this.StammdatenServices.StammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(FunktionenCore.FunktionenCore.KonfigurationGesamt.KuServer, FunktionenCore.FunktionenCore.KonfigurationGesamt.Lizenznummer, FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich, registrierAntwortDatei!, FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, out StammdatenServerResponse? response, out bool registrierungNoetig, out err))
            {
                // A failed master-data server request is only logged; the confirmation still
                // counts as successful.
                Logger.LogWarning(@"{Warning}", err);
                return;
            }

            // A null response leaves the previously stored global response in place.
            if (response != null)
            {
                FunktionenCore.FunktionenCore.StammdatenServerResponse = response;
            }
        }

        /// <summary>
        /// Wird aufgerufen wenn der Text im Sicherungsverzeichnis sich ändert bei der Antwort
        /// </summary>
        /// <param name="sender">Der Auslöser</param>
        /// <param name="e">Die Eventparameter</param>
        private void SicherungsVerzeichnisTextChangedAntwort(object? sender, EventArgs e)
        {
            // The event fires for the backup page's text box whatever page is current, so the
            // backup page is taken by its fixed position 2 rather than by Index.
            if (this.UnterFormulare[2].Formular is not Views.DatenSicherungForm datenSicherungForm)
            {
                return;
            }

            Views.DatenSicherungForm sicherungsForm = datenSicherungForm;
            // The backup button is enabled only while a non-blank directory is entered.
            datenSicherungForm.cmdSichern.Enabled = !string.IsNullOrWhiteSpace(sicherungsForm.txtVerzeichnis.Text);
        }

        /// <summary>
        /// Holt das Stammdatenupdate und stellt die Verbindung zum Stammdatenserver her
        /// </summary>
        /// <param name="sender">Der Ausloeser</param>
        /// <param name="e">Die EventArgs</param>
        private void StammdatenUpdateClick(object? sender, EventArgs e)
        {
            // Called both by the internet button and by FuelleFormular in automatic mode; it acts
            // only while the acceptance-point page is current.
            if (this.UnterFormulare[(int)this.Index].Formular is not Views.AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm)
            {
                return;
            }

            if (this.ZertifizierungsAntwortFormular == null)
            {
                throw new InvalidOperationException(@"ZertifizierungsAntwortFormular ist null.");
            }

            // Stammdatenupdate erst für den Zertifizierungsantrag holen
            if (Gui.LadeStammdatenDateiHerunter(annahmeStellenEinlesenForm, true) == false)
            {
                // When the download fails the page stays as it is, so the user can retry or choose
                // a file.
                return;
            }

            // Only a successful download moves the dialog on to the backup page.
            this.Index = ZertifizierungsAntwortEnum.Sicherung;
            this.ZertifizierungsAntwortFormular.AktualsiereAnzeige();
        }


        /// <summary>
        /// Liest die Zertifizierungsantwortsdatei ein
        /// </summary>
        /// <param name="owner">Das Formular für den nutzer</param>
        /// <param name="zertifizierungsAntwortDatei">Pfad und Name der Zertifizierungsantwortsdatei</param>
        /// <returns>true wenn alles geklappt hat</returns>
        private bool VerarbeiteZertifizierungsAntwortDatei(Form owner, string zertifizierungsAntwortDatei)
        {
            // Both the file path and the fetch path end here. Each failure is logged and recorded
            // as a failed reply entry; messages are shown only in dialog or OLE mode.
            Logger.LogInformation(@"Lese Zertifizierungsantwortdatei ""{ZertifizierungsAntwortDatei}"" ein", zertifizierungsAntwortDatei);

            if (this.AktivesZertifikat == null)
            {
                throw new InvalidOperationException(@"AktivesZertifikat ist null.");
            }

            string message;
            // Without a request there is nothing the reply could belong to.
            if (this.AktivesZertifikat.Antrag == null)
            {
                message = @"Das Zertifikat zu der der Zertifizierungsantwort wurde nicht angegeben!";
                if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
                {
                    MessageBoxService.Show(owner, message);
                }
                Logger.LogWarning(@"{Meldung}", message);
                this.ProtokolliereZertifizierungsAntwort(message, false);

                return false;
            }

            // Kopiere DateiPfad und Name in der Objekt
            if (!this.ZertifizierungsAntwortDateiGueltig(zertifizierungsAntwortDatei, out message))
            {
                if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
                {
                    MessageBoxService.Show(owner, message);
                }
                Logger.LogWarning(@"{Meldung}", message);
                this.ProtokolliereZertifizierungsAntwort(message, false);

                return false;
            }

            // The owner is only a reply page when called from that page; for other owners the busy
            // flag is left alone.
            Views.ZertifizierungsAntwortEinlesenForm? zertifizierungsAntwortEinlesenForm = owner as Views.ZertifizierungsAntwortEinlesenForm;

            // The reply is imported into the certificate directory under the request Id, with the
            // serial number or an empty string and the decrypted request password as SecureString.
            // On failure the message adds a hint to download the file again from the tracking URL.
            if (!this.CryptServices.CryptService.ImportCertificateReply(this.AktivesZertifikat.ZertifikatsVerzeichnis!, this.AktivesZertifikat.Antrag.Id!, this.AktivesZertifikat.Antrag.SerienNummer ?? string.Empty, zertifizierungsAntwortDatei, this.AktivesZertifikat.Antrag.Kennwort.Unverschluesselt.GetSecureString(), out string err))
            {
                message = err;
                message += @" Bitte laden Sie die Datei erneut unter " + Konstanten.DakotaConstant.UrlOnlineAntragsverfolgung + @" herunter.";

                if (zertifizierungsAntwortEinlesenForm != null)
                {
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                }

                if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
                {
                    MessageBoxService.Show(owner, message);
                }
                Logger.LogWarning(@"{Meldung}", message);
                this.ProtokolliereZertifizierungsAntwort(message, false);


                return false;
            }

            ZertifikatsDetails? zertifikatsDetails;

            // Zertifizierungsantwort in das Verteilverzeichnis kopieren
            try
            {
                // The reply file is copied into the certificate directory, overwriting any copy
                // already there. A failure is only logged, because the import itself has already
                // succeeded; Path.GetFileName returns null only for a null path.
                var pkcs7Datei = Path.GetFileName(zertifizierungsAntwortDatei);

                if (pkcs7Datei != null)
                {
                    var zielPfad = Path.Combine(this.AktivesZertifikat.ZertifikatsVerzeichnis!, pkcs7Datei);
                    File.Copy(zertifizierungsAntwortDatei, zielPfad, true);
                }
                else
                {
                    message = @"Der Dateiname der Zertifizierungsantwort kann nicht ermittelt werden!";
                    Logger.LogWarning(@"{Meldung}", message);
                    // Keine Fehlermeldung wegschreiben da es geklappt hat
                }
            }
            catch (Exception ex)
            {
                message = @"Die Zertifizierungsantwort kann nicht in das Zertifikatsverzeichnis kopiert werden! " + ex.Message;
                Logger.LogWarning(@"{Meldung}", message);
                // Keine Fehlermeldung wegschreiben da es geklappt hat
            }

            // Wenn die Antwort eingelesen wird ohne das KnuSinO die Anwort erhalten hat muss auch der Antrag als bestätigt markiert werden.
            if (this.AktivesZertifikat.Antrag.AntragBestaetigtAm == null && string.IsNullOrWhiteSpace(this.AktivesZertifikat.Antrag.AuftragsNummer))
            {
                // Without an order number there is no separate confirmation step, so reading the
                // reply also marks the request as confirmed now.
                this.AktivesZertifikat.Antrag.AntragBestaetigtAm = DateTime.Now;
            }

            // Zertifizierungsantwort in das Zertifikatsverzeichnis speichern
            if (!this.ZertifizierungsAntwortSpeichern(out err))
            {
                // A failed save records the error and stops before the status is changed.
                this.ProtokolliereZertifizierungsAntwort(err, false);
                return false;
            }

            // Alles OK
            this.ProtokolliereZertifizierungsAntwort(string.Empty, true);

            // From here the request counts as fully configured; the busy flag is released before
            // the certificate details are read again.
            if (zertifizierungsAntwortEinlesenForm != null)
            {
                zertifizierungsAntwortEinlesenForm.Arbeite = false;
            }
            (this.AktivesZertifikat.Antrag).CertificateStatus = CertificateStatus.FertigKonfiguriert;

            // Da das Zertifikat eingelesen wurde kann über die Zertifikatseingenschaften der Signaturalgorithmus ausgelesen werden
            zertifikatsDetails = this.CryptServices.CryptService.GetCertificateDetailsFromId(this.AktivesZertifikat.ZertifikatsVerzeichnis, this.AktivesZertifikat.Antrag.Id, out err);
            // The details are read again after the save, this time to obtain the signature
            // algorithm; a missing result is recorded as a failure.
            if (zertifikatsDetails == null)
            {
                if (!err.IsEmpty())
                {
                    err = @"Die Zertifizierungsantwort konnte nicht verarbeitet werden! " + err;
                }
                else
                {
                    err = @"Die Zertifizierungsantwort konnte nicht verarbeitet werden! Es wurden keine Zertifikatsdetails zu ID """ + this.AktivesZertifikat.Antrag.Id + @""" gefunden.";
                }
                this.ProtokolliereZertifizierungsAntwort(err, false);
                return false;
            }

            // The algorithm is stored only when no error text came back alongside the details;
            // otherwise the error is logged and the import reports false.
            if (err.IsEmpty())
            {
                // Signaturalgorithmus aus dem Zertifikat auslesen und merken
                this.AktivesZertifikat.Antrag.Signaturalgorithmus = (SOLRATIA.dakota.Datentypen.Enumeration.SignatureAlgorithm)zertifikatsDetails.Signaturalgorithmus;
            }
            else
            {
                if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
                {
                    MessageBoxService.Show(owner, message);
                }

                Logger.LogError(@"{Fehler}", err);
                return false;
            }

            // The success message is the last step, so it is shown only when every step above has
            // passed.
            message = @"Die Zertifizierungsantwort wurde erfolgreich eingelesen!";
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
            {
                MessageBoxService.Show(owner, message);
            }

            return true;
        }

        /// <summary>
        /// Öffnet den Dateidialog um die Datei mit der Zertifizierungsantwort auszuwählen
        /// </summary>
        /// <param name="zertifizierungsAntwortEinlesenForm">Das <see cref="Form">Formular</see> ZertifizierungsAntwortEinlesenForm</param>
        private void WaehleZertifizierungsAntwortDateiAus(Views.ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm)
        {
            // Erst muss der Zertifizierungsantrag bestätigt sein
            if (!this.ZertifizierungsAntragBestaetigen())
            {
                // Choosing a file is only allowed once the request is confirmed; the confirmation
                // shows its own messages.
                return;
            }

            // Evtl wird eine Datei übergeben? Diese kann vorgeladen werden
            var vorbelegeDatei = string.Empty;
            // A path handed to Einlesen is preselected only if it passes the validity check;
            // otherwise the reason is shown and the chooser opens without it.
            if (!string.IsNullOrWhiteSpace(ZertifizierungsAntwortDatei))
            {
                vorbelegeDatei = ZertifizierungsAntwortDatei;

                // Prüfen ob die Datei gültig ist
                if (!this.ZertifizierungsAntwortDateiGueltig(vorbelegeDatei, out string err))
                {
                    MessageBoxService.Show(ZertifizierungsAntwortFormular!, MessageBoxIcon.Information, err);
                    vorbelegeDatei = string.Empty;
                }
            }

            // Es wird Zertifizierungsantwort angezeigt
            zertifizierungsAntwortEinlesenForm.openFileDialog.Title = @"Wählen Sie die Zertifizierungsantwort aus, die Sie einlesen wollen.";

            // Initial-Pfad
            if (!string.IsNullOrWhiteSpace(vorbelegeDatei))
            {
                // If the directory cannot be taken from the preset path, the last directory the
                // user chose is used instead.
                try
                {
                    zertifizierungsAntwortEinlesenForm.openFileDialog.InitialDirectory = Path.GetDirectoryName(vorbelegeDatei);
                }
                catch
                {
                    zertifizierungsAntwortEinlesenForm.openFileDialog.InitialDirectory = FunktionenCore.FunktionenCore.LastSelectedDirectory;
                }
            }
            else
            {
                zertifizierungsAntwortEinlesenForm.openFileDialog.InitialDirectory = FunktionenCore.FunktionenCore.LastSelectedDirectory;
            }

            // Der Name der Datei
            if (!string.IsNullOrWhiteSpace(vorbelegeDatei))
            {
                // The file name is preset in the same way; any exception leaves the name empty.
                try
                {
                    zertifizierungsAntwortEinlesenForm.openFileDialog.FileName = Path.GetFileName(vorbelegeDatei);
                }
                catch
                {
                    zertifizierungsAntwortEinlesenForm.openFileDialog.FileName = string.Empty;
                }
            }
            else
            {
                zertifizierungsAntwortEinlesenForm.openFileDialog.FileName = string.Empty;
            }

            // Die readonly-Checkbox ausblenden
            zertifizierungsAntwortEinlesenForm.openFileDialog.ShowReadOnly = false;

            // Für Vista und höher
            zertifizierungsAntwortEinlesenForm.openFileDialog.AutoUpgradeEnabled = true;

            // The dialog component lives on the form and is reused on every click, so the handler
            // is removed before it is added again; this keeps exactly one FileOk handler attached.
            zertifizierungsAntwortEinlesenForm.openFileDialog.FileOk -= this.ZertifizierungAntwortDateiOk;
            zertifizierungsAntwortEinlesenForm.openFileDialog.FileOk += this.ZertifizierungAntwortDateiOk;

            // Nur bestimmte Dateien werden angezeigt
            var filter = "Zertifizierungsantwort ";
            filter += "(*" + ".p7c" + ")";
            filter += "|";
            filter += "*" + ".p7c";

            zertifizierungsAntwortEinlesenForm.openFileDialog.Filter = filter;
            zertifizierungsAntwortEinlesenForm.openFileDialog.FilterIndex = 1;

            // Cancelling the chooser leaves the file box as it was.
            if (zertifizierungsAntwortEinlesenForm.openFileDialog.ShowDialog(zertifizierungsAntwortEinlesenForm) == DialogResult.Cancel)
            {
                return;
            }

            // Only the file name is taken over; the import happens when the page is checked.
            zertifizierungsAntwortEinlesenForm.txtDatei.Text = zertifizierungsAntwortEinlesenForm.openFileDialog.FileName;
        }

        /// <summary>
        /// Prüfung welcher Inhalt ausgewählt wurde mit OpenFileDialoge
        /// </summary>
        /// <param name="sender">Wer hat die Datei ausgelöst</param>
        /// <param name="e">Eventhandler</param>
        private void ZertifizierungAntwortDateiOk(object? sender, System.ComponentModel.CancelEventArgs e)
        {          
            // FileOk fires before the chooser closes, so an invalid file can be rejected while the
            // chooser is still open. The wait cursor is reset only for a valid file.
            Cursor.Current = Cursors.WaitCursor;

            if (sender is not OpenFileDialog dlg)
            {
                return;
            }

            var dateiname = dlg.FileName;

            // The chosen path is remembered whether or not it passes the check, so the next
            // chooser starts there.
            FunktionenCore.FunktionenCore.LastSelectedDirectory = dateiname;

            // A valid file lets the chooser close normally.
            if (this.ZertifizierungsAntwortDateiGueltig(dateiname, out string message))
            {
                Cursor.Current = Cursors.Default;
                return;
            }

            // The message explains the rejection and the handler then cancels the close, so the
            // user can pick another file.
            MessageBoxService.Show(ZertifizierungsAntwortFormular, MessageBoxIcon.Information, message);
            // Keep the form open
            e.Cancel = true;
        }

        /// <summary>
        /// Zertifizierungsantrag bestätigen lassen
        /// </summary>
        /// <returns>true wenn die ZertifizierungsAntwort bestätigt ist</returns>
        private bool ZertifizierungsAntragBestaetigen()
        {
            // Every path that imports or fetches a reply passes through here first; a missing
            // certificate is a programming error.
            if (this.AktivesZertifikat == null)
            {
                throw new InvalidOperationException(@"AktivesZertifikat ist null.");
            }

            // Ist der Zertifizierungsantrag schon bestätigt dann raus hier
            if (this.AktivesZertifikat.Antrag.AntragBestaetigtAm != null)
            {
                // An existing confirmation date means the request was confirmed earlier, so
                // nothing is sent again.
                return true;
            }

            // Neu aufgesetzte Zertifikate können nicht bestätigt werden
            if (this.AktivesZertifikat.Antrag.AntragBestaetigtAm == null && string.IsNullOrWhiteSpace(this.AktivesZertifikat.Antrag.AuftragsNummer))
            {
                // Without an order number there is no request to confirm, so the caller may go on.
                return true;
            }

            // The questions and the confirmation request need the main form as owner.
            if (this.ZertifizierungsAntwortFormular == null)
            {
                throw new InvalidOperationException(@"ZertifizierungsAntwortFormular ist null.");
            }

            // Das ganze Theater beginnt hier
            var message = $@"Sie haben am {AktivesZertifikat.Antrag.AntragGestelltAm:dd.MM.yyyy HH:mm:ss} einen Zertifizierungsantrag für {(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? @"der" : @"dem")} {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung} {AktivesZertifikat.Antrag.Id} gestellt!{Environment.NewLine}{Environment.NewLine}Der Zertifizierungsantrag wurde jedoch noch nicht bestätigt!{Environment.NewLine}{Environment.NewLine}Wollen Sie jetzt den Zertifizierungsantrag bestätigen?";

            // Yes, the default, goes straight to sending the confirmation. No leads to a second
            // question with Cancel as default: Yes deletes the certificate, No still confirms,
            // Cancel leaves the dialog.
            if (MessageBoxService.Show(ZertifizierungsAntwortFormular, MessageBoxIcon.Question, message, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1) == DialogResult.No)
            {
                message = $@"Sind Sie sicher, dass Sie den Zertifizierungsantrag nicht bestätigen wollen?{Environment.NewLine}{Environment.NewLine}Wenn Sie diese Frage mit ""Ja"" beantworten, wird das beantragte Zertifikat unwiderruflich von Ihrem System gelöscht!{Environment.NewLine}{Environment.NewLine}Wenn Sie diese Frage mit ""Nein"" beantworten, wird der Zertifizierungsantrag bestätigt!";
                var result = MessageBoxService.Show(this.ZertifizierungsAntwortFormular, MessageBoxIcon.Warning, message, MessageBoxButtons.YesNoCancel, MessageBoxDefaultButton.Button3);

                // Zertifizierungsantrag nicht bestätigen dann Zertifikat wieder löschen dann auch gleich raus
                if (result == DialogResult.Yes)
                {
                    // Event abstellen weil sonst wird beim ersten Schließen ein abbrechen aufgerufen
                    this.ZertifizierungsAntwortFormular.ProgrammGesteuertSchliessen = true;
                    // The main form is closed with Abort, which makes Einlesen delete the
                    // certificate and its directory after ShowDialog returns.
                    this.ZertifizierungsAntwortFormular.Close();
                    this.ZertifizierungsAntwortFormular.DialogResult = DialogResult.Abort;
                    return false;
                }

                // Alles wieder raus wenn er auch Ladezertifizierungsantwort abbrechen will
                if (result == DialogResult.Cancel)
                {   
                    // Cancel closes the dialog without deleting anything, and Einlesen then sets
                    // the non-OK exit code.
                    this.ZertifizierungsAntwortFormular.ProgrammGesteuertSchliessen = true;
                    this.ZertifizierungsAntwortFormular.Close();
                    this.ZertifizierungsAntwortFormular.DialogResult = DialogResult.Cancel;
                    return false;
                }
            }

            // Request Datei erzeugen der die Auftragnr enthält.
            OstcBestaetigeZertifizierungsAntrag ostcBestaetigeZertifizierungsAntrag = new(this.ServiceProvider, this.Helper);

            // The confirmation request is sent with the main form as owner. On failure the
            // confirmation date is reset to null so the request still counts as unconfirmed, and
            // the failure is recorded under this instance's Guid.
            if (!ostcBestaetigeZertifizierungsAntrag.SendeRequest(this.ZertifizierungsAntwortFormular, this.AktivesZertifikat, out message))
            {
                this.AktivesZertifikat.Antrag.AntragBestaetigtAm = null;
                // Protokollieren
                this.ProtokolliereZertifizierungsAntrag(ActionType.ZertifizierungsAntragBestaetigt, this.AktivesZertifikat, this.Guid, message, false);
                return false;
            }

            // The confirmation is only kept if the certificate files can be written; otherwise the
            // date is reset and the failure recorded.
            if (!this.ZertifizierungsAntwortSpeichern(out message))
            {
                // Protokollieren
                Logger.LogWarning(@"{Warning}", message);
                this.ProtokolliereZertifizierungsAntrag(ActionType.ZertifizierungsAntragBestaetigt, this.AktivesZertifikat, this.Guid, message, false);
                // Bestätigen wieder löschen aus dem Antrag
                this.AktivesZertifikat.Antrag.AntragBestaetigtAm = null;
                return false;
            }

            // Protokollieren
            this.ProtokolliereZertifizierungsAntrag(ActionType.ZertifizierungsAntragBestaetigt, this.AktivesZertifikat, this.Guid, string.Empty, true);

            // Da ein Zertifizierungsantrag bestätigt wurde die Zertifikatsdaten sichern
            this.Gui.SichereZertifikatsDaten(this.ZertifizierungsAntwortFormular, true, this.AktivesZertifikat);

            // Bietet für die Firma Extra die Möglichkeit die Software nachzuregistrieren.
            // Von nun an kommen so Sachen wie Enduserlizenzagreement, Zahlungsdaten und die wirklich harten Daten an.
            this.RegistrierungZertifizierungsAntwortEingelesen();

            // The request is now confirmed, so choosing or fetching a reply may go on.
            return true;
        }

        /// <summary>
        /// Prüft ob die Zertifikatsdatei eine Zertifizierungsantwort ist
        /// </summary>
        /// <param name="datei">Die zu prüfende Datei</param>
        /// <param name="err">Evtl ein Fehler wenn es keine Zertifizierungsdatei ist</param>
        /// <returns>true wenn es eine Zertifizierungsant</returns>
        private bool ZertifizierungsAntwortDateiGueltig(string datei, out string err)
        {
            // The checks run in order: extension .p7c in any case, a readable non-empty file, a
            // request on the certificate, and a file name starting with the first eight characters
            // of the request Id. Example: for Id "AB12CD34EF01", "ab12cd34.P7C" passes and
            // "AB12CD35.p7c" fails.
            err = string.Empty;

            // Ist das ein .p7c für Zertifizierungsantwort oder eine KOM-LE Antwort
            if (!string.Equals(Path.GetExtension(datei), @".p7c", StringComparison.OrdinalIgnoreCase))
            {
                err = @"Dies ist keine Zertifizierungsantwort von " + FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name + "!";
                return false;
            }

            try
            {
                // Der Header als Prüfung auf die Datei, ob Datei nicht leer ist (0 Byte) und ob die Datei gelesen werden kann
                FileInfo pkcs7Informationen = new(datei);

                // FileInfo.Length throws FileNotFoundException for a missing file; that ends in
                // the catch below, so both a missing and an empty file are rejected.
                if (pkcs7Informationen.Length == 0)
                {
                    err = @"Die Zertifizierungsantwort """ + datei + @""" ist nicht zulässig, da sie leer ist!";
                    return false;
                }
            }
            catch (Exception ex)
            {
                err = @"Die Dateiinformation der Zertifizierungsantwort """ + datei + @""" kann nicht ermittelt werden! " + ex.Message;
                return false;
            }

            // Prüfen ob die Zertifikatsantwort dem aktiven Zertifikat entsprechen?
            if (this.AktivesZertifikat?.Antrag == null)
            {
                // A missing certificate or request fails the check instead of throwing, unlike the
                // other methods of this class.
                err = @"Das Zertifikat zu der der Zertifizierungsantwort wurde nicht angegeben!";
                return false;
            }

            // Der Dateiname muss mit dem Anfang der ID des Antrags beginnen
            if (!Path.GetFileNameWithoutExtension(datei).StartsWith(this.AktivesZertifikat.Antrag.Id[..8], StringComparison.OrdinalIgnoreCase))
            {
                // The message names the expected file so the user can pick the matching one.
                err = $@"Diese Zertifizierungsantwort passt nicht zu {(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? @"Ihrer" : @"Ihrem")} {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung}! Wählen Sie Datei ""{AktivesZertifikat.Antrag.Id[..8]}.p7c"" aus";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Speichert die ZertifizierungsAntwort
        /// </summary>
        /// <param name="err">Die Fehlermeldung</param>
        /// <returns>false wenn ein Fehler auftrat</returns>
        private bool ZertifizierungsAntwortSpeichern(out string err)
        {
            // The time of reading is set before the lookups, so it stays on the in-memory request
            // even when a later step returns false.
            if (this.AktivesZertifikat == null)
            {
                throw new InvalidOperationException(@"AktivesZertifikat ist null.");
            }

            // Ggf. gibt es einen Antrag zu einem Zertifikat das nicht aktiv ist
            // Beim Einlesen eines Zertifizierungsantrags muss das gesamte Zertifikat in Form gebracht werden
            // Also entweder ID und Seriennr aus der Zertifizierungsantwort oder das Datum aus der Kom-LE 
            this.AktivesZertifikat.Antrag.ZertifizierungsAntwortEingelesenAm = DateTime.Now;

            // Anhand des "neuen" Verzeichnisnamen Zertifikatsdetails holen
            var zertifikatsDetails = this.CryptServices.CryptService.GetCertificateDetailsFromId(this.AktivesZertifikat.ZertifikatsVerzeichnis, this.AktivesZertifikat.Antrag.Id, out err);
            // The certificate details are found through the directory and the request Id; without
            // them nothing can be saved.
            if (zertifikatsDetails == null)
            {
                if (!err.IsEmpty())
                {
                    err = @"Die Zertifizierungsantwort konnte nicht verarbeitet werden! " + err;
                }
                else
                {
                    err = @"Die Zertifizierungsantwort konnte nicht verarbeitet werden! Es wurden keine Zertifikatsdetails zu ID """ + this.AktivesZertifikat.Antrag.Id + @""" gefunden.";
                }
                return false;
            }

            // Signaturalgorithmus aus dem Zertifikat auslesen
            // Das Datum aus dem Zertifikat holen. Das Zertifikat ist nun aktiv.
            if (err.IsEmpty())
            {
                // The validity period is copied only when no error text came back alongside the
                // details.
                this.AktivesZertifikat.Antrag.ZertifikatGueltigVon = zertifikatsDetails.GueltigVon;
                this.AktivesZertifikat.Antrag.ZertifikatGueltigBis = zertifikatsDetails.GueltigBis;
            }

            // Die Zertifikatsdatei muss gespeichert werden
            var zertifikatsDatei = Path.Combine(this.AktivesZertifikat.ZertifikatsVerzeichnis!, @"Zert.ini");

            // The certificate is first written to its own Zert.ini inside the certificate
            // directory.
            if (!this.AktivesZertifikat.SetZertifikat(zertifikatsDatei, out err))
            {
                var message = @"Die Zertifizierungsantwort kann nicht gespeichert werden! " + err;
                MessageBoxService.Show(this.ZertifizierungsAntwortFormular, MessageBoxIcon.Information, message);
                return false;
            }

            // Und die zertifikate.ini im Verzeichnis
            var zertifikat = new Zertifikate(this.ServiceProvider, FunktionenCore.FunktionenCore.GetSystemVerzeichnis, this.Helper, this.CryptServices, FunktionenCore.FunktionenCore.KonfigurationGesamt.DefaultWerte);
            // Then the entry in the overall certificate list is written with its label and
            // security question and answer; a failure of either write is shown with the main form
            // as owner.
            if (!zertifikat.SetzeZertifikat(this.AktivesZertifikat.ZertifikatsVerzeichnis, this.AktivesZertifikat.Bezeichnung, this.AktivesZertifikat.Sicherheitsfrage, this.AktivesZertifikat.Sicherheitsantwort, out err))
            {
                var message = @"Die Zertifizierungsantwort kann nicht gespeichert werden! " + err;
                MessageBoxService.Show(this.ZertifizierungsAntwortFormular, MessageBoxIcon.Information, message);
                return false;
            }

            // Returns true only after both files were written.
            return true;
        }
        #endregion

        #region internal classes
        /// <summary>
        /// Pairs a page form with its enum value. The page is found by its position in
        /// UnterFormulare, and this Index can only be read by the object itself, so setting it does
        /// not change the lookup.
        /// </summary>
        public class ZertifizierungsAntwortUnterFormular
        {
            /// <summary>
            /// Der Index des unterformulars
            /// </summary>
            public ZertifizierungsAntwortEnum Index { private get; set; }

            /// <summary>
            /// Das Formular
            /// </summary>
            public Form Formular { get; set; } = null!;
        }


        /// <summary>
        /// Das Enum für die Formulare
        /// </summary>
        public enum ZertifizierungsAntwortEnum
        {
            /// <summary>
            /// Zertifizierungsantwort einlesen
            /// </summary>
            ZertifizierungsAntwortEinlesen,

            /// <summary>
            /// Annahmestellen einlesen
            /// </summary>
            AnnahmeStellenEinlesen,

            /// <summary>
            /// Datensicherung durchführen
            /// </summary>
            Sicherung,

            /// <summary>
            /// Fertig
            /// </summary>
            Fertig,
        }
        #endregion
    }
}
