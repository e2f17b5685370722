/*
 * Runs the wizard that brings a certification response into an existing certificate. Einlesen
 * stores the active certificate, builds three sub-forms in the order of ZertifizierungsAntwortEnum
 * and wires their buttons. It then shows the dialog and turns the dialog result into the process
 * exit code. The response can be chosen as a .p7c file, which ZertifizierungAntwortDateiOk checks
 * before the open dialog may close. It can also be fetched over OSTC, which builds a request file,
 * sends it, decodes the returned Base64 public key into a temporary .p7c file and hands that file
 * on for processing. The handlers share AktivesZertifikat, Index, UnterFormulare and Guid: Index
 * selects the active sub-form by list position, and Guid ties each response log entry to the
 * request's log entry.
 */
namespace Solratia.dakota
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using C1.Win.C1Win7Pack;
    using Solratia.dakota.Common;
    using Solratia.dakota.Views;

    public partial class DakotaGui
    {
        /// <summary>
        /// Klasse zum Einlesen der Zertifizierungsantwort
        /// </summary>
        public partial class ZertifizierungsAntwortEinlesen
        {
            #region Zertifizierungsantwort Enum

            /// <summary>
            /// Die Reihenfolge der Formulare, die nach und nach durchlaufen werden müssen
            /// </summary>
            public enum ZertifizierungsAntwortEnum
            {
                /// <summary>
                /// Das Formular, um die Zertifizierungsantwortdatei einzulesen
                /// </summary>
                ZertifizierungsAntwortEinlesen,

                /// <summary>
                /// Das Formular, um die Annahmestellen einzulesen
                /// </summary>
                AnnahmeStellenEinlesen,

                /// <summary>
                /// Das Formular, für die Sicherung
                /// </summary>
                Sicherung,

                /// <summary>
                /// Das Formular, wenn alles fertig ist
                /// </summary>
                Fertig,
            }
            #endregion

            #region ZertifizierungsAntwort-UnterFormular

            /// <summary>
            /// Führt die Zertifizierungsantwort aus
            /// </summary>
            public class ZertifizierungsAntwortUnterFormular
            {
                /// <summary>Das Formular</summary>
                public System.Windows.Forms.Form Formular { get; set; }

                /// <summary>Index</summary>
                public ZertifizierungsAntwortEnum Index { private get; set; }
            }
            #endregion

            #region Zertifizierungsantwort speichern

            /// <summary>
            /// Zertifizierungsantwort speichern
            /// </summary>
            /// <param name="err">Fehlermeldung</param>
            /// <returns>true = speichern hat geklappt, false = ansonsten</returns>
            private bool ZertifizierungsAntwortSpeichern(out string err)
            {
                // The read-in time is set first and stays on the in-memory request even when one
                // of the save steps below fails.
                AktivesZertifikat.Antrag.ZertifizierungsAntwortEingelesenAm = DateTime.Now;

                // When no log directory is configured, krypt stays null and is passed to
                // LeseZertifikatDetails as null.
                ICryptProtokollierung krypt = null;
                if (!string.IsNullOrWhiteSpace(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll))
                {
                    krypt = new Crypt.CryptProtokollierung(
                        FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                        AktivesZertifikat.Antrag.Id,
                        null);
                }

                // DAKOTA_DE maps to the DakotaDe prefix. Any other variant maps to DakotaAdt.
                Crypt.ZertifikatsDetails zertifikatsDetail = FunktionenCore.Crypt.LeseZertifikatDetails(
                    AktivesZertifikat.ZertifikatsVerzeichnis,
                    AktivesZertifikat.Antrag.Id,
                    FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.DAKOTA_DE
                    ? Crypt.ProcedurePrefix.DakotaDe
                    : Crypt.ProcedurePrefix.DakotaAdt,
                    krypt,
                    out var fehler);

                // The validity dates are copied only when no error text came back. A failed read
                // leaves the previous dates in place and does not stop the save.
                if (string.IsNullOrWhiteSpace(fehler))
                {
                    AktivesZertifikat.Antrag.ZertifikatGueltigVon = zertifikatsDetail.GueltigVon;
                    AktivesZertifikat.Antrag.ZertifikatGueltigBis = zertifikatsDetail.GueltigBis;
                }

                var dateiMitPfad = Path.Combine(AktivesZertifikat.ZertifikatsVerzeichnis, "Zert.ini");

                // First persistence step, written to Zert.ini in the certificate directory. On
                // failure the user sees the combined message, err keeps SetZertifikat's text, and
                // the second step is not attempted.
                if (!AktivesZertifikat.SetZertifikat(dateiMitPfad, out err))
                {
                    var fehlerMeldung = "Die Zertifizierungsantwort kann nicht gespeichert werden! " + err;
                    MsgBox.Show(
                        ZertifizierungsAntwortFormular,
                        MessageBoxIcon.Asterisk,
                        fehlerMeldung,
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information,
                        "Zertifizierungsantwort speichern",
                        fehlerMeldung);
                    return false;
                }

                // Second step: registers the certificate in a Zertifikate collection built from
                // the program configuration with its proxy settings. It stores the certificate's
                // description, security question and answer.
                Zertifikate zertifikate = new Zertifikate(FunktionenCore.Konfiguration)
                {
                    ProxyKonfiguration = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration
                };

                if (!zertifikate.SetzeZertifikat(
                    AktivesZertifikat.ZertifikatsVerzeichnis,
                    AktivesZertifikat.Bezeichnung,
                    AktivesZertifikat.Sicherheitsfrage,
                    AktivesZertifikat.Sicherheitsantwort,
                    out err))
                {
                    var fehlerMeldung = "Die Zertifizierungsantwort kann nicht gespeichert werden! " + err;
                    MsgBox.Show(
                        ZertifizierungsAntwortFormular,
                        MessageBoxIcon.Asterisk,
                        fehlerMeldung,
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information,
                        "Zertifizierungsantwort speichern",
                        fehlerMeldung);
                    return false;
                }

                // Reached only when both persistence steps succeeded.
                return true;
            }
            #endregion

            #region Zertifizierungantwort Datei okay

            /// <summary>
            /// Datei 'öffnen' button wurde gedrückt
            /// </summary>
            /// <param name="sender">Das OpenFileDialog</param>
            /// <param name="e">Funktionsaufrufdaten</param>
            private void ZertifizierungAntwortDateiOk(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // The wait cursor is reset only on the valid-file path. On the rejection path it
                // stays until the UI changes it again.
                Cursor.Current = Cursors.WaitCursor;
                OpenFileDialog clsFileDialog = (OpenFileDialog)sender;

                if (clsFileDialog == null)
                {
                    return;
                }

                var datei = clsFileDialog.FileName;
                // The chosen path is recorded before validation, so a rejected file also updates
                // the remembered explorer location.
                FunktionenCore.LetztesExplorerVerzeichnis = datei;

                // A valid file lets the open dialog close normally. An invalid one shows err and
                // sets e.Cancel, which keeps the dialog open so another file can be picked.
                if (this.ZertifizierungsAntwortDateiGueltig(datei, out var err))
                {
                    Cursor.Current = Cursors.Default;
                    return;
                }

                MsgBox.Show(
                    this.ZertifizierungsAntwortFormular,
                    MessageBoxIcon.Asterisk,
                    err,
                    FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Information,
                    "Zertifizierungsantwort einlesen",
                    err);
                e.Cancel = true;
            }

            /// <summary>
            /// Datei noch einmal prüfen ob es eine gültige Datei ist
            /// </summary>
            /// <param name="datei">Mit welcher Datei gearbeitet wird</param>
            /// <param name="err">Ein möglicher Fehler</param>
            /// <returns>true wenn Datei gültig, false ansonsten</returns>
            private bool ZertifizierungsAntwortDateiGueltig(string datei, out string err)
            {
                err = string.Empty;

                // The extension check comes first and ignores case. "Antwort.P7C" passes, while
                // "Antwort.p7b" or a name without an extension fails with a message naming the
                // program variant.
                if (string.Compare(Path.GetExtension(datei), ".p7c", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    err = string.Format(
                        DakotaConstant.FormatProvider,
                        "Dies ist keine Zertifizierungsantwort von {0}!",
                        Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
                    return false;
                }

                // Reading FileInfo.Length throws for a missing or inaccessible file. That
                // exception is turned into err instead of escaping the event handler. An existing
                // but empty file is rejected separately.
                try
                {
                    FileInfo fileInfo = new FileInfo(datei);
                    if (fileInfo.Length == 0)
                    {
                        err = string.Format(
                            DakotaConstant.FormatProvider,
                            "Die Zertifizierungsantwort \"{0}\" ist nicht zulässig, da sie leer ist!",
                            datei);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Zertifizierungsantwort \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                    return false;
                }

                // Checked only after the file checks pass, so a missing request is reported only
                // for a non-empty .p7c file.
                if (AktivesZertifikat?.Antrag == null)
                {
                    err = "Das Zertifikat zu der der Zertifizierungsantwort wurde nicht angegeben!";
                    return false;
                }

                // The file name must begin with the first eight characters of the request Id,
                // ignoring case. For Id "AB12CD34EF", "ab12cd34.p7c" passes, while "XY99.p7c"
                // fails with a hint to pick "AB12CD34.p7c". This needs an Id of at least eight
                // characters, because Substring(0, 8) throws on a shorter one. The article "Ihrer"
                // or "Ihrem" follows the variant so it agrees with the variant's ID term.
                if (!Path.GetFileNameWithoutExtension(datei).StartsWith(AktivesZertifikat.Antrag.Id.Substring(0, 8), StringComparison.OrdinalIgnoreCase))
                {
                    err = string.Format(
                        DakotaConstant.FormatProvider,
                        "Diese Zertifizierungsantwort passt nicht zu {0} {1}! Wählen Sie Datei \"{2}.p7c\" aus",
                        FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.DAKOTA_DE ? "Ihrer" : "Ihrem",
                        Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante),
                        AktivesZertifikat.Antrag.Id.Substring(0, 8));
                    return false;
                }

                return true;
            }
            #endregion

            #region Zertifizierungsantwort holen

            /// <summary>
            /// Button Zertifizierungsantwort holen (Internet) wurde gedrückt
            /// </summary>
            /// <param name="zertifizierungsAntwortEinlesenForm">Das Formular zum Einlesen der Zertifizierungsantwort</param>
            private void HoleZertifizierungsAntwortDateiAb(ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm)
            {
                // When the confirmation returns false, the method leaves before any state change,
                // file or log entry.
                if (!this.ZertifizierungsAntragBestaetigen())
                {
                    return;
                }

                // Marks the form as busy. Each path below that logs a failure sets this back to
                // false before returning, and so does the success path.
                zertifizierungsAntwortEinlesenForm.Arbeite = true;

                string requestDateiMitPfad;
                string responseDateiMitPfad;

                try
                {
                    // The request and response names share the request Id and the UTC date of
                    // AntragGestelltAm, so the two files form a pair in the certificate directory.
                    // Any exception while building them is shown, logged as a warning and recorded
                    // as a failed response.
                    requestDateiMitPfad = Path.Combine(
                        AktivesZertifikat.ZertifikatsVerzeichnis,
                        string.Format(DakotaConstant.FormatProvider, "OstcSchluesselRequest_{0}_{1}.xml", AktivesZertifikat.Antrag.Id, Solratia.Common.SolratiaFunctions.GetUtcDateForFileName(AktivesZertifikat.Antrag.AntragGestelltAm)));
                    responseDateiMitPfad = Path.Combine(
                        AktivesZertifikat.ZertifikatsVerzeichnis,
                        string.Format(DakotaConstant.FormatProvider, "OstcSchluesselResponse_{0}_{1}.xml", AktivesZertifikat.Antrag.Id, Solratia.Common.SolratiaFunctions.GetUtcDateForFileName(AktivesZertifikat.Antrag.AntragGestelltAm)));
                }
                catch (Exception ex)
                {
                    var fehlerMeldung2 = "Die Zertifizierungsantwort kann nicht abgeholt werden! " + ex.Message;
                    MsgBox.Show(
                        zertifizierungsAntwortEinlesenForm,
                        MessageBoxIcon.Asterisk,
                        fehlerMeldung2,
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information,
                        "Zertifizierungsantwort abholen",
                        fehlerMeldung2);
                    FunktionenCore.ProgrammLogger.Warn(ex.Message);
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    this.ProtokolliereZertifizierungsAntwort(fehlerMeldung2, false);

                    return;
                }

                Ostc ostcAnbindung = new Ostc(FunktionenCore.ProgrammLogger);

                // The key data identifies the request by its order number and Id.
                var ostcSchluesselDaten = new Ostc.OstcSchluesselDaten
                {
                    Auftragsnummer = AktivesZertifikat.Antrag.AuftragsNummer,
                    Id = AktivesZertifikat.Antrag.Id,
                };

                // The sender is taken from the configuration's active certificate, not from the
                // AktivesZertifikat property used elsewhere in this method. The receiver is the
                // configured trust center, and the application block carries product, manufacturer
                // and registration Id.
                var transportDaten = new Ostc.TransportDaten
                {
                    Absender = new Ostc.Absender
                    {
                        Id = (
                                FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id),
                        Name = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Institution,
                    },
                    Empfaenger = new Ostc.Empfaenger
                    {
                        Id = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.TrustCenterId,
                    },
                    Application =
                    new Ostc.Application
                    {
                        Product = FunktionenCore.KonfigurationGesamt.DakotaApplication.Product,
                        Manufacturer = FunktionenCore.KonfigurationGesamt.DakotaApplication.Manufacturer,
                        RegistrationId = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.RegistrationId,
                    },
                };

                // Same variant mapping as for the certificate details: DAKOTA_DE gives DakotaDe,
                // and every other variant gives DakotaAdt.
                var ostcProcedure = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.DAKOTA_DE ? Ostc.OstcProcedure.DakotaDe : Ostc.OstcProcedure.DakotaAdt;

                var schluesselAbholenUrl = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.UrlZertifikatAbholen;

                // Writes the OSTC request XML to requestDateiMitPfad. Nothing is sent yet. On
                // failure the builder's message is prefixed, shown and logged as a failed
                // response.
                if (!ostcAnbindung.SchluesselDateiAbholenErzeugen(
                    requestDateiMitPfad,
                    ostcProcedure,
                    ostcSchluesselDaten,
                    transportDaten,
                    out var fehlerMeldung))
                {
                    fehlerMeldung = "Die Zertifizierungsantwort kann nicht abgeholt werden! " + fehlerMeldung;
                    MsgBox.Show(
                        zertifizierungsAntwortEinlesenForm,
                        MessageBoxIcon.Asterisk,
                        fehlerMeldung,
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information,
                        "Zertifizierungsantwort abholen",
                        fehlerMeldung);
                    this.ProtokolliereZertifizierungsAntwort(fehlerMeldung, false);
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    return;
                }

                // The send form receives both file paths together with URL, port, SSL flag, the
                // proxy chosen for that URL and the OSTC credentials. ShowDialog blocks until the
                // transfer form is closed.
                OstcVersandForm ostcVersandForm = new OstcVersandForm
                {
                    Text = "Zertifizierungsantwort abholen",
                    OstcFunktion = OstcVersandForm.OstcFunktionEnum.ZertifizierungsAntwortAbholen,
                    Url = schluesselAbholenUrl,
                    Port = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.PortZertifikatAbholen,
                    Ssl = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.SslZertifikatAbholen,
                    Proxy = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.GetHttpHttpsProxy(schluesselAbholenUrl),
                    RegistrationId = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.RegistrationId,
                    Benutzername = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.Benutzername,
                    Kennwort = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.Kennwort,
                    RequestDatei = requestDateiMitPfad,
                    ResponseDatei = responseDateiMitPfad,
                };
                ostcVersandForm.ShowDialog(zertifizierungsAntwortEinlesenForm);

                // The request and response files are deleted on both the failure and the success
                // path. Only the public key taken from the send form is used after this point.
                OstcAnbindung ostc = new OstcAnbindung();
                if (!ostcVersandForm.Ergebnis)
                {
                    FunktionenCore.ProgrammLogger.Warn(ostcVersandForm.FehlerMeldung);
                    this.ProtokolliereZertifizierungsAntwort(ostcVersandForm.FehlerMeldung, false);
                    ostc.LoescheRequestUndResponseDatei(requestDateiMitPfad, responseDateiMitPfad);
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    return;
                }

                ostc.LoescheRequestUndResponseDatei(requestDateiMitPfad, responseDateiMitPfad);

                // An empty or whitespace-only key counts as a failed fetch, even though the
                // transfer itself reported success.
                if (string.IsNullOrWhiteSpace(ostcVersandForm.OeffentlicherSchluessel))
                {
                    MsgBox.Show(
                        zertifizierungsAntwortEinlesenForm,
                        MessageBoxIcon.Asterisk,
                        "Die Zertifizierungsantwort enthält keinen öffentlichen Schlüssel!",
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information,
                        "Zertifizierungsantwort abholen",
                        "Die Zertifizierungsantwort enthält keinen öffentlichen Schlüssel!");
                    this.ProtokolliereZertifizierungsAntwort(
                        "Die Zertifizierungsantwort enthält keinen öffentlichen Schlüssel!",
                        false);
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    return;
                }

                var base64OeffentlicherSchluessel = ostcVersandForm.OeffentlicherSchluessel;

                // The temporary directory holds the decoded key file only while
                // VerarbeiteZertifizierungsAntwortDatei runs. It is deleted again after
                // processing, whether processing succeeds or not.
                var tempPfad = Helper.GetTempDirectory();

                if (!Helper.CreateDirectory(tempPfad, out fehlerMeldung))
                {
                    var fehlerMeldung2 = $"Der öffentliche Schlüssel kann nicht verarbeitet werden! {fehlerMeldung}";
                    MsgBox.Show(
                        zertifizierungsAntwortEinlesenForm,
                        MessageBoxIcon.Asterisk,
                        fehlerMeldung2,
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information,
                        "Zertifizierungsantwort abholen",
                        fehlerMeldung2);
                    FunktionenCore.ProgrammLogger.Warn(fehlerMeldung2);
                    this.ProtokolliereZertifizierungsAntwort(fehlerMeldung2, false);
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    Helper.DeleteDirectory(tempPfad, true);
                    return;
                }

                // If the decoder throws, the array stays null and the exception text lands in
                // fehlerMeldung. Otherwise fehlerMeldung still holds whatever CreateDirectory
                // returned.
                byte[] binaryOeffentlicherSchluessel = null;
                try
                {
                    binaryOeffentlicherSchluessel = Solratia.Common.Base64.ToByteArray(base64OeffentlicherSchluessel);
                }
                catch (Solratia.Common.SolratiaException ex)
                {
                    fehlerMeldung = ex.Message;
                }

                // Continuing needs both a decoded array and a blank fehlerMeldung. Any text left
                // there stops the fetch, even when decoding worked.
                if (binaryOeffentlicherSchluessel == null || !string.IsNullOrWhiteSpace(fehlerMeldung))
                {
                    var fehlerMeldung2 = "Der öffentliche Schlüssel kann nicht verarbeitet werden! " + fehlerMeldung;
                    MsgBox.Show(
                        zertifizierungsAntwortEinlesenForm,
                        MessageBoxIcon.Asterisk,
                        fehlerMeldung2,
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information,
                        "Zertifizierungsantwort abholen",
                        fehlerMeldung2);
                    FunktionenCore.ProgrammLogger.Warn(fehlerMeldung2);
                    this.ProtokolliereZertifizierungsAntwort(fehlerMeldung2, false);
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    return;
                }

                string oeffentlicherSchluesselPfadDatei;
                try
                {
                    // The file is named "<Id>.p7c", which meets the extension and name-prefix
                    // rules that ZertifizierungsAntwortDateiGueltig applies to a file chosen by
                    // hand.
                    oeffentlicherSchluesselPfadDatei = Path.Combine(tempPfad, string.Format(DakotaConstant.FormatProvider, "{0}.p7c", AktivesZertifikat.Antrag.Id));
                    // FileMode.Create replaces an older file of the same name. Closing the writer
                    // also closes the stream, and the using block disposes it again when an
                    // exception occurs.
                    using (FileStream fileStream = new FileStream(oeffentlicherSchluesselPfadDatei, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        BinaryWriter binaryWriter = new BinaryWriter(fileStream);
                        binaryWriter.Write(binaryOeffentlicherSchluessel);
                        binaryWriter.Close();
                        fileStream.Close();
                    }
                }
                catch (Exception ex)
                {
                    var fehlerMeldung2 = string.Format(DakotaConstant.FormatProvider, "Der öffentliche Schlüssel kann nicht verarbeitet werden! {0}", ex.Message);
                    MsgBox.Show(
                        zertifizierungsAntwortEinlesenForm,
                        MessageBoxIcon.Asterisk,
                        fehlerMeldung2,
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information,
                        "Zertifizierungsantwort abholen",
                        fehlerMeldung2);
                    FunktionenCore.ProgrammLogger.Warn(fehlerMeldung2);
                    this.ProtokolliereZertifizierungsAntwort(fehlerMeldung2, false);
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    Helper.DeleteDirectory(tempPfad, true);
                    return;
                }

                // On failure only the remembered response file is cleared and the temporary
                // directory removed. This method neither logs nor resets Arbeite on this path.
                if (!this.VerarbeiteZertifizierungsAntwortDatei(zertifizierungsAntwortEinlesenForm, oeffentlicherSchluesselPfadDatei))
                {
                    this.ZertifizierungsAntwortDatei = string.Empty;
                    Helper.DeleteDirectory(tempPfad, true);
                    return;
                }

                // Success path: the temporary directory is removed, a successful response is
                // logged with empty information, and the wizard moves on to the acceptance-points
                // step and redraws.
                Helper.DeleteDirectory(tempPfad, true);
                this.ProtokolliereZertifizierungsAntwort(string.Empty, true);
                zertifizierungsAntwortEinlesenForm.Arbeite = false;
                this.Index = ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen;
                this.ZertifizierungsAntwortFormular.AktualsiereAnzeige();
            }
            #endregion

            #region Zertifizierungsantwort protokollieren

            /// <summary>
            /// Protokolliert die Zertifizierungsantwort
            /// </summary>
            /// <param name="information">Text</param>
            /// <param name="aktionErfolgreichAusgefuehrt">Erfolgreicher Durchlauf</param>
            private void ProtokolliereZertifizierungsAntwort(string information, bool aktionErfolgreichAusgefuehrt)
            {
                // Unlike AntragProtokollieren, this reads the Optionen chain without null checks,
                // so it expects the general options to be loaded.
                AntwortProtokollieren zertifikatAnfrageProtokollieren = new AntwortProtokollieren();
                Protokoll protokoll = new Protokoll(AktivesZertifikat.ZertifikatsVerzeichnis)
                {
                    ProtokolleintraegeBegrenzen = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen,
                    MaximaleAnzahlProtokolleintraege = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl,
                    RestAnzahlProtokolleintraege = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl,
                };
                // Read errors are ignored. A null list or no matching request entry leaves Guid at
                // the value it already had.
                List<Protokoll.ProtokollEintrag> protokollEintraege = protokoll.AlleProtokolleintraegeLesen(out _);
                if (protokollEintraege != null)
                {
                    foreach (Protokoll.ProtokollEintrag protokollEintrag in protokollEintraege)
                    {
                        // Same match as for request entries: request file type, Id and certificate
                        // directory, compared ignoring case. Response entries also carry the
                        // request file type, so an earlier response entry can match as well.
                        if (protokollEintrag.DateiTyp == DakotaConstant.FileType.ZertifizierungsAntrag && string.Compare(protokollEintrag.Id, AktivesZertifikat.Antrag.Id, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(protokollEintrag.ZertifikatsVerzeichnis, AktivesZertifikat.ZertifikatsVerzeichnis, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            this.Guid = protokollEintrag.Guid;
                            break;
                        }
                    }
                }

                // The entry is written under the found or already held Guid, so it lands on the
                // request's existing log record.
                zertifikatAnfrageProtokollieren.ProtokolliereZertifizierungsAntwort(AktivesZertifikat, Guid, information, aktionErfolgreichAusgefuehrt);
            }
            #endregion

            #region Annahmestellen einlesen
            
            /// <summary>
            /// Einlesen der Annahmestellendatei
            /// </summary>
            /// <param name="sender">Object</param>
            /// <param name="e">Funktionsaufrufdaten</param>
            private void AnnahmeStellenDateiAuswahl_Click(object sender, EventArgs e)
            {
                // UnterFormulare is indexed by (int)Index, which works because Einlesen adds the
                // sub-forms in enum order. When the current sub-form is not the acceptance-points
                // form, the as cast yields null and the click does nothing.
                AnnahmeStellenEinlesenForm annahmeStellenForm = this.UnterFormulare[(int)Index].Formular as AnnahmeStellenEinlesenForm;
                if (annahmeStellenForm == null)
                {
                    return;
                }

                AnnahmeStellen annahmeStelle = new AnnahmeStellen();
                annahmeStelle.WaehleAnnahmeStellenDateiAus(annahmeStellenForm);
            }

            /// <summary>
            /// Stammdatenhaltung Update Button wurde gedrückt
            /// </summary>
            /// <param name="sender">Object</param>
            /// <param name="e">Funktionsaufrufdaten</param>
            private void StammdatenUpdateClick(object sender, EventArgs e)
            {
                AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm = this.UnterFormulare[(int)Index].Formular as AnnahmeStellenEinlesenForm;
                if (annahmeStellenEinlesenForm == null)
                {
                    return;
                }

                // Only a successful download moves the wizard on to the backup step. On failure
                // Index stays where it is.
                if (LadeStammdatenDateiHerunter(annahmeStellenEinlesenForm, true))
                {
                    this.Index = ZertifizierungsAntwortEnum.Sicherung;
                    this.ZertifizierungsAntwortFormular.AktualsiereAnzeige();
                }
            }
            #endregion

            #region Einlesen der Zertifizierungsantwortdatei
            /// <summary>
            /// Einlesen der Zertifizierungsantwort
            /// </summary>
            /// <param name="zertifizierungsAntwortDatei">Die Zertifizierungsantwort-Datei</param>
            /// <param name="aktivesZertifikat">Das aktive Zertifikat</param>
            /// <returns>True wenn erfolgreich, ansonsten False</returns>
            public bool Einlesen(string zertifizierungsAntwortDatei, Zertifikat aktivesZertifikat)
            {
                // The certificate and response file are stored before the forms are built, because
                // the handlers wired below read them through this instance.
                this.AktivesZertifikat = aktivesZertifikat;

                this.ZertifizierungsAntwortDatei = zertifizierungsAntwortDatei;
                this.ZertifizierungsAntwortFormular = new ZertifizierungsAntwortForm(this);

                // The list positions must equal the enum values 0, 1 and 2, because handlers look
                // up their form with (int)Index. Fertig has no sub-form of its own.
                this.UnterFormulare = new List<ZertifizierungsAntwortUnterFormular>
                {
                    new ZertifizierungsAntwortUnterFormular
                    {
                        Index = ZertifizierungsAntwortEnum.ZertifizierungsAntwortEinlesen,
                        Formular = new ZertifizierungsAntwortEinlesenForm(this.FuelleProxyFormular),
                    },
                };
                ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm = this.UnterFormulare[0].Formular as ZertifizierungsAntwortEinlesenForm;
                if (zertifizierungsAntwortEinlesenForm != null)
                {
                    // The lambdas capture the created form, so each button works on its own
                    // sub-form instead of looking it up by Index.
                    zertifizierungsAntwortEinlesenForm.cmdEinlesen.Click += (sender, args) => this.WaehleZertifizierungsAntwortDateiAus(zertifizierungsAntwortEinlesenForm);
                    zertifizierungsAntwortEinlesenForm.cmdAbholen.Click += (sender, args) => this.HoleZertifizierungsAntwortDateiAb(zertifizierungsAntwortEinlesenForm);
                }

                this.UnterFormulare.Add(
                    new ZertifizierungsAntwortUnterFormular
                    {
                        Index = ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen,
                        Formular = new AnnahmeStellenEinlesenForm(this.FuelleProxyFormular, null),
                    });
                AnnahmeStellenEinlesenForm annahmeStellenEinlesenForm = this.UnterFormulare[1].Formular as AnnahmeStellenEinlesenForm;
                if (annahmeStellenEinlesenForm != null)
                {
                    annahmeStellenEinlesenForm.cmdDatei.Click += this.AnnahmeStellenDateiAuswahl_Click;
                    // The ampersand makes the following letter the button's keyboard access key in
                    // Windows Forms.
                    annahmeStellenEinlesenForm.cmdDatei.Text = "Aus&wählen";
                    annahmeStellenEinlesenForm.cmdInternet.Click += this.StammdatenUpdateClick;
                }

                this.UnterFormulare.Add(
                    new ZertifizierungsAntwortUnterFormular
                    {
                        Index = ZertifizierungsAntwortEnum.Sicherung,
                        Formular = new DatenSicherungForm(this.SicherungsVerzeichnisTextChangedAntwort),
                    });

                // Automatic execution is switched on only when the program was started to create
                // or to renew a certification request.
                this.AktionAutomatischAusfuehren = FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.ZertifizierungsAntragErstellen
                                          || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.ZertifizierungsAntragErneuern;

                // Abort removes the certificate from the configuration and then deletes its
                // directory. A failed removal is shown and logged, but the directory deletion is
                // still attempted, and that result is only logged.
                var ergebnis = this.ZertifizierungsAntwortFormular.ShowDialog();
                if (ergebnis == DialogResult.Abort)
                {
                    if (!FunktionenCore.KonfigurationGesamt.Zertifikate.LoescheZertifikat(aktivesZertifikat.ZertifikatsVerzeichnis, out var err))
                    {
                        var meldung = string.Format(DakotaConstant.FormatProvider, "Das Zertifikat kann nicht gelöscht werden! {0}", err);
                        MsgBox.Show(
                            zertifizierungsAntwortEinlesenForm,
                            MessageBoxIcon.Exclamation,
                            meldung,
                            FunktionenCore.ProgrammTitel,
                            TaskDialogCommonIcon.Warning,
                            "Zertifikat löschen",
                            meldung);
                        FunktionenCore.ProgrammLogger.Warn(err);
                    }

                    if (!Helper.DeleteDirectory(aktivesZertifikat.ZertifikatsVerzeichnis, true, out err))
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                    }
                    else
                    {
                        FunktionenCore.ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "\"{0}\" wurde gelöscht", aktivesZertifikat.ZertifikatsVerzeichnis));
                    }
                }

                // OK gives exit code 0. Every other result, including Abort and Cancel, gives 6.
                // The return value is true only for OK.
                Environment.ExitCode = ergebnis == DialogResult.OK ? 0 : 6;

                return Environment.ExitCode == 0;
            }
            #endregion
        }

        /// <summary>
        /// Die Klasse protokolliert das Einlesen einer Zertifizierungsantwort.
        /// </summary>
        private class AntwortProtokollieren
        {
            /// <summary>
            /// Protokolliert eine Zertifizierungsantwort.
            /// </summary>
            /// <param name="aktivesZertifikat">Das aktive Zertifikat.</param>
            /// <param name="guidDesProtokollEintrags">Die GUID des Protokolleintrags.</param>
            /// <param name="information">Die zu protokollierende Information.</param>
            /// <param name="aktionErfolgreichAusgefuehrt">Wurde die Aktion erfolgreich durchgeführt?</param>
            public void ProtokolliereZertifizierungsAntwort(
                Zertifikat aktivesZertifikat,
                string guidDesProtokollEintrags,
                string information,
                bool aktionErfolgreichAusgefuehrt)
            {
                // The response entry uses the request file type but its own file name and the
                // fixed read-in action. This lets the request-type GUID search in
                // ProtokolliereZertifizierungsAntwort find it too. Unlike the request entry, no
                // encryption method is set.
                Protokoll.ProtokollEintrag protokolleintrag =
                    new Protokoll.ProtokollEintrag
                    {
                        Guid = guidDesProtokollEintrags,
                        Zeitpunkt = DateTime.Now,
                        Id = aktivesZertifikat.Antrag.Id,
                        ZertifikatsVerzeichnis = aktivesZertifikat.ZertifikatsVerzeichnis,
                        Dateiname = "Zertifizierungsantwort",
                        DateiTyp = DakotaConstant.FileType.ZertifizierungsAntrag,
                        Aktion = DakotaConstant.ActionType.ZertifizierungsAntwortEinlesen,
                        AktionErfolgreichAusgefuehrt = aktionErfolgreichAusgefuehrt,
                        Information = !string.IsNullOrWhiteSpace(information) ? information.TrimEnd() : information,
                        UebertragungsArt = UebertragungCore.TransmissionType.HttpsPost,
                        ExtraServer = DakotaConstant.Extra.ExtraServerType.OstcVerschluesselungsStelle_VS,
                        AuftragsNr = aktivesZertifikat.Antrag.AuftragsNummer,
                    };

                // The limit settings are read without null checks. A failed write is only logged
                // as a warning, and the caller is not told.
                Protokoll protokoll = new Protokoll(aktivesZertifikat.ZertifikatsVerzeichnis)
                {
                    ProtokolleintraegeBegrenzen = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen,
                    MaximaleAnzahlProtokolleintraege = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl,
                    RestAnzahlProtokolleintraege = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl,
                };

                if (protokoll.ProtokolleintragSchreiben(protokolleintrag, out var err) != Protokoll.ProcessingResult.Ok)
                {
                    FunktionenCore.ProgrammLogger.Warn(err);
                }
            }
        }
    }
}
