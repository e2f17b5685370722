/*
 * Runs a master-data update ("Stammdatenupdate") from a packaged data file. The file may come from
 * the user or be downloaded from the master-data server. VerarbeiteStammdatenDatei unpacks the
 * package into a temporary directory, checks that the required parts are present, checks the
 * licence revocation list and the version file, and imports certificate files into each matching
 * certificate store. Before each import it takes a .bak backup of the store and restores it if the
 * import fails. It then copies the remaining base data files into the system directory, records
 * the new version and timestamps in the shared FunktionenCore configuration, saves and reloads
 * that configuration, and writes Registrierung.xml. AutomatischesStammdatenUpdate puts the server
 * request and the download in front of that same processing. Every failure path ends in
 * SetzeExitCode, and in dialog or OLE mode the cursor and message boxes are handled as well.
 */
namespace Solratia.dakota
{
    using Solratia.Common.SolratiaFunctions;
    using Solratia.dakota.Crypt;
    using Solratia.dakota.Datentypen;
    using Solratia.dakota.eXTraCore;
    using Solratia.dakota.Konstanten;
    using Solratia.dakota.Mapi;
    using Solratia.dakota.ProgArg;
    using Solratia.dakota.Proxy;
    using Solratia.dakota.Registrierung;
    using Solratia.dakota.Smtp;
    using Solratia.dakota.Variante;
    using Solratia.dakota.Zip;
    using Solratia.StammdatenServer;
    using Solratia.StammdatenServer.Core;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Stammdatenupdate
    /// </summary>
    public class StammdatenUpdate
    {
        /// <summary>
        /// gibt einen Prozess zurück
        /// </summary>
        public event ProgressChangedEventHandler ProgressChangedVerarbeiteZertifikatsDatei;

        /// <summary>
        /// prüft, ob eine Zertifizierungsantwort eingelesen wird
        /// </summary>
        public bool ZertifizierungsAntwortWirdEingelesen { private get; set; }

        /// <summary>
        /// gibt einen Prozess zurück
        /// </summary>
        private void OnProgressChangedVerarbeiteZertifikatsDatei(int progress)
        {
            // Checks for subscribers first, because raising an event that has no handlers would
            // throw; handlers run synchronously on the thread that processes the certificates.
            if (this.ProgressChangedVerarbeiteZertifikatsDatei != null)
            {
                this.ProgressChangedVerarbeiteZertifikatsDatei(this, new ProgressChangedEventArgs(progress, null));
            }
        }

        /// <summary>
        /// Prüft die Stammzertifikatsversion zwischen der Versionsdatei und der Programmversion
        /// </summary>
        /// <param name="versionsDatei">die zu prüfende Versionsdatei</param>
        /// <param name="url">die URL des Datenvolumens, mit der im weiteren gearbeitet wird</param>
        /// <param name="stammdatenVersion">die Version der Stammdaten, die im weiteren Verlauf des Prozesses genutzt wird</param>
        /// <param name="err">Fehlerrückgabe</param>
        private static bool PruefeStammdatenUpdateVersion(
            string versionsDatei,
            out string url,
            out string stammdatenVersion,
            out string err)
        {
            // Sets the out values to empty first, so every early return leaves defined results and
            // only err describes the failure.
            url = string.Empty;
            stammdatenVersion = string.Empty;

            // Reads the version file into stammdaten.Versionen using the global configuration; a
            // read failure passes the reader's own err straight back.
            var stammdaten = new Stammdaten(FunktionenCore.Konfiguration);
            if (!stammdaten.GetStammdatenVersion(versionsDatei, out err))
            {
                return false;
            }

            // A null or empty version list cannot yield a matching entry, so the update is refused
            // here before the program version is looked up.
            if ((stammdaten.Versionen == null) || (stammdaten.Versionen.Count < 1))
            {
                err = "Die Versionsdatei enthält keine Einträge!";
                return false;
            }

            string dakotaVersion;
            // The running program version is what each entry's MindestVersion is compared against;
            // if it cannot be determined the update is refused with the lookup's error.
            if (!FunktionenCore.ErmittleProgrammVersion(ProgramKind.UmschlagBearbeitung, out dakotaVersion, out err))
            {
                return false;
            }

            // Picks, among the entries whose MindestVersion is not greater than the program
            // version, the one with the greatest MindestVersion. Both comparisons are ordinal and
            // ignore case. Example: program "3.2" with entries "3.0", "3.1" and "4.0" keeps "3.0"
            // and "3.1" after the filter, and the loop ends on "3.1".
            StammdatenVersion stammdatenVersion1 = null;
            foreach (var version in
                stammdaten.Versionen.Where(
                    version => string.Compare(dakotaVersion, version.MindestVersion, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                // The strict less-than means that when two entries have the same MindestVersion,
                // the first one in list order is kept.
                if ((stammdatenVersion1 == null)
                    || (string.Compare(
                        stammdatenVersion1.MindestVersion,
                        version.MindestVersion,
                        StringComparison.OrdinalIgnoreCase) < 0))
                {
                    stammdatenVersion1 = version;
                }
            }

            // No entry qualifies, so this package needs a newer program than the one running; the
            // message names the product variant from the program arguments.
            if (stammdatenVersion1 == null)
            {
                err = string.Format(
                    DakotaConstant.FormatProvider,
                    "Dieses Stammdatenupdate erfordert eine höhere Version von {0} und kann nicht verarbeitet werden!",
                    Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
                return false;
            }

            // The Url and Version of the chosen entry are handed back. A chosen entry without a
            // version text still counts as a failure below, so a true result always comes with a
            // non-blank version.
            url = stammdatenVersion1.Url;
            stammdatenVersion = stammdatenVersion1.Version;
            if (!string.IsNullOrWhiteSpace(stammdatenVersion))
            {
                return true;
            }

            err = "Die Versionsdatei enthält keine Stammdatenversion!";
            return false;
        }

        /// <summary>
        /// verarbeitet die Stammdatendatei
        /// </summary>
        /// <param name="owner">das aufrufende Formular</param>
        /// <param name="stammdatenDatei">der Name der Stammdatendatei</param>
        /// <param name="err">Fehlerrückgabe</param>
        public bool VerarbeiteStammdatenDatei(Form owner, string stammdatenDatei, out string err)
        {
            // Merker des Cursors
            var currentCursor = Cursor.Current;

            // The wait cursor is shown only in interactive dialog or OLE mode. The cursor saved
            // above is put back by CursorZurueckSetzen on every exit path, because every return
            // below calls it except the one after a failed LeseKonfiguration chain, which calls it
            // too.
            if (FunktionenCore.ProgrammArgumente.DialogModus ||
                FunktionenCore.ProgrammArgumente.OleModus)
            {
                if (owner != null)
                {
                    owner.Cursor = Cursors.WaitCursor;
                }
                Cursor.Current = Cursors.WaitCursor;
            }

            // Ermittlung der Stammdatenupdatedaten
            var stammdatenUpdate = new StammdatenUpdateCore();
            // The unpacking call fills in the temporary directory, all extracted update files, the
            // certificate files, the file with the acceptance-office data and the version file.
            // The later steps depend on these outputs in this order.
            string temporaeresVerzeichnis;
            string[] updateDateien;
            List<string> annahmestellenStammdatenDateien;
            string updateZertifikatsDateien;
            string versionsDatei;
            if (
                !stammdatenUpdate.StammdatenUpdateiDateiZulaessig(
                    FunktionenCore.ProgrammArgumente.DakotaVariante,
                    FunktionenCore.Konfiguration,
                    stammdatenDatei,
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsKV264Enabled,
                    out temporaeresVerzeichnis,
                    out updateDateien,
                    out annahmestellenStammdatenDateien,
                    out updateZertifikatsDateien,
                    out versionsDatei,
                    out err))
            {
                // On failure the temporary directory is still deleted, because unpacking may
                // already have created it. Every failure path up to the copy of the base data
                // files follows the same pattern: delete the temporary directory, set the error
                // exit code and restore the cursor.
                Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                SetzeExitCode(false);
                CursorZurueckSetzen(owner, currentCursor);
                return false;
            }

            // ist die Versionsdatei enthalten?
            if (string.IsNullOrWhiteSpace(versionsDatei))
            {
                // A package without a version file cannot be matched against the program version,
                // so it is rejected before any data is written.
                err = "Die Versionsdatei ist in der Stammdatendatei nicht enthalten!";
                Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                SetzeExitCode(false);
                CursorZurueckSetzen(owner, currentCursor);
                return false;
            }

            // ist die Lizenz gesperrt?
            if (IsLicenceInRevocationList(updateDateien, out err))
            {
                // err already holds either the revocation message or the reason the list could not
                // be read; no files have been changed yet, so only the cleanup is needed.
                CursorZurueckSetzen(owner, currentCursor);
                Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                return false;
            }

            // soll eine andere Stammdatenversion geladen werden
            string url;
            string stammdatenVersion;
            // The version check runs before any certificate store is touched, so a package that
            // needs a newer program leaves the stores unchanged; stammdatenVersion is stored in
            // the configuration once everything has succeeded.
            if (!PruefeStammdatenUpdateVersion(versionsDatei, out url, out stammdatenVersion, out err))
            {
                Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                SetzeExitCode(false);
                CursorZurueckSetzen(owner, currentCursor);
                return false;
            }

            // ist das Datenpaket mit den Annahmestellen enthalten?
            if ((annahmestellenStammdatenDateien == null) || (annahmestellenStammdatenDateien.Count == 0))
            {
                // Without at least one certificate file no acceptance-office keys can be imported,
                // so the package is rejected.
                err = "Die Datei mit den Annahmestellen ist in der Stammdatendatei nicht enthalten!";
                Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                SetzeExitCode(false);
                CursorZurueckSetzen(owner, currentCursor);
                return false;
            }

            // ist die Zertifikatsdatei mit den Annahmestellen enthalten?
            if (string.IsNullOrWhiteSpace(updateZertifikatsDateien))
            {
                // The file with the acceptance-office master data is required here even though
                // VerarbeiteZertifikatsDatei itself would also accept an empty name.
                err = "Die Datei mit den Stammdaten der Annahmestellen ist in der Stammdatendatei nicht enthalten!";
                Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                SetzeExitCode(false);
                CursorZurueckSetzen(owner, currentCursor);
                return false;
            }

            // die Zertifikatsdatei(en) verarbeiten
            if (
                !
                 VerarbeiteZertifikatsDatei(
                     annahmestellenStammdatenDateien,
                     FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat,
                     updateZertifikatsDateien,
                     temporaeresVerzeichnis,
                     out err))
            {
                // The certificate step has already restored the backup of any store whose import
                // failed, so only the temporary directory, the exit code and the cursor remain to
                // be handled.
                Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                SetzeExitCode(false);
                CursorZurueckSetzen(owner, currentCursor);
                return false;
            }

            // bei der DAV müssen ggf. Nachträge in das zugehörige Verzeichnis geschrieben werden
            // diese haben optional die Bezeichnung "Zusatz.agv" bzw. "Zusatz.key"
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion)
            {
                // In the DAV version a supplementary key file in the system directory is imported
                // as well: "Zusatz.agv" for the DAV_Agentur variant and "Zusatz.key" otherwise.
                var nachtraegliceZertifikatsDatei = "Zusatz" + (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur ? ".agv" : ".key");
                nachtraegliceZertifikatsDatei = System.IO.Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, nachtraegliceZertifikatsDatei);
                if (System.IO.File.Exists(nachtraegliceZertifikatsDatei))
                {
                    // The list of the package's certificate files is replaced by this single file,
                    // because the package files have already been processed.
                    annahmestellenStammdatenDateien = new List<string> { nachtraegliceZertifikatsDatei };
                    // Goes through the add path with an empty master-data file name, so keys are
                    // only added to the existing stores and no acceptance-office file is read.
                    if (!AddZertifikatsDatei(
                         annahmestellenStammdatenDateien,
                         FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat,
                         string.Empty,
                         temporaeresVerzeichnis,
                         out err))
                    {
                        Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                        SetzeExitCode(false);
                        CursorZurueckSetzen(owner, currentCursor);
                        return false;
                    }
                }
            }

            // die vorhandenen Bas-Datendateien rausschreiben
            if (!CopyBaseDataFile(updateDateien, out err))
            {
                // The certificate stores have already been updated at this point; a copy failure
                // still reports the whole update as failed.
                Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                SetzeExitCode(false);
                CursorZurueckSetzen(owner, currentCursor);
                return false;
            }

            // temporaeres Verzeichnis löschen
            Helper.DeleteDirectory(temporaeresVerzeichnis, true);

            // der Stammdatenupdateprozess ist abgeschlossen
            // => die Stammdatenversion wird aktualisiert
            var currentDateTime = DateTime.Now;
            // Both the last-run time and the last-reminder time get the same instant, which
            // restarts the reminder interval that InformAboutUpdate checks.
            FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm =
                currentDateTime;
            FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateZuletztAm =
                currentDateTime;
            // The version chosen by PruefeStammdatenUpdateVersion becomes the stored master-data
            // version, and AktualisiereStammdatenVersion later writes it into Registrierung.xml.
            FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion = stammdatenVersion;

            // A cached server response exists only if the server was queried earlier, for example
            // by InitialisiereStammdatenUpdate.
            if (FunktionenCore.StammdatenServerResponse != null)
            {
                // die Update-Pruefung auf update moeglich (weil Stammdaten eingelesen wurden) aendern
                FunktionenCore.StammdatenServerResponse.UpdatePruefung = UpdateResult.UpdateMoeglich;
            }

            // die Dateikennungen ggf. aktualisieren (wenn neue Dienste mit den Stammdaten
            // verfügbar sind
            AktualisiereDateiKennungen();

            // Persists the changed general options; after a failure here the new version and
            // timestamps are kept only in memory.
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.SetAllgemein(string.Empty, out err))
            {
                SetzeExitCode(false);
                CursorZurueckSetzen(owner, currentCursor);
                return false;
            }

            // wegen der AES-Änderung wird die Konfiguration geschrieben
            if (!FunktionenCore.LeseKonfiguration(out err))
            {
                // The configuration is read back after saving, and a failure here still makes the
                // whole update count as failed.
                SetzeExitCode(false);
                CursorZurueckSetzen(owner, currentCursor);
                return false;
            }

            // Registrierungswerte in die Registrierung.xml schreiben
            string error;
            // This runs after the configuration is saved, so the registration receives the new
            // version. A failure only logs a warning and does not change the result of the update.
            if (!AktualisiereStammdatenVersion(out error))
            {
                FunktionenCore.ProgrammLogger.Warn(error);
            }

            // The cursor is restored before the confirmation box so that the dialog is not shown
            // under a wait cursor.
            CursorZurueckSetzen(owner, currentCursor);
            FunktionenCore.ProgrammLogger.Info(string.Format(
                DakotaConstant.FormatProvider,
                "Stammdatendatei \"{0}\" Version {1} erfolgreich verarbeitet",
                stammdatenDatei,
                stammdatenVersion));
            var msg = "Die Stammdatendatei wurde erfolgreich eingelesen. Die Stammdaten wurden aktualisiert!";
            // The success message box appears only in dialog or OLE mode; the log entry below is
            // written in every mode.
            if (FunktionenCore.ProgrammArgumente.DialogModus ||
                FunktionenCore.ProgrammArgumente.OleModus)
            {
                MsgBox.Show(
                    owner,
                    msg,
                    FunktionenCore.ProgrammTitel,
                    C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
                    "Stammdatenupdate",
                    msg);
            }

            FunktionenCore.ProgrammLogger.Info(msg + " (Version: " + stammdatenVersion + ")");
            // Only a fully successful run sets the success exit code; every earlier return set the
            // error code through SetzeExitCode(false) or kept the existing one.
            SetzeExitCode(true);
            return true;
        }

