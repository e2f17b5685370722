/*
 * Collects a company's certificate-application data (ID number, name, address, phone and fax) and,
 * on request, a separate billing address. The constructor prepares font, icon and an empty billing
 * address; the Load handler then attaches focus-selection, key-filter and tooltip behaviour to the
 * text fields. The three key handlers reject characters through the shared Formular helpers and
 * show an explanatory tooltip only when DialogModus is set. The billing button opens
 * RechnungsEmpfaengerForm: the first time it pre-fills from this form's fields and from
 * Zertifikat, and later times from the stored RechnungsAdresse, which the caller reads back
 * through the public property.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLRATIA.dakota.Formulare
{
    public partial class AntragFirmaForm : Form
    {
        /// <summary>
        /// Only read inside this form, by the key handlers, to decide whether a rejected keystroke
        /// also shows a tooltip; it has no effect on which characters are rejected.
        /// </summary>
        public bool DialogModus { private get; set; }

        /// <summary>
        /// Stays false until the billing button is first clicked; once true it is never reset, so
        /// every later click pre-fills the dialog from RechnungsAdresse instead of from the form
        /// fields.
        /// </summary>
        private bool WerteInRechnungsAdresseUebernommen { get; set; }
        /// <summary>
        /// Starts as an empty address from the constructor; it is replaced by a new instance on
        /// every billing-dialog close, so it is empty unless the user confirmed with OK.
        /// </summary>
        public SOLRATIA.dakota.Ostc.Rechnungsadresse RechnungsAdresse { get; private set; }

        /// <summary>
        /// Must be set before the billing button is first clicked, because that click reads its
        /// ZertifizierungsAntrag without a null check.
        /// </summary>
        public Zertifikat Zertifikat { private get; set; }

        public AntragFirmaForm()
        {
            // Runs before InitializeComponent, so the controls created there are laid out with the
            // font that is already set on the form.
            Formular.SystemZeichenSatzSetzen(this);

            InitializeComponent();

            // The AG variant gets its own icon; every other variant uses the LE icon.
            this.Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.AG ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;

            this.RechnungsAdresse = new SOLRATIA.dakota.Ostc.Rechnungsadresse();
        }

        /// <summary>
        /// Wires handlers here rather than in the designer. Every field selects its whole text on
        /// focus; only the ID, name, phone and fax fields get a key filter, while street, house
        /// number, country, postcode and city accept any keystroke.
        /// </summary>
        private void AntragFirmaForm_Load(object sender, EventArgs e)
        {
            // Eingabefelder
            this.txtId.GotFocus += (i, g) => Formular.SelectText(this.txtId, true);
            this.txtId.KeyPress += KeyPressNurNumerisch;

            this.txtInstitution.GotFocus += (s, g) => Formular.SelectText(this.txtInstitution, true);
            this.txtInstitution.KeyPress += KeyPressNurBuchstabenZiffernSlashLeerzeichenMinus;

            this.txtStrasse.GotFocus += (x, g) => Formular.SelectText(this.txtStrasse, true);

            this.txtHausNummer.GotFocus += (y, g) => Formular.SelectText(this.txtHausNummer, true);

            this.txtLand.GotFocus += (@as, g) => Formular.SelectText(this.txtLand, true);

            this.txtPLZ.GotFocus += (by, g) => Formular.SelectText(this.txtPLZ, true);

            this.txtOrt.GotFocus += (@do, g) => Formular.SelectText(this.txtOrt, true);

            this.txtTelefon.GotFocus += (id, g) => Formular.SelectText(this.txtTelefon, true);
            this.txtTelefon.KeyPress += KeyPressTelefon;

            this.txtTelefax.GotFocus += (@if, g) => Formular.SelectText(this.txtTelefax, true);
            this.txtTelefax.KeyPress += KeyPressTelefon;

            // Runs on every text change, so pasted text is also covered, whereas the KeyPress
            // filter on this field only sees typed characters.
            this.txtInstitution.TextChanged += (@in, g) => Formular.ErsetzeUmlaute(this.txtInstitution);

            // Beschreibungen für Toolips
            this.toolTip.SetToolTip(this.txtId, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.AG ? "Bitte geben Sie hier Ihre Betriebsnummer (BN) an." + System.Environment.NewLine + "Die Betriebsnummer vergibt der Betriebsnummern-Service der Bundesagentur für Arbeit." : "Bitte geben Sie hier Ihr Institutionskennzeichen (IK) an." + System.Environment.NewLine + "Das Institutionskennzeichen vergibt die Arbeitsgemeinschaft Institutionskennzeichen (SVI).");
            this.toolTip.SetToolTip(this.txtInstitution, "Bitte geben Sie den Namen der Institution (Firma) an.");
            this.toolTip.SetToolTip(this.txtStrasse, "Bitte geben Sie die Straße an.");
            this.toolTip.SetToolTip(this.txtHausNummer, "Bitte geben Sie die Hausnummer an.");
            this.toolTip.SetToolTip(this.txtLand, "Bitte geben Sie das Land an.");
            this.toolTip.SetToolTip(this.txtPLZ, "Bitte geben Sie die Postleitzahl an.");
            this.toolTip.SetToolTip(this.txtOrt, "Bitte geben Sie den Ort an.");
            this.toolTip.SetToolTip(this.txtTelefon, "Bitte geben Sie die Telefonnummer an.");
            this.toolTip.SetToolTip(this.txtTelefax, "Bitte geben Sie optional die Telefaxnummer an.");
        }

        /// <summary>
        /// Nur Buchstaben, Ziffern, Slash, Leerzeichen und Minus in einem Steuerelement zulassen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KeyPressNurBuchstabenZiffernSlashLeerzeichenMinus(object sender, KeyPressEventArgs e)
        {
            // Alle Umlaute implizit ersetzen
            Formular.ErsetzeUmlaute(sender, e);

            // When the umlaut replacement has already handled the key, the character filter and
            // its warning tooltip are skipped.
            if (e.Handled)
                return;

            Control ctrl = (Control) sender;

            Formular.NurBuchstabenZiffernSlashLeerzeichenMinus(sender, e);

            // Unlike the other two key handlers, no else branch hides the tooltip here, so a
            // warning stays up for its full 1500 ms.
            if (DialogModus && e.Handled)
            {
                this.toolTip.Show("Bitte verwenden Sie keine Umlaute oder Sonderzeichen!" + Environment.NewLine + string.Format(StringHelper.FormatProvider, "Es sind nur die Zeichen {0} zugelassen!", "\"A\"-\"Z\", \"a\"-\"z\", \"0\"-\"9\", \"/\", Leerzeichen und \"-\""), ctrl, 1500);
            }
        }

        /// <summary>
        /// Lets Formular.NurNumerisch decide whether the key is rejected (e.Handled), then either
        /// shows a 1500 ms hint at the sending control or hides the tooltip on txtId.
        /// </summary>
        private void KeyPressNurNumerisch(object sender, KeyPressEventArgs e)
        {
            // In das auslösende Steuerlement wandeln
            Control ctrl = (Control) sender;

            Formular.NurNumerisch(sender, e);

            if (e.Handled
                && this.DialogModus)
            {
                this.toolTip.Show("Bitte geben Sie nur Zahlen an!", ctrl, 1500);
            }
            else
            {
                this.toolTip.Hide(this.txtId);
            }
        }

        /// <summary>
        /// Shared by the phone and fax fields; the allowed-character rule comes from
        /// Formular.TelefonKonform, and the hint only restates it for the user.
        /// </summary>
        private void KeyPressTelefon(object sender, KeyPressEventArgs e)
        {
            // In das auslösende Steuerlement wandeln
            Control ctrl = (Control) sender;

            Formular.TelefonKonform(sender, e);

            if (e.Handled
                && this.DialogModus)
            {
                this.toolTip.Show("Bitte geben Sie nur Zahlen, '+', '-' oder Leerzeichen an!", ctrl, 1500);
            }
            else
            {
                this.toolTip.Hide(this.txtId);
            }
        }

        /// <summary>
        /// Focus is set in Shown rather than Load because the form is visible by then.
        /// </summary>
        private void AntragFirmaForm_Shown(object sender, EventArgs e)
        {
            // Fokus auf das erste aktivierte Steuerelement setzen
            Formular.SelectFirstEnabledControl(this);
        }

        private void AntragFirmaForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // F1 on any part of this form opens the help-file topic for requesting a certificate.
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, HilfeIndex.ZertifikatBeantragen);
        }

        /// <summary>
        /// A new dialog is created on every click, so only RechnungsAdresse carries the billing
        /// data from one click to the next.
        /// </summary>
        private void cmdRechnungsEmpfaenger_Click(object sender, EventArgs e)
        {
            var frm = new RechnungsEmpfaengerForm();

            if (!this.WerteInRechnungsAdresseUebernommen)
            {
                // Werte in die Rechnungsadresse als Vorgabe übernehmen
                this.WerteInRechnungsAdresseUebernommen = true;
                // Seeds the billing address: the contact person's salutation and names come from
                // the certificate application, the P.O. box from the certificate's existing
                // billing address (empty if it has none), and the company and location fields from
                // what is typed in this form right now.
                this.RechnungsAdresse = new SOLRATIA.dakota.Ostc.Rechnungsadresse()
                {
                    Anrede = this.Zertifikat.ZertifizierungsAntrag.AnredeAnsprechPartner,
                    Vorname = this.Zertifikat.ZertifizierungsAntrag.VornameAnsprechPartner,
                    Nachname = this.Zertifikat.ZertifizierungsAntrag.NachnameAnsprechPartner,
                    Firma = this.txtInstitution.Text,
                    Strasse = this.txtStrasse.Text,
                    Hausnummer = this.txtHausNummer.Text,
                    Postfach = this.Zertifikat.RechnungsAdresse != null ? this.Zertifikat.RechnungsAdresse.Postfach : string.Empty,
                    Laenderkennzeichen = this.txtLand.Text,
                    Postleitzahl = this.txtPLZ.Text,
                    Ort = this.txtOrt.Text,
                };

                // The dialog is filled from the form fields directly, which hold the same values
                // just copied into RechnungsAdresse.
                frm.cboAnrede.Text = this.RechnungsAdresse.Anrede;
                frm.txtVorname.Text = this.RechnungsAdresse.Vorname;
                frm.txtNachname.Text = this.RechnungsAdresse.Nachname;
                frm.txtInstitution.Text = this.txtInstitution.Text;
                frm.txtStrasse.Text = this.txtStrasse.Text;
                frm.txtHausNummer.Text = this.txtHausNummer.Text;
                frm.txtPostfach.Text = this.RechnungsAdresse.Postfach;
                frm.txtLand.Text = this.txtLand.Text;
                frm.txtPLZ.Text = this.txtPLZ.Text;
                frm.txtOrt.Text = this.txtOrt.Text;
            }
            else
            {
                // Later clicks show what the user last confirmed; after a cancelled dialog this is
                // the empty address created at the end of the previous click.
                frm.cboAnrede.Text = this.RechnungsAdresse.Anrede;
                frm.txtVorname.Text = this.RechnungsAdresse.Vorname;
                frm.txtNachname.Text = this.RechnungsAdresse.Nachname;
                frm.txtInstitution.Text = this.RechnungsAdresse.Firma;
                frm.txtStrasse.Text = this.RechnungsAdresse.Strasse;
                frm.txtHausNummer.Text = this.RechnungsAdresse.Hausnummer;
                frm.txtPostfach.Text = this.RechnungsAdresse.Postfach;
                frm.txtLand.Text = this.RechnungsAdresse.Laenderkennzeichen;
                frm.txtPLZ.Text = this.RechnungsAdresse.Postleitzahl;
                frm.txtOrt.Text = this.RechnungsAdresse.Ort;
            }

            // Combobox mit Versuch übernommene Anrede einzustellen
            for (int i = 0; i < frm.cboAnrede.Items.Count; i++)
            {
                // Matches the stored salutation against the combobox items ignoring case, e.g. a
                // stored "herr" selects an item "Herr".
                if (string.Compare(frm.cboAnrede.Items[i].ToString(), this.RechnungsAdresse.Anrede, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    frm.cboAnrede.SelectedIndex = i;
                    break;
                }
            }

            // If the selection ends on the first item while a salutation is stored, the selection
            // is cleared and the stored text is written back as free text, so a stored value that
            // was not matched is not replaced by the first item.
            if (frm.cboAnrede.SelectedIndex == 0
                && !string.IsNullOrEmpty(this.RechnungsAdresse.Anrede))
            {
                frm.cboAnrede.SelectedIndex = -1;
                frm.cboAnrede.Text = this.RechnungsAdresse.Anrede;
            }

            DialogResult diaBut = frm.ShowDialog(this);

            // Replaced before the result is checked, so closing with anything other than OK leaves
            // an empty billing address.
            this.RechnungsAdresse = new SOLRATIA.dakota.Ostc.Rechnungsadresse();

            if (diaBut == DialogResult.OK)
            {
                // Each ternary stores string.Empty instead of null, so on OK every field of the
                // address holds a string.
                this.RechnungsAdresse.Anrede = !string.IsNullOrEmpty(frm.cboAnrede.Text) ? frm.cboAnrede.Text : string.Empty;
                this.RechnungsAdresse.Vorname = !string.IsNullOrEmpty(frm.txtVorname.Text) ? frm.txtVorname.Text : string.Empty;
                this.RechnungsAdresse.Nachname = !string.IsNullOrEmpty(frm.txtNachname.Text) ? frm.txtNachname.Text : string.Empty;
                this.RechnungsAdresse.Firma = !string.IsNullOrEmpty(frm.txtInstitution.Text) ? frm.txtInstitution.Text : string.Empty;
                this.RechnungsAdresse.Strasse = !string.IsNullOrEmpty(frm.txtStrasse.Text) ? frm.txtStrasse.Text : string.Empty;
                this.RechnungsAdresse.Hausnummer = !string.IsNullOrEmpty(frm.txtHausNummer.Text) ? frm.txtHausNummer.Text : string.Empty;
                this.RechnungsAdresse.Postfach = !string.IsNullOrEmpty(frm.txtPostfach.Text) ? frm.txtPostfach.Text : string.Empty;
                this.RechnungsAdresse.Laenderkennzeichen = !string.IsNullOrEmpty(frm.txtLand.Text) ? frm.txtLand.Text : string.Empty;
                this.RechnungsAdresse.Postleitzahl = !string.IsNullOrEmpty(frm.txtPLZ.Text) ? frm.txtPLZ.Text : string.Empty;
                this.RechnungsAdresse.Ort = !string.IsNullOrEmpty(frm.txtOrt.Text) ? frm.txtOrt.Text : string.Empty;
            }
        }
    }
}
