/*
 * Shows a dialog where the user enters and checks a billing address: first and last name, company,
 * street, house number, PO box, country code, postal code and city. The constructor sets length
 * limits on the fields. Load attaches handlers that select text on focus, filter keys and replace
 * umlauts. OK trims all text boxes, builds a Rechnungsadresse and closes only if IsValid passes. A
 * caller may call HasError before showing the dialog, and the Shown handler then reports that
 * message through the same ShowError path that failed validation uses.
 */
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.Ostc.Extra;
using SOLRATIA.dakota.Variante;
using System;
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui.Views;

public partial class RechnungsEmpfaengerForm : Form
{
    /// <summary>
    /// Field to focus for an error preset by HasError. The Shown handler reads it together with the
    /// designer field info.
    /// </summary>
    private FieldType pruefFeld;

    public RechnungsEmpfaengerForm(FormularHelper formularHelper, IMessageBoxService messageBoxService, Variante.Variante variante)
    {
        // All three dependencies are checked before InitializeComponent, so a null argument throws
        // ArgumentNullException before any control exists.
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(messageBoxService);
        ArgumentNullException.ThrowIfNull(variante);

        FormularHelper = formularHelper;
        MessageBoxService = messageBoxService;

        InitializeComponent();
        // Works on the controls that InitializeComponent creates, so it must come after that call.
        FormularHelper.SystemZeichenSatzSetzen(this);

        this.SetVarianteIcon(variante);

        // Feldlänge
        txtInstitution.MaxLength = 80;
        // These limits only restrict what the user types or pastes. Text assigned in code is not
        // shortened.
        txtStrasse.MaxLength = 50;
        txtHausNummer.MaxLength = 10;
        txtPostfach.MaxLength = 10;
        txtLand.MaxLength = 3;
        txtPLZ.MaxLength = 10;
        txtOrt.MaxLength = 40;
    }

    /// <summary>
    /// Set only by HasError and never reset in this class.
    /// </summary>
    public bool ShowErrorOnShown { get; private set; }

    private FormularHelper FormularHelper { get; }
    private IMessageBoxService MessageBoxService { get; }

    /// <summary>
    /// Only stores the message and field. They are displayed when the Shown event fires, so this
    /// must be called before the form is shown to have any visible effect.
    /// </summary>
    internal void HasError(String info, FieldType pruefFeld)
    {
        ShowErrorOnShown = true;
        this.info = info;
        this.pruefFeld = pruefFeld;
    }

    #region "Eventhandler"
    /// <summary>
    /// Asks for confirmation with the second button as default. Any answer other than No clears all
    /// nine text boxes.
    /// </summary>
    private void cmdLoeschen_Click(object sender, EventArgs e)
    {
        var i_msg = "Wollen Sie die Eingabefelder wirklich löschen?";
        // Nachfrage
        var i_res = MessageBoxService.Show(this, MessageBoxIcon.Question, i_msg, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2);

        // Aus Nachfrage raus, wenn Nein
        if (i_res == DialogResult.No)
            return;

        // Eingaben löschen
        this.txtVorname.Text = String.Empty;
        this.txtNachname.Text = String.Empty;
        this.txtInstitution.Text = String.Empty;
        this.txtStrasse.Text = String.Empty;
        this.txtHausNummer.Text = String.Empty;
        this.txtPostfach.Text = String.Empty;
        this.txtLand.Text = String.Empty;
        this.txtPLZ.Text = String.Empty;
        this.txtOrt.Text = String.Empty;
    }

    /// <summary>
    /// Trimming before validation means surrounding spaces are removed before the values are
    /// checked. If validation fails, the form stays open with the error shown and the faulty field
    /// focused.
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
    /// Used by the first and last name fields. If ErsetzeUmlaute already handled the key, the key
    /// is accepted and nothing more happens. Otherwise, if the character filter rejects it, a
    /// tooltip lists the allowed characters for 1500 ms.
    /// </summary>
    private void KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern(object sender, KeyPressEventArgs e)
    {
        if (sender is null)
            return;

        // Umlaute werden ersetzt
        FormularHelper.ErsetzeUmlaute(sender, e);

        // Wenn Umlaute ersetzt werden konnten, ist alles OK
        if (e.Handled)
            return;

        var i_control = (Control)sender;

        // AUSNAHMEN!
        FormularHelper.NurBuchstabenSlashLeerzeichenMinusKeinZiffern(sender, e);

        // ToolTip mit Text anzeigen
        if (e.Handled)
            toolTip.Show($"Bitte verwenden Sie keine Umlaute oder Sonderzeichen!{Environment.NewLine}Es sind nur die Zeichen {"\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\""} zugelassen!", i_control, 1500);
    }

    /// <summary>
    /// Same flow as the name handler, used by the company field. This filter also allows digits,
    /// parentheses and the period.
    /// </summary>
    private void KeyPressNurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash(object sender, KeyPressEventArgs e)
    {
        if (sender is null)
            return;

        // Umlaute werden ersetzt
        FormularHelper.ErsetzeUmlaute(sender, e);

        // Wenn Umlaute ersetzt werden konnten, ist alles OK
        if (e.Handled)
            return;

        var i_control = (Control)sender;

        // AUSNAHMEN!
        FormularHelper.NurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash(sender, e);

        // ToolTip mit Text anzeigen
        if (e.Handled)
            toolTip.Show($"Bitte verwenden Sie keine Umlaute oder Sonderzeichen!{Environment.NewLine}Es sind nur die Zeichen {"\"A\"-\"Z\", \"a\"-\"z\", Leerzeichen, \"(\", \")\", \"-\" \".\" und \"/\""} zugelassen!", i_control, 1500);
    }

