using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using ErrorCodesSolratiaCommon = Solratia.Common.Fehlercodes.ErrorCodesSolratiaCommon;

namespace Solratia.Common
{
  /// <summary>
  /// Implementierung des HTTP-Clients auf der Basis von CHILKAT
  /// </summary>
  /// <remarks>
  /// CHILKAT Eingenschaften
  /// </remarks>
  public class Http : IHttp, IDisposable
  {
    /// <summary>
    /// Used for the file checks and the cleanup of attachments. The multipart path reads the
    /// request file directly with File.ReadAllText.
    /// </summary>
    private readonly IFileSystem fileSystem; 

    // ReSharper disable once InconsistentNaming
    private const string CHILKAT_UNLOCK_CODE = "CHILKAT_UNLOCK_CODE_PLACEHOLDER";

    private Chilkat.Http httpClient;
    private Chilkat.HttpRequest httpRequest;
    private Chilkat.HttpResponse httpResponse;
    private long postedBytes;
    private long receivedBytes;
    /// <summary>
    /// All three request methods treat only this status as success.
    /// </summary>
    private int HTTP_STATUS_OK = 200;
    private string httpStatusCodeStr;
    private HttpStatusCode httpStatusCode;
    private string httpVersion;
    private string domain;
    private string headerEncoding;

    /// <summary>
    /// Settings der HTTP Serververbindung 
    /// </summary>
    public HttpServerSettings ServerSettings { get; set; }

    /// <summary>
    ///Enthält die Antwort auf die Parameter Abfrage
    /// </summary>
    public string ResponseText { get; private set; }

    #region Constructor/Destructor

    /// <summary>
    /// Konstruktor der Klasse Http.
    /// </summary>
    /// <param name="fileSystem">Eine referenz auf das Interface IFileSystem</param> 
    public Http(IFileSystem fileSystem)
    {
      this.fileSystem = fileSystem;
      InitProperties();
    }

    /// <summary>
    /// Destructor der Klasse
    /// </summary>
    ~Http()
    {
      Dispose(false);
    }
    #endregion Constructor/Destructor


    #region Öffentliche Methoden

    /// <summary>
    /// Sendet eine normale Binärdatei (als POST) an einen HTTP-Server 
    /// und speichert die Antwort in der angegeben Datei
    /// </summary>
    /// <param name="requestFile">Datei, die an den Server gesendet werden soll</param>
    /// <param name="responseFile">Datei, in die das Ergebnis gespeichert werden soll</param>
    public void SendBinaryRequest(string requestFile, string responseFile)
    {
      SendBinaryRequest(requestFile, responseFile, null);
    }

    /// <summary>
    /// Sendet eine normale Binärdatei (als POST) an einen HTTP-Server 
    /// und speichert die Antwort in der angegeben Datei
    /// </summary>
    /// <param name="requestFile">Datei, die an den Server gesendet werden soll</param>
    /// <param name="responseFile">Datei, in die das Ergebnis gespeichert werden soll</param>
    /// <param name="includes">MulipartInformation eines Dokumentes, was in der Response bereits in einem Tag enthalten ist.</param>
    public void SendBinaryRequest(string requestFile, string responseFile, System.Collections.Generic.List<MulipartInformation> includes)
    {
      InitProperties();

      // ------------------------------------------------------ VALIDIERUNG DER EINSTELLUNGEN
      ValidateSettings(requestFile, responseFile);

      // ------------------------------------------------------ 1. SCHRITT - INITIALISIERUNG 
      InitializeHttpClient();

      // ------------------------------------------------------ 2. SCHRITT - DEN REQUEST EINSTELLEN (u. U. ist jeder Webservice anders)
      if (includes != null)
      {
        SetMultipartRequest(requestFile, includes);
      }
      else
      {
        SetBinaryRequest(requestFile);
      }

      // ------------------------------------------------------ 3. SCHRITT - PROZESSIERUNG DER RESPONSE
      ProcessReponse(httpResponse, responseFile);

      httpResponse?.Dispose();
    }

    /// <summary>
    /// Durchsucht das HttpResponse Objekt nach der Anlage im MIME-Dokument
    /// und schreibt diese in das auszuliefernde Objekt (Pfad von esapi wird verwendet)
    /// </summary>
    /// <param name="httpResponse">Rückgabe-Element von Chilkat Obkjekt</param>
    /// <param name="responseFile">Dateiname und Pfad relativ zum Nutzdaten Verzeichnis der Nachricht ($NP_FILE)</param>
    private void ProcessReponse(Chilkat.HttpResponse httpResponse, string responseFile)
    {
      // ------------------------------------------------------ SENDEN
      httpResponse = httpClient.SynchronousRequest(domain, ServerSettings.Port, ServerSettings.UseSsl, httpRequest);

      // ------------------------------------------------------ CHECK SERVERERREICHBARKEIT
      if (httpResponse == null)
      {
        // A null response means the request failed without any reply. The client's last error text
        // goes into the message.
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpNoServerResponse, domain, GetLastErrorText(httpClient.LastErrorText)));
      }

