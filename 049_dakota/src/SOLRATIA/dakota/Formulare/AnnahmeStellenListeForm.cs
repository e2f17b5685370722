/*
 * Shows a details list of acceptance points that a caller fills through the public list view.
 * Clicking a column header re-sorts through the list's ListViewSorter. Double-click, Enter or the
 * context menu opens a modal detail dialog filled from the selected row. The sub-item indices
 * depend on the variant, because DakotaAG rows carry an extra cash-type column at index 1 that
 * shifts every later column by one. Ending a resize re-fits the column widths.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Fkt.Ver;
using SOLRATIA.dakota.Variante;
using C1.Win.C1Input;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;
using Helper = SOLRATIA.dakota.Fkt.Ver.Helper;
using FileHelper = SOLRATIA.dakota.Fkt.Ver.Helper.FileHelper;
using SOLRATIA.dakota.StringHelper;

namespace SOLRATIA.dakota.Formulare
{
  /// <summary>
  /// Formular zur Anzeige der AnnahmeStellen.
  /// </summary>
  public partial class AnnahmeStellenListeForm : Form
  {
    public AnnahmeStellenListeForm()
    {
      Formular.SystemZeichenSatzSetzen(this);
      InitializeComponent();
      // Double buffering the list reduces flicker when it is redrawn and re-sorted.
      Formular.DoubleBuffer(listAnnahmeStellen);
      Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;
    }

    /// <summary>
    /// Neu Sortieren, wenn eine neue Spalte ausgewählt wurde.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void listAnnahmeStellen_ColumnClick(object sender, ColumnClickEventArgs e)
    {
      // Precondition: the caller must have assigned a ListViewSorter as the item sorter before any
      // header is clicked.
      ListViewSorter ls = (ListViewSorter)listAnnahmeStellen.ListViewItemSorter;
      ls.Column = e.Column;
      // The order flips on every click, even when the column changes: ascending on column 2, then
      // a click on column 3, sorts column 3 descending.
      ls.Order = ls.Order == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
      Cursor = Cursors.WaitCursor;
      listAnnahmeStellen.Sort();
      Cursor = Cursors.Default;
    }

    /// <summary>
    /// Alle Spalten anpassen
    /// </summary>
    public void ResizeColumnHeaders()
    {
      // Every column except the last is fitted to its content. At least one column must exist, or
      // the index below becomes -1.
      for (int i = 0; i < listAnnahmeStellen.Columns.Count - 1; i++)
      {
        listAnnahmeStellen.AutoResizeColumn(i, ColumnHeaderAutoResizeStyle.ColumnContent);
      }
      // A width of -2 makes the last column fill the remaining width of the list.
      listAnnahmeStellen.Columns[listAnnahmeStellen.Columns.Count - 1].Width = -2;
    }

    /// <summary>
    /// Spaltenbreiten anpassen
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void AnnahmeStellenListeForm_ResizeEnd(object sender, EventArgs e)
    {
      ResizeColumnHeaders();
    }

    private void AnnahmeStellenListeForm_Shown(object sender, EventArgs e)
    {
      // Focusing the list and selecting the first row lets Enter open the details right away, with
      // no click needed.
      listAnnahmeStellen.Focus();
      listAnnahmeStellen.Select();
      if (listAnnahmeStellen.Items.Count > 0)
      {
        listAnnahmeStellen.Items[0].Selected = true;
      }
    }

    /// <summary>
    /// Zeige die Detailinformation zur ausgewählten AnnahmeStelle an.
    /// </summary>
    private void ZeigeAnnahmeStelleAn()
    {
      // With nothing selected there is nothing to show, so the dialog is not opened.
      if (listAnnahmeStellen.SelectedItems.Count == 0)
      {
        return;
      }
      Cursor = Cursors.WaitCursor;
      ListViewItem lvi = listAnnahmeStellen.SelectedItems[0];
      AnnahmeStelleEinzelnForm f = new AnnahmeStelleEinzelnForm();
      // The title uses the name column (index 2 for DakotaAG, 1 otherwise) and falls back to the
      // ID in column 0 when the name is empty; for example, an empty name and ID 4711 give
      // "Detailinformation zu 4711".
      f.Text = string.Format(StringHelper.StringHelper.FormatProvider, "Detailinformation zu {0}", !string.IsNullOrEmpty(lvi.SubItems[FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? 2 : 1].Text) ? lvi.SubItems[FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? 2 : 1].Text : lvi.SubItems[0].Text);
      f.txtId.Text = lvi.SubItems[0].Text;
      // Only DakotaAG rows carry the cash type in column 1; other variants leave it empty, and it
      // is hidden further below.
      f.txtKassenArt.Text = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? lvi.SubItems[1].Text : string.Empty;
      // The validity is built from the start and end columns (10/11 for DakotaAG, 9/10 otherwise).
      // The dash appears only when both are non-empty; for example, "A" and "" give "A" followed
      // by two spaces.
      f.txtGueltigKeit.Text = string.Format(StringHelper.StringHelper.FormatProvider, "{0} {1} {2}", lvi.SubItems[FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? 10 : 9].Text, !string.IsNullOrEmpty(lvi.SubItems[FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? 10 : 9].Text) && !string.IsNullOrEmpty(lvi.SubItems[FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? 11 : 10].Text) ? "-" : "", lvi.SubItems[FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? 11 : 10].Text);
      // DakotaAG layout: 0 ID, 1 cash type, 2 name, 3 street, 4 postcode, 5 town, 6 contact, 7
      // e-mail, 8 phone, 9 fax, 10-11 validity, 12 serial number. The other variant uses each
      // index minus one from the name onward.
      f.txtSerienNummer.Text = lvi.SubItems[FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? 12 : 11].Text;
      f.txtName.Text = lvi.SubItems[FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? 2 : 1].Text;
      f.txtStrasse.Text = lvi.SubItems[FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? 3 : 2].Text;
      f.txtPlz.Text = lvi.SubItems[FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? 4 : 3].Text;
      f.txtOrt.Text = lvi.SubItems[FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? 5 : 4].Text;
      f.txtTelefon.Text = lvi.SubItems[FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? 8 : 7].Text;
      f.txtTelefax.Text = lvi.SubItems[FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? 9 : 8].Text;
      f.txtAnsprechpartner.Text = lvi.SubItems[FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? 6 : 5].Text;
      f.txtEmail.Text = lvi.SubItems[FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? 7 : 6].Text;
      f.txtKassenArt.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG;
      f.lblKassenArt.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG;
      // The cursor is reset before the modal dialog opens, so the wait cursor does not stay on
      // while the dialog is shown.
      Cursor = Cursors.Default;
      f.ShowDialog(this);
    }

    private void listAnnahmeStellen_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      ZeigeAnnahmeStelleAn();
    }

    private void listAnnahmeStellen_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
      {
        ZeigeAnnahmeStelleAn();
      }
    }

    private void toolStripMenuItem1_Click(object sender, EventArgs e)
    {
      ZeigeAnnahmeStelleAn();
    }

    private void listAnnahmeStellen_MouseClick(object sender, MouseEventArgs e)
    {
      // Only right clicks open the menu, and only when they land on the focused row; a right click
      // on empty space shows nothing.
      if (e.Button != MouseButtons.Right)
      {
        return;
      }
      if (listAnnahmeStellen.FocusedItem != null && listAnnahmeStellen.FocusedItem.Bounds.Contains(e.Location) == true)
      {
        // The menu opens at the current screen position of the mouse pointer.
        contextMenuStrip1.Show(Cursor.Position);
      }
    }

    private void AnnahmeStellenListeForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      // The list has one fixed help topic, whatever the variant or program function.
      Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, (int)Hilfe.Hilfethemen.AnnahmestellenAnzeigenEinzeln);
    }
  }
}
