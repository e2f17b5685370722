/*
 * Shows one certificate's details in a modal dialog and lets the user rename it. A caller passes
 * the certificate to ZeigeEinzelnesZertifikatAn, which stores it and opens the dialog. Load builds
 * a ZertifikatEinzelnDto from it and binds the text boxes to that model. Shown records the
 * starting name, and the OK handler compares the trimmed edited name with that record to choose
 * the dialog result. Only an OK result makes the caller write the new name back through the
 * configuration's certificate list. The other two handlers open the certificate store list and the
 * certificate directory link.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using C1.Win.SuperTooltip;

using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.DakotaGui.Models;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views
{
  /// <summary>
  /// Ein Formular zum Anzeigen der Details eines einzelnen Zertifikats.
  /// </summary>
  public partial class ZertifikatEinzelnForm : Form
  {
    #region Konstruktoren

    /// <summary>
    /// Ein Formular zum Anzeigen der Details eines einzelnen Zertifikats.
    /// </summary>
    public ZertifikatEinzelnForm(IServiceProvider serviceProvider, Variante.Variante variante, CryptServices.CryptServices cryptServices, IMessageBoxService messageBoxService, FormularHelper formularHelper)
    {
      // All five dependencies are checked before any is stored, so a missing one fails
      // construction instead of failing later in an event handler.
      ArgumentNullException.ThrowIfNull(serviceProvider);
      ArgumentNullException.ThrowIfNull(variante);
      ArgumentNullException.ThrowIfNull(cryptServices);
      ArgumentNullException.ThrowIfNull(messageBoxService);
      ArgumentNullException.ThrowIfNull(formularHelper);

      ServiceProvider = serviceProvider;

      CryptServices = cryptServices;
      MessageBoxService = messageBoxService;
      FormularHelper = formularHelper;

      FormularHelper.SystemZeichenSatzSetzen(this);

      InitializeComponent();
      this.SetVarianteIcon(variante);

      // Replaces the designer's fixed label text with the variant's own name for the identifier
      // field, followed by a colon.
      lblId.Text = $@"{FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung}:";
    }

    #endregion Konstruktoren


    #region Properties

    /// <summary>
    /// Um den Bezeichner des Zertifikats zu ermitteln.
    /// </summary>
    public string Bezeichnung { get; private set; } = string.Empty;

    /// <summary>
    /// Für den Zugriff auf das UI.
    /// </summary>
    public ZertifikatEinzelnDto? ViewModel { get; private set; }
    
    /// <summary>
    /// Den gewünschten Einzeleintrag
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Zertifikat? Zertifikat { private get; set; }

    private CryptServices.CryptServices CryptServices { get; }

    private FormularHelper FormularHelper { get; }

    private IMessageBoxService MessageBoxService { get; }

    private IServiceProvider ServiceProvider { get; }

    #endregion


    #region Methoden

    /// <summary>
    /// Die Daten des gewünschten Zertifikats anzeigen.
    /// </summary>
    /// <param name="owner">Das Eltern-Formular</param>
    /// <param name="zertifikat">Das gewünschte Zertifikat</param>
    /// <param name="bezeichnung">Die Bezeichnung des Zertifikats bei Erfolg</param>
    /// <returns></returns>
    public DialogResult ZeigeEinzelnesZertifikatAn(Form owner, Zertifikat zertifikat, out string bezeichnung)
    {
      // Cleared first so that the early return for a non-OK result hands back an empty name.
      bezeichnung = string.Empty;

      Zertifikat = zertifikat;
      owner.Cursor = Cursors.Default;
      // Blocks until the dialog closes. Load throws if Zertifikat is not set, so the assignment
      // above must come first.
      var result = ShowDialog(owner);

      // The OK button's own DialogResult is Cancel, and the click handler changes it only when the
      // name differs from the one taken in Shown. An unchanged name therefore returns Cancel here,
      // and a declined change returns Abort; neither saves anything.
      if (result != DialogResult.OK)
      {
        return result;
      }

      // ggf. nach evtl. Änderungen im Textfeld
      bezeichnung = Bezeichnung;
      // The edited name goes into the certificate and is then passed, with its directory and
      // security question and answer, to SetzeZertifikat. A false result comes with a message in
      // meldung.
      Zertifikat.Bezeichnung = bezeichnung;

      // die neue Bezeichnung speichern
      if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.SetzeZertifikat(Zertifikat.ZertifikatsVerzeichnis, Zertifikat.Bezeichnung, Zertifikat.Sicherheitsfrage,
                                                                                       Zertifikat.Sicherheitsantwort, out var meldung))
      {
        return DialogResult.OK;
      }

      var message = $@"Das Zertifikat kann nicht gespeichert werden! {meldung}";
      // A failed save is shown to the owner and turned into Cancel, while the out parameter still
      // holds the new name.
      MessageBoxService.Show(owner,
                             MessageBoxIcon.Information,
                             message);
      return DialogResult.Cancel;
    }

    private void cmdCertStore_Click(object sender, EventArgs e)
    {
      if (Zertifikat is null)
      {
        const string msg = "Das Zertifikat ist nicht gesetzt! Es können keine Zertifikatsinformationen angezeigt werden.";
        MessageBoxService.Show(this,
                               MessageBoxIcon.Error,
                               msg,
                               MessageBoxButtons.OK);
        return;
      }

      // Any non-empty message counts as failure, whatever liste holds.
      var liste = CryptServices.CryptService.GetCertificateStore(Zertifikat.ZertifikatsVerzeichnis, out var meldung);
      if (!meldung.IsEmpty())
      {
        meldung = $@"Der Zertifikatsspeicher kann nicht gelesen werden! {meldung}";
        MessageBoxService.Show(this,
                               MessageBoxIcon.Error,
                               meldung,
                               MessageBoxButtons.OK);
        return;
      }

      // The list form receives the store entries and this certificate's request id before its
      // modal run, and it is disposed when that run ends.
      using (var instance = new ZertifikatsSpeicherListeForm(ServiceProvider, FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante))
      {
        instance.ReloadViewFrom(liste, Zertifikat.Antrag.Id);
        instance.ShowDialog(this);
      }
    }

    private void cmdOk_Click(object sender, EventArgs e)
    {
      // ggf. die notwendigen Felder setzen
      txtBezeichnung.Text = txtBezeichnung.Text.Trim();
      // Bezeichnung holds the name captured in Shown. The comparison is case-sensitive, so "Praxis
      // " against "Praxis" counts as unchanged after trimming, but "praxis" counts as a change.
      if (!string.Equals(Bezeichnung, txtBezeichnung.Text, StringComparison.InvariantCulture))
      {
        Bezeichnung = txtBezeichnung.Text;

        // Yes maps to OK, which makes the caller save. Any other answer maps to Abort, which the
        // caller returns without saving.
        DialogResult = MessageBoxService.Show(this,
                                              MessageBoxIcon.Warning,
                                              "Sie haben die Bezeichnung des Zertifikats geändert! Wollen Sie diese Änderung speichern?",
                                              MessageBoxButtons.YesNo) != DialogResult.Yes ? DialogResult.Abort : DialogResult.OK;
      }

      // Closes the form with whichever result is now set: Cancel from the button, or OK or Abort
      // from above.
      Close();
    }

    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    private void lblVerzeichnis_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
    {
      try
      {
        // The link target is the directory path written into the label in Load. Environment
        // variables in it are expanded, and UseShellExecute lets the shell open the path instead
        // of starting it as an executable.
        using var process = new System.Diagnostics.Process
        {
          StartInfo = new System.Diagnostics.ProcessStartInfo(Environment.ExpandEnvironmentVariables(e.HRef)) { UseShellExecute = true }
        };
        process.Start();
      }
      catch (Exception exp)
      {
        // Any failure from expansion or start is shown rather than rethrown, so a bad path leaves
        // the dialog open.
        var message = $@"Die Aktion kann nicht gestartet werden! {exp.Message}";
        MessageBoxService.Show(this, message);
      }
    }

    private void ZertifikatEinzelnForm_Load(object? sender, EventArgs e)
    {
      // The form cannot load without a certificate, so calling ShowDialog without first setting
      // Zertifikat ends here.
      if (Zertifikat is null)
      {
        throw new InvalidOperationException("Zertifikat ist null.");
      }

      ViewModel = ZertifikatEinzelnDto.FromDomain(Zertifikat);

      picLogo.Image = ViewModel.LogoImage;

      // Each binding list is cleared before adding, because WinForms rejects a second binding to
      // the same Text property if Load runs again on this instance.
      txtBezeichnung.DataBindings.Clear();
      // Only this binding writes back. OnPropertyChanged pushes every keystroke, and the trim in
      // cmdOk_Click, into ViewModel.Bezeichnung.
      txtBezeichnung.DataBindings.Add(nameof(TextBox.Text), ViewModel, nameof(ViewModel.Bezeichnung), true, DataSourceUpdateMode.OnPropertyChanged);
      txtBezeichnung.ReadOnly = !ViewModel.BezeichnungEditable;

      txtId.DataBindings.Clear();
      txtId.DataBindings.Add(nameof(TextBox.Text), ViewModel, nameof(ViewModel.IdLizenzNummer));
      txtInstitution.DataBindings.Clear();
      txtInstitution.DataBindings.Add(nameof(TextBox.Text), ViewModel, nameof(ViewModel.Institution));
      txtStrasse.DataBindings.Clear();
      txtStrasse.DataBindings.Add(nameof(TextBox.Text), ViewModel, nameof(ViewModel.StrasseHausnummer));
      txtOrt.DataBindings.Clear();
      txtOrt.DataBindings.Add(nameof(TextBox.Text), ViewModel, nameof(ViewModel.OrtZeile));
      txtTelefon.DataBindings.Clear();
      txtTelefon.DataBindings.Add(nameof(TextBox.Text), ViewModel, nameof(ViewModel.Telefon));
      txtAntrag.DataBindings.Clear();
      txtAntrag.DataBindings.Add(nameof(TextBox.Text), ViewModel, nameof(ViewModel.AntragGestelltAm));
      txtBestaetigt.DataBindings.Clear();
      txtBestaetigt.DataBindings.Add(nameof(TextBox.Text), ViewModel, nameof(ViewModel.AntragBestaetigtAm));
      txtEingelesen.DataBindings.Clear();
      txtEingelesen.DataBindings.Add(nameof(TextBox.Text), ViewModel, nameof(ViewModel.AntwortEingelesenAm));
      txtGueltigVon.DataBindings.Clear();
      txtGueltigVon.DataBindings.Add(nameof(TextBox.Text), ViewModel, nameof(ViewModel.GueltigVon));
      txtGueltigBis.DataBindings.Clear();
      txtGueltigBis.DataBindings.Add(nameof(TextBox.Text), ViewModel, nameof(ViewModel.GueltigBis));
      txtSerienNummer.DataBindings.Clear();
      txtSerienNummer.DataBindings.Add(nameof(TextBox.Text), ViewModel, nameof(ViewModel.SerienNummer));
      txtKeyLength.DataBindings.Clear();
      txtKeyLength.DataBindings.Add(nameof(TextBox.Text), ViewModel, nameof(ViewModel.KeyLength));
      txtSignaturAlgorithmus.DataBindings.Clear();
      txtSignaturAlgorithmus.DataBindings.Add(nameof(TextBox.Text), ViewModel, nameof(ViewModel.SignaturAlgorithmus));

      // The path becomes both the href and the visible text, and lblVerzeichnis_LinkClicked
      // receives it as HRef.
      lblVerzeichnis.Text = $@"<a href=""{ViewModel.VerzeichnisPfad}"">{ViewModel.VerzeichnisPfad}</a>";
      lblUebertragungsArt.Text = ViewModel.VersandartHtml;

      //Falls der Benutzer durch Drücken der TAB-Taste den Focus reinsetzt soll der Text markiert sein
      txtBezeichnung.GotFocus += delegate { FormularHelper.SelectText(txtBezeichnung, true); };
    }

    private void ZertifikatEinzelnForm_Shown(object? sender, EventArgs e)
    {
      // Runs after Load, so ViewModel is normally set. The name captured here is the baseline that
      // cmdOk_Click compares against, and "unbekannt" is used when ViewModel or its name is null.
      Bezeichnung = ViewModel?.Bezeichnung ?? "unbekannt";
    }

    #endregion Methoden
  }
}
