/*
 * Builds the full program configuration by filling one KonfigurationGesamt with
 * sub-configurations, most of them read from files in the system directory. GetConfiguration calls
 * the Load methods in a fixed order and stops at the first one that fails, returning its message
 * through err. Later loaders read values that earlier ones set, so the order matters. Every loader
 * except the license-number one runs through TryLoad, which turns exceptions into a prefixed
 * message. Two flags, set after construction, decide whether the optional parts are read and
 * whether directories are checked.
 */
using SOLRATIA.dakota.Common.DependencyInjection;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.Konfiguration
{
    public class KonfigurationService : KonfigurationBase.KonfigurationBase
    {
        /// <summary>
        /// Both flags start true, so a newly resolved service reads every part and checks
        /// directories unless a caller turns them off before calling GetConfiguration.
        /// </summary>
        public KonfigurationService(
            IServiceProvider serviceProvider,
            IGetSystemVerzeichnis getSystemVerzeichnis,
            Helper.Helper helper,
            CryptServices.CryptServices cryptServices
        ) : base(getSystemVerzeichnis, helper)
        {
            // The null checks run first, so a missing dependency fails here and not inside a later
            // loader.
            ArgumentNullException.ThrowIfNull(serviceProvider);
            ArgumentNullException.ThrowIfNull(cryptServices);

            this.ServiceProvider = serviceProvider;
            this.CryptServices = cryptServices;
            this.Logger = ServiceProvider.GetRequiredService<ILogger<KonfigurationService>>();
            AlleKonfigurationsdatenLesen = true;
            VerzeichnisseBeimLesenPruefen = true;
        }

        /// <summary>
        /// Steuert ob die Stammdaten geladen werden sollen oder nicht
        /// </summary>
        public bool AlleKonfigurationsdatenLesen { private get; set; }

        /// <summary>
        /// Steuert ab die Verzeichnisse aus der allgemeinen Konfigurationsdatei geprüft werden sollen.
        /// </summary>
        public bool VerzeichnisseBeimLesenPruefen { private get; set; }

        private CryptServices.CryptServices CryptServices { get; }

        private ILogger<KonfigurationService> Logger { get; }

        /// <summary>
        /// Supplies the loggers and the OSTC config provider, and is passed on to
        /// KonfigurationGesamt and Zertifikate.
        /// </summary>
        private IServiceProvider ServiceProvider { get; }



        /// <summary>
        /// Returns false with the failing loader's message in err. Whatever was loaded before the
        /// failure stays on konfigurationGesamt. A null argument is replaced by a new instance
        /// built from the same provider, directory source and helper.
        /// </summary>
        public bool GetConfiguration(
                                      DakotaApplication application,
                                      KonfigurationGesamt konfigurationGesamt,
                                      out string err)
        {
            konfigurationGesamt = konfigurationGesamt ?? new KonfigurationGesamt(ServiceProvider, this.GetSystemVerzeichnis, this.Helper);

            if (!LoadLizenznummer(konfigurationGesamt, out err)) return false;
            if (!LoadAllgemein(konfigurationGesamt, out err)) return false;
            if (!LoadKennungen(konfigurationGesamt, out err)) return false;
            if (!LoadAnnahmestellen(konfigurationGesamt, out err)) return false;
            if (!LoadDefaultWerte(konfigurationGesamt, out err)) return false;
            if (!LoadEmail(konfigurationGesamt, out err)) return false;
            // LoadExtra reads gesamt.Allgemein.Optionen, so it must stay after LoadAllgemein.
            if (!LoadExtra(konfigurationGesamt, out err)) return false;
            if (!LoadSynchron(konfigurationGesamt, out err)) return false;
            if (!LoadDsrvExtraSetting(konfigurationGesamt, out err)) return false;
            if (!LoadOstcKonfiguration(konfigurationGesamt, out err)) return false;
            if (!LoadProvider(konfigurationGesamt, out err)) return false;
            if (!LoadSperrliste(konfigurationGesamt, out err)) return false;
            if (!LoadVerfahren(konfigurationGesamt, out err)) return false;
            if (!LoadVerfahrenEncoding(konfigurationGesamt, out err)) return false;
            if (!LoadDavEncoding(konfigurationGesamt, out err)) return false;
            if (!LoadVorbelegungAuftragssatz(konfigurationGesamt, out err)) return false;
            // LoadZertifikate uses gesamt.DefaultWerte and the Protokoll directory from Allgemein,
            // so it must follow both of those loaders.
            if (!LoadZertifikate(konfigurationGesamt, out err)) return false;
            if (!LoadKuServer(konfigurationGesamt, out err)) return false;
            if (!LoadLizenz(konfigurationGesamt, out err)) return false;
            if (!LoadUpdateServer(konfigurationGesamt, out err)) return false;
            if (!LoadEubpSetting(konfigurationGesamt, out err)) return false;
            // Directory creation needs the directories from Allgemein and the loaded
            // Annahmestellen, so it runs last.
            if (!CreateTP5Directories(konfigurationGesamt, out err)) return false;

            return true;
        }

        /// <summary>
        /// Creates, for the LE variant only and only when all data is read, one subfolder per
        /// Annahmestelle in both the Daten and the Versand directory. A failed creation is logged
        /// as a warning and does not make the method return false.
        /// </summary>
        private bool CreateTP5Directories(KonfigurationGesamt konfigurationGesamt, out string err)
        {
            err = string.Empty;

            if (!AlleKonfigurationsdatenLesen || GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.LE)
                return true;

            var daten = konfigurationGesamt.Allgemein.Verzeichnis.Daten;
            var versand = konfigurationGesamt.Allgemein.Verzeichnis.Versand;

            // Entries whose Id is null, empty or whitespace are skipped. The rest need at least
            // eight characters, because Substring takes the first eight. Example: Id 123456789
            // gives folder 12345678 under Daten and under Versand.
            foreach (var annahmestelle in konfigurationGesamt.Annahmestellen.Alle.Where(a => !string.IsNullOrWhiteSpace(a.Id)))
            {
                var cert = annahmestelle.Id.Substring(0, 8);

                foreach (var verzeichnis in new string[] { daten, versand })
                {
                    var folder = Path.Combine(verzeichnis, cert);

                    if (!Helper.CreateDirectory(folder, out var dirErr))
                        Logger.LogWarning(dirErr);
                }
            }

            return true;
        }

        /// <summary>
        /// Runs no matter what AlleKonfigurationsdatenLesen says. The instance is stored before
        /// loading, so a failed read still leaves its default flags on gesamt.
        /// </summary>
        private bool LoadUpdateServer(KonfigurationGesamt gesamt, out string err)
        {
            gesamt.UpdateServer = new UpdateServer(GetSystemVerzeichnis, Helper);

            return TryLoad(
                () => gesamt.UpdateServer,
                l =>
                {
                    var ok = l.GetUpdateServer(string.Empty, out var lerr);
                    return (ok, lerr);
                },
                "Die Zusatzeinstellungen für den Stammdatenserver können nicht gelesen werden!",
                out err);
        }

        /// <summary>
        /// Returns empty because the service reads no file of its own; each loader builds its own
        /// path.
        /// </summary>
        protected override string GetDefaultConfigFileName() => string.Empty;


        /// <summary>
        /// Always runs. It must come before LoadExtra, LoadZertifikate and CreateTP5Directories,
        /// which read its Optionen and Verzeichnis values.
        /// </summary>
        private bool LoadAllgemein(KonfigurationGesamt gesamt, out string err)
        {
            gesamt.Allgemein = new Allgemein(ServiceProvider.GetRequiredService<ILogger<Allgemein>>(), GetSystemVerzeichnis, Helper)
            {
                VerzeichnisseBeimLesenPruefen = VerzeichnisseBeimLesenPruefen
            };

            return TryLoad(
                () => gesamt.Allgemein,
                a =>
                {
                    var datei = Path.Combine(SystemVerzeichnis, "Konfig.ini");

                    var ok = a.GetConfiguration(datei, out var laerr);
                    return (ok, laerr);
                },
                "Die allgemeinen Parameter können nicht gelesen werden!",
                out err);
        }

        /// <summary>
        /// The instance is stored even when reading is skipped, so gesamt.Annahmestellen is
        /// non-null but unread when AlleKonfigurationsdatenLesen is false. DavEncoding,
        /// DefaultWerte, Email, Provider, SperrListe, Verfahren and VerfahrenEncoding follow the
        /// same pattern.
        /// </summary>
        private bool LoadAnnahmestellen(KonfigurationGesamt gesamt, out string err)
        {
            gesamt.Annahmestellen = new Annahmestellen(
                ServiceProvider.GetRequiredService<ILogger<Annahmestellen>>(),
                GetSystemVerzeichnis,
                Helper);

            if (!AlleKonfigurationsdatenLesen)
            {
                err = string.Empty;
                return true;
            }

            return TryLoad(
                () => gesamt.Annahmestellen,
                a =>
                {
                    var ok = a.GetAnnahmestellen(string.Empty, out var laerr);
                    return (ok, laerr);
                },
                "Die Annahmestellen können nicht gelesen werden!",
                out err);
        }

        private bool LoadDavEncoding(KonfigurationGesamt gesamt, out string err)
        {
            gesamt.DavEncoding = new DavEncoding(GetSystemVerzeichnis, Helper);

            if (!AlleKonfigurationsdatenLesen)
            {
                err = string.Empty;
                return true;
            }

            return TryLoad(
                () => gesamt.DavEncoding,
                d =>
                {
                    var datei = Path.Combine(SystemVerzeichnis, "DavEncoding.ini");

                    var ok = d.GetConfiguration(datei, out var ldavEerr);
                    return (ok, ldavEerr);
                },
                "Die Datenannahmestellen-Encodings können nicht gelesen werden!",
                out err);
        }

        /// <summary>
        /// Built even when reading is skipped. LoadZertifikate later passes this instance to
        /// Zertifikate.
        /// </summary>
        private bool LoadDefaultWerte(KonfigurationGesamt gesamt, out string err)
        {
            gesamt.DefaultWerte = new DefaultWerte(GetSystemVerzeichnis, Helper);

            if (!AlleKonfigurationsdatenLesen)
            {
                err = string.Empty;
                return true;
            }

            return TryLoad(
                () => gesamt.DefaultWerte,
                d =>
                {
                    var datei = Path.Combine(SystemVerzeichnis, "Default.ini");

                    var ok = d.GetConfiguration(datei, out var ldoerr);
                    return (ok, ldoerr);
                },
                "Die Standardwerte können nicht gelesen werden!",
                out err);
        }

        /// <summary>
        /// Unlike Annahmestellen, the property is left as it was when reading is skipped, so it
        /// keeps whatever the passed KonfigurationGesamt held. Extra, OstcKonfiguration, Synchron,
        /// EuBPSetting and VorbelegungAuftragssatz behave the same.
        /// </summary>
        private bool LoadDsrvExtraSetting(KonfigurationGesamt gesamt, out string err)
        {
            if (!AlleKonfigurationsdatenLesen)
            {
                err = string.Empty;
                return true;
            }

            gesamt.DsrvExtraSetting = new DsrvExtraSetting(GetSystemVerzeichnis, Helper);

            return TryLoad(
                () => gesamt.DsrvExtraSetting,
                d =>
                {
                    var datei = Path.Combine(SystemVerzeichnis, "DSRVExtra.xml");

                    var ok = d.GetConfiguration(datei, out var ldsrverr);
                    return (ok, ldsrverr);
                },
                "Die Einstellung für den DSRV-Kommunikationsserver können nicht gelesen werden!",
                out err);
        }

        private bool LoadEmail(KonfigurationGesamt gesamt, out string err)
        {
            gesamt.Email = new Email(GetSystemVerzeichnis, Helper);

            if (!AlleKonfigurationsdatenLesen)
            {
                err = string.Empty;
                return true;
            }

            return TryLoad(
                () => gesamt.Email,
                e =>
                {
                    var ok = e.GetConfiguration(string.Empty, out var lemerr);
                    return (ok, lemerr);
                },
                "Die nicht unterstützten E-Mail-Programme können nicht gelesen werden!",
                out err);
        }

        /// <summary>
        /// Reads euBPSetting.ini only for the AG variant and only when all data is read. Otherwise
        /// it returns success and leaves EuBPSetting untouched.
        /// </summary>
        private bool LoadEubpSetting(KonfigurationGesamt gesamt, out string err)
        {
            if (GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG ||
                !AlleKonfigurationsdatenLesen)
            {
                err = string.Empty;

                return true;
            }

            gesamt.EuBPSetting = new EubpSetting(GetSystemVerzeichnis, Helper);

            return TryLoad(
                () => gesamt.EuBPSetting,
                e =>
                {
                    var datei = Path.Combine(SystemVerzeichnis, "euBPSetting.ini");

                    var ok = e.GetConfiguration(datei, out var leerr);
                    return (ok, leerr);
                },
                "Die euBP-Einstellungen können nicht gelesen werden!",
                out err);
        }


        private bool LoadExtra(KonfigurationGesamt gesamt, out string err)
        {
            if (!AlleKonfigurationsdatenLesen)
            {
                err = string.Empty;
                return true;
            }

            // The constructor needs gesamt.Allgemein.Optionen, which LoadAllgemein fills earlier
            // in GetConfiguration.
            gesamt.Extra = new Extra(GetSystemVerzeichnis, Helper, gesamt.Allgemein.Optionen.IsKV264Enabled);

            return TryLoad(
                () => gesamt.Extra,
                e =>
                {
                    var datei = Path.Combine(SystemVerzeichnis, "eXTra.ini");

                    var ok = e.GetConfiguration(datei, out var lerr);
                    return (ok, lerr);
                },
                "Die eXTra-Parameter können nicht gelesen werden!",
                out err);
        }

        private bool LoadKennungen(KonfigurationGesamt gesamt, out string err)
        {
            gesamt.Kennungen = new Kennungen(GetSystemVerzeichnis, Helper);

            return TryLoad(
                () => gesamt.Kennungen,
                k =>
                {
                    var datei = Path.Combine(SystemVerzeichnis, "Kennungen.txt");

                    var ok = k.GetConfiguration(datei, out var lerr);
                    return (ok, lerr);
                },
                "Die Kennungen können nicht gelesen werden!",
                out err);
        }

        private bool LoadKuServer(KonfigurationGesamt gesamt, out string err)
        {
            gesamt.KuServer = new KuServer(GetSystemVerzeichnis, Helper);

            return TryLoad(
                () => gesamt.KuServer,
                k =>
                {
                    var ok = k.GetConfiguration(string.Empty, out var lerr);
                    return (ok, lerr);
                },
                "Die Kundenserverdaten können nicht gelesen werden!",
                out err);
        }

        private bool LoadLizenz(KonfigurationGesamt gesamt, out string err)
        {
            gesamt.Lizenz = new Lizenz(GetSystemVerzeichnis, Helper);

            return TryLoad(
                () => gesamt.Lizenz,
                l =>
                {
                    var ok = l.GetLizenz(string.Empty, out var lerr);
                    return (ok, lerr);
                },
                "Die Lizenzdaten können nicht gelesen werden!",
                out err);
        }

        /// <summary>
        /// Reads the license number from mf.dat through CryptHelper without using TryLoad. Any
        /// non-empty error text from the read, or any exception, makes it fail with the same
        /// prefixed message.
        /// </summary>
        private bool LoadLizenznummer(KonfigurationGesamt gesamt, out string err)
        {
            try
            {
                string datei = Path.Combine(SystemVerzeichnis, "mf.dat");

                gesamt.Lizenznummer = CryptServices.CryptHelper.ReadMfDat(datei, out _, out err);

                if (!err.IsEmpty())
                {
                    err = "Die Lizenznummer kann nicht ermittelt werden! " + err;
                    return false;
                }

                // Sets the developer-version flag by a case-insensitive comparison of the license
                // number with one fixed value.
                gesamt.IstEntwicklerVersion = string.Equals(gesamt.Lizenznummer, "00004711", StringComparison.OrdinalIgnoreCase);

                return true;
            }
            catch (Exception ex)
            {
                err = "Die Lizenznummer kann nicht ermittelt werden! " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Runs only when all data is read. The OSTC config provider is resolved outside TryLoad,
        /// so a missing registration throws out of GetConfiguration instead of becoming err.
        /// </summary>
        private bool LoadOstcKonfiguration(KonfigurationGesamt gesamt, out string err)
        {
            if (!AlleKonfigurationsdatenLesen)
            {
                err = string.Empty;
                return true;
            }

            gesamt.OstcKonfiguration = new OstcKonfiguration(GetSystemVerzeichnis, Helper);

            IOstcConfigProvider ostcConfigProvider = ServiceProvider.GetRequiredService<IOstcConfigProvider>();

            return TryLoad(
                () => gesamt.OstcKonfiguration,
                o =>
                {
                    var ok = o.GetOstc(string.Empty, out var lerr);

                    if (ok)
                    {
                        // Passes the newly read settings to the shared provider only after a
                        // successful read. A failed read makes no update from this call.
                        ostcConfigProvider.Update(o);
                    }

                    return (ok, lerr);
                },
                "Die OSTC-Parameter können nicht gelesen werden!",
                out err);
        }

        private bool LoadProvider(KonfigurationGesamt gesamt, out string err)
        {
            gesamt.Provider = new Provider(GetSystemVerzeichnis, Helper);

            if (!AlleKonfigurationsdatenLesen)
            {
                err = string.Empty;
                return true;
            }

            return TryLoad(
                () => gesamt.Provider,
                p =>
                {
                    var ok = p.GetProvider(string.Empty, out var lerr);
                    return (ok, lerr);
                },
                "Die Provider-Voreinstellungen können nicht gelesen werden!",
                out err);
        }

        private bool LoadSperrliste(KonfigurationGesamt gesamt, out string err)
        {
            gesamt.SperrListe = new SperrListe(GetSystemVerzeichnis, Helper);

            if (!AlleKonfigurationsdatenLesen)
            {
                err = string.Empty;
                return true;
            }

            return TryLoad(
                () => gesamt.SperrListe,
                s =>
                {
                    var ok = s.GetSperrliste(out var lerr);
                    return (ok, lerr);
                },
                "Die Sperrliste kann nicht gelesen werden!",
                out err);
        }

        private bool LoadSynchron(KonfigurationGesamt gesamt, out string err)
        {
            if (!AlleKonfigurationsdatenLesen)
            {
                err = string.Empty;
                return true;
            }

            gesamt.Synchron = new Synchron(GetSystemVerzeichnis, Helper);

            return TryLoad(
                () => gesamt.Synchron,
                s =>
                {
                    var datei = Path.Combine(SystemVerzeichnis, "Synchron.xml");

                    var ok = s.GetSynchron(datei, out var lerr);
                    return (ok, lerr);
                },
                "Die Synchron-Parameter können nicht gelesen werden!",
                out err);
        }

        private bool LoadVerfahren(KonfigurationGesamt gesamt, out string err)
        {
            gesamt.Verfahren = new Verfahren(GetSystemVerzeichnis, Helper);

            if (!AlleKonfigurationsdatenLesen)
            {
                err = string.Empty;
                return true;
            }

            return TryLoad(
                () => gesamt.Verfahren,
                v =>
                {
                    var datei = Path.Combine(SystemVerzeichnis, "Verfahren.ini");

                    var ok = v.GetConfiguration(datei, out var lerr);
                    return (ok, lerr);
                },
                "Die Verfahren können nicht gelesen werden!",
                out err);
        }

        private bool LoadVerfahrenEncoding(KonfigurationGesamt gesamt, out string err)
        {
            gesamt.VerfahrenEncoding = new VerfahrenEncoding(GetSystemVerzeichnis, Helper);

            if (!AlleKonfigurationsdatenLesen)
            {
                err = string.Empty;
                return true;
            }

            return TryLoad(
                () => gesamt.VerfahrenEncoding,
                v =>
                {
                    var datei = Path.Combine(SystemVerzeichnis, "VerfahrenEncoding.ini");

                    var ok = v.GetConfiguration(datei, out var lerr);
                    return (ok, lerr);
                },
                "Die Verfahren-Encodings können nicht gelesen werden!",
                out err);
        }

        /// <summary>
        /// Auf.ini is optional. Whether it exists is recorded in VorbelegungAuftragssatzVorhanden,
        /// and when it is absent the method succeeds without creating VorbelegungAuftragssatz.
        /// </summary>
        private bool LoadVorbelegungAuftragssatz(KonfigurationGesamt gesamt, out string err)
        {
            if (!AlleKonfigurationsdatenLesen)
            {
                err = string.Empty;
                return true;
            }

            string datei = Path.Combine(SystemVerzeichnis, "Auf.ini");

            gesamt.VorbelegungAuftragssatzVorhanden = File.Exists(datei);

            if (!gesamt.VorbelegungAuftragssatzVorhanden)
            {
                err = string.Empty;
                return true;
            }

            gesamt.VorbelegungAuftragssatz = new VorbelegungAuftragssatz(GetSystemVerzeichnis, Helper);

            return TryLoad(
                () => gesamt.VorbelegungAuftragssatz,
                v =>
                {
                    var ok = v.GetConfiguration(datei, out var lerr);
                    return (ok, lerr);
                },
                "Die Vorbelgung für die Auftragssatzdatei kann nicht gelesen werden!",
                out err);
        }


        /// <summary>
        /// Always runs. It uses the DefaultWerte instance created by LoadDefaultWerte and sets
        /// ProtokollVerzeichnis from Allgemein before reading.
        /// </summary>
        private bool LoadZertifikate(KonfigurationGesamt gesamt, out string err)
        {
            gesamt.Zertifikate = new Zertifikate(ServiceProvider, GetSystemVerzeichnis, Helper, CryptServices, gesamt.DefaultWerte)
            {
                ProtokollVerzeichnis = gesamt.Allgemein.Verzeichnis.Protokoll
            };

            return TryLoad(
                () => gesamt.Zertifikate,
                z =>
                {
                    // Reads from the file name that the new Zertifikate instance gives as its own
                    // Konfigurationsdatei.
                    var ok = z.GetAlleZertifikate(gesamt.Zertifikate.Konfigurationsdatei, out var lerr);
                    return (ok, lerr);
                },
                "Die Zertifikate können nicht gelesen werden!",
                out err);
        }



        /// <summary>
        /// Shared wrapper for the loaders. In every call here, instanceFactory returns the object
        /// already stored on gesamt and loadFunc reads into it. A false result passes the loader's
        /// own err through unchanged. An exception is reported as errorMessage, a space and the
        /// exception text, for example "Die Kennungen können nicht gelesen werden! " followed by
        /// the message.
        /// </summary>
        private bool TryLoad<T>(Func<T> instanceFactory, Func<T, (bool ok, string err)> loadFunc, string errorMessage, out string err)
        {
            try
            {
                var instance = instanceFactory();
                var (ok, lerr) = loadFunc(instance);

                if (!ok)
                {
                    err = lerr;
                    return false;
                }

                err = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                err = errorMessage + " " + ex.Message;
                return false;
            }
        }


    }
}
