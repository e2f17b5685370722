/*
 * Processes the packages returned by a status query. Each package's Base64 payload is written to
 * its own temp directory, then decrypted or moved unchanged, and decompressed. Its payload-file
 * info is then read, the file is logged, and a receipt and a tracking file are written. When a
 * package carries no sequence number, ErmittleDateiInformationAusDatei, EntschluessleBase64File
 * and DekomprimiereDatei first decode a throwaway copy to read that number from the payload.
 * ProcessStatusabfrageResponse either runs the loop directly or, in dialog mode, hands it to a
 * background worker behind a progress window and reads the outcome back from ResponseResult. A
 * failing package adds to one joined error message and is skipped, while the loop moves on to the
 * next.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.extraCore;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Variante;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using GefundeneDatei = SOLRATIA.dakota.FunktionenCore.GefundeneDatei;
using EncryptionType = SOLRATIA.dakota.Datentypen.Enumeration.EncryptionType;

namespace SOLRATIA.dakota;

public partial class Verarbeiten
{
    /// <summary>
    /// Verarbeite die Request-Responses der Anforderung von Statusabfragen.
    /// </summary>
    /// <param name="extraServer">Server der den Response geliefert hat.</param>
    /// <param name="response">Response der Statusabfrage.</param>
    /// <param name="extraProfil">Verwendetes Profil bzw. Neue Version für das Senden.</param>
    /// <param name="err">Fehlermeldung.</param>
    /// <returns>True = successful.</returns>
    public bool StatusabfrageResponseVerarbeiten(DakotaConstant.Extra.ExtraServerType extraServer, ExtraData response,
        ExtraProfilType extraProfil, out string err)
    {
        // err starts empty and the method's result is whether it is still empty at the end, so
        // failures below append to it and continue instead of returning.
        err = string.Empty;

        // Kein Response zum verarbeiten vorhanden, z.B. Fehler beim Verbindungsaufbau zum Adapter
        if (response == null)
        {
            // A null response is the only case that ends the method with false before any package
            // is looked at.
            err = "Die Antwort der Statusabfrage ist null!";
            Logger.LogError("{Fehler}", err);
            return false;
        }

        // Es sind keine Packages vorhanden!
        if (response.Packages == null)
        {
            // A response without a package list counts as success; nothing is written and no
            // receipt is produced.
            return true;
        }

        // Read once and stored on every GefundeneDatei built below; the decrypted target path and
        // the tracking file are both placed under this timestamp directory.
        var verzeichnismZeitStempel =
            VerzeichnisMitZeitStempel; // Ermitteln des aktuellen Time-Stamp-Verzeichnisses, damit alle gleich sind.
        // Counts packages that get past the empty-payload and file-info checks. It is used for
        // generated file names, as the G131 sequence fallback and for the tracking file.
        var quittungsCounter = 0;
        // Shared by reference across all iterations, so it can still hold text from an earlier
        // package's write.
        string? errB2A = null;

        // Response verarbeiten
        var dakotaXml = new DakotaXml(ServiceProvider.GetRequiredService<ILogger<DakotaXml>>(), Helper);
        foreach (var package in response.Packages!)
        {
            // Logged before any check so that a skipped package still leaves its tracking ID in
            // the log.
            Logger.LogInformation("Verarbeite Package mit der Tracking-ID \"{TrackingNummer}\"",
                package.TrackingNummer);

            // Each package gets a fresh temp directory, and most exit paths of the iteration
            // delete it again.
            var tempVerzeichnis = Helper.GetTempDirectory(); // Get temp Directory
            var quittungsVerzeichnis = GetQuittungsVerzeichnis(extraServer); // Je nach konfigurierter Konfiguration

            // Nothing has been written yet, so a failed directory creation only appends the
            // helper's message and skips the package without a receipt.
            if (!Helper.CreateDirectory(tempVerzeichnis, out var errHelper))
            {
                // Append pattern used throughout: with err "A" and errHelper "B" the result is "A
                // B"; with err empty it is just "B".
                err = !err.IsEmpty() ? $"{err} {errHelper}" : errHelper;
                continue;
            }

            // An empty payload still produces a receipt, built from the package's own sequence
            // number and the counter's current value, which has not been incremented for it.
            if (package.Base64Stream == null || package.Base64Stream.Length == 0)
            {
                err = !err.IsEmpty()
                    ? $"{err} Die Datei mit der Tracking-ID \"{package.TrackingNummer}\" ist leer!"
                    : $"Die Datei mit der Tracking-ID \"{package.TrackingNummer}\" ist leer!";
                Logger.LogError("{Fehler}", err);

                var fileN = dakotaXml.GetDateiName(tempVerzeichnis, package, quittungsCounter);
                dakotaXml.SchreibeQuittung(fileN, package, response.IsTestData, extraProfil,
                    FileNumber.Parse(package.DateifolgeNummer), quittungsVerzeichnis);
                continue;
            }

            // Leeres Nutzdatendia ersetzen.
            var dniAppend = default(DateiInfo);
            // Starts as the delivered sequence number; zero means the server sent none and the
            // payload itself must supply it.
            var extra = package.DateifolgeNummer;
            EncodingMapper encodingMapper = new EncodingMapper();
            // The payload is decoded up front only when the number is missing, the profile is not
            // G131, and the data type is not one of the EU-BP special types.
            if (extra == 0 && extraProfil != ExtraProfilType.G131 &&
                !IsEuBpSpecialDataType(package.DataType))
            {
                // The stream is turned into a byte array here and decoded in a separate temp
                // directory, independent of the file written later.
                var b = package.Base64Stream.ToArray();
                // A true result with a null info is treated the same as a failure.
                if (!ErmittleDateiInformationAusDatei(b, package.DataTransforms, out dniAppend, out var errDateiinfo) ||
                    dniAppend == null)
                {
                    err = !err.IsEmpty()
                        ? $"{err} Die Dateiinformation zur Tracking-ID \"{package.TrackingNummer}\" kann nicht ermittelt werden. {errDateiinfo}"
                        : dniAppend == null
                            ? $"dateiinfo ist nullDie Dateiinformation zur Tracking-ID \"{package.TrackingNummer}\" kann nicht ermittelt werden. {errDateiinfo}"
                            : $"Die Dateiinformation zur Tracking-ID \"{package.TrackingNummer}\" kann nicht ermittelt werden. {errDateiinfo}";
                    // The package is dropped here before the counter is incremented, so it
                    // receives neither a receipt nor a counter slot.
                    Logger.LogError("{Fehler}", err);
                    Helper.DeleteDirectory(tempVerzeichnis, true);
                    continue;
                }

                // The AG sequence number string is converted to an integer, so "000123" becomes
                // 123.
                extra = Convert.ToInt32(dniAppend.DateifolgeNummerAg);
                if (extra == 0)
                {
                    // PadRight on the empty string yields "999999", so an AG number of zero is
                    // replaced by 999999.
                    extra = Convert.ToInt32(string.Empty.PadRight(6, '9'));
                }
            }

            // Incremented only after the early checks, so the first package that reaches this
            // point gets 1.
            quittungsCounter++;
            if (extraProfil == ExtraProfilType.G131 && extra == 0)
            {
                // A G131 package without a number takes its position among processed packages; the
                // third one gets 3.
                extra = quittungsCounter;
            }

            package.DateifolgeNummer = extra;
            // Only the file-name part of the container name is used, so the path always stays
            // inside the temp directory, with "unbekannt" as the name when none is usable.
            var datei = new GefundeneDatei
            {
                Guid = Helper.GetGuid(),
                Dateipfad = Path.Combine(tempVerzeichnis, GetDateiNameOhneVerzeichnis(package.DataContainer?.DateiName)),
                DateifolgeNummer = FileNumber.Parse(package.DateifolgeNummer),
                VerzeichnisMitZeitStempel = verzeichnismZeitStempel,
                Verschluesselungsverfahren = MapEncryptionAlg(package.DataTransforms.EnryptionAlg),
                // Debug: Daten für die Nachverfolgung sichern
                ExtraInformation = new()
                {
                    ExtraServer = extraServer,
                    Url = FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.GetExtraServerUrlStatusabfrage(
                        extraServer),
                    AbsenderId = package.SenderId,
                    EmpfaengerId = package.ReceiverId,
                    DateifolgeNummerDav = FileNumber.Parse(package.DateifolgeNummer),
                    RequestId = package.TrackingNummerRequest,
                    ResponseId = package.TrackingNummer,
                    BusinessProcessId = package.BusinessProcess?.Id.IfEmpty(package.TrackingNummer) ??
                                        package.TrackingNummer,
                    euBPResponseId = string.Empty,
                    TransportReportCode = response.Report?.Code ?? "unbekannt",
                    TransportReportText = response.Report?.Text ?? "unbekannt",
                    TransportHeaderProcedure = response.Procedure
                },
                Dateiname = dakotaXml.GetDateiName(tempVerzeichnis, package, quittungsCounter),
                DataType = package.DataType,
                UebertragungsArt = TransmissionType.Http,
            };
            // The package-level report is stored alongside the transport-level report code and
            // text taken from the whole response.
            if (package.Report != null)
            {
                datei.ExtraInformation.ReportCode = package.Report.Code;
                datei.ExtraInformation.ReportText = package.Report.Text;
            }

            // Datei speichern.
            if (!Helper.ByteArrayToFile(package.Base64Stream.ToArray(), datei.Dateipfad, ref errB2A))
            {
                // On a failed write, both the partial file and the temp directory are removed
                // before the package is skipped.
                err = !err.IsEmpty()
                    ? $"{err} Das byte-Array zur Tracking-ID \"{package.TrackingNummer}\" kann nicht erzeugt werden. {errB2A}"
                    : $"Das byte-Array zur Tracking-ID \"{package.TrackingNummer}\" kann nicht erzeugt werden. {errB2A}";
                Logger.LogError("{Fehler}", err);
                Helper.FileDelete(datei.Dateipfad);
                Helper.DeleteDirectory(tempVerzeichnis, true);
                continue;
            }

            // Die Versandart der Daten ermitteln für die neue DABA-Kassenart.
            datei.KassenArt =
                FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.GetKassenArt(
                    datei.ExtraInformation.EmpfaengerId,
                    GetVerschluesselungsVerfahren(), FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp);

            // The file is marked as an unprocessed encrypted input so that the decryption and
            // logging calls below see its state before decryption.
            datei.IgnoriereDatei = false;
            datei.Verarbeitet = false;
            datei.VerzeichnisTyp = VerzeichnisTypEnum.EingangsverzeichnisFuerVerschluesselteDateien;
            datei.DateiTyp = DakotaConstant.FileType.VerschluesselteDatei;

            #region Debug

            // The debug copy is made only for encrypted files, only in variant AG, and only with
            // the debug flag set.
            if (datei.Verschluesselungsverfahren != EncryptionType.Unverschluesselt &&
                FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp ==
                DakotaVariante.AG && FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein
                    .ExtraServerEinstellungen.Debug)
            {
                try
                {
                    //Datei nochmal sicher ins Extra Verzeichnis rüber schreiben.
                    var destFileName = Path.Combine(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis
                        .Extra, datei.Dateiname);
                    // An existing copy in the Extra directory is overwritten, and a failed copy
                    // only logs a warning and does not stop processing.
                    File.Copy(datei.Dateipfad, destFileName, true);
                }
                catch (Exception e)
                {
                    Logger.LogWarning(e,
                        "Die Datei \"{Dateipfad}\" der Tracking-ID \"{TrackingNummer}\" kann nicht nach \"{Zielverzeichnis}\" kopiert werden",
                        datei.Dateipfad, package.TrackingNummer,
                        FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra);
                }
            }

            #endregion Debug

            // Verschlüsselte Dateien entschlüsseln.
            if (datei.Verschluesselungsverfahren != EncryptionType.Unverschluesselt)
            {
                // The error text for the message and the log entry is taken from
                // datei.VerOderEntschluesselungsFehler, not from a return value.
                var verOderEntschluesselt = EntschluessleDatei(datei);
                if (!verOderEntschluesselt)
                {
                    err = !err.IsEmpty()
                        ? $"{err} Die Datei der Tracking-ID \"{package.TrackingNummer}\" kann nicht entschlüsselt werden. {datei.VerOderEntschluesselungsFehler}"
                        : $"Die Datei der Tracking-ID \"{package.TrackingNummer}\" kann nicht entschlüsselt werden. {datei.VerOderEntschluesselungsFehler}";
                    Logger.LogError("{Fehler}", err);
                    // The failed decryption is logged before the input file, any target file and
                    // the temp directory are removed.
                    ProtokolliereDatei(datei, DakotaConstant.ActionType.DateiEntschluesselt, verOderEntschluesselt,
                        datei.VerOderEntschluesselungsFehler);
                    Helper.FileDelete(datei.Dateipfad);
                    Helper.FileDelete(datei.Zielpfad);
                    Helper.DeleteDirectory(tempVerzeichnis, true);
                    continue;
                }

                // Sicherungskopie loeschen
                if (!SicherungsKopieLoeschen(datei, out var errLoeschen))
                {
                    // Failing to delete the backup copy only warns; the decrypted file is still
                    // used.
                    Logger.LogWarning("{Warning}", errLoeschen);
                }

                // The temp directory is removed here already; the cleanup at the end of the loop
                // runs again on the same path.
                Helper.DeleteDirectory(tempVerzeichnis, true);
            }
            else
            {
                // An unencrypted file is moved unchanged to where decrypted files go.
                datei.Zielpfad = Path.Combine(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt,
                    datei.KassenArt, datei.VerzeichnisMitZeitStempel, datei.Dateiname);
                // The target path is set before the call because HandleUnverschluesselteDatei
                // moves the file to datei.Zielpfad.
                if (!HandleUnverschluesselteDatei(datei))
                {
                    err = !err.IsEmpty()
                        ? $"{err} {datei.VerOderEntschluesselungsFehler}"
                        : datei.VerOderEntschluesselungsFehler;
                    ProtokolliereDatei(datei, DakotaConstant.ActionType.DateiEntschluesselt, false,
                        datei.VerOderEntschluesselungsFehler);
                    Helper.DeleteDirectory(tempVerzeichnis, true);
                    continue;
                }
            }

            // Datei entpacken.
            FileDecompress(package, datei);

            // Logged as successful after decompression has been attempted; FileDecompress reports
            // its own problems only as warnings.
            ProtokolliereDatei(datei, DakotaConstant.ActionType.DateiEntschluesselt, true, datei.VerOderEntschluesselungsFehler);

            // Dateiinformation der Nutzdatendatei ermitteln
            if (dniAppend == null && !IsEuBpSpecialDataType(package.DataType) &&
                extraProfil != ExtraProfilType.G131 &&
                !NutzdatenDatei.GetDateiInfo(FunktionenCore.FunktionenCore.KonfigurationGesamt.EuBPSetting, FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp, datei.Zielpfad,
                    string.Empty, true, out dniAppend, out var errNutzDatei))
            {
                // When the info can't be read from the decrypted file, this is not recorded as an
                // error. The files are removed and the fallback branch below fills in the
                // recipient from the package IDs.
                Helper.FileDelete(datei.Dateipfad);
                Helper.DeleteDirectory(tempVerzeichnis, true);
                dniAppend = null;
            }

            // Datei gefunden
            if (dniAppend != null)
            {
                // An AG number of "000000" is normalised to "999999", matching the integer
                // fallback applied earlier.
                if (string.Equals(dniAppend.DateifolgeNummerAg, string.Empty.PadRight(6, '0'), StringComparison.Ordinal))
                {
                    dniAppend.DateifolgeNummerAg = string.Empty.PadRight(6, '9');
                }

                // Because of the line above, the AG number can only be all zeros here if
                // FileNumber.Parse itself produces that from a different form. In that case the
                // package's non-zero number is used instead.
                datei.DateifolgeNummer = FileNumber.Parse(dniAppend.DateifolgeNummerAg);
                if (string.Equals(datei.DateifolgeNummer, string.Empty.PadRight(6, '0'), StringComparison.Ordinal) &&
                    package.DateifolgeNummer != 0)
                {
                    datei.DateifolgeNummer = FileNumber.Parse(package.DateifolgeNummer);
                }

                // Only for packages still without a number: the DAV number is taken when it is
                // neither blank nor equal to what FileNumber.Parse(0) yields.
                if (package.DateifolgeNummer == 0 &&
                    !string.IsNullOrWhiteSpace(dniAppend.DateifolgeNummerDav) &&
                    !string.IsNullOrWhiteSpace(dniAppend.DateifolgeNummerDav?.Trim()) &&
                    !string.Equals(dniAppend.DateifolgeNummerDav, FileNumber.Parse(0), StringComparison.Ordinal))
                {
                    package.DateifolgeNummer = Convert.ToInt32(dniAppend.DateifolgeNummerDav);
                }

                // Recipient, physical recipient, confirmation flag and procedure code all come
                // from the payload-file info.
                datei.EmpfaengerNutzer = dniAppend.Ersteller;
                datei.EmpfaengerPhysikalisch = dniAppend.EmpfaengerPhysikalisch;
                datei.VerarbeitungsBestaetigung = dniAppend.VerarbeitungsBestaetigung;
                datei.VerfahrenKennung = dniAppend.Verfahren;
            }
            else
            {
                //Wenn keine Nutzdatendatei erstellt werden kann, muss hier ein Ersteller (EmpfaengerNutzer) Ersteller und Empfaenger gesetzt werden.
                datei.AbsenderEigner = package.SenderId;
                // Without payload-file info the package's sender and receiver IDs stand in, and no
                // processing confirmation is requested.
                datei.EmpfaengerNutzer = package.ReceiverId;
                datei.EmpfaengerPhysikalisch = package.ReceiverId;
                datei.VerarbeitungsBestaetigung = false;
                var datencontainerdateiname = package.DataContainer?.DateiName;
                // Only variant AG derives a procedure code from the container file name.
                if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
                {
                    //Bei G133/G131.NEU kommt zwar ein VAA-Verfahren, aber das ist in Extra nichts. => Bei der Datenart nachschauen.
                    if (!string.IsNullOrWhiteSpace(datencontainerdateiname))
                    {
                        //Verhindert das Setzen des Verfahrenskennzeichens aus den Dateinamen wenn EuBP.
                        if (datencontainerdateiname?.Length > 3 && !IsEuBpSpecialDataType(package.DataType))
                        {
                            // Characters two to four of the name are taken, so a name "EABC123"
                            // gives "ABC". This needs more than three characters and a data type
                            // that is not EU-BP.
                            datei.VerfahrenKennung = package.DataContainer!.DateiName!.Substring(1, 3);
                        }
                    }
                }
            }

            // Logged as received even when the payload-file info could not be read.
            ProtokolliereDatei(datei, DakotaConstant.ActionType.DateiEmpfangen, true, string.Empty);

            // Datei und Verzeichnis aufräumen.
            Helper.FileDelete(datei.Dateipfad);
            // Removes the temp directory, which may already be gone after the decryption branch.
            Helper.DeleteDirectory(tempVerzeichnis, true);

            // Quittung schreiben.
            dakotaXml.SchreibeQuittung(datei.Dateiname, package, response.IsTestData, extraProfil,
                FileNumber.GetFirstOrDefault(string.Empty), quittungsVerzeichnis);

            // Trackingdatei schreiben im Entschlüsselten Verzeichnis.
            dakotaXml.SchreibeTrackingdatei(datei.Dateiname, response, package,
                FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt,
                datei.KassenArt, datei.VerzeichnisMitZeitStempel, quittungsCounter);
        }

        // True only if no package appended an error; packages whose payload info was missing after
        // decryption do not count as failures.
        return err.IsEmpty();
    }

    /**
     * @brief Extrahiert den Inhalt einer Datei, die entweder in ZIP- oder GZIP-Format vorliegt.
     * @param dateiPfad Pfad zur komprimierten Datei.
     * @param compressionAlg Komprimierungsalgorithmus (ZIP oder GZIP).
     * @param err Fehlermeldung.
     * @return true wenn der Inhalt der Datei erfolgreich extrahiert wurde, false ansonsten.
     */
    private bool DekomprimiereDatei(string dateiPfad, CompressionAlg compressionAlg, out string err)
    {
        // Dekomprimierte Datei im temporären Verzeichnis extrahieren und anschließend die Datei
        // an ihrem Ursprungsort verschieben
        var ausgangsVerzeichnis = Helper.GetTempDirectory();
        // Overwritten by CreateDirectory's out parameter on the next line.
        err = string.Empty;
        if (!Helper.CreateDirectory(ausgangsVerzeichnis, out err))
        {
            return false;
        }

        try
        {
            // Any value other than ZIP is taken down the gzip path; the shown caller passes only
            // ZIP or GZIP.
            if (compressionAlg == CompressionAlg.ZIP)
            {
                // Datei ist zip komprimiert
                var zip = ServiceProvider.GetRequiredService<Zip.Zip>();
                // On failure the archiver's own message is passed back as err.
                if (!zip.ArchivEntpacken(dateiPfad, ausgangsVerzeichnis))
                {
                    err = zip.Fehlermeldung;
                    return false;
                }
            }
            else
            {
                // Datei ist gzip komprimiert
                if (UnGzip(Path.GetFileName(dateiPfad), dateiPfad, ausgangsVerzeichnis, out err) == false)
                {
                    return false;
                }
            }

            // Sicherstellen, dass genau eine Datei aus dem Archiv resultiert
            var dateien = Directory.GetFiles(ausgangsVerzeichnis);
            // Zero files or several files are both rejected, so the caller always gets exactly one
            // decompressed file.
            if (dateien.Length != 1)
            {
                err = "Das komprimierte Archiv enthält nicht genau eine Datei.";
                return false;
            }

            // The decompressed content replaces the compressed file in place, so the caller keeps
            // using the same path.
            File.Copy(dateien[0], dateiPfad, true);
            return true;
        }
        finally
        {
            // Runs on every exit, including exceptions, which are not caught here and reach the
            // caller.
            Helper.DeleteDirectory(ausgangsVerzeichnis, true);
        }
    }

    /**
     * @brief Entschlüsselt eine Base64-verschlüsselte Datei.
     * @param b64File Pfad zur B64-verschlüsselten Datei.
     * @param entschluesselteDatei Gibt Pfad zur entschlüsselten Datei zurück.
     * @param err Fehlermeldung.
     * @return true wenn die Datei erfolgreich entschlüsselt werden konnte, false ansonsten.
     */
    private bool EntschluessleBase64File(string b64File, out string entschluesselteDatei, out string err)
    {
        // Stays empty on every failure path, so callers must check the result first.
        entschluesselteDatei = string.Empty;
        // Without an active certificate nothing is decrypted and the input file is left alone.
        var zertifikat = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat;
        if (zertifikat == null)
        {
            err = "Es ist kein aktives Zertifikat konfiguriert!";
            Logger.LogError("{Fehler}", err);
            return false;
        }

        // Metainformation zur Datei zusammenstellen
        var datei = new GefundeneDatei
        {
            DateiTyp = DakotaConstant.FileType.VerschluesselteDatei,
            Dateipfad = b64File,
            Zielpfad = b64File + ".out",
        };

        // Bestimmen, welches Verschlüsselungszertifikat für die zu entschlüsselnde Datei verwendet wurde
        Zertifikat? verwendetesZertifikatTag;
        // A true result with a null certificate counts as a failure, and both the input and the
        // ".out" file are deleted.
        if (!SetzeEntschluesselungsZertifikat(datei, out verwendetesZertifikatTag, out err) ||
            verwendetesZertifikatTag == null)
        {
            // The logged text comes from datei.VerOderEntschluesselungsFehler, while err holds the
            // out value of SetzeEntschluesselungsZertifikat.
            Logger.LogWarning("{Meldung}", datei.VerOderEntschluesselungsFehler);
            Helper.FileDelete(datei.Dateipfad);
            Helper.FileDelete(datei.Zielpfad);
            return false;
        }

        // CryptService zum entschlüsseln verwenden (evtl. muss der zu verwendende Provider
        // aus diesem Grund erst noch neu initialisiert werden).
        var konfig = FunktionenCore.FunktionenCore.KonfigurationGesamt;
        // Decryption results are logged under the decrypted output directory.
        ICryptProtokollierung protokollierung =
            new CryptProtokollierung(konfig.Allgemein.Verzeichnis.AusgangEntschluesselt);
        // FileDecrypt uses the certificate directory of the active certificate to decrypt
        // Dateipfad into the ".out" target.
        if (!CryptServices.CryptService.FileDecrypt(konfig.Zertifikate.AktivesZertifikat!.ZertifikatsVerzeichnis,
                datei.Dateipfad, datei.Zielpfad, protokollierung, out err))
        {
            Logger.LogWarning("{Meldung}", datei.VerOderEntschluesselungsFehler);
            // On failure the backup copy and the partial ".out" file are removed; the input file
            // stays.
            var result = SicherungsKopieLoeschen(datei, out var errLoeschen);
            if (result == false)
            {
                Logger.LogWarning("{Warning}", errLoeschen);
            }

            Helper.FileDelete(datei.Zielpfad);
            return false;
        }
        else
        {
            // The caller receives the ".out" path. The input file itself is only removed when the
            // caller's temp directory is deleted.
            entschluesselteDatei = datei.Zielpfad;
        }

        // Sicherungskopie löschen
        {
            // The backup copy is deleted after success too; a failed delete only warns.
            var result = SicherungsKopieLoeschen(datei, out var errLoeschen);
            if (result == false)
            {
                Logger.LogWarning("{Warning}", errLoeschen);
            }
        }
        return true;
    }

    /**
     * @brief Entschlüsselt und dekomprimiert bei Bedarf die Datei und ermittelt deren Dateiinformation.
     * @param bytes Byte-Array mit den Inhalt der 'data'-Datei.
     * @param dataTransforms Informationen über Ent/Verschlüsselung und Ent/Komprimierung.
     * @param dateiInfo Gibt die Dateiinformation der Nutzdatendatei zurück.
     * @param err Fehlermeldung.
     * @return true wenn alle Schritte erfolgreich ausgeführt wurden, false ansonsten.
     */
    private bool ErmittleDateiInformationAusDatei(byte[] bytes, DataTransforms dataTransforms, out DateiInfo dateiInfo,
        out string err)
    {
        // Set up front because both out parameters must be assigned on every early return.
        dateiInfo = new DateiInfo();
        // A separate temp directory from the caller's, so this trial decoding never touches the
        // file written later.
        var tempVerzeichnis = Helper.GetTempDirectory();

        // Hier zum spaeteren Loeschen.
        string? dateinameC = null;

        // Temporäres Verzeichnis anlegen
        if (!Helper.CreateDirectory(tempVerzeichnis, out err))
        {
            return false;
        }

        try
        {
            // Byte-Array in Datei schreiben
            dateinameC = Path.Combine(tempVerzeichnis, Helper.GetRandomTempFileName());

            // The bytes go under a random name, and dateinameC is the path the finally block
            // cleans up.
            if (!Helper.ByteArrayToFile(bytes, dateinameC, ref err))
            {
                return false;
            }

            // PKCS7 and NONE are accepted; any other algorithm fails with a message naming it.
            switch (dataTransforms.EnryptionAlg)
            {
                // Datei ist B64 verschlüsselt
                case EnryptionAlg.PKCS7:
                    // dateinameC is replaced by the decrypted ".out" path, so the steps below and
                    // the cleanup work on the decrypted file.
                    if (!EntschluessleBase64File(dateinameC, out dateinameC, out err))
                    {
                        return false;
                    }

                    break;
                case EnryptionAlg.NONE:
                    // Nichts machen, Datei liegt unverschlüsselt vor.
                    break;
                default:
                    err =
                        $"Der Verschlüsselungsalgorithmus \"{dataTransforms.EnryptionAlg}\" wird nicht unterstützt.";
                    return false;
            }

            // ZIP and GZIP both go through DekomprimiereDatei, which replaces the file in place;
            // other values fail.
            switch (dataTransforms.CompressionAlg)
            {
                // Datei ist zip oder gzip komprimiert
                case CompressionAlg.ZIP:
                case CompressionAlg.GZIP:
                    if (!DekomprimiereDatei(dateinameC, dataTransforms.CompressionAlg, out err))
                    {
                        return false;
                    }

                    break;
                case CompressionAlg.NONE:
                    // Nichts machen, Datei liegt unkomprimiert vor.
                    break;
                default:
                    err =
                        $"Der Komprimierungsalgorithmus \"{dataTransforms.CompressionAlg}\" wird nicht unterstützt.";
                    return false;
            }

            // The info is read from the decrypted and decompressed file with the same settings the
            // main loop uses.
            return NutzdatenDatei.GetDateiInfo(FunktionenCore.FunktionenCore.KonfigurationGesamt.EuBPSetting, FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp,
                dateinameC, string.Empty, true, out dateiInfo, out err);
        }
        catch (Exception e)
        {
            // Exceptions from any step, including decompression, are reported as a false result
            // with the exception message.
            err = e.Message;
            return false;
        }
        finally
        {
            // Temporäre Datei löschen
            if (!string.IsNullOrWhiteSpace(dateinameC))
            {
                // Deletes only the current path; any earlier input file goes with the directory
                // below.
                Helper.FileDelete(dateinameC);
            }

            // Always runs, so no temp files outlive the call whatever the result.
            Helper.DeleteDirectory(tempVerzeichnis, true);
        }
    }

    /// <summary>
    /// Datei entpacken, wenn diese mit den Feldern im DataTransforms konform sind.
    /// </summary>
    /// <param name="package"></param>
    /// <param name="datei"></param>
    private void FileDecompress(ExtraData package, GefundeneDatei datei)
    {
        // Nur Zip oder Gz entpacken
        if (package.DataTransforms.CompressionAlg == CompressionAlg.NONE)
        {
            // Uncompressed files stay as they are at Zielpfad.
            return;
        }

        // Unsupported algorithms only warn, and the file is passed on undecompressed.
        if (package.DataTransforms.CompressionAlg != CompressionAlg.ZIP &&
            package.DataTransforms.CompressionAlg != CompressionAlg.GZIP)
        {
            Logger.LogWarning(
                "Das Kompressionsverfahren \"{CompressionAlg}\" der Tracking-ID \"{TrackingNummer}\" wird nicht unterstützt",
                package.DataTransforms.CompressionAlg, package.TrackingNummer);
            return;
        }

        // Extrahieren in den Temporären Ordner und dann die Datei an den Ursrpungsort schieben.
        var tempVerzeichnis = Path.GetTempPath();
        // The shared system temp path is used, so a leftover file with the same name is removed
        // first and can't be mistaken for the extracted one.
        Helper.FileDelete(Path.Combine(tempVerzeichnis, datei.Dateiname));

        if (package.DataTransforms.CompressionAlg == CompressionAlg.ZIP)
        {
            // Datei ist zip komprimiert
            var zip = ServiceProvider.GetRequiredService<Zip.Zip>();
            // The archive at Zielpfad is unpacked into the system temp path; on failure the
            // warning is logged and Zielpfad keeps the compressed data.
            if (!zip.ArchivEntpacken(datei.Zielpfad, tempVerzeichnis))
            {
                Helper.FileDelete(Path.Combine(tempVerzeichnis, datei.Dateiname));
                Logger.LogWarning("Tracking-ID \"{TrackingNummer}\": {Fehlermeldung}", package.TrackingNummer,
                    zip.Fehlermeldung);
                return;
            }
        }

        // Datei ist gzip komprimiert
        if (package.DataTransforms.CompressionAlg == CompressionAlg.GZIP &&
            !UnGzip(datei.Dateiname, datei.Zielpfad, tempVerzeichnis, out var fehler))
        {
            // A failed gunzip likewise only warns and leaves Zielpfad compressed.
            Helper.FileDelete(Path.Combine(tempVerzeichnis, datei.Dateiname));
            Logger.LogWarning("Tracking-ID \"{TrackingNummer}\": {Fehler}", package.TrackingNummer, fehler);
            return;
        }

        // Inhalt der Datei den Namens datei.Dateiname an den Ursprungsort schieben
        try
        {
            // Assumes the extracted file is named like datei.Dateiname; if not, the copy throws
            // and the warning below is logged instead.
            System.IO.File.Copy(Path.Combine(tempVerzeichnis, datei.Dateiname), datei.Zielpfad, true);

            // Temporäre Datei löschen
            Helper.FileDelete(Path.Combine(tempVerzeichnis, datei.Dateiname));
        }
        catch (Exception e)
        {
            // Failures never reach the caller; this method has no result, and the main loop
            // continues as if decompression had worked.
            Logger.LogWarning(e,
                "Die Datei \"{Dateiname}\" der Tracking-ID \"{TrackingNummer}\" kann nach dem Entpacken nicht nach \"{Zielpfad}\" verschoben werden",
                Path.Combine(tempVerzeichnis, datei.Dateiname), package.TrackingNummer, datei.Zielpfad);
        }
    }

    /// <summary>
    /// Strips any directory part, so "sub/EG13101" gives "EG13101"; null, blank, "." and ".." all
    /// give "unbekannt".
    /// </summary>
    private static string GetDateiNameOhneVerzeichnis(string? dateiName)
    {
        var name = Path.GetFileName(dateiName ?? string.Empty);
        return string.IsNullOrWhiteSpace(name) || name == "." || name == ".." ? "unbekannt" : name;
    }

    /// <summary>
    /// Servers set to acknowledge automatically get receipts in the Daten directory, all others in
    /// the Extra directory.
    /// </summary>
    private string GetQuittungsVerzeichnis(DakotaConstant.Extra.ExtraServerType extraServer)
    {
        var allgemein = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein;
        var extraEinstellungen = allgemein.ExtraServerEinstellungen;
        var extraServerIdx = extraEinstellungen.GetIndex(extraServer);
        return extraEinstellungen.ExtraServer[extraServerIdx].QuittiereAutomatisch
            ? allgemein.Verzeichnis.Daten
            : allgemein.Verzeichnis.Extra;
    }

    /// <summary>
    /// G131.NEU - Um die Masterfiles kommt mal wieder ein Crap:
    /// Dateinamen sind nicht in Tags oder DataType-Feld vorhanden.
    /// </summary>
    /// <param name="statusabfrage"></param>
    /// <param name="response"></param>
    private void HandleG131Response(StatusabfrageItem statusabfrage, ExtraData response)
    {
        // Only G131 responses are touched, and only packages without a container file name get
        // one.
        if (statusabfrage.ExtraProfil == ExtraProfilType.G131 && response.Packages is not null)
        {
            for (var i = 0; i < response.Packages.Count; i++)
            {
                if (string.IsNullOrWhiteSpace(response.Packages[i].DataContainer?.DateiName))
                {
                    // A missing container is created so the name can be assigned.
                    response.Packages[i].DataContainer ??= new();
                    // The 1-based index is padded to two digits, so the third test package gets
                    // "TG13103". From the hundredth package on, three digits appear, as in
                    // "EG131100".
                    response.Packages[i].DataContainer!.DateiName = response.IsTestData
                        ? "TG131" + string.Format(CultureInfo.InvariantCulture, "{0:00}", i + 1)
                        : "EG131" + string.Format(CultureInfo.InvariantCulture, "{0:00}", i + 1);
                }
            }
        }
    }

    /// <summary>
    /// Case-insensitive match against six data-type URIs; a null data type matches none and gives
    /// false.
    /// </summary>
    private bool IsEuBpSpecialDataType(string? dataType)
    {
        return string.Equals(dataType, "http://www.extra-standard.de/datatypes/eubp-pruefergebnis-pdf",
                StringComparison.OrdinalIgnoreCase)
            || string.Equals(dataType, "http://www.extra-standard.de/datatypes/eubp-meldekorrekturen",
                StringComparison.OrdinalIgnoreCase)
            || string.Equals(dataType, "http://www.extra-standard.de/datatypes/pdf",
                StringComparison.OrdinalIgnoreCase)
            || string.Equals(dataType, "http://www.extra-standard.de/datatypes/txt",
                StringComparison.OrdinalIgnoreCase)
            || string.Equals(dataType, "http://www.extra-standard.de/datatypes/binary",
                StringComparison.OrdinalIgnoreCase)
            || string.Equals(dataType, "http://www.extra-standard.de/datatypes/other",
                StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// True when a is already queued or differs from b in server, transport procedure or profile.
    /// </summary>
    private bool IsInQueryOrOtherGroup(StatusabfrageItem a, StatusabfrageItem b)
    {
        return a.IsInQuery || a.ExtraServer != b.ExtraServer ||
               a.TransportHeaderProcedure != b.TransportHeaderProcedure || a.ExtraProfil != b.ExtraProfil;
    }

    /// <summary>
    /// Prozessiert die Antwort zu einer Statusabrage
    /// </summary>
    /// <param name="statusabfrage"></param>
    /// <param name="response"></param>
    /// <param name="err"></param>
    /// <returns></returns>
    private bool ProcessStatusabfrageResponse(StatusabfrageItem statusabfrage, ExtraData response,
        out string err)
    {
        var result = true;
        err = string.Empty;

        // In dialog mode the work runs on a background worker with a progress window; otherwise it
        // runs synchronously on this thread.
        if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus)
        {
            BackgroundWorker? backgroundWorker = null;
            try
            {
                // SetProgressResponse supplies the worker and the parameters it is started with.
                SetProgressResponse(statusabfrage.ExtraServer, response, statusabfrage.ExtraProfil,
                out backgroundWorker, out var verarbeitungsParameter);

                // Without both the form and the worker no processing happens, and the method
                // fails.
                if (FortschrittFormular is null || backgroundWorker is null)
                {
                    err = "Das Fortschrittsformular konnte nicht initialisiert werden!";
                    Logger.LogError("{Fehler}", err);
                    return false;
                }

                // Eventhandler für die Fortschrittsanzeige
                FortschrittFormular.Shown += (_, _) =>
                {
                    // The worker starts only once the form is shown, so the work begins after the
                    // modal dialog is visible.
                    backgroundWorker.RunWorkerAsync(verarbeitungsParameter);
                };

                // Fortschrittsfenster schließen
                FortschrittFormular.FormClosing += (sender, e) =>
                {
                    // Closing is cancelled while the worker is busy, so ShowDialog cannot return
                    // before the work has finished.
                    e.Cancel = backgroundWorker.IsBusy;
                };

                // Fortschrittsfenster anzeigen
                FortschrittFormular.ShowDialog(FortschrittFormularOwner);
            }
            finally
            {
                // The worker is disposed even if showing the dialog throws.
                backgroundWorker?.Dispose();
            }

            // Fehler sichern
            if (ResponseResult is null)
            {
                // A missing ResponseResult after the dialog means the worker produced no outcome
                // and is treated as a failure.
                err = "Die Verarbeitung des Statusabfrage-Response ist fehlgeschlagen!";
                Logger.LogError("{Fehler}", err);
                return false;
            }

            // Result and error message are taken from what the background work stored.
            result = ResponseResult.Ergebnis;
            err = ResponseResult.FehlerMeldung;
        }
        else
        {
            // The same per-package processing as in dialog mode, called directly with the item's
            // server and profile.
            result = StatusabfrageResponseVerarbeiten(statusabfrage.ExtraServer, response,
                statusabfrage.ExtraProfil, out err);
        }

        return result;
    }
}
