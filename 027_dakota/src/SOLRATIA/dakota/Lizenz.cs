/*
 * Reads the license free-text field from the LIZENZ section of a license configuration file in the
 * system directory, with the file resolved through SetConfigurationFile from the base class.
 */
using Solratia.dakota.Datentypen;
using System.IO;

namespace Solratia.dakota
{
    /// <summary>
    /// Lizenz
    /// </summary>
    public class Lizenz : KonfigurationBase
    {
        /// <summary>
        /// Provides the system directory and the read helpers.
        /// </summary>
        private readonly Konfiguration konfiguration;

        /// <summary>
        /// Das Lizenz-Freifeld
        /// </summary>
        public string FreiFeld { get; private set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Lizenz(Konfiguration konfiguration)
        {
            this.konfiguration = konfiguration;
        }

        /// <summary>
        /// Pfad zur Konfigurationsdatei
        /// </summary>
        private string Konfigurationsdatei
        {
            get { return Path.Combine(konfiguration.SystemVerzeichnis, "Lizenz.???"); }
        }

        /// <summary>
        /// An empty datei lets SetConfigurationFile fall back to the default license file path.
        /// </summary>
        public bool GetLizenz(out string err)
        {
            return this.GetLizenz(string.Empty, out err);
        }

        /// <summary>
        /// Erfragt die Lizenz
        /// </summary>
        /// <param name="err">Fehlermeldung</param>
        public bool GetLizenz(string datei, out string err)
        {
            // Cleared first, so any early exit leaves an empty field instead of the value from an
            // earlier call.
            FreiFeld = string.Empty;

            // Standard-Konfigurationsdatei setzen
            string configFile;
            if(!base.SetConfigurationFile(konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen, out configFile, out err))
            {
                return true;
            }

            // Reader errors are expanded with the file name through GetErr.
            this.FreiFeld = konfiguration.LeseWert(configFile, "LIZENZ", "FREIFELD", out err);
            if(!string.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(configFile, err);
                return (false);
            }

            return true;
        }
    }
}
