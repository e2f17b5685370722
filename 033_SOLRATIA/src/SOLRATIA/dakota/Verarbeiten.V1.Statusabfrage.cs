/*
 * Sends eXTra status queries built from a found file to the configured eXTra servers and processes
 * what they send back, package by package. UebertrageExtraStatusabfrage turns the file's query
 * criteria into query objects and bundles those sharing server and TransportHeaderProcedure into
 * one request. It waits out a delay measured from the shared LetzteQuittungsUebertragung
 * timestamp, then sends either through a progress dialog's BackgroundWorker or directly, and
 * records the outcome in the GefundeneDatei and in one ExtraInformation per query.
 * StatusabfrageResponseVerarbeiten stores each returned package in its own temporary directory,
 * decrypts it and decompresses it through FileDecompress and UnGzip, settles its file sequence
 * number, and writes an acknowledgement and a tracking file. Every failure passes through
 * SetStatusabfrageRequestFail, which appends its text to the file's UebertragungsFehler without
 * repeating it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Solratia.dakota.Crypt;
using Solratia.dakota.Datentypen;
using Solratia.dakota.Konstanten;
using Solratia.dakota.VerzeichnisAusgabe;
using Solratia.dakota.Zip;
using Solratia.StammdatenServer.Core;
using SOLRATIA.ExtraGenerator.Datentypen;
using CompressionAlg = SOLRATIA.ExtraGenerator.Datentypen.CompressionAlg;
using DataContainer = SOLRATIA.ExtraGenerator.Datentypen.DataContainer;
using Enumeration = SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using ExtraData = SOLRATIA.ExtraGenerator.Datentypen.ExtraData;
using Transfer = SOLRATIA.ExtraGenerator.Generator.Transfer;
using HttpException = SOLRATIA.ExtraGenerator.Http.HttpException;
using ExtraAnfrage = SOLRATIA.ExtraGenerator.Datentypen.ExtraAnfrage;
using Solratia.dakota.ZertifizierungsAntrag;
using Solratia.dakota.Variante;

namespace Solratia.dakota
{
    public partial class Verarbeiten
    {
        /// <summary>
        /// Returns datei.Uebertragen, which is true only if every request and response succeeded
        /// and no warning is set; err then holds the collected error text. The source file is
        /// deleted only in the success case.
        /// </summary>
        public bool UebertrageExtraStatusabfrage(ref GefundeneDatei datei, IWin32Window owner, out string err)
        {

            // Kept in a field because both progress dialogs below are shown modally over this
            // window.
            FortschrittFormularOwner = owner;

            List<eXTra.Statusabfrage> statusabfragen;

            // If the queries can't be generated, the file is left unmarked and the generator's
            // message is wrapped into UebertragungsFehler.
            if (!GeneriereStatusabfragen(datei.DakotaStatusabfrage, out statusabfragen, out err))
            {
                datei.UebertragungsFehler = string.Format(DakotaConstant.FormatProvider, "Die Übertragung der Statusabfrage ist nicht möglich! {0}", err);
                err = datei.UebertragungsFehler;
                return false;
            }

            // A null or empty result counts as invalid query criteria rather than as nothing to
            // do.
            if ((statusabfragen == null) || (statusabfragen.Count == 0))
            {
                datei.UebertragungsFehler = "Die Übertragung der Statusabfrage ist nicht möglich, da die Abfragekriterien ungültig sind!";
                err = datei.UebertragungsFehler;
                return false;
            }

            // One ExtraInformation is built per query, in the same order, so index i in the send
            // loop refers to statusabfragen[i] in both lists. The sender id is the Id of the
            // active certificate's application, and the receiver is the query's data acceptance
            // office.
            datei.StatusabfrageInformationen = new List<ExtraInformation>();

            // ReSharper disable once AccessToDisposedClosure
            foreach (ExtraInformation extraInformation1 in statusabfragen.Select(statusabfrage => new ExtraInformation
            {
                ExtraServer = statusabfrage.ExtraServer,
                Url = statusabfrage.Url,
                AbsenderId = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
                EmpfaengerId = statusabfrage.DatenannahmeStelle,
                Verfahren = statusabfrage.Verfahren
            }))
            {
                // Adding them one by one keeps the order of statusabfragen.
                datei.StatusabfrageInformationen.Add(extraInformation1);
            }


            // Starts out optimistic. SetStatusabfrageRequestFail sets it back to false on any
            // failure, and a warning clears it after the loop.
            datei.Uebertragen = true;

            // Must be non-null and empty here: SetStatusabfrageRequestFail searches and appends to
            // it, and the message texts below start with a line break only when it already holds
            // an error.
            datei.UebertragungsFehler = string.Empty;

            bool hasError = false;

            // On the first transfer the shared timestamp is set one hour into the past, so the
            // delay computed below has normally passed already. Example: now 10:00:00 with a delay
            // of 30 s gives 09:00:30, so there is no waiting.
            if (FunktionenCore.LetzteQuittungsUebertragung == DateTime.MinValue)
            {
                FunktionenCore.LetzteQuittungsUebertragung = DateTime.Now;
                FunktionenCore.LetzteQuittungsUebertragung = FunktionenCore.LetzteQuittungsUebertragung.AddHours(-1);
            }

            // Queries already added to an earlier request have IsInQuery set and are skipped here,
            // so each query goes out exactly once.
            for (int i = 0; i < statusabfragen.Count; i++)
            {
                // Only a query not yet bundled into an earlier request starts a new request.
                if (!statusabfragen[i].IsInQuery)
                {
                    // Query i is the leader of the request built in this iteration; its
                    // ExtraInformation at the same index receives the result.
                    eXTra.Statusabfrage statusabfrage = statusabfragen[i];

                    ExtraInformation extraInformation = datei.StatusabfrageInformationen[i];

                    // Cleared so that SetzeStatusabfrageInformation, which returns early on null,
                    // doesn't copy data left over from the previous request.
                    datei.ExtraInformation = null;

                    // Set again on each pass; SetStatusabfrageRequestFail sets the same value.
                    datei.UebertragungsArt = UebertragungCore.TransmissionType.ExtraStatusabfrage;

                    // The status query URL is used here only for log lines and error texts. The
                    // actual HTTP target comes from GetHttpServerSettings.
                    string extraServerUrl = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServerUrlStatusabfrage(statusabfrage.ExtraServer);

                    // The portal or service id of the server's communication data is passed to the
                    // request alongside the sender id.
                    string portalOderServiceId = FunktionenCore.KonfigurationGesamt.Extra.GetKommunikationsDaten(extraInformation.ExtraServer).Id;

                    // The first character of Verfahren marks test data: a value starting with an
                    // uppercase "T" (ordinal, case-sensitive) makes the request test data. Each
                    // request gets a new tracking number, which is also passed to the HTTP
                    // settings.
                    ExtraAnfrage packageData = new ExtraAnfrage(MapKomServer(statusabfrage.ExtraServer), extraInformation.AbsenderId, portalOderServiceId, Enumeration.CharacterEncoding.UTF8, true, false, false)
                    {
                        TrackingNummer = TrackingNumber.GetNumber(),
                        MaximumPackages = statusabfrage.MaximumPackages,
                        MaximumSize = statusabfrage.MaximumSize,
                        WorkingDirectory = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra,
                        Manufacturer = FunktionenCore.KonfigurationGesamt.DakotaApplication.Manufacturer,
                        Product = FunktionenCore.KonfigurationGesamt.DakotaApplication.Product,
                        IsTestData = statusabfrage.Verfahren.StartsWith("T", StringComparison.Ordinal)
                    };

                    // Only FSK server requests carry the query's transport procedure and the MTOM
                    // pickup data type; all other servers keep the request's defaults.
                    if (statusabfrage.ExtraServer == DakotaConstant.Extra.ExtraServerType.FskServer)
                    {
                        packageData.Procedure = statusabfrage.TransportHeaderProcedure;
                        packageData.DataType = "http://www.extra-standard.de/datatype/Abholung_MTOM";
                    }

                    // Starts at j = i, so the leading query itself is always added. Every later
                    // query that is still free and has the same server and
                    // TransportHeaderProcedure joins the request and is flagged. Example: A(S1,P),
                    // B(S2,P), C(S1,P) gives requests {A,C} and {B}, and C is skipped later.
                    for (int j = i; j < statusabfragen.Count; j++)
                    {
                        if (!statusabfragen[j].IsInQuery && (statusabfragen[j].ExtraServer == statusabfragen[i].ExtraServer) && (statusabfragen[j].TransportHeaderProcedure == statusabfragen[i].TransportHeaderProcedure))
                        {
                            // Drops the leading marker character, so "TABC" is sent as procedure
                            // "ABC". Verfahren must have at least one character.
                            string procedure = statusabfragen[j].Verfahren.Substring(1);
                            packageData.AddQueryArgument(new QueryArgument
                            {
                                Receiver = statusabfragen[j].DatenannahmeStelle,
                                Procedure = procedure
                            });
                            // Logs one line per data acceptance office in the request, numbered
                            // with the file's current transfer attempt count.
                            FunktionenCore.ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "{0}. Übertragungsversuch Statusabfrage bei \"{1}\" ({2}) für Datenannahmestelle \"{3}\"", datei.UebertragungsVersuche, DakotaConstant.Extra.GetExtraServerKuerzelExtern(statusabfrage.ExtraServer), extraServerUrl, statusabfragen[j].DatenannahmeStelle, statusabfragen[j].Verfahren));
                            // Flagging here is what stops the outer loop from sending this query
                            // again.
                            statusabfragen[j].IsInQuery = true;
                        }
                    }

                    // The settings depend on the server, the request's tracking number and its
                    // eXTra type.
                    SOLRATIA.ExtraGenerator.Http.HttpServerSettings httpServerParameters = GetHttpServerSettings(statusabfrage.ExtraServer, packageData.TrackingNummer, packageData.ExtraType);

                    // Replaced by the real response on both send paths. It keeps the variable
                    // non-null only until then.
                    ExtraData responsePackage = new ExtraData();

                    // Earliest allowed send time. Example: last transfer at 10:00:00 with
                    // VerzoegerungStatusabfrage = 20 gives 10:00:20.
                    DateTime endeVerzoegerung = FunktionenCore.LetzteQuittungsUebertragung.AddSeconds(FunktionenCore.KonfigurationGesamt.Extra.VerzoegerungStatusabfrage);

                    // Dialog path: the worker is started only once the progress form is shown and
                    // receives endeVerzoegerung. Its result comes back through the shared
                    // SendingParameter.
                    if (dateiVersand.ZeigeFortschrittsFormularAn)
                    {
                        BackgroundWorker bwgSending;
                        BgwSendingParameter bgwSendingParameter;

                        // Builds the worker and its parameter object from the request, the empty
                        // response, the HTTP settings and the delay end.
                        SetProgressSending(packageData, responsePackage, httpServerParameters, statusabfrage.ExtraServer, endeVerzoegerung, out bwgSending, out bgwSendingParameter);

                        // Stored in the shared property so the result can be read after the dialog
                        // closes.
                        SendingParameter = bgwSendingParameter;

                        // ReSharper disable once AccessToModifiedClosure
                        FortschrittFormular.Shown += delegate { bwgSending.RunWorkerAsync(bgwSendingParameter); };
                        // Closing is refused while the worker runs, so ShowDialog can't return
                        // before the send is complete.
                        FortschrittFormular.FormClosing += delegate(object sender, FormClosingEventArgs e)
                        {
                            e.Cancel = bwgSending.IsBusy;
                        };

                        // Blocks until the form closes, which the FormClosing handler allows only
                        // after the worker is done.
                        FortschrittFormular.ShowDialog(FortschrittFormularOwner);

                        // The response is taken from the worker even before the result is checked;
                        // on failure the request is skipped anyway.
                        responsePackage = SendingParameter.Response;

                        // Any result other than FileSuccessfullySent is a failure. HTTP exceptions
                        // are additionally recorded per server.
                        if (SendingParameter.HttpSendResult != Http.SendFileResult.FileSuccessfullySent)
                        {
                            if (SendingParameter.IsHttpException)
                            {
                                ProtokolliereExtraServerUebertragungsFehler(statusabfrage.ExtraServer, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis);
                            }
                            string info = string.Format(
                                DakotaConstant.FormatProvider,
                                "Die Statusabfrage kann nicht an den {0} ({1}) übertragen werden! {2}",
                                DakotaConstant.Extra.GetExtraServerBezeichnung(statusabfrage.ExtraServer),
                                extraServerUrl.IfEmpty("fehlt"),
                                RemoveChilkatLog(SendingParameter.FehlerMeldung)
                            );
                            // Every query of the bundled request shares this outcome, but only the
                            // leader's ExtraInformation is updated.
                            SetStatusabfrageRequestFail(ref datei, ref extraInformation, extraServerUrl, info);
                            hasError = true;
                            // Skips response handling and leaves LetzteQuittungsUebertragung
                            // unchanged, so the next request's delay is still measured from the
                            // last completed transfer.
                            continue;
                        }
                    }
                    else
                    {
                        // Direct path: blocks the calling thread and polls every 250 ms until the
                        // delay has passed.
                        while (DateTime.Now < endeVerzoegerung)
                        {
                            System.Threading.Thread.Sleep(250);
                        }

                        try
                        {
                            // A thrown exception is the only failure signal on this path; a null
                            // response is handled below.
                            responsePackage = Transfer.SendAnfrage(packageData, httpServerParameters);
                        }
                        catch (Exception ex)
                        {
                            // Any exception counts as a failed send. HTTP exceptions are also
                            // recorded per server.
                            FunktionenCore.ProgrammLogger.Warn(ex.Message);
                            if (ex is HttpException)
                            {
                                ProtokolliereExtraServerUebertragungsFehler(statusabfrage.ExtraServer, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis);
                            }
                            string info = string.Format(
                                DakotaConstant.FormatProvider,
                                "Die Statusabfrage kann nicht an den {0} ({1}) übertragen werden! {2}",
                                DakotaConstant.Extra.GetExtraServerBezeichnung(statusabfrage.ExtraServer),
                                extraServerUrl.IfEmpty("fehlt"),
                                RemoveChilkatLog(ex.Message)
                            );
                            SetStatusabfrageRequestFail(ref datei, ref extraInformation, extraServerUrl, info);
                            hasError = true;
                            // The finally block still runs when continue leaves the catch.
                            continue;
                        }
                        finally
                        {
                            // Runs after success and after failure alike, so the request's working
                            // files never outlive the call.
                            DeleteExtraFiles(packageData);
                        }
                    }

                    // The null-conditional access lets this line also log when the response is
                    // null. "#,0" prints the byte counts with group separators.
                    FunktionenCore.ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "{0:#,0} Bytes übertragen; {1:#,0} Bytes empfangen", responsePackage?.SentBytes, responsePackage?.ReceivedBytes));
                    // Updated after every completed send, even when the response is null or later
                    // fails processing, so the next delay counts from now.
                    FunktionenCore.LetzteQuittungsUebertragung = DateTime.Now;

                    // A sent request without a response is a failure. The message names the
                    // request's ResponseFile and starts with a line break if an earlier error text
                    // exists.
                    if (responsePackage == null)
                    {
                        // ReSharper disable once UseStringInterpolation
                        string info = string.Format(
                            DakotaConstant.FormatProvider,
                            "{0}Die Statusabfrage ({1}, URL: {2}, Datenannahmestelle: {3}, Verfahren: {4}) wurde an den {5} übertragen. Die Rückmeldung konnte jedoch nicht empfangen werden!",
                            string.IsNullOrWhiteSpace(datei.UebertragungsFehler) ? string.Empty : Environment.NewLine,
                            packageData.ResponseFile,
                            extraServerUrl,
                            statusabfrage.DatenannahmeStelle,
                            statusabfrage.Verfahren,
                            DakotaConstant.Extra.GetExtraServerBezeichnung(statusabfrage.ExtraServer)
                        );
                        SetStatusabfrageRequestFail(ref datei, ref extraInformation, extraServerUrl, info);
                        hasError = true;
                    }
                    else if (responsePackage.Report == null)
                    {
                        // ReSharper disable once UseStringInterpolation
                        string info = string.Format(
                            DakotaConstant.FormatProvider,
                            "{0}Die Statusabfrage (URL: {1}, Datenannahmestelle: {2}, Verfahren: {3}) wurde an den {4} übertragen. Die Rückmeldung enthält jedoch keine Angaben!",
                            string.IsNullOrWhiteSpace(datei.UebertragungsFehler) ? string.Empty : Environment.NewLine,
                            extraServerUrl,
                            statusabfrage.DatenannahmeStelle,
                            statusabfrage.Verfahren,
                            DakotaConstant.Extra.GetExtraServerBezeichnung(statusabfrage.ExtraServer)
                        );
                        // A response without a report is treated as carrying no information, so
                        // its packages are not processed.
                        SetStatusabfrageRequestFail(ref datei, ref extraInformation, extraServerUrl, info);
                        hasError = true;
                    }
                    else
                    {
                        // HTTP log files are kept only when the eXTra server debug setting is on.
                        if (!FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.Debug)
                        {
                            DeleteHttpLogFiles(httpServerParameters);
                        }

                        // For G131 responses, packages without a file name get a synthetic one
                        // built from a test flag, "G131" and the one-based position. Example: the
                        // third package of a test response becomes "TG13103", and a production
                        // response gives "E" instead of "T".
                        var g131 = IsG131(responsePackage);
                        if (g131 && responsePackage.Packages != null)
                        {
                            for (int j = 0; j < responsePackage.Packages.Count; j++)
                            {
                                if (string.IsNullOrWhiteSpace(responsePackage.Packages[j].DataContainer?.DateiName))
                                {
                                    if (responsePackage.Packages[j].DataContainer == null)
                                        responsePackage.Packages[j].DataContainer = new DataContainer();
                                    responsePackage.Packages[j].DataContainer.DateiName = string.Format("{0}{1}{2:00}", responsePackage.IsTestData ? "T" : "E", g131 ? "G131" : "XXX", j + 1);
                                }
                            }
                        }
                        // Receives datei by reference before the packages are processed.
                        // datei.ExtraInformation, which is copied further down, is read only after
                        // this call.
                        ExtraResponseLesen(statusabfrage.ExtraServer, ref datei, responsePackage);

                        bool ergebnis;

                        // In dialog mode, processing runs in a background worker behind the
                        // progress form, and the outcome is read from ResponseResult afterwards.
                        // Otherwise it runs directly on this thread.
                        if (FunktionenCore.ProgrammArgumente.DialogModus)
                        {
                            BackgroundWorker bwgResponse;
                            BgwResponseParameter bgwResponseParameter;

                            // Builds the response worker and its parameter object from the server
                            // and the response.
                            SetProgressResponse(statusabfrage.ExtraServer, responsePackage, out bwgResponse, out bgwResponseParameter);

                            FortschrittFormular.Shown += delegate
                            {
                                // ReSharper disable once AccessToModifiedClosure
                                bwgResponse.RunWorkerAsync(bgwResponseParameter);
                            };

                            // As with sending, the form can't close while the worker is still
                            // busy.
                            FortschrittFormular.FormClosing += delegate (object sender, FormClosingEventArgs e)
                            {
                                e.Cancel = bwgResponse.IsBusy;
                            };

                            FortschrittFormular.ShowDialog(FortschrittFormularOwner);

                            ergebnis = ResponseResult.Ergebnis;
                            err = (ResponseResult.FehlerMeldung);
                        }
                        else
                        {
                            // Returns false when any package produced an error; err then holds the
                            // joined texts.
                            ergebnis = StatusabfrageResponseVerarbeiten(statusabfrage.ExtraServer, responsePackage, out err);
                        }

                        // Even when processing fails, the information gathered so far is still
                        // copied and the response is still stored below.
                        if (!ergebnis)
                        {
                            // ReSharper disable once UseStringInterpolation
                            string info = string.Format(
                                DakotaConstant.FormatProvider,
                                "{0}Die Statusabfrage (URL: {1}, Datenannahmestelle: {2}, Verfahren: {3}) wurde an den {4} übertragen. Die Rückmeldung konnte nicht verarbeitet werden! {5}",
                                string.IsNullOrWhiteSpace(datei.UebertragungsFehler) ? string.Empty : Environment.NewLine,
                                extraServerUrl,
                                statusabfrage.DatenannahmeStelle,
                                statusabfrage.Verfahren,
                                DakotaConstant.Extra.GetExtraServerBezeichnung(statusabfrage.ExtraServer),
                                err
                            );
                            SetStatusabfrageRequestFail(ref datei, ref extraInformation, extraServerUrl, info);
                            hasError = true;
                        }

                        // Copies the non-empty ids and report fields gathered in
                        // datei.ExtraInformation into this query's entry.
                        SetzeStatusabfrageInformation(ref extraInformation, datei.ExtraInformation);

                        // Keeps a clone of the response together with the query's information.
                        extraInformation.Response = (ExtraData)responsePackage.Clone();
                    }
                }
            }

            // A warning on the file counts as an error and also keeps the file from counting as
            // transferred, so it isn't deleted.
            hasError |= datei.Warnung;

            if (datei.Warnung)
            {
                datei.Uebertragen = false;
            }

            if (!hasError)
            {
                FunktionenCore.ProgrammLogger.Info("Übertragung erfolgreich");
            }
            else
            {
                // The returned text is the whole collected UebertragungsFehler, not just the last
                // message.
                err = (datei.UebertragungsFehler);
            }

            if (datei.Uebertragen)
            {
                // Failing to delete the transferred source file is only logged; the method still
                // reports success.
                if (!Helper.LoescheDatei(datei.Dateipfad, out string warning))
                {
                    FunktionenCore.ProgrammLogger.Warn(warning);
                }

                // Counts only files that were fully transferred.
                AnzahlVerarbeiteteDateien++;
            }
            return datei.Uebertragen;
        }

        /// <summary>
        /// Records a failed request on both the file and the query's ExtraInformation. Any values
        /// already gathered in datei.ExtraInformation are laid over the query's entry afterwards.
        /// </summary>
        private void SetStatusabfrageRequestFail(ref GefundeneDatei datei, ref ExtraInformation statusabfrageInformation, string url, string info)
        {
            datei.UebertragungsArt = UebertragungCore.TransmissionType.ExtraStatusabfrage;
            // One failed request is enough to make the whole file count as not transferred.
            datei.Uebertragen = false;

            // The text is appended only if it isn't already contained, ignoring case, and a space
            // follows each appended message. Example: two requests failing with the same text add
            // it only once.
            if (datei.UebertragungsFehler.IndexOf(info, StringComparison.OrdinalIgnoreCase) < 0)
            {
                datei.UebertragungsFehler += info + " ";
            }

            statusabfrageInformation.Url = url;
            statusabfrageInformation.AnnahmeBestaetigt = false;
            statusabfrageInformation.ReportText = info;
            // Non-empty values from datei.ExtraInformation take precedence here, so its ReportText
            // and AnnahmeBestaetigt can replace the failure text and the false set just above.
            SetzeStatusabfrageInformation(ref statusabfrageInformation, datei.ExtraInformation);
        }

        /// <summary>
        /// Overlays fields of extraInformation onto the query's entry. Empty strings never
        /// overwrite existing values, and a null source leaves the entry unchanged.
        /// </summary>
        private static void SetzeStatusabfrageInformation(ref ExtraInformation statusabfrageInformation, ExtraInformation extraInformation)
        {
            if (extraInformation == null)
                return;

            if (!extraInformation.AbsenderId.IsEmpty())
                statusabfrageInformation.AbsenderId = extraInformation.AbsenderId;
            if (!extraInformation.RequestId.IsEmpty())
                statusabfrageInformation.RequestId = extraInformation.RequestId;
            if (!extraInformation.ResponseId.IsEmpty())
                statusabfrageInformation.ResponseId = extraInformation.ResponseId;
            // The response id is also stored as euBPResponseId, so both fields end up with the
            // same value.
            if (!extraInformation.ResponseId.IsEmpty())
                statusabfrageInformation.euBPResponseId = extraInformation.ResponseId;
            if (!extraInformation.BusinessProcessId.IsEmpty())
                statusabfrageInformation.BusinessProcessId = extraInformation.BusinessProcessId;
            if (!extraInformation.TransportReportCode.IsEmpty())
                statusabfrageInformation.TransportReportCode = extraInformation.TransportReportCode;
            if (!extraInformation.TransportReportText.IsEmpty())
                statusabfrageInformation.TransportReportText = extraInformation.TransportReportText;
            if (!extraInformation.TransportHeaderProcedure.IsEmpty())
                statusabfrageInformation.TransportHeaderProcedure = extraInformation.TransportHeaderProcedure;
            if (!extraInformation.ReportCode.IsEmpty())
                statusabfrageInformation.ReportCode = extraInformation.ReportCode;
            if (!extraInformation.ReportText.IsEmpty())
                statusabfrageInformation.ReportText = extraInformation.ReportText;

            // Unlike the string fields, the confirmation flag is copied unconditionally, including
            // false.
            statusabfrageInformation.AnnahmeBestaetigt = extraInformation.AnnahmeBestaetigt;
        }

        /// <summary>
        /// Handles each returned package on its own. A package that fails is skipped, and its
        /// message is joined to err with a space. The result is true only when no package produced
        /// a message; a response without packages counts as success.
        /// </summary>
        public bool StatusabfrageResponseVerarbeiten(DakotaConstant.Extra.ExtraServerType extraServer, ExtraData response, out string err)
        {
            err = string.Empty;

            if (response.Packages == null)
            {
                return true;
            }

            // Read once so that all packages of this response share the same timestamped
            // directory.
            string verzeichnisMitZeitStempel = VerzeichnisMitZeitStempel;

            int packageIndex = 0;

            // Every package gets its own temporary directory, which is deleted on each path out of
            // the iteration.
            foreach (ExtraData package in response.Packages)
            {
                // If the directory can't be created, the warning is recorded and the package is
                // skipped without being counted.
                string tempPath = Helper.GetTempDirectory();

                if (!Helper.CreateDirectory(tempPath, out string warning))
                {
                    if (!err.IsEmpty())
                    {
                        err += " ";
                    }
                    err += warning;
                    continue;
                }

                // Starts from the sequence number the server sent; a value of 0 without a special
                // data type is replaced from the payload below.
                var dateifolgeNummer = package.DateifolgeNummer;

                DateiInfo nutzdatendateiInfo = null;

                // Pakethöhe 0 und kein Spezialdatentyp = keine Anlagen vorhanden
                if ((package.DateifolgeNummer == 0) && (!IsEuBpSpecialDataType(package.DataType)))
                {
                    // ReSharper disable once NotAccessedVariable
                    var encryptionType = EncryptionType.NotSet;

                    // Reads the file information straight from the payload bytes, decoded with the
                    // package's encoding. The encryption type it returns is not used; failure
                    // skips the package.
                    if (!ErmittleDateiInformationAusDatei(
                        package.Base64Stream.ToArray(),
                        SOLRATIA.ExtraGenerator.Datentypen.EncodingMapper.GetCharacterEncoding(package.DataEncoding),
                        out encryptionType,
                        out nutzdatendateiInfo,
                        out string warnung)
                        )
                    {
                        if (!err.IsEmpty())
                        {
                            err += " ";
                        }
                        err += warnung;

                        Helper.DeleteDirectory(tempPath, true);
                        continue;
                    }

                    // The sender-side sequence number from the payload becomes the package number.
                    // "000000" parses to 0 and is replaced by 999999, so the value is never zero.
                    dateifolgeNummer = Convert.ToInt32(nutzdatendateiInfo.DateifolgeNummerAg);

                    if (dateifolgeNummer == 0)
                    {
                        dateifolgeNummer = Convert.ToInt32(string.Empty.PadRight(6, '9'));
                    }
                }

                // One-based counter of the packages that got this far. It feeds the file naming,
                // the acknowledgement and the tracking file.
                packageIndex++;

                // Trick: so dass Funktion Namensfindung keine neue Nummerierung durchführt (Ausgang, TestAusgang, Eingang, TestEingang, Fachlich Falsch, Entschlüsselt...)
                // Grund: da die Funktion unterscheidet zwischen Eingangsverzeichnissen und "sonstigen" und letztere mit der
                //        Dateifolgenummer aus DAV vorbelastet ist. Funktion differenziert aber nicht, das ist ein Mangel.
                // Fazit: damit nicht große Umbauten von einer Routine, die bereits perfekt läuft, ist nur hierdurch Übergabe an Routine vorbeugt dieses Problem
                package.DateifolgeNummer = dateifolgeNummer;

                // Only the file name part of the container name is used, so the file always lands
                // in the temporary directory. A missing name gives null from Path.GetFileName, and
                // "unbekannt" is used instead.
                GefundeneDatei datei = new GefundeneDatei
                {
                    Guid = Helper.GetGuid(),
                    Dateipfad = Path.Combine(tempPath, Path.GetFileName(package.DataContainer?.DateiName) ?? "unbekannt"),
                    DateifolgeNummer = FileNumber.FormatValue(package.DateifolgeNummer),
                    VerzeichnisMitZeitStempel = verzeichnisMitZeitStempel,
                    Verschluesselungsverfahren = MapEncryptionAlg(package.DataTransforms.EnryptionAlg)
                };

                //-------------------------
                // ID Informationen in GefundeneDatei.ExtraInformation merken.
                //-------------------------

                datei.ExtraInformation = new ExtraInformation()
                {
                    ExtraServer = extraServer,
                    Url = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServerUrlStatusabfrage(extraServer),
                    AbsenderId = package.SenderId,
                    EmpfaengerId = package.ReceiverId,
                    DateifolgeNummerDav = FileNumber.FormatValue(package.DateifolgeNummer),
                    RequestId = package.TrackingNummerRequest,
                    ResponseId = package.TrackingNummer,
                    BusinessProcessId = package.BusinessProcess?.Id.IfEmpty(package.TrackingNummer) ?? package.TrackingNummer,
                    euBPResponseId = string.Empty,
                    TransportReportCode = response.Report?.Code,
                    TransportReportText = response.Report?.Text,
                    TransportHeaderProcedure = response.Procedure,
                };

                //-------------------------
                // set missing informations in GefundeneDatei.ExtraInformation.
                //-------------------------

                datei.Dateiname = Path.GetFileName(dakotaXml.GetDateiName(package, packageIndex));

                // The data type is carried over for the later processing of the file.
                datei.DataType = package.DataType;

                // Marks the file as coming from a status query.
                datei.UebertragungsArt = UebertragungCore.TransmissionType.ExtraStatusabfrage;

                // A package-level report overrides nothing from the response; it fills the
                // separate ReportCode and ReportText fields.
                if (package.Report != null)
                {
                    datei.ExtraInformation.ReportCode = package.Report.Code;
                    datei.ExtraInformation.ReportText = package.Report.Text;
                }

                //-------------------------
                // kopiere gelesene Datei nach Zielpfad
                //-------------------------
                if ((datei.Verschluesselungsverfahren != EncryptionType.NotSet) && !Helper.ByteArrayToFile(datei.Dateipfad, SOLRATIA.ExtraGenerator.Datentypen.EncodingMapper.GetCharacterEncoding(package.DataEncoding), package.Base64Stream.ToArray(), out warning))
                {
                    // Only encrypted packages are written to Dateipfad here. A write failure
                    // removes the file and the directory and skips the package.
                    if (!err.IsEmpty())
                    {
                        err += " ";
                    }
                    err += warning;

                    Helper.LoescheDatei(datei.Dateipfad);
                    Helper.DeleteDirectory(tempPath, true);
                    continue;
                }

                //-------------------------
                // anhand der ReceiverId ermitteln, ob es sich bei der zu verarbeitenden Datei um eine oder mehrere Kassenarten handeln kann
                //-------------------------
                datei.KassenArt = FunktionenCore.KonfigurationGesamt.Annahmestellen.GetKassenArt(datei.ExtraInformation.EmpfaengerId, GetVerschluesselungsVerfahren(), FunktionenCore.ProgrammArgumente.DakotaVariante);

                // Resets the flags so the file counts as neither ignored nor processed yet.
                datei.IgnoriereDatei = false;

                datei.Verarbeitet = false;

                // Classified as an encrypted input file, which is how decryption and logging below
                // treat it.
                datei.VerzeichnisTyp = VerzeichnisTypEnum.EingangsverzeichnisFuerVerschluesselteDateien;
                datei.DateiTyp = DakotaConstant.FileType.GpgDatei;

                //-------------------------
                // kopiert die zu entschlüsselnde Datei nach .\DakotaInstallationsPfad\DakotaExchangeUnterverzeichnis\Extra, dies jedoch nur, wenn asymmetrische Verschlüsselung und Test im euBP-Kontext und in den Einstellungen Debug auf "true" gesetzt ist
                // Grund: bei Entwicklung hilfreich
                if ((datei.Verschluesselungsverfahren != EncryptionType.NotSet) && (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.EU_BEIHILFE) &&
                    FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.Debug)
                {
                    // The copy overwrites an existing file of the same name. A failure is only
                    // logged and doesn't stop processing.
                    try
                    {
                        string sicherungsKopie = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, datei.Dateiname);

                        File.Copy(datei.Dateipfad, sicherungsKopie, true);
                    }
                    catch (Exception ex)
                    {
                        FunktionenCore.ProgrammLogger.Warn("Die Datei \"" + datei.Dateipfad + "\" kann nicht nach \"" + FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra + "\" kopiert werden! " + ex.Message);
                    }
                }
                //-------------------------
                // entschlüssele auszutauschende Nachrichten
                //-------------------------
                DecryptionResult result;

                // Unencrypted packages skip decryption and decompression entirely.
                if (datei.Verschluesselungsverfahren != EncryptionType.NotSet)
                {
                    // Decrypts the file; on success, datei.Zielpfad is the input for decompression
                    // and for the file information lookup below.
                    result = EntschluessleDatei(ref datei);

                    // A failed decryption is logged with its reason, then the source, the target
                    // and the temporary directory are deleted and the package is skipped.
                    if (result != DecryptionResult.Success)
                    {
                        if (!err.IsEmpty())
                        {
                            err += " ";
                        }
                        err += datei.VerOderEntschluesselungsFehler;

                        ProtokolliereDatei(datei, DakotaConstant.ActionType.Done, result == DecryptionResult.Success, datei.VerOderEntschluesselungsFehler);
                        Helper.LoescheDatei(datei.Dateipfad);
                        Helper.LoescheDatei(datei.Zielpfad);
                        Helper.DeleteDirectory(tempPath, true);
                        continue;
                    }

                    // A backup copy that can't be deleted is only logged.
                    if (!SicherungsKopieLoeschen(datei, out string warnungenText))
                    {
                        FunktionenCore.ProgrammLogger.Warn(warnungenText);
                    }

                    Helper.DeleteDirectory(tempPath, true);

                    // Decompresses datei.Zielpfad in place. Its failures are only logged, so
                    // processing continues with the file as it is.
                    FileDecompress(package, datei);

                    ProtokolliereDatei(datei, DakotaConstant.ActionType.Done, result == DecryptionResult.Success, datei.VerOderEntschluesselungsFehler);
                }

                //-------------------------
                // ermitteln, ob es sich um einen Eingang von euBP-Paket oder von einem "Fremd"-Fachverfahren handelt, da anhand des Fachauftrags unterschiedliche Parameter zu ermitteln sind
                //-------------------------
                if ((nutzdatendateiInfo == null) && (!IsEuBpSpecialDataType(package.DataType)) &&
                    !NutzdatenDatei.GetDateiInfo(FunktionenCore.KonfigurationGesamt.euBPSetting, FunktionenCore.ProgrammArgumente.DakotaVariante, datei.Zielpfad, string.Empty, true, out nutzdatendateiInfo, out string fehlerMeldung))
                {
                    // If the file information can't be read from the decrypted target, processing
                    // goes on without it. The package's own ids are then used in the fallback
                    // branch below.
                    Helper.LoescheDatei(datei.Dateipfad);
                    Helper.DeleteDirectory(tempPath, true);

                    // nicht returnen, denn ggf. ist ausschließlich beim Auspacken etwas schief gegangen.
                    nutzdatendateiInfo = null;
                }

                //-------------------------

                if (nutzdatendateiInfo != null)
                {
                    // Same rule as above: a sender-side sequence number of "000000" is replaced by
                    // "999999".
                    if (string.Compare(nutzdatendateiInfo.DateifolgeNummerAg, string.Empty.PadRight(6, '0'), StringComparison.Ordinal) == 0)
                        nutzdatendateiInfo.DateifolgeNummerAg = string.Empty.PadRight(6, '9');

                    // A payload number takes precedence over the server's number; the server's
                    // number is only the fallback for a remaining "000000".
                    datei.DateifolgeNummer = FileNumber.FormatValue(nutzdatendateiInfo.DateifolgeNummerAg);

                    // ReSharper disable once StringLiteralTypo
                    // ReSharper disable once PossibleNullReferenceException
                    if (string.Compare(datei.DateifolgeNummer, string.Empty.PadRight(6, '0'), StringComparison.Ordinal) == 0 && package.DateifolgeNummer != 0)
                        datei.DateifolgeNummer = FileNumber.FormatValue(package.DateifolgeNummer);

                    // Takes over the payload's DAV number as the package number only if the
                    // package had none and the DAV value isn't blank or the formatted zero. This
                    // changes the number used for the acknowledgement below.
                    if (package.DateifolgeNummer == 0 && !string.IsNullOrWhiteSpace(nutzdatendateiInfo.DateifolgeNummerDav) && !string.IsNullOrWhiteSpace(nutzdatendateiInfo.DateifolgeNummerDav.Trim()) && string.Compare(nutzdatendateiInfo.DateifolgeNummerDav, FileNumber.FormatValue(0), StringComparison.Ordinal) != 0)
                        package.DateifolgeNummer = Convert.ToInt32(nutzdatendateiInfo.DateifolgeNummerDav);

                    // With file information, the recipients, the processing confirmation and the
                    // procedure come from the payload itself.
                    datei.EmpfaengerNutzer = nutzdatendateiInfo.Ersteller;
                    datei.EmpfaengerPhysikalisch = nutzdatendateiInfo.EmpfaengerPhysikalisch;
                    datei.VerarbeitungsBestaetigung = nutzdatendateiInfo.VerarbeitungsBestaetigung;
                    datei.VerfahrensKennung = nutzdatendateiInfo.Verfahren;
                }
                else
                {
                    // Without file information, sender and receiver come from the package ids and
                    // no processing confirmation is requested.
                    datei.AbsenderEigner = package.SenderId;
                    datei.EmpfaengerNutzer = package.ReceiverId;
                    datei.EmpfaengerPhysikalisch = package.ReceiverId;
                    datei.VerarbeitungsBestaetigung = false;

                    if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.EU_BEIHILFE)
                    {
                        if (!string.IsNullOrWhiteSpace(package.DataContainer?.DateiName))
                        {
                            if (package.DataContainer?.DateiName?.Length > 3 && !IsEuBpSpecialDataType(package.DataType))
                            {
                                // For EU_BEIHILFE the procedure is taken from characters 1 to 3 of
                                // the container name, so "EABC01" gives "ABC". The length check
                                // ensures at least four characters.
                                datei.VerfahrensKennung = package.DataContainer.DateiName.Substring(1, 3);
                            }
                        }
                    }
                }

                // Logged as processed with the right target data, even when no file information
                // could be read.
                ProtokolliereDatei(datei, DakotaConstant.ActionType.Done_RightDestinationData, true, string.Empty);

                // aufräumen
                Helper.LoescheDatei(datei.Dateipfad);
                Helper.DeleteDirectory(tempPath, true);

                // A new DakotaXml instance per package, separate from the dakotaXml field used for
                // the file name.
                var verarbeitung = new DakotaXml(FunktionenCore.ProgrammLogger);

                // The acknowledgement goes to the data directory if this server acknowledges
                // automatically, and to the eXTra directory otherwise.
                var index = FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.GetIndex(extraServer);

                var ausgangsverzeicnis = FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[index].QuittiereAutomatisch
                    ?FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten
                    : FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra;

                // The G131 flag is worked out from the whole response, i.e. from its first
                // package, not from this package.
                verarbeitung.SchreibeQuittung(package, response.IsTestData, IsG131(response), datei.DateifolgeNummer, ausgangsverzeicnis, packageIndex);
                
                // The tracking file always goes to the decrypted output directory, with the file's
                // fund type and timestamped directory.
                verarbeitung.SchreibeTrackingdatei(response, package, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, datei.KassenArt, datei.VerzeichnisMitZeitStempel, packageIndex);
            }

            // True only if no package added text to err.
            return err.IsEmpty();
        }

        /// <summary>
        /// Checks only the first package. True when its container name, after the first character,
        /// equals "G131" ignoring case. Example: "TG131" gives true, "EG13101" gives false because
        /// the rest is "G13101".
        /// </summary>
        private bool IsG131(ExtraData response)
        {
            if (response == null)
                return false;
            if (response.Packages == null)
                return false;
            if (response.Packages.Count == 0)
                return false;
            if (response.Packages[0].DataContainer == null)
                return false;
            if (response.Packages[0].DataContainer.DateiName.IsEmpty())
                return false;
            return string.Compare(response.Packages[0].DataContainer.DateiName.Substring(1), "G131", StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Replaces datei.Zielpfad with its unpacked content. The unpacked file must be named like
        /// datei.Dateiname. Each failure is only logged and leaves the target file unchanged.
        /// </summary>
        private static void FileDecompress(ExtraData package, GefundeneDatei datei)
        {
            if (package.DataTransforms.CompressionAlg == CompressionAlg.NotSet)
            {
                return;
            }

            // Only Zip and Gzip are unpacked; any other algorithm is logged and skipped.
            if (package.DataTransforms.CompressionAlg != CompressionAlg.Zip && package.DataTransforms.CompressionAlg != CompressionAlg.Gzip)
            {
                FunktionenCore.ProgrammLogger.Warn($"Das Kompressionsverfahren {package.DataTransforms.CompressionAlg} wird nicht unterstützt.");
                return;
            }

            string unZippedFilesDir = Helper.GetTempPathDir();

            // Removes a leftover file with the same name first, so an older file can't be copied
            // back as if it had just been unpacked.
            Helper.LoescheDatei(Path.Combine(unZippedFilesDir, datei.Dateiname));

            if (package.DataTransforms.CompressionAlg == CompressionAlg.Zip)
            {
                var zip = new Zip.Zip();

                //-------------------------
                // dekomprimiere erhaltene Datei vor der Weiterverarbeitung
                //-------------------------
                if (!zip.ArchivEntpacken(datei.Zielpfad, unZippedFilesDir, null))
                {
                    // On a failed unpack the whole unpack directory is removed and the compressed
                    // target stays as it is.
                    Helper.DeleteDirectory(unZippedFilesDir, true);

                    FunktionenCore.ProgrammLogger.Warn(zip.Fehlermeldung);
                    return;
                }
            }

            // Gzip writes its single output under datei.Dateiname in the unpack directory, the
            // same place the copy below reads from.
            if (package.DataTransforms.CompressionAlg == CompressionAlg.Gzip &&
                !UnGzip(datei.Dateiname, datei.Zielpfad, unZippedFilesDir, out string warning))
            {
                Helper.DeleteDirectory(unZippedFilesDir, true);

                FunktionenCore.ProgrammLogger.Warn(warning);
                return;
            }

            try
            {
                // Overwrites the target with the unpacked file. If the archive held no entry with
                // that name, the copy fails and only a warning is logged.
                File.Copy(Path.Combine(unZippedFilesDir, datei.Dateiname), datei.Zielpfad, true);

                Helper.LoescheDatei(Path.Combine(unZippedFilesDir, datei.Dateiname));
            }
            catch (Exception ex)
            {
                FunktionenCore.ProgrammLogger.Warn("Die Datei \"" + Path.Combine(unZippedFilesDir, datei.Dateiname) + "\" kann nach dem Entpacken nicht nach \"" + datei.Zielpfad + "\" verschoben werden! " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the whole compressed file into memory and streams the decompressed bytes into
        /// destinationPath\file. An existing output file is overwritten. Any exception gives false
        /// and a message in err.
        /// </summary>
        private static bool UnGzip(string file, string filePath, string destinationPath, out string err)
        {
            err = string.Empty;

            try
            {
                using (var fileStream = new FileStream(Path.Combine(destinationPath, file), FileMode.Create))
                {
                    using (var compressionStream = new GZipStream(new MemoryStream(File.ReadAllBytes(filePath)), CompressionMode.Decompress))
                    {
                        byte[] buffer = new byte[4096];
                        int read;
                        do
                        {
                            // Read returns 0 only at the end of the decompressed data, which ends
                            // the loop.
                            read = compressionStream.Read(buffer, 0, 4096);
                            if (read > 0)
                            {
                                fileStream.Write(buffer, 0, read);
                            }

                        } while (read > 0);
                    }

                    // Reached only after the whole stream has been read without an exception.
                    return true;
                }
            }
            catch (Exception ex)
            {
                err = $"Die Datei {filePath} kann nicht mit GZIP entpackt werden! {ex.Message}";
            }

            return false;
        }
    }
}
