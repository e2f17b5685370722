/*
 * Sends request files to an HTTP(S) server and checks whether a server is reachable, all
 * synchronously from the caller's view. Each public method resets the shared byte counters,
 * validates its arguments, builds the target URI with BuildUri, then creates a fresh HttpClient.
 * That client's handler chain is LoggingHandler over ProgressMessageHandler over an
 * HttpClientHandler with automatic redirects switched off. FollowRedirects drives the request
 * through redirects by hand, blocking on the async work via AsyncContext.Run and cloning POST
 * content for each hop. Exceptions inside the send block are caught and turned into result enum
 * values, with a German message in err.
 */
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.SolratiaFunctions;
using SOLRATIA.dakota.Konstanten;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Nito.AsyncEx;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

//**************************************************************************************************
//Mit der Methode SendRequestStammdatenServer() wird eine Anfrage an einen Server im Sinne eines    
//HTTP-POST-Requests per Multipart-Form-Data gesendet. 
//
//Mit der Methode SendBinaryRequest() wird eine Anfrage an einen Server im Sinne eines    
//HTTP-POST-Requests als Datei (application/octet-stream) gesendet. 
//
//Mit der Methode IsServerReachable() kann geprüft werden, ob der Server unter der angegebenen URL
//bzw. unter dem angegebenen Port erreichbar ist.
//
//Eine Liste aller HttpStatusCodes: https://learn.microsoft.com/de-de/dotnet/api/system.net.httpstatuscode
//**************************************************************************************************

namespace SOLRATIA.dakota.Http
{
    //Diese Klasse stellt die HTTP-Funktionalität für dakota zur Verfügung.
    public class Http : IHttp
    {
        #region Construktor

