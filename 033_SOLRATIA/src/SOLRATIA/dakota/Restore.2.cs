/*
 * Restores a dakota backup archive into a certificate directory. Each public entry point first
 * unpacks the backup into a temporary folder. RestoreInTmpVerzeichnis then reads the backup's
 * description and certificate files into this instance's properties: ID, password, folder name,
 * security question and answer, and status. ErmittleZielVerzeichnis picks the directory the backup
 * may go to, PruefeZielverzeichnis classifies a given target, and SicherungWiederherstellen
 * replaces a target's contents and hands the result to Zertifikate.SetzeZertifikat. Because these
 * properties are shared instance state, any method that reads them has to run after a temporary
 * restore on the same instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.eXTra;
using SOLRATIA.dakota.StringHelper;
using NLog;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Holds the values read from one backup and from one target directory between calls, so an
    /// instance carries the results of its last temporary restore.
    /// </summary>
    public class Restore
    {
        #region private Elemente

        /// <summary>
        /// Return code of SicherungWiederherstellen for any failure; the reason is in the out
        /// parameter or in the log.
        /// </summary>
        private const int FehlerProgrammabbruch = 20;

        /// <summary>
        /// Return code of SicherungWiederherstellen on success.
        /// </summary>
        private const int Ok = 0;

        /// <summary>
        /// Source of every key lookup (file, section, key) made on the description and certificate
        /// files.
        /// </summary>
        private readonly Konfiguration _konfiguration;

        #endregion private Elemente

        #region öffentliche Elemente

        /// <summary>
        /// Display name read from the backup's BACKUP/NAME entry; SicherungWiederherstellen
        /// replaces it when a non-empty name is passed in.
        /// </summary>
        public String Bezeichnung { get; private set; }

        /// <summary>
        /// Folder name stored in the backup (BACKUP/ZERTIFIKAT), used as the default target below
        /// the certificate base directory.
        /// </summary>
        private String VerzeichnisName { get; set; }

        /// <summary>
        /// Encrypted security question from the backup's SECURE section, passed on unchanged to
        /// SetzeZertifikat.
        /// </summary>
        private VerschlWort Sicherheitsfrage { get; } = new VerschlWort();

        /// <summary>
        /// Encrypted security answer from the backup's SECURE section, passed on unchanged to
        /// SetzeZertifikat.
        /// </summary>
        private VerschlWort Sicherheitsantwort { get; } = new VerschlWort();

        /// <summary>
        /// ID (TCANTRAG/BN) of the certificate inside the backup; it is compared with the IDs of
        /// existing directories.
        /// </summary>
        public String IdSicherung { get; private set; }

        /// <summary>
        /// Encrypted password (TCANTRAG/PWD) of the certificate inside the backup, needed to read
        /// its status.
        /// </summary>
        private VerschlWort KennwortSicherung { get; set; }

        /// <summary>
        /// ID of the certificate in the target directory. It is set only when that directory
        /// exists.
        /// </summary>
        private String IdZiel { get; set; }

        /// <summary>
        /// Status of the certificate inside the backup, set by RestoreInTmpVerzeichnis.
        /// </summary>
        private KonfigurationsEnum StatusSicherung { get; set; }

        /// <summary>
        /// Status of the target directory; it is NichtExistierendOderLeer when the directory is
        /// missing.
        /// </summary>
        private KonfigurationsEnum StatusZiel { get; set; }

        #endregion öffentliche Elemente

        #region Konstruktor
        //-----------------------------------------------------------------------------
        // Konstruktor
        //-----------------------------------------------------------------------------

        public Restore(Konfiguration konfiguration)
        {
            // Only the configuration reader is stored; all other state is filled by the restore
            // methods.
            _konfiguration = konfiguration;
        }
        #endregion Konstruktor

        #region public Methoden

        //-----------------------------------------------------------------------------
        // Ermittelt das Zieverzeichnis für eine dakota-Sicherung
        //-----------------------------------------------------------------------------
        public string ErmittleZielVerzeichnis(string backupDatei, out string err)
        {
            // The base directory depends on the program variant; every candidate directory is
            // looked for directly below it.
            String basisVerzeichnis = FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante);

            // Checks that the base directory and the backup file both exist before anything is
            // unpacked.
            if (!ParameterFuerErmittleZielverzeichnisGueltig(basisVerzeichnis, backupDatei, out err))
                return string.Empty;

            // Every return path below deletes this temporary folder again.
            String backupDir = Helper.GetTempDirectory();

            Backup backup;
            // Fills IdSicherung, KennwortSicherung, VerzeichnisName and StatusSicherung, which the
            // loop below relies on.
            if (!RestoreInTmpVerzeichnis(out backup, FunktionenCore.ProgrammLogger, backupDatei, backupDir, out err))
            {
                Helper.DeleteDirectory(backupDir, true);
                return string.Empty;
            }

            String[] verzeichnisListe;
            try
            {
                // The wildcard finds every name that contains Zert; the regex below narrows the
                // list.
                verzeichnisListe = Directory.GetDirectories(basisVerzeichnis, "*Zert*");
            }
            catch (Exception ex)
            {
                err = String.Format("Der Zugriff auf das Verzeichnis \"{0}\" ist nicht möglich! {1}", basisVerzeichnis, ex.Message);
                Helper.DeleteDirectory(backupDir, true);
                return string.Empty;
            }

            // Keeps only folders named Zert followed by a number without a leading zero and
            // without a suffix, for example Zert1 or Zert12, but not Zert0, Zert01 or ZertAlt.
            Regex reg = new Regex(@"\\Zert[1-9][0-9]*$", RegexOptions.IgnoreCase);
            var tmpVerzeichnisListe = verzeichnisListe.Where(verzeichnis => reg.IsMatch(verzeichnis)).ToList();

            reg = new Regex(@"\\Del_Zert[1-9][0-9]*$", RegexOptions.IgnoreCase);
            foreach (String verzeichnis in tmpVerzeichnisListe)
            {
                if (reg.IsMatch(verzeichnis))
                    continue;

                String datei = Path.Combine(verzeichnis, "Zert.???");

                // An error while reading any candidate's ID aborts the whole search rather than
                // skipping that folder.
                String id = _konfiguration.LeseWert(datei, "TCANTRAG", "BN", out err);
                if (!string.IsNullOrEmpty(err))
                {
                    Helper.DeleteDirectory(backupDir, true);
                    return string.Empty;
                }

                // Only a directory that already holds a certificate with the backup's ID can be
                // the target here; other directories are skipped.
                if (String.Compare(id, IdSicherung, StringComparison.CurrentCultureIgnoreCase) != 0)
                    continue;

                // Password of the existing certificate, needed to determine its status.
                VerschlWort wort = new VerschlWort { Verschluesselt = _konfiguration.LeseWert(datei, "TCANTRAG", "PWD", out err) };
                if (!string.IsNullOrEmpty(err))
                {
                    Helper.DeleteDirectory(backupDir, true);
                    return string.Empty;
                }

                ICryptProtokollierung protokollierung = new CryptProtokollierung(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, id, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);

                // Status of the existing certificate; a read error is treated as a corrupt
                // certificate and stops the import.
                ZertifikatsStatusEnum tmpStatus =
                    FunktionenCore.Crypt.ErmittleZertifikatsStatus(verzeichnis, id, wort, protokollierung, out String tmpErr);

                if (!String.IsNullOrEmpty(tmpErr))
                {
                    err = String.Format("Die Sicherung kann nicht importiert werden, da das Zertifikat unter \"{0}\" korrupt ist! {1}", verzeichnis, tmpErr);
                    Helper.DeleteDirectory(backupDir, true);
                    return string.Empty;
                }

                // From here on, logging and lookups use the backup's ID, which equals the existing
                // ID after the comparison above (ignoring case).
                protokollierung = new CryptProtokollierung(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, IdSicherung, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);

                String zertDir;
                try
                {
                    // The unpacked backup keeps its certificate in the Zert subfolder of the
                    // temporary folder.
                    zertDir = Path.Combine(backupDir, "Zert");
                }
                catch (Exception ex2)
                {
                    err = String.Format("Die Sicherung kann nicht importiert werden, da das temporäre Verzeichnis nicht ermittelt werden kann! {0}", ex2.Message);
                    Helper.DeleteDirectory(backupDir, true);
                    return string.Empty;
                }

                // Status of the certificate in the backup, read with the backup's own password.
                ZertifikatsStatusEnum status =
                    FunktionenCore.Crypt.ErmittleZertifikatsStatus(zertDir, IdSicherung, KennwortSicherung, protokollierung, out tmpErr);

                if (!String.IsNullOrEmpty(tmpErr))
                {
                    err = String.Format("Die Sicherung ist korrupt und  kann nicht importiert werden! {0}", tmpErr);
                    Helper.DeleteDirectory(backupDir, true);
                    return string.Empty;
                }

                // A fully configured existing certificate is never replaced by a backup that is
                // less than fully configured.
                if (tmpStatus == ZertifikatsStatusEnum.VollKonfiguriert && status != ZertifikatsStatusEnum.VollKonfiguriert)
                {
                    err = String.Format("Die Sicherung wird nicht importiert, da sich im Zielverzeichnis \"{0}\" ein fertig konfiguriertes Zertifikat befindet!",
                        verzeichnis);
                    Helper.DeleteDirectory(backupDir, true);
                    return string.Empty;
                }

                // Dakota reads the details with the RSASelbst prefix and the other variant with
                // EC768. If either detail or its expiry is missing, the expiry comparison below is
                // skipped.
                ZertifikatsDetails detail =
                    FunktionenCore.Crypt.LeseZertifikatDetails(verzeichnis, IdSicherung,
                        (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Dakota)
                            ? VerfahrensPraefixEnum.RSASelbst
                            : VerfahrensPraefixEnum.EC768, protokollierung,
                        out tmpErr);

                ZertifikatsDetails tmpDetail =
                    FunktionenCore.Crypt.LeseZertifikatDetails(zertDir, IdSicherung,
                        (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Dakota)
                            ? VerfahrensPraefixEnum.RSASelbst
                            : VerfahrensPraefixEnum.EC768, protokollierung,
                        out tmpErr);

                // Rejects the backup when the existing certificate is valid longer than the
                // backup's copy; equal expiry times pass.
                if (detail?.GueltigBis != null && tmpDetail?.GueltigBis != null && DateTime.Compare(detail.GueltigBis.Value, tmpDetail.GueltigBis.Value) > 0)
                {
                    err = String.Format("Die Sicherung wird nicht importiert, da sich im Zielverzeichnis \"{0}\" ein neueres Zertifikat befindet!",
                        verzeichnis);
                    Helper.DeleteDirectory(backupDir, true);
                    return string.Empty;
                }

                // Allows replacement when both statuses match, or when the backup is
                // VollKonfiguriert and the existing one is Abgelaufen, an Erneuerung state,
                // KonfigurationAngefordert or Konfiguriert, or when the backup is Abgelaufen and
                // the existing one is KonfigurationAngefordert, Abgelaufen, ErneuerungAngefordert
                // or ErneuerungRufNr. Any other pair moves on to the next directory.
                if (tmpStatus != status &&
                    (tmpStatus != ZertifikatsStatusEnum.Abgelaufen || status != ZertifikatsStatusEnum.VollKonfiguriert) &&
                    (tmpStatus != ZertifikatsStatusEnum.ErneuerungAngefordert || status != ZertifikatsStatusEnum.VollKonfiguriert) &&
                    (tmpStatus != ZertifikatsStatusEnum.ErneuerungRufNr || status != ZertifikatsStatusEnum.VollKonfiguriert) &&
                    (tmpStatus != ZertifikatsStatusEnum.ErneuerungZertifikat || status != ZertifikatsStatusEnum.VollKonfiguriert) &&
                    (tmpStatus != ZertifikatsStatusEnum.KonfigurationAngefordert || status != ZertifikatsStatusEnum.VollKonfiguriert) &&
                    (tmpStatus != ZertifikatsStatusEnum.Konfiguriert || status != ZertifikatsStatusEnum.VollKonfiguriert) &&
                    (tmpStatus != ZertifikatsStatusEnum.KonfigurationAngefordert || status != ZertifikatsStatusEnum.Abgelaufen) &&
                    (tmpStatus != ZertifikatsStatusEnum.Abgelaufen || status != ZertifikatsStatusEnum.Abgelaufen) &&
                    (tmpStatus != ZertifikatsStatusEnum.ErneuerungAngefordert || status != ZertifikatsStatusEnum.Abgelaufen) &&
                    (tmpStatus != ZertifikatsStatusEnum.ErneuerungRufNr || status != ZertifikatsStatusEnum.Abgelaufen)) continue;

                // The first matching directory wins, and later directories are not examined.
                FunktionenCore.ProgrammLogger.Info(String.Format("Sicherung unter \"{0}\" wiederherstellen", verzeichnis));
                Helper.DeleteDirectory(backupDir, true);
                return verzeichnis;
            }
            // No existing directory fits, so a new one is chosen by name.
            Helper.DeleteDirectory(backupDir, true);

            String tmpZielVerzeichnis;
            try
            {
                // Any exception from building the path is returned as a message instead of a
                // directory.
                tmpZielVerzeichnis = Path.Combine(basisVerzeichnis, VerzeichnisName);
            }
            catch (Exception ex)
            {
                err = String.Format("Die Sicherung kann nicht wiederhergestellt werden, da kein gültiges Verzeichnis ermittelt werden konnte! {0}", ex.Message);
                return string.Empty;
            }

            // Counts upward until a free name is found. For example, if the stored name Zert3 and
            // then Zert4 exist, the loop ends at Zert5. A failed number lookup is only logged as a
            // warning.
            while (Directory.Exists(tmpZielVerzeichnis))
            {
                int nummer = Helper.GetZertifikatsNummerVonPfadName(tmpZielVerzeichnis, out err);
                if (!string.IsNullOrEmpty(err))
                    FunktionenCore.ProgrammLogger.Warn(err);

                nummer++;

                tmpZielVerzeichnis = Path.Combine(basisVerzeichnis, "Zert" + nummer);
            }
            FunktionenCore.ProgrammLogger.Info(String.Format("Sicherung unter \"{0}\" wiederherstellen", tmpZielVerzeichnis));

            return tmpZielVerzeichnis;
        }

        //-----------------------------------------------------------------------------
        // Prüft, ob das übergebene Verzeichnis restore-fähig ist
        //-----------------------------------------------------------------------------
        public Konstanten.RestorePruefErgebnis PruefeZielverzeichnis(Logger logger, String zertifikatsBasisVerzeichnis, String backupDatei, String optionalesZielVerzeichnis, out String err)
        {
            // Unlike ErmittleZielVerzeichnis, this method returns a classification, so each early
            // exit maps to one RestorePruefErgebnis value.
            if (!ParameterPruefeZielverzeichnisGueltig(zertifikatsBasisVerzeichnis, backupDatei, optionalesZielVerzeichnis, out err))
                return Konstanten.RestorePruefErgebnis.Fehler;

            String backupDir = Helper.GetTempDirectory();

            Backup backup;
            if (!RestoreInTmpVerzeichnis(out backup, logger, backupDatei, backupDir, out err))
            {
                Helper.DeleteDirectory(backupDir, true);
                return Konstanten.RestorePruefErgebnis.Fehler;
            }

            // Without an explicit target, the backup's own folder name below the base directory is
            // checked.
            String zielVerzeichnis = String.IsNullOrEmpty(optionalesZielVerzeichnis) ? Path.Combine(zertifikatsBasisVerzeichnis, VerzeichnisName) : optionalesZielVerzeichnis;

            // Sets StatusZiel and, if the target exists, IdZiel.
            if (!ErmittleStatusDesZielverzeichnisses(backup, zielVerzeichnis, out err))
            {
                Helper.DeleteDirectory(backupDir, true);
                return Konstanten.RestorePruefErgebnis.Fehler;
            }

            // The IDs are compared only when the target held a certificate; the comparison is
            // ordinal and ignores case.
            if ((String.IsNullOrEmpty(IdZiel) == false) && String.Compare(IdSicherung, IdZiel, StringComparison.OrdinalIgnoreCase) != 0)
            {
                Helper.DeleteDirectory(backupDir, true);
                return Konstanten.RestorePruefErgebnis.IdUnterschiedlich;
            }

            // Compares the enum values numerically, so a backup whose status ranks below the
            // target's is refused.
            if (StatusSicherung < StatusZiel)
            {
                Helper.DeleteDirectory(backupDir, true);
                return Konstanten.RestorePruefErgebnis.StatusSicherungIstNiedriger;
            }

            // A missing target skips the key comparison, and tmpErgebnis counts as true.
            Boolean tmpErgebnis = !Directory.Exists(zielVerzeichnis) || IstPrivaterSchluesselIdentisch(backupDir, zielVerzeichnis, out err);
            if (!String.IsNullOrEmpty(err))
            {
                Helper.DeleteDirectory(backupDir, true);
                return Konstanten.RestorePruefErgebnis.Fehler;
            }
            if (!tmpErgebnis)
            {
                Helper.DeleteDirectory(backupDir, true);
                return Konstanten.RestorePruefErgebnis.PrivaterSchluesselAbweichend;
            }

            // Looks for duplicate IDs only when the target lies below the base directory, by a
            // case-insensitive prefix match on the path string.
            if (zielVerzeichnis.StartsWith(zertifikatsBasisVerzeichnis, StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // Another Zert folder with the same ID makes the restore a duplicate; the
                    // target folder itself is skipped.
                    foreach (String verzeichnis in Directory.GetDirectories(zertifikatsBasisVerzeichnis, "Zert*"))
                    {
                        String datei = Path.Combine(verzeichnis, "Zert.???");

                        String id = _konfiguration.LeseWert(datei, "TCANTRAG", "BN", out err);
                        if (!string.IsNullOrEmpty(err))
                        {
                            Helper.DeleteDirectory(backupDir, true);
                            return Konstanten.RestorePruefErgebnis.Fehler;
                        }

                        if (String.Compare(IdSicherung, id, StringComparison.CurrentCultureIgnoreCase) != 0)
                            continue;

                        if (String.Compare(verzeichnis, zielVerzeichnis, StringComparison.CurrentCultureIgnoreCase) == 0)
                            continue;

                        Helper.DeleteDirectory(backupDir, true);
                        return Konstanten.RestorePruefErgebnis.IdBereitsVorhanden;
                    }
                }
                catch (Exception ex)
                {
                    err = String.Format("Der Zugriff auf das Verzeichnis \"{0}\" ist nicht möglich! {1}", zertifikatsBasisVerzeichnis, ex.Message);
                    Helper.DeleteDirectory(backupDir, true);
                    return Konstanten.RestorePruefErgebnis.Fehler;
                }
                try
                {
                    // Del_Zert folders are checked the same way, so an ID found in one of them
                    // also counts as already present.
                    foreach (String verzeichnis in Directory.GetDirectories(zertifikatsBasisVerzeichnis, "Del_Zert*"))
                    {
                        String datei = Path.Combine(verzeichnis, "Zert.???");

                        String id = _konfiguration.LeseWert(datei, "TCANTRAG", "BN", out err);
                        if (!string.IsNullOrEmpty(err))
                        {
                            Helper.DeleteDirectory(backupDir, true);
                            return Konstanten.RestorePruefErgebnis.Fehler;
                        }

                        if (String.Compare(IdSicherung, id, StringComparison.CurrentCultureIgnoreCase) != 0)
                            continue;

                        if (String.Compare(verzeichnis, zielVerzeichnis, StringComparison.CurrentCultureIgnoreCase) == 0)
                            continue;

                        Helper.DeleteDirectory(backupDir, true);
                        return Konstanten.RestorePruefErgebnis.IdBereitsVorhanden;
                    }
                }
                catch (Exception ex)
                {
                    err = String.Format("Der Zugriff auf das Verzeichnis \"{0}\" ist nicht möglich! {1}", zertifikatsBasisVerzeichnis, ex.Message);
                    Helper.DeleteDirectory(backupDir, true);
                    return Konstanten.RestorePruefErgebnis.Fehler;
                }
            }

            // Reaching this point means no check objected.
            Helper.DeleteDirectory(backupDir, true);
            return Konstanten.RestorePruefErgebnis.Ok;
        }
        #endregion public Methoden

        #region private Methoden
        //-----------------------------------------------------------------------------
        // Prüft, ob der private Schlüssel der Sicherungsdatei mit dem Zielverzeichnis
        // idependieren ist.
        //-----------------------------------------------------------------------------
        private bool IstPrivaterSchluesselIdentisch(String tmpVerzeichnis, String zielverzeichnis, out String err)
        {
            // Compares the key file of the backup's ID with the key file of the target's ID, both
            // under UserKeys. It relies on IdSicherung and IdZiel having been set by the earlier
            // steps.
            String datei = Path.Combine(Path.Combine(tmpVerzeichnis, "Zert\\UserKeys"), IdSicherung + ".akr");
            String zieldatei = Path.Combine(zielverzeichnis, "UserKeys");

            zieldatei = Path.Combine(zieldatei, IdZiel + ".akr");

            return Helper.DateiInhaltIdentisch(datei, zieldatei, out err);
        }

        //-----------------------------------------------------------------------------
        // Prüft, ob die übergebenen Parameter für die Methode
        // ErmittleZielverzeichnis gültig sind
        //-----------------------------------------------------------------------------
        private Boolean ParameterFuerErmittleZielverzeichnisGueltig(String zertifikatsBasisVerzeichnis, String backupDatei, out String err)
        {
            // Runs the same four checks as the first part of ParameterPruefeZielverzeichnisGueltig
            // and returns on the first one that fails.
            err = string.Empty;
            
            if (String.IsNullOrEmpty(zertifikatsBasisVerzeichnis))
            {
                err = "Das Zertifikatsbasisverzeichnis wurde nicht angegeben!";
                return false;
            }

            if (!Directory.Exists(zertifikatsBasisVerzeichnis))
            {
                err = String.Format("Das Verzeichnis \"{0}\" existiert nicht!", zertifikatsBasisVerzeichnis);
                return false;
            }

            if (String.IsNullOrEmpty(backupDatei))
            {
                err = "Die Sicherungsdatei wurde nicht angegeben!";
                return false;
            }

            if (!File.Exists(backupDatei))
            {
                err = String.Format("Die Sicherungsdatei \"{0}\" existiert nicht!", backupDatei);
                return false;
            }

            return true;
        }

        //-----------------------------------------------------------------------------
        // Prüft, ob die übergebenen Parameter der Methode 
        // PruefeZielverzeichnis gültig sind
        //-----------------------------------------------------------------------------
        private Boolean ParameterPruefeZielverzeichnisGueltig(String zertifikatsBasisVerzeichnis, String backupDatei, String optionalesZielVerzeichnis, out String err)
        {
            // Adds a path check for the optional target to the base checks; how an empty target is
            // judged depends on Helper.PathValid.
            err = string.Empty;
            if (String.IsNullOrEmpty(zertifikatsBasisVerzeichnis))
            {
                err = "Das Zertifikatsbasisverzeichnis wurde nicht angegeben!";
                return false;
            }

            if (!Directory.Exists(zertifikatsBasisVerzeichnis))
            {
                err = String.Format("Das Verzeichnis \"{0}\" existiert nicht!", zertifikatsBasisVerzeichnis);
                return false;
            }

            if (String.IsNullOrEmpty(backupDatei))
            {
                err = "Die Sicherungsdatei wurde nicht angegeben!";
                return false;
            }

            if (!File.Exists(backupDatei))
            {
                err = String.Format("Die Sicherungsdatei \"{0}\" existiert nicht!", backupDatei);
                return false;
            }

            if (!Helper.PathValid(optionalesZielVerzeichnis))
            {
                err = String.Format("Das Zielverzeichnis \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", optionalesZielVerzeichnis);
                return false;
            }

            return true;
        }

        //-----------------------------------------------------------------------------
        // Restore der Sicherungsdatei in ein temporäre zu erstellenden Verzeichnis
        //-----------------------------------------------------------------------------
        private Boolean RestoreInTmpVerzeichnis(out Backup backup, Logger logger, String backupDatei, String verzeichnis, out String err)
        {
            // Archive restore is turned off, so only the backup contents are unpacked into the
            // given folder.
            backup = new Backup(logger)
            {
                BackupDatei = backupDatei,
                RestoreZielVerzeichnis = verzeichnis,
                RestorMitArchiv = false
            };

            if (!backup.Restore())
            {
                err = backup.Fehlermeldung;
                return false;
            }

            // Has to run before the status lookup, because that lookup needs IdSicherung.
            if (!LeseBeschreibungsDatei(backup.RestoreZielVerzeichnis, out err))
            {
                return false;
            }

            // The status of the backup's certificate is read from the Zert subfolder of the
            // unpacked backup.
            StatusSicherung = backup.ErmittleStatusDesVerzeichnisses(IdSicherung, Path.Combine(backup.RestoreZielVerzeichnis, "Zert"), out err);

            if (!string.IsNullOrEmpty(err))
                return false;

            return true;
        }

        //-----------------------------------------------------------------------------
        // Liest die Beschreibungsdatei
        //-----------------------------------------------------------------------------
        private Boolean LeseBeschreibungsDatei(String verzeichnis, out String err)
        {
            // The description file is addressed with a three-character wildcard extension.
            String datei = Path.Combine(verzeichnis, "Sicherung.???");

            // The value is discarded; the read serves only to require that the ZERTIFIKAT/SELECTED
            // entry can be read.
            _konfiguration.LeseWert(datei, "ZERTIFIKAT",
                                              "SELECTED",
                                              out err);

            if (!string.IsNullOrEmpty(err))
                return false;

            Bezeichnung = _konfiguration.LeseWert(datei, "BACKUP",
                                              "NAME",
                                              out err);

            if (!string.IsNullOrEmpty(err))
                return false;

            VerzeichnisName = _konfiguration.LeseWert(datei, "BACKUP",
                                              "ZERTIFIKAT",
                                              out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            Sicherheitsfrage.Verschluesselt = _konfiguration.LeseWert(datei, "SECURE",
                                              "QUESTION",
                                              out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            Sicherheitsantwort.Verschluesselt = _konfiguration.LeseWert(datei, "SECURE",
                                              "ANSWER",
                                              out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // The certificate file sits in the zert subfolder of the unpacked backup, not next to
            // the description file.
            String dateiZertifikat = Path.Combine(verzeichnis, "zert");

            dateiZertifikat = Path.Combine(dateiZertifikat, "Zert.???");

            // The steps stop at the first read error. Properties already set keep their new
            // values, and the remaining ones keep their old values.
            IdSicherung = _konfiguration.LeseWert(dateiZertifikat, "TCANTRAG", "BN",
                                              out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            KennwortSicherung = new VerschlWort { Verschluesselt = _konfiguration.LeseWert(dateiZertifikat, "TCANTRAG", "PWD", out err) };
            return true;
        }

        //-----------------------------------------------------------------------------
        // Ermittelt den Status des Zielverzeichnisses
        // bzw. die Id der Zertifikatsdatei
        //-----------------------------------------------------------------------------
        private Boolean ErmittleStatusDesZielverzeichnisses(Backup backup, String zielverzeichnis, out string err)
        {
            // Resets StatusZiel first, so a missing target counts as NichtExistierendOderLeer and
            // as success.
            err = string.Empty;

            StatusZiel = KonfigurationsEnum.NichtExistierendOderLeer;

            if (!Directory.Exists(zielverzeichnis))
                return true;

            String datei = Path.Combine(zielverzeichnis, "Zert.???");

            // Reading the target's ID is a precondition for its status lookup below.
            IdZiel = _konfiguration.LeseWert(datei, "TCANTRAG", "BN",
                                              out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            StatusZiel = backup.ErmittleStatusDesVerzeichnisses(IdZiel, zielverzeichnis, out err);

            if (!string.IsNullOrEmpty(err))
                return false;

            return true;
        }
        #endregion private Methoden
        #region Aufrufe aus dakotaLaufwerksbuchstabenZuordner

        /// <summary>
        /// Full restore: it checks the parameters, requires that the given target equals the one
        /// ErmittleZielVerzeichnis picks, swaps the target's contents for the backup's Zert folder,
        /// and registers the certificate. It returns Ok (0) or FehlerProgrammabbruch (20).
        /// </summary>
        public int SicherungWiederherstellen(Logger logger, String backupDatei, String zielVerzeichnis,
                    String bezeichnung, out String err)
        {
            if (!ParameterFuerRestoreGueltig(logger, backupDatei, zielVerzeichnis, out err))
            {
                logger.Warn(err);
                return FehlerProgrammabbruch;
            }

            // A target path from which no certificate number can be read is refused before any
            // unpacking.
            if (!String.IsNullOrEmpty(zielVerzeichnis))
            {
                Helper.GetZertifikatsNummerVonPfadName(zielVerzeichnis, out err);

                if (!string.IsNullOrEmpty(err))
                    return FehlerProgrammabbruch;
            }

            // ErmittleZielVerzeichnis runs on a separate instance, so its fields stay there; this
            // instance's fields are filled by LeseBeschreibungsDatei below.
            Restore restore = new Restore(FunktionenCore.Konfiguration);

            String zielVerzeichnisTmp = restore.ErmittleZielVerzeichnis(backupDatei, out err);

            if (!string.IsNullOrEmpty(err))
            {
                logger.Warn(err);
                return FehlerProgrammabbruch;
            }

            // The caller's path must equal the computed one, ignoring case; for example, Zert4 is
            // refused when Zert5 was chosen.
            if (String.Compare(zielVerzeichnisTmp, zielVerzeichnis, StringComparison.OrdinalIgnoreCase) != 0)
            {
                err = String.Format("Das Zielverzeichnis \"{0}\" ist nicht zulässig!", zielVerzeichnis);
                return FehlerProgrammabbruch;
            }

            String backupDirPath = Helper.GetTempDirectory();

            // This time the backup is unpacked with the default archive setting, and its Zert
            // folder becomes the new content.
            Backup backup = new Backup(logger) { BackupDatei = backupDatei, RestoreZielVerzeichnis = backupDirPath };
            if (!backup.Restore())
            {
                err = backup.Fehlermeldung;
                logger.Warn(err);

                String err2;
                Helper.DeleteDirectory(backupDirPath, true, out err2);
                if (!string.IsNullOrEmpty(err2))
                    logger.Warn(err2);

                return FehlerProgrammabbruch;
            }

            if (!LeseBeschreibungsDatei(backupDirPath, out err))
            {
                logger.Warn(err);

                String err2;
                Helper.DeleteDirectory(backupDirPath, true, out err2);
                if (!string.IsNullOrEmpty(err2))
                    logger.Warn(err2);

                return FehlerProgrammabbruch;
            }

            // An explicit name from the caller takes precedence over the name stored in the
            // backup.
            if (!String.IsNullOrEmpty(bezeichnung))
                Bezeichnung = bezeichnung;

            // The old target is kept in a temporary folder until copying has succeeded and is
            // put back if emptying or copying fails.
            String zielSicherungPath = Helper.GetTempDirectory();
            // Remembers whether a target existed, so that StelleZielWiederHer knows whether there
            // is anything to put back.
            Boolean zielVorhanden = Directory.Exists(zielVerzeichnis);
            if (zielVorhanden && !Helper.CopyDirectory(zielVerzeichnis, zielSicherungPath, true, (List<string>)null, (List<string>)null, out err))
            {
                logger.Warn(err);
                Helper.DeleteDirectory(zielSicherungPath, true);
                Helper.DeleteDirectory(backupDirPath, true);
                return FehlerProgrammabbruch;
            }

            // The target is emptied before copying.
            if (!Helper.DeleteDirectory(zielVerzeichnis, true, out err))
            {
                logger.Warn(err);
                StelleZielWiederHer(logger, zielSicherungPath, zielVerzeichnis, zielVorhanden);
                Helper.DeleteDirectory(backupDirPath, true);
                return FehlerProgrammabbruch;
            }

            // Only the Zert subfolder of the unpacked backup is copied into the target.
            if (!Helper.CopyDirectory(Path.Combine(backupDirPath, "Zert"), zielVerzeichnis, true, (List<string>)null, (List<string>)null, out err))
            {
                logger.Warn(err);
                StelleZielWiederHer(logger, zielSicherungPath, zielVerzeichnis, zielVorhanden);

                String err2;
                Helper.DeleteDirectory(backupDirPath, true, out err2);
                if (!string.IsNullOrEmpty(err2))
                    logger.Warn(err2);

                return FehlerProgrammabbruch;
            }

            String err3;
            Helper.DeleteDirectory(backupDirPath, true, out err3);
            if (!string.IsNullOrEmpty(err3))
                logger.Warn(err3);
            // The saved copy of the old target is dropped once the new contents are in place.
            Helper.DeleteDirectory(zielSicherungPath, true);

            // Registration needs the proxy settings from the overall configuration.
            Zertifikate zertifikate = new Zertifikate(_konfiguration) { ProxyKonfiguration = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration };

            if (!zertifikate.SetzeZertifikat(zielVerzeichnis, Bezeichnung, Sicherheitsfrage, Sicherheitsantwort, out err))
            {
                logger.Warn(err);
                Helper.DeleteDirectory(zielVerzeichnis, true);
                return FehlerProgrammabbruch;
            }

            logger.Info(String.Format("Backupdatei \"{0}\" unter \"{1}\" wiederhergestellt", backupDatei, zielVerzeichnis));

            return Ok;
        }

        /// <summary>
        /// Removes the partly written target and copies the saved contents back if a target existed
        /// before. If that copy fails, the saved folder is kept and a warning is logged; otherwise
        /// the saved folder is deleted.
        /// </summary>
        private static void StelleZielWiederHer(Logger logger, String zielSicherungPath, String zielVerzeichnis, Boolean zielVorhanden)
        {
            String err;
            Helper.DeleteDirectory(zielVerzeichnis, true, out err);
            if (zielVorhanden && !Helper.CopyDirectory(zielSicherungPath, zielVerzeichnis, true, (List<string>)null, (List<string>)null, out err))
            {
                logger.Warn(err);
                return;
            }
            Helper.DeleteDirectory(zielSicherungPath, true);
        }

        /// <summary>
        /// The checks run in order and stop at the first failure. BackupDateiGueltig unpacks the
        /// backup, so it runs only after the cheaper checks have passed.
        /// </summary>
        private Boolean ParameterFuerRestoreGueltig(Logger logger, String backupDatei, String zielVerzeichnis, out String err)
        {
            if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVarianteEnum.Dakota && FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVarianteEnum.eXTrakom)
            {
                err = "Die dakota-Variante ist nicht festgelegt!";
                return false;
            }

            if (logger == null)
            {
                err = "Der Logger wurde nicht angegeben!";
                return false;
            }

            if (!File.Exists(backupDatei))
            {
                err = String.Format("Die Sicherungsdatei \"{0}\" existiert nicht!", backupDatei);
                return false;
            }

            if (!BackupDateiGueltig(backupDatei, out err))
                return false;

            if (String.IsNullOrEmpty(zielVerzeichnis))
            {
                err = "Das Zielverzeichnis wurde nicht angegeben!";
                return false;
            }

            if (!Helper.PathValid(zielVerzeichnis))
            {
                err = String.Format("Das Zielverzeichnis \"{0}\" enthält keinen gültigen Verzeichnisnamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", zielVerzeichnis);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the extension (.dag for Dakota, .dle otherwise) and then unpacks the backup into
        /// a temporary folder to inspect the ID. As a side effect, this fills the instance's backup
        /// properties.
        /// </summary>
        public Boolean BackupDateiGueltig(String backupDatei, out String err)
        {
            String erweiterung;
            try
            {
                erweiterung = Path.GetExtension(backupDatei);
            }
            catch (Exception ex)
            {
                err = String.Format("Die Erweiterung der Datei\"{0}\" kann nicht ermittelt werden! {1}", backupDatei, ex.Message);
                return false;
            }
            if (String.Compare(erweiterung, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Dakota ? ".dag" : ".dle", StringComparison.OrdinalIgnoreCase) != 0)
            {
                err = "Diese Datei ist keine Sicherungsdatei von " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + "!";
                return false;
            }

            String verzeichnis = Helper.GetTempDirectory();

            Backup backup;
            if (!RestoreInTmpVerzeichnis(out backup, FunktionenCore.ProgrammLogger, backupDatei, verzeichnis, out err))
            {
                Helper.DeleteDirectory(verzeichnis, true);
                return false;
            }

            if (!LeseBeschreibungsDatei(verzeichnis, out err))
            {
                Helper.DeleteDirectory(verzeichnis, true);
                return false;
            }
            if (String.IsNullOrEmpty(IdSicherung))
            {
                Helper.DeleteDirectory(verzeichnis, true);
                err = String.Format("Diese Datei ist keine Sicherungsdatei von " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + ", da sie nicht {0} enthält!", Variante.GetNameMitArtikelDerId(FunktionenCore.ProgrammArgumente.DakotaVariante));
                return false;
            }

            // The ID must have 8 characters for Dakota and 9 otherwise. For example, a 9-character
            // ID is refused under Dakota as belonging to the other variant.
            if ((IdSicherung.Length != (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Dakota ? 8 : 9)))
            {
                Helper.DeleteDirectory(verzeichnis, true);
                err = String.Format("Diese Datei ist keine Sicherungsdatei von " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + ", sondern von {0}!", FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Dakota ? Variante.GetName(Variante.DakotaVarianteEnum.Dakota) : Variante.GetName(Variante.DakotaVarianteEnum.eXTrakom));
                return false;
            }

            Int64 wert;
            // Int64.TryParse with its default style rejects letters, so 1234567A fails, while a
            // leading sign or surrounding whitespace would still parse.
            if (!Int64.TryParse(IdSicherung, out wert))
            {
                Helper.DeleteDirectory(verzeichnis, true);
                err = String.Format("Diese Datei ist keine Sicherungsdatei von " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + ", da {0} keine zulässige Nummer ist!", Variante.GetNameMitArtikelDerId(FunktionenCore.ProgrammArgumente.DakotaVariante));
                return false;
            }

            Helper.DeleteDirectory(verzeichnis, true);
            return true;
        }
        #endregion
    }
}
