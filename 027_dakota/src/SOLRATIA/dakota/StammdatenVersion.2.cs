/*
 * Holds a minimum version, a current version and a URL as plain settable strings.
 */
namespace SOLRATIA.dakota
{
    /// <summary>
    /// Stammdatenupdate-Konfiguration.
    /// </summary>
    public class StammdatenVersion
    {
        public string MindestVersion { get; set; }

        public string Version { get; set; }

        public string Url { get; set; }
    }
}
