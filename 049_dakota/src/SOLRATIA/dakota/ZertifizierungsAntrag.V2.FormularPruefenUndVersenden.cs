/*
 * Drives the certificate-request wizard: validates the current page, and on the sending and
 * confirmation pages it transmits, prints, saves, logs and registers the request. PruefeFormular
 * is the entry point; it reads ZertifikatBeantragen.FormularIndex, takes the form at that position
 * in AntragsFormulare and hands it to the matching check or action method. Most handled branches
 * refresh progress through ZeigeFortschrittAn before returning. The OstcVersenden branch runs
 * VersendeSchluessel, which can fall back to an e-mail or directory transfer through
 * SendeImFehlerfallAlternativ and SendeZertifizierungsAnfrageAlternativ. Confirmation, printing,
 * saving and registration share state held in ZertifikatBeantragen, such as Zertifikat, Guid,
 * FolgeAntrag and the Ersatzverfahren flags and settings.
 */
using System;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.UebertragungCore;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {
        #region ZertifizierungsAntrag

        public partial class ZertifizierungsAntrag
        {
            /// <summary>
            /// Implementierung von <see cref="IAntragsDaten"/>
            /// </summary>
            private partial class AntragsDaten : IAntragsDaten
            {
                /// <summary>
                /// Returns whether the current wizard page may be left. When the form at the
                /// current index does not have the type its case expects, the case breaks and the
                /// method returns false without refreshing progress. An enum value without a case
                /// throws ArgumentOutOfRangeException.
                /// </summary>
                public bool PruefeFormular()
                {
                    // Each case looks up its form with (int)FormularIndex as the list position.
                    // AntragsFormulare must therefore hold the forms in the same order as the
                    // AntragsFormularEnum values, or the type casts fail and the case returns
                    // false.
                    switch (ZertifikatBeantragen.FormularIndex)
                    {
                        #region FormularIndex.Intro

                        // These pages have no input to check, so they only refresh progress and
                        // always pass.
                        case AntragsFormularEnum.Intro:
                        case AntragsFormularEnum.ZusammenFassung:
                        case AntragsFormularEnum.Fertig:
                        {
                            ZeigeFortschrittAn();
                            return true;
                        }

                        #endregion

                    #region FormularIndex.VersandArtAuswaehlen

                    // DatenGeaendert is set before PruefeVersandArt runs, so the rest of the
                    // wizard treats the data as changed whenever this page is passed. The page
                    // always passes, whatever PruefeVersandArt finds.
                    case AntragsFormularEnum.VersandArtAuswaehlen:
                        {
                            ZertifikatBeantragen.DatenGeaendert = true;
                            PruefeVersandArt();
                            ZeigeFortschrittAn();
                            return true;
                        }

                    #endregion

                    #region FormularIndex.VersandArtKonfigurieren

                    // The same page position can hold one of five form types. They are tried in a
                    // fixed order: HTTP, SMTP, MAPI, directory output, FTP. The first cast that
                    // succeeds decides which check runs.
                    case AntragsFormularEnum.VersandArtKonfigurieren:
                        {
                            var httpf = ZertifikatBeantragen.AntragsFormulare[(int) ZertifikatBeantragen.FormularIndex].Formular as AntragHttpForm;
                            if (httpf != null)
                            {
                                // TesteVersandArt runs only when the field check passed, so no
                                // transfer test is tried with invalid settings. The combined
                                // result is returned. For example, a failed PruefeHttp returns
                                // false and skips the test.
                                var check = PruefeHttp(httpf);
                                if (check)
                                {
                                    check = TesteVersandArt();
                                }
                                ZeigeFortschrittAn();
                                return check;
                            }
                            var smtpf = ZertifikatBeantragen.AntragsFormulare[(int) ZertifikatBeantragen.FormularIndex].Formular as AntragSmtpForm;
                            if (smtpf != null)
                            {
                                var check = PruefeSmtp(smtpf);
                                if (check)
                                {
                                    check = TesteVersandArt();
                                }
                                ZeigeFortschrittAn();
                                return check;
                            }
                            var mapif = ZertifikatBeantragen.AntragsFormulare[(int) ZertifikatBeantragen.FormularIndex].Formular as AntragMapiForm;
                            if (mapif != null)
                            {
                                var check = PruefeMapi(mapif);
                                if (check)
                                {
                                    check = TesteVersandArt();
                                }
                                ZeigeFortschrittAn();
                                return check;
                            }
                            var vaf = ZertifikatBeantragen.AntragsFormulare[(int) ZertifikatBeantragen.FormularIndex].Formular as AntragVerzeichnisAusgabeForm;
                            if (vaf != null)
                            {
                                var check = PruefeVerzeichnisAusgabe(vaf);
                                if (check)
                                {
                                    check = TesteVersandArt();
                                }
                                ZeigeFortschrittAn();
                                return check;
                            }
                            var ftpf = ZertifikatBeantragen.AntragsFormulare[(int) ZertifikatBeantragen.FormularIndex].Formular as AntragFtpForm;
                            if (ftpf != null)
                            {
                                var check = PruefeFtp(ftpf);
                                if (check)
                                {
                                    check = TesteVersandArt();
                                }
                                ZeigeFortschrittAn();
                                return check;
                            }
                            // Reached only when none of the five form types matched. The method
                            // then falls through to return false.
                            break;
                        }

                    #endregion

                    #region FormularIndex.ErsatzVerfahrenKonfigurieren

                    // The substitute procedure supports only SMTP and MAPI forms. Both the check
                    // and the test receive true, so they work on the substitute settings and not
                    // on the main transfer method.
                    case AntragsFormularEnum.ErsatzVerfahrenKonfigurieren:
                        {
                            var smtpf = ZertifikatBeantragen.AntragsFormulare[(int) ZertifikatBeantragen.FormularIndex].Formular as AntragSmtpForm;
                            if (smtpf != null)
                            {
                                // For SMTP, progress is refreshed once after the field check and
                                // once more after the test. The MAPI branch below refreshes it
                                // only once.
                                var check = PruefeSmtp(smtpf, true);
                                ZeigeFortschrittAn();
                                if (check)
                                {
                                    check = TesteVersandArt(true);
                                }
                                ZeigeFortschrittAn();
                                return check;
                            }
                            var mapif = ZertifikatBeantragen.AntragsFormulare[(int) ZertifikatBeantragen.FormularIndex].Formular as AntragMapiForm;
                            if (mapif != null)
                            {
                                var check = PruefeMapi(mapif, true);
                                if (check)
                                {
                                    check = TesteVersandArt(true);
                                }
                                ZeigeFortschrittAn();
                                return check;
                            }
                            break;
                        }

                    #endregion

                    #region FormularIndex.Firma

                    // The Firma, AnsprechPartner and Kennwort pages each return the result of
                    // their single check after refreshing progress.
                    case AntragsFormularEnum.Firma:
                        {
                            var frform = ZertifikatBeantragen.AntragsFormulare[(int) ZertifikatBeantragen.FormularIndex].Formular as AntragFirmaForm;
                            if (frform != null)
                            {
                                var check = PruefeFirma(frform);
                                ZeigeFortschrittAn();
                                return check;
                            }
                            break;
                        }

                    #endregion

                    #region FormularIndex.AnsprechPartner

                    case AntragsFormularEnum.AnsprechPartner:
                        {
                            var apform = ZertifikatBeantragen.AntragsFormulare[(int) ZertifikatBeantragen.FormularIndex].Formular as AntragAnsprechpartnerForm;
                            if (apform != null)
                            {
                                var check = PruefeAnsprechpartner(apform);
                                ZeigeFortschrittAn();
                                return check;
                            }
                            break;
                        }

                    #endregion

                    #region FormularIndex.Kennwort

                    case AntragsFormularEnum.Kennwort:
                        {
                            var kwform = ZertifikatBeantragen.AntragsFormulare[(int) ZertifikatBeantragen.FormularIndex].Formular as AntragKennwortForm;
                            if (kwform != null)
                            {
                                bool check = PruefeKennwort(kwform);
                                ZeigeFortschrittAn();
                                return check;
                            }
                            break;
                        }

                    #endregion

                    #region FormularIndex.Schluessel

                    // Passing the key page creates the key. ErzeugeSchluessel does the generation
                    // itself, so leaving this page has that side effect.
                    case AntragsFormularEnum.Schluessel:
                        {
                            var skform = ZertifikatBeantragen.AntragsFormulare[(int) ZertifikatBeantragen.FormularIndex].Formular as AntragSchluesselForm;
                            if (skform != null)
                            {
                                var check = ErzeugeSchluessel(skform);
                                ZeigeFortschrittAn();
                                return check;
                            }
                            break;
                        }

                    #endregion

                    #region FormularIndex.OstcVersenden

                    // Passing this page starts the actual transmission. The result is logged so
                    // that the outcome of VersendeSchluessel is recorded even when the page is
                    // then blocked.
                    case AntragsFormularEnum.OstcVersenden:
                        {
                            var osform = ZertifikatBeantragen.AntragsFormulare[(int) ZertifikatBeantragen.FormularIndex].Formular as AntragOstcSendenForm;
                            if (osform != null)
                            {
                                var check = VersendeSchluessel(osform);
                                FunktionenCore.ProgrammLogger.Info("VersendeSchluessel: {0}", check);
                                ZeigeFortschrittAn();
                                return check;
                            }
                            break;
                        }

                    #endregion

                    #region FormularIndex.VersandErfolgreich

                    // This is the one handled page that returns without calling
                    // ZeigeFortschrittAn.
                    case AntragsFormularEnum.VersandErfolgreich:
                        {
                            return true;
                        }

                    #endregion

                    #region FormularIndex.Sicherung

                    // The backup target is checked first. The certificate data is written only
                    // when that check passes, and both calls receive DialogModus.
                    case AntragsFormularEnum.Sicherung:
                        {
                            var dsform = ZertifikatBeantragen.AntragsFormulare[(int) ZertifikatBeantragen.FormularIndex].Formular as DatenSicherungForm;
                            if (dsform != null)
                            {
                                var check = PruefeDatenSicherung(dsform, DialogModus);
                                if (check)
                                {
                                    check = SichereZertifikatsDaten(dsform, DialogModus, ZertifikatBeantragen.Zertifikat);
                                }
                                ZeigeFortschrittAn();
                                return check;
                            }
                            break;
                        }

                    #endregion

                    #region FormularIndex.OstcBestaetigen

                    case AntragsFormularEnum.OstcBestaetigen:
                        {
                            var ocform = ZertifikatBeantragen.AntragsFormulare[(int) ZertifikatBeantragen.FormularIndex].Formular as AntragOstcBestaetigenForm;
                            if (ocform != null)
                            {
                                var check = BestaetigeZertifizierungsAntrag(ocform);
                                ZeigeFortschrittAn();
                                return check;
                            }
                            break;
                        }

                    #endregion

                    // Any FormularIndex value without a case above is treated as a programming
                    // error rather than as a failed check.
                    default:
                        {
                            throw new ArgumentOutOfRangeException();
                        }
                    }
                    // Reached only through one of the break statements, that is, when the form at
                    // the current position had an unexpected type.
                    return false;
                }

                /// <summary>
                /// Bestaetigt den Zertifizierungsantrag
                /// </summary>
                /// <param name="owner">Owner</param>
                /// <returns>Ergebnis</returns>
                private bool BestaetigeZertifizierungsAntrag(IWin32Window owner)
                {
                    // Runs four steps in order: confirm with OstcAnbindung, save the request, back
                    // up the certificate data and update registration. It stops at the first
                    // failure. Registration only runs when all earlier steps succeeded.
                    FunktionenCore.ProgrammLogger.Info("BestaetigeZertifizierungsAntrag");
                    var oa = new OstcAnbindung();
                    // On failure, err from the confirmation call is written to the request
                    // protocol as a failed AntragBestaetigt entry.
                    if (!oa.BestaetigeZertifizierungsAntrag(owner, ZertifikatBeantragen.Zertifikat, out string err))
                    {
                        ProtokolliereZertifizierungsAntrag(AktionEnum.AntragBestaetigt, ZertifikatBeantragen.Zertifikat, ZertifikatBeantragen.Guid, err, false);
                        return false;
                    }
                    if (!ZertifizierungsAntragSpeichern(owner, ZertifikatBeantragen.Zertifikat, out err))
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        ProtokolliereZertifizierungsAntrag(AktionEnum.AntragBestaetigt, ZertifikatBeantragen.Zertifikat, ZertifikatBeantragen.Guid, err, false);
                        // When saving fails, AntragBestaetigtAm on the in-memory request is set to
                        // null. Later code reading it then sees no confirmation date, even though
                        // the confirmation call succeeded.
                        ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AntragBestaetigtAm = null;
                        return false;
                    }
                    // The success entry is written before SichereZertifikatsDaten runs. A failing
                    // backup therefore returns false while the protocol already holds a successful
                    // AntragBestaetigt entry.
                    ProtokolliereZertifizierungsAntrag(AktionEnum.AntragBestaetigt, ZertifikatBeantragen.Zertifikat, ZertifikatBeantragen.Guid, string.Empty, true);
                    if (!SichereZertifikatsDaten(owner, DialogModus, ZertifikatBeantragen.Zertifikat))
                    {
                        return false;
                    }
                    // Called last and returns nothing. A registration problem is only logged and
                    // never changes the true result.
                    RegistrierungAntragBestaetigt();
                    return true;
                }

                /// <summary>
                /// Registrierung Antrag bestaetigt
                /// </summary>
                private void RegistrierungAntragBestaetigt()
                {
                    // Builds a RegistrierungCore from the configured certificate list, logger,
                    // variant-specific system directory and license number. It then refreshes
                    // registration data for the current request.
                    var ri = new RegistrierungCore(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                    {
                        Logger = FunktionenCore.ProgrammLogger,
                        SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante),
                        Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer
                    };
                    // A non-empty err stops the method after a warning.
                    // FunktionenCore.RegistrierDatum is then left unchanged and the server is not
                    // contacted.
                    ri.AktualisiereRegistrierDaten(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag, out var sr, out var nextTime, out var bksr, out var err);
                    if (!string.IsNullOrEmpty(err))
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        return;
                    }
                    // The next registration time from AktualisiereRegistrierDaten becomes the
                    // global RegistrierDatum before the server call, so it is kept even if that
                    // call fails.
                    FunktionenCore.RegistrierDatum = nextTime;
                    var ssa = new StammdatenServerAnbindung {ServerAnbindungIstNotwendig = true};
                    // The request bksr produced above is sent to the master-data server. The sr
                    // from the first call is overwritten by this call's response, and the second
                    // status output is discarded.
                    if (!ssa.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, bksr, out sr, out _, out err))
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        return;
                    }
                    // The stored StammdatenServerResponse is replaced only by a non-null response.
                    // A successful call that returns null keeps the previous value.
                    if (sr != null)
                    {
                        FunktionenCore.StammdatenServerResponse = sr;
                    }
                }

                /// <summary>
                /// Protokollierung des Zertifizierungsantrags
                /// </summary>
                /// <param name="aktion">Art der Aktion</param>
                /// <param name="aktivesZertifikat"><see cref="Zertifikat"/></param>
                /// <param name="guidDesProtokollEintrags">Aktuelle Guid fuer diese Protokollierung</param>
                /// <param name="information">Information</param>
                /// <param name="aktionErfolgreichAusgefuehrt">Aktionsstatus</param>
                private void ProtokolliereZertifizierungsAntrag(AktionEnum aktion, Zertifikat aktivesZertifikat, string guidDesProtokollEintrags, string information, bool aktionErfolgreichAusgefuehrt)
                {
                    // A new AntragProtokollieren is created for each entry, so no protocol state
                    // is kept between calls from this class.
                    var ap = new AntragProtokollieren();
                    ap.ProtokolliereZertifizierungsAntrag(aktion, aktivesZertifikat, guidDesProtokollEintrags, information, aktionErfolgreichAusgefuehrt);
                }

                /// <summary>
                /// Versendet den Schluessel an den OSTC
                /// </summary>
                /// <param name="antragOstcForm"><see cref="AntragOstcSendenForm"/></param>
                /// <returns>True, wenn der Schluessel an den OSTC erfolgreich gesendet wurde, ansonsten False</returns>
                private bool VersendeSchluessel(AntragOstcSendenForm antragOstcForm)
                {
                    // Sends the request, prints it when needed, saves it, writes the protocol and
                    // updates registration. Each failure returns false; some failures also update
                    // lblInfo so the page tells the user what is still open.
                    FunktionenCore.ProgrammLogger.Info("VersendeSchluessel");

                    string err;
                    // The request is only transmitted when it was not already sent by the
                    // alternative route and no AuftragsNummer exists yet. For example, a second
                    // pass after a successful send has an AuftragsNummer, so it skips sending and
                    // goes straight to printing and saving.
                    if (!ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt && string.IsNullOrEmpty(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AuftragsNummer))
                    {
                        // The proxy button is shown only while a direct transmission is possible.
                        // It is hidden in the else branch below.
                        antragOstcForm.cmdProxy.Visible = true;
                        // Zertifizierungsantrag versenden
                        if (!VersendeAntragAnOstc(antragOstcForm, out bool uebertragenAnOstCAbsturzFrueh))
                        {
                            // When the send fails and uebertragenAnOstCAbsturzFrueh is false, no
                            // fallback is offered and the page fails.
                            if (!uebertragenAnOstCAbsturzFrueh) return false;
                            // Outside dialog mode no question can be asked, so a failed send ends
                            // here without any alternative.
                            if (!DialogModus) return false;
                            // Ersatz-Uebertragungsverfahren
                            if (SendeImFehlerfallAlternativ())
                            {
                                // Frage an Benutzer, ob alternatives Verfahren genutzt werden soll
                                string ersatzverfahren = string.Format(StringHelper.FormatProvider, "Sie können die Zertifizierungsanfrage alternativ auch per E-Mail übertragen. Führen Sie diese Alternative nur in Absprache mit Ihrem Softwarehaus aus!{0}{1}{1}Wollen Sie die Zertifizierungsanfrage per E-Mail übertragen?", 
                                    ZertifikatBeantragen.FolgeAntrag ? string.Format(StringHelper.FormatProvider, "{0}{0}Beachten Sie, dass bei Nutzung dieser Übertragungsalternative dieser Folgeantrag aufgrund des " 
                                        + "Mehraufwands bei der Auftragsbearbeitung wie ein Neuantrag behandelt wird und daher die gleichen Kosten, wie bei einem Neuantrag entstehen!",
                                        Environment.NewLine) : string.Empty, Environment.NewLine);
                                // The e-mail alternative needs explicit agreement: the default
                                // button is No, and answering No fails the page. For a follow-up
                                // request the text gets an extra paragraph on the cost of using
                                // this route.
                                if (MsgBox.Show(antragOstcForm, MessageBoxIcon.Question, ersatzverfahren, FunktionenCore.ProgrammTitel,
                                    TaskDialogCommonIcon.Information, "Zertifizierungsanfrage per E-Mail senden", ersatzverfahren,
                                    MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
                                {
                                    return false;
                                }
                                // If the alternative send fails, the flags below stay unset, so a
                                // retry offers the fallback again.
                                if (!SendeZertifizierungsAnfrageAlternativ(antragOstcForm)) return false;
                                FunktionenCore.ProgrammLogger.Info("Zertifizierungsanfrage alternativ versandt");
                                // Marking the alternative send makes later passes skip
                                // transmission (see the check above). It also forces printing and
                                // selects AntragErstellt instead of FolgeantragErstellt in the
                                // protocol.
                                ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt = true;
                                // The confirmation date is set locally at the time of the
                                // alternative send, because no confirmation call is made for this
                                // route.
                                ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AntragBestaetigtAm = DateTime.Now;
                            }
                            else
                            {
                                // ohne Ersatz-Uebertragungsverfahren

                                if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.ClientSetupFtp)
                                {
                                    // With no fallback available, only the ClientSetupFtp variant
                                    // explains that the request must be cancelled and another
                                    // transfer method configured. The message uses the same
                                    // follow-up cost note as the question above.
                                    string ersatzverfahrenInfo = string.Format(StringHelper.FormatProvider, "Sie können die Zertifizierungsanfrage alternativ auch per E-Mail übertragen. Führen Sie diese Alternative nur in Absprache mit Ihrem Softwarehaus aus!{0}{1}{1}" +
                                        "Um die  Zertifizierungsanfrage per E-Mail zu versenden, müssen Sie den aktuellen Vorgang abbrechen und eine alternative Versandart konfigurieren!",
                                        ZertifikatBeantragen.FolgeAntrag ? string.Format(StringHelper.FormatProvider, "{0}{0}Beachten Sie, dass bei Nutzung dieser Übertragungsalternative dieser Folgeantrag aufgrund des Mehraufwands " +
                                            "bei der Auftragsbearbeitung wie ein Neuantrag behandelt wird und daher die gleichen Kosten, wie bei einem Neuantrag entstehen!",
                                            Environment.NewLine) : string.Empty, Environment.NewLine);
                                    MsgBox.Show(antragOstcForm, MessageBoxIcon.Information, ersatzverfahrenInfo, FunktionenCore.ProgrammTitel,
                                    TaskDialogCommonIcon.Information, "Zertifizierungsanfrage per E-Mail senden", ersatzverfahrenInfo);

                                    return false;
                                }

                                // Every other variant fails silently when no alternative procedure
                                // exists.
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // Nothing is sent on this path, so the proxy setting is not offered.
                        antragOstcForm.cmdProxy.Visible = false;
                    }

                    // bei Folgeantrag soll sofort der Zertifizierungsantrag gedruckt werden
                    // bzw. wir übertragen den Vollantrag alternativ, dann soll er auch gedruckt werden

                    if (!ZertifikatBeantragen.FolgeAntrag || ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt)
                    {
                        // Printing runs for a full request, and for a follow-up request only when
                        // it went by the alternative route. Example: FolgeAntrag true and not sent
                        // alternatively skips printing; FolgeAntrag true and sent alternatively
                        // prints.
                        if (!ZertifizierungsAntragDrucken(antragOstcForm, false, out err))
                        {
                            FunktionenCore.ProgrammLogger.Warn(err);
                            // The protocol action is FolgeantragErstellt only for a follow-up
                            // request sent the normal way; every other case logs AntragErstellt.
                            // On a print failure a failed entry is written with the print error.
                            ProtokolliereZertifizierungsAntrag(ZertifikatBeantragen.FolgeAntrag && !ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt ? AktionEnum.FolgeantragErstellt : AktionEnum.AntragErstellt, ZertifikatBeantragen.Zertifikat, ZertifikatBeantragen.Guid, err, false);
                            // The label is rebuilt to say the request was transmitted but printing
                            // and saving are still open. The method then returns false, so
                            // PruefeFormular reports the page as not passed.
                            antragOstcForm.lblInfo.Text = "<b>Zertifizierungsantrag drucken und Zertifizierungsdaten speichern</b><br><br>";
                            antragOstcForm.lblInfo.Text += "Ihre Zertifizierungsanfrage wurde erfolgreich an das SOLRATIA Trust Center übertragen!</b><br>";
                            antragOstcForm.lblInfo.Text += "Ihr Zertifizierungsantrag muss noch gedruckt und Ihre Zertifizierungsdaten gespeichert werden.<br><br>";
                            antragOstcForm.lblInfo.Text += "Wählen Sie jetzt <b>\"Weiter\"</b> aus, um dies zu tun.";
                            return false;
                        }
                    }

                    // Saving uses the same failure handling as printing: a warning, a failed
                    // protocol entry with the same action choice, and the same hint text in
                    // lblInfo.
                    if (!ZertifizierungsAntragSpeichern(antragOstcForm, ZertifikatBeantragen.Zertifikat, out err))
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        ProtokolliereZertifizierungsAntrag(ZertifikatBeantragen.FolgeAntrag && !ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt ? AktionEnum.FolgeantragErstellt : AktionEnum.AntragErstellt, ZertifikatBeantragen.Zertifikat, ZertifikatBeantragen.Guid, err, false);
                        antragOstcForm.lblInfo.Text = "<b>Zertifizierungsantrag drucken und Zertifizierungsdaten speichern</b><br><br>";
                        antragOstcForm.lblInfo.Text += "Ihre Zertifizierungsanfrage wurde erfolgreich an das SOLRATIA Trust Center übertragen!</b><br>";
                        antragOstcForm.lblInfo.Text += "Ihr Zertifizierungsantrag muss noch gedruckt und Ihre Zertifizierungsdaten gespeichert werden.<br><br>";
                        antragOstcForm.lblInfo.Text += "Wählen Sie jetzt <b>\"Weiter\"</b> aus, um dies zu tun.";
                        return false;
                    }
                    // Only after printing and saving succeeded is a success entry written with an
                    // empty information text. Registration follows, and its problems are only
                    // logged.
                    ProtokolliereZertifizierungsAntrag(ZertifikatBeantragen.FolgeAntrag && !ZertifikatBeantragen.ZertifizierungsAnfrageAlternativVersandt ? AktionEnum.FolgeantragErstellt : AktionEnum.AntragErstellt, ZertifikatBeantragen.Zertifikat, ZertifikatBeantragen.Guid, string.Empty, true);
                    // Registrierung Antrag gestellt
                    RegistrierungAntragGestellt();

                    return true;
                }

                /// <summary>
                /// Prueft, ob im Fehlerfall ein alternatives Verfahren gefunden wird.
                /// </summary>
                /// <returns>true, wenn im Fehlerfall ein alternatives Verfahren zur Verfuegung steht, false wenn kein alternatives Verfahren zur
                /// Verfuegung steht.</returns>
                private bool SendeImFehlerfallAlternativ()
                {
                    // A flag that is already set is kept, together with whatever Ersatzverfahren
                    // settings exist. They are not rebuilt from the current transfer method.
                    if (ZertifikatBeantragen.SendeImFehlerfallAlternativ) return true;

                    // The fallback depends on the configured transfer method. SMTP and MAPI reuse
                    // the certificate's own mail settings; directory output needs no extra
                    // settings.
                    switch (ZertifikatBeantragen.Zertifikat.UebertragungsArt)
                    {
                        case UebertragungsArtEnum.Smtp:
                            {
                                // The Smtp substitute settings are built from CloneManager.Clone
                                // results of the certificate's SmtpEinstellungen.
                                // SendeZertifizierungsAnfragePerSmtp later reads
                                // ErsatzverfahrenSmtpEinstellungen.
                                ZertifikatBeantragen.SendeImFehlerfallAlternativ = true;
                                ZertifikatBeantragen.ErsatzverfahrenSmtp = true;
                                ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen = new Smtp { Einstellungen = Helper.CloneManager.Clone(ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen), Kommunikation = Helper.CloneManager.Clone(ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Kommunikation) };
                                break;
                            }
                        case UebertragungsArtEnum.Mapi:
                            {
                                ZertifikatBeantragen.SendeImFehlerfallAlternativ = true;
                                ZertifikatBeantragen.ErsatzverfahrenMapi = true;
                                ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen = new Mapi { Einstellungen = Helper.CloneManager.Clone(ZertifikatBeantragen.Zertifikat.MapiEinstellungen.Einstellungen), Kommunikation = Helper.CloneManager.Clone(ZertifikatBeantragen.Zertifikat.MapiEinstellungen.Kommunikation) };
                                break;
                            }
                        // Only the flag is set here. SendeZertifizierungsAnfrageAlternativ picks
                        // the directory route by checking UebertragungsArt, not by an
                        // Ersatzverfahren flag.
                        case UebertragungsArtEnum.VerzeichnisAusgabe:
                            {
                                ZertifikatBeantragen.SendeImFehlerfallAlternativ = true;
                                break;
                            }
                        default:
                            {
                                return ZertifikatBeantragen.SendeImFehlerfallAlternativ;
                            }
                    }
                    // Returns true for the three cases above, because each of them has just set
                    // the flag.
                    return ZertifikatBeantragen.SendeImFehlerfallAlternativ;
                }

                /// <summary>
                /// Registrierung Antrag gestellt
                /// </summary>
                private void RegistrierungAntragGestellt()
                {
                    // Runs the same registration steps as RegistrierungAntragBestaetigt. This
                    // variant keeps the server's second status output in bksrError.
                    var ri = new RegistrierungCore(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                    {
                        Logger = FunktionenCore.ProgrammLogger,
                        SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante),
                        Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer
                    };
                    // A non-empty err stops the method before RegistrierDatum or the server
                    // response is touched.
                    ri.AktualisiereRegistrierDaten(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag, out var sr, out var nextTime, out var bksr, out var err);
                    if (!string.IsNullOrEmpty(err))
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        return;
                    }
                    FunktionenCore.RegistrierDatum = nextTime;
                    var ssa = new StammdatenServerAnbindung {ServerAnbindungIstNotwendig = true};
                    // A failed server request is only logged. The caller's result does not depend
                    // on it.
                    if (!ssa.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, bksr, out sr, out bool bksrError, out err))
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        return;
                    }
                    if(sr != null)
                    {
                        FunktionenCore.StammdatenServerResponse = sr;
                    }
                }

                /// <summary>
                /// Sendet die Zertifizierungsanfrage alternativ falls der regulaere Versand nicht funktioniert
                /// </summary>
                /// <param name="owner">Fenster-Handle</param>
                /// <returns>True bei Erfolg, ansonsten false</returns>
                private bool SendeZertifizierungsAnfrageAlternativ(IWin32Window owner)
                {
                    // Builds the attachment path, subject and body once, then sends them by the
                    // first matching route. SMTP is checked first, then MAPI, then directory
                    // output.
                    FunktionenCore.ProgrammLogger.Info("SendeZertifizierungsAnfrageAlternativ");
                    string err;
                    // The attachment is ZertifikatsVerzeichnis\CertReqs\<first eight characters of
                    // Id>.p10. For example, Id "ab12cd34ef56" gives ab12cd34.p10. Substring(0, 8)
                    // throws if Id is shorter than eight characters.
                    string zertifizierungsAntragsDatei = ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis;

                    zertifizierungsAntragsDatei = Path.Combine(zertifizierungsAntragsDatei, "CertReqs");
                    zertifizierungsAntragsDatei = Path.Combine(zertifizierungsAntragsDatei, string.Format(StringHelper.FormatProvider, "{0}.p10", ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id.Substring(0, 8)));
                    // The subject contains the full Id followed by a space. The body holds only
                    // the request's HashCode followed by a space.
                    string betreff = string.Format(StringHelper.FormatProvider, "Zertifizierungsanfrage für {0} ", ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id);
                    string nachrichtenText = string.Format(StringHelper.FormatProvider, "{0} ", ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.HashCode);
                    string emailAdresse = ZertifikatBeantragen.Zertifikat.TrustCenter.EmailAdresse.Adresse;
                    // A route that fails falls through to the common error handling at the end,
                    // with err set by that route.
                    if (ZertifikatBeantragen.ErsatzverfahrenSmtp)
                    {
                        FunktionenCore.ProgrammLogger.Info("per SMTP");
                        if (SendeZertifizierungsAnfragePerSmtp(emailAdresse, betreff, nachrichtenText, zertifizierungsAntragsDatei, out err))
                        {
                            MsgBox.Show(owner, MessageBoxIcon.Information,
                                "Die Zertifizierungsanfrage wurde erfolgreich per E-Mail übertragen!",
                                FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage per E-Mail übertragen",
                                "Die Zertifizierungsanfrage wurde erfolgreich per E-Mail übertragen!");
                            return true;
                        }
                    }
                    else if (ZertifikatBeantragen.ErsatzverfahrenMapi)
                    {
                        FunktionenCore.ProgrammLogger.Info("per MAPI");
                        if (SendeZertifizierungsAnfragePerMapi(emailAdresse, betreff, nachrichtenText, zertifizierungsAntragsDatei, out err))
                        {
                            MsgBox.Show(owner, MessageBoxIcon.Information,
                                "Die Zertifizierungsanfrage wurde erfolgreich per E-Mail übertragen!",
                                FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage per E-Mail übertragen",
                                "Die Zertifizierungsanfrage wurde erfolgreich per E-Mail übertragen!");
                            return true;
                        }
                    }
                    else if (ZertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungsArtEnum.VerzeichnisAusgabe)
                    {
                        // Directory output also returns a directory path. On success it is shown
                        // in a modal hint dialog instead of a success message box.
                        FunktionenCore.ProgrammLogger.Info("per VerzeichnisAusgabe");
                        if (SendeZertifizierungsAnfragePerVerzeichnisAusgabe(emailAdresse, betreff, nachrichtenText, zertifizierungsAntragsDatei, out string eilVerzeichnis, out err))
                        {
                            ZeigeVerzeichnisAusgabeHinweisAn(owner, eilVerzeichnis);
                            return true;
                        }
                    }
                    else
                    {
                        // Reached when no route is set up. This message is shown even outside
                        // dialog mode, unlike the send errors below.
                        FunktionenCore.ProgrammLogger.Warn("Es ist kein Ersatzverfahren konfiguriert!");
                        MsgBox.Show(owner, MessageBoxIcon.Information, "Es ist kein Ersatzverfahren konfiguriert!",
                            FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                            "Übertragen der Zertifizierungsanfrage per E-Mail nicht möglich", "Es ist kein Ersatzverfahren konfiguriert!");
                        return false;
                    }
                    // Shared failure path for the three routes: a warning is always logged, and
                    // the error is shown to the user only in dialog mode.
                    FunktionenCore.ProgrammLogger.Warn(err);
                    if (DialogModus)
                    {
                        MsgBox.Show(owner, MessageBoxIcon.Information, err, FunktionenCore.ProgrammTitel,
                            TaskDialogCommonIcon.Information, "Übertragen der Zertifizierungsanfrage per E-Mail nicht möglich", err);
                    }
                    return false;
                }

                /// <summary>
                /// Zeigt die VerzeichnisAusgabe Hinweisform an
                /// </summary>
                /// <param name="owner">Fenster-Handle</param>
                /// <param name="hinweis">Hinweis Text</param>
                private void ZeigeVerzeichnisAusgabeHinweisAn(IWin32Window owner, string hinweis)
                {
                    // The hint text goes into the form's lblInfo. ShowDialog blocks until the user
                    // closes the dialog, so the caller continues afterwards.
                    var verzeichnisAusgabeHinweisForm = new VerzeichnisAusgabeHinweisForm
                    {
                        lblInfo = { Text = hinweis }
                    };
                    verzeichnisAusgabeHinweisForm.ShowDialog(owner);
                }

                /// <summary>
                /// Versendet die Zertifizierungsanfrage per Smtp
                /// </summary>
                /// <param name="emailAdresse">Zielemailadresse</param>
                /// <param name="betreff">Betreff</param>
                /// <param name="nachrichtenText">Nachrichtentext</param>
                /// <param name="zertifizierungsAntragsDatei">Zertifizierungsantrag.p10 Datei</param>
                /// <param name="err">Fehlermeldung bei Fehlschlag</param>
                /// <returns>True bei Erfolg, False im Fehlerfall</returns>
                private bool SendeZertifizierungsAnfragePerSmtp(string emailAdresse, string betreff, string nachrichtenText,
                    string zertifizierungsAntragsDatei, out string err)
                {
                    // Builds a new Smtp from CloneManager.Clone results of
                    // ErsatzverfahrenSmtpEinstellungen. It then sets session logging, recipient,
                    // blind copies, subject, body and attachment before sending.
                    var smtp = new Smtp
                    {
                        Einstellungen = Helper.CloneManager.Clone(ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen),
                        Kommunikation = Helper.CloneManager.Clone(ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Kommunikation)
                    };
                    // Session logging is on only when the program logger has debug or trace
                    // enabled. The log file then goes to the configured protocol directory with a
                    // UTC timestamp in its name; otherwise LogFile is set to an empty string.
                    smtp.Kommunikation.Logging = FunktionenCore.ProgrammLogger.IsDebugEnabled || FunktionenCore.ProgrammLogger.IsTraceEnabled;
                    smtp.Kommunikation.LogFile = smtp.Kommunikation.Logging ?
                        Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, string.Format(StringHelper.FormatProvider, "smtpSession_{0}.log", Helper.UtcDatumFuerDateiname(DateTime.Now)))
                        : string.Empty;
                    // The configured recipient is replaced by the address passed in, so the
                    // message goes to that address.
                    smtp.Kommunikation.EmpfaengerEmailAdresse.Adresse = emailAdresse;
                    // Blind copies are added only when the global option is on. Otherwise whatever
                    // BlindkopienEmpfaenger the cloned settings hold stays as it is.
                    if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden)
                    {
                        smtp.Kommunikation.BlindkopienEmpfaenger = Helper.CloneManager.Clone(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger);
                    }
                    smtp.Kommunikation.Email.Betreff = betreff;
                    smtp.Kommunikation.Email.Nachrichtentext = nachrichtenText;
                    // The attachment list is cleared first, so exactly one file, the .p10 request,
                    // is attached whatever the settings held before.
                    smtp.Kommunikation.Email.Dateianlagen.Clear();
                    smtp.Kommunikation.Email.Dateianlagen.Add(zertifizierungsAntragsDatei);
                    // On failure the mail error is prefixed with a message that the request could
                    // not be sent by e-mail, and that text becomes err.
                    if (!smtp.SendeEmail(out err))
                    {
                        err = string.Format(StringHelper.FormatProvider, "Die Zertifizierungsanfrage konnte nicht per E-Mail übertragen werden! {0}", err);
                        return false;
                    }
                    return true;
                }

                /// <summary>
                /// Sendet die Zertifizierungsanfrage per Mapi
                /// </summary>
                /// <param name="emailAdresse">Zielemailadresse</param>
                /// <param name="betreff">Betreff</param>
                /// <param name="nachrichtenText">Nachrichtentext</param>
                /// <param name="zertifizierungsAntragsDatei">Zertifizierungsantrag.p10 Datei</param>
                /// <param name="err">Fehlermeldung bei Fehlschlag</param>
                /// <returns>True bei Erfolg, False im Fehlerfall</returns>
                private bool SendeZertifizierungsAnfragePerMapi(string emailAdresse, string betreff, string nachrichtenText,
                    string zertifizierungsAntragsDatei, out string err)
                {
                    // Follows the SMTP steps using ErsatzverfahrenMapiEinstellungen, but sets no
                    // session logging.
                    var mapi = new Mapi
                    {
                        Einstellungen = Helper.CloneManager.Clone(ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen.Einstellungen),
                        Kommunikation = Helper.CloneManager.Clone(ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen.Kommunikation)
                    };
                    // Recipient, optional blind copies, subject and body are set as in the SMTP
                    // route.
                    mapi.Kommunikation.EmpfaengerEmailAdresse.Adresse = emailAdresse;
                    if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden)
                    {
                        mapi.Kommunikation.BlindkopienEmpfaenger = Helper.CloneManager.Clone(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger);
                    }
                    mapi.Kommunikation.Email.Betreff = betreff;
                    mapi.Kommunikation.Email.Nachrichtentext = nachrichtenText;
                    // Clearing the list before adding the .p10 file leaves it as the only
                    // attachment.
                    mapi.Kommunikation.Email.Dateianlagen.Clear();
                    mapi.Kommunikation.Email.Dateianlagen.Add(zertifizierungsAntragsDatei);
                    // The MAPI error is wrapped in the same prefixed message as the SMTP route, so
                    // callers can show either one the same way.
                    if (!mapi.SendeEmail(out err))
                    {
                        err = string.Format(StringHelper.FormatProvider, "Die Zertifizierungsanfrage konnte nicht per E-Mail übertragen werden! {0}", err);
                        return false;
                    }
                    return true;
                }
            }
        }

        #endregion
    }
}
