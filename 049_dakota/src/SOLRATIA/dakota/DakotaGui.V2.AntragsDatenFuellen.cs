/*
 * Fills the pages of the certificate application wizard and its progress display from the shared
 * ZertifikatBeantragen state, the program arguments and the overall configuration. Each Fuelle
 * method takes one page form, sets its labels and input limits, and copies the stored application
 * values into its controls, falling back to other stored values where one is empty. FuelleMapi and
 * FuelleSmtp set the mutually exclusive fallback flags on ZertifikatBeantragen, and FuelleHttp
 * later passes those flags to its page, so the order in which pages are filled matters.
 * RegistrierungWiederholenClick deletes two configuration files and closes the wizard with Cancel.
 */
using System;
using System.Windows.Forms;


using SOLRATIA.dakota.Base64;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Ftp;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.StringHelper;
using SOLRATIA.dakota.UebertragungCore;
using SOLRATIA.StammdatenServer.Core;
using DIO = System.IO;
using C1.Win.C1Input;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.eXTraCore;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Kommunikation.Funktionen;
using SOLRATIA.dakota.KundenServer;
using SOLRATIA.dakota.Mapi;
using SOLRATIA.dakota.UebertragungCore.Status;
using SOLRATIA.dakota.VerzeichnisAusgabe;
using SOLRATIA.dakota.ZertifizierungsAntrag;

namespace SOLRATIA.dakota
{
    public partial class DakotaGui    
    {
        /// <summary>
        /// Enthält die Methoden, einen Zertifizierungsantrag zu beantragen, 
        /// ggf. Ersatzverfahren einstellen, nachbereiten und anzeigen
        /// </summary>
        public partial class ZertifizierungsAntrag
        {
         
            private partial class AntragsDaten : IAntragsDaten
            {
                #region private methods

                /// <summary>
                /// Updates the two progress stages of the wizard (send method and certification
                /// application) for the current page index. Image 0 of imgFortschritt marks a stage
                /// while it is active, and image 1 replaces it once later pages are reached.
                /// </summary>
                private void ZeigeFortschrittAn()
                {
                    // Outside dialog mode there is no visible wizard, so nothing is updated.
                    if (!DialogModus) 
                        return;

                    switch (ZertifikatBeantragen.FormularIndex)
                    {
                        // The intro page hides both stages, both images and both labels.
                        case AntragsFormularEnum.Intro:
                            AssistentFormular.picVersandArt.Visible = false;
                            AssistentFormular.picZertifizierungsAntrag.Visible = false;
                            AssistentFormular.lblVersandart.Visible = false;
                            AssistentFormular.lblZertifizierungsAntrag.Visible = false;
                            break;
                        // The send method pages show both labels but leave only the send method
                        // image visible. The application image is set visible and then hidden
                        // again, so it ends up hidden.
                        case AntragsFormularEnum.VersandArtAuswaehlen:
                        case AntragsFormularEnum.VersandArtKonfigurieren:
                        case AntragsFormularEnum.ErsatzVerfahrenKonfigurieren:
                            AssistentFormular.picVersandArt.Visible = true;
                            AssistentFormular.picZertifizierungsAntrag.Visible = true;
                            AssistentFormular.lblVersandart.Visible = true;
                            AssistentFormular.lblZertifizierungsAntrag.Visible = true;
                            AssistentFormular.picVersandArt.Image = AssistentFormular.imgFortschritt.Images[0];
                            AssistentFormular.picZertifizierungsAntrag.Visible = false;
                            break;
                        // From the company page onward, the send method stage switches to image 1
                        // and the application stage shows image 0. Label visibility is not touched
                        // here, so it keeps the state left by an earlier send method page.
                        case AntragsFormularEnum.Firma:
                        case AntragsFormularEnum.AnsprechPartner:
                        case AntragsFormularEnum.Kennwort:
                        case AntragsFormularEnum.ZusammenFassung:
                        case AntragsFormularEnum.Schluessel:
                        case AntragsFormularEnum.OstcVersenden:
                        case AntragsFormularEnum.VersandErfolgreich:
                        case AntragsFormularEnum.Sicherung:
                        case AntragsFormularEnum.OstcBestaetigen:
                            AssistentFormular.picZertifizierungsAntrag.Visible = true;
                            AssistentFormular.picVersandArt.Image = AssistentFormular.imgFortschritt.Images[1];
                            AssistentFormular.picZertifizierungsAntrag.Image = AssistentFormular.imgFortschritt.Images[0];
                            break;
                        // The final page switches both stages to image 1 and does not change
                        // visibility.
                        case AntragsFormularEnum.Fertig:
                            AssistentFormular.picVersandArt.Image = AssistentFormular.imgFortschritt.Images[1];
                            AssistentFormular.picZertifizierungsAntrag.Image = AssistentFormular.imgFortschritt.Images[1];
                            break;
                        default:
                            // Any page index not listed above throws, so a new AntragsFormularEnum
                            // member must be added to one of these cases.
                            throw new ArgumentOutOfRangeException();
                    }
                }

