namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Der Signaturalgorithmus
    /// </summary>     
    public enum eSignatureAlgorithm
    {
        /// <summary>
        /// Nicht gesetzt.
        /// </summary>
        None = 0,
        /// <summary>
        /// Nur SHA-1
        /// </summary>
        Sha1,
        /// <summary>
        /// Nur SHA-256
        /// </summary>
        Sha256,
        /// <summary>
        /// Nur RSASSA-PSS
        /// </summary>
        RSASSA_PSS,
        /// <summary>
        /// zwei verschiedene, nämlich R = RSASSA-PSS oder S = SHA-1, oder andersrum S = SHA-256 oder R =RSASSA-PSS, 
        /// </summary>
        Mixed,
        /// <summary>
        /// kein bekannter Algorithmus. Nicht verwenden
        /// </summary>
        UnKnown
    }
}//-- Ns
