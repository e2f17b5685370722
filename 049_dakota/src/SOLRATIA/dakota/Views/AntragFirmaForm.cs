/*
 * Collects a company's identifier, name, address, phone and invoice e-mail, plus an optional
 * separate billing address. The constructor sets the font and icon and starts with an empty
 * billing address. Load attaches focus handlers, keystroke filters for the name, postal code and
 * phone fields, and tooltips. The filters show warning tooltips only when DialogModus is true. The
 * billing button opens RechnungsEmpfaengerForm, pre-filled from this form on the first click and
 * from the stored RechnungsAdresse afterwards, and replaces RechnungsAdresse with what that dialog
 * returns.
 */
using Solratia.dakota.Crypt;
using System;
using System.Drawing;
using System.Windows.Forms;
using Solratia.dakota.Konstanten;

namespace Solratia.dakota.Views
{
  /// <summary>
  /// Formulardialog zur Pflege der Firmendaten
  /// </summary>
  public partial class AntragFirmaForm : Form
  {
    /// <summary>
    /// Wird der Dialog aufgerufen oder im Basisformular
    /// </summary>
    public bool DialogModus
    {
      // The getter is private, so callers can only switch the mode; the key filters read it to
      // decide whether a rejected keystroke also shows a warning tooltip.
      private get; set;
    }

    /// <summary>
    /// Set on the first billing button click and never reset here, so every later click pre-fills
    /// from RechnungsAdresse instead of copying this form's fields again.
    /// </summary>
    private bool WerteInRechnungsAdresseUebernommen
    {
      get; set;
    }

    /// <summary>
    /// Replaced on every billing button click: it holds the confirmed entries after OK and an empty
    /// address after any other result.
    /// </summary>
    public Ostc.Rechnungsadresse RechnungsAdresse
    {
      get; private set;
    }
    /// <summary>
    /// Must be set before the billing button is first clicked, because that click reads
    /// Zertifikat.Antrag without a null check; only Zertifikat.RechnungsAdresse is checked for
    /// null.
    /// </summary>
    public Zertifikat Zertifikat
    {
      private get; set;
    }
    /// <summary>
    /// Standardkonstruktor
    /// </summary>
    public AntragFirmaForm()
    {
      Formular.SystemZeichenSatzSetzen(this);

      // Designervariablen setzen
      InitializeComponent();

      // The icon and the identifier tooltip in Load both depend on the same program variant.
      this.Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.EDakotaAg ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;

      // Starting with an empty instance means readers get an address object, not null, even if the
      // billing dialog is never opened.
      this.RechnungsAdresse = new Ostc.Rechnungsadresse();
    }

    /// <summary>
    /// AntragFirmaForm_Load
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void AntragFirmaForm_Load(object sender, EventArgs e)
    {
      // Every field selects its content on focus through Formular.SelectText, so typing replaces
      // the old value.
      txtId.GotFocus += (a, b) => Formular.SelectText(txtId, true);
      txtInstitution.GotFocus += (a, b) => Formular.SelectText(txtInstitution, true);
      // The company name gets the strictest filter: umlaut replacement first, then only letters,
      // digits, slash, space and minus.
      txtInstitution.KeyPress += KeyPressNurBuchstabenZiffernSlashLeerzeichenMinus;
      txtStrasse.GotFocus += (a, b) => Formular.SelectText(txtStrasse, true);
      txtHausNummer.GotFocus += (a, b) => Formular.SelectText(txtHausNummer, true);
      txtLand.GotFocus += (a, b) => Formular.SelectText(txtLand, true);
      txtPLZ.GotFocus += (a, b) => Formular.SelectText(txtPLZ, true);
      txtPLZ.KeyPress += KeyPressPlz;
      txtOrt.GotFocus += (a, b) => Formular.SelectText(txtOrt, true);
      txtTelefon.GotFocus += (a, b) => Formular.SelectText(txtTelefon, true);
      txtTelefon.KeyPress += KeyPressTelefon;
      txtEmailRechnung.GotFocus += (a, b) => Formular.SelectText(txtEmailRechnung, true);

      // TextChanged also fires for text set in code, which the KeyPress filter never sees, so
      // umlauts are replaced there as well.
      txtInstitution.TextChanged += (a, b) => Formular.ErsetzeUmlaute(txtInstitution);

      toolTip.SetToolTip(txtId, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.EDakotaAg ? "Bitte geben Sie hier Ihre Betriebsnummer, gesonderte Absendernummer, Hochschulnummer oder Zahlstellennummer an." : "Bitte geben Sie hier Ihr Institutionskennzeichen (IK) an." + Environment.NewLine + "Das Institutionskennzeichen vergibt die Arbeitsgemeinschaft Institutionskennzeichen (SVI).");
      toolTip.SetToolTip(txtInstitution, "Bitte geben Sie den Namen der Institution (Firma) an.");
      toolTip.SetToolTip(txtStrasse, "Bitte geben Sie die Straße an.");
      toolTip.SetToolTip(txtHausNummer, "Bitte geben Sie die Hausnummer an.");
      toolTip.SetToolTip(txtLand, "Bitte geben Sie optional das Land an.");
      toolTip.SetToolTip(txtPLZ, "Bitte geben Sie die Postleitzahl an.");
      toolTip.SetToolTip(txtOrt, "Bitte geben Sie den Ort an.");
      toolTip.SetToolTip(txtTelefon, "Bitte geben Sie die Telefonnummer an.");
      toolTip.SetToolTip(txtEmailRechnung, "Bitte geben Sie optional eine E-Mail-Adresse für den Empfang der Rechnung per E-Mail an.");
    }

