/*
 * Starts the program from its variant. It registers code-page encodings, resolves the system
 * directory and, if appsettings.json asks for it, clears read-only attributes there. It then
 * builds a generic host whose configuration includes Konfig.ini from that directory, and runs
 * ProgrammStart, returning its exit code. Building the host runs ConfigureServices, which trims
 * the log file and sets ShrinkLogFileMessage, so Build must come before Initialize reads that
 * message. Any exception on this path is logged as fatal, shown to the user and turned into exit
 * code 16.
 */
namespace SOLRATIA.dakota.ProgramBase
{
    using Backup;
    using CryptServices;
    using DakotaGui;
    using DakotaGui.Core;
    using FunktionenCore;
    using FunktionenCore.Services;
    using Helper;
    using Helper.Views;
    using IniFile;
    using SOLRATIA.ExtraGenerator.Common.DependencyInjection;
    using SOLRATIA.ExtraGenerator.Functions;
    using SOLRATIA.ExtraGenerator.Generator;
    using Konfiguration;
    using KonfigurationBase;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Hosting;
    using Microsoft.Extensions.Logging;
    using Microsoft.Extensions.Options;
    using ProgArg;
    using ProgrammStart;
    using Serilog;
    using Serilog.Sinks.File;
    using System.Diagnostics;
    using System.Reflection;
    using System.Text;
    using Variante;
    using Zip;
    using Crypt;
    using GeneratorServiceDiModule = SOLRATIA.ExtraGenerator.Generator.ExtraGeneratorServiceDiModule;
    using CommonDiModule = SOLRATIA.dakota.Common.DependencyInjection.DiModule;
    using OstcDiModule = SOLRATIA.dakota.Ostc.OstcDiModule;

    public class ProgramBase
    {
        /// <summary>
        /// Shared by all instances and threads. Interlocked.Exchange sets it to 1 on the first
        /// fatal error, so only that error is logged and shown. It is never reset.
        /// </summary>
        private static int _handlingFatalException;
        public ProgramBase(Variante variante, ProgramKind programKind)
        {
            ArgumentNullException.ThrowIfNull(variante);
            this.Variante = variante;
            this.ProgramKind = programKind;
        }

        /// <summary>
        /// Set by ShrinkLogFile while the host is built. It stays empty when the file is missing,
        /// below the size limit or not trimmed, and holds an error text if trimming failed.
        /// </summary>
        private string ShrinkLogFileMessage { get; set; } = string.Empty;
        private ProgramKind ProgramKind { get; }
        private Variante Variante { get; }

        public int Execute(string[] args)
        {
            try
            {
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                var systemverzeichnis = this.GetSystemVerzeichnis(this.Variante);
                // Reads appsettings.json directly because the host does not exist yet, so
                // Konfig.ini values are not seen here. A missing appsettings.json throws and ends
                // in the fatal handler.
                if(this.BuildConfiguration().GetValue<bool>("RemoveReadOnlyAttribute"))
                {
                    this.RemoveReadOnlyAttributes(systemverzeichnis.Path);
                }

                // Build runs the ConfigureServices callback, which registers services, sets up
                // Serilog and trims the log file.
                using var host =
                    this.CreateHostBuilder(systemverzeichnis, this.Variante.VarianteTyp).Build();
                var programm = host.Services.GetRequiredService<ProgrammStart>();
                programm.Initialize(this.ProgramKind, Assembly.GetExecutingAssembly(), this.ShrinkLogFileMessage);
                Environment.ExitCode = programm.Start(args);
                return Environment.ExitCode;
            }
            catch (Exception ex)
            {
                this.HandleFatalException(ex);
                // 16 is returned for every exception that escapes startup or Start.
                Environment.ExitCode = 16;
                return Environment.ExitCode;
            }
        }

        /// <summary>
        /// Appends ex.ToString(), so the message includes the exception type, message and stack
        /// trace.
        /// </summary>
        private static string ErstelleFehlermeldung(string varianteName, Exception ex) => 
            $"Es ist ein unerwarteter Fehler in {varianteName} aufgetreten.{Environment.NewLine}Bitte kopieren Sie den angezeigten Fehler und übermitteln Sie diesen an Ihr Softwarehaus.{Environment.NewLine}{Environment.NewLine}{ex}";

