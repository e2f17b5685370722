/*
 * Dialog for entering an invoice recipient address made up of salutation, first and last name,
 * company, street, house number, PO box, country code, postal code and city. The constructor fills
 * the salutation list and sets length limits, and Load attaches the focus, key-filter and umlaut
 * handlers. The OK button trims all text boxes, then runs PruefeDaten. PruefeDaten accepts a
 * completely empty form; otherwise it calls the Ostc address check and then the form's own name
 * and street/PO box rules. Every rejection shows a message and focuses the field concerned, and
 * the clear button empties all fields after confirmation.
 */
using System;
using System.Windows.Forms;


namespace SOLRATIA.dakota.Formulare
{
	/// <summary>
    /// Rechnungsempfaenger erfassen.
	/// </summary>
	public partial class RechnungsEmpfaengerForm : Form
	{
		/// <summary>
		/// Initialisiert ein neues Rechnungsempfängerformular.
		/// </summary>
		public RechnungsEmpfaengerForm()
		{
			// Rufen Sie Formular.SystemZeichenSatzSetzen() vor dem Aufruf von InitializeComponent() auf,
			// weil InitializeComponent() die Controls auf dem Formular und deren Größe erstellt
			Formular.SystemZeichenSatzSetzen(this);
			//
			// Windows Form-Designer-Unterstützung
			//
			InitializeComponent();
			// The eGewerbeAG variant gets the ag icon; every other variant gets the le icon.
			Icon = (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.eGewerbeAG) ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;

			cboAnrede.Items.Clear();
			cboAnrede.Items.Add(""); // damit kann die nur mit einem Nachnamen Anrede abgewaehlt werden
			cboAnrede.Items.Add("Herr");
			cboAnrede.Items.Add("Frau");
			// Index 0 is the empty entry, so a new dialog starts with no salutation selected.
			cboAnrede.SelectedIndex = 0;
			// These limits bound typed input per field; for example, the country code takes at
			// most 3 characters and the company name at most 80.
			txtInstitution.MaxLength = 80;
			txtStrasse.MaxLength = 50;
			txtHausNummer.MaxLength = 10;
			txtPostfach.MaxLength = 10;
			txtLand.MaxLength = 3;
			txtPLZ.MaxLength = 10;
			txtOrt.MaxLength = 40;
		} // public RechnungsEmpfaengerForm()


		/// <summary>
		/// The handlers are attached once per form instance, when it loads. Every text box and the
		/// salutation box get a GotFocus handler that passes the control to Formular.SelectText.
		/// Only company, salutation, first name and last name also get a key filter and a
		/// TextChanged umlaut replacement; street, house number, PO box, country, postal code and
		/// city get neither.
		/// </summary>
		private void RechnungsEmpfaengerForm_Load(object sender, EventArgs e)
		{
			txtInstitution.GotFocus += (i, g) =>
			{
				Formular.SelectText(txtInstitution, true);
			};
			// The company name uses the filter that allows digits; the salutation and both name
			// fields use the filter without digits.
			txtInstitution.KeyPress += KeyPressNurBuchstabenZiffernSlashLeerzeichenMinus;
			// Straße
			txtStrasse.GotFocus += (s, g) =>
			{
				Formular.SelectText(txtStrasse, true);
			};
			// Hausnummer
			txtHausNummer.GotFocus += (x, g) =>
			{
				Formular.SelectText(txtHausNummer, true);
			};
			// Postfach
			txtPostfach.GotFocus += (y, g) =>
			{
				Formular.SelectText(txtPostfach, true);
			};
			// Land
			txtLand.GotFocus += (@as, g) =>
			{
				Formular.SelectText(txtLand, true);
			};
			// PLZ
			txtPLZ.GotFocus += (by, g) =>
			{
				Formular.SelectText(txtPLZ, true);
			};
			// Ort
			txtOrt.GotFocus += (@do, g) =>
			{
				Formular.SelectText(txtOrt, true);
			};



			// TextChanged also fires for text that arrives without a key press, such as pasted
			// text, which the KeyPress filters never see.
			txtInstitution.TextChanged += (id, g) =>
			{
				Formular.ErsetzeUmlaute(txtInstitution);
			};

			// Anrede
			cboAnrede.GotFocus += (@if, g) =>
			{
				Formular.SelectText(cboAnrede, true);
			};
			cboAnrede.KeyPress += KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;
			// Vorname
			txtVorname.GotFocus += (@in, g) =>
			{
				Formular.SelectText(txtVorname, true);
			};
			txtVorname.KeyPress += KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;
			// Nachname
			txtNachname.GotFocus += (@is, g) =>
			{
				Formular.SelectText(txtNachname, true);
			};
			txtNachname.KeyPress += KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;



			cboAnrede.TextChanged += (kk, g) =>
			{
				Formular.ErsetzeUmlaute(cboAnrede);
			};
			txtVorname.TextChanged += (kl, g) =>
			{
				Formular.ErsetzeUmlaute(txtVorname);
			};
			txtNachname.TextChanged += (km, g) =>
			{
				Formular.ErsetzeUmlaute(txtNachname);
			};
		} // private void RechnungsEmpfaengerForm_Load(object sender, EventArgs e)


