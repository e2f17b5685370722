/*
 * Holds four descriptive text values for the application, each starting as an empty string rather
 * than null.
 */
namespace SOLRATIA.dakota.Konfiguration
{
    public class DakotaApplication
    {
        public string Product { get; set; } = string.Empty;

        public string Manufacturer { get; set; } = string.Empty;

        public string LogoBitmap { get; set; } = string.Empty;

        public string InfoText { get; set; } = string.Empty;
    }
}
