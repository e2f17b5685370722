/*
 * Fills each page of a certificate-request wizard and keeps the wizard's Next button in step with
 * what the user enters. FuelleFormular reads the current page index from ZertifikatBeantragen and
 * looks up that page's form in AntragsFormulare. It copies DialogModus into the form and hands it
 * to a page-specific filler. The fillers shown here build formatted label text from the request's
 * flags, such as FolgeAntrag and ZertifizierungsAnfrageAlternativVersandt. The text-changed and
 * selection handlers re-read the same current form, so they act only while their own page is the
 * one shown. A successful backup import from the intro page closes the wizard with
 * DialogResult.Ignore.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Command;
using C1.Win.C1Input;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Zertifikat;
using SOLRATIA.StammdatenServer;

namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {
        public partial class ZertifizierungsAntrag
        {
            private partial class AntragsDaten : IAntragsDaten
            {
                /// <summary>
                /// Request state shared by every method here: the current FormularIndex, the
                /// per-page forms and the flags that choose texts. Pages are found by casting
                /// FormularIndex to int and using it as a position in AntragsFormulare, so the enum
                /// values must line up with the order of that list.
                /// </summary>
                public ZertifikatBeantragen ZertifikatBeantragen { get; }
                /// <summary>
                /// The wizard window whose Next, import and print buttons these methods switch on
                /// and off. Every handler and FuelleFormular use it without a null check, so it
                /// must be assigned before any of them runs.
                /// </summary>
                public AssistentForm AssistentFormular { get; set; }

                /// <summary>
                /// Enables Next only while the output directory box is non-empty. A box holding
                /// only spaces still counts as filled, because IsNullOrEmpty does not trim. If the
                /// current page is not the directory-output form, for example because the event
                /// fires after the user has moved on, the type check fails and the method returns
                /// without touching the button.
                /// </summary>
                private void VerzeichnisAusgabeTextChanged(object sender, EventArgs e)
                {
                    if (!(ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragVerzeichnisAusgabeForm formular))
                        return;

                    AssistentFormular.cmdWeiter.Enabled = !String.IsNullOrEmpty(formular.txtVerzeichnis.Text);
                }

                /// <summary>
                /// Applies the same non-empty rule as the directory-output handler, but to the
                /// backup page's directory box. It returns silently whenever the current page is
                /// not a DatenSicherungForm.
                /// </summary>
                public void SicherungsVerzeichnisTextChangedAntrag(object sender, EventArgs e)
                {
                    if (!(ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is DatenSicherungForm formular))
                        return;

                    AssistentFormular.cmdWeiter.Enabled = !String.IsNullOrEmpty(formular.txtVerzeichnis.Text);
                }

                /// <summary>
                /// Runs when the user commits a choice in the mail-program combo box. The matching
                /// entry is found by using cboProgramme.SelectedIndex as a position in ComboItems.
                /// An entry without an image ends the method early, so the picture, the Next button
                /// and the info text all keep their previous state.
                /// </summary>
                private void MapiProgrammeSelectionChangeCommitted(object sender, EventArgs e)
                {
                    if (!(ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragMapiForm formular))
                        return;

                    if (formular.ComboItems[formular.cboProgramme.SelectedIndex].Image == null)
                        return;

                    // The program's image is shown, and Next is enabled exactly when the entry's
                    // WirdUnterstuetzt flag is true, so an unsupported program cannot be carried
                    // forward.
                    formular.picEmail.Image = formular.ComboItems[formular.cboProgramme.SelectedIndex].Image;
                    AssistentFormular.cmdWeiter.Enabled = formular.ComboItems[formular.cboProgramme.SelectedIndex].WirdUnterstuetzt;

                    // The info text follows the same flag. An unsupported program gets a note that
                    // its handover interface cannot be configured, plus a pointer to the SMTP send
                    // type. A supported one gets reminders about the plain-text send format and
                    // the virus scanner. Both texts insert the variant name from Variante.GetName.
                    if (!formular.ComboItems[formular.cboProgramme.SelectedIndex].WirdUnterstuetzt)
                    {
                        formular.lblInfo.Text = "Dieses E-Mail-Programm können Sie mit " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " nicht verwenden." + Environment.NewLine + Environment.NewLine +
                                                "Die Übergabeschnittstelle  dieses E-Mail-Programms erlaubt es nicht, die notwendigen Einstellungen vorzunehmen. " + Environment.NewLine + Environment.NewLine +
                                                "Falls es Ihnen nicht möglich ist, Ihr gewünschtes E-Mail-Programm zu verwenden, nutzen Sie die Versandart \"dakota E-Mail (SMTP)\".";
                    }
                    else
                    {
                        formular.lblInfo.Text = "Dieses E-Mail-Programm können Sie mit " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " verwenden." + Environment.NewLine + Environment.NewLine +
                                                "Achten Sie darauf, dass in Ihrem E-Mail-Programm das Sendeformat \"Nur-Text\" für Ihre ausgehenden Nachrichten eingestellt ist und dass Ihr eingesetzter Virenscanner " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " die Übergabe an Ihr E-Mail-Programm gestattet.";
                    }
                }

                /// <summary>
                /// Prepares whatever page FormularIndex points to. It first sets the shared
                /// buttons, then refreshes progress, then runs the page-specific case. Each case
                /// acts only if the stored form has the expected type. Several cases test more than
                /// one type, because the same index can hold different forms depending on earlier
                /// choices. An index with no case throws ArgumentOutOfRangeException, so every new
                /// enum member needs a case here.
                /// </summary>
                public void FuelleFormular()
                {
                    // The import button is shown only on the intro page. The Intro case below also
                    // sets it visible and enabled explicitly.
                    AssistentFormular.cmdSicherungImportieren.Visible = (ZertifikatBeantragen.FormularIndex == AntragsFormularEnum.Intro);
                    // The print button is hidden by default on every page. Only the
                    // VersandErfolgreich case turns it on again, and FuelleVersandErfolgreich may
                    // hide it once more.
                    AssistentFormular.cmdZertifizierungsantragDrucken.Visible = false;
                    ZeigeFortschrittAn();

                    switch (ZertifikatBeantragen.FormularIndex)
                    {
                        case AntragsFormularEnum.Intro:
                            // Whatever SicherungenVorhanden does with the button, its tooltip and
                            // its image list, the two lines after it force the button visible and
                            // enabled regardless.
                            DakotaGui.SicherungenVorhanden(this.AssistentFormular.cmdSicherungImportieren, this.AssistentFormular.toolTip, this.AssistentFormular.imageList);
                            AssistentFormular.cmdSicherungImportieren.Visible = true;
                            AssistentFormular.cmdSicherungImportieren.Enabled = true;
                            // The handler is attached only once, even when the intro page is filled again.
                            AssistentFormular.cmdSicherungImportieren.Click -= SicherungImportierenClick;
                            AssistentFormular.cmdSicherungImportieren.Click += SicherungImportierenClick;
                            // Focus goes to Next so that keyboard input on the intro page goes to
                            // the button that starts the request.
                            AssistentFormular.cmdWeiter.Select();
                            AssistentFormular.cmdWeiter.Focus();

                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragIntroForm antragIntroForm)
                            {
                                antragIntroForm.DialogModus = DialogModus;

                                // The heading reads "Folgeantrag" only when FolgeAntrag is true
                                // and the request was not sent by the alternative route. For
                                // example, FolgeAntrag=true with
                                // ZertifizierungsAnfrageAlternativVersandt=true still shows
                                // "Neuantrag". The labels accept tags such as <b> and <br>.
                                antragIntroForm.lblInfo1.Text = (ZertifikatBeantragen.FolgeAntrag && !ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt) ?
                                    "<b>Zertifizierungsantrag (Folgeantrag) erstellen</b>" : "<b>Zertifizierungsantrag (Neuantrag) erstellen</b>";
                                antragIntroForm.lblInfo1.Text += "<br><br>In den folgenden Schritten werden Sie mit " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " ein Zertifikat beantragen. Dieses Zertifikat dient zur Sicherung Ihrer personenbezogenen Daten bei der Datenübertragung.";

                                antragIntroForm.lblInfo2.Text = "Wählen Sie <b>\"Weiter\"</b>, um den Antrag zu beginnen oder \"<b>Sicherung importieren</b>\", um eine Sicherung wiederherzustellen.";

                                // A notice appears only when the data was pre-filled. Certificate
                                // or preset data is checked before registration data. If both
                                // DatenVonZertifikat and DatenVonAnwenderDat are set, the text
                                // names the existing certificate, because the ternary tests
                                // DatenVonZertifikat first.
                                if (ZertifikatBeantragen.DatenVonAnwenderDat || ZertifikatBeantragen.DatenVonZertifikat)
                                {
                                    string text;

                                    // When the configuration program runs the light-request
                                    // function, the wording refers only to the send-type data
                                    // rather than to the whole request.
                                    if (FunktionenCore.ProgrammArgumente.Programmtyp == ProgArg.ProgramTypEnum.DakotaKonfiguration && FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.LeichtenZertifizierungsantragErstellen)
                                    {
                                        text = $"Die Daten für die Übertragungsart wurden {(ZertifikatBeantragen.DatenVonZertifikat ? "von einem bestehenden Zertifikat" : "aus einer Vorbelegung")} übernommen! Kontrollieren Sie, ob die Daten für die Übertragungsart noch gültig sind!";
                                    }
                                    else
                                    {
                                        text = $"Die Daten für diesen Zertifizierungsantrag wurden {(ZertifikatBeantragen.DatenVonZertifikat ? "von einem bestehenden Zertifikat" : "aus einer Vorbelegung")} übernommen! Kontrollieren Sie, ob die Daten für die Übertragungsart noch gültig sind!";
                                    }

                                    MsgBox.Show(AssistentFormular, MessageBoxIcon.Information, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,  "Zertifizierungsantrag erstellen", text);
                                }
                                else if (ZertifikatBeantragen.DatenAusRegistrierung)
                                {
                                    // Registration data is reported only when neither certificate
                                    // nor preset data was used, since this is the else branch of
                                    // the check above.
                                    string text = "Die Daten für diesen Zertifizierungsantrag wurden aus der Registrierung übernommen! Kontrollieren Sie, ob die Daten für den Zertifizierungsantrag gültig sind!";
                                    MsgBox.Show(AssistentFormular, MessageBoxIcon.Information, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,  "Zertifizierungsantrag erstellen", "Die Daten für diesen Zertifizierungsantrag wurden aus der Registrierung übernommen! Kontrollieren Sie, ob die Daten für den Zertifizierungsantrag gültig sind!");
                                }
                            }

                            break;
                        // The send-type page holds one of two form types. Both type checks are
                        // made, so whichever form is present gets DialogModus and its own filler.
                        case AntragsFormularEnum.VersandArtAuswaehlen:
                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is VersandArtAgForm versandArtAgForm)
                            {
                                versandArtAgForm.DialogModus = DialogModus;
                                FuelleVersandAg(versandArtAgForm);
                            }

                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is VersandArtLeForm versandArtLeForm)
                            {
                                versandArtLeForm.DialogModus = DialogModus;
                                FuelleVersandLe(versandArtLeForm);
                            }

                            break;
                        // The send-type configuration page can hold an HTTP, SMTP, MAPI,
                        // directory-output or FTP form. Each is tested in turn, and only the
                        // matching one is filled. SMTP and MAPI get false as their second argument
                        // here.
                        case AntragsFormularEnum.VersandArtKonfigurieren:
                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragHttpForm antragHttpForm)
                            {
                                antragHttpForm.DialogModus = DialogModus;
                                FuelleHttp(antragHttpForm);
                            }

                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragSmtpForm antragSmtpForm)
                            {
                                antragSmtpForm.DialogModus = DialogModus;
                                FuelleSmtp(antragSmtpForm, false);
                            }

                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragMapiForm antragMapiForm)
                            {
                                antragMapiForm.DialogModus = DialogModus;
                                FuelleMapi(antragMapiForm, false);
                            }

                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)
                            {
                                antragVerzeichnisAusgabeForm.DialogModus = DialogModus;
                                FuelleVerzeichnisAusgabe(antragVerzeichnisAusgabeForm);
                            }

                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragFtpForm antragFtpForm)
                            {
                                antragFtpForm.DialogModus = DialogModus;
                                FuelleFtp(antragFtpForm);
                            }

                            break;
                        // The fallback-procedure page reuses the SMTP and MAPI forms, but passes
                        // true as the second argument. This distinguishes it from the main
                        // configuration page, which passes false.
                        case AntragsFormularEnum.ErsatzVerfahrenKonfigurieren:
                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragSmtpForm antragSmtpForm2)
                            {
                                antragSmtpForm2.DialogModus = DialogModus;
                                FuelleSmtp(antragSmtpForm2, true);
                            }

                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragMapiForm antragMapiForm2)
                            {
                                antragMapiForm2.DialogModus = DialogModus;
                                FuelleMapi(antragMapiForm2, true);
                            }

                            break;
                        case AntragsFormularEnum.Firma:
                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragFirmaForm antragFirmaForm)
                            {
                                antragFirmaForm.DialogModus = DialogModus;
                                FuelleFirma(antragFirmaForm);
                            }

                            break;
                        case AntragsFormularEnum.AnsprechPartner:
                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragAnsprechpartnerForm antragAnsprechpartnerForm)
                            {
                                antragAnsprechpartnerForm.DialogModus = DialogModus;
                                FuelleAnsprechpartner(antragAnsprechpartnerForm);
                            }

                            break;
                        case AntragsFormularEnum.Kennwort:
                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragKennwortForm antragKennwortForm)
                            {
                                antragKennwortForm.DialogModus = DialogModus;
                                FuelleKennwort(antragKennwortForm);
                            }

                            break;
                        case AntragsFormularEnum.ZusammenFassung:
                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragZusammenFassungForm antragZusammenFassungForm)
                            {
                                antragZusammenFassungForm.DialogModus = DialogModus;
                                FuelleZusammenFassung(antragZusammenFassungForm);
                            }

                            break;
                        case AntragsFormularEnum.Schluessel:
                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragSchluesselForm antragSchluesselForm)
                            {
                                antragSchluesselForm.DialogModus = DialogModus;
                                FuelleSchluessel(antragSchluesselForm);
                            }

                            break;
                        // The send and confirm pages for this step receive only DialogModus; no
                        // text is filled in for them here.
                        case AntragsFormularEnum.OstcVersenden:
                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragOstcSendenForm antragOstcSendenForm)
                            {
                                antragOstcSendenForm.DialogModus = DialogModus;
                            }

                            break;
                        case AntragsFormularEnum.VersandErfolgreich:
                            // The print button is turned on for the success page.
                            // FuelleVersandErfolgreich then recomputes it, so this value is only a
                            // starting point.
                            AssistentFormular.cmdZertifizierungsantragDrucken.Visible = true;

                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragVersandErfolgreichForm antragVersandErfolgreichForm)
                            {
                                antragVersandErfolgreichForm.DialogModus = DialogModus;
                                FuelleVersandErfolgreich(antragVersandErfolgreichForm);
                            }

                            break;
                        // Each time this page is filled, the box is reset to the configured backup
                        // directory, which overwrites any earlier edit by the user.
                        case AntragsFormularEnum.Sicherung:
                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is DatenSicherungForm datenSicherungForm)
                            {
                                datenSicherungForm.DialogModus = DialogModus;
                                datenSicherungForm.txtVerzeichnis.Text = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
                            }

                            break;
                        case AntragsFormularEnum.OstcBestaetigen:
                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragOstcBestaetigenForm antragOstcBestaetigenForm)
                            {
                                antragOstcBestaetigenForm.DialogModus = DialogModus;
                            }

                            break;
                        case AntragsFormularEnum.Fertig:
                            if (ZertifikatBeantragen.AntragsFormulare[(int)ZertifikatBeantragen.FormularIndex].Formular is AntragFertigForm antragFertigForm)
                            {
                                antragFertigForm.DialogModus = DialogModus;
                                FuelleFertig(antragFertigForm);
                            }
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                /// <summary>
                /// Attached to the import button in the Intro case; the remove-then-add there keeps
                /// a single subscription.
                /// </summary>
                private void SicherungImportierenClick(object sender, EventArgs e)
                {
                    ImportiereSicherung();
                }

                /// <summary>
                /// Builds an importer around the wizard and its open-file dialog. If Importiere
                /// returns false, nothing else happens and the wizard stays open. On success the
                /// user is told the program will exit. The flags and FormularErgebnis are set
                /// before Close, because Close raises the closing events straight away and these
                /// values are already in place when they run.
                /// </summary>
                private void ImportiereSicherung()
                {
                    var sicherungImportieren = new SicherungImportieren(AssistentFormular, AssistentFormular.openFileDialog);

                    if (!sicherungImportieren.Importiere())
                        return;

                    string text = $"Die Sicherung wurde erfolgreich importiert!{Environment.NewLine}{Environment.NewLine}{Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)} wird jetzt beendet! Starten Sie {Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)} anschließend neu!";

                    MsgBox.Show(AssistentFormular, MessageBoxIcon.Information, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,  "Sicherung importieren", text);
                    ZertifikatBeantragen.DatenGeaendert = false;
                    AssistentFormular.ProgrammgesteuertSchliessen = true;
                    AssistentFormular.FormularErgebnis = DialogResult.Ignore;
                    AssistentFormular.Close();
                }

                /// <summary>
                /// Chooses between two closing texts. An alternative send reports the inquiry as
                /// sent by e-mail and gives no order number. Otherwise the text reports the request
                /// as confirmed and quotes the AuftragsNummer from
                /// Zertifikat.ZertifizierungsAntrag. Both texts show the configured backup
                /// directory.
                /// </summary>
                private void FuelleFertig(AntragFertigForm antragFertigForm)
                {
                    if (ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
                    {
                        antragFertigForm.lblInfo.Text = $"<b>Zertifizierungsanfrage übermittelt</b>" +
                            $"<br><br>Sie haben Ihre Zertifizierungsanfrage erfolgreich per E-Mail an das SOLRATIA Trust Center übermittelt!" +
                            $"<br><br>Ihre Zertifikatsdaten wurden unter \"{FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup}\" gesichert!" +
                            $"<br><br>Sie können den Konfigurationsassistenten nun durch Auswahl von <b>\"Beenden\"</b> schließen!";
                    }
                    else
                    {
                        antragFertigForm.lblInfo.Text = $"<b>Zertifizierungsantrag bestätigt</b>" +
                        $"<br><br>Sie haben Ihre Zertifizierungsanfrage mit der Auftragsnummer \"{ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AuftragsNummer}\" erfolgreich beim SOLRATIA Trust Center bestätigt!" +
                        $"<br><br>Ihre Zertifikatsdaten wurden unter \"{FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup}\" gesichert!" +
                        $"<br><br>Sie können den Konfigurationsassistenten nun durch Auswahl von <b>\"Beenden\"</b> schließen!";
                    }
                }

                /// <summary>
                /// Builds the success text in steps. The order number is inserted only for a normal
                /// send. The two alternatives (" " and " unter … ") both leave exactly one space
                /// before "übermittelt", so the sentence reads correctly either way.
                /// </summary>
                private void FuelleVersandErfolgreich(AntragVersandErfolgreichForm antragVersandErfolgreichForm)
                {
                    antragVersandErfolgreichForm.lblInfo.Text = $"<b>Zertifizierungsantrag übermittelt</b><br><br>{Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)} hat die Zertifizierungsanfrage erfolgreich an das SOLRATIA Trust Center" +
                        $"{(ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt ? " " : $" unter der Auftragsnummer \"{ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AuftragsNummer}\" ")}übermittelt!<br><br>";

                    // The numbered paper-submission steps appear for a new request or an
                    // alternative send. For example, FolgeAntrag=true with no alternative send
                    // shows only the single note that no paper is needed. The same condition
                    // decides the print button below and the print note in FuelleSchluessel.
                    if (!ZertifikatBeantragen.FolgeAntrag || ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
                    {
                        antragVersandErfolgreichForm.lblInfo.Text += $"<table>";

                        antragVersandErfolgreichForm.lblInfo.Text += $"<tr><td valign=\"top\"><b>1.</b></td><td valign=\"top\">&nbsp;&nbsp;&nbsp;</td><td valign=\"top\"><b>Prüfen</b> Sie den ausgedruckten Zertifizierungsantrag unter <b>\"1. Antragssteller\"</b>, ob die Angaben korrekt sind und korrigieren oder ergänzen Sie die Angaben ggf. handschriftlich.</td></tr>";
                        antragVersandErfolgreichForm.lblInfo.Text += $"<tr><td valign=\"top\"><b>2.</b></td><td valign=\"top\">&nbsp;&nbsp;&nbsp;</td><td valign=\"top\">Als Arbeitgeber (Arbeitgeberverfahren) , müssen Sie <b>weder</b> den Zuteilungsbescheid für Institutionskennzeichen (IK) <b>noch</b> den Zulassungsbescheid als Leistungserbringer beifügen!</td></tr>";
                        antragVersandErfolgreichForm.lblInfo.Text += $"<tr><td valign=\"top\"><b>3.</b></td><td valign=\"top\">&nbsp;&nbsp;&nbsp;</td><td valign=\"top\">Die Angaben für \"3. Angaben zur eingesetzten Software\" bis \"9. Bemerkungen/ Besonderheiten\" sind <u>freiwillig</u>!</td></tr>";
                        antragVersandErfolgreichForm.lblInfo.Text += $"<tr><td valign=\"top\"><b>4.</b></td><td valign=\"top\">&nbsp;&nbsp;&nbsp;</td><td valign=\"top\"><b>Unterzeichnen</b> Sie den ausgedruckten Zertifizierungsantrag unter \"10. Unterschrift des verantwortlichen Ansprechpartners\"!</td></tr>";

                        // Step 5 lists the required attachments. The second item depends on the
                        // variant: KhEdv asks for the company or paying-office number notice, and
                        // every other variant asks for the institution code notice.
                        antragVersandErfolgreichForm.lblInfo.Text += $"<tr><td valign=\"top\"><b>5.</b></td" +
                                                    $" valign=\"top\"><td valign=\"top\">&nbsp;&nbsp;&nbsp;</td>" +
                                                    $"<td valign=\"top\">Den <b>zweiseitigen Zertifizierungsantrag</b> müssen Sie nun <b>zusammen</b> mit den angegebenen Anlagen <br>" +
                                                    $"<b>*&nbsp;</b>Kopie Ihres Personalausweises , Reisepasses oder Führerscheins " +
                                                    $"{(FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.KhEdv ? "<br><b>*&nbsp;</b>Kopie vom Zuteilungsbescheid Ihrer Betriebsnummer bzw. Zahlstellennummer" : "<br><b>*&nbsp;</b>Kopie vom Zuteilungsbescheid Ihres Institutionskennzeichen (IK)")}<br> " +
                                                    $"per Fax oder Post an das SOLRATIA Trust Center senden. Sie finden die Faxnummer und die Anschrift am Ende der zweiten Seite des ausgedruckten Zertifizierungsantrages.</td></tr>";
                        antragVersandErfolgreichForm.lblInfo.Text += $"</table>";
                    }
                    else
                    {
                        antragVersandErfolgreichForm.lblInfo.Text += $"<table>";
                        antragVersandErfolgreichForm.lblInfo.Text += $"<tr><td valign=\"top\"><b>*&nbsp;</b></td><td valign=\"top\">&nbsp;&nbsp;&nbsp;</td><td valign=\"top\">Sie haben den Zertifizierungsantrag an das SOLRATIA TrustCenter über eine gesicherte Internetverbindung übertragen. Sie müssen <b>keine</b> weiteren <b>Papierunterlagen</b> an das SOLRATIA Trust Center <b>senden</b> und erhalten auch <b>keinen Ausdruck</b> Ihres Zertifizierungsantrags.</td></tr>";
                        antragVersandErfolgreichForm.lblInfo.Text += $"</table>";
                    }
                    // This closing text is appended on both branches: how long processing may
                    // take, the online tracking link, and how to fetch the response later.
                    antragVersandErfolgreichForm.lblInfo.Text += "<br>Sobald die Antragsdaten im SOLRATIA Trust Center erfasst wurden, erhalten Sie eine E-Mail mit einer Zertifizierungsantwort zu Ihrem Zertifizierungsantrag." +
                                                                "<br>Das Erfassen Ihres Antrages kann je nach Aufkommen mehrere Tage in Anspruch nehmen.";

                    antragVersandErfolgreichForm.lblInfo.Text += $"<br><br>Unter <a href=\"http://trustcenter.example/all/antrag.php\">Online Auftragsverfolgung</a> können Sie jederzeit den Bearbeitungsstand Ihres Zertifizierungsantrags einsehen.";
                    antragVersandErfolgreichForm.lblInfo.Text += $"<br><br>Die Zertifizierungsantwort mit Ihrem Zertifikat und die aktuellen Schlüssel der (Krankenkassen-) Annahmestellen können Sie beim SOLRATIA Trust Center über {Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)} abholen, sobald Ihr Zertifizierungsantrag bearbeitet wurde.";

                    // Overrides the true set in FuelleFormular, using the same condition as the
                    // paper steps, so a follow-up request sent online has no print button.
                    AssistentFormular.cmdZertifizierungsantragDrucken.Visible = (!ZertifikatBeantragen.FolgeAntrag || ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt);

                    // The reprint hint is shown only in dialog mode and only while the print
                    // button is visible.
                    if (DialogModus && AssistentFormular.cmdZertifizierungsantragDrucken.Visible)
                    {
                        var text =
                            "Klicken Sie \"Zertifizierungsantrag erneut drucken\", wenn Sie den Zertifizierungsantrag erneut drucken möchten!";
                        MsgBox.Show(antragVersandErfolgreichForm, MessageBoxIcon.Information, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                            "Hinweis", text);
                    }
                }

                /// <summary>
                /// The note that the request will be printed afterwards uses the same
                /// new-request-or-alternative-send condition as the success page. This keeps both
                /// pages consistent about whether a printout follows.
                /// </summary>
                private void FuelleSchluessel(AntragSchluesselForm antragSchluesselForm)
                {
                    antragSchluesselForm.lblInfo.Text = $"<b>Privaten Schlüssel erzeugen</b><br><br>{Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)} erzeugt nun Ihren privaten Schlüssel und versendet die Zertifizierungsanfrage darauf über eine gesicherte Internetverbindung an das SOLRATIA Trust Center.<br><br>";

                    if (!ZertifikatBeantragen.FolgeAntrag ||
                        ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
                    {
                        antragSchluesselForm.lblInfo.Text += $"Beachten Sie, dass der Zertifizierungsantrag im Anschluss ausgedruckt wird. Kontrollieren Sie den Ausdruck und korrigieren oder ergänzen Sie diesen ggf. handschriftlich.<br><br>";
                    }

                    antragSchluesselForm.lblInfo.Text += $"Wählen Sie <b>\"Fertigstellen\", </b>um den privaten Schlüssel zu erzeugen.";
                }

                /// <summary>
                /// Creates default FTP settings when none exist yet, so VersandArt.FuelleFtp always
                /// receives an object rather than null.
                /// </summary>
                private void FuelleFtp(AntragFtpForm antragFtpForm)
                {
                    if (ZertifikatBeantragen.Zertifikat.FtpEinstellungen == null)
                    {
                        ZertifikatBeantragen.Zertifikat.FtpEinstellungen = new SOLRATIA.dakota.Kommunikation.Ftp();
                    }

                    var FtpEinstellungen = ZertifikatBeantragen.Zertifikat.FtpEinstellungen;
                    VersandArt.FuelleFtp(antragFtpForm, ref FtpEinstellungen);
                }
            }
        }
    }
}
