/*
 * Runs the key-generation and transport-check steps of a certificate application from inside the
 * nested request-data class. ErzeugeSchluessel checks the applicant data and picks a free numbered
 * certificate directory. It then creates that directory with the licence file, has the crypto
 * layer build the certification request, and stores the public key (Base64-encoded) and its hash
 * on the shared ZertifikatBeantragen object. The Pruefe methods copy one transport dialog's
 * entries into the same shared settings and hand them to VersandArt for checking; TesteVersandArt
 * runs a live test for the selected transfer type. Every method reports success as a bool and
 * shows messages only when DialogModus is set.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

using NLog;

using C1.Win.C1Command;
using C1.Win.C1FlexGrid;
using C1.Win.C1List;
using C1.Win.C1Win7Pack;

using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.RegHelper;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.Http;
using SOLRATIA.dakota.KundenServer;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Proxy;
using PgArgNachSolraTia = SOLRATIA.dakota.Konstanten.PgArgNachSolraTia;
using System.Security.Cryptography;
using SOLRATIA.dakota.Helper;

using Base64 = SOLRATIA.dakota.Base64.Base64;

namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {
        public partial class ZertifizierungsAntrag
        {
            private partial class AntragsDaten : IAntragsDaten
            {
                /// <summary>
                /// Builds the key pair and certification request for the current application and
                /// returns true only when the Base64 public key and a non-empty hash are both
                /// stored. Failures before the certificate directory exists just return false.
                /// Failures after it exists also remove that directory, so no half-built ZertN
                /// folder stays behind to block later numbering.
                /// </summary>
                private bool ErzeugeSchluessel(AntragSchluesselForm antragSchluesselForm)
                {
                    FunktionenCore.ProgrammLogger.Info("ErzeugeSchluessel");

                    // The wait cursor is set on the form and globally. Every exit path below
                    // resets both, so a new return path must do the same or the cursor stays busy.
                    if (DialogModus)
                    {
                        antragSchluesselForm.Cursor = Cursors.WaitCursor;
                        Cursor.Current = Cursors.WaitCursor;
                    }

                    string err;
                    // Validation runs before any file system work, so a rejected application
                    // leaves no directory to clean up.
                    if (!OstcAntragsdatenGueltig(out err))
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        if (DialogModus)
                        {
                            antragSchluesselForm.Cursor = Cursors.Default;
                            Cursor.Current = Cursors.Default;
                            var info = string.Format(StringHelper.FormatProvider, "Die Zertifizierungsanfrage kann nicht erstellt werden! {0}", err);
                            MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, info, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Antragsdaten prüfen", info);
                        }
                        return false;
                    }
                    // Clears the previous request key first, so a failed run never leaves the key
                    // from an earlier attempt in place.
                    ZertifikatBeantragen.OstcRequestSchluessel = string.Empty;

                    // One protocol object is shared by the request creation and the later hash
                    // calculation, so both steps log under the same application Id.
                    ICryptProtokollierung cryptProtokollierung = new Crypt.CryptProtokollierung(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);
                    // Starting number for the directory search. Each configured number greater
                    // than the current i lifts i to that number plus one. Example: numbers 3 and 5
                    // give 1 → 4 → 6, so the first attempt is Zert6. A number equal to the current
                    // i does not raise it.
                    var i = 1;
                    foreach (var zertifikat in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                        if (zertifikat.ZertifikatsNummer > i)
                            i = zertifikat.ZertifikatsNummer + 1;
                    // Tries ZertN, ZertN+1, … until a name is found whose directory does not exist
                    // yet. ZertifikatsNummer and VerzeichnisName keep the values of the last
                    // attempt, which is the free one.
                    do
                    {
                        // Each pass resets the path to the system directory before combining, so
                        // the names do not pile up as Sys\Zert6\Zert7.
                        ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis = FunktionenCore.KonfigurationGesamt.Allgemein.SystemVerzeichnis;
                        // Any exception while building the number, name or path ends the method
                        // with false before a directory is created or deleted.
                        try
                        {
                            ZertifikatBeantragen.Zertifikat.ZertifikatsNummer = i;
                            ZertifikatBeantragen.Zertifikat.VerzeichnisName = string.Format(StringHelper.FormatProvider, "Zert{0}", ZertifikatBeantragen.Zertifikat.ZertifikatsNummer);
                            ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis = Path.Combine(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, ZertifikatBeantragen.Zertifikat.VerzeichnisName);
                        }
                        catch (Exception exception)
                        {
                            FunktionenCore.ProgrammLogger.Warn(exception.Message);
                            if (DialogModus)
                            {
                                antragSchluesselForm.Cursor = Cursors.Default;
                                Cursor.Current = Cursors.Default;
                                var info = "Die Zertifizierungsanfrage kann nicht erstellt werden! " + exception.Message;
                                MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, info, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage erstellen", info);
                            }
                            return false;
                        }
                        // i already points one past the number just tried, so a pass that finds an
                        // existing directory moves on to the next number.
                        i++;
                    }
                    while (Directory.Exists(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis));

                    // From here on the directory exists, which is why every later failure also
                    // deletes it.
                    if (!LegeZertifikatsVerzeichnisAnUndKopiereLizenzdatei(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, out err))
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        if (DialogModus)
                        {
                            antragSchluesselForm.Cursor = Cursors.Default;
                            Cursor.Current = Cursors.Default;
                            var info = "Die Zertifizierungsanfrage kann nicht erstellt werden! " + err;
                            MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, info, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage erstellen", info);
                        }
                        return false;
                    }

                    // Filled through ref by the request creation and then read as a file path by
                    // FileToByteArray. Its value is a location on disk, not the key text.
                    string oeffentlicherSchluessel = null;
                    // Country is fixed to "DE" and the signature to RSA with SHA-256. The
                    // procedure prefix depends on the program variant: Oestiw gives DakotaOes,
                    // every other variant gives DakotaSta.
                    if (!FunktionenCore.Crypt.ZertifizierungsanfrageErstellen(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, ZertifikatBeantragen.Zertifikat.TrustCenterName, "DE", ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id, ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Oestiw ? Crypt.VerfahrensPraefixEnum.DakotaOes : Crypt.VerfahrensPraefixEnum.DakotaSta, ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Institution, ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnsprechPartner, Crypt.SignaturalgorithmusEnum.Rsa_Sha256, ref oeffentlicherSchluessel, cryptProtokollierung, ref err))
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        if (DialogModus)
                        {
                            antragSchluesselForm.Cursor = Cursors.Default;
                            Cursor.Current = Cursors.Default;
                            var info = "Die Zertifizierungsanfrage kann nicht erstellt werden! " + err;
                            MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, info, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage erstellen", info);
                        }
                        // The directory delete reuses err, so its own message replaces the
                        // original error only after that original has been logged and shown.
                        if (!Helper.Helper.DeleteDirectory(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, true, out err))
                            FunktionenCore.ProgrammLogger.Warn(err);
                        return false;
                    }

                    byte[] oeffentlicherSchluesselByteArray;
                    // Loads the key file written by the request creation so its raw bytes can be
                    // encoded.
                    if (!Helper.Helper.FileToByteArray(oeffentlicherSchluessel, out oeffentlicherSchluesselByteArray, out err))
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        if (DialogModus)
                        {
                            antragSchluesselForm.Cursor = Cursors.Default;
                            Cursor.Current = Cursors.Default;
                            var info = "Die Zertifizierungsanfrage kann nicht erstellt werden! " + err;
                            MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, info, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage erstellen", info);
                        }
                        if (!Helper.Helper.DeleteDirectory(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, true, out err))
                            FunktionenCore.ProgrammLogger.Warn(err);
                        return false;
                    }
                    // Failure here is signalled through err alone, so any non-empty err counts as
                    // an error even if a value was returned.
                    ZertifikatBeantragen.OstcRequestSchluessel = Base64.VerschluesseleBase64(oeffentlicherSchluesselByteArray, out err);
                    if (!string.IsNullOrEmpty(err))
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        if (DialogModus)
                        {
                            antragSchluesselForm.Cursor = Cursors.Default;
                            Cursor.Current = Cursors.Default;
                            var info = "Die Zertifizierungsanfrage kann nicht erstellt werden! " + err;
                            MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, info, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage erstellen", info);
                        }
                        if (!Helper.Helper.DeleteDirectory(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, true, out err))
                            FunktionenCore.ProgrammLogger.Warn(err);
                        return false;
                    }
                    // The hash is computed from the files in the certificate directory, using the
                    // same Id and password that created the request.
                    ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.HashCode = FunktionenCore.Crypt.ErmittleHashWertDesOeffentlichenSchluessels(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id, ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Kennwort, cryptProtokollierung, out err);
                    if (!string.IsNullOrEmpty(err))
                    {
                        FunktionenCore.ProgrammLogger.Warn(err);
                        if (DialogModus)
                        {
                            antragSchluesselForm.Cursor = Cursors.Default;
                            Cursor.Current = Cursors.Default;
                            var info = "Die Zertifizierungsanfrage kann nicht erstellt werden! " + err;
                            MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, info, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage erstellen", info);
                        }
                        if (!Helper.Helper.DeleteDirectory(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, true, out err))
                            FunktionenCore.ProgrammLogger.Warn(err);
                        return false;
                    }

                    // A call that reports no error but returns an empty hash is still treated as
                    // failure, with its own fixed message, because the application cannot go on
                    // without the hash.
                    if (string.IsNullOrEmpty(ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.HashCode))
                    {
                        const string info = "Die Zertifizierungsanfrage kann nicht erstellt werden, da der Hashcode des öffentlichen Schlüssels leer ist!";
                        FunktionenCore.ProgrammLogger.Warn("Hashcode des öffentlichen Schlüssels ist leer");
                        if (DialogModus)
                        {
                            antragSchluesselForm.Cursor = Cursors.Default;
                            Cursor.Current = Cursors.Default;
                            MsgBox.Show(antragSchluesselForm, MessageBoxIcon.Asterisk, info, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifizierungsanfrage erstellen", info);
                        }
                        if (!Helper.Helper.DeleteDirectory(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, true, out err))
                            FunktionenCore.ProgrammLogger.Warn(err);
                        return false;
                    }
                    // Success path: only the cursor is reset. The directory, number, key and hash
                    // stay on ZertifikatBeantragen for the following steps.
                    if (DialogModus)
                    {
                        antragSchluesselForm.Cursor = Cursors.Default;
                        Cursor.Current = Cursors.Default;
                    }
                    return true;
                }

                /// <summary>
                /// Copies the applicant fields of the current application into an OSTC applicant
                /// record and lets Ostc decide whether they are valid. Only the Antragsteller part
                /// of the wrapper object is passed on, and any reason for rejection comes back in
                /// err.
                /// </summary>
                private bool OstcAntragsdatenGueltig(out string err)
                {
                    var ostc = new Ostc();
                    Ostc.OstcAntragsDaten ostcAntragsdaten = new Ostc.OstcAntragsDaten()
                    {
                        Antragsteller = new Ostc.Antragsteller()
                        {
                            Id = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id,
                            Firma = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Institution,
                            Anrede = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnredeAnsprechPartner,
                            Nachname = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.NachnameAnsprechPartner,
                            Laenderkennzeichen = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Land,
                            Postleitzahl = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Postleitzahl,
                            Ort = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Ort,
                            Strasse = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Strasse,
                            Hausnummer = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.HausNummer,
                            Telefon = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefon.Nummer,
                            Telefax = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefax.Nummer,
                            Email = ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.EmailAdresse.Adresse,
                            KundenKennwort = ZertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt
                        }
                    };
                    // The procedure checked against is Oestiw for the Oestiw variant and Staba for
                    // every other variant, matching the prefix choice in ErzeugeSchluessel.
                    return ostc.AntragstellerDatenGueltig(ostcAntragsdaten.Antragsteller, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Oestiw ? Ostc.VerfahrenenEnum.Oestiw : Ostc.VerfahrenenEnum.Staba, out err);
                }

                /// <summary>
                /// Prepares a fresh certificate directory and copies the licence file into it. The
                /// first helper that fails stops the chain and returns false with its message in
                /// err.
                /// </summary>
                private bool LegeZertifikatsVerzeichnisAnUndKopiereLizenzdatei(string zertifikatsVerzeichnis, out string err)
                {

                    // The directory is deleted before it is created, so the licence copy goes into
                    // a folder without leftovers. Delete and create use the path held on the
                    // shared certificate object.
                    if (!Helper.Helper.DeleteDirectory(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, true, out err))
                        return false;

                    if (!Helper.Helper.CreateDirectory(ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, out err))
                        return false;

                    // The licence copy uses the parameter rather than the shared path.
                    // ErzeugeSchluessel passes that same shared path, so both refer to one folder
                    // there.
                    return FunktionenCore.KopiereLizenzDatei(zertifikatsVerzeichnis, ref err);
                }

                /// <summary>
                /// Runs a live test of the transfer type chosen for the application, with the test
                /// dialog's title set to match that type. With testeErsatzVerfahren set, the
                /// customer-server case tests the configured substitute e-mail route instead of the
                /// HTTP server. Returns false for types without a case and when no substitute is
                /// configured.
                /// </summary>
                private bool TesteVersandArt(bool testeErsatzVerfahren)
                {
                    var frm = new TestVersandForm();
                    switch (ZertifikatBeantragen.Zertifikat.UebertragungsArt)
                    {
                        case UebertragungCore.UebertragungsArtEnum.Smtp:
                            frm.Text = "Postausgangsserver prüfen";
                            string err;
                            // The error text is discarded in every case; the result is only the
                            // bool, and any message is left to VersandArt and the dialog.
                            return VersandArt.SendeTestEmail(frm, AssistentFormular, ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen, ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Kommunikation, ZertifikatBeantragen.Zertifikat.TestEmailAdresse, out err);

                        case UebertragungCore.UebertragungsArtEnum.Mapi:
                            frm.Text = "E-Mail-Programm prüfen";
                            return VersandArt.SendeTestEmail(frm, AssistentFormular, ZertifikatBeantragen.Zertifikat.MapiEinstellungen.Einstellungen, ZertifikatBeantragen.Zertifikat.MapiEinstellungen.Kommunikation, ZertifikatBeantragen.Zertifikat.TestEmailAdresse, out err);

                        // Only the customer-server type has a substitute: a direct HTTP test of
                        // the communication server, or a test of the mail route used when sending
                        // to that server fails.
                        case UebertragungCore.UebertragungsArtEnum.KundenServer:
                            if (!testeErsatzVerfahren)
                            {
                                frm.Text = "Kommunikationsserver prüfen";
                                return VersandArt.TesteHttpVerbindung(frm, VersandArt.HttpServerEnum.KomServer, out err);
                            }
                            if (ZertifikatBeantragen.SendeImFehlerfallAlternativ)
                            {
                                // SMTP is checked before MAPI, so if both substitute flags are set
                                // only the SMTP route is tested.
                                if (ZertifikatBeantragen.ErsatzverfahrenSmtp)
                                {
                                    frm.Text = "Postausgangsserver prüfen";
                                    return VersandArt.SendeTestEmail(frm, AssistentFormular, ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen, ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Kommunikation, ZertifikatBeantragen.Zertifikat.TestEmailAdresse, out err);
                                }
                                if (ZertifikatBeantragen.ErsatzverfahrenMapi)
                                {
                                    frm.Text = "E-Mail-Programm prüfen";
                                    return VersandArt.SendeTestEmail(frm, AssistentFormular, ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen.Einstellungen, ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen.Kommunikation, ZertifikatBeantragen.Zertifikat.TestEmailAdresse, out err);
                                }
                            }
                            // Reached when substitute sending is off or neither substitute flag is
                            // set; the method then returns false.
                            break;
                        case UebertragungCore.UebertragungsArtEnum.Datei:
                            frm.Text = "Ausgabeverzeichnis prüfen";
                            return VersandArt.TesteAusgangsverzeichnis(frm, AssistentFormular, ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen, ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Kommunikation, out err);

                        case UebertragungCore.UebertragungsArtEnum.Ftp:
                            frm.Text = "FTP-Server prüfen";
                            return VersandArt.TesteFtpServerVerbindung(frm, AssistentFormular, ZertifikatBeantragen.Zertifikat.FtpEinstellungen.Einstellungen, ZertifikatBeantragen.Zertifikat.FtpEinstellungen.Kommunikation, out err);
                    }
                    // Transfer types without a case end up here as a failed test.
                    return false;
                }

                /// <summary>
                /// Copies the FTP dialog into the application's FTP settings and returns
                /// VersandArt's verdict on them. Text boxes are trimmed first, so stray spaces
                /// never reach the server name, folder or credentials.
                /// </summary>
                private bool PruefeFtp(AntragFtpForm antragFtpForm)
                {
                    Formular.TextBoxTrim(antragFtpForm);

                    ZertifikatBeantragen.Zertifikat.FtpEinstellungen.Einstellungen.Server = antragFtpForm.txtServer.Text;
                    ZertifikatBeantragen.Zertifikat.FtpEinstellungen.Einstellungen.Verzeichnis = antragFtpForm.txtUnterverzeichnis.Text;
                    // Without the authentication box ticked, user name and password are stored
                    // empty even if the fields still hold text.
                    ZertifikatBeantragen.Zertifikat.FtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = antragFtpForm.chkAuthentifizierung.Checked ? antragFtpForm.txtBenutzer.Text : string.Empty;
                    ZertifikatBeantragen.Zertifikat.FtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt = antragFtpForm.chkAuthentifizierung.Checked ? antragFtpForm.txtKennwort.Text : string.Empty;
                    ZertifikatBeantragen.Zertifikat.FtpEinstellungen.Einstellungen.FtpMode = antragFtpForm.chkPassiveMode.Checked ? Ftp.FtpEinstellungen.FtpModeEnum.Passive : Ftp.FtpEinstellungen.FtpModeEnum.Active;
                    ZertifikatBeantragen.Zertifikat.FtpEinstellungen.Einstellungen.UebertragungMitTemporaeremNamen =
                        antragFtpForm.chkUebertragungMitTemporaeremNamen.Checked;
                    int port;
                    // Port is only replaced when the text parses as an int. Empty or non-numeric
                    // input keeps the port already stored; example: "21a" leaves the previous
                    // value.
                    if (int.TryParse(antragFtpForm.txtPort.Text, out port))
                        ZertifikatBeantragen.Zertifikat.FtpEinstellungen.Einstellungen.Port = port;
                    Ftp.FtpEinstellungen ftpEinstellungen = ZertifikatBeantragen.Zertifikat.FtpEinstellungen.Einstellungen;
                    // The settings go to the check through a local reference, and the bool from
                    // VersandArt is the result.
                    return VersandArt.PruefeFtp(antragFtpForm, DialogModus, ref ftpEinstellungen);
                }

                /// <summary>
                /// Stores the output directory for file transfer and switches off every substitute
                /// sending option before VersandArt checks the directory.
                /// </summary>
                private bool PruefeVerzeichnisAusgabe(AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)
                {
                    Formular.TextBoxTrim(antragVerzeichnisAusgabeForm);
                    ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis = antragVerzeichnisAusgabeForm.txtVerzeichnis.Text;
                    // File output has no substitute route, so the fallback flag and both
                    // substitute types are cleared. This is also what makes the substitute branch
                    // in TesteVersandArt do nothing.
                    ZertifikatBeantragen.SendeImFehlerfallAlternativ = false;
                    // The form held in slot 3 of AntragsFormulare is disposed and the slot
                    // emptied. The ?. makes this a no-op when the slot is already empty.
                    ZertifikatBeantragen.AntragsFormulare[3].Formular?.Dispose();
                    ZertifikatBeantragen.AntragsFormulare[3].Formular = null;
                    ZertifikatBeantragen.ErsatzverfahrenSmtp = false;
                    ZertifikatBeantragen.ErsatzverfahrenMapi = false;

                    VerzeichnisAusgabe verzeichnisAusgabe = ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen;
                    return VersandArt.PruefeVerzeichnisAusgabe(antragVerzeichnisAusgabeForm, DialogModus, ref verzeichnisAusgabe);
                }

                /// <summary>
                /// Writes the mail program chosen in the dialog into either the primary or the
                /// substitute MAPI settings, creating that settings object first if it is missing.
                /// VersandArt then checks the chosen program.
                /// </summary>
                private bool PruefeMapi(AntragMapiForm antragMapiForm, bool ersatzVerfahren)
                {
                    Formular.TextBoxTrim(antragMapiForm);

                    Mapi.MapiEinstellungen mapiEinstellungen;
                    if (!ersatzVerfahren)
                    {
                        // Creates the primary MAPI object on first use, so Einstellungen can be
                        // written below.
                        if (ZertifikatBeantragen.Zertifikat.MapiEinstellungen == null)
                            ZertifikatBeantragen.Zertifikat.MapiEinstellungen = new Mapi();
                        ZertifikatBeantragen.Zertifikat.MapiEinstellungen.Einstellungen.EmailClient = antragMapiForm.cboProgramme.Text;
                        mapiEinstellungen = ZertifikatBeantragen.Zertifikat.MapiEinstellungen.Einstellungen;
                        return VersandArt.PruefeMapi(antragMapiForm, DialogModus, ref mapiEinstellungen);
                    }
                    // Substitute branch: same steps, but on the separate substitute settings, so
                    // choosing a substitute mail program never changes the primary one.
                    if (ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen == null)
                        ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen = new Mapi();
                    ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen.Einstellungen.EmailClient = antragMapiForm.cboProgramme.Text;
                    mapiEinstellungen = ZertifikatBeantragen.ErsatzverfahrenMapiEinstellungen.Einstellungen;
                    return VersandArt.PruefeMapi(antragMapiForm, DialogModus, ref mapiEinstellungen);
                }

                /// <summary>
                /// Copies the SMTP dialog into either the primary or the substitute SMTP settings,
                /// then lets VersandArt check them. The flag is also passed on, so the check knows
                /// which of the two it is handling.
                /// </summary>
                private bool PruefeSmtp(AntragSmtpForm antragSmtpForm, bool ersatzVerfahren)
                {
                    Formular.TextBoxTrim(antragSmtpForm);

                    Smtp.SmtpEinstellungen smtpEinstellungen;
                    if (!ersatzVerfahren)
                    {
                        ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.Server = antragSmtpForm.txtServer.Text;
                        ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain = antragSmtpForm.txtVollQualifizierterHostname.Text;
                        ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse = antragSmtpForm.txtEmailAdresse.Text;
                        ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = antragSmtpForm.chkAuthentifizierung.Checked ? antragSmtpForm.txtBenutzer.Text : string.Empty;
                        ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt = antragSmtpForm.chkAuthentifizierung.Checked ? antragSmtpForm.txtKennwort.Text : string.Empty;
                        // SPA is only required when authentication is on; ticking the SPA box
                        // alone stores false.
                        ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.SPAErforderlich = antragSmtpForm.chkAuthentifizierung.Checked && antragSmtpForm.chkSpa.Checked;
                        int port;
                        // Same port rule as for FTP: only a parsable number replaces the stored
                        // port.
                        if (int.TryParse(antragSmtpForm.txtPort.Text, out port))
                            ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.Port = port;

                        // Maps the encryption text shown in the combo box back to its enum value
                        // by comparing it, ignoring case, with each value's display name. The
                        // first match wins. If none matches, the previously stored type stays.
                        foreach (var verbindungsTyp in from Smtp.VerschluesselterVerbindungsTypEnum verbindungsTyp
                                      in Enum.GetValues(typeof(Smtp.VerschluesselterVerbindungsTypEnum))
                                                       where
                                                           string.Compare(antragSmtpForm.cboSsl.Text,
                                                               ZertifikatBeantragen.Zertifikat.SmtpEinstellungen
                                                                   .Einstellungen.BezeichnungDesVerschluesseltenVerbindungsTyp(
                                                                       verbindungsTyp), StringComparison.OrdinalIgnoreCase) == 0
                                                       select verbindungsTyp) {
                            ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = verbindungsTyp;
                            break;
                        }
                        smtpEinstellungen = ZertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen;
                        return VersandArt.PruefeSmtp(antragSmtpForm, DialogModus, ersatzVerfahren, ref smtpEinstellungen);
                    }
                    // Substitute branch: the same dialog fields go into
                    // ErsatzverfahrenSmtpEinstellungen, leaving the primary SMTP settings
                    // untouched.
                    ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Server = antragSmtpForm.txtServer.Text;
                    ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.HeloDomain = antragSmtpForm.txtVollQualifizierterHostname.Text;
                    ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse = antragSmtpForm.txtEmailAdresse.Text;
                    ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = antragSmtpForm.chkAuthentifizierung.Checked ? antragSmtpForm.txtBenutzer.Text : string.Empty;
                    ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt = antragSmtpForm.chkAuthentifizierung.Checked ? antragSmtpForm.txtKennwort.Text : string.Empty;
                    ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.SPAErforderlich = antragSmtpForm.chkAuthentifizierung.Checked && antragSmtpForm.chkSpa.Checked;
                    int erspatzPort;
                    if (int.TryParse(antragSmtpForm.txtPort.Text, out erspatzPort))
                        ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Port = erspatzPort;

                    // Same text-to-enum lookup as for the primary settings, but against the
                    // substitute settings' display names.
                    foreach (var verbindungsTyp in from Smtp.VerschluesselterVerbindungsTypEnum verbindungsTyp in Enum.GetValues(typeof(Smtp.VerschluesselterVerbindungsTypEnum))
                                                   where
                                                       string.Compare(antragSmtpForm.cboSsl.Text,
                                                           ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen
                                                               .Einstellungen.BezeichnungDesVerschluesseltenVerbindungsTyp(
                                                                   verbindungsTyp), StringComparison.OrdinalIgnoreCase) == 0
                                                   select verbindungsTyp)
                    {
                        ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = verbindungsTyp;
                        break;
                    }
                    smtpEinstellungen = ZertifikatBeantragen.ErsatzverfahrenSmtpEinstellungen.Einstellungen;
                    // The ersatzVerfahren flag reaches VersandArt here as true, so the check can
                    // tell the substitute route from the primary one.
                    return VersandArt.PruefeSmtp(antragSmtpForm, DialogModus, ersatzVerfahren, ref smtpEinstellungen);
                }
            }
        }
    }
}
