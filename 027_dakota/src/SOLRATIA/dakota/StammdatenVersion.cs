/*
 * Plain data holder for a minimum version, a version and a URL.
 */
namespace Solratia.dakota
{
    public class StammdatenVersion
    {
        public string MindestVersion { get; set; }
        public string Version { get; set; }
        public string Url { get; set; }
    }
}
