/*
 * Sends eXTra data to the communication server over HTTP and handles the local files around each
 * transfer. UebertrageDateiViaHttp resolves the server and builds the request. It sends either
 * through a progress form and BackgroundWorker or directly, then validates and stores the response
 * and writes a result or error file to the Extra directory. SetProgressSending and
 * SetProgressResponse build the shared FortschrittFormular and a worker whose DoWork is
 * BgwSendingDoWork or BgwResponseDoWork; they do not start it. BgwSendingDoWork hands its outcome
 * back through e.Result, or through the shared SendingParameter when it fails outside its inner
 * handler. The remaining methods archive, copy and delete sent files, decide on an alternative
 * transfer route, and record unreachable servers in a text file.
 */
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.extraCore;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.FunktionenCore.Services;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Http;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Generator;
using SOLRATIA.ExtraGenerator.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using static SOLRATIA.dakota.Datentypen.Transmission;
using static SOLRATIA.dakota.FunktionenCore.FunktionenCore;
using static SOLRATIA.dakota.Helper.Helper;
using static SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;

namespace SOLRATIA.dakota
{
    public partial class Verarbeiten
    {
        #region BgwSending ---------------------------------------------------

        /// <summary>
        /// Runs on the worker thread that SetProgressSending wires up. It picks the send call from
        /// the runtime type of param.Data, records the outcome and byte counts in param, and
        /// returns that same object to the completed handler through e.Result.
        /// </summary>
        private void BgwSendingDoWork(System.Object? sender, DoWorkEventArgs e)
        {
            try
            {
                // A null argument or one of another type ends the work at once, leaving e.Result
                // null and touching no files.
                if (e.Argument is not BgwSendingParameter param) return;

                // Starts as an empty ExtraData so the finally block and the assignment to
                // param.Response below have an object even when the send call throws.
                ExtraData res = new();

                // The inner handler turns every failure of a send call, including the
                // unsupported-type case below, into a failed transfer instead of letting it reach
                // the outer catch.
                try
                {
                    if (param.Data is ExtraMeldung extraMeldung)
                    {
                        // ExtraMeldung and ExtraSyncMeldung take separate SendMeldung overloads
                        // but end in the same success handling.
                        res = ExtraGeneratorService.SendMeldung(extraMeldung, param.HttpServerSettings);
                    }
                    else if (param.Data is ExtraSyncMeldung extraSyncMeldung)
                    {
                        res = ExtraGeneratorService.SendMeldung(extraSyncMeldung, param.HttpServerSettings);
                    }
                    else if (param.Data is ExtraAnfrage extraAnfrage)
                    {
                        // Only status queries pass through this call. It receives VerzoegerungBis,
                        // which SetProgressSending copies from its verzoegerungBis argument, and
                        // runs before SendAnfrage on the worker thread.
                        StatusanfrageWaitVerzoegerungBis(param.VerzoegerungBis);
                        res = ExtraGeneratorService.SendAnfrage(extraAnfrage, param.HttpServerSettings);
                    }
                    else if (param.Data is ExtraQuittung extraQuittung)
                    {
                        res = ExtraGeneratorService.SendQuittung(extraQuittung, param.HttpServerSettings);
                    }
                    else
                    {
                        // Reached when Data is null or of an unsupported type; the exception
                        // thrown here is caught by the inner catch, so the result is a failed
                        // transfer with this text in FehlerMeldung.
                        if (param == null || param.Data == null)
                            throw new ArgumentNullException("sendingParameter", "Der Parameter für die Übertragung ist ungültig.");
                        throw new ArgumentException($"Der eXTra-Datentyp {param.Data.ExtraType} wird nicht unterstützt!");
                    }
                    // Success and byte counts are recorded only when the send call returned
                    // without throwing; a failed send leaves the counts as they were in param.
                    param.HttpSendResult = SendFileResult.UebertragungErfolgreich;
                    param.SentBytes = res.SentBytes;
                    param.ReceivedBytes = res.ReceivedBytes;
                }
                catch (Exception ex)
                {
                    Logger.LogWarning("{Meldung}", ex);
                    // Stores the full exception text, including the stack trace, not just the
                    // message.
                    param.FehlerMeldung = ex.ToString();
                    // Only these three HTTP transfer exception types set IsHttpException; the send
                    // result is marked as failed on both branches.
                    if (ex is HttpTransferException or HttpTransferRequestException or HttpTransferTaskCanceledException)
                    {
                        param.IsHttpException = true;
                        param.HttpSendResult = SendFileResult.UebertragungFehlgeschlagen;
                    }
                    else
                        param.HttpSendResult = SendFileResult.UebertragungFehlgeschlagen;
                }
                finally
                {
                    // gesendete Datei löschen
                    DeleteExtraFiles(param.Data);

                    // evtl. empfangene Datei löschen
                    DeleteExtraFiles(res);
                }


                // Assigned after the cleanup in the finally block. If the send failed, this is
                // still the empty ExtraData created above.
                param.Response = res;
                e.Result = param;
            }
            catch (Exception ex)
            {
                // Catches what escapes the inner handler, for example an exception thrown by
                // DeleteExtraFiles in the finally block. Because e.Result is not set then, the
                // error text goes into the shared SendingParameter field, which is created first
                // if it is null.
                if (SendingParameter == null)
                    SendingParameter = new BgwSendingParameter();
                SendingParameter.FehlerMeldung = "Der Datenaustausch mit dem Kommunikationsserver ist nicht möglich! " + ex.Message;
            }
        }

