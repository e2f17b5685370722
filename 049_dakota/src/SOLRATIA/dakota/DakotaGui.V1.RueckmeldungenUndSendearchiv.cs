/*
 * Lists the decrypted response files below the configured AusgangEntschluesselt folder and drives
 * the send-archive ribbon. Rueckmeldungen reads the files under each top-level subfolder into
 * RueckmeldungsEintrag objects and shows them in a grid, newest first. It keeps the select-all
 * checkbox and the ribbon buttons in step with the checked rows. It deletes the checked files,
 * zipping them first if asked, then rereads the folder and refills the grid. A separate counting
 * method applies the same file filter. Sendearchiv takes its folders from the active certificate,
 * sets a three-month cutoff when built, and wires and enables its ribbon buttons when shown.
 */
using C1.C1Zip;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Helper;
using Solratia.dakota.Views;
using Solratia.dakota.Views.Ribbons;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using static Solratia.dakota.FunktionenCore;

namespace Solratia.dakota
{
    #region class DakotaGui
    public partial class DakotaGui
    {
        #region class Rueckmeldungen
        /// <summary>
        /// Verwaltung der Rückmeldungen
        /// </summary>
        public partial class Rueckmeldungen
        {
            #region public enum ColumnResponse
            /// <summary>
            /// Kennzeichnung der einzelnen Spalten der Ergebnisliste
            /// </summary>
            public enum ColumnResponse
            {
                /// <summary>
                /// Die Kassennummer der rückgemeldeten Datei
                /// </summary>
                Kasse = 0,

                /// <summary>
                /// Der Dateiname der rückgemeldeten Datei
                /// </summary>
                Datei,

                /// <summary>
                /// Das Datum der rückmeldenden Datei
                /// </summary>
                Datum,

                /// <summary>
                /// Der Datei-Explorer
                /// </summary>
                Explorer,

                /// <summary>
                /// Die Auswahl der Datei, z.B. zum Löschen
                /// </summary>
                Auswahl,

                /// <summary>
                /// Der Pfad der entschlüsselten Datei (für das Archiv)
                /// </summary>
                DateiPfad,

                /// <summary>
                /// Datum und Uhrzeit der Datei (für die Sortierung)
                /// </summary>
                DatumUhrzeit
            };
            #endregion

            #region private void EintragCellChecked (object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
            /// <summary>
            /// Es wurde eine Rückmeldungszeile (de)aktiviert. 
            /// </summary>
            /// <param name="sender">Die Instanz des Aufrufers</param>
            /// <param name="e">Die Eventparameter des Aufrufers</param>
            private void EintragCellChecked(object sender, RowColEventArgs e)
            {
                // Both buttons start disabled and are switched on again inside the loop as soon as
                // one checked row is found, so they end up enabled only if at least one row is
                // checked.
                DakotaGui.Hauptformular.ribRueckMeldungenArchivieren.Enabled = false;
                DakotaGui.Hauptformular.ribRueckMeldungenLoeschen.Enabled = false;

                // The count is rebuilt from scratch on every check change rather than adjusted by
                // one. RueckMeldungenArchivierenUndLoeschen later uses it as the progress-bar
                // maximum, in its confirmation text and in its success count.
                AnzahlAusgewaehlteEintraege = 0;
                for (var i = RueckmeldungenFormular.listEintraege.Rows.Fixed; i < RueckmeldungenFormular.listEintraege.Rows.Count; i++)
                {
                    // The cast expects every data row to hold a bool in the Auswahl column.
                    // FuelleRueckmeldungsListe sets false there for each row it fills.
                    if ((bool)RueckmeldungenFormular.listEintraege[i, (int)ColumnResponse.Auswahl])
                    {
                        DakotaGui.Hauptformular.ribRueckMeldungenArchivieren.Enabled = true;
                        DakotaGui.Hauptformular.ribRueckMeldungenLoeschen.Enabled = true;
                        AnzahlAusgewaehlteEintraege++;
                    }
                }

                // IgnoriereEreignis is true only while chkAlle's state is set below. Code that
                // checks the flag can then tell this change apart from a click by the user.
                IgnoriereEreignis = true;

                // Data rows are the total rows minus the fixed header rows. Example: 5 data rows
                // with 2 checked gives Indeterminate, 5 checked gives Checked and 0 gives
                // Unchecked. With no data rows at all, 0 equals 0 and this first branch sets
                // Checked.
                if (AnzahlAusgewaehlteEintraege == RueckmeldungenFormular.listEintraege.Rows.Count - RueckmeldungenFormular.listEintraege.Rows.Fixed)
                {
                    RueckmeldungenFormular.chkAlle.CheckState = CheckState.Checked;
                }
                else if (AnzahlAusgewaehlteEintraege == 0)
                {
                    RueckmeldungenFormular.chkAlle.CheckState = CheckState.Unchecked;
                }
                else
                {
                    RueckmeldungenFormular.chkAlle.CheckState = CheckState.Indeterminate;
                }

                IgnoriereEreignis = false;
            }
            #endregion

