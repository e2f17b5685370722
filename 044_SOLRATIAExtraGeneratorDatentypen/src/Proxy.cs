/*
 * Holds proxy settings. The constructor creates empty logon data, an empty server name,
 * ProxyTyp.None and automatic authentication; Port stays 0 and UseProxy stays false until set.
 */
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;

namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public class Proxy
    {
        public LogOnData LogOnInformation { get; set; }

        public int Port { get; set; }

        public ProxyAuthMethod ProxyAuthMethod { get; set; }

        public ProxyTyp ProxyTyp { get; set; }

        public string Server { get; set; }

        public bool UseProxy { get; set; }

        public Proxy()
        {
            LogOnInformation = new LogOnData();
            Server = string.Empty;
            ProxyTyp = ProxyTyp.None;
            ProxyAuthMethod = ProxyAuthMethod.Automatisch;
        }
    }
}