        /// <summary>
        /// Verschiebt die Datei in das Archivverzeichnis.
        /// </summary>
        /// <param name="datei">die zu archivierende Datei</param>
        /// <param name="err">true, wenn beim Archivieren ein Fehler aufgetreten ist, ansonsten false</param>
        /// <returns>true, wenn die Datei archiviert worden ist, ansonsten false</returns>
        private bool DateiArchivieren(GefundeneDatei datei, out string err)
        {
            // err stays empty on every path that returns true.
            err = string.Empty;

            // Files resent from the archive and configurations with archiving turned off return
            // true without copying anything, so callers treat both like a finished archive.
            if (datei.NeuversandAusArchiv || !FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.DateienArchivieren)
                return true;

            // Pfad des Archivs
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null || string.IsNullOrWhiteSpace(FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis))
            {
                // The archive lives below the active certificate's directory, so without that
                // directory no archive path can be built and the method fails.
                err = "Das aktive Zertifikat ist nicht korrekt konfiguriert! Das Zertifikatsverzeichnis ist leer.";
                Logger.LogWarning("{Warning}", err);
                return false;
            }

            try
            {
                // The archive folder is certificate directory, "Archiv" and KassenArt. For
                // example, directory C:\Z and KassenArt X give C:\Z\Archiv\X. The target file is
                // Dateiname plus "_" plus Guid, such as "ABC_" followed by the Guid.
                string archivPfad = Path.Combine(FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, "Archiv", datei.KassenArt);
                // If the folder cannot be created, err carries the message from CreateDirectory
                // and nothing is copied.
                if (!Helper.CreateDirectory(archivPfad, out err))
                    return false;

                // Pfad der Archivdatei: Dateiname + "_" + eindeutige GUID
                string pfad = Path.Combine(archivPfad, datei.Dateiname + "_" + datei.Guid);
                // The file is copied, not moved; the source at Ausgabepfad stays in place, and an
                // existing archive file with the same name is overwritten.
                if (!KopiereDatei(datei.Ausgabepfad, pfad, out err))
                    return false;

                // ArchivPfad is set once the main file is copied, so it stays set even if copying
                // the AUF file below fails and the method returns false.
                datei.ArchivPfad = pfad;
                Logger.LogDebug("Datei \"{Quelle}\" unter \"{Ziel}\" archiviert.", datei.Ausgabepfad, pfad);

                // bei IP-Eigner-Xzuf ist immer eine AUF-Datei vorhanden
                string auf = datei.Ausgabepfad + ".AUF";
                // The companion file is Ausgabepfad plus ".AUF" and is archived only when it
                // exists, under the archive name plus ".AUF".
                if (File.Exists(auf))
                {
                    string arcAuf = pfad + ".AUF";
                    if (!KopiereDatei(auf, arcAuf, out err))
                        return false;
                    Logger.LogDebug("AUF-Datei \"{Quelle}\" unter \"{Ziel}\" archiviert.", auf, arcAuf);
                }

                // Runs only after both copies succeeded. An exception from this call lands in the
                // catch below and turns the result into false, although the file has already been
                // archived.
                LoescheArchivierteDateien();

                return true;
            }
            catch (Exception ex)
            {
                // Covers exceptions not turned into an error result by the helpers, such as an
                // invalid path in Path.Combine.
                err = "Fehler beim Archivieren der Datei \"" + datei.Ausgabepfad + "\": " + ex.Message;
                Logger.LogWarning("{Warning}", err);
                return false;
            }
        }

