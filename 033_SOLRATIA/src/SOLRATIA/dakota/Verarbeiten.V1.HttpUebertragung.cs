/*
 * Sends a found data file to its eXTra communication server over HTTP and processes the server's
 * reply. The send runs either directly on the calling thread or on a BackgroundWorker behind a
 * modal progress form. UebertrageDateiViaHttp picks the server from configuration, builds the
 * request with SetMeldung and the connection data with GetHttpServerSettings, then sends, checks
 * the response, copies package details back and writes a result or error file. The worker handlers
 * pass results to the UI thread through the shared SendingParameter and ResponseResult fields:
 * DoWork fills a parameter object, and the Completed handler copies it into the field and closes
 * FortschrittFormular, which ends ShowDialog so the caller can read the field.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;
using Solratia.dakota.Helper;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Http;
using SOLRATIA.ExtraGenerator.Generator;
using Solratia.dakota.Datentypen;

namespace Solratia.dakota
{
    /// <summary>
    /// Klasse zur Steuerung der Datenverarbeitung der Datei.
    /// </summary>
    public partial class Verarbeiten
    {
        /// <summary>
        /// Methode, die im BackgroundWorker ausgeführt werden soll.
        /// </summary>
        private void BgwSendingDoWork(object sender, DoWorkEventArgs e)
        {
            // Exceptions outside the inner send block, for example from DeleteExtraFiles, reach
            // the outer catch, which only records a message on the shared SendingParameter and
            // leaves e.Result unset.
            try
            {
                // Any other argument type ends the work with no result, so the completed handler
                // finds no BgwSendingParameter and leaves SendingParameter unchanged.
                if (!(e.Argument is BgwSendingParameter bgwSendingParameter))
                {
                    return;
                }

                // Daten senden und Rückmeldung abrufen
                var responseData = new ExtraData();
                // responseData starts as an empty ExtraData so that the finally block and the
                // later Response assignment have an object even when sending throws.
                try
                {
                    // The first matching pattern wins, so ExtraSyncMeldung is tested before
                    // ExtraMeldung, and each request kind goes to its own Transfer method.
                    switch (bgwSendingParameter.Data)
                    {
                        case ExtraSyncMeldung syncData:
                            responseData = Transfer.SendMeldung(syncData, bgwSendingParameter.HttpServerSettings);
                            break;
                        case ExtraMeldung meldung:
                            responseData = Transfer.SendMeldung(meldung, bgwSendingParameter.HttpServerSettings);
                            break;
                        case ExtraAnfrage anfrage:
                            // A status request may be held back until VerzoegerungBis. The loop
                            // polls the clock every 250 ms on the worker thread, so the dialog
                            // stays responsive, and a time already in the past skips the wait
                            // entirely. Example: a target one second ahead costs about four
                            // sleeps.
                            if (bgwSendingParameter.VerzoegerungBis.HasValue)
                            {
                                while (DateTime.Now < bgwSendingParameter.VerzoegerungBis.Value)
                                {
                                    System.Threading.Thread.Sleep(250);
                                }
                            }

                            responseData = Transfer.SendAnfrage(anfrage, bgwSendingParameter.HttpServerSettings);
                            break;
                        case ExtraQuittung quittung:
                            responseData = Transfer.SendQuittung(quittung, bgwSendingParameter.HttpServerSettings);
                            break;
                        default:
                            // Unsupported types throw into the catch below, which records the
                            // message and FailedSend like any other failure that is not an
                            // HttpException.
                            throw new ArgumentException($"Der eXTra-Datentyp {bgwSendingParameter.Data.ExtraType} wird nicht unterstützt!");
                    }
                    // This line is reached only if the send call returned, so Sent means the
                    // exchange completed. The byte counts are taken from the response object.
                    bgwSendingParameter.HttpSendResult = Http.SendFileResult.Sent;
                    bgwSendingParameter.SentBytes = responseData.SentBytes;
                    bgwSendingParameter.ReceivedBytes = responseData.ReceivedBytes;
                }
                catch (Exception ex)
                {
                    FunktionenCore.ProgrammLogger.Warn(ex.Message);
                    bgwSendingParameter.FehlerMeldung = ex.Message;

                    // HttpException marks a communication failure. The IsHttpException flag lets
                    // UebertrageDateiViaHttp write a server transmission error log after the
                    // dialog closes.
                    if (ex is HttpException)
                    {
                        bgwSendingParameter.IsHttpException = true;
                        bgwSendingParameter.HttpSendResult = Http.SendFileResult.FailedCommunication;
                    }
                    else
                    {
                        bgwSendingParameter.HttpSendResult = Http.SendFileResult.FailedSend;
                    }
                }
                finally
                {
                    // extrahierte Dateien löschen
                    DeleteExtraFiles(bgwSendingParameter.Data);
                    // Runs on success and on failure. After a failed send, responseData is still
                    // the empty object created above.
                    DeleteExtraFiles(responseData);
                }

                // The parameter object returns as e.Result and is copied into SendingParameter by
                // BgwSendingCompleted on the UI thread.
                bgwSendingParameter.Response = responseData;
                e.Result = bgwSendingParameter;
            }
            catch (Exception ex)
            {
                // This catch writes the shared field directly from the worker thread, because in
                // this case no result object reaches the completed handler.
                SendingParameter.FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "Der Datenaustausch mit dem Kommunikationsserver ist nicht möglich! {0}", ex.Message);
            }
        }

        /// <summary>
        /// Methode, die aufgerufen wird, wenn die Ausführung des BackgroundWorker beendet ist.
        /// </summary>
        private void BgwSendingCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Three outcomes are handled: an exception escaping DoWork, cancellation, or a normal
            // end. SendingParameter is created on demand in each branch, so the caller can read it
            // after ShowDialog returns.
            if (e.Error != null)
            {
                // Daten vermutlich nicht gesendet
                if (SendingParameter == null)
                {
                    SendingParameter = new BgwSendingParameter();
                }

                // Only the message is stored here; HttpSendResult keeps whatever value the shared
                // object already had.
                SendingParameter.FehlerMeldung = e.Error.Message;
            }
            else if (e.Cancelled)
            {
                if (e.Result is BgwSendingParameter)
                {
                    if (SendingParameter == null)
                    {
                        SendingParameter = new BgwSendingParameter();
                    }

                    // A cancelled transfer is reported as a communication failure with a fixed
                    // message.
                    SendingParameter.HttpSendResult = Http.SendFileResult.FailedCommunication;
                    SendingParameter.FehlerMeldung = "Übertragung abgebrochen!";
                }
            }
            else
            {
                // Ablauf, wenn die Ausführung im BackgroundWorker normal endet
                if (e.Result is BgwSendingParameter bgwSendingParameterTemp)
                {
                    if (SendingParameter == null)
                    {
                        SendingParameter = new BgwSendingParameter();
                    }

                    // Fields are copied one by one into the shared object rather than replacing
                    // its reference. If e.Result is not a BgwSendingParameter, SendingParameter
                    // keeps its earlier values.
                    SendingParameter.HttpServerSettings = bgwSendingParameterTemp.HttpServerSettings;
                    SendingParameter.Data = bgwSendingParameterTemp.Data;
                    SendingParameter.HttpSendResult = bgwSendingParameterTemp.HttpSendResult;
                    SendingParameter.IsHttpException = bgwSendingParameterTemp.IsHttpException;
                    SendingParameter.FehlerMeldung = bgwSendingParameterTemp.FehlerMeldung;
                    SendingParameter.SentBytes = bgwSendingParameterTemp.SentBytes;
                    SendingParameter.ReceivedBytes = bgwSendingParameterTemp.ReceivedBytes;
                    SendingParameter.Response = bgwSendingParameterTemp.Response;
                }
            }

            // Closing the form ends ShowDialog in the caller. The FormClosing guard allows this
            // close because IsBusy is already false when RunWorkerCompleted is raised.
            FortschrittFormular.Close();
        }

        /// <summary>
        /// Methode zur Erstellung der Dialogelemente für den Fortschrittvisualisierung.
        /// </summary>
        private void SetProgressResponse(DakotaConstant.Extra.ExtraServerType extraServer, ExtraData response, out BackgroundWorker backgroundWorker, out BgwResponseParameter verarbeitungsParameter)
        {
            // Visual styles are switched on only when there is no owner form.
            // SetCompatibleTextRenderingDefault throws once any window has been created, and the
            // empty catch absorbs that.
            if (FortschrittFormularOwner == null)
            {
                try
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                }
                catch
                {
                    // ignored
                }
            }

            // A new form is built on every call and replaces the shared FortschrittFormular that
            // the completed handlers close.
            FortschrittFormular = new Form();
            FortschrittFormular.SuspendLayout();
            FortschrittFormular.Text = "Verarbeiten von Rückmeldungen";
            // With an owner, the dialog centres on it and stays out of the taskbar; without one,
            // it centres on the screen and gets its own taskbar entry.
            FortschrittFormular.StartPosition = FortschrittFormularOwner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
            FortschrittFormular.FormBorderStyle = FormBorderStyle.FixedSingle;
            FortschrittFormular.ShowInTaskbar = FortschrittFormularOwner == null;
            FortschrittFormular.AutoScaleDimensions = new SizeF(6F, 13F);
            FortschrittFormular.AutoScaleMode = AutoScaleMode.Font;
            FortschrittFormular.BackColor = Color.White;
            FortschrittFormular.ClientSize = new Size(500, 160);
            FortschrittFormular.MinimizeBox = false;
            FortschrittFormular.MaximizeBox = false;
            FortschrittFormular.UseWaitCursor = true;
            FortschrittFormular.Icon = FunktionenCore.DakotaIcon;
            Formular.SystemZeichenSatzSetzen(FortschrittFormular);

            // FortschrittFormular in den Vordergrund
            if (FortschrittFormularOwner == null)
            {
                // Wenn Forms.Owner vorhanden ist ist *BringToFront nicht mehr relvant
                Form tempForm = Application.OpenForms[FortschrittFormular.Name];
                tempForm?.BringToFront();
            }

            var lblInformation = new C1SuperLabel
            {
                Text = "Bitte haben Sie etwas Geduld!<br><br>Die Rückmeldungen der Statusabfrage werden verarbeitet.",
                AutoSize = false,
                Location = new Point(3, 3),
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = Color.White,
                UseWaitCursor = true
            };
            // The label width is the client width minus the form's left and right margins and the
            // label's own left offset. With margins of 3 each that is 500 - 3 - 3 - 3 = 491
            // pixels, at a height of 100.
            lblInformation.Size = new Size(FortschrittFormular.ClientSize.Width - FortschrittFormular.Margin.Left - FortschrittFormular.Margin.Right - lblInformation.Left, 100);

            // Initializers run in order, so Height and Width overwrite the earlier Size. The bar
            // ends up as wide as the label and 22 pixels high, at top 3 + 100 + 3 = 106 below the
            // label. Marquee style shows activity without a percentage.
            var prbFortschritt = new ProgressBar
            {
                Location = new Point(lblInformation.Left, lblInformation.Top + lblInformation.Height + 3),
                Size = new Size(FortschrittFormular.ClientSize.Width - lblInformation.Left, 100),
                Height = 22,
                Width = lblInformation.Width,
                Style = ProgressBarStyle.Marquee,
                MarqueeAnimationSpeed = 50,
                Step = 1,
                UseWaitCursor = true
            };

            FortschrittFormular.Controls.Add(lblInformation);
            FortschrittFormular.Controls.Add(prbFortschritt);

            // Layout was suspended while the controls were added; it is applied once here through
            // PerformLayout.
            FortschrittFormular.ResumeLayout(false);
            FortschrittFormular.PerformLayout();

            // Parameterklasse für den BackgroundWorker bestücken
            verarbeitungsParameter = new BgwResponseParameter
            {
                ExtraServer = extraServer,
                Response = response
            };

            // Klasse für Ausführung im Hintergrund initialisieren
            backgroundWorker = new BackgroundWorker
            {
                WorkerSupportsCancellation = false,
                WorkerReportsProgress = true
            };
            // The worker is only configured here and not started. The caller must run it with
            // RunWorkerAsync and the returned BgwResponseParameter, and BgwResponseCompleted
            // closes FortschrittFormular when it ends.
            backgroundWorker.DoWork += BgwResponseDoWork;
            backgroundWorker.RunWorkerCompleted += BgwResponseCompleted;
        }

        /// <summary>
        /// Methode, die im BackgroundWorker ausgeführt wird.
        /// </summary>
        private void BgwResponseDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // A wrong argument type returns with no result; BgwResponseCompleted then leaves
                // ResponseResult with whatever it already held.
                if (!(e.Argument is BgwResponseParameter bgwResponseParameter))
                {
                    return;
                }

                // StatusabfrageResponseVerarbeiten does the processing and reports a failure text
                // through its out parameter, which travels back together with the result.
                bgwResponseParameter.Ergebnis = StatusabfrageResponseVerarbeiten(bgwResponseParameter.ExtraServer, bgwResponseParameter.Response, out string fehlerMeldung);
                bgwResponseParameter.FehlerMeldung = fehlerMeldung;

                e.Result = bgwResponseParameter;
            }
            catch (Exception ex)
            {
                // Exceptions are caught here and written into the shared ResponseResult, so
                // e.Error stays null and the completed handler sees a normal end with no result.
                if (ResponseResult == null)
                {
                    ResponseResult = new BgwResponseResult();
                }

                ResponseResult.FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "Das Verarbeiten der Rückmeldungen ist nicht möglich! {0}", ex.Message);
            }
        }

        /// <summary>
        /// Methode, die aufgerufen wird, wenn die Ausführung des BackgroundWorker beendet ist.
        /// </summary>
        private void BgwResponseCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // ResponseResult is created on demand, so Ergebnis and FehlerMeldung can be read after
            // every outcome.
            if (ResponseResult == null)
            {
                ResponseResult = new BgwResponseResult();
            }

            if (e.Error != null)
            {
                ResponseResult.Ergebnis = false;
                ResponseResult.FehlerMeldung = e.Error.Message;
            }
            else if (e.Cancelled)
            {
                if (e.Result is BgwResponseParameter)
                {
                    ResponseResult.Ergebnis = false;
                    ResponseResult.FehlerMeldung = "Verarbeitung abgebrochen!";
                }
            }
            else
            {
                // Ablauf, wenn die Ausführung im BackgroundWorker normal endet
                if (e.Result is BgwResponseParameter tempResponseParameter)
                {
                    // A normal end copies the processing outcome. An unhandled exception or a
                    // cancellation sets Ergebnis to false instead.
                    ResponseResult.Ergebnis = tempResponseParameter.Ergebnis;
                    ResponseResult.FehlerMeldung = tempResponseParameter.FehlerMeldung;
                }
            }

            FortschrittFormular.Close();
        }

        /// <summary>
        /// Methode, die bei fehlerhaften chilKatLogs den Text der Methode wieder geradezieht.
        /// </summary>
        private string RemoveChilkatLog(string err)
        {
            // Cuts the text at the first occurrence of "Log" and trims trailing whitespace; null
            // or blank input is returned unchanged. Example: "Connect failed.  LogData ..."
            // becomes "Connect failed.". The match is case-sensitive but not limited to whole
            // words, so "Login failed" becomes empty.
            if (!string.IsNullOrWhiteSpace(err))
            {
                var index = err.IndexOf("Log");
                if (index != -1)
                {
                    err = err.Substring(0, index).TrimEnd();
                }
            }

            return err;
        }

        /// <summary>
        /// Methode zum Abfragen eines Xml-Transport-Headers
        /// </summary>
        private string GetProcedureTransportHeader(DakotaConstant.Extra.ExtraServerType server, string procedure, DakotaConstant.FileType dateiTyp)
        {
            // Only the Solratia server has a configured procedure transport header. Every other
            // server gets an empty string.
            switch (server)
            {
                case DakotaConstant.Extra.ExtraServerType.Solratia:
                    // The header is looked up by procedure code and file type in the configured
                    // eXTra settings for that server.
                    return FunktionenCore.KonfigurationGesamt.DsrvExtraSetting.GetTransportHeaderProcedure(procedure, dateiTyp);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Methode zum Versand einer dakota-Datei. Führt Schritte des XtraGenerator aus und verarbeitet die Antwort weiter.
        /// </summary>
        public bool UebertrageDateiViaHttp(ref GefundeneDatei datei, out Http.SendFileResult sendeErgebnis, out string err)
        {
            // Returns true only when the server confirmed acceptance. sendeErgebnis separately
            // reports whether the transfer took place, so Sent together with false means the file
            // was transmitted but rejected.
            err = string.Empty;

            // ermittle den zu nutzenden eXTra-Server
            DakotaConstant.Extra.ExtraServerType extraServer;
            string extraUrl;
            // Synchronisation data and ordinary eXTra data resolve server and URL from separate
            // configuration sections. Both use characters 1 to 3 of VerfahrensKennung, so "ABCD"
            // gives "BCD", and this requires a code of at least four characters.
            if (datei.UebertragungsArt == UebertragungCore.TransmissionType.SynchronisierungsDaten)
            {
                extraServer = FunktionenCore.KonfigurationGesamt.Synchron.GetExtraServer(datei.VerfahrensKennung.Substring(1, 3), datei.EmpfaengerSynchron);
                extraUrl = FunktionenCore.KonfigurationGesamt.Synchron.GetExtraServerUrlMeldung(extraServer);
            }
            else
            {
                extraServer = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServer(datei.VerfahrensKennung.Substring(1, 3), datei.EmpfaengerNutzer);
                extraUrl = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServerUrlMeldung(extraServer);
            }

            if (extraServer == DakotaConstant.Extra.ExtraServerType.Unknown)
            {
                // Verfahren oder Datenannahmestelle ist unbekannt
                var nutzerVerfahren = "<leer>";
                // For the message only, the procedure code falls back to "<leer>" when
                // VerfahrensKennung is blank or shorter than four characters. The receiver falls
                // back the same way when the receiver field for the transmission type is blank.
                if (!string.IsNullOrWhiteSpace(datei.VerfahrensKennung) && datei.VerfahrensKennung.Length >= 4)
                {
                    nutzerVerfahren = datei.VerfahrensKennung.Substring(1, 3);
                }

                var empfaenger = "<leer>";
                if ((datei.UebertragungsArt == UebertragungCore.TransmissionType.SynchronisierungsDaten && !string.IsNullOrWhiteSpace(datei.EmpfaengerSynchron)) ||
                    (datei.UebertragungsArt == UebertragungCore.TransmissionType.Extra && !string.IsNullOrWhiteSpace(datei.EmpfaengerNutzer)))
                {
                    if (datei.UebertragungsArt == UebertragungCore.TransmissionType.SynchronisierungsDaten)
                    {
                        empfaenger = datei.EmpfaengerSynchron;
                    }
                    else
                    {
                        empfaenger = datei.EmpfaengerNutzer;
                    }
                }

                err = "Der zuständige Kommunikationsserver des Verfahrens \"" + nutzerVerfahren + "\" und der Datenannahmestelle \"" + empfaenger + "\" kann nicht ermittelt werden!";
                // An unresolvable server is reported as a communication failure before any request
                // is built or sent.
                sendeErgebnis = Http.SendFileResult.FailedCommunication;
                return false;
            }

            // Meldung mit den Eckdaten der versendeten Datei füllen
            SetMeldung(ref datei, extraServer, out var meldung);

            // The connection data depend on the request's tracking number, which names the debug
            // log, and on its eXTra type, which selects the endpoint.
            var httpServerSettings = GetHttpServerSettings(extraServer, meldung.TrackingNummer, meldung.ExtraType);
            var responseData = new ExtraData();

            // soll ein Fortschrittsformular angezeit werden
            if (dateiVersand.ZeigeFortschrittsFormularAn)
            {
                // Background-Worker und Parameterübergabeklasse für den Versand initialisieren
                SetProgressSending(meldung, responseData, httpServerSettings, extraServer, null, out var backgroundWorker, out var versandParameter);
                // SendingParameter is set before the dialog opens, so the completed handler fills
                // the same object that this method reads afterwards.
                SendingParameter = versandParameter;

                // Form wird angezeigt => Datei wird versendet
                FortschrittFormular.Shown += (_, _) =>
                {
                    // Mit Parameter wird die Ausführung im Background gestartet
                    backgroundWorker.RunWorkerAsync(versandParameter);
                };

                // Schließen verhindern, solange der Versand läuft
                FortschrittFormular.FormClosing += (_, e) =>
                {
                    // Closing is refused while the worker is busy, so the user cannot dismiss the
                    // dialog in the middle of a transfer.
                    e.Cancel = backgroundWorker.IsBusy;
                };

                // ShowDialog blocks until BgwSendingCompleted closes the form. The worker starts
                // from the Shown event, so it never runs before the dialog is visible.
                FortschrittFormular.ShowDialog(FortschrittFormularOwner);
                sendeErgebnis = SendingParameter.HttpSendResult;
                // Trailing log text is cut from the stored message before it is returned through
                // err.
                SendingParameter.FehlerMeldung = RemoveChilkatLog(SendingParameter.FehlerMeldung);
                err = SendingParameter.FehlerMeldung;
                responseData = SendingParameter.Response;

                // wenn der Versand nicht erfolgreich war => beenden mit false
                if (sendeErgebnis != Http.SendFileResult.Sent)
                {
                    // Only failures flagged as HttpException are written to the server
                    // transmission error log; any other failure just returns false with its
                    // message.
                    if (SendingParameter.IsHttpException)
                    {
                        ProtokolliereExtraServerUebertragungsFehler(extraServer, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis);
                    }

                    return false;
                }
            }
            else
            {
                // ansonsten die Daten synchron versenden
                try
                {
                    // Without a progress form, the request is sent on the calling thread.
                    // SetMeldung builds either an ExtraSyncMeldung or an ExtraMeldung, so the cast
                    // handles the second kind.
                    if (meldung is ExtraSyncMeldung syncMeldung)
                    {
                        responseData = Transfer.SendMeldung(syncMeldung, httpServerSettings);
                    }
                    else
                    {
                        responseData = Transfer.SendMeldung((ExtraMeldung)meldung, httpServerSettings);
                    }
                }
                catch (Exception ex)
                {
                    FunktionenCore.ProgrammLogger.Warn(ex.Message);
                    // Failures are classified as in the worker: HttpException gives
                    // FailedCommunication plus a logged server error, anything else gives
                    // FailedSend. err stays empty on this path.
                    if (ex is HttpException)
                    {
                        ProtokolliereExtraServerUebertragungsFehler(extraServer, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis);
                        sendeErgebnis = Http.SendFileResult.FailedCommunication;
                    }
                    else
                    {
                        sendeErgebnis = Http.SendFileResult.FailedSend;
                    }

                    return false;
                }
                finally
                {
                    // The request's extracted files are removed whether or not sending succeeded;
                    // on the progress path the worker does this instead.
                    DeleteExtraFiles(meldung);
                }
            }

            // A transfer that yields no response object, or a response without a report, counts as
            // a communication failure even though the request was sent.
            if (responseData == null)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Meldung an den {0} ({1}, URL: {2}, Datenannahmestelle: {3}, Verfahren: {4}) wurde übertragen. Die Rückmeldung konnte jedoch nicht empfangen werden!", DakotaConstant.Extra.GetExtraServerBezeichnung(extraServer), meldung.ResponseFile, extraUrl, datei.EmpfaengerNutzer, datei.VerfahrensKennung.Substring(1, 3));
                sendeErgebnis = Http.SendFileResult.FailedCommunication;
                return false;
            }

            // The byte counts use digit grouping according to the format provider.
            FunktionenCore.ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "{0:#,0} Bytes übertragen; {1:#,0} Bytes empfangen", responseData.SentBytes, responseData.ReceivedBytes));

            if (responseData.Report == null)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Meldung an den {0} (URL: {1}, Datenannahmestelle: {2}, Verfahren: {3}) wurde übertragen. Die Rückmeldung enthält jedoch keine Angaben!", DakotaConstant.Extra.GetExtraServerBezeichnung(extraServer), extraUrl, datei.EmpfaengerNutzer, datei.VerfahrensKennung.Substring(1, 3));
                sendeErgebnis = Http.SendFileResult.FailedCommunication;
                return false;
            }

            // Unless the eXTra server debug setting is on, the HTTP log files named by these
            // settings are deleted.
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.Debug)
            {
                DeleteHttpLogFiles(httpServerSettings);
            }

            // weitere Details übernehmen
            ExtraResponseLesen(extraServer, ref datei, responseData);

            // Nutzdatendateinamen aus der Ursprungsmeldung holen und als Ausgabe verwenden
            // zudem die Dateifolge aus der Ursprungsmeldung zu holen und als Datenfolge an die datei zu übergeben
            foreach (var originalPaket in meldung.Packages)
            {
                // Copying package details is skipped when the response carries no package list.
                if (responseData.Packages != null)
                {
                    // Response packages are matched to request packages by an ordinal, exact
                    // comparison of the request tracking number. Each match receives the original
                    // data file name and sequence number, and gets a new DataContainer first if it
                    // has none. Example: the request package "X-1" updates every response package
                    // whose TrackingNummerRequest is exactly "X-1".
                    foreach (var responsePackage in responseData.Packages.Where(responsePackage => string.Compare(originalPaket.TrackingNummer, responsePackage.TrackingNummerRequest, StringComparison.Ordinal) == 0))
                    {
                        responsePackage.DataContainer ??= new DataContainer();

                        responsePackage.DataContainer.DateiName = originalPaket.DataContainer?.DateiName;
                        responsePackage.DateifolgeNummer = originalPaket.DateifolgeNummer;
                    }
                }
            }

            // The response is stored on the file record before the step below may withdraw
            // AnnahmeBestaetigt.
            datei.ExtraInformation.Response = (ExtraData)responseData.Clone();
            if (datei.ExtraInformation.AnnahmeBestaetigt)
            {
                // For synchronisation data, an accepted response is processed further. If that
                // processing fails, acceptance is withdrawn and err holds the reason.
                if (datei.UebertragungsArt == UebertragungCore.TransmissionType.SynchronisierungsDaten)
                {
                    if (!SendenResponseVerarbeiten(extraServer, responseData, datei.UebertragungsArt, extraUrl, out err))
                    {
                        datei.ExtraInformation.AnnahmeBestaetigt = false;
                    }
                }
            }

            var dakotaXml = new DakotaXml(FunktionenCore.ProgrammLogger);
            // Accepted transfers produce a result file and all others an error file, both in the
            // eXTra working directory.
            if (datei.ExtraInformation.AnnahmeBestaetigt)
            {
                dakotaXml.SchreibeErgebnisdatei(responseData, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra);
            }
            else
            {
                // fehlerhaft => Fehlerdatei schreiben
                dakotaXml.SchreibeFehlerdatei(responseData, datei.Dateiname, datei.DateifolgeNummer, datei.AbsenderEigner, datei.EmpfaengerNutzer, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra);
            }

            // When no other message was set, the report text of the response explains the
            // rejection.
            if (!datei.ExtraInformation.AnnahmeBestaetigt && StringExtensions.IsEmpty(err))
            {
                err = responseData.Report?.Text;
            }

            // Sent is returned here even when acceptance was refused, because the exchange itself
            // completed.
            sendeErgebnis = Http.SendFileResult.Sent;
            return datei.ExtraInformation.AnnahmeBestaetigt;
        }

        /// <summary>
        /// Methode zur Erstellung der Daten, die für eine Meldung benötigt werden.
        /// </summary>
        public bool SetMeldung(ref GefundeneDatei datei, DakotaConstant.Extra.ExtraServerType extraServer, out ExtraData data)
        {
            string receiverId;

            // Kommunikationsdaten holen (je nach eXTra-Server Ebene E1 oder E2)
            var id = FunktionenCore.KonfigurationGesamt.Extra.GetKommunikationsDaten(extraServer).Id;
            // Without a communication id for the server, nothing is built: data is null and the
            // method returns false.
            if (id == null)
            {
                data = null;
                return false;
            }

            // Synchronisation data are addressed to EmpfaengerSynchron as an ExtraSyncMeldung, and
            // everything else to EmpfaengerNutzer as an ExtraMeldung. Both are constructed with
            // the active certificate's request id and the communication id.
            if (datei.UebertragungsArt == UebertragungCore.TransmissionType.SynchronisierungsDaten)
            {
                receiverId = datei.EmpfaengerSynchron;
                data = new ExtraSyncMeldung(MapKomServer(extraServer), IsTestData(datei), FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id, id, CharacterEncoding.Unknown, false, false);
            }
            else
            {
                receiverId = datei.EmpfaengerNutzer;
                data = new ExtraMeldung(MapKomServer(extraServer), false, IsTestData(datei), FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id, id, CharacterEncoding.Unknown, true, false, false);
            }

            data.Manufacturer = FunktionenCore.KonfigurationGesamt.DakotaApplication.Manufacturer;
            data.Product = FunktionenCore.KonfigurationGesamt.DakotaApplication.Product;

            // The request gets a new sender tracking number, and the package number below is
            // derived from it.
            data.TrackingNummer = TrackingNumber.GetNumber(1, TrackingNumberType.Sender);

            data.WorkingDirectory = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra;

            // Only the Solratia server gets a procedure header and the eXTra data type for a
            // shipment.
            if (extraServer == DakotaConstant.Extra.ExtraServerType.Solratia)
            {
                data.Procedure = GetProcedureTransportHeader(extraServer, GetProcedure(datei), datei.DateiTyp);
                data.DataType = "http://www.extra-standard.de/datatype/Sendung";
            }

            // The single package describes the data file. Its tracking number uses index
            // Packages.Count + 1 on the request. Because the declared compression is Uncompressed,
            // the plain and compressed lengths are both DateiGroesse, and the encrypted length
            // comes from DateiGroesseVerschluesselt.
            var package = new ExtraData
            {
                NutzdatenDatei = datei.Ausgabepfad,
                DateifolgeNummer = Convert.ToInt32(datei.DateifolgeNummer),
                ReceiverId = receiverId,
                DataEncoding = CharacterEncoding.Unspecified,
                TrackingNummer = TrackingNumber.GetPackageNumber(data.TrackingNummer, data.Packages.Count + 1),
                Procedure = GetProcedure(datei),
                Contacts = new Contacts { SenderContact = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.KontaktEmailAdresse.Adresse },
                DataTransforms = new DataTransforms
                {
                    Length1Plain = datei.DateiGroesse,
                    Length2Compression = datei.DateiGroesse,
                    Length3Encrypted = datei.DateiGroesseVerschluesselt,
                    CompressionAlg = CompressionAlg.Uncompressed,
                    EnryptionAlg = EnryptionAlg.PK_K_E_P_Aes256
                }
            };
            package.DataContainer = new DataContainer
            {
                DateiName = Path.GetFileName(datei.Dateiname),
                Created = new FileInfo(package.NutzdatenDatei).CreationTime
            };

            // The first matching pattern wins, so ExtraSyncMeldung is checked first, and each type
            // adds the package through its own AddPackage.
            switch (data)
            {
                case ExtraSyncMeldung extraSyncMeldung:
                    extraSyncMeldung.AddPackage(package);
                    break;
                case ExtraMeldung extraMeldung:
                    extraMeldung.AddPackage(package);
                    break;
            }

            return true;
        }

        /// <summary>
        /// Methode zur Erstellung der Daten meines <see cref="HttpServerSettings"/>.
        /// </summary>
        private HttpServerSettings GetHttpServerSettings(DakotaConstant.Extra.ExtraServerType extraServer, string trackingNummer, ExtraType extraType)
        {
            // E1 oder E2 wichten
            ExtraKommunikation extraKommunikation;
            // SyncSendung takes its endpoint settings from the synchronisation section and every
            // other type from the eXTra section. In each case the first entry matching the server
            // is used.
            if (extraType == ExtraType.SyncSendung)
            {
                extraKommunikation = FunktionenCore.KonfigurationGesamt.Synchron.KommunikationsEinstellungen.FirstOrDefault(kommunikation => kommunikation.ExtraServer == extraServer);
            }
            else
            {
                extraKommunikation = FunktionenCore.KonfigurationGesamt.Extra.KommunikationsEinstellungen.FirstOrDefault(kommunikation => kommunikation.ExtraServer == extraServer);
            }

            var extraServerEntry = FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer.FirstOrDefault(serverEintrag => serverEintrag.ExtraServer == extraServer);
            // A debug log named after the tracking number, for example "T123_http_Debug.log" in
            // the log directory, is set when debug is enabled in the logger or in the server
            // settings.
            var httpServerSettings = new HttpServerSettings { ConnectionTimeOut = 5 };
            if (FunktionenCore.ProgrammLogger.IsDebugEnabled || FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.Debug)
            {
                httpServerSettings.DebugLogFile = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, string.Format(DakotaConstant.FormatProvider, trackingNummer + "_http_Debug.log"));
            }

            //Zertifikatsschlüsseldatei
            var zertifikatsSchluesselDatei = Path.Combine(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, "UserKeys");
            // The client certificate is expected at <certificate directory>\UserKeys\<request
            // id>.p12 and is used with the decrypted request password.
            zertifikatsSchluesselDatei = Path.Combine(zertifikatsSchluesselDatei, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id + ".p12");

            httpServerSettings.ClientCertFile = zertifikatsSchluesselDatei;
            httpServerSettings.ClientCertPassword = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Kennwort.Unverschluesselt;

            // Meldung and SyncSendung share the Meldung endpoint, while status requests and
            // receipts each have their own URL, port and SSL flag.
            switch (extraType)
            {
                case ExtraType.Meldung:
                case ExtraType.SyncSendung:
                    httpServerSettings.Url = extraKommunikation.Meldung.URI;
                    httpServerSettings.Port = extraKommunikation.Meldung.Port;
                    httpServerSettings.UseSsl = extraKommunikation.Meldung.SSL;
                    break;
                case ExtraType.Statusabfrage:
                    httpServerSettings.Url = extraKommunikation.Statusabfrage.URI;
                    httpServerSettings.Port = extraKommunikation.Statusabfrage.Port;
                    httpServerSettings.UseSsl = extraKommunikation.Statusabfrage.SSL;
                    break;
                case ExtraType.Quittung:
                    httpServerSettings.Url = extraKommunikation.Quittung.URI;
                    httpServerSettings.Port = extraKommunikation.Quittung.Port;
                    httpServerSettings.UseSsl = extraKommunikation.Quittung.SSL;
                    break;
            }

            // The read timeout comes from the general server entry, except for SyncSendung, which
            // uses the Meldung endpoint's own timeout.
            httpServerSettings.ReadTimeOut = extraServerEntry.Timeout;
            if (extraType == ExtraType.SyncSendung)
            {
                httpServerSettings.ReadTimeOut = extraKommunikation.Meldung.TimeOut;
            }

            httpServerSettings.UseSsl = httpServerSettings.Url.StartsWith("https://");

            // Proxy data are filled from the HTTP proxy configuration regardless of the
            // deactivation flag, with the server name and password decrypted.
            httpServerSettings.DeactivateDefaultProxy = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.ProxyDeaktivieren;
            httpServerSettings.Proxy = new SOLRATIA.ExtraGenerator.Datentypen.Proxy
            {
                Server = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.Server.Unverschluesselt,
                Port = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.Port,
                LogOnInformation = new LogOnData
                {
                    User = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.AnmeldeInformation.Benutzername,
                    Password = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.AnmeldeInformation.Kennwort.Unverschluesselt
                }
            };
            // The configured authentication method is mapped one to one onto the generator's
            // enumeration; any value not listed leaves the property at its default.
            switch (FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.HttpProxy.ProxyAuthentifizierungsMethode)
            {
                case Proxy.ProxyAuthMethod.ANONYM:
                    httpServerSettings.Proxy.ProxyAuthMethod = SOLRATIA.ExtraGenerator.Datentypen.Enumeration.ProxyAuthMethod.ANONYMOUS;
                    break;
                case Proxy.ProxyAuthMethod.BASIC:
                    httpServerSettings.Proxy.ProxyAuthMethod = SOLRATIA.ExtraGenerator.Datentypen.Enumeration.ProxyAuthMethod.BASIC;
                    break;
                case Proxy.ProxyAuthMethod.DIGEST:
                    httpServerSettings.Proxy.ProxyAuthMethod = SOLRATIA.ExtraGenerator.Datentypen.Enumeration.ProxyAuthMethod.DIGEST;
                    break;
                case Proxy.ProxyAuthMethod.NTLM:
                    httpServerSettings.Proxy.ProxyAuthMethod = SOLRATIA.ExtraGenerator.Datentypen.Enumeration.ProxyAuthMethod.NTLM;
                    break;
            }

            return httpServerSettings;
        }

        /// <summary>
        /// Hilfsmethode zur Bestimmung des Verfahrenskürzels.
        /// </summary>
        private string GetProcedure(GefundeneDatei datei) => datei.VerfahrensKennung.Substring(1, 3);

        /// <summary>
        /// Hilfsmethode zur Bestimmung ob es sich um eine Testdatei handelt.
        /// </summary>
        private bool IsTestData(GefundeneDatei datei) => datei.Dateiname.StartsWith("T", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Legt die KomServer Instanz fest
        /// </summary>
        /// <param name="extraServer">Der extraServer.</param>
        /// <returns>
        /// KomServerType zugehörig zum extraServer
        /// </returns>
        private KomServerType MapKomServer(DakotaConstant.Extra.ExtraServerType extraServer)
        {
            // Three server types map to their counterparts; every other value, including Unknown,
            // maps to KomServerType.Unknown.
            switch (extraServer)
            {
                case DakotaConstant.Extra.ExtraServerType.Dsrv:
                    return KomServerType.DSrv;
                case DakotaConstant.Extra.ExtraServerType.MailGateway:
                    return KomServerType.MailGW;
                case DakotaConstant.Extra.ExtraServerType.Solratia:
                    return KomServerType.Solratia;
                default:
                    return KomServerType.Unknown;
            }
        }
    }
}
