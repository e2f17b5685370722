/*
 * Result-file list whose grid carries a select-all check box floating over its header. The grid
 * shows a hand cursor over column 2 of data rows, and a help request opens help topic 1150.
 */
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Solratia.dakota.Properties;
using Solratia.dakota.Variante;

namespace Solratia.dakota.Views
{
  public partial class ErgebnisDateienForm : Form
  {
    #region Konstruktor

    public ErgebnisDateienForm()
    {
      Formular.SystemZeichenSatzSetzen(this);
      InitializeComponent();
      Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaAg ? Resources.solratia_ag_icon : Resources.solratia_le_icon;
    }

    #endregion Konstruktor

    #region Anzeige

    /// <summary>
    /// Die 'Alle Markieren' Checkbox.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void listEintraege_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
    {
      if (e.Row != 0 || e.Col != 3) return;

      // Cell bounds are relative to the grid, so the grid's own offset is added; with the grid at
      // (3, 3) and a cell left edge of 300, the box lands at x = 306.
      chkAlle.Left = listEintraege.Left + e.Bounds.Left + 3;
      chkAlle.Top = listEintraege.Top + e.Bounds.Top + 6;
    }

    #endregion Anzeige
    private void listEintraege_MouseEnterCell(object sender, RowColEventArgs e)
    {
      if (e.Row == 0) return;

      listEintraege.Cursor = e.Col == 2
        ? Cursors.Hand
        : Cursors.Default;
    }

    private void ErgebnisDateienForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1150);
    }
  }
}
