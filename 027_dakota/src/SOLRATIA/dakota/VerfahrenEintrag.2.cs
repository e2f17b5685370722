using SOLRATIA.dakota;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Eintrag des Verfahrens
    /// </summary>
	public class VerfahrenEintrag
    {
        /// <summary>
        /// Eindeutiger Verfahrenskürzel
        /// </summary>
        public string Kuerzel { get; set; }	

        /// <summary>
        /// Verfahrensbeschreibung
        /// </summary>
        public string Beschreibung { get; set; }	
    }
}
