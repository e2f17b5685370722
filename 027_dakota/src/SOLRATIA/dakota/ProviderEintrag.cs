using Solratia.dakota.UebertragungCore;

namespace Solratia.dakota
{
    /// <summary>
    /// Connection data for one provider. AnmeldeInformation holds the login used when
    /// Authentifizierung is true.
    /// </summary>
    public class ProviderEintrag
    {
        /// <summary>
        /// Bezeichnung des Providers
        /// </summary>
        public string Bezeichnung { get; set; }

        /// <summary>
        /// Server des Providers
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// Domaene des Providers
        /// </summary>
        public string Domaene { get; set; }

        /// <summary>
        /// Authentifizierungsmethode
        /// </summary>
        public bool Authentifizierung { get; set; }

        /// <summary>
        /// Benutzer
        /// </summary>
        public Benutzer AnmeldeInformation { get; set; }

        /// <summary>
        /// Port
        /// </summary>
        public int Port { get; set; }
    }
}