        /// <summary>
        /// Resolves the logger and Helper once from the provider; GetRequiredService throws if
        /// either is not registered, so construction fails before any request is made.
        /// </summary>
        public Http(IServiceProvider serviceProvider)
        {
            ArgumentNullException.ThrowIfNull(serviceProvider);

            ServiceProvider = serviceProvider;
            Logger =  ServiceProvider.GetRequiredService<ILogger<Http>>();
            Helper = ServiceProvider.GetRequiredService<Helper.Helper>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Used only for the request file's length check in the file-based parameter validation.
        /// </summary>
        private Helper.Helper Helper { get; }
        /// <summary>
        /// Every GetHttpClientHandler call sets this to the handler's Proxy value, and
        /// FollowRedirectsAsync reads it for debug logging only; being instance state, it reflects
        /// the most recently created client.
        /// </summary>
        private IWebProxy? HttpProxy { get; set; }
        private ILogger<Http> Logger { get; }
        /// <summary>
        /// Both counters are reset to 0 at the start of each public method, then written by the
        /// Progress&lt;long&gt; callbacks created in CreateHttpClient and logged after the response
        /// arrives; they are shared by all calls on this instance.
        /// </summary>
        public long ReceivedBytes { get; private set; }
        public long SendBytes { get; private set; }
        /// <summary>
        /// Kept to resolve a LoggingHandler logger for each new handler chain.
        /// </summary>
        private IServiceProvider ServiceProvider { get; }

        #endregion

        #region Private Methoden

        private Uri? BuildUri(string url, int port, bool ssl, out string err)
        {
            err = string.Empty;

            try
            {
                return new UriBuilder(url)
                {
                    Scheme = ssl ? "https" : "http",
                    Port = port
                }.Uri;
            }
            catch (Exception ex)
            {
                err = $"Die URL \"{url}\" kann nicht aufgelöst werden! {ex.Message}";
                Logger.LogError("{Fehler}", err);
                return null;
            }
        }

        /// <summary>
        /// Buffers the whole body into a MemoryStream and wraps it in a new StreamContent carrying
        /// the original content headers, so each redirect hop gets an unread copy. Copying
        /// Content-Type keeps a multipart boundary in step with the buffered bytes. Null content,
        /// as on the HEAD path, returns null.
        /// </summary>
        private async Task<HttpContent?> CloneHttpContentAsync(HttpContent? content)
        {
            if (content == null) return null;

            var ms = new MemoryStream();
            await content.CopyToAsync(ms).ConfigureAwait(false);
            // Rewind after copying, otherwise the new StreamContent would start at the end and
            // send an empty body.
            ms.Position = 0;

            var clone = new StreamContent(ms);
            foreach (var header in content.Headers)
            {
                // TryAddWithoutValidation copies the values as they are, without the header parser
                // rejecting or reformatting them.
                clone.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            return clone;
        }

        /// <summary>
        /// Sets a client-wide Authorization header only for Basic and only when both user and
        /// password are non-blank; otherwise no header is added. Example: user "a" and password "b"
        /// give "a:b", which Base64-encodes to the header value "Basic YTpi".
        /// </summary>
        private void ConfigureBasicAuthentication(HttpClient httpClient, HttpAuthMethod authMethod, string? user, string? password)
        {
            if (authMethod == HttpAuthMethod.Basic && !string.IsNullOrWhiteSpace(user) && !string.IsNullOrWhiteSpace(password))
            {
                var byteArray = Encoding.ASCII.GetBytes($"{user}:{password}");
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
            }
        }

        /// <summary>
        /// Builds one HttpClient per public call: the Progress objects write into SendBytes and
        /// ReceivedBytes, the handler chain carries Windows or Digest credentials and any client
        /// certificate, and Basic auth is added on top. Certificate errors from SetSslClientCert
        /// surface here as ArgumentException, inside the callers' try blocks. All three public
        /// methods discard the out Progress objects with out _, but their callbacks still update
        /// the counters.
        /// </summary>
        private HttpClient CreateHttpClient(HttpAuthMethod authMethod, string? user, string? password, string? certificateFile,
                                            string? certificatePassword, int timeoutSeconds,
                                            out Progress<long> sendProgress, out Progress<long> receiveProgress)
        {
            // Fortschrittsmeldungen im Sende- und Empfangslauf.
            sendProgress = new Progress<long>(b => SendBytes = b);
            receiveProgress = new Progress<long>(b => ReceivedBytes = b);

            // timeoutSeconds has already been normalised by IsParameterValid, so a value of 0 or
            // less arrives here as 180.
            var httpClient = new HttpClient(GetHttpClientHandler(authMethod, user, password, certificateFile,
                                            certificatePassword, sendProgress: sendProgress, receiveProgress: receiveProgress))
            {
                Timeout = TimeSpan.FromSeconds(timeoutSeconds)
            };

            // Must run after the client exists, because Basic auth is a default header of the
            // client rather than a handler setting.
            ConfigureBasicAuthentication(httpClient, authMethod, user, password);
            return httpClient;
        }

        /// <summary>
        /// Synchronous wrapper: AsyncContext.Run runs FollowRedirectsAsync on its own
        /// single-threaded context, blocks until it finishes and rethrows its exceptions to the
        /// caller.
        /// </summary>
        private HttpResponseMessage FollowRedirects(HttpClient httpClient, Uri initialUri, HttpContent? originalContent, HttpMethod originalMethod, int maxRedirects = 10)
        {
            return AsyncContext.Run(() => FollowRedirectsAsync(httpClient, initialUri, originalContent, originalMethod, maxRedirects));
        }

        /// <summary>
        /// Follows responses with status 301, 302, 303, 307 or 308 itself, since the handler's
        /// AllowAutoRedirect is off. With the default of 10, at most 10 requests are sent; if the
        /// tenth still answers with a redirect, the loop ends and an InvalidOperationException is
        /// thrown. The first non-redirect response is returned unread, whatever its status.
        /// </summary>
        private async Task<HttpResponseMessage> FollowRedirectsAsync(HttpClient httpClient, Uri initialUri, HttpContent? originalContent, HttpMethod originalMethod, int maxRedirects = 10)
        {
            var currentUri = initialUri;
            var method = originalMethod;
            HttpRequestMessage? request = null!;

            try
            {
                for (int i = 0; i < maxRedirects; i++)
                {
                    // Welcher Proxy wird für diese URI verwendet?
                    var proxyUri = HttpProxy?.GetProxy(currentUri);
                    // With no proxy object the target counts as bypassed; these values feed the
                    // debug log only.
                    var bypass = HttpProxy?.IsBypassed(currentUri) ?? true;
                    Logger.LogDebug("Url: {Url}, Proxy-Uri: {ProxyUri}, Proxy-Bypass: {Bypass}",
                                    currentUri.AbsoluteUri, proxyUri?.ToString() ?? "none", bypass);

                    // A new HttpRequestMessage is needed for each hop because a message can be
                    // sent only once. Content is attached only while the method is POST, so the
                    // body is dropped for HEAD and after a 303 switch to GET.
                    request = new HttpRequestMessage(method, currentUri)
                    {
                        //Für jeden Request eine eigene Kopie des Contents erstellen, um "stream consumed already" Fehler zu vermeiden.
                        Content = method == HttpMethod.Post ? await CloneHttpContentAsync(originalContent) : null
                    };

                    var response = await httpClient.SendAsync(request);

                    // Any status outside the redirect set ends the loop, error codes included; the
                    // callers evaluate it.
                    if (!IsRedirectStatusCode(response.StatusCode))
                    {
                        return response;
                    }

                    if (response.Headers.Location == null)
                    {
                        // A redirect without a target cannot be followed; this exception reaches
                        // the callers' general catch block through AsyncContext.Run.
                        throw new InvalidOperationException("Redirect-Status ohne Location-Header.");
                    }

                    // 303 switches to GET for this and every later hop; 301, 302, 307 and 308 keep
                    // the current method, so a POST is sent again with a fresh clone of the body.
                    if (response.StatusCode == HttpStatusCode.RedirectMethod)
                    {
                        method = HttpMethod.Get;
                    }

                    var previousUri = currentUri;
                    currentUri = response.Headers.Location.IsAbsoluteUri
                        ? response.Headers.Location
                        : new Uri(currentUri, response.Headers.Location);

                    // Anmeldedaten nur an denselben Host senden.
                    if (!string.Equals(previousUri.Host, currentUri.Host, StringComparison.OrdinalIgnoreCase))
                    {
                        // Only the client-wide Basic header is removed; because the client is
                        // shared across hops, it stays removed even if a later hop returns to the
                        // first host.
                        httpClient.DefaultRequestHeaders.Authorization = null;
                    }

                    Logger.LogInformation("Redirect {HTTP_METHODE}: {Uri}:{Port} ({Scheme})",
                                          method, currentUri, currentUri.Port, currentUri.Scheme);
                }
            }
            finally
            {
                request?.Dispose();
            }

            throw new InvalidOperationException($"Maximale Anzahl ({maxRedirects}) an Redirects überschritten.");
        }

        /// <summary>
        /// Assembles the pipeline from the outside in: LoggingHandler wraps ProgressMessageHandler,
        /// which wraps the HttpClientHandler that does the network I/O. Redirects are disabled at
        /// the bottom so FollowRedirectsAsync sees every 3xx response. The HttpClient built around
        /// the returned handler disposes it along with itself.
        /// </summary>
        private LoggingHandler GetHttpClientHandler(HttpAuthMethod authMethod, string? user = null, string? password = null,
                                                    string? certificateFile = null, string? certificatePassword = null,
                                                    IProgress<long>? sendProgress = null, IProgress<long>? receiveProgress = null)
        {
            var httpClientHandler = new HttpClientHandler
            {
                AllowAutoRedirect = false
            };

            // Records the handler's Proxy property for the redirect loop's logging, overwriting
            // the value from any earlier client on this instance.
            HttpProxy = httpClientHandler.Proxy;
            Logger.LogDebug("Proxy-Konfiguration: {Proxy}", HttpProxy?.GetType().Name ?? "kein Proxy");

            // Authentication and the client certificate are set before the handler is used, since
            // HttpClientHandler rejects property changes after its first request.
            SetAuthentication(httpClientHandler, authMethod, user, password);
            SetSslClientCert(httpClientHandler, certificateFile, certificatePassword);

            var progressHandler = new ProgressMessageHandler(httpClientHandler, sendProgress, receiveProgress);

            var logginHandler = new LoggingHandler(ServiceProvider.GetRequiredService<ILogger<LoggingHandler>>(), progressHandler);

            return logginHandler;
        }

        /// <summary>
        /// Reads at most the first 100 characters of the request file and looks for an
        /// encoding="..." or encoding='...' declaration. The reader starts as ASCII but detects a
        /// byte order mark, so a UTF-16 file or a UTF-8 file with BOM is still read as text.
        /// Example: &lt;?xml version="1.0" encoding="ISO-8859-1"?&gt; yields Latin-1, while no
        /// match, e.g. because the declaration lies beyond character 100, yields UTF-8 without BOM.
        /// An unknown name makes Encoding.GetEncoding throw, and IsParameterValid reports that as a
        /// parameter error.
        /// </summary>
        private Encoding GetXmlEncoding(string path)
        {
            Logger.LogDebug("GetXmlEncoding(file: {file})", path);

            // The file is opened read-only and closed when the method returns; a missing or locked
            // file throws to the caller.
            using var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            using var reader = new StreamReader(fileStream, Encoding.ASCII, true);

            var buffer = new char[100];
            // In a file shorter than 100 characters the rest of the buffer stays as '\0'
            // characters, which do not affect the match.
            reader.Read(buffer, 0, buffer.Length);
            string header = new(buffer);

            var match = Regex.Match(header, @"encoding=['""](?<enc>[^'""]+)['""]");

            if (match.Success) return Encoding.GetEncoding(match.Groups["enc"].Value);
            // Spec-Default UTF-8 ohne BOM
            return new UTF8Encoding(false);
        }

        /// <summary>
        /// Covers 301, 302, 303, 307 and 308; other 3xx codes such as 300 or 304 are not followed
        /// and are returned as they are.
        /// </summary>
        private bool IsRedirectStatusCode(HttpStatusCode statusCode) =>
            statusCode == HttpStatusCode.Moved || statusCode == HttpStatusCode.Found ||
            statusCode == HttpStatusCode.RedirectMethod || statusCode == HttpStatusCode.RedirectKeepVerb ||
            statusCode == (HttpStatusCode)308; // PermanentRedirect (fehlt in net48)

        /// <summary>
        /// Logs the method, user name and domain at debug level; the password is never written to
        /// the log.
        /// </summary>
        private void LogAuthInfo(HttpAuthMethod method, NetworkCredential credential)
        {
            var domain = string.IsNullOrWhiteSpace(credential.Domain) ? "(none)" : credential.Domain;
            Logger.LogDebug("[Auth] Authentifizierung mit {Method}.", method);
            Logger.LogDebug("[Auth] Username: {UserName}", credential.UserName);
            Logger.LogDebug("[Auth] Domain: {Domain}", domain);
        }

        private NetworkCredential ParseCredential(string? user, string? password)
        {
            string? domain = null;
            string? username = user;

            if (user != null)
            {
                // Geparst im NTLM-Stil: 'domain\username'
                if (user.Contains('\\'))
                {
                    var parts = user.Split(['\\'], 2);
                    domain = parts[0];
                    username = parts[1];
                    Logger.LogDebug("[Auth] Geparst im NTLM-Stil username: Domain = '{Domain}', User = '{User}'", domain, username);
                }
                // UPN-Style: 'username@domain'
                else if (user.Contains('@'))
                {
                    Logger.LogDebug("[Auth] Geparst im UPN-Style username: '{User}' (Kerberos)", user);
                }
                else
                {
                    Logger.LogDebug("[Auth] Parsed einfacher username: '{User}' (keine Domain)", user);
                }
            }

            return new NetworkCredential(username, password, domain);
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file. AsyncContext.Run drives the async copy to
        /// completion while the stream is open, and the using declaration then closes it. Any error
        /// is logged and returned as false, with the message in err.
        /// </summary>
        private bool SaveResponseToFile(HttpResponseMessage response, string path, out string err)
        {
            err = string.Empty;

            try
            {
                using var fs = new FileStream(path, FileMode.Create, FileAccess.Write);
                AsyncContext.Run(() => response.Content.CopyToAsync(fs));
                return true;
            }
            catch (Exception e)
            {
                err = $"Fehler beim Speichern der Datei \"{path}\": {e.Message}";
                Logger.LogError("{Fehler}", err);
                return false;
            }
        }

        /// <summary>
        /// Configures handler-level credentials for each method. Basic is handled separately on the
        /// client, and any other value leaves the handler's credential settings unchanged apart
        /// from a debug log.
        /// </summary>
        private void SetAuthentication(HttpClientHandler handler, HttpAuthMethod authMethod, string? user, string? password)
        {
            switch (authMethod)
            {
                case HttpAuthMethod.Ntlm:
                case HttpAuthMethod.Negotiate:
                    // Bei NTLM/Negotiate ohne Benutzer werden die Standardanmeldeinformationen (Windows-Login) genutzt.
                    handler.UseDefaultCredentials = string.IsNullOrWhiteSpace(user);
                    // When a user is given, UseDefaultCredentials was just set to false and
                    // explicit credentials replace the Windows login; the password may be empty
                    // here.
                    if (!handler.UseDefaultCredentials)
                    {
                        var credentials = ParseCredential(user, password);
                        handler.Credentials = credentials;
                        LogAuthInfo(authMethod, credentials);
                    }
                    else
                    {
                        Logger.LogDebug("[Auth] Verwendung von Standardanmeldeinformationen für {AuthMethod}.", authMethod);
                    }
                    break;

                case HttpAuthMethod.Digest:
                    // Digest benötigt PreAuthenticate und setzt Anmeldeinformationen im Handler.
                    handler.PreAuthenticate = true;
                    handler.UseDefaultCredentials = false;
                    if (!string.IsNullOrWhiteSpace(user) && !string.IsNullOrWhiteSpace(password))
                    {
                        var credentials = ParseCredential(user, password);
                        handler.Credentials = credentials;
                        LogAuthInfo(authMethod, credentials);
                    }
                    else
                    {
                        Logger.LogDebug("[Auth] Digest ohne Anmeldeinformationen – kann scheitern.");
                    }
                    break;

                case HttpAuthMethod.Basic:
                    // Basic wird am Client und nicht am Handler gesetzt (siehe ConfigureBasicAuthentication()).
                    break;

                default:
                    Logger.LogDebug("[Auth] Nicht unterstützte Authentifizierungsmethode {AuthMethod}", authMethod);
                    break;
            }
        }

        // Fügt das X509Zert-Zertifikat zur Verbindung hinzu. X509-Zertifikate im .pfx-Format sind Container für sowohl den privaten als auch den öffentlichen Schlüssel.
        private void SetSslClientCert(HttpClientHandler httpClientHandler, string? certificateFile = null, string? certificatePassword = null)
        {
            // null means no certificate is configured and returns silently; a blank string is
            // ignored as well but logged, so only a non-blank path can lead to an exception.
            if (certificateFile == null)
            {
                return;
            }

            Logger.LogDebug(nameof(SetSslClientCert));

            if (string.IsNullOrWhiteSpace(certificateFile))
            {
                Logger.LogDebug($"{nameof(SetSslClientCert)}: string.IsNullOrWhiteSpace(certificateFile) == true");
                return;
            }

            Logger.LogDebug($"{nameof(SetSslClientCert)}: certificateFile: \"{{ServerSettingsClientCertFile}}\"", certificateFile);

            // A missing file is raised as ArgumentException, which the callers catch as a general
            // send error, not as ParameterFehler. SendBinaryRequest already rejects a missing
            // non-blank certificate path in IsParameterValid.
            if (!File.Exists(certificateFile))
            {
                var err = $"{nameof(SetSslClientCert)}: Die Datei \"{certificateFile}\" mit dem SSL-Client-Zertifikat existiert nicht.";
                Logger.LogError("{Fehler}", err);
                throw new ArgumentException(err);
            }

            try
            {
                Logger.LogDebug($"{nameof(SetSslClientCert)}: new X509Certificate2(certificateFile, ServerSettings.ClientCertPassword)");

                // Die Zertifikatsdatei laden.
                var certificate = X509CertificateLoader.LoadPkcs12FromFile(
                                    certificateFile,
                                    certificatePassword,
                                    X509KeyStorageFlags.DefaultKeySet);

                Logger.LogDebug($"{nameof(SetSslClientCert)}: Seriennummer: {{Seriennummer}}, gültig ab: {{gueltigAb:dd.MM.yyyy HH:mm:ss}}, gültig bis: {{gueltigBis:dd.MM.yyyy HH:mm:ss}}",
                                certificate.SerialNumber, certificate.NotBefore, certificate.NotAfter);

                // Client-Zertifikat zur Authentifizierung am Server hinzufügen.
                httpClientHandler.ClientCertificates.Add(certificate);
            }
            catch (Exception ex)
            {
                // Reached when the password is wrong or the file is not a loadable PKCS#12
                // container; the original message is kept in the ArgumentException text.
                var err = $"{nameof(SetSslClientCert)}: Die Datei \"{certificateFile}\" mit dem SSL-Client-Zertifikat kann nicht geladen werden! {ex.Message}";
                Logger.LogError("{Fehler}", err);
                throw new ArgumentException(err);
            }

            Logger.LogDebug($"{nameof(SetSslClientCert)}: Ende");
        }

        #endregion

        #region Public Methoden

        // Sendet die Requestdatei als application/octet-stream per HTTP(S) zum Server und speichert die Antwort in der Antwortdatei.
        public SendFileResult SendBinaryRequest(string url, int port, bool ssl, int timeout, string? user, string? password, HttpAuthMethod authMethod,
                                             string requestFile, string responseFile, string? certificateFile, string? certificatePassword, out string err)
        {
            // Übertragung zurück setzen.
            SendBytes = 0;
            ReceivedBytes = 0;

            // Checks run in this order: URL, port, timeout default, request file present and
            // non-empty, response path, certificate file, then request encoding. The first failure
            // returns ParameterFehler with its message in err, and timeout may come back as 180.
            if (!IsParameterValid(url, port, ref timeout, requestFile, responseFile, certificateFile, out var requestEncoding, out err))
            {
                return SendFileResult.ParameterFehler;
            }

            // URL aufbauen.
            var uri = BuildUri(url, port, ssl, out err);
            if (uri == null)
            {
                return SendFileResult.ParameterFehler;
            }

            try
            {
                // Client and content are disposed when the try block ends.
                using var httpClient = CreateHttpClient(authMethod, user, password, certificateFile, certificatePassword, timeout, out _, out _);
                // The body is the file's text decoded with the detected encoding and encoded again
                // with the same one, then sent as application/octet-stream.
                using var content = SetBinaryRequest(requestFile, requestEncoding);

                var sw = Stopwatch.StartNew();
                // Blocks until the final non-redirect response arrives or an exception such as the
                // HttpClient timeout is thrown, so the stopwatch measures all hops together.
                var response = FollowRedirects(httpClient, uri!, content, HttpMethod.Post);
                sw.Stop();

                // The de-DE "N0" format groups thousands with dots, e.g. 12345 is logged as
                // 12.345.
                Logger.LogInformation("Antwort erhalten: {StatusCode} ({ElapsedMilliseconds} ms)",
                                                  (int)response.StatusCode, sw.ElapsedMilliseconds.ToString("N0", CultureInfo.GetCultureInfo("de-DE")));
                Logger.LogInformation("Bytes gesendet: {Sent}, Bytes empfangen: {Received}",
                                      SendBytes.ToString("N0", CultureInfo.GetCultureInfo("de-DE")), ReceivedBytes.ToString("N0", CultureInfo.GetCultureInfo("de-DE")));

                if (!response.IsSuccessStatusCode)
                {
                    // 503 returns the same result as other error codes but sets no message, so err
                    // keeps the empty value from BuildUri.
                    if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        return SendFileResult.UebertragungFehlgeschlagen;
                    }
                    err = $"Die Anfrage kann nicht übertragen werden! {(int)response.StatusCode} {response.ReasonPhrase}";
                    return SendFileResult.UebertragungFehlgeschlagen;
                }

                // Only a 2xx response is written to responseFile; a failed write also yields
                // UebertragungFehlgeschlagen, with the reason in err.
                return SaveResponseToFile(response, responseFile, out err) ? SendFileResult.UebertragungErfolgreich : SendFileResult.UebertragungFehlgeschlagen;
            }
            catch (TaskCanceledException ex)
            {
                // HttpClient reports its Timeout as TaskCanceledException, so that exception is
                // caught before the general handler to give a specific message.
                err = $"Die Anfrage wurde abgebrochen (Timeout oder Abbruch): {ex.Message}";
                Logger.LogError("{Fehler}", err);
                return SendFileResult.UebertragungFehlgeschlagen;
            }
            catch (Exception ex)
            {
                err = $"Beim Senden der Anfrage ist ein Fehler aufgetreten: {ex.Message}";
                Logger.LogError("{Fehler}", err);
                return SendFileResult.UebertragungFehlgeschlagen;
            }
        }

        /// <summary>
        /// The body is built as a StringContent despite the octet-stream media type: the file is
        /// read as text with requestEncoding and encoded back with it. The Content-Type that
        /// StringContent sets, which names the charset, is then replaced, so no charset parameter
        /// is sent.
        /// </summary>
        private StringContent SetBinaryRequest(string requestFile, Encoding requestEncoding)
        {
            Logger.LogDebug("SetBinaryRequest(requestFile: {requestFile}, requestEncoding: {requestEncoding})", requestFile, requestEncoding);

            var request = new StringContent(File.ReadAllText(requestFile, requestEncoding), requestEncoding);
            request.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

            Logger.LogDebug("SetBinaryRequest: Ende");
            return request;
        }

        /// <summary>
        /// Full validation for SendBinaryRequest. Besides the URL, port and timeout checks of the
        /// shorter overload, it checks the request file, response file and certificate path, then
        /// determines the request encoding. requestEncoding holds DakotaConstant.StandardEncoding
        /// until that last step, so it carries the detected encoding only when true is returned.
        /// </summary>
        private bool IsParameterValid(string url, int port, ref int timeout, string requestFile, string responseFile, string? certificateFile, out Encoding requestEncoding, out string err)
        {
            requestEncoding = DakotaConstant.StandardEncoding;

            if (url.IsEmpty())
            {
                err = "Die URL wurde nicht angegeben!";
                return false;
            }
            if (!(url.StartsWith("http", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https", StringComparison.OrdinalIgnoreCase)))
            {
                err = "Die URL muss mit \"http\" oder \"https\" beginnen!";
                return false;
            }
            if (port <= 0)
            {
                err = "Der Port wurde nicht angegeben!";
                return false;
            }
            // A missing or negative timeout falls back to 180 seconds and is handed back through
            // ref to the caller's local, which later sets HttpClient.Timeout.
            if (timeout <= 0)
            {
                timeout = 180;
            }
            if (requestFile.IsEmpty())
            {
                err = "Die Datei für die Anfrage wurde nicht angegeben!";
                return false;
            }
            if (!File.Exists(requestFile))
            {
                err = $"Die Datei \"{requestFile}\" existiert nicht!";
                return false;
            }
            // GetFileLength may fill err itself; only when it reports 0 without a message is the
            // generic empty-file text used.
            if (Helper.GetFileLength(requestFile, out err) == 0)
            {
                if (err.IsEmpty()) err = $"Die Datei \"{requestFile}\" ist leer!";
                return false;
            }
            if (responseFile.IsEmpty())
            {
                err = "Die Datei für die Antwort wurde nicht angegeben!";
                return false;
            }
            if (!SolratiaFunctions.SolratiaFunctions.IsPathValid(responseFile))
            {
                err = $"Die Datei \"{responseFile}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!";
                return false;
            }
            // Only a non-blank certificate path is checked; null or blank means no client
            // certificate.
            if (!string.IsNullOrWhiteSpace(certificateFile) && !File.Exists(certificateFile))
            {
                err = $"Die Datei \"{certificateFile}\" existiert nicht!";
                return false;
            }

            try
            {
                requestEncoding = GetXmlEncoding(requestFile);
            }
            catch (Exception ex)
            {
                err = $"Die Kodierung der Datei \"{requestFile}\" kann nicht ermittelt werden! {ex.Message}";
                Logger.LogError("{Fehler}", err);
                return false;
            }

            return true;
        }

        // Sendet die Requestdatei als multipart per HTTP(S) zum Webserver in der multipart-Variablen "file".
        public HttpPostResult SendRequestStammdatenServer(string url, int port, bool ssl, int timeout, string? user, string? password, HttpAuthMethod authMethod,
                                                          string requestFile, out string targetPath, out string err)
        {
            // Übertragung zurück setzen.
            SendBytes = 0;
            ReceivedBytes = 0;
            // targetPath stays empty unless the response succeeded and a temp path could be
            // combined.
            targetPath = string.Empty;

            // The short validation does not look at the request file, so its existence is checked
            // here. In that case err is still empty and gets the file message, while a validation
            // failure keeps its own message.
            if (!IsParameterValid(url, port, ref timeout, out err) || !File.Exists(requestFile))
            {
                if (string.IsNullOrEmpty(err)) err = $"Die Datei \"{requestFile}\" existiert nicht!";
                return HttpPostResult.ParameterFehler;
            }

            // URL aufbauen.
            var uri = BuildUri(url, port, ssl, out err);
            if (uri == null)
            {
                return HttpPostResult.ParameterFehler;
            }

            try
            {
                // This call uses no client certificate, only the given authentication.
                using var httpClient = CreateHttpClient(authMethod, user, password, null, null, timeout, out _, out _);

                using var multipart = new MultipartFormDataContent();

                // The file is streamed into the multipart content; FollowRedirectsAsync buffers
                // the whole multipart body via CloneHttpContentAsync before each send.
                using var fileStream = new FileStream(requestFile, FileMode.Open, FileAccess.Read);
                using var fileContent = new StreamContent(fileStream);

                fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

                // The server receives the file in the form field "file", named without its
                // directory, e.g. daten\anfrage.xml is sent as anfrage.xml.
                multipart.Add(fileContent, "file", Path.GetFileName(requestFile));

                var sw = Stopwatch.StartNew();
                var response = FollowRedirects(httpClient, uri!, multipart, HttpMethod.Post);
                sw.Stop();

                Logger.LogInformation("Antwort erhalten: {StatusCode} ({ElapsedMilliseconds} ms)",
                                                  (int)response.StatusCode, sw.ElapsedMilliseconds.ToString("N0", CultureInfo.GetCultureInfo("de-DE")));
                Logger.LogInformation("Bytes gesendet: {Sent}, Bytes empfangen: {Received}",
                                      SendBytes.ToString("N0", CultureInfo.GetCultureInfo("de-DE")), ReceivedBytes.ToString("N0", CultureInfo.GetCultureInfo("de-DE")));

                if (!response.IsSuccessStatusCode)
                {
                    // 503 is reported as WartungsArbeiten, separate from other failures, and
                    // leaves err empty.
                    if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
                        return HttpPostResult.WartungsArbeiten; //wartet, bis der HTTP-Server wieder läuft

                    err = $"Die Anfrage kann nicht übertragen werden! {(int)response.StatusCode} {response.ReasonPhrase}";
                    return HttpPostResult.UebertragungFehlgeschlagen;
                }

                // Dateiname der Antwortdatei aus dem ContentDisposition-Header holen oder Dateinamen generieren.
                var fileName = Path.GetFileName(response.Content.Headers.ContentDisposition?.FileName?.Trim('"'));
                if (string.IsNullOrWhiteSpace(fileName) || fileName == "." || fileName == "..")
                {
                    // Used when the header is missing or gives no usable name; the name is
                    // "Response", then the text from GetUtcDateForFileName, then ".xml".
                    fileName = "Response" + SolratiaFunctions.SolratiaFunctions.GetUtcDateForFileName(DateTime.Now) + ".xml";
                }
                // Pfad zur Antwortdatei zusammenbauen.
                try
                {
                    // An existing temp file with the same name is overwritten by
                    // SaveResponseToFile.
                    targetPath = Path.Combine(Path.GetTempPath(), fileName); // Die Antwortdatei im temporären Ordner speichern.
                }
                catch (Exception ex)
                {
                    err = $"Der Dateiname für die Antwortdatei kann nicht ermittelt werden! {ex.Message}";
                    return HttpPostResult.UebertragungFehlgeschlagen;
                }

                return SaveResponseToFile(response, targetPath, out err) ? HttpPostResult.UebertragungErfolgreich : HttpPostResult.UebertragungFehlgeschlagen;
            }
            catch (TaskCanceledException ex)
            {
                err = $"Die Anfrage wurde abgebrochen (Timeout oder Abbruch): {ex.Message}";
                Logger.LogError("{Fehler}", err);
                return HttpPostResult.UebertragungFehlgeschlagen;
            }
            catch (Exception ex)
            {
                err = $"Beim Senden der Anfrage ist ein Fehler aufgetreten: {ex.Message}";
                Logger.LogError("{Fehler}", err);
                return HttpPostResult.UebertragungFehlgeschlagen;
            }
        }

        // Prüft, ob der Webserver mit dem eingestellten Port unter der URL erreichbar ist.
        public ConnectionResult IsServerReachable(string url, int port, int timeout, string? user, string? password, HttpAuthMethod authMethod, out string err)
        {
            // Übertragung zurück setzen.
            SendBytes = 0;
            ReceivedBytes = 0;

            if (!IsParameterValid(url, port, ref timeout, out err))
            {
                return ConnectionResult.ParameterFehler;
            }

            // URL aufbauen.
            var usessl = url.StartsWith("https", StringComparison.OrdinalIgnoreCase);
            // Unlike the send methods there is no ssl argument: https is used when the URL starts
            // with "https" in any letter case, otherwise http.
            var uri = BuildUri(url, port, usessl, out err);
            if (uri == null)
            {
                return ConnectionResult.ParameterFehler;
            }

            try
            {
                using var httpClient = CreateHttpClient(authMethod, user, password, null, null, timeout, out _, out _);
                var sw = Stopwatch.StartNew();
                // HEAD sends no body; redirects are followed as for POST, and the response is
                // disposed at the end of the try block.
                using var response = FollowRedirects(httpClient, uri!, null, HttpMethod.Head);
                sw.Stop();

                Logger.LogInformation("Antwort erhalten: {StatusCode} ({ElapsedMilliseconds} ms)",
                                                  (int)response.StatusCode, sw.ElapsedMilliseconds.ToString("N0", CultureInfo.GetCultureInfo("de-DE")));
                Logger.LogInformation("Bytes gesendet: {Sent}, Bytes empfangen: {Received}",
                                      SendBytes.ToString("N0", CultureInfo.GetCultureInfo("de-DE")), ReceivedBytes.ToString("N0", CultureInfo.GetCultureInfo("de-DE")));

                // Only 503 is treated specially; any other completed response, including 401, 404
                // or 500, counts as reachable, because the server did answer.
                if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
                {
                    err = "Der Server steht wegen Überlast oder Wartungsarbeiten zurzeit nicht zur Verfügung";
                    return ConnectionResult.WartungsArbeiten; //wartet, bis der HTTP-Server wieder läuft
                }

                return ConnectionResult.VerbindungErfolgreich;
            }
            catch (TaskCanceledException ex)
            {
                // Timeouts and other exceptions fall through to VerbindungFehlgeschlagen below,
                // with the message in err.
                err = $"Timeout oder Abbruch: {ex.Message}";
                Logger.LogError("{Fehler}", err);
            }
            catch (Exception ex)
            {
                err = $"Fehler beim Verbindungsaufbau: {ex.Message}";
                Logger.LogError("{Fehler}", err);
            }

            return ConnectionResult.VerbindungFehlgeschlagen;
        }

        /// <summary>
        /// Shared by SendRequestStammdatenServer and IsServerReachable. err is cleared first, so it
        /// is empty when true is returned, and a timeout of 0 or less becomes 180 through ref.
        /// </summary>
        private bool IsParameterValid(string url, int port, ref int timeout, out string err)
        {
            err = string.Empty;

            if (string.IsNullOrWhiteSpace(url))
            {
                err = "Die URL wurde nicht angegeben!";
                return false;
            }
            if (!(url.StartsWith("http", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https", StringComparison.OrdinalIgnoreCase)))
            {
                err = "Die URL muss mit \"http\" oder \"https\" beginnen!";
                return false;
            }
            if (port <= 0)
            {
                err = "Der Port wurde nicht angegeben!";
                return false;
            }
            if (timeout <= 0)
            {
                timeout = 180;
            }

            return true;
        }

        #endregion

        #region Nested Classes

        // Returns the Assembly Info
        private static class AssemblyInfo
        {
            /// <summary>
            /// Reads the description and version of the assembly containing this code through
            /// extension methods, evaluating GetExecutingAssembly on each property access.
            /// </summary>
            public static string Description => Assembly.GetExecutingAssembly().GetAssemblyDescription();

            public static Version? Version => Assembly.GetExecutingAssembly().GetAssemblyVersion();
        }

        #endregion
    }
}
