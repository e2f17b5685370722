/*
 * Sends eXTra receipts and status queries to the configured eXTra servers and applies the replies
 * to each found file's transfer state, error text and protocol entries. UebertrageExtraQuittungen
 * groups receipt files by server and transport procedure, sends one request per group and maps the
 * single reply onto every file of that group. UebertrageExtraStatusabfrage builds the status
 * queries, merges related ones into one request, sends it through SendStatusRequest and records
 * the result per query via SetzeStatusabfrageInformation or SetStatusabfrageRequestFail. Each send
 * either runs in a BackgroundWorker behind a modal progress form, with results read back from the
 * shared SendingParameter, or calls ExtraGeneratorService directly. LetzteQuittungsUebertragung is
 * shared timing state: receipt and status sends update it, and each status query derives its
 * earliest send time from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Konstanten;

using SOLRATIA.ExtraGenerator.Datentypen;

using SOLRATIA.ExtraGenerator.Http;

using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota
{
    public partial class Verarbeiten
    {
        /// <summary>
        /// Sendet die Statusanfrage an den ExtraServer und wertet die Response aus.
        /// </summary>
        /// <param name="statusabfrage">Die gebildete Statusabfrage.</param>
        /// <param name="request">Die vorbereitete ExtraAnfrage.</param>
        /// <param name="httpSettings">Die aufgelösten HTTP-Transfer-Einstellungen des Ziel-ExtraServers.</param>
        /// <param name="err">Gibt eine ggf. aufgetretene Fehlermeldung zurück.</param>
        /// <returns>Die empfangenen Statusantwortdaten oder <c>null</c> bei einem Fehler.</returns>
        private ExtraGenerator.Datentypen.ExtraData SendStatusRequest(extraCore.StatusabfrageItem statusabfrage, ExtraGenerator.Datentypen.ExtraAnfrage request, HttpServerSettings httpSettings, out string err)
        {
            // err stays empty on success, so callers can test it together with the returned value.
            err = string.Empty;
            ExtraGenerator.Datentypen.ExtraData? response = null;

            var konfiguration = FunktionenCore.FunktionenCore.KonfigurationGesamt;

            // Every failure path returns null! with err set; the suppression only silences the
            // nullable warning, so callers must check the result for null, as
            // UebertrageExtraStatusabfrage does.
            if (konfiguration.Extra == null)
            {
                err = "Die eXTra-Konfiguration ist NULL!";
                Logger.LogError("{Fehler}", err);
                return null!;
            }

            var url = konfiguration.Extra.GetExtraServerUrlStatusabfrage(statusabfrage.ExtraServer);

            // A blank status URL for the server means nothing is sent; the server's display name
            // goes into the message instead of the URL.
            if (string.IsNullOrWhiteSpace(url))
            {
                err = "Die Statusabfrage kann nicht an den " + DakotaConstant.Extra.GetExtraServerBezeichnung(statusabfrage.ExtraServer) + " übertragen werden, da die URL LEER ist!";
                Logger.LogError("{Fehler}", err);
                return null!;
            }

            // Earliest send time is the last receipt or status transfer plus
            // VerzoegerungStatusabfrage seconds, e.g. last transfer 10:00:00 and a delay of 30
            // gives 10:00:30.
            var statusFruehstensZeitpunkt = FunktionenCore.FunktionenCore.LetzteQuittungsUebertragung.AddSeconds(konfiguration.Extra.VerzoegerungStatusabfrage);

            // Progress path: the request runs on a BackgroundWorker while the modal progress form
            // is open, and the send result is read only after the dialog returns.
            if (DateiVersand.ZeigeFortschrittsFormularAn)
            {
                BackgroundWorker? bgw = null;
                try
                {
                    SetProgressSending(request, new ExtraGenerator.Datentypen.ExtraData(), httpSettings, statusabfrage.ExtraServer, statusFruehstensZeitpunkt, out bgw, out BgwSendingParameter versandParam);

                    // SetProgressSending is expected to supply both the form and the worker;
                    // without either, the dialog could not start the send, so the method fails
                    // early.
                    if (FortschrittFormular == null || bgw == null)
                    {
                        err = "Das Fortschrittsformular konnte nicht initialisiert werden!";
                        Logger.LogError("{Fehler}", err);
                        return null!;
                    }

                    // The worker's parameter object is kept in SendingParameter because the
                    // result, error text and response are read from there after ShowDialog
                    // returns.
                    SendingParameter = versandParam;

                    // Starting the worker in Shown means the dialog is visible before work begins;
                    // cancelling FormClosing while the worker is busy keeps ShowDialog from
                    // returning before the send has finished.
                    FortschrittFormular.Shown += (a, b) => bgw.RunWorkerAsync(versandParam);
                    FortschrittFormular.FormClosing += (sender, e) => e.Cancel = bgw.IsBusy;

                    FortschrittFormular.ShowDialog(FortschrittFormularOwner);
                }
                finally
                {
                    // The worker is disposed in finally, so it is released even when showing the
                    // dialog throws.
                    bgw?.Dispose();
                }

                var result = SendingParameter.HttpSendResult;
                response = SendingParameter.Response;

                if (result != Http.SendFileResult.UebertragungErfolgreich)
                {
                    // Only sends that failed with an HTTP exception are logged as server transfer
                    // errors; other failures just produce err.
                    if (SendingParameter.IsHttpException)
                    {
                        ProtokolliereExtraServerUebertragungsFehler(statusabfrage.ExtraServer, konfiguration.Allgemein.Verzeichnis);
                    }

                    err = $"Die Statusabfrage kann nicht an den {DakotaConstant.Extra.GetExtraServerBezeichnung(statusabfrage.ExtraServer)} ({url.IfEmpty("fehlt")}) übertragen werden! {SendingParameter.FehlerMeldung}";

                    return null!;
                }

                // Even after a successful transfer the response from SendingParameter can be null;
                // the null! passes that on to the caller unchanged.
                return response!;
            }

            // Direct path: the earliest-send time is handed to StatusanfrageWaitVerzoegerungBis
            // before sending.
            StatusanfrageWaitVerzoegerungBis(statusFruehstensZeitpunkt);

            try
            {
                response = ExtraGeneratorService.SendAnfrage(request, httpSettings);
                return response!;
            }
            catch (Exception ex)
            {
                // The whole exception is logged, not only its message, before it is turned into
                // err.
                Logger.LogWarning("{Meldung}", ex);

                // Only the three HTTP transfer exception types are protocolled as server transfer
                // errors; any other exception just becomes the error text.
                if (ex is ExtraGenerator.Http.HttpTransferException || ex is ExtraGenerator.Http.HttpTransferRequestException || ex is ExtraGenerator.Http.HttpTransferTaskCanceledException)
                {
                    ProtokolliereExtraServerUebertragungsFehler(statusabfrage.ExtraServer, konfiguration.Allgemein.Verzeichnis);
                }

                err = $"Die Statusabfrage kann nicht an den {DakotaConstant.Extra.GetExtraServerBezeichnung(statusabfrage.ExtraServer)} ({url.IfEmpty("fehlt")}) übertragen werden! {ex.Message}";

                return null!;
            }
            finally
            {
                // Runs after success and after failure, once the return value is set; note that
                // the progress path above does not reach this finally block.
                DeleteExtraFiles(request);
            }
        }

        #region SetStatusabfrageRequestFail

        /// <summary>
        /// Setzt die Status der Datei, wenn die Statusabfrage fehlgeschlagen ist.
        /// </summary>
        private void SetStatusabfrageRequestFail(FunktionenCore.GefundeneDatei datei, FunktionenCore.ExtraInformation statusabfrageInformation, string url, string info)
        {
            // Marks the file as not transferred and records the query as not accepted; the
            // transfer type is set to MTOM, as for every status query.
            datei.UebertragungsArt = Datentypen.Enumeration.TransmissionType.Mtom;
            datei.Uebertragen = false;

            // The message is appended only if the existing error text does not already contain it
            // (case-insensitive), so a repeated failure text is not listed twice; each appended
            // text ends with a space.
            if (datei.UebertragungsFehler.IndexOf(info, StringComparison.OrdinalIgnoreCase) < 0)
            {
                datei.UebertragungsFehler += info + " ";
            }
            statusabfrageInformation.Url = url;
            statusabfrageInformation.AnnahmeBestaetigt = false;
            statusabfrageInformation.ReportText = info;

            // Afterwards non-empty values from datei.ExtraInformation are copied over; if that is
            // non-null, its AnnahmeBestaetigt overwrites the false set above.
            SetzeStatusabfrageInformation(ref statusabfrageInformation!, datei.ExtraInformation);
        }

        #endregion

        #region SetzeStatusabfrageInformation

        /// <summary>
        /// Aktualisiert die Werte des Statusabfragendaten.
        /// </summary>
        /// <param name="statusabfrageInformation">StatusabfrageInformation die zu aktualisieren sind.</param>
        /// <param name="extraInformation">ExtraInformation enthaelt die Werte der Extra-Rueckmeldung.</param>
        private void SetzeStatusabfrageInformation(ref FunktionenCore.ExtraInformation statusabfrageInformation, FunktionenCore.ExtraInformation extraInformation)
        {
            // Without reply data the query information stays as it is.
            if (extraInformation == null)
            {
                return;
            }

            // Each field is overwritten only when the reply value is non-empty, so values set
            // earlier, such as sender or receiver, survive partial replies.
            if (!extraInformation.AbsenderId.IsEmpty())
            {
                statusabfrageInformation.AbsenderId = extraInformation.AbsenderId;
            }

            if (!extraInformation.RequestId.IsEmpty())
            {
                statusabfrageInformation.RequestId = extraInformation.RequestId;
            }

            if (!extraInformation.ResponseId.IsEmpty())
            {
                statusabfrageInformation.ResponseId = extraInformation.ResponseId;
            }

            // The reply's ResponseId also fills euBPResponseId, so both fields end up holding the
            // same value.
            if (!extraInformation.ResponseId.IsEmpty())
            {
                statusabfrageInformation.euBPResponseId = extraInformation.ResponseId;
            }

            if (!extraInformation.BusinessProcessId.IsEmpty())
            {
                statusabfrageInformation.BusinessProcessId = extraInformation.BusinessProcessId;
            }

            if (!extraInformation.TransportReportCode.IsEmpty())
            {
                statusabfrageInformation.TransportReportCode = extraInformation.TransportReportCode;
            }

            if (!extraInformation.TransportReportText.IsEmpty())
            {
                statusabfrageInformation.TransportReportText = extraInformation.TransportReportText;
            }

            if (!extraInformation.TransportHeaderProcedure.IsEmpty())
            {
                statusabfrageInformation.TransportHeaderProcedure = extraInformation.TransportHeaderProcedure;
            }

            if (!extraInformation.ReportCode.IsEmpty())
            {
                statusabfrageInformation.ReportCode = extraInformation.ReportCode;
            }

            if (!extraInformation.ReportText.IsEmpty())
            {
                statusabfrageInformation.ReportText = extraInformation.ReportText;
            }

            // Unlike the fields above, the acceptance flag is always copied, including false.
            statusabfrageInformation.AnnahmeBestaetigt = extraInformation.AnnahmeBestaetigt;
        }

        #endregion

        #region UebertrageExtraQuittungen

        /// <summary>
        /// Versendet die gefundenen eXTra-Quittungen je eXTra-Server und Transport-Verfahren an den Server und wertet die Rückmeldungen aus.
        /// </summary>
        /// <param name="gefundeneDateien">Die gefundenen Dateien; nur nicht ignorierte eXTra-Quittungen werden versandt.</param>
        /// <param name="err">Gibt eine Fehlermeldung zurück, wenn nicht alle Quittungen übertragen werden konnten.</param>
        /// <returns>true, wenn alle Quittungen übertragen wurden.</returns>
        public bool UebertrageExtraQuittungen(List<FunktionenCore.GefundeneDatei> gefundeneDateien, out string err)
        {
            err = string.Empty;

            var konfiguration = FunktionenCore.FunktionenCore.KonfigurationGesamt;
            // Only receipt files that are not marked to be ignored take part; all other found
            // files are left alone.
            var quittungsDateien = gefundeneDateien.Where(d => !d.IgnoriereDatei && d.DateiTyp == DakotaConstant.FileType.ExtraQuittung).ToList();

            // With nothing to send, the result is success and the shared transfer timestamp is
            // left unchanged.
            if (quittungsDateien.Count == 0)
            {
                return true;
            }

            // liegt 1h zurück, damit eine nachfolgende Statusabfrage nicht warten muss
            FunktionenCore.FunktionenCore.LetzteQuittungsUebertragung = DateTime.Now.AddHours(-1);

            // Trägt den Fehler bei allen Quittungsdateien der Gruppe ein und protokolliert ihn.
            void SetzeQuittungsFehler(List<FunktionenCore.GefundeneDatei> dateien, DakotaConstant.Extra.ExtraServerType server, string url, string info)
            {
                // An existing ExtraInformation is kept; one is created only when missing, so the
                // server and URL of earlier data are not replaced.
                foreach (var datei in dateien)
                {
                    datei.ExtraInformation ??= new FunktionenCore.ExtraInformation { ExtraServer = server, Url = url };
                    datei.Uebertragen = false;
                    datei.UebertragungsFehler = $"Die Quittung an den {DakotaConstant.Extra.GetExtraServerBezeichnung(server)} (URL: {url}, Datenannahmestelle: {datei.DakotaQuittung.PackageReceiverID}, Verfahren: {datei.DakotaQuittung.Verfahren}, Tracking-ID: {datei.DakotaQuittung.PackageResponseID}) {info}";
                    Logger.LogWarning("{Meldung}", datei.UebertragungsFehler);
                    ProtokolliereDatei(datei, DakotaConstant.ActionType.EmpfangsquittungUebertragen, false, datei.UebertragungsFehler);
                }
            }

            // One request per (server, transport procedure) pair, e.g. three receipts for server A
            // and procedure X plus one for A and Y give two requests.
            foreach (var gruppe in quittungsDateien.GroupBy(d => (d.DakotaQuittung.ExtraServer, d.DakotaQuittung.TransportHeaderProcedure)))
            {
                var server = gruppe.Key.ExtraServer;
                var dateien = gruppe.ToList();
                var quittungen = dateien.Select(d => d.DakotaQuittung).ToList();
                // All files of a group share this start time, which is also written to
                // LetzteQuittungsUebertragung after a successful send.
                var startZeitpunkt = DateTime.Now;

                foreach (var datei in dateien)
                {
                    // State from earlier attempts is reset before sending, so a failed retry does
                    // not keep an old success flag or error text; the attempt counter grows with
                    // every call.
                    datei.UebertragungsVersuche++;
                    datei.UebertragungsArt = Datentypen.Enumeration.TransmissionType.Http;
                    datei.Uebertragen = false;
                    datei.UebertragungsFehler = string.Empty;
                    datei.UebertragungsZeitpunkt = startZeitpunkt;
                }

                var url = konfiguration.Extra.GetExtraServerUrlQuittung(server);
                // The logged attempt number is that of the first file in the group; other files in
                // the group may have a different count.
                Logger.LogInformation("{Versuch}. Übertragungsversuch von {Anzahl} Quittung(en) an \"{ExtraServer}\" ({Url})", dateien[0].UebertragungsVersuche, quittungen.Count, DakotaConstant.Extra.GetExtraServerKuerzelExtern(server), url);

                // Procedure and profile come from the first receipt of the group; the profile is
                // G131 only when the configuration returns exactly "G131", otherwise Standard.
                var verfahren = quittungen[0].Verfahren;
                var extraProfil = konfiguration.Extra.GetExtraProfil(verfahren) == "G131" ? ExtraGenerator.Datentypen.Enumeration.ExtraProfilType.G131 : ExtraGenerator.Datentypen.Enumeration.ExtraProfilType.Standard;
                var request = ExtraRequestBuilderService.BuildQuittungRequest(quittungen, verfahren, server, extraProfil);
                var httpSettings = ExtraRequestBuilderService.GetHttpServerSettings(server, request.TrackingNummer, request.ExtraType);

                ExtraGenerator.Datentypen.ExtraData? response = null;
                var sendeFehler = string.Empty;

                // Same progress-form scheme as in SendStatusRequest, but without an earliest send
                // time (null), so receipts are not delayed.
                if (DateiVersand.ZeigeFortschrittsFormularAn)
                {
                    BackgroundWorker? bgw = null;
                    try
                    {
                        SetProgressSending(request, new ExtraGenerator.Datentypen.ExtraData(), httpSettings, server, null, out bgw, out BgwSendingParameter versandParam);
                        SendingParameter = versandParam;
                        FortschrittFormular!.Shown += (a, b) => bgw.RunWorkerAsync(versandParam);
                        FortschrittFormular.FormClosing += (sender, e) => e.Cancel = bgw.IsBusy;
                        FortschrittFormular.ShowDialog(FortschrittFormularOwner);
                    }
                    finally
                    {
                        bgw?.Dispose();
                    }

                    // On failure IfEmpty supplies "unbekannt", so sendeFehler is never empty after
                    // a failed send and the error branch below always fires.
                    if (SendingParameter.HttpSendResult == Http.SendFileResult.UebertragungErfolgreich)
                    {
                        response = SendingParameter.Response;
                    }
                    else
                    {
                        if (SendingParameter.IsHttpException)
                        {
                            ProtokolliereExtraServerUebertragungsFehler(server, konfiguration.Allgemein.Verzeichnis);
                        }

                        sendeFehler = SendingParameter.FehlerMeldung.IfEmpty("unbekannt");
                    }
                }
                else
                {
                    try
                    {
                        response = ExtraGeneratorService.SendQuittung(request, httpSettings);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogWarning("{Meldung}", ex);
                        if (ex is ExtraGenerator.Http.HttpTransferException || ex is ExtraGenerator.Http.HttpTransferRequestException || ex is ExtraGenerator.Http.HttpTransferTaskCanceledException)
                        {
                            ProtokolliereExtraServerUebertragungsFehler(server, konfiguration.Allgemein.Verzeichnis);
                        }

                        sendeFehler = ex.Message;
                    }
                    finally
                    {
                        // Request files are removed on both success and failure of the direct
                        // send.
                        DeleteExtraFiles(request);
                    }
                }

                // A send error marks every file of the group as failed and moves on to the next
                // group; the shared timestamp is not updated then.
                if (!sendeFehler.IsEmpty())
                {
                    SetzeQuittungsFehler(dateien, server, url, $"konnte nicht übertragen werden! {sendeFehler}");
                    continue;
                }

                // Set as soon as the send succeeded, even if the reply turns out empty, so a
                // following status query waits from this point.
                FunktionenCore.FunktionenCore.LetzteQuittungsUebertragung = startZeitpunkt;

                // A reply without a report counts as failure for the whole group.
                if (response?.Report is null)
                {
                    SetzeQuittungsFehler(dateien, server, url, "wurde übertragen. Die Rückmeldung enthält jedoch keine Angaben!");
                    continue;
                }

                // HTTP log files are deleted only once a usable report has arrived.
                DeleteHttpLogFiles(httpSettings);

                // Rückmeldung auswerten und jeder versandten Quittung zuordnen
                var rueckmeldung = new FunktionenCore.GefundeneDatei();
                // The reply is parsed once into a temporary file object and then applied to each
                // receipt of the group.
                ExtraResponseLesen(server, rueckmeldung, response);

                foreach (var datei in dateien)
                {
                    // A file counts as transferred only if the reply confirms acceptance; a
                    // missing ExtraInformation counts as not accepted.
                    datei.Uebertragen = rueckmeldung.ExtraInformation?.AnnahmeBestaetigt ?? false;
                    // An ExtraInformation left by an earlier failed attempt is kept as is; only
                    // the response below is replaced for it.
                    datei.ExtraInformation ??= new FunktionenCore.ExtraInformation
                    {
                        ExtraServer = server,
                        Url = url,
                        EmpfaengerId = rueckmeldung.ExtraInformation?.EmpfaengerId ?? string.Empty,
                        AbsenderId = rueckmeldung.ExtraInformation?.AbsenderId ?? string.Empty,
                        Verfahren = datei.DakotaQuittung.Verfahren,
                        RequestId = rueckmeldung.ExtraInformation?.RequestId ?? string.Empty,
                        ResponseId = rueckmeldung.ExtraInformation?.ResponseId ?? string.Empty,
                        BusinessProcessId = datei.DakotaQuittung.BusinessProcessID,
                        euBPResponseId = string.Empty,
                        ReportCode = rueckmeldung.ExtraInformation?.ReportCode ?? string.Empty,
                        ReportText = rueckmeldung.ExtraInformation?.ReportText ?? string.Empty,
                    };
                    // Each file gets its own copy of the response, so later changes to one file's
                    // copy do not reach the others.
                    datei.ExtraInformation.Response = (ExtraGenerator.Datentypen.ExtraData)response.Clone();

                    if (datei.Uebertragen)
                    {
                        // An accepted receipt file is deleted; a failed deletion is only logged
                        // and the file is still counted as processed.
                        if (!Helper.LoescheDatei(datei.Dateipfad, out var loeschFehler))
                        {
                            Logger.LogWarning("{Warning}", loeschFehler);
                        }

                        AnzahlVerarbeiteteDateien++;
                    }
                    else
                    {
                        // When the reply has no report text, the message falls back to the text
                        // that the server does not answer.
                        datei.UebertragungsFehler = $"Die Quittung an den {DakotaConstant.Extra.GetExtraServerBezeichnung(server)} (Datenannahmestelle: {datei.DakotaQuittung.PackageReceiverID}, Verfahren: {datei.DakotaQuittung.Verfahren}, Request-ID: {datei.DakotaQuittung.PackageRequestID}, Tracking-ID: {datei.DakotaQuittung.PackageResponseID}) wurde übertragen. Die Rückmeldung enthält folgende Information: {datei.ExtraInformation.ReportText.IfEmpty("Der Server antwortet nicht.")}!";
                    }

                    ProtokolliereDatei(datei, DakotaConstant.ActionType.EmpfangsquittungUebertragen, datei.Uebertragen, datei.UebertragungsFehler);
                }
            }

            // Fehlermeldung, wenn nicht alle Quittungsdateien versendet werden konnten
            var anzahl = quittungsDateien.Count;
            // Counts over all groups, e.g. 3 of 4 accepted gives "Es konnten nur 3 von 4
            // Quittungen übertragen werden!", 1 of 2 gives "Es konnte nur 1 von 2 Quittungen".
            var anzahlUebertragen = quittungsDateien.Count(d => d.Uebertragen);
            if (anzahlUebertragen == anzahl)
            {
                return true;
            }

            err = $"Es konnte{(anzahlUebertragen == 1 ? string.Empty : "n")} nur {anzahlUebertragen} von {anzahl} Quittung{(anzahl == 1 ? string.Empty : "en")} übertragen werden!";
            return false;
        }

        #endregion

        #region UebertrageExtraStatusabfrage
        /// <summary>
        /// Überträgt die Statusabfragen an die Server und wertet die Rückmeldungen aus.
        /// </summary>
        /// <param name="datei">Datei mit den DakotaStatusabfrageDaten für die Statusabfrage.</param>
        /// <param name="owner">Owner des Fortschrittsformular.</param>
        /// <param name="err">Gibt eine ggf. aufgetretene Fehlermeldung zurück.</param>
        /// <returns>Übertragung erfolgreich.</returns>
        private bool UebertrageExtraStatusabfrage(FunktionenCore.GefundeneDatei datei, IWin32Window owner, out string err)
        {
            // Stored so that SendStatusRequest can show its progress dialog over this window.
            FortschrittFormularOwner = owner;

            // Baue die Statusabfragen
            if (!GeneriereStatusabfragen(datei.DakotaStatusabfrage, out var statusabfragen, out err))
            {
                // The error from building the queries is prefixed and written both to the file and
                // to err.
                datei.UebertragungsFehler = "Die Übertragung der Statusabfrage ist nicht möglich! " + err;
                err = datei.UebertragungsFehler;
                return false;
            }

            // A null or empty query list is treated as invalid criteria, not as nothing to do.
            if (statusabfragen is null || statusabfragen.Count == 0)
            {
                datei.UebertragungsFehler = "Die Übertragung der Statusabfrage ist nicht möglich, da die Abfragekriterien ungültig sind!";
                err = datei.UebertragungsFehler;
                return false;
            }

            // The active certificate is required because its request Id becomes the sender Id of
            // every query below.
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
            {
                datei.UebertragungsFehler = "Die Übertragung der Statusabfrage ist nicht möglich, da kein aktives Zertifikat konfiguriert ist!";
                err = datei.UebertragungsFehler;
                return false;
            }

            // One information entry per query at the same index; the loop below relies on this to
            // pair statusabfragen[i] with its entry.
            datei.StatusabfrageInformationen = [.. statusabfragen.Select(s => new FunktionenCore.ExtraInformation { ExtraServer = s.ExtraServer, Url = s.Url, AbsenderId = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag!.Id, EmpfaengerId = s.DatenannahmeStelle, Verfahren = s.Verfahren })];

            // Starts as success; SetStatusabfrageRequestFail or a warning later sets it back to
            // false.
            datei.Uebertragen = true;
            datei.UebertragungsFehler = string.Empty;

            var fehler = false;

            // Initialised only if never set, so a real recent transfer time is kept and the
            // configured delay still applies.
            if (FunktionenCore.FunktionenCore.LetzteQuittungsUebertragung == DateTime.MinValue)
            {
                FunktionenCore.FunktionenCore.LetzteQuittungsUebertragung = DateTime.Now.AddHours(-1); // liegt 1h zurück
            }

            for (var i = 0; i < statusabfragen.Count; i++)
            {
                // Queries already merged into an earlier request are skipped.
                if (!statusabfragen[i].IsInQuery)
                {
                    var item = statusabfragen[i];
                    var statusabfrageInformation = datei.StatusabfrageInformationen![i];

                    var url = FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.GetExtraServerUrlStatusabfrage(item.ExtraServer);

                    // Cleared so the reply of this request is read into fresh data and a failure
                    // copies nothing left from the previous request.
                    datei.ExtraInformation = null; // Lösche ExtraInformation
                    datei.UebertragungsArt = Datentypen.Enumeration.TransmissionType.Mtom;

                    var extraRequest = ExtraRequestBuilderService.BuildStatusabfrageRequest(item, statusabfrageInformation);

                    // j starts at i, so the current query is tested too; every query for which
                    // IsInQueryOrOtherGroup returns false is marked, logged and, for G131, added
                    // as a query argument.
                    for (var j = i; j < statusabfragen.Count; j++)
                    {
                        if (!IsInQueryOrOtherGroup(statusabfragen[j], statusabfragen[i]))
                        {
                            // Drops the first character of the procedure; an empty procedure would
                            // throw ArgumentOutOfRangeException here.
                            var verfahren = statusabfragen[j].Verfahren.Substring(1);

                            if (statusabfragen[j].ExtraProfil == ExtraGenerator.Datentypen.Enumeration.ExtraProfilType.G131)
                            {
                                extraRequest.AddQueryArgument(new ExtraGenerator.Datentypen.QueryArgument { Receiver = statusabfragen[j].DatenannahmeStelle, Procedure = verfahren });
                            }

                            statusabfragen[j].IsInQuery = true;

                            Logger.LogInformation("{UebertragungsVersuche}. Übertragungsversuch Statusabfrage bei \"{ExtraServer}\" ({Url}) für Datenannahmestelle \"{DatenannahmeStelle}\" und Verfahren \"{Verfahren}\"", datei.UebertragungsVersuche, DakotaConstant.Extra.GetExtraServerKuerzelExtern(item.ExtraServer), url, statusabfragen[j].DatenannahmeStelle, statusabfragen[j].Verfahren);
                        }
                    }

                    var httpSettings = ExtraRequestBuilderService.GetHttpServerSettings(item.ExtraServer, extraRequest.TrackingNummer, extraRequest.ExtraType);

                    // The merged request is sent under the server and information entry of query i
                    // only.
                    var response = SendStatusRequest(item, extraRequest, httpSettings, out var _err);

                    if (response is null)
                    {
                        SetStatusabfrageRequestFail(datei, statusabfrageInformation, url, _err);

                        fehler = true;
                    }
                    else
                    {
                        // Byte counts use German digit grouping, e.g. 1234567 is logged as
                        // 1.234.567.
                        Logger.LogInformation("{SentBytes} Bytes übertragen; {ReceivedBytes} Bytes empfangen", response.SentBytes.ToString("N0", System.Globalization.CultureInfo.GetCultureInfo("de-DE")), response.ReceivedBytes.ToString("N0", System.Globalization.CultureInfo.GetCultureInfo("de-DE")));

                        // A successful send resets the timestamp, so the next status query waits
                        // the configured delay from now.
                        FunktionenCore.FunktionenCore.LetzteQuittungsUebertragung = DateTime.Now;

                        if (response.Report is null)
                        {
                            // A newline is put in front only when an earlier error text exists, so
                            // several failures end up on separate lines.
                            var info = $"{(datei.UebertragungsFehler.IsEmpty() ? string.Empty : Environment.NewLine)}Die Statusabfrage (URL: {url}, Datenannahmestelle: {item.DatenannahmeStelle}, Verfahren: {item.Verfahren}) wurde an den {DakotaConstant.Extra.GetExtraServerBezeichnung(item.ExtraServer)} übertragen. Die Rückmeldung enthält jedoch keine Angaben!";
                            SetStatusabfrageRequestFail(datei, statusabfrageInformation, url, info);

                            fehler = true;
                        }
                        else
                        {
                            DeleteHttpLogFiles(httpSettings); // Wenn die HTTP-Log-Dateien nicht mehr benötigt werden, dann löschen

                            // G13x-Service Handling
                            HandleG131Response(item, response);

                            ExtraResponseLesen(item.ExtraServer, datei, response);

                            // A processing failure marks the file as failed, but the reply data
                            // and response are still stored below.
                            if (!ProcessStatusabfrageResponse(item, response, out err))
                            {
                                var info = $"{(datei.UebertragungsFehler.IsEmpty() ? string.Empty : Environment.NewLine)}Die Statusabfrage (URL: {url}, Datenannahmestelle: {item.DatenannahmeStelle}, Verfahren: {item.Verfahren}) wurde an den {DakotaConstant.Extra.GetExtraServerBezeichnung(item.ExtraServer)} übertragen. Die Rückmeldung konnte nicht verarbeitet werden! {err}";
                                SetStatusabfrageRequestFail(datei, statusabfrageInformation, url, info);

                                fehler = true;
                            }

                            // Copies the values that ExtraResponseLesen wrote into
                            // datei.ExtraInformation into this query's entry.
                            SetzeStatusabfrageInformation(ref statusabfrageInformation!, datei.ExtraInformation);

                            statusabfrageInformation.Response = (ExtraGenerator.Datentypen.ExtraData)response.Clone();
                        }
                    }
                }
            }

            // A warning on the file counts as an error and also clears the success flag, so the
            // file is kept for another attempt.
            fehler |= datei.Warnung;

            if (datei.Warnung)
            {
                datei.Uebertragen = false; // Die Datei wird ggf. im Versand erneut versucht
            }

            if (!fehler)
            {
                Logger.LogInformation("Übertragung erfolgreich");
            }
            else
            {
                // err gets the accumulated error text of all failed queries.
                err = datei.UebertragungsFehler;
            }

            // The source file is deleted and counted only when every query of it succeeded; a
            // failed deletion is only logged.
            if (datei.Uebertragen)
            {
                if (!Helper.LoescheDatei(datei.Dateipfad, out var _err))
                {
                    Logger.LogWarning("{Warning}", _err);
                }

                AnzahlVerarbeiteteDateien++;
            }

            return datei.Uebertragen;
        }
        #endregion
    }
}
