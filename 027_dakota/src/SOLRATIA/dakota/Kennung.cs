namespace Solratia.dakota
{
    /// <summary>
    /// Klasse für die Kennung
    /// </summary>
    public class Kennung
    {
        /// <summary>
        /// Die VerfahrensKennung
        /// </summary>
        public string VerfahrensKennung { get; set; }
        /// <summary>
        /// DateiMuster aus der Kommunikationdatei
        /// </summary>
        public string DateiMuster { get; set; }
        /// <summary>
        /// Die DakotaVariante der VerfahrensKennung
        /// </summary>
        public Variante.DakotaVariante DakotaVariante { get; set; }
    }
}
