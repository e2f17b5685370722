using Solratia.Common.Einstellungen;
using Solratia.Common.Einstellungen.Gruppen;
using Solratia.Common.Fehlercodes;
using Solratia.Common.Mapping;

namespace Solratia.Common
{
    /// <summary>
    /// Handelt Datei basierende Konfiguration.
    /// </summary>
    /// <remarks>
    /// Diese Klasse laedt und schreibt die Konfiguration ueber den Konfigurationslader.
    /// Es werden sowohl individuelle Gruppenobjekte geladen, als auch 
    /// eine vollstaendige Konfiguration (Parameter Objekt).
    /// </remarks>
    public class ConfigurationCore : IConfiguration
    {
        /// <summary>
        /// Gibt an, ob die Konfiguration für ein QS-System gültig ist.
        /// </summary>
        public bool IsQsSystem { get; set; }

        /// <summary>
        /// Gibt an, ob das Post-Processing aktiv sein soll.
        /// </summary>
        public bool IsProcessingActive { get; set; }

        #region Variablen und Properties

        /// <summary>
        /// parameter enthaelt die gesamte Konfig fuer die WSP
        /// </summary>
        protected Parameter parameter;

        /// <summary>
        /// Interface fuer Dateisystem
        /// </summary>
        protected readonly IFileSystem fileSystem;
        /// <summary>
        /// Interface fuer Konfigurationslader.
        /// </summary>
        protected readonly IConfigLoader configLoader;
        /// <summary>
        /// Interface fuer Settings-Mapper.
        /// </summary>
        protected readonly ISettingsMapper mapper;

        #endregion Variablen und Properties

        #region Konstruktoren

        /// <summary>
        /// Nur for serialization
        /// </summary>
        protected ConfigurationCore() { }

        /// <summary>
        /// default Konstruktor
        /// </summary>
        public ConfigurationCore(IFileSystem fileSystem, IConfigLoader configLoader, ISettingsMapper mapper)
        {
            // The fields are readonly and only set here; the parameterless constructor leaves all
            // three null, so any method using them then throws NullReferenceException.
            this.fileSystem = fileSystem;
            this.configLoader = configLoader;
            this.mapper = mapper;
        }

        #endregion Konstruktoren

        #region public Methoden

        /// <summary>
        /// Laedt die Konfigurationsdatei.
        /// </summary>
        public virtual void LoadConfiguration()
        {
            // nothing to do
        }

        /// <summary>
        /// Gibt ein bestimmtes Einstellungsobjekt zurueck
        /// </summary>
        /// <typeparam name="T">Einstellungs-Gruppentyp</typeparam>
        /// <returns>Einstellungen AS LDAPConnection, Mailserver, DMS-Speicher etc.</returns>
        public virtual T GetSettings<T>() where T : SettingGroup
        {
            // In this class nothing assigns parameter, so the mapper receives null unless a
            // subclass loads it first, for example in an override of LoadConfiguration.
            return mapper.Load<T>(this.parameter);
        }

        /// <summary>
        /// Mapped die übergebenen Settings auf die interne Konfiguration.
        /// </summary>
        /// <typeparam name="T">Einstellungs-Gruppentyp</typeparam>
        /// <param name="settings">Einstellungen AS LDAPConnection, Mailserver, DMS-Speicher etc.</param>
        /// <exception cref="Solratia.Common.InvalidSettingsException">
        /// Die Einstellungen konnten nicht validiert werden.
        /// </exception>
        public void SetSettings<T>(T settings) where T : SettingGroup
        {
            // Validation runs before IsValid is read; the flag is whatever the mapper's Validate
            // left on the group, so skipping this call would test a stale or default value.
            ValidateSettings(settings);
            if (settings.IsValid)
            {
                // The group is mapped into the in-memory parameter before writing, so the file
                // always gets the merged state, not just this group.
                mapper.Save(this.parameter, settings);
                // Konfiguration speichern
                configLoader.Save(parameter, Constant.ConfigFile);
                // Invalid settings never reach the mapper or the file; they end in
                // InvalidSettingsException below.
                return;
            }
            // Reached only when validation failed, so parameter and the file stay unchanged.
            throw new InvalidSettingsException();
        }

        #region Fehlercode-Methoden

        /// <summary>
        /// Gibt anhand des Fehlercodes die Fehlermeldung zurueck.
        /// </summary>
        /// <param name="code">Fehlercode</param>
        /// <returns>Fehlermeldung</returns>
        public virtual string GetErrorMessage(ErrorCode code)
        {
            // An empty array rather than null, so the repository always gets a variable list, even
            // with no placeholders.
            return GetErrorMessage(code, new object[] {});
        }

