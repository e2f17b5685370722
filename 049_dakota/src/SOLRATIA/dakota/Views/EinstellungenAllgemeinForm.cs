/*
 * Runs the general settings page: the e-mail hint, the info-file display, the certificate warning
 * days, the short-log limit and, for variant 30 only, an IMG output folder. Every edit is passed
 * on to the EventHandler given to the constructor, so the owner learns of each change. The two
 * short-log counters are kept at least 250 apart. Whichever one the user changes pushes the other,
 * and _disableEvent stops the echoed ValueChanged so the owner is told once per edit.
 */
namespace Solratia.dakota.Views
{
  using System;
  using System.Windows.Forms;

  using Solratia.dakota.FunktionenCore;
  using Solratia.dakota.Konfiguration;
  using Solratia.dakota.Konstanten;
  using Solratia.dakota.Variante;

  /// <summary>
  /// Einstellungen für das Programm
  /// </summary>
  public partial class EinstellungenAllgemeinForm : Form
  {
    /// <summary>
    /// Handler supplied by the owner; it must be non-null, since every change handler calls it
    /// without a check.
    /// </summary>
    private readonly EventHandler _controlValueChanged;

    /// <summary>
    /// Set only while one short-log counter writes the other, so the handler of the written control
    /// returns at once.
    /// </summary>
    private bool _disableEvent;

    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="controlValueChanged">Event</param>
    public EinstellungenAllgemeinForm(EventHandler controlValueChanged)
    {
      // The font is set before InitializeComponent, so the designer sizes are laid out with it.
      Formular.SystemZeichenSatzSetzen(this);
      this.InitializeComponent();
      this._controlValueChanged = controlValueChanged;
      this.udKurzprotokollMaximaleAnzahl.Increment = 250m;
      this.udKurzprotokollRestAnzahl.Increment = 250m;

      // The four IMG folder controls are shown only when the variant is VariantenNr30.
      this.lblImgTitel.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.VariantenNr30;
      this.lblImgVerzeichnis.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.VariantenNr30;
      this.txtImgVerzeichnis.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.VariantenNr30;
      this.cmdImgVerzeichnis.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.VariantenNr30;
    }

    private void EinstellungenAllgemeinForm_Load(object sender, EventArgs e)
    {
      // When a counter gains focus its text is selected, so typing replaces the whole number.
      this.udTage.GotFocus += (a, b) => Formular.SelectText(this.udTage, true);
      this.udKurzprotokollMaximaleAnzahl.GotFocus += (a, b) => Formular.SelectText(this.udKurzprotokollMaximaleAnzahl, true);
      this.udKurzprotokollRestAnzahl.GotFocus += (a, b) => Formular.SelectText(this.udKurzprotokollRestAnzahl, true);
      Formular.SelectFirstEnabledControl(this);
    }

    private void EinstellungenAllgemeinForm_Enter(object sender, EventArgs e)
    {
      Formular.SelectFirstEnabledControl(this);
    }

    private void udTage_ValueChanged(object sender, EventArgs e)
    {
      // The label text before the count follows the current value, using singular "Tag" or plural
      // "Tage".
      this.lblTage2.Text = string.Format(DakotaConstant.FormatProvider, "{0} vor dem Ablauf des Zertifikates anzeigen", Helper.GetSingularPlural(this.udTage.Value, "Tag", "Tage"));
      this.ControlValueChanged(sender, e);
    }

    private void udKurzprotokollRestAnzahl_ValueChanged(object sender, EventArgs e)
    {
      if (this._disableEvent)
      {
        return;
      }

      // If the remainder plus 250 exceeds the maximum, the maximum is raised. For example,
      // remainder 1000 and maximum 1000 make the maximum 1250. Its range of 500–5250 always fits a
      // remainder of 250–5000 plus 250.
      if ((this.udKurzprotokollRestAnzahl.Value + 250) > this.udKurzprotokollMaximaleAnzahl.Value)
      {
        this._disableEvent = true;
        this.udKurzprotokollMaximaleAnzahl.Value = this.udKurzprotokollRestAnzahl.Value + 250;
        this._disableEvent = false;
      }

      this.ControlValueChanged(sender, e);
    }

    private void udKurzprotokollMaximaleAnzahl_ValueChanged(object sender, EventArgs e)
    {
      if (this._disableEvent)
      {
        return;
      }

      // Mirror rule: with maximum 500 and remainder 500, the remainder drops to 250.
      if ((this.udKurzprotokollRestAnzahl.Value + 250) > this.udKurzprotokollMaximaleAnzahl.Value)
      {
        this._disableEvent = true;
        this.udKurzprotokollRestAnzahl.Value = this.udKurzprotokollMaximaleAnzahl.Value - 250;
        this._disableEvent = false;
      }

      this.ControlValueChanged(sender, e);
    }

    /// <summary>
    /// Single forwarding point to the owner's handler.
    /// </summary>
    private void ControlValueChanged(object sender, EventArgs e)
    {
      this._controlValueChanged(sender, e);
    }

    private void EinstellungenAllgemeinForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1170);
    }

    private void chkKurzprotokollBegrenzen_CheckStateChanged(object sender, EventArgs e)
    {
      // Only CheckState.Checked enables the limit controls; Indeterminate disables them like
      // Unchecked.
      this.lblKurzProtokoll1.Enabled = this.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
      this.udKurzprotokollMaximaleAnzahl.Enabled = this.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
      this.lblKurzProtokoll2.Enabled = this.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
      this.udKurzprotokollRestAnzahl.Enabled = this.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
      this.lblKurzProtokoll3.Enabled = this.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
      this._controlValueChanged(sender, e);
    }

    private void cmdImgVerzeichnis_Click(object sender, EventArgs e)
    {
      // The root folder is Personal for a DakotaExport installation, otherwise Desktop. The
      // preselected path comes from the text box, passed through IfEmpty with the Personal folder
      // path.
      FolderBrowserDialog folderDialog = new FolderBrowserDialog
                                         {
                                             Description = "Bitte wählen Sie das Ausgabeverzeichnis aus.",
                                             ShowNewFolderButton = true,
                                             RootFolder = ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp == KonfigurationCore.InstallationType.DakotaExport
                                                            ? Environment.SpecialFolder.Personal
                                                            : Environment.SpecialFolder.Desktop,
                                             SelectedPath = this.txtImgVerzeichnis.Text.IfEmpty(Environment.GetFolderPath(Environment.SpecialFolder.Personal))
                                         };
      if (folderDialog.ShowDialog(this) == DialogResult.OK)
      {
        // Only OK changes the text; the resulting TextChanged tells the owner.
        this.txtImgVerzeichnis.Text = folderDialog.SelectedPath;
      }
    }

    private void txtImgVerzeichnis_TextChanged(object sender, EventArgs e)
    {
        // The owner is not notified while _disableEvent is set.
        if (this._disableEvent)
        {
            return;
        }
        this.ControlValueChanged(sender, e);
    }
  }
}
