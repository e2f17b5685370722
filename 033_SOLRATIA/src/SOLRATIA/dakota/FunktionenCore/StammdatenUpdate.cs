/*
 * Runs a master-data update from start to end. It can fetch an update file from a server, have
 * StammdatenUpdateCore check it and list the files inside, then check the version file, the
 * revocation list and the certificate files. After that it imports key files into each compatible
 * certificate directory, refreshes the receiving-office data and copies the other files into the
 * system directory. AutomatischesStammdatenUpdate calls InitialisiereStammdatenUpdate, then
 * LadeStammdatendateiHerunter, then VerarbeiteStammdatenDatei, and the downloaded path passes
 * between them through the StammdatenDatei property. Most shared state sits in the static
 * Funktionen configuration, which these steps read, change and finally reload. Failures return
 * text through out parameters, delete the temporary directory and set Environment.ExitCode through
 * SetzeExitCode.
 */
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.StammdatenUpdateCore;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VerEntSchluesseln = SOLRATIA.dakota.Helper.VerEntSchluesseln;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SOLRATIA.dakota.Kommunikation;
using CertificateStatus = SOLRATIA.dakota.Datentypen.Enumeration.CertificateStatus;
using EncryptionType = SOLRATIA.dakota.Datentypen.Enumeration.EncryptionType;
using SignatureAlgorithm = SOLRATIA.dakota.Crypt.SignatureAlgorithm;
using Funktionen = SOLRATIA.dakota.FunktionenCore.FunktionenCore;


namespace SOLRATIA.dakota.FunktionenCore;

public class StammdatenUpdate : IStammdatenUpdate
{
    /// <summary>
    /// Path of the downloaded update file. Only LadeStammdatendateiHerunter sets it, and only on an
    /// Ok server result. Callers use its directory to delete the download afterwards.
    /// </summary>
    public string StammdatenDatei { get; private set; } = string.Empty;
    public bool ZertifizierungsAntwortWirdEingelesen { private get; set; }

    /// <summary>
    /// VerarbeiteStammdatenDatei raises this once per step, for steps 1 to 15. The UserState is an
    /// anonymous object holding step, totalSteps, percent and the step text, so a listener can show
    /// more than the bare percentage.
    /// </summary>
    public event System.ComponentModel.ProgressChangedEventHandler? ProgressChangedVerarbeiteStammdatenDatei;

    private readonly CryptServices.CryptServices cryptServices;
    private readonly Helper.Helper helper;
    private readonly KonfigurationService konfigurationService;
    private readonly ILogger<StammdatenUpdate> logger;
    private readonly IMessageBoxService messageBoxService;
    /// <summary>
    /// Kept for the whole lifetime of the object, because several helpers are built per call
    /// instead of injected: StammdatenUpdateCore, RegistrierungCore, and the loggers for
    /// Annahmestellen.
    /// </summary>
    private readonly IServiceProvider serviceProvider;
    private readonly IStammdatenServerAnbindung stammdatenServerAnbindung;
    private readonly VerEntSchluesseln verEntSchluesseln;

    public StammdatenUpdate(IServiceProvider serviceProvider, IStammdatenServerAnbindung stammdatenServerAnbindung,
        KonfigurationService konfigurationService, CryptServices.CryptServices cryptServices, Helper.Helper helper,
        VerEntSchluesseln verEntSchluesseln)
    {
        // All six dependencies are checked before any is stored, so a missing registration fails
        // when the object is constructed instead of partway through an update.
        ArgumentNullException.ThrowIfNull(serviceProvider);
        ArgumentNullException.ThrowIfNull(stammdatenServerAnbindung);
        ArgumentNullException.ThrowIfNull(konfigurationService);
        ArgumentNullException.ThrowIfNull(cryptServices);
        ArgumentNullException.ThrowIfNull(helper);
        ArgumentNullException.ThrowIfNull(verEntSchluesseln);

        this.serviceProvider = serviceProvider;
        this.stammdatenServerAnbindung = stammdatenServerAnbindung;
        this.konfigurationService = konfigurationService;
        this.cryptServices = cryptServices;
        this.helper = helper;
        this.verEntSchluesseln = verEntSchluesseln;
        // The logger and the message box service are resolved from the container instead of taken
        // as constructor parameters. GetRequiredService throws if either is not registered.
        logger = serviceProvider.GetRequiredService<ILogger<StammdatenUpdate>>();
        messageBoxService = serviceProvider.GetRequiredService<IMessageBoxService>();
    }

    /// <summary>
    /// Entry point for extra key files. addAdditionalKeys is true here, so no receiving-office file
    /// is read and the files are not copied into the certificate directory. Instead the certificate
    /// store is read before and after the import, and entries that appear new are saved as extra
    /// receiving offices. Issuer validation is always switched on for this path.
    /// </summary>
    public bool AddZertifikatsDatei(List<string> zertifikatsDateien, Zertifikat aktivesZertifikat,
        string annahmeStellenStammdatenDatei, string temporaeresVerzeichnis, out string err)
    {
        return VerarbeiteZertifikatsDatei(zertifikatsDateien, aktivesZertifikat, annahmeStellenStammdatenDatei,
            temporaeresVerzeichnis, true, true, out err);
    }

    /// <summary>
    /// Returns a process-style code. It is 0 on success. It is 6 for any failure while the program
    /// function is StammdatenUpdateAutomatisch. Otherwise it is 16 when online updates are
    /// disabled, the 16 returned by initialisation or download, or the current Environment.ExitCode
    /// after a processing failure.
    /// </summary>
    public int AutomatischesStammdatenUpdate(out string err)
    {
        if (!Funktionen.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich)
        {
            err = "Mit dieser Programmversion ist kein Update über den Stammdatenserver möglich!";
            // Only the automatic update function maps this condition to 6; every other caller gets
            // 16.
            if (Funktionen.ProgrammArgumente.Programmfunktion == ProgramFunction.StammdatenUpdateAutomatisch)
            {
                return 6;
            }
            return 16;
        }

        logger.LogInformation("Automatisches Stammdatenupdate");

        // Initialisation updates the registration file and queries the server. It must succeed
        // before anything is downloaded, because the server request uses the registration file.
        var ret = InitialisiereStammdatenUpdate(out err);
        if (ret != 0)
        {
            if (Funktionen.ProgrammArgumente.IsDialogOrOleMode)
            {
                messageBoxService.Show(err);
            }
            if (Funktionen.ProgrammArgumente.Programmfunktion == ProgramFunction.StammdatenUpdateAutomatisch)
            {
                return 6;
            }
            return ret;
        }

        ret = LadeStammdatendateiHerunter(out err);
        if (ret != 0)
        {
            // GetVerzeichnis returns an empty string when no directory can be taken from
            // StammdatenDatei, for example when the download failed before the property was set.
            helper.DeleteDirectory(GetVerzeichnis(StammdatenDatei), true);

            if (Funktionen.ProgrammArgumente.IsDialogOrOleMode)
            {
                messageBoxService.Show(err);
            }

            if (Funktionen.ProgrammArgumente.Programmfunktion == ProgramFunction.StammdatenUpdateAutomatisch)
            {
                return 6;
            }

            return ret;
        }

        logger.LogInformation("verarbeite StammdatenDatei \"{StammdatenDatei}\"", StammdatenDatei);

        // No owner form is passed, so no progress bar or label is touched, and issuer validation
        // is switched off for the automatic path.
        bool ergebnis = VerarbeiteStammdatenDatei(null, StammdatenDatei, false, out err);
        if (!ergebnis)
        {
            // The detailed error from processing is kept below a general headline and a blank
            // line, so both the message box and the log show the cause.
            err = "Die Stammdatendatei kann nicht verarbeitet werden!" + Environment.NewLine + Environment.NewLine +
                err;

            if (Funktionen.ProgrammArgumente.IsDialogOrOleMode)
            {
                messageBoxService.Show(err);
            }

            logger.LogWarning("{Warning}", err);
        }

        // The download directory is deleted whether processing succeeded or failed, before the
        // result is returned.
        helper.DeleteDirectory(GetVerzeichnis(StammdatenDatei), true);

        if (!ergebnis)
        {
            // Returns whatever Environment.ExitCode holds after SetzeExitCode ran inside
            // VerarbeiteStammdatenDatei. That value depends on the current program function.
            return Environment.ExitCode;
        }

        return 0;
    }

