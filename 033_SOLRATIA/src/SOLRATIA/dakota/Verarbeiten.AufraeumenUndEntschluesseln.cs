/*
 * Handles the side work around encrypting, decrypting and sending found files. It converts a
 * file's text encoding with a restorable backup, and on failure it restores backups and deletes
 * temporary output folders and eXTra or HTTP debug files. It builds found-file records and a
 * working certificate from the active configuration, and validates status queries. It flags mixed
 * test and real data, removes write protection or deletes files by type, decrypts incoming files,
 * and builds recipient labels. The methods share state through the mutable GefundeneDatei records
 * and the global configuration in FunktionenCore.KonfigurationGesamt.
 */
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.extraCore;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Generator;
using SOLRATIA.ExtraGenerator.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Text;
using EncryptionType = SOLRATIA.dakota.Datentypen.Enumeration.EncryptionType;

namespace SOLRATIA.dakota
{
    public partial class Verarbeiten
    {
        /// <summary>
        /// Only directory-output transfers have a temporary output tree to remove. The path is cut
        /// just before the last case-insensitive occurrence of KassenArt, and everything below that
        /// prefix is deleted recursively. Example: Ausgabepfad "out\KA\x" with KassenArt "KA"
        /// deletes "out\", so it removes the folder that contains the KassenArt folder, not the
        /// KassenArt folder alone. If KassenArt does not occur in the path, nothing is deleted.
        /// </summary>
        private void CleanupVerzeichnis(GefundeneDatei datei)
        {
            if (datei.UebertragungsArt == TransmissionType.VerzeichnisAusgabe)
            {
                var pos = datei.Ausgabepfad.LastIndexOf(datei.KassenArt, StringComparison.OrdinalIgnoreCase);
                if (pos >= 0)
                {
                    var path = datei.Ausgabepfad[..pos];
                    Helper!.DeleteDirectory(path, true);
                }
            }
        }

