using SOLRATIA.dakota.Datentypen;
using System.Security.Cryptography.X509Certificates;

namespace SOLRATIA.dakota.Http
{
  /// <summary>
  /// Plain settings holder with no validation. Port and both timeouts stay 0 and the optional file,
  /// password and URL fields stay null until set, so callers must fill them before use. Timeouts
  /// are in seconds, per the property comments, not milliseconds.
  /// </summary>
  public class HttpSettings
  {
    /// <summary>
    /// Zertifikat-Datei (optional)
    /// </summary>
    public string ClientCertFile { get; set; }
    /// <summary>
    /// Passwort für Clientzertifikat (optional)
    /// </summary>
    public string ClientCertPassword { get; set; }
    /// <summary>
    /// Verbindungstimeout in Sekunden
    /// </summary>
    public int ConnectionTimeOut { get; set; }
    /// <summary>
    /// Datei der Logausgabe (optional)
    /// </summary>
    public string DebugLogFile { get; set; }
    /// <summary>
    /// Authentifizierungsmethode
    /// </summary>
    public HttpAuthMethod HttpAuthMethod { get; set; }
    /// <summary>
    /// Anmeldeinformationen
    /// </summary>
    public LogonData LogOnInformation { get; set; }
    /// <summary>
    /// Port des Servers
    /// </summary>
    public int Port { get; set; }
    /// <summary>
    /// Lesezeitüberschreitung in Sekunden
    /// </summary>
    public int ReadTimeOut { get; set; }
    /// <summary>
    /// URL des Servers
    /// </summary>
    public string Url { get; set; }
    /// <summary>
    /// SSL/TLS verwenden
    /// </summary>
    public bool UseSsl { get; set; }
  }
}
