namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Die möglichen Proxy-Authentifizierungsmethoden.
    /// </summary>
    public enum eProxyAuthMethod
    {
        /// <summary>
        /// Nicht gesetzt.
        /// </summary>
        None,
        /// <summary>
        /// Automatische Authentifizierung
        /// </summary>
        Automatisch,
        /// <summary>
        /// NTLM-Authentifizierung
        /// </summary>
        Ntlm,
        /// <summary>
        /// Digestauthentifizierung
        /// </summary>
        Digest,
        /// <summary>
        /// Einfache Authentifizierung
        /// </summary>
        Basic,
    }
}//-- Ns
