/*
 * Decides whether the program may or must contact the master-data server, carries out the license
 * check and the master-data download through an IKundenServer, and keeps track of connection
 * attempts. The attempt history (last attempt, last success, last failure, failure count) is not
 * held in memory: every property getter decrypts ServerAnbindung.xml from the system directory,
 * and every setter decrypts it, changes fields and encrypts it back, so separate instances see the
 * same state. SendeAnfrageAnStammdatenServer is the entry point. It calls PruefeLizenznummer,
 * which uses ServerAnbindungErneutVersuchen, ServerAnbindungIstNotwendig and
 * VerbindungsfristUeberschritten to decide whether to go online, then records the attempt time and
 * any failures. On an Ok result the response file is read, judged by
 * VerarbeiteLizenzPruefungsErgebnis and written into the registration file by
 * AktualisiereRegistrierung.
 */
using SOLRATIA.StammdatenServer;
using NLog;
using System;
using System.IO;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// verwaltet die Aktionen für die Anbindung an den Stammdatenserver
    /// </summary>
    public class StammdatenServerAnbindung
    {
        /// <summary>
        /// Gibt die Anzahl der Tage nach dem letzten Verbindungsversuch an wenn versucht werden kann eine Verbindung aufzubauen.
        /// </summary>
        public const int TageSeitLetztemVersuch = 10;
        /// <summary>
        /// Gibt die maximale Anzahl an Verbindungsversuchen innerhalb der Zeitspanne in TageSeitLetztemVersuch an
        /// </summary>
        public const int MaximaleAnzahlVersuche = 3;
        /// <summary>
        /// Speichert ob ein Verbindungsversuch mit dem Sataemtdaten-Server tatsächlich notwendig ist
        /// </summary>
        public bool ServerAnbindungIstNotwendig = false;
        /// <summary>
        /// Prüft ob eine Verbindung zum Stammdaten-Server versucht werden darf bzw. werden muss
        /// Dakota versucht erst wieder eine Verbindung auzubauen wenn letzter fehlgeschlagener Verbindungsversuch länger als 10 Tage zurückliegt 
        /// und  max. 3 fehlgeschlagene Verbindungsversuche innerhalb der Zeitspanne nach letztem Fehlversuch vorliegen
        /// oder wenn Verbindungsversuche ohne Einschränkung durch den "debug-mode" im Dakota.ini gestartet wurden
        /// </summary>
        /// <returns></returns>
        public bool ServerAnbindungErneutVersuchen()
        {
            // Read through the property, so this decrypts the history file; it is null when the
            // file is missing or could not be decrypted, in which case that getter has already
            // deleted it.
            DateTime? letzterVerbindungsVersuch = LetzterVerbindungsVersuch;
            // With no recorded attempt at all, a connection is always allowed.
            if (letzterVerbindungsVersuch.HasValue == false)
            {
                return true;
            }
            // Elapsed time since the last attempt; the checks below compare it in hours, so 10
            // days become 240 hours.
            TimeSpan totalHours = DateTime.Now - letzterVerbindungsVersuch.Value;
            // Example: a last attempt 250 hours ago with a stored failure count of 3 gives true
            // here. The count setter caps at 3, so ">= MaximaleAnzahlVersuche" means the cap has
            // been reached.
            if (totalHours.TotalHours > (24 * TageSeitLetztemVersuch) && AnzahlVerbindungsFehlVersuche >= MaximaleAnzahlVersuche)
            {
                return true;
            }
            // Otherwise a retry is allowed once more than 24 hours have passed, or at any time
            // when the debug setting is on. Example: last attempt 30 hours ago with 1 failure
            // fails the check above (30 ≤ 240) but returns true here because 30 > 24.
            return totalHours.TotalHours > 24 || FunktionenCore.KonfigurationGesamt.Allgemein.StammdatenServerDebug;
        }
        /// <summary>
        /// stellt fest, ob die maximale Nutzungsdauer ohne Verbindung zum Stammdatenserver überschritten wurde.
        /// </summary>
        /// <returns></returns>
        public bool VerbindungsfristUeberschritten
        {
            get
            {
                // Only the time of the last failure counts here, not the last attempt or the last
                // success.
                DateTime? letzterFehlVersuch = LetzterFehlVersuch;
                // With no failure recorded (no file, an unreadable file, or a failure time cleared
                // by a success) the deadline is never exceeded.
                if (letzterFehlVersuch.HasValue)
                {
                    TimeSpan timeSpan = DateTime.Now - letzterFehlVersuch.Value;
                    // True only after more than 240 hours. Example: a failure 11 days ago is 264
                    // hours, which gives true; 9 days is 216 hours, which gives false.
                    if (timeSpan.TotalHours > (24 * TageSeitLetztemVersuch))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// stellt fest, ob es bereits Verbindungsversuche gab und diese gescheitert sind
        /// </summary>
        /// <returns></returns>
        public bool VerbindungVorherNichtMoeglich
        {
            // A single failure is not enough. Because the setter caps the count at 3, this is true
            // only for stored counts of 2 or 3; it is 0 when the file is missing.
            get { return AnzahlVerbindungsFehlVersuche > 1; }
        }
        /// <summary>
        /// stellt fest, ob heute schon einmal erflogreich die Serververbindung geklappt hat 
        /// </summary>
        /// <returns></returns>
        public bool VerbindungHeuteErfolgreich
        {
            get
            {
                // Decrypts the history file through the property getter; null means no success has
                // been stored.
                DateTime? letzterErfolgreicherVerbindungsVersuch = LetzterErfolgreicherVerbindungsVersuch;
                if (letzterErfolgreicherVerbindungsVersuch.HasValue)
                {
                    TimeSpan totalDays = DateTime.Now - letzterErfolgreicherVerbindungsVersuch.Value;
                    // This checks a rolling 24-hour window, not the calendar day. Example: a
                    // success yesterday at 23:00 checked today at 10:00 is 0.46 days, so true. A
                    // timestamp in the future gives a negative span and false.
                    if (totalDays.TotalDays >= 0 && totalDays.TotalDays <= 1)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// gibt den Zeitpunkt des letzten Fehlversuchs der Stammdatenserververbindung
        /// </summary>
        private DateTime? LetzterFehlVersuch
        {
            get
            {
                // Each accessor rebuilds the same path from the system directory of the current
                // program variant, so all of them read and write one shared file.
                string fileName = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "ServerAnbindung.xml");
                ServerVerbindungsVersuche serverVerbindungsVersuche = null;
                if (File.Exists(fileName))
                {
                    object obj;
                    string str;
                    // If decryption fails, the warning is logged and the file is deleted so the
                    // next write starts with a fresh record; this getter then returns null.
                    if (!new VerEntSchluesseln().Entschluesseln(fileName, typeof(ServerVerbindungsVersuche), out obj, out str))
                    {
                        FunktionenCore.ProgrammLogger.Warn(str);
                        Helper.LoescheDatei(fileName);
                    }
                    else
                    {
                        serverVerbindungsVersuche = (ServerVerbindungsVersuche)obj;
                    }
                }
                // The null-conditional yields null both when no file exists and when it could not
                // be decrypted.
                return serverVerbindungsVersuche?.LetzterFehlVersuch;
            }
        }
        /// <summary>
        /// Zeitpunkt des letzten erfolgreichen Stammdatenserververbindung
        /// </summary>
        public DateTime? LetzterErfolgreicherVerbindungsVersuch
        {
            get
            {
                // Same file and same decrypt-or-delete handling as the other getters.
                string fileName = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "ServerAnbindung.xml");
                ServerVerbindungsVersuche serverVerbindungsVersuche = null;
                if (File.Exists(fileName))
                {
                    object obj;
                    string str;
                    if (!new VerEntSchluesseln().Entschluesseln(fileName, typeof(ServerVerbindungsVersuche), out obj, out str))
                    {
                        FunktionenCore.ProgrammLogger.Warn(str);
                        Helper.LoescheDatei(fileName);
                    }
                    else
                    {
                        serverVerbindungsVersuche = (ServerVerbindungsVersuche)obj;
                    }
                }
                // Returns the stored success time, or null when there is no readable file.
                return serverVerbindungsVersuche?.LetzterErfolgreicherVersuch;
            }
            set
            {
                // A success resets the whole failure state in one write: the failure time is
                // cleared and the count goes to 0.
                string fileName = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "ServerAnbindung.xml");
                ServerVerbindungsVersuche serverVerbindungsVersuche = null;
                string str;
                if (File.Exists(fileName))
                {
                    object obj;
                    if (!new VerEntSchluesseln().Entschluesseln(fileName, typeof(ServerVerbindungsVersuche), out obj, out str))
                    {
                        FunktionenCore.ProgrammLogger.Warn(str);
                        Helper.LoescheDatei(fileName);
                    }
                    else
                    {
                        serverVerbindungsVersuche = (ServerVerbindungsVersuche)obj;
                        // The success time also becomes the last attempt time, so
                        // ServerAnbindungErneutVersuchen measures its 24-hour spacing from this
                        // point.
                        serverVerbindungsVersuche.LetzterErfolgreicherVersuch = value;
                        serverVerbindungsVersuche.LetzterVersuch = value;
                        // Clearing the failure time makes VerbindungsfristUeberschritten false. It
                        // also makes the next failure take the "first failure" branch of the count
                        // setter.
                        serverVerbindungsVersuche.LetzterFehlVersuch = new DateTime?();
                        serverVerbindungsVersuche.AnzahlFehlVersuche = 0;
                    }
                }
                // Reached when the file is missing or was just deleted after a decryption error; a
                // new record is built from the success values alone.
                if (serverVerbindungsVersuche == null)
                {
                    serverVerbindungsVersuche = new ServerVerbindungsVersuche()
                    {
                        LetzterErfolgreicherVersuch = value,
                        LetzterVersuch = value,
                        AnzahlFehlVersuche = 0
                    };
                }
                // A failed write is only logged. The caller gets no signal, and later reads see
                // the old file contents.
                if (!new VerEntSchluesseln().Verschluesseln(typeof(ServerVerbindungsVersuche), serverVerbindungsVersuche, fileName, out str))
                {
                    FunktionenCore.ProgrammLogger.Warn(str);
                }
            }
        }
        /// <summary>
        /// Gibt den Zeitpunkt des letzten Verbindungsversuches an
        /// </summary>
        public DateTime? LetzterVerbindungsVersuch
        {
            get
            {
                // Same decrypt-or-delete handling as the other getters.
                string fileName = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "ServerAnbindung.xml");
                ServerVerbindungsVersuche serverVerbindungsVersuche = null;
                if (File.Exists(fileName))
                {
                    object obj;
                    string str;
                    if (!new VerEntSchluesseln().Entschluesseln(fileName, typeof(ServerVerbindungsVersuche), out obj, out str))
                    {
                        FunktionenCore.ProgrammLogger.Warn(str);
                        Helper.LoescheDatei(fileName);
                    }
                    else
                    {
                        serverVerbindungsVersuche = (ServerVerbindungsVersuche)obj;
                    }
                }
                // Returns the last attempt time, whether it succeeded or failed.
                return serverVerbindungsVersuche?.LetzterVersuch;
            }
            set
            {
                // Only the attempt time is changed; the success time, failure time and count
                // already in the file are kept.
                string fileName = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "ServerAnbindung.xml");
                ServerVerbindungsVersuche serverVerbindungsVersuche = null;
                string str;
                if (File.Exists(fileName))
                {
                    object obj;
                    if (!new VerEntSchluesseln().Entschluesseln(fileName, typeof(ServerVerbindungsVersuche), out obj, out str))
                    {
                        FunktionenCore.ProgrammLogger.Warn(str);
                        Helper.LoescheDatei(fileName);
                    }
                    else
                    {
                        serverVerbindungsVersuche = (ServerVerbindungsVersuche)obj;
                        serverVerbindungsVersuche.LetzterVersuch = value;
                    }
                }
                if (serverVerbindungsVersuche == null)
                {
                    // A new record carries only the attempt time. This happens when there was no
                    // file, or it was deleted because it could not be decrypted.
                    serverVerbindungsVersuche = new ServerVerbindungsVersuche()
                    {
                        LetzterVersuch = value
                    };
                }
                // A write failure is only logged. PruefeLizenznummer then continues with whatever
                // attempt time is still stored.
                if (!new VerEntSchluesseln().Verschluesseln(typeof(ServerVerbindungsVersuche), serverVerbindungsVersuche, fileName, out str))
                {
                    FunktionenCore.ProgrammLogger.Warn(str);
                }
            }
        }
        /// <summary>
        /// gibt die Anzahl der innerhalb des Zeitraumes für den Letzen Fehlversuch stattgefundenen Anzahl der Verbindungsfehlversuche an
        /// </summary>
        public int AnzahlVerbindungsFehlVersuche
        {
            get
            {
                // Same decrypt-or-delete handling as the other getters.
                string fileName = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "ServerAnbindung.xml");
                ServerVerbindungsVersuche serverVerbindungsVersuche = null;
                if (File.Exists(fileName))
                {
                    object obj;
                    string str;
                    if (!new VerEntSchluesseln().Entschluesseln(fileName, typeof(ServerVerbindungsVersuche), out obj, out str))
                    {
                        FunktionenCore.ProgrammLogger.Warn(str);
                        Helper.LoescheDatei(fileName);
                    }
                    else
                    {
                        serverVerbindungsVersuche = (ServerVerbindungsVersuche)obj;
                    }
                }
                // A missing or unreadable file counts as zero failures.
                return serverVerbindungsVersuche?.AnzahlFehlVersuche ?? 0;
            }
            // Callers use "++", which runs the getter and then this setter, so one increment means
            // two decrypt passes and one encrypt pass of the file.
            set
            {
                // The count is capped at 3, the same value as MaximaleAnzahlVersuche, so the ">="
                // checks elsewhere can be met but not exceeded.
                if (value > 3)
                {
                    value = 3;
                }
                string fileName = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "ServerAnbindung.xml");
                ServerVerbindungsVersuche serverVerbindungsVersuche = null;
                string str;
                if (File.Exists(fileName))
                {
                    object obj;
                    if (!new VerEntSchluesseln().Entschluesseln(fileName, typeof(ServerVerbindungsVersuche), out obj, out str))
                    {
                        FunktionenCore.ProgrammLogger.Warn(str);
                        Helper.LoescheDatei(fileName);
                    }
                    else
                    {
                        serverVerbindungsVersuche = (ServerVerbindungsVersuche)obj;
                        // This assignment is provisional; the branch below sets the count again in
                        // every case.
                        serverVerbindungsVersuche.AnzahlFehlVersuche = value;
                    }
                }
                if (serverVerbindungsVersuche == null)
                {
                    serverVerbindungsVersuche = new ServerVerbindungsVersuche()
                    {
                        AnzahlFehlVersuche = value
                    };
                }
                // The failure time acts as the start of the counting window. Which branch runs
                // decides whether the count grows, is reset to 1, or whether the window start
                // moves.
                if (serverVerbindungsVersuche.LetzterFehlVersuch.HasValue)
                {
                    TimeSpan totalHours = DateTime.Now - serverVerbindungsVersuche.LetzterFehlVersuch.Value;
                    // Failures more than 24 hours after the previous failure accumulate. Example:
                    // first failure on day 0 (count 1), next on day 2 (48 h > 24, so count 2 and
                    // the window moves to day 2), next on day 4 (count 3).
                    if (totalHours.TotalHours > 24)
                    {
                        // At the cap of 3 the failure time is not moved. The 240-hour deadline in
                        // VerbindungsfristUeberschritten therefore runs from the earlier failure.
                        if (value < 3)
                        {
                            // LetzterVersuch is the time PruefeLizenznummer wrote just before
                            // contacting the server, so this copies the time of the current failed
                            // attempt.
                            serverVerbindungsVersuche.LetzterFehlVersuch = serverVerbindungsVersuche.LetzterVersuch;
                        }
                        serverVerbindungsVersuche.AnzahlFehlVersuche = value;
                    }
                    else
                    {
                        // A further failure within 24 hours of the recorded failure time does not
                        // accumulate; the count is set back to 1 and the failure time stays
                        // unchanged.
                        serverVerbindungsVersuche.AnzahlFehlVersuche = 1;
                    }
                }
                else
                {
                    // First failure with no failure time stored, for example after a success
                    // cleared it: the window starts at the current attempt time and the count is
                    // 1, whatever value was passed in.
                    serverVerbindungsVersuche.LetzterFehlVersuch = serverVerbindungsVersuche.LetzterVersuch;
                    serverVerbindungsVersuche.AnzahlFehlVersuche = 1;
                }
                // The write result is only logged; the caller cannot see whether the new count was
                // stored.
                if (!new VerEntSchluesseln().Verschluesseln(typeof(ServerVerbindungsVersuche), serverVerbindungsVersuche, fileName, out str))
                {
                    FunktionenCore.ProgrammLogger.Warn(str);
                }
            }
        }
        /// <summary>
        /// sendet die am StammdatenUpdateServer zu erfragende Anfrage über die lizenznummer, aktuelle programmversion, aktuelle db-stand und Programmvariante
        /// </summary>
        /// <param name="kundenServer"></param>
        /// <param name="registrierungsDatei">If empty, kein Resonse</param>
        /// <param name="stammdatenServerResponse"></param>
        /// <param name="offline"></param>
        /// <param name="err"></param>
        /// <returns>false = es ist ein bearbeitbarer Fehler aufgetreten (z.B. keine Verbindung zum Server)
        /// tru e = es ist kein, oder ein zu ignorierender Fehler aufgetreten.</returns>
        public bool SendeAnfrageAnStammdatenServer(IKundenServer kundenServer, string registrierungsDatei, out StammdatenServerResponse stammdatenServerResponse, out bool offline, out string err)
        {
            // Only the KeineVerbindung and TimeOut branches set offline to true.
            offline = false;
            string str;
            // str receives the path of the downloaded response file. It is left empty when no
            // request was sent, for example with Initial or when the reachability check fails.
            AnfrageErgebnisEnum requestErgebnis = PruefeLizenznummer(kundenServer, registrierungsDatei, out str, out err);
            // The response file is removed for every non-Ok result, so only the Ok branch goes on
            // to read it.
            if (!string.IsNullOrEmpty(err) || requestErgebnis != AnfrageErgebnisEnum.Ok)
            {
                Helper.LoescheDatei(str);
            }
            // The response stays null unless the Ok, Initial or Updating branch sets it.
            stammdatenServerResponse = null;
            switch (requestErgebnis)
            {
                case AnfrageErgebnisEnum.Unbekannt:
                    {
                        err = "Der Stammdaten-Server hat ein unbekanntes Ergebnis zurückgeliefert!";
                        return false;
                    }
                case AnfrageErgebnisEnum.Ok:
                    {
                        // The response file is deleted whether or not reading it succeeds, so a
                        // failed read leaves no temporary file behind.
                        if (!kundenServer.LeseResponse(str, out stammdatenServerResponse, out _, out err))
                        {
                            Helper.LoescheDatei(str);
                            return false;
                        }
                        Helper.LoescheDatei(str);
                        // A license result other than Gueltig or Registriert ends here with the
                        // user message as err, and the registration file is not updated.
                        if (!VerarbeiteLizenzPruefungsErgebnis(stammdatenServerResponse, out string str1))
                        {
                            err = str1;
                            return false;
                        }
                        // This is the only path that writes the registration file, and afterwards
                        // it falls through to the final return true.
                        AktualisiereRegistrierung(registrierungsDatei, stammdatenServerResponse);
                        break;
                    }
                case AnfrageErgebnisEnum.ParameterFehlerhaft:
                case AnfrageErgebnisEnum.FalscheParameterAnzahl:
                    {
                        return false;
                    }
                // PruefeLizenznummer has already counted this failure and stored the current time
                // as the last attempt.
                case AnfrageErgebnisEnum.KeineVerbindung:
                    {
                        offline = true;
                        // A new instance reads the same file-backed history, so it sees the
                        // failure that was just recorded.
                        StammdatenServerAnbindung stammdatenServerAnbindung = new StammdatenServerAnbindung();
                        // Once more than 240 hours have passed since the recorded failure, being
                        // offline becomes an error the caller has to handle.
                        if (stammdatenServerAnbindung.VerbindungsfristUeberschritten)
                        {
                            return false;
                        }
                        // Normally the last attempt time was set moments ago, so
                        // ServerAnbindungErneutVersuchen finds about 0 hours elapsed and returns
                        // false unless debug mode is on. This branch therefore usually returns
                        // true, meaning the failure can be ignored, and in debug mode returns
                        // false.
                        return !ServerAnbindungErneutVersuchen();
                    }
                // A timeout counts as offline but is treated as ignorable. Unlike KeineVerbindung,
                // no failure is counted.
                case AnfrageErgebnisEnum.TimeOut:
                    {
                        offline = true;
                        return true;
                    }
                // Initial means PruefeLizenznummer decided no contact was needed. A valid-license
                // response is created so the caller can go on as after a successful check.
                case AnfrageErgebnisEnum.Initial:
                    {
                        stammdatenServerResponse = new StammdatenServerResponse()
                        {
                            LizenzPruefung = LizenzPruefungsErgebnisEnum.Gueltig
                        };
                        return true;
                    }
                case AnfrageErgebnisEnum.ServerSeiteException:
                    {
                        err = "Der Server antwortet nicht auf diese Anfrage!";
                        return false;
                    }
                // While the server is under maintenance the license is also assumed valid, and the
                // result is only logged at Info level.
                case AnfrageErgebnisEnum.Updating:
                    {
                        FunktionenCore.ProgrammLogger.Info("Auf dem Server werden Wartungsarbeiten ausgeführt!");
                        stammdatenServerResponse = new StammdatenServerResponse()
                        {
                            LizenzPruefung = LizenzPruefungsErgebnisEnum.Gueltig
                        };
                        return true;
                    }
                default:
                    {
                        // Any other enum value is reported by name and counts as an error the
                        // caller has to handle.
                        err = string.Format(StringHelper.FormatProvider, "Das Ergebnis \"{0}\" wird nicht verarbeitet! Setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.", new object[] { requestErgebnis });
                        return false;
                    }
            }
            // Only reached through the Ok branch after a successful read, evaluation and
            // registration update.
            return true;
        }
        /// <summary>
        /// aktualisiert die Anmeldedatei für den StammdatenServer nach der letzten 
        /// erfolgreichen Lizenzanfrage
        /// </summary>
        /// <param name="registrierungsDatei"></param>
        /// <param name="stammdatenServerResponse"></param>
        public void AktualisiereRegistrierung(string registrierungsDatei, StammdatenServerResponse stammdatenServerResponse)
        {
            object obj;
            string str;
            VerEntSchluesseln verEntSchluesseln = new VerEntSchluesseln();
            // If the registration file cannot be decrypted, the method only logs and returns.
            // Nothing is written, and FunktionenCore.RegistrierDatum is not changed.
            if (!verEntSchluesseln.Entschluesseln(registrierungsDatei, typeof(RegisterRequest), out obj, out str))
            {
                FunktionenCore.ProgrammLogger.Warn(str);
                return;
            }
            RegisterRequest registerRequest = (RegisterRequest)obj;
            // When registration is not required, the caller's response object is changed in place:
            // it is marked valid and given the current time as its registration date.
            if (!FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
            {
                stammdatenServerResponse.LizenzPruefung = LizenzPruefungsErgebnisEnum.Gueltig;
                stammdatenServerResponse.RegistriertAufDemServerAm = new DateTime?(DateTime.Now);
            }
            else
            {
                // Only in this branch does the request take the server's license result; in the
                // other branch it keeps the value already stored in the file.
                registerRequest.LizenzPruefung = stammdatenServerResponse.LizenzPruefung;
            }
            bool flag = false;
            // Gueltig and Registriert both count as registered. The registration date is taken
            // from the response and the failed-registration counter goes back to 0.
            if (registerRequest.LizenzPruefung == LizenzPruefungsErgebnisEnum.Gueltig || registerRequest.LizenzPruefung == LizenzPruefungsErgebnisEnum.Registriert)
            {
                registerRequest.RegistriertAm = stammdatenServerResponse.RegistriertAufDemServerAm;
                registerRequest.FehlgeschlageneRegistrierVersuche = 0;
                flag = true;
            }
            else
            {
                registerRequest.RegistriertAm = new DateTime?();
                // Any other result clears the registration date and adds one to the
                // failed-registration counter in the stored request.
                registerRequest.FehlgeschlageneRegistrierVersuche++;
            }
            // Publishes the resulting date, or null, to program-wide state before the file is
            // written back.
            FunktionenCore.RegistrierDatum = registerRequest.RegistriertAm;
            FunktionenCore.ProgrammLogger.Info(string.Format(StringHelper.FormatProvider, "Lizenz ist {0}registriert", new object[] { (flag ? string.Empty : "nicht ") }));
            // The encrypted write goes to the same registration file that was read; a failure is
            // only logged.
            if (!verEntSchluesseln.Verschluesseln(typeof(RegisterRequest), registerRequest, registrierungsDatei, out str))
            {
                FunktionenCore.ProgrammLogger.Warn(str);
            }
        }
        /// <summary>
        /// prüft die Lizenznummer gegebenenfalls online am Stammdatenserver
        /// </summary>
        /// <param name="kundenServer"></param>
        /// <param name="registrierungsDatei"></param>
        /// <param name="responseDatei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private AnfrageErgebnisEnum PruefeLizenznummer(IKundenServer kundenServer, string registrierungsDatei, out string responseDatei, out string err)
        {
            // Both out values start empty, so the early returns (Initial, KeineVerbindung) hand
            // back an empty response path and no error text.
            err = string.Empty;
            responseDatei = string.Empty;
            FunktionenCore.ProgrammLogger.Debug(string.Format(StringHelper.FormatProvider, "prüfe Lizenznummer {0} ", new object[] { FunktionenCore.KonfigurationGesamt.Lizenznummer }));
            // The server is skipped only when all three conditions allow it: no retry is due, the
            // ServerAnbindungIstNotwendig field is false, and the 240-hour deadline has not
            // passed. Any one of them forces a contact.
            if (!ServerAnbindungErneutVersuchen() && !ServerAnbindungIstNotwendig && !VerbindungsfristUeberschritten)
            {
                FunktionenCore.ProgrammLogger.Debug("Die Verbindung zum StammdatenUpdateServer muss nicht hergestellt werden.");
                return AnfrageErgebnisEnum.Initial;
            }
            // The attempt time is stored before contacting the server. The failure-count setter
            // copies it into the failure time, and a success copies it into the success time
            // further down.
            LetzterVerbindungsVersuch = new DateTime?(DateTime.Now);
            // A cheap reachability check runs first. Only its KeineVerbindung result stops the
            // method here; any other result goes on to the full license request.
            if (kundenServer.StammdatenServerErreichbar(FunktionenCore.KonfigurationGesamt.KuServer, FunktionenCore.KonfigurationGesamt.ProxyKonfiguration, null, out _) == AnfrageErgebnisEnum.KeineVerbindung)
            {
                // A read-modify-write through the property, so the 24-hour and cap rules of the
                // setter decide the stored count.
                AnzahlVerbindungsFehlVersuche++;
                FunktionenCore.ProgrammLogger.Debug("Der StammdatenUpdateServer ist nicht erreichbar.");
                return AnfrageErgebnisEnum.KeineVerbindung;
            }
            string str = string.Empty;
            // An HTTP log path is passed only when debug logging is enabled; otherwise the empty
            // string is passed on.
            if (FunktionenCore.ProgrammLogger.IsDebugEnabled)
            {
                str = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, "http.log");
            }
            AnfrageErgebnisEnum anfrageErgebnisEnum = kundenServer.LizenzPruefungRequest(FunktionenCore.KonfigurationGesamt.KuServer, registrierungsDatei, FunktionenCore.KonfigurationGesamt.ProxyKonfiguration, str, out responseDatei, out err);
            FunktionenCore.ProgrammLogger.Debug(string.Format(StringHelper.FormatProvider, "StammdatenUpdateServer Request = {0}", new object[] { anfrageErgebnisEnum }));
            if (anfrageErgebnisEnum == AnfrageErgebnisEnum.KeineVerbindung)
            {
                // A lost connection during the license request itself is counted the same way as a
                // failed reachability check.
                AnzahlVerbindungsFehlVersuche++;
            }
            // Non-Ok results are returned with responseDatei as the request set it.
            // SendeAnfrageAnStammdatenServer then deletes that file.
            if (anfrageErgebnisEnum != AnfrageErgebnisEnum.Ok)
            {
                return anfrageErgebnisEnum;
            }
            // Copying the stored attempt time into the success time also clears the failure time
            // and sets the failure count to 0 through that setter.
            LetzterErfolgreicherVerbindungsVersuch = LetzterVerbindungsVersuch;
            FunktionenCore.ProgrammLogger.Info(string.Format(StringHelper.FormatProvider, "Letzter erfolgreicher Verbindungsversuch zum StammdatenUpdateServer {0}", new object[] { LetzterErfolgreicherVerbindungsVersuch }));
            return anfrageErgebnisEnum;
        }
        /// <summary>
        /// sendet die Anfrage an den StammdatenServersoftwarepaket für die Variante herunterzuladen
        /// </summary>
        /// <param name="kundenServer"></param>
        /// <param name="dakotaVariante"></param>
        /// <param name="stammdatenDatei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public AnfrageErgebnisEnum LadeStammdateiHerunter(IKundenServer kundenServer, Variante.DakotaVarianteEnum dakotaVariante, string stammdatenDatei, out string err)
        {
            // dakotaVariante is used only in this log message. The request itself is built from
            // kundenServer and the global configuration.
            FunktionenCore.ProgrammLogger.Debug(string.Format(StringHelper.FormatProvider, "lade Stammdatendatei für {0} herunter", new object[] { Variante.GetName(dakotaVariante) }));
            string str = string.Empty;
            if (FunktionenCore.ProgrammLogger.IsDebugEnabled)
            {
                str = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, "http.log");
            }
            // The current program version is set on the client before the request is sent.
            kundenServer.ProgrammVersion = FunktionenCore.ErmittleProgrammVersion(FunktionenCore.ProgrammLogger);
            string str1;
            // str1 receives the path of the downloaded temporary file, which is moved to
            // stammdatenDatei below.
            AnfrageErgebnisEnum anfrageErgebnisEnum = kundenServer.StammdatenRequest(FunktionenCore.KonfigurationGesamt.KuServer, FunktionenCore.KonfigurationGesamt.ProxyKonfiguration, str, out str1, out err);
            if (anfrageErgebnisEnum != AnfrageErgebnisEnum.Ok)
            {
                return anfrageErgebnisEnum;
            }
            // The success is recorded as soon as the download succeeds, before the move. A later
            // move failure still leaves the failure count reset.
            LetzterErfolgreicherVerbindungsVersuch = new DateTime?(DateTime.Now);
            FunktionenCore.ProgrammLogger.Info(string.Format(StringHelper.FormatProvider, "Letzter erfolgreicher Verbindungsversuch zum StammdatenUpdateServer {0}", new object[] { LetzterErfolgreicherVerbindungsVersuch }));
            try
            {
                // The old target is deleted first, because File.Move throws when the destination
                // file already exists.
                Helper.LoescheDatei(stammdatenDatei);
                try
                {
                    // Path.GetDirectoryName can throw on an invalid path; the inner catch turns
                    // that into a ParameterFehlerhaft result with its own message.
                    if (!Helper.CreateDirectory(Path.GetDirectoryName(stammdatenDatei), out err))
                    {
                        // On every failure path both the temporary download and the target are
                        // deleted, so no partial file is left behind.
                        Helper.LoescheDatei(str1);
                        Helper.LoescheDatei(stammdatenDatei);
                        return AnfrageErgebnisEnum.ParameterFehlerhaft;
                    }
                }
                catch (Exception exception)
                {
                    err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis der Datei \"{0}\" kann nicht ermittelt werden! {1}", new object[] { stammdatenDatei, exception.Message });
                    Helper.LoescheDatei(str1);
                    Helper.LoescheDatei(stammdatenDatei);
                    return AnfrageErgebnisEnum.ParameterFehlerhaft;
                }
                // Any exception from deleting the target or from the move is handled by the outer
                // catch below.
                File.Move(str1, stammdatenDatei);
            }
            catch (Exception exception1)
            {
                Exception exception2 = exception1;
                // The move error is reported as ParameterFehlerhaft, even though the download
                // itself succeeded.
                err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht in \"{1}\" unbenannt werden! {2}", new object[] { str1, stammdatenDatei, exception2.Message });
                Helper.LoescheDatei(str1);
                Helper.LoescheDatei(stammdatenDatei);
                return AnfrageErgebnisEnum.ParameterFehlerhaft;
            }
            // Only reached after a successful move, so the result is always Ok here.
            return anfrageErgebnisEnum;
        }
        /// <summary>
        /// wertet die Ergebnisse der StammdatenserveranTragung im Dakota aus und informiert den Benutzer wenn notwendig mit Hilfe von Fehlermeldungen
        /// </summary>
        /// <param name="kundenserverResponse"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool VerarbeiteLizenzPruefungsErgebnis(StammdatenServerResponse kundenserverResponse, out string info)
        {
            // info stays empty only for the two accepted results, Registriert and Gueltig.
            info = string.Empty;
            switch (kundenserverResponse.LizenzPruefung)
            {
                case LizenzPruefungsErgebnisEnum.Unbekannt:
                    {
                        // For this and some other codes a non-empty error message from the server
                        // takes precedence over the fixed fallback text.
                        info = (!string.IsNullOrEmpty(kundenserverResponse.FehlerMeldung) ? kundenserverResponse.FehlerMeldung : "Auf dem Stammdaten-Server ist ein unbekannter Fehler aufgetreten!");
                        return false;
                    }
                case LizenzPruefungsErgebnisEnum.AnfrageFehlerhaft:
                    {
                        info = (!string.IsNullOrEmpty(kundenserverResponse.FehlerMeldung) ? kundenserverResponse.FehlerMeldung : "Die Anfrage an den Stammdaten-Server ist ungültig!");
                        return false;
                    }
                case LizenzPruefungsErgebnisEnum.Registriert:
                // These are the only results accepted as a usable license.
                case LizenzPruefungsErgebnisEnum.Gueltig:
                    {
                        return true;
                    }
                case LizenzPruefungsErgebnisEnum.IdFehlt:
                    {
                        info = (!string.IsNullOrEmpty(kundenserverResponse.FehlerMeldung) ? kundenserverResponse.FehlerMeldung : "Die Anfrage an den Stammdaten-Server wurde ohne ID gestellt!");
                        return false;
                    }
                case LizenzPruefungsErgebnisEnum.NichtRegistriert:
                    {
                        // For this and the other registration states the server's error message is
                        // ignored and a fixed text is shown.
                        info = "Die Lizenz ist nicht registriert! Setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.";
                        return false;
                    }
                case LizenzPruefungsErgebnisEnum.NichtFreigeschaltet:
                    {
                        info = "Die Lizenz muss durch Ihr Softwaftwarehaus noch freigeschaltet werden! Setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.";
                        return false;
                    }
                case LizenzPruefungsErgebnisEnum.NochNichtFreigeschaltet:
                    {
                        info = "Die Lizenz ist noch nicht freigeschaltet! Versuchen Sie es später noch einmal oder setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.";
                        return false;
                    }
                case LizenzPruefungsErgebnisEnum.BereitsAufAnderemSystemRegistriert:
                    {
                        info = "Sie haben die Lizenz bereits auf einem anderen System installiert! Setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.";
                        return false;
                    }
                case LizenzPruefungsErgebnisEnum.Ungueltig:
                    {
                        info = "Die Lizenz ist ungültig! Setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.";
                        return false;
                    }

                case LizenzPruefungsErgebnisEnum.Falschversion:
                    {
                        // Here too, a server-supplied message replaces the default text about an
                        // outdated interface.
                        info = (!string.IsNullOrEmpty(kundenserverResponse.FehlerMeldung) ? kundenserverResponse.FehlerMeldung : "Die Anfrage wurde mit einer veralteten Schnittstelle übertragen. Setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.");
                        return false;
                    }
                default:
                    {
                        // Enum values without a case of their own are reported by name and always
                        // rejected.
                        info = string.Format(StringHelper.FormatProvider, "Das Ergebnis \"{0}\" wird nicht verarbeitet! Setzen Sie sich zur Klärung mit Ihrem Softwarehaus in Verbindung.", new object[] { kundenserverResponse.LizenzPruefung });
                        return false;
                    }
            }
        }
    }
}
