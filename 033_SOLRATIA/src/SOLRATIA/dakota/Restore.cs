/*
 * Restores certificate directories from a backup archive. The public methods unpack the archive
 * with Backup into temporary directories, read the description file and certificate file found
 * there into the instance properties, and remove those directories again before returning.
 * ErmittleZielVerzeichnis picks a target: either an existing numbered Zert directory whose
 * certificate has the same ID and may be replaced, or a free directory name. PruefeZielverzeichnis
 * classifies a proposed target by ID, status, user key and duplicates. SicherungWiederherstellen
 * validates the file and insists that the caller's target equals the computed one. It then
 * replaces the target with the backup's Zert folder and registers it through Zertifikate. The
 * comparing steps depend on properties such as IdSicherung, StatusSicherung and IdZiel, so they
 * must run after the unpacking step on the same instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using SOLRATIA.ExtraGenerator.Datentypen;

using Solratia.dakota.Crypt;
using Solratia.dakota.Datentypen;

namespace Solratia.dakota
{
    /// <summary>
    /// Wiederherstellung einer Sicherung.
    /// </summary>
    public class Restore
    {
        /// <summary>
        /// Configuration reader used for every value lookup, called as LeseWert(file, section, key,
        /// out err). Throughout this class a non-empty err counts as failure.
        /// </summary>
        private readonly Konfiguration konfiguration;
        
        /// <summary>
        /// Label of the backup, read from BACKUP/NAME of the description file.
        /// SicherungWiederherstellen replaces it with a non-blank caller label before handing it to
        /// Zertifikate.SetzeZertifikat.
        /// </summary>
        public string Bezeichnung { get; private set; }
        /// <summary>
        /// Directory name read from BACKUP/ZERTIFIKAT. Combined with the certificate base
        /// directory, it is the default target when no existing directory matches or no target is
        /// given.
        /// </summary>
        private string VerzeichnisName { get; set; }
        /// <summary>
        /// Created once in the constructor and never replaced. LeseBeschreibungsDatei only sets its
        /// encrypted text from SECURE/QUESTION, and likewise fills Sicherheitsantwort from
        /// SECURE/ANSWER.
        /// </summary>
        private VerschlWort Sicherheitsfrage { get; }
        private VerschlWort Sicherheitsantwort { get; }
        /// <summary>
        /// Certificate ID from TCANTRAG/BN of the backup's certificate file. It drives the ID
        /// comparisons, the status lookup of the unpacked backup and the user key file name.
        /// </summary>
        public string IdSicherung { get; private set; }
        /// <summary>
        /// Encrypted password from TCANTRAG/PWD of the backup's certificate file.
        /// ErmittleZielVerzeichnis uses it to determine the status of the unpacked certificate.
        /// </summary>
        private VerschlWort KennwortSicherung { get; set; }
        /// <summary>
        /// ID read from the target directory's certificate file. It is assigned only when that
        /// directory exists, so on a fresh instance it stays null for a missing target.
        /// </summary>
        private string IdZiel { get; set; }
        /// <summary>
        /// Compared with StatusZiel through the enum's ordering: PruefeZielverzeichnis rejects a
        /// backup whose status is lower than the target's.
        /// </summary>
        private ConfigurationStatus StatusSicherung { get; set; }
        private ConfigurationStatus StatusZiel { get; set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="konfiguration">Objekt der aktullen Konfiguration</param>
        public Restore(Konfiguration konfiguration)
        {
            // Both objects must exist before LeseBeschreibungsDatei runs, because it writes their
            // Verschluesselt values instead of assigning new objects to these getter-only
            // properties.
            Sicherheitsfrage  = new VerschlWort();
            Sicherheitsantwort  = new VerschlWort();
            this.konfiguration = konfiguration;
        }

        /// <summary>
        /// Ermittle das Zielverzeichnis für die Zertifikate
        /// </summary>
        /// <param name="backupDatei">Der Dateiname mit dem Sicherungsbackup</param>
        /// <param name="err">Eine Fehlermeldung</param>
        /// <returns>Das Zielverzeichnis bzw. ein leerer String, wenn beim Importieren ein Fehler auftritt.</returns>
        public string ErmittleZielVerzeichnis(string backupDatei, out string err)
        {
            // The base directory is the program's system directory, and all candidate certificate
            // directories are looked up beneath it.
            string zertifikatsBasisVerzeichnis = FunktionenCore.GetSystemVerzeichnis.Path;
            if (!ParameterFuerErmittleZielverzeichnisGueltig(zertifikatsBasisVerzeichnis, backupDatei, out err))
            {
                return string.Empty;
            }
            // Every exit after this point deletes the temporary directory again, including the
            // successful ones.
            var tmpVerzeichnis = Helper.GetTempDirectory();
            // Unpacking also fills IdSicherung, KennwortSicherung, VerzeichnisName and
            // StatusSicherung, and the loop below relies on those values.
            if (!RestoreInTmpVerzeichnis(out Backup backup, FunktionenCore.ProgrammLogger, backupDatei, tmpVerzeichnis, out err))
            {
                Helper.DeleteDirectory(tmpVerzeichnis, true);
                return string.Empty;
            }
            string[] ersterVersuch;
            try
            {
                // The "*Zert*" pattern is broad and also returns names such as Del_Zert3 or
                // ZertAlt, so the regex below narrows the list. An access error ends the method
                // with an empty result.
                ersterVersuch = Directory.GetDirectories(zertifikatsBasisVerzeichnis, "*Zert*");
            }
            catch (Exception e)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Zugriff auf das Verzeichnis \"{0}\" ist nicht möglich! {1}", zertifikatsBasisVerzeichnis, e.Message);
                Helper.DeleteDirectory(tmpVerzeichnis, true);
                return string.Empty;
            }
            // Keeps only full paths that end in a backslash, "Zert" and a number without a leading
            // zero, ignoring case. For example, "...\Zert1" and "...\zert12" pass, while
            // "...\Zert0", "...\Zert01" and "...\Del_Zert2" do not.
            Regex reg = new Regex("\\\\Zert[1-9][0-9]*$", RegexOptions.IgnoreCase);
            List<string> fertigeVerzeichnisse = (from verzeichnis in ersterVersuch where reg.IsMatch(verzeichnis) select verzeichnis).ToList();
            reg = new Regex("\\\\Del_Zert[1-9][0-9]*$", RegexOptions.IgnoreCase);
            foreach (string fertigeVerzeichnis in fertigeVerzeichnisse)
            {
                if (reg.IsMatch(fertigeVerzeichnis))
                {
                    continue;
                }
                // Path of the certificate file inside the candidate directory. Its BN entry
                // decides whether the directory holds the same certificate as the backup.
                var zertifikatsDatei = Path.Combine(fertigeVerzeichnis, "Zert.???");
                string id = konfiguration.LeseWert(zertifikatsDatei, "TCANTRAG", "BN", out err);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    Helper.DeleteDirectory(tmpVerzeichnis, true);
                    return string.Empty;
                }

                // Skips directories holding a different certificate ID. The comparison ignores
                // case under the current culture.
                if (string.Compare(id, IdSicherung, StringComparison.CurrentCultureIgnoreCase) != 0)
                {
                    continue;
                }

                // Reads the installed certificate's own password, so its status is determined with
                // its own credentials rather than the backup's.
                var cryptOptionen = new VerschlWort { Verschluesselt = konfiguration.LeseWert(zertifikatsDatei, "TCANTRAG", "PWD", out err) };
                if (!string.IsNullOrWhiteSpace(err))
                {
                    Helper.DeleteDirectory(tmpVerzeichnis, true);
                    return string.Empty;
                }
                // Logging for the status lookup of the installed certificate is bound to that
                // certificate's ID.
                var progressDecrypt = new CryptProtokollierung(
                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                id,
                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);
                // Status of the certificate already installed in the candidate directory. An error
                // here aborts the whole method instead of moving on to the next directory.
                var zertifikatsStatusFertigesZertifikat = FunktionenCore.Crypt.ErmittleZertifikatsStatus(fertigeVerzeichnis, id, cryptOptionen, progressDecrypt, out string statusFehler);
                if (!string.IsNullOrWhiteSpace(statusFehler))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Sicherung kann nicht importiert werden, da das Zertifikat unter \"{0}\" korrupt ist! {1}", fertigeVerzeichnis, statusFehler);
                    Helper.DeleteDirectory(tmpVerzeichnis, true);
                    return string.Empty;
                }
                // A second logging object, bound to the backup's ID, serves the unpacked
                // certificate and both detail reads below.
                progressDecrypt = new CryptProtokollierung(
                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                IdSicherung,
                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);

                string pfad;
                try
                {
                    // The backup's certificate files lie in the Zert subfolder of the temporary
                    // directory.
                    pfad = Path.Combine(tmpVerzeichnis, "Zert");
                }
                catch (Exception e)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Sicherung kann nicht importiert werden, da das temporäre Verzeichnis nicht ermittelt werden kann! {0}", e.Message);
                    Helper.DeleteDirectory(tmpVerzeichnis, true);
                    return string.Empty;
                }

                // Status of the unpacked backup certificate, computed with the ID and password
                // read from the backup.
                var zertifikatsStatusZuIntallieren = FunktionenCore.Crypt.ErmittleZertifikatsStatus(pfad, IdSicherung, KennwortSicherung, progressDecrypt, out string detailFehler);
                if (!string.IsNullOrWhiteSpace(detailFehler))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Sicherung ist korrupt und  kann nicht importiert werden! {0}", detailFehler);
                    Helper.DeleteDirectory(tmpVerzeichnis, true);
                    return string.Empty;
                }
                // Wenn es ein fertigiertes Zertifikat in diesem Verzeichnis gibt, dann wird das nur überschrieben, wenn das neue ebenfalls fertig ist
                if (zertifikatsStatusFertigesZertifikat == CertificateStatus.Konfiguriert && zertifikatsStatusZuIntallieren != CertificateStatus.Konfiguriert)
                {
                    // Example: an installed Konfiguriert certificate and a backup with
                    // VorhandenImportiert end here with an error, so a finished certificate is not
                    // replaced by an unfinished one.
                    err = string.Format(DakotaConstant.FormatProvider, "Die Sicherung wird nicht importiert, da sich im Zielverzeichnis \"{0}\" ein fertig konfiguriertes Zertifikat befindet!", fertigeVerzeichnis);
                    Helper.DeleteDirectory(tmpVerzeichnis, true);
                    return string.Empty;
                }

                // Both detail reads use the backup's ID and a procedure prefix chosen by the
                // program variant. If either result is null or lacks GueltigBis, the date rule
                // below is skipped.
                var detailsFertigesZertifikat = FunktionenCore.Crypt.LeseZertifikatDetails(fertigeVerzeichnis, IdSicherung, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Communicator ? ProcedurePrefix.DakotaCommunicator : ProcedurePrefix.DakotaOnlineAntrag, progressDecrypt, out detailFehler);
                var detailsZuIstallieren = FunktionenCore.Crypt.LeseZertifikatDetails(pfad, IdSicherung, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Communicator ? ProcedurePrefix.DakotaCommunicator : ProcedurePrefix.DakotaOnlineAntrag, progressDecrypt, out detailFehler);
                // Rejects only when both validity dates are known and the installed one is
                // strictly later. Equal dates pass on to the status table.
                if (detailsFertigesZertifikat != null
                    && detailsFertigesZertifikat.GueltigBis.HasValue
                    && detailsZuIstallieren != null
                    && detailsZuIstallieren.GueltigBis.HasValue
                    && DateTime.Compare(detailsFertigesZertifikat.GueltigBis.Value, detailsZuIstallieren.GueltigBis.Value) > 0)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Sicherung wird nicht importiert, da sich im Zielverzeichnis \"{0}\" ein neueres Zertifikat befindet!", fertigeVerzeichnis);
                    Helper.DeleteDirectory(tmpVerzeichnis, true);
                    return string.Empty;
                }

                // Accepts the directory when both statuses are equal, or when the backup is
                // Konfiguriert and the installed one is InDenDatenbankImportiert,
                // OpenSslImportiert, UnvollstaendigImportiert, VorhandenImportiert,
                // FehlerhaftImportiert or NichtVorhanden. It also accepts when the backup is
                // VorhandenImportiert and the installed one is UnvollstaendigImportiert,
                // InDenDatenbankImportiert or OpenSslImportiert. Any other pair moves on to the
                // next directory.
                if (zertifikatsStatusFertigesZertifikat == zertifikatsStatusZuIntallieren
                    || (zertifikatsStatusFertigesZertifikat == CertificateStatus.InDenDatenbankImportiert && zertifikatsStatusZuIntallieren == CertificateStatus.Konfiguriert)
                    || (zertifikatsStatusFertigesZertifikat == CertificateStatus.OpenSslImportiert && zertifikatsStatusZuIntallieren == CertificateStatus.Konfiguriert)
                    || (zertifikatsStatusFertigesZertifikat == CertificateStatus.UnvollstaendigImportiert && zertifikatsStatusZuIntallieren == CertificateStatus.Konfiguriert)
                    || (zertifikatsStatusFertigesZertifikat == CertificateStatus.VorhandenImportiert && zertifikatsStatusZuIntallieren == CertificateStatus.Konfiguriert)
                    || (zertifikatsStatusFertigesZertifikat == CertificateStatus.FehlerhaftImportiert && zertifikatsStatusZuIntallieren == CertificateStatus.Konfiguriert)
                    || (zertifikatsStatusFertigesZertifikat == CertificateStatus.NichtVorhanden && zertifikatsStatusZuIntallieren == CertificateStatus.Konfiguriert)
                    || (zertifikatsStatusFertigesZertifikat == CertificateStatus.UnvollstaendigImportiert && zertifikatsStatusZuIntallieren == CertificateStatus.VorhandenImportiert)
                    || (zertifikatsStatusFertigesZertifikat == CertificateStatus.InDenDatenbankImportiert && zertifikatsStatusZuIntallieren == CertificateStatus.VorhandenImportiert)
                    || (zertifikatsStatusFertigesZertifikat == CertificateStatus.OpenSslImportiert && zertifikatsStatusZuIntallieren == CertificateStatus.VorhandenImportiert))
                {
                    FunktionenCore.ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "Sicherung unter \"{0}\" wiederherstellen", fertigeVerzeichnis));
                    Helper.DeleteDirectory(tmpVerzeichnis, true);
                    // The first accepted directory in enumeration order wins, and later
                    // directories are not examined.
                    return fertigeVerzeichnis;
                }
            }
            // Reached when no directory passed every check, including the case where none holds
            // the backup's ID.
            Helper.DeleteDirectory(tmpVerzeichnis, true);

            // Es gibt gar kein passendes Zertifikat => Zielverzeichnis von Beschreibungsdatei nehmen. Wenn das belegt ist, neues Verzeichnis verwenden.
            var neuesZielverzeichnis = Path.Combine(zertifikatsBasisVerzeichnis, VerzeichnisName);
            // Probes for a free name. If the current path exists, the number from its name is
            // increased by one and formatted as Zert{n}. For example, a helper result of 3 for an
            // occupied path leads to Zert4, and the loop repeats until the name is free.
            while (Directory.Exists(neuesZielverzeichnis))
            {
                // A problem reading the number is only logged as a warning, and the loop continues
                // with the value returned.
                int zahl = Helper.GetZertifikatsNummerVonPfadName(neuesZielverzeichnis, ref err);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    FunktionenCore.ProgrammLogger.Warn(err);
                }
                zahl++;
                neuesZielverzeichnis = Path.Combine(zertifikatsBasisVerzeichnis, string.Format(DakotaConstant.FormatProvider, "Zert{0}", zahl));
            }

            FunktionenCore.ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "Sicherung unter \"{0}\" wiederherstellen", neuesZielverzeichnis));
            // The returned path need not exist yet.
            return neuesZielverzeichnis;
        }

        /// <summary>
        /// Ermittle auf Basis der Sicherungsdatei, ob mit den infos die Zertifikate eingespielt werden können.
        /// </summary>
        /// <param name="logger">Das Protokoll</param>
        /// <param name="zertifikatsBasisVerzeichnis">Das oberste Basis-Verzeichnis</param>
        /// <param name="backupDatei">Die Datei mit dem Sicherungsbackup</param>
        /// <param name="optionalesZielVerzeichnis">Das Zielverzeichnis (optional), ist das gleiche, wie das Verzeichnis beim Anzeigen im Assistent.<para/>
        ///                                         Wenn es nicht angegeben wurde, wird bei Bedarf ermittelt, ob das Zertifikat mit der installierten Dateiversion identisch ist</param>
        /// <param name="err">Eine Fehlermeldung</param>
        public DakotaConstant.RestorePruefErgebnis PruefeZielverzeichnis(NLog.Logger logger, string zertifikatsBasisVerzeichnis, string backupDatei, string optionalesZielVerzeichnis, out string err)
        {
            // Unlike ErmittleZielVerzeichnis, this method takes the base directory from the caller
            // and also validates an optional target path.
            if (!ParameterPruefeZielverzeichnisGueltig(zertifikatsBasisVerzeichnis, backupDatei, optionalesZielVerzeichnis, out err))
            {
                return DakotaConstant.RestorePruefErgebnis.ParameterfehlerOderUnzulaessigesVerzeichnis;
            }
            // From here on, every return deletes this temporary directory first.
            var tmpVerzeichnis = Helper.GetTempDirectory();
            // Fills IdSicherung, VerzeichnisName and StatusSicherung, which the checks below use.
            if (!RestoreInTmpVerzeichnis(out Backup backup, logger, backupDatei, tmpVerzeichnis, out err))
            {
                Helper.DeleteDirectory(tmpVerzeichnis, true);
                return DakotaConstant.RestorePruefErgebnis.ParameterfehlerOderUnzulaessigesVerzeichnis;
            }

            // Wenn das Zielverzeichis nicht angegeben ist, dann ist es das Standartzielverzeichnis
            string zielverzeichnis = string.IsNullOrWhiteSpace(optionalesZielVerzeichnis) ? Path.Combine(zertifikatsBasisVerzeichnis, this.VerzeichnisName) : optionalesZielVerzeichnis;

            // Sets StatusZiel and, for an existing directory, IdZiel. A missing directory counts
            // as NichtVorhanden.
            if (!ErmittleStatusDesZielverzeichnisses(backup, zielverzeichnis, out err))
            {
                Helper.DeleteDirectory(tmpVerzeichnis, true);
                return DakotaConstant.RestorePruefErgebnis.ParameterfehlerOderUnzulaessigesVerzeichnis;
            }

            // Compares only a non-blank target ID, so a new or empty target never fails here. The
            // comparison is ordinal and ignores case.
            if (!string.IsNullOrWhiteSpace(IdZiel) && string.Compare(IdSicherung, IdZiel, StringComparison.OrdinalIgnoreCase) != 0)
            {
                Helper.DeleteDirectory(tmpVerzeichnis, true);
                return DakotaConstant.RestorePruefErgebnis.UnzulaessigeZertifikatsId;
            }

            // Relies on the numeric order of ConfigurationStatus: a target whose status is higher
            // than the backup's must not be overwritten by it.
            if (StatusSicherung < StatusZiel)
            {
                Helper.DeleteDirectory(tmpVerzeichnis, true);
                return DakotaConstant.RestorePruefErgebnis.UnzulaessigerZertifikatsstatus;
            }

            // For a missing target the key comparison is skipped and counts as identical.
            // Otherwise the user key files of backup and target are compared by content, and an
            // error from that comparison takes precedence over its result.
            bool userKeyIdentisch = !Directory.Exists(zielverzeichnis) || IstPrivaterSchluesselIdentisch(tmpVerzeichnis, zielverzeichnis, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                Helper.DeleteDirectory(tmpVerzeichnis, true);
                return DakotaConstant.RestorePruefErgebnis.ParameterfehlerOderUnzulaessigesVerzeichnis;
            }
            if (!userKeyIdentisch)
            {
                Helper.DeleteDirectory(tmpVerzeichnis, true);
                return DakotaConstant.RestorePruefErgebnis.UnzulaessigeUserkeyId;
            }

            // Only targets whose path starts with the base directory are checked for the same
            // certificate stored elsewhere.
            if (zielverzeichnis.StartsWith(zertifikatsBasisVerzeichnis, StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // Ist das Zertifikat schon unter einem anderen Pfad vorhanden?
                    foreach (string ordner in Directory.GetDirectories(zertifikatsBasisVerzeichnis, "Zert*"))
                    {
                        // Both scans read the BN entry of each candidate, and a read error ends
                        // the check as a parameter error.
                        var zertifikatsDatei = Path.Combine(ordner, "Zert.???");
                        string id = konfiguration.LeseWert(zertifikatsDatei, "TCANTRAG", "BN", out err);
                        if (!string.IsNullOrWhiteSpace(err))
                        {
                            Helper.DeleteDirectory(tmpVerzeichnis, true);
                            return DakotaConstant.RestorePruefErgebnis.ParameterfehlerOderUnzulaessigesVerzeichnis;
                        }

                        // A directory with the backup's ID is a conflict only when it is not the
                        // target itself, compared case-insensitively under the current culture.
                        if (string.Compare(IdSicherung, id, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            if (string.Compare(ordner, zielverzeichnis, StringComparison.CurrentCultureIgnoreCase) != 0)
                            {
                                Helper.DeleteDirectory(tmpVerzeichnis, true);
                                return DakotaConstant.RestorePruefErgebnis.SchonVorhandenWennZielpfadAnderes;
                            }

                        }
                    }

                    // Directories starting with Del_Zert are searched too, so a certificate with
                    // the same ID there also blocks a different target path.
                    foreach (string ordner in Directory.GetDirectories(zertifikatsBasisVerzeichnis, "Del_Zert*"))
                    {
                        var zertifikatsDatei = Path.Combine(ordner, "Zert.???");
                        string id = konfiguration.LeseWert(zertifikatsDatei, "TCANTRAG", "BN", out err);
                        if (!string.IsNullOrWhiteSpace(err))
                        {
                            Helper.DeleteDirectory(tmpVerzeichnis, true);
                            return DakotaConstant.RestorePruefErgebnis.ParameterfehlerOderUnzulaessigesVerzeichnis;
                        }

                        if (string.Compare(IdSicherung, id, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            if (string.Compare(ordner, zielverzeichnis, StringComparison.CurrentCultureIgnoreCase) != 0)
                            {
                                Helper.DeleteDirectory(tmpVerzeichnis, true);
                                return DakotaConstant.RestorePruefErgebnis.SchonVorhandenWennZielpfadAnderes;
                            }

                        }
                    }

                }
                catch (Exception e)
                {
                    // Access errors from either directory listing are reported as a parameter
                    // error.
                    err = string.Format(DakotaConstant.FormatProvider, "Der Zugriff auf das Verzeichnis \"{0}\" ist nicht möglich! {1}", zertifikatsBasisVerzeichnis, e.Message);
                    Helper.DeleteDirectory(tmpVerzeichnis, true);
                    return DakotaConstant.RestorePruefErgebnis.ParameterfehlerOderUnzulaessigesVerzeichnis;
                }                
            }
            // Ok is reached only when every check above has passed.
            Helper.DeleteDirectory(tmpVerzeichnis, true);
            return DakotaConstant.RestorePruefErgebnis.Ok;
        }

        /// <summary>
        /// Ermittle, ober der im Backup vorhandene Userkey-Id mit dem im Im Zielverzeichnis bereits vorhandenen einer entspricht.
        /// </summary>
        /// <param name="tmpVerzeichnis">Das temporär erstellte Verzeichnis mit dem wiederhergestellten Backup</param>
        /// <param name="zielverzeichnis">Das aus dem Backup ermittelte Zielverzeichnis</param>
        /// <param name="err">Eine Fehlermeldung</param>
        /// <returns>true, wenn der Schlüssel identisch ist, false, wenn er es nicht ist</returns>
        private bool IstPrivaterSchluesselIdentisch(string tmpVerzeichnis, string zielverzeichnis, out string err)
        {
            // Der Schlüssel aus der Backupdatei
            var backupkey = Path.Combine(Path.Combine(tmpVerzeichnis, "Zert\\UserKeys"), IdSicherung + ".akr");
            // The backup key lies at Zert\UserKeys\<IdSicherung>.akr under the temporary
            // directory, while the target key lies at UserKeys\<IdZiel>.akr directly under the
            // target. For example, IDs A and B give ...\Zert\UserKeys\A.akr and
            // ...\UserKeys\B.akr.
            var zielkey = Path.Combine(zielverzeichnis, "UserKeys");
            zielkey = Path.Combine(zielkey, IdZiel + ".akr");
            // The result is the content comparison of the two files. Any failure is carried in
            // err, which PruefeZielverzeichnis checks before looking at the result.
            return Helper.DateiInhaltIdentisch(backupkey, zielkey, out err);
        }


        /// <summary>
        /// Prüfung der Parameter für PruefeZielverzeichnis
        /// </summary>
        /// <param name="zertifikatsBasisVerzeichnis">Das oberste Verzeichnis, in dem die Zertifikate stehen</param>
        /// <param name="backupDatei">Der Dateiname mit dem Sicherungsbackup</param>
        /// <param name="err">Eine Fehlermeldung</param>
        private bool ParameterPruefeZielverzeichnisGueltig(string zertifikatsBasisVerzeichnis,
                                                           string backupDatei,
                                                           string optionalesZielVerzeichnis,
                                                           out string err)
        {
            // Checks run in order and stop at the first failure, leaving that message in err.
            err = string.Empty;

            if (string.IsNullOrWhiteSpace(zertifikatsBasisVerzeichnis))
            {
                err = "Das Zertifikatsbasisverzeichnis wurde nicht angegeben!";
                return false;
            }
            if (!Directory.Exists(zertifikatsBasisVerzeichnis))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" existiert nicht!", zertifikatsBasisVerzeichnis);
                return false;
            }

            if (string.IsNullOrWhiteSpace(backupDatei))
            {
                err = "Die Sicherungsdatei wurde nicht angegeben!";
                return false;
            }
            if (!File.Exists(backupDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Sicherungsdatei \"{0}\" existiert nicht!", backupDatei);
                return false;
            }

            // The optional target is passed to Helper.PathValid even when it is blank, so that
            // helper decides how an absent target is treated.
            if (!Helper.PathValid(optionalesZielVerzeichnis))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Zielverzeichnis \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", optionalesZielVerzeichnis);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prüfung der Parameter für ErmittleZielverzeichnis
        /// </summary>
        /// <param name="zertifikatsBasisVerzeichnis">Das oberste Verzeichnis, in dem die Zertifikate stehen</param>
        /// <param name="backupDatei">Der Dateiname mit dem Sicherungsbackup</param>
        /// <param name="err">Eine Fehlermeldung</param>
        private bool ParameterFuerErmittleZielverzeichnisGueltig(string zertifikatsBasisVerzeichnis, 
                                                                 string backupDatei, 
                                                                 out string err)
        {
            // Same checks as ParameterPruefeZielverzeichnisGueltig, but without a target path.
            err = string.Empty;

            if (string.IsNullOrWhiteSpace(zertifikatsBasisVerzeichnis))
            {
                err = "Das Zertifikatsbasisverzeichnis wurde nicht angegeben!";
                return false;
            }
            if (!Directory.Exists(zertifikatsBasisVerzeichnis))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" existiert nicht!", zertifikatsBasisVerzeichnis);
                return false;
            }

            if (string.IsNullOrWhiteSpace(backupDatei))
            {
                err = "Die Sicherungsdatei wurde nicht angegeben!";
                return false;
            }
            if (!File.Exists(backupDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Sicherungsdatei \"{0}\" existiert nicht!", backupDatei);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prüfung, ob das Zip-Archiv zurück gesichert werden kann.
        /// </summary>
        /// <param name="backup">Das zu ermittelnde Backup, aus dem die Informationen gelesen werden</param>
        /// <param name="logger">Protokollierung der Fehler</param>
        /// <param name="backupDatei">Das zu entpackende Archiv</param>
        /// <param name="verzeichnis">Das Zielverzeichnis</param>
        /// <param name="err">Eine Fehlermeldung</param>
        /// <returns>true, wenn die Restore ermittelt werden konnten, sonst false</returns>
        private bool RestoreInTmpVerzeichnis(out Backup backup, NLog.Logger logger, string backupDatei, string verzeichnis, out string err)
        {
            // The out parameter is assigned before any failure can return, so callers always
            // receive a Backup object, configured to unpack into the given directory.
            backup = new Backup(logger, FunktionenCore.GetSystemVerzeichnis.Path, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion)
            {
                BackupDatei = backupDatei,
                RestoreZielVerzeichnis = verzeichnis,
                RestorMitArchiv = false
            };
            // On failure, the Backup's own message is passed on as err.
            if (!backup.Restore())
            {
                err = backup.Fehlermeldung;
                return false;
            }

            // Must run before the status lookup, because it sets IdSicherung, which that lookup
            // uses.
            if (!LeseBeschreibungsDatei(backup.RestoreZielVerzeichnis, out err))
            {
                return false;
            }
            // The status is taken for the Zert subfolder of the unpacked archive, where the
            // certificate files lie.
            StatusSicherung = backup.ErmittleStatusDesVerzeichnisses(this.IdSicherung, Path.Combine(backup.RestoreZielVerzeichnis, "Zert"), ref err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lese die Beschreibungsdatei ausm Zielverzeichnis aus
        /// </summary>
        /// <param name="verzeichnis">Das zu ermittelnde Verzeichnis</param>
        /// <param name="err">Evtl. Fehler</param>
        /// <returns>true, wenn die Beschreibunsdatei gelesen werden konnte</returns>
        private bool LeseBeschreibungsDatei(string verzeichnis, out string err)
        {
            // The description file sits at the top level of the unpacked archive, and the
            // certificate file in its zert subfolder.
            var datei = Path.Combine(verzeichnis, "Sicherung.???");
            // Only the error of this read is used: a failure aborts before any property is
            // changed.
            konfiguration.LeseWert(datei, "ZERTIFIKAT", "SELECTED", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            // Each read below stops at its first error, so properties read before it keep their
            // new values while later ones keep their old values.
            Bezeichnung = konfiguration.LeseWert(datei, "BACKUP", "NAME", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            // Becomes the default target directory name below the certificate base directory.
            VerzeichnisName = konfiguration.LeseWert(datei, "BACKUP", "ZERTIFIKAT", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            // Stores the encrypted question, and then the encrypted answer, on the objects created
            // in the constructor.
            Sicherheitsfrage.Verschluesselt = konfiguration.LeseWert(datei, "SECURE", "QUESTION", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }
            Sicherheitsantwort.Verschluesselt = konfiguration.LeseWert(datei, "SECURE", "ANSWER", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            var zertifikatsPfad = Path.Combine(verzeichnis, "zert");
            var zertifikatsDatei = Path.Combine(zertifikatsPfad, "Zert.???");
            // IdSicherung is overwritten on each call, which happens on the same instance from
            // RestoreInTmpVerzeichnis, BackupDateiGueltig and SicherungWiederherstellen.
            IdSicherung = konfiguration.LeseWert(zertifikatsDatei, "TCANTRAG", "BN", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }
            // Kept encrypted. ErmittleZielVerzeichnis passes it to the status lookup of the
            // unpacked certificate.
            KennwortSicherung = new VerschlWort { Verschluesselt = konfiguration.LeseWert(zertifikatsDatei, "TCANTRAG", "PWD", out err) };
            return true;
        }

        /// <summary>
        /// Ermittel den Status des Zielverzeichnisses
        /// </summary>
        /// <param name="backup">Das zu ermittelnde Backup, aus dem die Informationen gelesen werden</param>
        /// <param name="zielverzeichnis">Das Verzeichnis, aus dem die Beschreibungsdatei gelesen werden soll</param>
        /// <param name="err">Eine Fehlermeldung</param>
        /// <returns>true, wenn die Restore ermittelt werden konnten, sonst false</returns>
        private bool ErmittleStatusDesZielverzeichnisses(Backup backup, string zielverzeichnis, out string err)
        {
            err = string.Empty;
            // Reset first, so a missing target reports NichtVorhanden even after an earlier call
            // on this instance.
            StatusZiel = ConfigurationStatus.NichtVorhanden;
            if (!Directory.Exists(zielverzeichnis))
            {
                // A missing target is valid here and leaves IdZiel unchanged.
                return true;
            }
            // Unlike the backup, the target's certificate file is read directly from the directory
            // itself, not from a Zert subfolder.
            var zertifikatsPfad = Path.Combine(zielverzeichnis, "Zert.???");
            IdZiel = konfiguration.LeseWert(zertifikatsPfad, "TCANTRAG", "BN", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }
            // Status of the target under its own ID. PruefeZielverzeichnis compares it with
            // StatusSicherung.
            StatusZiel = backup.ErmittleStatusDesVerzeichnisses(this.IdZiel, zielverzeichnis, ref err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Restore einer Sicherungsdatei
        /// </summary>
        /// <param name="logger">Von NLog zur Protokollierung</param>
        /// <param name="backupDatei">Der Name der Backup Datei</param>
        /// <param name="zielVerzeichnis">Das ZIelverzeichnis für die Zertifikate</param>
        /// <param name="bezeichnung">Bekommt der Parameter einen Inhalt, wird dieser verwendet, sonst die im Backup enthaltene</param>
        /// <param name="err">Eine Fehlermeldung</param>
        /// <returns>0, wenn alles OK ist, sonst 20</returns>
        public int SicherungWiederherstellen(NLog.Logger logger, string backupDatei, string zielVerzeichnis, string bezeichnung, out string err)
        {
            // Eingabe prüfen
            if (!ParameterFuerRestoreGueltig(logger, backupDatei, zielVerzeichnis, out err))
            {
                // Invalid parameters are logged and reported with 20, the return value every
                // failure path of this method uses.
                logger.Warn(err);
                return 20;
            }

            // The target path must yield a certificate number from its name. Only the error of
            // that call counts, and it returns 20 without logging.
            if (!string.IsNullOrWhiteSpace(zielVerzeichnis))
            {
                Helper.GetZertifikatsNummerVonPfadName(zielVerzeichnis, ref err);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    return 20;
                }
            }

            // Ermittlung über Beschreibungsdatei
            Restore restore = new Restore(FunktionenCore.Konfiguration);

            // Das Zielverzeichnis von der Beschreibungsdatei
            string zielverzeichnisInBeschreibungsDatei = restore.ErmittleZielVerzeichnis(backupDatei, out err);
            // ErmittleZielVerzeichnis ran on a separate Restore instance, so the values it read
            // stay on that object.
            if (!string.IsNullOrWhiteSpace(err))
            {
                logger.Warn(err);
                return 20;
            }
            // The caller's target must equal the computed one, ignoring case (ordinal). For
            // example, ...\Zert2 is refused when the computed target is ...\Zert3. This refusal is
            // not logged.
            if (string.Compare(zielverzeichnisInBeschreibungsDatei, zielVerzeichnis, StringComparison.OrdinalIgnoreCase) != 0)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Zielverzeichnis \"{0}\" ist nicht zulässig!", zielVerzeichnis);
                return 20;
            }

            // ins Zielverzeichnis entpacken
            string tmpverzeichnis = Helper.GetTempDirectory();
            // Unpacks the archive once more, into its own temporary directory, for the actual
            // copy. Unlike RestoreInTmpVerzeichnis, RestorMitArchiv is not set here.
            Backup backup = new Backup(logger, FunktionenCore.GetSystemVerzeichnis.Path, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion)
            {
                BackupDatei = backupDatei,
                RestoreZielVerzeichnis = tmpverzeichnis
            };
            // Until the copy below, each failure deletes the temporary directory and only logs a
            // failed deletion as a warning, without changing the result.
            bool erfolg = backup.Restore();

            if (!erfolg)
            {
                err = backup.Fehlermeldung;
                logger.Warn(err);
                Helper.DeleteDirectory(tmpverzeichnis, true, out string ignore);
                if (!string.IsNullOrWhiteSpace(ignore))
                {
                    logger.Warn(ignore);
                }
                return 20;
            }

            // Beschreibungsdatei lesen
            if (!LeseBeschreibungsDatei(tmpverzeichnis, out err))
            {
                // The description is read again from this copy of the archive to fill this
                // instance's label and its security question and answer.
                logger.Warn(err);
                Helper.DeleteDirectory(tmpverzeichnis, true, out string ignore);
                if (!string.IsNullOrWhiteSpace(ignore))
                {
                    logger.Warn(ignore);
                }
                return 20;
            }

            // Wurde neue Bezeichnung angegeben, dann diese übernehmen
            if (!string.IsNullOrWhiteSpace(bezeichnung))
            {
                // A non-blank label from the caller replaces the one from the backup.
                Bezeichnung = bezeichnung;
            }

            // Zielverzeichnis löschen
            if (!Helper.DeleteDirectory(zielVerzeichnis, true, out err))
            {
                // The target is deleted completely before copying, so afterwards it contains only
                // the backup's Zert folder and no leftover files.
                logger.Warn(err);
                Helper.DeleteDirectory(tmpverzeichnis, true, out string ignore);
                if (!string.IsNullOrWhiteSpace(ignore))
                {
                    logger.Warn(ignore);
                }
                return 20;
            }

            // aus Backup ins Zielverzeichnis kopieren
            if (!Helper.CopyDirectory(Path.Combine(tmpverzeichnis, "Zert"), zielVerzeichnis, true, null, null, out err))
            {
                // Copies the Zert subfolder of the unpacked archive into the target directory.
                logger.Warn(err);
                Helper.DeleteDirectory(tmpverzeichnis, true, out string ignore);
                if (!string.IsNullOrWhiteSpace(ignore))
                {
                    logger.Warn(ignore);
                }
                return 20;
            }

            // Runs after the copy and before the temporary directory is deleted, because it reads
            // its files from there.
            ImportAdditionalFile(logger, tmpverzeichnis);

            // temp Verzeichnis löschen
            Helper.DeleteDirectory(tmpverzeichnis, true, out string ignoreDelete);
            if (!string.IsNullOrWhiteSpace(ignoreDelete))
            {
                logger.Warn(ignoreDelete);
            }

            // Zertifikate uses the same configuration reader and the global proxy settings.
            Zertifikate importDatei = new Zertifikate(konfiguration)
            {
                ProxyKonfiguration = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration
            };
            // Registers the restored directory with the label and the security question and
            // answer.
            if (!importDatei.SetzeZertifikat(zielVerzeichnis, Bezeichnung, Sicherheitsfrage, Sicherheitsantwort, ref err))
            {
                logger.Warn(err);
                // On failure, the just-restored target directory is removed again.
                Helper.DeleteDirectory(zielVerzeichnis, true);
                return 20;
            }

            // Success is logged and returns 0.
            logger.Info(string.Format(DakotaConstant.FormatProvider, "Backupdatei \"{0}\" unter \"{1}\" wiederhergestellt", backupDatei, zielVerzeichnis));
            return 0;
        }

        /// <summary>
        /// Copies extra files from the unpacked archive into the system directory, only in the DAV
        /// version and never over an existing file.
        /// </summary>
        private static void ImportAdditionalFile(NLog.Logger logger, string sourceDirectory)
        {
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion)
            {
                return;
            }

            // The file name depends on the variant: Zusatz.agv for Communicator, Zusatz.key
            // otherwise.
            var fileName = @"Zusatz" + (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Communicator ? ".agv" : ".key");
            var fullQualifiedName = Path.Combine(sourceDirectory, fileName);
            var targetDirectory = FunktionenCore.GetSystemVerzeichnis.Path;

            // Copies only when the source exists and the target does not, so an existing file is
            // kept.
            if (File.Exists(fullQualifiedName) && !File.Exists(Path.Combine(targetDirectory, fileName)))
            {
                try
                {
                    File.Copy(fullQualifiedName, Path.Combine(targetDirectory, fileName));
                }
                catch (Exception exception)
                {
                    logger.Error(@"Die Datei """ + fullQualifiedName + @""" kann nicht nach """ + targetDirectory + @""" kopiert werden! " + exception.Message);
                    // A failed copy is logged and ends the method, so AnnahmestZusatz.ini is then
                    // not copied either.
                    return;
                }
            }

            var datei = "AnnahmestZusatz.ini";
            targetDirectory = FunktionenCore.GetSystemVerzeichnis.Path;
            // Same rule for AnnahmestZusatz.ini, where a failure is only logged.
            if (File.Exists(Path.Combine(sourceDirectory, datei)) && !File.Exists(Path.Combine(targetDirectory, datei)))
            {
                var zieldatei = Path.Combine(sourceDirectory, datei);

                try
                {
                    File.Copy(zieldatei, Path.Combine(targetDirectory, datei));
                }
                catch (Exception exception)
                {
                    logger.Error(@"Die Datei ""AnnahmestZusatz.ini"" kann nicht nach """ + targetDirectory + @""" kopiert werden! " + exception.Message);
                }
            }
        }

        /// <summary>
        /// Prüfung der Parameter auf Gültigkeit
        /// </summary>
        /// <param name="logger">Von NLog zur Protokollierung</param>
        /// <param name="backupDatei">Der Name der Backup Datei</param>
        /// <param name="zielVerzeichnis">Das ZIelverzeichnis für die Zertifikate</param>
        /// <param name="err">Eine Fehlermeldung</param>
        /// <returns>true für gültig, sonst false</returns>
        private bool ParameterFuerRestoreGueltig(NLog.Logger logger, string backupDatei, string zielVerzeichnis, out string err)
        {
            // Only the Online and Communicator variants pass, and the later extension and ID
            // length checks depend on the variant.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVariante.Online && FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVariante.Communicator)
            {
                err = "Die dakota-Variante ist nicht festgelegt!";
                return false;
            }
            if (logger is null)
            {
                err = "Der Logger wurde nicht angegeben!";
                return false;
            }
            // Checks that the file exists before BackupDateiGueltig unpacks it.
            if (!File.Exists(backupDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Sicherungsdatei \"{0}\" existiert nicht!", backupDatei);
                return false;
            }
            // Die Backupdatei darauf testen, ob sie beim aktuellen Programm restored werden kann.
            if (!BackupDateiGueltig(backupDatei, out err))
            {
                // Besides validating, BackupDateiGueltig fills this instance's properties from the
                // archive.
                return false;
            }

            if (string.IsNullOrWhiteSpace(zielVerzeichnis))
            {
                err = "Das Zielverzeichnis wurde nicht angegeben!";
                return false;
            }
            // Helper.PathValid decides whether the target path is usable. This method does not
            // require the target to exist.
            if (!Helper.PathValid(zielVerzeichnis))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Zielverzeichnis \"{0}\" enthält keinen gültigen Verzeichnisnamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", zielVerzeichnis);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Ist die Backupdatei restoreable?
        /// </summary>
        /// <param name="backupDatei">Die dakota backup Datei (/dak/bak/programm_yy_mm_dd.dle</param>
        /// <param name="err">Eine Fehlermeldung</param>
        /// <returns>true für restoreable, sonst false</returns>
        public bool BackupDateiGueltig(string backupDatei, out string err)
        {
            // check die extension der Datei
            string extension;
            // Any exception from reading the extension is reported as an error.
            try
            {
                extension = Path.GetExtension(backupDatei);
            }
            catch (Exception e)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Erweiterung der Datei\"{0}\" kann nicht ermittelt werden! {1}", backupDatei, e.Message);
                return false;
            }
            // The extension must be .dag for Communicator and .dle otherwise, ignoring case. For
            // example, "sicher.DLE" passes for the Online variant.
            if (string.Compare(extension, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Communicator ? ".dag" : ".dle", StringComparison.OrdinalIgnoreCase) != 0)
            {
                err = "Diese Datei ist keine Sicherungsdatei von " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + "!";
                return false;
            }

            // Versuche die ID zu ermitteln
            var verzeichnis = Helper.GetTempDirectory();
            // Unpacks the archive into a temporary directory to read the ID, and every later exit
            // deletes it again.
            if (!RestoreInTmpVerzeichnis(out Backup backup, FunktionenCore.ProgrammLogger, backupDatei, verzeichnis, out err))
            {
                Helper.DeleteDirectory(verzeichnis, true);
                return false;
            }

            // Beschreibungsdatei lesen
            if (!LeseBeschreibungsDatei(verzeichnis, out err))
            {
                Helper.DeleteDirectory(verzeichnis, true);
                return false;
            }

            // An archive without a certificate ID is rejected.
            if (string.IsNullOrWhiteSpace(IdSicherung))
            {
                Helper.DeleteDirectory(verzeichnis, true);
                err = string.Format(DakotaConstant.FormatProvider, "Diese Datei ist keine Sicherungsdatei von " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + ", da sie nicht {0} enthält!", Variante.GetNameMitArtikelDerId(FunktionenCore.ProgrammArgumente.DakotaVariante));
                return false;
            }

            // The ID must be 8 characters long for Communicator and 9 otherwise. For example, a
            // 9-character ID under Communicator is refused.
            if (IdSicherung.Length != (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Communicator ? 8 : 9))
            {
                Helper.DeleteDirectory(verzeichnis, true);
                err = string.Format(DakotaConstant.FormatProvider, "Diese Datei ist keine Sicherungsdatei von " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + ", sondern von {0}!", FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Communicator ? Variante.GetName(Variante.DakotaVariante.Communicator) : Variante.GetName(Variante.DakotaVariante.Online));
                return false;
            }

            // Valid: the temporary directory is removed, and only the properties read from it
            // remain.
            Helper.DeleteDirectory(verzeichnis, true);
            return true;
        }
    }
}
