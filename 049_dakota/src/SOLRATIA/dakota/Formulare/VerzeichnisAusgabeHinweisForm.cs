using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SOLRATIA.dakota.Formulare
{
  public partial class VerzeichnisAusgabeHinweisForm : Form
  {
    public VerzeichnisAusgabeHinweisForm()
    {
      Formular.SystemZeichenSatzSetzen(this);
      InitializeComponent();
      Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Arbeitgeber ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;
    }

    private void lblInfo_LinkClicked(object sender, C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventArgs e)
    {
      try
      {
        // mailto links need a default mail program; without one the user gets a warning instead of
        // a start attempt. Other links go to the shell's default handler.
        if (e.HRef.Contains("mailto") && Helper.IstEmailStandardProgrammInstalliert() == false)
        {
          var meldung = String.Format(StringHelper.FormatProvider, "Die Aktion kann nicht gestartet werden, da keine E-Mail-Clients installiert sind.");
          MsgBox.Show(this, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Aktion ausführen", meldung);
          
        }
        else System.Diagnostics.Process.Start(e.HRef);
      }
      catch (Exception ex)
      {
        // Start failures end here as a warning, so none escapes the link handler.
        var meldung = String.Format("Die Aktion kann nicht gestartet werden! {0}", ex.Message);
        MsgBox.Show(this, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Aktion ausführen", meldung);
      }
    }
  }
}
