/*
 * Runs a multi-step certificate request wizard over a list of step forms. FuelleFormular fills the
 * active step from the request data, and PruefeFormular validates that step's input, writes it
 * back and, at some steps, performs real work: creating the key, sending the request online,
 * writing a backup and confirming the request. Both methods switch on
 * ZertifikatBeantragen.FormularIndex, which is also the position in AntragsFormulare, so
 * AssistentFormular and ZertifikatBeantragen must be set before either is called. DialogModus is
 * shared by all steps: when it is off, no message boxes or cursor changes appear, and a step whose
 * check would ask the user fails instead. A successful send or confirmation saves the request to
 * the certificate directory and the global certificate list, then refreshes the registration and
 * master data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using C1.Win.Input;
using SOLRATIA.Crypt.Api;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.DakotaGui.Datentypen;
using SOLRATIA.dakota.DakotaGui.Enumeration;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Drucken;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.Ostc.Extra;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.VerzeichnisAusgabe;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using static SOLRATIA.dakota.Kommunikation.EmailAdresse;
using SOLRATIA.dakota.Kommunikation;
using CertificateStatus = SOLRATIA.dakota.Datentypen.Enumeration.CertificateStatus;
using Procedure = SOLRATIA.dakota.Ostc.Procedure;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SOLRATIA.dakota.DakotaGui.Views;

namespace SOLRATIA.dakota.DakotaGui
{
    /// <summary>
    /// Zugriff auf die Antragsdaten.
    /// </summary>
    public class AntragsDaten : IAntragsDaten
    {
        #region Private Felder

        /// <summary>
        /// Backing field for DialogModus. When false, checks return false where they would
        /// otherwise show a message or ask a question, and SetzeCursor and ZeigeFortschrittAn do
        /// nothing.
        /// </summary>
        private bool dialogModus;

        /// <summary>
        /// Raw flag behind WeiterEnabled. The public getter also requires a request and a form
        /// index inside the form list, so setting this to true alone does not enable the button.
        /// </summary>
        private bool weiterEnabled;

        /// <summary>
        /// Raw flag behind ZurueckEnabled. The getter also requires a request whose current section
        /// lies after Intro.
        /// </summary>
        private bool zurueckEnabled;

        /// <summary>
        /// Backing field for ZertifikatBeantragen. The setter gives each assigned request a new
        /// Guid, which later identifies its protocol entries.
        /// </summary>
        private ZertifikatBeantragen zertifikatBeantragen;

        #endregion

        #region Konstruktoren

    /// <summary>
    /// Initializes a new instance of the <see cref="AntragsDaten" /> class.
    /// </summary>
    /// <param name="serviceProvider">DI-ServiceProvider</param>
    /// <param name="helper">DI-Helper</param>
    /// <param name="konfigHelper">DI-KonfigHelper</param>
    /// <param name="stammdatenServices">DI-StammdatenServices</param>
    /// <param name="cryptServices">DI-CryptServices</param>
    /// <param name="ostc">DI-Ostc</param>
    /// <param name="druckService">DI-DruckService</param>
    /// <param name="versandArt">DI-VersandArt</param>
        public AntragsDaten(
            IServiceProvider serviceProvider,
            Helper.Helper helper,
            KonfigHelper konfigHelper,
            StammdatenServices stammdatenServices,
            CryptServices.CryptServices cryptServices,
            Ostc.Ostc ostc,
            DruckService druckService,
            VersandArt versandArt)
        {
            // Every dependency is checked before any is stored, so a null argument makes
            // construction fail before a single property is assigned.
            ArgumentNullException.ThrowIfNull(serviceProvider, nameof(serviceProvider));
            ArgumentNullException.ThrowIfNull(helper, nameof(helper));
            ArgumentNullException.ThrowIfNull(konfigHelper, nameof(konfigHelper));
            ArgumentNullException.ThrowIfNull(stammdatenServices, nameof(stammdatenServices));
            ArgumentNullException.ThrowIfNull(cryptServices, nameof(cryptServices));
            ArgumentNullException.ThrowIfNull(ostc, nameof(ostc));
            ArgumentNullException.ThrowIfNull(druckService, nameof(druckService));
            ArgumentNullException.ThrowIfNull(versandArt, nameof(versandArt));

            // These services are stored once and are exposed only through get-only private
            // properties, so they cannot change during the life of the instance.
            this.ServiceProvider = serviceProvider;
            this.Helper = helper;
            this.KonfigHelper = konfigHelper;
            this.StammdatenServices = stammdatenServices;
            this.CryptServices = cryptServices;
            this.Ostc = ostc;
            this.DruckService = druckService;
            this.VersandArt = versandArt;

            // Logger, message box service and form helper are taken from the provider instead of
            // the parameter list. GetRequiredService throws if one of them is not registered.
            this.Logger = this.ServiceProvider.GetRequiredService<ILogger<AntragsDaten>>();
            this.MessageBoxService = this.ServiceProvider.GetRequiredService<IMessageBoxService>();
            this.FormularHelper = this.ServiceProvider.GetRequiredService<FormularHelper>();

            // Both navigation flags start as true. Their getters still report false until a
            // request with a suitable FormularIndex is assigned.
            this.WeiterEnabled = true;
            this.ZurueckEnabled = true;
        }

        #endregion

        #region Public Properties

        /// <inheritdoc />
        public AssistentForm AssistentFormular { get; set; }

        /// <inheritdoc />
        public bool DialogModus
        {
            // Reading the mode is private to this class. Other code can only set it through the
            // interface.
            private get => this.dialogModus;

            set
            {
                // The flag is stored first, so it takes effect even when there are no forms to
                // update yet.
                this.dialogModus = value;

                // With no request or no form list, only the local flag changes. The Show* methods
                // copy the mode onto each form again when that form is displayed.
                if (this.ZertifikatBeantragen?.AntragsFormulare is null)
                {
                    return;
                }

                // Every step form of the current request gets the same mode, including forms that
                // are not shown right now.
                foreach (AntragsFormular item in this.ZertifikatBeantragen.AntragsFormulare)
                {
                    item.DialogModus = value;
                }
            }
        }

        /// <inheritdoc />
        public bool WeiterEnabled
        {
            // Example: with 5 forms and FormularIndex 4, the cast gives 4 < 5 and Weiter stays
            // enabled. At index 5 it becomes false. With no request the short-circuit returns
            // false before AntragsFormulare is read.
            get => this.weiterEnabled && this.ZertifikatBeantragen is not null
                                     && (int)this.ZertifikatBeantragen.FormularIndex
                                     < this.ZertifikatBeantragen.AntragsFormulare.Count;

            // Only the raw flag is stored. The effective value is always recomputed by the getter.
            set => this.weiterEnabled = value;
        }

        /// <inheritdoc />
        public ZertifikatBeantragen ZertifikatBeantragen
        {
            // Returns the same object that the setter stored, including the Guid it stamped.
            get => this.zertifikatBeantragen;

            set
            {
                // Assigning null is allowed and just clears the request. The methods below then
                // throw InvalidOperationException when called.
                this.zertifikatBeantragen = value;

                if (this.zertifikatBeantragen is not null)
                {
                    // A fresh Guid per assigned request object. Assigning the same object again
                    // replaces its Guid.
                    this.zertifikatBeantragen.Guid = this.Helper.GetGuid();
                }
            }
        }

        /// <inheritdoc />
        public bool ZurueckEnabled
        {
            // Back is possible only after the intro. The comparison relies on the enum order of
            // RequestSection, with Intro as the first wizard step.
            get => this.zurueckEnabled && this.ZertifikatBeantragen is not null
                                       && this.ZertifikatBeantragen.FormularIndex > RequestSection.Intro;

            // The setter is private. Only the constructor sets this flag.
            private set => this.zurueckEnabled = value;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Crypt services used for creating the key request, the encryption prefix and the backup
        /// import.
        /// </summary>
        private CryptServices.CryptServices CryptServices { get; }

        /// <summary>
        /// Print service used by the password step when the user asks to print the configuration.
        /// </summary>
        private DruckService DruckService { get; }

        /// <summary>
        /// Form helper used to trim text boxes, pick combo entries, check passwords and build
        /// dialogs.
        /// </summary>
        private FormularHelper FormularHelper { get; }

        private Helper.Helper Helper { get; }

        private KonfigHelper KonfigHelper { get; }

        /// <summary>
        /// Logger of this class. It records warnings for failed steps and information about the
        /// send progress.
        /// </summary>
        private ILogger<AntragsDaten> Logger { get; }

        /// <summary>
        /// All dialogs go through this service, so tests or non-dialog callers can replace the
        /// message boxes.
        /// </summary>
        private IMessageBoxService MessageBoxService { get; }

        /// <summary>
        /// Creates the request XML, validates applicant data and holds the order number and status
        /// returned by the last transfer.
        /// </summary>
        private Ostc.Ostc Ostc { get; }

        /// <summary>
        /// Used both to resolve services and as an argument for objects created on the fly.
        /// </summary>
        private IServiceProvider ServiceProvider { get; }

        private StammdatenServices StammdatenServices { get; }

        /// <summary>
        /// Fills, reads, checks and tests the forms for the transmission types HTTP, SMTP and
        /// output directory.
        /// </summary>
        private VersandArt VersandArt { get; }

        #endregion

        #region Public Methods

        /// <inheritdoc />
        public void FuelleFormular(DakotaGui gui)
        {
            // Both the wizard window and the request must exist, because the Show* methods and
            // ZeigeFortschrittAn read them without a second check.
            if (this.AssistentFormular is null)
            {
                throw new InvalidOperationException("AssistentFormular ist null.");
            }

            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            // The import-backup button is offered only on the intro step. ShowIntro makes it
            // visible and enabled again and wires its click handler.
            this.AssistentFormular.cmdSicherungImportieren.Visible = this.ZertifikatBeantragen.FormularIndex
                                                                     == RequestSection.Intro;

            // The progress icons are updated before the step is filled. Outside dialog mode this
            // call returns at once.
            this.ZeigeFortschrittAn();

            // Each section has one Show* method. It checks that the current form has the expected
            // type and otherwise returns without filling anything.
            switch (this.ZertifikatBeantragen.FormularIndex)
            {
                // The intro step also offers the backup import and may report prefilled data.
                case RequestSection.Intro:
                    this.ShowIntro(gui);
                    break;
                // The transmission type choice. The form class depends on the variant, and
                // ShowDeliverySelect handles both.
                case RequestSection.VersandArtAuswaehlen:
                    this.ShowDeliverySelect();
                    break;
                // Shows whichever configuration form PruefeVersandArt placed at position 2 for the
                // chosen transmission type.
                case RequestSection.VersandArtKonfigurieren:
                    this.ShowDeliveryConfiguration();
                    break;
                // The fallback configuration step appears only when an SMTP form was placed for
                // it, and ShowDeliveryReplacement skips any other form type.
                case RequestSection.ErsatzVerfahrenKonfigurieren:
                    this.ShowDeliveryReplacement();
                    break;
                case RequestSection.RegistrierungPortal:
                    this.ShowRegistrierungPortal();
                    break;
                case RequestSection.RegistrierungVorgang:
                    this.ShowRegistrierungVorgang();
                    break;
                case RequestSection.Firma:
                    this.ShowCompany();
                    break;
                case RequestSection.AnsprechPartner:
                    this.ShowContactPerson();
                    break;
                case RequestSection.Kennwort:
                    this.ShowPassword();
                    break;
                case RequestSection.ZusammenFassung:
                    this.ShowSummary();
                    break;
                // Only fills the key form's text. The key itself is created when this step is
                // validated.
                case RequestSection.Schluessel:
                    this.ShowGenPrivateKey();
                    break;
                // Only copies the dialog mode. Sending happens in PruefeFormular through
                // IsOstcShipped.
                case RequestSection.OstcVersenden:
                    this.ShowOstcShipping();
                    break;
                case RequestSection.VersandErfolgreich:
                    this.ShowShippingSuccess();
                    break;
                // Preloads the configured backup directory into the backup form.
                case RequestSection.Sicherung:
                    this.ShowBackup();
                    break;
                case RequestSection.OstcBestaetigen:
                    this.ShowOstcConfirmation();
                    break;
                case RequestSection.Fertig:
                    this.ShowFinished();
                    break;
                default:
                    // Any RequestSection value not listed above ends here, including values added
                    // to the enum later.
                    throw new InvalidDataException(
                        $"Der Formularindex {this.ZertifikatBeantragen.FormularIndex} hat einen ungültigen Wert.");
            }
        }

        /// <inheritdoc />
        public bool PruefeFormular(DakotaGui gui)
        {
            // Unlike FuelleFormular, this method does not require AssistentFormular. Some of the
            // branches below still use it, for example TesteVersandArt and ZeigeFortschrittAn in
            // dialog mode.
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            // Returning true lets the wizard move on, false keeps the user on the step. Cases that
            // call a check break out to the final return false when the check fails.
            switch (this.ZertifikatBeantragen.FormularIndex)
            {
                // These steps only show text, so there is no input to check.
                case RequestSection.Intro:
                case RequestSection.ZusammenFassung:
                case RequestSection.Fertig:
                    {
                        // only fortschritt anzeigen
                        this.ZeigeFortschrittAn();
                        return true;
                    }
                case RequestSection.VersandArtAuswaehlen:
                    {
                        // DatenGeaendert muss true gesetzt werden, damit der Anwender zurück auf dem Datenverzeichnis bleibt
                        this.ZertifikatBeantragen.DatenGeaendert = true;

                        // Reads the chosen radio button into UebertragungsArt and places the
                        // matching configuration form at position 2 of the list before the next
                        // step is shown.
                        this.PruefeVersandArt();
                        this.ZeigeFortschrittAn();
                        return true;
                    }
                // Checks the form and, if valid, runs a test transmission. Both must succeed to
                // move on.
                case RequestSection.VersandArtKonfigurieren:
                    {
                        if (this.VerifyDeliveryConfiguration())
                        {
                            return true;
                        }

                        break;
                    }

                // Checks the SMTP fallback settings and tests the fallback transmission.
                case RequestSection.ErsatzVerfahrenKonfigurieren:
                    {
                        if (this.VerifyDeliveryReplacement())
                        {
                            return true;
                        }

                        break;
                    }

                // The portal step only explains what to do in the browser, so it always passes.
                case RequestSection.RegistrierungPortal:
                    {
                        return true;
                    }

                // Checks and stores the Guid process number typed in from the portal.
                case RequestSection.RegistrierungVorgang:
                    {
                        if (this.VerifyVorgang())
                        {
                            return true;
                        }

                        break;
                    }
                // Stores the company data and checks Id, address and, for follow-up requests, the
                // invoice e-mail.
                case RequestSection.Firma:
                    {
                        if (this.VerifyCompany())
                        {
                            return true;
                        }

                        break;
                    }
                // Stores the contact person and may open the invoice address dialog for follow-up
                // requests.
                case RequestSection.AnsprechPartner:
                    {
                        if (this.VerifyContactPerson())
                        {
                            return true;
                        }

                        break;
                    }
                // Stores the password and security question and may start printing the
                // configuration.
                case RequestSection.Kennwort:
                    {
                        if (this.VerifyPassWord())
                        {
                            return true;
                        }

                        break;
                    }
                // Passing this step means actually creating the key pair and the certificate
                // request. A failure leaves the user on the step after the error has been
                // reported.
                case RequestSection.Schluessel:
                    {
                        if (this.IsPrivateKeyGenerated())
                        {
                            return true;
                        }

                        break;
                    }
                // Passing this step sends the request online, or through the alternative route,
                // and saves it.
                case RequestSection.OstcVersenden:
                    {
                        if (this.IsOstcShipped())
                        {
                            return true;
                        }

                        break;
                    }

                case RequestSection.VersandErfolgreich:
                    {
                        // only fortschritt anzeigen
                        return true;
                    }
                // Checks the backup directory and writes the backup file. Both must succeed.
                case RequestSection.Sicherung:
                    {
                        if (this.IsBackupComplete(gui))
                        {
                            return true;
                        }

                        break;
                    }
                // Sends the confirmation to the trust center after the status question has been
                // answered.
                case RequestSection.OstcBestaetigen:
                    {
                        if (this.IsOstcConfirmed(gui))
                        {
                            return true;
                        }

                        break;
                    }

                default:
                    throw new InvalidDataException(
                        $"Der Formularindex {this.ZertifikatBeantragen.FormularIndex} hat einen ungültigen Wert.");
            }

            // Reached only by the cases that break after a failed check.
            return false;
        }

        /// <inheritdoc />
        public void SicherungsVerzeichnisTextChangedAntrag(object sender, EventArgs e)
        {
            // Text-change handler for the backup directory box. Without a wizard window or a
            // request it throws, just like the fill and check methods.
            if (this.AssistentFormular is null)
            {
                throw new InvalidOperationException("AssistentFormular ist null.");
            }

            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            // The event can fire while another step is active. The type test then fails and the
            // button state is left alone.
            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not DatenSicherungForm datenSicherungForm)
            {
                return;
            }

            DatenSicherungForm form = datenSicherungForm;
            // Weiter is enabled exactly when the directory text is not empty according to the
            // IsEmpty extension.
            this.AssistentFormular.cmdWeiter.Enabled = !form.txtVerzeichnis.Text.IsEmpty();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Common exit for failures during key creation. It logs the reason, resets the cursor,
        /// shows the reason after a fixed lead sentence in dialog mode, and always returns false so
        /// callers can return its result directly.
        /// </summary>
        private bool BeendeErzeugeSchluesselMitFehler(
            Form form,
            string meldung)
        {
            // The message is passed as a structured log argument, not as the format string, so
            // braces inside it are not treated as placeholders.
            this.Logger.LogWarning("{Warning}", meldung);

            this.SetzeCursor(form, Cursors.Default);

            // Outside dialog mode the failure is only logged.
            if (this.DialogModus)
            {
                string info = "Die Zertifizierungsanfrage kann nicht erstellt werden! " + meldung;

                this.MessageBoxService.Show(form, MessageBoxIcon.Information, info);
            }

            return false;
        }

        /// <summary>
        /// Same as the method above, but it also removes the certificate directory that was created
        /// for this attempt, recursively.
        /// </summary>
        private bool BeendeErzeugeSchluesselMitFehlerUndLoescheVerzeichnis(
            Form form,
            string verzeichnis,
            string meldung)
        {
            bool result = this.BeendeErzeugeSchluesselMitFehler(form, meldung);

            // A failed delete is only logged. The result stays false either way.
            if (!this.Helper.DeleteDirectory(verzeichnis, true, out string err))
            {
                this.Logger.LogWarning("{Warning}", err);
            }

            return result;
        }

        /// <summary>
        /// Asks whether the request should go out through the output directory after the online
        /// transfer failed. The second button ("No") is the default, so pressing Enter declines.
        /// </summary>
        private bool BestaetigeAlternativVersand(Form parent)
        {
            string info =
                "Sie können die Zertifizierungsanfrage alternativ auch per Verzeichnisausgabe übertragen." + Environment.NewLine +
                "Führen Sie diese Alternative nur in Absprache mit Ihrem Softwarehaus aus!" + Environment.NewLine + Environment.NewLine +
                "Wollen Sie die Zertifizierungsanfrage per Verzeichnisausgabe übertragen?";

            DialogResult result = this.MessageBoxService.Show(
                parent,
                MessageBoxIcon.Question,
                info,
                MessageBoxButtons.YesNo,
                MessageBoxDefaultButton.Button2);

            // Only an explicit Yes switches to the alternative route. Closing the box counts as
            // No.
            return result == DialogResult.Yes;
        }

        /// <summary>
        /// Die Methode sendet den Zertifizierungsantrag per Http an das SOLRATIA-Trust-Center und fordert die Bestätigung des Antrags an.
        /// </summary>
        /// <param name="gui"> <see cref="DakotaGui" /> </param>
        /// <param name="owner">Parent-Fenster</param>
        /// <returns> <see langword="true" /> falls der Http-Versand geklappt hat </returns>
        private bool BestaetigeZertifizierungsAntrag(DakotaGui gui, IWin32Window owner)
        {
            // Both the request and its certificate must exist, because the request object, the
            // save and the protocol entries all use the certificate.
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Marks the start of the confirmation in the log.
            this.Logger.LogInformation("BestaetigeZertifizierungsAntrag");

            // A new request object is created for every confirmation. It receives only the
            // provider and the helper.
            OstcBestaetigeZertifizierungsAntrag ostcReq = new OstcBestaetigeZertifizierungsAntrag( this.ServiceProvider, this.Helper );

            // Kommunikation mit dem Trust-Center
            if (!ostcReq.SendeRequest(
                owner,
                this.ZertifikatBeantragen.Zertifikat,
                out string err))
            {
                // A failed transfer is written to the protocol with the request Guid and the error
                // text. Nothing is saved and the user stays on the step.
                this.ProtokolliereZertifizierungsAntrag(
                    DakotaConstant.ActionType.ZertifizierungsAntragBestaetigt,
                    this.ZertifikatBeantragen.Zertifikat,
                    this.ZertifikatBeantragen.Guid,
                    err,
                    false);

                return false;
            }

            // Abschließend die ini-Datei schreiben
            if (!this.ZertifizierungsAntragSpeichern(
                    owner,
                    this.ZertifikatBeantragen.Zertifikat,
                    out err))
            {
                // The trust center has confirmed, but saving the INI file or the configuration
                // failed.
                this.Logger.LogWarning("{Warning}", err);

                // The failure is logged under the same action type as a failed transfer, so both
                // cases appear as an unsuccessful confirmation in the protocol.
                this.ProtokolliereZertifizierungsAntrag(
                    DakotaConstant.ActionType.ZertifizierungsAntragBestaetigt,
                    this.ZertifikatBeantragen.Zertifikat,
                    this.ZertifikatBeantragen.Guid,
                    err,
                    false);

                // The confirmation date is reset, so the request data in memory no longer shows a
                // confirmation that could not be stored.
                this.ZertifikatBeantragen.Zertifikat.Antrag.AntragBestaetigtAm = null;

                return false;
            }

            // OK
            this.ProtokolliereZertifizierungsAntrag(
                DakotaConstant.ActionType.ZertifizierungsAntragBestaetigt,
                this.ZertifikatBeantragen.Zertifikat,
                this.ZertifikatBeantragen.Guid,
                string.Empty,
                true);

            // Sicherungsdatei erstellen
            if (!gui.SichereZertifikatsDaten(owner, this.DialogModus, this.ZertifikatBeantragen.Zertifikat))
            {
                // If the backup cannot be written, the step fails even though the confirmation
                // succeeded, and the registration refresh below is skipped.
                return false;
            }

            // Refreshes the registration and master data. Its failures are only logged and do not
            // change the result.
            this.RegistrierungAntragGestelltBestaetigt();

            return true;
        }

        /// <summary>
        /// Decides whether another certificate may be requested for the Id in the request. Without
        /// a global configuration or certificate list the answer is yes. An open request always
        /// blocks. A finished certificate needs confirmation for a new request. The number of
        /// finished certificates must stay below the configured maximum. Dialog texts are returned
        /// in info.
        /// </summary>
        private bool CanCertificateAdded(AntragFirmaForm antragFirmaForm, out string info)
        {
            info = string.Empty;
            // Reads the global configuration instead of an injected service, so the result depends
            // on what was loaded at program start.
            KonfigurationGesamt konfigG = FunktionenCore.FunktionenCore.KonfigurationGesamt;

            if (konfigG is null)
            {
                // Without a loaded configuration there is nothing to compare against, so the
                // request may go on.
                return true;
            }

            // The variant decides the Id label and the articles used in the messages.
            Variante.Variante variante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante;
            List<Zertifikat> zertifikatsListe = konfigG.Zertifikate?.ZertifikatsListe;

            // With no certificate list there are no conflicts, so the request may go on.
            if (zertifikatsListe is null)
            {
                return true;
            }

            // Checked only after the early returns above, so a missing request throws only when
            // there is a list to compare.
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Label of the Id field for the current variant, used in every message below.
            string idBezeichnung = variante.IdBezeichnung;

            // The AG variant uses feminine articles in front of its Id label and other variants
            // use neuter ones, so the three articles are chosen together here.
            string artikel = variante.VarianteTyp == DakotaVariante.AG ? "die" : "das";
            string artikelDiese = variante.VarianteTyp == DakotaVariante.AG ? "diese" : "dieses";
            string artikelJede = variante.VarianteTyp == DakotaVariante.AG ? "jede" : "jedes";

            // Upper limit of finished certificates per Id from the default values.
            int anzahlErlaubt = konfigG.DefaultWerte.MaximaleAnzahlZertifikate;

            // Counts certificates for the same Id that are not deleted and whose valid-until date
            // is still in the future. Certificates without such a date, like open requests, are
            // counted too.
            IEnumerable<Zertifikat> zerts = zertifikatsListe
                .Where(
                    z => string.Equals(this.ZertifikatBeantragen.Zertifikat.Antrag.Id, z.Antrag.Id, StringComparison.OrdinalIgnoreCase)
                        && !z.IstGeloescht && (z.Antrag.ZertifikatGueltigBis is null
                        || z.Antrag.ZertifikatGueltigBis > DateTime.Now));

            // Counts only finished certificates, for the limit check after the loop.
            int anzahlVorhanden = 0;

            foreach (Zertifikat zertifikat in zerts)
            {
                // Example: with a maximum of 2 and two finished certificates for the Id,
                // anzahlVorhanden reaches 2 and the limit check below refuses the request.
                if (zertifikat.Antrag.CertificateStatus == CertificateStatus.FertigKonfiguriert)
                {
                    anzahlVorhanden++;

                    // A follow-up request expects an existing certificate, so no question is
                    // asked. A new request needs the user's consent, and outside dialog mode it is
                    // refused.
                    if (!this.ZertifikatBeantragen.IsFolgeAntrag)
                    {
                        if (!this.DialogModus)
                        {
                            return false;
                        }

                        info =
                            $"Für {artikel} angegebene {idBezeichnung} ist bereits ein fertig konfiguriertes Zertifikat " +
                            $"vorhanden!{Environment.NewLine}{Environment.NewLine}Wollen Sie trotzdem ein neues Zertifikat beantragen?";

                        // Any answer other than Yes stops the request and puts the focus back into
                        // the Id box so it can be changed.
                        if (this.MessageBoxService.Show(antragFirmaForm, MessageBoxIcon.Question, info, MessageBoxButtons.YesNo)
                            != DialogResult.Yes)
                        {
                            antragFirmaForm.txtId.Select();
                            return false;
                        }
                    }
                }

                // A certificate whose response has not yet been read in blocks any further
                // request, new or follow-up, as soon as it is met in the loop.
                if (zertifikat.Antrag.CertificateStatus == CertificateStatus.ZertifizierungsAntwortNichtEingelesen)
                {
                    if (!this.DialogModus)
                    {
                        return false;
                    }

                    info =
                        $"Für {artikel} angegebene {idBezeichnung} ist bereits ein Zertifikat beantragt worden! " +
                        "Sie können erst ein weiteres Zertifikat beantragen, wenn Sie die Zertifizierungsantwort " +
                        "zu dem beantragten Zertifikat erfolgreich eingelesen haben!";

                    this.MessageBoxService.Show(antragFirmaForm, MessageBoxIcon.Information, info);

                    antragFirmaForm.txtId.Select();
                    return false;
                }
            }

            // Example: maximum 3 and two finished certificates gives 2 < 3, so the request is
            // allowed. With three it falls through to the refusal below.
            if (anzahlVorhanden < anzahlErlaubt)
            {
                return true;
            }

            // Outside dialog mode the limit is enforced without a message.
            if (!this.DialogModus)
            {
                return false;
            }

            // The helper receives the count together with the singular and plural verb forms, so
            // the sentence matches the number of certificates.
            info =
                $"Für {artikel} angegebene {idBezeichnung} {this.Helper.GetSingularPlural(anzahlVorhanden, "ist", "sind")} bereits " +
                $"{anzahlVorhanden} Zertifikat konfiguriert! " +
                $"Sie können kein weiteres Zertifikat beantragen, denn für {artikelJede} {idBezeichnung} dürfen nur {anzahlErlaubt} " +
                $"Zertifikate konfiguriert sein.{Environment.NewLine}{Environment.NewLine}" +
                $"Wenn Sie trotzdem ein Zertifikat für {artikelDiese} {idBezeichnung} beantragen möchten, müssen Sie ein Zertifikat entfernen!";

            // The limit refusal is informational only. The user has to remove a certificate
            // elsewhere before trying again.
            this.MessageBoxService.Show(antragFirmaForm, MessageBoxIcon.Information, info);
            antragFirmaForm.txtId.Select();
            return false;
        }

        /// <summary>
        /// Click handler that ShowIntro wires to the import button.
        /// </summary>
        private void CmdSicherungImportieren_Click(object sender, EventArgs e)
        {
            this.ImportiereSicherung();
        }

        /// <summary>
        /// Creates the key pair and the certificate request. It validates the applicant data,
        /// reserves a new numbered certificate directory, asks the crypt service for the request,
        /// stores it Base64-encoded together with its hash, and marks the certificate as waiting
        /// for the response. Most failures after the directory exists also delete it.
        /// </summary>
        private bool ErzeugeSchluessel(AntragSchluesselForm antragSchluesselForm)
        {
            // Start marker for key creation in the log.
            this.Logger.LogInformation("ErzeugeSchluessel");
            
            // Zeitzyklus-Cursor aktivieren
            this.SetzeCursor(antragSchluesselForm, Cursors.WaitCursor);

            // Applicant data is checked before anything is written to disk, so invalid data leaves
            // no directory behind.
            if (this.OstcAntragsdatenGueltig(out string err) == false)
            {
                return this.BeendeErzeugeSchluesselMitFehler(antragSchluesselForm, err);
            }

            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            // Clears the request string of an earlier attempt, so a failure below does not leave
            // old request data in the request.
            this.ZertifikatBeantragen.OstcRequestSchluessel = string.Empty;

            // Zertifikatsverzeichnis anlegen
            if (!this.GetZertifikatsVerzeichnis(out err))
            {
                // If no directory could be created or the file could not be copied, the step ends
                // with the error from that step.
                return this.BeendeErzeugeSchluesselMitFehler(antragSchluesselForm, err);
            }

            // GetZertifikatsVerzeichnis has already set the number, name and path on this
            // certificate.
            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Ansprechpartner prüfen
            if (string.IsNullOrWhiteSpace(this.ZertifikatBeantragen.Zertifikat.Antrag.AnsprechPartner))
            {
                this.Logger.LogWarning("{Warning}","Die Zertifizierungsanfrage kann nicht erstellt werden, da kein Ansprechpartner " +
                                    "angegeben ist!");

                // A missing contact person ends the step with the same text shown in the log and
                // in the dialog.
                return this.BeendeErzeugeSchluesselMitFehler(
                    antragSchluesselForm,
                    "Die Zertifizierungsanfrage kann nicht erstellt werden, da kein Ansprechpartner angegeben ist!");
            }

            // Local alias for the certificate, used by the crypt call and the rest of the method.
            Zertifikat zertifikat = this.ZertifikatBeantragen.Zertifikat;
            // The crypt call fills this through an out parameter. It is checked for null together
            // with the call result.
            CertificateRequest certificateRequest = default;

            // Für Crypt: Sig-ID + PIN + Key-ID
            if (!this.CryptServices.CryptService.CreateCertRequest(
                    zertifikat.ZertifikatsVerzeichnis,
                    zertifikat.Antrag.Id,
                    zertifikat.Antrag.Institution,
                    zertifikat.Antrag.AnsprechPartner,
                    SolratiaFunctions.SolratiaFunctions.GetSecureString(zertifikat.Antrag.Kennwort.Unverschluesselt),
                    out err,
                    out certificateRequest,
                    4096,
                    "RSAESPSS")
                || certificateRequest is null)
            {
                // A failed call, or a missing request object, removes the new directory with its
                // contents.
                return this.BeendeErzeugeSchluesselMitFehlerUndLoescheVerzeichnis(
                    antragSchluesselForm,
                    zertifikat.ZertifikatsVerzeichnis,
                    err);
            }

            // Encoding errors are caught and turned into err. Any non-empty err then aborts,
            // whether it came from the crypt call or from the encoding.
            try
            {
                this.ZertifikatBeantragen.OstcRequestSchluessel = Base64Helper.Encode(certificateRequest.CertRequest);
            }
            catch (Exception ex)
            {
                // The whole exception, including its stack trace, goes into the message.
                err = $"Das Kodieren der Zertifikatsanfrage ist nicht möglich! {ex}";
            }

            // Treats any text left in err as a failure.
            if (!err.IsEmpty())
            {
                return this.BeendeErzeugeSchluesselMitFehlerUndLoescheVerzeichnis(
                    antragSchluesselForm,
                    zertifikat.ZertifikatsVerzeichnis,
                    err);
            }

            // The hash delivered with the request is stored on the application. An empty hash
            // aborts and removes the directory.
            zertifikat.Antrag.HashCode = certificateRequest.Hash;

            if (zertifikat.Antrag.HashCode.IsEmpty())
            {
                this.Logger.LogWarning("{Warning}","Die Zertifizierungsanfrage kann nicht erstellt werden, da der Hashcode des öffentlichen " +
                                    "Schlüssels leer ist!");

                return this.BeendeErzeugeSchluesselMitFehlerUndLoescheVerzeichnis(
                    antragSchluesselForm,
                    zertifikat.ZertifikatsVerzeichnis,
                    "Die Zertifizierungsanfrage kann nicht erstellt werden, da der Hashcode des öffentlichen Schlüssels leer ist!");
            }

            // Der privaten Schlüssel ist nun erzeugt
            zertifikat.Antrag.CertificateStatus = CertificateStatus.ZertifizierungsAntwortNichtEingelesen;

            // Cursor auf den normalen Pfeil setzen
            this.SetzeCursor(antragSchluesselForm, Cursors.Default);

            // Reached only after the status was set to waiting for the response and the cursor was
            // reset.
            return true;
        }

        /// <summary>
        /// Fills the contact step. For a follow-up request the names are locked and the e-mail box
        /// is shown. For a new request only the names are editable and the e-mail box is hidden and
        /// cleared.
        /// </summary>
        private void FuelleAnsprechpartner(AntragAnsprechpartnerForm form)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // The label shows HTML. The star marks the required fields.
            string info =
                "<b>Kontaktperson erfassen</b><br><br>Geben Sie eine verantwortliche Kontaktperson für das Zertifikat an. " +
                "Die mit <font color='red'>*</font> gekennzeichneten Felder müssen erfasst werden.<br><br>";

            // The hint to enter the contact exactly as in the portal is shown for new requests and
            // for requests already sent through the alternative route.
            if (!this.ZertifikatBeantragen.IsFolgeAntrag || this.ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
            {
                info += "Beachten Sie, dass die angegebene Kontaktperson <b>wie im " + DakotaConstant.SolratiaRegistrierungsPortal +
                        "</b> angegeben werden muss!<br><br>";
            }

            // The ampersand is written as an HTML entity because the label text is HTML.
            info += "Achten Sie darauf, keine Sonderzeichen oder Umlaute (z.B. &amp;&, + ,ü ,ä etc.) zu verwenden!";

            // For a follow-up request the whole text is replaced, so the parts built above are
            // thrown away.
            if (this.ZertifikatBeantragen.IsFolgeAntrag)
            {
                info = "<b>Kontaktperson erfassen</b><br><br>Die Kontaktperson kann bei einem Folgeantrag nicht geändert werden." +
                       "<br><br>Wenn eine andere Kontaktperson den Antrag stellen soll, brechen Sie den aktuellen Vorgang ab und wählen Sie " +
                       "bitte die Antragsvariante \"Neues Zertifikat beantragen\".";
            }

            form.lblInfo.Text = info;

            // Input limits for first name, last name and e-mail address.
            form.txtVorname.MaxLength = 30;
            form.txtNachname.MaxLength = 100;
            form.txtEmailAdresse.MaxLength = 255;

            form.txtVorname.Text = this.ZertifikatBeantragen.Zertifikat.Antrag.VornameAnsprechPartner;
            form.txtNachname.Text = this.ZertifikatBeantragen.Zertifikat.Antrag.NachnameAnsprechPartner;

            // The e-mail field is visible only for follow-up requests.
            form.lblEmailAdresse.Visible = this.ZertifikatBeantragen.IsFolgeAntrag;
            form.txtEmailAdresse.Visible = this.ZertifikatBeantragen.IsFolgeAntrag;

            // The e-mail address falls back in order: the application's address, then the contact
            // address, then, for SMTP transmission only, the sender address of the SMTP settings.
            if (this.ZertifikatBeantragen.IsFolgeAntrag)
            {
                string email = this.ZertifikatBeantragen.Zertifikat.Antrag.EmailAdresse.Adresse;

                if (email.IsEmpty())
                {
                    email = this.ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse.Adresse;
                }

                if (string.IsNullOrWhiteSpace(email)
                    && this.ZertifikatBeantragen.Zertifikat.UebertragungsArt == TransmissionType.Smtp)
                {
                    // With SMTP as the transmission type, missing settings or a missing sender
                    // address throw instead of leaving the field empty.
                    if (this.ZertifikatBeantragen.Zertifikat.SmtpEinstellungen?.Einstellungen?.SenderEmailAdress is null)
                    {
                        this.Logger.LogError("SmtpEinstellungen oder SenderEmailAdress sind null, obwohl Übertragungsart Smtp ist.");
                        throw new ArgumentException(
                            "Die SMTP-Einstellungen oder die Sender-E-Mail-Adresse dürfen nicht null sein, wenn die Übertragungsart SMTP ist.");
                    }

                    email = this.ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.SenderEmailAdress.Adresse;
                }

                // Whatever was found, possibly empty, goes into the box.
                form.txtEmailAdresse.Text = email;
            }
            else
            {
                // New requests start with an empty e-mail field, which stays hidden.
                form.txtEmailAdresse.Text = string.Empty;
            }

            // Names can be edited only for a new request.
            bool namenEditierbar = !this.ZertifikatBeantragen.IsFolgeAntrag;

            form.txtVorname.Enabled = namenEditierbar;
            form.txtNachname.Enabled = namenEditierbar;
        }

        /// <summary>
        /// Fills the final page. The heading and text depend on whether the request went through
        /// the alternative route or was confirmed online with an order number.
        /// </summary>
        private void FuelleFertig(AntragFertigForm antragFertigForm)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            string titel;
            string info;

            // After the alternative route there is no order number, so the text does not mention
            // one.
            if (this.ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
            {
                titel = "Zertifizierungsanfrage übermittelt";
                info = "Sie haben Ihre Zertifizierungsanfrage erfolgreich per E-Mail an das " + DakotaConstant.SolratiaTrustCenter +
                       " übermittelt!";
            }
            else
            {
                titel = "Zertifizierungsantrag bestätigt";

                info = $"Sie haben Ihre Zertifizierungsanfrage mit der Auftragsnummer " +
                       $"\"{this.ZertifikatBeantragen.Zertifikat.Antrag.AuftragsNummer}\" erfolgreich " +
                       $"beim {DakotaConstant.SolratiaTrustCenter} bestätigt!";
            }

            // The backup path shown comes from the global configuration, the same one ShowBackup
            // preloads.
            antragFertigForm.lblInfo.Text =
                $"<b>{titel}</b><br><br>{info}<br><br>" +
                $"Ihre Zertifikatsdaten wurden unter " +
                $"\"{FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup}\" gesichert!<br><br>" +
                "Sie können den Konfigurationsassistenten nun durch Auswahl von <b>\"Beenden\"</b> schließen!";
        }

        /// <summary>
        /// Fills the company step. The Id length and the hint depend on the variant. Address, phone
        /// and invoice e-mail appear only for follow-up requests.
        /// </summary>
        private void FuelleFirma(AntragFirmaForm antragFirmaForm)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            Variante.Variante variante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante;
            // The address block is shown only for a follow-up request.
            bool visible = this.ZertifikatBeantragen.IsFolgeAntrag;
            Zertifikat zertifikat = this.ZertifikatBeantragen.Zertifikat;
            SOLRATIA.dakota.ZertifizierungsAntrag.ZertifizierungsAntrag zertifizierungsAntrag = zertifikat.Antrag;

            // A developer version uses a fixed test Id instead of the stored one.
            bool isDevelop = FunktionenCore.FunktionenCore.KonfigurationGesamt.IstEntwicklerVersion;

            // The label is HTML, with a red star for a required field.
            antragFirmaForm.lblId.Text = variante.IdBezeichnungMitHotkey + " <font color='red'>*</font>:";
            // The Id allows 8 characters for AG and 9 otherwise. These are the same lengths
            // GetTestNumber returns and VerifyId passes to IdNummer.
            antragFirmaForm.txtId.MaxLength = variante.VarianteTyp == DakotaVariante.AG ? 8 : 9;
            antragFirmaForm.lblIdHinweis.Visible = variante.VarianteTyp == DakotaVariante.AG;
            // The Id is locked in a developer version and for follow-up requests.
            antragFirmaForm.txtId.Enabled = this.GetIdEnabled();
            antragFirmaForm.txtInstitution.MaxLength = 80;
            antragFirmaForm.txtStrasse.MaxLength = 50;
            antragFirmaForm.txtHausNummer.MaxLength = 10;
            antragFirmaForm.txtLand.MaxLength = 3;
            antragFirmaForm.txtPLZ.MaxLength = 10;
            antragFirmaForm.txtOrt.MaxLength = 40;
            antragFirmaForm.txtTelefon.MaxLength = 25;
            antragFirmaForm.txtEmailRechnung.MaxLength = 255;

            // In a developer version the stored Id is replaced by the test number on display.
            // PruefeFirma then writes the shown value back.
            antragFirmaForm.txtId.Text = isDevelop ? this.GetTestNumber() : zertifizierungsAntrag.Id;
            antragFirmaForm.txtInstitution.Text = zertifizierungsAntrag.Institution;

            // Shows or hides each label together with its field. The postal code has no label of
            // its own because it shares lblLandPlz with the country field.
            foreach ((Control? Label, Control Control) item in new (Control?, Control)[]
                         {
                             (antragFirmaForm.lblStrasse, antragFirmaForm.txtStrasse),
                             (antragFirmaForm.lblHausNummer, antragFirmaForm.txtHausNummer),
                             (antragFirmaForm.lblLandPlz, antragFirmaForm.txtLand),
                             (null, antragFirmaForm.txtPLZ),
                             (antragFirmaForm.lblOrt, antragFirmaForm.txtOrt),
                             (antragFirmaForm.lblTelefon, antragFirmaForm.txtTelefon),
                             (antragFirmaForm.lblEmailRechnung, antragFirmaForm.txtEmailRechnung)
                         })
            {
                if (item.Label is not null)
                {
                    item.Label.Visible = visible;
                }

                item.Control.Visible = visible;
            }

            // The button for a separate invoice recipient is also offered only for follow-up
            // requests.
            antragFirmaForm.cmdRechnungsEmpfaenger.Visible = visible;

            // Hidden fields get empty text, so PruefeFirma writes empty strings into the
            // application for a new request.
            antragFirmaForm.txtStrasse.Text = visible ? zertifizierungsAntrag.Strasse : "";
            antragFirmaForm.txtHausNummer.Text = visible ? zertifizierungsAntrag.HausNummer : "";
            antragFirmaForm.txtLand.Text = visible ? zertifizierungsAntrag.Land : "";
            antragFirmaForm.txtPLZ.Text = visible ? zertifizierungsAntrag.Postleitzahl : "";
            antragFirmaForm.txtOrt.Text = visible ? zertifizierungsAntrag.Ort : "";
            antragFirmaForm.txtTelefon.Text = visible ? zertifizierungsAntrag.Telefon.Nummer : "";
            antragFirmaForm.txtEmailRechnung.Text = visible ? zertifikat.RechnungsAdresse.Email : "";

            // The form keeps a reference to the certificate, for example for the invoice recipient
            // dialog.
            antragFirmaForm.Zertifikat = zertifikat;
        }

        private void FuelleHttp(AntragHttpForm antragHttpForm)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Passes the contact e-mail and both fallback flags to the transmission service, which
            // fills the HTTP form.
            VersandArt.FuelleHttp(
                antragHttpForm,
                this.ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse,
                this.ZertifikatBeantragen.SendeImFehlerfallAlternativ,
                this.ZertifikatBeantragen.ErsatzverfahrenSmtp);
        }

        /// <summary>
        /// Fills the password step. The stored password is shown only for prefilled data or for a
        /// first certificate request, and the security question list is rebuilt each time.
        /// </summary>
        private void FuelleKennwort(AntragKennwortForm form)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            string variante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name;

            // The placeholder is replaced inside the label's own text. After the first visit it is
            // gone, so later visits leave the text unchanged.
            form.lblInfo.Text = form.lblInfo.Text.Replace("$VARIANTE$", variante);
            form.lblInfo2.Text = form.lblInfo2.Text.Replace("$VARIANTE$", variante);

            // Input limits for a custom question and for the answer. The answer limit of 20 is the
            // same maximum PruefeKennwort enforces.
            form.txtEigeneFrage.MaxLength = 128;
            form.txtAntwort.MaxLength = 20;

            // Wenn Daten von Anwender.dat oder NeuesZertifikat: Kennwort anzeigen, sonst liegt es bereits in der config.dat
            string kennwort = this.ZertifikatBeantragen.DatenVonAnwenderDat
                           || FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.ZertifikatAntragErster
                              ? this.ZertifikatBeantragen.Zertifikat.Antrag.Kennwort.Unverschluesselt
                              : string.Empty;

            // Password and confirmation get the same value, so prefilled data passes the match
            // check without retyping.
            form.txtKennwort.Text = kennwort;
            form.txtKennwortBestaetigen.Text = kennwort;

            // Clearing first keeps repeated visits from adding the questions again.
            form.cboSicherheitsfrage.Items.Clear();

            foreach (string item in DakotaConstant.Sicherheitsfragen)
            {
                form.cboSicherheitsfrage.Items.Add(item);
            }

            // The first question is preselected and replaced by the stored one if the helper finds
            // it in the list.
            form.cboSicherheitsfrage.SelectedIndex = 0;

            // Decrypted text of the stored question, possibly empty.
            string sicherheitsfrage = this.ZertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt;

            this.FormularHelper.SetSelectedIndex(form.cboSicherheitsfrage, sicherheitsfrage, false);

            // The last list entry means "own question". It is chosen when a stored question exists
            // that is that entry or matches none of the fixed questions.
            bool eigenefrage = (form.cboSicherheitsfrage.SelectedIndex == form.cboSicherheitsfrage.Items.Count - 1
                               || !string.Equals(form.cboSicherheitsfrage.SelectedItem as string, sicherheitsfrage, StringComparison.Ordinal))
                           && !sicherheitsfrage.IsEmpty();

            // The custom question box is shown only when a stored custom question exists.
            form.txtEigeneFrage.Visible = eigenefrage;

            if (eigenefrage)
            {
                // The stored question text goes into the combo box and the last entry, the custom
                // question, is selected.
                form.cboSicherheitsfrage.Text = sicherheitsfrage;
                form.cboSicherheitsfrage.SelectedIndex = form.cboSicherheitsfrage.Items.Count - 1;

                // Wenn Daten von Anwender.dat oder NeuesZertifikat: Sicherheitsfrage und Antwort anzeigen, sonst liegt das
                // bereits in der config.dat
                if (this.ZertifikatBeantragen.DatenVonAnwenderDat)
                {
                    form.txtEigeneFrage.Text = sicherheitsfrage;
                    form.txtAntwort.Text = this.ZertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt;
                }
            }
        }

        /// <summary>
        /// Fills the portal step with HTML text: a link to the registration portal, the steps to
        /// follow there, and the variant name.
        /// </summary>
        private void FuelleRegistrierungPortal(AntragRegistrierungPortal unterFormlar)
        {
            // Only display text is set here. This step has no input, and PruefeFormular always
            // passes it.
            unterFormlar.header.Text = "<b>Anmeldung am " + DakotaConstant.SolratiaRegistrierungsPortal + " über Ihren Internetbrowser</b>";
            unterFormlar.portalLink.Text =
                $"Klicken Sie auf den Link <a href={DakotaConstant.UrlRegistrierungsPortal}>{DakotaConstant.UrlRegistrierungsPortal}</a>, " +
                $"um das Registrierungsportal in Ihrem Internetbrowser zu öffnen.<br>" +
                $"Geben Sie zunächst im Registrierungsportal Ihre Antragsdaten ein.<br><br>" +
                $"Danach können Sie im Registrierungsportal die Schritte zur Identifizierung der Kontaktperson per Postident und die " +
                $"Authentifizierung des Antragstellers abschließen.<br><br>" +
                $"Nach Erhalt einer Guid-Vorgangsnummer können Sie die weiteren Schritte hier in {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} " +
                $"fortführen.<br><br>" +
                $"<b>Bitte beachten Sie: Nach der Übermittlung Ihres Zertifizierungsantrages in {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} " +
                $"müssen Sie sich erneut am Registrierungsportal anmelden, um die Registrierung fortzuführen und abzuschließen.</b><br><br>" +
                $"Wenn Sie die Beantragungsschritte in {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} und im Registrierungsportal erfolgreich " +
                $"abgeschlossen haben und Ihre Daten geprüft wurden, erfolgt die kostenpflichtige Zertifizierung.<br>" +
                $"Die Beantragung kann durch postalischen Versand von Antragsdokumenten und diversen Überprüfungen mehrere Werktage dauern.<br>" +
                $"Den Status Ihres Antrags können im Registrierungsportal und auf unserer Web-Seite " +
                $"<a href={DakotaConstant.UrlOnlineAntragsverfolgung}>Online Auftragsverfolgung</a> einsehen.";
        }

        private void FuelleRegistrierungVorgang(AntragRegistrierungVorgang antragRegistrierungVorgang)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Prompts for the Guid process number from the portal.
            antragRegistrierungVorgang.header.Text = "<b>Geben Sie die Guid-Vorgangsnummer aus dem " +
                                                     DakotaConstant.SolratiaRegistrierungsPortal + " an!</b>";

            antragRegistrierungVorgang.txtGuid.MaxLength = 40; // bei 36 gab es Probleme bezüglich der Antragsverfolgungsnummer im Registrierungsportal
            // Shows the stored number, so returning to this step keeps what was entered.
            antragRegistrierungVorgang.txtGuid.Text = this.ZertifikatBeantragen.Zertifikat.Antrag.VorgangsnummerGuid;
        }

        /// <summary>
        /// Fills the key step. The print note is added only when the request went through the
        /// alternative route.
        /// </summary>
        private void FuelleSchluessel(AntragSchluesselForm antragSchluesselForm)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            // The text is rebuilt from scratch, so repeated visits do not append the same
            // sentences twice.
            antragSchluesselForm.lblInfo.Text =
                "<b>Privaten Schlüssel erzeugen</b><br><br>" +
                $"{FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} erzeugt nun Ihren privaten Schlüssel und versendet die Zertifizierungsanfrage " +
                $"darauf über eine gesicherte Internetverbindung an das {DakotaConstant.SolratiaTrustCenter}.<br><br>";

            if (this.ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
            {
                antragSchluesselForm.lblInfo.Text +=
                    $"Beachten Sie, dass der Zertifizierungsantrag im Anschluss ausgedruckt wird. Kontrollieren Sie den Ausdruck!<br><br>";
            }

            // The closing sentence is always added last.
            antragSchluesselForm.lblInfo.Text += "Wählen Sie <b>\"Fertigstellen\", </b>um den privaten Schlüssel zu erzeugen.";
        }

        /// <summary>
        /// Fills an SMTP form, either for the main transmission or for the fallback. The
        /// transmission service gets both sets of settings.
        /// </summary>
        private void FuelleSmtp(AntragSmtpForm antragSmtpForm, bool ersatzVerfahren)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Filling any SMTP form, main or fallback, sets the SMTP fallback flag.
            this.ZertifikatBeantragen.ErsatzverfahrenSmtp = true;

            DakotaSmtp? einstellungenErsatzVerfahren = this.ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen;
            DakotaSmtp? einstellungenGesamt = this.ZertifikatBeantragen.Zertifikat.SmtpEinstellungen;

            // ersatzVerfahren tells the service which of the two settings objects the form edits.
            this.VersandArt.FuelleSmtp(antragSmtpForm, ersatzVerfahren, einstellungenGesamt, einstellungenErsatzVerfahren);
        }

        private void FuelleVersandAg(VersandArtAgForm versandArtAgForm)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // The radio buttons reflect the stored type. If it matches neither option, both stay
            // unchecked.
            versandArtAgForm.optKomServer.Checked = this.ZertifikatBeantragen.Zertifikat.UebertragungsArt == TransmissionType.Http;
            versandArtAgForm.optVerzeichnisAusgabe.Checked =
                this.ZertifikatBeantragen.Zertifikat.UebertragungsArt == TransmissionType.VerzeichnisAusgabe;
        }

        /// <summary>
        /// Fills the page shown after a successful send. The text differs between new requests,
        /// follow-up requests and the alternative route.
        /// </summary>
        private void FuelleVersandErfolgreich(AntragVersandErfolgreichForm form)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            string variante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name;
            string trustCenter = DakotaConstant.SolratiaTrustCenter;
            string regPortEbene = DakotaConstant.SolratiaRegistrierungsPortal;

            // Wenn der Antrag per Http versandt wurde: Antragsnummer anzeigen
            // Das bedeutet, der Anwender kann sowohl bei einem Neu- als auch beim Folgeantrag die Antragsnummer
            // für spätere Fragen an das Trustcenter verwenden.
            string auftragsNr = this.ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt
                ? " "
                : " unter der Auftragsnummer \"" + this.ZertifikatBeantragen.Zertifikat.Antrag.AuftragsNummer + "\" ";

            // Collects the HTML paragraphs in order.
            System.Text.StringBuilder info = new System.Text.StringBuilder();

            info.Append($"<b>Zertifizierungsantrag übermittelt</b><br><br>");
            info.Append($"{variante} hat die Zertifizierungsanfrage erfolgreich an das {trustCenter}{auftragsNr}übermittelt!<br><br>");

            // A follow-up request sent through the alternative route passes both this condition
            // and the next one, so both paragraphs are added.
            if (!this.ZertifikatBeantragen.IsFolgeAntrag || this.ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
            {
                info.Append(
                    $"<br>Sobald die Beantragung im {regPortEbene} abgeschlossen ist und die Antragsdaten im {trustCenter} erfasst wurden, ");
                info.Append("erhalten Sie eine E-Mail mit einer Zertifizierungsantwort zu Ihrem Zertifizierungsantrag.");
            }

            if (this.ZertifikatBeantragen.IsFolgeAntrag)
            {
                info.Append($"<br>Sie haben den Zertifizierungsantrag an das {trustCenter} über eine gesicherte Internetverbindung übertragen.");
                info.Append(
                    $"<br>Sobald die Beantragung im {regPortEbene} abgeschlossen ist, erhalten Sie eine E-Mail mit einer " +
                    $"Zertifizierungsantwort zu Ihrem Zertifizierungsantrag.");
            }

            // These closing paragraphs appear in every case.
            info.Append("<br>Das Erfassen Ihres Antrages kann je nach Aufkommen mehrere Tage in Anspruch nehmen.");
            info.Append(
                $"<br><br>Unter <a href={DakotaConstant.UrlOnlineAntragsverfolgung}>Online Auftragsverfolgung</a> können Sie jederzeit den " +
                $"Bearbeitungsstand Ihres Zertifizierungsantrags einsehen.");
            info.Append(
                $"<br><br>Die Zertifizierungsantwort mit Ihrem Zertifikat und die aktuellen Schlüssel der (Krankenkassen-) Annahmestellen " +
                $"können Sie beim {trustCenter} über {variante} abholen, sobald Ihr Zertifizierungsantrag bearbeitet wurde.");

            // All parts are joined into one HTML label text.
            form.lblInfo.Text = info.ToString();
        }

        /// <summary>
        /// Mirrors the stored transmission type onto the radio buttons of the LE variant. A type
        /// matching neither option leaves both unchecked.
        /// </summary>
        private void FuelleVersandLe(VersandArtLeForm versandArtLeForm)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // SMTP and output directory are the two choices on this form.
            versandArtLeForm.optSmtp.Checked = this.ZertifikatBeantragen.Zertifikat.UebertragungsArt == TransmissionType.Smtp;
            versandArtLeForm.optVerzeichnisAusgabe.Checked =
                this.ZertifikatBeantragen.Zertifikat.UebertragungsArt == TransmissionType.VerzeichnisAusgabe;
        }

        /// <summary>
        /// Fills the output directory form. Missing settings objects are created first, so the text
        /// box always has a source.
        /// </summary>
        private void FuelleVerzeichnisAusgabe(AntragVerzeichnisAusgabeForm form)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            Zertifikat zertifikat = this.ZertifikatBeantragen.Zertifikat;

            // Creates the settings and their inner Einstellungen object on demand. These objects
            // stay on the certificate after the step.
            zertifikat.VerzeichnisAusgabeEinstellungen ??= new();
            zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen ??= new();

            bool isAgVariante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG;

            // The AG-specific hint is shown only for AG.
            form.lblHinweisAg.Visible = isAgVariante;

            if (!isAgVariante)
            {
                // For other variants the general hint moves up into the place of the hidden AG
                // hint.
                form.lblHinweis.Top = form.lblHinweisAg.Top;
            }

            // Shows the stored output directory, or whatever the new settings object starts with.
            form.txtVerzeichnis.Text = zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
        }

        /// <summary>
        /// Builds the HTML summary table from the application. New requests show the Guid process
        /// number, and follow-up requests also show address, phone and invoice data.
        /// </summary>
        private void FuelleZusammenFassung(AntragZusammenFassungForm antragZusammenFassungForm)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Collects the summary HTML step by step.
            System.Text.StringBuilder info = new System.Text.StringBuilder();

            SOLRATIA.dakota.ZertifizierungsAntrag.ZertifizierungsAntrag zertifizierungsAntrag = this.ZertifikatBeantragen.Zertifikat.Antrag;
            Ostc.Extra.Rechnungsadresse rechnungsadresse = this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse;

            string variante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name;
            string idBezeichnung = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung;

            info.Append("<b>Angaben kontrollieren!</b><br><br>");
            info.Append(
                $"{variante} hat nun alle erforderlichen Informationen, um einen Zertifizierungsantrag erstellen zu können.<br><br>");
            info.Append("Kontrollieren Sie noch einmal die nachfolgenden Angaben auf Richtigkeit:<br>");

            info.Append("<table>");

            // A new request without a Guid process number throws instead of showing an incomplete
            // summary. The number is normally stored by PruefeVorgang.
            if (this.ZertifikatBeantragen.IsFolgeAntrag is false)
            {
                if (String.IsNullOrWhiteSpace(zertifizierungsAntrag.VorgangsnummerGuid))
                {
                    throw new InvalidOperationException("Die Guid-Vorgangsnummer ist leer oder null.");
                }

                info.Append(this.GetLabelAndText("Guid-Vorgangsnummer", zertifizierungsAntrag.VorgangsnummerGuid));
            }

            // Id, institution and contact person are shown for every request type.
            info.Append(this.GetLabelAndText(idBezeichnung, zertifizierungsAntrag.Id));
            info.Append(this.GetLabelAndText("Institution (Firma)", zertifizierungsAntrag.Institution));
            info.Append(this.GetLabelAndText("Kontaktperson", zertifizierungsAntrag.VornameAnsprechPartner + " "
                                                              + zertifizierungsAntrag.NachnameAnsprechPartner));

            // Address rows appear only for follow-up requests, matching the fields FuelleFirma
            // shows.
            if (this.ZertifikatBeantragen.IsFolgeAntrag)
            {
                info.Append(this.GetLabelAndText("Straße", zertifizierungsAntrag.Strasse + " " + zertifizierungsAntrag.HausNummer));
                info.Append(this.GetLabelAndText("Ort",
                    $"{zertifizierungsAntrag.Land}-{zertifizierungsAntrag.Postleitzahl} {zertifizierungsAntrag.Ort}"));
                info.Append(this.GetLabelAndText("Telefon", zertifizierungsAntrag.Telefon.Nummer));

                // Adds a nested table only when a separate invoice address is filled in.
                info.Append(this.GetAbweichendeRechnungsadresse(rechnungsadresse));
                // A missing invoice e-mail is shown as the word "unbekannt".
                info.Append(this.GetLabelAndText("Rechnung per E-Mail an", rechnungsadresse.Email ?? "unbekannt"));
            }

            info.Append("</table>");

            info.Append(
                "<br><br>Wählen Sie jetzt <b>\"Weiter\"</b> aus, um Ihren privaten Schlüssel zu erzeugen!");

            // The finished HTML replaces the label text completely on every visit.
            antragZusammenFassungForm.lblInfo.Text = info.ToString();
        }

        /// <summary>
        /// Converts the HTML request file into the PDF file. Errors from the PDF service reach the
        /// caller as exceptions.
        /// </summary>
        private void GenPdfFile(string certRequestHtmlFile, string certRequestPdfFile)
        {
            PdfService pdfService = new PdfService();
            pdfService.GenPdfFile(certRequestHtmlFile, certRequestPdfFile);
        }

        /// <summary>
        /// Builds the HTML rows for a separate invoice address, or returns an empty string when the
        /// address is empty. Blank parts produce no row.
        /// </summary>
        private string GetAbweichendeRechnungsadresse(Ostc.Extra.Rechnungsadresse rechnungsAdresse)
        {
            if (rechnungsAdresse.IsEmpty())
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();

            // Skips blank content, so a name made of two empty parts adds no row.
            void AppendRow(string content)
            {
                if (!string.IsNullOrWhiteSpace(content))
                {
                    sb.AppendLine($"<tr><td><ul>{content}</ul></td></tr>");
                }
            }

            // The heading row is always added once the address is not empty.
            sb.AppendLine("<tr><td><ul><li><b>Abweichende Rechnungsadresse</b></li></ul></td><td></td></tr>");

            sb.AppendLine("<tr><td colspan=\"2\">");
            sb.AppendLine("<table>");

            // Zusammengesetzte Felder mit der neuen Hilfsmethode
            AppendRow($"{rechnungsAdresse.Vorname} {rechnungsAdresse.Nachname}".Trim());

            // Only a null company is skipped here. An empty company is dropped inside AppendRow.
            if (rechnungsAdresse.Firma is not null)
            {
                AppendRow(rechnungsAdresse.Firma);
            }

            AppendRow($"{rechnungsAdresse.Strasse} {rechnungsAdresse.Hausnummer}".Trim());

            // Postfach-Feld
            if (!string.IsNullOrWhiteSpace(rechnungsAdresse.Postfach))
            {
                AppendRow($"Postfach {rechnungsAdresse.Postfach}");
            }

            // PLZ und Ort in einer Zeile
            if (!string.IsNullOrWhiteSpace(rechnungsAdresse.Postleitzahl)
                || !string.IsNullOrWhiteSpace(rechnungsAdresse.Ort))
            {
                // Example: country "D", postal code "12345" and town "X" give "D-12345 X". Without
                // a country the result is "12345 X".
                string plzOrt = string.Empty;

                if (!string.IsNullOrWhiteSpace(rechnungsAdresse.Laenderkennzeichen))
                {
                    plzOrt += rechnungsAdresse.Laenderkennzeichen + "-";
                }

                plzOrt += $"{rechnungsAdresse.Postleitzahl} {rechnungsAdresse.Ort}".Trim();
                AppendRow(plzOrt);
            }

            sb.AppendLine("</table>");
            sb.AppendLine("</td></tr>");

            // The nested table and its cell are closed before returning.
            return sb.ToString();
        }

        /// <summary>
        /// Builds the payload for a new request from the application. It is used by
        /// GetOstcAntragsDaten when the request is not a follow-up.
        /// </summary>
        private Erstantrag GetErstAntrag()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // The nested initializer "Antrag = { ... }" sets properties on the Antrag object that
            // the Erstantrag constructor already created. It does not create a new one.
            Erstantrag erstantrag = new()
                                    {
                                        Antrag =
                                        {
                                            Antragsteller = new Antragsteller
                                                            {
                                                              Id = this.ZertifikatBeantragen.Zertifikat.Antrag.Id,
                                                              Firma = this.ZertifikatBeantragen.Zertifikat.Antrag.Institution,
                                                              Vorname = this.GetValueOrNull(this.ZertifikatBeantragen.Zertifikat.Antrag.VornameAnsprechPartner),
                                                              Nachname = this.ZertifikatBeantragen.Zertifikat.Antrag.NachnameAnsprechPartner
                                                            },
                                            Antragsinfo = new Antragsinfo
                                                          {
                                                              VorgangsnummerGuid = this.ZertifikatBeantragen.IsFolgeAntrag
                                                                                       ? null
                                                                                       : this.ZertifikatBeantragen.Zertifikat.Antrag.VorgangsnummerGuid,
                                                              Dakota_Lizenz = this.ZertifikatBeantragen.Zertifikat.LizenzNummer,
                                                              Datum =
                                                                  $"{this.ZertifikatBeantragen.Zertifikat.Antrag.AntragGestelltAm:dd.MM.yyyy}",
                                                              Uhrzeit =
                                                                  $"{this.ZertifikatBeantragen.Zertifikat.Antrag.AntragGestelltAm:HH:mm:ss}",
                                                              RequestSchluessel = this.ZertifikatBeantragen.OstcRequestSchluessel
                                                          }
                                        }
                                    };

            // Date and time come from AntragGestelltAm, which VersendeAntragAnOstc sets just
            // before this is called.
            return erstantrag;
        }

        /// <summary>
        /// Builds the payload for a follow-up request. Unlike a new request it includes the
        /// address, phone, e-mail and a copy of the invoice address.
        /// </summary>
        private Folgeantrag GetFolgeantrag()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Blank optional values are sent as null through GetValueOrNull. Required values such
            // as postal code and town are passed unchanged.
            Folgeantrag folgeantrag = new()
                                      {
                                          Antrag =
                                          {
                                              Antragsteller = new Antragsteller
                                                              {
                                                                  Id = this.ZertifikatBeantragen.Zertifikat.Antrag.Id,
                                                                  Firma = this.ZertifikatBeantragen.Zertifikat.Antrag.Institution,
                                                                  Vorname = this.GetValueOrNull(this.ZertifikatBeantragen.Zertifikat.Antrag.VornameAnsprechPartner),
                                                                  Nachname = this.ZertifikatBeantragen.Zertifikat.Antrag.NachnameAnsprechPartner,
                                                                  Laenderkennzeichen =
                                                                      this.GetValueOrNull(this.ZertifikatBeantragen.Zertifikat.Antrag.Land),
                                                                  Postleitzahl = this.ZertifikatBeantragen.Zertifikat.Antrag.Postleitzahl,
                                                                  Ort = this.ZertifikatBeantragen.Zertifikat.Antrag.Ort,
                                                                  Strasse = this.ZertifikatBeantragen.Zertifikat.Antrag.Strasse,
                                                                  Hausnummer = this.GetValueOrNull(this.ZertifikatBeantragen.Zertifikat.Antrag.HausNummer),
                                                                  Telefon = this.ZertifikatBeantragen.Zertifikat.Antrag.Telefon.Nummer,
                                                                  Email = this.ZertifikatBeantragen.Zertifikat.Antrag.EmailAdresse.Adresse
                                                              },
                                              Antragsinfo = new Antragsinfo
                                                            {
                                                                VorgangsnummerGuid = this.ZertifikatBeantragen.IsFolgeAntrag
                                                                    ? null
                                                                    : this.ZertifikatBeantragen.Zertifikat.Antrag.VorgangsnummerGuid,
                                                                Dakota_Lizenz = this.ZertifikatBeantragen.Zertifikat.LizenzNummer,
                                                                Datum =
                                                                    $"{this.ZertifikatBeantragen.Zertifikat.Antrag.AntragGestelltAm:dd.MM.yyyy}",
                                                                Uhrzeit =
                                                                    $"{this.ZertifikatBeantragen.Zertifikat.Antrag.AntragGestelltAm:HH:mm:ss}",
                                                                RequestSchluessel = this.ZertifikatBeantragen.OstcRequestSchluessel
                                                            }
                                          }
                                      };

            // The invoice address is a new object. Every blank field becomes null, except the
            // e-mail, which falls back to an empty string.
            folgeantrag.Antrag.Rechnungsadresse = new Ostc.Extra.Rechnungsadresse
                                                  {
                                                      Vorname = this.GetValueOrNull(this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Vorname),
                                                      Nachname = this.GetValueOrNull(this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Nachname),
                                                      Firma = this.GetValueOrNull(this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Firma),
                                                      Strasse = this.GetValueOrNull(this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Strasse),
                                                      Hausnummer =
                                                          this.GetValueOrNull(this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Hausnummer),
                                                      Postfach = this.GetValueOrNull(this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Postfach),
                                                      Laenderkennzeichen =
                                                          this.GetValueOrNull(this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Laenderkennzeichen),
                                                      Postleitzahl =
                                                          this.GetValueOrNull(this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Postleitzahl),
                                                      Ort = this.GetValueOrNull(this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Ort),
                                                      Email = this.GetValueOrNull(this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Email) ??
                                                              String.Empty
                                                  };

            // Returned as a new object on each call, with no reference back to the request data.
            return folgeantrag;
        }

        /// <summary>
        /// The Id is locked in a developer version, where the test number is used, and for
        /// follow-up requests. It is editable only for a new request.
        /// </summary>
        private bool GetIdEnabled()
        {
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.IstEntwicklerVersion)
            {
                return false;
            }

            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.IsFolgeAntrag)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds one summary table row with the label in bold inside a bullet and the value in the
        /// second cell. The text is inserted as it is.
        /// </summary>
        private string GetLabelAndText(string label, string txt)
        {
            return $"<tr><td><ul><li><b>{label}:</b></li></ul></td><td>{txt}</td></tr>";
        }

        /// <summary>
        /// Returns object because the new-request and follow-up payloads are different types.
        /// Ostc.AntragErzeugen receives the value as object.
        /// </summary>
        private object GetOstcAntragsDaten(ZertifikatBeantragen zertifikatBeantragen)
        {
            if (!zertifikatBeantragen.IsFolgeAntrag)
            {
                return this.GetErstAntrag();
            }

            return this.GetFolgeantrag();
        }

        /// <summary>
        /// Transport data for the request: the applicant as sender, the trust center Id from the
        /// configuration as receiver, and product data from the global configuration.
        /// </summary>
        private TransportDaten GetOstcTransportDaten()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            return new TransportDaten()
                   {
                       Sender = new Sender
                                {
                                    Id = this.ZertifikatBeantragen.Zertifikat.Antrag.Id,
                                    Name = this.ZertifikatBeantragen.Zertifikat.Antrag.Institution
                                },
                       Receiver =
                           new Receiver
                           {
                               Id = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.TrustCenterId
                           },
                       Application =
                           new Ostc.Extra.Application
                           {
                               Product = FunktionenCore.FunktionenCore.KonfigurationGesamt.DakotaApplication.Product,
                               Manufacturer = FunktionenCore.FunktionenCore.KonfigurationGesamt.DakotaApplication.Manufacturer,
                               RegistrationId = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.RegistrationId
                           }
                   };
        }

        /// <summary>
        /// Creates the transfer dialog for sending a request. URL, port, SSL, registration and
        /// credentials come from the global configuration, and the file paths come from
        /// TryCreateRequestAndResponseDateien.
        /// </summary>
        private OstcVersandForm GetOstcVersandForm(string xmlRequestDatei, string xmlResponseDatei)
        {
            return new OstcVersandForm(
                this.ServiceProvider,
                this.Helper,
                FunktionenCore.FunktionenCore.ProgrammArgumente.Variante,
                this.MessageBoxService,
                this.FormularHelper,
                this.Ostc)
            {
                Text = "Zertifizierungsanfrage übertragen",
                OstcFunction = OstcFunction.AntragSenden,
                Url = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.UrlAntragSenden,
                Port = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.PortAntragSenden,
                Ssl = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.SslAntragSenden,
                RegistrationId = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.RegistrationId,
                Benutzername = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.Benutzername,
                Kennwort = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.Kennwort,
                RequestDatei = xmlRequestDatei,
                ResponseDatei = xmlResponseDatei
            };
        }

        /// <summary>
        /// Fixed test Id used in developer versions. Its length of 8 or 9 matches the MaxLength set
        /// in FuelleFirma.
        /// </summary>
        private string GetTestNumber()
        {
            if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
            {
                return "12345678";
            }

            return "123456789";
        }

        /// <summary>
        /// Example: "  " and "" become null, and "Anna" stays "Anna". The value is not trimmed.
        /// </summary>
        private string? GetValueOrNull(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Only follow-up requests get encryption parameters. New requests get null, which
        /// VersendeAntragAnOstc passes on to the request builder.
        /// </summary>
        private VerschluesselungsParameter? GetVerschluesselungsParameter()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            VerschluesselungsParameter? verschluesselungsParameter = null;

            // Der komplette FolgeAntrag muss verschlüsselt versandt werden!
            if (this.ZertifikatBeantragen.IsFolgeAntrag)
            {
                // A follow-up request needs the active certificate, because its Id, password and
                // directory are used for the encryption.
                if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat is null)
                {
                    throw new ArgumentException(
                        "Es ist kein aktives Zertifikat konfiguriert, obwohl es für die Verschlüsselung benötigt wird.");
                }

                // The parameters combine the active certificate's Id, the trust center Id, the
                // decrypted password, a protocol object for the decrypted output directory, the
                // variant's method prefix and the active certificate's directory.
                verschluesselungsParameter = new VerschluesselungsParameter(
                    FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
                    FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.TrustCenterId,
                    new VerschlWort
                    {
                        Unverschluesselt = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Kennwort.Unverschluesselt
                    },
                    new CryptProtokollierung(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt),
                    this.CryptServices.CryptHelper.GetVerfahrenPrefix(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp),
                    FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis);
            }

            return verschluesselungsParameter;
        }

        /// <summary>
        /// Finds the next free certificate number and directory, stores them on the certificate,
        /// then clears and creates that directory and copies the file into it.
        /// </summary>
        private bool GetZertifikatsVerzeichnis(out string err)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // New certificate directories are created directly under the system directory.
            string systemVerzeichnis = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path;
            // Takes the highest number among non-deleted certificates, or 0 when there are none or
            // no list. The cast to int? lets Max return null for an empty sequence instead of
            // throwing.
            int zertifikatsNummer = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate?.ZertifikatsListe?.Where(z => !z.IstGeloescht)
                                                  .Select(z => (int?)z.ZertifikatsNummer)
                                                  .Max() ?? 0;

            // Das Zertifikatsverzeichnis anlegen
            do
            {
                // Example: the highest active number is 3 and "Zert4" still exists on disk from a
                // deleted certificate. The loop tries 4, finds it taken, and settles on "Zert5".
                zertifikatsNummer++;
                this.ZertifikatBeantragen.Zertifikat.ZertifikatsNummer = zertifikatsNummer;
                this.ZertifikatBeantragen.Zertifikat.VerzeichnisName = $"Zert{zertifikatsNummer}";
                this.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis = Path.Combine(
                    systemVerzeichnis,
                    this.ZertifikatBeantragen.Zertifikat.VerzeichnisName);
            } while (Directory.Exists(this.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis));

            // Number, name and path are already set on the certificate, so a failure here leaves
            // them pointing at the directory that could not be prepared.
            if (!this.LegeZertifikatsVerzeichnisAnUndKopiereLizenzdatei(this.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis,
                    out err))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Chooses the protocol action for sending: new requests and requests sent through the
        /// alternative route count as a first request, and only an online follow-up counts as a
        /// follow-up request.
        /// </summary>
        private DakotaConstant.ActionType HoleActionType()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            // KeyInitial oder KeyUpdate muss geloggt werden!
            if (this.ZertifikatBeantragen.IsFolgeAntrag is false
                || this.ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
            {
                return DakotaConstant.ActionType.ZertifizierungsAntragStellen;
            }

            return DakotaConstant.ActionType.ZertifizierungsFolgeAntragStellen;
        }

        /// <summary>
        /// Checks the entered Id in a fixed order: developer bypass, format, paying-office
        /// confirmation, reserved receiver, certificate limit. In dialog mode each refusal puts the
        /// focus back into the Id box.
        /// </summary>
        private bool IdGueltig(AntragFirmaForm antragFirmaForm)
        {
            // Developer versions skip every Id check, including the certificate limit.
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.IstEntwicklerVersion)
            {
                return true;
            }

            // A format failure is reported with a text that depends on the variant. For AG it
            // lists all accepted number types.
            if (this.VerifyId(out bool isZaHlStelle) == false)
            {
                if (!this.DialogModus)
                {
                    return false;
                }

                // Non-AG variants add a hint pointing to the office that assigns their Ids.
                string info =
                    $"{FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.ArtikelGrossUndIdBezeichnung} ist ungültig! Geben Sie " +
                    $"{(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG
                        ? "eine gültige"
                        : "ein gültiges")} " +
                    $"{(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG
                        ? "Betriebsnummer, gesonderte Absendernummer, Hochschulnummer oder Zahlstellennummer"
                        : FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung)} ein! " +
                    $"{(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? string.Empty : "Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen (" + DakotaConstant.VergabeStelleIk + ") nach.")}";

                this.MessageBoxService.Show(antragFirmaForm, MessageBoxIcon.Information, info);
                antragFirmaForm.txtId.Select();
                return false;
            }

            // A paying-office number is accepted only after the user confirms. The default button
            // is "No"; outside dialog mode it is refused without asking.
            if (isZaHlStelle)
            {
                if (!this.DialogModus)
                {
                    return false;
                }

                string info = "Bei der Betriebsnummer handelt es sich um eine Zahlstellennummer! Ist dies richtig?";

                if (this.MessageBoxService.Show(antragFirmaForm,
                        MessageBoxIcon.Question,
                        info,
                        MessageBoxButtons.YesNo,
                        MessageBoxDefaultButton.Button2)
                    == DialogResult.No)
                {
                    antragFirmaForm.txtId.Select();
                    return false;
                }
            }

            // An Id that belongs to an acceptance office or a communication server is refused with
            // the text IsReservedReceiver built.
            if (this.IsReservedReceiver(out string reservedInfo))
            {
                if (!this.DialogModus)
                {
                    return false;
                }

                this.MessageBoxService.Show(antragFirmaForm, MessageBoxIcon.Information, reservedInfo);
                antragFirmaForm.txtId.Select();
                return false;
            }

            // CanCertificateAdded shows its own messages, so its info text is not shown again
            // here.
            if (!this.CanCertificateAdded(antragFirmaForm, out string addInfo))
            {
                return false;
            }

            // Reached only when every check above passed.
            return true;
        }

        /// <summary>
        /// Imports a backup chosen by the user. On success the wizard closes with Ignore as its
        /// result so that the program can be started again.
        /// </summary>
        private void ImportiereSicherung()
        {
            if (this.AssistentFormular is null)
            {
                throw new InvalidOperationException("AssistentFormular ist null.");
            }

            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            // A new importer is created per click and gets the wizard and its file dialog.
            SicherungImportieren sicherungImp =
                new SicherungImportieren(this.ServiceProvider, this.Helper, this.KonfigHelper, this.StammdatenServices, this.CryptServices);
            sicherungImp.Initialize(this.AssistentFormular, this.AssistentFormular.openFileDialog);

            // Die Methode zeigt die notwendigen Dialoge an das Benutzer führt die Sicherung durch
            if (!sicherungImp.Importiere())
            {
                // A cancelled or failed import leaves the wizard open on the intro step.
                return;
            }

            // Nach dem Importieren der Daten muss DakotaGui neu gestartet werden!
            string info =
                $"Die Sicherung wurde erfolgreich importiert!{Environment.NewLine}{Environment.NewLine}" +
                $"{FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} wird jetzt beendet! Starten Sie {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} anschließend neu!";

            this.MessageBoxService.Show(this.AssistentFormular, MessageBoxIcon.Information, info);

            // The changed flag is reset and the close is marked as program-driven before the
            // wizard is closed.
            this.ZertifikatBeantragen.DatenGeaendert = false;
            this.AssistentFormular.ProgrammgesteuertSchliessen = true;
            this.AssistentFormular.FormularErgebnis = DialogResult.Ignore;
            this.AssistentFormular.Close();
        }

        /// <summary>
        /// Completes the backup step: the directory is checked first and the backup is written only
        /// after that check passes.
        /// </summary>
        private bool IsBackupComplete(DakotaGui gui)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            // A form of another type at this position fails the step without a message.
            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not DatenSicherungForm datenSicherungform)
            {
                return false;
            }

            // The check result also decides whether the backup is written below.
            bool result = gui.PruefeDatenSicherung(datenSicherungform, this.DialogModus);

            if (result)
            {
                // Sicherungsdatei erstellen
                result = gui.SichereZertifikatsDaten(datenSicherungform, this.DialogModus, this.ZertifikatBeantragen.Zertifikat);
            }

            // The progress icons update whatever the result.
            this.ZeigeFortschrittAn();

            return result;
        }

        /// <summary>
        /// Sends the confirmation after the status question has been answered, and records the
        /// answer in the application.
        /// </summary>
        private bool IsOstcConfirmed(DakotaGui gui)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragOstcBestaetigenForm ostcConfirmForm)
            {
                return false;
            }

            // When the status group is visible, one of its two options must be chosen before
            // anything is sent.
            if (ostcConfirmForm.grpMeldestelle.Visible && !ostcConfirmForm.optMeldestellenStatusYes.Checked
                                                       && !ostcConfirmForm.optMeldestellenStatusNo.Checked)
            {
                string info = "Bitte geben Sie an, ob der Status \"Meldestelle\" erhalten bleiben soll oder nicht!";

                this.MessageBoxService.Show(ostcConfirmForm, MessageBoxIcon.Information, info);

                return false;
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // The stored status is true only when the group is visible and Yes is chosen. A hidden
            // group always stores false.
            this.ZertifikatBeantragen.Zertifikat.Antrag.HasMeldestellenStatus
                = ostcConfirmForm.grpMeldestelle.Visible
                  && ostcConfirmForm.optMeldestellenStatusYes.Checked;

            // The confirmation is sent only after the answer is stored, so the stored status is
            // part of the certificate data that is saved afterwards.
            bool result = this.BestaetigeZertifizierungsAntrag(gui, ostcConfirmForm);

            this.ZeigeFortschrittAn();

            return result;
        }

        /// <summary>
        /// Runs the send step for the current form. The result is logged and the progress icons are
        /// updated.
        /// </summary>
        private bool IsOstcShipped()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragOstcSendenForm ostcShippingForm)
            {
                return false;
            }

            // Sends the request online or through the alternative route, and saves it.
            bool result = this.VersendeSchluessel(ostcShippingForm);

            this.Logger.LogInformation("VersendeSchluessel: {Information}", result);

            this.ZeigeFortschrittAn();

            return result;
        }

        /// <summary>
        /// Runs key creation for the current form and updates the progress icons.
        /// </summary>
        private bool IsPrivateKeyGenerated()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragSchluesselForm antragSchluesselForm)
            {
                return false;
            }

            bool result = this.ErzeugeSchluessel(antragSchluesselForm);
            this.ZeigeFortschrittAn();

            return result;
        }

        /// <summary>
        /// Reports whether the entered Id matches the Id or the physical receiver Id of any
        /// acceptance office, or the Id of any communication server. Comparison ignores case. info
        /// is filled only in dialog mode.
        /// </summary>
        private bool IsReservedReceiver(out string info)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Stays empty when no match is found or outside dialog mode.
            info = string.Empty;

            string id = this.ZertifikatBeantragen.Zertifikat.Antrag.Id;
            Variante.Variante variante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante;
            string idBezeichnung = variante.IdBezeichnung;
            string artikel = variante.VarianteTyp == DakotaVariante.AG ? "Die" : "Das";
            // Only non-AG messages get the hint about the office that assigns Ids.
            string sviHinweis = variante.VarianteTyp == DakotaVariante.AG ? string.Empty : "Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen (" + DakotaConstant.VergabeStelleIk + ") nach.";

            bool IsMatchingId(string targetId)
            {
                return string.Equals(id, targetId, StringComparison.OrdinalIgnoreCase);
            }

            // Outside dialog mode no text is built, but the reserved Id is still reported.
            bool SetzeHinweis(string typ, out string result)
            {
                // This local function always returns true. It exists to fill result, which stays
                // empty outside dialog mode.
                result = string.Empty;

                if (!this.DialogModus)
                {
                    return true;
                }

                result = $"{artikel} angegebene {idBezeichnung} ist {typ} zugeordnet! " +
                         $"Prüfen Sie Ihre Angaben! {sviHinweis}";

                return true;
            }

            // Acceptance offices are checked first, so an Id that also belongs to a server is
            // reported as an office.
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.Alle
                .Any(a => IsMatchingId(a.Id) || IsMatchingId(a.IdPhysikalischerEmpfaenger)))
            {
                return SetzeHinweis("einer Annahmestelle", out info);
            }

            // SetzeHinweis always returns true, so the result equals the server match. The call
            // only supplies the text.
            return FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.KommunikationsEinstellungen.Any(s => IsMatchingId(s.Id))
                   && SetzeHinweis("einem Kommunikationsserver", out info);
        }

        /// <summary>
        /// Copies the file "mf.dat" from the system directory into the new certificate directory
        /// and overwrites an existing copy. A missing source or a copy error is returned in err.
        /// </summary>
        private bool KopiereLizenzDatei(string zielVerzeichnis, out string err)
        {
            err = string.Empty;

            // The source is always taken from the system directory, never from an existing
            // certificate.
            string quelldatei = Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, "mf.dat");

            if (!File.Exists(quelldatei))
            {
                err = $"Die Quelldatei \"{quelldatei}\" existiert nicht.";
                return false;
            }

            string zieldatei = Path.Combine(zielVerzeichnis, "mf.dat");

            try
            {
                // overwrite: true replaces a copy that may be left over in the target directory.
                File.Copy(quelldatei, zieldatei, overwrite: true);
                return true;
            }
            catch (Exception ex)
            {
                err = $"Die Lizenzdatei konnte nicht von \"{quelldatei}\" nach \"{zieldatei}\" kopiert werden: {ex.Message}";
                return false;
            }
        }

        /// <summary>
        /// Deletes, creates and fills the directory in that order. Short-circuiting stops at the
        /// first failure, and err then holds that step's message.
        /// </summary>
        private bool LegeZertifikatsVerzeichnisAnUndKopiereLizenzdatei(string zertifikatsVerzeichnis, out string err)
        {
            // Zertifikatsverzeichnis anlegen
            if (!this.Helper.DeleteDirectory(zertifikatsVerzeichnis, true, out err)
                || !this.Helper.CreateDirectory(zertifikatsVerzeichnis, out err)
                || !this.KopiereLizenzDatei(zertifikatsVerzeichnis, out err))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prüft die notwendigen Daten für den Zertifizierungsantrag.
        /// </summary>
        /// <param name="err">Rückgabe einer Fehlermeldung</param>
        /// <returns><see langword="true" /> wenn alles geprüft wurde und <see langword="false" /> wenn dies nicht geklappt hat</returns>
        private bool OstcAntragsdatenGueltig(out string err)
        {
            // Checks the applicant data before a key is created. A follow-up-shaped applicant is
            // always built and Ostc validates it with the real follow-up flag and the variant's
            // method.
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Raw values are passed, not the null-for-blank values of GetValueOrNull. The nested
            // initializer fills the existing Antrag object.
            var abfrage = new Folgeantrag
                          {
                              Antrag =
                              {
                                  Antragsteller = new Antragsteller
                                                  {
                                                      Id = this.ZertifikatBeantragen.Zertifikat.Antrag.Id,
                                                      Firma = this.ZertifikatBeantragen.Zertifikat.Antrag.Institution,
                                                      Vorname = this.ZertifikatBeantragen.Zertifikat.Antrag.VornameAnsprechPartner,
                                                      Nachname = this.ZertifikatBeantragen.Zertifikat.Antrag.NachnameAnsprechPartner,
                                                      Laenderkennzeichen = this.ZertifikatBeantragen.Zertifikat.Antrag.Land,
                                                      Postleitzahl = this.ZertifikatBeantragen.Zertifikat.Antrag.Postleitzahl,
                                                      Ort = this.ZertifikatBeantragen.Zertifikat.Antrag.Ort,
                                                      Strasse = this.ZertifikatBeantragen.Zertifikat.Antrag.Strasse,
                                                      Hausnummer = this.ZertifikatBeantragen.Zertifikat.Antrag.HausNummer,
                                                      Telefon = this.ZertifikatBeantragen.Zertifikat.Antrag.Telefon.Nummer,
                                                      Email = this.ZertifikatBeantragen.Zertifikat.Antrag.EmailAdresse.Adresse
                                                  }
                              }
                          };

            // prüfen ob alle notwendigen Daten für den Antrag vorhanden sind
            return this.Ostc.AntragstellerDatenGueltig(
                abfrage.Antrag.Antragsteller,
                FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG
                    ? Procedure.Arbeitgeberverfahren
                    : Procedure.Leistungserbringerverfahren,
                this.ZertifikatBeantragen.IsFolgeAntrag,
                out err);
        }

        /// <summary>
        /// Writes one protocol entry through a new protocol object with its own typed logger.
        /// </summary>
        private void ProtokolliereZertifizierungsAntrag(
            DakotaConstant.ActionType aktion,
            Zertifikat aktivesZertifikat,
            string guidDesProtokollEintrags,
            string? information,
            bool aktionErfolgreichAusgefuehrt)
        {
            AntragProtokollieren zertAntrag = new AntragProtokollieren(this.ServiceProvider.GetRequiredService<ILogger<AntragProtokollieren>>(), this.Helper);
            zertAntrag.ProtokolliereZertifizierungsAntrag(
                aktion, aktivesZertifikat, guidDesProtokollEintrags, information, aktionErfolgreichAusgefuehrt);
        }

        /// <summary>
        /// Saves the contact person and checks it. In dialog mode, failures show the reason and
        /// select the field named by the checker. Then either the umlaut question or the invoice
        /// address check follows.
        /// </summary>
        private bool PruefeAnsprechpartner(AntragAnsprechpartnerForm form)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Trims every text box of the form first, so the stored values carry no outer spaces.
            this.FormularHelper.TextBoxTrim(form);

            TextBox txtFirstName = form.txtVorname;
            TextBox txtLastName = form.txtNachname;
            TextBox txtEmail = form.txtEmailAdresse;
            SOLRATIA.dakota.ZertifizierungsAntrag.ZertifizierungsAntrag zertifizierungsAntrag = this.ZertifikatBeantragen.Zertifikat.Antrag;

            // Values are written into the application before the check, so rejected input is also
            // kept in the request data.
            zertifizierungsAntrag.VornameAnsprechPartner = txtFirstName.Text;
            zertifizierungsAntrag.NachnameAnsprechPartner = txtLastName.Text;
            zertifizierungsAntrag.EmailAdresse.Adresse = txtEmail.Text;

            // The checker also names the field at fault, which is used below to set the focus.
            if (!new ZertifizierungsAntragPruefung().IsAnsprechpartnerValid(
                    zertifizierungsAntrag,
                    this.ZertifikatBeantragen.IsFolgeAntrag,
                    out FieldContactPerson fieldKontaktPerson,
                    out string info))
            {
                if (this.DialogModus == false)
                {
                    return false;
                }

                this.MessageBoxService.Show(form, MessageBoxIcon.Information, info);

                // Unknown field values leave the focus where it is.
                switch (fieldKontaktPerson)
                {
                    case FieldContactPerson.VornameAnsprechPartner:
                        txtFirstName.Select();
                        break;

                    case FieldContactPerson.NachnameAnsprechPartner:
                        txtLastName.Select();
                        break;

                    case FieldContactPerson.EmailAdresse:
                        txtEmail.Select();
                        break;
                }

                return false;
            }

            // Any result other than ValidWithUmlauts goes on to the invoice address check.
            if (zertifizierungsAntrag.EmailAdresse.IsValid != VerifyResult.ValidWithUmlauts)
            {
                return this.VerifyRechnungsAdresse();
            }

            // Outside dialog mode an address with umlauts is refused without asking.
            if (!this.DialogModus)
            {
                return false;
            }

            // Warnung zur Absenderadresse (Umlaute)
            info =
                $"Die E-Mail-Adresse der Kontaktperson enthält Umlaute!{Environment.NewLine}{Environment.NewLine}" +
                $"Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten " +
                 $"ab!{Environment.NewLine}{Environment.NewLine}" +
                $"Wollen Sie die E-Mail-Adresse dennoch übernehmen?";

            // Only Yes keeps the address with umlauts.
            if (this.MessageBoxService.Show(form, MessageBoxIcon.Question, info, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                return true;
            }

            txtEmail.Select();
            return false;
        }

        /// <summary>
        /// Saves the company data from the form, then checks the Id and the company fields.
        /// Follow-up requests also need a valid invoice e-mail.
        /// </summary>
        private bool PruefeFirma(AntragFirmaForm form)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Trims every text box of the form first.
            this.FormularHelper.TextBoxTrim(form);

            SOLRATIA.dakota.ZertifizierungsAntrag.ZertifizierungsAntrag zertifizierungsAntrag = this.ZertifikatBeantragen.Zertifikat.Antrag;

            // RechnungsAdresse ist bereits definiert, aber leer - es muss noch die Kopie erfolgen.
            Ostc.Extra.Rechnungsadresse rechnungsAdresse = (Ostc.Extra.Rechnungsadresse)form.RechnungsAdresse.Clone();

            // All fields are written back before any check, so rejected input stays in the
            // application.
            zertifizierungsAntrag.Id = form.txtId.Text;
            zertifizierungsAntrag.Institution = form.txtInstitution.Text;
            zertifizierungsAntrag.Strasse = form.txtStrasse.Text;
            zertifizierungsAntrag.HausNummer = form.txtHausNummer.Text;
            zertifizierungsAntrag.Land = form.txtLand.Text;
            zertifizierungsAntrag.Postleitzahl = form.txtPLZ.Text;
            zertifizierungsAntrag.Ort = form.txtOrt.Text;
            zertifizierungsAntrag.Telefon.Nummer = form.txtTelefon.Text;
            // The invoice e-mail is set on the clone, which then replaces the certificate's
            // invoice address.
            rechnungsAdresse.Email = form.txtEmailRechnung.Text;
            this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse = rechnungsAdresse;

            // The Id is checked first. IdGueltig has already shown its own message, so nothing
            // more is shown here.
            if (this.IdGueltig(form) == false)
            {
                return false;
            }

            // When the company data is valid, a follow-up request still fails on a bad invoice
            // e-mail, and the field to focus becomes the invoice e-mail.
            if (new ZertifizierungsAntragPruefung().IsFirmaValid(
                    zertifizierungsAntrag,
                    this.ZertifikatBeantragen.IsFolgeAntrag,
                    out FieldCompany field,
                    out string err))
            {
                // Zusätzliche Prüfung der Rechnungs-Felder bei Folgeantrag
                if (this.ZertifikatBeantragen.IsFolgeAntrag && this.PruefeRechnungsEmail(form, rechnungsAdresse, out err) == false)
                {
                    field = FieldCompany.EmailRechnung;
                }
                else
                {
                    return true;
                }
            }

            // Outside dialog mode failures are silent.
            if (this.DialogModus == false)
            {
                return false;
            }

            // err holds the checker's text or, after the e-mail check, the e-mail hint or umlaut
            // question.
            this.MessageBoxService.Show(form, MessageBoxIcon.Information, err);

            // Selects the field at fault. Values without a case leave the focus unchanged.
            switch (field)
            {
                case FieldCompany.Institution:
                    form.txtInstitution.Select();
                    break;
                case FieldCompany.Strasse:
                    form.txtStrasse.Select();
                    break;
                case FieldCompany.HausNummer:
                    form.txtHausNummer.Select();
                    break;
                case FieldCompany.Land:
                    form.txtLand.Select();
                    break;
                case FieldCompany.Postleitzahl:
                    form.txtPLZ.Select();
                    break;
                case FieldCompany.Ort:
                    form.txtOrt.Select();
                    break;
                case FieldCompany.Telefon:
                    form.txtTelefon.Select();
                    break;
                case FieldCompany.EmailRechnung:
                    form.txtEmailRechnung.Select();
                    break;
            }

            return false;
        }

        /// <summary>
        /// Saves the HTTP contact e-mail and the fallback choice. An SMTP fallback gets its form at
        /// position 3, and without a fallback that step's form is disposed. The e-mail address must
        /// be present and valid.
        /// </summary>
        private bool PruefeHttp(AntragHttpForm antragHttpForm)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Trims every text box of the form first.
            this.FormularHelper.TextBoxTrim(antragHttpForm);

            this.ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse.Adresse = antragHttpForm.txtEmailAdresse.Text;

            // The fallback flag comes straight from the check box, whatever was stored before.
            this.ZertifikatBeantragen.SendeImFehlerfallAlternativ = antragHttpForm.chkErsatzverfahren.Checked;

            if (this.ZertifikatBeantragen.SendeImFehlerfallAlternativ)
            {
                this.ZertifikatBeantragen.ErsatzverfahrenSmtp = antragHttpForm.optSmtp.Checked;

                // Smtp wurde ausgewählt, dann das Formular entsprechend austauschen
                if (antragHttpForm.optSmtp.Checked)
                {
                    // Position 3 of the form list receives a new SMTP form each time this check
                    // passes with SMTP chosen.
                    this.ZertifikatBeantragen.AntragsFormulare[3].Formular = new AntragSmtpForm(
                        this.Helper,
                        this.FormularHelper,
                        this.MessageBoxService,
                        FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
                }
            }
            else
            {
                // Formular zu ErsatzVerfahrenKonfigurieren ggfs. entsorgen
                for (int i = 0; i < this.ZertifikatBeantragen.AntragsFormulare.Count; i++)
                {
                    // Only the first entry of the fallback section is disposed and cleared.
                    // Without the fallback, its step has no form.
                    if (this.ZertifikatBeantragen.AntragsFormulare[i].Index == RequestSection.ErsatzVerfahrenKonfigurieren)
                    {
                        this.ZertifikatBeantragen.AntragsFormulare[i].Formular?.Dispose();
                        this.ZertifikatBeantragen.AntragsFormulare[i].Formular = null;
                        break;
                    }
                }

                // Without a fallback the SMTP flag is reset as well.
                this.ZertifikatBeantragen.ErsatzverfahrenSmtp = false;
            }

            // Die E-Mail-Adresse zur Ermittlung der Verzeichnisausgabe/Schlüsselabholung darf nicht leer sein
            if (this.ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse.Adresse.IsEmpty())
            {
                if (!this.DialogModus)
                {
                    return false;
                }

                string info = "Geben Sie die E-Mail-Adresse an!";

                this.MessageBoxService.Show(antragHttpForm, MessageBoxIcon.Information, info);
                antragHttpForm.txtEmailAdresse.Select();
                return false;
            }

            // IsValid reports the result kept for the stored address: invalid, not yet checked,
            // valid, or valid with umlauts.
            VerifyResult emailgueltig = this.ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse.IsValid;

            // Die Gültigkeit der E-Mail-Adresse wird schon bei der Validierung des Textfeldes geprüft.
            // Falls der OK-Button gedrückt wird, während die E-Mail-Adresse noch ungültig ist, wird es hier geprüft.
            if (emailgueltig == VerifyResult.Invalid || emailgueltig == VerifyResult.NotChecked)
            {
                if (!this.DialogModus)
                {
                    return false;
                }

                string info = "Die E-Mail-Adresse ist ungültig! " + this.ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse.VerifyHint;

                this.MessageBoxService.Show(antragHttpForm, MessageBoxIcon.Information, info);
                antragHttpForm.txtEmailAdresse.Select();
                return false;
            }

            // Umlauts are allowed but need the user's consent. Outside dialog mode the address is
            // refused.
            if (emailgueltig == VerifyResult.ValidWithUmlauts)
            {
                // Warnung zur Absenderadresse (Umlaute)
                if (!this.DialogModus)
                {
                    return false;
                }

                string info =
                    $"Die E-Mail-Adresse enthält Umlaute!{Environment.NewLine}{Environment.NewLine}" +
                    $"Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!" +
                    $"{Environment.NewLine}{Environment.NewLine}" +
                    $"Wollen Sie die E-Mail-Adresse dennoch übernehmen?";

                // Any answer other than No accepts the address.
                if (this.MessageBoxService.Show(antragHttpForm, MessageBoxIcon.Question, info, MessageBoxButtons.YesNo) != DialogResult.No)
                {
                    return true;
                }

                antragHttpForm.txtEmailAdresse.Select();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Saves the password, question and answer from the form and checks them in a fixed order:
        /// question, password present, length, allowed characters, confirmation, answer and its
        /// length. It can then print the configuration, with retries.
        /// </summary>
        private bool PruefeKennwort(AntragKennwortForm form)
        {
            // Shows the message and selects the control in dialog mode. It returns false in both
            // modes, so "return ShowMessage(...)" always fails the step.
            bool ShowMessage(string msg, Control control)
            {
                if (!this.DialogModus)
                {
                    return false;
                }

                this.MessageBoxService.Show(form, MessageBoxIcon.Information, msg);
                control.Select();
                return false;
            }

            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Trims every text box of the form first.
            this.FormularHelper.TextBoxTrim(form);

            string kennwort = form.txtKennwort.Text;
            int selectedIndex = form.cboSicherheitsfrage.SelectedIndex;
            // Despite its name this is the index of the last entry, the custom question. It is not
            // a count.
            int itemCount = form.cboSicherheitsfrage.Items.Count - 1;
            // With the custom entry selected, the question comes from the extra text box.
            // Otherwise it comes from the combo box text.
            string sicherheitsfrage = selectedIndex == itemCount
                                          ? form.txtEigeneFrage.Text
                                          : form.cboSicherheitsfrage.Text;
            string antwort = form.txtAntwort.Text;
            string bestaetigung = form.txtKennwortBestaetigen.Text;

            // Values are stored before checking, so rejected input stays in the certificate data.
            this.ZertifikatBeantragen.Zertifikat.Antrag.Kennwort.Unverschluesselt = kennwort;
            this.ZertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt = sicherheitsfrage;
            this.ZertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt = antwort;

            // Example: "abc12" (5 characters) and "abcdefghij" (10) are rejected, "abc1234" (7)
            // passes the length check.
            const int kennwortMaxLaenge = 9;
            const int kennwortMinLaenge = 6;

            const int sicherheitsAntwortMaxLaenge = 20;
            const int sicherheitsAntwortMinLaenge = 3;

            // Sicherheitsfrage wurde nicht angegeben
            if (string.IsNullOrWhiteSpace(sicherheitsfrage))
            {
                // The focus goes to whichever control supplied the empty question.
                return ShowMessage("Wählen Sie die Sicherheitsfrage aus oder geben Sie diese an!",
                    selectedIndex != itemCount ? form.cboSicherheitsfrage : form.txtEigeneFrage);
            }

            if (string.IsNullOrWhiteSpace(kennwort))
            {
                return ShowMessage("Geben Sie das Passwort an!", form.txtKennwort);
            }

            if (kennwort.Length > kennwortMaxLaenge || kennwort.Length < kennwortMinLaenge)
            {
                return ShowMessage($"Das Passwort darf nicht mehr als {kennwortMaxLaenge} und nicht weniger als {kennwortMinLaenge} Zeichen " +
                                   $"enthalten!", form.txtKennwort);
            }

            // The allowed characters are spelled out in the message below. The check itself is
            // done by the form helper.
            if (!this.FormularHelper.KennwortKonform(kennwort))
            {
                return ShowMessage("Das Passwort darf keine Sonderzeichen enthalten! Es sind nur die Zeichen " +
                                   "'A'-'Z', 'a'-'z' und '0'-'9' zugelassen.", form.txtKennwort);
            }

            // The two passwords are compared with regard to case, so "Abc123" and "abc123"
            // do not count as the same.
            if (!String.Equals(kennwort, bestaetigung, StringComparison.Ordinal))
            {
                // On a mismatch the confirmation box is cleared and the focus goes to the password
                // box.
                if (this.DialogModus)
                {
                    this.MessageBoxService.Show(form, MessageBoxIcon.Information, "Die Passwörter stimmen nicht überein!");

                    form.txtKennwortBestaetigen.Text = string.Empty;
                    form.txtKennwort.Select();
                }

                return false;
            }

            // The answer is checked only after the password has passed every check.
            if (string.IsNullOrWhiteSpace(antwort))
            {
                return ShowMessage("Geben Sie die Antwort an!", form.txtAntwort);
            }

            // Example: "ab" (2) and a 21-character answer are rejected. Lengths 3 to 20 pass.
            if (antwort.Length > sicherheitsAntwortMaxLaenge || antwort.Length < sicherheitsAntwortMinLaenge)
            {
                return ShowMessage($"Die Antwort darf nicht mehr als {sicherheitsAntwortMaxLaenge} und " +
                                   $"nicht weniger als " +
                                   $"{sicherheitsAntwortMinLaenge} Zeichen enthalten!", form.txtAntwort);
            }

            // Printing runs in a loop. In dialog mode, Cancel asks whether to print now: No moves
            // on and Yes prints again. Abort shows the error and offers a retry: No fails the step
            // and Yes loops. Any other result ends the loop.
            if (form.chkDruck.Checked)
            {
                // Starting at Cancel makes the loop run at least once.
                DialogResult dlgResult = DialogResult.Cancel;

                while (dlgResult == DialogResult.Cancel)
                {
                    dlgResult = this.DruckService.Konfiguration(
                        form,
                        FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante,
                        this.ZertifikatBeantragen.Zertifikat,
                        this.ZertifikatBeantragen.IsFolgeAntrag,
                        this.MessageBoxService.Caption,
                        out string errMsg);

                    // Outside dialog mode a Cancel falls into the else branch and ends the loop,
                    // so only one attempt is made.
                    if (dlgResult == DialogResult.Cancel && this.DialogModus)
                    {
                        string info =
                            $"Sie haben den Druck der Konfiguration abgebrochen!{Environment.NewLine}{Environment.NewLine}" +
                            $"Die Konfiguration können Sie zwar zu einem späteren Zeitpunkt erneut ausdrucken, es empfiehlt sich aber, " +
                            $"die Konfiguration jetzt auszudrucken!{Environment.NewLine}{Environment.NewLine}Wollen Sie die Konfiguration " +
                            $"jetzt ausdrucken?";

                        if (this.MessageBoxService.Show(form, MessageBoxIcon.Question, info, MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            // In diesem Fall darf weiter gegangen werden
                            return true;
                        }
                    }
                    else
                    {
                        // Any result other than Abort, or any result outside dialog mode, leaves
                        // the loop and the step passes.
                        if (dlgResult != DialogResult.Abort || !this.DialogModus)
                        {
                            break;
                        }

                        string info = errMsg + Environment.NewLine + Environment.NewLine +
                                      "Wollen Sie den Ausdruck noch einmal probieren?";

                        if (this.MessageBoxService.Show(form, MessageBoxIcon.Question, info, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        {
                            return false;
                        }

                        // Resetting to Cancel runs another print attempt.
                        dlgResult = DialogResult.Cancel;
                    }
                }
            }

            // Reached when printing was not requested or the loop ended without a refusal.
            return true;
        }

        /// <summary>
        /// Checks the invoice e-mail: first the address object's own check, then the e-mail
        /// verification. An address with umlauts needs consent in dialog mode and is refused
        /// outside it. info holds the text for the caller.
        /// </summary>
        private bool PruefeRechnungsEmail(Form form, Ostc.Extra.Rechnungsadresse rechnungsadresse, out string info)
        {
            if (!rechnungsadresse.IsEmailValid(out info))
            {
                return false;
            }

            // A null e-mail is checked as an empty string.
            EmailAdresse email = new EmailAdresse(rechnungsadresse.Email ?? string.Empty);
            VerifyResult emailgueltig = email.IsValid;

            // Invalid and unchecked addresses both fail with the verifier's hint.
            if (emailgueltig == VerifyResult.Invalid || emailgueltig == VerifyResult.NotChecked)
            {
                info = email.VerifyHint;
                return false;
            }

            if (emailgueltig == VerifyResult.ValidWithUmlauts)
            {
                // Warnung zur Absenderadresse (Umlaute)
                if (!this.DialogModus)
                {
                    return false;
                }

                info =
                    $"Die E-Mail-Adresse enthält Umlaute!{Environment.NewLine}{Environment.NewLine}" +
                    $"Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!" +
                    $"{Environment.NewLine}{Environment.NewLine}" +
                    $"Wollen Sie die E-Mail-Adresse dennoch übernehmen?";

                // Any answer other than No accepts the address.
                return this.MessageBoxService.Show(form,
                        MessageBoxIcon.Question,
                        info,
                        MessageBoxButtons.YesNo)
                    != DialogResult.No;
            }

            return true;
        }

        /// <summary>
        /// Reads the SMTP form into the main or the fallback settings and checks them through the
        /// transmission service.
        /// </summary>
        private bool PruefeSmtp(AntragSmtpForm antragSmtpForm, bool ersatzVerfahren)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // ersatzVerfahren selects the fallback settings held by the request, otherwise the
            // certificate's own SMTP settings are used.
            SmtpEinstellungen? smtpEinstellungen = ersatzVerfahren
                ? this.ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen?.Einstellungen
                : this.ZertifikatBeantragen.Zertifikat.SmtpEinstellungen?.Einstellungen;

            if (smtpEinstellungen is null)
            {
                throw new InvalidOperationException("SmtpEinstellungen sind null.");
            }

            // The service may return a different settings object, which is then the one checked.
            smtpEinstellungen = this.VersandArt.GetSmtpEinstellungen(antragSmtpForm, smtpEinstellungen);

            return this.VersandArt.PruefeSmtp(antragSmtpForm, this.DialogModus, smtpEinstellungen);
        }

        /// <summary>
        /// Reads the chosen transmission type from the variant-specific form and puts a new
        /// configuration form for that type at position 2 of the form list.
        /// </summary>
        private void PruefeVersandArt()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // The form currently shown decides which radio buttons are read.
            Form form = this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular;

            // AG offers HTTP or the output directory.
            if (form is VersandArtAgForm versandArtAg)
            {
                if (versandArtAg.optKomServer.Checked)
                {
                    this.ZertifikatBeantragen.Zertifikat.UebertragungsArt = TransmissionType.Http;
                }
                else if (versandArtAg.optVerzeichnisAusgabe.Checked)
                {
                    this.ZertifikatBeantragen.Zertifikat.UebertragungsArt = TransmissionType.VerzeichnisAusgabe;
                }
            }
            else if (form is VersandArtLeForm versandArtLe)
            {
                if (versandArtLe.optSmtp.Checked)
                {
                    this.ZertifikatBeantragen.Zertifikat.UebertragungsArt = TransmissionType.Smtp;
                }
                else if (versandArtLe.optVerzeichnisAusgabe.Checked)
                {
                    this.ZertifikatBeantragen.Zertifikat.UebertragungsArt = TransmissionType.VerzeichnisAusgabe;
                }
            }

            // Position 2 of the form list holds the configuration step. A stored type without a
            // case here leaves the existing form in place.
            const int index = 2;

            switch (this.ZertifikatBeantragen.Zertifikat.UebertragungsArt)
            {
                case TransmissionType.Http:
                    this.ZertifikatBeantragen.AntragsFormulare[index].Formular = new AntragHttpForm(
                        this.FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
                    break;
                case TransmissionType.Smtp:
                    this.ZertifikatBeantragen.AntragsFormulare[index].Formular = new AntragSmtpForm(
                        this.Helper,
                        this.FormularHelper,
                        this.MessageBoxService,
                        FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
                    break;
                case TransmissionType.VerzeichnisAusgabe:
                    // The output directory form gets VerzeichnisAusgabeTextChanged, so Weiter
                    // follows whether the directory box is empty.
                    this.ZertifikatBeantragen.AntragsFormulare[index].Formular = new AntragVerzeichnisAusgabeForm(
                        this.FormularHelper,
                        this.VerzeichnisAusgabeTextChanged,
                        FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
                    break;
            }
        }

        /// <summary>
        /// Saves the output directory and checks it through the transmission service. This route
        /// has no fallback, so the fallback flags are cleared and the fallback form is disposed.
        /// </summary>
        private bool PruefeVerzeichnisAusgabe(AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Unlike FuelleVerzeichnisAusgabe, this method does not create missing settings. It
            // throws instead.
            if (this.ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen sind null.");
            }

            // Trims every text box of the form first.
            this.FormularHelper.TextBoxTrim(antragVerzeichnisAusgabeForm);

            this.ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis =
                antragVerzeichnisAusgabeForm.txtVerzeichnis.Text;

            // The output directory route has no fallback, so both fallback flags are reset.
            this.ZertifikatBeantragen.SendeImFehlerfallAlternativ = false;
            this.ZertifikatBeantragen.ErsatzverfahrenSmtp = false;

            // Formular zu ErsatzVerfahrenKonfigurieren ggfs. entsorgen
            AntragsFormular? formErsatzVerfahren = this.ZertifikatBeantragen.AntragsFormulare
                                                       .FirstOrDefault(f => f.Index == RequestSection.ErsatzVerfahrenKonfigurieren);

            // The fallback step loses its form when one exists.
            if (formErsatzVerfahren is not null)
            {
                formErsatzVerfahren.Formular?.Dispose();
                formErsatzVerfahren.Formular = null;
            }

            VerzeichnisAusgabe.VerzeichnisAusgabe verzeichnisausgabe = this.ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen;

            return this.VersandArt.PruefeVerzeichnisAusgabe(antragVerzeichnisAusgabeForm, this.DialogModus, verzeichnisausgabe);
        }

        /// <summary>
        /// Checks the Guid process number (present, at most 40 characters) and stores it in the
        /// application. The input is read and checked before the request is looked at.
        /// </summary>
        private bool PruefeVorgang(AntragRegistrierungVorgang antragRegistrierungVorgangForm)
        {
            // Trims the box first, so spaces alone count as empty.
            this.FormularHelper.TextBoxTrim(antragRegistrierungVorgangForm);

            string guid = antragRegistrierungVorgangForm.txtGuid.Text;
            string? info = null;

            // Example: an empty box gets the "enter the number" text, and a 41-character value
            // gets the length text. The limit equals the MaxLength set in
            // FuelleRegistrierungVorgang.
            if (guid.IsEmpty())
            {
                info = "Geben Sie die Guid-Vorgangsnummer aus dem " + DakotaConstant.SolratiaRegistrierungsPortal + " an!";
            }
            else if (guid.Length > 40)
            {
                info = $"Die Guid-Vorgangsnummer darf nicht mehr als {40} Zeichen enthalten!";
            }

            // Both failures share one exit. Outside dialog mode it is silent.
            if (info is not null)
            {
                if (!this.DialogModus)
                {
                    return false;
                }

                this.MessageBoxService.Show(antragRegistrierungVorgangForm, MessageBoxIcon.Information, info);
                antragRegistrierungVorgangForm.txtGuid.Select();
                return false;
            }

            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Only a number that passes both checks is stored.
            this.ZertifikatBeantragen.Zertifikat.Antrag.VorgangsnummerGuid = guid;
            return true;
        }

        /// <summary>
        /// Refreshes registration data after a request was sent or confirmed, then sends a query to
        /// the master data server. Any failure is logged and ends the method without further
        /// action.
        /// </summary>
        private void RegistrierungAntragGestelltBestaetigt()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            var zertifikatsListe = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe;

            // The registration object works on the global certificate list and gets the system
            // directory and licence number from the global state.
            RegistrierungCore registrierungCore = new RegistrierungCore(this.ServiceProvider, this.Helper, zertifikatsListe)
                                                  {
                                                      SystemVerzeichnis = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path,
                                                      Lizenznummer = FunktionenCore.FunktionenCore.KonfigurationGesamt.Lizenznummer
                                                  };

            // The server text returned here is passed to the master data query below.
            registrierungCore.AktualisiereRegistrierDaten(
                this.ZertifikatBeantragen.Zertifikat.Antrag,
                out StammdatenServerResponse? temporaryStammdatenServerResponse,
                out DateTime? registrierungsDatum,
                out string? servertext,
                out string err);

            // Any error text stops the refresh before the global registration date changes.
            if (string.IsNullOrWhiteSpace(err) == false)
            {
                this.Logger.LogWarning("{Warning}", err);

                return;
            }

            // The global registration date is updated, even when it is null.
            FunktionenCore.FunktionenCore.RegistrierDatum = registrierungsDatum;

            // ABSICHTLICH für evtl. notwendige zukünftige Anbindung vorgesehen und somit nicht überflüssig!
            this.StammdatenServices.StammdatenServerAnbindung.ServerAnbindungIstNotwendig = true;

            KonfigurationGesamt konfig = FunktionenCore.FunktionenCore.KonfigurationGesamt;

            // Registrierung am Registrierungsserver und Abholung der Stammdaten
            bool result = this.StammdatenServices.StammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(
                konfig.KuServer,
                konfig.Lizenznummer,
                konfig.UpdateServer.RegistrierungErforderlich,
                servertext,
                konfig.Allgemein.Verzeichnis.Protokoll,
                out StammdatenServerResponse? stammdatenServerResponse,
                out bool aktuelle,
                out err);

            // A failed query is logged, and the previous master data response stays in place.
            if (result == false)
            {
                this.Logger.LogWarning("{Warning}", err);

                return;
            }

            // Only a non-null response replaces the global master data response.
            if (stammdatenServerResponse is not null)
            {
                FunktionenCore.FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
            }
        }

        /// <summary>
        /// Replaces every key of the dictionary in the text. Blank text comes back unchanged, with
        /// null turned into an empty string.
        /// </summary>
        private string ReplacePlaceholders(string text, Dictionary<string, string> replacements)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return text ?? string.Empty;
            }

            // Pairs are applied in dictionary order. Example: "{{ID}}" in "Nr. {{ID}}" with the Id
            // "12345678" gives "Nr. 12345678".
            foreach (KeyValuePair<string, string> replacement in replacements)
            {
                text = text.Replace(replacement.Key, replacement.Value);
            }

            return text;
        }

        /// <summary>
        /// Turns on the fallback flag when the request's transmission type is HTTP, output
        /// directory or SMTP, and returns the resulting flag. An existing true flag is kept.
        /// </summary>
        private bool SendeImFehlerfallAlternativ()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // SendeImFehlerfallAlternativ ist nun schon ausgewählt, wenn der Versand per Http eines FolgeAntrages schief
            // gegegangen ist.
            if (!this.ZertifikatBeantragen.SendeImFehlerfallAlternativ)
            {
                // The three types that allow the fallback.
                SOLRATIA.dakota.Datentypen.Enumeration.TransmissionType[] beispielliste =
                {
                    SOLRATIA.dakota.Datentypen.Enumeration.TransmissionType.Http, SOLRATIA.dakota.Datentypen.Enumeration.TransmissionType.VerzeichnisAusgabe,
                    SOLRATIA.dakota.Datentypen.Enumeration.TransmissionType.Smtp,
                };

                // Array.IndexOf returns -1 when the type is not in the list.
                bool istInBeispielliste = Array.IndexOf(beispielliste, this.ZertifikatBeantragen.Zertifikat.UebertragungsArt) != -1;

                if (istInBeispielliste)
                {
                    this.ZertifikatBeantragen.SendeImFehlerfallAlternativ = true;
                }
            }

            // Returns the flag as it now stands. A type outside the list with the flag off gives
            // false.
            return this.ZertifikatBeantragen.SendeImFehlerfallAlternativ;
        }

        /// <summary>
        /// Sends the request through the output directory. It asks for a folder until one is chosen
        /// or the dialog is cancelled, prepares the files, and shows the resulting hint.
        /// </summary>
        private bool SendeZertifizierungsAnfrageAlternativ(IWin32Window owner)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            this.Logger.LogInformation("SendeZertifizierungsAnfrageAlternativ");

            // All three files are in the request folder of the certificate directory provided by
            // the crypt service.
            string pfad = this.CryptServices.CryptService.GetCertReqsPath(this.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis);
            // The request file uses the first 8 characters of the Id. Substring(0, 8) throws
            // ArgumentOutOfRangeException for shorter Ids.
            string certRequestDatei = Path.Combine(pfad, this.ZertifikatBeantragen.Zertifikat.Antrag.Id.Substring(0, 8) + ".p10");
            string certRequestHtmlFile = Path.Combine(pfad, this.ZertifikatBeantragen.Zertifikat.Antrag.Id + ".html");
            string certRequestPdfFile = Path.Combine(pfad, this.ZertifikatBeantragen.Zertifikat.Antrag.Id + ".pdf");

            this.Logger.LogInformation("per VerzeichnisAusgabe");

            // VerzeichnisAusgabe
            this.ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen ??= new();
            // Settings are created if missing. The stored directory is used when present.
            string ausgabeVerzeichnis = this.ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;

            // The loop repeats until a folder is chosen. Cancelling returns false and leaves the
            // request unsent.
            while (ausgabeVerzeichnis.IsEmpty())
            {
                using FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog
                                                                {
                                                                    Description = "Bitte wählen Sie das Ausgabeverzeichnis aus.",
                                                                    ShowNewFolderButton = true,
                                                                    RootFolder = Environment.SpecialFolder.Desktop,
                                                                    SelectedPath = ausgabeVerzeichnis.IfEmpty(DakotaConstant.MyDocumentsPath)
                                                                };

                // Any result other than OK counts as a cancel.
                if (folderBrowserDialog.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }

                ausgabeVerzeichnis = folderBrowserDialog.SelectedPath;
                // The chosen folder is stored, so a later attempt starts with it.
                this.ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis = ausgabeVerzeichnis;
            }

            if (!this.SendeZertifizierungsAnfragePerVerzeichnisAusgabe(
                    certRequestHtmlFile,
                    certRequestPdfFile,
                    certRequestDatei,
                    out string hinweis,
                    out string err))
            {
                // Errors are shown with the error icon, also outside dialog mode.
                this.MessageBoxService.Show(owner, MessageBoxIcon.Error, err);
                return false;
            }

            // The hint shows the upload instructions and a link to the folder.
            this.ZeigeVerzeichnisAusgabeHinweisAn(owner, hinweis);
            return true;
        }

        /// <summary>
        /// Prepares the output directory transfer: a timestamped subfolder, an instruction text, a
        /// PDF made from the HTML request file, and both files copied there. Success means the copy
        /// result is Kopiert.
        /// </summary>
        private bool SendeZertifizierungsAnfragePerVerzeichnisAusgabe(
            string certRequestHtmlFile,
            string certRequestPdfFile,
            string zertifizierungsAntragsDatei,
            out string hinweis,
            out string err)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen sind null");
            }

            // hinweis stays empty unless the preparation gets far enough to build it.
            hinweis = string.Empty;

            // Only file names go into the instruction text, not full paths.
            string pathFileNameCertReq = Path.GetFileName(zertifizierungsAntragsDatei) ?? string.Empty;
            string pathFileNameCertReqPdf = Path.GetFileName(certRequestPdfFile) ?? string.Empty;

            VerzeichnisAusgabe.VerzeichnisAusgabe verzeichnisAusgabe;

            try
            {
                // A new output object is used. It takes only the directory from the certificate's
                // settings.
                verzeichnisAusgabe = new VerzeichnisAusgabe.VerzeichnisAusgabe
                                     {
                                         Einstellungen =
                                             { AusgabeVerzeichnis = this.ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis }
                                     };

                // The base directory is created first. A failure here ends the method with the
                // helper's message.
                if (!this.Helper.CreateDirectory(verzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis, out err))
                {
                    return false;
                }

                // The subfolder is "yyyyMMdd_HHmmss\TrustCenter" with the current local time, so
                // each attempt gets its own folder.
                verzeichnisAusgabe.Kommunikation.UnterVerzeichnis =
                    Path.Combine($"{DateTime.Now:yyyyMMdd_HHmmss}", "TrustCenter");

                // Full path of the subfolder that will receive the files.
                string pathSubdir = Path.Combine(verzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis,
                    verzeichnisAusgabe.Kommunikation.UnterVerzeichnis);

                // Bei diesem Kommunikationsvorgang handelt es sich um einen Vorbereitungsschritt für einen Zertifizierungsantrag,
                // dementsprechend muss das Zeitstempel-Verzeichnis komplett weggelöscht werden, falls es bereits existiert. Ursache
                // dafür ist der entweder abgebrochene oder unvollständig durchgeführte Zertifizierungsantrag.
                // Sollte das Verzeichnis noch existieren, da der Anwender es mit dem Explorer offen hat, dann löschen wir auch dessen
                // Inhalte!
                if (!this.Helper.DeleteDirectory(pathSubdir, true, out err))
                {
                    return false;
                }

                // The instruction file is placed inside the subfolder.
                verzeichnisAusgabe.Kommunikation.InformationsDatei = Path.Combine(pathSubdir, "Zertifizierungsantrag.txt");

                // Plain-text instructions with line breaks. The same text is turned into HTML for
                // the hint below.
                StringBuilder stringBuilder = new();

                // Textinfo an Trustcenter per Verzeichnisausgabe
                stringBuilder.AppendLine(
                    $"Wenn die OSTC-Onlineschnittstelle des {DakotaConstant.SolratiaTrustCenters} nicht genutzt werden kann, dann sind die beiden Dateien mit der Zertifikatsanfrage ({pathFileNameCertReq}) und dem SHA256-Hashcode ({pathFileNameCertReqPdf}) manuell an das {DakotaConstant.SolratiaTrustCenter} zu übertragen.");
                stringBuilder.AppendLine();
                stringBuilder.AppendLine(
                    $"Rufen Sie die Web-Adresse {DakotaConstant.AntragsuploadUrl} auf und laden Sie die Dateien über den Menüpunkt \"Dokumentenupload –> Request\" mit Angabe der GUID-Vorgangsnummer hoch.");
                stringBuilder.AppendLine(
                    "Zur eindeutigen Zuordnung der Dateien ist die GUID aus dem SOLRATIA-Registrierungsportal anzugeben.");
                stringBuilder.AppendLine(
                    "Es wird ein manuelles Kopieren und Einfügen der langen GUID empfohlen, um Schreibfehler oder Zeichendreher zu vermeiden.");
                stringBuilder.AppendLine();
                stringBuilder.AppendLine(
                    $"Melden Sie sich nach dem Hochladen wieder am {DakotaConstant.SolratiaRegistrierungsPortal} an, um die Registrierung fortzuführen.");

                // This text is written to the instruction file.
                verzeichnisAusgabe.Kommunikation.InformationsText = stringBuilder.ToString();

                // For display, line breaks become <br> and the upload address becomes a link.
                string informationTatsaechlich = verzeichnisAusgabe.Kommunikation.InformationsText!.Replace(Environment.NewLine, "<br>")
                                                                    .Replace(DakotaConstant.AntragsuploadUrl,
                                                                        $"<a href=\"{DakotaConstant.AntragsuploadUrl}\">{DakotaConstant.AntragsuploadUrl}</a>");

                // The hint ends with a link to the subfolder.
                hinweis = $"{informationTatsaechlich}Die Dateien finden Sie unter: " +
                          $"<br><br><a href=\"{pathSubdir}\">{pathSubdir}</a>";
            }
            catch (Exception ex)
            {
                // Any exception while preparing ends the method with its message.
                err = "Die Zertifizierungsanfrage kann nicht per Verzeichnisausgabe versandt werden! " + ex.Message;
                return false;
            }

            // Pdf-Datei erzeugen
            try
            {
                // The HTML request file must already exist. This method does not create it.
                if (!File.Exists(certRequestHtmlFile))
                {
                    err = "Die HTML-Datei " + certRequestHtmlFile + " für die Zertifizierungsanfrage per" + " Verzeichnisausgabe existiert nicht!";
                    return false;
                }

                // Wenn die Datei bereits existiert, dann entfernen (Löschfehler wird ignoriert)
                this.Helper.FileDelete(certRequestPdfFile);

                // und alles neu erstellen
                try
                {
                    // The inner try gives PDF errors their own message, with the file name in it.
                    this.GenPdfFile(certRequestHtmlFile, certRequestPdfFile);
                }
                catch (Exception ex2)
                {
                    err = $"Die PDF-Datei \"{certRequestPdfFile}\" für die Zertifizierungsanfrage per Verzeichnisausgabe kann nicht erzeugt werden! " +
                          ex2.Message;

                    return false;
                }

                // Request-Datei auch mit hinzufügen
                verzeichnisAusgabe.Kommunikation.Dateien.Add(zertifizierungsAntragsDatei);
                // The request file and the PDF are the two files that are copied.
                verzeichnisAusgabe.Kommunikation.Dateien.Add(certRequestPdfFile);
            }
            catch (Exception ex)
            {
                // Other exceptions in this block, for example from the file check or the file
                // list, get a general message.
                err = $"Die PDF-Datei für die Zertifizierungsanfrage per Verzeichnisausgabe kann nicht erzeugt werden! " + ex.Message;
                return false;
            }

            // Only a copy result of Kopiert counts as success. Other results, including a partial
            // copy, return false with err.
            return verzeichnisAusgabe.KopiereDatei(true, out err) == KopierErgebnis.Kopiert;
        }

        /// <summary>
        /// Sets the cursor for the specified form and updates the global mouse cursor.
        /// </summary>
        /// <param name="form">The form whose cursor should be updated</param>
        /// <param name="cursor">The cursor to set</param>
        private void SetzeCursor(Form form, Cursor cursor)
        {
            // Outside dialog mode neither the form nor the global cursor changes.
            if (this.DialogModus)
            {
                form.Cursor = cursor;
                Cursor.Current = cursor;
            }
        }

        /// <summary>
        /// Prepares the backup step with the configured backup directory.
        /// </summary>
        private void ShowBackup()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not DatenSicherungForm form)
            {
                return;
            }

            // The form gets the mode and the directory from the global configuration each time it
            // is shown.
            form.DialogModus = this.DialogModus;
            form.txtVerzeichnis.Text = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
        }

        /// <summary>
        /// Passes the mode to the company form and fills it.
        /// </summary>
        private void ShowCompany()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragFirmaForm form)
            {
                return;
            }

            form.DialogModus = this.DialogModus;
            this.FuelleFirma(form);
        }

        /// <summary>
        /// Passes the mode to the contact form and fills it.
        /// </summary>
        private void ShowContactPerson()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragAnsprechpartnerForm form)
            {
                return;
            }

            form.DialogModus = this.DialogModus;
            this.FuelleAnsprechpartner(form);
        }

        /// <summary>
        /// Fills whichever configuration form is at the current position. The three type tests are
        /// independent, and only the matching one runs.
        /// </summary>
        private void ShowDeliveryConfiguration()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is AntragHttpForm antragHttpForm)
            {
                antragHttpForm.DialogModus = this.DialogModus;
                this.FuelleHttp(antragHttpForm);
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is AntragSmtpForm antragSmtpForm)
            {
                antragSmtpForm.DialogModus = this.DialogModus;
                this.FuelleSmtp(antragSmtpForm, false);
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)
            {
                antragVerzeichnisAusgabeForm.DialogModus = this.DialogModus;
                this.FuelleVerzeichnisAusgabe(antragVerzeichnisAusgabeForm);
            }
        }

        /// <summary>
        /// The fallback step is only ever filled as an SMTP form, with the fallback settings.
        /// </summary>
        private void ShowDeliveryReplacement()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragSmtpForm antragSmtpForm)
            {
                return;
            }

            antragSmtpForm.DialogModus = this.DialogModus;
            this.FuelleSmtp(antragSmtpForm, true);
        }

        /// <summary>
        /// The AG and LE choice forms are tested separately, so whichever variant form is present
        /// gets filled.
        /// </summary>
        private void ShowDeliverySelect()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular is VersandArtAgForm versandArtAgForm)
            {
                versandArtAgForm.DialogModus = this.DialogModus;

                this.FuelleVersandAg(versandArtAgForm);
            }
            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular is VersandArtLeForm versandArtLeForm)
            {
                versandArtLeForm.DialogModus = this.DialogModus;
                this.FuelleVersandLe(versandArtLeForm);
            }
        }

        /// <summary>
        /// Passes the mode to the final form and fills it.
        /// </summary>
        private void ShowFinished()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragFertigForm antragFertigForm)
            {
                return;
            }

            antragFertigForm.DialogModus = this.DialogModus;
            this.FuelleFertig(antragFertigForm);
        }

        /// <summary>
        /// Passes the mode to the key form and fills its text.
        /// </summary>
        private void ShowGenPrivateKey()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragSchluesselForm antragSchluesselForm)
            {
                return;
            }

            antragSchluesselForm.DialogModus = this.DialogModus;
            this.FuelleSchluessel(antragSchluesselForm);
        }

        /// <summary>
        /// Sets up the intro step: checks for existing backups, enables the import button, focuses
        /// Weiter, writes the intro texts, and reports prefilled data.
        /// </summary>
        private void ShowIntro(DakotaGui gui)
        {
            if (this.AssistentFormular is null)
            {
                throw new InvalidOperationException("AssistentFormular ist null.");
            }

            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            // Lets the GUI set up the import button from the existing backups, with tooltip and
            // image.
            gui.SicherungenVorhanden(this.AssistentFormular.cmdSicherungImportieren, this.AssistentFormular.toolTip, this.AssistentFormular.imageList);

            // The button is then forced visible and enabled, whatever was set above.
            this.AssistentFormular.cmdSicherungImportieren.Visible = true;
            this.AssistentFormular.cmdSicherungImportieren.Enabled = true;
            // Removing the handler before adding it keeps repeated visits to the intro from
            // attaching it twice.
            this.AssistentFormular.cmdSicherungImportieren.Click -= this.CmdSicherungImportieren_Click;
            this.AssistentFormular.cmdSicherungImportieren.Click += this.CmdSicherungImportieren_Click;

            // Weiter gets the focus, so Enter starts the request.
            this.AssistentFormular.cmdWeiter.Select();
            this.AssistentFormular.cmdWeiter.Focus();

            // The buttons above are set up even if the current form is not the intro form.
            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragIntroForm antragIntroForm)
            {
                return;
            }

            antragIntroForm.DialogModus = this.DialogModus;

            // Follow-up requests sent online get the follow-up heading. Everything else is called
            // a new request.
            antragIntroForm.lblInfo1.Text = this.ZertifikatBeantragen.IsFolgeAntrag &&
                                            !this.ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt
                                                ? "<b>Zertifizierungsantrag (Folgeantrag) erstellen</b>"
                                                : "<b>Zertifizierungsantrag (Neuantrag) erstellen</b>";

            antragIntroForm.lblInfo1.Text += "<br><br>In den folgenden Schritten werden Sie mit ";
            antragIntroForm.lblInfo1.Text += FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name + " ein Zertifikat ";
            antragIntroForm.lblInfo1.Text += "beantragen. Dieses Zertifikat dient zur Sicherung Ihrer personenbezogenen Daten ";
            antragIntroForm.lblInfo1.Text += "bei der Datenübertragung.";
            antragIntroForm.lblInfo4.Text = "<br>\r\n<b>Bitte beachten Sie, dass dieses Zertifikat eine kostenpflichtige ";
            antragIntroForm.lblInfo4.Text += "Dienstleistung ist und jeder Antrag von der SOLRATIA GmbH berechnet wird.<br><br>";

            // Follow-up requests get an extra bold paragraph about the cases where a follow-up is
            // not allowed.
            if (this.ZertifikatBeantragen.IsFolgeAntrag)
            {
                antragIntroForm.lblInfo4.Text += "Die Antragsvariante \"Online-Folgeantrag\" ist nicht für Testbetriebsnummern oder für ";
                antragIntroForm.lblInfo4.Text += "offizielle Annahmestellen und bei Wechsel des Ansprechpartners ";
                antragIntroForm.lblInfo4.Text += "des Zertifikats zulässig.<br><br>In diesen Fällen brechen Sie bitte den Vorgang ab ";
                antragIntroForm.lblInfo4.Text += "und wählen die Antragsvariante \"Neues Zertifikat beantragen\".</b>";
            }

            antragIntroForm.lblInfo3.Text = "<br>Sie können die AGBs zu diesem Vertrag und den aktuellen Zertifikatspreis stets ";
            antragIntroForm.lblInfo3.Text += "<a href=\"" + DakotaConstant.UrlTrustcenter + "\">hier</a> einsehen. ";
            antragIntroForm.lblInfo3.Text += "Den Status Ihres Antrags können Sie auf der Web-Seite " +
                                             "<a href=\"" + DakotaConstant.UrlOnlineAntragsverfolgung + "\">Online Antragsverfolgung</a> einsehen.";
            antragIntroForm.lblInfo3.Text += "<br><br>Zum Zweck der Kontrolle über die genutzte Anzahl von verkauften Lizenzen ";
            antragIntroForm.lblInfo3.Text += "des Produktes dakota dürfen Betriebsnummer bzw. Institutionskennzeichen, Firmenname, ";
            antragIntroForm.lblInfo3.Text += "Postleitzahl, Ort und Datum des Antrages an den jeweiligen Masterlizenznehmer (Softwarehaus) ";
            antragIntroForm.lblInfo3.Text += "weitergegeben werden!";

            // The closing label names the two ways to go on.
            antragIntroForm.lblInfo2.Text = "Wählen Sie <b>\"Weiter\"</b>, um den Antrag zu beginnen oder \"<b>Sicherung importieren</b>\", um " +
                                            "eine Sicherung wiederherzustellen.";

            // Prefilled data from the user file or an existing certificate is reported every time
            // the intro is shown. The wording depends on program type and function.
            if ((this.ZertifikatBeantragen.DatenVonAnwenderDat || this.ZertifikatBeantragen.DatenVonZertifikat))
            {
                string info;
                if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp == ProgramKind.Dakota
                    && FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.ZertifikatAntragErster)
                {
                    info = "Die Daten für die Übertragungsart wurden " + (this.ZertifikatBeantragen.DatenVonZertifikat
                                                                   ? "von einem bestehenden Zertifikat"
                                                                   : "aus einer Vorbelegung")
                                                 + " übernommen! Kontrollieren Sie, ob die Daten für die Übertragungsart noch gültig sind!";
                }
                else
                {
                    info = "Die Daten für diesen Zertifizierungsantrag wurden " + (this.ZertifikatBeantragen.DatenVonZertifikat
                                                                       ? "von einem bestehenden Zertifikat"
                                                                       : "aus einer Vorbelegung")
                                                     + " übernommen! Kontrollieren Sie, ob die Daten für die Übertragungsart noch gültig sind!";
                }

                // Shown in any mode. This message does not check DialogModus.
                this.MessageBoxService.Show(this.AssistentFormular, MessageBoxIcon.Information, info);
            }
        }

        /// <summary>
        /// Prepares the confirmation step: shows the status group only if the request has the
        /// status, and fills placeholders in the labels.
        /// </summary>
        private void ShowOstcConfirmation()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular is not AntragOstcBestaetigenForm antragOstcBestaetigenForm)
            {
                return;
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            Variante.Variante variante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante;
            string zertifikatId = this.ZertifikatBeantragen.Zertifikat.Antrag.Id;
            string idArtikelBezeichnung = variante.ArtikelUndIdBezeichnung;
            string idArtikelGrossBezeichnung = variante.ArtikelGrossUndIdBezeichnung;

            antragOstcBestaetigenForm.DialogModus = this.DialogModus;
            // A null status counts as false and hides the group.
            antragOstcBestaetigenForm.grpMeldestelle.Visible
                = this.ZertifikatBeantragen.Zertifikat.Antrag.HasMeldestellenStatus ?? false;

            // Three placeholders: the Id, the Id label with article, and the same with a capital
            // article.
            var placeholderReplacements = new Dictionary<string, string>
                                          {
                                              { "{{ID}}", zertifikatId },
                                              { "{{NAME_ID}}", idArtikelBezeichnung },
                                              { "{{CAP_NAME_ID}}", idArtikelGrossBezeichnung }
                                          };

            // The texts are replaced in place, so after the first visit no placeholders remain and
            // later visits keep the first values.
            antragOstcBestaetigenForm.lblId.Text = this.ReplacePlaceholders(antragOstcBestaetigenForm.lblId.Text, placeholderReplacements);
            antragOstcBestaetigenForm.optMeldestellenStatusYes.Text =
                this.ReplacePlaceholders(antragOstcBestaetigenForm.optMeldestellenStatusYes.Text, placeholderReplacements);
            antragOstcBestaetigenForm.optMeldestellenStatusNo.Text =
                this.ReplacePlaceholders(antragOstcBestaetigenForm.optMeldestellenStatusNo.Text, placeholderReplacements);
        }

        /// <summary>
        /// The send form needs only the mode. The actual send happens in the check.
        /// </summary>
        private void ShowOstcShipping()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragOstcSendenForm antragOstcSendenForm)
            {
                return;
            }

            antragOstcSendenForm.DialogModus = this.DialogModus;
        }

        /// <summary>
        /// Passes the mode to the password form and fills it.
        /// </summary>
        private void ShowPassword()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragKennwortForm form)
            {
                return;
            }

            form.DialogModus = this.DialogModus;
            this.FuelleKennwort(form);
        }

        /// <summary>
        /// Passes the mode to the portal form and fills its text.
        /// </summary>
        private void ShowRegistrierungPortal()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragRegistrierungPortal form)
            {
                return;
            }

            form.DialogModus = this.DialogModus;
            this.FuelleRegistrierungPortal(form);
        }

        /// <summary>
        /// Passes the mode to the process number form and fills it.
        /// </summary>
        private void ShowRegistrierungVorgang()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragRegistrierungVorgang form)
            {
                return;
            }

            form.DialogModus = this.DialogModus;
            this.FuelleRegistrierungVorgang(form);
        }

        /// <summary>
        /// Passes the mode to the success form and fills its text.
        /// </summary>
        private void ShowShippingSuccess()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragVersandErfolgreichForm form)
            {
                return;
            }

            form.DialogModus = this.DialogModus;
            this.FuelleVersandErfolgreich(form);
        }

        /// <summary>
        /// Passes the mode to the summary form and fills it.
        /// </summary>
        private void ShowSummary()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragZusammenFassungForm antragZusammenFassungForm)
            {
                return;
            }

            AntragZusammenFassungForm form = antragZusammenFassungForm;
            form.DialogModus = this.DialogModus;
            this.FuelleZusammenFassung(form);
        }

        /// <summary>
        /// Runs a test transmission with all stored settings. Settings that are missing are passed
        /// as null through the null-conditional reads.
        /// </summary>
        private bool TesteVersandArt(bool testeErsatzVerfahren)
        {
            if (this.AssistentFormular is null)
            {
                throw new InvalidOperationException("AssistentFormular ist null.");
            }

            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // The fallback flags decide whether and how the fallback is tested together with the
            // main type.
            return this.VersandArt.TesteVersandArt(this.AssistentFormular,
                this.ZertifikatBeantragen.Zertifikat.UebertragungsArt,
                testeErsatzVerfahren,
                this.ZertifikatBeantragen.Zertifikat.SmtpEinstellungen?.Einstellungen,
                this.ZertifikatBeantragen.Zertifikat.SmtpEinstellungen?.Kommunikation,
                this.ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen?.Einstellungen,
                this.ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen?.Kommunikation,
                this.ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen?.Einstellungen,
                this.ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen?.Kommunikation,
                this.ZertifikatBeantragen.Zertifikat.TestEmailAdresse,
                this.ZertifikatBeantragen.SendeImFehlerfallAlternativ,
                this.ZertifikatBeantragen.ErsatzverfahrenSmtp);
        }

        /// <summary>
        /// Builds the request and response file paths in the protocol directory. The Id and a UTC
        /// timestamp of the request time go into the names, so both files share a stem. Errors are
        /// returned in fehler and shown in dialog mode.
        /// </summary>
        private bool TryCreateRequestAndResponseDateien(out string requestPfad, out string responsePfad, out string fehler, IWin32Window owner)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // The out values are set before the try, so they are defined on every exit.
            fehler = string.Empty;
            requestPfad = responsePfad = string.Empty;

            try
            {
                // IMMER im protokoll Verzeichnis ablegen, denn im Zertifikatsverzeichnis dürfen nur notwendige Zertifikat-Verwaltungsdateien liegen!
                string dir = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll;
                string certificateId = this.ZertifikatBeantragen.Zertifikat.Antrag.Id;
                // The timestamp comes from AntragGestelltAm, so the request time must be set
                // before this is called. VersendeAntragAnOstc does that.
                string certificateTimestamp = SolratiaFunctions.SolratiaFunctions.GetUtcDateForFileName(this.ZertifikatBeantragen.Zertifikat.Antrag.AntragGestelltAm);

                // Request-Datei im Protkollverzeichnis ablegen
                requestPfad = Path.Combine(dir, $"OstcAntragRequest_{certificateId}_{certificateTimestamp}.xml");

                // Response-Datei im Protkollverzeichnis ablegen
                responsePfad = Path.Combine(dir, $"OstcAntragResponse_{certificateId}_{certificateTimestamp}.xml");

                // Only paths are built here. No file is created.
                return true;
            }
            catch (Exception e)
            {
                // The error goes to fehler and, in dialog mode, into a dialog.
                fehler = e.Message;
                this.ZeigeFehlerDialog(owner, "Die Zertifizierungsanfrage kann nicht übertragen werden! " + e.Message);

                return false;
            }
        }

        /// <summary>
        /// Checks the company step for the current form and updates the progress icons.
        /// </summary>
        private bool VerifyCompany()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragFirmaForm antragFirmaForm)
            {
                return false;
            }

            // Saves and checks the company data.
            bool result = this.PruefeFirma(antragFirmaForm);
            this.ZeigeFortschrittAn();

            return result;
        }

        /// <summary>
        /// Checks the contact step for the current form and updates the progress icons.
        /// </summary>
        private bool VerifyContactPerson()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragAnsprechpartnerForm antragAnsprechpartnerForm)
            {
                return false;
            }

            bool result = this.PruefeAnsprechpartner(antragAnsprechpartnerForm);
            this.ZeigeFortschrittAn();

            return result;
        }

        /// <summary>
        /// Checks whichever configuration form is current and, if valid, runs a test transmission
        /// without the fallback. An unknown form type fails.
        /// </summary>
        private bool VerifyDeliveryConfiguration()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is AntragHttpForm antragHttpForm)
            {
                // HTTP branch: form check first, then the test.
                bool result = this.PruefeHttp(antragHttpForm);

                // wenn der Test des Versandes nicht will, dann auch hier angeben, dass lieber verbessert werden soll
                if (result)
                {
                    result = this.TesteVersandArt(false);
                }

                this.ZeigeFortschrittAn();
                return result;
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is AntragSmtpForm antragSmtpForm)
            {
                // SMTP branch, for the main transmission.
                bool result = this.PruefeSmtp(antragSmtpForm, false);

                // wenn der Test des Versandes nicht will, dann auch hier angeben, dass lieber verbessert werden soll
                if (result)
                {
                    result = this.TesteVersandArt(false);
                }

                this.ZeigeFortschrittAn();
                return result;
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)
            {
                // Output directory branch.
                bool result = this.PruefeVerzeichnisAusgabe(antragVerzeichnisAusgabeForm);

                // wenn der Test des Versandes nicht will, dann auch hier angeben, dass lieber verbessert werden soll
                if (result)
                {
                    result = this.TesteVersandArt(false);
                }

                this.ZeigeFortschrittAn();
                return result;
            }

            // Any other form at this position fails the step.
            return false;
        }

        /// <summary>
        /// Checks the SMTP fallback form and, if valid, tests the transmission including the
        /// fallback.
        /// </summary>
        private bool VerifyDeliveryReplacement()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragSmtpForm antragSmtpForm)
            {
                return false;
            }

            // The fallback settings are checked, not the main ones.
            bool result = this.PruefeSmtp(antragSmtpForm, true);
            this.ZeigeFortschrittAn();

            // wenn der Test des Versandes nicht will, dann auch hier angeben, dass lieber verbessert werden soll
            if (result)
            {
                // true asks the transmission service to include the fallback in the test.
                result = this.TesteVersandArt(true);
            }

            this.ZeigeFortschrittAn();

            return result;
        }

        /// <summary>
        /// Verifies the validity of the current identifier based on system configuration and variant type.
        /// </summary>
        /// <param name="isZaHlStelle">Output parameter that indicates whether the identifier is a ZAHL-Stelle</param>
        /// <returns><see langword="true"/> if the identifier is valid; otherwise, <see langword="false"/></returns>
        private bool VerifyId(out bool isZaHlStelle)
        {
            // Both must exist because the Id is read from the application.
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Set true only when the Id passes as a paying-office number.
            isZaHlStelle = false;

            bool idGueltig = false;

            // AG-Prüfung der Nummern
            if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
            {
                // With checking switched on, AG accepts four number types, tried in order:
                // operating number, sender number, university number, paying-office number. Sender
                // and university numbers can be refused by options before any of them is tried.
                if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit)
                {
                    // Diese prüfung wird gemacht, damit das Institutionskennzeichen nicht mit der Betriebsnummer verwechselt wird
                    if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsANumberAllowed == false
                        && AbsenderNummer.IsValid(this.ZertifikatBeantragen.Zertifikat.Antrag.Id))
                    {
                        // A sender number is refused when the option does not allow it, even
                        // though it would otherwise pass.
                        return false;
                    }

                    if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsHNumberAllowed == false
                        && HochschulNummer.IsValid(this.ZertifikatBeantragen.Zertifikat.Antrag.Id))
                    {
                        // A university number is refused when the option does not allow it.
                        return false;
                    }

                    // The later number types are tried only while the Id is still not valid.
                    idGueltig = BetriebsNummer.IsValid(this.ZertifikatBeantragen.Zertifikat.Antrag.Id);

                    if (!idGueltig)
                    {
                        idGueltig = AbsenderNummer.IsValid(this.ZertifikatBeantragen.Zertifikat.Antrag.Id);
                    }

                    if (!idGueltig)
                    {
                        idGueltig = HochschulNummer.IsValid(this.ZertifikatBeantragen.Zertifikat.Antrag.Id);
                    }

                    if (!idGueltig)
                    {
                        // The chained assignment marks the paying-office case, and IdGueltig then
                        // asks for confirmation.
                        idGueltig = isZaHlStelle = ZahlstellenNummer.IsValid(this.ZertifikatBeantragen.Zertifikat.Antrag.Id);
                    }
                }
                else
                {
                    // With checking switched off, IdNummer.IsValid is called with length 8 and the
                    // variant's label.
                    idGueltig = IdNummer.IsValid(this.ZertifikatBeantragen.Zertifikat.Antrag.Id, 8,
                        FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.ArtikelGrossUndIdBezeichnung);
                }
            }

            // The LE variant is checked on its own. A variant that is neither AG nor LE leaves the
            // result false.
            if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
            {
                if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit)
                {
                    // die Nummer besteht aus 9 Ziffern
                    idGueltig = InstitutionsKennzeichen.IsValid(this.ZertifikatBeantragen.Zertifikat.Antrag.Id);
                }
                else
                {
                    // With checking off, IdNummer.IsValid is called with length 9.
                    idGueltig = IdNummer.IsValid(this.ZertifikatBeantragen.Zertifikat.Antrag.Id, 9,
                        FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.ArtikelGrossUndIdBezeichnung);
                }
            }

            return idGueltig;
        }

        /// <summary>
        /// Checks the password step for the current form and updates the progress icons.
        /// </summary>
        private bool VerifyPassWord()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragKennwortForm antragKennwortForm)
            {
                return false;
            }

            bool result = this.PruefeKennwort(antragKennwortForm);
            this.ZeigeFortschrittAn();

            return result;
        }

        /// <summary>
        /// Completes the invoice address of a follow-up request that has an invoice e-mail. Missing
        /// fields are copied from the application, and if the address is still invalid, a dialog
        /// asks for the rest in dialog mode.
        /// </summary>
        private bool VerifyRechnungsAdresse()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // New requests, and follow-ups without an invoice e-mail, skip the check and pass.
            if (!this.ZertifikatBeantragen.IsFolgeAntrag || string.IsNullOrWhiteSpace(this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse?.Email))
            {
                // wir ignorieren einfach
                return true;
            }

            Zertifikat zertifikat = this.ZertifikatBeantragen.Zertifikat;
            Ostc.Extra.Rechnungsadresse rechnungsadresse = zertifikat.RechnungsAdresse;

            // An address that is already valid passes without changes.
            if (rechnungsadresse.IsValid(out FieldType fieldError, out string err))
            {
                return true;
            }

            // The checker's text is logged before the application data is copied in.
            this.Logger.LogDebug("VerifyRechnungsAdresse: {Info} -> Antragdaten in die Rechnungsadresse übernehmen", err);

            SOLRATIA.dakota.ZertifizierungsAntrag.ZertifizierungsAntrag zertifizierungsAntrag = zertifikat.Antrag;

            // Set missing address fields
            if (string.IsNullOrWhiteSpace(rechnungsadresse.Vorname))
            {
                // Each blank field is filled from the matching application field. Filled fields
                // stay as they are, and the post box is not filled.
                rechnungsadresse.Vorname = zertifizierungsAntrag.VornameAnsprechPartner;
            }

            if (string.IsNullOrWhiteSpace(rechnungsadresse.Nachname))
            {
                rechnungsadresse.Nachname = zertifizierungsAntrag.NachnameAnsprechPartner;
            }

            if (string.IsNullOrWhiteSpace(rechnungsadresse.Firma))
            {
                rechnungsadresse.Firma = zertifizierungsAntrag.Institution;
            }

            if (string.IsNullOrWhiteSpace(rechnungsadresse.Strasse))
            {
                rechnungsadresse.Strasse = zertifizierungsAntrag.Strasse;
            }

            if (string.IsNullOrWhiteSpace(rechnungsadresse.Hausnummer))
            {
                rechnungsadresse.Hausnummer = zertifizierungsAntrag.HausNummer;
            }

            if (string.IsNullOrWhiteSpace(rechnungsadresse.Laenderkennzeichen))
            {
                rechnungsadresse.Laenderkennzeichen = zertifizierungsAntrag.Land;
            }

            if (string.IsNullOrWhiteSpace(rechnungsadresse.Postleitzahl))
            {
                rechnungsadresse.Postleitzahl = zertifizierungsAntrag.Postleitzahl;
            }

            if (string.IsNullOrWhiteSpace(rechnungsadresse.Ort))
            {
                rechnungsadresse.Ort = zertifizierungsAntrag.Ort;
            }

            // dialog for some more data

            if (rechnungsadresse.IsValid(out _, out err))
            {
                // After copying, a valid address passes without asking.
                return true;
            }

            // Outside dialog mode the missing data cannot be asked for, so the step fails with an
            // error log entry.
            if (!this.DialogModus)
            {
                this.Logger.LogError("VerifyRechnungsAdresse: {Info} -> Anwender muss Daten ergänzen", err);
                return false;
            }

            using RechnungsEmpfaengerForm form = new RechnungsEmpfaengerForm(this.FormularHelper, this.MessageBoxService, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);

            // Initialize form controls with current address data
            form.txtVorname.Text = rechnungsadresse.Vorname;
            // The dialog starts with the merged values.
            form.txtNachname.Text = rechnungsadresse.Nachname;
            form.txtInstitution.Text = rechnungsadresse.Firma;
            form.txtStrasse.Text = rechnungsadresse.Strasse;
            form.txtHausNummer.Text = rechnungsadresse.Hausnummer;
            form.txtPostfach.Text = rechnungsadresse.Postfach;
            form.txtLand.Text = rechnungsadresse.Laenderkennzeichen;
            form.txtPLZ.Text = rechnungsadresse.Postleitzahl;
            form.txtOrt.Text = rechnungsadresse.Ort;

            // Display validation comment
            form.HasError(err, fieldError);

            // Show dialog
            DialogResult dialogResult = form.ShowDialog(this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular);

            // The dialog result is logged at debug level.
            this.Logger.LogDebug("VerifyRechnungsAdresse, dialogResult: {DialogResult}", dialogResult);

            // Handle dialog result
            if (dialogResult != DialogResult.OK)
            {
                // Anything but OK fails the step, and the merged values stay on the address.
                return false;
            }

            // Save updated values back to the certificate request
            rechnungsadresse.Vorname = form.txtVorname.Text;
            // The edited values from the dialog replace the address fields.
            rechnungsadresse.Nachname = form.txtNachname.Text;
            rechnungsadresse.Firma = form.txtInstitution.Text;
            rechnungsadresse.Strasse = form.txtStrasse.Text;
            rechnungsadresse.Hausnummer = form.txtHausNummer.Text;
            rechnungsadresse.Postfach = form.txtPostfach.Text;
            rechnungsadresse.Laenderkennzeichen = form.txtLand.Text;
            rechnungsadresse.Postleitzahl = form.txtPLZ.Text;
            rechnungsadresse.Ort = form.txtOrt.Text;

            // The dialog values are taken without another call to IsValid here.
            return true;
        }

        /// <summary>
        /// Checks the process number step for the current form and updates the progress icons.
        /// </summary>
        private bool VerifyVorgang()
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragRegistrierungVorgang antragRegistrierungVorgang)
            {
                return false;
            }

            bool result = this.PruefeVorgang(antragRegistrierungVorgang);
            this.ZeigeFortschrittAn();

            return result;
        }

        /// <summary>
        /// Builds the request XML and sends it with the transfer dialog. On success the order
        /// number and status are stored. uebertragungFehlGeschlagen is true only when the dialog
        /// itself reports a failed transfer.
        /// </summary>
        private bool VersendeAntragAnOstc(IWin32Window antragOstcForm, out bool uebertragungFehlGeschlagen)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            // Follow-up requests are logged with a placeholder instead of the Guid process number,
            // because they do not send one.
            this.Logger.LogInformation(
                "VersendeAntragAnOstc; Antragsart: {Antragsart}, Guid-Vorgangsnummer: {GuidVorgangsnummer}",
                this.ZertifikatBeantragen.IsFolgeAntrag ? "Folgeantrag" : "Erstantrag",
                this.ZertifikatBeantragen.IsFolgeAntrag
                    ? "LEER (bei Folgeantrag ok)"
                    : this.ZertifikatBeantragen.Zertifikat.Antrag.VorgangsnummerGuid);

            // Every early return before the dialog leaves this flag false, so VersendeSchluessel
            // does not offer the alternative route for those failures.
            uebertragungFehlGeschlagen = false;

            //Datum und Uhrzeit werden im aktiven Zertifikat eingetragen
            this.ZertifikatBeantragen.Zertifikat.Antrag.AntragGestelltAm = DateTime.Now;

            // AntragGestelltAm has been set at this point, because the payload's date and time and
            // the file names below are derived from it.
            object ostcAntrag = this.GetOstcAntragsDaten(this.ZertifikatBeantragen);
            // Sender, receiver and application data for the transfer.
            TransportDaten data = this.GetOstcTransportDaten();

            // crypted the data if neccessary
            VerschluesselungsParameter cryptParams = this.GetVerschluesselungsParameter();
            // AG selects the employer method and every other variant the service-provider method.
            Procedure anwendung = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? Procedure.Arbeitgeberverfahren : Procedure.Leistungserbringerverfahren;

            // Path errors have already been shown by TryCreateRequestAndResponseDateien.
            if (!this.TryCreateRequestAndResponseDateien(out string xmlRequestDatei, out string xmlResponseDatei, out string err, antragOstcForm))
            {
                this.Logger.LogWarning("Fehler beim Erzeugen der Datei-Pfade: {Fehler}", err);
                return false;
            }

            // Writes the request XML, encrypted when cryptParams is not null.
            if (this.Ostc.AntragErzeugen(xmlRequestDatei, anwendung, ostcAntrag, data, cryptParams, out err) == false)
            {
                this.ZeigeFehlerDialog(antragOstcForm, err);
                this.Logger.LogWarning("{Warning}", err);

                return false;
            }

            using OstcVersandForm ostcVersandForm = this.GetOstcVersandForm(xmlRequestDatei, xmlResponseDatei);
            // The dialog performs the transfer. Its result is read after it closes.
            ostcVersandForm.ShowDialog(antragOstcForm);

            uebertragungFehlGeschlagen = !ostcVersandForm.UebertragungErfolgreich;

            // A failed transfer is logged and protocolled with the dialog's error message.
            if (uebertragungFehlGeschlagen)
            {
                this.Logger.LogWarning("{Warning}", ostcVersandForm.FehlerMeldung);
                this.ProtokolliereZertifizierungsAntrag(
                    this.ZertifikatBeantragen.IsFolgeAntrag ? DakotaConstant.ActionType.ZertifizierungsFolgeAntragStellen : DakotaConstant.ActionType.ZertifizierungsAntragStellen,
                    this.ZertifikatBeantragen.Zertifikat,
                    this.ZertifikatBeantragen.Guid,
                    ostcVersandForm.FehlerMeldung,
                    false);

                return false;
            }

            // An empty order number fails the send even after a successful transfer. The failure
            // flag stays false, so no alternative route is offered.
            if (string.IsNullOrWhiteSpace(this.Ostc.AuftragsNummer))
            {
                this.Logger.LogError("Die Ostc-Auftragsnummer ist leer");
                return false;
            }

            // The order number and status from the reply are stored in the application.
            this.ZertifikatBeantragen.Zertifikat.Antrag.AuftragsNummer = this.Ostc.AuftragsNummer;
            this.ZertifikatBeantragen.Zertifikat.Antrag.HasMeldestellenStatus = this.Ostc.HasMeldestellenStatus;

            // The check avoids building the log arguments when information logging is off.
            if (this.Logger.IsEnabled(LogLevel.Information))
            {
                this.Logger.LogInformation(
                    "VersendeAntragAnOstc: AuftragsNummer: {AuftragsNummer}, MeldestellenStatus: {MeldestellenStatus}",
                    this.ZertifikatBeantragen.Zertifikat.Antrag.AuftragsNummer,
                    this.ZertifikatBeantragen.Zertifikat.Antrag.HasMeldestellenStatus);

                this.Logger.LogInformation("VersendeAntragAnOstc: ok");
            }

            return true;
        }

        /// <summary>
        /// Runs the send step. It sends online when no order number exists yet, offers the
        /// alternative route after a failed transfer, then saves the request, writes the protocol
        /// entry and refreshes the registration data.
        /// </summary>
        private bool VersendeSchluessel(AntragOstcSendenForm antragOstcForm)
        {
            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            if (this.ZertifikatBeantragen.Zertifikat is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen.Zertifikat ist null.");
            }

            this.Logger.LogInformation("VersendeSchluessel");

            Zertifikat zertifikat = this.ZertifikatBeantragen.Zertifikat;

            // Sending is skipped when the request already went through the alternative route or
            // already has an order number. A repeated Weiter after a save failure therefore only
            // retries the save.
            if (!this.ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt && zertifikat.Antrag.AuftragsNummer.IsEmpty())
            {
                // versuch, per OSTC zu schicken
                if (!this.VersendeAntragAnOstc(antragOstcForm, out bool uebertragungFehlgeschlagen))
                {
                    // hat es geklappt?
                    if (!uebertragungFehlgeschlagen || !this.DialogModus)
                    {
                        // Failures other than a failed transfer, and any failure outside dialog
                        // mode, end here.
                        return false;
                    }

                    // wenn im fehlerfall alternative gewünscht: dialog aufrufen, obs gut ist, wenn alles neue geändert wird
                    if (!this.SendeImFehlerfallAlternativ() || !this.BestaetigeAlternativVersand(antragOstcForm))
                    {
                        // The alternative needs the fallback flag, which may be set here, and the
                        // user's Yes.
                        return false;
                    }

                    // A cancelled folder choice or a failed copy ends the step.
                    if (!this.SendeZertifizierungsAnfrageAlternativ(antragOstcForm))
                    {
                        return false;
                    }

                    this.Logger.LogInformation("Zertifizierungsanfrage alternativ versandt");

                    // jetzt auch setzen, dass die Antragsbestätigung andere Info gibt
                    this.ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt = true;

                    // The alternative route counts as confirmed at once, with the current time.
                    zertifikat.Antrag.AntragBestaetigtAm = DateTime.Now;
                }
            }

            // der versand hat geklappt, dann die binär-datei schreiben...
            if (!this.ZertifizierungsAntragSpeichern(antragOstcForm, zertifikat, out string err))
            {
                // The save failure is logged and protocolled with the action type of this request.
                this.Logger.LogWarning("{Warning}", err);
                this.ProtokolliereZertifizierungsAntrag(
                    this.HoleActionType(), zertifikat, this.ZertifikatBeantragen.Guid, err, false);

                // The page text changes to ask for another Weiter, which retries only the save.
                antragOstcForm.lblInfo.Text =
                    $"<b>Zertifizierungsdaten speichern</b><br><br>Ihre Zertifizierungsanfrage wurde erfolgreich an das " +
                    $"{DakotaConstant.SolratiaTrustCenter} übertragen!</b><br>" +
                    $"Ihre Zertifizierungsdaten müssen noch gespeichert werden.<br><br>" +
                    $"Wählen Sie jetzt <b>\"Weiter\"</b> aus, um dies zu tun.";

                return false;
            }

            // Success is protocolled before the registration refresh, so refresh failures do not
            // change the entry.
            this.ProtokolliereZertifizierungsAntrag(
                this.HoleActionType(), zertifikat, this.ZertifikatBeantragen.Guid, string.Empty, true);

            this.RegistrierungAntragGestelltBestaetigt();
            return true;
        }

        /// <summary>
        /// Text-change handler passed to the output directory form. It enables Weiter only while
        /// the directory box has text.
        /// </summary>
        private void VerzeichnisAusgabeTextChanged(object sender, EventArgs e)
        {
            if (this.AssistentFormular is null)
            {
                throw new InvalidOperationException("AssistentFormular ist null.");
            }

            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            // A form of another type at this position leaves the button alone.
            if (this.ZertifikatBeantragen.AntragsFormulare[(int)this.ZertifikatBeantragen.FormularIndex].Formular
                is not AntragVerzeichnisAusgabeForm form)
            {
                return;
            }

            this.AssistentFormular.cmdWeiter.Enabled = !form.txtVerzeichnis.Text.IsEmpty();
        }

        /// <summary>
        /// Shows the message only in dialog mode. Otherwise the caller's log entry is the only
        /// trace.
        /// </summary>
        private void ZeigeFehlerDialog(IWin32Window owner, string meldung)
        {
            if (this.DialogModus)
            {
                this.MessageBoxService.Show(owner, MessageBoxIcon.Information, meldung);
            }
        }

        /// <summary>
        /// Updates the two progress icons of the wizard, for the delivery part and the request
        /// part, from the current section. It does nothing outside dialog mode.
        /// </summary>
        private void ZeigeFortschrittAn()
        {
            if (this.DialogModus == false)
            {
                return;
            }

            if (this.AssistentFormular is null)
            {
                throw new InvalidOperationException("AssistentFormular ist null.");
            }

            if (this.ZertifikatBeantragen is null)
            {
                throw new InvalidOperationException("ZertifikatBeantragen ist null.");
            }

            switch (this.ZertifikatBeantragen.FormularIndex)
            {
                // The intro hides both icons and both labels.
                case RequestSection.Intro:
                    {
                        this.AssistentFormular.picVersandArt.Visible = false;
                        this.AssistentFormular.picZertifizierungsAntrag.Visible = false;
                        this.AssistentFormular.lblVersandart.Visible = false;
                        this.AssistentFormular.lblZertifizierungsAntrag.Visible = false;

                        break;
                    }
                // The delivery steps set the delivery icon to the first image of the list.
                case RequestSection.VersandArtAuswaehlen:
                case RequestSection.VersandArtKonfigurieren:
                case RequestSection.ErsatzVerfahrenKonfigurieren:
                    {
                        this.AssistentFormular.picVersandArt.Visible = true;
                        this.AssistentFormular.picZertifizierungsAntrag.Visible = true;
                        this.AssistentFormular.lblVersandart.Visible = true;
                        this.AssistentFormular.lblZertifizierungsAntrag.Visible = true;
                        this.AssistentFormular.picVersandArt.Image = this.AssistentFormular.imgFortschritt.Images[0];
                        this.AssistentFormular.picZertifizierungsAntrag.Visible = false;

                        break;
                    }
                // The portal steps show only the request icon, with the first image, and hide the
                // delivery icon.
                case RequestSection.RegistrierungPortal:
                case RequestSection.RegistrierungVorgang:
                    {
                        this.AssistentFormular.picZertifizierungsAntrag.Visible = true;
                        this.AssistentFormular.picZertifizierungsAntrag.Image = this.AssistentFormular.imgFortschritt.Images[0];
                        this.AssistentFormular.lblZertifizierungsAntrag.Visible = true;

                        this.AssistentFormular.picVersandArt.Visible = false;
                        this.AssistentFormular.lblVersandart.Visible = false;

                        break;
                    }
                // From the company step on, the delivery icon gets the second image and the
                // request icon the first.
                case RequestSection.Firma:
                case RequestSection.AnsprechPartner:
                case RequestSection.Kennwort:
                case RequestSection.ZusammenFassung:
                case RequestSection.Schluessel:
                case RequestSection.OstcVersenden:
                case RequestSection.VersandErfolgreich:
                case RequestSection.Sicherung:
                case RequestSection.OstcBestaetigen:
                    {
                        this.AssistentFormular.picZertifizierungsAntrag.Visible = true;
                        this.AssistentFormular.lblZertifizierungsAntrag.Visible = true;
                        this.AssistentFormular.picVersandArt.Image = this.AssistentFormular.imgFortschritt.Images[1];
                        this.AssistentFormular.picZertifizierungsAntrag.Image = this.AssistentFormular.imgFortschritt.Images[0];

                        break;
                    }
                // The final page sets both icons to the second image and leaves their visibility
                // as it was.
                case RequestSection.Fertig:
                    {
                        this.AssistentFormular.picVersandArt.Image = this.AssistentFormular.imgFortschritt.Images[1];
                        this.AssistentFormular.picZertifizierungsAntrag.Image = this.AssistentFormular.imgFortschritt.Images[1];

                        break;
                    }
                default:
                    {
                        // Any RequestSection value not listed above throws, just like in
                        // FuelleFormular.
                        throw new InvalidDataException(
                            $"Der Formularindex {this.ZertifikatBeantragen.FormularIndex} hat einen ungültigen Wert.");
                    }
            }
        }

        /// <summary>
        /// Shows the output directory hint in a modal dialog that is disposed afterwards.
        /// </summary>
        private void ZeigeVerzeichnisAusgabeHinweisAn(IWin32Window owner, string hinweis)
        {
            using VerzeichnisAusgabeHinweisForm form = new VerzeichnisAusgabeHinweisForm(this.FormularHelper, this.MessageBoxService, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
            
            // The hint is HTML built by SendeZertifizierungsAnfragePerVerzeichnisAusgabe.
            form.lblInfo.Text = hinweis;
            form.ShowDialog(owner);
        }

        /// <summary>
        /// Saves the request: first the file "Zert.ini" in the certificate directory, then the
        /// configuration entry with question and answer, then the global certificate list. On
        /// success the list entry with the same number is replaced.
        /// </summary>
        private bool ZertifizierungsAntragSpeichern(IWin32Window owner, Zertifikat aktivesZertifikat, out string err)
        {
            // The file lives in the certificate directory made by GetZertifikatsVerzeichnis.
            string zertifizierungsAntragDatei = Path.Combine(aktivesZertifikat.ZertifikatsVerzeichnis, "Zert.ini");

            // Dann die Binär-Datei schreiben
            if (!aktivesZertifikat.SetZertifikat(zertifizierungsAntragDatei, out err))
            {
                // Each save failure shows the same lead sentence with the error in dialog mode and
                // returns false.
                if (this.DialogModus)
                {
                    string info = "Der Zertifizierungsantrag kann nicht gespeichert werden! " + err;

                    this.MessageBoxService.Show(owner, MessageBoxIcon.Information, info);
                }

                return false;
            }

            // nun die config.dat schreiben
            Zertifikate zertifikate = new Zertifikate(this.ServiceProvider, FunktionenCore.FunktionenCore.GetSystemVerzeichnis, this.Helper,
                this.CryptServices, FunktionenCore.FunktionenCore.KonfigurationGesamt.DefaultWerte);

            // A new certificate manager is created for this save, using the global system
            // directory and default values.
            if (!zertifikate.SetzeZertifikat(
                    aktivesZertifikat.ZertifikatsVerzeichnis,
                    aktivesZertifikat.Bezeichnung,
                    aktivesZertifikat.Sicherheitsfrage,
                    aktivesZertifikat.Sicherheitsantwort, out err))
            {
                // If this second save fails, the file written above stays on disk.
                if (this.DialogModus)
                {
                    string info = "Der Zertifizierungsantrag kann nicht gespeichert werden! " + err;

                    this.MessageBoxService.Show(owner, MessageBoxIcon.Information, info);
                }

                return false;
            }

            // üprüfen, ob es die Liste schon gibt
            Zertifikat? z = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe
                .Where(z => !z.IstGeloescht)
                .FirstOrDefault(z => z.ZertifikatsNummer == aktivesZertifikat.ZertifikatsNummer);

            // An earlier entry with the same number is removed first, so a retried save does not
            // add the certificate twice.
            if (z is not null)
            {
                FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Remove(z);
                FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AnzahlZertifikate--;
            }

            // ... und anschließend wieder einfügen
            FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Add(aktivesZertifikat);
            // Example: with 2 listed certificates, a first save gives 3. A repeated save removes
            // and adds again, and the count stays 3.
            FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AnzahlZertifikate++;

            return true;
        }

        #endregion
    }
}
