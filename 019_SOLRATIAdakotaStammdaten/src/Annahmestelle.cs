using SOLRATIA.dakota.Datentypen;


namespace SOLRATIA.dakota.Stammdaten
{
    /// <summary>
    /// Definition der zugelassenen Annahmestellen, welche mit PreDi beliefert werden
    /// Jedes Pr\u00FCfmittel (Kassenart/Verschl\u00FCsselungsverfahren) braucht eine eigene Datei dazu
    /// </summary>
    public class Annahmestelle : ZertifikatsDaten
    {
        /// <summary>
        /// Set when the entry was read from AnnahmestZusatz.ini, or when a base entry with the same
        /// Id also appears there during the merge.
        /// </summary>
        public bool IsAdditional { get; set; }
        // Kassenart in 3 stellen, z.B. 111
        public string KassenArt { get; set; } = string.Empty;
        // Physikalischer Empfaenger
        public string IdPhysikalischerEmpfaenger { get; set; } = string.Empty; // optional
        // Postfach
        public string Postfach { get; set; } = string.Empty;  // optional
    }
}
