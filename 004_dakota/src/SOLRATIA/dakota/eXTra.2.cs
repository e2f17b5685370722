/*
 * Builds eXTra request files for receipts, status queries and report packages, then posts them
 * over HTTP to one of four server kinds: KomServer, DSRV, DSVV or euBP. Each public Versende
 * method follows the same steps. It stores the target server in the shared eXTraServer property
 * and checks the caller-set Zertifikat, KonfigurationGesamt, Crypt and VerfahrensPraefix through
 * ExtraParameterGueltig. It loads the matching server and communication entries into
 * KommunikationsEinstellungen and ServerEinstellungen, and a per-server builder writes the request
 * file. Senden then transmits it, either directly on the calling thread or through a modal
 * progress form whose BackgroundWorker hands its outcome back via BackgroundVersandErgebnis. When
 * a send fails, request and response files are deleted unless the debug setting is on.
 */
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Konstanten;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static SOLRATIA.dakota.Konstanten.eXTra;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Meldungen an den Extra-Server senden.
    /// </summary>
    public class eXTra : IeXTraVersand
    {
        /// <summary>
        /// Static, so each constructor call replaces the logger seen by every instance of this
        /// class. Besides info and warning output, Senden asks it for IsDebugEnabled to decide
        /// whether the HTTP layer writes a detail log file.
        /// </summary>
        private static Logger Logger { get; set; }

        /// <summary>
        /// Initialisiert „eXTra“.
        /// </summary>
        /// <param name="logger"></param>
        public eXTra(Logger logger)
        {
            // The constructor only stores the logger. Before any Versende call, the caller must
            // set Zertifikat, KonfigurationGesamt, Crypt and VerfahrensPraefix, because
            // ExtraParameterGueltig rejects the call when one of the first three is null or the
            // prefix is the value 0.
            Logger = logger;
        }

        /// <summary>
        /// Liefert oder setzt den Server
        /// </summary>
        private eXTraServerTyp eXTraServer { get; set; }

        /// <summary>
        /// Setzt oder liefert das Verfahrens-Präfix.
        /// </summary>
        /// <remarks>
        /// Das hier gesetzte Verfahrens-Präfix gilt für alle eXTra-Meldungen.
        /// </remarks>
        public VerfahrensPraefixEnum VerfahrensPraefix { private get; set; }

        /// <summary>
        /// Serverkonfiguration
        /// </summary>
        private ExtraServerEintrag ServerEinstellungen { get; set; }

        /// <summary>
        /// Kommunikationskonfiguration
        /// </summary>
        private eXTraKommunikation KommunikationsEinstellungen { get; set; }

        /// <summary>
        /// Setzt bzw. liefert das Zertifikat.
        /// </summary>
        public Zertifikat Zertifikat { private get; set; }

        /// <summary>
        /// Setzt bzw. liefert die Konfiguration.
        /// </summary>
        public KonfigurationCore.KonfigurationGesamt KonfigurationGesamt { private get; set; }

        /// <summary>
        /// Liefert bzw. setzt die Kryptographie-Schnittstelle.
        /// </summary>
        public ICryptCore Crypt { private get; set; }

        /// <summary>
        /// Liefert bzw. legt das Formular fest, über das das Fortschritts-Formular angezeigt wird.
        /// </summary>
        public IWin32Window FortschrittFormularOwner { private get; set; }

        /// <summary>
        /// Setzt / liefert, ob das Fortschrittsformular beim Senden von Meldungen angezeigt werden soll.
        /// </summary>
        public bool ZeigeFortschrittsFormularAn { private get; set; }

        #region Hintergrund-Versand

        /// <summary>
        /// Liefert oder setzt das Versandergebnis.
        /// </summary>
        private BackgroundWorkerVersandErgebnis BackgroundVersandErgebnis { get; set; }

        /// <summary>
        /// Methode, die beim Benutzen des BackgroundWorkers im DoWork-Ereignis aufgerufen wird.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on the BackgroundWorker's pool thread. All inputs arrive in e.Argument,
            // prepared by StelleFortschrittFormularEin on the calling thread. The outcome goes
            // back through e.Result to BackgroundWorkerRunWorkerCompleted, which copies it into
            // BackgroundVersandErgebnis for Senden to read after the dialog closes.
            try
            {
                var parameter = e.Argument as BackgroundWorkerVersandParameter;
                // An argument of any other type makes the as-cast yield null. The method then
                // returns with e.Result unset, so the completion handler's pattern match copies
                // nothing.
                if (parameter == null)
                {
                    return;
                }
                // Polls in 250 ms steps until the requested start time is reached. Because this
                // happens on the worker thread, the progress form stays visible and responsive
                // while waiting. VersendeQuittungen and VersendeMeldeDateien pass DateTime.Now as
                // start time, which has already passed by the time DoWork runs, so the loop body
                // is skipped. A start time 1 s ahead gives about four sleeps.
                while (DateTime.Now < parameter.StartZeit)
                {
                    System.Threading.Thread.Sleep(250);
                }

				// A fresh Http instance per send, so the BytesGesendet and BytesEmpfangen values
				// read after the call come from this instance's exchange.
				var httpClient = new Http();

				// Same argument list as the direct call in Senden: two nulls, NoAuth, the request
				// and response file paths, the proxy found for the URL, the log file path, and the
				// certificate file with its password. The last two are empty strings when the
				// endpoint needs no handshake, because Senden only fills them in for handshake
				// connections.
				parameter.Ergebnis = httpClient.SendBinaryRequest(parameter.Url,
					parameter.Port, parameter.Ssl, parameter.TimeOut,
                    null, null, Http.HttpAuthentifizierungsMethodeEnum.NoAuth,
					parameter.RequestDatei, parameter.ResponseDatei,
					parameter.Proxy, parameter.LogDatei,
					parameter.ZertifikatsDateiFuerAuthentifizierung, parameter.Kennwort.Unverschluesselt, out var err);
				// The result code, error text and byte counts are written onto the parameter
				// object itself. The object is then returned as e.Result, which is the only
				// channel by which these values reach BackgroundWorkerRunWorkerCompleted.
				parameter.FehlerMeldung = err;
                parameter.BytesGesendet = httpClient.BytesGesendet;
                parameter.BytesEmpfangen = httpClient.BytesEmpfangen;
                e.Result = parameter;
            }
            catch (Exception ex)
            {
                // This catch sets the message and marks the send as failed. e.Result stays null, so
                // RunWorkerCompleted copies no byte counts, and e.Error stays null because the
                // exception is handled here.
                if (BackgroundVersandErgebnis == null)
                {
                    // The shared result object is created lazily, so this branch may be the first
                    // to need it. The completion handler applies the same null check before
                    // writing.
                    BackgroundVersandErgebnis = new BackgroundWorkerVersandErgebnis();
                }
                BackgroundVersandErgebnis.Ergebnis = Http.SendFileResult.Failure;
                BackgroundVersandErgebnis.FehlerMeldung = string.Format(StringHelper.FormatProvider, "Der Datenaustausch mit dem Kommunikationsserver ist nicht möglich! {0}", ex.Message);
            }
        }

        /// <summary>
        /// Methode, die beim Benutzen des BackgroundWorkers im RunWorkerCompleted-Ereignis aufgerufen wird.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundWorkerRunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // BackgroundVersandErgebnis lives on the instance and is reused across sends. Each
            // branch below overwrites only the fields it knows about.
            if (BackgroundVersandErgebnis == null)
            {
                BackgroundVersandErgebnis = new BackgroundWorkerVersandErgebnis();
            }
            // Error is tested before Result is touched, because RunWorkerCompletedEventArgs.Result
            // throws when the worker ended with an exception. Error is only set for exceptions
            // that escape DoWork, since DoWork catches its own and records them directly.
            if (e.Error != null)
            {
                BackgroundVersandErgebnis.Ergebnis = Http.SendFileResult.Failure;
                BackgroundVersandErgebnis.FehlerMeldung = e.Error.Message;
            }
            else if (e.Cancelled)
            {
                if (e.Result is BackgroundWorkerVersandParameter)
                {
                    BackgroundVersandErgebnis.Ergebnis = Http.SendFileResult.Failure;
                    BackgroundVersandErgebnis.FehlerMeldung = "Übertragung abgebrochen!";
                }
            }
            else
            {
                // The pattern match also handles a null e.Result, which comes from DoWork's early
                // return or its catch block. In that case nothing is copied, and any failure text
                // written by the catch stays in place for Senden.
                if (e.Result is BackgroundWorkerVersandParameter result)
                {
                    BackgroundVersandErgebnis.Ergebnis = result.Ergebnis;
                    BackgroundVersandErgebnis.FehlerMeldung = result.FehlerMeldung;
                    BackgroundVersandErgebnis.BytesGesendet = result.BytesGesendet;
                    BackgroundVersandErgebnis.BytesEmpfangen = result.BytesEmpfangen;
                }
            }

            // Closing the dialog ends the blocking ShowDialog call in Senden, which then reads
            // BackgroundVersandErgebnis. The FormClosing handler added in Senden lets this close
            // through because the worker no longer reports IsBusy when its completion event is
            // raised.
            FortschrittFormular.Close();
        }

        /// <summary>
        /// Outcome of one background send in the shape Senden needs after the dialog closes: the
        /// HTTP result code, the error text, and the sent and received byte counts.
        /// </summary>
        private class BackgroundWorkerVersandErgebnis
        {
            public Http.SendFileResult Ergebnis { get; set; }
            public string FehlerMeldung { get; set; }
            public long BytesGesendet { get; set; }
            public long BytesEmpfangen { get; set; }
        }

        /// <summary>
        /// Carries everything the worker thread needs for one send: endpoint, timeout, proxy,
        /// files, certificate and start time. It also holds the output slots Ergebnis,
        /// FehlerMeldung and the byte counts, which DoWork fills and returns as e.Result.
        /// </summary>
        private class BackgroundWorkerVersandParameter
        {
            public BackgroundWorkerVersandParameter()
            {
                // Kennwort has only a getter, so the object must exist before the nested
                // initializer in StelleFortschrittFormularEin sets Unverschluesselt on it. Without
                // this line that initializer would throw a NullReferenceException. Proxy gets a
                // default here and is replaced there by the configured proxy.
                Proxy = new Proxy();
                Kennwort = new VerschlWort();
            }

            public Http.SendFileResult Ergebnis { get; set; }
            public string FehlerMeldung { get; set; }
            public long BytesGesendet { get; set; }
            public long BytesEmpfangen { get; set; }
            public string Url { get; set; }
            public int Port { get; set; }
            public bool Ssl { get; set; }
            public int TimeOut { get; set; }
            public Proxy Proxy { get; set; }
            public string ZertifikatsDateiFuerAuthentifizierung { get; set; }
            /// <summary>
            /// Filled only through a nested object initializer, which changes the existing instance
            /// rather than assigning a new one.
            /// </summary>
            public VerschlWort Kennwort { get; }
            public string LogDatei { get; set; }
            public string RequestDatei { get; set; }
            public string ResponseDatei { get; set; }
            /// <summary>
            /// Earliest time at which DoWork may begin the HTTP exchange; earlier times fall
            /// through DoWork's wait loop at once.
            /// </summary>
            public DateTime StartZeit { get; set; }
        }

        /// <summary>
        /// Stellt das Fortschritts-Formular für das Senden einer Datei an den Kommunikationsserver ein.
        /// </summary>
        /// <param name="versandArt"></param>
        /// <param name="httpParameter"></param>
        /// <param name="startZeit"></param>
        /// <param name="requestDatei"></param>
        /// <param name="responseDatei"></param>
        /// <param name="logDatei"></param>
        /// <param name="zertifikatsDateiFuerAuthentifizierung"></param>
        /// <param name="zertifikatsKennwort"></param>
        /// <param name="backgroundWorker"></param>
        /// <param name="versandParameter"></param>
        private void StelleFortschrittFormularEin(VersandArtEnum versandArt, HttpParameter httpParameter, DateTime startZeit, string requestDatei, string responseDatei, string logDatei, string zertifikatsDateiFuerAuthentifizierung, string zertifikatsKennwort, out System.ComponentModel.BackgroundWorker backgroundWorker, out BackgroundWorkerVersandParameter versandParameter)
        {
            // When no owner window is given, the code sets up WinForms rendering itself.
            // SetCompatibleTextRenderingDefault throws InvalidOperationException once any window
            // has been created in the application, so both calls sit in a try block whose failure
            // is ignored.
            if (FortschrittFormularOwner == null)
            {
                try
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                }
                catch
                { }
            }
            // A new form is built for every send. It is kept in the FortschrittFormular property
            // so that Senden can attach its Shown and FormClosing handlers and the worker's
            // completion handler can close it. SuspendLayout here and ResumeLayout/PerformLayout
            // below bracket all control setup, so layout runs once at the end.
            FortschrittFormular = new Form();
            FortschrittFormular.SuspendLayout();
            FortschrittFormular.Text = "Datenaustausch mit dem Kommunikationsserver";
            // Without an owner, the form is centered on the screen and gets its own taskbar
            // button, because nothing else represents it. With an owner, it is centered on the
            // parent and left out of the taskbar.
            FortschrittFormular.StartPosition = FortschrittFormularOwner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
            FortschrittFormular.FormBorderStyle = FormBorderStyle.FixedSingle;
            FortschrittFormular.ShowInTaskbar = FortschrittFormularOwner == null;
            // Sizes below are given for a 6×13 font unit. With AutoScaleMode.Font the form
            // rescales them when the actual system font differs.
            FortschrittFormular.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            FortschrittFormular.AutoScaleMode = AutoScaleMode.Font;
            FortschrittFormular.BackColor = System.Drawing.Color.White;
            FortschrittFormular.ClientSize = new System.Drawing.Size(500, 160);
            FortschrittFormular.MinimizeBox = false;
            FortschrittFormular.MaximizeBox = false;
            // The wait cursor is set on the form, the label and the progress bar, so it shows
            // wherever the pointer rests over the dialog.
            FortschrittFormular.UseWaitCursor = true;

            if (FortschrittFormularOwner == null)
            {
                // Only in the ownerless case, the code looks up an open form under this form's
                // Name and brings it to the front, if one is found.
                Application.OpenForms[FortschrittFormular.Name]?.BringToFront();
            }

            // The text uses <br> markup for line breaks. The send kind is mapped as Statusabfrage
            // to "eine Statusabfrage", Meldung to "Meldungen", and any other value, here Quittung,
            // to "Quittungen". The server name comes from GetExtraServerBezeichnung for the
            // current eXTraServer.
            C1.Win.C1SuperTooltip.C1SuperLabel fortschrittLabel = new C1.Win.C1SuperTooltip.C1SuperLabel()
            {
                Text = string.Format(StringHelper.FormatProvider, "Bitte haben Sie etwas Geduld!<br><br>{0} überträgt {1} an den {2}!<br><br>Dieser Vorgang kann mehrere Minuten dauern.",
                                                                    "dakota",
                                                                    versandArt == VersandArtEnum.Statusabfrage ? "eine Statusabfrage" : versandArt == VersandArtEnum.Meldung ? "Meldungen" : "Quittungen",
                                                                    Konstanten.eXTra.GetExtraServerBezeichnung(eXTraServer))
            };
            fortschrittLabel.AutoSize = false;
            fortschrittLabel.Location = new System.Drawing.Point(3, 3);
            fortschrittLabel.BorderStyle = BorderStyle.FixedSingle;
            fortschrittLabel.BackColor = System.Drawing.Color.White;
            fortschrittLabel.UseWaitCursor = true;
            // The label is 100 pixels high and as wide as the client area minus the form's left
            // and right margins and the label's own left offset. For example, with margins of 3 on
            // each side: 500 − 3 − 3 − 3 = 491 pixels.
            fortschrittLabel.Size = new System.Drawing.Size(FortschrittFormular.ClientSize.Width - FortschrittFormular.Margin.Left - FortschrittFormular.Margin.Right - fortschrittLabel.Left, 100);
            // Object initializers apply their assignments in order, so the Size given first is
            // overridden by Height = 22 and Width = the label's width. The bar's top is label top
            // + label height + 3, which is 3 + 100 + 3 = 106. Marquee style animates without
            // progress values, since the HTTP call reports none.
            System.Windows.Forms.ProgressBar baueBalken = new System.Windows.Forms.ProgressBar()
            {
                Location = new System.Drawing.Point(fortschrittLabel.Left, fortschrittLabel.Top + fortschrittLabel.Height + 3),
                Size = new System.Drawing.Size(FortschrittFormular.ClientSize.Width - fortschrittLabel.Left, 100),
                Height = 22,
                Width = fortschrittLabel.Width,
                Style = ProgressBarStyle.Marquee,
                MarqueeAnimationSpeed = 50,
                Step = 1,
                UseWaitCursor = true
            };
            FortschrittFormular.Controls.Add(fortschrittLabel);
            FortschrittFormular.Controls.Add(baueBalken);

            // The system font is applied before ResumeLayout so that the font-based autoscaling
            // set above works with the final font.
            Formular.SystemZeichenSatzSetzen(FortschrittFormular);
            FortschrittFormular.ResumeLayout(false);
            FortschrittFormular.PerformLayout();

            // All values the worker needs are gathered here on the calling thread, including the
            // proxy lookup for the URL. DoWork then reads only this object and no configuration or
            // certificate state of the class. The password goes into the existing Kennwort
            // instance through a nested initializer.
            versandParameter = new BackgroundWorkerVersandParameter()
            {
                Url = httpParameter.Url,
                Port = httpParameter.Port,
                Ssl = httpParameter.SSL,
                TimeOut = httpParameter.TimeOut,
                StartZeit = startZeit,
                RequestDatei = requestDatei,
                ResponseDatei = responseDatei,
                Proxy = KonfigurationGesamt.ProxyKonfiguration.GetHttpHttpsProxy(httpParameter.Url),
                LogDatei = logDatei,
                ZertifikatsDateiFuerAuthentifizierung = zertifikatsDateiFuerAuthentifizierung,
                Kennwort = { Unverschluesselt = zertifikatsKennwort }
            };

            // Cancellation is not supported, so the only ways the dialog ends are DoWork finishing
            // and the completion handler closing the form. Senden's FormClosing handler blocks any
            // close while the worker is busy.
            backgroundWorker = new System.ComponentModel.BackgroundWorker()
            {
                WorkerSupportsCancellation = false,
                WorkerReportsProgress = true
            };
            // Both handlers are instance methods that write the shared BackgroundVersandErgebnis
            // and close FortschrittFormular. This is why StelleFortschrittFormularEin must run
            // before each background send.
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
        }

        /// <summary>
        /// Liefert die Anzeigeform
        /// </summary>
        private Form FortschrittFormular { get; set; }

        #endregion Hintergrund-Versand

        #region private Methoden

        /// <summary>
        /// Prüft, ob es sich beim eXTraServer um eine zulässige Server-Kennung handelt.
        /// </summary>
        /// <returns></returns>
        private bool IstZulaessigerExtraServer()
        {
            // Collects all defined eXTraServerTyp members except None and Unbekannt and tests
            // whether the current server equals one of them. A value cast from an undefined
            // integer matches no member, so it fails as well.
            return Enum.GetValues(typeof(eXTraServerTyp))
                        .Cast<eXTraServerTyp>()
                        .Where(server => server != eXTraServerTyp.None && server != eXTraServerTyp.Unbekannt)
                        .Any(server => this.eXTraServer == server);
        }

        /// <summary>
        /// Prüft, ob es sich bei eXTraServer um ein zulässiges Verfahrens-Präfix handelt.
        /// </summary>
        /// <returns></returns>
        private bool IstZulaessigesVerfahrensPraefix()
        {
            // Every defined prefix member except the one with numeric value 0 is accepted. An
            // undefined integer cast to the enum matches nothing and is rejected.
            return Enum.GetValues(typeof(VerfahrensPraefixEnum))
                        .Cast<VerfahrensPraefixEnum>()
                        .Where(praefix => (int)praefix != 0)//Keine Angaben
                        .Any(praefix => this.VerfahrensPraefix == praefix);
        }

        /// <summary>
        /// Prüft, ob die anzugebenden Allgemeinden Parameter gesetzt und alle Parameter zulässig sind.
        /// </summary>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool ExtraParameterGueltig(out string err)
        {
            // Checks run in a fixed order: server, prefix, configuration, certificate, crypto
            // interface. The first failure sets err and stops, so a message names just one problem
            // even when several exist. Every Versende method calls this before touching
            // configuration or certificate members without further null checks.
            err = string.Empty;

            if (!this.IstZulaessigerExtraServer())
            {
                err = string.Format(StringHelper.FormatProvider, "Der Wert für den eXTra-Server {0} ist nicht zulässig!", this.eXTraServer);
                return false;
            }

            if (!this.IstZulaessigesVerfahrensPraefix())
            {
                err = string.Format(StringHelper.FormatProvider, "Der Wert für das Verfahrens-Präfix {0} ist nicht zulässig!", this.VerfahrensPraefix);
                return false;
            }

            // Reached only when server and prefix are valid. The later steps read
            // KonfigurationGesamt, Zertifikat and Crypt freely, so these null checks are their
            // only guard.
            if (KonfigurationGesamt == null)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdaten wurden nicht angegeben!");
                return false;
            }

            if (this.Zertifikat == null)
            {
                err = string.Format(StringHelper.FormatProvider, "Das Zertifikat wurde nicht angegeben!");
                return false;
            }

            if (this.Crypt == null)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Kryptographie-Schnittstelle wurde nicht angegeben!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Ermittelt die Einstellungen für den konfigurierten Server.
        /// </summary>
        /// <returns></returns>
        private bool ErmittleExtraServerEinstellungen(out string err)
        {
            err = string.Empty;

            // The first entry whose server matches wins, so a duplicate server entry in the
            // configuration is ignored. The result is kept in the KommunikationsEinstellungen
            // property, from which the Versende methods take URI, port, SSL and handshake for the
            // current send kind.
            KommunikationsEinstellungen = KonfigurationGesamt.Extra.KommunikationsEinstellungen.FirstOrDefault(kommunikation => kommunikation.eXTraServer == this.eXTraServer);
            if (KommunikationsEinstellungen == null)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Kommunikationsdaten für den Kommunikationsserver \"{0}\" können nicht ermittelt werden!", eXTraServer);
                return false;
            }

            // Looks up the general server entry the same way; its Timeout becomes the HTTP
            // timeout. Both lookups must succeed, otherwise err names the server and false is
            // returned.
            ServerEinstellungen = KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer.FirstOrDefault(serverEintrag => serverEintrag.eXTraServer == this.eXTraServer);
            if (ServerEinstellungen == null)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Einstellungen für den Kommunikationsserver \"{0}\" können nicht ermittelt werden!", eXTraServer);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Versendet die Datei.
        /// </summary>
        /// <param name="versandArt"></param>
        /// <param name="handShake"></param>
        /// <param name="httpParameter"></param>
        /// <param name="requestDatei"></param>
        /// <param name="responseDatei"></param>
        /// <param name="startZeit"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private Http.SendFileResult Senden(VersandArtEnum versandArt, bool handShake, HttpParameter httpParameter, string requestDatei, string responseDatei, DateTime startZeit, out string err)
        {
            // The certificate file and its password stay empty unless the endpoint requires a
            // handshake. In that case the file is <ZertifikatsVerzeichnis>\UserKeys\<Id>.p12. For
            // example, Id 12345678 gives …\UserKeys\12345678.p12, and the password is the plain
            // form from the certification request.
            string zertifikatsDateiFuerAuthentifizierung = string.Empty;
            string zertifikatsKennwort = string.Empty;
            if (handShake)
            {
                zertifikatsDateiFuerAuthentifizierung = System.IO.Path.Combine(Zertifikat.ZertifikatsVerzeichnis, @"UserKeys");
                zertifikatsDateiFuerAuthentifizierung = System.IO.Path.Combine(zertifikatsDateiFuerAuthentifizierung, Zertifikat.ZertifizierungsAntrag.Id + ".p12");
                zertifikatsKennwort = Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt;
            }

            // An HTTP log file named http.log in the configured log directory is passed only when
            // the logger has debug output enabled; otherwise the empty string is passed.
            string httpLogdatei = string.Empty;
            if (Logger.IsDebugEnabled)
            {//Detailmodus
                httpLogdatei = System.IO.Path.Combine(KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, @"http.log");
            }

            Http.SendFileResult ergebnis;
            long bytesGesendet;
            long bytesEmpfangen;
            // Two paths with the same HTTP call. With the progress form, the send runs on a
            // background worker while a modal dialog blocks this thread. Without it, the code
            // waits and sends right here. Either way the result code, error text and byte counts
            // end up in the same local variables.
            if (ZeigeFortschrittsFormularAn)
            {//Fortschrittsanzeige am Bildschirm
                StelleFortschrittFormularEin(versandArt, httpParameter, startZeit, requestDatei, responseDatei, httpLogdatei, zertifikatsDateiFuerAuthentifizierung, zertifikatsKennwort, out var backgroundWorker, out var versandParameter);
                // The worker starts only once the form is shown. This guarantees the form exists
                // and is visible before the completion handler tries to close it.
                FortschrittFormular.Shown += (a, b) => { backgroundWorker.RunWorkerAsync(versandParameter); };
                // Blocks every close, including the user's, while the worker runs. The dialog
                // therefore stays up until the HTTP exchange ends.
                FortschrittFormular.FormClosing += (sender, e) => { e.Cancel = backgroundWorker.IsBusy; };

                // ShowDialog blocks until the completion handler closes the form. A null owner
                // shows the dialog without a parent window.
                FortschrittFormular.ShowDialog(FortschrittFormularOwner);

                // Read only after the dialog has closed, when the completion handler, or DoWork's
                // catch block, has written the outcome of this send.
                ergebnis = BackgroundVersandErgebnis.Ergebnis;
                err = BackgroundVersandErgebnis.FehlerMeldung;
                bytesGesendet = BackgroundVersandErgebnis.BytesGesendet;
                bytesEmpfangen = BackgroundVersandErgebnis.BytesEmpfangen;
            }
            else
            {
                // The same 250 ms polling as in DoWork, but here on the calling thread, which
                // blocks until the start time. VersendeStatusabfrage passes the caller's start
                // time through, so a start 2 s ahead gives about eight sleeps.
                while (DateTime.Now < startZeit)
                {
                    System.Threading.Thread.Sleep(250);
                }

				var httpClient = new Http();

				// Direct send on the calling thread with the same arguments as the worker path.
				// The proxy is looked up for the URL at call time.
				ergebnis = httpClient.SendBinaryRequest(httpParameter.Url,
					httpParameter.Port, httpParameter.SSL, httpParameter.TimeOut,
					null, null, Http.HttpAuthentifizierungsMethodeEnum.NoAuth,
					requestDatei, responseDatei,
					KonfigurationGesamt.ProxyKonfiguration.GetHttpHttpsProxy(httpParameter.Url), httpLogdatei,
					zertifikatsDateiFuerAuthentifizierung, zertifikatsKennwort, out err);
                bytesGesendet = httpClient.BytesGesendet;
                bytesEmpfangen = httpClient.BytesEmpfangen;
            }

            // Logs the transferred volume for either path, using the group separator of
            // StringHelper.FormatProvider. For example, 1234567 bytes are written with thousands
            // grouping.
            Logger.Info(string.Format(StringHelper.FormatProvider, "{0:#,0} Bytes übertragen; {1:#,0} Bytes empfangen", bytesGesendet, bytesEmpfangen));

            return ergebnis;
        }
        #endregion private Methoden

        #region Verschlüsselungsparameter

        /// <summary>
        /// Ermittelt die Parameter zum Verschlüsseln der Meldungen für den konfigurierten KomServer.
        /// </summary>
        /// <param name="versandArt"></param>
        /// <param name="absenderId"></param>
        /// <param name="verschluesselungsParameter"></param>
        /// <returns></returns>
        private void SetzeVerschluesselungsParameter(VersandArtEnum versandArt, string absenderId, out VerschluesselungsParameter verschluesselungsParameter)
        {
            // The output defaults to null. Callers read null as "send unencrypted" and then set
            // the header's encryption method to None.
            verschluesselungsParameter = null;
            Url url;
            // Only status queries and receipts can be encrypted. For Meldung the method returns
            // with null, because report packages arrive already encrypted in their Datenpaket
            // files.
            if (versandArt == VersandArtEnum.Statusabfrage)
            {
                url = KommunikationsEinstellungen.Statusabfrage;
            }
            else if (versandArt == VersandArtEnum.Quittung)
            {
                url = KommunikationsEinstellungen.Quittung;
            }
            else
            {
                return;
            }
            // Whether the request is encrypted is a per-endpoint setting. The recipient ID for
            // encryption also comes from the endpoint entry.
            if (url.RequestVerschluesseln)
            {
                // The password object is built from the encrypted form of the
                // certification-request password. The log object gets the log directory, the
                // sender ID and the eXTra directory. The instance's VerfahrensPraefix is passed on
                // as well, which is why ExtraParameterGueltig rejects prefix 0 up front.
                verschluesselungsParameter = new VerschluesselungsParameter()
                {
                    CryptCore = Crypt,
                    Protokollierung = new CryptProtokollierung(KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, absenderId, KonfigurationGesamt.Allgemein.Verzeichnis.Extra),
                    AbsenderId = absenderId,
                    EmpfaengerId = url.IdVerschluesselung,
                    Kennwort = new VerschlWort(this.Zertifikat.ZertifizierungsAntrag.Kennwort.Verschluesselt),
                    ZertifikatsVerzeichnis = Zertifikat.ZertifikatsVerzeichnis,
                    VerfahrensPraefix = VerfahrensPraefix
                };
            }
        }

        #endregion Verschlüsselungsparameter

        #region fachliche Methoden

        /// <summary>
        /// Versendet die angegebenen Quittungen.
        /// </summary>
        /// <param name="quittungen">Quittungen</param>
        /// <param name="programmInformation">Produktgruppe und Hersteller</param>
        /// <param name="sendeErgebnis"></param>
        /// <param name="requestDateien"></param>
        /// <param name="responseDateien"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public bool VersendeQuittungen(List<DakotaXml.Quittung> quittungen, ProgrammInformation programmInformation, out Http.SendFileResult sendeErgebnis, out List<string> requestDateien, out List<string> responseDateien, out string err)
        {
            // All out values are set at once, so every early return leaves defined outputs. A
            // false return while sendeErgebnis is still OK means the failure came from validation
            // or request building, not from an HTTP exchange.
            requestDateien = new List<string>();
            responseDateien = new List<string>();
            sendeErgebnis = Http.SendFileResult.OK;

            //Parameter prüfen
            if (!QuittungsParameterGueltig(quittungen, out err))
            {
                return false;
            }

            //Server
            this.eXTraServer = quittungen[0].ExtraServer;

            //Allgemeine Parameter prüfen
            if (!ExtraParameterGueltig(out err))
            {
                return false;
            }

            //Einstellungen ermitteln
            if (!ErmittleExtraServerEinstellungen(out err))
            {
                return false;
            }

            // eXTraServer now holds the server of the first receipt, and that server decides for
            // the whole list. QuittungsParameterGueltig only checked that each receipt names a
            // defined enum member. Endpoint and SSL come from the receipt entry of the
            // communication settings, and the timeout from the server entry.
            var httpParameter = new HttpParameter()
            {
                Url = KommunikationsEinstellungen.Quittung.URI,
                Port = KommunikationsEinstellungen.Quittung.Port,
                SSL = KommunikationsEinstellungen.Quittung.SSL,
                TimeOut = ServerEinstellungen.Timeout
            };

            //Parameter prüfen
            if (!VersendeQuittungParameterGueltig(httpParameter, KonfigurationGesamt.Allgemein.Verzeichnis.Extra, out err))
            {
                // The URL, port and timeout must be set (port and timeout at least 1), and the
                // configured eXTra directory must exist, because the request files are written
                // there.
                return false;
            }

            //Quittung-Request-Dateien erzeugen
            eXTraKomServer extraKomServer;
            eXTraDsrv eXTraDsrv;
            eXTraeuBP eXTraeuBP;
            eXTraDsvv eXTraDsvv;
            // The builder may produce several request files. The KomServer builder gets the list
            // from its generator, while the DSRV, DSVV and euBP builders each produce exactly one
            // file whose name ends in _1.xml.
            if (!SetzeQuittungsRequest(quittungen, out requestDateien, programmInformation, out extraKomServer, out eXTraDsrv, out eXTraeuBP, out eXTraDsvv, out err))
            {
                return false;
            }

            //Dateien versenden
            foreach (var requestDatei in requestDateien)
            {
                // Empty entries and files that do not exist are skipped without error. Only sent
                // files get a response path added to responseDateien.
                if (string.IsNullOrEmpty(requestDatei))
                {
                    continue;
                }
                if (System.IO.File.Exists(requestDatei) == false)
                {
                    continue;
                }
                // The response path is the request path with the marker text swapped. For example,
                // …\QuittungRequest_eXTraDsrv_<time>_1.xml becomes
                // …\QuittungResponse_eXTraDsrv_<time>_1.xml.
                var responseDatei = requestDatei.Replace("QuittungRequest_", "QuittungResponse_");
                responseDateien.Add(responseDatei);

                Logger.Info(string.Format(StringHelper.FormatProvider, "übertrage \"{0} an \"{1}\"{2}{3}", System.IO.Path.GetFileName(requestDatei), httpParameter.Url, KommunikationsEinstellungen.Quittung.SSL ? " SSL" : " ohne SSL", KommunikationsEinstellungen.Quittung.HandShake ? " mit Handshake" : " ohne Handshake"));
                // Receipts are sent at once, so DateTime.Now is passed as start time. Each file
                // goes out in its own Senden call, with its own progress dialog when that is
                // enabled.
                sendeErgebnis = Senden(VersandArtEnum.Quittung, KommunikationsEinstellungen.Quittung.HandShake, httpParameter, requestDatei, responseDatei, DateTime.Now, out err);
                // The first failed file stops the loop. Its request and response files are deleted
                // unless the debug flag is set, while files sent earlier in the loop stay as they
                // are. Other result codes count as success here, so sendeErgebnis finally holds
                // the code of the last file sent.
                if (sendeErgebnis == Http.SendFileResult.Failure)
                {//Senden nicht erfolgreich
                    if (!KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.Debug)
                    {
                        Helper.LoescheDatei(requestDatei);
                        Helper.LoescheDatei(responseDatei);
                    }
                    return false;
                }
            }

            // Also reached when every request file was skipped; the result then stays OK.
            return true;
        }

        /// <summary>
        /// Prüft, ob für alle der Quittungen ein zulässiger eXTra-Server angegeben ist.
        /// </summary>
        /// <param name="quittungen"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private static bool QuittungsParameterGueltig(IEnumerable<DakotaXml.Quittung> quittungen, out string err)
        {
            err = string.Empty;
            // A null list and an empty list are both rejected. This matters because later code
            // reads quittungen[0] without a check.
            if (quittungen == null || !quittungen.Any())
            {
                err = "Die Quittungen wurde nicht angegeben!";
                return false;
            }
            foreach (var quittung in quittungen)
            {
                // Only tests that each receipt's server is a defined enum member, so None and
                // Unbekannt pass here. ExtraParameterGueltig later rejects them for the first
                // receipt, whose server is the one used.
                if (!Enum.GetValues(typeof(eXTraServerTyp)).Cast<eXTraServerTyp>().Any(item => item == quittung.ExtraServer))
                {
                    err = string.Format(StringHelper.FormatProvider, "Der Kommunikationsserver \"{0}\" der Quittung wird nicht unterstützt!", quittung.ExtraServer);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Prüft die Parameter an denen der HTTP-Request ausgeführt wird.
        /// </summary>
        /// <param name="httpParameter"></param>
        /// <param name="extraVerzeichnis"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private static bool VersendeQuittungParameterGueltig(HttpParameter httpParameter, string extraVerzeichnis, out string err)
        {
            // Port and timeout of 0 or below are treated as not set. For example, Port = 0 fails
            // with the port message, and the first failing check decides the message.
            err = string.Empty;
            if (httpParameter == null)
            {
                err = "Die http-Parameter wurden nicht angegeben!";
                return false;
            }
            if (string.IsNullOrEmpty(httpParameter.Url))
            {
                err = "Die URL wurde nicht angegeben!";
                return false;
            }
            if (httpParameter.Port < 1)
            {
                err = "Der Port wurde nicht angegeben!";
                return false;
            }
            if (httpParameter.TimeOut < 1)
            {
                err = "Das Timeout wurde nicht angegeben!";
                return false;
            }

            if (string.IsNullOrEmpty(extraVerzeichnis))
            {
                err = "Das Verzeichnis für die Ausgabe der eXTra-Dateien wurde nicht angegeben!";
                return false;
            }

            // The directory must already exist; nothing here creates it.
            if (!System.IO.Directory.Exists(extraVerzeichnis))
            {
                err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis für die Ausgabe der eXTra-Dateien \"{0}\" exitsiert nicht!", extraVerzeichnis);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Erzeugt den Quittungsrequest für den angegebenen Server.
        /// </summary>
        /// <param name="quittungen"></param>
        /// <param name="requestDateien"></param>
        /// <param name="extraKomServer"></param>
        /// <param name="eXTraDsrv"></param>
        /// <param name="extraEubp"></param>     
        /// <param name="programmInformation"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool SetzeQuittungsRequest(List<DakotaXml.Quittung> quittungen, out List<string> requestDateien, ProgrammInformation programmInformation, out eXTraKomServer extraKomServer, out eXTraDsrv eXTraDsrv, out eXTraeuBP extraEubp, out eXTraDsvv extraDsvv, out string err)
        {
            // All four builder outputs start null, and only the branch for the current server
            // fills one. Which server runs is decided by eXTraServer, set from the first receipt.
            extraKomServer = null;
            eXTraDsrv = null;
            extraEubp = null;
            extraDsvv = null;
            requestDateien = new List<string>();
            switch (eXTraServer)
            {
                case eXTraServerTyp.eXTraKomServer:
                    if (SetzeQuittungsRequestKomServer(out extraKomServer, quittungen, out requestDateien, Crypt, programmInformation, out err) == false)
                    {
                        return false;
                    }
                    break;

                case eXTraServerTyp.eXTraDsrv:
                    if (SetzeQuittungsRequestDsrv(out eXTraDsrv, eXTraServer, quittungen, out requestDateien, programmInformation, out err) == false)
                    {
                        return false;
                    }
                    break;

                case eXTraServerTyp.eXTraDsvv:
                    if (SetzeQuittungsRequestDsvv(out extraDsvv, eXTraServer, quittungen, out requestDateien, programmInformation, out err) == false)
                    {
                        return false;
                    }
                    break;

                case eXTraServerTyp.eXTraEubp:
                    if (SetzeQuittungsRequestEubp(out extraEubp, quittungen, out requestDateien, Crypt, programmInformation, out err) == false)
                    {
                        return false;
                    }
                    break;

                // Reached for None, Unbekannt or any other value. The message names the first
                // receipt's server, which equals eXTraServer at this point.
                default:
                    err = string.Format(StringHelper.FormatProvider, "Der Kommunikationsserver \"{0}\" wird nicht unterstützt", quittungen[0].ExtraServer);
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Erzeugt den Quittungsrequest für das eXTra-KomServer.
        /// </summary>
        /// <param name="extraKomServer"></param>
        /// <param name="quittungen"></param>
        /// <param name="requestDateien"></param>
        /// <param name="crypt"></param>
        /// <param name="programmInformation"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool SetzeQuittungsRequestKomServer(out eXTraKomServer extraKomServer, List<DakotaXml.Quittung> quittungen, out List<string> requestDateien, ICryptCore crypt, ProgrammInformation programmInformation, out string err)
        {
            // Builds the KomServer transport header. The sender is the certification-request ID,
            // the receiver is the configured communication ID of the receipt's server, and the
            // application data comes from programmInformation. GZip is set as compression, and the
            // Crypt interface's method as encryption.
            extraKomServer = new eXTraKomServer();

            var parameter = new eXTraKomServer.TransportDaten()
            {
                Absender = new eXTraKomServer.Absender(),
                Empfaenger = new eXTraKomServer.Empfaenger(),
                Application = new eXTraKomServer.Application()
            };
            // The ID length selects the ID class: exactly 8 characters gives "Betriebsnummer", any
            // other length gives "Institutionskennzeichen". A 9-character ID therefore yields
            // "Institutionskennzeichen".
            var bnikIdClass = this.Zertifikat.ZertifizierungsAntrag.Id.Length == 8 ? "Betriebsnummer" : "Institutionskennzeichen";
            parameter.Absender = new eXTraKomServer.Absender() { SenderId = new eXTraKomServer.SenderReceiverId() { Id = this.Zertifikat.ZertifizierungsAntrag.Id, BnIkClassIDType = bnikIdClass } };
            parameter.Empfaenger = new eXTraKomServer.Empfaenger() { ReceiverId = new eXTraKomServer.SenderReceiverId() { Id = KonfigurationGesamt.Extra.GetKommunikationsDaten(quittungen[0].ExtraServer).Id } };
            parameter.Application = new eXTraKomServer.Application() { Product = programmInformation.Produktname, Manufacturer = programmInformation.Hersteller };
            parameter.Kompression = new eXTraKomServer.Kompression() { KompressionsVerfahren = Kompressionsverfahren.GZip };
            parameter.Verschluesselung = new eXTraKomServer.Verschluesselung() { VerschlueselungsVerfahren = crypt.VerschluesselungsVerfahren };
            parameter.KontaktEmailAdresse = new EmailAdresse() { Adresse = this.Zertifikat.KontaktEmailAdresse.Adresse };
            // The request ID is derived by the KomServer object from the sender ID.
            parameter.RequestId = extraKomServer.GetRequestId(parameter.Absender.SenderId.Id);

            VerschluesselungsParameter verschluesselungsParameter;
            // When the endpoint is not set to encrypt, no encryption parameters are returned. The
            // header's encryption method is then reset to None so that it matches the unencrypted
            // request body.
            SetzeVerschluesselungsParameter(VersandArtEnum.Quittung, parameter.Absender.SenderId.Id, out verschluesselungsParameter);
            if (verschluesselungsParameter == null)
            {
                Logger.Debug("QuittungsRequest KomServer wird nicht verschlüsselt");
                parameter.Verschluesselung.VerschlueselungsVerfahren = VerschluesselungsverfahrenEnum.None;
            }

            // Each receipt contributes only its PackageResponseID. The generator writes the
            // request files into the eXTra directory and returns their paths.
            var list = quittungen.Select(quittung => new eXTraKomServer.QuittungsParameter() { ResponseId = quittung.PackageResponseID }).ToList();
            return extraKomServer.QuittungsRequestErzeugen(out requestDateien, list, KonfigurationGesamt.Allgemein.Verzeichnis.Extra, parameter, verschluesselungsParameter, out err);
        }

        /// <summary>
        /// Erzeugt den Quittungsrequest für den DSRV-Sofortmeldungsserver.
        /// </summary>
        /// <param name="eXTraDsrv"></param>
        /// <param name="server"></param>
        /// <param name="quittungen"></param>
        /// <param name="requestDateien"></param>
        /// <param name="programmInformation"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool SetzeQuittungsRequestDsrv(out eXTraDsrv eXTraDsrv, eXTraServerTyp server, List<DakotaXml.Quittung> quittungen, out List<string> requestDateien, ProgrammInformation programmInformation, out string err)
        {
            // DSRV receipts go into one request file named after the server with a UTC time stamp
            // and a fixed 1. For example, QuittungRequest_eXTraDsrv_<time>_1.xml in the eXTra
            // directory.
            var jetzt = DateTime.Now;

            eXTraDsrv = new eXTraDsrv();

            requestDateien = new List<string>();
            requestDateien.Add(System.IO.Path.Combine(KonfigurationGesamt.Allgemein.Verzeichnis.Extra, string.Format(StringHelper.FormatProvider, @"QuittungRequest_{0}_{1}_{2}.xml", server, Helper.UtcDatumFuerDateiname(jetzt), 1)));

            var parameter = new eXTraDsrv.TransportDaten()
            {
                Absender = new eXTraDsrv.Absender(),
                Empfaenger = new eXTraDsrv.Empfaenger(),
                Application = new eXTraDsrv.Application()
            };
            parameter.Absender = new eXTraDsrv.Absender() { Id = this.Zertifikat.ZertifizierungsAntrag.Id };
            parameter.Empfaenger = new eXTraDsrv.Empfaenger() { Id = KonfigurationGesamt.Extra.GetKommunikationsDaten(server).Id };
            parameter.Application = new eXTraDsrv.Application() { Product = programmInformation.Produktname, Manufacturer = programmInformation.Hersteller };
            parameter.KontaktEmailAdresse = new EmailAdresse() { Adresse = this.Zertifikat.KontaktEmailAdresse.Adresse };
            parameter.RequestId = eXTraDsrv.GetRequestId(parameter.Absender.Id);
            // The test indicator comes from the file name of the first receipt, using the same E/T
            // rule as GetTestIndicatorEubp.
            parameter.TestIndicator = GetTestIndicatorDsrv(quittungen, out err);

            // DSRV receipt requests are built without encryption parameters;
            // SetzeVerschluesselungsParameter is not consulted here.
            Logger.Debug("QuittungsRequest DSRV (Sofortmeldung) wird nicht verschlüsselt");

            var list = quittungen.Select(quittung => new eXTraDsrv.QuittungsParameter() { ResponseId = quittung.PackageResponseID }).ToList();
            // Writes the single request file named above from the receipts' response IDs and the
            // header.
            return eXTraDsrv.QuittungsRequestErzeugen(requestDateien[0], list, parameter, out err);
        }

        /// <summary>
        /// Erzeugt den Quittungsrequest für den DSVV-Versicherungsnummernserver.
        /// </summary>
        /// <param name="eXTraDsvv"></param>
        /// <param name="server"></param>
        /// <param name="quittungen"></param>
        /// <param name="requestDateien"></param>
        /// <param name="programmInformation"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool SetzeQuittungsRequestDsvv(out eXTraDsvv eXTraDsvv, eXTraServerTyp server, List<DakotaXml.Quittung> quittungen, out List<string> requestDateien, ProgrammInformation programmInformation, out string err)
        {
            // Same single-file naming as the DSRV builder, with the DSVV server in the name.
            var jetzt = DateTime.Now;

            eXTraDsvv = new eXTraDsvv();

            requestDateien = new List<string>();
            requestDateien.Add(System.IO.Path.Combine(KonfigurationGesamt.Allgemein.Verzeichnis.Extra, string.Format(StringHelper.FormatProvider, @"QuittungRequest_{0}_{1}_{2}.xml", server, Helper.UtcDatumFuerDateiname(jetzt), 1)));

            var parameter = new eXTraDsvv.TransportDaten()
            {
                Absender = new eXTraDsvv.Absender(),
                Empfaenger = new eXTraDsvv.Empfaenger(),
                Application = new eXTraDsvv.Application()
            };
            // The DSVV header carries sender, receiver, application and request ID; no contact
            // address or test indicator is set here. The request is built without encryption
            // parameters.
            parameter.Absender = new eXTraDsvv.Absender() { Id = this.Zertifikat.ZertifizierungsAntrag.Id };
            parameter.Empfaenger = new eXTraDsvv.Empfaenger() { Id = KonfigurationGesamt.Extra.GetKommunikationsDaten(server).Id };
            parameter.Application = new eXTraDsvv.Application() { Product = programmInformation.Produktname, Manufacturer = programmInformation.Hersteller };
            parameter.RequestId = eXTraDsvv.GetRequestId(parameter.Absender.Id);

            Logger.Debug("QuittungsRequest DSRV (Versicherungsnummer) wird nicht verschlüsselt");

            var list = quittungen.Select(quittung => new eXTraDsvv.QuittungsParameter() { ResponseId = quittung.PackageResponseID }).ToList();
            // Writes the single DSVV request file from the receipts' response IDs and the header.
            return eXTraDsvv.QuittungsRequestErzeugen(requestDateien[0], list, parameter, out err);
        }

        /// <summary>
        /// Erzeugt den Quittungsrequest für den eXTra-euBP.
        /// </summary>
        /// <param name="eXTraeuBP"></param>
        /// <param name="quittungen"></param>
        /// <param name="requestDateien"></param>
        /// <param name="crypt"></param>
        /// <param name="programmInformation"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool SetzeQuittungsRequestEubp(out eXTraeuBP eXTraeuBP, IList<DakotaXml.Quittung> quittungen, out List<string> requestDateien, ICryptCore crypt, ProgrammInformation programmInformation, out string err)
        {
            // The file name always uses eXTraEubp, since this builder is reached only for that
            // server.
            var jetzt = DateTime.Now;

            requestDateien = new List<string>();
            requestDateien.Add(System.IO.Path.Combine(KonfigurationGesamt.Allgemein.Verzeichnis.Extra, string.Format(StringHelper.FormatProvider, @"QuittungRequest_{0}_{1}_{2}.xml", eXTraServerTyp.eXTraEubp, Helper.UtcDatumFuerDateiname(jetzt), 1)));

            eXTraeuBP = new eXTraeuBP();

            var parameter = new eXTraeuBP.TransportDaten()
            {
                Absender = new eXTraeuBP.Absender(),
                Empfaenger = new eXTraeuBP.Empfaenger(),
                Application = new eXTraeuBP.Application()
            };
            // The euBP sender additionally carries the institution name from the certification
            // request.
            parameter.Absender = new eXTraeuBP.Absender() { Id = this.Zertifikat.ZertifizierungsAntrag.Id, Name = this.Zertifikat.ZertifizierungsAntrag.Institution };
            parameter.Empfaenger = new eXTraeuBP.Empfaenger() { Id = KonfigurationGesamt.Extra.GetKommunikationsDaten(quittungen[0].ExtraServer).Id };
            parameter.Application = new eXTraeuBP.Application() { Product = programmInformation.Produktname, Manufacturer = programmInformation.Hersteller };
            parameter.Kompression = new eXTraeuBP.Kompression() { KompressionsVerfahren = Kompressionsverfahren.GZip };
            parameter.Verschluesselung = new eXTraeuBP.Verschluesselung() { VerschlueselungsVerfahren = crypt.VerschluesselungsVerfahren };
            parameter.KontaktEmailAdresse = new EmailAdresse() { Adresse = this.Zertifikat.KontaktEmailAdresse.Adresse };
            parameter.RequestId = eXTraeuBP.GetRequestId(parameter.Absender.Id);
            // The test indicator is taken from the first receipt's file name. Any error text stops
            // the build before encryption is set up or a file is written.
            parameter.TestIndicator = GetTestIndicatorEubp(quittungen, out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            VerschluesselungsParameter verschluesselungsParameter;
            // Same encryption rule as for KomServer: without encryption parameters, the header is
            // switched to None.
            SetzeVerschluesselungsParameter(VersandArtEnum.Quittung, parameter.Absender.Id, out verschluesselungsParameter);
            if (verschluesselungsParameter == null)
            {
                Logger.Debug("QuittungsRequest euBP wird nicht verschlüsselt");
                parameter.Verschluesselung.VerschlueselungsVerfahren = VerschluesselungsverfahrenEnum.None;
            }

            //Quittungen
            var list = quittungen.Select(quittung => new eXTraeuBP.QuittungsParameter() { ResponseId = quittung.PackageResponseID }).ToList();
            // Writes the single euBP request file from the receipts' response IDs, the header and
            // the encryption parameters.
            return eXTraeuBP.QuittungsRequestErzeugen(requestDateien[0], list, parameter, verschluesselungsParameter, out err);
        }

        /// <summary>
        /// Liefert den korrekten euBP-Testindicator zu einer euBP-Quittung.
        /// </summary>
        /// <param name="quittungen"></param>
        /// <returns></returns>
        private static eXTraeuBP.TestIndicatorEnum GetTestIndicatorEubp(IEnumerable<DakotaXml.Quittung> quittungen, out string err)
        {
            // Maps the first receipt's file name to a test indicator. The returned value is None
            // exactly when err is filled, and callers use err to detect failure.
            err = string.Empty;

            if (quittungen == null)
            {
                err = "Der Testindicator kann nicht bestimmt werden, da keine Quittungen angegeben wurden!";
                return eXTraeuBP.TestIndicatorEnum.None;
            }

            // The loop body returns on the first element in every case, so later receipts are
            // never examined. Only an empty collection reaches the code after the loop.
            foreach (var quittung in quittungen)
            {
                try
                {
                    //Nur der erste Testindikator wird für Versand berücksichtigt
                    var dateiname = System.IO.Path.GetFileName(quittung.Dateiname);

                    // Path.GetFileName returns null only for a null path. A missing Dateiname
                    // therefore ends here with an error instead of an exception.
                    if (dateiname == null)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Der Testindicator kann nicht bestimmt werden, da der Dateiname der Datei \"{0}\" nicht ermittelt werden kann!", quittung.Dateiname);
                        return eXTraeuBP.TestIndicatorEnum.None;
                    }

                    // The check ignores case. For example, "E0001.xml" or "e0001.xml" gives Echt,
                    // "T0001.xml" gives Test, and "X0001.xml" gives None with an error.
                    if (dateiname.StartsWith("E", StringComparison.OrdinalIgnoreCase))
                    {
                        return eXTraeuBP.TestIndicatorEnum.Echt;
                    }
                    if (dateiname.StartsWith("T", StringComparison.OrdinalIgnoreCase))
                    {
                        return eXTraeuBP.TestIndicatorEnum.Test;
                    }
                    err = string.Format(StringHelper.FormatProvider, "Der Testindicator kann nicht bestimmt werden, da der Dateiname \"{0}\" weder mit \"E\" noch mit \"T\" beginnt!", quittung.Dateiname);
                    return eXTraeuBP.TestIndicatorEnum.None;

                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Der Testindicator kann nicht bestimmt werden, da der Dateiname der Datei \"{0}\" nicht ermittelt werden kann! {1}", quittung.Dateiname, ex.Message);
                    return eXTraeuBP.TestIndicatorEnum.None;
                }
            }
            // Only an empty collection arrives here; it gets the same message as a null
            // collection.
            err = "Der Testindicator kann nicht bestimmt werden, da keine Quittungen angegeben wurden!";
            return eXTraeuBP.TestIndicatorEnum.None;
        }

        /// <summary>
        /// Liefert den korrekten DSRV-Testindicator zu einer DSRV-Quittung
        /// </summary>
        /// <param name="quittungen"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private static eXTraDsrv.TestIndicatorEnum GetTestIndicatorDsrv(IEnumerable<DakotaXml.Quittung> quittungen, out string err)
        {
            // Same first-element rule and E/T mapping as GetTestIndicatorEubp, returning the DSRV
            // enum.
            err = string.Empty;

            if (quittungen == null)
            {
                err = "Der Testindicator kann nicht bestimmt werden, da keine Quittungen angegeben wurden!";
                return eXTraDsrv.TestIndicatorEnum.None;
            }

            foreach (var quittung in quittungen)
            {
                try
                {
                    //Nur der erste Testindikator wird für Versand berücksichtigt
                    var dateiname = System.IO.Path.GetFileName(quittung.Dateiname);

                    if (dateiname == null)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Der Testindicator kann nicht bestimmt werden, da der Dateiname der Datei \"{0}\" nicht ermittelt werden kann!", quittung.Dateiname);
                        return eXTraDsrv.TestIndicatorEnum.None;
                    }

                    if (dateiname.StartsWith("E", StringComparison.OrdinalIgnoreCase))
                    {
                        return eXTraDsrv.TestIndicatorEnum.Echt;
                    }
                    if (dateiname.StartsWith("T", StringComparison.OrdinalIgnoreCase))
                    {
                        return eXTraDsrv.TestIndicatorEnum.Test;
                    }
                    err = string.Format(StringHelper.FormatProvider, "Der Testindicator kann nicht bestimmt werden, da der Dateiname \"{0}\" weder mit \"E\" noch mit \"T\" beginnt!", quittung.Dateiname);
                    return eXTraDsrv.TestIndicatorEnum.None;

                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Der Testindicator kann nicht bestimmt werden, da der Dateiname der Datei \"{0}\" nicht ermittelt werden kann! {1}", quittung.Dateiname, ex.Message);
                    return eXTraDsrv.TestIndicatorEnum.None;
                }
            }
            err = "Der Testindicator kann nicht bestimmt werden, da keine Quittungen angegeben wurden!";
            return eXTraDsrv.TestIndicatorEnum.None;
        }


        /// <summary>
        /// Versendet die angegebene Statusabfrage.
        /// </summary>
        /// <param name="statusabfrage">Die Statusabfrage mit Header.- und GrobtextDaten</param>
        /// <param name="startZeit"></param>
        /// <param name="programmInformation">Produktgruppe und Hersteller</param>
        /// <param name="sendeErgebnis"></param>
        /// <param name="requestDatei"></param>
        /// <param name="responseDatei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public bool VersendeStatusabfrage(Statusabfrage statusabfrage, DateTime startZeit, ProgrammInformation programmInformation, out Http.SendFileResult sendeErgebnis, out string requestDatei, out string responseDatei, out string err)
        {
            // One time stamp serves both file names, so request and response pair up by name. For
            // example, StatusabfrageRequest_<server>_<time>.xml and
            // StatusabfrageResponse_<server>_<time>.xml.
            var jetzt = DateTime.Now;
            responseDatei = string.Empty;
            requestDatei = string.Empty;
            // As in VersendeQuittungen, a false return with sendeErgebnis still OK points to a
            // validation or build failure, not the HTTP exchange.
            sendeErgebnis = Http.SendFileResult.OK;

            //Server
            this.eXTraServer = statusabfrage.eXTraServer;

            //Allgemeine Parameter prüfen
            if (!ExtraParameterGueltig(out err))
            {
                return false;
            }

            //versendeMeldungArgumente prüfen
            if (!StatusabfrageParameterGueltig(statusabfrage, out err))
            {
                return false;
            }

            //Einstellungen ermitteln
            if (!ErmittleExtraServerEinstellungen(out err))
            {
                return false;
            }

            // Endpoint values come from the status-query entry of the communication settings, the
            // timeout from the server entry.
            var httpParameter = new HttpParameter()
            {
                Url = KommunikationsEinstellungen.Statusabfrage.URI,
                Port = KommunikationsEinstellungen.Statusabfrage.Port,
                SSL = KommunikationsEinstellungen.Statusabfrage.SSL,
                TimeOut = ServerEinstellungen.Timeout
            };

            //Parameter prüfen
            if (!VersendeStatusabfrageParameterGueltig(httpParameter, out err))
            {
                // Besides URL, port and timeout, this check reads the eXTra directory from the
                // configuration, which the file names below depend on.
                return false;
            }

            //Dateinamen setzen
            requestDatei = System.IO.Path.Combine(KonfigurationGesamt.Allgemein.Verzeichnis.Extra, string.Format(StringHelper.FormatProvider, @"StatusabfrageRequest_{0}_{1}.xml", statusabfrage.eXTraServer, Helper.UtcDatumFuerDateiname(jetzt)));
            // Both names use the same jetzt value from the start of the method, so they differ
            // only in the Request/Response part.
            responseDatei = System.IO.Path.Combine(KonfigurationGesamt.Allgemein.Verzeichnis.Extra, string.Format(StringHelper.FormatProvider, @"StatusabfrageResponse_{0}_{1}.xml", statusabfrage.eXTraServer, Helper.UtcDatumFuerDateiname(jetzt)));

            eXTraKomServer extraKomServer;
            eXTraDsrv extraDsrv;
            eXTraeuBP extraEubp;
            eXTraDsvv extraDsvv;
            // The builder is chosen by the status query's own server field. That field equals
            // eXTraServer, because eXTraServer was copied from it above.
            if (!SetzeStatusabfrageRequest(statusabfrage, requestDatei, programmInformation, out extraKomServer, out extraDsrv, out extraEubp, out extraDsvv, out err))
            {
                return false;
            }

            // Logs the file name, the URL, and whether SSL and handshake are used for the
            // status-query endpoint.
            Logger.Info(string.Format(StringHelper.FormatProvider, "übertrage \"{0} an \"{1}\"{2}{3}", System.IO.Path.GetFileName(requestDatei), httpParameter.Url, KommunikationsEinstellungen.Statusabfrage.SSL ? " SSL" : " ohne SSL", KommunikationsEinstellungen.Statusabfrage.HandShake ? " mit Handshake" : " ohne Handshake"));

            //Senden
            sendeErgebnis = Senden(VersandArtEnum.Statusabfrage, KommunikationsEinstellungen.Statusabfrage.HandShake, httpParameter, requestDatei, responseDatei, startZeit, out err);

            //Prüfung
            if (sendeErgebnis == Http.SendFileResult.Failure)
            {//Senden nicht erfolgreich
                // The caller's startZeit was passed to Senden, so a status query may wait before
                // sending. On failure, both files are deleted unless the debug flag keeps them for
                // inspection.
                Logger.Warn("fehlgeschlagen");
                if (!KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.Debug)
                {
                    Helper.LoescheDatei(requestDatei);
                    Helper.LoescheDatei(responseDatei);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Erzeugt den Statusabfragen-Request für den angegebenen Server.
        /// </summary>
        /// <param name="statusabfrage"></param>
        /// <param name="requestDatei"></param>
        /// <param name="extraKomServer"></param>
        /// <param name="eXTraDsvv"></param>
        /// <param name="eXTraDsrv"></param>
        /// <param name="extraEubp"></param>
        /// <param name="programmInformation"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool SetzeStatusabfrageRequest(Statusabfrage statusabfrage, string requestDatei, ProgrammInformation programmInformation, out eXTraKomServer extraKomServer, out eXTraDsrv eXTraDsrv, out eXTraeuBP extraEubp, out eXTraDsvv extraDsvv, out string err)
        {
            // Same dispatch scheme as for receipts: only the builder for the given server runs and
            // fills its out value. The rest stay null.
            extraKomServer = null;
            eXTraDsrv = null;
            extraEubp = null;
            extraDsvv = null;

            // The same per-server dispatch as the receipt path, but here the status query's own
            // server field selects the builder.
            switch (statusabfrage.eXTraServer)
            {
                case eXTraServerTyp.eXTraKomServer:
                    {
                        if (SetzeStatusabfrageRequestKomServer(out extraKomServer, statusabfrage, requestDatei, programmInformation, out err) == false)
                        {
                            return false;
                        }
                    }
                    break;

                case eXTraServerTyp.eXTraDsrv:
                    {
                        if (SetzeStatusabfrageRequestDsrv(out eXTraDsrv, statusabfrage, requestDatei, programmInformation, out err) == false)
                        {
                            return false;
                        }
                    }
                    break;

                case eXTraServerTyp.eXTraDsvv:
                    {
                        if (SetzeStatusabfrageRequestDsvv(out extraDsvv, statusabfrage, requestDatei, programmInformation, out err) == false)
                        {
                            return false;
                        }
                    }
                    break;
                case eXTraServerTyp.eXTraEubp:
                    {
                        if (SetzeStatusabfrageRequestEubp(out extraEubp, statusabfrage, requestDatei, programmInformation, out err) == false)
                        {
                            return false;
                        }
                    }
                    break;

                default:
                    {
                        // Reached for None, Unbekannt and any undefined value; the message names
                        // that value.
                        err = string.Format(StringHelper.FormatProvider, "Der Kommunikationsserver \"{0}\" wird nicht unterstützt", statusabfrage.eXTraServer);
                        return false;
                    }
            }

            return true;
        }

        /// <summary>
        /// Erzeugt die Statusabfrage für das eXTra-KomServer.
        /// </summary>
        /// <param name="statusabfrage"></param>
        /// <param name="requestDatei"></param>
        /// <param name="extraKomServer"></param>
        /// <param name="programmInformation"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool SetzeStatusabfrageRequestKomServer(out eXTraKomServer extraKomServer, Statusabfrage statusabfrage, string requestDatei, ProgrammInformation programmInformation, out string err)
        {
            // KomServer status query: the header is built as in the receipt builder, with the same
            // 8-character rule for the ID class.
            extraKomServer = new eXTraKomServer();

            //Header-Daten
            var parameter = new eXTraKomServer.TransportDaten()
            {
                Absender = new eXTraKomServer.Absender(),
                Empfaenger = new eXTraKomServer.Empfaenger(),
                Application = new eXTraKomServer.Application()
            };
            var bnikIdClass = this.Zertifikat.ZertifizierungsAntrag.Id.Length == 8 ? "Betriebsnummer" : "Institutionskennzeichen";
            parameter.Absender = new eXTraKomServer.Absender() { SenderId = new eXTraKomServer.SenderReceiverId() { Id = this.Zertifikat.ZertifizierungsAntrag.Id, BnIkClassIDType = bnikIdClass } };
            // The receiver gets the same ID class as the sender, derived from the sender's ID
            // length.
            parameter.Empfaenger = new eXTraKomServer.Empfaenger() { ReceiverId = new eXTraKomServer.SenderReceiverId() { Id = KonfigurationGesamt.Extra.GetKommunikationsDaten(statusabfrage.eXTraServer).Id, BnIkClassIDType = bnikIdClass } };
            parameter.Application = new eXTraKomServer.Application() { Product = programmInformation.Produktname, Manufacturer = programmInformation.Hersteller };
            parameter.Kompression = new eXTraKomServer.Kompression() { KompressionsVerfahren = Kompressionsverfahren.GZip };
            parameter.Verschluesselung = new eXTraKomServer.Verschluesselung() { VerschlueselungsVerfahren = this.Crypt.VerschluesselungsVerfahren };
            parameter.KontaktEmailAdresse = new EmailAdresse() { Adresse = this.Zertifikat.KontaktEmailAdresse.Adresse };
            parameter.RequestId = extraKomServer.GetRequestId(parameter.Absender.SenderId.Id);

            VerschluesselungsParameter verschluesselungsParameter;
            SetzeVerschluesselungsParameter(VersandArtEnum.Statusabfrage, parameter.Absender.SenderId.Id, out verschluesselungsParameter);
            if (verschluesselungsParameter == null)
            {
                Logger.Debug("StatusabfrageRequest KomServer wird nicht verschlüsselt");
                // Without encryption parameters for the status endpoint, the header declares no
                // encryption.
                parameter.Verschluesselung.VerschlueselungsVerfahren = VerschluesselungsverfahrenEnum.None;
            }

            //Statusabfrage-Anforderungsdaten
            return extraKomServer.StatusabfrageRequestErzeugen(requestDatei, statusabfrage.DatenannahmeStelle, statusabfrage.Verfahren, parameter, verschluesselungsParameter, out err);
        }


        /// <summary>
        /// Erzeugt den Statusabfragen-Request für den angegebenen Server.
        /// </summary>
        /// <param name="eXTraDsrv"></param>
        /// <param name="statusabfrage"></param>
        /// <param name="requestDatei"></param>
        /// <param name="programmInformation"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool SetzeStatusabfrageRequestDsrv(out eXTraDsrv eXTraDsrv, Statusabfrage statusabfrage, string requestDatei, ProgrammInformation programmInformation, out string err)
        {
            eXTraDsrv = new eXTraDsrv();

            //Header-Daten
            var parameter = new eXTraDsrv.TransportDaten()
            {
                Absender = new eXTraDsrv.Absender(),
                Empfaenger = new eXTraDsrv.Empfaenger(),
                Application = new eXTraDsrv.Application()
            };
            // The DSRV header carries sender, receiver, contact address, application and request
            // ID; no test indicator is set for status queries.
            parameter.Absender = new eXTraDsrv.Absender() { Id = this.Zertifikat.ZertifizierungsAntrag.Id };
            parameter.Empfaenger = new eXTraDsrv.Empfaenger() { Id = KonfigurationGesamt.Extra.GetKommunikationsDaten(statusabfrage.eXTraServer).Id };
            parameter.Application = new eXTraDsrv.Application() { Product = programmInformation.Produktname, Manufacturer = programmInformation.Hersteller };
            parameter.KontaktEmailAdresse = new EmailAdresse() { Adresse = this.Zertifikat.KontaktEmailAdresse.Adresse };
            parameter.RequestId = eXTraDsrv.GetRequestId(parameter.Absender.Id);

            // DSRV status queries are written without encryption parameters. The request carries
            // the response ID, the procedure and the maximum number of packages to fetch.
            Logger.Debug("StatusabfrageRequest DSRV (Sofortmeldung) wird nicht verschlüsselt");

            //Statusabfrage-Anforderungsdaten
            return eXTraDsrv.StatusabfrageRequestErzeugen(requestDatei, statusabfrage.ResponseId, statusabfrage.Verfahren, statusabfrage.MaximaleAnzahlAbzurufenderPackages, parameter, out err);
        }

        /// <summary>
        /// Erzeugt den Statusabfragen-Request für den DSVV-Versicherungsnummernserver.
        /// </summary>
        /// <param name="eXTraDsvv"></param>
        /// <param name="statusabfrage"></param>
        /// <param name="requestDatei"></param>
        /// <param name="programmInformation"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool SetzeStatusabfrageRequestDsvv(out eXTraDsvv eXTraDsvv, Statusabfrage statusabfrage, string requestDatei, ProgrammInformation programmInformation, out string err)
        {
            // DSVV status queries use the response ID and the procedure. The header carries no
            // contact address and no encryption parameters.
            eXTraDsvv = new eXTraDsvv();
            //Header-Daten
            var parameter = new eXTraDsvv.TransportDaten()
            {
                Absender = new eXTraDsvv.Absender(),
                Empfaenger = new eXTraDsvv.Empfaenger(),
                Application = new eXTraDsvv.Application()
            };
            parameter.Absender = new eXTraDsvv.Absender() { Id = this.Zertifikat.ZertifizierungsAntrag.Id };
            parameter.Empfaenger = new eXTraDsvv.Empfaenger() { Id = KonfigurationGesamt.Extra.GetKommunikationsDaten(statusabfrage.eXTraServer).Id };
            parameter.Application = new eXTraDsvv.Application() { Product = programmInformation.Produktname, Manufacturer = programmInformation.Hersteller };
            parameter.RequestId = eXTraDsvv.GetRequestId(parameter.Absender.Id);

            Logger.Debug("StatusabfrageRequest DSRV (Versicherungsnummer) wird nicht verschlüsselt");

            //Statusabfrage-Anforderungsdaten
            return eXTraDsvv.StatusabfrageRequestErzeugen(requestDatei, statusabfrage.ResponseId, statusabfrage.Verfahren, parameter, out err);
        }

        /// <summary>
        /// Erzeugt die Statusabfrage für den eXTra-euBP.
        /// </summary>
        /// <param name="eXTraeuBP"></param>
        /// <param name="statusabfrage"></param>
        /// <param name="requestDatei"></param>
        /// <param name="programmInformation"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool SetzeStatusabfrageRequestEubp(out eXTraeuBP eXTraeuBP, Statusabfrage statusabfrage, string requestDatei, ProgrammInformation programmInformation, out string err)
        {
            // The euBP status header adds the institution name, GZip compression and the
            // encryption method of the Crypt interface.
            eXTraeuBP = new eXTraeuBP();
            //Header-Daten
            var parameter = new eXTraeuBP.TransportDaten()
            {
                Absender = new eXTraeuBP.Absender(),
                Empfaenger = new eXTraeuBP.Empfaenger(),
                Application = new eXTraeuBP.Application()
            };
            parameter.Absender = new eXTraeuBP.Absender() { Id = this.Zertifikat.ZertifizierungsAntrag.Id, Name = this.Zertifikat.ZertifizierungsAntrag.Institution };
            parameter.Empfaenger = new eXTraeuBP.Empfaenger() { Id = KonfigurationGesamt.Extra.GetKommunikationsDaten(statusabfrage.eXTraServer).Id };
            parameter.Application = new eXTraeuBP.Application() { Product = programmInformation.Produktname, Manufacturer = programmInformation.Hersteller };
            parameter.Kompression = new eXTraeuBP.Kompression() { KompressionsVerfahren = Kompressionsverfahren.GZip };
            parameter.Verschluesselung = new eXTraeuBP.Verschluesselung() { VerschlueselungsVerfahren = this.Crypt.VerschluesselungsVerfahren };
            parameter.KontaktEmailAdresse = new EmailAdresse() { Adresse = this.Zertifikat.KontaktEmailAdresse.Adresse };
            parameter.RequestId = eXTraeuBP.GetRequestId(parameter.Absender.Id);
            // Here the indicator comes from the procedure text, not from a file name. A value
            // starting with T or t gives Test, and any other start, such as E, D or P, gives Echt.
            // No error case exists on this path.
            parameter.TestIndicator = statusabfrage.Verfahren.StartsWith("T", StringComparison.OrdinalIgnoreCase) ? eXTraeuBP.TestIndicatorEnum.Test : eXTraeuBP.TestIndicatorEnum.Echt;

            VerschluesselungsParameter verschluesselungsParameter;
            // Same encryption rule as the other euBP and KomServer builders.
            SetzeVerschluesselungsParameter(VersandArtEnum.Statusabfrage, parameter.Absender.Id, out verschluesselungsParameter);
            if (verschluesselungsParameter == null)
            {
                Logger.Debug("StatusabfrageRequest wird nicht verschlüsselt");
                parameter.Verschluesselung.VerschlueselungsVerfahren = VerschluesselungsverfahrenEnum.None;
            }

            //Statusabfrage-Anforderungsdaten
            return eXTraeuBP.StatusabfrageRequestErzeugen(requestDatei, statusabfrage.DatenannahmeStelle, statusabfrage.Verfahren, statusabfrage.MaximaleAnzahlAbzurufenderPackages, parameter, verschluesselungsParameter, out err);
        }

        /// <summary>
        /// Prüft die für das Versenden einer Statusabfrage notwendigen Parameter.
        /// </summary>
        /// <param name="statusabfrage"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private static bool StatusabfrageParameterGueltig(Statusabfrage statusabfrage, out string err)
        {
            // A null query fails first. Otherwise only enum membership is checked, so None and
            // Unbekannt pass here, while ExtraParameterGueltig, called earlier in
            // VersendeStatusabfrage, rejects them.
            err = string.Empty;
            if (statusabfrage == null)
            {
                err = "Die Statusabfrage wurde nicht angegeben!";
                return false;
            }

            if (!Enum.GetValues(typeof(eXTraServerTyp)).Cast<eXTraServerTyp>().Any(item => item == statusabfrage.eXTraServer))
            {
                err = string.Format(StringHelper.FormatProvider, "Der Kommunikationsserver \"{0}\" der Statusabfrage wird nicht unterstützt!", statusabfrage.eXTraServer);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prüft die Parameter an denen der HTTP-Request ausgeführt wird.
        /// </summary>
        /// <param name="httpParameter"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool VersendeStatusabfrageParameterGueltig(HttpParameter httpParameter, out string err)
        {
            // The same HTTP checks as for receipts, but the directory is read from
            // KonfigurationGesamt instead of being passed in. This requires KonfigurationGesamt to
            // be non-null, which ExtraParameterGueltig ensured before.
            err = string.Empty;
            if (httpParameter == null)
            {
                err = "Die http-Parameter wurden nicht angegeben!";
                return false;
            }
            if (string.IsNullOrEmpty(httpParameter.Url))
            {
                err = "Die URL wurde nicht angegeben!";
                return false;
            }
            if (httpParameter.Port < 1)
            {
                err = "Der Port wurde nicht angegeben!";
                return false;
            }
            if (httpParameter.TimeOut < 1)
            {
                err = "Das Timeout wurde nicht angegeben!";
                return false;
            }

            if (string.IsNullOrEmpty(KonfigurationGesamt.Allgemein.Verzeichnis.Extra))
            {
                err = "Das Verzeichnis für die Ausgabe der eXTra-Dateien wurde nicht angegeben!";
                return false;
            }

            if (!System.IO.Directory.Exists(KonfigurationGesamt.Allgemein.Verzeichnis.Extra))
            {
                err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis für die Ausgabe der eXTra-Dateien \"{0}\" exitsiert nicht!", KonfigurationGesamt.Allgemein.Verzeichnis.Extra);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sendet die angegebenen Meldedateien.
        /// </summary>
        /// <param name="server">Der eXtra-Server</param>
        /// <param name="zielVerzeichnis">Das Verzeichnis für die Anforderungdatei</param>
        /// <param name="datenpakete">Die Datenpakete.</param>
        /// <param name="sendeErgebnis"></param>
        /// <param name="requestDatei"></param>
        /// <param name="responseDatei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public bool VersendeMeldeDateien(eXTraServerTyp server, string zielVerzeichnis, List<Datenpaket> datenpakete, out Http.SendFileResult sendeErgebnis, out string requestDatei, out string responseDatei, out string err)
        {
            // One time stamp for both file names, as in the status query.
            var jetzt = DateTime.Now;
            requestDatei = string.Empty;
            responseDatei = string.Empty;
            sendeErgebnis = Http.SendFileResult.OK;

            //Server
            this.eXTraServer = server;

            //Allgemeine Parameter prüfen
            if (!ExtraParameterGueltig(out err))
            {
                return false;
            }

            //Einstellungen ermitteln
            if (!ErmittleExtraServerEinstellungen(out err))
            {
                return false;
            }

            // Report packages use the Meldung entry of the communication settings for endpoint,
            // port and SSL.
            var httpParameter = new HttpParameter()
            {
                Url = KommunikationsEinstellungen.Meldung.URI,
                Port = KommunikationsEinstellungen.Meldung.Port,
                SSL = KommunikationsEinstellungen.Meldung.SSL,
                TimeOut = ServerEinstellungen.Timeout
            };

            //Parameter prüfen
            if (!VersendeMeldeDateiParameterGueltig(zielVerzeichnis, httpParameter, datenpakete, out err))
            {
                // Validates the target directory, the HTTP values and every package. The package
                // checks depend on eXTraServer, which is already set at this point.
                return false;
            }

            //Dateinamen setzen
            requestDatei = System.IO.Path.Combine(KonfigurationGesamt.Allgemein.Verzeichnis.Extra, string.Format(StringHelper.FormatProvider, @"MeldedateiRequest_{0}_{1}.xml", eXTraServer, Helper.UtcDatumFuerDateiname(jetzt)));
            // The request and response names share the server and the same UTC time stamp. The
            // files lie in the configured eXTra directory.
            responseDatei = System.IO.Path.Combine(KonfigurationGesamt.Allgemein.Verzeichnis.Extra, string.Format(StringHelper.FormatProvider, @"MeldedateiResponse_{0}_{1}.xml", eXTraServer, Helper.UtcDatumFuerDateiname(jetzt)));

            //Meldedatei-Request-Datei erzeugen
            eXTraKomServer extraKomServer;
            eXTraDsrv extraDsrv;
            eXTraeuBP extraEubp;
            eXTraDsvv extraDsvv;
            // The instance's configuration and certificate are passed explicitly, since the public
            // static builder has no access to instance state.
            if (!SetzeMeldeDateiRequest(eXTraServer, out extraKomServer, out extraDsrv, out extraEubp, out extraDsvv, KonfigurationGesamt, this.Zertifikat, datenpakete, requestDatei, out err))
            {
                return false;
            }

            //Senden
            sendeErgebnis = Senden(VersandArtEnum.Meldung, KommunikationsEinstellungen.Meldung.HandShake, httpParameter, requestDatei, responseDatei, DateTime.Now, out err);

            //Prüfung
            if (sendeErgebnis == Http.SendFileResult.Failure)
            {//Senden nicht erfolgreich
                // Reports are sent at once, with DateTime.Now as start time. On failure, both
                // files are deleted unless the debug flag is set.
                Logger.Warn("fehlgeschlagen");
                if (!KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.Debug)
                {
                    Helper.LoescheDatei(requestDatei);
                    Helper.LoescheDatei(responseDatei);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Erzeugt die Meldedatei für den angegebenen Server.
        /// </summary>
        /// <param name="eXTraServer"></param>
        /// <param name="extraKomServer"></param>
        /// <param name="extraDsrv"></param>
        /// <param name="extraEubp"></param>
        /// <param name="konfigurationGesamt"></param>
        /// <param name="zertifikat"></param>
        /// <param name="datenpakete"></param>
        /// <param name="requestDatei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public static bool SetzeMeldeDateiRequest(eXTraServerTyp eXTraServer, out eXTraKomServer extraKomServer, out eXTraDsrv extraDsrv, out eXTraeuBP extraEubp, out eXTraDsvv extraDsvv, KonfigurationCore.KonfigurationGesamt konfigurationGesamt, Zertifikat zertifikat, List<Datenpaket> datenpakete, string requestDatei, out string err)
        {
            // Public and static: the request file is built only from its parameters, without the
            // instance's settings or validation. The four out values start null, and only the
            // branch for the given server fills its builder.
            extraKomServer = null;
            extraDsrv = null;
            extraEubp = null;
            extraDsvv = null;

            switch (eXTraServer)
            {
                case eXTraServerTyp.eXTraKomServer:
                    {
                        if (SetzeMeldeDateiRequestKomServer(out extraKomServer, konfigurationGesamt, zertifikat, datenpakete, requestDatei, out err) == false)
                        {
                            return false;
                        }
                    }
                    break;

                case eXTraServerTyp.eXTraDsrv:
                    {
                        if (SetzeMeldeDateiRequestDsrv(out extraDsrv, eXTraServer, konfigurationGesamt, zertifikat, datenpakete, requestDatei, out err) == false)
                        {
                            return false;
                        }
                    }
                    break;

                case eXTraServerTyp.eXTraDsvv:
                    {
                        if (SetzeMeldeDateiRequestDsvv(out extraDsvv, eXTraServer, konfigurationGesamt, zertifikat, datenpakete, requestDatei, out err) == false)
                        {
                            return false;
                        }
                    }
                    break;

                case eXTraServerTyp.eXTraEubp:
                    {
                        if (SetzeMeldeDateiRequestEubp(out extraEubp, konfigurationGesamt, zertifikat, datenpakete, requestDatei, out err) == false)
                        {
                            return false;
                        }
                    }
                    break;

                default:
                    {
                        // Any server other than the four handled ones, including None and
                        // Unbekannt, ends here with an error.
                        err = string.Format(StringHelper.FormatProvider, "Der Kommunikationsserver \"{0}\" wird nicht unterstützt", eXTraServer);
                        return false;
                    }
            }

            return true;
        }



        /// <summary>
        /// Erzeugt die Meldedatei für das eXTra-KomServer.
        /// </summary>
        /// <param name="extraKomServer"></param>
        /// <param name="konfigurationGesamt"></param>
        /// <param name="zertifikat"></param>
        /// <param name="datenpakete"></param>
        /// <param name="requestDatei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private static bool SetzeMeldeDateiRequestKomServer(out eXTraKomServer extraKomServer, KonfigurationCore.KonfigurationGesamt konfigurationGesamt, Zertifikat zertifikat, IEnumerable<Datenpaket> datenpakete, string requestDatei, out string err)
        {
            // KomServer report request: the header identifies the certificate holder as sender and
            // the configured KomServer ID as receiver. Each package becomes its own PaketDaten
            // entry.
            extraKomServer = new eXTraKomServer();

            //Header-Daten
            var parameter = new eXTraKomServer.TransportDaten()
            {
                Absender = new eXTraKomServer.Absender(),
                Empfaenger = new eXTraKomServer.Empfaenger(),
                Application = new eXTraKomServer.Application()
            };
            parameter.Absender.SenderId = new eXTraKomServer.SenderReceiverId() { Id = zertifikat.ZertifizierungsAntrag.Id };
            parameter.Empfaenger.ReceiverId = new eXTraKomServer.SenderReceiverId() { Id = konfigurationGesamt.Extra.GetKommunikationsDaten(eXTraServerTyp.eXTraKomServer).Id };
            parameter.KontaktEmailAdresse = new EmailAdresse() { Adresse = zertifikat.KontaktEmailAdresse.Adresse };
            parameter.RequestId = extraKomServer.GetRequestId(parameter.Absender.SenderId.Id);
            // The application data comes from the configuration's DakotaApplication entry, because
            // this static path has no ProgrammInformation.
            parameter.Application.Product = konfigurationGesamt.DakotaApplication.Product;
            parameter.Application.Manufacturer = konfigurationGesamt.DakotaApplication.Manufacturer;

            //Nutzdatenpakete
            var nutzDaten = new List<eXTraKomServer.PaketDaten>();
            // Every package is copied field by field: IDs, contact address, sequence number,
            // compression and encryption method with the file sizes before and after each step,
            // the file path and the encoding.
            foreach (var datei in datenpakete)
            {
                var data = new eXTraKomServer.PaketDaten()
                {
                    Absender = new eXTraKomServer.Absender(),
                    Empfaenger = new eXTraKomServer.Empfaenger(),
                    KontaktEmailAdresse = new EmailAdresse(),
                    Kompression = new eXTraKomServer.Kompression(),
                    Verschluesselung = new eXTraKomServer.Verschluesselung()
                };

                data.Absender.SenderId = new eXTraKomServer.SenderReceiverId { Id = datei.AbsenderId };
                data.Empfaenger.ReceiverId = new eXTraKomServer.SenderReceiverId { Id = datei.EmpfaengerId };
                data.KontaktEmailAdresse.Adresse = datei.KontaktEmailAdresse.Adresse;
                data.DateifolgeNummer = datei.DateifolgeNummer;

                data.Kompression.KompressionsVerfahren = datei.Kompressionsverfahren;
                data.Kompression.DateiGroesseVorTransformation = datei.TransformationsInformation.DateiGroesseVorKomprimieren;
                data.Kompression.DateiGroesseNachTransformation = datei.TransformationsInformation.DateiGroesseNachKomprimieren;

                data.Verschluesselung.VerschlueselungsVerfahren = datei.Verschluesselungsverfahren;
                data.Verschluesselung.DateiGroesseVorTransformation = datei.TransformationsInformation.DateiGroesseVorVerschluesseln;
                data.Verschluesselung.DateiGroesseNachTransformation = datei.TransformationsInformation.DateiGroesseNachVerschluesseln;

                data.VerschluesselteNutzdatenDatei = datei.VerschluesselteNutzdatenDatei;
                // Each package gets its own request ID, derived from the package's sender ID, not
                // from the header's.
                data.RequestId = extraKomServer.GetRequestId(data.Absender.SenderId.Id);
                data.Encoding = datei.Encoding;

                nutzDaten.Add(data);
            }

            // Writes the header and all package entries into the request file.
            return extraKomServer.MeldeDateiRequestErzeugen(nutzDaten, parameter, requestDatei, out err);
        }

        /// <summary>
        /// Erzeugt die Meldedatei für den DSRV-Sofortmeldungsserver.
        /// </summary>
        /// <param name="extraDsrv"></param>
        /// <param name="server"></param>
        /// <param name="konfigurationGesamt"></param>
        /// <param name="zertifikat"></param>
        /// <param name="datenpakete"></param>
        /// <param name="requestDatei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private static bool SetzeMeldeDateiRequestDsrv(out eXTraDsrv extraDsrv, eXTraServerTyp server, KonfigurationCore.KonfigurationGesamt konfigurationGesamt, Zertifikat zertifikat, IEnumerable<Datenpaket> datenpakete, string requestDatei, out string err)
        {
            // DSRV report request: the header is built the same way as for KomServer, with the
            // configured ID of the given server as receiver.
            extraDsrv = new eXTraDsrv();

            //Header-Daten
            var parameter = new eXTraDsrv.TransportDaten()
            {
                Absender = new eXTraDsrv.Absender(),
                Empfaenger = new eXTraDsrv.Empfaenger(),
                Application = new eXTraDsrv.Application()
            };
            parameter.Absender.Id = zertifikat.ZertifizierungsAntrag.Id;
            parameter.Empfaenger.Id = konfigurationGesamt.Extra.GetKommunikationsDaten(server).Id;
            parameter.KontaktEmailAdresse = new EmailAdresse() { Adresse = zertifikat.KontaktEmailAdresse.Adresse };
            parameter.RequestId = extraDsrv.GetRequestId(parameter.Absender.Id);
            parameter.Application.Product = konfigurationGesamt.DakotaApplication.Product;
            parameter.Application.Manufacturer = konfigurationGesamt.DakotaApplication.Manufacturer;

            //Nutzdatenpakete
            var paketDaten = new eXTraDsrv.PaketDaten();
            // One PaketDaten object is refilled on each pass, so it ends with the values of the
            // last package. After DatenpaketeGueltig, DSRV accepts only one package, so that
            // package is the one sent.
            foreach (var datei in datenpakete)
            {
                paketDaten.Absender = new eXTraDsrv.Absender();
                paketDaten.Empfaenger = new eXTraDsrv.Empfaenger();
                paketDaten.KontaktEmailAdresse = new EmailAdresse();
                paketDaten.Kompression = new eXTraDsrv.Kompression();
                paketDaten.Verschluesselung = new eXTraDsrv.Verschluesselung();

                paketDaten.Absender.Id = datei.AbsenderId;
                paketDaten.Empfaenger.Id = datei.EmpfaengerId;
                paketDaten.KontaktEmailAdresse.Adresse = datei.KontaktEmailAdresse.Adresse;
                paketDaten.DateifolgeNummer = datei.DateifolgeNummer;

                paketDaten.Kompression.KompressionsVerfahren = datei.Kompressionsverfahren;
                paketDaten.Kompression.DateiGroesseVorTransformation = datei.TransformationsInformation.DateiGroesseVorKomprimieren;
                paketDaten.Kompression.DateiGroesseNachTransformation = datei.TransformationsInformation.DateiGroesseNachKomprimieren;

                paketDaten.Verschluesselung.VerschlueselungsVerfahren = datei.Verschluesselungsverfahren;
                paketDaten.Verschluesselung.DateiGroesseVorTransformation = datei.TransformationsInformation.DateiGroesseVorVerschluesseln;
                paketDaten.Verschluesselung.DateiGroesseNachTransformation = datei.TransformationsInformation.DateiGroesseNachVerschluesseln;

                paketDaten.VerschluesselteNutzdatenDatei = datei.VerschluesselteNutzdatenDatei;
                // The package request ID comes from the package's sender ID.
                paketDaten.RequestId = extraDsrv.GetRequestId(paketDaten.Absender.Id);
                paketDaten.Encoding = datei.Encoding;
            }

            // Writes the single package entry and the header into the request file.
            return extraDsrv.MeldeDateiRequestErzeugen(paketDaten, parameter, requestDatei, out err);
        }

        /// <summary>
        /// Erzeugt die Meldedatei für DSVV-Versicherungsnummernserver.
        /// </summary>
        /// <param name="extraDsvv"></param>
        /// <param name="server"></param>
        /// <param name="konfigurationGesamt"></param>
        /// <param name="zertifikat"></param>
        /// <param name="datenpakete"></param>
        /// <param name="requestDatei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private static bool SetzeMeldeDateiRequestDsvv(out eXTraDsvv extraDsvv, eXTraServerTyp server, KonfigurationCore.KonfigurationGesamt konfigurationGesamt, Zertifikat zertifikat, IEnumerable<Datenpaket> datenpakete, string requestDatei, out string err)
        {
            // DSVV follows the DSRV scheme: the header from certificate and configuration, and one
            // reused package object.
            extraDsvv = new eXTraDsvv();

            //Header-Daten
            var parameter = new eXTraDsvv.TransportDaten()
            {
                Absender = new eXTraDsvv.Absender(),
                Empfaenger = new eXTraDsvv.Empfaenger(),
                Application = new eXTraDsvv.Application()
            };
            parameter.Absender.Id = zertifikat.ZertifizierungsAntrag.Id;
            parameter.Empfaenger.Id = konfigurationGesamt.Extra.GetKommunikationsDaten(server).Id;
            parameter.KontaktEmailAdresse = new EmailAdresse() { Adresse = zertifikat.KontaktEmailAdresse.Adresse };
            parameter.RequestId = extraDsvv.GetRequestId(parameter.Absender.Id);
            parameter.Application.Product = konfigurationGesamt.DakotaApplication.Product;
            parameter.Application.Manufacturer = konfigurationGesamt.DakotaApplication.Manufacturer;

            //Nutzdatenpakete
            var paketDaten = new eXTraDsvv.PaketDaten();
            // As with DSRV, one object is refilled per pass. DatenpaketeGueltig allows only one
            // package for DSVV.
            foreach (var datei in datenpakete)
            {
                paketDaten.Absender = new eXTraDsvv.Absender();
                paketDaten.Empfaenger = new eXTraDsvv.Empfaenger();
                paketDaten.KontaktEmailAdresse = new EmailAdresse();
                paketDaten.Kompression = new eXTraDsvv.Kompression();
                paketDaten.Verschluesselung = new eXTraDsvv.Verschluesselung();

                paketDaten.Absender.Id = datei.AbsenderId;
                paketDaten.Empfaenger.Id = datei.EmpfaengerId;
                paketDaten.KontaktEmailAdresse.Adresse = datei.KontaktEmailAdresse.Adresse;
                paketDaten.DateifolgeNummer = datei.DateifolgeNummer;

                paketDaten.Kompression.KompressionsVerfahren = datei.Kompressionsverfahren;
                paketDaten.Kompression.DateiGroesseVorTransformation = datei.TransformationsInformation.DateiGroesseVorKomprimieren;
                paketDaten.Kompression.DateiGroesseNachTransformation = datei.TransformationsInformation.DateiGroesseNachKomprimieren;

                paketDaten.Verschluesselung.VerschlueselungsVerfahren = datei.Verschluesselungsverfahren;
                paketDaten.Verschluesselung.DateiGroesseVorTransformation = datei.TransformationsInformation.DateiGroesseVorVerschluesseln;
                paketDaten.Verschluesselung.DateiGroesseNachTransformation = datei.TransformationsInformation.DateiGroesseNachVerschluesseln;

                paketDaten.VerschluesselteNutzdatenDatei = datei.VerschluesselteNutzdatenDatei;
                paketDaten.RequestId = extraDsvv.GetRequestId(paketDaten.Absender.Id);
                paketDaten.Encoding = datei.Encoding;
            }

            return extraDsvv.MeldeDateiRequestErzeugen(paketDaten, parameter, requestDatei, out err);
        }

        /// <summary>
        /// Erzeugt die Meldedatei für den eXTra-euBP.
        /// </summary>
        /// <param name="extraEubp"></param>
        /// <param name="konfigurationGesamt"></param>
        /// <param name="zertifikat"></param>
        /// <param name="datenpakete"></param>
        /// <param name="requestDatei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private static bool SetzeMeldeDateiRequestEubp(out eXTraeuBP extraEubp, KonfigurationCore.KonfigurationGesamt konfigurationGesamt, Zertifikat zertifikat, List<Datenpaket> datenpakete, string requestDatei, out string err)
        {
            // euBP report request: the header adds the institution name and a test indicator taken
            // from the first package's file name.
            extraEubp = new eXTraeuBP();

            //Header-Daten
            var parameter = new eXTraeuBP.TransportDaten()
            {
                Absender = new eXTraeuBP.Absender(),
                Empfaenger = new eXTraeuBP.Empfaenger(),
                Application = new eXTraeuBP.Application()
            };
            parameter.Absender.Id = zertifikat.ZertifizierungsAntrag.Id;
            parameter.Absender.Name = zertifikat.ZertifizierungsAntrag.Institution;
            parameter.Empfaenger.Id = konfigurationGesamt.Extra.GetKommunikationsDaten(eXTraServerTyp.eXTraEubp).Id;
            parameter.KontaktEmailAdresse = new EmailAdresse() { Adresse = zertifikat.KontaktEmailAdresse.Adresse };
            // The request ID is derived only after the test indicator succeeds. An error text from
            // GetTestIndicator stops the build with that message.
            parameter.TestIndicator = GetTestIndicator(datenpakete, out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            parameter.RequestId = extraEubp.GetRequestId(parameter.Absender.Id);
            parameter.Application.Product = konfigurationGesamt.DakotaApplication.Product;
            parameter.Application.Manufacturer = konfigurationGesamt.DakotaApplication.Manufacturer;

            //Nutzdatenpakete
            var nutzDaten = new List<eXTraeuBP.MessageDaten>();
            // Each package becomes a MessageDaten entry with the sender name and the euBP fields
            // in addition to the common ones.
            foreach (var datei in datenpakete)
            {
                var data = new eXTraeuBP.MessageDaten()
                {
                    Absender = new eXTraeuBP.Absender(),
                    Empfaenger = new eXTraeuBP.Empfaenger(),
                    KontaktEmailAdresse = new EmailAdresse(),
                    Kompression = new eXTraeuBP.Kompression(),
                    Verschluesselung = new eXTraeuBP.Verschluesselung()
                };

                data.Absender.Id = datei.AbsenderId;
                data.Absender.Name = datei.AbsenderName;
                data.Empfaenger.Id = datei.EmpfaengerId;
                data.KontaktEmailAdresse.Adresse = datei.KontaktEmailAdresse.Adresse;
                data.DateifolgeNummer = datei.DateifolgeNummer;

                data.Kompression.KompressionsVerfahren = datei.Kompressionsverfahren;
                data.Kompression.DateiGroesseVorTransformation = datei.TransformationsInformation.DateiGroesseVorKomprimieren;
                data.Kompression.DateiGroesseNachTransformation = datei.TransformationsInformation.DateiGroesseNachKomprimieren;

                data.Verschluesselung.VerschlueselungsVerfahren = datei.Verschluesselungsverfahren;
                data.Verschluesselung.DateiGroesseVorTransformation = datei.TransformationsInformation.DateiGroesseVorVerschluesseln;
                data.Verschluesselung.DateiGroesseNachTransformation = datei.TransformationsInformation.DateiGroesseNachVerschluesseln;

                data.VerschluesselteNutzdatenDatei = datei.VerschluesselteNutzdatenDatei;
                data.RequestId = extraEubp.GetRequestId(data.Absender.Id);

                //euBP
                data.FolgeMessage = datei.euBPFolgeMessage;
                data.KennzeichenSendungKomplett = datei.euBPKennzeichenSendungKomplett;
                data.KennzeichenStornierung = datei.euBPKennzeichenStornierung;
                // Case number and extra parameter are trimmed of surrounding whitespace. A null
                // value stays null through the ?. operator.
                data.ZusatzParameter = datei.euBPZusatzParameter?.Trim();
                data.AktenzeichenAbsender = datei.euBPAktenzeichenAbsender?.Trim();
                data.VersionsNummer = datei.euBPSchnittstellenVersion;

                nutzDaten.Add(data);
            }

            //Meldedatei erzeugen
            return extraEubp.MeldeDateiRequestErzeugen(nutzDaten, parameter, requestDatei, out err);
        }

        /// <summary>
        /// Liefert den korrekten Testindicator zu einem Dateinamen.
        /// </summary>
        /// <param name="datenpakete">Die Datenpakete.</param>
        /// <returns></returns>
        private static eXTraeuBP.TestIndicatorEnum GetTestIndicator(IEnumerable<Datenpaket> datenpakete, out string err)
        {
            // Same first-element E/T rule as for receipts, applied to the name of the encrypted
            // payload file. For example, "T123.dat" gives Test. DatenpaketeGueltig has already
            // required each name to start with E or T, so on the VersendeMeldeDateien path the
            // error branches serve only as a fallback.
            err = string.Empty;

            if (datenpakete == null)
            {
                err = "Der Testindicator kann nicht bestimmt werden, da keine Datenpakete angegeben wurden!";
                return eXTraeuBP.TestIndicatorEnum.None;
            }

            foreach (var datenpaket in datenpakete)
            {
                try
                {
                    //Nur der erste Testindikator wird für Versand berücksichtigt
                    var dateiname = System.IO.Path.GetFileName(datenpaket.VerschluesselteNutzdatenDatei);

                    if (dateiname == null)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Der Testindicator kann nicht bestimmt werden, da der Dateiname der Datei \"{0}\" nicht ermittelt werden kann!", datenpaket.VerschluesselteNutzdatenDatei);
                        return eXTraeuBP.TestIndicatorEnum.None;
                    }

                    if (dateiname.StartsWith("E", StringComparison.OrdinalIgnoreCase))
                    {
                        return eXTraeuBP.TestIndicatorEnum.Echt;
                    }
                    if (dateiname.StartsWith("T", StringComparison.OrdinalIgnoreCase))
                    {
                        return eXTraeuBP.TestIndicatorEnum.Test;
                    }
                    err = string.Format(StringHelper.FormatProvider, "Der Testindicator kann nicht bestimmt werden, da der Dateiname \"{0}\" weder mit \"E\" noch mit \"T\" beginnt!", datenpaket.VerschluesselteNutzdatenDatei);
                    return eXTraeuBP.TestIndicatorEnum.None;

                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Der Testindicator kann nicht bestimmt werden, da der Dateiname der Datei \"{0}\" nicht ermittelt werden kann! {1}", datenpaket.VerschluesselteNutzdatenDatei, ex.Message);
                    return eXTraeuBP.TestIndicatorEnum.None;
                }
            }

            err = "Der Testindicator kann nicht bestimmt werden, da keine Datenpakete angegeben wurden!";
            return eXTraeuBP.TestIndicatorEnum.None;

        }


        /// <summary>
        /// Prüft die für das Versenden einer Meldedatei notwendigen Parameter.
        /// </summary>
        /// <param name="zielVerzeichnis"></param>
        /// <param name="httpParameter"></param>
        /// <param name="datenpakete"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool VersendeMeldeDateiParameterGueltig(string zielVerzeichnis, HttpParameter httpParameter, List<Datenpaket> datenpakete, out string err)
        {
            //versendeMeldungArgumente 
            err = string.Empty;

            // The target directory is checked first and must exist. Then come the HTTP values and
            // finally every package.
            if (string.IsNullOrEmpty(zielVerzeichnis))
            {
                err = "Das Verzeichnis für die Ausgabe der eXTra-Dateien wurde nicht angegeben!";
                return false;
            }

            if (!System.IO.Directory.Exists(zielVerzeichnis))
            {
                err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis für die Ausgabe der eXTra-Dateien \"{0}\" exitsiert nicht!", zielVerzeichnis);
                return false;
            }

            //httpParameter
            if (httpParameter == null)
            {
                err = "Die http-Parameter wurden nicht angegeben!";
                return false;
            }
            if (string.IsNullOrEmpty(httpParameter.Url))
            {
                err = "Die URL wurde nicht angegeben!";
                return false;
            }
            if (httpParameter.Port < 1)
            {
                err = "Der Port wurde nicht angegeben!";
                return false;
            }
            if (httpParameter.TimeOut < 1)
            {
                err = "Das Timeout wurde nicht angegeben!";
                return false;
            }

            // DatenpaketeGueltig's err becomes this method's err.
            if (!DatenpaketeGueltig(datenpakete, out err))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prüft, ob alle Angaben in den Datenpaketen korrekt sind.
        /// </summary>
        /// <param name="datenpakete"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool DatenpaketeGueltig(IList<Datenpaket> datenpakete, out string err)
        {
            // Checks the list as a whole first, then each package in order. The first failure sets
            // err and stops, and messages give the one-based package number (i + 1).
            err = string.Empty;
            if (datenpakete == null)
            {
                err = "Die Datenpakete wurden nicht angegeben!";
                return false;
            }

            if (datenpakete.Count < 1)
            {
                err = "Die Datenpakete enthalten keine Einträge!";
                return false;
            }

            // DSRV and DSVV accept exactly one package. Their builders fill a single package
            // object that would keep only the last of several.
            if (eXTraServer == eXTraServerTyp.eXTraDsrv && datenpakete.Count > 1)
            {
                err = "Es darf nur ein Datenpaket angegeben werden!";
                return false;
            }

            if (eXTraServer == eXTraServerTyp.eXTraDsvv && datenpakete.Count > 1)
            {
                err = "Es darf nur ein Datenpaket angegeben werden!";
                return false;
            }

            for (int i = 0; i < datenpakete.Count; i++)
            {
                var datenpaket = datenpakete[i];

                if (datenpaket.KontaktEmailAdresse == null)
                {
                    err = string.Format(StringHelper.FormatProvider, "Beim {0}. Datenpaket wurde die Kontakt-E-Mail-Adresse nicht angegeben!", i + 1);
                    return false;
                }
                if (string.IsNullOrEmpty(datenpaket.KontaktEmailAdresse.Adresse))
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Kontakt-E-Mail-Adresse des {0}. Datenpakets ist leer!", i + 1);
                    return false;
                }

                //Absender-ID
                if (string.IsNullOrEmpty(datenpaket.AbsenderId))
                {
                    err = string.Format(StringHelper.FormatProvider, "Beim {0}. Datenpaket wurde die Absender-ID nicht angegeben!", i + 1);
                    return false;
                }
                int idWert;
                // The ID must parse as a 32-bit integer of at least 1. For example, "12345678"
                // passes, "00000001" passes as 1, "0" fails, and "9999999999" fails because it
                // exceeds 2147483647.
                if (!int.TryParse(datenpaket.AbsenderId, out idWert) || idWert < 1)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Absender-ID \"{0}\" des {1}. Datenpakets ist kein Zahl! Die Absender-ID muss eine Ganzzahl sein!", datenpaket.AbsenderId, i + 1);
                    return false;
                }

                //Empfänger-ID
                if (string.IsNullOrEmpty(datenpaket.EmpfaengerId))
                {
                    err = string.Format(StringHelper.FormatProvider, "Beim {0}. Datenpaket wurde die Empfänger-ID nicht angegeben!", i + 1);
                    return false;
                }
                // Same integer rule for the receiver ID, reusing the same idWert variable.
                if (!int.TryParse(datenpaket.EmpfaengerId, out idWert) || idWert < 1)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Empfänger-ID \"{0}\" des {1}. Datenpakets ist kein Zahl! Die Empfänger-ID muss eine Ganzzahl sein!", datenpaket.EmpfaengerId, i + 1);
                    return false;
                }

                //Nutzdaten
                if (string.IsNullOrEmpty(datenpaket.VerschluesselteNutzdatenDatei))
                {
                    err = string.Format(StringHelper.FormatProvider, "Im {0}. Datenpaket wurde die Nutzdatendatei nicht angegeben!", i + 1);
                    return false;
                }
                // The payload file must exist at validation time. Its name must start with E or T,
                // ignoring case, because the euBP test indicator is later read from that first
                // letter.
                if (!System.IO.File.Exists(datenpaket.VerschluesselteNutzdatenDatei))
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" des {1}. Datenpakets existiert nicht!", datenpaket.VerschluesselteNutzdatenDatei, i + 1);
                    return false;
                }
                var nutzdatenDatei = System.IO.Path.GetFileName(datenpaket.VerschluesselteNutzdatenDatei);
                if (string.IsNullOrEmpty(nutzdatenDatei))
                {
                    err = string.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" des {1}. Datenpakets kann nicht ermittelt werden!", datenpaket.VerschluesselteNutzdatenDatei, i + 1);
                    return false;
                }
                if (!nutzdatenDatei.StartsWith("T", StringComparison.OrdinalIgnoreCase) && !nutzdatenDatei.StartsWith("E", StringComparison.OrdinalIgnoreCase))
                {
                    err = string.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" des {1}. Datenpakets muss mit \"E\" oder \"T\" beginnen!", datenpaket.VerschluesselteNutzdatenDatei, i + 1);
                    return false;
                }

                //DateifolgeNummer
                if (string.IsNullOrEmpty(datenpaket.DateifolgeNummer))
                {
                    err = string.Format(StringHelper.FormatProvider, "Im {0}. Datenpaket wurde die Dateifolgenummer nicht angegeben!", i + 1);
                    return false;
                }
                // The number must be exactly six characters and parse to at least 1. For example,
                // "000123" passes, "12345" fails on length, and "000000" fails as 0.
                if (datenpaket.DateifolgeNummer.Length != 6)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Dateifolgenummer \"{0}\" des {1}. Datenpaket ist nicht zulässig! Die Dateifolgenummer muss eine 6-stellige Ganzzahl mit führenden Nullen sein!", datenpaket.DateifolgeNummer, i + 1);
                    return false;
                }
                if (!int.TryParse(datenpaket.DateifolgeNummer, out idWert) || idWert < 1)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Dateifolgenummer \"{0}\" des {1}. Datenpaket ist keine Zahl! Die Dateifolgenummer muss eine 6-stellige Ganzzahl mit führenden Nullen sein!", datenpaket.DateifolgeNummer, i + 1);
                    return false;
                }

                //Kompression
                if (datenpaket.Kompressionsverfahren != Kompressionsverfahren.GZip)
                {
                    err = string.Format(StringHelper.FormatProvider, "Das Kompressionsverfahren \"{0}\" im {1}. Datenpaket ist nicht zulässig!", datenpaket.Kompressionsverfahren, i + 1);
                    return false;
                }

                //Verschlüsselung
                if (datenpaket.Verschluesselungsverfahren != VerschluesselungsverfahrenEnum.CMS && datenpaket.Verschluesselungsverfahren != VerschluesselungsverfahrenEnum.None)
                {
                    // Only CMS and None are accepted as encryption method.
                    err = string.Format(StringHelper.FormatProvider, "Das Verschlüsselungsverfahren \"{0}\" im {1}. Datenpaket ist nicht zulässig!", datenpaket.Verschluesselungsverfahren, i + 1);
                    return false;
                }

                // Beim eXTra-euBP
                if (!string.IsNullOrEmpty(datenpaket.euBPAktenzeichenAbsender))
                {
                    // The euBP case number is checked only when set. It may not exceed
                    // eXTraeuBP.MaximaleLaengeAktenzeichenAbsender characters or contain the
                    // separator that eXTraeuBP.EnthaeltTrennzeichen detects.
                    if (datenpaket.euBPAktenzeichenAbsender.Length > eXTraeuBP.MaximaleLaengeAktenzeichenAbsender)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Das Aktenzeichen des Absenders im {0}. Datenpaket enthält mehr als {1} Zeichen!", i + 1, eXTraeuBP.MaximaleLaengeAktenzeichenAbsender);
                        return false;
                    }
                    if (eXTraeuBP.EnthaeltTrennzeichen(datenpaket.euBPAktenzeichenAbsender))
                    {
                        err = string.Format(StringHelper.FormatProvider, "Das Aktenzeichen des Absenders im {0}. Datenpaket enthält das Trennzeichen!", i + 1);
                        return false;
                    }
                }

                // The extra parameter follows the same rule, with its own maximum length.
                if (!string.IsNullOrEmpty(datenpaket.euBPZusatzParameter))
                {
                    if (datenpaket.euBPZusatzParameter.Length > eXTraeuBP.MaximaleLaengeZusatzParameter)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Der Zusatzparameter im {0}. Datenpaket enthält mehr als {1} Zeichen!", i + 1, eXTraeuBP.MaximaleLaengeZusatzParameter);
                        return false;
                    }
                    if (eXTraeuBP.EnthaeltTrennzeichen(datenpaket.euBPZusatzParameter))
                    {
                        err = string.Format(StringHelper.FormatProvider, "Der Zusatzparameter im {0}. Datenpaket enthält das Trennzeichen!", i + 1);
                        return false;
                    }
                }


                //Transformationsinformationen
                if (datenpaket.TransformationsInformation == null)
                {
                    // Every file size must be at least 1. A missing TransformationsInformation
                    // object is reported before the sizes are read.
                    err = "Die Transformationsinformationen wurden nicht angegeben!";
                    return false;
                }
                if (datenpaket.TransformationsInformation.DateiGroesseVorKomprimieren < 1)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Dateigöße \"{0}\" vor dem Komprimieren des {1}. Datenpakets ist nicht zulässig!", datenpaket.TransformationsInformation.DateiGroesseVorKomprimieren, i + 1);
                    return false;
                }
                if (datenpaket.TransformationsInformation.DateiGroesseNachKomprimieren < 1)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Dateigöße \"{0}\" nach dem Komprimieren des {1}. Datenpakets ist nicht zulässig!", datenpaket.TransformationsInformation.DateiGroesseNachKomprimieren, i + 1);
                    return false;
                }
                if (datenpaket.TransformationsInformation.DateiGroesseVorVerschluesseln < 1)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Dateigöße \"{0}\" vor dem Verschlüsseln des {1}. Datenpakets ist nicht zulässig!", datenpaket.TransformationsInformation.DateiGroesseVorVerschluesseln, i + 1);
                    return false;
                }
                if (datenpaket.TransformationsInformation.DateiGroesseNachVerschluesseln < 1)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Dateigöße \"{0}\" nach dem Verschlüsseln des {1}. Datenpakets ist nicht zulässig!", datenpaket.TransformationsInformation.DateiGroesseNachVerschluesseln, i + 1);
                    return false;
                }

                // The encoding must be non-empty and equal, ignoring case, to the name of a
                // ZeichensatzAufragssatzdatei member. All(... != 0) is true only when no name
                // matches, and that case is rejected.
                if (string.IsNullOrEmpty(datenpaket.Encoding))
                {
                    err = string.Format(StringHelper.FormatProvider, @"Der Zeichensatz des {0}. Datenpakets ist leer und nicht zulässig!", i + 1);
                    return false;
                }
                if (Enum.GetValues(typeof(ZeichensatzAufragssatzdatei)).Cast<ZeichensatzAufragssatzdatei>().All(item => string.Compare(datenpaket.Encoding, item.ToString(), StringComparison.OrdinalIgnoreCase) != 0))
                {
                    err = string.Format(StringHelper.FormatProvider, @"Der Zeichensatz ""{0}"" des {1}. Datenpakets ist ungültig!", datenpaket.Encoding, i + 1);
                    return false;
                }
            }

            return true;
        }

        #endregion fachliche Methoden

        /// <summary>
        /// Container für die Http-Parameter
        /// </summary>
        private class HttpParameter
        {
            /// <summary>
            /// Endpoint data for one send, built from the communication settings; the timeout comes
            /// from the server entry. Each Versende method builds one and validates it before
            /// Senden uses it.
            /// </summary>
            public string Url { get; set; }
            public int Port { get; set; }
            public bool SSL { get; set; }
            public int TimeOut { get; set; }
        };

        /// <summary>
        /// Container für den Programm-Information.
        /// </summary>
        public class ProgrammInformation
        {
            /// <summary>
            /// Der Produktname
            /// </summary>
            public string Produktname { get; set; }

            /// <summary>
            /// Der Herstellername
            /// </summary>
            public string Hersteller { get; set; }
        };

        /// <summary>
        /// Container für die Statusabfrage.
        /// </summary>
        public class Statusabfrage
        {
            /// <summary>
            /// Kommunikationsserver
            /// </summary>
            public eXTraServerTyp eXTraServer { get; set; }
            /// <summary>
            /// Die HTTP-Url
            /// </summary>
            public string Url { get; set; }
            /// <summary>
            /// Empfängerkennung / Datenannahmestelle (bis zu 8 Zeichen eines DABKLG-Schlüssels)
            /// </summary>
            public string DatenannahmeStelle { get; set; }
            /// <summary>
            /// Lese-Kennzeichen / Verfahren (T, E, Additional: D, P, V)
            /// </summary>
            public string Verfahren { get; set; }
            /// <summary>
            /// AntwortKennung (ResponseID) aus dem Transportheader der Antwort
            /// </summary>
            public string ResponseId { get; set; }
            /// <summary>
            /// Meldungsgruppe (nur beim Versicherungsnummernserver (DSVV) , Werte siehe DSVV-Spezifikation)
            /// </summary>
            public string DataType { get; set; }
            /// <summary>
            /// Maximale Anzahl der abzurufenden Meldungen 
            /// </summary>
            public int MaximaleAnzahlAbzurufenderPackages { get; set; }
        };

        /// <summary>
        /// Container für die Meldedatenpakete.
        /// </summary>
        public class Datenpaket
        {
            /// <summary>
            /// Der Pfad mit dem Dateinamen der verschlüsselten Nutzdaten.
            /// </summary>
            public string VerschluesselteNutzdatenDatei { get; set; }

            /// <summary>
            /// Die Dateifolgenummer / Nummer der Datei im Datenaustauschvorgang (6-stellige Ganzzahl mit führenden Nullen)
            /// </summary>
            public string DateifolgeNummer { get; set; }

            /// <summary>
            /// Das Kompressionsverfahren (nur bei KomServer generell, bei den DSE Server immer dbCompressionOff)
            /// </summary>
            public Kompressionsverfahren Kompressionsverfahren { get; set; }

            /// <summary>
            /// Das Verschlüsselungsverfahren (Werte siehe ...Verschluesselung-Element)
            /// </summary>
            public VerschluesselungsverfahrenEnum Verschluesselungsverfahren { get; set; }

            /// <summary>
            /// Die Absender-ID des Datenpakets (entspricht bei KomServer SenderID im Header)
            /// </summary>
            public string AbsenderId { get; set; }

            /// <summary>
            /// Die Absender-Bezeichnung des Datenpakets
            /// </summary>
            public string AbsenderName { get; set; }

            /// <summary>
            /// Die Empfänger-ID des Datenpakets (entspricht bei KomServer ReceiverID im Header)
            /// </summary>
            public string EmpfaengerId { get; set; }

            /// <summary>
            /// Die Kontakt-E-Mail-Adresse des Datenpakets (entspricht Header beim KomServer,
            /// und beim MDSR das Vorgabefeld am Paketende)
            /// </summary>
            public EmailAdresse KontaktEmailAdresse { get; set; }

            /// <summary>
            /// Informationen zu der Dateigröße vor und nach dem Komprimiern / Verschlüsseln
            /// </summary>
            public TransformationsInformation TransformationsInformation { get; set; }


            #region eXTra-euBP-spezifische Daten

            /// <summary>
            /// Das euBP-spezifische Feld [Schnittstellenversion].
            /// </summary>
            public string euBPSchnittstellenVersion;

            /// <summary>
            /// Das euBP-spezifische Feld [Zusatzparameter].
            /// </summary>
            public string euBPZusatzParameter;


            /// <summary>
            /// Das euBP-spezifische Feld [FolgeMessage].
            /// 
            /// Erlaubte Werte
            ///     - NächsteMessage: ja / nein 
            /// </summary>
            public string euBPFolgeMessage { get; set; }

            /// <summary>
            /// Das euBP-spezifische Feld [Sendung komplett].
            /// 
            /// Erlaubte Werte
            ///     - Sendung: muss bei Folgemessage gesetzt sein
            ///     - SendungKomplett: asynchron / abgeschlossen
            /// </summary>
            public string euBPKennzeichenSendungKomplett { get; set; }

            /// <summary>
            /// Das euBP-spezifische Feld [Aktenzeichen Absender]
            /// 
            /// Erlaubte Werte
            ///     - Mandantenfähigkeit über das Aktenzeichen des Absenders (max. 50 Zeichen inkl. möglicher + bis zu 2 Aktenzeichen insgesamt,
            ///        d.h. maximal 48 Zeichen inkl. möglicher + bei der Angabe von 2 Aktenzeichen)
            /// </summary>
            public string euBPAktenzeichenAbsender;

            /// <summary>
            /// Das euBP-spezifische Feld [Kennzeichen Stornierung]
            /// 
            /// Erlaubte Werte
            ///     - StornierungGesamtsendungDateien: true / false
            ///     -  true = die bereits in Sendung vorher aufgeführten Dateien (bis auf Fortsetzungsmessages wie z.B. bei ED) sollen storniert werden
            ///     Hinweis: Das Kennzeichen kann nicht für die Sendung einer einzelnen Datei, sondern nur einer Gesamtsendung gesetzt werden.
            /// </summary>
            public string euBPKennzeichenStornierung { get; set; }


            #endregion eXTra-euBP-spezifische Daten


            /// <summary>
            /// Die Encodierung
            /// </summary>
            public string Encoding { get; set; }

        };



        /// <summary>
        /// Enthält die Größen der einzelnen Dateien.
        /// </summary>
        public class TransformationsInformation
        {
            /// <summary>
            /// Die Größe in Bytes der ursprünglichen Datei.
            /// </summary>
            public long DateiGroesseVorKomprimieren { get; set; }

            /// <summary>
            /// Die Größe der komprimierten Datei.
            /// </summary>
            public long DateiGroesseNachKomprimieren { get; set; }

            /// <summary>
            /// Die Größe der unverschlüsselten Datei.
            /// </summary>
            public long DateiGroesseVorVerschluesseln { get; set; }

            /// <summary>
            /// Die Größe der verschlüsselten Datei.
            /// </summary>
            public long DateiGroesseNachVerschluesseln { get; set; }
        }

        /// <summary>
        /// Enthält das Versandart.
        /// </summary>
        private enum VersandArtEnum
        {
            /// <summary>
            /// Meldung
            /// </summary>
            Meldung = 0,

            /// <summary>
            /// Statusabfrage
            /// </summary>
            Statusabfrage = 1,

            /// <summary>
            /// Quittung
            /// </summary>
            Quittung = 2
        };
    }
}
