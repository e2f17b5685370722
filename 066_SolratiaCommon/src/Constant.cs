using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Security.Principal;
using System.Text;

namespace Solratia.Common
{
    /// <summary>
    /// Konstanten mit globaler gültigkeit im VBA-Framework
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// Hepler-Klasse für kundenspezifische Besonderheiten
        /// </summary>
        private static IHelper helper;

        /// <summary>
        /// Format für Datums-/Zeit-Ausgaben ein: 'dd.MM.yyyy HH:mm:ss'
        /// </summary>
        public const string DATETIME_FORMAT = "dd.MM.yyyy HH:mm:ss";

        /// <summary>
        /// Format für Zeit-Ausgaben (z.B. zur Anzeige der Beendigung für benötigter Zeit) - ein: 'HH:mm:ss'
        /// </summary>
        public const string DATETIME_TIME_FORMAT = "HH:mm:ss";

        /// <summary>
        /// Minimaler Wert für das 'Häufigkeit'-Element bei Prozessdaten.
        /// </summary>
        public const int FREQUENCY_MIN_DEFAULT = 1;

        /// <summary>
        /// Maximaler Wert für das 'Häufigkeit'-Element bei Prozessdaten.
        /// </summary>
        public const int FREQUENCY_MAX_DEFAULT = Int32.MaxValue;

        #region TraceLevel
        /// <summary>
        /// Trace-Level für nur die Anzeige von Inforamtionen
        /// </summary>
        public const int TRACELEVEL_INFO = 0b00000011;    // = 3

        /// <summary>
        /// Trace-Level für die Anzeige von Warnungen und fatalen Fehlern
        /// </summary>
        public const int TRACELEVEL_WARNING = 0b00000010; // = 2

        /// <summary>
        /// Trace-Level für die Anzeige von nur fatalen Fehlern
        /// </summary>
        public const int TRACELEVEL_ERROR = 0b00000001;   // = 1

        /// <summary>
        /// Auslese-Key für den TraceLevel
        /// </summary>
        public const string TRACELEVEL_KEY = "Protokoll.TraceLevel";
        #endregion TraceLevel

        /// <summary>
        /// Liefert die 'FormatProvider'-Klasse für die verschiedenen 'Format'- und 'Parse'-Aufrufe.
        /// </summary>
        public static IFormatProvider FormatProvider
            => CultureInfo.GetCultureInfo("de-DE");

        /// <summary>
        /// Returns the constant CultureInfo
        /// <para />Can be used for services like SendKeys
        /// </summary>
        public static CultureInfo CultureInfo
            => CultureInfo.GetCultureInfo("de-DE");

        /// <summary>
        /// Returns the constant StandardEncoding
        /// <para />Can be used for services like XmlToolbox.GetXmlRaw
        /// </summary>
        public static Encoding StandardEncoding
            => Encoding.GetEncoding("ISO-8859-1"); // Default WIN-Encoding

        /// <summary>
        /// Liefert die Versionsnummer des Tools. 
        /// </summary>
        /// <returns>Versionsnummer des Programms.</returns>
        public static string ProgramVersion { get; set; }
        
        /// <summary>
        /// Liefert den Program-Homepath für Informationen.
        /// </summary>
        public static string PathHomeDir { get; set; }

        #region 'Connection Strings'

        /// <summary>
        /// Liefert/Setzt den 'ConnectionString' zur Datenbank.<br />
        /// Dieses Feld muss für die Verbindesprüfung dieses wert enthalten!
        /// </summary>
        public static string ConnectionStringSystemProtocol { get; set; }

        /// <summary>
        /// Liefert/Setzt den 'ConnectionString' für den Zugriff auf das Protokoll per Datei.
        /// </summary>
        public static string ConnectionStringFileProtocol { get; set; }

        /// <summary>
        /// Liefert/Setzt den 'ConnectionString' zur Datenbank für VAR_KREIS- und VAR_OPTION-Status.<br />
        /// Dieses ist auch der Verbindungs-String zur Entwicklungs-Datenbank!
        /// </summary>
        public static string ConnectionStringProcessData { get; set; }

        #endregion 'Connection Strings'

        /// <summary>
        /// Returns the user name with domain information
        /// </summary>
        public static string UserNameWithDomain { get; set; }

        /// <summary>
        /// Gibt das Tracedevice zurück
        /// </summary>
        public static string TraceDir()
        {
            // Path.Combine throws ArgumentNullException while PathHomeDir is null, for example
            // before a helper has been set.
            return Path.Combine(PathHomeDir, "Protokoll");
        }
        
        /// <summary>
        /// Ermittelt den Tracedatei-Namen mit Pfad
        /// </summary>
        /// <returns>Der Tracedatei-Name</returns>
        private static string GetTraceFile()
        {
            // Dateiname ermitteln
            string filename = helper.GetTraceFileName();
            // Wenn kein Dateiname angegeben ist, den Temp-Dateinamen ermitteln
            if (filename == null)
            {
                // Path.GetTempFileName creates an empty file and returns its absolute path.
                // Path.Combine returns a rooted second argument unchanged, so the trace folder is
                // ignored in this case.
                filename = Path.GetTempFileName();
            }
            return Path.Combine(TraceDir(), filename);
        }
        
