using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.Konstanten;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using C1.Win.C1Ribbon;
using C1.Win.C1Win7Pack;
using C1.Win.C1Input;
using C1.C1Zip;
using NLog;
using System.IO;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Das Hauptformular der Gui-Version von dakota
    /// </summary>
    public partial class DakotaGui
    {
        private partial class EinstellungsFormular
        {
            public EinstellungsBereich Bereich { get; set; }
            public Form Formular { get; set; }
            public string TreeViewKey { get; set; }
        }

        public partial class SicherungImportieren
        {
            /// <summary>
            /// Erfragt die Bezeichnung des zu importierenden Zertifikats.
            /// </summary>
            /// <param name="zertifikatsBezeichnung">Die Bezeichnung.</param>
            /// <param name="id">Die ID.</param>
            /// <param name="bezeichnung">Die vom Benutzer eingegebene Bezeichnung.</param>
            /// <returns>True wenn OK ansonsten false.</returns>
            private bool ErfrageDieBezeichnungDesZertfikats(string zertifikatsBezeichnung, string id, out string bezeichnung)
            {
                var zertifikatsNameForm = new ZertifikatsNameForm(zertifikatsBezeichnung)
                                              {
                                                  lblInfo =
                                                      {
                                                          Text = string.Format(StringHelper.FormatProvider, "Das Zertifikat für {0} {1} wird mit folgender Bezeichnung importiert:", Variante.GetNameMitArtikelDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), id)
                                                      }
                                              };
                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.KonnektorInitialisieren)
                {
                    zertifikatsNameForm.StartPosition = FormStartPosition.CenterScreen;
                    Formular.FensterAktivieren(zertifikatsNameForm.Handle);
                }
                var dr = zertifikatsNameForm.ShowDialog(_owner);
                bezeichnung = zertifikatsNameForm.txtBezeichnung.Text.Trim();
                if (string.IsNullOrEmpty(bezeichnung))
                {
                    bezeichnung = zertifikatsBezeichnung;
                }
                return dr == DialogResult.OK;
            }
        }

        /// <summary>
        /// Die Ergebnisdateien verwalten
        /// </summary>
        public class ErgebnisDateien
        {
            /// <summary>
            /// Die Spalten im Grid
            /// </summary>
            public enum SpaltenErgebnisDateienEnum
            {
                /// <summary>
                /// Die Datei
                /// </summary>
                Datei,
                /// <summary>
                /// Das Datum
                /// </summary>
                Datum,
                /// <summary>
                /// Im Explorer öffnen
                /// </summary>
                Explorer,
                /// <summary>
                /// Ist die Datei ausgewählt
                /// </summary>
                Auswahl,
                /// <summary>
                /// Der Dateiname mit Pfad
                /// </summary>
                DateiPfad,
                /// <summary>
                /// Das  Datum inkl Uhrzeit, wird beim Sortieren verwendet
                /// </summary>
                DatumUhrzeit
            }

            private List<ErgebnisDateiEintrag> _ergebnisDateienEintraege;

            private ErgebnisDateienForm ErgebnisDateienFormular { get; set; }
            private bool IgnoriereEreignis { get; set; }
            private int AnzahlAusgewaehlteEintraege { get; set; }

            /// <summary>
            /// Zeigt die Ergebnisdateien an.
            /// </summary>
            public void Anzeigen()
            {
                Cursor.Current = Cursors.WaitCursor;
                Hauptformular.Cursor = Cursors.WaitCursor;
                ErgebnisDateienFormular = new ErgebnisDateienForm();
                Hauptformular.ribErgebnisDateienArchivieren.Enabled = false;
                Hauptformular.ribErgebnisDateienLoeschen.Enabled = false;
                Hauptformular.ribErgebnisDateien.Visible = true;
                SetzeErgebnisDateien();
                Hauptformular.SelectTab(Hauptformular.ribErgebnisDateien);
                SetzeFormularInHauptPanel(ErgebnisDateienFormular);
            }

            private void SetzeErgebnisDateien()
            {
                ErgebnisDateienFormular.Select();
                string errInfo;
                if (LiesErgebnisDateienEintraege(out _ergebnisDateienEintraege, out errInfo) == false)
                {
                    Hauptformular.Cursor = Cursors.Default;
                    MsgBox.Show(
                        MessageBoxIcon.Exclamation,
                        errInfo,
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Warning,
                        "Ergebnisdateien anzeigen",
                        errInfo);
                    DisableControls();
                    return;
                }
                FuelleErgebnisDateienListe();
                SetzeEreignisse();
                Hauptformular.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
                ErgebnisDateienFormular.listEintraege.Select();
            }

            private void FuelleErgebnisDateienListe()
            {
                Hauptformular.Cursor = Cursors.WaitCursor;
                ErgebnisDateienFormular.listEintraege.Cols[(int)SpaltenErgebnisDateienEnum.DateiPfad].Visible = false;
                ErgebnisDateienFormular.listEintraege.Cols[(int)SpaltenErgebnisDateienEnum.DatumUhrzeit].Visible = false;
                ErgebnisDateienFormular.listEintraege.Cols[(int)SpaltenErgebnisDateienEnum.Explorer].Style.BackgroundImage = Properties.Resources.explorer;
                ErgebnisDateienFormular.listEintraege.Cols[(int)SpaltenErgebnisDateienEnum.Explorer].Style.BackgroundImageLayout = ImageAlignEnum.Scale;

                DisableControls();

                ErgebnisDateienFormular.listEintraege.BeginUpdate();
                while (ErgebnisDateienFormular.listEintraege.Rows.Count > ErgebnisDateienFormular.listEintraege.Rows.Fixed)
                {
                    ErgebnisDateienFormular.listEintraege.Rows.Remove(ErgebnisDateienFormular.listEintraege.Rows.Fixed);
                }
                ErgebnisDateienFormular.listEintraege.EndUpdate();
                if (_ergebnisDateienEintraege.Count > 0)
                {
                    ErgebnisDateienFormular.listEintraege.BeginUpdate();
                    ErgebnisDateienFormular.listEintraege.Rows.Add(_ergebnisDateienEintraege.Count);
                    var i = 1;
                    foreach (var de in _ergebnisDateienEintraege)
                    {
                        ErgebnisDateienFormular.listEintraege[i, (int)SpaltenErgebnisDateienEnum.Datei] = de.Datei;
                        ErgebnisDateienFormular.listEintraege[i, (int)SpaltenErgebnisDateienEnum.Datum] = de.Datum;
                        ErgebnisDateienFormular.listEintraege[i, (int)SpaltenErgebnisDateienEnum.Explorer] = string.Empty;
                        ErgebnisDateienFormular.listEintraege[i, (int)SpaltenErgebnisDateienEnum.Auswahl] = false;
                        ErgebnisDateienFormular.listEintraege[i, (int)SpaltenErgebnisDateienEnum.DateiPfad] = de.DateiPfad;
                        ErgebnisDateienFormular.listEintraege[i, (int)SpaltenErgebnisDateienEnum.DatumUhrzeit] = de.DatumUhrzeit;
                        i++;
                    }
                    ErgebnisDateienFormular.listEintraege.Select(ErgebnisDateienFormular.listEintraege.Rows.Fixed, (int)SpaltenErgebnisDateienEnum.Datei);
                    ErgebnisDateienFormular.listEintraege.Sort(SortFlags.Descending, (int)SpaltenErgebnisDateienEnum.DatumUhrzeit);
                    ErgebnisDateienFormular.listEintraege.Select(ErgebnisDateienFormular.listEintraege.Rows.Fixed, (int)SpaltenErgebnisDateienEnum.Datei);
                    ErgebnisDateienFormular.listEintraege.EndUpdate();
                    ErgebnisDateienFormular.listEintraege.Enabled = true;
                    ErgebnisDateienFormular.listEintraege.Enabled = true;
                    ErgebnisDateienFormular.chkAlle.Enabled = i > 0;
                }
                else
                {
                    ErgebnisDateienFormular.listEintraege.Rows.Add(1);
                    ErgebnisDateienFormular.listEintraege.AllowMerging = AllowMergingEnum.Spill;
                    ErgebnisDateienFormular.listEintraege[ErgebnisDateienFormular.listEintraege.Rows.Fixed, (int)SpaltenErgebnisDateienEnum.Datei] = "Es sind keine Ergebnisdateien vorhanden.";
                    ErgebnisDateienFormular.listEintraege.Enabled = false;
                    Hauptformular.Cursor = Cursors.Default;
                }
                Hauptformular.Cursor = Cursors.Default;
            }

            private void DisableControls()
            {
                IgnoriereEreignis = true;
                ErgebnisDateienFormular.chkAlle.CheckState = CheckState.Unchecked;
                IgnoriereEreignis = false;
                Hauptformular.ribErgebnisDateienArchivieren.Enabled = false;
                Hauptformular.ribErgebnisDateienLoeschen.Enabled = false;
                ErgebnisDateienFormular.chkAlle.Enabled = false;
                ErgebnisDateienFormular.listEintraege.Enabled = false;
            }

            private void SetzeEreignisse()
            {
                Hauptformular.ribErgebnisDateienArchivieren.Click -= ErgebnisDateienArchivierenClick;
                Hauptformular.ribErgebnisDateienArchivieren.Click += ErgebnisDateienArchivierenClick;
                Hauptformular.ribErgebnisDateienLoeschen.Click -= ErgebnisDateienLoeschenClick;
                Hauptformular.ribErgebnisDateienLoeschen.Click += ErgebnisDateienLoeschenClick;
                ErgebnisDateienFormular.listEintraege.CellChecked += EintragCellChecked;
                ErgebnisDateienFormular.listEintraege.MouseClick -= EintragClick;
                ErgebnisDateienFormular.listEintraege.MouseClick += EintragClick;
                ErgebnisDateienFormular.chkAlle.CheckStateChanged += AuswahlAlleCheckStateChanged;
            }

            private void ErgebnisDateienArchivierenClick(object sender, EventArgs e)
            {
                var saveFileDialog = new SaveFileDialog
                                         {
                                             Title = "Bitte geben Sie einen Dateinamen für das Archiv an.",
                                             Filter = "Archivdatei (*.zip)|*.zip",
                                             AddExtension = true,
                                             CheckPathExists = true,
                                             AutoUpgradeEnabled = true,
                                             RestoreDirectory = true,
                                             InitialDirectory = FunktionenCore.LetztesExplorerVerzeichnis,
                                         };

                if (saveFileDialog.ShowDialog(ErgebnisDateienFormular) != DialogResult.OK)
                {
                    return;
                }

                ErgebnisDateienFormular.Cursor = Cursors.WaitCursor;

                string info;
                if (!Helper.LoescheDatei(saveFileDialog.FileName, out info))
                {
                    var fehler = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden! {1}", saveFileDialog.FileName, info);
                    MsgBox.Show(
                    MessageBoxIcon.Exclamation,
                    fehler,
                    FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Warning,
                    "Archivieren und löschen",
                    fehler);
                    return;
                }

                var counterFehler = 0;
                var zipFile = new C1ZipFile(saveFileDialog.FileName) { CompressionLevel = CompressionLevelEnum.DefaultCompression };

                Hauptformular.lblStatus.Text = "archiviere und lösche...";
                Hauptformular.mainProgressBar.Minimum = 0;
                Hauptformular.mainProgressBar.Maximum = AnzahlAusgewaehlteEintraege;
                Hauptformular.mainProgressBar.Value = Hauptformular.mainProgressBar.Minimum;
                Hauptformular.mainProgressBar.Visible = true;

                for (var i = ErgebnisDateienFormular.listEintraege.Rows.Fixed; i < ErgebnisDateienFormular.listEintraege.Rows.Count; i++)
                {
                    if ((bool)ErgebnisDateienFormular.listEintraege[i, (int)SpaltenErgebnisDateienEnum.Auswahl])
                    {
                        try
                        {
                            zipFile.Entries.Add(ErgebnisDateienFormular.listEintraege[i, (int)SpaltenErgebnisDateienEnum.DateiPfad].ToString(), 0);
                            if (!Helper.LoescheDatei(ErgebnisDateienFormular.listEintraege[i, (int)SpaltenErgebnisDateienEnum.DateiPfad].ToString()))
                            {
                                // nicht gelöschte Datei wieder entfernen aus dem Archiv
                                zipFile.Entries.Remove(zipFile.Entries.Count - 1);
                            }
                            Hauptformular.mainProgressBar.Value++;
                            Hauptformular.mainProgressBar.StatusBar.Refresh();
                        }
                        catch
                        {
                            counterFehler++;
                        }
                    }
                }
                if (counterFehler > 0)
                {
                    FunktionenCore.LetztesExplorerVerzeichnis = saveFileDialog.FileName;
                }
                // Leere Verzeichnisse löschen
                if (!Helper.DeleteEmptyDirs(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, out info))
                {
                    FunktionenCore.ProgrammLogger.Warn(info);
                }
                var geloescht = AnzahlAusgewaehlteEintraege - counterFehler;
                ErgebnisDateienFormular.Cursor = Cursors.Default;
                Hauptformular.lblStatus.Text = "bereit";
                Hauptformular.mainProgressBar.Visible = false;

                if (LiesErgebnisDateienEintraege(out _ergebnisDateienEintraege, out info) == false)
                {
                    Hauptformular.Cursor = Cursors.Default;
                    MsgBox.Show(
                        MessageBoxIcon.Exclamation,
                        info,
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Warning,
                        "Ergebnisdateien anzeigen",
                        info);
                    DisableControls();
                    return;
                }
                FuelleErgebnisDateienListe();

                var message = string.Format(StringHelper.FormatProvider, "Es {0} {1:#,##0} von {2:#,##0} {3} archiviert und gelöscht!",
                    (geloescht == 1 ? "wurde" : "wurden"),
                    geloescht,
                    AnzahlAusgewaehlteEintraege,
                    (AnzahlAusgewaehlteEintraege == 1 ? "Ergebnisdatei" : "Ergebnisdateien"));
                MsgBox.Show(MessageBoxIcon.Information,
                message,
                FunktionenCore.ProgrammTitel,
                TaskDialogCommonIcon.Information,
                "Ergebnisdateien archivieren und löschen",
                message);
            }

            private void ErgebnisDateienLoeschenClick(object sender, EventArgs e)
            {
                var message = AnzahlAusgewaehlteEintraege == 1 ?
                    "Soll die markierte Ergebnisdatei wirklich endgültig gelöscht werden?" :
                     string.Format(StringHelper.FormatProvider, "Sollen die {0:#,##0} markierten Ergebnisdateien wirklich endgültig gelöscht werden?", AnzahlAusgewaehlteEintraege);

                if (MsgBox.Show(
                    Hauptformular,
                    MessageBoxIcon.Question,
                    message,
                    FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Information,
                    "Ergebnisdateien löschen",
                    message,
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }

                ErgebnisDateienFormular.Cursor = Cursors.WaitCursor;

                string info;
                var counterFehler = 0;

                Hauptformular.lblStatus.Text = "lösche...";
                Hauptformular.mainProgressBar.Minimum = 0;
                Hauptformular.mainProgressBar.Maximum = AnzahlAusgewaehlteEintraege;
                Hauptformular.mainProgressBar.Value = Hauptformular.mainProgressBar.Minimum;
                Hauptformular.mainProgressBar.Visible = true;

                for (var i = ErgebnisDateienFormular.listEintraege.Rows.Fixed; i < ErgebnisDateienFormular.listEintraege.Rows.Count; i++)
                {
                    if ((bool)ErgebnisDateienFormular.listEintraege[i, (int)SpaltenErgebnisDateienEnum.Auswahl])
                    {
                        try
                        {
                            if (!Helper.LoescheDatei(ErgebnisDateienFormular.listEintraege[i, (int)SpaltenErgebnisDateienEnum.DateiPfad].ToString()))
                            {
                                counterFehler++;
                            }
                            Hauptformular.mainProgressBar.Value++;
                            Hauptformular.mainProgressBar.StatusBar.Refresh();
                        }
                        catch
                        {
                            counterFehler++;
                        }
                    }
                }
                // Leere Verzeichnisse löschen
                if (!Helper.DeleteEmptyDirs(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, out info))
                {
                    FunktionenCore.ProgrammLogger.Warn(info);
                }
                var geloescht = AnzahlAusgewaehlteEintraege - counterFehler;
                ErgebnisDateienFormular.Cursor = Cursors.Default;
                Hauptformular.lblStatus.Text = "bereit";
                Hauptformular.mainProgressBar.Visible = false;

                if (LiesErgebnisDateienEintraege(out _ergebnisDateienEintraege, out info) == false)
                {
                    Hauptformular.Cursor = Cursors.Default;
                    MsgBox.Show(
                        MessageBoxIcon.Exclamation,
                        info,
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Warning,
                        "Ergebnisdateien anzeigen",
                        info);
                    DisableControls();
                    return;
                }
                FuelleErgebnisDateienListe();

                message = string.Format(StringHelper.FormatProvider, "Es {0} {1:#,##0} von {2:#,##0} {3} gelöscht!",
                    (geloescht == 1 ? "wurde" : "wurden"),
                    geloescht,
                    AnzahlAusgewaehlteEintraege,
                    (AnzahlAusgewaehlteEintraege == 1 ? "Ergebnisdatei" : "Ergebnisdateien"));
                MsgBox.Show(MessageBoxIcon.Information,
                message,
                FunktionenCore.ProgrammTitel,
                TaskDialogCommonIcon.Information,
                "Ergebnisdateien löschen",
                message);
            }

            void EintragCellChecked(object sender, RowColEventArgs e)
            {
                Hauptformular.ribErgebnisDateienArchivieren.Enabled = false;
                Hauptformular.ribErgebnisDateienLoeschen.Enabled = false;
                AnzahlAusgewaehlteEintraege = 0;
                for (int i = ErgebnisDateienFormular.listEintraege.Rows.Fixed; i < ErgebnisDateienFormular.listEintraege.Rows.Count; i++)
                {
                    if ((bool)ErgebnisDateienFormular.listEintraege[i, (int)SpaltenErgebnisDateienEnum.Auswahl])
                    {
                        Hauptformular.ribErgebnisDateienArchivieren.Enabled = true;
                        Hauptformular.ribErgebnisDateienLoeschen.Enabled = true;
                        AnzahlAusgewaehlteEintraege++;
                    }
                }

                IgnoriereEreignis = true;
                if (AnzahlAusgewaehlteEintraege == (ErgebnisDateienFormular.listEintraege.Rows.Count - ErgebnisDateienFormular.listEintraege.Rows.Fixed))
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

            void EintragClick(object sender, MouseEventArgs e)
            {
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }

                if (ErgebnisDateienFormular.listEintraege.Col > ErgebnisDateienFormular.listEintraege.Cols.Fixed && ErgebnisDateienFormular.listEintraege.Col == (int)SpaltenErgebnisDateienEnum.Explorer)
                {
                    try
                    {
                        System.Diagnostics.Process.Start("explorer.exe", string.Format(StringHelper.FormatProvider, "/e,/select,{0}", ErgebnisDateienFormular.listEintraege[ErgebnisDateienFormular.listEintraege.Row, (int)SpaltenErgebnisDateienEnum.DateiPfad]));
                    }
                    catch (Exception exception)
                    {
                        var fehler = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht im Windows-Explorer angezeigt werden! {1}", 
                            ErgebnisDateienFormular.listEintraege[ErgebnisDateienFormular.listEintraege.Row, (int)SpaltenErgebnisDateienEnum.Datei],
                            exception.Message);
                        MsgBox.Show(
                            MessageBoxIcon.Exclamation,
                            fehler,
                            FunktionenCore.ProgrammTitel,
                            TaskDialogCommonIcon.Warning,
                            "Datei im Windows-Explorer anzeigen",
                            fehler);
                    }
                    ErgebnisDateienFormular.listEintraege.Select(ErgebnisDateienFormular.listEintraege.Row, 0);
                }
            }

            void AuswahlAlleCheckStateChanged(object sender, EventArgs e)
            {
                if (IgnoriereEreignis)
                {
                    return;
                }
                if (ErgebnisDateienFormular.chkAlle.CheckState == CheckState.Indeterminate)
                {
                    IgnoriereEreignis = true;
                    ErgebnisDateienFormular.chkAlle.CheckState = CheckState.Unchecked;
                    IgnoriereEreignis = false;
                }
                AnzahlAusgewaehlteEintraege = 0;
                for (var i = ErgebnisDateienFormular.listEintraege.Rows.Fixed; i < ErgebnisDateienFormular.listEintraege.Rows.Count; i++)
                {
                    ErgebnisDateienFormular.listEintraege.SetCellCheck(i, (int)SpaltenErgebnisDateienEnum.Auswahl,
                        ErgebnisDateienFormular.chkAlle.CheckState == CheckState.Checked ? CheckEnum.Checked : CheckEnum.Unchecked);
                    if ((bool)ErgebnisDateienFormular.listEintraege[i, (int)SpaltenErgebnisDateienEnum.Auswahl])
                    {
                        Hauptformular.ribErgebnisDateienArchivieren.Enabled = true;
                        Hauptformular.ribErgebnisDateienLoeschen.Enabled = true;
                        AnzahlAusgewaehlteEintraege++;
                    }
                }
                Hauptformular.ribErgebnisDateienArchivieren.Enabled = AnzahlAusgewaehlteEintraege > 0;
                Hauptformular.ribErgebnisDateienLoeschen.Enabled = AnzahlAusgewaehlteEintraege > 0;
            }

            private bool LiesErgebnisDateienEintraege(out List<ErgebnisDateiEintrag> ergebnisDateienEintraege, out string err)
            {
                ergebnisDateienEintraege = new List<ErgebnisDateiEintrag>();
                err = string.Empty;

                if (!Directory.Exists(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra))
                {
                    return true;
                }

                try
                {
                    foreach (var datei in Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, "*.erg.xml", SearchOption.AllDirectories))
                    {
                        var ergebnisDateienEintrag = new ErgebnisDateiEintrag(datei);
                        try
                        {
                            ergebnisDateienEintrag.Datei = Path.GetFileName(datei);
                        }
                        catch (Exception ex)
                        {
                            err = string.Format(StringHelper.FormatProvider,
                                "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                            return false;
                        }
                        try
                        {
                            ergebnisDateienEintrag.Datum = string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy}", File.GetLastWriteTime(datei).ToLocalTime());
                        }
                        catch (Exception ex)
                        {
                            err = string.Format(StringHelper.FormatProvider,
                                "Das Datum der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                            return false;
                        }
                        try
                        {
                            ergebnisDateienEintrag.DatumUhrzeit = File.GetLastWriteTime(datei).ToLocalTime();
                        }
                        catch (Exception ex)
                        {
                            err = string.Format(StringHelper.FormatProvider,
                                "Die Uhrzeit der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                            return false;
                        }
                        ergebnisDateienEintraege.Add(ergebnisDateienEintrag);
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider,
                        "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, ex.Message);
                    return false;
                }
                return true;
            }
            /// <summary>
            /// Ermittelt die Anzahl der Ergebnisdateien.
            /// </summary>
            /// <returns>Die Anzahl 0 wenn Fehler</returns>
            public long ErmittleAnzahlDerErgebnisdateien()
            {
                // ReSharper disable once StringLiteralTypo
                const string filter = "*.erg.xml";
                long ret = 0;
                if (!Directory.Exists(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra))
                {
                    return ret;
                }
                try
                {
                    ret = Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, filter, SearchOption.AllDirectories).LongLength;
                }
                catch (Exception ex)
                {
                    var fehler = string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, ex.Message);
                    MsgBox.Show(
                     MessageBoxIcon.Exclamation,
                     fehler,
                     FunktionenCore.ProgrammTitel,
                     TaskDialogCommonIcon.Warning,
                     "Verzeichnis durchsuchen",
                     fehler);
                }
                return ret;
            }
        }

        private class ErgebnisDateiEintrag
        {
            public ErgebnisDateiEintrag(string datei)
            {
                DateiPfad = datei;
            }

            public string Datei { get; set; }
            public string Datum { get; set; }
            public DateTime DatumUhrzeit { get; set; }
            public string DateiPfad { get; }
        }


    }
}
