/*
 * Collects a company's identifier, name, address, phone and billing e-mail, and can record a
 * separate billing address through a child dialog. The constructor checks and stores its services,
 * builds the controls, then applies the character set and variant icon. Load attaches focus
 * selection, key filters and tooltips, and each key filter hands its check to FormularHelper but
 * shows a hint only when DialogModus is set. The billing button seeds the dialog from these fields
 * and Zertifikat on first use, and from RechnungsAdresse after that. Zertifikat must be set before
 * the button is first clicked.
 */
#pragma warning disable CA2000

using System;
using System.ComponentModel;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Ostc.Extra;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views;

public partial class AntragFirmaForm : System.Windows.Forms.Form
{
    /// <summary>
    /// All three arguments are checked before InitializeComponent, so no controls are built for
    /// invalid input.
    /// </summary>
    public AntragFirmaForm(IMessageBoxService messageBoxService, FormularHelper formularHelper,
        Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(messageBoxService);
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(variante);

        MessageBoxService = messageBoxService;
        FormularHelper    = formularHelper;

        // Must run before the two calls below, which receive the form once its controls exist.
        InitializeComponent();

        FormularHelper.SystemZeichenSatzSetzen(this);
        this.SetVarianteIcon(variante);
        // Starts with an empty address so RechnungsAdresse is not null before the billing dialog
        // has been opened.
        RechnungsAdresse = new ();
    }

    /// <summary>
    /// Its getter is private and is read only by the key filters below, to decide whether a
    /// rejected key shows a hint.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool DialogModus
    {
        private get;
        set;
    }

    public Rechnungsadresse RechnungsAdresse
    {
        get;
        private set;
    }

    /// <summary>
    /// Written from outside and read only on the first billing click; if it is null there, that
    /// click throws InvalidOperationException.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Zertifikat Zertifikat
    {
        private get;
        set;
    }

    private FormularHelper FormularHelper
    {
        get;
    }

    private IMessageBoxService MessageBoxService
    {
        get;
    }

    /// <summary>
    /// Starts false and is set on the first billing click; nothing shown resets it, so every later
    /// click seeds the dialog from RechnungsAdresse.
    /// </summary>
    private bool WerteInRechnungsAdresseUebernommen
    {
        get;
        set;
    }

