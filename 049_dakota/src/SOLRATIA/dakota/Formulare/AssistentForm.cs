/*
 * Runs a step-by-step wizard over the application forms held in AntragsDaten. Each step's form is
 * embedded in panelMain, and ZertifikatBeantragen.FormularIndex records the current step. Weiter
 * and Zurück move that index to the next or previous non-null form, skipping OstcBestaetigen when
 * the request was sent by the alternative route. AktualsiereAnzeige then swaps the panel, sets the
 * buttons and calls FuelleFormular. The first display happens in the Shown handler, and
 * FormClosing blocks or questions closing depending on the current step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.DakotaGui.Enumeration;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views
{
  public partial class AssistentForm : Form
  {
    /// <summary>
    /// Shared wizard state: every navigation step reads and writes the form list and FormularIndex
    /// held here.
    /// </summary>
    private readonly AntragsDaten _antragsDaten;

    private readonly DakotaGui _gui;

    /// <summary>
    /// Set to OK when the Fertig step is finished and to Cancel by the Abbrechen button; closing
    /// through the title bar leaves whatever value it already had.
    /// </summary>
    public DialogResult FormularErgebnis { get; set; }

    /// <summary>
    /// When set, FormClosing closes without asking, except on the Sicherung and VersandErfolgreich
    /// steps, which are checked earlier only if the step is not Fertig.
    /// </summary>
    public bool ProgrammgesteuertSchliessen { private get; set; }

    public AssistentForm(AntragsDaten antragsDaten, IMessageBoxService messageBoxService, FormularHelper formularHelper, Variante.Variante variante, DakotaGui gui)
    {
      _antragsDaten = antragsDaten;
      _gui = gui;
      MessageBoxService = messageBoxService;
      FormularHelper = formularHelper;
      Variante = variante;

      // System(Win7) Zeichensatz setzen
      FormularHelper.SystemZeichenSatzSetzen(this);

      // The designer fields used below, such as imgFortschritt and picLogo, are null until this
      // call.
      InitializeComponent();

      #region C1ImageList (imgFortschritt)

      // Order fixes the indexes: 0 is the in-progress image and 1 is the OK image.
      imgFortschritt.Images.Add(Resources.fortSchrittInBearbeitung);
      imgFortschritt.Images.Add(Resources.fortSchrittOk);

      #endregion

      imageList.Images.Add(Resources.programmInfo);

      // A configured logo file replaces the designer default; if loading it throws, the built-in
      // logo is used, and if the file is missing the designer image stays.
      if (File.Exists(FunktionenCore.FunktionenCore.KonfigurationGesamt.DakotaApplication.LogoBitmap))
      {
        try
        {
          var logo = new Bitmap(FunktionenCore.FunktionenCore.KonfigurationGesamt.DakotaApplication.LogoBitmap);
          picLogo.Image = logo;
        }
        catch
        {
          picLogo.Image = Resources.IhrLogo;
        }
      }

      #region Farbeinstellungen

      // The status pictures take the info panel's colour so they blend into it.
      picLogo.BackColor = Color.Transparent;
      picVersandArt.BackColor = panInfo.BackColor;
      picZertifizierungsAntrag.BackColor = panInfo.BackColor;

      #endregion

      this.SetVarianteIcon(variante);
    }

    private IMessageBoxService MessageBoxService { get; }

    private FormularHelper FormularHelper { get; }

    private Variante.Variante Variante { get; }

    /// <summary>
    /// Order matters: the panel and the button states come from AntragsDaten first, then
    /// FuelleFormular runs, then the button captions are set, and finally Zurück is forced off for
    /// four steps, overriding ZurueckEnabled.
    /// </summary>
    private void AktualsiereAnzeige()
    {
      // aktualsiere Anzeige
      SetzePanel(_antragsDaten.ZertifikatBeantragen.AntragsFormulare[(int)_antragsDaten.ZertifikatBeantragen.FormularIndex].Formular);

      // Schaltflächen aktualisieren
      cmdWeiter.Enabled = _antragsDaten.WeiterEnabled;
      cmdZurueck.Enabled = _antragsDaten.ZurueckEnabled;

      // beim erfolgreichen Versand den Abbruch ausblenden
      cmdAbbrechen.Visible = _antragsDaten.ZertifikatBeantragen.FormularIndex != RequestSection.VersandErfolgreich;

      // verarbeite aktuelles Formular, ggf. die Inhalte füllen
      _antragsDaten.FuelleFormular(_gui);

      switch (_antragsDaten.ZertifikatBeantragen.FormularIndex)
      {
        case RequestSection.Schluessel:
          cmdWeiter.Text = "&Fertigstellen";
          break;
        case RequestSection.OstcBestaetigen:
          cmdWeiter.Text = "&Bestätigen";
          break;
        case RequestSection.Sicherung:
          cmdWeiter.Text = "&Sichern";
          break;
        case RequestSection.Fertig:
          // On Fertig the only way out is Weiter, now captioned Beenden.
          cmdAbbrechen.Visible = false;
          cmdZurueck.Visible = false;
          cmdWeiter.Text = "&Beenden";
          break;
        default:
          cmdWeiter.Text = "&Weiter";
          break;
      }

      // From these steps the wizard cannot go back, whatever ZurueckEnabled says.
      if (_antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.OstcVersenden ||
          _antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.VersandErfolgreich ||
          _antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.OstcBestaetigen ||
          _antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.Sicherung)
      {
        cmdZurueck.Enabled = false;
      }
    }

    /// <summary>
    /// ersetzt das aktuell angezeigte Bild
    /// </summary>
    /// <param name="unterFormular"> die Eigenschaft TopLevel muss für das Fenster auf False gesetzt werden</param>
    private void SetzePanel(Form unterFormular)
    {
      // A null form leaves the current panel content unchanged.
      if (unterFormular == null)
      {
        return;
      }

      // Neuen Nutzerdaten-Container in PanelVorlagen einfügen und sichtbar machen
      unterFormular.TopLevel = false;
      unterFormular.Visible = true;

      unterFormular.BackColor = panelMain.BackColor;
      unterFormular.FormBorderStyle = FormBorderStyle.None;

      //Alle sichtbaren Formilare verstecken, aber sie müssen bleiben damit sie z.B. nach einem Informationsformular noch da sind
      foreach (var form in panelMain.Controls.OfType<Form>())
      {
        // Hiding before Clear keeps each removed form intact; Clear only detaches it, so the same
        // instance can be shown again later from AntragsFormulare.
        form.Hide();
      }

      panelMain.Controls.Clear();
      panelMain.Controls.Add(unterFormular);
      panelMain.Visible = true;
      unterFormular.Dock = DockStyle.Fill;
      // Focuses the embedded form, which is now the panel's only control.
      panelMain.Controls[0].Select();
    }

    private void AssistentForm_Load(object sender, EventArgs e)
    {
      Text = "Konfigurationsassistent von " + MessageBoxService.Caption;
    }

    private void picLogo_Click(object sender, EventArgs e)
    {
      var programmInfo = new ProgrammInformationForm(FormularHelper, Variante, MessageBoxService, false);
      programmInfo.ShowDialog(this);
    }

    private void cmdWeiter_Click(object sender, EventArgs e)
    {
      // Formular prüfen
      if (!_antragsDaten.PruefeFormular(_gui))
      {
        // A failed PruefeFormular check keeps the wizard on the current step.
        return;
      }

      // letztes Formular fertig
      if (_antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.Fertig)
      {
        FormularErgebnis = DialogResult.OK;

        Close();
        return;
      }

      // zeige nächstes Formular an

      // suche nächstes Formular, das nicht null ist
      for (var newFormularIndex = _antragsDaten.ZertifikatBeantragen.FormularIndex + 1; (int)newFormularIndex < _antragsDaten.ZertifikatBeantragen.AntragsFormulare.Count; newFormularIndex++)
      {
        // The scan skips null slots. Example: with steps 3 and 4 null, step 2 moves to 5. If no
        // later form exists, the index and display stay unchanged.
        if (_antragsDaten.ZertifikatBeantragen.AntragsFormulare[(int)newFormularIndex].Formular != null)
        {
          // After an alternative dispatch, OstcBestaetigen is skipped as though it were null.
          if (newFormularIndex != RequestSection.OstcBestaetigen ||
              !_antragsDaten.ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
          {
            _antragsDaten.ZertifikatBeantragen.FormularIndex = newFormularIndex;
            AktualsiereAnzeige();
            break;
          }
        }
      }
    }

    private void cmdZurueck_Click(object sender, EventArgs e)
    {
      FormularZurueck();
    }

    private void FormularZurueck()
    {
      // Re-enabled before moving back so the earlier step can be left forward again; if no earlier
      // form exists, only this flag changes.
      _antragsDaten.WeiterEnabled = true;

      // suche voriges Formular, das nicht null ist
      for (var newFormularIndex = _antragsDaten.ZertifikatBeantragen.FormularIndex - 1; (int)newFormularIndex >= 0; newFormularIndex--)
      {
        if (_antragsDaten.ZertifikatBeantragen.AntragsFormulare[(int)newFormularIndex].Formular != null)
        {
          if (newFormularIndex != RequestSection.OstcBestaetigen ||
              !_antragsDaten.ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
          {
            _antragsDaten.ZertifikatBeantragen.FormularIndex = newFormularIndex;
            AktualsiereAnzeige();
            break;
          }
        }
      }
    }

    private void AssistentForm_Shown(object sender, EventArgs e)
    {
      // The first step is displayed here rather than in the constructor, so FormularIndex and the
      // forms must be set before the window is shown.
      AktualsiereAnzeige();
    }

    private void AssistentForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Finishing always closes, with result OK, and clears DatenGeaendert, ahead of every other
      // check.
      if (_antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.Fertig)
      {
        FormularErgebnis = DialogResult.OK;
        _antragsDaten.ZertifikatBeantragen.DatenGeaendert = false;
        return;
      }

      if (ProgrammgesteuertSchliessen)
      {
        return;
      }

      string fragenText;

      // On Sicherung and VersandErfolgreich, closing is always refused with a hint about which
      // button to press.
      if (_antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.Sicherung)
      {
        fragenText = "Der Konfigurationsassistent kann im Moment nicht beendet werden!" +
                     System.Environment.NewLine + System.Environment.NewLine +
                     "Wählen Sie \"Sichern\" aus, um Ihre Zertifikatsdaten zu sichern!";

        MessageBoxService.Show(this, MessageBoxIcon.Information, fragenText);

        e.Cancel = true;
        return;
      }

      if (_antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.VersandErfolgreich)
      {
        fragenText = "Der Konfigurationsassistent kann im Moment nicht beendet werden!" +
                     System.Environment.NewLine + System.Environment.NewLine +
                     "Wählen Sie \"Weiter\" aus, um Ihren Zertifizierungsantrag abzuschließen!";

        MessageBoxService.Show(this, MessageBoxIcon.Information, fragenText);

        e.Cancel = true;
        return;
      }

      MessageBoxDefaultButton defaultButton;
      DialogResult dialogAnswer;

      // Here the question is inverted: Yes means confirming the order, so Yes keeps the wizard
      // open and is the default button. Otherwise Yes means abort, No keeps it open, and No is the
      // default.
      if (_antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.OstcBestaetigen)
      {
        defaultButton = MessageBoxDefaultButton.Button1;
        dialogAnswer = DialogResult.Yes;

        fragenText = "Sind Sie sich sicher, dass Sie den Auftrag nicht bestätigen möchten?" +
                     System.Environment.NewLine + System.Environment.NewLine +
                     "Wenn Sie diese Frage mit \"Nein\" beantworten, wird der Zertifizierungsvorgang abgebrochen und Ihre Zertifikatsdaten unwiderruflich von Ihrem System gelöscht!" +
                     System.Environment.NewLine + System.Environment.NewLine + "Wollen Sie den Auftrag bestätigen?";
      }
      else
      {
        defaultButton = MessageBoxDefaultButton.Button2;
        dialogAnswer = DialogResult.No;

        fragenText = "Wollen Sie den Konfigurationsassistenten wirklich abbrechen?" +
                     System.Environment.NewLine + System.Environment.NewLine +
                     "Wenn Sie diese Frage mit \"Ja\" beantworten, werden alle Eingaben verworfen!";
      }

      // An answer equal to dialogAnswer cancels closing; the other answer lets the form close.
      if (MessageBoxService.Show(this, MessageBoxIcon.Question, fragenText, MessageBoxButtons.YesNo, defaultButton) == dialogAnswer)
      {
        e.Cancel = true;
      }
    }

    private void cmdAbbrechen_Click(object sender, EventArgs e)
    {
      // Set before Close, so if FormClosing cancels, the result stays Cancel while the form
      // remains open; Escape reaches here as well, through CancelButton.
      FormularErgebnis = DialogResult.Cancel;
      Close();
    }
  }
}
