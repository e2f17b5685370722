/*
 * Sends one certification request file to a trust center over HTTP on a background thread while
 * showing a progress dialog, then reads the saved response file and tells the user what happened.
 * The caller sets the connection properties, credentials, request and response paths and
 * OstcFunktion before showing the form. The Shown handler starts bgWorker, DoWork does the
 * transfer away from the UI thread, and RunWorkerCompleted passes control to one of three response
 * readers chosen by OstcFunktion. Those readers and WerteReturnCodeaus share the OstcErgebnis code
 * and append HTML to lblInfo. They set FehlerMeldung, Ergebnis, AuftragsNummer or
 * OeffentlicherSchluessel for the caller to read after the dialog closes, and closing is blocked
 * until the worker has finished.
 */
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Crypt;
using Solratia.dakota.eXTraCore;
using Solratia.dakota.Konfiguration;
using Solratia.dakota.Konstanten;
using Solratia.dakota.RegHelper;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Solratia.dakota.Views
{
    /// <summary>
    /// ein Formular, um Anfragen zum Zertifizierungsantrag an das SOLRATIA TrustCenter zu senden
    /// </summary>
    public class OstcVersandForm : Form
    {
        private IContainer components = null;
        /// <summary>
        /// Starts disabled in InitializeComponent and is enabled only at the end of
        /// bgWorker_RunWorkerCompleted; as the AcceptButton it then closes the dialog on Enter or
        /// click.
        /// </summary>
        private Button cmdOk;
        /// <summary>
        /// Hidden at design time and shown only once work starts; it animates as a marquee until
        /// completion switches it to Continuous.
        /// </summary>
        private ProgressBar pgbMarquee;
        /// <summary>
        /// Holds all user-facing text as C1SuperLabel HTML. The handlers replace it at start and at
        /// completion, and the response readers append to it with +=, so the order of those calls
        /// determines the final message.
        /// </summary>
        public C1SuperLabel lblInfo;
        /// <summary>
        /// Raises DoWork on a thread-pool thread and RunWorkerCompleted back on the UI thread;
        /// started once from the Shown handler.
        /// </summary>
        private BackgroundWorker bgWorker;
        /// <summary>
        /// Invisible, auto-sizing label whose minimum width equals lblInfo's width; it is used only
        /// to measure how tall lblInfo's text would be.
        /// </summary>
        public C1SuperLabel lblAutoSize;

        /// <summary>
        /// Passed as the worker argument from the Shown handler, filled on the worker thread and
        /// handed back as e.Result, so the UI thread reads the transfer outcome only after the
        /// worker has finished.
        /// </summary>
        private class VersandErgebnis
        {
            /// <summary>
            /// Error text that the HTTP call returns through its out parameter; the completion
            /// handler shows it in red only when the transfer did not succeed.
            /// </summary>
            public string FehlerMeldung
            {
                get;
                set;
            }

            /// <summary>
            /// Outcome of SendBinaryRequest; in the completion handler only SendFileResult.Success
            /// counts as a completed transfer.
            /// </summary>
            public Http.SendFileResult Ergebnis
            {
                get;
                set;
            }
        }

        /// <summary>
        /// mögliche Ostc-Funktionen
        /// </summary>
        public enum OstcFunktionEnum
        {
            /// <summary>
            /// The numeric values are not used. OstcFunktion selects the waiting text, the failure
            /// text, which response reader runs, and which hints WerteReturnCodeaus adds for code
            /// 96.
            /// </summary>
            AntragSenden = 0,
            AntragBestaetigen = 1,
            ZertifizierungsAntwortAbholen = 2
        }

        /// <summary>
        /// ob alles korrekt gesendet werden konnte
        /// </summary>
        public bool Ergebnis { get; private set; }

        /// <summary>
        /// ob die Übertragung an das TrustCenter fehlgeschlagen ist
        /// </summary>
        public bool UebertragungFehlGeschlagen { get; private set; }

        /// <summary>
        /// die Fehlermeldung
        /// </summary>
        public string FehlerMeldung { get; private set; }

        /// <summary>
        /// die zu nutzende Funktion
        /// </summary>
        public OstcFunktionEnum OstcFunktion { private get; set; }

        /// <summary>
        /// Web Adresse, an die das HttpPost gesendet wird
        /// </summary>
        public string Url { private get; set; }

        /// <summary>
        /// Port
        /// </summary>
        public int Port { private get; set; }

        /// <summary>
        /// Gibt an, ob eine SSL-Verbindung verwendet werden soll
        /// </summary>
        public bool Ssl { private get; set; }

        /// <summary>
        /// eventuelle verwendete Proxy-Konfiguration
        /// </summary>
        public Proxy Proxy { private get; set; }

        /// <summary>
        /// die Registrierungsdaten
        /// </summary>
        public string RegistrationId { private get; set; }

        /// <summary>gibt den Benutzernamen zurück oder legt ihn fest</summary>
        public VerschlWort Benutzername { private get; set; }

        /// <summary>gibt das Kennwort zurück oder legt es fest</summary>
        public VerschlWort Kennwort { private get; set; }

        /// <summary> die Anfragedatei </summary>
        public string RequestDatei { private get; set; }

        /// <summary>die Antwortdatei</summary>
        public string ResponseDatei { private get; set; }

        /// <summary>
        /// gibt die Auftragsnummer zurück
        /// </summary>
        public string AuftragsNummer { get; private set; }

        /// <summary>
        /// gibt den öffentlichen Schlüssel zurück
        /// </summary>
        public string OeffentlicherSchluessel { get; private set; }

        /// <summary>
        /// das Ergebnis aus OSTC
        /// </summary>
        private int OstcErgebnis { get; set; }

        /// <summary>
        /// initialisiert eine neue Instanz der <see cref="OstcVersandForm"/>-Klasse
        /// </summary>
        public OstcVersandForm()
        {
            Formular.SystemZeichenSatzSetzen(this);
            InitializeComponent();
            // The window icon depends on the program variant from the command-line arguments: the
            // AG variant gets one icon, every other variant gets the other.
            Icon = (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Dakota_AG) ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;
            // Starts as failed and becomes false only when the worker finishes without an
            // exception and with SendFileResult.Success, so a thrown error or a cancelled run
            // leaves it true.
            UebertragungFehlGeschlagen = true;
        }

        /// <summary>
        /// Öffnet den angeklickten Link
        /// </summary>
        /// <param name="sender">Auslöser</param>
        /// <param name="e">das Ereignis</param>
        private void lblInfo_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
        {
            try
            {
                // The hotline anchor added for code 94 in WerteReturnCodeaus is a source of such
                // links. Process.Start hands the HRef to the shell, which opens it with the
                // registered handler.
                Process.Start(e.HRef);
            }
            catch (Exception exc)
            {
                // Any failure to start the link is reported in a warning dialog instead of
                // propagating out of the event handler.
                string msg = string.Format(DakotaConstant.FormatProvider, "Die Aktion kann nicht gestartet werden! {0}", exc.Message);
                MsgBox.Show(this, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Aktion ausführen", msg);
            }
        }

        /// <summary>
        /// Startet das Bearbeiten
        /// </summary>
        /// <param name="sender">Auslöser</param>
        /// <param name="e">das Ereignis</param>
        private void OstcVersandForm_Shown(object sender, EventArgs e)
        {
            // Both the global and the form cursor are set to wait; RunWorkerCompleted resets both.
            Cursor.Current = Cursors.WaitCursor;
            Cursor = Cursors.WaitCursor;
            pgbMarquee.Visible = true;

            // Logs the chosen function by its enum name before anything is sent.
            FunktionenCore.ProgrammLogger.Info("übermittle {0} an OSTC", OstcFunktion);
            // Only the waiting text differs by function, and each message names the program
            // variant and the trust center constant. A value outside the three cases leaves the
            // design-time label text in place.
            switch (OstcFunktion)
            {
                case OstcFunktionEnum.AntragSenden:
                    lblInfo.Text = "Bitte haben Sie etwas Geduld!" +
                                   string.Format(DakotaConstant.FormatProvider, "<br><br>{0} überträgt den Zertifizierungsantrag an das {1}!<br><br>Dieser Vorgang kann mehrere Minuten dauern.", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante), DakotaConstant.SolratiaTrustCenter);
                    break;
                case OstcFunktionEnum.AntragBestaetigen:
                    lblInfo.Text = "Bitte haben Sie etwas Geduld!" +
                                   string.Format(DakotaConstant.FormatProvider, "<br><br>{0} überträgt die Bestätigung Ihres Zertifizierungsantrags an das {1}!<br><br>Dieser Vorgang kann mehrere Minuten dauern.", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante), DakotaConstant.SolratiaTrustCenter);
                    break;
                case OstcFunktionEnum.ZertifizierungsAntwortAbholen:
                    lblInfo.Text = "Bitte haben Sie etwas Geduld!" +
                                   string.Format(DakotaConstant.FormatProvider, "<br><br>{0} holt die Zertifizierungsantwort zu Ihrem Zertifizierungsantrags beim {1} ab!<br><br>Dieser Vorgang kann mehrere Minuten dauern.", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante), DakotaConstant.SolratiaTrustCenter);
                    break;
            }

            // A fresh carrier object is created for this run. RunWorkerAsync throws if the worker
            // is already busy, which does not happen here because Form.Shown is raised only the
            // first time the form is displayed.
            VersandErgebnis result = new VersandErgebnis();
            bgWorker.RunWorkerAsync(result);
        }

        /// <summary>
        /// Schliesst das Form
        /// </summary>
        /// <param name="sender">Auslöser</param>
        /// <param name="e">das Ereignis</param>
        private void cmdOk_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which still cancels while the worker is busy.
            Close();
        }

        /// <summary>
        /// Entfernt beim Schließen die HTML-Tags aus der Fehlermeldung und verhindert das Schließen während der Übertragung
        /// </summary>
        /// <param name="sender">Auslöser</param>
        /// <param name="e">das Ereignis</param>
        private void OstcVersandForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close attempt, even one that is then cancelled. The caller reading
            // FehlerMeldung after the dialog closes therefore gets text without the label markup
            // that WerteReturnCodeaus puts into it.
            this.FehlerMeldung = Helper.EntferneHtmlTags(FehlerMeldung);
            // Cancelling while busy keeps the form, and the properties DoWork reads from it, alive
            // until RunWorkerCompleted has run; this also blocks the title-bar close button during
            // the transfer.
            e.Cancel = bgWorker.IsBusy;
        }

        /// <summary>
        /// läuft im background worker
        /// </summary>
        /// <param name="sender">Auslöser</param>
        /// <param name="e">das Ereignis</param>
        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The argument is the VersandErgebnis from the Shown handler. If the cast yields
                // null, returning leaves e.Result null, and the completion handler then sees
                // neither an error nor a result, so Ergebnis stays false.
                VersandErgebnis work = e.Argument as VersandErgebnis;
                if (work == null)
                {
                    return;
                }

                // Soll ein Debugging der Http-Kommunikation erstellt werden?
                string logFile = string.Empty;
                // Either the logger's debug level or the OstcDebug option sets logFile to http.log
                // in the configured protocol directory; otherwise logFile stays an empty string
                // when passed on.
                if (FunktionenCore.ProgrammLogger.IsDebugEnabled || FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.OstcDebug)
                {
                    logFile = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, "http.log");
                }

                // This code runs on a thread-pool thread. It reads the form's plain properties but
                // touches no controls, since WinForms controls may only be used from the UI
                // thread.
                Http h = new Http();
                string responseErrorText;
                // Sends the request file and writes the reply into ResponseDatei, which the Lese
                // methods later read on the UI thread. The Unverschluesselt values of Benutzername
                // and Kennwort, the value 180, Basic authentication, the proxy and the log path
                // are passed as they are.
                work.Ergebnis = h.SendBinaryRequest(Url, Port, Ssl, 180, Benutzername.Unverschluesselt, Kennwort.Unverschluesselt, Http.AuthenticationMethod.Basic, RequestDatei, ResponseDatei, this.Proxy, logFile, null, null, out responseErrorText);
                // The error text is stored even on success; the completion handler uses it only
                // when the result is not Success.
                work.FehlerMeldung = responseErrorText;

                // Returning the same object as e.Result hands it to RunWorkerCompleted on the UI
                // thread.
                e.Result = work;
            }
            catch (Exception exc)
            {
                // The completion handler gets this as e.Error and shows its text as the cause.
                throw new InvalidOperationException("Die Verarbeitung ist nicht möglich! " + exc.Message, exc);
            }
        }

        /// <summary>
        /// wird aufgerufen, wenn der Background Job fertig ist
        /// </summary>
        /// <param name="sender">Auslöser</param>
        /// <param name="e">das Ereignis</param>
        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Collects the text shown after "Folgender Fehler ist aufgetreten" in the failure
            // branch; it stays empty when the worker was cancelled or returned no result.
            string errorText = string.Empty;
            // An exception from DoWork, wrapped there in InvalidOperationException, arrives here;
            // UebertragungFehlGeschlagen keeps its constructor value true.
            if (e.Error != null)
            {
                Ergebnis = false;
                // This value is overwritten further down when the failure message is composed, so
                // only errorText carries the exception text onward.
                FehlerMeldung = e.Error.Message;
                errorText = e.Error.Message;
            }
            else
            {
                // A cancelled run sets nothing here, and because Ergebnis has not been set to true
                // on this form, the failure branch below is taken.
                if (!e.Cancelled)
                {
                    // die Rückgabe sollte richtig sein
                    VersandErgebnis work = e.Result as VersandErgebnis;
                    if (work != null)
                    {
                        // Both flags come from the same comparison, so right after this line
                        // UebertragungFehlGeschlagen is the inverse of Ergebnis. On success,
                        // Ergebnis is recomputed below from the response file, while
                        // UebertragungFehlGeschlagen stays false.
                        UebertragungFehlGeschlagen = !(work.Ergebnis == Http.SendFileResult.Success);
                        Ergebnis = work.Ergebnis == Http.SendFileResult.Success;
                        errorText = work.FehlerMeldung;
                    }
                }
            }

            // At this point Ergebnis only says whether the HTTP transfer succeeded; whether the
            // trust center accepted the request is decided in the else branch.
            if (!Ergebnis)
            {
                switch (OstcFunktion)
                {
                    case OstcFunktionEnum.AntragSenden:
                        lblInfo.Text = "Der Zertifizierungsantrag konnte nicht übertragen werden!";
                        break;
                    case OstcFunktionEnum.AntragBestaetigen:
                        lblInfo.Text = "Der Zertifizierungsantrag konnte nicht bestätigt werden!";
                        break;
                    case OstcFunktionEnum.ZertifizierungsAntwortAbholen:
                        lblInfo.Text = "Die Zertifizierungsantwort konnte nicht abgeholt werden!";
                        break;
                }

                // Example: for AntragSenden with errorText "Timeout", FehlerMeldung becomes "Der
                // Zertifizierungsantrag konnte nicht übertragen werden! Timeout". It is built
                // before the hints below are appended, so the caller gets only the headline and
                // the cause.
                FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0} {1}", lblInfo.Text, errorText);

                // These hints are appended after FehlerMeldung was set, so they appear only in the
                // dialog.
                lblInfo.Text += "<br><br>Bitte prüfen Sie, ob <br><br><b>- eine Verbindung zum Internet besteht</b>";
                lblInfo.Text += "<br><br>Folgender Fehler ist aufgetreten<br><br><font color='red'>" + errorText + "</font>";
                lblInfo.Text += "<br><br>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b> und starten Sie einen neuen Versuch!";
            }
            else
            {
                // Cleared first so that an OstcFunktion outside the three cases reports failure
                // even though the transfer worked; otherwise each reader decides the final value
                // from the response file.
                Ergebnis = false;
                switch (OstcFunktion)
                {
                    case OstcFunktionEnum.AntragSenden:
                        lblInfo.Text = "Der Zertifizierungsantrag wurde erfolgreich übertragen!";
                        // True only if the reader also stored an order number in AuftragsNummer.
                        Ergebnis = LeseAntragSendenResponse();
                        break;
                    case OstcFunktionEnum.AntragBestaetigen:
                        lblInfo.Text = "Die Bestätigung des Zertifizierungsantrags wurde erfolgreich übertragen!";
                        // True for code 20, or for code 96 with the fixed confirmation phrase in
                        // the first flag text.
                        Ergebnis = LeseAntragBestaetigenResponse();
                        break;
                    case OstcFunktionEnum.ZertifizierungsAntwortAbholen:
                        lblInfo.Text = "Die Zertifizierungsantwort wurde erfolgreich abgeholt!";
                        // True only if a non-blank public key was stored in
                        // OeffentlicherSchluessel.
                        Ergebnis = LeseZertifizierungsAntwortResponse();
                        break;
                }
            }

            // Giving the invisible auto-sizing label the same text, at the same top and with the
            // same minimum width, yields the height lblInfo would need; the extra "<br>X" adds one
            // line of headroom.
            this.lblAutoSize.Top = this.lblInfo.Top;
            this.lblAutoSize.Text = this.lblInfo.Text + "<br>X";

            // The form only ever grows. For example, a measured 211 against lblInfo's 131 adds 80
            // to the form height; lblInfo is anchored top and bottom, so it stretches by the same
            // 80, and the button and progress bar, anchored to the bottom, move down.
            if (this.lblAutoSize.Height > this.lblInfo.Height)
            {
                this.Height += (this.lblAutoSize.Height - this.lblInfo.Height);
            }

            // Switching to Continuous with speed 0 stops the marquee animation.
            pgbMarquee.Style = ProgressBarStyle.Continuous;
            pgbMarquee.MarqueeAnimationSpeed = 0;

            Cursor.Current = Cursors.Default;
            Cursor = Cursors.Default;
            // From here on the user can close the dialog; this is the last step of every
            // completion path.
            cmdOk.Enabled = true;
        }

        /// <summary>
        /// liest die Response (Antwort) nach dem Senden des Zertifizierungsantrags
        /// </summary>
        /// <returns>konnte die Antwort gelesen werden?</returns>
        private bool LeseAntragSendenResponse()
        {
            string text; // Hilfsvariable
            Ostc.ResponseAntrag res;
            string response;
            // A new Ostc reader parses ResponseDatei, the file DoWork wrote. The out parameter res
            // receives the parsed structure, and response receives an error text that is shown
            // when parsing fails.
            Ostc ostc = new Ostc(FunktionenCore.ProgrammLogger);
            // The checks run in a fixed order (readable file, non-null result, non-null and
            // non-empty ReportFlags) because the code below reads ReportFlags[0] without further
            // checks. Each failed check sets FehlerMeldung, appends a red line to lblInfo and
            // returns false.
            if (!ostc.LeseAntragResponse(ResponseDatei, out res, out response))
            {
                text = "Die Antwort der Anfrage an das " + DakotaConstant.SolratiaTrustCenter + " konnte nicht gelesen werden!";
                FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0} {1}", text, response);
                lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "<br><br>{0}<br><br>Folgender Fehler ist aufgetreten<br><br><font color='red'>{1}</font>", text, response);
                return false;
            }

            if (res == null)
            {
                text = "Die Antwort auf die Anfrage an das " + DakotaConstant.SolratiaTrustCenter + " ist leer!";
                FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "<br><br><font color='red'>{0}</font>", text);
                return false;
            }

            if (res.ReportFlags == null)
            {
                text = "Die Antwort auf die Anfrage an das " + DakotaConstant.SolratiaTrustCenter + " enthält keine ReportFlags!";
                FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "<br><br><font color='red'>{0}</font>", text);
                return false;
            }

            // Count below 1 rejects an empty list, which would otherwise make ReportFlags[0] throw
            // here on the UI thread.
            if (res.ReportFlags.Count < 1)
            {
                text = "Die Antwort auf die Anfrage an das " + DakotaConstant.SolratiaTrustCenter + " enthält zu wenige ReportFlags!";
                FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "<br><br><font color='red'>{0}</font>", text);
                return false;
            }

            int value;
            // Only the first report flag carries the result code. If its Code is not an integer,
            // OstcErgebnis keeps its previous value, which is 0 on a fresh form, and that case
            // then reaches the unknown-value default of WerteReturnCodeaus.
            if (int.TryParse(res.ReportFlags[0].Code, out value))
            {
                OstcErgebnis = value;
            }

            // Logged before the decision, so every outcome of this reader leaves the raw code and
            // text in the program log.
            FunktionenCore.ProgrammLogger.Info("OSTC: {0} = {1}", res.ReportFlags[0].Code, res.ReportFlags[0].Text);

            // Codes 10 and 11 are the two values this reader accepts, provided an order number
            // comes with them; every other code is explained to the user by WerteReturnCodeaus.
            if ((OstcErgebnis == 10) ||
                (OstcErgebnis == 11))
            {
                // Auftragsnummer muss vorhanden sein
                if (string.IsNullOrWhiteSpace(res.Auftragsnummer))
                {
                    text = "Die Antwort enthält keine Auftragsnummer!";
                    FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                    lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "<br><br><font color='red'>{0}</font>", text);
                    return false;
                }

                // AuftragsNummer is set only on this path; on any false return it keeps its
                // previous value.
                AuftragsNummer = res.Auftragsnummer;
                return true;
            }
            else
            {
                // The sentence ends in line breaks because WerteReturnCodeaus appends the cause
                // list and the hints right after it.
                lblInfo.Text += "<br><br>Der Zertifizierungsantrag konnte jedoch aufgrund folgender Ursachen <b>nicht</b> angenommen werden:<br><br>";
                WerteReturnCodeaus(OstcFunktionEnum.AntragSenden, res);
            }

            return false;
        }

        /// <summary>
        /// liest die Response (Antwort) nach dem Senden des Antrags
        /// </summary>
        /// <returns>konnte die Antwort gelesen werden?</returns>
        private bool LeseAntragBestaetigenResponse()
        {
            string text; // Hilfsvariable
            Ostc.ResponseAuftrag res;
            string response;
            Ostc ostc = new Ostc(FunktionenCore.ProgrammLogger);
            // Same validation order as LeseAntragSendenResponse, but the file is parsed with
            // LeseAuftragResponse into a ResponseAuftrag.
            if (!ostc.LeseAuftragResponse(ResponseDatei, out res, out response))
            {
                text = "Die Antwort auf die Anfrage an das " + DakotaConstant.SolratiaTrustCenter + " kann nicht gelesen werden!";
                FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0} {1}", text, response);
                lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "<br><br>{0}<font color='red'><br><br>{1}</font>", text, response);
                return false;
            }

            if (res == null)
            {
                text = "Die Antwort auf die Anfrage and das " + DakotaConstant.SolratiaTrustCenter + " ist leer!";
                FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "<br><br><font color='red'>{0}</font>", text);
                return false;
            }

            if (res.ReportFlags == null)
            {
                text = "Die Antwort auf die Anfrage an das " + DakotaConstant.SolratiaTrustCenter + " enthält keine ReportFlags!";
                FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "<br><br><font color='red'>{0}</font>", text);
                return false;
            }

            if (res.ReportFlags.Count < 1)
            {
                text = "Die Antwort auf die Anfrage an das " + DakotaConstant.SolratiaTrustCenter + " enthält zu wenige ReportFlags!";
                FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "<br><br><font color='red'>{0}</font>", text);
                return false;
            }

            int value;
            // A code that cannot be parsed leaves OstcErgebnis unchanged, as in the other readers.
            if (int.TryParse(res.ReportFlags[0].Code, out value))
            {
                OstcErgebnis = value;
            }

            // ERFOLG: Bestätigung des Zertifizierungsantrages erfolgreich
            if (OstcErgebnis == 20)
            {
                // Code 20 returns before the log line below, so a plain success is not logged by
                // this reader.
                return true;
            }

            FunktionenCore.ProgrammLogger.Info("OSTC: {0} = {1}", res.ReportFlags[0].Code, res.ReportFlags[0].Text);

            // Wenn die Bestätigung bereits erfolgt ist, dann ist es okay!
            if (OstcErgebnis == 96 && res.ReportFlags[0].Text.Contains("Auftragsbestaetigung liegt bereits vor"))
            {
                FunktionenCore.ProgrammLogger.Info("Auftragsbestätigung liegt bereits vor -> ok");
                return true;
            }

            lblInfo.Text += "<br><br>Der Zertifizierungsantrag konnte jedoch aufgrund folgender Ursachen <b>nicht</b> bestätigt werden:<br><br>";
            // Adds the cause for the code together with the hints specific to confirmation.
            WerteReturnCodeaus(OstcFunktionEnum.AntragBestaetigen, res);
            return false;
        }

        /// <summary>
        /// liest die Response (Antwort) nach dem Senden des Antrags
        /// </summary>
        /// <returns>konnte die Antwort gelesen werden?</returns>
        private bool LeseZertifizierungsAntwortResponse()
        {
            string text; // Hilfsvariable
            Ostc.ResponseSchluessel res;
            string response;
            Ostc ostc = new Ostc(FunktionenCore.ProgrammLogger);
            // Parses the fetched answer as ResponseSchluessel with LeseSchluesselResponse, then
            // applies the same ordered checks as the other two readers.
            if (!ostc.LeseSchluesselResponse(ResponseDatei, out res, out response))
            {
                text = "Die Antwort auf die Anfrage an das " + DakotaConstant.SolratiaTrustCenter + " kann nicht gelesen werden!";
                FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0} {1}", text, response);
                lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "<br><br>{0}<font color='red'><br><br>{1}</font>", text, response);
                return false;
            }

            if (res == null)
            {
                text = "Die Antwort auf die Anfrage an das " + DakotaConstant.SolratiaTrustCenter + " ist leer!";
                FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "<br><br><font color='red'>{0}</font>", text);
                return false;
            }

            if (res.ReportFlags == null)
            {
                text = "Die Antwort auf die Anfrage an das " + DakotaConstant.SolratiaTrustCenter + " enthält keine ReportFlags!";
                FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "<br><br><font color='red'>{0}</font>", text);
                return false;
            }

            if (res.ReportFlags.Count < 1)
            {
                text = "Die Antwort auf die Anfrage an das " + DakotaConstant.SolratiaTrustCenter + " enthält zu wenige ReportFlags!";
                FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "<br><br><font color='red'>{0}</font>", text);
                return false;
            }

            int value;
            if (int.TryParse(res.ReportFlags[0].Code, out value))
            {
                OstcErgebnis = value;
            }

            FunktionenCore.ProgrammLogger.Info("OSTC: {0} = {1}", res.ReportFlags[0].Code, res.ReportFlags[0].Text);

            // bei Erfolg wird der öffentliche Schlüssel zurückgegeben
            if (OstcErgebnis == 20)
            {
                // Code 20 alone is not enough: a blank OeffentlicherSchluesselBase64 is reported
                // as an error and returns false.
                if (string.IsNullOrWhiteSpace(res.OeffentlicherSchluesselBase64))
                {
                    text = "Die Antwort enthält keinen öffentlichen Schlüssel!";
                    FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                    lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "<br><br><font color='red'>{0}</font>", text);
                    return false;
                }

                // The Base64 text is stored as received; this form does not decode or check the
                // key.
                OeffentlicherSchluessel = res.OeffentlicherSchluesselBase64;
                return true;
            }
            else
            {
                // For any code other than 20, including the in-progress case of code 96, the
                // reason and hints come from WerteReturnCodeaus.
                lblInfo.Text += "<br><br>Die Zertifizierungsantwort konnte jedoch aufgrund folgender Ursachen <b>nicht</b> verarbeitet werden:<br><br>";
                WerteReturnCodeaus(OstcFunktionEnum.ZertifizierungsAntwortAbholen, res);
            }

            return false;
        }

        /// <summary>
        /// wertet die Response-Info aus
        /// </summary>
        /// <param name="ostcFunktion">die Ostc-Funktion</param>
        /// <param name="response">die Response-Daten</param>
        private void WerteReturnCodeaus(OstcFunktionEnum ostcFunktion, Ostc.Response response)
        {
            string text;

            #region Ergank
            // Two switches run on the same OstcErgebnis. The first adds the cause as a red list
            // item and sets FehlerMeldung, the loop adds descriptions of further report flags, and
            // the second switch appends hints under the "Hinweise zur Problemlösung" heading. The
            // ostcFunktion argument matters only for code 96.
            switch (OstcErgebnis)
            {
                    #region 12
                case 12:
                    text = "<ul><li><font color=\"red\">Der Folgeantrag wird als Erstantrag erkannt!</font></li></ul>";
                    // Each case assigns FehlerMeldung instead of appending, so whatever it held is
                    // replaced by this cause, HTML markup included; FormClosing later removes the
                    // tags.
                    FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                    lblInfo.Text += text;
                    break;

                #endregion 12
                    #region 90
                case 90:
                    text = "<ul><li><font color=\"red\">Die verschlüsselten Antragsdaten können nicht entschlüsselt werden!</font></li></ul>";
                    FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                    lblInfo.Text += text;
                    break;

                #endregion 90
                    #region 91
                case 91:
                    text = "<ul><li><font color=\"red\">Es wurde innerhalb von 24 Stunden erneut ein Zertifizierungsantrag gestellt!</font></li></ul>";
                    FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                    lblInfo.Text += text;
                    break;

                #endregion 91
                    #region 92
                case 92:
                    // The possessive is "Ihre" for the AG variant and "Ihr" for every other
                    // variant, followed by the ID label returned for that variant.
                    text = string.Format(DakotaConstant.FormatProvider, "<ul><li><font color=\"red\">Die Beantragung wird abgewiesen, weil {0} {1} von einer Annahmestelle für einen Zertifizierungsantrag benutzt wird!</font></li></ul>", (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Dakota_AG) ? "Ihre" : "Ihr", Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante));
                    FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                    lblInfo.Text += text;
                    break;

                #endregion 92
                    #region 93
                case 93:
                    text = string.Format(DakotaConstant.FormatProvider, "<ul><li><font color=\"red\">Die Beantragung wird abgewiesen, weil {0} von einem gesperrten Kunden verwendet wird!</font></ul></li>", Variante.GetNameMitArtikelDerId(FunktionenCore.ProgrammArgumente.DakotaVariante));
                    FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                    lblInfo.Text += text;
                    break;

                #endregion 93
                    #region 94
                case 94:
                    // The anchor's href is the hotline URL constant; clicking it in the dialog
                    // runs lblInfo_LinkClicked.
                    text = "<ul><li><font color=\"red\">Ihr Antrag wurde abgewiesen. Wenden Sie sich zur Klärung an <a href=" + DakotaConstant.UrlTrustcenterHotline + ">die Hotline des " + DakotaConstant.SolratiaTrustCenters + "</a>!</font></li></ul>";
                    FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                    lblInfo.Text += text;
                    break;

                #endregion 94
                    #region 95
                case 95:
                    text = "<ul><li><font color=\"red\">Die Eingabedaten sind nicht korrekt!</font></ul></li>";
                    FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                    lblInfo.Text += text;
                    break;

                #endregion 95
                    #region 96
                case 96:
                    // Starts empty. Only the two known flag phrases for AntragBestaetigen and
                    // ZertifizierungsAntwortAbholen fill it; AntragSenden never does, so it falls
                    // through to the generic text below.
                    text = string.Empty;
                    switch (ostcFunktion)
                    {
                        case OstcFunktionEnum.AntragBestaetigen:
                            if (response.ReportFlags[0].Text.Contains("Auftragsbestaetigung liegt bereits vor"))
                            {
                                text = "<ul><li><font color=\"red\">Der Zertifizierungsantrag wurde bereits bestätigt.</font></li></ul>";
                            }
                            break;
                        case OstcFunktionEnum.ZertifizierungsAntwortAbholen:
                            if (response.ReportFlags[0].Text.Contains("Zertifikatserstellung ist in Bearbeitung"))
                            {
                                text = "<ul><li><font color=\"red\">Die Zertifikatserstellung ist in Bearbeitung.</font></li></ul>";
                            }
                            break;
                    }

                    // This is the generic text for code 96. The server's own flag text is quoted
                    // when it is not blank, otherwise a fixed explanation is used; for example, a
                    // flag text "Format ungueltig" is shown inside quotation marks in the message.
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        if (!string.IsNullOrWhiteSpace(response.ReportFlags[0].Text))
                        {
                            text = "<ul><li><font color=\"red\">Leider konnten wir Ihre Nachricht nicht verarbeiten: \"" + response.ReportFlags[0].Text + "\" Wenden Sie sich zur Klärung des Problems an Ihr zuständiges Softwarehaus!</font></li></ul>";
                        }
                        else
                        {
                            text = "<ul><li><font color=\"red\">Leider konnten wir Ihre Nachricht nicht verarbeiten, da zur Nachricht nicht die zugeordnete Anfrage übermittelt wurde. Wenden Sie sich zur Klärung des Problems an Ihr zuständiges Softwarehaus!</font></li></ul>";
                        }
                    }

                    FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                    lblInfo.Text += text;
                    break;

                #endregion 96
                    #region 99
                case 99:
                    text = "<ul><li><font color=\"red\">Das " + DakotaConstant.SolratiaTrustCenter + " kann derzeit keine Zertifizierungsanfragen annehmen!</font></li></ul>";
                    FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                    lblInfo.Text += text;
                    break;

                #endregion 99
                    #region default:
                default:
                    // The numeric OstcErgebnis is inserted into the text, so an unparsable code on
                    // a fresh form appears as 0.
                    text = string.Format(DakotaConstant.FormatProvider, string.Format("<ul><li><font color=\"red\">Das {0} hat den unbekannten Wert \"{1}\" zurückgeliefert! ", DakotaConstant.SolratiaTrustCenter, OstcErgebnis) +
                        "Wenden Sie sich zur Klärung des Problems an Ihr zuständiges Softwarehaus!</font></li></ul>", OstcErgebnis);
                    FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0}", text);
                    lblInfo.Text += text;
                    break;
            }
            #endregion default:
            #endregion Ergank

            // Starts at index 1 because flag 0 was handled by the switch above. Each further code
            // is looked up in the Ostc configuration for the current variant and appended to
            // FehlerMeldung after a space, whereas the switch replaced it; with three flags, two
            // descriptions are added.
            for (int i = 1; i < response.ReportFlags.Count; i++)
            {
                Ostc.ResponseReportFlags reportFlags = response.ReportFlags[i];
                text = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.ErmittleFehlerBescheibung(reportFlags.Code, FunktionenCore.ProgrammArgumente.DakotaVariante);
                FehlerMeldung = string.Format(DakotaConstant.FormatProvider, "{0} {1}", FehlerMeldung, text);
                lblInfo.Text += "<ul><li><font color=\"red\">" + text + "</font></li></ul>";
            }

            // The heading is appended for every code, and each branch of the switch below adds at
            // least one hint; codes without their own case, such as 95, get the default hint.
            lblInfo.Text += "<br>Hinweise zur Problemlösung:<br><br>";
            #region ErgHint
            switch (OstcErgebnis)
            {
                    #region 12
                case 12:
                    lblInfo.Text += "Ihr derzeitiges Zertifikat kann nicht für einen Folgeantrag benutzt werden!";
                    lblInfo.Text += "<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b></li></ul>!";
                    lblInfo.Text += "<ul><li>Wählen Sie anschließend <b>\"Abbrechen\"</b> aus, um den Vorgang abzubrechen. Erstellen Sie anschließend einen Neuantrag!</li></ul>";
                    break;

                #endregion 12
                    #region 90
                case 90:
                    lblInfo.Text += "Wenden Sie sich zur Klärung des Problems an Ihr zuständiges Softwarehaus!";
                    lblInfo.Text += "<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b></li></ul>!";
                    lblInfo.Text += "<b><ul><li>Wählen Sie anschließend \"Abbrechen\" aus, um den Vorgang abzubrechen!</b></li></ul>";
                    break;

                #endregion 90
                    #region 91
                case 91:
                    lblInfo.Text += "Warten Sie, bis Sie die Zertifizierungsantwort Ihres bereits abgegebenen Zertifizierungsantrags abholen können!";
                    lblInfo.Text += "<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b>!</li></ul>";
                    lblInfo.Text += "<ul><li>Wählen Sie anschließend <b>\"Abbrechen\"</b> aus, um den Vorgang abzubrechen!</li></ul>";
                    break;

                #endregion 91
                    #region 92
                case 92:
                    lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "Prüfen Sie {0} {1} auf Richtigkeit und wiederholen Sie den Vorgang anschließend!", (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Dakota_AG) ? "Ihre" : "Ihr", Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante));
                    lblInfo.Text += "<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b></li></ul>!";
                    lblInfo.Text += "<ul><li>Wählen Sie anschließend <b>\"Abbrechen\"</b> aus, um den Vorgang abzubrechen!</li></ul>";
                    break;

                #endregion 92
                    #region 93
                case 93:
                    lblInfo.Text += "Wenden Sie sich zur Klärung des Problems an Ihr zuständiges Softwarehaus!";
                    lblInfo.Text += "<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b>!</li></ul>";
                    lblInfo.Text += "<ul><li>Wählen Sie anschließend <b>\"Abbrechen\"</b> aus, um den Vorgang abzubrechen!</li></ul>";
                    break;

                #endregion 93
                    #region 94
                case 94:
                    lblInfo.Text += "Halten Sie bitte zur Klärung den Ausdruck Ihrer Konfiguration bereit!";
                    lblInfo.Text += "<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b>!</li></ul>";
                    lblInfo.Text += "<ul><li>Wählen Sie anschließend <b>\"Abbrechen\"</b> aus, um den Vorgang abzubrechen!</li></ul>";
                    break;

                #endregion 94
                    #region 96
                case 96:
                    // The hints for 96 use the same flag phrases as the cause selection above, and
                    // AntragSenden gets a fixed hint.
                    switch (ostcFunktion)
                    {
                        case OstcFunktionEnum.AntragSenden:
                            lblInfo.Text += "Wahrscheinlich benötigen Sie eine neuere Programmversion!";
                            break;
                        case OstcFunktionEnum.AntragBestaetigen:
                            if (response.ReportFlags[0].Text.Contains("Auftragsbestaetigung liegt bereits vor"))
                            {
                                lblInfo.Text += "Der Zertifizierungsantrag wurde bereits bestätigt und muss nicht noch einmal bestätigt werden!";
                            }
                            else
                            {
                                lblInfo.Text += "Wenden Sie sich zur Klärung des Problems bitte an Ihr zuständiges Softwarehaus!";
                            }
                            break;
                        case OstcFunktionEnum.ZertifizierungsAntwortAbholen:
                            if (response.ReportFlags[0].Text.Contains("Zertifikatserstellung ist in Bearbeitung"))
                            {
                                lblInfo.Text += "Bitte versuchen Sie es später noch einmal.";
                            }
                            else
                            {
                                lblInfo.Text += "Wenden Sie sich zur Klärung des Problems bitte an Ihr zuständiges Softwarehaus!";
                            }
                            break;
                    }

                    lblInfo.Text += "<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b>!</li></ul>";
                    // Only a failed fetch that is not simply still in progress sends the user to
                    // the file from the trust center's e-mail or to the online tracking page; the
                    // in-progress case and the other functions get the cancel hint.
                    if (ostcFunktion == OstcFunktionEnum.ZertifizierungsAntwortAbholen &&
                        !response.ReportFlags[0].Text.Contains("Zertifikatserstellung ist in Bearbeitung"))
                    {
                        lblInfo.Text += "<ul><li>Wählen Sie anschließend <b>\"Auswählen\"</b> aus, um die Datei mit der Zertifizierungsantwort aus der E-Mail des " + DakotaConstant.SolratiaTrustCenters + " einzulesen oder laden Sie sich die Datei erneut unter " + DakotaConstant.UrlOnlineAntragsverfolgung + "herunter.!</li></ul>";
                    }
                    else
                    {
                        lblInfo.Text += "<ul><li>Wählen Sie anschließend <b>\"Abbrechen\"</b> aus, um den Vorgang abzubrechen!</li></ul>";
                    }
                    break;

                #endregion 96
                    #region 99
                case 99:
                    lblInfo.Text += "<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b>!</li></ul>";
                    lblInfo.Text += "<ul><li>Starten Sie anschließend einen neuen Versuch!</li></ul>";
                    break;

                #endregion 99
                    #region default
                default:
                    // Every code not listed above ends here, including an unparsable code left at
                    // 0.
                    lblInfo.Text += "Wahrscheinlich benötigen Sie eine neuere Programmversion! Wenden Sie sich zur Klärung des Problems bitte an Ihr zuständiges Softwarehaus!";
                    lblInfo.Text += "<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b>!</li></ul>";
                    lblInfo.Text += "<ul><li>Wählen Sie anschließend <b>\"Abbrechen\"</b> aus, um den Vorgang abzubrechen!</li></ul>";
                    break;
                    #endregion default
            }
            #endregion ErgHint
        }

        /// <summary>
        /// gibt die verwendeten Ressourcen frei
        /// </summary>
        /// <param name="disposing">sollen verwaltete Ressourcen freigegeben werden?</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only during managed disposal; base.Dispose then disposes the
            // form itself, including the controls added to Controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// erstellt die Steuerelemente des Formulars
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdOk = new Button();
            this.pgbMarquee = new ProgressBar();
            this.lblInfo = new C1SuperLabel();
            this.bgWorker = new BackgroundWorker();
            this.lblAutoSize = new C1SuperLabel();
            this.SuspendLayout();

            this.cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdOk.Enabled = false;
            this.cmdOk.Location = new Point(387, 170);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new Size(85, 26);
            this.cmdOk.TabIndex = 2;
            this.cmdOk.Text = "OK";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new EventHandler(this.cmdOk_Click);

            this.pgbMarquee.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pgbMarquee.Location = new Point(11, 145);
            this.pgbMarquee.MarqueeAnimationSpeed = 50;
            this.pgbMarquee.Name = "pgbMarquee";
            this.pgbMarquee.Size = new Size(460, 19);
            this.pgbMarquee.Step = 1;
            this.pgbMarquee.Style = ProgressBarStyle.Marquee;
            this.pgbMarquee.TabIndex = 1;
            this.pgbMarquee.Visible = false;

            this.lblInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblInfo.BackColor = Color.White;
            this.lblInfo.BorderStyle = BorderStyle.FixedSingle;
            this.lblInfo.Location = new Point(10, 8);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(462, 131);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "c1SuperLabel1<br>\r\n";
            this.lblInfo.UseMnemonic = true;
            this.lblInfo.LinkClicked += new C1SuperLabelLinkClickedEventHandler(this.lblInfo_LinkClicked);

            this.bgWorker.WorkerReportsProgress = true;
            this.bgWorker.DoWork += new DoWorkEventHandler(this.bgWorker_DoWork);
            this.bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bgWorker_RunWorkerCompleted);

            this.lblAutoSize.AutoSize = true;
            this.lblAutoSize.BackColor = Color.Transparent;
            this.lblAutoSize.BorderStyle = BorderStyle.FixedSingle;
            this.lblAutoSize.Location = new Point(9, 60);
            this.lblAutoSize.MinimumSize = new Size(462, 2);
            this.lblAutoSize.Name = "lblAutoSize";
            this.lblAutoSize.Size = new Size(462, 21);
            this.lblAutoSize.TabIndex = 3;
            this.lblAutoSize.Text = "lblAutoSize";
            this.lblAutoSize.UseMnemonic = true;
            this.lblAutoSize.Visible = false;

            this.AcceptButton = this.cmdOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(483, 209);
            this.Controls.Add(this.lblAutoSize);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.pgbMarquee);
            this.Controls.Add(this.lblInfo);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(499, 248);
            this.Name = "OstcVersandForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "OstcVersandForm";
            this.FormClosing += new FormClosingEventHandler(this.OstcVersandForm_FormClosing);
            this.Shown += new EventHandler(this.OstcVersandForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