            #region private void EintragClick (object sender, MouseEventArgs e)
            /// <summary>
            /// Es wurde eine Ergebnisliste angeklickt
            /// </summary>
            /// <param name="sender">Die Instanz des Ereignis verursachenden Objektes</param>
            /// <param name="e">Die Eventparameter des Ereignis verursachenden Objektes</param>
            private void EintragClick(object sender, MouseEventArgs e)
            {
                // Only left clicks are handled. Right and middle clicks leave the grid untouched.
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }

                // Only a click in the Explorer column does anything. The path comes from the
                // hidden DateiPfad column of the current row, not from the visible file name.
                if (RueckmeldungenFormular.listEintraege.Col > RueckmeldungenFormular.listEintraege.Cols.Fixed && RueckmeldungenFormular.listEintraege.Col == (int) ColumnResponse.Explorer)
                {
                    try
                    {
                        // The "/e,/select,<path>" arguments open Windows Explorer on the folder
                        // with that file highlighted. The Process object returned by Start is
                        // discarded.
                        _ = Process.Start("explorer.exe", string.Format(DakotaConstant.FormatProvider, "/e,/select,{0}", RueckmeldungenFormular.listEintraege[RueckmeldungenFormular.listEintraege.Row, (int) ColumnResponse.DateiPfad]));
                    }
                    catch (Exception ex)
                    {
                        // The warning names the visible file name from the Datei column, while the
                        // failed call used the full path.
                        string errorMsg =
                            string.Format
                            (
                                DakotaConstant.FormatProvider,
                                "Die Datei \"{0}\" kann nicht im Windows-Explorer angezeigt werden! {1}",
                                RueckmeldungenFormular.listEintraege[RueckmeldungenFormular.listEintraege.Row, (int)ColumnResponse.Datei],
                                ex.Message
                            );
                        _ = MsgBox.Show
                        (
                            MessageBoxIcon.Warning, 
                            errorMsg, 
                            ProgrammTitel, 
                            TaskDialogCommonIcon.Warning,
                            "Datei im Windows-Explorer anzeigen", 
                            errorMsg
                        );
                    }
                    // Afterwards the selection moves to the Kasse cell of the same row, whether or
                    // not Explorer started, so the Explorer cell is no longer the current cell.
                    _ = RueckmeldungenFormular.listEintraege.Select(RueckmeldungenFormular.listEintraege.Row, (int)ColumnResponse.Kasse);
                }
            }
            #endregion

