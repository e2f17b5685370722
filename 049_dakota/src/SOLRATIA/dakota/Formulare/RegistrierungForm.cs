/*
 * Collects registration data in a modal dialog and reports the outcome through DialogResult: an
 * identifier, the company address, phone and fax, and a contact person. OK is set only after every
 * check passes, Cancel on abort, and Ignore after a backup has been imported. The constructor and
 * the Load handler set per-variant labels, length limits, key filters and tooltips, and Shown sets
 * the title and the first focus. On OK, PruefeDaten copies the trimmed fields into a
 * ZertifizierungsAntrag and then checks them in a fixed order. IdGueltig checks the identifier
 * first, ZertifizierungsAntragPruefung checks the company data and then the contact person, and a
 * last question covers umlauts in the e-mail address. Each failed check shows a message and
 * selects the field it concerns.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using C1.Win.C1Win7Pack;

using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.RegHelper;
using SOLRATIA.dakota.ZertifizierungsAntrag;

namespace SOLRATIA.dakota.Formulare
{
    /// <summary>
    /// The input controls are public fields, so code that holds the form can read the entered
    /// values after it closes.
    /// </summary>
    public class RegistrierungForm : System.Windows.Forms.Form
    {
        public RegistrierungForm()
        {
            // Runs before InitializeComponent, so it acts on the form before any child control
            // exists.
            Formular.SystemZeichenSatzSetzen(this);
            InitializeComponent();
            // The icon depends on the variant: Bundesagentur gets the first resource and every
            // other variant gets the second.
            Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Bundesagentur ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;
            // Replaces the designer text of the identifier label with the variant's name for the
            // identifier, followed by a colon. The red asterisk from the designer text is not
            // included.
            lblId.Text = Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante) + ":";
            imageList.Images.Add(Properties.Resources.programmInfo);
            // The label renders HTML, so tags format the text and a literal ampersand must be
            // written as &amp;.
            lblInfo.Text = "<b>Registrierung</b><br><br>";
            lblInfo.Text += "Geben Sie Ihre Daten für die Registrierung an! ";
            lblInfo.Text += "Die mit <font color='red'>*</font> gekennzeichneten Felder müssen erfasst werden.<br><br>";
            lblInfo.Text += "Achten Sie darauf, keine Sonderzeichen oder Umlaute (z.B. &amp;&, + ,ü ,ä etc.) zu verwenden!<br><br>";
            lblInfo.Text += $"<b>Beachten Sie:</b> {Variante.GetNameMitArtikelGrossDerId(FunktionenCore.ProgrammArgumente.DakotaVariante)} ist nach der Speicherung der unten angegebenen Daten nicht mehr änderbar ";
            lblInfo.Text += "und wird für den nachfolgenden Zertifizierungsantrag verwendet!";

            cboAnrede.Items.Clear();
            // The empty first entry, selected below, leaves the salutation blank at start. The
            // combo box also accepts free text, which PruefeAnsprechpartner checks later.
            cboAnrede.Items.Add("");
            cboAnrede.Items.Add("Herr");
            cboAnrede.Items.Add("Frau");
            cboAnrede.SelectedIndex = 0;

            // A new ZertifizierungsAntrag is created only to read its Land value, which pre-fills
            // the country box. That box has TabStop false, so tabbing skips it.
            ZertifizierungsAntrag.ZertifizierungsAntrag zertifizierungsAntrag = new ZertifizierungsAntrag.ZertifizierungsAntrag();
            txtLand.Text = zertifizierungsAntrag.Land;

            // These lengths match the lengths IdGueltig passes to Helper.IstId: 8 for
            // Bundesagentur and 9 for any other variant.
            txtId.MaxLength = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Bundesagentur ? 8 : 9;
            // These limits apply to what the user enters. Text set from code, such as the Land
            // default above, is not cut.
            txtInstitution.MaxLength = 80;
            txtStrasse.MaxLength = 50;
            txtHausNummer.MaxLength = 10;
            txtLand.MaxLength = 3;
            txtPLZ.MaxLength = 10;
            txtOrt.MaxLength = 40;
            txtTelefon.MaxLength = 25;
            txtTelefax.MaxLength = 25;

            // In the developer version the identifier box is disabled. Shown then fills it, and
            // IdGueltig skips every identifier check.
            txtId.Enabled = !FunktionenCore.KonfigurationGesamt.IstEntwicklerVersion;
        }

        /// <summary>
        /// Every input control selects its whole text when it gets focus. Key filters are attached
        /// only to the identifier, institution, phone, fax, salutation, first name and last name
        /// controls. Street, house number, country, postal code, town and e-mail get no key filter
        /// and are checked only on OK.
        /// </summary>
        private void RegistrierungForm_Load(object sender, EventArgs e)
        {
            // Events für Eingabekontrollen setzen
            txtId.GotFocus += (i, g) => Formular.SelectText(txtId, true);
            // Rejected keys show a hint at the box; see KeyPressNurNumerisch.
            txtId.KeyPress += KeyPressNurNumerisch;
            // Institution
            txtInstitution.GotFocus += (s, g) => Formular.SelectText(txtInstitution, true);
            txtInstitution.KeyPress += KeyPressNurBuchstabenZiffernSlashLeerzeichenMinus;
            // Straße
            txtStrasse.GotFocus += (x, g) => Formular.SelectText(txtStrasse, true);
            // Hausnummer
            txtHausNummer.GotFocus += (y, g) => Formular.SelectText(txtHausNummer, true);
            // Land
            txtLand.GotFocus += (@as, g) => Formular.SelectText(txtLand, true);
            // PLZ
            txtPLZ.GotFocus += (by, g) => Formular.SelectText(txtPLZ, true);
            // Ort
            txtOrt.GotFocus += (@do, g) => Formular.SelectText(txtOrt, true);
            // Telefon
            txtTelefon.GotFocus += (id, g) => Formular.SelectText(txtTelefon, true);
            txtTelefon.KeyPress += KeyPressTelefon;
            // Telefax
            txtTelefax.GotFocus += (@if, g) => Formular.SelectText(txtTelefax, true);
            txtTelefax.KeyPress += KeyPressTelefon;
            // TextChanged passes the whole control through ErsetzeUmlaute after every change,
            // including changes made without typing, such as setting Text from code.
            txtInstitution.TextChanged += (@in, g) => Formular.ErsetzeUmlaute(txtInstitution);
            // Anrede
            cboAnrede.GotFocus += (@is, g) => Formular.SelectText(cboAnrede, true);
            cboAnrede.KeyPress += KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;
            // Vorname
            txtVorname.GotFocus += (kk, g) => Formular.SelectText(txtVorname, true);
            txtVorname.KeyPress += KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;
            // Nachname
            txtNachname.GotFocus += (kl, g) => Formular.SelectText(txtNachname, true);
            txtNachname.KeyPress += KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern;
            // E-Mail-Adresse
            txtEmailAdresse.GotFocus += (km, g) => Formular.SelectText(txtEmailAdresse, true);
            cboAnrede.TextChanged += (kn, g) => Formular.ErsetzeUmlaute(cboAnrede);
            txtVorname.TextChanged += (ko, g) => Formular.ErsetzeUmlaute(txtVorname);
            txtNachname.TextChanged += (kp, g) => Formular.ErsetzeUmlaute(txtNachname);
            // ToolTips
            toolTip.SetToolTip(this.txtId, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Bundesagentur ? "Bitte geben Sie hier Ihre Betriebsnummer (BN) an." + Environment.NewLine + "Die Betriebsnummer vergibt der Betriebsnummern-Service der Bundesagentur für Arbeit." : "Bitte geben Sie hier Ihr Institutionskennzeichen (IK) an." + Environment.NewLine + "Das Institutionskennzeichen vergibt die Arbeitsgemeinschaft Institutionskennzeichen (SVI).");
            toolTip.SetToolTip(this.txtInstitution, "Bitte geben Sie den Namen der Institution (Firma) an.");
            toolTip.SetToolTip(this.txtStrasse, "Bitte geben Sie die Straße an.");
            toolTip.SetToolTip(this.txtHausNummer, "Bitte geben Sie die Hausnummer an.");
            toolTip.SetToolTip(this.txtLand, "Bitte geben Sie das Land an.");
            toolTip.SetToolTip(this.txtPLZ, "Bitte geben Sie die Postleitzahl an.");
            toolTip.SetToolTip(this.txtOrt, "Bitte geben Sie den Ort an.");
            toolTip.SetToolTip(this.txtTelefon, "Bitte geben Sie die Telefonnummer an.");
            toolTip.SetToolTip(this.txtTelefax, "Bitte geben Sie optional die Telefaxnummer an.");
            toolTip.SetToolTip(this.cboAnrede, "Bitte geben Sie die Anrede des Ansprechpartners an oder wählen Sie eine aus.");
            toolTip.SetToolTip(this.txtVorname, "Bitte geben Sie den Vornamen des Ansprechpartners an.");
            toolTip.SetToolTip(this.txtNachname, "Bitte geben Sie den Nachnamen des Ansprechpartners an.");
            toolTip.SetToolTip(this.txtEmailAdresse, "Bitte geben Sie die E-Mail-Adresse des Ansprechpartners an.");
        }

        /// <summary>
        /// Used for the institution box. ErsetzeUmlaute runs first, and the character filter runs
        /// only on keys it left unhandled.
        /// </summary>
        private void KeyPressNurBuchstabenZiffernSlashLeerzeichenMinus(object sender, KeyPressEventArgs e)
        {
            Formular.ErsetzeUmlaute(sender, e);
            // A key that ErsetzeUmlaute already handled ends the handler here, so no filter runs
            // and no warning appears for it.
            if (e.Handled) return;
            Control control = (Control)sender;
            Formular.NurBuchstabenZiffernSlashLeerzeichenMinus(sender, e);
            // A rejected key shows a two-line tooltip at the sending control for 1500 ms, listing
            // the allowed characters.
            if (e.Handled) toolTip.Show("Bitte verwenden Sie keine Umlaute oder Sonderzeichen!" + Environment.NewLine + string.Format(StringHelper.FormatProvider, "Es sind nur die Zeichen {0} zugelassen!", "\"A\"-\"Z\", \"a\"-\"z\", \"0\"-\"9\", \"/\", Leerzeichen und \"-\""), control, 1500);
        }

        /// <summary>
        /// Attached to txtId only. A rejected key shows a hint for 1500 ms, and an accepted key
        /// hides the tooltip again.
        /// </summary>
        private void KeyPressNurNumerisch(object sender, KeyPressEventArgs e)
        {
            Control control = (Control)sender;
            Formular.NurNumerisch(sender, e);
            if (e.Handled) toolTip.Show("Bitte geben Sie nur Zahlen an!", control, 1500);
            else toolTip.Hide(txtId);
        }

        /// <summary>
        /// Shared by the phone and fax boxes. The tooltip is shown on, and hidden from, the control
        /// that raised the event.
        /// </summary>
        private void KeyPressTelefon(object sender, KeyPressEventArgs e)
        {
            Control control = (Control)sender;
            Formular.TelefonKonform(sender, e);
            if (e.Handled) toolTip.Show("Bitte geben Sie nur Zahlen, '+', '-' oder Leerzeichen an!", control, 1500);
            else toolTip.Hide(control);
        }

        /// <summary>
        /// Works like the institution filter, but digits are not allowed. It is attached to the
        /// salutation, first name and last name controls.
        /// </summary>
        private void KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern(object sender, KeyPressEventArgs e)
        {
            Formular.ErsetzeUmlaute(sender, e);
            if (e.Handled) return;
            Control control = (Control)sender;
            Formular.NurBuchstabenSlashLeerzeichenMinusKeinZiffern(sender, e);
            if (e.Handled) toolTip.Show("Bitte verwenden Sie keine Umlaute oder Sonderzeichen!" + Environment.NewLine + string.Format(StringHelper.FormatProvider, "Es sind nur die Zeichen {0} zugelassen!", "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\""), control, 1500);
        }

        private void RegistrierungForm_Shown(object sender, EventArgs e)
        {
            // Replaces the designer caption with the program title followed by "registrieren".
            this.Text = FunktionenCore.ProgrammTitel + " registrieren";

            if (FunktionenCore.KonfigurationGesamt.IstEntwicklerVersion)
            {
                txtId.Enabled = false;
                // The value has the length that MaxLength allows for the variant: 8 digits for
                // Bundesagentur and 9 otherwise.
                txtId.Text = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Bundesagentur ? "12345678" : "123456789";
            }

            // In the developer version txtId is disabled, so focus starts on the next enabled
            // control.
            Formular.SelectFirstEnabledControl(this);
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            // The dialog closes only if PruefeDaten returns true. Otherwise it stays open with
            // focus on the field that failed.
            Formular.TextBoxTrim(this);
            if (!PruefeDaten()) return;
            Close();
            // The caller tells the outcome apart by this OK result.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Returns true only when the identifier, the company data and the contact person all pass,
        /// and the user keeps any e-mail address that contains umlauts. It stops at the first
        /// failure, so only one message appears per click.
        /// </summary>
        private bool PruefeDaten()
        {
            // Trimming here means the checks always see trimmed values, whichever path calls this
            // method.
            Formular.TextBoxTrim(this);
            // The nested initializers Telefon = { Nummer = … }, Telefax and EmailAdresse set a
            // property on the objects the new instance already holds; they do not create new ones.
            // The constructor must therefore create these objects.
            ZertifizierungsAntrag.ZertifizierungsAntrag zertifizierungsAntrag = new ZertifizierungsAntrag.ZertifizierungsAntrag { Id = txtId.Text, Institution = txtInstitution.Text, Strasse = txtStrasse.Text, HausNummer = txtHausNummer.Text, Land = txtLand.Text, Postleitzahl = txtPLZ.Text, Ort = txtOrt.Text, Telefon = { Nummer = txtTelefon.Text}, Telefax = { Nummer = txtTelefax.Text }, AnredeAnsprechPartner = cboAnrede.Text, VornameAnsprechPartner = txtVorname.Text, NachnameAnsprechPartner = txtNachname.Text, EmailAdresse = { Adresse = txtEmailAdresse.Text } };
            // On failure IdGueltig has already shown its message and selected txtId.
            if (!IdGueltig(zertifizierungsAntrag)) return false;
            ZertifizierungsAntragPruefung zertifizierungsAntragPruefung = new ZertifizierungsAntragPruefung();
            // text and the field enums below are passed by ref, and the checker fills them with
            // the message and the field that failed.
            string text = null;
            PruefFeldFirmaEnum pruefFeldFirmaEnum = default(PruefFeldFirmaEnum);
            if (!zertifizierungsAntragPruefung.PruefeFirma(zertifizierungsAntrag, ref pruefFeldFirmaEnum, ref text))
            {
                MsgBox.Show((IWin32Window)this, MessageBoxIcon.Asterisk, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", text);
                // Moves focus to the failed field. Enum values without a case leave focus where it
                // was.
                switch (pruefFeldFirmaEnum)
                {
                    case PruefFeldFirmaEnum.Institution:
                        txtInstitution.Select();
                        break;
                    case PruefFeldFirmaEnum.Strasse:
                        txtStrasse.Select();
                        break;
                    case PruefFeldFirmaEnum.Hausnnummer:
                        txtHausNummer.Select();
                        break;
                    case PruefFeldFirmaEnum.Land:
                        txtLand.Select();
                        break;
                    // A combined postal code and town failure selects the postal code box.
                    case PruefFeldFirmaEnum.PostleitzahlUndOrt:
                        txtPLZ.Select();
                        break;
                    case PruefFeldFirmaEnum.Ort:
                        txtOrt.Select();
                        break;
                    case PruefFeldFirmaEnum.Telefon:
                        txtTelefon.Select();
                        break;
                    case PruefFeldFirmaEnum.Telefax:
                        txtTelefax.Select();
                        break;
                }
                return false;
            }
            PruefFeldAnsprechPartnerEnum pruefFeldAnsprechPartnerEnum = default(PruefFeldAnsprechPartnerEnum);
            // Runs only after the company check passed. It reuses the same text variable for its
            // message.
            if (!zertifizierungsAntragPruefung.PruefeAnsprechpartner(zertifizierungsAntrag, ref pruefFeldAnsprechPartnerEnum, ref text))
            {
                MsgBox.Show((IWin32Window)this, MessageBoxIcon.Asterisk, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", text);
                switch (pruefFeldAnsprechPartnerEnum)
                {
                    case PruefFeldAnsprechPartnerEnum.Anrede:
                        cboAnrede.Select();
                        break;
                    case PruefFeldAnsprechPartnerEnum.Vorname:
                        txtVorname.Select();
                        break;
                    case PruefFeldAnsprechPartnerEnum.Nachname:
                        txtNachname.Select();
                        break;
                    case PruefFeldAnsprechPartnerEnum.EmailAdresse:
                        txtEmailAdresse.Select();
                        break;
                }
                return false;
            }
            // Any e-mail result other than containing umlauts returns true, because
            // PruefeAnsprechpartner has already accepted the address.
            if (zertifizierungsAntrag.EmailAdresse.IstGueltig != EmailAdresse.PruefErgebnisEnum.EmailAdresseEnthaeltUmlaute) return true;
            text = string.Format(StringHelper.FormatProvider, "Die E-Mail-Adresse des Ansprechpartners enthält Umlaute!{0}{0}Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!{0}{0}Wollen Sie die E-Mail-Adresse dennoch übernehmen?", Environment.NewLine);
            // Any answer other than No keeps the address. No selects the e-mail box and returns
            // false, so the dialog stays open.
            if (MsgBox.Show((IWin32Window)this, MessageBoxIcon.Question, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", text, MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.No) return true;
            txtEmailAdresse.Select();
            return false;
        }

        /// <summary>
        /// Checks the identifier in four steps: format by variant and option, the confirmation of a
        /// Zahlstellennummer, a clash with an Annahmestelle, and a clash with a communication
        /// server. Each failure shows a message, selects txtId and returns false.
        /// </summary>
        private bool IdGueltig(ZertifizierungsAntrag.ZertifizierungsAntrag zertifizierungsAntrag)
        {
            // The developer version accepts any identifier without further checks.
            if (FunktionenCore.KonfigurationGesamt.IstEntwicklerVersion) return true;
            string empfangeneNachricht = null;
            bool istZahlstellennummer = false;
            // Only the branch for the current variant and option can match. Bundesagentur uses
            // IstBetriebsNummer when PruefeIdAufGueltigkeit is set and IstId with 8 digits
            // otherwise. SOLRATIAGmbH uses IstInstitutionskennzeichen or IstId with 9 digits. A
            // variant that is neither matches no branch and goes on to the next checks. Because of
            // short-circuit evaluation, only the IstBetriebsNummer branch can set
            // istZahlstellennummer.
            if ((FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Bundesagentur
                 && FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit
                 && !Helper.IstBetriebsNummer(zertifizierungsAntrag.Id, ref empfangeneNachricht, ref istZahlstellennummer))
                || (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Bundesagentur
                    && !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit
                    && !Helper.IstId(zertifizierungsAntrag.Id, 8, Variante.GetNameMitArtikelGrossDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), out empfangeneNachricht))
                || (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.SOLRATIAGmbH
                     && FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit
                     && !Helper.IstInstitutionskennzeichen(zertifizierungsAntrag.Id, out empfangeneNachricht))
                || (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.SOLRATIAGmbH
                    && !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit
                    && !Helper.IstId(zertifizierungsAntrag.Id, 9, Variante.GetNameMitArtikelGrossDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), out empfangeneNachricht)))
            {
                // Appends to the checker's message a request for a valid identifier and a hint on
                // whom to ask. The article, eine or ein, follows the variant, as in "… Geben Sie
                // eine gültige … ein!"
                empfangeneNachricht = string.Format(StringHelper.FormatProvider, "{0} Geben Sie {1} {2} ein! {3}", empfangeneNachricht, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Bundesagentur ? "eine gültige" : "ein gültiges", Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Bundesagentur ? "Fragen Sie ggf. bei dem Betriebsnummern-Service der Bundesagentur für Arbeit nach." : "Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen (SVI) nach.");
                MsgBox.Show(this, MessageBoxIcon.Asterisk, empfangeneNachricht, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", empfangeneNachricht);
                txtId.Select();
                return false;
            }
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Bundesagentur && istZahlstellennummer)
            {
                empfangeneNachricht = "Bei der Betriebsnummer handelt es sich um ein Zahlstellennummer! Ist dies richtig?";
                // The default button is No (Button2), so pressing Enter rejects the number and
                // returns focus to txtId.
                if (MsgBox.Show(this, MessageBoxIcon.Question, empfangeneNachricht, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", empfangeneNachricht, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
                {
                    txtId.Select();
                    return false;
                }
            }
            // The identifier is rejected if it equals, ignoring case, the Id or
            // IdPhysikalischerEmpfaenger of any Annahmestelle.
            if(FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe.Any(annahmestelle => String.Compare(zertifizierungsAntrag.Id, annahmestelle.Id, StringComparison.OrdinalIgnoreCase) == 0 || String.Compare(zertifizierungsAntrag.Id, annahmestelle.IdPhysikalischerEmpfaenger, StringComparison.OrdinalIgnoreCase) == 0))
            {
                empfangeneNachricht = string.Format(StringHelper.FormatProvider, "{0} angegebene {1} ist einer Annahmestelle zugeordnet! Prüfen Sie Ihre Angaben! {2}", FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Bundesagentur ? "Die" : "Das", Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Bundesagentur ? "Fragen Sie ggf. bei dem Betriebsnummern-Service der Bundesagentur für Arbeit nach." : "Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen (SVI) nach.");
                MsgBox.Show(this, MessageBoxIcon.Asterisk, empfangeneNachricht, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", empfangeneNachricht);
                txtId.Select();
                return false;
            }
            // Passes only if the identifier differs, ignoring case, from each server's Id and from
            // its IdVerschluesselung for Meldung, Statusabfrage and Quittung. All returns true for
            // an empty list, so with no servers configured the identifier passes.
            if (FunktionenCore.KonfigurationGesamt.Extra.KommunikationsEinstellungen.All(extraServer => String.Compare(zertifizierungsAntrag.Id, extraServer.Id, StringComparison.OrdinalIgnoreCase) != 0 && String.Compare(zertifizierungsAntrag.Id, extraServer.Meldung.IdVerschluesselung, StringComparison.OrdinalIgnoreCase) != 0 && String.Compare(zertifizierungsAntrag.Id, extraServer.Statusabfrage.IdVerschluesselung, StringComparison.OrdinalIgnoreCase) != 0 && String.Compare(zertifizierungsAntrag.Id, extraServer.Quittung.IdVerschluesselung, StringComparison.OrdinalIgnoreCase) != 0)) return true;
            // Reached when at least one server field equals the identifier. The message follows
            // the same variant rules as the Annahmestelle case.
            empfangeneNachricht = string.Format(StringHelper.FormatProvider, "{0} angegebene {1} ist einem Kommunikationnsserver zugeordnet! Prüfen Sie Ihre Angaben! {2}", FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Bundesagentur ? "Die" : "Das", Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Bundesagentur ? "Fragen Sie ggf. bei dem Betriebsnummern-Service der Bundesagentur für Arbeit nach." : "Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen (SVI) nach.");
            MsgBox.Show(this, MessageBoxIcon.Asterisk, empfangeneNachricht, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", empfangeneNachricht);
            txtId.Select();
            return false;
        }

        private void RegistrierungForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the program help file at the fixed topic number 1195 for this dialog.
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1195);
        }

        private void cmdAbbrechen_Click(object sender, EventArgs e)
        {
            Close();
            // Cancel tells the caller that nothing was registered. cmdAbbrechen is also the form's
            // CancelButton, so Escape runs this handler too.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void cmdSicherungImportieren_Click(object sender, EventArgs e)
        {
            // The importer gets this form and the form's OpenFileDialog. If Importiere returns
            // false, the handler stops and the dialog stays open.
            DakotaGui.SicherungImportieren sicherungImportieren = new DakotaGui.SicherungImportieren(this, openFileDialog);
            if (!sicherungImportieren.Importiere()) return;
            // The message tells the user that the program will now end and must be started again.
            string empfangeneNachricht = string.Format(StringHelper.FormatProvider, "Die Sicherung wurde erfolgreich importiert!{0}{0}{1} wird jetzt beendet! Starten Sie {1} anschließend neu!", Environment.NewLine, Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
            MsgBox.Show(this, MessageBoxIcon.Asterisk, empfangeneNachricht, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Sicherung importieren", empfangeneNachricht);
            Close();
            // Ignore lets the caller tell a successful import apart from OK and Cancel.
            this.DialogResult = System.Windows.Forms.DialogResult.Ignore;
        }

        #region Windows Form-Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistrierungForm));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.txtId = new System.Windows.Forms.TextBox();
            this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel7 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel6 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel5 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.txtPLZ = new System.Windows.Forms.TextBox();
            this.c1SuperLabel4 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel3 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.c1SuperLabel1 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.lblId = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.txtTelefax = new System.Windows.Forms.TextBox();
            this.txtTelefon = new System.Windows.Forms.TextBox();
            this.txtOrt = new System.Windows.Forms.TextBox();
            this.txtLand = new System.Windows.Forms.TextBox();
            this.txtHausNummer = new System.Windows.Forms.TextBox();
            this.txtStrasse = new System.Windows.Forms.TextBox();
            this.txtInstitution = new System.Windows.Forms.TextBox();
            this.cboAnrede = new System.Windows.Forms.ComboBox();
            this.lblEmailAdresse = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.txtEmailAdresse = new System.Windows.Forms.TextBox();
            this.c1SuperLabel8 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.txtNachname = new System.Windows.Forms.TextBox();
            this.c1SuperLabel9 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.txtVorname = new System.Windows.Forms.TextBox();
            this.c1SuperLabel10 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.cmdOk = new C1.Win.C1Input.C1Button();
            this.cmdAbbrechen = new C1.Win.C1Input.C1Button();
            this.cmdSicherungImportieren = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.cmdOk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdAbbrechen)).BeginInit();
            this.SuspendLayout();
            // 
            // txtId
            // 
            this.txtId.Location = new System.Drawing.Point(148, 138);
            this.txtId.Name = "txtId";
            this.txtId.Size = new System.Drawing.Size(100, 20);
            this.txtId.TabIndex = 2;
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Location = new System.Drawing.Point(12, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(558, 120);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = resources.GetString("lblInfo.Text");
            this.lblInfo.UseMnemonic = true;
            // 
            // c1SuperLabel7
            // 
            this.c1SuperLabel7.AutoSize = true;
            this.c1SuperLabel7.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel7.Location = new System.Drawing.Point(12, 316);
            this.c1SuperLabel7.Name = "c1SuperLabel7";
            this.c1SuperLabel7.Size = new System.Drawing.Size(44, 19);
            this.c1SuperLabel7.TabIndex = 16;
            this.c1SuperLabel7.Text = "Telefa&x:";
            this.c1SuperLabel7.UseMnemonic = true;
            // 
            // c1SuperLabel6
            // 
            this.c1SuperLabel6.AutoSize = true;
            this.c1SuperLabel6.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel6.Location = new System.Drawing.Point(12, 290);
            this.c1SuperLabel6.Name = "c1SuperLabel6";
            this.c1SuperLabel6.Size = new System.Drawing.Size(52, 19);
            this.c1SuperLabel6.TabIndex = 14;
            this.c1SuperLabel6.Text = "&Telefon <font color=\'red\'>*</font>:";
            this.c1SuperLabel6.UseMnemonic = true;
            // 
            // c1SuperLabel5
            // 
            this.c1SuperLabel5.AutoSize = true;
            this.c1SuperLabel5.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel5.Location = new System.Drawing.Point(12, 265);
            this.c1SuperLabel5.Name = "c1SuperLabel5";
            this.c1SuperLabel5.Size = new System.Drawing.Size(30, 19);
            this.c1SuperLabel5.TabIndex = 12;
            this.c1SuperLabel5.Text = "&Ort <font color=\'red\'>*</font>:";
            this.c1SuperLabel5.UseMnemonic = true;
            // 
            // txtPLZ
            // 
            this.txtPLZ.Location = new System.Drawing.Point(223, 239);
            this.txtPLZ.Name = "txtPLZ";
            this.txtPLZ.Size = new System.Drawing.Size(89, 20);
            this.txtPLZ.TabIndex = 11;
            // 
            // c1SuperLabel4
            // 
            this.c1SuperLabel4.AutoSize = true;
            this.c1SuperLabel4.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel4.Location = new System.Drawing.Point(12, 240);
            this.c1SuperLabel4.Name = "c1SuperLabel4";
            this.c1SuperLabel4.Size = new System.Drawing.Size(65, 19);
            this.c1SuperLabel4.TabIndex = 9;
            this.c1SuperLabel4.Text = "Land/&PLZ <font color=\'red\'>*</font>:";
            this.c1SuperLabel4.UseMnemonic = true;
            // 
            // c1SuperLabel3
            // 
            this.c1SuperLabel3.AutoSize = true;
            this.c1SuperLabel3.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel3.Location = new System.Drawing.Point(12, 215);
            this.c1SuperLabel3.Name = "c1SuperLabel3";
            this.c1SuperLabel3.Size = new System.Drawing.Size(78, 19);
            this.c1SuperLabel3.TabIndex = 7;
            this.c1SuperLabel3.Text = "&Hausnummer <font color=\'red\'>*</font>:";
            this.c1SuperLabel3.UseMnemonic = true;
            // 
            // c1SuperLabel2
            // 
            this.c1SuperLabel2.AutoSize = true;
            this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel2.Location = new System.Drawing.Point(12, 190);
            this.c1SuperLabel2.Name = "c1SuperLabel2";
            this.c1SuperLabel2.Size = new System.Drawing.Size(47, 19);
            this.c1SuperLabel2.TabIndex = 5;
            this.c1SuperLabel2.Text = "&Straße <font color=\'red\'>*</font>:";
            this.c1SuperLabel2.UseMnemonic = true;
            // 
            // c1SuperLabel1
            // 
            this.c1SuperLabel1.AutoSize = true;
            this.c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel1.Location = new System.Drawing.Point(12, 165);
            this.c1SuperLabel1.Name = "c1SuperLabel1";
            this.c1SuperLabel1.Size = new System.Drawing.Size(90, 19);
            this.c1SuperLabel1.TabIndex = 3;
            this.c1SuperLabel1.Text = "Name der F&irma <font color=\'red\'>*</font>:";
            this.c1SuperLabel1.UseMnemonic = true;
            // 
            // lblId
            // 
            this.lblId.AutoSize = true;
            this.lblId.BackColor = System.Drawing.Color.Transparent;
            this.lblId.Location = new System.Drawing.Point(12, 140);
            this.lblId.Name = "lblId";
            this.lblId.Size = new System.Drawing.Size(127, 19);
            this.lblId.TabIndex = 1;
            this.lblId.Text = "&Institutionskennzeichen <font color=\'red\'>*</font>:";
            this.lblId.UseMnemonic = true;
            // 
            // txtTelefax
            // 
            this.txtTelefax.Location = new System.Drawing.Point(148, 315);
            this.txtTelefax.Name = "txtTelefax";
            this.txtTelefax.Size = new System.Drawing.Size(164, 20);
            this.txtTelefax.TabIndex = 17;
            // 
            // txtTelefon
            // 
            this.txtTelefon.Location = new System.Drawing.Point(148, 290);
            this.txtTelefon.Name = "txtTelefon";
            this.txtTelefon.Size = new System.Drawing.Size(164, 20);
            this.txtTelefon.TabIndex = 15;
            // 
            // txtOrt
            // 
            this.txtOrt.Location = new System.Drawing.Point(148, 264);
            this.txtOrt.Name = "txtOrt";
            this.txtOrt.Size = new System.Drawing.Size(421, 20);
            this.txtOrt.TabIndex = 13;
            // 
            // txtLand
            // 
            this.txtLand.Location = new System.Drawing.Point(148, 239);
            this.txtLand.Name = "txtLand";
            this.txtLand.Size = new System.Drawing.Size(71, 20);
            this.txtLand.TabIndex = 10;
            this.txtLand.TabStop = false;
            // 
            // txtHausNummer
            // 
            this.txtHausNummer.Location = new System.Drawing.Point(148, 214);
            this.txtHausNummer.Name = "txtHausNummer";
            this.txtHausNummer.Size = new System.Drawing.Size(71, 20);
            this.txtHausNummer.TabIndex = 8;
            // 
            // txtStrasse
            // 
            this.txtStrasse.Location = new System.Drawing.Point(148, 189);
            this.txtStrasse.Name = "txtStrasse";
            this.txtStrasse.Size = new System.Drawing.Size(421, 20);
            this.txtStrasse.TabIndex = 6;
            // 
            // txtInstitution
            // 
            this.txtInstitution.Location = new System.Drawing.Point(148, 164);
            this.txtInstitution.Name = "txtInstitution";
            this.txtInstitution.Size = new System.Drawing.Size(421, 20);
            this.txtInstitution.TabIndex = 4;
            // 
            // cboAnrede
            // 
            this.cboAnrede.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cboAnrede.FormattingEnabled = true;
            this.cboAnrede.Location = new System.Drawing.Point(148, 348);
            this.cboAnrede.Name = "cboAnrede";
            this.cboAnrede.Size = new System.Drawing.Size(84, 21);
            this.cboAnrede.TabIndex = 19;
            // 
            // lblEmailAdresse
            // 
            this.lblEmailAdresse.AutoSize = true;
            this.lblEmailAdresse.BackColor = System.Drawing.Color.Transparent;
            this.lblEmailAdresse.Location = new System.Drawing.Point(12, 423);
            this.lblEmailAdresse.Name = "lblEmailAdresse";
            this.lblEmailAdresse.Size = new System.Drawing.Size(86, 19);
            this.lblEmailAdresse.TabIndex = 24;
            this.lblEmailAdresse.Text = "&E-Mail-Adresse <font color=\'red\'>*</font>:";
            this.lblEmailAdresse.UseMnemonic = true;
            // 
            // txtEmailAdresse
            // 
            this.txtEmailAdresse.Location = new System.Drawing.Point(148, 423);
            this.txtEmailAdresse.Name = "txtEmailAdresse";
            this.txtEmailAdresse.Size = new System.Drawing.Size(421, 20);
            this.txtEmailAdresse.TabIndex = 25;
            // 
            // c1SuperLabel8
            // 
            this.c1SuperLabel8.AutoSize = true;
            this.c1SuperLabel8.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel8.Location = new System.Drawing.Point(12, 398);
            this.c1SuperLabel8.Name = "c1SuperLabel8";
            this.c1SuperLabel8.Size = new System.Drawing.Size(68, 19);
            this.c1SuperLabel8.TabIndex = 22;
            this.c1SuperLabel8.Text = "Na&chname <font color=\'red\'>*</font>:";
            this.c1SuperLabel8.UseMnemonic = true;
            // 
            // txtNachname
            // 
            this.txtNachname.Location = new System.Drawing.Point(148, 398);
            this.txtNachname.Name = "txtNachname";
            this.txtNachname.Size = new System.Drawing.Size(421, 20);
            this.txtNachname.TabIndex = 23;
            // 
            // c1SuperLabel9
            // 
            this.c1SuperLabel9.AutoSize = true;
            this.c1SuperLabel9.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel9.Location = new System.Drawing.Point(12, 373);
            this.c1SuperLabel9.Name = "c1SuperLabel9";
            this.c1SuperLabel9.Size = new System.Drawing.Size(58, 19);
            this.c1SuperLabel9.TabIndex = 20;
            this.c1SuperLabel9.Text = "&Vorname <font color=\'red\'>*</font>:";
            this.c1SuperLabel9.UseMnemonic = true;
            // 
            // txtVorname
            // 
            this.txtVorname.Location = new System.Drawing.Point(148, 373);
            this.txtVorname.Name = "txtVorname";
            this.txtVorname.Size = new System.Drawing.Size(421, 20);
            this.txtVorname.TabIndex = 21;
            // 
            // c1SuperLabel10
            // 
            this.c1SuperLabel10.AutoSize = true;
            this.c1SuperLabel10.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel10.Location = new System.Drawing.Point(12, 348);
            this.c1SuperLabel10.Name = "c1SuperLabel10";
            this.c1SuperLabel10.Size = new System.Drawing.Size(50, 19);
            this.c1SuperLabel10.TabIndex = 18;
            this.c1SuperLabel10.Text = "An&rede <font color=\'red\'>*</font>:";
            this.c1SuperLabel10.UseMnemonic = true;
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.Location = new System.Drawing.Point(392, 449);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(85, 26);
            this.cmdOk.TabIndex = 27;
            this.cmdOk.Text = "OK";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.VisualStyle = C1.Win.C1Input.VisualStyle.System;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // cmdAbbrechen
            // 
            this.cmdAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdAbbrechen.Location = new System.Drawing.Point(483, 449);
            this.cmdAbbrechen.Name = "cmdAbbrechen";
            this.cmdAbbrechen.Size = new System.Drawing.Size(85, 26);
            this.cmdAbbrechen.TabIndex = 28;
            this.cmdAbbrechen.Text = "Abbrechen";
            this.cmdAbbrechen.UseVisualStyleBackColor = true;
            this.cmdAbbrechen.VisualStyle = C1.Win.C1Input.VisualStyle.System;
            this.cmdAbbrechen.Click += new System.EventHandler(this.cmdAbbrechen_Click);
            // 
            // cmdSicherungImportieren
            // 
            this.cmdSicherungImportieren.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdSicherungImportieren.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            this.cmdSicherungImportieren.Location = new System.Drawing.Point(148, 449);
            this.cmdSicherungImportieren.Name = "cmdSicherungImportieren";
            this.cmdSicherungImportieren.Size = new System.Drawing.Size(147, 26);
            this.cmdSicherungImportieren.TabIndex = 26;
            this.cmdSicherungImportieren.Text = "Sicherung &importieren...";
            this.toolTip.SetToolTip(this.cmdSicherungImportieren, "Vorhandene Sicherung auswählen und importieren.");
            this.cmdSicherungImportieren.UseVisualStyleBackColor = true;
            this.cmdSicherungImportieren.Click += new System.EventHandler(this.cmdSicherungImportieren_Click);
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
            // RegistrierungForm
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.cmdAbbrechen;
            this.ClientSize = new System.Drawing.Size(584, 484);
            this.Controls.Add(this.cmdSicherungImportieren);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.cmdAbbrechen);
            this.Controls.Add(this.cboAnrede);
            this.Controls.Add(this.lblEmailAdresse);
            this.Controls.Add(this.txtEmailAdresse);
            this.Controls.Add(this.c1SuperLabel8);
            this.Controls.Add(this.txtNachname);
            this.Controls.Add(this.c1SuperLabel9);
            this.Controls.Add(this.txtVorname);
            this.Controls.Add(this.c1SuperLabel10);
            this.Controls.Add(this.txtId);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.c1SuperLabel7);
            this.Controls.Add(this.c1SuperLabel6);
            this.Controls.Add(this.c1SuperLabel5);
            this.Controls.Add(this.txtPLZ);
            this.Controls.Add(this.c1SuperLabel4);
            this.Controls.Add(this.c1SuperLabel3);
            this.Controls.Add(this.c1SuperLabel2);
            this.Controls.Add(this.c1SuperLabel1);
            this.Controls.Add(this.lblId);
            this.Controls.Add(this.txtTelefax);
            this.Controls.Add(this.txtTelefon);
            this.Controls.Add(this.txtOrt);
            this.Controls.Add(this.txtLand);
            this.Controls.Add(this.txtHausNummer);
            this.Controls.Add(this.txtStrasse);
            this.Controls.Add(this.txtInstitution);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegistrierungForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RegistrierungForm";
            this.Load += new System.EventHandler(this.RegistrierungForm_Load);
            this.Shown += new System.EventHandler(this.RegistrierungForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.RegistrierungForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.cmdOk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdAbbrechen)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion

        protected override void Dispose( bool disposing )
        {
            // Only an explicit Dispose releases the container, which holds the tooltip and the
            // image list created with it in InitializeComponent.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Owner of the components created with it, such as toolTip and imageList; Dispose releases
        /// them together.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// One tooltip serves every key filter and every static hint set in Load.
        /// </summary>
        public System.Windows.Forms.ToolTip toolTip;
        public System.Windows.Forms.TextBox txtId;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel7;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel6;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel5;
        public System.Windows.Forms.TextBox txtPLZ;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel4;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel3;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel2;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel1;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblId;
        public System.Windows.Forms.TextBox txtTelefax;
        public System.Windows.Forms.TextBox txtTelefon;
        public System.Windows.Forms.TextBox txtOrt;
        public System.Windows.Forms.TextBox txtLand;
        public System.Windows.Forms.TextBox txtHausNummer;
        public System.Windows.Forms.TextBox txtStrasse;
        public System.Windows.Forms.TextBox txtInstitution;
        public System.Windows.Forms.ComboBox cboAnrede;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblEmailAdresse;
        public System.Windows.Forms.TextBox txtEmailAdresse;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel8;
        public System.Windows.Forms.TextBox txtNachname;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel9;
        public System.Windows.Forms.TextBox txtVorname;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel10;
        private C1.Win.C1Input.C1Button cmdOk;
        private C1.Win.C1Input.C1Button cmdAbbrechen;
        public System.Windows.Forms.Button cmdSicherungImportieren;
        public System.Windows.Forms.ImageList imageList;
        public System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}
