using System.Drawing;
using System.Globalization;
using System.IO.Compression;
using System.Reflection;
using SOLRATIA.dakota.Common.DependencyInjection;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using System.Diagnostics;
using VerEntSchluesseln = SOLRATIA.dakota.Helper.VerEntSchluesseln;
using ZertifikatsDaten = SOLRATIA.dakota.Datentypen.ZertifikatsDaten;

namespace SOLRATIA.dakota.FunktionenCore;

/// <summary>
/// Provides core utility and service methods for the application, including versioning, configuration management, and
/// diagnostic information.
/// </summary>
/// <remarks>FunktionenCore is a static class that encapsulates commonly used application-wide functionality,
/// such as retrieving assembly version and description information, accessing system directories, and integrating with
/// dependency injection services. It is designed for internal use by application components requiring access to core
/// services or metadata.</remarks>
public static class FunktionenCore
{
    private static readonly object _konfigLock = new object();
    private static KonfigurationGesamt? _konfigurationGesamt;
    private static DateTime? registrierDatum;
    private static string lastSelectedDirectory = string.Empty;

    /// <summary>
    /// Gets or sets the icon representing the Dakota application in the user interface.
    /// </summary>
    public static Icon? DakotaIcon { get; set; }

    /// <summary>
    /// Gets the CryptServices instance used for cryptographic operations.
    /// </summary>
    private static CryptServices.CryptServices? CryptServices { get; set; } = null;