    /// <summary>
    /// Decides whether a reminder about a master-data update is due. It returns false outright for
    /// any program kind other than ProgramKind.Dakota, when reminders are switched off, or when the
    /// reminder interval in days is 0.
    /// </summary>
    public bool IsStammdatenUpdateAvailable()
    {
        if (Funktionen.ProgrammArgumente.Programmtyp != ProgramKind.Dakota)
        {
            return false;
        }

        if (Funktionen.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert)
        {
            return false;
        }

        if (Funktionen.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateAlleTage == 0)
        {
            return false;
        }

        DateTime jetzt = DateTime.Now;
        // Without a stored date of the last reminder, the difference defaults to exactly the
        // configured interval, so the reminder counts as due. Example: an interval of 7 gives now
        // minus (now minus 7 days), which is 7 days; 7 is not 0 and 7 >= 7, so the reminder is
        // due.
        TimeSpan differenz = jetzt - jetzt.AddDays(-Funktionen.KonfigurationGesamt.Allgemein.Optionen
            .HinweisAufStammdatenupdateAlleTage);
        if (Funktionen.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateZuletztAm is not null)
        {
            differenz = jetzt - Funktionen.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateZuletztAm
                !.Value;
        }

        // The whole-day cast means a difference of less than one day never counts as elapsed.
        // Example: an interval of 3 with the last reminder 3.5 days ago gives (int)3.5 = 3 and 3.5
        // >= 3, so it is due; at 2.9 days it is not.
        bool istVerstrichen = (int)differenz.TotalDays != 0
            && differenz.TotalDays >= Funktionen.KonfigurationGesamt.Allgemein.Optionen
                .HinweisAufStammdatenupdateAlleTage;
        // If the interval has not passed, a reminder is still due when no update has ever been
        // recorded as run, or when no master-data version is stored.
        if (!istVerstrichen)
        {
            istVerstrichen = !Funktionen.KonfigurationGesamt.Allgemein.Optionen
                .StammdatenupdateZuletztAusgefuehrtAm.HasValue;
        }

        if (!istVerstrichen)
        {
            istVerstrichen = string.IsNullOrWhiteSpace(
                Funktionen.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion);
        }

        return istVerstrichen;
    }

    /// <summary>
    /// Downloads the update, lets the core check it, and fills the caller's list with the
    /// certificate file paths it reports. Any failure returns silently and leaves the list
    /// unchanged. The list is passed by ref so that a null list can be replaced with a new one.
    /// </summary>
    public void LadeZertifikatsDateiHerunter(ref List<string> zertifikatsDateien)
    {
        if (InitialisiereStammdatenUpdate(out string err) != 0)
        {
            return;
        }

        if (LadeStammdatendateiHerunter(out err) != 0)
        {
            return;
        }

        var core = new StammdatenUpdateCore.StammdatenUpdateCore(serviceProvider,
            Funktionen.GetSystemVerzeichnis.Variante, konfigurationService, cryptServices);
        // In this call the third argument receives the value that VerarbeiteStammdatenDatei names
        // tmpVerz, and the error text goes to err1.
        if (!core.StammdatenUpdateiDateiZulaessig(StammdatenDatei,
                Funktionen.KonfigurationGesamt.Allgemein.Optionen.IsKV264Enabled, out err,
                out string[]? dateien, out List<string>? zertifikat, out string annahmestellenDatei,
                out string versionsDatei, out string err1))
        {
            // Only a rejected file causes deletion here. On success nothing is deleted by this
            // method.
            helper.DeleteDirectory(GetVerzeichnis(StammdatenDatei), true);
            return;
        }

        // An existing list is reused and cleared first, so it ends up holding only the certificate
        // files of this update.
        if (zertifikatsDateien is not null)
        {
            zertifikatsDateien.Clear();
        }
        else
        {
            zertifikatsDateien = new List<string>();
        }

        zertifikatsDateien.AddRange(zertifikat);
    }

