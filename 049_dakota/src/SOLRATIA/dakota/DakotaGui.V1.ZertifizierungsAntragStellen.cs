/*
 * Runs the certificate request workflow and also opens the list of returned insurance numbers.
 * ZertifizierungsAntragStellen first checks the registration, and for an unregistered install it
 * asks the master data server about the licence. It then builds a ZertifikatBeantragen object from
 * program defaults, fills empty fields from a source (the user data file or an existing
 * certificate) through TrageWerteVonQuelleEin, and registers one wizard form per request section.
 * The request is then either validated silently or shown in the assistant dialog, and the dialog
 * result becomes a LeaveGuiErrorCode. If the wizard is not completed, any certificate directory it
 * created is deleted. Global state in FunktionenCore, such as the program arguments and the stored
 * server response, is read and in places overwritten along the way.
 */
using C1.Win.C1Ribbon;
using C1.Win.C1Win7Pack;

using Solratia.dakota.Enumeration;
using Solratia.dakota.Helper;
using Solratia.Common.Datentypen;
using Solratia.StammdatenServer;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Solratia.dakota.Datentypen;
using Solratia.StammdatenServer.Core;

using Registrierung = Solratia.dakota.Registrierung.Registrierung;
using IO = System.IO;

namespace Solratia.dakota
{
    public partial class DakotaGui
    {
        /// <summary>
        ///     Die Klasse enthält die Methoden zum Beantragen und Freischalten eines Zertifikates.
        /// </summary>
        public partial class ZertifizierungsAntrag
        {
            /// <summary>
            ///     Die Methode beantragt ein neues Zertifikat
            /// </summary>
            /// <param name="bezeichnungDesZertifikats">Die Bezeichnung des Zertifikates</param>
            /// <param name="zertifikatsQuelle"></param>
            /// <returns>Der Rückgabecode</returns>
            public int ZertifizierungsAntragStellen(string bezeichnungDesZertifikats, Zertifikat zertifikatsQuelle)
            {
                // Entry log line, paired with the exit log lines before each return so a run can
                // be traced from start to end.
                FunktionenCore.ProgrammLogger.Info(nameof(ZertifizierungsAntragStellen) + ": start");

                // Falls wir nicht registriert sind, überprüfen wir die Registrierung
                Registrierung registrierung = new Registrierung();
                // Only an unregistered install contacts the master data server; a registered one
                // goes straight to building the request.
                bool istRegistriert = registrierung.IstRegistriert();

                // Falls wir nicht registriert sind, überprüfen wir die Registrierung
                if (istRegistriert == false)
                {
                    // Fehlermeldung
                    string errStr;

                    // Wir fragen den Stammdatenserver
                    StammdatenServerAnbindung stammdatenServerAnbindung = new StammdatenServerAnbindung { ServerAnbindungIstNotwendig = true };

                    // Übergabe des Registrierungsdateinamens mit Pfad
                    string registrierungsXmlDatennamePfad = IO.Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");

                    // The request sends the path of Registrierung.xml in the system directory. A
                    // failed call is only logged, and the warning box appears only in dialog mode.
                    // The out response is still checked below, so a response returned with a
                    // failure can still stop the request.
                    if (stammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, registrierungsXmlDatennamePfad, out var stammdatenServerResponse, out bool serverAnfrageGelaufen, out errStr) == false)
                    {
                        FunktionenCore.ProgrammLogger.Warn(errStr);
                        if (FunktionenCore.ProgrammArgumente.DialogModus)
                        {
                            MsgBox.Show(errStr, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Zertifikat beantragen", errStr);
                        }
                    }
                    else if (stammdatenServerResponse != null)
                    {
                        // The response is stored globally only when the call succeeded and
                        // returned an object; a null response leaves any earlier stored value in
                        // place.
                        FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
                    }

                    // Four licence results stop the request. Any other result, and a null
                    // response, let it go on unregistered.
                    if (stammdatenServerResponse != null && (stammdatenServerResponse.LizenzPruefung == LicenceValidationResult.InvalidReaction
                                                             || stammdatenServerResponse.LizenzPruefung == LicenceValidationResult.InvalidClientId
                                                             || stammdatenServerResponse.LizenzPruefung == LicenceValidationResult.InvalidLicence
                                                             || stammdatenServerResponse.LizenzPruefung == LicenceValidationResult.InvalidOperatingSys))
                    {
                        FunktionenCore.ProgrammLogger.Info(
                            nameof(ZertifizierungsAntragStellen) + ": Die Lizenz ist: {0}",
                            stammdatenServerResponse.LizenzPruefung);

                        // The licence problem is logged with its enum value, and the caller gets
                        // the registration error code instead of a wizard.
                        return (int)LeaveGuiErrorCode.Registrierung;
                    }
                }

                // The request starts from program defaults. Variant AZ transmits over Ostc and
                // every other variant by email. ZertifikatKopieGueltigBis stays null when no
                // source certificate is given, because of the null-conditional access.
                ZertifikatBeantragen zertifikatBeantragen = new ZertifikatBeantragen
                {
                    ErsatzverfahrenSmtpEinstellungen = new Smtp(),
                    ErsatzverfahrenMapiEinstellungen = new Mapi(),
                    Zertifikat = new Zertifikat(FunktionenCore.Konfiguration)
                    {
                        Bezeichnung = bezeichnungDesZertifikats,
                        KontaktEmailAdresse = new EmailAdresse(),
                        UebertragungsArt = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.AZ
                            ? UebertragungCore.TransmissionType.Ostc
                            : UebertragungCore.TransmissionType.Email,
                        LizenzNummer = FunktionenCore.KonfigurationGesamt.Lizenznummer,
                        ProxyKonfiguration = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration
                    },
                    AntragsFormulare = new List<AntragsFormular>(),
                    ZertifikatKopieGueltigBis = zertifikatsQuelle?.Antrag.ZertifikatGueltigBis
                };

                // Das Verschlüsselungsverfahren des Programms (wird daraus übernommen)
                zertifikatBeantragen.Zertifikat.Antrag.VerschluesselungsVerfahren = FunktionenCore.Crypt.VerschluesselungsVerfahren;

                // For email transmission the request needs SMTP settings, so they are created when
                // missing. The connection attempt count starts at 1, but TrageWerteVonQuelleEin
                // overwrites it with the source's value when the source has SMTP settings.
                if (zertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungCore.TransmissionType.Email)
                {
                    if (zertifikatBeantragen.Zertifikat.SmtpEinstellungen == null)
                    {
                        zertifikatBeantragen.Zertifikat.SmtpEinstellungen = new Smtp();
                    }

                    zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche = 1;
                }

                // Die Standard-Testadresse
                zertifikatBeantragen.Zertifikat.TestEmailAdresse.Adresse = FunktionenCore.KonfigurationGesamt.DefaultWerte.TestEmailAdresse.Adresse;

                // Die TrustCenterName vorbesetzen
                List<TrustCenterEintrag> trustCenterEintraege = FunktionenCore.KonfigurationGesamt.DefaultWerte.TrustCenterEintraege.Where(trustCenterEintrag => trustCenterEintrag.Verschluesselungsart == Crypt.EncryptionType.Encrypt).Where(trustCenterEintrag => trustCenterEintrag.TrustCenterNameFuerZertifizierungAntrag).ToList();

                // Only encrypting trust center entries flagged for certificate requests qualify,
                // and the first one in configuration order wins. With no match, TrustCenterName
                // keeps whatever the new Zertifikat started with.
                if (trustCenterEintraege.Count > 0)
                {
                    zertifikatBeantragen.Zertifikat.TrustCenterName = trustCenterEintraege[0].TrustCenterName;
                }

                // Die TransferCenter vorbesetzen
                zertifikatBeantragen.Zertifikat.TrustCenter.Id = FunktionenCore.KonfigurationGesamt.DefaultWerte.TrustCenter.Id;

                // These trust center defaults are set before the source values are merged. Because
                // the merge keeps non-blank request values, the source only fills these fields
                // where the defaults are blank.
                zertifikatBeantragen.Zertifikat.TrustCenter.EmailAdresse.Adresse = FunktionenCore.KonfigurationGesamt.DefaultWerte.TrustCenter.EmailAdresse.Adresse;

                // Auf die Einträge in der anwender.dat
                if (string.IsNullOrWhiteSpace(FunktionenCore.ProgrammArgumente.AnwenderDatDatei) == false)
                {
                    // A user data file takes precedence over zertifikatsQuelle, which is then
                    // ignored. The flag has to be set before the merge because
                    // TrageWerteVonQuelleEin branches on DatenVonAnwenderDat.
                    zertifikatBeantragen.DatenVonAnwenderDat = true;

                    // Von der AnwenderDat die Daten kopieren und in alle Felder die Eigennamen eintragen
                    if (TrageWerteVonQuelleEin(ref zertifikatBeantragen, FunktionenCore.KonfigurationGesamt.AnwenderDaten.Zertifikat, out var errStr) == false)
                    {
                        FunktionenCore.ProgrammLogger.Warn(errStr);

                        // A failed merge aborts before any form is created, so nothing here needs
                        // disposing.
                        return (int)LeaveGuiErrorCode.ParameterFehler;
                    }
                }
                else if (zertifikatsQuelle != null)
                {
                    // Marks the request as based on an existing certificate. The merge then keeps
                    // non-blank request values and does not copy the request password.
                    zertifikatBeantragen.DatenVonZertifikat = true;

                    // Von der AnwenderDat die Daten kopieren und in alle Felder die Eigennamen eintragen
                    if (TrageWerteVonQuelleEin(ref zertifikatBeantragen, zertifikatsQuelle, out var errStr) == false)
                    {
                        FunktionenCore.ProgrammLogger.Warn(errStr);

                        return (int)LeaveGuiErrorCode.ParameterFehler;
                    }
                }

                // AntragsDaten is created before the forms because several forms receive its
                // methods as callbacks.
                AntragsDaten antragsDaten = new AntragsDaten(zertifikatBeantragen);

                // Hier fügen wir die einzelnen Views ein!
                zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new Views.AntragIntroForm(), Index = RequestSection.Intro });
                // The Add order must follow the numeric order of RequestSection, because the
                // silent loop below uses (int)section as the list index. Only the second entry
                // depends on the variant: AZ gets the Ostc form and every other variant gets the
                // email form.
                zertifikatBeantragen.AntragsFormulare.Add(FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.AZ ? new AntragsFormular { Formular = new Views.VersandArtAgForm(), Index = RequestSection.VersandArtAuswaehlen } : new AntragsFormular { Formular = new Views.VersandArtLeForm(), Index = RequestSection.VersandArtAuswaehlen });
                // Entries with a null Formular keep their slot so the indices stay aligned, and
                // they are skipped by the silent loop and by disposal.
                zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = null, Index = RequestSection.VersandArtKonfigurieren });
                zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = null, Index = RequestSection.ErsatzVerfahrenKonfigurieren });
                // For a follow-up request the portal and process registration sections get no form
                // and are skipped.
                zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = zertifikatBeantragen.IsFolgeAntrag ? null : new Views.AntragRegistrierungPortal(), Index = RequestSection.RegistrierungPortal });
                zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = zertifikatBeantragen.IsFolgeAntrag ? null : new Views.AntragRegistrierungVorgang(), Index = RequestSection.RegistrierungVorgang });
                zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new Views.AntragFirmaForm(), Index = RequestSection.Firma });
                zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new Views.AntragAnsprechpartnerForm(), Index = RequestSection.AnsprechPartner });
                zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new Views.AntragKennwortForm(), Index = RequestSection.Kennwort });
                zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new Views.AntragZusammenFassungForm(), Index = RequestSection.ZusammenFassung });
                zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new Views.AntragSchluesselForm(), Index = RequestSection.Schluessel });
                // The Ostc send and confirm forms get the proxy fill method of AntragsDaten as a
                // callback.
                zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new Views.AntragOstcSendenForm(antragsDaten.FuelleProxyAntrag), Index = RequestSection.OstcVersenden });
                zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new Views.AntragVersandErfolgreichForm(), Index = RequestSection.VersandErfolgreich });
                // The backup form is given the AntragsDaten handler for changes to the backup
                // directory text.
                zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new Views.DatenSicherungForm(antragsDaten.SicherungsVerzeichnisTextChangedAntrag), Index = RequestSection.Sicherung });
                zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new Views.AntragOstcBestaetigenForm(antragsDaten.FuelleProxyAntrag), Index = RequestSection.OstcBestaetigen });
                // Fertig is the last slot, so the silent loop ends after checking it.
                zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new Views.AntragFertigForm(), Index = RequestSection.Fertig });

                // The wizard starts at Intro, and the silent loop starts one section after it.
                zertifikatBeantragen.FormularIndex = RequestSection.Intro;

                // The assistant form is created only after the form list is complete, because it
                // works on the same AntragsDaten.
                antragsDaten.AssistentFormular = new Views.AssistentForm(antragsDaten);

                // Falls die Parameter von der AnwenderDat kommt, wird der Antrag erst gar nicht aufgerufen, sondern direkt an die Stelle gesprungen,
                // an der das Passwort eingetragen werden soll
                if (zertifikatBeantragen.DatenVonAnwenderDat && FunktionenCore.KonfigurationGesamt.AnwenderDaten.DialogModus == false)
                {
                    // The silent pass runs only when the data came from the user data file and
                    // that file turned dialog mode off.
                    antragsDaten.DialogModus = false;

                    // Springe an die letzte Stelle, wo ein Formular konfiguriert ist!
                    for (RequestSection i = zertifikatBeantragen.FormularIndex + 1; (int)i < zertifikatBeantragen.AntragsFormulare.Count; i++)
                    {
                        // Falls die Daten nicht angezeigt werden, gehen wir weiter!
                        if (zertifikatBeantragen.AntragsFormulare[(int)i].Formular == null)
                        {
                            // Sections without a form, such as VersandArtKonfigurieren, are not
                            // counted as failed checks.
                            continue;
                        }

                        // Eigentlich ist der erste Eintrag AntragsFormularIndex.Intro
                        zertifikatBeantragen.FormularIndex = i;

                        // The form is filled right before its check, so the check sees the values
                        // taken from the user data file.
                        antragsDaten.FuelleFormular();

                        // Hier soll kein Weiter-Schalter gedrückt, sondern nur die Prüfung ausgeführt werden!
                        if (!antragsDaten.PruefeFormular())
                        {
                            // Als letzte Versuch wird der DialogModus eigeschaltet
                            FunktionenCore.ProgrammArgumente.DialogModus = true;

                            // Und der Exekutiert Modus wird wegen einer Fehlermeldung kein Exekutiert Modus
                            // Anders geht es gar nicht plausibel zu machen
                            FunktionenCore.ProgrammArgumente.ExecuteModus = false;

                            // Und das Direkt-Übernahme-Flag auf false setzen
                            FunktionenCore.ProgrammArgumente.OleModus = false;

                            // Schleife verlassen, um den Restantrag anzuzeigen
                            break;
                        }
                    }

                    // If the silent pass has already left the assistant with an OK result, the
                    // method returns 0 without showing any dialog. Otherwise, including after a
                    // failed check, it falls through to the wizard.
                    if (antragsDaten.AssistentFormular.FormularErgebnis == DialogResult.OK)
                    {
                        // Logs that the silent pass based on the user data file finished with an
                        // OK result.
                        FunktionenCore.ProgrammLogger.Info(nameof(ZertifizierungsAntragStellen) + ": DatenVonAnwenderDat ok");

                        // The silent success path returns 0, not
                        // LeaveGuiErrorCode.ZertifikatBeantragt. The forms in the list are not
                        // disposed on this path.
                        return 0;
                    }
                }

                // Every path that reaches this line shows the wizard interactively.
                antragsDaten.DialogModus = true;

                // The result is read from FormularErgebnis rather than from the return value of
                // ShowDialog. It is saved before Close and Dispose.
                antragsDaten.AssistentFormular.ShowDialog();
                DialogResult dialogErgebnis = antragsDaten.AssistentFormular.FormularErgebnis;
                // The assistant form is closed and disposed here. The section forms are disposed
                // separately below, once the result has been read.
                antragsDaten.AssistentFormular.Close();
                // After this call the assistant form must not be used again, so the code below
                // works only on the saved result and on the request data.
                antragsDaten.AssistentFormular.Dispose();

                // Null slots are filtered out, so only real forms are disposed, each exactly once.
                foreach (AntragsFormular antragsFormular in zertifikatBeantragen.AntragsFormulare.Where(antragsFormular => antragsFormular.Formular != null))
                {
                    // Disposing happens before the result is evaluated, so every return below
                    // leaves no section form open.
                    antragsFormular.Formular.Dispose();
                }

                // Dialog OK (Fertig gedrückt - der Antrag wurde erfolgreich versendet
                if (dialogErgebnis == DialogResult.OK)
                {
                    // Logs that the wizard finished with OK, meaning the request was sent.
                    FunktionenCore.ProgrammLogger.Info(nameof(ZertifizierungsAntragStellen) + ": ZertifikatBeantragt");

                    // OK means the wizard finished and the request was sent.
                    return (int)LeaveGuiErrorCode.ZertifikatBeantragt;
                }

                // Dialog ignore (Sicherung einlesen gedrückt - die Sicherung wurde erfolgreich eingelesen
                if (dialogErgebnis == DialogResult.Ignore)
                {
                    // Logs that a backup was read in through the wizard, which ends it with
                    // Ignore.
                    FunktionenCore.ProgrammLogger.Info(nameof(ZertifizierungsAntragStellen) + ": SicherungEingelesen");

                    // Reading in a backup counts as a successful request and returns the same code
                    // as OK.
                    return (int)LeaveGuiErrorCode.ZertifikatBeantragt;
                }

                // Falls das Zertifikatsverzeichnis erstellt worden ist
                if (antragsDaten.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis != null && IO.Directory.Exists(antragsDaten.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis))
                {
                    // Every other result, such as a cancel, removes a certificate directory that
                    // the wizard created, so no half-finished certificate stays behind.
                    Zertifikate zertifikate = new Zertifikate(FunktionenCore.Konfiguration) { ProxyKonfiguration = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration };

                    // Versuche das Zertifikat sauber zu löschen, breche aber nicht ab (zur Not bleibt es, bevor das Programm abbricht
                    if (zertifikate.LoescheZertifikat(antragsDaten.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, out var errStr) == false)
                    {
                        // A failed certificate delete is only logged, and the directory removal
                        // below still runs.
                        FunktionenCore.ProgrammLogger.Warn(errStr);
                    }

                    // Falls das löschen des Zertifikates-Verzeichnisses nicht geklappt hat
                    if (Helper.DeleteDirectory(antragsDaten.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, true, out errStr) == false)
                    {
                        // If the directory cannot be removed, the method still returns
                        // Unkonfiguriert; the error is only logged.
                        FunktionenCore.ProgrammLogger.Warn(errStr);
                    }
                    else
                    {
                        // A successful removal is logged with the full directory path, formatted
                        // with the program's format provider.
                        FunktionenCore.ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "\"{0}\" wurde gelöscht", antragsDaten.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis));
                    }
                }

                // Logs that the wizard ended without a completed request and the program stays
                // unconfigured.
                FunktionenCore.ProgrammLogger.Info(nameof(ZertifizierungsAntragStellen) + ": Unkonfiguriert");

                // Returned for every wizard result other than OK and Ignore, whether or not a
                // directory was cleaned up.
                return (int)LeaveGuiErrorCode.Unkonfiguriert;
            }

            /// <summary>
            ///     die Methode trägt die Werte von der AnwenderDat oder aus dem Zertifikat in den Antrag ein.
            /// </summary>
            /// <param name="zertifikatBeantragen">Der Antrag</param>
            /// <param name="zertifikatsQuelle">Die Zertifikatsquelle</param>
            /// <param name="err">Fehlermeldung</param>
            /// <returns>True wenn alles OK</returns>
            private static bool TrageWerteVonQuelleEin(ref ZertifikatBeantragen zertifikatBeantragen, Zertifikat zertifikatsQuelle, out string err)
            {
                // Der Fehlertext
                err = string.Empty;

                // PrüfungsAusnahme
                if (zertifikatsQuelle == null)
                {
                    // Fehler in Delegiert
                    if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.OleAntrag)
                    {
                        // A missing source is only an error for the OleAntrag function; in every
                        // other function the request simply keeps its defaults.
                        return true;
                    }

                    // Besides returning the message, the method sets the process exit code, so the
                    // parameter error is visible to a calling process.
                    err = "Das Quellzertifikat wurde nicht angegeben!";
                    // The exit code is set here, not by the caller, so it holds even though the
                    // caller only logs the message and returns ParameterFehler.
                    Environment.ExitCode = (int)VerzErstUebErzErrorCode.ParameterOutOfRange;
                    // Returning false makes ZertifizierungsAntragStellen log err and return
                    // ParameterFehler.
                    return false;
                }

                // Das ist ein Sonderfall den wir behandeln wollen
                bool istAntragOderService = zertifikatBeantragen.DatenVonAnwenderDat || FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramKind.Konvertieren || FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.AntragZertifikatPruefen;

                // AnwenderDat
                if (istAntragOderService)
                {
                    // IdKopie and Antrag.Id use the same inputs, so both end up with the same
                    // value. A non-blank request value always wins; for example, a blank
                    // Institution is filled from the source, but a filled one is kept.
                    zertifikatBeantragen.IdKopie = GetFirstOrSecondValue(zertifikatBeantragen.Zertifikat.Antrag.Id, zertifikatsQuelle.Antrag.Id);

                    // Antrag.Id is set only after IdKopie has been computed from the same values.
                    zertifikatBeantragen.Zertifikat.Antrag.Id = GetFirstOrSecondValue(zertifikatBeantragen.Zertifikat.Antrag.Id, zertifikatsQuelle.Antrag.Id);

                    // The remaining address, phone and contact person fields follow the same rule:
                    // the request value if it is not blank, otherwise the source value.
                    zertifikatBeantragen.Zertifikat.Antrag.Institution = GetFirstOrSecondValue(zertifikatBeantragen.Zertifikat.Antrag.Institution, zertifikatsQuelle.Antrag.Institution);

                    zertifikatBeantragen.Zertifikat.Antrag.Strasse = GetFirstOrSecondValue(zertifikatBeantragen.Zertifikat.Antrag.Strasse, zertifikatsQuelle.Antrag.Strasse);

                    zertifikatBeantragen.Zertifikat.Antrag.HausNummer = GetFirstOrSecondValue(zertifikatBeantragen.Zertifikat.Antrag.HausNummer, zertifikatsQuelle.Antrag.HausNummer);

                    zertifikatBeantragen.Zertifikat.Antrag.Postleitzahl = GetFirstOrSecondValue(zertifikatBeantragen.Zertifikat.Antrag.Postleitzahl, zertifikatsQuelle.Antrag.Postleitzahl);

                    zertifikatBeantragen.Zertifikat.Antrag.Ort = GetFirstOrSecondValue(zertifikatBeantragen.Zertifikat.Antrag.Ort, zertifikatsQuelle.Antrag.Ort);

                    // Only the phone number string is merged; the Telefon objects themselves are
                    // expected to exist on both sides.
                    zertifikatBeantragen.Zertifikat.Antrag.Telefon.Nummer = GetFirstOrSecondValue(zertifikatBeantragen.Zertifikat.Antrag.Telefon.Nummer, zertifikatsQuelle.Antrag.Telefon.Nummer);

                    // AnsprechPartner is merged with the same rule as the address fields.
                    zertifikatBeantragen.Zertifikat.Antrag.AnsprechPartner = GetFirstOrSecondValue(zertifikatBeantragen.Zertifikat.Antrag.AnsprechPartner, zertifikatsQuelle.Antrag.AnsprechPartner);

                    // A blank request password is copied from the source only for user data file
                    // input. For an existing certificate it is set to empty, so the password has
                    // to be typed in the wizard.
                    if (string.IsNullOrWhiteSpace(zertifikatBeantragen.Zertifikat.Antrag.Kennwort.Unverschluesselt))
                    {
                        // Only the user data file supplies a password to copy; an existing
                        // certificate never hands its password on to the new request.
                        if (zertifikatBeantragen.DatenVonAnwenderDat)
                        {
                            // The source password is copied into the unencrypted field of the
                            // request.
                            zertifikatBeantragen.Zertifikat.Antrag.Kennwort.Unverschluesselt = zertifikatsQuelle.Antrag.Kennwort.Unverschluesselt;
                        }
                        else
                        {
                            // Das Kennwort muss selbst eingegeben werden
                            zertifikatBeantragen.Zertifikat.Antrag.Kennwort.Unverschluesselt = string.Empty;
                        }
                    }
                }

                // Die TransferCenter übernehmen
                zertifikatBeantragen.Zertifikat.TrustCenter.Id = GetFirstOrSecondValue(zertifikatBeantragen.Zertifikat.TrustCenter.Id, zertifikatsQuelle.TrustCenter.Id);

                // The trust center Id, email address and name keep the request value unless it is
                // blank. The caller has already set the Id, email address and sometimes the name
                // from defaults, so the source only fills gaps.
                zertifikatBeantragen.Zertifikat.TrustCenter.EmailAdresse.Adresse = GetFirstOrSecondValue(zertifikatBeantragen.Zertifikat.TrustCenter.EmailAdresse.Adresse, zertifikatsQuelle.TrustCenter.EmailAdresse.Adresse);

                // Der Name des Trustcenters
                zertifikatBeantragen.Zertifikat.TrustCenterName = GetFirstOrSecondValue(zertifikatBeantragen.Zertifikat.TrustCenterName, zertifikatsQuelle.TrustCenterName);

                // JA
                if (zertifikatsQuelle.UebertragungsArt != UebertragungCore.TransmissionType.Unbekannt)
                {
                    // Transfer settings are only taken over when the source has a known
                    // transmission type; an Unbekannt type leaves the caller's choice in place.
                    if (zertifikatBeantragen.DatenVonAnwenderDat)
                    {
                        // User data file input takes its transmission type exactly as given, even
                        // for variant AZ.
                        zertifikatBeantragen.Zertifikat.UebertragungsArt = zertifikatsQuelle.UebertragungsArt;

                        // The contact email address is copied only when the source provides one.
                        if (zertifikatsQuelle.KontaktEmailAdresse != null)
                        {
                            // The source address goes into the KontaktEmailAdresse object that the
                            // caller created.
                            zertifikatBeantragen.Zertifikat.KontaktEmailAdresse.Adresse = zertifikatsQuelle.KontaktEmailAdresse.Adresse;
                        }
                    }
                    else
                    {
                        // For an existing certificate, variant AZ always transmits over Ostc.
                        // Other variants keep the type of the source certificate.
                        zertifikatBeantragen.Zertifikat.UebertragungsArt = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.AZ
                            ? UebertragungCore.TransmissionType.Ostc
                            : zertifikatsQuelle.UebertragungsArt;

                        // The contact email address then comes from the sender address of the
                        // source's SMTP settings, if it has any.
                        if (zertifikatsQuelle.SmtpEinstellungen != null)
                        {
                            // This copy overwrites any contact address already on the request.
                            zertifikatBeantragen.Zertifikat.KontaktEmailAdresse.Adresse = zertifikatsQuelle.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse;
                        }
                    }
                }

                // Transfereigenschaften des FUCV-Zertifikates übernehmen!

                // Die EmailAdresse ist aus Kompatibilitätsgründen im Zertifikat unter der Transferart
                if (zertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungCore.TransmissionType.Ostc && zertifikatsQuelle.KontaktEmailAdresse != null)
                {
                    // For Ostc the contact email is stored on the certificate itself and
                    // overwrites earlier values. The object is created first in case it is
                    // missing.
                    if (zertifikatBeantragen.Zertifikat.KontaktEmailAdresse == null)
                    {
                        // Creates the contact address object when the request has none.
                        zertifikatBeantragen.Zertifikat.KontaktEmailAdresse = new EmailAdresse();
                    }

                    // Copies the source contact address over any value set earlier in this method.
                    zertifikatBeantragen.Zertifikat.KontaktEmailAdresse.Adresse = zertifikatsQuelle.KontaktEmailAdresse.Adresse;
                }

                // SMTP settings are merged only for email transmission and only when the source
                // has SMTP settings; the request's settings are created when missing.
                if (zertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungCore.TransmissionType.Email)
                {
                    // Without SMTP settings on the source, the request's email settings stay as
                    // the caller set them.
                    if (zertifikatsQuelle.SmtpEinstellungen != null)
                    {
                        // Creates SMTP settings on the request when it has none.
                        if (zertifikatBeantragen.Zertifikat.SmtpEinstellungen == null)
                        {
                            zertifikatBeantragen.Zertifikat.SmtpEinstellungen = new Smtp();
                        }

                        // Sender, user name, password, server and HELO domain keep non-blank
                        // request values and take the source's values otherwise.
                        zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse = string.IsNullOrWhiteSpace(zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse) ? zertifikatsQuelle.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse : zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse;

                        // The SMTP user name follows the same blank-fill rule.
                        zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = string.IsNullOrWhiteSpace(zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername) ? zertifikatsQuelle.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername : zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername;
                        // The SMTP password follows the same blank-fill rule.
                        zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt = string.IsNullOrWhiteSpace(zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt) ? zertifikatsQuelle.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt : zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt;
                        // The SMTP server follows the same blank-fill rule.
                        zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.Server = string.IsNullOrWhiteSpace(zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.Server) ? zertifikatsQuelle.SmtpEinstellungen.Einstellungen.Server : zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.Server;
                        // The HELO domain follows the same blank-fill rule.
                        zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain = string.IsNullOrWhiteSpace(zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain) ? zertifikatsQuelle.SmtpEinstellungen.Einstellungen.HeloDomain : zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain;
                        // Timeout, port and connection attempts are always taken from the source.
                        // This replaces the attempt count of 1 set by the caller.
                        zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.Timeout = zertifikatsQuelle.SmtpEinstellungen.Einstellungen.Timeout;
                        zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.Port = zertifikatsQuelle.SmtpEinstellungen.Einstellungen.Port;
                        zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche = zertifikatsQuelle.SmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche;
                    }
                }

                // Hier wird die Standard Testadresse übernommen, falls etwas angegeben ist
                zertifikatBeantragen.Zertifikat.TestEmailAdresse.Adresse = string.IsNullOrWhiteSpace(zertifikatBeantragen.Zertifikat.TestEmailAdresse.Adresse) ? zertifikatsQuelle.TestEmailAdresse.Adresse : zertifikatBeantragen.Zertifikat.TestEmailAdresse.Adresse;

                // For MAPI transmission only the email client setting is taken from the source,
                // and the MAPI settings are created when missing.
                if (zertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungCore.TransmissionType.MapiEmail)
                {
                    // Without MAPI settings on the source, the request's MAPI settings stay
                    // unchanged.
                    if (zertifikatsQuelle.MapiEinstellungen != null)
                    {
                        if (zertifikatBeantragen.Zertifikat.MapiEinstellungen == null)
                        {
                            // Creates MAPI settings on the request when it has none.
                            zertifikatBeantragen.Zertifikat.MapiEinstellungen = new Mapi();
                        }

                        // Only the email client is copied, and it overwrites the request's value.
                        zertifikatBeantragen.Zertifikat.MapiEinstellungen.Einstellungen.EmailClient = zertifikatsQuelle.MapiEinstellungen.Einstellungen.EmailClient;
                    }
                }

                // For transmission to files only the output directory is copied, and the settings
                // object is created when missing.
                if (zertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungCore.TransmissionType.FileSending)
                {
                    // Without directory output settings on the source, the request's settings stay
                    // unchanged.
                    if (zertifikatsQuelle.VerzeichnisAusgabeEinstellungen != null)
                    {
                        if (zertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen == null)
                        {
                            // Creates directory output settings on the request when it has none.
                            zertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen = new VerzeichnisAusgabe();
                        }

                        // The output directory is copied as is and overwrites the request's value.
                        zertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis = zertifikatsQuelle.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
                    }
                }

                // DAKOTA
                if (istAntragOderService)
                {
                    // Die Auftragsnummer ist immer aus dem Zertifikat bzw. von der AnwenderDat, falls DatenVonAnwenderDat (das haben wir aber über die IstAntragOderAnwenderDat erledigt
                    if (zertifikatBeantragen.DatenVonAnwenderDat)
                    {
                        // The order number is copied only from the user data file; for an existing
                        // certificate the request keeps its own.
                        zertifikatBeantragen.Zertifikat.Antrag.AuftragsNummer = zertifikatsQuelle.Antrag.AuftragsNummer;
                    }

                    // Security question and answer, first name, last name and email address are
                    // overwritten from user data file input. For an existing certificate they are
                    // copied only when the request value is blank.
                    if (zertifikatBeantragen.DatenVonAnwenderDat || string.IsNullOrWhiteSpace(zertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt))
                    {
                        // Copies the unencrypted security question.
                        zertifikatBeantragen.Zertifikat.Sicherheitsfrage.Unverschluesselt = zertifikatsQuelle.Sicherheitsfrage.Unverschluesselt;
                    }

                    // Security answer, with the same rule as the question.
                    if (zertifikatBeantragen.DatenVonAnwenderDat || string.IsNullOrWhiteSpace(zertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt))
                    {
                        // Copies the unencrypted security answer.
                        zertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt = zertifikatsQuelle.Sicherheitsantwort.Unverschluesselt;
                    }

                    // Die Antragsteller nimmt immer den Vornamen vom Zertifikat, falls DatenVonAnwenderDat (das haben wir aber über die IstAntragOderAnwenderDat) erledigt
                    if (zertifikatBeantragen.DatenVonAnwenderDat || string.IsNullOrWhiteSpace(zertifikatBeantragen.Zertifikat.Antrag.VornameAnsprechPartner))
                    {
                        // Copies the contact person's first name.
                        zertifikatBeantragen.Zertifikat.Antrag.VornameAnsprechPartner = zertifikatsQuelle.Antrag.VornameAnsprechPartner;
                    }

                    // Der Ansprechpartner jetzt immer vom Zertifikat
                    if (zertifikatBeantragen.DatenVonAnwenderDat || string.IsNullOrWhiteSpace(zertifikatBeantragen.Zertifikat.Antrag.NachnameAnsprechPartner))
                    {
                        // Copies the contact person's last name.
                        zertifikatBeantragen.Zertifikat.Antrag.NachnameAnsprechPartner = zertifikatsQuelle.Antrag.NachnameAnsprechPartner;
                    }

                    // Der Ansprechpartner jetzt immer vom Zertifikat
                    if (zertifikatBeantragen.DatenVonAnwenderDat || string.IsNullOrWhiteSpace(zertifikatBeantragen.Zertifikat.Antrag.EmailAdresse.Adresse))
                    {
                        // The applicant's email address, with the same rule as the name fields.
                        zertifikatBeantragen.Zertifikat.Antrag.EmailAdresse.Adresse = zertifikatsQuelle.Antrag.EmailAdresse.Adresse;
                    }
                }

                // Ausnahme
                if (zertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungCore.TransmissionType.Email && zertifikatsQuelle.SmtpEinstellungen != null)
                {
                    // Both SMTP connection flags always come from the source when the transfer
                    // type is Email and the source has SMTP settings.
                    zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.SPAErforderlich = zertifikatsQuelle.SmtpEinstellungen.Einstellungen.SPAErforderlich;
                }

                // Like SPAErforderlich above, the encrypted connection type always comes from the
                // source under the same condition.
                if (zertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungCore.TransmissionType.Email && zertifikatsQuelle.SmtpEinstellungen != null)
                {
                    // Copies the encrypted connection type from the source.
                    zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = zertifikatsQuelle.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp;
                }

                // With istAntragOderService the country always comes from the source, even over a
                // filled request value; otherwise the request keeps its own.
                zertifikatBeantragen.Zertifikat.Antrag.Land = istAntragOderService ? zertifikatsQuelle.Antrag.Land : zertifikatBeantragen.Zertifikat.Antrag.Land;

                // Every path that gets past the null source check ends here with success.
                return true;
            }

            /// <summary>
            ///     die Methode gibt die erste oder zweite Zeichenkette zurück,
            ///     je nachdem welche zuerst nicht leer ist. Ist die erste leer, wird die zweite zurückgegeben.
            /// </summary>
            /// <param name="ersterWert">Die erste Zeichenkette</param>
            /// <param name="zweiterWert">Die zweite Zeichenkette</param>
            /// <returns>Die erste, falls nicht leer, sonst die zweite Zeichenkette</returns>
            private static string GetFirstOrSecondValue(string ersterWert, string zweiterWert)
            {
                // Whitespace counts as empty: ("  ", "b") gives "b", ("a", "b") gives "a", and
                // (null, null) gives null.
                return string.IsNullOrWhiteSpace(ersterWert) ? zweiterWert : ersterWert;
            }
        }

        /// <summary>
        ///     die Klasse enthält die Methoden zum Anzeigen, Sperren und Löschen der Versicherungsnummern.
        /// </summary>
        private partial class VersicherungsNummer
        {
            /// <summary>
            ///     Und die VSNr.-Formular
            /// </summary>
            private Views.VersicherungsNummernListeForm VersicherungsNummernListeFormular { get; set; }

            /// <summary>
            ///     Die Liste der zurückgemeldeten VSNr.
            /// </summary>
            private List<VersicherungsNummern.RueckgemeldeteVersicherungsNummer> RueckgemeldeteVersicherungsNummern { get; set; }

            /// <summary>
            ///     Die Methode zeigt die Versicherungsnummern an
            /// </summary>
            /// <param name="nutzdatenDateien">Die Nutzdatendateien</param>
            public void Anzeigen(IEnumerable<string> nutzdatenDateien = null)
            {
                // The wait cursor covers building the form and filling the list, and it is reset
                // before the form is shown.
                DakotaGui.Hauptformular.Cursor = Cursors.WaitCursor;

                // Erstelle das ListForm
                VersicherungsNummernListeFormular = new Views.VersicherungsNummernListeForm();

                // Sperre die Knöpfe
                DakotaGui.Hauptformular.vsNrListeDrucken.Enabled = false;
                // The print, details and delete buttons start disabled each time the list is
                // opened, together with the list print button above.
                DakotaGui.Hauptformular.vsNrEintragDrucken.Enabled = false;
                // Details display is disabled together with the print buttons.
                DakotaGui.Hauptformular.vsNrDetailsAnzeigen.Enabled = false;
                // Deleting is disabled together with the other list buttons.
                DakotaGui.Hauptformular.vsNrDelete.Enabled = false;

                // Setze die Ereignisse
                SetzeEreignisse();

                // Fülle die Liste, 27.02.2009: von aussen aufrufbar
                FuelleVersicherungsNummernListe(nutzdatenDateien);

                // The cursor is reset after filling and before the form goes into the main panel,
                // so waiting covers only the data load.
                DakotaGui.Hauptformular.Cursor = Cursors.Default;

                // Lege das ListForm in die Anzeige
                DakotaGui.SetzeFormularInHauptPanel(VersicherungsNummernListeFormular);

                // Das Ribbon sichtbar machen
                DakotaGui.Hauptformular.ribVsNrAnzeigen.Visible = true;

                // Das Tab vorwählen
                DakotaGui.Hauptformular.SelectTab(DakotaGui.Hauptformular.ribVsNrAnzeigen);
            }
        }
    }
}
