/*
 * Holds a minimum version, a version and a URL as strings that start empty rather than null.
 */
namespace SOLRATIA.dakota.Konfiguration
{
    public class VersionInformation
    {
        public string MindestVersion { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public string Url { get; set; } = string.Empty;
    }
}