		/// <summary>
		/// Umlaut replacement runs first. If it marks the key as handled, the method returns
		/// without a tooltip. Otherwise the character check runs, and a rejected key shows a
		/// tooltip for 1500 ms listing the allowed characters, digits included.
		/// </summary>
		private void KeyPressNurBuchstabenZiffernSlashLeerzeichenMinus(object sender, KeyPressEventArgs e)
		{
			Formular.ErsetzeUmlaute(sender, e);
			if (e.Handled)
			{
				return;
			}
			// The sender must be a Control, because the tooltip is shown on it.
			Control c = (Control)sender;
			Formular.NurBuchstabenZiffernSlashLeerzeichenMinus(sender, e);
			if (e.Handled)
				toolTip.Show("Bitte verwenden Sie keine Umlaute oder Sonderzeichen!" + Environment.NewLine + string.Format(StringHelper.FormatProvider, "Es sind nur die Zeichen {0} zugelassen!", new object[] { "\"A\"-\"Z\", \"a\"-\"z\", \"0\"-\"9\", \"/\", Leerzeichen und \"-\"" }), c, 1500);
		} // private void KeyPressNurBuchstabenZiffernSlashLeerzeichenMinus(object sender, KeyPressEventArgs e)


		/// <summary>
		/// Works like the filter above, but the character check and the tooltip text leave out the
		/// digits "0"-"9".
		/// </summary>
		private void KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern(object sender, KeyPressEventArgs e)
		{
			Formular.ErsetzeUmlaute(sender, e);
			if (e.Handled)
			{
				return;
			}
			Control c = (Control)sender;
			Formular.NurBuchstabenSlashLeerzeichenMinusKeinZiffern(sender, e);
			if (e.Handled)
				toolTip.Show("Bitte verwenden Sie keine Umlaute oder Sonderzeichen!" + Environment.NewLine + string.Format(StringHelper.FormatProvider, "Es sind nur die Zeichen {0} zugelassen!", new object[] { "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"" }), c, 1500);
		} // private void KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern(object sender, KeyPressEventArgs e)


		private void RechnungsEmpfaengerForm_Shown(object sender, EventArgs e)
		{
			// The title is set when the form is shown, so the value in the designer never appears
			// to the user.
			Text = FunktionenCore.ProgrammTitel + " - " + "Rechnungsempfänger für Zertifikat erfassen";
			Formular.SelectFirstEnabledControl(this);
		} // private void RechnungsEmpfaengerForm_Shown(object sender, EventArgs e)


		/// <summary>
		/// Eingaben prüfen und übernehmen.
		/// </summary>
		private void cmdOk_Click(object sender, EventArgs e)
		{
			// Trimming first makes fields that hold only whitespace count as empty in every check
			// below.
			Formular.TextBoxTrim(this);
			// On failure the dialog stays open, with focus already moved to the field that failed.
			if (!PruefeDaten())
			{
				return;
			}
			Close();
			DialogResult = DialogResult.OK;
		} // private void cmdOk_Click(object sender, EventArgs e)


		/// <summary>
        /// Rechnungsempfaenger Daten prüfen.
		/// </summary>
		private bool PruefeDaten()
		{
			// Trimmed again so the checks also see trimmed values when this method is reached some
			// other way.
			Formular.TextBoxTrim(this);
			// prüfen,bei keinem Rechnungsempfänger die Adresse auf Plausibilität prüfen
			if (
				string.IsNullOrEmpty(cboAnrede.Text) &&
				string.IsNullOrEmpty(txtVorname.Text) &&
				string.IsNullOrEmpty(txtNachname.Text) &&
				string.IsNullOrEmpty(txtInstitution.Text) &&
				string.IsNullOrEmpty(txtStrasse.Text) &&
				string.IsNullOrEmpty(txtHausNummer.Text) &&
				string.IsNullOrEmpty(txtPostfach.Text) &&
				string.IsNullOrEmpty(txtLand.Text) &&
				string.IsNullOrEmpty(txtPLZ.Text) &&
				string.IsNullOrEmpty(txtOrt.Text)
			)
			{ // keine Adresse zu pruefen
				// An all-empty form means no invoice recipient; it is accepted without any address
				// check.
				return true;
			}
			// The trimmed field texts go to Ostc.RechnungsadresseDatenGueltig, which returns the
			// failing field and the message text through its ref parameters.
			Ostc.Rechnungsadresse rechnungsadresse = new Ostc.Rechnungsadresse()
			{
				Anrede = cboAnrede.Text,
				Vorname = txtVorname.Text,
				Nachname = txtNachname.Text,
				Firma = txtInstitution.Text,
				Strasse = txtStrasse.Text,
				Hausnummer = txtHausNummer.Text,
				Postfach = txtPostfach.Text,
				Laenderkennzeichen = txtLand.Text,
				Postleitzahl = txtPLZ.Text,
				Ort = txtOrt.Text
			};
			string meldung = null;
			// If the check fails with a field value that no case below handles, the message still
			// appears but focus does not move, because the switch has no default.
			Ostc.PruefFeldEnum pruefFeld = default(Ostc.PruefFeldEnum);
			if (!(new Ostc()).RechnungsadresseDatenGueltig(rechnungsadresse, ref pruefFeld, ref meldung))
			{
				// The same message text serves as the message box text and as the task dialog
				// content.
				MsgBox.Show(this, MessageBoxIcon.Asterisk, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
				switch (pruefFeld)
				{
					case Ostc.PruefFeldEnum.Anrede:
						cboAnrede.Select();
						break;
					case Ostc.PruefFeldEnum.Vorname:
						txtVorname.Select();
						break;
					case Ostc.PruefFeldEnum.Nachname:
						txtNachname.Select();
						break;
					case Ostc.PruefFeldEnum.Firma:
						txtInstitution.Select();
						break;
					case Ostc.PruefFeldEnum.Strasse:
						txtStrasse.Select();
						break;
					case Ostc.PruefFeldEnum.Hausnummer:
						txtHausNummer.Select();
						break;
					case Ostc.PruefFeldEnum.Postfach:
						txtPostfach.Select();
						break;
					case Ostc.PruefFeldEnum.Laenderkennzeichen:
						txtLand.Select();
						break;
					case Ostc.PruefFeldEnum.Postleitzahl:
						txtPLZ.Select();
						break;
					case Ostc.PruefFeldEnum.Ort:
						txtOrt.Select();
						break;
				} // switch (pruefFeld)
				return false;
			} // if (!(new Ostc()).RechnungsadresseDatenGueltig(rechnungsadresse, ref pruefFeld, ref meldung))

			// After the Ostc check passes, at least a company or a person must be given.
			if (
				string.IsNullOrEmpty(txtInstitution.Text) &&
				string.IsNullOrEmpty(cboAnrede.Text) &&
				string.IsNullOrEmpty(txtVorname.Text) &&
				string.IsNullOrEmpty(txtNachname.Text)
			)
			{
				meldung = "Geben Sie den Namen der Institution (Firma) oder die Anrede, den Vornamen und den Nachnamen an!";
				MsgBox.Show(this, MessageBoxIcon.Asterisk, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
				cboAnrede.Select();
				return false;
			}

			// Salutation, first name and last name are all or none: any one of them requires the
			// other two. For example, with only a last name filled, the third clause is true, so
			// "Geben Sie die Anrede an!" is shown. The missing field is reported in the order
			// salutation, first name, last name.
			if (
				(!string.IsNullOrEmpty(cboAnrede.Text) && (string.IsNullOrEmpty(txtVorname.Text) || string.IsNullOrEmpty(txtNachname.Text))) ||
				(!string.IsNullOrEmpty(txtVorname.Text) && (string.IsNullOrEmpty(cboAnrede.Text) || string.IsNullOrEmpty(txtNachname.Text))) ||
				(!string.IsNullOrEmpty(txtNachname.Text) && (string.IsNullOrEmpty(cboAnrede.Text) || string.IsNullOrEmpty(txtVorname.Text)))
			)
			{
				if (string.IsNullOrEmpty(cboAnrede.Text))
				{
					meldung = "Geben Sie die Anrede an!";
					MsgBox.Show(this, MessageBoxIcon.Asterisk, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
					cboAnrede.Select();
				}
				else if (string.IsNullOrEmpty(txtVorname.Text))
				{
					meldung = "Geben Sie den Vornamen an!";
					MsgBox.Show(this, MessageBoxIcon.Asterisk, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
					txtVorname.Select();
				}
				else if (string.IsNullOrEmpty(txtNachname.Text))
				{
					meldung = "Geben Sie den Nachnamen an!";
					MsgBox.Show(this, MessageBoxIcon.Asterisk, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
					txtNachname.Select();
				}
				return false;
			}

			// Either street and house number or a PO box is required.
			if (
				string.IsNullOrEmpty(txtStrasse.Text) &&
				string.IsNullOrEmpty(txtHausNummer.Text) &&
				string.IsNullOrEmpty(txtPostfach.Text)
			)
			{
				meldung = "Geben Sie die Straße und die Hausnummer oder das Postfach an!";
				MsgBox.Show(this, MessageBoxIcon.Asterisk, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
				txtStrasse.Select();
				return false;
			}

			// Both forms at once are rejected, e.g. a street plus a PO box, even without a house
			// number.
			if (
				(!string.IsNullOrEmpty(txtStrasse.Text) || !string.IsNullOrEmpty(txtHausNummer.Text)) &&
				(!string.IsNullOrEmpty(txtPostfach.Text))
			)
			{
				meldung = "Geben Sie entweder die Straße und die Hausnummer oder das Postfach an!";
				MsgBox.Show(this, MessageBoxIcon.Asterisk, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
				txtStrasse.Select();
				return false;
			}

			// Reaching here with an empty PO box means the street or the house number is filled,
			// so exactly one of the two is missing and the branch below reports it.
			if (
				string.IsNullOrEmpty(txtPostfach.Text) &&
				(string.IsNullOrEmpty(txtStrasse.Text) || string.IsNullOrEmpty(txtHausNummer.Text))
			)
			{
				if (string.IsNullOrEmpty(txtStrasse.Text))
				{
					meldung = "Geben Sie die Straße an!";
					MsgBox.Show(this, MessageBoxIcon.Asterisk, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
					txtStrasse.Select();
				}
				else if (string.IsNullOrEmpty(txtHausNummer.Text))
				{
					meldung = "Geben Sie die Hausnummer an!";
					MsgBox.Show(this, MessageBoxIcon.Asterisk, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
					txtHausNummer.Select();
				}
				return false;
			}
			// Country code, postal code and city are checked only by the Ostc call above.
			return true;
		} // private bool PruefeDaten()


		private void RechnungsEmpfaengerForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// F1 opens topic 1200 of the program's help file.
			Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1200);
		} // private void RechnungsEmpfaengerForm_HelpRequested(object sender, HelpEventArgs hlpevent)


		private void cmdLoeschen_Click(object sender, EventArgs e)
		{
			string meldung = string.Format(StringHelper.FormatProvider, "Wollen Sie die Eingabefelder wirklich löschen?");
			// The default button is No; only an explicit No keeps the fields.
			if (MsgBox.Show(this, MessageBoxIcon.Question, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabefelder löschen", meldung, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
			{ // anders entschieden
				return;
			}
			cboAnrede.SelectedIndex = 0;
			// The text is cleared as well, because the box still accepts typed text that is not
			// one of its items.
			cboAnrede.Text = string.Empty;
			txtVorname.Text = string.Empty;
			txtNachname.Text = string.Empty;
			txtInstitution.Text = string.Empty;
			txtStrasse.Text = string.Empty;
			txtHausNummer.Text = string.Empty;
			txtPostfach.Text = string.Empty;
			txtLand.Text = string.Empty;
			txtPLZ.Text = string.Empty;
			txtOrt.Text = string.Empty;
		} // private void cmdLoeschen_Click(object sender, EventArgs e)
	} // public partial class RechnungsEmpfaengerForm : Form
} // namespace SOLRATIA.dakota.Formulare
