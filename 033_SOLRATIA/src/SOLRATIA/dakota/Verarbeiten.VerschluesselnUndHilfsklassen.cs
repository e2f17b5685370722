/*
 * Encrypts found files and handles the per-file steps around encryption and decryption. This
 * covers choosing or switching the certificate, copying, reading or creating the ".AUF"
 * order-record file, moving failed files into an error folder, and turning each file's outcome
 * into a return code. VerschluessleDatei runs in order: it checks the file state, picks the
 * certificate, converts the encoding, checks the file is plausible and makes a backup copy. It
 * then calls CryptService.FileEncrypt, handles the .AUF file and deletes the converted copy. Most
 * helpers report failure as a false result with an error string, or write messages into
 * GefundeneDatei fields. Two paths throw instead: a missing active certificate and a failed
 * encoding conversion. They share the static FunktionenCore.KonfigurationGesamt configuration and
 * static CryptService properties.
 */
using SOLRATIA.dakota.Backup;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Http;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Variante;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static SOLRATIA.dakota.Konstanten.DakotaConstant;
using CertificateStatus = SOLRATIA.dakota.Datentypen.Enumeration.CertificateStatus;

namespace SOLRATIA.dakota
{
    public partial class Verarbeiten
    {
        /// <summary>
        /// Finds the configured certificate whose request serial equals the given certificate's
        /// serial, ignoring case. It checks that the serial read from the encrypted file matches it
        /// and that its status is acceptable. Only then does it copy the directory, number and
        /// request into entschluesselungsZertifikat and set datei.EmpfaengerNutzer. On any failure
        /// it leaves the given certificate unchanged and stores a user message in
        /// VerOderEntschluesselungsFehler.
        /// </summary>
        private bool TryCertificate(GefundeneDatei datei, Zertifikat entschluesselungsZertifikat)
        {
            var serienNummer = entschluesselungsZertifikat.Antrag?.SerienNummer;
            // A null input serial equals a null listed serial under string.Equals, so such an
            // entry can be picked here. It then fails the file-serial check below, because a
            // non-empty file serial never equals null.
            var alternateZertifikat = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.FirstOrDefault(x =>
                string.Equals(x.Antrag?.SerienNummer, serienNummer, StringComparison.OrdinalIgnoreCase));
            if (alternateZertifikat is null)
            {
                datei.VerOderEntschluesselungsFehler = $@"Die Seriennummer ""{serienNummer}"" der verschlüsselten Datei passen nicht zu Ihren Zertifikaten. Die Datei wurde nicht für Sie verschlüsselt. Bitte setzen Sie sich mit dem Absender in Verbindung.";
                return false;
            }
            // The serial is read from the encrypted file itself; a null result becomes empty and
            // is rejected on the next line.
            string fileSerialNumber = CryptServices.CryptService.GetSerialNumberFromFile(alternateZertifikat.ZertifikatsVerzeichnis, datei.Dateipfad, out _) ?? string.Empty;
            if (string.IsNullOrWhiteSpace(fileSerialNumber) || !string.Equals(fileSerialNumber, alternateZertifikat.Antrag?.SerienNummer, StringComparison.OrdinalIgnoreCase))
            {
                datei.VerOderEntschluesselungsFehler = $@"Die Seriennummer ""{fileSerialNumber}"" der verschlüsselten Datei passt nicht zu Ihrem Zertifikat mit der Seriennummer ""{alternateZertifikat.Antrag?.SerienNummer}"". Die Datei wurde nicht für Sie verschlüsselt. Bitte setzen Sie sich mit dem Absender in Verbindung.";
                Logger.LogError(@"Die Seriennummer ""{FileSerial}"" der verschlüsselten Datei passt nicht zu Ihrem Zertifikat ""{ZertifikatsNummer}"" mit Seriennummer ""{ZertifikatSerial}"". Die Datei wurde nicht für Sie verschlüsselt.",
                    fileSerialNumber, alternateZertifikat.ZertifikatsNummer, alternateZertifikat.Antrag?.SerienNummer);
                return false;
            }

            // Only FertigKonfiguriert and Abgelaufen pass; any other status returned for the
            // serial fails the file.
            if (!(CryptServices.CryptService.GetCertificateStatusFromSerial(alternateZertifikat.ZertifikatsVerzeichnis,
                                                                            alternateZertifikat.Antrag?.SerienNummer ?? string.Empty,
                                                                            out _) is CertificateStatus.FertigKonfiguriert or CertificateStatus.Abgelaufen))
            {
                datei.VerOderEntschluesselungsFehler = $@"Das Zertifikat ""{alternateZertifikat.ZertifikatsNummer}"" mit der Seriennummer ""{alternateZertifikat.Antrag?.SerienNummer}"" ist nicht fertig konfiguriert oder abgelaufen. Bitte setzen Sie sich mit dem Absender in Verbindung.";
                Logger.LogError(@"Das Zertifikat ""{ZertifikatsNummer}"" mit der Seriennummer ""{ZertifikatSerial}"" ist nicht fertig konfiguriert oder abgelaufen.", alternateZertifikat.ZertifikatsNummer, alternateZertifikat.Antrag?.SerienNummer);
                return false;
            }

            // Each earlier check required a non-empty file serial equal to
            // alternateZertifikat.Antrag?.SerienNummer, so Antrag is non-null when it is used
            // without "?." below.
            entschluesselungsZertifikat.ZertifikatsVerzeichnis = alternateZertifikat.ZertifikatsVerzeichnis;
            entschluesselungsZertifikat.ZertifikatsNummer = alternateZertifikat.ZertifikatsNummer;
            // A fresh request object is built with only Id, SerienNummer and Kennwort copied, so
            // later changes to entschluesselungsZertifikat.Antrag do not reach the configured list
            // entry.
            entschluesselungsZertifikat.Antrag = new ZertifizierungsAntrag.ZertifizierungsAntrag
            {
                Id = alternateZertifikat.Antrag.Id,
                SerienNummer = alternateZertifikat.Antrag.SerienNummer,
                Kennwort = alternateZertifikat.Antrag.Kennwort,
            };
            datei.EmpfaengerNutzer = entschluesselungsZertifikat.Antrag.Id;
            Logger.LogInformation("schalte um auf Zertifikat \"{ZertifikatsNummer}\" für EmpfaengerNutzer \"{EmpfängerNutzer}\"", entschluesselungsZertifikat.ZertifikatsNummer, entschluesselungsZertifikat.Antrag.Id);
            return true;
        }

