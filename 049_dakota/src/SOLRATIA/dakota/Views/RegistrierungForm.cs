/*
 * Collects the registration data for the master data server: an ID, the company address and a
 * contact person. The constructor sets variant-dependent labels, the icon and field length limits.
 * Load attaches keystroke filters, umlaut replacement and tooltips, and Shown sets the title and,
 * in the developer version, a test ID. OK trims the input, then PruefeDaten checks the ID
 * (IdGueltig), the company, the contact person and the e-mail address in that order, stopping at
 * the first problem with a message box and focus on that field. The form ends with DialogResult
 * OK, Cancel, or Ignore after a successful backup import.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using Solratia.Common;
using Solratia.dakota.Funktionen.Core;
using Solratia.dakota.Konstanten;
using Solratia.dakota.Properties;
using Solratia.dakota.Variante;
using DakotaGui;
using static Solratia.dakota.Funktionen.Core.FunktionenCore;

namespace Solratia.dakota.Views
{
    /// <summary>
    /// Formular für die Registrierung
    /// </summary>
    public partial class RegistrierungForm : Form
    {
        #region Konstruktor
        /// <summary>
        /// Initialisiert eine neue Instanz der Klasse
        /// </summary>
        public RegistrierungForm()
        {
            // Runs before InitializeComponent, so it acts on the form before any designer-created
            // control exists.
            Formular.SystemZeichenSatzSetzen(this);

            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            InitializeComponent();

            #region Aussehen initialisieren
            // Only the AG variant gets the AG icon; every other variant value falls through to the
            // LE icon.
            Icon = ProgrammArgumente.DakotaVariante == DakotaVariante.AG ? Resources.solratia_ag_icon : Resources.solratia_le_icon;

            // Replaces the designer label with the variant-specific name of the ID. The appended
            // markup adds the red asterisk that marks required fields, like the other labels.
            lblId.Text = Solratia.dakota.Variante.Variante.GetBezeichnungDerId(ProgrammArgumente.DakotaVariante) + " <font color='red'>*</font>:";
            // The designer creates the hint hidden, so only the AG variant ever shows it.
            lblIdHinweis.Visible = (ProgrammArgumente.DakotaVariante == DakotaVariante.AG);

            imageList.Images.Add(Resources.programmInfo);

            #region Text "Info"
            // The first assignment replaces the text loaded from resources in InitializeComponent.
            // The later lines append markup, so line breaks must be written as <br>, not
            // Environment.NewLine.
            lblInfo.Text = "<b>Registrierung Stammdatenserver</b><br><br>";
            lblInfo.Text += "Geben Sie Ihre Daten für die Registrierung bei dem Stammdatenserver an! ";
            lblInfo.Text += "Die mit <font color='red'>*</font> gekennzeichneten Felder müssen erfasst werden.<br><br>";
            // Text in lblInfo is markup, so a literal ampersand must be written as &amp;.
            lblInfo.Text += "Achten Sie darauf, keine Sonderzeichen oder Umlaute (z.B. &amp;&, + ,ü ,ä etc.) zu verwenden!<br><br>";
            // Inserts the variant's ID name with its article, so the warning that the ID cannot be
            // changed later matches the label above.
            lblInfo.Text += "<b>Beachten Sie:</b> " + Solratia.dakota.Variante.Variante.GetNameMitArtikelGrossDerId(ProgrammArgumente.DakotaVariante) + " ist nach der Speicherung der unten angegebenen Daten nicht mehr änderbar ";
            lblInfo.Text += "und wird für den nachfolgenden Zertifizierungsantrag verwendet!";
            #endregion

            // Defaultwerte
            ZertifizierungsAntrag defaults = new ZertifizierungsAntrag();
            // The country box starts with whatever Land a new ZertifizierungsAntrag carries. The
            // designer sets TabStop false on this box, so tabbing skips it but the user can still
            // click into it and edit.
            txtLand.Text = defaults.Land;

            // TextBoxen: MaxLength setzen
            txtId.MaxLength = ProgrammArgumente.DakotaVariante == DakotaVariante.AG ? 8 : 9;
            // These MaxLength values, together with 8 (AG) or 9 for txtId, limit only what the
            // user types. Text assigned from code is not cut to these lengths.
            txtInstitution.MaxLength = 80;
            txtStrasse.MaxLength = 50;
            txtHausNummer.MaxLength = 10;
            txtLand.MaxLength = 3;
            txtPLZ.MaxLength = 10;
            txtOrt.MaxLength = 40;
            txtTelefon.MaxLength = 25;

            // The developer version locks the ID box, because Shown fills it with a fixed test ID.
            txtId.Enabled = !KonfigurationGesamt.IstEntwicklerVersion;

            // The contact person limits follow the same rule. Only Nachname and the e-mail address
            // are labelled as required.
            txtVorname.MaxLength = 30;
            txtNachname.MaxLength = 100;
            txtEmailAdresse.MaxLength = 255;
            #endregion
        }
        #endregion

        #region Events
        /// <summary>
        /// Event <see cref="M:Form.Load"/>
        /// </summary>
        private void RegistrierungForm_Load(object sender, EventArgs e)
        {
            #region GotFocus-Deligates und Events
            // Each box selects its text through Formular.SelectText when it gets focus, so typing
            // replaces the old value.
            txtId.GotFocus += (a, b) => Formular.SelectText(txtId, true);
            txtInstitution.GotFocus += (a, b) => Formular.SelectText(txtInstitution, true);
            // The institution name accepts letters, digits, '/', space and '-' only. The rejection
            // is shown in a tooltip.
            txtInstitution.KeyPress += KeyPressNurBuchstabenZiffernSlashLeerzeichenMinus;
            txtStrasse.GotFocus += (a, b) => Formular.SelectText(txtStrasse, true);
            txtHausNummer.GotFocus += (a, b) => Formular.SelectText(txtHausNummer, true);
            txtLand.GotFocus += (a, b) => Formular.SelectText(txtLand, true);
            txtPLZ.GotFocus += (a, b) => Formular.SelectText(txtPLZ, true);
            txtOrt.GotFocus += (a, b) => Formular.SelectText(txtOrt, true);
            txtTelefon.GotFocus += (a, b) => Formular.SelectText(txtTelefon, true);
            // The phone box has its own filter, which hides its warning again as soon as a valid
            // key arrives.
            txtTelefon.KeyPress += KeyPressTelefon;
            // The KeyPress filters see only typed keys. This TextChanged handler passes the whole
            // text to ErsetzeUmlaute after every change, which also covers pasted text.
            txtInstitution.TextChanged += (a, b) => Formular.ErsetzeUmlaute(txtInstitution);
            txtVorname.GotFocus += (a, b) => Formular.SelectText(txtVorname, true);
            // The first and last name use the letters-only filter, so digits are refused here but
            // allowed in the institution name.
            txtVorname.KeyPress += KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;
            txtNachname.GotFocus += (a, b) => Formular.SelectText(txtNachname, true);
            txtNachname.KeyPress += KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;
            txtEmailAdresse.GotFocus += (a, b) => Formular.SelectText(txtEmailAdresse, true);

            // Same whole-text umlaut handling for both name boxes as for the institution name.
            txtVorname.TextChanged += (a, b) => Formular.ErsetzeUmlaute(txtVorname);
            txtNachname.TextChanged += (a, b) => Formular.ErsetzeUmlaute(txtNachname);
            #endregion

            #region Tooltips initialisieren
            // The ID tooltip depends on the variant: AG lists the accepted number kinds, and any
            // other variant asks for the IK.
            toolTip.SetToolTip(txtId, ProgrammArgumente.DakotaVariante == DakotaVariante.AG
                ? "Bitte geben Sie hier Ihre Betriebsnummer, gesonderte Absendernummer, Hochschulnummer oder Zahlstellennummer an."
            : "Bitte geben Sie hier Ihr Institutionskennzeichen (IK) an." + Environment.NewLine +
                "Das Institutionskennzeichen vergibt die Arbeitsgemeinschaft Institutionskennzeichen (SVI).");
            toolTip.SetToolTip(txtInstitution, "Bitte geben Sie den Namen der Institution (Firma) an.");
            toolTip.SetToolTip(txtStrasse, "Bitte geben Sie die Straße an.");
            toolTip.SetToolTip(txtHausNummer, "Bitte geben Sie die Hausnummer an.");
            toolTip.SetToolTip(txtLand, "Bitte geben Sie das Land an.");
            toolTip.SetToolTip(txtPLZ, "Bitte geben Sie die Postleitzahl an.");
            toolTip.SetToolTip(txtOrt, "Bitte geben Sie den Ort an.");
            toolTip.SetToolTip(txtTelefon, "Bitte geben Sie die Telefonnummer an.");
            // Only the first-name tooltip says "optional", which matches its label without the red
            // asterisk.
            toolTip.SetToolTip(txtVorname, "Bitte geben Sie optional den Vornamen der Kontaktperson an.");
            toolTip.SetToolTip(txtNachname, "Bitte geben Sie den Nachnamen der Kontaktperson an.");
            toolTip.SetToolTip(txtEmailAdresse, "Bitte geben Sie die E-Mail-Adresse der Kontaktperson an.");
            #endregion
        }

        /// <summary>
        /// Nur Buchstaben und Zahlen und bestimmte Sonderzeichen.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Argumente</param>
        private void KeyPressNurBuchstabenZiffernSlashLeerzeichenMinus(object sender, KeyPressEventArgs e)
        {
            // ErsetzeUmlaute gets the first look at the key. If it marks the key as handled, the
            // method stops, so neither the character filter nor the warning runs for that key.
            Formular.ErsetzeUmlaute(sender, e);
            if (e.Handled)
            {
                return;
            }

            // The cast requires the sender to be a Control. This handler is attached only to text
            // boxes in Load.
            Control control = (Control)sender;

            // The filter sets e.Handled for a refused character, which drops the key.
            Formular.NurBuchstabenZiffernSlashLeerzeichenMinus(sender, e);

            // Shows the warning for 1500 ms next to the box. Unlike KeyPressTelefon, an accepted
            // key does not hide a warning that is still showing.
            if (e.Handled)
            toolTip.Show("Bitte verwenden Sie keine Umlaute oder Sonderzeichen!" + Environment.NewLine +
                string.Format(DakotaConstant.FormatProvider, "Es sind nur die Zeichen {0} zugelassen!", "\"A\"-\"Z\", \"a\"-\"z\", \"0\"-\"9\", \"/\", Leerzeichen und \"-\""),
                control, 1500);
        }

        /// <summary>
        /// Nur Zahlen, '+', '-' und Leerzeichen für die Telefonnummer.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Argumente</param>
        private void KeyPressTelefon(object sender, KeyPressEventArgs e)
        {
            Control control = (Control)sender;

            // TelefonKonform decides by setting e.Handled: digits, '+', '-' and space are meant to
            // pass.
            Formular.TelefonKonform(sender, e);

            if (e.Handled)
            {
                // The refused key is dropped and the warning stays near the phone box for 1500 ms.
                toolTip.Show("Bitte geben Sie nur Zahlen, '+', '-' oder Leerzeichen an!", control, 1500);
            }
            else
            {
                // A valid key removes any warning at once, so the tooltip never lingers after a
                // correction.
                toolTip.Hide(control);
            }
        }

        /// <summary>
        /// Methode KeyPressEventHandler = nur Buchstaben und bestimmte Sonderzeichen.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Argumente</param>
        private void KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern(object sender, KeyPressEventArgs e)
        {
            // Same order as for the institution name: umlaut handling first, and a key it handles
            // skips the filter and the warning.
            Formular.ErsetzeUmlaute(sender, e);
            if (e.Handled)
            {
                return;
            }

            Control control = (Control)sender;

            // Unlike the institution filter, digits are refused as well. The warning's list of
            // allowed characters leaves out "0"-"9" to match.
            Formular.NurBuchstabenSlashLeerzeichenMinusKeinZiffern(sender, e);

            if (e.Handled)
            toolTip.Show("Bitte verwenden Sie keine Umlaute oder Sonderzeichen!" + Environment.NewLine +
                string.Format(DakotaConstant.FormatProvider, "Es sind nur die Zeichen {0} zugelassen!", "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\""),
                control, 1500);
        }

        /// <summary>
        /// Event <see cref="M:Shown"/>
        /// </summary>
        private void RegistrierungForm_Shown(object sender, EventArgs e)
        {
            // The title is set on Shown, so the designer text "RegistrierungForm" is replaced
            // before the user sees the window.
            Text = ProgrammTitel + " registrieren";

            #region Testdaten setzen
            // Test data is set only in the developer version. The ID box is locked again here and
            // filled with a value of the right length for the variant.
            if (KonfigurationGesamt.IstEntwicklerVersion)
            {
                txtId.Enabled = false;
                // "12345678" has 8 characters and "123456789" has 9, matching the MaxLength of
                // txtId for AG and for the other variant.
                txtId.Text = ProgrammArgumente.DakotaVariante == DakotaVariante.AG ? "12345678" : "123456789";
            }
            #endregion

            // Runs after the test data, so with txtId disabled in the developer version the focus
            // goes to a later enabled control.
            Formular.SelectFirstEnabledControl(this);
        }

        /// <summary>
        /// Event Click
        /// </summary>
        private void cmdOk_Click(object sender, EventArgs e)
        {
            // Trims every text box before checking. On failure the dialog stays open, because
            // PruefeDaten has already shown the message and focused the field.
            Formular.TextBoxTrim(this);
            if (!PruefeDaten())
            {
                return;
            }

            Close();
            // OK is the result only after every check has passed. Cancel and Ignore are the form's
            // other outcomes.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Prüft die eingegebenen Daten.
        /// </summary>
        /// <returns>True, wenn die Daten gut sind</returns>
        private bool PruefeDaten()
        {
            // Trims again, so PruefeDaten sees trimmed text even when called without cmdOk_Click.
            Formular.TextBoxTrim(this);

            // Telefon and EmailAdresse use nested object initializers. These set Nummer and
            // Adresse on the objects the new request already holds instead of replacing them, so
            // those members must be non-null after construction.
            ZertifizierungsAntrag zertifizierungsAntrag = new ZertifizierungsAntrag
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

            // The ID is checked first. The company and contact checks run only for an accepted ID,
            // so the user sees one problem at a time.
            if (!IdGueltig(zertifizierungsAntrag))
            {
                return false;
            }

            ZertifizierungsAntragPruefung zertifizierungsAntragPruefung = new ZertifizierungsAntragPruefung();
            MsgBoxQuelle quelle;
            string meldung;

            // PruefeFirma reports the first failing field through quelle and the text through
            // meldung. The message is shown and then focus moves to that field.
            if (!zertifizierungsAntragPruefung.PruefeFirma(zertifizierungsAntrag, true, out quelle, out meldung))
            {
                MsgBox.Show(this, MessageBoxIcon.Information, meldung, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                // A quelle value without a case here still returns false, but focus stays where it
                // was.
                switch (quelle)
                {
                    case MsgBoxQuelle.Inst:
                        txtInstitution.Select();
                        break;
                    case MsgBoxQuelle.Str:
                        txtStrasse.Select();
                        break;
                    case MsgBoxQuelle.HausNr:

                        txtHausNummer.Select();
                        break;
                    case MsgBoxQuelle.Ld:
                        txtLand.Select();
                        break;
                    case MsgBoxQuelle.Plz:
                        txtPLZ.Select();
                        break;
                    case MsgBoxQuelle.Ort:
                        txtOrt.Select();
                        break;
                    case MsgBoxQuelle.Telefon:
                        txtTelefon.Select();
                        break;
                }
                return false;
            }

            // Reached only when the company data passed. The contact person check reports its
            // failing field the same way.
            if (!zertifizierungsAntragPruefung.PruefeAnsprechpartner(zertifizierungsAntrag, true, out quelle, out meldung))
            {
                MsgBox.Show(this, MessageBoxIcon.Information, meldung, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                switch (quelle)
                {
                    case MsgBoxQuelle.Vorname:
                        txtVorname.Select();
                        break;
                    case MsgBoxQuelle.Nachname:
                        txtNachname.Select();
                        break;
                    case MsgBoxQuelle.EMail:
                        txtEmailAdresse.Select();
                        break;
                }
                return false;
            }

            // Passing PruefeAnsprechpartner does not end the e-mail check. An address flagged as
            // Unicode needs the user's consent, and answering No returns to the e-mail box.
            if (zertifizierungsAntrag.EmailAdresse.IstGueltig == EmailAdresse.PruefErgebnis.Unicode)
            {
                meldung = string.Format(DakotaConstant.FormatProvider,
                    "Die E-Mail-Adresse der Kontaktperson enthält Umlaute!{0}{0}Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!{0}{0}Wollen Sie die E-Mail-Adresse dennoch übernehmen?",
                    Environment.NewLine);
                DialogResult messageBoxResult = MsgBox.Show(this, MessageBoxIcon.Question, meldung, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung, MessageBoxButtons.YesNo);
                if (messageBoxResult == DialogResult.No)
                {
                    txtEmailAdresse.Select();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Prüft die ID und gibt bei Problemen bzw., wenn die ID falsch ist, die Fehlermeldung aus.
        /// </summary>
        /// <param name="zertifizierungsAntrag">Der Zertifizierungsantrag</param>
        /// <returns>Wahr, wenn die ID gültig ist</returns>
        private bool IdGueltig(ZertifizierungsAntrag zertifizierungsAntrag)
        {
            // The developer version accepts any ID and skips every check below, including the
            // Annahmestellen and server lists.
            if (KonfigurationGesamt.IstEntwicklerVersion)
            {
                return true;
            }

            // gesonderte Absendernummer?
            if (!IsAllowedGesonderteAbsenderNumber(zertifizierungsAntrag.Id))
            {
                string meldung;
                // The message depends on which format the ID matches. AbsenderNummer is tested
                // first, so an ID valid in both formats gets the first message.
                if (AbsenderNummer.IsValid(zertifizierungsAntrag.Id))
                {
                    meldung = "Die gesonderte Absendernummer ist nicht zulässig! Bitte geben Sie eine Betriebs- oder Zahlstellennummer an!";
                }
                else if (HochschulNummer.IsValid(zertifizierungsAntrag.Id))
                {
                    meldung = "Die Absendernummer für Hochschulen ist nicht zulässig! Bitte geben Sie eine Betriebs- oder Zahlstellennummer an!";
                }
                else
                {
                    meldung = "Die Absendernummer ist nicht zulässig! Bitte geben Sie eine Betriebs- oder Zahlstellennummer an!";
                }
                // Shows the refusal and puts focus back on the ID box.
                MsgBox.Show(this, MessageBoxIcon.Information, meldung, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                txtId.Select();

                return false;
            }

            string fehler2;
            // Each row applies to one variant and one setting of PruefeIdAufGueltigkeit. With the
            // option on, the full validator for the variant runs. With it off, only IdNummer
            // checks against a length of 8 (AG) or 9 (LE). A variant other than AG or LE matches
            // no row and passes this check.
            if ((ProgrammArgumente.DakotaVariante == DakotaVariante.AG && KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit && !ArbeitgeberNummer.IsValid(zertifizierungsAntrag.Id, out fehler2)) ||
                (ProgrammArgumente.DakotaVariante == DakotaVariante.AG && !KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit && !IdNummer.IsValid(zertifizierungsAntrag.Id, 8, ProgrammArgumente.DakotaVariante.GetNameMitArtikelGrossDerId(), out fehler2)) ||
                (ProgrammArgumente.DakotaVariante == DakotaVariante.LE && KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit && !InstitutionsKennzeichen.IsValid(zertifizierungsAntrag.Id, out fehler2)) ||
                (ProgrammArgumente.DakotaVariante == DakotaVariante.LE && !KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit && !IdNummer.IsValid(zertifizierungsAntrag.Id, 9, ProgrammArgumente.DakotaVariante.GetNameMitArtikelGrossDerId(), out fehler2)))
            {
                // Prefixes the validator's own error. For AG the result reads "<error> Geben Sie
                // eine gültige <ID name> ein! ", and LE uses "ein gültiges" plus the extra
                // sentence about asking for the IK.
                fehler2 = string.Format(DakotaConstant.FormatProvider, "{0} Geben Sie {1} {2} ein! {3}", fehler2, ProgrammArgumente.DakotaVariante == DakotaVariante.AG ? "eine gültige" : "ein gültiges", ProgrammArgumente.DakotaVariante.GetBezeichnungDerId(), ProgrammArgumente.DakotaVariante == DakotaVariante.AG ? string.Empty : "Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen (SVI) nach.");
                MsgBox.Show(this, MessageBoxIcon.Information, fehler2, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", fehler2);
                txtId.Select();
                return false;
            }

            // A valid Zahlstellennummer is accepted only after confirmation.
            // MessageBoxDefaultButton.Button2 makes No the default, so pressing Enter rejects it.
            if (ProgrammArgumente.DakotaVariante == DakotaVariante.AG && ZahlstellenNummer.IsValid(zertifizierungsAntrag.Id))
            {
                fehler2 = "Bei der Nummer handelt es sich um ein Zahlstellennummer! Ist dies richtig?";
                DialogResult messageBoxResult = MsgBox.Show(this, MessageBoxIcon.Question, fehler2, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", fehler2, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2);
                if (messageBoxResult == DialogResult.No)
                {
                    txtId.Select();
                    return false;
                }
            }

            // The ID must not equal any Annahmestelle's Id or IdPhysikalischerEmpfaenger, compared
            // ordinal and case-insensitive. An empty list lets every ID pass.
            if (KonfigurationGesamt.Annahmestellen.AnnahmestellenListe.Any(annahmestelle => string.Compare(zertifizierungsAntrag.Id, annahmestelle.Id, StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(zertifizierungsAntrag.Id, annahmestelle.IdPhysikalischerEmpfaenger, StringComparison.OrdinalIgnoreCase) == 0))
            {
                // The article follows the variant: "Die" for AG, "Das" otherwise, and only non-AG
                // variants get the trailing sentence about asking for the IK.
                fehler2 = string.Format(
                    DakotaConstant.FormatProvider, "{0} angegebene {1} ist einer Annahmestelle zugeordnet! Prüfen Sie Ihre Angaben! {2}",
                    ProgrammArgumente.DakotaVariante == DakotaVariante.AG ? "Die" : "Das",
                    ProgrammArgumente.DakotaVariante.GetBezeichnungDerId(),
                    ProgrammArgumente.DakotaVariante == DakotaVariante.AG ? string.Empty : "Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen (SVI) nach.");

                MsgBox.Show(this, MessageBoxIcon.Information, fehler2, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", fehler2);
                txtId.Select();
                return false;
            }

            // The same rule holds against the Id of each configured communication server.
            if (KonfigurationGesamt.Extra.KommunikationsEinstellungen.Any(extraServer => string.Compare(zertifizierungsAntrag.Id, extraServer.Id, StringComparison.OrdinalIgnoreCase) == 0))
            {
                fehler2 = string.Format(
                    DakotaConstant.FormatProvider, "{0} angegebene {1} ist einem Kommunikationnsserver zugeordnet! Prüfen Sie Ihre Angaben! {2}",
                    ProgrammArgumente.DakotaVariante == DakotaVariante.AG ? "Die" : "Das",
                    ProgrammArgumente.DakotaVariante.GetBezeichnungDerId(),
                    ProgrammArgumente.DakotaVariante == DakotaVariante.AG ? string.Empty : "Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen (SVI) nach.");

                MsgBox.Show(this, MessageBoxIcon.Information, fehler2, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", fehler2);
                txtId.Select();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true for every variant except AG. For AG it returns false only when the ID
        /// matches the Absendernummer or Hochschulnummer format and the matching option
        /// (IsANumberAllowed or IsHNumberAllowed) is off. An ID matching neither format is left to
        /// the checks in IdGueltig.
        /// </summary>
        private static bool IsAllowedGesonderteAbsenderNumber(string id)
        {
            if (ProgrammArgumente.DakotaVariante != DakotaVariante.AG)
            {
                return true;
            }

            if (AbsenderNummer.IsValid(id) && !KonfigurationGesamt.Allgemein.Optionen.IsANumberAllowed)
            {
                return false;
            }

            if (HochschulNummer.IsValid(id) && !KonfigurationGesamt.Allgemein.Optionen.IsHNumberAllowed)
            {
                return false;
            }

            return true;
        }

        /// <summary> Methode zur Anforderung der Hilfe von Windows. </summary>
        /// <param name="sender">Objekt</param>
        /// <param name="hlpevent">Hilfeparameter</param>
        private void RegistrierungForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // F1 on the form opens the help through Formular.HilfeAnzeigen, with the form as owner
            // and a fixed topic value.
            Formular.HilfeAnzeigen(this, Hilfedatei, 1195);
        }

        /// <summary>
        /// Button Click Event.
        /// </summary>
        private void cmdAbbrechen_Click(object sender, EventArgs e)
        {
            Close();
            DialogResult = DialogResult.Cancel;
        }
        #endregion

        /// <summary>
        /// Importing a backup is an alternative to entering the data by hand and ends the dialog
        /// without running PruefeDaten.
        /// </summary>
        private void cmdSicherungImportieren_Click(object sender, EventArgs e)
        {
            // SicherungImportieren uses this form and the designer's open file dialog. A false
            // result leaves the registration form open unchanged.
            SicherungImportieren sicherungImportieren = new SicherungImportieren(this, openFileDialog);

            if (!sicherungImportieren.Importiere())
            {
                return;
            }

            // The message tells the user that the program will now end and must be restarted,
            // using the variant's program name twice through {1}.
            string meldung = string.Format(DakotaConstant.FormatProvider, "Die Sicherung wurde erfolgreich importiert!{0}{0}{1} wird jetzt beendet! Starten Sie {1} anschließend neu!", Environment.NewLine, Solratia.dakota.Variante.Variante.GetName(ProgrammArgumente.DakotaVariante));
            MsgBox.Show(this, MessageBoxIcon.Information, meldung, ProgrammTitel, TaskDialogCommonIcon.Information, "Sicherung importieren", meldung);
            Close();
            // Ignore, not OK, tells the caller that a backup was imported instead of new
            // registration data being entered.
            DialogResult = DialogResult.Ignore;
        } 
    }
}