                /// <summary>
                /// Builds the review page text as one markup string of label and value table rows,
                /// read from ZertifizierungsAntrag. The first row heading is the ID label of the
                /// current variant. Values are joined with separators as they are. For example,
                /// Land "DE", Postleitzahl "10115" and Ort "Berlin" give "DE-10115 Berlin", and an
                /// empty Anrede leaves a leading space before the first name.
                /// </summary>
                private void FuelleZusammenFassung(Formulare.AntragZusammenFassungForm antragZusammenFassungForm)
                {
                    // The plain assignment replaces any earlier text, so filling the page again
                    // does not duplicate the content. Every later line appends to it.
                    antragZusammenFassungForm.lblInfo.Text = "<b>Angaben kontrollieren!</b><br><br>" + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante);
                    antragZusammenFassungForm.lblInfo.Text += " hat nun alle erforderlichen Informationen, um einen Zertifizierungsantrag erstellen zu können.<br>";
                    antragZusammenFassungForm.lblInfo.Text += "<br>";
                    antragZusammenFassungForm.lblInfo.Text += "Kontrollieren Sie noch einmal die nachfolgenden Angaben auf Richtigkeit:<br>";
                    antragZusammenFassungForm.lblInfo.Text += "<table><tr>";
                    antragZusammenFassungForm.lblInfo.Text += "<td><ul><li><b>" + Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante) + ":</b></li></ul></td><td>&nbsp;&nbsp;&nbsp;</td><td>" + (ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id) + "</td></tr>";
                    antragZusammenFassungForm.lblInfo.Text += "<tr><td><ul><li><b>Institution (Firma):</b></li></ul></td><td>&nbsp;&nbsp;&nbsp;</td><td>" + (ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Institution) + "</td></tr>";
                    antragZusammenFassungForm.lblInfo.Text += "<tr><td><ul><li><b>Ansprechpartner:</b></li></ul></td><td>&nbsp;&nbsp;&nbsp;</td><td>" + (ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnredeAnsprechPartner + " " + ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.VornameAnsprechPartner + " " + ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.NachnameAnsprechPartner) + "</td></tr>";
                    antragZusammenFassungForm.lblInfo.Text += "<tr><td><ul><li><b>Straße:</b></li></ul></td><td>&nbsp;&nbsp;&nbsp;</td><td>" + (ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Strasse + " " + ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.HausNummer) + "</td></tr>";
                    antragZusammenFassungForm.lblInfo.Text += "<tr><td><ul><li><b>Ort:</b></li></ul></td><td>&nbsp;&nbsp;&nbsp;</td><td>" + (ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Land + "-" + ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Postleitzahl + " " + ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Ort) + "</td></tr>";
                    antragZusammenFassungForm.lblInfo.Text += "<tr><td><ul><li><b>Telefon:</b></li></ul></td><td>&nbsp;&nbsp;&nbsp;</td><td>" + (ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefon.Nummer) + "</td></tr>";
                    antragZusammenFassungForm.lblInfo.Text += "<tr><td><ul><li><b>Telefax:</b></li></ul></td><td>&nbsp;&nbsp;&nbsp;</td><td>" + (ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefax.Nummer) + "</td></tr>";
                    antragZusammenFassungForm.lblInfo.Text += "</table>";
                    antragZusammenFassungForm.lblInfo.Text += "<br><br>Wählen Sie jetzt <b>\"Weiter\"</b> aus, um Ihren privaten Schlüssel zu erzeugen!";
                }