      // ------------------------------------------------------ CHECK HTTPSTATUSCODE
      httpStatusCodeStr = httpResponse.StatusCode.ToString(ConstantSolratiaCommon.FormatProvider);
      httpStatusCode = (HttpStatusCode)httpResponse.StatusCode;

      // Only 200 counts as success. Any other status, other 2xx codes included, returns without an
      // exception and without writing responseFile, so callers must check GetHttpStatusCode.
      if (httpResponse.StatusCode != HTTP_STATUS_OK)
      {
        httpResponse?.Dispose();
        return;
      }

      // ------------------------------------------------------ RÜCKGABE SICHERN
      if (!httpResponse.SaveBodyBinary(responseFile + ".org"))
      {
        httpResponse?.Dispose();
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpCantSaveBinary, responseFile + ".org", GetLastErrorText(httpClient.LastErrorText)));
      }

      // ------------------------------------------------------ MIME LADEN
      var isMimeResponse = false;
      var responseMime = new Chilkat.Mime();

      // The raw body is treated as MIME only when it yields at least one part. A plain body with
      // no parts falls through to the XML branch below, so a reply that is neither MIME nor
      // well-formed XML ends in HttpCantLoadXml.
      if (responseMime.LoadMimeFile(responseFile + ".org") && responseMime.NumParts > 0)
      {
        //------------------- XML-Dokument (als Base64) aus dem HTTP-Response extrahieren
        if (responseMime.NumParts > 0)
        {
          isMimeResponse = true;

          // Primärdokument   
          var xmlPart = responseMime.GetPart(0);

          // Part 0 is taken as the primary SOAP document and written to responseFile itself. Every
          // later part becomes a separate file next to it.
          if (!xmlPart.SaveBody(responseFile))
          {
            httpResponse?.Dispose();
            responseMime?.Dispose();
            throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpCantSaveMimeXml, responseFile, GetLastErrorText(xmlPart.LastErrorText)));
          }

          xmlPart?.Dispose();

          // alle zusätzlichen Dokumente   
          for (var i = 1; i < responseMime.NumParts; i++)
          {
            var part = responseMime.GetPart(i);

            var mimeName = part.GetHeaderField("Content-ID");

            // Fallback for when the direct lookup gave nothing: the headers are scanned
            // case-insensitively, and the scan stops at the first non-blank Content-ID value.
            for (var c = 0; (c < part.NumHeaderFields && string.IsNullOrWhiteSpace(mimeName)); c++)
            {
              if (string.Compare(part.GetHeaderFieldName(c), "Content-ID", StringComparison.OrdinalIgnoreCase) == 0 && !string.IsNullOrWhiteSpace(part.GetHeaderFieldValue(c)))
              {
                mimeName = part.GetHeaderFieldValue(c);
              }
            }

            // Characters invalid in file names become underscores. For example, Content-ID "<a1>"
            // gives "_a1_", and with responseFile "reply.xml" the part is saved as
            // "reply.xml__a1_.bin".
            mimeName = GetMimeName(mimeName);
            // wenn nach den obigen Schritten keine Bezeichnung gefunden wurde, dann
            // den Zähler als Dateinamenerweiterung verwenden
            if (string.IsNullOrWhiteSpace(mimeName))
            {
              // Index fallback: a third part (i = 2) without a usable Content-ID is saved as
              // responseFile + "_2.bin".
              mimeName = i.ToString();
            }

            if (!part.SaveBody(responseFile + "_" + mimeName + ".bin"))
            {
              // When saving a part fails, every .bin file in the target directory whose path
              // starts with responseFile is deleted. That covers the parts of this reply and any
              // left there by earlier replies with the same name.
              var directory = Path.GetDirectoryName(responseFile);
              var files = fileSystem.GetAllFilesFromDirectory(directory);

              // alle erzeugten Dateien löschen
              foreach (var file in files)
              {
                if (file.StartsWith(responseFile, StringComparison.OrdinalIgnoreCase) && file.EndsWith(".bin", StringComparison.OrdinalIgnoreCase))
                {
                  fileSystem.FileDelete(file);
                }
              }

              httpResponse?.Dispose();
              responseMime?.Dispose();

              throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpCantSaveMimeFile, responseFile + "_" + mimeName + ".bin", GetLastErrorText(part.LastErrorText)));
            }

            part?.Dispose();
          }
        }
      }

      if (!isMimeResponse)
      {
        var xml = new Chilkat.Xml();

        // A non-MIME reply must be well-formed XML. It is loaded and re-serialized into
        // responseFile, so its bytes can differ from the .org copy.
        if (!xml.LoadXmlFile(responseFile + ".org"))
        {
          xml.Dispose();
          httpResponse?.Dispose();
          responseMime?.Dispose();

          throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpCantLoadXml, responseFile + ".org", GetLastErrorText(xml.LastErrorText)));
        }
          

        if (!xml.SaveXml(responseFile))
        {
          xml.Dispose();
          httpResponse?.Dispose();
          responseMime?.Dispose();
          throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpCantSaveXml, responseFile, GetLastErrorText(xml.LastErrorText)));
        }
          
        xml.Dispose();
      }

      httpResponse?.Dispose();
      responseMime?.Dispose();
    }

    /// <summary>
    /// Ersetzt alle ungültigen Zeichen im übergebenen Dateinamen mit Unterstrich (_),
    /// da in einem Dateinamen folgende Sonderzeichen (\ / : * ? " { } | < >) nicht vorkommen dürfen 
    /// </summary>
    /// <param name="value">Dateinamen, der bereinigt werden soll</param>
    /// <returns>Saubere Version des Dateinamens</returns>
    public string GetMimeName(string value)
    {
      // Each invalid character is replaced in turn. value must not be null, since Replace is
      // called on it.
      var invalid = Path.GetInvalidFileNameChars();

      return invalid.Aggregate(value, (current, c) => current.Replace(c, '_'));
    }

    /// <summary>
    /// Sendet eine einfache Anfrage (als GET - Parameter) an einen HTTP-Server 
    /// und speichert die Antwort als string in der Eigenschaft ResponseText.
    /// </summary>
    /// <param name="parameterCollection">Auflistung der Parameter, die abgefragt werden</param>
    public void SendRequest(System.Collections.Generic.IReadOnlyCollection<HttpRequestParameter> parameterCollection)
    {
      InitProperties();

      // ------------------------------------------------------ VALIDIERUNG DER EINSTELLUNGEN
      ValidateRequestParamtersSettings(parameterCollection);

      // ------------------------------------------------------ 1. SCHRITT - INITIALISIERUNG 
      InitializeHttpClient();

      // ------------------------------------------------------ 2. SCHRITT - DEN REQUEST EINSTELLEN (u. U. ist jeder Webservice anders)
      var requestParameter = SetParameterRequest(parameterCollection);

      // ------------------------------------------------------ 3. SCHRITT - SENDEN
      httpResponse = httpClient.SynchronousRequest(domain, ServerSettings.Port, ServerSettings.UseSsl, requestParameter);
      requestParameter.Dispose();

      // ------------------------------------------------------ 4. SCHRITT - PROZESSIERUNG DER RESPONSE
      if (httpResponse == null)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpNoServerResponse, domain, GetLastErrorText(httpClient.LastErrorText)));
      }

      // ------------------------------------------------------ CHECK HTTPSTATUSCODE
      httpStatusCodeStr = httpResponse.StatusCode.ToString(ConstantSolratiaCommon.FormatProvider);
      httpStatusCode = (HttpStatusCode)httpResponse.StatusCode;

      if (httpResponse.StatusCode != HTTP_STATUS_OK)
      {
        httpResponse?.Dispose();
        httpResponse = null;
        return;
      }

      string[] responseParts;
      // A failure in BodyStr or Split becomes HttpSendRequestCantGetResult. The finally block
      // releases the response on both paths.
      try
      {
        // Splitting on CR and LF with empty entries removed drops blank lines, so "a\r\n\r\nb"
        // gives two entries.
        responseParts = httpResponse.BodyStr.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
      }
      catch (Exception ex)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpSendRequestCantGetResult, ex.Message));
      }
      finally
      {
        httpResponse?.Dispose();
        httpResponse = null;
      }


      // An empty or all-blank body leaves ResponseText untouched.
      if (responseParts.Length != 0)
      {
        // Lines are used only up to the first one starting with "!Ende" or "<!DOCTYPE",
        // case-insensitive. That line and everything after it are ignored.
        ResponseText = string.Join(";", responseParts
          .TakeWhile(s => !s.StartsWith("!Ende", StringComparison.InvariantCultureIgnoreCase))
          .TakeWhile(s => !s.StartsWith("<!DOCTYPE", StringComparison.InvariantCultureIgnoreCase)));
      }
    }

    /// <summary>
    /// Liefert ein String-Objekt zurück, dass mit den letzten Fehler aus dem Response Body befüllt wird
    /// </summary>
    /// <returns>Letzter Fehler in ein string-Objekt </returns>
    public string GetHttpResponseError()
    {
      // With no response held, null <= 0 is false, so a null BodyStr is returned. Only an empty
      // body falls back to the client's last error text, which is null once the client is gone.
      return httpResponse?.BodyStr?.Length <= 0 ? GetLastErrorText(httpClient?.LastErrorText) : httpResponse?.BodyStr;
    }

    /// <summary>
    /// Lädt eine Datei von einer angegeben Url herunter und speichert diese in dem Ordner, der in path angegeben wurde.
    /// </summary>
    /// <param name="path">Der Dateiname wird aus dem ContentDisposition-Header der HTTP Response ermittelt</param>
    public string DownloadFileFromUrl(string path)
    {
      InitProperties();

      // ------------------------------------------------------ VALIDIERUNG DER EINSTELLUNGEN
      ValidateDownloadSettings(path);

      // ------------------------------------------------------ 1. SCHRITT - INITIALISIERUNG 
      InitializeHttpClient();

      // ------------------------------------------------------ 2. SCHRITT - DEN REQUEST EINSTELLEN (u. U. ist jeder Webservice anders)
      SetRequestDownload();

      // ------------------------------------------------------ 3. SCHRITT - SENDEN
      httpResponse = httpClient.SynchronousRequest(domain, ServerSettings.Port, ServerSettings.UseSsl, httpRequest);

      // ------------------------------------------------------ CHECK SERVERERREICHBARKEIT
      if (httpResponse == null)
      {
        httpResponse?.Dispose();
        httpResponse = null;
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpNoServerResponse, domain, GetLastErrorText(httpClient.LastErrorText)));
      }

      // ------------------------------------------------------ CHECK HTTPSTATUSCODE
      httpStatusCodeStr = httpResponse.StatusCode.ToString(ConstantSolratiaCommon.FormatProvider);
      httpStatusCode = (HttpStatusCode)httpResponse.StatusCode;

      // A non-200 reply returns an empty string rather than throwing.
      if (httpResponse.StatusCode != HTTP_STATUS_OK)
      {
        httpResponse?.Dispose();
        httpResponse = null;
        return string.Empty;
      }

      // ------------------------------------------------------ RÜCKGABE SICHERN      
      string filename = httpResponse.GetHeaderFieldAttr("content-type", "filename");

      if (string.IsNullOrEmpty(filename))
      {
        filename = httpResponse.GetHeaderFieldAttr("content-disposition", "filename");
      }

      // nur den reinen Dateinamen verwenden, damit im Zielordner gespeichert wird
      filename = Path.GetFileName(filename);

      // Directory parts were stripped above, so "../x.bin" became "x.bin". A name that is empty
      // after that, or is "." or "..", cannot serve as a file inside path.
      if (string.IsNullOrEmpty(filename) || filename == "." || filename == "..")
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpDownloadCantGetFileName, ServerSettings.Url, path));
      }

      filename = Path.Combine(path, filename);

      if (!httpResponse.SaveBodyBinary(filename))
      {
        httpResponse?.Dispose();
        httpResponse = null;
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpDownloadError, ServerSettings.Url, filename, GetLastErrorText(httpClient.LastErrorText)));
      }

      httpResponse?.Dispose();
      httpResponse = null;
      return filename;
    }
    #endregion Öffentliche Methoden


    #region Private Methoden

    #region Init's & checker
    
    /// <summary>
    /// alle Früher verwendeten StaticClassVar&uuml;bergabe in diese Funktion verschoben
    /// </summary>
    private void InitProperties()
    {
      // Runs at the start of every public operation, so status, byte counters and domain never
      // carry over from a previous call. GetHttpStatusCodeStr returns "none" until a reply with a
      // status arrives.
      httpStatusCodeStr = "none";
      httpStatusCode = default(HttpStatusCode);
      postedBytes = 0;
      receivedBytes = 0;
      domain = string.Empty;

      // The request and response objects of the previous call are released here.
      httpRequest?.Dispose();
      httpRequest = null;
      httpResponse?.Dispose();
      httpResponse = null;
    }

    /// <summary>
    /// Liefert die letzte Fehlermeldung von Chilkat
    /// </summary>
    /// <remarks>
    /// bislang wird 1 zu 1 nur ChilkatLog zu Log konvertiert
    /// </remarks>
    private static string GetLastErrorText(string value)
    {
      return value?.Replace("ChilkatLog", "Log");
    }


    /// <summary>
    /// Liefert den Status der HTTP Verbindung
    /// </summary>
    public string GetHttpStatusCodeStr()
    {
      return httpStatusCodeStr;
    }

    /// <summary>
    /// Liefert den Status der HTTP Verbindung als Enum-Klasse
    /// </summary>
    public HttpStatusCode GetHttpStatusCode()
    {
      return httpStatusCode;
    }

    /// <summary>
    /// Liefert den HTTP Version zurück. Bei esapi reichen bislang 1.0, also HTTP_VERSION_1_0.
    /// </summary>
    public string GetHttpVersion()
    {
      return httpVersion;
    }

    /// <summary>
    /// Anzahl bereits versendeter Bytes
    /// </summary>
    public long GetPostedBytes()
    {
      return postedBytes;
    }


    /// <summary>
    /// Anzahl der empfangenen Bytes
    /// </summary>
    public long GetReceivedBytes()
    {
      return receivedBytes;
    }


    /// <summary>
    /// Prüft, ob die Verbindung zum Zielserver möglich ist
    /// </summary>
    /// <returns>True -> Verbindung möglich</returns>
    /// <remarks>
    /// Es wird auch eine Exception geworfen, wenn die Stettings nicht besetzt sind
    /// </remarks>
    public bool IsConnectionPossible(out string errMsg)
    {
      try
      {
        errMsg = "Es ist ein unbekannter Fehler aufgetreten!";

        // ------------------------------------------------------ VERBINDUNG PRÜFEN
        ValidateBaseSettings();

        Uri uri = new Uri(ServerSettings.Url, UriKind.Absolute);
        // Only checks that the host name resolves through DNS; no connection to the port is
        // opened.
        return Dns.GetHostAddresses(uri.Host).Any();
      }
      catch (Exception e)
      {
        // ------------------------------------------------------ FEHLERBEHANDLUNG
        if (e is SolratiaException)
        {
          // Settings errors propagate as SolratiaException. A malformed Url or a DNS failure
          // returns false instead, with the exception message in errMsg.
          throw;
        }

        errMsg = e.Message;
        return false;
      }
    }


    /// <summary>
    /// Überprüft, ob die allgemeinen Eigenschaften gefüllt sind 
    /// (Unterscheidung, welche weiteren Parameter abgefragt werden müssen)
    /// </summary>
    private void ValidateBaseSettings()
    {
      if (ServerSettings == null)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpSettingsNull));
      }

      if (string.IsNullOrWhiteSpace(ServerSettings.Url))
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpSettingsUrlEmpty));
      }
    }


    /// <summary>
    /// Überprüft, ob die Datei internen Eigenschaften gefüllt sind 
    /// (Unterscheidung, welche weiteren Parameter abgefragt werden müssen)
    /// </summary>
    private void ValidateSettings(string requestFile, string responseFile)
    {
      // ------------------------------------------------------ ALLGEMEINE EINSTELLUNGEN PRÜFEN
      ValidateBaseSettings();

      ValidateServerSettings();

      if (string.IsNullOrWhiteSpace(requestFile))
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpRequestFileNull));
      }

      if (!fileSystem.FileExists(requestFile))
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpRequestFileNotExist, requestFile));
      }

      // An empty request file is rejected. Its length is later also sent as Content-Length.
      if (fileSystem.FileLength(requestFile) < 1)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpRequestFileEmpty, requestFile));
      }

      if (string.IsNullOrWhiteSpace(responseFile))
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpResponseFileNull));
      }

      string directory;
      try
      {
        // GetDirectoryName throws on invalid path characters, and that becomes
        // HttpResponseFileGetDirectoryNameError.
        directory = Path.GetDirectoryName(responseFile);
      }
      catch (Exception e)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpResponseFileGetDirectoryNameError, e.Message));
      }

      if (!fileSystem.DirectoryExists(directory))
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpResponseDirectoryNotExist, directory));
      }

      // ssl client cert
      if (!string.IsNullOrWhiteSpace(ServerSettings.ClientCertFile) &&
          !fileSystem.FileExists(ServerSettings.ClientCertFile))
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpSslClientCertNotExist, ServerSettings.ClientCertFile));
      }

      // encoding
      var xml = new Solratia.Common.Xml(fileSystem);
      // This is the encoding named in the request file's XML declaration. SetMultipartRequest uses
      // it as the charset of the SOAP part, so validation must run before the request is built.
      headerEncoding = xml.GetXmlEncoding(requestFile).HeaderName;
    }

    /// <summary>
    /// Überprüft, ob die Eigenschaften des Downloads gefüllt sind 
    /// </summary>
    private void ValidateDownloadSettings(string path)
    {
      // ------------------------------------------------------ ALLGEMEINE EINSTELLUNGEN PRÜFEN
      ValidateBaseSettings();

      ValidateServerSettings();

      if (string.IsNullOrWhiteSpace(path))
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpSettingsDirectoryNull));
      }

      if (!fileSystem.DirectoryExists(path))
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpSettingsDirectoryNotExist, path));
      }
    }



    /// <summary>
    /// Überprüft, ob die Eigenschaften für das GET - Request gefüllt sind 
    /// </summary>
    private void ValidateRequestParamtersSettings(System.Collections.Generic.IReadOnlyCollection<HttpRequestParameter> parameterCollection)
    {
      // ------------------------------------------------------ ALLGEMEINE EINSTELLUNGEN PRÜFEN
      ValidateBaseSettings();

      ValidateServerSettings();

      if (parameterCollection == null || parameterCollection.Count < 1)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpSettingsParameterNull));
      }

      var index = 1;
      foreach (HttpRequestParameter item in parameterCollection)
      {
        if (string.IsNullOrEmpty(item.Name))
        {
          throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpSettingsParameterNameEmpty, index));
        }

        if (string.IsNullOrEmpty(item.Value))
        {
          throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpSettingsParameterValueEmpty, index));
        }

        index++;
      }
    }

    /// <summary>
    /// Prüft die Web-Serververbindung
    /// </summary>
    private void ValidateServerSettings()
    {
      // ServerSettings must not be null here, and every caller runs ValidateBaseSettings first.
      // Timeouts below 1 are rejected, so 0 never reaches the client through these paths.
      if (ServerSettings.Port < 1)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpSettingsPortInvalid));
      }

      if (ServerSettings.ConnectionTimeOut < 1)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpSettingsConnectionTimeOutInvalid));
      }

      if (ServerSettings.ReadTimeOut < 1)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpSettingsReadTimeOutInvalid));
      }
    }
    #endregion Init's & checker


    #region Client Einstellungen
    /// <summary>
    /// Initialisierung des CHILKAT Http - Clients
    /// </summary>
    private void InitializeHttpClient()
    {
      // ------------------------------------------------------ LIZENZ
      httpClient = new Chilkat.Http();

      // The unlock comes first; if it fails, the call stops before any setting is applied.
      var unlockResult = httpClient.UnlockComponent(CHILKAT_UNLOCK_CODE);
      if (!unlockResult)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpUnlockError, GetLastErrorText(httpClient.LastErrorText)));
      }

      // ------------------------------------------------------ ALLGEMEINE EINSTELLUNGEN
      try
      {
        // If reading the assembly description or version throws, the fixed fallback agent is used
        // instead.
        httpClient.UserAgent = SolratiaFunctions.GetAssemblyDescription(Assembly.GetExecutingAssembly()) + " " + SolratiaFunctions.GetAssemblyVersion(Assembly.GetExecutingAssembly());
      }
      catch
      {
        httpClient.UserAgent = "SOLRATIA http-Client";
      }

      SetProxySettings();

      // Both values are in milliseconds and have already been checked to be at least 1.
      httpClient.ConnectTimeout = ServerSettings.ConnectionTimeOut;
      httpClient.ReadTimeout = ServerSettings.ReadTimeOut;
      // Interval in milliseconds between Chilkat's periodic callbacks while a request runs.
      httpClient.HeartbeatMs = 100;

      // ------------------------------------------------------ SSL4
      httpClient.SslProtocol = HttpServerSettings.SSL_PROTOCOL;

      SetUserData();

      // Logging is configured here, before any request object is built, because the Set*Request
      // methods copy VerboseLogging from the client.
      SetLogging();

      SetSslClientCert();
    }

    #region Private Helper methods
    /// <summary>
    /// Setzt die Proxy Einstellungen
    /// </summary>
    private void SetProxySettings()
    {
      // When no proxy server is configured (Proxy null or its server blank), the system Internet
      // Explorer proxy settings are used.
      if (string.IsNullOrWhiteSpace(ServerSettings.Proxy?.Server.DecryptedString))
      {
        httpClient.UseIEProxy = true;
        return;
      }

      httpClient.ProxyDomain = ServerSettings.Proxy.Server.DecryptedString;
      httpClient.ProxyPort = ServerSettings.Proxy.Port;

      // Once a proxy server is set, Proxy.LogOnInformation must not be null. Login and password
      // are applied only when non-empty; otherwise Chilkat's defaults stay.
      if (!string.IsNullOrEmpty(ServerSettings.Proxy.LogOnInformation.User))
      {
        httpClient.ProxyLogin = ServerSettings.Proxy.LogOnInformation.User;
      }

      if (!string.IsNullOrEmpty(ServerSettings.Proxy.LogOnInformation.Password?.DecryptedString))
      {
        httpClient.ProxyPassword = ServerSettings.Proxy.LogOnInformation.Password.DecryptedString;
      }

      switch (ServerSettings.Proxy.ProxyAuthMethod)
      {
        case Solratia.Common.Enumeration.eProxyAuthMethod.NoAuthentification:
          httpClient.ProxyAuthMethod = string.Empty;
          break;

        case Solratia.Common.Enumeration.eProxyAuthMethod.Ntlm:
          httpClient.ProxyAuthMethod = "ntlm";
          break;

        case Solratia.Common.Enumeration.eProxyAuthMethod.Digest:
          httpClient.ProxyAuthMethod = "digest";
          break;

        case Solratia.Common.Enumeration.eProxyAuthMethod.Basic:
          httpClient.ProxyAuthMethod = "basic";
          break;

        // Unknown values behave like NoAuthentification.
        default:
          httpClient.ProxyAuthMethod = string.Empty;
          break;
      }
    }

    /// <summary>
    /// Setzt die ggf. angegebenen Authentifizierungsdaten user auf NTLM oder Digest
    /// </summary>
    private void SetUserData()
    {
      // Without a user name no server credentials are set at all, even if a password is
      // configured.
      if (string.IsNullOrEmpty(ServerSettings.LogOnInformation?.User))
      {
        return;
      }

      httpClient.Login = ServerSettings.LogOnInformation.User;
      httpClient.Password = ServerSettings.LogOnInformation?.Password?.DecryptedString;

      // At most one flag is set. Any value other than these three sets none and leaves Chilkat's
      // default scheme.
      switch (ServerSettings.HttpAuthMethod)
      {
        case Solratia.Common.Enumeration.eHttpAuthMethod.Digest:
          httpClient.DigestAuth = true;
          break;

        case Solratia.Common.Enumeration.eHttpAuthMethod.Ntlm:
          httpClient.NtlmAuth = true;
          break;

        case Solratia.Common.Enumeration.eHttpAuthMethod.Negotiate:
          httpClient.NegotiateAuth = true;
          break;
      }
    }


    /// <summary>
    /// Logging einstellen
    /// </summary>
    private void SetLogging()
    {
      // Either log file switches on verbose logging.
      if (!string.IsNullOrWhiteSpace(ServerSettings.DebugLogFile))
      {
        httpClient.DebugLogFilePath = ServerSettings.DebugLogFile;
        httpClient.VerboseLogging = true;
      }

      if (!string.IsNullOrWhiteSpace(ServerSettings.SessionLogFile))
      {
        httpClient.SessionLogFilename = ServerSettings.SessionLogFile;
        httpClient.VerboseLogging = true;
      }
    }


    private void SetSslClientCert()
    {
      if (string.IsNullOrWhiteSpace(ServerSettings.ClientCertFile))
      {
        return;
      }

      var cert = new Chilkat.Cert();
      var buffer = SolratiaFunctions.FileToByteArray(ServerSettings.ClientCertFile);

      // The file is read as PFX data. When no password is configured, null is passed.
      var loadResult = cert.LoadPfxData(buffer, ServerSettings.ClientCertPassword?.DecryptedString);
      if (!loadResult)
      {
        cert.Dispose();
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpCantLoadSslClientCert, ServerSettings.ClientCertFile, GetLastErrorText(cert.LastErrorText)));
      }

      var result = httpClient.SetSslClientCert(cert);
      if (!result)
      {
        cert.Dispose();
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpCantSetSslClientCert, ServerSettings.ClientCertFile, GetLastErrorText(httpClient.LastErrorText)));
      }
    }
    #endregion Private Helper methods
    #endregion Client Einstellungen


    #region Request Einstellungen

    /// <summary>
    /// Setzt die Daten der Request-Datei
    /// </summary>
    private void SetBinaryRequest(string requestFile)
    {
      httpRequest = new Chilkat.HttpRequest
      {
        VerboseLogging = httpClient.VerboseLogging
      };
      httpRequest.UsePost();

      httpVersion = httpRequest.HttpVersion;

      // -------------------------------------------------------- URI ZERLEGEN

      Uri uri;
      try
      {
        uri = new Uri(ServerSettings.Url, UriKind.Absolute);
        domain = uri.Host;
      }
      catch (Exception e)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpUrlFormatException, $"{ServerSettings.Url} ({ServerSettings.Port})", e.Message));
      }

      try
      {
        httpRequest.Path = uri.AbsolutePath;
      }
      catch (Exception e)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpUrlCantGetAbsolutePath, $"{ServerSettings.Url} ({ServerSettings.Port})", e.Message));
      }

      // ------------------------------------------------------- CONTENTTYPE
      httpRequest.AddHeader("Content-Type", "application/octet-stream");
      // Content-Length is the size of the same file loaded as the body below. The two agree only
      // if the file does not change in between.
      httpRequest.AddHeader("Content-Length", string.Format(ConstantSolratiaCommon.FormatProvider, "{0}", fileSystem.FileLength(requestFile)));

      // ------------------------------------------------------- BYTEDATEI
      if (!httpRequest.LoadBodyFromFile(requestFile))
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpRequestFileReadError, requestFile, GetLastErrorText(httpClient.LastErrorText)));
      }

      // The handlers are attached to the client created for this call, so each call subscribes
      // once.
      httpClient.OnReceiveRate += HttpClient_OnReceiveRate;
      httpClient.OnSendRate += HttpClient_OnSendRate;
    }

    /// <summary>
    /// Fügt ein Multipart Dokument aus dem Ordner hinzu
    /// </summary>
    private void SetMultipartRequest(string requestFile, System.Collections.Generic.List<MulipartInformation> includes)
    {
      httpRequest = new Chilkat.HttpRequest
      {
        VerboseLogging = httpClient.VerboseLogging, HttpVerb = "POST"
      };

      // Majorversion einstellen
      httpVersion = httpRequest.HttpVersion;

      // Some servers like the Content-Type: multipart/related header to be present for web services..
      httpRequest.ContentType = "multipart/related; start-info=\"text/xml\"; type=\"application/xop+xml\"";
      httpRequest.AddHeader("SOAPAction", "http://www.extra-standard.de/namespace/webservice/execute");

      // -------------------------------------------------------- URI ZERLEGEN
      Uri uri;
      try
      {
        uri = new Uri(ServerSettings.Url, UriKind.Absolute);
        domain = uri.Host;
      }
      catch (Exception e)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpUrlFormatException, $"{ServerSettings.Url}:{ServerSettings.Port}", e.Message));
      }

      try
      {
        httpRequest.Path = uri.AbsolutePath;
      }
      catch (Exception e)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpUrlCantGetAbsolutePath, $"{ServerSettings.Url} ({ServerSettings.Port})", e.Message));
      }

      // -------------------------------------------------------- MIME DOKUMENTE ANGEBEN
      // --->

      // a) primäre XML hinzufügen ohmne Angabe eines Namen
      var soapXmlString = File.ReadAllText(requestFile, System.Text.Encoding.GetEncoding(headerEncoding));
      // Part 0 is the SOAP XML, encoded with the charset from the request file's declaration so
      // that the declared and the actual encoding agree.
      httpRequest.AddStringForUpload2("", "", soapXmlString, headerEncoding, $"application/xop+xml; type=\"text/xml\"; charset={headerEncoding}");

      // b) Anlage(n) der SOAP-Nachricht anhängen
      var partsCounter = 1;
      foreach (var mimePart in includes)
      {
        // Each attachment is sent as a binary file part. Its Content-ID is wrapped in angle
        // brackets, e.g. "att1" becomes "<att1>".
        if (!httpRequest.AddFileForUpload2("", mimePart.FileName, "application/octet-stream"))
        {
          throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpAddMimeFileForUploadError, mimePart.FileName,
            GetLastErrorText(httpClient.LastErrorText)));
        }

        // Content-Id als Referenz für die Anlage mit angeben
        if (!httpRequest.AddSubHeader(partsCounter, "Content-ID", $"<{mimePart.ContentId}>"))
        {
          throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpAddMimeHeaderError, mimePart.ContentId,
            GetLastErrorText(httpClient.LastErrorText)));
        }

        httpRequest.AddSubHeader(partsCounter, "Content-Transfer-Encoding", "binary");
        partsCounter++;
      }

      // Redirects are followed only on the multipart path. The binary, download and parameter
      // paths keep the client default.
      httpClient.FollowRedirects = true;

      httpClient.OnReceiveRate += HttpClient_OnReceiveRate;
      httpClient.OnSendRate += HttpClient_OnSendRate;
    }

    /// <summary>
    /// Setzt die Daten der Request-Datei
    /// </summary>
    private void SetRequestDownload()
    {
      httpRequest = new Chilkat.HttpRequest();
      httpRequest.VerboseLogging = httpClient.VerboseLogging;
      // The download is a POST with no body to the path of Url.
      httpRequest.UsePost();

      // Majorversion einstellen
      httpVersion = httpRequest.HttpVersion;

      // -------------------------------------------------------- URI ZERLEGEN
      Uri uri;
      try
      {
        uri = new Uri(ServerSettings.Url, UriKind.Absolute);
        domain = uri.Host;
      }
      catch (Exception e)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpUrlFormatException, $"{ServerSettings.Url}:{ServerSettings.Port}", e.Message));
      }

      try
      {
        httpRequest.Path = uri.AbsolutePath;
      }
      catch (Exception e)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpUrlCantGetAbsolutePath, $"{ServerSettings.Url} ({ServerSettings.Port})", e.Message));
      }

      // ------------------------------------------------------- CONTENTTYPE
      httpRequest.AddHeader("Content-Type", "application/octet-stream");

      httpClient.OnReceiveRate += HttpClient_OnReceiveRate;
      httpClient.OnSendRate += HttpClient_OnSendRate;
    }


    /// <summary>
    /// Setzt die Daten des Request-Parameter-Dokuments
    /// </summary>
    private Chilkat.HttpRequest SetParameterRequest(System.Collections.Generic.IReadOnlyCollection<HttpRequestParameter> parameterCollection)
    {
      httpRequest = new Chilkat.HttpRequest();
      httpRequest.VerboseLogging = httpClient.VerboseLogging;
      httpRequest.UsePost();

      // Majorversion einstellen
      httpVersion = httpRequest.HttpVersion;

      // -------------------------------------------------------- URI ZERLEGEN
      Uri uri;
      try
      {
        uri = new Uri(ServerSettings.Url, UriKind.Absolute);
        domain = uri.Host;
      }
      catch (Exception e)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpUrlFormatException, $"{ServerSettings.Url}: ({ServerSettings.Port})", e.Message));
      }

      try
      {
        httpRequest.Path = uri.AbsolutePath;
      }
      catch (Exception e)
      {
        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.HttpUrlCantGetAbsolutePath, $"{ServerSettings.Url} ({ServerSettings.Port})", e.Message));
      }

      // ------------------------------------------------------------- PARAMETER EINZELN HINZUFÜGEN
      var request = new Chilkat.HttpRequest();
      // This separate GET request is the one returned and sent, and it alone carries the
      // parameters.
      request.UseGet();
      request.Path = uri.AbsolutePath;

      // -------------------- Übergabeparameter ---------------------

      foreach (HttpRequestParameter parameter in parameterCollection)
      {               
        // Names and values are URL-encoded before they are added, e.g. "a b&c" becomes "a+b%26c".
        request.AddParam(System.Web.HttpUtility.UrlEncode(parameter.Name), System.Web.HttpUtility.UrlEncode(parameter.Value));
      }

      httpClient.OnReceiveRate += HttpClient_OnReceiveRate;
      httpClient.OnSendRate += HttpClient_OnSendRate;

      return request;
    }
    #endregion Request Einstellungen


    #region CHILKAT Events


    /// <summary>
    /// Ereignis, das die Anzahl der versendeten Bytes zur&uuml;ckliefert - ich hoffe, dass bei technischen Exceptions das hier ind er
    /// aufrufenden App ankommt
    /// </summary>
    private void HttpClient_OnSendRate(object sender, Chilkat.DataRateEventArgs args)
    {
      // Holds the count from the latest rate event and is reset to 0 by InitProperties at the
      // start of each call.
      postedBytes = args.ByteCount;
    }


    /// <summary>
    /// empfangene Bytes als Event 
    /// </summary>
    private void HttpClient_OnReceiveRate(object sender, Chilkat.DataRateEventArgs args)
    {
      receivedBytes = args.ByteCount;
    }

    #endregion CHILKAT Events
    #region IDisposeMembers
    private void Dispose(bool disposing)
    {
      // Dispose(false) from the finalizer releases nothing, so the Chilkat objects are freed only
      // through Dispose().
      if (disposing)
      {
        // free managed resources
        if (httpRequest != null)
        {
          httpRequest.Dispose();
          httpRequest = null;
        }

        if (httpResponse != null)
        {
          httpResponse.Dispose();
          httpResponse = null;
        }

        if (httpClient != null)
        {
          // Open connections are closed before the client object is released.
          httpClient.CloseAllConnections();
          httpClient.Dispose();
          httpClient = null;
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion IDisposeMembers
    #endregion Private Methoden
  }
}
