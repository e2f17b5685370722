/*
 * Sends license-check and master-data requests to a customer's configured server connections over
 * HTTP, and reads the response files the server sends back. A KuServer holds a standard connection
 * and an additional connection, and each can be marked offline. The license check posts the
 * registration file to the standard connection and then to the additional one. The standard
 * answer's UpdatePruefung value is then written into the additional answer, which LeseResponse
 * decrypts and AktualisiereStammdatenUpdatePruefung re-encrypts. ProgrammVersion must be set
 * before StammdatenRequest, because it is written into the request file. Every call reports its
 * outcome as a ServerResponseResult plus an error text in err.
 */
using Solratia.dakota;
using Solratia.dakota.Helper;
using Solratia.dakota.Http;
using Solratia.dakota.Proxy;
using Solratia.dakota.Variante;
using Solratia.dakota.Xml;
using Solratia.StammdatenServer;
using NLog;
using System;
using System.IO;

namespace Solratia.dakota
{
    /// <summary>
    /// Contract for server communication; callers set ProgrammVersion and the optional Logger
    /// before issuing requests.
    /// </summary>
    public interface IKundenServer
    {
        string ProgrammVersion { get; set; }

        NLog.Logger Logger { get; set; }

        ServerResponseResult LizenzPruefungRequest(KuServer kuServer, string registrierungsDatei, ProxyKonfiguration proxyKonfiguration, string protokollDatei, out string responseDatei, out string err);

        ServerResponseResult StammdatenRequest(KuServer kuServer, ProxyKonfiguration proxyKonfiguration, string protokollDatei, out string responseDatei, out string err);

        ServerResponseResult StammdatenServerErreichbar(KuServer kuServer, ProxyKonfiguration proxyKonfiguration, string protokollDatei, out string err);

        bool LeseResponse(string responseDatei, out StammdatenServerResponse kundenserverResponse, out bool istServerFehler, out string err);
    }

    public class KundenServer : IKundenServer
    {
        public string ProgrammVersion { get; set; }

        public NLog.Logger Logger { get; set; }

