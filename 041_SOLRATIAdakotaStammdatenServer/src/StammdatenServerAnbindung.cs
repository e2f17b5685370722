/*
 * Talks to the master-data server over HTTP for license checks and master-data downloads, and
 * keeps a record of connection attempts so the program can keep running for a grace period without
 * the server. SendeAnfrageAnStammdatenServer is the entry point for the license check. It goes
 * through PruefeLizenznummer, which decides whether a connection is due, probes the enabled
 * connections and posts the registration file to them. VerarbeiteLizenzPruefungsErgebnis and
 * AktualisiereRegistrierung then judge the answer and write it back into the registration file.
 * LadeStammdateiHerunter fetches the master-data file from the main connection only. The attempt
 * record is shared state kept in an encrypted file in the system directory; every property reads
 * it afresh and every setter rewrites it, and only ServerAnbindungIstNotwendig lives in memory.
 */
using System.IO;
using SOLRATIA.dakota.Http;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.StammdatenServer
{
    /// <summary>
    /// Verwaltet die Aktionen für die Anbindung an den Stammdaten-Server. Die Registrierungsdatei wird per HTTP-POST
    /// an "&lt;Url&gt;/upload" gesendet, die Stammdatendatei von "&lt;Url&gt;/Stammdaten/GetStammdatenAg" bzw. "...Le"
    /// geholt. Die Verbindungsversuche stehen verschlüsselt in ServerAnbindung.xml im Systemverzeichnis.
    /// </summary>
    public class StammdatenServerAnbindung : IStammdatenServerAnbindung
    {
        /// <summary>
        /// Gibt die maximale Anzahl an Verbindungsversuchen innerhalb der Zeitspanne in TageSeitLetztemVersuch an
        /// </summary>
        public const int MaximaleAnzahlVersuche = 3;

        /// <summary>
        /// Provides the directory in which ServerAnbindung.xml, the attempt record, is kept.
        /// </summary>
        private readonly IGetSystemVerzeichnis getSystemVerzeichnis;
        /// <summary>
        /// Supplies the temporary directories for the download and is handed to XmlHelper when a
        /// server error file is read.
        /// </summary>
        private readonly Helper.Helper helper;
        private readonly ILogger<StammdatenServerAnbindung> logger;
        /// <summary>
        /// Handed to each new Http.Http instance; one is created per probe and per upload rather
        /// than kept in a field.
        /// </summary>
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// One instance handles both encrypted files used here, the attempt record and the
        /// registration file, and also decrypts the server answers.
        /// </summary>
        private readonly VerEntSchluesseln verEntSchluesseln = new VerEntSchluesseln();

        public StammdatenServerAnbindung(IServiceProvider serviceProvider, IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper, ILogger<StammdatenServerAnbindung> logger)
        {
            // Each dependency is checked up front; a null throws ArgumentNullException from the
            // constructor.
            ArgumentNullException.ThrowIfNull(serviceProvider);
            ArgumentNullException.ThrowIfNull(getSystemVerzeichnis);
            ArgumentNullException.ThrowIfNull(helper);
            ArgumentNullException.ThrowIfNull(logger);

            this.serviceProvider = serviceProvider;
            this.getSystemVerzeichnis = getSystemVerzeichnis;
            this.helper = helper;
            this.logger = logger;
        }

        /// <summary>
        /// Gibt die Anzahl der Tage nach dem letzten Verbindungsversuch an, wenn versucht werden kann eine Verbindung aufzubauen.
        /// </summary>
        public int TageSeitLetztemVersuch => 10;

        /// <summary>
        /// Held only in memory, unlike the other attempt data; setting it true makes
        /// PruefeLizenznummer connect even when no new attempt is due and the grace period has not
        /// run out.
        /// </summary>
        public bool ServerAnbindungIstNotwendig { get; set; }

        /// <summary>
        /// Ohne gespeicherten Versuch wird immer verbunden; sonst höchstens einmal in 24 Stunden.
        /// </summary>
        public bool ServerAnbindungErneutVersuchen
        {
            get
            {
                // Reads the encrypted file anew; a missing or unreadable file yields null, which
                // is treated like a first start.
                ServerVerbindungsVersuche? versuche = LeseVerbindungsVersuche();
                if (versuche?.LetzterVersuch == null)
                {
                    return true;
                }

                // Example: a last attempt 30 hours ago gives 30, more than 24, so a new attempt is
                // due; 5 hours ago gives false.
                double stunden = (DateTime.Now - versuche.LetzterVersuch.Value).TotalHours;
                // With TageSeitLetztemVersuch = 10 the limit here is 240 hours, and
                // MaximaleAnzahlVersuche is 3.
                if (stunden > 24 * TageSeitLetztemVersuch && versuche.AnzahlFehlVersuche >= MaximaleAnzahlVersuche)
                {
                    return true;
                }

                return stunden > 24;
            }
        }

        /// <summary>
        /// Gemessen ab dem letzten Fehlversuch; eine erfolgreiche Verbindung löscht ihn.
        /// </summary>
        public bool VerbindungsfristUeberschritten
        {
            get
            {
                // The failure stamp stays null until a connection fails, so a program that has
                // never failed is never past the deadline.
                DateTime? letzterFehlVersuch = LeseVerbindungsVersuche()?.LetzterFehlVersuch;
                // Example: a stamp 11 days old is 264 hours, above 240, so the deadline is
                // exceeded; at 9 days (216 hours) it is not.
                return letzterFehlVersuch.HasValue && (DateTime.Now - letzterFehlVersuch.Value).TotalHours > 24 * TageSeitLetztemVersuch;
            }
        }

        /// <summary>
        /// A null stamp is not equal to today, so the result is false when no failure is recorded;
        /// only the calendar date counts, not the time of day.
        /// </summary>
        public bool LetzterFehlVersuchHeute => LeseVerbindungsVersuche()?.LetzterFehlVersuch?.Date == DateTime.Today;

        /// <summary>
        /// Zero when the file is missing or could not be decrypted.
        /// </summary>
        public int AnzahlFehlVersuche => LeseVerbindungsVersuche()?.AnzahlFehlVersuche ?? 0;

        public DateTime? LetzterVersuch
        {
            get => LeseVerbindungsVersuche()?.LetzterVersuch;
            set
            {
                // Read-modify-write on the file so that the other stored values survive; a missing
                // record starts from a new empty one.
                ServerVerbindungsVersuche versuche = LeseVerbindungsVersuche() ?? new ServerVerbindungsVersuche();
                versuche.LetzterVersuch = value;
                SpeichereVerbindungsVersuche(versuche);
            }
        }

        /// <summary>
        /// Das Setzen gilt auch als letzter Versuch und setzt die Fehlversuche zurück.
        /// </summary>
        public DateTime? LetzterErfolgreicherVersuch
        {
            get => LeseVerbindungsVersuche()?.LetzterErfolgreicherVersuch;
            set
            {
                // Same read-modify-write as in LetzterVersuch, but a success also clears the
                // failure stamp and count, which stops the grace-period clock behind
                // VerbindungsfristUeberschritten.
                ServerVerbindungsVersuche versuche = LeseVerbindungsVersuche() ?? new ServerVerbindungsVersuche();
                versuche.LetzterErfolgreicherVersuch = value;
                versuche.LetzterVersuch = value;
                versuche.LetzterFehlVersuch = null;
                versuche.AnzahlFehlVersuche = 0;
                SpeichereVerbindungsVersuche(versuche);
            }
        }

        /// <summary>
        /// Rebuilt on each access from the system directory path.
        /// </summary>
        private string AnbindungsDatei => Path.Combine(getSystemVerzeichnis.Path, "ServerAnbindung.xml");

        /// <summary>
        /// Ist kein Server eingetragen, gilt das nur ohne erforderliche Registrierung als Erfolg. Eine Antwort des
        /// Servers wird unverändert in stammdatenServerResponse zurückgegeben, auch wenn die Lizenz nicht gültig ist.
        /// Ohne Verbindung (offline = true) ist das Ergebnis nur innerhalb der Verbindungsfrist true.
        /// </summary>
        public bool SendeAnfrageAnStammdatenServer(KuServer kuServer, string lizenznummer, bool registrierungErforderlich, string registrierungsDatei, string protokollVerzeichnis,
                                                   out StammdatenServerResponse? stammdatenServerResponse, out bool offline, out string err)
        {
            stammdatenServerResponse = null;
            offline = false;
            err = string.Empty;

            // Both connections disabled means no server is configured; nothing is sent and the
            // attempt record stays untouched.
            if (kuServer.StandardVerbindung.Offline && kuServer.ZusatzVerbindung.Offline)
            {
                if (!registrierungErforderlich)
                {
                    return true;
                }

                err = "Die URL des Stammdaten-Servers ist nicht konfiguriert!";
                return false;
            }

            logger.LogDebug("prüfe Lizenznummer {Lizenznummer}", lizenznummer);
            // PruefeLizenznummer may skip the server entirely and report VerbindungNichtNotwendig;
            // when it reports Ok, the response has been read and is not null.
            ServerResponseResult ergebnis = PruefeLizenznummer(kuServer, registrierungsDatei, out stammdatenServerResponse, out err);
            switch (ergebnis)
            {
                case ServerResponseResult.Ok:
                    // Die Registrierungsdatei wird nur nach einer gültigen Lizenzprüfung aktualisiert.
                    if (!VerarbeiteLizenzPruefungsErgebnis(stammdatenServerResponse!, ref err))
                    {
                        // err now holds the message chosen by VerarbeiteLizenzPruefungsErgebnis,
                        // and the rejected answer is still handed back to the caller.
                        return false;
                    }

                    // Only reached with LizenzFreigeschaltet, so here AktualisiereRegistrierung
                    // always takes its registered branch.
                    AktualisiereRegistrierung(registrierungErforderlich, registrierungsDatei, stammdatenServerResponse!);
                    return true;

                case ServerResponseResult.VerbindungNichtNotwendig:
                    logger.LogDebug("Die Verbindung zum Stammdaten-Server muss nicht hergestellt werden.");
                    // Returned, for example, when no new attempt is due yet; the license is then
                    // treated as usable without asking the server.
                    return true;

                case ServerResponseResult.Offline:
                case ServerResponseResult.WartungsArbeiten:
                    // Maintenance is handled like an unreachable server: the caller learns it was
                    // offline and the grace period decides the result.
                    offline = true;
                    if (ergebnis == ServerResponseResult.WartungsArbeiten)
                    {
                        err = "Derzeit werden Wartungsarbeiten auf dem Stammdaten-Server ausgeführt.";
                        logger.LogInformation("{Info}", err);
                    }

                    // Once the last failure is older than 240 hours, working offline is no longer
                    // allowed.
                    if (VerbindungsfristUeberschritten)
                    {
                        return false;
                    }

                    // PruefeLizenznummer has just stored the current time as LetzterVersuch, so a
                    // new attempt is normally not due and this yields true while the grace period
                    // lasts.
                    return !ServerAnbindungErneutVersuchen;

                case ServerResponseResult.Unbekannt:
                    err = "Der Stammdaten-Server hat ein unbekanntes Ergebnis zurückgeliefert!";
                    return false;

                case ServerResponseResult.ServerAntwortetNichtAufDieseAnfrage:
                    err = "Der Server antwortet nicht auf diese Anfrage!";
                    return false;

                default:
                    // Covers FehlerAufgetreten, ParameterUngueltig and UebertragungFehlgeschlagen;
                    // a message already set by the lower layers is kept, otherwise the enum name
                    // is reported.
                    if (string.IsNullOrWhiteSpace(err))
                    {
                        err = $"Das Ergebnis \"{ergebnis}\" wird nicht verarbeitet! Setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.";
                    }

                    return false;
            }
        }

        public ServerResponseResult StammdatenServerErreichbar(KuServer kuServer, out string err)
        {
            err = string.Empty;
            // Both connections disabled is reported as VerbindungNichtNotwendig rather than
            // Offline, so no failed attempt is counted for it.
            if (kuServer.StandardVerbindung.Offline && kuServer.ZusatzVerbindung.Offline)
            {
                return ServerResponseResult.VerbindungNichtNotwendig;
            }

            // The main connection is checked before the additional one; a disabled entry is
            // skipped.
            foreach (KuServerVerbindungSettings verbindung in new[] { kuServer.StandardVerbindung, kuServer.ZusatzVerbindung })
            {
                if (verbindung.Offline)
                {
                    continue;
                }

                var http = new Http.Http(serviceProvider);
                // err is an out value of each probe, so after a full success it holds whatever the
                // last probe left in it.
                ConnectionResult result = http.IsServerReachable(verbindung.Url, verbindung.Port, 10, null, null, HttpAuthMethod.Basic, out err);
                switch (result)
                {
                    case ConnectionResult.VerbindungErfolgreich:
                        // continue moves on to the next connection, so Ok comes back only if every
                        // enabled connection answered.
                        continue;
                    case ConnectionResult.WartungsArbeiten:
                        return ServerResponseResult.WartungsArbeiten;
                    case ConnectionResult.ParameterFehler:
                        return ServerResponseResult.ParameterUngueltig;
                    default:
                        // Any other result counts as offline; the first failing connection ends
                        // the loop, so a failure of the main server hides the state of the
                        // additional one.
                        return ServerResponseResult.Offline;
                }
            }

            return ServerResponseResult.Ok;
        }

        /// <summary>
        /// Die Stammdaten liefert nur der Hauptserver (StandardVerbindung). Die Datei steht in einem eigenen temporären
        /// Verzeichnis, das der Aufrufer nach der Verarbeitung löscht.
        /// </summary>
        public StammdatenDateiResponse LadeStammdateiHerunter(DakotaVariante dakotaVariante, KuServer kuServer, string programmVersion, string protokollVerzeichnis, out string err)
        {
            // Starts as FehlerAufgetreten so every early return without a more specific value
            // reports a failure.
            var response = new StammdatenDateiResponse { Result = ServerResponseResult.FehlerAufgetreten };
            err = string.Empty;

            // Checked first, before any server or file work.
            if (string.IsNullOrWhiteSpace(programmVersion))
            {
                err = "Die Programmversion von dakota wurde nicht angegeben.";
                response.Result = ServerResponseResult.ParameterUngueltig;
                return response;
            }

            // Returns VerbindungNichtNotwendig without a file even when the additional connection
            // is enabled.
            if (kuServer.StandardVerbindung.Offline)
            {
                response.Result = ServerResponseResult.VerbindungNichtNotwendig;
                return response;
            }

            logger.LogDebug("lade Stammdatendatei für {Variante} herunter", dakotaVariante);

            // Anfragedatei mit der Programmversion
            string anfrageVerzeichnis = helper.GetTempDirectory();
            // On failure err holds the reason and the result stays FehlerAufgetreten.
            if (!Helper.Helper.CreateDirectory(anfrageVerzeichnis, out err))
            {
                return response;
            }

            string antwortDatei;
            try
            {
                string anfrageDatei = Path.Combine(anfrageVerzeichnis, "Stammdatenanfrage.txt");
                // The request body is the program version followed by a line break, written with
                // the program's standard encoding.
                File.WriteAllText(anfrageDatei, programmVersion + Environment.NewLine, DakotaConstant.StandardEncoding);
                // Variant AG uses the path Stammdaten/GetStammdatenAg; any other variant uses
                // Stammdaten/GetStammdatenLe.
                response.Result = SendeDatei(kuServer.StandardVerbindung, "Stammdaten/GetStammdaten" + (dakotaVariante == DakotaVariante.AG ? "Ag" : "Le"), anfrageDatei, out antwortDatei, out err);
            }
            catch (Exception ex)
            {
                err = $"Die Datei für die Stammdatenanfrage kann nicht geschrieben werden! {ex.Message}";
                return response;
            }
            finally
            {
                // Runs on success and on failure, so the request file and its directory never
                // outlive this call; errors of the delete are ignored.
                Helper.Helper.DeleteDirectory(anfrageVerzeichnis, true, out _);
            }

            if (response.Result != ServerResponseResult.Ok)
            {
                // Whatever answer file name SendeDatei returned is removed, so no answer file is
                // left behind after a failed transfer.
                Helper.Helper.LoescheDatei(antwortDatei);
                return response;
            }

            // A successful download counts as a successful connection, which also clears the
            // failure count and stamp.
            LetzterErfolgreicherVersuch = DateTime.Now;
            logger.LogInformation("Letzter erfolgreicher Verbindungsversuch zum Stammdaten-Server {Zeitpunkt}", LetzterErfolgreicherVersuch);

            // A second, separate temporary directory holds only the downloaded file, so the caller
            // can delete it as a whole.
            string zielVerzeichnis = helper.GetTempDirectory();
            try
            {
                if (!Helper.Helper.CreateDirectory(zielVerzeichnis, out err))
                {
                    Helper.Helper.LoescheDatei(antwortDatei);
                    response.Result = ServerResponseResult.FehlerAufgetreten;
                    return response;
                }

                // Keeps the file name chosen by the HTTP layer.
                string stammdatenDatei = Path.Combine(zielVerzeichnis, Path.GetFileName(antwortDatei));
                // Moving rather than copying leaves nothing behind at the HTTP layer's location.
                File.Move(antwortDatei, stammdatenDatei);
                response.StammdatenDatei = stammdatenDatei;
            }
            catch (Exception ex)
            {
                err = $"Die Datei \"{antwortDatei}\" kann nicht nach \"{zielVerzeichnis}\" verschoben werden! {ex.Message}";
                Helper.Helper.LoescheDatei(antwortDatei);
                // On a failed move both the answer file and the target directory are removed; the
                // result is FehlerAufgetreten and StammdatenDatei stays unset.
                Helper.Helper.DeleteDirectory(zielVerzeichnis, true, out _);
                response.Result = ServerResponseResult.FehlerAufgetreten;
            }

            return response;
        }

        /// <summary>
        /// Nur eine freigeschaltete Lizenz ergibt true; sonst steht in err die Meldung für den Benutzer.
        /// </summary>
        public bool VerarbeiteLizenzPruefungsErgebnis(StammdatenServerResponse stammdatenServerResponse, ref string err)
        {
            // The server's own text, if any, is used for the technical results; for the license
            // states below fixed texts are used instead.
            string fehlerMeldung = stammdatenServerResponse.FehlerMeldung;
            switch (stammdatenServerResponse.LizenzPruefung)
            {
                // err is passed by ref and left as it was on success.
                case LicenceValidationResult.LizenzFreigeschaltet:
                    return true;
                case LicenceValidationResult.FehlerAufgetreten:
                    err = !string.IsNullOrEmpty(fehlerMeldung) ? fehlerMeldung : "Auf dem Stammdaten-Server ist ein unbekannter Fehler aufgetreten!";
                    return false;
                case LicenceValidationResult.AnfrageUngueltig:
                    err = !string.IsNullOrEmpty(fehlerMeldung) ? fehlerMeldung : "Die Anfrage an den Stammdaten-Server ist ungültig!";
                    return false;
                case LicenceValidationResult.IdFehlt:
                    err = !string.IsNullOrEmpty(fehlerMeldung) ? fehlerMeldung : "Die Anfrage an den Stammdaten-Server wurde ohne ID gestellt!";
                    return false;
                case LicenceValidationResult.LizenzGesperrt:
                    err = "Die Lizenz ist gesperrt! Setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.";
                    return false;
                case LicenceValidationResult.LizenzNichtFreigeschaltet:
                    err = "Die Lizenz ist noch nicht freigeschaltet! Versuchen Sie es später noch einmal oder setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.";
                    return false;
                case LicenceValidationResult.LizenzMussFreigeschaltetWerden:
                    err = "Die Lizenz muss durch Ihr Softwarehaus noch freigeschaltet werden! Setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.";
                    return false;
                case LicenceValidationResult.LizenzBereitsAufAnderemSystemInstalliert:
                    err = "Sie haben die Lizenz bereits auf einem anderen System installiert! Setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.";
                    return false;
                case LicenceValidationResult.LizenzUngueltig:
                    err = "Die Lizenz ist ungültig! Setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.";
                    return false;
                case LicenceValidationResult.LizenzAbgelaufen:
                    err = "Die Lizenz ist abgelaufen! Setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.";
                    return false;
                case LicenceValidationResult.SchnittstelleIstUngueltig:
                    err = !string.IsNullOrEmpty(fehlerMeldung) ? fehlerMeldung : "Die Anfrage wurde mit einer veralteten Schnittstelle übertragen. Setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.";
                    return false;
                // Every value without its own case, including Testversion, ends here with its name
                // in the message.
                default:
                    err = $"Das Ergebnis \"{stammdatenServerResponse.LizenzPruefung}\" wird nicht verarbeitet! Setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.";
                    return false;
            }
        }

        /// <summary>
        /// Schreibt das Ergebnis der Lizenzprüfung des Servers in die Registrierungsdatei. Registriert ist die Lizenz nur
        /// bei "LizenzFreigeschaltet", mit dem Datum des Servers. Ohne erforderliche Registrierung bleibt die Datei unverändert.
        /// </summary>
        public void AktualisiereRegistrierung(bool registrierungErforderlich, string registrierungsDatei, StammdatenServerResponse stammdatenServerResponse)
        {
            // Without required registration nothing is read or written, so a missing registration
            // file causes no error here.
            if (!registrierungErforderlich)
            {
                return;
            }

            // A file that cannot be decrypted is only logged; the method has no return value, so
            // the caller is not told.
            if (!verEntSchluesseln.Entschluesseln(registrierungsDatei, typeof(RegisterRequest), out object obj, out string err))
            {
                logger.LogWarning("{Warning}", err);
                return;
            }

            var registerRequest = (RegisterRequest)obj;
            registerRequest.LizenzPruefung = stammdatenServerResponse.LizenzPruefung;
            // Any other result, including errors, clears the registration date and counts one more
            // failed registration.
            bool registriert = stammdatenServerResponse.LizenzPruefung == LicenceValidationResult.LizenzFreigeschaltet;
            if (registriert)
            {
                // The date comes from the server's answer, not from the local clock.
                registerRequest.RegistriertAm = stammdatenServerResponse.RegistriertAufDemServerAm;
                registerRequest.FehlgeschlageneRegistrierVersuche = 0;
            }
            else
            {
                registerRequest.RegistriertAm = null;
                registerRequest.FehlgeschlageneRegistrierVersuche++;
            }

            logger.LogInformation("Lizenz ist {Nicht}registriert", registriert ? string.Empty : "nicht ");
            // Overwrites the same file with the updated, encrypted request; a failed write is only
            // logged.
            if (!verEntSchluesseln.Verschluesseln(typeof(RegisterRequest), registerRequest, registrierungsDatei, out err))
            {
                logger.LogWarning("{Warning}", err);
            }
        }

        /// <summary>
        /// Verbindet nur, wenn ein neuer Versuch fällig, die Anbindung notwendig oder die Verbindungsfrist überschritten ist.
        /// Nur ein nicht erreichbarer Server zählt als Fehlversuch.
        /// </summary>
        private ServerResponseResult PruefeLizenznummer(KuServer kuServer, string registrierungsDatei, out StammdatenServerResponse? response, out string err)
        {
            response = null;
            err = string.Empty;
            // Example: last attempt 5 hours ago, flag not set and no failure older than 240 hours;
            // all three are false and nothing is sent.
            if (!ServerAnbindungErneutVersuchen && !ServerAnbindungIstNotwendig && !VerbindungsfristUeberschritten)
            {
                return ServerResponseResult.VerbindungNichtNotwendig;
            }

            // Der Zeitpunkt des Versuchs muss vor dem Zählen eines Fehlversuchs gespeichert sein.
            LetzterVersuch = DateTime.Now;
            // Only reachability is checked here; the registration file is sent only after every
            // enabled connection answered.
            ServerResponseResult ergebnis = StammdatenServerErreichbar(kuServer, out err);
            if (ergebnis == ServerResponseResult.Offline)
            {
                // Maintenance and parameter errors are returned without counting a failure, so
                // they never start the grace-period clock.
                ZaehleFehlVersuch();
                logger.LogDebug("Der Stammdaten-Server ist nicht erreichbar. {Fehler}", err);
                return ergebnis;
            }

            if (ergebnis != ServerResponseResult.Ok)
            {
                return ergebnis;
            }

            // response can be set even when the result is not Ok, if the main server answered
            // before the additional one failed.
            ergebnis = LizenzPruefungRequest(kuServer, registrierungsDatei, out response, out err);
            logger.LogDebug("Stammdaten-Server Anfrage = {Ergebnis}", ergebnis);
            if (ergebnis != ServerResponseResult.Ok)
            {
                return ergebnis;
            }

            // The getter rereads the stamp stored above, so success and attempt carry the same
            // time; the setter also clears the failure count.
            LetzterErfolgreicherVersuch = LetzterVersuch;
            logger.LogInformation("Letzter erfolgreicher Verbindungsversuch zum Stammdaten-Server {Zeitpunkt}", LetzterErfolgreicherVersuch);
            return ergebnis;
        }

        /// <summary>
        /// Fragt den Hauptserver und den ggf. eingetragenen Zusatzserver. Die Antwort des letzten Servers gilt; die
        /// Stammdatenupdate-Prüfung wird vom Hauptserver übernommen.
        /// </summary>
        private ServerResponseResult LizenzPruefungRequest(KuServer kuServer, string registrierungsDatei, out StammdatenServerResponse? response, out string err)
        {
            response = null;
            err = string.Empty;
            // Kept when both connections are disabled, because then the loop sends nothing.
            ServerResponseResult ergebnis = ServerResponseResult.VerbindungNichtNotwendig;
            foreach (KuServerVerbindungSettings verbindung in new[] { kuServer.StandardVerbindung, kuServer.ZusatzVerbindung })
            {
                if (verbindung.Offline)
                {
                    continue;
                }

                // The registration file is posted unchanged to every enabled server.
                ergebnis = SendeDatei(verbindung, "upload", registrierungsDatei, out string antwortDatei, out err);
                if (ergebnis == ServerResponseResult.Ok)
                {
                    ergebnis = LeseAntwort(antwortDatei, out StammdatenServerResponse? antwort, out err);
                    if (antwort != null && response != null)
                    {
                        // Example: the main server answers A, the additional server answers B; B
                        // receives A's UpdatePruefung and is returned as the response.
                        antwort.UpdatePruefung = response.UpdatePruefung;
                    }

                    response = antwort;
                }

                // Deleted after each server, whether or not the answer could be read.
                Helper.Helper.LoescheDatei(antwortDatei);
                if (ergebnis != ServerResponseResult.Ok)
                {
                    // The first failing server ends the loop; when the main server fails, the
                    // additional one is not asked.
                    return ergebnis;
                }
            }

            return ergebnis;
        }

        /// <summary>
        /// Eine Fehlerantwort des Servers (Dateiname beginnt mit "Fehler") enthält die Meldung unverschlüsselt,
        /// jede andere Antwort ist eine verschlüsselte StammdatenServerResponse.
        /// </summary>
        private ServerResponseResult LeseAntwort(string antwortDatei, out StammdatenServerResponse? response, out string err)
        {
            response = null;
            // Only the file name is checked, case-insensitively, so a name starting with "fehler"
            // counts too.
            if (Path.GetFileName(antwortDatei).StartsWith("Fehler", StringComparison.OrdinalIgnoreCase))
            {
                // Read as plain XML, without the decryption used for normal answers.
                if (!new Helper.XmlHelper(helper).ReadFile(antwortDatei, typeof(RegisterRequestFehler), out object? fehler, out err))
                {
                    return ServerResponseResult.UebertragungFehlgeschlagen;
                }

                string? meldung = (fehler as RegisterRequestFehler)?.Fehlermeldung;
                // Falls back to a fixed text when the server gave no message; the result is
                // FehlerAufgetreten either way, which the caller treats as a plain failure, not as
                // offline.
                err = !string.IsNullOrWhiteSpace(meldung) ? meldung! : "Der Stammdaten-Server ist derzeit nicht erreichbar";
                return ServerResponseResult.FehlerAufgetreten;
            }

            // A normal answer that cannot be decrypted is treated as a failed transfer.
            if (!verEntSchluesseln.Entschluesseln(antwortDatei, typeof(StammdatenServerResponse), out object antwort, out err))
            {
                return ServerResponseResult.UebertragungFehlgeschlagen;
            }

            response = (StammdatenServerResponse)antwort;
            return ServerResponseResult.Ok;
        }

        /// <summary>
        /// Sendet die Datei per HTTP-POST an "&lt;Url&gt;/&lt;pfad&gt;"; die Antwort steht danach in antwortDatei.
        /// </summary>
        private ServerResponseResult SendeDatei(KuServerVerbindungSettings verbindung, string pfad, string datei, out string antwortDatei, out string err)
        {
            // Trailing slashes of the configured URL are removed, so a URL ending in "/" and one
            // without it both give "<Url>/<pfad>".
            string url = verbindung.Url.TrimEnd('/') + "/" + pfad;
            // SSL follows from the URL scheme alone, case-insensitive; the configured port is
            // passed separately.
            bool ssl = verbindung.Url.StartsWith("https", StringComparison.OrdinalIgnoreCase);
            logger.LogInformation("Anfrage an \"{Url}\"", url);

            var http = new Http.Http(serviceProvider);
            HttpPostResult result = http.SendRequestStammdatenServer(url, verbindung.Port, ssl, 0, null, null, HttpAuthMethod.Basic, datei, out antwortDatei, out err);
            logger.LogInformation("Ergebnis: {Ergebnis}", result);
            switch (result)
            {
                case HttpPostResult.UebertragungErfolgreich:
                    return ServerResponseResult.Ok;
                case HttpPostResult.WartungsArbeiten:
                    return ServerResponseResult.WartungsArbeiten;
                case HttpPostResult.ParameterFehler:
                    return ServerResponseResult.ParameterUngueltig;
                default:
                    // Every other HTTP result counts as a failed transfer, not as offline, so it
                    // never increases the failure count.
                    return ServerResponseResult.UebertragungFehlgeschlagen;
            }
        }

        /// <summary>
        /// Eine nicht lesbare Datei wird gelöscht; alle Werte gelten dann als nicht vorhanden.
        /// </summary>
        private ServerVerbindungsVersuche? LeseVerbindungsVersuche()
        {
            string datei = AnbindungsDatei;
            // No file means no attempt has been stored yet; callers treat null as a fresh state.
            if (!File.Exists(datei))
            {
                return null;
            }

            if (!verEntSchluesseln.Entschluesseln(datei, typeof(ServerVerbindungsVersuche), out object obj, out string err))
            {
                logger.LogWarning("{Warning}", err);
                // The damaged file is deleted so the next save starts a new record; until then all
                // values read as empty.
                Helper.Helper.LoescheDatei(datei);
                return null;
            }

            return (ServerVerbindungsVersuche)obj;
        }

        private void SpeichereVerbindungsVersuche(ServerVerbindungsVersuche versuche)
        {
            // A failed save is only logged; later reads then still return the old state.
            if (!verEntSchluesseln.Verschluesseln(typeof(ServerVerbindungsVersuche), versuche, AnbindungsDatei, out string err))
            {
                logger.LogWarning("{Warning}", err);
            }
        }

        /// <summary>
        /// Zählt einen Fehlversuch (höchstens MaximaleAnzahlVersuche). Nur ein Fehlversuch mehr als 24 Stunden nach dem
        /// letzten zählt weiter; ab MaximaleAnzahlVersuche bleibt der Zeitpunkt des Fehlversuchs stehen, so dass die
        /// Verbindungsfrist ab ihm läuft.
        /// </summary>
        private void ZaehleFehlVersuch()
        {
            ServerVerbindungsVersuche versuche = LeseVerbindungsVersuche() ?? new ServerVerbindungsVersuche();
            // Capped at MaximaleAnzahlVersuche, which is 3.
            int anzahl = Math.Min(versuche.AnzahlFehlVersuche + 1, MaximaleAnzahlVersuche);
            // First recorded failure: the stamp takes the attempt time that PruefeLizenznummer
            // stored just before.
            if (!versuche.LetzterFehlVersuch.HasValue)
            {
                versuche.LetzterFehlVersuch = versuche.LetzterVersuch;
                versuche.AnzahlFehlVersuche = 1;
            }
            else if ((DateTime.Now - versuche.LetzterFehlVersuch.Value).TotalHours > 24)
            {
                // Example: failures on day 0, 2, 4 and 6 give count 1 with stamp day 0, then 2
                // with stamp day 2, then 3 with the stamp kept at day 2, then 3 again; the
                // deadline then passes after day 12.
                if (anzahl < MaximaleAnzahlVersuche)
                {
                    versuche.LetzterFehlVersuch = versuche.LetzterVersuch;
                }

                versuche.AnzahlFehlVersuche = anzahl;
            }
            else
            {
                // A failure within 24 hours of the stamp sets the count to 1 and leaves the stamp
                // unchanged.
                versuche.AnzahlFehlVersuche = 1;
            }

            SpeichereVerbindungsVersuche(versuche);
        }
    }
}
