/*
 * Builds and submits the program's licence registration. It assembles a RegisterRequest from the
 * stored registration data, the global configuration in FunktionenCore, a hash and version list of
 * the program directory's files, and machine data from RegHelper, then writes it encrypted to
 * Registrierung.xml in the system directory. RegistriereDakota is the interactive path:
 * FuelleRegistrierdaten, then the prefilled or user-completed RegistrierungForm, then
 * LeseRegistrierungsFormular, saving, and SendeAnfrageAnServer, which falls back to an answer-file
 * exchange through AntwortDateiForm. AntwortDateiGueltig accepts such an answer file only if its
 * RegistrierungsId matches the saved request. State is shared through the static FunktionenCore
 * (RegistrierDatum, StammdatenServerResponse) and the long-lived _registrierungCore.
 */
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.RegHelper;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Diagnostics;
using System.Reflection;
using System.Linq;
using VerEntSchluesseln = SOLRATIA.dakota.Helper.VerEntSchluesseln;

namespace SOLRATIA.dakota.DakotaGui
{
    /// <summary>
    /// Coordinates registration between the stored file, the GUI forms and the Stammdaten server
    /// connection; most public methods report failure as a false return with a German message in an
    /// out string rather than by throwing.
    /// </summary>
    public class Registrierung
    {
        private readonly IMessageBoxService _messageBoxService;

        private readonly IServiceProvider _serviceProvider;

        private readonly FormularHelper _formularHelper;

        private readonly Microsoft.Extensions.Logging.ILogger<Registrierung> _logger;

        private readonly Helper.Helper _helper;

        /// <summary>
        /// Created once in the constructor and reused by IstRegistriert and FuelleRegistrierdaten;
        /// FuelleRegistrierdaten rewrites its Lizenznummer from the current configuration before
        /// each read, so that change persists for later IstRegistriert calls.
        /// </summary>
        private RegistrierungCore _registrierungCore;

        private readonly StammdatenServices _stammdatenServices;

        /// <summary>
        /// Shared by every read and write of Registrierung.xml and of answer files, so they all use
        /// the same encryption.
        /// </summary>
        private readonly VerEntSchluesseln _verEntSchluesseln;

