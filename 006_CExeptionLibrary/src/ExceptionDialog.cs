/*
 * Shows an unexpected exception in a Windows Forms dialog with four read-only rich text boxes:
 * exception, cause, solution and details. On Load, OptimalHeight first measures the text of the
 * first three boxes. Then the boxes get their heights, and TextboxLocation and ButtonLocation
 * stack the visible controls from those stored heights. Empty cause or solution boxes are hidden
 * along with their labels. Flags on UnexpectedManager decide which side buttons appear: save the
 * texts to a UTF-8 log, print, send mail through SmtpClient with up to three attempts, open help,
 * launch a debugger, or open an event window. The three bottom buttons share one handler that maps
 * their caption to a DialogResult, and closing the form clears SmtpClient.HandledMail.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using Smtp;

namespace CExeptionLibrary
{
    /// <summary>
    /// Form: With Messagedialog
    /// </summary>
    public class ExceptionDialog : Form
    {
        #region constructor
        /// <summary>
        /// constructor
        /// </summary>
        public ExceptionDialog()
        {
            // Called before InitializeComponent, so it acts on the form before any of its controls
            // exist.
            Formular.SystemZeichenSatzSetzen(this);

            InitializeComponent();
        }
        #endregion

        #region private properties
        /// <summary>
        /// Width used for every MinimumSize the layout code sets.
        /// </summary>
        private const int MinDformBreite = 500;
        /// <summary>
        /// Height the details box gets on Load, and the amount the minimum height grows or shrinks
        /// each time the details are toggled.
        /// </summary>
        private const int RtxtDetaiLhigh = 150;
        /// <summary>
        /// Minhöhe and Maxhöhe are the values kept in cmdDetails.Tag: "0" means details hidden, "1"
        /// means shown. CmdDetailsClick compares them through Tag.ToString().
        /// </summary>
        private const string Minhöhe = "0";
        private const string Maxhöhe = "1";
        /// <summary>
        /// These three heights are written by OptimalHeight and read by TextboxLocation, so they
        /// are only meaningful after Load has measured.
        /// </summary>
        private int _rtxtFehleRhigh;
        private int _rtxtFolgeNhigh;
        private int _rtxtBehebunGhigh;
        /// <summary>
        /// Form height recorded the last time details were hidden; it stays 0 until the first hide.
        /// </summary>
        private int _aktuellehigh;
        /// <summary>
        /// Details box height to restore on the next show; it starts at the fixed 150.
        /// </summary>
        private int _neuDetail = RtxtDetaiLhigh;
        private String _error = "";
        /// <summary>
        /// Number of the current mail attempt, from 1 to 3; it is reset to 1 after the third
        /// failure is reported.
        /// </summary>
        private int _retry = 1;
        #endregion

        #region controls
        private IContainer components;
        private PrintDialog printDialog1;
        private PrintDocument printDocument1;
        private Label lblBEHEBUNG;
        private Label lblFOLGEN;
        private Label lblFEHLER;
        /// <summary>
        /// These controls are public, so code outside the class can fill the texts, icon and button
        /// captions before the form is shown.
        /// </summary>
        public PictureBox iconMESSAGE;
        public Button btn3;
        public Button btn2;
        public Button btn1;
        public RichTextBox rtxtDETAIL;
        public RichTextBox rtxtBEHEBUNG;
        public RichTextBox rtxtFOLGEN;
        public RichTextBox rtxtFEHLER;
        public Button cmdSENDEN;
        public Button cmdSAVE;
        public Button cmdDRUCK;
        public Button cmdDetails;
        public Button cmdHilfe;
        private SaveFileDialog saveFileDialog1;
        private Button cmdDebug;
        private Button cmdEreignis;
        #endregion

        #region Load
        /// <summary>
        /// Load sizes each box to whatever text it holds at that moment, so the texts must be set
        /// before the form loads.
        /// </summary>
        private void ExceptionDialogLoad(object sender, EventArgs e)
        {
            string title = "Unerwartete Ausnahme " + AppSettings.AppCompany + " " + AppSettings.AppCopyright;
            Text = title;

            if (UnexpectedManager.BShowDebugButton)
            {
                cmdDebug.Visible = true;
            }
            // The event-log button appears only when there is no handled mail text and event
            // logging is enabled.
            if ((string.IsNullOrEmpty(SmtpClient.HandledMail)) && UnexpectedManager.LogToEventLog)
            {
                cmdEreignis.Visible = true;
            }

            iconMESSAGE.Location = new Point(12, 12);
            iconMESSAGE.Size = new Size(32, 32);
            rtxtFEHLER.Location = new Point(69, 28);

            // Must run before the sizes below and before TextboxLocation, because all of them read
            // the heights it stores.
            OptimalHeight();

            rtxtFEHLER.Size = new Size(rtxtFEHLER.Width, _rtxtFehleRhigh);
            rtxtFOLGEN.Size = new Size(rtxtFOLGEN.Width, _rtxtFolgeNhigh);
            rtxtBEHEBUNG.Size = new Size(rtxtBEHEBUNG.Width, _rtxtBehebunGhigh);
            // The details box always gets the fixed height here, whatever its text.
            rtxtDETAIL.Size = new Size(rtxtDETAIL.Width, RtxtDetaiLhigh);

            // TextboxLocation sets MinimumSize and Size; ButtonLocation then positions the side
            // buttons independently of that.
            TextboxLocation();
            ButtonLocation();
        }
        #endregion

        #region OptimalHeight
        /// <summary>
        /// For each box, the caret goes to the end so that SelectionFont is the font at the last
        /// character. The height is the Y of the last character, plus one line of that font, plus
        /// the border (Height minus ClientSize.Height), plus 1. Example: last character at Y 26,
        /// line height 13, no border: 26 + 13 + 0 + 1 = 40.
        /// </summary>
        private void OptimalHeight()
        {
            float ySizeOf1, ySizeOf2, ySizeOf3;

            //Textbox Ausnahme
            rtxtFEHLER.Select(rtxtFEHLER.Text.Length, 0);
            var pFehler = rtxtFEHLER.GetPositionFromCharIndex(rtxtFEHLER.Text.Length);
            ySizeOf1 = pFehler.Y + rtxtFEHLER.SelectionFont.GetHeight() + (rtxtFEHLER.Height - rtxtFEHLER.ClientSize.Height) + 1.0F;
            // The exception box is clamped to the range 13 to 78, so 95 becomes 78 and 10 becomes
            // 13. The other two boxes are only capped at 78, with no lower bound.
            if (ySizeOf1 > 78 || ySizeOf1 < 13)
                ySizeOf1 = ySizeOf1 > 78 ? 78 : 13;

            // The cast truncates, so 40.7 becomes 40.
            _rtxtFehleRhigh = (int)ySizeOf1;

            //Textbox Ursache
            rtxtFOLGEN.Select(rtxtFOLGEN.Text.Length, 0);
            var pFolge = rtxtFOLGEN.GetPositionFromCharIndex(rtxtFOLGEN.Text.Length);
            ySizeOf2 = pFolge.Y + rtxtFOLGEN.SelectionFont.GetHeight() + (rtxtFOLGEN.Height - rtxtFOLGEN.ClientSize.Height) + 1.0F;
            if (ySizeOf2 > 78) ySizeOf2 = 78;
            _rtxtFolgeNhigh = (int)ySizeOf2;

            //Textbox Lösung
            rtxtBEHEBUNG.Select(rtxtBEHEBUNG.Text.Length, 0);
            var pBehebung = rtxtBEHEBUNG.GetPositionFromCharIndex(rtxtBEHEBUNG.Text.Length);
            ySizeOf3 = pBehebung.Y + rtxtBEHEBUNG.SelectionFont.GetHeight() + (rtxtBEHEBUNG.Height - rtxtBEHEBUNG.ClientSize.Height) + 1.0F;
            if (ySizeOf3 > 78) ySizeOf3 = 78;
            _rtxtBehebunGhigh = (int)ySizeOf3;
        }
        #endregion

        #region ButtonLocation
        /// <summary>
        /// Each enabled optional button pushes every later button down by 29 pixels, so the visible
        /// ones stack without gaps. Example: no analysis file, printing and mail on: y1 = 20, y2 =
        /// 49, y3 = 78, so print sits at 20, send at 49 and help at 78.
        /// </summary>
        private void ButtonLocation()
        {
            int y1 = 20;
            int y2 = 20;
            int y3 = 20;

            if (UnexpectedManager.Analysedatei)
            {
                y1 = y1 + 29;
                y2 = y2 + 29;
                y3 = y3 + 29;
            }
            else
            {
                cmdSAVE.Visible = false;
            }

            if (UnexpectedManager.Print)
            {
                y2 = y2 + 29;
                y3 = y3 + 29;
            }
            else
            {
                cmdDRUCK.Visible = false;
            }

            if (UnexpectedManager.SendEmail)
            {
                y3 = y3 + 29;
            }
            else
            {
                cmdSENDEN.Visible = false;
            }

            // Only an empty Help string hides the help button.
            if (UnexpectedManager.Help == "")
            {
                cmdHilfe.Visible = false;
            }

            // The save button is always placed at y 20, and the other three take its X.
            cmdSAVE.Location = new Point(cmdSAVE.Location.X, 20);
            cmdDRUCK.Location = new Point(cmdSAVE.Location.X, y1);
            cmdSENDEN.Location = new Point(cmdSAVE.Location.X, y2);
            cmdHilfe.Location = new Point(cmdSAVE.Location.X, y3);
        }
        #endregion

        #region Formatieren der Form
        /// <summary>
        /// Chooses one of four layouts from which of the cause and solution texts are empty. It
        /// hides the empty boxes with their labels and moves the rest directly under the exception
        /// box. It sets MinimumSize and Size to the sum of the measured heights plus fixed gaps.
        /// The details button, the event button beside it and the details box go below the last
        /// box.
        /// </summary>
        private void TextboxLocation()
        {
            if (rtxtBEHEBUNG.Text == "" || rtxtFOLGEN.Text == "")
            {
                if ((rtxtBEHEBUNG.Text == "") && (rtxtFOLGEN.Text == ""))
                {
                    rtxtBEHEBUNG.Visible = false;
                    rtxtFOLGEN.Visible = false;
                    lblBEHEBUNG.Visible = false;
                    lblFOLGEN.Visible = false;
                    // Example with an exception height of 40: the form is 275 high, the details
                    // button sits at 166 and the details box at 193.
                    MinimumSize = new Size(MinDformBreite, _rtxtFehleRhigh + 235);
                    Size = MinimumSize;
                    cmdDetails.Location = new Point(cmdDetails.Location.X, _rtxtFehleRhigh + 126);
                    cmdEreignis.Location = new Point(cmdEreignis.Location.X, cmdDetails.Location.Y);
                    rtxtDETAIL.Location = new Point(12, _rtxtFehleRhigh + 153);
                }
                else if (rtxtBEHEBUNG.Text == "" && rtxtFOLGEN.Text != "")
                {
                    rtxtBEHEBUNG.Visible = false;
                    lblBEHEBUNG.Visible = false;
                    MinimumSize = new Size(MinDformBreite, _rtxtFehleRhigh + _rtxtFolgeNhigh + 220);
                    Size = MinimumSize;
                    lblFOLGEN.Location = new Point(9, _rtxtFehleRhigh + 41);
                    rtxtFOLGEN.Location = new Point(12, _rtxtFehleRhigh + 63);
                    cmdDetails.Location = new Point(cmdDetails.Location.X, _rtxtFehleRhigh + _rtxtFolgeNhigh + 112);
                    cmdEreignis.Location = new Point(cmdEreignis.Location.X, cmdDetails.Location.Y);
                    rtxtDETAIL.Location = new Point(12, _rtxtFehleRhigh + _rtxtFolgeNhigh + 139);
                }
                else if (rtxtBEHEBUNG.Text != "" && rtxtFOLGEN.Text == "")
                {
                    rtxtFOLGEN.Visible = false;
                    lblFOLGEN.Visible = false;
                    MinimumSize = new Size(MinDformBreite, _rtxtFehleRhigh + _rtxtBehebunGhigh + 220);
                    Size = MinimumSize;
                    lblBEHEBUNG.Location = new Point(9, _rtxtFehleRhigh + 41);
                    rtxtBEHEBUNG.Location = new Point(12, _rtxtFehleRhigh + 63);
                    cmdDetails.Location = new Point(cmdDetails.Location.X, _rtxtFehleRhigh + _rtxtBehebunGhigh + 112);
                    cmdEreignis.Location = new Point(cmdEreignis.Location.X, cmdDetails.Location.Y);
                    rtxtDETAIL.Location = new Point(12, _rtxtFehleRhigh + _rtxtBehebunGhigh + 139);
                }
            }
            else
            {
                // Example with heights 40, 30 and 30: form height 345. Cause label at 81 and box
                // at 103, solution label at 152 and box at 174, details button at 225, details box
                // at 255.
                MinimumSize = new Size(MinDformBreite, _rtxtBehebunGhigh + _rtxtFehleRhigh + _rtxtFolgeNhigh + 245);
                Size = MinimumSize;
                lblFOLGEN.Location = new Point(9, _rtxtFehleRhigh + 41);
                rtxtFOLGEN.Location = new Point(12, _rtxtFehleRhigh + 63);
                lblBEHEBUNG.Location = new Point(9, _rtxtFehleRhigh + _rtxtFolgeNhigh + 82);
                rtxtBEHEBUNG.Location = new Point(12, _rtxtFehleRhigh + _rtxtFolgeNhigh + 104);
                cmdDetails.Location = new Point(cmdDetails.Location.X, _rtxtFehleRhigh + _rtxtFolgeNhigh + _rtxtBehebunGhigh + 125);
                cmdEreignis.Location = new Point(cmdEreignis.Location.X, cmdDetails.Location.Y);
                rtxtDETAIL.Location = new Point(12, _rtxtFehleRhigh + _rtxtFolgeNhigh + _rtxtBehebunGhigh + 155);

            }
        }
        #endregion

        #region CmdDetailsClick
        /// <summary>
        /// Toggles the details box. Showing raises the minimum height by 150 and sizes the box from
        /// either the stored height or the room above the old minimum. Hiding stores the box and
        /// form heights, lowers the minimum by 150 and snaps the form to it.
        /// </summary>
        private void CmdDetailsClick(object sender, EventArgs e)
        {
            if (cmdDetails.Tag.ToString() == Minhöhe)
            {
                int mindheight = MinimumSize.Height;
                MinimumSize = new Size(MinDformBreite, mindheight + RtxtDetaiLhigh);

                // While _aktuellehigh is still 0, this test passes only for a form at most 150
                // pixels tall, so the first show normally takes the else branch. Later example:
                // hidden at height 500 with a 225 box and an old minimum of 275; a height of 425
                // gives 275 ≤ 500, so the height becomes 225 + 275 = 500 again.
                if (Height - RtxtDetaiLhigh <= _aktuellehigh)
                {
                    Height = _neuDetail + mindheight;
                    rtxtDETAIL.Size = new Size(rtxtDETAIL.Width, _neuDetail);
                }
                else
                {
                    rtxtDETAIL.Size = new Size(rtxtDETAIL.Width, Height - mindheight);
                }
                cmdDetails.Tag = Maxhöhe;
                rtxtDETAIL.TabStop = true;
                cmdDetails.Text = "&Details >>";
                rtxtDETAIL.Visible = true;
            }
            else
            {
                rtxtDETAIL.TabStop = false;
                cmdDetails.Text = "&Details <<";
                rtxtDETAIL.Visible = false;
                cmdDetails.Tag = Minhöhe;
                // Stored before hiding so the next show can restore this box height and the form
                // height.
                _neuDetail = rtxtDETAIL.Size.Height;
                _aktuellehigh = Height;
                MinimumSize = new Size(MinDformBreite, MinimumSize.Height - RtxtDetaiLhigh);
                Height = MinimumSize.Height;
            }
        }
        #endregion

        #region CmdSaveClick
        private void CmdSaveClick(object sender, EventArgs e)
        {
            try
            {
                saveFileDialog1.Title = @"Analysedatei speichern unter...";
                saveFileDialog1.InitialDirectory = Application.StartupPath;
                const string filename = @"Exception";
                // The suggested name is "Exception" plus the current short date and long time in
                // the current culture. Only dots and colons are removed, so other separators the
                // culture uses stay in the name.
                string point = DateTime.Now.ToShortDateString().Replace(@".", "");
                string punkt = DateTime.Now.ToLongTimeString().Replace(@":", "");
                string saveFileName = filename + point + punkt + ".log";
                saveFileDialog1.FileName = saveFileName;

                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // The true argument opens the file for appending, so choosing an existing file
                    // adds to it. Each label and its text is written, followed by a blank line,
                    // with the details box last.
                    var sw = new StreamWriter(saveFileDialog1.FileName, true, Encoding.UTF8);
                    sw.WriteLine(lblFEHLER.Text);
                    sw.WriteLine(rtxtFEHLER.Text);
                    sw.WriteLine();
                    sw.WriteLine(lblFOLGEN.Text);
                    sw.WriteLine(rtxtFOLGEN.Text);
                    sw.WriteLine();
                    sw.WriteLine(lblBEHEBUNG.Text);
                    sw.WriteLine(rtxtBEHEBUNG.Text);
                    sw.WriteLine();
                    sw.WriteLine(@"Weitere Informationen:");
                    sw.WriteLine(rtxtDETAIL.Text);
                    sw.WriteLine();

                    sw.Close();
                    MessageBox.Show(@"Analysedatei wurde gespeichert unter: " + saveFileDialog1.FileName, Application.ProductName,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception exp)
            {
                // Any failure, from the dialog or from writing, is shown in a message box and not
                // rethrown.
                MessageBox.Show(exp.Message);
            }
        }
        #endregion

        #region CmdDruckClick
        private void CmdDruckClick(object sender, EventArgs e)
        {
            try
            {
                printDialog1.Document = printDocument1;

                if (printDialog1.ShowDialog() == DialogResult.OK)
                {
                    printDocument1.Print();
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
        }
        #endregion

        #region PrintDocument1PrintPage
        /// <summary>
        /// Draws the whole text from Logtext in one call at (50, 75) in 8-point Courier New.
        /// HasMorePages keeps its default, so the job is a single page, and it prints neither the
        /// text boxes nor the labels.
        /// </summary>
        private void PrintDocument1PrintPage(object sender, PrintPageEventArgs e)
        {
            e.Graphics.DrawString(Logtext(), new Font(@"Courier New", 8, FontStyle.Regular), Brushes.Black, 50, 75);
        }
        #endregion

        #region Logtext
        /// <summary>
        /// Prefers SmtpClient.HandledMail when it is non-empty, otherwise returns
        /// UnexpectedManager.Exception.
        /// </summary>
        private static string Logtext()
        {
            string printtext = !string.IsNullOrEmpty(SmtpClient.HandledMail)
                                  ? SmtpClient.HandledMail
                                  : UnexpectedManager.Exception;
            return printtext;
        }
        #endregion

        #region Mail
        /// <summary>
        /// Runs StandardMail while SmtpClient.Standardclient is true, otherwise ThreadHandler. Each
        /// failure offers Retry, which raises _retry. The third failed attempt gets an OK-only
        /// message and resets _retry to 1, so one click gets at most three attempts.
        /// </summary>
        private void Mail()
        {
            while (SmtpClient.Standardclient)
            {
                String mailSendOk = @"E-Mail wurde erfolgreich gesendet an: " + SmtpClient.EmailTo;
                String mailSendError = @"E-Mail senden fehlgeschlagen !" + "\r\n";
                String mailSendCancel = @"E-Mail kann nicht gesendet werden" + "\r\n";
                const String ntwindows = "\r\n" + @"Soll die E-Mail über SMTP verschickt werden ?";

                _error = "";
                try
                {
                    SmtpClient.StandardMail();
                }
                catch (Exception ex)
                {
                    _error = ex.Message;
                    mailSendCancel += _error;
                    // An exception whose message starts with "Die DLL" asks whether to use SMTP.
                    // Yes clears Standardclient and recurses, so the inner call skips the loop and
                    // goes straight to ThreadHandler.
                    if (_error.StartsWith(@"Die DLL", StringComparison.Ordinal))
                    {
                        DialogResult dialogResult = MessageBox.Show(_error + ntwindows, Application.ProductName,
                                                                    MessageBoxButtons.YesNo,
                                                                    MessageBoxIcon.Warning);
                        if (dialogResult == DialogResult.Yes)
                        {
                            SmtpClient.Standardclient = false;
                            Mail();
                        }
                    }
                    else
                    {
                        // Other exceptions retry by recursion, not by looping, with _retry carried
                        // over in the field.
                        if (_retry == 3)
                        {
                            MessageBox.Show(mailSendCancel, Application.ProductName, MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);
                            _retry = 1;
                        }
                        else
                        {
                            DialogResult r = MessageBox.Show(mailSendCancel, Application.ProductName,
                                                             MessageBoxButtons.RetryCancel,
                                                             MessageBoxIcon.Error);
                            if (r == DialogResult.Retry)
                            {
                                _retry = _retry + 1;
                                Mail();
                            }
                        }
                    }
                    // Ends this call after the catch, so a frame whose recursive call already
                    // handled the retries does not fall through to ThreadHandler.
                    return;
                }
                _error = SmtpClient.TakeFail;
                // Success needs both an empty TakeFail and a non-empty EmailTo. With no recipient,
                // the failure message is shown with nothing appended.
                if ((_error.Length == 0) && (!string.IsNullOrEmpty(SmtpClient.EmailTo)))
                {
                    MessageBox.Show(mailSendOk, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                mailSendError += _error;
                if (_retry == 3)
                {
                    MessageBox.Show(mailSendError, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    _retry = 1;
                    return;
                }

                DialogResult retryResult = MessageBox.Show(mailSendError, Application.ProductName,
                                                           MessageBoxButtons.RetryCancel,
                                                           MessageBoxIcon.Error);
                if (retryResult != DialogResult.Retry)
                {
                    return;
                }
                // Retry on a reported failure loops instead of recursing, and Standardclient is
                // still true.
                _retry = _retry + 1;
            }

            try
            {
                // Reached only when Standardclient is false on entry, since the loop leaves every
                // path by return.
                SmtpClient.ThreadHandler();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region CmdSendenClick
        private void CmdSendenClick(object sender, EventArgs e)
        {

            // Every click starts a new Mail sequence, and _retry keeps whatever value the last
            // sequence left.
            Mail();

        }
        #endregion

        #region DetermineDialogResult
        /// <summary>
        /// Removes '&amp;' mnemonic markers and lowercases the caption before matching the German
        /// button texts. Example: "&amp;Wiederholen" becomes "wiederholen" and maps to Retry.
        /// "none", and any caption not listed, both give None.
        /// </summary>
        private static DialogResult DetermineDialogResult(string strButtonText)
        {
            try
            {
                strButtonText = strButtonText.Replace("&", "");
                switch (strButtonText.ToLower())
                {
                    case "abbruch":
                        return DialogResult.Abort;
                    case "abbrechen":
                        return DialogResult.Cancel;
                    case "ignorieren":
                        return DialogResult.Ignore;
                    case "nein":
                        return DialogResult.No;
                    case "none":
                        return DialogResult.None;
                    case "ok":
                        return DialogResult.OK;
                    case "wiederholen":
                        return DialogResult.Retry;
                    case "ja":
                        return DialogResult.Yes;
                    default:
                        return DialogResult.None;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return DialogResult.None;
            }
        }
        #endregion

        #region Btn1Click
        /// <summary>
        /// All three bottom buttons use this handler, and the result comes from the caption of the
        /// button that was clicked.
        /// </summary>
        private void Btn1Click(object sender, EventArgs e)
        {
            Close();
            var button = (Button)sender;
            DialogResult = DetermineDialogResult(button.Text);
        }
        #endregion

        #region CmdHilfeClick
        private void CmdHilfeClick(object sender, EventArgs e)
        {
            try
            {
                // The Help value goes straight to Process.Start, and any failure to start it is
                // shown in a message box.
                Process.Start(UnexpectedManager.Help);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region ExceptionDialogFormClosing
        private void ExceptionDialogFormClosing(object sender, FormClosingEventArgs e)
        {
            // Clearing this means the next dialog's Load test and Logtext no longer see this mail
            // text.
            SmtpClient.HandledMail = "";
        }
        #endregion

        #region RtxtDetailLinkClicked
        private void RtxtDetailLinkClicked(object sender, LinkClickedEventArgs e)
        {
            try
            {
                // Non-breaking spaces in the link text are turned into ordinary spaces before the
                // link is started.
                Process.Start(e.LinkText.Replace('\xA0', ' '));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region CmdDebugClick
        private void CmdDebugClick(object sender, EventArgs e)
        {
            try
            {
                // Failures to launch the debugger are shown in a message box.
                Debugger.Launch();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region CmdEreignisClick
        private void CmdEreignisClick(object sender, EventArgs e)
        {
            // Opened with Show, so the event window is not modal and runs beside this dialog.
            var ereignis = new Eventlog();
            ereignis.Show();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Disposes the components container only when called with disposing true, then lets the
        /// base Form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Creates every control and wires its handlers. cmdDetails.Tag starts as Minhöhe to match
        /// the details box, which starts hidden. The three bottom buttons share Btn1Click, and
        /// printDocument1 draws its page through PrintDocument1PrintPage.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ExceptionDialog));
            printDialog1 = new PrintDialog();
            printDocument1 = new PrintDocument();
            cmdSENDEN = new Button();
            cmdSAVE = new Button();
            cmdDRUCK = new Button();
            cmdDetails = new Button();
            rtxtDETAIL = new RichTextBox();
            lblBEHEBUNG = new Label();
            rtxtBEHEBUNG = new RichTextBox();
            lblFOLGEN = new Label();
            rtxtFOLGEN = new RichTextBox();
            lblFEHLER = new Label();
            rtxtFEHLER = new RichTextBox();
            iconMESSAGE = new PictureBox();
            btn3 = new Button();
            btn2 = new Button();
            btn1 = new Button();
            cmdHilfe = new Button();
            saveFileDialog1 = new SaveFileDialog();
            cmdDebug = new Button();
            cmdEreignis = new Button();
            ((ISupportInitialize)(iconMESSAGE)).BeginInit();
            SuspendLayout();
            // 
            // printDocument1
            // 
            printDocument1.PrintPage += PrintDocument1PrintPage;
            // 
            // cmdSENDEN
            // 
            cmdSENDEN.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdSENDEN.BackColor = SystemColors.Control;
            cmdSENDEN.Location = new Point(328, 82);
            cmdSENDEN.Name = "cmdSENDEN";
            cmdSENDEN.Size = new Size(75, 23);
            cmdSENDEN.TabIndex = 2;
            cmdSENDEN.Text = "&Senden";
            cmdSENDEN.UseVisualStyleBackColor = true;
            cmdSENDEN.Click += CmdSendenClick;
            // 
            // cmdSAVE
            // 
            cmdSAVE.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdSAVE.BackColor = SystemColors.Control;
            cmdSAVE.Location = new Point(328, 24);
            cmdSAVE.Name = "cmdSAVE";
            cmdSAVE.Size = new Size(75, 23);
            cmdSAVE.TabIndex = 0;
            cmdSAVE.Text = "S&peichern...";
            cmdSAVE.UseVisualStyleBackColor = true;
            cmdSAVE.Click += CmdSaveClick;
            // 
            // cmdDRUCK
            // 
            cmdDRUCK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdDRUCK.BackColor = SystemColors.Control;
            cmdDRUCK.Location = new Point(328, 53);
            cmdDRUCK.Name = "cmdDRUCK";
            cmdDRUCK.Size = new Size(75, 23);
            cmdDRUCK.TabIndex = 1;
            cmdDRUCK.Text = "D&rucken...";
            cmdDRUCK.UseVisualStyleBackColor = true;
            cmdDRUCK.Click += CmdDruckClick;
            // 
            // cmdDetails
            // 
            cmdDetails.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdDetails.BackColor = SystemColors.Control;
            cmdDetails.Location = new Point(328, 183);
            cmdDetails.Name = "cmdDetails";
            cmdDetails.Size = new Size(75, 23);
            cmdDetails.TabIndex = 4;
            cmdDetails.Tag = Minhöhe;
            cmdDetails.Text = "&Details <<";
            cmdDetails.UseVisualStyleBackColor = true;
            cmdDetails.Click += CmdDetailsClick;
            // 
            // rtxtDETAIL
            // 
            rtxtDETAIL.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            rtxtDETAIL.BackColor = SystemColors.ControlLightLight;
            rtxtDETAIL.Font = new Font("Courier New", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            rtxtDETAIL.Location = new Point(11, 212);
            rtxtDETAIL.Name = "rtxtDETAIL";
            rtxtDETAIL.ReadOnly = true;
            rtxtDETAIL.ScrollBars = RichTextBoxScrollBars.Vertical;
            rtxtDETAIL.Size = new Size(391, 13);
            rtxtDETAIL.TabIndex = 5;
            rtxtDETAIL.TabStop = false;
            rtxtDETAIL.Text = "";
            rtxtDETAIL.Visible = false;
            rtxtDETAIL.LinkClicked += RtxtDetailLinkClicked;
            // 
            // lblBEHEBUNG
            // 
            lblBEHEBUNG.AutoSize = true;
            lblBEHEBUNG.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblBEHEBUNG.Location = new Point(10, 114);
            lblBEHEBUNG.Name = "lblBEHEBUNG";
            lblBEHEBUNG.Size = new Size(58, 15);
            lblBEHEBUNG.TabIndex = 3;
            lblBEHEBUNG.Text = "Lösung:";
            // 
            // rtxtBEHEBUNG
            // 
            rtxtBEHEBUNG.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            rtxtBEHEBUNG.BorderStyle = BorderStyle.None;
            rtxtBEHEBUNG.Location = new Point(13, 132);
            rtxtBEHEBUNG.Name = "rtxtBEHEBUNG";
            rtxtBEHEBUNG.ReadOnly = true;
            rtxtBEHEBUNG.ScrollBars = RichTextBoxScrollBars.Vertical;
            rtxtBEHEBUNG.Size = new Size(274, 31);
            rtxtBEHEBUNG.TabIndex = 5;
            rtxtBEHEBUNG.TabStop = false;
            rtxtBEHEBUNG.Text = "";
            // 
            // lblFOLGEN
            // 
            lblFOLGEN.AutoSize = true;
            lblFOLGEN.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblFOLGEN.Location = new Point(9, 56);
            lblFOLGEN.Name = "lblFOLGEN";
            lblFOLGEN.Size = new Size(160, 15);
            lblFOLGEN.TabIndex = 3;
            lblFOLGEN.Text = "Ursache der Ausnahme:";
            // 
            // rtxtFOLGEN
            // 
            rtxtFOLGEN.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            rtxtFOLGEN.BorderStyle = BorderStyle.None;
            rtxtFOLGEN.Location = new Point(13, 74);
            rtxtFOLGEN.Name = "rtxtFOLGEN";
            rtxtFOLGEN.ReadOnly = true;
            rtxtFOLGEN.ScrollBars = RichTextBoxScrollBars.Vertical;
            rtxtFOLGEN.Size = new Size(274, 31);
            rtxtFOLGEN.TabIndex = 5;
            rtxtFOLGEN.TabStop = false;
            rtxtFOLGEN.Text = "";
            // 
            // lblFEHLER
            // 
            lblFEHLER.AutoSize = true;
            lblFEHLER.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblFEHLER.Location = new Point(66, 12);
            lblFEHLER.Name = "lblFEHLER";
            lblFEHLER.Size = new Size(78, 15);
            lblFEHLER.TabIndex = 3;
            lblFEHLER.Text = "Ausnahme:";
            // 
            // rtxtFEHLER
            // 
            rtxtFEHLER.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            rtxtFEHLER.BorderStyle = BorderStyle.None;
            rtxtFEHLER.Location = new Point(69, 28);
            rtxtFEHLER.Name = "rtxtFEHLER";
            rtxtFEHLER.ReadOnly = true;
            rtxtFEHLER.ScrollBars = RichTextBoxScrollBars.Vertical;
            rtxtFEHLER.Size = new Size(218, 25);
            rtxtFEHLER.TabIndex = 5;
            rtxtFEHLER.TabStop = false;
            rtxtFEHLER.Text = "";
            // 
            // iconMESSAGE
            // 
            iconMESSAGE.Location = new Point(12, 12);
            iconMESSAGE.Name = "iconMESSAGE";
            iconMESSAGE.Size = new Size(32, 32);
            iconMESSAGE.TabIndex = 9;
            iconMESSAGE.TabStop = false;
            // 
            // btn3
            // 
            btn3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn3.BackColor = SystemColors.Control;
            btn3.Location = new Point(328, 231);
            btn3.Name = "btn3";
            btn3.Size = new Size(75, 23);
            btn3.TabIndex = 6;
            btn3.Text = "button3";
            btn3.UseVisualStyleBackColor = true;
            btn3.Click += Btn1Click;
            // 
            // btn2
            // 
            btn2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn2.BackColor = SystemColors.Control;
            btn2.Location = new Point(248, 231);
            btn2.Name = "btn2";
            btn2.Size = new Size(75, 23);
            btn2.TabIndex = 7;
            btn2.Text = "button2";
            btn2.UseVisualStyleBackColor = true;
            btn2.Click += Btn1Click;
            // 
            // btn1
            // 
            btn1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn1.BackColor = SystemColors.Control;
            btn1.Location = new Point(167, 231);
            btn1.Name = "btn1";
            btn1.Size = new Size(75, 23);
            btn1.TabIndex = 8;
            btn1.Text = "button1";
            btn1.UseVisualStyleBackColor = true;
            btn1.Click += Btn1Click;
            // 
            // cmdHilfe
            // 
            cmdHilfe.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdHilfe.BackColor = SystemColors.Control;
            cmdHilfe.Location = new Point(328, 111);
            cmdHilfe.Name = "cmdHilfe";
            cmdHilfe.Size = new Size(75, 23);
            cmdHilfe.TabIndex = 3;
            cmdHilfe.Text = "&Hilfe";
            cmdHilfe.UseVisualStyleBackColor = true;
            cmdHilfe.Click += CmdHilfeClick;
            // 
            // saveFileDialog1
            // 
            saveFileDialog1.DefaultExt = "log";
            saveFileDialog1.Filter = "Log-Dateien|*.log";
            // 
            // cmdDebug
            // 
            cmdDebug.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdDebug.Location = new Point(11, 231);
            cmdDebug.Name = "cmdDebug";
            cmdDebug.Size = new Size(75, 23);
            cmdDebug.TabIndex = 10;
            cmdDebug.Text = "Debuggen";
            cmdDebug.UseVisualStyleBackColor = true;
            cmdDebug.Visible = false;
            cmdDebug.Click += CmdDebugClick;
            // 
            // cmdEreignis
            // 
            cmdEreignis.Location = new Point(11, 183);
            cmdEreignis.Name = "cmdEreignis";
            cmdEreignis.Size = new Size(75, 23);
            cmdEreignis.TabIndex = 11;
            cmdEreignis.Text = "Letzten 3 Ereignisse";
            cmdEreignis.UseVisualStyleBackColor = true;
            cmdEreignis.Visible = false;
            cmdEreignis.Click += CmdEreignisClick;
            // 
            // ExceptionDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(414, 266);
            Controls.Add(cmdEreignis);
            Controls.Add(cmdDebug);
            Controls.Add(cmdHilfe);
            Controls.Add(btn1);
            Controls.Add(btn2);
            Controls.Add(btn3);
            Controls.Add(rtxtDETAIL);
            Controls.Add(cmdDetails);
            Controls.Add(iconMESSAGE);
            Controls.Add(cmdDRUCK);
            Controls.Add(cmdSAVE);
            Controls.Add(rtxtFOLGEN);
            Controls.Add(rtxtBEHEBUNG);
            Controls.Add(rtxtFEHLER);
            Controls.Add(lblFOLGEN);
            Controls.Add(lblBEHEBUNG);
            Controls.Add(lblFEHLER);
            Controls.Add(cmdSENDEN);
            Icon = Icon.FromHandle(new Bitmap(16, 16).GetHicon()); // Symbol fehlt (keine ExceptionDialog.resx): leerer Platzhalter
            Name = "ExceptionDialog";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Unerwartete Ausnahme";
            FormClosing += ExceptionDialogFormClosing;
            Load += ExceptionDialogLoad;
            ((ISupportInitialize)(iconMESSAGE)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