        /// <summary>
        /// Ermittelt den Konfig-Datei-Namen mit Pfad
        /// </summary>
        /// <returns>Der Konfig-Datei-Name</returns>
        private static string GetConfigFilePath()
        {
            // Dateiname ermitteln
            string filename = helper.GetConfigFileName();
            // Verzeichnis ermitteln
            string filedir = PathHomeDir;

            // Wenn kein Verzeichnis angegeben ist, dass das Temp-Verzeichins ermitteln
            if (string.IsNullOrWhiteSpace(PathHomeDir))
            {
                // A home folder that is null, empty or only whitespace falls back to the user's
                // temp folder rather than throwing in Path.Combine.
                filedir = Path.GetTempPath();
            }
            // Wenn kein Dateiname angegeben ist, den Temp-Dateinamen ermitteln
            if (string.IsNullOrWhiteSpace(filename))
            {
                // As with the trace file, this absolute temp path replaces filedir entirely in the
                // Path.Combine below, and a zero-byte file is created on disk.
                filename = Path.GetTempFileName();
            }
            filedir = Path.Combine(filedir, filename);

            return filedir;
        }
        
        /// <summary>
        /// Liefert den Entire Name des Tracedatei-Namen.
        /// </summary>
        public static string TraceFile { get; set; }

        /// <summary>
        /// Liefert den Entire Name des Konfig-Datei-Namen.
        /// </summary>
        public static string ConfigFile { get; private set; }

        /// <summary>
        /// Liefert eine neue GUID
        /// </summary>
        public static string GetGuid => Guid.NewGuid().ToString().ToUpper(CultureInfo.InvariantCulture).Replace("-", string.Empty);

        /// <summary>
        /// Gibt die bei einer Datenbankabfrage ungültige Datumzeit zurück
        /// </summary>
        public static DateTime DatabaseDateTimeMinValue => new DateTime(1900, 1, 1, 0, 0, 0);

        #region Helper
        /// <summary>
        /// Helper-Objekt, dass kundenspezifische Besonderheiten abstrahiert.<br />
        /// Bei der SET-Eigenschaft werden alle abhängigen Standard-Objekte neu ermittelt.
        /// </summary>
        public static IHelper Helper
        {
            get => helper;
            // Every assignment reruns Initialize, so the dependent values always follow the latest
            // helper. Assigning null throws a NullReferenceException inside Initialize after the
            // field has already been replaced.
            set { helper = value; Initialize(); }
        }

        #endregion Helper
        #region Startup

        /// <summary>
        /// Initialisierung der abhängigen Konstanten
        /// </summary>
        private static void Initialize()
        {
            // HomePath über 'Helper' abrufen
            PathHomeDir = helper.GetHomeVariable();
            // Konfig-Datei-Name (fällt bei leerem HomePath auf das Temp-Verzeichnis zurück)
            ConfigFile = GetConfigFilePath();
            // HomePath leer
            if (string.IsNullOrWhiteSpace(PathHomeDir))
            {
                // An early return leaves TraceFile, ProgramVersion and UserNameWithDomain at
                // whatever values they held before, which is null if no helper was set earlier.
                return; // nothing can work correct...
            }

            // Datei-Name
            TraceFile = GetTraceFile();
            // These two lookups do not depend on the home folder, yet they run only when a home
            // folder is available.
            ProgramVersion = GetProgramVersion();
            UserNameWithDomain = GetUserNameWithDomain();
            
        }

        /// <summary>
        /// Ermittelt die Programmversion aus den Einstellungen
        /// </summary>
        /// <returns>Programmversions-Nr.</returns>
        private static string GetProgramVersion()
        {
            string versionsnr = ConfigurationManager.AppSettings["Versionsnummer"];
            // A missing, empty or whitespace-only "Versionsnummer" setting yields the placeholder,
            // so callers never receive null.
            return !string.IsNullOrWhiteSpace(versionsnr) ? versionsnr : "??.??.??";
        }
        #endregion

        /// <summary>
        /// Liest den aktuell angemeldeten Benutzer mit Domain ein.
        /// </summary>
        /// <returns>Angemeldeter Benutzer mit Domain.</returns>
        private static string GetUserNameWithDomain()
        {
            try
            {
                string domainName = Environment.UserDomainName;
                string userName = Environment.UserName;

                string userNameWithDomain = domainName + "\\" + userName;

                // The result is a lone backslash only when both domain and user name are empty.
                // That case is reported as unknown instead of being returned.
                return userNameWithDomain.Equals("\\") ? "Unbekannt" : userNameWithDomain;
            }
            catch (Exception)
            {
                // Any exception from reading the environment is swallowed, so this method never
                // throws and always returns a non-empty string.
                return "Unbekannt";
            }
        }

        /// <summary>
        /// This is evaluated once, when the type is first initialized. It depends on the
        /// application base directory, not on PathHomeDir, so changing the helper does not affect
        /// it.
        /// </summary>
        public static string FILE_ERROR_CODES { get; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Fehlercodes.txt");
    }
}