        /// <summary>
        /// Kopiert die Datei von quelle nach ziel. Überschreibt vorhandene Dateien am Ziel
        /// </summary>
        /// <param name="quelle">Pfad zur Datei, die kopiert werden soll</param>
        /// <param name="ziel">Pfad zu der Datei, die erstellt/überschrieben werden soll</param>
        /// <param name="err">Fehlermeldung, falls beim Kopieren ein Fehler auftritt</param>
        /// <returns>True, wenn die Datei kopiert werden konnte, ansonsten false</returns>
        [ExcludeFromCodeCoverage] // dauert lange bei großen Dateien und wird bereits im Integrationstest getestet
        private bool KopiereDatei(string quelle, string ziel, out string err)
        {
            // The error text is empty on success and holds source, target and exception message on
            // failure.
            err = string.Empty;
            try
            {
                // The third argument allows overwriting an existing target. Any exception, such as
                // a missing source, a missing target folder or denied access, becomes a false
                // result with a logged warning.
                File.Copy(quelle, ziel, true);                
                return true;
            }
            catch (Exception e)
            {
                err = $"Datei \"{quelle}\" konnte nicht nach \"{ziel}\" kopiert werden! {e.Message}";
                Logger.LogWarning("{Warning}", err);
                return false;
            }
        }

        /// <summary>
        /// Löscht eine Datei und ggf. deren zugehörige AUF-Datei
        /// </summary>
        /// <param name="datei">GefundeneDatei, dessen Ausgabepfad verwendet wird</param>
        private void DateiLoeschen(GefundeneDatei datei)
        {
            // A null file or a blank Ausgabepfad only logs a warning; nothing is deleted.
            if (datei == null || string.IsNullOrWhiteSpace(datei.Ausgabepfad))
            {
                Logger.LogWarning($"{nameof(DateiLoeschen)} wurde mit ungültigen Parametern aufgerufen.");
                return;
            }

            // Each pair holds the path that is deleted (from Ausgabepfad) and the path shown in
            // the log (from Dateipfad). The second pair covers the ".AUF" companion of both.
            var pfade = new List<(string replyPath, string dispPath)>
                {
                    (datei.Ausgabepfad, datei.Dateipfad),
                    (datei.Ausgabepfad + ".AUF", datei.Dateipfad + ".AUF")
                };

            foreach (var (replyPath, dispPath) in pfade)
            {
                // A missing file, such as an absent AUF companion, is skipped without a warning. A
                // failed delete is only logged and never thrown to the caller.
                if (File.Exists(replyPath))
                {
                    if (!Helper.LoescheDatei(replyPath, out string info))
                        Logger.LogWarning("Datei \"{Datei}\" konnte nicht gelöscht werden: {Fehler}", dispPath, info);
                    else
                        Logger.LogDebug("Datei \"{Datei}\" gelöscht", dispPath);
                }
            }
        }

