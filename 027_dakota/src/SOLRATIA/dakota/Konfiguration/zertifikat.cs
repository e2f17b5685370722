/*
 * Loads and saves the settings of one certificate, kept in a sectioned key/value file in the
 * certificate's own directory (Zert.ini by default) and in a shared file held by a Zertifikate
 * instance, and matches them with the key store reached through CryptServices. GetZertifikat runs
 * a fixed chain of steps. InitialisiereKonfig first resolves the file, directory, number and
 * deleted state. Later loaders read the TCANTRAG, VERSAND, RECHNUNG, SECURE and INFO sections into
 * the public properties. Loaders set the private DateiAktualisieren flag when stored data should
 * be rewritten, and Nacharbeiten then calls SetZertifikat to write everything back.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Configuration;
using Org.BouncyCastle.Pkcs;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.SolratiaFunctions;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Ostc.Extra;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.VerzeichnisAusgabe;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using System.Security;
using System.Xml.Linq;

namespace SOLRATIA.dakota.Konfiguration
{
    // The namespace SOLRATIA.dakota.ZertifizierungsAntrag would hide its class of the same name here
    using ZertifizierungsAntrag = SOLRATIA.dakota.ZertifizierungsAntrag.ZertifizierungsAntrag;

    /// <summary>
    /// One instance stands for one certificate directory. The getters such as SicherungsKuerzel and
    /// EmailAdresse read Antrag, ZertifikatsVerzeichnis and Konfigurationsdatei, which only
    /// GetZertifikat fills, so their values mean little before a successful load.
    /// </summary>
    public class Zertifikat : KonfigurationBase.KonfigurationBase
    {
        /// <summary>
        /// LoadZertifikatsInfos takes this label from ZERT{n} in the shared file, and a non-blank
        /// INFO/BEZEICHNUNG in this file overrides it. Nacharbeiten and SetZertifikat both replace
        /// a blank value with "Zertifikat für &lt;Antrag.Id&gt;".
        /// </summary>
        public string Bezeichnung { get; set; } = string.Empty;

        /// <summary>
        /// Filled near the end of GetZertifizierungsAntrag from mf.dat in the certificate
        /// directory; the error text from ReadMfDat is discarded there.
        /// </summary>
        public string LizenzNummer { get; set; } = string.Empty;

        public string ProtokollVerzeichnis { private get; set; } = string.Empty;

        public string Sid { get; set; } = string.Empty;

        /// <summary>
        /// The last path segment of ZertifikatsVerzeichnis. It is compared case-insensitively with
        /// SELECTED and STANDARD of the shared file, and a "DEL_" prefix on it marks the
        /// certificate as deleted.
        /// </summary>
        public string VerzeichnisName { get; set; } = string.Empty;

        /// <summary>
        /// The directory that holds the configuration file, set by InitialisiereKonfig.
        /// Crypt-service lookups, the CertRpls and CertReqs paths and mf.dat are all resolved
        /// relative to it.
        /// </summary>
        public string ZertifikatsVerzeichnis { get; set; } = string.Empty;

        /// <summary>
        /// serviceProvider, cryptServices and defaultWerte are null-checked here, while
        /// getSystemVerzeichnis and helper are passed to the base constructor. The logger is
        /// resolved with GetRequiredService, which throws when no ILogger&lt;Zertifikat&gt; is
        /// registered.
        /// </summary>
        public Zertifikat(IServiceProvider serviceProvider, IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper, CryptServices.CryptServices cryptServices, DefaultWerte defaultWerte) : base(getSystemVerzeichnis, helper)
        {
            ArgumentNullException.ThrowIfNull(serviceProvider);
            ArgumentNullException.ThrowIfNull(cryptServices);
            ArgumentNullException.ThrowIfNull(defaultWerte);

            ServiceProvider = serviceProvider;
            CryptServices = cryptServices;
            DefaultWerte = defaultWerte;

            Logger = ServiceProvider.GetRequiredService<ILogger<Zertifikat>>();

            // The child objects are created up front because the loaders assign into their members
            // (Adresse, Verschluesselt, Firma and so on) rather than replacing the objects.
            // Sicherheitsfrage and Sicherheitsantwort have no setter, so they can only be filled
            // in place.
            TestEmailAdresse = new EmailAdresse();
            KontaktEmailAdresse = new EmailAdresse();

            Antrag = new ZertifizierungsAntrag();
            RechnungsAdresse = new Rechnungsadresse();
            Sicherheitsfrage = new VerschlWort();
            Sicherheitsantwort = new VerschlWort();
        }

        #region public-Properties
        public ZertifizierungsAntrag Antrag { get; set; }

        /// <summary>
        /// Picks the object to return by transmission type: the SMTP sender address for Smtp, and
        /// the application's address for every other type. If that object has no usable Adresse,
        /// the first non-blank of five candidates is copied into it, so the getter writes into
        /// SmtpEinstellungen or Antrag as a side effect. Example: with UebertragungsArt Http, a
        /// blank Antrag address, no SMTP sender and a filled KontaktEmailAdresse, the contact
        /// address is assigned to Antrag.EmailAdresse and that object is returned.
        /// </summary>
        public EmailAdresse EmailAdresse
        {
            get
            {
                EmailAdresse? adresse = UebertragungsArt == TransmissionType.Smtp ? SmtpEinstellungen?.Einstellungen?.SenderEmailAdress : Antrag?.EmailAdresse;

                // The last fallback goes through TryReadValue so that a missing or unreadable
                // VERSAND/SMTPEMAIL yields null instead of letting the getter throw.
                string? email = new List<string?>
                {
                    adresse?.Adresse,
                    SmtpEinstellungen?.Einstellungen?.SenderEmailAdress?.Adresse,
                    KontaktEmailAdresse?.Adresse,
                    Antrag?.EmailAdresse?.Adresse,
                    TryReadValue("VERSAND", "SMTPEMAIL"),
                }.FirstOrDefault(a => !string.IsNullOrWhiteSpace(a));

                // When adresse is null and every candidate is blank, no object is created and null
                // is returned. That is why callers in this class read the result with ?.
                if (string.IsNullOrWhiteSpace(adresse?.Adresse) && !string.IsNullOrWhiteSpace(email))
                {
                    adresse ??= new EmailAdresse();
                    adresse.Adresse = email;
                }

                return adresse;
            }
        }

        /// <summary>
        /// Set by LoadZertifikatsInfos when VerzeichnisName equals ZERTIFIKAT/SELECTED of the
        /// shared file.
        /// </summary>
        public bool IstAktivesZertifikat { get; set; }

        /// <summary>
        /// True when the directory name starts with "DEL_". GetZertifizierungsAntrag then takes the
        /// validity dates from this file instead of from the key store.
        /// </summary>
        public bool IstGeloescht { get; private set; }

        /// <summary>
        /// Set by LoadZertifikatsInfos when VerzeichnisName equals ZERTIFIKAT/STANDARD of the
        /// shared file.
        /// </summary>
        public bool IstStandardZertifikat { get; set; }

        /// <summary>
        /// Stored as VERSAND/EXTRAKONTAKT only for Http transmission; saving with any other type
        /// deletes that key.
        /// </summary>
        public EmailAdresse KontaktEmailAdresse { get; set; }

        public Rechnungsadresse RechnungsAdresse { get; set; }

        public VerschlWort Sicherheitsantwort { get; }

        public VerschlWort Sicherheitsfrage { get; }

        /// <summary>
        /// Maps the certificate status to a one-letter code. FertigKonfiguriert gives "A",
        /// ZuWenigZertifikate gives "A" or "B" depending on whether a confirmation date exists, and
        /// every other status, including null, gives "N".
        /// </summary>
        public string SicherungsKuerzel
        {
            get
            {
                CertificateStatus? certStatus = Antrag.CertificateStatus;
                // Only an Unbekannt status is queried again from the key store, by serial number;
                // an empty serial is passed when none is known.
                if (certStatus == CertificateStatus.Unbekannt)
                {
                    Logger.LogWarning("Zertifikatsstatus ist unbekannt. Ermittle Zertifikatsstatus für Sicherungsdatei-Kürzel in Verzeichnis {ZertifikatsVerzeichnis}...", ZertifikatsVerzeichnis);
                    certStatus = CryptServices.CryptService.GetCertificateStatusFromSerial(ZertifikatsVerzeichnis, Antrag.SerienNummer ?? string.Empty, out string error);

                    if (!error.IsEmpty())
                    {
                        Logger.LogError("Fehler bei der Ermittlung des Zertifikatsstatus: {Fehlermeldung}", error);
                    }

                    // A lookup error, or a FertigKonfiguriert status outside its validity window,
                    // turns the status into Abgelaufen, which yields "N". Example: the store
                    // reports FertigKonfiguriert but ZertifikatGueltigBis lies before now, so
                    // IstAbgelaufen is true and the code becomes "N" instead of "A".
                    if (!error.IsEmpty() || IstAbgelaufen(certStatus, Antrag))
                    {
                        certStatus = CertificateStatus.Abgelaufen;
                    }
                }

                // Example: ZuWenigZertifikate with AntragBestaetigtAm null gives "A"; the same
                // status with a confirmation date gives "B".
                return certStatus switch
                {
                    CertificateStatus.FertigKonfiguriert => "A",
                    CertificateStatus.ZuWenigZertifikate => (Antrag.AntragBestaetigtAm == null) ? "A" : "B",
                    _ => "N"
                };
            }
        }

        /// <summary>
        /// Stays null unless loaded. For Http it is kept only when server and sender address are
        /// both filled; for Smtp it is required, and SetUebertragungsArt fails when it is null.
        /// </summary>
        public DakotaSmtp? SmtpEinstellungen { get; set; }

        public EmailAdresse TestEmailAdresse { get; set; }

        /// <summary>
        /// Read from VERSAND/ART, which GetUebertragungsArt accepts only as 0, 1, 2 or 4, and
        /// written back as its integer value.
        /// </summary>
        public TransmissionType UebertragungsArt { get; set; }

        /// <summary>
        /// Holds VERSAND/OUTDIR. It is required for VerzeichnisAusgabe, and for Http it is kept
        /// only when the directory is non-blank.
        /// </summary>
        public VerzeichnisAusgabe.VerzeichnisAusgabe? VerzeichnisAusgabeEinstellungen { get; set; }

        /// <summary>
        /// Parsed from the directory path by Helper in InitialisiereKonfig and always positive
        /// after a successful load. It selects the ZERT{n}, QUESTION{n} and ANSWER{n} keys of the
        /// shared file.
        /// </summary>
        public int ZertifikatsNummer { get; set; }
        #endregion
        #region private-Properties
        private CryptServices.CryptServices CryptServices { get; }

        /// <summary>
        /// Set by loaders when the stored data should be rewritten, for example a clear-text
        /// password that is not yet Base64-encrypted, a missing SMTPLOGONTYPE or a default
        /// Bezeichnung. Loaders combine it with |= so a later false never resets an earlier true;
        /// Nacharbeiten saves and then clears it.
        /// </summary>
        private bool DateiAktualisieren { get; set; }

        private DefaultWerte DefaultWerte { get; }

        private ILogger<Zertifikat> Logger { get; }

        private IServiceProvider ServiceProvider { get; }
        #endregion
        #region public-Methods
        /// <summary>
        /// Imports the key only when the secure path derived from path does not exist yet;
        /// otherwise it returns true without doing anything. The key-list location comes from
        /// appsettings.json, which must exist, plus an optional environment-specific file whose
        /// values override it. The imported files go to UserKeys/&lt;id&gt;.p12 and
        /// CertRpls/&lt;id&gt;.p7c below path.
        /// </summary>
        public static bool TryImportFidesHealthKey(CryptServices.CryptServices cryptServices, string path, string id, SecureString password, DakotaVariante dakotaVariante, out string err)
        {
            ArgumentNullException.ThrowIfNull(cryptServices);

            err = string.Empty;

            if (!Directory.Exists(cryptServices.CryptService.GetSecurePath(path)))
            {
                // When DOTNET_ENVIRONMENT is unset, the second file name becomes
                // "appsettings..json"; it is optional, so it is skipped when absent.
                string? env = Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT");
                var config = new ConfigurationBuilder()
                    .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
                    .AddJsonFile("appsettings.json", optional: false, reloadOnChange: false)
                    .AddJsonFile($"appsettings.{env}.json", optional: true, reloadOnChange: false)
                    .Build();

                // The AG variant reads KeyListPath:AG, and every other variant reads
                // KeyListPath:LE.
                var ns = dakotaVariante == DakotaVariante.AG
                    ? config.GetSection("KeyListPath:AG")
                    : config.GetSection("KeyListPath:LE");

                string pathToKeyList = ns.Get<string>() ?? string.Empty;

                // ns.Path is the full key, for example "KeyListPath:LE", so the message names the
                // exact setting that is missing.
                if (string.IsNullOrWhiteSpace(pathToKeyList))
                {
                    err = $"{ns.Path} ist nicht in appsettings.json oder Umgebungsvariablen konfiguriert.";
                    return false;
                }

                // On failure the crypt service's error text is returned unchanged through err.
                if (!cryptServices.CryptService.ImportFideasHealthCertificate(path, id, pathToKeyList, System.IO.Path.Combine(path, "UserKeys", $"{id}.p12"), password, System.IO.Path.Combine(path, "CertRpls", $"{id}.p7c"), out err))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The load order matters. InitialisiereKonfig sets Konfigurationsdatei,
        /// ZertifikatsVerzeichnis, ZertifikatsNummer and VerzeichnisName, which every later step
        /// uses. Nacharbeiten runs last because it needs all loaded values and may write the whole
        /// file back. Each step throws on failure, and this method turns the exception types into
        /// false plus an error text.
        /// </summary>
        public bool GetZertifikat(string datei, out string err)
        {
            err = string.Empty;
            try
            {
                InitialisiereKonfig(datei);
                LoadZertifikatsInfos();
                LoadSicherheitsfragen();
                LoadDefaults();
                LoadWeitereKonfigurationen();
                Nacharbeiten();

                return true;
            }
            // ReadConfig...
            catch (Common.Exceptions.ConfigReadException ex)
            {
                // Read failures from any loader arrive here, including writes that failed inside
                // GetZertifizierungsAntrag, because LoadWeitereKonfigurationen rethrows every
                // error text as ConfigReadException.
                err = $"Fehler beim Lesen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Read);
                return false;
            }
            // WriteConfig
            catch (Common.Exceptions.ConfigWriteException ex)
            {
                // Raised by InitialisiereKonfig when the IMPORTED flag cannot be written, and by
                // Nacharbeiten when SetZertifikat fails.
                err = $"Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Write);
                return false;
            }
            // Allgemein
            catch (Exception ex)
            {
                // Exceptions of any other type skip FailWithConfigError and only produce the
                // message.
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
        }

        /// <summary>
        /// Decides the TCANTRAG/IMPORTED value and writes it into Konfigurationsdatei, not into
        /// file; file is used only to locate the certificate's mf.dat. A Support_Dakota.ini in the
        /// system directory forces false. Otherwise the license numbers from the system's and the
        /// certificate directory's mf.dat are compared, and IMPORTED is true when they differ.
        /// </summary>
        public bool SetImportedFlag(string file, out string err)
        {
            if (File.Exists(Path.Combine(SystemVerzeichnis, "Support_Dakota.ini")))
            {
                return TryWriteImportedFlag(false, out err);
            }

            bool isImportedFlag;
            try
            {
                string systemMfDatPath = Path.Combine(SystemVerzeichnis, "mf.dat");
                string? systemLizenznummer = CryptServices.CryptHelper.ReadMfDat(systemMfDatPath, out _, out err);
                // ReadMfDat reports problems through err rather than through its return value, so
                // a non-blank err aborts the method before anything is written.
                if (!string.IsNullOrWhiteSpace(err))
                {
                    err = "Die Lizenznummer unter \"" + SystemVerzeichnis + "\" kann nicht ermittelt werden! " + err;
                    return false;
                }

                // GetDirectoryName returns null for a root path. The empty fallback then makes
                // Path.Combine yield the relative name "mf.dat".
                string zertifikatVerzeichnis = Path.GetDirectoryName(file) ?? string.Empty;
                string zertifikatMfDatPath = Path.Combine(zertifikatVerzeichnis, "mf.dat");
                string? zertifikatLizenznummer = CryptServices.CryptHelper.ReadMfDat(zertifikatMfDatPath, out _, out err);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    err = "Die Lizenznummer unter \"" + zertifikatVerzeichnis + "\" kann nicht ermittelt werden! " + err;
                    return false;
                }

                // The comparison ignores case, so numbers that differ only in letter case count as
                // equal and give IMPORTED false.
                isImportedFlag = !string.Equals(systemLizenznummer, zertifikatLizenznummer, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                err = "Die Lizenznummer kann nicht ermittelt werden! " + ex.Message;
                return false;
            }

            // Das hat jetzt keine Aussagekraft mehr, da wir KEINE unterstützten Zertifikate haben.
            return TryWriteImportedFlag(isImportedFlag, out err);
        }

        /// <summary>
        /// Resolves datei for writing, stores the result in Konfigurationsdatei and saves only the
        /// VERSAND settings. A failed resolve returns its error directly, while a failed save is
        /// routed through FailWithConfigError.
        /// </summary>
        public bool SetUebertragungsArt(string datei, out string err)
        {
            if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Write, out string configurationFile, out err))
            {
                return false;
            }

            Konfigurationsdatei = configurationFile;
            if (SetUebertragungsArt(out err))
            {
                return true;
            }

            return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Write);
        }

        /// <summary>
        /// Writes all sections in a fixed order and stops at the first failure, so sections written
        /// before that point stay changed in the file. Failures from the bool-returning helpers go
        /// through FailWithConfigError. Exceptions from WriteValueOrThrow and DeleteValueOrThrow,
        /// and the ConfigReadException that SetZertifizierungsAntrag throws for a missing e-mail
        /// address, end up in the catch blocks below.
        /// </summary>
        public bool SetZertifikat(string datei, out string err)
        {
            if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Write, out string configurationFile, out err))
            {
                return false;
            }

            Konfigurationsdatei = configurationFile;

            #region SetImportedFlag
            // SetImportedFlag runs again here so that a file resolved to a different path also
            // gets its IMPORTED value.
            if (!SetImportedFlag(Konfigurationsdatei, out err))
            {
                return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Write);
            }

            #endregion SetImportedFlag
            #region SetInfo
            // Uses the same default label as Nacharbeiten, so a blank Bezeichnung is never
            // written.
            if (string.IsNullOrWhiteSpace(Bezeichnung))
            {
                Bezeichnung = $"Zertifikat für {Antrag.Id}";
            }
            #endregion SetInfo

            try
            {
                WriteValueOrThrow(Konfigurationsdatei, "INFO", "BEZEICHNUNG", Bezeichnung, AccessType.Write);
                #region SetAccessControl
                WriteValueOrThrow(Konfigurationsdatei, "SECURE", "QUESTION", Sicherheitsfrage.Verschluesselt, AccessType.Write);
                WriteValueOrThrow(Konfigurationsdatei, "SECURE", "ANSWER", Sicherheitsantwort.Verschluesselt, AccessType.Write);
                #endregion SetAccessControl
                #region LegacyDakota
                // The question and answer are now kept in this file's SECURE section, so the
                // per-number copies in the shared file are removed. LoadSicherheitsfragen reads
                // the shared copies first and lets this file's values override them, so the result
                // stays the same.
                var zertifikate = new Zertifikate(ServiceProvider, GetSystemVerzeichnis, Helper, CryptServices, DefaultWerte);
                // QUESTION{ZertifikatsNummer} der Zertifikate.ini löschen
                DeleteValueOrThrow(zertifikate.Konfigurationsdatei, "SECURE", $"QUESTION{ZertifikatsNummer}", AccessType.Write);
                // ANSWER{ZertifikatsNummer} der Zertifikate.ini löschen
                DeleteValueOrThrow(zertifikate.Konfigurationsdatei, "SECURE", $"ANSWER{ZertifikatsNummer}", AccessType.Write);
                #endregion LegacyDakota
                #region SetUebertragungsArt
                if (!SetUebertragungsArt(out err))
                {
                    return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Write);
                }

                #endregion SetUebertragungsArt
                #region SetZertifizierungsAntrag
                if (!SetZertifizierungsAntrag(out err))
                {
                    return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Write);
                }

                #endregion SetZertifizierungsAntrag
                #region SetRechnungsAdresse
                if (!SetRechnungsAdresse(out err))
                {
                    return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Write);
                }

                #endregion SetRechnungsAdresse

                err = string.Empty;
                return true;
            }
            // WriteConfig
            catch (Common.Exceptions.ConfigWriteException ex)
            {
                err = $"Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
            // DeleteConfig
            catch (Common.Exceptions.ConfigDeleteException ex)
            {
                err = $"Fehler beim Löschen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
            // Allgemein
            catch (Exception ex)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
        }
        #endregion
        #region protected-Methods
        /// <summary>
        /// Overrides the base hook for the default configuration file: Zert.ini in
        /// SystemVerzeichnis.
        /// </summary>
        protected override string GetDefaultConfigFileName()
        {
            return System.IO.Path.Combine(SystemVerzeichnis, "Zert.ini");
        }
        #endregion
        #region private-Methods
        /// <summary>
        /// Removes the four OAuth keys from VERSAND one at a time and stops at the first failure;
        /// keys removed before that stay removed. It is used when the logon type is not
        /// OutlookOAuth and as the last step of DelSmtpEinstellungen.
        /// </summary>
        private bool DeleteOAuthOutlookSettings(out string err)
        {
            err = string.Empty;

            string[] keys = new[]
            {
                "OAUTHOUTLOOK_CLIENTID",
                "OAUTHOUTLOOK_TENANTID",
                "OAUTHOUTLOOK_REDIRECTURI",
                "OAUTHOUTLOOK_SCOPES",
            };

            foreach (string key in keys)
            {
                try
                {
                    DeleteValueOrThrow(Konfigurationsdatei, "VERSAND", key, AccessType.Write);
                }
                catch (Common.Exceptions.ConfigDeleteException ex)
                {
                    err = $"Fehler beim Löschen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                    return false;
                }
                catch (Exception ex)
                {
                    err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Clears every SMTP key of VERSAND, including SMTPAUTH, and then the OAuth keys. It is
        /// called for Http transmission when no usable server and sender are set. err is assigned
        /// only by a failing catch or by the final DeleteOAuthOutlookSettings call.
        /// </summary>
        private bool DelSmtpEinstellungen(out string err)
        {
            string[] keys = new[]
            {
                "SMTPSERVER",
                "SMTPFQDN",
                "SMTPPORT",
                "SMTPTIMEOUT",
                "SMTPUSESPA",
                "SMTPUSESSL",
                "SMTPTRY",
                "SMTPEMAIL",
                "SMTPUID",
                "SMTPPWD",
                "SMTPUSEOAUTH",
                "SMTPAUTH",
            };

            foreach (string key in keys)
            {
                try
                {
                    DeleteValueOrThrow(Konfigurationsdatei, "VERSAND", key, AccessType.Write);
                }
                catch (Common.Exceptions.ConfigDeleteException ex)
                {
                    err = $"Fehler beim Löschen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                    return false;
                }
                catch (Exception ex)
                {
                    err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                    return false;
                }
            }

            return DeleteOAuthOutlookSettings(out err);
        }

        /// <summary>
        /// Removes VERSAND/OUTDIR, which is used for Http transmission without an output directory.
        /// </summary>
        private bool DelVerzeichnisAusgabeEinstellungen(out string err)
        {
            err = string.Empty;

            try
            {
                DeleteValueOrThrow(Konfigurationsdatei, "VERSAND", "OUTDIR", AccessType.Write);
            }
            catch (Common.Exceptions.ConfigDeleteException ex)
            {
                err = $"Fehler beim Löschen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
            catch (Exception ex)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Estimates when the certifier's reply arrived, using the CertRpls .p7c file. The file
        /// named after the first eight characters of Antrag.Id is tried before the one named after
        /// the full Id, and null is returned when neither exists. Of the file's creation and
        /// last-write times, the earlier one is used.
        /// </summary>
        private DateTime? ErmittleDatumAusCertRpls()
        {
            // Substring throws when Antrag.Id has fewer than eight characters. KorrigiereDatum
            // catches that and falls back to ZertifikatGueltigVon.
            string filename = Path.Combine(ZertifikatsVerzeichnis, "CertRpls", $"{Antrag.Id.Substring(0, 8)}.p7c");
            if (!File.Exists(filename))
            {
                filename = Path.Combine(ZertifikatsVerzeichnis, "CertRpls", $"{Antrag.Id}.p7c");
            }

            if (!File.Exists(filename))
            {
                return null;
            }

            var fileInfo = new FileInfo(filename);
            var meinErstellungsdatumDerErstenZertifiziererAntwort = fileInfo.CreationTime < fileInfo.LastWriteTime
                ? fileInfo.CreationTime
                : fileInfo.LastWriteTime;
            var timeOfDay = meinErstellungsdatumDerErstenZertifiziererAntwort.TimeOfDay;
            // A file time after the certificate's valid-from is replaced by valid-from. If
            // valid-from has no time of day, the file's time is added: valid-from at 00:00 and a
            // file time of 14:30 on a later day give valid-from's day at 14:30. A file time at or
            // before valid-from, or a missing valid-from, is returned unchanged.
            if (Antrag.ZertifikatGueltigVon is not null
                && meinErstellungsdatumDerErstenZertifiziererAntwort > Antrag.ZertifikatGueltigVon)
            {
                var zertifikatGueltigVon = Antrag.ZertifikatGueltigVon.Value;
                if (zertifikatGueltigVon.TimeOfDay == TimeSpan.Zero)
                {
                    return zertifikatGueltigVon.Add(timeOfDay);
                }
                else
                {
                    return zertifikatGueltigVon;
                }
            }

            return meinErstellungsdatumDerErstenZertifiziererAntwort;
        }

        /// <summary>
        /// Decrypts Registrierung.xml from the system directory and returns
        /// Lizenzdaten/EmailAdresse/Adresse below the root. A failed decryption is only logged and
        /// yields an empty string, and a missing element on that path yields null. Malformed XML
        /// makes XDocument.Parse throw into the caller's catch.
        /// </summary>
        private string? GetEmailAdresseFromRegistrierung()
        {
            var regFile = Path.Combine(GetSystemVerzeichnis.Path, "Registrierung.xml");
            if (!new VerEntSchluesseln(Helper).Entschluesseln(regFile, out string dataString, out string err))
            {
                Logger.LogWarning("{Warning}", err);
                return string.Empty;
            }

            return XDocument.Parse(dataString).Root?.Element("Lizenzdaten")?.Element("EmailAdresse")?.Element("Adresse")?.Value;
        }

        /// <summary>
        /// Reads VERSAND/SMTPLOGONTYPE as an enum name. A blank value is inferred from SMTPUID: a
        /// user name gives UserNamePassword, and no user name gives None. DateiAktualisieren is
        /// then set so the explicit type is written on the next save.
        /// </summary>
        private LogonType GetLogonType(out string err)
        {
            err = string.Empty;

            try
            {
                string? logonTypeString = ReadValueOrThrow<string>(Konfigurationsdatei, "VERSAND", "SMTPLOGONTYPE");
                if (string.IsNullOrWhiteSpace(logonTypeString))
                {
                    logonTypeString = !string.IsNullOrWhiteSpace(ReadValueOrThrow<string>(Konfigurationsdatei, "VERSAND", "SMTPUID"))
                        ? LogonType.UserNamePassword.ToString()
                        : LogonType.None.ToString();

                    DateiAktualisieren = true;
                }

                // Enum.TryParse also accepts numeric strings, which is why IsDefined is needed:
                // "99" parses to an undefined LogonType value and is rejected here.
                if (!Enum.TryParse(logonTypeString, out LogonType logonType) || !Enum.IsDefined(typeof(LogonType), logonType))
                {
                    err = $"Ungültiger Wert für SMTPLOGONTYPE: \"{logonTypeString}\"";
                    return LogonType.None;
                }

                return logonType;
            }
            catch (Common.Exceptions.ConfigReadException ex)
            {
                err = $"Fehler beim Lesen von SMTPLOGONTYPE: {ex.Message}";
                return LogonType.None;
            }
            catch (Exception ex)
            {
                err = $"Fehler beim Lesen von SMTPLOGONTYPE: {ex.Message}";
                return LogonType.None;
            }
        }

        /// <summary>
        /// Reads the ten RECHNUNG keys into the existing RechnungsAdresse object. A read error
        /// stops the method partway and leaves the fields read so far assigned; SetRechnungsAdresse
        /// writes the same ten keys.
        /// </summary>
        private bool GetRechnungsAdresse(out string err)
        {
            err = string.Empty;

            try
            {
                RechnungsAdresse.Firma = ReadValueOrThrow<string>(Konfigurationsdatei, "RECHNUNG", "FIRMA");
                RechnungsAdresse.Vorname = ReadValueOrThrow<string>(Konfigurationsdatei, "RECHNUNG", "APVORNAME");
                RechnungsAdresse.Nachname = ReadValueOrThrow<string>(Konfigurationsdatei, "RECHNUNG", "APNACHNAME");
                RechnungsAdresse.Strasse = ReadValueOrThrow<string>(Konfigurationsdatei, "RECHNUNG", "STRASSE");
                RechnungsAdresse.Hausnummer = ReadValueOrThrow<string>(Konfigurationsdatei, "RECHNUNG", "HAUSNR");
                RechnungsAdresse.Postfach = ReadValueOrThrow<string>(Konfigurationsdatei, "RECHNUNG", "POSTFACH");
                RechnungsAdresse.Laenderkennzeichen = ReadValueOrThrow<string>(Konfigurationsdatei, "RECHNUNG", "LAND");
                RechnungsAdresse.Postleitzahl = ReadValueOrThrow<string>(Konfigurationsdatei, "RECHNUNG", "PLZ");
                RechnungsAdresse.Ort = ReadValueOrThrow<string>(Konfigurationsdatei, "RECHNUNG", "ORT");
                RechnungsAdresse.Email = ReadValueOrThrow<string>(Konfigurationsdatei, "RECHNUNG", "EMAIL");

                return true;
            }
            // ReadConfig...
            catch (Common.Exceptions.ConfigReadException ex)
            {
                err = $"Fehler beim Lesen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
            // Allgemein
            catch (Exception ex)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
        }

        /// <summary>
        /// Fills the passed DakotaSmtp in place from VERSAND. SMTPUSESSL is stored as an integer
        /// and cast to EncryptedConnectionType. GetLogonType's error text is discarded, so an
        /// invalid SMTPLOGONTYPE makes the settings fall back to None.
        /// </summary>
        private bool GetSmtpEinstellungen(ref DakotaSmtp smtpEinstellungen, out string err)
        {
            err = string.Empty;

            try
            {
                smtpEinstellungen.Einstellungen.Server = ReadValueOrThrow<string>(Konfigurationsdatei, "VERSAND", "SMTPSERVER");
                smtpEinstellungen.Einstellungen.EhloDomain = ReadValueOrThrow<string>(Konfigurationsdatei, "VERSAND", "SMTPFQDN");
                smtpEinstellungen.Einstellungen.Port = ReadValueOrThrow<int>(Konfigurationsdatei, "VERSAND", "SMTPPORT");
                smtpEinstellungen.Einstellungen.Timeout = ReadValueOrThrow<int>(Konfigurationsdatei, "VERSAND", "SMTPTIMEOUT");
                smtpEinstellungen.Einstellungen.SPARequired = ReadValueOrThrow<bool>(Konfigurationsdatei, "VERSAND", "SMTPUSESPA");
                smtpEinstellungen.Einstellungen.EncryptedConnectionType = (EncryptedConnectionType)ReadValueOrThrow<int>(Konfigurationsdatei, "VERSAND", "SMTPUSESSL");
                smtpEinstellungen.Einstellungen.ConnectionSendTries = ReadValueOrThrow<int>(Konfigurationsdatei, "VERSAND", "SMTPTRY");
                smtpEinstellungen.Einstellungen.SenderEmailAdress.Adresse = ReadValueOrThrow<string>(Konfigurationsdatei, "VERSAND", "SMTPEMAIL");

                // Only the credential keys for the chosen logon type are read. For any type other
                // than UserNamePassword and OutlookOAuth, user and password are reset to empty.
                smtpEinstellungen.Einstellungen.LogonType = GetLogonType(out _);
                if (smtpEinstellungen.Einstellungen.LogonType == LogonType.UserNamePassword)
                {
                    smtpEinstellungen.Einstellungen.LogonData.User = ReadValueOrThrow<string>(Konfigurationsdatei, "VERSAND", "SMTPUID");
                    smtpEinstellungen.Einstellungen.LogonData.Password.Verschluesselt = ReadValueOrThrow<string>(Konfigurationsdatei, "VERSAND", "SMTPPWD");
                }
                else if (smtpEinstellungen.Einstellungen.LogonType == LogonType.OutlookOAuth)
                {
                    smtpEinstellungen.Einstellungen.OAuthOulook = new OAuthOutlookSettings(
                        ReadValueOrThrow<string>(Konfigurationsdatei, "VERSAND", "OAUTHOUTLOOK_CLIENTID"),
                        ReadValueOrThrow<string>(Konfigurationsdatei, "VERSAND", "OAUTHOUTLOOK_TENANTID"),
                        ReadValueOrThrow<string>(Konfigurationsdatei, "VERSAND", "OAUTHOUTLOOK_REDIRECTURI"),
                        ReadValueOrThrow<string>(Konfigurationsdatei, "VERSAND", "OAUTHOUTLOOK_SCOPES"));
                }
                else
                {
                    smtpEinstellungen.Einstellungen.LogonData.User = string.Empty;
                    smtpEinstellungen.Einstellungen.LogonData.Password = new VerschlWort() { Unverschluesselt = string.Empty };
                }

                // Falls irgendein Passwort nicht Base64-Verschlüsselt ist...
                DateiAktualisieren |= (!string.IsNullOrWhiteSpace(smtpEinstellungen.Einstellungen.LogonData.Password.Unverschluesselt) && !smtpEinstellungen.Einstellungen.LogonData.Password.IsBase64Verschluesselt);

                // Veraltete Einstellung löschen
                try
                {
                    // This deletion is tried on every load, and its failures are ignored so that
                    // loading continues.
                    DeleteValueOrThrow(Konfigurationsdatei, "VERSAND", "SMTPAUTH", AccessType.Write);
                }
                catch
                {
                    // Egal
                }

                return true;
            }
            // ReadConfig...
            catch (Common.Exceptions.ConfigReadException ex)
            {
                err = $"Fehler beim Lesen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
            // Allgemein
            catch (Exception ex)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
        }

        /// <summary>
        /// Checks VERSAND/ART against 0, 1, 2 and 4 before casting it; any other number, such as 3,
        /// fails with an error text. For Http, the SMTP and output-directory settings are optional
        /// and are kept only when server plus sender, or the directory, are non-blank. For Smtp and
        /// VerzeichnisAusgabe the matching settings are required, and a read failure fails the
        /// whole load.
        /// </summary>
        private bool GetUebertragungsArt(out string err)
        {
            err = string.Empty;

            int dakotaArt;
            try
            {
                dakotaArt = ReadValueOrThrow<int>(Konfigurationsdatei, "VERSAND", "ART");
            }
            // ReadConfig...
            catch (Common.Exceptions.ConfigReadException ex)
            {
                err = $"Fehler beim Lesen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
            // Allgemein
            catch (Exception ex)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }

            if (dakotaArt != 4 && dakotaArt != 0 && dakotaArt != 1 && dakotaArt != 2)
            {
                err = $"Der Wert \"{dakotaArt}\" für die Übertragungsart ist ungültig!";
                return false;
            }

            UebertragungsArt = (TransmissionType)dakotaArt;
            switch (UebertragungsArt)
            {
                case TransmissionType.Http:
                    DakotaSmtp smtpSettings = new(ServiceProvider.GetRequiredService<ILogger<DakotaSmtp>>());
                    // Errors are discarded with out _, so incomplete SMTP data in Http mode only
                    // leaves SmtpEinstellungen as it was.
                    if (GetSmtpEinstellungen(ref smtpSettings, out _) && !string.IsNullOrWhiteSpace(smtpSettings.Einstellungen.Server) && !string.IsNullOrWhiteSpace(smtpSettings.Einstellungen.SenderEmailAdress.Adresse))
                    {
                        SmtpEinstellungen = smtpSettings;
                    }

                    var outSettings = new VerzeichnisAusgabe.VerzeichnisAusgabe();
                    if (GetVerzeichnisAusgabeEinstellungen(ref outSettings, out err) && !string.IsNullOrWhiteSpace(outSettings.Einstellungen.AusgabeVerzeichnis))
                    {
                        VerzeichnisAusgabeEinstellungen = outSettings;
                    }

                    break;
                case TransmissionType.Smtp:
                    var smtpSettings1 = new DakotaSmtp(ServiceProvider.GetRequiredService<ILogger<DakotaSmtp>>());
                    // In Smtp mode a read failure is fatal and its error text is passed on.
                    if (!GetSmtpEinstellungen(ref smtpSettings1, out err))
                    {
                        return false;
                    }

                    SmtpEinstellungen = smtpSettings1;
                    break;
                case TransmissionType.VerzeichnisAusgabe:
                    var outSettings1 = new VerzeichnisAusgabe.VerzeichnisAusgabe();
                    if (!GetVerzeichnisAusgabeEinstellungen(ref outSettings1, out err))
                    {
                        return false;
                    }

                    VerzeichnisAusgabeEinstellungen = outSettings1;
                    break;
            }

            return true;
        }

        /// <summary>
        /// Reads VERSAND/OUTDIR into the passed object without checking that the directory exists.
        /// </summary>
        private bool GetVerzeichnisAusgabeEinstellungen(ref VerzeichnisAusgabe.VerzeichnisAusgabe verzeichnisAusgabeEinstellungen, out string err)
        {
            err = string.Empty;
            try
            {
                verzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis = ReadValueOrThrow<string>(Konfigurationsdatei, "VERSAND", "OUTDIR");
            }
            catch (Common.Exceptions.ConfigReadException ex)
            {
                err = $"Fehler beim Lesen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
            catch (Exception ex)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the application data from TCANTRAG and then matches it with the key store. It
        /// imports a key where needed and takes serial number, key length, signature algorithm and
        /// validity from the stored certificate. It then derives the status and writes the derived
        /// values back, so loading also writes to the file.
        /// </summary>
        private bool GetZertifizierungsAntrag(out string err)
        {
            err = string.Empty;

            try
            {
                string tcantragEncart = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "ENCART");
                // The error text of the ENCART conversion is not checked here; msg is reused and
                // overwritten by the later lookups.
                Antrag.VerschluesselungsVerfahren = EncryptionTypeHelper.GetVerschluesselungsverfahrenEnum(tcantragEncart, out string msg);
                Antrag.AuftragsNummer = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "AUFTRAGSNR");
                Antrag.VorgangsnummerGuid = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "VORGANGSNR");
                Antrag.Id = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "BN");
                Antrag.Institution = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "FIRMA");
                Antrag.AnsprechPartner = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "ANSPRECHPARTNER");
                Antrag.VornameAnsprechPartner = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "APVORNAME");
                Antrag.NachnameAnsprechPartner = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "APNACHNAME");
                Antrag.Strasse = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "STRASSE");
                Antrag.HausNummer = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "HAUSNR");
                Antrag.Land = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "LAND");
                // A blank country defaults to "D".
                if (string.IsNullOrWhiteSpace(Antrag.Land))
                {
                    Antrag.Land = "D";
                }

                Antrag.Postleitzahl = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "PLZ");
                Antrag.Ort = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "ORT");
                Antrag.Telefon.Nummer = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "TEL");
                Antrag.EmailAdresse.Adresse = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "APEMAIL");
                // A missing APEMAIL is taken from the registration data and written back
                // immediately, so the next load finds it in the file. When neither source has an
                // address, loading fails with ConfigReadException.
                if (Antrag.EmailAdresse.Adresse.IsEmpty())
                {
                    Antrag.EmailAdresse.Adresse = GetEmailAdresseFromRegistrierung();
                    if (string.IsNullOrWhiteSpace(Antrag.EmailAdresse.Adresse))
                    {
                        throw new Common.Exceptions.ConfigReadException($"Fehler beim Lesen von [TCANTRAG:APEMAIL] in \"{Konfigurationsdatei}\": Die E-Mail-Adresse ist weder in den Antrags- noch in den Registrierdaten eingetragen. Bitte wenden Sie sich an Ihr Softwarehaus!");
                    }

                    WriteValueOrThrow(Konfigurationsdatei, "TCANTRAG", "APEMAIL", Antrag.EmailAdresse.Adresse, AccessType.Write);
                }

                Antrag.Kennwort ??= new VerschlWort();
                Antrag.Kennwort.Verschluesselt = ReadValueOrThrow<string>(Konfigurationsdatei, "TCANTRAG", "PWD");
                // Falls das Passwort nicht Base64-Verschlüsselt ist...
                DateiAktualisieren |= (!string.IsNullOrWhiteSpace(Antrag.Kennwort.Verschluesselt) && !Antrag.Kennwort.IsBase64Verschluesselt);

                // Durch das nachlesen der Info-Datei wird bei der Antworteinspielung das Datum des ersten Eintreffens aktualisiert!
                Antrag.AntragGestelltAm = ReadValueOrThrow<DateTime?>(Konfigurationsdatei, "TCANTRAG", "CREATED");
                Antrag.AntragBestaetigtAm = ReadValueOrThrow<DateTime?>(Konfigurationsdatei, "TCANTRAG", "CONFIRMED");
                Antrag.ZertifizierungsAntwortEingelesenAm = ReadValueOrThrow<DateTime?>(Konfigurationsdatei, "TCANTRAG", "RELEASED");
                Antrag.HasMeldestellenStatus = ReadValueOrThrow<bool>(Konfigurationsdatei, "TCANTRAG", "HAS_MELDESTELLEN_STATUS");
                Antrag.IsImported = ReadValueOrThrow<bool>(Konfigurationsdatei, "TCANTRAG", "IMPORTED");

                // The key import has its own try, so any exception, including a missing
                // appsettings.json, is logged and reported with the certificate Id before
                // returning false.
                try
                {
                    if (!TryImportFidesHealthKey(CryptServices, ZertifikatsVerzeichnis, Antrag.Id, Antrag.Kennwort.Unverschluesselt.GetSecureString(), GetSystemVerzeichnis.Variante.VarianteTyp, out err))
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    err = $"Das Zertifikat mit ID \"{Antrag.Id}\" konnte nicht importiert werden! {ex}";
                    Logger.LogError(ex, "Fehler beim Importieren des Zertifikats mit ID \"{Id}\" aus der Sicherung!", Antrag.Id);
                    return false;
                }

                // A serial number already held in Antrag, for example from an earlier load on this
                // instance, takes precedence; otherwise the lookup uses the Id.
                Crypt.ZertifikatsDetails? certDetails = !string.IsNullOrWhiteSpace(Antrag.SerienNummer)
                        ? CryptServices.CryptService.GetCertificateDetailsFromSerial(ZertifikatsVerzeichnis, Antrag.SerienNummer, out msg)
                        : CryptServices.CryptService.GetCertificateDetailsFromId(ZertifikatsVerzeichnis, Antrag.Id, out msg);

                // Gelöschte Zertifikate behalten ihre Gültigkeitsdaten.
                if (!IstGeloescht)
                {
                    // Active certificates take their validity from the key store. Deleted ones use
                    // VALIDFROM and VALIDUNTIL, which earlier loads wrote into this file.
                    Antrag.ZertifikatGueltigVon = certDetails?.GueltigVon;
                    Antrag.ZertifikatGueltigBis = certDetails?.GueltigBis;
                }
                else
                {
                    Antrag.ZertifikatGueltigVon = ReadValueOrThrow<DateTime?>(Konfigurationsdatei, "TCANTRAG", "VALIDFROM");
                    Antrag.ZertifikatGueltigBis = ReadValueOrThrow<DateTime?>(Konfigurationsdatei, "TCANTRAG", "VALIDUNTIL");
                }

                // With status ZuWenigZertifikate the validity dates from either source are
                // cleared, and the nulls are written back further down.
                if (certDetails is not null && certDetails.CertificateStatus == Crypt.CertificateStatus.ZuWenigZertifikate)
                {
                    Antrag.ZertifikatGueltigVon = null;
                    Antrag.ZertifikatGueltigBis = null;
                }

                CertificateStatus? certStatus = !string.IsNullOrWhiteSpace(Antrag.SerienNummer)
                        ? CryptServices.CryptService.GetCertificateStatusFromSerial(ZertifikatsVerzeichnis, Antrag.SerienNummer, out msg)
                        : CryptServices.CryptService.GetCertificateStatusFromId(ZertifikatsVerzeichnis, Antrag.Id, out msg);

                // An Unbekannt status becomes ZertifizierungsAntwortNichtEingelesen only when
                // CREATED and CONFIRMED are set and RELEASED is empty; every other combination
                // becomes Abgelaufen.
                if (certStatus == CertificateStatus.Unbekannt)
                {
                    certStatus = Antrag.AntragGestelltAm is not null
                        && Antrag.AntragBestaetigtAm is not null
                        && Antrag.ZertifizierungsAntwortEingelesenAm is null
                        ? CertificateStatus.ZertifizierungsAntwortNichtEingelesen
                        : CertificateStatus.Abgelaufen;
                }

                // Comparisons with a null date are false, so a FertigKonfiguriert certificate
                // without validity dates is never marked expired here.
                if (certStatus == CertificateStatus.FertigKonfiguriert
                    && (Antrag.ZertifikatGueltigBis < DateTime.Now || Antrag.ZertifikatGueltigVon > DateTime.Now))
                {
                    certStatus = CertificateStatus.Abgelaufen;
                }

                Antrag.CertificateStatus = certStatus;
                // These overwrite the previous values, with null or 0 when no certificate details
                // were found.
                Antrag.SerienNummer = certDetails?.SerienNummer;
                Antrag.KeyBitLength = certDetails?.KeyBitLength ?? 0;
                Antrag.Signaturalgorithmus = (SignatureAlgorithm)(certDetails?.Signaturalgorithmus ?? Crypt.SignatureAlgorithm.Unbekannt);
                // Der Hashwert des öffentlichen Schlüssels (für die Auftragsbestätigung) steht nicht in der Konfigurationsdatei:
                // er wird bei jedem Laden aus dem Zertifizierungsantrag (CertReqs\<ID>.p10) ermittelt.
                string anfrageDatei = Path.Combine(CryptServices.CryptService.GetCertReqsPath(ZertifikatsVerzeichnis), $"{Antrag.Id[..8]}.p10");
                // Without a CertReqs .p10 file, Antrag.HashCode keeps its previous value.
                if (File.Exists(anfrageDatei))
                {
                    Antrag.HashCode = NorneNia.Encryption.HashWertDesOeffentlichenSchluessels(new Pkcs10CertificationRequest(File.ReadAllBytes(anfrageDatei)).GetCertificationRequestInfo().SubjectPublicKeyInfo);
                }
                LizenzNummer = CryptServices.CryptHelper.ReadMfDat(Path.Combine(ZertifikatsVerzeichnis, "mf.dat"), out _, out msg);

                // Falls das Zertifikat importiert wurde bzw. aus der Sicherung stammt, existiert KEINE p12-Datei!
                if (Antrag.CertificateStatus == CertificateStatus.FertigKonfiguriert
                    && !TryCreateP12File(CryptServices, ZertifikatsVerzeichnis, Antrag.SerienNummer, Antrag.Id, Antrag.Kennwort.Unverschluesselt.GetSecureString(), out err))
                {
                    return false;
                }

                // The derived validity, serial and key length are written on every load. Deleted
                // certificates therefore keep the dates already in this file, and active ones
                // mirror the key store.
                WriteValueOrThrow(Konfigurationsdatei, "TCANTRAG", "VALIDFROM", Antrag.ZertifikatGueltigVon, AccessType.Write);
                WriteValueOrThrow(Konfigurationsdatei, "TCANTRAG", "VALIDUNTIL", Antrag.ZertifikatGueltigBis, AccessType.Write);
                WriteValueOrThrow(Konfigurationsdatei, "TCANTRAG", "SERIENNUMMER", Antrag.SerienNummer ?? string.Empty, AccessType.Write);
                WriteValueOrThrow(Konfigurationsdatei, "TCANTRAG", "KEYBITLENGTH", Antrag.KeyBitLength ?? 0, AccessType.Write);

                // The date corrections run last because they need the final status and
                // ZertifikatGueltigVon; their error texts are discarded.
                KorrigiereDatumZertifizierungsAntwortEingelesenAm(out _);
                KorrigiereDatumAntragBestaetigtAm(out _);

                return true;
            }
            // ReadConfig...
            catch (Common.Exceptions.ConfigReadException ex)
            {
                err = $"Fehler beim Lesen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
            // WriteConfig
            catch (Common.Exceptions.ConfigWriteException ex)
            {
                err = $"Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
            // Allgemein
            catch (Exception ex)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
        }

        /// <summary>
        /// Resolves datei for reading and derives the directory, number, name and deleted state
        /// from its path, throwing ConfigReadException at each failure. It ends by writing
        /// IMPORTED, so even a load that changes nothing else writes to the file.
        /// </summary>
        private void InitialisiereKonfig(string datei)
        {
            if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Read, out string configurationFile, out string message))
            {
                throw new Common.Exceptions.ConfigReadException(message);
            }

            Konfigurationsdatei = configurationFile;
            #region Verzeichnis
            string zertifikatsVerzeichnis = string.Empty;
            if (!Helper.GetDirecoryName(configurationFile, ref zertifikatsVerzeichnis, ref message))
            {
                throw new Common.Exceptions.ConfigReadException(message);
            }

            ZertifikatsVerzeichnis = zertifikatsVerzeichnis;
            int zertifikatsNummer = Helper.GetZertifikatsNummerVonPfadName(ZertifikatsVerzeichnis, out message);
            // A number of zero or below counts as a failure, and Helper's message is passed on as
            // the exception text.
            if (zertifikatsNummer <= 0)
            {
                throw new Common.Exceptions.ConfigReadException(message);
            }

            ZertifikatsNummer = zertifikatsNummer;
            // The deleted check ignores case, so a directory name starting with "del_" also counts
            // as deleted.
            VerzeichnisName = Path.GetFileName(ZertifikatsVerzeichnis);

            // Zertifikat gelöscht?
            IstGeloescht = VerzeichnisName.StartsWith("DEL_", StringComparison.OrdinalIgnoreCase);
            #endregion Verzeichnis
            #region IsImported
            if (!SetImportedFlag(Konfigurationsdatei, out message))
            {
                throw new Common.Exceptions.ConfigWriteException(message);
            }
            #endregion IsImported
        }

        /// <summary>
        /// Applies the same validity test as GetZertifizierungsAntrag: only FertigKonfiguriert can
        /// be expired, and a null date never counts as outside the window.
        /// </summary>
        private bool IstAbgelaufen(CertificateStatus? status, ZertifizierungsAntrag antrag)
        {
            return status == CertificateStatus.FertigKonfiguriert && (antrag.ZertifikatGueltigBis < DateTime.Now || antrag.ZertifikatGueltigVon > DateTime.Now);
        }

        /// <summary>
        /// Repairs a date that is missing or older than the 1900 cutoff, and only for a
        /// FertigKonfiguriert certificate. Because &amp;&amp; binds tighter than ||, any other
        /// status, or a plausible date, returns true untouched. The replacement is the reply time
        /// from ErmittleDatumAusCertRpls, or ZertifikatGueltigVon when no reply file exists. Both
        /// the property and TCANTRAG/&lt;configKey&gt; are updated.
        /// </summary>
        private bool KorrigiereDatum(Func<DateTime?> getDatum, Action<DateTime?> setDatum, string configKey, out string err)
        {
            err = string.Empty;

            if (getDatum.Invoke() is not null && getDatum.Invoke() >= new DateTime(1900, 1, 1) || Antrag.CertificateStatus != CertificateStatus.FertigKonfiguriert)
            {
                return true;
            }

            try
            {
                DateTime? zertGueltigZeit = ErmittleDatumAusCertRpls();
                DateTime? zertGueltigVon = zertGueltigZeit ?? Antrag.ZertifikatGueltigVon;

                if (zertGueltigVon is not null)
                {
                    setDatum.Invoke(zertGueltigVon);
                    try
                    {
                        WriteValueOrThrow(Konfigurationsdatei, "TCANTRAG", configKey, zertGueltigVon, AccessType.Write);
                    }
                    // WriteConfig
                    catch (Common.Exceptions.ConfigWriteException ex)
                    {
                        err = $"Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                        return false;
                    }
                    // Allgemein
                    catch (Exception ex)
                    {
                        err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                        return false;
                    }
                }
            }
            catch
            {
                // Reached when ErmittleDatumAusCertRpls throws; valid-from is then used directly,
                // without the file's time of day.
                DateTime? zertGueltigVon = Antrag.ZertifikatGueltigVon;
                if (zertGueltigVon is not null)
                {
                    setDatum.Invoke(Antrag.ZertifikatGueltigVon);

                    // Überschreibt den falschen Eintrag mit der Zeit: TT.MM.yyyy 00:00:00.
                    try
                    {
                        WriteValueOrThrow(Konfigurationsdatei, "TCANTRAG", configKey, getDatum.Invoke(), AccessType.Write);
                    }
                    // WriteConfig
                    catch (Common.Exceptions.ConfigWriteException ex)
                    {
                        err = $"Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                        return false;
                    }
                    // Allgemein
                    catch (Exception ex)
                    {
                        err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Runs after the RELEASED repair in GetZertifizierungsAntrag and uses the same source
        /// date, so when both dates were invalid they end up with the same value.
        /// </summary>
        private bool KorrigiereDatumAntragBestaetigtAm(out string err)
        {
            return KorrigiereDatum(() => Antrag.AntragBestaetigtAm, (d) => Antrag.AntragBestaetigtAm = d, "CONFIRMED", out err);
        }

        private bool KorrigiereDatumZertifizierungsAntwortEingelesenAm(out string err)
        {
            return KorrigiereDatum(() => Antrag.ZertifizierungsAntwortEingelesenAm, (d) => Antrag.ZertifizierungsAntwortEingelesenAm = d, "RELEASED", out err);
        }

        /// <summary>
        /// TESTEMAIL is always replaced by the default value and written immediately, whatever the
        /// file held. EXTRAKONTAKT is read as stored, and the EMAILCLIENT key is removed with
        /// failures ignored.
        /// </summary>
        private void LoadDefaults()
        {
            TestEmailAdresse.Adresse = DefaultWerte.TestEmailAdresse.Adresse;
            WriteValueOrThrow(Konfigurationsdatei, "VERSAND", "TESTEMAIL", TestEmailAdresse!.Adresse, AccessType.Write);
            KontaktEmailAdresse.Adresse = ReadValueOrThrow<string>(Konfigurationsdatei, "VERSAND", "EXTRAKONTAKT");

            try
            {
                DeleteValueOrThrow(Konfigurationsdatei, "VERSAND", "EMAILCLIENT", AccessType.Write);
            }
            catch
            {
                // Egal
            }
        }

        /// <summary>
        /// Reads question and answer first from the shared Zertifikate file under QUESTION{n} and
        /// ANSWER{n}. Non-blank QUESTION and ANSWER entries in this certificate's own file then
        /// override them. Example: with ZertifikatsNummer 3, QUESTION3 comes from the shared file
        /// and is replaced if this file's SECURE/QUESTION is set.
        /// </summary>
        private void LoadSicherheitsfragen()
        {
            // Frage/Antwort
            var zertifikate = new Zertifikate(ServiceProvider, GetSystemVerzeichnis, Helper, CryptServices, DefaultWerte);
            Sicherheitsfrage.Verschluesselt = ReadValueOrThrow<string>(zertifikate.Konfigurationsdatei, "SECURE", $"QUESTION{ZertifikatsNummer}");
            // Falls das Passwort nicht Base64-Verschlüsselt ist...
            DateiAktualisieren |= (!string.IsNullOrWhiteSpace(Sicherheitsfrage.Unverschluesselt) && !Sicherheitsfrage.IsBase64Verschluesselt);

            Sicherheitsantwort.Verschluesselt = ReadValueOrThrow<string>(zertifikate.Konfigurationsdatei, "SECURE", $"ANSWER{ZertifikatsNummer}");
            // Falls das Passwort nicht Base64-Verschlüsselt ist...
            DateiAktualisieren |= (!string.IsNullOrWhiteSpace(Sicherheitsantwort.Unverschluesselt) && !Sicherheitsantwort.IsBase64Verschluesselt);

            #region LegacyDakota
            string tmpQuestion = ReadValueOrThrow<string>(Konfigurationsdatei, "SECURE", "QUESTION");
            if (!string.IsNullOrWhiteSpace(tmpQuestion))
            {
                Sicherheitsfrage.Verschluesselt = tmpQuestion;
                // Falls das Passwort nicht Base64-Verschlüsselt ist...
                DateiAktualisieren |= (!string.IsNullOrWhiteSpace(Sicherheitsfrage.Unverschluesselt) && !Sicherheitsfrage.IsBase64Verschluesselt);
            }

            string tmpAnswer = ReadValueOrThrow<string>(Konfigurationsdatei, "SECURE", "ANSWER");
            if (!string.IsNullOrWhiteSpace(tmpAnswer))
            {
                Sicherheitsantwort.Verschluesselt = tmpAnswer;
                // Falls das Passwort nicht Base64-Verschlüsselt ist...
                DateiAktualisieren |= (!string.IsNullOrWhiteSpace(Sicherheitsantwort.Unverschluesselt) && !Sicherheitsantwort.IsBase64Verschluesselt);
            }
            #endregion LegacyDakota
        }

        /// <summary>
        /// Each loader's error text is rethrown as ConfigReadException, so GetZertifikat reports it
        /// as a read error even when the cause was a write.
        /// </summary>
        private void LoadWeitereKonfigurationen()
        {
            #region ART & TESTEMAIL
            if (!GetUebertragungsArt(out string message))
            {
                throw new Common.Exceptions.ConfigReadException(message);
            }
            #endregion ART
            #region TCANTRAG
            if (!GetZertifizierungsAntrag(out message))
            {
                throw new Common.Exceptions.ConfigReadException(message);
            }
            #endregion TCANTRAG
            #region RECHNUNG
            if (!GetRechnungsAdresse(out message))
            {
                throw new Common.Exceptions.ConfigReadException(message);
            }
            #endregion RECHNUNG
        }

        /// <summary>
        /// Sets the active and standard flags by comparing VerzeichnisName case-insensitively with
        /// ZERTIFIKAT/SELECTED and STANDARD of the shared file. The label comes from ZERT{n} there
        /// unless this file's INFO/BEZEICHNUNG is non-blank.
        /// </summary>
        private void LoadZertifikatsInfos()
        {
            var zertifikate = new Zertifikate(ServiceProvider, GetSystemVerzeichnis, Helper, CryptServices, DefaultWerte);

            #region LegacyDakota
            string selectedCertPath = ReadValueOrThrow<string>(zertifikate.Konfigurationsdatei, "ZERTIFIKAT", "SELECTED");
            IstAktivesZertifikat = string.Equals(VerzeichnisName, selectedCertPath, StringComparison.OrdinalIgnoreCase);

            string standardCertPath = ReadValueOrThrow<string>(zertifikate.Konfigurationsdatei, "ZERTIFIKAT", "STANDARD");
            IstStandardZertifikat = string.Equals(VerzeichnisName, standardCertPath, StringComparison.OrdinalIgnoreCase);

            Bezeichnung = ReadValueOrThrow<string>(zertifikate.Konfigurationsdatei, "ZERTIFIKAT", $"ZERT{ZertifikatsNummer}");
            string zertifikatInfoBezeichnung = ReadValueOrThrow<string>(Konfigurationsdatei, "INFO", "BEZEICHNUNG");
            if (!string.IsNullOrWhiteSpace(zertifikatInfoBezeichnung))
            {
                Bezeichnung = zertifikatInfoBezeichnung;
            }
            #endregion LegacyDakota
        }

        /// <summary>
        /// Fills gaps left by loading and then saves once if any step, here or in the loaders, set
        /// DateiAktualisieren.
        /// </summary>
        private void Nacharbeiten()
        {
            #region Bezeichnung
            if (string.IsNullOrWhiteSpace(Bezeichnung))
            {
                Bezeichnung = $"Zertifikat für {Antrag.Id}";
                DateiAktualisieren = true;
            }
            #endregion Bezeichnung
            #region KontaktEmailAdresse f. Testmodus
            // The contact address falls back to the EmailAdresse property, which may pull
            // SMTPEMAIL from the file. The result is then copied into an empty Antrag address so
            // that TCANTRAG/APEMAIL gets written.
            if (string.IsNullOrWhiteSpace(KontaktEmailAdresse.Adresse))
            {
                KontaktEmailAdresse.Adresse = EmailAdresse?.Adresse;
            }

            if (!string.IsNullOrWhiteSpace(KontaktEmailAdresse.Adresse)
                && string.IsNullOrWhiteSpace(Antrag.EmailAdresse?.Adresse))
            {
                Antrag.EmailAdresse ??= new EmailAdresse();
                Antrag.EmailAdresse.Adresse = KontaktEmailAdresse.Adresse;
                DateiAktualisieren = true;
            }
            #endregion KontaktEmailAdresse
            #region Dateiaktualisieren
            if (DateiAktualisieren)
            {
                // SetZertifikat resolves the file again and rewrites every section, not only the
                // changed values. The flag is cleared only on success, and a failure aborts
                // GetZertifikat.
                if (!SetZertifikat(Konfigurationsdatei, out string msg))
                {
                    throw new Common.Exceptions.ConfigWriteException(msg);
                }

                DateiAktualisieren = false;
            }
            #endregion Dateiaktualisieren
        }

        /// <summary>
        /// Writes the ten RECHNUNG values that GetRechnungsAdresse reads, using TryWriteValues.
        /// </summary>
        private bool SetRechnungsAdresse(out string err)
        {
            (string Key, object? Value)[] keyValues = new[]
            {
                ("FIRMA", (object?)RechnungsAdresse.Firma),
                ("APVORNAME", RechnungsAdresse.Vorname),
                ("APNACHNAME", RechnungsAdresse.Nachname),
                ("STRASSE", RechnungsAdresse.Strasse),
                ("HAUSNR", RechnungsAdresse.Hausnummer),
                ("POSTFACH", RechnungsAdresse.Postfach),
                ("LAND", RechnungsAdresse.Laenderkennzeichen),
                ("PLZ", RechnungsAdresse.Postleitzahl),
                ("ORT", RechnungsAdresse.Ort),
                ("EMAIL", RechnungsAdresse.Email),
            };

            return TryWriteValues(Konfigurationsdatei, "RECHNUNG", keyValues, out err);
        }

        /// <summary>
        /// Writes the general SMTP keys, with SMTPLOGONTYPE as the enum name that GetLogonType
        /// parses, and removes SMTPAUTH. SMTPUID and SMTPPWD are written only for UserNamePassword
        /// and deleted otherwise. The OAuth keys are written only for OutlookOAuth with settings
        /// present and deleted otherwise, so credentials of any other logon type are removed.
        /// </summary>
        private bool SetSmtpEinstellungen(DakotaSmtp smtpEinstellungen, out string err)
        {
            SmtpEinstellungen einstellungen = smtpEinstellungen.Einstellungen;

            (string Key, object? Value)[] smtpKeyValues =
            [
                ("SMTPSERVER", einstellungen.Server),
                ("SMTPFQDN", einstellungen.EhloDomain),
                ("SMTPPORT", einstellungen.Port),
                ("SMTPTIMEOUT", einstellungen.Timeout),
                ("SMTPUSESPA", einstellungen.SPARequired),
                ("SMTPUSESSL", (int)einstellungen.EncryptedConnectionType),
                ("SMTPTRY", einstellungen.ConnectionSendTries),
                ("SMTPEMAIL", einstellungen.SenderEmailAdress.Adresse),
                ("SMTPLOGONTYPE", einstellungen.LogonType.ToString()),
            ];

            if (!TryWriteValues(Konfigurationsdatei, "VERSAND", smtpKeyValues, out err))
            {
                return false;
            }

            if (!TryDeleteKeys(Konfigurationsdatei, "VERSAND", VersandSmtpAuthKeys, out err))
            {
                return false;
            }

            if (einstellungen.LogonType == LogonType.UserNamePassword)
            {
                (string Key, object? Value)[] legacyPasswordKeyValues =
                [
                    ("SMTPUID", einstellungen.LogonData.User),
                    ("SMTPPWD", einstellungen.LogonData.Password.Verschluesselt),
                ];

                if (!TryWriteValues(Konfigurationsdatei, "VERSAND", legacyPasswordKeyValues, out err))
                {
                    return false;
                }
            }
            else if (!TryDeleteKeys(Konfigurationsdatei, "VERSAND", VersandLogonKeys, out err))
            {
                return false;
            }

            // A null RedirectUri is stored as an empty string.
            if (einstellungen.LogonType == LogonType.OutlookOAuth && einstellungen.OAuthOulook is not null)
            {
                (string Key, object? Value)[] oauthKeyValues =
                [
                    ("OAUTHOUTLOOK_CLIENTID", einstellungen.OAuthOulook.ClientId),
                    ("OAUTHOUTLOOK_TENANTID", einstellungen.OAuthOulook.TenantId),
                    ("OAUTHOUTLOOK_REDIRECTURI", einstellungen.OAuthOulook.RedirectUri ?? string.Empty),
                    ("OAUTHOUTLOOK_SCOPES", einstellungen.OAuthOulook.Scopes),
                ];

                if (!TryWriteValues(Konfigurationsdatei, "VERSAND", oauthKeyValues, out err))
                {
                    return false;
                }
            }
            else if (!DeleteOAuthOutlookSettings(out err))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes ART as an integer and TESTEMAIL, then the settings for the chosen type. Http
        /// keeps EXTRAKONTAKT and writes or deletes the SMTP and output-directory keys depending on
        /// whether they are filled. Smtp and VerzeichnisAusgabe delete EXTRAKONTAKT and fail with a
        /// message when their settings object is null.
        /// </summary>
        private bool SetUebertragungsArt(out string err)
        {
            (string Key, object? Value)[] transmissionKeyValues =
            [
                ("ART", (int)UebertragungsArt),
                ("TESTEMAIL", TestEmailAdresse?.Adresse),
            ];

            if (!TryWriteValues(Konfigurationsdatei, "VERSAND", transmissionKeyValues, out err))
            {
                return false;
            }

            switch (UebertragungsArt)
            {
                case TransmissionType.Http:
                    // For Http a blank contact address is filled from EmailAdresse before it is
                    // written, as Nacharbeiten also does.
                    if (string.IsNullOrWhiteSpace(KontaktEmailAdresse.Adresse))
                    {
                        KontaktEmailAdresse.Adresse = EmailAdresse?.Adresse;
                    }

                    (string Key, object? Value)[] extraContactKeyValue =
                    [
                        ("EXTRAKONTAKT", KontaktEmailAdresse.Adresse),
                    ];

                    if (!TryWriteValues(Konfigurationsdatei, "VERSAND", extraContactKeyValue, out err))
                    {
                        return false;
                    }

                    // The same server-and-sender test as in GetUebertragungsArt decides between
                    // saving and clearing, so incomplete SMTP data is removed from the file.
                    if (!string.IsNullOrWhiteSpace(SmtpEinstellungen?.Einstellungen.Server) && !string.IsNullOrWhiteSpace(SmtpEinstellungen.Einstellungen.SenderEmailAdress.Adresse))
                    {
                        if (!SetSmtpEinstellungen(SmtpEinstellungen, out err))
                        {
                            return false;
                        }
                    }
                    else if (!DelSmtpEinstellungen(out err))
                    {
                        return false;
                    }

                    if (!string.IsNullOrWhiteSpace(VerzeichnisAusgabeEinstellungen?.Einstellungen.AusgabeVerzeichnis))
                    {
                        if (!SetVerzeichnisAusgabeEinstellungen(VerzeichnisAusgabeEinstellungen, out err))
                        {
                            return false;
                        }
                    }
                    else if (!DelVerzeichnisAusgabeEinstellungen(out err))
                    {
                        return false;
                    }

                    break;

                case TransmissionType.Smtp:
                    if (!TryDeleteKeys(Konfigurationsdatei, "VERSAND", VersandExtraKontaktKeys, out err))
                    {
                        return false;
                    }

                    if (SmtpEinstellungen is null)
                    {
                        err = $"{nameof(SmtpEinstellungen)} dürfen nicht null sein.";
                        return false;
                    }

                    if (!SetSmtpEinstellungen(SmtpEinstellungen, out err))
                    {
                        return false;
                    }

                    break;

                case TransmissionType.VerzeichnisAusgabe:
                    if (!TryDeleteKeys(Konfigurationsdatei, "VERSAND", VersandExtraKontaktKeys, out err))
                    {
                        return false;
                    }

                    if (VerzeichnisAusgabeEinstellungen is null)
                    {
                        err = $"{nameof(VerzeichnisAusgabeEinstellungen)} dürfen nicht null sein.";
                        return false;
                    }

                    if (!SetVerzeichnisAusgabeEinstellungen(VerzeichnisAusgabeEinstellungen, out err))
                    {
                        return false;
                    }

                    break;
            }

            return true;
        }

        /// <summary>
        /// Writes the output directory to VERSAND/OUTDIR and turns exceptions into false plus an
        /// error text.
        /// </summary>
        private bool SetVerzeichnisAusgabeEinstellungen(VerzeichnisAusgabe.VerzeichnisAusgabe verzeichnisAusgabeEinstellungen, out string err)
        {
            err = string.Empty;
            try
            {
                WriteValueOrThrow(Konfigurationsdatei, "VERSAND", "OUTDIR", verzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis, AccessType.Write);
            }
            // WriteConfig
            catch (Common.Exceptions.ConfigWriteException ex)
            {
                err = $"Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
            // Allgemein
            catch (Exception ex)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts the encryption method to its ENCART text first and fails with the conversion's
        /// message if one is reported. A blank e-mail address is filled from the registration data;
        /// if that is blank too, the method throws ConfigReadException. Dates are written as
        /// dd.MM.yyyy HH:mm:ss and HAS_MELDESTELLEN_STATUS as "True" or "False". IMPORTED,
        /// SERIENNUMMER and KEYBITLENGTH are written elsewhere.
        /// </summary>
        private bool SetZertifizierungsAntrag(out string err)
        {
            string dakotaEncart = EncryptionTypeHelper.GetVerschluesselungsverfahrenText(Antrag.VerschluesselungsVerfahren, out string msg);
            if (!msg.IsEmpty())
            {
                err = msg;
                return false;
            }

            if (Antrag.EmailAdresse.Adresse.IsEmpty())
            {
                Antrag.EmailAdresse.Adresse = GetEmailAdresseFromRegistrierung();
                if (Antrag.EmailAdresse.Adresse.IsEmpty())
                {
                    throw new Common.Exceptions.ConfigReadException($"Fehler beim Schreiben von [TCANTRAG:APEMAIL] in \"{Konfigurationsdatei}\": Die E-Mail-Adresse ist nicht in den Registrierdaten eingetragen. Bitte wenden Sie sich an Ihr Softwarehaus!");
                }
            }

            (string key, object? value)[] keyValues = new[]
            {
                ("ENCART", (object?)dakotaEncart),
                ("AUFTRAGSNR", Antrag.AuftragsNummer),
                ("BN", Antrag.Id),
                ("FIRMA", Antrag.Institution),
                ("ANSPRECHPARTNER", Antrag.AnsprechPartner),
                ("APVORNAME", Antrag.VornameAnsprechPartner),
                ("APNACHNAME", Antrag.NachnameAnsprechPartner),
                ("APEMAIL", Antrag.EmailAdresse.Adresse),
                ("STRASSE", Antrag.Strasse),
                ("HAUSNR", Antrag.HausNummer),
                ("LAND", Antrag.Land),
                ("PLZ", Antrag.Postleitzahl),
                ("ORT", Antrag.Ort),
                ("TEL", Antrag.Telefon.Nummer),
                ("PWD", Antrag.Kennwort?.Verschluesselt),
                ("CREATED", Helper.FormatDate("{0:dd.MM.yyyy HH:mm:ss}", Antrag.AntragGestelltAm)),
                ("CONFIRMED", Helper.FormatDate("{0:dd.MM.yyyy HH:mm:ss}", Antrag.AntragBestaetigtAm)),
                ("RELEASED", Helper.FormatDate("{0:dd.MM.yyyy HH:mm:ss}", Antrag.ZertifizierungsAntwortEingelesenAm)),
                ("VALIDFROM", Helper.FormatDate("{0:dd.MM.yyyy HH:mm:ss}", Antrag.ZertifikatGueltigVon)),
                ("VALIDUNTIL", Helper.FormatDate("{0:dd.MM.yyyy HH:mm:ss}", Antrag.ZertifikatGueltigBis)),
                ("HAS_MELDESTELLEN_STATUS", Antrag.HasMeldestellenStatus.ToString()),
            };

            return TryWriteValues(Konfigurationsdatei, "TCANTRAG", keyValues, out err);
        }

        /// <summary>
        /// Creates the private key file only when &lt;id&gt;.p12 is absent from the CertRpls path;
        /// a missing serial is passed as an empty string.
        /// </summary>
        private bool TryCreateP12File(CryptServices.CryptServices cryptServices, string zertifikatsVerzeichnis, string? serial, string id, SecureString secureString, out string err)
        {
            err = string.Empty;
            if (File.Exists(Path.Combine(cryptServices.CryptService.GetCertRplsPath(zertifikatsVerzeichnis), $"{id}.p12")))
            {
                return true;
            }

            return cryptServices.CryptService.CreatePrivateKeyFile(zertifikatsVerzeichnis, serial ?? string.Empty, id, secureString, out err);
        }

        /// <summary>
        /// Swallows every read exception and returns null, for callers such as the EmailAdresse
        /// getter that must not throw.
        /// </summary>
        private string? TryReadValue(string section, string key)
        {
            try
            {
                return ReadValueOrThrow<string>(Konfigurationsdatei, section, key);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes TCANTRAG/IMPORTED as a bool into Konfigurationsdatei and turns exceptions into
        /// false plus an error text.
        /// </summary>
        private bool TryWriteImportedFlag(bool isImported, out string err)
        {
            err = string.Empty;

            try
            {
                WriteValueOrThrow(Konfigurationsdatei, "TCANTRAG", "IMPORTED", isImported, AccessType.Write);
                return true;
            }
            // WriteConfig
            catch (Common.Exceptions.ConfigWriteException ex)
            {
                err = $"Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
            // Allgemein
            catch (Exception ex)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
        }

        /// <summary>
        /// Single-key lists passed to TryDeleteKeys by SetUebertragungsArt and
        /// SetSmtpEinstellungen.
        /// </summary>
        private static readonly string[] VersandExtraKontaktKeys = ["EXTRAKONTAKT"];
        private static readonly string[] VersandLogonKeys = ["SMTPUID", "SMTPPWD"];
        private static readonly string[] VersandSmtpAuthKeys = ["SMTPAUTH"];
        #endregion
    }
}
