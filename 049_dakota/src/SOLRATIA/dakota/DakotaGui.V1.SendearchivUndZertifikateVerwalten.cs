/*
 * Manages the archive of sent files and the list of certificates inside the DakotaGui partial
 * class. ErmittleDateien scans the archive folder and fills the counters AnzahlDateien and
 * AnzahlDateienAelter3Monate. ArchivVerzeichnisArchivierenLoeschen reads those counters for its
 * confirmation, progress bar and summary, then zips or deletes the files and rescans the folder.
 * FuelleZertifikatsListe rebuilds a ZertifikatsListeForm's list view and combo boxes from
 * KonfigurationGesamt. StandardZertifikatSetzen sets the active, standard and newest certificate
 * in that order and maps each outcome to an exit code. A small holder type carries master-data
 * download results.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using C1.C1Zip;
using C1.Win.C1Command;
using C1.Win.C1List;
using C1.Win.C1Ribbon;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;
using Solratia.Common.Datentypen;
using Solratia.Common.SolratiaFunctions;
using Solratia.dakota.Core;
using Solratia.dakota.Core.Funktionen;
using Solratia.dakota.Core.Media;
using Solratia.dakota.Core.Media.Konstanten;
using Solratia.dakota.Core.Views;
using Solratia.dakota.Crypt;
using Solratia.dakota.Help;
using Solratia.dakota.Mail.Mapi;
using Solratia.dakota.Mail.Smtp;
using Solratia.dakota.Media;
using Solratia.dakota.Properties;
using Solratia.dakota.RegHelper;
using Solratia.dakota.Views;
using Timer = System.Threading.Timer;
using Version = Solratia.dakota.Kommunikation.Media.Version;
using EinstellungenFrm = Solratia.dakota.Core.Views.EinstellungenFrm;
using VerschlWort = Solratia.dakota.Crypt.VerschlWort;
using HelpViewerTopicType = Solratia.dakota.Help.HelpViewerTopicType;
using HelpViewerType = Solratia.dakota.Help.HelpViewerType;
using MapiMessage = Solratia.dakota.Mail.Mapi.MapiMessage;
using SmtpMessage = Solratia.dakota.Mail.Smtp.SmtpMessage;

namespace Solratia.dakota
{
    /// <summary>
    /// Alle Funktionen, die für {0} benötigt werden
    /// </summary>
    public partial class DakotaGui
    {
        #region Sendearchiv


        #region class Sendearchiv

        /// <summary>
        /// Verwalten des Archivs der versandten Dateien
        /// </summary>
        internal partial class Sendearchiv
        {
            #region Methods (4)

            //Archiv-Verzeichnis archivieren, um 3 Monate alte Dateien löschen
            private void SendeArchiv3MonateArchivierenClick(object sender, EventArgs e)
            {
                // Both flags are true, so only files flagged as older than three months are
                // written to a zip the user chooses and are then deleted.
                ArchivVerzeichnisArchivierenLoeschen(true, true);
            }


            /// <summary>
            /// Either moves archive files into a zip and deletes them, or only deletes them after a
            /// Yes/No confirmation. It relies on ArchivDateien and the two counters from the last
            /// ErmittleDateien call, so those must be current before it runs. With
            /// nurDateinenDieAelterAls3MonateSind false every listed file is handled; with true
            /// only those whose AelterAls3Monate is set. Afterwards it rescans the folder,
            /// refreshes the size label and controls, and reports how many files were handled.
            /// </summary>
            private void ArchivVerzeichnisArchivierenLoeschen(bool nurDateinenDieAelterAls3MonateSind, bool archivieren)
            {
                // Assigned only on the archive path; every later use of saveDialog is guarded by
                // the same archivieren flag.
                SaveFileDialog saveDialog = null;
                string msgTxt;

                if (archivieren)
                {
                    saveDialog = new SaveFileDialog()
                    {
                        Title = "Geben Sie einen Dateinamen für das Archiv an.",
                        Filter = "Archivdatei (*.zip)|*.zip",
                        AddExtension = true,
                        CheckPathExists = true,
                        AutoUpgradeEnabled = true,
                        RestoreDirectory = true,
                        InitialDirectory = LetztesExplorerVerzeichnis
                    };

                    // Cancelling the save dialog returns before any cursor, status text or file is
                    // touched.
                    if (saveDialog.ShowDialog(SendearchivFormular) != DialogResult.OK)
                    {
                        return;
                    }

                    // Any file already at the chosen path is deleted before the zip is created
                    // under that name; a failing delete is swallowed and the method carries on.
                    if (File.Exists(saveDialog.FileName))
                    {
                        try { File.Delete(saveDialog.FileName); } catch { }
                    }
                }
                else
                {
                    int anzahlDateien;
                    // The confirmation counts from the same counter that later sets the progress
                    // maximum and the summary.
                    if (nurDateinenDieAelterAls3MonateSind)
                    {
                        anzahlDateien = AnzahlDateienAelter3Monate;
                    }
                    else
                    {
                        anzahlDateien = AnzahlDateien;
                    }

                    // Exactly one file gets a singular sentence; every other count, zero included,
                    // uses the plural text with the number grouped by
                    // DakotaConstant.FormatProvider.
                    if (anzahlDateien == 1)
                    {
                        msgTxt = "Soll die archivierte Datei wirklich endgültig gelöscht werden?";
                    }
                    else
                    {
                        msgTxt = String.Format(DakotaConstant.FormatProvider,
                            "Sollen die {0:#,##0} archivierten Dateien wirklich endgültig gelöscht werden?", anzahlDateien);
                    }

                    // Only an explicit Yes goes on to delete. Any other result, such as the dialog
                    // being closed, cancels.
                    if (MsgBox.Show(Hauptformular, MessageBoxIcon.Question,
                                msgTxt, ProgrammTitel, 
                                TaskDialogCommonIcon.Information,
                                "Dateien löschen", msgTxt, 
                                MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    {
                        return;
                    }
                }

                //Sollen sowohl von der aktuellen Position, als auch vom Hauptformular aus angezeigt werden.
                //Vorteil: der Nutzer wird nicht "dumm aus der Wäsche schauen", wenn der die Sendearchiv-ansicht schließt und danach
                //feststellt, dass alles noch im Gange ist/sich der Cursor nicht geändert hat. Dann denkt er gleich: "Ich kann hier nichts ändern!"
                SendearchivFormular.Cursor = Cursors.WaitCursor;
                Hauptformular.Cursor = Cursors.WaitCursor;

                int anzahlAnFehlern = 0;
                C1ZipFile archivZipFile = null;
                if (archivieren)
                {
                    // The zip is only opened on the archive path, so archivZipFile stays null for
                    // pure deletion and each later use checks archivieren first.
                    archivZipFile = new C1ZipFile(saveDialog.FileName) { CompressionLevel = CompressionLevelEnum.DefaultCompression };
                }

                Hauptformular.lblStatus.Text = archivieren ? "archivere und lösche..." : "lösche...";
                Hauptformular.mainProgressBar.Minimum = 0;
                // The maximum is the counter from the last scan, not the size of ArchivDateien;
                // each successfully handled file adds one to Value.
                Hauptformular.mainProgressBar.Maximum = nurDateinenDieAelterAls3MonateSind
                    ? AnzahlDateienAelter3Monate
                    : AnzahlDateien;
                Hauptformular.mainProgressBar.Value = Hauptformular.mainProgressBar.Minimum;
                Hauptformular.mainProgressBar.Visible = true;
                foreach (var archivDatei in ArchivDateien)
                {
                    // With nurDateinenDieAelterAls3MonateSind false every file passes; with true
                    // only files flagged older than three months are handled.
                    if (!nurDateinenDieAelterAls3MonateSind || archivDatei.AelterAls3Monate)
                    {
                        try
                        {
                            if (archivieren)
                            {
                                // In archive mode a file reaches the delete call only after its
                                // Add returned without throwing.
                                archivZipFile.Entries.Add(archivDatei.DateiPfad, 3);
                            }

                            // If the file cannot be deleted, the entry that was just added, taken
                            // to be the last one, is extracted again. This keeps the zip and the
                            // archive from both holding a copy. The file is still counted in the
                            // progress bar, and as an error.
                            if (!archivDatei.DateiPfad.LoescheDatei())
                            {
                                anzahlAnFehlern++;
                                if (archivieren)
                                {
                                    archivZipFile.Entries.Extract(archivZipFile.Entries.Count - 1);
                                }
                            }

                            // Value only advances when neither the add nor the delete threw; a
                            // throwing file skips this step and is counted in the catch instead.
                            // Refreshing the status bar makes the bar repaint while the loop is
                            // still running.
                            Hauptformular.mainProgressBar.Value++;
                            Hauptformular.mainProgressBar.StatusBar.Refresh();
                        }
                        catch
                        {
                            // An exception from adding or deleting counts as one error, leaves the
                            // progress bar unchanged and does not stop the loop.
                            anzahlAnFehlern++;
                        }
                    }
                }

                if (archivieren)
                {
                    // The path stored for the next dialog is the zip file's full path, not its
                    // folder.
                    LetztesExplorerVerzeichnis = saveDialog.FileName;
                }

                string errTxt;
                // Removes folders left empty by the deletions; a failure there is only logged as a
                // warning and does not change the summary.
                if (!ArchivVerzeichnis.DeleteEmptyDirs(out errTxt))
                {
                    ProgrammLogger.Warn(errTxt);
                }

                // The count of files handled is derived from the counts taken before the loop,
                // minus the failures. Example: 120 files older than three months with 4 failing
                // gives "116 of 120". Files that could not be deleted count as failures too.
                int anzahlGeloeschte = anzahlAnFehlern;
                int anzahlZuLoeschende;
                // These counters must be read here, before ErmittleDateien further down resets and
                // recounts them for the files that remain.
                if (nurDateinenDieAelterAls3MonateSind)
                {
                    anzahlGeloeschte = AnzahlDateienAelter3Monate - anzahlGeloeschte;
                    anzahlZuLoeschende = AnzahlDateienAelter3Monate;
                }
                else
                {
                    anzahlGeloeschte = AnzahlDateien - anzahlGeloeschte;
                    anzahlZuLoeschende = AnzahlDateien;
                }

                Hauptformular.lblStatus.Text = "bereit";
                Hauptformular.mainProgressBar.Visible = false;

                SendearchivFormular.Cursor = Cursors.Default;
                Hauptformular.Cursor = Cursors.Default;

                // Reads the folder again itself to update the size text, independent of the list
                // rebuilt next.
                ZeigeGroesseDesSendeArchivsAn();

                // Rescanning replaces the list and resets both counters, so the next call works
                // only on the files that remain.
                ArchivDateien = ErmittleDateien();

                EnableControls();

                // Example with archivieren true and 116 of 120 handled: "Es wurden 116 von 120
                // Dateien archiviert und gelöscht!". Verb and noun follow the handled count, so 1
                // of 3 reads "Es wurde 1 von 3 Datei ...".
                msgTxt = String.Format(DakotaConstant.FormatProvider,
                    "Es {0} {1:#,##0} von {2:#,##0} {3} {4}gelöscht!",
                    Helper.GetSingularPlural(anzahlGeloeschte, "wurde", "wurden"),
                    anzahlGeloeschte, anzahlZuLoeschende,
                    Helper.GetSingularPlural(anzahlGeloeschte, "Datei", "Dateien"),
                    archivieren ? "archiviert und " : string.Empty);
                MsgBox.Show(MessageBoxIcon.Information,
                            msgTxt,
                            ProgrammTitel,
                            TaskDialogCommonIcon.Information,
                            string.Format(DakotaConstant.FormatProvider, "Dateien {0}löschen", archivieren ? "archivieren und " : string.Empty),
                            msgTxt);
            }


            /// <summary>
            /// Fills lblInfo with a markup text that names the program variant and gives the number
            /// and total size of archived files, taken from a fresh scan by
            /// ErmittleWerteDesArchivVerzeichnisses.
            /// </summary>
            private void ZeigeGroesseDesSendeArchivsAn()
            {
                long anzahlArchivDatein;
                long anzahlVsNrDatein;
                long groesseArchivDatein;

                ErmittleWerteDesArchivVerzeichnisses(SendearchivFormular, out anzahlArchivDatein, out anzahlVsNrDatein, out groesseArchivDatein);

                // Only the IVUVU variant adds the phrase about the communication server. Noun and
                // verb follow the file count, so 1 file gives "Datei ... belegt" and 2 files give
                // "Dateien ... belegen".
                SendearchivFormular.lblInfo.Text = string.Format(
                    DakotaConstant.FormatProvider,
                    "<b>Sendearchiv</b><br><br>Das Sendearchiv enthält alle Dateien, die von {0} per dakota-E-Mail {1}versandt worden sind, in verschlüsselter Form.<br><br>Im Sendearchiv befinden sich derzeit<br><br>- {2:#,0} verschlüsselte {3}, die {4} Speicherplatz {5}.",
                    ProgrammArgumente.DakotaVariante.GetName(),
                    ProgrammArgumente.DakotaVariante == DakotaVariante.IVUVU ? "oder über den Kommunikationsserver " : string.Empty,
                    anzahlArchivDatein,
                    Helper.GetSingularPlural(anzahlArchivDatein, "Datei", "Dateien"),
                    Helper.FormatiereBytes(groesseArchivDatein),
                    Helper.GetSingularPlural(anzahlArchivDatein, "belegt", "belegen"));
            }


            /// <summary>
            /// Starts explorer.exe with "/e," followed by the archive path. If starting the process
            /// throws, a warning box with the exception text is shown instead.
            /// </summary>
            private void SendeArchivVerzeichnisAnzeigenClick(object sender, EventArgs e)
            {
                try
                {
                    Process.Start("explorer.exe", "/e," + ArchivVerzeichnis);
                }
                catch (Exception ex)
                {
                    string msgTxt = String.Format(DakotaConstant.FormatProvider,
                        @"Das Verzeichnis ""{0}"" kann nicht angezeigt  werden! {1}",
                        ArchivVerzeichnis, ex.Message);
                    MsgBox.Show(SendearchivFormular, MessageBoxIcon.Warning,
                                msgTxt, ProgrammTitel, TaskDialogCommonIcon.Warning, "Sendeverzeichnis anzeigen", msgTxt);
                }
            }


            /// <summary>
            /// Builds the list of archive files and recounts AnzahlDateien and
            /// AnzahlDateienAelter3Monate. The search is recursive. Any path that begins with
            /// VsNrVerzeichnis, compared ordinally and ignoring case, is left out of both the list
            /// and the counters. A missing archive folder yields an empty list with both counters
            /// at zero. An enumeration failure shows a warning.
            /// </summary>
            private List<ArchivDatei> ErmittleDateien()
            {
                // The counters are reset first so they match the list built by this call, even on
                // the early return.
                AnzahlDateien = 0;
                AnzahlDateienAelter3Monate = 0;

                List<ArchivDatei> archivDateien = new List<ArchivDatei>();
                if (!Directory.Exists(ArchivVerzeichnis))
                {
                    return archivDateien;
                }

                try
                {
                    // Directory.GetFiles returns the whole set at once, so an access error
                    // anywhere in the tree is thrown before the loop starts and lands in the outer
                    // catch, leaving the list empty.
                    foreach (string fileName in Directory.GetFiles(ArchivVerzeichnis, "*", SearchOption.AllDirectories))
                    {
                        if (!fileName.StartsWith(VsNrVerzeichnis, StringComparison.OrdinalIgnoreCase))
                        {
                            AnzahlDateien++;

                            ArchivDatei dateiInfo = new ArchivDatei() { DateiPfad = fileName };
                            try
                            {
                                FileInfo fi = new FileInfo(fileName);
                                // A file counts as older only when its last write time is strictly
                                // earlier than DatumVor3Monten, with both converted to local time
                                // first. Example: written one day before that date it is flagged;
                                // written at exactly that instant it is not.
                                dateiInfo.AelterAls3Monate = fi.LastWriteTime.ToLocalTime() < DatumVor3Monten.ToLocalTime();
                                if (dateiInfo.AelterAls3Monate)
                                {
                                    AnzahlDateienAelter3Monate++;
                                }
                            }
                            catch (Exception ex)
                            {
                                string msgTxt = String.Format(DakotaConstant.FormatProvider,
                                    @"Die Information der Datei ""{0}"" kann nicht ermittelt werden! {1}", fileName, ex.Message);
                                MsgBox.Show(SendearchivFormular, MessageBoxIcon.Warning,
                                            msgTxt, ProgrammTitel, TaskDialogCommonIcon.Warning, "Verzeichnis durchsuchen", msgTxt);
                                // A file whose information cannot be read shows a warning and ends
                                // the scan; that file and all later ones are not added to the
                                // list.
                                break;
                            }

                            // Only reached when the file information was read, so every listed
                            // entry has its age flag set from the file.
                            archivDateien.Add(dateiInfo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    string msgTxt = String.Format(DakotaConstant.FormatProvider,
                        @"Das Verzeichnis ""{0}"" kann nicht durchsucht werden! {1}",
                        ArchivVerzeichnis, ex.Message);
                    MsgBox.Show(SendearchivFormular, MessageBoxIcon.Warning,
                                msgTxt, ProgrammTitel, TaskDialogCommonIcon.Warning, "Verzeichnis durchsuchen", msgTxt);
                }

                return archivDateien;
            }


            /// <summary>
            /// Counts and sizes the archive folder recursively for display. Files under
            /// VsNrVerzeichnis, matched as an ordinal case-insensitive prefix, are only counted in
            /// anzahlVsNrDatein. All others are counted in anzahlArchivDateien and their lengths
            /// are summed into groesseArchivDateien. The out values start at zero, so a missing
            /// folder returns three zeros. owner parents the warning boxes, so callers outside the
            /// archive form can use it.
            /// </summary>
            public void ErmittleWerteDesArchivVerzeichnisses(IWin32Window owner, out long anzahlArchivDateien, out long anzahlVsNrDatein, out long groesseArchivDateien)
            {
                anzahlArchivDateien = 0;
                anzahlVsNrDatein = 0;
                groesseArchivDateien = 0;

                if (!Directory.Exists(ArchivVerzeichnis))
                {
                    return;
                }

                try
                {
                    foreach (string fileName in Directory.GetFiles(ArchivVerzeichnis, "*", SearchOption.AllDirectories))
                    {
                        if (fileName.StartsWith(VsNrVerzeichnis, StringComparison.OrdinalIgnoreCase))
                        {
                            anzahlVsNrDatein++;
                        }
                        else
                        {
                            try
                            {
                                FileInfo fi = new FileInfo(fileName);
                                // The length is added before the count is increased, so a file
                                // whose size cannot be read is in neither total.
                                groesseArchivDateien += fi.Length;
                            }
                            catch (Exception ex)
                            {
                                string msgTxt = String.Format(DakotaConstant.FormatProvider,
                                    @"Die Information der Datei ""{0}"" kann nicht ermittelt werden! {1}", fileName, ex.Message);
                                MsgBox.Show(owner, MessageBoxIcon.Warning,
                                            msgTxt, ProgrammTitel, TaskDialogCommonIcon.Warning, "Verzeichnis durchsuchen", msgTxt);
                                // Ends the whole scan after the warning; the totals reflect only
                                // files read before it.
                                break;
                            }

                            anzahlArchivDateien++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    string msgTxt = String.Format(DakotaConstant.FormatProvider,
                        @"Das Verzeichnis ""{0}"" kann nicht durchsucht werden! {1}",
                        ArchivVerzeichnis, ex.Message);
                    MsgBox.Show(owner, MessageBoxIcon.Warning,
                                msgTxt, ProgrammTitel, TaskDialogCommonIcon.Warning, "Verzeichnis durchsuchen", msgTxt);
                }
            }


            #endregion Methods 

            /// <summary>
            /// Dateiinformation einer Datei im Sendearchiv
            /// </summary>
            private class ArchivDatei
            {
                /// <summary>
                /// Full path as returned by the directory scan; it is both the value added to the
                /// zip and the file that gets deleted.
                /// </summary>
                public string DateiPfad { get; set; }

                /// <summary>
                /// Set during the scan from the last write time; the three-month operations handle
                /// only entries where it is true.
                /// </summary>
                public bool AelterAls3Monate { get; set; }
            }
        }
        #endregion
        #endregion

        #region Zertifikate verwalten

        #region class ZertifikateVerwalten

        /// <summary>
        /// Zertifikat verwalten
        /// </summary>
        public class ZertifikateVerwalten
        {
            #region Enums

            /// <summary>
            /// The numeric values are used directly as image indexes into the image list built in
            /// FuelleZertifikatsListe. Ohne is -1, which a ListViewItem treats as having no image.
            /// </summary>
            public enum ZertifikatImage
            {
                Ohne = -1,
                Geloescht = 0,
                AktivesZertifikat = 1,
                StandardZertifikat = 2,
                Abgelaufen = 3
            }

            #endregion Enums

            #region Public-Methods

            /// <summary>
            /// Aufgerufen wird das Zertifikat-verwalten-Dialogfenster mit der Liste aller Zertifikate
            /// 
            /// aufgerufen wird:
            /// - startparameter z - danach beenden
            /// - menü "Zertifikate"
            /// </summary>
            public void ZertifikateAnzeigen()
            {
                // The form is created with the standard-certificate label naming the program
                // variant; how it is shown depends on the program function below.
                ZertifikatsListeForm zertifikatsListeFormular = new ZertifikatsListeForm
                {
                    lblStandard =
                    {
                        Text = String.Format(DakotaConstant.FormatProvider,
                            @"<b>Beim Start von {0} immer folgendes Zertifikat benutzen:</b>",
                            ProgrammArgumente.DakotaVariante.GetName())
                    }
                };

                // For the Certificates program function the main form shows a wait cursor while
                // the list fills, and the list is then embedded in the main panel. Any other
                // function shows it as a modal, centred taskbar window with OK and Cancel.
                if (ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.Certificates)
                {
                    Hauptformular.Cursor = Cursors.WaitCursor;
                }

                FuelleZertifikatsListe(zertifikatsListeFormular, true);

                if (ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.Certificates)
                {
                    zertifikatsListeFormular.ShowInTaskbar = true;
                    zertifikatsListeFormular.StartPosition = FormStartPosition.CenterScreen;
                    zertifikatsListeFormular.cmdOk.Visible = true;
                    zertifikatsListeFormular.cmdAbbrechen.Visible = true;

                    // OK sets the process exit code to OkStandard and any other dialog result sets
                    // DError; Environment.ExitCode is applied when the process exits.
                    Environment.ExitCode = zertifikatsListeFormular.ShowDialog() != DialogResult.OK ? (int)Konstanten.ExitCode.DError : (int)Konstanten.ExitCode.OkStandard;
                }
                else
                {
                    SetzeFormularInHauptPanel(zertifikatsListeFormular);
                    Hauptformular.Cursor = Cursors.Default;
                }
            }


            /// <summary>
            /// Daten der Zertifikatsliste der aktuellen Variante füllen
            /// </summary>
            /// <param name="zertifikatsListeFormular"></param>
            /// <param name="fuelleComboBoxen"></param>
            public static void FuelleZertifikatsListe(ZertifikatsListeForm zertifikatsListeFormular, bool fuelleComboBoxen)
            {
                // Rebuilds the columns and rows, and optionally both combo boxes, from
                // KonfigurationGesamt.Zertifikate.ZertifikatsListe, skipping certificates marked
                // deleted. IgnoriereEvents stays true from here to the end of the method, covering
                // the SelectedIndex assignments below. BeginUpdate and EndUpdate bracket the
                // rebuild so the list view is not redrawn per item. With fuelleComboBoxen false
                // the combo boxes keep their current items.
                zertifikatsListeFormular.IgnoriereEvents = true;

                zertifikatsListeFormular.listZertifikate.BeginUpdate();
                zertifikatsListeFormular.listZertifikate.Clear();
                zertifikatsListeFormular.listZertifikate.Columns.Clear();

                if (fuelleComboBoxen)
                {
                    zertifikatsListeFormular.cboStandard.Items.Clear();
                    zertifikatsListeFormular.cboAktiv.Items.Clear();
                }

                SetzeHeaderZertifikatsListe(zertifikatsListeFormular);

                // Keys are added in index order 0 ohne, 1 aktiv, 2 standard, 3 abgelaufen,
                // matching the ZertifikatImage values Geloescht through Abgelaufen. The ohne slot
                // uses the same bitmap as aktiv, and one list serves small and large icons.
                ImageList il = new ImageList();
                il.Images.Add("ohne", Resources.zertifikatKleinAktiv);
                il.Images.Add("aktiv", Resources.zertifikatKleinAktiv);
                il.Images.Add("standard", Resources.zertifikatKleinStandard);
                il.Images.Add("abgelaufen", Resources.zertifikatKleinAbgelaufen);
                zertifikatsListeFormular.listZertifikate.SmallImageList = il;
                zertifikatsListeFormular.listZertifikate.LargeImageList = il;

                UebertragungCore uc = new UebertragungCore();
                foreach (var zertifikat in KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                {
                    if (!zertifikat.IstGeloescht)
                    {
                        // Active wins over standard, and no flag leaves index -1, so the row has
                        // no icon. A notValidYet status overrides both with the Abgelaufen index;
                        // for example, an active certificate that is notValidYet shows index 3.
                        ZertifikatImage imageIndex = ZertifikatImage.Ohne;
                        if (zertifikat.IstAktivesZertifikat)
                        {
                            imageIndex = ZertifikatImage.AktivesZertifikat;
                        }
                        else if (zertifikat.IstStandardZertifikat)
                        {
                            imageIndex = ZertifikatImage.StandardZertifikat;
                        }

                        if (zertifikat.Antrag.CertificateStatus == CertificateStatus.notValidYet)
                        {
                            imageIndex = ZertifikatImage.Abgelaufen;
                        }

                        // The row text is the certificate's Antrag.Id, and the row's Tag holds the
                        // certificate number as a string.
                        ListViewItem item = new ListViewItem(zertifikat.Antrag.Id, (int)imageIndex) { Tag = String.Format(DakotaConstant.FormatProvider, "{0}", zertifikat.ZertifikatsNummer) };

                        if (fuelleComboBoxen)
                        {
                            // One ComboBoxItem object is added to both combo boxes. Its text is
                            // the Bezeichnung, or for a blank one "Zertifikat für" plus the Id,
                            // e.g. "Zertifikat für 4711". Its Key is the certificate number in
                            // invariant culture.
                            ComboBoxItem cboItem = new ComboBoxItem
                            {
                                Value = !String.IsNullOrWhiteSpace(zertifikat.Bezeichnung)
                                        ? zertifikat.Bezeichnung
                                        : String.Format(DakotaConstant.FormatProvider, "Zertifikat für {0}", zertifikat.Antrag.Id),

                                Key = zertifikat.ZertifikatsNummer.ToString(CultureInfo.InvariantCulture)
                            };
                            zertifikatsListeFormular.cboStandard.Items.Add(cboItem);
                            if (zertifikat.IstStandardZertifikat)
                            {
                                // Selecting Count - 1 right after the add selects this item. If
                                // several certificates carry the flag, the last one in list order
                                // ends up selected; the active combo below works the same way.
                                zertifikatsListeFormular.cboStandard.SelectedIndex = zertifikatsListeFormular.cboStandard.Items.Count - 1;
                            }

                            zertifikatsListeFormular.cboAktiv.Items.Add(cboItem);
                            if (zertifikat.IstAktivesZertifikat)
                            {
                                zertifikatsListeFormular.cboAktiv.SelectedIndex = zertifikatsListeFormular.cboAktiv.Items.Count - 1;
                            }
                        }

                        // Sub-items are added in the column order set by
                        // SetzeHeaderZertifikatsListe: institution, label, transfer type, valid
                        // from, valid to. A change to one order must be made in the other as well.
                        item.SubItems.Add(zertifikat.Antrag.Institution);
                        item.SubItems.Add(zertifikat.Bezeichnung);
                        item.SubItems.Add(uc.UebertragungsartBezeichnung(zertifikat.UebertragungsArt));
                        // Dates are formatted as dd.MM.yyyy, and a missing date shows as empty
                        // text. Both date cells get the Tag "Datum", as do their column headers.
                        item.SubItems.Add(zertifikat.Antrag.ZertifikatGueltigVon.HasValue
                                        ? String.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy}", zertifikat.Antrag.ZertifikatGueltigVon)
                                        : "");
                        item.SubItems[item.SubItems.Count - 1].Tag = "Datum";
                        item.SubItems.Add(zertifikat.Antrag.ZertifikatGueltigBis.HasValue
                                        ? String.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy}", zertifikat.Antrag.ZertifikatGueltigBis)
                                        : "");
                        item.SubItems[item.SubItems.Count - 1].Tag = "Datum";

                        zertifikatsListeFormular.listZertifikate.Items.Add(item);
                    }
                }

                // Sorter aktivieren
                zertifikatsListeFormular.listZertifikate.ListViewItemSorter = new ListViewSorter(0, SortOrder.Ascending);
                // The sorter compares column 0, the Id, in ascending order, and Sort applies it
                // while updates are still suspended.
                zertifikatsListeFormular.listZertifikate.Sort();

                zertifikatsListeFormular.listZertifikate.EndUpdate();
                // Column widths are adjusted after EndUpdate, when all rows are in place, and then
                // the form updates the state of its controls.
                zertifikatsListeFormular.ResizeColumnHeaders();
                zertifikatsListeFormular.EnableSteuerElemente();

                zertifikatsListeFormular.IgnoriereEvents = false;
            }

            /// <summary>
            /// Header aufbauen
            /// </summary>
            /// <param name="zertifikatsListeFormular"></param>
            private static void SetzeHeaderZertifikatsListe(ZertifikatsListeForm zertifikatsListeFormular)
            {
                // Adds six columns in the order the rows are filled: the variant's Id label,
                // institution, label, transfer type, valid from and valid to. Each following line
                // addresses the column just added via Count - 1; the two date columns are centred
                // and tagged "Datum".
                zertifikatsListeFormular.listZertifikate.Columns.Add(ProgrammArgumente.DakotaVariante.GetBezeichnungDerId());
                zertifikatsListeFormular.listZertifikate.Columns[zertifikatsListeFormular.listZertifikate.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
                zertifikatsListeFormular.listZertifikate.Columns.Add("Institution/Firma");
                zertifikatsListeFormular.listZertifikate.Columns[zertifikatsListeFormular.listZertifikate.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
                zertifikatsListeFormular.listZertifikate.Columns.Add("Bezeichnung");
                zertifikatsListeFormular.listZertifikate.Columns[zertifikatsListeFormular.listZertifikate.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
                zertifikatsListeFormular.listZertifikate.Columns.Add("Übertragungsart");
                zertifikatsListeFormular.listZertifikate.Columns[zertifikatsListeFormular.listZertifikate.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
                zertifikatsListeFormular.listZertifikate.Columns.Add("gültig von");
                zertifikatsListeFormular.listZertifikate.Columns[zertifikatsListeFormular.listZertifikate.Columns.Count - 1].TextAlign = HorizontalAlignment.Center;
                zertifikatsListeFormular.listZertifikate.Columns[zertifikatsListeFormular.listZertifikate.Columns.Count - 1].Tag = "Datum";
                zertifikatsListeFormular.listZertifikate.Columns.Add("gültig bis");
                zertifikatsListeFormular.listZertifikate.Columns[zertifikatsListeFormular.listZertifikate.Columns.Count - 1].TextAlign = HorizontalAlignment.Center;
                zertifikatsListeFormular.listZertifikate.Columns[zertifikatsListeFormular.listZertifikate.Columns.Count - 1].Tag = "Datum";
            }


            /// <summary>
            /// Ansicht des Zertifikats anzeigen
            /// </summary>
            /// <param name="owner"></param>
            /// <param name="zertifikat"></param>
            /// <param name="bezeichnung"></param>
            /// <returns></returns>
            public static DialogResult ZeigeEinzelnesZertifikatAn(Form owner, Zertifikat zertifikat, out string bezeichnung)
            {
                // The out value is set to empty first so that every return has it assigned; it
                // carries the new label only after OK.
                bezeichnung = string.Empty;

                ZertifikatEinzelnForm zertifikatEinzelnformular = new ZertifikatEinzelnForm { Zertifikat = zertifikat };

                // The owner's cursor is reset so it does not keep a wait cursor while the modal
                // dialog is open.
                owner.Cursor = Cursors.Default;

                // Any result other than OK is passed straight back, and nothing is saved.
                DialogResult dr = zertifikatEinzelnformular.ShowDialog(owner);
                if (dr != DialogResult.OK)
                {
                    return dr;
                }

                bezeichnung = zertifikatEinzelnformular.Bezeichnung;
                // The label is written to the certificate object before saving, so the object
                // holds the new text even if SetzeZertifikat fails below.
                zertifikat.Bezeichnung = bezeichnung;

                string errTxt;
                // Saves the directory, label, security question and answer through
                // KonfigurationGesamt; success returns OK.
                if (KonfigurationGesamt.Zertifikate.SetzeZertifikat(zertifikat.ZertifikatsVerzeichnis, zertifikat.Bezeichnung,
                    zertifikat.Sicherheitsfrage, zertifikat.Sicherheitsantwort, out errTxt))
                {
                    return DialogResult.OK;
                }

                string msgTxt = "Das Zertifikat kann nicht gespeichert werden! " + errTxt;

                MsgBox.Show(owner, MessageBoxIcon.Information,
                            msgTxt, ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifikat speichern", msgTxt);

                // A failed save shows the error text and is reported to the caller as Cancel, even
                // though the out value already holds the new label.
                return DialogResult.Cancel;
            }

            #endregion Public-Methods

            #region StandardZertifikat setzen

            /// <summary>
            /// Zertifikat als Standardzertifikat setzen
            /// </summary>
            /// <param name="idStandardZertifikat"></param>
            /// <returns></returns>
            public int StandardZertifikatSetzen(string idStandardZertifikat)
            {
                // Looks up a certificate by Antrag.Id (ordinal, case-insensitive), skipping
                // deleted ones, and accepts a match only if its status is ready. It then sets that
                // certificate as active, then as standard, and then runs SetzeNeuestesZertifikat
                // over the list, stopping with an exit code at the first failure. Here 0 means no
                // certificate was found.
                int standardZertifikat = 0;
                string fertig = string.Empty;

                foreach (var zertifikat in KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                {
                    if (!zertifikat.IstGeloescht)
                    {
                        if (string.Compare(zertifikat.Antrag.Id, idStandardZertifikat,
                            StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // Set as soon as any Id matches, ready or not. The warning below then
                            // reads "kein fertig konfiguriertes" when a match exists but none is
                            // ready, and "kein konfiguriertes" when no Id matched.
                            fertig = " fertig";

                            if (zertifikat.Antrag.CertificateStatus == CertificateStatus.ready)
                            {
                                standardZertifikat = zertifikat.ZertifikatsNummer;
                                // The first ready match wins; later certificates with the same Id
                                // are not examined.
                                break;
                            }
                        }
                    }
                }

                if (standardZertifikat == 0)
                {
                    ProgrammLogger.Warn(String.Format(DakotaConstant.FormatProvider,
                        @"es existiert kein{0} konfiguriertes Zertifikat für {1} ""{2}""", fertig,
                        ProgrammArgumente.DakotaVariante.GetNameMitArtikelDerId(), idStandardZertifikat));

                    // Returns before any configuration is changed.
                    return (int)Konstanten.ExitCode.DErrorOhneZertifikatDerStelle;
                }

                string errTxt;

                // Active is set before standard. If it fails, nothing further is changed and
                // DErrorKeineAktiveZertifikate is returned; the two later steps return the same
                // code on failure.
                if (!KonfigurationGesamt.Zertifikate.SetzeAktivesZertifikat(standardZertifikat, out errTxt))
                {
                    // In these log texts IVUVU uses the article "der" and every other variant uses
                    // "dem".
                    ProgrammLogger.Warn(String.Format(DakotaConstant.FormatProvider,
                        @"das Zertifikat ""{0}"" mit {1} {2} {3} kann nicht als aktives Zertifikat gesetzt werden",
                        standardZertifikat,
                        ProgrammArgumente.DakotaVariante == DakotaVariante.IVUVU ? "der" : "dem",
                        ProgrammArgumente.DakotaVariante.GetBezeichnungDerId(),
                        idStandardZertifikat));

                    return (int)Konstanten.ExitCode.DErrorKeineAktiveZertifikate;
                }

                ProgrammLogger.Debug(String.Format(DakotaConstant.FormatProvider,
                    @"das Zertifikat ""{0}"" mit {1} {2} ""{3}"" wurde als aktives Zertifikat gesetzt",
                    standardZertifikat,
                    ProgrammArgumente.DakotaVariante == DakotaVariante.IVUVU ? "der" : "dem",
                    ProgrammArgumente.DakotaVariante.GetBezeichnungDerId(),
                    idStandardZertifikat));

                if (!KonfigurationGesamt.Zertifikate.SetzeStandardZertifikat(standardZertifikat,
                    out errTxt))
                {
                    ProgrammLogger.Warn(String.Format(DakotaConstant.FormatProvider,
                        @"das Zertifikat ""{0}"" mit {1} {2} ""{3}"" kann nicht als Standardzertifikat gesetzt werden",
                        standardZertifikat,
                        ProgrammArgumente.DakotaVariante == DakotaVariante.IVUVU ? "der" : "dem",
                        ProgrammArgumente.DakotaVariante.GetBezeichnungDerId(),
                        idStandardZertifikat));

                    return (int)Konstanten.ExitCode.DErrorKeineAktiveZertifikate;
                }

                ProgrammLogger.Debug(String.Format(DakotaConstant.FormatProvider,
                        @"das Zertifikat ""{0}"" mit {1} {2} ""{3}"" wurde als Standardzertifikat gesetzt",
                        standardZertifikat,
                        ProgrammArgumente.DakotaVariante == DakotaVariante.IVUVU ? "der" : "dem",
                        ProgrammArgumente.DakotaVariante.GetBezeichnungDerId(),
                        idStandardZertifikat));

                // errTxt is passed by ref here; the earlier out calls guarantee it is assigned,
                // which ref requires.
                if (!KonfigurationGesamt.Zertifikate.SetzeNeuestesZertifikat(KonfigurationGesamt.Zertifikate.ZertifikatsListe, ref errTxt))
                {
                    ProgrammLogger.Warn(String.Format(DakotaConstant.FormatProvider,
                        @"das neueste Zertifikat mit {0} {1} ""{2}"" kann nicht gesetzt werden",
                        ProgrammArgumente.DakotaVariante == DakotaVariante.IVUVU ? "der" : "dem",
                        ProgrammArgumente.DakotaVariante.GetBezeichnungDerId(),
                        idStandardZertifikat));

                    return (int)Konstanten.ExitCode.DErrorKeineAktiveZertifikate;
                }

                // These info lines read the numbers back from AktivesZertifikat and
                // StandardZertifikat after all three steps, so they show what the configuration
                // holds now.
                ProgrammLogger.Info(String.Format(DakotaConstant.FormatProvider,
                    @"das Zertifikat ""{0}"" mit {1} {2} ""{3}"" wurde als aktives Zertifikat gesetzt",
                    KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsNummer,
                    ProgrammArgumente.DakotaVariante == DakotaVariante.IVUVU ? "der" : "dem",
                    ProgrammArgumente.DakotaVariante.GetBezeichnungDerId(),
                    idStandardZertifikat));

                ProgrammLogger.Info(String.Format(DakotaConstant.FormatProvider,
                    @"das Zertifikat ""{0}"" mit {1} {2} ""{3}"" wurde als Standardzertifikat gesetzt",
                    KonfigurationGesamt.Zertifikate.StandardZertifikat.ZertifikatsNummer,
                    ProgrammArgumente.DakotaVariante == DakotaVariante.IVUVU ? "der" : "dem",
                    ProgrammArgumente.DakotaVariante.GetBezeichnungDerId(),
                    idStandardZertifikat));

                int ergebnis = (int)Konstanten.ExitCode.OkStandard;

                // The SetDefaultCertificate program function ends here with OkStandard and skips
                // the expiry check.
                if (ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.SetDefaultCertificate)
                {
                    return ergebnis;
                }

                // The expiry check uses the standard certificate's end date; without a date the
                // result stays OkStandard.
                DateTime? ablaufdatum = KonfigurationGesamt.Zertifikate.StandardZertifikat.Antrag.ZertifikatGueltigBis;
                if (ablaufdatum.HasValue)
                {
                    TimeSpan differenz = ablaufdatum.Value - DateTime.Now;

                    // The days left decide the result. An expired certificate with ExecuteModus on
                    // gives DErrorZertifikatHatFalschesDatum. Otherwise, a value not above
                    // TageVorAblaufDesZertifikatsHinweisen gives DWarnungZertifikatLaeuftBaldAb.
                    // Example with a threshold of 30: 10 days left warns, 45 days left stays
                    // OkStandard, and 2 days past expiry without ExecuteModus gives -2, which also
                    // warns.
                    if (differenz.TotalDays < 0 && ProgrammArgumente.ExecuteModus)
                    {
                        ergebnis = (int)Konstanten.ExitCode.DErrorZertifikatHatFalschesDatum;
                        ProgrammLogger.Warn(String.Format(DakotaConstant.FormatProvider,
                            @"das Zertifikat von {0} unter ""{1}"" ist am {2:dd.MM.yyyy HH:mm:ss} abgelaufen",
                            KonfigurationGesamt.Zertifikate.StandardZertifikat.Antrag.Id,
                            KonfigurationGesamt.Zertifikate.StandardZertifikat.ZertifikatsVerzeichnis,
                            ablaufdatum));
                    }
                    else if (differenz.TotalDays <= KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen)
                    {
                        ergebnis = (int)Konstanten.ExitCode.DWarnungZertifikatLaeuftBaldAb;
                        // The text switches between "läuft am … ab" and "ist am … abgelaufen" by
                        // comparing the date with now, because the expired case without
                        // ExecuteModus also arrives here.
                        ProgrammLogger.Warn(String.Format(DakotaConstant.FormatProvider,
                            @"das Zertifikat von {0} unter ""{1}"" {2} {3:dd.MM.yyyy HH:mm:ss} {4}",
                            KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
                            KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis,
                            ablaufdatum > DateTime.Now ? "läuft am" : "ist am", ablaufdatum,
                            ablaufdatum > DateTime.Now ? "ab" : "abgelaufen"));
                    }
                }

                return ergebnis;
            }

            #endregion StandardZertifikat setzen
        }
        #endregion class ZertifikateVerwalten

        #endregion Zertifikate verwalten

        #region Stammdaten update/download

        #region Neue Stammdaten vom Server herunterladen

        /// <summary>
        /// Rückgabe des Updates
        /// </summary>
        public class StammdatenUpdateErgebnis
        {
            /// <summary>
            /// Holds the server response result, a master-data file name and an error text; the
            /// class only stores these values and has no logic of its own.
            /// </summary>
            public StammdatenServer.ServerResponseResult AnfrageErgebnis { get; set; }
            public string StammdatenDatei { get; set; }
            public string Fehlermeldung { get; set; }
        }

        #endregion Neue Stammdaten vom Server herunterladen

        #region class StammdatenDownLoad
        /// <summary>
        /// Treiber zum Herunterladen der Stammdaten
        /// </summary>
        public partial class StammdatenDownLoad
        {
            #region Zugriff

            /// <summary>
            /// Optional. Benutzt das angebene Formular um ggf. Aktuelle Zustände anzuzeigen
            /// </summary>
            public Form BackgroundWorkerForm { private get; set; }
            /// <summary>
            /// The StammdatenUpdate parameter object
            /// </summary>
            public StammdatenDownloadParameter Parameter { get; set; }

            /// <summary>
            /// The StammdatenUpdate result object (if call is blocking)
            /// </summary>
            internal StammdatenUpdateErgebnis Ergebnis { get; set; }

            #endregion Zugriff
        }
        #endregion class StammdatenDownLoad

        #endregion

    }
}
