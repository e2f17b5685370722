/*
 * Manages two grid views for the main window: a list of deletion-order files (the *.qit.xml files
 * in the configured Extra directory) and a list of feedback entries. For the deletion orders,
 * LiesLoeschauftragEintraege reads each file's name and last write time into LoeschauftragEintrag
 * objects kept in _loeschauftragEintraege, and FuelleLoeschAuftragsListe copies them into the
 * grid. Row check boxes then drive the selection count, the tri-state select-all box and the
 * ribbon buttons. LoeschAuftraegeBearbeiten deletes the checked files or moves them into the Daten
 * directory, re-reads the list from disk and reports the result; after a move it starts data
 * processing. The feedback view creates its form, reads its entries, fills the grid and wires the
 * ribbon, grid and check-box handlers, in that order.
 */
namespace Solratia.dakota
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;
    using C1.Win.C1Command;
    using C1.Win.C1FlexGrid;
    using C1.Win.C1Ribbon;
    using C1.Win.C1Win7Pack;
    using Solratia.dakota.Views;
    using Properties;

    public partial class DakotaGui
    {
        public partial class Loeschauftraege
        {
            /// <summary>
            /// Grid column indexes; the grid is indexed by these values, so they must match the
            /// column order of listEintraege. Explorer holds only an icon, Auswahl holds the row
            /// check box, and DateiPfad and DatumUhrzeit are helper columns that
            /// FuelleLoeschAuftragsListe hides.
            /// </summary>
            public enum Columns
            {
                Datei = 0,

                Datum = 1,

                Explorer = 2,

                Auswahl = 3,

                DateiPfad = 4,

                DatumUhrzeit = 5,
            };

            /// <summary>
            /// Recounts every checked row after any check change instead of adding or subtracting
            /// one, so AnzahlAusgewaehlteEintraege always matches the grid; later that count sets
            /// the progress bar maximum and the confirmation texts.
            /// </summary>
            private void EintragCellChecked(object sender, RowColEventArgs e)
            {
                // Both buttons start disabled and are re-enabled by any checked row, so they stay
                // off when no data row is checked.
                DakotaGui.Hauptformular.ribLoeschAuftraegeSenden.Enabled = false;
                DakotaGui.Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = false;

                AnzahlAusgewaehlteEintraege = 0;
                for (int i = LoeschAuftraegeFormular.listEintraege.Rows.Fixed; i < LoeschAuftraegeFormular.listEintraege.Rows.Count; i++)
                {
                    // The cast relies on each data row holding a bool in Auswahl, which
                    // FuelleLoeschAuftragsListe ensures by writing false into every new row.
                    if ((bool)LoeschAuftraegeFormular.listEintraege[i, (int)Columns.Auswahl] == true)
                    {
                        DakotaGui.Hauptformular.ribLoeschAuftraegeSenden.Enabled = true;
                        DakotaGui.Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = true;
                        AnzahlAusgewaehlteEintraege++;
                    }
                }

                // The flag is raised around the code-driven change of chkAlle so that the
                // select-all handler can tell this update apart from a user click.
                IgnoriereEreignis = true;
                // Only data rows are counted (Count minus Fixed). Example: with 5 data rows, 5
                // checked gives Checked, 0 gives Unchecked, and 2 gives Indeterminate.
                if (AnzahlAusgewaehlteEintraege == LoeschAuftraegeFormular.listEintraege.Rows.Count - LoeschAuftraegeFormular.listEintraege.Rows.Fixed)
                {
                    LoeschAuftraegeFormular.chkAlle.CheckState = CheckState.Checked;
                }
                else if (AnzahlAusgewaehlteEintraege == 0)
                {
                    LoeschAuftraegeFormular.chkAlle.CheckState = CheckState.Unchecked;
                }
                else
                {
                    LoeschAuftraegeFormular.chkAlle.CheckState = CheckState.Indeterminate;
                }
                IgnoriereEreignis = false;
            }

            /// <summary>
            /// Opens Windows Explorer with the row's file selected when the user left-clicks a cell
            /// in the Explorer icon column.
            /// </summary>
            private void EintragClick(object sender, MouseEventArgs e)
            {
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }

                // The grid's current Col and Row already point at the clicked cell; only the
                // Explorer column passes, and only when it lies beyond the fixed columns.
                if (LoeschAuftraegeFormular.listEintraege.Col <= LoeschAuftraegeFormular.listEintraege.Cols.Fixed ||
                    LoeschAuftraegeFormular.listEintraege.Col != (int)Columns.Explorer)
                {
                    return;
                }

                try
                {
                    // The argument "/e,/select,<path>" opens Explorer with the file highlighted;
                    // the full path comes from the hidden DateiPfad column of the current row.
                    Process.Start("explorer.exe", string.Format(DakotaConstant.FormatProvider, "/e,/select,{0}", LoeschAuftraegeFormular.listEintraege[LoeschAuftraegeFormular.listEintraege.Row, (int)Columns.DateiPfad]));
                }
                catch (Exception ex)
                {
                    // The message shows the visible file name from the Datei column, not the full
                    // path, followed by the exception text.
                    string berichtText = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht im Windows-Explorer angezeigt werden! {1}", LoeschAuftraegeFormular.listEintraege[LoeschAuftraegeFormular.listEintraege.Row, (int)Columns.Datei], ex.Message);
                    MsgBox.Show(MessageBoxIcon.Exclamation, berichtText, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Datei im Windows-Explorer anzeigen", berichtText);
                }

                // Sets the current cell back to the Datei column of the same row, whether or not
                // Explorer could be started.
                LoeschAuftraegeFormular.listEintraege.Select(LoeschAuftraegeFormular.listEintraege.Row, (int)Columns.Datei);
            }

            /// <summary>
            /// Shared worker for both ribbon actions. It asks for confirmation, handles each
            /// checked row, resets the status bar, re-reads the list from disk, shows a summary,
            /// and after Senden starts data processing.
            /// </summary>
            private void LoeschAuftraegeBearbeiten(LoeschauftragAktion loeschauftragAktion)
            {
                string fehler;
                string text;

                if (loeschauftragAktion == LoeschauftragAktion.Loeschen)
                {
                    // GetSingularPlural picks the text by count. The plural text formats the count
                    // with a group separator from DakotaConstant.FormatProvider, so 1234 appears
                    // with a separator between the 1 and the 234.
                    text = Helper.GetSingularPlural(AnzahlAusgewaehlteEintraege, "Soll der markierte Löschauftrag wirklich endgültig gelöscht werden?", string.Format(DakotaConstant.FormatProvider, "Sollen die {0:#,##0} markierten Löschaufträge wirklich endgültig gelöscht werden?", AnzahlAusgewaehlteEintraege));
                }
                else
                {
                    text = Helper.GetSingularPlural(AnzahlAusgewaehlteEintraege, "Soll der markierte Löschauftrag wirklich versandt werden?", string.Format(DakotaConstant.FormatProvider, "Sollen die {0:#,##0} markierten Löschaufträge wirklich versandt werden?", AnzahlAusgewaehlteEintraege));
                }

                // Button2 (No) is the default button, so pressing Enter cancels; a No answer
                // returns before any file is touched.
                if (MsgBox.Show(DakotaGui.Hauptformular, MessageBoxIcon.Question, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, string.Format(DakotaConstant.FormatProvider, "Löschaufträge {0}", loeschauftragAktion == LoeschauftragAktion.Loeschen ? "löschen" : "versenden"), text, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }

                LoeschAuftraegeFormular.Cursor = Cursors.WaitCursor;
                DakotaGui.Hauptformular.Cursor = Cursors.WaitCursor;

                // Anzahl der nicht bearbeiteten Löschanträge
                int anzahlDefekteLoeschauftraege = 0;

                // Statusleiste formatieren
                DakotaGui.Hauptformular.lblStatus.Text = (loeschauftragAktion == LoeschauftragAktion.Loeschen) ? "lösche..." : "verschiebe...";
                DakotaGui.Hauptformular.mainProgressBar.Minimum = 0;
                // The maximum equals the selected count. Value rises at most once per checked row,
                // so it cannot pass Maximum while the count matches the grid.
                DakotaGui.Hauptformular.mainProgressBar.Maximum = AnzahlAusgewaehlteEintraege;
                DakotaGui.Hauptformular.mainProgressBar.Value = DakotaGui.Hauptformular.mainProgressBar.Minimum;
                DakotaGui.Hauptformular.mainProgressBar.Visible = true;

                // Walks the grid rows rather than _loeschauftragEintraege because sorting has
                // changed the row order; the file path is read from each row's hidden DateiPfad
                // column.
                for (int i = LoeschAuftraegeFormular.listEintraege.Rows.Fixed; i < LoeschAuftraegeFormular.listEintraege.Rows.Count; i++)
                {
                    if ((bool)LoeschAuftraegeFormular.listEintraege[i, (int)Columns.Auswahl] == true)
                    {
                        try
                        {
                            if (loeschauftragAktion == LoeschauftragAktion.Loeschen)
                            {
                                // Datei löschen
                                Helper.LoescheDatei(LoeschAuftraegeFormular.listEintraege[i, (int)Columns.DateiPfad].ToString());
                            }
                            else
                            {
                                // Datei nach Datenverzeichnis verschieben
                                try
                                {
                                    // Starts as the configured Daten directory and becomes the
                                    // full target path once the file name is appended.
                                    string datenVerzeichnis = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten;
                                    string dateiname = Path.GetFileName(LoeschAuftraegeFormular.listEintraege[i, (int)Columns.DateiPfad].ToString());
                                    // A path that yields no file name moves nothing but still
                                    // advances the progress bar below.
                                    if (!string.IsNullOrWhiteSpace(dateiname))
                                    {
                                        datenVerzeichnis = Path.Combine(datenVerzeichnis, dateiname);
                                        //Lösche eventuell vorhandene Datei im Datenverzeichnis
                                        if (!Helper.LoescheDatei(datenVerzeichnis, out fehler))
                                        {
                                            MsgBox.Show(MessageBoxIcon.Exclamation, fehler, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Löschaufträge versenden", fehler);
                                            continue;
                                        }
                                        //Verschiebe Datei
                                        File.Move(LoeschAuftraegeFormular.listEintraege[i, (int)Columns.DateiPfad].ToString(), datenVerzeichnis);
                                    }
                                }
                                catch (Exception exMove)
                                {
                                    // Move failures are reported here and do not reach the outer
                                    // catch. The message names the configured Daten directory
                                    // rather than the full target path.
                                    text = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" verschoben werden! {2}", LoeschAuftraegeFormular.listEintraege[i, (int)Columns.DateiPfad], FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, exMove.Message);
                                    MsgBox.Show(MessageBoxIcon.Exclamation, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Löschaufträge versenden", text);
                                }
                            }

                            // Progress advances once per handled row, and the status bar is
                            // refreshed so the change shows during the synchronous loop.
                            DakotaGui.Hauptformular.mainProgressBar.Value++;
                            DakotaGui.Hauptformular.mainProgressBar.StatusBar.Refresh();
                        }
                        catch
                        {
                            // Counts each row whose handling throws into this outer catch; the
                            // total is subtracted from the selected count to give the success
                            // figure.
                            anzahlDefekteLoeschauftraege++;
                        }
                    }
                }

                // Example: with 10 selected rows and 2 counted as defective, the summary reports 8
                // of 10.
                int anzahlGeloeschteLoeschauftrage = AnzahlAusgewaehlteEintraege - anzahlDefekteLoeschauftraege;

                // Löschauftragsliste neu aufbauen
                LoeschAuftraegeFormular.Cursor = Cursors.Default;
                DakotaGui.Hauptformular.Cursor = Cursors.Default;

                // Statusleiste zurücksetzen
                DakotaGui.Hauptformular.lblStatus.Text = "bereit";
                DakotaGui.Hauptformular.mainProgressBar.Visible = false;

                // The wait cursor is set again because re-reading the Extra directory can take a
                // moment after the status bar was reset.
                LoeschAuftraegeFormular.Cursor = Cursors.WaitCursor;
                DakotaGui.Hauptformular.Cursor = Cursors.WaitCursor;

                // Rebuilds _loeschauftragEintraege from disk, so deleted or moved files drop out
                // of the list. On failure the grid is not refilled and the controls are disabled.
                if (!LiesLoeschauftragEintraege(out _loeschauftragEintraege, out fehler))
                {
                    LoeschAuftraegeFormular.Cursor = Cursors.Default;
                    DakotaGui.Hauptformular.Cursor = Cursors.Default;
                    MsgBox.Show(MessageBoxIcon.Exclamation, fehler, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Löschaufträge anzeigen", fehler);

                    DisableControls();
                    return;
                }

                // Refilling writes false into every Auswahl cell, so no selection survives the
                // action.
                FuelleLoeschAuftragsListe();

                LoeschAuftraegeFormular.Cursor = Cursors.Default;
                DakotaGui.Hauptformular.Cursor = Cursors.Default;

                if (loeschauftragAktion == LoeschauftragAktion.Loeschen)
                {
                    // The verb agrees with the success count and the noun with the selected count;
                    // for example, 1 of 3 gives the singular verb and the plural noun.
                    text = string.Format(DakotaConstant.FormatProvider, "Es {0} {1:#,##0} von {2:#,##0} {3} gelöscht!", Helper.GetSingularPlural(anzahlGeloeschteLoeschauftrage, "wurde", "wurden"), anzahlGeloeschteLoeschauftrage, AnzahlAusgewaehlteEintraege, Helper.GetSingularPlural(AnzahlAusgewaehlteEintraege, "Löschauftrag", "Löschaufträge"));
                }
                else
                {
                    // Placeholder {4} is used twice to put a blank line between the summary and
                    // the note about processing.
                    text = string.Format(DakotaConstant.FormatProvider, "Es {0} {1:#,##0} von {2:#,##0} {3} in das Datenverzeichnis verschoben!{4}{4}Nach Bestätigen mit \"OK\" wird das Verarbeiten der Daten gestartet.", Helper.GetSingularPlural(anzahlGeloeschteLoeschauftrage, "wurde", "wurden"), anzahlGeloeschteLoeschauftrage, AnzahlAusgewaehlteEintraege, Helper.GetSingularPlural(AnzahlAusgewaehlteEintraege, "Löschauftrag", "Löschaufträge"), Environment.NewLine);
                }

                MsgBox.Show(MessageBoxIcon.Information, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, string.Format(DakotaConstant.FormatProvider, "Löschaufträge {0}", loeschauftragAktion == LoeschauftragAktion.Loeschen ? "löschen" : "versenden"), text);

                // Verarbeiten der Daten starten, sofern Löschaufträge nach Datenverzeichnis verschoben wurden
                if (loeschauftragAktion == LoeschauftragAktion.Senden)
                {
                    // Runs only for Senden, and only after the user has closed the summary box.
                    DakotaGui.MenueSteuerung(MenueSelection.DatenVerarbeiten);
                }
            }

            /// <summary>
            /// Deletes the checked deletion-order files through the shared worker.
            /// </summary>
            private void LoeschAuftraegeLoeschen()
            {
                // Löschauftrag-Dateien löschen
                LoeschAuftraegeBearbeiten(LoeschauftragAktion.Loeschen);
            }

            /// <summary>
            /// Ribbon handler that moves the checked files into the Daten directory.
            /// </summary>
            private void LoeschAuftraegeSendenClick(object sender, EventArgs e)
            {
                // Löschauftrag-Dateien verschieben
                LoeschAuftraegeBearbeiten(LoeschauftragAktion.Senden);
            }

            /// <summary>
            /// Ribbon handler that deletes the checked files.
            /// </summary>
            private void LoeschAuftraegeLoeschenClick(object sender, EventArgs e)
            {
                // Löschauftrag-Dateien löschen
                LoeschAuftraegeLoeschen();
            }

            /// <summary>
            /// Rebuilds the grid from _loeschauftragEintraege. LiesLoeschauftragEintraege must have
            /// filled that list first, because its Count is read without a null check.
            /// </summary>
            private void FuelleLoeschAuftragsListe()
            {
                LoeschAuftraegeFormular.Cursor = Cursors.WaitCursor;
                DakotaGui.Hauptformular.Cursor = Cursors.WaitCursor;

                // ausgeblendete Spalten
                LoeschAuftraegeFormular.listEintraege.Cols[(int)Columns.DateiPfad].Visible = false;
                LoeschAuftraegeFormular.listEintraege.Cols[(int)Columns.DatumUhrzeit].Visible = false;

                // Spalte Explorer
                LoeschAuftraegeFormular.listEintraege.Cols[(int)Columns.Explorer].Style.BackgroundImage = Resources.explorer;
                LoeschAuftraegeFormular.listEintraege.Cols[(int)Columns.Explorer].Style.BackgroundImageLayout = ImageAlignEnum.Scale;

                // Liste aktualisieren
                DisableControls();

                LoeschAuftraegeFormular.listEintraege.BeginUpdate();
                // Removes the first non-fixed row until only fixed rows remain. BeginUpdate and
                // EndUpdate keep the grid from repainting after each removal.
                while (LoeschAuftraegeFormular.listEintraege.Rows.Count > LoeschAuftraegeFormular.listEintraege.Rows.Fixed)
                {
                    LoeschAuftraegeFormular.listEintraege.Rows.Remove(LoeschAuftraegeFormular.listEintraege.Rows.Fixed);
                }
                LoeschAuftraegeFormular.listEintraege.EndUpdate();

                if (_loeschauftragEintraege.Count > 0)
                {
                    LoeschAuftraegeFormular.listEintraege.BeginUpdate();
                    // Adds one row per entry. zeile then fills them starting at row index 1.
                    LoeschAuftraegeFormular.listEintraege.Rows.Add(_loeschauftragEintraege.Count);
                    int zeile = 1;

                    foreach (LoeschauftragEintrag lea in _loeschauftragEintraege)
                    {
                        LoeschAuftraegeFormular.listEintraege[zeile, (int)Columns.Datei] = lea.Datei;
                        LoeschAuftraegeFormular.listEintraege[zeile, (int)Columns.Datum] = lea.Datum;
                        LoeschAuftraegeFormular.listEintraege[zeile, (int)Columns.Explorer] = string.Empty;
                        LoeschAuftraegeFormular.listEintraege[zeile, (int)Columns.Auswahl] = false;
                        LoeschAuftraegeFormular.listEintraege[zeile, (int)Columns.DateiPfad] = lea.DateiPfad;
                        LoeschAuftraegeFormular.listEintraege[zeile, (int)Columns.DatumUhrzeit] = lea.DatumUhrzeit;

                        zeile++;
                    }

                    LoeschAuftraegeFormular.listEintraege.Select(LoeschAuftraegeFormular.listEintraege.Rows.Fixed, (int)Columns.Datei);

                    // sortieren nach Spalte 'DatumUhrzeit' absteigend
                    LoeschAuftraegeFormular.listEintraege.Sort(SortFlags.Descending, (int)Columns.DatumUhrzeit);

                    // Selects the first data row again, because after the sort that row holds a
                    // different entry.
                    LoeschAuftraegeFormular.listEintraege.Select(LoeschAuftraegeFormular.listEintraege.Rows.Fixed, (int)Columns.Datei);
                    LoeschAuftraegeFormular.listEintraege.EndUpdate();

                    LoeschAuftraegeFormular.listEintraege.Enabled = true;
                    LoeschAuftraegeFormular.listEintraege.Enabled = true;

                    // zeile starts at 1 and only grows, so this always enables the box in this
                    // branch.
                    LoeschAuftraegeFormular.chkAlle.Enabled = (zeile > 0);
                }
                else
                {
                    // With no files, a single placeholder row carries the message. Spill merging
                    // lets the text run into the empty cells beside it, and the grid is disabled
                    // so the row cannot be clicked or checked.
                    LoeschAuftraegeFormular.listEintraege.Rows.Add(1);
                    LoeschAuftraegeFormular.listEintraege.AllowMerging = AllowMergingEnum.Spill;
                    LoeschAuftraegeFormular.listEintraege[LoeschAuftraegeFormular.listEintraege.Rows.Fixed, (int)Columns.Datei] = "Es sind keine Löschaufträge vorhanden.";

                    LoeschAuftraegeFormular.listEintraege.Enabled = false;

                    LoeschAuftraegeFormular.Cursor = Cursors.Default;
                    DakotaGui.Hauptformular.Cursor = Cursors.Default;
                }

                LoeschAuftraegeFormular.Cursor = Cursors.Default;
                DakotaGui.Hauptformular.Cursor = Cursors.Default;
            }

            /// <summary>
            /// Static reader for the top level of the Extra directory. A missing directory is not
            /// an error: it returns true with an empty list. The first failing file stops the scan
            /// and returns false with a message, and the out list keeps whatever entries were added
            /// before.
            /// </summary>
            private static bool LiesLoeschauftragEintraege(out List<LoeschauftragEintrag> loeschauftragsEintraege, out string err)
            {
                loeschauftragsEintraege = new List<LoeschauftragEintrag>();
                err = string.Empty;

                if (Directory.Exists(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra))
                {
                    try
                    {
                        // Only files matching *.qit.xml count as deletion orders; subdirectories
                        // are not searched.
                        foreach (string datei in Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, "*.qit.xml", SearchOption.TopDirectoryOnly))
                        {
                            LoeschauftragEintrag lae = new LoeschauftragEintrag(datei);

                            try
                            {
                                lae.Datei = Path.GetFileName(datei);
                            }
                            catch (Exception ex)
                            {
                                err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                                return false;
                            }

                            try
                            {
                                // Datum is a display string with day, month and year only; the
                                // full timestamp is kept separately in DatumUhrzeit for sorting.
                                lae.Datum = string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy}", File.GetLastWriteTime(datei).ToLocalTime());
                            }
                            catch (Exception ex)
                            {
                                err = string.Format(DakotaConstant.FormatProvider, "Das Datum der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                                return false;
                            }

                            try
                            {
                                // The last write time is read a second time to get the DateTime
                                // value that the hidden sort column needs.
                                lae.DatumUhrzeit = File.GetLastWriteTime(datei).ToLocalTime();
                            }
                            catch (Exception ex)
                            {
                                err = string.Format(DakotaConstant.FormatProvider, "Die Uhrzeit der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                                return false;
                            }

                            loeschauftragsEintraege.Add(lae);
                        }
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, ex.Message);
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Public count of deletion-order files, using the same pattern and top-level search as
            /// the reader. It returns 0 when the directory is missing, and also after showing a
            /// message if the search fails.
            /// </summary>
            public long ErmittleAnzahlDerLoeschAuftraege()
            {
                long result = 0;

                if (Directory.Exists(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra))
                {
                    try
                    {
                        result = Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, "*.qit.xml").Length;
                    }
                    catch (Exception ex)
                    {
                        string text = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, ex.Message);
                        MsgBox.Show(MessageBoxIcon.Exclamation, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Verzeichnis durchsuchen", text);
                    }
                }

                return result;
            }

            /// <summary>
            /// Selects the branch in LoeschAuftraegeBearbeiten: deleting the files, or moving them
            /// into the Daten directory.
            /// </summary>
            private enum LoeschauftragAktion
            {
                Loeschen = 0,
                Senden = 1,
            }
        }

        /// <summary>
        /// One grid row's data. DateiPfad is fixed by the constructor; the reader fills the other
        /// properties after construction.
        /// </summary>
        private class LoeschauftragEintrag
        {
            public LoeschauftragEintrag(string datei)
            {
                DateiPfad = datei;
            }

            public string Datei { get; set; }

            public string Datum { get; set; }

            public DateTime DatumUhrzeit { get; set; }

            public string DateiPfad { get; }
        }

        public partial class Rueckmeldungen
        {
            /// <summary>
            /// Filled through the out parameter of LiesRueckmeldungsEintraege each time
            /// SetzeRueckmeldungen runs.
            /// </summary>
            private List<RueckmeldungsEintrag> _rueckmeldungsEintraege = null;

            /// <summary>
            /// Replaced by a new form on each Anzeigen call.
            /// </summary>
            private RuckmeldungenForm RueckmeldungenFormular { get; set; } = null;

            /// <summary>
            /// Raised while code changes chkAlle so AuswahlAlleCheckStateChanged returns without
            /// touching the rows.
            /// </summary>
            private bool IgnoriereEreignis { get; set; } = false;

            /// <summary>
            /// Number of checked rows, recounted by the select-all handler.
            /// </summary>
            private int AnzahlAusgewaehlteEintraege { get; set; }

            /// <summary>
            /// Creates a fresh form, sets its title for the dv4Dakota variant, and disables both
            /// ribbon buttons until rows are checked. It then shows the ribbon tab, loads the
            /// entries, and finally selects the tab and places the form in the main panel.
            /// </summary>
            public void Anzeigen()
            {
                Cursor.Current = Cursors.WaitCursor;
                DakotaGui.Hauptformular.Cursor = Cursors.WaitCursor;

                RueckmeldungenFormular = new RuckmeldungenForm();
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.dv4Dakota)
                {
                    RueckmeldungenFormular.Text = "Entschlüsselte Dateien";
                }

                DakotaGui.Hauptformular.ribRueckMeldungenArchivieren.Enabled = false;
                DakotaGui.Hauptformular.ribRueckMeldungenLoeschen.Enabled = false;

                DakotaGui.Hauptformular.ribRueckmeldungen.Visible = true;

                // Must run after the form is created, because it uses RueckmeldungenFormular and
                // its controls.
                SetzeRueckmeldungen();

                DakotaGui.Hauptformular.SelectTab(DakotaGui.Hauptformular.ribRueckmeldungen);
                DakotaGui.SetzeFormularInHauptPanel(RueckmeldungenFormular);
            }

            /// <summary>
            /// On a read error it resets the cursor, shows the message with a caption that depends
            /// on the variant, disables the controls and returns; otherwise it fills the grid and
            /// then wires the handlers.
            /// </summary>
            private void SetzeRueckmeldungen()
            {
                RueckmeldungenFormular.Select();

                if (!LiesRueckmeldungsEintraege(out _rueckmeldungsEintraege, out string err))
                {
                    DakotaGui.Hauptformular.Cursor = Cursors.Default;
                    MsgBox.Show(MessageBoxIcon.Exclamation, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.dv2Rueckmeldung ? "Rückmeldungen" : "Dateien anzeigen", err);
                    DisableControls();
                    return;
                }

                FuelleRueckmeldungsListe();
                // Handlers are wired only after the entries were read and the grid filled
                // successfully.
                SetzeEreignisse();

                DakotaGui.Hauptformular.Cursor = Cursors.Default;
                RueckmeldungenFormular.listEintraege.Select();
            }

            /// <summary>
            /// Unchecks the select-all box under IgnoriereEreignis so its handler does not run,
            /// then disables both buttons, the box and the grid.
            /// </summary>
            private void DisableControls()
            {
                IgnoriereEreignis = true;
                RueckmeldungenFormular.chkAlle.CheckState = CheckState.Unchecked;
                IgnoriereEreignis = false;
                DakotaGui.Hauptformular.ribRueckMeldungenArchivieren.Enabled = false;
                DakotaGui.Hauptformular.ribRueckMeldungenLoeschen.Enabled = false;

                RueckmeldungenFormular.chkAlle.Enabled = false;
                RueckmeldungenFormular.listEintraege.Enabled = false;
            }

            /// <summary>
            /// Removing each handler before adding it keeps a single subscription for the ribbon
            /// clicks and the grid's MouseClick when Anzeigen runs more than once.
            /// </summary>
            private void SetzeEreignisse()
            {
                DakotaGui.Hauptformular.ribRueckMeldungenArchivieren.Click -= RueckMeldungenArchivierenClick;
                DakotaGui.Hauptformular.ribRueckMeldungenArchivieren.Click += RueckMeldungenArchivierenClick;
                DakotaGui.Hauptformular.ribRueckMeldungenLoeschen.Click -= RueckMeldungenLoeschenClick;
                DakotaGui.Hauptformular.ribRueckMeldungenLoeschen.Click += RueckMeldungenLoeschenClick;

                RueckmeldungenFormular.listEintraege.CellChecked += EintragCellChecked;
                RueckmeldungenFormular.listEintraege.MouseClick -= EintragClick;
                RueckmeldungenFormular.listEintraege.MouseClick += EintragClick;

                RueckmeldungenFormular.chkAlle.CheckStateChanged += AuswahlAlleCheckStateChanged;
            }

            /// <summary>
            /// Applies the select-all box to every data row and recounts the selection.
            /// </summary>
            private void AuswahlAlleCheckStateChanged(object sender, EventArgs e)
            {
                if (IgnoriereEreignis)
                {
                    return;
                }

                // A user cycle can reach Indeterminate, which cannot be applied to rows, so it is
                // turned into Unchecked. The flag stops this change from re-entering the handler,
                // and the loop below then unchecks all rows.
                if (RueckmeldungenFormular.chkAlle.CheckState == CheckState.Indeterminate)
                {
                    IgnoriereEreignis = true;
                    RueckmeldungenFormular.chkAlle.CheckState = CheckState.Unchecked;
                    IgnoriereEreignis = false;
                }

                AnzahlAusgewaehlteEintraege = 0;
                for (int i = RueckmeldungenFormular.listEintraege.Rows.Fixed; i < RueckmeldungenFormular.listEintraege.Rows.Count; i++)
                {
                    // Column index 4 holds the check box in this grid; each data row is set to
                    // match the box, then read back to count it.
                    RueckmeldungenFormular.listEintraege.SetCellCheck(i, 4, RueckmeldungenFormular.chkAlle.CheckState == CheckState.Checked ? CheckEnum.Checked : CheckEnum.Unchecked);
                    if ((bool)RueckmeldungenFormular.listEintraege[i, 4] == true)
                    {
                        DakotaGui.Hauptformular.ribRueckMeldungenArchivieren.Enabled = true;
                        DakotaGui.Hauptformular.ribRueckMeldungenLoeschen.Enabled = true;
                        AnzahlAusgewaehlteEintraege++;
                    }
                }

                // The final assignment covers the case where no row is checked, which the loop
                // alone would leave unchanged.
                DakotaGui.Hauptformular.ribRueckMeldungenArchivieren.Enabled = (AnzahlAusgewaehlteEintraege > 0);
                DakotaGui.Hauptformular.ribRueckMeldungenLoeschen.Enabled = (AnzahlAusgewaehlteEintraege > 0);
            }
        }
    }
}
