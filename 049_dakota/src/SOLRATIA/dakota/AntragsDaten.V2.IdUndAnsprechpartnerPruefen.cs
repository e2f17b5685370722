/*
 * Validates two pages of the certificate application wizard before moving on. IdGueltig checks the
 * entered Id in a fixed order: format per variant, a payment-office confirmation, clashes with
 * configured receiving offices and communication servers, and then existing certificates for the
 * same Id against a configured maximum. PruefeAnsprechpartner copies the contact fields into the
 * shared application object, delegates the field checks, focuses the first failing control, and
 * asks for confirmation when the e-mail contains umlauts. Both methods return false to block the
 * wizard step. When DialogModus is false, most rejections return without showing a dialog. The
 * file also declares the page sequence enum, a page status enum and the interface that each page's
 * data object implements.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Common.Benutzeroberflaeche.Dialog;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Drucken.Verlauf.Nachlauf;
using SOLRATIA.dakota.eXTraCore;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.StringHelper;
using SOLRATIA.dakota.UebertragungCore;
using SOLRATIA.dakota.Variante;
using static SOLRATIA.dakota.Crypt.SchluesselAnlegen;
using static SOLRATIA.dakota.FunktionenCore.ProgrammGlobal;
using StammdatenPortKommunikation = SOLRATIA.dakota.Konstanten.StammdatenServer.StammdatenPortKommunikation;


namespace SOLRATIA.dakota
{
    using static DakotaGui;


    public partial class DakotaGui
    {
        public partial class ZertifizierungsAntrag
        {
            /// <summary>
            /// Dient zum Füllen der übergebenen ZertifikatsDaten aus dem Zertifizierungsanträgsassistenten.
            /// </summary>
            private partial class AntragsDaten : IAntragsDaten
            {
                #region Methode - IdGueltig

                /// <summary>
                /// Dient zum Prüfen der eingegebenen BBNR bzw. des Institutionskennzeichens.
                /// </summary>
                /// <param name="antragFirmaForm">Steuerelement.</param>
                private bool IdGueltig(AntragFirmaForm antragFirmaForm)
                {
                    #region Ist eventuell eine Entwicklerversion

                    // In a developer version every check below is skipped, including the duplicate
                    // and maximum-count rules.
                    if (KonfigurationGesamt.IstEntwicklerVersion)
                    {
                        return true;
                    }

                    #endregion

                    #region Betriebsnummer gültig

                    // Filled by whichever validator runs below and then used as the start of the
                    // message shown to the user.
                    var fehlerText = string.Empty;

                    // Passed by ref only to IstBetriebsNummer. In every other branch it stays
                    // false, so the payment-office warning below can only appear when that
                    // validator ran.
                    var istNachrichtenVerschluesselung = false;

                    // && binds tighter than ||, so this reads as four variant and option pairs.
                    // For Dakota with checking on, IstBetriebsNummer is used; with checking off,
                    // IstId with 8. For DakotaDVS with checking on, IstInstitutionskennzeichen is
                    // used; with checking off, IstId with 9. Any other variant matches no branch
                    // and passes this step.
                    if (ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota && KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit && !IstBetriebsNummer(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id, ref fehlerText, ref istNachrichtenVerschluesselung)
                        || ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota && KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit == false && !IstId(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id, 8, DakotaVarianteHelfer.GetNameMitArtikelGrossDerId(ProgrammArgumente.DakotaVariante), out fehlerText)
                        || ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaDVS && KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit && !IstInstitutionskennzeichen(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id, out fehlerText)
                        || ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaDVS && KonfigurationGesamt.Allgemein.Optionen.PruefeIdAufGueltigkeit == false && !IstId(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id, 9, DakotaVarianteHelfer.GetNameMitArtikelGrossDerId(ProgrammArgumente.DakotaVariante), out fehlerText))
                    {
                        // Without dialog mode the rejection is silent, and the caller only sees
                        // false.
                        if (!DialogModus)
                            return false;

                        // The validator's text is extended with a variant-specific article, the
                        // Id's display name and a hint where to ask.
                        fehlerText = $"{fehlerText} Geben Sie {(ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota ? "eine gültige" : "ein gültiges")} {DakotaVarianteHelfer.GetBezeichnungDerId(ProgrammArgumente.DakotaVariante)} ein! {(ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota ? "Fragen Sie ggf. bei dem Betriebsnummern-Service der Bundesagentur für Arbeit nach." : "Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen (SVI) nach.")}";

                        MsgBox.Show(antragFirmaForm, MessageBoxIcon.Asterisk, fehlerText, ProgrammTitel, TaskDialogCommonIcon.Information, @"Eingabe prüfen", fehlerText);

                        // Puts focus back on the Id box so the user can correct it right away.
                        antragFirmaForm.txtId.Select();

                        return false;
                    }

                    #endregion

                    #region Warnung einer Zahlstelle

                    // Only the Dakota variant asks this question. The default button is No
                    // (Button2), so pressing Enter rejects the Id. This prompt is shown without
                    // checking DialogModus.
                    if (ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota && istNachrichtenVerschluesselung)
                    {
                        fehlerText = @"Bei der Betriebsnummer handelt es sich um ein Zahlstellennummer! Ist dies richtig?";

                        // Variante Dakota
                        if (
                            MsgBox.Show(antragFirmaForm, MessageBoxIcon.Question, fehlerText , ProgrammTitel, TaskDialogCommonIcon.Information, @"Eingabe prüfen", fehlerText, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        {
                            antragFirmaForm.txtId.Select();

                            return false;
                        }
                    }

                    #endregion

                    #region Ist Annahmestelle

                    // The Id is rejected if it equals, ignoring case, either the Id or the
                    // physical receiver Id of any configured receiving office.
                    if (KonfigurationGesamt.Annahmestellen.AnnahmestellenListe.Any(annahmestelle => string.Compare(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id, annahmestelle.Id, StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id, annahmestelle.IdPhysikalischerEmpfaenger, StringComparison.OrdinalIgnoreCase) == 0))
                    {
                        if (!DialogModus)
                            return false;

                        fehlerText = $"{(ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota ? "Die" : "Das")} angegebene {DakotaVarianteHelfer.GetBezeichnungDerId(ProgrammArgumente.DakotaVariante)} ist einer Annahmestelle zugeordnet! Prüfen Sie Ihre Angaben! {(ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota ? "Fragen Sie ggf. bei dem Betriebsnummern-Service der Bundesagentur für Arbeit nach." : "Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen (SVI) nach.")}";

                        MsgBox.Show(antragFirmaForm, MessageBoxIcon.Asterisk, fehlerText, ProgrammTitel, TaskDialogCommonIcon.Information, @"Eingabe prüfen", fehlerText);

                        antragFirmaForm.txtId.Select();

                        return false;
                    }

                    #endregion
                    #region Ist eXTra/OSTC-Server

                    // The Id is rejected if it matches any server's own Id, or the encryption Id
                    // configured for its message, status query or acknowledgement channel.
                    if (KonfigurationGesamt.Extra.KommunikationsEinstellungen.Any(extraServer => string.Compare(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id, extraServer.Id, StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id, extraServer.Meldung.IdVerschluesselung, StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id, extraServer.Statusabfrage.IdVerschluesselung, StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id, extraServer.Quittung.IdVerschluesselung, StringComparison.OrdinalIgnoreCase) == 0))
                    {
                        if (!DialogModus)
                            return false;

                        fehlerText = $"{(ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota ? "Die" : "Das")} angegebene {DakotaVarianteHelfer.GetBezeichnungDerId(ProgrammArgumente.DakotaVariante)} ist einem Kommunikationnsserver zugeordnet! Prüfen Sie Ihre Angaben! {(ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota ? "Fragen Sie ggf. bei dem Betriebsnummern-Service der Bundesagentur für Arbeit nach." : "Fragen Sie ggf. bei der Arbeitsgemeinschaft Institutionskennzeichen (SVI) nach.")}";

                        MsgBox.Show(antragFirmaForm, MessageBoxIcon.Asterisk, fehlerText, ProgrammTitel, TaskDialogCommonIcon.Information, @"Eingabe prüfen", fehlerText);

                        antragFirmaForm.txtId.Select();

                        return false;
                    }

                    #endregion

                    #region Keine vorhandenen Zertifikatsordner

                    // Without a certificate list there is nothing to compare against, so the Id is
                    // accepted and the maximum-count rule is not applied.
                    if (KonfigurationGesamt.Zertifikate == null || KonfigurationGesamt.Zertifikate.ZertifikatsListe == null)
                    {
                        return true;
                    }

                    // Counts only certificates with the same Id that are not deleted, not expired
                    // and in status Ok.
                    var anzahlGefunden = 0;

                    // Both filters are lazy LINQ over the configured list. Matching by Id ignores
                    // case, and deleted certificates are dropped before the loop body runs.
                    foreach (var zertifikat in KonfigurationGesamt.Zertifikate.ZertifikatsListe.Where(zertifikat => string.Compare(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id, zertifikat.ZertifizierungsAntrag.Id, StringComparison.OrdinalIgnoreCase) == 0).Where(zertifikat => !zertifikat.IstGeloescht))
                    {
                        // A certificate with a validity end at or before now is ignored. A null
                        // end date counts as still valid.
                        if (zertifikat.ZertifizierungsAntrag.ZertifikatGueltigBis != null && zertifikat.ZertifizierungsAntrag.ZertifikatGueltigBis <= DateTime.Now)
                        {
                            continue;
                        }

                        #region Gibt es bereits ein Zertifikat, welches fertig konfiguriert ist

                        // Counted even when the user confirms below. For example, with two valid
                        // Ok certificates and a maximum of 2, the count reaches 2 and the limit
                        // check after the loop still rejects.
                        if (zertifikat.ZertifizierungsAntrag.ZertifikatsStatus == ZertifikatsStatusEnum.Ok)
                        {
                            anzahlGefunden++;

                            // For a follow-up application an existing finished certificate is
                            // expected, so no question is asked. Otherwise answering Yes lets the
                            // loop go on.
                            if (!ZertifikatBeantragen.FolgeAntrag)
                            {
                                if (!DialogModus)
                                    return false;

                                fehlerText = $@"Für {(ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota ? "die" : @"das")} angegebene {DakotaVarianteHelfer.GetBezeichnungDerId(ProgrammArgumente.DakotaVariante)} ist bereits ein fertig konfiguriertes Zertifikat vorhanden!{Environment.NewLine}{Environment.NewLine}Wollen Sie trotzdem eine neues Zertifikat beantragen?";

                                // nein tu es nicht
                                if (MsgBox.Show(antragFirmaForm, MessageBoxIcon.Question, fehlerText, ProgrammTitel, TaskDialogCommonIcon.ShieldWarningYellowBar, @"Eingabe prüfen", fehlerText, MessageBoxButtons.YesNo) != DialogResult.Yes)
                                {
                                    antragFirmaForm.txtId.Select();

                                    return false;
                                }
                            }
                        }

                        #endregion
                        #region Gibt es bereits ein Zertifikat, zu welchem noch kein Zertifizierungsantrag versendet ist

                        // A pending application for the same Id always blocks a new one, whether
                        // or not it is a follow-up application.
                        if (zertifikat.ZertifizierungsAntrag.ZertifikatsStatus == ZertifikatsStatusEnum.Beantragt)
                        {
                            if (!DialogModus)
                                return false;

                            fehlerText = $@"Für {(ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota ? "die" : @"das")} angegebene {DakotaVarianteHelfer.GetBezeichnungDerId(ProgrammArgumente.DakotaVariante)} ist bereits ein Zertifikat beantragt worden! Sie können erst ein weiteres Zertifikat betragen, wenn Sie die Zertifizierungsantwort zu dem beantragten Zertifikat erfolgreich eingelesen haben!";

                            MsgBox.Show(antragFirmaForm, MessageBoxIcon.Asterisk, fehlerText, ProgrammTitel, TaskDialogCommonIcon.Information, @"Eingabe prüfen", fehlerText);

                            antragFirmaForm.txtId.Select();

                            return false;
                        }

                        #endregion
                    }

                    #endregion
                    #region Anzahl der maximal konfigurierten Zertifikate ist pro Id überschritten

                    // Strictly less than: with a maximum of 2, counts 0 and 1 pass and a count of
                    // 2 is rejected.
                    if (anzahlGefunden < KonfigurationGesamt.DefaultWerte.MaximaleAnzahlZertifikate)
                    {
                        return true;
                    }

                    if (!DialogModus)
                        return false;

                    // The verb switches between singular and plural using the count, and the
                    // configured maximum is shown in the message.
                    fehlerText = $@"Für {(ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota ? "die" : @"das")} angegebene {DakotaVarianteHelfer.GetBezeichnungDerId(ProgrammArgumente.DakotaVariante)} {(anzahlGefunden == 1 ? @"ist" : @"sind")} bereits {anzahlGefunden} Zertifikat konfiguriert! Sie können kein weiteres Zertifikat beantragen, denn für {(ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota ? "jede" : @"jedes")} {DakotaVarianteHelfer.GetBezeichnungDerId(ProgrammArgumente.DakotaVariante)} dürfen nur {KonfigurationGesamt.DefaultWerte.MaximaleAnzahlZertifikate} Zertifikate konfiguriert sein.{Environment.NewLine}{Environment.NewLine}Wenn Sie trotzdem ein Zertifikat für {(ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Dakota ? "diese" : @"dieses")} {DakotaVarianteHelfer.GetBezeichnungDerId(ProgrammArgumente.DakotaVariante)} beantragen möchten, müssen Sie ein Zertifikat entfernen!";

                    MsgBox.Show(antragFirmaForm, MessageBoxIcon.Asterisk, fehlerText, ProgrammTitel, TaskDialogCommonIcon.Information, @"Eingabe prüfen", fehlerText);

                    antragFirmaForm.txtId.Select();

                    return false;

                    #endregion
                }



                #endregion
                #region Methode - PruefeAnsprechpartner

                /// <summary>
                /// Dient zm prüfen von den Ansprechpartnern.
                /// </summary>
                /// <param name="antragAnsprechpartnerForm">Steuerelement.</param>
                private bool PruefeAnsprechpartner(AntragAnsprechpartnerForm antragAnsprechpartnerForm)
                {
                    //--------------------------------------------------------------------------------------------------------
                    // Stellen der eingegebenen Daten mit trimmen
                    //--------------------------------------------------------------------------------------------------------
                    Common.Helper.TextBoxTrim(antragAnsprechpartnerForm);

                    //--------------------------------------------------------------------------------------------------------
                    // Habe alle eingegebenen Daten zurückgeliefert
                    //--------------------------------------------------------------------------------------------------------
                    ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnredeAnsprechPartner = antragAnsprechpartnerForm.cboAnrede.Text;
                    // The values are written into the shared application object before validation,
                    // so they stay there even when the check fails.
                    ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.VornameAnsprechPartner = antragAnsprechpartnerForm.txtVorname.Text;
                    ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.NachnameAnsprechPartner = antragAnsprechpartnerForm.txtNachname.Text;
                    ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.EmailAdresse.Adresse = antragAnsprechpartnerForm.txtEmailAdresse.Text;

                    // Overwritten by the out parameter of the check below.
                    var fehlerText = string.Empty;

                    PruefFeldAnsprechPartnerEnum pruefFeldAnsprechPartner;

                    // The checker reports which field failed through pruefFeldAnsprechPartner, and
                    // the switch below uses it to choose which control gets focus.
                    if (new ZertifizierungsAntragPruefung().PruefeAnsprechpartner(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag, out pruefFeldAnsprechPartner, out fehlerText) == false)
                    {
                        if (!DialogModus)
                            return false;

                        MsgBox.Show(antragAnsprechpartnerForm, MessageBoxIcon.Asterisk, fehlerText, ProgrammTitel, TaskDialogCommonIcon.Information, @"Eingabe prüfen", fehlerText);

                        // A value that matches none of the cases leaves focus where it is, but the
                        // method still returns false.
                        switch (pruefFeldAnsprechPartner)
                        {
                            case PruefFeldAnsprechPartnerEnum.Anrede:
                                antragAnsprechpartnerForm.cboAnrede.Select();
                                break;
                            case PruefFeldAnsprechPartnerEnum.Vorname:
                                antragAnsprechpartnerForm.txtVorname.Select();
                                break;
                            case PruefFeldAnsprechPartnerEnum.Nachname:
                                antragAnsprechpartnerForm.txtNachname.Select();
                                break;
                            case PruefFeldAnsprechPartnerEnum.Email:
                                antragAnsprechpartnerForm.txtEmailAdresse.Select();
                                break;
                        }

                        return false;
                    }

                    //--------------------------------------------------------------------------------------------------------
                    // Prüfen ob gültige Email-Adresse in diesem Fall der Ansprechpartner
                    //--------------------------------------------------------------------------------------------------------
                    if (ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.EmailAdresse.IstGueltig != EmailAdresse.PruefErgebnisEnum.IstUmlautEnthalten)
                        return true;

                    // Reaching this point means the checks passed but the e-mail contains umlauts.
                    // Without dialog mode that is treated as a rejection.
                    if (!DialogModus)
                        return false;

                    fehlerText = $@"Die E-Mail-Adresse des Ansprechpartners enthält Umlaute!{Environment.NewLine}{Environment.NewLine}Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!{Environment.NewLine}{Environment.NewLine}Wollen Sie die E-Mail-Adresse dennoch übernehmen?";
                    //--------------------------------------------------------------------------------------------------------
                    // Information anzeigen
                    //--------------------------------------------------------------------------------------------------------
                    if (MsgBox.Show(antragAnsprechpartnerForm, MessageBoxIcon.Question, fehlerText, ProgrammTitel, TaskDialogCommonIcon.Information, @"Eingabe prüfen", fehlerText, MessageBoxButtons.YesNo) != DialogResult.No)
                    {
                        // Any answer other than No accepts the address.
                        return true;
                    }

                    // After No, focus returns to the e-mail box so it can be edited.
                    antragAnsprechpartnerForm.txtEmailAdresse.Select();

                    return false;
                }
                #endregion

            }



            /// <summary>
            /// Lists the wizard pages in sequence. Intro is 0 and each following member is one
            /// higher, so Fertig is 13.
            /// </summary>
            public enum AntragsFormularEnum
            {
                Intro = 0,
                VersandArtAuswaehlen,
                VersandArtKonfigurieren,
                ErsatzVerfahrenKonfigurieren,
                Firma,
                AnsprechPartner,
                Kennwort,
                ZusammenFassung,
                Schluessel,
                OstcVersenden,
                VersandErfolgreich,
                Sicherung,
                OstcBestaetigen,
                Fertig
            }

            /// <summary>
            /// Distinguishes a wizard page that is still being edited from one whose data is
            /// accepted.
            /// </summary>
            private enum FormularStatus
            {
                InBearbeitung,
                Ok
            }

            /// <summary>
            /// Contract for each wizard page's data object: fill the form, validate it, expose the
            /// state of the Next and Back buttons, and print the application.
            /// </summary>
            public interface IAntragsDaten
            {
                //--------------------------------------------------------------------------------------------------------
                // Serialisiertes Objekt
                //--------------------------------------------------------------------------------------------------------
                ZertifikatBeantragen ZertifikatBeantragen { get; }

                //--------------------------------------------------------------------------------------------------------
                // Methode: FuelleFormular, PruefeFormular, ZertifizierungsanragDrucken
                //--------------------------------------------------------------------------------------------------------
                void FuelleFormular();
                /// <summary>
                /// Returns whether the page's input is valid.
                /// </summary>
                bool PruefeFormular();
                bool WeiterEnabled { get; set; }
                bool ZurueckEnabled { get; }
                /// <summary>
                /// druckWiederholung distinguishes a reprint from the first print. On failure, err
                /// carries the reason.
                /// </summary>
                bool ZertifizierungsAntragDrucken(Form owner, bool druckWiederholung, out string err);
            }


        }







    }
}
