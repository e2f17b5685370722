/*
 * Shows insurance numbers in a detail list whose rows and sorter are set elsewhere through the
 * public list. A column click re-sorts through that sorter and records the result in SortOrder and
 * SortColumn. A right-click on the focused row opens the print and details menu, and the columns
 * are refitted after each resize.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SOLRATIA.dakota.Formulare
{
  public partial class VersicherungsNummernListeForm : Form
  {
    public VersicherungsNummernListeForm()
    {
      Formular.SystemZeichenSatzSetzen(this);
      InitializeComponent();
      Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeber ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;
    }

    /// <summary>
    /// Fits every column except the last to its content, then sets the last one's width to -2 so it
    /// fills the remaining list width. The list needs at least one column, because Columns[Count -
    /// 1] throws otherwise.
    /// </summary>
    public void ResizeColumnHeaders()
    {
      for (Int32 i = 0; i < listVersicherungsNummern.Columns.Count - 1; i++)
      {
        listVersicherungsNummern.AutoResizeColumn(i, ColumnHeaderAutoResizeStyle.ColumnContent);
      }
      // letzte Spalte ( leider wird die Breite immer nach der Vorherigen aufgefuellt)
      listVersicherungsNummern.Columns[listVersicherungsNummern.Columns.Count - 1].Width = -2;
    }

    private void VersicherungsNummernListeForm_ResizeEnd(object sender, EventArgs e)
    {
      ResizeColumnHeaders();
    }

    private void VersicherungsNummernListeForm_Shown(object sender, EventArgs e)
    {
      listVersicherungsNummern.Focus();
      listVersicherungsNummern.Select();
      if (listVersicherungsNummern.Items.Count > 0)
      {
        listVersicherungsNummern.Items[0].Selected = true;
      }
    }

    public SortOrder SortOrder { get; set; }
    public int SortColumn { get; set; }

    private void listVersicherungsNummern_ColumnClick(object sender, ColumnClickEventArgs e)
    {
      // ListViewItemSorter must already be a ListViewSorter. The order flips on every click
      // whatever the column, so if the list is ascending on column 0, clicking column 2 sorts
      // column 2 descending.
      var sorter = (ListViewSorter)listVersicherungsNummern.ListViewItemSorter;
      sorter.Column = e.Column;
      sorter.Order = sorter.Order == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;

      Cursor = Cursors.WaitCursor;
      listVersicherungsNummern.Sort();
      Cursor = Cursors.Default;

      SortOrder = sorter.Order;
      SortColumn = e.Column;
    }

    private void listVersicherungsNummern_MouseClick(object sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Right) return;
      // The menu opens only when the click lands on the focused row, so a right-click on empty
      // space shows nothing.
      if (listVersicherungsNummern.FocusedItem != null && listVersicherungsNummern.FocusedItem.Bounds.Contains(e.Location) == true)
      {
        contextMenu.Show(Cursor.Position);
      }
    }

    private void VersicherungsNummernListeForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1135);
    }
  }
}
