/*
 * Exchanges eXTra messages with a GKV or DSRV communication server and unpacks the replies.
 * TryGetExtraServer picks the server and URL for a found file. TrySendDirect or
 * TrySendWithProgress sends the message; the second runs a BackgroundWorker behind a modal
 * progress form and reads its outcome back from the shared SendingParameter field.
 * UpdateResponsePackages and ValidResponse patch and check the reply. SendenResponseVerarbeiten
 * turns each returned package into a GefundeneDatei: it writes the package to its own temp
 * directory, decrypts it or moves it unencrypted, logs it and cleans up.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.DSKT;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.extraCore;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Http;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Variante;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Generator;
using SOLRATIA.ExtraGenerator.Http;
using Microsoft.Extensions.Logging;
using static SOLRATIA.dakota.Konstanten.DakotaConstant;

namespace SOLRATIA.dakota
{
    public partial class Verarbeiten
    {
        /// <summary>
        /// Processes the response packages one by one, and a failing package is cleaned up and
        /// skipped rather than stopping the loop. Every path through the method returns true.
        /// </summary>
        private bool SendenResponseVerarbeiten(
            Extra.ExtraServerType extraServer,
            ExtraData response,
            TransmissionType transferKind,
            string url,
            out string err)
        {
            err = string.Empty;

            // Only GKV and DSRV responses are unpacked. Unbekannt and any other server type do
            // nothing and still return true.
            switch (extraServer)
            {
                case Extra.ExtraServerType.GKV:
                case Extra.ExtraServerType.DSRV:
                {
                    // A response without a package list has nothing to unpack and counts as
                    // handled.
                    if (response.Packages == null)
                        return true;

                    // Read once, so all packages of one response share the same timestamp
                    // directory.
                    string verzeichnisMitZeitStempel = VerzeichnisMitZeitStempel;
                    int durchlauf = 0;

                    foreach (var package in response.Packages)
                    {
                        // Each package gets a fresh temp directory. If it can't be created, the
                        // package is skipped, err keeps the message, and the loop counter is not
                        // advanced.
                        string tempVerzeichnis = Helper.GetTempDirectory();
                        if (!Helper.CreateDirectory(tempVerzeichnis, out err))
                            continue;
                        // Counts only packages whose temp directory was created. The count feeds
                        // the fallback file name and DakotaXml.GetDateiName.
                        durchlauf++;

                        int fileNumber = package.DateifolgeNummer;
                        DateiInfo info = new DateiInfo { EmpfaengerNutzer = package.SenderId };
                        package.DateifolgeNummer = fileNumber;

                        // Collects the package's identifiers, the response's transport report and
                        // the mapped encryption method. If the package brings no file name, the
                        // temp file path falls back to a name such as Datei_2_ followed by an
                        // upper-case GUID.
                        GefundeneDatei datei =
                            new GefundeneDatei
                            {
                                Guid = Helper.GetGuid(),
                                Dateipfad = GetDateipfadImVerzeichnis(tempVerzeichnis, package.DataContainer?.DateiName,
                                    $"Datei_{durchlauf}_{Guid.NewGuid().ToString().ToUpper(CultureInfo.InvariantCulture)}"),
                                DateifolgeNummer = FileNumber.Parse(package.DateifolgeNummer),
                                VerzeichnisMitZeitStempel = verzeichnisMitZeitStempel,
                                UebertragungsArt = transferKind,
                                Verschluesselungsverfahren = MapEncryptionAlg(package.DataTransforms.EnryptionAlg),
                                ExtraInformation =
                                    new ExtraInformation
                                    {
                                        ExtraServer = extraServer,
                                        Url = url,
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
                                Dateiname = DakotaXml.GetDateiName(
                                    FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra,
                                    package, durchlauf),
                                DataType = package.DataType
                            };

                        // The transport report always comes from the whole response, with
                        // "unbekannt" when it is missing. The package-level report is copied only
                        // when the package has one.
                        if (package.Report != null)
                        {
                            datei.ExtraInformation.ReportCode = package.Report.Code;
                            datei.ExtraInformation.ReportText = package.Report.Text;
                        }

                        var base64Stream = new EncodingMapper();

                        // Encrypted and unencrypted packages are written to disk here; packages
                        // with an unknown or missing encryption skip the write, the decryption and
                        // the backup deletion below.
                        if (datei.Verschluesselungsverfahren != EncryptionType.Unbekannt)
                        {
                            // If writing the package bytes fails, the partial file and the temp
                            // directory are removed and the package is skipped.
                            if (!Helper.ByteArrayToFile(package.Base64Stream.ToArray(), datei.Dateipfad,
                                    ref err))
                            {
                                Helper.FileDelete(datei.Dateipfad);
                                Helper.DeleteDirectory(tempVerzeichnis, true);
                                continue;
                            }
                        }

                        // The KassenArt is looked up from the receiver id and the current variant.
                        // For unencrypted packages it becomes a subfolder of the target path.
                        datei.KassenArt = FunktionenCore.FunktionenCore.KonfigurationGesamt
                            .Annahmestellen.GetKassenArt(datei.ExtraInformation.EmpfaengerId,
                                GetVerschluesselungsVerfahren(),
                                FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp);
                        // Marks the file as a fresh, unprocessed encrypted input file before
                        // decryption or the move below works on it.
                        datei.IgnoriereDatei = false;
                        datei.Verarbeitet = false;
                        datei.VerzeichnisTyp = VerzeichnisTypEnum.EingangsverzeichnisFuerVerschluesselteDateien;
                        datei.DateiTyp = FileType.VerschluesselteDatei;

                        // Only for real encrypted packages in the AG variant with the Debug
                        // setting on. The still-encrypted file is copied into the Extra directory
                        // under its final name, overwriting an existing one.
                        if (datei.Verschluesselungsverfahren != EncryptionType.Unverschluesselt &&
                            datei.Verschluesselungsverfahren != EncryptionType.Unbekannt &&
                            FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp ==
                            DakotaVariante.AG &&
                            FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.Debug)
                        {
                            // A failed debug copy is only logged and does not stop the package
                            // from being processed.
                            try
                            {
                                string ziel = Path.Combine(
                                    FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra,
                                    datei.Dateiname);
                                File.Copy(datei.Dateipfad, ziel, true);
                            }
                            catch (Exception ex)
                            {
                                Logger.LogWarning(ex, "Die Datei \"{Quelle}\" kann nicht nach \"{Ziel}\" kopiert werden",
                                    datei.Dateipfad,
                                    FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis
                                        .Extra);
                            }
                        }

                        // Covers every known encryption method other than Unverschluesselt.
                        if (datei.Verschluesselungsverfahren != EncryptionType.Unverschluesselt &&
                            datei.Verschluesselungsverfahren != EncryptionType.Unbekannt)
                        {
                            // EntschluessleDatei sets Zielpfad and, on failure,
                            // VerOderEntschluesselungsFehler. Both are read below.
                            bool entschluesselt = EntschluessleDatei(datei);

                            // On failure the error is logged, both the encrypted temp file and any
                            // partial target are deleted, and the package is skipped.
                            if (!entschluesselt)
                            {
                                ProtokolliereDatei(datei, ActionType.DateiEntschluesselt, entschluesselt,
                                    datei.VerOderEntschluesselungsFehler);
                                Helper.FileDelete(datei.Dateipfad);
                                Helper.FileDelete(datei.Zielpfad);
                                Helper.DeleteDirectory(tempVerzeichnis, true);
                                continue;
                            }

                            // A backup copy that can't be removed only produces a warning. The
                            // decrypted package is still accepted.
                            if (!SicherungsKopieLoeschen(datei, out string errSicherung))
                            {
                                Logger.LogWarning("{Warning}", errSicherung);
                            }

                            Helper.DeleteDirectory(tempVerzeichnis, true);
                            ProtokolliereDatei(datei, ActionType.DateiEntschluesselt, entschluesselt,
                                datei.VerOderEntschluesselungsFehler);
                        }
                        else if (datei.Verschluesselungsverfahren == EncryptionType.Unverschluesselt)
                        {
                            // An unencrypted package is moved unchanged to where decrypted
                            // packages go.
                            datei.Zielpfad = Path.Combine(
                                FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt,
                                datei.KassenArt, datei.VerzeichnisMitZeitStempel, datei.Dateiname);
                            // If the move fails, the package is logged as not received, with the
                            // error text, and skipped.
                            if (!HandleUnverschluesselteDatei(datei))
                            {
                                ProtokolliereDatei(datei, ActionType.DateiEmpfangen, false,
                                    datei.VerOderEntschluesselungsFehler);
                                Helper.DeleteDirectory(tempVerzeichnis, true);
                                continue;
                            }
                        }

                        if (info == null &&
                            !IsEuBpSpecialDataType(package.DataType) &&
                            !NutzdatenDatei.GetDateiInfo(
                                FunktionenCore.FunktionenCore.KonfigurationGesamt.EuBPSetting,
                                FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp,
                                datei.Zielpfad, string.Empty,
                                true, out info, out var infoFehler))
                        {
                            Helper.FileDelete(datei.Dateipfad);
                            Helper.DeleteDirectory(tempVerzeichnis, true);
                        }

                        // The package is accepted from here on. Packages with an unknown
                        // encryption also reach this point, having skipped the write, the
                        // decryption and the move.
                        datei.AbsenderEigner = package.SenderId;
                        datei.EmpfaengerNutzer = package.ReceiverId;
                        datei.EmpfaengerPhysikalisch = package.ReceiverId;
                        datei.VerarbeitungsBestaetigung = true;

                        // In the AG variant the procedure code is characters 1 to 3 of the
                        // container file name: "ABCDE.xml" gives "BCD". The length check keeps
                        // Substring inside the string, and the EU-BP special data types are left
                        // out.
                        if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp ==
                            DakotaVariante.AG &&
                            !string.IsNullOrWhiteSpace(package.DataContainer?.DateiName) &&
                            package.DataContainer?.DateiName?.Length > 3 &&
                            !IsEuBpSpecialDataType(package.DataType))
                        {
                            datei.VerfahrenKennung =
                                package.DataContainer.DateiName.Substring(1, 3);
                        }

                        // Logs successful receipt. Then it removes the temp file and directory,
                        // which some branches above may already have deleted.
                        ProtokolliereDatei(datei, ActionType.DateiEmpfangen, true, string.Empty);
                        Helper.FileDelete(datei.Dateipfad);
                        Helper.DeleteDirectory(tempVerzeichnis, true);
                    }

                    break;
                }
                // An unknown server means no response processing is attempted.
                case Extra.ExtraServerType.Unbekannt:
                    return true;
            }

            return true;
        }

        /// <summary>
        /// Path.GetFileName drops any directory part, so "sub/dir/a.xml" becomes "a.xml". A null,
        /// blank, "." or ".." name is replaced by ersatzName, so the result always lies directly
        /// inside the given directory.
        /// </summary>
        private static string GetDateipfadImVerzeichnis(string verzeichnis, string dateiName, string ersatzName)
        {
            string name = dateiName == null ? null : Path.GetFileName(dateiName);
            if (string.IsNullOrWhiteSpace(name) || name == "." || name == "..")
                name = ersatzName;
            return Path.Combine(verzeichnis, name);
        }

        /// <summary>
        /// Picks the server from the procedure code and receiver. Synchronous transfers use the
        /// Synchron configuration and EmpfaengerSynchron; all others use the Extra configuration
        /// and EmpfaengerNutzer.
        /// </summary>
        private bool TryGetExtraServer(
            GefundeneDatei datei,
            out Extra.ExtraServerType server,
            out string url,
            out string err)
        {
            err = string.Empty;

            // Takes characters 1 to 3 only when the stored code has at least four characters:
            // "XDEU1" gives "DEU". A shorter or null code becomes "<leer>", which is also used in
            // the error text.
            string verfahrenKennung = datei.VerfahrenKennung?.Length >= 4
                ? datei.VerfahrenKennung.Substring(1, 3)
                : "<leer>";

            if (datei.UebertragungsArt == TransmissionType.Synchron)
            {
                server = FunktionenCore.FunktionenCore.KonfigurationGesamt.Synchron
                    .GetExtraServer(verfahrenKennung, datei.EmpfaengerSynchron);
                url = FunktionenCore.FunktionenCore.KonfigurationGesamt.Synchron.GetExtraServerUrlMeldung(server);
            }
            else
            {
                server = FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra
                    .GetExtraServer(verfahrenKennung, datei.EmpfaengerNutzer);
                url = FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.GetExtraServerUrlMeldung(server);
            }

            // The URL is already set at this point, but an unknown server fails the lookup. The
            // message names the procedure code and the receiver that matched the transfer type.
            if (server is Extra.ExtraServerType.Unbekannt)
            {
                string zielKennung = datei.UebertragungsArt == TransmissionType.Synchron
                    ? datei.EmpfaengerSynchron
                    : datei.EmpfaengerNutzer;
                err =
                    $"Der zuständige Kommunikationsserver des Verfahrens \"{verfahrenKennung}\" und der Datenannahmestelle \"{zielKennung ?? "<leer>"}\" kann nicht ermittelt werden!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends without any UI. Every exception is turned into false plus its message, so callers
        /// only need to check the return value.
        /// </summary>
        private bool TrySendDirect(
            ExtraData data,
            HttpServerSettings settings,
            Extra.ExtraServerType server,
            out ExtraData response,
            out string err)
        {
            response = null;
            err = string.Empty;

            try
            {
                // The first matching pattern wins, so an ExtraSyncMeldung is sent through its own
                // overload before the ExtraMeldung case is tried. Any other type throws, and the
                // general catch below turns that into false.
                switch (data)
                {
                    case ExtraSyncMeldung syncMeldung:
                        response = ExtraGeneratorService.SendMeldung(syncMeldung, settings);
                        break;
                    case ExtraMeldung meldung:
                        response = ExtraGeneratorService.SendMeldung(meldung, settings);
                        break;
                    default:
                        throw new ArgumentException($"Der eXTra-Datentyp {data.ExtraType} wird nicht unterstützt!");
                }

                return true;
            }
            catch (Exception ex) when (ex is HttpTransferException or HttpTransferRequestException
                                           or HttpTransferTaskCanceledException)
            {
                Logger.LogWarning("{Meldung}", ex);
                ProtokolliereExtraServerUebertragungsFehler(server,
                    FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis);
                err = ex.Message;
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogWarning("{Meldung}", ex);
                err = ex.Message;
                return false;
            }
            finally
            {
                // Runs after success, failure and unsupported types alike, so the files generated
                // for the message are removed in every case.
                DeleteExtraFiles(data);
            }
        }

        /// <summary>
        /// Runs the send on a BackgroundWorker while a modal progress form is shown. Results come
        /// back through SendingParameter after the dialog closes.
        /// </summary>
        private bool TrySendWithProgress(
            Extra.ExtraServerType server,
            ExtraData data,
            HttpServerSettings settings,
            out ExtraData response,
            out string err)
        {
            response = null;
            err = string.Empty;
            // Declared outside the try so the finally block can dispose the worker on every exit,
            // including the early return.
            BackgroundWorker bgw = null;

            try
            {
                SetProgressSending(data, response, settings, server, null, out bgw,
                    out BgwSendingParameter param);

                if (FortschrittFormular == null || bgw == null)
                {
                    err = "Das Fortschrittsformular konnte nicht initialisiert werden!";
                    Logger.LogError("{Fehler}", err);
                    return false;
                }

                // Stored in the shared field because the results are read from SendingParameter
                // once ShowDialog returns.
                SendingParameter = param;

                // The worker starts only after the form is visible, so progress reports have a
                // window to update.
                FortschrittFormular.Shown += (_, _) => { bgw.RunWorkerAsync(param); };

                // Cancels any close attempt while the worker is still busy. The dialog therefore
                // can't return before the send has finished.
                FortschrittFormular.FormClosing += (_, e) => { e.Cancel = bgw.IsBusy; };

                // Blocks until the form is closed, which is after the worker has completed.
                FortschrittFormular.ShowDialog(FortschrittFormularOwner);

                var result = SendingParameter.HttpSendResult;
                err = SendingParameter.FehlerMeldung;
                response = SendingParameter.Response;

                // A failed send is recorded as a server transmission error only when the failure
                // came from the HTTP layer.
                if (result != SendFileResult.UebertragungErfolgreich && SendingParameter.IsHttpException)
                {
                    ProtokolliereExtraServerUebertragungsFehler(server,
                        FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis);
                }

                return result == SendFileResult.UebertragungErfolgreich;
            }
            finally
            {
                bgw?.Dispose();
            }
        }

        /// <summary>
        /// Copies each sent package's file name and file sequence number onto the response package
        /// whose TrackingNummerRequest equals the sent TrackingNummer. These are the fields the
        /// response processing takes its file names and sequence numbers from.
        /// </summary>
        private void UpdateResponsePackages(ExtraData sentData, ExtraData response)
        {
            // Nothing is patched unless both sides have a package list.
            if (sentData?.Packages == null || response?.Packages == null) return;

            foreach (var sentPkg in sentData.Packages)
            {
                // Only the first matching response package is updated. A sent package without a
                // match leaves the response unchanged.
                var responsePkg = response.Packages.FirstOrDefault(p => p.TrackingNummerRequest == sentPkg.TrackingNummer);
                if (responsePkg != null)
                {
                    // Creates a container when the response package has none, so the file name can
                    // be stored.
                    responsePkg.DataContainer ??= new DataContainer();
                    responsePkg.DataContainer.DateiName =
                        sentPkg.DataContainer?.DateiName;
                    responsePkg.DateifolgeNummer =
                        sentPkg.DateifolgeNummer;
                }
            }
        }

        /// <summary>
        /// Tells apart a reply that never arrived from one that arrived without a report. Both
        /// messages name the server, the receiver and the URL.
        /// </summary>
        private bool ValidResponse(ExtraData response, string url, GefundeneDatei datei, Extra.ExtraServerType server, out string err)
        {
            err = string.Empty;

            if (response == null)
            {
                err =
                    $"Die Meldung an den {Extra.GetExtraServerBezeichnung(server)} " +
                    $"({datei.EmpfaengerNutzer}, URL: {url}) wurde übertragen, die Rückmeldung konnte jedoch nicht empfangen werden!";
                return false;
            }
            else if (response.Report == null)
            {
                err =
                    $"Die Meldung an den {Extra.GetExtraServerBezeichnung(server)} " +
                    $"({datei.EmpfaengerNutzer}, URL: {url}) wurde übertragen, die Rückmeldung enthält jedoch keine Angaben!";
                return false;
            }

            // A reply counts as valid once it exists and carries a report; the report's contents
            // are not checked here.
            return true;
        }
    }
}
