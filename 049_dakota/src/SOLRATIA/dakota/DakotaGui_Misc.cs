/*
 * Holds dialog-mode helpers of the main GUI class: a startup check that warns once about old
 * unprocessed files, a prompt loop that offers to read in answers to open certification requests,
 * a nested class that loads the acceptance-office key file, and a nested class that restores a
 * backup. They share the global state in FunktionenCore (configuration, program arguments, logger,
 * last explorer path) and report outcomes through Environment.ExitCode, using 0 and 6. File
 * dialogs are checked in their FileOk handlers, so an invalid choice keeps the dialog open instead
 * of closing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Formulare;
// ReSharper disable BitwiseOperatorOnEnumWithoutFlags
namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {
        /// <summary>
        /// Shows one hint when any configured search finds a file older than the configured number
        /// of days. Nothing is shown or removed; the scan only decides whether to show the message.
        /// </summary>
        private static void PruefeRueckgemeldeteDateien()
        {
            // The flag is set before the mode and option checks, so the method does its work at
            // most once per run, even when a later check returns early.
            if (RueckgemeldeteDateienGeprueft) return;
            RueckgemeldeteDateienGeprueft = true;
            if (!FunktionenCore.ProgrammArgumente.DialogModus) return;
            if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramTypEnum.Dakota) return;
            if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Journal) return;
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien) return;
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen) return;
            var istAelter = false;
            // Three searches: every subdirectory of the decrypted-output directory with any file
            // name, and the extra directory for two XML name patterns.
            var suche = new List<SucheRueckgemeldeteDateien>
                        {
                            new SucheRueckgemeldeteDateien
                            {
                                Verzeichnis = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt,
                                Muster = "*",
                                NurInUnterVerzeichnissenSuchen = true
                            },
                            new SucheRueckgemeldeteDateien
                            {
                                Verzeichnis = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra,
                                Muster = "*.qit.xml"
                            },
                            new SucheRueckgemeldeteDateien
                            {
                                Verzeichnis = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra,
                                Muster = "*.erg.xml"
                            }
                        };
            // All searches, directories and files stop at the first old file found; the istAelter
            // checks after the inner loops pass that break outward level by level.
            foreach (var so in suche)
            {
                FunktionenCore.ProgrammLogger.Debug(string.Format(StringHelper.FormatProvider, "durchsuche \"{0}\" nach {1}-Dateien, die älter sind als {2} Tage", so.Verzeichnis, so.Muster, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckgemeldeteDateienAelterAls));
                try
                {
                    // With NurInUnterVerzeichnissenSuchen set, files lying directly in the top
                    // directory are skipped and only its immediate subdirectories are taken, each
                    // then searched recursively. Otherwise the directory itself is searched
                    // recursively.
                    var verzeichnisse = so.NurInUnterVerzeichnissenSuchen
                                            ? Directory.GetDirectories(so.Verzeichnis, "*", SearchOption.TopDirectoryOnly)
                                            : new[] {so.Verzeichnis};
                    foreach (var v in verzeichnisse)
                    {
                        try
                        {
                            // A missing or unreadable directory throws here and is only logged, so
                            // the search goes on with the next directory.
                            var dateien = Directory.GetFiles(v, so.Muster, SearchOption.AllDirectories);
                            foreach (var d in dateien)
                            {
                                try
                                {
                                    var fi = new FileInfo(d);
                                    // Compared in whole and fractional days against local time:
                                    // with a limit of 30, a file last written 30.5 days ago gives
                                    // 30.5 > 30 and counts; one written exactly 30 days ago does
                                    // not.
                                    if ((DateTime.Now - fi.LastWriteTime).TotalDays > FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckgemeldeteDateienAelterAls)
                                    {
                                        istAelter = true;
                                        // This break leaves only the file loop; the checks after
                                        // the directory and search loops stop the rest.
                                        break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A file that vanishes or cannot be read is logged and
                                    // skipped; it neither counts as old nor stops the scan.
                                    FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", d, ex.Message));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            FunktionenCore.ProgrammLogger.Warn("Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", v, ex.Message);
                        }
                        if (istAelter) break;
                    }
                }
                catch (Exception ex)
                {
                    FunktionenCore.ProgrammLogger.Warn("Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", so.Verzeichnis, ex.Message);
                }
                if (istAelter) break;
            }
            // Only reached with a hit; the message names no files and points the user to the
            // journal.
            if (!istAelter) return;
            var meldung = string.Format(StringHelper.FormatProvider, "Auf Ihrem System befinden sich noch unbearbeitete Dateien!{0}{0}Diese Dateien werden Ihnen nach Auswahl von \"Journal\" angezeigt!", Environment.NewLine);
            MsgBox.Show(Hauptformular, meldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Prüfen rückgemeldeter Dateien", meldung);
        }

        /// <summary>
        /// Public entry that runs the prompt as an external call, so after a successful import it
        /// updates the program arguments but does not navigate to the start page.
        /// </summary>
        public void ZeigeHinweisAufZertifizierungsantwortEinlesenAnExtern()
        {
            ZeigeHinweisAufZertifizierungsantwortEinlesenAn(true);
        }

        /// <summary>
        /// Asks the user, request by request, whether to read in the answer to each pending
        /// certification request, and sets the exit code and program mode from the outcome.
        /// </summary>
        private static void ZeigeHinweisAufZertifizierungsantwortEinlesenAn(bool externerAufruf)
        {
            // The flag is only set once a pending request was found, so without pending requests
            // the method keeps checking on later calls.
            if (HinweisAufZertifizierungsantwortEinlesesenAngezeigt) return;
            if (!FunktionenCore.ProgrammArgumente.DialogModus) return;
            if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramTypEnum.Dakota) return;
            // Runs only for the journal, the print-after-journal function and the external
            // certificate read-in.
            if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Journal &&
                FunktionenCore.ProgrammArgumente.Programmfunktion !=
                ProgArg.ProgramFunctionEnum.DakotaDruckNachJournal &&
                FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.ZertEinlesenExtern) return;
            // Stays 6 until an import leaves Environment.ExitCode at 0; after that it stays 0 for
            // the rest of the loop.
            var returncode = 6;
            var zertListe = true;
            var idListe = new List<string>();
            // Each accepted import breaks out of the foreach and starts a new pass over the whole
            // list, so the enumeration never continues over a list the import may have changed. A
            // pass that ends without a Yes ends the loop.
            while (zertListe)
            {
                zertListe = false;
                foreach (var zertifikat in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                {
                    // Only requests that are not deleted and still have the status of a created
                    // request are offered.
                    if (zertifikat.IstGeloescht) continue;
                    if (zertifikat.ZertifizierungsAntrag.ZertifikatsStatus != Crypt.ZertifikatsStatusEnum.ErstellterZertifizierungsAntrag) continue;
                    // Ids already offered in this call are skipped, compared case-insensitively,
                    // so a request answered with No, or already imported, is not asked again in
                    // later passes.
                    if (idListe.Any(id => string.Compare(id, zertifikat.ZertifizierungsAntrag.Id, StringComparison.OrdinalIgnoreCase) == 0)) continue;
                    HinweisAufZertifizierungsantwortEinlesesenAngezeigt = true;
                    idListe.Add(zertifikat.ZertifizierungsAntrag.Id);
                    var meldung = string.Format(StringHelper.FormatProvider, "Sie haben am {0:dd.MM.yyyy HH:mm:ss} einen Zertifizierungsantrag für {1} {2} gestellt!{3}{3}Wollen Sie jetzt die Zertifizierungsantwort einlesen?",
                        zertifikat.ZertifizierungsAntrag.AntragGestelltAm, Variante.GetNameMitArtikelDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), zertifikat.ZertifizierungsAntrag.Id, Environment.NewLine);
                    if (MsgBox.Show(Hauptformular, MessageBoxIcon.Question, meldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsantwort einlesen", meldung, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        var zertifizierungsAntwortEinlesen = new ZertifizierungsAntwortEinlesen(false);
                        zertifizierungsAntwortEinlesen.Einlesen(string.Empty, zertifikat);
                        // Example: first request answered No, second Yes and the import leaves
                        // ExitCode 0, so returncode becomes 0 and the method later reloads the
                        // configuration.
                        if (Environment.ExitCode == 0 && returncode == 6)
                        {
                            returncode = 0;
                        }
                        zertListe = true;
                        break;
                    }
                }
            }
            // Without a successful import the exit code is set to 6 only if at least one request
            // was offered; with no pending requests it is left as it was.
            if (returncode != 0)
            {
                if (idListe.Count > 0)
                {
                    Environment.ExitCode = returncode;
                }
                return;
            }
            // After an import the configuration is read again; if that fails, the user is told and
            // the program is ended through the menu control.
            Environment.ExitCode = 0;
            string ergebnis;
            if (!FunktionenCore.LeseKonfiguration(out ergebnis))
            {
                var meldung = string.Format(StringHelper.FormatProvider, "Die Konfiguration konnte nicht gelesen werden!{0}{1}{0}{0}{2} wird jetzt beendet!",Environment.NewLine, ergebnis, Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
                MsgBox.Show(MessageBoxIcon.Warning, meldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Konfiguration lesen", meldung);
                MenueSteuerung(MenueAuswahlEnum.Beenden);
                return;
            }
            // Switches the run to the journal function, so a run started for the external read-in
            // or for printing continues as a journal run.
            FunktionenCore.ProgrammArgumente.Programmtyp = ProgArg.ProgramTypEnum.Dakota;
            FunktionenCore.ProgrammArgumente.Programmfunktion = ProgArg.ProgramFunctionEnum.Journal;
            if (externerAufruf) return;
            // Clearing the current menu selection first means the start page is chosen from no
            // previous selection.
            MenueAuswahl = MenueAuswahlEnum.Unbekannt;
            MenueSteuerung(MenueAuswahlEnum.Startseite);
        }

        /// <summary>
        /// Loads the acceptance-office key file, either embedded in the main form or inside the
        /// assistant dialog, and validates the chosen file before it is processed.
        /// </summary>
        public class AnnahmeStellen
        {
            private AnnahmeStellenEinlesenForm AnnahmeStellenEinlesenFormular { get; set; }
            #region Annahmestellen einlesen
            /// <summary>
            /// Set by FuelleAnnahmeStellenEinlesen and read by StammdatenUpdateClick when
            /// downloading.
            /// </summary>
            private bool ZertifizierungsAntwortWirdEingelesen { get; set; }
            //Einlesen der Annahmestellendatei
            public void Einlesen(Form owner)
            {
                // The owner decides the mode; an owner that is neither a MainForm nor an
                // AnnahmeStellenAssistentForm leads to no action.
                var objMainForm = owner as MainForm;
                var objAssistentForm = owner as AnnahmeStellenAssistentForm;
                if (objMainForm != null)
                {
                    Hauptformular.Cursor = Cursors.WaitCursor;
                    // The initializer writes into the form's existing label; file name and link
                    // depend on whether the variant is DakotaRentner (.agv) or not (.key).
                    var annahmeStellenEinlesenForm = new AnnahmeStellenEinlesenForm(null, null)
                                                     {
                                                         lblInfo =
                                                         {
                                                             Text = string.Format(StringHelper.FormatProvider, "<b>Annahmestellen einlesen</b><br><br>An dieser Stelle können Sie die Schlüssel der Annahmestellen einlesen.<br>Wählen Sie hierzu die Datei \"{0}\" nach dem Klicken von \"<img src='res://dateiOeffnenKlein.png'> <b>Einlesen</b>\" aus!<br><br>Die Datei mit den Annahmestellen finden Sie auch in Ihrer E-Mail vom SOLRATIA Trust Center oder auf den Internetseiten des <a href=\"{1}\">SOLRATIA Trust Centers</a>.",
                                                                                  (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaRentner
                                                                                        ? "annahme-pkcs.agv"
                                                                                        : "annahme-pkcs.key"),
                                                                                  FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaRentner
                                                                                        ? "http://www.trustcenter.example/tc_keys_arbeitgeberverfahren"
                                                                                        : "http://www.trustcenter.example/tc_keys_leistungserbringerverfahren")
                                                         }
                                                     };
                    AnnahmeStellenEinlesenFormular = annahmeStellenEinlesenForm;
                    // The handler passes no owner, so after a successful read-in the embedded form
                    // stays in the main panel.
                    AnnahmeStellenEinlesenFormular.cmdDatei.Click += delegate
                                                                     {
                                                                         // The property is read when the button is clicked,
                                                                         // not when the handler is attached.
                                                                         VerarbeiteZertifikatsDatei(AnnahmeStellenEinlesenFormular);
                                                                     };
                    SetzeFormularInHauptPanel(AnnahmeStellenEinlesenFormular);
                    Hauptformular.Cursor = Cursors.Default;
                }
                else if (objAssistentForm != null)
                {
                    // The assistant is passed as owner form only for the key-retrieval function;
                    // StammdatenUpdateClick closes it through that reference.
                    AnnahmeStellenEinlesenFormular = new AnnahmeStellenEinlesenForm(FuelleProxyFormular, FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.SchluesselAbrufen ? objAssistentForm : null);
                    AnnahmeStellenEinlesenFormular.cmdDatei.Click += delegate
                                                                     {
                                                                         VerarbeiteZertifikatsDatei(AnnahmeStellenEinlesenFormular, objAssistentForm);
                                                                     };
                    // False here attaches the download handler to the internet button and shows
                    // the file, proxy and internet controls.
                    FuelleAnnahmeStellenEinlesen(AnnahmeStellenEinlesenFormular, false);
                    SetzeFormularInPanel(AnnahmeStellenEinlesenFormular, objAssistentForm.panelMain);
                    // Blocks until the assistant closes; it returns OK when a read-in or download
                    // succeeded and closed it, which gives exit code 0, otherwise 6.
                    Environment.ExitCode = objAssistentForm.ShowDialog() == DialogResult.OK ? 0 : 6;
                }
            }
            /// <summary>
            /// Passed into the form as its proxy handler; fills proxy settings into the form
            /// currently stored in the property.
            /// </summary>
            private void FuelleProxyFormular(object sender, EventArgs e)
            {
                var proxyEinstellung = new ProxyEinstellung {DialogModus = true};
                proxyEinstellung.FuelleProxyFormular(AnnahmeStellenEinlesenFormular);
            }

            /// <summary>
            /// Prepares the form for selecting the file. The internet button gets the download
            /// handler only when no certification answer is being read in.
            /// </summary>
            public void FuelleAnnahmeStellenEinlesen(AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm, bool zertifizierungsAntwortWirdEingelesen)
            {
                ZertifizierungsAntwortWirdEingelesen = zertifizierungsAntwortWirdEingelesen;
                annahmeStellenEinlesenForm.cmdDatei.Text = "Aus&wählen";
                if (!zertifizierungsAntwortWirdEingelesen)
                {
                    annahmeStellenEinlesenForm.cmdInternet.Click += StammdatenUpdateClick;
                }
                annahmeStellenEinlesenForm.lblInfo.Text = string.Format(StringHelper.FormatProvider, "<b>Annahmestellen einlesen</b><br><br>An dieser Stelle können Sie die Schlüssel der Annahmestellen einlesen.<br>Wählen Sie hierzu die Datei \"{0}\" nach dem Klicken von \"<img src='res://dateiOeffnenKlein.png'> <b>Auswählen</b>\" aus!<br><br>Die Datei mit den Annahmestellen finden Sie auch in Ihrer E-Mail vom SOLRATIA Trust Center oder auf den Internetseiten des <a href=\"{1}\">SOLRATIA Trust Centers</a>.", FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaRentner ? "annahme-pkcs.agv" : "annahme-pkcs.key", FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaRentner ? "http://www.trustcenter.example/tc_keys_arbeitgeberverfahren" : "http://www.trustcenter.example/tc_keys_leistungserbringerverfahren");
                annahmeStellenEinlesenForm.lblInfo2.Visible = true;
                annahmeStellenEinlesenForm.cmdInternet.Visible = true;
                annahmeStellenEinlesenForm.cmdProxy.Visible = true;
                annahmeStellenEinlesenForm.lblDatei.Visible = true;
                annahmeStellenEinlesenForm.txtDatei.Visible = true;
            }

            /// <summary>
            /// Lets the user pick a key file and puts its path into the text box; cancelling leaves
            /// the text box unchanged.
            /// </summary>
            public void WaehleAnnahmeStellenDateiAus(AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm)
            {
                annahmeStellenEinlesenForm.openFileDialog.Title = @"Wählen Sie die Annahmestellendatei aus, die Sie einlesen wollen.";
                annahmeStellenEinlesenForm.openFileDialog.InitialDirectory = FunktionenCore.LetztesExplorerVerzeichnis;
                annahmeStellenEinlesenForm.openFileDialog.FileName = string.Empty;
                annahmeStellenEinlesenForm.openFileDialog.ShowReadOnly = false;
                annahmeStellenEinlesenForm.openFileDialog.AutoUpgradeEnabled = true;
                var objAnnahmeStelleEinlesen = new AnnahmeStellen();
                // The FileOk handler belongs to a newly created AnnahmeStellen instance, not to
                // this one.
                annahmeStellenEinlesenForm.openFileDialog.FileOk -= objAnnahmeStelleEinlesen.AnnahmeStellenDateiOk;
                annahmeStellenEinlesenForm.openFileDialog.FileOk += objAnnahmeStelleEinlesen.AnnahmeStellenDateiOk;
                var dateiTyp = @"Annahmestellendatei ";
                // For variants other than DakotaRentner the filter becomes "Annahmestellendatei
                // (*.key)|*.key": description, bar, pattern.
                dateiTyp += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaRentner ? "(*.agv)" : "(*.key)";
                dateiTyp += @"|";
                dateiTyp += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaRentner ? "*.agv" : "*.key";
                annahmeStellenEinlesenForm.openFileDialog.Filter = dateiTyp;
                annahmeStellenEinlesenForm.openFileDialog.FilterIndex = 1;
                if (annahmeStellenEinlesenForm.openFileDialog.ShowDialog(annahmeStellenEinlesenForm) == DialogResult.Cancel) return;
                // Dateiname auf dem Formular setzen
                var dateiname = annahmeStellenEinlesenForm.openFileDialog.FileName;
                annahmeStellenEinlesenForm.txtDatei.Text = dateiname;
            }

            /// <summary>
            /// Downloads the master data file; on success closes the form with OK and, for key
            /// retrieval, also the assistant that owns it.
            /// </summary>
            private void StammdatenUpdateClick(object sender, EventArgs e)
            {
                if (!LadeStammdatenDateiHerunter(AnnahmeStellenEinlesenFormular, ZertifizierungsAntwortWirdEingelesen))
                {
                    return;
                }
                if (AnnahmeStellenEinlesenFormular == null) return;
                AnnahmeStellenEinlesenFormular.DialogResult = DialogResult.OK;
                AnnahmeStellenEinlesenFormular.Close();
                // Closing the assistant ends its ShowDialog in Einlesen with OK, which sets exit
                // code 0.
                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.SchluesselAbrufen)
                {
                    if (AnnahmeStellenEinlesenFormular.OwnerForm != null)
                    {
                        AnnahmeStellenEinlesenFormular.OwnerForm.DialogResult = DialogResult.OK;
                        AnnahmeStellenEinlesenFormular.OwnerForm.Close();
                    }
                }
            }

            /// <summary>
            /// Reads in the key file named in the text box, or asks for one first if that entry is
            /// empty, missing or invalid. With an owner, success closes it with OK.
            /// </summary>
            private void VerarbeiteZertifikatsDatei(AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm, Form owner = null)
            {
                string err;
                // Zertifikatsdateinamen aus Formular holen
                List<string> fileNamen;
                // Evaluated left to right: an empty entry skips the existence check and an absent
                // file skips validation; the validation error text is not used here, since the
                // dialog checks again on FileOk.
                if (string.IsNullOrEmpty(annahmeStellenEinlesenForm.txtDatei.Text) || !File.Exists(annahmeStellenEinlesenForm.txtDatei.Text) || !AnnahmeStellenDateiGueltig(annahmeStellenEinlesenForm.txtDatei.Text, out err))
                {
                    // Annahmestellendatei nicht angegebenen => Auswahlfenster zum Auswählen der Datei anzeigen
                    annahmeStellenEinlesenForm.openFileDialog.Title = @"Wählen Sie die Annahmestellendatei aus, die Sie einlesen wollen.";
                    annahmeStellenEinlesenForm.openFileDialog.InitialDirectory = FunktionenCore.LetztesExplorerVerzeichnis;
                    annahmeStellenEinlesenForm.openFileDialog.FileName = string.Empty;
                    annahmeStellenEinlesenForm.openFileDialog.ShowReadOnly = false;
                    annahmeStellenEinlesenForm.openFileDialog.AutoUpgradeEnabled = true;
                    annahmeStellenEinlesenForm.openFileDialog.FileOk -= AnnahmeStellenDateiOk;
                    annahmeStellenEinlesenForm.openFileDialog.FileOk += AnnahmeStellenDateiOk;
                    var dateiTyp = @"Annahmestellendatei ";
                    dateiTyp += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaRentner ? "(*.agv)" : "(*.key)";
                    dateiTyp += @"|";
                    dateiTyp += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaRentner ? "*.agv" : "*.key";
                    annahmeStellenEinlesenForm.openFileDialog.Filter = dateiTyp;
                    annahmeStellenEinlesenForm.openFileDialog.FilterIndex = 1;
                    // Cancelling the dialog ends the read-in without any change or message.
                    if (annahmeStellenEinlesenForm.openFileDialog.ShowDialog(annahmeStellenEinlesenForm) == DialogResult.Cancel) return;
                    // Dateiname auf dem Formular setzen
                    annahmeStellenEinlesenForm.txtDatei.Text = annahmeStellenEinlesenForm.openFileDialog.FileName;
                    fileNamen = new List<string> { annahmeStellenEinlesenForm.openFileDialog.FileName };
                }
                else
                {
                    fileNamen = new List<string> { annahmeStellenEinlesenForm.txtDatei.Text };
                }
                // Set around the processing and reset on both the failure and the success path.
                annahmeStellenEinlesenForm.Arbeite = true;

                var zielVerzeichnis = Helper.GetTempDirectory();
                var objStammdatenUpdate = new StammdatenUpdate();
                string fehlermeldung;
                // Passed by ref, so the call may replace the list of file names before processing.
                StammdatenUpdate.LadeZertifikatsDateiHerunter(ref fileNamen);                
                // Processes the files with the active certificate into a temporary directory; on
                // failure the message is shown and logged.
                if (!objStammdatenUpdate.VerarbeiteZertifikatsDatei(fileNamen, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat, string.Empty, zielVerzeichnis, out fehlermeldung))
                {
                    annahmeStellenEinlesenForm.Arbeite = false;
                    MsgBox.Show(annahmeStellenEinlesenForm, fehlermeldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Annahmestellen einlesen", fehlermeldung);
                    FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
                    // A failed read-in sets exit code 6 except in the journal function, where the
                    // exit code is left unchanged.
                    if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Journal)
                    {
                        Environment.ExitCode = 6;
                    }
                    return;
                }
                annahmeStellenEinlesenForm.Arbeite = false;
                
                MsgBox.Show(annahmeStellenEinlesenForm, @"Die Annahmestellendatei wurde erfolgreich eingelesen!", FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Annahmestellen einlesen", "Die Annahmestellendatei wurde erfolgreich eingelesen!");
                // Without an owner, as in the main-form mode, the form stays open after success.
                if (owner == null) return;
                owner.DialogResult = DialogResult.OK;
                owner.Close();
            }

            /// <summary>
            /// A file is valid when its extension matches the variant, compared case-insensitively,
            /// and it is not empty. Example: "annahme-pkcs.KEY" passes outside DakotaRentner,
            /// "annahme-pkcs.key.bak" fails on ".bak".
            /// </summary>
            public bool AnnahmeStellenDateiGueltig(string datei, out string err)
            {
                err = string.Empty;
                var extension = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaRentner ? ".AGV" : ".KEY";
                if (string.Compare(Path.GetExtension(datei), extension, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    err = string.Format(StringHelper.FormatProvider, "Dies ist keine Annahmestellendatei von {0}!", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
                    return false;
                }
                // For a file that does not exist, FileInfo.Length throws; the catch turns that
                // into the error text instead of an exception.
                try
                {
                    var fi = new FileInfo(datei);
                    if (fi.Length == 0)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Die Annahmestellendatei \"{0}\" ist nicht zulässig, da sie leer ist!", datei);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Dateiinformation der Annahmestellendatei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                    return false;
                }
                return true;
            }

            /// <summary>
            /// FileOk check of the key file dialog: a valid file lets the dialog close, an invalid
            /// one shows the reason and keeps the dialog open through e.Cancel.
            /// </summary>
            private void AnnahmeStellenDateiOk(object sender, CancelEventArgs e)
            {
                Cursor.Current = Cursors.WaitCursor;
                var of = (OpenFileDialog)sender;
                if (of == null) return;
                var ausgewaehlteDatei = of.FileName;
                // Stores the full path of the chosen file, not just its directory, as the last
                // explorer location.
                FunktionenCore.LetztesExplorerVerzeichnis = ausgewaehlteDatei;
                string err;
                if (AnnahmeStellenDateiGueltig(ausgewaehlteDatei, out err))
                {
                    Cursor.Current = Cursors.Default;
                    return;
                }
                MsgBox.Show(AnnahmeStellenEinlesenFormular, MessageBoxIcon.Information, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Annahmestellen einlesen", err);
                e.Cancel = true;
            }
            #endregion
        }
        #region Datensicherung importieren
        /// <summary>
        /// Restores a backup file in two progress-dialog steps, then reloads the configuration and
        /// refreshes the registration data.
        /// </summary>
        public class SicherungImportieren
        {
            private readonly Form _owner;
            private readonly OpenFileDialog _openFileDialog;
            public SicherungImportieren(Form owner, OpenFileDialog openFileDialog)
            {
                _owner = owner;
                // Without a dialog no FileOk check is attached and the dialog field stays null.
                if (openFileDialog == null) return;
                _openFileDialog = openFileDialog;
                // Removing before adding keeps the handler from being attached twice to the same
                // dialog.
                _openFileDialog.FileOk -= BackupDateiGueltig;
                _openFileDialog.FileOk += BackupDateiGueltig;
            }

            private string BezeichnungDesZertifikats { get; set; }
            private string IdDesZertifikats { get; set; }
            
            /// <summary>
            /// FileOk check of the backup dialog: the Restore object validates the file, and on
            /// success its name and id are kept for Importiere.
            /// </summary>
            private void BackupDateiGueltig(object sender, CancelEventArgs e)
            {
                Cursor.Current = Cursors.WaitCursor;
                var zu = _openFileDialog.FileName;
                string err;
                var rs = new Restore(FunktionenCore.Konfiguration);
                if (rs.BackupDateiGueltig(zu, out err))
                {
                    Cursor.Current = Cursors.Default;
                    BezeichnungDesZertifikats = rs.Bezeichnung;
                    // FileOk fires each time the user confirms, so these values belong to the last
                    // file that passed the check.
                    IdDesZertifikats = rs.IdSicherung;
                    return;
                }
                MsgBox.Show(_owner, MessageBoxIcon.Information, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Sicherung importieren", err);
                e.Cancel = true;
            }

            /// <summary>
            /// Returns false when the user cancels, when either progress step fails or when no name
            /// is confirmed; once the restore succeeded it returns true, whatever the later
            /// configuration and registration steps do.
            /// </summary>
            public bool Importiere()
            {
                _openFileDialog.Title = @"Wählen Sie die Sicherung aus, die Sie importieren wollen.";
                // Starts in the configured backup directory, or in the last explorer location when
                // none is set.
                _openFileDialog.InitialDirectory = !string.IsNullOrEmpty(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup) ? FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup : FunktionenCore.LetztesExplorerVerzeichnis;
                _openFileDialog.FileName = string.Empty;
                _openFileDialog.ShowReadOnly = false;
                _openFileDialog.AutoUpgradeEnabled = true;
                var dateiTyp = "Sicherung ";
                // The DakotaRentner variant uses .dag backups, the other variants .dle.
                dateiTyp += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaRentner ? "(*.dag)" : "(*.dle)";
                dateiTyp += @"|";
                dateiTyp += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaRentner ? "*.dag" : "*.dle";
                _openFileDialog.Filter = dateiTyp;
                _openFileDialog.FilterIndex = 1;
                if (_openFileDialog.ShowDialog(_owner) == DialogResult.Cancel) return false;
                var backupDatei = _openFileDialog.FileName;
                FunktionenCore.LetztesExplorerVerzeichnis = backupDatei;
                //Ziel Verzeichnis 
                var frm = new DatenSicherungImportFortschrittForm
                {
                    Funktion = DatenSicherungImportFortschrittForm.EnmFunktion.ErmittleZielVerzeichnis,
                    BackupDatei = backupDatei,
                    ShowInTaskbar = false
                };
                // First step: the progress form only works out the target directory, reported with
                // its result flag and error text.
                frm.ShowDialog(_owner);
                var err = frm.FehlerMeldung;
                var zielVerzeichnis = frm.ZielVerzeichnis;
                if (!frm.Ergebnis)
                {
                    MsgBox.Show(_owner, MessageBoxIcon.Information, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Sicherung importieren", err);
                    return false;
                }
                // A backup without a name falls back to its id as the suggested name.
                if (string.IsNullOrEmpty(BezeichnungDesZertifikats))
                {
                    BezeichnungDesZertifikats = IdDesZertifikats;
                }
                string bezeichung;
                // The user confirms or edits the name before anything is restored; refusing ends
                // the import.
                if (!ErfrageDieBezeichnungDesZertfikats(BezeichnungDesZertifikats, IdDesZertifikats, out bezeichung))
                {
                    return false;
                }
                //Import
                var impFor = new DatenSicherungImportFortschrittForm
                {
                    Funktion = DatenSicherungImportFortschrittForm.EnmFunktion.SicherungWiederherstellen,
                    BackupDatei = backupDatei,
                    ZielVerzeichnis = zielVerzeichnis,
                    Bezeichnung = bezeichung,
                    ShowInTaskbar = false
                };

                // Second step: restores the backup into the target directory found in the first
                // step, under the confirmed name.
                impFor.ShowDialog(_owner);
                err = impFor.FehlerMeldung;
                if (!impFor.Ergebnis)
                {
                    MsgBox.Show(_owner, MessageBoxIcon.Information, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Sicherung importieren", err);
                    return false;
                }
                string fehlermeldung;
                // If the configuration cannot be read, the registration steps are skipped.
                if (FunktionenCore.LeseKonfiguration(out fehlermeldung))
                {
                    DateTime? registrierDatum;
                    string msg;
                    // ReSharper disable once AccessToStaticMemberViaDerivedType
                    var r = new RegistrierungCore(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                    {
                        Logger = FunktionenCore.ProgrammLogger,
                        SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante),
                        Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer
                    };
                    // The first update yields the request text msg sent to the server below; its
                    // error text gates the second update.
                    r.AktualisiereRegistrierDaten(out msg, out registrierDatum, out fehlermeldung);
                    var reg = new Registrierung();
                    // Both updates write the same registration date and error variables; the
                    // server request is made only if both succeed.
                    if (string.IsNullOrEmpty(fehlermeldung) && reg.AktualisiereRegistrierDaten(out registrierDatum, out fehlermeldung))
                    {
                        FunktionenCore.RegistrierDatum = registrierDatum;
                        var sa = new StammdatenServerAnbindung {ServerAnbindungIstNotwendig = true};
                        bool istTrusCenterVerbindung;
                        SOLRATIA.StammdatenServer.StammdatenServerResponse  statternServerResponse;
                        // A failed server request is only logged; a response is stored only when
                        // one was returned.
                        if (!sa.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, msg, out statternServerResponse, out istTrusCenterVerbindung, out fehlermeldung))
                        {
                            FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
                        }
                        else if (statternServerResponse != null)
                        {
                            FunktionenCore.StammdatenServerResponse = statternServerResponse;    
                        }
                    }
                    else
                    {
                        FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
                    }
                }
                return true;
            }
        }

        #endregion
    }
}