        public Registrierung(IServiceProvider serviceProvider, Helper.Helper helper, StammdatenServices stammdatenServices)
        {
            // All three dependencies are checked before use because the services below are
            // resolved through serviceProvider and the helper is handed on to RegistrierungCore
            // and VerEntSchluesseln.
            ArgumentNullException.ThrowIfNull(serviceProvider, nameof(serviceProvider));
            ArgumentNullException.ThrowIfNull(helper, nameof(helper));
            ArgumentNullException.ThrowIfNull(stammdatenServices, nameof(stammdatenServices));

            _serviceProvider = serviceProvider;
            _helper = helper;
            _stammdatenServices = stammdatenServices;
            _logger = _serviceProvider.GetRequiredService<Microsoft.Extensions.Logging.ILogger<Registrierung>>();
            _messageBoxService = _serviceProvider.GetRequiredService<IMessageBoxService>();
            _formularHelper = _serviceProvider.GetRequiredService<FormularHelper>();
            // The certificate list, system directory and licence number are taken from the static
            // configuration at construction time; methods that must see the current configuration
            // build a fresh RegistrierungCore instead.
            _registrierungCore = new RegistrierungCore(_serviceProvider, _helper, FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
            {
                SystemVerzeichnis = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path,
                Lizenznummer = FunktionenCore.FunktionenCore.KonfigurationGesamt.Lizenznummer
            };

            _verEntSchluesseln = new VerEntSchluesseln(_helper);
        }

        /// <summary>
        /// Rewrites Registrierung.xml from the stored request with current configuration,
        /// certificates, file hashes and hardware data, under a new RegistrierungsId; returns false
        /// with err set when reading, certificate selection, the file scan or encryption fails.
        /// </summary>
        public bool AktualisiereRegistrierDaten(out DateTime? registrierDatum, out string err)
        {
            err = string.Empty;
            registrierDatum = null;

            KonfigurationGesamt konfiguration = FunktionenCore.FunktionenCore.KonfigurationGesamt;

            // A fresh core is built from the configuration as it is now rather than using
            // _registrierungCore, so licence number and certificate list are current.
            RegistrierungCore registrierungCore = new RegistrierungCore(_serviceProvider, _helper, konfiguration.Zertifikate.ZertifikatsListe)
            {
                SystemVerzeichnis = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path,
                Lizenznummer = konfiguration.Lizenznummer
            };

            // Unlike FuelleRegistrierdaten, the registered and changed flags are discarded here;
            // the file is rewritten whether or not it was already registered.
            if (!registrierungCore.LeseRegistrierDaten(out RegisterRequest registerRequest, out bool _, out bool _, out registrierDatum, out err))
            {
                return false;
            }

            if (registerRequest.Lizenzdaten == null)
            {
                // Picks a certificate flagged as standard, or any certificate when the list holds
                // exactly one; with two certificates and neither flagged, nothing matches and the
                // method fails.
                ZertifikatsDatenRegistrierung? standardZertifikat = registerRequest.Zertifikate?.FirstOrDefault(z => z.IstStandardZertifikat || registerRequest.Zertifikate?.Count == 1);
                if (standardZertifikat == null)
                {
                    err = "Die Registrierdatei enthält keine Zertifikate!";
                    return false;
                }

                registerRequest.Lizenzdaten = CreateLizenzdaten(standardZertifikat.ZertifizierungsAntrag);
            }

            // Cleanup runs after Lizenzdaten is guaranteed, so the certificate-specific fields are
            // stripped from both a stored and a newly copied Lizenzdaten.
            registerRequest = CleanupLizenzdaten(registerRequest);
            registerRequest.RegistrierungsId = _helper.GetGuid();
            // The previous number is recorded only when it differs ignoring case: stored "abc"
            // with configured "ABC" gives null, stored "A1" with configured "B2" gives "A1"; the
            // next line then overwrites the number with the configured one.
            registerRequest.LizenznummerVorgaenger = string.Equals(registerRequest.Lizenznummer, konfiguration.Lizenznummer, StringComparison.InvariantCultureIgnoreCase) ? null : registerRequest.Lizenznummer;
            registerRequest.Lizenznummer = konfiguration.Lizenznummer;
            registerRequest.FreiFeld = konfiguration.Lizenz.FreiFeld;
            registerRequest.StammdatenVersion = konfiguration.Allgemein.Optionen.StammdatenVersion;
            registerRequest.Zertifikate = registrierungCore.GetZertifikatsListe();

            // GetAssemblies signals failure only through err, so a non-blank err aborts before
            // anything is written.
            registerRequest.Assemblies = GetAssemblies(out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            var r = new RegHelper.RegHelper();

            var hardwareInformationen = CreateHardwareInformation();

            // Only the current machine's hardware is stored, replacing any earlier list.
            registerRequest.HardwareInformationen = [hardwareInformationen];

            string patDateiRegistrierung = Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");
            if (!_verEntSchluesseln.Verschluesseln(typeof(RegisterRequest), registerRequest, patDateiRegistrierung, out err))
            {
                // A failed encryption may leave a partial file, so it is deleted.
                _helper.FileDelete(patDateiRegistrierung);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates an imported answer file: it must decrypt as a StammdatenServerResponse, pass
        /// the server connection's licence check, and carry the same RegistrierungsId as the
        /// request in registrierungsDatei; only then is the registration updated.
        /// </summary>
        public bool AntwortDateiGueltig(string antwortDatei, string registrierungsDatei, out string err)
        {
            if (!_verEntSchluesseln.Entschluesseln(antwortDatei, typeof(StammdatenServerResponse), out object? antwort, out err) || antwort == null)
            {
                return false;
            }

            StammdatenServerResponse response = (StammdatenServerResponse)antwort;
            // The licence result is checked before the registration file is even opened, so a
            // rejected licence fails regardless of the id match.
            if (!_stammdatenServices.StammdatenServerAnbindung.VerarbeiteLizenzPruefungsErgebnis(response, ref err))
            {
                _logger.LogError("{Fehler}", err);
                return false;
            }

            if (!_verEntSchluesseln.Entschluesseln(registrierungsDatei, typeof(RegisterRequest), out object? regObjekt, out err) || regObjekt == null)
            {
                // Decryption can report failure or yield null without a message; a fixed text is
                // substituted so the log and caller always get a non-blank err.
                if (string.IsNullOrWhiteSpace(err))
                {
                    err = "objekt ist NULL";
                }

                _logger.LogError("{Fehler}", err);
                return false;
            }

            RegisterRequest regAnfrage = (RegisterRequest)regObjekt;
            // Ordinal comparison means ids must match exactly, including case; this ties the
            // answer to the specific request that produced it, since each request gets a new GUID.
            if (!string.Equals(response.RegistrierungsId, regAnfrage.RegistrierungsId, StringComparison.Ordinal))
            {
                err = "Die Antwortdatei gehört nicht zu Ihrer Registrierung.";
                return false;
            }

            // The response is published globally before the registration is updated, so code
            // reading FunktionenCore sees the accepted answer.
            FunktionenCore.FunktionenCore.StammdatenServerResponse = response;
            _stammdatenServices.StammdatenServerAnbindung.AktualisiereRegistrierung(FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich, registrierungsDatei, response);
            // Both timestamps receive the same value, marking this import as a successful contact.
            _stammdatenServices.StammdatenServerAnbindung.LetzterVersuch = DateTime.Now;
            _stammdatenServices.StammdatenServerAnbindung.LetzterErfolgreicherVersuch = _stammdatenServices.StammdatenServerAnbindung.LetzterVersuch;
            return true;
        }

        /// <summary>
        /// Writes a registration marked as registered now and licence-enabled without contacting
        /// the server, then passes the file through AktualisiereRegistrierDaten, which reads it
        /// back and rewrites it with current data; any failing step deletes Registrierung.xml.
        /// </summary>
        public bool ErzeugeDummyRegistrierung(out string err)
        {
            string datei = Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");
            // The file is deleted even when only filling fails, so no stale registration remains
            // on the failure path.
            if (!FuelleRegistrierdaten(out RegisterRequest? registerRequest, out err))
            {
                _helper.FileDelete(datei);
                return false;
            }
            registerRequest.RegistriertAm = DateTime.Now;
            registerRequest.LizenzPruefung = LicenceValidationResult.LizenzFreigeschaltet;

            if (!_verEntSchluesseln.Verschluesseln(typeof(RegisterRequest), registerRequest, datei, out err))
            {
                _helper.FileDelete(datei);
                return false;
            }

            // Must run after the encrypted write above, because AktualisiereRegistrierDaten reads
            // the request back from that same file.
            if (!AktualisiereRegistrierDaten(out DateTime? _, out err))
            {
                _helper.FileDelete(datei);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reports whether a stored registration exists, is marked registered and has an enabled
        /// licence; also publishes the stored registration date globally as a side effect.
        /// </summary>
        public bool IstRegistriert()
        {
            bool vorhanden = _registrierungCore.LeseRegistrierDaten(out RegisterRequest registerRequest, out bool registriert, out bool _, out DateTime? registrierDatum, out string _);

            KonfigurationGesamt konfiguration = FunktionenCore.FunktionenCore.KonfigurationGesamt;

            // When registration is not required, the licence state is forced to enabled on the
            // in-memory copy only, so the result then depends solely on the file existing and
            // being marked registered.
            if (!konfiguration.UpdateServer.RegistrierungErforderlich)
            {
                registerRequest.LizenzPruefung = LicenceValidationResult.LizenzFreigeschaltet;
            }

            bool registriertOderGueltig = vorhanden && registriert && registerRequest.LizenzPruefung == LicenceValidationResult.LizenzFreigeschaltet;

            // Set whether or not the result is true, so a date from an incomplete registration is
            // still published.
            FunktionenCore.FunktionenCore.RegistrierDatum = registrierDatum;
            return registriertOderGueltig;
        }

        /// <summary>
        /// Interactive registration entry point. Returns true immediately when registration is not
        /// required or already valid; otherwise gathers data, possibly shows the form, saves the
        /// request and sends it. datenUebertragen tells the caller whether data reached the server
        /// or the user aborted the form.
        /// </summary>
        public bool RegistriereDakota(IWin32Window owner, out bool datenUebertragen)
        {
            datenUebertragen = false;

            KonfigurationGesamt konfiguration = FunktionenCore.FunktionenCore.KonfigurationGesamt;

            if (!konfiguration.UpdateServer.RegistrierungErforderlich || IstRegistriert())
            {
                return true;
            }

            // Failure is reported through HandleFehler, which shows a message box only in dialog
            // or OLE mode and always logs.
            if (!FuelleRegistrierdaten(out RegisterRequest? registerRequest, out string err))
            {
                HandleFehler(owner, err);
                return false;
            }

            var registrierungsForm = CreateRegistrierungsForm(registerRequest, out bool formularGefuellt);
            // The form is disposed when leaving this block, on every return path, including when
            // it was never shown.
            using (registrierungsForm)
            {
                // A form that could be prefilled from stored licence or standard-certificate data
                // is not shown at all; the stored values go straight into the request.
                if (!formularGefuellt)
                {
                    // Without prefilled data, execute mode and the programme-function exemption
                    // both end with false instead of prompting.
                    if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsExecuteModus)
                    {
                        return false;
                    }
                    if (FunktionenCore.FunktionenCore.IgnoriereRegistrierungBeiProgrammfunktion())
                    {
                        return false;
                    }

                    DialogResult dlgResult = registrierungsForm.ShowDialog(owner);
                    if (dlgResult != DialogResult.OK)
                    {
                        // Abort, unlike Cancel, sets datenUebertragen and a specific process exit
                        // code so callers can tell a deliberate cancellation of registration
                        // apart.
                        if (dlgResult == DialogResult.Abort)
                        {
                            datenUebertragen = true;
                            Environment.ExitCode = (int)ProgArg.ExitCode.RegistrierungAbgebrochen;
                        }
                        return false;
                    }
                }

                _logger.LogInformation("{DakotaVariante} wird mit den Zertifikatsdaten registriert", FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name);

                // The form fields are read even when the dialog was skipped; in that case they
                // hold the prefilled values.
                LeseRegistrierungsFormular(registrierungsForm, registerRequest);
                // FuelleLizenzdaten replaces the Lizenzdaten just read from the form with its own
                // result, and cleanup then strips certificate-specific fields from it.
                registerRequest.Lizenzdaten = RegistrierungCore.FuelleLizenzdaten(registerRequest);
                registerRequest = CleanupLizenzdaten(registerRequest);

                // A new core reads the certificate list from the current configuration rather than
                // from _registrierungCore.
                registerRequest.Zertifikate = new RegistrierungCore(_serviceProvider, _helper, konfiguration.Zertifikate.ZertifikatsListe).GetZertifikatsListe();

                registerRequest.Assemblies = GetAssemblies(out err);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    return false;
                }

                // Replaces the hardware list already set by FuelleRegistrierdaten with a freshly
                // gathered one.
                GetHardwareInformationen(registerRequest);

                string datei = Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");
                // The request is written to disk before sending, because SendeAnfrageAnServer
                // hands the file path, not the object, to the server connection.
                if (!SpeichereRegistrierungsDatei(registerRequest, datei, owner, out err))
                {
                    return false;
                }

                return SendeAnfrageAnServer(registerRequest, datei, owner, ref datenUebertragen, out _);
            }
        }

        /// <summary>
        /// Gathers motherboard, product key, user, install date, MAC, system disk, product UUID and
        /// operating-system values from a new RegHelper into one record; the same fields are
        /// collected by GetHardwareInformationen.
        /// </summary>
        private static HardwareInformation CreateHardwareInformation()
        {
            var r = new RegHelper.RegHelper();
            var hardwareInformationen = new HardwareInformation
            {
                MotherBoardId = r.MotherBoardId(),
                ProductKeyId = r.ProductKeyId(),
                BenutzerSid = r.BenutzerSid(),
                BenutzerName = r.BenutzerName(),
                InstallDate = r.InstallDate(),
                MacIds = r.MacIds(),
                SystemPlatteId = r.SystemPlatteId(),
                ComputerSystemProductUuid = r.ComputerSystemProductUuid(),
                BetriebsSystem = new BetriebsSystem
                {
                    Bezeichnung = r.BetriebsSystemBezeichnung(),
                    Architektur = r.BetriebsSystemArchitektur(),
                    Version = r.BetriebsSystemVersion(),
                    ServicePack = r.BetriebsSystemServicePack()
                }
            };

            return hardwareInformationen;
        }

        /// <summary>
        /// Strips validation state and certificate-application details before the request is
        /// written; the request is changed in place and the same instance is returned.
        /// </summary>
        private RegisterRequest CleanupLizenzdaten(RegisterRequest registerRequest)
        {
            // Cleared on every call, even when no Lizenzdaten exist.
            registerRequest.LizenzPruefung = null;

            SOLRATIA.dakota.ZertifizierungsAntrag.ZertifizierungsAntrag? howdy = registerRequest.Lizenzdaten;

            if (howdy == null)
            {
                return registerRequest;
            }

            // These fields describe the certificate application and its processing rather than the
            // licensee's address and contact, and are removed from the licence copy.
            howdy.IsImported = null;
            howdy.KeyBitLength = null;
            howdy.VerschluesselungsVerfahren = null;
            howdy.ZertifikatGueltigVon = null;
            howdy.ZertifikatGueltigBis = null;
            howdy.AntragBestaetigtAm = null;
            howdy.AntragGestelltAm = null;
            howdy.AuftragsNummer = null;
            howdy.Signaturalgorithmus = null;
            howdy.VorgangsnummerGuid = null;
            howdy.ZertifizierungsAntwortEingelesenAm = null;
            howdy.AnredeAnsprechPartner = null!;
            howdy.AnsprechPartner = null!;

            // A fax entry is kept only if it has a number; null or blank numbers drop the whole
            // Telefax object.
            if (string.IsNullOrWhiteSpace(howdy.Telefax?.Nummer))
            {
                howdy.Telefax = null!;
            }

            return registerRequest;
        }

        /// <summary>
        /// Copies only address and contact data from a certificate's application into a new object;
        /// phone and e-mail become new objects holding just the number or address, so the
        /// certificate's own instances are not shared.
        /// </summary>
        private SOLRATIA.dakota.ZertifizierungsAntrag.ZertifizierungsAntrag CreateLizenzdaten(SOLRATIA.dakota.ZertifizierungsAntrag.ZertifizierungsAntrag zertifikat)
        {
            var standardzertifikat = new SOLRATIA.dakota.ZertifizierungsAntrag.ZertifizierungsAntrag()
            {
                Id = zertifikat.Id,
                Institution = zertifikat.Institution,
                Strasse = zertifikat.Strasse,
                HausNummer = zertifikat.HausNummer,
                Land = zertifikat.Land,
                Postleitzahl = zertifikat.Postleitzahl,
                Ort = zertifikat.Ort,
                Telefon = zertifikat.Telefon == null ? new TeleKommNr() : new TeleKommNr { Nummer = zertifikat.Telefon.Nummer },
                AnredeAnsprechPartner = string.Empty,
                VornameAnsprechPartner = zertifikat.VornameAnsprechPartner,
                NachnameAnsprechPartner = zertifikat.NachnameAnsprechPartner,
                AnsprechPartner = zertifikat.VornameAnsprechPartner + " " + zertifikat.NachnameAnsprechPartner,
                EmailAdresse = zertifikat.EmailAdresse == null ? new EmailAdresse() : new EmailAdresse { Adresse = zertifikat.EmailAdresse.Adresse },
            };

            return standardzertifikat;
        }

        /// <summary>
        /// Creates the registration form, lets DakotaGui set up the backup-import button with its
        /// tooltip and images, and prefills it; the caller owns and must dispose the returned form.
        /// </summary>
        private RegistrierungForm CreateRegistrierungsForm(RegisterRequest registerRequest, out bool formularGefuellt)
        {
            var dakotaGui = _serviceProvider.GetRequiredService<DakotaGui>();
            RegistrierungForm registrierungForm = new RegistrierungForm(_serviceProvider, _messageBoxService, _formularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
            dakotaGui.SicherungenVorhanden(registrierungForm.cmdSicherungImportieren, registrierungForm.toolTip, registrierungForm.imageList);
            FuelleRegistrierungsFormular(registrierungForm, registerRequest, out formularGefuellt);
            return registrierungForm;
        }

        /// <summary>
        /// Reads the stored request through _registrierungCore and, unless it is already
        /// registered, completes it with a new id, current configuration values, certificates, file
        /// hashes and hardware data; err is set on failure.
        /// </summary>
        private bool FuelleRegistrierdaten(out RegisterRequest registerRequest, out string err)
        {
            KonfigurationGesamt konfiguration = FunktionenCore.FunktionenCore.KonfigurationGesamt;

            _registrierungCore.Lizenznummer = konfiguration.Lizenznummer;

            if (!_registrierungCore.LeseRegistrierDaten(out registerRequest, out bool registriert, out bool registrierDatenGeaendert, out DateTime? registrierDatum, out err))
            {
                return false;
            }

            FunktionenCore.FunktionenCore.RegistrierDatum = registrierDatum;

            // An already registered request is returned as read, without new id, assemblies or
            // hardware data.
            if (registriert)
            {
                return true;
            }

            registerRequest.RegistrierDatenGeaendert = registrierDatenGeaendert;

            string alteLizenznummer = registerRequest.Lizenznummer;

            registerRequest.RegistrierungsId = _helper.GetGuid();
            registerRequest.Lizenznummer = konfiguration.Lizenznummer;
            // The predecessor number is kept only when the stored one is non-blank and differs
            // ignoring case: "" with configured "X" gives null, "abc" with "ABC" gives null, "A1"
            // with "B2" gives "A1".
            registerRequest.LizenznummerVorgaenger = string.Equals(alteLizenznummer, konfiguration.Lizenznummer, StringComparison.InvariantCultureIgnoreCase) ? null : string.IsNullOrWhiteSpace(alteLizenznummer) ? null : alteLizenznummer;
            registerRequest.FreiFeld = konfiguration.Lizenz.FreiFeld;
            registerRequest.StammdatenVersion = konfiguration.Allgemein.Optionen.StammdatenVersion;
            registerRequest.Zertifikate = _registrierungCore.GetZertifikatsListe();

            registerRequest.Assemblies = GetAssemblies(out err);
            // Relies on the string extension IsEmpty to detect an error message from
            // GetAssemblies.
            if (!err.IsEmpty())
            {
                return false;
            }

            var hardwareInformation = CreateHardwareInformation();

            registerRequest.HardwareInformationen = [hardwareInformation];

            return true;
        }

        /// <summary>
        /// Prefills the form from stored Lizenzdaten or, failing that, from the first certificate
        /// flagged as standard; formularGefuellt is true only when one of these was found, which
        /// lets RegistriereDakota skip the dialog.
        /// </summary>
        private void FuelleRegistrierungsFormular(RegistrierungForm registrierungForm, RegisterRequest registerRequest, out bool formularGefuellt)
        {
            formularGefuellt = false;

            // Unlike AktualisiereRegistrierDaten, a single unflagged certificate is not used here,
            // so the form stays empty in that case.
            SOLRATIA.dakota.ZertifizierungsAntrag.ZertifizierungsAntrag? gewollt = registerRequest.Lizenzdaten ?? registerRequest.Zertifikate?.FirstOrDefault(z => z.IstStandardZertifikat)?.ZertifizierungsAntrag;
            if (gewollt == null)
            {
                return;
            }

            formularGefuellt = true;
            registrierungForm.txtId.Text = gewollt.Id;
            registrierungForm.txtInstitution.Text = gewollt.Institution;
            registrierungForm.txtStrasse.Text = gewollt.Strasse;
            registrierungForm.txtHausNummer.Text = gewollt.HausNummer;
            registrierungForm.txtLand.Text = gewollt.Land;
            registrierungForm.txtPLZ.Text = gewollt.Postleitzahl;
            registrierungForm.txtOrt.Text = gewollt.Ort;
            // Missing phone or e-mail objects become empty text rather than null.
            registrierungForm.txtTelefon.Text = gewollt.Telefon?.Nummer ?? string.Empty;
            registrierungForm.txtVorname.Text = gewollt.VornameAnsprechPartner;
            registrierungForm.txtNachname.Text = gewollt.NachnameAnsprechPartner;
            registrierungForm.txtEmailAdresse.Text = gewollt.EmailAdresse?.Adresse ?? string.Empty;
        }

        /// <summary>
        /// Lists each file directly in the program directory with file name, file version and hash;
        /// a non-empty err with an empty or partial list signals failure to the callers.
        /// </summary>
        private List<MeinAssembly> GetAssemblies(out string err)
        {
            err = string.Empty;
            List<MeinAssembly> assemblies = new List<MeinAssembly>();

            // The directory is taken from the executing assembly's location, so the scan covers
            // the folder the program runs from.
            string? programmPfad = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (string.IsNullOrWhiteSpace(programmPfad))
            {
                err = $"Der Programmpfad kann nicht ermittelt werden.";
                _logger.LogError("{Fehler}", err);
                return assemblies;
            }

            string[] dateien;
            try
            {
                dateien = Directory.GetFiles(programmPfad, "*.*", SearchOption.TopDirectoryOnly);
            }
            catch (Exception ex)
            {
                // This failure is returned through err but, unlike the path failure above, is not
                // logged here.
                err = $"Das Programmverzeichnis \"{programmPfad}\" kann nicht durchsucht werden. " + ex.Message;
                return assemblies;
            }

            foreach (string datei in dateien)
            {
                FileVersionInfo? fileVersionInfo = null;
                try
                {
                    // Version lookup failures are ignored, so such a file still appears with an
                    // empty version.
                    fileVersionInfo = _helper.GetFileVersionInfo(datei);
                }
                catch
                {
                    // ignore
                }

                string version = fileVersionInfo?.FileVersion?.Replace(",", ".") ?? string.Empty;

                string hash;
                try
                {
                    hash = _helper.GetHashFromFile(datei);
                }
                catch
                {
                    // A file whose hash cannot be computed is left out entirely, unlike a missing
                    // version.
                    continue;
                }

                assemblies.Add(new MeinAssembly
                {
                    Name = Path.GetFileName(datei),
                    Version = version,
                    Hash = hash
                });
            }

            return assemblies;
        }

        /// <summary>
        /// Collects the same hardware fields as CreateHardwareInformation and stores them on the
        /// request as a one-element list.
        /// </summary>
        private void GetHardwareInformationen(RegisterRequest registerRequest)
        {
            var r = new RegHelper.RegHelper();

            var hardwareInformationen = new HardwareInformation
            {
                MotherBoardId = r.MotherBoardId(),
                ProductKeyId = r.ProductKeyId(),
                BenutzerSid = r.BenutzerSid(),
                BenutzerName = r.BenutzerName(),
                InstallDate = r.InstallDate(),
                MacIds = r.MacIds(),
                BetriebsSystem = new BetriebsSystem
                {
                    Bezeichnung = r.BetriebsSystemBezeichnung(),
                    Architektur = r.BetriebsSystemArchitektur(),
                    Version = r.BetriebsSystemVersion(),
                    ServicePack = r.BetriebsSystemServicePack()
                },
                SystemPlatteId = r.SystemPlatteId(),
                ComputerSystemProductUuid = r.ComputerSystemProductUuid()
            };

            registerRequest.HardwareInformationen = [hardwareInformationen];
        }

        /// <summary>
        /// Shows the error to the user only in dialog or OLE mode; it is logged as a warning in
        /// every mode.
        /// </summary>
        private void HandleFehler(IWin32Window owner, string? err)
        {
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
            {
                _messageBoxService.Show(owner, err);
            }

            _logger.LogWarning("{Warning}", err);
        }

        /// <summary>
        /// Fallback after a failed or rejected send. If the server was unreachable or the licence
        /// is not enabled and registration is judged impossible, the user can exchange the file by
        /// e-mail and import the answer, and the result is whether an answer was read in. If
        /// registration is still possible it returns true; any other failure shows a message and
        /// returns false.
        /// </summary>
        private bool HandleOfflineOderLizenzNichtFreigeschaltet(IWin32Window owner, string datei, bool offline, StammdatenServerResponse? response)
        {
            bool datenEingelesen;

            // && binds tighter than ||, so this holds when offline, or when a response exists and
            // reports the licence as not enabled.
            if (offline || response != null && response.LizenzPruefung == LicenceValidationResult.LizenzNichtFreigeschaltet)
            {
                if (RegistrierunglNichtMoeglich())
                {
                    // The form receives this instance so it can validate the imported answer,
                    // likely through AntwortDateiGueltig, and the registration file path to offer
                    // for sending.
                    using var antwortDateiImportieren = new AntwortDateiForm(_serviceProvider, this, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante)
                    {
                        RegistrierungsDatei = datei
                    };
                    // Title and both info lines switch between the unreachable-server and
                    // not-enabled texts, with the variant name placed in the not-enabled text.
                    antwortDateiImportieren.Text = offline ? "Die Registrierung ist nicht möglich" : "Lizenz noch nicht freigeschaltet";
                    antwortDateiImportieren.lblDatei.Text = "Registrierungsdatei";
                    antwortDateiImportieren.lblInfo1.Text = offline ? "Die Verbindung zum Stammdaten-Server konnte nicht hergestellt werden! Alternativ können Sie die" : "Ihr Softwarehaus muss Ihre Lizenz noch freischalten. Senden Sie hierzu die";
                    antwortDateiImportieren.lblInfo2.Text = offline ? "per E-Mail an Ihr Softwarehaus senden, um die Registrierung per E-Mail auszuführen." + Environment.NewLine + "Setzen Sie sich ggf. mit Ihrem Softwarehaus in Verbindung." : $"per E-Mail an Ihr Softwarehaus, um {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} freischalten zu lassen." + Environment.NewLine + "Setzen Sie sich ggf. mit Ihrem Softwarehaus in Verbindung.";
                    antwortDateiImportieren.ShowDialog(owner);
                    datenEingelesen = antwortDateiImportieren.AntwortDateiEingelesen;
                }
                else
                {
                    // While registration is still possible no dialog is shown and the attempt
                    // counts as successful.
                    return true;
                }
            }
            else
            {
                _messageBoxService.Show(owner, "Die Registrierung konnte nicht abgeschlossen werden.");
                return false;
            }

            return datenEingelesen;
        }

        /// <summary>
        /// Replaces Lizenzdaten with trimmed values from the form fields; the contact name is built
        /// from first and last name joined by a space.
        /// </summary>
        private void LeseRegistrierungsFormular(RegistrierungForm registrierungForm, RegisterRequest registerRequest)
        {
            registerRequest.Lizenzdaten = new SOLRATIA.dakota.ZertifizierungsAntrag.ZertifizierungsAntrag
            {
                Id = registrierungForm.txtId.Text.Trim(),
                Institution = registrierungForm.txtInstitution.Text.Trim(),
                Strasse = registrierungForm.txtStrasse.Text.Trim(),
                HausNummer = registrierungForm.txtHausNummer.Text.Trim(),
                Land = registrierungForm.txtLand.Text.Trim(),
                Postleitzahl = registrierungForm.txtPLZ.Text.Trim(),
                Ort = registrierungForm.txtOrt.Text.Trim(),
                Telefon = { Nummer = registrierungForm.txtTelefon.Text.Trim() },
                VornameAnsprechPartner = registrierungForm.txtVorname.Text.Trim(),
                NachnameAnsprechPartner = registrierungForm.txtNachname.Text.Trim(),
                AnsprechPartner = registrierungForm.txtVorname.Text.Trim() + " " + registrierungForm.txtNachname.Text.Trim(),
                EmailAdresse = { Adresse = registrierungForm.txtEmailAdresse.Text.Trim() }
            };
        }

        /// <summary>
        /// Decides whether the e-mail answer-file route should be offered: true when
        /// Registrierung.xml is missing, cannot be decrypted, or is unregistered with more than two
        /// failed attempts; false otherwise, including when it is registered.
        /// </summary>
        private bool RegistrierunglNichtMoeglich()
        {
            string datei = Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");
            if (!File.Exists(datei))
            {
                _logger.LogWarning("Die Registrierungsdatei \"{RegistrierungsDatei}\" existiert nicht.", datei);
                return true;
            }

            // Only the resulting object is checked; the return value is ignored, so a failed
            // decryption counts only when it yields null.
            _verEntSchluesseln.Entschluesseln(datei, typeof(RegisterRequest), out object? obj, out var err);
            if (obj == null)
            {
                _logger.LogWarning("Die Registrierungsdatei \"{RegistrierungsDatei}\" konnte nicht entschlüsselt werden. Fehler: {Fehler}", datei, err);
                return true;
            }

            RegisterRequest registerRequest = (RegisterRequest)obj;
            if (!registerRequest.RegistriertAm.HasValue)
            {
                _logger.LogWarning("Die Lizenz ist nicht registriert.");
                // Needs at least three failed attempts: a count of 2 gives false, 3 gives true;
                // SendeAnfrageAnServer raises the count on each offline failure.
                if (registerRequest.FehlgeschlageneRegistrierVersuche > 2)
                {
                    _logger.LogWarning("Anzahl fehlgeschlagener Registrierversuche: {FehlgeschlageneVersuche}", registerRequest.FehlgeschlageneRegistrierVersuche);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends the saved registration file to the Stammdaten server. On success it returns true
        /// unless the response reports the licence as not enabled; on failure it records offline
        /// attempts, then, in dialog or OLE mode only, hands over to
        /// HandleOfflineOderLizenzNichtFreigeschaltet.
        /// </summary>
        private bool SendeAnfrageAnServer(RegisterRequest registerRequest, string datei, IWin32Window owner, ref bool datenUebertragen, out string err)
        {
            KonfigurationGesamt konfigurationGesamt = FunktionenCore.FunktionenCore.KonfigurationGesamt;
            if (_stammdatenServices.StammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(konfigurationGesamt.KuServer, konfigurationGesamt.Lizenznummer, konfigurationGesamt.UpdateServer.RegistrierungErforderlich, datei, konfigurationGesamt.Allgemein.Verzeichnis.Protokoll, out StammdatenServerResponse? response, out bool offline, out err))
            {
                // A null response is treated as success without replacing the globally stored
                // response.
                if (response != null)
                {
                    FunktionenCore.FunktionenCore.StammdatenServerResponse = response;
                }

                // Data counts as transferred whenever the call succeeded online.
                datenUebertragen = !offline;

                if (response == null)
                {
                    return true;
                }

                // A successful call that reports a not-enabled licence returns false here
                // directly, without offering the answer-file dialog.
                return response.LizenzPruefung != LicenceValidationResult.LizenzNichtFreigeschaltet;
            }
            else
            {
                if (offline)
                {
                    _logger.LogWarning("Die Verbindung zum Stammdaten-Server kann nicht hergestellt werden: {Fehler}", err);
                    // Each offline failure increments the attempt counter and saves the file
                    // again, so the count survives restarts and eventually lets
                    // RegistrierunglNichtMoeglich permit the e-mail route.
                    registerRequest.FehlgeschlageneRegistrierVersuche++;
                    if (!SpeichereRegistrierungsDatei(registerRequest, datei, owner, out err))
                    {
                        return false;
                    }
                }
                else
                {
                    _logger.LogError("{Fehler}", err);
                }

                if (response != null && response.LizenzPruefung == LicenceValidationResult.LizenzNichtFreigeschaltet)
                {
                    // A not-enabled licence clears the last successful contact time.
                    _stammdatenServices.StammdatenServerAnbindung.LetzterErfolgreicherVersuch = null;
                }

                // Outside dialog or OLE mode no interactive fallback is offered and the failure is
                // final.
                if (!FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
                {
                    return false;
                }
            }

            return HandleOfflineOderLizenzNichtFreigeschaltet(owner, datei, offline, response);
        }


        /// <summary>
        /// Encrypts the request to the given file; on failure it logs, shows the message in dialog
        /// or OLE mode, deletes the possibly partial file and returns false with err set.
        /// </summary>
        private bool SpeichereRegistrierungsDatei(RegisterRequest registerRequest, string datei, IWin32Window owner, out string err)
        {
            if (!_verEntSchluesseln.Verschluesseln(typeof(RegisterRequest), registerRequest, datei, out err))
            {
                _logger.LogWarning("{Warning}", err);

                if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
                {
                    _messageBoxService.Show(owner, err);
                }

                _helper.FileDelete(datei);
                return false;
            }

            return true;
        }
    }
}
