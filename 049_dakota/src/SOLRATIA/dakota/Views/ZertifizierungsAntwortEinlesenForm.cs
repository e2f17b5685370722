using System.Diagnostics;
using System.Windows.Forms;
using Solratia.dakota.Konstanten;
using Solratia.dakota.Proxy;
using Solratia.dakota.RegHelper;
using Solratia.dakota.Views.Antraege;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;
using Solratia.dakota.FunktionenCore;

namespace Solratia.dakota.Views
{

    public partial class ZertifizierungsAntwortEinlesenForm : Form
  {
    /// <summary>Initialisiert eine neue Instanz der <see cref="ZertifizierungsAntwortEinlesenForm"/> Klasse.</summary>
    /// <param name="proxyEinstellung">Proxy einstellung</param>
    public ZertifizierungsAntwortEinlesenForm(System.EventHandler proxyEinstellung)
    {
      // diesen Aufruf für alle neuen Forms nutzen!
      Formular.SystemZeichenSatzSetzen(this);

      InitializeComponent();
      this.Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Ag ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;

      // The caller supplies the proxy handler; this form attaches none of its own to the button.
      this.cmdProxy.Click += proxyEinstellung;
    }

    private void ZertifizierungsAntwortEinlesenForm_Load(object sender, System.EventArgs e)
    {
      // FormText anpassen
      this.Text = @"Konfigurationsassistent von " + FunktionenCore.ProgrammTitel + @" - Zertifizierungsantwort einlesen";

    }

    private void c1SuperLabel2_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
    {
      // Link im Browser öffnen
      try
      {
        // Opens the link target with its associated shell handler; any failure is reported as a
        // warning instead of being thrown.
        Process.Start(e.HRef);
      }
      catch (System.Exception ex)
      {
        string sMeldung = string.Format(DakotaConstant.FormatProvider, @"Die Aktion kann nicht gestartet werden! {0}", ex.Message);
        MsgBox.Show(this, sMeldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, @"Aktion ausführen", sMeldung);
      }
    }

    /// <summary>
    /// Aktualisiert nach einer Bearbeitungsphase die Anzeige der Form
    /// </summary>
    public bool Arbeite
    {
      // Write-only: true shows the wait cursor and disables all three buttons; false restores
      // them.
      set
      {
        {
          this.Cursor = value ? Cursors.WaitCursor : Cursors.Default;
          this.cmdAbholen.Enabled = !value;
          this.cmdEinlesen.Enabled = !value;
          this.cmdProxy.Enabled = !value;
        }
        if (value)
        {
          return;
        }
        // Leaving the busy state, Abholen comes back only when an order number is shown, while
        // Einlesen stays enabled from the block above.
        this.cmdAbholen.Enabled = !string.IsNullOrWhiteSpace(this.txtAuftragsNummer.Text);
        this.cmdProxy.Enabled = true;
      }
    }

    private void ZertifizierungsAntwortEinlesenForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1080);
    }
  }
}