        /// <summary>
        /// Gibt anhand des Fehlercodes die Fehlermeldung zurueck.
        /// </summary>
        /// <param name="code">Fehlercode</param>
        /// <param name="variables">Liste der Textvariablen</param>
        /// <returns>Fehlermeldung</returns>
        public virtual string GetErrorMessage(ErrorCode code, object[] variables)
        {
            // Lookup goes through the virtual GetError overload, so a subclass that overrides it
            // also changes the text returned here.
            Error error = GetError(code, variables);
            // An unknown code gives an empty string instead of null, so callers can use the result
            // directly.
            return (error != null) ? error.ErrorText : string.Empty;
        }

        /// <summary>
        /// Gibt für eine Message die Fehlermeldung zurueck.
        /// </summary>
        /// <param name="msg">Message Objekt</param>
        /// <returns>Fehlermeldung</returns>
        public virtual string GetErrorMessage(Message msg)
        {
            // A null message gives an empty string, the same as an unknown code.
            if (msg == null) return string.Empty;
            Error error = this.GetError(msg.ErrorCode, msg.Variables);
            return (error != null) ? error.ErrorText : string.Empty;
        }

        /// <summary>
        /// Gibt für den Fehlercode die Fehlermeldung zurueck.
        /// </summary>
        /// <param name="code">Fehlercode</param>
        /// <returns>Fehlermeldung</returns>
        public virtual Error GetError(ErrorCode code)
        {
            // Same as the message overload: no variables means an empty array, never null.
            return GetError(code, new object[] {});
        }

        /// <summary>
        /// Gibt für den Fehlercode die Fehlermeldung zurueck.
        /// </summary>
        /// <param name="code">Fehlercode</param>
        /// <param name="variables">Liste der Textvariablen</param>
        /// <returns>Fehlermeldung</returns>
        public virtual Error GetError(ErrorCode code, object[] variables)
        {
            // The lookup is static, so every instance shares one repository no matter which loader
            // or mapper it holds.
            return ErrorRepository.GetError(code, variables);
        }

        /// <summary>
        /// Lade die Meldungen
        /// </summary>
        /// <param name="fileErrorCodes">Textdatei mit den Fehlermeldungen</param>
        public virtual void SetErrorMessages(string fileErrorCodes)
        {
            // nothing to do
        }
        #endregion Fehlercode-Methoden

        /// <summary>
        /// Prueft, ob alle Einstellungen gueltig sind
        /// </summary>
        /// <returns>boolean</returns>
        public bool IsConfigurationComplete()
        {
            // The first failing group ends the check, so groups after it are neither validated nor
            // have their flags updated.
            foreach (SettingGroup group in this.mapper.GetSettingGroups(this.parameter))
            {
                ValidateSettings(group);
                // A group must pass both the general check and the fixed-settings check; either
                // one failing makes the whole configuration incomplete.
                if(!group.IsValid || !group.IsValidFixedSettings)
                    return false;
            }

            // With no groups at all, the configuration counts as complete.
            return true;
        }

        /// <summary>
        /// Validiert die übergebenen Einstellungen. Die Validierung erstreckt sich bis auf properties der SettingGroups
        /// </summary>
        /// <param name="settings">Einstellungen das zu prüfende Objekt</param>
        public void ValidateSettings(SettingGroup settings)
        {
            // Called with SettingGroup as the type argument, so the mapper sees the base type
            // here, not the concrete group type.
            mapper.Validate<SettingGroup>(settings);
        }

        #endregion public Methoden


        #region private Methoden

        /// <summary>
        /// Prueft, ob das HOME-Verzeichnis gesetzt ist.
        /// </summary>
        private static void AssertHomeVariableExists()
        {
            // Checks ob HOME-Variable in Umgebungsvariable existiert
            if (string.IsNullOrEmpty(Constant.PathHomeDir))
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.UmgebungsVariableNichtGefunden, Constant.PathHomeDir));
        }

        /// <summary>
        /// Prueft, ob alle Dateien vorhanden sind fuer den Programmstart
        /// </summary>
        public virtual void AssertFilesExist()
        {
            // Checks ob Konfigurationsdatei existiert
            if (!fileSystem.FileExists(Constant.ConfigFile))
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.CriticalFileNotFound, Constant.ConfigFile));
        }

        /// <summary>
        /// Folgende Aktionen werden ausgeführt:
        /// - Error Repository füllen
        /// - Datei und Verzeichnis Konstanten prüfen
        /// - Konfiguration laden
        /// - Umgebungsvariablen prüfen
        /// </summary>
        public void InitializeProgram()
        {
            // Die benoetigten Meldungstexte laden
            SetErrorMessages(Constant.FILE_ERROR_CODES);
            // The file check comes after the messages are loaded, so its error code can be turned
            // into text, and before loading, so no load is tried without the file.
            AssertFilesExist();

            // Parameter aus der Datei einlesen
            this.LoadConfiguration();
            // The home directory check comes last, after loading, so a missing config file is
            // reported before a missing home directory.
            AssertHomeVariableExists();
        }


        #endregion private Methoden

    }
}
