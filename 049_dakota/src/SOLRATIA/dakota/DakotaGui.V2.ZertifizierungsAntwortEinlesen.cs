/*
 * Reads a certification response for the active certificate in a multi-step dialog whose current
 * step is Index: reading the response, reading acceptance points, or a backup. FuelleFormular
 * fills the sub-form for the current step and PruefeFormular validates it before the dialog moves
 * on. Before a response is read, a request that has an order number but no confirmation date is
 * confirmed through OstcAnbindung, saved and logged, and registration data are then refreshed. A
 * response file is checked, handed to FunktionenCore.Crypt, copied into the certificate directory
 * and saved, and each outcome is logged. AktivesZertifikat must be set, and UnterFormulare must
 * hold the sub-forms at positions matching the enum values, before either entry point is called.
 */
using C1.Win.C1List;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.UebertragungCore;
using SOLRATIA.dakota.VerfahrenAllg;
using SOLRATIA.dakota.VerschlWort;
using SOLRATIA.StammdatenServer;
using Microsoft.Win32;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml.Serialization;
using SOLRATIA.dakota.Drucken;

using StammdatenServerAnbindung = SOLRATIA.dakota.UebertragungCore.StammdatenServerAnbindung;

namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {
        public partial class KurzProtokoll
        {
            /// <summary>
            /// The values are explicit, contiguous from 0 to 11 and typed as int, so code that
            /// casts them to int gets fixed positions; moving members around keeps those numbers,
            /// but renumbering one changes what every cast yields.
            /// </summary>
            public enum SpaltenKurzprotokollLeEnum : int
            {
                Id = 0,
                Datei = 1,
                Absender = 2,
                Empfaenger = 3,
                Pruefen = 4,
                PruefenInfo = 5,
                VerEntschluesseln = 6,
                VerEntschluesselnInfo = 7,
                UebertragenEmpfangen = 8,
                UebertragenEmpfangenInfo = 9,
                Uebertragungsart = 10,
                EmpfaengerNutzer = 11
            }
        }

        public partial class ZertifizierungsAntwortEinlesen
        {
            public ZertifizierungsAntwortEinlesen(bool windowsFormsAktivieren)
            {
                // The id is created once per instance and is passed with every request protocol
                // entry, so all entries from one run share it.
                Guid = Helper.GetGuid();
                // The visual-style calls are skipped when no Windows Forms output is wanted; when
                // made, SetCompatibleTextRenderingDefault must run before the first window is
                // created or it throws.
                if (!windowsFormsAktivieren) return;

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
            }

            /// <summary>
            /// Owner of the confirmation message boxes, and the form that is closed with Abort or
            /// Cancel when the user declines to confirm the request.
            /// </summary>
            private ZertifizierungsAntwortForm ZertifizierungsAntwortFormular { get; set; }
            /// <summary>
            /// Indexed with (int)Index, so the list order must match the step enum;
            /// SicherungsVerzeichnisTextChangedAntwort also reads position 2 directly and expects
            /// the backup form there.
            /// </summary>
            public List<ZertifizierungsAntwortUnterFormular> UnterFormulare { get; private set; }
            public ZertifizierungsAntwortEnum Index { get; set; }
            /// <summary>
            /// When non-empty, this preset path fills the file box and is checked before the file
            /// dialog opens.
            /// </summary>
            private string ZertifizierungsAntwortDatei { get; set; }
            public Zertifikat AktivesZertifikat { private get; set; }
            private string Guid { get; set; }
            /// <summary>
            /// When true, the current step's action runs once while the form is filled, and the
            /// flag is then cleared.
            /// </summary>
            private bool AktionAutomatischAusfuehren { get; set; }

            public void FuelleFormular()
            {
                // A step whose sub-form is not of the expected type is skipped silently, and steps
                // without a case (such as Fertig) fill nothing.
                switch (Index)
                {
                    case ZertifizierungsAntwortEnum.ZertifizierungsAntwortEinlesen:
                        if (UnterFormulare[(int)Index].Formular is ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm)
                        {
                            FuelleZertifizierungsAntwortEinlesen(zertifizierungsAntwortEinlesenForm);
                            if (AktionAutomatischAusfuehren)
                            {
                                HoleZertifizierungsAntwortDateiAb(zertifizierungsAntwortEinlesenForm);
                                // If Index reads AnnahmeStellenEinlesen after the fetch, the flag
                                // stays set so the next fill of that step also runs its action
                                // automatically.
                                if (Index == ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen) return;
                                AktionAutomatischAusfuehren = false;
                            }
                        }
                        break;

                    case ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen:
                        if (UnterFormulare[(int)Index].Formular is AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm)
                        {
                            var aktion = new AnnahmeStellen();
                            aktion.FuelleAnnahmeStellenEinlesen(annahmeStellenEinlesenForm, true);
                            if (AktionAutomatischAusfuehren)
                            {
                                // Runs the master-data update handler directly, with null event
                                // args, and then clears the flag so it does not run again on a
                                // later fill.
                                StammdatenUpdateClick(this, null);
                                AktionAutomatischAusfuehren = false;
                            }
                        }
                        break;

                    case ZertifizierungsAntwortEnum.Sicherung:
                        if (UnterFormulare[(int)Index].Formular is DatenSicherungForm datensicherungForm)
                            FuelleDatenSicherung(datensicherungForm);
                        break;
                }

            }

            private void FuelleZertifizierungsAntwortEinlesen(ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm)
            {
                // The fetch and proxy buttons depend on the order number: with an empty number
                // both are disabled and focus moves to the file selection button.
                zertifizierungsAntwortEinlesenForm.txtAuftragsNummer.Text = AktivesZertifikat.ZertifizierungsAntrag.AuftragsNummer;
                zertifizierungsAntwortEinlesenForm.cmdAbholen.Enabled = !string.IsNullOrEmpty(zertifizierungsAntwortEinlesenForm.txtAuftragsNummer.Text);
                zertifizierungsAntwortEinlesenForm.cmdProxy.Enabled = !string.IsNullOrEmpty(zertifizierungsAntwortEinlesenForm.txtAuftragsNummer.Text);
                if (String.IsNullOrEmpty(zertifizierungsAntwortEinlesenForm.txtAuftragsNummer.Text))
                    zertifizierungsAntwortEinlesenForm.cmdEinlesen.Select();

                // The suggested file name is the first eight characters of the request Id plus
                // ".p7c", e.g. Id "ABCDEFGH1234" gives "ABCDEFGH.p7c". An Id shorter than eight
                // characters makes Substring throw ArgumentOutOfRangeException.
                zertifizierungsAntwortEinlesenForm.lblInfo2.Text = string.Format(StringHelper.FormatProvider, "Wenn Sie die Zertifizierungsantwort per E-Mail erhalten haben, können Sie die Datei \"{0}.p7c\" auch in ein Verzeichnis " +
                                                                                                      "Ihrer Festplatte speichern (z.B. unter \"{1}\"). " +
                                                                                                      "<br>Klicken Sie anschließend <b>\"<img src='res://dateiOeffnenKlein.png'> Auswählen\"</b> an und wählen Sie die Datei <b>" +
                                                                                                      "\"{0}.p7c\"</b> aus.", ((ZertifikatsDaten)AktivesZertifikat.ZertifizierungsAntrag).Id.Substring(0, 8), AktivesZertifikat.ZertifikatsVerzeichnis);

                if (!string.IsNullOrEmpty(ZertifizierungsAntwortDatei))
                    zertifizierungsAntwortEinlesenForm.txtDatei.Text = ZertifizierungsAntwortDatei;

                // Confirmation is attempted on every fill. If it is refused or fails, only the
                // automatic action is cancelled and the form stays filled.
                if (!ZertifizierungsAntragBestaetigen())
                    AktionAutomatischAusfuehren = false;
            }

            /// <summary>
            /// Wenn der Zertifizierungsantrag noch unbestätigt ist (es ist bereits eine Auftragsnummer vorhanden)
            /// dann wird der Benutzer gefragt, ob der Antrag bestätigt werden soll
            /// </summary>
            /// <returns>false, wenn der Benutzer den Zertifizierungsantrag nicht bestätigen will (weil ein Fehler aufgetreten ist oder der Benutzer ihn ausdrücklich nicht bestätigen will)</returns>
            private bool ZertifizierungsAntragBestaetigen()
            {
                //bereits bestätigt
                if (AktivesZertifikat.ZertifizierungsAntrag.AntragBestaetigtAm != null)
                {
                    // A confirmation date marks the request as confirmed, so no prompt appears.
                    return true;
                }

                // This branch is reached only with a null date. Without an order number there is
                // nothing to confirm yet, so this also counts as success.
                if (AktivesZertifikat.ZertifizierungsAntrag.AntragBestaetigtAm == null &&
                    string.IsNullOrEmpty(AktivesZertifikat.ZertifizierungsAntrag.AuftragsNummer))
                {
                    return true;
                }

                // The article "der" or "dem" is chosen by program variant to match the variant
                // name inserted after it.
                string text = string.Format(StringHelper.FormatProvider, "Sie haben am {0:dd.MM.yyyy HH:mm:ss} einen Zertifizierungsantrag für {1} {2} {3} gestellt!{4}{4}" +
                                                  "Der Zertifizierungsantrag wurde jedoch noch nicht bestätigt!{4}{4}" +
                                                  "Wollen Sie jetzt den Zertifizierungsantrag bestätigen?", AktivesZertifikat.ZertifizierungsAntrag.AntragGestelltAm, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.DakotaZv ? "der" : "dem",
                                                  Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante), ((ZertifikatsDaten)AktivesZertifikat.ZertifizierungsAntrag).Id, Environment.NewLine);
                // Yes goes straight to confirmation. No opens a second prompt in which No also
                // leads to confirmation.
                if (MsgBox.Show(ZertifizierungsAntwortFormular, MessageBoxIcon.Question, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                                "Zertifizierungsantrag bestätigen", text, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1) == DialogResult.No)
                {
                    text = string.Format(StringHelper.FormatProvider, "Sind Sie sicher, dass Sie den Zertifizierungsantrag nicht bestätigen wollen?{0}{0}" +
                                          "Wenn Sie diese Frage mit \"Ja\" beantworten, wird das beantragte " +
                                          "Zertifikat unwiderruflich von Ihrem System gelöscht!{0}{0}" +
                                          "Wenn Sie diese Frage mit \"Nein\" beantworten, wird der Zertifizierungsantrag bestätigt!", Environment.NewLine);
                    // Cancel is the default button here, so pressing Enter does neither refuse nor
                    // confirm.
                    var abfrageNichtBestaetigen = MsgBox.Show(ZertifizierungsAntwortFormular, MessageBoxIcon.Exclamation, text, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning,
                        "Zertifizierungsantrag bestätigen", text, MessageBoxButtons.YesNoCancel, MessageBoxDefaultButton.Button3);
                    // Yes and Cancel both close the main dialog and return false, with
                    // DialogResult Abort or Cancel telling the caller which one it was.
                    if (abfrageNichtBestaetigen == DialogResult.Yes)
                    {
                        ZertifizierungsAntwortFormular.ProgrammGesteuertSchliessen = true;
                        ZertifizierungsAntwortFormular.Close();
                        ZertifizierungsAntwortFormular.DialogResult = DialogResult.Abort;
                        return false;
                    }
                    if (abfrageNichtBestaetigen == DialogResult.Cancel)
                    {
                        ZertifizierungsAntwortFormular.ProgrammGesteuertSchliessen = true;
                        ZertifizierungsAntwortFormular.Close();
                        ZertifizierungsAntwortFormular.DialogResult = DialogResult.Cancel;
                        return false;
                    }
                }

                var ostcAnbindung = new OstcAnbindung();
                // On failure, AntragBestaetigtAm is set back to null so the request stays
                // unconfirmed and the next fill or check prompts again.
                if (!ostcAnbindung.BestaetigeZertifizierungsAntrag(ZertifizierungsAntwortFormular, AktivesZertifikat, out string fehlermeldung))
                {
                    AktivesZertifikat.ZertifizierungsAntrag.AntragBestaetigtAm = null;
                    ProtokolliereZertifizierungsAntrag(Konstanten.AktionEnum.ZertifizierungsAntragBestaetigen, AktivesZertifikat, Guid, fehlermeldung, false);                    
                    return false;
                }

                // The confirmation must also be saved. If saving fails, the warning is logged, the
                // failure is protocoled and the date is reset as after a failed confirmation.
                if (!ZertifizierungsAntwortSpeichern(out fehlermeldung))
                {
                    FunktionenCore.ProgrammLogger.Warn(fehlermeldung);

                    ProtokolliereZertifizierungsAntrag(Konstanten.AktionEnum.ZertifizierungsAntragBestaetigen, AktivesZertifikat, Guid, fehlermeldung, false);
                    AktivesZertifikat.ZertifizierungsAntrag.AntragBestaetigtAm = null;
                    return false;
                }

                ProtokolliereZertifizierungsAntrag(Konstanten.AktionEnum.ZertifizierungsAntragBestaetigen, AktivesZertifikat, Guid, String.Empty, true);

                // The result of saving the certificate data is not checked, and the registration
                // refresh afterwards cannot change the true returned here.
                SichereZertifikatsDaten(ZertifizierungsAntwortFormular, true, AktivesZertifikat);
                RegistrierungZertifizierungsAntwortEingelesen();
                return true;
            }

            /// <summary>
            /// Refreshes registration data after a confirmation. A failure in either step is only
            /// logged as a warning and stops the method without telling the caller.
            /// </summary>
            private void RegistrierungZertifizierungsAntwortEingelesen()
            {
                var registrierung = new RegistrierungCore(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                {
                    Logger = FunktionenCore.ProgrammLogger,
                    SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante),
                    Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer
                };
                // This call must succeed before anything changes: RegistrierDatum is stored only
                // when no error message comes back, and the data built from it are then sent to
                // the customer server.
                registrierung.AktualisiereRegistrierDaten(AktivesZertifikat.ZertifizierungsAntrag, out StammdatenServerResponse response, out DateTime? registrierDatum,
                                                          out string aufRegistrierDatumBasierendeDaten, out string fehlermeldung);
                if (!string.IsNullOrEmpty(fehlermeldung))
                {
                    FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
                    return;
                }

                FunktionenCore.RegistrierDatum = registrierDatum;

                var stammdatenServerAnbindung = new StammdatenServerAnbindung();
                // The response from the first call is overwritten by this out parameter, so only
                // the server's answer is used below.
                if (!stammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, aufRegistrierDatumBasierendeDaten,
                                                                              out response, out var stammdatenVeraendert, out fehlermeldung))
                {
                    FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
                    return;
                }

                // A null response keeps the previously stored StammdatenServerResponse.
                if (response != null)
                    FunktionenCore.StammdatenServerResponse = response;
            }

            /// <summary>
            /// A new AntragProtokollieren is created for each entry. It does not use instance
            /// state, so it can stay static.
            /// </summary>
            private static void ProtokolliereZertifizierungsAntrag(Konstanten.AktionEnum aktion, Zertifikat aktivesZertifikat, string guidDesProtokollEintrags, string information, bool aktionErfolgreichAusgefuehrt)
            {
                var antragProtokollieren = new AntragProtokollieren();
                antragProtokollieren.ProtokolliereZertifizierungsAntrag(aktion, aktivesZertifikat, guidDesProtokollEintrags, information, aktionErfolgreichAusgefuehrt);
            }

            private void FuelleDatenSicherung(DatenSicherungForm datenSicherungForm)
            {
                // The backup directory is pre-filled from the general configuration each time the
                // step is shown.
                datenSicherungForm.txtVerzeichnis.Text =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
            }

            private void FuelleProxyFormular(object sender, EventArgs e)
            {
                // Proxy settings open in dialog mode with the main response form as owner. The
                // handler is wired to the proxy button, which is enabled only when an order number
                // is present.
                var proxyEinstellung = new ProxyEinstellung {DialogModus = true};
                proxyEinstellung.FuelleProxyFormular(ZertifizierungsAntwortFormular);
            }

            /// <summary>
            /// Returns true to let the dialog leave the current step. A missing form, a mismatched
            /// form type or an unknown step returns false.
            /// </summary>
            public bool PruefeFormular()
            {
                switch (Index)
                {
                    case ZertifizierungsAntwortEnum.ZertifizierungsAntwortEinlesen:
                        // The request must be confirmed before a response file is accepted. A
                        // refusal or a failed confirmation stops the check here.
                        if (!ZertifizierungsAntragBestaetigen())
                        {
                            return false; //Reaktion vom Anwender
                        }

                        if (UnterFormulare[(int) Index].Formular is ZertifizierungsAntwortEinlesenForm
                            zertifizierungsAntwortEinlesenForm)
                            return PruefeZertifizierungsAntwortEinlesen(zertifizierungsAntwortEinlesenForm);
                        break;

                    case ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen:
                        if (UnterFormulare[(int) Index].Formular is AnnahmeStellenEinlesenForm
                            annahmeStellenEinlesenForm)
                            return PruefeAnnahmeStellenEinlesen(annahmeStellenEinlesenForm);
                        break;

                    case ZertifizierungsAntwortEnum.Sicherung:
                        if (UnterFormulare[(int) Index].Formular is DatenSicherungForm datenSicherungForm)
                        {
                            // Leaving the backup step requires both the directory check and saving
                            // the certificate data to succeed. The save runs only when the check
                            // passed.
                            var ok = PruefeDatenSicherung(datenSicherungForm, true);
                            if (ok)
                                ok = SichereZertifikatsDaten(datenSicherungForm, true, AktivesZertifikat);

                            return ok;
                        }
                        break;

                    case ZertifizierungsAntwortEnum.Fertig:
                        // The final step has nothing to validate.
                        return true;

                    default:
                        return false;
                }

                return false;
            }

            private bool PruefeZertifizierungsAntwortEinlesen(
                ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm)
            {
                // The checks run in order: empty path, missing file, invalid content, then
                // processing. Each failure shows a message, puts focus back on the file box and
                // returns false.
                Formular.TextBoxTrim(zertifizierungsAntwortEinlesenForm);

                if (string.IsNullOrEmpty(zertifizierungsAntwortEinlesenForm.txtDatei.Text))
                {
                    MsgBox.Show(zertifizierungsAntwortEinlesenForm, MessageBoxIcon.Information,
                        "Geben Sie die Datei mit der Zertifizierungsantwort an oder wählen Sie eine aus!",
                        FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        "Geben Sie die Datei mit der Zertifizierungsantwort an oder wählen Sie eine aus!");
                    zertifizierungsAntwortEinlesenForm.txtDatei.Select();
                    return false;
                }

                if (!File.Exists(zertifizierungsAntwortEinlesenForm.txtDatei.Text))
                {
                    MsgBox.Show(zertifizierungsAntwortEinlesenForm, MessageBoxIcon.Information,
                        "Die Datei mit der Zertifizierungsantwort existiert nicht!", FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        "Die Datei mit der Zertifizierungsantwort existiert nicht!");
                    zertifizierungsAntwortEinlesenForm.txtDatei.Select();
                    return false;
                }

                // The chosen path is remembered globally and later serves as the file dialog's
                // starting location when no valid preset exists.
                FunktionenCore.LetztesExplorerVerzeichnis = zertifizierungsAntwortEinlesenForm.txtDatei.Text;

                if (
                    !ZertifizierungsAntwortDateiGueltig(zertifizierungsAntwortEinlesenForm.txtDatei.Text,
                                                        out string fehlermeldung))
                {
                    var nachricht = fehlermeldung;
                    MsgBox.Show(zertifizierungsAntwortEinlesenForm, MessageBoxIcon.Information, nachricht,
                        FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        nachricht);
                    zertifizierungsAntwortEinlesenForm.txtDatei.Select();
                    return false;
                }

                // Validation passed, so the file is read into the certificate. The result of that
                // step decides whether the dialog may move on.
                return VerarbeiteZertifizierungsAntwortDatei(zertifizierungsAntwortEinlesenForm,
                                                             zertifizierungsAntwortEinlesenForm.txtDatei.Text);
            }

            private bool PruefeAnnahmeStellenEinlesen(AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm)
            {
                Formular.TextBoxTrim(annahmeStellenEinlesenForm);
                string nachricht;

                // Uses the same sequence as the response step: empty path, missing file, then
                // content check, each returning false with focus on the file box.
                if (string.IsNullOrEmpty(annahmeStellenEinlesenForm.txtDatei.Text))
                {
                    nachricht = "Geben Sie die Datei mit den Annahmestellen an oder wählen Sie eine aus!";
                    MsgBox.Show(annahmeStellenEinlesenForm, MessageBoxIcon.Information, nachricht,
                        FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        nachricht);
                    annahmeStellenEinlesenForm.txtDatei.Select();
                    return false;
                }

                if (!File.Exists(annahmeStellenEinlesenForm.txtDatei.Text))
                {
                    nachricht = "Die Datei mit den Annahmestellen existiert nicht!";
                    MsgBox.Show(annahmeStellenEinlesenForm, MessageBoxIcon.Information, nachricht,
                        FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen",
                        nachricht);
                    annahmeStellenEinlesenForm.txtDatei.Select();
                    return false;
                }

                var annahmeStellen = new AnnahmeStellen();
                if (!annahmeStellen.AnnahmeStellenDateiGueltig(annahmeStellenEinlesenForm.txtDatei.Text, out string nachrichtTmp))
                {
                    nachricht = nachrichtTmp;
                    MsgBox.Show(annahmeStellenEinlesenForm, MessageBoxIcon.Information, nachricht, FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Eingabe prüfen", nachricht);
                    annahmeStellenEinlesenForm.txtDatei.Select();
                    return false;
                }

                var tmpVerzeichnis = Helper.GetTempDirectory();
                var aktionVerarbeiten = new StammdatenUpdate();
                var dateien = new List<string> { annahmeStellenEinlesenForm.txtDatei.Text };
                // The list is passed by ref so the call can replace its entries before they are
                // processed.
                StammdatenUpdate.LadeZertifikatsDateiHerunter(ref dateien);

                // Processing gets the active certificate, an empty string and a fresh temp
                // directory, and reports failure through nachrichtTmp.
                if (!aktionVerarbeiten.VerarbeiteZertifikatsDatei(dateien, AktivesZertifikat, string.Empty, tmpVerzeichnis, out nachrichtTmp))
                {
                    // Arbeite is cleared on both outcomes before the message is shown.
                    annahmeStellenEinlesenForm.Arbeite = false;
                    MsgBox.Show(annahmeStellenEinlesenForm, nachrichtTmp, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning,
                                "Annahmestellen einlesen", nachrichtTmp);
                    FunktionenCore.ProgrammLogger.Warn(nachrichtTmp);
                    // Exit code 6 is set on failure unless the program runs in the
                    // ZertifikatsAntragOleAutomatisch function.
                    if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.ZertifikatsAntragOleAutomatisch)
                        Environment.ExitCode = 6;

                    return false;
                }

                annahmeStellenEinlesenForm.Arbeite = false;
                nachricht = "Die Annahmestellendatei wurde erfolgreich eingelesen!";
                MsgBox.Show(annahmeStellenEinlesenForm, nachricht, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning,
                            "Annahmestellen einlesen", nachricht);
                return true;
            }

            private void SicherungsVerzeichnisTextChangedAntwort(object sender, EventArgs e)
            {
                // Returns without effect when position 2 does not hold the backup form. Otherwise
                // the backup button is enabled only while a directory is entered.
                if (!(UnterFormulare[2].Formular is DatenSicherungForm formular)) return;
                formular.cmdSichern.Enabled = !String.IsNullOrEmpty(formular.txtVerzeichnis.Text);
            }

            private void WaehleZertifizierungsAntwortDateiAus(
                ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm)
            {
                // The request must be confirmed before a file can be chosen. Refusing or failing
                // leaves the dialog unopened and the file box unchanged.
                if (!ZertifizierungsAntragBestaetigen())
                {
                    return;
                }

                // dateiangabe stays empty when there is no preset or the preset failed validation,
                // and the dialog then starts from the last explorer location with no file name.
                string dateiangabe = string.Empty;
                if (!string.IsNullOrEmpty(ZertifizierungsAntwortDatei))
                {
                    dateiangabe = ZertifizierungsAntwortDatei;
                    // A preset response file is checked first; if it is invalid the dialog opens
                    // without it.
                    if (!ZertifizierungsAntwortDateiGueltig(dateiangabe, out string fehlermeldung))
                    {
                        MsgBox.Show(ZertifizierungsAntwortFormular, MessageBoxIcon.Information, fehlermeldung, FunktionenCore.ProgrammTitel,
                                    TaskDialogCommonIcon.Information, "Zertifizierungsantwort einlesen", fehlermeldung);
                        dateiangabe = string.Empty;
                    }
                }

                zertifizierungsAntwortEinlesenForm.openFileDialog.Title = "Wählen Sie die Zertifizierungsantwort aus, die Sie einlesen wollen.";
                if (!string.IsNullOrEmpty(dateiangabe))
                {
                    try
                    {
                        // GetDirectoryName throws on malformed paths, so the last explorer
                        // location is the fallback.
                        zertifizierungsAntwortEinlesenForm.openFileDialog.InitialDirectory = Path.GetDirectoryName(dateiangabe);
                    }
                    catch
                    {
                        zertifizierungsAntwortEinlesenForm.openFileDialog.InitialDirectory = FunktionenCore.LetztesExplorerVerzeichnis;
                    }
                }
                else
                {
                    zertifizierungsAntwortEinlesenForm.openFileDialog.InitialDirectory = FunktionenCore.LetztesExplorerVerzeichnis;
                }
                if (!string.IsNullOrEmpty(dateiangabe))
                {
                    try
                    {
                        // A malformed preset path that makes GetFileName throw leaves the file
                        // name empty instead of aborting the dialog.
                        zertifizierungsAntwortEinlesenForm.openFileDialog.FileName = Path.GetFileName(dateiangabe);
                    }
                    catch
                    {
                        zertifizierungsAntwortEinlesenForm.openFileDialog.FileName = string.Empty;
                    }
                }
                else
                {
                    zertifizierungsAntwortEinlesenForm.openFileDialog.FileName = string.Empty;
                }
                zertifizierungsAntwortEinlesenForm.openFileDialog.ShowReadOnly = false;
                zertifizierungsAntwortEinlesenForm.openFileDialog.AutoUpgradeEnabled = true;
                // Removing before adding keeps exactly one FileOk subscription, however often the
                // dialog is opened.
                zertifizierungsAntwortEinlesenForm.openFileDialog.FileOk -= ZertifizierungAntwortDateiOk;
                zertifizierungsAntwortEinlesenForm.openFileDialog.FileOk += ZertifizierungAntwortDateiOk;
                // Builds the single filter "Zertifizierungsantwort (*.p7c)|*.p7c", so FilterIndex
                // 1 selects it.
                string filter = "Zertifizierungsantwort ";
                filter += "(*.p7c)";
                filter += "|";
                filter += "*.p7c";
                zertifizierungsAntwortEinlesenForm.openFileDialog.Filter = filter;
                zertifizierungsAntwortEinlesenForm.openFileDialog.FilterIndex = 1;
                DialogResult result = zertifizierungsAntwortEinlesenForm.openFileDialog.ShowDialog(zertifizierungsAntwortEinlesenForm);
                // Cancel leaves the file box unchanged. Any other result writes the chosen file
                // name into it.
                if (result == DialogResult.Cancel)
                    return;

                zertifizierungsAntwortEinlesenForm.txtDatei.Text = zertifizierungsAntwortEinlesenForm.openFileDialog.FileName;
            }


            /// <summary>
            /// Returns true only when the certificate and request exist, the file is valid, the
            /// crypt layer read it and the result was saved. Messages appear only in dialog or OLE
            /// mode, but every failure is logged and protocoled.
            /// </summary>
            private bool VerarbeiteZertifizierungsAntwortDatei(Form owner, string zertifizierungsAntwortDatei)
            {
                FunktionenCore.ProgrammLogger.Info(string.Format(StringHelper.FormatProvider, "lese Zertifizierungsantwortdatei \"{0}\" ein", zertifizierungsAntwortDatei));

                string nachricht;

                // A missing certificate or request is checked before the file, so no file access
                // happens in that case.
                if (AktivesZertifikat?.ZertifizierungsAntrag == null)
                {
                    nachricht = "Das Zertifikat zu der der Zertifizierungsantwort wurde nicht angegeben!";

                    if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                        MsgBox.Show(owner, nachricht, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning,
                                    "Zertifizierungsantwort einlesen", nachricht);

                    FunktionenCore.ProgrammLogger.Warn(nachricht);
                    ProtokolliereZertifizierungsAntwort(nachricht, false);
                    return false;
                }

                if (!ZertifizierungsAntwortDateiGueltig(zertifizierungsAntwortDatei, out nachricht))
                {
                    if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                        MsgBox.Show(owner, nachricht, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning,
                                    "Zertifizierungsantwort einlesen", nachricht);

                    FunktionenCore.ProgrammLogger.Warn(nachricht);
                    ProtokolliereZertifizierungsAntwort(nachricht, false);
                    return false;
                }

                // The owner may be another form type, in which case the cast yields null and the
                // Arbeite resets below are skipped.
                var zertifizierungsAntwortEinlesenForm = owner as ZertifizierungsAntwortEinlesenForm;

                // Crypt operations log into the configured protocol directory under the request
                // Id, with the decrypted output directory passed alongside.
                ICryptProtokollierung protokollierung = new Crypt.CryptProtokollierung(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, ((ZertifikatsDaten)AktivesZertifikat.ZertifizierungsAntrag).Id, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);

                string fehlermeldung = default;
                Crypt.ZertifizierungsantwortInfoEnum info = default;
                // The certificate directory, request Id and password identify the key the response
                // must match. info and fehlermeldung are filled by ref when reading fails.
                if (!FunktionenCore.Crypt.ZertifizierungsantwortEinlesen(AktivesZertifikat.ZertifikatsVerzeichnis, ((ZertifikatsDaten)AktivesZertifikat.ZertifizierungsAntrag).Id, AktivesZertifikat.ZertifizierungsAntrag.Kennwort,
                                                  zertifizierungsAntwortDatei, ref info, protokollierung, ref fehlermeldung))
                {
                    nachricht = fehlermeldung;
                    // Two failure kinds replace the crypt layer's message with a user-facing text
                    // that names the file. Any other kind keeps fehlermeldung as is.
                    switch (info)
                    {
                        case Crypt.ZertifizierungsantwortInfoEnum.CertificateLoadFailure:
                            nachricht = string.Format(StringHelper.FormatProvider,
                                                      "Die Datei mit der Zertifizierungsantwort \"{0}\" ist beschädigt oder passt nicht zu Ihrem privaten Schlüssel!",
                                                      zertifizierungsAntwortDatei);
                            nachricht += " Bitte laden Sie die Datei erneut unter http://trustcenter.example -> Online Auftragsverfolgung herunter.";
                            break;

                        case Crypt.ZertifizierungsantwortInfoEnum.InvalidCertificatesInPKCS7:
                            nachricht = string.Format(StringHelper.FormatProvider,
                                                      "Die Datei mit der Zertifizierungsantwort \"{0}\" passt nicht zu Ihrem privaten Schlüssel!",
                                                      zertifizierungsAntwortDatei);
                            nachricht += " Bitte laden Sie die Datei erneut unter http://trustcenter.example -> Online Auftragsverfolgung herunter.";
                            break;
                    }

                    if (zertifizierungsAntwortEinlesenForm != null)
                        zertifizierungsAntwortEinlesenForm.Arbeite = false;

                    if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                        MsgBox.Show(owner, nachricht, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Zertifizierungsantwort einlesen", nachricht);

                    FunktionenCore.ProgrammLogger.Warn(nachricht);
                    ProtokolliereZertifizierungsAntwort(nachricht, false);
                    return false;
                }

                try
                {
                    // The response is copied into the certificate directory, overwriting a file of
                    // the same name. A missing name or a failed copy is only logged and does not
                    // stop processing.
                    var dateiName = Path.GetFileName(zertifizierungsAntwortDatei);
                    if (dateiName != null)
                    {
                        var neueCertDatei = Path.Combine(AktivesZertifikat.ZertifikatsVerzeichnis, dateiName);
                        File.Copy(zertifizierungsAntwortDatei, neueCertDatei, true);
                    }
                    else
                    {
                        nachricht = "Der Dateiname der Zertifizierungsantwort kann nicht ermittelt werden!";
                        FunktionenCore.ProgrammLogger.Warn(nachricht);
                    }
                }
#pragma warning disable CA1031 //Catch general exception
                catch (Exception e)
#pragma warning restore CA1031
                {
                    nachricht = string.Format(StringHelper.FormatProvider, "Die Zertifizierungsantwort kann nicht in das Zertifikatsverzeichnis kopiert werden! {0}", e.Message);
                    FunktionenCore.ProgrammLogger.Warn(nachricht);
                }

                //Wenn es noch keiner Zertifizierungsantrag-Bestaetigung gab, muss dies nachgeholt werden
                if (AktivesZertifikat.ZertifizierungsAntrag.AntragBestaetigtAm == null &&
                    string.IsNullOrEmpty(AktivesZertifikat.ZertifizierungsAntrag.AuftragsNummer))
                {
                    AktivesZertifikat.ZertifizierungsAntrag.AntragBestaetigtAm = DateTime.Now;
                }

                // Saving makes the read response and any new confirmation date persistent. A
                // failure is protocoled and returns false without a message box.
                if (!ZertifizierungsAntwortSpeichern(out fehlermeldung))
                {
                    ProtokolliereZertifizierungsAntwort(fehlermeldung, false);
                    return false;
                }

                // An empty information text is logged on success.
                ProtokolliereZertifizierungsAntwort(String.Empty, true);


                if (zertifizierungsAntwortEinlesenForm != null)
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;

                nachricht = "Die Zertifizierungsantwort wurde erfolgreich eingelesen!";

                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                    MsgBox.Show(owner, nachricht, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning,
                                "Zertifizierungsantwort einlesen", nachricht);

                return true;
            }
        }
    }
}