        /// <summary>
        /// Rewrites sourceFile in place from srcEncoding to destEncoding and reports a backup of
        /// the original through backupFile, which the caller owns and must delete or restore. Both
        /// names are fresh GUIDs in the temp folder, so they never collide with earlier runs.
        /// backupFile is assigned even when false is returned before any copy, so callers cannot
        /// assume that the file exists.
        /// </summary>
        private bool ConvertEncoding(string sourceFile, Encoding srcEncoding, Encoding destEncoding, out string backupFile, out string err)
        {
            backupFile = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.bak");
            string tempFile = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.tmp");
            err = string.Empty;

            try
            {
                if (!File.Exists(sourceFile))
                {
                    err = $"Die Quelldatei \"{sourceFile}\" wurde nicht gefunden.";
                    Logger.LogError("{Fehler}", err);
                    return false;
                }

                // When no conversion is needed, the source is left untouched, but a backup is
                // still made, so callers can treat both success paths the same.
                if (AreEncodingsEquivalent(srcEncoding, destEncoding))
                {
                    File.Copy(sourceFile, backupFile, true);

                    return true;
                }

                // The false argument turns off byte-order-mark detection, so the file is always
                // decoded as srcEncoding even if it starts with a different BOM.
                using (var reader = new StreamReader(sourceFile, srcEncoding, false))
                using (var writer = new StreamWriter(tempFile, false, destEncoding))
                {
                    // Rent may return an array longer than 81920. The loop reads up to
                    // buffer.Length, so the whole rented array is used, and it goes back to the
                    // pool even when reading or writing throws.
                    var buffer = ArrayPool<char>.Shared.Rent(81920);
                    try
                    {
                        int charsRead;
                        while ((charsRead = reader.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            writer.Write(buffer, 0, charsRead);
                        }
                    }
                    finally
                    {
                        ArrayPool<char>.Shared.Return(buffer);
                    }
                }

                // The original is backed up only after the converted temp file is fully written
                // and closed. The source is overwritten in the next step, so a failure up to here
                // leaves the source unchanged.
                File.Copy(sourceFile, backupFile, true);
                File.Copy(tempFile, sourceFile, true);

                return true;
            }
            catch (Exception ex)
            {
                err = $"Fehler beim Konvertieren der Datei \"{sourceFile}\" " +
                      $"von \"{srcEncoding.EncodingName}\" nach \"{destEncoding.EncodingName}\": {ex.Message}";
                Logger.LogError("{Fehler}", err);

                // The backup name is new for each call, so it exists only if the backup copy
                // already succeeded. Only then is a restore attempted. A failed restore is added
                // to err rather than thrown, so the caller gets both messages.
                if (File.Exists(backupFile))
                {
                    try
                    {
                        File.Copy(backupFile, sourceFile, true);
                    }
                    catch (Exception restoreEx)
                    {
                        var restoreErr = $"Das Backup konnte nicht wiederhergestellt werden: {restoreEx.Message}";
                        Logger.LogError("{Meldung}", restoreErr);
                        err += Environment.NewLine + restoreErr;
                    }
                }

                return false;
            }
            finally
            {
                // Runs on every path. The temp file is removed even after success, and a failed
                // delete is swallowed so it cannot hide the real result.
                try
                {
                    if (File.Exists(tempFile))
                    {
                        File.Delete(tempFile);
                    }
                }
                catch
                {
                    // Wegwerfen, wenn das Löschen fehlschlägt
                }
            }
        }

        /// <summary>
        /// Windows-only. Throws if no active certificate is configured. Otherwise it returns a new
        /// Zertifikat wired to the shared services and fills in the directory, number and
        /// application Id, serial number and password from the configured active certificate,
        /// rather than handing out the configuration object itself.
        /// </summary>
        [SupportedOSPlatform("windows")]
        private Zertifikat CreateAktivesZertifikat()
        {
            var aktivesZertifikat = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ?? throw new InvalidOperationException("aktivesZertifikat ist null.");
            var zertifikat = new Zertifikat(ServiceProvider, FunktionenCore.FunktionenCore.GetSystemVerzeichnis, Helper, CryptServices, FunktionenCore.FunktionenCore.KonfigurationGesamt.DefaultWerte)
            {
                ZertifikatsVerzeichnis = aktivesZertifikat.ZertifikatsVerzeichnis,
                ZertifikatsNummer = aktivesZertifikat.ZertifikatsNummer,
            };
            zertifikat.Antrag.Id = aktivesZertifikat.Antrag.Id;
            zertifikat.Antrag.SerienNummer = aktivesZertifikat.Antrag.SerienNummer;
            zertifikat.Antrag.Kennwort = aktivesZertifikat.Antrag.Kennwort;

            return zertifikat;
        }

        /// <summary>
        /// Builds the tracking record for a file found in a scanned directory, with a new id from
        /// Helper. DateinameOriginal keeps the name as found, separate from Dateiname.
        /// </summary>
        private GefundeneDatei CreateGefundeneDatei(string datei, VerzeichnisTypEnum verzeichnisTyp, string verzeichnis)
        {
            var fileData = new GefundeneDatei
            {
                Guid = Helper.GetGuid(),
                Dateipfad = datei,
                Dateiname = Path.GetFileName(datei),
                VerzeichnisTyp = verzeichnisTyp,
            };

            fileData.DateinameOriginal = fileData.Dateiname;

            Logger.LogInformation("\"{Dateiname}\" (Id = {Guid}) gefunden unter \"{Verzeichnis}\"", fileData.Dateiname, fileData.Guid, verzeichnis);

            // Only files from the data directory (to be encrypted into the send folder) get an output
            // path at creation. Other files leave Ausgabepfad unset.
            if (fileData.VerzeichnisTyp == VerzeichnisTypEnum.Datenverzeichnis)
            {
                fileData.Ausgabepfad = ErmittleAusgabepfad();
            }

            // Marks when the file was first checked. Later checks, such as the mixed-data check,
            // may overwrite this time.
            fileData.PruefZeitpunkt = DateTime.Now;

            return fileData;
        }

        private bool DakotaStatusabfrageGueltig(StatusabfrageFile dakotaStatusabfrage, out string err)
        {
            err = string.Empty;

            // The configured eXTra procedures that the query is matched against.
            var extraVerfahrenListe = FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.Verfahren;
            // A configured procedure must match the server (or the server is "*"), and the
            // procedure must be "E*" or "T*" (or empty), the receiving office "*", or office and
            // procedure pass the eXTra check. The key acts as a wildcard when empty, otherwise it
            // must equal the web key. An empty procedure list always fails.
            if (extraVerfahrenListe.Where(v => dakotaStatusabfrage.Server == "*" || string.Equals(dakotaStatusabfrage.Server, DakotaConstant.Extra.GetExtraServerKuerzelExtern(v.ExtraServer), StringComparison.OrdinalIgnoreCase))
                                   .Any(v => (string.IsNullOrEmpty(dakotaStatusabfrage.Verfahren) || string.Equals(dakotaStatusabfrage.Verfahren, "E*", StringComparison.OrdinalIgnoreCase)
                                              || string.Equals(dakotaStatusabfrage.Verfahren, "T*", StringComparison.OrdinalIgnoreCase) || dakotaStatusabfrage.Datenannahmestelle == "*"
                                              || FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.StatusabfrageViaExtra(v.ExtraServer, dakotaStatusabfrage.Datenannahmestelle, dakotaStatusabfrage.Verfahren[1..]))
                                             && (string.IsNullOrEmpty(dakotaStatusabfrage.Schluessel) || dakotaStatusabfrage.Schluessel == VerfahrenDefine.Web)))
            {
                // Worked example: for Verfahren "XABC" with a specific office, the eXTra check
                // receives "ABC", because the first character is cut off. A one-character
                // procedure passes an empty string.
                return true;
            }

            // The out error is the only detail the caller gets. It does not say which part of the
            // query failed to match.
            err = "Die in der Statusabfrage angegebenen Werte sind keine zulässigen Werte! Bitte wenden Sie sich an Ihr Softwarehaus!";

            return false;
        }

        /// <summary>
        /// Undo step after a failed transfer. Temporary output is removed first, then the file is
        /// restored to the input. A failed restore is added to the transfer error with a leading
        /// space and is also logged, but it is not thrown.
        /// </summary>
        private void DateiUebertragungCleanup(GefundeneDatei gefundeneDatei)
        {
            if (gefundeneDatei.UebertragungsArt == TransmissionType.VerzeichnisAusgabe)
            {
                LoescheTemporaeresAusgabeVerzeichnis(gefundeneDatei);
            }

            // Sicherungskopie in den Eingang zurückspeichen.
            if (!SicherungsKopieWiederHerstellen(gefundeneDatei, out var warning))
            {
                gefundeneDatei.UebertragungsFehler += $" {warning}";
                Logger.LogWarning("{Meldung}", warning);
            }
        }

        /// <summary>
        /// Undo step after a failed encryption or decryption. backupFile holds the pre-conversion
        /// copy, for example from ConvertEncoding. It is copied back over the input before it is
        /// deleted, so the order matters. A failed copy is only logged, and the backup is deleted
        /// anyway.
        /// </summary>
        private void DateiVerschluesselungCleanup(GefundeneDatei gefundeneDatei, string backupFile)
        {
            // Sicherungskopie in den Eingang zurückspeichen.
            try
            {
                if (backupFile is not null)
                {
                    File.Copy(backupFile, gefundeneDatei.Dateipfad, true);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Die Sicherungskopie der Datei \"{Datei}\" kann nicht wiederhergestellt werden", gefundeneDatei.Dateipfad);
            }

            // Temporäre Datei löschen
            Helper!.FileDelete(backupFile);

            // The later cleanup matches DateiUebertragungCleanup, except that a restore warning
            // goes into VerOderEntschluesselungsFehler.
            if (gefundeneDatei.UebertragungsArt == TransmissionType.VerzeichnisAusgabe)
            {
                LoescheTemporaeresAusgabeVerzeichnis(gefundeneDatei);
            }

            // Sicherungskopie in den Eingang zurückspeichen.
            if (!SicherungsKopieWiederHerstellen(gefundeneDatei, out var warning))
            {
                gefundeneDatei.VerOderEntschluesselungsFehler += $" {warning}";
                Logger.LogWarning("{Meldung}", warning);
            }
        }

        /// <summary>
        /// With eXTra debug turned on, the request, response and MTOM attachment files are all kept
        /// for inspection. Otherwise each one is deleted separately, and a failure on one file is
        /// logged as a warning without stopping the others. A null data object deletes nothing.
        /// </summary>
        private void DeleteExtraFiles(ExtraData data)
        {
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.Debug)
            {
                return;
            }

            // Debug ist false (im extra config)

            Logger.LogDebug("eXTra-Debug ist {Debug}", FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.Debug);

            if (data?.RequestFile is not null && !string.IsNullOrWhiteSpace(data.RequestFile))
            {
                Logger.LogDebug("Lösche {RequestFile}", data.RequestFile);

                Helper!.LoescheDatei(data.RequestFile, out var err);

                if (!err.IsEmpty())
                {
                    Logger.LogWarning("{RequestFile} kann nicht gelöscht werden: {Fehler}", data.RequestFile, err);
                }
            }

            if (data?.ResponseFile is not null && !string.IsNullOrWhiteSpace(data.ResponseFile))
            {
                Logger.LogDebug("lösche {ResponseFile}", data.ResponseFile);

                Helper!.LoescheDatei(data.ResponseFile, out var err);

                if (!err.IsEmpty())
                {
                    Logger.LogWarning("{ResponseFile} kann nicht gelöscht werden: {Fehler}", data.ResponseFile, err);
                }
            }

            Logger.LogDebug("Anzahl MIME-Dateien: {MtomDateienAnzahl}", data?.MtomFiles?.Count ?? 0);

            // The dictionary keys are not used. Only each value's FilePath is deleted.
            if (data?.MtomFiles is not null)
            {
                foreach (var kvp in data.MtomFiles)
                {
                    Logger.LogDebug("Lösche Datei {MtomDatei}", kvp.Value);

                    Helper!.LoescheDatei(kvp.Value.FilePath, out var warning);

                    if (!warning.IsEmpty())
                    {
                        Logger.LogWarning("Die Datei {FilePath} kann nicht gelöscht werden: {Warning}", kvp.Value.FilePath, warning);
                    }
                }
            }
        }