    /// <summary>
    /// KeyPressNurBuchstabenZiffernSlashLeerzeichenMinus.
    /// </summary>
    /// <param name="sender">Der Sender.</param>
    /// <param name="e">Id Argument.</param>
    private void KeyPressNurBuchstabenZiffernSlashLeerzeichenMinus(object sender, KeyPressEventArgs e)
    {
      // If the umlaut replacement already handled the key, the method returns at once, so the
      // character filter and its warning are skipped for that key.
      Formular.ErsetzeUmlaute(sender, e);
      if (e.Handled) { return; }
      var ueberwachtesControl = (Control)sender;
      Formular.NurBuchstabenZiffernSlashLeerzeichenMinus(sender, e);
      // A rejected key is blocked in both modes, but the 1500 ms warning appears only in dialog
      // mode.
      if (this.DialogModus && e.Handled)
      {
        toolTip.Show("Bitte verwenden Sie keine Umlaute oder Sonderzeichen!" + Environment.NewLine + string.Format(DakotaConstant.FormatProvider, "Es sind nur die Zeichen {0} zugelassen!", "\"A\"-\"Z\", \"a\"-\"z\", \"0\"-\"9\", \"/\", Leerzeichen und \"-\""), ueberwachtesControl, 1500);
      }
    }

    /// <summary>
    /// KeyPressTelefon
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void KeyPressTelefon(object sender, KeyPressEventArgs e)
    {
      var ueberwachtesControl = (Control)sender;
      Formular.TelefonKonform(sender, e);
      // Any accepted key, or any key outside dialog mode, hides a warning left over from an
      // earlier rejected key.
      if (e.Handled && this.DialogModus)
      {
        toolTip.Show("Bitte geben Sie nur Zahlen, '+', '-' oder Leerzeichen an!", ueberwachtesControl, 1500);
      }
      else
      {
        // Hides the tooltip on txtTelefon directly; this handler is attached only to that box.
        toolTip.Hide(txtTelefon);
      }
    }

    /// <summary>
    /// AntragFirmaForm_Shown
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void AntragFirmaForm_Shown(object sender, EventArgs e) => Formular.SelectFirstEnabledControl(this);

