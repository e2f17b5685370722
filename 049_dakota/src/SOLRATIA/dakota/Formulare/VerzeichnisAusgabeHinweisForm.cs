/*
 * Shows a fixed dialog holding a rich-text note about directory output and opens any link clicked
 * in it. Links that cannot be opened are reported through the message box service.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views
{
  public partial class VerzeichnisAusgabeHinweisForm : Form
  {
    public VerzeichnisAusgabeHinweisForm(FormularHelper formularHelper, IMessageBoxService messageBoxService, Variante.Variante variante)
    {
      MessageBoxService = messageBoxService;
      formularHelper.SystemZeichenSatzSetzen(this);
      InitializeComponent();
      this.SetVarianteIcon(variante);
    }

    private IMessageBoxService MessageBoxService { get; }

    private void lblInfo_LinkClicked(object sender, C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventArgs e)
    {
      try
      {
        // A link containing mailto is not started when no default e-mail program is found; the
        // user gets a warning instead.
        if (e.HRef.Contains("mailto") && DakotaGuiUtilities.IstEmailStandardProgrammInstalliert() == false)
        {
          var meldung = String.Format(StringHelper.FormatProvider, "Die Aktion kann nicht gestartet werden, da keine E-Mail-Clients installiert sind.");
          MessageBoxService.Show(this, MessageBoxIcon.Warning, meldung);
          
        }
        else System.Diagnostics.Process.Start(e.HRef);
      }
      catch (Exception ex)
      {
        // Any exception from starting the link ends up here, and its message is shown rather than
        // leaving the event handler.
        var meldung = String.Format("Die Aktion kann nicht gestartet werden! {0}", ex.Message);
        MessageBoxService.Show(this, MessageBoxIcon.Warning, meldung);
      }
    }
  }
}