        /// <summary>
        /// Protokolliert Fehler bei der Übertragungen an den Extra-Server insbesondere
        /// Fehlversuche bei der Übertragung in das Extra-Logverzeichnis
        /// </summary>
        /// <param name="extraServer">Extra-Server</param>
        /// <param name="verzeichnis">Verzeichnis-Konfiguration des Kassenverfahrens</param>
        private void ProtokolliereExtraServerUebertragungsFehler(ExtraServerType extraServer, Verzeichnis verzeichnis)
        {
            // ExtraInfo is used when it is set; otherwise the log file goes into the Extra
            // directory.
            string zielVerzeichnis = verzeichnis.ExtraInfo.IsEmpty() ? verzeichnis.Extra : verzeichnis.ExtraInfo;

            // If the directory cannot be created, the failure is only logged and no entry is
            // written.
            if (!Helper.CreateDirectory(zielVerzeichnis, out string info))
            {
                Logger.LogWarning("{Warning}", info);
                return;
            }

            string logFile = Path.Combine(zielVerzeichnis, "KomMalFunc.txt");
            // The external short code of the server starts the line; the lookup below uses it to
            // find that server's earlier entry.
            string kuerzel = GetExtraServerKuerzelExtern(extraServer);
            // Produces a line of the form "<code> war am dd.MM.yyyy um HH:mm:ss nicht erreichbar"
            // using the local time.
            string neueZeile = $"{kuerzel} war am {DateTime.Now:dd.MM.yyyy} um {DateTime.Now:HH:mm:ss} nicht erreichbar";
            try
            {
                // An empty file is created first so that ReadAllLines below always has a file to
                // read.
                if (!File.Exists(logFile))
                {
                    File.WriteAllText(logFile, string.Empty, System.Text.Encoding.UTF8);
                }

                var zeilen = File.ReadAllLines(logFile, System.Text.Encoding.UTF8).ToList();

                // Finds the first line that starts with the short code, ignoring case, so each
                // server keeps one line holding its latest failure time instead of a growing list.
                int index = zeilen.FindIndex(z => z.StartsWith(kuerzel, StringComparison.OrdinalIgnoreCase));

                if (index >= 0)
                {
                    // Bestehender Eintrag → aktualisieren
                    zeilen[index] = neueZeile;
                }
                else
                {
                    // Neuer Eintrag → am Ende anhängen
                    zeilen.Add(neueZeile);
                }

                // The whole file is rewritten with the updated list, replacing its previous
                // content.
                File.WriteAllLines(logFile, zeilen, System.Text.Encoding.UTF8);
            }
            catch (IOException ex)
            {
                // IO, access and all other errors are only logged; a failure to write this log
                // never reaches the caller.
                Logger.LogWarning(ex, "Zugriff auf \"{Datei}\" fehlgeschlagen!", logFile);
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.LogWarning(ex, "Kein Zugriff auf \"{Datei}\"!", logFile);
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "Fehler beim Schreiben in \"{Datei}\"", logFile);
            }
        }

        /// <summary>
        /// Prüft, ob die Datei alternativ übertragen werden soll.
        /// </summary>
        /// <param name="datei">Datei, die alternativ übertragen werden soll</param>
        /// <param name="uebertragen">true, wenn erfolgreich über die konfigurierte Übertragungsart übertragen wurde, ansonsten false</param>
        /// <param name="uebertragungsArtIstAlternativ">true, wenn der Versuch einer alternativen Übertragung bereits fehlgeschlagen ist, ansonsten false</param>
        /// <param name="owner">Formular, zu dem die Dialoge gehört</param>
        /// <param name="uebertragungAbbrechen">true, wenn die gesamte Übertragung abgebrochen werden soll, ansonsten false</param>
        /// <returns>true wenn die Datei alternativ übertragen werden soll, ansonsten false</returns>
        private bool SendeAlternativ(GefundeneDatei datei, bool uebertragen, bool uebertragungsArtIstAlternativ, IWin32Window owner, out bool uebertragungAbbrechen)
        {
            // The abort flag is set only by the Cancel button in dialog mode below.
            uebertragungAbbrechen = false;

            // A technical error in a synchronous transfer rules out the alternative route before
            // any other check.
            if (IsSynchronousTechnicalError)
            {
                Logger.LogDebug(nameof(IsSynchronousTechnicalError));
                return false;
            }

            // A content error in a synchronous transfer that has not yet gone the alternative way
            // returns true at once, before the configured cut-off date and the program mode are
            // checked.
            if (IsSynchronousContentError && !uebertragungsArtIstAlternativ)
            {
                Logger.LogDebug(nameof(IsSynchronousContentError));
                return true;
            }

            // A synchronous file with neither error flag set never switches to the alternative
            // route.
            if (!IsSynchronousContentError && !IsSynchronousTechnicalError && datei.UebertragungsArt == TransmissionType.Synchron)
                return false;

            // No alternative when the file was already sent, an alternative attempt already
            // failed, no alternative type is set, the alternative equals the primary type, or no
            // transfer attempt has been counted yet.
            if (uebertragen || uebertragungsArtIstAlternativ || datei.UebertragungsArtAlternativ == TransmissionType.Unbekannt || datei.UebertragungsArt == datei.UebertragungsArtAlternativ || datei.UebertragungsVersuche < 1)
                return false;

            // When e-mail sending is no longer allowed, the cut-off date is logged only if
            // AlternativeVersandartPerEmailBis holds a date; the result is false either way.
            if (!AlternativeVersandartPerEmailZuleassig())
            {
                if (FunktionenCore.FunktionenCore.KonfigurationGesamt.DefaultWerte.AlternativeVersandartPerEmailBis is DateTime dt)
                {
                    string versandart = GetShortDescription(datei.UebertragungsArtAlternativ);
                    Logger.LogInformation("Der alternative Versand per {VersandArt} darf seit {BisDatum} nicht mehr genutzt werden", versandart, dt);
                }
                return false;
            }

            // In execute mode no dialog is shown; the program argument alone decides.
            if (ProgrammArgumente.IsExecuteModus)
                return ProgrammArgumente.SendePerEmailWennExtraFehlschlaegt;

            if (ProgrammArgumente.IsDialogModus)
            {
                // Versand per Email

                string art = GetShortDescription(datei.UebertragungsArtAlternativ);
#pragma warning disable IDE0059
                string caption = MessageBoxService.Caption;
#pragma warning restore IDE0059
                string message;

                DialogResult res;
                // A normal file gets Yes/No/Cancel, where Cancel stops the whole transfer. A file
                // resent from the archive gets only Yes/No, so it cannot trigger the abort.
                if (!datei.NeuversandAusArchiv)
                {
                    string uebArt = GetShortDescription(datei.UebertragungsArt);
                    message = $"Die Übertragung an den {uebArt} ist nicht möglich!{Environment.NewLine}" + $"Soll die Datei alternativ per {art} übertragen werden?" + $"{Environment.NewLine}" + $"{Environment.NewLine}Wenn Sie \"Abbrechen\" auswählen, wird die gesamte Übertragung abgebrochen.";
                    res = MessageBoxService.Show(owner, MessageBoxIcon.Question, message, MessageBoxButtons.YesNoCancel);
                }
                else
                {
                    message = $"Die Übertragung an den Kommunikationsserver ist nicht möglich!{Environment.NewLine}" + $"Soll die Datei alternativ per {art} übertragen werden?";
                    res = MessageBoxService.Show(owner, MessageBoxIcon.Question, message, MessageBoxButtons.YesNo);
                }

                // Cancel sets the abort flag and returns false, so the caller should stop the
                // transfer and not send this file by the alternative route.
                if (res == DialogResult.Cancel)
                {
                    uebertragungAbbrechen = true;
                    return false;
                }

                // Only Yes asks for the alternative route; No or any other dialog result gives
                // false.
                return res == DialogResult.Yes;
            }

            // Neither execute nor dialog mode: no alternative transfer.
            return false;
        }

        /// <summary>
        /// Vorbereitung des BackgroundWorkers für die Fort­schritts­an­zeige beim Abholen von Rückmeldungen
        /// </summary>
        /// <param name="extraServer">Extra-Server, von dem die Rückmeldung abgeholt wird</param>
        /// <param name="response">Rückmeldung</param>
        /// <param name="extraProfil">das Extra-Profil</param>
        /// <param name="backgroundWorker">der zu initialisierende BackgroundWorker</param>
        /// <param name="verarbeitungsParameter">der für den BackgroundWorker zu initialisierende Übertragungsparameter</param>
        private void SetProgressResponse(ExtraServerType extraServer, ExtraData response, ExtraProfilType extraProfil, out BackgroundWorker backgroundWorker, out BgwResponseParameter verarbeitungsParameter)
        {
            #region Formular & BackgroundWorker initialisieren -----------------

            // Da im DLL kein Default-Construktor in der Application::Startup() ausgeführt wird, muss es hier noch mal wiederholt werden.
            if (FortschrittFormularOwner == null)
            {
                // EnableVisualStyles() and SetCompatibleTextRenderingDefault() müssen vor dem Aufruf von Application.Run() aufgerufen werden!
                // Aber NUR beim ersten Aufruf! Dieser Aufruf wird auch mehrfach benutzt, z.B. beim Anzeigen von Fehlermeldungen
                try
                {
                    // SetCompatibleTextRenderingDefault throws once a window has been created in
                    // the process. The empty catch lets repeated calls go on to build the form.
                    System.Windows.Forms.Application.EnableVisualStyles();
                    System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                }
                catch
                {
                    // ignore
                }
            }

            // Replaces the shared FortschrittFormular without showing it. Without an owner it
            // opens centred on screen and appears in the taskbar; with an owner it centres on the
            // parent and stays out of the taskbar.
            FortschrittFormular = new Form()
            {
                Text = "Verarbeiten von Rückmeldungen",
                // Wenn owner == null, dann ist die xmvfybur.exe das aufrufende Programm oder es handelt sich um eine asynchronen Übertragung.
                StartPosition = FortschrittFormularOwner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent,
                FormBorderStyle = FormBorderStyle.FixedSingle,
                ShowInTaskbar = FortschrittFormularOwner == null,
                ClientSize = new Size(500, 160),
                MinimizeBox = false,
                MaximizeBox = false,
                UseWaitCursor = true,
                BackColor = Color.White,
                Icon = DakotaIcon,
                AutoScaleMode = AutoScaleMode.Font,
                AutoScaleDimensions = new SizeF(6, 13)
            };
            FormularHelper.SystemZeichenSatzSetzen(FortschrittFormular);

            // Prüfung ist erforderlich, Formular-Name muss eindeutig in der Application::OpenForms sein!
            if (FortschrittFormularOwner == null)
            {
                // Looks up an already open form with the same Name and brings it to the front; the
                // new form is not shown at this point.
                var form = Application.OpenForms[FortschrittFormular.Name];
                form?.BringToFront();
            }
            // Layout is suspended while the two controls are added and resumed with a single
            // PerformLayout below.
            FortschrittFormular.SuspendLayout();

            // The label leaves a 3-pixel margin on each side: with the 500-pixel client width it
            // starts at x = 3 and is 494 pixels wide.
            Label Label1 = new()
            {
                Text = "Bitte haben Sie etwas Geduld!\n\nDie Rückmeldungen der Statusabfrage werden verarbeitet.",
                AutoSize = false,
                Location = new Point(3, 3),
                Size = new Size(FortschrittFormular.ClientSize.Width - 6, DefaultMaximumPackages),
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = Color.White,
                UseWaitCursor = true
            };

            // Placed 3 pixels below the label with the same width. Marquee style shows ongoing
            // activity rather than a percentage, because the length of the work is not known.
            ProgressBar ProgressBar1 = new()
            {
                Location = new Point(Label1.Left, Label1.Bottom + 3),
                Size = new Size(Label1.Width, 22),
                Style = ProgressBarStyle.Marquee,
                MarqueeAnimationSpeed = 50,
                Step = 1,
                UseWaitCursor = true
            };

            FortschrittFormular.Controls.Add(Label1);
            FortschrittFormular.Controls.Add(ProgressBar1);
            FortschrittFormular.ResumeLayout(false);
            FortschrittFormular.PerformLayout();

            #endregion Formular & BackgroundWorker initialisieren -------------

            // die zu übergebenden benötigten Parameter initialisieren
            verarbeitungsParameter = new BgwResponseParameter
            {
                ExtraServer = extraServer,
                Response = response,
                ExtraProfil = extraProfil
            };

            // Cancellation is turned off and progress reporting is on. The worker is only created
            // and wired; its handlers are BgwResponseDoWork and BgwResponseCompleted.
            backgroundWorker = new()
            {
                WorkerSupportsCancellation = false,
                WorkerReportsProgress = true,
            };
            backgroundWorker.DoWork += BgwResponseDoWork;
            backgroundWorker.RunWorkerCompleted += BgwResponseCompleted;
        }

        /// <summary>
        /// Vorbereitung des BackgroundWorkers für die Fort­schritts­an­zeige beim Übertragen einer Meldung
        /// </summary>
        /// <param name="data">Extra-Daten</param>
        /// <param name="response">Rückmeldung</param>
        /// <param name="extraServer">der Extra-Server, zu dem gesendet wird</param>
        /// <param name="httpServerSettings">die HTTP Server-Einstellung für die zu verwendende Extra-Webschnittstelle</param>
        /// <param name="backgroundWorker">der zu initialisierende BackgroundWorker</param>
        /// <param name="versandParameter">der für den BackgroundWorker zu initialisierende Übertragungsparameter</param>
        private void SetProgressSending(ExtraData data, ExtraData response, HttpServerSettings? httpServerSettings, ExtraServerType extraServer, DateTime? verzoegerungBis, out BackgroundWorker backgroundWorker, out BgwSendingParameter versandParameter)
        {
            #region Formular & BackgroundWorker initialisieren -----------------

            // Da im DLL kein Default-Construktor in der Application::Startup() ausgeführt wird, muss es hier noch mal wiederholt werden.
            if (FortschrittFormularOwner == null)
            {
                // EnableVisualStyles() and SetCompatibleTextRenderingDefault() müssen vor dem Aufruf von Application.Run() aufgerufen werden!
                // Aber NUR beim ersten Aufruf! Dieser Aufruf wird auch mehrfach benutzt, z.B. beim Anzeigen von Fehlermeldungen
                try
                {
                    // Same guard as in SetProgressResponse: the empty catch lets the form be built
                    // even when visual styles can no longer be switched in this process.
                    System.Windows.Forms.Application.EnableVisualStyles();
                    System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                }
                catch
                {
                    // ignore
                }
            }

            // Builds the sending form the same way as SetProgressResponse, with its own title, and
            // again stores it in the shared FortschrittFormular.
            FortschrittFormular = new Form()
            {
                Text = "Datenaustausch mit dem Kommunikationsserver",
                // Wenn owner == null, dann ist die xmvfybur.exe das aufrufende Programm oder es handelt sich um eine asynchronen Übertragung.
                StartPosition = FortschrittFormularOwner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent,
                FormBorderStyle = FormBorderStyle.FixedSingle,
                ShowInTaskbar = FortschrittFormularOwner == null,
                ClientSize = new Size(500, 160),
                MinimizeBox = false,
                MaximizeBox = false,
                UseWaitCursor = true,
                BackColor = Color.White,
                Icon = DakotaIcon,
                AutoScaleMode = AutoScaleMode.Font,
                AutoScaleDimensions = new SizeF(6, 13)
            };
            FormularHelper.SystemZeichenSatzSetzen(FortschrittFormular);

            // Prüfung ist erforderlich, Formular-Name muss eindeutig in der Application::OpenForms sein!
            if (FortschrittFormularOwner == null)
            {
                var form = Application.OpenForms[FortschrittFormular.Name];
                form?.BringToFront();
            }
            FortschrittFormular.SuspendLayout();

            // The text follows data.ExtraType: Meldung and SyncMeldung show "Meldungen",
            // Statusanfrage shows "eine Statusabfrage", and any other type shows "Quittungen". The
            // server name in the text is the only use of extraServer in this method.
            Label Label1 = new()
            {
                Text = "Bitte haben Sie etwas Geduld!\n\n" +
                    $"{GetSystemVerzeichnis.Variante.Name} überträgt {(data.ExtraType is ExtraType.Meldung or ExtraType.SyncMeldung ? "Meldungen" : data.ExtraType == ExtraType.Statusanfrage ? "eine Statusabfrage" : "Quittungen") }" +
                    $" an den {GetExtraServerBezeichnung(extraServer)}!\n\n" +
                    "Dieser Vorgang kann mehrere Minuten dauern.",
                AutoSize = false,
                Location = new Point(3, 3),
                Size = new Size(FortschrittFormular.ClientSize.Width - 6, DefaultMaximumPackages),
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = Color.White,
                UseWaitCursor = true
            };

            // Same layout as in SetProgressResponse: 3 pixels below the label, label width,
            // marquee style.
            ProgressBar ProgressBar1 = new()
            {
                Location = new Point(Label1.Left, Label1.Bottom + 3),
                Size = new Size(Label1.Width, 22),
                Style = ProgressBarStyle.Marquee,
                MarqueeAnimationSpeed = 50,
                Step = 1,
                UseWaitCursor = true
            };

            FortschrittFormular.Controls.Add(Label1);
            FortschrittFormular.Controls.Add(ProgressBar1);
            FortschrittFormular.ResumeLayout(false);
            FortschrittFormular.PerformLayout();

            #endregion Formular & BackgroundWorker initialisieren -------------

            // die zu übergebenden benötigten Parameter initialisieren
            versandParameter = new BgwSendingParameter
            {
                Data = data,
                Response = response,
                HttpServerSettings = httpServerSettings,
                VerzoegerungBis = verzoegerungBis
            };

            // BgwSendingDoWork receives versandParameter as its argument. The Response passed in
            // here is replaced by the send result when DoWork finishes its inner handling.
            backgroundWorker = new()
            {
                WorkerSupportsCancellation = false,
                WorkerReportsProgress = true
            };
            backgroundWorker.DoWork += BgwSendingDoWork;
            backgroundWorker.RunWorkerCompleted += BgwSendingCompleted;
        }
        #endregion BgwSending ------------------------------------------------

        /// <summary>
        /// Returns true only when ExtraInformation.AnnahmeBestaetigt holds at the end. Every early
        /// false return leaves the reason in err, and only a failed request build throws.
        /// </summary>
        public bool UebertrageDateiViaHttp(GefundeneDatei datei, out string err)
        {
            // If no server can be determined for the file, it returns false with the error from
            // TryGetExtraServer before any request is built.
            if (!TryGetExtraServer(datei, out ExtraServerType extraServer, out string destHost, out err))
                return false;

            // Anfrage / Meldung bauen
            ExtraData data = ExtraRequestBuilderService.BuildMeldungRequest(datei, extraServer) ?? throw new InvalidOperationException("Die eXTra-Meldung konnte nicht erstellt werden!");

            // The HTTP settings depend on the server and on the TrackingNummer and ExtraType of
            // the request just built, so they must be read after BuildMeldungRequest.
            HttpServerSettings httpServerSettings = ExtraRequestBuilderService.GetHttpServerSettings(extraServer, data.TrackingNummer, data.ExtraType);

            // UebertragungsVersuche leads the log line, for example "2. Übertragungsversuch von
            // ...".
            Logger.LogInformation("{Versuch}. Übertragungsversuch von \"{Dateiname}\" per {UebertragungsArt} an {EmpfaengerPhysikalisch} ({ExtraServer}, {Url})",
                datei.UebertragungsVersuche, datei.Dateiname, GetShortDescription(datei.UebertragungsArt),
                datei.EmpfaengerPhysikalisch, GetExtraServerBezeichnung(extraServer), httpServerSettings.Url);

            ExtraData? response;

            // Sende-/Wartedialog (inkl. Event-Handling) kapseln
            if (DateiVersand.ZeigeFortschrittsFormularAn)
            {
                // With the progress form the send runs through the background worker; otherwise it
                // runs on the calling thread. Both paths return false with err set on failure.
                if (!TrySendWithProgress(extraServer, data, httpServerSettings, out response, out err))
                    return false;
            }
            else
            {
                if (!TrySendDirect(data, httpServerSettings, extraServer, out response, out err))
                    return false;
            }

            // Byte counts use German grouping, so 1234567 is logged as "1.234.567"; a null
            // response logs empty values.
            Logger.LogInformation("{SentBytes} Bytes übertragen; {ReceivedBytes} Bytes empfangen", response?.SentBytes.ToString("N0", System.Globalization.CultureInfo.GetCultureInfo("de-DE")), response?.ReceivedBytes.ToString("N0", System.Globalization.CultureInfo.GetCultureInfo("de-DE")));

            // Response validieren (Extra-Typ, Authentizität, Fehlermeldung, Nachrichtendaten)
            if (!ValidResponse(response, destHost, datei, extraServer, out err) || response == null)
                return false;

            // temporären Ordner vom Request- bzw. Response-Temp löschen
            DeleteHttpLogFiles(httpServerSettings);

            // Erfolg: Antwort lesen und in Extra-Verzeichnis schreiben
            ExtraResponseLesen(extraServer, datei, response);

            // TransmitLog-Response-Pakete aktualisieren
            UpdateResponsePackages(data, response);

            // ExtraInformation is created when missing so the response and the acceptance flag
            // have somewhere to be stored.
            datei.ExtraInformation ??= new();
            datei.ExtraInformation.Response = (ExtraData)response.Clone();

            // Only a confirmed synchronous transfer runs this further processing. If it fails, the
            // confirmation is withdrawn, so the error file below is written, err comes from
            // SendenResponseVerarbeiten, and the method returns false.
            if (datei.ExtraInformation.AnnahmeBestaetigt && datei.UebertragungsArt == TransmissionType.Synchron)
            {
                if (!SendenResponseVerarbeiten(extraServer, response, datei.UebertragungsArt, destHost, out err))
                {
                    datei.ExtraInformation.AnnahmeBestaetigt = false;
                }
            }

            // Erfolg/Fehler in Extra-Verzeichnis schreiben
            var xml = new DakotaXml(ServiceProvider.GetRequiredService<ILogger<DakotaXml>>(), Helper);
            // A confirmed transfer writes the result file into the Extra directory; otherwise the
            // error file, with name, sequence number, sender and receiver, goes into the same
            // directory.
            if (datei.ExtraInformation.AnnahmeBestaetigt)
            {
                xml.SchreibeErgebnisdatei(response, FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra);
            }
            else
            {
                xml.SchreibeFehlerdatei(response, datei.Dateiname, datei.DateifolgeNummer, datei.AbsenderEigner,
                    datei.EmpfaengerNutzer, FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra);
            }

            // Fills err only when no earlier step set it: the server report text, or "unbekannt"
            // when the response has no report.
            if (!datei.ExtraInformation.AnnahmeBestaetigt && string.IsNullOrWhiteSpace(err))
            {
                err = response.Report?.Text ?? "unbekannt";
            }

            return datei.ExtraInformation.AnnahmeBestaetigt;
        }

        /// <summary>
        /// PKCS7 and NONE map directly; any other value, including enum members added later,
        /// becomes Unbekannt.
        /// </summary>
        private EncryptionType MapEncryptionAlg(EnryptionAlg enryptionAlg)
        {
            return enryptionAlg switch
            {
                EnryptionAlg.PKCS7 => EncryptionType.PKCS7,
                EnryptionAlg.NONE => EncryptionType.Unverschluesselt,
                _ => EncryptionType.Unbekannt
            };
        }
    }
}
