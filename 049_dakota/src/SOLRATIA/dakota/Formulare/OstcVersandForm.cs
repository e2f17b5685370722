using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

namespace SOLRATIA.dakota.Formulare
{
    using C1.Win.C1SuperTooltip;
    using C1.Win.C1Win7Pack;

    /// <summary>
    /// Modal dialog that sends one trust center request per showing. The caller sets the write-only
    /// properties, shows the form, and reads Ergebnis, UebertragungFehlGeschlagen, FehlerMeldung
    /// and, on success, AuftragsNummer or OeffentlicherSchluessel after it closes.
    /// </summary>
    public class OstcVersandForm : Form
    {
        #region Steuerelemente

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cmdOk;
        private System.Windows.Forms.ProgressBar pgbMarquee;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
        private System.ComponentModel.BackgroundWorker bgWorker;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblAutoSize;

        #endregion

        #region OeffentlicheEigenschaften

        /// <summary>
        /// True only if the transfer succeeded and the reply was read and accepted for the current
        /// OstcFunktion.
        /// </summary>
        public bool Ergebnis { get; private set; }

        public bool UebertragungFehlGeschlagen { get; private set; }

        public string FehlerMeldung { get; private set; }

        /// <summary>
        /// Must be set before the form is shown. Shown picks the waiting text by it, and the
        /// completion handler picks the reply reader by it.
        /// </summary>
        public OstcFunktionEnum OstcFunktion { private get; set; }

        public string Url { private get; set; }

        public int Port { private get; set; }

        public bool Ssl { private get; set; }

        public Proxy Proxy { private get; set; }

        public string RegistrationId { private get; set; }

        public VerschlWort Benutzername { private get; set; }

        public VerschlWort Kennwort { private get; set; }

        /// <summary>
        /// The request body is read from RequestDatei. The trust center's answer is written to
        /// ResponseDatei and parsed from there.
        /// </summary>
        public string RequestDatei { private get; set; }

        public string ResponseDatei { private get; set; }

        /// <summary>
        /// Set only when an application reply has code 10 or 11 and carries an order number.
        /// </summary>
        public string AuftragsNummer { get; private set; }

        /// <summary>
        /// Set only when a reply-fetch has code 20 and carries a key.
        /// </summary>
        public string OeffentlicherSchluessel { get; private set; }

        /// <summary>
        /// Numeric code of the first report flag, used by the Lese methods and by
        /// WerteReturnCodeaus.
        /// </summary>
        private int OstcErgebnis { get; set; }

        #endregion

        #region Konstruktor

        public OstcVersandForm()
        {
            // Muss vor dem Aufruf von InitializeComponent() aufgerufen werden.
            Formular.SystemZeichenSatzSetzen(this);
            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();
            Icon = (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.ErstellerKomponente ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon);
            // Starts as true, so only a completed worker whose result is SuccessTransfer clears
            // it. A cancelled run, a thrown exception or a missing result all leave it true.
            UebertragungFehlGeschlagen = true;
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
                // The only link in the label text is the hotline link for code 96's neighbour,
                // code 94. A failure to open it is reported as a warning, and the dialog stays
                // open.
                System.Diagnostics.Process.Start(e.HRef);
            }
            catch (Exception ex)
            {
                // Aktion ist fehlgeschlagen.
                string strMeldung = string.Format(StringHelper.FormatProvider, "Die Aktion kann nicht gestartet werden! {0}", ex.Message);
                MsgBox.Show(this, strMeldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Aktion ausführen", strMeldung);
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
            this.Cursor = Cursors.WaitCursor;
            pgbMarquee.Visible = true;
            // The transfer starts from Shown, so the form is already visible while the worker
            // runs.
            FunktionenCore.ProgrammLogger.Info("übermittle {0} an OSTC", OstcFunktion);
            // A value matching no case leaves the designer's placeholder text in the label.
            switch (OstcFunktion)
            {
                case OstcFunktionEnum.AntragSenden:
                    lblInfo.Text = "Bitte haben Sie etwas Geduld!" +
                        "<br><br>" +
                        Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) +
                        " überträgt den Zertifizierungsantrag an das SOLRATIA Trust Center!" +
                        "<br><br>Dieser Vorgang kann mehrere Minuten dauern.";
                    break;
                case OstcFunktionEnum.AntragBestaetigen:
                    lblInfo.Text = "Bitte haben Sie etwas Geduld!" +
                        "<br><br>" +
                        Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) +
                        " überträgt die Bestätigung Ihres Zertifizierungsantrags an das SOLRATIA Trust Center!" +
                        "<br><br>Dieser Vorgang kann mehrere Minuten dauern.";
                    break;
                case OstcFunktionEnum.ZertifizierungsAntwortAbholen:
                    lblInfo.Text = "Bitte haben Sie etwas Geduld!" +
                        "<br><br>" +
                        Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) +
                        " holt die Zertifizierungsantwort zu Ihrem Zertifizierungsantrags beim SOLRATIA Trust Center ab!" +
                        "<br><br>Dieser Vorgang kann mehrere Minuten dauern.";
                    break;
            }

