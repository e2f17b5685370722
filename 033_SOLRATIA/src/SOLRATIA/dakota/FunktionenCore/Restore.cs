/*
 * Unpacks a certificate backup archive into a temporary directory, reads its description and the
 * certificate ID and password, and decides whether and where it may be restored below the system
 * certificate directory. BackupDateiGueltig, ErmittleZielVerzeichnis and PruefeZielverzeichnis
 * each unpack through RestoreInTmpVerzeichnis, inspect the result and delete the temporary
 * directory again. SicherungWiederherstellen copies the unpacked Zert folder over the target and
 * then registers it through Zertifikate.SetzeZertifikat. The instance carries state between steps:
 * LeseBeschreibungsDatei fills the backup ID, password, folder name, label, question and answer,
 * while RestoreInTmpVerzeichnis and ErmittleStatusDesZielverzeichnisses set the backup and target
 * statuses that later checks compare. TryGetCertificateStatusFromId derives a certificate's status
 * and validity from the crypt service or directly from PKCS#12 files.
 */
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using SOLRATIA.dakota.Backup;
using SOLRATIA.dakota.Common;
using SOLRATIA.dakota.Common.Exceptions;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.SolratiaFunctions;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Variante;

using static SOLRATIA.dakota.Konstanten.DakotaConstant;
using CertificateStatus = SOLRATIA.dakota.Crypt.CertificateStatus;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.FunktionenCore;

/// <summary>
/// Stellt Funktionen für die Sicherung und Wiederherstellung bereit
/// </summary>
public class Restore
{
    #region Properties

    /// <summary>
    /// Ruft die Bezeichnung des Zertifikats ab.
    /// </summary>
    /// <value>
    /// Die Bezeichnung des Zertifikats.
    /// </value>
    public string Bezeichnung { get; private set; } = string.Empty;

    /// <summary>
    /// Ruft die ID für die Sicherung ab.
    /// </summary>
    /// <value>
    /// Die ID für die Sicherung.
    /// </value>
    public string IdSicherung { get; private set; } = string.Empty;

    /// <summary>
    /// Ruft die ID für das Ziel ab.
    /// </summary>
    /// <value>
    /// Die ID für das Ziel.
    /// </value>
    private string IdZiel { get; set; } = string.Empty;

    /// <summary>
    /// Ruft das Kennwort für die Sicherung ab.
    /// </summary>
    /// <value>
    /// Das Kennwort für die Sicherung.
    /// </value>
    private VerschlWort KennwortSicherung { get; set; } = new(string.Empty);

    /// <summary>
    /// Certificate folder name stored in the backup description; ErmittleZielVerzeichnis and
    /// PruefeZielverzeichnis join it to the certificate base directory to propose or check a
    /// target.
    /// </summary>
    private string VerzeichnisName { get; set; } = string.Empty;

    #endregion
    #region Constructors

    /// <summary>
    /// Initialisiert eine neue Instanz der <see cref="Restore"/> Klasse.
    /// </summary>
    /// <param name="serviceProvider"></param>
    /// <param name="getSystemVerzeichnis"></param>
    /// <param name="cryptServices"></param>
    /// <param name="helper"></param>
    /// <param name="konfigHelper"></param>
    /// <exception cref="ArgumentNullException"></exception>
    public Restore(IServiceProvider serviceProvider, IGetSystemVerzeichnis getSystemVerzeichnis, CryptServices.CryptServices cryptServices, Helper.Helper helper, KonfigHelper konfigHelper)
    {
        // Every dependency is required. The logger is resolved from the service provider rather
        // than injected, so GetRequiredService throws if ILogger<Restore> is not registered. The
        // question and answer objects are created once here; LeseBeschreibungsDatei later only
        // overwrites their encrypted values, so they hold the values of the last backup
        // description that was read.
        ArgumentNullException.ThrowIfNull(serviceProvider);
        ArgumentNullException.ThrowIfNull(getSystemVerzeichnis);
        ArgumentNullException.ThrowIfNull(cryptServices);
        ArgumentNullException.ThrowIfNull(helper);
        ArgumentNullException.ThrowIfNull(konfigHelper);

        ServiceProvider = serviceProvider;
        GetSystemVerzeichnis = getSystemVerzeichnis;
        CryptServices = cryptServices;
        Helper = helper;
        KonfigHelper = konfigHelper;
        Logger = ServiceProvider.GetRequiredService<ILogger<Restore>>();
        Sicherheitsfrage = new VerschlWort();
        Sicherheitsantwort = new VerschlWort();
    }

    #endregion
    #region Properties

    public IGetSystemVerzeichnis GetSystemVerzeichnis { get; }
    private CryptServices.CryptServices CryptServices { get; }
    private Helper.Helper Helper { get; }
    private KonfigHelper KonfigHelper { get; }
    private ILogger<Restore> Logger { get; }
    private IServiceProvider ServiceProvider { get; }
    private VerschlWort Sicherheitsantwort { get; }
    private VerschlWort Sicherheitsfrage { get; }
    /// <summary>
    /// Configuration status of the unpacked backup, set in RestoreInTmpVerzeichnis, and of the
    /// target folder, set in ErmittleStatusDesZielverzeichnisses. PruefeZielverzeichnis refuses a
    /// restore when the backup's status compares lower than the target's.
    /// </summary>
    private ConfigurationStatus StatusSicherung { get; set; }
    private ConfigurationStatus StatusZiel { get; set; }

    #endregion
    #region Methods

