namespace SOLRATIA.dakota
{
    /// <summary>
    /// Klasse für die Daten einer Annahmestelle
    /// </summary>
    public class Annahmestelle : ZertifikatsDaten
    {
        /// <summary>
        /// Free-text type of health-insurance fund; it is stored as given and nothing in these
        /// files checks it against a list.
        /// </summary>
        public string KassenArt { get; set; }


        /// <summary>
        /// BIC/IK des erklärten physikalischen Empfängers
        /// </summary>
        public string IdPhysikalischerEmpfaenger { get; set; }
    }
}