        /// <summary>
        /// Vorhandene Basdatendateien kopieren.
        /// </summary>
        /// <param name="dateien">Die Liste der kopierten Dateien.</param>
        /// <param name="err">Fehlergruende.</param>
        private bool CopyBaseDataFile(string[] dateien, out string err)
        {
            // Copies each extracted file into the configured system directory and overwrites what
            // is there. Certificate files (.AGV/.KEY) and the two update text files are skipped.
            // The first file that fails stops the loop, and err names the file.
            err = string.Empty;
            foreach (var datei in dateien)
            {
                string extension;
                try
                {
                    extension = System.IO.Path.GetExtension(datei);
                }
                catch (Exception ex)
                {
                    err = string.Format(
                        DakotaConstant.FormatProvider,
                        "Die Dateinamenserweiterung der Datei \"{0}\" kann nicht ermittelt werden! {1}",
                        datei,
                        ex.Message);
                    return false;
                }

                string fileName;
                try
                {
                    fileName = System.IO.Path.GetFileName(datei);
                }
                catch (Exception ex)
                {
                    err = string.Format(
                        DakotaConstant.FormatProvider,
                        "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}",
                        datei,
                        ex.Message);
                    return false;
                }

                // These two text files are left out of the system directory; the file name is
                // compared without regard to case.
                if (string.Compare(fileName, "dkagup.txt", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(fileName, "dkleup.txt", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    continue;
                }

                // Key and certificate files were already handled by the certificate step and are
                // not copied here.
                if ((string.Compare(extension, ".AGV", StringComparison.OrdinalIgnoreCase) == 0) ||
                    (string.Compare(extension, ".KEY", StringComparison.OrdinalIgnoreCase) == 0) ||
                    (fileName == null))
                {
                    continue;
                }

                // Only the file name is kept, so any folder structure inside the package is
                // flattened into the system directory.
                var systemVerzeichnisDateiName =
                    System.IO.Path.Combine(
                        FunktionenCore.KonfigurationGesamt.Allgemein.SystemVerzeichnis,
                        fileName);

                try
                {
                    string error;
                    // The write protection on an existing target is removed first and the result
                    // is ignored; File.Copy with overwrite set to true then replaces the file or
                    // throws, for example when it is locked.
                    Helper.LoescheSchreibschutz(systemVerzeichnisDateiName, out error);
                    System.IO.File.Copy(datei, systemVerzeichnisDateiName, true);
                }
                catch (Exception ex)
                {
                    err = string.Format(
                        DakotaConstant.FormatProvider,
                        "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}",
                        datei,
                        systemVerzeichnisDateiName,
                        ex.Message);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// prüft, ob die Lizenz gesperrt ist
        /// </summary>
        /// <param name="dateien">die zu prüfenden Dateien</param>
        /// <param name="err">Fehlerrückgabe</param>
        private bool IsLicenceInRevocationList(IEnumerable<string> dateien, out string err)
        {
            // A true result means the update must stop: either a licence is revoked or a
            // revocation list could not be read. err says which. An empty or list-free package
            // returns false.
            err = string.Empty;
            foreach (var dateiName in dateien)
            {
                string dateiNameOhneErweiterung;
                try
                {
                    dateiNameOhneErweiterung =
                        System.IO.Path.GetFileNameWithoutExtension(dateiName);
                }
                catch (Exception ex)
                {
                    err = string.Format(
                        DakotaConstant.FormatProvider,
                        "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}",
                        dateiName,
                        ex.Message);
                    // A file name that cannot be parsed is treated as blocking, so an unreadable
                    // entry never lets the update continue.
                    return true;
                }

                // Only files whose base name is SPRLSTAG or SPRLSTLE (any extension, any case) are
                // read as revocation lists; all other files are skipped.
                if ((string.Compare(dateiNameOhneErweiterung, "SPRLSTAG", StringComparison.OrdinalIgnoreCase) == 0)
                    || (string.Compare(dateiNameOhneErweiterung, "SPRLSTLE", StringComparison.OrdinalIgnoreCase) == 0))
                {
                    var sperrListe = new SperrListe(FunktionenCore.Konfiguration);
                    // If the list cannot be read, true is returned with the reader's err, the same
                    // as for a revoked licence.
                    if (!sperrListe.GetSperrliste(dateiName, out err))
                    {
                        return true;
                    }

                    // Compares every configured certificate's licence number with every revoked
                    // number, ignoring case; the first match ends the check.
                    foreach (var zertifikat in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                    {
                        foreach (var gesperrteLizenznummer in sperrListe.GesperrteLizenznummern)
                        {
                            if (string.Compare(
                                gesperrteLizenznummer,
                                zertifikat.LizenzNummer,
                                StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                FunktionenCore.ProgrammLogger.Warn(
                                    string.Format(
                                        DakotaConstant.FormatProvider,
                                        "die Lizenz \"{0}\" ist gesperrt",
                                        zertifikat.LizenzNummer));
                                err = string.Format(
                                    DakotaConstant.FormatProvider,
                                    "Diese Lizenz von {0} ist nicht für das Stammdatenupdate berechtigt!{1}{1}Sie können die aktuelle Schlüsselliste der Annahmestellen auf der TrustCenter-Homepage herunterladen.{1}{1}Bei weiteren Fragen hierzu, wenden Sie sich an das Softwarehaus, bei dem Sie die Lizenz von {0} erworben haben.",
                                    Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante),
                                    Environment.NewLine);
                                // The warning in the log names the affected licence number; the
                                // user message names only the product variant.
                                return true;
                            }
                        }
                    }
                }
            }

            // No revocation list in the package, or no configured licence on any list read.
            return false;
        }

        /// <summary>
        /// aktualisiert die Stammdatenversion
        /// </summary>
        /// <param name="err">Fehlerrückgabe</param>
        private static bool AktualisiereStammdatenVersion(out string err)
        {
            RegisterRequest registerRequest;
            bool istRegistriert;
            string registrierfehler;
            bool firstStart;
            DateTime? lastRegistryCheck;

            // The registration reader works on all configured certificates, the shared logger, the
            // system directory and the licence number from the global configuration.
            var registierung = new RegistrierungCore(
                FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
            {
                Logger = FunktionenCore.ProgrammLogger,
                SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.Path,
                Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer
            };

            if (!registierung.LeseRegistrierDaten(
                out registerRequest,
                out firstStart,
                out istRegistriert,
                out lastRegistryCheck,
                out err))
            {
                // err carries the reader's reason; callers decide whether this is only a warning
                // (after processing) or a reason to stop (before a server request).
                return false;
            }

            // Speichern, wenn Registrierung vorhanden
            if (!istRegistriert || (registerRequest == null))
            {
                // When there is no registration nothing needs updating, so this counts as success
                // and no file is written.
                return true;
            }

            // Copies the version currently held in the configuration; VerarbeiteStammdatenDatei
            // calls this only after storing the new version there.
            registerRequest.StammdatenVersion =
                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion;

            // Registrierung.xml ins SUV schreiben
            var registryXmlDateiName = System.IO.Path.Combine(
                FunktionenCore.GetSystemVerzeichnis.Path,
                "Registrierung.xml");

            // The request is serialized by its type and written encrypted to Registrierung.xml in
            // the system directory, replacing the earlier content.
            if (!new VerEntSchluesseln().Verschluesseln(
                typeof(RegisterRequest),
                registerRequest,
                registryXmlDateiName,
                ref err))
            {
                // A file that could not be fully encrypted is deleted so that no partly written
                // registration remains.
                Helper.LoescheDatei(registryXmlDateiName);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Undoes the wait cursor, again only in dialog or OLE mode. The form gets the default
        /// cursor, and the global Cursor.Current gets the value saved at the start.
        /// </summary>
        private void CursorZurueckSetzen(Form owner, Cursor currentCursor)
        {
            if (FunktionenCore.ProgrammArgumente.DialogModus ||
                FunktionenCore.ProgrammArgumente.OleModus)
            {
                if (owner != null)
                {
                    owner.Cursor = Cursors.Default;
                }
                Cursor.Current = currentCursor;
            }
        }

        /// <summary>
        /// Rewrites Kennungen.txt so that it contains the wildcard line "*;*;*". Lines starting
        /// with "Verfahrenskennung" keep their place, and the wildcard is inserted before the first
        /// other line. Nothing is done when not all file identifiers are allowed, when the file
        /// already has a wildcard line, or when no lines were collected. Errors are only logged.
        /// </summary>
        private static void AktualisiereDateiKennungen()
        {
            // nur wenn alle Dateikennungen zugelassen sind, wird die Konfigurationsdatei aktualisiert
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen)
            {
                return;
            }

            // den Dateinamen ermitteln
            string dateiName;
            try
            {
                // Building the path is guarded as well, so a bad system directory leads to a
                // warning and not to an exception in the update.
                dateiName = System.IO.Path.Combine(
                    FunktionenCore.GetSystemVerzeichnis.Path,
                    "Kennungen.txt");
            }
            catch (Exception ex)
            {
                FunktionenCore.ProgrammLogger.Warn("Das Verzeichnis für die Konfigurationsdatei \"Kennungen.txt\" kann nicht ermittelt werden! {0}", ex.Message);
                return;
            }

            // den Inhalt der Datei einlesen
            var inhalte = new List<string>();
            try
            {
                // The whole file is read using the program's standard encoding; if it does not
                // exist, the outer catch logs the problem and the method returns with no lines
                // collected.
                using (var streamReader = new StreamReader(dateiName, DakotaConstant.StandardEncoding))
                {
                    var inhalt = streamReader.ReadToEnd();
                    try
                    {
                        // Splitting on CR and LF with empty entries removed also drops blank
                        // lines, so they disappear when the file is written again.
                        var zeilen = inhalt.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        var sternEinfuegen = false;
                        foreach (var kennungsZeile in zeilen)
                        {
                            // Header lines beginning with "Verfahrenskennung" are kept as they
                            // are.
                            if (kennungsZeile.StartsWith("Verfahrenskennung", StringComparison.OrdinalIgnoreCase))
                            {
                                inhalte.Add(kennungsZeile);
                            }
                            else if (kennungsZeile.StartsWith("*;*;*", StringComparison.OrdinalIgnoreCase))
                            {
                                // wenn sie vorhanden ist, macht ein Update keinen Sinn
                                return;
                            }
                            else
                            {
                                // wenn der StandardEntry nicht gefundwn wurde, muss er hinzugefügt werden
                                if (!sternEinfuegen)
                                {
                                    // sternEinfuegen makes the wildcard line go in only once, just
                                    // before the first non-header line. Example:
                                    // "Verfahrenskennung;…", "DL;A;B", "DL;C;D" are written back
                                    // as the header, "*;*;*", "DL;A;B", "DL;C;D".
                                    inhalte.Add("*;*;*");
                                    sternEinfuegen = true;
                                }
                                inhalte.Add(kennungsZeile);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        FunktionenCore.ProgrammLogger.Warn(string.Format(
                            DakotaConstant.FormatProvider,
                            "Das Lesen der Konfigurationsdatei \"{0}\" ist fehlgeschlagen! {1}",
                            dateiName,
                            ex.Message));
                    }
                }
            }
            catch (Exception ex)
            {
                FunktionenCore.ProgrammLogger.Warn(string.Format(
                    DakotaConstant.FormatProvider,
                    "Das Lesen der Konfigurationsdatei \"{0}\" ist fehlgeschlagen! {1}",
                    dateiName,
                    ex.Message));
            }

            // weitermachen, wenn Zeilen gefunden wurden
            if (inhalte.Count == 0)
            {
                // An empty or unreadable file is not overwritten.
                return;
            }

            // die Datei nur neu schreiben, wenn die Zeilen eingelesen werden konnten
            StreamWriter streamWriter = null;
            try
            {
                // die Datei neu beschreiben
                streamWriter = new StreamWriter(dateiName, false, DakotaConstant.StandardEncoding);
                // The writer opens the file with append set to false, so the collected lines
                // replace the whole previous content.
                foreach (var zeile in inhalte)
                {
                    streamWriter.WriteLine(zeile);
                }
            }
            catch (Exception ex)
            {
                FunktionenCore.ProgrammLogger.Warn(string.Format(
                    DakotaConstant.FormatProvider,
                    "Die Konfigurationsdatei \"{0}\" kann nicht geschrieben werden! {1}",
                    dateiName,
                    ex.Message));
            }
            finally
            {
                // The writer is disposed in finally so the file handle is released even after a
                // failed write.
                if (streamWriter != null)
                {
                    streamWriter.Dispose();
                }
            }
        }

        /// <summary>
        /// verarbeitet die Zertifikatsdatei(en)
        /// schlägt die Verarbeitung einer Zertifikatsdatei fehl, werden die bereits eingelesenen Zertifikate nach
        /// der Sicherungskopie des Zertifikatsverzeichnisses wiederhergestellt
        /// </summary>
        /// <param name="zertifikatsDateien">die Zertifikatsdateien</param>
        /// <param name="aktivesZertifikat">das aktive Zertifikat</param>
        /// <param name="annahmeStellenStammdatenDatei">die Stammdatendatei mit den Annahmestellen</param>
        /// <param name="temporaeresVerzeichnis">Das temporäre Verzeichnis in das die Stammdaten vorher entpackt wurden. </param>
        /// <param name="err">Fehlerrückgabe</param>
        public bool VerarbeiteZertifikatsDatei(
            List<string> zertifikatsDateien,
            Zertifikat aktivesZertifikat,
            string annahmeStellenStammdatenDatei,
            string temporaeresVerzeichnis,
            out string err)
        {
            // Public entry point for a full update: addAdditionalKeys is false, so the stores are
            // reinitialized and the acceptance-office file is read.
            return this.VerarbeiteZertifikatsDatei(
                zertifikatsDateien,
                aktivesZertifikat,
                annahmeStellenStammdatenDatei,
                temporaeresVerzeichnis,
                false,
                out err);
        }

        /// <summary>
        /// Die Zertifikatsdateien werden dem aktiven Zertifikat als weitere Schlüssel zugeordnet.
        /// Die erkannten Annahmestellen werden der Annahmeststellenliste hinzugefügt.
        /// </summary>
        /// <param name="zertifikatsDateien">Die der Annahmestelle zuzuordnenden Zertifikatsdateien.</param>
        /// <param name="aktivesZertifikat">Das im Umschlagsverfahren aktiv genutzte Zertifikat.</param>
        /// <param name="annahmeStellenStammdatenDatei">Dei Datei, in der Änderungen der Annahmestellen eingetragen sind.</param>
        /// <param name="temporaeresVerzeichnis">Das temporäre Verzeichnis in das die Stammdaten vorher entpackt wurden. </param>
        /// <param name="err">Fehlergründe.</param>
        /// <returns>Liefert true, wenn das Hinzufügen erfolgreich abgeschlossen werden konnte.</returns>
        public bool AddZertifikatsDatei(
            List<string> zertifikatsDateien,
            Zertifikat aktivesZertifikat,
            string annahmeStellenStammdatenDatei,
            string temporaeresVerzeichnis,
            out string err)
        {
            // Entry point for supplementary keys: addAdditionalKeys is true, so keys are only
            // added to the existing stores, and the new entries are also written to
            // AnnahmestZusatz.ini.
            return this.VerarbeiteZertifikatsDatei(
                zertifikatsDateien,
                aktivesZertifikat,
                annahmeStellenStammdatenDatei,
                temporaeresVerzeichnis,
                true,
                out err);
        }

        /// <summary>
        /// verarbeitet die Zertifikatsdatei(en)
        /// schlägt die Verarbeitung einer Zertifikatsdatei fehl, werden die bereits eingelesenen Zertifikate nach
        /// der Sicherungskopie des Zertifikatsverzeichnisses wiederhergestellt
        /// </summary>
        /// <param name="zertifikatsDateien">die Zertifikatsdateien</param>
        /// <param name="aktivesZertifikat">das aktive Zertifikat</param>
        /// <param name="annahmeStellenStammdatenDatei">die Stammdatendatei mit den Annahmestellen</param>
        /// <param name="temporaeresVerzeichnis">Das temporäre Verzeichnis in das die Stammdaten vorher entpackt wurden. </param>
        /// <param name="addAdditionalKeys">Das/die Zertifikat(e) sollen nur hinzugefügt werden. Sowohl das Zertifikatsverzeichnis als auch das Hauptzertifikatsverzeichnis werden nicht mit der Datei überschrieben</param>
        /// <param name="err">Fehlerrückgabe</param>
        private bool VerarbeiteZertifikatsDatei(
            List<string> zertifikatsDateien,
            Zertifikat aktivesZertifikat,
            string annahmeStellenStammdatenDatei,
            string temporaeresVerzeichnis,
            bool addAdditionalKeys,
            out string err)
        {
            // Empty err is the success value; each failing step below overwrites it.
            err = string.Empty;

            // Stammdaten haben keine Zertifikatsdateien
            if ((zertifikatsDateien == null) || (zertifikatsDateien.Count == 0))
            {
                // With no certificate files nothing is imported, and this counts as success.
                return true;
            }

            // die Details zu den einzulesenden Zertifikaten müssen vor der
            // Aktualisierung ermittelt werden
            // => bei Zertifikatsdateien zum Aussrollen ist das ein Problem, deshalb
            //    wird der Signaturalgorithmus ermittelt
            ICryptProtokollierung cryptProtokollierung = new CryptProtokollierung(
                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                    aktivesZertifikat.Antrag.Id,
                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);

            // hat zumindest die Zertifikatsdatei einen passenden Signaturalgorithmus
            var cryptHelper = new CryptHelper(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ValidateCertificateIssuer);
            // Prüfung der Zertifikatsdatei, ob der Signaturalgorithmus des aktuellen Zertifikatsverzeichnisses vorhanden ist.
            if (!IsCertificateFileValid(cryptHelper, cryptProtokollierung, zertifikatsDateien, temporaeresVerzeichnis, out err))
            {
                // wurde kein Grund gemeldet?
                if (string.IsNullOrWhiteSpace(err))
                {
                    // The check reported no reason, so a message is built from the number of files
                    // and the first file's name; for a single file the text names that file.
                    err = string.Format(
                        DakotaConstant.FormatProvider,
                        "Die {0} nicht verarbeitet, da {1} Signaturalgorithmus zu keinem Signaturalgorithmus eines Zertifikats passt!",
                        Helper.GetSingularPlural(
                            zertifikatsDateien.Count,
                            string.Format(
                                DakotaConstant.FormatProvider,
                                "Zertifikatsdatei \"{0}\" wird",
                                zertifikatsDateien[0]),
                            "Zertifikatdateien sind"),
                        Helper.GetSingularPlural(
                            zertifikatsDateien.Count,
                            "der",
                            "deren"));
                }
                // Every failure path in this method deletes the temporary directory and sets the
                // error exit code itself, so callers that delete again receive an already-cleaned
                // state.
                Helper.DeleteDirectory(temporaeresVerzeichnis,  true);
                SetzeExitCode(false);
                return false;
            }

            // die Stammdatendatei mit den Annahmestellenstammdaten einlesen
            Annahmestellen stammdatenAnnahmestellen = null;
            // The acceptance-office file is read only for a full update; in add mode
            // stammdatenAnnahmestellen stays null.
            if (!addAdditionalKeys && !string.IsNullOrWhiteSpace(annahmeStellenStammdatenDatei) &&
                !LeseAnnahmeStellenStammdatenDateiEin(annahmeStellenStammdatenDatei, out stammdatenAnnahmestellen, out err))
            {
                Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                SetzeExitCode(false);
                return false;
            }

            // die Zertifikatsdateien durchgehen
            foreach (var zertifikatsDatei in zertifikatsDateien)
            {
                // The signature algorithm of each file is read for the procedure prefix of the
                // running variant: DA for DAV_Agentur, DL otherwise.
                var signaturalgorithmus = cryptHelper.GetSignaturalgorithmusDerZertifikatsdatei(
                    zertifikatsDatei,
                    FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur
                        ? ProcedurePrefix.DA
                        : ProcedurePrefix.DL,
                    out err);

                // bei Aussteigerzertifikaten gibt es keinen Algorithmus, also kann es nicht zurückgesetzt werden
                switch (signaturalgorithmus)
                {
                    // Files without a signature algorithm are skipped here and are never imported
                    // into any store.
                    case SignatureAlgorithm.ssaNoValue:
                    case SignatureAlgorithm.ssaNone:
                        {
                            continue;
                        }
                }

                // Prüfung der übergebenen Zertifikatsdatei gegen das entsprechende Zertifikatsverzeichnis
                foreach (var zertifikatVerzeichnis in
                    FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                {
                    // nur für aktive und angegebene Zertifikatsverzeichnise Prüfung ausführen
                    if (zertifikatVerzeichnis.IstGeloescht)
                    {
                        // Deleted certificate directories are never updated.
                        continue;
                    }
                    // A directory is processed only if its request is Active or it is the
                    // currently active certificate, even when that one is not Active.
                    if ((zertifikatVerzeichnis.Antrag.CertificateStatus !=
                         CertificateStatus.Active) && (zertifikatVerzeichnis != FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat))
                    {
                        continue;
                    }

                    // nur für gleiche Signaturalgorithmen die Zertifikatsdatei prüfen (optimal)
                    if (zertifikatVerzeichnis.Antrag.Signaturalgorithmus != signaturalgorithmus)
                    {
                        // A file goes only into stores whose request uses the same signature
                        // algorithm, so one file can go into several stores that share an
                        // algorithm.
                        continue;
                    }

                    // prüfen, ob die Datei mit den Annahmestellen in das jeweilige Zertifikatsverzeichnis kommt/kommen darf
                    string error;
                    // A file refused for one directory is only logged and the next directory is
                    // tried; this does not make the update fail.
                    if (!ZertifikatsDateiZulaessig(zertifikatsDatei, zertifikatVerzeichnis, out error))
                    {
                        // Zertifikatsdatei nicht zugelassen => nächste Datei prüfen
                        FunktionenCore.ProgrammLogger.Info(string.Format(
                            DakotaConstant.FormatProvider,
                            "Die Datei mit den Annahmestellen \"{0}\" wird für das Zertifikat \"{1}\" nicht eingelesen",
                            zertifikatsDatei,
                            zertifikatVerzeichnis.ZertifikatsNummer));
                        continue;
                    }

                    // Um einen möglichen Datenverlust bei der Verarbeitung der Zertifikatsdatei zu vermeiden, wird der Zustand vor der Verarbeitung gesichert.
                    // Dateiname Sicherung: SUV/DL1234/CertStor/Smile.cst.bak
                    // Bei einem Verarbeitungsfehler kann durch löschen der Dateiendung “.bak” der vorherige Zustand wieder hergestellt werden.
                    string zustandDerSicherungsKopie;
                    // Before the import, <ZertifikatsVerzeichnis>\CertStor\Smile.cst is copied to
                    // Smile.cst.bak; the steps below restore this copy if reading or importing
                    // fails.
                    if (!ErstelleSicherungsKopieDesZertifikatsSpeichers(zertifikatVerzeichnis, out zustandDerSicherungsKopie, out err))
                    {
                        Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                        SetzeExitCode(false);
                        return false;
                    }

                    // bei der Zertifikatserweiterung werden die vorhandenen Schlüssel gelesen, damit nacher die Annahmestellenschlüssel entsprechend
                    // aktualisiert werden können
                    List<ZertifikatsDetails> zertifikatsSpeicherBefore = null;
                    // Only in add mode is a snapshot of the store taken before the import; it is
                    // used below to find the entries the import added.
                    if (addAdditionalKeys && !LeseZertifikatsSpeicher(zertifikatVerzeichnis, out zertifikatsSpeicherBefore, out err))
                    {
                      // Wiederherstellung der Sicherung im Fehlerfall.
                      StelleSicherungsKopieDesZertifikatsSpeichersWiederHer(zertifikatVerzeichnis, zustandDerSicherungsKopie);
                      Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                      SetzeExitCode(false);
                      return false;
                    }

                    // Einlesen der Zertifikatsdatei in den Zertifikatsspeicher des Zertifikatsverzeichnisses
                    if (!LeseZertifikatsDateiEin(zertifikatVerzeichnis, zertifikatsDatei, addAdditionalKeys, out err))
                    {
                        // Wiederherstellung der Sicherung im Fehlerfall.
                        StelleSicherungsKopieDesZertifikatsSpeichersWiederHer(zertifikatVerzeichnis, zustandDerSicherungsKopie);
                        // The backup is restored before the temporary directory is deleted and the
                        // error is reported, so the store is back in its state from before the
                        // import.
                        Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                        SetzeExitCode(false);
                        return false;
                    }

                    // die Details der eingelesenen Zertifikate auch sichern
                    // ...um nachher die Annahmestellendetails zu aktualisieren
                    List<ZertifikatsDetails> zertifikatsSpeicher;
                    // The store is read again after the import; these details provide the validity
                    // dates for the acceptance offices.
                    if (!LeseZertifikatsSpeicher(zertifikatVerzeichnis, out zertifikatsSpeicher, out err))
                    {
                        // Wiederherstellung der Sicherung im Fehlerfall.
                        StelleSicherungsKopieDesZertifikatsSpeichersWiederHer(zertifikatVerzeichnis, zustandDerSicherungsKopie);
                        Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                        SetzeExitCode(false);
                        return false;
                    }

                    // bei der DAV gibt es die Datei mit den Annahmestellen nicht
                    // deshalb wird eine temporäre Datei erzeugt
                    var temporaereAnnahmestellenstammdatei = "AnnahmestZusatz.ini";
                    // A file in the system directory collects the acceptance offices derived from
                    // newly added keys; AddAnnahmestellen reads it again further down in the DAV
                    // version.
                    temporaereAnnahmestellenstammdatei =
                        Path.Combine(
                            FunktionenCore.GetSystemVerzeichnis.Path,
                            temporaereAnnahmestellenstammdatei);

                    // zertifikatsSpeicherBefore is set only in add mode. An entry counts as new
                    // when no earlier entry has the same Id and SerienNummer, both compared
                    // case-insensitively. Example: before {A/1, B/2}, after {A/1, B/3, C/4} gives
                    // B/3 and C/4.
                    if (zertifikatsSpeicherBefore != null)
                    {
                        // wird DAV ausgeführt, müssen die neuen oder aktualisierten Stammdaten
                        // in die temporäre Datei eingetragen werden
                        var  zertifikatsSpeicherDerAktuallisiertenUndNeuenZertifikate =
                            zertifikatsSpeicher.Where(p => !zertifikatsSpeicherBefore.Any(l => (string.Compare(p.Id, l.Id, StringComparison.InvariantCultureIgnoreCase) == 0) && (string.Compare(p.SerienNummer, l.SerienNummer, StringComparison.InvariantCultureIgnoreCase) == 0)))
                                .ToList();

                        if (zertifikatsSpeicherDerAktuallisiertenUndNeuenZertifikate.Count > 0)
                        {
                            // Starts from an empty list, so only the new entries are written
                            // through AddAnnahmestelle.
                            var annahmestellen = new Annahmestellen(FunktionenCore.Konfiguration);
                            annahmestellen.AnnahmestellenListe.Clear();

                            // Progress goes from 0 to 100 in steps of one entry. With 3 new
                            // entries the values are 0, then 33, 66 and 100, because the quotient
                            // is truncated to an int.
                            var zaehlerVerzeichnis = 0;
                            var maximumZaehlerVerzeichnis = zertifikatsSpeicherDerAktuallisiertenUndNeuenZertifikate.Count;
                            this.OnProgressChangedVerarbeiteZertifikatsDatei(0);
                            foreach (var zertifikatsDetails in zertifikatsSpeicherDerAktuallisiertenUndNeuenZertifikate)
                            {
                                // Each new key becomes an acceptance-office entry with asymmetric
                                // encryption; its address fields stay unset because the store
                                // holds no address data.
                                var annahmestelle = new Annahmestelle
                                {
                                    Id = zertifikatsDetails.Id,
                                    Institution = zertifikatsDetails.Institution,
                                    AnsprechPartner = zertifikatsDetails.Ansprechpartner,
                                    ZertifikatGueltigVon = zertifikatsDetails.GueltigVon,
                                    ZertifikatGueltigBis = zertifikatsDetails.GueltigBis,
                                    SerienNummer = zertifikatsDetails.SerienNummer,
                                    KeyBitLength = zertifikatsDetails.KeyBitLength,
                                    VerschluesselungsVerfahren = EncryptionType.etAsymmetric
                                };

                                // A failure here returns without restoring the backup, because the
                                // store import itself has already succeeded.
                                if (!annahmestellen.AddAnnahmestelle(annahmestelle, temporaereAnnahmestellenstammdatei, out err))
                                {
                                    Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                                    SetzeExitCode(false);
                                    return false;
                                }

                                zaehlerVerzeichnis++;
                                this.OnProgressChangedVerarbeiteZertifikatsDatei(
                                    (int)(((double)zaehlerVerzeichnis / (double)maximumZaehlerVerzeichnis) * 100.0));
                            }
                        }
                    }

                    // die Stammdatendatei mit den Annahmestellenstammdaten verarbeiten
                    if (!string.IsNullOrWhiteSpace(annahmeStellenStammdatenDatei) &&
                        !AktualisereAnnahmeStellen(stammdatenAnnahmestellen, zertifikatsSpeicher, out err))
                    {
                        // Copies the certificate validity dates into the acceptance-office list
                        // and saves it; this runs only when a master-data file name was given.
                        Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                        SetzeExitCode(false);
                        return false;
                    }

                    // bei der DAV müssen ggf. die Nachträge eingelesen werden
                    if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion)
                    {
                        // In the DAV version the entries collected in AnnahmestZusatz.ini are
                        // merged into the configured acceptance offices.
                        if (!FunktionenCore.KonfigurationGesamt.Annahmestellen.AddAnnahmestellen(temporaereAnnahmestellenstammdatei, out err))
                        {
                            Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                            SetzeExitCode(false);
                            return false;
                        }
                    }

                    // jetzt wird die Anahmestellen-Aktualisierte-XML-Datei erstellt
                    if (!FunktionenCore.KonfigurationGesamt.Annahmestellen.GetAnnahmestellen(string.Empty, out err))
                    {
                        // The configured acceptance offices are reloaded from the freshly saved
                        // data so the later steps use the new list.
                        Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                        SetzeExitCode(false);
                        return false;
                    }

                    // wurde eine Sicherungskopie erstellt?
                    if (!string.IsNullOrWhiteSpace(zustandDerSicherungsKopie))
                    {
                        // The backup is removed only after all steps for this directory have
                        // succeeded; a failed delete only logs a warning.
                        if (!Helper.LoescheDatei(zustandDerSicherungsKopie, out error))
                        {
                            FunktionenCore.ProgrammLogger.Warn(error);
                        }
                    }

                    // bei der erstmaligen Einspielung der Stammdaten müssen auch die Zertifikatsdateien ins Zertifikatsverzeichnis kopiert werden
                    if (!addAdditionalKeys)
                    {
                        // For a full update the certificate file itself is also copied into the
                        // active certificate's directory.
                        try
                        {
                            var zertifikatsDateiName = System.IO.Path.GetFileName(zertifikatsDatei);

                            if (string.IsNullOrWhiteSpace(zertifikatsDateiName))
                            {
                                // continue moves on to the next certificate directory for the same
                                // file, not to the next file.
                                continue;
                            }

                            // The target is built from the active certificate's directory, not
                            // from the directory currently being processed.
                            var zertifikatsDatenameZertifikatsVerzeichnis = System.IO.Path.Combine(aktivesZertifikat.ZertifikatsVerzeichnis, zertifikatsDateiName);

                            // nur wenn der Pfad und Dateiname nicht identisch sind, kann die Datei erfolgreich kopiert werden
                            if (!Helper.DateiPfadeIdentisch(zertifikatsDatei, zertifikatsDatenameZertifikatsVerzeichnis, out error))
                            {
                                // Write protection is removed first, and a failure there only logs
                                // a warning; File.Copy then overwrites any existing file.
                                if (!Helper.LoescheSchreibschutz(zertifikatsDatenameZertifikatsVerzeichnis, out error))
                                {
                                    FunktionenCore.ProgrammLogger.Warn(error);
                                }

                                // The copy is skipped when source and target are the same file,
                                // because copying a file onto itself would fail.
                                System.IO.File.Copy(zertifikatsDatei, zertifikatsDatenameZertifikatsVerzeichnis, true);
                            }
                        }
                        catch (Exception ex)
                        {
                            err = string.Format(
                                DakotaConstant.FormatProvider,
                                "Die Datei mit den Annahmestellen \"{0}\" kann nicht in das Zertifikatsverzeichnis \"{1}\" kopiert werden! {2}",
                                zertifikatsDatei,
                                aktivesZertifikat.ZertifikatsVerzeichnis,
                                ex.Message);
                            // err names the file and the active certificate directory.
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Pre-check before any import: returns true as soon as one file's signature algorithm
        /// matches an eligible certificate directory (not deleted, and Active or the active
        /// certificate). If the file or an eligible directory has no algorithm value, the temporary
        /// directory is deleted, the error exit code is set and false is returned.
        /// </summary>
        private bool IsCertificateFileValid(CryptHelper cryptHelper, ICryptProtokollierung cryptProtokollierung, List<string> zertifikatsDateien, string temporaeresVerzeichnis, out string err)
        {
          bool passendeZertifikatsDateiGefunden = false;
          err = string.Empty;

          foreach (var zertifikatsDatei in zertifikatsDateien)
          {
            // err is replaced on every call, so after a loop with no match it holds the last
            // file's message, which may be empty.
            var signaturalgorithmus = cryptHelper.GetSignaturalgorithmusDerZertifikatsdatei(
                        zertifikatsDatei,
                        FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur
                            ? ProcedurePrefix.DA
                            : ProcedurePrefix.DL,
                        out err);

            // bei Aussteigerzertifikaten gibt es keinen Algorithmus, also kann es nicht zurückgesetzt werden
            if (signaturalgorithmus == SignatureAlgorithm.ssaNoValue)
            {
              // A file with no algorithm value stops the whole check with false, even when other
              // files might match.
              Helper.DeleteDirectory(temporaeresVerzeichnis, true);
              SetzeExitCode(false);
              return false;
            }

            // das aktive Zertifikat zunächst so lange bis eine passende Zertifikatsdatei gefunden ist
            foreach (var zertifikatVerzeichnis in
                        FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
            {
              // nur für aktive und angegebene Zertifikatsverzeichnise Prüfung ausführen
              if (zertifikatVerzeichnis.IstGeloescht)
              {
                continue;
              }

              // Uses the same eligibility rule as the import loop, so files that pass here meet
              // the same set of directories there.
              if ((zertifikatVerzeichnis.Antrag.CertificateStatus !=
                   CertificateStatus.Active) && (zertifikatVerzeichnis != FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat))
              {
                continue;
              }

              // An eligible directory with no algorithm value also stops the check; directories
              // skipped above never reach this point.
              if (zertifikatVerzeichnis.Antrag.Signaturalgorithmus == SignatureAlgorithm.ssaNoValue)
              {
                Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                SetzeExitCode(false);
                return false;
              }

              // nur für gleiche Signaturalgorithmen die Zertifikatsdatei prüfen (optimal)
              if (zertifikatVerzeichnis.Antrag.Signaturalgorithmus != signaturalgorithmus)
              {
                continue;
              }
              // von hier kann davon ausgegangen werden, dass mindestens eine Datei mit den Annahmestellendaten vorhanden ist
              passendeZertifikatsDateiGefunden = true;

              // One matching directory is enough for this file; the outer loop stops as well.
              break;
            }

            if (passendeZertifikatsDateiGefunden)
            {
              break;
            }
          }

      // False with an empty err makes the caller build its own "algorithm does not match" message.
      return passendeZertifikatsDateiGefunden;
    }

    /// <summary>
    /// setzt den Exitcode
    /// </summary>
    /// <param name="ergebnis">Ergebnis des Stammdatenupdateprozesses</param>
    private static void SetzeExitCode(bool ergebnis)
        {
            // On failure the error code is set only for the listed program functions; for any
            // other function Environment.ExitCode keeps its current value. Success always sets
            // AllesOk.
            if (!ergebnis)
            {
                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.Stammdatenupdate)
                {
                    Environment.ExitCode = (int)Vorgaenge.FehlerBeimEinlesenDerStammdatenDatei;
                }
                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.MixTrust_CheckVersion)
                {
                    Environment.ExitCode = (int)Vorgaenge.FehlerBeimEinlesenDerStammdatenDatei;
                }
                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.MixTrust_GetFile)
                {
                    Environment.ExitCode = (int)Vorgaenge.FehlerBeimEinlesenDerStammdatenDatei;
                }
                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.MixTrust_OcspAuthorized)
                {
                    Environment.ExitCode = (int)Vorgaenge.FehlerBeimEinlesenDerStammdatenDatei;
                }
                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.StammdatenupdateOnline)
                {   
                    Environment.ExitCode = (int)Vorgaenge.FehlerBeimEinlesenDerStammdatenDatei;
                }
            }
            else
            {
                Environment.ExitCode = (int)Vorgaenge.AllesOk;
            }
        }

        /// <summary>
        /// liest die Stammdatendatei mit den Änderungen der Annahmestellen ein
        /// </summary>
        /// <param name="annahmeStellenStammdatenDatei">die Stammdatendatei</param>
        /// <param name="annahmestellen">die Liste mit den Annahmsestellenstammdaten</param>
        /// <param name="err">Fehlerrückgabe</param>
        private static bool LeseAnnahmeStellenStammdatenDateiEin(
            string annahmeStellenStammdatenDatei,
            out Annahmestellen annahmestellen,
            out string err)
        {
            // An empty err means success; the fresh list makes sure no entries from earlier data
            // are mixed in.
            err = string.Empty;
            annahmestellen = new Annahmestellen(FunktionenCore.Konfiguration) { AnnahmestellenListe = new List<Annahmestelle>() };

            // The file is opened outside both try blocks, so an error when opening it reaches the
            // caller as an exception and not as err.
            using (var streamReader = new StreamReader(annahmeStellenStammdatenDatei, DakotaConstant.StandardEncoding))
            {
                try
                {
                    var inhalt = streamReader.ReadToEnd();
                    try
                    {
                        // Each non-empty line becomes one acceptance office; blank lines disappear
                        // when the text is split.
                        var zeilen = inhalt.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var zeile in zeilen)
                        {
                            // StringSplitOptions.None keeps empty fields, so a line like "X;;Y"
                            // still puts Y at index 2.
                            var werte = zeile.Split(new[] { ';' }, StringSplitOptions.None);

                            var annahmestelle = new Annahmestelle { VerschluesselungsVerfahren = EncryptionType.etAsymmetric };
                            // At most 11 fields are used; extra fields are ignored, and missing
                            // trailing fields leave their properties unset.
                            for (var index = 0; index < Math.Min(werte.Length, 11); index++)
                            {
                                switch (index)
                                {
                                    case 0: annahmestelle.Id = werte[index]; break;
                                    // In the DAV_Agentur variant index 1 holds the KassenArt, so
                                    // every later field moves one place to the right. Example:
                                    // "A;B;C;D" gives Id=A, KassenArt=B, Institution=C,
                                    // AnsprechPartner=D there, and Id=A, Institution=B,
                                    // AnsprechPartner=C, Strasse=D otherwise.
                                    case 1: 
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur)
                                        {
                                            annahmestelle.KassenArt = werte[index];  
                                        }
                                        else
                                        {
                                            annahmestelle.Institution = werte[index];   
                                        }
                                                break;
                                    case 2:
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur)
                                        {
                                            annahmestelle.Institution = werte[index];
                                        }
                                        else
                                        {
                                            annahmestelle.AnsprechPartner = werte[index];
                                        }
                                                break;
                                    case 3:
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur)
                                        {
                                            annahmestelle.AnsprechPartner = werte[index];
                                        }
                                        else
                                        {
                                            annahmestelle.Strasse = werte[index];
                                        }
                                        break;
                                    case 4: 
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur)
                                        {
                                            annahmestelle.Strasse = werte[index];
                                        }
                                        else
                                        {
                                            annahmestelle.Postleitzahl = werte[index];
                                        }
                                                break;
                                    case 5:
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur)
                                        {
                                            annahmestelle.Postleitzahl = werte[index];
                                        }
                                        else
                                        {
                                            annahmestelle.Ort = werte[index];
                                        }
                                        break;
                                    case 6: 
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur)
                                        {
                                            annahmestelle.Ort = werte[index];
                                        }
                                        else
                                        {
                                            annahmestelle.IdPhysikalischerEmpfaenger = werte[index];
                                        }
                                        break;
                                    case 7: 
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur)
                                        {
                                            annahmestelle.IdPhysikalischerEmpfaenger = werte[index];
                                        }
                                        else
                                        {
                                            annahmestelle.EmailAdresse.Adresse = werte[index];
                                        }
                                        break;
                                    case 8: 
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur)
                                        {
                                            annahmestelle.EmailAdresse.Adresse = werte[index];
                                        }
                                        else
                                        {
                                            annahmestelle.Telefon.Nummer = werte[index];
                                        }
                                        break;
                                    case 9:
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur)
                                        {
                                            annahmestelle.Telefon.Nummer = werte[index];
                                        }
                                        else
                                        {
                                            annahmestelle.Telefax.Nummer = werte[index];
                                        }
                                        break;
                                    // Index 10 is used only in the DAV_Agentur variant, where it
                                    // holds the fax number; the other layout has ten fields.
                                    case 10:
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur)
                                        {
                                            annahmestelle.Telefax.Nummer = werte[index];
                                        }
                                        break;
                                }
                            }
                            // Every parsed line is added, even one with only an Id.
                            annahmestellen.AnnahmestellenListe.Add(annahmestelle);
                        }
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(
                            DakotaConstant.FormatProvider,
                            "Die Stammdatendatei \"{0}\" kann nicht gelesen werden! {1}",
                            annahmeStellenStammdatenDatei,
                            ex.Message);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format(
                        DakotaConstant.FormatProvider,
                        "Die Stammdatendatei \"{0}\" kann nicht gelesen werden! {1}",
                        annahmeStellenStammdatenDatei,
                        ex.Message);
                    return false;
                }
            }

            // A file with no usable lines counts as an error, not as an empty update.
            if (annahmestellen.AnnahmestellenListe.Count < 1)
            {
                err = string.Format(
                    DakotaConstant.FormatProvider,
                    "Die Stammdatendatei \"{0}\" ist leer!",
                    annahmeStellenStammdatenDatei);
                return false;
            }

            return true;
        }

        /// <summary>
        /// liest das aktuelle Zertifikatsverzeichnis in den Zertifikatsspeicher ein
        /// </summary>
        /// <param name="zertifikat">das Zertifikat, dessen Zertifikatsspeicher gelesen wird</param>
        /// <param name="zertifikatsSpeicher"> der Zertifikatsspeicher default NULL</param>
        /// <param name="err">Fehlerrückgabe</param>
        private static bool LeseZertifikatsSpeicher(Zertifikat zertifikat, out List<ZertifikatsDetails> zertifikatsSpeicher, out string err)
        {
            ICryptProtokollierung cryptProtokollierung = new CryptProtokollierung(
                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                zertifikat.Antrag.Id,
                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);

            // Reads the details of all keys in the certificate directory's store for the prefix of
            // the running variant (DA or DL).
            zertifikatsSpeicher = FunktionenCore.Crypt.LeseZertifikatsspeicher(zertifikat.ZertifikatsVerzeichnis, FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur ? ProcedurePrefix.DA : ProcedurePrefix.DL, cryptProtokollierung, out err);
            // Success is judged only by err being empty, not by the list that was returned.
            return string.IsNullOrWhiteSpace(err);
        }

        /// <summary>
        /// liest die Zertifikatsdatei(en) in den Zertifikatsspeicher ein
        /// </summary>
        /// <param name="zertifikat">das Zertifikat, dessen Zertifikatsspeicher aktualisert werden soll</param>
        /// <param name="zertifikatsDatei">die Zertifikatsdatei</param>
        /// <param name="addAdditionalKeys">die Zertifikatsdatei soll nur dem Zertifikatsspeicher hinzugefügt werden</param>
        /// <param name="err">Fehlerrückgabe</param>
        private static bool LeseZertifikatsDateiEin(Zertifikat zertifikat, string zertifikatsDatei, bool addAdditionalKeys, out string err)
        {
            ICryptProtokollierung cryptProtokollierung = new CryptProtokollierung(
                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                zertifikat.Antrag.Id,
                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);

            UpdateCertificateStoreResult updateErgebnis;
            // Add mode only adds keys to the existing store; a full update reinitializes the store
            // from the file.
            if (addAdditionalKeys)
            {
                updateErgebnis = FunktionenCore.Crypt.AktualisiereZertifikatsSpeicher(
                    zertifikat.ZertifikatsVerzeichnis,
                    zertifikat.Antrag.Id,
                    zertifikat.Antrag.Kennwort,
                    zertifikatsDatei,
                    FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur
                        ? ProcedurePrefix.DA
                        : ProcedurePrefix.DL,
                    cryptProtokollierung,
                    out err);
            }
            else
            {
                updateErgebnis = FunktionenCore.Crypt.AktualisiereUndInitialisiereZertifikatsSpeicher(
                    zertifikat.ZertifikatsVerzeichnis,
                    zertifikat.Antrag.Id,
                    zertifikat.Antrag.Kennwort,
                    zertifikatsDatei,
                    FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur
                        ? ProcedurePrefix.DA
                        : ProcedurePrefix.DL,
                    cryptProtokollierung,
                    out err);
            }

            // Only updcOk counts as success. Every known non-OK result is logged and returns
            // false, so the caller restores the backup. A result this switch does not know throws
            // InvalidDataException.
            switch (updateErgebnis)
            {
                    // keine Probleme beim aktualisieren
                case UpdateCertificateStoreResult.updcOk:
                    {
                        return true;
                    }

                    // Zertifikatsdatei nicht zulässig
                case UpdateCertificateStoreResult.updcZertifikatsdateiNichtZulaessig:
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        break;
                    }

                    // keine neuen Zertifikate enthalten, Meldung unnötig
                case UpdateCertificateStoreResult.updcAktualisierungNichtNotwendig:
                // These two results are logged and return false as well, so even "nothing new in
                // the file" leads the caller to restore the backup and stop.
                case UpdateCertificateStoreResult.updcAktuellesZertifikatBereitsImZertifikatsspeicher:
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        break;
                    }

                    // Zertifikatsdatei beschädigt
                case UpdateCertificateStoreResult.updcZertifikatsdateiDefekt:
                    {
                        // The log gets the original message, and err is replaced by a user text;
                        // the area name in it is "AG" for DAV_Agentur and "LE" otherwise.
                        FunktionenCore.ProgrammLogger.Warn(err);
                        err = string.Format(
                            DakotaConstant.FormatProvider,
                            "Die Datei mit den Annahmestellen \"{0}\" ist beschädigt und kann nicht eingelesen werden! Die Datei mit den Annahmestellen finden Sie auch auf den Internetseiten des " + DakotaConstant.SolratiaTrustCenters + " unter " + DakotaConstant.UrlTrustcenter + " im Bereich \"Öffentliche Schlüsselverzeichnisse {1}\"",
                            zertifikatsDatei,
                            FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur ? "AG" : "LE");
                        break;
                    }

                    // Signaturalgorithmus passt nicht
                case UpdateCertificateStoreResult.updcZertifikatsdateiSignaturalgorithmusFalsch:
                    {
                        // The user text names the certificate directory whose algorithm does not
                        // match.
                        FunktionenCore.ProgrammLogger.Warn(err);
                        err = string.Format(
                            DakotaConstant.FormatProvider,
                            "Die Datei mit den Annahmestellen \"{0}\" kann nicht eingelesen werden, da der Signaturalgorithmus nicht zu dem Zertifikat im Verzeichnis \"{1}\"passt!",
                            zertifikatsDatei,
                            zertifikat.ZertifikatsVerzeichnis);
                        break;
                    }

                    // sonstige Fehler
                default:
                    {
                        throw new InvalidDataException(string.Format("Das Ergebnis {0} ist unbekannt.", updateErgebnis));
                    }
            }

