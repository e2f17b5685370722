/*
 * Shows a modal progress dialog that sends one prepared request file to the trust center over HTTP
 * on a background worker and then reports the outcome. On Shown it picks a waiting text from
 * OstcFunction and starts bgWorker with an empty VersandErgebnis. DoWork fills that object with
 * the HTTP result. RunWorkerCompleted then runs on the UI thread: it sets the flags, reads the
 * reply through LeseResponse when the transfer worked, and grows the window to fit the text. The
 * caller must set the connection and file properties before showing the form, because DoWork reads
 * them. Closing is refused while the worker runs, and OK is enabled only after it finishes.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Http;
using SOLRATIA.dakota.Ostc;
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    using C1.Win.C1SuperTooltip;

    /// <summary>
    /// Modal dialog that sends one trust center request per showing. The caller sets the write-only
    /// properties, shows the form, and reads Ergebnis, UebertragungErfolgreich, FehlerMeldung
    /// and, on success, Ostc.AuftragsNummer or Ostc.OeffentlicherSchluessel after it closes.
    /// </summary>
    public class OstcVersandForm : Form
    {
        #region Steuerelemente

        /// <summary>
        /// InitializeComponent never assigns this, so the null check in Dispose skips it unless
        /// something else sets it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cmdOk;
        private System.Windows.Forms.ProgressBar pgbMarquee;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
        private System.ComponentModel.BackgroundWorker bgWorker;
        /// <summary>
        /// Hidden auto-sizing twin of lblInfo, used only to measure how tall lblInfo's wrapped text
        /// would be.
        /// </summary>
        public C1.Win.C1SuperTooltip.C1SuperLabel lblAutoSize;

        #endregion

        #region OeffentlicheEigenschaften

        /// <summary>
        /// True only when the HTTP transfer succeeded and Ostc.VerarbeiteResponse then accepted the
        /// reply.
        /// </summary>
        public bool Ergebnis { get; private set; }

        public bool UebertragungErfolgreich { get; private set; }

        /// <summary>
        /// Stays null when nothing failed. It may hold label markup until FormClosing strips the
        /// HTML tags.
        /// </summary>
        public string FehlerMeldung { get; private set; }

        /// <summary>
        /// Selects both the texts and how the reply is read. A value outside the three handled
        /// cases keeps the designer text and ends with Ergebnis false.
        /// </summary>
        public OstcFunction OstcFunction { private get; set; }

        public string Url { private get; set; }

        public int Port { private get; set; }

        public bool Ssl { private get; set; }

        public string RegistrationId { private get; set; }

        /// <summary>
        /// DoWork reads Unverschluesselt from this and Kennwort. If either is null, the worker
        /// throws and the failure reaches RunWorkerCompleted as e.Error.
        /// </summary>
        public VerschlWort Benutzername { private get; set; }

        public VerschlWort Kennwort { private get; set; }

        public string RequestDatei { private get; set; }

        /// <summary>
        /// Passed to SendBinaryRequest and afterwards handed to Ostc.VerarbeiteResponse, so both
        /// steps must use the same path.
        /// </summary>
        public string ResponseDatei { private get; set; }

        private IServiceProvider ServiceProvider { get; }

        private Helper.Helper Helper { get; }

        private Variante.Variante Variante { get; }

        private IMessageBoxService MessageBoxService { get; }

        private Ostc.Ostc Ostc { get; }

        private ILogger<OstcVersandForm> Logger { get; }

        #endregion

        #region Konstruktor

        public OstcVersandForm(IServiceProvider serviceProvider, Helper.Helper helper, Variante.Variante variante, IMessageBoxService messageBoxService, FormularHelper formularHelper, Ostc.Ostc ostc)
        {
            ServiceProvider = serviceProvider;
            Helper = helper;
            Variante = variante;
            MessageBoxService = messageBoxService;
            Ostc = ostc;
            // GetRequiredService throws if no logger is registered, so construction fails before
            // any controls exist.
            Logger = serviceProvider.GetRequiredService<ILogger<OstcVersandForm>>();

            // Muss vor dem Aufruf von InitializeComponent() aufgerufen werden.
            formularHelper.SystemZeichenSatzSetzen(this);
            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();
            this.SetVarianteIcon(variante);
            // Starts as false, so only a completed worker whose result is UebertragungErfolgreich
            // sets it. A cancelled run, a thrown exception or a missing result all leave it false.
            UebertragungErfolgreich = false;
            return;
        }

        #endregion

        #region lblInfoEventHandlers

        /// <summary>
        /// lblInfo wurde geklickt.
        /// </summary>
        private void lblInfo_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opens the link target of a clicked label link. A failure becomes a warning box
                // instead of an unhandled exception.
                System.Diagnostics.Process.Start(e.HRef);
            }
            catch (Exception ex)
            {
                // Aktion ist fehlgeschlagen.
                string strMeldung = string.Format(StringHelper.FormatProvider, "Die Aktion kann nicht gestartet werden! {0}", ex.Message);
                MessageBoxService.Show(this, MessageBoxIcon.Warning, strMeldung);
            }

            return;
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Das Formular wird angezeigt.
        /// </summary>
        private void OstcVersandForm_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Setting the form's own Cursor keeps the wait cursor while the mouse is over the
            // form. RunWorkerCompleted resets both.
            this.Cursor = Cursors.WaitCursor;
            pgbMarquee.Visible = true;
            Logger.LogInformation("übermittle {OstcFunktion} an OSTC", OstcFunction);
            // There is no default branch, so an unknown function leaves the designer placeholder
            // text in lblInfo.
            switch (OstcFunction)
            {
                case OstcFunction.AntragSenden:
                    lblInfo.Text = "Bitte haben Sie etwas Geduld!" +
                        "<br><br>" +
                        Variante.Name +
                        " überträgt den Zertifizierungsantrag an das SOLRATIA Trust Center!" +
                        "<br><br>Dieser Vorgang kann mehrere Minuten dauern.";
                    break;
                case OstcFunction.AntragBestaetigen:
                    lblInfo.Text = "Bitte haben Sie etwas Geduld!" +
                        "<br><br>" +
                        Variante.Name +
                        " überträgt die Bestätigung Ihres Zertifizierungsantrags an das SOLRATIA Trust Center!" +
                        "<br><br>Dieser Vorgang kann mehrere Minuten dauern.";
                    break;
                case OstcFunction.ZertifizierungsAntwortAbholen:
                    lblInfo.Text = "Bitte haben Sie etwas Geduld!" +
                        "<br><br>" +
                        Variante.Name +
                        " holt die Zertifizierungsantwort zu Ihrem Zertifizierungsantrags beim SOLRATIA Trust Center ab!" +
                        "<br><br>Dieser Vorgang kann mehrere Minuten dauern.";
                    break;
            }

            // The empty result object travels as the worker argument. DoWork fills it and hands it
            // back through e.Result.
            var ergebnis = new VersandErgebnis();
            bgWorker.RunWorkerAsync(ergebnis);
        }

        #endregion
        #region Button-Klicks

        private void cmdOk_Click(object sender, EventArgs e)
        {
            // Close still passes through FormClosing, which refuses to close while the worker is
            // busy.
            Close();
        }

        #endregion

        #region OstcVersandForm_FormClosing

        private void OstcVersandForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close attempt, including refused ones, so the caller receives the
            // message without the label's HTML tags.
            FehlerMeldung = Helper.EntferneHtmlTags(FehlerMeldung);
            // Cancelling while busy also blocks the title bar close, so the form cannot close
            // before RunWorkerCompleted has updated it.
            e.Cancel = bgWorker.IsBusy;
        }

        #endregion

        #region bgWorker-EventHandlers

        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // With a wrong argument no result is set. The completed handler then leaves both
                // flags false and reports an empty error text.
                if (!(e.Argument is VersandErgebnis result)) return;

                Http.Http Http = new Http.Http(ServiceProvider);

                // Credentials are decrypted only for this call and sent with Basic authentication.
                // The out text becomes the error detail shown on failure.
                result.Ergebnis = Http.SendBinaryRequest(Url, Port, Ssl, 180, Benutzername.Unverschluesselt, Kennwort.Unverschluesselt, HttpAuthMethod.Basic, RequestDatei, ResponseDatei, null, null, out string httpErgebnis);
                result.FehlerMeldung = httpErgebnis;

                e.Result = result;
            }
            catch (Exception ex)
            {
                // BackgroundWorker catches this on the worker thread and delivers it as e.Error in
                // RunWorkerCompleted, where its message becomes FehlerMeldung.
                throw new InvalidOperationException("Die Verarbeitung ist nicht möglich! " + ex.Message, ex);
            }

            return;
        }

        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var strError = string.Empty;

            if (e.Error != null)
            {
                Ergebnis = false;
                FehlerMeldung = e.Error.Message;
                strError = e.Error.Message;
            }
            else if (!e.Cancelled)
            {
                if (e.Result is VersandErgebnis result)
                {
                    // Both flags come from the same comparison, but Ergebnis is replaced below by
                    // the result of reading the reply. UebertragungFehlGeschlagen therefore only
                    // reports the HTTP transfer. A caller can see "transferred but rejected by the
                    // trust center" as true here with Ergebnis false.
                    UebertragungErfolgreich = (result.Ergebnis == SendFileResult.UebertragungErfolgreich);
                    Ergebnis = (result.Ergebnis == SendFileResult.UebertragungErfolgreich);
                    strError = result.FehlerMeldung;
                }
            }

            // Ergebnis is still false after a worker error, a missing result or any SendFileResult
            // other than UebertragungErfolgreich. For example, a transfer error with detail
            // "timeout" yields "… nicht übertragen werden! timeout".
            if (!Ergebnis)
            {
                switch (OstcFunction)
                {
                    case OstcFunction.AntragSenden:
                        lblInfo.Text = "Der Zertifizierungsantrag konnte nicht übertragen werden!";
                        break;
                    case OstcFunction.AntragBestaetigen:
                            lblInfo.Text = "Der Zertifizierungsantrag konnte nicht bestätigt werden!";
                        break;
                    case OstcFunction.ZertifizierungsAntwortAbholen:
                        lblInfo.Text = "Die Zertifizierungsantwort konnte nicht abgeholt werden!";
                        break;
                }
                // Built before the hints are appended, so FehlerMeldung holds only the failure
                // sentence and the error detail.
                FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0} {1}", lblInfo.Text, strError);

                lblInfo.Text += "<br><br>Bitte prüfen Sie, ob <br><br><b>- eine Verbindung " +
                    "zum Internet besteht</b><br><br>Folgender Fehler ist aufgetreten<br><br><font color='red'>" +
                    WebUtility.HtmlEncode(strError) + "</font>";
                lblInfo.Text +=
                    "<br><br>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b> und starten Sie einen neuen Versuch!";
            }
            else
            {
                // Reset first so that a function not matched below ends as false rather than
                // keeping the transfer result.
                Ergebnis = false;
                switch (OstcFunction)
                {
                    case OstcFunction.AntragSenden:
                        lblInfo.Text = "Der Zertifizierungsantrag wurde erfolgreich übertragen!";
                        // LeseResponse replaces the transfer result with the verdict on the
                        // reply's content.
                        Ergebnis = LeseResponse("Der Zertifizierungsantrag konnte jedoch aufgrund folgender Ursachen <b>nicht</b> angenommen werden:");
                        break;
                    case OstcFunction.AntragBestaetigen:
                        lblInfo.Text = "Die Bestätigung des Zertifizierungsantrags wurde erfolgreich übertragen!";
                        Ergebnis = LeseResponse("Der Zertifizierungsantrag konnte jedoch aufgrund folgender Ursachen <b>nicht</b> bestätigt werden:");
                        break;
                    case OstcFunction.ZertifizierungsAntwortAbholen:
                        lblInfo.Text = "Die Zertifizierungsantwort wurde erfolgreich abgeholt!";
                        Ergebnis = LeseResponse("Die Zertifizierungsantwort konnte jedoch aufgrund folgender Ursachen <b>nicht</b> verarbeitet werden:");
                        break;
                }
            }

            lblAutoSize.Top = lblInfo.Top;
            // The extra line adds a margin so the last line is not clipped. With lblInfo at 131
            // and the copy measuring 200, the form grows by 69, and lblInfo, anchored top and
            // bottom, stretches with it.
            lblAutoSize.Text = lblInfo.Text + "<br>X";
            var iDiff = lblAutoSize.Height - lblInfo.Height;
            // The form only ever grows here, never shrinks, when the text is shorter.
            if (iDiff > 0)
                this.Height += iDiff;

            // Switching to Continuous with speed zero stops the marquee animation to show that the
            // work has ended.
            pgbMarquee.Style = ProgressBarStyle.Continuous;
            pgbMarquee.MarqueeAnimationSpeed = 0;
            Cursor.Current = Cursors.Default;
            this.Cursor = Cursors.Default;
            // Enabled only here, so the user can dismiss the dialog only after the outcome is
            // shown.
            cmdOk.Enabled = true;
        }
        #endregion

        #region Methoden

        /// <summary>
        /// Reads the trust center's reply with Ostc.VerarbeiteResponse, which keeps the order
        /// number or public key in the injected Ostc. On a rejected reply the causes and the hints
        /// for the user are appended to the label, and FehlerMeldung takes them.
        /// </summary>
        private bool LeseResponse(string ablehnungsText)
        {
            // On acceptance the label keeps its success text and FehlerMeldung is left untouched.
            if (Ostc.VerarbeiteResponse(OstcFunction, ResponseDatei, out string strFehlerMeldung))
            {
                return true;
            }

            FehlerMeldung = strFehlerMeldung;
            // The rejection reasons are appended without encoding, so markup in them is rendered
            // by the label.
            lblInfo.Text += "<br><br>" + ablehnungsText + "<br><br>" + strFehlerMeldung;
            return false;
        }

        #endregion

        #region Vom Windows Form-Designer generierter Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// lblAutoSize gets a minimum width equal to lblInfo's width, so its auto-sized height
        /// follows the same wrapping.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdOk = new System.Windows.Forms.Button();
            this.pgbMarquee = new System.Windows.Forms.ProgressBar();
            this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.bgWorker = new System.ComponentModel.BackgroundWorker();
            this.lblAutoSize = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.SuspendLayout();
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.Enabled = false;
            this.cmdOk.Location = new System.Drawing.Point(387, 170);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(85, 26);
            this.cmdOk.TabIndex = 2;
            this.cmdOk.Text = "OK";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // pgbMarquee
            // 
            this.pgbMarquee.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pgbMarquee.Location = new System.Drawing.Point(11, 145);
            this.pgbMarquee.MarqueeAnimationSpeed = 50;
            this.pgbMarquee.Name = "pgbMarquee";
            this.pgbMarquee.Size = new System.Drawing.Size(460, 19);
            this.pgbMarquee.Step = 1;
            this.pgbMarquee.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pgbMarquee.TabIndex = 1;
            this.pgbMarquee.Visible = false;
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.BackColor = System.Drawing.Color.White;
            this.lblInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblInfo.Location = new System.Drawing.Point(10, 8);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(462, 131);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "c1SuperLabel1<br>\r\n";
            this.lblInfo.UseMnemonic = true;
            this.lblInfo.LinkClicked += new C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventHandler(this.lblInfo_LinkClicked);
            // 
            // bgWorker
            // 
            this.bgWorker.WorkerReportsProgress = true;
            this.bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker_DoWork);
            this.bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker_RunWorkerCompleted);
            // 
            // lblAutoSize
            // 
            this.lblAutoSize.AutoSize = true;
            this.lblAutoSize.BackColor = System.Drawing.Color.Transparent;
            this.lblAutoSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblAutoSize.Location = new System.Drawing.Point(9, 60);
            this.lblAutoSize.MinimumSize = new System.Drawing.Size(462, 2);
            this.lblAutoSize.Name = "lblAutoSize";
            this.lblAutoSize.Size = new System.Drawing.Size(462, 21);
            this.lblAutoSize.TabIndex = 3;
            this.lblAutoSize.Text = "lblAutoSize";
            this.lblAutoSize.UseMnemonic = true;
            this.lblAutoSize.Visible = false;
            // 
            // OstcVersandForm
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(483, 209);
            this.Controls.Add(this.lblAutoSize);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.pgbMarquee);
            this.Controls.Add(this.lblInfo);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(499, 248);
            this.Name = "OstcVersandForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "OstcVersandForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OstcVersandForm_FormClosing);
            this.Shown += new System.EventHandler(this.OstcVersandForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region private Klassen
        /// <summary>
        /// Carries the HTTP outcome and error text from the worker thread back to the UI thread.
        /// </summary>
        private class VersandErgebnis
        {
            public string FehlerMeldung { get; set; }

            public SendFileResult Ergebnis { get; set; }
        }


        #endregion
    }
}
