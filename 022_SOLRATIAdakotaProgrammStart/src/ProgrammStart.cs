/*
 * Starts the program and runs one requested program function, then ends the process with an exit
 * code. The constructor collects services and sets up FunktionenCore's static services. Initialize
 * stores the program type and assembly. Start then reads the directories, parses the arguments and
 * stops early when another instance is running. StartProgramm reads the configuration, checks
 * registration and licence, lets the certificate state rewrite the requested function, and hands
 * off to ProgramAktionStarten. The steps share state through FunktionenCore's static members,
 * mainly ProgrammArgumente and KonfigurationGesamt, and through Environment.ExitCode, which each
 * step reads and overwrites as the running result.
 */
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.DakotaGui;
using SOLRATIA.dakota.DakotaGui.Core;
using SOLRATIA.dakota.DakotaGui.Enumeration;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.extraCore;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.FunktionenCore.Services;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.IniFile;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.Variante;
using SOLRATIA.ExtraGenerator.Generator;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace SOLRATIA.dakota.ProgrammStart
{
    public partial class ProgrammStart
    {
        #region Delegates

        /// <summary>
        /// Matches ZeigeAnwenderInformationAn, so StartProgramm can pass that method to
        /// AktualisiereStammDatenAutomatisch as the callback that updates the splash text.
        /// </summary>
        private delegate void ZeigeAnwenderInformation(string info, int warteZeit);

        #endregion

        #region Konstruktor

        /// <summary>
        /// Rejects a null argument before storing anything. It then resolves the remaining
        /// collaborators from the provider, so a missing registration fails here with
        /// GetRequiredService's exception and not later during Start.
        /// </summary>
        public ProgrammStart(IServiceProvider serviceProvider, IGetSystemVerzeichnis getSystemVerzeichnis, StammdatenServices stammdatenServices, IZertifikatsStatus zertifikatsStatus, CryptServices.CryptServices cryptServices)
        {
            ArgumentNullException.ThrowIfNull(serviceProvider);
            ArgumentNullException.ThrowIfNull(getSystemVerzeichnis);
            ArgumentNullException.ThrowIfNull(stammdatenServices);
            ArgumentNullException.ThrowIfNull(zertifikatsStatus);
            ArgumentNullException.ThrowIfNull(cryptServices);

            ServiceProvider = serviceProvider;
            GetSystemVerzeichnis = getSystemVerzeichnis;
            StammdatenServices = stammdatenServices;
            ZertifikatsStatus = zertifikatsStatus;
            CryptServices = cryptServices;

            // These services come from the container and not from parameters. All of them must be
            // registered, or construction throws.
            Logger = ServiceProvider.GetRequiredService<ILogger<ProgrammStart>>();
            Helper = ServiceProvider.GetRequiredService<Helper.Helper>();
            KonfigHelper = ServiceProvider.GetRequiredService<KonfigHelper>();
            MessageBoxService = ServiceProvider.GetRequiredService<IMessageBoxService>();
            FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();

            // StaticServices initialisieren (DI-Umstellung)
            FunktionenCore.FunktionenCore.InitializeServices(
                serviceProvider,
                getSystemVerzeichnis,
                serviceProvider.GetRequiredService<ILoggerFactory>(),
                serviceProvider.GetRequiredService<Helper.Helper>(),
                serviceProvider.GetRequiredService<CryptServices.CryptServices>(),
                serviceProvider.GetRequiredService<SOLRATIA.dakota.Konfiguration.KonfigurationService>());
        }

        #endregion

        #region private Properties

        private CryptServices.CryptServices CryptServices { get; }

        private FormularHelper FormularHelper { get; }

        private IGetSystemVerzeichnis GetSystemVerzeichnis { get; }

        private Helper.Helper Helper { get; }

        private KonfigHelper KonfigHelper { get; }

        private ILogger<ProgrammStart> Logger { get; }

        private IMessageBoxService MessageBoxService { get; }

        /// <summary>
        /// Set only by Initialize. Start passes it to ParseProgrammArgumente, so Initialize has to
        /// run first.
        /// </summary>
        private ProgramKind ProgramTyp { get; set; }

        /// <summary>
        /// Empty unless Initialize supplies a text. Start logs it only when it is non-blank, and
        /// only after the directories were read.
        /// </summary>
        private string ShrinkLogFileMessage { get; set; } = string.Empty;

        private IServiceProvider ServiceProvider { get; }

        /// <summary>
        /// Non-null only between ZeigeStartbildschirmAn and SchliesseStartbildschirm, which happens
        /// only for the Programm function. Dialogs in PruefeLizenz and RegistriereDakota use it as
        /// their owner window when it is set.
        /// </summary>
        private SplashForm? SplashFormular { get; set; }

        private StammdatenServices StammdatenServices { get; }

        /// <summary>
        /// Becomes true once visual styles are enabled, either in WindowsFormsAktivieren or in the
        /// ZertifikatAuswaehlen branch. Many GUI objects receive its negation through
        /// Initialize(!WindowsFormsAktiviert).
        /// </summary>
        private bool WindowsFormsAktiviert { get; set; }

        private IZertifikatsStatus ZertifikatsStatus { get; }

        #endregion

        #region public Functions

        /// <summary>
        /// Must be called before Start, which reads ProgramTyp and FunktionenCore.ProgrammAssembly.
        /// </summary>
        public void Initialize(ProgramKind programTyp, Assembly programmAssembly, string shrinkLogFileMessage)
        {
            ProgramTyp = programTyp;
            ShrinkLogFileMessage = shrinkLogFileMessage;

            // The program type and the log message are already stored when this throws, so a null
            // assembly leaves the object partly initialised.
            ArgumentNullException.ThrowIfNull(programmAssembly);

            FunktionenCore.FunktionenCore.ProgrammAssembly = programmAssembly;
        }

        /// <summary>
        /// Returns the final exit code and also stores it in Environment.ExitCode. The order is
        /// fixed: directories, argument parsing, duplicate-instance check, then either the
        /// invalid-argument branch or StartProgramm.
        /// </summary>
        public int Start(string[] args)
        {
            // Directory checks are switched off for this first read, so only errors reported
            // through err stop the start.
            var verzeichnis = new Verzeichnis(FunktionenCore.FunktionenCore.GetSystemVerzeichnis, Helper)
            {
                VerzeichnisseBeimLesenPruefen = false
            };

            // Each argument is wrapped in > and < so empty or space-padded arguments stay visible
            // in the log. For example, the arguments -a and b give ">-a< >b<", and the log then
            // shows "(>-a< >b<) ".
            var argsString = args != null ? string.Join(" ", args.Select(a => ">" + a + "<")).Trim() : string.Empty;

            // The argument object is created here before parsing, because the message-box caption
            // below already reads its variant.
            FunktionenCore.FunktionenCore.ProgrammArgumente = new ProgArg.ProgArg(Helper, GetSystemVerzeichnis.Variante);
            // The caption is set once on the shared IMessageBoxService. Later dialogs, the splash
            // form and SetzeVersionenInKonfiguration reuse this text.
            ServiceProvider.GetRequiredService<IMessageBoxService>().Caption = GetMessageBoxCaption(FunktionenCore.FunktionenCore.ProgrammArgumente, FunktionenCore.FunktionenCore.ProgrammAssembly, GetSystemVerzeichnis);

            Logger.LogInformation("*** {Variante} {Args}wird gestartet (SID={Benutzer})", FunktionenCore.FunktionenCore.ErmittleProgrammBeschreibungUndVersion(), string.IsNullOrWhiteSpace(argsString) ? string.Empty : "(" + argsString + ") ", Helper.GetSidAktuellerBenutzer());
            Logger.LogInformation("BaseDirectory: {BaseDirectory}", AppContext.BaseDirectory);
            Logger.LogInformation("CurrentDirectory: {CurrentDirectory}", Environment.CurrentDirectory);
            Logger.LogInformation("ProcessPath: {ProcessPath}", Environment.ProcessPath);
            Logger.LogInformation("User: {User}, UserDomain: {UserDomain}, ProcessId: {ProcessId}", Environment.UserName, Environment.UserDomainName, Environment.ProcessId);

            Logger.LogInformation("lese Verzeichnisse aus Konfigurationsdatei...");

            // A non-empty err ends the start through HandleVerzeichnisFehler with exit code 16. No
            // configuration is read and no argument is parsed.
            verzeichnis.GetVerzeichnis(out var err);
            if (!err.IsEmpty()) { return HandleVerzeichnisFehler(err, args); }

            if (!string.IsNullOrWhiteSpace(ShrinkLogFileMessage))
            { Logger.LogInformation("{ShrinkLogFileMessage}", ShrinkLogFileMessage); }

            // The parsed function is kept locally for the checks below. ParseProgrammArgumente
            // also fills the shared ProgrammArgumente, which later steps read.
            var programmfunktion = FunktionenCore.FunktionenCore.ProgrammArgumente.ParseProgrammArgumente(ProgramTyp, args);

            // The duplicate-instance check runs after argument parsing because it reads
            // IsDialogOrOleMode to decide between a message box and a log entry. It also runs
            // before the Ungueltig or invalid-argument branch, so a second instance ends with its own
            // exit code even when called for help.
            if (ProgrammWirdBereitsAusgefuehrt())
            { return BeendeBereitsLaufendesProgramm(); }

            // die Programmparameter auswerten
            //
            if (programmfunktion == ProgramFunction.UngueltigesArgument ||
                programmfunktion == ProgramFunction.Ungueltig)
            {
                // The exit code and the message come from the argument parser itself.
                // StartProgramm is not entered.
                Environment.ExitCode = FunktionenCore.FunktionenCore.ProgrammArgumente.ExitCode;
                Logger.LogWarning("{Meldung}", FunktionenCore.FunktionenCore.ProgrammArgumente.Fehlermeldung);
            }
            else
            {
                // StartProgramm returns Environment.ExitCode in most paths. In the Beenden or
                // Ungueltig path it returns the modified arguments' ExitCode, which is then
                // written here.
                Environment.ExitCode = StartProgramm();

                // Only this code gets an extra log line about invalid arguments. Every other
                // non-zero code is reported only in the final log line.
                if (Environment.ExitCode == 14)
                { Logger.LogWarning("{Programm} wurde mit ungültigen Argumenten gestartet", FunktionenCore.FunktionenCore.ErmittleProgrammBeschreibungUndVersion()); }
            }

            Logger.LogInformation("*** {Variante} wurde mit dem Exitcode {ExitCode} beendet", FunktionenCore.FunktionenCore.ErmittleProgrammBeschreibungUndVersion(), Environment.ExitCode);
            // The exit code is logged and passed to ProgramExiter before returning. The return
            // value is the same number for callers that use it.
            ProgramExiter.ExitProgram(Environment.ExitCode);
            return Environment.ExitCode;
        }

        #endregion

        #region private Functions

        /// <summary>
        /// Runs the automatic master-data update only for the Dakota program type, the Programm
        /// function and an enabled StammdatenupdateBeimProgrammstart option. In all other cases it
        /// returns without touching any state.
        /// </summary>
        private void AktualisiereStammDatenAutomatisch(ZeigeAnwenderInformation zeigeAnwenderInformation)
        {
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp != ProgramKind.Dakota)
            { return; }

            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm)
            { return; }

            if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart)
            { return; }

            zeigeAnwenderInformation("automatisches Stammdatenupdate...", 10);

            // Das Aktualisieren verändert den Exitcode. Bei Fehlern werden nur Warnungen protokolliert. Ursprünglichen Code wiederherstellen.
            var orgExitcode = Environment.ExitCode;

            // Both mode flags are switched off for the update and restored afterwards. The update
            // therefore runs with ProgrammArgumente reporting neither dialog nor OLE mode.
            var orgIsDialogModus = FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus;
            var orgIsOleModus = FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus;
            FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus = false;
            FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus = false;

            string hinweisAutomatischesStammdatenUpdate;
            // A non-zero result only logs the hint as a warning. The start continues, and the
            // saved exit code is restored below.
            if (StammdatenServices.StammdatenUpdate.AutomatischesStammdatenUpdate(out hinweisAutomatischesStammdatenUpdate) != 0)
            {
                Logger.LogWarning("{Warning}", hinweisAutomatischesStammdatenUpdate);
            }

            // The update's effect on the exit code is undone, so a failed update cannot turn the
            // program's final result into an error.
            Environment.ExitCode = orgExitcode;
            FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus = orgIsDialogModus;
            FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus = orgIsOleModus;
        }

        /// <summary>
        /// Uses the exit code that ProgrammWirdBereitsAusgefuehrt set just before. It ends with the
        /// same log line and ProgramExiter call as the normal path of Start.
        /// </summary>
        private int BeendeBereitsLaufendesProgramm()
        {
            Logger.LogInformation("*** {Variante} wurde mit dem Exitcode {ExitCode} beendet", FunktionenCore.FunktionenCore.ErmittleProgrammBeschreibungUndVersion(), Environment.ExitCode);
            ProgramExiter.ExitProgram(Environment.ExitCode);
            return Environment.ExitCode;
        }

        /// <summary>
        /// Tries to create a 12-point regular "Times New Roman" font. The instance is disposed at
        /// once, and an exception is only logged as a warning, so startup continues either way.
        /// </summary>
        private void CheckDefaultFont()
        {
            try { using var font = new Font("Times New Roman", 12F, FontStyle.Regular); }
            catch (Exception ex) { Logger.LogWarning(ex, "Der Zeichensatz \"Times New Roman (Standard)\" ist auf dem System nicht installiert"); }
        }

        /// <summary>
        /// Writes Statusabfrage.xml into zielVerzeichnis for the AG variant of the Dakota program.
        /// The file is written only when it does not exist yet, so an existing file is never
        /// overwritten.
        /// </summary>
        private void ErzeugeStatusabfrageDatei(string zielVerzeichnis, bool nurBeiExtraOption = false)
        {
            var progArg = FunktionenCore.FunktionenCore.ProgrammArgumente;

            // Any other variant or program type returns here before the option or the file is
            // looked at.
            if (progArg.Variante.VarianteTyp != DakotaVariante.AG ||
                progArg.Programmtyp != ProgramKind.Dakota)
            { return; }

            // The data directory file is written only when the extra option is set. The system
            // directory file is always written for the AG Dakota variant.
            if (nurBeiExtraOption && !FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart)
            { return; }

            var datei = Path.Combine(zielVerzeichnis, "Statusabfrage.xml");
            // Existing file wins. User edits to an existing Statusabfrage.xml survive each start.
            if (File.Exists(datei))
            { return; }

            // The new file holds wildcard filters: any server, any acceptance office, and
            // procedures starting with E.
            var statusabfrage = new StatusabfrageFile
            {
                Server = "*",
                Datenannahmestelle = "*",
                Verfahren = "E*"
            };

            // A failed delete is only logged. The write below is still attempted.
            if (!Helper.LoescheDatei(datei, out var errorMessage))
            { Logger.LogWarning("{Warning}", errorMessage); }

            var xmlHelper = new XmlHelper(Helper);
            // A write failure logs the XmlHelper message and skips the debug line. The caller is
            // not told about it.
            if (!xmlHelper.WriteFile(datei, typeof(StatusabfrageFile), statusabfrage, out errorMessage))
            {
                Logger.LogWarning("{Warning}", errorMessage);
                return;
            }

            Logger.LogDebug("Datei \"{Datei}\" erzeugt", datei);
        }

        /// <summary>
        /// Data directory first, and only when the extra option is set. Then the system directory,
        /// which has no option check.
        /// </summary>
        private void ErzeugeStatusabfrageDateien()
        {
            ErzeugeStatusabfrageDateiImDatenVerzeichnis();
            ErzeugeStatusabfrageDateiImSystemverzeichnis();
        }

        private void ErzeugeStatusabfrageDateiImDatenVerzeichnis()
        {
            var datenVerzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten;
            ErzeugeStatusabfrageDatei(datenVerzeichnis, true);
        }

        private void ErzeugeStatusabfrageDateiImSystemverzeichnis()
        {
            var systemVerzeichnis = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path;
            ErzeugeStatusabfrageDatei(systemVerzeichnis);
        }

        /// <summary>
        /// Appends the BUILD value from the BUILD section of build.ini in the system directory,
        /// trimmed and prefixed with a space, for example " 1234". A missing file, a null argument,
        /// a null value or any exception while reading gives an empty string.
        /// </summary>
        private string GetBuild(ProgArg.ProgArg progArg, IGetSystemVerzeichnis getSystemVerzeichnis)
        {
            if (getSystemVerzeichnis == null || progArg == null) { return string.Empty; }

            var buildIni = Path.Combine(getSystemVerzeichnis.Path, "build.ini");
            if (File.Exists(buildIni))
            {
                try
                {
                    var ini = new IniSharp(buildIni);
                    var build = ini.GetValue("BUILD", "BUILD", string.Empty);
                    // Only a null value skips the suffix. Whitespace is trimmed before the leading
                    // space is added.
                    if (build != null)
                    {
                        build = build.Trim();
                        return " " + build;
                    }
                }
                catch { }
            }

            return string.Empty;
        }

        private string GetMessageBoxCaption(ProgArg.ProgArg progArg, Assembly programmAssembly, IGetSystemVerzeichnis getSystemVerzeichnis)
        {
            var caption = string.Empty;

            // Only without argument data does the executable name decide the name. A manifest
            // module ending in "dakota20.exe", in any case, gives "dakota.ag", and any other name
            // gives "dakota.le".
            if (progArg != null) { caption = progArg.Variante.Name; }
            else { caption = programmAssembly.ManifestModule.Name.EndsWith("dakota20.exe", StringComparison.OrdinalIgnoreCase) ? "dakota.ag" : "dakota.le"; }

            caption += GetVersion(programmAssembly);
            caption += GetBuild(progArg, getSystemVerzeichnis);
            // The caption built so far is passed in, so GetTestVersion can avoid adding the test
            // marker twice when the build text already contains it.
            caption += GetTestVersion(caption, progArg);

            return caption;
        }

        /// <summary>
        /// Reads the licence number from mf.dat in the system directory. The " (Testversion)"
        /// suffix is returned only for the one licence number compared below.
        /// </summary>
        private string GetTestVersion(string caption, ProgArg.ProgArg progArg)
        {
            if (CryptServices == null || GetSystemVerzeichnis == null) { return string.Empty; }
            var mfDat = Path.Combine(GetSystemVerzeichnis.Path, "mf.dat");
            // The version read from mf.dat is not used here. Only the licence number and the error
            // text matter.
            var lizenznummer = CryptServices.CryptHelper.ReadMfDat(mfDat, out var version, out var err);
            if (!err.IsEmpty())
            {
                Logger.LogWarning("{Warning}", "Die Lizenznummer kann nicht ermittelt werden! " + err);
                return string.Empty;
            }

            // The suffix is added only when the licence number read from mf.dat equals this
            // literal. A read error yields no suffix and only logs a warning.
            if (string.Equals(lizenznummer, "00004711", StringComparison.OrdinalIgnoreCase) &&
                !caption.Contains(" (Testversion)"))
            {
                return " (Testversion)";
            }

            return string.Empty;
        }

        private string GetVersion(Assembly programmAssembly)
        {
            if (programmAssembly == null) { return string.Empty; }

            var version = string.Empty;
            var versionsPraefix = FunktionenCore.FunktionenCore.ErmittleProgrammVersion(programmAssembly).Split('.');
            if (versionsPraefix.Length > 1) { version += " " + versionsPraefix[0]; }
            if (versionsPraefix.Length > 2) { version += "." + versionsPraefix[1]; }

            return version;
        }

        /// <summary>
        /// Shows the error in a message box in dialog or OLE mode and only logs it otherwise. The
        /// start continues in both cases.
        /// </summary>
        private void HandleInvalidTransmissionType(string errTransmissionType)
        {
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
            { MessageBoxService.Show(MessageBoxIcon.Error, errTransmissionType); }
            else
            { Logger.LogWarning("{Meldung}", errTransmissionType); }
        }

        /// <summary>
        /// Sets exit code 16, ends the process through ProgramExiter and returns the same code.
        /// </summary>
        private int HandleVerzeichnisFehler(string fehler, string[] args)
        {
            Environment.ExitCode = 16;

            // The message box appears only for a non-null, empty argument array. Any argument, and
            // also a null array, leaves only the log entry.
            if (args != null && args.Length == 0) { MessageBoxService.Show(fehler); }

            Logger.LogError("Fehler beim Initialisieren des Verzeichnisses: {Fehler}", fehler);
            ProgramExiter.ExitProgram(Environment.ExitCode);
            return Environment.ExitCode;
        }

        /// <summary>
        /// Returns true and a filled message when at least one finished certificate uses Mapi. For
        /// example, two such certificates with IDs A and B give the heading, a blank line, and then
        /// one line for each ID.
        /// </summary>
        private bool IsInvalidTransmissionTypeUsed(out string errTransmissionType)
        {
            errTransmissionType = string.Empty;
            // Only certificates in the FertigKonfiguriert state are checked. Each one using E-Mail
            // adds one line to the message.
            foreach (var zertifikat in FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Where(x => x.Antrag.CertificateStatus == CertificateStatus.FertigKonfiguriert))
            {
                if (zertifikat.UebertragungsArt == TransmissionType.Mapi)
                {
                    if (!errTransmissionType.IsEmpty()) { errTransmissionType += Environment.NewLine; }
                    errTransmissionType += "- Zertifikat mit der ID: \"" + zertifikat.Antrag.Id + "\"";
                }
            }

            // The heading goes in front only after the loop, so it appears once whatever the
            // number of certificates.
            if (!errTransmissionType.IsEmpty())
            { errTransmissionType = "Die Versandart \"E-Mail-Standardprogramm\" wird nicht mehr unterstützt! Bitte ändern Sie die Versandart für folgende(s) Zertifikat(e):" + Environment.NewLine + Environment.NewLine + errTransmissionType; }

            return !errTransmissionType.IsEmpty();
        }

        /// <summary>
        /// Der Exitcode muss gegebenfalls modifiziert werden (Warnzeit des Zertifikats)
        /// </summary>
        private void ModfiziereExitcode()
        {
            // Called last in StartProgramm, after the action has set its exit code. The
            // warning-period check can therefore act on the action's final result.
            switch (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp)
            {
                // kein Änderungsbedarf
                case ProgramKind.Assistent:
                case ProgramKind.Zertifikatsverwaltung:
                    break;

                // For Dakota the certificate warning check runs last unless the function keeps its
                // own exit code or the code is 16, 10, 18 or 14 (for the status query only 16).
                case ProgramKind.Dakota:
                    // bei diesen Programmfunktionen wird der Exitcode nicht verändert
                    if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion is ProgramFunction.PrivatenSchluesselVerarbeiten or ProgramFunction.ZertifizierungsantwortEinlesen
                        or ProgramFunction.OptionenAnzeigen or ProgramFunction.ZertifikatsstatusAbfragen or ProgramFunction.StandardZertifikatSetzen)
                    { break; }

                    if (Environment.ExitCode == 16) { break; }

                    // The status query for the KomServer falls through to the certificate check
                    // even after 10, 18 or 14. Only 16 stops it, through the check above.
                    if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.StatusabfrageKomServerErstellen &&
                        (Environment.ExitCode == 10 || Environment.ExitCode == 18 || Environment.ExitCode == 14))
                    { break; }

                    // Whatever ZertifikatInDerWarnzeit does with the exit code happens here. The
                    // method itself does not assign a value.
                    ZertifikatsStatus.ZertifikatInDerWarnzeit();
                    break;

                default:
                    // An unknown program type throws out of StartProgramm and Start after the
                    // action has already run.
                    throw new InvalidDataException($"Der Programmtyp {FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp} ist unbekannt.");
            }
        }

        /// <summary>
        /// Lets the certificate state of the configuration rewrite the requested function. On
        /// failure it returns false without changing Environment.ExitCode and shows a warning only
        /// in dialog or OLE mode.
        /// </summary>
        private bool ModifiziereProgrammArgumente(out ProgArg.ProgArg modifizierteProgrammArgumente, out string err)
        {
            modifizierteProgrammArgumente = FunktionenCore.FunktionenCore.ProgrammArgumente.ModifiziereProgrammFunktion(FunktionenCore.FunktionenCore.ProgrammArgumente, ZertifikatsStatus.ZertifikatsStatusDerKonfiguration(), FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate, out err);
            if (modifizierteProgrammArgumente == null || !err.IsEmpty())
            {
                var errMsg = "Die Programmfunktion kann nicht ermittelt werden!" + Environment.NewLine + err;
                if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
                { MessageBoxService.Show(MessageBoxIcon.Warning, errMsg); }
                return false;
            }

            var programmArgumente = FunktionenCore.FunktionenCore.ProgrammArgumente;
            // The originally requested function is kept, and the shared arguments take over the
            // new function and exit code. ProgramAktionStarten then switches on the rewritten
            // function, and the ZertifizierungsantwortEinlesen branch compares against
            // OriginalProgrammfunktion.
            programmArgumente.OriginalProgrammfunktion = programmArgumente.Programmfunktion;
            programmArgumente.Programmfunktion = modifizierteProgrammArgumente.Programmfunktion;
            programmArgumente.ExitCode = modifizierteProgrammArgumente.ExitCode;
            Logger.LogDebug("ModifiziereProgrammArgumente: {Programmfunktion}", modifizierteProgrammArgumente.Programmfunktion);

            return true;
        }

        /// <summary>
        /// Runs the single program function chosen by ModifiziereProgrammArgumente and leaves its
        /// result in Environment.ExitCode. Branches that do not assign the exit code keep the value
        /// from the steps before.
        /// </summary>
        private void ProgramAktionStarten()
        {
            string err;

            Logger.LogDebug("starte Programmfunktion: {Programmfunktion}", FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion);

            switch (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion)
            {
                // These values can still arrive here, since the rewritten function is not the one
                // checked in Start.
                case ProgramFunction.Ungueltig:
                case ProgramFunction.UngueltigesArgument:
                    Environment.ExitCode = FunktionenCore.FunktionenCore.ProgrammArgumente.ExitCode;
                    Logger.LogWarning("{Meldung}", FunktionenCore.FunktionenCore.ProgrammArgumente.Fehlermeldung);
                    break;

                case ProgramFunction.SicherungErstellen:
                    // An empty backup directory from the arguments falls back to the configured
                    // one. The dialog path below does not use this value.
                    var backupDir = FunktionenCore.FunktionenCore.ProgrammArgumente.BackupVerzeichnis;
                    if (string.IsNullOrWhiteSpace(backupDir))
                    {
                        backupDir = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
                    }

                    // In dialog mode the GUI backup runs. Otherwise the Sicherung service writes
                    // the backup and the result file without a dialog.
                    if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus)
                    {
                        var dakotaBackup = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                        dakotaBackup.Initialize(!WindowsFormsAktiviert);
                        dakotaBackup.DatenSichernExtern();
                    }
                    else
                    {
                        // Backup (OLE und Konsole)
                        var sicherung = ServiceProvider.GetRequiredService<FunktionenCore.Sicherung>();
                        // The error message from the backup is not evaluated in this branch. The
                        // exit code stays as set before.
                        sicherung.ErstelleSicherung(null, backupDir, FunktionenCore.FunktionenCore.ProgrammArgumente.BackupErgebnisDatei, false, null, out var errMsg);
                    }
                    break;

                case ProgramFunction.SicherungErstellenBeimDeinstallieren:
                    var sicherungBeimDeinstallieren = ServiceProvider.GetRequiredService<FunktionenCore.Sicherung>();
                    // When no backup is needed and a result file was given, only the result file
                    // is written and the exit code is set to Ok. In every other case the
                    // interactive backup runs.
                    if (!sicherungBeimDeinstallieren.SicherungNotwendig() && !FunktionenCore.FunktionenCore.ProgrammArgumente.BackupErgebnisDatei.IsEmpty())
                    {
                        sicherungBeimDeinstallieren.SchreibeSicherungsErgebnisDatei(FunktionenCore.FunktionenCore.ProgrammArgumente.BackupErgebnisDatei, out err);
                        if (!err.IsEmpty()) { Logger.LogWarning("{Warning}", err); }
                        // The exit code is forced to Ok even when writing the result file failed;
                        // that failure is only logged.
                        Environment.ExitCode = (int)ExitCode.Ok;
                    }
                    else
                    {
                        var dakotaBackup = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                        dakotaBackup.Initialize(!WindowsFormsAktiviert);
                        dakotaBackup.DatenSichernExtern();
                    }
                    break;

                case ProgramFunction.ZertifikatAntragErster:
                    var dakotaAntrag = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                    dakotaAntrag.Initialize(!WindowsFormsAktiviert);
                    var antrag = ServiceProvider.GetRequiredService<DakotaGui.ZertifizierungsAntrag>();
                    antrag.Initialize(!WindowsFormsAktiviert);
                    // The request dialog's return value becomes the exit code. The first request
                    // passes no certificate as template, unlike the copy and follow-up requests
                    // below.
                    Environment.ExitCode = antrag.ZertifizierungsAntragStellen(dakotaAntrag, null, null);
                    break;

                case ProgramFunction.ZertifikatsAntragVonKopie:
                    var dakota = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                    dakota.Initialize(!WindowsFormsAktiviert);

                    if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp == ProgramKind.Dakota &&
                        FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null)
                    {
                        // An expired certificate opens the main window, whose notice offers
                        // a new request (DakotaGui.ZeigeHinweiseAn).
                        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus == CertificateStatus.Abgelaufen)
                        {
                            Environment.ExitCode = dakota.Start(MenueSelection.Startseite);
                            break;
                        }
                    }

                    var antragVonKopie = ServiceProvider.GetRequiredService<DakotaGui.ZertifizierungsAntrag>();
                    antragVonKopie.Initialize(!WindowsFormsAktiviert);
                    Environment.ExitCode = antragVonKopie.ZertifizierungsAntragStellen(dakota, null, FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat);
                    break;

                case ProgramFunction.ZertifikatsAntragFolge:
                    var dakotaFolgeAntrag = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                    dakotaFolgeAntrag.Initialize(!WindowsFormsAktiviert);
                    var folgeAntrag = ServiceProvider.GetRequiredService<DakotaGui.ZertifizierungsAntrag>();
                    folgeAntrag.Initialize(!WindowsFormsAktiviert);
                    Environment.ExitCode = folgeAntrag.ZertifizierungsAntragStellen(dakotaFolgeAntrag, null, FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat);
                    break;

                case ProgramFunction.ZertifikatsstatusAbfragen:
                    // Only the certificate status decides the exit code, with no GUI.
                    // ModfiziereExitcode skips this function.
                    Environment.ExitCode = ZertifikatsStatus.ExitCodeZumZertifikatsStatusDerKonfiguration();
                    break;

                case ProgramFunction.StatusabfrageKomServerErstellen:
                    // Activation happens only in dialog or OLE mode. The form below is created and
                    // shown modally in either case.
                    WindowsFormsAktivieren();

                    var dlgStatusabfrage = new StatusAbfrageForm(ServiceProvider, Helper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
                    dlgStatusabfrage.Text = MessageBoxService.Caption + " - Statusabfrage erstellen";
                    dlgStatusabfrage.ShowInTaskbar = true;
                    dlgStatusabfrage.StartPosition = FormStartPosition.CenterScreen;
                    dlgStatusabfrage.cmdAbbrechen.Visible = true;
                    using (dlgStatusabfrage)
                    {
                        if (dlgStatusabfrage.ShowDialog() != DialogResult.OK)
                        {
                            // Cancelling the dialog gives exit code 6. A confirmed dialog that
                            // left Ok also ends with 6.
                            Environment.ExitCode = 6;
                            break;
                        }

                        if (Environment.ExitCode == (int)ExitCode.Ok)
                        {
                            Environment.ExitCode = 6;
                        }
                    }
                    break;

                case ProgramFunction.KurzprotokollAnzeigen:
                case ProgramFunction.RueckmeldungenVerwalten:
                case ProgramFunction.VersicherungsnummernAnzeigen:
                    var dakotaSenden = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                    dakotaSenden.Initialize(!WindowsFormsAktiviert);
                    // The GUI opens the view of the requested function (short log, feedback journal or insurance numbers).
                    Environment.ExitCode = dakotaSenden.Start(FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion switch
                    {
                        ProgramFunction.RueckmeldungenVerwalten => MenueSelection.RueckmeldungeAnzeigen,
                        ProgramFunction.VersicherungsnummernAnzeigen => MenueSelection.VersicherungsNummernAnzeigen,
                        _ => MenueSelection.KurzprotokollAnzeigen
                    });
                    break;

                case ProgramFunction.OptionenAnzeigen:
                    var dakotaEinstellungen = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                    dakotaEinstellungen.Initialize(!WindowsFormsAktiviert);
                    dakotaEinstellungen.EinstellungenAnzeigenExtern();
                    break;

                case ProgramFunction.Assistent:
                    var dakotaAssistent = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                    dakotaAssistent.Initialize(!WindowsFormsAktiviert);
                    Environment.ExitCode = dakotaAssistent.Start(MenueSelection.ZertifikatBeantragen);
                    break;

                case ProgramFunction.Zertifikatsverwaltung:
                    var dakotaZertifikatsverwaltung = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                    dakotaZertifikatsverwaltung.Initialize(!WindowsFormsAktiviert);
                    Environment.ExitCode = dakotaZertifikatsverwaltung.Start(MenueSelection.ZertifikateAnzeigen);
                    break;

                case ProgramFunction.Verarbeiten:
                case ProgramFunction.Entschluesseln:
                case ProgramFunction.DateiEntschluesseln:
                    // All four collaborators are resolved from the container before the
                    // Verarbeiten object is built by hand with them.
                    var dateiVersand = ServiceProvider.GetRequiredService<IDateiVersand>();
                    var extraRequestBuilderService = ServiceProvider.GetRequiredService<IExtraRequestBuilderService>();
                    var extraGeneratorService = ServiceProvider.GetRequiredService<ExtraGeneratorService>();
                    var verarbeitenService = ServiceProvider.GetRequiredService<VerarbeitenService>();
                    // Whether the progress form is shown comes from the program arguments.
                    dateiVersand.ZeigeFortschrittsFormularAn = FunktionenCore.FunktionenCore.ProgrammArgumente.FortschrittsDialogFuerExtraAnzeigen;
                    var verarbeiten = new Verarbeiten(ServiceProvider, dateiVersand, extraRequestBuilderService, CryptServices, extraGeneratorService, verarbeitenService, Helper);
                    // The same VerarbeiteDateien call serves processing, decryption and file
                    // decryption. It tells them apart by the function value passed in.
                    Environment.ExitCode = verarbeiten.VerarbeiteDateien(FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion, out err);
                    if (!err.IsEmpty()) { Logger.LogWarning("{Warning}", err); }
                    break;

                case ProgramFunction.AnnahmestellenEinlesen:
                case ProgramFunction.ImportNeuerSchluessel:
                    // In execute or OLE mode the file is read without asking. Message boxes are
                    // shown only in OLE mode. A new key file (.imp) is imported the same way.
                    if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsExecuteModus || FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus)
                    {
                        // Dakota ausgeführt. Die Datei wird ohne Rückfrage eingelesen.
                        //

                        var tempVerz = Helper.GetTempDirectory();
                        // The list starts with one file: the new key file for
                        // ImportNeuerSchluessel, otherwise the acceptance-office file.
                        var dateiListe = new List<string> { FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.ImportNeuerSchluessel ? FunktionenCore.FunktionenCore.ProgrammArgumente.NeuerSchluesselDatei : FunktionenCore.FunktionenCore.ProgrammArgumente.AnnahmestellenDatei };
                        // Passed by reference, so the download step may replace or extend the list
                        // before it is processed.
                        StammdatenServices.StammdatenUpdate.LadeZertifikatsDateiHerunter(ref dateiListe);

                        // The active-certificate check comes after the download step, so the
                        // download has already run even when this returns 6.
                        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
                        {
                            Logger.LogWarning("Es ist kein aktives Zertifikat vorhanden!");
                            Environment.ExitCode = 6;
                            break;
                        }
                        // A failure shows and logs the error only in OLE mode. In execute mode it
                        // leaves the exit code unchanged, and err is not logged.
                        if (!StammdatenServices.StammdatenUpdate.VerarbeiteZertifikatsDatei(dateiListe, FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat, string.Empty, tempVerz, true, out err))
                        {
                            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus)
                            {
                                MessageBoxService.Show(err);
                                Logger.LogWarning("{Warning}", err);
                                // Inside this case the function is AnnahmestellenEinlesen or
                                // ImportNeuerSchluessel, so this condition holds and the code
                                // becomes 6.
                                if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm)
                                { Environment.ExitCode = 6; }
                            }
                            break;
                        }

                        // Only OLE mode confirms success with a message box and resets the exit
                        // code to Ok. Execute mode keeps the earlier exit code.
                        if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus)
                        {
                            var meldung = "Die Annahmestellendatei wurde erfolgreich eingelesen!";
                            MessageBoxService.Show(meldung);
                            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm)
                            { Environment.ExitCode = (int)ExitCode.Ok; }
                        }
                        break;
                    }

                    // Outside execute and OLE mode the acceptance-office wizard form handles the
                    // import. The GUI object is not initialised first in this path.
                    var dakotaAnnahmestellen = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                    var form = new AnnahmeStellenAssistentForm(FormularHelper, MessageBoxService, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
                    dakotaAnnahmestellen.AnnahmeStellenEinlesen(form, false);
                    break;

                case ProgramFunction.PrivatenSchluesselVerarbeiten:
                case ProgramFunction.ZertifizierungsantwortEinlesen:
                    // Execute and OLE mode read the certification answer without asking. Only then
                    // is the answer file matched to a requested certificate by its name.
                    if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsExecuteModus || FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus)
                    {
                        // Dakota wird ausgeführt. Die Zertifizierungsantwort wird ohne Rückfrage eingelesen.
                        //
                        WindowsFormsAktivieren();

                        // Beim OLE-Zugriff können die Argumente -F und die Datei direkt angehängt werden.
                        // Beispiel: z020ole.exe -Fx:\vwwvu_bna_127_20080618_e.p7c
                        var ext = string.Empty;
                        var dateiNameOhneEndung = string.Empty;

                        try
                        {
                            // Path errors in the argument are swallowed. ext and the name stay
                            // empty, and the code falls back to the active certificate.
                            ext = Path.GetExtension(FunktionenCore.FunktionenCore.ProgrammArgumente.PrivaterSchluesselDatei);
                            dateiNameOhneEndung = Path.GetFileNameWithoutExtension(FunktionenCore.FunktionenCore.ProgrammArgumente.PrivaterSchluesselDatei);
                        }
                        catch { }

                        Zertifikat? selCert = null;

                        // Only a .p7c file with a non-blank name is matched against the
                        // certificates. Any other extension goes straight to the active
                        // certificate.
                        if (!string.IsNullOrWhiteSpace(ext) && string.Equals(ext, ".p7c", StringComparison.OrdinalIgnoreCase) &&
                            !string.IsNullOrWhiteSpace(dateiNameOhneEndung))
                        {
                            // The first certificate still waiting for its answer whose Id's first
                            // eight characters start the file name, ignoring case, is chosen.
                            // Substring(0, 8) assumes such Ids have at least eight characters.
                            foreach (var cert in FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                            {
                                if (cert.Antrag.CertificateStatus == CertificateStatus.ZertifizierungsAntwortNichtEingelesen &&
                                    dateiNameOhneEndung.StartsWith(cert.Antrag.Id.Substring(0, 8), StringComparison.OrdinalIgnoreCase))
                                {
                                    selCert = cert;
                                    break;
                                }
                            }
                        }

                        // Without a match the active certificate is used, even when it is not
                        // waiting for an answer.
                        if (selCert == null) { selCert = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat; }

                        if (selCert == null)
                        {
                            Logger.LogWarning("Es ist kein Zertifikat im Status 'Beantragt' vorhanden!");
                            Environment.ExitCode = 6;
                            break;
                        }

                        // The certificate is set on the reader and passed to Einlesen as well.
                        var oleErt = ServiceProvider.GetRequiredService<ZertifizierungsAntwortEinlesen>();
                        oleErt.AktivesZertifikat = selCert;
                        oleErt.WindowsFormsAktivieren(!WindowsFormsAktiviert); // nur falls es im Fehlerfall dialoge erforderlich macht
                        // A failed read ends with exit code 16, and no backup is taken.
                        if (!oleErt.Einlesen(FunktionenCore.FunktionenCore.ProgrammArgumente.PrivaterSchluesselDatei, selCert))
                        {
                            Environment.ExitCode = 16;
                            break;
                        }
                        // After a successful read a backup of the configured backup directory is
                        // made for the chosen certificate. Its error is only logged, and the exit
                        // code is kept.
                        var sicherungNachEinlesen = new Sicherung(ServiceProvider, ServiceProvider.GetRequiredService<ILogger<Sicherung>>(), Helper, MessageBoxService);
                        sicherungNachEinlesen.ErstelleSicherung(null, FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup, string.Empty, false, selCert, out err);
                        if (!string.IsNullOrWhiteSpace(err)) { Logger.LogWarning("{Warning}", err); }
                        break;
                    }

                    // In dialog mode of the Dakota program only the hint is shown. The main window
                    // opens afterwards when the conditions below allow it.
                    if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp == ProgramKind.Dakota)
                    {
                        var dakotaZertifizierungsantwort = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                        dakotaZertifizierungsantwort.Initialize(!WindowsFormsAktiviert);
                        var antwort = ServiceProvider.GetRequiredService<ZertifizierungsAntwortEinlesen>();
                        antwort.ZeigeHinweisAufZertifizierungsantwortEinlesenAn(); // Die Funktionalität ist im Kontext von Dakota verschoben worden
                        // In the Dakota program only the hint is shown. The assistant continues
                        // only if no error is set and the original function was Programm.
                        if (Environment.ExitCode != (int)ExitCode.Ok || FunktionenCore.FunktionenCore.ProgrammArgumente.OriginalProgrammfunktion != ProgramFunction.Programm)
                        { break; }
                        Environment.ExitCode = dakotaZertifizierungsantwort.Start(MenueSelection.Startseite);
                        break;
                    }

                    // Die Zertifizierungsdatei ist direkt übergeben worden
                    // -> alle Zertifikate vom Typ Beantragt mit der Datei abgleichen
                    foreach (var item in FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Where(x => !x.IstGeloescht))
                    {
                        // Only non-deleted certificates waiting for their answer are tried, and
                        // the loop stops after the first one.
                        if (item.Antrag.CertificateStatus == CertificateStatus.ZertifizierungsAntwortNichtEingelesen)
                        {
                            var antwortEinlesen = ServiceProvider.GetRequiredService<ZertifizierungsAntwortEinlesen>();
                            antwortEinlesen.WindowsFormsAktivieren(!WindowsFormsAktiviert);
                            antwortEinlesen.Einlesen(FunktionenCore.FunktionenCore.ProgrammArgumente.PrivaterSchluesselDatei, item);
                            // The loop ends at the first non-deleted requested certificate
                            // whatever the outcome. Any exit code other than Ok becomes
                            // 6.
                            if (Environment.ExitCode == (int)ExitCode.Ok)
                            { break; }

                            Environment.ExitCode = 6;
                            break;
                        }
                    }

                    break;

                case ProgramFunction.SicherungWiederherstellen:
                    // Dialog mode uses the GUI restore. All other modes validate the backup file,
                    // find the target directory, restore, and then refresh registration data.
                    if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus)
                    {
                        // Dakota ausgeführt und OLE
                        var dakotaRestore = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                        dakotaRestore.Initialize(!WindowsFormsAktiviert);
                        dakotaRestore.DatenWiederherstellenExtern();
                    }
                    else
                    {
                        // Restore is created by hand and also carries Bezeichnung and IdSicherung,
                        // which are read further down after the file check.
                        var restore = new Restore(ServiceProvider, FunktionenCore.FunktionenCore.GetSystemVerzeichnis, CryptServices, Helper, KonfigHelper);
                        // An invalid backup file ends this function with exit code 14. OLE mode
                        // also gets the message in a box.
                        if (!restore.BackupDateiGueltig(FunktionenCore.FunktionenCore.ProgrammArgumente.BackupDatei, out err))
                        {
                            Logger.LogWarning("{Warning}", err);
                            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus) { MessageBoxService.Show(err); }
                            Environment.ExitCode = 14;
                            break;
                        }

                        // An empty restore directory from the arguments is worked out from the
                        // backup file: through a progress form in OLE mode, or directly through
                        // Restore otherwise.
                        var zielVerzeichnis = FunktionenCore.FunktionenCore.ProgrammArgumente.RestoreVerzeichnis;
                        var origVerzeichnis = string.Empty;

                        if (string.IsNullOrWhiteSpace(zielVerzeichnis))
                        {
                            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus)
                            {
                                // This form only works out the target directory. The restore
                                // itself runs in a second form created further down with the same
                                // backup file.
                                var restoreFortschritt = new DatenSicherungImportFortschrittForm(ServiceProvider, Helper, CryptServices, KonfigHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante)
                                {
                                    Funktion = DatenSicherungImportFortschrittForm.EnmFunktion.ErmittleZielVerzeichnis,
                                    BackupDatei = FunktionenCore.FunktionenCore.ProgrammArgumente.BackupDatei
                                };
                                restoreFortschritt.ShowInTaskbar = true;
                                restoreFortschritt.Text = MessageBoxService.Caption + " Sicherung importieren";
                                using (restoreFortschritt)
                                {
                                    restoreFortschritt.ShowDialog();
                                    err = restoreFortschritt.FehlerMeldung;
                                    zielVerzeichnis = restoreFortschritt.ZielVerzeichnis;
                                    if (!restoreFortschritt.Ergebnis)
                                    {
                                        Logger.LogWarning("{Warning}", err);
                                        if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus)
                                        { MessageBoxService.Show(err); }
                                        Environment.ExitCode = 14;
                                        // This break leaves the switch case, not only the using
                                        // block. The form is disposed, and the exit code stays 14.
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Any non-empty err counts as failure here, even when a directory
                                // was returned.
                                zielVerzeichnis = restore.ErmittleZielVerzeichnis(FunktionenCore.FunktionenCore.ProgrammArgumente.BackupDatei, out err);
                                if (!err.IsEmpty())
                                {
                                    Logger.LogWarning("{Warning}", err);
                                    Environment.ExitCode = 14;
                                    break;
                                }
                            }
                        }

                        // Bezeichnung ermitteln
                        // ---------------------

                        var bezeichnung = restore.Bezeichnung;
                        // A blank Bezeichnung falls back to the backup's Id. For example, an empty
                        // name with Id "S1" restores under the label "S1".
                        var idSicherung = restore.IdSicherung;
                        if (string.IsNullOrWhiteSpace(bezeichnung)) { bezeichnung = idSicherung; }

                        int exitCode;

                        // OLE mode restores through the progress form and reports success or
                        // failure in a message box. Other modes call Restore directly and only log
                        // a non-empty error.
                        if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus)
                        {
                            var restoreFortschritt = new DatenSicherungImportFortschrittForm(ServiceProvider, Helper, CryptServices, KonfigHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante)
                            {
                                Funktion = DatenSicherungImportFortschrittForm.EnmFunktion.SicherungWiederherstellen,
                                BackupDatei = FunktionenCore.FunktionenCore.ProgrammArgumente.BackupDatei,
                                ZielVerzeichnis = zielVerzeichnis,
                                Bezeichnung = bezeichnung
                            };
                            restoreFortschritt.ShowInTaskbar = true;
                            restoreFortschritt.Text = MessageBoxService.Caption + " Sicherung importieren";
                            using (restoreFortschritt)
                            {
                                restoreFortschritt.ShowDialog();
                                err = restoreFortschritt.FehlerMeldung;
                                exitCode = restoreFortschritt.ExitCode;
                                if (restoreFortschritt.Ergebnis)
                                {
                                    var meldung = "Die Sicherung wurde erfolgreich importiert!";
                                    MessageBoxService.Show(meldung);
                                }
                                else
                                { MessageBoxService.Show(err); }
                            }
                        }
                        else
                        {
                            // origVerzeichnis stays empty in this path.
                            exitCode = restore.SicherungWiederherstellen(FunktionenCore.FunktionenCore.ProgrammArgumente.BackupDatei, zielVerzeichnis, bezeichnung, origVerzeichnis, out err);
                            if (!string.IsNullOrWhiteSpace(err))
                            { Logger.LogWarning("{Warning}", err); }
                        }

                        // The configuration is read again after the restore, so the registration
                        // checks below see the restored data. A read error is only logged in the
                        // else branch.
                        if (FunktionenCore.FunktionenCore.LeseKonfiguration(out err) && FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
                        {
                            // Registrierdaten aufbauen/ aktualisieren
                            // ---------------------------------------

                            string? announceId = null;
                            DateTime? regDatum = null;
                            // The core object rebuilds the registration data first. Its announceId
                            // is later passed on to the master-data server request.
                            var regCore = new RegistrierungCore(ServiceProvider, Helper, FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                            {
                                SystemVerzeichnis = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path,
                                Lizenznummer = FunktionenCore.FunktionenCore.KonfigurationGesamt.Lizenznummer
                            };
                            regCore.AktualisiereRegistrierDaten(out announceId, out regDatum, out err);

                            var reg = new DakotaGui.Registrierung(ServiceProvider, Helper, StammdatenServices);
                            DateTime? registrierDatum = null;
                            // An error from the first step skips the second update, because of the
                            // short-circuit. Either error is only logged.
                            if (!err.IsEmpty() || !reg.AktualisiereRegistrierDaten(out registrierDatum, out err))
                            {
                                Logger.LogWarning("{Warning}", err);
                            }
                            else
                            {
                                // Only after both updates succeed are the registration date stored
                                // and the master-data server contacted.
                                FunktionenCore.FunktionenCore.RegistrierDatum = registrierDatum;

                                // Stammdaten-Server-Anbindung aktualisieren
                                //
                                if (!StammdatenServices.StammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(FunktionenCore.FunktionenCore.KonfigurationGesamt.KuServer, FunktionenCore.FunktionenCore.KonfigurationGesamt.Lizenznummer, FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich, announceId, FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, out var stammdatenServerResponse, out var _, out err))
                                {
                                    Logger.LogWarning("{Warning}", err);
                                }
                                else
                                {
                                    // A successful request with a null response keeps the previous
                                    // StammdatenServerResponse.
                                    if (stammdatenServerResponse != null)
                                    { FunktionenCore.FunktionenCore.StammdatenServerResponse = stammdatenServerResponse; }
                                }
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(err))
                            { Logger.LogWarning("{Warning}", err); }
                        }

                        // The restore's own exit code wins. Failures in the configuration read or
                        // the registration refresh above do not change it.
                        Environment.ExitCode = exitCode;
                    }
                    break;

                case ProgramFunction.StammdatenUpdate:
                    var dakotaStammdatenUpdate = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                    dakotaStammdatenUpdate.StammdatenUpdateExtern();
                    break;

                case ProgramFunction.StammdatenUpdateAutomatisch:
                    // Unlike the automatic update at startup, the result of this call becomes the
                    // exit code.
                    Environment.ExitCode = StammdatenServices.StammdatenUpdate.AutomatischesStammdatenUpdate(out err);
                    if (!string.IsNullOrWhiteSpace(err))
                    { Logger.LogWarning("{Warning}", err); }
                    break;

                case ProgramFunction.StammdatenupdateMitDatei:
                    // If the file cannot be processed, the automatic update is tried next. Either
                    // success ends the case without changing the exit code.
                    if (StammdatenServices.StammdatenUpdate.VerarbeiteStammdatenDatei(null, FunktionenCore.FunktionenCore.ProgrammArgumente.StammdatenDatei, true, out err) ||
                        (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.StammdatenupdateMitDatei &&
                            StammdatenServices.StammdatenUpdate.AutomatischesStammdatenUpdate(out err) == (int)ExitCode.Ok))
                    { break; }

                    // err holds the message of the last attempt, which is the automatic update
                    // when the file step failed.
                    var stammdatenMeldung = "Die Stammdatendatei kann nicht verarbeitet werden!" + Environment.NewLine + Environment.NewLine + err;
                    MessageBoxService.Show(null, stammdatenMeldung);
                    Logger.LogWarning("{Meldung}", stammdatenMeldung);
                    break;

                case ProgramFunction.VersandartAendern:
                    // Without an active certificate nothing is shown and the exit code is 6.
                    // Otherwise the GUI changes the transmission type of that certificate.
                    if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
                    {
                        Logger.LogWarning("Es ist kein aktives Zertifikat vorhanden!");
                        Environment.ExitCode = 6;
                        break;
                    }

                    var dakotaVersandArt = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                    dakotaVersandArt.VersandArtAendern(FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat);
                    break;

                case ProgramFunction.StandardZertifikatSetzen:
                    // SetStandardZertifikat returns 20, 14 or Ok, and that value becomes the exit
                    // code.
                    Environment.ExitCode = SetStandardZertifikat(FunktionenCore.FunktionenCore.ProgrammArgumente.IdStandardZertifikat);
                    break;

                case ProgramFunction.ZertifikatAuswaehlen:
                    // Unlike WindowsFormsAktivieren, this enables visual styles regardless of
                    // dialog or OLE mode.
                    if (!WindowsFormsAktiviert)
                    {
                        WindowsFormsAktiviert = true;
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                    }
                    var dakotaZertifikatAuswahl = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                    dakotaZertifikatAuswahl.ZertifikateAnzeigen();
                    break;

                case ProgramFunction.Programm:
                    // For the Programm function only the Dakota program type opens its main
                    // window. The Zertifikatsverwaltung type does nothing here, and other types
                    // end with 16.
                    switch (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp)
                    {
                        case ProgramKind.Zertifikatsverwaltung:
                            break;

                        case ProgramKind.Dakota:
                            var dakotaProgramm = ServiceProvider.GetRequiredService<DakotaGui.DakotaGui>();
                            Environment.ExitCode = dakotaProgramm.Start(MenueSelection.Startseite);
                            break;

                        default:
                            Logger.LogWarning("Funktion nicht implementiert! Programm: {Programmtyp}, Funktion {Programmfunktion}", FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp, FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion);
                            Environment.ExitCode = 16;
                            break;
                    }
                    break;

                // Beenden does nothing and keeps the current exit code.
                case ProgramFunction.Beenden:
                    break;

                // A function without a branch is logged with type and function and ends with exit
                // code 16.
                default:
                    Logger.LogWarning("Funktion nicht implementiert! Programm: {Programmtyp}, Funktion {Programmfunktion}", FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp, FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion);
                    Environment.ExitCode = 16;
                    break;
            }
        }

        /// <summary>
        /// Asks ProzessService whether any of the listed programs is running. If one is, it sets
        /// the shared exit code for this case, reports the name, and returns true.
        /// </summary>
        private bool ProgrammWirdBereitsAusgefuehrt()
        {
            // The list covers both the AG and LE names of the assistant, the main program and the
            // certificate profiles.
            var sucheProgramme = new[] { "assistent", "dakota20", "zertprofile", "assistentle", "dakota30", "zertprofilele" };
            if (!new ProzessService().WirdProgrammAusgefuehrt(sucheProgramme, out var ausgefuehrtProgramm))
            { return false; }

            // This exit code survives to BeendeBereitsLaufendesProgramm, which passes it to
            // ProgramExiter.
            Environment.ExitCode = ExitCodes.Gemeinsam.WirdBereitsAusgefuehrt;
            var meldung = ausgefuehrtProgramm + " wird bereits ausgeführt! " + FunktionenCore.FunktionenCore.ErmittleProgrammBeschreibungUndVersion() + " wird jetzt beendet!";
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
            { MessageBoxService.Show(meldung); }
            Logger.LogWarning("{Meldung}", meldung);

            return true;
        }

        /// <summary>
        /// Asks the master-data server for the licence state when registration is needed. Returns
        /// false with an exit code set to stop the start, or true after storing the server's
        /// response.
        /// </summary>
        private bool PruefeLizenz()
        {
            // Without required registration the server is not contacted, and
            // StammdatenServerResponse stays unchanged.
            if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
            { return true; }

            // Überprüfen, ob die Lizenz freigeschaltet ist.
            // Hierzu per Stammdaten-Server-Anbindung den Status dieser Lizenz abholen

            var registrierung = StammdatenServices.StammdatenServerAnbindung;
            // The registration file path goes to the request and, later, to the answer-file form,
            // so both use the same file.
            var regDatei = Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");
            var frisch2ProduktiverLauf = false;
            // frisch2ProduktivLauf is the server's flag, and frisch2ProduktiverLauf is set only by
            // the answer-file dialog below. Both are compared after the request.
            if (!registrierung.SendeAnfrageAnStammdatenServer(FunktionenCore.FunktionenCore.KonfigurationGesamt.KuServer, FunktionenCore.FunktionenCore.KonfigurationGesamt.Lizenznummer, FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich, regDatei, FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, out var stammdatenServerResponse, out var frisch2ProduktivLauf, out var meldung))
            {
                if (!meldung.IsEmpty())
                { Logger.LogWarning("{Meldung}", meldung); }

                // In dialog or OLE mode every failed request stops the start. The exit code is 6
                // or 50, unless the user reads in an answer file.
                if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus || FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus)
                {
                    // Diese Meldung macht den Benutzer auf Handlungserfordernisse aufmerksam
                    // (die Lizenz der Dakota ist noch nicht freigeschaltet).
                    if (stammdatenServerResponse != null && stammdatenServerResponse.LizenzPruefung == LicenceValidationResult.LizenzNichtFreigeschaltet)
                    {
                        // Shown only when the server reported an unreleased licence. The form
                        // explains how to get the licence released.
                        var antwortDateiForm = new AntwortDateiForm(ServiceProvider, ServiceProvider.GetRequiredService<DakotaGui.Registrierung>(), FunktionenCore.FunktionenCore.ProgrammArgumente.Variante)
                        {
                            RegistrierungsDatei = regDatei
                        };
                        antwortDateiForm.Text = "Lizenz noch nicht freigeschaltet";
                        antwortDateiForm.lblInfo1.Text = "Ihr Softwarehaus muss Ihre Lizenz noch freischalten. Senden Sie hierzu die";
                        antwortDateiForm.lblDatei.Text = "Registrierungsdatei";
                        antwortDateiForm.lblInfo2.Text = $"per E-Mail an Ihr Softwarehaus, um {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} freischalten zu lassen.{Environment.NewLine}Setzen Sie sich ggf. mit Ihrem Softwarehaus in Verbindung.";
                        using (antwortDateiForm)
                        {
                            IWin32Window? owner = null;
                            if (SplashFormular != null) { owner = SplashFormular; }
                            antwortDateiForm.ShowDialog(owner);
                            // Reading in an answer file lets the start continue. Closing the form
                            // without one ends with exit code 6.
                            frisch2ProduktiverLauf = antwortDateiForm.AntwortDateiEingelesen;
                            if (!frisch2ProduktiverLauf)
                            {
                                Environment.ExitCode = 6;
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // Here the request failed for another reason. An exceeded connection
                        // period gives exit code 50; any other failure shows the message and gives
                        // 6.
                        if (registrierung.VerbindungsfristUeberschritten)
                        {
                            Logger.LogWarning("{Meldung}", $"Die Verbindung zum Stammdaten-Server konnte seit mehr als {registrierung.TageSeitLetztemVersuch} Tagen nicht hergestellt werden");

                            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus || FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus)
                            {
                                var registrierungNichtMoeglichForm = new RegistrierungNichtMoeglichForm(FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
                                registrierungNichtMoeglichForm.lblInfo.Text = string.Format(DakotaConstant.FormatProvider, "<b>Die Verbindung zum Stammdaten-Server konnte seit mehr als {0} Tagen nicht hergestellt werden!</b><br>< br >Führen Sie folgende Schritte zur Lösung des Problems aus:< br >< br >< ol >< li >Stellen Sie eine Verbindung mit dem Internet her.</ li >< li >Stellen Sie sicher, dass der Zugriff auf die URL \"{1}\" nicht durch eine Sicherheitssoftware blockiert wird.</ li >< li >Starten Sie {2} erneut, um die geänderten Einstellungen zu prüfen.</ li ></ ol >< br >< br >< br >{2} wird jetzt beendet.", registrierung.TageSeitLetztemVersuch, FunktionenCore.FunktionenCore.KonfigurationGesamt.KuServer.StandardVerbindung.Url, FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name);

                                using (registrierungNichtMoeglichForm)
                                {
                                    IWin32Window? owner = null;
                                    if (SplashFormular != null) { owner = SplashFormular; }
                                    registrierungNichtMoeglichForm.ShowDialog(owner);
                                }
                            }

                            // Exit code 50 is set whether or not the form above was shown.
                            Environment.ExitCode = 50;
                            return false;
                        }

                        // The server's message is shown as it stands, even when it is empty.
                        MessageBoxService.Show(meldung);
                        Environment.ExitCode = 6;
                        return false;
                    }
                }
                else
                {
                    // Im Execute-Modus bekommt der Benutzer nur die Info,
                    // wenn Dakota keinen Zugriff auf den Stammdatenserver bekommen hat
                    if (stammdatenServerResponse == null || stammdatenServerResponse.LizenzPruefung != LicenceValidationResult.LizenzNichtFreigeschaltet)
                    {
                        // In execute mode an unreleased licence does not stop the start. Without
                        // such a response, an exceeded connection period stops only Entschluesseln
                        // and Verarbeiten with 50, and any other failure stops with 6.
                        if (registrierung.VerbindungsfristUeberschritten)
                        {
                            var meldung2 = $"Die Verbindung zum Stammdaten-Server konnte seit mehr als {registrierung.TageSeitLetztemVersuch} Tagen nicht hergestellt werden.";
                            Logger.LogWarning("{Meldung}", meldung2);
                            // Other functions only log the exceeded period and continue to the
                            // checks below.
                            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.Entschluesseln || FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.Verarbeiten)
                            {
                                Environment.ExitCode = 50;
                                return false;
                            }
                        }
                        else
                        {
                            Environment.ExitCode = 6;
                            return false;
                        }
                    }
                }
            }

            // Warns when the server reported a fresh switch to productive use but no answer file
            // was read here. The start still continues.
            if (frisch2ProduktivLauf && !frisch2ProduktiverLauf)
            {
                var meldung2 = "Die Verbindung zum Stammdaten-Server konnte nicht hergestellt werden!";
                Logger.LogWarning("{Meldung}", meldung2);
                if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus || FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus) { MessageBoxService.Show(meldung2); }
            }

            // Reached after a successful request or a tolerated failure. The response, which may
            // be null, replaces the stored one.
            FunktionenCore.FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
            return true;
        }

        /// <summary>
        /// Makes sure the installation is registered with the master-data server. Returns true to
        /// continue the start and false with an exit code set to stop it. datenUebertragen tells
        /// StartProgramm whether data already went to the server, in which case PruefeLizenz is
        /// skipped.
        /// </summary>
        private bool RegistriereDakota(out bool datenUebertragen)
        {
            datenUebertragen = false;

            // A leftover ServerAnbindung.xml without Registrierung.xml is deleted first, so the
            // connection is set up again below.
            if (File.Exists(Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, "ServerAnbindung.xml")) && !File.Exists(Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml")))
            { File.Delete(Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, "ServerAnbindung.xml")); }

            var registrierung = StammdatenServices.StammdatenServerAnbindung;

            // When no registration is required, a dummy registration is written and data counts as
            // sent, so the licence check is skipped too.
            if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
            {
                var reg = new DakotaGui.Registrierung(ServiceProvider, Helper, StammdatenServices);
                if (!reg.ErzeugeDummyRegistrierung(out var fehler))
                { Logger.LogWarning("{Meldung}", fehler); }
                datenUebertragen = true;
                return true;
            }

            // Only the assistant, Dakota and the certificate management go through registration.
            // Other program types continue at once.
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp != ProgramKind.Assistent &&
                FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp != ProgramKind.Dakota &&
                FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp != ProgramKind.Zertifikatsverwaltung)
            { return true; }

            // bei bestimmten Programmfunktionen die Registrierung nicht prüfen
            if (FunktionenCore.FunktionenCore.IgnoriereRegistrierungBeiProgrammfunktion())
            { return true; }

            // die Stammdaten-Server-Anbindung durchführen, falls (noch) nicht geschehen
            //
            if (!registrierung.ServerAnbindungErneutVersuchen && File.Exists(Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml")))
            { return true; }

            // Registrierdaten aufbauen
            // ------------------------
            var regDlg = new DakotaGui.Registrierung(ServiceProvider, Helper, StammdatenServices);
            // A completed registration ends here without contacting the server.
            if (regDlg.IstRegistriert())
            { return true; }

            // prüfen auf Proxy-Einstellungen, falls ein Fehler bei der Verbindungsaufnahme passiert!
            //
            var anfrageErgebnis = registrierung.StammdatenServerErreichbar(FunktionenCore.FunktionenCore.KonfigurationGesamt.KuServer, out var err);
            // The splash form, when present, owns the proxy hint and the registration dialogs.
            var hWndOwner = SplashFormular as IWin32Window;
            ZeigeHinweisProxy(hWndOwner, anfrageErgebnis);

            // Success still fails when no certificate exists and only unsuccessful server attempts
            // were made. In that case the connection file is removed and the exit code is 10.
            if (regDlg.RegistriereDakota(hWndOwner, out datenUebertragen))
            {
                // Wird ein vorhandenes Zertifikat vom Stammdaten-Server nicht zugewiesen, dann
                // wird die Serveranbindung gelöscht und die Registrierung abgebrochen.
                //
                if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Count == 0)
                {
                    // The file is removed only when at least one attempt was recorded and none of
                    // them succeeded.
                    if (registrierung.LetzterVersuch != null)
                    {
                        if (registrierung.LetzterErfolgreicherVersuch == null)
                        {
                            Helper.LoescheDatei(Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, "Serveranbindung.xml"), out err);
                            Environment.ExitCode = 10;
                            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus || FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus)
                            { MessageBoxService.Show(hWndOwner, MessageBoxIcon.Error, "Der Stammdaten-Server konnte nicht erreicht werden. Die Registrierung ist nicht möglich.", MessageBoxButtons.OK); }
                            return false;
                        }
                    }
                }

                return true;
            }

            // Wenn die Registrierung nicht erfolgreich war, dann ist keine Registrierung im System erfolgt.
            if (datenUebertragen == false)
            {
                // The same check as above, for a registration that failed without sending data.
                if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Count == 0)
                {
                    if (registrierung.LetzterVersuch != null)
                    {
                        if (registrierung.LetzterErfolgreicherVersuch == null)
                        {
                            Helper.LoescheDatei(Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, "Serveranbindung.xml"), out err);
                            Environment.ExitCode = 10;
                            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus || FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus)
                            { MessageBoxService.Show(hWndOwner, MessageBoxIcon.Error, "Der Stammdaten-Server konnte nicht erreicht werden. Die Registrierung ist nicht möglich.", MessageBoxButtons.OK); }
                            return false;
                        }
                    }
                }
            }

            // With the exit code still Ok, the status query takes its code from the certificate
            // status and stops. A pending retry, a required connection, an exceeded period or a
            // blocked licence stops with 10, and anything else continues.
            if (Environment.ExitCode == (int)ExitCode.Ok)
            {
                if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.ZertifikatsstatusAbfragen)
                { Environment.ExitCode = ZertifikatsStatus.ExitCodeZumZertifikatsStatusDerKonfiguration(); }
                else if (registrierung.ServerAnbindungErneutVersuchen || registrierung.ServerAnbindungIstNotwendig || registrierung.VerbindungsfristUeberschritten || (FunktionenCore.FunktionenCore.StammdatenServerResponse != null && FunktionenCore.FunktionenCore.StammdatenServerResponse.LizenzPruefung == LicenceValidationResult.LizenzGesperrt))
                { Environment.ExitCode = 10; }
                else { return true; }
            }
            // Also reached when an earlier step left a non-Ok exit code, which stops the start
            // with that code.
            return false;
        }

        /// <summary>
        /// Closes and disposes the splash form and clears the reference. After this,
        /// ZeigeAnwenderInformationAn and the dialog owner checks find no splash.
        /// </summary>
        private void SchliesseStartbildschirm()
        {
            if (SplashFormular != null)
            {
                SplashFormular.Close();
                SplashFormular.Dispose();
                SplashFormular = null;
            }
        }

        /// <summary>
        /// AG variants get the AG icon and all others the LE icon. Any exception leaves a null icon
        /// and a warning.
        /// </summary>
        private void SetDakotaIcon()
        {
            // Das Icon kann im fehlerfall "nur" auf null gesetzt werden, damit ist die DakotaGui nutzbar
            try
            {
                FunktionenCore.FunktionenCore.DakotaIcon = FunktionenCore.FunktionenCore.ProgrammArgumente.Variante.VarianteTyp == DakotaVariante.AG
                    ? DakotaIconProvider.GetDakotaAgIcon()
                    : DakotaIconProvider.GetDakotaLeIcon();
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "Das Icon kann nicht gesetzt werden");
                FunktionenCore.FunktionenCore.DakotaIcon = null;
            }
        }

        /// <summary>
        /// Makes the non-deleted, finished certificate with this Id the active and standard
        /// certificate, then sets the newest certificate. Returns 20 when none is found, 14 when a
        /// setter fails, and Ok otherwise.
        /// </summary>
        private int SetStandardZertifikat(string id)
        {
            var zertifikate = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate;
            Zertifikat? zertifikat = null;
            // The Id comparison ignores case. Deleted certificates and those not in the
            // FertigKonfiguriert state are skipped, so the first finished match wins.
            foreach (var z in zertifikate.ZertifikatsListe)
            {
                if (z.IstGeloescht) { continue; }

                if (string.Equals(z.Antrag.Id, id, StringComparison.OrdinalIgnoreCase))
                {
                    if (z.Antrag.CertificateStatus == CertificateStatus.FertigKonfiguriert)
                    {
                        zertifikat = z;
                        break;
                    }
                }
            }
            // Zero means no non-deleted certificate in the FertigKonfiguriert state has this ID.
            // fertigHinweis distinguishes between no certificate and no finished certificate in
            // the log text.
            var zertifikatsNummer = zertifikat?.ZertifikatsNummer ?? 0;
            var fertigHinweis = zertifikat != null ? " fertig" : string.Empty;
            // A found certificate whose number is 0 also takes this branch, and its log text then
            // contains " fertig".
            if (zertifikatsNummer == 0)
            {
                Logger.LogWarning("Es existiert kein{Fertig} konfiguriertes Zertifikat für {ArtikelUndId} \"{IdStandardZertifikat}\"", fertigHinweis, FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.ArtikelUndIdBezeichnung, id);
                return 20;
            }
            var variante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante;
            // The article follows the variant's ID wording, for example "der" for AG.
            var artikel = variante.VarianteTyp == DakotaVariante.AG ? "der" : "dem";
            // The active certificate changes only when it differs, so an already active
            // certificate gives no debug line and no setter call.
            if (zertifikate.AktivesZertifikat?.ZertifikatsNummer != zertifikatsNummer)
            {
                string? fehlerAktivesZertifikat = null;
                if (!zertifikate.SetzeAktivesZertifikat(zertifikatsNummer, out fehlerAktivesZertifikat))
                {
                    Logger.LogWarning("Das Zertifikat \"{ZertifikatsNummer}\" mit {Artikel} {IdBezeichnung} {IdStandardZertifikat} kann nicht als aktives Zertifikat gesetzt werden! {Fehlerhinweis}", zertifikatsNummer, artikel, variante.IdBezeichnung, id, fehlerAktivesZertifikat);
                    return 14;
                }
                Logger.LogDebug("Das Zertifikat \"{ZertifikatsNummer}\" mit {Artikel} {IdBezeichnung} \"{IdStandardZertifikat}\" wurde als aktives Zertifikat gesetzt", zertifikatsNummer, artikel, variante.IdBezeichnung, id);
            }
            // The same skip applies to the standard certificate.
            if (zertifikate.StandardZertifikat?.ZertifikatsNummer != zertifikatsNummer)
            {
                string? fehlerStandardZertifikat = null;
                if (!zertifikate.SetzeStandardZertifikat(zertifikatsNummer, out fehlerStandardZertifikat))
                {
                    Logger.LogWarning("Das Zertifikat \"{ZertifikatsNummer}\" mit {Artikel} {IdBezeichnung} \"{IdStandardZertifikat}\" kann nicht als Standardzertifikat gesetzt werden! {Fehlerhinweis}", zertifikatsNummer, artikel, variante.IdBezeichnung, id, fehlerStandardZertifikat);
                    return 14;
                }
                Logger.LogDebug("Das Zertifikat \"{ZertifikatsNummer}\" mit {Artikel} {IdBezeichnung} \"{IdStandardZertifikat}\" wurde als Standardzertifikat gesetzt", zertifikatsNummer, artikel, variante.IdBezeichnung, id);
            }
            string? fehlerNeuestesZertifikat = null;
            // The newest certificate is recomputed from the whole list, including deleted entries.
            if (!zertifikate.SetzeNeuestesZertifikat(zertifikate.ZertifikatsListe, out fehlerNeuestesZertifikat))
            {
                Logger.LogWarning("Das neueste Zertifikat mit {Artikel} {IdBezeichnung} \"{IdStandardZertifikat}\" kann nicht gesetzt werden! {Fehlerhinweis}", artikel, variante.IdBezeichnung, id, fehlerNeuestesZertifikat);
                return 14;
            }
            // The log reports the numbers actually set after all three calls, which can differ
            // from zertifikatsNummer.
            var newActualZn = zertifikate.AktivesZertifikat?.ZertifikatsNummer;
            if (newActualZn != null)
            {
                Logger.LogInformation("Das Zertifikat \"{ZertifikatsNummer}\" mit {Artikel} {IdBezeichnung} \"{IdStandardZertifikat}\" wurde als aktives Zertifikat gesetzt", newActualZn.Value, artikel, variante.IdBezeichnung, id);
            }
            var newStandardZn = zertifikate.StandardZertifikat?.ZertifikatsNummer;
            if (newStandardZn != null)
            {
                Logger.LogInformation("Das Zertifikat \"{ZertifikatsNummer}\" mit {Artikel} {IdBezeichnung} \"{IdStandardZertifikat}\" wurde als Standardzertifikat gesetzt", newStandardZn.Value, artikel, variante.IdBezeichnung, id);
            }

            return (int)ExitCode.Ok;
        }

        /// <summary>
        /// Writes the versions of the three program types and the caption into the configuration. A
        /// failed write only logs a warning.
        /// </summary>
        private void SetzeVersionenInKonfiguration()
        {
            // A program whose version cannot be found is stored as "?". Build takes the full
            // caption from GetMessageBoxCaption.
            var version = new VersionsInformation
            {
                Assistent = !FunktionenCore.FunktionenCore.ErmittleProgrammVersion(ProgramKind.Assistent, out var versionAssistent, out _) ? "?" : versionAssistent,
                Dakota = !FunktionenCore.FunktionenCore.ErmittleProgrammVersion(ProgramKind.Dakota, out var versionDakota, out _) ? "?" : versionDakota,
                Zertifikatsverwaltung = !FunktionenCore.FunktionenCore.ErmittleProgrammVersion(ProgramKind.Zertifikatsverwaltung, out var versionDakotaZert, out _) ? "?" : versionDakotaZert,
                Build = MessageBoxService.Caption
            };

            if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.SetVersion(string.Empty, version, out var err))
            { Logger.LogWarning("{Warning}", err); }
        }

        /// <summary>
        /// Runs the checks in a fixed order before the action: configuration, icon, font, versions,
        /// archive cleanup, registration and licence, transmission types, function rewrite, status
        /// files, automatic update. Each failing check returns the current exit code before the
        /// action runs.
        /// </summary>
        private int StartProgramm()
        {
            // Activation comes first, so the splash form and dialogs in the checks get visual
            // styles.
            WindowsFormsAktivieren();

            ZeigeStartbildschirmAn();
            ZeigeAnwenderInformationAn("lese Konfiguration...", 10);

            // Nothing after this works without configuration, since later steps read
            // KonfigurationGesamt.
            if (!FunktionenCore.FunktionenCore.LeseKonfiguration(out var err))
            {
                Logger.LogError("{Fehler}", err);
                if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
                    MessageBoxService.Show(MessageBoxIcon.Warning, "Die Konfiguration konnte nicht gelesen werden!" + Environment.NewLine + err);
                // An error code that is already set is kept; otherwise the code becomes 6.
                if (Environment.ExitCode == (int)ExitCode.Ok)
                { Environment.ExitCode = 6; }
                return Environment.ExitCode;
            }

            // Icon, font check and version write only log their problems, so none of them stops
            // the start.
            SetDakotaIcon();
            CheckDefaultFont();
            SetzeVersionenInKonfiguration();

            // Archivierte Dateien automatisch löschen.
            // ---------------------------------------------------------

            FunktionenCore.FunktionenCore.LoescheArchivierteDateien();

            // The certificate status query skips registration and licence checks entirely.
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.ZertifikatsstatusAbfragen)
            {
                if (FunktionenCore.FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
                {
                    ZeigeAnwenderInformationAn("prüfe Registrierung...", 10);
                }

                // RegistriereDakota sets the exit code itself before returning false.
                if (!RegistriereDakota(out var schonDatenUebertragen))
                { return Environment.ExitCode; }

                // The licence check runs only when registration did not already send data and the
                // function does not ignore registration.
                if (!schonDatenUebertragen && !FunktionenCore.FunktionenCore.IgnoriereRegistrierungBeiProgrammfunktion())
                {
                    ZeigeAnwenderInformationAn("prüfe Lizenz...", 10);
                    if (!PruefeLizenz())
                    { return Environment.ExitCode; }
                }
            }

            ZeigeAnwenderInformationAn("prüfe Konfiguration...", 10);

            // Unsupported transmission types only produce a warning, and the start continues.
            if (IsInvalidTransmissionTypeUsed(out var errTransmissionType))
            { HandleInvalidTransmissionType(errTransmissionType); }

            // On failure ModifiziereProgrammArgumente leaves the exit code as it was, and that
            // value is returned.
            if (!ModifiziereProgrammArgumente(out var modifizierteProgrammArgumente, out err) || modifizierteProgrammArgumente == null)
            { return Environment.ExitCode; }

            // Beenden and Ungueltig return here before SchliesseStartbildschirm. Any open splash form
            // is left for the garbage collector, as the existing comment says.
            if (modifizierteProgrammArgumente.Programmfunktion == ProgramFunction.Beenden || modifizierteProgrammArgumente.Programmfunktion == ProgramFunction.Ungueltig)
            {
                // Die Startbildschirme werden nicht entsorgt. Die Garbage Collection übernimmt dies.
                return modifizierteProgrammArgumente.ExitCode;
            }

            // Status files are written only once the function is known to run, not for Beenden or
            // Ungueltig.
            ErzeugeStatusabfrageDateien();

            // The splash updater is passed as the callback, so the update step shows its text on
            // the splash when one exists.
            AktualisiereStammDatenAutomatisch(ZeigeAnwenderInformationAn);
            ZeigeAnwenderInformationAn("bereit...", 10);

            // The splash closes before the action, so forms opened by the action do not compete
            // with it.
            SchliesseStartbildschirm();
            ProgramAktionStarten();
            // Runs after the action, so it works on the action's final exit code.
            ModfiziereExitcode();

            return Environment.ExitCode;
        }

        /// <summary>
        /// Enables visual styles once, and only in dialog or OLE mode. Console-style runs never
        /// activate Windows Forms here.
        /// </summary>
        private void WindowsFormsAktivieren()
        {
            if (WindowsFormsAktiviert) { return; }
            if (!FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode) { return; }

            Application.EnableVisualStyles();
            // Windows Forms throws from SetCompatibleTextRenderingDefault once a window has been
            // created. The exception is swallowed, and the flag is still set.
            try { Application.SetCompatibleTextRenderingDefault(false); }
            catch { }
            WindowsFormsAktiviert = true;
        }

        /// <summary>
        /// Without a splash form this does nothing, including the wait. With one, each call adds
        /// the given wait, 10 milliseconds at every call site.
        /// </summary>
        private void ZeigeAnwenderInformationAn(string info, int warteZeit)
        {
            if (SplashFormular != null)
            {
                SplashFormular.SetInfoText(info);
                // sichtbar machen, sonst sieht der Anwender nichts
                Thread.Sleep(warteZeit);
            }
        }

        /// <summary>
        /// Warns about an offline master-data server only when nothing else suppresses the hint.
        /// </summary>
        private void ZeigeHinweisProxy(IWin32Window? form, ServerResponseResult anfrageErgebnis)
        {
            // Ohne Dialog- oder OLE-Modus (z. B. bei Nutzung ohne interaktive Sitzung) darf kein Fenster erscheinen.
            if (!FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus && !FunktionenCore.FunktionenCore.ProgrammArgumente.IsOleModus) { return; }
            if (FunktionenCore.FunktionenCore.IgnoriereRegistrierungBeiProgrammfunktion()) { return; }

            // Only the Offline result leads to a message. The message is owned by the given window
            // when there is one.
            if (anfrageErgebnis == ServerResponseResult.Offline)
            { MessageBoxService.Show(form, MessageBoxIcon.Information, "Der Stammdaten-Server konnte nicht erreicht werden! Bitte prüfen Sie die Sicherheitseinstellungen Ihres Betriebssystems!"); }
        }

        private void ZeigeStartbildschirmAn()
        {
            // A splash form is shown only for Programm. All other functions start without
            // one, and the info texts are then ignored.
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm)
            { return; }

            // The splash takes the shared caption as title and in its start text.
            // MessageBoxService.Caption is therefore already set when the form is shown.
            var splashScreen = new SplashForm(FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
            splashScreen.Text = MessageBoxService.Caption;
            splashScreen.lblInfo.Text = "starte " + MessageBoxService.Caption;
            splashScreen.lblInfo.Visible = true;
            SplashFormular = splashScreen;

            SplashFormular.ShowInTaskbar = false;
            SplashFormular.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            SplashFormular.Show();
            // Update paints the form at once. No message loop is running yet while the checks
            // block the thread.
            SplashFormular.Update();
            SplashFormular.BringToFront();
        }
        #endregion
    }
}
