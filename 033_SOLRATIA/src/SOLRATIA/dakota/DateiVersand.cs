/*
 * Sends a found output file by SMTP, by MAPI or by copying it into an output directory, taking
 * every setting from the global FunktionenCore.KonfigurationGesamt configuration and its active
 * certificate. The SMTP and MAPI methods build a transport object with recipient, subject (the Id
 * of the active certificate's request), optional blind copies and two attachments: the companion
 * ".AUF" file and the data file itself. The directory route first computes the target with
 * ErmittlePfadDerVerzeichnisausgabe, writes an explanatory ".txt" beside it and, in the EXTRA
 * variant, may copy a generated eXTra XML request from ErstelleExtraDatei instead of the original
 * files. Any exception while the transport object is being built becomes a false result with the
 * message in err. EmailStandardProgrammAnzeigen is a separate step that reads the default mail
 * client from the registry and offers to start it or switch to it.
 */
using C1.Win.C1Win7Pack;
using Solratia.dakota.Enumeration;
using SOLRATIA.ExtraGenerator.Datentypen;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Solratia.dakota
{
    /// <summary>
    /// Datei-Verversand
    /// </summary>
    public class DateiVersand : IDateiVersand
    {
        /// <summary>
        /// Fortschritt Formular Owner
        /// </summary>
        public IWin32Window FortschrittFormularOwner { get; set; } = null;

        /// <summary>
        /// Zeige Fortschritts Formular an
        /// </summary>
        public bool ZeigeFortschrittsFormularAn { get; set; }

        #region Datei - SMTP
        /// <summary>
        /// Überträgt eine ANW-Datei via "Simple Mail Transfer Protocol"
        /// </summary>
        /// <param name="datei">Datei die übertragen werden soll</param>
        /// <param name="nachrichtenText">Nachrichtentext für die E-Mail</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>true = erfolgreich, false = Fehler</returns>
        public bool UebertrageDateiViaSmtp(GefundeneDatei datei, string nachrichtenText, out string err)
        {
            // EmailEmpfänger setzen
            Smtp smtp;
            // Every configuration read sits inside this try, so a missing certificate or setting,
            // or a request that is not ZertifikatsDaten, ends as a false result instead of an
            // exception.
            try
            {
                // The nested initializers (Kommunikation = { ... } without new) set members on the
                // objects Smtp already holds rather than replacing them, so those sub-objects must
                // already exist.
                smtp = new Smtp
                {
                    Einstellungen = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.SmtpEinstellungen.Einstellungen,
                    Kommunikation =
                    {
                        Proxy = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.SmtpProxy,
                        LogFile = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,"smtp.log"),
                        EmpfaengerEmailAdresse = { Adresse = datei.EmpfaengerEmailAdresse.Adresse },
                        Email = { Betreff = ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag).Id },
                    },
                };

                // Protokollierung an, falls das Programm an ist
                smtp.Kommunikation.Logging = (FunktionenCore.ProgrammLogger.IsDebugEnabled || FunktionenCore.ProgrammLogger.IsTraceEnabled);
                // This overwrites the "smtp.log" path set in the initializer. With debug or trace
                // logging on, the log goes to a timestamped smtpSession_<date>.log in the protocol
                // directory; otherwise LogFile becomes an empty string.
                smtp.Kommunikation.LogFile = smtp.Kommunikation.Logging
                    ? Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                        string.Format(DakotaConstant.FormatProvider, "smtpSession_{0}.log",
                        Solratia.Common.SolratiaFunctions.GetUtcDateForFileName(DateTime.Now)))
                    : string.Empty;

                // Blindkopien-Empfänger setzen
                if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden)
                {
                    // Blind copies are assigned only when the option is on; otherwise the Smtp
                    // object keeps its own default.
                    smtp.Kommunikation.BlindkopienEmpfaenger = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger;
                }

                // EmailText setzen
                smtp.Kommunikation.Email.Nachrichtentext = nachrichtenText;

                // Datei und Bestätigungsdatei als Dateianlage hinzufügen
                smtp.Kommunikation.Email.Dateianlagen.Add(datei.Ausgabepfad + ".AUF");
                // Both attachments derive from Ausgabepfad: for Ausgabepfad "X" they are "X.AUF"
                // (added first) and "X".
                smtp.Kommunikation.Email.Dateianlagen.Add(datei.Ausgabepfad);
            }
            catch (Exception ex)
            {
                // err carries only the exception message, without type or stack trace.
                err = string.Format(DakotaConstant.FormatProvider, "{0}", ex.Message);

                // Rückmeldung
                return false;
            }

            // The send call is outside the try, so its result and its error text come from
            // SendeEmail itself.
            return smtp.SendeEmail(out err);
        }
        #endregion

        #region Datei - MAPI
        /// <summary>
        /// Überträgt eine ANW-Datei via "Messaging Application Programming Interface"
        /// </summary>
        /// <param name="datei">Datei die übertragen werden soll</param>
        /// <param name="nachrichtenText">Nachrichtentext für die E-Mail</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>true = erfolgreich, false = Fehler</returns>
        public bool UebertrageDateiViaMapi(GefundeneDatei datei, string nachrichtenText, out string err)
        {
            // Unlike the SMTP route, MAPI gets an explicit sender address from the active
            // certificate and sets no proxy or log file.
            Mapi mapi;

            // EmailEmpfänger setzen
            try
            {
                // Subject and body are both set in the initializer here; the subject is the same
                // request Id the SMTP route uses.
                mapi = new Mapi
                {
                    Kommunikation =
                    {
                        AbsenderEmailAdresse = { Adresse = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse.Adresse },
                        Email = { Betreff = ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag).Id, Nachrichtentext = nachrichtenText },

                        // Die EmpfängerEmail wird verwendet!
                        EmpfaengerEmailAdresse = { Adresse = datei.EmpfaengerEmailAdresse.Adresse },
                    },
                };

                // Blindkopien-Empfänger setzen
                if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden)
                {
                    // As with SMTP, blind copies are set only when the option is enabled.
                    mapi.Kommunikation.BlindkopienEmpfaenger = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger;
                }

                // Datei und Bestätigungsdatei als Dateianlage hinzufügen
                mapi.Kommunikation.Email.Dateianlagen.Add(datei.Ausgabepfad + ".AUF");
                // Attachments are added in the same order as for SMTP: the ".AUF" file first, then
                // the data file.
                mapi.Kommunikation.Email.Dateianlagen.Add(datei.Ausgabepfad);
            }
            catch (Exception ex)
            {
                // Any failure while building the message is reported here and SendeEmail is never
                // reached.
                err = string.Format(DakotaConstant.FormatProvider, "{0}", ex.Message);

                // Rückmeldung
                return false;
            }

            // The result and err come straight from Mapi.SendeEmail.
            return mapi.SendeEmail(out err);
        }
        #endregion

        #region ErmittlePfad - VerzeichnisAusgabe
        /// <summary>
        /// Über die Logik wird unteranderem auch der AVWG-Versand gesteuert.(Verfahren=7010 und Empfänger = '2')
        /// Dateien aus der Variante AVWG-eXTra(darf die Daten für FileTransmission, eXTra und E-Mail liefern)
        /// sind anders zu behandeln, wie normale Variantendateien mit Verfahren 7010. Der eXTra-Teil ist identisch,
        /// aber der Ausgabepfad wird auch noch fürs FileTransmission ermittelt.
        /// 20.02.2019 Die Variendatei Verfahren 7010 für FileTransmission sollen geringe Abweichungen in der Logik erhalten.
        /// Z.B. ist der VerFile identisch mit der eigentlichen Datei(AVWG), und die *.Auf wird nicht mehr als FileTransmissionDateie(Anhang) hinzugefügt sondern,
        /// die Bestätigung erfolgt in der *.txt Datei
        /// </summary>
        public string ErmittlePfadDerVerzeichnisausgabe(GefundeneDatei datei, string verzeichnisMitZeitStempel)
        {
            // This VerzeichnisAusgabe only holds the directory values needed to compose the path;
            // nothing is copied here.
            VerzeichnisAusgabe vao = new VerzeichnisAusgabe();
            // File-transmission output goes to ImgVerzeichnis, everything else to the
            // certificate's configured output directory. UebertrageDateiViaVerzeichnisAusgabe
            // makes the same choice, and both must agree for the info file to sit beside the
            // computed path.
            if (datei.IsFileTransmissionVerzeichnisAusgabe)
            {
                vao.Einstellungen.AusgabeVerzeichnis = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.ImgVerzeichnis;
            }
            else
            {
                vao.Einstellungen.AusgabeVerzeichnis = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
            }
            // Unterverzeichnis setzen
            vao.Kommunikation.UnterVerzeichnis = Path.Combine(verzeichnisMitZeitStempel, datei.KassenArt);

            // Ausgabepfad der Datei
            string outName = Path.Combine(vao.Einstellungen.AusgabeVerzeichnis, vao.Kommunikation.UnterVerzeichnis);

            // Für die Variante AVWG-eXTra(FileTransmission, eXTra und E-Mail) gilt im eXTra Verzeichnis für die Prüfung der Dateien,
            // keine Unterverzeichnisse mit dem Extra-Datanama. Dateien können Datanamen übergreifend in einem Verzeichnis abgelegt werden.
            // Die Dateien extra-Dateien sind über die AVWG-ID eindeitig.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.AVWG_EXTRA ||
                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.VerzeichnisAusgabeMitNutzdatenDatei)
            {
                // Dateiname der Ziel-Datei (mit XT_-Dateinamenserweiterung)
                outName = Path.Combine(
                    vao.Einstellungen.AusgabeVerzeichnis,
                    Path.Combine(vao.Kommunikation.UnterVerzeichnis,
                    datei.Dateiname));
            }
            // Normale Dateien und AVWG Dateien Verfahren 7010 für die FileTransmission, haben als Verfahrenskennung von > 3 Zeichen.
            // Die 7011 Dateien sind also aus der Abfrage ausgefiltert.
            else if (datei.VerfahrensKennung != null && datei.VerfahrensKennung.Length > 3)
            {
                // Request-Datei-Pfad ermitteln
                DakotaConstant.Extra.ExtraServerType extraServerNew = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServer(datei.VerfahrensKennung.Substring(1, 3), datei.EmpfaengerNutzer);

                // Sonderfälle für Serverarten bestimmen (z.B. temporäre Verfahren-Erweiterungen...)
                ExtraServerEintrag esE = FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer.FirstOrDefault(serverEintrag => serverEintrag.ExtraServer == extraServerNew);
                // A request file name is appended only when an ExtraServerEintrag is configured
                // for the resolved server. The guard Length > 3 above ensures Substring(1, 3) has
                // four characters to read; for "A1234" it takes "123". For server S and UtcDatum D
                // the name is "MeldedateiRequest_S_D.xml".
                if (esE != null)
                {
                    // Dateiname der Ziel-Datei (mit dem Dateinamen für das eXTra-XML)
                    outName = Path.Combine(
                        outName,
                        string.Format(DakotaConstant.FormatProvider, "MeldedateiRequest_{0}_{1}.xml", esE.ExtraServer, datei.UtcDatum));
                }
            }

            // Three shapes are possible: base directory plus timestamp directory plus KassenArt
            // plus the file name; that directory plus the request XML name; or the bare directory
            // when neither branch applies or no server entry matched.
            return outName;
        }


        /// <summary>
        /// Überträgt eine ANW-Datei via VerzeichnisAusgabeBezeichnung
        /// </summary>
        /// <param name="datei">Datei die übertragen werden soll</param>
        /// <param name="verzeichnisMitZeitStempel">Pfad der Zieldatei ohne den Dateinamen</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>true = erfolgreich, false = Fehler</returns>
        public bool UebertrageDateiViaVerzeichnisAusgabe(GefundeneDatei datei, string nachrichtenText, string verzeichnisMitZeitStempel, out string err)
        {
            // Declared outside the try because it is still used after it, for the file list and
            // the copy.
            VerzeichnisAusgabe vao;

            // Pfad der Zieldatei erstellen
            string outName = ErmittlePfadDerVerzeichnisausgabe(datei, verzeichnisMitZeitStempel);

            // Verzeichnis-Ausgabe-Objekt mit Einstellungen Zieldatei, Ausgabeverzeichnis und dem Empfänger (für die Anzeige im Informationstext) setzen
            try
            {
                // The same output-directory choice as in ErmittlePfadDerVerzeichnisausgabe; this
                // instance is the one that actually copies the files.
                vao = new VerzeichnisAusgabe();
                if (datei.IsFileTransmissionVerzeichnisAusgabe)
                {
                    vao.Einstellungen.AusgabeVerzeichnis = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.ImgVerzeichnis;
                }
                else
                {
                    vao.Einstellungen.AusgabeVerzeichnis = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
                }

                // Ausgabeverzeichnis erzeugen
                if (!Helper.CreateDirectory(vao.Einstellungen.AusgabeVerzeichnis, out err))
                {
                    // err already holds the message from CreateDirectory.
                    return false;
                }

                // Unterverzeichnis setzen
                vao.Kommunikation.UnterVerzeichnis = Path.Combine(verzeichnisMitZeitStempel, datei.KassenArt);

                // Infodatei-Ausgabepfad
                vao.Kommunikation.InformationsDatei = Path.Combine(vao.Einstellungen.AusgabeVerzeichnis, vao.Kommunikation.UnterVerzeichnis);
                // Path.Combine returns its second argument when that argument is rooted. If the
                // output directory is absolute, outName is too, and the info file simply becomes
                // outName + ".txt".
                vao.Kommunikation.InformationsDatei = Path.Combine(vao.Kommunikation.InformationsDatei, outName + ".txt");

                // Informationstext setzen, je nach Variante.
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.EXTRA &&
                    datei.VerfahrensKennung != null && datei.VerfahrensKennung.Length >= 3 &&
                    !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.VerzeichnisAusgabeMitNutzdatenDatei)
                {
                    vao.Kommunikation.InformationsDatei = Path.Combine(vao.Einstellungen.AusgabeVerzeichnis, vao.Kommunikation.UnterVerzeichnis);
                    vao.Kommunikation.InformationsDatei = Path.Combine(vao.Kommunikation.InformationsDatei, outName + ".txt");
                    // The eXTra instruction text is used only for the EXTRA variant with a
                    // procedure code of at least three characters and the option
                    // VerzeichnisAusgabeMitNutzdatenDatei off. It names outName, the server's
                    // display name and the certificate's contact address.
                    vao.Kommunikation.InformationsText =
                        string.Format(DakotaConstant.FormatProvider,
                            "Erklärung:{0}{0}" +
                                "Diese Datei enthält die Informationen für den eXTra Versand.{0}" +
                                "Übertragen Sie die Datei \"{1}\" an den {2}!{0}{0}" +
                                "Als Kontakt-E-Mail-Adresse wurde \"{3}\" verwendet.",
                            Environment.NewLine,
                            outName,
                            DakotaConstant.Extra.GetExtraServerBezeichnung(FunktionenCore.KonfigurationGesamt.Extra.GetExtraServer(datei.VerfahrensKennung?.Length >= 3 ? datei.VerfahrensKennung.Substring(1, 3) : "???", datei.EmpfaengerNutzer)),
                            FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse.Adresse);
                }
                else
                {
                    // Every other case gets e-mail instructions: the two file paths (".AUF"
                    // first), the certificate's address as sender, the recipient or "unbekannt"
                    // when none is set, the request Id as subject, and the message text.
                    vao.Kommunikation.InformationsText =
                        string.Format(DakotaConstant.FormatProvider,
                            "Erklärung:{0}{0}" +
                                "Diese Datei enthält die Informationen für den E-Mail Versand.{0}" +
                                "Kopieren Sie die Daten in eine E-Mail an die entsprechende Stelle und{0}fügen Sie die Dateien an!{0}{0}" +
                                "Die Dateien finden Sie unter: {0}{0}" +
                                "{1}{0}" +
                                "{2}{0}{0}" +
                                "Von    : {3}{0}" +
                                "An     : {4}{0}" +
                                "Betreff: {5}{0}{0}" +
                                "Text   : {0}" +
                                "{6}",
                            Environment.NewLine,
                            outName + ".AUF",
                            outName,
                            FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse.Adresse,
                            (datei.EmpfaengerEmailAdresse != null ? datei.EmpfaengerEmailAdresse.Adresse : "unbekannt"),
                            ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag).Id,
                            nachrichtenText);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from building paths or texts end here.
                // ErmittlePfadDerVerzeichnisausgabe runs before this try, so its exceptions are
                // not caught by it.
                err = string.Format(DakotaConstant.FormatProvider, "{0}", ex.Message);

                // Rückmeldung
                return false;
            }

            // Datei-/Verzeichnis-Ausgabe in der Smtp_VerzeichnisAusgabe Datenklasse definieren
            // Bei der Variante eXTra die unveränderten Originaldateien kopieren und die Informationen im Dakota-Format in die "*.txt".
            // Somit können auch zwei verschiedene Versandformate(Variante eXTra und Smtp) bei einer Datei erfolgen.
            // Die Datei "*.txt" enthält unteranderem den VerfahrensKennung für die eXTra Serverzuordnung.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.EXTRA)
            {
                // Neue Datei-Liste aufbauen
                if (datei.VerfahrensKennung?.Length >= 3 &&
                !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.VerzeichnisAusgabeMitNutzdatenDatei)
                {
                    // Bei einem eXTra-Dateiaustausch(Variante) wird der Aufbau einer Xml-Datei ausgelöst und an die Dateienliste übergeben.
                    if (!ErstelleExtraDatei(datei, out string requestDatei, out err))
                    {
                        // err comes from ErstelleExtraDatei. Nothing is copied and no info file
                        // path is stored on datei.
                        return false;
                    }

                    // In this case only the generated request XML is copied, not the data file or
                    // its ".AUF".
                    vao.Kommunikation.Dateien.Add(requestDatei);
                }
                else
                {
                    // The EXTRA variant with the option on, or with a short or missing procedure
                    // code, copies the original data file and its ".AUF" unchanged.
                    vao.Kommunikation.Dateien.Add(datei.Ausgabepfad);
                    vao.Kommunikation.Dateien.Add(datei.Ausgabepfad + ".AUF");
                }
            }
            else
            {
                // All non-EXTRA variants copy the data file and its ".AUF".
                vao.Kommunikation.Dateien.Add(datei.Ausgabepfad);
                vao.Kommunikation.Dateien.Add(datei.Ausgabepfad + ".AUF");
            }

            // Stored on datei before copying, so callers see the info file path even if the copy
            // then fails.
            datei.VerzeichnisAusgabeInformationsDatei = vao.Kommunikation.InformationsDatei;

            // Dateikopie mit "überschreibe Dateien" = true
            return vao.KopiereDatei(true, out err) == KopierErgebnis.Alles_kopiert;
        }
        #endregion

        #region ErstelleExtraDatei
        /// <summary>
        /// Ensures the temp directory exists, resolves the eXTra server from characters 1–3 of
        /// VerfahrensKennung and the recipient user, and lets a Verarbeiten bound to this instance
        /// fill the request data. It then writes the XML and returns its path. VerfahrensKennung
        /// needs at least four characters for Substring(1, 3), and exceptions from these steps are
        /// not caught here.
        /// </summary>
        private bool ErstelleExtraDatei(GefundeneDatei datei,out string requestDatei,out string err)
        {
            // Assigned first because an out parameter must be set before the early return that
            // follows.
            requestDatei = string.Empty;
            // Gen-Tempverzeichnis
            if (!Helper.CreateDirectory(Helper.GetTempPathDir(), out err)) return false;

            // Request-Datei-Pfad ermitteln
            DakotaConstant.Extra.ExtraServerType extraServerNew = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServer(datei.VerfahrensKennung.Substring(1, 3), datei.EmpfaengerNutzer);
            // Passing this gives Verarbeiten access to this DateiVersand instance.
            Verarbeiten v = new Verarbeiten(this);

            // Setzen der Request-Daten für den Nutzdatei-Eingang ein...
            v.SetMeldung(ref datei, extraServerNew, out ExtraData requestData);

            // CreateXml must run before RequestFile is read, since that property is read as the
            // file produced by this call.
            requestData.CreateXml();

            // Request Datei übergeben...
            requestDatei = requestData.RequestFile;
            // Success is reported whenever no exception occurred; SetMeldung and CreateXml give no
            // result that is checked here.
            return true;
        }
        #endregion

        #region EmailStandardProgrammAnzeigen
        /// <summary>
        /// Zeigt ggf. das standardmäßig gesetzte E-Mail-Programm an!
        /// </summary>
        public void EmailStandardProgrammAnzeigen()
        {
            // Wenn nicht der passende Modus ist, abbrechen...
            if (!(FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus))
            {
                // The prompt is shown only in dialog or OLE mode; in any other mode the method
                // does nothing.
                return;
            }

            // E-Mail-Standardprogramm anzeigen...
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.EmailStandardProgrammAnzeigen)
            {
                // The configuration option can also switch the prompt off.
                return;
            }

            // resExists turns true only when an executable path is parsed from the registry
            // command and exists on disk.
            string msg;
            bool resExists = false;

            // Ermittle das Standardprogramm
            string resName = string.Empty;
            // The default value of HKLM\SOFTWARE\Clients\Mail names the default mail client by the
            // Windows client-registration convention.
            try
            {
                // Opened for reading only; OpenSubKey returns null when the key is missing, which
                // the ?. below handles.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\Mail", RegistryKeyPermissionCheck.ReadSubTree))
                {
                    if (key?.GetValue(string.Empty) != null)
                    {
                        try
                        {
                            resName = key.GetValue(string.Empty).ToString();
                        }
                        catch (Exception e1)
                        {
                            // A failure to read the value is logged and shown, and resName stays
                            // empty, which leads to the generic hint below.
                            msg = string.Format(DakotaConstant.FormatProvider, "Das E-Mail-Standardprogramm kann nicht ermittelt werden! {0}", e1.Message);
                            FunktionenCore.ProgrammLogger.Warn(msg);
                            MsgBox.Show(MessageBoxIcon.Asterisk, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm anzeigen", msg);
                            key.Close();
                        }

                        key.Close();
                    }
                }
            }
            catch (Exception e2)
            {
                // Failures to open the key are reported the same way and also leave resName empty.
                msg = string.Format(DakotaConstant.FormatProvider, "Das E-Mail-Standardprogramm kann nicht ermittelt werden! {0}", e2.Message);
                FunktionenCore.ProgrammLogger.Warn(msg);
                MsgBox.Show(MessageBoxIcon.Asterisk, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm anzeigen", msg);
            }

            // Without a client name the command cannot be looked up, so only the generic "start
            // your mail program" hint is shown.
            if (string.IsNullOrWhiteSpace(resName))
            {
                msg = string.Format(DakotaConstant.FormatProvider, "Es wurden Nachrichten an Ihr E-Mail-Standardprogramm übergeben!{0}{0}Starten Sie Ihr E-Mail-Standardprogramm und versenden Sie die Nachrichten!", Environment.NewLine);
                MsgBox.Show(MessageBoxIcon.Asterisk, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm starten", msg);
                return;
            }

            // Ermittle das Kommandom für des Programms
            string key2Name = string.Empty;
            try
            {
                // The default value of the client's shell\open\command key holds the command line
                // that starts it.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(string.Format(DakotaConstant.FormatProvider, @"SOFTWARE\Clients\Mail\{0}\shell\open\command", resName), RegistryKeyPermissionCheck.ReadSubTree))
                {
                    if (key?.GetValue(string.Empty) != null)
                    {
                        try
                        {
                            key2Name = key.GetValue(string.Empty).ToString();
                        }
                        catch (Exception e1)
                        {
                            msg = string.Format(DakotaConstant.FormatProvider, "Das E-Mail-Standardprogramm kann nicht ermittelt werden! {0}", e1.Message);
                            FunktionenCore.ProgrammLogger.Warn(msg);
                            MsgBox.Show(MessageBoxIcon.Asterisk, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm anzeigen", msg);
                            key.Close();
                        }

                        key.Close();
                    }
                }
            }
            catch (Exception e3)
            {
                // Any failure here leaves key2Name empty and leads to the generic hint.
                msg = string.Format(DakotaConstant.FormatProvider, "Das Kommando zum Öffnen des E-Mail-Standardprogramms kann nicht ermittelt werden! {0}", e3.Message);
                FunktionenCore.ProgrammLogger.Warn(msg);
                MsgBox.Show(MessageBoxIcon.Asterisk, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm anzeigen", msg);
            }

            if (string.IsNullOrWhiteSpace(key2Name))
            {
                msg = string.Format(DakotaConstant.FormatProvider, "Es wurden Nachrichten an Ihr E-Mail-Standardprogramm übergeben!{0}{0}Starten Sie Ihr E-Mail-Standardprogramm und versenden Sie die Nachrichten!", Environment.NewLine);
                MsgBox.Show(MessageBoxIcon.Asterisk, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm starten", msg);
                return;
            }
            // Programmname und Argumente trennen
            string argument1 = string.Empty;
            string argument2 = string.Empty;
            // Splits the command at the first ".exe", ignoring case. For "\"C:\P\m.exe\" /x" the
            // program is "C:\P\m.exe" with quotes removed, and the arguments start one character
            // after ".exe", giving " /x". For an unquoted "C:\P\m.exe /x" they are "/x". Without
            // ".exe", resExists stays false.
            int idxPos1 = key2Name.IndexOf(".exe", StringComparison.CurrentCultureIgnoreCase);
            if (idxPos1 >= 0)
            {
                argument1 = key2Name.Substring(0, idxPos1 + 4);
                argument1 = argument1.Replace("\"", string.Empty);
                argument2 = string.Empty;
                // When the command ends right at ".exe" (length idxPos1 + 4), the arguments stay
                // empty. At length idxPos1 + 5, Substring returns an empty string.
                if (key2Name.Length >= idxPos1 + 5)
                {
                    argument2 = key2Name.Substring(idxPos1 + 5);
                }

                argument2 = argument2.Replace("\"", string.Empty);
                resExists = File.Exists(argument1);
            }

            if (resExists)
            {
                nint hwnd = default;
                long pid = default;
                // WirdProgrammAusgefuehrt fills pid and hwnd through ref. When the program is not
                // running, the user is asked whether to start it.
                if (!Helper.WirdProgrammAusgefuehrt(argument1, ref pid, ref hwnd))
                {
                    msg = string.Format(DakotaConstant.FormatProvider, "Es wurden Nachrichten an Ihr E-Mail-Standardprogramm {0} übergeben!{1}{1}Wollen Sie {0} jetzt starten, um die Nachrichten zu versenden?", resName, Environment.NewLine);
                    if (MsgBox.Show(null, MessageBoxIcon.Question, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm starten", msg, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        Process process = new Process();
                        ProcessStartInfo startInfo = new ProcessStartInfo
                        {
                            WindowStyle = ProcessWindowStyle.Normal,
                            FileName = argument1,
                            Arguments = argument2,
                        };

                        // Programm starten...
                        try
                        {
                            process.StartInfo = startInfo;
                            // The Process object returned by Start is discarded; only exceptions
                            // are reported.
                            _ = process.Start();
                        }
                        catch (Exception e4)
                        {
                            msg = string.Format(DakotaConstant.FormatProvider, "Das E-Mail-Standardprogramm {0} kann nicht gestartet werden! {1}", resName, e4.Message);
                            _ = MsgBox.Show(null, MessageBoxIcon.Exclamation, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "E-Mail-Standardprogramm starten", msg);
                        }

                        // After a Yes the method ends whether or not the start succeeded. After a
                        // No, control falls through to the generic hint at the end.
                        return;
                    }
                }
                else if (hwnd != IntPtr.Zero)
                {
                    msg = string.Format(DakotaConstant.FormatProvider, "Es wurden Nachrichten an Ihr E-Mail-Standardprogramm {0} übergeben!{1}{1}Wollen Sie zu {0} wechseln, um die Nachrichten zu versenden?", resName, Environment.NewLine);
                    if (MsgBox.Show(null, MessageBoxIcon.Question, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm starten", msg, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        // Brings the running mail program's window to the front and ends without
                        // further messages.
                        _ = Formular.FensterAktivieren(hwnd);
                        return;
                    }
                }
            }

            // Programm nicht gefunden...
            msg = string.Format(DakotaConstant.FormatProvider, "Es wurden Nachrichten an Ihr E-Mail-Standardprogramm übergeben!{0}{0}Starten Sie Ihr E-Mail-Standardprogramm und versenden Sie die Nachrichten!", Environment.NewLine);
            // Reached when the executable was not found, when the user declined, or when the
            // running program has no window.
            MsgBox.Show(MessageBoxIcon.Asterisk, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "E-Mail-Standardprogramm starten", msg);
        }
        #endregion
    }
}