        /// <summary>
        /// A blank loggingPath falls back to the AppData path. The directory is created and the
        /// file trimmed before Serilog opens it. Setting Log.Logger and LoggingIsInitialized lets
        /// HandleFatalException reuse this logger instead of building its own. Passing true to
        /// AddSerilog disposes the logger together with the provider.
        /// </summary>
        private void AddLogging(IServiceCollection services, IConfiguration configuration, string loggingPath)
        {
            var path = string.IsNullOrWhiteSpace(loggingPath) ? this.GetDefaultLoggingPath() : loggingPath;
            var logFilePath = Path.Combine(path, "dakota.log");
            Directory.CreateDirectory(path);
            this.ShrinkLogFile(logFilePath);
            var logger = new LoggerConfiguration().ReadFrom
                .Configuration(this.CreateSerilogConfiguration(configuration, logFilePath)).CreateLogger();
            Log.Logger = logger;
            ProgramExiter.LoggingIsInitialized = true;
            services.AddLogging(builder =>
            {
                builder.ClearProviders();
                builder.AddSerilog(logger, true);
            });
        }

        private IConfiguration BuildConfiguration()
        {
            // If DOTNET_ENVIRONMENT is unset the second file name becomes "appsettings..json",
            // which is optional and ignored when absent.
            var environment = Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT");
            var basePath = AppDomain.CurrentDomain.BaseDirectory;
            var configuration = new ConfigurationBuilder().SetBasePath(basePath)
                .AddJsonFile("appsettings.json", false)
                .AddJsonFile($"appsettings.{environment}.json", true).Build();
            return configuration;
        }

        private IHostBuilder CreateHostBuilder(IGetSystemVerzeichnis getSystemVerzeichnis, DakotaVariante varianteTyp)
        {
            // Konfig.ini is required (optional false) and reloads on change. Its values join the
            // default host configuration that RegisterServices and AddLogging receive.
            return Host.CreateDefaultBuilder()
                .ConfigureAppConfiguration(config =>
                    config.AddIniFile(Path.Combine(getSystemVerzeichnis.Path, "Konfig.ini"), false, true))
                .ConfigureServices((context, services) =>
                {
                    this.RegisterServices(services, context.Configuration, getSystemVerzeichnis, varianteTyp);
                    // The log directory comes from a separate read of the same Konfig.ini, not
                    // from context.Configuration.
                    this.AddLogging(services, context.Configuration, this.GetProtokollVerzeichis(
                        getSystemVerzeichnis.Path));
                });
        }

        /// <summary>
        /// Forces the Serilog file sink to write to logFilePath. For example, with WriteTo entries
        /// Console at 0 and File at 1, the override targets Serilog:WriteTo:1:Args:path. With only
        /// Console, the index becomes 1 and a new File sink entry is added. The in-memory source is
        /// added last, so its keys win over the same keys in configuration.
        /// </summary>
        private IConfiguration CreateSerilogConfiguration(IConfiguration configuration, string logFilePath)
        {
            var writeToSection = configuration.GetSection("Serilog").GetSection("WriteTo");
            var writeToSinks = writeToSection.GetChildren().ToList();
            var fileSinkIndex = writeToSinks.FindIndex(sink =>
                string.Equals(sink["Name"], "File", StringComparison.OrdinalIgnoreCase));
            if (fileSinkIndex < 0)
            {
                fileSinkIndex = writeToSinks.Count;
            }

            var serilogOverrides = new Dictionary<string, string>
            {
                [$"Serilog:WriteTo:{fileSinkIndex}:Name"] = "File",
                [$"Serilog:WriteTo:{fileSinkIndex}:Args:path"] = logFilePath
            };

            return new ConfigurationBuilder()
                .AddConfiguration(configuration)
                .AddInMemoryCollection(serilogOverrides)
                .Build();
        }

        /// <summary>
        /// Used only while handling a fatal error. It must not throw, so any failure or a blank
        /// name yields "Anwendung".
        /// </summary>
        private string ErmittleVarianteName()
        {
            try
            {
                var name = this.Variante?.Name;
                return string.IsNullOrWhiteSpace(name) ? "Anwendung" : name;
            }
            catch
            {
                return "Anwendung";
            }
        }

