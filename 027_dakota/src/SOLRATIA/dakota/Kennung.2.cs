namespace SOLRATIA.dakota
{
    /// <summary>
    /// Klasse der Daten einer einzelnen Dateikennung.
    /// </summary>
    public class Kennung
    {
        /// <summary>
        /// Compared with a file name only up to the position of the first 'N' in DateiMuster, so it
        /// has to be at least that long.
        /// </summary>
        public string VerfahrensKennung { get; set; }

        /// <summary>
        /// 'A' stands for a letter, 'N' for a digit, and any other character is matched literally
        /// against the upper-cased file name.
        /// </summary>
        public string DateiMuster { get; set; }

        public Variante.DakotaVarianteEnum DakotaVariante { get; set; }
    }
}