            // Reached only by the non-OK results that use break.
            return false;
        }

        /// <summary>
        /// Sicherungskopie des Zertifikatsspeichers erstellen
        /// </summary>
        /// <param name="zertifikat">das Zertifikat</param>
        /// <param name="dateinameDerSicherungsKopie">der Dateiname der Sicherungskopie</param>
        /// <param name="err">Fehlerrückgabe</param>
        private static bool ErstelleSicherungsKopieDesZertifikatsSpeichers(Zertifikat zertifikat, out string dateinameDerSicherungsKopie, out string err)
        {
            // Empty values on success; on failure the backup name may already be filled in,
            // because it is set before the copy.
            err = string.Empty;
            dateinameDerSicherungsKopie = string.Empty;

            try
            {
                // The store file is always CertStor\Smile.cst inside the certificate directory,
                // and its backup lives next to it with ".bak" appended.
                var verzeichnisname = Path.Combine(zertifikat.ZertifikatsVerzeichnis, "CertStor");
                verzeichnisname = Path.Combine(verzeichnisname, "Smile.cst");
                dateinameDerSicherungsKopie = verzeichnisname + ".bak";
                // Overwrite is true, so a .bak left over from an earlier run is replaced by the
                // current state.
                File.Copy(verzeichnisname, dateinameDerSicherungsKopie, true);
            }
            catch (Exception ex)
            {
                err = string.Format(
                    DakotaConstant.FormatProvider,
                    "Die Sicherungskopie des Zertifikatsspeichers \"{0}\" kann nicht erstellt werden! {1}",
                    zertifikat.VerzeichnisName,
                    ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// stellt die Sicherungskopie des Zertifikatsspeichers wieder her
        /// </summary>
        /// <param name="zertifikat">das Zertifikat</param>
        /// <param name="dateinameDerSicherungsKopie">der Dateiname der Sicherungskopie</param>
        private static void StelleSicherungsKopieDesZertifikatsSpeichersWiederHer(Zertifikat zertifikat, string dateinameDerSicherungsKopie)
        {
            // The store file name is obtained by removing ".bak" from the backup name.
            var verzeichnisname = dateinameDerSicherungsKopie.Replace(".bak", string.Empty);

            try
            {
                // The store is overwritten with the backup, and only then is the backup deleted,
                // so a failed copy leaves the backup in place.
                File.Copy(dateinameDerSicherungsKopie, verzeichnisname, true);
                File.Delete(dateinameDerSicherungsKopie);
            }
            catch (Exception ex)
            {
                FunktionenCore.ProgrammLogger.Warn(string.Format(
                    DakotaConstant.FormatProvider,
                    "Die Sicherungskopie des Zertifikatsspeichers \"{0}\" kann nicht wiederhergestellt werden! {1}",
                    zertifikat.VerzeichnisName, ex.Message));
                // Restore failures are only logged; the caller goes on with its own error
                // handling.
                return;
            }

            FunktionenCore.ProgrammLogger.Debug(string.Format(
                DakotaConstant.FormatProvider,
                "Die Sicherungskopie des Zertifikatsspeichers \"{0}\" wurde wiederhergestellt!",
                zertifikat.VerzeichnisName));
        }

        /// <summary>
        /// For every key in the store, sets the validity dates of each acceptance office with the
        /// same Id (compared case-insensitively), then saves the whole list. Offices without a
        /// matching key keep their values.
        /// </summary>
        private static bool AktualisereAnnahmeStellen(
            Annahmestellen annahmestellen,
            IEnumerable<ZertifikatsDetails> zertifikatsSpeicher,
            out string err)
        {
            foreach (var zertifikatsDetails in zertifikatsSpeicher)
            {
                foreach (var annahmestelle in annahmestellen.AnnahmestellenListe)
                {
                    if (string.Compare(annahmestelle.Id, zertifikatsDetails.Id, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        annahmestelle.ZertifikatGueltigVon = zertifikatsDetails.GueltigVon;
                        annahmestelle.ZertifikatGueltigBis = zertifikatsDetails.GueltigBis;
                    }
                }
            }

            // The save result becomes the method's result, and its err is passed through.
            return annahmestellen.SetAnnahmestellen(string.Empty, out err);
        }

        /// <summary>
        /// prüft, ob die Zertifikatsdatei an einer bestimmten stelle zugelässig ist
        /// </summary>
        /// <param name="zertifikatsDatei">die (eingelesene) Zertifikatsdatei</param>
        /// <param name="zertifikat">das indirekt zu prüfende Zertifikat</param>
        /// <param name="err">Fehlerrückgabe</param>
        private static bool ZertifikatsDateiZulaessig(string zertifikatsDatei, Zertifikat zertifikat, out string err)
        {
            ICryptProtokollierung cryptProtokollierung = new CryptProtokollierung(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, zertifikat.Antrag.Id, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);

            // Asks the crypt layer whether the file is allowed for a store that uses this
            // certificate's signature algorithm and the variant's prefix.
            var updateErgebnis = FunktionenCore.Crypt.ZertifikatsdateiZulaessig(zertifikatsDatei, FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur ? ProcedurePrefix.DA : ProcedurePrefix.DL, zertifikat.Antrag.Signaturalgorithmus, out err);

            // Only updcNichtZulaessig returns false; updcOk returns true, and a result this switch
            // does not know throws InvalidDataException.
            switch (updateErgebnis)
            {
                // Zertifikatsdatei nicht zulässig
                case UpdateCertificateStoreResult.updcZertifikatsdateiNichtZulaessig:
                    {
                        // The log gets the original message, and err gets a user text that wraps
                        // it with the file name.
                        FunktionenCore.ProgrammLogger.Warn(err);
                        err = string.Format(
                            DakotaConstant.FormatProvider,
                            "Die Datei mit den Annahmestellen \"{0}\" kann nicht eingelesen werden! {1} ",
                            zertifikatsDatei,
                            err);
                        return false;
                    }

                    // Aktualisierung nicht notwendig
                case UpdateCertificateStoreResult.updcAktualisierungNichtNotwendig:
                case UpdateCertificateStoreResult.updcAktuellesZertifikatBereitsImZertifikatsspeicher:
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        err = string.Format(
                            DakotaConstant.FormatProvider,
                            "Die Datei mit den Annahmestellen \"{0}\" kann nicht eingelesen werden! {1} ",
                            zertifikatsDatei,
                            err);
                        goto case UpdateCertificateStoreResult.updcOk;
                    }

                    // Zertifikatsdatei beschädigt
                case UpdateCertificateStoreResult.updcZertifikatsdateiDefekt:
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        err = string.Format(
                            DakotaConstant.FormatProvider,
                            "Die Datei mit den Annahmestellen \"{0}\" ist beschädigt und kann nicht eingelesen werden! Die Datei mit den Annahmestellen finden Sie auch auf den Internetseiten des " + DakotaConstant.SolratiaTrustCenters + " unter " + DakotaConstant.UrlTrustcenter + " im Bereich \"Öffentliche Schlüsselverzeichnisse -> {1}\"",
                            zertifikatsDatei,
                            FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur ? "Arbeitgeberverfahren" : "Leistungserbringerverfahren");
                        goto case UpdateCertificateStoreResult.updcOk;
                    }

                    // Signaturalgorithmus passt nicht
                case UpdateCertificateStoreResult.updcZertifikatsdateiSignaturalgorithmusFalsch:
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        err = string.Format(
                            DakotaConstant.FormatProvider,
                            "Die Datei mit den Annahmestellen \"{0}\" kann nicht eingelesen werden, da der Signaturalgorithmus nicht zum Zertifikat \"{1}\" passt!",
                            zertifikatsDatei,
                            zertifikat.VerzeichnisName);
                        goto case UpdateCertificateStoreResult.updcOk;
                    }

                    // sonstige Fehler
                default:
                    {
                        throw new InvalidDataException(string.Format("Das Ergebnis {0} ist unbekannt.", updateErgebnis));
                    }

                    // Zertifikatsdatei zulässig
                case UpdateCertificateStoreResult.updcOk:
                    {
                        return true;
                    }
            }
        }

        /// <summary>
        /// lädtet die Zertifizierungsantwortdateno herunter
        /// </summary>
        /// <param name="zertifikatsDateien">Liste der Zertifikatsdateien</param>
        public static void LadeZertifikatsDateiHerunter(ref List<string> zertifikatsDateien)
        {
            // The three steps below (request, download, unpacking) follow
            // AutomatischesStammdatenUpdate, but the data is not imported; only the names of the
            // certificate files are passed back.
            string stammdatenDatei;
            string verzeichnis;
            string err;
            // Any non-zero code, meaning not AllesOk, ends the method and leaves the caller's list
            // unchanged.
            if (InitialisiereStammdatenUpdate(out stammdatenDatei, out verzeichnis, out err) != 0)
            {
                return;
            }
            if (LadeStammdatendateiHerunter(stammdatenDatei, verzeichnis, out err) != 0)
            {
                return;
            }

            var stammdatenUpdate = new StammdatenUpdateCore();
            string updateZertifikatsDateien;
            List<string> annahmestellenStammdatenDateien;
            string versionsDatei;
            // The discards drop the temporary directory and the list of all update files; only the
            // certificate files are needed here.
            if (!stammdatenUpdate.StammdatenUpdateiDateiZulaessig(
                FunktionenCore.ProgrammArgumente.DakotaVariante,
                FunktionenCore.Konfiguration,
                stammdatenDatei,
                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsKV264Enabled,
                out _,
                out _,
                out annahmestellenStammdatenDateien,
                out updateZertifikatsDateien,
                out versionsDatei,
                out err))
            {
                // If unpacking fails, the download directory is removed and the list stays as it
                // was.
                Helper.DeleteDirectory(verzeichnis, true);
                return;
            }

            // The caller's list object is cleared and reused when there is one; ref allows a new
            // list to be created when the caller passed null.
            if (zertifikatsDateien != null)
            {
                zertifikatsDateien.Clear();
            }
            else
            {
                zertifikatsDateien = new List<string>();
            }
            // The list now holds only this package's certificate files.
            zertifikatsDateien.AddRange(annahmestellenStammdatenDateien);
        }

        /// <summary>
        /// führt ein Stammdatenupdate auf dem Stammdatenserver aus
        /// </summary>
        /// <param name="err">Fehlerrückgabe</param>
        public int AutomatischesStammdatenUpdate(out string err)
        {
            // Without an online update option no request is made. MixTrust_GetFile gets the
            // read-error code, every other function gets ServerNichtGefunden.
            if (!FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich)
            {
                err = "Mit dieser Programmversion ist kein Update über den Stammdatenserver möglich!";

                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.MixTrust_GetFile)
                {
                    return (int)Vorgaenge.FehlerBeimEinlesenDerStammdatenDatei;
                }
                else
                {
                    return (int)Vorgaenge.ServerNichtGefunden;
                }
            }

            FunktionenCore.ProgrammLogger.Info("Automatisches Stammdatenupdate");
            int ret;

            // initialisiert den Vorgang: Serveranfrage, Verzeichniserstellung, ...
            ret = InitialisiereStammdatenUpdate(out var stammdatenDatei, out var verzeichnis, out err);
            // A failed start (registration or server request) is shown only in dialog or OLE mode;
            // the returned code follows the same MixTrust_GetFile rule as above.
            if (ret != (int)Vorgaenge.AllesOk)
            {
                if (FunktionenCore.ProgrammArgumente.DialogModus ||
                FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(
                        err,
                        FunktionenCore.ProgrammTitel,
                        C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning,
                        "Das Stammdatenupdate ist nicht möglich",
                        err);
                }

                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.MixTrust_GetFile)
                {
                    return (int)Vorgaenge.FehlerBeimEinlesenDerStammdatenDatei;
                }
                else
                {
                    return ret;
                }
            }