    /// <summary>
    /// Runs the update in 15 fixed steps. In order: core check, version file present, revocation
    /// list, version choice, certificate files present, receiving-office file present, key import,
    /// optional extra key, file copy, cleanup, file identifiers, saving and rereading the
    /// configuration, and registration version. Every failure returns false with err. Before the
    /// temporary directory is removed, failures also delete it. The cursor is reset on every
    /// return.
    /// </summary>
    public bool VerarbeiteStammdatenDatei(System.Windows.Forms.Form? owner, string stammdatenDatei,
        bool validateCertificateIssuer, out string err)
    {
        // The current global cursor is captured so that CursorZurueckSetzen can put it back on
        // every return path.
        System.Windows.Forms.Cursor cursor = System.Windows.Forms.Cursor.Current;
        if (Funktionen.ProgrammArgumente.IsDialogOrOleMode)
        {
            if (owner is not null)
            {
                owner.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        }

        // Must match the number of progress calls below. Example: step 4 gives Math.Round(4 / 15.0
        // * 100), which is Math.Round(26.67), so 27 percent.
        int totalSteps = 15;

        Action<int, string> progress = (int step, string text) =>
        {
            int percent = (int)Math.Round(step / (double)totalSteps * 100);
            ProgressChangedVerarbeiteStammdatenDatei?.Invoke(this,
                new System.ComponentModel.ProgressChangedEventArgs(percent, new { step, totalSteps, percent, text }));
        };

        // The progress bar and label are found by control name among the owner form's direct child
        // controls only. If either is missing, or has another control type, that part is skipped
        // without error.
        if (owner is not null && owner.Controls.ContainsKey("pgbBarGesamt"))
        {
            if (owner.Controls["pgbBarGesamt"] is System.Windows.Forms.ProgressBar prg)
            {
                prg.Visible = true;
            }
        }

        if (owner is not null && owner.Controls.ContainsKey("lblProgress"))
        {
            if (owner.Controls["lblProgress"] is System.Windows.Forms.Label lbl)
            {
                lbl.Text = string.Empty;
                lbl.Visible = true;
            }
        }

        progress(1, "Initialisierung");

        var core = new StammdatenUpdateCore.StammdatenUpdateCore(serviceProvider,
            Funktionen.GetSystemVerzeichnis.Variante, konfigurationService, cryptServices);

        progress(2, "Prüfung");

        // The core check returns the temporary directory, all files in the update, the certificate
        // files, the receiving-office master file and the version file. A successful check that
        // lists no files is also treated as failure.
        if (!core.StammdatenUpdateiDateiZulaessig(stammdatenDatei,
            Funktionen.KonfigurationGesamt.Allgemein.Optionen.IsKV264Enabled, out string tmpVerz,
            out string[]? dateien, out List<string>? zertifikat, out string annahmestellenDatei,
            out string versionsDatei, out err) || dateien == null || dateien.Length == 0)
        {
            // Gives the caller some text when the core returned success but listed no files.
            if (string.IsNullOrWhiteSpace(err))
            {
                err = "dateien == null || dateien.Length == 0";
            }

            helper.DeleteDirectory(tmpVerz, true);
            SetzeExitCode(false);
            CursorZurueckSetzen(owner, cursor);
            return false;
        }

        progress(3, "Prüfung Versionsdatei");
        if (string.IsNullOrWhiteSpace(versionsDatei))
        {
            err = "Die Versionsdatei ist in der Stammdatendatei nicht enthalten!";
            helper.DeleteDirectory(tmpVerz, true);
            SetzeExitCode(false);
            CursorZurueckSetzen(owner, cursor);
            return false;
        }

        progress(4, "Prüfung Sperrliste");
        // A revoked licence stops the update before any key import or file copy takes place.
        if (IsLicenceInRevocationList(dateien, out err))
        {
            CursorZurueckSetzen(owner, cursor);
            helper.DeleteDirectory(tmpVerz, true);
            return false;
        }

        progress(5, "Prüfung Version");
        // Chooses the version entry that fits the installed program version. stammdatenVersion is
        // written into the options only after every file step has succeeded.
        if (!PruefeStammdatenUpdateVersion(versionsDatei, out string url, out string stammdatenVersion, out err))
        {
            helper.DeleteDirectory(tmpVerz, true);
            SetzeExitCode(false);
            CursorZurueckSetzen(owner, cursor);
            return false;
        }

        progress(6, "Prüfung Annahmestellen");
        // The certificate-file list from the update must not be empty; the error text refers to it
        // as the receiving-office file.
        if (zertifikat is null || zertifikat.Count == 0)
        {
            err = "Die Datei mit den Annahmestellen ist in der Stammdatendatei nicht enthalten!";
            helper.DeleteDirectory(tmpVerz, true);
            SetzeExitCode(false);
            CursorZurueckSetzen(owner, cursor);
            return false;
        }

        progress(7, "Prüfung Stammdaten der Annahmestellen");
        if (string.IsNullOrWhiteSpace(annahmestellenDatei))
        {
            err = "Die Datei mit den Stammdaten der Annahmestellen ist in der Stammdatendatei nicht enthalten!";
            helper.DeleteDirectory(tmpVerz, true);
            SetzeExitCode(false);
            CursorZurueckSetzen(owner, cursor);
            return false;
        }

        progress(8, "Verarbeitung Zertifikatsdatei");
        // Imports the key files into every compatible certificate and updates the receiving
        // offices from annahmestellenDatei. The caller's issuer-validation flag is passed on
        // unchanged.
        if (!VerarbeiteZertifikatsDatei(zertifikat, Funktionen.KonfigurationGesamt.Zertifikate.AktivesZertifikat,
            annahmestellenDatei, tmpVerz, validateCertificateIssuer, out err))
        {
            helper.DeleteDirectory(tmpVerz, true);
            SetzeExitCode(false);
            CursorZurueckSetzen(owner, cursor);
            return false;
        }

        progress(9, "Zusatzschlüssel");
        // Only when IsDavVersion is set: an extra key file in the system directory, named
        // Zusatz.agv for the AG variant and Zusatz.key otherwise, is imported as additional keys
        // each time an update runs, provided the file exists.
        if (Funktionen.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion)
        {
            string tmpDatei = "Zusatz" +
                (Funktionen.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? ".agv" : ".key");
            tmpDatei = Path.Combine(Funktionen.GetSystemVerzeichnis.Path, tmpDatei);
            if (File.Exists(tmpDatei))
            {
                // zertifikat is reused as a one-element list, because AddZertifikatsDatei expects
                // a list of files.
                zertifikat = new List<string>
                {
                    tmpDatei
                };
                if (!AddZertifikatsDatei(zertifikat, Funktionen.KonfigurationGesamt.Zertifikate.AktivesZertifikat,
                    string.Empty, tmpVerz, out err))
                {
                    helper.DeleteDirectory(tmpVerz, true);
                    SetzeExitCode(false);
                    CursorZurueckSetzen(owner, cursor);
                    return false;
                }
            }
        }

        progress(10, "Kopieren der Dateien aus dem Stammdatenupdate in das Systemverzeichnis");
        // Runs after the key imports. CopyBaseDataFile skips key files and the listed text files,
        // so only the remaining update files reach the system directory.
        if (!CopyBaseDataFile(dateien, out err))
        {
            helper.DeleteDirectory(tmpVerz, true);
            SetzeExitCode(false);
            CursorZurueckSetzen(owner, cursor);
            return false;
        }

        progress(11, "Bereinigung");
        // The temporary directory is no longer needed once the files are copied. Steps after this
        // point do not delete it again.
        helper.DeleteDirectory(tmpVerz, true);

        // Both dates get the same timestamp, which restarts the reminder interval checked in
        // IsStammdatenUpdateAvailable.
        DateTime now = DateTime.Now;
        Funktionen.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm = now;
        Funktionen.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateZuletztAm = now;
        Funktionen.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion = stammdatenVersion;

        // The cached server response, if any, is marked as having no update pending, since this
        // update has just been applied.
        if (Funktionen.StammdatenServerResponse is not null)
        {
            Funktionen.StammdatenServerResponse.UpdatePruefung = UpdateResult.KeinUpdateVorhanden;
        }


        progress(12, "Dateikennungen aktualisieren");
        // Does nothing unless every file identifier is permitted.
        AktualisiereDateiKennungen();


        progress(13, "Konfiguration aktualisieren");
        // Failures from here on return false after the update files were already copied and the
        // temporary directory removed; only the exit code and the cursor are reset.
        if (!Funktionen.KonfigurationGesamt.Allgemein.SetAllgemein(string.Empty, out err))
        {
            SetzeExitCode(false);
            CursorZurueckSetzen(owner, cursor);
            return false;
        }

        progress(14, "Konfiguration lesen");
        if (!Funktionen.LeseKonfiguration(out err))
        {
            SetzeExitCode(false);
            CursorZurueckSetzen(owner, cursor);
            return false;
        }

        progress(15, "Stammdatenversion aktualisieren");
        // A failure to store the version in the registration file is only logged; the update still
        // counts as successful.
        if (!AktualisiereStammdatenVersion(out string err1))
        {
            logger.LogWarning("{Warning}", err1);
        }

        CursorZurueckSetzen(owner, cursor);

        logger.LogInformation(
            "Die Stammdatendatei \"{StammdatenDatei}\" Version {StammdatenVersion} wurde erfolgreich verarbeitet", stammdatenDatei,
            stammdatenVersion);

        // The success message box appears only when IsDialogOrOleMode is set; other modes get only
        // the log entry above.
        string s = "Die Stammdatendatei Version " + stammdatenVersion +
            " wurde erfolgreich eingelesen. Die Stammdaten wurden aktualisiert!";

        if (Funktionen.ProgrammArgumente.IsDialogOrOleMode)
        {
            messageBoxService.Show(owner, s);
        }

        SetzeExitCode(true);
        return true;
    }

    /// <summary>
    /// Public overload with addAdditionalKeys set to false. The receiving-office file is read when
    /// one is given, and each imported file is also copied into the certificate directory.
    /// </summary>
    public bool VerarbeiteZertifikatsDatei(List<string>? zertifikatsDateien, Zertifikat? aktivesZertifikat,
        string annahmeStellenStammdatenDatei, string temporaeresVerzeichnis, bool validateCertificateIssuer,
        out string err)
    {
        return VerarbeiteZertifikatsDatei(zertifikatsDateien, aktivesZertifikat, annahmeStellenStammdatenDatei,
            temporaeresVerzeichnis, false, validateCertificateIssuer, out err);
    }

    /// <summary>
    /// For each certificate-store entry, every receiving office with the same Id, compared
    /// ordinally and ignoring case, gets that entry's validity dates. If several offices share an
    /// Id, all of them are updated. The whole list is then saved through SetAnnahmestellen.
    /// </summary>
    private bool AktualisereAnnahmeStellen(Annahmestellen annahmestellen, IEnumerable<ZertifikatsDetails> zertifikatsSpeicher,
        out string err)
    {
        // Gueltigkeit bestehender Annahmestellen aktualisieren
        foreach (var detail in zertifikatsSpeicher)
        {
            foreach (var annstVorhanden in annahmestellen.Alle)
            {
                if (string.Equals(annstVorhanden.Id, detail.Id, StringComparison.OrdinalIgnoreCase))
                {
                    annstVorhanden.ZertifikatGueltigVon = detail.GueltigVon;
                    annstVorhanden.ZertifikatGueltigBis = detail.GueltigBis;
                }
            }
        }

        return annahmestellen.SetAnnahmestellen(string.Empty, out err);
    }

    /// <summary>
    /// Rewrites Kennungen.txt in the system directory. Lines starting with "Verfahrenskennung" stay
    /// where they are. A "*;*;*" line is placed before the first other line. If the file already
    /// contains a line starting with "*;*;*", the method returns without writing. Example: the
    /// lines "Verfahrenskennung…" and "A;B;C" are written back as "Verfahrenskennung…", "*;*;*",
    /// "A;B;C".
    /// </summary>
    private void AktualisiereDateiKennungen()
    {
        if (!Funktionen.KonfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen)
        {
            return;
        }

        string inputFile;
        try
        {
            // If the path cannot be built, the method logs a warning and returns without touching
            // any file.
            inputFile = Path.Combine(Funktionen.GetSystemVerzeichnis.Path, "Kennungen.txt");
        }
        catch (Exception ex)
        {
            logger.LogWarning(ex, "Das Verzeichnis für die Konfigurationsdatei \"{Datei}\" kann nicht ermittelt werden", "Kennungen.txt");
            return;
        }

        var Dateikennungen = new List<string>();
        string s;
        try
        {
            using (var sr = new StreamReader(inputFile, DakotaConstant.StandardEncoding))
            {
                s = sr.ReadToEnd();
            }
        }
        catch (Exception ex)
        {
            logger.LogWarning(ex, "Das Lesen der Konfigurationsdatei \"{Datei}\" ist fehlgeschlagen!", inputFile);
            return;
        }

        try
        {
            // Empty lines disappear here, because of RemoveEmptyEntries, and are not written back.
            string[] zeilen = s.Split(DakotaConstant.CrNlSeparator, StringSplitOptions.RemoveEmptyEntries);
            bool kennzeichenSchon = false;

            foreach (string? zeile in zeilen)
            {
                if (zeile.StartsWith("Verfahrenskennung", StringComparison.OrdinalIgnoreCase))
                {
                    Dateikennungen.Add(zeile);
                    continue;
                }

                // The file already has the wildcard line, so the method returns before writing and
                // the file stays as it is.
                if (zeile.StartsWith("*;*;*", StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                if (!kennzeichenSchon)
                {
                    Dateikennungen.Add("*;*;*");
                    kennzeichenSchon = true;
                }

                Dateikennungen.Add(zeile);
            }
        }
        catch (Exception ex)
        {
            logger.LogWarning(ex, "Das Lesen der Konfigurationsdatei \"{Datei}\" ist fehlgeschlagen!", inputFile);
        }

        // A file with no lines after splitting is left as it is.
        if (Dateikennungen.Count == 0)
        {
            return;
        }

        StreamWriter? sw = null;
        try
        {
            // append is false, so the file is overwritten with the collected lines in the standard
            // encoding.
            sw = new StreamWriter(inputFile, false, DakotaConstant.StandardEncoding);
            foreach (string kennung in Dateikennungen)
            {
                sw.WriteLine(kennung);
            }
        }
        catch (Exception ex)
        {
            logger.LogWarning(ex, "Die Konfigurationsdatei \"{Datei}\" kann nicht geschrieben werden!", inputFile);
        }
        finally
        {
            sw?.Dispose();
        }
    }

    /// <summary>
    /// Reads the encrypted registration data and sets its StammdatenVersion from the options. It
    /// then encrypts the data again into Registrierung.xml in the system directory. If the data
    /// could not be decrypted or there is no request, it returns true without writing. It returns
    /// false only when reading or encrypting fails.
    /// </summary>
    private bool AktualisiereStammdatenVersion(out string err)
    {
        Registrierung.RegistrierungCore core = new Registrierung.RegistrierungCore(serviceProvider, helper,
            Funktionen.KonfigurationGesamt.Zertifikate.ZertifikatsListe);

        core.SystemVerzeichnis = Funktionen.GetSystemVerzeichnis.Path;
        core.Lizenznummer = Funktionen.KonfigurationGesamt.Lizenznummer;

        if (!core.LeseRegistrierDaten(out RegisterRequest? request, out bool existiert, out bool erfolreichEntschluesselt,
            out DateTime? letzeRegistrierung, out err))
        {
            return false;
        }

        if (!erfolreichEntschluesselt || request is null)
        {
            return true;
        }

        request.StammdatenVersion = Funktionen.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion;

        string path = Path.Combine(Funktionen.GetSystemVerzeichnis.Path, "Registrierung.xml");

        if (!verEntSchluesseln.Verschluesseln(typeof(RegisterRequest), request, path, out err))
        {
            // If encryption fails, the registration file is deleted rather than left as it was.
            helper.FileDelete(path);
            return false;
        }

        return true;
    }


    /// <summary>
    /// Replaces any existing backup with a full recursive copy of sourcePath. It returns false with
    /// err when the source is missing or any IO step throws. If deleting the old backup throws,
    /// nothing is copied.
    /// </summary>
    private bool BackupDirectory(string sourcePath, string backupPath, out string err)
    {
        err = string.Empty;

        try
        {
            if (!Directory.Exists(sourcePath))
            {
                err = "Quellverzeichnis existiert nicht: " + sourcePath;
                return false;
            }

            // Backup-Verzeichnis löschen falls es existiert
            if (Directory.Exists(backupPath))
            {
                Directory.Delete(backupPath, true);
            }

            // Verzeichnis kopieren
            DirectoryCopy(sourcePath, backupPath, true);
            return true;
        }
        catch (Exception ex)
        {
            err = $"Fehler beim Backup von {sourcePath} nach {backupPath}: {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Copies each update file into the system directory, flat, using only its file name and
    /// overwriting existing files. dkagup.txt, dkleup.txt and files ending in .AGV or .KEY are
    /// skipped, in any letter case. The first failure returns false, and files copied before it
    /// stay in place.
    /// </summary>
    private bool CopyBaseDataFile(string[] dateien, out string err)
    {
        err = string.Empty;
        string? schreibschutzFehler = null;

        foreach (string datei in dateien)
        {
            string ext;
            try
            {
                ext = Path.GetExtension(datei);
            }
            catch (Exception ex)
            {
                err = "Die Dateinamenserweiterung der Datei \"" + datei + "\" kann nicht ermittelt werden! " + ex.Message;
                return false;
            }

            string? filename;
            try
            {
                filename = Path.GetFileName(datei);
            }
            catch (Exception ex)
            {
                err = "Der Dateiname der Datei \"" + datei + "\" kann nicht ermittelt werden! " + ex.Message;
                return false;
            }

            if (string.Equals(filename, "dkagup.txt", StringComparison.OrdinalIgnoreCase)
                || string.Equals(filename, "dkleup.txt", StringComparison.OrdinalIgnoreCase)
                || string.Equals(ext, ".AGV", StringComparison.OrdinalIgnoreCase)
                || string.Equals(ext, ".KEY", StringComparison.OrdinalIgnoreCase)
                || filename == null)
            {
                continue;
            }

            string dest = Path.Combine(konfigurationService.GetSystemVerzeichnis.Path, filename);
            try
            {
                // Read-only is cleared on the target first, because File.Copy with overwrite fails
                // on a read-only destination.
                helper.LoescheSchreibschutz(dest, ref schreibschutzFehler);
                File.Copy(datei, dest, true);
            }
            catch (Exception ex)
            {
                err = $"Die Datei \"{datei}\" kann nicht nach \"{dest}\" kopiert werden! {ex.Message}";
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Acts only when IsDialogOrOleMode is set. The owner form's cursor goes to Default rather than
    /// to its earlier value, and the global cursor goes back to the one captured at the start.
    /// </summary>
    private void CursorZurueckSetzen(System.Windows.Forms.Form? owner, System.Windows.Forms.Cursor currentCursor)
    {
        if (Funktionen.ProgrammArgumente.IsDialogOrOleMode)
        {
            if (owner is not null)
            {
                owner.Cursor = System.Windows.Forms.Cursors.Default;
            }

            if (currentCursor != null)
            {
                System.Windows.Forms.Cursor.Current = currentCursor;
            }
        }
    }

    /// <summary>
    /// Recursive copy that overwrites files in the target. It throws DirectoryNotFoundException or
    /// IOException, and its callers catch these. Subdirectories are listed before the target is
    /// created, so a target created inside the source is not copied into itself.
    /// </summary>
    private void DirectoryCopy(string sourceDir, string destDir, bool copySubDirs)
    {
        var dir = new DirectoryInfo(sourceDir);

        if (!dir.Exists)
        {
            throw new DirectoryNotFoundException("Quellverzeichnis nicht gefunden: " + dir.FullName);
        }

        DirectoryInfo[] dirs = dir.GetDirectories();

        if (!helper.CreateDirectory(destDir, out string tmpErr))
        {
            throw new IOException("Da erzeichnis " + destDir + " konnte nicht erstellt werden: " + tmpErr);
        }

        // Alle Dateien kopieren
        foreach (FileInfo file in dir.GetFiles())
        {
            string targetFilePath = Path.Combine(destDir, file.Name);
            try
            {
                file.CopyTo(targetFilePath, true);
            }
            catch (Exception ex)
            {
                throw new IOException($"Die Datei \"{file.Name}\" kann nicht nach \"{destDir}\" kopiert werden! {ex.Message}");
            }
        }

        // Unterverzeichnisse rekursiv kopieren
        if (copySubDirs)
        {
            foreach (DirectoryInfo subdir in dirs)
            {
                string targetSubDirPath = Path.Combine(destDir, subdir.Name);
                DirectoryCopy(subdir.FullName, targetSubDirPath, copySubDirs);
            }
        }
    }

    /// <summary>
    /// Maps up to 12 semicolon columns onto a receiving office. The AG variant has an extra
    /// KassenArt column at index 1, which moves every later field one place to the right. Example:
    /// Institution is column 1 without AG and column 2 with AG. Without AG, column 11 is ignored.
    /// Missing trailing columns leave those properties at their defaults. The encryption method is
    /// always PKCS7.
    /// </summary>
    private Annahmestelle ErzeugeAnnahmestelleAusSpalten(string[] spalte, bool varianteAG)
    {
        Annahmestelle annahmestelle = new Annahmestelle();
        annahmestelle.VerschluesselungsVerfahren = EncryptionType.PKCS7;

        for (int i = 0; i < Math.Min(spalte.Length, 12); i++)
        {
            string field = spalte[i];

            switch (i)
            {
                case 0:
                    annahmestelle.Id = field;
                    break;
                case 1 when varianteAG:
                    annahmestelle.KassenArt = field;
                    break;
                case 1 when !varianteAG:
                    annahmestelle.Institution = field;
                    break;
                case 2 when varianteAG:
                    annahmestelle.Institution = field;
                    break;
                case 2 when !varianteAG:
                    annahmestelle.AnsprechPartner = field;
                    break;
                case 3 when varianteAG:
                    annahmestelle.AnsprechPartner = field;
                    break;
                case 3 when !varianteAG:
                    annahmestelle.Strasse = field;
                    break;
                case 4 when varianteAG:
                    annahmestelle.Strasse = field;
                    break;
                case 4 when !varianteAG:
                    annahmestelle.Postleitzahl = field;
                    break;
                case 5 when varianteAG:
                    annahmestelle.Postleitzahl = field;
                    break;
                case 5 when !varianteAG:
                    annahmestelle.Ort = field;
                    break;
                case 6 when varianteAG:
                    annahmestelle.Ort = field;
                    break;
                case 6 when !varianteAG:
                    annahmestelle.IdPhysikalischerEmpfaenger = field;
                    break;
                case 7 when varianteAG:
                    annahmestelle.IdPhysikalischerEmpfaenger = field;
                    break;
                case 7 when !varianteAG:
                    annahmestelle.EmailAdresse.Adresse = field;
                    break;
                case 8 when varianteAG:
                    annahmestelle.EmailAdresse.Adresse = field;
                    break;
                case 8 when !varianteAG:
                    annahmestelle.Telefon.Nummer = field;
                    break;
                case 9 when varianteAG:
                    annahmestelle.Telefon.Nummer = field;
                    break;
                case 9 when !varianteAG:
                    annahmestelle.Telefax = new TeleKommNr
                    {
                        Nummer = field
                    };
                    break;
                case 10 when varianteAG:
                    annahmestelle.Telefax = new TeleKommNr
                    {
                        Nummer = field
                    };
                    break;
                case 10 when !varianteAG:
                    annahmestelle.Postfach = field;
                    break;
                case 11:
                    if (varianteAG)
                    {
                        annahmestelle.Postfach = field;
                    }
                    break;
            }
        }
        return annahmestelle;
    }

    /// <summary>
    /// Shared failure cleanup: deletes the temporary directory and sets the failure exit code.
    /// </summary>
    private void FehlerBeenden(string tmpVerz)
    {
        helper.DeleteDirectory(tmpVerz, true);
        SetzeExitCode(false);
    }

    /// <summary>
    /// Returns the directory part of the path, or an empty string after logging a warning. It never
    /// throws, so callers can pass the result straight to DeleteDirectory.
    /// </summary>
    private string GetVerzeichnis(string stammdatenDatei)
    {
        string verz;
        try
        {
            string? v = Path.GetDirectoryName(stammdatenDatei);
            if (string.IsNullOrWhiteSpace(v))
            {
                logger.LogWarning("Das Verzeichnis der Datei \"{Datei}\" kann nicht ermittelt werden", stammdatenDatei);
                return string.Empty;
            }

            verz = v;
        }
        catch (Exception ex)
        {
            logger.LogWarning(ex, "Das Verzeichnis der Datei \"{Datei}\" kann nicht ermittelt werden", stammdatenDatei);
            return string.Empty;
        }

        return verz;
    }
    /// <summary>
    /// Certificates that can receive a key file with the given algorithm: not deleted, with status
    /// FertigKonfiguriert, and with an algorithm equal to the given one after the cast to the
    /// nullable enum.
    /// </summary>
    private List<Zertifikat> HoleKompatibleZertifikate(SignatureAlgorithm signatureAlgorithm)
    {
        return Funktionen.KonfigurationGesamt.Zertifikate.ZertifikatsListe
            .Where(x => !x.IstGeloescht)
            .Where(x => x.Antrag.CertificateStatus == CertificateStatus.FertigKonfiguriert)
            .Where(x => (SignatureAlgorithm?)x.Antrag.Signaturalgorithmus == signatureAlgorithm)
            .ToList();
    }

    /// <summary>
    /// Returns 0 or 16. The registration file is updated first, so the server request sends the
    /// current master-data version. When online updates are disabled, it returns 0 without
    /// contacting the server. The server response replaces the static cached one only when it is
    /// not null.
    /// </summary>
    private int InitialisiereStammdatenUpdate(out string err)
    {
        string registrierungsDatei;
        registrierungsDatei = Path.Combine(Funktionen.GetSystemVerzeichnis.Path, "Registrierung.xml");

        bool ok = AktualisiereStammdatenVersion(out err);

        if (!ok)
        {
            logger.LogWarning("{Warning}", err);
            return 16;
        }

        StammdatenServerResponse? response = null;
        stammdatenServerAnbindung.ServerAnbindungIstNotwendig = true;
        bool check = false;
        if (Funktionen.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich)
        {
            ok = stammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(
                Funktionen.KonfigurationGesamt.KuServer,
                Funktionen.KonfigurationGesamt.Lizenznummer,
                Funktionen.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich,
                registrierungsDatei,
                Funktionen.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                out response,
                out check,
                out err);

            if (!ok)
            {
                logger.LogWarning("{Warning}", err);
                return 16;
            }
        }
        if (response is not null)
        {
            Funktionen.StammdatenServerResponse = response;
        }
        return 0;
    }

    /// <summary>
    /// For each file in turn, it finds the file's signature algorithm. An unknown algorithm fails
    /// at once with cleanup. Otherwise the usable certificates are scanned: if one with an unknown
    /// algorithm comes before any match, that fails too, and the first match returns true. Example:
    /// if the first file's algorithm matches no certificate and the second file's does, the result
    /// is true.
    /// </summary>
    private bool IsCertificateFileValid(CryptHelper cryptHelper, List<string> zertifikatsDateien, string temporaeresVerzeichnis,
        bool validateCertificateIssuer, out string err)
    {
        err = string.Empty;

        foreach (string file in zertifikatsDateien)
        {
            SignatureAlgorithm sa = cryptHelper.GetSignaturalgorithmusDerZertifikatsdatei(file,
                cryptServices.CryptHelper.GetVerfahrenPrefix(Funktionen.GetSystemVerzeichnis.Variante.VarianteTyp),
                validateCertificateIssuer, out err);
            if (sa == SignatureAlgorithm.Unbekannt)
            {
                helper.DeleteDirectory(temporaeresVerzeichnis, true);
                SetzeExitCode(false);
                return false;
            }

            logger.LogInformation("Signaturalgorithmus der Zertifikatsdatei \"{Datei}\" ist {SignaturAlgorithmus}", file, sa);

            // The warning is only logged; without usable certificates the loop finds no match and
            // the method returns false.
            if (!Funktionen.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Any(x => x.IstGeloescht == false &&
                x.Antrag?.CertificateStatus == CertificateStatus.FertigKonfiguriert))
            {
                logger.LogWarning("Es sind keine Zertifikate vorhanden, die für das Stammdatenupdate verwendet werden können.");
            }

            foreach (var z in Funktionen.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Where(
                x => x.IstGeloescht == false && x.Antrag?.CertificateStatus == CertificateStatus.FertigKonfiguriert))
            {
                if ((SignatureAlgorithm?)z.Antrag.Signaturalgorithmus == SignatureAlgorithm.Unbekannt)
                {
                    helper.DeleteDirectory(temporaeresVerzeichnis, true);
                    SetzeExitCode(false);
                    return false;
                }

                if ((SignatureAlgorithm?)z.Antrag.Signaturalgorithmus == sa)
                {

                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true, which blocks the update, when a file named SPRLSTAG or SPRLSTLE exists, in any
    /// case and with any extension, and any certificate's licence number appears in its list. It
    /// also returns true when a file name cannot be read or the list cannot be loaded. Every
    /// certificate in the list is compared, deleted ones included.
    /// </summary>
    private bool IsLicenceInRevocationList(IEnumerable<string> dateien, out string err)
    {
        err = string.Empty;
        foreach (string datei in dateien)
        {
            string? filename;
            try
            {
                filename = Path.GetFileNameWithoutExtension(datei);
            }
            catch (Exception ex)
            {
                err = "Der Dateiname der Datei \"" + datei + "\" kann nicht ermittelt werden! " + ex.Message;
                return true;
            }

            if (string.Equals(filename, "SPRLSTAG", StringComparison.OrdinalIgnoreCase)
                || string.Equals(filename, "SPRLSTLE", StringComparison.OrdinalIgnoreCase))
            {
                SperrListe sperrliste = new SperrListe(konfigurationService.GetSystemVerzeichnis, helper);
                if (!sperrliste.GetSperrliste(datei, out err))
                {
                    return true;
                }

                foreach (Zertifikat zertifikat in Funktionen.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                {
                    foreach (string lizenz in sperrliste.GesperrteLizenznummern)
                    {
                        if (string.Equals(lizenz, zertifikat.LizenzNummer, StringComparison.OrdinalIgnoreCase))
                        {
                            logger.LogWarning("die Lizenz \"{Lizenz}\" ist gesperrt", zertifikat.LizenzNummer);
                            err = $"Diese Lizenz von {Funktionen.GetSystemVerzeichnis.Variante.Name} ist nicht für das Stammdatenupdate berechtigt!{Environment.NewLine}{Environment.NewLine}Sie können die aktuelle Schlüsselliste der Annahmestellen auf der TrustCenter-Homepage herunterladen.{Environment.NewLine}{Environment.NewLine}Bei weiteren Fragen hierzu, wenden Sie sich an das Softwarehaus, bei dem Sie die Lizenz von {Funktionen.GetSystemVerzeichnis.Variante.Name} erworben haben.";
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Copies one file into the target directory, overwriting any file there. The copy is skipped
    /// when source and target are the same path, and an empty file name returns true without
    /// copying.
    /// </summary>
    private bool KopiereDateiInZertifikatsVerzeichnis(string quelle, string zielVerzeichnis, out string err)
    {
        err = string.Empty;
        try
        {
            string? filename = Path.GetFileName(quelle);
            if (string.IsNullOrWhiteSpace(filename))
            {
                return true;
            }

            string destPath = Path.Combine(zielVerzeichnis, filename);
            if (!helper.ArePathsIdentical(quelle, destPath, out string tmpErr))
            {
                helper.LoescheSchreibschutz(destPath, ref tmpErr);
                File.Copy(quelle, destPath, true);
            }

            return true;
        }
        catch (Exception ex)
        {
            err = $"Die Datei \"{quelle}\" konnte nicht in \"{zielVerzeichnis}\" kopiert werden: {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Asks the server for the update file that fits the variant and the program version. It
    /// returns 16 for any result other than Ok, and otherwise 0 after setting StammdatenDatei.
    /// </summary>
    private int LadeStammdatendateiHerunter(out string err)
    {
        StammdatenDateiResponse sdResponse = stammdatenServerAnbindung.LadeStammdateiHerunter(
            Funktionen.GetSystemVerzeichnis.Variante.VarianteTyp,
            Funktionen.KonfigurationGesamt.KuServer,
            Funktionen.ErmittleProgrammVersion(Funktionen.ProgrammAssembly),
            Funktionen.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
            out err);

        if (sdResponse.Result != ServerResponseResult.Ok)
        {
            logger.LogWarning("{Warning}", err);
            return 16;
        }

        StammdatenDatei = sdResponse.StammdatenDatei;
        return 0;
    }

    /// <summary>
    /// Every non-empty line becomes one receiving office. The out list is always created, even on
    /// failure. Zero lines or any read error returns false.
    /// </summary>
    private bool LeseAnnahmeStellenStammdatenDateiEin(string dateipfad, out Annahmestellen? annahmestellen, out string err)
    {
        err = string.Empty;
        ILogger<Annahmestellen> annahmestellenLogger = serviceProvider.GetRequiredService<ILogger<Annahmestellen>>();
        annahmestellen = new Annahmestellen(annahmestellenLogger,
            konfigurationService.GetSystemVerzeichnis, helper)
        {
            Alle = new()
        };
        try
        {
            using var sr = new StreamReader(dateipfad, DakotaConstant.StandardEncoding);
            string contentFile = sr.ReadToEnd();
            IEnumerable<string> rows = contentFile.Split(DakotaConstant.CrNlSeparator, StringSplitOptions.RemoveEmptyEntries);
            bool varianteAG = Funktionen.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG;
            foreach (var row in rows)
            {
                // StringSplitOptions.None keeps empty columns so positions stay aligned. Example:
                // "X;;Y" gives ["X", "", "Y"], so Y stays at index 2.
                var columns = row.Split(DakotaConstant.SemikolonSeparator, StringSplitOptions.None);
                Annahmestelle annahmestelle = ErzeugeAnnahmestelleAusSpalten(columns, varianteAG);
                annahmestellen.Alle.Add(annahmestelle);
            }

            if (annahmestellen.Alle.Count == 0)
            {
                err = "Die Stammdatendatei \"" + dateipfad + "\" ist leer!";
                return false;
            }
            return true;
        }
        catch (Exception ex)
        {
            err = "Die Stammdatendatei \"" +
                dateipfad + "\" kann nicht gelesen werden! " + ex.Message;
            return false;
        }
    }

    /// <summary>
    /// Returns the store's entries, or null after logging. A non-empty err from the service counts
    /// as failure even if a store was returned.
    /// </summary>
    private List<ZertifikatsDetails>? LeseZertifikatsSpeicher(string securePath, out string err)
    {
        try
        {
            var store = cryptServices.CryptService.GetCertificateStore(securePath, out err);
            if (!err.IsEmpty())
            {
                err = "Der Zertifikatsspeicher kann nicht gelesen werden! " + err;
                logger.LogError("{Fehler}", err);
                return null;
            }
            return store;
        }
        catch (Exception ex)
        {
            err = "Der Zertifikatsspeicher kann nicht gelesen werden! " + ex.Message;
            logger.LogError("{Fehler}", err);
            return null;
        }
    }

    /// <summary>
    /// Out of the entries whose MindestVersion is not above the program version, it picks the one
    /// with the highest MindestVersion. Versions are compared as strings, ordinally and ignoring
    /// case. Example: program version "5.2" with minimums "5.0", "5.1" and "6.0" selects the "5.1"
    /// entry.
    /// </summary>
    private bool PruefeStammdatenUpdateVersion(string versionsDatei, out string url, out string stammdatenVersion, out string err)
    {
        url = string.Empty;
        stammdatenVersion = string.Empty;
        err = string.Empty;

        VersionStammdaten update = new VersionStammdaten(
            Funktionen.GetSystemVerzeichnis.Variante.VarianteTyp,
            Funktionen.GetSystemVerzeichnis,
            helper,
            cryptServices);
        if (!update.GetStammdatenVersion(versionsDatei, out err))
        {
            return false;
        }

        if (update.Versionen == null || update.Versionen.Count == 0)
        {
            err = "Die Versionsdatei enthält keine Einträge!";
            return false;
        }

        if (!Funktionen.ErmittleProgrammVersion(ProgramKind.Dakota, out string dakotaVersion, out err))
        {
            return false;
        }

        VersionInformation? vInfo = update.Versionen
            .Where(v => string.Compare(dakotaVersion, v.MindestVersion, StringComparison.OrdinalIgnoreCase) >= 0)
            .OrderByDescending(v => v.MindestVersion, StringComparer.OrdinalIgnoreCase)
            .FirstOrDefault();

        if (vInfo is null)
        {
            err = "Dieses Stammdatenupdate erfordert eine höhere Version von " +
                Funktionen.GetSystemVerzeichnis.Variante.Name + " und kann nicht verarbeitet werden!";
            return false;
        }

        if (string.IsNullOrWhiteSpace(vInfo.Version))
        {
            err = "Die Versionsdatei enthält keine Stammdatenversion!";
            return false;
        }

        url = vInfo.Url;
        stammdatenVersion = vInfo.Version;
        return true;
    }

    /// <summary>
    /// Copies the backup to restorePath and then deletes the backup. It refuses to run when
    /// restorePath already exists or the backup is missing, and returns err instead of throwing.
    /// </summary>
    private bool RestoreDirectory(string backupPath, string restorePath, out string err)
    {
        err = string.Empty;

        try
        {
            if (!Directory.Exists(backupPath))
            {
                err = "Backup-Verzeichnis existiert nicht: " + backupPath;
                return false;
            }

            if (Directory.Exists(restorePath))
            {
                err = "Zielverzeichnis existiert bereits: " + restorePath;
                return false;
            }

            // Von Backup wiederherstellen
            DirectoryCopy(backupPath, restorePath, true);

            // Backup-Verzeichnis nach erfolgreichem Restore löschen
            Directory.Delete(backupPath, true);

            return true;
        }
        catch (Exception ex)
        {
            err = $"Fehler bei der Wiederherstellung von {backupPath} nach {restorePath}: {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// On failure, the two functions ImportNeuerSchluessel and StammdatenUpdateAutomatisch set 20
    /// when there is no active certificate and 6 otherwise. StammdatenupdateMitDatei always gets 6. Any other function keeps the exit code it
    /// had.
    /// </summary>
    private void SetzeExitCode(bool ergebnis)
    {
        if (ergebnis == false)
        {
            // Schlüssel nur einlesen
            if (Funktionen.ProgrammArgumente.Programmfunktion == ProgramFunction.ImportNeuerSchluessel)
            {
                if (Funktionen.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
                {
                    Environment.ExitCode = 20;
                }
                else
                {
                    Environment.ExitCode = 6;
                }
            }

            // Stammdatenupdateserver anfragen und im Fehlerfall automatisch Schlüssel einlesen
            if (Funktionen.ProgrammArgumente.Programmfunktion == ProgramFunction.StammdatenUpdateAutomatisch)
            {
                if (Funktionen.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
                {
                    Environment.ExitCode = 20;
                }
                else
                {
                    Environment.ExitCode = 6;
                }
            }

            // Stammdatenupdate einlesen
            if (Funktionen.ProgrammArgumente.Programmfunktion == ProgramFunction.StammdatenupdateMitDatei)
            {
                Environment.ExitCode = 6;
                return;
            }
        }
        else
        {
            // Success sets exit code 0 for every program function, unlike the failure branch.
            Environment.ExitCode = 0;
        }
    }

    /// <summary>
    /// A null or empty file list passes without further checks. An active certificate is required
    /// only when there are files to process.
    /// </summary>
    private bool ValidiereEingaben(List<string> dateien, Zertifikat zertifikat, out string err)
    {
        err = string.Empty;

        if ((dateien == null) || (dateien.Count == 0))
        {
            return true;
        }

        if (zertifikat == null)
        {
            err = "Es ist kein aktives Zertifikat vorhanden.";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Processing for one file and one certificate. It backs up the certificate directory and, in
    /// additional-keys mode, reads the store first. Then it imports the key file and reads the
    /// store afterwards. In additional-keys mode it saves offices that appear new; with a given
    /// office list it updates their validity dates. Finally it reloads the configured offices and
    /// deletes the backup. Every failure ends with FehlerBeenden.
    /// </summary>
    private bool VerarbeiteZertifikat(string datei, Zertifikat zertifikat, Annahmestellen? annahmestellen, string temporaeresVerzeichnis, bool addAdditionalKeys, out string err)
    {
        string verzeichnis = zertifikat.ZertifikatsVerzeichnis;
        // The backup sits next to the certificate directory with a ".bak" suffix, for example
        // "Zert1" becomes "Zert1.bak".
        string tmpDirName = verzeichnis + ".bak";

        logger.LogInformation("Verarbeiten der Zertifikate und Stammdaten der Annahmestellen im Zertifikatsverzeichnis \"{Zertifikatsverzeichnis}\"...", zertifikat.ZertifikatsVerzeichnis);

        if (!BackupDirectory(verzeichnis, tmpDirName, out err))
        {
            logger.LogError("{Fehler}", err);
            FehlerBeenden(temporaeresVerzeichnis);
            return false;
        }

        List<ZertifikatsDetails>? vorher = null;
        // The store is read before the import only in additional-keys mode, because only that mode
        // compares before and after.
        if (addAdditionalKeys)
        {
            vorher = LeseZertifikatsSpeicher(zertifikat.ZertifikatsVerzeichnis, out err);
            if (vorher == null)
            {
                logger.LogError("{Fehler}", err);
                RestoreDirectory(verzeichnis, tmpDirName, out string err2);
                if (!err2.IsEmpty())
                {
                    logger.LogWarning("{Meldung}", err2);
                }

                FehlerBeenden(temporaeresVerzeichnis);
                return false;
            }
        }

        if (!cryptServices.CryptService.ImportKeyFile(zertifikat.ZertifikatsVerzeichnis, datei, out err))
        {
            logger.LogError("{Fehler}", err);
            RestoreDirectory(verzeichnis, tmpDirName, out string err2);
            if (!err2.IsEmpty())
            {
                logger.LogWarning("{Meldung}", err2);
            }

            FehlerBeenden(temporaeresVerzeichnis);
            return false;
        }

        var nachher = LeseZertifikatsSpeicher(zertifikat.ZertifikatsVerzeichnis, out err);
        if (nachher == null)
        {
            logger.LogError("{Fehler}", err);
            RestoreDirectory(verzeichnis, tmpDirName, out string err2);
            if (!err2.IsEmpty())
            {
                logger.LogWarning("{Meldung}", err2);
            }

            FehlerBeenden(temporaeresVerzeichnis);
            return false;
        }

        if (vorher != null && !VerarbeiteZusatzAnnahmestellen(vorher, nachher, out err))
        {
            logger.LogError("{Fehler}", err);
            FehlerBeenden(temporaeresVerzeichnis);
            return false;
        }

        // The office list is non-null only in the normal mode when an office master file was given
        // and read successfully.
        if (!(annahmestellen == null || annahmestellen == null))
        {
            if (!AktualisereAnnahmeStellen(annahmestellen, nachher, out err))
            {
                logger.LogError("{Fehler}", err);
                FehlerBeenden(temporaeresVerzeichnis);
                return false;
            }
        }
        // Reloads the configured receiving offices so that the configuration matches what was just
        // imported and saved.
        if (!Funktionen.KonfigurationGesamt.Annahmestellen.GetAnnahmestellen(string.Empty, out err))
        {
            logger.LogError("{Fehler}", err);
            FehlerBeenden(temporaeresVerzeichnis);
            return false;
        }
        // The backup is deleted only after every step succeeded; if deleting it fails, a warning
        // is logged and success is still returned.
        if (!helper.DeleteDirectory(tmpDirName, true, out string loeschFehler))
        {
            logger.LogWarning("{Meldung}", loeschFehler);
        }

        logger.LogInformation("Verarbeiten der Zertifikate und Stammdaten der Annahmestellen erfolgreich beendet");
        return true;
    }

    /// <summary>
    /// Shared core of both public entry points. It validates the inputs, requires at least one file
    /// to match a configured certificate, and reads the office file in normal mode. It then applies
    /// each file to every compatible certificate. A file not permitted for one certificate is
    /// skipped with a warning. A failed import or copy stops the run, and certificates processed
    /// earlier keep their changes.
    /// </summary>
    private bool VerarbeiteZertifikatsDatei(List<string>? zertifikatsDateien, Zertifikat? aktivesZertifikat,
        string annahmeStellenStammdatenDatei, string temporaeresVerzeichnis, bool addAdditionalKeys,
        bool validateCertificateIssuer, out string err)
    {
        if (!ValidiereEingaben(zertifikatsDateien, aktivesZertifikat, out err))
        {
            return false;
        }

        // Zertifikatsdateien und Algorithmus prüfen
        if (!IsCertificateFileValid(cryptServices.CryptHelper, zertifikatsDateien, temporaeresVerzeichnis,
            validateCertificateIssuer, out err))
        {
            err = $"Die {helper.GetSingularPlural(zertifikatsDateien.Count, "Zertifikatsdatei \"" + zertifikatsDateien[0] + "\" wird", "Zertifikatsdateien werden")} nicht verarbeitet, da {helper.GetSingularPlural(zertifikatsDateien.Count, "der", "deren")} Signaturalgorithmus zu keinem fertig konfigurierten Zertifikat passt!";
            FehlerBeenden(temporaeresVerzeichnis);
            return false;
        }

        // Annahmeststellen lesen
        Annahmestellen? annahmestelle = null;
        // The office file is read only in normal mode and only when a path is given;
        // AddZertifikatsDatei and the extra-key step pass an empty string.
        if (!addAdditionalKeys && !string.IsNullOrWhiteSpace(annahmeStellenStammdatenDatei))
        {
            if (!LeseAnnahmeStellenStammdatenDateiEin(annahmeStellenStammdatenDatei, out annahmestelle, out err)
                || annahmestelle == null)
            {
                if (string.IsNullOrWhiteSpace(err))
                {
                    err = "annahmestelle ist null";
                }

                FehlerBeenden(temporaeresVerzeichnis);
                return false;
            }
        }

        // 5) Alle Zertifikatsdateien nochmal durchgehen und den Algo ermitteln und die passenden Zertifikate holen
        var zertifikatsDatenSammlung = new List<(string Datei, List<Zertifikat> KompatibleZertifikate, SignatureAlgorithm Algorithmus)>();
        string? sigAlgoErr = null;

        foreach (var datei in zertifikatsDateien)
        {
            var sigAlgo = cryptServices.CryptHelper.GetSignaturalgorithmusDerZertifikatsdatei(datei,
                cryptServices.CryptHelper.GetVerfahrenPrefix(Funktionen.GetSystemVerzeichnis.Variante.VarianteTyp),
                validateCertificateIssuer, out sigAlgoErr);
            List<Zertifikat> kompatibleZertifikate = HoleKompatibleZertifikate(sigAlgo);

            zertifikatsDatenSammlung.Add((datei, kompatibleZertifikate, sigAlgo));
        }

        // 6) Jetzt die zusammengetragenen Daten in der selben Reihenfolge verarbeiten
        foreach (var (Datei, KompatibleZertifikate, Algorithmus) in zertifikatsDatenSammlung)
        {
            // Algorithmen, die wir überspringen möchten
            if (Algorithmus is SignatureAlgorithm.Unbekannt or SignatureAlgorithm.Gemischt)
            {
                logger.LogWarning("{Warning}", err);
                continue;
            }

            // Falls keine passenden Zertifikate existieren, ist bereits geloggt worden
            if (KompatibleZertifikate.Count == 0)
            {
                continue;
            }

            // Für jedes gefundene Zertifikat ggf. die Datei anwenden
            foreach (var zertifikat in KompatibleZertifikate)
            {
                // The file is checked against this certificate's own algorithm, so a file can be
                // accepted for one certificate and refused for another.
                if (!ZertifikatsDateiZulaessig(Datei, zertifikat, validateCertificateIssuer, out string tmpErr3))
                {
                    logger.LogWarning("Die Datei \"{Datei}\" wird für Zertifikat \"{ZertifikatsNummer}\" nicht eingelesen. {Warnung}",
                        Datei, zertifikat.ZertifikatsNummer, tmpErr3);
                    continue;
                }

                if (!VerarbeiteZertifikat(Datei, zertifikat, annahmestelle, temporaeresVerzeichnis, addAdditionalKeys, out err))
                {
                    return false;
                }

                // In normal mode the imported file is also kept in the certificate directory;
                // extra key files are not copied.
                if (!addAdditionalKeys)
                {
                    // Zertifikatsdatei in Zertifikatsverzeichnis kopieren
                    if (!KopiereDateiInZertifikatsVerzeichnis(Datei, zertifikat.ZertifikatsVerzeichnis, out err))
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Entries whose Id is in the store after the import but not before it count as new receiving
    /// offices. Ids are compared case-sensitively here, unlike in AktualisereAnnahmeStellen.
    /// Example: Ids {A, B} before and {A, B, C} after add only C to AnnahmestZusatz.ini. An empty
    /// difference returns true without touching the file.
    /// </summary>
    private bool VerarbeiteZusatzAnnahmestellen(List<ZertifikatsDetails> vorher, List<ZertifikatsDetails> nachher, out string err)
    {
        err = string.Empty;
        try
        {
            var vorherKeys = vorher.Select(x => x.Id).ToHashSet();
            List<ZertifikatsDetails> zusatz = nachher.Where(x => !vorherKeys.Contains(x.Id)).ToList();
            if (zusatz.Count == 0)
            {
                return true;
            }

            Annahmestellen annahmestellen = new Annahmestellen(
                 serviceProvider.GetRequiredService<ILogger<Annahmestellen>>(),
                 konfigurationService.GetSystemVerzeichnis,
                 helper);

            // Whatever the constructor placed in Alle is removed, so only the new entries are
            // passed to AddAnnahmestellen.
            annahmestellen.Alle.Clear();

            foreach (var item in zusatz)
            {
                Annahmestelle annahmestelle = new Annahmestelle
                {
                    Id = item.Id,
                    Institution = item.Institution,
                    AnsprechPartner = item.Ansprechpartner,
                    ZertifikatGueltigVon = item.GueltigVon,
                    ZertifikatGueltigBis = item.GueltigBis,
                    SerienNummer = item.SerienNummer,
                    KeyBitLength = item.KeyBitLength,
                    VerschluesselungsVerfahren = EncryptionType.PKCS7
                };

                annahmestellen.Alle.Add(annahmestelle);
            }

            string tmp = System.IO.Path.Combine(Funktionen.GetSystemVerzeichnis.Path, "AnnahmestZusatz.ini");
            // AnnahmestZusatz.ini is created empty when it is missing, so AddAnnahmestellen always
            // has an existing target file.
            if (!File.Exists(tmp))
            {
                File.Create(tmp).Dispose();
            }

            if (!annahmestellen.AddAnnahmestellen(tmp, out err))
            {
                err = "Zusatzannahmestellen konnten nicht gespeichert werden: " + err;
                return false;
            }
            return true;
        }
        catch (Exception ex)
        {
            err = "Fehler beim Verarbeiten der Zusatzannahmestellen: " + ex.Message;
            return false;
        }
    }

    /// <summary>
    /// Checks the file against the variant's procedure prefix and this certificate's signature
    /// algorithm. On refusal the error text is wrapped with the file name and logged as a warning.
    /// </summary>
    private bool ZertifikatsDateiZulaessig(string zertifikatsDatei, Zertifikat zertifikat, bool validateCertificateIssuer,
        out string err)
    {
        if (!cryptServices.CryptHelper.ZertifikatsdateiZulaessig(zertifikatsDatei,
            cryptServices.CryptHelper.GetVerfahrenPrefix(Funktionen.GetSystemVerzeichnis.Variante.VarianteTyp),
            (SignatureAlgorithm?)zertifikat.Antrag?.Signaturalgorithmus, validateCertificateIssuer, out err))
        {
            err = $"Die Datei mit den Annahmestellen \"{zertifikatsDatei}\" kann nicht eingelesen werden! {err} ";
            logger.LogWarning("{Warning}", err);
            return false;
        }
        return true;
    }
}