        /// <summary>
        /// Both connections online: the returned responseDatei is the additional server's answer,
        /// and the standard answer is deleted once its UpdatePruefung value has been taken. Only
        /// the standard online: its result and response path are returned unchanged. Only the
        /// additional online: the standard step is skipped and the additional result is returned.
        /// </summary>
        public ServerResponseResult LizenzPruefungRequest(KuServer kuServer, string registrierungsDatei, ProxyKonfiguration proxyKonfiguration, string protokollDatei, out string responseDatei, out string err)
        {
            responseDatei = string.Empty;
            err = string.Empty;

            // sind beide Server offline, werden sie ignoriert
            if (kuServer.StandardVerbindung.Offline && kuServer.ZusatzVerbindung.Offline)
            {
                return ServerResponseResult.ServerIgnoriert;
            }

            // Unbekannt marks a connection that was never contacted; it keeps the merge step below
            // from running when the standard connection is offline.
            var getResult1 = ServerResponseResult.Unbekannt;
            var getResult2 = ServerResponseResult.Unbekannt;

            // sind die Server nicht offline
            if (!kuServer.StandardVerbindung.Offline)
            {
                Logger?.Info(string.Format(DakotaConstant.FormatProvider, "Anfrage an \"{0}\"", kuServer.StandardVerbindung.Url));
                getResult1 = SendeAnfrage(kuServer.StandardVerbindung, registrierungsDatei, proxyKonfiguration?.GetHttpHttpsProxy(kuServer.StandardVerbindung.Url), protokollDatei, out responseDatei, out err);
                // getResult1 is reused for the additional request, so getResult2 keeps the
                // standard result for the merge check at the end.
                getResult2 = getResult1;
                Logger?.Info(string.Format(DakotaConstant.FormatProvider, "Ergebnis: {0}", getResult1));
            }

            if (kuServer.ZusatzVerbindung.Offline)
            {
                return getResult1;
            }

            // den Respone-Parameter "UpdatePruefung" übernehmen

            var updateResult = UpdateResult.Uebersprungen;
            // When the standard connection was offline, responseDatei is still empty here, so
            // LeseResponse returns false with updateErreichbar false and nothing is taken over. A
            // response that fails to decrypt is deleted by LeseResponse, and its err replaces the
            // one from SendeAnfrage.
            bool ret = LeseResponse(responseDatei, out var kundenserverResponse, out var updateErreichbar, out err);
            // updateErreichbar receives LeseResponse's server-error flag, so this branch needs a
            // successful, decryptable standard answer that is not an error file. The file is then
            // deleted because only its UpdatePruefung value is still needed; deletion failures are
            // ignored.
            if (getResult1 == ServerResponseResult.OK && ret && !updateErreichbar)
            {
                updateResult = kundenserverResponse.UpdatePruefung;
                try
                {
                    File.Delete(responseDatei);
                }
                catch { }
            }

            // hat der Server einen Fehler gemeldet?
            if (!ret && updateErreichbar)
            {
                return ServerResponseResult.AuthentifizierungsFehler;
            }

            // Anfrage an Zusatzserver senden
            Logger?.Info(string.Format(DakotaConstant.FormatProvider, "Anfrage an \"{0}\"", kuServer.ZusatzVerbindung.Url));
            // This overwrites responseDatei and err, so from here on both refer to the additional
            // server.
            getResult1 = SendeAnfrage(kuServer.ZusatzVerbindung, registrierungsDatei, proxyKonfiguration?.GetHttpHttpsProxy(kuServer.ZusatzVerbindung.Url), protokollDatei, out responseDatei, out err);
            Logger?.Info(string.Format(DakotaConstant.FormatProvider, "Ergebnis: {0}", getResult1));

            // waren beide Anfragen erfolgreich, wird die "UpdatePruefung" von Server 1 in die Response übernommen
            if (getResult1 == ServerResponseResult.OK && getResult2 == ServerResponseResult.OK)
            {
                AktualisiereStammdatenUpdatePruefung(updateResult, responseDatei);
            }

            return getResult1;
        }

        /// <summary>
        /// Only the standard connection is queried; the additional connection plays no part in the
        /// master-data download.
        /// </summary>
        public ServerResponseResult StammdatenRequest(KuServer kuServer, ProxyKonfiguration proxyKonfiguration, string protokollDatei, out string responseDatei, out string err)
        {
            err = string.Empty;
            responseDatei = string.Empty;

            // ist die Version der Anwendung leer?
            if (string.IsNullOrWhiteSpace(ProgrammVersion))
            { 
                err = "Die Programmversion von dakota wurde nicht angegeben.";
                return ServerResponseResult.DateiFormatFehler;
            }

            // der Hauptserver ist nicht online
            if (kuServer.StandardVerbindung.Offline)
            {
                return ServerResponseResult.ServerIgnoriert;
            }

            Logger?.Info(string.Format(DakotaConstant.FormatProvider, "Anfrage an \"{0}\"", kuServer.StandardVerbindung.Url));
            // proxyKonfiguration may be null here, as in
            // LizenzPruefungRequest.
            var getResult = LadestammdateiHerunter(kuServer.StandardVerbindung, kuServer.DakotaVariante, proxyKonfiguration?.GetHttpHttpsProxy(kuServer.StandardVerbindung.Url), protokollDatei, out responseDatei, out err);
            Logger?.Info(string.Format(DakotaConstant.FormatProvider, "Ergebnis: {0}", getResult));
            // Any non-OK result deletes a partially received response file, but responseDatei
            // still returns its path.
            if (getResult != ServerResponseResult.OK)
            {
                Helper.Helper.LoescheDatei(responseDatei);
            }

            return getResult;
        }

