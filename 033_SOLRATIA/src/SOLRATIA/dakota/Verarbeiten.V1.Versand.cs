/*
 * Sends one found file by the chosen transmission method (SMTP, MAPI, directory output or one of
 * the HTTP server variants), then records the outcome on the file object, writes a protocol entry
 * and logs it. UebertrageDatei is the entry point and calls itself once per retry or switch to the
 * alternative method. SendeAlternativ decides whether to switch, using the class-level synchronous
 * error flags and, in dialog mode, the user's answer. After a successful send the file is archived
 * together with its .AUF companion, backup and temporary files are removed, and the output file is
 * deleted. The file also tracks servers that could not be reached in a text file, and builds the
 * progress form and background worker used while sending.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;
using Solratia.Common;
using Solratia.Common.Datentypen;
using Solratia.Common.Xml;
using Solratia.dakota.Crypt;
using Solratia.dakota.Datentypen;
using Solratia.dakota.Helper;
using Solratia.dakota.Http;
using Solratia.dakota.IniFile;
using Solratia.dakota.Kommunikation;
using Solratia.dakota.Protokoll;
using Solratia.dakota.Proxy;
using Solratia.dakota.Verzeichnisausgabe;
using Solratia.dakota.Zip;
using Solratia.StammdatenServer.Core;
using SOLRATIA.ExtraGenerator.Datentypen;

namespace Solratia.dakota
{
    public partial class Verarbeiten
    {
        /// <summary>
        /// Datei je nach Übertragungsart übertragen
        /// </summary>
        /// <param name="uebertragungsArt">Methode ist rekursiv - wenn Übertragung fehlschlägt und alternative Übertragungmethode auch, bleibt es bei der ersten übertragungsart</param>
        /// <param name="uebertragungAbbrechen">Es kann vorkommen, dass der Anwender auch die alternative Übertragung ablehnt, dann soll auch die Übertragung der nachfolgenden Dateien abgebrochen werden</param>
        public bool UebertrageDatei(ref GefundeneDatei datei, UebertragungCore.TransmissionType uebertragungsArt, string verzeichnisMitZeitStempel, bool uebertragungsArtIstAlternativ, IWin32Window owner, out bool uebertragungAbbrechen, out string err)
        {
            // initialisierung
            err = string.Empty;
            // The caller must test this flag after the call. Only a Cancel answer in the dialog of
            // SendeAlternativ sets it, and only during the alternative path; every other path
            // leaves it false.
            uebertragungAbbrechen = false;
            // Counts every call, recursive ones included, so a retry sees a value of at least 2.
            // The retry limit further down and the log lines ("2. Übertragungsversuch ...") both
            // depend on it.
            ++datei.UebertragungsVersuche;
            datei.Uebertragen = false;
            datei.UebertragungsFehler = string.Empty;
            // Resets result, error, time stamp and HTTP result, so a file that is sent again does
            // not keep the outcome of an earlier attempt.
            datei.UebertragungsZeitpunkt = DateTime.Now;
            datei.HttpSendeErgebnis = SendFileResult.Ok;
            datei.UtcDatum = SolratiaFunctions.GetUtcDateForFileName(DateTime.Now);

            // Sonderfälle
            if (datei.VerzeichnisTyp == VerzeichnisTypEnum.EingangsverzeichnisFuerVerschluesselteDateien || datei.DateiTyp == DakotaConstant.FileType.Unbekannt)
            {
                // diese Dateien nur bearbeiten, wenn beim Versand der Status-Prüfdateien die Verschlüsselung mit alternativem Zertifikat fehlschlägt
                return true;
            }

            // eXTra status queries take their own path. They are protocolled as a plain Send, get
            // no cleanup, no archiving, no deletion and no alternative method.
            if (datei.DateiTyp == DakotaConstant.FileType.ExtraStatusabfrage)
            {
                var uebertragen = UebertrageExtraStatusabfrage(ref datei, owner, out err);
                datei.Uebertragen = uebertragen;
                datei.UebertragungsFehler = err;

                ProtokolliereDatei(datei, DakotaConstant.ActionType.Send, datei.Uebertragen, datei.UebertragungsFehler);

                if (!datei.Uebertragen)
                {
                    FunktionenCore.ProgrammLogger.Warn(datei.UebertragungsFehler);
                }
                return uebertragen;
            }

            // Receipts must be sent in bulk elsewhere. Reaching this point with one is treated as
            // a programming error rather than a transfer failure.
            if (datei.DateiTyp == DakotaConstant.FileType.ExtraQuittung)
            {
                throw new InvalidDataException("eXTra-Quittungen müssen mit \"UebertrageExtraQuittungen\" übertragen werden!");
            }

            // Any type other than a standard file is refused. The refusal is protocolled as Send,
            // or as ResendFromArchive for an archive resend, and temporary files are cleaned up.
            if (datei.DateiTyp != DakotaConstant.FileType.StandardDatei)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" mit Dateityp \"{1}\" kann nicht versandt werden", datei.Dateipfad, datei.DateiTyp);
                datei.Uebertragen = false;
                datei.UebertragungsFehler = err;

                ProtokolliereDatei(datei, datei.NeuversandAusArchiv ? DakotaConstant.ActionType.ResendFromArchive : DakotaConstant.ActionType.Send, datei.Uebertragen, datei.UebertragungsFehler);

                if (!datei.Uebertragen)
                {
                    FunktionenCore.ProgrammLogger.Warn(datei.UebertragungsFehler);
                }

                DateiUebertragungCleanup(ref datei);
                return false;
            }


            // standard dateien

            // prüfen, ob Datei per Http gesendet wird und zu groß ist
            if (DateiFuerHttpZuGross(ref datei, uebertragungsArt, out err))
            {
                // DateiFuerHttpZuGross supplies err. This path writes no protocol entry and no
                // warning here, only cleanup.
                DateiUebertragungCleanup(ref datei);
                return false;
            }

            // wenn die email-Adresse für die E-Mail-Übertragung nicht ermittelt werden kann, nichts weiter unternehmen
            if (string.IsNullOrWhiteSpace(datei.EmpfaengerEmailAdresse?.Adresse) && (uebertragungsArt == UebertragungCore.TransmissionType.SmtpDakotaVariante || UebertragungCore.TransmissionType.MapiAktiverOutlook == uebertragungsArt))
            {
                // An address is checked only for SMTP and MAPI. The hint given depends on the
                // variant: the master data update variant is told to run the update, other
                // variants to check the physical receiver in the order record.
                err = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.StammdatenUpdate
                    ? string.Format(DakotaConstant.FormatProvider, "Die E-Mail-Adresse für den Empfänger \"{0}\" konnte nicht ermittelt werden! Bitte führen Sie ggf. das Stammdatenupdate aus!", ErmittleBezeichnungDesEmpfaengers(datei.EmpfaengerNutzer))
                    : string.Format(DakotaConstant.FormatProvider, "Die E-Mail-Adresse des physikalischen Empfängers \"{0}\" konnte nicht nicht ermittelt werden! Bitte wenden Sie sich an Ihr Softwarehaus und überprüfen Sie Ihren physikalischen Empfänger im Auftragssatz!", ErmittleBezeichnungDesPhysikalischerEmpfaengers(datei.EmpfaengerPhysikalisch));
                datei.UebertragungsFehler = err;
                datei.Uebertragen = false;

                ProtokolliereDatei(datei, datei.NeuversandAusArchiv ? DakotaConstant.ActionType.ResendFromArchive : DakotaConstant.ActionType.Send, datei.Uebertragen, datei.UebertragungsFehler);

                if (!datei.Uebertragen)
                {
                    FunktionenCore.ProgrammLogger.Warn(datei.UebertragungsFehler);
                }

                DateiUebertragungCleanup(ref datei);
                return false;
            }

            // Nachrichtentext erstellen
            var nachrichtenText = FunktionenCore.SetzeNachrichtenText(datei, out err);
            // A non-empty err from building the message text stops the transfer before any send
            // attempt, with protocol, warning and cleanup.
            if (!StringExtensions.IsEmpty(err))
            {
                datei.UebertragungsFehler = err;
                datei.Uebertragen = false;

                ProtokolliereDatei(datei, datei.NeuversandAusArchiv ? DakotaConstant.ActionType.ResendFromArchive : DakotaConstant.ActionType.Send, datei.Uebertragen, datei.UebertragungsFehler);

                if (!datei.Uebertragen)
                {
                    FunktionenCore.ProgrammLogger.Warn(datei.UebertragungsFehler);
                }

                DateiUebertragungCleanup(ref datei);
                return false;
            }

            // In the recursive alternative call, the method stored on the file is overwritten with
            // the alternative one. Later checks that read datei.UebertragungsArt, such as the
            // synchronous branch and SendeAlternativ, then see the new value.
            if (uebertragungsArtIstAlternativ)
            {
                // wenn "UebertrageDatei" rekursiv durchlaufen wird und nicht wieder die "Uebertragungsart" angefasst werden darf, muss auf den anderen Datenfeldwert zurückgegriffen werden
                datei.UebertragungsArt = datei.UebertragungsArtAlternativ;
            }

            // Despite its name, this flag holds success for every transfer kind in the switch, not
            // only HTTP. It decides archiving, cleanup and the return value below.
            var uebertragungUeberHttp = false;
            // Used here only to get the short method labels for the log lines.
            var uebertragungsKlasse = new UebertragungCore();
            switch (uebertragungsArt)
            {
                // For SMTP and MAPI, sending is delegated to dateiVersand with the prepared
                // message text. Only its result and err are used here.
                case UebertragungCore.TransmissionType.SmtpDakotaVariante:
                    FunktionenCore.ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "{0}. Übertragungsversuch von \"{1}\" per {2} an {3} ({4})", datei.UebertragungsVersuche, datei.Dateiname, uebertragungsKlasse.UebertragungsartKurzBezeichnung(uebertragungsArt), datei.EmpfaengerPhysikalisch, datei.EmpfaengerEmailAdresse?.Adresse));
                    uebertragungUeberHttp = dateiVersand.UebertrageDateiViaSmtp(datei, nachrichtenText, out err);
                    break;

                case UebertragungCore.TransmissionType.MapiAktiverOutlook:
                    FunktionenCore.ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "{0}. Übertragungsversuch von \"{1}\" per {2} an {3} ({4})", datei.UebertragungsVersuche, datei.Dateiname, uebertragungsKlasse.UebertragungsartKurzBezeichnung(uebertragungsArt), datei.EmpfaengerPhysikalisch, datei.EmpfaengerEmailAdresse?.Adresse));
                    uebertragungUeberHttp = dateiVersand.UebertrageDateiViaMapi(datei, nachrichtenText, out err);
                    break;

                // The output path is computed once for the log. On success it is computed again
                // and stored on the file. The method is pinned to directory output, and the
                // temporary output directory is deleted right after the attempt, whatever the
                // outcome.
                case UebertragungCore.TransmissionType.VerzeichnisAusgabe:
                    FunktionenCore.ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "{0}. Übertragungsversuch von \"{1}\" per {2} an {3} ({4})", datei.UebertragungsVersuche, datei.Dateiname, uebertragungsKlasse.UebertragungsartKurzBezeichnung(uebertragungsArt), datei.EmpfaengerPhysikalisch, dateiVersand.ErmittlePfadDerVerzeichnisausgabe(datei, verzeichnisMitZeitStempel)));
                    uebertragungUeberHttp = dateiVersand.UebertrageDateiViaVerzeichnisAusgabe(datei, nachrichtenText, verzeichnisMitZeitStempel, out err);
                    if (uebertragungUeberHttp)
                    {
                        datei.VerzeichnisBeiVerzeichnisAusgabe = dateiVersand.ErmittlePfadDerVerzeichnisausgabe(datei, verzeichnisMitZeitStempel);
                    }

                    datei.UebertragungsArt = uebertragungsArt;
                    LoescheTemporaeresAusgabeVerzeichnis(datei);
                    break;

                // All three HTTP variants share one path. The choice between synchronous and
                // asynchronous below reads datei.UebertragungsArt, not the uebertragungsArt
                // parameter.
                case UebertragungCore.TransmissionType.HttpExtraServer:
                case UebertragungCore.TransmissionType.HttpAltersvorsorgeServer:
                case UebertragungCore.TransmissionType.HttpSynchronDakotaServer:

                    string empfaengerNutzer;
                    string empfaengerPhysikalisch;
                    DakotaConstant.Extra.ExtraServerType extraServer;
                    string extraUrlInfo;

                    // synchron über https
                    if (datei.UebertragungsArt == UebertragungCore.TransmissionType.HttpSynchronDakotaServer)
                    {
                        // For synchronous sends, EmpfaengerSynchron serves as both user and
                        // physical receiver, and the server is looked up in the Synchron
                        // configuration. Substring(1, 3) takes the characters at index 1 to 3 of
                        // the procedure code, e.g. "ABCDE" gives "BCD". A code shorter than 4
                        // characters throws.
                        empfaengerNutzer = datei.EmpfaengerSynchron;
                        empfaengerPhysikalisch = datei.EmpfaengerSynchron;
                        extraServer = FunktionenCore.KonfigurationGesamt.Synchron.GetExtraServer(datei.VerfahrensKennung.Substring(1, 3), empfaengerNutzer);
                        extraUrlInfo = FunktionenCore.KonfigurationGesamt.Synchron.GetExtraServerUrlMeldung(extraServer);
                    }
                    else
                    {
                        // asynchron
                        empfaengerNutzer = datei.EmpfaengerNutzer;
                        empfaengerPhysikalisch = datei.EmpfaengerPhysikalisch;
                        // The asynchronous path uses the user and physical receivers and the Extra
                        // configuration with the same three-character procedure key.
                        extraServer = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServer(datei.VerfahrensKennung.Substring(1, 3), empfaengerNutzer);
                        extraUrlInfo = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServerUrlMeldung(extraServer);
                    }

                    FunktionenCore.ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider,
                        "{0}. Übertragungsversuch von \"{1}\" per {2} an {3} ({4}, {5})",
                        datei.UebertragungsVersuche,
                        datei.Dateiname,
                        uebertragungsKlasse.UebertragungsartKurzBezeichnung(uebertragungsArt),
                        empfaengerPhysikalisch,
                        DakotaConstant.Extra.GetExtraServerBezeichnung(extraServer),
                        extraUrlInfo));

                    SendFileResult httpSendeErgebnis;
                    // datei is passed by ref, so UebertrageDateiViaHttp may change it. The
                    // class-level synchronous error flags are copied onto the file afterwards, so
                    // they are available after later files have changed the shared flags.
                    uebertragungUeberHttp = UebertrageDateiViaHttp(ref datei, out httpSendeErgebnis, out err);
                    datei.HttpSendeErgebnis = httpSendeErgebnis;
                    datei.IsSynchronousTechnicalError = IsSynchronousTechnicalError;
                    datei.IsSynchronousContentError = IsSynchronousContentError;
                    break;

                // An unsupported method leaves the success flag false and falls through to the
                // normal failure handling below.
                default:
                    err = string.Format(DakotaConstant.FormatProvider, "Die Übertragungsart \"{0}\" wird nicht unterstützt!", uebertragungsArt);
                    break;
            }

            datei.Uebertragen = uebertragungUeberHttp;

            if (uebertragungUeberHttp)
            {
                datei.UebertragungsFehler = string.Empty;
            }
            else
            {
                // For the eXTra server, err is used as is. Otherwise it is combined with any error
                // text already on the file. For example, err "Timeout" and an empty file error
                // give "Die Übertragung ist nicht möglich! Timeout", because every string contains
                // the empty string.
                datei.UebertragungsFehler = uebertragungsArt == UebertragungCore.TransmissionType.HttpExtraServer
                    ? err
                    : string.Format(DakotaConstant.FormatProvider, "Die Übertragung ist nicht möglich! {0}", CombineUebertragungsFehler(err, datei?.UebertragungsFehler));
            }


            // Logged after the error text above has been set, so success means an empty error
            // text, not only the success flag.
            if (!StringExtensions.IsEmpty(datei.UebertragungsFehler))
            {
                FunktionenCore.ProgrammLogger.Warn(datei.UebertragungsFehler);
            }
            else
            {
                FunktionenCore.ProgrammLogger.Info("Übertragung erfolgreich");
            }

            // Exactly one Send or ResendFromArchive entry is written per attempt, before any
            // switch to the alternative method or any retry, so a file that needs two attempts
            // leaves two entries.
            ProtokolliereDatei(datei, datei.NeuversandAusArchiv ? DakotaConstant.ActionType.ResendFromArchive : DakotaConstant.ActionType.Send, datei.Uebertragen, datei.UebertragungsFehler);

            // ist es für den Anwender ausreichend, die Datei alternativ per Email zu versenden
            if (SendeAlternativ(datei, uebertragungUeberHttp, uebertragungsArtIstAlternativ, owner, out uebertragungAbbrechen))
            {
                // war der synchrone Eingang gestört
                if (datei.UebertragungsArt == UebertragungCore.TransmissionType.HttpSynchronDakotaServer)
                {
                    // The synchronous route failed with a content error and the user or
                    // configuration chose the alternative. The backup copy made before synchronous
                    // encryption is restored, and the file goes through VerschluessleDatei again
                    // before the recursive asynchronous send.
                    datei.UebertragungsArt = datei.UebertragungsArtAlternativ;
                    // bei einem synchronen Eingang wurden die Dateien u.U. verschlüsselt. Für den asynchronen Versand müssen sie nun entschlüsselt werden

                    var cryptHelper = new CryptHelper(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ValidateCertificateIssuer);
                    // If the restore fails, the method returns false at once. The error is only
                    // appended to the file's error text, with no extra protocol entry, cleanup or
                    // deletion.
                    if (!cryptHelper.SicherungsKopieWiederherstellen(datei.Dateipfad, out err))
                    {
                        datei.UebertragungsFehler += Environment.NewLine + err;
                        FunktionenCore.ProgrammLogger.Error(err);
                        return false;
                    }

                    // The result is protocolled as an Encrypt action whether it succeeds or fails.
                    // On failure the method returns false without trying the alternative method.
                    var crypt = VerschluessleDatei(ref datei);
                    var entschluesselungErfogreich = crypt == EncryptionResult.Ok;

                    if (entschluesselungErfogreich == false)
                    {
                        ProtokolliereDatei(datei, DakotaConstant.ActionType.Encrypt, entschluesselungErfogreich, datei.VerOderEntschluesselungsFehler);
                        return false;
                    }

                    ProtokolliereDatei(datei, DakotaConstant.ActionType.Encrypt, crypt == EncryptionResult.Ok, datei.VerOderEntschluesselungsFehler);
                }

                // alternativ per Email versenden, nur dann ist übertragungAbbrechen von Bedeutung
                return UebertrageDatei(ref datei, datei.UebertragungsArtAlternativ, verzeichnisMitZeitStempel, true, owner, out uebertragungAbbrechen, out err);
            }
            // A single automatic retry with the same method. On the first call the counter goes
            // from 0 to 1, so 1 <= 1 retries. The retry raises it to 2, so it is not repeated. The
            // recursive call does its own archiving and deletion, and its result is returned
            // directly.
            if (!uebertragungUeberHttp && !uebertragungsArtIstAlternativ && datei.UebertragungsVersuche <= 1)
            {
                return UebertrageDatei(ref datei, datei.UebertragungsArt, verzeichnisMitZeitStempel, false, owner, out uebertragungAbbrechen, out err);
            }

            // vorbereitungen zum versenden erledigt
            if (uebertragungUeberHttp)
            {
                // Counted only for successful transfers that reach this point, not for ones that
                // returned through the recursion above.
                AnzahlVerarbeiteteDateien++;

                // gezipp's nicht archivieren
                if (UebertragungCore.TransmissionType.VerzeichnisAusgabe != uebertragungsArt)
                {
                    // Directory output is never archived. A failed archive only logs a warning and
                    // does not change the successful result.
                    if (!DateiArchivieren(datei, out var err2))
                    {
                        FunktionenCore.ProgrammLogger.Warn(err2);
                    }
                    else
                    {
                        // bei erfolgreichem Neuversand soll der Eintrag "Datei archiviert nicht in Protokoll gespeichert werden.
                        if (!datei.NeuversandAusArchiv)
                        {
                            ProtokolliereDatei(datei, DakotaConstant.ActionType.Archive, true, string.Empty);
                        }
                    }
                }
            }

            // temporäre Datei ggf. löschen
            if (!uebertragungUeberHttp)
            {
                // On failure, only cleanup runs. On success, the backup copy is removed and, for
                // directory output, the temporary output directory is deleted again.
                DateiUebertragungCleanup(ref datei);
            }
            else
            {
                if (!SicherungsKopieLoeschen(datei, out var err2))
                {
                    FunktionenCore.ProgrammLogger.Warn(err2);
                }


                if (UebertragungCore.TransmissionType.VerzeichnisAusgabe == uebertragungsArt)
                {
                    // This repeats the deletion already done inside the directory output case.
                    LoescheTemporaeresAusgabeVerzeichnis(datei);
                }
            }

            // Datei löschen
            DateiLoeschen(datei);

            // For successful directory output in dialog or OLE mode, and only if the option is
            // set, the information file is opened. A failure to start it is only logged.
            if (uebertragungUeberHttp && UebertragungCore.TransmissionType.VerzeichnisAusgabe == uebertragungsArt)
            {
                if ((FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus) && FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe)
                {
                    // text-datei anzeigen
                    if (File.Exists(datei.VerzeichnisAusgabeInformationsDatei))
                    {
                        try
                        {
                            // Passing a document path starts the program associated with the file
                            // type. A missing association or a similar error ends up in the catch.
                            System.Diagnostics.Process.Start(datei.VerzeichnisAusgabeInformationsDatei);
                        }
                        catch (Exception ex)
                        {
                            var err2 = string.Format(DakotaConstant.FormatProvider, "Die Informationsdatei der Verzeichnisausgabe kann nicht angezeigt werden! {0}", ex.Message);
                            FunktionenCore.ProgrammLogger.Warn(err2);
                        }
                    }
                    else
                    {
                        FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "Die Informationsdatei \"{0}\" existiert nicht!", datei.VerzeichnisAusgabeInformationsDatei));
                    }
                }
            }

            // wenn per Email verschickt wurde, soll das Emailprogramm angezeigt werden
            if (UebertragungCore.TransmissionType.MapiAktiverOutlook == uebertragungsArt)
            {
                // After any MAPI attempt, successful or not, the default email program is brought
                // up.
                var dv = new DateiVersand();
                dv.EmailStandardProgrammAnzeigen();
            }

            // This is true only if the send attempt of this call succeeded. Deleting the output
            // file and archiving do not affect it.
            return uebertragungUeberHttp;
        }

        /// <summary>
        /// Avoids repeating the same text twice. If one message contains the other, only the
        /// containing one is returned. Otherwise both are joined with a space, e.g. "A" and "B"
        /// give "A B".
        /// </summary>
        private string CombineUebertragungsFehler(string err1, string err2)
        {
            // An empty err2 is contained in any err1, so err1 is returned unchanged in that case.
            if (err1 != null && (err2 != null && err1.Contains(err2)))
            {
                return err1;
            }

            if (err1 != null && (err2 != null && err2.Contains(err1)))
            {
                return err2;
            }

            // Only the end is trimmed. A null err1 with err2 "x" yields " x", with a leading
            // space.
            return (err1 + " " + err2).TrimEnd();
        }

        /// <summary>
        /// Datei alternativ per Email versenden?
        /// </summary>
        private bool SendeAlternativ(GefundeneDatei datei, bool uebertragen, bool uebertragungsArtIstAlternativ, IWin32Window owner, out bool uebertragungAbbrechen)
        {
            // Set to true only when the dialog is cancelled. Every early return leaves it false.
            uebertragungAbbrechen = false;

            // ist es bei einem technischen Fehler nicht erstrebenswert den Versandversuch zu wiederholen
            // Zugriffe durch fehlende Lizenzen oder andere Ursachen, Server-Ausfall, etc...
            if (IsSynchronousTechnicalError)
            {
                // A technical error on the synchronous route, such as a licence problem or server
                // outage, is never retried by another method.
                FunktionenCore.ProgrammLogger.Debug("IsSynchronousTechnicalError");
                return false;
            }

            // bei einem Schnittstellenfehler die Datei alternativ versenden
            if (IsSynchronousContentError && !uebertragungsArtIstAlternativ)
            {
                // A content error on the synchronous route switches to the alternative, but only
                // once. In the recursive alternative call the flag is still set and the second
                // clause blocks it.
                FunktionenCore.ProgrammLogger.Debug("IsSynchronousContentError");
                return true;
            }

            // ist es bei einem inhaltlichen Fehler (im Inhalt der Datei liegt der Fehler, z.B. falsche Kassenziffern) nicht erstrebenswert den Versandversuch zu wiederholen
            if (
                IsSynchronousContentError == false &&
                IsSynchronousTechnicalError == false &&
                datei.UebertragungsArt == UebertragungCore.TransmissionType.HttpSynchronDakotaServer
                )
            {
                // A synchronous send with neither error flag set is not switched, whether or not
                // it succeeded.
                return false;
            }

            // irgendetwas kann aber auch trotzdem schief gehen, dann lassen wir uns etwas einfallen
            if (uebertragen || uebertragungsArtIstAlternativ || datei.UebertragungsArtAlternativ == UebertragungCore.TransmissionType.KeineUebertragung || datei.UebertragungsArt == datei.UebertragungsArtAlternativ || datei.UebertragungsVersuche < 1)
            {
                // No switch when the send succeeded, when this already is the alternative call,
                // when no alternative is configured, when the alternative equals the current
                // method, or when no attempt was counted.
                return false;
            }

            // Default is false, so without execute or dialog mode, or with the answer No, no
            // alternative send happens.
            var alternativeVesandartPerEmail = false;

            // alternativen Versand seit gemäß Konfiguration zugelassen?
            if (!AlternativeVersandartPerEmailZuleassig())
            {
                // An info line is written only when a limit date exists. The variant check in the
                // helper can also refuse silently.
                if (FunktionenCore.KonfigurationGesamt.DefaultWerte.AlternativeVersandartPerEmailBis.HasValue)
                {

                    var uebertragungsKlasse = new UebertragungCore();
                    FunktionenCore.ProgrammLogger.Info(
                        string.Format(DakotaConstant.FormatProvider, "Der alternative Versand per {0} darf seit {1:dd.MM.yyyy} nicht mehr genutzt werden",
                            uebertragungsKlasse.UebertragungsartBezeichnung(datei.UebertragungsArtAlternativ),
                            FunktionenCore.KonfigurationGesamt.DefaultWerte.AlternativeVersandartPerEmailBis.Value)
                        );
                }
                return false;
            }

            // soll per Email oder HTTPS gesendet werden?
            if (FunktionenCore.ProgrammArgumente.ExecuteModus)
            {
                // In execute mode the command-line switch decides without asking.
                alternativeVesandartPerEmail = FunktionenCore.ProgrammArgumente.SendePerEmailWennExtraFehlschlaegt;
            }
            // Both mode checks run. The dialog can only raise the result to true; No keeps
            // whatever value the execute-mode check set.
            if (FunktionenCore.ProgrammArgumente.DialogModus)
            {
                var uebertragungsKlasse = new UebertragungCore();

                DialogResult msgResult;
                if (!datei.NeuversandAusArchiv)
                {
                    var msg = string.Format(DakotaConstant.FormatProvider,
                        "Die Übertragung an den {0} ist nicht möglich! Soll die Datei alternativ per {1} übertragen werden?{2}{2}Wenn Sie \"Abbrechen\" auswählen, wird die gesamte Übertragung abgebrochen.",
                        uebertragungsKlasse.UebertragungsartBezeichnung(datei.UebertragungsArt), uebertragungsKlasse.UebertragungsartBezeichnung(datei.UebertragungsArtAlternativ), Environment.NewLine);

                    // A first send offers Yes, No and Cancel. Cancel also stops the remaining
                    // files through uebertragungAbbrechen.
                    msgResult = MsgBox.Show(owner, MessageBoxIcon.Question, msg, FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Datei übertragen", msg, MessageBoxButtons.YesNoCancel);
                }
                else
                {
                    // beim Neuversand aus dem Archiv, soll nicht auf den Versand per Mail umgeschaltet werden
                    var msg = string.Format(DakotaConstant.FormatProvider,
                        "Die Übertragung an den Kommunikationsserver ist nicht möglich! Soll die Datei alternativ per {0} übertragen werden?",
                        uebertragungsKlasse.UebertragungsartBezeichnung(datei.UebertragungsArtAlternativ));

                    // For a resend from the archive only Yes and No are offered, so the batch
                    // cannot be cancelled from here.
                    msgResult = MsgBox.Show(owner, MessageBoxIcon.Question, msg, FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Datei übertragen", msg, MessageBoxButtons.YesNo);
                }

                // Anwender hat mit "Ja" bestätigt
                if (msgResult == DialogResult.Yes)
                {
                    alternativeVesandartPerEmail = true;
                }

                // Abbruch, keine Übertragung mehr durchführen
                if (msgResult == DialogResult.Cancel)
                {
                    uebertragungAbbrechen = true;
                }
            }

            return alternativeVesandartPerEmail;
        }

        /// <summary>
        /// Allowed only in the master data update variant, and only while a limit date is
        /// configured and not yet passed.
        /// </summary>
        private bool AlternativeVersandartPerEmailZuleassig()
        {
            if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVariante.StammdatenUpdate)
            {
                return false;
            }

            if (!FunktionenCore.KonfigurationGesamt.DefaultWerte.AlternativeVersandartPerEmailBis.HasValue)
            {
                return false;
            }

            // Today's date at midnight is compared with the configured limit. With limit day D,
            // sending is still allowed on D itself and refused from D+1 on. A limit with a time of
            // day keeps D allowed as well.
            var result = DateTime.Compare(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day),
                FunktionenCore.KonfigurationGesamt.DefaultWerte.AlternativeVersandartPerEmailBis.Value);

            // Übertragung zulässig, wenn Zeitpunkt für Einschaltung des Versands für die alternative Versandart noch nicht überschritten ist
            return result <= 0;
        }

        /// <summary>
        /// Keeps one line per eXTra server in KomMalFunc.txt with the last time it was unreachable.
        /// Every step that fails logs a warning and returns without throwing.
        /// </summary>
        private static void ProtokolliereExtraServerUebertragungsFehler(DakotaConstant.Extra.ExtraServerType extraServer, Verzeichnis verzeichnis)
        {
            // Verzeichnis vorhanden?
            var textDateiPfad = !StringExtensions.IsEmpty(verzeichnis.ExtraInfo) ? verzeichnis.ExtraInfo : verzeichnis.Extra;

            // The ExtraInfo directory is preferred and Extra is the fallback. The directory is
            // created if needed.
            if (!Helper.CreateDirectory(textDateiPfad, out var err))
            {
                FunktionenCore.ProgrammLogger.Warn(err);
                return;
            }

            // Datei vorhanden oder persistieren?
            textDateiPfad = Path.Combine(textDateiPfad, "KomMalFunc.txt");
            var vorhanden = false;
            // An empty file is created first, so the read below always finds a file.
            if (!File.Exists(textDateiPfad))
            {
                try
                {
                    var fileInfo = new FileInfo(textDateiPfad);
                    using (var fs = fileInfo.Create())
                    {
                        fs.Close();
                    }
                }
                catch (Exception ex2)
                {
                    FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht angelegt werden! {1}", textDateiPfad, ex2.Message));
                    return;
                }
            }

            // auslesen
            string text;
            using (TextReader tr = new StreamReader(textDateiPfad, Encoding.UTF8))
            {
                try
                {
                    text = tr.ReadToEnd();
                    // Closing here releases the file before the StreamWriter further down in the
                    // same using block opens the same path for writing.
                    tr.Close();
                }
                catch (Exception ex)
                {
                    FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", textDateiPfad, ex.Message));
                    return;
                }

                // Datei-Inhalt analysieren
                var textZeilen = text.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
                text = string.Empty;
                for (var i = 0; i < textZeilen.Length; i++)
                {
                    // Each line starting with the server's external short code, ignoring case, is
                    // replaced by a fresh time stamp. Lines of other servers are copied unchanged,
                    // so the file keeps at most one current line per server, plus any duplicates
                    // that already existed.
                    if (textZeilen[i].StartsWith(DakotaConstant.Extra.GetExtraServerKuerzelExtern(extraServer), StringComparison.OrdinalIgnoreCase))
                    {
                        textZeilen[i] = string.Format(DakotaConstant.FormatProvider,
                            "{0} war am {1:dd.MM.yyyy} um {1:HH:mm:ss} nicht erreichbar", DakotaConstant.Extra.GetExtraServerKuerzelExtern(extraServer), DateTime.Now);
                        vorhanden = true;
                    }

                    text += textZeilen[i] + Environment.NewLine;
                }

                // A server not yet listed gets a new line at the end.
                if (!vorhanden)
                {
                    text += string.Format(DakotaConstant.FormatProvider,
                        "{0} war am {1:dd.MM.yyyy} um {1:HH:mm:ss} nicht erreichbar" + Environment.NewLine, DakotaConstant.Extra.GetExtraServerKuerzelExtern(extraServer), DateTime.Now);
                }

                // wieder schreiben
                try
                {
                    // The whole file is rewritten with append set to false. StreamWriter writes
                    // UTF-8 by default, which matches the encoding used for reading.
                    using (TextWriter tw = new StreamWriter(textDateiPfad, false))
                    {
                        tw.Write(text);
                        tw.Flush();
                        tw.Close();
                    }
                }
                catch (Exception ex)
                {
                    FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht aktualisiert werden! {1}", textDateiPfad, ex.Message));
                }
            }
        }

        /// <summary>
        /// nach erfolgreicher Datenübertragung sollen Datei archiviert werden gemäß den Bedingungen im 7.4.4 Standard XTra - TIP_Spezifikation DAKOTA v7.0.2.docx
        /// </summary>
        private static bool DateiArchivieren(GefundeneDatei datei, out string err)
        {
            // A resend from the archive and disabled archiving both count as success, so the
            // caller logs no warning.
            err = string.Empty;
            if (datei.NeuversandAusArchiv)
            {
                return true;
            }

            // sind die Optionen der Konfiguration gegeben
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.DateienArchivieren)
            {
                return true;
            }

            // den Archivpfad zusammenbauen
            var neuerPfad = Path.Combine(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, "Archiv");
            try
            {
                // Path.Combine can throw for invalid path characters in KassenArt. The catch turns
                // that into an error result.
                neuerPfad = Path.Combine(neuerPfad, datei.KassenArt);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Dateipfad aus \"{0}\" und \"{1}\" kann nicht kombiniert werden! {2}", neuerPfad, datei.KassenArt, ex.Message);
                return false;
            }

            // das Archivverzeichnis anlegen, sofern es nicht vorhanden ist
            if (!Helper.CreateDirectory(neuerPfad, out err))
            {
                return false;
            }

            // Archivpfad um die Datei ergänzen
            neuerPfad = Path.Combine(neuerPfad, string.Format(DakotaConstant.FormatProvider, "{0}_{1}", datei.Dateiname, datei.Guid));
            try
            {
                // Datei archivieren
                File.Copy(datei.Ausgabepfad, neuerPfad, true);
                datei.ArchivPfad = neuerPfad;
                FunktionenCore.ProgrammLogger.Debug(string.Format(DakotaConstant.FormatProvider, "Datei \"{0}\" unter \"{1}\" archiviert!", datei.Ausgabepfad, neuerPfad));
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", datei.Ausgabepfad, neuerPfad, ex.Message);
                // A failed copy of the data file is logged and makes the method return false,
                // just as a failed .AUF copy does.
                FunktionenCore.ProgrammLogger.Warn(err);
                return false;
            }

            // auch - wenn vorhanden - die Auf-Datei archivieren
            var auffile = datei.Ausgabepfad;
            // The companion file is archived under the archived data file's name plus ".AUF", in
            // the same directory.
            neuerPfad += ".AUF";
            if (File.Exists(auffile + ".AUF"))
            {
                try
                {
                    File.Copy(auffile + ".AUF", neuerPfad, true);
                    FunktionenCore.ProgrammLogger.Debug(string.Format(DakotaConstant.FormatProvider, "Datei \"{0}\" unter \"{1}\" archiviert!", auffile + ".AUF", neuerPfad));
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", auffile + ".AUF", neuerPfad, ex.Message);
                    FunktionenCore.ProgrammLogger.Warn(err);
                    return false;
                }
            }

            // Löschen der archivierten Dateien, ältere als [XTraArchivHistorie in Tagen]
            FunktionenCore.LoescheArchivierteDateien();

            return true;
        }

        /// <summary>
        /// datei löschen
        /// </summary>
        private static void DateiLoeschen(GefundeneDatei datei)
        {
            // Deletes Ausgabepfad, while the log line names Dateipfad. This is called for both
            // successful and failed transfers.
            if (!Helper.LoescheDatei(datei.Ausgabepfad, out var err))
            {
                FunktionenCore.ProgrammLogger.Warn(err);
            }
            else
            {
                FunktionenCore.ProgrammLogger.Debug(string.Format(DakotaConstant.FormatProvider, "Datei \"{0}\" gelöscht", datei.Dateipfad));
            }

            // ein evtl. vorhandene .Auf-Datei kommt auch weg
            if (!File.Exists(datei.Ausgabepfad + ".AUF"))
            {
                return;
            }

            if (!Helper.LoescheDatei(datei.Ausgabepfad + ".AUF", out err))
            {
                FunktionenCore.ProgrammLogger.Warn(err);
                return;
            }
            FunktionenCore.ProgrammLogger.Debug(string.Format(DakotaConstant.FormatProvider, "Datei \"{0}\" gelöscht", datei.Dateipfad + ".AUF"));
        }

        /// <summary>
        /// gestalterischen Aspekte...
        /// Form vorbereiten für Fortschrittsanzeige, backgroundworker, etc...
        /// </summary>
        private void SetProgressSending(ExtraData data, ExtraData response, SOLRATIA.ExtraGenerator.Http.HttpServerSettings httpServerSettings
            , DakotaConstant.Extra.ExtraServerType extraServer, DateTime? verzoegerungBis, out BackgroundWorker backgroundWorker, out BgwSendingParameter versandParameter)
        {

            // Fortschrittsanzeige aktivieren, wenn es keinen Eigentümer gibt
            // da die Fortschrittsanzeige nicht modal erscheint...
            // und DAVC evtl. hinter der Dakota kommt
            if (FortschrittFormularOwner == null)
            {
                // Runs only without an owner window. The try and empty catch are there because
                // SetCompatibleTextRenderingDefault throws once the application has already
                // created a window.
                try
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                }
                catch { }
            }

            // A new form is created on every call and stored in the shared FortschrittFormular
            // field, replacing any earlier reference.
            FortschrittFormular = new Form();
            FortschrittFormular.SuspendLayout();
            FortschrittFormular.Text = "Datenaustausch mit dem Kommunikationsserver";
            // Without an owner the form is centred on the screen and shown in the taskbar, so it
            // can be found even when it is behind other windows.
            FortschrittFormular.StartPosition = FortschrittFormularOwner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
            FortschrittFormular.FormBorderStyle = FormBorderStyle.FixedSingle;
            FortschrittFormular.ShowInTaskbar = FortschrittFormularOwner == null;
            FortschrittFormular.AutoScaleDimensions = new SizeF(6f, 13f);
            FortschrittFormular.AutoScaleMode = AutoScaleMode.Font;
            FortschrittFormular.BackColor = Color.White;
            FortschrittFormular.ClientSize = new Size(500, 160);
            FortschrittFormular.MinimizeBox = false;
            FortschrittFormular.MaximizeBox = false;
            FortschrittFormular.UseWaitCursor = true;
            FortschrittFormular.Icon = FunktionenCore.DakotaIcon;
            Formular.SystemZeichenSatzSetzen(FortschrittFormular);

            if (FortschrittFormularOwner == null)
            {
                Application.OpenForms[FortschrittFormular.Name]?.BringToFront();
            }

            string textMeldung;
            // The wording follows the message type: reports and StaFa say "Meldungen", status
            // queries say "eine Statusabfrage", and every other type says "Quittungen".
            if (data.ExtraType == SOLRATIA.ExtraGenerator.Datentypen.Enumeration.ExtraType.Meldung || data.ExtraType == SOLRATIA.ExtraGenerator.Datentypen.Enumeration.ExtraType.StaFa)
            {
                textMeldung = "Meldungen";
            }
            else if (data.ExtraType == SOLRATIA.ExtraGenerator.Datentypen.Enumeration.ExtraType.Statusabfrage)
            {
                textMeldung = "eine Statusabfrage";
            }
            else
            {
                textMeldung = "Quittungen";
            }

            var superLabelSending = new C1SuperLabel
            {
                Text = string.Format(DakotaConstant.FormatProvider, "Bitte haben Sie etwas Geduld!<br><br>{0} überträgt {1} an den {2}!<br><br>Dieser Vorgang kann mehrere Minuten dauern.", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante), textMeldung, DakotaConstant.Extra.GetExtraServerBezeichnung(extraServer)),
                AutoSize = false,
                Location = new Point(3, 3),
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = Color.White,
                UseWaitCursor = true
            };
            // The label spans the client width minus the form margins and its own left offset of
            // 3, at a fixed height of 100.
            superLabelSending.Size = new Size(FortschrittFormular.ClientSize.Width - FortschrittFormular.Margin.Left - FortschrittFormular.Margin.Right - superLabelSending.Left, 100);

            // Height and Width set after Size override it, so the bar is 22 high and as wide as
            // the label. It sits 3 pixels below the label, at y = 3 + 100 + 3 = 106.
            var progressBarSending = new ProgressBar
            {
                Location = new Point(superLabelSending.Left, superLabelSending.Top + superLabelSending.Height + 3),
                Size = new Size(FortschrittFormular.ClientSize.Width - superLabelSending.Left, 100),
                Height = 22,
                Width = superLabelSending.Width,
                Style = ProgressBarStyle.Marquee,
                MarqueeAnimationSpeed = 50,
                Step = 1,
                UseWaitCursor = true
            };

            FortschrittFormular.Controls.Add(superLabelSending);
            FortschrittFormular.Controls.Add(progressBarSending);
            // Layout is suspended while the properties are set and resumed once both controls are
            // added, so the form lays out only once.
            FortschrittFormular.ResumeLayout(false);
            FortschrittFormular.PerformLayout();

            // Carries request, response container, server settings and the optional delay into the
            // worker. The worker's DoWork handler reads them from there.
            versandParameter = new BgwSendingParameter
            {
                Data = data,
                Response = response,
                HttpServerSettings = httpServerSettings,
                VerzoegerungBis = verzoegerungBis
            };

            // Cancellation is disabled, so once started, the send runs to its end. Progress
            // reporting is on for the handlers to use.
            backgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = false, WorkerReportsProgress = true };
            backgroundWorker.DoWork += BgwSendingDoWork;
            backgroundWorker.RunWorkerCompleted += BgwSendingCompleted;
        }
    }
}