            // lade die Stammdatendatei herunter
            ret = LadeStammdatendateiHerunter(stammdatenDatei, verzeichnis, out err);
            // After a failed download the temporary directory is removed again, the message is
            // shown in interactive mode, and the same code mapping applies.
            if (ret != (int)Vorgaenge.AllesOk)
            {
                // temporäres Verzeichnis löschen
                Helper.DeleteDirectory(verzeichnis, true);

                if (FunktionenCore.ProgrammArgumente.DialogModus ||
                    FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(
                        err,
                        FunktionenCore.ProgrammTitel,
                        C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning,
                        "Das Stammdatenupdate ist nicht möglich",
                        err);
                }

                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.MixTrust_GetFile)
                {
                    return (int)Vorgaenge.FehlerBeimEinlesenDerStammdatenDatei;
                }
                else
                {
                    return ret;
                }
            }

            // bei erfolgreichem Download, wird die Datei verarbeitet
            FunktionenCore.ProgrammLogger.Info("verarbeite Stammdatendatei");
            // Processing uses a new instance with no owner form, so no cursor is changed and
            // message boxes appear without a parent.
            var stammdatenUpdate = new StammdatenUpdate();
            // VerarbeiteStammdatenDatei has already set Environment.ExitCode, so the code returned
            // below is not the only record of a failure.
            var ergebnis = stammdatenUpdate.VerarbeiteStammdatenDatei(null, stammdatenDatei, out err);
            if (!ergebnis)
            {
                err = string.Format(
                    DakotaConstant.FormatProvider,
                    "Die Stammdatendatei kann nicht verarbeitet werden!{0}{0}{1}",
                    Environment.NewLine,
                    err);

                if (FunktionenCore.ProgrammArgumente.DialogModus ||
                    FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(
                        err,
                        FunktionenCore.ProgrammTitel,
                        C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning,
                        "Stammdatenupdate",
                        err);
                }

                FunktionenCore.ProgrammLogger.Warn(err);
            }

            // temporäres Verzeichnis löschen
            Helper.DeleteDirectory(verzeichnis, true);

            // Only MixTrust_GetFile turns a processing failure into an error code; for every other
            // function the method returns AllesOk, and the failure is visible in the message, the
            // log and the exit code.
            if (!ergebnis && FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.MixTrust_GetFile)
            {
                return (int)Vorgaenge.FehlerBeimEinlesenDerStammdatenDatei;
            }

            return (int)Vorgaenge.AllesOk;
        }

        /// <summary>
        /// Wird ein OnlineUpdate gestartet, muss ggf. die Registrierung anpassen, (Online)Serveranfrage,...
        /// </summary>
        /// <param name="stammdatenDatei">die Datei, in die die Stammdaten geschrieben werden sollen</param>
        /// <param name="verzeichnis">das Verzeichnis, in welches die Updatedatei gelegt wird (Rückgabe)</param>
        /// <param name="err">Fehlerrückgabe</param>
        private static int InitialisiereStammdatenUpdate(out string stammdatenDatei, out string verzeichnis, out string err)
        {
            // Empty out values on every early return; verzeichnis is set only once the server step
            // has passed.
            stammdatenDatei = string.Empty;
            verzeichnis = string.Empty;

            // Registrierung.xml
            var registryXmlDateiName = System.IO.Path.Combine(
                FunktionenCore.GetSystemVerzeichnis.Path,
                "Registrierung.xml");

            // die Registrierungswerte in Registrierung.xml schreiben
            if (!AktualisiereStammdatenVersion(out err))
            {
                // The registration is written first because the server request reads
                // Registrierung.xml; if it cannot be updated the request is not sent.
                FunktionenCore.ProgrammLogger.Warn(err);
                return (int)Vorgaenge.ServerNichtGefunden;
            }

            // den Stammdatenserver anfragen
            Solratia.StammdatenServer.StammdatenServerResponse stammdatenServerResponse = null;  
            // Marks the server connection as required for this request.
            var stammdatenServerAnbindung = new StammdatenServerAnbindung {
                ServerAnbindungIstNotwendig = true
            };

            bool update;
            // The request is sent only when online updates are possible; otherwise
            // stammdatenServerResponse stays null and the code goes on to create the temporary
            // directory.
            if (FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich)
            {
                if (!stammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(
                    FunktionenCore.KundenServer,
                    registryXmlDateiName,
                    out stammdatenServerResponse,
                    out update,
                    out err))
                {
                    FunktionenCore.ProgrammLogger.Warn(err);
                    return (int)Vorgaenge.ServerNichtGefunden;
                }
            }

            // The global response is replaced only by a new one, so an earlier cached response
            // stays in place when no request was made.
            if (stammdatenServerResponse != null)
            {
                FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
            }

            // ein temporäres Verzeichnis für die Stammdatendatei erstellen
            verzeichnis = Helper.GetTempDirectory();
            try
            {
                // The download target is "Stammdaten.DUA" for DAV_Agentur and "Stammdaten.DUE"
                // otherwise, inside a fresh temporary directory.
                stammdatenDatei = System.IO.Path.Combine(
                    verzeichnis,
                    string.Format(
                        DakotaConstant.FormatProvider,
                        "Stammdaten.{0}",
                        FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DAV_Agentur
                            ? "DUA"
                            : "DUE"));
            }
            catch (Exception ex)
            {
                err = string.Format(
                    DakotaConstant.FormatProvider,
                    "Die Stammdatendatei kann nicht ermittelt werden! {0}",
                    ex.Message);
                FunktionenCore.ProgrammLogger.Warn(err);
                return (int)Vorgaenge.ServerNichtGefunden;
            }

            // Every failure in this method returns ServerNichtGefunden; success returns AllesOk
            // together with the file path and the directory.
            return (int)Vorgaenge.AllesOk;
        }

        /// <summary>
        /// lädt die Stammdatendatei vom Server
        /// </summary>
        /// <param name="stammdatenDatei">die Datei, in die die Stammdaten geschrieben werden sollen</param>
        /// <param name="verzeichnis">das Verzeichnis, in welches die Updatedatei gelegt wird (Rückgabe)</param>
        /// <param name="err">Fehlerrückgabe</param>
        private static int LadeStammdatendateiHerunter(string stammdatenDatei, string verzeichnis, out string err)
        {
            // jetzt wird die Stammdatendatei runtergeladen
            FunktionenCore.ProgrammLogger.Info("lade Stammdatei herunter");
            var stammdatenServerAnbindung = new StammdatenServerAnbindung();

            // Downloads the package for the running variant from the customer server into
            // stammdatenDatei.
            var serverResponseResult = stammdatenServerAnbindung.LadeStammdateiHerunter(FunktionenCore.KundenServer, FunktionenCore.ProgrammArgumente.DakotaVariante, stammdatenDatei, out err);
            // Any result other than Sucess logs err, removes the temporary directory and returns
            // ServerNichtGefunden.
            if (serverResponseResult != ServerResponseResult.Sucess)
            {
                FunktionenCore.ProgrammLogger.Warn(err);
                // temporäres Verzeichnis löschen
                Helper.DeleteDirectory(verzeichnis, true);
                return (int)Vorgaenge.ServerNichtGefunden;
            }

            return (int)Vorgaenge.AllesOk;
        }

        /// <summary>
        /// prüft, ob der Benutzer über das anstehende Stammdatenupdate informiert werden soll
        /// </summary>
        public bool InformAboutUpdate()
        {
            // sind Hinweise auf das Stammdatenupdate überhaupt deaktiviert?
            if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgramKind.UmschlagBearbeitung)
            {
                // Reminders are given only by the UmschlagBearbeitung program type.
                return false;
            }

            // A user who switched reminders off never gets one, even when no update has ever been
            // run.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert)
            {
                return false;
            }

            // liegt der letzte HinweisAufStammdatenupdateAlleTage außerhalb des Zeitintervalls?
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateAlleTage == 0)
            {
                // An interval of 0 days also turns the reminder off completely.
                return false;
            }

            // liegt der letzte HinweisAufStammdatenupdateAlleTage außerhalb des Zeitintervalls?
            // wenn das Datum nicht vorhanden ist, liegt auch keine Prüfung vor
            var difference = TimeSpan.FromDays(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateAlleTage);
            // When no reminder has been given yet, the difference equals the interval itself,
            // which satisfies the check below.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateZuletztAm.HasValue)
            {
                difference = DateTime.Now -
                             FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateZuletztAm.Value;
            }

            // A reminder is due when at least one whole day has passed and the time since the last
            // reminder reaches the interval. Example: interval 7, last reminder 10 days ago gives
            // 10 ≥ 7, so true; half a day ago truncates to 0, so false.
            var hinweis = ((int)difference.TotalDays != 0) &&
                (difference.TotalDays >= FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateAlleTage);
            if (!hinweis)
            {
                // wenn bisher kein Stammdatenupdate durchgeführt wurde, trotzdem
                // darauf hinweisen
                hinweis =
                    !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm.
                        HasValue;
            }

            // wenn bisher keine Stammdatenversion vorhanden ist, hinweisen
            if (!hinweis)
            {
                // As a last check, a missing stored master-data version always leads to a
                // reminder.
                hinweis = string.IsNullOrWhiteSpace(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion);
            }

            return hinweis;
        }
    }
}
