namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Die möglichen Smtp-Verbindungsarten.
    /// </summary>
    public enum eSmtpConnectionType
    {
        /// <summary>
        /// Nicht gesetzt.
        /// </summary>
        None,
        /// <summary>
        /// Normale Smtp-Verbindung, die erst nach einem entsprechenden Smtp-Kommando auf Ssl verschlüsselt wird.
        /// </summary>
        Normal,
        /// <summary>
        /// Direkte Verbindung über Ssl (Transportverschlüsselung).
        /// </summary>
        DirectSsl,
        /// <summary>
        /// Normale Smtp-Verbindung, die sich mittels StartTls verschlüsseln kann.
        /// </summary>
        StartTls,
        /// <summary>
        /// Normale Smtp-Verbindung und Sicheres übertragen der Authentifizierung.
        /// </summary>
        SslAuto,
    }
}//-- Ns