        /// <summary>
        /// Replaces UpdatePruefung inside an encrypted response file without losing the file if
        /// re-encryption fails. The file is first copied to a ".SICH" backup. The modified object
        /// is then encrypted back over the original, and the backup is restored if that fails or
        /// any step throws. If the file cannot be read and decrypted, it is left untouched, apart
        /// from the deletion LeseResponse itself performs on a decryption failure.
        /// </summary>
        private void AktualisiereStammdatenUpdatePruefung(UpdateResult updatePruefung, string responseDatei)
        {
            if (!LeseResponse(responseDatei, out StammdatenServerResponse response, out _, out var err))
            {
                return;
            }
            response.UpdatePruefung = updatePruefung;

            // File.Copy without overwrite fails when the target exists, so any leftover backup is
            // removed first.
            if (File.Exists(responseDatei + ".SICH"))
            {
                File.Delete(responseDatei + ".SICH");
            }

            try
            {
                File.Copy(responseDatei, responseDatei + ".SICH");
                // Datei wieder verschlüsseln
                var verEntSchluesseln = new VerEntSchluesseln();
                if (!verEntSchluesseln.Verschluesseln(typeof(StammdatenServerResponse), response, responseDatei, ref err))
                {
                    File.Copy(responseDatei + ".SICH", responseDatei, true);
                }
                // The backup is removed on both the success and the restore path of the try block.
                File.Delete(responseDatei + ".SICH");
            }
            catch
            {
                try
                {
                    if (File.Exists(responseDatei + ".SICH"))
                    {
                        File.Copy(responseDatei + ".SICH", responseDatei, true);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Posts the registration file to the connection's "upload" endpoint and maps the HTTP
        /// outcome onto a ServerResponseResult. Any URL that cannot be built yields
        /// DateiFormatFehler with the exception message in err.
        /// </summary>
        private static ServerResponseResult SendeAnfrage(KuServer.Verbindung verbindung, string registrierungsDatei, Solratia.dakota.Proxy.Proxy proxy, string protokollDatei, out string responseDatei, out string err)
        {
            responseDatei = string.Empty;

            // Ein Objekt der Klasse Http anlegen mit der typisierten Anfrage.
            var httpRequest = new Solratia.dakota.Http.Http();


            // 2 Urls bestimmen
            Uri hostURI;
            Uri postURI;
            try
            {
                hostURI = new Uri(verbindung.Url);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider,
                    "Die URL \"{0}\" ist ungültig! {1}",
                    verbindung.Url,
                    ex.Message
                    );
                return ServerResponseResult.DateiFormatFehler;
            }
            try
            {
                postURI = new Uri("upload", UriKind.Relative);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider,
                    "Die URL \"upload\" ist ungültig! {0}",
                    ex.Message
                    );
                return ServerResponseResult.DateiFormatFehler;
            }
            Uri serverURI;
            try
            {
                serverURI = new Uri(Path.Combine(hostURI.ToString(), postURI.ToString()));
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider,
                    "Die URL kann nicht bestimmt werden! {0}",
                    ex.Message
                    );
                return ServerResponseResult.DateiFormatFehler;
            }

            // Only port 443 switches to HTTPS; any other port, including a custom TLS port, is
            // sent as plain HTTP.
            bool istHttps = verbindung.Port == 443;

            var result = httpRequest.SendeAnfrageMitDateiEmpfangeAntwortAlsDateiDownload(
                serverURI.AbsoluteUri, verbindung.Port, istHttps, 10, null, null, Http.Http.AuthenticationMethod.None,
                registrierungsDatei, proxy,
                out responseDatei, protokollDatei, out err
                );

            // The three failure codes are checked before the response path, so a failed post
            // returns its specific code even if a path was set.
            if (result == Http.Http.PostResult.PostFehler)
            {
                // Fehler bei der Verarbeitung
                return ServerResponseResult.DateiFormatFehler;
            }
            if (result == Http.Http.PostResult.VerbindungsFehler)
            {
                // Fehler bei der Verbindung
                return ServerResponseResult.VerbindungUnterbrochen;
            }
            if (result == Http.Http.PostResult.UnbekannterBenutzer)
            {
                // unbekannter Benutzer
                return ServerResponseResult.AuthentifizierungsFehler;
            }

            // Antwort vom Server?
            if (!string.IsNullOrWhiteSpace(responseDatei))
            {
                // Erfolgsmeldung
                return ServerResponseResult.OK;
            }

            err = "Der Server antwortet nicht auf diese Anfrage!";
            return ServerResponseResult.NullResponse;
        }

        /// <summary>
        /// Downloads the master-data file for the given variant. A one-line request file containing
        /// ProgrammVersion is written into the temp directory. It is then posted to
        /// "Stammdaten/GetStammdatenAg" for the Angebot variant, or "Stammdaten/GetStammdatenLe"
        /// for any other variant. Every exit after the directory is created deletes the temp
        /// directory again, and with it the request file.
        /// </summary>
        private ServerResponseResult LadestammdateiHerunter(KuServer.Verbindung verbindung, DakotaVariante dakotaVariante, Solratia.dakota.Proxy.Proxy proxy, string protokollDatei, out string responseDatei, out string err)
        {
            responseDatei = string.Empty;

            // Ein Objekt der Klasse Http anlegen mit der typisierten Anfrage.
            Http.Http httpRequest = new Http.Http();

            // das Temp-Directory bestimmen
            var tempDir = Solratia.dakota.Helper.Helper.GetTempDirectory();
            // A directory that cannot be created returns Sonstige with err filled by
            // CreateDirectory, and no cleanup is needed yet.
            if (!Solratia.dakota.Helper.Helper.CreateDirectory(tempDir, out err))
            {
                return ServerResponseResult.Sonstige;
            }

            // Dateinamen der Anfrage bestimmen
            string registrierungsDatei;
            try
            {
                registrierungsDatei = Path.Combine(tempDir, "Stammdatenanfrage.txt");
                try
                {
                    // The writer opens in append mode, so a request file left in the directory
                    // would gain a second version line.
                    using (StreamWriter myStreamWriter = new StreamWriter(registrierungsDatei, true, DakotaConstant.StandardEncoding))
                    {
                        try
                        {
                            myStreamWriter.WriteLine("{0}", this.ProgrammVersion);
                        }
                        catch (Exception ex)
                        {
                            err = string.Format(DakotaConstant.FormatProvider,
                                "Die Datei \"{0}\" kann nicht geschrieben werden! {1}",
                                registrierungsDatei,
                                ex.Message);
                            // Close is called before the directory is deleted so that the open
                            // file handle does not block the deletion; the using block disposes
                            // the writer afterwards as well.
                            myStreamWriter.Close();
                            Solratia.dakota.Helper.Helper.DeleteDirectory(tempDir, out _);
                            return ServerResponseResult.Sonstige;
                        }
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider,
                        "Die Datei \"{0}\" kann nicht geöffnet werden! {1}",
                        registrierungsDatei,
                        ex.Message);
                    Solratia.dakota.Helper.Helper.DeleteDirectory(tempDir, out _);
                    return ServerResponseResult.Sonstige;
                }
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider,
                    "Der Dateiname für die Stammdatenanfrage kann nicht ermittelt werden! {0}",
                    ex.Message);
                Solratia.dakota.Helper.Helper.DeleteDirectory(tempDir, out _);
                return ServerResponseResult.Sonstige;
            }

            Uri hostURI;
            Uri getURI;
            Uri serverURI;
            try
            {
                hostURI = new Uri(verbindung.Url);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider,
                    "Die URL \"{0}\" ist ungültig! {1}",
                    verbindung.Url,
                    ex.Message
                    );
                Solratia.dakota.Helper.Helper.DeleteDirectory(tempDir, out _);
                return ServerResponseResult.DateiFormatFehler;
            }
            try
            {
                getURI = new Uri("Stammdaten/GetStammdaten" + (dakotaVariante == DakotaVariante.Angebot ? "Ag" : "Le"), UriKind.Relative);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider,
                    "Die URL \"upload\" ist ungültig! {0}",
                    ex.Message
                    );
                Solratia.dakota.Helper.Helper.DeleteDirectory(tempDir, out _);
                return ServerResponseResult.DateiFormatFehler;
            }
            try
            {
                serverURI = new Uri(Path.Combine(hostURI.ToString(), getURI.ToString()));
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider,
                    "Die URL kann nicht bestimmt werden! {0}",
                    ex.Message
                    );
                Solratia.dakota.Helper.Helper.DeleteDirectory(tempDir, out _);
                return ServerResponseResult.DateiFormatFehler;
            }

            bool istHttps = verbindung.Port == 443;

            var result = httpRequest.SendeAnfrageMitDateiEmpfangeAntwortAlsDateiDownload(
                serverURI.AbsoluteUri, verbindung.Port, istHttps, 10, null, null, Http.Http.AuthenticationMethod.None,
                registrierungsDatei, proxy,
                out responseDatei, protokollDatei, out err
                );

            // The temp directory is deleted right after the request and before the result is
            // evaluated, so the request file never outlives this call.
            Solratia.dakota.Helper.Helper.DeleteDirectory(tempDir, out _);

            if (result == Http.Http.PostResult.PostFehler)
            {
                // Fehler bei der Verarbeitung
                return ServerResponseResult.DateiFormatFehler;
            }
            if (result == Http.Http.PostResult.VerbindungsFehler)
            {
                // Fehler bei der Verbindung
                return ServerResponseResult.VerbindungUnterbrochen;
            }
            if (result == Http.Http.PostResult.UnbekannterBenutzer)
            {
                // unbekannter Benutzer
                return ServerResponseResult.AuthentifizierungsFehler;
            }

            // Antwort vom Server?
            if (!string.IsNullOrWhiteSpace(responseDatei))
            {
                // Erfolgsmeldung
                return ServerResponseResult.OK;
            }

            err = "Der Server antwortet nicht auf diese Anfrage!";
            return ServerResponseResult.NullResponse;
        }

        /// <summary>
        /// Tests reachability rather than sending a request. A failure on the standard connection
        /// is only returned when the additional connection is offline. Otherwise the additional
        /// connection's test alone decides the result, and the standard test's err is overwritten.
        /// </summary>
        public ServerResponseResult StammdatenServerErreichbar(KuServer kuServer, ProxyKonfiguration proxyKonfiguration, string protokollDatei, out string err)
        {
            err = string.Empty;

            // sind beide Server offline, werden sie ignoriert
            if (kuServer.StandardVerbindung.Offline && kuServer.ZusatzVerbindung.Offline)
            {
                err = string.Empty;
                return ServerResponseResult.ServerIgnoriert;
            }

            // Ein Objekt der Klasse Http anlegen mit der typisierten Anfrage.
            var httpRequest = new Http.Http();

            Http.Http.VerbindungResult returnCode;

            // ist der StandardServer nicht offline
            if (!kuServer.StandardVerbindung.Offline)
            {
                // Unlike the request methods, the port goes straight to TesteServerVerbindung
                // here, with no HTTPS flag derived from it.
                returnCode = httpRequest.TesteServerVerbindung(kuServer.StandardVerbindung.Url, kuServer.StandardVerbindung.Port,
                   0, null, null, Http.Http.AuthenticationMethod.None, proxyKonfiguration?.GetHttpHttpsProxy(kuServer.StandardVerbindung.Url), protokollDatei, out err);

                // hat der Test keine Verbindung aufbauen können?
                if (returnCode == Http.Http.VerbindungResult.Nicht_Verbunden && kuServer.ZusatzVerbindung.Offline)
                {
                    return ServerResponseResult.DateiFormatFehler;
                }
                // Fehler bei der Verwendung des Wrappers ConnectionTest. Möglicherweise keine Autorisierung.
                if (returnCode == Http.Http.VerbindungResult.Fehler_Bei_Verwendung && kuServer.ZusatzVerbindung.Offline)
                {
                    return ServerResponseResult.VerbindungUnterbrochen;
                }
                // Authentifizierung erforderlich und Zertififikat nicht gültig
                if (returnCode == Http.Http.VerbindungResult.Authentifizierung_Erforderlich && kuServer.ZusatzVerbindung.Offline)
                {
                    return ServerResponseResult.AuthentifizierungsFehler;
                }
            }

            // prüfe den optionalen Zusatzserver, falls er nicht offline ist
            if (kuServer.ZusatzVerbindung.Offline)
            {
                return ServerResponseResult.OK;
            }

            returnCode = httpRequest.TesteServerVerbindung(kuServer.ZusatzVerbindung.Url, kuServer.ZusatzVerbindung.Port,
               0, null, null, Http.Http.AuthenticationMethod.None, proxyKonfiguration?.GetHttpHttpsProxy(kuServer.ZusatzVerbindung.Url), protokollDatei, out err);

            // hat der Test keine Verbindung aufbauen können?
            if (returnCode == Http.Http.VerbindungResult.Nicht_Verbunden)
            {
                return ServerResponseResult.DateiFormatFehler;
            }
            // Fehler bei der Verwendung des Wrappers ConnectionTest. Möglicherweise keine Autorisierung.
            if (returnCode == Http.Http.VerbindungResult.Fehler_Bei_Verwendung)
            {
                return ServerResponseResult.VerbindungUnterbrochen;
            }
            // Authentifizierung erforderlich und Zertififikat nicht gültig
            if (returnCode == Http.Http.VerbindungResult.Authentifizierung_Erforderlich)
            {
                return ServerResponseResult.AuthentifizierungsFehler;
            }

            return ServerResponseResult.OK;
        }

        /// <summary>
        /// Returns true only for a readable, decryptable StammdatenServerResponse. A missing file
        /// returns false with istServerFehler false. A file whose name starts with "Fehler" is read
        /// as a RegisterRequestFehler error document; it returns false with istServerFehler true
        /// and the server's message, or a default text, in err. A decryption failure deletes the
        /// file and returns false, and sets istServerFehler only when the text mentions
        /// maintenance.
        /// </summary>
        public bool LeseResponse(string responseDatei, out StammdatenServerResponse kundenserverResponse, out bool istServerFehler, out string err)
        {
            kundenserverResponse = null;
            istServerFehler = false;

            // prüfe Vorraussetzungen
            if (!File.Exists(responseDatei))
            { 
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert nicht!", responseDatei);
                return false;
            }

            try
            {
                string fileName = Path.GetFileName(responseDatei);
                if (string.IsNullOrWhiteSpace(fileName))
                {
                    // Datei kann nicht gelesen werden
                    err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden!", responseDatei);
                    return false;
                }

                // hat der Response einen Fehler zurückgeliefert
                if (fileName.StartsWith("Fehler", StringComparison.OrdinalIgnoreCase))
                {
                    istServerFehler = true;
                    if (!Xml.Xml.XmlDateiLesen(responseDatei, typeof(RegisterRequestFehler), out var response, out err))
                    {
                        // An error file that cannot be parsed is deleted, while a parsed one stays
                        // on disk for the caller.
                        Solratia.dakota.Helper.Helper.LoescheDatei(responseDatei);
                        return false;
                    }
                    var kuServerResponse = (RegisterRequestFehler)response;
                    err = !string.IsNullOrWhiteSpace(kuServerResponse?.Fehlermeldung) ? kuServerResponse.Fehlermeldung : "Der Stammdaten-Server ist derzeit nicht erreichbar";
                    return false;
                }
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", responseDatei, ex.Message);
                return false;
            }

            // entschlüssle den Response
            var verEntSchluesseln = new VerEntSchluesseln();
            // On success, err holds whatever Entschluesseln returned.
            if (!verEntSchluesseln.Entschluesseln(responseDatei, typeof(StammdatenServerResponse), out var response2, out err))
            {
                try
                {
                    // enthält die Antwort einen Hinweis auf Wartungsarbeiten?
                    if (File.ReadAllText(responseDatei).IndexOf("Wartung", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        istServerFehler = true;
                        err = "Derzeit werden Wartungsarbeiten auf dem Stammdaten-Server ausgeführt.";
                    }
                }
                catch { }
                Solratia.dakota.Helper.Helper.LoescheDatei(responseDatei);
                return false;
            }
            kundenserverResponse = (StammdatenServerResponse)response2;
            return true;
        }
    }
}
