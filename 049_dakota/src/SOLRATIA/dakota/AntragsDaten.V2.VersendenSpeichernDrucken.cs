/*
 * Hands a certification application on by one of two routes and also saves and prints it. One
 * route writes a mail-instruction text file to a timestamped output folder and copies the
 * application file beside it, so the user can send it by e-mail by hand. The other builds the Ostc
 * request data and a request file, then runs the transfer in a modal dialog and keeps the returned
 * order number. Saving writes the certificate to "Zert.ini" and updates the in-memory certificate
 * list, and printing repeats until the user gets a printout or gives up. All methods read the
 * pending certificate from ZertifikatBeantragen and the global configuration, and they show
 * message boxes only when DialogModus is set.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.GuiHelper;
using SOLRATIA.dakota.StringHelper;
using NLog;

namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {
        public partial class ZertifizierungsAntrag
        {
            private partial class AntragsDaten : IAntragsDaten
            {
                /// <summary>
                /// Prepares the e-mail route: builds an instruction text file and a matching HTML
                /// hint, then copies the application file into a fresh timestamped folder. On true,
                /// hinweis holds HTML with links to the folder and to the instruction file. On
                /// false, err holds the reason; hinweis may already be filled if only the final
                /// copy failed.
                /// </summary>
                private bool SendeZertifizierungsAnfragePerVerzeichnisAusgabe(string emailAdresse,
                    string betreff,
                    string nachrichtenText,
                    string zertifizierungsAntragsDatei,
                    out string hinweis,
                    out string err)
                {
                    // hinweis is set to empty first, so every early false return leaves a defined
                    // value.
                    hinweis = string.Empty;
                    var dateiName = string.Empty;
                    // If the file name can't be taken from the path, the error is swallowed and
                    // dateiName stays empty, so the texts then show empty quotes in place of the
                    // file name.
                    try
                    {
                        dateiName = System.IO.Path.GetFileName(zertifizierungsAntragsDatei);
                    }
                    catch
                    {
                    }

                    // ausgabe is declared outside the try because the file copy after the catch
                    // still needs it.
                    VerzeichnisAusgabe.VerzeichnisAusgabe ausgabe = null;
                    try
                    {
                        ausgabe = new
                                  VerzeichnisAusgabe.VerzeichnisAusgabe
                                  {
                                      Einstellungen =
                                      {
                                          AusgabeVerzeichnis =
                                              this.ZertifikatBeantragen.Zertifikat.VerzeichnisAusgabeEinstellungen
                                                  .Einstellungen.AusgabeVerzeichnis
                                      }
                                  };
                        // The configured base output directory must exist before the subfolder can
                        // be built; CreateDirectory fills err when it fails.
                        if (!SOLRATIA.dakota.Helper.CreateDirectory(ausgabe.Einstellungen.AusgabeVerzeichnis, out err))
                        {
                            return false;
                        }

                        // The subfolder is a relative path: a folder named from the current local
                        // time (yyyyMMdd_HHmmss, second resolution) with a "TrustCenter" folder
                        // inside it.
                        ausgabe.Kommunikation.UnterVerzeichnis =
                            System.IO.Path.Combine($@"{DateTime.Now:yyyyMMdd_HHmmss}", "TrustCenter");
                        // InformationsDatei briefly holds the full folder path, not a file;
                        // verzeichnis keeps that folder path, and the property is extended to the
                        // file name only below.
                        ausgabe.Kommunikation.InformationsDatei = System.IO.Path.Combine(
                            ausgabe.Einstellungen.AusgabeVerzeichnis,
                            ausgabe.Kommunikation.UnterVerzeichnis);
                        var verzeichnis = ausgabe.Kommunikation.InformationsDatei;
                        // Any existing folder with the same timestamped name is deleted, so output
                        // from a run in the same second can't mix with this one. The true argument
                        // is passed through to DeleteDirectory unchanged.
                        if (!SOLRATIA.dakota.Helper.DeleteDirectory(
                                verzeichnis,
                                true,
                                out err))
                        {
                            return false;
                        }

                        // From here on InformationsDatei names the instruction file inside the
                        // timestamped folder.
                        ausgabe.Kommunikation.InformationsDatei = System.IO.Path.Combine(
                            ausgabe.Kommunikation.InformationsDatei,
                            "Zertifizierungsantrag.txt");

                        // blindKopie is the ready "Bcc" line for the plain text, and
                        // blindKopienEmpfaenger is the bare address list that is reused in the
                        // HTML table. Both stay empty unless blind copies are switched on and at
                        // least one recipient is configured.
                        var blindKopie = string.Empty;
                        var blindKopienEmpfaenger = string.Empty;
                        if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden)
                        {
                            foreach (var empfaenger in FunktionenCore.KonfigurationGesamt.Allgemein.Optionen
                                .BlindkopienEmpfaenger)
                            {
                                // A separator is added only when the list already has content, so
                                // two recipients A and B give "A;B", with no leading or trailing
                                // ";".
                                if (!string.IsNullOrEmpty(blindKopienEmpfaenger))
                                {
                                    blindKopienEmpfaenger = $"{blindKopienEmpfaenger};";
                                }

                                blindKopienEmpfaenger = $"{blindKopienEmpfaenger}{empfaenger.Adresse}";
                            }

                            // An empty recipient list adds no line at all, even when blind copies
                            // are enabled, because {5} in the text below then gets an empty
                            // string.
                            if (!string.IsNullOrEmpty(blindKopienEmpfaenger))
                            {
                                blindKopie = string.Format(
                                    StringHelper.StringHelper.FormatProvider,
                                    "Bcc    : {0}{1}",
                                    blindKopienEmpfaenger,
                                    Environment.NewLine);
                            }
                        }

                        // Placeholders: {0} line break, {1} application file name, {2} output
                        // folder, {3} sender address from the certificate, {4} recipient, {5}
                        // optional Bcc line with its own line break, {6} subject, {7} message
                        // body.
                        ausgabe.Kommunikation.InformationsText = string.Format(
                            StringHelper.StringHelper.FormatProvider,
                            "Erklärung:{0}{0}Diese Datei enthält die Informationen für den E-Mail Versand.{0}Kopieren Sie die Daten in eine E-Mail an die entsprechende Stelle und{0}fügen Sie die Datei \"{1}\" an!{0}{0}Die Datei \"{1}\" finden Sie unter: {0}{0}{2}{0}{0}Von    : {3}{0}An     : {4}{0}{5}Betreff: {6}{0}{0}Text   : {0}{7}",
                            Environment.NewLine,
                            dateiName,
                            verzeichnis,
                            this.ZertifikatBeantragen.Zertifikat.EmailAdresse.Adresse,
                            emailAdresse,
                            blindKopie,
                            betreff,
                            nachrichtenText);

                        // Builds an HTML table of the same mail fields for the hint. The values
                        // are inserted as given, and the non-breaking spaces in the middle column
                        // only add spacing between label and value.
                        var text = "<table>";
                        text = $"{text}<tr>";
                        text = $"{text}<td>Von:</td>";
                        text = $"{text}<td>&nbsp;&nbsp;&nbsp;</td>";
                        text = $"{text}<td>{this.ZertifikatBeantragen.Zertifikat.EmailAdresse.Adresse}</td>";
                        text = $"{text}</tr>";
                        text = $"{text}<tr>";
                        text = $"{text}<td>An:</td>";
                        text = $"{text}<td>&nbsp;&nbsp;&nbsp;</td>";
                        text = $"{text}<td>{emailAdresse}</td>";
                        text = $"{text}</tr>";
                        // The Bcc row appears only when the plain-text Bcc line was built, so the
                        // table and the instruction file list the same recipients.
                        if (!string.IsNullOrEmpty(blindKopie))
                        {
                            text = $"{text}<tr>";
                            text = $"{text}<td>Bcc:</td>";
                            text = $"{text}<td>&nbsp;&nbsp;&nbsp;</td>";
                            text = $"{text}<td>{blindKopienEmpfaenger}</td>";
                            text = $"{text}</tr>";
                        }

                        text = $"{text}<tr>";
                        text = $"{text}<td>Betreff:</td>";
                        text = $"{text}<td>&nbsp;&nbsp;&nbsp;</td>";
                        text = $"{text}<td>{betreff}</td>";
                        text = $"{text}</tr>";
                        text = $"{text}<tr>";
                        text = $"{text}<td>Text:</td>";
                        text = $"{text}<td>&nbsp;&nbsp;&nbsp;</td>";
                        text = $"{text}<td>{nachrichtenText}</td>";
                        text = $"{text}</tr>";
                        text = $"{text}</table>";

                        // {3}, the table, comes before the sentence with the instruction-file
                        // link. {1} is used as both link target and link text for the folder, and
                        // {2} links to the instruction file.
                        hinweis = string.Format(
                            StringHelper.StringHelper.FormatProvider,
                            "Kopieren Sie die Daten in eine E-Mail an die entsprechende Stelle und<br>fügen Sie die Datei \"{0}\" an!<br><br>Die Datei \"{0}\" finden Sie unter: <br><br><a href=\"{1}\">{1}</a><br><br>{3}Die Informationsdatei können Sie sich <a href=\"{2}\">hier</a> anzeigen lassen.",
                            dateiName,
                            verzeichnis,
                            ausgabe.Kommunikation.InformationsDatei,
                            text);
                    }
                    catch (Exception ex)
                    {
                        // Any exception while building paths, deleting folders or formatting ends
                        // here, and its message is returned through err.
                        err = $@"{ex.Message}";
                        return false;
                    }

                    // The application file is queued only after all setup succeeded, and
                    // KopiereDatei then copies it into the prepared folder.
                    ausgabe.Kommunikation.Dateien.Add(zertifizierungsAntragsDatei);
                    // Success requires KopierEnum.Ok; every other copy result counts as failure
                    // and err comes from the copy.
                    return ausgabe.KopiereDatei(true, out err) == VerzeichnisAusgabe.KopierEnum.Ok;
                }

                /// <summary>
                /// Sends the pending application to the Ostc trust center and returns true only
                /// when the transfer dialog reports success. uebertragungFehlGeschlagen passes on
                /// the dialog's own transfer-failure flag, so a caller can tell a failed transfer
                /// from other failures, which leave it false.
                /// </summary>
                private bool VersendeAntragAnOstc(IWin32Window antragOstcForm, out bool uebertragungFehlGeschlagen)
                {
                    FunktionenCore.ProgrammLogger.Info("VersendeAntragAnOstc");
                    // This stays false on every path before the dialog runs, including file-name
                    // and request-build errors.
                    uebertragungFehlGeschlagen = false;
                    // The request time is stamped into the certificate first, so the date and time
                    // fields and both file names below come from the same moment.
                    this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AntragGestelltAm = DateTime.Now;
                    var ostcAntrag = new Ostc.Ostc();
                    // Copies the applicant, request info and billing address from the pending
                    // certificate into the Ostc data. The customer password is the plain answer to
                    // the security question, and the date and time are formatted as dd.MM.yyyy and
                    // HH:mm:ss.
                    var antragsDaten = new Ostc.OstcAntragsDaten
                    {
                        Antragsteller = new Ostc.Antragsteller
                        {
                            Id = this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id,
                            Firma = this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Institution,
                            Anrede = this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AnredeAnsprechPartner,
                            Nachname = this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.NachnameAnsprechPartner,
                            Laenderkennzeichen = this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Land,
                            Postleitzahl = this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Postleitzahl,
                            Ort = this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Ort,
                            Strasse = this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Strasse,
                            Hausnummer = this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.HausNummer,
                            Telefon = this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefon.Nummer,
                            Telefax = this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Telefax.Nummer,
                            Email = this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.EmailAdresse.Adresse,
                            KundenKennwort = this.ZertifikatBeantragen.Zertifikat.Sicherheitsantwort.Unverschluesselt
                        },
                        Antragsinfo = new Ostc.Antragsinfo
                        {
                            Lizenznummer = this.ZertifikatBeantragen.Zertifikat.LizenzNummer,
                            Datum = string.Format(
                                StringHelper.StringHelper.FormatProvider,
                                "{0:dd.MM.yyyy}",
                                this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AntragGestelltAm),
                            Uhrzeit = string.Format(
                                StringHelper.StringHelper.FormatProvider,
                                "{0:HH:mm:ss}",
                                this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AntragGestelltAm),
                            RequestSchluessel = this.ZertifikatBeantragen.OstcRequestSchluessel
                        },
                        Rechnungsadresse = new Ostc.Rechnungsadresse
                        {
                            Anrede = this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Anrede,
                            Vorname = this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Vorname,
                            Nachname = this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Nachname,
                            Firma = this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Firma,
                            Strasse = this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Strasse,
                            Hausnummer = this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Hausnummer,
                            Postfach = this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Postfach,
                            Laenderkennzeichen = this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Laenderkennzeichen,
                            Postleitzahl = this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Postleitzahl,
                            Ort = this.ZertifikatBeantragen.Zertifikat.RechnungsAdresse.Ort
                        }
                    };
                    // Transport header: the sender is the application's own Id and institution,
                    // and the receiver and registration come from the Ostc configuration.
                    var transportDaten = new Ostc.TransportDaten
                    {
                        Absender = new Ostc.Absender
                        {
                            Id = this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id,
                            Name = this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Institution
                        },
                        Empfaenger = new Ostc.Empfaenger
                            { Id = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.TrustCenterId },
                        Application = new Ostc.Application
                        {
                            Product = FunktionenCore.KonfigurationGesamt.DakotaApplication.Product,
                            Manufacturer = FunktionenCore.KonfigurationGesamt.DakotaApplication.Manufacturer,
                            RegistrationId = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.RegistrationId
                        }
                    };
                    // Request and response file names share the pattern name_Id_timestamp in the
                    // certificate directory, so the two files of one request can be found and
                    // deleted together.
                    string requestDatei;
                    string responseDatei;
                    try
                    {
                        requestDatei = System.IO.Path.Combine(
                            this.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis,
                            string.Format(
                                StringHelper.StringHelper.FormatProvider,
                                "OstcAntragRequest_{0}_{1}.xml",
                                this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id,
                                SOLRATIA.dakota.Helper.UtcDatumFuerDateiname(this.ZertifikatBeantragen.Zertifikat
                                    .ZertifizierungsAntrag.AntragGestelltAm)
                            ));
                        responseDatei = System.IO.Path.Combine(
                            this.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis,
                            string.Format(
                                StringHelper.StringHelper.FormatProvider,
                                "OstcAntragResponse_{0}_{1}.xml",
                                this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.Id,
                                SOLRATIA.dakota.Helper.UtcDatumFuerDateiname(this.ZertifikatBeantragen.Zertifikat
                                    .ZertifizierungsAntrag.AntragGestelltAm)
                            ));
                    }
                    catch (Exception ex)
                    {
                        // A path error stops the send before any file exists. It is shown only in
                        // dialog mode and always logged as a warning.
                        if (DialogModus)
                        {
                            var meldung = $"Die Zertifizierungsanfrage kann nicht übertragen werden! {ex.Message}";
                            GuiHelper.MsgBox.Show(
                                antragOstcForm,
                                MessageBoxIcon.Information,
                                meldung,
                                FunktionenCore.ProgrammTitel,
                                TaskDialogCommonIcon.Information,
                                "Zertifizierungsanfrage übertragen",
                                meldung);
                        }

                        FunktionenCore.ProgrammLogger.Warn(ex.Message);
                        return false;
                    }

                    // Stays null for a first application, so AntragErzeugen gets no encryption
                    // parameters.
                    Crypt.VerschluesselungsParameter cryptVerschluesselungsParameter = null;
                    // For a follow-up application the parameters come from the currently active
                    // certificate, not the pending one: its Id, password and directory. The
                    // SCDakota variant selects PrSCAES, every other variant PrAes.
                    if (this.ZertifikatBeantragen.FolgeAntrag)
                    {
                        cryptVerschluesselungsParameter = new Crypt.VerschluesselungsParameter
                        {
                            AbsenderId = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat
                                .ZertifizierungsAntrag.Id,
                            EmpfaengerId = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.TrustCenterId,
                            Kennwort = new VerschlWort.VerschlWort
                            {
                                Unverschluesselt =
                                    FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat
                                        .ZertifizierungsAntrag.Kennwort.Unverschluesselt
                            },
                            ZertifikatsVerzeichnis = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat
                                .ZertifikatsVerzeichnis,
                            Protokollierung = new Crypt.CryptProtokollierung(
                                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                                FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag
                                    .Id,
                                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt),
                            VerfahrensPraefix = FunktionenCore.ProgrammArgumente.DakotaVariante ==
                                                Variante.DakotaVarianteEnum.SCDakota
                                ? Crypt.VerfahrensPraefixEnum.PrSCAES
                                : Crypt.VerfahrensPraefixEnum.PrAes,
                            CryptCore = FunktionenCore.Crypt
                        };
                    }

                    var anbindung = new OstcAnbindung();
                    // Writes the request file. SCDakota uses the SmartCard procedure with a number
                    // type chosen from the Id (Stellennummer if IstZahlStellenNummer accepts it,
                    // otherwise KAS number); all other variants use Crypt4X with NtSC4X.
                    if (!ostcAntrag.AntragErzeugen(
                            requestDatei,
                            FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.SCDakota
                                ? Ostc.VerfahrenenEnum.SmartCard
                                : Ostc.VerfahrenenEnum.Crypt4X,
                            FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.SCDakota
                                ? Helper.IstZahlStellenNummer(this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag
                                    .Id)
                                    ? Ostc.NummernTyp.NtStellenNummer
                                    : Ostc.NummernTyp.NtKasNummer
                                : Ostc.NummernTyp.NtSC4X,
                            antragsDaten,
                            transportDaten,
                            cryptVerschluesselungsParameter,
                            out var err))
                    {
                        // On a failed build, files that may have been partly written are removed
                        // before returning false.
                        if (DialogModus)
                        {
                            var meldung = $"Die Zertifizierungsanfrage kann nicht übertragen werden! {err}";
                            GuiHelper.MsgBox.Show(
                                antragOstcForm,
                                MessageBoxIcon.Information,
                                meldung,
                                FunktionenCore.ProgrammTitel,
                                TaskDialogCommonIcon.Information,
                                "Zertifizierungsanfrage übertragen",
                                meldung);
                        }

                        FunktionenCore.ProgrammLogger.Warn(err);

                        anbindung.LoescheRequestUndResponseDatei(requestDatei, responseDatei);

                        return false;
                    }

                    // The dialog does the network transfer itself, from the request file to the
                    // response file, using URL, port, SSL, proxy and credentials from the
                    // configuration. The proxy is chosen for the send URL.
                    var form = new
                        SOLRATIA.dakota.Formulare.OstcVersandForm
                        {
                            Text = "Zertifizierungsanfrage übertragen",
                            OstcFunktion = SOLRATIA.dakota.Formulare.OstcVersandForm.OstcFunktionEnum.AntragSenden,
                            Url = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.UrlAntragSenden,
                            Port = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.PortAntragSenden,
                            Ssl = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.SslAntragSenden,
                            Proxy = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.GetHttpHttpsProxy(
                                FunktionenCore.KonfigurationGesamt.OstcKonfiguration.UrlAntragSenden),
                            RegistrationId =
                                FunktionenCore.KonfigurationGesamt.OstcKonfiguration.RegistrationId,
                            Benutzername = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.Benutzername,
                            Kennwort = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.Kennwort,
                            RequestDatei = requestDatei,
                            ResponseDatei = responseDatei
                        };
                    // Blocks until the transfer dialog closes; all result fields are read from the
                    // form after that.
                    form.ShowDialog(
                        antragOstcForm);
                    // Copied before Ergebnis is checked, so the flag reaches the caller on both
                    // the failure and the success path.
                    uebertragungFehlGeschlagen = form.UebertragungFehlGeschlagen;
                    if (!form.Ergebnis)
                    {
                        FunktionenCore.ProgrammLogger.Warn(form.FehlerMeldung);
                        
                        // A failed transfer is logged with the dialog's error, recorded with a
                        // follow-up or first-application action, and the request and response
                        // files are then deleted.
                        ProtokolliereZertifizierungsAntrag(
                            this.ZertifikatBeantragen.FolgeAntrag
                                ? Konstanten.Konstanten.AktionEnum.ZertifizierungsFolgeAnfrageTranspFehlgeschlagen
                                : Konstanten.Konstanten.AktionEnum.ZertifizierungsAnfrageTranspFehlgeschlagen,
                            this.ZertifikatBeantragen.Zertifikat,
                            this.ZertifikatBeantragen.Guid,
                            form.FehlerMeldung,
                            false);

                        anbindung.LoescheRequestUndResponseDatei(requestDatei, responseDatei);
                        return false;
                    }

                    // The order number returned by the trust center is kept in the pending
                    // application; it is the only result of the transfer that is stored.
                    this.ZertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.AuftragsNummer = form.AuftragsNummer;

                    // Request and response files exist only during this call; they are deleted on
                    // every path once building was attempted.
                    anbindung.LoescheRequestUndResponseDatei(requestDatei, responseDatei);

                    FunktionenCore.ProgrammLogger.Info("VersendeAntragAnOstc: ok");

                    return true;
                }

                /// <summary>
                /// Saves the certificate into "Zert.ini" in its own directory, records it through a
                /// Zertifikate instance, then puts it into the global certificate list. The first
                /// failing step shows a message in dialog mode and returns false with err set.
                /// </summary>
                private bool ZertifizierungsAntragSpeichern(IWin32Window owner, Zertifikat aktivesZertifikat,
                    out string err)
                {
                    var dateiPfad = System.IO.Path.Combine(aktivesZertifikat.ZertifikatsVerzeichnis, "Zert.ini");

                    // The ini file is written first; if this fails, nothing is recorded and the
                    // list is left unchanged.
                    if (!aktivesZertifikat.SetZertifikat(
                            dateiPfad,
                            out err))
                    {
                        if (DialogModus)
                        {
                            var meldung = $"Der Zertifizierungsantrag kann nicht gespeichert werden! {err}";
                            GuiHelper.MsgBox.Show(
                                owner,
                                MessageBoxIcon.Information,
                                meldung,
                                FunktionenCore.ProgrammTitel,
                                TaskDialogCommonIcon.Information,
                                "Zertifizierungsantrag speichern",
                                meldung);
                        }

                        return false;
                    }

                    // A new Zertifikate object built from the current configuration, with the
                    // global proxy settings, records the directory, description and security
                    // question and answer.
                    if (!new Zertifikate(FunktionenCore.Konfiguration)
                    {
                        ProxyKonfiguration = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration
                    }.SetzeZertifikat(
                        aktivesZertifikat.ZertifikatsVerzeichnis,
                        aktivesZertifikat.Bezeichnung,
                        aktivesZertifikat.Sicherheitsfrage,
                        aktivesZertifikat.Sicherheitsantwort,
                        out err))
                    {
                        if (DialogModus)
                        {
                            var meldung = $"Der Zertifizierungsantrag kann nicht gespeichert werden! {err}";
                            GuiHelper.MsgBox.Show(
                                owner,
                                MessageBoxIcon.Information,
                                meldung,
                                FunktionenCore.ProgrammTitel,
                                TaskDialogCommonIcon.Information,
                                "Zertifizierungsantrag speichern",
                                meldung);
                        }

                        return false;
                    }

                    // Replaces any existing live entry with the same certificate number, so the
                    // pending certificate appears only once among the entries that are not
                    // deleted.
                    foreach (var zertifikat in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                    {
                        // Entries marked as deleted are skipped, so they stay in the list even
                        // when their number matches.
                        if (!zertifikat.IstGeloescht && zertifikat.ZertifikatsNummer ==
                            aktivesZertifikat.ZertifikatsNummer)
                        {
                            // The break right after Remove ends the foreach before the changed
                            // list is enumerated again, which would otherwise throw.
                            FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Remove(zertifikat);
                            FunktionenCore.KonfigurationGesamt.Zertifikate.AnzahlZertifikate--;
                            break;
                        }
                    }

                    // Adding always follows. A replaced entry leaves AnzahlZertifikate unchanged
                    // (−1 then +1), and a new one raises it by one.
                    FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Add(aktivesZertifikat);
                    FunktionenCore.KonfigurationGesamt.Zertifikate.AnzahlZertifikate++;
                    return true;
                }

                /// <summary>
                /// Prints the pending application and returns true only when the print call last
                /// returned OK. druckWiederholung marks a reprint, which skips the intro message
                /// and the cancel prompt.
                /// </summary>
                public bool ZertifizierungsAntragDrucken(
          Form owner,
            bool druckWiederholung, out string err)
                {
                    // err is reset here and then overwritten by each print attempt, so it holds
                    // the message of the last attempt.
                    err = string.Empty;

                    // The intro explains the printer dialog that follows; it appears only in
                    // dialog mode and only on the first print.
                    if (DialogModus && !druckWiederholung)
                    {
                        var hinweis = string.Format(StringHelper.StringHelper.FormatProvider,
                            "Es wird nun der Zertifizierungsantrag gedruckt.{0}{0}Wählen Sie im nachfolgenden Dialog den Drucker aus, mit dem der Zertifizierungsantrag ausgedruckt werden soll!",
                            Environment.NewLine);
                        GuiHelper.MsgBox.Show(
                            owner,
                            MessageBoxIcon.Information,
                            hinweis,
                            FunktionenCore.ProgrammTitel,
                            TaskDialogCommonIcon.Information,
                            "Zertifizierungsantrag drucken",
                            hinweis);
                    }

                    var drucken = new Drucken.Drucken();
                    // Starting with Cancel makes the loop run at least once.
                    var dialogResult = DialogResult.Cancel;
                    // The loop repeats only while the last result was Cancel or Abort and the user
                    // chose to retry; any other result leaves the loop.
                    while (dialogResult == DialogResult.Cancel || dialogResult == DialogResult.Abort)
                    {
                        // Prints with no owner window; the variant, the pending certificate and
                        // the program title are passed through.
                        dialogResult = drucken.Antrag(
                            null,
                            FunktionenCore.ProgrammArgumente.DakotaVariante,
                            this.ZertifikatBeantragen.Zertifikat,
                            FunktionenCore.ProgrammTitel,
                            out err);

                        // Cancel on a first print in dialog mode asks whether to print anyway. Yes
                        // starts another attempt, and No returns false.
                        if (dialogResult == DialogResult.Cancel && DialogModus && !druckWiederholung)
                        {
                            var abbruch = string.Format(StringHelper.StringHelper.FormatProvider,
                                "Sie haben den Druck des Zertifizierungsantrags abgebrochen!{0}{0}Wenn Sie den Zertifizierungsantrag nicht ausdrucken, kann der Vorgang nicht fortgesetzt werden!{0}{0}Wollen Sie den Zertifizierungsantrag jetzt ausdrucken?",
                                Environment.NewLine);
                            if (GuiHelper.MsgBox.Show(
                                    owner,
                                    MessageBoxIcon.Question,
                                    abbruch,
                                    FunktionenCore.ProgrammTitel,
                                    TaskDialogCommonIcon.Information,
                                    "Zertifizierungsantrag drucken",
                                    abbruch,
                                    MessageBoxButtons.YesNo) ==
                                DialogResult.No)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // Reached for every result except a prompted Cancel. OK, other
                            // results, Cancel in non-dialog or reprint mode, and Abort outside
                            // dialog mode all break; only OK then yields true.
                            if (dialogResult != DialogResult.Abort || !DialogModus)
                            {
                                break;
                            }

                            // An Abort in dialog mode shows the print error followed by two line
                            // breaks and a retry question.
                            var wiederholung = string.Format(StringHelper.StringHelper.FormatProvider,
                                "{0}{1}{1}Wollen Sie den Ausdruck noch einmal probieren??",
                                err,
                                Environment.NewLine);
                            // Yes is the default button here, so confirming repeats the print, and
                            // No returns false.
                            if (GuiHelper.MsgBox.Show(
                                    owner,
                                    MessageBoxIcon.Question,
                                    wiederholung,
                                    FunktionenCore.ProgrammTitel,
                                    TaskDialogCommonIcon.Information,
                                    "Zertifizierungsantrag drucken",
                                    wiederholung,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxDefaultButton.Button1) ==
                                DialogResult.No)
                            {
                                return false;
                            }
                        }
                    }

                    // For example, Cancel on a reprint breaks out of the loop here and returns
                    // false without any prompt.
                    return dialogResult == DialogResult.OK;
                }
            }
        }
    }
}