    private Boolean PruefeDaten()
    {
	    // Nochmalige Sicherheit, wenn Eingabe direkt erfolgt
	    FormularHelper.TextBoxTrim(this);

		// The current box texts are copied into a Rechnungsadresse. IsValid returns the failing
		// field and a message through its out parameters.
		var Postadresse = new Rechnungsadresse
		{
			Vorname = this.txtVorname.Text,
			Nachname = this.txtNachname.Text,
			Firma = this.txtInstitution.Text,
			Strasse = this.txtStrasse.Text,
			Hausnummer = this.txtHausNummer.Text,
            Postfach = this.txtPostfach.Text,
			Laenderkennzeichen = this.txtLand.Text,
			Postleitzahl = this.txtPLZ.Text,
			Ort = this.txtOrt.Text,
		};

		var i_pruef = Postadresse.IsValid(out var pruefFeld, out var errorMessage);
		if (!i_pruef)
        {
			// Shows the message and moves focus to the reported field so the user can correct it.
			ShowError(errorMessage, pruefFeld);
			return false;
		}
		return true;
	}

	private void RechnungsEmpfaengerForm_HelpRequested(object sender, HelpEventArgs hlpevent)
	{
		FormularHelper.HilfeAnzeigen(this, SOLRATIA.dakota.FunktionenCore.FunktionenCore.Hilfedatei, 1200);
	}

	/// <summary>
	/// Only the company and name fields get a KeyPress filter. They also run ErsetzeUmlaute on
	/// TextChanged, which covers text that never passes KeyPress, such as pasted text. The other
	/// fields only select their text on focus.
	/// </summary>
	private void RechnungsEmpfaengerForm_Load(object sender, EventArgs e)
    {
        // EventHandler setzen
        txtInstitution.GotFocus += (a, _) => FormularHelper.SelectText(txtInstitution);
		txtInstitution.KeyPress += KeyPressNurBuchstabenZiffernLeerzeichenKlammerMinusPunktSlash;
		txtStrasse.GotFocus += (a, c) => FormularHelper.SelectText(txtStrasse);
        txtHausNummer.GotFocus += (a, c) => FormularHelper.SelectText(txtHausNummer);
        txtPostfach.GotFocus += (a, c) => FormularHelper.SelectText(txtPostfach);
        txtLand.GotFocus += (a, c) => FormularHelper.SelectText(txtLand);
        txtPLZ.GotFocus += (a, c) => FormularHelper.SelectText(txtPLZ);
        txtOrt.GotFocus += (a, c) => FormularHelper.SelectText(txtOrt);

        // nur für Orgaunit
        txtInstitution.TextChanged += (a, c) => FormularHelper.ErsetzeUmlaute(txtInstitution);

        txtVorname.GotFocus += (a, c) => FormularHelper.SelectText(txtVorname);
        txtVorname.KeyPress += KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;
        txtNachname.GotFocus += (a, c) => FormularHelper.SelectText(txtNachname);
        txtNachname.KeyPress += KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;

        // nur für OrgaPerson
        txtVorname.TextChanged += (a, c) => FormularHelper.ErsetzeUmlaute(txtVorname);
        txtNachname.TextChanged += (a, c) => FormularHelper.ErsetzeUmlaute(txtNachname);
	}

    private void RechnungsEmpfaengerForm_Shown(object sender, EventArgs e)
    {
        // The title is built from the service caption when the form is shown, not in the designer.
        Text = MessageBoxService.Caption + " - Rechnungsempfänger für Zertifikat erfassen";

        // A preset error shown afterwards calls Select on its field and so overrides this initial
        // focus.
        FormularHelper.SelectFirstEnabledControl(this);

        if (ShowErrorOnShown)
            ShowError(info, pruefFeld);
    }

    /// <summary>
    /// The message box appears first, then focus moves. A FieldType value that is not in the switch
    /// leaves focus where it is.
    /// </summary>
    private void ShowError(String info, FieldType pruefFeld)
    {
        MessageBoxService.Show(this, MessageBoxIcon.Information, info);

        switch (pruefFeld)
        {
            case FieldType.Vorname:
                txtVorname.Select();
                break;
            case FieldType.Nachname:
                txtNachname.Select();
                break;
            case FieldType.Firma:
                txtInstitution.Select();
                break;
            case FieldType.Strasse:
                txtStrasse.Select();
                break;
            case FieldType.HausNummer:
                txtHausNummer.Select();
                break;
            case FieldType.PostFach:
                txtPostfach.Select();
                break;
            case FieldType.Land:
                txtLand.Select();
                break;
            case FieldType.Postleitzahl:
                txtPLZ.Select();
                break;
            case FieldType.Ort:
                txtOrt.Select();
                break;
        }
    }
    #endregion
}
