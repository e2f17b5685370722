namespace Solratia.dakota
{
    /// <summary>
    /// Aktuelle Applikationsdaten
    /// </summary>
    public class DakotaApplication
    {
        /// <summary>
        /// Produktname
        /// </summary>
        public string Product { get; set; }

        /// <summary>
        /// Hersteller
        /// </summary>
        public string Manufacturer { get; set; }

        /// <summary>
        /// Logofilename
        /// </summary>
        public string LogoBitmap { get; set; }

        /// <summary>
        /// Infotext in der Titelleiste
        /// </summary>
        public string InfoText { get; set; }
    }
}
