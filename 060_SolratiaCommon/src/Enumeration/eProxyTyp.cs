namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Die möglichen Proxy-Typen.
    /// </summary>
    public enum eProxyTyp
    {
        /// <summary>
        /// Nicht gesetzt.
        /// </summary>
        None,
        /// <summary>
        /// Standallone Proxy für HTTP.
        /// </summary>
        SmtpHttp,
        /// <summary>
        /// Ein im Proxy integrierter SOCKS4-Proxy.
        /// </summary>
        SmtpSocks4,
        /// <summary>
        /// Ein im Proxy integrierter SOCKS5-Proxy.
        /// </summary>
        SmtpSocks5,
    }
}//-- Ns
