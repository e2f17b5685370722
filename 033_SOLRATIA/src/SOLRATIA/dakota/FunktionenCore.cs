/*
 * Shared static state and helpers for the dakota programs. LeseKonfiguration fills the static
 * configuration fields (KonfigurationGesamt, Konfiguration, Crypt) from the program arguments, the
 * system directory provider and the installation path, and most other members read those fields
 * afterwards. For that reason ProgrammArgumente, ProgrammLogger, GetSystemVerzeichnis and
 * ProgrammAssembly have to be assigned before the rest is used. ProgrammPfad finds the
 * installation directory, which is then used for the help file path, the configuration read and
 * the version lookup of the other executables. The assembly attribute helpers build the version,
 * description and title strings, and ProgrammTitel caches its result. The remaining methods
 * maintain files: shrinking log files, copying the license file, deleting old archive files and
 * writing the protocol text for a transferred file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Mail;
using System.Reflection;
using System.Windows.Forms;
using SOLRATIA.dakota.Auftragssatz;
using SOLRATIA.dakota.eXTraDsrv;
using SOLRATIA.dakota.eXTraDsvv;
using SOLRATIA.dakota.eXTraKomServer;
using SOLRATIA.dakota.eXTraResponse;
using SOLRATIA.dakota.eXTraeuBP;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Nutzdatendatei;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.StammdatenUpdateCore;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Proxy;
using SOLRATIA.dakota.VerzeichnisAusgabe;
using SOLRATIA.StammdatenServer;
using SOLRATIA.StammdatenServer.Core;
using Microsoft.Win32;
using NLog;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Funktionen die in mehreren Projekten verwendet werden
    /// </summary>
    public static class FunktionenCore
    {
        /// <summary>
        /// Programm-Argumente
        /// </summary>
        public static ProgArg ProgrammArgumente { get; set; }

        /// <summary>
        /// Logger
        /// </summary>
        public static Logger ProgrammLogger { get; set; }

        /// <summary>
        /// IGetSystemVerzeichnis
        /// </summary>
        public static IGetSystemVerzeichnis GetSystemVerzeichnis { get; set; }

        /// <summary>
        /// die Konfigurationsdaten insgesamt
        /// </summary>
        public static KonfigurationCore.KonfigurationGesamt KonfigurationGesamt;

        /// <summary>
        /// die Konfiguration
        /// </summary>
        public static Konfiguration Konfiguration;

        /// <summary>
        /// Assembly des Programms
        /// </summary>
        public static Assembly ProgrammAssembly { get; set; }

        /// <summary>
        /// Plattform- und Softwareeinstellungen
        /// </summary>
        public static StammdatenServerResponse StammdatenServerResponse { get; set; }

        /// <summary>
        /// Lizenz-Registrierdatum
        /// </summary>
        public static DateTime? RegistrierDatum
        {
            // Lazy getter. A cached date is returned directly. Otherwise the registration data are
            // read through a RegistrierungCore built from KonfigurationGesamt (certificate list
            // and license number), the system directory of the current variant and the logger, so
            // this only works after LeseKonfiguration has run.
            get
            {
                if (FunktionenCore._registrierDatum.HasValue)
                {
                    return FunktionenCore._registrierDatum;
                }

                RegisterRequest registerRequest;
                bool lizenzEntziffert;
                bool geschuetztesZertifikat;
                DateTime? registrierDatum;
                string fehlertext;

                RegistrierungCore registrierung = new RegistrierungCore(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                                                  {
                                                      Logger = FunktionenCore.ProgrammLogger,
                                                      SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante),
                                                      Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer
                                                  };

                // Only a successful read updates the cache. On failure the date, the error text
                // and the other out values are dropped and null is returned, so the next access
                // tries the read again.
                if (registrierung.LeseRegistrierDaten(out registerRequest, out lizenzEntziffert, out geschuetztesZertifikat, out registrierDatum, out fehlertext))
                {
                    FunktionenCore._registrierDatum = registrierDatum;
                }

                return FunktionenCore._registrierDatum;
            }
            // Setting a value replaces the cache directly. Setting null makes the next get read
            // the registration data again.
            set
            {
                FunktionenCore._registrierDatum = value;
            }
        }

        /// <summary>
        /// KundenServer
        /// </summary>
        public static IKundenServer KundenServer { get; set; }

        /// <summary>
        /// Zeitpunkt der letzten Quittungsübertragung
        /// </summary>
        public static DateTime LetzteQuittungsUebertragung { get; set; }

        /// <summary>
        /// Pfad und Dateiname der Hilfedatei
        /// </summary>
        public static string Hilfedatei
        {
            // The help file path is the program directory plus dakota.chm. Any error text from
            // ProgrammPfad yields an empty string instead of a path, and whether the file exists
            // is never checked.
            get
            {
                string err;
                string programmPfad = ProgrammPfad(FunktionenCore.ProgrammArgumente.DakotaVariante, out err);
                if (!String.IsNullOrEmpty(err))
                {
                    return String.Empty;
                }

                // Path.Combine throws on invalid path characters, and that case also gives an
                // empty string rather than an exception.
                try
                {
                    return Path.Combine(programmPfad, "dakota.chm");
                }
                catch
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Pfad und Dateiname der .ini-Datei
        /// </summary>
        public static string KonfigIni { get; set; }

        /// <summary>
        /// soll anstelle der vorhandenen .ini-Datei eine Neue gesucht werden
        /// </summary>
        public static bool KonfigIniNeuAuswaehlen { get; set; }

        /// <summary>
        /// Creptkernelschnittstelle
        /// </summary>
        public static ICryptCore Crypt { get; private set; }

        /// <summary>
        /// Cache behind RegistrierDatum. Null means either not read yet or the last read failed.
        /// </summary>
        private static DateTime? _registrierDatum;

        /// <summary>
        /// Backing field of LetztesExplorerVerzeichnis. It stays empty until it is set or until the
        /// first get fills it with the user's documents folder.
        /// </summary>
        private static string _letztesExplorerVerzeichnis;

        /// <summary>
        /// letztes Explorer Verzeichnis
        /// </summary>
        public static string LetztesExplorerVerzeichnis
        {
            get
            {
                // A null or empty value falls back to the Personal special folder. The fallback is
                // stored, so later reads return it without asking the system again.
                if (String.IsNullOrEmpty(FunktionenCore._letztesExplorerVerzeichnis))
                {
                    // User-Verzeichnis
                    FunktionenCore._letztesExplorerVerzeichnis = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                return FunktionenCore._letztesExplorerVerzeichnis;
            }
            set
            {
                // A directory path is kept as given, while a file path is reduced to its folder,
                // e.g. C:\Daten\a.txt becomes C:\Daten. File.GetAttributes throws for a null or
                // nonexistent path; then only a warning is logged and the previous value stays in
                // place.
                try
                {
                    FunktionenCore._letztesExplorerVerzeichnis = (File.GetAttributes(value) & FileAttributes.Directory) == FileAttributes.Directory ? value : Path.GetDirectoryName(value);
                }
                catch (Exception ex)
                {
                    ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Es kann nicht ermittelt werden, ob \"{0}\" ein Verzeichnis oder eine Datei ist! {1}", value, ex.Message));
                }
            }
        }

        /// <summary>
        /// kürzt die Dateien, die größer als eine bestimmte Größe sind auf eine andere Größe
        /// </summary>
        /// <param name="protokollVerzeichnis"></param>
        public static void KuerzeProtokollDateien(string protokollVerzeichnis)
        {
            // With a null, empty or nonexistent directory nothing is shrunk at all, including the
            // apsec health.log checked at the end.
            if (string.IsNullOrEmpty(protokollVerzeichnis) || !Directory.Exists(protokollVerzeichnis))
            {
                return;
            }

            // Protokolldateien prüfen
            string protokollDatei = Path.Combine(protokollVerzeichnis, "dakota.log");
            string fehlertext;
            string info;
            // Every log handled in this method is passed to Helper.ShrinkTextFile with the same
            // two size limits. A failure comes back in fehlertext and is logged as a warning; a
            // non-empty info is logged as information.
            if (!Helper.ShrinkTextFile(protokollDatei, 768L, 512L, out info, out fehlertext))
            {
                ProgrammLogger.Warn(fehlertext);
            }
            else
            {
                if (!String.IsNullOrEmpty(info))
                {
                    ProgrammLogger.Info(info);
                }
            }

            // andere .log-Dateien prüfen, die normalerweise die Übertragungen dokumentieren
            string[] dateien = Directory.GetFiles(protokollVerzeichnis, "*.log");
            // Only files whose first eight characters parse as an Int64 are shrunk here. For
            // example, 12345678.log passes, while dakota.log ("dakota.l") fails and is not shrunk
            // a second time; names shorter than eight characters are skipped as well.
            foreach (string datei in dateien)
            {
                // prüfen, ob die Datei zur Familie der .log-Dateien gehört, die von mf.dll angelegt werden
                try
                {
                    string dateiname = Path.GetFileName(datei);
                    if (dateiname == null || dateiname.Length < 8)
                    {
                        continue;
                    }
                    long dateinummer;
                    if (!Int64.TryParse(dateiname.Substring(0, 8), out dateinummer))
                    {
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    // An exception while examining one name is logged, and only that file is
                    // skipped; the loop continues.
                    ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message));
                    continue;
                }

                // Protokolldatei prüfen
                if (!Helper.ShrinkTextFile(datei, 768L, 512L, out info, out fehlertext))
                {
                    ProgrammLogger.Warn(fehlertext);
                }
                else
                {
                    if (!String.IsNullOrEmpty(info))
                    {
                        ProgrammLogger.Info(info);
                    }
                }
            }

            // apsec .log-Dateien prüfen
            try
            {
                // Third target: health.log in the apsec subfolder of the roaming application data
                // folder. The early returns below only end this last step, because nothing follows
                // it in the method.
                string appDataVerzeichnis = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // The inner handler covers building the paths and shrinking, and the outer one
                // covers resolving the application data folder. Both log the same warning text.
                try
                {
                    // Unterverzeichnis apsec
                    appDataVerzeichnis = Path.Combine(appDataVerzeichnis, "apsec");
                    if (!Directory.Exists(appDataVerzeichnis))
                    {
                        return;
                    }

                    // health.log-Datei
                    string datei = Path.Combine(appDataVerzeichnis, "health.log");
                    if (!File.Exists(datei))
                    {
                        return;
                    }
                    if (!Helper.ShrinkTextFile(datei, 768L, 512L, out info, out fehlertext))
                    {
                        ProgrammLogger.Warn(fehlertext);
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(info))
                        {
                            ProgrammLogger.Info(info);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Die Log-Datei \"health.log\" kann nicht gekürzt werden! {0}", ex.Message));
                }
            }
            catch (Exception ex)
            {
                ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Die Log-Datei \"health.log\" kann nicht gekürzt werden! {0}", ex.Message));
            }
        }

        /// <summary>
        /// kopiert die Lizenzdatei in das angegebene Verzeichnis
        /// </summary>
        /// <param name="zielVerzeichnis"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public static bool KopiereLizenzDatei(string zielVerzeichnis, out string err)
        {
            // Three steps, each with its own handler: source path from the configured system
            // directory, destination path in zielVerzeichnis, then the copy. Any exception,
            // including one from a KonfigurationGesamt that has not been loaded yet, turns into
            // false with err describing the step.
            err = string.Empty;
            string sourceFilename;
            try
            {
                sourceFilename = Path.Combine(KonfigurationGesamt.Allgemein.SystemVerzeichnis, "mf.dat");
            }
            catch (Exception e)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Lizenzdatei kann nicht nach \"{0}\" kopiert werden! {1}", zielVerzeichnis, e.Message);
                return false;
            }

            string destinationFilename;
            try
            {
                destinationFilename = Path.Combine(zielVerzeichnis, "mf.dat");
            }
            catch (Exception e)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Lizenzdatei kann nicht nach \"{0}\" kopiert werden! {1}", zielVerzeichnis, e.Message);
                return false;
            }

            try
            {
                // The third argument true overwrites an mf.dat that already exists in the target
                // directory.
                File.Copy(sourceFilename, destinationFilename, true);
            }
            catch (Exception e)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Lizenzdatei kann nicht von \"{0}\" nach \"{1}\" kopiert werden! {2}", sourceFilename, destinationFilename, e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// findet den Namen des Programmpfads
        /// </summary>
        /// <param name="dakotaVariante"></param>
        /// <param name="err"></param>
        /// <returns>Pfad des Programms dakota</returns>
        public static string ProgrammPfad(Variante.DakotaVarianteEnum dakotaVariante, out string err)
        {
            // Returns the installation directory. It first tries the location of the assembly
            // holding this class, then the registry. An empty result together with an empty err
            // means neither source gave a path, which is why LeseKonfiguration checks both values.
            err = string.Empty;
            string programmPfad = string.Empty;
            // selbst ermitteln
            try
            {
                // Assembly.GetExecutingAssembly is the assembly containing FunktionenCore, which
                // need not be ProgrammAssembly. An empty Location makes the FileInfo constructor
                // throw; that exception is swallowed and the registry lookup follows.
                FileInfo fi = new FileInfo(Assembly.GetExecutingAssembly().Location);
                if (!String.IsNullOrEmpty(fi.DirectoryName))
                {
                    if (!String.IsNullOrEmpty(fi.Directory?.FullName))
                    {
                        programmPfad = fi.Directory.FullName;
                    }
                }
                if (!String.IsNullOrEmpty(programmPfad))
                {
                    return programmPfad;
                }
            }
            catch
            {
            }
            if (!String.IsNullOrEmpty(programmPfad))
            {
                return programmPfad;
            }

            // über Registry feststellen
            try
            {
                // Read-only lookup of the App Paths entry: dakota20.exe for the Gui variant and
                // dakota30.exe for every other variant. A missing key gives null, which the
                // null-conditional below turns into an empty result.
                using (RegistryKey regkPath = Registry.LocalMachine.OpenSubKey(Path.Combine(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths", dakotaVariante == Variante.DakotaVarianteEnum.Gui ? "dakota20.exe" : "dakota30.exe"), RegistryKeyPermissionCheck.ReadSubTree))
                {
                    if (regkPath?.GetValue(string.Empty) == null)
                    {
                        return programmPfad;
                    }
                    // The default value holds the full executable path, so GetDirectoryName turns
                    // e.g. C:\Programme\dakota\dakota30.exe into C:\Programme\dakota.
                    programmPfad = regkPath.GetValue(string.Empty).ToString();
                    if (String.IsNullOrEmpty(programmPfad))
                    {
                        return programmPfad;
                    }
                    programmPfad = Path.GetDirectoryName(programmPfad);
                }
            }
            catch (Exception ex)
            {
                // Only errors during the registry lookup set err, and the message embeds the whole
                // exception text rather than just its message.
                err = string.Format(StringHelper.FormatProvider, "Das Programmverzeichnis von {0} kann nicht ermittelt werden! {1}", Variante.GetName(dakotaVariante), ex);
                return string.Empty;
            }

            return programmPfad;
        }

        /// <summary>
        /// ermittelt die Versionsnummer der Programmenbaugruppe
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public static string ErmittleProgrammVersion(Logger logger)
        {
            try
            {
                return ((AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(FunktionenCore.ProgrammAssembly, typeof(AssemblyFileVersionAttribute)))?.Version.Replace(',', '.') ?? FunktionenCore.ProgrammAssembly.GetName().Version.ToString().Replace(',', '.');
            }
            catch (Exception ex)
            {
                // After a logged failure (the logger may be null) the assembly version is used
                // instead.
                logger?.Warn(string.Format(StringHelper.FormatProvider, "Die Version der Assembly kann nicht ermittelt werden! {0}", ex.Message));
            }
            return FunktionenCore.ProgrammAssembly.GetName().Version.ToString().Replace(',', '.');
        }

        /// <summary>
        /// ermittelt die Bezeichnung und Versionsnummer der Programmenbaugruppen 
        /// </summary>
        /// <returns></returns>
        public static string ErmittleProgrammBeschreibungUndVersion()
        {
            // Same result as the overload below, without any logging.
            return ErmittleProgrammBeschreibungUndVersion(null);
        }

        /// <summary>
        /// ermittelt die Bezeichnung und Versionsnummer der Programmenbaugruppen 
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public static string ErmittleProgrammBeschreibungUndVersion(Logger logger)
        {
            try
            {
                AssemblyDescriptionAttribute descriptionAttribute = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(FunktionenCore.ProgrammAssembly, typeof(AssemblyDescriptionAttribute));
                var bezeichnung = descriptionAttribute != null ? descriptionAttribute.Description : FunktionenCore.ProgrammAssembly.GetName().Name;
                if (String.IsNullOrEmpty(bezeichnung))
                {
                    bezeichnung = Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante);
                }
                bezeichnung = bezeichnung + " " + ErmittleProgrammVersion(logger);
                return bezeichnung;
            }
            catch (Exception ex)
            {
                // The fallback joins assembly name and version with a single space.
                logger?.Warn(string.Format(StringHelper.FormatProvider, "Die Beschreibung der Assembly kann nicht ermittelt werden! {0}", ex.Message));
            }
            return string.Format(StringHelper.FormatProvider, "{0} {1}", FunktionenCore.ProgrammAssembly.GetName().Name, ErmittleProgrammVersion(logger));
        }

        /// <summary>
        /// ermittelt den Hersteller der Programmenbaugruppen
        /// </summary>
        /// <returns></returns>
        public static string ErmittleProgrammHersteller()
        {
            // Returns the company attribute when present, otherwise a fixed manufacturer name.
            // Errors while reading the attribute are ignored and give the same fixed name.
            try
            {
                AssemblyCompanyAttribute companyAttribute = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(FunktionenCore.ProgrammAssembly, typeof(AssemblyCompanyAttribute));
                return companyAttribute != null ? companyAttribute.Company : "SOLRATIA GmbH";
            }
            catch
            {
                // tu nichts
            }
            return "SOLRATIA GmbH";
        }

        /// <summary>
        /// liest die Konfiguration und prüft sämtliche Daten auf Gültigkeit
        /// </summary>
        /// <param name="err"></param>
        /// <returns></returns>
        public static bool LeseKonfiguration(out string err)
        {
            // Order matters here. The program path must resolve first, then the import lists are
            // emptied, Konfiguration is published before it reads, and certificates and user data
            // are handled after the read. Each failure logs a warning, sets the process exit code
            // to 16 and returns false, leaving the later steps undone.
            FunktionenCore.ProgrammLogger.Debug("Lese Konfiguration");

            // Application description passed into the configuration read and stored on
            // KonfigurationGesamt afterwards. The product is the variant name plus the version,
            // and the manufacturer comes from Helper.
            DakotaApplication dakotaApplicationL = new DakotaApplication
                                                   {
                                                       Product = Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " " + ErmittleProgrammVersion(FunktionenCore.ProgrammLogger),
                                                       Manufacturer = Helper.AssemblyCompany
                                                   };

            // A lookup error and an empty path without an error are both fatal for the
            // configuration read.
            string programmPfad = ProgrammPfad(FunktionenCore.ProgrammArgumente.DakotaVariante, out err);
            if (!String.IsNullOrEmpty(err))
            {
                FunktionenCore.ProgrammLogger.Warn(err);
                Environment.ExitCode = 16;
                return false;
            }
            if (string.IsNullOrEmpty(programmPfad))
            {
                FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Der Programmpfad von {0} kann nicht ermittelt werden!", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)));
                Environment.ExitCode = 16;
                return false;
            }
            // The logo path is set without checking that the file exists. A missing Info.txt gives
            // an empty info text, while an error reading it is only logged and the read continues.
            dakotaApplicationL.LogoBitmap = Path.Combine(programmPfad, "IhrLogo.bmp");
            dakotaApplicationL.InfoText = LiesTextDatei(Path.Combine(programmPfad, "Info.txt"), out err);
            if (!String.IsNullOrEmpty(err))
            {
                FunktionenCore.ProgrammLogger.Warn(err);
            }

            // Importlisten zurücksetzen
            KonfigurationGesamt?.Annahmestellen?.AnnahmestellenListe?.Clear();
            // Together with the clear just above, these empty the lists of an already loaded
            // configuration before it is read again. Every access is null-conditional, so on the
            // first call, with KonfigurationGesamt still null, nothing happens.
            KonfigurationGesamt?.Email?.NichtUnterstuetzteEmailClients?.Clear();
            KonfigurationGesamt?.Extra?.ExtraCodes?.Clear();
            KonfigurationGesamt?.Provider?.ProviderListe?.Clear();
            KonfigurationGesamt?.SperrListe?.GesperrteLizenznummern?.Clear();
            KonfigurationGesamt?.Zertifikate?.ZertifikatsListe?.Clear();

            // The Update function reads only part of the configuration and skips the directory
            // check. All other functions read everything and check the directories.
            Konfiguration konfiguration = new Konfiguration(FunktionenCore.ProgrammLogger, FunktionenCore.GetSystemVerzeichnis, FunktionenCore.ProgrammArgumente.DakotaVariante)
                                          {
                                              AlleKonfigurationsdatenLesen = FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Update,
                                              VerzeichnisseBeimLesenPruefen = FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Update
                                          };

            // Stored in the static field before reading. The read then assigns the static
            // KonfigurationGesamt through the out argument, replacing the previous object.
            FunktionenCore.Konfiguration = konfiguration;

            if (!FunktionenCore.Konfiguration.LeseKonfiguration(FunktionenCore.Konfiguration, dakotaApplicationL, out KonfigurationGesamt, out err))
            {
                FunktionenCore.ProgrammLogger.Warn(err);
                Environment.ExitCode = 16;
                return false;
            }
            
            // Crypt is only assigned after a successful read. Its private setter makes this the
            // only place in this class that assigns it.
            FunktionenCore.Crypt = KonfigurationGesamt.Zertifikate.Icrypt;
            KonfigurationGesamt.DakotaApplication = dakotaApplicationL;
            var zertifikate = new Zertifikate(Konfiguration) { ProxyKonfiguration = KonfigurationGesamt.ProxyKonfiguration };
            // Selects the newest certificate from the list using the proxy settings, and failure
            // aborts with exit code 16. Afterwards the active and the standard certificate are
            // logged; either may be null.
            if (!zertifikate.SetzeNeuestesZertifikat(KonfigurationGesamt.Zertifikate.ZertifikatsListe, out err))
            {
                FunktionenCore.ProgrammLogger.Warn(err);
                Environment.ExitCode = 16;
                return false;
            }
            // The log line lists directory name, variant label with the request Id, transfer type,
            // status and expiry date, in that order.
            if (KonfigurationGesamt.Zertifikate.AktivesZertifikat != null)
            {
                var aktivesZertifikat = KonfigurationGesamt.Zertifikate.AktivesZertifikat;
                FunktionenCore.ProgrammLogger.Info(string.Format(StringHelper.FormatProvider,
                    "aktives Zertifikat: {0} mit {1} {2} Übertragungsart \"{3}\" Status \"{4}\" gültig bis {5}",
                    aktivesZertifikat.VerzeichnisName,
                    Variante.GetBezeichnungDerId(ProgrammArgumente.DakotaVariante),
                    aktivesZertifikat.ZertifizierungsAntrag.Id,
                    aktivesZertifikat.UebertragungsArt,
                    aktivesZertifikat.ZertifizierungsAntrag.ZertifikatsStatus,
                    aktivesZertifikat.ZertifizierungsAntrag.ZertifikatGueltigBis));
            }
            else
            {
                FunktionenCore.ProgrammLogger.Info("kein aktives Zertifikat vorhanden");
            }
            // The standard certificate is logged in the same layout as the active one above.
            if (KonfigurationGesamt.Zertifikate.StandardZertifikat != null)
            {
                var standardZertifikat = KonfigurationGesamt.Zertifikate.StandardZertifikat;
                FunktionenCore.ProgrammLogger.Info(string.Format(StringHelper.FormatProvider,
                    "Standardzertifikat: {0} mit {1} {2} Übertragungsart \"{3}\" Status \"{4}\" gültig bis {5}",
                    standardZertifikat.VerzeichnisName,
                    Variante.GetBezeichnungDerId(ProgrammArgumente.DakotaVariante),
                    standardZertifikat.ZertifizierungsAntrag.Id,
                    standardZertifikat.UebertragungsArt,
                    standardZertifikat.ZertifizierungsAntrag.ZertifikatsStatus,
                    standardZertifikat.ZertifizierungsAntrag.ZertifikatGueltigBis));
            }
            else
            {
                FunktionenCore.ProgrammLogger.Info("kein Standardzertifikat vorhanden");
            }

            // über AnwenderDatei-Parameter kann eine abweichende *.dat übergeben werden. Werte daraus übernehmen
            if (!String.IsNullOrEmpty(FunktionenCore.ProgrammArgumente.AnwenderDatDatei))
            {
                // An alternative user .dat file named in the program arguments is read into
                // AnwenderDaten, and a read error is fatal.
                KonfigurationGesamt.AnwenderDaten = new AnwenderDat(FunktionenCore.Konfiguration);
                if (!KonfigurationGesamt.AnwenderDaten.LeseAnwenderDatDatei(FunktionenCore.ProgrammArgumente.AnwenderDatDatei, out err))
                {
                    FunktionenCore.ProgrammLogger.Warn(err);
                    Environment.ExitCode = 16;
                    return false;
                }

                // Verzeichnisse
                KonfigurationGesamt.Allgemein.Verzeichnis.Daten = !String.IsNullOrEmpty(KonfigurationGesamt.Allgemein.Verzeichnis.Daten) ? KonfigurationGesamt.Allgemein.Verzeichnis.Daten : KonfigurationGesamt.AnwenderDaten.Verzeichnis.Daten;
                // For directories the configuration value wins, and the .dat value only fills an
                // empty one. For example, a configured Daten directory stays, while an empty
                // Protokoll takes the Protokoll of the .dat file. The days before certificate
                // expiry, in contrast, are always taken from the .dat file.
                KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll = !String.IsNullOrEmpty(KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll) ? KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll : KonfigurationGesamt.AnwenderDaten.Verzeichnis.Protokoll;
                KonfigurationGesamt.Allgemein.Verzeichnis.Versand = !String.IsNullOrEmpty(KonfigurationGesamt.Allgemein.Verzeichnis.Versand) ? KonfigurationGesamt.Allgemein.Verzeichnis.Versand : KonfigurationGesamt.AnwenderDaten.Verzeichnis.Versand;

                // Optionen
                KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen = FunktionenCore.KonfigurationGesamt.AnwenderDaten.Optionen.TageVorAblaufDesZertifikatsHinweisen;
                KonfigurationGesamt.Allgemein.Verzeichnis.Backup = !String.IsNullOrEmpty(KonfigurationGesamt.Allgemein.Verzeichnis.Backup) ? KonfigurationGesamt.Allgemein.Verzeichnis.Backup : KonfigurationGesamt.AnwenderDaten.Verzeichnis.Backup;
                // Dialog mode from the .dat file switches the run to dialog mode, clearing execute
                // and OLE mode. This happens only when the arguments did not already request
                // dialog mode.
                if (KonfigurationGesamt.AnwenderDaten.DialogModus && !FunktionenCore.ProgrammArgumente.DialogModus)
                {
                    FunktionenCore.ProgrammArgumente.ExecuteModus = false;
                    FunktionenCore.ProgrammArgumente.OleModus = false;
                    FunktionenCore.ProgrammArgumente.DialogModus = KonfigurationGesamt.AnwenderDaten.DialogModus;
                }
                KonfigurationGesamt.Allgemein.Verzeichnis.Extra = !String.IsNullOrEmpty(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra) ? KonfigurationGesamt.Allgemein.Verzeichnis.Extra : KonfigurationGesamt.AnwenderDaten.Verzeichnis.Extra;
                // The merged directories are validated after all overrides, and an invalid set is
                // fatal.
                if (!KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisseZulaessig(out err))
                {
                    FunktionenCore.ProgrammLogger.Warn(err);
                    Environment.ExitCode = 16;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when the current program function may run without a prior license
        /// registration. For RegisterUpdate and Lizenzupdate it instead reports whether a
        /// registration exists. Every function not named in the final list gives false.
        /// </summary>
        public static bool IgnoriereRegistrierungBeiProgrammfunktion()
        {
            // bei der Registrierung soll natürlich geprüft werden ob bereits registriert wurde
            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.RegisterUpdate
                || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.Lizenzupdate)
            {
                // A missing Registrierung.xml in the system directory of the variant counts as not
                // registered.
                string registrierungsDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "Registrierung.xml");
                if (!File.Exists(registrierungsDatei))
                {
                    FunktionenCore.ProgrammLogger.Info("Die Lizenz ist nicht registriert.");
                    return false;
                }

                string err;
                object registerRequestObject;

                // Decrypts the file into a RegisterRequest. The return value and err of this call
                // are not consulted, and the result is cast directly.
                new VerEntSchluesseln().Entschluesseln(registrierungsDatei, typeof(RegisterRequest), out registerRequestObject, out err);

                RegisterRequest registerRequest = (RegisterRequest)registerRequestObject;
                // RegistrierungErforderlich wird durch StammdatenVerwaltung gesetzt - sonst erfolgt eine Prüfung auf den aktuellen LizenzUpdateZeitpunkt
                if (!FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
                {
                    // When the update server does not demand registration, the local request is
                    // marked as registered now, so the check below passes. Nothing is written back
                    // to the file here.
                    registerRequest.RegistriertAm = DateTime.Now;
                    registerRequest.LizenzPruefung = LizenzPruefungsErgebnisEnum.AlleDatenImStammsatzIdentisch;
                }

                // A request without a RegistriertAm value counts as not registered.
                if (!registerRequest.RegistriertAm.HasValue)
                {
                    FunktionenCore.ProgrammLogger.Info("Die Lizenz ist nicht registriert.");
                    return false;
                }
                return true;
            }

            // Functions that run without any registration check.
            return FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.Assistent
                   || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.Update
                   || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.Temperatur
                   || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.TimeStampNachnutzdaten
                   || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.Protokollnummernreset
                   || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.ZertifizierungsAntragReset
                   || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.Zertifikatsextraktion
                   || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.Zertifikatserstellung
                   || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.StammdatenerstellungBackup
                   || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.StammdatenerstellungIntern
                   || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.Nutzdatenerstellung
                   || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.KundenServer;
        }

        /// <summary>
        /// liest eine Textdatei wenn sie vorhanden ist
        /// </summary>
        /// <param name="datei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public static string LiesTextDatei(string datei, out string err)
        {
            // A missing file gives empty text and an empty err. A read error gives empty text with
            // err set, so only err tells the two cases apart. Text is decoded with
            // StringHelper.StandardEncoding.
            err = string.Empty;
            string text = string.Empty;
            if (File.Exists(datei))
            {
                try
                {
                    using (TextReader tr = new StreamReader(datei, StringHelper.StandardEncoding))
                    {
                        text = tr.ReadToEnd();
                    }
                }
                catch (Exception e)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", datei, e.Message);
                    return string.Empty;
                }
            }
            return text;
        }

        /// <summary>
        /// Cache of ProgrammTitel. It is cleared after each get while ProgrammArgumente is still
        /// null.
        /// </summary>
        private static string _programmTitel;

        /// <summary>
        /// Programm-Titel
        /// </summary>
        public static string ProgrammTitel
        {
            get
            {
                // The title is built once: base name, then major.minor, then Client or Server,
                // then the build number from build.ini. Without program arguments the base name
                // depends on the module file name: a name ending in dakota20.exe gives
                // "dakota.ag", any other gives "dakota.le".
                if (String.IsNullOrEmpty(FunktionenCore._programmTitel))
                {
                    FunktionenCore._programmTitel = FunktionenCore.ProgrammArgumente != null
                                        ? Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)
                                        : FunktionenCore.ProgrammAssembly.ManifestModule.Name.EndsWith("dakota20.exe", StringComparison.OrdinalIgnoreCase)
                                            ? "dakota.ag"
                                            : "dakota.le";
                    if (FunktionenCore.ProgrammAssembly != null)
                    {
                        // Versionsinformationen
                        string[] versionsNr = FunktionenCore.ErmittleProgrammVersion(FunktionenCore.ProgrammLogger).Split('.');
                        if (versionsNr.Length > 1)
                        {
                            FunktionenCore._programmTitel += " " + versionsNr[0];
                        }
                        if (versionsNr.Length > 2)
                        {
                            FunktionenCore._programmTitel += "." + versionsNr[1];
                        }
                    }
                    if ((FunktionenCore.GetSystemVerzeichnis != null) && (FunktionenCore.ProgrammArgumente != null))
                    {
                        // InstallationsTyp is queried twice. Client appends " Client", Server
                        // appends " Server", and any other type appends nothing.
                        if (FunktionenCore.GetSystemVerzeichnis.InstallationsTyp(FunktionenCore.ProgrammArgumente.DakotaVariante) == KonfigurationCore.InstallationsTypEnum.Client)
                        {
                            FunktionenCore._programmTitel += " Client";
                        }
                        if (FunktionenCore.GetSystemVerzeichnis.InstallationsTyp(FunktionenCore.ProgrammArgumente.DakotaVariante) == KonfigurationCore.InstallationsTypEnum.Server)
                        {
                            FunktionenCore._programmTitel += " Server";
                        }

                        // Versionierungsnummer lesen und anhängen
                        string pathBuildIni = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "build.ini");
                        // The value of key BUILD in section BUILD is trimmed and appended after a
                        // space. A missing file, section or key, or any error reading the file,
                        // leaves the title unchanged.
                        if (File.Exists(pathBuildIni))
                        {
                            try
                            {
                                IniFileLight ifini = new IniFileLight(pathBuildIni);
                                if (ifini.Sections.ContainsKey("BUILD") && ifini.Sections["BUILD"].ContainsKey("BUILD"))
                                {
                                    FunktionenCore._programmTitel += string.Format(StringHelper.FormatProvider, " {0}", ifini.Sections["BUILD"]["BUILD"].Trim());
                                }
                            }
                            catch
                            {
                                // tu nichts
                            }
                        }
                    }
                }

                // Checked on every get, even when the title is cached. A developer version appends
                // " (Testversion)" once, guarded by Contains, except under KonfigPruefen. A title
                // cached before the configuration was loaded therefore gains the suffix on a later
                // call.
                if ((FunktionenCore.KonfigurationGesamt != null) && FunktionenCore.KonfigurationGesamt.IstEntwicklerVersion && !FunktionenCore._programmTitel.Contains(" (Testversion)") &&
                    (FunktionenCore.ProgrammArgumente != null) && (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.KonfigPruefen))
                {
                    FunktionenCore._programmTitel += " (Testversion)";
                }
                if (FunktionenCore.ProgrammArgumente != null)
                {
                    return FunktionenCore._programmTitel;
                }

                // ohne Programm-Argumente wird der Titel beim nächsten Aufruf neu ermittelt
                string titel = FunktionenCore._programmTitel;
                // Clearing the cache makes every call made without program arguments rebuild the
                // title, so it changes once the arguments are assigned.
                FunktionenCore._programmTitel = string.Empty;
                return titel;
            }
            set
            {
                // A non-empty value set here is used as the cached title; the get may still append
                // the test suffix.
                FunktionenCore._programmTitel = value;
            }
        }

        /// <summary>
        /// erstellt den Text des Protokolls für die Datei
        /// </summary>
        /// <param name="datei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public static string SetzeNachrichtenText(GefundeneDatei datei, out string err)
        {
            // Builds two lines. The first gives the .AUF file with its size and creation time, the
            // second the transferred file with its encrypted size and creation time, each as
            // name,size,timestamp in the pattern yyyyMMdd:HHmm. For example, Dateiname "X1" yields
            // a first line starting "X1.AUF,". Both helper calls write err, so it ends up holding
            // the result of the creation time lookup.
            string protokollText = string.Format(StringHelper.FormatProvider, "{1},{2},{3:yyyyMMdd:HHmm}{0}{4},{5},{6:yyyyMMdd:HHmm}{0}",
                                                 Environment.NewLine,
                                                 datei.Dateiname + ".AUF",
                                                 Helper.GetFileLength(datei.Ausgabepfad + ".AUF", out err),
                                                 Helper.GetFileCreationTime(datei.Ausgabepfad + ".AUF", out err),
                                                 datei.Dateiname,
                                                 datei.DateiGroesseVerschluesselt,
                                                 datei.DateiErstellungsZeitpunkt);

            // wenn die zu übertragende Datei eine dakota-2.0-Datei ist, dann muss noch die Dateifolgenummer ins Protokoll
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Gui)
            {
                // Gui variant only: appends the file sequence number as a line "Dateinr: n".
                protokollText = protokollText + string.Format(StringHelper.FormatProvider, "Dateinr: {0}{1}", datei.DateifolgeNummer, Environment.NewLine);
            }

            // The text closes with the current date as dd.MM.yyyy on its own line.
            protokollText = protokollText + string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy}{1}", DateTime.Now, Environment.NewLine);
            return protokollText;
        }

        /// <summary>
        /// die Versionsnummer des angegebenen Programms feststellen
        /// </summary>
        /// <param name="programTyp"></param>
        /// <param name="version"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public static bool ErmittleProgrammVersion(ProgArg.ProgramTypEnum programTyp, out string version, out string err)
        {
            // Reads the file version of another executable in the installation directory. The file
            // name depends on the program type and on whether the variant is Gui; for example,
            // DakotaProgramm gives dakota20.exe for Gui and dakota30.exe otherwise.
            err = string.Empty;
            version = string.Empty;

            string programmDatei;
            switch (programTyp)
            {
                case ProgArg.ProgramTypEnum.AssistentProgramm:
                    programmDatei = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Gui ? "Assistent.exe" : "AssistentLe.exe";
                    break;

                case ProgArg.ProgramTypEnum.DakotaProgramm:
                    programmDatei = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Gui ? "dakota20.exe" : "dakota30.exe";
                    break;

                case ProgArg.ProgramTypEnum.ZertProfileProgramm:
                    programmDatei = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Gui ? "ZertProfile.exe" : "ZertProfileLe.exe";
                    break;

                default:
                    // Any other enum value throws instead of returning false.
                    throw new ArgumentOutOfRangeException(nameof(programTyp));
            }
            string zielVerzeichnis = ProgrammPfad(FunktionenCore.ProgrammArgumente.DakotaVariante, out err);

            // An error from ProgrammPfad skips the file check, and its text is then replaced by
            // the generic message at the end.
            if (String.IsNullOrEmpty(err))
            {
                try
                {
                    programmDatei = Path.Combine(zielVerzeichnis, programmDatei);
                }
                catch (Exception e)
                {
                    err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis von {0} kann nicht bestimmt werden! {1}", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante), e.Message);
                    return false;
                }

                if (File.Exists(programmDatei))
                {
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(programmDatei);
                    version = string.Format(StringHelper.FormatProvider, "{0}.{1}.{2}.{3}", info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
                    return true;
                }
            }

            // Reached both after a ProgrammPfad error and when the executable does not exist.
            err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis von {0} kann nicht bestimmt werden!", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
            return false;
        }

        /// <summary>
        /// löscht die archivierten Dateien die älter als eine bestimmte Anzahl Tage sind
        /// </summary>
        public static void LoescheArchivierteDateien()
        {
            // Runs only when the options are loaded and deletion of archived files is switched on.
            if (FunktionenCore.KonfigurationGesamt?.Allgemein?.Optionen == null)
            {
                return;
            }

            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschen)
            {
                return;
            }

            // festlegen, wo nach archovierten Dateien gesucht werden soll
            string archivVerzeichnis = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null
                                                                           ? Path.Combine(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis,
                                                                               "Archiv")
                                                                           : string.Empty;

            // The archive is the Archiv folder below the active certificate's directory. Without
            // an active certificate the path is empty, Directory.Exists returns false and the
            // method ends. Files whose path starts with the VsNr folder hold the last file numbers
            // and names and are always kept.
            string pfadVonNummerkreisDateien = Path.Combine(archivVerzeichnis, "VsNr");

            if (!Directory.Exists(archivVerzeichnis))
            {
                return;
            }
            DateTime grenzDatum;

            // The cutoff is the current time minus the configured number of days. With 30 days,
            // every file last written more than 30 days before this moment is deleted.
            DateTime zeitpunkt = DateTime.Now;
            zeitpunkt = zeitpunkt.AddDays(-FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschenNach);
            grenzDatum = zeitpunkt.ToLocalTime();
            try
            {
                // All subdirectories are searched. An error while listing the archive is logged
                // and ends the run.
                string[] pfade = Directory.GetFiles(archivVerzeichnis, "*", SearchOption.AllDirectories);
                foreach (string pfad in pfade)
                {
                    // die Datei mit den letzen Dateinummern und Dateinamen nie löschen
                    if (pfad.StartsWith(pfadVonNummerkreisDateien, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    try
                    {
                        // An error reading one file's information is logged, and the loop
                        // continues with the next file.
                        FileInfo fi = new FileInfo(pfad);
                        zeitpunkt = fi.LastWriteTime;
                        // wenn die Datei älter als die vorgegebene Anzahl Tage ist dann diese löschen
                        string err;
                        // Deletion is attempted only for files older than the cutoff.
                        // Helper.LoescheDatei reports a failure through err, which is logged as a
                        // warning without stopping the loop.
                        if (zeitpunkt.ToLocalTime() < grenzDatum.ToLocalTime() && !Helper.LoescheDatei(pfad, out err))
                        {
                            FunktionenCore.ProgrammLogger.Warn(err);
                        }
                    }
                    catch (Exception e)
                    {
                        string pErrText = string.Format(StringHelper.FormatProvider, "Die Information der Datei \"{0}\" kann nicht ermittelt werden! {1}", pfad, e.Message);
                        FunktionenCore.ProgrammLogger.Warn(pErrText);
                    }
                }
            }
            catch (Exception e)
            {
                string pErrText = string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", archivVerzeichnis, e.Message);
                FunktionenCore.ProgrammLogger.Warn(pErrText);
            }
        }
    }
}
