using System.Diagnostics;
using System.Windows.Forms;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using C1.Win.C1SuperTooltip;

namespace SOLRATIA.dakota.DakotaGui.Views
{

    public partial class ZertifizierungsAntwortEinlesenForm : Form
  {
    /// <summary>Initialisiert eine neue Instanz der <see cref="ZertifizierungsAntwortEinlesenForm"/> Klasse.</summary>
    /// <param name="messageBoxService">Meldungen</param>
    /// <param name="formularHelper">Instanz von Form Helper Funktionen</param>
    /// <param name="variante">Angezeigte Variante</param>
    public ZertifizierungsAntwortEinlesenForm(IMessageBoxService messageBoxService, FormularHelper formularHelper, Variante.Variante variante)
    {
      MessageBoxService = messageBoxService;
      Formular = formularHelper;

      // diesen Aufruf für alle neuen Forms nutzen!
      Formular.SystemZeichenSatzSetzen(this);

      InitializeComponent();
      this.SetVarianteIcon(variante);

      // The transfer has no proxy settings any more, so there is no proxy dialog for the button
      // to open.
      this.cmdProxy.Visible = false;
    }

    private IMessageBoxService MessageBoxService { get; }

    private FormularHelper Formular { get; }

    private void ZertifizierungsAntwortEinlesenForm_Load(object sender, System.EventArgs e)
    {
      // FormText anpassen
      this.Text = @"Konfigurationsassistent von " + MessageBoxService.Caption + @" - Zertifizierungsantwort einlesen";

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
        MessageBoxService.Show(this, MessageBoxIcon.Warning, sMeldung);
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
      Formular.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1080);
    }
  }
}
