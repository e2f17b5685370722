/*
 * Posts an XML request to the configured server and turns the reply into an XML byte stream, an
 * optional response file and a set of extracted binary parts. The request goes either as a single
 * octet-stream body or as a multipart/related MTOM message with binary include parts. Both public
 * SendBinaryRequest overloads set UseStream and IsMultiPart, then share one private path: reset
 * state, validate the settings and find the request encoding, build the handler chain, post
 * synchronously through AsyncContext, and hand the reply to ProcessReponse. Status, version, byte
 * counts, MtomFiles and error text stay on the instance afterwards, so calls on one instance must
 * not overlap.
 */
using SOLRATIA.ExtraGenerator.Constant;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Functions;
using Microsoft.Extensions.Logging;
using Nito.AsyncEx;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Handlers;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace SOLRATIA.ExtraGenerator.Http
{
    /// <summary>
    /// MTOM (Message Transmission Optimization Mechanism)
    /// </summary>
    public class HttpTransfer
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public HttpTransfer(ILogger<HttpTransfer> logger)
        {
            // The logger is kept for every later step, and InitProperties puts the status,
            // version, byte counters and Domain into their pre-send values, so the getters return
            // defined values before any request is sent.
            Logger = logger;
            InitProperties();
        }

        #region Properties

        /// <summary>
        /// Die Domain
        /// </summary>
        private string Domain { get; set; }

        /// <summary>
        /// Liefert zurück ob eine Erfolgreiche verbindung hergestellt wurde
        /// </summary>
        public bool IsSuccessStatusCode { get; private set; }

        /// <summary>
        /// Injected once in the constructor and used by every method; it is never replaced.
        /// </summary>
        private ILogger<HttpTransfer> Logger { get; }

        /// <summary>
        /// Holds the placeholder set in InitProperties until ProcessReponse copies the real status
        /// code of a received response into it.
        /// </summary>
        private HttpStatusCode HttpStatusCode { get; set; }

        /// <summary>
        /// Holds the text "1.0" from InitProperties until ProcessReponse stores the response's
        /// protocol version, for example "1.1".
        /// </summary>
        private string HttpVersion { get; set; }

        /// <summary>
        /// Set by the public overloads from the caller's flag, and forced to true in the private
        /// SendBinaryRequest whenever includes are passed, so it reflects the request form actually
        /// built.
        /// </summary>
        private bool IsMultiPart { get; set; }

        /// <summary>
        /// Gets the body of a non-200 response appended to it by ProcessReponse, or is overwritten
        /// with the logging handler's error text when the transfer throws.
        /// </summary>
        private string LastErrorText { get; set; }

        /// <summary>
        /// Only assigned at the start of each private SendBinaryRequest call, so it is null before
        /// the first send. Afterwards it maps each response part after the first to its file path
        /// and in-memory copy, keyed by Content-ID or by part index.
        /// </summary>
        public Dictionary<string, MulipartFile> MtomFiles { get; private set; }

        /// <summary>
        /// Never assigned in this class; the response XML is returned as a stream or written to the
        /// response file instead.
        /// </summary>
        public string ResponseText { get; private set; }

        /// <summary>
        /// Die Serverdaten
        /// </summary>
        public HttpServerSettings ServerSettings { get; set; }

        /// <summary>
        /// Set after a successful read to the length of the returned XML stream only; binary MTOM
        /// parts are not counted.
        /// </summary>
        private long ReceivedBytes { get; set; }


        /// <summary>
        /// Updated during the upload by the send-progress event hooked up in InitHttpClientHandler,
        /// and reset to zero before each send.
        /// </summary>
        private long SentBytes { get; set; }

        /// <summary>
        /// Soll der Response in einem MemoryStream gespeichert werden
        /// </summary>
        private bool UseStream { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the accumulated error text described on LastErrorText; callers usually read it
        /// after IsSuccessStatusCode turned out false or a transfer exception was thrown.
        /// </summary>
        public string GetHttpResponseError()
        {
            return LastErrorText;
        }

        /// <summary>
        /// Until ProcessReponse has seen a response, this returns the placeholder set by
        /// InitProperties rather than a real server answer.
        /// </summary>
        public HttpStatusCode GetHttpStatusCode()
        {
            return HttpStatusCode;
        }

        /// <summary>
        /// Returns the version string stored by ProcessReponse, or "1.0" if no response has arrived
        /// since the last reset.
        /// </summary>
        public string GetHttpVersion()
        {
            return HttpVersion;
        }

        /// <param name="value">Der Mime-Part deren bereinigter Dateiname ermittelt werden soll</param>
        /// <returns>Der bereinigte Dateiname</returns>
        public string GetMimeName(string value)
        { 
            // Replaces every character the platform forbids in file names with an underscore, so a
            // Content-ID can be used in a path; for example "a/b" becomes "a_b". The result is
            // used by ProcessReponse as part of the .bin file name for each binary part.
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
            {
                value = value.Replace(c, '_');
            }

            return value;
        }

        /// <summary>
        /// Reports the length of the XML stream produced by the latest successful call, as set at
        /// the end of the private SendBinaryRequest.
        /// </summary>
        public long GetReceivedBytes()
        {
            return ReceivedBytes;
        }

        /// <summary>
        /// Reports the last running total from the send-progress event, so a failed upload can
        /// still show a partial byte count.
        /// </summary>
        public long GetSentBytes()
        {
            return SentBytes;
        }

        /// <param name="requestFile">Der Request der gesendet werden soll</param>
        /// <param name="responseFile">Die Datei in welcher der Response gespeichert werden soll</param>
        /// <param name="includes">Die Include-Dateien</param>
        public void SendBinaryRequest(string requestFile, string responseFile, bool isMultiPart, Dictionary<string, MulipartFile> includes)
        {
            // File mode: the request is read from requestFile and the XML answer is written to
            // responseFile, with binary parts saved beside it.
            IsMultiPart = isMultiPart;
            // UseStream must be set before the shared path runs, because ValidateSettings,
            // SetBinaryRequest and ProcessReponse all branch on it.
            UseStream = false;

            Logger.LogDebug("SendBinaryRequest(requestFile: {requestFile}, responseFile: {responseFile}, IsMultiPart: {IsMultiPart}, UseStream: {UseStream}, includes.Count: {includesCount})", requestFile, responseFile, isMultiPart, UseStream, includes?.Count);

            // The response stream is discarded here because in file mode the caller reads the
            // result from responseFile and MtomFiles.
            SendBinaryRequest(requestFile, responseFile, includes, null, out Stream _);
        }

        /// <param name="requestStream">Der Request-Stream welcher gesendet werden soll</param>
        /// <param name="includes">Die Include-Dateien</param>
        /// <returns>Über diesen Rückgabewert kann der Response abgerufen werden</returns>
        public Stream SendBinaryRequest(Stream requestStream, bool isMultiPart, Dictionary<string, MulipartFile> includes)
        {
            // Stream mode: the request text is taken from requestStream and nothing is written to
            // disk.
            IsMultiPart = isMultiPart;

            // With UseStream true, ValidateSettings checks the stream instead of files, and binary
            // response parts are kept only as MemoryStreams with a null FilePath.
            UseStream = true;

            Logger.LogDebug("SendBinaryRequest(IsMultiPart: {IsMultiPart}, UseStream: {UseStream}, includesCount: {includesCount})", isMultiPart, UseStream, includes?.Count);

            // Both path arguments are null on purpose; ValidateSettings and the request builders
            // use only the stream when UseStream is set.
            SendBinaryRequest(null, null, includes, requestStream, out Stream responseBodyStream);

            // This is the first MIME part or the whole body, re-encoded in its declared encoding,
            // or null when the server returned no content or a status other than 200.
            return responseBodyStream;
        }

        /// <param name="responseFile">Die Responsedatei, zu der die Mimepart-Dateien gehören</param>
        private void CleanupMtomFiles(string responseFile)
        {
            // Used when saving a binary part fails, so that no partial set of .bin files is left
            // beside the response file.
            Logger.LogDebug("CleanupMtomFiles(responseFile: {responseFile})", responseFile);

            try
            {
                // Lists only the top level of the response file's directory; ValidateSettings has
                // already made sure that directory exists in file mode.
                List<string> responseFiles = Directory.GetFiles(System.IO.Path.GetDirectoryName(responseFile), "*", System.IO.SearchOption.TopDirectoryOnly).ToList();

                foreach (string xmltempFile in responseFiles)
                {
                    // Matches the naming used in ProcessReponse: for response file "out\resp.xml"
                    // and Content-ID "p1" the part file is "out\resp.xml_p1.bin". Any file fitting
                    // this pattern is removed, including ones left by earlier calls with the same
                    // response file.
                    if (xmltempFile.StartsWith(responseFile + "_", StringComparison.OrdinalIgnoreCase) &&
                             xmltempFile.EndsWith(".bin", StringComparison.OrdinalIgnoreCase))
                    {
                        try
                        {
                            // A file that cannot be deleted is skipped so the remaining part files
                            // are still removed.
                            File.Delete(xmltempFile);
                        }
                        catch
                        {
                            // Es wird keine Fehlerbehandlung benötigt (sollte nur eine Temp-Datei nicht gelöscht werden können,
                            // kann diese nach dem Clean-Up manuell gelöscht werden)
                        }
                    }
                }
            }
            catch
            {
                // Es wird keine Fehlerbehandlung benötigt (sollte nur eine Temp-Datei nicht gelöscht werden können,
                // kann diese nach dem Clean-Up manuell gelöscht werden)
            }

            // Cleared even if deletion failed, so MtomFiles never points to files that may already
            // be gone after a failed call.
            MtomFiles.Clear();

            Logger.LogDebug("CleanupMtomFiles(responseFile: {responseFile}) - done", responseFile);
        }

        /// <returns>Die Boundary aus dem Content</returns>
        private string GetBoundary(HttpContent httpContent)
        {
            Logger.LogDebug("GetBoundary(httpContent): Start");

            // Returns an empty string rather than throwing when there is no content or no
            // Content-Type header.
            if (httpContent == null)
            {
                Logger.LogDebug("GetBoundary: Ende, httpContent == null");
                return string.Empty;
            }

            if (httpContent.Headers.ContentType == null)
            {
                Logger.LogDebug("GetBoundary: Ende, httpContent.Headers.ContentType == null");
                return string.Empty;
            }
           
            // Splits the header text on spaces and takes the first token starting with
            // "boundary="; for "multipart/mixed; boundary=abc" this yields "abc". If no such token
            // exists, First throws InvalidOperationException.
            string boundary = httpContent.Headers.ContentType.ToString()
                .Split(' ')
                .Where(entry => entry.StartsWith("boundary="))
                .First()
                .Substring("boundary=".Length);

            // Only angle brackets are stripped; any quotation marks around the value are kept and
            // end up in the boundary that SetMultipartRequest writes back.
            boundary = boundary.TrimStart('<').TrimEnd('>');

            Logger.LogDebug("GetBoundary: Ende, boundary={boundary}", boundary);

            return boundary;
        }

        private string GetCid(HttpContentHeaders keyValuePairs)
        {
            // Takes only the first Content-ID value of the part and returns null if the header is
            // missing.
            string cid = keyValuePairs.TryGetValues("Content-ID", out IEnumerable<string> values) ? values.FirstOrDefault() : null;

            if (!string.IsNullOrWhiteSpace(cid))
            {
                // Content-IDs are sent as "<id>" (see SetIncludes), so "<abc@x>" becomes "abc@x"
                // and matches the plain keys used in MtomFiles.
                cid = cid.TrimStart('<').TrimEnd('>');
            }

            Logger.LogDebug("GetCid: cid={cid}", cid);

            // Returning an empty string lets the caller substitute the part index as the key.
            return cid ?? string.Empty;
        }

        private Uri GetUri(string url, int port)
        {
            Logger.LogDebug("GetUri(url: {url}, port: {port})", url, port);

            UriBuilder builder;

            try
            {
                // Throws for a URL without a scheme, which sends control to the fallback in the
                // catch block.
                Uri baseUri = new Uri(url);

                // Port is not among the requested components, so any port written in the URL is
                // dropped here; a URL naming port 9000 with a settings port of 8443 ends up on
                // 8443.
                string cleanUri = baseUri.GetComponents(UriComponents.Fragment | UriComponents.Host | UriComponents.Path | UriComponents.Query | UriComponents.Scheme | UriComponents.UserInfo, UriFormat.UriEscaped);

                Logger.LogDebug("GetUri: cleanUri={cleanUri}", cleanUri);

                Uri baseAddress = new Uri(cleanUri, UriKind.Absolute);

                Logger.LogDebug("GetUri: baseAddress={baseAddress}", baseAddress);

                // The settings port always wins over whatever port the URL contained.
                builder = new UriBuilder(baseAddress) { Port = port };
            }
            catch (Exception ex)
            {
                Logger.LogInformation(ex, "GetUri: Fehler bei der Erstellung der Uri");

                try
                {
                    Logger.LogDebug("GetUri: new UriBuilder(url: {url}, port: {port})", url, port);

                    // The UriBuilder string constructor accepts forms the Uri constructor rejects,
                    // such as a host name without a scheme; if this also fails the exception
                    // propagates to the caller.
                    builder = new UriBuilder(url) { Port = port };
                }
                catch (Exception ex2)
                {
                    Logger.LogError("GetUri: Fehler bei der Erstellung der Uri! {Exception}", ex2);
                    throw;
                }
            }

            Logger.LogDebug("GetUri: builder.Uri={builderUri}", builder.Uri);

            return builder.Uri;
        }

        private Encoding GetXmlEncoding(string file)
        {
            Logger.LogDebug("GetXmlEncoding(file: {file})", file);
            
            // Declared outside the try so the finally block can close the reader even when opening
            // or reading fails.
            XmlTextReader xmlTextReader = null;

            try
            {
                xmlTextReader = new XmlTextReader(file);
                // DTDs are skipped and no resolver is set, so only the file itself is read while
                // looking for the declaration.
                xmlTextReader.DtdProcessing = DtdProcessing.Ignore;
                xmlTextReader.XmlResolver = null;

                // Moving to the first content node makes the reader consume the XML declaration or
                // byte order mark, after which Encoding reports what the file declares.
                xmlTextReader.MoveToContent();

                // This encoding is used later both to read the request text and to encode it into
                // the outgoing body.
                Encoding encoding = xmlTextReader.Encoding;

                Logger.LogDebug("GetXmlEncoding: Ende, encoding={encoding}", encoding);

                return encoding;
            }
            catch (Exception ex)
            {
                Logger.LogError("GetXmlEncoding: Fehler bei der Ermittlung des Encodings! {Exception}", ex);
                // Every reading error, including a missing or malformed file, is rethrown as
                // HttpTransferException with the file name in the message.
                throw new HttpTransferException(string.Format("Das Encoding der Datei \"{0}\" kann nicht ermittelt werden! {1}", file, ex));
            }
            finally
            {
                if (xmlTextReader != null)
                {
                    xmlTextReader.Close();
                }

                xmlTextReader?.Dispose();
            }
        }

        /// <param name="value">String in der nach dem Encoding gesucht werden soll</param>
        private Encoding GetXmlStrEncoding(string value)
        {
            Logger.LogDebug("GetXmlStrEncoding");

            try
            {
                // Works on a string already held in memory, so the declaration is read for its
                // text only; the bytes were decoded before this call.
                using (StringReader stringReader = new StringReader(value))
                {
                    // Fragment conformance lets the reader start at content that is not a complete
                    // document.
                    XmlReaderSettings settings = new XmlReaderSettings
                    {
                        ConformanceLevel = ConformanceLevel.Fragment
                    };

                    using (XmlReader xmlReader = XmlReader.Create(stringReader, settings))
                    {
                        // Only the first node is inspected; for a string starting with an XML
                        // declaration that node is the declaration.
                        if (xmlReader.Read())
                        {
                            // A declaration such as encoding="ISO-8859-1" yields that name, which
                            // Encoding.GetEncoding resolves; an unknown name throws and is wrapped
                            // below.
                            string encodingString = xmlReader.GetAttribute("encoding");

                            if (encodingString != null)
                            {
                                Logger.LogDebug("GetXmlStrEncoding: Ende, encodingString={encodingString}", encodingString);
                                return Encoding.GetEncoding(encodingString);
                            }
                        }
                    }
                }

                // Without an encoding attribute on the first node, the shared Utf8Encoding
                // constant is used.
                Logger.LogDebug("GetXmlStrEncoding: Ende, encodingString={encodingString}", Constant.Constant.Utf8Encoding);
                return Constant.Constant.Utf8Encoding;
            }
            catch (Exception ex)
            {
                Logger.LogError("GetXmlStrEncoding: Fehler bei der Ermittlung des Encodings! {Exception}", ex);
                throw new HttpTransferException(string.Format("Das Encoding der Zeichenkette kann nicht ermittelt werden! {0}", ex));
            }
        }

        private void InitHttpClient(HttpClient httpClient)
        {
            Logger.LogDebug("InitHttpClient");
            
            // Every request is posted to this base address, built from the URL with the settings
            // port applied.
            httpClient.BaseAddress = GetUri(ServerSettings.Url, ServerSettings.Port);
            // Domain is only used to name the server in the error thrown when no response arrives.
            Domain = httpClient.BaseAddress.Host;

            // ReadTimeOut is in seconds and bounds the whole request; a value of 120 gives the
            // client two minutes.
            httpClient.Timeout = TimeSpan.FromSeconds(ServerSettings.ReadTimeOut);

            Logger.LogDebug("InitHttpClient: Ende, httpClient.BaseAddress: \"{httpClientBaseAddressHost}\", httpClient.Timeout: {httpClientTimeout}", httpClient.BaseAddress.Host, httpClient.Timeout);
        }

        private HttpClientHandler InitHttpClientHandler(ProgressMessageHandler progressMsgHander)
        {
            // Builds the innermost handler and places it under the progress handler; the caller
            // disposes it. Redirects are followed. SentBytes takes the running total reported by
            // the latest send-progress event.
            Logger.LogDebug("InitHttpClientHandler");

            // Automatic redirects are on, so the final response after any redirect is what
            // ProcessReponse sees.
            HttpClientHandler httpClientHandler = new HttpClientHandler
            {
                AllowAutoRedirect = true,
            };

            // Credentials, proxy and client certificate are applied to this handler before it goes
            // under the progress handler, because settings on a handler cannot be changed once it
            // has sent a request.
            SetUserData(httpClientHandler);

            SetProxy(httpClientHandler);

            SetSslClientCert(httpClientHandler);

            // The progress handler wraps this handler, and the logging handler built later wraps
            // the progress handler, so a request passes logging, then progress, then the actual
            // transport.
            progressMsgHander.InnerHandler = httpClientHandler;

            // Each send builds a fresh progress handler, so this subscription lives only for the
            // one request it serves.
            progressMsgHander.HttpSendProgress += delegate (object sender, HttpProgressEventArgs e)
            {
                SentBytes = e.BytesTransferred;
            };

            Logger.LogDebug("InitHttpClientHandler: Ende");

            return httpClientHandler;
        }

        private void InitProperties()
        {
            // Reset at the start of every send, so status, version and counters never mix values
            // from two calls.
            HttpStatusCode = HttpStatusCode.PaymentRequired; //  z.B. 402-Fehlercode, da dieser keine Bedeutung hat.
            // A textual default; ProcessReponse overwrites it with the version of the real
            // response.
            HttpVersion = "1.0";
            SentBytes = 0;
            ReceivedBytes = 0;
            Domain = string.Empty;
        }

        /// <summary>
        /// Verarbeitet die Rückgabe
        /// </summary>
        /// <param name="responseFile">Die Datei in welcher der XML-Anteil des Response gespeichert werden soll</param>
        private Stream ProcessReponse(HttpResponseMessage httpResponse, string responseFile)
        {
            Logger.LogDebug("ProcessReponse(responseFile: {responseFile})", responseFile);

            Stream responseBodyStream = null;

            // A missing response message is treated as an unreachable server; LastErrorText may
            // carry details from earlier steps.
            if (httpResponse == null)
            {
                Logger.LogError("ProcessReponse: Der Server \"{Domain}\" antwortet nicht! {LastErrorText}", Domain, LastErrorText);
                throw new HttpTransferException("Der Server \"" + Domain + "\" antwortet nicht! " + LastErrorText);
            }

            // Status and version are recorded before any content check, so they are valid even
            // when no body follows.
            HttpStatusCode = httpResponse.StatusCode;
            HttpVersion = httpResponse.Version.ToString();
            // Only 200 counts as success; for example 201 or 204 makes IsSuccessStatusCode false
            // and skips reading a body.
            IsSuccessStatusCode = httpResponse.StatusCode == System.Net.HttpStatusCode.OK;

            Logger.LogDebug("ProcessReponse: httpResponse.StatusCode={httpResponseStatusCode}, httpResponse.Version={httpResponseVersion}, IsSuccessStatusCode={IsSuccessStatusCode}", httpResponse.StatusCode, httpResponse.Version, IsSuccessStatusCode);

            // With no content there is nothing to parse, so null is returned and ReceivedBytes is
            // left at zero.
            if (httpResponse.Content == null)
            {
                Logger.LogError("ProcessReponse: httpResponse.Content == null");
                return responseBodyStream;
            }

            // A non-200 reply does not throw; its body is collected as error text and the caller
            // must check IsSuccessStatusCode.
            if (!IsSuccessStatusCode)
            {
                string httpResponseContent = AsyncContext.Run(async () => await httpResponse.Content.ReadAsStringAsync());

                Logger.LogDebug("ProcessReponse: !IsSuccessStatusCode, httpResponse.Content={html}", httpResponseContent);

                // Appended rather than assigned, so text already present in LastErrorText is kept
                // in front of the server's reply.
                LastErrorText += httpResponseContent;

                return responseBodyStream;
            }

            // Multipart replies are split into the XML root part and binary parts; anything else
            // is treated as a single XML body.
            if (httpResponse.Content.IsMimeMultipartContent())
            {
                Logger.LogDebug("ProcessReponse: httpResponse.Content.IsMimeMultipartContent()");

                // Reads every part into memory in one go; AsyncContext.Run blocks the calling
                // thread until that is done.
                MultipartMemoryStreamProvider multipart = AsyncContext.Run(async () => await httpResponse.Content.ReadAsMultipartAsync());

                Logger.LogDebug("ProcessReponse: multipart.Contents.Count: {multipartContentsCount}", multipart.Contents.Count);

                // The loop index is the part position, so it stays aligned with the server's order
                // even when a part is skipped as null.
                for (int i = 0; i < multipart.Contents.Count; i++)
                {
                    HttpContent content;

                    // A null part is skipped without an entry in MtomFiles.
                    if (multipart.Contents[i] != null)
                    {
                        content = multipart.Contents[i];

                        // The first part is taken as the XML message; every later part is treated
                        // as a binary attachment.
                        if (i == 0)
                        {
                            Logger.LogDebug("ProcessReponse: XML");

                            try
                            {
                                // The part is decoded to text using its own content headers before
                                // its declared encoding is looked up.
                                string xmlBody = AsyncContext.Run(async () => await content.ReadAsStringAsync());

                                // Re-encodes the text in the encoding named in its XML
                                // declaration, or UTF-8, so the bytes match what the declaration
                                // says.
                                byte[] xmlBytes = GetXmlStrEncoding(xmlBody).GetBytes(xmlBody);

                                // This stream becomes the return value and its length later
                                // becomes ReceivedBytes.
                                responseBodyStream = new MemoryStream(xmlBytes);

                                // In file mode the same bytes are also written to responseFile,
                                // replacing any existing file.
                                if (!UseStream)
                                {
                                    Logger.LogDebug("ProcessReponse: XML, !UseStream");

                                    try
                                    {
                                        File.WriteAllBytes(responseFile, xmlBytes);
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.LogError("ProcessReponse: Der Response (Stream) kann nicht gespeichert werden! {Exception}", ex);
                                        throw new HttpTransferException(string.Format("Der Response (Stream) kann nicht gespeichert werden! {0}!", ex));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.LogError("ProcessReponse: Der Response kann nicht gelesen werden! {Exception}", ex);
                                throw new HttpTransferException(string.Format("Der Response kann nicht gelesen werden! {0}!", ex));
                            }
                        }
                        else
                        {
                            Logger.LogDebug("ProcessReponse: binäre Daten");

                            // Each binary part is read as raw bytes without any text decoding.
                            byte[] bytes = AsyncContext.Run(async () => await content.ReadAsByteArrayAsync());

                            // On unreadable data the collected parts are dropped so the caller
                            // never sees a partial set.
                            if (bytes == null)
                            {
                                MtomFiles.Clear();

                                Logger.LogError("ProcessReponse: Der {i}.Teil des MIME-Response kann nicht gelesen werden!", i);
                                throw new Exception(string.Format("Der {0}.Teil des MIME-Response kann nicht gelesen werden!", i));
                            }

                            // The Content-ID without brackets is the key; IfEmpty is given the
                            // part index as its alternative for parts without one.
                            string cid = GetCid(content.Headers).IfEmpty(i.ToString());

                            Logger.LogDebug("ProcessReponse: cid={cid}", cid);

                            // Dictionary.Add throws if two parts share a key; that error reaches
                            // the catch in SendBinaryRequest and is rethrown as a transfer error.
                            MtomFiles.Add(cid, new MulipartFile());

                            // In stream mode the part lives only in memory and FilePath stays
                            // null, which also keeps SetIncludes from adding a filename header if
                            // the entry is sent back.
                            if (UseStream)
                            {
                                Logger.LogDebug("ProcessReponse: UseStream");

                                MtomFiles[cid].FilePath = null;
                                MtomFiles[cid].FileStream = new MemoryStream(bytes);
                            }
                            else
                            {
                                Logger.LogDebug("ProcessReponse: !UseStream");

                                // The key is cleaned because Content-IDs may contain characters
                                // that are not allowed in file names.
                                string mimeName = GetMimeName(cid);

                                // For response file "out\resp.xml" and key "p1" this yields
                                // "out\resp.xml_p1.bin", the pattern CleanupMtomFiles looks for.
                                string mimeFile = responseFile + "_" + mimeName + ".bin";

                                Logger.LogDebug("ProcessReponse: mimeFile={mimeFile}", mimeFile);

                                try
                                {
                                    File.WriteAllBytes(mimeFile, bytes);
                                }
                                catch (Exception ex)
                                {
                                    // Removes the part files already written for this response and
                                    // clears MtomFiles before the failure is reported.
                                    CleanupMtomFiles(responseFile);

                                    Logger.LogError("ProcessReponse: Der {i}.Teil des MIME-Response kann nicht in Datei \"{mimeFile}\" gespeichert werden! {Exception}", i, mimeFile, ex.ToString());
                                    throw new HttpTransferException(string.Format("Der {0}.Teil des MIME-Response kann nicht in Datei \"{1}\" gespeichert werden! {2}!", i, mimeFile, ex));
                                }

                                // In file mode the entry gets both the path on disk and an
                                // in-memory copy of the same bytes.
                                MtomFiles[cid].FilePath = mimeFile;
                                MtomFiles[cid].FileStream = new MemoryStream(bytes);
                            }
                        }
                    }
                }
            }
            else
            {
                Logger.LogDebug("ProcessReponse: !httpResponse.Content.IsMimeMultipartContent()");

                try
                {
                    Logger.LogDebug("ProcessReponse: XML");

                    // A non-multipart 200 reply is treated entirely as the XML message.
                    string xml = AsyncContext.Run(async () => await httpResponse.Content.ReadAsStringAsync());

                    // Same re-encoding as for the first MIME part, so both reply forms produce
                    // bytes in the declared encoding.
                    byte[] xmlBody = GetXmlStrEncoding(xml).GetBytes(xml);

                    responseBodyStream = new MemoryStream(xmlBody);

                    if (!UseStream)
                    {
                        Logger.LogDebug("ProcessReponse: XML, !UseStream");

                        try
                        {
                            // Written only in file mode; in stream mode the returned MemoryStream
                            // is the only copy.
                            File.WriteAllBytes(responseFile, xmlBody);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError("ProcessReponse: Der Response (Datei) kann nicht gespeichert werden! {Exception}", ex);
                            throw new HttpTransferException(string.Format("Der Response (Datei) kann nicht gespeichert werden! {0}!", ex));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError("ProcessReponse: Der Response kann nicht gelesen werden! {Exception}", ex);
                    throw new HttpTransferException(string.Format("Der Response kann nicht gelesen werden! {0}!", ex));
                }
            }

            Logger.LogDebug("ProcessReponse: Ende");

            return responseBodyStream;
        }

        /// <summary>
        /// Erstellt die Requestdatei ("Binary" oder "MTOM") und sendet diese zum angegebenen Server
        /// </summary>
        /// <param name="requestFile">Die Datei die gesendet werden soll</param>
        /// <param name="responseFile">Die Datei, in welcher der Response gespeichert werden soll</param>
        /// <param name="includes">
        /// Die Liste der beizufügenden Mime-Datein
        /// Key => ContentId des Mime-Parts
        /// Value => Datei bzw. Stream des Mime-Parts</param>
        private void SendBinaryRequest(string requestFile, string responseFile, Dictionary<string, MulipartFile> includes, Stream requestStream, out Stream responseStream)
        {
            Logger.LogDebug("SendBinaryRequest(requestFile: {requestFile}, responseFile: {responseFile}, includes.Count: {includesCount})", requestFile, responseFile, includes?.Count);

            // A new dictionary per call keeps parts from an earlier response from being mixed with
            // this one.
            MtomFiles = new Dictionary<string, MulipartFile>();
            // Counters, status and version start fresh for each call.
            InitProperties();

            // Validation must run before any handler is built; it also supplies the encoding used
            // to read and encode the request.
            Encoding requestEncoding = ValidateSettings(requestFile, responseFile, requestStream);

            Logger.LogDebug("SendBinaryRequest: requestEncoding={requestEncoding}", requestEncoding);

            // The nested usings dispose the client, logging handler, transport handler and
            // progress handler after the call, whether it succeeds or throws.
            using (ProgressMessageHandler progressMsgHandler = new ProgressMessageHandler())
            {
                Logger.LogDebug("SendBinaryRequest: progressMsgHandler");

                using (HttpClientHandler httpClientHandler = InitHttpClientHandler(progressMsgHandler))
                {
                    Logger.LogDebug("SendBinaryRequest: httpClientHandler");

                    // The logging handler is given the progress handler and the server settings;
                    // its LastErrorText is read back in the catch block.
                    using (LoggingHandler loggingHandler = new LoggingHandler(progressMsgHandler, ServerSettings))
                    {
                        Logger.LogDebug("SendBinaryRequest: loggingHandler");

                        using (HttpClient httpClient = new HttpClient(loggingHandler))
                        {
                            Logger.LogDebug("SendBinaryRequest: httpClient");
                            
                            // Base address and timeout must be set before the first request goes
                            // out.
                            InitHttpClient(httpClient);
                            
                            HttpContent httpContent = null;
                            HttpResponseMessage httpResponseMessage = null;

                            try
                            {
                                // Passing includes, even an empty dictionary, or asking for
                                // multipart both produce an MTOM request; only a null includes
                                // with the flag off sends a plain body.
                                if (includes != null || IsMultiPart)
                                {
                                    Logger.LogDebug("SendBinaryRequest: MTOM-Request");

                                    // Keeps IsMultiPart in line with the form actually sent when
                                    // includes forced the multipart path.
                                    IsMultiPart = true;
                                    httpContent = SetMultipartRequest(requestFile, includes, requestStream, requestEncoding);
                                }
                                else
                                {
                                    Logger.LogDebug("SendBinaryRequest: POST-Request");

                                    httpContent = SetBinaryRequest(requestFile, requestStream, requestEncoding);
                                }

                                foreach (KeyValuePair<string, IEnumerable<string>> header in httpContent.Headers)
                                {
                                    Logger.LogDebug("SendBinaryRequest: header.Key={headerKey}, header.Value={headerValue}", header.Key, string.Join(";", header.Value));
                                }

                                Logger.LogDebug("SendBinaryRequest: httpClient.PostAsync({httpClientBaseAddress}, httpContent)", httpClient.BaseAddress);

                                // Posts to the base address itself and blocks until the reply
                                // headers and body have been received.
                                httpResponseMessage = AsyncContext.Run(async () => await httpClient.PostAsync(httpClient.BaseAddress, httpContent));

                                Logger.LogDebug("SendBinaryRequest: ProcessReponse(httpResponseMessage, responseFile)");
                                // Returns the XML stream or null; files and MtomFiles are filled
                                // as a side effect.
                                responseStream = ProcessReponse(httpResponseMessage, responseFile);

                                if (responseStream != null)
                                {
                                    // A null stream, for a failed status or missing content,
                                    // leaves ReceivedBytes at zero.
                                    ReceivedBytes = responseStream.Length;
                                }

                                return;
                            }
                            catch (Exception ex)
                            {
                                // Errors thrown in ProcessReponse, including its own
                                // HttpTransferException, also end up here and are wrapped once
                                // more.
                                Logger.LogError("SendBinaryRequest: Fehler bei der Übertragung des Requests. {Exception}", ex);

                                if (loggingHandler != null)
                                {
                                    // Replaces any earlier error text with what the logging
                                    // handler recorded for this transfer.
                                    LastErrorText = loggingHandler.LastErrorText;
                                }

                                // Network-level failures and cancellations, which include a
                                // timeout of HttpClient, get their own exception types so callers
                                // can tell them apart from other errors.
                                if (ex is HttpRequestException)
                                {
                                    throw new HttpTransferRequestException(string.Format("Der Request kann nicht übertragen werden! {0}.", ex));
                                }

                                if (ex is TaskCanceledException)
                                {
                                    throw new HttpTransferTaskCanceledException(string.Format("Der Request kann nicht übertragen werden! {0}.", ex));
                                }

                                throw new HttpTransferException(string.Format("Der Request kann nicht übertragen werden! {0}.", ex));
                            }
                            finally
                            {
                                // The returned stream is a separate MemoryStream, so disposing the
                                // response and request content here does not affect it.
                                httpResponseMessage?.Dispose();
                                httpContent?.Dispose();
                            }
                        }
                    }
                }
            }
        }

        private StringContent SetBinaryRequest(string requestFile, Stream requestStream, Encoding requestEncoding)
        {
            Logger.LogDebug("SetBinaryRequest(requestFile: {requestFile}, requestEncoding: {requestEncoding}), UseStream: {UseStream}", requestFile, requestEncoding, UseStream);

            string request = string.Empty;

            // In stream mode the text is decoded from the caller's stream with the encoding found
            // during validation.
            if (UseStream)
            {
                Logger.LogDebug("SetBinaryRequest: UseStream");

                // Rewinding before the read covers a stream left at its end, for example by the
                // encoding check in ValidateSettings.
                requestStream.SeekToStart();

                // The last argument leaves the caller's stream open when the reader is disposed.
                using (StreamReader reader = new StreamReader(requestStream, requestEncoding, false, 1024, true))
                {
                    request = reader.ReadToEnd();
                }

                requestStream.SeekToStart();
            }
            else
            {
                Logger.LogDebug("SetBinaryRequest: !UseStream");

                // In file mode the whole request file is read as text in its declared encoding.
                request = File.ReadAllText(requestFile, requestEncoding);
            }

            // The text is encoded back into bytes with the same encoding, so the body carries the
            // bytes the declaration describes.
            StringContent httpContent = new StringContent(request, requestEncoding);

            // Replaces the text content type that StringContent sets, so the body goes out as
            // application/octet-stream without a charset parameter.
            httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

            Logger.LogDebug("SetBinaryRequest: Ende");

            return httpContent;
        }

        /// <param name="includes">Die Include-Mime-Part</param>
        private void SetIncludes(MultipartContent content, Dictionary<string, MulipartFile> includes)
        {
            Logger.LogDebug("SetIncludes(content, includes.Count: {includesCount})", includes?.Count);

            // A null dictionary adds no parts, leaving just the XML root part in the message.
            if (includes == null)
            {
                Logger.LogDebug("SetIncludes: Ende, includes == null");
                return;
            }

            foreach (KeyValuePair<string, MulipartFile> include in includes)
            {
                Logger.LogDebug("SetIncludes: include.Key={includeKey}, include.Value.FilePath={includeValueFilePath}", include.Key, include.Value.FilePath);

                byte[] bytes;

                // An in-memory stream is preferred over the file path when both are set.
                if (include.Value.FileStream != null)
                {
                    Logger.LogDebug("SetIncludes: FileStream");

                    // Rewinding before and after reading lets the same MulipartFile stream be read
                    // again by the caller or by a later request.
                    include.Value.FileStream.SeekToStart();
                    bytes = include.Value.FileStream.ReadAllBytes();
                    include.Value.FileStream.SeekToStart();
                }
                else
                {
                    Logger.LogDebug("SetIncludes: FilePath");

                    // Without a stream the file must exist at FilePath; a null or missing path
                    // throws, and that error is rethrown as a transfer error by SendBinaryRequest.
                    bytes = File.ReadAllBytes(include.Value.FilePath);
                }

                ByteArrayContent includePart = new ByteArrayContent(bytes);

                // The filename header is added whenever a path is known, even if the bytes came
                // from the stream.
                if (!string.IsNullOrWhiteSpace(include.Value.FilePath))
                {
                    includePart.Headers.Add("filename", System.IO.Path.GetFileName(include.Value.FilePath));
                }

                // Each include gets the same headers: form-data disposition, octet-stream type and
                // binary transfer encoding.
                includePart.Headers.Add("Content-Disposition", "form-data");

                includePart.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                includePart.Headers.Add("Content-Transfer-Encoding", "binary");

                // The key is wrapped in angle brackets, the same form GetCid strips off when
                // reading a reply.
                includePart.Headers.Add("Content-ID", "<" + include.Key + ">");

                // Parts are appended in dictionary enumeration order, after the XML root part
                // added by SetMultipartRequest.
                content.Add(includePart);
            }

            Logger.LogDebug("SetIncludes: Ende");
        }

        /// <param name="requestFile">Die Datei die gesendet werden soll</param>
        /// <param name="includes">Die Include-Dateien</param>
        private MultipartContent SetMultipartRequest(string requestFile, Dictionary<string, MulipartFile> includes, Stream requestStream, Encoding requestEncoding)
        {
            Logger.LogDebug("SetMultipartRequest(requestFile: {requestFile}, requestEncoding: {requestEncoding}, includes.Count: {includesCount}), UseStream: {UseStream}", requestFile, requestEncoding, includes?.Count, UseStream);

            // A new MultipartContent already carries a Content-Type header with a generated
            // boundary.
            MultipartContent content = new MultipartContent();

            string boundary = string.Empty;

            // Reading the boundary back from the content keeps the new header in step with the
            // boundary MultipartContent writes between the parts.
            if (content.Headers.ContentType != null)
            {
                Logger.LogDebug("SetMultipartRequest: GetBoundary(content)");
                boundary = GetBoundary(content);
            }
            else
            {
                Logger.LogDebug("SetMultipartRequest: Guid.NewGuid()");
                boundary = Guid.NewGuid().ToString();
            }

            // The default multipart/mixed header is removed so it can be replaced by the related
            // type an MTOM message needs.
            content.Headers.Remove("Content-Type");
            // Declares the root part as XOP XML carrying text/xml and reuses the boundary found
            // above.
            content.Headers.Add("Content-Type", "multipart/related; start-info=\"text/xml\"; type=\"application/xop+xml\"; boundary=" + boundary);

            // The SOAPAction value is fixed and is sent on every multipart request.
            content.Headers.Add("SOAPAction", "http://www.extra-standard.de/namespace/webservice/execute");

            string request = string.Empty;

            // Here the branch depends on whether a stream was passed rather than on UseStream;
            // validation makes the two the same.
            if (requestStream != null)
            {
                Logger.LogDebug("SetMultipartRequest: requestStream");

                requestStream.SeekToStart();

                // The reader leaves the caller's stream open and reads it with the encoding found
                // during validation.
                using (StreamReader reader = new StreamReader(requestStream, requestEncoding, false, 1024, true))
                {
                    request = reader.ReadToEnd();
                }

                requestStream.SeekToStart();
            }
            else
            {
                Logger.LogDebug("SetMultipartRequest: !requestStream");

                request = File.ReadAllText(requestFile, requestEncoding);
            }


            // The XML is encoded in the request encoding, and the charset written below names that
            // same encoding.
            StringContent xmlPart = new StringContent(request, requestEncoding);
            xmlPart.Headers.Add("Content-Disposition", "form-data");
            xmlPart.Headers.Remove("Content-Type");
            // Added without validation so the header text, with its quoted type parameter, is sent
            // exactly as written.
            xmlPart.Headers.TryAddWithoutValidation("Content-Type", "application/xop+xml; type=\"text/xml\"; charset=" + requestEncoding.BodyName);
            // The XML part is added first so it is the root part; replies are read with the same
            // rule in ProcessReponse.
            content.Add(xmlPart);

            // Binary parts follow the root part in the same message.
            SetIncludes(content, includes);

            Logger.LogDebug("SetMultipartRequest: Ende");

            return content;
        }

        private void SetProxy(HttpClientHandler httpClientHandler)
        {
            Logger.LogDebug("SetProxy");

            WebProxy webProxy;

            // Without a proxy server in the settings, the handler keeps its default proxy unless
            // DeactivateDefaultProxy asks otherwise.
            if (string.IsNullOrWhiteSpace(ServerSettings.Proxy?.Server))
            {
                Logger.LogDebug("SetProxy: string.IsNullOrWhiteSpace(ServerSettings.Proxy?.Server) == true");

                // A WebProxy with no address plus a bypass entry for the target server makes
                // requests go directly to it instead of through the system proxy.
                if (ServerSettings.DeactivateDefaultProxy)
                {
                    Logger.LogDebug("SetProxy: ServerSettings.DeactivateDefaultProxy");

                    Uri baseUri = GetUri(ServerSettings.Url, ServerSettings.Port);

                    // The bypass entry is the full target URL including the settings port.
                    webProxy = new WebProxy
                    {
                        BypassList = new[] { baseUri.ToString() }
                    };

                    httpClientHandler.Proxy = webProxy;
                }

                Logger.LogDebug("SetProxy: Ende");

                return;
            }

            Logger.LogDebug("SetProxy: string.IsNullOrWhiteSpace(ServerSettings.Proxy?.Server) == false");

            // The proxy port from the settings replaces any port written in the proxy server
            // string, as GetUri does for the target.
            webProxy = new WebProxy
            {
                Address = GetUri(ServerSettings.Proxy.Server, ServerSettings.Proxy.Port)
            };

            Logger.LogDebug("SetProxy: ServerSettings.Proxy.Server={ServerSettingsProxyServer}, ServerSettings.Proxy.Port={ServerSettingsProxyPort}", ServerSettings.Proxy.Server, ServerSettings.Proxy.Port);

            // Credentials are only set for a non-empty user; otherwise the proxy gets an address
            // and no credentials.
            if (!string.IsNullOrEmpty(ServerSettings.Proxy.LogOnInformation.User))
            {
                Logger.LogDebug("SetProxy: !string.IsNullOrEmpty(ServerSettings.Proxy.LogOnInformation.User)");

                webProxy.UseDefaultCredentials = false;

                NetworkCredential nc = new NetworkCredential(ServerSettings.Proxy.LogOnInformation.User, ServerSettings.Proxy.LogOnInformation.Password);

                // Registering the same credential under each scheme lets the handler answer
                // whichever scheme the proxy asks for.
                CredentialCache cc = new CredentialCache();

                // A method value not listed here leaves the cache empty, so the proxy receives an
                // empty credential cache.
                switch (ServerSettings.Proxy.ProxyAuthMethod)
                {
                    // The automatic choice registers the user for all five listed schemes.
                    case ProxyAuthMethod.Automatisch:

                        Logger.LogDebug("SetProxy: Automatisch");

                        cc.Add(webProxy.Address, "NTLM", nc);
                        cc.Add(webProxy.Address, "Digest", nc);
                        cc.Add(webProxy.Address, "Basic", nc);
                        cc.Add(webProxy.Address, "Negotiate", nc);
                        cc.Add(webProxy.Address, "Kerberos", nc);

                        break;

                    case ProxyAuthMethod.Ntlm:

                        Logger.LogDebug("SetProxy: Ntlm");

                        cc.Add(webProxy.Address, "NTLM", nc);
                        break;

                    case ProxyAuthMethod.Digest:

                        Logger.LogDebug("SetProxy: Digest");

                        cc.Add(webProxy.Address, "Digest", nc);
                        break;

                    case ProxyAuthMethod.Basic:

                        Logger.LogDebug("SetProxy: Basic");

                        cc.Add(webProxy.Address, "Basic", nc);
                        break;
                }

                // The cache replaces any default credentials, since UseDefaultCredentials was
                // turned off above.
                webProxy.Credentials = cc;
            }

            // Assigned in every case of this branch, with or without credentials.
            httpClientHandler.Proxy = webProxy;

            Logger.LogDebug("SetProxy: Ende");
        }

        /// <summary>
        /// Setzen des Zertifikates für die SSL-Verbindung
        /// </summary>
        private void SetSslClientCert(HttpClientHandler httpClientHandler)
        {
            Logger.LogDebug("SetSslClientCert");

            // No certificate file means the connection uses no client certificate.
            if (string.IsNullOrWhiteSpace(ServerSettings.ClientCertFile))
            {
                Logger.LogDebug("SetSslClientCert: string.IsNullOrWhiteSpace(ServerSettings.ClientCertFile) == true");
                return;
            }

            Logger.LogDebug("SetSslClientCert: ServerSettings.ClientCertFile: \"{ServerSettingsClientCertFile}\"", ServerSettings.ClientCertFile);

            // Checked here as well because in stream mode ValidateSettings does not check the
            // certificate file.
            if (!File.Exists(ServerSettings.ClientCertFile))
            {
                Logger.LogError("SetSslClientCert: Die Datei \"{ServerSettingsClientCertFile}\" mit dem SSL-Client-Zertifikat existiert nicht.", ServerSettings.ClientCertFile);
                throw new HttpTransferException("Die Datei \"" + ServerSettings.ClientCertFile + "\" mit dem SSL-Client-Zertifikat existiert nicht.");
            }

            try
            {
                Logger.LogDebug("SetSslClientCert: new X509Certificate2(ServerSettings.ClientCertFile, ServerSettings.ClientCertPassword)");

                // Loads the certificate file with its password; a wrong password or unreadable
                // file throws and is wrapped below.
                X509Certificate2 sslClientCert = new X509Certificate2(ServerSettings.ClientCertFile, ServerSettings.ClientCertPassword);

                Logger.LogDebug("SetSslClientCert: Seriennummer: {Seriennummer}, gültig ab: {gueltigAb}, gültig bis: {gueltigBis}", sslClientCert.SerialNumber,
                    sslClientCert.NotBefore.ToUniversalTime().ToString("G"), sslClientCert.NotAfter.ToUniversalTime().ToString("G"));

                // The certificate is offered to the server during the TLS handshake.
                httpClientHandler.ClientCertificates.Add(sslClientCert);
            }
            catch (Exception ex)
            {
                Logger.LogError("SetSslClientCert: Die \"{ServerSettingsClientCertFile}\" Datei mit dem SSL-Client-Zertifikat kann nicht geladen werden! {Exception}", ServerSettings.ClientCertFile, ex);
                throw new HttpTransferException(string.Format("Die Datei \"{0}\" mit dem SSL-Client-Zertifikat kann nicht geladen werden! {1}", ServerSettings.ClientCertFile, ex));
            }

            Logger.LogDebug("SetSslClientCert: Ende");
        }

        private void SetUserData(HttpClientHandler httpClientHandler)
        {
            Logger.LogDebug("SetUserData");

            // Server credentials are only set when a user name is configured.
            if (string.IsNullOrEmpty(ServerSettings.LogOnInformation?.User))
            {
                Logger.LogDebug("SetUserData: string.IsNullOrEmpty(ServerSettings.LogOnInformation?.User) == true");
                return;
            }

            // Pre-authentication together with the explicit NetworkCredential means the handler
            // sends this user and password rather than the current process identity.
            httpClientHandler.PreAuthenticate = true;
            httpClientHandler.UseDefaultCredentials = false;
            httpClientHandler.Credentials = new NetworkCredential(ServerSettings.LogOnInformation.User, ServerSettings.LogOnInformation.Password);

            Logger.LogDebug("SetUserData: Ende");
        }

        private void ValidateBaseSettings()
        {
            Logger.LogDebug("ValidateBaseSettings");

            // A missing settings object stops the call before any network work.
            if (ServerSettings == null)
            {
                Logger.LogError("ValidateBaseSettings: Die Servereinstellungen wurde nicht angegeben");
                throw new HttpTransferException("Die Servereinstellungen wurde nicht angegeben");
            }

            // The URL is only checked for being non-blank here; GetUri decides later whether it
            // can be parsed.
            if (string.IsNullOrWhiteSpace(ServerSettings.Url))
            {
                Logger.LogError("ValidateBaseSettings: Die URL wurde nicht angegeben");
                throw new HttpTransferException("Die URL wurde nicht angegeben");
            }

            Logger.LogDebug("ValidateBaseSettings: Ende");
        }

        private void ValidateServerSettings()
        {
            Logger.LogDebug("ValidateServerSettings");

            // Port must be at least 1 because it always replaces the URL's own port.
            if (ServerSettings.Port < 1)
            {
                Logger.LogError("ValidateServerSettings: Der Port darf nicht kleiner als 1 sein.");
                throw new HttpTransferException("Der Port darf nicht kleiner als 1 sein.");
            }

            // Checked for at least one second even though only ReadTimeOut is applied to the
            // client.
            if (ServerSettings.ConnectionTimeOut < 1)
            {
                Logger.LogError("ValidateServerSettings: Das Verbindungs-Timeout nicht kleiner als 1 Sekunde sein.");
                throw new HttpTransferException("Das Verbindungs-Timeout nicht kleiner als 1 Sekunde sein.");
            }

            // ReadTimeOut of at least one second becomes HttpClient.Timeout in InitHttpClient.
            if (ServerSettings.ReadTimeOut < 1)
            {
                Logger.LogError("ValidateServerSettings: Das Lese-Timeout nicht kleiner als 1 Sekunde sein.");
                throw new HttpTransferException("Das Lese-Timeout nicht kleiner als 1 Sekunde sein.");
            }

            Logger.LogDebug("ValidateServerSettings: Ende");
        }

        private Encoding ValidateSettings(string requestFile, string responseFile, Stream requestStream)
        {
            Logger.LogDebug("ValidateSettings");

            // Base and server checks run for both modes before any file or stream checks.
            ValidateBaseSettings();
            ValidateServerSettings();

            // File mode requires an existing, non-empty request file and a response file in an
            // existing directory.
            if (!UseStream)
            {
                Logger.LogDebug("ValidateSettings: !UseStream");

                if (string.IsNullOrWhiteSpace(requestFile))
                {
                    Logger.LogError("ValidateSettings: Die Requestdatei wurde nicht angegeben");
                    throw new HttpTransferException("Die Requestdatei wurde nicht angegeben");
                }

                if (!File.Exists(requestFile))
                {
                    Logger.LogError("ValidateSettings: Die Requestdatei \"{requestFile}\" existiert nicht oder der Zugriff auf ein enthaltenes Verzeichnis ist nicht möglich!", requestFile);

                    throw new HttpTransferException("Die Requestdatei \"" + requestFile + "\" existiert nicht oder der Zugriff auf ein enthaltenes Verzeichnis ist nicht möglich!");
                }

                // A zero-length request file is rejected before its encoding is examined.
                if (new FileInfo(requestFile).Length < 1)
                {
                    Logger.LogError("ValidateSettings: Die Requestdatei \"{requestFile}\" ist leer!", requestFile);

                    throw new HttpTransferException("Die Requestdatei \"" + requestFile + "\" ist leer!");
                }

                if (string.IsNullOrWhiteSpace(responseFile))
                {
                    Logger.LogError("ValidateSettings: Die Responsedatei wurde nicht angegeben");
                    throw new HttpTransferException("Die Responsedatei wurde nicht angegeben");
                }

                string path;

                try
                {
                    // Throws for invalid path characters, which is reported as a transfer error
                    // with the response file name.
                    path = System.IO.Path.GetDirectoryName(responseFile);
                }
                catch (Exception ex)
                {
                    Logger.LogError("ValidateSettings: Das Verzeichnis der Responsedatei \"{responseFile}\" kann nicht bestimmt werden! {Exception}", responseFile, ex);
                    throw new HttpTransferException(string.Format("Das Verzeichnis der Responsedatei \"{0}\" kann nicht bestimmt werden! {1}", responseFile, ex));
                }

                // A bare name such as "resp.xml" gives an empty directory that does not exist, so
                // the response file must include a directory part.
                if (path == null || !Directory.Exists(path))
                {
                    Logger.LogError("ValidateSettings: Das Verzeichnis \"{path}\" der Responsedatei  existiert nicht oder der Zugriff auf ein enthaltenes Verzeichnis ist nicht möglich!", path);

                    throw new HttpTransferException("Das Verzeichnis \"" + path + "\" der Responsedatei  existiert nicht oder der Zugriff auf ein enthaltenes Verzeichnis ist nicht möglich!");
                }


                // The certificate file is only checked when one is configured.
                if (!string.IsNullOrWhiteSpace(ServerSettings.ClientCertFile))
                {
                    if (!File.Exists(ServerSettings.ClientCertFile))
                    {
                        Logger.LogError("ValidateSettings: Die Datei \"{ServerSettingsClientCertFile}\" mit dem SSL-Client-Zertifikat existiert nicht oder der Zugriff auf ein enthaltenes Verzeichnis ist nicht möglich!", ServerSettings.ClientCertFile);
                        throw new HttpTransferException("Die Datei \"" + ServerSettings.ClientCertFile + "\" mit dem SSL-Client-Zertifikat existiert nicht oder der Zugriff auf ein enthaltenes Verzeichnis ist nicht möglich!");
                    }
                }

                Logger.LogDebug("ValidateSettings: GetXmlEncoding(requestFile)");

                // In file mode the request encoding comes from the file's XML declaration or byte
                // order mark.
                return GetXmlEncoding(requestFile);
            }

            Logger.LogDebug("ValidateSettings: UseStream");

            // Stream mode needs a request stream; the file arguments are ignored.
            if (requestStream == null)
            {
                Logger.LogError("ValidateSettings: Der Request_Stream wurde nicht angegeben");
                throw new HttpTransferException("Der Request_Stream wurde nicht angegeben");
            }

            StreamReader sr = null;

            try
            {
                requestStream.SeekToStart();
                // Decodes as UTF-8 unless a byte order mark says otherwise and leaves the stream
                // open; this first pass only finds the declaration.
                sr = new StreamReader(requestStream, Encoding.UTF8, true, 1024, true);
                string xmlBody = sr.ReadToEnd();
                // Rewound so the request builders can read the stream again from the start.
                requestStream.SeekToStart();

                Logger.LogDebug("ValidateSettings: GetXmlStrEncoding(xmlBody)");

                // The encoding named in the declaration, or UTF-8, is returned and later used to
                // decode and encode the request body.
                return GetXmlStrEncoding(xmlBody);
            }
            catch (Exception ex)
            {
                Logger.LogError("ValidateSettings: Das Encoding des Request-Streams kann nicht ermittelt werden! {Exception}", ex);
                throw new HttpTransferException(string.Format("Das Encoding des Request-Streams kann nicht ermittelt werden! {0}", ex));
            }
            finally
            {
                sr?.Dispose();
            }
        }

        #endregion
    }
}
