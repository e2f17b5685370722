using Chilkat;
using Solratia.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Solratia.dakota
{
    /// <summary>
    /// Methoden, Eigenschaften etc. für Senden und zum Herunterladen von Dateien über HTTP.
    /// </summary>
    public class Http
    {
        #region Konstruktoren

        /// <summary>
        /// Vorbelegen der Eigenschaften
        /// </summary>
        public Http()
        {
            // A new instance starts in normal send mode. Only GetBeitragssatzdatei switches the
            // flags on.
            DownloadBeitragssatzdatei = false;
            IgnoreRequestDatei = false;
            IgnoreResponseDatei = false;
            EmpfangeneDatei = string.Empty;
        }
        #endregion

        #region Private Eigenschaften

        /// <summary>
        /// Switches SendBinaryRequest to download mode: no Content-Length, file name from headers,
        /// no XML check.
        /// </summary>
        private bool DownloadBeitragssatzdatei
        {
            get;
            set;
        }

        /// <summary>
        /// Prüfung der Request-Datei beim SendBinaryRequest ignorieren
        /// </summary>
        private bool IgnoreRequestDatei
        {
            get;
            set;
        }

        /// <summary>
        /// Prüfung der Response-Datei  SendBinaryRequest ignorieren
        /// </summary>
        private bool IgnoreResponseDatei
        {
            get;
            set;
        }

        /// <summary>
        /// Die von SendBinaryRequest empfangene Datei
        /// </summary>
        private string EmpfangeneDatei
        {
            get;
            set;
        }
        #endregion

        #region Öffentliche Methoden

        /// <summary>
        /// Schickt eine Anfrage an den Download-Server und liefert die Beitragssatz-Datei als Antwort
        /// </summary>
        /// <param name="url">Die URL an die die Anfrage gesendet wird</param>
        /// <param name="protokollDatei">Die für die Protokollierung anzuwendende Datei</param>
        /// <param name="empfangeneDatei">Die von SendBinaryRequest empfangene Datei</param>
        /// <param name="err">Die Fehlermeldung</param>
        /// <returns>HTTP-Kommunikation konnte erfolgreich erfolgen oder nicht</returns>
        public SendFileResult GetBeitragssatzdatei(string url, string protokollDatei, out string empfangeneDatei, out string err)
        {
            // These flags are set only for this download and are reset before this method
            // returns, so later SendBinaryRequest calls on the same object work in normal mode.
            DownloadBeitragssatzdatei = true;
            IgnoreRequestDatei = true;
            IgnoreResponseDatei = true;
            EmpfangeneDatei = string.Empty;
            empfangeneDatei = string.Empty;

            // The temp directory is created before the request, because the reply is saved
            // straight into it under the server's file name.
            string anfragePath = Helper.GetTempDirectory();

            if (!Helper.CreateDirectory(anfragePath, out err))
            {
                DownloadBeitragssatzdatei = false;
                IgnoreRequestDatei = false;
                IgnoreResponseDatei = false;
                return SendFileResult.ParameterFehler;
            }

            // The download reuses SendBinaryRequest with fixed values: port 80, no TLS, 180
            // seconds, Basic, no login and no request file. The temp directory goes in as
            // responseDatei, so the file name comes from the response headers.
            SendFileResult sendFileResult = SendBinaryRequest(url, 80, false, 180, null, null, AuthenticationMethod.Basic, string.Empty, anfragePath, null, protokollDatei, string.Empty, string.Empty, out err);

            // EmpfangeneDatei is only filled on full success in download mode. On any error the
            // out value stays empty.
            empfangeneDatei = EmpfangeneDatei;
            DownloadBeitragssatzdatei = false;
            IgnoreRequestDatei = false;
            IgnoreResponseDatei = false;

            return sendFileResult;
        }

        /// <summary>
        /// Sendet eine Anfrage als Datei an einen per http-Protokoll erreichbaren Server und erhält eine Antwort als Datei
        /// </summary>
        /// <param name="url">Die URL an die die Anfrage gesendet wird</param>
        /// <param name="port">Der zu verwendende Port</param>
        /// <param name="ssl">gibt an, ob das https-Protokoll verwendet wird (true) oder nicht (false)</param>
        /// <param name="timeout">Die maximale Wartezeit auf eine Antwort</param>
        /// <param name="benutzerName">Der Name des Benutzers zur Authentifizierung am Server</param>
        /// <param name="kennwort">Das Kennwort des Benutzers zur Authentifizierung am Server</param>
        /// <param name="authentifizierungsMethode">Die anzuwendende Methode zur Authentifizierung am Server</param>
        /// <param name="requestDatei">Die Datei, die die zu sendende Anfrage enthält</param>
        /// <param name="responseDatei">Der Pfad mit Dateiname, in dem die Antwort abgelegt werden soll</param>
        /// <param name="proxy">
        /// Gibt an, ob die Verbindung über einen Proxy-Server herzustellen ist (true) oder nicht (false)
        /// </param>
        /// <param name="protokollDatei">Die für die Protokollierung anzuwendende Datei</param>
        /// <param name="zertifikatsDateiFuerAuthentifizierung">Die Zertifikatsdatei für die Authentifizierung</param>
        /// <param name="zertifikatsKennwort">Das Kennwort der Zertifikatsdatei für die Authentifizierung</param>
        /// <param name="err">Die Fehlermeldung</param>
        /// <returns> HTTP-Kommunikation konnte erfolgreich erfolgen oder nicht</returns>
        public SendFileResult SendBinaryRequest(string url, int port, bool ssl, int timeout, string benutzerName,
            string kennwort, AuthenticationMethod authentifizierungsMethode, string requestDatei,
            string responseDatei, Proxy proxy, string protokollDatei,
            string zertifikatsDateiFuerAuthentifizierung, string zertifikatsKennwort, out string err)
        {
            // The counters restart at 0 for every call. From then on only the rate events raise
            // them.
            this.BytesGesendet = 0;
            this.BytesEmpfangen = 0;
            long laengeRequestDatei;

            // timeout is passed by ref: a value of zero or less comes back as 180 and is then used
            // as the read timeout.
            if (!ParameterFuerSendBinaryRequestGueltig(url, port, ref timeout, requestDatei, responseDatei, out laengeRequestDatei,
                zertifikatsDateiFuerAuthentifizierung, out err))
            {
                return SendFileResult.ParameterFehler;
            }

            Chilkat.Http http;
            if (!InitialisiereChilkat(out http, timeout, benutzerName, kennwort,
                authentifizierungsMethode, proxy, protokollDatei,
                zertifikatsDateiFuerAuthentifizierung, zertifikatsKennwort,
                out err))
            {
                return SendFileResult.ParameterFehler;
            }

            // Erzeuge HttpRequest
            HttpRequest req = new HttpRequest();
            // The request logs verbosely only if a protocol file turned this on in
            // InitialisiereChilkat.
            req.VerboseLogging = http.VerboseLogging;

            Uri uri;
            try
            {
                // The prefix check only looked at the start of the string. Only Uri parsing
                // catches the rest of a malformed URL, for example "http//x".
                uri = new Uri(url ?? "");
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die URL \"{0}\" ist ungültig! {1}", url, ex.Message);
                return SendFileResult.ParameterFehler;
            }

            try
            {
                // Only the path reaches the request. Host and port go to SynchronousRequest
                // separately, and the port argument is used even if the URL names another one.
                req.Path = uri.AbsolutePath;
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Pfad der URL \"{0}\" kann nicht ermittelt werden! {1}", url, ex.Message);
                return SendFileResult.ParameterFehler;
            }

            // http POST
            req.UsePost();

            // setze den content-type-Header
            req.AddHeader("Content-Type", "application/octet-stream");

            // setze den Content-Length-Header
            if (!DownloadBeitragssatzdatei)
            {
                // In download mode there is no body, so the header is left out. Otherwise it holds
                // the byte count checked during validation, which is never 0.
                req.AddHeader("Content-Length", string.Format(DakotaConstant.FormatProvider, "{0}", laengeRequestDatei));
            }

            // lade Inhalt aus der Datei additiv zum Header
            if (!IgnoreRequestDatei && !req.LoadBodyFromFile(requestDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", requestDatei, http.LastErrorText);
                return SendFileResult.ParameterFehler;
            }

            http.OnReceiveRate += HttpClient_OnReceiveRate;
            http.OnSendRate += HttpClient_OnSendRate;

            // Setze synchrone Anfrage ab
            HttpResponse resp = http.SynchronousRequest(uri.Host, port, ssl, req);

            // Sind Empfangene Daten vorhanden?
            if (resp == null)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Server \"{0}\" antwortet nicht!", uri.Host);
                return SendFileResult.UebertragungFehlgeschlagen;
            }

            // Wurde die Http-Antwort vom Server empfangen?
            if (resp.StatusCode != 200)
            {
                // Anything other than 200 counts as failure, redirects included, so a 302 or 307
                // is reported rather than followed.
                err = ErmittleHttpStatusCodeBeschreibung(req.HttpVersion, resp.StatusCode);
                return SendFileResult.UebertragungFehlgeschlagen;
            }

            string responseDateiFinal = responseDatei;

            if (this.DownloadBeitragssatzdatei)
            {
                // The name is looked for first as a "filename" attribute of Content-Type, then of
                // Content-Disposition. A blank result from the first falls through to the second.
                string responseContentDispositionFileName = resp.GetHeaderFieldAttr("content-type", "filename");

                if (string.IsNullOrWhiteSpace(responseContentDispositionFileName))
                {
                    responseContentDispositionFileName = resp.GetHeaderFieldAttr("content-disposition", "filename");
                }

                if (!string.IsNullOrWhiteSpace(responseContentDispositionFileName))
                {
                    // Only the last path segment is kept, so a header value "a/b/beitrag.txt"
                    // becomes "beitrag.txt" and is written inside responseDatei.
                    responseContentDispositionFileName = Path.GetFileName(responseContentDispositionFileName);
                }

                if (string.IsNullOrWhiteSpace(responseContentDispositionFileName))
                {
                    err = "Der Dateiname der Beitragssatzdatei kann nicht ermittelt werden!";
                    return SendFileResult.ParameterFehler;
                }

                // In download mode responseDatei is a directory, so the final path is that
                // directory plus the server's file name.
                responseDateiFinal = Path.Combine(responseDatei, responseContentDispositionFileName);
            }

            // Antwort speichern
            if (!resp.SaveBodyBinary(responseDateiFinal))
            {
                resp?.Dispose();
                err = string.Format(DakotaConstant.FormatProvider, "Die Serverantwort kann nicht gespeichert werden! {0}", http.LastErrorText);
                return SendFileResult.ParameterFehler;
            }

            bool istMimeResponse = false;

            Chilkat.Mime mimeResponse = new Chilkat.Mime();
            // The body is parsed a second time as MIME. A body that loads but has no parts counts
            // as non-MIME and is checked as XML below.
            if (mimeResponse.LoadMimeBytes(resp.Body))
            {
                if (mimeResponse.NumParts > 0)
                {
                    if (mimeResponse.NumParts > 0)
                    {
                        istMimeResponse = true;

                        // Part 0 replaces the raw body under the original name.
                        if (!mimeResponse.GetPart(0).SaveBody(responseDateiFinal))
                        {
                            err = string.Format(DakotaConstant.FormatProvider, "Die Serverantwort kann nicht gespeichert werden! {0}", http.LastErrorText);
                            return SendFileResult.ParameterFehler;
                        }

                        // Further parts go next to it with an index suffix. For "resp.xml" and
                        // three parts, these are "resp.xml_1.bin" and "resp.xml_2.bin".
                        for (int i = 1; i < mimeResponse.NumParts; i++)
                        {
                            if (!mimeResponse.GetPart(i).SaveBody(responseDateiFinal + string.Format("_{0}.bin", i)))
                            {
                                err = string.Format(DakotaConstant.FormatProvider, "Die Datei der Serverantwort kann nicht gespeichert werden! {0}", http.LastErrorText);
                                return SendFileResult.ParameterFehler;
                            }
                        }
                    }
                }
            }

            // Download mode only records the path. It skips the XML check, so any content type is
            // accepted there.
            if (this.DownloadBeitragssatzdatei)
            {
                this.EmpfangeneDatei = responseDateiFinal;
            }
            else if (!istMimeResponse)
            {
                // A plain reply must be well-formed XML. It is reloaded and saved back to the same
                // file, and a body that does not parse ends as ParameterFehler even though the
                // transfer worked.
                Chilkat.Xml xmlResponse = new Chilkat.Xml();
                if (!xmlResponse.LoadXmlFile(responseDateiFinal))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Serverantwort kann nicht gespeichert werden! {0}", http.LastErrorText);
                    return SendFileResult.ParameterFehler;
                }

                if (!xmlResponse.SaveXml(responseDateiFinal))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Serverantwort kann nicht gespeichert werden! {0}", http.LastErrorText);
                    return SendFileResult.ParameterFehler;
                }
            }

            return SendFileResult.UebertragungErfolgreich;
        }

        /// <summary>
        /// Maps a status code to a user message. The version text appears only for 505, and callers
        /// without a request pass an empty string or "unbekannt".
        /// </summary>
        private string ErmittleHttpStatusCodeBeschreibung(string httpVersion, int httpStatusCode)
        {
            switch (httpStatusCode)
            {
                case 202:
                    return string.Format(DakotaConstant.FormatProvider, "Der Server kann derzeit keine Antworten senden (HTTP-Statuscode {0})!", httpStatusCode);
                case 302://Found
                case 303://  See Other
                case 307://  Temporary Redirect
                    return string.Format(DakotaConstant.FormatProvider, "Das Umleiten auf eine andere URL wurde unterbunden (HTTP-Statuscode {0})!", httpStatusCode);
                case 400:     // Bad Request
                    return string.Format(DakotaConstant.FormatProvider, "Die Anfrage ist ungültig (HTTP-Statuscode {0})!", httpStatusCode);
                case 401: //Unauthorized
                    return string.Format(DakotaConstant.FormatProvider, "Die Anfrage kann nicht ohne gültige Authentifizierung durchgeführt werden (HTTP-Statuscode {0})! Prüfen Sie ggf. die Einstellungen Ihres Proxy-Servers.", httpStatusCode);
                case 403:   // Forbidden
                    return string.Format(DakotaConstant.FormatProvider, "Die Anfrage wurde aufgrund fehlender Berechtigungen abgewiesen (HTTP-Statuscode {0})!", httpStatusCode);

                case 404: // Not Found
                    return string.Format(DakotaConstant.FormatProvider, "Die angeforderte Resource wurde nicht gefunden (HTTP-Statuscode {0})!", httpStatusCode);

                case 407:     // ProxyAuthenticationRequired
                    return string.Format(DakotaConstant.FormatProvider, "Die Anfrage kann nicht ohne gültige Proxy-Authentifizierung durchgeführt werden (HTTP-Statuscode {0})!", httpStatusCode);

                case 413:     // RequestEntityTooLarge
                    return string.Format(DakotaConstant.FormatProvider, "Die Anfrage war zu groß, um vom Server bearbeitet werden zu können (HTTP-Statuscode {0})!", httpStatusCode);

                case 500:      // Internal Server Error
                    return string.Format(DakotaConstant.FormatProvider, "Auf dem Server ist ein unerwarteter Fehler aufgetreten (HTTP-Statuscode {0})!", httpStatusCode);

                case 501:   // NotImplemented
                    return string.Format(DakotaConstant.FormatProvider, "Die Funktionalität, um die Anfrage zu bearbeiten, wird von diesem Server nicht bereitgestellt (HTTP-Statuscode {0})!", httpStatusCode);

                case 503:   // ServiceUnavailable
                    return string.Format(DakotaConstant.FormatProvider, "Der Server steht wegen Überlast oder Wartungsarbeiten zurzeit nicht zur Verfügung (HTTP-Statuscode {0})!", httpStatusCode);

                case 505:     // HttpVersion
                    return string.Format(DakotaConstant.FormatProvider, "Die benutzte HTTP-Version {0} wird nicht unterstützt (HTTP-Statuscode {1})!", httpVersion, httpStatusCode);

                case 507:     // InsufficientStorage
                    return string.Format(DakotaConstant.FormatProvider, "Die Anfrage konnte nicht bearbeitet werden, weil der Speicherplatz des Servers dazu zurzeit nicht mehr ausreicht (HTTP-Statuscode {0})!", httpStatusCode);

                case 509:     // BandwidthLimitExceeded
                    return string.Format(DakotaConstant.FormatProvider, "Die Anfrage wurde verworfen, weil sonst die verfügbare Bandbreite überschritten werden würde (HTTP-Statuscode {0})!", httpStatusCode);

                // Codes not listed, including 0 when no status was received, get the generic
                // message.
                default:      // Unknow code
                    return string.Format(DakotaConstant.FormatProvider, "Die Anfrage kann nicht übertragen werden (HTTP-Statuscode {0})!", httpStatusCode);
            }
        }

        /// <summary>
        /// Prüft einen Teil der Parameter auf Gültigkeit
        /// </summary>
        /// <param name="url">Die URL an die die Anfrage gesendet wird</param>
        /// <param name="port">Der zu verwendende Port</param>
        /// <param name="timeout">Die maximale Wartezeit auf eine Antwort</param>
        /// <param name="requestDatei">Die Datei, die die zu sendende Anfrage enthält</param>
        /// <param name="responseDatei">Der Pfad mit Dateiname, in dem die Antwort abgelegt werden soll</param>
        /// <param name="laengeRequestDatei">Die Länge der Request-Datei</param>
        /// <param name="zertifikatsDateiFuerAuthentifizierung">Die Zertifikatsdatei für die Authentifizierung</param>
        /// <param name="err">Die Fehlermeldung</param>
        private bool ParameterFuerSendBinaryRequestGueltig(string url, int port, ref int timeout, string requestDatei, string responseDatei, out long laengeRequestDatei,
            string zertifikatsDateiFuerAuthentifizierung, out string err)
        {
            laengeRequestDatei = 0;
            err = string.Empty;

            if (string.IsNullOrWhiteSpace(url))
            {
                err = "Die URL wurde nicht angegeben!";
                return false;
            }

            // The check is case-insensitive on the prefix only. Any string starting with "http"
            // passes, and a URL starting "https" already matches the first test.
            if (!url.StartsWith("http", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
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

            // With IgnoreRequestDatei set, the request file is not checked and laengeRequestDatei
            // stays 0.
            if (!IgnoreRequestDatei && string.IsNullOrWhiteSpace(requestDatei))
            {
                err = "Die Datei für die Anfrage wurde nicht angegeben!";
                return false;
            }

            if (!IgnoreRequestDatei && !File.Exists(requestDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert nicht!", requestDatei);
                return false;
            }

            if (!IgnoreRequestDatei)
            {
                // Helper.GetFileLength reports failure through err, so a non-blank err means
                // failure whatever length is returned.
                laengeRequestDatei = Helper.GetFileLength(requestDatei, out err);

                if (!string.IsNullOrWhiteSpace(err))
                {
                    return false;
                }

                // An empty request file is rejected, so the Content-Length sent is always at least
                // 1.
                if (laengeRequestDatei == 0)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist leer!", requestDatei);
                    return false;
                }
            }

            if (!IgnoreResponseDatei && string.IsNullOrWhiteSpace(responseDatei))
            {
                err = "Die Datei für die Antwort wurde nicht angegeben!";
                return false;
            }

            // In download mode this check is skipped. The directory was already created by the
            // caller.
            if (!IgnoreResponseDatei && !Helper.PathValid(responseDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", responseDatei);
                return false;
            }

            // A blank certificate path means no client certificate. A given path must exist here,
            // before Chilkat is set up.
            if (!string.IsNullOrWhiteSpace(zertifikatsDateiFuerAuthentifizierung))
            {
                if (!File.Exists(zertifikatsDateiFuerAuthentifizierung))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert nicht!", zertifikatsDateiFuerAuthentifizierung);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sendet einen Request an die gewünschte Adresse und empfängt die Antwort als Datei
        /// </summary>
        /// <param name="url">Die URL an die die Anfrage gesendet wird</param>
        /// <param name="port">Der zu verwendende Port</param>
        ///<param name="ssl">gibt an, ob das https-Protokoll verwendet wird (true) oder nicht (false)</param>
        /// <param name="timeout">Die maximale Wartezeit auf eine Antwort</param>
        /// <param name="benutzerName">Der Name des Benutzers zur Authentifizierung am Server</param>
        /// <param name="kennwort">Das Kennwort des Benutzers zur Authentifizierung am Server</param>
        /// <param name="authentifizierungsMethode">Die anzuwendende Methode zur Authentifizierung am Server</param>
        /// <param name="datei">Der Request als Datei</param>
        /// <param name="proxy">
        /// Gibt an, ob die Verbindung über einen Proxy-Server herzustellen ist (true) oder nicht (false)
        /// </param>
        /// <param name="antwortDatei">Die Datei, die die Antwort enthält</param>
        /// <param name="protokollDatei">Die für die Protokollierung anzuwendende Datei</param>
        /// <param name="err">Die Fehlermeldung</param>
        /// <returns> HTTP-Kommunikation konnte erfolgreich erfolgen oder nicht</returns>
        public PostResult SendeAnfrageMitDateiEmpfangeAntwortAlsDateiDownload(string url, int port, bool ssl,
            int timeout, string benutzerName, string kennwort, AuthenticationMethod authentifizierungsMethode,
            string datei, Proxy proxy, out string antwortDatei, string protokollDatei, out string err)
        {
            // antwortDatei is empty on every failure path.
            antwortDatei = string.Empty;
            this.BytesGesendet = 0;
            this.BytesEmpfangen = 0;

            // Unlike SendBinaryRequest, no response path is required. The reply always goes to the
            // temp directory.
            if (!ParameterFuerSendPostGueltig(url, port, ref timeout, out err))
            {
                return PostResult.ParameterFehler;
            }

            // The file is only checked for existence here. An empty file is still uploaded.
            if (!File.Exists(datei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
                return PostResult.ParameterFehler;
            }

            Chilkat.Http http;
            if (!InitialisiereChilkat(out http, timeout, benutzerName, kennwort, authentifizierungsMethode, proxy, protokollDatei, string.Empty, string.Empty, out err))
            {
                return PostResult.ParameterFehler;
            }

            // Erzeuge HttpRequest
            HttpRequest req = new HttpRequest();

            // This is a multipart upload with the file as form field "file", not a raw
            // octet-stream body.
            req.UseUpload();

            Uri uri;
            try
            {
                uri = new Uri(url ?? "");
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die URL \"{0}\" kann nicht aufgelöst werden! {1}", url, ex.Message);
                return PostResult.ParameterFehler;
            }

            try
            {
                req.Path = uri.AbsolutePath;
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Pfad der URL \"{0}\" kann nicht ermittelt werden! {1}", url, ex.Message);
                return PostResult.ParameterFehler;
            }

            req.AddFileForUpload2("file", datei, "application/octet-stream");

            http.OnReceiveRate += HttpClient_OnReceiveRate;
            http.OnSendRate += HttpClient_OnSendRate;

            HttpResponse resp = http.SynchronousRequest(uri.Host, port, ssl, req);

            // Sind Empfangene Daten vorhanden?
            if (resp == null)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Zum Server \"{0}\" kann derzeit keine Verbindung aufgebaut werden!", uri.Host);
                return PostResult.UebertragungFehlgeschlagen;
            }

            // Wurde die Http-Antwort vom Server empfangen?
            if (resp.StatusCode != 200)
            {
                // 503 is returned as WartungsArbeiten with err left empty, so callers must not
                // expect a message.
                if (resp.StatusCode == 503) //Service unavailable
                {
                    return PostResult.WartungsArbeiten;
                }
                else
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Anfrage kann nicht übertragen werden! {0}", ErmittleHttpStatusCodeBeschreibung(req.HttpVersion, resp.StatusCode));
                    return PostResult.UebertragungFehlgeschlagen;
                }
            }

            // The default name carries a UTC timestamp, for example "Response<timestamp>.xml". It
            // is used when there is no Content-Disposition or it has no "filename=".
            antwortDatei = string.Format(DakotaConstant.FormatProvider, "Response{0}.xml",
                                        SolratiaFunctions.GetUtcDateForFileName(DateTime.Now));

            var content = resp.GetHeaderField("Content-Disposition");
            if (!string.IsNullOrWhiteSpace(content))
            {
                int kzIndex = content.IndexOf("filename=", StringComparison.OrdinalIgnoreCase);
                if (kzIndex >= 0)
                {
                    kzIndex = kzIndex + "filename=".Length;
                    // The value after "filename=" is taken up to the next ";", without
                    // surrounding whitespace and quotes.
                    antwortDatei = content.Substring(kzIndex).Split(';')[0].Trim().Trim('"');
                }
            }

            try
            {
                // Path.GetFileName strips directory parts and throws on invalid characters. That
                // throw ends as UebertragungFehlgeschlagen through the catch.
                antwortDatei = Path.Combine(Helper.GetTempPathDir(), Path.GetFileName(antwortDatei));
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname für die Antwortdatei kann nicht ermittelt werden! {0}", ex.Message);
                return PostResult.UebertragungFehlgeschlagen;
            }

            // An existing file of the same name in the temp directory is overwritten.
            if (resp.SaveBodyBinary(antwortDatei))
            {
                return PostResult.UebertragungErfolgreich;
            }
            else
            {
                err = "Die Antwortdatei kann nicht heruntergeladen werden!";
                return PostResult.UebertragungFehlgeschlagen;
            }
        }

        /// <summary>
        /// Prüft einen Teil der Parameter auf Gültigkeit
        /// </summary>
        /// <param name="url">Die URL an die die Anfrage gesendet wird</param>
        /// <param name="port">Der zu verwendende Port</param>
        /// <param name="timeout">Die maximale Wartezeit auf eine Antwort</param>
        /// <param name="err">Die Fehlermeldung</param>
        private static bool ParameterFuerSendPostGueltig(string url, int port, ref int timeout, out string err)
        {
            err = string.Empty;

            if (string.IsNullOrWhiteSpace(url))
            {
                err = "Die URL wurde nicht angegeben!";
                return false;
            }

            if (!url.StartsWith("http", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                err = "Die URL muss mit \"http\" oder \"https\" beginnen!";
                return false;
            }

            if (port <= 0)
            {
                err = "Der Port wurde nicht angegeben!";
                return false;
            }

            // This matches the other validators: a missing timeout becomes 180 seconds.
            if (timeout <= 0)
            {
                timeout = 180;
            }

            return true;
        }

        /// <summary>
        /// bietet die Wert der Chilkat-Datensendeeigenschaft zur Verwendung an
        /// </summary>
        public long BytesGesendet
        {
            get;
            private set;
        }

        /// <summary>
        /// bietet die Wert der Chilkat-Datenempfangseigenschaft zur Verwendung an
        /// </summary>
        public long BytesEmpfangen
        {
            get;
            private set;
        }

        /// <summary>
        /// Initialisiert die Chilkat-Klasse
        /// </summary>
        /// <param name="http">Ein Chilkat-Httpobjekt</param>
        /// <param name="timeout">Die Wartezeit für die Antwort des Servers in Sekunden</param>
        /// <param name="benutzerName">Der Benutzername für die Authentifizierung</param>
        /// <param name="kennwort">Das Kennwort für die Authentifizierung</param>
        /// <param name="authentifizierungsMethode">Gibt an, welche Methode für die Authentifizierung zu verwenden ist</param>
        /// <param name="proxy">
        /// Gibt an, ob die Verbindung über einen Proxy-Server herzustellen ist (true) oder nicht (false)
        /// </param>
        /// <param name="protokollDatei">Die für die Protokollierung anzuwendende Datei</param>
        /// <param name="zertifikatsDateiFuerAuthentifizierung">Die Zertifikatsdatei für die Authentifizierung</param>
        /// <param name="zertifikatsKennwort">Das Kennwort der Zertifikatsdatei für die Authentifizierung</param>
        /// <param name="err">Die Fehlermeldung</param>
        /// <returns>Der Initialisierung war erfolgreich oder nicht</returns>
        private static bool InitialisiereChilkat(out Chilkat.Http http, int timeout, string benutzerName, string kennwort,
            AuthenticationMethod authentifizierungsMethode, Proxy proxy, string protokollDatei,
            string zertifikatsDateiFuerAuthentifizierung, string zertifikatsKennwort,
            out string err)
        {
            err = string.Empty;

            // Every call builds a new Chilkat object, so no settings, proxy or login carry over
            // between requests.
            http = new Chilkat.Http();

#pragma warning disable S2068 // Replace this constant value with a password retrieved from a properly secured configuration
            // Without a successful unlock, no request is sent and the caller gets ParameterFehler.
            if (!http.UnlockComponent("CHILKAT_UNLOCK_CODE_PLACEHOLDER"))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die http-Komponente kann nicht entsperrt werden! {0}", http.LastErrorText);
                return false;
            }
#pragma warning restore S2068 // Replace this constant value with a password retrieved from a properly secured configuration

            // Bezeichnet die http-Anfrage als System des GK-Sende- / Empfangideals
            try
            {
                // The user agent is the assembly description plus version. If reading either
                // throws, the fixed fallback text is used.
                http.UserAgent =
                    Http.AssemblyInfo.Description + " " +
                    Http.AssemblyInfo.Version?.ToString();
            }
            catch
            {
                http.UserAgent = "HTTP dakota";
            }

            // Proxyeinstellung setzen
            if (!string.IsNullOrWhiteSpace(proxy?.Server.Unverschluesselt))
            {
                http.ProxyDomain = proxy.Server.Unverschluesselt;
                http.ProxyPort = proxy.Port;

                if (!string.IsNullOrWhiteSpace(proxy.AnmeldeInformation.Benutzername))
                {
                    http.ProxyLogin = proxy.AnmeldeInformation.Benutzername;
                }

                if (!string.IsNullOrWhiteSpace(proxy.AnmeldeInformation.Kennwort.Unverschluesselt))
                {
                    http.ProxyPassword = proxy.AnmeldeInformation.Kennwort.Unverschluesselt;
                }

                // "keine" leaves Chilkat's own proxy auth setting unchanged.
                if (proxy.ProxyAuthentifizierungsMethode != Proxy.ProxyAuthMethod.keine)
                {
                    http.ProxyAuthMethod = proxy.GetProxyAuthentifizierungsMethode;
                }
            }
            else
            {
                // With no explicit proxy the system (IE) proxy settings are used. The only
                // exception is a given proxy object with UeberProxy false and ProxyDeaktivieren
                // true, which connects directly.
                http.UseIEProxy = true;

                if (proxy != null && !proxy.UeberProxy && proxy.ProxyDeaktivieren)
                {
                    http.UseIEProxy = false;
                }
            }

            // Zeitüberschreitung für einen Verbindungsaufbau
            http.ConnectTimeout = 10; // default 60 Sekunden --> schnellere Fehlermeldung, wenn Server/Client nicht am Netz angemeldet

            // Zeitüberschreitung für das Lesen
            http.ReadTimeout = timeout; // default 60 Sekunden

            // Einstellung für "Chilkat.HttpResponse.OnSendRate" und "Chilkat.Http.OnReceiveRate"
            // Wie häufig (in Millisekunden) sollen SendRate/ReceiveRate-Ereignisse auftreten
            http.HeartbeatMs = 100;

            // setzt den SSL-Standard immer auf TLS 1.0 oder höher!
            http.SslProtocol = "TLS 1.0 or higher";

            // Authentifizierung setzen
            if (!string.IsNullOrWhiteSpace(benutzerName))
            {
                http.Login = benutzerName;

                http.Password = kennwort;

                // Basic sets no flag and leaves Digest, NTLM and Negotiate off.
                switch (authentifizierungsMethode)
                {
                    case AuthenticationMethod.Digest:
                        http.DigestAuth = true;
                        break;
                    case AuthenticationMethod.Ntlm:
                        http.NtlmAuth = true;
                        break;
                    case AuthenticationMethod.Negotiate:
                        http.NegotiateAuth = true;
                        break;
                }
            }

            if (!string.IsNullOrWhiteSpace(protokollDatei))
            {
                // Wenn angegeben, werden alle HTTP-Anfragen/-Antworten in die Sitzungvebose-Logging-Datei (VerboseLogging = true) geschrieben.
                http.DebugLogFilePath = protokollDatei;

                // Verbose logging and the session log are tied to a protocol file being given.
                if (!string.IsNullOrWhiteSpace(http.DebugLogFilePath))
                {
                    http.VerboseLogging = true;
                    try
                    {
                        string protokollDatenDir = Path.GetDirectoryName(protokollDatei);
                        if (!string.IsNullOrWhiteSpace(protokollDatenDir))
                        {
                            // The session log goes next to the protocol file with a UTC timestamp,
                            // for example "httpSession_<timestamp>.log". Any failure to build this
                            // path is ignored and logging continues without it.
                            http.SessionLogFilename = Path.Combine(protokollDatenDir, string.Format(DakotaConstant.FormatProvider, "httpSession_{0}.log", SolratiaFunctions.GetUtcDateForFileName(DateTime.Now)));
                        }
                    }
                    catch (Exception)
                    {
                        //zu ignorieren
                    }
                }

                // Any existing file with the session log name is removed so the log starts empty.
                Helper.LoescheDatei(http.SessionLogFilename);
            }
            else
            {
                //ausschalten
                try
                {
                    // Without a protocol file, all logging targets are cleared.
                    http.VerboseLogging = false;
                    http.DebugLogFilePath = string.Empty;
                    http.SessionLogFilename = string.Empty;
                }
                catch (Exception)
                {
                    //zu ignorieren
                }
            }

            if (!string.IsNullOrWhiteSpace(zertifikatsDateiFuerAuthentifizierung))
            {
                Cert cert = new Cert();

                byte[] certData;

                // Errors from reading the file are only reported through the PFX load failing
                // below. On success, err may still hold the read message even though true is
                // returned.
                Helper.FileToByteArray(zertifikatsDateiFuerAuthentifizierung, out certData, out err);

                // The certificate must be a PFX; zertifikatsKennwort is its password.
                if (!cert.LoadPfxData(certData, zertifikatsKennwort))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Zertifikatsdatei \"{0}\" kann nicht geladen werden! {1}", zertifikatsDateiFuerAuthentifizierung, cert.LastErrorText);
                    return false;
                }

                if (!http.SetSslClientCert(cert))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Das Zertifikat für die Authentifizierung kann nicht gesetzt werden! {0}!", http.LastErrorText); ;
                    return false;
                }
            }

            return true;
        }

        private void HttpClient_OnSendRate(object sender, Chilkat.DataRateEventArgs args)
        {
            // ByteCount replaces the value instead of adding to it, so the property holds the
            // figure from the latest event.
            this.BytesGesendet = args.ByteCount;
        }

        private void HttpClient_OnReceiveRate(object sender, Chilkat.DataRateEventArgs args)
        {
            this.BytesEmpfangen = args.ByteCount;
        }

        /// <summary>
        /// Prüft, ob der Zielserver erreichbar ist
        /// </summary>
        /// <param name="url">Die URL an die die Anfrage gesendet wird</param>
        /// <param name="port">Der zu verwendende Port</param>
        /// <param name="timeout">Die maximale Wartezeit auf eine Antwort</param>
        /// <param name="benutzerName">Der Name des Benutzers zur Authentifizierung am Server</param>
        /// <param name="kennwort">Das Kennwort des Benutzers zur Authentifizierung am Server</param>
        /// <param name="authentifizierungsMethode">Die anzuwendende Methode zur Authentifizierung am Server</param>
        /// <param name="proxy">
        /// Gibt an, ob die Verbindung über einen Proxy-Server herzustellen ist (true) oder nicht (false)
        /// </param>
        /// <param name="protokollDatei">Die für die Protokollierung anzuwendende Datei</param>
        /// <param name="err">Die Fehlermeldung</param>
        /// <returns>Die Verbindung kann hergestellt werden bzw. der Server mit der URL antwortet oder nicht</returns>
        public VerbindungResult TesteServerVerbindung(string url, int port, int timeout,
            string benutzerName, string kennwort, AuthenticationMethod authentifizierungsMethode,
            Proxy proxy, string protokollDatei, out string err)
        {
            // The same rules apply as for the other validators: URL prefix, positive port, and
            // timeout defaulting to 180.
            if (!ParameterFuerTesteServerVerbindungGueltig(url, port, ref timeout, out err))
            {
                return VerbindungResult.ParameterFehler;
            }

            Chilkat.Http http;
            if (!InitialisiereChilkat(out http, timeout, benutzerName, kennwort,
                authentifizierungsMethode, proxy, protokollDatei,
                string.Empty, string.Empty,
                out err))
            {
                return VerbindungResult.ParameterFehler;
            }

            string ergebnis;

            // Check for the standard ports 80 or 443, if none of these ports are found the port must be added to the url 
            if (port > 0 && port != 80 && port != 443)
            {
                Uri testUri;
                if (Uri.TryCreate(url, UriKind.Absolute, out testUri))
                {
                    ergebnis = http.QuickGetStr(new UriBuilder(testUri) { Port = port }.Uri.AbsoluteUri);
                }
                else
                {
                    ergebnis = http.QuickGetStr(string.Format("{0}:{1}", url, port));
                }
            }
            else
            {
                ergebnis = http.QuickGetStr(url ?? "");
            }

            // Success needs both status 200 and a non-empty body. A 200 with an empty body counts
            // as failure.
            if (http.LastStatus == 200 && !string.IsNullOrEmpty(ergebnis))
            {
                //Status == 200 ok; 
                return VerbindungResult.VerbindungErfolgreich;
            }
            else if (http.LastStatus == 503) //Service unavailable
            {
                return VerbindungResult.WartungsArbeiten;
            }
            else
            {
                // If no connection was made, LastStatus has no listed code and the generic message
                // is shown.
                err = string.Format(DakotaConstant.FormatProvider, "Die Anfrage kann nicht übertragen werden! {0}", ErmittleHttpStatusCodeBeschreibung(string.Empty, http.LastStatus));
                return VerbindungResult.VerbindungFehlgeschlagen;
            }
        }

        /// <summary>
        /// Prüft die Parameter für die Prüfung Erreichbarkeit des Servers auf Gültigkeit
        /// </summary>
        /// <param name="url">Die URL an die die Anfrage gesendet wird</param>
        /// <param name="port">Der zu verwendende Port</param>
        /// <param name="timeout">Die maximale Wartezeit auf eine Antwort</param>
        /// <param name="err">Die Fehlermeldung</param>
        private static bool ParameterFuerTesteServerVerbindungGueltig(string url, int port,
            ref int timeout, out string err)
        {
            err = string.Empty;

            if (string.IsNullOrWhiteSpace(url))
            {
                err = "Die URL wurde nicht angegeben!";
                return false;
            }

            if (!url.StartsWith("http", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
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

        /// <summary>
        /// Lädt die als Listenelement angegebenen Dateien vom Server herunter
        /// </summary>
        /// <param name="downloads">
        /// Liste mit Informationen zum herunterzuladenden File
        /// </param>
        /// <param name="proxy">
        /// Gibt an, ob die Verbindung über einen Proxy-Server herzustellen ist (true) oder nicht (false)
        /// </param>
        /// <param name="protokollDatei">Die für die Protokollierung anzuwendende Datei</param>
        /// <param name="err">Die Fehlermeldung</param>
        /// <returns>Das Ergebnis des Herunterladens</returns>
        public DownloadResult LadeDateiHerunter(List<DateiDownload> downloads, Proxy proxy, string protokollDatei, out string err)
        {
            this.BytesGesendet = 0;
            this.BytesEmpfangen = 0;

            // All entries are checked, and their directories created, before any download starts.
            if (!ParameterFuerDownLoadGueltig(downloads, out err))
            {
                return DownloadResult.ParameterFehler;
            }

            // Downloads run in list order and stop at the first failure. Files already saved stay
            // on disk.
            foreach (DateiDownload download in downloads)
            {
                string benutzerName = string.Empty;
                string kennwort = string.Empty;

                if (download.AnmeldeInformation != null)
                {
                    benutzerName = download.AnmeldeInformation.Benutzername;
                    kennwort = download.AnmeldeInformation.Kennwort.Unverschluesselt;
                }

                Chilkat.Http http;
                // Each file gets its own Chilkat object with a fixed 120-second read timeout and
                // Basic auth. The credentials come from that entry, or are empty without them.
                if (!InitialisiereChilkat(out http, 120, benutzerName, kennwort, AuthenticationMethod.Basic, proxy, protokollDatei,
                    string.Empty, string.Empty,
                    out err))
                {
                    return DownloadResult.ParameterFehler;
                }

                try
                {
                    // The result is discarded. The call only turns an invalid path into
                    // DownloadFehlgeschlagen instead of an exception.
                    Path.GetDirectoryName(download.LokaleDatei);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht heruntergeladen werden! {1}", download.Url, ex.Message);
                    return DownloadResult.DownloadFehlgeschlagen;
                }

                // The status passed on is only the last one, so a network failure without a status
                // shows the generic message.
                if (!http.Download(download.Url, download.LokaleDatei))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht heruntergeladen werden! {1}", download.Url, ErmittleHttpStatusCodeBeschreibung("unbekannt", http.LastStatus));
                    return DownloadResult.DownloadFehlgeschlagen;
                }
            }

            return DownloadResult.DownloadErfolgreich;
        }

        /// <summary>
        /// Prüft, ob die Parameter für das Herunterladen der Dateien gültige Werte enthalten
        /// </summary>
        /// <param name="downloads">Liste mit Informationen zu den herunterzuladenden Dateien</param>
        /// <param name="err">Die Fehlermeldung</param>
        private static bool ParameterFuerDownLoadGueltig(List<DateiDownload> downloads, out string err)
        {
            err = string.Empty;

            // A null or empty list is rejected. Messages number entries from 1.
            if (downloads == null || downloads.Count == 0)
            {
                err = "Die herunterzudenen Dateien wurden nicht angegeben!";
                return false;
            }

            for (int i = 0; i < downloads.Count; i++)
            {
                DateiDownload download = downloads[i];

                if (string.IsNullOrWhiteSpace(download.Url))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die URL für die {0}. herunterzuladene Datei wurde nicht angegeben!", i + 1);
                    return false;
                }

                if (string.IsNullOrWhiteSpace(download.LokaleDatei))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Pfadname der {0}. lokalen Datei wurde nicht angegeben!", i + 1);
                    return false;
                }

                if (!Helper.PathValid(download.LokaleDatei))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Pfadname der lokalen Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", download.LokaleDatei);
                    return false;
                }

                string dir;
                try
                {
                    // GetDirectoryName can throw on invalid characters. It returns null for a root
                    // path, which then goes to Helper.CreateDirectory as is.
                    dir = Path.GetDirectoryName(download.LokaleDatei);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Pfadname der lokalen Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich! {1}", download.LokaleDatei, ex.Message);
                    return false;
                }

                // The directory is created during validation, so a later failed entry can leave
                // directories behind.
                if (!Helper.CreateDirectory(dir, out err))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Zusammenfassung für die HTTP-Anwendungsversion
        /// </summary>
        private static class AssemblyInfo
        {

            /// <summary>
            /// Liest die Assembly description aus
            /// </summary>
            public static string Description
            {
                get
                {
                    // GetExecutingAssembly is the assembly containing this class, not the calling
                    // application.
                    Assembly assembly = Assembly.GetExecutingAssembly();

                    return SolratiaFunctions.GetAssemblyDescription(assembly);
                }
            }

            /// <summary>
            /// Liest die Assemblyversion aus
            /// </summary>
            public static Version Version
            {
                get
                {
                    Assembly assembly = Assembly.GetExecutingAssembly();

                    return SolratiaFunctions.GetAssemblyVersion(assembly);
                }
            }
        }

        #endregion

        #region Aufzählungen

        /// <summary>
        /// Die beim Kommunikation möglichen Ergebnisse
        /// </summary>
        public enum SendFileResult
        {
            /// <summary>
            /// Mindestens ein Parameter ist fehlerhaft
            /// </summary>
            ParameterFehler = 0,
            /// <summary>
            /// Kommunikation konnte nicht durchgeführt werden
            /// </summary>
            UebertragungFehlgeschlagen = 1,
            /// <summary>
            /// Kommunikation konnte erfolgreich durchgeführt werden
            /// </summary>
            UebertragungErfolgreich = 2
        }

        /// <summary>
        /// Die beim Kommunikation möglichen Ergebnisse
        /// </summary>
        public enum PostResult
        {
            /// <summary>
            /// Mindestens ein Parameter ist fehlerhaft
            /// </summary>
            ParameterFehler = 0,
            /// <summary>
            /// Kommunikation konnte nicht durchgeführt werden
            /// </summary>
            UebertragungFehlgeschlagen = 1,
            /// <summary>
            /// Kommunikation konnte erfolgreich durchgeführt werden
            /// </summary>
            UebertragungErfolgreich = 2,
            /// <summary>
            /// Kommunikation konnte nicht durchgeführt werden wegen Servicenunavailable
            /// </summary>
            WartungsArbeiten = 3
        }

        /// <summary>
        /// Die möglichen Ergebnisse beim Herunterladen der Datei
        /// </summary>
        public enum DownloadResult
        {
            /// <summary>
            /// Mindestens ein Parameter ist fehlerhaft
            /// </summary>
            ParameterFehler,
            /// <summary>
            /// Download ist fehlgeschlagen
            /// </summary>
            DownloadFehlgeschlagen,
            /// <summary>
            /// Die Datei wurde erfolgreich heruntergeladen
            /// </summary>
            DownloadErfolgreich,
        }

        /// <summary>
        /// Die beim Kommunikation möglichen Ergebnisse
        /// </summary>
        public enum VerbindungResult
        {
            /// <summary>
            /// Mindestens ein Parameter ist fehlerhaft
            /// </summary>
            ParameterFehler = 0,
            /// <summary>
            /// Kommunikation konnte erfolgreich durchgeführt werden
            /// </summary>
            VerbindungErfolgreich = 1,
            /// <summary>
            /// Kommunikation konnte nicht durchgeführt werden
            /// </summary>
            VerbindungFehlgeschlagen = 2,
            /// <summary>
            /// Kommunikation konnte nicht durchgeführt werden wegen Servicenunavailable
            /// </summary>
            WartungsArbeiten = 3
        }

        /// <summary>
        /// Die beim Zugriff möglichen Authentifizierungsmethoden
        /// </summary>
        public enum AuthenticationMethod
        {
            /// <summary>
            /// Die Standardmethode --> bei Proxy immer anzuwenden
            /// </summary>
            Basic = 0,
            /// <summary>
            /// Das Digest Access Authentication ist ein einfaches Challenge-Response-Authentifizierungsprotokoll, 
            /// mit dem überprüft wird, ob einem Benutzer der Zugang auf eine Website gewährt werden darf.
            /// </summary>
            Digest = 1,
            /// <summary>
            /// NT LAN Manager (NTLM) ist eine Familie von Authentifizierung Protokolle, die von Microsoft-Produkten verwendet werden.
            /// </summary>
            Ntlm = 2,
            /// <summary>
            /// SPNEGO, das Simple and Protected GSS-API Negotiation Mechanism, ist ein HTTP-Authentifizierung sind HTTP-Erweiterung. 
            /// Es ermöglicht entweder Kerebros oder NTLM-Authentifizierung von einem Webbrowser zu verwenden. Dies ermöglicht die Vereinigung von Windows-Anmeldungen
            /// </summary>
            Negotiate = 3
        }
        #endregion

        #region Klassen

        /// <summary>
        /// Informationen für den Download
        /// </summary>
        public class DateiDownload
        {
            /// <summary>
            /// Bietet die Eigenschaft der URL
            /// </summary>
            public string Url
            {
                get;
                set;
            }

            /// <summary>
            /// Bietet die Eigenschaft für die Lokalen Datei
            /// </summary>
            public string LokaleDatei
            {
                get;
                set;
            }

            /// <summary>
            /// Die für den Server erforderlichen Anmeldungsinformationen
            /// </summary>
            public UebertragungCore.Benutzer AnmeldeInformation
            {
                get;
                set;
            }
        }

        #endregion
    }
}