        /// <summary>
        /// Copies the ".AUF" file lying next to the input path into the output folder, naming it
        /// after Dateiname. For example, Dateipfad "in/A", Ausgabepfad "out/B.x" and Dateiname "C"
        /// copy "in/A.AUF" to "out/C.AUF". A missing source counts as success, and an .AUF already
        /// in the output folder is kept.
        /// </summary>
        private bool TryCopyAuftragssatzDatei(GefundeneDatei datei, out string err)
        {
            err = string.Empty;
            var auftragsDateiDownload = datei.Dateipfad + ".AUF";
            try
            {
                var ausgabeVz = Path.GetDirectoryName(datei.Ausgabepfad);
                // GetDirectoryName gives null for a root path and an empty string for a bare file
                // name like "x.dat"; both cases stop here with an error.
                if (string.IsNullOrEmpty(ausgabeVz))
                {
                    err = "Der Pfad der Ausgabedatei \"" + datei.Ausgabepfad + "\" ist ungültig!";
                    Logger.LogError("{Fehler}", err);
                    return false;
                }

                string auftragsDateiOutgoing = Path.Combine(ausgabeVz, datei.Dateiname + ".AUF");
                if (File.Exists(auftragsDateiDownload) && !File.Exists(auftragsDateiOutgoing))
                {
                    File.Copy(auftragsDateiDownload, auftragsDateiOutgoing, true);
                }

                return true;
            }
            catch (Exception e)
            {
                // Exceptions are turned into an error message without logging, and the method
                // falls through to return false.
                err = "Fehler beim Kopieren der Datei \"" + auftragsDateiDownload + "\"! " + e.Message;
            }

            return false;
        }

