/*
 * Help overview window that only shows a fixed label and sets the variant icon; a help request on
 * it, such as F1, opens topic 1190 of the program's help file through Formular.HilfeAnzeigen.
 */
using System.Windows.Forms;
using Solratia.dakota.Properties;
using Solratia.dakota.Variante;

namespace Solratia.dakota.Views
{
  public partial class HilfeUebersichtForm : Form
  {
    #region Konstruktor

    /// <summary>
    /// Konstruktor des Formulares.
    /// </summary>
    public HilfeUebersichtForm()
    {
      Formular.SystemZeichenSatzSetzen(this);
      InitializeComponent();
      Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaAg ? Resources.solratia_ag_icon : Resources.solratia_le_icon;
    }

    #endregion Konstruktor

    private void HilfeUebersichtForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1190);
    }
  }
}