    private void AntragFirmaForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
    {
        // Opens the help file at a fixed topic id when help is requested, for example with F1.
        FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1035);
    }

    private void AntragFirmaForm_Load(object sender, System.EventArgs e)
    {
        // Every input field selects its text on focus through SelectText with true.
        this.txtId.GotFocus                 += (a, c) => this.FormularHelper.SelectText(this.txtId, true);
        this.txtInstitution.GotFocus        += (a, c) => this.FormularHelper.SelectText(this.txtInstitution, true);
        // Only the company name gets the letter, digit and punctuation filter.
        this.txtInstitution.KeyPress        += this.KeyPressNurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash;
        this.txtStrasse.GotFocus            += (a, c) => this.FormularHelper.SelectText(this.txtStrasse, true);
        this.txtHausNummer.GotFocus         += (a, c) => this.FormularHelper.SelectText(this.txtHausNummer, true);
        this.txtLand.GotFocus               += (a, c) => this.FormularHelper.SelectText(this.txtLand, true);
        this.txtPLZ.GotFocus                += (a, c) => this.FormularHelper.SelectText(this.txtPLZ, true);
        this.txtPLZ.KeyPress                += this.KeyPressPlz;
        this.txtOrt.GotFocus                += (a, c) => this.FormularHelper.SelectText(this.txtOrt, true);
        this.txtTelefon.GotFocus            += (a, c) => this.FormularHelper.SelectText(this.txtTelefon, true);
        this.txtTelefon.KeyPress            += this.KeyPressTelefon;
        this.txtEmailRechnung.GotFocus      += (a, c) => this.FormularHelper.SelectText(this.txtEmailRechnung, true);
        // Umlaut replacement also runs on every text change, in addition to the key-press path in
        // the filter handler.
        this.txtInstitution.TextChanged     += (a, c) => this.FormularHelper.ErsetzeUmlaute(this.txtInstitution);

        // The AG variant explains the accepted number kinds; every other variant explains the IK
        // and names its issuing body.
        this.toolTip.SetToolTip(this.txtId, FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG
                ? "Bitte geben Sie hier Ihre Betriebsnummer, gesonderte Absendernummer, Hochschulnummer oder Zahlstellennummer an."
                : $"Bitte geben Sie hier Ihr Institutionskennzeichen (IK) an.{Environment.NewLine}Das Institutionskennzeichen vergibt die Arbeitsgemeinschaft Institutionskennzeichen ({DakotaConstant.VergabeStelleIk}).");
        this.toolTip.SetToolTip(this.txtInstitution, "Bitte geben Sie den Namen der Institution (Firma) an.");
        this.toolTip.SetToolTip(this.txtStrasse, "Bitte geben Sie die Straße an.");
        this.toolTip.SetToolTip(this.txtHausNummer, "Bitte geben Sie die Hausnummer an.");
        this.toolTip.SetToolTip(this.txtLand, "Bitte geben Sie optional das Land an.");
        this.toolTip.SetToolTip(this.txtPLZ, "Bitte geben Sie die Postleitzahl an.");
        this.toolTip.SetToolTip(this.txtOrt, "Bitte geben Sie den Ort an.");
        this.toolTip.SetToolTip(this.txtTelefon, "Bitte geben Sie die Telefonnummer an.");
        this.toolTip.SetToolTip(this.txtEmailRechnung, "Bitte geben Sie eine E-Mail-Adresse für den Empfang der Rechnung per E-Mail an.");
    }

    private void AntragFirmaForm_Shown(object sender, System.EventArgs e)
    {
        this.FormularHelper.SelectFirstEnabledControl(this);
    }

    private void cmdRechnungsEmpfaenger_Click(object sender, System.EventArgs e)
    {
        // The using declaration disposes the dialog when the handler ends, after its text boxes
        // have been read.
        using var firmenDaten =
            new RechnungsEmpfaengerForm(this.FormularHelper, this.MessageBoxService, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);

        if (!this.WerteInRechnungsAdresseUebernommen)
        {
            // Reading Antrag and RechnungsAdresse below needs the certificate, so a missing one
            // stops here.
            if (this.Zertifikat == null)
            {
                throw new InvalidOperationException("Zertifikat ist null.");
            }
            this.WerteInRechnungsAdresseUebernommen = true;
            // Contact names come from the certificate's request, the PO box from its billing
            // address or empty, and the rest from this form's fields; phone and e-mail are not
            // carried over.
            this.RechnungsAdresse = new Rechnungsadresse
                                        {
                                            Vorname        = this.Zertifikat.Antrag.VornameAnsprechPartner,
                                            Nachname       = this.Zertifikat.Antrag.NachnameAnsprechPartner,
                                            Firma          = this.txtInstitution.Text,
                                            Strasse        = this.txtStrasse.Text,
                                            Hausnummer     = this.txtHausNummer.Text,
                                            Postfach       = this.Zertifikat.RechnungsAdresse != null ? this.Zertifikat.RechnungsAdresse.Postfach : string.Empty,
                                            Laenderkennzeichen = this.txtLand.Text,
                                            Postleitzahl   = this.txtPLZ.Text,
                                            Ort            = this.txtOrt.Text
                                        };
            // The dialog shows the same values that were just stored.
            firmenDaten.txtVorname.Text      = this.RechnungsAdresse.Vorname;
            firmenDaten.txtNachname.Text     = this.RechnungsAdresse.Nachname;
            firmenDaten.txtInstitution.Text  = this.txtInstitution.Text;
            firmenDaten.txtStrasse.Text      = this.txtStrasse.Text;
            firmenDaten.txtHausNummer.Text   = this.txtHausNummer.Text;
            firmenDaten.txtPostfach.Text     = this.RechnungsAdresse.Postfach;
            firmenDaten.txtLand.Text         = this.txtLand.Text;
            firmenDaten.txtPLZ.Text          = this.txtPLZ.Text;
            firmenDaten.txtOrt.Text          = this.txtOrt.Text;
        }
        else
        {
            // Later clicks show the address kept from the previous dialog run instead of the
            // current form fields.
            firmenDaten.txtVorname.Text      = this.RechnungsAdresse.Vorname;
            firmenDaten.txtNachname.Text     = this.RechnungsAdresse.Nachname;
            firmenDaten.txtInstitution.Text  = this.RechnungsAdresse.Firma;
            firmenDaten.txtStrasse.Text      = this.RechnungsAdresse.Strasse;
            firmenDaten.txtHausNummer.Text   = this.RechnungsAdresse.Hausnummer;
            firmenDaten.txtPostfach.Text     = this.RechnungsAdresse.Postfach;
            firmenDaten.txtLand.Text         = this.RechnungsAdresse.Laenderkennzeichen;
            firmenDaten.txtPLZ.Text          = this.RechnungsAdresse.Postleitzahl;
            firmenDaten.txtOrt.Text          = this.RechnungsAdresse.Ort;
        }

        // Shown modally with this form as owner, so the handler waits here until the user closes
        // it.
        var result = firmenDaten.ShowDialog(this);

        // The address is replaced by an empty one whatever the result, so a cancelled dialog
        // leaves it empty and the next click shows empty fields.
        this.RechnungsAdresse = new Rechnungsadresse();

        if (result == System.Windows.Forms.DialogResult.OK)
        {
            // Blank or whitespace-only entries are stored as string.Empty, for example "  "
            // becomes "".
            this.RechnungsAdresse.Vorname     = !string.IsNullOrWhiteSpace(firmenDaten.txtVorname.Text) ? firmenDaten.txtVorname.Text : string.Empty;
            this.RechnungsAdresse.Nachname    = !string.IsNullOrWhiteSpace(firmenDaten.txtNachname.Text) ? firmenDaten.txtNachname.Text : string.Empty;
            this.RechnungsAdresse.Firma         = !string.IsNullOrWhiteSpace(firmenDaten.txtInstitution.Text) ? firmenDaten.txtInstitution.Text : string.Empty;
            this.RechnungsAdresse.Strasse        = !string.IsNullOrWhiteSpace(firmenDaten.txtStrasse.Text) ? firmenDaten.txtStrasse.Text : string.Empty;
            this.RechnungsAdresse.Hausnummer     = !string.IsNullOrWhiteSpace(firmenDaten.txtHausNummer.Text) ? firmenDaten.txtHausNummer.Text : string.Empty;
            this.RechnungsAdresse.Postfach       = !string.IsNullOrWhiteSpace(firmenDaten.txtPostfach.Text) ? firmenDaten.txtPostfach.Text : string.Empty;
            this.RechnungsAdresse.Laenderkennzeichen = !string.IsNullOrWhiteSpace(firmenDaten.txtLand.Text) ? firmenDaten.txtLand.Text : string.Empty;
            this.RechnungsAdresse.Postleitzahl   = !string.IsNullOrWhiteSpace(firmenDaten.txtPLZ.Text) ? firmenDaten.txtPLZ.Text : string.Empty;
            this.RechnungsAdresse.Ort            = !string.IsNullOrWhiteSpace(firmenDaten.txtOrt.Text) ? firmenDaten.txtOrt.Text : string.Empty;
        }
    }

    /// <summary>
    /// Runs umlaut replacement first and returns if that handled the key; only otherwise does the
    /// character filter run. Unlike the PLZ and phone handlers, it does not hide the tooltip when a
    /// key is accepted.
    /// </summary>
    private void KeyPressNurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash(object sender,
        System.Windows.Forms.KeyPressEventArgs e)
    {
        // A null sender is ignored, so the cast below only meets a real sender.
        if (sender == null)
        {
            return;
        }

        this.FormularHelper.ErsetzeUmlaute(sender, e);

        if (e.Handled)
        {
            return;
        }

        var control = (System.Windows.Forms.Control)sender;

        this.FormularHelper.NurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash(sender, e);

        // The hint is shown for 1500 ms beside the field, and only when the filter rejected the
        // key and DialogModus is true.
        if (e.Handled && this.DialogModus)
        {
            this.toolTip.Show("Bitte verwenden Sie keine Umlaute oder Sonderzeichen!" + Environment.NewLine + "Es sind nur die Zeichen \"A\"-\"Z\", \"a\"-\"z\", Leerzeichen, \"(\", \")\", \"-\" \".\" und \"/\" zugelassen!",
                control, 1500);
        }
    }

    /// <summary>
    /// NurNumerisch decides whether the key is rejected; a rejection in dialog mode shows a 1500 ms
    /// hint.
    /// </summary>
    private void KeyPressPlz(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
        if (sender == null)
        {
            return;
        }

        var control = (System.Windows.Forms.Control)sender;

        this.FormularHelper.NurNumerisch(sender, e);

        if (e.Handled && this.DialogModus)
        {
            this.toolTip.Show("Bitte geben Sie nur Zahlen an!", control, 1500);
        }
        else
        {
            // Runs on every accepted key and on every rejection outside dialog mode, which removes
            // a hint left by an earlier rejected key.
            this.toolTip.Hide(this.txtPLZ);
        }
    }

    /// <summary>
    /// Works like KeyPressPlz, but TelefonKonform decides which keys are rejected, and the hint
    /// names digits, '+', '-' and space.
    /// </summary>
    private void KeyPressTelefon(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
        if (sender == null)
        {
            return;
        }

        var control = (System.Windows.Forms.Control)sender;

        this.FormularHelper.TelefonKonform(sender, e);

        if (e.Handled && this.DialogModus)
        {
            this.toolTip.Show("Bitte geben Sie nur Zahlen, '+', '-' oder Leerzeichen an!", control, 1500);
        }
        else
        {
            // Removes any earlier hint from the phone field in the same cases as for the PLZ
            // field.
            this.toolTip.Hide(this.txtTelefon);
        }
    }
}
