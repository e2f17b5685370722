namespace SOLRATIA.dakota.Http;

/// <summary>
/// Authentifizierungsmethode für eine HTTP-Verbindung
/// </summary>
public enum HttpAuthMethod
{
    /// <summary>
    /// Basic Authentifizierung (Username/Passwort im Base64-Format im Authorization Header)
    /// </summary>
    Basic,

    /// <summary>
    /// Digest Authentifizierung (Username/Passwort-Hash im Authorization Header bei jeder Anfrage)
    /// </summary>
    Digest,

    /// <summary>
    /// NTLM Authentifizierung (Windows-integriert, Username/Passwort-Hash bei jeder Anfrage)
    /// </summary>
    Ntlm,

    /// <summary>
    /// Negotiate/Kerberos Authentifizierung
    /// </summary>
    Negotiate,
}

/// <summary>
/// Enthält das Ergebnis nach einer Übertragung an einen Server
/// </summary>
public enum HttpPostResult
{
    /// <summary>
    /// Fehler bei der Übergabe von Parametern
    /// </summary>
    ParameterFehler = 0,

    /// <summary>
    /// Fehler bei der Übertragung
    /// </summary>
    UebertragungFehlgeschlagen,

    /// <summary>
    /// Übertragung erfolgreich
    /// </summary>
    UebertragungErfolgreich,

    /// <summary>
    /// im Wartungsmodus
    /// </summary>
    WartungsArbeiten
}

/// <summary>
/// Enthält das Ergebnis nach der Prüfung einer Verbindung zu einem Server
/// </summary>
public enum ConnectionResult
{
    /// <summary>
    /// Fehler bei der Übergabe der Parameter
    /// </summary>
    ParameterFehler = 0,
    /// <summary>
    /// Verbindung erfolgreich
    /// </summary>
    VerbindungErfolgreich,
    /// <summary>
    /// Verbindung nicht erfolgreich
    /// </summary>
    VerbindungFehlgeschlagen,
    /// <summary>
    /// im Wartungsmodus
    /// </summary>
    WartungsArbeiten
}

/// <summary>
/// Liste der möglichen Ergebnisse nach einem Download
/// </summary>
public enum SendFileResult
{
    /// <summary>
    /// Fehler bei der Übergabe von Parametern
    /// </summary>
    ParameterFehler = 0,

    /// <summary>
    /// Fehler bei der Übertragung
    /// </summary>
    UebertragungFehlgeschlagen,

    /// <summary>
    /// Übertragung erfolgreich
    /// </summary>
    UebertragungErfolgreich
}

/// <summary>
/// Contract for file transfer and reachability checks against a server; errors are reported through
/// an out string instead of exceptions.
/// </summary>
public interface IHttp
{
    /// <summary>
    /// Sends the file named by requestDatei and uses responseDatei for the answer; certificateFile
    /// and certificatePassword accompany ssl connections.
    /// </summary>
    SendFileResult SendBinaryRequest(string url, int port, bool ssl, int timeout, string user, string password, HttpAuthMethod authMethod, string requestDatei, string responseDatei, string certificateFile, string certificatePassword, out string err);

    /// <summary>
    /// Transfers requestFile and returns the resulting path in targetPath; WartungsArbeiten reports
    /// that the server is in maintenance mode.
    /// </summary>
    HttpPostResult SendRequestStammdatenServer(string url, int port, bool ssl, int timeout, string user, string password, HttpAuthMethod authMethod, string requestFile, out string targetPath, out string err);

    /// <summary>
    /// versucht eine Verbindung zum Server unter übergebener IP mit den ggf. vorhandenen Zugangsdaten herzustellen
    /// </summary>
    /// <param name="url">URL (IP-Adresse des Servers)</param>
    /// <param name="port">Port</param>
    /// <param name="timeout">Zeit in Sekunden bis zum Abbruch des Verbindungsversuchs</param>
    /// <param name="user">ggf. Benutzer</param>
    /// <param name="password">ggf. Passwort</param>
    /// <param name="authMethod">Authentifizierungsmethode</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>ConnectionResult.ParameterFehler: fehlerhafte Eingabe</returns>
    ConnectionResult IsServerReachable(string url, int port, int timeout, string user, string password, HttpAuthMethod authMethod, out string err);

    /// <summary>
    /// Byte counters for received and sent data, exposed alongside the transfer methods.
    /// </summary>
    long ReceivedBytes { get; }
    long SendBytes { get; }
}
