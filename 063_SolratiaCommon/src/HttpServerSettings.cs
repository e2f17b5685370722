namespace Solratia.Common
{
  /// <summary>
  /// Allgemeine Einstellungen für den HTTP-Client
  /// </summary>
  public class HttpServerSettings
  {
    /// <summary>
    /// Passed unchanged to Chilkat's SslProtocol on every new client, whether or not UseSsl is set.
    /// The request methods reject a Port, ConnectionTimeOut or ReadTimeOut below 1, so the 0 =
    /// unlimited timeouts described below are not accepted there. A null Proxy or a blank proxy
    /// server means the system Internet Explorer proxy is used.
    /// </summary>
    internal const string SSL_PROTOCOL = "TLS 1.0 or higher";

    /// <summary>
    /// Anmelde-Information Benutzer und Passwort
    /// </summary>
    public LogOnData LogOnInformation { get; set; }

    /// <summary>
    /// Die zu verwendende Methode für die Anmeldung am Webserver
    /// </summary>
    public Solratia.Common.Enumeration.eHttpAuthMethod HttpAuthMethod { get; set; }

    /// <summary>
    /// Die Zieladresse als absolute Uri
    /// </summary>
    public string Url { get; set; }

    /// <summary>
    /// Zeigt an, ob eine gesicherte https-Verbindung aufgebaut werden soll
    /// </summary>
    public bool UseSsl { get; set; }

    /// <summary>
    /// http-Zielport
    /// </summary>
    public int Port { get; set; }

    /// <summary>
    /// Timeout für die Verbindungsaufnahme in Millisekunden (0 = unendlich)
    /// </summary>
    public int ConnectionTimeOut { get; set; }

    /// <summary>
    /// Timeout für das Empfangen von Daten nach der Versendung in Millisekunden (0 = unendlich)
    /// </summary>
    public int ReadTimeOut { get; set; }

    /// <summary>
    /// Sind Proxy-Einstellungen notwendig, sind diese hier zu konfigurieren. Default IE Proxy wird genutzt.
    /// </summary>
    public Proxy Proxy { get; set; }

    /// <summary>
    /// Allgemeine Debug-Datei
    /// Wird wahrscheinlich nur für die Entwicklung verwendet
    /// </summary>
    public string DebugLogFile { get; set; }

    /// <summary>
    /// Speicherung des ETS-Logfiles für den Versand (Response-Datei wird noch nicht gefüllt)
    /// </summary>
    public string SessionLogFile { get; set; }

    /// <summary>
    /// Bei SSL-Verbindungen muss das Zertifikat des Datenempfangs-Servers dem Client
    /// bekannt sein, d. h. es muss mit der Zertifikatsdatei der entsprechende Global Root-CA übereinstimmen
    /// </summary>
    public string ClientCertFile { get; set; }

    /// <summary>
    /// Passwort für die p12-Zertifikatsdatei
    /// </summary>
    public StringEncoding ClientCertPassword { get; set; }
  }
}
