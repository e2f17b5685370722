/*
 * Holds the connection data for one provider entry: label, server, domain, port, an authentication
 * flag and login credentials.
 */
namespace SOLRATIA.dakota
{
    /// <summary>
    /// Providerdaten für die City-Net-Übertragung oder FTP.
    /// </summary>
    public class ProviderEintrag
    {
        public string Bezeichnung { get; set; }

        public string Server { get; set; }
        
        public string Domaene { get; set; }

        public bool Authentifizierung { get; set; }

        public UebertragungCore.Benutzer AnmeldeInformation { get; set; } 

        public int Port { get; set; }
    }
}
