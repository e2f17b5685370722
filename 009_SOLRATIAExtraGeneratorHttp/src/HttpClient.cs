/*
 * Sends a request file to an HTTP server through the Chilkat HTTP component and stores the reply
 * in a response file, either as a plain binary POST or as an MTOM/XOP multipart request. Each send
 * resets the per-send state and validates the settings and files. It then builds a new
 * Chilkat.Http from ServerSettings (proxy, timeouts, login, logging, client certificate, rate
 * callbacks), builds the request and lets ProcessReponse run the synchronous call. A 200 body is
 * first saved to responseFile.org and parsed as MIME: part 0 becomes responseFile and later parts
 * become .bin files listed in MtomFiles. A body without MIME parts is loaded as XML and saved
 * again. Status, byte counters and HTTP version stay readable through the getters after the send,
 * and ServerSettings must be set before any send or connection check.
 */
using SOLRATIA.ExtraGenerator.Constant;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Functions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Xml;

namespace SOLRATIA.ExtraGenerator.Http
{
    /// <summary>
    /// http-Client des eXTraGenerators.
    /// </summary>
    public class HttpClient : IDisposable
    {
        /// <summary>
        ///   Chilkat-Lizenz-Code.
        /// </summary>
        private const string ChilkatUnlockCode = "CHILKAT_UNLOCK_CODE_PLACEHOLDER";
        /// <summary>
        /// Compared with Chilkat's integer status code in ProcessReponse; only this exact value
        /// leads to the response being written to the response file.
        /// </summary>
        private readonly int HttpStatusOk = 200;
        /// <summary>
        /// Host part of ServerSettings.Url, set while the request is built and passed to
        /// SynchronousRequest; InitProperties empties it at the start of each send.
        /// </summary>
        private string domain;
        /// <summary>
        /// Charset name (Encoding.HeaderName) of the request file's XML encoding, set at the end of
        /// ValidateSettings; SetMultipartRequest reads and re-encodes the request with it, so
        /// validation must run before the request is built.
        /// </summary>
        private string headerEncoding;
        /// <summary>
        ///   Chilkat http-Komponente.
        /// </summary>
        private Chilkat.Http httpClient;
        /// <summary>
        /// Request and response objects of the current send are owned by this instance;
        /// InitProperties disposes them before the next send and Dispose disposes them at the end.
        /// </summary>
        private Chilkat.HttpRequest httpRequest;
        private Chilkat.HttpResponse httpResponse;
        /// <summary>
        /// Both status fields hold "none" and 0 until a response arrives; they are set from the
        /// response in ProcessReponse.
        /// </summary>
        private HttpStatusCode httpStatusCode;
        private string httpStatusCodeStr;
        /// <summary>
        /// Taken from the request object when it is built, not from the server's response.
        /// </summary>
        private string httpVersion;
        /// <summary>
        /// Counters hold the latest cumulative byte count reported by the Chilkat rate callbacks;
        /// InitProperties sets them back to 0 per send.
        /// </summary>
        private long receivedBytes;
        /// <summary>
        /// The callback delegates are stored in fields so this instance keeps a reference to them
        /// for as long as the client uses them.
        /// </summary>
        private Chilkat.Http.ReceiveRate receiveRate;
        private Chilkat.Http.SendRate sendRate;
        private long sentBytes;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="HttpClient"/> Klasse.
        /// </summary>
        public HttpClient()
        {
            // Only resets fields; no Chilkat object exists until the first send builds one.
            InitProperties();
        }

        ~HttpClient()
        {
            // Dispose(false) returns at once, so Chilkat objects are released only by an explicit
            // Dispose call.
            Dispose(false);
        }

        /// <summary>
        /// Maps each response attachment's Content-ID, without angle brackets, to the path of its
        /// saved .bin file; each send starts with a new empty dictionary and it is cleared when an
        /// attachment cannot be saved.
        /// </summary>
        public Dictionary<string, string> MtomFiles { get; private set; }

        public string ResponseText { get; private set; }

        /// <summary>
        /// Ruft die Serviceeinstellungen ab oder legt sie fest.
        /// </summary>
        public HttpServerSettings ServerSettings { get; set; }

        private bool IsMultiPart { get; set; }

        #region Methoden

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released the Chilkat objects, so the finalizer is not
            // needed.
            GC.SuppressFinalize(this);
        }