    /// <summary>
    /// Gets the full path to the help file (CHM) used by the application.
    /// </summary>
    public static string Hilfedatei
    {
        get
        {
            var directory = AppContext.BaseDirectory;
            try
            {
                // Path.Combine cannot fail for these arguments, so the help file path is always
                // next to the application base directory, whether or not the file exists.
                return Path.Combine(directory, "dakota.chm");
            }
            catch
            {
                // do nothing
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the configuration has been initialized.
    /// </summary>
    public static bool IsKonfigurationInitialized => _konfigurationGesamt != null;

    /// <summary>
    /// Gets or sets a value indicating whether the 'KonfigIni' has to be selected anew.
    /// </summary>
    public static bool KonfigIniNeuAuswaehlen { get; set; }

    /// <summary>
    /// Gets the current application configuration.
    /// </summary>
    public static KonfigurationGesamt KonfigurationGesamt =>
        _konfigurationGesamt ?? throw new InvalidOperationException(
            "Die Konfiguration wurde noch nicht geladen. Bitte zuerst LeseKonfiguration() aufrufen.");

    /// <summary>
    /// Gets the program configuration settings used by the application.
    /// </summary>
    public static string KonfigIni { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the most recently selected directory path.
    /// </summary>
    public static string LastSelectedDirectory
    {
        get
        {
            // An empty or whitespace value falls back to the user's documents folder, and that
            // folder is stored as the new value.
            if (string.IsNullOrWhiteSpace(lastSelectedDirectory))
            {
                lastSelectedDirectory = DakotaConstant.MyDocumentsPath;
            }

            return lastSelectedDirectory;
        }

        set
        {
            // The logger is required even for a valid directory, so this setter throws if it is
            // called before InitializeServices.
            if (Logger == null)
            {
                throw new InvalidOperationException("Logger ist nicht initialisiert.");
            }

            // Setting a file path stores its containing folder. If the path cannot be inspected,
            // for example because it does not exist, the previous directory is kept and a warning
            // is logged.
            try
            {
                lastSelectedDirectory = File.GetAttributes(value).HasFlag(FileAttributes.Directory)
                    ? value
                    : Path.GetDirectoryName(value) ?? string.Empty;
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "Es kann nicht ermittelt werden, ob \"{Value}\" ein Verzeichnis oder eine Datei ist!", value);
            }
        }
    }

    /// <summary>
    /// Gets or sets the timestamp of the last quittance file transmission.
    /// </summary>
    public static DateTime LetzteQuittungsUebertragung { get; set; }

    /// <summary>
    /// Gets or sets the date when the license was registered.
    /// </summary>
    /// <remarks>
    /// Wenn das Datum noch nicht gesetzt ist, wird versucht, dieses über die Registrierdatei zu ermitteln.
    /// </remarks>
    public static DateTime? RegistrierDatum
    {
        get
        {
            // These checks come before the cache test, so even a cached date cannot be read before
            // InitializeServices has run.
            if (ServiceProvider == null)
            {
                throw new InvalidOperationException("ServiceProvider ist nicht initialisiert.");
            }

            if (Helper == null)
            {
                throw new InvalidOperationException("Helper ist nicht initialisiert.");
            }

            // The value is cached only once it has been set or read successfully. While the
            // registration file yields no date, every get builds a new RegistrierungCore and reads
            // the file again.
            if (registrierDatum != null)
            {
                return registrierDatum;
            }

            // Das gespeicherte Registerdatum aus der Registrierdatei ermitteln. 
            var regCore = new Registrierung.RegistrierungCore(ServiceProvider, Helper,
                KonfigurationGesamt.Zertifikate.ZertifikatsListe) { SystemVerzeichnis = GetSystemVerzeichnis.Path, Lizenznummer = KonfigurationGesamt.Lizenznummer };
            // Only the registration date is used. The other values read from the registration file
            // are discarded.
            if (regCore.LeseRegistrierDaten(out _, out _, out _, out var registriertDatum, out _))
            {
                registrierDatum = registriertDatum;
            }

            return registrierDatum;
        }

        // Setting null clears the cache, so the next get reads the registration file again.
        set => registrierDatum = value;
    }

    /// <summary>
    /// Gets or sets the response received from the Stammdaten server.
    /// </summary>
    public static StammdatenServerResponse? StammdatenServerResponse { get; set; }

    /// <summary>
    /// Gets the retrieval mechanism for system directory paths.
    /// </summary>
    public static IGetSystemVerzeichnis GetSystemVerzeichnis { get; private set; } = null!;

    /// <summary>
    /// Gets the programm arguments used to configure the application's startup behavior.
    /// </summary>
    public static ProgArg.ProgArg ProgrammArgumente { get; set; } = null!;

    /// <summary>
    /// Gets the assembly that contains the application's main program.
    /// </summary>
    public static Assembly ProgrammAssembly { get; set; } = null!;

    /// <summary>
    /// Gets the company name associated with the current executing assembly, if specified.
    /// </summary>
    private static string AssemblyCompany
    {
        get
        {
            // Only the first company attribute is used. Without one, the manufacturer is empty
            // rather than the fixed fallback name used by ErmittleProgrammHersteller.
            var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            if (attributes.Length > 0)
            {
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Gets or sets the helper object used to manage the execution or operation of specific features within the
    /// application.
    /// </summary>
    private static Helper.Helper Helper { get; set; } = null!;

    /// <summary>
    /// Gets the configuration service used to retrieve and manage application settings.
    /// </summary>
    private static KonfigurationService KonfigurationService { get; set; } = null!;

    /// <summary>
    /// Gets or sets the logger instance used for diagnostic and informational output.
    /// </summary>
    private static ILogger Logger { get; set; } = null!;

    /// <summary>
    /// Gets or sets the service provider used to resolve dependencies within the application.
    /// </summary>
    private static IServiceProvider ServiceProvider { get; set; } = null!;

    /// <summary>
    /// Retrieves the assembly description and version of the executing program.
    /// </summary>
    /// <remarks>This method attempts to extract the assembly description using the
    /// SolratiaFunctions.GetAssemblyDescription helper. If the description is unavailable, it falls back to the program
    /// name and version. In case of an exception, a basic version string based on the assembly name and version is
    /// returned. This method is useful for displaying program information in logs or about dialogs.</remarks>
    /// <returns>A string containing the program's description and version. If the description cannot be determined, the
    /// name and version are returned instead.</returns>
    public static string ErmittleProgrammBeschreibungUndVersion()
    {
        if (Logger == null)
        {
            throw new InvalidOperationException("Logger ist nicht initialisiert.");
        }

        try
        {
            var assemblyDesc = SolratiaFunctions.SolratiaFunctions.GetAssemblyDescription(ProgrammAssembly);
            if (string.IsNullOrWhiteSpace(assemblyDesc))
            {
                assemblyDesc = ProgrammArgumente.Variante.Name;
            }

            assemblyDesc = $"{assemblyDesc} {ErmittleProgrammVersion(ProgrammAssembly)}";

            return assemblyDesc;
        }
        catch (Exception ex)
        {
            Logger.LogWarning("Die Beschreibung der Assembly kann nicht ermittelt werden! {Exception}", ex);
        }

        // This fallback also calls ErmittleProgrammVersion, which catches its own errors. If
        // ProgrammAssembly is not set, it throws here instead.
        return $"{ProgrammAssembly.GetName().Name} {ErmittleProgrammVersion(ProgrammAssembly)}";
    }

    /// <summary>
    /// Retrieves the name of the program company that owns the current executing assembly.
    /// </summary>
    /// <remarks>
    /// Es wird versucht die Programmfirma aus der Assembly zu bekommen.
    /// Ist dies nicht möglich, wird "SOLRATIA GmbH" zurückgegeben.
    /// </remarks>
    /// <returns>A string representing the company that owns the assembly. Returns "SOLRATIA GmbH" if the
    /// assembly company attribute is missing.</returns>
    public static string ErmittleProgrammHersteller()
    {
        try
        {
            // The company comes from ProgrammAssembly. AssemblyCompany below reads the executing
            // assembly, which can be a different assembly.
            if (Attribute.GetCustomAttribute(ProgrammAssembly, typeof(AssemblyCompanyAttribute)) is AssemblyCompanyAttribute ca)
            {
                return ca.Company;
            }
        }
        catch
        {
            // ignored
        }

        // The fixed manufacturer name is returned when the attribute is missing or reading it
        // fails.
        return "SOLRATIA GmbH";
    }

    /// <summary>
    /// Retrieves the version number of the specified program assembly.
    /// </summary>
    /// <remarks>Any commas in the version number are replaced with periods. This method attempts to retrieve
    /// the version using an alternative metadata source if available, and falls back to the assembly name version
    /// if necessary.</remarks>
    /// <param name="programmAssembly">The assembly from which to obtain the version information. Cannot be null.</param>
    /// <returns>A string containing the version number of the assembly. Returns "0.0.0.0"
    /// if the version information cannot be determined.</returns>
    public static string ErmittleProgrammVersion(Assembly programmAssembly)
    {
        static string FormatVersion(Version? version) =>
            version?.ToString().Replace(',', '.') ?? "0.0.0.0";

        if (Logger == null)
        {
            throw new InvalidOperationException("Logger ist nicht initialisiert.");
        }

        try
        {
            // Zuerst die Metadaten aus den Assemblies bestimmen.
            var currentVersion = SolratiaFunctions.SolratiaFunctions.GetAssemblyVersion(programmAssembly);
            if (currentVersion != null)
            {
                return FormatVersion(currentVersion);
            }
        }
        catch (Exception ex)
        {
            Logger.LogWarning("Die Version der Assembly kann nicht ermittelt werden! {Exception}", ex);
        }

        var version = programmAssembly.GetName().Version;
        if (version != null)
        {
            return FormatVersion(version);
        }

        return "0.0.0.0";
    }

    /// <summary>
    /// Determines the version number of the specified DAKOTA program type and outputs any error information if the
    /// version cannot be retrieved.
    /// </summary>
    /// <remarks>If the specified program file does not exist or an error occurs, the version output
    /// parameter is empty and the err parameter contains a descriptive error message. This method supports various
    /// DAKOTA variants and program kinds.</remarks>
    /// <param name="programTyp">The type of DAKOTA program for which to retrieve the version information.</param>
    /// <param name="version">When this method returns, contains the version number of the DAKOTA program if the operation succeeds; otherwise,
    /// an empty string.</param>
    /// <param name="err">When this method returns, contains an error message if the version could not be determined; otherwise, an empty string.</param>
    /// <returns>true if the version number is successfully determined; otherwise, false.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if an unsupported DAKOTA program kind is specified.</exception>
    public static bool ErmittleProgrammVersion(ProgramKind programTyp, out string version, out string err)
    {
        if (Helper == null)
        {
            throw new InvalidOperationException("Helper ist nicht initialisiert.");
        }

        err = string.Empty;
        version = string.Empty;

        // The exe name depends on both the program kind and the variant. Any other kind throws
        // before the path is looked up.
        string progrExe = programTyp switch
        {
            ProgramKind.Assistent =>
                ProgrammArgumente.Variante.VarianteTyp == DakotaVariante.AG ? "Assistent.exe" : "AssistentLe.exe",
            ProgramKind.Dakota =>
                ProgrammArgumente.Variante.VarianteTyp == DakotaVariante.AG ? "dakota20.exe" : "dakota30.exe",
            ProgramKind.Zertifikatsverwaltung =>
                ProgrammArgumente.Variante.VarianteTyp == DakotaVariante.AG ? "ZertProfile.exe" : "ZertProfileLe.exe",
            _ => throw new ArgumentOutOfRangeException(nameof(programTyp))
        };

        var pfad = ProgrammPfad(ProgrammArgumente.Variante, out err);
        if (err.IsEmpty())
        {
            try
            {
                progrExe = Path.Combine(pfad, progrExe);
                // If the variant's exe is not in the program folder, TestDakota.dll in the same
                // folder is used for the version instead.
                if (!File.Exists(progrExe))
                {
                    progrExe = Path.Combine(pfad, "TestDakota.dll");
                }
            }
            catch (Exception ex)
            {
                err = $"Die Version von {ProgrammArgumente.Variante.Name} kann nicht bestimmt werden! {ex.Message}";
                return false;
            }

            if (File.Exists(progrExe))
            {
                try
                {
                    var versionInfo = Helper.GetFileVersionInfo(progrExe);
                    // The version is built from the four file version parts, for example 3.1.0.12.
                    // The product version is not used.
                    version = $"{versionInfo.FileMajorPart}.{versionInfo.FileMinorPart}.{versionInfo.FileBuildPart}.{versionInfo.FilePrivatePart}";
                    return true;
                }
                catch (Exception ex)
                {
                    err = $"Die Version von {ProgrammArgumente.Variante.Name} kann nicht bestimmt werden! {ex.Message}";
                    return false;
                }
            }
        }

        // This message is reached when the path lookup reports an error or neither file exists. In
        // these cases err holds this text without an exception message.
        err = $"Die Version von {ProgrammArgumente.Variante.Name} kann nicht bestimmt werden!";
        return false;
    }

    /// <summary>
    /// Determines whether registration checks should be bypassed for the current program operation.
    /// </summary>
    /// <remarks>Registration checks are ignored for operations such as backup, user dialog display or
    /// certificate functions. For registration check functions the registration is tested.</remarks>
    /// <returns>true if registration checks should be ignored for the current operation; otherwise, false.</returns>
    public static bool IgnoriereRegistrierungBeiProgrammfunktion()
    {
        // Backup functions, settings dialogs and certificate functions run without a registration
        // check.
        return IsBackup() ||
               IsShowUserDialog() ||
               ProgrammArgumente.Programmfunktion == ProgramFunction.Zertifikatsverwaltung ||
               ProgrammArgumente.Programmfunktion == ProgramFunction.ZertifikatAntragErster ||
               ProgrammArgumente.Programmfunktion == ProgramFunction.ZertifikatsAntragFolge;
    }

    /// <summary>
    /// Initializes the KonfigurationGesamt property with the provided configuration instance in a thread-safe manner.
    /// </summary>
    /// <param name="konfigurationGesamt">The configuration object to assign to the KonfigurationGesamt property. Cannot be null.</param>
    /// <param name="allowReinitialize">true to allow replacing the configuration if it has already been initialized; otherwise, false.</param>
    /// <exception cref="ArgumentNullException">Thrown if konfigurationGesamt is null.</exception>
    /// <exception cref="InvalidOperationException">Thrown if KonfigurationGesamt has already been initialized and allowReinitialize is false.</exception>
    public static void InitializeKonfiguration(KonfigurationGesamt konfigurationGesamt, bool allowReinitialize)
    {
        ArgumentNullException.ThrowIfNull(konfigurationGesamt, nameof(konfigurationGesamt));

        // The lock makes the check and the assignment one step. Two concurrent first-time
        // initialisations cannot both succeed when reinitialising is not allowed.
        lock (_konfigLock)
        {
            if (_konfigurationGesamt != null && !allowReinitialize)
            {
                throw new InvalidOperationException("Die Konfiguration wurde bereits initialisiert.");
            }

            _konfigurationGesamt = konfigurationGesamt;
        }
    }

    /// <summary>
    /// Initializes the core application services and dependencies required for operation.
    /// </summary>
    /// <remarks>This method must be called before using any Helper features that depend on injected
    /// services. All parameters must be non-null; passing null will result in an ArgumentNullException. Call this method
    /// only once during application startup.</remarks>
    /// <param name="serviceProvider">The dependency injection container used to resolve application services. Cannot be null.</param>
    /// <param name="getSystemVerzeichnis">The service used to retrieve system directory paths. Cannot be null.</param>
    /// <param name="loggerFactory">The factory used to create loggers for application diagnostics. Cannot be null.</param>
    /// <param name="helper">The Helper instance providing utility methods for application operations. Cannot be null.</param>
    /// <param name="cryptServices">The cryptographic services used for encryption and decryption operations. Cannot be null.</param>
    /// <param name="konfigurationService">The configuration service used to read the configuration. Cannot be null.</param>
    /// <exception cref="ArgumentNullException">Thrown if any of the parameters are null.</exception>
    public static void InitializeServices(IServiceProvider serviceProvider, IGetSystemVerzeichnis getSystemVerzeichnis,
        ILoggerFactory loggerFactory, Helper.Helper helper, CryptServices.CryptServices cryptServices,
        KonfigurationService konfigurationService)
    {
        // All arguments are checked before any assignment, so a null argument leaves the earlier
        // services unchanged.
        ArgumentNullException.ThrowIfNull(serviceProvider, nameof(serviceProvider));
        ArgumentNullException.ThrowIfNull(getSystemVerzeichnis, nameof(getSystemVerzeichnis));
        ArgumentNullException.ThrowIfNull(loggerFactory, nameof(loggerFactory));
        ArgumentNullException.ThrowIfNull(helper, nameof(helper));
        ArgumentNullException.ThrowIfNull(cryptServices, nameof(cryptServices));
        ArgumentNullException.ThrowIfNull(konfigurationService, nameof(konfigurationService));

        ServiceProvider = serviceProvider;
        GetSystemVerzeichnis = getSystemVerzeichnis;
        // All log output of this class goes under the category name "FunktionenCore".
        Logger = loggerFactory.CreateLogger(nameof(FunktionenCore));
        Helper = helper;
        CryptServices = cryptServices;
        KonfigurationService = konfigurationService;
    }

    /// <summary>
    /// Reads and initializes the DAKOTA program configuration, including application settings, logos, verzeichnisse, certificates, and user-specific data, and activates the newest certificate.
    /// </summary>
    /// <param name="err">When this method returns, contains an error message if the configuration could not be read; otherwise, an empty
    /// string.</param>
    /// <returns>true if the configuration was successfully read and initialized; otherwise, false.</returns>
    /// <exception cref="InvalidOperationException">Thrown if the logger, konfigurationService, ServiceProvider, or Helper is not initialized.</exception>
    public static bool LeseKonfiguration(out string err)
    {
        if (Logger == null)
        {
            throw new InvalidOperationException("Logger ist nicht initialisiert.");
        }

        if (KonfigurationService == null)
        {
            throw new InvalidOperationException("KonfigurationService ist nicht initialisiert.");
        }

        if (ServiceProvider == null)
        {
            throw new InvalidOperationException("ServiceProvider ist nicht initialisiert.");
        }

        if (Helper == null)
        {
            throw new InvalidOperationException("Helper ist nicht initialisiert.");
        }

        Logger.LogInformation("Lese Konfiguration");
        var sw = Stopwatch.StartNew();

        var prog = new DakotaApplication
        {
            Product = $"{ProgrammArgumente.Variante.Name} {ErmittleProgrammVersion(ProgrammAssembly)}",
            Manufacturer = AssemblyCompany
        };

        // evtl. noch IhrLogo ermitteln und einlesen.
        if (!GetProgrammPfad(out var programmPfad, out err) || !CheckAndLog(err.IsEmpty(), err))
        {
            return false;
        }

        // If not set by arguments, set the logoBitmap to the default value.
        if (prog.LogoBitmap == string.Empty)
        {
            prog.LogoBitmap = Path.Combine(programmPfad, "IhrLogo.bmp");
        }

        // If not set by arguments, set the InfoText to the default value.
        if (prog.InfoText == string.Empty)
        {
            // A missing Info.txt gives an empty info text without a warning. Only a file that
            // exists but cannot be read produces a warning.
            prog.InfoText = LiesTextDatei(Path.Combine(programmPfad, "Info.txt"), out var warning);
            if (!string.IsNullOrWhiteSpace(warning))
            {
                Logger.LogWarning("{Meldung}", warning);
            }
        }

        #region "Konfiguration"

        var konfig = new KonfigurationGesamt(ServiceProvider, GetSystemVerzeichnis, Helper)
        {
            DakotaApplication = prog
        };
        // Lists are cleared before loading so that entries from an earlier read do not mix with
        // the new ones.
        InitConfigurationLists(konfig);
        // The new configuration must be installed before GetConfiguration runs, because the call
        // below passes the KonfigurationGesamt property, which throws until a configuration is
        // set. Passing true lets a second LeseKonfiguration call replace the earlier
        // configuration.
        InitializeKonfiguration(konfig, true);
        // All configuration data is read and the directories are checked (the program has no
        // function that deletes backups, which read only part of it).
        KonfigurationService.AlleKonfigurationsdatenLesen = true;
        KonfigurationService.VerzeichnisseBeimLesenPruefen = true;
        // The error text from GetConfiguration is returned as is. Unlike the other steps it is not
        // passed through CheckAndLog, so no warning is logged and the exit code is not set here.
        if (!KonfigurationService.GetConfiguration(prog, KonfigurationGesamt, out err))
        {
            return false;
        }

        Logger.LogInformation("Konfiguration gelesen - Dauer: {Dauer} ms", sw.ElapsedMilliseconds.ToString("N0", CultureInfo.GetCultureInfo("de-DE")));
        #endregion

        #region "Zertifikat"

        // The newest certificate becomes the active one. This must happen before the certificates
        // are logged and before the user file is evaluated, since both read the certificate
        // settings.
        var cert = new Konfiguration.Zertifikate(ServiceProvider, GetSystemVerzeichnis, Helper, CryptServices, KonfigurationGesamt.DefaultWerte);
        if (!cert.SetzeNeuestesZertifikat(KonfigurationGesamt.Zertifikate.ZertifikatsListe, out err)
            || !CheckAndLog(err.IsEmpty(), err))
        {
            return false;
        }

        TestStandardAndActiveCertificat();

        #endregion

        #region "Anwender Datei"

        // Ggf. AnwenderDaten aktualisieren und ggf. Anwenderdatei neu auswerten,
        // wenn das Karteninformationsobjekt "Daten" übergeben worden ist.
        if (!SetAnwenderDatDatei(out err) || !CheckAndLog(err.IsEmpty(), err))
        {
            return false;
        }

        #endregion

        return true;
    }

    /// <summary>
    /// Reads all text from the specified file using the standard encoding, if the file exists.
    /// </summary>
    /// <param name="datei">The path to the file to read. Cannot be null.</param>
    /// <param name="err">When this method returns, contains an error message if the file could not be read; otherwise, an empty string.</param>
    /// <returns>The contents of the file as a string if the file exists and is successfully read; otherwise, an empty string.</returns>
    public static string LiesTextDatei(string datei, out string err)
    {
        err = string.Empty;
        var result = string.Empty;

        // A missing file is not an error and gives an empty string with no error text.
        if (File.Exists(datei))
        {
            try
            {
                result = File.ReadAllText(datei, DakotaConstant.StandardEncoding);
            }
            catch (Exception ex)
            {
                err = $"Die Datei \"{datei}\" kann nicht gelesen werden! {ex.Message}";
                return string.Empty;
            }
        }

        return result;
    }

    /// <summary>
    /// Deletes archived files that are older than the configured retention period.
    /// </summary>
    /// <remarks>
    /// Files within the VsNr directory are not deleted.
    /// </remarks>
    /// <exception cref="InvalidOperationException">
    /// Thrown if the logger or the helper is not initialized.
    /// </exception>
    public static void LoescheArchivierteDateien()
    {
        if (Logger == null)
        {
            throw new InvalidOperationException("Logger ist nicht initialisiert.");
        }

        if (Helper == null)
        {
            throw new InvalidOperationException("Helper ist nicht initialisiert.");
        }

        // Nothing is deleted unless the option is switched on in the general settings.
        if (KonfigurationGesamt == null ||
            KonfigurationGesamt.Allgemein == null ||
            KonfigurationGesamt.Allgemein.Optionen == null ||
            KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschen == false)
        {
            return;
        }

        // Without an active certificate the archive path is empty. Directory.Exists then returns
        // false and the method ends without deleting anything.
        var archivePath = KonfigurationGesamt.Zertifikate.AktivesZertifikat != null
            ? Path.Combine(KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, "Archiv")
            : string.Empty;
        // Files under Archiv\VsNr are kept regardless of age.
        var vsNrPath = Path.Combine(archivePath, "VsNr");

        if (!Directory.Exists(archivePath))
        {
            return;
        }

        DateTime gueltigBis;
        var lastWriteTime = DateTime.Now;
        // The cutoff is now minus the configured number of days. For example, with 30 days, a file
        // whose last write time is more than 30 days back is deleted. A value of 0 makes every
        // file written before now eligible.
        lastWriteTime = lastWriteTime.AddDays(-KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschenNach);
        gueltigBis = lastWriteTime.ToLocalTime();

        try
        {
            // All subdirectories are searched, but only files are deleted. Empty folders remain.
            var files = Directory.GetFiles(archivePath, "*", SearchOption.AllDirectories);
            foreach (var file in files)
            {
                // The comparison is a case-insensitive prefix test on the full path. It also
                // matches sibling entries whose names merely start with "VsNr".
                if (file.StartsWith(vsNrPath, StringComparison.OrdinalIgnoreCase))
                {
                    // do not delete files in VsNr directory
                    continue;
                }

                // A failure on one file is logged and the loop continues with the next one, so a
                // single locked or vanished file does not stop the cleanup.
                try
                {
                    var dateiInfo = new FileInfo(file);
                    lastWriteTime = dateiInfo.LastWriteTime;

                    // A failed delete is logged with the text from LoescheDatei. It is only a
                    // warning and does not abort.
                    if (lastWriteTime.ToLocalTime() < gueltigBis.ToLocalTime() && !Helper.LoescheDatei(file, out var infoText))
                    {
                        Logger.LogWarning("{Warning}", infoText);
                    }
                }
                catch (Exception e)
                {
                    var warning = $"Die Information der Datei \"{file}\" kann nicht ermittelt werden! {e.Message}";
                    Logger.LogWarning("{Warning}", warning);
                }
            }
        }
        catch (Exception e)
        {
            var warning = $"Das Verzeichnis \"{archivePath}\" kann nicht durchsucht werden! {e.Message}";
            Logger.LogWarning("{Warning}", warning);
        }
    }

    /// <summary>
    /// Retrieves the file system path for the specified program variant.
    /// </summary>
    /// <param name="variante">The program variant for which to determine the file system path.</param>
    /// <param name="err">When this method returns, contains an error message if the path lookup fails; otherwise, an empty string.</param>
    /// <returns>The full path to the program directory for the specified variant, or an empty string if the path cannot be determined.</returns>
    public static string ProgrammPfad(Variante.Variante variante, out string err)
    {
        err = string.Empty;
        var sResult = string.Empty;

        try
        {
            // Ersetzt die Berechnung über die Registrywerte, da diese machmal nicht gesetzt sind.
            var assemblyFile = new FileInfo(Assembly.GetExecutingAssembly().Location);
            if (!string.IsNullOrWhiteSpace(assemblyFile.DirectoryName))
            {
                if (!string.IsNullOrWhiteSpace(assemblyFile.Directory?.FullName))
                {
                    sResult = assemblyFile.Directory.FullName;
                }
            }

            if (!string.IsNullOrWhiteSpace(sResult))
            {
                return sResult;
            }
        }
        catch
        {
            // nichts machen, es wird normal weitergearbeitet
        }

        #region Ermittle Programmpfad über App Paths

        // sResult can only be non-empty here if the first block returned already, so in practice
        // this test always falls through to the registry lookup.
        if (!string.IsNullOrWhiteSpace(sResult))
        {
            return sResult;
        }

        try
        {
            // Lese den installierten Pfad aus App Paths in der Registry
            var keyPath = Path.Combine("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths", variante.VarianteTyp == DakotaVariante.AG ? "dakota20.exe" : "dakota30.exe");
            using (var regkey = Registry.LocalMachine.OpenSubKey(keyPath, RegistryKeyPermissionCheck.ReadSubTree))
            {
                var pfadKeyValue = regkey?.GetValue(string.Empty);
                if (pfadKeyValue != null)
                {
                    sResult = pfadKeyValue.ToString();
                    if (!string.IsNullOrWhiteSpace(sResult))
                    {
                        sResult = Path.GetDirectoryName(sResult);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Only a registry failure sets err. A key or value that simply does not exist returns
            // an empty path with no error text, which GetProgrammPfad then reports as its own
            // error.
            err = $"Das Programmverzeichnis von {variante.Name} kann nicht ermittelt werden! {ex.Message}";
            return string.Empty;
        }

        #endregion

        // GetDirectoryName can return null for a root path, so null is mapped to an empty string.
        return sResult ?? string.Empty;
    }

    /// <summary>
    /// Generates a message text describing the file details for a given file object, including file size,
    /// creation time, and current date.
    /// </summary>
    /// <param name="datei">The file object containing information about the file to be described. Cannot be null.</param>
    /// <param name="err">When this method returns, contains an error message if the creation time could not be determined; otherwise,
    /// an empty string.</param>
    /// <returns>A formatted string containing file name, size, creation time, file number (if applicable), and the current
    /// date.</returns>
    public static string SetzeNachrichtenText(GefundeneDatei datei, out string err)
    {
        if (Helper == null)
        {
            throw new InvalidOperationException("Helper ist nicht initialisiert.");
        }

        string result;

        // The first line describes the .AUF file next to the output path, and the second line the
        // data file itself. Both use the form name,size,yyyyMMdd:HHmm. The AUF creation time error
        // is returned through err, while a length error is discarded.
        result =
            $"{datei.Dateiname + ".AUF"},{Helper.GetFileLength(datei.Ausgabepfad + ".AUF", out _)},{Helper.GetFileCreationTime(datei.Ausgabepfad + ".AUF", out err):yyyyMMdd:HHmm}{Environment.NewLine}" +
            $"{datei.Dateiname},{datei.DateiGroesseVerschluesselt},{datei.DateiErstellungsZeitpunkt:yyyyMMdd:HHmm}{Environment.NewLine}";

        // The file sequence number is written only for the Standard variant.
        if (ProgrammArgumente.Variante.VarianteTyp == DakotaVariante.AG)
        {
            result += $"Dateinr: {datei.DateifolgeNummer}{Environment.NewLine}";
        }

        // The message text always ends with today's date as dd.MM.yyyy.
        result += $"{DateTime.Now:dd.MM.yyyy}{Environment.NewLine}";
        return result;
    }

    /// <summary>
    /// Logs a warning message if the specified success condition is false.
    /// </summary>
    /// <param name="success">true to indicate that no error occurred; false to indicate a failure and log a warning.</param>
    /// <param name="errMsg">The error message to include in the warning log if <paramref name="success"/> is false.</param>
    /// <returns>true if <paramref name="success"/> is true; otherwise, false.</returns>
    private static bool CheckAndLog(bool success, string errMsg)
    {
        if (!success)
        {
            if (Logger == null)
            {
                throw new InvalidOperationException("Logger ist nicht initialisiert.");
            }

            Logger.LogWarning("{Meldung}", errMsg);
            // Every failed check sets the process exit code to 16, so a run that stops here
            // reports failure to the calling program. The exit code stays 16 even if later steps
            // succeed.
            Environment.ExitCode = 16;
            return false;
        }

        return success;
    }

    /// <summary>
    /// Retrieves the file system path for the application program directory associated with the current variant.
    /// </summary>
    /// <param name="programmPfad">When this method returns, contains the path to the program directory if the operation succeeds; otherwise, an
    /// empty string.</param>
    /// <param name="err">When this method returns, contains an error message if the operation fails; otherwise, an empty string.</param>
    /// <returns>true if the program path is successfully determined and non-empty; otherwise, false.</returns>
    private static bool GetProgrammPfad(out string programmPfad, out string err)
    {
        programmPfad = ProgrammPfad(ProgrammArgumente.Variante, out err);
        if (!err.IsEmpty())
        {
            return false;
        }

        if (!string.IsNullOrWhiteSpace(programmPfad))
        {
            return true;
        }

        err = $"Der Programmpfad von {ProgrammArgumente.Variante.Name} kann nicht ermittelt werden!";
        return false;
    }

    /// <summary>
    /// Initializes and clears all configuration lists used by the application.
    /// </summary>
    /// <remarks>This method ensures that each configuration list in the provided KonfigurationGesamt
    /// object is cleared if it exists. Call this method before loading or resetting application configuration to
    /// prevent residual values from affecting subsequent operations.</remarks>
    /// <param name="konfiguration">The configuration object containing lists to be cleared, such as Annahmestellen, Email clients, ExtraCodes, ProviderListe,
    /// Sperrlisten, and Zertifikatsliste. Cannot be null.</param>
    private static void InitConfigurationLists(KonfigurationGesamt konfiguration)
    {
        konfiguration.Annahmestellen?.Alle?.Clear();
        konfiguration.Email?.NichtUnterstuetzteEmailClients?.Clear();
        konfiguration.Extra?.ExtraCodes?.Clear();
        konfiguration.Provider?.ProviderListe?.Clear();
        konfiguration.SperrListe?.GesperrteLizenznummern?.Clear();
        konfiguration.Zertifikate?.ZertifikatsListe?.Clear();
    }

    /// <summary>
    /// Determines whether the current program function is set to perform a backup operation.
    /// </summary>
    /// <returns>true if the program function is for creating, deleting, or listing backups; otherwise, false.</returns>
    private static bool IsBackup()
    {
        return ProgrammArgumente.Programmfunktion is ProgramFunction.SicherungErstellen or ProgramFunction.SicherungErstellenBeimDeinstallieren;
    }

    /// <summary>
    /// Determines whether the current program function requires showing a user dialog.
    /// </summary>
    /// <returns>true if the program function is set to configuration settings or general settings; otherwise, false.</returns>
    private static bool IsShowUserDialog()
    {
        return ProgrammArgumente.Programmfunktion is ProgramFunction.KonfigurationsTool
            or ProgramFunction.OptionenAnzeigen;
    }

    /// <summary>
    /// Updates the AnwenderDaten property by parsing the specified user data file and configuring application paths
    /// and options.
    /// </summary>
    /// <remarks>This method updates and validates application configuration settings based on the contents
    /// of the provided user data file. If a dialog is required, the dialog mode is enabled. Call this method
    /// before relying on AnwenderDaten for further configuration or processing.</remarks>
    /// <param name="err">When this method returns, contains an error message if the operation fails; otherwise, an empty string.</param>
    /// <returns>true if the user data file is successfully parsed and the configuration is updated; otherwise, false.</returns>
    private static bool SetAnwenderDatDatei(out string err)
    {
        err = string.Empty;

        // Ggf. AnwenderDaten aktualisieren und ggf. Anwenderdatei neu auswerten,
        // wenn das Karteninformationsobjekt "Daten" übergeben worden ist.
        if (string.IsNullOrWhiteSpace(ProgrammArgumente.AnwenderDatDatei))
        {
            return true;
        }

        if (ServiceProvider == null)
        {
            throw new InvalidOperationException("ServiceProvider ist nicht initialisiert.");
        }

        if (Helper == null)
        {
            throw new InvalidOperationException("Helper ist nicht initialisiert.");
        }

        // A new AnwenderDat replaces any user data held by the configuration before the file is
        // read.
        KonfigurationGesamt.AnwenderDaten = new AnwenderDat(ServiceProvider, GetSystemVerzeichnis, Helper, CryptServices, KonfigurationGesamt.DefaultWerte);
        if (!KonfigurationGesamt.AnwenderDaten.ReadFile(ProgrammArgumente.AnwenderDatDatei, out err))
        {
            return false;
        }

        // Directories from the configuration take precedence. A value from the user data file is
        // used only where the configured value is empty or whitespace.
        KonfigurationGesamt.Allgemein.Verzeichnis.Daten =
            !string.IsNullOrWhiteSpace(KonfigurationGesamt.Allgemein.Verzeichnis.Daten)
                ? KonfigurationGesamt.Allgemein.Verzeichnis.Daten
                : KonfigurationGesamt.AnwenderDaten.Verzeichnis.Daten;
        KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll =
            !string.IsNullOrWhiteSpace(KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll)
                ? KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll
                : KonfigurationGesamt.AnwenderDaten.Verzeichnis.Protokoll;
        KonfigurationGesamt.Allgemein.Verzeichnis.Versand =
            !string.IsNullOrWhiteSpace(KonfigurationGesamt.Allgemein.Verzeichnis.Versand)
                ? KonfigurationGesamt.Allgemein.Verzeichnis.Versand
                : KonfigurationGesamt.AnwenderDaten.Verzeichnis.Versand;
        // Unlike the directories, this option is always taken from the user data file and
        // overwrites the configured value.
        KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen =
            KonfigurationGesamt.AnwenderDaten.Optionen.TageVorAblaufDesZertifikatsHinweisen;

        KonfigurationGesamt.Allgemein.Verzeichnis.Backup =
            !string.IsNullOrWhiteSpace(KonfigurationGesamt.Allgemein.Verzeichnis.Backup)
                ? KonfigurationGesamt.Allgemein.Verzeichnis.Backup
                : KonfigurationGesamt.AnwenderDaten.Verzeichnis.Backup;

        // Dialog mode requested by the user data file switches off execute and OLE mode. If dialog
        // mode was already set by the program arguments, the modes are left as they are.
        if (KonfigurationGesamt.AnwenderDaten.DialogModus && !ProgrammArgumente.IsDialogModus)
        {
            // cannot set by ProgArg
            ProgrammArgumente.IsExecuteModus = false;
            ProgrammArgumente.IsOleModus = false;
            ProgrammArgumente.IsDialogModus = KonfigurationGesamt.AnwenderDaten.DialogModus;
        }

        KonfigurationGesamt.Allgemein.Verzeichnis.Extra =
            !string.IsNullOrWhiteSpace(KonfigurationGesamt.Allgemein.Verzeichnis.Extra)
                ? KonfigurationGesamt.Allgemein.Verzeichnis.Extra
                : KonfigurationGesamt.AnwenderDaten.Verzeichnis.Extra;

        // die in den Verzeichnisvariablen enthaltenen ungültigen Windows-Dateipfadzeichen müssen zulässig sein
        if (!KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisseZulaessig(out err))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks whether the current system has a valid license registration.
    /// </summary>
    /// <remarks>Registration details are read from the registration file in the system directory.
    /// If no registration is required, the registration is treated as valid.</remarks>
    /// <returns>true if the system is registered or registration checks are not required; otherwise, false.</returns>
    private static bool TestRegistration()
    {
        if (Logger == null)
        {
            throw new InvalidOperationException("Logger ist nicht initialisiert.");
        }

        if (Helper == null)
        {
            throw new InvalidOperationException("Helper ist nicht initialisiert.");
        }

        // Wurde eine Registrierung durchgeführt?
        var regFile = Path.Combine(GetSystemVerzeichnis.Path, "Registrierung.xml");
        // A missing Registrierung.xml means no registration has been done yet. This is logged at
        // information level, not as a warning.
        if (!File.Exists(regFile))
        {
            Logger.LogInformation("Die Lizenz ist nicht registriert.");
            return false;  // Datei, wurde noch nicht durch das Programm zur Registrierung erstellt.
        }

        // Liegt eine verschlüsselte Registrierung vor?
        var helper = new VerEntSchluesseln(Helper);
        helper.Entschluesseln(regFile, typeof(RegisterRequest), out var obj, out var err);
        // A null object covers both a failed decryption and an empty result. If no error text came
        // back, a fixed text is used so the log line still says why.
        if (obj == null)
        {
            if (string.IsNullOrWhiteSpace(err))
            {
                err = "objekt ist NULL";
            }

            Logger.LogInformation("Die Lizenz ist nicht registriert. {Hinweis}", err);
            return false; // kommt wenn Lizenz noch nicht registriert wurde
        }

        // The cast is safe because Entschluesseln was asked for a RegisterRequest and a null
        // result has already returned above.
        var regData = (RegisterRequest)obj;
        // Ist keine Registrierung erforderlich, gilt die Lizenz als registriert und geprüft.
        if (!KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
        {
            regData.RegistriertAm = DateTime.Now;
            regData.LizenzPruefung = LicenceValidationResult.LizenzFreigeschaltet;
        }

        // falls registriert
        if (regData.RegistriertAm == null)
        {
            Logger.LogInformation("Die Lizenz ist nicht registriert.");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Logs information about the active and standard certificates, including their status, validity, and related
    /// metadata.
    /// </summary>
    /// <remarks>Logs all relevant properties of the active and standard certificates if they are
    /// present; otherwise, logs that no certificate is available. This method requires that the logger and
    /// configuration have been initialized.</remarks>
    private static void TestStandardAndActiveCertificat()
    {
        if (Logger == null)
        {
            throw new InvalidOperationException("Logger ist nicht initialisiert.");
        }

        // Antrag is dereferenced without a check, so an active or standard certificate must carry
        // a request object when it is logged.
        if (KonfigurationGesamt.Zertifikate.AktivesZertifikat != null)
        {
            Logger.LogInformation(
                "Aktives Zertifikat: {VerzeichnisName} mit {IdBezeichnung} {AntragId}, Übertragungsart: {UebertragungsArt}, Status: {CertificateStatus}, gültig bis: {ZertifikatGueltigBis:dd.MM.yyyy HH:mm:ss}",
                KonfigurationGesamt.Zertifikate.AktivesZertifikat.VerzeichnisName, ProgrammArgumente.Variante.IdBezeichnung, KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
                KonfigurationGesamt.Zertifikate.AktivesZertifikat.UebertragungsArt, KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus, KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis);
        }
        else
        {
            Logger.LogInformation("kein aktives Zertifikat vorhanden");
        }

        if (KonfigurationGesamt.Zertifikate.StandardZertifikat != null)
        {
            Logger.LogInformation(
                "Standardzertifikat: {VerzeichnisName} mit {IdBezeichnung} {AntragId}, Übertragungsart: {UebertragungsArt}, Status: {CertificateStatus}, gültig bis: {ZertifikatGueltigBis:dd.MM.yyyy HH:mm:ss}",
                KonfigurationGesamt.Zertifikate.StandardZertifikat.VerzeichnisName, ProgrammArgumente.Variante.IdBezeichnung, KonfigurationGesamt.Zertifikate.StandardZertifikat.Antrag.Id,
                KonfigurationGesamt.Zertifikate.StandardZertifikat.UebertragungsArt, KonfigurationGesamt.Zertifikate.StandardZertifikat.Antrag.CertificateStatus, KonfigurationGesamt.Zertifikate.StandardZertifikat.Antrag.ZertifikatGueltigBis);
        }
        else
        {
            Logger.LogInformation("kein Standardzertifikat vorhanden");
        }
    }
}

/// <summary>
/// Provides dependency injection registration for application services in the DAKOTA Core library.
/// </summary>
/// <remarks>Use this module to register essential services when integrating the DAKOTA
/// Core library into a dependency injection container. This is typically required for proper service resolution
/// throughout the application. The module is compatible with standard .NET dependency injection patterns and
/// can be registered during application startup or testing setup.</remarks>
public class FunktionenCoreDiModule : DiModule
{
    public override void RegisterServices(IServiceCollection services, IConfiguration configuration)
    {
        // DI aus anderen Libraries
        new StammdatenServicesDiModule().RegisterServices(services, configuration);

        // Services aus dieser Assembly SOLRATIA.dakota.FunktionenCore
        services.AddSingleton<IMessageBoxService, MessageBoxService>();
        services.AddSingleton<FormularHelper>();
        // The certificate status service is transient and gives a new instance per resolution. The
        // other services here are singletons for the lifetime of the container.
        services.AddTransient<IZertifikatsStatus, ZertifikatsStatus>();
        services.AddSingleton<Sicherung>();
        services.AddSingleton<Verarbeiten>();
    }
}