        /// <summary>
        /// Makes sure the .AUF file next to the output path exists and is loaded. Under variant LE
        /// it is also updated with this file's values. The inner helpers' error text is passed back
        /// through err, and a failed read returns false so the file can be tried again later.
        /// </summary>
        private bool TryReadOrGenerateAuftragssatz(GefundeneDatei datei, out string err)
        {
            err = string.Empty;
            AuftragsSatz auftragsSatz = null;
            var auftragsDatei = datei.Ausgabepfad + ".AUF";
            // ggf. AUF-Datei auslesen
            if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE &&
                FunktionenCore.FunktionenCore.KonfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen == false)
            {
                // Only LE, when not all file identifiers are allowed, reads an existing .AUF
                // before any generation; a failed read ends the method here.
                if (!LeseAuftragssatzDatei(auftragsDatei, out auftragsSatz, out err))
                {
                    // Datei könnte gerade downgeloaded werden
                    return false;
                }
            }

            // ggf. AUF-Datei erzeugen
            if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ||
                FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE && !File.Exists(auftragsDatei))
            {
                if (ErzeugeAuftragssatzDatei(datei, out err) == false)
                {
                    return false;
                }
            }

            // Auftragssatzdatei für AUF-Datei muss jetzt vorhanden sein, daher nochmal neu einlesen falls in der Schleife davor noch nicht automatisch eingelesen wurde
            if (auftragsSatz == null)
            {
                // Covers every path that skipped the first read, including the AG case where the
                // file was just generated.
                if (!LeseAuftragssatzDatei(auftragsDatei, out auftragsSatz, out err))
                {
                    // Datei könnte gerade downgeloaded werden
                    return false;
                }
            }

