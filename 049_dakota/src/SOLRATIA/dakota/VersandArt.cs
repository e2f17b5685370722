/*
 * Provides the static helpers behind the shipping-method settings: test sends, input checks and
 * form filling for SMTP, MAPI, FTP, directory output and HTTP. Each test routine follows the same
 * path. It builds a transport object from Helper.CloneManager.Clone results and creates a
 * temporary test file plus a ".AUF" companion with ErzeugeTestDatei. It then sets the transport
 * and a test flag on the TestVersandForm, shows it modally, and reads the outcome back from the
 * form's FehlerMeldung and Ergebnis. The Pruefe routines check settings in a fixed order and stop
 * at the first failure; only in dialog mode do they show a message and focus the offending
 * control. The Fuelle routines copy settings into the application forms and create default
 * settings objects through their ref parameters when none exist. Global configuration in
 * FunktionenCore is shared by all of them, and the MAPI routines read, and may write, the default
 * mail client under HKLM SOFTWARE\Clients\Mail.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.Properties;
using Microsoft.Win32;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Klasse für die Verwaltung der Versandarten.
    /// </summary>
    public class VersandArt
    {
        /// <summary>
        /// Mit diesem Enumerateur können die unterstützten HTTP Server verwalten werden.
        /// Sollen weitere unterstützte HTTP Server hinzukommen, kann dies im diesem Enumerator gemacht werden.
        /// </summary>
        public enum HttpServerEnum
        {
            #region KomServer

            /// <summary>
            /// Gibt an, dass es sich um einen KOM Serer handelt.
            /// </summary>
            KomServer

                #endregion
        }

        /// <summary>
        /// Versendet eine Test-E-Mail per SMTP mit einer Test-Datei im Anhang. Der Versand erfolgt über das
        /// Testversand-Formular.
        /// </summary>
        /// <param name="testVersandForm">Das Versandformular, von dem aus der Versand aufgerufen wird.</param>
        /// <param name="ownerForm">Das Formular, das der übergeordnete Owner des TestversandForms ist.</param>
        /// <param name="smtpEinstellungen">Die SMTP Einstellungen.</param>
        /// <param name="smtpKommunikation">Die SMTP Kommunikation.</param>
        /// <param name="testEmailAdresse">Die E-Mail-Adresse, an die der Test gesendet wird.</param>
        /// <param name="err">Gibt im Fehlerfall eine Fehlermeldung zurück.</param>
        public static bool SendeTestEmail(TestVersandForm testVersandForm, Form ownerForm, Smtp.SmtpEinstellungen smtpEinstellungen, Smtp.SmtpKommunikation smtpKommunikation, EmailAdresse testEmailAdresse, out string err)
        {
            // The fields set below are written to the objects returned by
            // Helper.CloneManager.Clone, not directly to the smtpEinstellungen and
            // smtpKommunikation parameters.
            var smtp = new Smtp
                       {
                           Einstellungen = Helper.CloneManager.Clone<Smtp.SmtpEinstellungen>(smtpEinstellungen),
                           Kommunikation = Helper.CloneManager.Clone<Smtp.SmtpKommunikation>(smtpKommunikation)
                       };
            // Session logging follows the program logger: it is switched on when either debug or
            // trace level is enabled, and off otherwise.
            smtp.Kommunikation.Logging = FunktionenCore.ProgrammLogger.IsDebugEnabled
                                         || FunktionenCore.ProgrammLogger.IsTraceEnabled;
            // With logging on, the session log goes into the configured protocol directory as
            // smtpSession_<stamp>.log, where the stamp comes from
            // Helper.UtcDatumFuerDateiname(DateTime.Now); with logging off LogFile is an empty
            // string.
            smtp.Kommunikation.LogFile = smtp.Kommunikation.Logging
                                         ? Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis
                                                                      .Protokoll,
                                                        string.Format(StringHelper.FormatProvider, "smtpSession_{0}.log",
                                                                      Helper.UtcDatumFuerDateiname(DateTime.Now)))
                                         : string.Empty;
            // Die Emailadresse, an die der Test gesendet wird, wird von der zu testenden Emailadresse abgeleitet
            smtp.Kommunikation.EmpfaengerEmailAdresse.Adresse = testEmailAdresse.Adresse;
            // Blind copy recipients from the global options replace those of the communication
            // object only when BlindkopienVersenden is set; otherwise the list held by the cloned
            // communication object is kept as it is.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden)
            {
                smtp.Kommunikation.BlindkopienEmpfaenger =
                    Helper.CloneManager.Clone<List<EmailAdresse>>(
                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger);
            }

            GefundeneDatei datei;
            string testVerzeichnis;
            // When creation fails, err has already been filled by ErzeugeTestDatei and that method
            // has done its own cleanup, so the test ends here without touching the form.
            if (!ErzeugeTestDatei(out datei, out testVerzeichnis, out err))
            {
                return false;
            }

            // The subject is the variant name returned by Variante.GetName followed by
            // "-Testnachricht".
            smtp.Kommunikation.Email.Betreff = $"{Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)}-Testnachricht";
            // The body is a fixed sentence, a blank line, then the text from SetzeNachrichtenText
            // for the test file; err is passed by ref, so that call can report an error while the
            // body is built.
            smtp.Kommunikation.Email.Nachrichtentext = $"Diese E-Mail-Nachricht wurde von {FunktionenCore.ProgrammTitel} gesendet, um die Versandeinstellungen zu testen.{Environment.NewLine}{Environment.NewLine}{FunktionenCore.SetzeNachrichtenText(datei, ref err)}";

            // After a successful ErzeugeTestDatei, err is null or empty, so a non-empty value here
            // can only come from SetzeNachrichtenText.
            if (!string.IsNullOrEmpty(err))
            {
                // The test file and its directory exist at this point, so they are removed before
                // returning false; the earlier return did not need this.
                LoescheTestDatei(datei, testVerzeichnis);
                return false;
            }

            // The attachment list is cleared first so that only the two test files go out: the
            // ".AUF" companion first, then the test file itself, both under the same full path.
            smtp.Kommunikation.Email.Dateianlagen.Clear();
            smtp.Kommunikation.Email.Dateianlagen.Add($"{datei.Ausgabepfad}.AUF");
            smtp.Kommunikation.Email.Dateianlagen.Add(datei.Ausgabepfad);

            // Recipient, test flag and transport object are set before ShowDialog so they are in
            // place while the modal form is open.
            testVersandForm.TestEmailAdresse = testEmailAdresse;
            testVersandForm.TestSmtp = true;
            testVersandForm.Smtp = smtp;
            // ShowDialog blocks until the form closes, so the message and result read below
            // reflect what happened while it was open.
            testVersandForm.ShowDialog(ownerForm);

            // err is overwritten with the form's message, and the return value is the form's
            // Ergebnis.
            err = testVersandForm.FehlerMeldung;
            return testVersandForm.Ergebnis;
        }

        /// <summary>
        /// Versendet eine Test-E-Mail per MAPI mit einer Test-Datei im Anhang. Der Versand erfolgt über das
        /// Testversand-Formular. Ist der Test erfolgreich, wird das E-Mail-Standardprogramm angezeigt.
        /// </summary>
        /// <param name="testVersandForm">Das Versandformular, von dem aus der Versand aufgerufen wird.</param>
        /// <param name="ownerForm">Das Formular, das der übergeordnete Owner des TestversandForms ist.</param>
        /// <param name="mapiEinstellungen">Die MAPI Einstellungen.</param>
        /// <param name="mapiKommunikation">Die MAPI Kommunikation.</param>
        /// <param name="testEmailAdresse">Die E-Mail-Adresse, an die der Test gesendet wird.</param>
        /// <param name="err">Gibt im Fehlerfall eine Fehlermeldung zurück.</param>
        public static bool SendeTestEmail(TestVersandForm testVersandForm, Form ownerForm, Mapi.MapiEinstellungen mapiEinstellungen, Mapi.MapiKommunikation mapiKommunikation, EmailAdresse testEmailAdresse, out string err)
        {
            // Follows the same steps as the SMTP overload, but without session logging; the MAPI
            // transport and the TestMapi flag are handed to the form instead.
            var mapi = new Mapi
                       {
                           Einstellungen = Helper.CloneManager.Clone<Mapi.MapiEinstellungen>(mapiEinstellungen),
                           Kommunikation = Helper.CloneManager.Clone<Mapi.MapiKommunikation>(mapiKommunikation)
                       };
            // Die Emailadresse, an die der Test gesendet wird, wird von der zu testenden Emailadresse abgeleitet
            mapi.Kommunikation.EmpfaengerEmailAdresse.Adresse = testEmailAdresse.Adresse;
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden)
            {
                mapi.Kommunikation.BlindkopienEmpfaenger =
                    Helper.CloneManager.Clone<List<EmailAdresse>>(
                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger);
            }

            GefundeneDatei datei;
            string testVerzeichnis;
            // On failure err already holds the reason, and the test file has been cleaned up by
            // ErzeugeTestDatei when it had been assigned.
            if (!ErzeugeTestDatei(out datei, out testVerzeichnis, out err))
            {
                return false;
            }

            mapi.Kommunikation.Email.Betreff = $"{Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)}-Testnachricht";
            mapi.Kommunikation.Email.Nachrichtentext = $"Diese E-Mail-Nachricht wurde von {FunktionenCore.ProgrammTitel} gesendet, um die Versandeinstellungen zu testen.{Environment.NewLine}{Environment.NewLine}{FunktionenCore.SetzeNachrichtenText(datei, ref err)}";

            // Only SetzeNachrichtenText can have set err here, because a successful
            // ErzeugeTestDatei leaves it null or empty.
            if (!string.IsNullOrEmpty(err))
            {
                LoescheTestDatei(datei, testVerzeichnis);
                return false;
            }

            // The attachments are the same two files and in the same order as in the SMTP test.
            mapi.Kommunikation.Email.Dateianlagen.Clear();
            mapi.Kommunikation.Email.Dateianlagen.Add($"{datei.Ausgabepfad}.AUF");
            mapi.Kommunikation.Email.Dateianlagen.Add(datei.Ausgabepfad);

            testVersandForm.TestEmailAdresse = testEmailAdresse;
            testVersandForm.TestMapi = true;
            testVersandForm.Mapi = mapi;
            testVersandForm.ShowDialog(ownerForm);

            err = testVersandForm.FehlerMeldung;
            // This step runs after the dialog has closed, and err has already been taken from the
            // form; a failed test skips it.
            if (testVersandForm.Ergebnis)
            {
                // A new DateiVersand instance is created just for this call.
                new DateiVersand().EmailStandardProgrammAnzeigen();
            }

            return testVersandForm.Ergebnis;
        }

        /// <summary>
        /// Test der Verbindung zum HTTP Server. Liefert immer Erfolg.
        /// </summary>
        /// <param name="testVersandForm">Das Versandformular, von dem aus der Versand aufgerufen wird.</param>
        /// <param name="httpServer">Vom Enumerator HttpServerEnum wird der Typ des HTTP Servers übergeben.</param>
        /// <param name="err">Gibt im Fehlerfall eine Fehlermeldung zurück.</param>
        public static bool TesteHttpVerbindung(TestVersandForm testVersandForm, HttpServerEnum httpServer, out string err)
        {
            // err is set to an empty string so that a caller testing it with IsNullOrEmpty sees no
            // error.
            err = string.Empty;
            return true;
        }

        /// <summary>
        /// Prüft, ob eine Verbindung zum FTP Server hergestellt werden kann.
        /// </summary>
        /// <param name="testVersandForm">Das Versandformular, von dem aus der Versand aufgerufen wird.</param>
        /// <param name="ownerForm">Das Formular, das der übergeordnete Owner des TestversandForms ist.</param>
        /// <param name="ftpEinstellungen">Die FTP Einstellungen.</param>
        /// <param name="ftpKommunikation">Die FTP Kommunikation.</param>
        /// <param name="err">Gibt im Fehlerfall eine Fehlermeldung zurück.</param>
        public static bool TesteFtpServerVerbindung(TestVersandForm testVersandForm, Form ownerForm, Ftp.FtpEinstellungen ftpEinstellungen, Ftp.FtpKommunikation ftpKommunikation, out string err)
        {
            // Unlike the mail tests, no recipient, subject or attachments are set; the FTP object
            // carries only the settings and communication taken from the clone calls.
            var ftp = new Ftp
                      {
                          Einstellungen = Helper.CloneManager.Clone<Ftp.FtpEinstellungen>(ftpEinstellungen),
                          Kommunikation = Helper.CloneManager.Clone<Ftp.FtpKommunikation>(ftpKommunikation)
                      };
            GefundeneDatei datei;
            string testVerzeichnis;
            // A failed test file creation aborts before the dialog opens, with err taken from
            // ErzeugeTestDatei.
            if (!ErzeugeTestDatei(out datei, out testVerzeichnis, out err))
            {
                return false;
            }

            // The test flag and the transport object are set before ShowDialog so they are
            // available while the modal form runs.
            testVersandForm.TestFtp = true;
            testVersandForm.Ftp = ftp;
            testVersandForm.ShowDialog(ownerForm);

            // The outcome comes entirely from the form: its FehlerMeldung becomes err, and its
            // Ergebnis the return value.
            err = testVersandForm.FehlerMeldung;
            return testVersandForm.Ergebnis;
        }

        /// <summary>
        /// Prüft, ob eine Datei in das Ausgangsverzeichnis geschrieben werden kann.
        /// </summary>
        /// <param name="testVersandForm">Das Versandformular, von dem aus der Versand aufgerufen wird.</param>
        /// <param name="ownerForm">Das Formular, das der übergeordnete Owner des TestversandForm ist.</param>
        /// <param name="verzeichnisEinstellungen">Die Verzeichnis-Einstellungen.</param>
        /// <param name="verzeichnisKommunikation">Die Verzeichnis-Kommunikation.</param>
        /// <param name="err">Gibt im Fehlerfall eine Fehlermeldung zurück.</param>
        public static bool TesteAusgangsverzeichnis(TestVersandForm testVersandForm, Form ownerForm, VerzeichnisAusgabe.VerzeichnisEinstellungen verzeichnisEinstellungen, VerzeichnisAusgabe.VerzeichnisKommunikation verzeichnisKommunikation, out string err)
        {
            // Uses the same pattern as the FTP test, with the directory-output transport and the
            // TestVerzeichnisAusgabe flag.
            var verzeichnisAusgabe = new VerzeichnisAusgabe
            {
                Einstellungen = Helper.CloneManager.Clone<VerzeichnisAusgabe.VerzeichnisEinstellungen>(verzeichnisEinstellungen),
                Kommunikation = Helper.CloneManager.Clone<VerzeichnisAusgabe.VerzeichnisKommunikation>(verzeichnisKommunikation)
            };
            GefundeneDatei datei;
            string testVerzeichnis;
            // When creation fails the dialog is never shown, and err explains why.
            if (!ErzeugeTestDatei(out datei, out testVerzeichnis, out err))
            {
                return false;
            }

            testVersandForm.TestVerzeichnisAusgabe = true;
            testVersandForm.VerzeichnisAusgabe = verzeichnisAusgabe;
            testVersandForm.ShowDialog(ownerForm);

            err = testVersandForm.FehlerMeldung;
            return testVersandForm.Ergebnis;
        }

        /// <summary>
        /// Erzeugt eine Test-Datei.
        /// </summary>
        /// <param name="datei">Gibt die Datei-Informationen der erzeugten Test-Datei zurück.</param>
        /// <param name="verzeichnis">Gibt das Verzeichnis der erzeugten Datei zurück.</param>
        /// <param name="err">Gibt im Fehlerfall eine Fehlermeldung zurück.</param>
        private static bool ErzeugeTestDatei(out GefundeneDatei datei, out string verzeichnis, out string err)
        {
            // datei stays null when directory creation fails; in that case nothing is deleted
            // here, because LoescheTestDatei needs a non-null datei.
            datei = null;

            // The temporary directory comes from Helper.GetTempDirectory and must exist before
            // writing; a failed Helper.CreateDirectory returns false with its err.
            verzeichnis = Helper.GetTempDirectory();
            if (!Helper.CreateDirectory(verzeichnis, out err))
            {
                return false;
            }

            // The file name depends on the variant: one name for Dua, another for every other
            // variant. Ausgabepfad is that name combined with the temporary directory, and
            // Dateiname is the bare name.
            datei = new GefundeneDatei
                    {
                        Ausgabepfad = Path.Combine(verzeichnis, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Dua ? "TDUA0001" : "TSOL0001"),
                        Dateiname = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Dua ? "TDUA0001" : "TSOL0001"
                    };

            try
            {
                // Writes the program title as a single line, overwriting any existing file (append
                // is false), in StringHelper.StandardEncoding.
                using (TextWriter textWriter = new StreamWriter(datei.Ausgabepfad, false, StringHelper.StandardEncoding))
                {
                    textWriter.WriteLine(FunktionenCore.ProgrammTitel);
                    textWriter.Close();
                }
            }
            catch (Exception e)
            {
                // Any exception from writing is turned into a message naming the path and the
                // exception text; the files and the directory are then removed so that no partial
                // test data stays behind.
                err = $"Die Datei {datei.Ausgabepfad} für den Versandtest kann nicht erzeugt werden! {e.Message}";
                LoescheTestDatei(datei, verzeichnis);
                return false;
            }

            try
            {
                // The companion file gets the same content under the full path with ".AUF"
                // appended; the mail tests attach both files.
                using (TextWriter textWriter = new StreamWriter(datei.Ausgabepfad + ".AUF", false, StringHelper.StandardEncoding))
                {
                    textWriter.WriteLine(FunktionenCore.ProgrammTitel);
                    textWriter.Close();
                }
            }
            catch (Exception e)
            {
                // If the first file was written but the companion fails, LoescheTestDatei removes
                // both paths and the directory.
                err = $"Die Datei {datei.Ausgabepfad}.AUF für den Versandtest kann nicht erzeugt werden! {e.Message}";
                LoescheTestDatei(datei, verzeichnis);
                return false;
            }

            // Dateigröße ermitteln
            datei.DateiGroesseVerschluesselt = Helper.GetFileLength(datei.Ausgabepfad, out err);
            // The size is taken from the main file only, not from the ".AUF" companion; a
            // non-empty err from Helper.GetFileLength ends creation and triggers cleanup.
            if (!string.IsNullOrEmpty(err))
            {
                LoescheTestDatei(datei, verzeichnis);
                return false;
            }

            // Erstellungszeitpunkt ermitteln
            datei.DateiErstellungsZeitpunkt = Helper.GetFileCreationTime(datei.Ausgabepfad, out err);
            // The creation time is checked the same way; an error here also removes the files and
            // the directory.
            if (!string.IsNullOrEmpty(err))
            {
                LoescheTestDatei(datei, verzeichnis);
                return false;
            }

            // On success both files exist, datei carries path, name, size and creation time, and
            // err is null or empty, as the check above ensures.
            return true;
        }

        /// <summary>
        /// Löscht die Test-Datei.
        /// </summary>
        /// <param name="datei">Die Datei zum seiner Löschung.</param>
        /// <param name="verzeichnis">Verzeichnis, das ansschließend gelöscht werden soll.</param>
        private static void LoescheTestDatei(GefundeneDatei datei, string verzeichnis)
        {
            // datei must not be null, because its Ausgabepfad is read; both files are deleted
            // before the directory that contains them is removed.
            Helper.LoescheDatei(datei.Ausgabepfad);
            Helper.LoescheDatei(datei.Ausgabepfad + ".AUF");
            Helper.DeleteDirectory(verzeichnis, true);
        }

        /// <summary>
        /// Checks SMTP settings in this order: server, sender address (empty, invalid or containing
        /// spaces, umlauts, length), user name, password, port and HELO domain. The first failure
        /// returns false. In dialog mode a message is shown and the matching control on
        /// antragSmtpForm is focused; otherwise false is returned without any UI.
        /// </summary>
        public static bool PruefeSmtp(AntragSmtpForm antragSmtpForm, bool dialogModus, bool ersatzVerfahren,
                                      ref Smtp.SmtpEinstellungen smtpEinstellungen)
        {
            #region Prüfungen

            string meldung;

            // Server
            if (string.IsNullOrEmpty(smtpEinstellungen.Server))
            {
                // Outside dialog mode no message is shown and the form is not touched.
                if (!dialogModus)
                {
                    return false;
                }

                meldung = "Geben Sie den Postausgangsserver an!";
                MsgBox.Show(antragSmtpForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel,
                            TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                antragSmtpForm.txtServer.Select();
                return false;
            }

            // EMailAdresse
            if (string.IsNullOrEmpty(smtpEinstellungen.AbsenderEmailAdresse.Adresse))
            {
                if (!dialogModus)
                {
                    return false;
                }

                meldung = "Geben Sie die E-Mail-Adresse an!";
                MsgBox.Show(antragSmtpForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel,
                            TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                antragSmtpForm.txtEmailAdresse.Select();
                return false;
            }

            // IstGueltig is read once, and its result drives both of the following checks.
            EmailAdresse.PruefErgebnisEnum emailPruefErgebnis = smtpEinstellungen.AbsenderEmailAdresse.IstGueltig;
            // Invalid addresses and addresses with spaces are rejected alike, with the address's
            // PruefHinweis appended to the message.
            if (emailPruefErgebnis == EmailAdresse.PruefErgebnisEnum.Ungueltig
                || emailPruefErgebnis == EmailAdresse.PruefErgebnisEnum.Leerzeichen)
            {
                if (!dialogModus)
                {
                    return false;
                }

                meldung = $"Die E-Mail-Adresse ist ungültig! {smtpEinstellungen.AbsenderEmailAdresse.PruefHinweis}";
                MsgBox.Show(antragSmtpForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel,
                            TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                antragSmtpForm.txtEmailAdresse.Select();
                return false;
            }
            // Umlauts are not a hard error in dialog mode, where the user may accept the address;
            // outside dialog mode there is no prompt, so the address is rejected.
            if (emailPruefErgebnis == EmailAdresse.PruefErgebnisEnum.EnthaeltUmlaute)
            {
                if (!dialogModus)
                {
                    return false;
                }

                meldung =
                    $"Die E-Mail-Adresse enthält Umlaute!{Environment.NewLine}{Environment.NewLine}Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!{Environment.NewLine}{Environment.NewLine}Wollen Sie die E-Mail-Adresse dennoch übernehmen?";
                // Any answer other than No accepts the address. The remaining checks then still run.
                if (MsgBox.Show(antragSmtpForm, MessageBoxIcon.Question, meldung, FunktionenCore.ProgrammTitel,
                                TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung, MessageBoxButtons.YesNo) ==
                    DialogResult.No)
                {
                    antragSmtpForm.txtEmailAdresse.Select();
                    return false;
                }
            }

            // The 321-character limit applies only outside the replacement procedure. For example,
            // a 330-character address passes when ersatzVerfahren is true and fails otherwise.
            if (!ersatzVerfahren && smtpEinstellungen.AbsenderEmailAdresse.Adresse.Length > 321)
            {
                if (!dialogModus)
                {
                    return false;
                }

                meldung = $"Die E-Mail-Adresse darf nicht länger als {321} Zeichen sein!";
                MsgBox.Show(antragSmtpForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel,
                            TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                antragSmtpForm.txtEmailAdresse.Select();
                return false;
            }

            // Benutzername und Kennwort
            if (smtpEinstellungen.AuthentifizierungNotwendig()
                    && String.IsNullOrEmpty(smtpEinstellungen.AnmeldeInformation.Benutzername))
            {
                // The credential checks apply only when AuthentifizierungNotwendig returns true;
                // without authentication, an empty user name and password both pass.
                if (dialogModus)
                {
                    meldung = "Geben Sie den Benutzernamen an!";
                    MsgBox.Show(antragSmtpForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel,
                                TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    antragSmtpForm.txtBenutzer.Select();
                }

                return false;
            }

            // The password counts as given when its stored form Kennwort.Verschluesselt is
            // non-empty.
            if (smtpEinstellungen.AuthentifizierungNotwendig()
                    && String.IsNullOrEmpty(smtpEinstellungen.AnmeldeInformation.Kennwort.Verschluesselt))
            {
                if (dialogModus)
                {
                    meldung = "Geben Sie das Kennwort an!";
                    MsgBox.Show(antragSmtpForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel,
                                TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    antragSmtpForm.txtKennwort.Select();
                }

                return false;
            }

            // Port
            if (smtpEinstellungen.Port <= 0)
            {
                // The port must be positive, so zero or a negative value fails; no upper bound is
                // checked here.
                if (dialogModus)
                {
                    meldung = "Geben Sie den Port an!";
                    MsgBox.Show(antragSmtpForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel,
                                TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    antragSmtpForm.txtPort.Select();
                }

                return false;
            }


            // HELO-Domäne
            if (!String.IsNullOrEmpty(smtpEinstellungen.HeloDomain?.Trim()))
            {
                // A null, empty or whitespace-only HELO domain skips this check. Otherwise the
                // trimmed name must give a non-empty result from Helper.DNSLookup.
                if (String.IsNullOrEmpty(Helper.DNSLookup(smtpEinstellungen.HeloDomain?.Trim())))
                {
                    if (dialogModus)
                    {
                        meldung = "Der voll qualifizierte Hostname kann nicht aufgelöst werden!";
                        MsgBox.Show(antragSmtpForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel,
                                    TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                        antragSmtpForm.txtVollQualifizierterHostname.Select();
                    }
                    return false;
                }
            }

            // The cursor is reset to the default only on the success path in dialog mode; the
            // failing returns above leave Cursor.Current unchanged.
            if (dialogModus)
            {
                Cursor.Current = Cursors.Default;
            }

            return true;

            #endregion
        }

        /// <summary>
        /// Makes the chosen MAPI client the machine's default mail client. It reads the default
        /// value of HKLM SOFTWARE\Clients\Mail and, when that value differs case-insensitively from
        /// EmailClient, writes EmailClient there. If the key or its default value is missing,
        /// nothing is written and true is returned. Any exception returns false, with a message in
        /// dialog mode.
        /// </summary>
        public static bool PruefeMapi(AntragMapiForm antragMapiForm, bool dialogModus,
                                      ref Mapi.MapiEinstellungen mapiEinstellungen)
        {
            #region E-Mail-Client

            try
            {
                using (RegistryKey emailClients =
                        Registry.LocalMachine.OpenSubKey(
                            "SOFTWARE\\Clients\\Mail",
                            RegistryKeyPermissionCheck.Default))
                {
                    // The null-conditional makes a missing key behave like a missing default
                    // value: both skip the comparison and the write.
                    if (emailClients?.GetValue(String.Empty) != null)
                    {
                        try
                        {
                            // The comparison ignores case, so a stored client that differs only in
                            // case is not written again.
                            if (String.Compare(emailClients.GetValue(String.Empty).ToString(),
                                               mapiEinstellungen.EmailClient,
                                               StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                // The key above was opened without write access, so a second,
                                // writable handle is opened just for SetValue; a write the
                                // registry refuses, for example for lack of rights, throws into
                                // the inner catch.
                                using (RegistryKey emailClientsSchreibbar =
                                        Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\Mail", true))
                                {
                                    emailClientsSchreibbar.SetValue(String.Empty, mapiEinstellungen.EmailClient,
                                                                    RegistryValueKind.String);
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            // This message names the client that could not be set as the default;
                            // the outer catch below covers failures in opening or reading the key.
                            if (dialogModus)
                            {
                                string meldung =
                                    $"\"{mapiEinstellungen.EmailClient}\" kann nicht als E-Mail-Standardprogramm festgelegt werden! {exc.Message}";
                                MsgBox.Show(antragMapiForm, MessageBoxIcon.Information, meldung,
                                            FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen",
                                            meldung);
                                antragMapiForm.cboProgramme.Select();
                            }

                            emailClients.Close();
                            return false;
                        }

                        emailClients.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                // Reached when opening or reading the key throws; the message then says the
                // default programs could not be determined rather than naming a client.
                if (dialogModus)
                {
                    string meldung =
                        $"Die E-Mail-Standardprogramme können nicht ermittelt werden! {exc.Message}";
                    MsgBox.Show(antragMapiForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel,
                                TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    antragMapiForm.cboProgramme.Select();
                }

                return false;
            }

            #endregion E-Mail-Client

            return true;
        }

        /// <summary>
        /// Checks the output directory: it must be non-empty, and then VerzeichnisPruefen must
        /// accept it for directory kind Kom and the configured installation type. On rejection, the
        /// info text from that check is appended to the message. Dialog-mode behaviour matches the
        /// other checks.
        /// </summary>
        public static bool PruefeVerzeichnisAusgabe(AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm,
                                                    bool dialogModus,
                                                    ref VerzeichnisAusgabe verzeichnisAusgabeEinstellungen)
        {
            #region Prüfungen

            string meldung;
            string info;

            // Verzeichnis
            if (String.IsNullOrEmpty(verzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis))
            {
                if (dialogModus)
                {
                    meldung = "Geben Sie das Ausgabeverzeichnis an oder wählen Sie eines aus!";
                    MsgBox.Show(antragVerzeichnisAusgabeForm, MessageBoxIcon.Information, meldung,
                                FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    antragVerzeichnisAusgabeForm.txtVerzeichnis.Select();
                }
                return false;
            }

            // VerzeichnisPruefen supplies the reason through info, which is shown only in dialog
            // mode.
            if (
                    !(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(
                        verzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis,
                        Verzeichnis.VerzeichnisEnum.Kom, FunktionenCore.Konfiguration.InstallationsTyp, out info)))
            {
                if (dialogModus)
                {
                    meldung = "Das Ausgabeverzeichnis ist nicht zulässig! " + info;
                    MsgBox.Show(antragVerzeichnisAusgabeForm, MessageBoxIcon.Information, meldung,
                                FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    antragVerzeichnisAusgabeForm.txtVerzeichnis.Select();
                }
                return false;
            }

            #endregion Prüfungen
            return true;
        }

        /// <summary>
        /// Checks FTP settings in order: server, then user name and password when authentication is
        /// needed, then a positive port. It stops at the first failure, with the same dialog-mode
        /// behaviour as the SMTP check; there is no address or DNS check here.
        /// </summary>
        public static bool PruefeFtp(AntragFtpForm antragFtpForm, bool dialogModus, ref Ftp.FtpEinstellungen ftpEinstellungen)
        {
            #region Prüfungen

            string meldung;

            // Server
            if (String.IsNullOrEmpty(ftpEinstellungen.Server))
            {
                if (dialogModus)
                {
                    meldung = "Geben Sie den Server an!";
                    MsgBox.Show(antragFtpForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel,
                                TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    antragFtpForm.txtServer.Select();
                }
                return false;
            }

            // Benutzername und Kennwort
            if (ftpEinstellungen.AuthentifizierungNotwendig() && String.IsNullOrEmpty(ftpEinstellungen.AnmeldeInformation.Benutzername))
            {
                if (dialogModus)
                {
                    meldung = "Geben Sie den Benutzernamen an!";
                    MsgBox.Show(antragFtpForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel,
                                TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    antragFtpForm.txtBenutzer.Select();
                }

                return false;
            }

            // As with SMTP, the password counts as present when its stored Verschluesselt form is
            // non-empty.
            if (ftpEinstellungen.AuthentifizierungNotwendig() && String.IsNullOrEmpty(ftpEinstellungen.AnmeldeInformation.Kennwort.Verschluesselt))
            {
                if (dialogModus)
                {
                    meldung = "Geben Sie das Kennwort an!";
                    MsgBox.Show(antragFtpForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel,
                                TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    antragFtpForm.txtKennwort.Select();
                }

                return false;
            }

            // Port
            if (ftpEinstellungen.Port <= 0)
            {
                if (dialogModus)
                {
                    meldung = "Geben Sie den Port an!";
                    MsgBox.Show(antragFtpForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel,
                                TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    antragFtpForm.txtPort.Select();
                }

                return false;
            }

            // The cursor reset happens only on success in dialog mode.
            if (dialogModus)
            {
                Cursor.Current = Cursors.Default;
            }

            #endregion Prüfungen

            return true;
        }

        /// <summary>
        /// Befüllt das HTTP-ALG-Formular.
        /// </summary>
        /// <param name="antragHttpForm">Das zu befüllende Form.</param>
        /// <param name="kontaktEmailAdresse">Die zu verwendenden Email-Adresse.</param>
        /// <param name="sendeImFehlerfallPerMail">Ob im Fehlerfall per Email gesendet werden soll.</param>
        /// <param name="ersatzverfahrenSmtp">Verwende SMTP als Ersatzverfahren.</param>
        /// <param name="ersatzverfahrenMapi">Verwende MAPI als Ersatzverfahren.</param>
        public static void FuelleHttp(AntragHttpForm antragHttpForm, EmailAdresse kontaktEmailAdresse,
                                      bool sendeImFehlerfallPerMail, bool ersatzverfahrenSmtp, bool ersatzverfahrenMapi)
        {
            // Only the Adresse of kontaktEmailAdresse is read, so that argument must not be null;
            // the three flags map directly onto the checkbox and the two option buttons.
            antragHttpForm.txtEmailAdresse.Text = kontaktEmailAdresse.Adresse;
            antragHttpForm.chkErsatzverfahren.Checked = sendeImFehlerfallPerMail;
            antragHttpForm.optSmtp.Checked = ersatzverfahrenSmtp;
            antragHttpForm.optMapi.Checked = ersatzverfahrenMapi;
        }

        #region SMTP

        /// <summary>
        /// Befüllt die SMTP-Informationen für die entsprechenden GUI-Elemente.
        /// </summary>
        /// <param name="antragSmtpForm">Die zu befüllenden GUI-Formulare/Elemente.</param>
        /// <param name="ersatzVerfahren">True, wenn der Kunde für ein Ersatzverfahren ist.</param>
        /// <param name="smtpEinstellungen">Die SMTP-Einstellungen.</param>
        /// <param name="ersatzverfahrenSmtpEinstellungen">Die SMTP-Einstellungen des Ersatzverfahrens.</param>
        public void FuelleSmtp(AntragSmtpForm antragSmtpForm, bool ersatzVerfahren, ref Smtp smtpEinstellungen, ref Smtp ersatzverfahrenSmtpEinstellungen)
        {
            // The provider list starts with an empty entry, so the configured providers follow
            // from index 1 on and a blank choice remains possible.
            antragSmtpForm.cboProvider.Items.Clear();
            antragSmtpForm.cboProvider.Items.Add("");
            foreach (ProviderEintrag providerEintrag in FunktionenCore.KonfigurationGesamt.Provider.ProviderListe)
            {
                antragSmtpForm.cboProvider.Items.Add(providerEintrag.Bezeichnung);
            }

            antragSmtpForm.cboSsl.Items.Clear();
            // A fresh SmtpEinstellungen instance supplies only the display label for each
            // encryption type, one entry per value in the order Enum.GetValues returns them.
            var einstellungen = new Smtp.SmtpEinstellungen();
            foreach (Smtp.VerschluesselterVerbindungsTypEnum verschluesselterVerbindungsTyp in Enum.GetValues(typeof(Smtp.VerschluesselterVerbindungsTypEnum)))
            {
                antragSmtpForm.cboSsl.Items.Add(einstellungen.BezeichnungDesVerschluesseltenVerbindungsTyp(verschluesselterVerbindungsTyp));
            }

            // Both branches fill the same controls; ersatzVerfahren decides whether the
            // replacement settings or the normal settings are the source.
            if (ersatzVerfahren)
            {
                #region Ersatzverfahren

                // A missing replacement object is created through the ref, so the caller receives
                // it; it starts with VerbindungsSendeVersuche set to 1, which the normal branch
                // does not set.
                if (ersatzverfahrenSmtpEinstellungen == null)
                {
                    ersatzverfahrenSmtpEinstellungen = new Smtp
                    {
                        Einstellungen =
                        {
                            VerbindungsSendeVersuche = 1
                        }
                    };
                }
                antragSmtpForm.txtServer.Text = ersatzverfahrenSmtpEinstellungen.Einstellungen.Server;
                antragSmtpForm.txtVollQualifizierterHostname.Text = ersatzverfahrenSmtpEinstellungen.Einstellungen.HeloDomain;
                antragSmtpForm.txtEmailAdresse.Text = ersatzverfahrenSmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse;
                antragSmtpForm.chkAuthentifizierung.Checked = ersatzverfahrenSmtpEinstellungen.Einstellungen.AuthentifizierungNotwendig();
                // The credentials group is enabled only when authentication is checked; user name
                // and password are shown only then and are otherwise cleared.
                antragSmtpForm.grpAuthentifizierung.Enabled = antragSmtpForm.chkAuthentifizierung.CheckState == CheckState.Checked;
                antragSmtpForm.txtBenutzer.Text = antragSmtpForm.chkAuthentifizierung.Checked
                                                      ? ersatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername
                                                      : String.Empty;
                // The password box receives the decrypted form Kennwort.Unverschluesselt.
                antragSmtpForm.txtKennwort.Text = antragSmtpForm.chkAuthentifizierung.Checked
                                                      ? ersatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt
                                                      : String.Empty;
                // SPA is shown as checked only when authentication is on and SPAErforderlich is
                // set.
                antragSmtpForm.chkSpa.Checked = antragSmtpForm.chkAuthentifizierung.Checked &&
                                                ersatzverfahrenSmtpEinstellungen.Einstellungen.SPAErforderlich;
                // The port is formatted with the invariant culture, independent of the user's
                // regional settings.
                antragSmtpForm.txtPort.Text =
                    ersatzverfahrenSmtpEinstellungen.Einstellungen.Port.ToString(CultureInfo.InvariantCulture);
                // The stored encryption type is matched by its label: the label is compared
                // case-insensitively with each combo entry, and the first match is selected. If
                // nothing matches, this loop selects nothing.
                string sslLabelZuSuchen = ersatzverfahrenSmtpEinstellungen.Einstellungen.BezeichnungDesVerschluesseltenVerbindungsTyp(
                                                                              ersatzverfahrenSmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp);
                for (int index = 0; index < antragSmtpForm.cboSsl.Items.Count; index++)
                {
                    if (String.Compare(antragSmtpForm.cboSsl.Items[index].ToString(), sslLabelZuSuchen,
                                       StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        antragSmtpForm.cboSsl.SelectedIndex = index;
                        // Text is set to the same label as the selected item so that the displayed
                        // text and SelectedIndex agree.
                        antragSmtpForm.cboSsl.Text = antragSmtpForm.cboSsl.Items[index].ToString();
                        break;
                    }
                }
                #endregion Ersatzverfahren

            }
            else
            {
                #region Nicht Ersatzverfahren

                // A missing normal settings object is created through the ref with the defaults of
                // new Smtp(), and the caller receives it.
                if (smtpEinstellungen == null)
                {
                    smtpEinstellungen = new Smtp();
                }
                antragSmtpForm.txtServer.Text = smtpEinstellungen.Einstellungen.Server;
                antragSmtpForm.txtVollQualifizierterHostname.Text = smtpEinstellungen.Einstellungen.HeloDomain;
                antragSmtpForm.txtEmailAdresse.Text = smtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse;
                antragSmtpForm.chkAuthentifizierung.Checked = smtpEinstellungen.Einstellungen.AuthentifizierungNotwendig();
                antragSmtpForm.grpAuthentifizierung.Enabled = antragSmtpForm.chkAuthentifizierung.CheckState == CheckState.Checked;
                antragSmtpForm.txtBenutzer.Text = antragSmtpForm.chkAuthentifizierung.Checked
                                                      ? smtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername
                                                      : String.Empty;
                antragSmtpForm.txtKennwort.Text = antragSmtpForm.chkAuthentifizierung.Checked
                                                      ? smtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt
                                                      : String.Empty;
                antragSmtpForm.chkSpa.Checked = antragSmtpForm.chkAuthentifizierung.Checked &&
                                                smtpEinstellungen.Einstellungen.SPAErforderlich;
                antragSmtpForm.txtPort.Text =
                    smtpEinstellungen.Einstellungen.Port.ToString(CultureInfo.InvariantCulture);
                // The lookup for the normal settings works the same way as in the replacement
                // branch, through the encryption type's label.
                string verschluesselterVerbindungsTyp = smtpEinstellungen.Einstellungen.BezeichnungDesVerschluesseltenVerbindungsTyp(
                                                                                      smtpEinstellungen.Einstellungen.
                                                                                                        VerschluesselterVerbindungsTyp);
                for (int index = 0; index < antragSmtpForm.cboSsl.Items.Count; index++)
                {
                    if (String.Compare(antragSmtpForm.cboSsl.Items[index].ToString(),
                                       verschluesselterVerbindungsTyp,
                                       StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        antragSmtpForm.cboSsl.SelectedIndex = index;
                        antragSmtpForm.cboSsl.Text = antragSmtpForm.cboSsl.Items[index].ToString();
                        break;
                    }
                }

                #endregion Nicht Ersatzverfahren
            }
        }

        #endregion SMTP

        #region MAPI

        /// <summary>
        /// Fills the MAPI form with one entry for each subkey of HKLM SOFTWARE\Clients\Mail,
        /// marking clients listed in NichtUnterstuetzteEmailClients as unsupported. It first
        /// preselects the machine's current default, then the stored client when one matches.
        /// Registry errors or an empty list disable the combo and cmdWeiter and show an explanation
        /// in lblInfo.
        /// </summary>
        public static void FuelleMapi(Button cmdWeiter, AntragMapiForm antragMapiForm, bool ersatzVerfahren,
                                      ref Mapi mapiEinstellungen, ref Mapi ersatzverfahrenMapiEinstellungen)
        {
            // The combo entries and ComboItems are rebuilt together in the same order, so combo
            // index i corresponds to ComboItems[i].
            antragMapiForm.cboProgramme.Items.Clear();
            antragMapiForm.ComboItems = new List<AntragMapiForm.ComboItem>();

            #region E-Mail-Client
            try
            {
                // Opens the key for reading only; unlike PruefeMapi, this routine never writes to
                // the registry.
                using (RegistryKey emailClients =
                        Registry.LocalMachine.OpenSubKey(
                            "SOFTWARE\\Clients\\Mail", RegistryKeyPermissionCheck.ReadSubTree))
                {
                    // When the key or its default value is missing, no entries are added, and the
                    // empty-list handling at the end disables the form.
                    if (emailClients?.GetValue(String.Empty) != null)
                    {
                        try
                        {
                            // aktuell eingestelltes Standardprogramm ermitteln
                            string aktuellesStandardProgramm = emailClients.GetValue(String.Empty).ToString();

                            // Each subkey name becomes one entry that starts as supported, with
                            // the mapiOk image.
                            string[] subKeyNames = emailClients.GetSubKeyNames();
                            for (int subKeyNameCount = 0; subKeyNameCount < subKeyNames.Length; subKeyNameCount++)
                            {
                                string subKeyName = subKeyNames[subKeyNameCount];

                                var comboItem = new AntragMapiForm.ComboItem
                                {
                                    Text = subKeyName,
                                    Image = Resources.mapiOk,
                                    WirdUnterstuetzt = true
                                };

                                // Nicht unterstützte E-Mail-Clients markieren
                                if (FunktionenCore.KonfigurationGesamt.Email.NichtUnterstuetzteEmailClients.Any(
                                                                                                                nichtUnterstuetzteEmailClient
                                                                                                                    =>
                                                                                                                String.
                                                                                                                Compare(subKeyName
                                                                                                                            ,
                                                                                                                 nichtUnterstuetzteEmailClient
                                                                                                                            ,
                                                                                                                 StringComparison
                                                                                                                              .
                                                                                                                                  OrdinalIgnoreCase)
                                                                                                                == 0))
                                {
                                    // A name that matches any configured unsupported client,
                                    // ignoring case, is still listed, but with the error image and
                                    // WirdUnterstuetzt set to false.
                                    comboItem.Image = Resources.mapiFehler;
                                    comboItem.WirdUnterstuetzt = false;
                                }

                                antragMapiForm.ComboItems.Add(comboItem);
                                antragMapiForm.cboProgramme.Items.Add(comboItem.Text);
                            }

                            // This first preselection picks the machine's current default client;
                            // the stored setting below can override it.
                            for (int index = 0; index < antragMapiForm.cboProgramme.Items.Count; index++)
                            {
                                if (string.Compare(antragMapiForm.cboProgramme.Items[index].ToString(),
                                                   aktuellesStandardProgramm, StringComparison.OrdinalIgnoreCase) !=
                                    0)
                                {
                                    continue;
                                }

                                antragMapiForm.cboProgramme.SelectedIndex = index;
                                break;
                            }
                        }
                        catch (Exception exc)
                        {
                            // An error while reading the names disables the form and returns
                            // before any settings object is created, so a null ref argument stays
                            // null in that case.
                            antragMapiForm.cboProgramme.Enabled = false;
                            antragMapiForm.picEmail.Image = Resources.mapiFehler;
                            antragMapiForm.lblInfo.Text =
                                    $"Die installierten E-Mail-Standardprogramme können nicht ermittelt werden!{Environment.NewLine}{Environment.NewLine}{exc.Message}{Environment.NewLine}{Environment.NewLine}Wenden Sie sich an Ihren Systemadministrator!";
                            cmdWeiter.Enabled = false;
                            return;
                        }

                        emailClients.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                // Failure to open the key takes the same path as a read failure: the combo and
                // cmdWeiter are disabled, and the message ends with a pointer to the system
                // administrator.
                antragMapiForm.cboProgramme.Enabled = false;
                antragMapiForm.picEmail.Image = Resources.mapiFehler;
                antragMapiForm.lblInfo.Text =
                        $"Die installierten E-Mail-Standardprogramme können nicht ermittelt werden!{Environment.NewLine}{Environment.NewLine}{exc.Message}{Environment.NewLine}{Environment.NewLine}Wenden Sie sich an Ihren Systemadministrator!";
                cmdWeiter.Enabled = false;
                return;
            }
            #endregion E-Mail-Client

            // The second preselection uses the stored client. For example, with entries A and B, a
            // current default of B and a stored A, A ends up selected; with no match, B stays
            // selected.
            if (ersatzVerfahren)
            {
                #region Ersatzverfahren

                // A missing replacement object is created through the ref with new Mapi()
                // defaults; its EmailClient then decides whether the loop changes the selection.
                if (ersatzverfahrenMapiEinstellungen == null)
                {
                    ersatzverfahrenMapiEinstellungen = new Mapi();
                }
                for (int index = 0; index < antragMapiForm.cboProgramme.Items.Count; index++)
                {
                    if (String.Compare(antragMapiForm.cboProgramme.Items[index].ToString(),
                                       ersatzverfahrenMapiEinstellungen.Einstellungen.EmailClient, StringComparison.OrdinalIgnoreCase) !=
                        0)
                    {
                        continue;
                    }
                    antragMapiForm.cboProgramme.SelectedIndex = index;
                    break;
                }
            }
                #endregion Ersatzverfahren
            else
            {
                #region Nicht Ersatzverfahren
                // The normal settings are treated the same way: created when null, then matched
                // case-insensitively against the combo entries.
                if (mapiEinstellungen == null)
                {
                    mapiEinstellungen = new Mapi();
                }
                for (int index = 0; index < antragMapiForm.cboProgramme.Items.Count; index++)
                {
                    if (string.Compare(antragMapiForm.cboProgramme.Items[index].ToString(),
                                       mapiEinstellungen.Einstellungen.EmailClient, StringComparison.OrdinalIgnoreCase) !=
                        0)
                    {
                        continue;
                    }
                    antragMapiForm.cboProgramme.SelectedIndex = index;
                    break;
                }
                #endregion Nicht Ersatzverfahren
            }

            // An empty list means the key, its default value or any subkeys were missing. The form
            // is then disabled and asks for a mail program to be installed, even after the
            // settings objects above have been created.
            if (antragMapiForm.cboProgramme.Items.Count == 0)
            {
                cmdWeiter.Enabled = false;
                antragMapiForm.cboProgramme.Enabled = false;
                antragMapiForm.picEmail.Image = Resources.mapiFehler;
                antragMapiForm.lblInfo.Text =
                        $"Auf Ihrem System ist kein E-Mail-Standardprogramm installiert!{Environment.NewLine}{Environment.NewLine}Sie müssen ein E-Mail-Programm installieren, um diese Versandart nutzen zu können!";
            }
        }

        #endregion MAPI

        #region FTP

        /// <summary>
        /// Copies FTP settings into the form, creating a default Ftp through the ref when none is
        /// given. Credentials are shown only when authentication is needed, in the same way as for
        /// SMTP.
        /// </summary>
        public static void FuelleFtp(AntragFtpForm antragFtpForm, ref Ftp ftpEinstellungen)
        {
            if (ftpEinstellungen == null)
            {
                ftpEinstellungen = new Ftp();
            }
            antragFtpForm.txtServer.Text = ftpEinstellungen.Einstellungen.Server;
            antragFtpForm.txtUnterverzeichnis.Text = ftpEinstellungen.Einstellungen.Verzeichnis;
            antragFtpForm.chkAuthentifizierung.Checked = ftpEinstellungen.Einstellungen.AuthentifizierungNotwendig();
            // The credentials group follows the authentication checkbox, and the user name and
            // password boxes are cleared when authentication is off.
            antragFtpForm.grpAuthentifizierung.Enabled = antragFtpForm.chkAuthentifizierung.CheckState ==
                                                         CheckState.Checked;
            antragFtpForm.txtBenutzer.Text = antragFtpForm.chkAuthentifizierung.Checked
                                                 ? ftpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername
                                                 : String.Empty;
            antragFtpForm.txtKennwort.Text = antragFtpForm.chkAuthentifizierung.Checked
                                                 ? ftpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort
                                                                   .Unverschluesselt
                                                 : String.Empty;
            // The port is written with the invariant culture.
            antragFtpForm.txtPort.Text = ftpEinstellungen.Einstellungen.Port.ToString(CultureInfo.InvariantCulture);
            // Passive mode is shown as checked only when FtpMode equals Passiv; any other mode
            // leaves it unchecked.
            antragFtpForm.chkPassiveMode.Checked =
                ftpEinstellungen.Einstellungen.FtpMode == Ftp.FtpEinstellungen.FtpModeEnum.Passiv;
            antragFtpForm.chkUebertragungMitTemporaeremNamen.Checked =
                ftpEinstellungen.Einstellungen.UebertragungMitTemporaeremNamen;
        }

        #endregion FTP
    }
}