                /// <summary>
                /// Prepares the password page: it fills in the variant name, sets input limits,
                /// optionally prefills the password, and restores the stored security question,
                /// either from the fixed list or as the user's own question.
                /// </summary>
                private void FuelleKennwort(Formulare.AntragKennwortForm antragKennwortForm)
                {
                    // Replaces the $VARIANTE$ placeholder in the designer text. Once replaced, the
                    // placeholder is gone, so repeated calls leave the text unchanged.
                    antragKennwortForm.lblInfo.Text = antragKennwortForm.lblInfo.Text.Replace("$VARIANTE$", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
                    antragKennwortForm.lblInfo2.Text = antragKennwortForm.lblInfo2.Text.Replace("$VARIANTE$", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));

                    // Math.Min(9, 20) evaluates to 9, so both password fields accept at most nine
                    // characters.
                    antragKennwortForm.txtKennwort.MaxLength = Math.Min(9, 20);
                    antragKennwortForm.txtKennwortBestaetigen.MaxLength = Math.Min(9, 20);
                    antragKennwortForm.txtEigeneFrage.MaxLength = 128;
                    antragKennwortForm.txtAntwort.MaxLength = 20;
                    // The password and its confirmation are prefilled only when the data came from
                    // DatenVonAnwenderDat or the program runs as AssistentSprache. In all other
                    // cases both fields are cleared.
                    antragKennwortForm.txtKennwort.Text = (ZertifikatBeantragen.DatenVonAnwenderDat || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.AssistentSprache) ? ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt : string.Empty;
                    antragKennwortForm.txtKennwortBestaetigen.Text = (ZertifikatBeantragen.DatenVonAnwenderDat || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.AssistentSprache) ? ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt : string.Empty;

                    antragKennwortForm.cboSicherheitsfrage.Items.Clear();
                    foreach (string frage in Konstanten.Sicherheitsfragen)
                    {
                        antragKennwortForm.cboSicherheitsfrage.Items.Add(frage);
                    }

                    // Defaults to the first question. This needs Konstanten.Sicherheitsfragen to
                    // contain at least one entry, because setting index 0 on an empty list throws.
                    antragKennwortForm.cboSicherheitsfrage.SelectedIndex = 0;
                    // Selects the first list entry that matches the stored question, ignoring
                    // case. If nothing matches, the default index 0 remains.
                    for (int index = 0; index < antragKennwortForm.cboSicherheitsfrage.Items.Count; index++)
                    {
                        if (string.Compare(antragKennwortForm.cboSicherheitsfrage.Items[index].ToString(), ZertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            antragKennwortForm.cboSicherheitsfrage.SelectedIndex = index;
                            break;
                        }
                    }

                    antragKennwortForm.txtEigeneFrage.Visible = false;
                    // Treats the stored question as the user's own question when it is not empty
                    // and either the last entry is selected or the selected entry's text differs
                    // from it. For example, a stored question that is not in the list leaves index
                    // 0 with different text, so this branch runs and selects the last entry.
                    if ((antragKennwortForm.cboSicherheitsfrage.SelectedIndex == antragKennwortForm.cboSicherheitsfrage.Items.Count - 1 || string.Compare(antragKennwortForm.cboSicherheitsfrage.Items[antragKennwortForm.cboSicherheitsfrage.SelectedIndex].ToString(), ZertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt, StringComparison.OrdinalIgnoreCase) != 0) && !string.IsNullOrEmpty(ZertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt))
                    {
                        antragKennwortForm.cboSicherheitsfrage.Text = ZertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt;
                        antragKennwortForm.cboSicherheitsfrage.SelectedIndex = antragKennwortForm.cboSicherheitsfrage.Items.Count - 1;
                        antragKennwortForm.txtEigeneFrage.Visible = true;
                        // The own question and its answer are copied into the text boxes only for
                        // data from DatenVonAnwenderDat. Otherwise the box is shown but stays
                        // empty.
                        if (ZertifikatBeantragen.DatenVonAnwenderDat)
                        {
                            antragKennwortForm.txtEigeneFrage.Text = ZertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt;
                            antragKennwortForm.txtAntwort.Text = ZertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt;
                        }
                    }
                }

                /// <summary>
                /// Prepares the contact person page: the intro text, input limits, the salutation
                /// choice, the name and email fields. In a follow-up application all of these
                /// fields are locked.
                /// </summary>
                private void FuelleAnsprechpartner(Formulare.AntragAnsprechpartnerForm antragAnsprechpartnerForm)
                {
                    antragAnsprechpartnerForm.lblInfo.Text = "<b>Ansprechpartner erfassen</b><br><br>Geben Sie einen verantwortlichen Ansprechpartner für das Zertifikat an. Die mit <font color='red'>*</font> gekennzeichneten Felder müssen erfasst werden.<br><br>";
                    // The ID copy notice appears for a first application, and also for a follow-up
                    // whose request was sent by an alternative route.
                    if (!ZertifikatBeantragen.FolgeAntrag || ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
                    {
                        antragAnsprechpartnerForm.lblInfo.Text += "Beachten Sie, dass der angegebene Ansprechpartner eine <b>Kopie</b> seines <b>Personalausweises</b>, <b>Reisepasses</b> oder <b>Führerscheins</b> bei Abgabe des Zertifikzierungsantrags beifügen muss.<br><br>";
                    }

                    antragAnsprechpartnerForm.lblInfo.Text += "Achten Sie darauf, keine Sonderzeichen oder Umlaute (z.B. &amp;&, + ,ü ,ä etc.) zu verwenden!";
                    if (ZertifikatBeantragen.FolgeAntrag)
                    {
                        // For a follow-up application this assignment replaces the whole text
                        // built above with a short notice that the contact person cannot be
                        // changed.
                        antragAnsprechpartnerForm.lblInfo.Text = "<b>Ansprechpartner erfassen</b><br><br>Der Ansprechpartner kann bei einem Folgeantrag nicht geändert werden." ;
                    }

                    antragAnsprechpartnerForm.cboAnrede.MaxLength = 10;
                    antragAnsprechpartnerForm.txtVorname.MaxLength = 30;
                    antragAnsprechpartnerForm.txtNachname.MaxLength = 100;
                    antragAnsprechpartnerForm.txtEmailAdresse.MaxLength = 321;

                    antragAnsprechpartnerForm.cboAnrede.Items.Clear();
                    // The empty first entry lets the salutation stay unset. Index 0 is therefore
                    // also the result when nothing matches.
                    antragAnsprechpartnerForm.cboAnrede.Items.Add(string.Empty);
                    antragAnsprechpartnerForm.cboAnrede.Items.Add("Herr");
                    antragAnsprechpartnerForm.cboAnrede.Items.Add("Frau");

                    antragAnsprechpartnerForm.cboAnrede.SelectedIndex = 0;
                    for (int index = 0; index < antragAnsprechpartnerForm.cboAnrede.Items.Count; index++)
                    {
                        if (string.Compare(antragAnsprechpartnerForm.cboAnrede.Items[index].ToString(), ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnredeAnsprechPartner, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            antragAnsprechpartnerForm.cboAnrede.SelectedIndex = index;
                            break;
                        }
                    }

                    // A stored salutation that is not in the list leaves index 0. The combo is
                    // then deselected and shows the stored text as free input. For example, "Dr."
                    // gives index -1 and Text "Dr.".
                    if (antragAnsprechpartnerForm.cboAnrede.SelectedIndex == 0 && !string.IsNullOrEmpty(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnredeAnsprechPartner))
                    {
                        antragAnsprechpartnerForm.cboAnrede.SelectedIndex = -1;
                        antragAnsprechpartnerForm.cboAnrede.Text = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnredeAnsprechPartner;
                    }

                    antragAnsprechpartnerForm.txtVorname.Text = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.VornameAnsprechPartner;
                    antragAnsprechpartnerForm.txtNachname.Text = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.NachnameAnsprechPartner;
                    // The email field uses the first non-empty value from: the application's
                    // address, the certificate contact address, and, only when the transfer type
                    // is Email, the SMTP sender address.
                    var emailAdresse = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.EmailAdresse.Adresse;
                    if (string.IsNullOrEmpty(emailAdresse))
                    {
                        emailAdresse = ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse.Adresse;
                    }

                    if (string.IsNullOrEmpty(emailAdresse) && ZertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungsArtEnum.Email)
                    {
                        emailAdresse = ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse;
                    }

                    antragAnsprechpartnerForm.txtEmailAdresse.Text = emailAdresse;
                    // In a follow-up application the contact data comes from the earlier
                    // application and is shown read-only.
                    antragAnsprechpartnerForm.cboAnrede.Enabled = !ZertifikatBeantragen.FolgeAntrag;
                    antragAnsprechpartnerForm.txtVorname.Enabled = !ZertifikatBeantragen.FolgeAntrag;
                    antragAnsprechpartnerForm.txtNachname.Enabled = !ZertifikatBeantragen.FolgeAntrag;
                    antragAnsprechpartnerForm.txtEmailAdresse.Enabled = !ZertifikatBeantragen.FolgeAntrag;
                    antragAnsprechpartnerForm.cboAnrede.Enabled = !ZertifikatBeantragen.FolgeAntrag;
                }

                /// <summary>
                /// Prepares the company page: the ID label and its length for the current variant,
                /// limits and values of the address fields, and the option to repeat registration
                /// when no certificates exist yet.
                /// </summary>
                private void FuelleFirma(Formulare.AntragFirmaForm antragFirmaForm)
                {
                    // The Billing variant asks for an eight-digit Betriebsnummer. All other
                    // variants ask for a nine-digit Institutionskennzeichen.
                    if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Billing)
                    {
                        antragFirmaForm.lblId.Text = "&Betriebsnummer <font color='red'>*</font>:";
                        antragFirmaForm.txtId.MaxLength = 8;
                    }
                    else
                    {
                        antragFirmaForm.lblId.Text = "&Institutionskennzeichen <font color='red'>*</font>:";
                        antragFirmaForm.txtId.MaxLength = 9;
                    }

                    antragFirmaForm.txtInstitution.MaxLength = 80;
                    antragFirmaForm.txtStrasse.MaxLength = 50;
                    antragFirmaForm.txtHausNummer.MaxLength = 10;
                    antragFirmaForm.txtLand.MaxLength = 3;
                    antragFirmaForm.txtPLZ.MaxLength = 10;
                    antragFirmaForm.txtOrt.MaxLength = 40;
                    antragFirmaForm.txtTelefon.MaxLength = 25;
                    antragFirmaForm.txtTelefax.MaxLength = 25;

                    // The ID can be edited only outside the developer version, and then only if
                    // the data did not come from registration or at least one certificate is
                    // already configured.
                    antragFirmaForm.txtId.Enabled = !FunktionenCore.KonfigurationGesamt.IstEntwicklerVersion && (!ZertifikatBeantragen.DatenAusRegistrierung || FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe != null && FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Count != 0);
                    if (FunktionenCore.KonfigurationGesamt.IstEntwicklerVersion)
                    {
                        // The developer version fills in fixed digits whose length matches the
                        // MaxLength set above for the variant.
                        antragFirmaForm.txtId.Text = (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Billing ? "12345678" : "123456789");
                    }
                    else
                    {
                        antragFirmaForm.txtId.Text = (ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id);
                    }
                    antragFirmaForm.txtInstitution.Text = (ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Institution);
                    antragFirmaForm.txtStrasse.Text = (ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Strasse);
                    antragFirmaForm.txtHausNummer.Text = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.HausNummer;
                    antragFirmaForm.txtLand.Text = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Land;
                    antragFirmaForm.txtPLZ.Text = (ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Postleitzahl);
                    antragFirmaForm.txtOrt.Text = (ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Ort);
                    antragFirmaForm.txtTelefon.Text = (ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefon.Nummer);
                    antragFirmaForm.txtTelefax.Text = (ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefax.Nummer);
                    // The form keeps a reference to the certificate itself, not just copies of the
                    // field values.
                    antragFirmaForm.Zertifikat = ZertifikatBeantragen.Zertifikat;

                    // The repeat registration button is offered only while no certificate is
                    // configured: the certificate settings or their list are null, or the list is
                    // empty.
                    antragFirmaForm.cmdRegistrierungWiederholen.Visible = FunktionenCore.KonfigurationGesamt.Zertifikate == null || FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe == null || FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Count == 0;
                    if (antragFirmaForm.cmdRegistrierungWiederholen.Visible)
                    {
                        // Removing the handler before adding it keeps a single subscription when
                        // the page is filled more than once. Removing a handler that is not
                        // attached does nothing.
                        antragFirmaForm.cmdRegistrierungWiederholen.Click -= RegistrierungWiederholenClick;
                        antragFirmaForm.cmdRegistrierungWiederholen.Click += RegistrierungWiederholenClick;
                    }
                }

                /// <summary>
                /// Asks for confirmation (default No), deletes Registrierung.xml and
                /// Serveranbindung.xml from the system directory of the current variant, and then
                /// closes the wizard with Cancel. The message tells the user to restart the program
                /// afterwards.
                /// </summary>
                private void RegistrierungWiederholenClick(object sender, EventArgs e)
                {
                    string meldung = string.Format(StringHelper.StringHelper.FormatProvider, "Wollen Sie die Registrierung erneut vornehmen und das Beantragen des Zertikats abbrechen?{0}{0}Wenn Sie \"Ja\" klicken, wird {1} beendet! Starten Sie {1} anschließend neu, um die Registrierung zu wiederholen und Ihr Zertifikat zu beantragen!", Environment.NewLine, Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
                    if (MsgBox.Show(AssistentFormular, MessageBoxIcon.Question, meldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Registrierung wiederholen", meldung, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        return;
                    string fehlertext;
                    // A failed deletion is only logged as a warning. The second file is still
                    // deleted and the wizard still closes.
                    if (!Helper.Helper.LoescheDatei(DIO.Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "Registrierung.xml"), out fehlertext))
                    {
                        FunktionenCore.ProgrammLogger.Warn(fehlertext);
                    }

                    if (!Helper.Helper.LoescheDatei(DIO.Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "Serveranbindung.xml"), out fehlertext))
                    {
                        FunktionenCore.ProgrammLogger.Warn(fehlertext);
                    }
                    // Clears the changed flag and marks the close as program-driven before
                    // closing, with Cancel as the wizard result.
                    ZertifikatBeantragen.DatenGeaendert = false;
                    AssistentFormular.ProgrammgesteuertSchliessen = true;
                    AssistentFormular.FormularErgebnis = DialogResult.Cancel;
                    AssistentFormular.Close();
                }

                /// <summary>
                /// Prepares the directory output page. It creates missing settings objects first,
                /// so reading AusgabeVerzeichnis cannot hit a null reference.
                /// </summary>
                private void FuelleVerzeichnisAusgabe(Formulare.AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)
                {
                    if (ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen == null)
                    {
                        ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen = new VerzeichnisAusgabe.VerzeichnisAusgabe();
                    }
                    if (ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen == null)
                    {
                        ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen = new VerzeichnisAusgabe.VerzeichnisAusgabe.VerzeichnisEinstellungen();
                    }
                    // The extra hint is shown only for the Billing variant. When it is hidden, the
                    // general hint moves up into its position to close the gap.
                    antragVerzeichnisAusgabeForm.lblHinweisAg.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Billing;
                    if (!antragVerzeichnisAusgabeForm.lblHinweisAg.Visible)
                    {
                        antragVerzeichnisAusgabeForm.lblHinweis.Top = antragVerzeichnisAusgabeForm.lblHinweisAg.Top;
                    }
                    antragVerzeichnisAusgabeForm.txtVerzeichnis.Text = ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
                }

                /// <summary>
                /// Marks MAPI as the fallback method, whatever the value of ersatzVerfahren, and
                /// then lets VersandArt fill the page from the current and the fallback MAPI
                /// settings. The Weiter button is passed along as well.
                /// </summary>
                private void FuelleMapi(Formulare.AntragMapiForm antragMapiForm, bool ersatzVerfahren)
                {
                    // Both flags are set together so that only one fallback method is ever
                    // flagged. FuelleHttp later reads these flags.
                    ZertifikatBeantragen.ErsatzverfahrenSmtp = false;
                    ZertifikatBeantragen.ErsatzverfahrenMapi = true;
                    Mapi.Mapi ersatzVerfahrenEmail = ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen;
                    Mapi.Mapi email = ZertifikatBeantragen.Zertifikat.MapiEinstellungen;
                    VersandArt.FuelleMapi(AssistentFormular.cmdWeiter, antragMapiForm, ersatzVerfahren, ref email, ref ersatzVerfahrenEmail);
                }

                /// <summary>
                /// Mirror of FuelleMapi for SMTP: it flags SMTP as the fallback and fills the page
                /// through a new VersandArt instance, using the current and the fallback SMTP
                /// settings.
                /// </summary>
                private void FuelleSmtp(Formulare.AntragSmtpForm antragSmtpForm, bool ersatzVerfahren)
                {
                    VersandArt versandArt = new VersandArt();
                    ZertifikatBeantragen.ErsatzverfahrenSmtp = true;
                    ZertifikatBeantragen.ErsatzverfahrenMapi = false;
                    Smtp.Smtp ersatzVerfahrenEmail = ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen;
                    Smtp.Smtp email = ZertifikatBeantragen.Zertifikat.SmtpEinstellungen;
                    versandArt.FuelleSmtp(antragSmtpForm, ersatzVerfahren, ref email, ref ersatzVerfahrenEmail);
                }
                /// <summary>
                /// Fills the HTTP page with the contact address, the setting for alternative
                /// sending on errors, and the fallback flags as last set, for example by FuelleMapi
                /// or FuelleSmtp.
                /// </summary>
                private void FuelleHttp(Formulare.AntragHttpForm antragHttpForm)
                {
                    VersandArt.FuelleHttp(antragHttpForm, ZertifikatBeantragen.Zertifikat.KontaktEmailAdresse, ZertifikatBeantragen.SendeImFehlerfallAlternativ, ZertifikatBeantragen.ErsatzverfahrenSmtp, ZertifikatBeantragen.ErsatzverfahrenMapi);
                }

                /// <summary>
                /// Checks the option button that matches the stored transfer type. A type other
                /// than KomServer or VerzeichnisAusgabe leaves both options unchecked.
                /// </summary>
                private void FuelleVersandAg(Formulare.VersandArtAgForm versandArtAgForm)
                {
                    versandArtAgForm.optKomServer.Checked = ZertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungsArtEnum.KomServer;
                    versandArtAgForm.optVerzeichnisAusgabe.Checked = ZertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungsArtEnum.VerzeichnisAusgabe;
                }

                /// <summary>
                /// Checks the send method option that matches the stored transfer type. With an
                /// unmatched type, no option is checked.
                /// </summary>
                private void FuelleVersandLe(Formulare.VersandArtLeForm versandArtLeForm)
                {
                    versandArtLeForm.optSmtp.Checked = ZertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungsArtEnum.Email;
                    versandArtLeForm.optMapi.Checked = ZertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungsArtEnum.Mapi;
                    versandArtLeForm.optVerzeichnisAusgabe.Checked = ZertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungsArtEnum.VerzeichnisAusgabe;
                    // The FTP option and its label appear only when the configuration enables
                    // them. Only then can FTP be preselected, so with the option off a stored Ftp
                    // type shows no selection.
                    versandArtLeForm.lblFtp.Visible = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.UebertragungsArtFtpAnzeigen;
                    versandArtLeForm.optFtp.Visible = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.UebertragungsArtFtpAnzeigen;
                    if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.UebertragungsArtFtpAnzeigen)
                    {
                        versandArtLeForm.optFtp.Checked = (ZertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungsArtEnum.Ftp);
                    }
                }

                #endregion
            }
        }
    }
}