        /// <summary>
        /// Same debug rule as DeleteExtraFiles, but inverted as a single condition: the HTTP debug
        /// log is removed only when eXTra debug is off.
        /// </summary>
        private void DeleteHttpLogFiles(HttpServerSettings httpServerSettings)
        {
            if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.Debug)
            {
                Helper!.FileDelete(httpServerSettings.DebugLogFile);
            }
        }

        /// <summary>
        /// Only the AG variant forbids mixing test and real data. Every other variant returns false
        /// without checking.
        /// </summary>
        private bool EchtUndTestDatenGemischt(IReadOnlyCollection<GefundeneDatei> gefundeneDateien)
        {
            if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG)
            {
                return false;
            }

            var testdatenGefunden = false;
            var echtdatenGefunden = false;
            // Checks only files that are still active and have no earlier check error. Encrypted
            // files and their order-record files are left out.
            var pruefDateien = gefundeneDateien
                .Where(fd => !fd.IgnoriereDatei && string.IsNullOrWhiteSpace(fd.PruefFehler) && fd.DateiTyp != DakotaConstant.FileType.VerschluesselteDatei && fd.DateiTyp != DakotaConstant.FileType.AuftragsSatzDateiDerVerschluesseltenDatei)
                .ToList();

            foreach (var fd in pruefDateien)
            {
                // The flags are OR-combined, so once either flag is set it stays set. The loop
                // stops as soon as both are set.
                testdatenGefunden |= IstTestDaten(fd);
                echtdatenGefunden |= IstEchtDaten(fd);

                if (echtdatenGefunden && testdatenGefunden)
                {
                    break;
                }
            }