            #region private void RueckMeldungenArchivierenUndLoeschen (bool archivieren)
            /// <summary>
            /// Archivieren, falls angefordert, und löschen
            /// </summary>
            /// <param name="archivieren">Sollen die Rückmeldedateien archiviert werden?</param>
            private void RueckMeldungenArchivierenUndLoeschen(bool archivieren)
            {
                // The dialog is created only when archiving. The later steps that use saveFileDlg
                // all sit behind the same archivieren flag.
                SaveFileDialog saveFileDlg = null;
                if (archivieren)
                {
                    // LetztesExplorerVerzeichnis is used as the start folder. After a successful
                    // archive run it is set to the chosen zip file name.
                    saveFileDlg = new SaveFileDialog
                    {
                        Title = @"Geben Sie einen Dateinamen für das Archiv an.",
                        Filter = @"Archivdatei (*.zip)|*.zip",
                        AddExtension = true,
                        CheckPathExists = true,
                        AutoUpgradeEnabled = true,
                        RestoreDirectory = true,
                        InitialDirectory = LetztesExplorerVerzeichnis
                    };

                    // Cancelling the dialog leaves every file and the grid unchanged.
                    if (saveFileDlg.ShowDialog(RueckmeldungenFormular) != DialogResult.OK)
                    {
                        return;
                    }

                    // An existing file with the chosen name is removed before the zip is created.
                    // If it cannot be removed, the whole operation stops with a warning and no
                    // response file is touched.
                    if (!Helper.Helper.LoescheDatei(saveFileDlg.FileName, out string err))
                    {
                        string msg = String.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden! {1}", saveFileDlg.FileName, err);
                        _ = MsgBox.Show
                        (
                            MessageBoxIcon.Warning, 
                            msg, 
                            ProgrammTitel,
                            TaskDialogCommonIcon.Warning,
                            "Archivieren und löschen",
                            msg
                        );
                        return;
                    }
                }
                else
                {
                    // The question uses the singular or plural form through GetSingularPlural. The
                    // plural noun is built by appending "en" to GetInstruction's result, giving
                    // "Rückmeldungen" or "Dateien".
                    string txt = Helper.Helper.GetSingularPlural(AnzahlAusgewaehlteEintraege, String.Format(DakotaConstant.FormatProvider, "Soll die markierte {0} wirklich endgültig gelöscht werden?", GetInstruction(ProgrammArgumente.DakotaVariante)), String.Format(DakotaConstant.FormatProvider, "Sollen die {0:#,##0} markierten {1} wirklich endgültig gelöscht werden?", AnzahlAusgewaehlteEintraege, GetInstruction(ProgrammArgumente.DakotaVariante) + "en"));
                    // Button2 makes "No" the default answer. Only an explicit "No" returns; any
                    // other result goes on to delete.
                    if (MsgBox.Show(DakotaGui.Hauptformular, MessageBoxIcon.Question, txt, ProgrammTitel, TaskDialogCommonIcon.Information, GetInstruction(ProgrammArgumente.DakotaVariante) + "en löschen", txt, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        return;
                    }
                }

                // Both the response form and the main form show the wait cursor. They are reset
                // after the loop and then set again for the reread.
                RueckmeldungenFormular.Cursor = Cursors.WaitCursor;
                DakotaGui.Hauptformular.Cursor = Cursors.WaitCursor;

                // errors counts only rows whose processing threw an exception.
                int errors = 0;
                C1ZipFile arch = null;
                if (archivieren)
                {
                    // The zip is created at the path just freed above, with default compression.
                    // Each selected file is added to it inside the loop, before that file is
                    // deleted.
                    arch = new C1ZipFile(saveFileDlg.FileName) { CompressionLevel = CompressionLevelEnum.DefaultCompression };
                }

                string succMsg;
                // The status label and the progress bar on the main form show the run. The bar
                // runs from 0 to the number of checked rows.
                DakotaGui.Hauptformular.lblStatus.Text = archivieren ? "archivere und lösche..." : "lösche...";
                DakotaGui.Hauptformular.mainProgressBar.Minimum = 0;
                DakotaGui.Hauptformular.mainProgressBar.Maximum = AnzahlAusgewaehlteEintraege;
                DakotaGui.Hauptformular.mainProgressBar.Value = DakotaGui.Hauptformular.mainProgressBar.Minimum;
                DakotaGui.Hauptformular.mainProgressBar.Visible = true;

                // This walks every data row and skips unchecked ones. The rows are not changed
                // during the loop, because the grid is refilled only after it.
                for (int i = RueckmeldungenFormular.listEintraege.Rows.Fixed; i < RueckmeldungenFormular.listEintraege.Rows.Count; i++)
                {
                    if (!(bool)RueckmeldungenFormular.listEintraege[i, (int)ColumnResponse.Auswahl])
                    {
                        continue;
                    }

                    try
                    {
                        if (archivieren)
                        {
                            // The full path from the hidden DateiPfad column is added, so the
                            // archived content is the file on disk, not what the grid shows.
                            arch.Entries.Add(RueckmeldungenFormular.listEintraege[i, (int)ColumnResponse.DateiPfad].ToString(), 2);
                        }

                        // A false result from LoescheDatei is not an exception, so it does not
                        // raise errors.
                        if (!Helper.Helper.LoescheDatei(RueckmeldungenFormular.listEintraege[i, (int)ColumnResponse.DateiPfad].ToString()))
                        {
                            if (archivieren)
                            {
                                // When the delete reports failure while archiving, the entry added
                                // last, at index Count - 1, is passed to Extract.
                                arch.Entries.Extract(arch.Entries.Count - 1);
                            }
                        }

                        // Wenn es die automatische Cup-Vollantwort gibt, dann löschen wir diese auch
                        if (ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Dakota30)
                        {
                            // Only the Dakota30 variant handles a companion file named
                            // "<path>.auf". It is archived and deleted together with the main
                            // file, in the same way.
                            if (true == File.Exists($"{RueckmeldungenFormular.listEintraege[i, (int)ColumnResponse.DateiPfad]}.auf"))
                            {
                                // aufbewahren?
                                if (archivieren)
                                {
                                    arch.Entries.Add($"{RueckmeldungenFormular.listEintraege[i, (int)ColumnResponse.DateiPfad]}.auf", 2);
                                }

                                // dann löschen
                                if (!Helper.Helper.LoescheDatei($"{RueckmeldungenFormular.listEintraege[i, (int)ColumnResponse.DateiPfad]}.auf"))
                                {
                                    if (archivieren)
                                    {
                                        arch.Entries.Extract(arch.Entries.Count - 1);
                                    }
                                }
                            }
                        }

                        // The progress value rises once per checked row that finished without an
                        // exception.
                        DakotaGui.Hauptformular.mainProgressBar.Value++;
                        DakotaGui.Hauptformular.mainProgressBar.StatusBar.Refresh();
                    }
                    catch
                    {
                        // An exception skips the progress step for this row and moves on to the
                        // next checked row. The loop itself never stops early.
                        errors++;
                    }
                }

                if (archivieren)
                {
                    // The full zip file name is stored and becomes InitialDirectory the next time
                    // the dialog opens.
                    LetztesExplorerVerzeichnis = saveFileDlg.FileName;
                }

                // Subfolders left empty below AusgangEntschluesselt are removed. A failure here is
                // only logged as a warning and does not stop the operation.
                if (!Helper.Helper.DeleteEmptyDirs
                (
                    KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt,
                    out string err1))
                {
                    ProgrammLogger.Warn(err1);
                }

                // Success is the selected count minus the rows that threw. Example: 4 checked rows
                // with 1 exception give 3.
                int erfolgreichGeloescht = (AnzahlAusgewaehlteEintraege - errors);

                RueckmeldungenFormular.Cursor = Cursors.Default;
                DakotaGui.Hauptformular.Cursor = Cursors.Default;
                DakotaGui.Hauptformular.lblStatus.Text = "bereit";
                DakotaGui.Hauptformular.mainProgressBar.Visible = false;

                // The folder is read again instead of dropping rows from the grid, so the display
                // matches what is actually on disk after the deletes.
                RueckmeldungenFormular.Cursor = Cursors.WaitCursor;
                DakotaGui.Hauptformular.Cursor = Cursors.WaitCursor;
                // Die Anzeige der Rückmeldedateien aktualisieren
                if (!LiesRueckmeldungsEintraege(out _rueckmeldungsEintraege, out err1))
                {
                    // On a read error the cursors are reset, a warning is shown and the controls
                    // are disabled. The method returns without a success message.
                    RueckmeldungenFormular.Cursor = Cursors.Default;
                    DakotaGui.Hauptformular.Cursor = Cursors.Default;

                    _ = MsgBox.Show(MessageBoxIcon.Warning, err1, ProgrammTitel, TaskDialogCommonIcon.Warning, ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Dakotrans30 ? "Rückmeldungen" : "Dateien anzeigen", err1);
                    DisableControls();
                    return;
                }

                // Refilling resets every Auswahl cell to false.
                FuelleRueckmeldungsListe();

                RueckmeldungenFormular.Cursor = Cursors.Default;
                DakotaGui.Hauptformular.Cursor = Cursors.Default;

                // Example for Dakotrans30 while archiving, with 3 of 4 rows done: "...3 von 4
                // Rückmeldungen archiviert und gelöscht!". GetDescription chooses the noun from
                // the selected count, not from the success count.
                succMsg = string.Format(DakotaConstant.FormatProvider, "Es {0} {1:#,##0} von {2:#,##0} {3} {4}gelöscht!", Helper.Helper.GetSingularPlural(erfolgreichGeloescht, "wurde", "wurden"), erfolgreichGeloescht, AnzahlAusgewaehlteEintraege, GetDescription(AnzahlAusgewaehlteEintraege,ProgrammArgumente.DakotaVariante), archivieren ? "archiviert und " : string.Empty);
                _ = MsgBox.Show(MessageBoxIcon.Information, succMsg, ProgrammTitel, TaskDialogCommonIcon.Information, GetInstruction(ProgrammArgumente.DakotaVariante) + "en archivieren und löschen", succMsg);
            }
            /// <summary>
            /// Gives the singular noun, "Rückmeldung" for Dakotrans30 and "Datei" for every other
            /// variant. Callers append "en" for the plural.
            /// </summary>
            private string GetInstruction(Variante.DakotaVariante dakotaVariante)
            {
                return dakotaVariante == Variante.DakotaVariante.Dakotrans30 ? "Rückmeldung" : "Datei";
            }
            /// <summary>
            /// Returns the singular noun only when count is exactly 1. Any other count, 0 included,
            /// gets the plural "Rückmeldungen" or "Dateien".
            /// </summary>
            private object GetDescription(int count, Variante.DakotaVariante dakotaVariante)
            {
                return count == 1 ? (dakotaVariante == Variante.DakotaVariante.Dakotrans30 ? "Rückmeldung" : "Datei") : (dakotaVariante == Variante.DakotaVariante.Dakotrans30 ? "Rückmeldungen" : "Dateien");
            }
            #endregion

            #region private void RueckMeldungenLoeschenClick (object sender, EventArgs e)
            /// <summary>
            /// Die ausgewählten Rückmeldungen löschen.
            /// </summary>
            /// <param name="sender">Die Instanz des Aufrufers</param>
            /// <param name="e">Die Parameter des Aufrufers</param>
            private void RueckMeldungenLoeschenClick(object sender, EventArgs e)
            {
                // Runs the shared routine without the save dialog; the user confirms with a Yes/No
                // question instead.
                RueckMeldungenArchivierenUndLoeschen(false);
            }
            #endregion

            #region private void RueckMeldungenArchivierenClick (object sender, EventArgs e)
            /// <summary>
            /// Die ausgewählten Rückmeldungen archivieren.
            /// </summary>
            /// <param name="sender">Die Instanz des Aufrufers</param>
            /// <param name="e">Die Parameter des Aufrufers</param>
            private void RueckMeldungenArchivierenClick(object sender, EventArgs e)
            {
                // Runs the shared routine with the zip save dialog; the checked files are still
                // deleted after being added.
                RueckMeldungenArchivierenUndLoeschen(true);
            }
            #endregion

            #region private void FuelleRueckmeldungsListe ()
            /// <summary>
            /// Liste der vorhandenen Rückmeldungen mit den vorher eingelesenen Daten füllen
            /// </summary>
            private void FuelleRueckmeldungsListe()
            {
                RueckmeldungenFormular.Cursor = Cursors.WaitCursor;
                DakotaGui.Hauptformular.Cursor = Cursors.WaitCursor;

                // DateiPfad and DatumUhrzeit hold data for Explorer, archiving and sorting. They
                // stay hidden from the user.
                RueckmeldungenFormular.listEintraege.Cols[(int)ColumnResponse.DateiPfad].Visible = false;
                RueckmeldungenFormular.listEintraege.Cols[(int)ColumnResponse.DatumUhrzeit].Visible = false;

                // The Explorer column shows only this scaled icon. Its cell values are set to an
                // empty string below.
                RueckmeldungenFormular.listEintraege.Cols[(int)ColumnResponse.Explorer].Style.BackgroundImage = Properties.Resources.explorer;
                RueckmeldungenFormular.listEintraege.Cols[(int)ColumnResponse.Explorer].Style.BackgroundImageLayout = ImageAlignEnum.Scale;

                // DisableControls runs before every refill.
                DisableControls();

                // Every row after the fixed header rows is removed, always at the first non-fixed
                // index, until only the fixed rows remain.
                RueckmeldungenFormular.listEintraege.BeginUpdate();
                while (RueckmeldungenFormular.listEintraege.Rows.Count > RueckmeldungenFormular.listEintraege.Rows.Fixed)
                {
                    RueckmeldungenFormular.listEintraege.Rows.Remove(RueckmeldungenFormular.listEintraege.Rows.Fixed);
                }

                RueckmeldungenFormular.listEintraege.EndUpdate();

                if (_rueckmeldungsEintraege.Count > 0)
                {
                    RueckmeldungenFormular.listEintraege.BeginUpdate();
                    // All rows are added in one call. The loop below fills them from index 1 in
                    // list order.
                    _ = RueckmeldungenFormular.listEintraege.Rows.Add(_rueckmeldungsEintraege.Count);
                    int i = 1;
                    foreach (RueckmeldungsEintrag eintrag in _rueckmeldungsEintraege)
                    {
                        RueckmeldungenFormular.listEintraege[i, (int)ColumnResponse.Kasse] = eintrag.Kasse;
                        RueckmeldungenFormular.listEintraege[i, (int)ColumnResponse.Datei] = eintrag.Datei;
                        RueckmeldungenFormular.listEintraege[i, (int)ColumnResponse.Datum] = eintrag.Datum;
                        RueckmeldungenFormular.listEintraege[i, (int)ColumnResponse.Explorer] = String.Empty;
                        RueckmeldungenFormular.listEintraege[i, (int)ColumnResponse.Auswahl] = false;
                        RueckmeldungenFormular.listEintraege[i, (int)ColumnResponse.DateiPfad] = eintrag.DateiPfad;
                        RueckmeldungenFormular.listEintraege[i, (int)ColumnResponse.DatumUhrzeit] = eintrag.DatumUhrzeit;
                        i++;
                    }

                    // The first data row is selected before the sort and again after it, so the
                    // Kasse cell of the top row ends up selected.
                    _ = RueckmeldungenFormular.listEintraege.Select(RueckmeldungenFormular.listEintraege.Rows.Fixed, (int)ColumnResponse.Kasse);
                    // Sorting descending on the hidden DateTime column puts the newest file on
                    // top. The visible Datum text holds only the day.
                    RueckmeldungenFormular.listEintraege.Sort(SortFlags.Descending, (int)ColumnResponse.DatumUhrzeit);

                    _ = RueckmeldungenFormular.listEintraege.Select(RueckmeldungenFormular.listEintraege.Rows.Fixed, (int)ColumnResponse.Kasse);

                    RueckmeldungenFormular.listEintraege.EndUpdate();

                    RueckmeldungenFormular.listEintraege.Enabled = true;
                    RueckmeldungenFormular.listEintraege.Enabled = true;
                    RueckmeldungenFormular.chkAlle.Enabled = i > 0;
                }
                else
                {
                    // With no entries, a single row carries a message in the Kasse cell. Spill
                    // merging lets the text run into the empty cells beside it, and the grid is
                    // disabled so it cannot be clicked.
                    _ = RueckmeldungenFormular.listEintraege.Rows.Add(1);
                    RueckmeldungenFormular.listEintraege.AllowMerging = AllowMergingEnum.Spill;
                    RueckmeldungenFormular.listEintraege[RueckmeldungenFormular.listEintraege.Rows.Fixed, (int)ColumnResponse.Kasse] = ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Dakotrans30 ? "Es sind keine Rückmeldungen vorhanden." : "Es sind keine entschlüsselten Dateien vorhanden.";
                    RueckmeldungenFormular.listEintraege.Enabled = false;

                    RueckmeldungenFormular.Cursor = Cursors.Default;
                    DakotaGui.Hauptformular.Cursor = Cursors.Default;
                }

                RueckmeldungenFormular.Cursor = Cursors.Default;
                DakotaGui.Hauptformular.Cursor = Cursors.Default;
            }
            #endregion

            #region private bool LiesRueckmeldungsEintraege (out List<RueckmeldungsEintrag> rueckmeldungsEintraege, out string err)
            /// <summary>
            /// Die Liste der verfügbaren Rückmeldungsdateien
            /// </summary>
            /// <param name="rueckmeldungsEintraege">Ergebnis: Liste der Rückmeldungsdateien</param>
            /// <param name="err">Ergebnis: evtl. Fehlermeldung</param>
            /// <returns>true: die Liste der Rückmeldungen wurde erfolgreich gelesen, sonst false</returns>
            private bool LiesRueckmeldungsEintraege(out List<RueckmeldungsEintrag> rueckmeldungsEintraege, out string err)
            {
                // The list and err are set before any check, so on every return path the caller
                // gets a list, possibly partly filled, and a string.
                rueckmeldungsEintraege = new List<RueckmeldungsEintrag>();
                err = string.Empty;
                // A missing folder is not an error: the result is true with an empty list.
                if (!Directory.Exists(KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt))
                {
                    return true;
                }

                try
                {
                    // Only the top-level subfolders are enumerated. Files lying directly in
                    // AusgangEntschluesselt are never listed, while each subfolder is searched
                    // recursively.
                    foreach (string subDir in Directory.GetDirectories(KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, "*", SearchOption.TopDirectoryOnly))
                    {
                        try
                        {
                            string[] rueckMeldungsDateien = Directory.GetFiles(subDir, "*", SearchOption.AllDirectories);
                            foreach (string rmDatei in rueckMeldungsDateien)
                            {
                                // ".tid.xml" and ".auf" files are skipped, case-insensitively.
                                // ErmittleAnzahlDerRueckgemeldetenDateien uses the same filter, so
                                // its count matches the rows shown here.
                                if (rmDatei.EndsWith(".tid.xml", StringComparison.OrdinalIgnoreCase) || rmDatei.EndsWith(".auf", StringComparison.OrdinalIgnoreCase))
                                {
                                    continue;
                                }

                                RueckmeldungsEintrag rmEintrag = new RueckmeldungsEintrag(rmDatei);
                                try
                                {
                                    // Kasse is the third-to-last backslash segment. Example:
                                    // "C:\a\K1\sub\f.dat" splits into 5 parts, so Kasse becomes
                                    // "K1". With 3 or fewer parts Kasse stays null.
                                    string[] tmp = rmDatei.Split('\\');
                                    if (tmp.Length > 3)
                                    {
                                        rmEintrag.Kasse = tmp[tmp.Length - 3];
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The first failure ends the whole scan with false. Entries
                                    // added up to that point remain in the out list.
                                    err = string.Format(DakotaConstant.FormatProvider, "Die Kassenart der Datei \"{0}\" kann nicht ermittelt werden! {1}", rmDatei, ex.Message);
                                    return false;
                                }

                                try
                                {
                                    rmEintrag.Datei = Path.GetFileName(rmDatei);
                                }
                                catch (Exception ex)
                                {
                                    err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", rmDatei, ex.Message);
                                    return false;
                                }

                                try
                                {
                                    // The display date is the last write time in dd.MM.yyyy form.
                                    // The full timestamp is read again below for sorting.
                                    rmEintrag.Datum = String.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy}", File.GetLastWriteTime(rmDatei).ToLocalTime());
                                }
                                catch (Exception ex)
                                {
                                    err = string.Format(DakotaConstant.FormatProvider, "Das Datum der Datei \"{0}\" kann nicht ermittelt werden! {1}", rmDatei, ex.Message);
                                    return false;
                                }

                                try
                                {
                                    rmEintrag.DatumUhrzeit = File.GetLastWriteTime(rmDatei).ToLocalTime();
                                }
                                catch (Exception ex)
                                {
                                    err = string.Format(DakotaConstant.FormatProvider, "Die Uhrzeit der Datei \"{0}\" kann nicht ermittelt werden! {1}", rmDatei, ex.Message);
                                    return false;
                                }

                                rueckmeldungsEintraege.Add(rmEintrag);
                            }
                        }
                        catch (Exception ex)
                        {
                            // An error inside one subfolder stops the scan and returns false. The
                            // remaining subfolders are not read.
                            err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", subDir, ex.Message);
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, ex.Message);
                    return false;
                }

                return true;
            }
            #endregion

            #region public long ErmittleAnzahlDerRueckgemeldetenDateien ()
            /// <summary>
            /// Es wird geprüft, ob rückgemeldete Dateien vorhanden sind.
            /// </summary>
            /// <returns>Die Anzahl der rückgemeldeten Dateien</returns>
            public long ErmittleAnzahlDerRueckgemeldetenDateien()
            {
                // The count starts at 0 and stays 0 when the folder does not exist.
                long anzahl = 0;
                if (!Directory.Exists(KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt))
                {
                    return anzahl;
                }

                try
                {
                    foreach (string subDir in Directory.GetDirectories(KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, "*", SearchOption.TopDirectoryOnly))
                    {
                        try
                        {
                            string[] rueckMeldungsDateien = Directory.GetFiles(subDir, "*", SearchOption.AllDirectories);
                            // Each file that is not a ".tid.xml" or ".auf" file counts once.
                            // LongCount keeps the running total a long.
                            anzahl += rueckMeldungsDateien.LongCount
                            (
                                datei => (!datei.EndsWith(".tid.xml", StringComparison.OrdinalIgnoreCase) && !datei.EndsWith(".auf", StringComparison.OrdinalIgnoreCase))
                            );
                        }
                        catch (Exception ex)
                        {
                            string errorMsg =
                                string.Format
                                (
                                    DakotaConstant.FormatProvider,
                                    "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}",
                                    subDir, ex.Message
                                );

                            _ = MsgBox.Show
                            (
                                MessageBoxIcon.Warning,
                                errorMsg,
                                ProgrammTitel,
                                TaskDialogCommonIcon.Warning,
                                "Verzeichnis durchsuchen",
                                errorMsg
                            );
                            // After a subfolder error the warning is shown and the loop stops. The
                            // count gathered so far is returned, not an error value.
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    string errorMsg =
                        string.Format
                        (
                            DakotaConstant.FormatProvider,
                            "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}",
                            KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt,
                            ex.Message
                        );

                    // An error while listing the top-level folders shows the same kind of warning
                    // and returns the count so far, which is 0 if no subfolder was read.
                    _ = MsgBox.Show
                    (
                        MessageBoxIcon.Warning,
                        errorMsg,
                        ProgrammTitel,
                        TaskDialogCommonIcon.Warning,
                        "Verzeichnis durchsuchen",
                        errorMsg
                    );
                }

                return anzahl;
            }
            #endregion
        }
        #endregion

        #region class RueckmeldungsEintrag
        /// <summary>
        /// Eine Rückmeldung
        /// </summary>
        private class RueckmeldungsEintrag
        {
            /// <summary>
            /// Konstruktor der Klasse
            /// </summary>
            /// <param name="datei">Der Dateiname (mit Pfad)</param>
            public RueckmeldungsEintrag(string datei)
            {
                // DateiPfad is set only here and has no setter. The other properties are filled by
                // LiesRueckmeldungsEintraege after construction.
                DateiPfad = datei;
            }

            /// <summary>
            /// Die Kasse der Rückmeldung
            /// </summary>
            public string Kasse { get; set; }

            /// <summary>
            /// Der Dateiname  der Rückmeldung
            /// </summary>
            public string Datei { get; set; }

            /// <summary>
            /// Das Datum der Rückmeldung
            /// </summary>
            public string Datum { get; set; }

            /// <summary>
            /// Das Datum inkl. Uhrzeit der Rückmeldung
            /// </summary>
            public DateTime DatumUhrzeit { get; set; }

            /// <summary>
            /// Der Pfad der Rückmeldung
            /// </summary>
            public string DateiPfad { get; }
        }
        #endregion

        #region class Sendearchiv
        /// <summary>
        /// Das Sendearchiv
        /// </summary>
        internal partial class Sendearchiv
        {
            #region Konstruktoren
            /// <summary>
            /// Konstruktor der Klasse
            /// 
            /// Es wird nach vorhandenen Archivdateien gesucht.
            /// </summary>
            public Sendearchiv()
            {
                // Without an active certificate ArchivVerzeichnis is an empty string, so the
                // Directory.Exists check in Anzeigen disables the "show folder" button.
                ArchivVerzeichnis = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null ? Path.Combine(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, "Archiv") : string.Empty;
                // Path.Combine with an empty first part returns just "VsNr", a relative path.
                VsNrVerzeichnis = Path.Combine(ArchivVerzeichnis, "VsNr");

                // The cutoff is three months before construction time and does not change while
                // the instance lives. AddMonths moves a day that does not exist in the target
                // month, such as the 31st, to that month's last day.
                DateTime ts = DateTime.Now;
                ts = ts.AddMonths(-3);
                DatumVor3Monten = ts.ToLocalTime();
            }
            #endregion

            #region Eigenschaften
            /// <summary>
            /// Das Fenster für das Sendearchiv
            /// </summary>
            private SendearchivForm SendearchivFormular { get; set; }

            /// <summary>
            /// Das Verzeichnis mit den abgeschickten Dateien
            /// </summary>
            string ArchivVerzeichnis { get; }

            /// <summary>
            /// Die Verzeichnisstruktur mit den abgeschickten Dateien
            /// </summary>
            string VsNrVerzeichnis { get; }

            /// <summary>
            /// Die Archivdateien des Sendearchivs
            /// </summary>
            List<ArchivDatei> ArchivDateien { get; set; }

            private int AnzahlDateien { get; set; }

            /// <summary>
            /// A value above 0 enables the two three-month ribbon buttons in EnableControls.
            /// </summary>
            private int AnzahlDateienAelter3Monate { get; set; }

            private DateTime DatumVor3Monten { get; }

            #endregion

            #region public void Anzeigen ()
            /// <summary>
            /// Die abgeschickten Dateien anzeigen
            /// </summary>
            public void Anzeigen()
            {
                // Each call creates a new form and places it in the main panel, replacing the one
                // shown before.
                SendearchivFormular = new SendearchivForm();

                ZeigeGroesseDesSendeArchivsAn();

                DakotaGui.Hauptformular.ribSendeArchivVerzeichnisAnzeigen.Enabled = Directory.Exists(ArchivVerzeichnis);
                // Each handler is removed before it is added, so calling Anzeigen repeatedly still
                // leaves exactly one subscription per button and one action per click.
                DakotaGui.Hauptformular.ribSendeArchivVerzeichnisAnzeigen.Click -= new EventHandler(SendeArchivVerzeichnisAnzeigenClick);
                DakotaGui.Hauptformular.ribSendeArchivVerzeichnisAnzeigen.Click += new EventHandler(SendeArchivVerzeichnisAnzeigenClick);

                DakotaGui.Hauptformular.ribSendeArchiv3MonateArchivieren.Click -= new EventHandler(SendeArchiv3MonateArchivierenClick);
                DakotaGui.Hauptformular.ribSendeArchiv3MonateArchivieren.Click += new EventHandler(SendeArchiv3MonateArchivierenClick);

                DakotaGui.Hauptformular.ribSendeArchivAlleArchivieren.Click -= new EventHandler(SendeArchivAlleArchivierenClick);
                DakotaGui.Hauptformular.ribSendeArchivAlleArchivieren.Click += new EventHandler(SendeArchivAlleArchivierenClick);

                DakotaGui.Hauptformular.ribSendeArchiv3MonateLoeschen.Click -= new EventHandler(SendeArchiv3MonateLoeschenClick);
                DakotaGui.Hauptformular.ribSendeArchiv3MonateLoeschen.Click += new EventHandler(SendeArchiv3MonateLoeschenClick);

                DakotaGui.Hauptformular.ribSendeArchivAlleLoeschen.Click -= new EventHandler(SendeArchivAlleLoeschenClick);
                DakotaGui.Hauptformular.ribSendeArchivAlleLoeschen.Click += new EventHandler(SendeArchivAlleLoeschenClick);

                DakotaGui.SetzeFormularInHauptPanel(SendearchivFormular);

                DakotaGui.Hauptformular.ribSendearchiv.Visible = true;

                // ArchivDateien must be set before EnableControls, because that method reads it to
                // enable the "all" buttons.
                ArchivDateien = ErmittleDateien();
                DakotaGui.Hauptformular.SelectTab(DakotaGui.Hauptformular.ribSendearchiv);

                EnableControls();
            }
            #endregion

            #region private void EnableControls ()
            /// <summary>
            /// The final enabled state depends only on the second group of assignments. The
            /// three-month buttons need AnzahlDateienAelter3Monate above 0. The "all" buttons need
            /// a non-null, non-empty ArchivDateien.
            /// </summary>
            private void EnableControls()
            {
                DakotaGui.Hauptformular.ribSendeArchiv3MonateArchivieren.Enabled = false;
                DakotaGui.Hauptformular.ribSendeArchivAlleArchivieren.Enabled = false;
                DakotaGui.Hauptformular.ribSendeArchiv3MonateLoeschen.Enabled = false;
                DakotaGui.Hauptformular.ribSendeArchivAlleLoeschen.Enabled = false;

                DakotaGui.Hauptformular.ribSendeArchiv3MonateArchivieren.Enabled = AnzahlDateienAelter3Monate > 0;
                DakotaGui.Hauptformular.ribSendeArchivAlleArchivieren.Enabled = ArchivDateien != null && ArchivDateien.Count > 0;
                DakotaGui.Hauptformular.ribSendeArchiv3MonateLoeschen.Enabled = AnzahlDateienAelter3Monate > 0;
                DakotaGui.Hauptformular.ribSendeArchivAlleLoeschen.Enabled = ArchivDateien != null && ArchivDateien.Count > 0;
            }
            #endregion

            #region private void SendeArchivAlleLoeschenClick(object sender, EventArgs e)
            /// <summary>
            /// Archiv löschen - alle Dateien
            /// </summary>
            /// <param name="sender">Die Instanz des Aufrufers</param>
            /// <param name="e">Die Parameter des Aufrufers</param>
            private void SendeArchivAlleLoeschenClick(object sender, EventArgs e)
            {
                // Calls the shared routine with (false, false). The three-month delete handler
                // differs only in the first argument, the archive-all handler only in the second.
                ArchivVerzeichnisArchivierenLoeschen(false, false);
            }
            #endregion

            #region private void SendeArchiv3MonateLoeschenClick(object sender, EventArgs e)
            /// <summary>
            /// Archiv löschen - 3 Monate alte Dateien
            /// </summary>
            /// <param name="sender">Die Instanz des Aufrufers</param>
            /// <param name="e">Die Parameter des Aufrufers</param>
            private void SendeArchiv3MonateLoeschenClick(object sender, EventArgs e)
            {
                ArchivVerzeichnisArchivierenLoeschen(true, false);
            }
            #endregion

            #region private void SendeArchivAlleArchivierenClick(object sender, EventArgs e)
            /// <summary>
            /// Archiv archivieren - alle Dateien
            /// </summary>
            /// <param name="sender">Die Instanz des Aufrufers</param>
            /// <param name="e">Die Parameter des Aufrufers</param>
            private void SendeArchivAlleArchivierenClick(object sender, EventArgs e)
            {
                ArchivVerzeichnisArchivierenLoeschen(false, true);
            }
            #endregion
        }
        #endregion
    }
    #endregion
}
