using System;
using Solratia.Common.Fehlercodes;
namespace Solratia.Common
{
    using Gruppen = Solratia.Common.Einstellungen.Gruppen;
    /// <summary>
    /// Interface der ConfigurationCore Klasse.
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>
        /// Marks the configuration as valid for a QS system; it is a plain settable flag with no
        /// checks.
        /// </summary>
        bool IsQsSystem { get; set; }

        /// <summary>
        /// Turns post-processing on or off; it is only stored, and nothing here reacts to it.
        /// </summary>
        bool IsProcessingActive { get; set; }
        /// <summary>
        /// Prueft, ob alle Einstellungen gueltig sind
        /// </summary>
        /// <returns>boolean</returns>
        bool IsConfigurationComplete();

        #region Fehlercode-Methoden
        /// <summary>
        /// Gibt für den Fehlercode den Error (Error-Objekt) zurueck.
        /// </summary>
        /// <param name="code">Fehlercode</param>
        /// <returns>Error</returns>
        Error GetError(ErrorCode code);

        /// <summary>
        /// Gibt für den Fehlercode den Error (Error-Objekt) zurueck.
        /// </summary>
        /// <param name="code">Fehlercode</param>
        /// <param name="variables">Liste der Textvariablen</param>
        /// <returns>Error</returns>
        Error GetError(ErrorCode code, object[] variables);

        /// <summary>
        /// Lade die Meldungen
        /// </summary>
        /// <param name="fileErrorCodes">Textdatei mit den Fehlermeldungen</param>
        void SetErrorMessages(String fileErrorCodes);

        /// <summary>
        /// Gibt die Fehlermeldung für den Fehlercode zurueck.
        /// </summary>
        /// <param name="code">Fehlercode</param>
        /// <returns>Fehlermeldung</returns>
        string GetErrorMessage(ErrorCode code);

        /// <summary>
        /// Gibt die Fehlermeldung für den Fehlercode zurueck.
        /// </summary>
        /// <param name="code">Fehlercode</param>
        /// <param name="variables">Liste der Textvariablen</param>
        /// <returns>Fehlermeldung</returns>
        string GetErrorMessage(ErrorCode code, object[] variables);

        /// <summary>
        /// Gibt unter berücksichtigung der Message Variablen die Fehlermeldung zurück.
        /// </summary>
        /// <param name="msg">Message</param>
        /// <returns>Fehlermeldung</returns>
        string GetErrorMessage(Message msg);
        #endregion Fehlercode-Methoden

        #region Event-Methoden
        /// <summary>
        /// Validiert die übergebenen Einstellungen. Die Validierung erstreckt sich bis auf properties der SettingGroups
        /// </summary>
        /// <param name="settings">Einstellungen das zu prüfende Objekt</param>
        void ValidateSettings(Gruppen.SettingGroup settings);

        /// <summary>
        /// Lädt die Konfiguration.
        /// </summary>
        void LoadConfiguration();
        #endregion Event-Methoden

        /// <summary>
        /// Returns one settings group of type T, mapped from the loaded configuration.
        /// </summary>
        T GetSettings<T>() where T : Gruppen.SettingGroup;

        /// <summary>
        /// Validates the group, writes it into the configuration and saves the file; invalid
        /// settings make it throw InvalidSettingsException.
        /// </summary>
        void SetSettings<T>(T settings) where T : Gruppen.SettingGroup;

        /// <summary>
        /// Runs the start sequence: messages, file check, loading, home directory check. The first
        /// failing check throws and stops the rest.
        /// </summary>
        void InitializeProgram();
    }
}