            if (echtdatenGefunden && testdatenGefunden)
            {
                var pruefZeitpunkt = DateTime.Now;
                var pruefFehler = "Test- und Echtdaten dürfen nicht gleichzeitig verarbeitet werden!";
                Logger.LogWarning("{Meldung}", pruefFehler);
                // Every checked file gets the error, not only the files that caused the conflict.
                // Example: test, real and test files in that order. The loop stops after the
                // second file, but all three are marked with the same timestamp and message.
                pruefDateien.ForEach(fd =>
                {
                    fd.PruefZeitpunkt = pruefZeitpunkt;
                    fd.PruefFehler = pruefFehler;
                });

                return true;
            }

            return false;
        }

        /// <summary>
        /// Prepares each found file by its type. Unknown files are flagged, marked with a check
        /// error and deleted. Payload, encrypted and order-record files only lose their write
        /// protection. Other types are left unchanged. A failed delete or unprotect is logged as a
        /// warning and the loop goes on.
        /// </summary>
        private void EntferneSchreibschutzUndLoescheNichtBenoetigteDateien(List<GefundeneDatei> gefundeneDateien)
        {
            string error = default!;
            foreach (var datei in gefundeneDateien)
            {
                switch (datei.DateiTyp)
                {
                    case DakotaConstant.FileType.Unbekannt:
                        var pruefFehler = $"Die Datei \"{datei.Dateipfad}\" ist unbekannt! Sie wird nicht verarbeitet und gelöscht.";
                        datei.IgnoriereDatei = true;
                        datei.PruefFehler = pruefFehler;
                        Logger.LogWarning("{Meldung}", datei.PruefFehler);
                        if (!Helper!.LoescheDatei(datei.Dateipfad, out error))
                        {
                            Logger.LogWarning("{Warning}", error);
                        }

                        break;

                    case DakotaConstant.FileType.NutzdatenDatei:
                    case DakotaConstant.FileType.VerschluesselteDatei:
                    case DakotaConstant.FileType.NutzdatenDateiOhneAuftragssatzDatei:
                    case DakotaConstant.FileType.AuftragsSatzDateiDerNutzdatenDatei:
                    case DakotaConstant.FileType.AuftragsSatzDateiDerVerschluesseltenDatei:
                        if (!Helper!.LoescheSchreibschutz(datei.Dateipfad, out error))
                        {
                            Logger.LogWarning("{Warning}", error);
                        }

                        break;

                    // A file with a technical error is always ignored. AG deletes it, LE only
                    // removes its write protection, and any other variant does nothing further.
                    case DakotaConstant.FileType.TechnischerFehler:
                        datei.IgnoriereDatei = true;
                        switch (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp)
                        {
                            case DakotaVariante.AG:
                                Logger.LogWarning("Die Datei \"{Datei}\" wird nicht verarbeitet und gelöscht", datei.Dateipfad);
                                if (!Helper!.LoescheDatei(datei.Dateipfad, out error))
                                {
                                    Logger.LogWarning("{Warning}", error);
                                }

                                break;
                            case DakotaVariante.LE:
                                if (!Helper!.LoescheSchreibschutz(datei.Dateipfad, out error))
                                {
                                    Logger.LogWarning("{Warning}", error);
                                }

                                break;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Decrypts or passes on one incoming file. A return of true means "no failure", which
        /// includes files that were skipped. Every error path goes through HandleFehler, and its
        /// return value is passed on. A missing active certificate throws before the file is even
        /// looked at.
        /// </summary>
        private bool EntschluessleDatei(GefundeneDatei datei)
        {
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat is null)
            {
                throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.");
            }

            // && binds tighter than ||, so the last two lines form one test: skip when the type is
            // neither an encrypted file nor a payload file without an order record. Ignored,
            // already processed, or files from other directories are also skipped.
            if (datei.IgnoriereDatei ||
                datei.Verarbeitet ||
                datei.VerzeichnisTyp != VerzeichnisTypEnum.EingangsverzeichnisFuerVerschluesselteDateien ||
                datei.DateiTyp != DakotaConstant.FileType.VerschluesselteDatei &&
                datei.DateiTyp != DakotaConstant.FileType.NutzdatenDateiOhneAuftragssatzDatei)
            {
                return true;
            }

            Logger.LogInformation("{Meldung}", datei.DateiTyp == DakotaConstant.FileType.VerschluesselteDatei ? $"entschlüssle \"{datei.Dateipfad}\"" : $"bearbeite \"{datei.Dateipfad}\"");
            datei.VerschluesselungsZeitpunkt = DateTime.Now;

            // A certificate lookup that reports success but returns a null certificate is also
            // treated as a failure.
            if (!SetzeEntschluesselungsZertifikat(datei, out Zertifikat? zertifikat, out string error) || (zertifikat is null))
            {
                return HandleFehler(datei, $"Die Datei \"{datei.Dateipfad}\" kann nicht entschlüsselt werden! {error}");
            }

            SetzeKassenArtFallsLeer(datei, zertifikat);

            // A timestamp folder already set on the file wins over the run-wide one. Example
            // target: AusgangEntschluesselt\KassenArt\timestamp folder\Dateiname.
            datei.VerzeichnisMitZeitStempel ??= VerzeichnisMitZeitStempel;
            datei.ZertifikatsVerzeichnis = zertifikat.ZertifikatsVerzeichnis;
            datei.Zielpfad = Path.Combine(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, datei.KassenArt, datei.VerzeichnisMitZeitStempel, datei.Dateiname);

            // Payload files without an order record are not decrypted. They are only moved to
            // Zielpfad.
            if (datei.DateiTyp == DakotaConstant.FileType.NutzdatenDateiOhneAuftragssatzDatei)
            {
                return MoveFileIfExists(datei);
            }

            // DateiTyp == DateiTyp.VerschluesselteDatei  (oder .daten für Dakota Trasfer)
            datei.EntschluesselungsZeitpunkt = DateTime.Now;

            // An error from the check takes priority over its result. A file that cannot be read
            // is reported as an error rather than being treated as unencrypted.
            EncryptionType fileEncrypted = CryptServices.CryptService.IsEncrypted(zertifikat.ZertifikatsVerzeichnis, datei.Dateipfad, out error) ? EncryptionType.PKCS7 : EncryptionType.Unverschluesselt;
            if (!error.IsEmpty())
            {
                // Fehlermeldung, z.B. Datei kann nicht zugegriffen werden, oder
                // die Datei ist ein Verzeichnis, in dem Fall passiert nichts.
                return HandleFehler(datei, error);
            }

            // A file without PKCS7 encryption is handed to HandleUnverschluesselteDatei, and no
            // backup is made.
            if (fileEncrypted == EncryptionType.Unverschluesselt)
            {
                return HandleUnverschluesselteDatei(datei);
            }

            // ab hier wird es ernst, da sonst eine teil entschlüsselte Datei entstehen könnte, bevor das Entschlüsseln fehlschlägt
            if (!ErstelleSicherungsKopie(datei.Dateipfad, out error))
            {
                return HandleFehler(datei, error);
            }

            var cryptProtokollierung = new CryptProtokollierung(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);
            // The decryption outcome is stored on the file on both success and failure, so that
            // later steps can read it.
            var result = CryptServices.CryptService.FileDecrypt(zertifikat.ZertifikatsVerzeichnis, datei.Dateipfad, datei.Zielpfad, cryptProtokollierung, out error);
            Logger.LogDebug("Entschlüsselungsergebnis: {Result}", result);
            datei.DecryptionResult = result;
            if (!result)
            {
                return HandleFehler(datei, error);
            }

            GeneriereVersicherungsNummernDateiFallsNotwendig(datei);

            // Once decryption has succeeded, a backup that cannot be deleted only causes a
            // warning. The file still counts as done.
            if (!SicherungsKopieLoeschen(datei, out var warning))
            {
                Logger.LogWarning("{Warning}", warning);
            }

            return true;
        }

        /// <summary>
        /// Builds the display label for a logical recipient. A program argument that names a target
        /// recipient overrides everything and is returned as given. Otherwise the first
        /// case-insensitive match in the office list gives "Institution (id)", or just the id when
        /// it has no institution. Example: id "101" with institution "Nord" gives "Nord (101)".
        /// </summary>
        private string ErmittleBezeichnungDesEmpfaengers(string empfaengerId)
        {
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerBestimmtenEmpfaenger)
            {
                Logger.LogDebug("Verschlüsseln für bestimmten Empfänger \"{Empfaenger}\"", FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerId);
                return FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerId;
            }

            var bezeichnung = string.Empty;
            var annahmestelle = FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.Alle
                .Where(annahmestelle => string.Equals(empfaengerId, annahmestelle.Id, StringComparison.OrdinalIgnoreCase)).ToList();

            if (annahmestelle.Count > 0)
            {
                bezeichnung = empfaengerId;
                if (!string.IsNullOrWhiteSpace(annahmestelle[0].Institution))
                {
                    bezeichnung = $"{annahmestelle[0].Institution} ({bezeichnung})";
                }
            }

            // An unknown recipient falls back to the preset order-record recipient, but only when
            // all file identifiers are allowed and a preset exists. Otherwise a warning is logged
            // and an empty string is returned.
            if (string.IsNullOrWhiteSpace(bezeichnung) && FunktionenCore.FunktionenCore.KonfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen && FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz is not null)
            {
                return FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.EmpfaengerNutzer;
            }

            if (string.IsNullOrWhiteSpace(bezeichnung))
            {
                Logger.LogWarning("Der Empfänger \"{EmpfaengerId}\" ist nicht in der Annahmestellenliste enthalten", empfaengerId);
            }

            return bezeichnung;
        }

        /// <summary>
        /// Like ErmittleBezeichnungDesEmpfaengers, but the office's physical-recipient id replaces
        /// the given id when one is set. Example: id "101" with physical id "900" and institution
        /// "Nord" gives "Nord (900)". The program-argument recipient is only the last fallback
        /// here, and no warning is logged when nothing matches.
        /// </summary>
        private string ErmittleBezeichnungDesPhysikalischerEmpfaengers(string empfaengerId)
        {
            var bezeichnung = string.Empty;
            var annahmestelle = FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.Alle
                .Where(annahmestelle => string.Equals(empfaengerId, annahmestelle.Id, StringComparison.OrdinalIgnoreCase)).ToList();
            if (annahmestelle.Count > 0)
            {
                bezeichnung = !string.IsNullOrWhiteSpace(annahmestelle[0].IdPhysikalischerEmpfaenger) ? annahmestelle[0].IdPhysikalischerEmpfaenger! : empfaengerId;
                if (!string.IsNullOrWhiteSpace(annahmestelle[0].Institution))
                {
                    bezeichnung = $"{annahmestelle[0].Institution} ({bezeichnung})";
                }
            }

            if (string.IsNullOrWhiteSpace(bezeichnung) && FunktionenCore.FunktionenCore.KonfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen && FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz is not null)
            {
                return FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.EmpfaengerPhysikalisch;
            }

            if (string.IsNullOrWhiteSpace(bezeichnung) && FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerBestimmtenEmpfaenger)
            {
                return FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerId;
            }

            return bezeichnung;
        }

        /// <summary>
        /// The file label comes from the order-record preset only when all identifiers are allowed
        /// and a preset exists. In every other case it is empty.
        /// </summary>
        private string ErmittleDateiBezeichnung()
        {
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen && FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz is not null)
            {
                return FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.DateiBezeichnung.IfEmpty(string.Empty);
            }

            return string.Empty;
        }
    }
}