            if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
            {
                if (!AktualisiereAuftragssatzDatei(datei, auftragsSatz, out err))
                {
                    // The inner error is kept and prefixed with the .AUF path.
                    err = "Die Auftragssatzdatei \"" + auftragsDatei + "\" kann nicht aktualisiert werden! " + err;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Looks for the first certificate in the list that has the same request Id, a different
        /// serial and status FertigKonfiguriert. It copies that certificate's directory, Id,
        /// password and number into target. The target request's SerienNummer is not touched.
        /// Returns false and leaves target as it was when nothing matches.
        /// </summary>
        private bool TrySwitchToAlternativeCertificate(IEnumerable<Zertifikat> liste, string id, string seriennummer, ref Zertifikat target)
        {
            foreach (var zertifikat in liste)
            {
                if (string.Equals(zertifikat.Antrag!.Id, id, StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(zertifikat.Antrag.SerienNummer, seriennummer, StringComparison.OrdinalIgnoreCase) &&
                    zertifikat.Antrag.CertificateStatus == CertificateStatus.FertigKonfiguriert)
                {
                    target.ZertifikatsVerzeichnis = zertifikat.ZertifikatsVerzeichnis;
                    target.Antrag!.Id = zertifikat.Antrag.Id;
                    target.Antrag.Kennwort = zertifikat.Antrag.Kennwort;
                    target.ZertifikatsNummer = zertifikat.ZertifikatsNummer;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs the crypto step and, for sending functions, the transfer of one file. The result
        /// says whether processing of further files should go on, and it is false only when
        /// UebertrageDatei sets breakFlag. returnCode is changed only while it is still 0, so the
        /// first failure's code is kept. For example, with returnCode 0 a failed encryption sets
        /// VerarbeitungTeilweiseFehlgeschlagen but still returns true.
        /// </summary>
        private bool VerarbeiteEinzelDatei(GefundeneDatei datei, ProgramFunction programFunktion, string verzeichnisMitZeitStempel, ref int returnCode, out string err)
        {
            err = string.Empty;

            // A check error alone does not skip the file; it only marks the run as partly failed
            // unless IgnoriereDatei is also set.
            if (!string.IsNullOrWhiteSpace(datei.PruefFehler) && returnCode == 0)
            {
                returnCode = ExitCodes.Verarbeiten.VerarbeitungTeilweiseFehlgeschlagen;
            }

            if (datei.IgnoriereDatei)
            {
                // ignoriere diese Datei
                return true;
            }

            if (!VerOderEntschluessleDatei(datei, out err))
            {
                if (returnCode == 0)
                {
                    returnCode = ExitCodes.Verarbeiten.VerarbeitungTeilweiseFehlgeschlagen;
                }

                // ignoriere fehlerhafte Datei
                return true;
            }

            // The decrypt-only functions end after the crypto step and never transfer.
            if (programFunktion is ProgramFunction.Entschluesseln or ProgramFunction.DateiEntschluesseln)
            {
                return true;
            }

            // echter Fehler aktiviert üblicherweise das BreakFlag. Daher die Rückmeldung für false via returnCode speichern
            if (!UebertrageDatei(datei, datei.UebertragungsArt, verzeichnisMitZeitStempel, false, null, out var breakFlag, out err) && returnCode == 0)
            {
                // A failed transfer on a file flagged Warnung yields the warnings code instead of
                // the partial-failure code.
                returnCode = datei.Warnung ? ExitCodes.Verarbeiten.VerarbeitungMitWarnungen : ExitCodes.Verarbeiten.VerarbeitungTeilweiseFehlgeschlagen;
            }

            // ignoriere fehlerhafte Datei
            return !breakFlag;
        }

        /// <summary>
        /// Throws when there is no active certificate, whatever the transmission type. For Http,
        /// Mtom and Synchron transfers, a missing contact e-mail marks the file as ignored and sets
        /// PruefFehler. VerarbeiteEinzelDatei then skips that file and records a partial failure.
        /// </summary>
        private void VerifyKontaktEmailAdresse(GefundeneDatei gefundeneDatei)
        {
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat is null)
            {
                throw new InvalidOperationException(
                    $"{nameof(FunktionenCore)}.{nameof(FunktionenCore.FunktionenCore)}.{nameof(FunktionenCore.FunktionenCore.KonfigurationGesamt)}.{nameof(FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate)}.{nameof(FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat)} ist null.");
            }

            if (gefundeneDatei.UebertragungsArt is TransmissionType.Http or TransmissionType.Mtom or TransmissionType.Synchron)
            {
                if (string.IsNullOrWhiteSpace(FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.KontaktEmailAdresse.Adresse))
                {
                    gefundeneDatei.IgnoriereDatei = true;
                    gefundeneDatei.PruefFehler =
                        "Ihr Zertifikat enthält keine E-Mail-Adresse für Rückfragen durch den Kommunikationsserver! Erfassen Sie die E-Mail-Adresse über Konfiguration->Versandart ändern!";
                    Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
                }
            }
        }

        /// <summary>
        /// Moves a failed input file, and its ".auf" file if present, into a subfolder of the
        /// encrypted input directory. The path is "Fehler" followed by the file's timestamp folder.
        /// Each failure only logs a warning and returns, so the method never throws from these
        /// steps; if the main file cannot be moved, the .auf file stays where it is.
        /// </summary>
        private void VerschiebeDateiInFehlerverzeichnis(GefundeneDatei gefundeneDatei)
        {
            string dir;
            string err;
            try
            {
                // Path.Combine throws on null parts, for example an unset directory or timestamp
                // folder, hence the catch.
                dir = Path.Combine(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt, "Fehler");
                dir = Path.Combine(dir, gefundeneDatei.VerzeichnisMitZeitStempel);
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "Das Fehlerverzeichnis kann nicht ermittelt werden");
                return;
            }

            if (!Helper.CreateDirectory(dir, out err))
            {
                Logger.LogWarning("{Warning}", err);
                return;
            }

            if (!Helper.VerschiebeDatei(gefundeneDatei.Dateipfad, Path.Combine(dir, gefundeneDatei.Dateiname), out err))
            {
                Logger.LogWarning("{Warning}", err);
                return;
            }

            Logger.LogWarning("\"{Dateiname}\" nach \"{FehlerVerzeichnis}\" verschoben", gefundeneDatei.Dateiname, dir);

            if (!File.Exists(gefundeneDatei.Dateipfad + ".auf"))
            {
                return;
            }

            if (!Helper.VerschiebeDatei(gefundeneDatei.Dateipfad + ".auf", Path.Combine(dir, gefundeneDatei.Dateiname + ".auf"), out err))
            {
                Logger.LogWarning("{Warning}", err);
                return;
            }

            Logger.LogWarning("\"{Dateiname}\" nach \"{FehlerVerzeichnis}\" verschoben", gefundeneDatei.Dateiname + ".auf", dir);
        }

        /// <summary>
        /// Encrypts one payload file from the data directory into Ausgabepfad and then prepares its
        /// .AUF file. Files that are ignored, already processed, outside Datenverzeichnis or not
        /// NutzdatenDatei return NotEncrypted untouched. Most failures go through
        /// HandleEncryptionError; a failed backup and a failed encoding conversion do not.
        /// </summary>
        private EncryptionResult VerschluessleDatei(GefundeneDatei datei)
        {
            if (datei.IgnoriereDatei || datei.Verarbeitet || datei.VerzeichnisTyp != VerzeichnisTypEnum.Datenverzeichnis || datei.DateiTyp != FileType.NutzdatenDatei)
            {
                return EncryptionResult.NotEncrypted;
            }

            // The encryption type is recorded before the certificate is chosen, so it is set even
            // when a later step fails.
            datei.Verschluesselungsverfahren = CryptServices.CryptService.EncryptionType;

            if (!SetzeVerschluesselungsZertifikat(datei, out Zertifikat entschluesselungsZertifikat, out string err))
            {
                return HandleEncryptionError(datei, $"Die Datei \"{datei.Dateipfad}\" kann nicht verschlüsselt werden! {err}", err);
            }

            datei.ZertifikatsVerzeichnis = entschluesselungsZertifikat.ZertifikatsVerzeichnis;
            // The timestamp is taken before encryption runs, not after it succeeds.
            datei.VerschluesselungsZeitpunkt = DateTime.Now;

            LogEmpfaengerInfos(datei);

            // Synchronous transfers address EmpfaengerSynchron; every other type uses
            // EmpfaengerNutzer.
            string destinationId = datei.UebertragungsArt == TransmissionType.Synchron
                ? datei.EmpfaengerSynchron
                : datei.EmpfaengerNutzer;

            // A failed conversion throws FileEncodingConversionException out of this method
            // instead of returning a result, so callers have to catch it.
            string dekomDatei = ConvertEncoding(
                datei.Dateipfad,
                MapEncoding(datei.SourceFileEncoding),
                MapEncoding(datei.DestFileEncoding),
                out string convertedPath,
                out string encodingError)
                ? convertedPath
                : throw new FileEncodingConversionException($@"Fehler beim Konvertieren von ""{datei.Dateipfad}"" nach ""{datei.DestFileEncoding}"": {encodingError}");

            // The plausibility check and FileEncrypt both use datei.Dateipfad; the converted copy
            // is only deleted here and at the end.
            if (!StellePlausibilitätFest(datei, datei.Dateipfad, out err))
            {
                try
                {
                    Helper.FileDelete(dekomDatei);
                }
                catch (Exception)
                {
                    // *ignore*
                }

                return HandleEncryptionError(datei, $"Die Datei \"{datei.Dateipfad}\" kann nicht verschlüsselt werden! {err}", err);
            }

            // A failed backup sets only VerOderEntschluesselungsFehler and returns ErrorOccurred
            // without going through HandleEncryptionError or deleting the converted copy.
            if (!ErstelleSicherungsKopie(datei.Dateipfad, out err))
            {
                datei.VerOderEntschluesselungsFehler = err;

                return EncryptionResult.ErrorOccurred;
            }

            bool success = CryptServices.CryptService.FileEncrypt(
                entschluesselungsZertifikat.ZertifikatsVerzeichnis,
                datei.Dateipfad,
                datei.Ausgabepfad,
                destinationId, // Id des Empfänger Zertifikats - oder Standard Empfänger oder *
                entschluesselungsZertifikat.Antrag!.Id,
                out err);

            Logger.LogInformation("Verschlüsselungsergebnis: {Success}: {Fehler}", success, err);

            // EncryptionResult and the two CryptService values read right after it hold whatever
            // the static service has at that moment, so no other CryptService call may come
            // between.
            datei.EncryptionResult = success ? EncryptionResult.Success : EncryptionResult.ErrorOccurred;
            datei.ElektronischeUnterschrift = CryptServices.CryptService.ElektronischeUnterschrift;
            datei.Verschluesselungsart = CryptServices.CryptService.Verschluesselungsart;

            if (!success)
            {
                // The directory cleanup runs before the error is handled, and only when
                // FileEncrypt itself failed.
                CleanupVerzeichnis(datei);
                return HandleEncryptionError(datei, $"Die Datei \"{datei.Dateipfad}\" kann nicht verschlüsselt werden! {err}", err, dekomDatei, false);
            }

            datei.DateiGroesseVerschluesselt = Helper.GetFileLength(datei.Ausgabepfad, out err);

            // GetFileLength reports failure only through err, so a non-empty err means the size is
            // not usable even if a number came back.
            if (string.IsNullOrEmpty(err)==false)
            {
                return HandleEncryptionError(datei, $"Die Datei \"{datei.Dateipfad}\" kann nicht verschlüsselt werden! {err}", err, dekomDatei, true);
            }

            // ggf. Auftragssatz-Datei kopieren
            if (!TryCopyAuftragssatzDatei(datei, out err))
            {
                return HandleEncryptionError(datei, $"Die Datei \"{datei.Dateipfad}\" kann nicht verschlüsselt werden! {err}", err, dekomDatei, false);
            }

            // ggf. AUF-Datei auslesen bzw. ggf. erzeugen und ggf. Werte aktualisieren
            if (!TryReadOrGenerateAuftragssatz(datei, out err))
            {
                return HandleEncryptionError(datei, $"Die Datei \"{datei.Dateipfad}\" kann nicht verschlüsselt werden! {err}", err, dekomDatei, false);
            }

            // Deleting the converted copy is best effort; a failure here still ends in Success.
            try
            {
                Helper.FileDelete(dekomDatei);
            }
            catch (Exception)
            {
                // *ignore*
            }

            return EncryptionResult.Success;
        }

        /// <summary>
        /// Prüft vor dem Verschlüsseln, ob die Datei vorhanden und nicht leer ist.
        /// </summary>
        private bool StellePlausibilitätFest(GefundeneDatei datei, string dateipfad, out string err)
        {
            err = string.Empty;
            if (!File.Exists(dateipfad))
            {
                err = $"Die Datei \"{dateipfad}\" ist nicht vorhanden!";
                return false;
            }

            // Only exactly zero bytes is rejected; a one-byte file passes.
            if (new FileInfo(dateipfad).Length == 0)
            {
                err = $"Die Datei \"{dateipfad}\" ist leer!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes a file through Helper.LoescheDatei, passing its error text through, and logs at
        /// debug level only on success.
        /// </summary>
        private bool EntferneDatei(string path, out string error)
        {
            if (!Helper.LoescheDatei(path, out error))
            {
                return false;
            }

            Logger.LogDebug("Datei \"{Datei}\" gelöscht", path);
            return true;
        }

        /// <summary>
        /// Moves source to destination through Helper.VerschiebeDatei; on success it logs the
        /// destination path at debug level.
        /// </summary>
        private bool StelleDateiWiederHer(string source, string destination, out string error)
        {
            if (!Helper.VerschiebeDatei(source, destination, out error))
            {
                return false;
            }

            Logger.LogDebug("Datei \"{Datei}\" wiederhergestellt!", destination);
            return true;
        }

        /// <summary>
        /// Holds the inputs and outcome of handling a server response. FehlerMeldung starts empty
        /// rather than null, and Response may be null.
        /// </summary>
        private class BgwResponseParameter
        {
            public bool Ergebnis { get; set; }
            public ExtraProfilType ExtraProfil { get; set; }
            public DakotaConstant.Extra.ExtraServerType ExtraServer { get; set; }
            public string FehlerMeldung { get; set; } = string.Empty;
            public ExtraData? Response { get; set; }
        }

        /// <summary>
        /// Carries a yes/no outcome with an error text that starts empty.
        /// </summary>
        private class BgwResponseResult
        {
            public bool Ergebnis { get; set; }
            public string FehlerMeldung { get; set; } = string.Empty;
        }

        /// <summary>
        /// Groups the request data, HTTP settings and results of one send, including byte counts.
        /// VerzoegerungBis is optional, and FehlerMeldung starts empty.
        /// </summary>
        private class BgwSendingParameter
        {
            public ExtraData? Data { get; set; }
            public SendFileResult? HttpSendResult { get; set; }
            public HttpServerSettings? HttpServerSettings { get; set; }
            public bool IsHttpException { get; set; }

            public long ReceivedBytes { get; set; }
            public ExtraData? Response { get; set; }

            public long SentBytes { get; set; }
            public DateTime? VerzoegerungBis { get; set; }
            public string FehlerMeldung { get; set; } = string.Empty;
        }

        private class GefundeneDateiComparer : IComparer<GefundeneDatei>
        {
            /// <summary>
            /// Sorts null before any file. ExtraQuittung files come first, then TechnischerFehler,
            /// then the other types ordered by path. Within the same type, payload files are
            /// ordered by VerfahrenKennung, then EmpfaengerNutzer, then DateifolgeNummer; other
            /// types are ordered by path. All comparisons ignore case.
            /// </summary>
            public int Compare(GefundeneDatei? x, GefundeneDatei? y)
            {
                if (x is null && y is null)
                {
                    return 0;
                }

                if (x is null)
                {
                    return -1;
                }

                if (y is null)
                {
                    return 1;
                }

                if (x.DateiTyp == y.DateiTyp)
                {
                    if (x.DateiTyp == FileType.NutzdatenDatei)
                    {
                        if (string.Equals(x.VerfahrenKennung, y.VerfahrenKennung, StringComparison.OrdinalIgnoreCase))
                        {
                            // DateifolgeNummer is compared as text, so "10" sorts before "9"
                            // unless the numbers have the same width.
                            return string.Equals(x.EmpfaengerNutzer, y.EmpfaengerNutzer, StringComparison.OrdinalIgnoreCase) ? string.Compare(x.DateifolgeNummer, y.DateifolgeNummer, StringComparison.OrdinalIgnoreCase) : string.Compare(x.EmpfaengerNutzer, y.EmpfaengerNutzer, StringComparison.OrdinalIgnoreCase);
                        }

                        return string.Compare(x.VerfahrenKennung, y.VerfahrenKennung, StringComparison.OrdinalIgnoreCase);
                    }

                    return string.Compare(x.Dateipfad, y.Dateipfad, StringComparison.OrdinalIgnoreCase);
                }

                // A receipt compared with a file of any other type comes first, for example a
                // receipt against a payload file gives -1.
                if (x.DateiTyp == FileType.ExtraQuittung)
                {
                    return -1;
                }

                if (y.DateiTyp == FileType.ExtraQuittung)
                {
                    return 1;
                }

                if (x.DateiTyp == FileType.TechnischerFehler)
                {
                    return -1;
                }

                if (y.DateiTyp == FileType.TechnischerFehler)
                {
                    return 1;
                }

                // Two different types that are neither receipts nor technical errors are ordered
                // by path alone.
                return string.Compare(x.Dateipfad, y.Dateipfad, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
