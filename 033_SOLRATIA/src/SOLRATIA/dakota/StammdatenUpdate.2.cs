/*
 * Applies a master-data package: it validates and unpacks the file, stops if a configured license
 * appears on a bundled block list, and picks the version entry that suits the running program
 * version. It then imports the bundled certificate files into the certificate stores of the active
 * certificate and of matching inactive ones, backing up and restoring the store file around each
 * import, and copies the remaining files into the system directory. After that it records the new
 * version in the configuration, saves and reloads it, and rewrites the encrypted registration with
 * that version. The automatic path first refreshes the registration, asks the server whether an
 * update exists, downloads the package and then runs the same processing. State is shared through
 * the static FunktionenCore members (configuration, program arguments, logger, server response),
 * and most failure paths delete the temporary directory and set Environment.ExitCode through
 * SetzeExitCode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using SOLRATIA.StammdatenServer;
using Crypt = SOLRATIA.dakota.Crypt;


// ReSharper disable once CheckNamespace

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Wrapperklasse für die Stammdatenupdateklasse aus der Windows-UI-Bibliothek. 
    /// </summary>
    public class StammdatenUpdate
    {
        /// <summary>
        /// Callers can only set this flag; the getter is private to this class.
        /// </summary>
        public bool ZertifizierungsAntwortWirdEingelesen { private get; set; }

        #region Version des Stammdatenupdates prüfen

        /// <summary>
        /// Prüft anhand der Versionsdatei die Version des Stammdatenupdatepaketes. wenn die Stammdaten aktuell sind, wird false zurückgegeben und kann durch err entschieden werden welche Meldung angezeigt werden soll.
        /// </summary>
        /// <param name="versionsDatei">Dateiname incl. Verzeichnis, der Stammdatenversionsdatei</param>
        /// <param name="url">URL zu dem Hauptstammdatenupdatepaket</param>
        /// <param name="stammdatenVersion">Versionsnummer des Stammdatenupdatepaketes</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>true wenn eine passende Stammdatenversion gefunden wurde.</returns>
        private static bool PruefeStammdatenUpdateVersion(string versionsDatei, out string url, out string stammdatenVersion, out string err)
        {
            // Both out values start empty, so every early false return leaves url and version
            // empty for the caller.
            url = string.Empty;
            stammdatenVersion = string.Empty;

            // Reads the version file into stammdaten.Versionen through the current configuration.
            // If this returns false with an empty err, the caller treats the master data as
            // already up to date rather than as an error.
            var stammdaten = new Stammdaten(FunktionenCore.Konfiguration);
            if (!stammdaten.GetStammdatenVersion(versionsDatei, out err))
                return false;

            // A null list and an empty list are handled the same way; both end with a fixed
            // message.
            if (stammdaten.Versionen == null || stammdaten.Versionen.Count < 1)
            {
                err = "Die Versionsdatei enthält keine Einträge!";
                return false;
            }

            string dakotaVersion;
            // The running program version is fetched as a string and compared as text against each
            // entry's MindestVersion below.
            if (!FunktionenCore.ErmittleProgrammVersion(ProgArg.ProgramTypEnum.Dakota, out dakotaVersion, out err))
                return false;

            StammdatenVersion foundVersion = null;
            // Keeps only entries whose MindestVersion is less than or equal to the program version
            // under ordinal, case-insensitive string comparison, so versions are compared
            // character by character, not as numbers. Example: with program version "3.2" and
            // entries "3.0", "3.1" and "4.0", the entry "4.0" is filtered out and "3.1" is chosen
            // as the highest remaining minimum.
            foreach (var version in stammdaten.Versionen.Where(version => string.Compare(dakotaVersion, version.MindestVersion, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                // The first qualifying entry is taken as the starting candidate.
                if (foundVersion == null)
                    foundVersion = version;
                else if (string.Compare(foundVersion.MindestVersion, version.MindestVersion, StringComparison.OrdinalIgnoreCase) < 0)
                    foundVersion = version;
            }

            // No entry fits the program version, so the program is too old for this package; the
            // message names the current variant.
            if (foundVersion == null)
            {
                err = string.Format(StringHelper.FormatProvider, "Dieses Stammdatenupdate erfordert eine höhere Version von {0} und kann nicht verarbeitet werden!", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
                return false;
            }

            // The URL is handed back even when the version string turns out empty, but the method
            // then returns false.
            url = foundVersion.Url;
            stammdatenVersion = foundVersion.Version;

            // Success requires a non-empty version string, because the caller stores it in the
            // configuration and the registration.
            if (!string.IsNullOrEmpty(stammdatenVersion))
                return true;

            err = "Die Versionsdatei enthält keine Stammdatenversion!";
            return false;
        }

        #endregion Version des Stammdatenupdates prüfen

        /// <summary>
        /// Verarbeitung des Stammdatenupdates aus einer ausgewählten Stammdatendatei
        /// </summary>
        /// <param name="owner">übergeordnetes Formular</param>
        /// <param name="stammdatenDatei">Stammdatendatei, die verarbeitet werden soll</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>true, wenn die Stammdatendatei erfolgreich verarbeitet wurde</returns>
        public bool VerarbeiteStammdatenDatei(Form owner, string stammdatenDatei, out string err)
        {
            // The current cursor is saved so that CursorZurueckSetzen can restore it on every exit
            // path.
            var currentCursor = Cursor.Current;

            // The wait cursor is shown only in dialog or OLE mode; CursorZurueckSetzen checks the
            // same two flags, so set and reset always match.
            if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
            {
                if (owner != null)
                    owner.Cursor = Cursors.WaitCursor;

                Cursor.Current = Cursors.WaitCursor;
            }

            // Validates and unpacks the package. Its outputs are the temporary directory, all
            // extracted files, the certificate files, the path of the collection points data file
            // (returned in verzeichnisProgramm) and the path of the version file.
            var stammdatenUpdateCore = new StammdatenUpdateCore();

            // Stammdatendatei verarbeiten
            string verzeichnis;
            string[] extractedFiles;
            List<string> zertifikatsDateien;
            string verzeichnisProgramm;
            string versionsDatei;
            // On failure the temporary directory is deleted even though it may be empty or unset;
            // the error text comes from the validation call.
            if (!stammdatenUpdateCore.StammdatenUpdateiDateiZulaessig(FunktionenCore.ProgrammArgumente.DakotaVariante, FunktionenCore.Konfiguration, stammdatenDatei, out verzeichnis, out extractedFiles, out zertifikatsDateien, out verzeichnisProgramm, out versionsDatei, out err))
            {
                // temporäres Verzeichnis löschen
                Helper.DeleteDirectory(verzeichnis, true);
                // Exitcode setzen
                SetzeExitCode(false);
                // The cursor is reset before returning, so the caller's message box does not
                // appear under a wait cursor.
                CursorZurueckSetzen(owner, currentCursor);

                return false;
            }

            // die Versionsdatei ist in dem Update nicht enthalten
            if (string.IsNullOrEmpty(versionsDatei))
            {
                // Without a version file the package cannot be matched to a program version, so
                // processing stops here.
                err = "Die Versionsdatei ist in der Stammdatendatei nicht enthalten!";
                // temporäres Verzeichnis löschen
                Helper.DeleteDirectory(verzeichnis, true);
                // Exitcode setzen
                SetzeExitCode(false);
                // Every early exit repeats the same cleanup: delete the temporary directory, set
                // the exit code, reset the cursor.
                CursorZurueckSetzen(owner, currentCursor);

                return false;
            }

            // temporär kopierte Dateien auf Zertifikatssperren überprüfen
            foreach (var file in extractedFiles)
            {
                // The first pass over the extracted files only looks for block lists; the files
                // are copied in a second pass further down.
                string fileName;
                try
                {
                    // The name without its extension is compared, so "SPRLSTAG.xyz" and "sprlstag"
                    // both match.
                    fileName = Path.GetFileNameWithoutExtension(file);
                }
                catch (Exception fileNameNotOkException)
                {
                    // GetFileNameWithoutExtension can throw on paths it cannot parse; the message
                    // includes the exception text.
                    err = string.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", file, fileNameNotOkException.Message);
                    // temporäres Verzeichnis löschen
                    Helper.DeleteDirectory(verzeichnis, true);
                    // This return leaves the exit code and the cursor as they are; only the
                    // temporary directory is removed.
                    return false;
                }

                // Each variant has its own block list name; both names are checked whatever
                // variant is running.
                if (string.Compare(fileName, "SPRLSTAG", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(fileName, "SPRLSTLE", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Loads the block list, which fills GesperrteLizenznummern.
                    var sperrListe = new SperrListe(FunktionenCore.Konfiguration);
                    // A block list that cannot be read stops the whole update.
                    if (!sperrListe.GetSperrliste(file, out err))
                    {
                        CursorZurueckSetzen(owner, currentCursor);
                        // temporäres Verzeichnis löschen
                        Helper.DeleteDirectory(verzeichnis, true);
                        // Returns with err as set by GetSperrliste.
                        return false;
                    }

                    // Joins every configured certificate with every blocked license number, using
                    // case-insensitive equality; any match blocks the update.
                    var lizenzen = from zertifikat in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe
                        from lizenzNummer in sperrListe.GesperrteLizenznummern
                        where string.Compare(lizenzNummer, zertifikat.LizenzNummer, StringComparison.OrdinalIgnoreCase) == 0
                        select zertifikat;
                    // The first blocked license logs one warning and returns at once, so further
                    // blocked licenses are neither logged nor reported.
                    foreach (var zert in lizenzen)
                    {
                        // The log names the license number; the user message below does not.
                        FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "die Lizenz \"{0}\" ist gesperrt", zert.LizenzNummer));
                        // The user message names the program variant and uses Environment.NewLine
                        // twice to separate its paragraphs.
                        err = string.Format(StringHelper.FormatProvider, "Diese Lizenz von {0} ist nicht für das Stammdatenupdate berechtigt!{1}{1}Sie können die aktuelle Schlüsselliste der Annahmestellen auf der TrustCenter-Homepage herunterladen.{1}{1}Bei weiteren Fragen hierzu, wenden Sie sich an das Softwarehaus, bei dem Sie die Lizenz von {0} erworben haben.", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante), Environment.NewLine);
                        // The cursor is restored before the temporary directory is deleted and the
                        // method returns false.
                        CursorZurueckSetzen(owner, currentCursor);
                        // temporäres Verzeichnis löschen
                        Helper.DeleteDirectory(verzeichnis, true);
                        // This return leaves the exit code as it is.
                        return false;
                    }
                }
            }

            // Versionsdatei verarbeiten
            string url;
            string stammdatenVersion;
            // A false result has two meanings: with an empty err the data is already current; with
            // a non-empty err it is a real error.
            if (!PruefeStammdatenUpdateVersion(versionsDatei, out url, out stammdatenVersion, out err))
            {
                // temporäres Verzeichnis löschen
                Helper.DeleteDirectory(verzeichnis, true);

                // Exitcode setzen
                SetzeExitCode(string.IsNullOrEmpty(err));

                // Only the "already current" case gets special handling; any real error drops to
                // the return false below.
                if (string.IsNullOrEmpty(err))
                {
                    // Outside dialog and OLE mode no message is shown and the method returns true
                    // at once.
                    if (!FunktionenCore.ProgrammArgumente.DialogModus && !FunktionenCore.ProgrammArgumente.OleModus)
                    {
                        // string.IsNullOrEmpty(err) is always true in this branch, so the method
                        // reports success.
                        CursorZurueckSetzen(owner, currentCursor);
                        return string.IsNullOrEmpty(err);
                    }

                    // es muss in jedem Fall true ausgegeben werden, wenn keine Fehlermeldung angezeigt werden soll
                    const string meldungAktuell = "Die Stammdaten sind auf dem neuesten Stand!";
                    // The cursor is restored before the message box so the user does not see a
                    // wait cursor while reading it.
                    CursorZurueckSetzen(owner, currentCursor);
                    // The same text is passed as the caption and as the body of the message box.
                    MsgBox.Show(owner, meldungAktuell, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Stammdatenupdate", meldungAktuell);

                    // Returns true after the message, so the caller does not also show an error.
                    return string.IsNullOrEmpty(err);
                }

                // A real error from the version check; err already holds its message.
                return false;
            }

            // in der Stammdatendatei ist keine Datei mit de Annahmestellenzertifikaten enthalten
            if (zertifikatsDateien == null || zertifikatsDateien.Count == 0)
            {
                // The version check has already passed, but without certificate files there is
                // nothing to import into the certificate store.
                err = "Die Datei mit den Annahmestellen ist in der Stammdatendatei nicht enthalten!";
                // temporäres Verzeichnis löschen
                Helper.DeleteDirectory(verzeichnis, true);
                // Exitcode setzen
                SetzeExitCode(false);
                // Cleanup matches the other early exits.
                CursorZurueckSetzen(owner, currentCursor);

                return false;
            }

            // die Datei mit den Annahmestellenstammdaten ist in der Stammdatendatei nicht enthalten
            if (string.IsNullOrEmpty(verzeichnisProgramm))
            {
                // verzeichnisProgramm holds the path of the collection points data file and is
                // passed on as annahmeStellenStammdatenDatei; an empty value stops processing
                // here, even though VerarbeiteZertifikatsDatei would accept it.
                err = "Die Datei mit den Stammdaten der Annahmestellen ist in der Stammdatendatei nicht enthalten!";
                // temporäres Verzeichnis löschen
                Helper.DeleteDirectory(verzeichnis, true);
                // Exitcode setzen
                SetzeExitCode(false);
                // Cleanup matches the other early exits.
                CursorZurueckSetzen(owner, currentCursor);

                return false;
            }

            // Imports the certificate files into the active certificate's store and the stores of
            // matching inactive certificates, and reads the collection points data. On some
            // failures the called method already deletes the directory and sets the exit code
            // itself; repeating both here does no harm.
            if (!VerarbeiteZertifikatsDatei(zertifikatsDateien, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat, verzeichnisProgramm, verzeichnis, out err))
            {
                // temporäres Verzeichnis löschen
                Helper.DeleteDirectory(verzeichnis, true);
                // Exitcode setzen
                SetzeExitCode(false);
                // The cursor is restored only here, because VerarbeiteZertifikatsDatei does not
                // touch it.
                CursorZurueckSetzen(owner, currentCursor);

                return false;
            }

            #region sonstige Dateien im TrustCenter Verzeichnis speichern

            // alle Dateien in das Systemverzeichnis kopieren, außer *.agv und *.key
            foreach (var file in extractedFiles)
            {
                // The second pass copies every extracted file except the ones skipped below into
                // the system directory.
                string dateiNamenErweiterung;
                try
                {
                    // GetExtension returns the extension with its leading dot, which is why the
                    // checks below compare against ".AGV" and ".KEY".
                    dateiNamenErweiterung = Path.GetExtension(file);
                }
                catch (Exception fileNamenErweiterungNotOkException)
                {
                    // A file whose extension cannot be read stops the whole update, not just that
                    // file.
                    err = string.Format(StringHelper.FormatProvider, "Die Dateinamenserweiterung der Datei \"{0}\" kann nicht ermittelt werden! {1}", file, fileNamenErweiterungNotOkException.Message);
                    // temporäres Verzeichnis löschen
                    Helper.DeleteDirectory(verzeichnis, true);
                    // Exitcode setzen
                    SetzeExitCode(false);
                    // Files copied in earlier iterations stay in the system directory.
                    CursorZurueckSetzen(owner, currentCursor);

                    return false;
                }

                string dateiName;
                try
                {
                    // The bare file name is used both for the skip test and as the target name.
                    dateiName = Path.GetFileName(file);
                }
                catch (Exception fileNameNotOkException)
                {
                    // A file whose name cannot be read stops the whole update.
                    err = string.Format(StringHelper.FormatProvider,"Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", file, fileNameNotOkException.Message);
                    // temporäres Verzeichnis löschen
                    Helper.DeleteDirectory(verzeichnis, true);
                    // Exitcode setzen
                    SetzeExitCode(false);
                    CursorZurueckSetzen(owner, currentCursor);

                    return false;
                }

                // Skips the two named text files and any .AGV or .KEY file, all compared
                // case-insensitively. Null names are skipped too; string.Compare accepts null, so
                // the earlier tests do not throw.
                if (string.Compare(dateiName, "dkagup.txt", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(dateiName, "dkleup.txt", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(dateiNamenErweiterung, ".AGV", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(dateiNamenErweiterung, ".KEY", StringComparison.OrdinalIgnoreCase) == 0
                    || dateiName == null)
                    continue;

                // The file keeps its name in the configured system directory; an existing file
                // with that name is overwritten because File.Copy is called with overwrite set to
                // true.
                var tcVerzeichnis = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.SystemVerzeichnis, dateiName);
                try
                {
                    // A locked or read-only target makes File.Copy throw, which is caught below.
                    File.Copy(file, tcVerzeichnis, true);
                }
                catch (Exception tctcFileException)
                {
                    // The message names both the source path and the target path.
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", file, tcVerzeichnis, tctcFileException.Message);
                    // temporäres Verzeichnis löschen
                    Helper.DeleteDirectory(verzeichnis, true);
                    // Exitcode setzen
                    SetzeExitCode(false);
                    CursorZurueckSetzen(owner, currentCursor);

                    // Returns after reporting the copy error; files copied before this one remain.
                    return false;
                }
            }

            #endregion sonstige Dateien im TrustCenter Verzeichnis speichern

            // temporäres Verzeichnis löschen
            Helper.DeleteDirectory(verzeichnis, true);

            // Stammdatenupdate in die Konfiguration schreiben
            var dateNow = DateTime.Now;
            // All three values are changed in memory first; SetAllgemein then writes them and
            // LeseKonfiguration reloads them. The same timestamp is used for the last update and
            // the last reminder, so MussHinweisAufStammdatenUpdateAngezeigtWerden starts counting
            // again from this moment.
            FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm = dateNow;
            // Resetting the reminder date stops the update reminder for the configured number of
            // days.
            FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateZuletztAm = dateNow;
            // The stored version is what AktualisiereStammdatenVersion later copies into the
            // registration, so it must be set before that call.
            FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion = stammdatenVersion;

            // Marks the cached server answer as "no update available", so checks later in the same
            // run see the update as done.
            if (FunktionenCore.StammdatenServerResponse != null)
                FunktionenCore.StammdatenServerResponse.StammdatenUpdatePruefung = StammdatenUpdatePruefungsErgebnisEnum.StammdatenUpdateNichtVorhanden;

            // Dateikennungen anpassen, wenn Kennungen freigeschaltet sind
            AktualisiereDateiKennungen();

            // Konfiguration aktualisieren und Stammdaten neu laden
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.SetAllgemein(string.Empty, out err))
            {
                // Exitcode setzen
                SetzeExitCode(false);
                // The exit code and cursor are set here; err comes from SetAllgemein.
                CursorZurueckSetzen(owner, currentCursor);

                return false;
            }

            // Reloads the whole configuration from what was just saved, so later reads see the new
            // values.
            if (!FunktionenCore.LeseKonfiguration(out err))
            {
                // Exitcode setzen
                SetzeExitCode(false);
                // Cleanup without deleting the temporary directory, which has already been removed
                // above.
                CursorZurueckSetzen(owner, currentCursor);

                return false;
            }

            string stammdatenHinweis;
            // Rewrites the encrypted registration with the version just saved. A failure here is
            // only logged; the update still counts as successful.
            if (!AktualisiereStammdatenVersion(out stammdatenHinweis))
                FunktionenCore.ProgrammLogger.Warn(stammdatenHinweis);

            // The cursor is restored before the success message box is shown.
            CursorZurueckSetzen(owner, currentCursor);

            // Logs the package path and the version that was applied.
            FunktionenCore.ProgrammLogger.Info(string.Format(StringHelper.FormatProvider,"Stammdatendatei \"{0}\" Version {1} erfolgreich verarbeitet", stammdatenDatei, stammdatenVersion));

            const string meldung = "Die Stammdatendatei wurde erfolgreich eingelesen. Die Stammdaten wurden aktualisiert!";
            // The success box is shown only in dialog or OLE mode; the text is logged in every
            // mode.
            if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                MsgBox.Show(owner, meldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Stammdatenupdate", meldung);
            // Logged at info level in every mode, after the optional message box.
            FunktionenCore.ProgrammLogger.Info(meldung);

            // Exitcode setzen
            SetzeExitCode(true);

            // Success: the exit code was set to 0 just before.
            return true;
        }

        /// <summary>
        /// Aktualisiert die Stammdatenversion bei der letzten Anfrage an dem Server
        /// </summary>
        /// <param name="err">Fehlermeldung, falls das aktualisieren nicht möglich ist.</param>
        /// <returns>true falls das Aktualisieren erfolgreich war oder nicht notwendig ist.</returns>
        private static bool AktualisiereStammdatenVersion(out string err)
        {
            RegisterRequest registrierung;
            bool kundenServerKonfigurationGeaendert, stammdatenUpdateEingespielt;
            DateTime? stammdatenUpdateZuletztEingespielt;
            // Builds a RegistrierungCore from the certificate list, the logger, the variant's
            // system directory and the license number, and reads the stored registration. A read
            // error is passed back as false with its err.
            if (!new RegistrierungCore(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe) { Logger = FunktionenCore.ProgrammLogger, SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer}.LeseRegistrierDaten(out registrierung, out kundenServerKonfigurationGeaendert, out stammdatenUpdateEingespielt, out stammdatenUpdateZuletztEingespielt, out err))
                return false;

            // Nothing needs to change if the registration says no update was applied, or if no
            // registration object was returned; both count as success.
            if (!stammdatenUpdateEingespielt || registrierung == null)
                return true;

            // Only the version field changes; all other registration fields are written back as
            // they were read.
            registrierung.StammdatenVersion = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion;
            // Registrierung.xml sits in the variant's system directory;
            // InitialisiereStammdatenUpdate sends the same file to the server.
            var registrierungDateiPfad = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "Registrierung.xml");

            // Serializes the RegisterRequest, encrypts it and writes it to the registration file;
            // true ends the method.
            if (new VerEntSchluesseln().Verschluesseln(typeof(RegisterRequest), registrierung, registrierungDateiPfad, out err))
                return true;

            // If encryption fails the registration file is deleted, and false is returned with the
            // error from the encryption call.
            Helper.LoescheDatei(registrierungDateiPfad);
            return false;
        }

        /// <summary>
        /// Undoes the wait cursor from VerarbeiteStammdatenDatei under the same dialog/OLE
        /// condition. The form gets the default cursor rather than its earlier one, while
        /// Cursor.Current gets back the value saved at the start.
        /// </summary>
        private void CursorZurueckSetzen(Form owner, Cursor currentCursor)
        {
            if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
            {
                if (owner != null)
                    owner.Cursor = Cursors.Default;

                Cursor.Current = currentCursor;
            }
        }

        /// <summary>
        /// When every file ID is enabled, rewrites Kennungen.txt in the system directory so that a
        /// "*;*;*" line comes before the first line that does not start with "Verfahrenskennung".
        /// Example: lines "Verfahrenskennung;A", "X;Y;Z", "Verfahrenskennung;B" become
        /// "Verfahrenskennung;A", "*;*;*", "X;Y;Z", "Verfahrenskennung;B". If any line already
        /// starts with "*;*;*", the file is left unchanged.
        /// </summary>
        private static void AktualisiereDateiKennungen()
        {
            // prüfen, ob alle Dateikennungen zugelassen sind
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.DateiKennungen.AlleDateiKennungenSindZugelassen)
                return;

            string kennungsDateiMitPfad;
            try
            {
                // Path.Combine and the system directory lookup are wrapped because either may
                // throw; a failure is only logged.
                kennungsDateiMitPfad = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "Kennungen.txt");
            }
            catch (Exception exception)
            {
                // Without a path there is nothing to rewrite, so the method returns without an
                // error.
                FunktionenCore.ProgrammLogger.Warn("Das Verzeichnis für die Konfigurationsdatei \"Kennungen.txt\" kann nicht ermittelt werden! {0}", exception.Message);
                return;
            }

            // Collects the new file contents in memory and writes them only after the whole file
            // has been read.
            var neueDateiKennungen = new List<string>();
            try
            {
                // The file is read in the shared standard encoding and written back in the same
                // encoding.
                using (var sr = new StreamReader(kennungsDateiMitPfad, StringHelper.StandardEncoding))
                {
                    var dateiInhalt = sr.ReadToEnd();

                    try
                    {
                        // Splitting on both CR and LF with RemoveEmptyEntries handles CRLF and LF
                        // endings but also drops blank lines, so they do not survive the rewrite.
                        var dateiZeilen = dateiInhalt.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);

                        // Makes sure the "*;*;*" line is inserted only once, before the first
                        // other line.
                        var trenneSonstigeDateiKennungen = false;

                        // sonstige Dateikennung übernehmen
                        foreach (var dateiZeile in dateiZeilen)
                        {
                            // "Verfahrenskennung" lines are kept in their original order and never
                            // trigger the insertion.
                            if (dateiZeile.StartsWith("Verfahrenskennung", StringComparison.OrdinalIgnoreCase))
                            {
                                neueDateiKennungen.Add(dateiZeile);

                                continue;
                            }

                            // A line starting with "*;*;*" means the insertion is already there;
                            // returning here, inside the using block, leaves the file untouched
                            // and nothing is written.
                            if (dateiZeile.StartsWith("*;*;*", StringComparison.OrdinalIgnoreCase))
                                return;

                            // The first other line triggers the insertion; with no other lines the
                            // file is rewritten without any "*;*;*" line.
                            if (!trenneSonstigeDateiKennungen)
                            {
                                neueDateiKennungen.Add("*;*;*");
                                trenneSonstigeDateiKennungen = true;
                            }

                            // The line itself always follows any inserted "*;*;*" line.
                            neueDateiKennungen.Add(dateiZeile);
                        }
                    }
                    catch (Exception exception)
                    {
                        // Errors while processing the text are only logged; any lines already
                        // collected are still written below.
                        FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Das Lesen der Konfigurationsdatei \"{0}\" ist fehlgeschlagen! {1}", kennungsDateiMitPfad, exception.Message));
                    }
                }
            }
            catch (Exception exception)
            {
                // A missing or unreadable file ends up here with an empty list, so the check below
                // skips the rewrite.
                FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Das Lesen der Konfigurationsdatei \"{0}\" ist fehlgeschlagen! {1}", kennungsDateiMitPfad, exception.Message));
            }

            // An empty list means there is nothing to write, which keeps an unreadable file from
            // being overwritten with nothing.
            if (neueDateiKennungen.Count == 0)
                return;

            // Opens the file with append set to false, so it is replaced completely. Only the
            // writing loop is wrapped in try; an exception while opening the writer reaches the
            // caller.
            using (var sw = new StreamWriter(kennungsDateiMitPfad, false, StringHelper.StandardEncoding))
            {
                try
                {
                    // One line per entry, each ended by WriteLine's newline.
                    foreach (var neueDateiKennung in neueDateiKennungen)
                        sw.WriteLine(neueDateiKennung);
                }
                catch (Exception exception)
                {
                    // A write error is logged, and the file may then hold only part of the new
                    // contents.
                    FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" kann nicht geschrieben werden! {1}", kennungsDateiMitPfad, exception.Message));
                }
            }
        }

        // ReSharper disable once CSharpWarnings::CS1572
        /// <summary>
        /// Evtl. Zertifikatsdateien verarbeiten
        /// </summary>
        /// <param name="zertifikatsDateien">Liste mit den Zertifikatsdateien aus der Stammdatendatei</param>
        /// <param name="aktivesZertifikat">aktives Zertifikat</param>
        /// <param name="annahmeStellenStammdatenDatei">Annahmestellenstammdatendatei</param>
        /// <param name="temporaeresVerzeichnis">Name des temporären Verzeichnisses; wird bei Fehler gelöscht</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>true wenn die Zertifikatsdatei erfolgreich eingelesen wurde</returns>
        public bool VerarbeiteZertifikatsDatei(List<string> zertifikatsDateien, Zertifikat aktivesZertifikat, string annahmeStellenStammdatenDatei, string temporaeresVerzeichnis, out string err)
        {
            // err starts empty so that the "no file matched" message below can tell whether a
            // called method has already set one.
            err = string.Empty;

            // No certificate files means nothing to import; this counts as success.
            if (zertifikatsDateien == null || zertifikatsDateien.Count == 0)
                return true;

            // ersten gültigen Signaturalgorithmus ermitteln
            var crypt = new Crypt.CryptHelper();
            Crypt.SignaturalgorithmusEnum signaturalgorithmusDerZertifikatsdatei;

            // One protocol object, tied to the active certificate's request ID, is used for every
            // crypto call in this method, including the calls for the other certificates in the
            // second loop.
            var cryptProtokollierung = new Crypt.CryptProtokollierung(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, aktivesZertifikat.ZertifizierungsAntrag.Id, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);

            // Stays at the invalid value if no file is checked.
            var signaturalgorithmus = Crypt.SignaturalgorithmusEnum.KeinGueltigerSignaturalgorithmus;
            // mögliche Pfade durchsuchen
            var dakotaFileFound = false;
            // Will hold the first certificate file whose algorithm matches the active certificate.
            var zertifikatsDatei = string.Empty;
            foreach (var datei in zertifikatsDateien)
            {
                // Reads the signature algorithm of the certificate file, choosing the prefix from
                // the program variant. An invalid result stops the method at once instead of
                // trying the next file.
                signaturalgorithmusDerZertifikatsdatei = crypt.GetSignaturalgorithmusDerZertifikatsdatei(datei, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren ? Crypt.VerfahrensPraefixEnum.DUArbeitgeberVerfahren : Crypt.VerfahrensPraefixEnum.DUELeistungsErbringerVerfahren, out err);
                if (signaturalgorithmusDerZertifikatsdatei == Crypt.SignaturalgorithmusEnum.KeinGueltigerSignaturalgorithmus)
                {
                    // temporäres Verzeichnis löschen
                    Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                    // Exitcode setzen
                    SetzeExitCode(false);
                    // Returns false with err as set by the algorithm lookup.
                    return false;
                }

                // The active certificate's own algorithm is worked out again on each pass with the
                // same inputs; an invalid result also stops the method.
                signaturalgorithmus = FunktionenCore.Crypt.ErmittleSignaturAlgorithmusDesZertifikats(aktivesZertifikat.ZertifikatsVerzeichnis, aktivesZertifikat.ZertifizierungsAntrag.Id, aktivesZertifikat.ZertifizierungsAntrag.Kennwort, cryptProtokollierung, out err);

                if (signaturalgorithmus == Crypt.SignaturalgorithmusEnum.KeinGueltigerSignaturalgorithmus)
                {
                    // temporäres Verzeichnis löschen
                    Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                    // Exitcode setzen
                    SetzeExitCode(false);

                    // Returns false with err as set by the algorithm lookup.
                    return false;
                }

                // On a mismatch the next certificate file is tried; the first file that matches is
                // the one imported.
                if (signaturalgorithmus != signaturalgorithmusDerZertifikatsdatei) 
                    continue;

                // The matching file is stored for the import and copy steps below.
                zertifikatsDatei = datei;
                dakotaFileFound = true;
                break;
            }

            // None of the files matched the active certificate's algorithm.
            if (!dakotaFileFound)
            {
                // Keeps an err set by the last lookup; otherwise builds a message in singular or
                // plural form. Example: with one file "a.key" the text reads "Die Zertifikatsdatei
                // "a.key" ist nicht zulässig, da der Signaturalgorithmus …".
                if (string.IsNullOrEmpty(err))
                    err = string.Format(StringHelper.FormatProvider, "Die {0} nicht zulässig, da {1} Signaturalgorithmus nicht zum Signaturalgorithmus des aktiven Zertifikats passt!", zertifikatsDateien.Count == 1 ? string.Format(StringHelper.FormatProvider, "Zertifikatsdatei \"{0}\" ist", zertifikatsDateien[0]) : "Zertifikatdateien sind", zertifikatsDateien.Count == 1 ? "der" : "deren");

                // temporäres Verzeichnis löschen
                Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                // Exitcode setzen
                SetzeExitCode(false);

                // Returns false after the temporary directory has been deleted and the exit code
                // set.
                return false;
            }

            // The collection points data is optional here; it stays null when no data file was
            // given.
            Annahmestellen annahmestellen = null;
            // The data file is read before any certificate store is changed, so a bad file stops
            // the method before an import starts.
            if (!string.IsNullOrEmpty(annahmeStellenStammdatenDatei))
            {
                // Annahmestellenstammdatendatei einlesen
                if (!LeseAnnahmeStellenStammdatenDateiEin(annahmeStellenStammdatenDatei, out annahmestellen, out err))
                {
                    // temporäres Verzeichnis löschen
                    Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                    // Exitcode setzen
                    SetzeExitCode(false);

                    // Returns false with err from LeseAnnahmeStellenStammdatenDateiEin.
                    return false;
                }
            }

            // Kopie des Zertifikatesspeichers erstellen
            string dateinameDerSicherungsKopie;
            // Copies CertStor/Smile.cst to a .bak file so that a failed import can be undone.
            if (!ErstelleSicherungsKopieDesZertifikatsSpeichers(aktivesZertifikat, out dateinameDerSicherungsKopie, out err))
            {
                // temporäres Verzeichnis löschen
                Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                // Exitcode setzen
                SetzeExitCode(false);

                // No backup means no import: the method stops before touching the store.
                return false;
            }

            // Imports the chosen file into the active certificate's store; on failure the .bak
            // copy is put back over the store file.
            if (!LeseZertifikatsDateiEin(aktivesZertifikat, zertifikatsDatei, out err))
            {
                StelleSicherungsKopieDesZertifikatsSpeichersWiederHer(aktivesZertifikat, dateinameDerSicherungsKopie);

                // temporäres Verzeichnis löschen
                Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                // Exitcode setzen
                SetzeExitCode(false);

                // Returns false with err from LeseZertifikatsDateiEin.
                return false;
            }

            // Zertifikatsspeicher aus CertMgt einlesen
            List<Crypt.ZertifikatsDetails> zertifikatsSpeicher;
            // Reads the store after the import; its entries supply the validity dates used by
            // AktualisereAnnahmeStellen below. A read failure also restores the backup.
            if (!LeseZertifikatsSpeicher(aktivesZertifikat, out zertifikatsSpeicher, out err))
            {
                StelleSicherungsKopieDesZertifikatsSpeichersWiederHer(aktivesZertifikat, dateinameDerSicherungsKopie);

                // temporäres Verzeichnis löschen
                Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                // Exitcode setzen
                SetzeExitCode(false);

                // Returns false with err from LeseZertifikatsSpeicher.
                return false;
            }

            // Sicherungskopie löschen
            if (!Helper.LoescheDatei(dateinameDerSicherungsKopie, out err))
                FunktionenCore.ProgrammLogger.Warn(err);

            // Datei mit den Annahmestellen in das Zertifikatsverzeichnis kopieren
            try
            {
                // Puts a copy of the chosen certificate file into the certificate directory under
                // its own file name, unless the source already is that file.
                var annahmestellenZertifikatsDatei = Path.GetFileName(zertifikatsDatei);
                if (!string.IsNullOrEmpty(annahmestellenZertifikatsDatei))
                {
                    var annahmestellenZertifikat = Path.Combine(aktivesZertifikat.ZertifikatsVerzeichnis, annahmestellenZertifikatsDatei);
                    // This out value is also reused as the warning text when the write protection
                    // cannot be removed.
                    string ermittelterDateiPfad;
                    // If both paths point to the same file, the copy is skipped so that the file
                    // is not copied onto itself.
                    if (!Helper.DateiPfadeIdentisch(zertifikatsDatei, annahmestellenZertifikat, out ermittelterDateiPfad))
                    {
                        // Removes write protection so the overwrite below can succeed; a failure
                        // is only logged, and any error then comes from File.Copy.
                        if (!Helper.LoescheSchreibschutz(annahmestellenZertifikat, out ermittelterDateiPfad))
                            FunktionenCore.ProgrammLogger.Warn(ermittelterDateiPfad);

                        // Overwrites an existing copy in the certificate directory.
                        File.Copy(zertifikatsDatei, annahmestellenZertifikat, true);
                    }
                }
            }
            catch (Exception annahmeStellenCopyException)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Datei mit den Annahmestellen \"{0}\" kann nicht in das Zertifikatsverzeichnis \"{1}\" kopiert werden! {2}", zertifikatsDatei, aktivesZertifikat.ZertifikatsVerzeichnis, annahmeStellenCopyException.Message);
                // This return does not delete the temporary directory or set the exit code;
                // VerarbeiteStammdatenDatei does both when it gets false.
                return false;
            }

            // Runs only if a data file was read above; it needs both annahmestellen and the store
            // read after the import.
            if (!string.IsNullOrEmpty(annahmeStellenStammdatenDatei))
            {
                // Datei mit den Annahmestellenstammdaten in die Anwendung einlesen
                if (!AktualisereAnnahmeStellen(annahmestellen, zertifikatsSpeicher, out err))
                {
                    // temporäres Verzeichnis löschen
                    Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                    // Exitcode setzen
                    SetzeExitCode(false);

                    // Returns false with err from AktualisereAnnahmeStellen.
                    return false;
                }
            }

            // Annahmestellenstammdaten der anderen Zertifikate aktualisieren
            if (!FunktionenCore.KonfigurationGesamt.Annahmestellen.GetAnnahmestellen(string.Empty, out err))
            {
                // temporäres Verzeichnis löschen
                Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                // Exitcode setzen
                SetzeExitCode(false);

                // Returns false with err from GetAnnahmestellen, after the configured collection
                // points could not be read back.
                return false;
            }

            // die anderen Zertifikate auf Zertifikatsdateien überprüfen
            foreach (var eingelesenerZertifikatsDatei in zertifikatsDateien)
            {
                // The second pass goes through every certificate file again and, for each, through
                // every certificate that is not deleted, has the status NichtAktiv and is not the
                // active one. One certificate can therefore take in more than one file. The err
                // from this lookup is overwritten by later calls.
                signaturalgorithmusDerZertifikatsdatei = crypt.GetSignaturalgorithmusDerZertifikatsdatei(eingelesenerZertifikatsDatei, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren ? Crypt.VerfahrensPraefixEnum.DUArbeitgeberVerfahren : Crypt.VerfahrensPraefixEnum.DUELeistungsErbringerVerfahren, out err);

                // gib es noch weitere Zertifikate, die nicht aktiv sind bzw. den Status NichtAktiv haben
                var mitZertifikatsStatusNichtAktiv = from zertifikat in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe
                                                     where !zertifikat.IstGeloescht
                                                     where zertifikat.ZertifizierungsAntrag.ZertifikatsStatus == Crypt.ZertifikatsStatusEnum.NichtAktiv
                                                     where !zertifikat.IstAktivesZertifikat
                                                     select zertifikat;
                // The query is run again for each certificate file, so it always reflects the
                // current certificate list.
                foreach (var zert in mitZertifikatsStatusNichtAktiv)
                {
                    // Only certificates with the same encryption procedure as the active one are
                    // updated; the others are logged at debug level and skipped.
                    if (zert.ZertifizierungsAntrag.VerschluesselungsVerfahren != aktivesZertifikat.ZertifizierungsAntrag.VerschluesselungsVerfahren)
                    {
                        FunktionenCore.ProgrammLogger.Debug(string.Format(StringHelper.FormatProvider, "Die Datei mit den Annahmestellen \"{0}\" wird für das Zertifikat \"{1}\" nicht eingelesen, da das Verschlüsselungsverfahren nicht dem des aktiven Zertifikats entspricht", eingelesenerZertifikatsDatei, zert.ZertifikatsNummer));
                        continue;
                    }

                    // An invalid file algorithm skips the current certificate; the continue inside
                    // the switch continues the loop over certificates, not the switch.
                    switch (signaturalgorithmusDerZertifikatsdatei)
                    {
                        case Crypt.SignaturalgorithmusEnum.KeinGueltigerSignaturalgorithmus:
                        case Crypt.SignaturalgorithmusEnum.Nicht_RSA_und_Nicht_DSA_kein_gueltiger_Algorithmus:

                            // evtl. nächstes Zertifikat prüfen
                            continue;
                    }

                    // ersten gültigen Signaturalgorithmus ermitteln
                    signaturalgorithmus = FunktionenCore.Crypt.ErmittleSignaturAlgorithmusDesZertifikats(zert.ZertifikatsVerzeichnis, zert.ZertifizierungsAntrag.Id, zert.ZertifizierungsAntrag.Kennwort, cryptProtokollierung, out err);

                    // A certificate whose own algorithm cannot be determined is skipped without an
                    // error.
                    switch (signaturalgorithmus)
                    {
                        case Crypt.SignaturalgorithmusEnum.KeinGueltigerSignaturalgorithmus:
                        case Crypt.SignaturalgorithmusEnum.Nicht_RSA_und_Nicht_DSA_kein_gueltiger_Algorithmus:

                            // evtl. nächstes Zertifikat prüfen
                            continue;
                    }

                    // The file is imported only into certificates that use the same algorithm.
                    if (signaturalgorithmus != signaturalgorithmusDerZertifikatsdatei)
                        continue;

                    // zusätzliche Prüfung der Zertifikatsdatei
                    string meldung;
                    // A further check of the file against this certificate; false skips this
                    // certificate with an info log. ZertifikatsDateiZulaessig returns true for
                    // several error results, so only the cases it rejects are skipped.
                    if (!ZertifikatsDateiZulaessig(eingelesenerZertifikatsDatei, zert, out signaturalgorithmus, out meldung))
                    {
                        FunktionenCore.ProgrammLogger.Info(string.Format(StringHelper.FormatProvider, "Die Datei mit den Annahmestellen \"{0}\" wird für das Zertifikat \"{1}\" nicht eingelesen", eingelesenerZertifikatsDatei, zert.ZertifikatsNummer));
                        continue;
                    }

                    // Kopie des Zertifikatesspeichers erstellen
                    if (!ErstelleSicherungsKopieDesZertifikatsSpeichers(zert, out dateinameDerSicherungsKopie, out err))
                    {
                        // temporäres Verzeichnis löschen
                        Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                        // Exitcode setzen
                        SetzeExitCode(false);

                        // A failed backup for a non-active certificate aborts the whole update,
                        // even though the active certificate has already been updated.
                        return false;
                    }

                    // Same import as for the active certificate; on failure this certificate's
                    // backup is restored and the method stops.
                    if (!LeseZertifikatsDateiEin(zert, eingelesenerZertifikatsDatei, out err))
                    {
                        StelleSicherungsKopieDesZertifikatsSpeichersWiederHer(zert, dateinameDerSicherungsKopie);

                        // temporäres Verzeichnis löschen
                        Helper.DeleteDirectory(temporaeresVerzeichnis, true);
                        // Exitcode setzen
                        SetzeExitCode(false);

                        // Returns false with err from LeseZertifikatsDateiEin.
                        return false;
                    }

                    // Sicherungskopie löschen
                    if (!Helper.LoescheDatei(dateinameDerSicherungsKopie, out meldung))
                        FunktionenCore.ProgrammLogger.Warn(meldung);

                    // Datei mit den Annahmestellen in das Zertifikatsverzeichnis kopieren
                    try
                    {
                        // A file name that cannot be found moves on to the next certificate;
                        // continue works inside the try block.
                        var annahmestellenZertifikatsDatei = Path.GetFileName(eingelesenerZertifikatsDatei);
                        if (string.IsNullOrEmpty(annahmestellenZertifikatsDatei))
                            continue;

                        // The file is copied into this certificate's own directory.
                        var annahmestellenZertifikat = Path.Combine(zert.ZertifikatsVerzeichnis, annahmestellenZertifikatsDatei);
                        string ermittelterDateiPfad;
                        // Skips the copy when source and target are the same file; the out value
                        // is reused for the warning text.
                        if (!Helper.DateiPfadeIdentisch(eingelesenerZertifikatsDatei, annahmestellenZertifikat, out ermittelterDateiPfad))
                        {
                            if (!Helper.LoescheSchreibschutz(annahmestellenZertifikat, out ermittelterDateiPfad))
                                FunktionenCore.ProgrammLogger.Warn(ermittelterDateiPfad);

                            // Overwrites any existing copy after trying to remove write
                            // protection.
                            File.Copy(eingelesenerZertifikatsDatei, annahmestellenZertifikat, true);
                        }
                    }
                    catch (Exception annahmeStellenCopyException)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Die Datei mit den Annahmestellen \"{0}\" kann nicht in das Zertifikatsverzeichnis \"{1}\" kopiert werden! {2}", eingelesenerZertifikatsDatei, zert.ZertifikatsVerzeichnis, annahmeStellenCopyException.Message);
                        // As with the active certificate, cleanup is left to the caller.
                        return false;
                    }
                }
            }

            // Reached when the active certificate was updated, whether or not any inactive
            // certificate took a file.
            return true;
        }

        /// <summary>
        /// Setzt den ExitCode nach dem Stammdatenupdate
        /// </summary>
        /// <param name="ergebnis">true wenn das Stammdatenupdate erfolgreich ausgeführt wurde</param>
        private static void SetzeExitCode(bool ergebnis)
        {
            // For false, the exit code becomes 6 only when the program function is one of the four
            // listed; for any other function it keeps its previous value. For true it is always
            // set to 0.
            if (!ergebnis)
            {
                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.AnzeigeDialog) // Anzeige Dialog-Assistent
                    Environment.ExitCode = 6;

                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.OEAnmeldung) // Anmeldung
                    Environment.ExitCode = 6;

                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.ActAutomUpdt) // Automatische Abwicklung
                    Environment.ExitCode = 6;

                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.RegistrierungCreateRequest) // Registrieren
                    Environment.ExitCode = 6;

                // Returns so that the success value 0 below is never set after a failure.
                return;
            }

            // Success clears any exit code set earlier in the process.
            Environment.ExitCode = 0;
        }

        /// <summary>
        /// Liest die Datei mit den zertifizierten Annahmestellen ein.
        /// </summary>
        /// <param name="annahmeStellenStammdatenDatei">Dateinamen und Pfad zu den zertifizierten Annahmestellen</param>
        /// <param name="annahmestellen">eingelesene zertifizierte Annahmestellen</param>
        /// <param name="err">Fehlermeldung falls keine zertifizierten Annahmestellen zurückgegeben werden. </param>
        /// <returns>true falls die zertifizierten Annahmestellenen erfolgreich eingelesen wurden.</returns>
        private static bool LeseAnnahmeStellenStammdatenDateiEin(string annahmeStellenStammdatenDatei, out Annahmestellen annahmestellen, out string err)
        {
            // Parses the semicolon-separated collection points file into new Annahmestelle
            // objects, one per non-blank line; an empty result is an error.
            err = string.Empty;

            // The list starts empty so that Add works and the count check below is meaningful.
            annahmestellen = new Annahmestellen(FunktionenCore.Konfiguration) {AnnahmestellenListe = new List<Annahmestelle>()};

            // Opening the reader is outside the try blocks, so a missing or locked file throws to
            // the caller instead of returning false.
            using (var sr = new StreamReader(annahmeStellenStammdatenDatei, StringHelper.StandardEncoding))
            {
                try
                {
                    var inhalt = sr.ReadToEnd();

                    try
                    {
                        // Splitting on CR and LF with RemoveEmptyEntries skips blank lines, so
                        // they create no records.
                        var zeilenInhalt = inhalt.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);

                        foreach (var zeile in zeilenInhalt)
                        {
                            // StringSplitOptions.None keeps empty fields, so each column keeps its
                            // position even when a value is missing.
                            var inhaltsFelder = zeile.Split(new[] { ';' },StringSplitOptions.None);

                            // Every record read from this file gets the SignRefres encryption
                            // procedure.
                            var stelle = new Annahmestelle {VerschluesselungsVerfahren = Crypt.VerschluesselungsverfahrenEnum.SignRefres};
                            
                            // At most the first 11 fields are used; extra fields are ignored and
                            // missing ones leave their properties at their defaults.
                            for (var i = 0; i < Math.Min(inhaltsFelder.Length, 11); i++)
                            {
                                // The column layout depends on the variant: for
                                // Arbeitgeberverfahren column 1 is KassenArt and every later field
                                // moves one place to the right. Example: "1;K;Inst;…" gives
                                // KassenArt "K" and Institution "Inst", while in the other variant
                                // "1;Inst;…" gives Institution "Inst" directly.
                                switch (i)
                                {
                                    case 0:
                                        // Column 0 is the ID in both layouts;
                                        // AktualisereAnnahmeStellen later matches it against the
                                        // store entries.
                                        stelle.Id = inhaltsFelder[i];
                                        break;
                                    case 1:
                                        // This variant check is repeated in every column case; it
                                        // decides which of the two layouts applies.
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren)
                                            stelle.KassenArt = inhaltsFelder[i];
                                        else
                                            stelle.Institution = inhaltsFelder[i];
                                        break;
                                    case 2:
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren)
                                            stelle.Institution = inhaltsFelder[i];
                                        else
                                            stelle.AnsprechPartner = inhaltsFelder[i];
                                        break;
                                    case 3:
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren)
                                            stelle.AnsprechPartner = inhaltsFelder[i];
                                        else
                                            stelle.Strasse = inhaltsFelder[i];
                                        break;
                                    case 4:
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren)
                                            stelle.Strasse = inhaltsFelder[i];
                                        else
                                            stelle.Postleitzahl = inhaltsFelder[i];
                                        break;
                                    case 5:
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren)
                                            stelle.Postleitzahl = inhaltsFelder[i];
                                        else
                                            stelle.Ort = inhaltsFelder[i];
                                        break;
                                    case 6:
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren)
                                            stelle.Ort = inhaltsFelder[i];
                                        else
                                            stelle.IdPhysikalischerEmpfaenger = inhaltsFelder[i];
                                        break;
                                    case 7:
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren)
                                            stelle.IdPhysikalischerEmpfaenger = inhaltsFelder[i];
                                        else
                                            stelle.EmailAdresse.Adresse = inhaltsFelder[i];
                                        break;
                                    case 8:
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren)
                                            stelle.EmailAdresse.Adresse = inhaltsFelder[i];
                                        else
                                            stelle.Telefon.Nummer = inhaltsFelder[i];
                                        break;
                                    case 9:
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren)
                                            stelle.Telefon.Nummer = inhaltsFelder[i];
                                        else
                                            stelle.Telefax.Nummer = inhaltsFelder[i];
                                        break;
                                    // Column 10 is used only by Arbeitgeberverfahren, where it
                                    // holds the fax number; the other layout has no eleventh
                                    // column.
                                    case 10:
                                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren)
                                            stelle.Telefax.Nummer = inhaltsFelder[i];
                                        break;
                                }
                            }

                            // Each line is added even if it had only one field, so a line without
                            // separators still counts as a record.
                            annahmestellen.AnnahmestellenListe.Add(stelle);
                        }
                    }
                    catch (Exception exception)
                    {
                        // Parsing errors return false; records already read stay in the list but
                        // the caller does not use them.
                        err = string.Format(StringHelper.FormatProvider, "Die Stammdatendatei \"{0}\" kann nicht gelesen werden! {1}", annahmeStellenStammdatenDatei, exception.Message);
                        return false;
                    }
                }
                catch (Exception exception)
                {
                    // Errors while reading the whole file are reported with the same message.
                    err = string.Format(StringHelper.FormatProvider, "Die Stammdatendatei \"{0}\" kann nicht gelesen werden! {1}", annahmeStellenStammdatenDatei, exception.Message);
                    return false;
                }
            }

            // A file with only blank lines yields an empty list and is treated as an error.
            if (annahmestellen.AnnahmestellenListe.Count < 1)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Stammdatendatei \"{0}\" ist leer!", annahmeStellenStammdatenDatei);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Liest den aktuellen ZertifikatsSpeicher in den CertMgt ein.
        /// </summary>
        /// <param name="zertifikat">Das Zertifikat für das der ZertifikatsSpeicher eingelesen werden soll.</param>
        /// <param name="zertifikatsSpeicher">zurückgegebener ZertifikatsSpeicher</param>
        /// <param name="err">falls aufgetreten Fehlermeldung.</param>
        /// <returns>true wenn der Zertifikatsspeicher erfolgreich eingelesen wurde.</returns>
        private static bool LeseZertifikatsSpeicher(Zertifikat zertifikat, out List<Crypt.ZertifikatsDetails> zertifikatsSpeicher, out string err)
        {
            // Success depends only on whether err is empty, not on how many entries the returned
            // list has.
            var cryptProtokollierung = new Crypt.CryptProtokollierung(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, zertifikat.ZertifizierungsAntrag.Id, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);
            // The store is read from the certificate directory using the prefix for the current
            // variant.
            zertifikatsSpeicher = FunktionenCore.Crypt.LeseZertifikatsspeicher(zertifikat.ZertifikatsVerzeichnis, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren ? Crypt.VerfahrensPraefixEnum.DUArbeitgeberVerfahren : Crypt.VerfahrensPraefixEnum.DUELeistungsErbringerVerfahren, cryptProtokollierung, out err);

            return string.IsNullOrEmpty(err);
        }

        /// <summary>
        /// Liest die angegebene ZertifikatsDatei in den ZertifikatsSpeicher ein
        /// </summary>
        /// <param name="zertifikat">Das Zertifikat für das der ZertifikatsSpeicher eingelesen werden soll.</param>
        /// <param name="zertifikatsDatei">dem Zertifikat zugeordnete Zertifikatsdatei</param>
        /// <param name="err">Fehlermeldung falls aufgetreten.</param>
        /// <returns>true wenn die Zertifikatsdatei erfolgreich eingelesen wurde</returns>
        private static bool LeseZertifikatsDateiEin(Zertifikat zertifikat, string zertifikatsDatei, out string err)
        {
            // Imports the file into the certificate's store and maps the result: only "processed
            // correctly" returns true. The three technical errors keep err as returned and are
            // logged; the damaged-file and password-mismatch cases are logged and then given a
            // user message. Any other result value throws ArgumentOutOfRangeException.
            var cryptProtokollierung = new Crypt.CryptProtokollierung(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, zertifikat.ZertifizierungsAntrag.Id, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);
            switch (FunktionenCore.Crypt.AktualisiereUndInitialisiereZertifikatsSpeicher(zertifikat.ZertifikatsVerzeichnis, zertifikat.ZertifizierungsAntrag.Id, zertifikat.ZertifizierungsAntrag.Kennwort, zertifikatsDatei, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren ? Crypt.VerfahrensPraefixEnum.DUArbeitgeberVerfahren : Crypt.VerfahrensPraefixEnum.DUELeistungsErbringerVerfahren, cryptProtokollierung, out err))
            {
                case Crypt.AktualisiereZertifikatsspeicherErgebnis.ZertifikatsspeicherWurdeRichtigVerarbeitet:
                    return true;

                case Crypt.AktualisiereZertifikatsspeicherErgebnis.EigenesZertifikatCOnfigDateiCRLZertifikateListeFehlt:
                case Crypt.AktualisiereZertifikatsspeicherErgebnis.InitialisiereZertifikatsspeicherLaufzeitFehler:
                case Crypt.AktualisiereZertifikatsspeicherErgebnis.InitialisiereZertifikatsspeicherIOFehler:
                    // err keeps the text from the crypto layer, and the method falls through to
                    // return false.
                    FunktionenCore.ProgrammLogger.Warn(err);
                    break;

                case Crypt.AktualisiereZertifikatsspeicherErgebnis.DieZertifikatsdateiIstBeschaedigt:
                    // The original error is logged before err is replaced by a message that names
                    // the file and the variant's procedure.
                    FunktionenCore.ProgrammLogger.Warn(err);
                    err = string.Format(StringHelper.FormatProvider,
                        "Die Datei mit den Annahmestellen \"{0}\" ist beschädigt und kann nicht eingelesen werden! Die Datei mit den Annahmestellen finden Sie auch auf den Internetseiten des SOLRATIA Trust Centers unter http://trustcenter.example im Bereich \"Öffentliche Schlüsselverzeichnisse -> {1}\"", zertifikatsDatei, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren ? "Arbeitgeberverfahren" : "Leistungserbringerverfahren");
                    break;

                case Crypt.AktualisiereZertifikatsspeicherErgebnis.DasZertifikatPassWortPassendNichtZuZertifikatsdatei:
                    // The original error is logged before err is replaced by a message that names
                    // the file and the certificate directory.
                    FunktionenCore.ProgrammLogger.Warn(err);
                    err = string.Format(StringHelper.FormatProvider,
                        "Die Datei mit den Annahmestellen \"{0}\" kann nicht eingelesen werden, da der Signaturalgorithmus nicht zu dem Zertifikat im Verzeichnis \"{1}\"passt!", zertifikatsDatei, zertifikat.ZertifikatsVerzeichnis);
                    break;

                default:
                    // Any result value not listed above throws instead of returning a status.
                    throw new ArgumentOutOfRangeException();
            }

            // Reached by every handled error case.
            return false;
        }

        /// <summary>
        /// Erstellt eine Sicherungskopie des ZertifikatsSpeicher
        /// </summary>
        /// <param name="zertifikat">Das Zertifikat für das die ZertifikatsspeicherKopie erstellt werden soll.</param>
        /// <param name="dateinameDerSicherungsKopie">falls kein Fehler aufgetreten ist der Dateiname der Sicherungskopie.</param>
        /// <param name="err">falls Fehler aufgetreten sind. </param>
        /// <returns>true falls die Sicherungskopie erstellt werden konnte.</returns>
        private static bool ErstelleSicherungsKopieDesZertifikatsSpeichers(Zertifikat zertifikat, out string dateinameDerSicherungsKopie, out string err)
        {
            // Both out values start empty so that a failure leaves no stale backup name.
            err = string.Empty;
            dateinameDerSicherungsKopie = string.Empty;

            string dateiname;

            try
            {
                // The store file is <ZertifikatsVerzeichnis>/CertStor/Smile.cst; combining the
                // path can throw if the directory string is not a valid path.
                dateiname = Path.Combine(zertifikat.ZertifikatsVerzeichnis, "CertStor");
                dateiname = Path.Combine(dateiname, "Smile.cst");
            }
            catch (Exception exception)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Sicherungskopie des Zertifikatsspeichers \"{0}\" kann nicht erstellt werden! {1}", zertifikat.VerzeichnisName, exception.Message);
                return false;
            }

            // The backup sits next to the store file, e.g. "…/CertStor/Smile.cst.bak";
            // StelleSicherungsKopieDesZertifikatsSpeichersWiederHer finds the original by removing
            // ".bak".
            dateinameDerSicherungsKopie = dateiname + ".bak";

            try
            {
                // An older .bak file is overwritten; a missing store file makes File.Copy throw,
                // and false is returned.
                File.Copy(dateiname, dateinameDerSicherungsKopie, true);
            }
            catch (Exception exception)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Sicherungskopie des Zertifikatsspeichers \"{0}\" kann nicht erstellt werden! {1}", zertifikat.VerzeichnisName, exception.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stellt die Sicherungskopie des Zertifikatsspeichers wieder her.
        /// </summary>
        /// <param name="zertifikat">Zertifikat zu dem die Sicherungskopie wieder hergestellt werden soll.</param>
        /// <param name="dateinameDerSicherungsKopie">Dateiname der Sicherungskopie</param>
        private static void StelleSicherungsKopieDesZertifikatsSpeichersWiederHer(Zertifikat zertifikat, string dateinameDerSicherungsKopie)
        {
            // Removes the text ".bak" wherever it appears in the path; for
            // "Z/CertStor/Smile.cst.bak" this gives "Z/CertStor/Smile.cst".
            var dateiname = dateinameDerSicherungsKopie.Replace(".bak", string.Empty);

            try
            {
                // Copies the backup over the store file and only then deletes the backup, so a
                // failed copy leaves the backup in place.
                File.Copy(dateinameDerSicherungsKopie, dateiname, true);
                File.Delete(dateinameDerSicherungsKopie);
            }
            catch (Exception exception)
            {
                // A failed restore is only logged; callers go on to report their own original
                // error.
                FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Die Sicherungskopie des Zertifikatsspeichers \"{0}\" kann nicht wiederhergestellt werden! {1}", zertifikat.VerzeichnisName, exception.Message));
                return;
            }

            // A successful restore is logged at debug level.
            FunktionenCore.ProgrammLogger.Debug(string.Format(StringHelper.FormatProvider, "Die Sicherungskopie des Zertifikatsspeichers \"{0}\" wurde wiederhergestellt!", zertifikat.VerzeichnisName));
        }

        /// <summary>
        /// Aktualisiert die in den in das Anwendung eingelesenen mit zertifizierten Annahmestellendaten um die die Gültigkeit des Zertifikats.
        /// </summary>
        /// <param name="annahmestellen">Annahmestellen in das Programm eingelesen.</param>
        /// <param name="zertifikatsSpeicher">das Zertifikat der Datei mit den zertifizierten Annahmestellen</param>
        /// <param name="err">falls aufgetreten Fehlermeldung</param>
        /// <returns>true wenn die in das Programm eingelesen Annahmestellen erfolgreich gespeichert wurden.</returns>
        private static bool AktualisereAnnahmeStellen(Annahmestellen annahmestellen, IEnumerable<Crypt.ZertifikatsDetails> zertifikatsSpeicher, out string err)
        {
            // For each store entry, every collection point whose ID matches case-insensitively
            // gets that entry's validity dates. If the store holds several entries with the same
            // ID, the one processed last wins.
            foreach (var zertifikatsSpeicherDetails in zertifikatsSpeicher)
            {
                foreach (var stelle in annahmestellen.AnnahmestellenListe)
                {
                    if (string.Compare(stelle.Id, zertifikatsSpeicherDetails.Id, StringComparison.OrdinalIgnoreCase) != 0)
                        continue;

                    stelle.ZertifikatGueltigVon = zertifikatsSpeicherDetails.GueltigVon;
                    stelle.ZertifikatGueltigBis = zertifikatsSpeicherDetails.GueltigBis;
                }
            }

            // Saves the whole updated list; the method's result and err come from
            // SetAnnahmestellen alone.
            return annahmestellen.SetAnnahmestellen(string.Empty, out err);
        }

        /// <summary>
        /// prüft ob die ausgelesene Zertifikatsdatei zulässig ist.
        /// </summary>
        /// <param name="zertifikatsDatei">Zertifikatsdatei mit den Informationen von den zertifizierten Annahmestellen</param>
        /// <param name="zertifikat">aktives Zertifikat</param>
        /// <param name="signaturAlgorithmus">Signaturalgorithmus der Zertifikatsdatei wird überprüft</param>
        /// <param name="err">falls aufgetreten Fehlermeldung</param>
        /// <returns>true falls die Zertifikatsdatei zulässig ist.</returns>
        private static bool ZertifikatsDateiZulaessig(string zertifikatsDatei, Zertifikat zertifikat, out Crypt.SignaturalgorithmusEnum signaturAlgorithmus, out string err)
        {
            // First finds the certificate's own algorithm; a non-empty err here is the only case
            // besides a missing CRL list that returns false.
            var cryptProtokollierung = new Crypt.CryptProtokollierung(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, zertifikat.ZertifizierungsAntrag.Id, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);
            signaturAlgorithmus = FunktionenCore.Crypt.ErmittleSignaturAlgorithmusDesZertifikats(zertifikat.ZertifikatsVerzeichnis, zertifikat.ZertifizierungsAntrag.Id, zertifikat.ZertifizierungsAntrag.Kennwort, cryptProtokollierung, out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // Checks the file against that algorithm. Only a missing own-certificate or CRL list
            // returns false; runtime, I/O, damaged-file and password-mismatch results return true
            // with err set, and the caller at the second loop checks only the bool.
            switch (FunktionenCore.Crypt.ZertifikatsdateiZulaessig(zertifikatsDatei, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren ? Crypt.VerfahrensPraefixEnum.DUArbeitgeberVerfahren : Crypt.VerfahrensPraefixEnum.DUELeistungsErbringerVerfahren, signaturAlgorithmus, out err))
            {
                case Crypt.AktualisiereZertifikatsspeicherErgebnis.ZertifikatsspeicherWurdeRichtigVerarbeitet:
                    return true;

                case Crypt.AktualisiereZertifikatsspeicherErgebnis.EigenesZertifikatCOnfigDateiCRLZertifikateListeFehlt:
                    FunktionenCore.ProgrammLogger.Warn(err);
                    err = string.Format(StringHelper.FormatProvider,
                        "Die Datei mit den Annahmestellen \"{0}\" kann nicht eingelesen werden! {1} ", zertifikatsDatei, err);
                    // The message wraps the original error text after naming the file.
                    return false;

                case Crypt.AktualisiereZertifikatsspeicherErgebnis.InitialisiereZertifikatsspeicherLaufzeitFehler:
                case Crypt.AktualisiereZertifikatsspeicherErgebnis.InitialisiereZertifikatsspeicherIOFehler:
                    FunktionenCore.ProgrammLogger.Warn(err);
                    err = string.Format(StringHelper.FormatProvider,
                        "Die Datei mit den Annahmestellen \"{0}\" kann nicht eingelesen werden! {1} ", zertifikatsDatei, err);
                    // Returns true even though an error message has been built; the caller only
                    // looks at the bool.
                    return true;

                case Crypt.AktualisiereZertifikatsspeicherErgebnis.DieZertifikatsdateiIstBeschaedigt:
                    FunktionenCore.ProgrammLogger.Warn(err);
                    err = string.Format(StringHelper.FormatProvider,
                        "Die Datei mit den Annahmestellen \"{0}\" ist beschädigt und kann nicht eingelesen werden! Die Datei mit den Annahmestellen finden Sie auch auf den Internetseiten des SOLRATIA Trust Centers unter http://trustcenter.example im Bereich \"Öffentliche Schlüsselverzeichnisse -> {1}\"", zertifikatsDatei, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren ? "Arbeitgeberverfahren" : "Leistungserbringerverfahren");
                    // Returns true even though the file was reported as damaged; the caller only
                    // looks at the bool.
                    return true;

                case Crypt.AktualisiereZertifikatsspeicherErgebnis.DasZertifikatPassWortPassendNichtZuZertifikatsdatei:
                    FunktionenCore.ProgrammLogger.Warn(err);
                    err = string.Format(StringHelper.FormatProvider,
                        "Die Datei mit den Annahmestellen \"{0}\" kann nicht eingelesen werden, da der Signaturalgorithmus nicht zum Zertifikat \"{1}\" passt!", zertifikatsDatei, zertifikat.VerzeichnisName);
                    // Returns true even though the algorithm does not fit; the caller only looks
                    // at the bool.
                    return true;

                default:
                    // Any result value not listed above throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        // ReSharper disable once CSharpWarnings::CS1572
        /// <summary>
        /// Läd eine mögliche Zertifikatsdatei herunter.
        /// </summary>
        /// <param name="zertifikatsDateien">Dateiname der Zertifikatsdatei(en)</param>
        public static void LadeZertifikatsDateiHerunter(ref List<string> zertifikatsDateien)
        {
            // Vorbereitungen
            string dateiname, verzeichnis, err;
            // Runs the same preparation and download as the automatic update but only takes the
            // certificate file list from the package; any failure returns quietly and leaves the
            // list unchanged.
            if (InitialisiereStammdatenUpdate(out dateiname, out verzeichnis, out err) != 0)
                return;

            // Download der Datei
            if (LadeStammdatendateiHerunter(dateiname, verzeichnis, out err) != 0)
                return;

            // These outputs are required by the validation call but are not used further here.
            string temporaeresVerzeichnis;
            string verzeichnisProgramm;
            string versionsDatei;
            string[] extractedFiles;
            List<string> zertifikatsDateienNeu;
            // Validates and unpacks the downloaded package; on failure only the download directory
            // is deleted.
            if (!new StammdatenUpdateCore().StammdatenUpdateiDateiZulaessig(FunktionenCore.ProgrammArgumente.DakotaVariante, FunktionenCore.Konfiguration, dateiname, out temporaeresVerzeichnis, out extractedFiles, out zertifikatsDateienNeu, out verzeichnisProgramm, out versionsDatei, out err))
            {
                // temporäres Verzeichnis löschen
                Helper.DeleteDirectory(verzeichnis, true);
                return;
            }

            // An existing list is cleared and refilled in place, so other holders of the same
            // reference see the new entries; a null list is replaced through ref.
            if (zertifikatsDateien != null)
                zertifikatsDateien.Clear();
            else
                zertifikatsDateien = new List<string>();

            // The new entries are the certificate file paths returned by the validation step.
            zertifikatsDateien.AddRange(zertifikatsDateienNeu);
        }

        /// <summary>
        /// Nimmt ein automatischen Stammdatenupdate vor.
        /// </summary>
        /// <param name="err">falls aufgetreten Fehlermeldung</param>
        /// <returns>0 falls das Stammdatenupdate erfolgreich war.</returns>
        public int AutomatischesStammdatenUpdate(out string err)
        {
            // Without online master data updates the method returns 16 at once, without contacting
            // the server.
            if (!FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich)
            {
                err = "Mit dieser Programmversion ist kein Update über den Stammdatenserver möglich!";
                return 16;
            }

            FunktionenCore.ProgrammLogger.Info("Automatisches Stammdatenupdate");

            string stammdatenDatei, verzeichnis;
            // Refreshes the registration, queries the server and prepares the temporary target
            // path; a non-zero result is returned as is.
            var exitCode = InitialisiereStammdatenUpdate(out stammdatenDatei, out verzeichnis, out err);
            if (exitCode != 0)
            {
                // A message box is shown only in dialog or OLE mode; otherwise the error is only
                // returned.
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                    MsgBox.Show(err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Das Stammdatenupdate ist nicht möglich", err);

                return exitCode;
            }

            // Uses the server answer stored by InitialisiereStammdatenUpdate; if no update is
            // available the method returns 0 without downloading.
            if (FunktionenCore.StammdatenServerResponse.StammdatenUpdatePruefung == StammdatenUpdatePruefungsErgebnisEnum.StammdatenUpdateNichtVorhanden)
            {
                FunktionenCore.ProgrammLogger.Info("Die Stammdaten sind auf dem neuesten Stand!");
                return 0;
            }

            // On a download failure LadeStammdatendateiHerunter has already deleted the temporary
            // directory and returns 16.
            exitCode = LadeStammdatendateiHerunter(stammdatenDatei, verzeichnis, out err);
            if (exitCode != 0)
            {
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                    MsgBox.Show(err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Das Stammdatenupdate ist nicht möglich", err);

                return exitCode;
            }

            FunktionenCore.ProgrammLogger.Info("verarbeite Stammdatendatei");
            // A new instance is used, so the processing does not share this instance's state.
            var stammdatenUpdate = new StammdatenUpdate();
            // owner is null, so no form cursor is changed and message boxes have no owner.
            var ergebnis = stammdatenUpdate.VerarbeiteStammdatenDatei(null, stammdatenDatei, out err);
            if (!ergebnis)
            {
                // The processing error is prefixed with a general line and a blank line before it
                // is shown and logged.
                err = string.Format(StringHelper.FormatProvider, "Die Stammdatendatei kann nicht verarbeitet werden!{0}{0}{1}", Environment.NewLine, err);
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                    MsgBox.Show(err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Stammdatenupdate", err);

                FunktionenCore.ProgrammLogger.Warn(err);
            }

            // temporäres Verzeichnis löschen
            Helper.DeleteDirectory(verzeichnis, true);

            // Processing errors return 16 only when the program function is the automatic one; in
            // any other function the method returns 0 even after a failure. Example: a failed run
            // started from the dialog assistant returns 0, while the exit code set by
            // SetzeExitCode stays at 6.
            if (!ergebnis && FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.ActAutomUpdt)
                return 16;

            return 0;
        }

        /// <summary>
        /// Vorbereitungen für die Stammdatenserveranbindung und dem Stammdatenupdate treffen.
        /// </summary>
        /// <param name="stammdatenDatei">Dateiname der Stammdatendatei</param>
        /// <param name="verzeichnis">temporäres Verzeichnis in dem die Stammdatendatei gespeichert wird</param>
        /// <param name="err">falls aufgetreten Fehlermeldung</param>
        /// <returns>falls <c>&gt; 0</c>  dann der Exitcode falls die Initialisierung nicht erfolgreich war</returns>
        private static int InitialisiereStammdatenUpdate(out string stammdatenDatei, out string verzeichnis, out string err)
        {
            // Both out values start empty so that early returns leave no stale path.
            stammdatenDatei = string.Empty;
            verzeichnis = string.Empty;

            // The same registration file that AktualisiereStammdatenVersion writes is sent to the
            // server, so its version must be current first.
            var registrierungsDateiMitPfad = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "Registrierung.xml");

            // Stammdatenversion aktualisieren
            if (!AktualisiereStammdatenVersion(out err))
            {
                FunktionenCore.ProgrammLogger.Warn(err);
                // Every failure in this method returns 16 after a warning in the log.
                return 16;
            }

            StammdatenServerResponse myStammdatenServerResponse = null;
            // ServerAnbindungIstNotwendig is set to true for this request.
            var stammdatenServerAnbindung = new StammdatenServerAnbindung {ServerAnbindungIstNotwendig = true};
            bool neustartErforderlich;
            // The server is contacted only if online updates are possible; otherwise the request
            // is skipped and no response is stored.
            if (FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich && !stammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, registrierungsDateiMitPfad, out myStammdatenServerResponse, out neustartErforderlich, out err))
            {
                FunktionenCore.ProgrammLogger.Warn(err);
                return 16;
            }

            // A missing response leaves the previous FunktionenCore.StammdatenServerResponse in
            // place instead of clearing it.
            if (myStammdatenServerResponse != null)
                FunktionenCore.StammdatenServerResponse = myStammdatenServerResponse;

            // A new temporary directory receives the downloaded file; callers delete it when they
            // are done.
            verzeichnis = Helper.GetTempDirectory();

            try
            {
                // The file is named "Stammdaten.DUA" for Arbeitgeberverfahren and "Stammdaten.DUE"
                // for the other variant.
                stammdatenDatei = Path.Combine(verzeichnis, string.Format(StringHelper.FormatProvider, "Stammdaten.{0}", FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeberverfahren ? "DUA" : "DUE"));
            }
            catch (Exception exception)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Stammdatendatei kann nicht ermittelt werden! {0}", exception.Message);
                FunktionenCore.ProgrammLogger.Warn(err);
                // Returns 16 after logging that the file name could not be built.
                return 16;
            }

            // 0 means ready for the download.
            return 0;
        }

        /// <summary>
        /// Lädt die Stammdatendatei herunter
        /// </summary>
        /// <param name="stammdatenDatei">Dateiname der herunter zu ladenden Stammdatendatei</param>
        /// <param name="verzeichnis">temporäres Verzeichnis in dem die Stammdatendatei abgelegt werden sollen. wird bei Fehler gelöscht.</param>
        /// <param name="err">falls Fehler aufgetreten ist Fehlermeldung.</param>
        /// <returns><c>&gt; 0</c>  falls der Download der Stammdatendatei nicht erfolgreich war</returns>
        private static int LadeStammdatendateiHerunter(string stammdatenDatei, string verzeichnis, out string err)
        {
            // Downloads into the given path; any result other than ErgebnisEinwandfrei deletes the
            // temporary directory and returns 16.
            FunktionenCore.ProgrammLogger.Info("lade Stammdatei herunter");
            var stammdatenServerAnbindung = new StammdatenServerAnbindung();
            // The variant is passed so that the server delivers the matching package.
            if (stammdatenServerAnbindung.LadeStammdateiHerunter(FunktionenCore.KundenServer, FunktionenCore.ProgrammArgumente.DakotaVariante, stammdatenDatei, out err) != AnfrageErgebnisEnum.ErgebnisEinwandfrei)
            {
                FunktionenCore.ProgrammLogger.Warn(err);

                // temporäres Verzeichnis löschen
                Helper.DeleteDirectory(verzeichnis, true);
                return 16;
            }

            // 0 means the file was downloaded.
            return 0;
        }

        /// <summary>
        /// prüft ob der Hinweis auf ein Stammdatenupdate angezeigt werden muss.
        /// </summary>
        /// <returns>true falls der Hinweis auf die Stammdatenversion angezeigt werden muss </returns>
        public bool MussHinweisAufStammdatenUpdateAngezeigtWerden()
        {
            // Only the Dakota program type gets the reminder; other program types never do.
            if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramTypEnum.Dakota)
                return false;

            // A deactivated reminder always suppresses it.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert)
                return false;

            // With no earlier reminder date the age is set to the interval itself, so the
            // comparison below is true unless the interval is below one day.
            var alterStammdatenUpdate = TimeSpan.FromDays(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateAlleTage);

            // With a stored date the age is the time since the last reminder, which
            // VerarbeiteStammdatenDatei resets after each successful update.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateZuletztAm != null)
                alterStammdatenUpdate = DateTime.Now - FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateZuletztAm.Value;

            // An age under one full day always returns false. Example: 10 hours gives TotalDays
            // 0.42, which truncates to 0.
            if ((int)alterStammdatenUpdate.TotalDays == 0)
                return false;

            // Example: with an interval of 30 days, a reminder 45.5 days ago gives true and one 12
            // days ago gives false.
            return alterStammdatenUpdate.TotalDays >= FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateAlleTage;
        }
    }
}
