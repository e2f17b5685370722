using Solratia.Common.Einstellungen;

namespace Solratia.Common
{
    /// <summary>
    /// Interface definiert einen Konfigurationsloader.
    /// </summary>
    public interface IConfigLoader
    {
        /// <summary>
        /// Lädt die Parameter aus der Datei
        /// </summary>
        /// <param name="configFile">Name der Konfigurationsdatei</param>
        /// <returns>Parameter-Objekt oder null</returns>
        Parameter Load(string configFile);
        ///<summary>
        ///Speichert die Parameter in die Datei
        ///</summary>
        ///<param name="parameter">Parameter Objekt</param>
        ///<param name="configFile">Uri der Konfigurationsdatei</param>
        void Save(Parameter parameter, string configFile);
    }

}
