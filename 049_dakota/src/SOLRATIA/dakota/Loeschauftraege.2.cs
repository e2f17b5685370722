/*
 * Manages the grid of pending deletion orders, which are the *.qit.xml files in the configured
 * Extra directory. LiesLoeschauftragEintraege scans that directory into _loeschauftragEintraege,
 * and FuelleLoeschAuftragsListe rebuilds the grid from that list with the newest file first.
 * EintragCellChecked runs on each check change and keeps AnzahlAusgewaehlteEintraege, the ribbon
 * send and delete buttons and the chkAlle box in step; IgnoriereEreignis marks chkAlle changes
 * made by code. LoeschAuftraegeBearbeiten relies on that count, deletes each checked file or moves
 * it into the Daten directory, then rereads the directory and refills the grid. A left click in
 * the Explorer column opens Windows Explorer on that row's file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Formulare;
using System.Diagnostics;
using System.Collections.Generic;

namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {

        public partial class Loeschauftraege
        {

            /// <summary>
            /// Selects the mode of LoeschAuftraegeBearbeiten: Loeschen deletes each checked file,
            /// and Senden moves it into the Daten directory and then starts data processing.
            /// </summary>
            private enum LoeschauftragAktionEnum
            {
                Loeschen = 0,
                Senden = 1
            }

            /// <summary>
            /// Grid column indexes. Every grid access casts one of these values to int, so the
            /// numbers must match the column order of listEintraege. FuelleLoeschAuftragsListe
            /// hides DateiPfad and DatumUhrzeit, which serve the Explorer click, the file actions
            /// and sorting.
            /// </summary>
            public enum SpaltenLoeschAuftragEnum
            {
                Datei = 0,
                Datum = 1,
                Explorer = 2,
                /// <summary>
                /// Holds the bool check state that EintragCellChecked and LoeschAuftraegeBearbeiten
                /// cast and test for each row.
                /// </summary>
                Auswahl = 3,
                DateiPfad = 4,
                DatumUhrzeit = 5
            }

            /// <summary>
            /// Recounts all checked data rows from scratch on every check change instead of adding
            /// or subtracting one, so the count cannot drift. The ribbon buttons start disabled,
            /// and the first checked row found turns them on.
            /// </summary>
            private void EintragCellChecked(object sender, RowColEventArgs e)
            {
                Hauptformular.ribLoeschAuftraegeSenden.Enabled = false;
                Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = false;
                AnzahlAusgewaehlteEintraege = 0;
                for (int Zaehler = LoeschAuftraegeFormular.listEintraege.Rows.Fixed; Zaehler < LoeschAuftraegeFormular.listEintraege.Rows.Count; Zaehler++)
                {
                    if ((bool)LoeschAuftraegeFormular.listEintraege[Zaehler, (int)SpaltenLoeschAuftragEnum.Auswahl])
                    {
                        Hauptformular.ribLoeschAuftraegeSenden.Enabled = true;
                        Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = true;
                        AnzahlAusgewaehlteEintraege++;
                    }
                }
                // The flag is raised only while chkAlle is set from code, so chkAlle's
                // state-change handling can tell this apart from a user click. Example: with 3
                // data rows, 3 checked gives Checked, 0 gives Unchecked and 2 gives Indeterminate.
                IgnoriereEreignis = true;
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
            /// Only a left click whose current cell lies in the Explorer column does anything.
            /// Clicks in other columns and with other mouse buttons are ignored.
            /// </summary>
            private void EintragClick(object sender, MouseEventArgs e)
            {
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }

                if (LoeschAuftraegeFormular.listEintraege.Col > LoeschAuftraegeFormular.listEintraege.Cols.Fixed && LoeschAuftraegeFormular.listEintraege.Col == (int)SpaltenLoeschAuftragEnum.Explorer)
                {
                    try
                    {
                        // The /e,/select switches open Explorer on the containing folder with the
                        // file highlighted. The hidden DateiPfad column supplies the full path.
                        Process.Start("explorer.exe", string.Format(StringHelper.FormatProvider, "/e,/select,{0}", LoeschAuftraegeFormular.listEintraege[LoeschAuftraegeFormular.listEintraege.Row, (int)SpaltenLoeschAuftragEnum.DateiPfad]));
                    }
                    catch (Exception lException)
                    {
                        // If Explorer cannot be started, the warning names the file by its visible
                        // name from the Datei column, not by its path.
                        var lMessage = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht im Windows-Explorer angezeigt werden! {1}", LoeschAuftraegeFormular.listEintraege[LoeschAuftraegeFormular.listEintraege.Row, (int)SpaltenLoeschAuftragEnum.Datei], lException.Message);
                        MsgBox.Show(MessageBoxIcon.Warning, lMessage, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, @"Datei im Windows-Explorer anzeigen", lMessage);
                    }
                    // Moves the cursor back to the Datei cell of the same row, so the icon cell
                    // does not stay selected.
                    LoeschAuftraegeFormular.listEintraege.Select(LoeschAuftraegeFormular.listEintraege.Row, (int)SpaltenLoeschAuftragEnum.Datei);
                }
            }

            /// <summary>
            /// Asks for confirmation, processes every checked row, reloads the grid and reports the
            /// outcome. The row total comes from AnzahlAusgewaehlteEintraege, so that count must be
            /// current when this runs.
            /// </summary>
            private void LoeschAuftraegeBearbeiten(LoeschauftragAktionEnum loeschauftragAktion)
            {
                string lErrorMessage;

                string lMessage;
                if (loeschauftragAktion == LoeschauftragAktionEnum.Loeschen)
                {
                    // Uses the singular text for exactly one row. Otherwise the count is formatted
                    // with group separators taken from StringHelper.FormatProvider.
                    lMessage = AnzahlAusgewaehlteEintraege == 1 ? "Soll der markierte Löschauftrag wirklich endgültig gelöscht werden?" : string.Format(StringHelper.FormatProvider, "Sollen die {0:#,##0} markierten Löschaufträge wirklich endgültig gelöscht werden?", AnzahlAusgewaehlteEintraege);
                }
                else
                {
                    lMessage = AnzahlAusgewaehlteEintraege == 1 ? "Soll der markierte Löschauftrag wirklich versandt werden?" : string.Format(StringHelper.FormatProvider, "Sollen die {0:#,##0} markierten Löschaufträge wirklich versandt werden?", AnzahlAusgewaehlteEintraege);
                }

                // Button2 makes No the default, so pressing Enter cancels. Answering No returns
                // before any file is touched or any cursor is changed.
                if (MsgBox.Show(Hauptformular, MessageBoxIcon.Question, lMessage, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, string.Format(StringHelper.FormatProvider, "Löschaufträge {0}", loeschauftragAktion == LoeschauftragAktionEnum.Loeschen ? "löschen" : "versenden"), lMessage, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }
                LoeschAuftraegeFormular.Cursor = Cursors.WaitCursor;
                Hauptformular.Cursor = Cursors.WaitCursor;

                var lAnzahlFehler = 0;

                Hauptformular.lblStatus.Text = loeschauftragAktion == LoeschauftragAktionEnum.Loeschen ? @"lösche..." : @"verschiebe...";
                Hauptformular.mainProgressBar.Minimum = 0;
                // The bar advances once per processed checked row, so its maximum equals the
                // selected count.
                Hauptformular.mainProgressBar.Maximum = AnzahlAusgewaehlteEintraege;
                Hauptformular.mainProgressBar.Value = Hauptformular.mainProgressBar.Minimum;
                Hauptformular.mainProgressBar.Visible = true;

                // An exception from a plain delete reaches the outer catch and is only counted.
                // Errors in send mode are reported by the inner handlers with a message.
                for (var lZeile = LoeschAuftraegeFormular.listEintraege.Rows.Fixed; lZeile < LoeschAuftraegeFormular.listEintraege.Rows.Count; lZeile++)
                {
                    if ((bool)LoeschAuftraegeFormular.listEintraege[lZeile, (int)SpaltenLoeschAuftragEnum.Auswahl])
                    {
                        try
                        {
                            if (loeschauftragAktion == LoeschauftragAktionEnum.Loeschen)
                            {
                                Helper.LoescheDatei(LoeschAuftraegeFormular.listEintraege[lZeile, (int)SpaltenLoeschAuftragEnum.DateiPfad].ToString());
                            }
                            else
                            {
                                try
                                {
                                    // The target is the Daten directory joined with the bare file
                                    // name. For example, x.qit.xml from the Extra directory goes
                                    // to Daten\x.qit.xml.
                                    var lVerzeichnisName = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten;
                                    var lDateiName = Path.GetFileName(LoeschAuftraegeFormular.listEintraege[lZeile, (int)SpaltenLoeschAuftragEnum.DateiPfad].ToString());
                                    if (!string.IsNullOrEmpty(lDateiName))
                                    {
                                        lVerzeichnisName = Path.Combine(lVerzeichnisName, lDateiName);
                                        // Any file already at the target is removed first, because
                                        // File.Move without an overwrite option fails when the
                                        // destination exists. If that removal fails, the row is
                                        // counted as failed and continue skips its move.
                                        if (!Helper.LoescheDatei(lVerzeichnisName, out lErrorMessage))
                                        {
                                            MsgBox.Show(MessageBoxIcon.Warning, lErrorMessage, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, @"Löschaufträge versenden", lErrorMessage);
                                            lAnzahlFehler += 1;
                                            continue;
                                        }
                                        System.IO.File.Move(LoeschAuftraegeFormular.listEintraege[lZeile, (int)SpaltenLoeschAuftragEnum.DateiPfad].ToString(), lVerzeichnisName);
                                    }
                                }
                                catch (Exception lException)
                                {
                                    // Failures while building the path or during the move itself
                                    // are counted and reported with the source path and the target
                                    // directory.
                                    lAnzahlFehler += 1;
                                    lMessage = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" verschoben werden! {2}", LoeschAuftraegeFormular.listEintraege[lZeile, (int)SpaltenLoeschAuftragEnum.DateiPfad], FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, lException.Message);
                                    MsgBox.Show(MessageBoxIcon.Warning, lMessage, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, @"Löschaufträge versenden", lMessage);
                                }
                            }
                            // Refreshing the status bar redraws the bar while this loop still
                            // holds the UI thread.
                            Hauptformular.mainProgressBar.Value++;
                            Hauptformular.mainProgressBar.StatusBar.Refresh();
                        }
                        catch
                        {
                            lAnzahlFehler += 1;
                        }
                    }
                }

                // Successes are derived, not counted. For example, 5 selected rows with 2 failures
                // report 3.
                var lAnzahlErfolgreich = AnzahlAusgewaehlteEintraege - lAnzahlFehler;

                LoeschAuftraegeFormular.Cursor = Cursors.Default;
                Hauptformular.Cursor = Cursors.Default;
                Hauptformular.lblStatus.Text = @"bereit";
                Hauptformular.mainProgressBar.Visible = false;

                // The wait cursor is set again for rereading the directory.
                LoeschAuftraegeFormular.Cursor = Cursors.WaitCursor;
                Hauptformular.Cursor = Cursors.WaitCursor;

                // Replaces _loeschauftragEintraege with a fresh scan, so deleted or moved files
                // drop out of the list. On a read error the controls are disabled, and the method
                // returns before the summary and before any processing starts.
                if (!LiesLoeschauftragEintraege(out _loeschauftragEintraege, out lErrorMessage))
                {
                    LoeschAuftraegeFormular.Cursor = Cursors.Default;
                    Hauptformular.Cursor = Cursors.Default;
                    MsgBox.Show(MessageBoxIcon.Warning, lErrorMessage, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, @"Löschaufträge anzeigen", lErrorMessage);
                    DisableControls();
                    return;
                }

                FuelleLoeschAuftragsListe();

                LoeschAuftraegeFormular.Cursor = Cursors.Default;
                Hauptformular.Cursor = Cursors.Default;


                if (loeschauftragAktion == LoeschauftragAktionEnum.Loeschen)
                {
                    // The verb agrees with the success count and the noun with the selected count.
                    // For example, 1 of 3 gives "wurde" together with "Löschaufträge".
                    lMessage = string.Format(StringHelper.FormatProvider, "Es {0} {1:#,##0} von {2:#,##0} {3} gelöscht!", lAnzahlErfolgreich == 1 ? "wurde" : "wurden", lAnzahlErfolgreich, AnzahlAusgewaehlteEintraege, AnzahlAusgewaehlteEintraege == 1 ? "Löschauftrag" : "Löschaufträge");
                }
                else
                {
                    // {4} is Environment.NewLine used twice, which leaves a blank line before the
                    // note about processing.
                    lMessage = string.Format(StringHelper.FormatProvider, "Es {0} {1:#,##0} von {2:#,##0} {3} in das Datenverzeichnis verschoben!{4}{4}Nach Bestätigen mit \"OK\" wird das Verarbeiten der Daten gestartet.", lAnzahlErfolgreich == 1 ? "wurde" : "wurden", lAnzahlErfolgreich, AnzahlAusgewaehlteEintraege, AnzahlAusgewaehlteEintraege == 1 ? "Löschauftrag" : "Löschaufträge", Environment.NewLine);
                }
                MsgBox.Show(MessageBoxIcon.Information, lMessage, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, string.Format(StringHelper.FormatProvider, "Löschaufträge {0}", loeschauftragAktion == LoeschauftragAktionEnum.Loeschen ? "löschen" : "versenden"), lMessage);

                // Only in Senden mode, and only after the summary box has returned, does the code
                // switch to processing the moved files.
                if (loeschauftragAktion == LoeschauftragAktionEnum.Senden)
                {
                    MenueSteuerung(MenueAuswahlEnum.DatenVerarbeiten);
                }
            }

            /// <summary>
            /// Runs the shared routine in Loeschen mode; LoeschAuftraegeLoeschenClick goes through
            /// this method.
            /// </summary>
            private void LoeschAuftraegeLoeschen()
            {
                LoeschAuftraegeBearbeiten(LoeschauftragAktionEnum.Loeschen);
            }

            /// <summary>
            /// Ribbon handler for sending. The confirmation and all the work happen in
            /// LoeschAuftraegeBearbeiten.
            /// </summary>
            private void LoeschAuftraegeSendenClick(object sender, EventArgs e)
            {
                LoeschAuftraegeBearbeiten(LoeschauftragAktionEnum.Senden);
            }

            private void LoeschAuftraegeLoeschenClick(object sender, EventArgs e)
            {
                LoeschAuftraegeLoeschen();
            }

            /// <summary>
            /// Rebuilds the grid from _loeschauftragEintraege, so LiesLoeschauftragEintraege must
            /// have filled that list first. It starts by calling DisableControls and enables the
            /// list again only when entries exist.
            /// </summary>
            private void FuelleLoeschAuftragsListe()
            {
                LoeschAuftraegeFormular.Cursor = Cursors.WaitCursor;
                Hauptformular.Cursor = Cursors.WaitCursor;

                // The full path and the timestamp stay in hidden columns. The path serves Explorer
                // and the file actions, and the timestamp is the sort key.
                LoeschAuftraegeFormular.listEintraege.Cols[(int)SpaltenLoeschAuftragEnum.DateiPfad].Visible = false;
                LoeschAuftraegeFormular.listEintraege.Cols[(int)SpaltenLoeschAuftragEnum.DatumUhrzeit].Visible = false;
                LoeschAuftraegeFormular.listEintraege.Cols[(int)SpaltenLoeschAuftragEnum.Explorer].Style.BackgroundImage = Properties.Resources.explorer;
                LoeschAuftraegeFormular.listEintraege.Cols[(int)SpaltenLoeschAuftragEnum.Explorer].Style.BackgroundImageLayout = ImageAlignEnum.Scale;
                DisableControls();

                LoeschAuftraegeFormular.listEintraege.BeginUpdate();

                // Removing at index Rows.Fixed again and again clears every data row while keeping
                // the fixed header rows.
                while (LoeschAuftraegeFormular.listEintraege.Rows.Count > LoeschAuftraegeFormular.listEintraege.Rows.Fixed)
                {
                    LoeschAuftraegeFormular.listEintraege.Rows.Remove(LoeschAuftraegeFormular.listEintraege.Rows.Fixed);
                }

                LoeschAuftraegeFormular.listEintraege.EndUpdate();

                if (_loeschauftragEintraege.Count > 0)
                {
                    LoeschAuftraegeFormular.listEintraege.BeginUpdate();

                    // Adds one row per entry in a single call, then fills the rows in list order
                    // starting at row 1.
                    LoeschAuftraegeFormular.listEintraege.Rows.Add(_loeschauftragEintraege.Count);
                    var lZeile = 1;
                    foreach (LoeschauftragEintrag lEintrag in _loeschauftragEintraege)
                    {
                        LoeschAuftraegeFormular.listEintraege[lZeile, (int)SpaltenLoeschAuftragEnum.Datei] = lEintrag.Datei;
                        LoeschAuftraegeFormular.listEintraege[lZeile, (int)SpaltenLoeschAuftragEnum.Datum] = lEintrag.Datum;
                        LoeschAuftraegeFormular.listEintraege[lZeile, (int)SpaltenLoeschAuftragEnum.Explorer] = string.Empty;
                        // Every row starts unchecked after a rebuild.
                        LoeschAuftraegeFormular.listEintraege[lZeile, (int)SpaltenLoeschAuftragEnum.Auswahl] = false;
                        LoeschAuftraegeFormular.listEintraege[lZeile, (int)SpaltenLoeschAuftragEnum.DateiPfad] = lEintrag.DateiPfad;
                        LoeschAuftraegeFormular.listEintraege[lZeile, (int)SpaltenLoeschAuftragEnum.DatumUhrzeit] = lEintrag.DatumUhrzeit;

                        lZeile++;
                    }

                    LoeschAuftraegeFormular.listEintraege.Select(LoeschAuftraegeFormular.listEintraege.Rows.Fixed, (int)SpaltenLoeschAuftragEnum.Datei);
                    // Sorting on the hidden DateTime column puts the newest file first. Sorting
                    // the dd.MM.yyyy text would order the rows by day of month instead.
                    LoeschAuftraegeFormular.listEintraege.Sort(SortFlags.Descending, (int)SpaltenLoeschAuftragEnum.DatumUhrzeit);
                    // Selecting again after the sort puts the cursor on the top row, which now
                    // holds the newest entry.
                    LoeschAuftraegeFormular.listEintraege.Select(LoeschAuftraegeFormular.listEintraege.Rows.Fixed, (int)SpaltenLoeschAuftragEnum.Datei);

                    LoeschAuftraegeFormular.listEintraege.EndUpdate();

                    LoeschAuftraegeFormular.listEintraege.Enabled = true;
                    LoeschAuftraegeFormular.listEintraege.Enabled = true;

                    LoeschAuftraegeFormular.chkAlle.Enabled = lZeile > 0;
                }
                else
                {
                    // With no entries, a single placeholder row carries the message. Spill merging
                    // lets that text run across the empty cells to its right, and the disabled
                    // grid cannot be checked or clicked.
                    LoeschAuftraegeFormular.listEintraege.Rows.Add(1);
                    LoeschAuftraegeFormular.listEintraege.AllowMerging = AllowMergingEnum.Spill;
                    LoeschAuftraegeFormular.listEintraege[LoeschAuftraegeFormular.listEintraege.Rows.Fixed, (int)SpaltenLoeschAuftragEnum.Datei] = @"Es sind keine Löschaufträge vorhanden.";
                    LoeschAuftraegeFormular.listEintraege.Enabled = false;
                    LoeschAuftraegeFormular.Cursor = Cursors.Default;
                    Hauptformular.Cursor = Cursors.Default;
                }
                LoeschAuftraegeFormular.Cursor = Cursors.Default;
                Hauptformular.Cursor = Cursors.Default;
            }

            /// <summary>
            /// Collects one entry per *.qit.xml file directly inside the Extra directory. A missing
            /// directory is not an error: the method returns true with an empty list. The first
            /// failure on any file stops the scan and returns false with a message in err, and the
            /// entries gathered up to then stay in the list.
            /// </summary>
            private static bool LiesLoeschauftragEintraege(out List<LoeschauftragEintrag> loeschauftragsEintraege, out string err)
            {
                loeschauftragsEintraege = new List<LoeschauftragEintrag>();
                err = string.Empty;
                if (Directory.Exists(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra))
                {
                    try
                    {
                        foreach (string lDatei in Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, @"*.qit.xml", SearchOption.TopDirectoryOnly))
                        {
                            var lLoeschauftragEintrag = new LoeschauftragEintrag(lDatei);
                            try
                            {
                                lLoeschauftragEintrag.Datei = Path.GetFileName(lDatei);
                            }
                            catch (Exception lExceptionParent)
                            {
                                err = string.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", lDatei, lExceptionParent.Message);
                                return false;
                            }
                            try
                            {
                                // Builds the date text for the visible column. The same write time
                                // is stored again below as a DateTime, which is used for sorting.
                                lLoeschauftragEintrag.Datum = string.Format(StringHelper.FormatProvider, @"{0:dd.MM.yyyy}", File.GetLastWriteTime(lDatei).ToLocalTime());
                            }
                            catch (Exception lExceptionParent)
                            {
                                err = string.Format(StringHelper.FormatProvider, "Das Datum der Datei \"{0}\" kann nicht ermittelt werden! {1}", lDatei, lExceptionParent.Message);
                                return false;
                            }
                            try
                            {
                                lLoeschauftragEintrag.DatumUhrzeit = File.GetLastWriteTime(lDatei).ToLocalTime();
                            }
                            catch (Exception lExceptionParent)
                            {
                                err = string.Format(StringHelper.FormatProvider, "Die Uhrzeit der Datei \"{0}\" kann nicht ermittelt werden! {1}", lDatei, lExceptionParent.Message);
                                return false;
                            }
                            loeschauftragsEintraege.Add(lLoeschauftragEintrag);
                        }
                    }
                    catch (Exception lException)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, lException.Message);
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Counts the same *.qit.xml files as LiesLoeschauftragEintraege, in the top directory
            /// only, which is the GetFiles default. Returns 0 when the directory is missing, and
            /// also after showing a warning when the directory cannot be searched.
            /// </summary>
            public long ErmittleAnzahlDerLoeschAuftraege()
            {
                long lCount = 0;

                if (Directory.Exists(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra))
                {
                    try
                    {
                        lCount = Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, @"*.qit.xml").Length;
                    }
                    catch (Exception lException)
                    {
                        var lMessage = string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, lException.Message);
                        MsgBox.Show(MessageBoxIcon.Warning, lMessage, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, @"Verzeichnis durchsuchen", lMessage);
                    }
                }
                return lCount;
            }
        }
    }
}
