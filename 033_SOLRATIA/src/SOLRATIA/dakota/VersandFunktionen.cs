/*
 * Sends a found output file by one of four routes (SMTP, MAPI, copying into an output directory,
 * or FTP) and can afterwards point the user to the default mail program. Each transfer method
 * builds a transport object from the global configuration read through FunktionenCore, such as the
 * active certificate, proxies and options. It adds the data file at Ausgabepfad together with its
 * companion file, which has the extra ".AUF" suffix. If that setup throws, the method returns
 * false with the exception text in err. The directory route first computes its target path with
 * ErmittlePfadDerVerzeichnisausgabe and writes an explanatory text file; in the DAKOTA_V10 variant
 * it can replace the two files with an eXTra request XML that ErstelleExtraDatei builds in the
 * temp folder. EmailStandardProgrammAnzeigen reads the default mail client from the registry and
 * offers to start it or switch to it, and ExtraInformation holds the eXTra data attached to a
 * file.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Variante;
using Microsoft.Win32;

#endregion

namespace SOLRATIA.dakota
{
    #region DateiVersand

    /// <summary>
    /// Holds no fields of its own: every method reads the configuration through FunktionenCore at
    /// call time, so a changed configuration takes effect on the next call without creating a new
    /// instance.
    /// </summary>
    public class DateiVersand : IDateiVersand
    {
        /// <summary>
        /// Überträgt eine Datei mit SMTP
        /// </summary>
        /// <param name="datei">Die zu versendende Datei.</param>
        /// <param name="nachrichtenText">Der E-Mail-Text.</param>
        /// <param name="err">Fehlermeldung bei negativem Ergebnis.</param>
        /// <returns>true, wenn die Übertragung erfolgreich ist.</returns>
        public bool UebertrageDateiViaSmtp(GefundeneDatei datei, string nachrichtenText, out string err)
        {
            // Declared outside the try so that sending can happen after it; definite assignment
            // holds because the catch block always returns.
            Smtp smtp;
            try
            {
                // The nested "Kommunikation = { ... }" initializers assign members of the objects
                // Smtp already holds instead of creating new ones, so Smtp must create
                // Kommunikation, EmpfaengerEmailAdresse and Email itself. The subject is the ID of
                // the active certificate's request. A null anywhere in the FunktionenCore chains
                // throws, and the catch below turns that into err.
                smtp = new Smtp
                {
                    Einstellungen = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.SmtpEinstellungen.Einstellungen
                    ,
                    Kommunikation =
                    {
                        Proxy = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy,
                        LogFile =
                            Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                                         "smtp.log")
                        ,
                        EmpfaengerEmailAdresse = { Adresse = datei.EmpfaengerEmailAdresse.Adresse },
                        Email = { Betreff = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.Id }
                    }
                };
                // Session logging is switched on when either debug or trace logging is enabled in
                // the program logger.
                smtp.Kommunikation.Logging = FunktionenCore.ProgrammLogger.IsDebugEnabled ||
                                             FunktionenCore.ProgrammLogger.IsTraceEnabled;
                // Replaces the LogFile set in the initializer in every case: with logging on it
                // becomes a time-stamped smtpSession_<stamp>.log in the protocol directory,
                // otherwise an empty string, so the name "smtp.log" from the initializer is never
                // what Smtp receives.
                smtp.Kommunikation.LogFile = smtp.Kommunikation.Logging
                                                 ? Path.Combine(
                                                     FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                                                     string.Format(StringHelper.FormatProvider,"smtpSession_{0}.log", Helper.UtcDatumFuerDateiname(DateTime.Now))
                                                         )
                                                 : string.Empty;
                // Blind copies are only set when the option is on; otherwise BlindkopienEmpfaenger
                // keeps whatever value the new Smtp object starts with.
                if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden)
                {
                    smtp.Kommunikation.BlindkopienEmpfaenger =
                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger;
                }
                smtp.Kommunikation.Email.Nachrichtentext = nachrichtenText;
                // Attachment order is the companion file first, then the data file itself; both
                // come from the same Ausgabepfad, so "C:\out\X1" yields "C:\out\X1.AUF" and
                // "C:\out\X1".
                smtp.Kommunikation.Email.Dateianlagen.Add(datei.Ausgabepfad + ".AUF");
                smtp.Kommunikation.Email.Dateianlagen.Add(datei.Ausgabepfad);
            }
            catch (Exception e)
            {
                // Only the exception's Message is kept; its type and stack trace are not passed on
                // to the caller.
                err = string.Format(StringHelper.FormatProvider,"{0}", e.Message);
                return false;
            }
            // Sending lies outside the try, so only errors while building the configuration are
            // caught here; the result and err come straight from SendeEmail.
            return smtp.SendeEmail(out err);
        }

        /// <summary>
        /// Überträgt eine Datei mit MAPI
        /// </summary>
        /// <param name="datei">Die zu versendende Datei.</param>
        /// <param name="nachrichtenText">Der E-Mail-Text.</param>
        /// <param name="err">Fehlermeldung bei negativem Ergebnis.</param>
        /// <returns>true, wenn die Übertragung erfolgreich ist.</returns>
        public bool UebertrageDateiViaMapi(GefundeneDatei datei, string nachrichtenText, out string err)
        {
            // Same pattern as the SMTP route: configure inside a try, send afterwards.
            Mapi mapi;
            try
            {
                // Unlike SMTP, the sender is set from the active certificate's e-mail address, and
                // no server settings, proxy or log file are given; the subject is again the
                // certificate request ID.
                mapi = new Mapi
                {
                    Kommunikation =
                    {
                        AbsenderEmailAdresse =
                            {
                                Adresse =
                                    FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse.Adresse
                            },
                        Email =
                            {
                                Betreff = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.Id, 
                                Nachrichtentext = nachrichtenText
                            },
                        EmpfaengerEmailAdresse =
                            {
                                Adresse =
                                  datei.EmpfaengerEmailAdresse.Adresse
                            }
                    }
                };
                // Blind copies follow the same option as in the SMTP route.
                if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden)
                {
                    mapi.Kommunikation.BlindkopienEmpfaenger =
                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger;
                }
                // Same attachment order as SMTP: the ".AUF" companion first, then the data file.
                mapi.Kommunikation.Email.Dateianlagen.Add(datei.Ausgabepfad + ".AUF");
                mapi.Kommunikation.Email.Dateianlagen.Add(datei.Ausgabepfad);
            }
            catch (Exception e)
            {
                err = string.Format(StringHelper.FormatProvider, "{0}", e.Message);
                return false;
            }
            return mapi.SendeEmail(out err);
        }

        /// <summary>
        /// Ermittelt den Pfad der Verzeichnisausgabe
        /// </summary>
        /// <param name="datei">Die zu versendende Datei.</param>
        /// <param name="verzeichnisMitZeitStempel">Das Verzeichnis mit dem Zeitstempel.</param>
        /// <returns>Der Pfad der Verzeichnisausgabe.</returns>
        public string ErmittlePfadDerVerzeichnisausgabe(GefundeneDatei datei, string verzeichnisMitZeitStempel)
        {
            // Builds a VerzeichnisAusgabe only to hold the two path parts; nothing is created or
            // copied here. The result is output directory, then verzeichnisMitZeitStempel, then
            // KassenArt, optionally followed by a leaf name.
            var verzeichnisAusgabe = new VerzeichnisAusgabe
            {
                Einstellungen =
                    {
                        AusgabeVerzeichnis = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis
                    },
                Kommunikation =
                    {
                        UnterVerzeichnis = Path.Combine(verzeichnisMitZeitStempel, datei.KassenArt)
                    }
            };
            // Example: output directory "D:\aus", verzeichnisMitZeitStempel "T1" and KassenArt "K"
            // give "D:\aus\T1\K". If verzeichnisMitZeitStempel were rooted, Path.Combine would
            // drop the output directory.
            var pfad = Path.Combine(verzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis,
                                    verzeichnisAusgabe.Kommunikation.UnterVerzeichnis);
            // In the eCC_OE variant, or with the option to output the payload file, the leaf is
            // the data file's name, e.g. "D:\aus\T1\K\" followed by Dateiname.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.eCC_OE ||
                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.VerzeichnisAusgabeMitNutzdatenDatei)
            {
                pfad = Path.Combine(pfad, datei.Dateiname);
            }
            else if (datei.VerfahrensKennung?.Length >= 3)
            {
                // The server is chosen from three characters of VerfahrensKennung starting at the
                // second one, together with the receiving user; the next line looks that server up
                // in the configured server list by equality.
                var eXTraServer = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServer(datei.VerfahrensKennung.Substring(1, 3), datei.EmpfaengerNutzer);
                var extraServer = FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer.FirstOrDefault(serverEintrag => serverEintrag.eXTraServer == eXTraServer);
                // Without a matching configured server the path stays the bare directory with no
                // file name.
                if (extraServer != null)
                {
                    // Uses the same "MeldedateiRequest_<server>_<UtcDatum>.xml" pattern that
                    // ErstelleExtraDatei uses for the request file in the temp folder, so the path
                    // names the file that will be copied there.
                    pfad = Path.Combine(pfad, 
                                        string.Format(StringHelper.FormatProvider,
                                                      "MeldedateiRequest_{0}_{1}.xml",
                                                      extraServer.eXTraServer, 
                                                      datei.UtcDatum));
                }
            }
            return pfad;
        }

        /// <summary>
        /// Überträgt eine Datei mit Informationsdatei, eXTra Meldedatei oder Verzeichnisausgabe
        /// </summary>
        /// <param name="datei">Die zu versendende Datei.</param>
        /// <param name="nachrichtenText">Der E-Mail-Text.</param>
        /// <param name="verzeichnisMitZeitStempel">Das Verzeichnis mit dem Zeitstempel.</param>
        /// <param name="exTraVersand">Der ExTra Versand.</param>
        /// <param name="err">Fehlermeldung bei negativem Ergebnis.</param>
        /// <returns>true, wenn die Übertragung erfolgreich ist.</returns>
        public bool UebertrageDateiViaVerzeichnisAusgabe(GefundeneDatei datei, string nachrichtenText,
                                                         string verzeichnisMitZeitStempel,
                                                         IeXTraVersand exTraVersand, out string err)
        {
            // Computed before the try, so an exception while determining the path is not turned
            // into err here and propagates to the caller.
            var pfad = ErmittlePfadDerVerzeichnisausgabe(datei, verzeichnisMitZeitStempel);

            VerzeichnisAusgabe verzeichnisAusgabe;
            try
            {
                // At first only the output directory is set, so it can be created before the
                // subdirectory and the info file are filled in.
                verzeichnisAusgabe = new VerzeichnisAusgabe
                {
                    Einstellungen = 
                    {
                        AusgabeVerzeichnis = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis
                    }
                };
                // Stops before any text or file work if the output directory cannot be created;
                // err then comes from Helper.CreateDirectory.
                if (!Helper.CreateDirectory(verzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis, out err))
                {
                    return false;
                }

                // Same subdirectory as in ErmittlePfadDerVerzeichnisausgabe, i.e. timestamp
                // directory plus KassenArt.
                verzeichnisAusgabe.Kommunikation.UnterVerzeichnis = Path.Combine(verzeichnisMitZeitStempel, datei.KassenArt);
                verzeichnisAusgabe.Kommunikation.InformationsDatei = Path.Combine(verzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis,
                                                                                  verzeichnisAusgabe.Kommunikation.UnterVerzeichnis);

                // Path.Combine returns its second argument alone when that argument is rooted, so
                // an absolute pfad gives just pfad plus ".txt", e.g. "D:\aus\T1\K\datei.dat.txt";
                // only a relative pfad lands below the subdirectory.
                verzeichnisAusgabe.Kommunikation.InformationsDatei = Path.Combine(verzeichnisAusgabe.Kommunikation.InformationsDatei, pfad + ".txt");
                // eXTra case: DAKOTA_V10 variant, a VerfahrensKennung of at least three
                // characters, and the payload-file option off. The same test decides further below
                // which files are copied, so the text and the copied files match.
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DAKOTA_V10 &&
                    datei.VerfahrensKennung?.Length >= 3 && !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.VerzeichnisAusgabeMitNutzdatenDatei)
                {
                    verzeichnisAusgabe.Kommunikation.InformationsDatei = Path.Combine(verzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis, verzeichnisAusgabe.Kommunikation.UnterVerzeichnis);
                    verzeichnisAusgabe.Kommunikation.InformationsDatei = Path.Combine(verzeichnisAusgabe.Kommunikation.InformationsDatei, pfad + ".txt");
                    // The text tells the user to transmit the file at pfad to the named eXTra
                    // server and names the active certificate's e-mail address as the contact
                    // address.
                    verzeichnisAusgabe.Kommunikation.InformationsText = string.Format(StringHelper.FormatProvider,
                                        "Erklärung:{0}{0}Diese Datei enthält die Informationen für den eXTra Versand.{0}Übertragen Sie die Datei \"{1}\" an den {2}!{0}{0}Als Kontakt-E-Mail-Adresse wurde \"{3}\" verwendet.",
                                        Environment.NewLine,
                                        pfad, 
                                        Konstanten.eXTra.GetExtraServerBezeichnung(FunktionenCore.KonfigurationGesamt.Extra.GetExtraServer(datei.VerfahrensKennung?.Length >= 3 ? datei.VerfahrensKennung.Substring(1, 3) : "???",
                                                                   datei.EmpfaengerNutzer)),
                                        FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse.Adresse);
                }
                else
                {
                    // In every other case the text is a manual e-mail template: the two file paths
                    // (derived from pfad, not from Ausgabepfad), the sender, the recipient
                    // ("unbekannt" when the file has no recipient address), the certificate
                    // request ID as subject, and the message text.
                    verzeichnisAusgabe.Kommunikation.InformationsText = string.Format(StringHelper.FormatProvider,
                                         "Erklärung:{0}{0}" +
                                         "Diese Datei enthält die Informationen für den E-Mail Versand.{0}" +
                                         "Kopieren Sie die Daten in eine E-Mail an die entsprechende Stelle und{0}" +
                                         "fügen Sie die Dateien an!{0}" +
                                         "{0}Die Dateien finden Sie unter: {0}" +
                                         "{0}{1}{0}{2}{0}" +
                                         "{0}Von    : {3}" +
                                         "{0}An     : {4}" +
                                         "{0}Betreff: {5}" +
                                         "{0}{0}Text   : {0}{6}",
                                         Environment.NewLine,
                                         pfad + ".AUF", pfad,
                        FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse.Adresse,
                                         datei.EmpfaengerEmailAdresse != null
                                             ? datei.EmpfaengerEmailAdresse.Adresse
                                             : "unbekannt",
                        FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.Id,
                                         nachrichtenText);
                }
            }
            catch (Exception e)
            {
                // Exceptions while building the text objects end here, before any file is copied
                // and before VerzeichnisAusgabeInformationsDatei is set on the file.
                err = string.Format(StringHelper.FormatProvider, "{0}", e.Message);
                return false;
            }

            // Chooses the files to copy; outside DAKOTA_V10 it is always the data file plus its
            // ".AUF" companion.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DAKOTA_V10)
            {
                if (datei.VerfahrensKennung?.Length >= 3 && !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.VerzeichnisAusgabeMitNutzdatenDatei)
                {
                    string requestDatei;
                    // In the eXTra case the generated request XML replaces both files; if it
                    // cannot be built, the method returns that err before anything is copied.
                    if (!ErstelleExtraDatei(exTraVersand, datei, out requestDatei, out err))
                    {
                        return false;
                    }
                    verzeichnisAusgabe.Kommunikation.Dateien.Add(requestDatei);
                }
                else
                {
                    // Order here is the data file first, then the ".AUF" companion, the reverse of
                    // the mail routes.
                    verzeichnisAusgabe.Kommunikation.Dateien.Add(datei.Ausgabepfad);
                    verzeichnisAusgabe.Kommunikation.Dateien.Add(datei.Ausgabepfad + ".AUF");
                }
            }
            else
            {
                verzeichnisAusgabe.Kommunikation.Dateien.Add(datei.Ausgabepfad);
                verzeichnisAusgabe.Kommunikation.Dateien.Add(datei.Ausgabepfad + ".AUF");
            }

            // Recorded on the file before copying, so it holds the info file path even if the copy
            // below fails.
            datei.VerzeichnisAusgabeInformationsDatei = verzeichnisAusgabe.Kommunikation.InformationsDatei;

            // Only KopierEnum.Erfolgreich counts as success; any other result returns false with
            // err from KopiereDatei.
            return verzeichnisAusgabe.KopiereDatei(true, out err) == VerzeichnisAusgabe.KopierEnum.Erfolgreich;
        }

        /// <summary>
        /// Erstellt die eXTra Meldedatei Request
        /// </summary>
        /// <param name="exTraVersand">Der exTra-Versand.</param>
        /// <param name="datei">Die Datei.</param>
        /// <param name="requestDatei">Die Datei mit dem eXTraRequest.</param>
        /// <param name="err">Fehlermeldung bei negativem Ergebnis.</param>
        /// <returns>true, wenn die Requestdatei erstellt wurde.</returns>
        private static bool ErstelleExtraDatei(IeXTraVersand exTraVersand, GefundeneDatei datei, out string requestDatei,
                                               out string err)
        {
            // Set first so that every early return leaves a defined, empty request path.
            requestDatei = string.Empty;

            // Ensures the temp folder exists, because the request XML is written there.
            if (!Helper.CreateDirectory(Path.GetTempPath(), out err))
            {
                return false;
            }

            // Same server choice as in ErmittlePfadDerVerzeichnisausgabe; the caller only gets
            // here after checking that VerfahrensKennung is not null.
            var eXTraServer = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServer(
                datei.VerfahrensKennung.Substring(1, 3), datei.EmpfaengerNutzer);

            // SetzeMeldeDateiRequest takes a list, so the single data package is wrapped in a
            // one-element list; the package is filled after being added, through the shared
            // reference.
            var datenpaket = new eXTra.Datenpaket();
            var datenpakete = new List<eXTra.Datenpaket> {datenpaket};

            // Replaces any earlier ExtraInformation on the file with a new one that carries only
            // the server; its other members keep their defaults here.
            datei.ExtraInformation = new ExtraInformation { eXTraServer = eXTraServer };

            datenpaket.AbsenderId = datei.AbsenderEigner;
            // The sender name is the active certificate's institution only when AbsenderId equals
            // the certificate request ID ignoring case ("abc" matches "ABC"); otherwise it is
            // "unbekannt".
            datenpaket.AbsenderName = string.Compare(datenpaket.AbsenderId,
                                                 FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.
                                                     ZertifizierungsAntrag.Id, StringComparison.OrdinalIgnoreCase) == 0
                                  ? FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.
                                        ZertifizierungsAntrag.Institution
                                        : "unbekannt";
            datenpaket.EmpfaengerId = datei.EmpfaengerNutzer;
            datenpaket.DateifolgeNummer = datei.DateifolgeNummer;
            // Compression is always given as GZip for this package.
            datenpaket.Kompressionsverfahren = Kompressionsverfahren.GZip;
            datenpaket.KontaktEmailAdresse = new EmailAdresse
            {
                Adresse =
                    FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse.Adresse
            };
            // The first three sizes all get the original file size; only the size after encryption
            // uses the encrypted size. Example: 1000 and 1200 bytes give 1000, 1000, 1000, 1200.
            datenpaket.TransformationsInformation = new eXTra.TransformationsInformation
            {
                DateiGroesseVorKomprimieren = datei.DateiGroesse,
                DateiGroesseNachKomprimieren = datei.DateiGroesse,
                DateiGroesseVorVerschluesseln = datei.DateiGroesse,
                DateiGroesseNachVerschluesseln = datei.DateiGroesseVerschluesselt
            };
            // The encrypted payload announced in the request is the file at Ausgabepfad.
            datenpaket.VerschluesselteNutzdatenDatei = datei.Ausgabepfad;
            datenpaket.Verschluesselungsverfahren = datei.Verschluesselungsverfahren;
            // The euBP values are copied over from the file unchanged.
            datenpaket.euBPFolgeMessage = datei.euBPFolgeMessage;
            datenpaket.euBPKennzeichenSendungKomplett = datei.euBPKennzeichenSendungKomplett;
            datenpaket.euBPKennzeichenStornierung = datei.euBPKennzeichenStornierung;
            datenpaket.euBPSchnittstellenVersion = datei.euBPSchnittstellenVersion;
            datenpaket.euBPZusatzParameter = datei.euBPZusatzParameter;
            datenpaket.euBPAktenzeichenAbsender = datei.euBPAktenzeichenAbsender;

            var extraserver = FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer.FirstOrDefault(serverEintrag => serverEintrag.eXTraServer == eXTraServer);
            // A server missing from the configured list ends with an error naming it;
            // datei.ExtraInformation has already been set by then.
            if (extraserver == null)
            {
                err =
                    string.Format(StringHelper.FormatProvider,
                                  "Die Einstellungen für den Kommunikationsserver \"{0}\" können nicht ermittelt werden!",
                                  eXTraServer);
                return false;
            }
            // The request file goes into the temp folder under the same name pattern that
            // ErmittlePfadDerVerzeichnisausgabe uses for the output path.
            requestDatei = Path.Combine(Path.GetTempPath(), string.Format(StringHelper.FormatProvider,
                                                      "MeldedateiRequest_{0}_{1}.xml",
                                                      extraserver.eXTraServer, datei.UtcDatum));
            // The caller's exTraVersand object is changed as a side effect: it receives the global
            // configuration, the active certificate and FunktionenCore.Crypt.
            exTraVersand.KonfigurationGesamt = FunktionenCore.KonfigurationGesamt;
            exTraVersand.Zertifikat = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat;
            exTraVersand.Crypt = FunktionenCore.Crypt;
            // These out values from SetzeMeldeDateiRequest are received but not returned; the
            // caller only gets the bool result and err.
            eXTraKomServer komServer;
            eXTraDsrv dSrv;
            eXTraeuBP euBp;
            eXTraDsvv dSvv;
            return eXTra.SetzeMeldeDateiRequest(eXTraServer, out komServer, out dSrv, out euBp, out dSvv, FunktionenCore.KonfigurationGesamt, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat, datenpakete, requestDatei, out err);
        }

        /// <summary>
        /// Überträgt eine Datei mit FTP
        /// </summary>
        /// <param name="datei">Die zu versendende Datei.</param>
        /// <param name="err">Fehlermeldung bei negativem Ergebnis.</param>
        /// <returns>true, wenn die Übertragung erfolgreich ist.</returns>
        public bool UebertrageDateiViaFtp(GefundeneDatei datei, out string err)
        {
            // Same pattern as the mail routes; any exception during setup becomes err.
            Ftp ftp;
            try
            {
                ftp = new Ftp
                {
                    Einstellungen = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.FtpEinstellungen.Einstellungen,
                    Kommunikation =
                    {
                        Proxy =
                            FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.FtpProxy
                    }
                };
                // FTP logging only depends on debug level (not trace, unlike SMTP) and uses the
                // fixed name ftp.log in the protocol directory.
                if (FunktionenCore.ProgrammLogger.IsDebugEnabled)
                {
                    ftp.Einstellungen.ProtokollDatei = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, "ftp.log");
                }
            }
            catch (Exception e)
            {
                err = string.Format(StringHelper.FormatProvider, "{0}", e.Message);
                return false;
            }
            // Source files are added outside the try, data file first, then its ".AUF" companion.
            ftp.Kommunikation.QuellDatei.Add(datei.Ausgabepfad);
            ftp.Kommunikation.QuellDatei.Add(datei.Ausgabepfad + ".AUF");
            return (ftp.UebertrageDatei(out err));
        }
        /// <summary>
        /// Zeigt das E-Mail-Standardprogramm an, wenn Nachrichten dorthin weitergegeben wurden. 
        /// Funktioniert nur im Dialog-Modus und OLE-Modus.
        /// </summary>
        public void EmailStandardProgrammAnzeigen()
        {
            // Runs without dialog or OLE mode return at once, because every further step shows a
            // dialog.
            if (!FunktionenCore.ProgrammArgumente.DialogModus && !FunktionenCore.ProgrammArgumente.OleModus)
            {
                return;
            }

            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.EmailStandardProgrammAnzeigen)
            {
                return;
            }
            string fehlerMeldung;


            // Becomes true only when a command line containing ".exe" is found and that file
            // exists.
            var mailStandardProgrammVorhanden = false;
            #region EmailStandardProgrammKeyInRegistryErmitteln

            var emailStandardProgrammKeyName = string.Empty;

            try
            {
                // The default (empty-named) value of HKLM\SOFTWARE\Clients\Mail names the mail
                // client's subkey; the key is opened read-only, and a missing key gives null,
                // which leaves the name empty.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\Mail", RegistryKeyPermissionCheck.ReadSubTree))
                {
                    if (key != null)
                    {
                        if (key.GetValue(string.Empty) != null)
                        {
                            try
                            {
                                emailStandardProgrammKeyName = key.GetValue(string.Empty).ToString();
                            }
                            catch (Exception e)
                            {
                                // A failure is logged as a warning and shown to the user, but the
                                // method goes on; the name stays empty, so the generic hint below
                                // follows.
                                fehlerMeldung = string.Format(StringHelper.FormatProvider,
                                                              "Das E-Mail-Standardprogramm kann nicht ermittelt werden! {0}",
                                                              e.Message);
                                FunktionenCore.ProgrammLogger.Warn(fehlerMeldung);
                                MsgBox.Show(MessageBoxIcon.Information,
                                    fehlerMeldung,
                                    FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm anzeigen",
                                    fehlerMeldung
                                    );
                                key.Close();
                            }

                            key.Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Catches failures while opening the key itself, such as missing access rights,
                // with the same logging and dialog.
                fehlerMeldung = string.Format(StringHelper.FormatProvider,
                                              "Das E-Mail-Standardprogramm kann nicht ermittelt werden! {0}",
                                              e.Message);
                FunktionenCore.ProgrammLogger.Warn(fehlerMeldung);
                MsgBox.Show(MessageBoxIcon.Information,
                            fehlerMeldung,
                            FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm anzeigen",
                            fehlerMeldung
                            );
            }

            #endregion

            // Without a client name there is nothing to start, so only the generic hint is shown.
            if (string.IsNullOrEmpty(emailStandardProgrammKeyName))
            {
                fehlerMeldung =
                    string.Format(StringHelper.FormatProvider,
                                  "Es wurden Nachrichten an Ihr E-Mail-Standardprogramm übergeben!{0}{0}Starten Sie Ihr E-Mail-Standardprogramm und versenden Sie die Nachrichten!",
                                  Environment.NewLine);
                MsgBox.Show(MessageBoxIcon.Information,
                            fehlerMeldung,
                            FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm starten",
                            fehlerMeldung
                            );
                return;
            }

            #region commandObEmailStandardProgrammKeyInRegistryErmitteln

            var pfadName = string.Empty;

            try
            {
                // The client's open command lives under <client>\shell\open\command; its default
                // value is the command line used to start it.
                using (
                    RegistryKey key =
                        Registry.LocalMachine.OpenSubKey(string.Format(StringHelper.FormatProvider,
                                                                       "SOFTWARE\\Clients\\Mail\\{0}\\shell\\open\\command",
                                                                       emailStandardProgrammKeyName), RegistryKeyPermissionCheck.ReadSubTree))
                {
                    if (key != null)
                    {
                        if (key.GetValue(string.Empty) != null)
                        {
                            try
                            {
                                pfadName = key.GetValue(string.Empty).ToString();
                            }
                            catch (Exception e)
                            {
                                fehlerMeldung =string.Format(StringHelper.FormatProvider,
                                                               "Das E-Mail-Standardprogramm kann nicht ermittelt werden! {0}",
                                                               e.Message);
                                FunktionenCore.ProgrammLogger.Warn(fehlerMeldung);
                                MsgBox.Show(MessageBoxIcon.Information,
                            fehlerMeldung,
                            FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm anzeigen", fehlerMeldung);
                                key.Close();
                            }

                            key.Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Same handling as above, but the message says the open command could not be
                // found.
                fehlerMeldung =
                    string.Format(StringHelper.FormatProvider,
                                  "Das Kommando zum Öffnen des E-Mail-Standardprogramms kann nicht ermittelt werden! {0}",
                                  e.Message);
                FunktionenCore.ProgrammLogger.Warn(fehlerMeldung);
                MsgBox.Show(MessageBoxIcon.Information,
                            fehlerMeldung,
                            FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm anzeigen", fehlerMeldung);
            }

            #endregion

            // Without a command line the generic hint is shown and the method ends.
            if (string.IsNullOrEmpty(pfadName))
            {
                fehlerMeldung =
                    string.Format(StringHelper.FormatProvider,
                                  "Es wurden Nachrichten an Ihr E-Mail-Standardprogramm übergeben!{0}{0}Starten Sie Ihr E-Mail-Standardprogramm und versenden Sie die Nachrichten!",
                                  Environment.NewLine);
                MsgBox.Show(MessageBoxIcon.Information,
                            fehlerMeldung,
                            FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm starten",
                            fehlerMeldung
                            );
                return;
            }

            var dateiName = string.Empty;
            var arguments = string.Empty;
            // Looks for the first ".exe" in the command line, ignoring case under the current
            // culture.
            var pos = pfadName.IndexOf(".exe", StringComparison.CurrentCultureIgnoreCase);
            if (pos >= 0)
            {
                // Example: for "\"C:\M\m.exe\" -a", pos is 7, the first 11 characters give
                // "\"C:\M\m.exe", and removing quotes leaves "C:\M\m.exe".
                dateiName = pfadName.Substring(0, pos + 4);
                dateiName = dateiName.Replace("\"", string.Empty);
                arguments = string.Empty;
                // The character right after ".exe" (a closing quote or a space) is skipped: in the
                // example, pos + 5 is 12 and the arguments become " -a". When the line ends right
                // there, the arguments become empty.
                if (pfadName.Length >= pos + 5)
                {
                    arguments = pfadName.Substring(pos + 5);
                }
                arguments = arguments.Replace("\"", string.Empty);
                // A path that does not exist leaves the flag false, which leads to the generic
                // hint at the end.
                mailStandardProgrammVorhanden = File.Exists(dateiName);
            }
            if (mailStandardProgrammVorhanden)
            {
                #region emailStandardProgrammStarten

                long pId;
                IntPtr winHandle;
                // Checks whether the client is already running and, if so, gets its process ID and
                // window handle.
                if (!Helper.WirdProgrammAusgefuehrt(dateiName, out pId, out winHandle))
                {
                    fehlerMeldung = string.Format(StringHelper.FormatProvider,
                                                  "Es wurden Nachrichten an Ihr E-Mail-Standardprogramm {0} übergeben!{1}{1}Wollen Sie {0} jetzt starten, um die Nachrichten zu versenden?",
                                                  emailStandardProgrammKeyName, Environment.NewLine);

                    // Yes starts the client; No falls through to the generic hint at the end.
                    if (MsgBox.Show(null,
                                    MessageBoxIcon.Question,
                                    fehlerMeldung, FunktionenCore.ProgrammTitel,
                                    TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm starten",
                                    fehlerMeldung,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        // Starts the parsed executable with the parsed arguments; a start failure
                        // is shown as a warning, and the method returns after a Yes whether or not
                        // the start worked.
                        var process = new Process();
                        var startInfo = new ProcessStartInfo
                        {
                            WindowStyle = ProcessWindowStyle.Normal,
                            FileName = dateiName,
                            Arguments = arguments
                        };

                        try
                        {
                            process.StartInfo = startInfo;
                            process.Start();
                        }
                        catch (Exception e)
                        {
                            fehlerMeldung = string.Format(StringHelper.FormatProvider,
                                                          "Das E-Mail-Standardprogramm {0} kann nicht gestartet werden! {1}",
                                                          emailStandardProgrammKeyName, e.Message);
                            MsgBox.Show(null, MessageBoxIcon.Exclamation,
                            fehlerMeldung,
                            FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "E-Mail-Standardprogramm starten",
                            fehlerMeldung
                            );
                        }
                        return;
                    }
                }
                else
                {
                    // A running client without a window handle gets no question and falls through
                    // to the generic hint.
                    if (winHandle != IntPtr.Zero)
                    {
                        fehlerMeldung = string.Format(StringHelper.FormatProvider,
                                                      "Es wurden Nachrichten an Ihr E-Mail-Standardprogramm {0} übergeben!{1}{1}Wollen Sie zu {0} wechseln, um die Nachrichten zu versenden?",
                                                      emailStandardProgrammKeyName, Environment.NewLine);

                        if (MsgBox.Show(null,
                                        MessageBoxIcon.Question,
                                        fehlerMeldung, FunktionenCore.ProgrammTitel,
                                        TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm starten",
                                        fehlerMeldung,
                                        MessageBoxButtons.YesNo,
                                        MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        {
                            // Brings the running client's window to the front and ends; No falls
                            // through to the generic hint.
                            Formular.FensterAktivieren(winHandle);
                            return;
                        }
                    }
                }

                #endregion
            }
            // Reached by every path that did not return earlier: no existing executable, the user
            // answered No, or the client is running without a window.
            fehlerMeldung =
                string.Format(StringHelper.FormatProvider,
                              "Es wurden Nachrichten an Ihr E-Mail-Standardprogramm übergeben!{0}{0}Starten Sie Ihr E-Mail-Standardprogramm und versenden Sie die Nachrichten!",
                              Environment.NewLine);
            MsgBox.Show(MessageBoxIcon.Information,
                            fehlerMeldung,
                            FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm starten",
                            fehlerMeldung
                            );
        }

    }

    #endregion
    #region ExtraInformation

    /// <summary>
    /// Carries the eXTra data for one file; ErstelleExtraDatei creates it with only eXTraServer
    /// set, so the other members start as null or false there.
    /// </summary>
    public class ExtraInformation
    {
        /// <summary>
        /// A public field rather than a property, so it can be assigned and read directly.
        /// </summary>
        public eXTraResponse Response;

        public Konstanten.eXTra.eXTraServerTyp eXTraServer { get; set; }
        public string Url { get; set; }
        public string Verfahren { get; set; }
        public string RequestId { get; set; }
        public string ResponseId { get; set; }
        public string euBPResponseId { get; set; }
        public string AbsenderId { get; set; }
        public string EmpfaengerId { get; set; }
        public bool AnnahmeBestaetigt { get; set; }

        /// <summary>
        /// ReportCode, ReportText and DateifolgeNummerDav can be read from anywhere but set only
        /// within the same assembly.
        /// </summary>
        public string ReportCode { get; internal set; }

        public string ReportText { get; internal set; }

        public string DateifolgeNummerDav { get; internal set; }
    }

    #endregion

}
