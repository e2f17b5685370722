namespace SOLRATIA.dakota
{
    /// <summary>
    /// Simple class for reading from config xml.
    /// </summary>
    public class DakotaApplication
    {
        /// <summary>
        /// Plain data holder filled from the configuration XML.
        /// </summary>
        public string Product { get; set; }
        public string Manufacturer { get; set; }
        public string LogoBitmap { get; set; }
        public string InfoText { get; set; }
    }
}
