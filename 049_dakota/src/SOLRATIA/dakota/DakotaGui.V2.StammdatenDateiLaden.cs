/*
 * Runs the master-data update flow of the main window's partial class. The data either comes as a
 * downloaded update file or as a local .DUA/.DUE file the user picks, and is then checked and
 * handed to StammdatenUpdate for processing. Both the download and the file-selection paths first
 * query the master-data server when online updates are configured, and they store any response in
 * FunktionenCore.StammdatenServerResponse, which the reminder dialog later reads to choose its
 * wording. The file also builds the wizard for changing the dispatch method: KopiereVersandDaten
 * fills separate old and new snapshots of a certificate's transfer settings. It also sets up the
 * start page and the focus of the status-query page. Most state is shared through the static
 * FunktionenCore configuration, the _stammdatenUpdateFormular field and the
 * HinweisAufStammdatenUpdateAngezeigt flag.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using SOLRATIA.dakota.Formulare;
using C1.Win.C1Win7Pack;

namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {
        /// <summary>
        /// download der Stammdaten-Datei
        /// </summary>
        /// <param name="owner">Fenster des Aufräufers</param>
        /// <param name="zertifizierungsAntwortWirdEingelesen">ob eine ZertifizierungsAntwort eingelesen wird</param>
        /// <returns>true, wenn Download ok</returns>
        private static bool LadeStammdatenDateiHerunter(System.Windows.Forms.Form owner, bool zertifizierungsAntwortWirdEingelesen)
        {
            #region einleitung
            // The owner may be a StammdatenUpdateForm, an AnnahmeStellenEinlesenForm or neither.
            // Whichever form matches gets Arbeite set to true here, and every return below resets
            // it to false, so any new exit path must reset it as well.
            StammdatenUpdateForm suf = owner as StammdatenUpdateForm;
            if (suf != null)
            {
                suf.Arbeite = true;
            }
            AnnahmeStellenEinlesenForm aef = owner as AnnahmeStellenEinlesenForm;
            if (aef != null)
            {
                aef.Arbeite = true;
            }

            string fehlermeldung;
            // The registration file in the variant's system directory is only sent along with the
            // server query; it is not where the download is stored.
            string fileName = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "Registrierung.xml");

            SOLRATIA.StammdatenServer.StammdatenServerResponse stammdatenServerResponse = null;
            StammdatenServerAnbindung stammdatenServerAnbindung = new StammdatenServerAnbindung {ServerAnbindungIstNotwendig = true};
            bool serverErreichbar;
            // The server is queried only when online updates are configured; otherwise the &&
            // short-circuits, the response stays null and the download still runs. Unlike
            // WaehleStammdateDateiAus, the connection is created here with
            // ServerAnbindungIstNotwendig set.
            if (FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich && !stammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, fileName, out stammdatenServerResponse, out serverErreichbar, out fehlermeldung))
            {
                if (suf != null)
                {
                    suf.Arbeite = false;
                }
                if (aef != null)
                {
                    aef.Arbeite = false;
                }

                FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
                // The message box appears only in dialog or OLE mode; in every other mode the
                // failure is only logged, and the caller sees only the false result.
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(fehlermeldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Das Stammdatenupdate ist nicht möglich", fehlermeldung);
                }

                return false;
            }

            // When the query was skipped, or returned no response, the earlier global response is
            // kept rather than overwritten with null.
            if (stammdatenServerResponse != null)
            {
                FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
            }

            // From here on, every failing path and the successful path delete this temporary
            // directory together with the downloaded file.
            string tmpVerzeichnisFullName = Helper.GetTempDirectory();

            string localFileName;
            try
            {
                // The target name depends on the variant: StammdatenUpdate.DUA for Annahmestelle
                // and StammdatenUpdate.DUE for every other variant. These are the same extensions
                // that DateiZulaessig accepts.
                string stammdatenDatei = string.Format(StringHelper.FormatProvider, "StammdatenUpdate.{0}", FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Annahmestelle ? "DUA" : "DUE");
                localFileName = Path.Combine(tmpVerzeichnisFullName, stammdatenDatei);
            }
            catch (Exception ex)
            {
                if (suf != null)
                {
                    suf.Arbeite = false;
                }
                if (aef != null)
                {
                    aef.Arbeite = false;
                }

                string fehler = string.Format(StringHelper.FormatProvider, "Die Stammdatendatei kann nicht ermittelt werden! {0}", ex.Message);
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(owner, fehler, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Stammdatenupdate", fehler);
                }
                FunktionenCore.ProgrammLogger.Warn(fehler);

                Helper.DeleteDirectory(tmpVerzeichnisFullName, true);
                return false;
            }

            // The download runs as a background worker hosted by HttpFortSchrittForm. The form
            // receives dl's worker and completion callbacks plus its parameter, and dl gets a
            // reference back to the form. ShowDialog blocks until the form closes, so dl.Ergebnis
            // is read only after the worker has finished.
            StammdatenDownLoad dl = new StammdatenDownLoad
            {
                Parameter = new StammdatenDownLoad.StammdatenDownloadParameter
                {
                    StammdatenServer = FunktionenCore.KundenServer,
                    StammdatenDatei = localFileName,
                },
                Ergebnis = new StammdatenUpdateErgebnis()
            };
            HttpFortSchrittForm bgwf = new HttpFortSchrittForm(dl.BgWorkerDownload, dl.BgWorkerCompleted, dl.Parameter);
            dl.BackgroundWorkerForm = bgwf;
            bgwf.ShowDialog(owner);

            // Any result other than AnfrageErfolgreich is a failure. The two fixed texts are used
            // only when no error message came back; otherwise the generic text is used with the
            // message appended. For example, AnfrErgServerUrlFehlt with Fehlermeldung "timeout"
            // yields the generic text followed by "timeout".
            if (dl.Ergebnis.AnfrageErgebnis != SOLRATIA.StammdatenServer.AnfrageErgebnisEnum.AnfrageErfolgreich)
            {
                if (suf != null)
                {
                    suf.Arbeite = false;
                }
                if (aef != null)
                {
                    aef.Arbeite = false;
                }

                string meldung;
                if (string.IsNullOrEmpty(dl.Ergebnis.Fehlermeldung) && dl.Ergebnis.AnfrageErgebnis == SOLRATIA.StammdatenServer.AnfrageErgebnisEnum.AnfrErgServerUrlFehlt)
                {
                    meldung = "Die URL des Stammdaten-Server ist nicht konfiguriert!";
                }
                else if (string.IsNullOrEmpty(dl.Ergebnis.Fehlermeldung) && dl.Ergebnis.AnfrageErgebnis == SOLRATIA.StammdatenServer.AnfrageErgebnisEnum.AnfrErgServerNichtVerfuegbar)
                {
                    meldung = "Derzeit werden Wartungsarbeiten auf dem Stammdaten-Server ausgeführt! Bitte versuchen Sie es später noch einmal.";
                }
                else
                {
                    meldung = string.Format(StringHelper.FormatProvider, "Die Stammdatendatei kann nicht heruntergeladen werden! {0}", dl.Ergebnis.Fehlermeldung);
                }

                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(owner, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Stammdatenupdate", meldung);
                }
                FunktionenCore.ProgrammLogger.Warn(meldung);
                Helper.DeleteDirectory(tmpVerzeichnisFullName, true);
                return false;
            }

            #endregion

            // The caller's flag for reading a certification answer is passed through to the
            // processing. The file is processed in the temporary directory before that directory
            // is deleted.
            StammdatenUpdate stammdatenUpdate = new StammdatenUpdate { ZertifizierungsAntwortWirdEingelesen = zertifizierungsAntwortWirdEingelesen };
            if (!stammdatenUpdate.VerarbeiteStammdatenDatei(owner, localFileName, out fehlermeldung))
            {
                if (suf != null)
                {
                    suf.Arbeite = false;
                }
                if (aef != null)
                {
                    aef.Arbeite = false;
                }

                // The first placeholder is used twice, so a blank line separates the headline from
                // the processing error.
                string fehler = string.Format(StringHelper.FormatProvider, "Die Stammdatendatei kann nicht verarbeitet werden!{0}{0}{1}", Environment.NewLine, fehlermeldung);
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(owner, fehler, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Stammdatenupdate", fehler);
                }
                FunktionenCore.ProgrammLogger.Warn(fehler);
                Helper.DeleteDirectory(tmpVerzeichnisFullName, true);
                return false;
            }

            // Only a StammdatenUpdateForm owner gets its displayed version refreshed, and only
            // after its Arbeite flag is cleared.
            if (suf != null)
            {
                suf.Arbeite = false;
                AktualisiereStammdatenVersion(suf);
            }

            if (aef != null)
            {
                aef.Arbeite = false;
            }

            Helper.DeleteDirectory(tmpVerzeichnisFullName, true);

            // When the program runs only to update master data, the owner dialog is closed with OK
            // so that whoever is waiting on its ShowDialog sees success. This dereferences owner,
            // so owner must not be null in that mode.
            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.StammdatenAktualisieren)
            {
                owner.DialogResult = DialogResult.OK;
                owner.Close();
            }
            return true;
        }

        /// <summary>
        /// Handles FileOk of the open-file dialog. It switches to the wait cursor, records the
        /// chosen path and validates the file. A valid file restores the cursor and lets the dialog
        /// close. An invalid file shows the reason and sets e.Cancel, which keeps the dialog open
        /// for another choice.
        /// </summary>
        private static void FileDialogFileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            OpenFileDialog fd = (OpenFileDialog)sender;
            if (fd == null)
            {
                return;
            }

            string dateiName = fd.FileName;
            // The full selected path, including the file name, is stored here.
            // WaehleStammdateDateiAus later assigns this value to the dialog's InitialDirectory.
            FunktionenCore.LetztesExplorerVerzeichnis = dateiName;

            string ergebnis;
            if (DateiZulaessig(dateiName, out ergebnis))
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return;
            }

            // The message is shown over _stammdatenUpdateFormular, so that field must refer to a
            // form whenever this handler is attached and fires.
            MsgBox.Show(_stammdatenUpdateFormular, MessageBoxIcon.Information, ergebnis, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Stammdatenupdate", ergebnis);
            e.Cancel = true;
        }

        /// <summary>
        /// pürüft Datei, ob sie zulässig ist
        /// </summary>
        private static bool DateiZulaessig(string datei, out string err)
        {
            // The checks run in a fixed order: extension first, then a non-empty file. err stays
            // empty only when the method returns true.
            err = string.Empty;

            string extensionToBe = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Annahmestelle ? ".DUA" : ".DUE";
            // Path.GetExtension returns the extension with its dot, and the comparison ignores
            // case. For a non-Annahmestelle variant, "daten.due" passes and "daten.DUA" fails with
            // the variant-specific message.
            if (string.Compare(Path.GetExtension(datei), extensionToBe, StringComparison.OrdinalIgnoreCase) != 0)
            {
                err = string.Format(StringHelper.FormatProvider, "Dies ist keine Stammdatendatei von {0}!", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
                return false;
            }

            try
            {
                // If the file is missing or cannot be read, FileInfo.Length throws. The catch
                // turns that into a message naming the file instead of letting the exception
                // escape the dialog handler.
                FileInfo dateiInfo = new FileInfo(datei);
                if (dateiInfo.Length == 0)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Stammdatendatei \"{0}\" ist nicht zulässig, da sie leer ist!", datei);
                    return false;
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Dateiinformation der Stammdatendatei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Ließt die Stammdaten der Annahmestelle / Versandstelle ein
        /// </summary>
        private static void WaehleStammdateDateiAus()
        {
            //registrierung überprüfen lassen
            string err;
            // The same server query as in the download path runs before the file dialog opens, but
            // without ServerAnbindungIstNotwendig. If the query fails, nothing is selected or
            // processed.
            string registrierungsDateiName = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "Registrierung.xml");
            SOLRATIA.StammdatenServer.StammdatenServerResponse stammdatenServerResponse = null;
            StammdatenServerAnbindung stammdatenServerAnbindung = new StammdatenServerAnbindung();
            bool serverErreichbar;
            if (FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich && !stammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, registrierungsDateiName, out stammdatenServerResponse, out serverErreichbar, out err))
            {
                FunktionenCore.ProgrammLogger.Warn(err);
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(err, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Lizenzprüfung", err);
                }
                // The process exit code is set to 6 only when the program was started just to
                // update master data; in every other mode only the message and log entry remain.
                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.StammdatenAktualisieren)
                {
                    Environment.ExitCode = 6;
                }

                return;
            }

            if (stammdatenServerResponse != null)
            {
                FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
            }

            // The dialog is a component of _stammdatenUpdateFormular and is reused, so its title,
            // start folder, file name and options are reset on every call.
            _stammdatenUpdateFormular.openFileDialog.Title = "Wählen Sie die Stammdatendatei aus, die Sie einlesen wollen.";
            _stammdatenUpdateFormular.openFileDialog.InitialDirectory = FunktionenCore.LetztesExplorerVerzeichnis;
            _stammdatenUpdateFormular.openFileDialog.FileName = string.Empty;
            _stammdatenUpdateFormular.openFileDialog.ShowReadOnly = false;
            _stammdatenUpdateFormular.openFileDialog.AutoUpgradeEnabled = true;
            // The handler is removed before it is added, so repeated calls on the reused dialog
            // leave exactly one handler. Without the removal, each call would add another
            // subscription and the validation would run several times per click.
            _stammdatenUpdateFormular.openFileDialog.FileOk -= FileDialogFileOk;
            _stammdatenUpdateFormular.openFileDialog.FileOk += FileDialogFileOk;

            // For a non-Annahmestelle variant this builds "Stammdatendatei (*.due)|*.due". The
            // filter has a single entry, so FilterIndex 1, which is one-based, selects it.
            string filter = "Stammdatendatei ";
            filter += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Annahmestelle ? "(*.dua)" : "(*.due)";
            filter += "|";
            filter += FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Annahmestelle ? "*.dua" : "*.due";

            _stammdatenUpdateFormular.openFileDialog.Filter = filter;
            _stammdatenUpdateFormular.openFileDialog.FilterIndex = 1;
            // Cancel ends the method with nothing changed. Any other result goes on with a file
            // that FileDialogFileOk has already accepted.
            if (_stammdatenUpdateFormular.openFileDialog.ShowDialog(_stammdatenUpdateFormular) == DialogResult.Cancel)
            {
                return;
            }
            string fileName = _stammdatenUpdateFormular.openFileDialog.FileName;

            _stammdatenUpdateFormular.Arbeite = true;
            StammdatenUpdate stammdatenUpdate = new StammdatenUpdate();

            // Unlike the download path, this processing does not set
            // ZertifizierungsAntwortWirdEingelesen, and its error message is shown whatever the
            // dialog or OLE mode.
            if (!stammdatenUpdate.VerarbeiteStammdatenDatei(_stammdatenUpdateFormular, fileName, out err))
            {
                _stammdatenUpdateFormular.Arbeite = false;
                string fehler = string.Format(StringHelper.FormatProvider, "Die Stammdatendatei kann nicht verarbeitet werden{0}{0}{1}", Environment.NewLine, err);
                MsgBox.Show(_stammdatenUpdateFormular, fehler, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Stammdatenupdate", fehler);
                FunktionenCore.ProgrammLogger.Warn(fehler);
            }

            _stammdatenUpdateFormular.Arbeite = false;

            // In update-only mode the form is closed with OK whether or not the processing
            // succeeded.
            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.StammdatenAktualisieren)
            {
                _stammdatenUpdateFormular.DialogResult = DialogResult.OK;
                _stammdatenUpdateFormular.Close();
            }
        }

        /// <summary>
        /// Shows the update reminder at most once per process. The flag is set before the mode
        /// checks, so a call that skips the dialog also counts as shown. The out value is false on
        /// every path except a Yes answer.
        /// </summary>
        private static void ZeigeHinweisAufStammdatenUpdateAn(out bool stammdatenAktualisieren)
        {
            stammdatenAktualisieren = false;
            if (HinweisAufStammdatenUpdateAngezeigt)
            {
                return;
            }

            HinweisAufStammdatenUpdateAngezeigt = true;

            // The reminder is shown only in dialog mode, in the main program, when it was started
            // normally, and when StammdatenUpdate reports that a reminder is due; each failed
            // condition returns early.
            if (!FunktionenCore.ProgrammArgumente.DialogModus)
            {
                return;
            }
            if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramTypEnum.Hauptprogramm)
            {
                return;
            }
            if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.DakotaStarten)
            {
                return;
            }

            StammdatenUpdate stammdatenUpdate = new StammdatenUpdate();
            if (!stammdatenUpdate.MussHinweisAufStammdatenUpdateAngezeigtWerden())
            {
                return;
            }
            // The label text uses <b> and <br> markup and starts with a bold headline. The rest is
            // appended in one of two variants below.
            StammdatenHinweisForm stammdatenHinweisForm = new StammdatenHinweisForm { lblInfo = { Text = "<b>Stammdaten aktualisieren</b><br><br>" } };

            // If the last server response reports an available update, the text offers that update
            // and the settings button is hidden. Otherwise the periodic-reminder text is used,
            // including the last update date in dd.MM.yyyy format or the note that no update has
            // run yet.
            if ((FunktionenCore.StammdatenServerResponse != null) && (FunktionenCore.StammdatenServerResponse.StammdatenUpdatePruefung == SOLRATIA.StammdatenServer.StammdatenUpdatePruefungsErgebnisEnum.StammdatenUpdateAvailable))
            {
                stammdatenHinweisForm.lblInfo.Text += string.Format(StringHelper.FormatProvider, "Es sind neue Stammdaten für {0} verfügbar.<br><br>", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
                stammdatenHinweisForm.lblInfo.Text += "Wollen Sie die Stammdaten jetzt aktualisieren?";
                stammdatenHinweisForm.cmdEinstellungen.Visible = false;
            }
            else
            {
                stammdatenHinweisForm.lblInfo.Text += string.Format(StringHelper.FormatProvider, "Sie haben angegeben, dass {0} Sie in regelmäßigen Abständen ", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
                stammdatenHinweisForm.lblInfo.Text += "auf das Aktualisieren der Stammdaten hinweisen soll.<br><br>";

                if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm.HasValue)
                {
                    stammdatenHinweisForm.lblInfo.Text += "Die Aktualisierung wurde noch nie ausgeführt.<br><br>";
                }
                else
                {
                    stammdatenHinweisForm.lblInfo.Text += string.Format(StringHelper.FormatProvider, "Die Aktualisierung wurde zuletzt am {0:dd.MM.yyyy} ausgeführt.<br><br>", FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm);
                }
                stammdatenHinweisForm.lblInfo.Text += "Wollen Sie die Stammdaten jetzt aktualisieren?";
            }

            // The dialog is shown without an owner window.
            DialogResult diagResult = stammdatenHinweisForm.ShowDialog();

            // The time of the reminder is recorded and saved whatever the user answers. A failed
            // save is shown and logged but does not stop the handling of the answer.
            FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateZuletztAm = DateTime.Now;
            string fehler;
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.SetAllgemein(string.Empty, out fehler))
            {
                MsgBox.Show(Hauptformular, fehler, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Konfiguration speichern", fehler);
                FunktionenCore.ProgrammLogger.Warn(fehler);
            }

            // Yes sets the out flag and opens the master-data menu. OK opens the settings at the
            // master-data update area. Any other result ends the method without further action.
            if (diagResult == DialogResult.Yes)
            {
                stammdatenAktualisieren = true;
                MenueSteuerung(MenueAuswahlEnum.Stammdaten);
                return;
            }

            if (diagResult == DialogResult.OK)
            {
                EinstellungenAnzeigen(EinstellungsBereich.StammdatenUpdate, false);
            }
        }

        /// <summary>
        /// Builds a four-step wizard: select, configure, configure fallback, and done. The form for
        /// the first step depends on the variant, and the two middle steps carry a null form. The
        /// given certificate is wrapped as the certificate to change. The old and new snapshots
        /// each get their own new Zertifikat with the current configuration and proxy, and
        /// KopiereVersandDaten then fills each one from the given certificate.
        /// </summary>
        public void VersandArtAendern(Zertifikat zuAenderndesZertifikat)
        {
            Versand versand = new Versand
            {
                VersandArtFormulare = new List<VersandArtUnterFormular>
                {
                    FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVarianteEnum.Annahmestelle
                        ? new VersandArtUnterFormular {Formular = new VersandArtLeForm(), Index = VersandArtEnum.VersandArtAuswaehlen}
                        : new VersandArtUnterFormular {Formular = new VersandArtAgForm(), Index = VersandArtEnum.VersandArtAuswaehlen},

                    new VersandArtUnterFormular {Formular = null, Index = VersandArtEnum.VersandArtKonfigurieren},
                    new VersandArtUnterFormular {Formular = null, Index = VersandArtEnum.ErsatzVerfahrenKonfigurieren},
                    new VersandArtUnterFormular {Formular = new VersandArtAendernFertigForm(), Index = VersandArtEnum.Fertig},
                }
            };

            versand.ZuAenderndesZertifikat = new Versand.VersandDaten {Zertifikat = zuAenderndesZertifikat};
            versand.AlteVersandDaten = new Versand.VersandDaten {Zertifikat = new Zertifikat(FunktionenCore.Konfiguration) {ProxyKonfiguration = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration}};

            Versand vsa = versand;

            vsa.AlteVersandDaten.Zertifikat = new Zertifikat(FunktionenCore.Konfiguration) {ProxyKonfiguration = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration};
            KopiereVersandDaten(vsa.ZuAenderndesZertifikat, vsa.AlteVersandDaten);

            vsa.NeueVersandDaten = new Versand.VersandDaten {Zertifikat = new Zertifikat(FunktionenCore.Konfiguration) {ProxyKonfiguration = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration}};
            vsa.NeueVersandDaten.Zertifikat = new Zertifikat(FunktionenCore.Konfiguration) {ProxyKonfiguration = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration};
            KopiereVersandDaten(vsa.ZuAenderndesZertifikat, vsa.NeueVersandDaten);

            VersandArtAendernForm versandArtForm = new VersandArtAendernForm(vsa);
            // The wizard starts at its first step. The form is created before this index is set,
            // and it receives the whole Versand object.
            vsa.FormularIndex = VersandArtEnum.VersandArtAuswaehlen;

            // Outside normal program start, the wizard appears in the taskbar and is centred on
            // the screen, because it is not shown as part of the main window workflow.
            if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.DakotaStarten)
            {
                versandArtForm.ShowInTaskbar = true;
                versandArtForm.StartPosition = FormStartPosition.CenterScreen;
            }

            versandArtForm.ShowDialog(Hauptformular);

            // Any result other than OK resets the settings through EinstellungenZurueckSetzen.
            // Outside normal start, the exit code is 6 on cancel and 0 on OK; under normal start
            // the exit code is left unchanged.
            if (versandArtForm.FormularErgebnis != DialogResult.OK)
            {
                if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.DakotaStarten)
                {
                    Environment.ExitCode = 6;
                }
                vsa.EinstellungenZurueckSetzen();
                return;
            }

            if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.DakotaStarten)
            {
                Environment.ExitCode = 0;
            }
        }

        /// <summary>
        /// kopiert VersandDaten
        /// </summary>
        private static void KopiereVersandDaten(Versand.VersandDaten quelle, Versand.VersandDaten ziel)
        {
            // The transfer type and certificate directory are copied first, because every branch
            // below reads the target's transfer type.
            ziel.Zertifikat.UebertragungsArt = quelle.Zertifikat.UebertragungsArt;
            ziel.Zertifikat.ZertifikatsVerzeichnis = quelle.Zertifikat.ZertifikatsVerzeichnis;

            // For Annahmestelle, an SMTP or MAPI transfer type becomes Kommunikation in the target
            // only. Later checks that read quelle still see the original type, so for such a
            // certificate the fallback-flag block below is skipped.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Annahmestelle)
            {
                //provisorisch nur Kommunikation
                if ((ziel.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.Smtp) || (ziel.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.Mapi))
                {
                    ziel.Zertifikat.UebertragungsArt = UebertragungCore.UebertragungsArtEnum.Kommunikation;
                }
            }

            // The test address is cloned, or a new empty address is used when the clone is null.
            // An empty address is then filled from the configured defaults, so the target always
            // has a test address object.
            ziel.Zertifikat.TestEmailAdresse = Helper.CloneManager.Clone(quelle.Zertifikat.TestEmailAdresse) ?? new EmailAdresse();
            if (string.IsNullOrEmpty(ziel.Zertifikat.TestEmailAdresse.Adresse))
            {
                ziel.Zertifikat.TestEmailAdresse.Adresse = FunktionenCore.KonfigurationGesamt.DefaultWerte.TestEmailAdresse.Adresse;
            }

            ziel.Zertifikat.KontaktEmailAdresse = Helper.CloneManager.Clone(quelle.Zertifikat.KontaktEmailAdresse);

            // With a Kommunikation source, each fallback flag is true if that channel has either
            // fallback settings or certificate settings. If both flags come out true, the source's
            // own flags decide. For example, only SMTP settings present gives SMTP true and MAPI
            // false, while settings for both channels take the source's two flags.
            if (quelle.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.Kommunikation)
            {
                ziel.ErsatzverfahrenSmtp = (quelle.ErsatzverfahrenSmtpEinstellungen != null) || (quelle.Zertifikat.SmtpEinstellungen != null);
                ziel.ErsatzverfahrenMapi = (quelle.ErsatzverfahrenMapiEinstellungen != null) || (quelle.Zertifikat.MapiEinstellungen != null);
                if (ziel.ErsatzverfahrenSmtp && ziel.ErsatzverfahrenMapi)
                {
                    ziel.ErsatzverfahrenSmtp = quelle.ErsatzverfahrenSmtp;
                    ziel.ErsatzverfahrenMapi = quelle.ErsatzverfahrenMapi;
                }
            }
            // Sending by mail on error is enabled only for a Kommunikation source with at least
            // one fallback channel.
            ziel.SendeImFehlerfallPerMail = (ziel.ErsatzverfahrenSmtp || ziel.ErsatzverfahrenMapi) && (quelle.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.Kommunikation);

            // Without any SMTP settings in the source, both SMTP fields of the target are cleared.
            // A Kommunikation target with SMTP fallback receives two separate clones for the
            // fallback and certificate fields, preferring the source's fallback settings over its
            // certificate settings.
            if (((quelle.Zertifikat.SmtpEinstellungen != null) || (quelle.ErsatzverfahrenSmtpEinstellungen != null)))
            {
                if ((ziel.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.Kommunikation) && (ziel.ErsatzverfahrenSmtp))
                {
                    if (quelle.ErsatzverfahrenSmtpEinstellungen != null)
                    {
                        ziel.ErsatzverfahrenSmtpEinstellungen = new Smtp {Einstellungen = Helper.CloneManager.Clone(quelle.ErsatzverfahrenSmtpEinstellungen.Einstellungen)};
                        ziel.Zertifikat.SmtpEinstellungen = new Smtp {Einstellungen = Helper.CloneManager.Clone(quelle.ErsatzverfahrenSmtpEinstellungen.Einstellungen)};
                    }
                    else if (quelle.Zertifikat.SmtpEinstellungen != null)
                    {
                        ziel.ErsatzverfahrenSmtpEinstellungen = new Smtp {Einstellungen = Helper.CloneManager.Clone(quelle.Zertifikat.SmtpEinstellungen.Einstellungen)};
                        ziel.Zertifikat.SmtpEinstellungen = new Smtp {Einstellungen = Helper.CloneManager.Clone(quelle.Zertifikat.SmtpEinstellungen.Einstellungen)};
                    }
                }
                else
                {
                    // A target whose transfer type is SMTP receives a clone of the certificate
                    // settings only, and its fallback field stays as it was. Every other case
                    // clears both fields.
                    if ((ziel.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.Smtp) && (quelle.Zertifikat.SmtpEinstellungen != null))
                    {
                        ziel.Zertifikat.SmtpEinstellungen = new Smtp {Einstellungen = Helper.CloneManager.Clone(quelle.Zertifikat.SmtpEinstellungen.Einstellungen)};
                    }
                    else
                    {
                        ziel.Zertifikat.SmtpEinstellungen = null;
                        ziel.ErsatzverfahrenSmtpEinstellungen = null;
                    }
                }
            }
            else
            {
                ziel.Zertifikat.SmtpEinstellungen = null;
                ziel.ErsatzverfahrenSmtpEinstellungen = null;
            }

            // The MAPI settings follow the same rules as SMTP: the fallback settings are preferred
            // for a Kommunikation target with MAPI fallback, certificate settings only are copied
            // for a MAPI target, and both fields are cleared otherwise.
            if (((quelle.Zertifikat.MapiEinstellungen != null) || (quelle.ErsatzverfahrenMapiEinstellungen != null)))
            {
                if ((ziel.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.Kommunikation) && (ziel.ErsatzverfahrenMapi))
                {
                    if (quelle.ErsatzverfahrenMapiEinstellungen != null)
                    {
                        ziel.ErsatzverfahrenMapiEinstellungen = new Mapi {Einstellungen = Helper.CloneManager.Clone(quelle.ErsatzverfahrenMapiEinstellungen.Einstellungen)};
                        ziel.Zertifikat.MapiEinstellungen = new Mapi {Einstellungen = Helper.CloneManager.Clone(quelle.ErsatzverfahrenMapiEinstellungen.Einstellungen)};
                    }
                    else if (quelle.Zertifikat.MapiEinstellungen != null)
                    {
                        ziel.ErsatzverfahrenMapiEinstellungen = new Mapi {Einstellungen = Helper.CloneManager.Clone(quelle.Zertifikat.MapiEinstellungen.Einstellungen)};
                        ziel.Zertifikat.MapiEinstellungen = new Mapi {Einstellungen = Helper.CloneManager.Clone(quelle.Zertifikat.MapiEinstellungen.Einstellungen)};
                    }
                }
                else
                {
                    if ((ziel.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.Mapi) && (quelle.Zertifikat.MapiEinstellungen != null))
                    {
                        ziel.Zertifikat.MapiEinstellungen = new Mapi {Einstellungen = Helper.CloneManager.Clone(quelle.Zertifikat.MapiEinstellungen.Einstellungen)};
                    }
                    else
                    {
                        ziel.Zertifikat.MapiEinstellungen = null;
                        ziel.ErsatzverfahrenMapiEinstellungen = null;
                    }
                }
            }
            else
            {
                ziel.Zertifikat.MapiEinstellungen = null;
                ziel.ErsatzverfahrenMapiEinstellungen = null;
            }

            // Directory-output settings are cloned only when the source's transfer type is
            // VerzeichnisAusgabe and settings exist; otherwise they are cleared. This checks
            // quelle's type, not the possibly changed target type.
            if ((quelle.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.VerzeichnisAusgabe) && (quelle.Zertifikat.VerzeichnisAusgabeEinstellungen != null))
            {
                ziel.Zertifikat.VerzeichnisAusgabeEinstellungen = new VerzeichnisAusgabe {Einstellungen = Helper.CloneManager.Clone(quelle.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen)};
            }
            else
            {
                ziel.Zertifikat.VerzeichnisAusgabeEinstellungen = null;
            }

            // FTP settings follow the same rule as directory output, keyed on the source's FTP
            // transfer type.
            if ((quelle.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.Ftp) && (quelle.Zertifikat.FtpEinstellungen != null))
            {
                ziel.Zertifikat.FtpEinstellungen = new Ftp {Einstellungen = Helper.CloneManager.Clone(quelle.Zertifikat.FtpEinstellungen.Einstellungen)};
            }
            else
            {
                ziel.Zertifikat.FtpEinstellungen = null;
            }
        }

        /// <summary>
        /// The main panel is selected first and the child form last, so focus ends on the
        /// status-query form.
        /// </summary>
        private static void SetzeStatusAbfrage(StatusAbfrageForm statusAbfrageForm)
        {
            Hauptformular.panelMain.Select();
            statusAbfrageForm.Select();
        }

        /// <summary>
        /// The Annahmestelle variant gets its own logo and all others share one. The last-update
        /// label reads "never" in IndianRed when no date is stored; otherwise it shows the date in
        /// dd.MM.yyyy format.
        /// </summary>
        private static void SetzeStartSeite(ref StartseiteForm startseiteForm)
        {
            System.Drawing.Bitmap logoDakota = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Annahmestelle ? Properties.Resources.solratia_ag : Properties.Resources.solratia_le;
            startseiteForm.picDakota.Image = logoDakota;
            startseiteForm.lblAktivesZertifikat.Text = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Bezeichnung;
            startseiteForm.lblLetztesStammdatenUpdate.Text = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm.HasValue
                ? "Stammdatenupdate wurde noch nie ausgeführt!"
                : string.Format(StringHelper.FormatProvider, "Stammdatenupdate zuletzt ausgeführt am: {0:dd.MM.yyyy}", FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm);
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm.HasValue)
            {
                startseiteForm.lblLetztesStammdatenUpdate.ForeColor = System.Drawing.Color.IndianRed;
            }

            System.Drawing.Bitmap logoSolratia = SOLRATIA.dakota.Properties.Resources.solratia_logo;
            startseiteForm.picSolratia.Image = logoSolratia;

            // Selecting the panel, then the form, then cmdVerarbeiten leaves the keyboard focus on
            // the process button. The ref parameter is never reassigned, so the caller's reference
            // stays the same.
            Hauptformular.panelMain.Select();
            startseiteForm.Select();
            startseiteForm.cmdVerarbeiten.Select();
        }
    }
}
