/*
 * Runs one connection or directory test for an outgoing-delivery setting and shows its outcome in
 * a dialog. The caller sets one Test flag plus the matching Smtp, Mapi, Ftp or VerzeichnisAusgabe
 * object, and TestEmailAdresse for the e-mail tests, before showing the form; the Shown event then
 * calls StarteTest, which writes a waiting message and starts the test. SMTP, FTP and directory
 * tests run in bgWorker_DoWork on a worker thread, while the MAPI test runs on the UI thread. Both
 * paths end in bgWorker_RunWorkerCompleted, which sets Ergebnis, rewrites the label, deletes test
 * attachments and enables OK. Closing is blocked while the worker is busy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SOLRATIA.dakota.Formulare
{
    public partial class TestVersandForm : Form
    {
        /// <summary>
        /// Sets the system font before InitializeComponent builds the controls, then picks the
        /// window icon: the Ag icon for the Ag variant, the le icon for any other variant.
        /// </summary>
        public TestVersandForm()
        {
            Formular.SystemZeichenSatzSetzen(this);
            InitializeComponent();

            Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Ag ?
                Properties.Resources.solratia_ag_icon :
                Properties.Resources.solratia_le_icon;
        }

        /// <summary>
        /// Write-only input that selects the test; StarteTest and bgWorker_DoWork choose the test
        /// through if/else chains ordered SMTP, MAPI, FTP, directory, so with several flags set
        /// only the first of them takes effect there.
        /// </summary>
        public bool TestSmtp { private get; set; }

        public bool TestMapi { private get; set; }

        public bool TestFtp { private get; set; }

        public bool TestVerzeichnisAusgabe { private get; set; }

        /// <summary>
        /// Recipient shown in the waiting message of the SMTP and MAPI tests; StarteTest
        /// dereferences it whenever TestSmtp or TestMapi is set, so it must not be null then.
        /// </summary>
        public EmailAdresse TestEmailAdresse { private get; set; }

        /// <summary>
        /// StarteTest and the completion handler read the settings of whichever test object matches
        /// the set flag, so that one must not be null; Smtp and Mapi are also used for attachment
        /// cleanup whenever they are set, even if another test ran.
        /// </summary>
        public Smtp Smtp { private get; set; }

        public Mapi Mapi { private get; set; }

        public Ftp Ftp { private get; set; }

        public VerzeichnisAusgabe VerzeichnisAusgabe { private get; set; }

        /// <summary>
        /// Outcome for the caller to read after the dialog closes; it stays false unless a returned
        /// TestErgebnis reports success.
        /// </summary>
        public bool Ergebnis { get; private set; }

        /// <summary>
        /// Filled only by the exception branch of bgWorker_DoWork, with a German prefix chosen by
        /// the test flag followed by the exception message.
        /// </summary>
        public string FehlerMeldung { get; private set; }

        /// <summary>
        /// Carries one test's success flag and error text from StarteTest through the worker's
        /// Argument and Result into the completion handler.
        /// </summary>
        private class TestErgebnis
        {
            public string FehlerMeldung { get; set; }

            public bool Ergebnis { get; set; }
        }

        /// <summary>
        /// Runs on the worker thread with the TestErgebnis passed by StarteTest. Only the branch
        /// whose flag is set fills that object and hands it back as e.Result; if no branch matches,
        /// e.Result stays null and the completion handler leaves Ergebnis unchanged.
        /// </summary>
        private void bgWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                TestErgebnis testErgebnis = e.Argument as TestErgebnis;

                if (TestSmtp && testErgebnis != null)
                {
                    string err;
                    // SendeEmail returns success and reports its error text through err; both are
                    // copied into the result object.
                    testErgebnis.Ergebnis = Smtp.SendeEmail(out err);
                    testErgebnis.FehlerMeldung = err;
                    e.Result = testErgebnis;
                }
                else if (TestFtp && testErgebnis != null)
                {
                    string err;
                    testErgebnis.Ergebnis = Ftp.TesteVerbindung(out err);
                    testErgebnis.FehlerMeldung = err;
                    e.Result = testErgebnis;
                }
                else if (TestVerzeichnisAusgabe && testErgebnis != null)
                {
                    string err;
                    // The directory test reads the path from the VerzeichnisAusgabe settings;
                    // TestVerzeichnis does the actual checks.
                    testErgebnis.Ergebnis = TestVerzeichnis(VerzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis, out err);
                    testErgebnis.FehlerMeldung = err;
                    e.Result = testErgebnis;
                }
            }
            catch (Exception ex)
            {
                // An exception thrown by a test is caught here, so RunWorkerCompleted sees neither
                // an Error nor a Result; the message goes to FehlerMeldung instead, with MAPI
                // sharing the e-mail wording.
                Ergebnis = false;

                if (TestSmtp || TestMapi)
                {
                    FehlerMeldung = "Es ist nicht möglich, die Test-E-Mail zu senden! " + ex.Message;
                }
                else if (TestFtp)
                {
                    FehlerMeldung = "Es ist nicht möglich, die Verbindung mit dem Ftp-Server herzustellen! " + ex.Message;
                }
                else if (TestVerzeichnisAusgabe)
                {
                    FehlerMeldung = "Es ist nicht möglich, das Ausgabeverzeichnis zu testen! " + ex.Message;
                }
                else
                {
                    FehlerMeldung = "Es ist nicht möglich, den Versand zu testen! " + ex.Message;
                }
            }
        }

        /// <summary>
        /// Called once from the Shown event. Shows the wait cursor and the marquee bar, writes a
        /// waiting message in the label's markup for the selected test, then starts that test with
        /// a fresh TestErgebnis.
        /// </summary>
        private void StarteTest()
        {
            // Cursor.Current changes the cursor at once, while the form's Cursor property keeps it
            // over this form; the completion handler resets both.
            Cursor.Current = Cursors.WaitCursor;
            Cursor = Cursors.WaitCursor;

            pgbMarquee.Visible = true;

            if (TestSmtp)
            {
                lblInfo.Text = "Haben Sie etwas Geduld!<br><br>" +
                               Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) +
                               " prüft, ob der Postausgangsserver\"" + Smtp.Einstellungen.Server + "\" erreichbar ist." +
                               "<br><br>" +
                               "Hierzu sendet " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " eine Test-E-Mail an" +
                               "\"" + TestEmailAdresse.Adresse + "\".";
            }
            else if (TestMapi)
            {
                lblInfo.Text = "Haben Sie etwas Geduld!<br><br>" +
                               Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) +
                               " prüft, ob das E-Mail-Programm\"" + Mapi.Einstellungen.EmailClient + "\" bereits eingerichtet ist." +
                               "<br><br>" +
                               "Hierzu sendet " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " eine Test-E-Mail an" +
                               "\"" + TestEmailAdresse.Adresse + "\".";
            }
            else if (TestFtp)
            {
                lblInfo.Text = "Haben Sie etwas Geduld!<br><br>" +
                               Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) +
                               " prüft, ob der Ftp-Server\"" + Ftp.Einstellungen.Server + "\" erreichbar ist." +
                               "<br><br>" +
                               "Hierzu stellt " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " eine Verbindung mit dem Server her.";
            }
            else if (TestVerzeichnisAusgabe)
            {
                lblInfo.Text = "Haben Sie etwas Geduld!<br><br>" +
                               Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) +
                               " prüft, ob das Ausgabeverzeichnis \"" + VerzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis + "\" zulässig ist.";
            }

            TestErgebnis testErgebnis = new TestErgebnis();

            // SMTP, FTP and directory tests go to the background worker; the MAPI test runs here
            // on the UI thread.
            if (!TestMapi)
            {
                bgWorker.RunWorkerAsync(testErgebnis);
            }
            else
            {
                // Repaints so the waiting message and marquee appear, pauses 750 ms, repaints
                // again, then blocks on Mapi.SendeEmail; an exception from that call is not caught
                // in this method.
                this.Update();
                System.Threading.Thread.Sleep(750);
                this.Update();
                string err;
                testErgebnis.Ergebnis = Mapi.SendeEmail(out err);
                testErgebnis.FehlerMeldung = err;

                // Calls the completion handler directly with args holding the result, no error and
                // no cancellation, so both paths finish through the same code; the null sender is
                // not read there.
                bgWorker_RunWorkerCompleted(null,
                    new System.ComponentModel.RunWorkerCompletedEventArgs(testErgebnis, null, false));
            }
        }

        /// <summary>
        /// Runs on the UI thread after the worker ends, or directly from StarteTest for MAPI.
        /// Derives Ergebnis from an error or the returned TestErgebnis, then writes a failure or
        /// success message for the test flag.
        /// </summary>
        private void bgWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            string ergebnisText = string.Empty;

            // e.Error is set only by an exception that escapes DoWork; its message becomes the
            // text shown in red.
            if (e.Error != null)
            {
                Ergebnis = false;
                ergebnisText = e.Error.Message;
            }
            else if (!e.Cancelled)
            {
                // If the result is missing, Ergebnis and the text keep their current values.
                TestErgebnis testErgebnis = e.Result as TestErgebnis;

                if (testErgebnis != null)
                {
                    Ergebnis = testErgebnis.Ergebnis;
                    ergebnisText = testErgebnis.FehlerMeldung;
                }
            }
            // On failure each flag has its own block, so with several flags set the last matching
            // block's text is shown; the error text sits inside red font markup rendered by the
            // label.
            if (!Ergebnis)
            {
                if (TestSmtp)
                {
                    lblInfo.Text = "Es ist nicht möglich, die Test-E-Mail an den Postausgangsserver \"" + Smtp.Einstellungen.Server + "\" zu versenden!<br><br>" +
                                   "Bitte prüfen Sie, ob " +
                                   "<br><br>" +
                                   "<b>- eine Verbindung zum Internet besteht</b>" +
                                   "<br>" +
                                   "<b>- die Angaben zu Ihrem Konto korrekt sind</b>" +
                                   "<br><br>" +
                                   "Folgender Fehler ist aufgetreten<br><br>" +
                                   "<font color='red'>" +
                                   ergebnisText +
                                   "</font>";
                }

                if (TestMapi)
                {
                    lblInfo.Text = "Es ist nicht möglich, die Test-E-Mail über das E-Mail-Programm \"" + Mapi.Einstellungen.EmailClient + "\" zu versenden!<br><br>" +
                                   "Bitte prüfen Sie, ob " +
                                   "<br><br>" +
                                   "<b>- eine Verbindung zum Internet besteht</b>" +
                                   "<br>" +
                                   "<b>- Sie die erforderlichen Rechte haben, über das E-Mail-Programm E-Mails zu versenden</b>" +
                                   "<br><br>" +
                                   "Folgender Fehler ist aufgetreten:<br><br>" +
                                   "<font color='red'>" +
                                   ergebnisText +
                                   "</font>";
                }
                if (TestFtp)
                {
                    lblInfo.Text = "Es ist nicht möglich, die Verbindung mit dem Ftp-Server \"" + Ftp.Einstellungen.Server + "\" herzustellen!<br><br>" +
                                   "Bitte prüfen Sie, ob " +
                                   "<br><br>" +
                                   "<b>- eine Verbindung zum Internet besteht</b>" +
                                   "<br>" +
                                   "<b>- die Angaben zu Ihrem Konto korrekt sind</b>" +
                                   "<br><br>" +
                                   "Folgender Fehler ist aufgetreten<br><br>" +
                                   "<font color='red'>" +
                                   ergebnisText +
                                   "</font>";
                }
                if (TestVerzeichnisAusgabe)
                {
                    // The directory failure text has no checklist, only the path and the error
                    // returned by TestVerzeichnis.
                    lblInfo.Text = "Das Ausgabeverzeichnis \"" + VerzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis + "\" ist nicht zulässigg!" +
                                   "<br><br>" +
                                   "<font color='red'>" +
                                   ergebnisText +
                                   "</font>";
                }

                // Measures the text at the label's width with word wrap; the measured string still
                // contains the markup tags. Example: text measured at 200 high gives (int)220.0 =
                // 220, a 131-pixel label gives 89, and the form grows by 89. Text up to 119 high
                // leaves the height unchanged. The label is anchored top and bottom, so it grows
                // with the form.
                Size textGroesse = TextRenderer.MeasureText(lblInfo.Text, lblInfo.Font,
                    new Size(lblInfo.Size.Width, 0), TextFormatFlags.WordBreak);
                int hoehenDifferenz = (int)(textGroesse.Height * 1.1) - lblInfo.Height;

                if (hoehenDifferenz > 0)
                {
                    Height += hoehenDifferenz;
                }
            }
            else
            {
                if (TestSmtp)
                {
                    // On success the label gets a one-line message and the form height is left
                    // unchanged.
                    lblInfo.Text = "Der Postausgangsserver \"" + Smtp.Einstellungen.Server + "\" ist erreichbar! Die Test-E-Mail wurde erfolgreich versandt!";
                }
                if (TestMapi)
                {
                    lblInfo.Text = "Das E-Mail-Programm \"" + Mapi.Einstellungen.EmailClient + "\" ist bereits eingerichtet! Die Test-E-Mail wurde erfolgreich versandt!";
                }
                if (TestFtp)
                {
                    lblInfo.Text = "Der Ftp-Server \"" + Ftp.Einstellungen.Server + "\" ist erreichbar!";
                }
                if (TestVerzeichnisAusgabe)
                {
                    lblInfo.Text = "Das Ausgabeverzeichnis \"" + VerzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis + "\" ist zulässig!";
                }
            }

            // Cleanup runs after success and failure alike: the test e-mail's attachment files
            // and, for SMTP, the communication log file are deleted through Helper.LoescheDatei.
            if (Smtp != null)
            {
                foreach (string dateianlage in Smtp.Kommunikation.Email.Dateianlagen)
                {
                    Helper.LoescheDatei(dateianlage);
                }

                Helper.LoescheDatei(Smtp.Kommunikation.LogFile);
            }

            if (Mapi != null)
            {
                foreach (string dateianlage in Mapi.Kommunikation.Email.Dateianlagen)
                {
                    Helper.LoescheDatei(dateianlage);
                }
            }

            // Restores the cursor, hides the marquee and enables OK, which the designer creates
            // disabled, so the dialog can be confirmed only once a result is shown.
            pgbMarquee.Visible = false;
            Cursor.Current = Cursors.Default;
            Cursor = Cursors.Default;
            cmdOk.Enabled = true;
        }

        private void TestVersandForm_Shown(object sender, EventArgs e)
        {
            StarteTest();
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void TestVersandForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancels any close request, such as from the window's close box, while the worker is
            // still running; the MAPI test never starts the worker, so IsBusy stays false for it.
            e.Cancel = bgWorker.IsBusy;
        }

        /// <summary>
        /// Checks a path for use as the output directory and returns false with a German message in
        /// err at the first failed step: empty path, a missing directory that cannot be created,
        /// rejection by VerzeichnisPruefen, or a clash with one of eight configured program
        /// directories.
        /// </summary>
        private static bool TestVerzeichnis(string ausgabeVerzeichnis, out string err)
        {
            if (string.IsNullOrEmpty(ausgabeVerzeichnis))
            {
                err = "Das Ausgabeverzeichnis wurde nicht angegeben!";
                return false;
            }

            // Creation is attempted only when the directory does not exist; Helper.CreateDirectory
            // supplies err on failure.
            if (!System.IO.Directory.Exists(ausgabeVerzeichnis) &&
                !Helper.CreateDirectory(ausgabeVerzeichnis, out err)
                )
            {
                return false;
            }

            Verzeichnis verzeichnis = new Verzeichnis(FunktionenCore.Konfiguration);

            // Validates the path as the AusgangVerschluesselt directory type for the configured
            // installation type.
            if (!verzeichnis.VerzeichnisPruefen(ausgabeVerzeichnis,
                    Verzeichnis.VerzeichnisEnum.AusgangVerschluesselt,
                    ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp, out err))
            {
                return false;
            }

            // Collects the configured Daten, Protokoll, Versand, Backup, EingangVerschluesselt,
            // AusgangEntschluesselt, Extra and ExtraInfo paths for the clash check below.
            List<Verzeichnis.VerzeichnisEintrag> verzeichnisse = new List<Verzeichnis.VerzeichnisEintrag>();

            Verzeichnis.VerzeichnisEintrag verzeichnisEintrag = new Verzeichnis.VerzeichnisEintrag
            {
                VerzeichnisTyp = Verzeichnis.VerzeichnisEnum.Daten,
                Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten
            };
            verzeichnisse.Add(verzeichnisEintrag);
            verzeichnisEintrag = new Verzeichnis.VerzeichnisEintrag
            {
                VerzeichnisTyp = Verzeichnis.VerzeichnisEnum.Protokoll,
                Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll
            };
            verzeichnisse.Add(verzeichnisEintrag);
            verzeichnisEintrag = new Verzeichnis.VerzeichnisEintrag
            {
                VerzeichnisTyp = Verzeichnis.VerzeichnisEnum.Versand,
                Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Versand
            };
            verzeichnisse.Add(verzeichnisEintrag);
            verzeichnisEintrag = new Verzeichnis.VerzeichnisEintrag
            {
                VerzeichnisTyp = Verzeichnis.VerzeichnisEnum.Backup,
                Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup
            };
            verzeichnisse.Add(verzeichnisEintrag);
            verzeichnisEintrag = new Verzeichnis.VerzeichnisEintrag
            {
                VerzeichnisTyp = Verzeichnis.VerzeichnisEnum.EingangVerschluesselt,
                Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt
            };
            verzeichnisse.Add(verzeichnisEintrag);
            verzeichnisEintrag = new Verzeichnis.VerzeichnisEintrag
            {
                VerzeichnisTyp = Verzeichnis.VerzeichnisEnum.AusgangEntschluesselt,
                Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt
            };
            verzeichnisse.Add(verzeichnisEintrag);
            verzeichnisEintrag = new Verzeichnis.VerzeichnisEintrag
            {
                VerzeichnisTyp = Verzeichnis.VerzeichnisEnum.Extra,
                Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra
            };
            verzeichnisse.Add(verzeichnisEintrag);
            verzeichnisEintrag = new Verzeichnis.VerzeichnisEintrag
            {
                VerzeichnisTyp = Verzeichnis.VerzeichnisEnum.ExtraInfo,
                Pfadnamen = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.ExtraInfo
            };
            verzeichnisse.Add(verzeichnisEintrag);

            // Entries with an empty path are skipped.
            foreach (Verzeichnis.VerzeichnisEintrag eintrag in verzeichnisse.Where(eintrag => !string.IsNullOrEmpty(eintrag.Pfadnamen)))
            {
                // A Backup path that does not exist yet is compared as plain text, ignoring case,
                // instead of through Helper.VerzeichnisPfadeIdentisch. Example: Backup
                // D:\Sicherung is missing and the output is d:\sicherung, which gives the error;
                // output D:\Ausgabe moves on to the next entry.
                if ((eintrag.VerzeichnisTyp == Verzeichnis.VerzeichnisEnum.Backup) && !System.IO.Directory.Exists(eintrag.Pfadnamen))
                {
                    if (string.Compare(eintrag.Pfadnamen, ausgabeVerzeichnis, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        continue;
                    }
                    err = string.Format(StringHelper.FormatProvider,
                        "Das Ausgabeverzeichnis darf nicht identisch mit dem \"{0}\" sein! " +
                        "Bitte geben Sie ein anderes  Verzeichnis an!", verzeichnis.GetVerzeichnisName(eintrag.VerzeichnisTyp));
                    return false;
                }

                // Every other entry, and an existing Backup, is compared through
                // Helper.VerzeichnisPfadeIdentisch; a match yields the message naming that
                // directory by its display name.
                if (Helper.VerzeichnisPfadeIdentisch(eintrag.Pfadnamen, ausgabeVerzeichnis, out err))
                {
                    err = string.Format(StringHelper.FormatProvider,
                        "Das Ausgabeverzeichnis darf nicht identisch mit dem \"{0}\" sein! " +
                        "Bitte geben Sie ein anderes  Verzeichnis an!", verzeichnis.GetVerzeichnisName(eintrag.VerzeichnisTyp));
                    return false;
                }
                // When the paths differ but the helper still reported error text, the test fails
                // with that text.
                if (!string.IsNullOrEmpty(err))
                {
                    return false;
                }
            }

            // After all checks pass, waits 500 ms and returns true; err keeps whatever value the
            // last check left in it.
            System.Threading.Thread.Sleep(500);

            return true;
        }
    }
}
