/*
 * Lists the files in the decrypted output directory in a grid and archives or deletes the ones the
 * user checks, and sets up the send-archive ribbon page. LiesRueckmeldungsEintraege scans that
 * directory into RueckmeldungsEintrag objects held in the shared field _rueckmeldungsEintraege,
 * and FuelleRueckmeldungsListe copies them into the grid, newest first. Checkbox clicks recount
 * the selection, which drives the ribbon buttons and the select-all box. Those buttons run
 * RueckMeldungenArchivierenUndLoeschen, which zips and/or deletes the checked files and then
 * rescans and refills the grid. Sendearchiv fixes its archive folder and a three-month cutoff when
 * constructed, and Anzeigen wires its ribbon buttons, loads the archive file list and then enables
 * the buttons.
 */
namespace SOLRATIA.dakota
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.ServiceProcess;
	using System.Windows.Forms;
	using System.Xml.Linq;
	using System.Xml.XPath;
	using C1.C1Zip;
	using C1.Win.C1Command;
	using C1.Win.C1FlexGrid;
	using C1.Win.C1FlexGrid.Classic;
	using C1.Win.C1FlexGrid.Util.BaseControls;
	using C1.Win.C1Input;
	using C1.Win.C1List;
	using C1.Win.C1Ribbon;
	using C1.Win.C1SuperTooltip;
	using C1.Win.C1Win7Pack;
	using NLog;
	using SOLRATIA.dakota.eXTra;
	using SOLRATIA.dakota.ZertifizierungsAntrag;
	using SOLRATIA.dakota.KundenServer;
	using SOLRATIA.dakota.Base64dTCoder;
	using SOLRATIA.dakota.Drucken;
	using SOLRATIA.dakota.Formulare;
	using SOLRATIA.dakota.FormulareBase;
	using SOLRATIA.dakota.FunktionenCore;
	using SOLRATIA.dakota.Konfiguration;
	using SOLRATIA.dakota.Konstanten;
	using SOLRATIA.dakota.Konto;
	using SOLRATIA.dakota.Kommunikation;
	using SOLRATIA.dakota.Uebertragung;
	using SOLRATIA.dakota.XmlModel;
	using SOLRATIA.dakota.Lokalisierung;
	using SOLRATIA.dakota.Lokalisierung.Interface;
	using SOLRATIA.dakota.ProgAdm_001.IO;
	using SOLRATIA.dakota.VerzeichnisAusgabe;
	using static FunktionenCore;
	using static FunktionenEBanf;
	using DakotaVarianteEnum = SOLRATIA.dakota.Variante.DakotaVarianteEnum;

	public partial class DakotaGui
	{
	    public partial class Rueckmeldungen
	    {
		    public Rueckmeldungen()
		    {
		    }
		
	        /// <summary>
	        /// The values are the grid column indexes, and FuelleRueckmeldungsListe writes cells by
	        /// the same literal numbers 0 to 6, so the order here and the fill order must change
	        /// together. DateiPfad and DatumUhrzeit are hidden and serve only for opening the file
	        /// and for sorting.
	        /// </summary>
	        public enum SpaltenRueckmeldungenEnum
	        {
	            Kasse = 0,
	            Datei = 1,
	            Datum = 2,
	            Explorer = 3,
	            Auswahl = 4,
	            /// <summary>versteckte Spalten</summary>
	            DateiPfad = 5,
	            DatumUhrzeit = 6
	        }
	
	        /// <summary>
	        /// Recounts every checked data row from scratch rather than adjusting a running count,
	        /// so AnzahlAusgewaehlteEintraege always matches the grid before
	        /// RueckMeldungenArchivierenUndLoeschen uses it for the confirmation text and the
	        /// progress bar maximum.
	        /// </summary>
	        void EintragCellChecked(object sender, RowColEventArgs e)
	        {
	            Hauptformular.ribRueckMeldungenArchivieren.Enabled = false;
	            Hauptformular.ribRueckMeldungenLoeschen.Enabled = false;
	            AnzahlAusgewaehlteEintraege = 0;
	            // Starts below the fixed header rows; both ribbon buttons stay disabled unless at
	            // least one row is checked.
	            for (int i = RueckmeldungenFormular.listEintraege.Rows.Fixed; i < RueckmeldungenFormular.listEintraege.Rows.Count; i++)
	            {
	                if ((bool)RueckmeldungenFormular.listEintraege[i, (int)SpaltenRueckmeldungenEnum.Auswahl])
	                {
	                    Hauptformular.ribRueckMeldungenArchivieren.Enabled = true;
	                    Hauptformular.ribRueckMeldungenLoeschen.Enabled = true;
	                    AnzahlAusgewaehlteEintraege++;
	                }
	            }
	            
	            // IgnoriereEreignis is true only while chkAlle is set from here and is reset right
	            // after.
	            IgnoriereEreignis = true;
	            
	            // Example: with 10 data rows, 10 checked gives Checked, 0 gives Unchecked and 3
	            // gives Indeterminate.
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
	
	        /// <summary>
	        /// Acts only on a left click in the Explorer column of a data row. It opens Windows
	        /// Explorer with the row's full path from the hidden DateiPfad column preselected.
	        /// </summary>
	        void EintragClick(object sender, MouseEventArgs e)
	        {
	            if (e.Button != MouseButtons.Left)
	            {
	                return;
	            }
	
	            // Clicks in the fixed columns are ignored before the column itself is checked.
	            if (RueckmeldungenFormular.listEintraege.Col <= RueckmeldungenFormular.listEintraege.Cols.Fixed)
	            {
	                return;
	            }
	
	            if (RueckmeldungenFormular.listEintraege.Col != (int)SpaltenRueckmeldungenEnum.Explorer)
	            {
	                return;
	            }
	
	            try
	            {
	                // The "/e,/select," arguments make Explorer open the containing folder with
	                // the file highlighted; the path is quoted so spaces in it are kept.
	                Process.Start("explorer.exe", string.Format(StringHelper.FormatProvider, "/e,/select,\"{0}\"", RueckmeldungenFormular.listEintraege[RueckmeldungenFormular.listEintraege.Row, (int)SpaltenRueckmeldungenEnum.DateiPfad]));
	            }
	            catch (Exception es)
	            {
	                // The message names the visible file name, not the full path, together with
	                // the exception text.
	                var err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht im Windows-Explorer angezeigt werden! {1}", RueckmeldungenFormular.listEintraege[RueckmeldungenFormular.listEintraege.Row, (int)SpaltenRueckmeldungenEnum.Datei], es.Message);
	                MsgBox.Show(MessageBoxIcon.Exclamation, 
	                    err, 
	                    ProgrammTitel, 
	                    TaskDialogCommonIcon.Warning,
	                    "Datei im Windows-Explorer anzeigen",
	                    err);
	            }
	
	            // Whether or not Explorer started, the current cell moves back to the Kasse column
	            // of the same row.
	            RueckmeldungenFormular.listEintraege.Select(RueckmeldungenFormular.listEintraege.Row, (int)SpaltenRueckmeldungenEnum.Kasse);
	        }
		
	        /// <summary>
	        /// Shared by the archive and delete buttons. With archivieren true, the user first
	        /// picks a zip file name; otherwise a yes/no confirmation is asked. Each checked row's
	        /// file is then optionally added to the zip and deleted. Empty folders are pruned, the
	        /// list is reread from disk and refilled, and a summary is shown. Cancelling the dialog
	        /// or answering No returns before any file is touched.
	        /// </summary>
	        void RueckMeldungenArchivierenUndLoeschen(bool archivieren)
	        {
	            SaveFileDialog sfd = null;
	            var err = string.Empty;
	            if (archivieren)
	            {
	                sfd = new SaveFileDialog
	                      {
	                          Title = "Geben Sie einen Dateinamen für das Archiv an.",
	                          Filter = "Archivdatei (*.zip)|*.zip",
	                          AddExtension = true,
	                          CheckPathExists = true,
	                          AutoUpgradeEnabled = true,
	                          RestoreDirectory = true,
	                          InitialDirectory = LetztesExplorerVerzeichnis,
	                      };
	                if (sfd.ShowDialog(RueckmeldungenFormular) != DialogResult.OK)
	                {
	                    return;
	                }
	                // Any existing file at the chosen name is removed first so the zip is built
	                // new. If that removal fails, the method stops with a warning and no entries
	                // are archived or deleted.
	                if (!Helper.LoescheDatei(sfd.FileName, out err))
	                {
	                    var e = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden! {1}", sfd.FileName, err);
	                    MsgBox.Show(MessageBoxIcon.Exclamation,
	                        e,
	                        ProgrammTitel,
	                        TaskDialogCommonIcon.Warning,
	                        "Archivieren und löschen",
	                        e);
	                    return;
	                }
	            }
	            else
	            {
	                // Wording depends on the count and on the variant. For example, with 3 marked
	                // entries in the EMPFANG variant it reads "Sollen die 3 markierten
	                // Rückmeldungen wirklich endgültig gelöscht werden?". The default button is
	                // No.
	                var frage = AnzahlAusgewaehlteEintraege == 1 ? string.Format(StringHelper.FormatProvider, "Soll die markierte {0} wirklich endgültig gelöscht werden?", 
	                    ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.EMPFANG ? "Rückmeldung" : "Datei") : string.Format(StringHelper.FormatProvider, "Sollen die {0:#,##0} markierten {1} wirklich endgültig gelöscht werden?", 
	                    ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.EMPFANG ? "Rückmeldungen" : "Dateien", AnzahlAusgewaehlteEintraege);
	                if (MsgBox.Show(Hauptformular, MessageBoxIcon.Question,
	                    frage, 
	                    ProgrammTitel, 
	                    TaskDialogCommonIcon.Information,
	                    ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.EMPFANG ? "Rückmeldungen" : "Dateien löschen",
	                    frage, 
	                    MessageBoxButtons.YesNo, 
	                    MessageBoxDefaultButton.Button2) == DialogResult.No)
	                {
	                    return;
	                }
	            }
	
	            RueckmeldungenFormular.Cursor = Cursors.WaitCursor;
	            Hauptformular.Cursor = Cursors.WaitCursor;
	
	            var fehler = 0;
	            // The zip object exists only in archive mode; every use of archiv below is guarded
	            // by archivieren.
	            var archiv = archivieren ? new C1ZipFile(sfd.FileName)
	                {
	                    CompressionLevel = CompressionLevelEnum.DefaultCompression
	                } : null;
	            Hauptformular.lblStatus.Text = archivieren ? "archivere und lösche..." : "lösche...";
	            Hauptformular.mainProgressBar.Minimum = 0;
	            // The bar's maximum is the number of checked rows and it advances once per row
	            // that gets through without an exception, so on errors it stops short of full.
	            Hauptformular.mainProgressBar.Maximum = AnzahlAusgewaehlteEintraege;
	            Hauptformular.mainProgressBar.Value = Hauptformular.mainProgressBar.Minimum;
	            Hauptformular.mainProgressBar.Visible = true;
	            for (int i = RueckmeldungenFormular.listEintraege.Rows.Fixed; i < RueckmeldungenFormular.listEintraege.Rows.Count; i++)
	            {
	                if ((bool)RueckmeldungenFormular.listEintraege[i, (int)SpaltenRueckmeldungenEnum.Auswahl])
	                {
	                    try
	                    {
	                        if (archivieren)
	                        {
	                            // The file is added to the zip before it is deleted, so the data
	                            // is already in the archive when the delete runs.
	                            archiv.Entries.Add(RueckmeldungenFormular.listEintraege[i, (int)SpaltenRueckmeldungenEnum.DateiPfad].ToString(), 2);
	                        }
	                        // The single & evaluates both sides, so the delete is attempted in
	                        // both modes. Only when archiving and LoescheDatei returns false is
	                        // Extract called on the entry just added, which is the last index.
	                        if (!Helper.LoescheDatei(RueckmeldungenFormular.listEintraege[i, (int)SpaltenRueckmeldungenEnum.DateiPfad].ToString()) & archivieren)
	                        {
	                            archiv.Entries.Extract(archiv.Entries.Count - 1);
	                        }
	                        // Only in the GK variant is a companion file with ".auf" appended to
	                        // the full path archived and deleted together with the main file.
	                        // LiesRueckmeldungsEintraege skips such files, so they never show up
	                        // as rows of their own.
	                        if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.GK && 
	                            File.Exists(RueckmeldungenFormular.listEintraege[i, (int)SpaltenRueckmeldungenEnum.DateiPfad] + ".auf"))
	                        {
	                            if (archivieren)
	                            {
	                                archiv.Entries.Add(RueckmeldungenFormular.listEintraege[i, (int)SpaltenRueckmeldungenEnum.DateiPfad] + ".auf", 2);
	                            }
	                            if (!Helper.LoescheDatei(RueckmeldungenFormular.listEintraege[i, (int)SpaltenRueckmeldungenEnum.DateiPfad] + ".auf") & archivieren)
	                            {
	                                archiv.Entries.Extract(archiv.Entries.Count - 1);
	                            }
	                        }
	                        Hauptformular.mainProgressBar.Value++;
	                        Hauptformular.mainProgressBar.StatusBar.Refresh();
	                    }
	                    catch
	                    {
	                        // Only exceptions are counted as failures; a delete that just returns
	                        // false does not raise fehler.
	                        fehler++;
	                    }
	                }
	            }
	
	            if (archivieren)
	            {
	                // The chosen archive path is kept in LetztesExplorerVerzeichnis, which seeds
	                // the save dialog's InitialDirectory on the next run.
	                FunktionenCore.LetztesExplorerVerzeichnis = sfd.FileName;
	            }
	
	            // Folders emptied by the deletes are removed under the decrypted output root. A
	            // failure here is only logged and does not stop the refresh.
	            if (!Helper.DeleteEmptyDirs(KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, out err))
	            {
	                ProgrammLogger.Warn(err);
	            }
	
	            // Example: 5 checked rows with one exception gives 5 - 1 = 4, reported as "4 von
	            // 5".
	            var gloescht = AnzahlAusgewaehlteEintraege - fehler;
	
	            RueckmeldungenFormular.Cursor = Cursors.Default;
	            Hauptformular.Cursor = Cursors.Default;
	            Hauptformular.lblStatus.Text = "bereit";
	            Hauptformular.mainProgressBar.Visible = false;
	
	            RueckmeldungenFormular.Cursor = Cursors.WaitCursor;
	            Hauptformular.Cursor = Cursors.WaitCursor;
	            // The list is reread from disk instead of removing rows from the grid, so files
	            // that could not be deleted reappear. On a read error the controls are disabled
	            // and the summary is not shown.
	            if (!LiesRueckmeldungsEintraege(out _rueckmeldungsEintraege, out err))
	            {
	                RueckmeldungenFormular.Cursor = Cursors.Default;
	                Hauptformular.Cursor = Cursors.Default;
	                MsgBox.Show(MessageBoxIcon.Exclamation, err, ProgrammTitel, TaskDialogCommonIcon.Warning, 
	                    ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.EMPFANG ? "Rückmeldungen" : "Dateien anzeigen", err);
	                DisableControls();
	                return;
	            }
	            FuelleRueckmeldungsListe();
	            RueckmeldungenFormular.Cursor = Cursors.Default;
	            Hauptformular.Cursor = Cursors.Default;
	            // Example: 4 of 5 in the EMPFANG variant while archiving gives "Es wurden 4 von 5
	            // Rückmeldungen archiviert und gelöscht!".
	            var m = string.Format(StringHelper.FormatProvider, "Es {0} {1:#,##0} von {2:#,##0} {3} {4}gelöscht!",
	                gloescht == 1 ? "wurde" : "wurden",
	                gloescht,
	                AnzahlAusgewaehlteEintraege, 
	                AnzahlAusgewaehlteEintraege == 1 ? 
	                    ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.EMPFANG ? "Rückmeldung" : "Datei" : 
	                    ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.EMPFANG ? "Rückmeldungen" : "Dateien",
	                    archivieren ? "archiviert und " : string.Empty);
	            
	            MsgBox.Show(MessageBoxIcon.Information, 
	                m, 
	                ProgrammTitel,
	                TaskDialogCommonIcon.Information,
	                ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.EMPFANG ? "Rückmeldungen" : "Dateien archivieren und löschen",
	                m);
	        }
	
	        void RueckMeldungenLoeschenClick(object sender, EventArgs e)
	        {
	            RueckMeldungenArchivierenUndLoeschen(false);
	        }
	
	        void RueckMeldungenArchivierenClick(object sender, EventArgs e)
	        {
	            RueckMeldungenArchivierenUndLoeschen(true);
	        }
	
	        /// <summary>
	        /// Rebuilds the grid from _rueckmeldungsEintraege, so LiesRueckmeldungsEintraege must
	        /// have filled that field first. Either one row per entry is added, sorted newest
	        /// first, or a single disabled placeholder row.
	        /// </summary>
	        void FuelleRueckmeldungsListe()
	        {
	            RueckmeldungenFormular.Cursor = Cursors.WaitCursor;
	            Hauptformular.Cursor = Cursors.WaitCursor;
	
	            RueckmeldungenFormular.listEintraege.Cols[(int)SpaltenRueckmeldungenEnum.DateiPfad].Visible = false;
	            RueckmeldungenFormular.listEintraege.Cols[(int)SpaltenRueckmeldungenEnum.DatumUhrzeit].Visible = false;
	            // The Explorer column shows only a scaled icon; its cell text is set to empty
	            // below, and EintragClick reacts to clicks on it.
	            RueckmeldungenFormular.listEintraege.Cols[(int)SpaltenRueckmeldungenEnum.Explorer].Style.BackgroundImage = Properties.Resources.explorer;
	            RueckmeldungenFormular.listEintraege.Cols[(int)SpaltenRueckmeldungenEnum.Explorer].Style.BackgroundImageLayout = ImageAlignEnum.Scale;
	            // Controls are disabled before the refill, and with every checkbox written as
	            // false below nothing starts out selected.
	            DisableControls();
	
	            RueckmeldungenFormular.listEintraege.BeginUpdate();
	            // Removes data rows one at a time from the first non-fixed index until only the
	            // header rows are left.
	            while (RueckmeldungenFormular.listEintraege.Rows.Count > RueckmeldungenFormular.listEintraege.Rows.Fixed)
	            {
	                RueckmeldungenFormular.listEintraege.Rows.Remove(RueckmeldungenFormular.listEintraege.Rows.Fixed);
	            }
	            RueckmeldungenFormular.listEintraege.EndUpdate();
	
	            if (_rueckmeldungsEintraege.Count > 0)
	            {
	                RueckmeldungenFormular.listEintraege.BeginUpdate();
	                RueckmeldungenFormular.listEintraege.Rows.Add(_rueckmeldungsEintraege.Count);
	                // Writing starts at row 1, the first row below a single fixed header row.
	                var zeile = 1;
	                foreach (var eRueckmeldung in _rueckmeldungsEintraege)
	                {
	                    RueckmeldungenFormular.listEintraege[zeile, 0] = eRueckmeldung.Kasse;
	                    RueckmeldungenFormular.listEintraege[zeile, 1] = eRueckmeldung.Datei;
	                    RueckmeldungenFormular.listEintraege[zeile, 2] = eRueckmeldung.Datum;
	                    RueckmeldungenFormular.listEintraege[zeile, 3] = string.Empty;
	                    // The Auswahl checkbox starts as false rather than empty, so the (bool)
	                    // casts in EintragCellChecked and RueckMeldungenArchivierenUndLoeschen get
	                    // a value for every data row.
	                    RueckmeldungenFormular.listEintraege[zeile, 4] = false;
	                    RueckmeldungenFormular.listEintraege[zeile, 5] = eRueckmeldung.DateiPfad;
	                    RueckmeldungenFormular.listEintraege[zeile, 6] = eRueckmeldung.DatumUhrzeit;
	                    zeile++;
	                }
	                RueckmeldungenFormular.listEintraege.Select(RueckmeldungenFormular.listEintraege.Rows.Fixed, 0);
	                // Sorting descending on the hidden DateTime column orders rows by actual time,
	                // newest first. Sorting the dd.MM.yyyy text column instead would order by day
	                // of month first.
	                RueckmeldungenFormular.listEintraege.Sort(SortFlags.Descending, (int)SpaltenRueckmeldungenEnum.DatumUhrzeit);
	                RueckmeldungenFormular.listEintraege.Select(RueckmeldungenFormular.listEintraege.Rows.Fixed, 0);
	                RueckmeldungenFormular.listEintraege.EndUpdate();
	                RueckmeldungenFormular.listEintraege.Enabled = true;
	                RueckmeldungenFormular.listEintraege.Enabled = true;
	                RueckmeldungenFormular.chkAlle.Enabled = zeile > 0;
	            }
	            else
	            {
	                // With no entries, one row carries a message in its first cell. Spill merging
	                // lets that text run across the empty neighbouring cells, and the grid is
	                // disabled so the row cannot be clicked or checked.
	                RueckmeldungenFormular.listEintraege.Rows.Add(1);
	                RueckmeldungenFormular.listEintraege.AllowMerging = AllowMergingEnum.Spill;
	                RueckmeldungenFormular.listEintraege[RueckmeldungenFormular.listEintraege.Rows.Fixed, 0] = ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.EMPFANG ? "Es sind keine Rückmeldungen vorhanden." : "Es sind keine entschlüsselten Dateien vorhanden.";
	                RueckmeldungenFormular.listEintraege.Enabled = false;
	                RueckmeldungenFormular.Cursor = Cursors.Default;
	                Hauptformular.Cursor = Cursors.Default;
	            }
	            RueckmeldungenFormular.Cursor = Cursors.Default;
	            Hauptformular.Cursor = Cursors.Default;
	        }
	
	        /// <summary>
	        /// Scans each top-level subfolder of the decrypted output directory recursively and
	        /// builds one entry per file, skipping files ending in ".tid.xml" or ".auf"
	        /// (case-insensitive). A missing root directory counts as success with an empty list.
	        /// The first failure of any kind returns false with a message in err, and the list
	        /// keeps whatever was added before that point.
	        /// </summary>
	        bool LiesRueckmeldungsEintraege(out List<RueckmeldungsEintrag> rueckmeldungsEintraege, out string err)
	        {
	            rueckmeldungsEintraege = new List<RueckmeldungsEintrag>();
	            err = string.Empty;
	
	            if (!Directory.Exists(KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt))
	            {
	                return true;
	            }
	
	            try
	            {
	                foreach (var eVerzeichnis in Directory.GetDirectories(KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, "*", SearchOption.TopDirectoryOnly))
	                {
	                    try
	                    {
	                        foreach (var eDatei in Directory.GetFiles(eVerzeichnis, "*", SearchOption.AllDirectories))
	                        {
	                            if (!eDatei.EndsWith(".tid.xml", StringComparison.OrdinalIgnoreCase) && !eDatei.EndsWith(".auf", StringComparison.OrdinalIgnoreCase))
	                            {
	                                var datei = new RueckmeldungsEintrag(eDatei);
	
	                                try
	                                {
	                                    // Kasse is the third-from-last segment of the
	                                    // backslash-separated path. For "D:\out\K\sub\f.xml" the
	                                    // segments end "K", "sub", "f.xml", so Kasse is "K". Paths
	                                    // with three or fewer segments leave Kasse null.
	                                    var teile = eDatei.Split('\\');
	                                    if (teile.Length > 3)
	                                    {
	                                        datei.Kasse = teile[teile.Length - 3];
	                                    }
	                                }
	                                catch (Exception er1)
	                                {
	                                    err = string.Format(StringHelper.FormatProvider, "Die Kassenart der Datei \"{0}\" kann nicht ermittelt werden! {1}", eDatei, er1.Message);
	                                    return false;
	                                }
	
	                                try
	                                {
	                                    datei.Datei = Path.GetFileName(eDatei);
	                                }
	                                catch (Exception er2)
	                                {
	                                    err = string.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", eDatei, er2.Message);
	                                    return false;
	                                }
	
	                                try
	                                {
	                                    // The same last-write time is stored twice: as dd.MM.yyyy
	                                    // text for display and as a DateTime for sorting the
	                                    // hidden column.
	                                    datei.Datum = string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy}", File.GetLastWriteTime(eDatei).ToLocalTime());
	                                }
	                                catch (Exception er3)
	                                {
	                                    err = string.Format(StringHelper.FormatProvider, "Das Datum der Datei \"{0}\" kann nicht ermittelt werden! {1}", eDatei, er3.Message);
	                                    return false;
	                                }
	
	                                try
	                                {
	                                    datei.DatumUhrzeit = File.GetLastWriteTime(eDatei).ToLocalTime();
	                                }
	                                catch (Exception er4)
	                                {
	                                    err = string.Format(StringHelper.FormatProvider, "Die Uhrzeit der Datei \"{0}\" kann nicht ermittelt werden! {1}", eDatei, er4.Message);
	                                    return false;
	                                }
	
	                                rueckmeldungsEintraege.Add(datei);
	                            }
	                        }
	                    }
	                    catch (Exception er5)
	                    {
	                        err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", eVerzeichnis, er5.Message);
	                        return false;
	                    }
	                }
	            }
	            catch (Exception er6)
	            {
	                err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, er6.Message);
	                return false;
	            }
	
	            return true;
	        }
	
	        /// <summary>
	        /// Counts the files LiesRueckmeldungsEintraege would list, using the same folders and
	        /// the same ".tid.xml"/".auf" exclusions, without building entries. A missing root
	        /// gives 0.
	        /// </summary>
	        public long ErmittleAnzahlDerRueckgemeldetenDateien()
	        {
	            long anzahl = 0;
	
	            if (!Directory.Exists(KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt))
	            {
	                return anzahl;
	            }
	
	            try
	            {
	                foreach (var eVerzeichnis in Directory.GetDirectories(KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, "*", SearchOption.TopDirectoryOnly))
	                {
	                    try
	                    {
	                        var dateien = Directory.GetFiles(eVerzeichnis, "*", SearchOption.AllDirectories);
	                        anzahl += (long)dateien.LongCount(datei => !datei.EndsWith(".tid.xml", StringComparison.OrdinalIgnoreCase) && !datei.EndsWith(".auf", StringComparison.OrdinalIgnoreCase));
	                    }
	                    catch (Exception er5)
	                    {
	                        var e = string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", eVerzeichnis, er5.Message);
	                        MsgBox.Show(MessageBoxIcon.Exclamation, 
	                            e, 
	                            ProgrammTitel, 
	                            TaskDialogCommonIcon.Warning,
	                            "Verzeichnis durchsuchen",
	                            e);
	                        // After a subfolder fails, a warning is shown and break ends the scan,
	                        // so the count returned covers only the subfolders read before it.
	                        break;
	                    }
	                }
	            }
	            catch (Exception er6)
	            {
	                // A failure listing the top-level folders also shows a warning and returns
	                // whatever count has been reached, which at that point is 0.
	                var e = string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, er6.Message);
	                MsgBox.Show(MessageBoxIcon.Exclamation, 
	                    e, 
	                    ProgrammTitel, 
	                    TaskDialogCommonIcon.Warning,
	                    "Verzeichnis durchsuchen",
	                    e);
	            }
	
	            return anzahl;
	        }
	    }
	
	    /// <summary>
	    /// One grid row's data. The full path is fixed by the constructor and cannot be changed;
	    /// the other properties are filled in afterwards by LiesRueckmeldungsEintraege.
	    /// </summary>
	    class RueckmeldungsEintrag
	    {
	        public RueckmeldungsEintrag(string datei)
	        {
	            DateiPfad = datei;
	        }
	
	        public string Kasse { get; set; }
	        public string Datei { get; set; }
	        public string Datum { get; set; }
	        public DateTime DatumUhrzeit { get; set; }
	
	        public string DateiPfad { get; }
	    }
	
	    internal partial class Sendearchiv
	    {
	        SendearchivForm SendearchivFormular { get; set; }
	        string ArchivVerzeichnis { get; }
	        string VsNrVerzeichnis { get; }
	        List<ArchivDatei> ArchivDateien { get; set; }
	        int AnzahlDateien { get; set; }
	        int AnzahlDateienAelter3Monate { get; set; }
	        /// <summary>
	        /// Cutoff for the "older than three months" actions. It is computed once in the
	        /// constructor, so it stays fixed for the lifetime of this instance.
	        /// </summary>
	        DateTime DatumVor3Monten { get; }
	
	        public Sendearchiv()
	        {
	            // Without an active certificate the archive folder is the empty string, and
	            // VsNrVerzeichnis then becomes just the relative name "VsNr".
	            ArchivVerzeichnis = KonfigurationGesamt.Zertifikate.AktivesZertifikat != null ? Path.Combine(KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, "Archiv") : string.Empty;
	            VsNrVerzeichnis = Path.Combine(ArchivVerzeichnis, "VsNr");
	            var jetzigeZeit = DateTime.Now;
	            // AddMonths clamps to the last valid day of the month, so 31 May becomes 28 or 29
	            // February.
	            jetzigeZeit = jetzigeZeit.AddMonths(-3);
	            DatumVor3Monten = jetzigeZeit.ToLocalTime();
	        }
		
	        /// <summary>
	        /// Creates a new form on every call and shows it in the main panel. It then loads the
	        /// archive file list and enables the ribbon buttons. ArchivDateien must be filled
	        /// before EnableControls runs, because EnableControls decides from it and from
	        /// AnzahlDateienAelter3Monate.
	        /// </summary>
	        public void Anzeigen()
	        {
	            SendearchivFormular = new SendearchivForm();
	            ZeigeGroesseDesSendeArchivsAn();
	            // The show-folder button depends only on whether the archive folder exists, not on
	            // how many files it holds.
	            Hauptformular.ribSendeArchivVerzeichnisAnzeigen.Enabled = Directory.Exists(ArchivVerzeichnis);
	
	            // Each handler is removed before it is added, so calling Anzeigen again does not
	            // attach it twice. A second attachment would run the archive or delete action
	            // twice per click.
	            Hauptformular.ribSendeArchivVerzeichnisAnzeigen.Click -= SendeArchivVerzeichnisAnzeigenClick;
	            Hauptformular.ribSendeArchivVerzeichnisAnzeigen.Click += SendeArchivVerzeichnisAnzeigenClick;
	            Hauptformular.ribSendeArchiv3MonateArchivieren.Click -= SendeArchiv3MonateArchivierenClick;
	            Hauptformular.ribSendeArchiv3MonateArchivieren.Click += SendeArchiv3MonateArchivierenClick;
	            Hauptformular.ribSendeArchivAlleArchivieren.Click -= SendeArchivAlleArchivierenClick;
	            Hauptformular.ribSendeArchivAlleArchivieren.Click += SendeArchivAlleArchivierenClick;
	            Hauptformular.ribSendeArchiv3MonateLoeschen.Click -= SendeArchiv3MonateLoeschenClick;
	            Hauptformular.ribSendeArchiv3MonateLoeschen.Click += SendeArchiv3MonateLoeschenClick;
	            Hauptformular.ribSendeArchivAlleLoeschen.Click -= SendeArchivAlleLoeschenClick;
	            Hauptformular.ribSendeArchivAlleLoeschen.Click += SendeArchivAlleLoeschenClick;
	
	            SetzeFormularInHauptPanel(SendearchivFormular);
	
	            Hauptformular.ribSendearchiv.Visible = true;
	            ArchivDateien = ErmittleDateien();
	            Hauptformular.SelectTab(Hauptformular.ribSendearchiv);
	            EnableControls();
	        }
	
	        /// <summary>
	        /// The four buttons are first switched off and then on again as follows: the
	        /// three-month actions need AnzahlDateienAelter3Monate above zero, and the all-files
	        /// actions need a non-null, non-empty ArchivDateien.
	        /// </summary>
	        void EnableControls()
	        {
	            Hauptformular.ribSendeArchiv3MonateArchivieren.Enabled = false;
	            Hauptformular.ribSendeArchivAlleArchivieren.Enabled = false;
	            Hauptformular.ribSendeArchiv3MonateLoeschen.Enabled = false;
	            Hauptformular.ribSendeArchivAlleLoeschen.Enabled = false;
	
	            Hauptformular.ribSendeArchiv3MonateArchivieren.Enabled = AnzahlDateienAelter3Monate > 0;
	            Hauptformular.ribSendeArchivAlleArchivieren.Enabled = ArchivDateien != null && ArchivDateien.Count > 0;
	            Hauptformular.ribSendeArchiv3MonateLoeschen.Enabled = AnzahlDateienAelter3Monate > 0;
	            Hauptformular.ribSendeArchivAlleLoeschen.Enabled = ArchivDateien != null && ArchivDateien.Count > 0;
	        }
	
	        /// <summary>
	        /// The four handlers cover the four combinations of two flags: the first selects only
	        /// files older than three months versus all files, and the second selects archive
	        /// versus delete.
	        /// </summary>
	        void SendeArchivAlleLoeschenClick(object sender, EventArgs e)
	        {
	            ArchivVerzeichnisArchivierenLoeschen(false, false);
	        }
	
	        void SendeArchiv3MonateLoeschenClick(object sender, EventArgs e)
	        {
	            ArchivVerzeichnisArchivierenLoeschen(true /* 3 Monate */, false /*loeschen*/);
	        }
	
	        void SendeArchivAlleArchivierenClick(object sender, EventArgs e)
	        {
	            ArchivVerzeichnisArchivierenLoeschen(false /* alle */, true /*archivieren*/);
	        }
	
	        void SendeArchiv3MonateArchivierenClick(object sender, EventArgs e)
	        {
	            ArchivVerzeichnisArchivierenLoeschen(true /* 3 Monate */, true /*archivieren*/);
	        }
	    }
	}
}
