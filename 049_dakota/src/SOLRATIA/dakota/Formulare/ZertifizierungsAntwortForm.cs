/*
 * Hosts a step-by-step wizard for reading a certification response. The step forms live in
 * _zertifizierungsAntwortEinlesen. Its Index, an enum, is cast to int to pick an entry in
 * UnterFormulare, and an entry whose Formular is null is skipped. Each step change sets Index and
 * then calls AktualsiereAnzeige. That method embeds the step's form in panelMain, refreshes it and
 * adjusts the buttons. Closing is blocked or confirmed depending on the current step, unless
 * ProgrammGesteuertSchliessen is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views
{
  public class ZertifizierungsAntwortForm : Form
  {
    private readonly ZertifizierungsAntwortEinlesen _zertifizierungsAntwortEinlesen;
    private IContainer components;
    private Button cmdAbbrechen;
    public Button cmdZurueck;
    public Button cmdWeiter;
    public Panel panelMain;

    /// <summary>
    /// When true, the caller closes the form in code: the Weiter caption update and every closing
    /// check are skipped.
    /// </summary>
    public bool ProgrammGesteuertSchliessen { private get; set; }

    public ZertifizierungsAntwortForm(FormularHelper formularHelper, Variante.Variante variante, ZertifizierungsAntwortEinlesen zertifizierungsAntwortEinlesen, IMessageBoxService messageBoxService)
    {
      MessageBoxService = messageBoxService;

      formularHelper.SystemZeichenSatzSetzen(this);

      InitializeComponent();

      this.SetVarianteIcon(variante);

      _zertifizierungsAntwortEinlesen = zertifizierungsAntwortEinlesen;
    }

    /// <summary>
    /// Its Caption supplies the product name shown in the window title.
    /// </summary>
    private IMessageBoxService MessageBoxService { get; }

    public void AktualsiereAnzeige()
    {
      // Zurück is enabled on any step after the first enum value. Abbrechen is hidden on the two
      // steps where closing is refused.
      cmdZurueck.Enabled = _zertifizierungsAntwortEinlesen.Index > ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.ZertifizierungsAntwortEinlesen;
      cmdAbbrechen.Visible = _zertifizierungsAntwortEinlesen.Index != ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen &&
                             _zertifizierungsAntwortEinlesen.Index != ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.Sicherung;

      // The panel is filled before FuelleFormular runs, so the step form is already in place when
      // it is populated.
      SetzePanel(_zertifizierungsAntwortEinlesen.UnterFormulare[(int)_zertifizierungsAntwortEinlesen.Index].Formular);
      _zertifizierungsAntwortEinlesen.FuelleFormular();

      if (ProgrammGesteuertSchliessen) { return; }
      switch (_zertifizierungsAntwortEinlesen.Index)
      {
        case ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.Sicherung:
          cmdWeiter.Text = "&Sichern";
          break;

        default:
          cmdWeiter.Text = "&Weiter";
          break;
      }
    }

    /// <summary>
    /// A Form can only be added as a child control once TopLevel is false. The border is removed
    /// and the panel colour copied so it blends in. Earlier step forms are hidden before Clear
    /// removes them from the panel. Select then focuses the newly added form.
    /// </summary>
    private void SetzePanel(Form unterFormular)
    {
      if (unterFormular == null) { return; }
      unterFormular.TopLevel = false;
      unterFormular.Visible = true;
      unterFormular.BackColor = panelMain.BackColor;
      unterFormular.FormBorderStyle = FormBorderStyle.None;

      foreach (var form in panelMain.Controls.OfType<Form>())
      {
        form.Hide();
      }

      panelMain.Controls.Clear();

      panelMain.Controls.Add(unterFormular);
      panelMain.Visible = true;
      unterFormular.Dock = DockStyle.Fill;
      panelMain.Controls[0].Select();
    }

    /// <summary>
    /// Walks back to the nearest earlier step that has a form. For example, from step 3 with step 2
    /// null and step 1 present, Index becomes 1. If no earlier step has a form, nothing changes.
    /// </summary>
    private void cmdZurueck_Click(object sender, EventArgs e)
    {
      for (var i = _zertifizierungsAntwortEinlesen.Index - 1; i >= 0; i--)
      {
        if (_zertifizierungsAntwortEinlesen.UnterFormulare[(int)i].Formular == null) { continue; }
        _zertifizierungsAntwortEinlesen.Index = i;
        AktualsiereAnzeige();
        return;
      }
    }

    /// <summary>
    /// PruefeFormular must accept the current step before anything moves. After Sicherung, Index
    /// jumps to Fertig. The dialog then closes with OK, and FormClosing lets it through because
    /// Index is Fertig.
    /// </summary>
    private void cmdWeiter_Click(object sender, EventArgs e)
    {
      if (!_zertifizierungsAntwortEinlesen.PruefeFormular()) { return; }
      if (_zertifizierungsAntwortEinlesen.Index == ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.Sicherung) { _zertifizierungsAntwortEinlesen.Index = ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.Fertig; }
      if (_zertifizierungsAntwortEinlesen.Index == ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.Fertig)
      {
        DialogResult = DialogResult.OK;
        Close();
        return;
      }

      // Moves forward to the next step that has a form. If none is left, the wizard stays where it
      // is.
      for (var i = _zertifizierungsAntwortEinlesen.Index + 1; (int)i < _zertifizierungsAntwortEinlesen.UnterFormulare.Count; i++)
      {
        if (_zertifizierungsAntwortEinlesen.UnterFormulare[(int)i].Formular == null) { continue; }
        _zertifizierungsAntwortEinlesen.Index = i;
        AktualsiereAnzeige();
        return;
      }
    }

    /// <summary>
    /// The first display of a step happens here, after the window appears, not in the constructor.
    /// </summary>
    private void ZertifizierungsAntwortForm_Shown(object sender, EventArgs e)
    {
      Text = "Konfigurationsassistent von " + MessageBoxService.Caption + " - Zertifizierungsantwort einlesen";
      AktualsiereAnzeige();
    }

    /// <summary>
    /// Closing is always allowed at Fertig. At Sicherung and AnnahmeStellenEinlesen it is refused
    /// with a notice. On any other step, including the Abbrechen button (whose DialogResult closes
    /// the form), the user must confirm. No is the default button, and answering No keeps the form
    /// open.
    /// </summary>
    private void ZertifizierungsAntwortForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (ProgrammGesteuertSchliessen) { return; }

      if (_zertifizierungsAntwortEinlesen.Index == ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.Fertig) { return; }

      string frage;

      if (_zertifizierungsAntwortEinlesen.Index == ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.Sicherung)
      {
        frage = "Der Konfigurationsassistent kann im Moment nicht beendet werden!" + Environment.NewLine + Environment.NewLine +
                "Wählen Sie \"Sichern\" aus, um Ihre Zertifikatsdaten zu sichern!";

        MessageBoxService.Show(this, MessageBoxIcon.Asterisk, frage);

        e.Cancel = true;
      }
      else
      {
        if (_zertifizierungsAntwortEinlesen.Index == ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen)
        {
          frage = "Der Konfigurationsassistent kann im Moment nicht beendet werden!" + Environment.NewLine + Environment.NewLine +
                  "Wählen Sie eine Annnahmestellendatei aus und wählen Sie \"Weiter\" aus oder laden Sie die Annnahmestellendatei über das Intenet herunter!";

          MessageBoxService.Show(this, MessageBoxIcon.Asterisk, frage);

          e.Cancel = true;
        }
        else
        {
          frage = "Wollen Sie das Einlesen der Zertifizierungsantwort wirklich abbrechen?" + Environment.NewLine + Environment.NewLine +
                  "Wenn Sie diese Frage mit \"Ja\" beantworten, werden alle Eingaben verworfen!";

          if (MessageBoxService.Show(this, MessageBoxIcon.Question, frage, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
          {
            e.Cancel = true;
          }
        }
      }
    }

    /// <summary>
    /// Releases only the designer's component container and then the base form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      cmdAbbrechen = new Button();
      cmdZurueck = new Button();
      cmdWeiter = new Button();
      panelMain = new Panel();
      SuspendLayout();
      //
      // cmdAbbrechen
      //
      cmdAbbrechen.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      cmdAbbrechen.DialogResult = DialogResult.Cancel;
      cmdAbbrechen.Location = new Point(3, 376);
      cmdAbbrechen.Name = "cmdAbbrechen";
      cmdAbbrechen.Size = new Size(85, 26);
      cmdAbbrechen.TabIndex = 6;
      cmdAbbrechen.Text = "&Abbrechen";
      cmdAbbrechen.UseVisualStyleBackColor = true;
      //
      // cmdZurueck
      //
      cmdZurueck.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      cmdZurueck.Location = new Point(526, 376);
      cmdZurueck.Name = "cmdZurueck";
      cmdZurueck.Size = new Size(85, 26);
      cmdZurueck.TabIndex = 7;
      cmdZurueck.Text = "&Zurück";
      cmdZurueck.UseVisualStyleBackColor = true;
      cmdZurueck.Visible = false;
      cmdZurueck.Click += cmdZurueck_Click;
      //
      // cmdWeiter
      //
      cmdWeiter.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      cmdWeiter.Location = new Point(617, 376);
      cmdWeiter.Name = "cmdWeiter";
      cmdWeiter.Size = new Size(85, 26);
      cmdWeiter.TabIndex = 5;
      cmdWeiter.Text = "&Weiter";
      cmdWeiter.UseVisualStyleBackColor = true;
      cmdWeiter.Click += cmdWeiter_Click;
      //
      // panelMain
      //
      panelMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      panelMain.BackColor = Color.White;
      panelMain.Location = new Point(3, 3);
      panelMain.Name = "panelMain";
      panelMain.Size = new Size(699, 367);
      panelMain.TabIndex = 4;
      //
      // ZertifizierungsAntwortForm
      //
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      BackColor = SystemColors.Control;
      ClientSize = new Size(705, 410);
      Controls.Add(cmdAbbrechen);
      Controls.Add(cmdZurueck);
      Controls.Add(cmdWeiter);
      Controls.Add(panelMain);
      FormBorderStyle = FormBorderStyle.FixedSingle;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "ZertifizierungsAntwortForm";
      StartPosition = FormStartPosition.CenterParent;
      Text = "ZertifizierungsAntwortForm";
      FormClosing += ZertifizierungsAntwortForm_FormClosing;
      Shown += ZertifizierungsAntwortForm_Shown;
      ResumeLayout(false);
    }
  }
}