    /// <summary>
    /// Prüft ob die Datei eine gültige Backupdatei ist.
    /// </summary>
    /// <param name="backupDatei">Zu prüfende Datei.</param>
    /// <param name="err">Fehlermeldung.</param>
    /// <returns>Gibt <c>True</c> falls die Datei gültig ist, anderfalls <c>False</c>.</returns>
    public bool BackupDateiGueltig(string backupDatei, out string err)
    {
        string extension;
        try
        {
            // Any exception from reading the extension is reported through err and false rather
            // than thrown to the caller.
            extension = Path.GetExtension(backupDatei);
        }
        catch (Exception ex)
        {
            err = $"Die Erweiterung der Datei\"{backupDatei}\" kann nicht ermittelt werden! {ex.Message}";
            return false;
        }

        // The required extension depends on the variant, .dag for AG and .dle for every other
        // variant, and case is ignored, so "BACKUP.DAG" passes under AG. The variant is read from
        // the static FunktionenCore.GetSystemVerzeichnis, not from the injected property.
        if (!string.Equals(extension, FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? ".dag" : ".dle", StringComparison.OrdinalIgnoreCase))
        {
            err = $"Diese Datei ist keine Sicherungsdatei von {FunktionenCore.GetSystemVerzeichnis.Variante.Name}!";
            return false;
        }

        // The archive is unpacked only for inspection, and each return path below deletes this
        // temporary directory again.
        string tempVerzeichnis = Helper.GetTempDirectory();

        if (!RestoreInTmpVerzeichnis(out _, backupDatei, tempVerzeichnis, out err))
        {
            Helper.DeleteDirectory(tempVerzeichnis, true);
            return false;
        }

        // RestoreInTmpVerzeichnis has already read the description once. Reading it again repeats
        // the assignment of IdSicherung and the other description properties, which remain set on
        // the instance after this method returns.
        if (!LeseBeschreibungsDatei(tempVerzeichnis, out err))
        {
            Helper.DeleteDirectory(tempVerzeichnis, true);
            return false;
        }

        if (string.IsNullOrWhiteSpace(IdSicherung))
        {
            Helper.DeleteDirectory(tempVerzeichnis, true);
            err = $"Diese Datei ist keine Sicherungsdatei von {FunktionenCore.GetSystemVerzeichnis.Variante.Name}, da sie nicht {FunktionenCore.GetSystemVerzeichnis.Variante.ArtikelUndIdBezeichnung} enthält!";
            return false;
        }

        // The ID length separates the variants here: 8 characters are expected for AG and 9
        // otherwise. Any other length is reported as a backup of the other variant, so a
        // 9-character ID under AG produces the message naming the LE variant.
        if (IdSicherung.Length != (FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? 8 : 9))
        {
            Helper.DeleteDirectory(tempVerzeichnis, true);
            err = $"Diese Datei ist keine Sicherungsdatei von {FunktionenCore.GetSystemVerzeichnis.Variante.Name}, sondern von {(FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? Variante.Variante.DakotaLE.Name : Variante.Variante.DakotaAG.Name)}!";
            return false;
        }

        Helper.DeleteDirectory(tempVerzeichnis, true);
        return true;
    }

