/*
 * Creates and restores archive backups of a configuration directory. BackupErstellen validates the
 * settings, checks that the source holds at least one expected file, stages the source, the
 * additional files and the description file in a temporary directory, archives that directory to
 * BackupDatei and then cleans up. Restore unpacks an archive into a fresh temporary directory,
 * copies it into RestoreZielVerzeichnis minus certain found files, and may place extra files into
 * the system directory before the temporary directory is deleted. Both flows share the tempPath
 * field and report failures through Fehlermeldung. ErmittleStatusDesVerzeichnisses ranks a
 * directory by the highest ConfigurationStatus whose expected file is present, using the file list
 * from ListeDerBenoetigtenBackupDateien and the wildcard-aware FileExistsConsideringPattern.
 */
using System.Diagnostics.CodeAnalysis;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Zip;
using SOLRATIA.dakota.Extensions;

using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.Backup;

/// <summary>
/// Verwaltung der Sicherungen von DaKonWin
/// </summary>
    public class Backup
    {
    #region Properties

        /// <summary>
        /// Beschreibungsdatei, die in die Sicherung übernommen wird
        /// </summary>
        public string BackupBeschreibungsDatei { get; set; } = string.Empty;
    
        /// <summary>
        /// Sicherungsdatei
        /// </summary>
        public string BackupDatei { get; set; } = string.Empty;
    
        /// <summary>
        /// Verzeichnis dessen Inhalt gesichert wird
        /// </summary>
        public string BackupQuellVerzeichnis { get; set; } = string.Empty;

        /// <summary>
        /// Holds the message of the last failing step of a backup or restore. Nothing clears it
        /// when a run starts, and ArchiviereDateien and EntpackeBackupDateiInTemporaeresVerzeichnis
        /// copy the archiver's message even on success, so it should be read only after a method
        /// returned false.
        /// </summary>
        public string Fehlermeldung { get; private set; } = string.Empty;

        /// <summary>
        /// Identifikation der Zertifikats, zu dem die Sicherung gehört
        /// </summary>
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// Zielverzeichnis für das Restore
        /// </summary>
        public string RestoreZielVerzeichnis { get; set; } = string.Empty;

    #endregion Properties

        #region Method(s)

        /// <summary>
        /// Daten sichern
        /// </summary>
        /// <returns>True wenn das Backup ok ist, sonst false</returns>
        public bool BackupErstellen()
        {
            // A new temporary path is fetched for every run.
            // KopiereDateienInTemporaeresVerzeichnis deletes and recreates it before use, and
            // cleanup removes it afterwards.
            tempPath = Helper.GetTempDirectory();

            var success = false;
            // This flag stays false while the prerequisite checks run. An early return there
            // therefore leaves any file already at BackupDatei untouched, because only a run that
            // got past the checks may delete the archive in cleanup.
            var voraussetzungenErfuellt = false;

            try
            {
                //INIT
                if (VoraussetzungenFuerBackupErfuellt() == false)
                {
                    return success;
                }
                voraussetzungenErfuellt = true;
                //Wenn keines der aufgeführten Dateien vorhanden ist, dann wurde die DaKonWin Konfiguration noch nicht begonnen
                if (ZuSicherndeDateienVorhanden(BackupQuellVerzeichnis) == false)
                {
                    // Reached only when none of the listed entries exists, including the "*.*"
                    // entry that matches any top-level file. A directory with at least one file at
                    // its top level therefore always passes this check.
                    Fehlermeldung = $"Das Verzeichnis \"{BackupQuellVerzeichnis}\" enthält nicht alle benötigten Sicherungsdateien!";

                    return success;
                }

                if (KopiereDateienInTemporaeresVerzeichnis() == false)
                {
                    return success;
                }

                if (ArchiviereDateien() == false)
                {
                    return success;
                }

                // The archive is only reported as good after staging and archiving both succeeded.
                // The finally block reads this flag to decide whether the archive survives.
                success = true;

                return success;
            }
            finally
            {
                // On any failure after the prerequisite checks the partly written archive is
                // deleted; on success it is kept. The description file is deleted in both cases, so
                // the caller's copy of it is consumed by every call.
                CleanUpBackup(voraussetzungenErfuellt && !success);
            }
        }

        /// <summary>
        /// Konfigurationsstatus eines Verzeichnisses ermitteln
        /// </summary>
        /// <param name="id">Identifikation der Zertifikats, zu dem die Sicherung gehört</param>
        /// <param name="verzeichnis">Das zu prüfende Verzeichnis</param>
        /// <param name="err">Meldung wenn ggf. etwas nicht stimmt</param>
        /// <returns>Ermittelter Status</returns>
        public ConfigurationStatus ErmittleStatusDesVerzeichnisses(string id, string verzeichnis, out string err)
        {
            // err is cleared first, so callers can tell a real "no files" result from a failed
            // argument check. Both cases return KeinDateiVorhanden.
            err = string.Empty;

            if (id.IsEmpty())
            {
                err = "Die Id wurde nicht angegeben!";

                return ConfigurationStatus.KeinDateiVorhanden;
            }

            if (Directory.Exists(verzeichnis) == false)
            {
                err = $"Das Verzeichnis \"{verzeichnis}\" existiert nicht!";

                return ConfigurationStatus.KeinDateiVorhanden;
            }

            // An id shorter than eight characters yields an empty list. The loop then never runs,
            // so the result is KeinDateiVorhanden with err left empty.
            var listenDerBenoetigtenBackupDateien = ListeDerBenoetigtenBackupDateien(id);

            var aktuellerStatus = ConfigurationStatus.KeinDateiVorhanden;

            foreach (var backupDatei in listenDerBenoetigtenBackupDateien)
            {
                if (FileExistsConsideringPattern(verzeichnis, backupDatei.Name) == false)
                {
                    continue;
                }

                // The enum is ranked by its declaration order, so the highest step found wins
                // regardless of list order. Example: with Dakota20.mdb (Unkonfiguriert, 1) and
                // UserKeys\{id}.p12 (ZertifikatBeantragt, 2) present but no .p7c file, the result
                // is ZertifikatBeantragt.
                if ((int)backupDatei.KonfigurationsSchritt > (int)aktuellerStatus)
                {
                    aktuellerStatus = backupDatei.KonfigurationsSchritt;
                }
            }

            return aktuellerStatus;
        }

        /// <summary>
        /// Sind alle Voraussetzungen für ein Backup vorhanden
        /// </summary>
        /// <returns>True wennn alle Voraussetzungen erfüllt sind, sonst false</returns>
        private bool VoraussetzungenFuerBackupErfuellt()
        {
            // Each check stops at the first missing or invalid setting and leaves its own message,
            // so only one problem is reported per call.
            if (BackupDatei.IsEmpty())
            {
                Fehlermeldung = @"Die Backupdatei wurde nicht angegeben!";

                return false;
            }

            if (SolratiaFunctions.SolratiaFunctions.IsPathValid(this.BackupDatei) == false)
            {
                Fehlermeldung = $@"Die Backupdatei ""{BackupDatei}"" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!";

                return false;
            }

            if (BackupQuellVerzeichnis.IsEmpty())
            {
                Fehlermeldung = @"Das Quellverzeichnis für das Backup wurde nicht angegeben!";

                return false;
            }

            if (Directory.Exists(BackupQuellVerzeichnis) == false)
            {
                Fehlermeldung = $@"Das Quellverzeichnis ""{BackupQuellVerzeichnis}"" existiert nicht oder der Zugriff auf ein enthaltenes Verzeichnis ist nicht möglich!";

                return false;
            }

            if (BackupBeschreibungsDatei.IsEmpty())
            {
                Fehlermeldung = @"Die Beschreibungsdatei für das Backup wurde nicht angegeben!";

                return false;
            }

            if (File.Exists(BackupBeschreibungsDatei) == false)
            {
                Fehlermeldung = $@"Die Beschreibungsdatei ""{BackupBeschreibungsDatei}"" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";

                return false;
            }

            // Any existing archive at the target path is deleted here, only after the other
            // checks have passed.
            if (Helper.LoescheDatei(BackupDatei, out var err) == false)
            {
                Fehlermeldung = err;

                return false;
            }
            return true;
        }

        /// <summary>
        /// Liste der zu sichernden Dateien
        /// </summary>
        /// <param name="id">Identifikation der Zertifikats, zu dem die Sicherung gehört</param>
        /// <returns>Liste der zu sichernden Dateien</returns>
        private IEnumerable<BackupDatei> ListeDerBenoetigtenBackupDateien(string id)
        {
            var listeDerBenoetigtenBackupDateien = new List<BackupDatei>();

            // This guard also protects the id[..8] slices below, which would throw for shorter
            // ids. Callers treat the empty list as "nothing present".
            if (id.IsEmpty() || id.Length < 8)
            {
                return listeDerBenoetigtenBackupDateien;
            }

            // The "*.*" entry matches any file directly in the checked directory, so any top-level
            // file counts as at least Unkonfiguriert.
            var backupDatei = new BackupDatei("*.*", ConfigurationStatus.Unkonfiguriert);

            listeDerBenoetigtenBackupDateien.Add(backupDatei);
            backupDatei = new BackupDatei("Dakota20.mdb", ConfigurationStatus.Unkonfiguriert);

            listeDerBenoetigtenBackupDateien.Add(backupDatei);
            backupDatei = new BackupDatei("Protokoll.xml", ConfigurationStatus.Unkonfiguriert);
            
            listeDerBenoetigtenBackupDateien.Add(backupDatei);
            backupDatei = new BackupDatei("mf.dat", ConfigurationStatus.Unkonfiguriert);
            
            listeDerBenoetigtenBackupDateien.Add(backupDatei);
            // Only the first eight characters of the id name the request file, while the key and
            // reply files use the full id. For example, id "ABCDEFGH1234" gives
            // CertReqs\ABCDEFGH.p10 but UserKeys\ABCDEFGH1234.p12.
            backupDatei = new BackupDatei($@"CertReqs\{id[..8]}.p10", ConfigurationStatus.ZertifikatBeantragt);

            listeDerBenoetigtenBackupDateien.Add(backupDatei);
            backupDatei = new BackupDatei(@"CertStor\Smile.cst", ConfigurationStatus.ZertifikatBeantragt);

            listeDerBenoetigtenBackupDateien.Add(backupDatei);
            backupDatei = new BackupDatei($@"UserKeys\{id}.akr", ConfigurationStatus.ZertifikatBeantragt);

            listeDerBenoetigtenBackupDateien.Add(backupDatei);
            backupDatei = new BackupDatei($@"UserKeys\{id}.p12", ConfigurationStatus.ZertifikatBeantragt);

            listeDerBenoetigtenBackupDateien.Add(backupDatei);
            backupDatei = new BackupDatei($@"CertRpls\{id}.p7c", ConfigurationStatus.ZertifizierungsAntwortEingelesen);

            listeDerBenoetigtenBackupDateien.Add(backupDatei);

            var nameCertReqsPath = CryptServices.CryptService.GetNameCertReqsPath();
            var nameCertRplsPath = CryptServices.CryptService.GetNameCertRplsPath();

            // These two entries come from paths supplied by the crypt service. If those paths are
            // rooted, FileExistsConsideringPattern checks them directly instead of under the given
            // directory.
            backupDatei = new BackupDatei(Path.Combine(nameCertReqsPath, $@"{id[..8]}.p10"), ConfigurationStatus.ZertifikatBeantragt);

            listeDerBenoetigtenBackupDateien.Add(backupDatei);
            backupDatei = new BackupDatei(Path.Combine(nameCertRplsPath, $@"{id}.p7c"), ConfigurationStatus.ZertifizierungsAntwortEingelesen);
            
            listeDerBenoetigtenBackupDateien.Add(backupDatei);

            return listeDerBenoetigtenBackupDateien;
        }

        /// <summary>
        /// Wenn keines der in <see cref="BackupDatei"/> aufgeführten Dateien vorhanden ist, dann wurde die DaKonWin Konfiguration noch nicht begonnen
        /// </summary>
        /// <returns>True: wenn das Verzeichnis vorhanden ist und mindestens eines der Dateien gesichert werden kann, sonst false</returns>
        private bool ZuSicherndeDateienVorhanden(string verzeichnis)
        {
            // This uses the Id property, not a parameter, so Id must be set before
            // BackupErstellen. An empty or short Id makes the list empty and the backup fails
            // here.
            var listenDerBenoetigtenBackupDateien = ListeDerBenoetigtenBackupDateien(Id);

            var aktuellerStatus = ConfigurationStatus.KeinDateiVorhanden;

            foreach (var backupDatei in listenDerBenoetigtenBackupDateien)
            {
                if (FileExistsConsideringPattern(verzeichnis, backupDatei.Name) == false)
                {
                    continue;
                }

                // The highest status is tracked, but only the comparison with KeinDateiVorhanden
                // decides the result. This check is equivalent to "at least one entry exists".
                if ((int)aktuellerStatus >= (int)backupDatei.KonfigurationsSchritt)
                {
                    continue;
                }

                aktuellerStatus = backupDatei.KonfigurationsSchritt;
            }

            if (aktuellerStatus == ConfigurationStatus.KeinDateiVorhanden)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Zu sichernden Dateien in temporäres Verzeichnis
        /// </summary>
        /// <returns>true wenn das Kopieren erfolgreich war, sonst false</returns>
        private bool KopiereDateienInTemporaeresVerzeichnis()
        {
            // The temporary directory is cleared before it is recreated, so leftovers from an
            // earlier run at the same path cannot end up in the archive.
            if (Helper.DeleteDirectory(tempPath, true, out var err) == false)
            {
                Fehlermeldung = err;

                return false;
            }
            if (Helper.CreateDirectory(tempPath, ref err) == false)
            {
                Fehlermeldung = err;

                return false;
            }

            List<string>? sicherung = null;
            // The Archiv subdirectory of the source is passed as a directory to leave out only
            // when ArchivSichern is false. Otherwise null is passed and everything is copied.
            if (ArchivSichern == false)
            {
                sicherung = new List<string>
                {
                    Path.Combine(BackupQuellVerzeichnis, "Archiv")
                };
            }

            // The source tree goes into a Zert subfolder, while the additional files and the
            // description file go into the root of the temporary directory. The archive therefore
            // keeps these two groups apart.
            if (Helper.CopyDirectory(BackupQuellVerzeichnis, Path.Combine(tempPath, "Zert"), true, sicherung, NichtZuSicherndeDateien, out err) == false)
            {
                Fehlermeldung = err;

                return false;
            }

            // Missing additional files are skipped silently. Existing ones are flattened to their
            // file name, so File.Copy without overwrite fails when two entries share a name, and
            // the backup aborts.
            foreach (var path in AdditionalFiles)
            {
                if (File.Exists(path) == false)
                {
                    continue;
                }

                try
                {
                    File.Copy(path, Path.Combine(tempPath, Path.GetFileName(path)));
                }
                catch (Exception e)
                {
                    Fehlermeldung = $@"Die Datei ""{path}"" kann nicht nach ""{tempPath}"" kopiert werden! {e.Message}";

                    return false;
                }
            }

            // The description file is copied into the staging root so that it is packed into the
            // archive. Cleanup later deletes the caller's original.
            var fileName = Path.GetFileName(BackupBeschreibungsDatei);
            if (fileName != null)
            {
                var backupBeschreibungsDatei = Path.Combine(tempPath, fileName);
                try
                {
                    File.Copy(BackupBeschreibungsDatei, backupBeschreibungsDatei);
                }
                catch (Exception e)
                {
                    Fehlermeldung = $@"Die Datei ""{BackupBeschreibungsDatei}"" kann nicht nach ""{backupBeschreibungsDatei}"" kopiert werden! {e.Message}";

                    return false;
                }
            }
            else
            {
                Fehlermeldung = $@"Der Dateiname der Datei ""{BackupBeschreibungsDatei}"" ist null!";

                return false;
            }

            return true;
        }

        /// <summary>
        /// Dateien im temporären Verzeichnis archivieren
        /// </summary>
        /// <returns>True wenn die Archivierung funktioniert, sonst false</returns>
        private bool ArchiviereDateien()
        {
            // Whatever handlers are attached to this class's ProgressChanged when archiving starts
            // are forwarded to the archiver. Handlers must therefore be attached before
            // BackupErstellen runs.
            Zip.ProgressChanged += ProgressChanged;

            try
            {
                var res = Zip.ArchivErstellen(BackupDatei, tempPath);

                Fehlermeldung = Zip.Fehlermeldung;

                return res;
            }
            finally
            {
                // The same delegate is detached in finally, so the archiver keeps no reference to
                // these handlers after the call, even if archiving throws.
                Zip.ProgressChanged -= ProgressChanged;
            }
        }

        /// <summary>
        /// Nachbereitung des Backups
        /// </summary>
        private void CleanUpBackup(bool deleteBackupDatei)
        {
            // The temporary directory goes first. The archive itself is deleted only when the
            // caller passed true, which happens only after a failure past the prerequisite checks.
            LoescheTemporaeresVerzeichnis();

            Helper.FileDelete(BackupBeschreibungsDatei);

            // A blank BackupDatei means there is no archive path to delete, so the method stops
            // here.
            if (!deleteBackupDatei || string.IsNullOrWhiteSpace(BackupDatei)) return;

            try
            {
                File.Delete(BackupDatei);
            }
            catch
            {
                // Eventuelle Schreibschutzprobleme ignorieren
            }
        }

        /// <summary>
        /// Dateipattern-aware Existenzprüfung.
        /// </summary>
        private bool FileExistsConsideringPattern(string baseDirectory, string relativeOrAbsolutePath)
        {
            // Rooted paths without wildcards are checked as they are, and relative ones are joined
            // to baseDirectory. Only names with '*' or '?' are searched with a directory listing.
            if (relativeOrAbsolutePath.IsEmpty())
            {
                return false;
            }

            // Wenn absolute Datei ohne Platzhalter → direkt prüfen
            if (Path.IsPathRooted(relativeOrAbsolutePath)
                && !relativeOrAbsolutePath.Any(c => c is '*' or '?'))
            {
                return File.Exists(relativeOrAbsolutePath);
            }

            // Relativer Pfad ohne Platzhalter → pro Datei kombinieren
            if (!relativeOrAbsolutePath.Any(c => c is '*' or '?'))
            {
                var combined = Path.Combine(baseDirectory, relativeOrAbsolutePath);
                return File.Exists(combined);
            }

            // Pattern: wir zerlegen in Verzeichnispart + Dateipattern
            string dirPart;
            string filePattern;

            // Splits a pattern into folder and file mask. For "*.*" the folder part is empty, so
            // baseDirectory is searched. For a pattern such as "Sub\*.x" the folder becomes
            // baseDirectory\Sub and the mask "*.x".
            var dirName = Path.GetDirectoryName(relativeOrAbsolutePath);
            if (string.IsNullOrWhiteSpace(dirName))
            {
                dirPart = baseDirectory;
                filePattern = relativeOrAbsolutePath; // z. B. "*.exe"
            }
            else
            {
                dirPart = Path.IsPathRooted(dirName)
                    ? dirName
                    : Path.Combine(baseDirectory, dirName);

                // GetFileName only returns null for null input, so the "*" fallback leaves the
                // mask well defined.
                filePattern = Path.GetFileName(relativeOrAbsolutePath) ?? "*";
            }

            try
            {
                if (!Directory.Exists(dirPart))
                {
                    return false;
                }

                // Only the top level of the folder is searched, and the first match is enough. Any
                // exception during the listing counts as "not present" instead of stopping the
                // backup check.
                return Directory.EnumerateFiles(dirPart, filePattern, SearchOption.TopDirectoryOnly)
                                .Any();
            }
            catch
            {
                // Im Fehlerfall lieber „nicht vorhanden“ annehmen
                return false;
            }
        }

        /// <summary>
        /// Temporäres Verzeichnis löschen
        /// </summary>
        private void LoescheTemporaeresVerzeichnis()
        {
            // The method does nothing when no temporary path is set or it is already gone, so
            // calling it again is harmless.
            if (tempPath.IsEmpty()
                || Directory.Exists(tempPath) == false)
            {
                return;
            }

            Helper.DeleteDirectory(tempPath, true, out var _);
            // The path is reset so that a later cleanup does not touch a directory that a new run
            // may reuse.
            tempPath = string.Empty;
        }

        /// <summary>
        /// Restore der im Backup gesicherten Dateien
        /// </summary>
        /// <returns>True wenn der Restore vollständig war, sonst false</returns>
        public bool Restore()
        {
            // As in BackupErstellen, each restore gets its own temporary path.
            // EntpackeBackupDateiInTemporaeresVerzeichnis clears and recreates it before
            // unpacking.
            tempPath = Helper.GetTempDirectory();

            try
            {
                //INIT
                if (!VoraussetzungenFuerRestoreErfuellt())
                {
                    // Each failing step also logs its Fehlermeldung as a warning, so the message
                    // is both returned through the property and written to the log.
                    Logger.LogWarning(@"Restorefehler: {Fehlermeldung}", Fehlermeldung);

                    return false;
                }

                //DAKOTA BACKUP datei nach temp entpacken
                if (!EntpackeBackupDateiInTemporaeresVerzeichnis())
                {
                    Logger.LogWarning(@"Restorefehler: {Fehlermeldung}", Fehlermeldung);

                    return false;
                }

                //Anschließend die \CertReqs, \CertRpls, \CertStor, \Userkeys und *.ini Dateien in das DaKonWin/Dakonunt20/DaKonUnt20Anwendung Verzeichnis kopieren
                if (!KopiereDateienAusTemporaeremVerzeichnisInRestoreVerzeichnis())
                {
                    Logger.LogWarning(@"Restorefehler: {Fehlermeldung}", Fehlermeldung);

                    return false;
                }

                // This must run before the finally block, because it reads the unpacked files from
                // the temporary directory. Its own copy errors are only logged, so Restore still
                // returns true.
                ProcessAdditionalAnnahmestellen();

                Logger.LogDebug(@"Backupdatei ""{BackupDatei}"" unter ""{RestoreZielVerzeichnis}"" wiederhergestellt", BackupDatei, RestoreZielVerzeichnis);

                return true;
            }
            finally
            {
                CleanUpRestore();
            }
        }

        /// <summary>
        /// Runs only when IsDavVersion is set. It copies Zusatz.agv, Zusatz.key and
        /// AnnahmestZusatz.ini from the unpacked root into the system directory, never overwriting
        /// files already there.
        /// </summary>
        private void ProcessAdditionalAnnahmestellen()
        {
            if (IsDavVersion) //Die Zusatzdateien bei einem DaVinci beachten 
            {
                CopyAdditional("Zusatz.agv");
                CopyAdditional("Zusatz.key");
                // The ini file is copied only if the archive holds it, the system directory lacks
                // it, and at least one of the two additional files was unpacked. This is checked
                // in the temporary directory, not by whether the copies above succeeded.
                if (File.Exists(Path.Combine(tempPath, "AnnahmestZusatz.ini")) &&
                    !File.Exists(Path.Combine(GetSystemVerzeichnis.Path, "AnnahmestZusatz.ini")))
                {
                    if (File.Exists(Path.Combine(tempPath, "Zusatz.agv")) ||
                        File.Exists(Path.Combine(tempPath, "Zusatz.key")))
                    {
                        try
                        {
                            File.Copy(Path.Combine(tempPath, "AnnahmestZusatz.ini"),
                                Path.Combine(GetSystemVerzeichnis.Path, "AnnahmestZusatz.ini"));
                        }
                        catch (Exception e)
                        {
                            Logger.LogError(@"Die Datei ""{Datei}"" kann nicht nach ""{SystemVerzeichnis}"" kopiert werden! {Exception}", Path.Combine(tempPath, "AnnahmestZusatz.ini"), GetSystemVerzeichnis.Path, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A file is copied only when it was unpacked, the system directory does not have it yet,
        /// and AnnahmestZusatz.ini is in the archive too. Without that ini file neither additional
        /// file is placed.
        /// </summary>
        private void CopyAdditional(string file)
        {
            if (File.Exists(Path.Combine(tempPath,file)) &&
                !File.Exists(Path.Combine(GetSystemVerzeichnis.Path,file)) &&
                File.Exists(Path.Combine(tempPath, "AnnahmestZusatz.ini")))
            {
                try
                {
                    File.Copy(Path.Combine(tempPath, file),Path.Combine(GetSystemVerzeichnis.Path, file));
                }
                catch (Exception e)
                {
                    Logger.LogError(@"Die Datei ""{Datei}"" kann nicht nach ""{SystemVerzeichnis}"" kopiert werden! {Exception}", Path.Combine(tempPath, file), GetSystemVerzeichnis.Path, e);
                }
            }
        }

        /// <summary>
        /// Voraussetzungen erfüllt?
        /// </summary>
        /// <returns>True wenn alles okay ist, sonst false</returns>
        private bool VoraussetzungenFuerRestoreErfuellt()
        {
            // The target directory only needs a valid path and does not have to exist yet.
            if (BackupDatei.IsEmpty())
            {
                Fehlermeldung = @"Die Sicherungsdatei wurde nicht angegeben!";

                return false;
            }

            if (File.Exists(BackupDatei) == false)
            {
                Fehlermeldung = $@"Die Sicherungsdatei ""{BackupDatei}"" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";

                return false;
            }

            if (RestoreZielVerzeichnis.IsEmpty())
            {
                Fehlermeldung = @"Das Zielverzeichnis für das Restore wurde nicht angegeben!";

                return false;
            }

            if (SolratiaFunctions.SolratiaFunctions.IsPathValid(RestoreZielVerzeichnis) == false)
            {
                Fehlermeldung = $@"Das Zielverzeichnis ""{RestoreZielVerzeichnis}"" für das Restore enthält keinen gültigen Pfadnamen oder der Zugriff auf das Verzeichnis ist nicht möglich!";

                return false;
            }

            return true;
        }

        /// <summary>
        /// DAKOTA BACKUP datei nach temp entpacken
        /// </summary>
        /// <returns>True wenn die Datei entpackt werden konnte, sonst false</returns>
        private bool EntpackeBackupDateiInTemporaeresVerzeichnis()
        {
            if (Helper.DeleteDirectory(tempPath, true, out var err) == false)
            {
                Fehlermeldung = err;

                return false;
            }
            if (Helper.CreateDirectory(tempPath, ref err) == false)
            {
                Fehlermeldung = err;

                return false;
            }

            var notFile = new List<string>();
            // With RestorMitArchiv false, the name "Archiv" is passed to the unpacker as an entry
            // to leave out. By default nothing is excluded.
            if (RestorMitArchiv == false)
            {
                notFile.Add("Archiv");
            }

            var res = Zip.ArchivEntpacken(BackupDatei, tempPath,notFile);

            Fehlermeldung = Zip.Fehlermeldung;

            return res;
        }

        /// <summary>
        /// Anschließend die <c>\CertReqs, \CertRpls, \CertStor, \Userkeys</c> und <c>*.ini</c> Dateien in das <c>DaKonWin/Dakonunt20/DaKonUnt20Anwendung</c> Verzeichnis kopieren
        /// </summary>
        /// <returns>True wenn das Kopieren erfolgreich war, sonst false</returns>
        private bool KopiereDateienAusTemporaeremVerzeichnisInRestoreVerzeichnis()
        {
            // These patterns are searched in every subdirectory of the unpacked tree. Each match
            // is collected by full path and then passed as the file list of the copy below.
            var sucheAuftraege = new List<string>
            {
                "DACREATE.DIR",
                "*.agv",
                "*.key"
            };
            var files = new List<string>();

            // Files with these names are taken out of the found list, so they are treated
            // differently from other .agv and .key files in the copy below.
            var leapFiles = new List<string>
            {
                "Zusatz.agv",
                "Zusatz.key",
                "AnnahmestZusatz.ini",
            }; 
            
            foreach (var file in sucheAuftraege)
            {
                try
                {
                    // A search failing on access rights or anything else aborts the restore before
                    // any file has been copied to the target.
                    var filesFound = Directory.GetFiles(tempPath, file, SearchOption.AllDirectories);

                    files.AddRange(filesFound);
                }
                catch (UnauthorizedAccessException uae)
                {
                    Fehlermeldung = $@"Das Verzeichnis ""{tempPath}"" kann nicht durchsucht werden (Zugriff verweigert)! " + uae.Message;
                    Logger.LogWarning(uae, "Zugriff verweigert beim Durchsuchen von {TempPath}", tempPath);

                    return false;
                }
                catch (Exception e)
                {
                    Fehlermeldung = $@"Das Verzeichnis ""{tempPath}"" kann nicht durchsucht werden! " + e.Message;

                    return false;
                }
            }
            
            // Matching is by file name only and ignores case. For example, "...\Zert\zusatz.KEY"
            // is removed from the list, while "...\Zert\Other.key" stays.
            files = RemoveLeapFiles(files,leapFiles);

            // The list goes into the same argument slot that the backup copy uses for
            // NichtZuSicherndeDateien, and the tree is copied into RestoreZielVerzeichnis.
            if (Helper.CopyDirectory(tempPath, RestoreZielVerzeichnis, true, null, files, out var err))
            {
                return true;
            }

            Fehlermeldung = err;

            return false;
        }

        /// <summary>
        /// The first argument is changed in place and returned, so the caller's list loses the
        /// matching entries as well.
        /// </summary>
        private List<string> RemoveLeapFiles(List<string> leapFiles,List<string> removeFiles)
        {
            var files = leapFiles;

            files.RemoveAll(leapFile =>
                                removeFiles.Any(removeFile =>
                                                    string.Equals(Path.GetFileName(leapFile),removeFile, StringComparison.InvariantCultureIgnoreCase)));

            return files;
        }

        /// <summary>
        /// Nachbereitung des Restore
        /// </summary>
        private void CleanUpRestore()
        {
            LoescheTemporaeresVerzeichnis();
        }

    #endregion Method(s)

    #region Fields

        /// <summary>
        /// Das Temporäre Verzeichnis für die Bearbeitung des Restore
        /// </summary>
        private string tempPath = string.Empty;

        #region From MEF

        /// <summary>
        /// All five services are required, and a null argument throws ArgumentNullException. Both
        /// archive switches default to true, so the Archiv folder is included on backup and restore
        /// unless a caller turns this off.
        /// </summary>
        public Backup(ILogger<Backup> logger, Zip.Zip zip, Helper.Helper helper, IGetSystemVerzeichnis getSystemVerzeichnis, CryptServices.CryptServices cryptServices)
        {
            ArgumentNullException.ThrowIfNull(zip, nameof(zip));
            ArgumentNullException.ThrowIfNull(logger, nameof(logger));
            ArgumentNullException.ThrowIfNull(helper, nameof(helper));
            ArgumentNullException.ThrowIfNull(getSystemVerzeichnis, nameof(getSystemVerzeichnis));
            ArgumentNullException.ThrowIfNull(cryptServices, nameof(cryptServices));

            Zip = zip;
            Logger = logger;
            Helper = helper;
            GetSystemVerzeichnis = getSystemVerzeichnis;
            CryptServices = cryptServices;

            ArchivSichern = true;
            RestorMitArchiv = true;

            // Both lists start empty and have no setters, so callers fill the existing instances
            // before calling BackupErstellen.
            NichtZuSicherndeDateien = new List<string>();
            AdditionalFiles = new List<string>();
        }

        /// <summary>
        /// Full paths of extra files placed flat in the archive root. Entries that do not exist are
        /// skipped.
        /// </summary>
        public List<string> AdditionalFiles { get; }

        /// <summary>
        /// When false, the source's Archiv subdirectory is left out of the backup.
        /// </summary>
        public bool ArchivSichern { get; set; }

        public bool IsDavVersion { get; set; }

        /// <summary>
        /// Passed unchanged as the exclusion argument when the source tree is copied for backup.
        /// </summary>
        public List<string> NichtZuSicherndeDateien { get; }

        /// <summary>
        /// The getter is private, so callers can only set this switch, and only the restore path
        /// reads it.
        /// </summary>
        public bool RestorMitArchiv { private get; set; }

        private CryptServices.CryptServices CryptServices { get; }
        private IGetSystemVerzeichnis GetSystemVerzeichnis { get; }

        private Helper.Helper Helper { get; }

        private ILogger<Backup> Logger { get; }

        private Zip.Zip Zip { get; }

        #endregion From MEF
    #endregion Fields
    #region Event(s)

    /// <summary>Occurs when the zip archive creation progress changes.</summary>
    public event System.ComponentModel.ProgressChangedEventHandler? ProgressChanged;

    #endregion Event(s)
}

/// <summary>
/// Dateidefinition des Backup.
/// </summary>
public class BackupDatei
{
    #region Properties

    /// <summary>
    /// Konfigurationsschritt bei unvollständigen Backups.
    /// </summary>
    public ConfigurationStatus KonfigurationsSchritt { get; }

    /// <summary>
    /// Dateiname.
    /// </summary>
    public string Name { get; }

    #endregion Properties

    #region Constructor(s)

    /// <summary>
    /// Überschriebener Konstruktor 
    /// </summary>
    /// <param name="name">Dateiname</param>
    /// <param name="configurationStatus">Konfigurationsschritt bei unvollständigen Backups.</param>
    public BackupDatei(string name, ConfigurationStatus configurationStatus)
    {
        // No check is made on the arguments. Name may be a relative path, a rooted path or a
        // wildcard pattern, and FileExistsConsideringPattern handles each of these forms.
        Name = name;
        KonfigurationsSchritt = configurationStatus;
    }

    #endregion Constructor(s)
}

/// <summary>
/// Konfigurationsschritt bei unvollständigen Backups.
/// </summary>
public enum ConfigurationStatus
{
    /// <summary>
    /// The order of these members carries meaning: the status code casts them to int and keeps the
    /// highest one, so inserting or reordering a member changes every status result.
    /// </summary>
    KeinDateiVorhanden,
    Unkonfiguriert,
    ZertifikatBeantragt,
    ZertifizierungsAntwortEingelesen
}
