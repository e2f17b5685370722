/*
 * Shows and manages the list of returned insurance numbers in a list-view form, wired to ribbon
 * buttons on the main form and to context-menu entries on the list form.
 * FuelleVersicherungsNummernListe loads records into RueckgemeldeteVersicherungsNummern, either
 * from the active certificate's directory or from given files, then writes each record not flagged
 * deleted as a row whose sub-items hold the fields by position. The detail, print and delete
 * handlers read the first selected row back by those same positions, so the sub-item order built
 * there and the indexes used elsewhere must stay in step. Deleting flags the matching record,
 * rewrites its file and then drops the row; printing the list first sorts the shared record list
 * to the view's current sort column and order.
 */
using C1.Win.C1List;
using Solratia.dakota.Konstanten;
using Solratia.dakota.Views;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using static Solratia.dakota.VersicherungsNummern;

namespace Solratia.dakota
{
  /// <summary>
  /// Main-/Ribbonmenüaktionen der DakotaGui
  /// </summary>
  public partial class DakotaGui
  {
    /// <summary>
    /// Klasse für VNs
    /// </summary>
    private partial class VersicherungsNummer
    {
      #region Private Methoden

      /// <summary>
      /// Ereignisse
      /// </summary>
      private void SetzeEreignisse()
      {
        // Each handler is removed before it is added, so calling SetzeEreignisse more than once
        // still leaves exactly one subscription per event and a click never runs its action twice.
        Hauptformular.vsNrListeDrucken.Click -= ListeDrucken;
        Hauptformular.vsNrListeDrucken.Click += ListeDrucken;
        Hauptformular.vsNrEintragDrucken.Click -= EintragDrucken;
        Hauptformular.vsNrEintragDrucken.Click += EintragDrucken;
        Hauptformular.vsNrDetailsAnzeigen.Click -= DetailsAnzeigen;
        Hauptformular.vsNrDetailsAnzeigen.Click += DetailsAnzeigen;
        Hauptformular.vsNrDelete.Click -= DeleteVsNr;
        Hauptformular.vsNrDelete.Click += DeleteVsNr;
        // The method group DetailsAnzeigen resolves to the overload taking MouseEventArgs here,
        // because MouseDoubleClick expects a MouseEventHandler.
        VersicherungsNummernListeFormular.listVersicherungsNummern.MouseDoubleClick -= DetailsAnzeigen;
        VersicherungsNummernListeFormular.listVersicherungsNummern.MouseDoubleClick += DetailsAnzeigen;
        // For KeyDown the compiler picks the KeyEventArgs overload, which only opens the details
        // when the Return key was pressed.
        VersicherungsNummernListeFormular.listVersicherungsNummern.KeyDown -= DetailsAnzeigen;
        VersicherungsNummernListeFormular.listVersicherungsNummern.KeyDown += DetailsAnzeigen;
        // The context-menu entries on the list form reuse the same handlers as the ribbon buttons,
        // so both routes behave identically.
        VersicherungsNummernListeFormular.listeDruckenToolStrip.Click -= ListeDrucken;
        VersicherungsNummernListeFormular.listeDruckenToolStrip.Click += ListeDrucken;
        VersicherungsNummernListeFormular.eintragDruckenToolStrip.Click -= EintragDrucken;
        VersicherungsNummernListeFormular.eintragDruckenToolStrip.Click += EintragDrucken;
        VersicherungsNummernListeFormular.detailsAnzeigenToolStrip.Click -= DetailsAnzeigen;
        VersicherungsNummernListeFormular.detailsAnzeigenToolStrip.Click += DetailsAnzeigen;
        VersicherungsNummernListeFormular.entryDeleteToolStrip.Click -= DeleteVsNr;
        VersicherungsNummernListeFormular.entryDeleteToolStrip.Click += DeleteVsNr;
      }
      /// <summary>
      /// Zeigt die details einer Versicherungsnummer
      /// </summary>
      private void DetailsAnzeigen()
      {
        // Only the first selected row is used, even when several rows are selected.
        var detailZeile = VersicherungsNummernListeFormular.listVersicherungsNummern.SelectedItems.Cast<ListViewItem>()
                                                           .FirstOrDefault();
        // With no selection nothing happens, so the ribbon button or Enter key is harmless on an
        // empty selection.
        if (detailZeile == null)
        {
          return;
        }
        // Sub-items 0 to 9 are copied in the order FuelleVersicherungsNummernListe adds them:
        // file, creation date, health insurer, employer, personnel number, name, first name, birth
        // date, insurance number, employment start.
        var formular = new VersicherungsNummernDetailsForm()
                       {
                         txtDatei = {Text = detailZeile.SubItems[0].Text},
                         txtErstellDatum = {Text = detailZeile.SubItems[1].Text},
                         txtKrankenKasse = {Text = detailZeile.SubItems[2].Text},
                         txtArbeitGeber = {Text = detailZeile.SubItems[3].Text},
                         txtPersonalNummer = {Text = detailZeile.SubItems[4].Text},
                         txtName = {Text = detailZeile.SubItems[5].Text},
                         txtVorname = {Text = detailZeile.SubItems[6].Text},
                         txtGeburtsdatum = {Text = detailZeile.SubItems[7].Text},
                         txtVersicherungsNummer = {Text = detailZeile.SubItems[8].Text},
                         txtBeschaeftigungsBeginn = {Text = detailZeile.SubItems[9].Text},
                         txtPruefErgebnis = {Text = detailZeile.SubItems[COL_GUELTIG_BIS].Text}
                       };
        // Shown modally with the list form as owner, so the list stays blocked until the detail
        // dialog is closed.
        formular.ShowDialog(VersicherungsNummernListeFormular);
      }
      /// <summary>
      /// Löscht den Eintrag
      /// </summary>
      private void DeleteVsNr()
      {
        // Like the detail view, deletion acts on the first selected row only, and returns silently
        // if none is selected.
        var detailZeile = VersicherungsNummernListeFormular.listVersicherungsNummern.SelectedItems.Cast<ListViewItem>()
                                                           .FirstOrDefault();
        if (detailZeile == null)
        {
          return;
        }
        var message = "Wollen Sie den Eintrag wirklich löschen?";
        // The default button is Button2, so pressing Enter in the confirmation dialog answers No
        // and nothing is deleted.
        if (MsgBox.Show(VersicherungsNummernListeFormular, MessageBoxIcon.Question, message,
                        FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eintrag löschen",
                        message, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
        {
          return;
        }
        // The row's sub-item at COL_GUELTIG_BIS is overwritten with the text "True" before the
        // file is written.
        detailZeile.SubItems[COL_GUELTIG_BIS].Text = true.ToString();
        var vsNrFile = string.Empty;
        // The record is found by comparing its Id, case-insensitively, with the row's sub-item at
        // COL_KEYBITLENGTH; the first match is flagged deleted and supplies the file path. If no
        // record matches, vsNrFile keeps its initial value.
        foreach (var x in RueckgemeldeteVersicherungsNummern)
        {
          if (string.Compare(x.Id, detailZeile.SubItems[COL_KEYBITLENGTH].Text, StringComparison.OrdinalIgnoreCase) != 0)
          {
            continue;
          }
          x.IsDeleted = true;
          vsNrFile = x.Path;
          break;
        }
        var versicherungsNummern = new VersicherungsNummern();
        // The whole in-memory list is handed to WriteVsNrFile together with the path, so the flag
        // set above is what marks the entry as deleted in the written file.
        if (!versicherungsNummern.WriteVsNrFile(vsNrFile, RueckgemeldeteVersicherungsNummern, out var errMess))
        {
          // On a failed write the error is logged and shown, and the method returns before
          // touching the list view, so the row stays visible.
          message = string.Format(DakotaConstant.FormatProvider,
                                  "Die Versicherungsnummer kann nicht gelöscht werden! {0}", errMess);
          FunktionenCore.ProgrammLogger.Warn(message);
          MsgBox.Show(VersicherungsNummernListeFormular, message, FunktionenCore.ProgrammTitel,
                      C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Versicherungsnummer löschen", message);
          return;
        }
        // Rows are removed from the view only after the file write succeeded, keeping view and
        // file in agreement.
        foreach (ListViewItem i in VersicherungsNummernListeFormular.listVersicherungsNummern.SelectedItems)
        {
          VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Remove(i);
        }
        // When the last row is gone the columns are cleared first, because
        // FuelleVersicherungsNummernListe adds the header columns again; without the clear each
        // header would appear twice.
        if (VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count == 0)
        {
          VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Clear();
          // Passing null reloads all records from the active certificate's directory rather than
          // from specific files.
          FuelleVersicherungsNummernListe(null);
        }
      }
      /// <summary>
      /// Ruft die Detailansicht auf, wenn die Entertaste gedrückt wird
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void DetailsAnzeigen(object sender, KeyEventArgs e)
      {
        // Any other key is ignored, so arrow keys and typing in the list do not open the dialog.
        if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
        {
          DetailsAnzeigen();
        }
      }
      /// <summary>
      /// Ruft die Detailansicht auf, wenn die auf einen Listeneintrag doppelt geklickt wird
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void DetailsAnzeigen(object sender, MouseEventArgs e)
      {
        // A double click anywhere on the list opens the details of the current selection, not
        // necessarily of the row under the pointer.
        DetailsAnzeigen();
      }
      /// <summary>
      /// Ruft die Detailansicht auf, wenn der Eintrag im Kontextmenu geklickt wird
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void DetailsAnzeigen(object sender, EventArgs e)
      {
        DetailsAnzeigen();
      }
      /// <summary>
      /// Löscht den Eintrag, wenn der Eintrag im Kontextmenu geklickt wird
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void DeleteVsNr(object sender, EventArgs e)
      {
        DeleteVsNr();
      }
      /// <summary>
      /// Druckt den Eintrag
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void EintragDrucken(object sender, EventArgs e)
      {
        // Printing a single entry works from the displayed texts of the first selected row, not
        // from the record object.
        var detailZeile = VersicherungsNummernListeFormular.listVersicherungsNummern.SelectedItems.Cast<ListViewItem>()
                                                           .FirstOrDefault();
        if (detailZeile == null)
        {
          return;
        }
        // The three date columns are parsed back from their dd.MM.yyyy display text with
        // Helper.Text2DateTime; the other fields are taken as displayed.
        var vsNr = new RueckgemeldeteVersicherungsNummer()
                   {
                     Dateiname = detailZeile.SubItems[0].Text,
                     ErstellDatum = Helper.Text2DateTime(detailZeile.SubItems[1].Text),
                     KrankenkassenBetriebsnummer = detailZeile.SubItems[2].Text,
                     ArbeitgeberBetriebsnummer = detailZeile.SubItems[3].Text,
                     Personalnummer = detailZeile.SubItems[4].Text,
                     Name = detailZeile.SubItems[5].Text,
                     Vorname = detailZeile.SubItems[6].Text,
                     Geburtsdatum = Helper.Text2DateTime(detailZeile.SubItems[7].Text),
                     Versicherungsnummer = detailZeile.SubItems[8].Text,
                     BeschaeftigungsBeginn = Helper.Text2DateTime(detailZeile.SubItems[9].Text),
                     PruefErgebnis = detailZeile.SubItems[COL_GUELTIG_BIS].Text
                   };

        // The error output of the print call is discarded, so a failed print produces no message
        // from this method.
        new Drucken().VersicherungsNummernEintrag(Hauptformular, vsNr, FunktionenCore.ProgrammTitel, out _);
      }
      /// <summary>
      /// Druckt die Liste
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void ListeDrucken(object sender, EventArgs e)
      {
        var druck = new Drucken();
        // The shared record list is sorted in place before printing so the printout follows the
        // order the user sees; this also changes the list's order for later code.
        SortiereListeWieInAnzeige();
        druck.VersicherungsNummernListe(Hauptformular, RueckgemeldeteVersicherungsNummern, FunktionenCore.ProgrammTitel, out _);
      }
      /// <summary>
      /// Sortiert nach den Angaben in der Liste im Formular
      /// </summary>
      private void SortiereListeWieInAnzeige()
      {
        // Exactly one branch is meant to match the list form's SortColumn; a column index that
        // matches no branch leaves the list in its current order.
        if (VersicherungsNummernListeFormular.SortColumn == 0)
        {
          // Descending order is produced by negating the ascending comparison, e.g. "a.xml" vs
          // "b.xml" gives a negative value ascending and a positive one descending.
          RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                                            ? string.Compare(x.Dateiname, y.Dateiname, StringComparison.OrdinalIgnoreCase)
                                            : -string.Compare(x.Dateiname, y.Dateiname, StringComparison.OrdinalIgnoreCase));
        }
        if (VersicherungsNummernListeFormular.SortColumn == 1)
        {
          // Missing dates are compared as DateTime.MinValue, so with ascending order a record
          // without creation date sorts before one dated 01.01.2000, and last when descending.
          RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                                            ? (DateTime.Compare(x.ErstellDatum ?? DateTime.MinValue, y.ErstellDatum ?? DateTime.MinValue))
                                            : -(DateTime.Compare(x.ErstellDatum ?? DateTime.MinValue, y.ErstellDatum ?? DateTime.MinValue)));
        }
        if (VersicherungsNummernListeFormular.SortColumn == 2)
        {
          RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                                            ? string.Compare(x.KrankenkassenBetriebsnummer,
                                                             y.KrankenkassenBetriebsnummer, StringComparison.OrdinalIgnoreCase)
                                            : -string.Compare(x.KrankenkassenBetriebsnummer,
                                                              y.KrankenkassenBetriebsnummer,
                                                              StringComparison.OrdinalIgnoreCase));
        }
        if (VersicherungsNummernListeFormular.SortColumn == 3)
        {
          RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                                            ? string.Compare(x.ArbeitgeberBetriebsnummer, y.ArbeitgeberBetriebsnummer,
                                                             StringComparison.OrdinalIgnoreCase)
                                            : -string.Compare(x.ArbeitgeberBetriebsnummer, y.ArbeitgeberBetriebsnummer,
                                                              StringComparison.OrdinalIgnoreCase));
        }
        if (VersicherungsNummernListeFormular.SortColumn == 4)
        {
          RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                                            ? string.Compare(x.Personalnummer, y.Personalnummer,
                                                             StringComparison.OrdinalIgnoreCase)
                                            : -string.Compare(x.Personalnummer, y.Personalnummer,
                                                              StringComparison.OrdinalIgnoreCase));
        }
        if (VersicherungsNummernListeFormular.SortColumn == 5)
        {
          RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                                            ? string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase)
                                            : -string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase));
        }
        if (VersicherungsNummernListeFormular.SortColumn == 6)
        {
          RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                                            ? string.Compare(x.Vorname, y.Vorname, StringComparison.OrdinalIgnoreCase)
                                            : -string.Compare(x.Vorname, y.Vorname, StringComparison.OrdinalIgnoreCase));
        }
        if (VersicherungsNummernListeFormular.SortColumn == 7)
        {
          RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                                            ? (DateTime.Compare(x.Geburtsdatum ?? DateTime.MinValue, y.Geburtsdatum ?? DateTime.MinValue))
                                            : -(DateTime.Compare(x.Geburtsdatum ?? DateTime.MinValue, y.Geburtsdatum ?? DateTime.MinValue)));
        }
        if (VersicherungsNummernListeFormular.SortColumn == 8)
        {
          RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                                            ? string.Compare(x.Versicherungsnummer, y.Versicherungsnummer,
                                                             StringComparison.OrdinalIgnoreCase)
                                            : -string.Compare(x.Versicherungsnummer, y.Versicherungsnummer,
                                                              StringComparison.OrdinalIgnoreCase));
        }
        if (VersicherungsNummernListeFormular.SortColumn == 9)
        {
          RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                                            ? (DateTime.Compare(x.BeschaeftigungsBeginn ?? DateTime.MinValue, y.BeschaeftigungsBeginn ?? DateTime.MinValue))
                                            : -(DateTime.Compare(x.BeschaeftigungsBeginn ?? DateTime.MinValue, y.BeschaeftigungsBeginn ?? DateTime.MinValue)));
        }
        // List.Sort is not stable, so records with equal values in the sort column may come out in
        // a different relative order than in the view.
        if (VersicherungsNummernListeFormular.SortColumn == COL_GUELTIG_BIS)
        {
          RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                                            ? string.Compare(x.PruefErgebnis, y.PruefErgebnis, StringComparison.OrdinalIgnoreCase)
                                            : -string.Compare(x.PruefErgebnis, y.PruefErgebnis, StringComparison.OrdinalIgnoreCase));
        }
      }
      /// <summary>
      /// Zeigt alle rückgemeldeten Versicherungsnummern an
      /// </summary>
      /// <param name="nutzdatenDateien"></param>
      private void FuelleVersicherungsNummernListe(IEnumerable<string> nutzdatenDateien)
      {
        // Header columns are added on every call, so callers that refill an already populated list
        // must clear the columns first, as DeleteVsNr does.
        SetzeHeaderVersicherungsNummernListe();
        var message = string.Empty;
        // A null argument means "read everything" from the active certificate's directory;
        // otherwise only the listed files are read.
        if (nutzdatenDateien == null)
        {
          var versicherungsNummern = new VersicherungsNummern();
          RueckgemeldeteVersicherungsNummern = versicherungsNummern.LeseRueckgemeldeteVersicherungsNummern(
                                                                                                           FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat
                                                                                                             .ZertifikatsVerzeichnis,
                                                                                                           out message);
          // Success is judged by the returned message alone: any non-blank message aborts before
          // the view is cleared, so previously displayed rows remain.
          if (!string.IsNullOrWhiteSpace(message))
          {
            var text = string.Format(DakotaConstant.FormatProvider,
                                     "Die Versicherungsnummern können nicht angezeigt werden! {0}",
                                     message);
            FunktionenCore.ProgrammLogger.Warn(text);
            MsgBox.Show(VersicherungsNummernListeFormular, text, FunktionenCore.ProgrammTitel,
                        C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Versicherungsnummern anzeigen", text);
            return;
          }
        }
        else
        {
          var versicherungsNummern = new VersicherungsNummern();
          // The record list is replaced by a fresh list before reading, and records from every
          // listed file are appended into it.
          RueckgemeldeteVersicherungsNummern = new List<RueckgemeldeteVersicherungsNummer>();
          foreach (var dateiname in nutzdatenDateien)
          {
            // Blank file names are skipped without an error message.
            if (string.IsNullOrWhiteSpace(dateiname))
            {
              continue;
            }
            // The first file that cannot be read stops the whole load; the view is not cleared,
            // and records read from earlier files are held only in the record list.
            if (!versicherungsNummern.LeseDateiMitRueckgemeldeteVersicherungsNummern(dateiname, out var vsNrs, out message))
            {
              var text = string.Format(DakotaConstant.FormatProvider,
                                       "Die Versicherungsnummern der Datei \"{0}\"  können nicht angezeigt werden! {1}",
                                       dateiname,
                                       message);
              FunktionenCore.ProgrammLogger.Warn(text);
              MsgBox.Show(VersicherungsNummernListeFormular, text, FunktionenCore.ProgrammTitel,
                          C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Versicherungsnummern anzeigen", text);
              return;
            }
            RueckgemeldeteVersicherungsNummern.AddRange(vsNrs);
          }
        }
        // The view is cleared only after loading succeeded, and rows are then rebuilt from the
        // record list.
        VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Clear();
        if (RueckgemeldeteVersicherungsNummern != null && RueckgemeldeteVersicherungsNummern.Count > 0)
        {
          foreach (var vsNr in RueckgemeldeteVersicherungsNummern)
          {
            // Records flagged deleted stay in the record list but get no row, so they disappear
            // from the view while still being passed to the file writer and the list printer.
            if(vsNr.IsDeleted)
            {
              continue;
            }
            // The sub-item order built here defines the indexes used by the detail, print and
            // delete code; inserting a column means updating all of them.
            var item = new ListViewItem(vsNr.Dateiname);
            // Dates are rendered as dd.MM.yyyy; a null date formats to an empty string, which
            // becomes the cell text.
            item.SubItems.Add(string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy}", vsNr.ErstellDatum));
            // The Tag "Datum" marks each date sub-item, matching the Tag set on the date columns
            // in SetzeHeaderVersicherungsNummernListe.
            item.SubItems[item.SubItems.Count - 1].Tag = "Datum";
            item.SubItems.Add(vsNr.KrankenkassenBetriebsnummer);
            item.SubItems.Add(vsNr.ArbeitgeberBetriebsnummer);
            item.SubItems.Add(vsNr.Personalnummer);
            item.SubItems.Add(vsNr.Name);
            item.SubItems.Add(vsNr.Vorname);
            item.SubItems.Add(string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy}", vsNr.Geburtsdatum));
            item.SubItems[item.SubItems.Count - 1].Tag = "Datum";
            item.SubItems.Add(vsNr.Versicherungsnummer);
            item.SubItems.Add(string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy}",
                                            vsNr.BeschaeftigungsBeginn));
            item.SubItems[item.SubItems.Count - 1].Tag = "Datum";
            item.SubItems.Add(vsNr.PruefErgebnis);
            // The deleted flag and the Id are added as sub-items 11 and 12; no header column is
            // created for them, so they carry data without being shown in the details view.
            item.SubItems.Add(vsNr.IsDeleted.ToString());
            item.SubItems.Add(vsNr.Id);
            VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Add(item);
          }

          // The initial sort is set up with column 1 (the "vom" creation date) and descending
          // order.
          VersicherungsNummernListeFormular.listVersicherungsNummern.ListViewItemSorter =
              new ListViewSorter(1, SortOrder.Descending);
          VersicherungsNummernListeFormular.listVersicherungsNummern.Sort();
          VersicherungsNummernListeFormular.ResizeColumnHeaders();
        }
        // The list and all four ribbon actions are enabled only when at least one row is shown;
        // after a failed load that returned early this code is not reached and the previous state
        // stays.
        VersicherungsNummernListeFormular.listVersicherungsNummern.Enabled = VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count > 0;
        Hauptformular.vsNrListeDrucken.Enabled = VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count > 0;
        Hauptformular.vsNrEintragDrucken.Enabled = VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count > 0;
        Hauptformular.vsNrDetailsAnzeigen.Enabled = VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count > 0;
        Hauptformular.vsNrDelete.Enabled = VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count > 0;
      }
      /// <summary>
      /// Setzt die Spaltenköpfe der Versicherungsnummernliste
      /// </summary>
      private void SetzeHeaderVersicherungsNummernListe()
      {
        // Eleven columns are created, matching sub-items 0 to 10 of each row; their order must
        // match the order used when filling rows.
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Datei");
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("vom");
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Center;
        // Date columns are centered and tagged "Datum", the same Tag placed on the date sub-items
        // of each row.
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].Tag = "Datum";
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Krankenkasse");
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Betrieb");
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Personal-Nr.");
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Name");
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Vorname");
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Geburtsdatum");
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Center;
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].Tag = "Datum";
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Versicherungs-Nr.");
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Beschäftigungsbeginn");
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Center;
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].Tag = "Datum";
        // The last visible column shows the check result; the sub-items for the deleted flag and
        // Id that follow it have no column of their own.
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Prüfergebnis");
        VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
      }
      #endregion
    }
  }
}
