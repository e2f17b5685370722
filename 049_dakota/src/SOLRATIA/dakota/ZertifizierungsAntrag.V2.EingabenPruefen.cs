/*
 * Validates the certificate-application wizard pages and copies their input into the shared
 * ZertifikatBeantragen state. It covers the password page, the choice of transfer method, the HTTP
 * contact page and the company page. Each check first writes the form's trimmed values into
 * ZertifikatBeantragen.Zertifikat and only then validates them, so values stay stored even when a
 * check fails. On failure, dialog mode shows a message and focuses the offending control, while
 * non-dialog mode just returns false. The transfer-method and HTTP checks also choose which form
 * sits in slots 2 and 3 of AntragsFormulare, so they must run before those slots are shown.
 */
using System;
using System.Windows.Forms;

using C1.Win.C1Command;
using C1.Win.C1List;
using C1.Win.C1Win7Pack;

using SOLRATIA.dakota.eXTraCore;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.KundenServer;
using SOLRATIA.dakota.Mapi;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.UebertragungCore;
using SOLRATIA.dakota.Variante;
using SOLRATIA.StammdatenServer.Core;

using static SOLRATIA.dakota.FunktionenCore;

namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {
        public partial class ZertifizierungsAntrag
        {
            private partial class AntragsDaten : IAntragsDaten
            {
                /// <summary>
                /// Checks the password page in a fixed order: password present, password length,
                /// allowed characters, matching confirmation, security question, and answer present
                /// and of valid length. The first failing check ends the method with false.
                /// Printing the configuration is offered only after every check has passed, so a
                /// refused print never hides an input error.
                /// </summary>
                private bool PruefeKennwort(AntragKennwortForm antragKennwortForm)
                {
                    // unnötige Leerzeichen entfernen
                    Formular.TextBoxTrim(antragKennwortForm);

                    // Kennwort übernehmen
                    this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt = antragKennwortForm.txtKennwort.Text;

                    // Sicherheitsfrage übernehmen
                    this.ZertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt = antragKennwortForm.cboSicherheitsfrage.Text;

                    // Sicherheitsantwort übernehmen
                    this.ZertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt = antragKennwortForm.txtAntwort.Text;

                    // Kennwort prüfen
                    if (string.IsNullOrEmpty(this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt))
                    {
                        // The same pattern repeats in every check below: the message and focus
                        // change happen only in dialog mode, while the false result is returned in
                        // both modes.
                        if (DialogModus)
                        {
                            string s = "Geben Sie das Kennwort an!";
                            MsgBox.Show(antragKennwortForm, MessageBoxIcon.Asterisk, s, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", s);
                            antragKennwortForm.txtKennwort.Select();
                        }
                        return false;
                    }

                    // Math.Min(9, 20) evaluates to 9, so the accepted range is 6 to 9 characters
                    // inclusive. For example, "abc12" (5) and "abcdef1234" (10) are refused, while
                    // "abcdef12" (8) passes.
                    if ((this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt.Length > Math.Min(9, 20)) || (this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt.Length < 6))
                    {
                        if (DialogModus)
                        {
                            // The message uses the same expressions as the condition above, so the
                            // text stays consistent with the limits only while both places are
                            // changed together.
                            string s = string.Format(StringHelper.FormatProvider, "Das Kennwort darf nicht länger als {0} und nicht kürzer als {1} Zeichen sein!", Math.Min(9, 20), 6);
                            MsgBox.Show(antragKennwortForm, MessageBoxIcon.Asterisk, s, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", s);
                            antragKennwortForm.txtKennwort.Select();
                        }
                        return false;
                    }

                    // Whether the characters are allowed is decided by Formular.KennwortKonform.
                    // The message text below only describes that rule to the user.
                    if (!Formular.KennwortKonform(this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt))
                    {
                        if (DialogModus)
                        {
                            string s = "Das Kennwort darf keine Sonderzeichen enthalten! Es sind nur die Zeichen 'A'-'Z', 'a'-'z' und '0'-'9' zugelassen.";
                            MsgBox.Show(antragKennwortForm, MessageBoxIcon.Asterisk, s, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", s);
                            antragKennwortForm.txtKennwort.Select();
                        }
                        return false;
                    }

                    // The confirmation is compared with Ordinal, so a confirmation that differs
                    // from the password only in letter case is refused.
                    if (string.Compare(this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt, antragKennwortForm.txtKennwortBestaetigen.Text, StringComparison.Ordinal) != 0)
                    {
                        if (DialogModus)
                        {
                            string s = "Die Kennwörter stimmen nicht überein!";
                            MsgBox.Show(antragKennwortForm, MessageBoxIcon.Asterisk, s, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", s);
                            // The confirmation box is cleared and focus goes to the first password
                            // box, so the user types both entries again.
                            antragKennwortForm.txtKennwortBestaetigen.Text = string.Empty;
                            antragKennwortForm.txtKennwort.Select();
                        }
                        return false;
                    }

                    // Sicherheitsfrage prüfen
                    if (string.IsNullOrEmpty(this.ZertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt))
                    {
                        if (DialogModus)
                        {
                            // The last entry of Konstanten.Sicherheitsfragen is handled
                            // differently: with it selected, the question comes from
                            // txtEigeneFrage, so the message asks the user to type a question
                            // rather than pick one.
                            string s = antragKennwortForm.cboSicherheitsfrage.SelectedIndex != (Konstanten.Sicherheitsfragen.Length - 1) ? "Wählen Sie Sie eine Frage aus!" : "Geben Sie die Frage an!";
                            MsgBox.Show(antragKennwortForm, MessageBoxIcon.Asterisk, s, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", s);
                            // Focus follows the same index test as the message, landing on the
                            // combo box or on the own-question text box.
                            if (antragKennwortForm.cboSicherheitsfrage.SelectedIndex != (Konstanten.Sicherheitsfragen.Length - 1))
                            {
                                antragKennwortForm.cboSicherheitsfrage.Select();
                            }
                            else
                            {
                                antragKennwortForm.txtEigeneFrage.Select();
                            }
                        }
                        return false;
                    }

                    // Sicherheitsantwort prüfen
                    if (string.IsNullOrEmpty(this.ZertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt))
                    {
                        if (DialogModus)
                        {
                            string s = "Geben Sie die Antwort an!";
                            MsgBox.Show(antragKennwortForm, MessageBoxIcon.Asterisk, s, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", s);
                            antragKennwortForm.txtAntwort.Select();
                        }
                        return false;
                    }

                    // The answer must be 3 to 20 characters long. For example, "ja" (2) is refused
                    // and "Hamburg" (7) passes.
                    if ((this.ZertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt.Length > 20) || (this.ZertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt.Length < 3))
                    {
                        if (DialogModus)
                        {
                            string s = string.Format(StringHelper.FormatProvider, "Die Antwort darf nicht länger als {0} und nicht kürzer als {1} Zeichen sein!", 20, 3);
                            MsgBox.Show(antragKennwortForm, MessageBoxIcon.Asterisk, s, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", s);
                            antragKennwortForm.txtAntwort.Select();
                        }
                        return false;
                    }

                    // Printing happens only when the print box is checked, and it runs on the
                    // certificate data just filled in above.
                    if (antragKennwortForm.chkDruck.Checked)
                    {
                        Drucken druck = new Drucken();
                        DialogResult dr = DialogResult.Cancel;
                        // dr starts as Cancel so the loop body runs at least once. It repeats only
                        // while the last print attempt was cancelled and the user chose to try
                        // again.
                        while (dr == DialogResult.Cancel)
                        {
                            dr = druck.Konfiguration(antragKennwortForm, ProgrammArgumente.DakotaVariante, KonfigurationGesamt.ProxyKonfiguration, this.ZertifikatBeantragen.Zertifikat, ProgrammTitel, out string druckFehlerMeldung);
                            // This branch is taken only in dialog mode. Outside dialog mode a
                            // Cancel falls through to the else branch and leaves the loop, so
                            // nothing is ever retried without a user.
                            if ((dr == DialogResult.Cancel) && DialogModus)
                            {
                                string s = string.Format(StringHelper.FormatProvider, "Sie haben den Druck der Konfiguration abgebrochen!{0}{0}Die Konfiguration können Sie zwar zu einem späteren Zeitpunkt erneut ausdrucken, es empfiehlt sich aber, die Konfiguration jetzt auszudrucken!{0}{0}Wollen Sie die Konfiguration jetzt ausdrucken?", Environment.NewLine);
                                if (MsgBox.Show(antragKennwortForm, MessageBoxIcon.Question, s, ProgrammTitel, TaskDialogCommonIcon.Information, "Konfiguration drucken", s, MessageBoxButtons.YesNo) == DialogResult.No)
                                {
                                    // Declining to print after a cancel still accepts the page,
                                    // because all input checks have already passed.
                                    return true;
                                }
                            }
                            else if ((dr == DialogResult.Abort) && DialogModus)
                            {
                                // An Abort result carries the error text from druck.Konfiguration
                                // in druckFehlerMeldung. The user may retry, which sets dr to
                                // Cancel on the next attempt only if that attempt is cancelled.
                                // Otherwise the loop ends on the following pass.
                                string s = string.Format(StringHelper.FormatProvider, "{0}{1}{1}Wollen Sie den Ausdruck noch einmal probieren?", druckFehlerMeldung, Environment.NewLine);
                                if (MsgBox.Show(antragKennwortForm, MessageBoxIcon.Question, s, ProgrammTitel, TaskDialogCommonIcon.Information, "Konfiguration drucken", s, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1) == DialogResult.No)
                                {
                                    // Declining a retry after a print error keeps the user on the
                                    // page by returning false.
                                    return false;
                                }
                            }
                            else
                            {
                                // Any other result, or Cancel or Abort outside dialog mode, ends
                                // the loop and the page is accepted.
                                break;
                            }
                        }
                    }
                    return true;
                }

                /// <summary>
                /// Reads the transfer method from the form at the current FormularIndex and
                /// rebuilds wizard slot 2 with the matching detail form. If the current form is
                /// neither method form, UebertragungsArt keeps its earlier value and slot 2 is
                /// still rebuilt from it.
                /// </summary>
                private void PruefeVersandArt()
                {
                    // Options are tested one after another without else, so if more than one were
                    // checked, the later test wins.
                    if (this.ZertifikatBeantragen.AntragsFormulare[(int)(this.ZertifikatBeantragen.FormularIndex)].Formular is VersandArtAgForm versandArtAgForm)
                    {
                        if (versandArtAgForm.optKomServer.Checked)
                        {
                            this.ZertifikatBeantragen.Zertifikat.UebertragungsArt = UebertragungsArtEnum.UebertragungsArtKundenServer;
                        }
                        if (versandArtAgForm.optVerzeichnisAusgabe.Checked)
                        {
                            this.ZertifikatBeantragen.Zertifikat.UebertragungsArt = UebertragungsArtEnum.UebertragungsArtVerzeichnis;
                        }
                    }

                    // Same here: the order smtp, mapi, directory, ftp means the last checked
                    // option in this sequence sets UebertragungsArt.
                    if (this.ZertifikatBeantragen.AntragsFormulare[(int)(this.ZertifikatBeantragen.FormularIndex)].Formular is VersandArtLeForm versandArtLeForm)
                    {
                        if (versandArtLeForm.optSmtp.Checked)
                        {
                            this.ZertifikatBeantragen.Zertifikat.UebertragungsArt = UebertragungsArtEnum.UebertragungsArtSmtp;
                        }
                        if (versandArtLeForm.optMapi.Checked)
                        {
                            this.ZertifikatBeantragen.Zertifikat.UebertragungsArt = UebertragungsArtEnum.UebertragungsArtMapi;
                        }
                        if (versandArtLeForm.optVerzeichnisAusgabe.Checked)
                        {
                            this.ZertifikatBeantragen.Zertifikat.UebertragungsArt = UebertragungsArtEnum.UebertragungsArtVerzeichnis;
                        }
                        if (versandArtLeForm.optFtp.Checked)
                        {
                            this.ZertifikatBeantragen.Zertifikat.UebertragungsArt = UebertragungsArtEnum.UebertragungsArtFtp;
                        }
                    }

                    // Each call replaces slot 2 with a new form instance wired to its handler
                    // (FuelleProxyAntrag, MapiProgrammeSelectionChangeCommitted or
                    // VerzeichnisAusgabeTextChanged). A value without a case leaves slot 2
                    // untouched.
                    switch (this.ZertifikatBeantragen.Zertifikat.UebertragungsArt)
                    {
                        case UebertragungsArtEnum.UebertragungsArtKundenServer:
                            this.ZertifikatBeantragen.AntragsFormulare[2].Formular = new AntragHttpForm(FuelleProxyAntrag);
                            break;
                        case UebertragungsArtEnum.UebertragungsArtSmtp:
                            this.ZertifikatBeantragen.AntragsFormulare[2].Formular = new AntragSmtpForm(FuelleProxyAntrag);
                            break;
                        case UebertragungsArtEnum.UebertragungsArtMapi:
                            this.ZertifikatBeantragen.AntragsFormulare[2].Formular = new AntragMapiForm(MapiProgrammeSelectionChangeCommitted);
                            break;
                        case UebertragungsArtEnum.UebertragungsArtVerzeichnis:
                            this.ZertifikatBeantragen.AntragsFormulare[2].Formular = new AntragVerzeichnisAusgabeForm(VerzeichnisAusgabeTextChanged);
                            break;
                        case UebertragungsArtEnum.UebertragungsArtFtp:
                            this.ZertifikatBeantragen.AntragsFormulare[2].Formular = new AntragFtpForm(FuelleProxyAntrag);
                            break;
                    }
                }

                /// <summary>
                /// Stores the contact e-mail address and the fallback transfer settings, then
                /// validates the address. The fallback settings and slot 3 are updated before the
                /// address is checked, so they change even when this method returns false.
                /// </summary>
                private bool PruefeHttp(AntragHttpForm antragHttpForm)
                {
                    string s;
                    
                    // unnötige Leerzeichen entfernen
                    Formular.TextBoxTrim(antragHttpForm);
                    
                    // E-Mail-Adresse
                    this.ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse.Adresse = antragHttpForm.txtEmailAdresse.Text;

                    // neue Rückfallebene, im FEHLERFALL eine neue Methode wählen
                    this.ZertifikatBeantragen.SendeImFehlerfallAlternativ = antragHttpForm.chkErsatzverfahren.Checked;
                    // With the fallback enabled, slot 3 gets a new SMTP or MAPI form. If MAPI is
                    // checked, its assignment comes last and wins.
                    if (this.ZertifikatBeantragen.SendeImFehlerfallAlternativ)
                    {
                        this.ZertifikatBeantragen.ErsatzverfahrenSmtp = antragHttpForm.optSmtp.Checked;
                        this.ZertifikatBeantragen.ErsatzverfahrenMapi = antragHttpForm.optMapi.Checked;
                        if (antragHttpForm.optSmtp.Checked)
                        {
                            this.ZertifikatBeantragen.AntragsFormulare[3].Formular = new AntragSmtpForm(FuelleProxyAntrag);
                        }
                        if (antragHttpForm.optMapi.Checked)
                        {
                            this.ZertifikatBeantragen.AntragsFormulare[3].Formular = new AntragMapiForm(MapiProgrammeSelectionChangeCommitted);
                        }
                    }
                    else
                    {
                        // Without the fallback, slot 3 is disposed and emptied, and both fallback
                        // flags are reset so no stale choice survives.
                        this.ZertifikatBeantragen.AntragsFormulare[3].Formular?.Dispose();
                        this.ZertifikatBeantragen.AntragsFormulare[3].Formular = null;
                        this.ZertifikatBeantragen.ErsatzverfahrenSmtp = false;
                        this.ZertifikatBeantragen.ErsatzverfahrenMapi = false;
                    }

                    // An empty address fails at once. Non-dialog mode returns before any message
                    // is built.
                    if (string.IsNullOrEmpty(this.ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse.Adresse))
                    {
                        if (!DialogModus)
                        {
                            return false;
                        }
                        s = "Geben Sie die E-Mail-Adresse an!";
                        MsgBox.Show(antragHttpForm, MessageBoxIcon.Asterisk, s, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", s);
                        antragHttpForm.txtEmailAdresse.Select();
                        return false;
                    }

                    // IstGueltig decides the outcome. An invalid address and an address with
                    // remarks are both refused, with PruefHinweis appended to the message.
                    switch (this.ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse.IstGueltig)
                    {
                        case EmailAdresse.PruefErgebnisEnum.PruefErgebnisAdresseUngueltig:
                        case EmailAdresse.PruefErgebnisEnum.PruefErgebnisAdresseAnmerkungen:
                            if (!DialogModus)
                            {
                                return false;
                            }
                            s = string.Format(StringHelper.FormatProvider, "Die E-Mail-Adresse ist ungültig! {0}", this.ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse.PruefHinweis);
                            MsgBox.Show(antragHttpForm, MessageBoxIcon.Asterisk, s, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", s);
                            antragHttpForm.txtEmailAdresse.Select();
                            return false;
                        // Umlauts are allowed but need confirmation: Yes accepts the address, and
                        // No refocuses the address box and returns false. Outside dialog mode this
                        // case is refused without asking.
                        case EmailAdresse.PruefErgebnisEnum.PruefErgebnisUeberfluessigeUmlaute:
                            if (!DialogModus)
                            {
                                return false;
                            }
                            s = string.Format(StringHelper.FormatProvider, "Die E-Mail-Adresse enthält Umlaute!{0}{0}Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!{0}{0}Wollen Sie die E-Mail-Adresse dennoch übernehmen?", Environment.NewLine);
                            if (MsgBox.Show(antragHttpForm, MessageBoxIcon.Question, s, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", s, MessageBoxButtons.YesNo) == DialogResult.No)
                            {
                                antragHttpForm.txtEmailAdresse.Select();
                                return false;
                            }
                            return true;
                        // Every other check result accepts the address.
                        default:
                            return true;
                    }
                }

                /// <summary>
                /// Copies the company page into the application and the billing address into the
                /// certificate, then checks the customer id and the application fields. Only after
                /// both pass is true returned. A field error moves focus to the control that
                /// ZertifizierungsAntragPruefung reports.
                /// </summary>
                private bool PruefeFirma(AntragFirmaForm antragFirmaForm)
                {
                    // unnötige Leerzeichen entfernen
                    Formular.TextBoxTrim(antragFirmaForm);

                    ((ZertifikatsDaten)this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag).Id = antragFirmaForm.txtId.Text;
                    ((ZertifikatsDaten)this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag).Institution = antragFirmaForm.txtInstitution.Text;
                    ((ZertifikatsDaten)this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag).Strasse = antragFirmaForm.txtStrasse.Text;
                    // HausNummer and Land are set through the ZertifizierungsAntrag type itself,
                    // while the other fields need the cast to ZertifikatsDaten.
                    this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.HausNummer = antragFirmaForm.txtHausNummer.Text;
                    this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Land = antragFirmaForm.txtLand.Text;
                    ((ZertifikatsDaten)this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag).Postleitzahl = antragFirmaForm.txtPLZ.Text;
                    ((ZertifikatsDaten)this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag).Ort = antragFirmaForm.txtOrt.Text;
                    ((ZertifikatsDaten)this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag).Telefon.Nummer = antragFirmaForm.txtTelefon.Text;
                    ((ZertifikatsDaten)this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag).Telefax.Nummer = antragFirmaForm.txtTelefax.Text;

                    // Rechnungsadresse
                    this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse = CloneManager.Clone<Rechnungsadresse>(antragFirmaForm.RechnungsAdresse);

                    // KundenId prüfen
                    if (!IdGueltig(antragFirmaForm))
                    {
                        // IdGueltig gets the form and decides on the customer id before the
                        // general application check runs. Its false result is passed straight
                        // through.
                        return false;
                    }

                    // Antrag prüfen
                    string antragFehlerMeldung = null;
                    // pruefFeld and antragFehlerMeldung are filled by reference when PruefeFirma
                    // fails. They say which field failed and what to show.
                    PruefFeldFirmaEnum pruefFeld = default(PruefFeldFirmaEnum);
                    if (new ZertifizierungsAntragPruefung().PruefeFirma(this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag, ref pruefFeld, ref antragFehlerMeldung))
                    {
                        return true;
                    }

                    // Outside dialog mode the failure is returned without showing the message.
                    if (!DialogModus)
                    {
                        return false;
                    }

                    MsgBox.Show(antragFirmaForm, MessageBoxIcon.Asterisk, antragFehlerMeldung, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", antragFehlerMeldung);
                    // Only the listed fields get focus. Any other pruefFeld value, including the
                    // default, leaves focus where it was.
                    switch (pruefFeld)
                    {
                        case PruefFeldFirmaEnum.PruefFeldInstitution:
                            antragFirmaForm.txtInstitution.Select();
                            break;
                        case PruefFeldFirmaEnum.PruefFeldStrasse:
                            antragFirmaForm.txtStrasse.Select();
                            break;
                        case PruefFeldFirmaEnum.PruefFeldHausNr:
                            antragFirmaForm.txtHausNummer.Select();
                            break;
                        case PruefFeldFirmaEnum.PruefFeldLand:
                            antragFirmaForm.txtLand.Select();
                            break;
                        case PruefFeldFirmaEnum.PruefFeldPlz:
                            antragFirmaForm.txtPLZ.Select();
                            break;
                        case PruefFeldFirmaEnum.PruefFeldOrt:
                            antragFirmaForm.txtOrt.Select();
                            break;
                        case PruefFeldFirmaEnum.PruefFeldTelefon:
                            antragFirmaForm.txtTelefon.Select();
                            break;
                        case PruefFeldFirmaEnum.PruefFeldTelefax:
                            antragFirmaForm.txtTelefax.Select();
                            break;
                    }
                    
                    // Reached only after a failed application check in dialog mode, once the
                    // message has been shown.
                    return false;
                }
            }
        }
    }
}