    /// <summary>
    /// Ermitteln wohin die Sicherung wiederhergestellt werden kann.
    /// </summary>
    /// <param name="backupDatei">Pfad zu der Sicherungsdatei.</param>
    /// <param name="err">Ein evtuell aufgetretener Fehler.</param>
    /// <returns>Das Zielverzeichnis für Weiterverarbeitung.</returns>
    public string ErmittleZielVerzeichnis(string backupDatei, out string err)
    {
        Logger.LogInformation("Ermittle Zielverzeichnis für die Backupdatei \"{BackupDatei}\"", backupDatei);

        err = string.Empty;

        // The base directory is taken from the static FunktionenCore.GetSystemVerzeichnis. It is
        // both the place that is searched for existing certificate folders and the parent of a
        // newly proposed folder.
        string zertifikatsBasisVerzeichnis = FunktionenCore.GetSystemVerzeichnis.Path;

        if (!ParameterFuerErmittleZielverzeichnisGueltig(zertifikatsBasisVerzeichnis, backupDatei, out err))
        {
            return string.Empty;
        }

        string tempVerzeichnis = Helper.GetTempDirectory();

        // Unpacking also fills IdSicherung, KennwortSicherung, VerzeichnisName and
        // StatusSicherung, which the rest of this method relies on. On every failure below,
        // FehlerUndAufräumen deletes the temporary directory and the empty string tells the caller
        // that no target was found.
        if (!RestoreInTmpVerzeichnis(out Backup.Backup backup, backupDatei, tempVerzeichnis, out err))
        {
            return FehlerUndAufräumen(tempVerzeichnis);
        }

        string zertPath;
        try
        {
            zertPath = Path.Combine(tempVerzeichnis, "Zert");
        }
        catch (Exception ex)
        {
            err = $"Die Sicherung kann nicht importiert werden, da das temporäre Verzeichnis nicht ermittelt werden kann! {ex.Message}";
            return FehlerUndAufräumen(tempVerzeichnis);
        }

        // The three request timestamps come from the same section of the unpacked description. Any
        // read that reports an error aborts the method, and null values only feed the status
        // fallback below.
        DateTime? created = KonfigHelper.LeseWertDateTime(Path.Combine(tempVerzeichnis, "Sicherung.ini"), "TCANTRAG", "CREATED", out err);

        if (!err.IsEmpty())
        {
            return FehlerUndAufräumen(tempVerzeichnis);
        }

        DateTime? confirmed = KonfigHelper.LeseWertDateTime(Path.Combine(tempVerzeichnis, "Sicherung.ini"), "TCANTRAG", "CONFIRMED", out err);

        if (!err.IsEmpty())
        {
            return FehlerUndAufräumen(tempVerzeichnis);
        }

        DateTime? released = KonfigHelper.LeseWertDateTime(Path.Combine(tempVerzeichnis, "Sicherung.ini"), "TCANTRAG", "RELEASED", out err);

        if (!err.IsEmpty())
        {
            return FehlerUndAufräumen(tempVerzeichnis);
        }

        // The certificate inside the unpacked Zert folder is evaluated with the backup's own ID
        // and decrypted password; a null result aborts with the reason prefixed.
        ZertifikatsDetails zertifikatsStatus = TryGetCertificateStatusFromId(zertPath, IdSicherung, KennwortSicherung, out err);
        if (zertifikatsStatus == null)
        {
            err = $"Die Sicherung unter \"{zertPath}\" kann nicht importiert werden, da der Status des Zertifikat unter \"{zertPath}\" nicht bestimmt werden kann! {err}";
            return FehlerUndAufräumen(tempVerzeichnis);
        }
        // When the certificate cannot be classified, the timestamps decide. Created and confirmed
        // but not released means ZertifizierungsAntwortNichtEingelesen, and every other
        // combination means ZertifizierungsAntragNichtGestellt. For example, only CREATED set
        // gives ZertifizierungsAntragNichtGestellt.
        if (zertifikatsStatus.CertificateStatus == CertificateStatus.Unbekannt)
        {
            if (created != null && confirmed != null && released == null)
            {
                zertifikatsStatus.CertificateStatus = CertificateStatus.ZertifizierungsAntwortNichtEingelesen;
            }
            else
            {
                zertifikatsStatus.CertificateStatus = CertificateStatus.ZertifizierungsAntragNichtGestellt;
            }
        }

        // A fully configured certificate whose validity window does not contain the current local
        // time becomes Abgelaufen. Such a backup then counts as not fully configured in the
        // comparison with an existing target below.
        if (zertifikatsStatus.CertificateStatus == CertificateStatus.FertigKonfiguriert && (zertifikatsStatus.GueltigBis < DateTime.Now || zertifikatsStatus.GueltigVon > DateTime.Now))
        {
            zertifikatsStatus.CertificateStatus = CertificateStatus.Abgelaufen;
        }

        string[] zertifikatsVerzeichnisse;
        try
        {
            // Only the direct subfolders of the base directory are listed; nested folders are not
            // searched.
            zertifikatsVerzeichnisse = Directory.GetDirectories(zertifikatsBasisVerzeichnis);
        }
        catch (Exception ex)
        {
            err = $"Der Zugriff auf das Verzeichnis \"{zertifikatsBasisVerzeichnis}\" ist nicht möglich! {ex.Message}";
            return FehlerUndAufräumen(tempVerzeichnis);
        }

        // Only folders ending in "Zert" (in any case) followed by a number without leading zero are considered,
        // e.g. "Zert3" or "Zert12", but not "Zert0" or "Zert01".
        Regex reg = new(@"[\\/]Zert[1-9][0-9]*$", RegexOptions.IgnoreCase);

        // Directory.GetDirectories returns paths prefixed with the base directory, so the
        // separator in the pattern matches the one in front of the folder name.
        IEnumerable<string> verzeichnisse = zertifikatsVerzeichnisse.Where(v => reg.IsMatch(v)).ToList();

        // The pattern is anchored on "\Del_Zert", while the folders reaching this loop already end
        // in "\ZertN"; either directory separator is accepted.
        reg = new Regex(@"[\\/]Del_Zert[1-9][0-9]*$", RegexOptions.IgnoreCase);
        // The first folder whose Zert.ini carries the backup's ID decides the outcome; the ID is
        // compared case-insensitively in the current culture. A read error reported for any folder
        // visited before that one aborts the whole search.
        foreach (string verzeichnis in verzeichnisse)
        {
            if (!reg.IsMatch(verzeichnis))
            {
                string zertIni = Path.Combine(verzeichnis, "Zert.ini");

                string verzeichnisId = KonfigHelper.LeseWert(zertIni, "TCANTRAG", "BN", out err);

                if (!err.IsEmpty())
                {
                    return FehlerUndAufräumen(tempVerzeichnis);
                }

                if (string.Equals(verzeichnisId, IdSicherung, StringComparison.CurrentCultureIgnoreCase))
                {
                    // The target's encrypted password is read from its own Zert.ini, so the target
                    // certificate is opened with its own password and not with the backup's.
                    VerschlWort pwd = new()
                    {
                        Verschluesselt = KonfigHelper.LeseWert(zertIni, "TCANTRAG", "PWD", out err)
                    };

                    if (!err.IsEmpty())
                    {
                        return FehlerUndAufräumen(tempVerzeichnis);
                    }

                    ZertifikatsDetails zielZertifikatsStatus = TryGetCertificateStatusFromId(verzeichnis, verzeichnisId, pwd, out err);
                    if (zielZertifikatsStatus == null)
                    {
                        err = $"Die Sicherung kann nicht importiert werden, da das Zertifikat unter \"{verzeichnis}\" korrupt ist! {err}";
                        return FehlerUndAufräumen(tempVerzeichnis);
                    }

                    // A working certificate may not be replaced by one that is not fully
                    // configured, and this includes a backup downgraded to Abgelaufen above.
                    if (zielZertifikatsStatus.CertificateStatus == CertificateStatus.FertigKonfiguriert && zertifikatsStatus.CertificateStatus != CertificateStatus.FertigKonfiguriert)
                    {
                        err = $"Die Sicherung wird nicht importiert, da sich im Zielverzeichnis \"{verzeichnis}\" ein fertig konfiguriertes Zertifikat befindet!";
                        return FehlerUndAufräumen(tempVerzeichnis);
                    }

                    // A target certificate that stays valid beyond the backup's end date is kept.
                    // With equal end dates, the backup may overwrite the folder.
                    if (zielZertifikatsStatus?.GueltigBis > zertifikatsStatus?.GueltigBis)
                    {
                        err = $"Die Sicherung wird nicht importiert, da sich im Zielverzeichnis \"{verzeichnis}\" ein neueres Zertifikat befindet!";
                        return FehlerUndAufräumen(tempVerzeichnis);
                    }

                    Logger.LogInformation("Sicherung in \"{Verzeichnis}\" wiederherstellen", verzeichnis);
                    Helper.DeleteDirectory(tempVerzeichnis, true);
                    // The existing folder with the same ID becomes the target, so the restore
                    // replaces it in place instead of creating a new folder.
                    return verzeichnis;
                }
            }
        }

        // No folder carries the ID, so a new name is built from the backup's folder name
        // normalised by Capitalize; for example, "ZERT7" becomes "Zert7".
        string targetVerzeichnis = Path.Combine(zertifikatsBasisVerzeichnis, Capitalize(VerzeichnisName));
        // The folder name comes from the archive. A value such as "..\Other" resolves outside the
        // base directory and is refused before any directory is proposed.
        if (!LiegtInVerzeichnis(zertifikatsBasisVerzeichnis, targetVerzeichnis))
        {
            err = $"Die Sicherung kann nicht importiert werden, da der Verzeichnisname \"{VerzeichnisName}\" außerhalb von \"{zertifikatsBasisVerzeichnis}\" liegt!";
            return FehlerUndAufräumen(tempVerzeichnis);
        }

        // Existing names are skipped by reading the number from the current candidate and trying
        // the next one; with Zert7 and Zert8 present, the loop ends at Zert9. A number that cannot
        // be read is only logged, and the returned value plus one is still used.
        while (Directory.Exists(targetVerzeichnis))
        {
            int num = Helper.GetZertifikatsNummerVonPfadName(targetVerzeichnis, out err);
            if (!err.IsEmpty())
            {
                Logger.LogWarning("{Warning}", err);
            }

            num += 1;

            targetVerzeichnis = Path.Combine(zertifikatsBasisVerzeichnis, $"Zert{num}");
        }

        Logger.LogInformation("Sicherung in \"{Verzeichnis}\" wiederherstellen", targetVerzeichnis);
        Helper.DeleteDirectory(tempVerzeichnis, true);

        return targetVerzeichnis;
    }

