/*
 * Collects the registration data for the master data server in a modal dialog and reports the
 * outcome to the caller through DialogResult. The constructor sets up variant-dependent labels,
 * the info text and field length limits. Load wires the keystroke filters, select-on-focus
 * behaviour and tooltips. OK trims every text box, then PruefeDaten builds a
 * ZertifizierungsAntrag, checks the identifier with IdGueltig and the company and contact fields
 * with ZertifizierungsAntragPruefung, and closes with OK only if every check passes. Importing a
 * backup closes with Ignore, and cancelling closes with Cancel.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using Microsoft.Extensions.DependencyInjection;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Datentypen;


namespace SOLRATIA.dakota.DakotaGui.Views
{
  public partial class RegistrierungForm : Form
  {
    /// <summary>
    /// Supplies trimming, keystroke filtering, umlaut replacement, text selection and help display
    /// for this form's controls.
    /// </summary>
    private FormularHelper FormularHelper { get; }

    /// <summary>
    /// Shows every message and question the form raises; its Caption also builds the window title
    /// in Shown.
    /// </summary>
    private IMessageBoxService MessageBoxService { get; }

    /// <summary>
    /// Resolves a SicherungImportieren service each time the import button is clicked.
    /// </summary>
    private IServiceProvider ServiceProvider { get; }

    /// <summary>
    /// All four dependencies are checked before anything else runs, so a null argument fails before
    /// any control is built.
    /// </summary>
    public RegistrierungForm(IServiceProvider serviceProvider, IMessageBoxService messageBoxService, FormularHelper formularHelper, Variante.Variante variante)
    {
      ArgumentNullException.ThrowIfNull(serviceProvider);
      ArgumentNullException.ThrowIfNull(messageBoxService);
      ArgumentNullException.ThrowIfNull(formularHelper);
      ArgumentNullException.ThrowIfNull(variante);

      ServiceProvider = serviceProvider;
      MessageBoxService = messageBoxService;
      FormularHelper = formularHelper;

      // Must run before the lines below, because they set properties on controls that
      // InitializeComponent creates.
      InitializeComponent();

      FormularHelper.SystemZeichenSatzSetzen(this);

      FormExtension.SetVarianteIcon(this, variante);

      // The label is a C1SuperLabel, so the font markup renders as a red asterisk that marks the
      // field as required.
      lblId.Text = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung + @" <font color='red'>*</font>:";
      // The hint listing the accepted number kinds only applies to the AG variant, so it stays
      // hidden for every other variant.
      lblIdHinweis.Visible = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG;

      imageList.Images.Add(Core.Properties.Resources.programmInfo);

      lblInfo.Text = @"<b>Registrierung Stammdatenserver</b><br><br>";
      lblInfo.Text += @"Geben Sie Ihre Daten für die Registrierung bei dem Stammdatenserver an! ";
      lblInfo.Text += @"Die mit <font color='red'>*</font> gekennzeichneten Felder müssen erfasst werden.<br><br>";
      lblInfo.Text += @"Achten Sie darauf, keine Sonderzeichen oder Umlaute (z.B. &amp;&, + ,ü ,ä etc.) zu verwenden!<br><br>";
      lblInfo.Text += "<b>Beachten Sie:</b> " + FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.ArtikelGrossUndIdBezeichnung + " ist nach der Speicherung der unten angegebenen Daten nicht mehr änderbar ";
      lblInfo.Text += @"und wird für den nachfolgenden Zertifizierungsantrag verwendet!";

      // A fresh ZertifizierungsAntrag is created here only to read its default Land; txtLand is
      // also left out of the tab order by the designer.
      var zertifizierungsAntrag = new SOLRATIA.dakota.ZertifizierungsAntrag.ZertifizierungsAntrag();
      txtLand.Text = zertifizierungsAntrag.Land;

      // The length limit matches the length IdNummer.IsValid enforces in IdGueltig: 8 characters
      // for AG, 9 for any other variant.
      txtId.MaxLength = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? 8 : 9;
      txtInstitution.MaxLength = 80;
      txtStrasse.MaxLength = 50;
      txtHausNummer.MaxLength = 10;
      txtLand.MaxLength = 3;
      txtPLZ.MaxLength = 10;
      txtOrt.MaxLength = 40;
      txtTelefon.MaxLength = 25;
      // In the developer version the id box is disabled, and Shown later fills it with a
      // placeholder.
      txtId.Enabled = !FunktionenCore.FunktionenCore.KonfigurationGesamt.IstEntwicklerVersion;
      txtVorname.MaxLength = 30;
      txtNachname.MaxLength = 100;
      txtEmailAdresse.MaxLength = 255;
    }

    /// <summary>
    /// Returns false only for the AG variant, when the id is a valid special sender number or a
    /// valid university number whose kind the configuration does not allow. Any other id returns
    /// true, including ids that are not valid numbers at all, because IdGueltig checks their format
    /// later.
    /// </summary>
    private static bool IsAllowedGesonderteAbsenderNumber(string id)
    {
      if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG)
      {
        return true;
      }

      if (AbsenderNummer.IsValid(id) && !FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsANumberAllowed)
      {
        return false;
      }

      if (HochschulNummer.IsValid(id) && !FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsHNumberAllowed)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Setting DialogResult to Cancel tells the caller that nothing was registered.
    /// </summary>
    private void cmdAbbrechen_Click(object sender, EventArgs e)
    {
      Close();
      DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// Trims before validating so that leading and trailing spaces never reach the checks; on
    /// failure the dialog stays open with focus on the offending field.
    /// </summary>
    private void cmdOk_Click(object sender, EventArgs e)
    {
      FormularHelper.TextBoxTrim(this);
      if (!PruefeDaten())
      {
        return;
      }

      Close();
      DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Builds its own OpenFileDialog rather than using the designer's openFileDialog field, and
    /// hands it with this form as owner to the import service before calling Importiere.
    /// </summary>
    private void cmdSicherungImportieren_Click(object sender, EventArgs e)
    {
      var fileDialog = new OpenFileDialog { ShowReadOnly = true };

      var importService = ServiceProvider.GetRequiredService<SicherungImportieren>();
      importService.Initialize(this, fileDialog);

      // A failed or abandoned import leaves the dialog open so the user can still enter data by
      // hand.
      if (!importService.Importiere())
      {
        return;
      }

      var msg = $"Die Sicherung wurde erfolgreich importiert!{Environment.NewLine}{Environment.NewLine}{FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} wird jetzt beendet! Starten Sie {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} anschließend neu!";

      MessageBoxService.Show(this, MessageBoxIcon.Information, msg);

      Close();
      // Ignore lets the caller tell a successful import apart from OK and Cancel; the message
      // above tells the user the program will now end.
      DialogResult = DialogResult.Ignore;
    }

    /// <summary>
    /// Runs the checks in a fixed order: allowed special numbers, format, payment-office
    /// confirmation, clash with an acceptance office, clash with a communication server. The first
    /// failure shows a message, selects txtId and returns false. The developer version skips every
    /// check.
    /// </summary>
    private bool IdGueltig(SOLRATIA.dakota.ZertifizierungsAntrag.ZertifizierungsAntrag zertifizierungsAntrag)
    {
      if (FunktionenCore.FunktionenCore.KonfigurationGesamt.IstEntwicklerVersion)
      {
        return true;
      }

      string sErrMsg;

      // The message names the number kind that was rejected; the final branch can only be reached
      // through a combination that IsAllowedGesonderteAbsenderNumber never rejects.
      if (!IsAllowedGesonderteAbsenderNumber(zertifizierungsAntrag.Id))
      {
        if (AbsenderNummer.IsValid(zertifizierungsAntrag.Id))
        {
          sErrMsg = "Die gesonderte Absendernummer ist nicht zulässig! Bitte geben Sie eine Betriebs- oder Zahlstellennummer an!";
        }
        else if (HochschulNummer.IsValid(zertifizierungsAntrag.Id))
        {
          sErrMsg = "Die Absendernummer für Hochschulen ist nicht zulässig! Bitte geben Sie eine Betriebs- oder Zahlstellennummer an!";
        }
        else
        {
          sErrMsg = "Die Absendernummer ist nicht zulässig! Bitte geben Sie eine Betriebs- oder Zahlstellennummer an!";
        }

        MessageBoxService.Show(this, MessageBoxIcon.Information, sErrMsg);

        txtId.Select();
        return false;
      }

      // The variant and the PruefeIdAufGueltigkeit option pick one validator. For AG, option on
      // uses ArbeitgeberNummer and option off uses IdNummer with length 8. For LE, option on uses
      // InstitutionsKennzeichen and option off uses IdNummer with length 9. A variant that is
      // neither AG nor LE skips this check.
      if ((FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG && FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit && !ArbeitgeberNummer.IsValid(zertifizierungsAntrag.Id, out sErrMsg)) ||
          (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG && !FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit && !IdNummer.IsValid(zertifizierungsAntrag.Id, 8, FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.ArtikelGrossUndIdBezeichnung, out sErrMsg)) ||
          (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE && FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit && !InstitutionsKennzeichen.IsValid(zertifizierungsAntrag.Id, out sErrMsg)) ||
          (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE && !FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit && !IdNummer.IsValid(zertifizierungsAntrag.Id, 9, FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.ArtikelGrossUndIdBezeichnung, out sErrMsg)))
      {
        // Appends to the validator's own message, matching the article to the variant ("eine
        // gültige" for AG, "ein gültiges" otherwise), and adds a pointer to the IK assignment
        // office only for non-AG variants.
        sErrMsg = $"{sErrMsg} Geben Sie {(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "eine gültige" : "ein gültiges")} {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung} ein! {(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? string.Empty : $"Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen ({DakotaConstant.VergabeStelleIk}) nach.")}";
        MessageBoxService.Show(this, MessageBoxIcon.Information, sErrMsg);

        txtId.Select();
        return false;
      }

      if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG && ZahlstellenNummer.IsValid(zertifizierungsAntrag.Id))
      {
        sErrMsg = "Bei der Nummer handelt es sich um ein Zahlstellennummer! Ist dies richtig?";
        // Button2 is the default, so pressing Enter answers No and sends the user back to the id
        // field.
        if (MessageBoxService.Show(this, MessageBoxIcon.Question, sErrMsg, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
        {
          txtId.Select();
          return false;
        }
      }

      // Comparison ignores case and matches either an acceptance office's own id or its physical
      // receiver id.
      if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.Alle.Any(annahmestelle =>
        string.Equals(zertifizierungsAntrag.Id, annahmestelle.Id, StringComparison.OrdinalIgnoreCase) ||
        string.Equals(zertifizierungsAntrag.Id, annahmestelle.IdPhysikalischerEmpfaenger, StringComparison.OrdinalIgnoreCase)))
      {
        sErrMsg = $"{(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "Die" : "Das")} angegebene {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung} ist einer Annahmestelle zugeordnet! Prüfen Sie Ihre Angaben! {(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? string.Empty : $"Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen ({DakotaConstant.VergabeStelleIk}) nach.")}";
        MessageBoxService.Show(this, MessageBoxIcon.Information, sErrMsg);

        txtId.Select();
        return false;
      }

      // No communication server with this id means the id passed every check; otherwise control
      // falls through to the error below.
      if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.KommunikationsEinstellungen.Any(extraServer =>
        string.Equals(zertifizierungsAntrag.Id, extraServer.Id, StringComparison.OrdinalIgnoreCase)))
      {
        return true;
      }

      sErrMsg = $"{(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "Die" : "Das")} angegebene {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung} ist einem Kommunikationnsserver zugeordnet! Prüfen Sie Ihre Angaben! {(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? string.Empty : $"Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen ({DakotaConstant.VergabeStelleIk}) nach.")}";
      MessageBoxService.Show(this, MessageBoxIcon.Information, sErrMsg);

      txtId.Select();
      return false;
    }

    /// <summary>
    /// Keystroke filter for the name fields. If ErsetzeUmlaute already handles the key, the
    /// character filter and tooltip are skipped. A key the filter rejects shows a 1.5-second
    /// tooltip over the sender.
    /// </summary>
    private void KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern(object sender, KeyPressEventArgs e)
    {
      if (sender == null)
      {
        return;
      }

      FormularHelper.ErsetzeUmlaute(sender, e);
      if (e.Handled)
      {
        return;
      }

      var control = (Control)sender;

      FormularHelper.NurBuchstabenSlashLeerzeichenMinusKeinZiffern(sender, e);

      if (!e.Handled)
      {
        return;
      }

      toolTip.Show(
        $"Bitte verwenden Sie keine Umlaute oder Sonderzeichen!{Environment.NewLine}Es sind nur die Zeichen \"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\" zugelassen!", 
        control, 1500);
    }

    /// <summary>
    /// Same flow as the name filter, but with the wider character set used for the institution
    /// name.
    /// </summary>
    private void KeyPressNurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash(object sender, KeyPressEventArgs e)
    {
      if (sender == null)
      {
        return;
      }

      FormularHelper.ErsetzeUmlaute(sender, e);
      if (e.Handled)
      {
        return;
      }

      var control = (Control)sender;

      FormularHelper.NurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash(sender, e);

      if (!e.Handled)
      {
        return;
      }

      toolTip.Show(
        $"Bitte verwenden Sie keine Umlaute oder Sonderzeichen!{Environment.NewLine}Es sind nur die Zeichen \"A\"-\"Z\", \"a\"-\"z\", Leerzeichen, \"(\", \")\", \"-\" \".\" und \"/\" zugelassen!", 
        control, 1500);
    }

    /// <summary>
    /// Unlike the other filters, this one also hides the tooltip once an accepted key follows a
    /// rejected one.
    /// </summary>
    private void KeyPressTelefon(object sender, KeyPressEventArgs e)
    {
      if (sender == null)
      {
        return;
      }

      var control = (Control)sender;

      FormularHelper.TelefonKonform(sender, e);

      if (e.Handled)
      {
        toolTip.Show("Bitte geben Sie nur Zahlen, '+', '-' oder Leerzeichen an!", control, 1500);
      }
      else
      {
        toolTip.Hide(control);
      }
    }

    /// <summary>
    /// Trims again, so it stays correct when called without cmdOk_Click. Returns true only when the
    /// id, the company fields and the contact fields all pass, or when the user accepts an e-mail
    /// address containing umlauts.
    /// </summary>
    private bool PruefeDaten()
    {
      FormularHelper.TextBoxTrim(this);

      // The Telefon and EmailAdresse initializers set Nummer and Adresse on objects the antrag
      // already holds, so both properties must be non-null after construction.
      var zertifizierungsAntrag = new SOLRATIA.dakota.ZertifizierungsAntrag.ZertifizierungsAntrag
      {
        Id = txtId.Text,
        Institution = txtInstitution.Text,
        Strasse = txtStrasse.Text,
        HausNummer = txtHausNummer.Text,
        Land = txtLand.Text,
        Postleitzahl = txtPLZ.Text,
        Ort = txtOrt.Text,
        Telefon = { Nummer = txtTelefon.Text },
        VornameAnsprechPartner = txtVorname.Text,
        NachnameAnsprechPartner = txtNachname.Text,
        EmailAdresse = { Adresse = txtEmailAdresse.Text }
      };

      if (!IdGueltig(zertifizierungsAntrag))
      {
        return false;
      }

      var zertifizierungsAntragPruefung = new ZertifizierungsAntragPruefung();

      FieldCompany feldFirma;
      string sErrMsg;
      if (!zertifizierungsAntragPruefung.IsFirmaValid(zertifizierungsAntrag, true, out feldFirma, out sErrMsg))
      {
        MessageBoxService.Show(this, MessageBoxIcon.Information, sErrMsg);

        // Moves focus to the field the validator reported; any other FieldCompany value leaves
        // focus where it was.
        switch (feldFirma)
        {
          case FieldCompany.Institution:
            txtInstitution.Select();
            break;
          case FieldCompany.Strasse:
            txtStrasse.Select();
            break;
          case FieldCompany.HausNummer:
            txtHausNummer.Select();
            break;
          case FieldCompany.Land:
            txtLand.Select();
            break;
          case FieldCompany.Postleitzahl:
            txtPLZ.Select();
            break;
          case FieldCompany.Ort:
            txtOrt.Select();
            break;
          case FieldCompany.Telefon:
            txtTelefon.Select();
            break;
        }

        return false;
      }

      FieldContactPerson feldAnsprechpartner;
      if (!zertifizierungsAntragPruefung.IsAnsprechpartnerValid(zertifizierungsAntrag, true, out feldAnsprechpartner, out sErrMsg))
      {
        MessageBoxService.Show(this, MessageBoxIcon.Information, sErrMsg);

        // Same focus handling for the contact fields; unlisted values leave focus unchanged.
        switch (feldAnsprechpartner)
        {
          case FieldContactPerson.VornameAnsprechPartner:
            txtVorname.Select();
            break;
          case FieldContactPerson.NachnameAnsprechPartner:
            txtNachname.Select();
            break;
          case FieldContactPerson.EmailAdresse:
            txtEmailAdresse.Select();
            break;
        }

        return false;
      }

      // Only the ValidWithUmlauts result triggers a question; every other result returns true at
      // this point.
      if (zertifizierungsAntrag.EmailAdresse.IsValid != SOLRATIA.dakota.Kommunikation.EmailAdresse.VerifyResult.ValidWithUmlauts)
      {
        return true;
      }

      sErrMsg = $"Die E-Mail-Adresse der Kontaktperson enthält Umlaute!{Environment.NewLine}{Environment.NewLine}Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!{Environment.NewLine}{Environment.NewLine}Wollen Sie die E-Mail-Adresse dennoch übernehmen?";
      // Any answer other than No accepts the address as entered.
      if (MessageBoxService.Show(this, MessageBoxIcon.Question, sErrMsg, MessageBoxButtons.YesNo) != DialogResult.No)
      {
        return true;
      }

      txtEmailAdresse.Select();
      return false;
    }

    /// <summary>
    /// Opens the program's help file at the fixed topic number for this dialog.
    /// </summary>
    private void RegistrierungForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1195);
    }

    /// <summary>
    /// Handlers are attached here rather than in the designer. Every text box selects its content
    /// on focus. Keystroke filters apply only to Institution, Telefon, Vorname and Nachname, and
    /// TextChanged umlaut replacement only to Institution, Vorname and Nachname. The id, street,
    /// house number, country, postcode, town and e-mail boxes take any character.
    /// </summary>
    private void RegistrierungForm_Load(object sender, EventArgs e)
    {
      txtId.GotFocus += (_, _) => FormularHelper.SelectText(txtId, true);
      txtInstitution.GotFocus += (_, _) => FormularHelper.SelectText(txtInstitution, true);
      txtInstitution.KeyPress += KeyPressNurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash;
      txtStrasse.GotFocus += (_, _) => FormularHelper.SelectText(txtStrasse, true);
      txtHausNummer.GotFocus += (_, _) => FormularHelper.SelectText(txtHausNummer, true);
      txtLand.GotFocus += (_, _) => FormularHelper.SelectText(txtLand, true);
      txtPLZ.GotFocus += (_, _) => FormularHelper.SelectText(txtPLZ, true);
      txtOrt.GotFocus += (_, _) => FormularHelper.SelectText(txtOrt, true);
      txtTelefon.GotFocus += (_, _) => FormularHelper.SelectText(txtTelefon, true);
      txtTelefon.KeyPress += KeyPressTelefon;
      txtInstitution.TextChanged += (_, _) => FormularHelper.ErsetzeUmlaute(txtInstitution);

      txtVorname.GotFocus += (_, _) => FormularHelper.SelectText(txtVorname, true);
      txtVorname.KeyPress += KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;
      txtNachname.GotFocus += (_, _) => FormularHelper.SelectText(txtNachname, true);
      txtNachname.KeyPress += KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;
      txtEmailAdresse.GotFocus += (_, _) => FormularHelper.SelectText(txtEmailAdresse, true);
      txtVorname.TextChanged += (_, _) => FormularHelper.ErsetzeUmlaute(txtVorname);
      txtNachname.TextChanged += (_, _) => FormularHelper.ErsetzeUmlaute(txtNachname);

      // The id tooltip lists the accepted number kinds for AG; other variants get a pointer to the
      // office that assigns institution codes.
      toolTip.SetToolTip(txtId, FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "Bitte geben Sie hier Ihre Betriebsnummer, gesonderte Absendernummer, Hochschulnummer oder Zahlstellennummer an." : $"Bitte geben Sie hier Ihr Institutionskennzeichen (IK) an.{Environment.NewLine}Das Institutionskennzeichen vergibt die Arbeitsgemeinschaft Institutionskennzeichen ({DakotaConstant.VergabeStelleIk}).");
      toolTip.SetToolTip(txtInstitution, "Bitte geben Sie den Namen der Institution (Firma) an.");
      toolTip.SetToolTip(txtStrasse, "Bitte geben Sie die Straße an.");
      toolTip.SetToolTip(txtHausNummer, "Bitte geben Sie die Hausnummer an.");
      toolTip.SetToolTip(txtLand, "Bitte geben Sie das Land an.");
      toolTip.SetToolTip(txtPLZ, "Bitte geben Sie die Postleitzahl an.");
      toolTip.SetToolTip(txtOrt, "Bitte geben Sie den Ort an.");
      toolTip.SetToolTip(txtTelefon, "Bitte geben Sie die Telefonnummer an.");
      toolTip.SetToolTip(txtVorname, "Bitte geben Sie optional den Vornamen der Kontaktperson an.");
      toolTip.SetToolTip(txtNachname, "Bitte geben Sie den Nachnamen der Kontaktperson an.");
      toolTip.SetToolTip(txtEmailAdresse, "Bitte geben Sie die E-Mail-Adresse der Kontaktperson an.");
    }

    /// <summary>
    /// Shown runs after Load, so the title and the developer placeholder override the designer
    /// defaults.
    /// </summary>
    private void RegistrierungForm_Shown(object sender, EventArgs e)
    {
      Text = MessageBoxService.Caption + @" registrieren";

      if (FunktionenCore.FunktionenCore.KonfigurationGesamt.IstEntwicklerVersion)
      {
        txtId.Enabled = false;
        // The placeholder length, 8 or 9 digits, matches the MaxLength set in the constructor;
        // IdGueltig returns true for it because the developer version skips validation.
        txtId.Text = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "12345678" : "123456789";
      }

      // Runs after txtId may have been disabled, so focus lands on the first field the user can
      // actually edit.
      FormularHelper.SelectFirstEnabledControl(this);
    }
  }
}
