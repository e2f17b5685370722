/*
 * Carries connection options as plain settable properties with no logic; unset numbers default to
 * zero, flags to false, and strings and objects to null.
 */
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;

namespace SOLRATIA.ExtraGenerator.Http
{
    public class HttpServerSettings
    {
        public string ClientCertFile { get; set; }
        public string ClientCertPassword { get; set; }
        public int ConnectionTimeOut { get; set; }
        public bool DeactivateDefaultProxy { get; set; }
        public string DebugLogFile { get; set; }
        public HttpAuthMethod HttpAuthMethod { get; set; }
        public LogOnData LogOnInformation { get; set; }
        /// <summary>
        /// Kept apart from Url, and nothing here keeps the two consistent.
        /// </summary>
        public int Port { get; set; }
        public Proxy Proxy { get; set; }
        public int ReadTimeOut { get; set; }
        public string Url { get; set; }
        public bool UseSsl { get; set; }
    }
}
