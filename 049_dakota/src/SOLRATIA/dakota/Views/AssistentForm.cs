/*
 * Runs a certificate-request wizard that shows one page form at a time inside panelMain, with the
 * shared IAntragsDaten object holding all state and ZertifikatBeantragen.FormularIndex marking the
 * current page. The Weiter and Zurück handlers walk RequestSequence forward or backward to the
 * next page that has a form, then AktualsiereAnzeige embeds that form and sets the button states
 * and captions. The first display comes from the Shown event. FormClosing guards every close: it
 * lets the Fertig page close with OK, blocks closing on the Sicherung and VersandErfolgreich
 * pages, and otherwise asks the user unless ProgrammgesteuertSchliessen is set.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Datentypen;
using Solratia.dakota.Enumeration;
using Solratia.dakota.Helper;

namespace Solratia.dakota.Views
{
  public class AssistentForm : System.Windows.Forms.Form
  {

    public AssistentForm(IAntragsDaten antragsDaten)
    {
      _antragsDaten = antragsDaten;
      Formular.SystemZeichenSatzSetzen(this);
      //
      // Erforderlich für die Windows Form-Designerunterstützung
      //
      InitializeComponent();
      // Images are appended in this order, so imgFortschritt holds the in-progress image at index
      // 0 and the ok image at index 1.
      imgFortschritt.Images.Add(Properties.Resources.fortSchrittInBearbeitung);
      imgFortschritt.Images.Add(Properties.Resources.fortSchrittOk);
      imageList.Images.Add(Properties.Resources.programmInfo);
      // If the configured logo file is missing, the designer's default logo stays; if the file
      // exists but cannot be loaded as a bitmap, the default is set again.
      if (System.IO.File.Exists(FunktionenCore.KonfigurationGesamt.DakotaApplication.LogoBitmap))
      {
        try
        {
          System.Drawing.Bitmap image = new System.Drawing.Bitmap(FunktionenCore.KonfigurationGesamt.DakotaApplication.LogoBitmap);
          picLogo.Image = image;
        }
        catch
        {
          picLogo.Image = Properties.Resources.IhrLogo;
        }
      }
      picLogo.BackColor = System.Drawing.Color.Transparent;
      picVersandArt.BackColor = panInfo.BackColor;
      picZertifizierungsAntrag.BackColor = panInfo.BackColor;
      this.Icon = (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Ag)
                    ? Properties.Resources.solratia_ag_icon
                    : Properties.Resources.solratia_le_icon;
    }
    /// <summary>
    /// Aktualisiert die Anzeige
    /// </summary>
    private void AktualsiereAnzeige()
    {
      // The enum value is cast to int and used as an index into AntragsFormulare, so FormularIndex
      // must lie within that list; a null Formular leaves the previous page on screen.
      SetzePanel(_antragsDaten.ZertifikatBeantragen.AntragsFormulare[(int)_antragsDaten.ZertifikatBeantragen.FormularIndex].Formular);
      cmdWeiter.Enabled = _antragsDaten.WeiterEnabled;
      cmdZurueck.Enabled = _antragsDaten.ZurueckEnabled;
      // Abbrechen is hidden on VersandErfolgreich, and the Fertig case below hides it as well.
      cmdAbbrechen.Visible = _antragsDaten.ZertifikatBeantragen.FormularIndex != RequestSection.VersandErfolgreich;
      _antragsDaten.FuelleFormular();
      // The default branch restores "&Weiter", so the caption resets after leaving a page with a
      // special caption.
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
          cmdAbbrechen.Visible = false;
          cmdZurueck.Visible = false;
          cmdWeiter.Text = "&Beenden";
          break;
        default:
          cmdWeiter.Text = "&Weiter";
          break;
      }
      // On these four pages this overrides the ZurueckEnabled value set above, so the user cannot
      // step back.
      if (_antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.OstcVersenden
          || _antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.VersandErfolgreich
          || _antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.OstcBestaetigen
          || _antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.Sicherung)
      {
        cmdZurueck.Enabled = false;
      }
    }
    /// <summary>
    /// Zeigt das Dialogformular unter panelMain an.
    /// </summary>
    /// <param name="unterFormular">Das anzuzeigende Dialogformular</param>
    private void SetzePanel(System.Windows.Forms.Form unterFormular)
    {
      if (unterFormular == null)
      {
        return;
      }

      // A Form has to stop being top-level before it can be added to another control's Controls
      // collection; WinForms rejects a top-level form there.
      unterFormular.TopLevel = false;
      unterFormular.Visible = true;
      unterFormular.BackColor = panelMain.BackColor;
      unterFormular.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      // Previous pages are hidden before Clear, which detaches them without disposing them, so
      // they can be shown again later.
      foreach (System.Windows.Forms.Form f in panelMain.Controls.OfType<System.Windows.Forms.Form>())
      {
        f.Hide();
      }
      panelMain.Controls.Clear();
      panelMain.Controls.Add(unterFormular);
      panelMain.Visible = true;
      unterFormular.Dock = System.Windows.Forms.DockStyle.Fill;
      // After Clear and Add the new page is the only child, so index 0 is that page, and it
      // receives focus.
      panelMain.Controls[0].Select();
    }

    private void AssistentForm_Load(object sender, System.EventArgs e)
    {
      Text = @"Konfigurationsassistent von " + FunktionenCore.ProgrammTitel;
    }

    #region Ereignisbehandlungsfunktionen

    private void picLogo_Click(object sender, System.EventArgs e)
    {
      ProgrammInformationForm info = new ProgrammInformationForm();
      info.ShowDialog(this);
    }

    private void cmdWeiter_Click(object sender, System.EventArgs e)
    {
      // If the current page fails validation, the wizard stays on that page.
      if (!_antragsDaten.PruefeFormular())
      {
        return;
      }
      if (_antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.Fertig)
      {
        // FormClosing sees the Fertig page and lets the close go ahead without any question.
        FormularErgebnis = System.Windows.Forms.DialogResult.OK;
        Close();
      }
      else
      {
        // This is a linear search for the current page's position. If the page is not in the
        // sequence, aktuell ends at Length and the loop below does nothing. For example,
        // FormularIndex 4 is found at position 1, so the candidates tried next are 5, then 1, and
        // so on.
        int aktuell = 0;
        while (aktuell < RequestSequence.Length && RequestSequence[aktuell] != (int)_antragsDaten.ZertifikatBeantragen.FormularIndex)
        {
          aktuell++;
        }
        for (var naechster = aktuell + 1; naechster < RequestSequence.Length; naechster++)
        {
          var requestSection = (RequestSection)RequestSequence[naechster];
          if (_antragsDaten.ZertifikatBeantragen.AntragsFormulare[(int)requestSection].Formular != null)
          {
            // The confirmation page is skipped when the request was already sent another way.
            if (requestSection != RequestSection.OstcBestaetigen || !_antragsDaten.ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
            {
              _antragsDaten.ZertifikatBeantragen.FormularIndex = requestSection;
              AktualsiereAnzeige();
              // Only the first page that qualifies is taken. If none follows, the index and the
              // display stay unchanged.
              break;
            }
          }
        }
      }
    }

    private void cmdZurueck_Click(object sender, System.EventArgs e)
    {
      FormularZurueck();
    }

    private void FormularZurueck()
    {
      // Stepping back always re-enables Weiter before the display is refreshed.
      _antragsDaten.WeiterEnabled = true;
      // This mirrors the forward search. If the page is not found, aktuell is -1, the loop starts
      // at -2, and nothing changes.
      int aktuell = RequestSequence.Length - 1;
      while (aktuell >= 0 && RequestSequence[aktuell] != (int)_antragsDaten.ZertifikatBeantragen.FormularIndex)
      {
        aktuell--;
      }
      for (var vorheriger = aktuell - 1; vorheriger >= 0; vorheriger--)
      {
        var requestSection = (RequestSection)RequestSequence[vorheriger];
        if (_antragsDaten.ZertifikatBeantragen.AntragsFormulare[(int)requestSection].Formular != null)
        {
          if (requestSection != RequestSection.OstcBestaetigen || !_antragsDaten.ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
          {
            _antragsDaten.ZertifikatBeantragen.FormularIndex = requestSection;
            AktualsiereAnzeige();
            break;
          }
        }
      }
    }

    private void AssistentForm_Shown(object sender, System.EventArgs e)
    {
      // The first page is built only once the window is shown; the constructor does not call this.
      AktualsiereAnzeige();
    }

    private void AssistentForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
      // On the last page the close counts as success and the changed-data flag is cleared, so
      // nothing prompts about unsaved data.
      if (_antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.Fertig)
      {
        FormularErgebnis = DialogResult.OK;
        _antragsDaten.ZertifikatBeantragen.DatenGeaendert = false;
        return;
      }
      // Set by calling code to close the window without any message boxes.
      if (ProgrammgesteuertSchliessen)
      {
        return;
      }
      string message;
      MessageBoxDefaultButton defaultButton;
      DialogResult pruefung;
      // On these two pages the close is always cancelled after an information message.
      if (_antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.Sicherung)
      {
        message = "Der Konfigurationsassistent kann im Moment nicht beendet werden!" + Environment.NewLine + Environment.NewLine +
                  "Wählen Sie \"Sichern\" aus, um Ihre Zertifikatsdaten zu sichern!";
        MsgBox.Show(this, MessageBoxIcon.Asterisk, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Konfigurationsassistent abbrechen", message);
        e.Cancel = true;
      }
      else if (_antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.VersandErfolgreich)
      {
        message = "Der Konfigurationsassistent kann im Moment nicht beendet werden!" + Environment.NewLine + Environment.NewLine +
                  "Wählen Sie \"Weiter\" aus, um Ihren Zertifizierungsantrag abzuschließen!";
        MsgBox.Show(this, MessageBoxIcon.Asterisk, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Konfigurationsassistent abbrechen", message);
        e.Cancel = true;
      }
      else
      {
        // Here the question is reversed: "Ja" means confirm the order, so Yes keeps the wizard
        // open and is the default button. In the else branch "Ja" means abort, so No keeps it open
        // and the default is Button2.
        if (_antragsDaten.ZertifikatBeantragen.FormularIndex == RequestSection.OstcBestaetigen)
        {
          defaultButton = MessageBoxDefaultButton.Button1;
          pruefung = DialogResult.Yes;
          message = "Sind Sie sich sicher, dass Sie den Auftrag nicht bestätigen möchten?" + Environment.NewLine + Environment.NewLine +
                    "Wenn Sie diese Frage mit \"Nein\" beantworten, wird der Zertifizierungsvorgang abgebrochen und Ihre Zertifikatsdaten unwiderruflich von Ihrem System gelöscht!" +
                    Environment.NewLine + Environment.NewLine + "Wollen Sie den Auftrag bestätigen?";
        }
        else
        {
          defaultButton = MessageBoxDefaultButton.Button2;
          pruefung = DialogResult.No;
          message = "Wollen Sie den Konfigurationsassistenten wirklich abbrechen?" + Environment.NewLine + Environment.NewLine +
                    "Wenn Sie diese Frage mit \"Ja\" beantworten, werden alle Eingaben verworfen!";
        }
        // When the answer matches pruefung, the close is cancelled. Any other answer lets the
        // window close.
        if (MsgBox.Show(this, MessageBoxIcon.Question, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Konfigurationsassistent abbrechen", message, MessageBoxButtons.YesNo, defaultButton) == pruefung)
        {
          e.Cancel = true;
          return;
        }
      }
    }

    private void cmdAbbrechen_Click(object sender, System.EventArgs e)
    {
      // CancelButton points to this button, so Escape also runs this handler. A close via the
      // title bar leaves FormularErgebnis unchanged.
      FormularErgebnis = System.Windows.Forms.DialogResult.Cancel;
      Close();
    }

    #endregion

    /// <summary>
    /// Holds the page forms, the current index, and the button-enable flags that this window reads
    /// and writes.
    /// </summary>
    private readonly IAntragsDaten _antragsDaten;

    /// <summary>
    /// Set only by the Fertig path and the Abbrechen button; it is separate from Form.DialogResult.
    /// </summary>
    public System.Windows.Forms.DialogResult FormularErgebnis { get; set; }

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Die Form-ueberschreibt den dispose-Vorgang, um die Liste der Komponenten zu bereinigen.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only the designer container is disposed here; the hosted page forms are not in it.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private System.Windows.Forms.PictureBox picLogo;
    /// <summary>
    /// Lists the order in which pages are visited, as integer RequestSection values. Pages 4 and 5
    /// come before 1, 2 and 3. Each value from 0 to 15 appears once, and navigation reaches only
    /// pages listed here.
    /// </summary>
    private readonly int[] RequestSequence = new[]
    {
      0, 4, 5, 1, 2, 3, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15
    };

    public System.Windows.Forms.Button cmdWeiter;
    public System.Windows.Forms.Button cmdZurueck;
    public System.Windows.Forms.Button cmdSicherungImportieren;
    private System.Windows.Forms.Button cmdAbbrechen;
    public System.Windows.Forms.Panel panelMain;
    public System.Windows.Forms.ToolTip toolTip;
    public System.Windows.Forms.ImageList imageList;
    public System.Windows.Forms.ImageList imgFortschritt;
    public System.Windows.Forms.Panel panInfo;
    public System.Windows.Forms.OpenFileDialog openFileDialog;
    public System.Windows.Forms.PictureBox picZertifizierungsAntrag;
    public System.Windows.Forms.PictureBox picVersandArt;
    public System.Windows.Forms.Label lblZertifizierungsAntrag;
    public System.Windows.Forms.Label lblVersandart;
    /// <summary>
    /// Outside code can only set this flag; FormClosing reads it to skip its prompts.
    /// </summary>
    public bool ProgrammgesteuertSchliessen { private get; set; }
    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung. 
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.panInfo = new System.Windows.Forms.Panel();
      this.picZertifizierungsAntrag = new System.Windows.Forms.PictureBox();
      this.picVersandArt = new System.Windows.Forms.PictureBox();
      this.lblZertifizierungsAntrag = new System.Windows.Forms.Label();
      this.lblVersandart = new System.Windows.Forms.Label();
      this.picLogo = new System.Windows.Forms.PictureBox();
      this.imgFortschritt = new System.Windows.Forms.ImageList(this.components);
      this.panelMain = new System.Windows.Forms.Panel();
      this.cmdWeiter = new System.Windows.Forms.Button();
      this.cmdZurueck = new System.Windows.Forms.Button();
      this.cmdSicherungImportieren = new System.Windows.Forms.Button();
      this.cmdAbbrechen = new System.Windows.Forms.Button();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.panInfo.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picZertifizierungsAntrag)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picVersandArt)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
      this.SuspendLayout();
      // 
      // panInfo
      // 
      this.panInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.panInfo.BackColor = System.Drawing.Color.CornflowerBlue;
      this.panInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.panInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panInfo.Controls.Add(this.picZertifizierungsAntrag);
      this.panInfo.Controls.Add(this.picVersandArt);
      this.panInfo.Controls.Add(this.lblZertifizierungsAntrag);
      this.panInfo.Controls.Add(this.lblVersandart);
      this.panInfo.Controls.Add(this.picLogo);
      this.panInfo.Location = new System.Drawing.Point(1, 14);
      this.panInfo.Name = "panInfo";
      this.panInfo.Size = new System.Drawing.Size(163, 400);
      this.panInfo.TabIndex = 7;
      this.panInfo.TabStop = true;
      // 
      // picZertifizierungsAntrag
      // 
      this.picZertifizierungsAntrag.BackColor = System.Drawing.Color.White;
      this.picZertifizierungsAntrag.Location = new System.Drawing.Point(8, 63);
      this.picZertifizierungsAntrag.Name = "picZertifizierungsAntrag";
      this.picZertifizierungsAntrag.Size = new System.Drawing.Size(28, 28);
      this.picZertifizierungsAntrag.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.picZertifizierungsAntrag.TabIndex = 23;
      this.picZertifizierungsAntrag.TabStop = false;
      // 
      // picVersandArt
      // 
      this.picVersandArt.BackColor = System.Drawing.Color.White;
      this.picVersandArt.Image = global::Solratia.dakota.Properties.Resources.fortSchrittInBearbeitung;
      this.picVersandArt.Location = new System.Drawing.Point(9, 23);
      this.picVersandArt.Name = "picVersandArt";
      this.picVersandArt.Size = new System.Drawing.Size(28, 28);
      this.picVersandArt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.picVersandArt.TabIndex = 22;
      this.picVersandArt.TabStop = false;
      // 
      // lblZertifizierungsAntrag
      // 
      this.lblZertifizierungsAntrag.AutoSize = true;
      this.lblZertifizierungsAntrag.Location = new System.Drawing.Point(46, 71);
      this.lblZertifizierungsAntrag.Name = "lblZertifizierungsAntrag";
      this.lblZertifizierungsAntrag.Size = new System.Drawing.Size(102, 13);
      this.lblZertifizierungsAntrag.TabIndex = 21;
      this.lblZertifizierungsAntrag.Text = "Zertifizierungsantrag";
      // 
      // lblVersandart
      // 
      this.lblVersandart.AutoSize = true;
      this.lblVersandart.Location = new System.Drawing.Point(46, 31);
      this.lblVersandart.Name = "lblVersandart";
      this.lblVersandart.Size = new System.Drawing.Size(58, 13);
      this.lblVersandart.TabIndex = 20;
      this.lblVersandart.Text = "Versandart";
      // 
      // picLogo
      // 
      this.picLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.picLogo.BackColor = System.Drawing.Color.White;
      this.picLogo.Cursor = System.Windows.Forms.Cursors.Hand;
      this.picLogo.Image = global::Solratia.dakota.Properties.Resources.IhrLogo;
      this.picLogo.Location = new System.Drawing.Point(17, 298);
      this.picLogo.Name = "picLogo";
      this.picLogo.Size = new System.Drawing.Size(129, 87);
      this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.picLogo.TabIndex = 17;
      this.picLogo.TabStop = false;
      this.picLogo.Click += new System.EventHandler(this.picLogo_Click);
      // 
      // imgFortschritt
      // 
      this.imgFortschritt.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      this.imgFortschritt.ImageSize = new System.Drawing.Size(48, 48);
      this.imgFortschritt.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // panelMain
      // 
      this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.panelMain.BackColor = System.Drawing.Color.White;
      this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelMain.Location = new System.Drawing.Point(169, 14);
      this.panelMain.Name = "panelMain";
      this.panelMain.Size = new System.Drawing.Size(641, 400);
      this.panelMain.TabIndex = 0;
      // 
      // cmdWeiter
      // 
      this.cmdWeiter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdWeiter.Location = new System.Drawing.Point(725, 428);
      this.cmdWeiter.Name = "cmdWeiter";
      this.cmdWeiter.Size = new System.Drawing.Size(85, 26);
      this.cmdWeiter.TabIndex = 1;
      this.cmdWeiter.Text = "&Weiter";
      this.cmdWeiter.UseVisualStyleBackColor = true;
      this.cmdWeiter.Click += new System.EventHandler(this.cmdWeiter_Click);
      // 
      // cmdZurueck
      // 
      this.cmdZurueck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdZurueck.Location = new System.Drawing.Point(637, 428);
      this.cmdZurueck.Name = "cmdZurueck";
      this.cmdZurueck.Size = new System.Drawing.Size(85, 26);
      this.cmdZurueck.TabIndex = 2;
      this.cmdZurueck.Text = "&Zurück";
      this.cmdZurueck.UseVisualStyleBackColor = true;
      this.cmdZurueck.Click += new System.EventHandler(this.cmdZurueck_Click);
      // 
      // cmdSicherungImportieren
      // 
      this.cmdSicherungImportieren.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.cmdSicherungImportieren.ImageAlign = System.Drawing.ContentAlignment.TopRight;
      this.cmdSicherungImportieren.Location = new System.Drawing.Point(356, 428);
      this.cmdSicherungImportieren.Name = "cmdSicherungImportieren";
      this.cmdSicherungImportieren.Size = new System.Drawing.Size(147, 26);
      this.cmdSicherungImportieren.TabIndex = 5;
      this.cmdSicherungImportieren.Text = "Sicherung &importieren...";
      this.toolTip.SetToolTip(this.cmdSicherungImportieren, "Vorhandene Sicherung auswählen und importieren.");
      this.cmdSicherungImportieren.UseVisualStyleBackColor = true;
      // 
      // cmdAbbrechen
      // 
      this.cmdAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdAbbrechen.Location = new System.Drawing.Point(169, 428);
      this.cmdAbbrechen.Name = "cmdAbbrechen";
      this.cmdAbbrechen.Size = new System.Drawing.Size(85, 26);
      this.cmdAbbrechen.TabIndex = 3;
      this.cmdAbbrechen.Text = "&Abbrechen";
      this.cmdAbbrechen.UseVisualStyleBackColor = true;
      this.cmdAbbrechen.Click += new System.EventHandler(this.cmdAbbrechen_Click);
      // 
      // toolTip
      // 
      this.toolTip.StripAmpersands = true;
      this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
      // 
      // imageList
      // 
      this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      this.imageList.ImageSize = new System.Drawing.Size(12, 12);
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // openFileDialog
      // 
      this.openFileDialog.FileName = "openFileDialog1";
      this.openFileDialog.ShowReadOnly = true;
      // 
      // AssistentForm
      // 
      this.AcceptButton = this.cmdWeiter;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cmdAbbrechen;
      this.ClientSize = new System.Drawing.Size(814, 461);
      this.Controls.Add(this.cmdSicherungImportieren);
      this.Controls.Add(this.cmdAbbrechen);
      this.Controls.Add(this.cmdZurueck);
      this.Controls.Add(this.cmdWeiter);
      this.Controls.Add(this.panelMain);
      this.Controls.Add(this.panInfo);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AssistentForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "AssistentForm";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AssistentForm_FormClosing);
      this.Load += new System.EventHandler(this.AssistentForm_Load);
      this.Shown += new System.EventHandler(this.AssistentForm_Shown);
      this.panInfo.ResumeLayout(false);
      this.panInfo.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picZertifizierungsAntrag)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picVersandArt)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
