using Solratia.dakota.ZertifizierungsAntrag;

namespace Solratia.dakota
{
    /// <summary>
    /// Klasse enthält die Annahmestellennummer/das Annahmestellenkennzeichen
    /// </summary>
    public class Annahmestelle : ZertifikatsDaten
    {
        /// <summary>
        /// Kassenart
        /// </summary>
        public string KassenArt { get; set; }

        /// <summary>
        /// Physikaliaser Empfaenger der Annahmestelle
        /// </summary>
        public string IdPhysikalischerEmpfaenger { get; set; }

        /// <summary>
        /// Zusatzannahmestelle oder vom TC
        /// </summary>
        public bool IsAdditional { get; set; }
    }
}
