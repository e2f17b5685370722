using Solratia.Common.Enumeration;

namespace Solratia.Common
{
    /// <summary>
    /// Datenstruktur zur Abbildung der Proxy-Informationen.
    /// </summary>
    public class Proxy
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public Proxy()
        {
            // Nested objects are created up front so callers can fill login and server data
            // without a null check. UseProxy starts false and Port starts at 0.
            LogOnInformation = new LogOnData();
            Server = new StringEncoding();
            // No proxy type and automatic authentication apply until a caller chooses otherwise.
            ProxyTyp = eProxyTyp.None;
            ProxyAuthMethod = eProxyAuthMethod.Automatisch;
        }

        /// <summary>
        /// Information, ob mit einem Proxy gearbeitet werden soll.
        /// </summary>
        public bool UseProxy { get; set; }
        /// <summary>
        /// Bekommt und setzt die Anmeldeinformationen für den Proxy.
        /// </summary>
        public LogOnData LogOnInformation { get; set; }
        /// <summary>
        /// Bekommt und setzt den Proxy-Server.
        /// </summary>
        public StringEncoding Server { get; set; }
        /// <summary>
        /// Bekommt und setzt den Port-Parameter für die Verbindung.
        /// </summary>
        public int Port { get; set; }
        /// <summary>
        /// Proxyart
        /// </summary>
        public eProxyTyp ProxyTyp { get; set; }
        /// <summary>
        /// Proxy-Authentifizierungstyp
        /// </summary>
        public eProxyAuthMethod ProxyAuthMethod { get; set; }
    }
}
