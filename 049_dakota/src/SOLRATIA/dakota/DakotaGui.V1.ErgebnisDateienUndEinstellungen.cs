/*
 * Manages two things: the list of result files (`*.erg.xml` under the configured `Extra`
 * directory) and the set of settings forms. For the result files, `LiesErgebnisDateienEintraege`
 * builds the entries that fill the grid. The shared counter `AnzahlAusgewaehlteEintraege` and the
 * guard flag `IgnoriereEreignis` keep the row checkboxes, the "all" checkbox and the ribbon
 * buttons in step. The archive and delete handlers walk the checked rows, reread the directory and
 * report how many files succeeded. For the settings, `EinstellungsFormulare` holds seven section
 * forms with their tree keys, fills them from the configuration and validates them in list order,
 * stopping at the first section that fails.
 */
using C1.C1Zip;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Datentypen;
using FunktionenCore = Solratia.dakota.FunktionenCore;
using Solratia.dakota.Views;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Solratia.dakota
{
    public partial class DakotaGui
    {
        #region Ergebnisdateien

        public partial class ErgebnisDateien
        {
            /// <summary>
            /// Column indexes of the `listEintraege` grid; the handlers cast these members to `int`
            /// to address cells, so the values must match the grid's column layout.
            /// </summary>
            public enum ResultColumn
            {
                Datei = 0,

                Datum = 1,

                Explorer = 2,

                Auswahl = 3,

                DateiPfad = 4,

                DatumUhrzeit = 5
            }

            /// <summary>
            /// Archives every checked row's file into a user-chosen zip, deleting each file after
            /// adding it, then rereads and refills the list and reports "archived and deleted n of
            /// m".
            /// </summary>
            private void ErgebnisDateienArchivierenClick(object sender, EventArgs e)
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog()
                {
                    Title = "Bitte geben Sie einen Dateinamen für das Archiv an.",
                    Filter = "Archivdatei (*.zip)|*.zip",
                    AddExtension = true,
                    CheckPathExists = true,
                    AutoUpgradeEnabled = true,
                    RestoreDirectory = true,
                    InitialDirectory = FunktionenCore.LetztesExplorerVerzeichnis
                };

                // Cancelling the dialog leaves everything untouched.
                if (saveFileDialog.ShowDialog(ErgebnisDateienFormular) != DialogResult.OK) { return; }

                ErgebnisDateienFormular.Cursor = Cursors.WaitCursor;

                // Any existing file at the chosen archive path is removed first; if that fails,
                // the handler stops before creating the archive or touching any result file.
                if (!Helper.LoescheDatei(saveFileDialog.FileName, out string err))
                {
                    var msg = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden! {1}", saveFileDialog.FileName, err);
                    MsgBox.Show(MessageBoxIcon.Exclamation, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Archivieren und löschen", msg);
                    return;
                }

                // Counts only rows whose processing threw; a `false` from the per-file delete
                // below is not counted here.
                int anzahlFehler = 0;

                C1ZipFile archive = new C1ZipFile(saveFileDialog.FileName)
                {
                    CompressionLevel = CompressionLevelEnum.DefaultCompression
                };

                Hauptformular.lblStatus.Text = "archiviere und lösche...";
                Hauptformular.mainProgressBar.Minimum = 0;
                // The maximum is the selected count, and the bar advances once for each checked
                // row that finishes without an exception, so with no errors it ends exactly at the
                // maximum.
                Hauptformular.mainProgressBar.Maximum = AnzahlAusgewaehlteEintraege;
                Hauptformular.mainProgressBar.Value = Hauptformular.mainProgressBar.Minimum;
                Hauptformular.mainProgressBar.Visible = true;

                // Starts after the fixed header rows so that only data rows are visited.
                for (int idx = ErgebnisDateienFormular.listEintraege.Rows.Fixed; idx < ErgebnisDateienFormular.listEintraege.Rows.Count; idx++)
                {
                    // The selection cell is cast directly to `bool`, so every data row must hold a
                    // bool in the `Auswahl` column.
                    if (!(bool)ErgebnisDateienFormular.listEintraege[idx, (int)ResultColumn.Auswahl]) { continue; }

                    try
                    {
                        archive.Entries.Add(ErgebnisDateienFormular.listEintraege[idx, (int)ResultColumn.DateiPfad].ToString(), 0);

                        if (!Helper.LoescheDatei(ErgebnisDateienFormular.listEintraege[idx, (int)ResultColumn.DateiPfad].ToString()))
                        {
                            archive.Entries.Extract(archive.Entries.Count - 1);
                        }

                        // Not reached when an exception is thrown, so the bar stops short by one
                        // for each failed row.
                        Hauptformular.mainProgressBar.Value++;
                        Hauptformular.mainProgressBar.StatusBar.Refresh();
                    }
                    catch
                    {
                        anzahlFehler++;
                    }
                }

                if (anzahlFehler > 0) { FunktionenCore.LetztesExplorerVerzeichnis = saveFileDialog.FileName; }

                // Empty directories left under the configured `AusgangEntschluesselt` directory
                // are removed; a failure here is only logged and does not stop the handler.
                if (!Helper.DeleteEmptyDirs(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, out err))
                {
                    FunktionenCore.ProgrammLogger.Warn(err);
                }

                // Example: 5 selected, 1 threw → 4 reported as archived and deleted out of 5.
                int anzahlArchiviertUndGeloescht = AnzahlAusgewaehlteEintraege - anzahlFehler;

                ErgebnisDateienFormular.Cursor = Cursors.Default;
                Hauptformular.lblStatus.Text = "bereit";
                Hauptformular.mainProgressBar.Visible = false;

                // The list is rebuilt from disk so that removed files vanish. If reading fails,
                // the controls are disabled and no summary message is shown.
                if (!LiesErgebnisDateienEintraege(out ergebnisDateienEintraege, out err))
                {
                    Hauptformular.Cursor = Cursors.Default;
                    MsgBox.Show(MessageBoxIcon.Exclamation, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Ergebnisdateien anzeigen", err);
                    DisableControls();
                    return;
                }

                FuelleErgebnisDateienListe();

                // `GetSingularPlural` picks the verb form from the success count and the noun form
                // from the selected count, e.g. 1 of 3 → "wurde … Ergebnisdateien".
                var msgArchivDel = string.Format(DakotaConstant.FormatProvider, "Es {0} {1:#,##0} von {2:#,##0} {3} archiviert und gelöscht!", Helper.GetSingularPlural(anzahlArchiviertUndGeloescht, "wurde", "wurden"), anzahlArchiviertUndGeloescht, AnzahlAusgewaehlteEintraege, Helper.GetSingularPlural(AnzahlAusgewaehlteEintraege, "Ergebnisdatei", "Ergebnisdateien"));

                MsgBox.Show(MessageBoxIcon.Asterisk, msgArchivDel, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Ergebnisdateien archivieren und löschen", msgArchivDel);
            }

            /// <summary>
            /// Deletes every checked row's file after a Yes/No confirmation whose default button is
            /// No, then rereads the list and reports "deleted n of m".
            /// </summary>
            private void ErgebnisDateienLoeschenClick(object sender, EventArgs e)
            {
                // The question is worded for one file or for the formatted count of several files.
                var msg = Helper.GetSingularPlural(AnzahlAusgewaehlteEintraege, "Soll die markierte Ergebnisdatei wirklich endgültig gelöscht werden?", string.Format(DakotaConstant.FormatProvider, "Sollen die {0:#,##0} markierten Ergebnisdateien wirklich endgültig gelöscht werden?", AnzahlAusgewaehlteEintraege));

                if (MsgBox.Show(Hauptformular, MessageBoxIcon.Question, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Ergebnisdateien löschen", msg, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No) { return; }

                ErgebnisDateienFormular.Cursor = Cursors.WaitCursor;

                // Counts both deletes that return `false` and rows that throw, so the success
                // count below covers every kind of failure.
                int nichtGeloescht = 0;

                Hauptformular.lblStatus.Text = "lösche...";
                Hauptformular.mainProgressBar.Minimum = 0;
                Hauptformular.mainProgressBar.Maximum = AnzahlAusgewaehlteEintraege;
                Hauptformular.mainProgressBar.Value = Hauptformular.mainProgressBar.Minimum;
                Hauptformular.mainProgressBar.Visible = true;

                for (int idx = ErgebnisDateienFormular.listEintraege.Rows.Fixed; idx < ErgebnisDateienFormular.listEintraege.Rows.Count; idx++)
                {
                    if (!(bool)ErgebnisDateienFormular.listEintraege[idx, (int)ResultColumn.Auswahl]) { continue; }

                    try
                    {
                        if (!Helper.LoescheDatei(ErgebnisDateienFormular.listEintraege[idx, (int)ResultColumn.DateiPfad].ToString()))
                        {
                            nichtGeloescht++;
                        }

                        Hauptformular.mainProgressBar.Value++;
                        Hauptformular.mainProgressBar.StatusBar.Refresh();
                    }
                    catch
                    {
                        nichtGeloescht++;
                    }
                }

                if (!Helper.DeleteEmptyDirs(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, out string err))
                {
                    FunktionenCore.ProgrammLogger.Warn(err);
                }

                // Example: 4 selected, 1 returned `false` → "3 von 4 Ergebnisdateien gelöscht".
                int anzahlGeloescht = AnzahlAusgewaehlteEintraege - nichtGeloescht;

                ErgebnisDateienFormular.Cursor = Cursors.Default;
                Hauptformular.lblStatus.Text = "bereit";
                Hauptformular.mainProgressBar.Visible = false;

                // Same rebuild as after archiving; on failure the controls are disabled and the
                // summary is skipped.
                if (!LiesErgebnisDateienEintraege(out ergebnisDateienEintraege, out err))
                {
                    Hauptformular.Cursor = Cursors.Default;
                    MsgBox.Show(MessageBoxIcon.Exclamation, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Ergebnisdateien anzeigen", err);
                    DisableControls();
                    return;
                }

                FuelleErgebnisDateienListe();

                var msgDel = string.Format(DakotaConstant.FormatProvider, "Es {0} {1:#,##0} von {2:#,##0} {3} gelöscht!", Helper.GetSingularPlural(anzahlGeloescht, "wurde", "wurden"), anzahlGeloescht, AnzahlAusgewaehlteEintraege, Helper.GetSingularPlural(AnzahlAusgewaehlteEintraege, "Ergebnisdatei", "Ergebnisdateien"));

                MsgBox.Show(MessageBoxIcon.Asterisk, msgDel, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Ergebnisdateien löschen", msgDel);
            }

            /// <summary>
            /// Runs after a row checkbox changes. It recounts the checked rows, enables both ribbon
            /// buttons only when at least one row is checked, and sets the "all" checkbox to match.
            /// </summary>
            private void EintragCellChecked(object sender, RowColEventArgs e)
            {
                // Both buttons start disabled and are re-enabled inside the loop on the first
                // checked row, so with nothing checked they stay off.
                Hauptformular.ribErgebnisDateienArchivieren.Enabled = false;
                Hauptformular.ribErgebnisDateienLoeschen.Enabled = false;
                AnzahlAusgewaehlteEintraege = 0;

                for (int idx = ErgebnisDateienFormular.listEintraege.Rows.Fixed; idx < ErgebnisDateienFormular.listEintraege.Rows.Count; idx++)
                {
                    if (!(bool)ErgebnisDateienFormular.listEintraege[idx, (int)ResultColumn.Auswahl]) { continue; }
                    Hauptformular.ribErgebnisDateienArchivieren.Enabled = true;
                    Hauptformular.ribErgebnisDateienLoeschen.Enabled = true;
                    AnzahlAusgewaehlteEintraege++;
                }

                // Setting `chkAlle` below would otherwise fire `AuswahlAlleCheckStateChanged`,
                // which would overwrite every row's checkbox.
                IgnoriereEreignis = true;

                // Data rows are `Rows.Count` minus the fixed rows. Example: 3 data rows → 3
                // checked gives Checked, 0 gives Unchecked, 1 gives Indeterminate. With no data
                // rows the first test (0 == 0) matches, so the state becomes Checked.
                if (AnzahlAusgewaehlteEintraege == ErgebnisDateienFormular.listEintraege.Rows.Count - ErgebnisDateienFormular.listEintraege.Rows.Fixed)
                {
                    ErgebnisDateienFormular.chkAlle.CheckState = CheckState.Checked;
                }
                else if (AnzahlAusgewaehlteEintraege == 0)
                {
                    ErgebnisDateienFormular.chkAlle.CheckState = CheckState.Unchecked;
                }
                else
                {
                    ErgebnisDateienFormular.chkAlle.CheckState = CheckState.Indeterminate;
                }

                IgnoriereEreignis = false;
            }

            /// <summary>
            /// A left click in the `Explorer` column opens Windows Explorer with that row's file
            /// selected; clicks anywhere else are ignored.
            /// </summary>
            private void EintragClick(object sender, MouseEventArgs e)
            {
                if (e.Button != MouseButtons.Left) { return; }

                // Clicks on or before the fixed column count are rejected before the `Explorer`
                // column test.
                if (ErgebnisDateienFormular.listEintraege.Col <= ErgebnisDateienFormular.listEintraege.Cols.Fixed) { return; }
                if (ErgebnisDateienFormular.listEintraege.Col != (int)ResultColumn.Explorer) { return; }

                try
                {
                    // `/e,/select,<path>` opens an Explorer window with the file at `DateiPfad`
                    // highlighted.
                    Process.Start("explorer.exe", string.Format(DakotaConstant.FormatProvider, "/e,/select,{0}", ErgebnisDateienFormular.listEintraege[ErgebnisDateienFormular.listEintraege.Row, (int)ResultColumn.DateiPfad]));
                }
                catch (Exception ex)
                {
                    // The error message names the file by its `Datei` column, not its full path.
                    var msg = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht im Windows-Explorer angezeigt werden! {1}", ErgebnisDateienFormular.listEintraege[ErgebnisDateienFormular.listEintraege.Row, (int)ResultColumn.Datei], ex.Message);
                    MsgBox.Show(MessageBoxIcon.Exclamation, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Datei im Windows-Explorer anzeigen", msg);
                }

                // Moves the grid cursor off the `Explorer` cell onto the `Datei` cell of the same
                // row, whether or not Explorer started.
                ErgebnisDateienFormular.listEintraege.Select(ErgebnisDateienFormular.listEintraege.Row, (int)ResultColumn.Datei);
            }

            /// <summary>
            /// Applies the "all" checkbox to every data row and recounts the selection. It returns
            /// at once while `IgnoriereEreignis` is set, so state changes made from code don't loop
            /// back here.
            /// </summary>
            private void AuswahlAlleCheckStateChanged(object sender, EventArgs e)
            {
                if (IgnoriereEreignis) { return; }

                // Indeterminate comes only from `EintragCellChecked`, which raises the guard
                // first; if it is reached here, it is turned into Unchecked under the guard so
                // this handler is not re-entered.
                if (ErgebnisDateienFormular.chkAlle.CheckState == CheckState.Indeterminate)
                {
                    IgnoriereEreignis = true;
                    ErgebnisDateienFormular.chkAlle.CheckState = CheckState.Unchecked;
                    IgnoriereEreignis = false;
                }

                AnzahlAusgewaehlteEintraege = 0;

                for (int idx = ErgebnisDateienFormular.listEintraege.Rows.Fixed; idx < ErgebnisDateienFormular.listEintraege.Rows.Count; idx++)
                {
                    // Every data row is set to match the "all" box: Checked only for Checked,
                    // otherwise Unchecked.
                    ErgebnisDateienFormular.listEintraege.SetCellCheck(idx, (int)ResultColumn.Auswahl, ErgebnisDateienFormular.chkAlle.CheckState == CheckState.Checked ? CheckEnum.Checked : CheckEnum.Unchecked);
                    if (!(bool)ErgebnisDateienFormular.listEintraege[idx, (int)ResultColumn.Auswahl]) { continue; }
                    Hauptformular.ribErgebnisDateienArchivieren.Enabled = true;
                    Hauptformular.ribErgebnisDateienLoeschen.Enabled = true;
                    AnzahlAusgewaehlteEintraege++;
                }

                // The final count decides both buttons, so they end up disabled when the box was
                // cleared.
                Hauptformular.ribErgebnisDateienArchivieren.Enabled = (AnzahlAusgewaehlteEintraege > 0);
                Hauptformular.ribErgebnisDateienLoeschen.Enabled = (AnzahlAusgewaehlteEintraege > 0);
            }

            /// <summary>
            /// Builds one entry per `*.erg.xml` file found recursively under `Extra`, with file
            /// name, date text and timestamp. It returns `false` with `err` set on the first
            /// failure of any step, and `eintraege` keeps the entries added so far. A missing
            /// directory is not an error: the result is `true` with an empty list.
            /// </summary>
            private bool LiesErgebnisDateienEintraege(out List<ErgebnisDateiEintrag> eintraege, out string err)
            {
                eintraege = new List<ErgebnisDateiEintrag>();
                err = string.Empty;

                if (Directory.Exists(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra))
                {
                    try
                    {
                        foreach (string fullFilePath in Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, "*.erg.xml", SearchOption.AllDirectories))
                        {
                            ErgebnisDateiEintrag eintrag = new ErgebnisDateiEintrag(fullFilePath);

                            try
                            {
                                eintrag.Datei = Path.GetFileName(fullFilePath);
                            }
                            catch (Exception ex)
                            {
                                err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", fullFilePath, ex.Message);
                                return false;
                            }

                            try
                            {
                                // The date text uses the `dd.MM.yyyy` pattern. `GetLastWriteTime`
                                // already yields local time, and `ToLocalTime` leaves a local
                                // value unchanged.
                                eintrag.Datum = string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy}", File.GetLastWriteTime(fullFilePath).ToLocalTime());
                            }
                            catch (Exception ex)
                            {
                                err = string.Format(DakotaConstant.FormatProvider, "Das Datum der Datei \"{0}\" kann nicht ermittelt werden! {1}", fullFilePath, ex.Message);
                                return false;
                            }

                            try
                            {
                                // The full timestamp is kept separately from the date text, for
                                // the `DatumUhrzeit` column.
                                eintrag.DatumUhrzeit = File.GetLastWriteTime(fullFilePath).ToLocalTime();
                            }
                            catch (Exception ex)
                            {
                                err = string.Format(DakotaConstant.FormatProvider, "Die Uhrzeit der Datei \"{0}\" kann nicht ermittelt werden! {1}", fullFilePath, ex.Message);
                                return false;
                            }

                            eintraege.Add(eintrag);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches failures of the directory search itself, such as access errors
                        // during `GetFiles`.
                        err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, ex.Message);
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Ermittelt die Anzahl der Ergebnisdateien
            /// </summary>
            /// <returns>Anzahl der Ergebnisdateien</returns>
            public long ErmittleAnzahlDerErgebnisdateien()
            {
                // Stays 0 when the directory is missing or the search fails; a failure shows a
                // warning box but still returns 0.
                long ergDateienAnzahl = 0;

                // Prüfung anhand des OutPut-(EXTRA)-Verzeichnis
                if (Directory.Exists(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra))
                {
                    try
                    {
                        // alle Ergebnisdateien zählen
                        ergDateienAnzahl = Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, "*.erg.xml", SearchOption.AllDirectories).Length;
                    }
                    catch (Exception ex)
                    {
                        var msg = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, ex.Message);
                        MsgBox.Show(MessageBoxIcon.Exclamation, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Verzeichnis durchsuchen", msg);
                    }
                }

                return ergDateienAnzahl;
            }
        }

        /// <summary>
        /// One grid row's data; the path is fixed at construction, while name and dates are filled
        /// in afterwards by `LiesErgebnisDateienEintraege`.
        /// </summary>
        private class ErgebnisDateiEintrag
        {
            public ErgebnisDateiEintrag(string datei)
            {
                DateiPfad = datei;
            }

            public string Datei { get; set; }

            public string Datum { get; set; }

            public DateTime DatumUhrzeit { get; set; }

            /// <summary>
            /// Get-only, so the path can only be set through the constructor.
            /// </summary>
            public string DateiPfad { get; }
        }

        #endregion

        #region Einstellungen

        /// <summary>
        /// Links a settings section to its form instance and to the key of its node in the settings
        /// tree view.
        /// </summary>
        private class EinstellungsFormular
        {
            public EinstellungsBereich Bereich { get; set; }

            public Form Formular { get; set; }

            public string TreeViewKey { get; set; }
        }

        private partial class EinstellungsFormulare
        {
            /// <summary>
            /// Write-only from outside; only this class can read the value.
            /// </summary>
            public bool ExpertenModus { private get; set; }

            public EinstellungsBereich Index { private get; set; }

            public EinstellungenForm EinstellungenHauptFormular { get; set; }

            public List<EinstellungsFormular> Formulare { get; }

            /// <summary>
            /// Creates the seven section forms once, each given `ControlValueChanged` as its change
            /// callback. The list order is the order in which sections are filled and validated.
            /// </summary>
            public EinstellungsFormulare()
            {
                Formulare = new List<EinstellungsFormular>()
                {
                    new EinstellungsFormular() { Bereich = EinstellungsBereich.Allgemein, Formular = new EinstellungenAllgemeinForm(ControlValueChanged), TreeViewKey = "keyAllgemein" },
                    new EinstellungsFormular() { Bereich = EinstellungsBereich.Verschluesseln, Formular = new EinstellungenVerschluesselnForm(ControlValueChanged), TreeViewKey = "keyVerschluesseln" },
                    new EinstellungsFormular() { Bereich = EinstellungsBereich.Entschluesseln, Formular = new EinstellungenEntschluesselnForm(ControlValueChanged), TreeViewKey = "keyEntschluesseln"},
                    new EinstellungsFormular() { Bereich = EinstellungsBereich.StammdatenUpdate, Formular = new EinstellungenStammdatenUpdateForm(ControlValueChanged), TreeViewKey = "keyStammdatenUpdate"},
                    new EinstellungsFormular() { Bereich = EinstellungsBereich.Kommunikationsserver, Formular = new EinstellungenKommunikationsserverForm(ControlValueChanged), TreeViewKey = "keyKommunikationsserver"},
                    new EinstellungsFormular() { Bereich = EinstellungsBereich.Sicherung, Formular = new EinstellungenSicherungForm(ControlValueChanged), TreeViewKey = "keySicherung"},
                    new EinstellungsFormular() { Bereich = EinstellungsBereich.WeitereEinstellungen, Formular = new EinstellungenWeitereForm(ControlValueChanged), TreeViewKey = "keyWeitereEinstellungen"}
                };
            }

            /// <summary>
            /// Lese die Einstellungen aus den Konfigurationsdateien ein und fülle die lokalen Felder ...
            /// </summary>
            internal void FuelleEinstellungen()
            {
                // Every fill method is called for every form. The Allgemein filler returns unless
                // the form is its own type, so each form is filled by the method matching its
                // type.
                foreach (EinstellungsFormular formulare in Formulare)
                {
                    FuelleEinstellungenAllgemein(formulare.Formular);
                    FuelleEinstellungenVerschluesseln(formulare.Formular);
                    FuelleEinstellungenEntschluesseln(formulare.Formular);
                    FuelleEinstellungenStammdatenUpdate(formulare.Formular);
                    FuelleEinstellungenKommunikationsserver(formulare.Formular);
                    FuelleEinstellungenSicherung(formulare.Formular);
                    FuelleEinstellungenWeitere(formulare.Formular);
                }
                // Called only after all forms are filled.
                ZeigeFormularInPanelAn();
            }

            /// <summary>
            /// Prüfe die Eingabefelder (dynamisch nach Bereich). Im Fehlerfall wird die Methode mit FALSE beendet ...
            /// </summary>
            /// <returns>Ergebnis der Prüfung</returns>
            private bool PruefeEinstellungen()
            {
                // Stays `false` if `Formulare` is empty or a section has no matching case, so the
                // result is `true` only when the last checked section passed and none failed
                // before it.
                bool pruefeEinstellungen = false;

                foreach (EinstellungsFormular formulare in Formulare)
                {
                    switch (formulare.Bereich)
                    {
                        case EinstellungsBereich.Allgemein:
                            pruefeEinstellungen = PruefeEinstellungenAllgemein(formulare.Formular);
                            break;
                        case EinstellungsBereich.Verschluesseln:
                            pruefeEinstellungen = PruefeEinstellungenVerschluesseln(formulare.Formular);
                            break;
                        case EinstellungsBereich.Entschluesseln:
                            pruefeEinstellungen = PruefeEinstellungenEntschluesseln(formulare.Formular);
                            break;
                        case EinstellungsBereich.StammdatenUpdate:
                            pruefeEinstellungen = PruefeEinstellungenStammdatenUpdate(formulare.Formular);
                            break;
                        case EinstellungsBereich.Kommunikationsserver:
                            pruefeEinstellungen = PruefeEinstellungenKommunikationsserver(formulare.Formular);
                            break;
                        case EinstellungsBereich.Sicherung:
                            pruefeEinstellungen = PruefeEinstellungenSicherung(formulare.Formular);
                            break;
                        case EinstellungsBereich.WeitereEinstellungen:
                            pruefeEinstellungen = PruefeEinstellungenWeitere(formulare.Formular);
                            break;
                    }

                    // On the first failing section the loop stops, and that section's tree node is
                    // scrolled into view and selected; later sections are not checked.
                    if (!pruefeEinstellungen)
                    {
                        // The selection is cleared before the failing node is selected again.
                        EinstellungenHauptFormular.treeView.SelectedNode = null;
                        EinstellungenHauptFormular.treeView.Nodes[formulare.TreeViewKey].EnsureVisible();
                        EinstellungenHauptFormular.treeView.SelectedNode = EinstellungenHauptFormular.treeView.Nodes[formulare.TreeViewKey];
                        break;
                    }
                }
                return pruefeEinstellungen;
            }

            private static void FuelleEinstellungenAllgemein(Form form)
            {
                // Ignores any form that is not the general settings form; `FuelleEinstellungen`
                // relies on this.
                if (!(form is EinstellungenAllgemeinForm)) { return; }

                var frm = (EinstellungenAllgemeinForm)form;
                string emailDefaultProgramm = GetDefaultMailClient(frm);

                frm.chkEmailStandardProgramm.CheckState = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.EmailStandardProgrammAnzeigen ? CheckState.Checked : CheckState.Unchecked;
                // The checkbox text names the registered default mail client, or the generic word
                // "E-Mail-Standardprogramm" when the lookup returned nothing or only white space.
                frm.chkEmailStandardProgramm.Text = string.Format(DakotaConstant.FormatProvider, "&Auf Starten von \"{0}\" hinweisen, wenn eine Nachricht übergeben wurde.", !string.IsNullOrWhiteSpace(emailDefaultProgramm) ? emailDefaultProgramm : "E-Mail-Standardprogramm");
                frm.chkVerzeichnisAusgabe.CheckState = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe ? CheckState.Checked : CheckState.Unchecked;

                // The lower limit is set before the value so that the stored day count is applied
                // against the new minimum.
                frm.udTage.Minimum = (decimal)COL_GUELTIG_BIS;
                frm.udTage.Value = Formular.SetUpDownValue(frm.udTage, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen);

                // When writing the short protocol is disabled, all the limit controls below are
                // hidden.
                frm.chkKurzprotokollBegrenzen.Visible = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;		// DDA-75
                frm.lblKurzProtokoll1.Visible = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;				// DDA-75
                frm.lblKurzProtokoll2.Visible = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;				// DDA-75
                frm.lblKurzProtokoll3.Visible = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;				// DDA-75
                frm.udKurzprotokollRestAnzahl.Visible = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;		// DDA-75
                frm.udKurzprotokollMaximaleAnzahl.Visible = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;	// DDA-75

                frm.chkKurzprotokollBegrenzen.CheckState = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen ? CheckState.Checked : CheckState.Unchecked;
                // The label and spinner controls are enabled only when the limit checkbox is
                // checked.
                frm.lblKurzProtokoll1.Enabled = frm.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
                frm.lblKurzProtokoll2.Enabled = frm.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
                frm.lblKurzProtokoll3.Enabled = frm.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
                frm.udKurzprotokollRestAnzahl.Enabled = frm.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
                frm.udKurzprotokollMaximaleAnzahl.Enabled = frm.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
                frm.udKurzprotokollRestAnzahl.Value = Formular.SetUpDownValue(frm.udKurzprotokollRestAnzahl, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl);
                frm.udKurzprotokollMaximaleAnzahl.Value = Formular.SetUpDownValue(frm.udKurzprotokollMaximaleAnzahl, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl);

                // The image directory field is filled only in the EXTRA variant; otherwise its
                // text is left as it is.
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.EXTRA)
                {
                    frm.txtImgVerzeichnis.Text = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.ImgVerzeichnis;
                }
            }

            /// <summary>
            /// Reads the default value of `HKLM\SOFTWARE\Clients\Mail`. It returns an empty string
            /// when the key or its default value is missing, or when reading throws; in the last
            /// case an information box is shown over `frm`.
            /// </summary>
            private static string GetDefaultMailClient(EinstellungenAllgemeinForm frm)
            {
                string emailProgramm = string.Empty;
                try
                {
                    using (var registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\Mail", Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree))
                    {
                        // The null-conditional guards against a missing key, since `OpenSubKey`
                        // then returns `null`.
                        if (registryKey?.GetValue(string.Empty) != null)
                        {
                            try
                            {
                                emailProgramm = registryKey.GetValue(string.Empty).ToString();
                            }
                            finally
                            {
                                registryKey.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    var msg = string.Format(DakotaConstant.FormatProvider, "Die E-Mail-Standardprogramme können nicht ermittelt werden! {0}", ex.Message);
                    MsgBox.Show(frm, MessageBoxIcon.Information, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", msg);
                }

                return emailProgramm;
            }
        }
        #endregion
    }
}
