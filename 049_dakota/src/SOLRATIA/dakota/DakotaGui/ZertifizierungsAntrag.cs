/*
 * Runs the certificate request workflow of the GUI. NeuesZertifikatBeantragen picks a first,
 * successor or copy request from the active certificate's status and lets the user confirm it. It
 * then stores the choice in the static FunktionenCore program arguments and calls
 * ZertifizierungsAntragStellen. That method checks registration and licence with the Stammdaten
 * server and builds a ZertifikatBeantragen with an ordered list of assistant pages. It can
 * pre-fill the request from a user data file or a source certificate through the private Copy*
 * methods, then fills the pages silently or shows the assistant. The request and assistant are
 * shared through the injected AntragsDaten, and a cancelled request has its certificate directory
 * removed.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.DakotaGui.Datentypen;
using SOLRATIA.dakota.DakotaGui.Enumeration;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.NorneNia;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using SOLRATIA.dakota.Http;

namespace SOLRATIA.dakota.DakotaGui;

using FunktionenCore = SOLRATIA.dakota.FunktionenCore.FunktionenCore;

#pragma warning disable CS8603
#pragma warning disable CS8604
#pragma warning disable CS8625
/// <summary>
/// Each call of ZertifizierungsAntragStellen builds a new request and replaces
/// AntragsDaten.ZertifikatBeantragen and AntragsDaten.AssistentFormular, so one instance can run
/// several requests one after another but not in parallel.
/// </summary>
public class ZertifizierungsAntrag
{
    #region Private Properties
    private CryptServices.CryptServices CryptServices { get; set; }
    /// <summary>
    /// Shared with the assistant form, which receives it in its constructor, and with the page fill
    /// and check calls; its request and assistant are overwritten on every request.
    /// </summary>
    private AntragsDaten AntragsDaten { get; set; }
    private FormularHelper FormularHelper { get; set; }
    private Helper.Helper Helper { get; set; }
    private ILogger<ZertifizierungsAntrag> Logger { get; set; }
    private IMessageBoxService MessageBoxService { get; set; }
    private IServiceProvider ServiceProvider { get; set; }
    private StammdatenServices StammdatenServices { get; set; }
    #endregion

    /// <summary>
    /// Throws ArgumentNullException for any null argument. The logger, message box service and form
    /// helper come from the container, where GetRequiredService throws InvalidOperationException if
    /// a service is not registered.
    /// </summary>
    public ZertifizierungsAntrag(IServiceProvider serviceProvider, Helper.Helper helper, StammdatenServices stammdatenServices, CryptServices.CryptServices cryptServices, AntragsDaten antragsDaten)
    {
        ArgumentNullException.ThrowIfNull(serviceProvider);
        ArgumentNullException.ThrowIfNull(helper);
        ArgumentNullException.ThrowIfNull(stammdatenServices);
        ArgumentNullException.ThrowIfNull(cryptServices);
        ArgumentNullException.ThrowIfNull(antragsDaten);

        ServiceProvider = serviceProvider;
        Helper = helper;
        StammdatenServices = stammdatenServices;
        this.CryptServices = cryptServices;
        this.AntragsDaten = antragsDaten;

        this.Logger = ServiceProvider.GetRequiredService<ILogger<ZertifizierungsAntrag>>();
        this.MessageBoxService = ServiceProvider.GetRequiredService<IMessageBoxService>();
        this.FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();
    }

    #region Public-Methods
    /// <summary>
    /// Must run before the first window is created, because WinForms throws
    /// InvalidOperationException from SetCompatibleTextRenderingDefault once any window exists.
    /// Passing false leaves Windows Forms settings untouched.
    /// </summary>
    public void Initialize(bool windowsFormsAktivieren)
    {
        if (windowsFormsAktivieren)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }

    /// <summary>
    /// Chooses the request kind, lets the user confirm it in NeuesZertifikatForm, runs
    /// ZertifizierungsAntragStellen, then rereads the configuration and refreshes the certificate
    /// list. It returns early without a request when the dialog is cancelled or a confirmation is
    /// declined.
    /// </summary>
    public void NeuesZertifikatBeantragen(DakotaGui gui)
    {
        ArgumentNullException.ThrowIfNull(gui);

        // The dialog and all message boxes here are owned by the main form, so a request cannot
        // start without one.
        if (gui.Hauptformular == null)
            throw new InvalidOperationException("Gui.Hauptformular ist null.");
        // Assigned on every branch below; it may be changed once more after the dialog closes.
        ProgramFunction programFunktion;
        string text = "<b>Zertifikat beantragen</b><br><br>";
        var newCertForm = new NeuesZertifikatForm(FormularHelper, MessageBoxService, FunktionenCore.ProgrammArgumente.Variante);
        // There are three cases. An expired certificate leads to a copy request with only the
        // new-certificate option. A fully configured one preselects a successor request and offers
        // both options. Any other status, or no active certificate, gives a first request.
        if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null)
        {
            if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus == CertificateStatus.Abgelaufen)
            {
                // Hides the successor option and moves the new-certificate option into its place,
                // so only one choice remains.
                newCertForm.optFolgeAntrag.Visible = false;
                newCertForm.optNeuesZertifikat.Left = newCertForm.optFolgeAntrag.Left;
                newCertForm.optNeuesZertifikat.Checked = true;
                programFunktion = ProgramFunction.ZertifikatsAntragVonKopie;
                text += $"Ihr Zertifikat für {FunktionenCore.GetSystemVerzeichnis.Variante.ArtikelUndIdBezeichnung} {FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id} ist am {FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis:dd.MM.yyyy HH:mm:ss} abgelaufen. Sie müssen daher ein neues Zertifikat beantragen. Geben Sie die Bezeichnung des Zertifikats an und bestätigen Sie die Angaben durch Auswahl von <b>\"OK\"</b>.";
            }
            else if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus == CertificateStatus.FertigKonfiguriert)
            {
                newCertForm.optFolgeAntrag.Checked = true;
                programFunktion = ProgramFunction.ZertifikatsAntragFolge;
                // The article is picked per variant so that it matches that variant's
                // IdBezeichnung in the sentence.
                text += $"<b><font color='red'>Achtung!</font></b> Ihr Zertifikat für {FunktionenCore.GetSystemVerzeichnis.Variante.ArtikelUndIdBezeichnung} {FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id} ist noch bis zum {FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis:dd.MM.yyyy HH:mm:ss} gültig!<br><br>Sie können für das aktuelle Zertifikat ein Folgezertifikat oder ein neues Zertifikat für {(FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "eine andere" : "ein anderes")} {FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung} beantragen. Geben Sie die Bezeichnung des Zertifikats an und bestätigen Sie die Angaben durch Auswahl von <b>\"OK\"</b>.";
            }
            else
            {
                newCertForm.optFolgeAntrag.Visible = false;
                newCertForm.optNeuesZertifikat.Left = newCertForm.optFolgeAntrag.Left;
                newCertForm.optNeuesZertifikat.Checked = true;
                programFunktion = ProgramFunction.ZertifikatAntragErster;
                text += "Sie verfügen über kein Zertifikat und müssen ein neues Zertifikat beantragen. Geben Sie die Bezeichnung des Zertifikats an und bestätigen Sie die Angaben durch Auswahl von <b>\"OK\"</b>.";
            }
        }
        else
        {
            newCertForm.optFolgeAntrag.Visible = false;
            newCertForm.optNeuesZertifikat.Left = newCertForm.optFolgeAntrag.Left;
            newCertForm.optNeuesZertifikat.Checked = true;
            programFunktion = ProgramFunction.ZertifikatAntragErster;
            text += "Sie verfügen über kein Zertifikat und müssen ein neues Zertifikat beantragen. Geben Sie die Bezeichnung des Zertifikats an und bestätigen Sie die Angaben durch Auswahl von <b>\"OK\"</b>.";
        }
        newCertForm.lblInfo.Text = text;
        var dialogResult = newCertForm.ShowDialog(gui.Hauptformular);
        // Read before the form is disposed below; the trimmed designation is the only value taken
        // from the dialog besides the option buttons.
        var bezeichnungText = newCertForm.txtBezeichnung.Text.Trim();
        if (dialogResult == DialogResult.OK)
        {
            // Successor requests are refused in a developer version before any further prompt; the
            // form is disposed on this early return.
            if (newCertForm.optFolgeAntrag.Checked && FunktionenCore.KonfigurationGesamt.IstEntwicklerVersion)
            {
                string warning = "Mit einer Testversion kann kein Folgeantrag gestellt werden!";

                MessageBoxService.Show(gui.Hauptformular, MessageBoxIcon.Information, warning);

                newCertForm.Dispose();
                return;
            }
            // Choosing the successor while the active certificate is still valid needs an explicit
            // Yes; No ends without a request.
            if (newCertForm.optFolgeAntrag.Checked && FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null && FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus == CertificateStatus.FertigKonfiguriert)
            {
                string warning = $"ACHTUNG!{Environment.NewLine}{Environment.NewLine}Ihr Zertifikat für {FunktionenCore.GetSystemVerzeichnis.Variante.ArtikelUndIdBezeichnung} {FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id} ist noch bis zum {FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis:dd.MM.yyyy HH:mm:ss} gültig!{Environment.NewLine}{Environment.NewLine}Wollen Sie wirklich ein neues Zertifikat beantragen?";
                if (MessageBoxService.Show(gui.Hauptformular, MessageBoxIcon.Question, warning, MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    newCertForm.Dispose();
                    return;
                }
            }
            // Choosing "new certificate" overrides a successor offered for an active certificate.
            // An expired certificate stays the source of its copy request.
            if (newCertForm.optNeuesZertifikat.Checked && programFunktion == ProgramFunction.ZertifikatsAntragFolge)
            {
                programFunktion = ProgramFunction.ZertifikatAntragErster;
            }
        }
        else
        {
            newCertForm.Dispose();
            return;
        }
        // Reached only on the continuing path; each early return above disposes the form itself.
        newCertForm.Dispose();
        // Guards the final function again: after the override above it is ZertifikatsAntragFolge
        // only when the successor option stayed checked.
        if (programFunktion == ProgramFunction.ZertifikatsAntragFolge && FunktionenCore.KonfigurationGesamt.IstEntwicklerVersion)
        {
            string warning = "Mit einer Testversion kann kein Folgeantrag gestellt werden!";

            MessageBoxService.Show(gui.Hauptformular, MessageBoxIcon.Information, warning);
            return;
        }
        // Published globally for the duration of the request because CopyCertificateData reads
        // ProgrammArgumente.Programmfunktion; it is set back to Programm straight after the call.
        FunktionenCore.ProgrammArgumente.Programmfunktion = programFunktion;
        // Only successor and copy requests pass the active certificate as the source; a first
        // request passes null, so nothing is copied from an existing certificate.
        ZertifizierungsAntragStellen(gui, bezeichnungText, programFunktion == ProgramFunction.ZertifikatsAntragFolge || programFunktion == ProgramFunction.ZertifikatsAntragVonKopie ? FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat : null);
        FunktionenCore.ProgrammArgumente.Programmfunktion = ProgramFunction.Programm;
        // If rereading the configuration after the request fails, a warning is shown and the
        // application ends through the Beenden menu action.
        if (!FunktionenCore.LeseKonfiguration(out string err))
        {
            string msg = $"Die Konfiguration konnte nicht gelesen werden!{Environment.NewLine}{err}{Environment.NewLine}{Environment.NewLine}{FunktionenCore.GetSystemVerzeichnis.Variante.Name} wird jetzt beendet!";

            MessageBoxService.Show(MessageBoxIcon.Warning, msg);

            gui.MenueSteuerung(MenueSelection.Beenden);
        }
        // The list is refreshed only when a ZertifikatsListeForm is currently hosted in panelMain;
        // otherwise only a warning is logged.
        var certListForm = gui.Hauptformular.panelMain.Controls.OfType<ZertifikatsListeForm>().FirstOrDefault();
        if (certListForm is not null)
            certListForm.ReloadView(true);
        else
            Logger.LogWarning("Keine ZertifikatsListeForm im panelMain gefunden.");
    }

    /// <summary>
    /// Returns a SartartResult cast to int. KeineLizenz means a rejected licence, and Abbruch a
    /// failed copy or a blocked Id. Ok means silent filling succeeded, ZertifikatBeantragt an
    /// assistant result of OK or Ignore, and AntragAbgebrochen anything else. zertifikatsQuelle may
    /// be null.
    /// </summary>
    public int ZertifizierungsAntragStellen(DakotaGui gui, string bezeichnungDesZertifikats, Zertifikat? zertifikatsQuelle)
    {
        ArgumentNullException.ThrowIfNull(gui);

        Logger.LogInformation("ZertifizierungsAntragStellen: start");
        // A null designation becomes empty, so the Zertifikat initializer below never receives
        // null.
        bezeichnungDesZertifikats ??= string.Empty;
        var registrierung = new Registrierung(ServiceProvider, Helper, StammdatenServices);
        string err;
        // Only an unregistered installation contacts the Stammdaten server, and the connection is
        // marked as required before the call.
        if (!registrierung.IstRegistriert())
        {
            string registrierungsDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");

            StammdatenServices.StammdatenServerAnbindung.ServerAnbindungIstNotwendig = true;
            // On failure the error is logged, and shown only in dialog mode, but the request goes
            // on.
            if (!StammdatenServices.StammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(FunktionenCore.KonfigurationGesamt.KuServer, FunktionenCore.KonfigurationGesamt.Lizenznummer, 
                   FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich, registrierungsDatei, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, out StammdatenServerResponse? stammdatenServerResponse, out bool _, out err))
            {
                Logger.LogWarning("{Warning}", err);
                // In non-dialog runs the error reaches only the log.
                if (FunktionenCore.ProgrammArgumente.IsDialogModus)
                {
                    MessageBoxService.Show(err);
                }
            }
            else if (stammdatenServerResponse != null)
            {
                // The response is stored globally only when the call succeeded.
                FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
            }
            // Sits outside the success branch, so a response handed back together with a failure
            // still has its licence result checked.
            if (stammdatenServerResponse is not null)
            {
                // Invalid, locked or expired licences stop the request before any page is built;
                // every other result continues.
                switch (stammdatenServerResponse.LizenzPruefung)
                {
                    case LicenceValidationResult.LizenzUngueltig:
                    case LicenceValidationResult.LizenzGesperrt:
                    case LicenceValidationResult.LizenzAbgelaufen:
                        {
                            Logger.LogInformation("ZertifizierungsAntragStellen: Die Lizenz ist {LizenzPruefung}", stammdatenServerResponse.LizenzPruefung);
                            return (int)SartartResult.KeineLizenz;
                        }
                }
            }
        }
        // Builds the request from defaults: AG variants transmit over Http and all others over
        // Smtp. ZertifikatKopieGueltigBis carries the source's expiry date, or null when there is
        // no source.
        ZertifikatBeantragen certificateToRequest = new()
        {
            ErsatzverfahrenSmtpEinstellungen = new DakotaSmtp(ServiceProvider.GetRequiredService<ILogger<DakotaSmtp>>()),
            Zertifikat = new Zertifikat(ServiceProvider, FunktionenCore.GetSystemVerzeichnis, Helper, CryptServices, FunktionenCore.KonfigurationGesamt.DefaultWerte)
            {
                Bezeichnung = bezeichnungDesZertifikats,
                KontaktEmailAdresse = new EmailAdresse(),
                UebertragungsArt = FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? TransmissionType.Http : TransmissionType.Smtp,
                LizenzNummer = FunktionenCore.KonfigurationGesamt.Lizenznummer,
            },
            AntragsFormulare = new List<AntragsFormular>(),
            ZertifikatKopieGueltigBis = zertifikatsQuelle?.Antrag.ZertifikatGueltigBis,
        };
        // The encryption procedure always comes from the current crypt service; none of the Copy*
        // methods change it.
        certificateToRequest.Zertifikat.Antrag.VerschluesselungsVerfahren = CryptServices.CryptService.EncryptionType;
        // SMTP requests get settings created if missing and a single send attempt.
        // CopySmtpSettings later replaces ConnectionSendTries with the source's value when data is
        // copied.
        if (certificateToRequest.Zertifikat.UebertragungsArt == TransmissionType.Smtp)
        {
            if (certificateToRequest.Zertifikat.SmtpEinstellungen is null)
            {
                certificateToRequest.Zertifikat.SmtpEinstellungen = new DakotaSmtp(ServiceProvider.GetRequiredService<ILogger<DakotaSmtp>>());
            }
            certificateToRequest.Zertifikat.SmtpEinstellungen.Einstellungen.ConnectionSendTries = 1;
        }
        // Seeds the test address from the defaults; copying later keeps it unless it is blank.
        certificateToRequest.Zertifikat.TestEmailAdresse.Adresse = FunktionenCore.KonfigurationGesamt.DefaultWerte.TestEmailAdresse.Adresse;
        // A user data file takes precedence over zertifikatsQuelle. With neither, the request
        // keeps its defaults. A failed copy is logged and returns Abbruch.
        if (!string.IsNullOrWhiteSpace(FunktionenCore.ProgrammArgumente.AnwenderDatDatei))
        {
            certificateToRequest.DatenVonAnwenderDat = true;
            if (!CopyCertificateData(certificateToRequest, FunktionenCore.KonfigurationGesamt.AnwenderDaten.Zertifikat, out err))
            {
                Logger.LogWarning("{Warning}", err);
                return (int)SartartResult.Abbruch;
            }
        }
        else if (zertifikatsQuelle is not null)
        {
            certificateToRequest.DatenVonZertifikat = true;
            if (!CopyCertificateData(certificateToRequest, zertifikatsQuelle, out err))
            {
                Logger.LogWarning("{Warning}", err);
                return (int)SartartResult.Abbruch;
            }
        }
        Variante.Variante variante = FunktionenCore.GetSystemVerzeichnis.Variante;
        string zertifikatsId = certificateToRequest.Zertifikat.Antrag.Id;
        // Compares the request Id, which may have been copied from the source, with one fixed
        // literal per variant. A match ends with the test-version message and Abbruch; other
        // variants are never blocked.
        bool folgezertifikatNichtUnterstuetzt = (variante.VarianteTyp == DakotaVariante.LE
            && string.Equals(zertifikatsId, "123456789", StringComparison.OrdinalIgnoreCase))
            || (variante.VarianteTyp == DakotaVariante.AG
            && string.Equals(zertifikatsId, "12345678", StringComparison.OrdinalIgnoreCase));

        if (folgezertifikatNichtUnterstuetzt)
        {
            string msg = "Mit einer Testversion kann kein Folgeantrag gestellt werden!";

            Logger.LogWarning("{Warning}", msg);

            MessageBoxService.Show(MessageBoxIcon.Information, msg);

            return (int)SartartResult.Abbruch;
        }
        // Pages are added in RequestSection order because the silent fill loop uses each
        // RequestSection value as a list position. Reordering these Add calls would pair sections
        // with the wrong pages.
        certificateToRequest.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragIntroForm(MessageBoxService, FormularHelper, FunktionenCore.ProgrammArgumente.Variante), Index = RequestSection.Intro });
        // The shipping-type page is the LE form for every variant except AG.
        certificateToRequest.AntragsFormulare.Add(FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG ? new AntragsFormular { Formular = new VersandArtLeForm(FormularHelper, FunktionenCore.ProgrammArgumente.Variante), Index = RequestSection.VersandArtAuswaehlen } : new AntragsFormular { Formular = new VersandArtAgForm(FormularHelper, FunktionenCore.ProgrammArgumente.Variante), Index = RequestSection.VersandArtAuswaehlen });
        // Entries with a null Formular keep their slot in the list but are skipped by the fill
        // loop and by disposal.
        certificateToRequest.AntragsFormulare.Add(new AntragsFormular { Formular = null, Index = RequestSection.VersandArtKonfigurieren });
        certificateToRequest.AntragsFormulare.Add(new AntragsFormular { Formular = null, Index = RequestSection.ErsatzVerfahrenKonfigurieren });
        // Successor requests get no portal registration pages; their slots stay null.
        certificateToRequest.AntragsFormulare.Add(new AntragsFormular { Formular = certificateToRequest.IsFolgeAntrag ? null : new AntragRegistrierungPortal(MessageBoxService, FormularHelper, FunktionenCore.ProgrammArgumente.Variante), Index = RequestSection.RegistrierungPortal });
        certificateToRequest.AntragsFormulare.Add(new AntragsFormular { Formular = certificateToRequest.IsFolgeAntrag ? null : new AntragRegistrierungVorgang(FormularHelper, FunktionenCore.ProgrammArgumente.Variante), Index = RequestSection.RegistrierungVorgang });
        certificateToRequest.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragFirmaForm(MessageBoxService, FormularHelper, FunktionenCore.ProgrammArgumente.Variante), Index = RequestSection.Firma });
        certificateToRequest.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragAnsprechpartnerForm(FormularHelper, FunktionenCore.ProgrammArgumente.Variante), Index = RequestSection.AnsprechPartner });
        certificateToRequest.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragKennwortForm(FormularHelper, FunktionenCore.ProgrammArgumente.Variante), Index = RequestSection.Kennwort });
        certificateToRequest.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragZusammenFassungForm(FormularHelper, FunktionenCore.ProgrammArgumente.Variante), Index = RequestSection.ZusammenFassung });
        certificateToRequest.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragSchluesselForm(FormularHelper, FunktionenCore.ProgrammArgumente.Variante), Index = RequestSection.Schluessel });
        certificateToRequest.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragOstcSendenForm(FormularHelper, FunktionenCore.ProgrammArgumente.Variante), Index = RequestSection.OstcVersenden });
        certificateToRequest.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragVersandErfolgreichForm(MessageBoxService, FormularHelper, FunktionenCore.ProgrammArgumente.Variante), Index = RequestSection.VersandErfolgreich });
        certificateToRequest.AntragsFormulare.Add(new AntragsFormular { Formular = new DatenSicherungForm(ServiceProvider, Helper, AntragsDaten.SicherungsVerzeichnisTextChangedAntrag, FunktionenCore.ProgrammArgumente.Variante), Index = RequestSection.Sicherung });
        certificateToRequest.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragOstcBestaetigenForm(FormularHelper, FunktionenCore.ProgrammArgumente.Variante), Index = RequestSection.OstcBestaetigen });
        certificateToRequest.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragFertigForm(FormularHelper, FunktionenCore.ProgrammArgumente.Variante), Index = RequestSection.Fertig });

        Logger.LogInformation("Antragsart: {Antragsart}", (certificateToRequest.IsFolgeAntrag ? "Folgeantrag" : "Erstantrag"));
        // The assistant starts at the intro page; the silent loop below moves this index forward
        // as it goes.
        certificateToRequest.FormularIndex = RequestSection.Intro;
        AntragsDaten.AssistentFormular = new AssistentForm(AntragsDaten, MessageBoxService, FormularHelper, FunktionenCore.ProgrammArgumente.Variante, gui);

        // The request is handed over through AntragsDaten, the same object the assistant was built
        // with.
        AntragsDaten.ZertifikatBeantragen = certificateToRequest;
        // Silent mode runs only when the data came from a user data file that does not ask for
        // dialog mode. Each non-null page after Intro is filled and checked in order. The first
        // failed check switches the program arguments to dialog mode and stops the loop.
        if (certificateToRequest.DatenVonAnwenderDat && (!FunktionenCore.KonfigurationGesamt.AnwenderDaten.DialogModus))
        {
            AntragsDaten.DialogModus = false;
            // Starts one past Intro and runs to the last list position, advancing FormularIndex so
            // FuelleFormular and PruefeFormular act on the current page.
            for (RequestSection formularIndex = certificateToRequest.FormularIndex + 1; (int)formularIndex < certificateToRequest.AntragsFormulare.Count; formularIndex++)
            {
                // Null placeholders such as VersandArtKonfigurieren are skipped without moving
                // FormularIndex.
                if (certificateToRequest.AntragsFormulare[(int)formularIndex].Formular != null)
                {
                    certificateToRequest.FormularIndex = formularIndex;
                    AntragsDaten.FuelleFormular(gui);
                    if (!AntragsDaten.PruefeFormular(gui))
                    {
                        // Dialog mode is forced so the assistant shown below can take over, with
                        // the pages filled so far.
                        FunktionenCore.ProgrammArgumente.IsDialogModus = true;
                        FunktionenCore.ProgrammArgumente.IsExecuteModus = false;
                        FunktionenCore.ProgrammArgumente.IsOleModus = false;
                        break;
                    }
                }
            }
            // Silent success depends on the assistant result left by the filled pages; any other
            // result falls through to the interactive dialog.
            if (AntragsDaten.AssistentFormular.FormularErgebnis == DialogResult.OK)
            {
                Logger.LogInformation("ZertifizierungsAntragStellen: DatenVonAnwenderDat ok");
                return (int)SartartResult.Ok;
            }
        }
        // From here the assistant runs modally; its result is read before the form is closed and
        // disposed.
        AntragsDaten.DialogModus = true;
        AntragsDaten.AssistentFormular.ShowDialog();
        var result = AntragsDaten.AssistentFormular.FormularErgebnis;
        AntragsDaten.AssistentFormular.Close();
        AntragsDaten.AssistentFormular.Dispose();
        // Page forms are disposed separately after the assistant closes; null placeholders are
        // skipped.
        foreach (var item in certificateToRequest.AntragsFormulare.Where(antragsFormular => antragsFormular.Formular != null))
        {
            item.Formular?.Dispose();
        }
        // OK and Ignore both return ZertifikatBeantragt; Ignore is logged as SicherungEingelesen.
        if (result == DialogResult.OK)
        {
            Logger.LogInformation("ZertifizierungsAntragStellen: ZertifikatBeantragt");
            return (int)SartartResult.ZertifikatBeantragt;
        }
        // Cancel is only logged and then shares the cleanup below with every other result that is
        // neither OK nor Ignore.
        if (result == DialogResult.Cancel)
        {
            Logger.LogInformation("ZertifizierungsAntragStellen: Abbruch");
        }
        if (result == DialogResult.Ignore)
        {
            Logger.LogInformation("ZertifizierungsAntragStellen: SicherungEingelesen");
            return (int)SartartResult.ZertifikatBeantragt;
        }
        // The cleanup needs the request and its certificate to still be present after the
        // assistant has run.
        if (AntragsDaten.ZertifikatBeantragen is null)
            throw new InvalidOperationException("AntragsDaten.ZertifikatBeantragen ist null.");

        if (AntragsDaten.ZertifikatBeantragen.Zertifikat is null)
            throw new InvalidOperationException("AntragsDaten.ZertifikatBeantragen.Zertifikat ist null.");

        var zertifikatsVerzeichnis = AntragsDaten.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis;

        Logger.LogInformation("Überprüfung des Verzeichnisses: {Verzeichnis}, Existiert: {Existiert}",
            zertifikatsVerzeichnis, zertifikatsVerzeichnis is not null && Directory.Exists(zertifikatsVerzeichnis));

        // Removes the certificate and then its directory. Each failure is only logged, and
        // AntragAbgebrochen is returned either way.
        if (zertifikatsVerzeichnis is not null && Directory.Exists(zertifikatsVerzeichnis))
        {
            Zertifikate certificates = new(ServiceProvider, FunktionenCore.GetSystemVerzeichnis, Helper, CryptServices, FunktionenCore.KonfigurationGesamt.DefaultWerte);

            if (!certificates.LoescheZertifikat(zertifikatsVerzeichnis, out err))
            {
                Logger.LogWarning("{Warning}", err);
            }
            if (!Helper.DeleteDirectory(zertifikatsVerzeichnis, deleteFolderIfEmpty: true, out err))
            {
                Logger.LogWarning("{Warning}", err);
            }
            else
            {
                Logger.LogInformation("Das Zertifikatsverzeichnis \"{ZertifikatsVerzeichnis}\" wurde gelöscht", zertifikatsVerzeichnis);
            }
        }
        return (int)SartartResult.AntragAbgebrochen;
    }

    #endregion

    #region Private-Methods
    /// <summary>
    /// Fills each blank destination request field from the source, so values already present win.
    /// For example, an empty destination Ort and a source Ort "X" give "X", while a destination Ort
    /// "Y" stays "Y".
    /// </summary>
    private void CopyAntragsdaten(ZertifikatBeantragen dest, Zertifikat src)
    {
        if (dest.Zertifikat is null)
            throw new InvalidOperationException("dest.Zertifikat ist null.");
        var destAntraege = dest.Zertifikat.Antrag;
        // IdKopie is computed before Id is updated, but both use the same inputs and end up with
        // the same value.
        dest.IdKopie = GetFirstOrSecondValue(destAntraege.Id, src.Antrag.Id);
        destAntraege.Id = GetFirstOrSecondValue(destAntraege.Id, src.Antrag.Id);
        destAntraege.Institution = GetFirstOrSecondValue(destAntraege.Institution, src.Antrag.Institution);
        destAntraege.Strasse = GetFirstOrSecondValue(destAntraege.Strasse, src.Antrag.Strasse);
        destAntraege.HausNummer = GetFirstOrSecondValue(destAntraege.HausNummer, src.Antrag.HausNummer);
        destAntraege.Postleitzahl = GetFirstOrSecondValue(destAntraege.Postleitzahl, src.Antrag.Postleitzahl);
        destAntraege.Ort = GetFirstOrSecondValue(destAntraege.Ort, src.Antrag.Ort);
        destAntraege.Telefon.Nummer = GetFirstOrSecondValue(destAntraege.Telefon.Nummer, src.Antrag.Telefon.Nummer);
        destAntraege.AnsprechPartner = GetFirstOrSecondValue(destAntraege.AnsprechPartner, src.Antrag.AnsprechPartner);
        // A blank password is taken over only from a user data file; with a certificate source it
        // is set to empty.
        if (string.IsNullOrWhiteSpace(destAntraege.Kennwort.Unverschluesselt))
        {
            destAntraege.Kennwort.Unverschluesselt = dest.DatenVonAnwenderDat ? src.Antrag.Kennwort.Unverschluesselt : string.Empty;
        }
        // The order number is overwritten, not merged, when the source is the user data file.
        if (dest.DatenVonAnwenderDat)
        {
            destAntraege.AuftragsNummer = src.Antrag.AuftragsNummer;
        }
        destAntraege.VornameAnsprechPartner = GetFirstOrSecondValue(destAntraege.VornameAnsprechPartner, src.Antrag.VornameAnsprechPartner);
        destAntraege.NachnameAnsprechPartner = GetFirstOrSecondValue(destAntraege.NachnameAnsprechPartner, src.Antrag.NachnameAnsprechPartner);
        destAntraege.EmailAdresse.Adresse = GetFirstOrSecondValue(destAntraege.EmailAdresse.Adresse, src.Antrag.EmailAdresse.Adresse);
    }

    /// <summary>
    /// Copies request data, transmission, test address, directory output and security data from
    /// sourceCertificate into destCertificate. It returns false only for a null source when the
    /// function is ZertifikatsAntragVonKopie, after setting Environment.ExitCode to Abbruch. Any
    /// other null source succeeds without copying anything.
    /// </summary>
    private bool CopyCertificateData(ZertifikatBeantragen destCertificate, Zertifikat sourceCertificate, out string err)
    {
        Logger.LogInformation("CopyCertificateData: start");
        err = string.Empty;
        if (sourceCertificate is null)
        {
            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.ZertifikatsAntragVonKopie)
            {
                err = "Das Quellzertifikat wurde nicht angegeben!";

                Environment.ExitCode = (int)SartartResult.Abbruch;

                return false;
            }
            return true;
        }
        ProgArg.ProgArg programmArgumente = FunktionenCore.ProgrammArgumente;
        // False only for a successor request in Zertifikatsverwaltung that is not fed by a user
        // data file. For example, Zertifikatsverwaltung with ZertifikatsAntragFolge and no user
        // data gives false, so the request fields and Land are not copied and the security data
        // only fills blanks.
        var copyRequestData = destCertificate.DatenVonAnwenderDat || ((! (programmArgumente.Programmtyp == ProgramKind.Zertifikatsverwaltung)) || !(programmArgumente.Programmfunktion == ProgramFunction.ZertifikatsAntragFolge));
        if (copyRequestData)
        {
            // Kopiere Antragsdaten aus Quellzertifikat
            Logger.LogInformation("CopyCertificateData: CopyAntragsdaten von {ID} aus  Verzeichnis {ZertifikatsVerzeichnis}",
                sourceCertificate.Antrag.Id, sourceCertificate.ZertifikatsVerzeichnis);

            CopyAntragsdaten(destCertificate, sourceCertificate);
        }
        // Must run before CopyVerzeichnisAusgabeSettings, which checks the destination
        // transmission type set here.
        CopyTransmissionSettings(destCertificate, sourceCertificate);
        if (destCertificate.Zertifikat is null)
            throw new InvalidOperationException("destCertificate.Zertifikat ist null.");

        destCertificate.Zertifikat.TestEmailAdresse.Adresse = GetFirstOrSecondValue(destCertificate.Zertifikat.TestEmailAdresse.Adresse, sourceCertificate.TestEmailAdresse.Adresse);
        CopyVerzeichnisAusgabeSettings(destCertificate, sourceCertificate);
        CopySecurityData(destCertificate, sourceCertificate, copyRequestData);
        // Land is replaced outright when request data is copied, rather than only filled like the
        // other fields.
        destCertificate.Zertifikat.Antrag.Land = copyRequestData ? sourceCertificate.Antrag.Land : destCertificate.Zertifikat.Antrag.Land;
        return true;
    }

    /// <summary>
    /// With uebernehmeAntragsDaten the source question and answer replace the destination's;
    /// otherwise they only fill blank values.
    /// </summary>
    private void CopySecurityData(ZertifikatBeantragen dest, Zertifikat src, bool uebernehmeAntragsDaten)
    {
        if (dest.Zertifikat is null)
            throw new InvalidOperationException("dest.Zertifikat ist null.");

        Zertifikat destCertificate = dest.Zertifikat;

        if (uebernehmeAntragsDaten || string.IsNullOrWhiteSpace(destCertificate.Sicherheitsfrage.Unverschluesselt))
        {
            destCertificate.Sicherheitsfrage.Unverschluesselt = src.Sicherheitsfrage.Unverschluesselt;
        }
        if (uebernehmeAntragsDaten || string.IsNullOrWhiteSpace(destCertificate.Sicherheitsantwort.Unverschluesselt))
        {
            destCertificate.Sicherheitsantwort.Unverschluesselt = src.Sicherheitsantwort.Unverschluesselt;
        }
    }

    /// <summary>
    /// Logon type, OAuth, timeout, port, tries, SPA and encryption settings are copied outright.
    /// Server, EHLO domain, sender, user and password only fill blanks. It throws
    /// InvalidOperationException when the source has no SMTP settings.
    /// </summary>
    private void CopySmtpSettings(ZertifikatBeantragen dest, Zertifikat src)
    {
        if (src.SmtpEinstellungen is null)
            throw new InvalidOperationException("src.SmtpEinstellungen sind null.");

        if (src.SmtpEinstellungen.Einstellungen is null)
            throw new InvalidOperationException("src.SmtpEinstellungen.Einstellungen sind null.");

        if (dest.Zertifikat is null)
            throw new InvalidOperationException("dest.Zertifikat ist null.");

        Zertifikat destCertificate = dest.Zertifikat;
        // Creates the destination SMTP settings if they are missing and keeps the reference for
        // the assignments below.
        DakotaSmtp destSmtpTransmissionSettings = destCertificate.SmtpEinstellungen ??= new DakotaSmtp(ServiceProvider.GetRequiredService<ILogger<DakotaSmtp>>());
        SmtpEinstellungen srcSmtpTransmissionSettings = src.SmtpEinstellungen.Einstellungen;
        SmtpEinstellungen destSmtpSettings = destSmtpTransmissionSettings.Einstellungen;
        destSmtpSettings.LogonType = srcSmtpTransmissionSettings.LogonType;
        destSmtpSettings.Server = GetFirstOrSecondValue(destSmtpSettings.Server, srcSmtpTransmissionSettings.Server);
        destSmtpSettings.EhloDomain = GetFirstOrSecondValue(destSmtpSettings.EhloDomain, srcSmtpTransmissionSettings.EhloDomain);
        destSmtpSettings.SenderEmailAdress.Adresse = GetFirstOrSecondValue(destSmtpSettings.SenderEmailAdress.Adresse, srcSmtpTransmissionSettings.SenderEmailAdress.Adresse);
        destSmtpSettings.LogonData.User = GetFirstOrSecondValue(destSmtpSettings.LogonData.User, srcSmtpTransmissionSettings.LogonData.User);
        destSmtpSettings.LogonData.Password.Unverschluesselt = GetFirstOrSecondValue(destSmtpSettings.LogonData.Password.Unverschluesselt, srcSmtpTransmissionSettings.LogonData.Password.Unverschluesselt);
        // Rebuilt from the source on every call, with an empty string for any missing source
        // value.
        destSmtpSettings.OAuthOulook = new OAuthOutlookSettings(clientId: srcSmtpTransmissionSettings.OAuthOulook?.ClientId ?? string.Empty,
                                                                tenantId: srcSmtpTransmissionSettings.OAuthOulook?.TenantId ?? string.Empty,
                                                                redirectUri: srcSmtpTransmissionSettings.OAuthOulook?.RedirectUri ?? string.Empty,
                                                                scopes: srcSmtpTransmissionSettings.OAuthOulook?.Scopes ?? string.Empty);
        destSmtpSettings.Timeout = srcSmtpTransmissionSettings.Timeout;
        destSmtpSettings.Port = srcSmtpTransmissionSettings.Port;
        // This replaces the single send attempt set when the request was built.
        destSmtpSettings.ConnectionSendTries = srcSmtpTransmissionSettings.ConnectionSendTries;
        destSmtpSettings.SPARequired = srcSmtpTransmissionSettings.SPARequired;
        destSmtpSettings.EncryptedConnectionType = srcSmtpTransmissionSettings.EncryptedConnectionType;
    }

    /// <summary>
    /// Http sources leave the destination unchanged. Otherwise a user data file dictates the type
    /// and contact address. Without one, AG variants are forced to Http and others keep the source
    /// type, with the SMTP sender as contact. For example, a non-AG SMTP source gives Smtp, the
    /// contact becomes the sender address, and the SMTP settings are copied.
    /// </summary>
    private void CopyTransmissionSettings(ZertifikatBeantragen dest, Zertifikat src)
    {
        if (dest.Zertifikat is null)
            throw new InvalidOperationException("dest.Zertifikat ist null.");

        Zertifikat destCertificate = dest.Zertifikat;
        if (src.UebertragungsArt == TransmissionType.Http)
        {
            return;
        }

        if (dest.DatenVonAnwenderDat)
        {
            destCertificate.UebertragungsArt = src.UebertragungsArt;
            destCertificate.KontaktEmailAdresse.Adresse = src.KontaktEmailAdresse?.Adresse;
        }
        else
        {
            destCertificate.UebertragungsArt = FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? TransmissionType.Http : src.UebertragungsArt;
            if (src.SmtpEinstellungen is not null)
            {
                destCertificate.KontaktEmailAdresse.Adresse = src.SmtpEinstellungen.Einstellungen.SenderEmailAdress.Adresse;
            }
        }
        // Types other than Smtp and Http, such as VerzeichnisAusgabe, need nothing more here.
        switch (destCertificate.UebertragungsArt)
        {
            case TransmissionType.Smtp:
                CopySmtpSettings(dest, src);
                break;

            case TransmissionType.Http:
                // For Http the contact address is replaced by the source's contact address, even
                // after the sender address was set above.
                destCertificate.KontaktEmailAdresse ??= new EmailAdresse();
                destCertificate.KontaktEmailAdresse.Adresse = src.KontaktEmailAdresse?.Adresse;
                break;
        }
    }

    /// <summary>
    /// Acts only when the destination uses directory output and the source has such settings, and
    /// copies only the output directory.
    /// </summary>
    private void CopyVerzeichnisAusgabeSettings(ZertifikatBeantragen dest, Zertifikat src)
    {
        if (dest.Zertifikat is null)
            throw new InvalidOperationException("dest.Zertifikat ist null.");

        if (dest.Zertifikat.UebertragungsArt != TransmissionType.VerzeichnisAusgabe || src.VerzeichnisAusgabeEinstellungen is null)
        {
            return;
        }
        Zertifikat destCertificate = dest.Zertifikat;
        destCertificate.VerzeichnisAusgabeEinstellungen ??= new VerzeichnisAusgabe.VerzeichnisAusgabe();
        dest.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis = src.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
    }

    /// <summary>
    /// Returns first unless it is empty. Strings treat null and whitespace as empty and never
    /// return null, so (" ", null) gives "". Other types treat default as empty: (0, 5) gives 5 and
    /// (false, true) gives true, so a zero or false destination never wins over a non-default
    /// source.
    /// </summary>
    private T GetFirstOrSecondValue<T>(T first, T second)
    {
        if (typeof(T) == typeof(string))
        {
            string firstString = first as string ?? string.Empty;
            string secondString = second as string ?? string.Empty;
            return (T)(object)(string.IsNullOrWhiteSpace(firstString) ? secondString : firstString);
        }
        if (first != null && !EqualityComparer<T>.Default.Equals(first, default))
        {
            return first;
        }
        return second;
    }
    #endregion
}
#pragma warning restore CS8603
#pragma warning restore CS8604
#pragma warning restore CS8625
