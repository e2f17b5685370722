namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Die möglichen Authentifizierungsmethoden für HTTP.
    /// </summary>
    public enum eHttpAuthMethod
    {
        /// <summary>
        /// Ungültige Authentifizierung
        /// </summary>
        None,
        /// <summary>
        /// Einfache Authentifizierung
        /// </summary>
        Basic,
        /// <summary>
        /// Digestauthentifizierung
        /// </summary>
        Digest,
        /// <summary>
        /// NTLM-Authentifizierung
        /// </summary>
        Ntlm,
        /// <summary>
        /// Horizont-Authentifizierung (NTML+Kerberos)
        /// </summary>
        Negotiate

    }
}//--- Ns
