/*
 * Runs reading a certification response as a wizard. Each step is a subform taken from the
 * UnterFormulare list of the shared ZertifizierungsAntwortEinlesen object at position Index and
 * docked into panelMain. Back and Next move Index to the nearest step whose subform is not null,
 * and AktualsiereAnzeige then swaps the panel, has the object fill the step and sets the buttons.
 * Next only advances once PruefeFormular accepts the step, and from Sicherung it goes to Fertig
 * and closes with OK. Closing is refused at AnnahmeStellenEinlesen and Sicherung, needs
 * confirmation elsewhere, and passes unasked at Fertig or when ProgrammGesteuertSchliessen is set.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Solratia.dakota.FunktionenCore;
using Solratia.dakota.Konfiguration;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Variante;

namespace Solratia.dakota.Views
{
  using DakotaGui;

  public partial class ZertifizierungsAntwortForm : Form
  {
    /// <summary>
    /// Shared wizard state: this form reads and writes its Index and UnterFormulare, and calls it
    /// to fill and check the current step.
    /// </summary>
    private readonly ZertifizierungsAntwortEinlesen _zertifizierungsAntwortEinlesen;

    /// <summary>Auf true, wenn der Client das Schließen der Form vorgibt</summary>
    public bool ProgrammGesteuertSchliessen { private get; set; }

    /// <summary>Initialisiert eine neue Instanz der <see cref="ZertifizierungsAntwortForm"/> Klasse.</summary>
    /// <param name="zertifizierungsAntwortEinlesen">ZertifizierungsAntwortEinlesen Objekt</param>
    public ZertifizierungsAntwortForm(ZertifizierungsAntwortEinlesen zertifizierungsAntwortEinlesen)
    {
      // diesen Aufruf für alle neuen Forms nutzen!
      Formular.SystemZeichenSatzSetzen(this);

      InitializeComponent();
      // The Ag variant gets the AG icon; every other variant gets the LE icon.
      this.Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Ag ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;

      _zertifizierungsAntwortEinlesen = zertifizierungsAntwortEinlesen;
    }

    public void AktualsiereAnzeige()
    {
      // Back is enabled only past the first enum position; Cancel is hidden at the two steps where
      // FormClosing refuses to close.
      this.cmdZurueck.Enabled = _zertifizierungsAntwortEinlesen.Index > 0;
      this.cmdAbbrechen.Visible = _zertifizierungsAntwortEinlesen.Index !=
                  ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen &&
                  _zertifizierungsAntwortEinlesen.Index !=
                  ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.Sicherung;

      // The enum value is used as the list position, so the enum order must match the order of
      // UnterFormulare.
      SetzePanel(_zertifizierungsAntwortEinlesen.UnterFormulare[(int)_zertifizierungsAntwortEinlesen.Index].Formular);
      _zertifizierungsAntwortEinlesen.FuelleFormular();

      // Under program-controlled closing the Next caption is left unchanged.
      if (ProgrammGesteuertSchliessen)
      {
        return;
      }
      if (_zertifizierungsAntwortEinlesen.Index == ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.Sicherung)
      {
        this.cmdWeiter.Text = @"&Sichern";
      }
      else
      {
        this.cmdWeiter.Text = @"&Weiter";
      }
    }

    private void SetzePanel(Form unterFormular)
    {
      // A null subform leaves the panel's current content in place.
      if (unterFormular == null)
      {
        return;
      }

      // A Form can only be nested as a child control with TopLevel false; the border is removed
      // and the colour matched so it looks like part of the panel.
      unterFormular.TopLevel = false;
      unterFormular.Visible = true;
      unterFormular.BackColor = panelMain.BackColor;
      unterFormular.FormBorderStyle = FormBorderStyle.None;

      // Earlier subforms are hidden before Clear, which removes them from panelMain without
      // disposing them, so Back can show them again.
      foreach (Form form in panelMain.Controls.OfType<Form>())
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
    /// Example: at Index 3 with step 2 null and step 1 set, the loop lands on 1; if no earlier step
    /// has a subform, nothing changes.
    /// </summary>
    private void cmdZurueck_Click(object sender, EventArgs e)
    {
      // einen Schritt zurück
      for (ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum a = _zertifizierungsAntwortEinlesen.Index - 1; (int)a >= 0; a--)
      {
        if (_zertifizierungsAntwortEinlesen.UnterFormulare[(int)a].Formular != null)
        {
          _zertifizierungsAntwortEinlesen.Index = a;
          AktualsiereAnzeige();
          return;
        }
      }
    }

    private void cmdWeiter_Click(object sender, EventArgs e)
    {
      // A failed check keeps the user on the current step.
      if (!_zertifizierungsAntwortEinlesen.PruefeFormular())
      {
        return;
      }
      if (_zertifizierungsAntwortEinlesen.Index == ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.Sicherung)
      {
        // Index is set to Fertig before Close so that FormClosing lets the close through without a
        // prompt.
        _zertifizierungsAntwortEinlesen.Index = ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.Fertig;
      }
      if (_zertifizierungsAntwortEinlesen.Index == ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.Fertig)
      {
        this.DialogResult = DialogResult.OK;
        this.Close();
        return;
      }

      // Null steps are skipped; if no later step has a subform, Index stays and the click does
      // nothing.
      for (ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum a = _zertifizierungsAntwortEinlesen.Index + 1; (int)a < _zertifizierungsAntwortEinlesen.UnterFormulare.Count; a++)
      {
        if (_zertifizierungsAntwortEinlesen.UnterFormulare[(int)a].Formular != null)
        {
          _zertifizierungsAntwortEinlesen.Index = a;
          AktualsiereAnzeige();
          return;
        }
      }
    }

    private void ZertifizierungsAntwortForm_Shown(object sender, EventArgs e)
    {
      // FormText anpassen
      this.Text = @"Konfigurationsassistent von " + FunktionenCore.ProgrammTitel + @" - Zertifizierungsantwort einlesen";

      AktualsiereAnzeige();
    }

    private void ZertifizierungsAntwortForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Checks run in order: program-controlled close, finished wizard, then the step-specific
      // handling below.
      if (ProgrammGesteuertSchliessen)
      {
        return;
      }

      if (_zertifizierungsAntwortEinlesen.Index == ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.Fertig)
      {
        return;
      }

      string sMeldung;
      if (_zertifizierungsAntwortEinlesen.Index == ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.Sicherung)
      {
        // verhindere zu schließen
        sMeldung = @"Der Konfigurationsassistent kann im Moment nicht beendet werden!" + Environment.NewLine + Environment.NewLine + @"Wählen Sie ""Sichern"" aus, um Ihre Zertifikatsdaten zu sichern!";
        MsgBox.Show(this, MessageBoxIcon.Asterisk, sMeldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, @"Einlesen der Zertifizierungsantwort abbrechen", sMeldung);
        e.Cancel = true;
      }
      else if (_zertifizierungsAntwortEinlesen.Index == ZertifizierungsAntwortEinlesen.ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen)
      {
        // verhindere zu schließen
        sMeldung = @"Der Konfigurationsassistent kann im Moment nicht beendet werden!" + Environment.NewLine + Environment.NewLine + @"Wählen Sie eine Annnahmestellendatei aus und wählen Sie ""Weiter"" aus oder laden Sie die Annnahmestellendatei über das Intenet herunter!";
        MsgBox.Show(this, MessageBoxIcon.Asterisk, sMeldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, @"Einlesen der Zertifizierungsantwort abbrechen", sMeldung);
        e.Cancel = true;
      }
      else
      {
        sMeldung = @"Wollen Sie das Einlesen der Zertifizierungsantwort wirklich abbrechen?" + Environment.NewLine + Environment.NewLine + @"Wenn Sie diese Frage mit ""Ja"" beantworten, werden alle Eingaben verworfen!";

        // The default button is No; answering No cancels the close, while Yes lets the form close
        // and drops the entries.
        if (MsgBox.Show(this, MessageBoxIcon.Question, sMeldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Einlesen der Zertifizierungsantwort abbrechen", sMeldung, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
        {
          e.Cancel = true;
        }
      }
    }
  }
}