            // The worker gets its own result object and returns it as e.Result. The transfer
            // outcome then reaches the UI thread through RunWorkerCompleted.
            var ergebnis = new VersandErgebnis();
            bgWorker.RunWorkerAsync(ergebnis);
        }

        #endregion
        #region Button-Klicks

        private void cmdOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region OstcVersandForm_FormClosing

        private void OstcVersandForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The message parts carry label markup such as the list and font tags. The caller
            // receives FehlerMeldung as plain text. This runs on every closing attempt, including
            // ones cancelled by the next line.
            FehlerMeldung = Helper.EntferneHtmlTags(FehlerMeldung);
            // Closing is refused while the worker runs, so the title-bar close button cannot end
            // the dialog mid-transfer. The OK button is only enabled after completion.
            e.Cancel = bgWorker.IsBusy;
        }

        #endregion

        #region bgWorker-EventHandlers

        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Any other argument ends the work with e.Result left null. The completion handler
                // then finds no VersandErgebnis and treats the run as failed.
                if (!(e.Argument is VersandErgebnis result)) return;

                var logFile = string.Empty;
                // The HTTP log file is only named when debug logging is on. Otherwise logFile
                // stays empty.
                if (FunktionenCore.ProgrammLogger.IsDebugEnabled)
                {
                    logFile = System.IO.Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, "http.log");
                }
                Http Http = new Http();

                // Credentials are decrypted only for this call. The response is written to
                // ResponseDatei, which the Lese methods read on the UI thread afterwards.
                result.Ergebnis = Http.SendBinaryRequest(Url, Port, Ssl, 180, Benutzername.Unverschluesselt, Kennwort.Unverschluesselt, Http.HttpAuthentifizierungsMethodeEnum.BasicAuthentication, RequestDatei, ResponseDatei, Proxy, logFile, out string httpErgebnis);
                result.FehlerMeldung = httpErgebnis;

                e.Result = result;
            }
            catch (Exception ex)
            {
                Ergebnis = false;
                FehlerMeldung = "Die Verarbeitung ist nicht möglich! " + ex.Message;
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
            }
            else if (!e.Cancelled)
            {
                if (e.Result is VersandErgebnis result)
                {
                    // Both flags come from the same comparison, but Ergebnis is replaced below by
                    // the result of reading the reply. UebertragungFehlGeschlagen therefore only
                    // reports the HTTP transfer. A caller can see "transferred but rejected by the
                    // trust center" as false here with Ergebnis false.
                    UebertragungFehlGeschlagen = (result.Ergebnis != Http.SendFileResult.SuccessTransfer);
                    Ergebnis = (result.Ergebnis == Http.SendFileResult.SuccessTransfer);
                    strError = result.FehlerMeldung;
                }
            }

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
                // FehlerMeldung takes the plain headline plus the transfer detail before the label
                // is extended with HTML hints.
                FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0} {1}", lblInfo.Text, strError);

                // strError is HTML-encoded because lblInfo renders its text as markup.
                lblInfo.Text += "<br><br>Bitte prüfen Sie, ob <br><br><b>- eine Verbindung " +
                    "zum Internet besteht</b><br><br>Folgender Fehler ist aufgetreten<br><br><font color='red'>" +
                    WebUtility.HtmlEncode(strError) + "</font>";
                lblInfo.Text +=
                    "<br><br>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b> und starten Sie einen neuen Versuch!";
            }
            else
            {
                // Reset before reading the reply, so an OstcFunktion value that matches no case
                // leaves Ergebnis false.
                Ergebnis = false;
                switch (OstcFunktion)
                {
                    case OstcFunktionEnum.AntragSenden:
                        lblInfo.Text = "Der Zertifizierungsantrag wurde erfolgreich übertragen!";
                        Ergebnis = LeseAntragSendenResponse();
                        break;
                    case OstcFunktionEnum.AntragBestaetigen:
                        lblInfo.Text = "Die Bestätigung des Zertifizierungsantrags wurde erfolgreich übertragen!";
                        Ergebnis = LeseAntragBestaetigenResponse();
                        break;
                    case OstcFunktionEnum.ZertifizierungsAntwortAbholen:
                        lblInfo.Text = "Die Zertifizierungsantwort wurde erfolgreich abgeholt!";
                        Ergebnis = LeseZertifizierungsAntwortResponse();
                        break;
                }
            }

            // Size the dialog to the final text. lblAutoSize is hidden, auto-sizing and at least
            // 462 wide, the same width as lblInfo, so its height is what the text needs at that
            // width. The extra "<br>X" adds one line of margin. The form only ever grows, never
            // shrinks. Because lblInfo is anchored top and bottom, it grows with the form. For
            // example, if lblInfo is 131 high and the measured height is 200, the form becomes 69
            // pixels taller.
            lblAutoSize.Top = lblInfo.Top;
            lblAutoSize.Text = lblInfo.Text + "<br>X";
            var iDiff = lblAutoSize.Height - lblInfo.Height;
            if (iDiff > 0)
                this.Height += iDiff;

            // Switching the style to Continuous with speed 0 stops the marquee animation.
            pgbMarquee.Style = ProgressBarStyle.Continuous;
            pgbMarquee.MarqueeAnimationSpeed = 0;
            Cursor.Current = Cursors.Default;
            this.Cursor = Cursors.Default;
            // OK only becomes usable once the outcome and hints are in the label.
            cmdOk.Enabled = true;
        }
        #endregion

        #region Methoden

        private bool LeseAntragSendenResponse()
        {
            var ostc = new Ostc();

            if (!ostc.LeseAntragResponse(ResponseDatei, out Ostc.ResponseAntrag response, out string strError))
            {
                var strMeldung = "Die Antwort auf die Trust Center Anfrage konnte nicht gelesen werden!";
                FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0} {1}", strMeldung, strError);

                lblInfo.Text += string.Format(StringHelper.FormatProvider,
                    "<br><br>{0}<br><br>Folgender Fehler ist aufgetreten<br><br><font color='red'>" +
                    "{1}</font>", strMeldung, WebUtility.HtmlEncode(strError));
                return false;
            }
            // A reader can report success and still return no response object.
            if (response == null)
            {
                var strMeldung = "Die Antwort auf die Trust Center Anfrage ist leer!";
                FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strMeldung);

                lblInfo.Text += string.Format(StringHelper.FormatProvider, "<br><br><font color='red'>{0}</font>", strMeldung);
                return false;
            }
            if (response.ReportFlags == null)
            {
                var strMeldung = "Die Antwort auf die Trust Center Anfrage enthält keine ReportFlags!";
                FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strMeldung);

                lblInfo.Text += string.Format(StringHelper.FormatProvider, "<br><br><font color='red'>{0}</font>", strMeldung);
                return false;
            }
            // Together with the null checks above, this guarantees ReportFlags[0] exists. The code
            // below and WerteReturnCodeaus index it without checking.
            if (response.ReportFlags.Count < 1)
            {
                var strMeldung = "Die Antwort auf die Trust Center Anfrage enthält zu wenige ReportFlags!";
                FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strMeldung);

                lblInfo.Text += string.Format(StringHelper.FormatProvider, "<br><br><font color='red'>{0}</font>", strMeldung);
                return false;
            }
            // A code that is not numeric leaves OstcErgebnis at its earlier value, 0 in a fresh
            // form. That value matches no success code and goes to the default text.
            if (int.TryParse(response.ReportFlags[0].Code, out int iOstcErgebnis))
                OstcErgebnis = iOstcErgebnis;

            FunktionenCore.ProgrammLogger.Info("OSTC: {0} = {1}", response.ReportFlags[0].Code, response.ReportFlags[0].Text);
            // Only codes 10 and 11 accept the application. Both require an order number, which
            // becomes AuftragsNummer.
            if (OstcErgebnis == 10 || OstcErgebnis == 11)
            {
                if (string.IsNullOrEmpty(response.Auftragsnummer))
                {
                    var strMeldung = "Die Antwort enthält keine Auftragsnummer!";
                    FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strMeldung);
                    lblInfo.Text += string.Format(StringHelper.FormatProvider, "<br><br><font color='red'>{0}</font>", strMeldung);
                    return false;
                }
                AuftragsNummer = response.Auftragsnummer;
            }
            else
            {
                lblInfo.Text += "<br><br>Der Zertifizierungsantrag konnte jedoch aufgrund folgender Ursachen " +
                    "<b>nicht</b> angenommen werden:<br><br>";
                WerteReturnCodeaus(OstcFunktionEnum.AntragSenden, response);
                return false;
            }

            return true;
        }

        private bool LeseAntragBestaetigenResponse()
        {
            var ostc = new Ostc();

            // Same check sequence as for the application, with the order reader.
            if (!ostc.LeseAuftragResponse(ResponseDatei, out Ostc.ResponseAuftrag response, out string strError))
            {
                var strMeldung = "Die Antwort auf die Trust Center Anfrage kann nicht gelesen werden!";
                FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0} {1}", strMeldung, strError);
                lblInfo.Text += string.Format(StringHelper.FormatProvider, "<br><br>{0}<font " +
                    "color='red'><br><br>{1}</font>", strMeldung, WebUtility.HtmlEncode(strError));
                return false;
            }
            if (response == null)
            {
                var strMeldung = "Die Antwort auf die Trust Center Anfrage ist leer!";
                FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strMeldung);

                lblInfo.Text += string.Format(StringHelper.FormatProvider, "<br><br><font color='red'>{0}</font>", strMeldung);
                return false;
            }
            if (response.ReportFlags == null)
            {
                var strMeldung = "Die Antwort auf die Trust Center Anfrage enthält keine ReportFlags!";
                FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strMeldung);

                lblInfo.Text += string.Format(StringHelper.FormatProvider, "<br><br><font color='red'>{0}</font>", strMeldung);
                return false;
            }
            if (response.ReportFlags.Count < 1)
            {
                var strMeldung = "Die Antwort auf die Trust Center Anfrage enthält zu wenige ReportFlags!";
                FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strMeldung);

                lblInfo.Text += string.Format(StringHelper.FormatProvider, "<br><br><font color='red'>{0}</font>", strMeldung);
                return false;
            }
            if (int.TryParse(response.ReportFlags[0].Code, out int iOstcErgebnis))
                OstcErgebnis = iOstcErgebnis;

            // Code 20 accepts the confirmation. The method returns before the log line below, so
            // only non-20 replies are logged here.
            if (OstcErgebnis == 20)
            {
                return true;
            }

            FunktionenCore.ProgrammLogger.Info("OSTC: {0} = {1}", response.ReportFlags[0].Code, response.ReportFlags[0].Text);
            // Code 96 with this text counts as success for the confirmation: the order was already
            // confirmed earlier. Contains is an ordinal, case-sensitive match on the exact
            // spelling "bestaetigung". On this path WerteReturnCodeaus is not called and the
            // success text stays alone in the label.
            if (OstcErgebnis == 96 && response.ReportFlags[0].Text.Contains("Auftragsbestaetigung liegt bereits vor")) {
                FunktionenCore.ProgrammLogger.Info("Auftragsbestätigung liegt bereits vor -> ok");
                return true;
            }
            else {
                lblInfo.Text += "<br><br>Der Zertifizierungsantrag konnte jedoch aufgrund folgender Ursachen " +
                        "<b>nicht</b> bestätigt werden:<br><br>";
            }

            WerteReturnCodeaus(OstcFunktionEnum.AntragBestaetigen, response);
            return false;
        }

        private bool LeseZertifizierungsAntwortResponse()
        {
            var ostc = new Ostc();

            // Same check sequence as for the application, with the key reader.
            if (!ostc.LeseSchluesselResponse(ResponseDatei, out Ostc.ResponseSchluessel response, out string strError))
            {
                var strMeldung = "Die Antwort auf die Trust Center Anfrage kann nicht gelesen werden!";
                FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0} {1}", strMeldung, strError);
                lblInfo.Text += string.Format(StringHelper.FormatProvider, "<br><br>{0}<font " +
                    "color='red'><br><br>{1}</font>", strMeldung, WebUtility.HtmlEncode(strError));
                return false;
            }
            if (response == null)
            {
                var strMeldung = "Die Antwort auf die Trust Center Anfrage ist leer!";
                FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strMeldung);

                lblInfo.Text += string.Format(StringHelper.FormatProvider, "<br><br><font color='red'>{0}</font>", strMeldung);
                return false;
            }
            if (response.ReportFlags == null)
            {
                var strMeldung = "Die Antwort auf die Trust Center Anfrage enthält keine ReportFlags!";
                FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strMeldung);

                lblInfo.Text += string.Format(StringHelper.FormatProvider, "<br><br><font color='red'>{0}</font>", strMeldung);
                return false;
            }
            if (response.ReportFlags.Count < 1)
            {
                var strMeldung = "Die Antwort auf die Trust Center Anfrage enthält zu wenige ReportFlags!";
                FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strMeldung);

                lblInfo.Text += string.Format(StringHelper.FormatProvider, "<br><br><font color='red'>{0}</font>", strMeldung);
                return false;
            }
            if (int.TryParse(response.ReportFlags[0].Code, out int iOstcErgebnis))
                OstcErgebnis = iOstcErgebnis;

            FunktionenCore.ProgrammLogger.Info("OSTC: {0} = {1}", response.ReportFlags[0].Code, response.ReportFlags[0].Text);
            // Code 20 means the reply is available. It is only accepted together with a non-empty
            // Base64 public key.
            if (OstcErgebnis == 20) {
                if (string.IsNullOrEmpty(response.OeffentlicherSchluesselBase64))
                {
                    var strMeldung = "Die Antwort enthält keinen öffentlichen Schlüssel!";
                    FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strMeldung);
                    lblInfo.Text += string.Format(StringHelper.FormatProvider, "<br><br><font color='red'>{0}</font>", strMeldung);
                    return false;
                }
                OeffentlicherSchluessel = response.OeffentlicherSchluesselBase64;
            }
            else
            {
                lblInfo.Text += "<br><br>Die Zertifizierungsantwort konnte jedoch aufgrund folgender " +
                    "Ursachen <b>nicht</b> verarbeitet werden:<br><br>";
                WerteReturnCodeaus(OstcFunktionEnum.ZertifizierungsAntwortAbholen, response);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Explains a rejected reply. It switches on OstcErgebnis, which the caller has already
        /// parsed from flag 0, not on the response. It requires at least one report flag. It first
        /// lists the causes, then appends "Hinweise zur Problemlösung" with steps for the user.
        /// FehlerMeldung is replaced by the first cause.
        /// </summary>
        private void WerteReturnCodeaus(OstcFunktionEnum ostcFunktion, Ostc.Response response)
        {
            string strFehlerMeldung;

            const string highlightStart = "<ul><li><font color=\"red\">";
            const string highlightEnd = "</font></li></ul>";

            switch (OstcErgebnis)
            {
                case 12:// Folgeantrag wird als Erstantrag erkannt
                    strFehlerMeldung = highlightStart + "Der Folgeantrag wird als Erstantrag erkannt!" + highlightEnd;
                    FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strFehlerMeldung);
                    lblInfo.Text += strFehlerMeldung;
                    break;
                case 90:// Verschlüsselte Antragsdaten können nicht entschlüsselt werden
                    strFehlerMeldung = highlightStart + "Die verschlüsselten Antragsdaten können nicht entschlüsselt werden!" + highlightEnd;
                    FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strFehlerMeldung);

                    lblInfo.Text += strFehlerMeldung;
                    break;
                case 91:// Es wurde innerhalb von 24 Stunden erneut ein Zertifizierungsantrag gestellt
                    strFehlerMeldung = highlightStart + "Es wurde innerhalb von 24 Stunden erneut ein Zertifizierungsantrag gestellt!" + highlightEnd;
                    FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strFehlerMeldung);

                    lblInfo.Text += strFehlerMeldung;
                    break;
                case 92:// Beantragung wird abgewiesen, weil meine Variante von einer Annahmestelle für einen Zertifizierungsantrag benutzt wird
                    // The possessive is chosen to match the grammatical gender of the variant's
                    // designation.
                    strFehlerMeldung = highlightStart + string.Format(StringHelper.FormatProvider, "Die Beantragung wird abgewiesen, weil {0} {1} von einer Annahmestelle für einen Zertifizierungsantrag benutzt wird!", FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.ErstellerKomponente ? "Ihre" : "Ihr", Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante)) + highlightEnd;
                    FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strFehlerMeldung);

                    lblInfo.Text += strFehlerMeldung;
                    break;
                case 93:// Beantragung wird abgewiesen, weil mein Kunde gespert ist
                    strFehlerMeldung = highlightStart + string.Format(StringHelper.FormatProvider, "Die Beantragung wird abgewiesen, weil {0} von einem gesperrten Kunden verwendet wird!", Variante.GetNameMitArtikelDerId(FunktionenCore.ProgrammArgumente.DakotaVariante)) + "</font></ul></li>";
                    FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strFehlerMeldung);

                    lblInfo.Text += strFehlerMeldung;
                    break;
                case 94:// Die Beantragung wird abgewiesen. Wenden Sie sich zur Klärung an <a>die Hotline des SOLRATIA Trust Centers</a>
                    strFehlerMeldung = highlightStart + "Ihr Antrag wurde abgewiesen. Wenden Sie sich zur Klärung an <a href=\"http://www.trustcenter.example/tc_ansprechpartner\">die Hotline des SOLRATIA Trust Centers</a>!" + highlightEnd;
                    FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strFehlerMeldung);

                    lblInfo.Text += strFehlerMeldung;
                    break;
                case 95:// Eingabedaten sind nicht korrekt
                    strFehlerMeldung = highlightStart + "Die Eingabedaten sind nicht korrekt!" + "</font></ul></li>";
                    FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strFehlerMeldung);

                    lblInfo.Text += strFehlerMeldung;
                    break;
                case 96:// Unzulässige Operation
                    {
                        var zusatzInfo = string.Empty;
                        switch (ostcFunktion)
                        {
                            case OstcFunktionEnum.AntragBestaetigen:
                                if (response.ReportFlags[0].Text.Contains("Auftragsbestaetigung liegt bereits vor"))
                                {
                                    zusatzInfo = highlightStart + "Der Zertifizierungsantrag wurde bereits bestätigt." + highlightEnd;
                                }

                                break;
                            case OstcFunktionEnum.ZertifizierungsAntwortAbholen:
                                if (response.ReportFlags[0].Text.Contains("Zertifikatserstellung ist in Bearbeitung"))
                                {
                                    zusatzInfo = highlightStart + "Die Zertifikatserstellung ist in Bearbeitung." + highlightEnd;
                                }

                                break;
                        }

                        // When no function-specific text matched, the trust center's own flag text
                        // is shown, HTML-encoded because the label renders markup. If that text is
                        // empty, a generic message is used instead.
                        if (string.IsNullOrEmpty(zusatzInfo))
                        {
                            if (!string.IsNullOrEmpty(response.ReportFlags[0].Text))
                            {
                                zusatzInfo = highlightStart +
                                    "Leider konnten wir Ihre Nachricht nicht verarbeiten: \"" +
                                    WebUtility.HtmlEncode(response.ReportFlags[0].Text) + "\" " +
                                    "Wenden Sie sich zur Klärung des Problems an Ihr zuständiges Softwarehaus!" +
                                    highlightEnd;
                            }
                            else
                            {
                                zusatzInfo = highlightStart +
                                    "Leider konnten wir Ihre Nachricht nicht verarbeiten, da zur Nachricht nicht " +
                                    "die zugeordnete Anfrage übermittelt wurde. " +
                                    "Wenden Sie sich zur Klärung des Problems an Ihr zuständiges Softwarehaus!" +
                                    highlightEnd;
                            }
                        }
                        strFehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", zusatzInfo);
                        FehlerMeldung = strFehlerMeldung;
                        lblInfo.Text += strFehlerMeldung;
                    }
                    break;
                case 99:// Das SOLRATIA Trust Center kann derzeit keine Zertifizierungsanfragen annehmen
                    strFehlerMeldung = highlightStart + "Das SOLRATIA Trust Center kann derzeit keine Zertifizierungsanfragen annehmen!" + highlightEnd;
                    FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strFehlerMeldung);

                    lblInfo.Text += strFehlerMeldung;
                    break;
                default:// Unbekannter Wert
                    strFehlerMeldung = highlightStart + string.Format(StringHelper.FormatProvider, "Das SOLRATIA Trust Center hat den unbekannten Wert \"{0}\" " +
                    "zurückgeliefert! Wenden Sie sich zur Klärung des Problems an Ihr zuständiges Softwarehaus!", OstcErgebnis) + highlightEnd;
                    FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0}", strFehlerMeldung);
                    lblInfo.Text += strFehlerMeldung;
                    break;
            }

            // ReportFlags abarbeiten
            for (var i = 1; i < response.ReportFlags.Count; i++)
            {
                Ostc.ResponseReportFlags report = response.ReportFlags[i];
                strFehlerMeldung = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.ErmittleFehlerBescheibung(report.Code, FunktionenCore.ProgrammArgumente.DakotaVariante);

                // FehlerMeldung accumulates here: the first-flag message, then each further
                // description, separated by spaces.
                FehlerMeldung = string.Format(StringHelper.FormatProvider, "{0} {1}", FehlerMeldung, strFehlerMeldung);

                lblInfo.Text += "<ul><li><font color=\"red\">" + strFehlerMeldung + "</font></li></ul>";
            }

            lblInfo.Text += "<br>Hinweise zur Problemlösung:<br><br>";
            // Hints per code. A code without its own case here, such as 95, gets the default hint
            // text.
            switch (OstcErgebnis)
            {

                case 12:// Folgeantrag wird als Erstantrag erkannt
                    lblInfo.Text += @"Ihr derzeitiges Zertifikat kann nicht für einen Folgeantrag benutzt werden!";
                    lblInfo.Text += @"<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>""OK""</b></li></ul>!";
                    lblInfo.Text += @"<ul><li>Wählen Sie anschließend <b>""Abbrechen""</b> aus, um den Vorgang abzubrechen. " +
                        "Erstellen Sie anschließend einen Neuantrag!</li></ul>";
                    break;
                case 90:// Verschlüsselte Antragsdaten können nicht entschlüsselt werden
                    lblInfo.Text += @"Wenden Sie sich zur Klärung des Problems an Ihr zuständiges Softwarehaus!";
                    lblInfo.Text += @"<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>""OK""</b></li></ul>!";
                    lblInfo.Text += @"<b><ul><li>Wählen Sie anschließend ""Abbrechen"" aus, um den Vorgang " +
                        "abzubrechen!</b></li></ul>";
                    break;
                case 91:// Es wurde innerhalb von 24 Stunden erneut ein Zertifizierungsantrag gestellt
                    lblInfo.Text += @"Warten Sie, bis Sie die Zertifizierungsantwort Ihres bereits abgegebenen " +
                        "Zertifizierungsantrags abholen können!";
                    lblInfo.Text += @"<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>""OK""</b>!</li></ul>";
                    lblInfo.Text += @"<ul><li>Wählen Sie anschließend <b>""Abbrechen""</b> aus, um den " +
                        "Vorgang abzubrechen!</li></ul>";
                    break;
                case 92:// Beantragung wird abgewiesen, weil meine Variante von einer Annahmestelle für einen Zertifizierungsantrag benutzt wird
                    lblInfo.Text += string.Format(StringHelper.FormatProvider, "Prüfen Sie {0} {1} auf " +
                        "Richtigkeit und wiederholen Sie den Vorgang anschließend!", FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.ErstellerKomponente ? "Ihre" : "Ihr", Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante));
                    lblInfo.Text += @"<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>""OK""</b></li></ul>!";
                    lblInfo.Text += @"<ul><li>Wählen Sie anschließend <b>""Abbrechen""</b> aus, um den Vorgang abzubrechen!</li></ul>";
                    break;
                case 93:// Beantragung wird abgewiesen, weil mein Kunde gesperrt ist
                    lblInfo.Text += @"Wenden Sie sich zur Klärung des Problems an Ihr zuständiges Softwarehaus!";
                    lblInfo.Text += @"<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>""OK""</b>!</li></ul>";
                    lblInfo.Text += @"<ul><li>Wählen Sie anschließend <b>""Abbrechen""</b> aus, um den Vorgang abzubrechen!</li></ul>";
                    break;
                case 94:// Antrag wurde abgewiesen
                    lblInfo.Text += @"Halten Sie bitte zur Klärung den Ausdruck Ihrer Konfiguration bereit!";
                    lblInfo.Text += @"<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>""OK""</b>!</li></ul>";
                    lblInfo.Text += @"<ul><li>Wählen Sie anschließend <b>""Abbrechen""</b> aus, um den Vorgang abzubrechen!</li></ul>";
                    break;
                case 96:// Unzulässige Operation
                    switch (ostcFunktion)
                    {
                        case OstcFunktionEnum.AntragSenden:
                            lblInfo.Text += @"Wahrscheinlich benötigen Sie eine neuere Programmversion!";
                            break;
                        case OstcFunktionEnum.AntragBestaetigen:
                            if (response.ReportFlags[0].Text.Contains("Auftragsbestaetigung liegt bereits vor"))
                            {
                                lblInfo.Text += @"Der Zertifizierungsantrag wurde bereits bestätigt und muss nicht noch einmal bestätigt werden!";
                            }
                            else {
                                lblInfo.Text += @"Wenden Sie sich zur Klärung des Problems bitte an Ihr zuständiges Softwarehaus!";
                            }
                            break;
                        case OstcFunktionEnum.ZertifizierungsAntwortAbholen:
                            if (response.ReportFlags[0].Text.Contains("Zertifikatserstellung ist in Bearbeitung"))
                            {
                                lblInfo.Text += @"Bitte versuchen Sie es später noch einmal.";
                            }
                            else
                            {
                                lblInfo.Text += @"Wenden Sie sich zur Klärung des Problems bitte an Ihr zuständiges Softwarehaus!";
                            }
                            break;
                    }
                    lblInfo.Text += @"<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>""OK""</b>!</li></ul>";
                    // When fetching the reply, any 96 other than "still in progress" points the
                    // user to "Auswählen" to load the reply file by hand. Otherwise the user is
                    // told to cancel.
                    if (ostcFunktion == OstcFunktionEnum.ZertifizierungsAntwortAbholen && !response.ReportFlags[0].Text.Contains("Zertifikatserstellung ist in Bearbeitung"))
                    {
                        lblInfo.Text += @"<ul><li>Wählen Sie anschließend <b>""Auswählen""</b> aus, um die Datei mit der " +
    "Zertifizierungsantwort aus der E-Mail des SOLRATIA Trust Center einzulesen " +
    "oder laden Sie sich die Datei erneut unter http://trustcenter.example -> Online Auftragsverfolgung herunter.!</li></ul>";
                    }
                    else {
                        lblInfo.Text += @"<ul><li>Wählen Sie anschließend <b>""Abbrechen""</b> aus, " +
    "um den Vorgang abzubrechen!</li></ul>";

                    }
                    break;
                case 99:// Das SOLRATIA Trust Center kann derzeit keine Zertifizierungsanfragen annehmen
                    lblInfo.Text += @"<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>""OK""</b>!</li></ul>";
                    lblInfo.Text += "<ul><li>Starten Sie anschließend einen neuen Versuch!</li></ul>";
                    break;
                default:// Unbekannter Wert
                    lblInfo.Text += "Wahrscheinlich benötigen Sie eine neuere Programmversion! Wenden Sie sich zur Klärung des " +
                        "Problems bitte an Ihr zuständiges Softwarehaus!";
                    lblInfo.Text += @"<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>""OK""</b>!</li></ul>";
                    lblInfo.Text += @"<ul><li>Wählen Sie anschließend <b>""Abbrechen""</b> aus, um den Vorgang abzubrechen!</li></ul>";
                    break;
            }

            return;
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
        /// Carries the transfer outcome and the HTTP detail text from the worker back to the UI
        /// thread.
        /// </summary>
        private class VersandErgebnis
        {
            public string FehlerMeldung { get; set; }

            public Http.SendFileResult Ergebnis { get; set; }
        }


        #endregion

        #region Enums

        /// <summary>
        /// Order matters only for the explicit 0. The other values follow it.
        /// </summary>
        public enum OstcFunktionEnum
        {
            AntragSenden = 0,
            AntragBestaetigen,
            ZertifizierungsAntwortAbholen
        }
        #endregion
    }
}