    /// <summary>
    /// Prüft das Zielverzeichnis.
    /// </summary>
    /// <param name="zertifikatsBasisVerzeichnis">Verzeichnis in dem die Zertifikate gespeichert sind</param>
    /// <param name="backupDatei">Sicherungsdatei um zu prüfen</param>
    /// <param name="optionalesZielVerzeichnis">Das Zielverzeichnis das geprüft werden soll</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>Das Ergebnis der Prüfung.</returns>
    public RestorePruefErgebnis PruefeZielverzeichnis(string zertifikatsBasisVerzeichnis, string backupDatei, string optionalesZielVerzeichnis, out string err)
    {
        // The parameters are checked before anything is unpacked, and each later return deletes
        // the temporary directory.
        if (!ParameterPruefeZielverzeichnisGueltig(zertifikatsBasisVerzeichnis, backupDatei, optionalesZielVerzeichnis, out err))
        {
            return RestorePruefErgebnis.Fehler;
        }

        string tempVerzeichnis = Helper.GetTempDirectory();

        // Unpacking sets IdSicherung, VerzeichnisName and StatusSicherung, which the checks below
        // compare against the target.
        if (!RestoreInTmpVerzeichnis(out Backup.Backup backup, backupDatei, tempVerzeichnis, out err))
        {
            Helper.DeleteDirectory(tempVerzeichnis, true);
            return RestorePruefErgebnis.Fehler;
        }

        // The containment check applies only when the caller gives no explicit target, because
        // only then does the archive's folder name form the path.
        if (string.IsNullOrEmpty(optionalesZielVerzeichnis) && !LiegtInVerzeichnis(zertifikatsBasisVerzeichnis, Path.Combine(zertifikatsBasisVerzeichnis, VerzeichnisName)))
        {
            err = $"Der Verzeichnisname \"{VerzeichnisName}\" der Sicherung liegt außerhalb von \"{zertifikatsBasisVerzeichnis}\"!";
            Helper.DeleteDirectory(tempVerzeichnis, true);
            return RestorePruefErgebnis.Fehler;
        }

        string ziel = optionalesZielVerzeichnis.IfEmpty(Path.Combine(zertifikatsBasisVerzeichnis, VerzeichnisName));

        // Reads the target's ID and status into IdZiel and StatusZiel. A target directory that
        // does not exist yields KeinDateiVorhanden and is not an error.
        if (!ErmittleStatusDesZielverzeichnisses(backup, ziel, out err))
        {
            Helper.DeleteDirectory(tempVerzeichnis, true);
            return RestorePruefErgebnis.Fehler;
        }

        // The checks run in a fixed order, and the first that fails decides the result: different
        // IDs, then a lower backup status, then the same ID in another folder. A target without a
        // readable ID is not treated as having a different ID.
        if (!string.IsNullOrWhiteSpace(IdZiel) && !string.Equals(IdSicherung, IdZiel, StringComparison.OrdinalIgnoreCase))
        {
            Helper.DeleteDirectory(tempVerzeichnis, true);
            return RestorePruefErgebnis.IdsSindVerschieden;
        }

        // This relies on the ordering of the ConfigurationStatus values: a backup whose status
        // compares lower than the target's would set the target back.
        if (StatusSicherung < StatusZiel)
        {
            Helper.DeleteDirectory(tempVerzeichnis, true);
            return RestorePruefErgebnis.StatusDerSicherungIstNiedriger;
        }

        // The search for duplicates runs only for targets whose path string starts with the base
        // directory. This is a plain case-insensitive prefix test on the strings as given, not a
        // full-path comparison.
        if (ziel.StartsWith(zertifikatsBasisVerzeichnis, StringComparison.OrdinalIgnoreCase))
        {
            try
            {
                // Both Zert folders and Del_Zert folders are searched, so an ID found in a
                // Del_Zert folder also blocks a restore into a different folder.
                string[] pattern = ["Zert*", "Del_Zert*"];

                foreach (string p in pattern)
                {
                    string[] verzeichnisse = Directory.GetDirectories(zertifikatsBasisVerzeichnis, p);

                    foreach (string verzeichnis in verzeichnisse)
                    {
                        string zertIni = Path.Combine(verzeichnis, "Zert.ini");

                        string verzeichnisId = KonfigHelper.LeseWert(zertIni, "TCANTRAG", "BN", out err);

                        if (!err.IsEmpty())
                        {
                            Helper.DeleteDirectory(tempVerzeichnis, true);
                            return RestorePruefErgebnis.Fehler;
                        }

                        // Folder paths are compared as plain strings, so the target must be
                        // spelled the way Directory.GetDirectories returns it to count as the same
                        // folder. A trailing separator on ziel makes the two differ.
                        if (string.Equals(IdSicherung, verzeichnisId, StringComparison.CurrentCultureIgnoreCase) && !string.Equals(verzeichnis, ziel, StringComparison.CurrentCultureIgnoreCase))
                        {
                            Helper.DeleteDirectory(tempVerzeichnis, true);
                            return RestorePruefErgebnis.IdInAnderemVerzeichnis;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                err = $"Der Zugriff auf das Verzeichnis \"{zertifikatsBasisVerzeichnis}\" ist nicht möglich! {ex.Message}";
                Helper.DeleteDirectory(tempVerzeichnis, true);
                return RestorePruefErgebnis.Fehler;
            }
        }

        Helper.DeleteDirectory(tempVerzeichnis, true);

        return RestorePruefErgebnis.Ok;
    }

    /// <summary>
    /// Die Backupdatei wird in das gewünschte Verzeichnis wiederhergestellt.
    /// </summary>
    /// <param name="backupDatei">Backupdatei</param>
    /// <param name="zielVerzeichnis">Zielverzeichnis</param>
    /// <param name="bezeichnung">Optionale Bezeichnung des Zertifikats</param>
    /// <param name="entpacktesBackupVerzeichnis">Optionales Verzeichnis mit der bereits entpackten Sicherung</param>
    /// <param name="err">Ein evtuell aufgetretener Fehler.</param>
    /// <returns><c>0</c> bei erfolgreichem Restore, ansonsten <c>20</c>.</returns>
    public int SicherungWiederherstellen(string backupDatei, string zielVerzeichnis, string bezeichnung, string entpacktesBackupVerzeichnis, out string err)
    {
        Logger.LogInformation("Wiederherstellen der Backupdatei \"{BackupDatei}\" unter \"{ZielVerzeichnis}\"", backupDatei, zielVerzeichnis);

        // Every failure returns 20 with the reason in err. The method returns 0 only after the
        // certificate has been registered.
        if (!ParameterFuerRestoreGueltig(backupDatei, zielVerzeichnis, out err))
        {
            Logger.LogError("{Fehler}", err);
            return 20;
        }

        // The target must be a path from which GetZertifikatsNummerVonPfadName reads a number
        // without error; otherwise nothing is unpacked or moved.
        if (!string.IsNullOrWhiteSpace(zielVerzeichnis))
        {
            Helper.GetZertifikatsNummerVonPfadName(zielVerzeichnis, out err);
            if (!err.IsEmpty())
            {
                Logger.LogError("{Fehler}", err);
                return 20;
            }
        }

        // A caller that has already unpacked the archive passes that directory to avoid a second
        // unpack. Because deleteTemp stays false, such a directory is used as is and left in place
        // afterwards.
        string tempVerzeichnis = entpacktesBackupVerzeichnis;
        bool deleteTemp = false;

        try
        {
            if (string.IsNullOrWhiteSpace(tempVerzeichnis))
            {
                tempVerzeichnis = Helper.GetTempDirectory();
                // Only a directory created here is removed again in the finally block.
                deleteTemp = true;

                if (!RestoreInTmpVerzeichnis(out _, backupDatei, tempVerzeichnis, out err))
                {
                    Logger.LogError("{Fehler}", err);
                    Helper.DeleteDirectory(tempVerzeichnis, true);
                    return 20;
                }
            }

            // The description is read even after RestoreInTmpVerzeichnis, so a caller-provided
            // directory also fills the ID, label, question and answer.
            if (!LeseBeschreibungsDatei(tempVerzeichnis, out err))
            {
                Logger.LogError("{Fehler}", err);
                return 20;
            }

            // An explicit label overrides the label from the description. It must be applied after
            // LeseBeschreibungsDatei, which overwrites Bezeichnung.
            if (!string.IsNullOrWhiteSpace(bezeichnung))
            {
                Bezeichnung = bezeichnung;
            }

            // The old target is set aside only after the backup has been unpacked and read; it is
            // put back if the copy fails and removed once the copy succeeded.
            string altVerzeichnis = string.Empty;
            if (Directory.Exists(zielVerzeichnis))
            {
                // The old folder is renamed beside the target with a GUID suffix in "N" format,
                // which is 32 hex digits without hyphens, so "Zert3" becomes "Zert3_" followed by
                // those digits. A trailing separator is trimmed first so the suffix attaches to
                // the folder name itself.
                altVerzeichnis = Path.TrimEndingDirectorySeparator(zielVerzeichnis) + "_" + Guid.NewGuid().ToString("N");
                try
                {
                    // If the rename fails, nothing has been changed yet and the method returns 20.
                    Directory.Move(zielVerzeichnis, altVerzeichnis);
                }
                catch (Exception ex)
                {
                    err = $"Das Verzeichnis \"{zielVerzeichnis}\" kann nicht geleert werden! {ex.Message}";
                    Logger.LogError("{Fehler}", err);
                    return 20;
                }
            }

            // Only the Zert subfolder of the unpacked archive goes to the target. Other files stay
            // in the temporary directory unless ImportAdditionalFile copies them.
            if (!Helper.CopyDirectory(Path.Combine(tempVerzeichnis, "Zert"), zielVerzeichnis, true, null, null, out err))
            {
                Logger.LogError("{Fehler}", err);
                // After a failed copy, the partly written target is removed and the renamed
                // original is moved back to its old name.
                if (!string.IsNullOrEmpty(altVerzeichnis))
                {
                    Helper.DeleteDirectory(zielVerzeichnis, true);
                    Directory.Move(altVerzeichnis, zielVerzeichnis);
                }
                return 20;
            }

            // A failure to delete the renamed old folder only logs a warning, because the restored
            // target is already complete.
            if (!string.IsNullOrEmpty(altVerzeichnis) && !Helper.DeleteDirectory(altVerzeichnis, true, out string errAlt))
            {
                Logger.LogWarning("{Warning}", errAlt);
            }

            // Runs before the finally block deletes the temporary directory, because it copies
            // files out of it.
            ImportAdditionalFile(tempVerzeichnis);
        }
        finally
        {
            // Runs on every exit from the try block, including the early returns with 20, so a
            // directory created above is removed on each path. A failed deletion only logs a
            // warning.
            if (deleteTemp && !string.IsNullOrWhiteSpace(tempVerzeichnis))
            {
                Helper.DeleteDirectory(tempVerzeichnis, true, out string err1);

                if (!string.IsNullOrWhiteSpace(err1))
                {
                    Logger.LogWarning("{Warning}", err1);
                }
            }
        }

        // Registration happens after the temporary directory is gone. It uses the target folder
        // and the label, question and answer filled by LeseBeschreibungsDatei, together with the
        // configured default values.
        Zertifikate zertifikat = new(ServiceProvider, GetSystemVerzeichnis, Helper, CryptServices, FunktionenCore.KonfigurationGesamt.DefaultWerte);

        if (!zertifikat.SetzeZertifikat(zielVerzeichnis, Bezeichnung, Sicherheitsfrage, Sicherheitsantwort, out err))
        {
            Logger.LogError("{Fehler}", err);
            // When registration fails, the restored folder is deleted. The renamed original was
            // already removed after the successful copy, so it cannot be moved back at this point.
            Helper.DeleteDirectory(zielVerzeichnis, true);
            return 20;
        }

        Logger.LogInformation("Backupdatei \"{BackupDatei}\" unter \"{ZielVerzeichnis}\" wiederhergestellt", backupDatei, zielVerzeichnis);
        return 0;
    }


    /// <summary>
    /// Opens a PKCS#12 file with the decrypted password, and true means the file loaded. Details
    /// are set only when the serial number is blank or the literal "00"; that case becomes
    /// ZertifizierungsAntwortNichtEingelesen with the certificate's validity dates. For any other
    /// serial number, the method returns true with details null. A load failure returns false with
    /// the exception message in err.
    /// </summary>
    private static bool TryLoadCertificate(string filePath, VerschlWort kennwort, out ZertifikatsDetails? details, out string err)
    {
        err = string.Empty;
        details = null;

        try
        {
            var pw = kennwort.Unverschluesselt;
            // MachineKeySet places the private key in the machine key store, and PersistKeySet
            // keeps it there after the loaded certificate is disposed.
            using var x509 = X509CertificateLoader.LoadPkcs12FromFile(filePath, pw, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet);
            if (string.IsNullOrWhiteSpace(x509.SerialNumber) || x509.SerialNumber == "00")
            {
                details = new ZertifikatsDetails()
                {
                    CertificateStatus = CertificateStatus.ZertifizierungsAntwortNichtEingelesen,
                    GueltigVon = x509.NotBefore,
                    GueltigBis = x509.NotAfter
                };
            }

            return true;
        }
        catch (Exception ex)
        {
            err = $"Das Zertifikat \"{filePath}\" konnte nicht geladen werden! {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Both paths are made absolute, which resolves ".." segments, and a trailing separator is
    /// stripped before the case-insensitive comparison. Appending the separator to the base stops a
    /// sibling with the same prefix from passing. With base "C:\Certs", "C:\Certs\Zert1" and the
    /// base itself count as inside, while "C:\Certs2" and "C:\Certs\..\Other" do not.
    /// </summary>
    private static bool LiegtInVerzeichnis(string basisVerzeichnis, string pfad)
    {
        string basis = Path.TrimEndingDirectorySeparator(Path.GetFullPath(basisVerzeichnis));
        string voll = Path.TrimEndingDirectorySeparator(Path.GetFullPath(pfad));
        return string.Equals(voll, basis, StringComparison.OrdinalIgnoreCase)
            || voll.StartsWith(basis + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Capitalizes the specified text.
    /// </summary>
    private string Capitalize(string text)
    {
        // Upper-cases the first character and lower-cases the rest using the current culture, so
        // "zERT12" gives "Zert12". Null, empty and whitespace-only text are returned unchanged.
        if (string.IsNullOrWhiteSpace(text))
        {
            return text;
        }

        char c = char.ToUpper(text[0]);
        return c + text[1..].ToLower();
    }

    /// <summary>
    /// Ermittelt den Status des Zielverzeichnisses.
    /// </summary>
    /// <param name="backup">Die Backupklasse.</param>
    /// <param name="zielverzeichnis">Das Zielverzeichnis.</param>
    /// <param name="err">Ein evtuell aufgetretener Fehler.</param>
    /// <returns><c>True</c> bei erfolgreich, ansonsten <c>False</c>.</returns>
    private bool ErmittleStatusDesZielverzeichnisses(Backup.Backup backup, string zielverzeichnis, out string err)
    {
        // StatusZiel is reset first, so a target directory that does not exist returns true with
        // KeinDateiVorhanden.
        err = string.Empty;

        StatusZiel = ConfigurationStatus.KeinDateiVorhanden;
        if (!Directory.Exists(zielverzeichnis))
        {
            return true;
        }

        string zertIni = Path.Combine(zielverzeichnis, "Zert.ini");

        // The target's ID from its Zert.ini goes to the same status evaluation on the backup
        // object that is used for the unpacked backup, so both statuses are comparable.
        IdZiel = KonfigHelper.LeseWert(zertIni, "TCANTRAG", "BN", out err);
        if (!err.IsEmpty())
        {
            return false;
        }

        StatusZiel = backup.ErmittleStatusDesVerzeichnisses(IdZiel, zielverzeichnis, out err);
        if (!err.IsEmpty())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Löscht einen Fehlerhauften Wiederherstellungsversuch
    /// </summary>
    /// <param name="verzeichnis">Pfad zum Wiederherstellungsverzeichnis welches komplett löschen werden soll</param>
    /// <returns>Gibt immer <c>String.Emtpy</c> zurück</returns>
    private string FehlerUndAufräumen(string verzeichnis)
    {
        // Lets ErmittleZielVerzeichnis clean up and return its failure value in a single
        // statement; err must already be set by the caller.
        Helper.DeleteDirectory(verzeichnis, true);
        return string.Empty;
    }

    private void ImportAdditionalFile(string sourceDirectory)
    {
        // Extra files are imported only when the IsDavVersion option of the overall configuration
        // is set.
        if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion)
        {
            return;
        }

        // The key file name depends on the variant: "Zusatz.agv" for AG and "Zusatz.key"
        // otherwise.
        string fileName = "Zusatz" + (FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? ".agv" : ".key");
        string tmpKeyFile = Path.Combine(sourceDirectory, fileName);

        string targetDirectory = FunktionenCore.GetSystemVerzeichnis.Path;
        // A file is copied into the system directory only when it exists in the unpacked archive
        // and is absent in the target, so an existing file is never overwritten.
        if (File.Exists(tmpKeyFile) && !File.Exists(Path.Combine(targetDirectory, fileName)))
        {
            try
            {
                File.Copy(tmpKeyFile, Path.Combine(targetDirectory, fileName));
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Die Datei \"{PrivateKeyFilePath}\" kann nicht nach \"{Ziel}\" kopiert werden!", fileName, targetDirectory);
                // A failed copy of the key file ends the method, so AnnahmestZusatz.ini is not
                // imported either. Neither failure reaches the caller beyond the log.
                return;
            }
        }

        targetDirectory = FunktionenCore.GetSystemVerzeichnis.Path;
        if (File.Exists(Path.Combine(sourceDirectory, "AnnahmestZusatz.ini")) && !File.Exists(Path.Combine(targetDirectory, "AnnahmestZusatz.ini")))
        {
            string source = Path.Combine(sourceDirectory, "AnnahmestZusatz.ini");
            try
            {
                File.Copy(source, Path.Combine(targetDirectory, "AnnahmestZusatz.ini"));
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Die Datei \"AnnahmestZusatz.ini\" kann nicht nach \"{Verzeichnis}\" kopiert werden!", targetDirectory);
            }
        }
    }

    /// <summary>
    /// Liest die Infotmationen aus den Beschreibungsdateien der Sicherung.
    /// </summary>
    /// <param name="verzeichnis">Verzeichnis an denen sich die Sicherungsdateien befinden.</param>
    /// <param name="err">Evtuell auftretender Fehler.</param>
    /// <returns><c>True</c> falls die Operation erfolgreich ist, anderfalls <c>False</c>.</returns>
    private bool LeseBeschreibungsDatei(string verzeichnis, out string err)
    {
        // Properties are assigned one after another. If a later value cannot be read, the earlier
        // ones already hold the new backup's values while the rest keep their previous ones.
        string path = Path.Combine(verzeichnis, "Sicherung.ini");
        err = string.Empty;
        try
        {
            Bezeichnung = KonfigHelper.ReadValueOrThrow<string>(path, "BACKUP", "NAME");

            VerzeichnisName = KonfigHelper.ReadValueOrThrow<string>(path, "BACKUP", "ZERTIFIKAT");

            // Question and answer are written as encrypted values into the objects created in the
            // constructor, and the restore later passes these same objects on.
            Sicherheitsfrage.Verschluesselt = KonfigHelper.ReadValueOrThrow<string>(path, "SECURE", "QUESTION");
            Sicherheitsantwort.Verschluesselt = KonfigHelper.ReadValueOrThrow<string>(path, "SECURE", "ANSWER");

            // The backup holds the certificate folder as "Zert" (also on case-sensitive file
            // systems).
            string zertIniPath = Path.Combine(verzeichnis, "Zert");
            zertIniPath = Path.Combine(zertIniPath, "Zert.ini");

            // ID and encrypted password come from the certificate folder's Zert.ini, not from
            // Sicherung.ini; each missing value throws and ends the method with false.
            IdSicherung = KonfigHelper.ReadValueOrThrow<string>(zertIniPath, "TCANTRAG", "BN");

            KennwortSicherung = new VerschlWort()
            {
                Verschluesselt = KonfigHelper.ReadValueOrThrow<string>(zertIniPath, "TCANTRAG", "PWD")
            };

            return true;
        }
        catch (ConfigReadException ex)
        {
            // A ConfigReadException and any other exception both return false, with the full
            // exception text placed in err.
            err = $"Fehler beim Lesen der der Datei \"{path}\"! {ex}";
            return false;
        }
        catch (Exception ex)
        {
            err = $"Ein unerwarteter Fehler ist beim Lesen der Datei \"{path}\" aufgetreten! {ex}";
            return false;
        }
    }

    /// <summary>
    /// Prüft ob die übergebenen Parameter gültig sind
    /// </summary>
    /// <param name="zertifikatsBasisVerzeichnis">Parameter ZertifikatsBasisVerzeichnis</param>
    /// <param name="backupDatei">Parameter BackupDatei</param>
    /// <param name="err">Wenn ein Parameter ungültig ist, dann wird der Grund zurück gegeben</param>
    /// <returns>Gibt bei allen gültigen Parametern <c>true</c>, andernfalls <c>false</c> zurück.</returns>
    private bool ParameterFuerErmittleZielverzeichnisGueltig(string zertifikatsBasisVerzeichnis, string backupDatei, out string err)
    {
        // The checks run in order, and the first failure sets err. They cover only the presence of
        // the base directory and the backup file, not the file's extension.
        err = string.Empty;
        if (string.IsNullOrWhiteSpace(zertifikatsBasisVerzeichnis))
        {
            err = "Das Zertifikatsbasisverzeichnis wurde nicht angegeben!";
            return false;
        }

        if (!Directory.Exists(zertifikatsBasisVerzeichnis))
        {
            err = $"Das Verzeichnis \"{zertifikatsBasisVerzeichnis}\" existiert nicht!";
            return false;
        }

        if (string.IsNullOrWhiteSpace(backupDatei))
        {
            err = "Die Sicherungsdatei wurde nicht angegeben!";
            return false;
        }

        if (!File.Exists(backupDatei))
        {
            err = $"Die Sicherungsdatei \"{backupDatei}\" existiert nicht!";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Überprüft ob alle übergebenen Parameter für die Methode SicherungWiederherstellen gültig sind.
    /// </summary>
    /// <returns>
    /// Enthält die Information ob alle Parameter Werte gültig sind. Falls einer der Werte nicht gültig ist wird <c>false</c> ansonsten <c>true</c> zurückgegeben.
    /// </returns>
    /// <param name="backupDatei">Zu prüfende Backupdatei.</param>
    /// <param name="zielVerzeichnis">Zu prüfendes Zielverzeichnis.</param>
    /// <param name="err">Wurde einer der Parameter nicht korrekt übergeben wird hier die zugehörige Fehlermeldung zurückgegeben.</param>
    private bool ParameterFuerRestoreGueltig(string backupDatei, string zielVerzeichnis, out string err)
    {
        // Only the AG and LE variants are accepted, and the extension check below then requires
        // .dag for AG and .dle for LE.
        if (FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG && FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.LE)
        {
            err = $"Die dakota-Variante ist nicht festgelegt!";
            return false;
        }

        if (!File.Exists(backupDatei))
        {
            err = $"Die Sicherungsdatei \"{backupDatei}\" existiert nicht!";
            return false;
        }

        try
        {
            string extension = Path.GetExtension(backupDatei);

            string requiredExtension = FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? ".dag" : ".dle";

            if (!string.Equals(extension, requiredExtension, StringComparison.OrdinalIgnoreCase))
            {
                err = $"Diese Datei ist keine Sicherungsdatei von {FunktionenCore.GetSystemVerzeichnis.Variante.Name}!";
                return false;
            }
        }
        catch (Exception ex)
        {
            err = $"Die Erweiterung der Datei\"{backupDatei}\" kann nicht ermittelt werden! {ex}";
            return false;
        }

        if (string.IsNullOrWhiteSpace(zielVerzeichnis))
        {
            err = $"Das Zielverzeichnis wurde nicht angegeben!";
            return false;
        }

        // IsPathValid runs only after the blank check, so a blank target is reported as not
        // specified.
        if (!SolratiaFunctions.SolratiaFunctions.IsPathValid(zielVerzeichnis))
        {
            err = $"Das Zielverzeichnis \"{zielVerzeichnis}\" enthält keinen gültigen Verzeichnisnamen oder der Zugriff auf das Verzeichnis ist nicht möglich!";
            return false;
        }

        err = string.Empty;
        return true;
    }


    /// <summary>
    /// Prüft ob die übergebenen Parameter gültig sind.
    /// </summary>
    /// <returns>
    /// Enthält die Information ob die Parameter gültige Werte enthalten.
    /// Falls einer der Werte nicht gültig ist wird <c>false</c> ansonsten <c>true</c> zurückgegeben.
    /// </returns>
    /// <param name="zertifikatsBasisVerzeichnis">Zertifikatsbasisverzeichnis das geprüft werden soll.</param>
    /// <param name="backupDatei">Backupdatei die geprüft werden soll.</param>
    /// <param name="optionalesZielVerzeichnis">Zielverzeichnis das geprüft werden soll.</param>
    /// <param name="err">Wurde einer der Parameter nicht korrekt übergeben wird hier die zugehörige Fehlermeldung zurückgegeben.</param>
    private bool ParameterPruefeZielverzeichnisGueltig(string zertifikatsBasisVerzeichnis, string backupDatei, string optionalesZielVerzeichnis, out string err)
    {
        err = string.Empty;
        if (string.IsNullOrWhiteSpace(zertifikatsBasisVerzeichnis))
        {
            err = $"Das Zertifikatsbasisverzeichnis wurde nicht angegeben!";
            return false;
        }

        if (!Directory.Exists(zertifikatsBasisVerzeichnis))
        {
            err = $"Das Verzeichnis \"{zertifikatsBasisVerzeichnis}\" existiert nicht!";
            return false;
        }

        if (string.IsNullOrWhiteSpace(backupDatei))
        {
            err = $"Die Sicherungsdatei wurde nicht angegeben!";
            return false;
        }

        if (!File.Exists(backupDatei))
        {
            err = $"Die Sicherungsdatei \"{backupDatei}\" existiert nicht!";
            return false;
        }

        // The optional target is not tested for blankness here; it is only passed to IsPathValid.
        if (!SolratiaFunctions.SolratiaFunctions.IsPathValid(optionalesZielVerzeichnis))
        {
            err = $"Das Zielverzeichnis \"{optionalesZielVerzeichnis}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Restores the tmp verzeichnis.
    /// </summary>
    /// <param name="backup">The backup.</param>
    /// <param name="backupDatei">The backup datei.</param>
    /// <param name="verzeichnis">The verzeichnis.</param>
    /// <param name="err">The err.</param>
    /// <returns><c>True</c> bei erfolgreichem Restore, ansonsten <c>False</c></returns>
    private bool RestoreInTmpVerzeichnis(out Backup.Backup backup, string backupDatei, string verzeichnis, out string err)
    {
        // Resolves a Backup object from the service provider and sets it to unpack the archive
        // into the given directory, with RestorMitArchiv set to false.
        backup = ServiceProvider.GetRequiredService<Backup.Backup>();

        backup.BackupDatei = backupDatei;
        backup.RestoreZielVerzeichnis = verzeichnis;
        backup.RestorMitArchiv = false;

        // On failure, the reason is taken from the backup object's Fehlermeldung.
        if (!backup.Restore())
        {
            err = backup.Fehlermeldung;
            return false;
        }

        // The description must be read before the status evaluation, because that evaluation needs
        // IdSicherung, which the description read sets.
        if (!LeseBeschreibungsDatei(backup.RestoreZielVerzeichnis, out err))
        {
            return false;
        }

        StatusSicherung = backup.ErmittleStatusDesVerzeichnisses(IdSicherung, Path.Combine(backup.RestoreZielVerzeichnis, "Zert"), out err);
        if (!err.IsEmpty())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns null on any failure with the reason in err; otherwise it returns the certificate's
    /// status and validity. The sources are tried in order: a UserKeys file, the crypt service,
    /// then the &lt;id&gt;.p12 under GetCertRplsPath.
    /// </summary>
    private ZertifikatsDetails TryGetCertificateStatusFromId(string path, string id, VerschlWort kennwort, out string err)
    {
        // The full path serves as the base for the secure directory and the key file, so relative
        // input resolves against the current working directory.
        string verzeichnis = Path.GetFullPath(path);
        string macroVerzeichnis = Path.Combine(verzeichnis, CryptServices.CryptService.GetSecurePath(verzeichnis));
        string keyPath = Path.Combine(verzeichnis, "UserKeys", id + ".p12");

        // UserKeys/<id>.p12 is consulted only while the secure directory from GetSecurePath does
        // not exist. Once that directory exists, the crypt service is asked directly.
        if (!Directory.Exists(macroVerzeichnis) && File.Exists(keyPath))
        {
            if (!TryLoadCertificate(keyPath, kennwort, out ZertifikatsDetails? statusAusPKCS12, out err))
            {
                return null;
            }

            if (statusAusPKCS12 != null)
            {
                return statusAusPKCS12;
            }
            else
            {
                try
                {
                    // After a successful import, control falls through to the crypt service query
                    // below instead of returning.
                    if (!Konfiguration.Zertifikat.TryImportFidesHealthKey(CryptServices, verzeichnis, id, kennwort.Unverschluesselt.GetSecureString(), FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp, out err))
                    {
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    err = $"Das Zertifikat mit ID \"{id}\" konnte nicht importiert werden! {ex}";
                    Logger.LogError(ex, "Fehler beim Importieren des Zertifikats mit ID \"{Id}\" aus der Sicherung!", id);
                    return null;
                }
            }
        }

        // Any error text from the crypt service makes the whole evaluation return null, even if
        // details were also returned.
        var certStatus = CryptServices.CryptService.GetCertificateDetailsFromId(verzeichnis, id, out err);

        if (!string.IsNullOrWhiteSpace(err))
        {
            return null;
        }

        if (certStatus != null)
        {
            return certStatus;
        }

        // When the crypt service returns no details, the <id>.p12 under the path from
        // GetCertRplsPath is tried. If that file is missing or does not load, the method returns
        // null.
        string certrpl = Path.Combine(verzeichnis, CryptServices.CryptService.GetCertRplsPath(macroVerzeichnis), id + ".p12");

        if (File.Exists(certrpl) && TryLoadCertificate(certrpl, kennwort, out certStatus, out err))
        {
            if (certStatus != null)
            {
                return certStatus;
            }

            // A real certificate yields no details from TryLoadCertificate, so its validity is
            // read here.
            using var x509 = X509CertificateLoader.LoadPkcs12FromFile(certrpl, kennwort.Unverschluesselt, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet);
            // A certificate with any other serial number is treated as fully configured.
            // ErmittleZielVerzeichnis later downgrades it to Abgelaufen when the current time lies
            // outside its validity window.
            return new ZertifikatsDetails()
            {
                CertificateStatus = CertificateStatus.FertigKonfiguriert,
                GueltigVon = x509.NotBefore,
                GueltigBis = x509.NotAfter
            };
        }

        return null;
    }
    #endregion
}
