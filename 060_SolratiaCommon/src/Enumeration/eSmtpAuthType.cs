namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Die möglichen Smtp-Authentifizierungsmethoden.
    /// </summary>
    public enum eSmtpAuthType
    {
        /// <summary>
        /// Nicht gesetzt.
        /// </summary>
        None,
        /// <summary>
        /// Automatische Authentifizierung.
        /// </summary>
        AuthAuto,
        /// <summary>
        /// Einfache authentifizierung.
        /// </summary>
        AuthLogin,
        /// <summary>
        /// Plain-Authentifizierung.
        /// </summary>
        AuthPlain,
        /// <summary>
        /// CRAM/MD5 authentifizierung.
        /// </summary>
        AuthCram5,
        /// <summary>
        /// NTLM-Authentifizierung.
        /// </summary>
        AuthNTLM,
        /// <summary>
        /// WLM Authentifizierung.
        /// </summary>
        AuthMsn,
        /// <summary>
        /// No Description attributes exist in this enum, so member names and positions are the only
        /// mapping; appending keeps the earlier numeric values stable.
        /// </summary>
        Xoauth2,
    }
}//--- Ns