        /// <summary>
        /// For example %AppData%\SOLRATIA\&lt;Variante.Name&gt;. It is used when no logging path is
        /// given and by the fatal handler before logging exists.
        /// </summary>
        private string GetDefaultLoggingPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SOLRATIA",
                this.Variante.Name);
        }

        /// <summary>
        /// Reads key PROTO in section VERZEICHNIS of Konfig.ini. A trimmed non-empty value is
        /// returned as it stands. Otherwise the result is the Proto subfolder of the system
        /// directory.
        /// </summary>
        private string GetProtokollVerzeichis(string path)
        {
            ArgumentNullException.ThrowIfNull(path);
            try
            {
                var config = new IniSharp(Path.Combine(path, "Konfig.ini"));
                var trimmedString = config.GetValue("VERZEICHNIS", "PROTO", string.Empty)?.Trim();
                if (!trimmedString.IsEmpty())
                {
                    return trimmedString;
                }

                return Path.Combine(path ?? Path.GetTempPath(), "Proto");
            }
            catch (Exception)
            {
                throw;
            }
        }

        private IGetSystemVerzeichnis GetSystemVerzeichnis(Variante variante)
        {
            return new GetSystemVerzeichnisRegistry(variante);
        }

        private void HandleFatalException(Exception ex)
        {
            // Exchange returns the previous value, so a nonzero result means another fatal error
            // is already being handled.
            if (Interlocked.Exchange(ref _handlingFatalException, 1) != 0)
            {
                return;
            }

            try
            {
                // If the failure came before AddLogging, a plain file logger is created in the
                // default path, keeping 31 files of at most 1 GiB (1024 * 1024 * 1024 bytes) each.
                if (!ProgramExiter.LoggingIsInitialized)
                {
                    var logPath = this.GetDefaultLoggingPath();
                    Directory.CreateDirectory(logPath);
                    Log.Logger = new LoggerConfiguration().WriteTo
                        .File(Path.Combine(logPath, "dakota.log"),
                            retainedFileCountLimit: 31, fileSizeLimitBytes: 1024 * 1024 * 1024).CreateLogger();
                }
                Log.Fatal(ex, "Fatal error");
                // The logger is closed before the dialog, which blocks until the user dismisses
                // it.
                ProgramExiter.CloseLogger();
            }
            catch
            {
                // Nie blockieren, sonst haengt der Dialog ggf.
            }

            var varianteName = this.ErmittleVarianteName();
            var fehlermeldung = ErstelleFehlermeldung(varianteName, ex);
            try
            {
                // If the dialog itself fails, a standard MessageBox shows the same text. A failure
                // there is swallowed as well.
                this.ShowFatalErrorDialog(varianteName, fehlermeldung);
            }
            catch
            {
                try
                {
                    System.Windows.Forms.MessageBox.Show(fehlermeldung, "Schwerwiegender Fehler",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Registers local types first, then each module's services. If a module registers a
        /// service type already present, GetRequiredService returns the later registration, so the
        /// call order can matter.
        /// </summary>
        private void RegisterServices(IServiceCollection services, IConfiguration configuration,
            IGetSystemVerzeichnis getSystemVerzeichnis, DakotaVariante dakotaVariante)
        {
            services.AddSingleton(getSystemVerzeichnis);
            services.AddSingleton<Backup>();
            services.AddTransient<IDateiVersand, DateiVersand>();
            services.AddSingleton<Helper>();
            services.AddSingleton<KonfigHelper>();
            services.AddTransient<Verarbeiten>();
            services.AddSingleton<VerarbeitenService>();
            services.AddSingleton<VerEntSchluesseln>();
            services.AddSingleton<Variante>();
            // Registered as an instance built from the variant type passed into the host builder.
            services.AddSingleton<IDakotaVariantenContext>(new DakotaVariantenContext(dakotaVariante));
            services.AddTransient<IExtraRequestBuilderService, ExtraRequestBuilderService>();
            // Binds the OPTIONEN section, which can come from Konfig.ini added in
            // CreateHostBuilder.
            services.Configure<OptionenSettings>(configuration.GetSection("OPTIONEN"));

            new GeneratorServiceDiModule().RegisterServices(services, configuration);
            new OstcDiModule().RegisterServices(services, configuration);
            new FunktionenCoreDiModule().RegisterServices(services, configuration);
            new ZertifikatDiModule().RegisterServices(services, configuration);
            new CryptHelperDiModule().RegisterServices(services, configuration);
            new SOLRATIA.dakota.CryptasHealth50.CryptServiceDiModule().RegisterServices(services, configuration);
            new SOLRATIA.dakota.KundenServer.EncryptionDiModule().RegisterServices(services, configuration);
            new CryptServicesDiModule().RegisterServices(services, configuration);
            new DakotaGuiDiModule().RegisterServices(services, configuration);
            new KonfigurationServiceDiModule().RegisterServices(services, configuration);
            new ProgrammStartDiModule().RegisterServices(services, configuration);
            new ZipDiModule().RegisterServices(services, configuration);
        }

        /// <summary>
        /// For path C:\Sys this runs: attrib.exe -R "C:\Sys\*.*" /S /D. /S recurses into subfolders
        /// and /D includes folders. The process runs hidden and the call waits for it to finish.
        /// Its exit code is not checked.
        /// </summary>
        private void RemoveReadOnlyAttributes(string path)
        {
            var startInfo = new ProcessStartInfo();
            startInfo.FileName = "attrib.exe";
            startInfo.Arguments = "-R \"" + path + "\\*.*\" /S /D";
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;

            using var process = Process.Start(startInfo);
            if (process == null)
            {
                return;
            }

            process.WaitForExit();
        }

        private void ShowFatalErrorDialog(string varianteName, string message)
        {
            // The first open form that is not disposed becomes the dialog owner. It is null when
            // no form is open.
            var owner = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>()
                .FirstOrDefault(f => !f.IsDisposed);

            // Off the owner's UI thread, the method re-enters itself on that thread through the
            // synchronous Invoke, and the dialog is shown there.
            if (owner is { IsHandleCreated: true } && owner.InvokeRequired)
            {
                owner.Invoke(new Action(() =>
                {
                    ShowFatalErrorDialog(varianteName, message);
                }));
                return;
            }

            using var dialog = new StackTraceDialog(varianteName, message);
            // Shown modal to the owner when it has a live handle, otherwise modal without an
            // owner.
            if (owner is { IsDisposed: false } and { IsHandleCreated: true })
            {
                dialog.ShowDialog(owner);
            }
            else
            {
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Trims the log to its tail once it reaches 786432 bytes (768 KiB), keeping about the last
        /// 524288 bytes (512 KiB). For example, a 1,000,000-byte file reads its last 524,288 bytes.
        /// If the first '\n' is at character 40, the text after it (about 524,247 bytes) is written
        /// at the start and the file is truncated to that length, giving "von 976 KB auf 511 KB".
        /// </summary>
        private void ShrinkLogFile(string path)
        {
            this.ShrinkLogFileMessage = string.Empty;
            if (path == null || !File.Exists(path))
            {
                return;
            }

            const long MaxLogFileSize = 786432L;
            const long RetainedLogTailSize = 524288L;

            var originalSize = 0L;
            var newSize = 0L;
            try
            {
                if (RetainedLogTailSize >= MaxLogFileSize)
                {
                    return;
                }

                var utf8NoBom = new UTF8Encoding(false);
                // FileShare.ReadWrite lets the file be opened while other handles to it exist.
                using var stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                if (stream.Length < MaxLogFileSize || stream.Length <= RetainedLogTailSize)
                {
                    return;
                }

                originalSize = stream.Length;
                stream.Seek(-RetainedLogTailSize, SeekOrigin.End);
                var buffer = new byte[RetainedLogTailSize];
                var bytesRead = stream.Read(buffer, 0, buffer.Length);
                // The tail may begin mid-character. Decoding turns those bytes into replacement
                // characters, but they sit before the first newline and are dropped.
                var text = utf8NoBom.GetString(buffer, 0, bytesRead);
                var firstNewLine = text.IndexOf('\n');
                // With no newline, or one only at the very end, the file is left unchanged and the
                // message stays empty.
                if (firstNewLine < 0 || firstNewLine >= text.Length - 1)
                {
                    return;
                }

                var trimmedText = text.Substring(firstNewLine + 1);
                var trimmedBytes = utf8NoBom.GetBytes(trimmedText);
                stream.Seek(0, SeekOrigin.Begin);
                stream.Write(trimmedBytes, 0, trimmedBytes.Length);
                stream.SetLength(trimmedBytes.Length);
                newSize = trimmedBytes.Length;
            }
            catch (Exception ex)
            {
                // Failures are recorded rather than thrown, so startup continues with the
                // untrimmed file.
                this.ShrinkLogFileMessage = $"Fehler beim Kürzen der Logdatei \"{path}\"! {ex.Message}";
                return; 
            }

            this.ShrinkLogFileMessage =
                $"Logdatei \"{path}\" von {originalSize / 1024:N0} KB auf {newSize / 1024:N0} KB gekürzt";
        }
    }
}
