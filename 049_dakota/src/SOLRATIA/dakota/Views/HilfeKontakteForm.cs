/*
 * Contact dialog whose label links are opened through the shell, with any failure shown as a
 * warning instead of being thrown; OK only closes the form.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using C1.Win.C1SuperTooltip;
using Solratia.dakota.Properties;
using Solratia.dakota.Variante;

namespace Solratia.dakota.Views
{
  public partial class HilfeKontakteForm : Form
  {
    #region Konstruktor
    /// <summary>
    /// Initialisiert die HilfeKontakte.
    /// </summary>
    public HilfeKontakteForm()
    {
      Formular.SystemZeichenSatzSetzen(this);
      InitializeComponent();
      Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaAg ? Resources.solratia_ag_icon : Resources.solratia_le_icon;
    }
    #endregion Konstruktor
    #region Formularaktionen

    /// <summary>
    /// Beim Klick auf "OK" wird das Formular geschlossen.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void cmdOk_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void lblInfo_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
    {
      try
      {
        // The test is a substring match, so any href containing mailto anywhere first needs an
        // installed default mail program; without one the user is warned and nothing starts.
        if (e.HRef.Contains("mailto") && !Helper.IstEmailStandardProgrammInstalliert())
        {
          const string meldung = "Die Aktion kann nicht gestartet werden, da keine E-Mail-Clients installiert sind.";
          MsgBox.Show(this, meldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Aktion ausführen", meldung);
          return;
        }

        Process.Start(e.HRef);
      }
      catch (Exception ex)
      {
        // The exception text is appended to the fixed message, which is passed twice to
        // MsgBox.Show: once as the message and once as the last argument.
        string meldung = string.Format(DakotaConstant.FormatProvider, "Die Aktion kann nicht gestartet werden! {0}", ex.Message);
        MsgBox.Show(this, meldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Aktion ausführen", meldung);
      }
    }
    #endregion Formularaktionen
  }
}
