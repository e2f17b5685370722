namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Der Status eines Zertifikats.
    /// </summary>     
    public enum eCertficateStatus
    {
        /// <summary>
        /// Unbestimmter Status.
        /// </summary>
        None = 0,
        /// <summary>
        /// Alles Ok und kein Zertifikat läuft in den nächsten 7 Tagen ab.
        /// </summary>
        ReadyConfigured = 1,
        /// <summary>
        /// Fehlender Private Key für eine Zertifikatsanfrage.
        /// </summary>
        NoPrivateKey = 2,
        /// <summary>
        /// Nicht abgesendete Zertifikatsanfrage.
        /// </summary>
        RequestNotPosed = 3,
        /// <summary>
        /// Nicht eingelesene Zertifikatsantwort.
        /// </summary>
        ResponseNotPosed = 4,
        /// <summary>
        /// In der Konfiguration befinden sich weniger als 2 Zertifikate.
        /// </summary>
        LowCertficates = 5,
        /// <summary>
        /// Ablaufendes Zertifikat innerhalb von 7 Tagen. Damit muss schnell gehandelt werden!
        /// </summary>
        Expired = 6
    }
}//-- Ns
