/*
 * Holds version strings for Assistent, Dakota, Zertifikatsverwaltung and Build, each starting
 * empty rather than null.
 */
namespace SOLRATIA.dakota.Konfiguration
{
    public class VersionsInformation
    {
        public string Assistent { get; set; } = string.Empty;
        public string Dakota { get; set; } = string.Empty;
        public string Zertifikatsverwaltung { get; set; } = string.Empty;        
        public string Build { get; set; } = string.Empty;
    }
}
