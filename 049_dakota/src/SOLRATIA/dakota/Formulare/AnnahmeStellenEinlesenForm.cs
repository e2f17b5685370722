/*
 * Provides a dialog for reading in the acceptance-point file, with a path box, an "Einlesen..."
 * button, and a hidden proxy button, download button and second info label. Callers drive it
 * through its public controls. The constructor can attach an outside handler to the proxy button
 * and records the owner form. The Arbeite setter switches the form between busy and idle. The form
 * itself handles only link clicks in the info label and help requests.
 */
using System;
using System.Windows.Forms;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Fkt.Ver;
using SOLRATIA.dakota.Variante;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Input;
using C1.Win.C1Win7Pack;
using System.Drawing;
using Helper = SOLRATIA.dakota.Fkt.Ver.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Drucken;
using SOLRATIA.dakota.Helper;
using SOLRATIA.StammdatenServer;
using SOLRATIA.StammdatenServer.Cent;
using SOLRATIA.StammdatenServer.ErgFmt;
using SOLRATIA.StammdatenServer.Kern;
using SOLRATIA.StammdatenServer.Proxy;
using SOLRATIA.StammdatenServer.Req;
using SOLRATIA.dakota.Protokoll.Error;
using SOLRATIA.dakota.StringHelper;
using ProgArg = SOLRATIA.dakota.ProgArg.ProgArg;

namespace SOLRATIA.dakota.Formulare
{
  /// <summary>
  /// Formular zum Einlesen der AnnahmeStellen-Datei.
  /// </summary>
  public partial class AnnahmeStellenEinlesenForm : Form
  {
    public AnnahmeStellenEinlesenForm(EventHandler proxyEinstellung, Form ownerForm)
    {
      Formular.SystemZeichenSatzSetzen(this);
      InitializeComponent();
      // The DakotaAG variant gets its own icon, and every other variant falls back to the other
      // icon.
      Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAG ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;
      if (proxyEinstellung != null)
      {
        // With a null handler the proxy button stays without a click action; the designer hides it
        // anyway.
        cmdProxy.Click += proxyEinstellung;
      }
      OwnerForm = ownerForm;
    }

    /// <summary>
    /// Setzt die Anzeigeeinstellungen, wenn die Suche läuft.
    /// </summary>
    public bool Arbeite
    {
      set
      {
        // Write-only switch: true shows the wait cursor and disables the read button so no second
        // read can start while one runs, and false restores both.
        Cursor = value ? Cursors.WaitCursor : Cursors.Default;
        cmdDatei.Enabled = !value;
      }
    }

    public Form OwnerForm
    {
      get;
      private set;
    }

    /// <summary>
    /// Zugriff auf den Internetlink im Tooltip ermöglichen.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void c1SuperLabel2_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
    {
      try
      {
        // The link target from the label's markup is handed to the shell, which opens it with its
        // associated program.
        System.Diagnostics.Process.Start(e.HRef);
      }
      catch (Exception ex)
      {
        // A failure is only reported as a warning with the exception text and is not rethrown, so
        // the form stays open.
        string s = string.Format(StringHelper.StringHelper.FormatProvider, "Die Aktion kann nicht gestartet werden! {0}", ex.Message);
        MsgBox.Show(this, s, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Aktion ausführen", s);
      }
    }

    private void AnnahmeStellenEinlesenForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      // The help topic depends on the program function: the encryption function for acceptance
      // points gets the "Ver" topic, and every other function gets the "Ent" topic.
      Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.VerschluesselungAnnahmestelle ? (int) Hilfe.Hilfethemen.AnnahmestellenVerzeichnisEinlesenVer : (int) Hilfe.Hilfethemen.AnnahmestellenVerzeichnisEinlesenEnt);
    }
  }
}
