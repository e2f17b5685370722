/*
 * Manages the send archive and the certificate list. ErmittleDateien walks the archive directory
 * and records every file outside the VsNr subtree in ArchivDateien. It also fills AnzahlDateien
 * and AnzahlDateienAelter3Monate, which ArchivVerzeichnisArchivierenLoeschen then uses as the
 * progress maximum and as the denominator in its messages, so it must run before any delete or
 * archive pass. ZeigeGroesseDesSendeArchivsAn gets its totals from
 * ErmittleWerteDesArchivVerzeichnisses. The certificate part fills a ListView and two combo boxes
 * from the configured certificates, edits a single certificate, and selects the active and
 * standard certificate by request Id, returning numeric result codes.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Authentication;
using C1.C1Zip;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Base64;
using SOLRATIA.dakota.Drucken;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Mapi;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.RegHelper;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.StringHelper;
using SOLRATIA.dakota.Util;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.VerschlWort;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using SOLRATIA.StammdatenServer;
using SOLRATIA.dakota.Ftp;
using SOLRATIA.dakota.Http;

// ReSharper disable once CheckNamespace
namespace SOLRATIA.dakota
{
	#region GUI-Management

	public partial class DakotaGui
	{
		#region Sendearchiv

		internal partial class Sendearchiv
		{
			#region Methoden

			/// <summary>
			/// Either zips the selected files into a user-chosen archive and then deletes them, or
			/// only deletes them after a Yes/No confirmation. The selection is all listed files, or
			/// only those flagged older than three months. Cancelling either dialog returns before
			/// any file is touched. Afterwards empty directories are removed, the size label and
			/// file list are rebuilt, and a summary of deleted versus selected files is shown.
			/// </summary>
			private void ArchivVerzeichnisArchivierenLoeschen(bool nurDateinenDieAelterAls3MonateSind, bool archivieren)
			{
				// Stays null in the delete-only path; it is dereferenced only under archivieren.
				SaveFileDialog archivDateiName = null;
				string meldung;
				if (archivieren)
				{
					// Frage ob weiter gemacht werden soll
					archivDateiName = new SaveFileDialog
					{
						Title = @"Geben Sie einen Dateinamen für das Archiv an.",
						Filter = @"Archivdatei (*.zip)|*.zip",
						AddExtension = true,
						CheckPathExists = true,
						AutoUpgradeEnabled = true,
						RestoreDirectory = true,
						InitialDirectory = FunktionenCore.LetztesExplorerVerzeichnis
					};
					// Anything but OK aborts with nothing changed.
					if (archivDateiName.ShowDialog(SendearchivFormular) != DialogResult.OK)
						return;

					// An existing file at the chosen path is removed before the zip is opened
					// there; a failure to delete it is ignored.
					if (File.Exists(archivDateiName.FileName))
						// ReSharper disable once EmptyGeneralCatchClause
						try
						{ File.Delete(archivDateiName.FileName); }
						catch
						{}
				}
				else
				{
					// Singular wording only when exactly one file is selected; otherwise the count
					// is shown with thousands grouping via "#,##0".
					meldung = (nurDateinenDieAelterAls3MonateSind ? AnzahlDateienAelter3Monate : AnzahlDateien) ==
						1
						? "Soll die archivierte Datei wirklich endgültig gelöscht werden?"
						: String.Format(StringHelper.StringHelper.FormatProvider,
							"Sollen die {0:#,##0} archivierten Dateien wirklich endgültig gelöscht werden?",
							nurDateinenDieAelterAls3MonateSind ? AnzahlDateienAelter3Monate : AnzahlDateien);
					// Button2 (No) is the default, and any answer other than Yes aborts.
					if (
						MsgBox.Show(DakotaGui.Hauptformular, MessageBoxIcon.Question, meldung,
							FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, @"Dateien löschen", meldung,
							MessageBoxButtons.YesNo,
							MessageBoxDefaultButton.Button2) != DialogResult.Yes)
						return;
				}

				SendearchivFormular.Cursor = Cursors.WaitCursor;
				DakotaGui.Hauptformular.Cursor = Cursors.WaitCursor;
				var anzahlNichtGeloeschteDateien = 0;

				C1ZipFile archivDatei = null;
				if (archivieren)
					archivDatei = new C1ZipFile(archivDateiName.FileName)
					{
						CompressionLevel = CompressionLevelEnum.DefaultCompression
					};

				DakotaGui.Hauptformular.lblStatus.Text = archivieren ? "archivere und lösche..." : "lösche...";
				DakotaGui.Hauptformular.mainProgressBar.Minimum = 0;
				DakotaGui.Hauptformular.mainProgressBar.Maximum = nurDateinenDieAelterAls3MonateSind
					? AnzahlDateienAelter3Monate
					: AnzahlDateien;
				DakotaGui.Hauptformular.mainProgressBar.Value = DakotaGui.Hauptformular.mainProgressBar.Minimum;
				DakotaGui.Hauptformular.mainProgressBar.Visible = true;

				foreach (var archivDatei1 in ArchivDateien)
				{
					// With the three-month flag set, files not flagged AelterAls3Monate are
					// skipped and neither archived, deleted nor counted as failures.
					if (nurDateinenDieAelterAls3MonateSind)
						if (!archivDatei1.AelterAls3Monate)
							continue;

					try
					{
						// Each file is added to the zip before it is deleted, so an entry only
						// stays if the deletion below succeeds.
						if (archivieren)
							archivDatei.Entries.Add(archivDatei1.DateiPfad, 3);

						// ReSharper disable once InvertIf
						if (!Helper.Helper.LoescheDatei(archivDatei1.DateiPfad))
						{
							// A file that could not be deleted counts as not deleted. When
							// archiving, its entry, which is the last one added, is removed again
							// so the zip holds no file that still sits in the archive directory.
							anzahlNichtGeloeschteDateien++;
							if (archivieren)
								// Datei kann aus irgendeinem Grund nicht gelöscht werden.
								// Folglich muss sie wieder aus dem Zip-Archiv entfernt werden
								// (damit im Zip-Archiv nicht eine Datei ist, die es im Dateisystem nicht gibt).
								archivDatei.Entries.Remove(archivDatei.Entries.Count - 1);
						}

						// Reached only when no exception occurred for this file.
						DakotaGui.Hauptformular.mainProgressBar.Value++;
						DakotaGui.Hauptformular.mainProgressBar.StatusBar.Refresh();
					}
					catch
					{
						// Any exception from adding to the zip, deleting or updating the progress
						// bar counts the file as not deleted, and the bar is not advanced.
						anzahlNichtGeloeschteDateien++;
					}
				}

				// Stores the chosen archive file name as the starting point for the next file
				// dialog.
				if (archivieren)
					FunktionenCore.LetztesExplorerVerzeichnis = archivDateiName.FileName;

				// jetzt alle Verzeichnisse löschen, die leer sind
				string loeschFehler;
				// Failure to remove empty directories is only logged as a warning; the user is not
				// told.
				if (!Helper.Helper.DeleteEmptyDirs(ArchivVerzeichnis, out loeschFehler))
					FunktionenCore.ProgrammLogger.Warn(loeschFehler);

				// jetzt noch die Anzahl der gelöschten Dateien ermitteln
				var anzahlGeloeschteDateien = (nurDateinenDieAelterAls3MonateSind
					? AnzahlDateienAelter3Monate
					: AnzahlDateien) -
					anzahlNichtGeloeschteDateien;
				// Total selected count, used as the "von" figure in the summary.
				var anzahlDateien = nurDateinenDieAelterAls3MonateSind
					? AnzahlDateienAelter3Monate
					: AnzahlDateien;

				// The status label and progress bar are reset before the summary dialog, so the
				// main form is idle while it is shown.
				DakotaGui.Hauptformular.lblStatus.Text = @"bereit";
				DakotaGui.Hauptformular.mainProgressBar.Visible = false;

				SendearchivFormular.Cursor = Cursors.Default;
				DakotaGui.Hauptformular.Cursor = Cursors.Default;

				// und jetzt noch einmal die Anzahl und die Datein gesamt aktualisieren
				ZeigeGroesseDesSendeArchivsAn();
				// Rebuilding the list also resets and recounts both counters, so a later pass
				// works on what is left on disk.
				ArchivDateien = ErmittleDateien();

				EnableControls();

				// Example: 10 selected files with 2 failures while archiving gives "Es wurden 8
				// von 10 Dateien archiviert und gelöscht!"; with exactly 1 deleted it reads
				// "wurde" and "Datei".
				meldung = String.Format(StringHelper.StringHelper.FormatProvider,
					"Es {0} {1:#,##0} von {2:#,##0} {3} {4}gelöscht!",
					anzahlGeloeschteDateien == 1 ? "wurde" : "wurden", anzahlGeloeschteDateien, anzahlDateien,
					anzahlGeloeschteDateien == 1 ? "Datei" : "Dateien", archivieren ? "archiviert und " : String.Empty);
				MsgBox.Show(MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel,
					TaskDialogCommonIcon.Information,
					String.Format(StringHelper.StringHelper.FormatProvider, "Dateien {0}löschen",
						archivieren ? "archivieren und " : String.Empty), meldung);
			}

			/// <summary>
			/// Renders the info label from the totals of ErmittleWerteDesArchivVerzeichnisses. The
			/// VsNr file count it returns is not shown. The extra phrase about the communication
			/// server appears only for the Dakota2Go variant, and "belegt"/"belegen" follows the
			/// singular or plural of the file count.
			/// </summary>
			private void ZeigeGroesseDesSendeArchivsAn()
			{
				ErmittleWerteDesArchivVerzeichnisses(SendearchivFormular, out var anzahlArchivDateien,
					out var anzahlVsNrDateien, out var groesseArchivDateien);

				SendearchivFormular.lblInfo.Text = String.Format(StringHelper.StringHelper.FormatProvider,
					"<b>Sendearchiv</b><br><br>Das Sendearchiv enthält alle Dateien, die von {0} per dakota-E-Mail {1}versandt worden sind, in verschlüsselter Form.<br><br>Im Sendearchiv befinden sich derzeit<br><br>- {2:#,0} verschlüsselte {3}, die {4} Speicherplatz {5}.",
					Variante.Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante),
					FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota2Go ? "oder über den Kommunikationsserver " : String.Empty,
					anzahlArchivDateien, anzahlArchivDateien == 1 ? "Datei" : "Dateien",
					Helper.Helper.FormatiereBytes(groesseArchivDateien), anzahlArchivDateien == 1 ? "belegt" : "belegen");
			}

			/// <summary>
			/// Opens Explorer on the archive directory using the /e switch with the path in quotes.
			/// Any exception from Process.Start is shown as a warning that includes the exception
			/// message.
			/// </summary>
			private void SendeArchivVerzeichnisAnzeigenClick(object sender, EventArgs e)
			{
				try
				{
					Process.Start("explorer.exe", "/e,\"" + ArchivVerzeichnis + "\"");
				}
				catch (Exception ex)
				{
					var fehlerMeldung = String.Format(StringHelper.StringHelper.FormatProvider,
						"Das Verzeichnis \"{0}\" kann nicht angezeigt  werden! {1}", ArchivVerzeichnis, ex.Message);
					MsgBox.Show(SendearchivFormular, MessageBoxIcon.Exclamation, fehlerMeldung,
						FunktionenCore.ProgrammTitel,
						TaskDialogCommonIcon.Warning, @"Sendeverzeichnis anzeigen", fehlerMeldung);
				}
			}

			/// <summary>
			/// Resets both counters, then lists every file below ArchivVerzeichnis recursively,
			/// skipping paths that start with VsNrVerzeichnis. A missing directory yields an empty
			/// list with zero counts. If one file's information cannot be read, a warning is shown
			/// and the loop stops, returning the files gathered so far.
			/// </summary>
			private List<ArchivDatei> ErmittleDateien()
			{
				AnzahlDateien = 0;
				AnzahlDateienAelter3Monate = 0;
				var alleDateien = new List<ArchivDatei>();
				if (!Directory.Exists(ArchivVerzeichnis))
					return alleDateien;

				// alle Dateien, die im Verzeichnis liegen auflisten
				try
				{
					foreach (
						var archivDatei in
							Directory.GetFiles(ArchivVerzeichnis, @"*", SearchOption.AllDirectories))
					{
						// Case-insensitive prefix test, so every file under the VsNr directory is
						// excluded from both the list and the counts.
						if (archivDatei.StartsWith(VsNrVerzeichnis, StringComparison.OrdinalIgnoreCase))
							continue;

						// Counted before its age is read, so the file is included in AnzahlDateien
						// even when the FileInfo step below fails.
						AnzahlDateien++;

						var d = new ArchivDatei
						{
							DateiPfad = archivDatei
						};

						try
						{
							var dateiInfo = new FileInfo(archivDatei);
							// Both timestamps are converted to local time before comparing, and a
							// file counts as old only when strictly before DatumVor3Monten.
							d.AelterAls3Monate = dateiInfo.LastWriteTime.ToLocalTime() < DatumVor3Monten.ToLocalTime();
							if (d.AelterAls3Monate)
								AnzahlDateienAelter3Monate++;
						}
						catch (Exception ex)
						{
							var fehlerMeldung = String.Format(StringHelper.StringHelper.FormatProvider,
								"Die Information der Datei \"{0}\" kann nicht ermittelt werden! {1}", archivDatei, ex.Message);
							MsgBox.Show(SendearchivFormular, MessageBoxIcon.Exclamation, fehlerMeldung,
								FunktionenCore.ProgrammTitel,
								TaskDialogCommonIcon.Warning, @"Verzeichnis durchsuchen",
								fehlerMeldung);
							// Stops scanning all remaining files after the first unreadable one.
							break;
						}

						alleDateien.Add(d);
					}
				}
				catch (Exception ex)
				{
					// Errors from the directory enumeration itself land here and are shown as a
					// warning; the list collected up to that point is returned.
					var fehlerMeldung = String.Format(StringHelper.StringHelper.FormatProvider,
						"Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", ArchivVerzeichnis, ex.Message);
					MsgBox.Show(SendearchivFormular, MessageBoxIcon.Exclamation, fehlerMeldung,
						FunktionenCore.ProgrammTitel,
						TaskDialogCommonIcon.Warning, @"Verzeichnis durchsuchen", fehlerMeldung);
				}
				return alleDateien;
			}

			/// <summary>
			/// Computes, for the given dialog owner, the number and total byte size of the archive
			/// files, plus separately the number of files under VsNrVerzeichnis, which are not
			/// counted or sized. All outputs are zero when the directory does not exist.
			/// </summary>
			public void ErmittleWerteDesArchivVerzeichnisses(IWin32Window owner, out long anzahlArchivDateien,
				out long anzahlVsNrDatein, out long groesseArchivDateien)
			{
				anzahlArchivDateien = 0;
				anzahlVsNrDatein = 0;
				groesseArchivDateien = 0;

				if (!Directory.Exists(ArchivVerzeichnis))
					return;

				// alle Dateien, die im Verzeichnis liegen auflisten
				try
				{
					foreach (
						var archivDatei in
							Directory.GetFiles(ArchivVerzeichnis, @"*", SearchOption.AllDirectories))
					{
						// Bestätigungsdatein nicht mit zählen
						if (archivDatei.StartsWith(VsNrVerzeichnis, StringComparison.OrdinalIgnoreCase))
						{
							// VsNr files are only counted; their size is not added.
							anzahlVsNrDatein++;
							continue;
						}

						try
						{
							var dateiInfo = new FileInfo(archivDatei);
							// Sizes are summed as long, so totals beyond 2 GB do not overflow.
							groesseArchivDateien += dateiInfo.Length;
						}
						catch (Exception ex)
						{
							var fehlerMeldung = String.Format(StringHelper.StringHelper.FormatProvider,
								"Die Information der Datei \"{0}\" kann nicht ermittelt werden! {1}", archivDatei, ex.Message);
							MsgBox.Show(owner, MessageBoxIcon.Exclamation, fehlerMeldung,
								FunktionenCore.ProgrammTitel,
								TaskDialogCommonIcon.Warning, @"Verzeichnis durchsuchen",
								fehlerMeldung);
							// The failing file is neither sized nor counted, and files after it
							// are not visited, so the totals cover only the files before it.
							break;
						}
						// Incremented only after the size was read successfully.
						anzahlArchivDateien++;
					}
				}
				catch (Exception ex)
				{
					var fehlerMeldung = String.Format(StringHelper.StringHelper.FormatProvider,
						"Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", ArchivVerzeichnis, ex.Message);
					MsgBox.Show(owner, MessageBoxIcon.Exclamation, fehlerMeldung,
						FunktionenCore.ProgrammTitel,
						TaskDialogCommonIcon.Warning, @"Verzeichnis durchsuchen", fehlerMeldung);
				}
			}

			#endregion

			#region interne Klassen

			/// <summary>
			/// One entry per archived file: the full path and whether its last write time lies
			/// before the three-month cut-off, both set by ErmittleDateien.
			/// </summary>
			private class ArchivDatei
			{
				#region Eigenschaften

				public string DateiPfad { get; set; }
				public bool AelterAls3Monate { get; set; }

				#endregion
			}

			#endregion
		}

		#endregion

		#region Zertifikate

		public class ZertifikateVerwalten
		{
			#region Zertifikate

			#region Konstante, Enumerationen und Strukturen

			/// <summary>
			/// Values double as ListView image indexes into the ImageList built in
			/// FuelleZertifikatsListe, whose images are added in the order ohne, aktiv, standard,
			/// abgelaufen (indexes 0 to 3).
			/// </summary>
			public enum ZertifikatImageIndexEnum
			{
				/// <summary>
				/// -1 means the item is given no image index from the list.
				/// </summary>
				Ohne = -1,
				// ReSharper disable once UnusedMember.Global
				Geloescht = 0,
				AktivesZertifikat = 1,
				StandardZertifikat = 2,
				Abgelaufen = 3
			}

			#endregion

			#region Methoden

			/// <summary>
			/// Builds the certificate list form and shows it in one of two ways. When the program
			/// function is ZertifikateVerwalten, the form is embedded in the main panel under a
			/// wait cursor. Otherwise it is shown as a standalone modal dialog with OK and Cancel.
			/// In that case Environment.ExitCode becomes 0 on OK and 6 on anything else, and the
			/// method returns without touching the main form.
			/// </summary>
			public void ZertifikateAnzeigen()
			{
				var zertifikatsListeFormular = new Formulare.ZertifikatsListeForm();
				zertifikatsListeFormular.lblStandard.Text = String.Format(StringHelper.StringHelper.FormatProvider,
					"<b>Beim Start von {0} immer folgendes Zertifikat benutzen:</b>",
					Variante.Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));

				if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.ZertifikateVerwalten)
					DakotaGui.Hauptformular.Cursor = Cursors.WaitCursor;
				FuelleZertifikatsListe(zertifikatsListeFormular, true);

				if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.ZertifikateVerwalten)
				{
					zertifikatsListeFormular.ShowInTaskbar = true;
					zertifikatsListeFormular.StartPosition = FormStartPosition.CenterScreen;
					zertifikatsListeFormular.cmdOk.Visible = true;
					zertifikatsListeFormular.cmdAbbrechen.Visible = true;

					Environment.ExitCode = zertifikatsListeFormular.ShowDialog() !=
						DialogResult.OK
							? 6
							: 0;
					return;
				}

				DakotaGui.SetzeFormularInHauptPanel(zertifikatsListeFormular);
				DakotaGui.Hauptformular.Cursor = Cursors.Default;
			}

			/// <summary>
			/// Rebuilds the certificate ListView and, when fuelleComboBoxen is true, the standard
			/// and active combo boxes. The work runs between BeginUpdate and EndUpdate, with
			/// IgnoriereEvents raised for the whole rebuild, including the combo selections, and
			/// cleared only after EnableSteuerElemente. With fuelleComboBoxen false, the combo
			/// boxes keep their current items and selection.
			/// </summary>
			public static void FuelleZertifikatsListe(Formulare.ZertifikatsListeForm zertifikatsListeFormular, bool fuelleComboBoxen)
			{
				zertifikatsListeFormular.IgnoriereEvents = true;

				zertifikatsListeFormular.listZertifikate.BeginUpdate();
				zertifikatsListeFormular.listZertifikate.Clear();
				// Columns are cleared and recreated by SetzeHeaderZertifikatsListe, whose order
				// must match the sub-items added below: Id, institution, label, transfer type,
				// valid from, valid until.
				zertifikatsListeFormular.listZertifikate.Columns.Clear();

				if (fuelleComboBoxen)
				{
					zertifikatsListeFormular.cboStandard.Items.Clear();
					zertifikatsListeFormular.cboAktiv.Items.Clear();
				}

				SetzeHeaderZertifikatsListe(zertifikatsListeFormular);

				// A new ImageList is created on every rebuild; the "ohne" slot reuses the active
				// icon.
				var imageList = new ImageList();
				imageList.Images.Add("ohne", Properties.Resources.zertifikatKleinAktiv);
				imageList.Images.Add("aktiv", Properties.Resources.zertifikatKleinAktiv);
				imageList.Images.Add("standard", Properties.Resources.zertifikatKleinStandard);
				imageList.Images.Add("abgelaufen", Properties.Resources.zertifikatKleinAbgelaufen);

				zertifikatsListeFormular.listZertifikate.SmallImageList = imageList;
				zertifikatsListeFormular.listZertifikate.LargeImageList = imageList;

				var u = new UebertragungCore();
				foreach (var z in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
				{
					// Deleted certificates appear neither in the list nor in the combo boxes.
					if (z.IstGeloescht)
						continue;

					// Active takes precedence over standard, and an expired status overrides both.
					// For example, an active certificate whose status is Abgelaufen gets index 3.
					var imageIndex = ZertifikateVerwalten.ZertifikatImageIndexEnum.Ohne;
					if (z.IstAktivesZertifikat)
						imageIndex = ZertifikateVerwalten.ZertifikatImageIndexEnum.AktivesZertifikat;
					else if (z.IstStandardZertifikat)
						imageIndex = ZertifikateVerwalten.ZertifikatImageIndexEnum.StandardZertifikat;
					if (z.ZertifizierungsAntrag.ZertifikatsStatus == Crypt.Crypt.ZertifikatsStatusEnum.Abgelaufen)
						imageIndex = ZertifikateVerwalten.ZertifikatImageIndexEnum.Abgelaufen;

					// The item text is the request Id, and Tag carries the certificate number as a
					// string.
					var itm = new ListViewItem(z.ZertifizierungsAntrag.Id, (int)imageIndex)
					{
						Tag = String.Format(StringHelper.StringHelper.FormatProvider, "{0}", z.ZertifikatsNummer)
					};
					if (fuelleComboBoxen)
					{
						// The same ComboBoxItem instance goes into both combo boxes. Its display
						// value falls back to "Zertifikat für <Id>" when the label is empty, and
						// Key is the certificate number formatted invariantly.
						var cboItem = new ComboBoxItem
						{
							Value = !String.IsNullOrEmpty(z.Bezeichnung)
								? z.Bezeichnung
								: String.Format(StringHelper.StringHelper.FormatProvider, "Zertifikat für {0}", z.ZertifizierungsAntrag.Id),
							Key = z.ZertifikatsNummer.ToString(CultureInfo.InvariantCulture)
						};
						zertifikatsListeFormular.cboStandard.Items.Add(cboItem);
						// If several certificates carry the flag, the last one added stays
						// selected; if none does, no selection is set here.
						if (z.IstStandardZertifikat)
							zertifikatsListeFormular.cboStandard.SelectedIndex = zertifikatsListeFormular.cboStandard.Items.Count - 1;

						zertifikatsListeFormular.cboAktiv.Items.Add(cboItem);
						if (z.IstAktivesZertifikat)
							zertifikatsListeFormular.cboAktiv.SelectedIndex = zertifikatsListeFormular.cboAktiv.Items.Count - 1;
					}

					itm.SubItems.Add(z.ZertifizierungsAntrag.Institution);
					itm.SubItems.Add(z.Bezeichnung);
					itm.SubItems.Add(u.UebertragungsartBezeichnung(z.UebertragungsArt));
					// Dates are formatted as dd.MM.yyyy; a missing date gives an empty cell so the
					// column count stays aligned.
					itm.SubItems.Add(z.ZertifizierungsAntrag.ZertifikatGueltigVon.HasValue
						? String.Format(StringHelper.StringHelper.FormatProvider, "{0:dd.MM.yyyy}", z.ZertifizierungsAntrag.ZertifikatGueltigVon)
						: "");
					itm.SubItems.Add(z.ZertifizierungsAntrag.ZertifikatGueltigBis.HasValue
						? String.Format(StringHelper.StringHelper.FormatProvider, "{0:dd.MM.yyyy}", z.ZertifizierungsAntrag.ZertifikatGueltigBis)
						: "");

					zertifikatsListeFormular.listZertifikate.Items.Add(itm);
				}

				// Liste auf die erste Spalte sortieren
				zertifikatsListeFormular.listZertifikate.ListViewItemSorter = new ListViewSorter();
				((ListViewSorter)zertifikatsListeFormular.listZertifikate.ListViewItemSorter).Column = 0;
				// A ListViewSorter is attached for column 0, the request Id, and the list is
				// sorted ascending once after filling.
				zertifikatsListeFormular.listZertifikate.Sorting = SortOrder.Ascending;
				zertifikatsListeFormular.listZertifikate.Sort();

				zertifikatsListeFormular.listZertifikate.EndUpdate();
				zertifikatsListeFormular.ResizeColumnHeaders();

				zertifikatsListeFormular.EnableSteuerElemente();
				zertifikatsListeFormular.IgnoriereEvents = false;
			}

			/// <summary>
			/// Adds the six columns in the order the rows expect. The first header text depends on
			/// the program variant. The two validity columns are centred and tagged "Datum", the
			/// only per-column marker set here.
			/// </summary>
			private static void SetzeHeaderZertifikatsListe(Formulare.ZertifikatsListeForm zertifikatsListeFormular)
			{
				zertifikatsListeFormular.listZertifikate.Columns.Add(Variante.Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante));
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
			/// Shows one certificate modally. Any result other than OK is returned as is, with
			/// bezeichnung left empty. On OK, the edited label is written to the out parameter and
			/// to the certificate object, then persisted through SetzeZertifikat together with the
			/// directory and security question and answer. A failed save shows a message and
			/// returns Cancel, although the in-memory label has already changed.
			/// </summary>
			public static DialogResult ZeigeEinzelnesZertifikatAn(Form owner, Zertifikat zertifikat, out string bezeichnung)
			{
				bezeichnung = String.Empty;

				var zertifikatsForm = new Formulare.ZertifikatEinzelnForm
				{
					Zertifikat = zertifikat
				};
				// The owner's cursor is reset first so the modal dialog is not shown under a wait
				// cursor.
				owner.Cursor = Cursors.Default;
				var dr = zertifikatsForm.ShowDialog(owner);
				if (dr != DialogResult.OK)
					// Formular schließen
					return dr;

				bezeichnung = zertifikatsForm.Bezeichnung;
				zertifikat.Bezeichnung = bezeichnung;

				string fehlerMeldung;
				if (FunktionenCore.KonfigurationGesamt.Zertifikate.SetzeZertifikat(zertifikat.ZertifikatsVerzeichnis,
					zertifikat.Bezeichnung,
					zertifikat.Sicherheitsfrage, zertifikat.Sicherheitsantwort, out fehlerMeldung))
					return DialogResult.OK;

				fehlerMeldung = "Das Zertifikat kann nicht gespeichert werden! " + fehlerMeldung;
				MsgBox.Show(owner, MessageBoxIcon.Asterisk,
					fehlerMeldung,
					FunktionenCore.ProgrammTitel,
					TaskDialogCommonIcon.Information,
					@"Zertifikat speichern", fehlerMeldung);
				return DialogResult.Cancel;
			}

			/// <summary>
			/// Makes the certificate whose request Id matches idStandardZertifikat the active and
			/// standard one, then calls SetzeNeuestesZertifikat over the whole list. Returns 20
			/// when no valid match exists and 14 when any of the three setters fails. Otherwise it
			/// returns 10 for an expired certificate in execute mode, 1 when expiry is within the
			/// warning period, and 0 otherwise.
			/// </summary>
			public int StandardZertifikatSetzen(string idStandardZertifikat)
			{
				// der Standard-Schlüssel wird über die Eigenschaft Id des Zertifizierungsantrags ermittelt.
				// Ist bereits ein gültiges Zertifikat vorhanden, wird das gültige Zertifikat, andernfalls
				// der Zertifizierungsantrag genommen
				var zertifikatsNummer = 0;
				var zusatzMeldung = "";
				foreach (var z1 in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
				{
					// The Id comparison ignores case, and deleted entries are never considered.
					if (z1.IstGeloescht
						|| String.Compare(z1.ZertifizierungsAntrag.Id, idStandardZertifikat,
							StringComparison.OrdinalIgnoreCase) != 0)
						continue;

					// Marks that a matching entry exists, so the warning reads "kein fertig
					// konfiguriertes" when none of the matches is valid, and "kein konfiguriertes"
					// when no Id matched at all.
					zusatzMeldung = " fertig";
					if (z1.ZertifizierungsAntrag.ZertifikatsStatus != Crypt.Crypt.ZertifikatsStatusEnum.Gueltig)
						continue;

					zertifikatsNummer = z1.ZertifikatsNummer;
					break;
				}

				// Zero serves as the not-found marker; the first valid match ends the loop.
				if (zertifikatsNummer == 0)
				{
					FunktionenCore.ProgrammLogger.Warn(String.Format(StringHelper.StringHelper.FormatProvider,
						"es existiert kein{0} konfiguriertes Zertifikat für {1} \"{2}\"", zusatzMeldung,
						Variante.Variante.GetNameMitArtikelDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), idStandardZertifikat));
					return 20;
				}

				string fehlerMeldung;
				if (!FunktionenCore.KonfigurationGesamt.Zertifikate.SetzeAktivesZertifikat(zertifikatsNummer,
					out fehlerMeldung))
				{
					FunktionenCore.ProgrammLogger.Warn(String.Format(StringHelper.StringHelper.FormatProvider,
						"das Zertifikat \"{0}\" mit {1} {2} {3} kann nicht als aktives Zertifikat gesetzt werden", zertifikatsNummer,
						FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota2Go ? "der" : "dem",
						Variante.Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), idStandardZertifikat));
					return 14;
				}

				FunktionenCore.ProgrammLogger.Debug(String.Format(StringHelper.StringHelper.FormatProvider,
					"das Zertifikat \"{0}\" mit {1} {2} \"{3}\" wurde als aktives Zertifikat gesetzt", zertifikatsNummer,
					FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota2Go ? "der" : "dem",
					Variante.Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), idStandardZertifikat));
				if (!FunktionenCore.KonfigurationGesamt.Zertifikate.SetzeStandardZertifikat(zertifikatsNummer,
					out fehlerMeldung))
				{
					FunktionenCore.ProgrammLogger.Warn(String.Format(StringHelper.StringHelper.FormatProvider,
						"das Zertifikat \"{0}\" mit {1} {2} \"{3}\" kann nicht als Standardzertifikat gesetzt werden", zertifikatsNummer,
						FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota2Go ? "der" : "dem",
						Variante.Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), idStandardZertifikat));
					return 14;
				}

				FunktionenCore.ProgrammLogger.Debug(String.Format(StringHelper.StringHelper.FormatProvider,
					"das Zertifikat \"{0}\" mit {1} {2} \"{3}\" wurde als Standardzertifikat gesetzt", zertifikatsNummer,
					FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota2Go ? "der" : "dem",
					Variante.Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), idStandardZertifikat));

				if (!FunktionenCore.KonfigurationGesamt.Zertifikate.SetzeNeuestesZertifikat(
					FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe, out fehlerMeldung))
				{
					FunktionenCore.ProgrammLogger.Warn(String.Format(StringHelper.StringHelper.FormatProvider,
						"das neueste Zertifikat mit {0} {1} \"{2}\" kann nicht gesetzt werden",
						FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota2Go ? "der" : "dem",
						Variante.Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), idStandardZertifikat));
					return 14;
				}

				// These log the active and standard numbers the configuration reports after
				// SetzeNeuestesZertifikat, which may differ from zertifikatsNummer.
				FunktionenCore.ProgrammLogger.Info(String.Format(StringHelper.StringHelper.FormatProvider,
					"das Zertifikat \"{0}\" mit {1} {2} \"{3}\" wurde als aktives Zertifikat gesetzt",
					FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsNummer,
					FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota2Go ? "der" : "dem",
					Variante.Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), idStandardZertifikat));
				FunktionenCore.ProgrammLogger.Info(String.Format(StringHelper.StringHelper.FormatProvider,
					"das Zertifikat \"{0}\" mit {1} {2} \"{3}\" wurde als Standardzertifikat gesetzt",
					FunktionenCore.KonfigurationGesamt.Zertifikate.StandardZertifikat.ZertifikatsNummer,
					FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota2Go ? "der" : "dem",
					Variante.Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), idStandardZertifikat));

				// es gibt ein zu benutzendes Zertifikat
				var ergebnis = 0;

				// When only fetching master data, the expiry check is skipped and 0 is returned.
				if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.StammdatenAbholen)
					return ergebnis;

				// noch prüfen, ob das Zertifikat am Ablaufen ist.
				var standardZertifikatGueltigBis =
					FunktionenCore.KonfigurationGesamt.Zertifikate.StandardZertifikat.ZertifizierungsAntrag
						.ZertifikatGueltigBis;
				if (standardZertifikatGueltigBis.HasValue)
				{
					// Days remaining until expiry. Example: with a warning period of 30, a
					// certificate valid for 12 more days gives 1. One expired 3 days ago gives 10
					// in execute mode, or 1 otherwise, since -3 is at most 30. More than 30 days
					// remaining, or no end date, leaves 0.
					var dt = standardZertifikatGueltigBis.Value - DateTime.Now;
					if (dt.TotalDays < 0 && FunktionenCore.ProgrammArgumente.ExecuteModus)
					{
						// Zertifikat ist abgelaufen
						ergebnis = 10;
						FunktionenCore.ProgrammLogger.Warn(String.Format(StringHelper.StringHelper.FormatProvider,
							"das Zertifikat von {0} unter \"{1}\" ist am {2:dd.MM.yyyy HH:mm:ss} abgelaufen",
							FunktionenCore.KonfigurationGesamt.Zertifikate.StandardZertifikat.ZertifizierungsAntrag.Id,
							FunktionenCore.KonfigurationGesamt.Zertifikate.StandardZertifikat.ZertifikatsVerzeichnis,
							standardZertifikatGueltigBis));
					}
					else if (dt.TotalDays <=
						FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen)
					{
						// Zertifikat ist abgelaufen oder läuft bald ab
						ergebnis = 1;
						FunktionenCore.ProgrammLogger.Warn(String.Format(StringHelper.StringHelper.FormatProvider,
							"das Zertifikat von {0} unter \"{1}\" {2} {3:dd.MM.yyyy HH:mm:ss} {4}",
							FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.Id,
							FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis,
							standardZertifikatGueltigBis <= DateTime.Now ? "läuft am" : "ist am",
							standardZertifikatGueltigBis,
							standardZertifikatGueltigBis <= DateTime.Now ? "ab" : "abgelaufen"));
					}
				}

				return ergebnis;
			}

			#endregion

			#endregion
		}

		#endregion

		#region Stammdaten

		/// <summary>
		/// Holds the outcome of a master-data request: the result enum, the path of the master-data
		/// file and an error text.
		/// </summary>
		public class StammdatenUpdateErgebnis
		{
			#region Eigenschaften

			public AnfrageErgebnisEnum AnfrageErgebnis { get; set; }
			public string StammdatenDatei { get; set; }
			public string Fehlermeldung { get; set; }

			#endregion
		}

		// partielle Klasse für den Download
		public partial class StammdatenDownLoad
		{
			#region Eigenschaften

			/// <summary>
			/// Can be assigned from outside but read only within StammdatenDownLoad's own code.
			/// </summary>
			public Form BackgroundWorkerForm { private get; set; }
			public StammdatenDownloadParameter Parameter { get; set; }
			/// <summary>
			/// Visible only inside this assembly, unlike Parameter.
			/// </summary>
			internal StammdatenUpdateErgebnis Ergebnis { get; set; }

			#endregion
		}

		#endregion
	}

	#endregion

}