        public string GetHttpResponseError()
        {
            // After a non-200 response, which ProcessReponse keeps, this returns its body, or,
            // when the body is empty, the client's last error log with "ChilkatLog" renamed to
            // "Log". With no response object the lifted comparison null <= 0 is false, so the
            // result is then null.
            return this.httpResponse?.BodyStr?.Length <= 0
                       ? GetLastErrorText(this.httpClient?.LastErrorText)
                       : this.httpResponse?.BodyStr;
        }

        /// <summary>
        /// Ruft den  HTTP-Response-Statuscode ab.
        /// </summary>
        public HttpStatusCode GetHttpStatusCode()
        {
            return this.httpStatusCode;
        }

        /// <summary>
        /// Ruft den  HTTP-Response-Statuscodestring ab.
        /// </summary>
        public string GetHttpStatusCodeStr()
        {
            return this.httpStatusCodeStr;
        }

        public string GetHttpVersion()
        {
            return this.httpVersion;
        }

        /// <summary>
        /// Turns a Content-ID into a file-name part by replacing every character the platform
        /// forbids in file names with an underscore, e.g. on Windows "part:1/a" becomes "part_1_a".
        /// </summary>
        public string GetMimeName(string value)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                value = value.Replace(c, '_');
            }
            return value;
        }

        /// <summary>
        /// Gibt die Anzahl der empfangenen Bytes beim Ausfuehren der Verbindung zurueck, per Event zurueckgeleitet.
        /// </summary>
        public long GetReceivedBytes()
        {
            return this.receivedBytes;
        }

        /// <summary>
        /// Gibt die Anzahl der gesendeten Bytes beim Ausfuehren der Verbindung zurueck, per Event zurueckgeleitet.
        /// </summary>
        public long GetSentBytes()
        {
            return this.sentBytes;
        }

        /// <summary>
        /// Prüft die eigestellten Verbindungseinstellungen.
        /// </summary>
        /// <param name="errMsg">
        /// Gibt Fehlermeldung zurück, falls ein Verbindungsfehler auftritt.
        /// </param>
        /// <returns>
        /// True, wenn die Verbindung möglich war, sonst false.
        /// </returns>
        /// <exception cref="HttpException">
        /// Mit einer Exception wird zurückgemeldet wenn eine Einstellung nicht vorgenommen wurde.
        /// </exception>
        public bool IsConnectionPossible(out string errMsg)
        {
            // Checks only the settings and that the URL's host resolves through DNS; no HTTP
            // connection is opened. On success, and when the lookup returns no address, errMsg
            // keeps the preset text.
            try
            {
                errMsg = "Es ist ein unbekannter Fehler aufgetreten!";
                this.ValidateBaseSettings();
                var uri = new Uri(ServerSettings.Url, UriKind.Absolute);
                return Dns.GetHostAddresses(uri.Host).Length > 0;
            }
            catch (Exception ex)
            {
                // Missing settings are reported to the caller as an exception, while URL parsing
                // or DNS errors come back as false with their message.
                if (ex is HttpException)
                {
                    throw;
                }

                errMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// @label SendBinaryRequest
        /// @description Sendet einen HTTP-Request als Datei und legt den Response in einer Datei ab.
        /// </summary>
        /// <param name="requestFile">
        /// @name requestFile
        /// @dataType file
        /// @required yes
        ///
        /// Request-Datei
        /// </param>
        /// <param name="responseFile">
        /// @name responseFile
        /// @dataType string
        /// @required yes
        ///
        /// Datei, auf die die Antwort gelegt wird
        /// </param>
        /// <param name="isMultiPart">
        /// @name isMultiPart
        /// @dataType bool
        /// @required yes
        ///
        /// Gibt an, ob es sich um einen MTOM/XOP-Request handelt
        /// </param>
        public void SendBinaryRequest(string requestFile, string responseFile, bool isMultiPart)
        {
            // The other overload reads IsMultiPart for this one send and sets it back to false.
            IsMultiPart = isMultiPart;
            this.SendBinaryRequest(requestFile, responseFile, null);
        }

        public void SendBinaryRequest(string requestFile, string responseFile, Dictionary<string, string> includes)
        {
            // A non-null includes dictionary forces multipart, even when it is empty. The flag of the
            // bool overload holds for this send only, so a later send is not multipart by mistake.
            var isMultiPart = includes != null || this.IsMultiPart;
            // The other overload's flag is consumed here.
            this.IsMultiPart = false;
            this.MtomFiles = new Dictionary<string, string>();
            // InitProperties runs before validation, so a send that fails validation leaves status
            // "none" and zero byte counts.
            this.InitProperties();
            // Validation must come before the client is built: it rejects a null ServerSettings,
            // which InitializeHttpClient dereferences, and it sets headerEncoding for the
            // multipart request.
            this.ValidateSettings(requestFile, responseFile);
            this.InitializeHttpClient();

            if (isMultiPart)
            {
                this.SetMultipartRequest(requestFile, includes);
            }
            else
            {
                this.SetBinaryRequest(requestFile);
            }

            // Performs the request and writes the response files; on a non-200 status it returns
            // without writing them.
            this.ProcessReponse(responseFile);
        }

        #endregion

        #region generelle Methoden

        protected virtual void Dispose(bool disposing)
        {
            // The finalizer path releases nothing; only the explicit Dispose path below touches
            // the Chilkat objects.
            if (!disposing)
            {
                return;
            }

            if (this.httpRequest != null)
            {
                this.httpRequest.Dispose();
                this.httpRequest = null;
            }

            if (this.httpResponse != null)
            {
                this.httpResponse.Dispose();
                this.httpResponse = null;
            }

            if (this.httpClient != null)
            {
                // Open connections are closed before the client object is disposed.
                this.httpClient.CloseAllConnections();
                this.httpClient.Dispose();
                this.httpClient = null;
            }
        }

        private static string GetCid(Chilkat.Mime mime)
        {
            // The direct lookup is tried first; the loop below scans the header list
            // case-insensitively only while no non-blank value has been found, so it stops at the
            // first match.
            var cid = mime.GetHeaderField("Content-ID");
            for (var i = 0; i < mime.NumHeaderFields && string.IsNullOrWhiteSpace(cid); i++)
            {
                if (string.Compare(mime.GetHeaderFieldName(i), "Content-ID", StringComparison.OrdinalIgnoreCase) == 0 &&
                    !string.IsNullOrWhiteSpace(mime.GetHeaderFieldValue(i)))
                {
                    cid = mime.GetHeaderFieldValue(i);
                }
            }
            // Angle brackets are stripped, e.g. "<att1@host>" becomes "att1@host", which matches
            // the bare keys used by SetMultipartRequest's includes.
            cid = cid.TrimStart('<').TrimEnd('>');
            return cid;
        }

        private static string GetLastErrorText(string value)
        {
            // Null-safe: a null log text gives null.
            return value?.Replace("ChilkatLog", "Log");
        }

        private static Encoding GetXmlEncoding(string file)
        {
            XmlTextReader reader = null;
            try
            {
                // No XmlResolver is set, so no external resources are fetched; MoveToContent reads
                // the prolog, after which Encoding reflects the declaration or byte order mark of
                // the file.
                reader = new XmlTextReader(file) { XmlResolver = null };
                reader.MoveToContent();
                return reader.Encoding;
            }
            catch (Exception ex)
            {
                // Any read or parse error, such as a file that is not XML, becomes an
                // HttpException, so every request file must be readable as XML.
                throw new HttpException($"Das Encoding der Datei \"{file}\" kann nicht ermittelt werden! {ex}");
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
            }
        }

        /// <summary>
        /// Reads the first node of the decoded response text; if it carries an encoding attribute
        /// that encoding is returned, otherwise Constant.Utf8Encoding. An unknown encoding name
        /// makes GetEncoding throw, which ends as an HttpException.
        /// </summary>
        private static Encoding GetXmlStrEncoding(string value)
        {
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    var settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };

                    using (var xmlReader = XmlReader.Create(stringReader, settings))
                    {
                        if (xmlReader.Read())
                        {
                            var encodingAttribute = xmlReader.GetAttribute("encoding");

                            if (encodingAttribute != null)
                            {
                                return Encoding.GetEncoding(encodingAttribute);
                            }
                        }
                    }
                }

                return Constant.Constant.Utf8Encoding;
            }
            catch (Exception ex)
            {
                throw new HttpException($"Das Encoding der Zeichenkette kann nicht ermittelt werden! {ex}");
            }
        }

        private void HandleReceiveRate(long byteCount, uint bytesPerSec)
        {
            // Stores the running total; the rate argument is not used.
            this.receivedBytes = byteCount;
        }

        private void HandleSendRate(long byteCount, uint bytesPerSec)
        {
            this.sentBytes = byteCount;
        }

        private void InitializeHttpClient()
        {
            this.httpClient = new Chilkat.Http();

            // Unlocking must succeed before the client is used; the failure message includes
            // Chilkat's last error log.
            if (!this.httpClient.UnlockComponent(ChilkatUnlockCode))
            {
                throw new HttpException(
                    $"Die http-Komponente kann nicht entsperrt werden! {GetLastErrorText(this.httpClient.LastErrorText)}");
            }

            try
            {
                // User agent is assembly description plus version of this assembly; if reading
                // these throws, the fixed name below is used instead.
                this.httpClient.UserAgent = Functions.Functions.GetAssemblyDescription(Assembly.GetExecutingAssembly()) + " " +
                                            Functions.Functions.GetAssemblyVersion(Assembly.GetExecutingAssembly())?.ToString();
            }
            catch
            {
                this.httpClient.UserAgent = "SOLRATIA eXTraGenerator http-Client";
            }
            this.SetProxySettings();

            // Both timeouts come straight from the settings, which ValidateServerSettings has
            // checked to be at least 1.
            this.httpClient.ConnectTimeout = ServerSettings.ConnectionTimeOut;
            this.httpClient.ReadTimeout = ServerSettings.ReadTimeOut;
            this.httpClient.HeartbeatMs = 100;
            this.httpClient.SslProtocol = "TLS 1.0 or higher";

            // SetLogging must run before the request is built, since SetBinaryRequest and
            // SetMultipartRequest copy the client's VerboseLogging flag to the request.
            this.SetUserData();
            this.SetLogging();
            this.SetSslClientCert();
            // Registers the byte-count callbacks on the new client, so the counters follow this
            // send.
            this.SetSendReceiveRate();
        }

        private void InitProperties()
        {
            // Resets the per-send results; httpVersion and MtomFiles are not touched here.
            this.httpStatusCodeStr = "none";
            this.httpStatusCode = 0;
            this.sentBytes = 0;
            this.receivedBytes = 0;
            this.domain = string.Empty;

            // Also frees a non-200 response kept from the previous send for GetHttpResponseError.
            if (this.httpRequest != null)
            {
                this.httpRequest.Dispose();
                this.httpRequest = null;
            }

            if (this.httpResponse != null)
            {
                this.httpResponse.Dispose();
                this.httpResponse = null;
            }
        }

        private void ProcessReponse(string responseFile)
        {
            this.httpResponse = this.httpClient.SynchronousRequest(
                this.domain,
                ServerSettings.Port,
                ServerSettings.UseSsl,
                this.httpRequest);

            if (this.httpResponse == null)
            {
                throw new HttpException(
                    $"Der Server \"{this.domain}\" antwortet nicht! {GetLastErrorText(this.httpClient.LastErrorText)}");
            }

            try
            {
                // Invariant string form of the status, e.g. "404".
                this.httpStatusCodeStr = this.httpResponse.StatusCode.ToString(Constant.Constant.FormatProvider);
                this.httpStatusCode = (HttpStatusCode)this.httpResponse.StatusCode;

                // On any status other than 200, nothing is written to responseFile. Callers must
                // check GetHttpStatusCode. The finally block still runs; it keeps the response, and
                // deleting a .org file that was never written does not throw.
                if (this.httpResponse.StatusCode != this.HttpStatusOk)
                {
                    return;
                }

                // The raw body goes to responseFile.org first; all later parsing reads from this
                // file, which the finally block deletes.
                if (!this.httpResponse.SaveBodyBinary($"{responseFile}.org"))
                {
                    throw new HttpException(
                        $"Der Response kann nicht in Datei {responseFile}.org gespeichert werden! {GetLastErrorText(this.httpClient.LastErrorText)}!");
                }

                this.MtomFiles = new Dictionary<string, string>();
                var found = false;
                // Found stays false when the file does not load as MIME or has no parts; then the
                // XML branch below handles the body.
                var response = new Chilkat.Mime();

                try
                {
                    if (response.LoadMimeFile($"{responseFile}.org"))
                    {
                        // Part 0 is taken as the XML root part of an MTOM/XOP response and written
                        // to responseFile itself.
                        if (response.NumParts > 0)
                        {
                            found = true;
                            var bodyPart = response.GetPart(0);

                            if (bodyPart == null)
                            {
                                throw new HttpException(
                                    $"Der XML-Teil des MIME-Response der Datei {responseFile}.org kann nicht geladen werden! {GetLastErrorText(response.LastErrorText)}!");
                            }

                            try
                            {
                                var bodyPartStr = bodyPart.GetBodyDecoded();

                                if (bodyPartStr == null)
                                {
                                    throw new HttpException(
                                        $"Der XML-Teil des MIME-Response kann nicht in eine Zeichenfolge geladen werden! {GetLastErrorText(bodyPart.LastErrorText)}!");
                                }
                                // Text is written in the encoding named by its own XML
                                // declaration, UTF-8 when there is none.
                                File.WriteAllText(responseFile, bodyPartStr, GetXmlStrEncoding(bodyPartStr));
                            }
                            catch (Exception ex)
                            {
                                // Every failure in this block, including the HttpException thrown
                                // just above, is rewrapped with its message and the target file
                                // name.
                                throw new HttpException(
                                    $"Der XML-Teil des MIME-Response kann nicht in Datei {responseFile} gespeichert werden! {ex.Message}!");
                            }
                            finally
                            {
                                if (bodyPart != null)
                                {
                                    bodyPart.Dispose();
                                }
                            }
                        }

                        // Parts from index 1 on are attachments; the loop does nothing for a
                        // single-part response.
                        for (var i = 1; i < response.NumParts; i++)
                        {
                            var attachment = response.GetPart(i);

                            if (attachment == null)
                            {
                                throw new HttpException(
                                    $"Der Teil {i} des MIME-Response der Datei {responseFile}.org kann nicht geladen werden! {GetLastErrorText(response.LastErrorText)}!");
                            }

                            try
                            {
                                var cid = GetCid(attachment);
                                // The part index is passed to IfEmpty as the alternative name;
                                // e.g. responseFile "C:\out\resp.xml" with Content-ID "att1" gives
                                // "C:\out\resp.xml_att1.bin".
                                var partName = GetMimeName(cid).IfEmpty(i.ToString());
                                var resultFileName = $"{responseFile}_{partName}.bin";

                                // When one attachment cannot be saved, every file in the response
                                // directory named responseFile_*.bin is deleted, errors during
                                // deletion are ignored, MtomFiles is emptied and the send fails.
                                if (!attachment.SaveBody(resultFileName))
                                {
                                    try
                                    {
                                        var files = Directory.GetFiles(Path.GetDirectoryName(responseFile), "*", SearchOption.TopDirectoryOnly).ToList();

                                        foreach (var file in files)
                                        {
                                            if (file.StartsWith($"{responseFile}_", StringComparison.OrdinalIgnoreCase) &&
                                                file.EndsWith(".bin", StringComparison.OrdinalIgnoreCase))
                                            {
                                                File.Delete(file);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    this.MtomFiles.Clear();

                                    throw new HttpException(
                                        $"Der Teil {i} MIME-Response kann nicht in Datei {responseFile}_{partName}.bin gespeichert werden! {GetLastErrorText(attachment.LastErrorText)}!");
                                }

                                // Keyed by the unsanitized Content-ID so callers can look files up
                                // by the ID used in the XML; a repeated ID overwrites the earlier
                                // entry.
                                this.MtomFiles[cid] = resultFileName;
                            }
                            finally
                            {
                                if (attachment != null)
                                {
                                    attachment.Dispose();
                                }
                            }
                        }
                    }
                }
                finally
                {
                    response.Dispose();
                }

                if (!found)
                {
                    // A body with no MIME parts is taken as plain XML: it is loaded and saved
                    // again to responseFile, so a non-XML body fails here.
                    var responseXml = new Chilkat.Xml();

                    try
                    {
                        if (!responseXml.LoadXmlFile($"{responseFile}.org"))
                        {
                            throw new HttpException(
                                $"Der XML-Response kann nicht aus Datei {responseFile}.org geladen werden! {GetLastErrorText(responseXml.LastErrorText)}!");
                        }

                        if (!responseXml.SaveXml(responseFile))
                        {
                            throw new HttpException(
                                $"Der XML-Response kann nicht in Datei {responseFile} gespeichert werden! {GetLastErrorText(responseXml.LastErrorText)}!");
                        }
                    }
                    finally
                    {
                        responseXml.Dispose();
                    }
                }
            }
            finally
            {
                // A response with another status stays for GetHttpResponseError, which reads its
                // body; InitProperties and Dispose release it.
                if (this.httpStatusCode == HttpStatusCode.OK)
                {
                    this.httpResponse?.Dispose();
                    this.httpResponse = null;
                }
                // The temporary file is deleted on every path, including after an exception.
                File.Delete($"{responseFile}.org");
            }
        }

        private void SetBinaryRequest(string requestFile)
        {
            // Plain POST whose body is the request file's bytes as application/octet-stream.
            this.httpRequest = new Chilkat.HttpRequest { VerboseLogging = this.httpClient.VerboseLogging };

            this.httpRequest.UsePost();

            this.httpVersion = this.httpRequest.HttpVersion;

            Uri startInfo;
            try
            {
                startInfo = new Uri(ServerSettings.Url, UriKind.Absolute);
                // Only the host is kept from the URL; port and SSL are taken from ServerSettings
                // when the request is sent.
                this.domain = startInfo.Host;
            }
            catch (Exception ex)
            {
                throw new HttpException(
                    $"Die URL \"{string.Format("{0} ({1})", ServerSettings.Url, ServerSettings.Port)}\" ist ungültig! {ex.Message}");
            }

            try
            {
                this.httpRequest.Path = startInfo.AbsolutePath;
            }
            catch (Exception ex)
            {
                throw new HttpException(
                    $"Der absolute Pfad der URL \"{string.Format("{0} ({1})", ServerSettings.Url, ServerSettings.Port)}\" kann nicht ermittelt werden! {ex.Message}");
            }

            this.httpRequest.AddHeader("Content-Type", "application/octet-stream");
            // Content-Length is set explicitly from the file size on disk, which matches the body
            // loaded from that file just below.
            this.httpRequest.AddHeader(
                "Content-Length",
                string.Format(Constant.Constant.FormatProvider, "{0}", new FileInfo(requestFile).Length));

            if (!this.httpRequest.LoadBodyFromFile(requestFile))
            {
                throw new HttpException(
                    $"Die Request-Datei \"{requestFile}\" kann nicht gelesen werden! {GetLastErrorText(this.httpClient.LastErrorText)}");
            }
        }

        private void SetLogging()
        {
            // Either log file turns verbose logging on; the flag is later copied to the request.
            if (!string.IsNullOrWhiteSpace(ServerSettings.DebugLogFile))
            {
                this.httpClient.DebugLogFilePath = ServerSettings.DebugLogFile;
                this.httpClient.VerboseLogging = true;
            }

            if (string.IsNullOrWhiteSpace(ServerSettings.SessionLogFile))
            {
                return;
            }
            this.httpClient.SessionLogFilename = ServerSettings.SessionLogFile;
            this.httpClient.VerboseLogging = true;
        }

        private void SetMultipartRequest(string requestFile, Dictionary<string, string> includes)
        {
            // Builds a multipart/related MTOM/XOP POST: the root XML string is part 0 and each
            // include file follows as its own part.
            this.httpRequest = new Chilkat.HttpRequest { VerboseLogging = this.httpClient.VerboseLogging, HttpVerb = "POST" };

            this.httpVersion = this.httpRequest.HttpVersion;
            this.httpRequest.ContentType = "multipart/related; start-info=\"text/xml\"; type=\"application/xop+xml\"";
            // Fixed SOAP action sent with every multipart request.
            this.httpRequest.AddHeader("SOAPAction", @"http://www.extra-standard.de/namespace/webservice/execute");

            Uri startInfo;
            try
            {
                startInfo = new Uri(ServerSettings.Url, UriKind.Absolute);
                this.domain = startInfo.Host;
            }
            catch (Exception ex)
            {
                throw new HttpException(
                    $"Die URL \"{string.Format("{0}:{1}", ServerSettings.Url, ServerSettings.Port)}\" ist ungültig! {ex.Message}");
            }

            try
            {
                this.httpRequest.Path = startInfo.AbsolutePath;
            }
            catch (Exception ex)
            {
                throw new HttpException(
                    $"Der absolute Pfad der URL \"{string.Format("{0} ({1})", ServerSettings.Url, ServerSettings.Port)}\" kann nicht ermittelt werden! {ex.Message}");
            }

            // ReadAllText decodes by BOM, else with headerEncoding, taken from the file's own XML
            // declaration. The text is then re-encoded with it, so the bytes and the charset
            // header agree.
            var requestMessage = File.ReadAllText(requestFile, Encoding.GetEncoding(this.headerEncoding));
            // Root part is added as a string with the request's charset, so part 0 carries the
            // whole XML message.
            this.httpRequest.AddStringForUpload2(
                string.Empty,
                string.Empty,
                requestMessage,
                this.headerEncoding,
                "application/xop+xml; type=\"text/xml\"; charset=" + this.headerEncoding);

            if (includes != null)
            {
                // Sub-header indexes start at 1 because index 0 is the root XML part added above;
                // include n gets index n in enumeration order.
                var i = 1;
                foreach (var attachment in includes)
                {
                    if (!this.httpRequest.AddFileForUpload2(string.Empty, attachment.Value, "application/octet-stream"))
                    {
                        throw new HttpException(
                            $"Die Datei \"{attachment.Value}\" kann dem MTOMP/SOAP-Request nicht hinzugefügt werden! {GetLastErrorText(this.httpClient.LastErrorText)}!");
                    }

                    // The Content-ID is sent in angle brackets, e.g. key "att1" becomes "<att1>".
                    if (!this.httpRequest.AddSubHeader(i, "Content-ID", $"<{attachment.Key}>"))
                    {
                        throw new HttpException(
                            $"Die Content-ID \"{attachment.Key}\" kann dem MTOMP/SOAP-Request nicht hinzugefügt werden! {GetLastErrorText(this.httpClient.LastErrorText)}!");
                    }
                    this.httpRequest.AddSubHeader(i, "Content-Transfer-Encoding", "binary");
                    i++;
                }
            }

            // Redirects are followed only for multipart requests; the binary path leaves the
            // client's setting as it is.
            this.httpClient.FollowRedirects = true;
        }

        private void SetProxySettings()
        {
            // With no proxy server set, the system-wide proxy is used unless DeactivateIEProxy is
            // set; with a server set, Proxy.LogOnInformation is dereferenced without a null check
            // and must exist.
            if (string.IsNullOrWhiteSpace(ServerSettings.Proxy?.Server))
            {
                //Wenn kein Proxy angegeben wurde, versuche automatisch den systemweiten Proxy 
                //zu ermittlen, wenn nicht anders vorgegebenwerden soll
                this.httpClient.UseIEProxy = true;
                if (ServerSettings.DeactivateIEProxy)
                {
                    this.httpClient.UseIEProxy = false;
                }
            }
            else
            {
                this.httpClient.ProxyDomain = ServerSettings.Proxy.Server;
                this.httpClient.ProxyPort = ServerSettings.Proxy.Port;
                if (!string.IsNullOrEmpty(ServerSettings.Proxy.LogOnInformation.User))
                {
                    this.httpClient.ProxyLogin = ServerSettings.Proxy.LogOnInformation.User;
                }

                if (!string.IsNullOrEmpty(ServerSettings.Proxy.LogOnInformation.Password))
                {
                    this.httpClient.ProxyPassword = ServerSettings.Proxy.LogOnInformation.Password;
                }

                // Maps the configured method to Chilkat's names; None and any value not listed
                // give an empty string.
                switch (ServerSettings.Proxy.ProxyAuthMethod)
                {
                    case ProxyAuthMethod.ProxyAuthNone:
                        this.httpClient.ProxyAuthMethod = string.Empty;
                        break;

                    case ProxyAuthMethod.ProxyAuthNtlm:
                        this.httpClient.ProxyAuthMethod = "ntlm";
                        break;

                    case ProxyAuthMethod.ProxyAuthDigest:
                        this.httpClient.ProxyAuthMethod = "digest";
                        break;

                    case ProxyAuthMethod.ProxyAuthBasic:
                        this.httpClient.ProxyAuthMethod = "basic";
                        break;

                    default:
                        this.httpClient.ProxyAuthMethod = string.Empty;
                        break;
                }
            }
        }

        private void SetSendReceiveRate()
        {
            this.receiveRate = this.HandleReceiveRate;
            // Both callbacks are registered from the delegates held in fields, not from temporary
            // method-group conversions.
            this.httpClient.setReceiveRateCb(this.receiveRate);

            this.sendRate = this.HandleSendRate;
            this.httpClient.setSendRateCb(this.sendRate);
        }

        /// <summary>
        ///   Sets the ssl client cert.
        /// </summary>
        /// <exception cref="HttpException">
        ///   If something goes wrong.
        /// </exception>
        private void SetSslClientCert()
        {
            // Without a certificate file nothing is set; otherwise the PFX file is read fully into
            // memory, loaded with its password and handed to the client, and the Cert object is
            // disposed in the finally block.
            if (string.IsNullOrWhiteSpace(ServerSettings.ClientCertFile))
            {
                return;
            }

            Chilkat.Cert cert = null;

            try
            {
                cert = new Chilkat.Cert();
                var pfxdata = Functions.Functions.FileToByteArray(ServerSettings.ClientCertFile);

                if (!cert.LoadPfxData(pfxdata, ServerSettings.ClientCertPassword))
                {
                    cert.Dispose();
                    throw new HttpException(
                        $"Die Datei \"{ServerSettings.ClientCertFile}\" mit dem SSL-Client-Zertifikat kann nicht geladen werden! {GetLastErrorText(cert.LastErrorText)}");
                }

                if (!this.httpClient.SetSslClientCert(cert))
                {
                    cert.Dispose();
                    throw new HttpException(
                        $"Die Datei \"{ServerSettings.ClientCertFile}\" mit dem SSL-Client-Zertifikat kann nicht gesetzt werden! {GetLastErrorText(this.httpClient.LastErrorText)}");
                }
            }
            finally
            {
                cert?.Dispose();
            }
        }

        private void SetUserData()
        {
            // Login is applied only when a user name is set; the password may then be null.
            if (string.IsNullOrEmpty(ServerSettings.LogOnInformation?.User))
            {
                return;
            }

            this.httpClient.Login = ServerSettings.LogOnInformation.User;
            this.httpClient.Password = ServerSettings.LogOnInformation?.Password;

            // Sets the flag for the chosen method; AuthNone and values not listed set no flag and
            // leave Chilkat's default.
            switch (ServerSettings.HttpAuthMethod)
            {
                case HttpAuthMethod.AuthNone:
                    break;

                case HttpAuthMethod.AuthDigest:
                    this.httpClient.DigestAuth = true;
                    break;

                case HttpAuthMethod.AuthNtlm:
                    this.httpClient.NtlmAuth = true;
                    break;

                case HttpAuthMethod.AuthNegotiate:
                    this.httpClient.NegotiateAuth = true;
                    break;
            }
        }

        private void ValidateBaseSettings()
        {
            // Shared by IsConnectionPossible and ValidateSettings; a null ServerSettings is caught
            // here before any member is read.
            if (ServerSettings == null)
            {
                throw new HttpException("Die Servereinstellungen wurde nicht angegeben");
            }

            if (string.IsNullOrWhiteSpace(ServerSettings.Url))
            {
                throw new HttpException("Die URL wurde nicht angegeben");
            }
        }

        private void ValidateServerSettings()
        {
            // Port and both timeouts must be at least 1.
            if (ServerSettings.Port < 1)
            {
                throw new HttpException("Der Port darf nicht kleiner als 1 sein.");
            }

            if (ServerSettings.ConnectionTimeOut < 1)
            {
                throw new HttpException("Das Verbindungs-Timeout nicht kleiner als 1 Sekunde sein.");
            }

            if (ServerSettings.ReadTimeOut < 1)
            {
                throw new HttpException("Das Lese-Timeout nicht kleiner als 1 Sekunde sein.");
            }
        }

        private void ValidateSettings(string requestFile, string responseFile)
        {
            this.ValidateBaseSettings();
            this.ValidateServerSettings();

            // Order of checks: settings, request file given, present and non-empty, response file
            // given, its directory present, then the certificate file.
            if (string.IsNullOrWhiteSpace(requestFile))
            {
                throw new HttpException("Die Requestdatei wurde nicht angegeben");
            }

            if (!File.Exists(requestFile))
            {
                throw new HttpException(
                    $"Die Requestdatei \"{requestFile}\" existiert nicht oder der Zugriff auf ein enthaltenes Verzeichnis ist nicht möglich!");
            }

            var fi = new FileInfo(requestFile);
            if (fi.Length < 1)
            {
                throw new HttpException($"Die Requestdatei \"{requestFile}\" ist leer!");
            }

            if (string.IsNullOrWhiteSpace(responseFile))
            {
                throw new HttpException("Die Responsedatei wurde nicht angegeben");
            }

            string responseDir;
            try
            {
                // A bare file name such as "resp.xml" gives an empty directory, for which
                // Directory.Exists is false, so the response file must include an existing
                // directory.
                responseDir = Path.GetDirectoryName(responseFile);
            }
            catch (Exception ex)
            {
                throw new HttpException(
                    $"Das Verzeichnis der Responsedatei \"{responseFile}\" kann nicht bestimmt werden! {ex.Message}");
            }

            if (!Directory.Exists(responseDir))
            {
                throw new HttpException(
                    $"Das Verzeichnis \"{responseDir}\" der Responsedatei  existiert nicht oder der Zugriff auf ein enthaltenes Verzeichnis ist nicht möglich!");
            }

            if (!string.IsNullOrWhiteSpace(ServerSettings.ClientCertFile)
                && !File.Exists(ServerSettings.ClientCertFile))
            {
                throw new HttpException(
                    $"Die Datei \"{ServerSettings.ClientCertFile}\" mit dem SSL-Client-Zertifikat existiert nicht oder der Zugriff auf ein enthaltenes Verzeichnis ist nicht möglich!");
            }

            // Runs for binary sends too, so every request file must parse as XML even though only
            // the multipart path uses the charset.
            this.headerEncoding = GetXmlEncoding(requestFile).HeaderName;
        }

        #endregion
    }
}