    /// <summary>
    /// AntragFirmaForm_HelpRequested
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="hlpevent"></param>
    private void AntragFirmaForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1035);
    }

    private void cmdRechnungsEmpfaenger_Click(object sender, EventArgs e)
    {
      // A new dialog instance is created on every click, so its fields start empty until filled
      // below.
      var form = new RechnungsEmpfaengerForm();

      if (!this.WerteInRechnungsAdresseUebernommen)
      {
        this.WerteInRechnungsAdresseUebernommen = true;

        // Contact names come from the certificate application and the PO box from the
        // certificate's billing address, or is empty if there is none; all other parts come from
        // this form's current fields.
        this.RechnungsAdresse = new Ostc.Rechnungsadresse()
        {
          Vorname = this.Zertifikat.Antrag.VornameAnsprechPartner,
          Nachname = this.Zertifikat.Antrag.NachnameAnsprechPartner,
          Firma = this.txtInstitution.Text,
          Strasse = this.txtStrasse.Text,
          Hausnummer = this.txtHausNummer.Text,
          Postfach = this.Zertifikat.RechnungsAdresse != null ? this.Zertifikat.RechnungsAdresse.Postfach : string.Empty,
          Laenderkennzeichen = this.txtLand.Text,
          Postleitzahl = this.txtPLZ.Text,
          Ort = this.txtOrt.Text
        };

        form.txtVorname.Text = this.RechnungsAdresse.Vorname;
        form.txtNachname.Text = this.RechnungsAdresse.Nachname;
        form.txtInstitution.Text = this.txtInstitution.Text;
        form.txtStrasse.Text = this.txtStrasse.Text;
        form.txtHausNummer.Text = this.txtHausNummer.Text;
        form.txtPostfach.Text = this.RechnungsAdresse.Postfach;
        form.txtLand.Text = this.txtLand.Text;
        form.txtPLZ.Text = this.txtPLZ.Text;
        form.txtOrt.Text = this.txtOrt.Text;
      }
      else
      {
        // Later clicks restore the last result, including an empty address after a cancel, instead
        // of copying this form's fields again.
        form.txtVorname.Text = this.RechnungsAdresse.Vorname;
        form.txtNachname.Text = this.RechnungsAdresse.Nachname;
        form.txtInstitution.Text = this.RechnungsAdresse.Firma;
        form.txtStrasse.Text = this.RechnungsAdresse.Strasse;
        form.txtHausNummer.Text = this.RechnungsAdresse.Hausnummer;
        form.txtPostfach.Text = this.RechnungsAdresse.Postfach;
        form.txtLand.Text = this.RechnungsAdresse.Laenderkennzeichen;
        form.txtPLZ.Text = this.RechnungsAdresse.Postleitzahl;
        form.txtOrt.Text = this.RechnungsAdresse.Ort;
      }

      // Modal with this form as owner; the code continues only after the billing dialog closes.
      var ergebnis = form.ShowDialog(this);

      // The reset comes before the result check, so cancelling discards any billing address
      // confirmed on an earlier click.
      this.RechnungsAdresse = new Ostc.Rechnungsadresse();
      if (ergebnis == DialogResult.OK)
      {
        // Whitespace-only input becomes an empty string, e.g. "   " gives ""; other input is kept
        // as entered, so " 12 " stays " 12 ".
        this.RechnungsAdresse.Vorname = !string.IsNullOrWhiteSpace(form.txtVorname.Text) ? form.txtVorname.Text : string.Empty;
        this.RechnungsAdresse.Nachname = !string.IsNullOrWhiteSpace(form.txtNachname.Text) ? form.txtNachname.Text : string.Empty;
        this.RechnungsAdresse.Firma = !string.IsNullOrWhiteSpace(form.txtInstitution.Text) ? form.txtInstitution.Text : string.Empty;
        this.RechnungsAdresse.Strasse = !string.IsNullOrWhiteSpace(form.txtStrasse.Text) ? form.txtStrasse.Text : string.Empty;
        this.RechnungsAdresse.Hausnummer = !string.IsNullOrWhiteSpace(form.txtHausNummer.Text) ? form.txtHausNummer.Text : string.Empty;
        this.RechnungsAdresse.Postfach = !string.IsNullOrWhiteSpace(form.txtPostfach.Text) ? form.txtPostfach.Text : string.Empty;
        this.RechnungsAdresse.Laenderkennzeichen = !string.IsNullOrWhiteSpace(form.txtLand.Text) ? form.txtLand.Text : string.Empty;
        this.RechnungsAdresse.Postleitzahl = !string.IsNullOrWhiteSpace(form.txtPLZ.Text) ? form.txtPLZ.Text : string.Empty;
        this.RechnungsAdresse.Ort = !string.IsNullOrWhiteSpace(form.txtOrt.Text) ? form.txtOrt.Text : string.Empty;
      }
    }

    /// <summary>
    /// KeyPressPlz.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">Id Argument.</param>
    private void KeyPressPlz(object sender, KeyPressEventArgs e)
    {
      var ueberwachtesControl = (Control)sender;
      // Only digits pass; like the phone filter, a rejection warns only in dialog mode and an
      // accepted key hides the warning.
      Formular.NurNumerisch(sender, e);
      if (e.Handled && this.DialogModus)
      {
        toolTip.Show("Bitte geben Sie nur Zahlen an!", ueberwachtesControl, 1500);
      }
      else
      {
        toolTip.Hide(txtPLZ);
      }
    }
  }
}
