/*
 * Lets the user choose how encrypted data is sent: through the communication server or by
 * directory output. The choice is made with two public radio buttons that the caller can preset
 * and read. Both CheckedChanged handlers go through SetzeOption, which keeps the pair mutually
 * exclusive. The Shown handler moves focus to whichever option is already checked.
 */
using System.Windows.Forms;

namespace Solratia.dakota.Views
{
  public partial class VersandArtAgForm : Form
  {
    /// <summary>
    /// liefert oder setzt, ob das Form modal angezeigt werden soll
    /// </summary>
    public bool DialogModus { private get; set; }

    /// <summary>
    /// Konstruktor
    /// </summary>
    public VersandArtAgForm()
    {
      Formular.SystemZeichenSatzSetzen(this);
      InitializeComponent();

      this.Icon = (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.varianteAg) ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;
    }

    /// <summary>
    /// setzt die Optionen
    /// </summary>
    /// <param name="sender"></param>
    private void SetzeOption(object sender)
    {
      // Only the button that has just become checked clears the other one; the unchecking event
      // this raises fails both conditions, so the handlers do not loop.
      if (sender == optKomServer && optKomServer.Checked)
      {
        optVerzeichnisAusgabe.Checked = false;
      }
      else
      if (sender == optVerzeichnisAusgabe && optVerzeichnisAusgabe.Checked)
      {
        optKomServer.Checked = false;
      }
    }

    private void optKomServer_CheckedChanged(object sender, System.EventArgs e)
    {
      SetzeOption(sender);
    }

    private void optVerzeichnisAusgabe_CheckedChanged(object sender, System.EventArgs e)
    {
      SetzeOption(sender);
    }

    private void VersandArtAgForm_Shown(object sender, System.EventArgs e)
    {
      // The server option is tried first; if neither option is checked, focus stays where the form
      // places it.
      if (optKomServer.Checked)
      {
        optKomServer.Select();
        optKomServer.Focus();
        return;
      }

      if (optVerzeichnisAusgabe.Checked)
      {
        optVerzeichnisAusgabe.Select();
        optVerzeichnisAusgabe.Focus();
      }
    }

    /// <summary>
    /// zeigt die Hilfe
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="hlpevent"></param>
    private void VersandArtAgForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      // F1 opens the program's help file at a fixed topic number.
      Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1010);
    }
  }
}
