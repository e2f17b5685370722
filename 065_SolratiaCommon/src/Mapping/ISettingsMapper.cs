using Solratia.Common.Einstellungen;
using Solratia.Common.Einstellungen.Gruppen;

namespace Solratia.Common.Mapping
{
    /// <summary>
    /// Definiert die Methoden eines Settings-Mappers
    /// </summary>
    public interface ISettingsMapper
    {
        /// <summary>
        /// Läd eine bestimmte Settingsgruppe aus dem angegebenen Parameterobjekt.
        /// </summary>
        /// <typeparam name="T">Einstellungsgruppe</typeparam>
        /// <param name="parameter">Parameter</param>
        /// <returns>SettingGroup</returns>
        T Load<T>(Parameter parameter) where T : SettingGroup;
        /// <summary>
        /// Läd die Konfiguration über die Anwendung einer Einstellungsklasse.
        /// </summary>
        /// <typeparam name="T">Anwendungsdefinierte Einstellungsklasse</typeparam>
        /// <param name="p">Quelle</param>
        /// <returns>Einstellungsgruppen</returns>
        T Load<T>(object p) where T : SettingGroup;
        /// <summary>
        /// Speichert eine Konfiguration im flachen Konfigurationsformat (Konfigurationsdatei, ..)
        /// </summary>
        /// <typeparam name="T">Definiert die anwendungsklasse</typeparam>
        /// <param name="parameter">Quellobjekt</param>
        /// <param name="settings">Ergebnisobjekt</param>
        void Save<T>(Parameter parameter, T settings) where T : SettingGroup;

        /// <summary>
        /// Validiert eine selbst implementierte SettingGroup
        /// </summary>
        /// <typeparam name="T">Einstellungsklasse</typeparam>
        /// <param name="settings">Zu prüfende Einstellungsklasse</param>
        void Validate<T>(T settings) where T : SettingGroup;

        /// <summary>
        /// Läd alle Setting Gruppen aus einem Parameter Objekt.
        /// </summary>
        /// <param name="parameter">Parameterobjekt</param>
        /// <returns>Liste an Einstellungsgruppen</returns>
        SettingGroup[] GetSettingGroups(Parameter parameter);
    }
}
