/*
 * Reads three kinds of XML file from disk (status query, receipt, result) and writes receipt,
 * result, error and tracking files built from eXTra responses and their packages. Every read
 * method runs the same steps: existence check, length check, deserialization through the Xml
 * helper and, for status queries and receipts, a validation that depends on the DAKOTA variant.
 * Read methods report failure only through a false return and an error text, while write methods
 * report only through the NLog logger and return nothing. Each written file is named from package
 * name, sequence number, sender and receiver id, with an extension per kind. The nested comparer
 * orders receipts by server, receiver and procedure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SOLRATIA.dakota.Konstanten;
using NLog;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Instance state is only the logger, so the same object can handle any sequence of read and
    /// write calls without setup order.
    /// </summary>
    public class DakotaXml
    {
        /// <summary>
        /// Used only by the write methods; the read and validation methods pass problems back
        /// through their err out parameter instead of logging.
        /// </summary>
        private readonly Logger _logger;

        /// <summary>
        /// Stores the given logger as is; every later log call in the write methods goes to it.
        /// </summary>
        public DakotaXml(Logger logger)
        {
            _logger = logger;
        }

        #region public

        /// <summary>
        /// Statusabfrage lesen
        /// </summary>
        /// <param name="datei"></param>
        /// <param name="statusabfrage"></param>
        /// <param name="dakotaVariante"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public bool LeseStatusabfrage(string datei, out Statusabfrage statusabfrage, Variante.DakotaVarianteEnum dakotaVariante, out string err)
        {
            // Cleared first so the caller gets null on every early exit before the deserialized
            // object is assigned.
            statusabfrage = null;

            // A missing file is rejected here, before any length query or XML parsing is
            // attempted.
            if (!File.Exists(datei))
            {
                err = $"Die Datei \"{datei}\" existiert nicht!";
                return false;
            }

            // Dateilänge=0?
            long len = Helper.GetFileLength(datei, out err);

            // GetFileLength signals problems through err; any non-empty text counts as failure and
            // is returned unchanged, whatever len holds.
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            // A zero-byte file is rejected with its own message before the XML reader sees it.
            if (len == 0)
            {
                err = $"Die Datei \"{datei}\" ist leer!";
                return false;
            }

            // Datei deserialisieren
            object o;
            // The target type tells the helper what to build; if it fails, its error text reaches
            // the caller unchanged and statusabfrage stays null.
            if (!Xml.XmlDateiLesen(datei, typeof(Statusabfrage), out o, out err))
            {
                return false;
            }

            // The helper returns object, so the cast relies on it honouring the type passed in.
            statusabfrage = (Statusabfrage)o;

            // Validation can also change the object by setting an empty ResponseID or Server to
            // "*". On failure statusabfrage stays assigned even though false is returned, and the
            // validator's text gets a general prefix.
            if (!StatusabfrageGueltig(ref statusabfrage, dakotaVariante, out err))
            {
                err = $"Die Datei ist ungültig! {err}";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Quittung lesen
        /// </summary>
        /// <param name="datei"></param>
        /// <param name="dateiName"></param>
        /// <param name="guid"></param>
        /// <param name="quittung"></param>
        /// <param name="dakotaVariante"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public bool LeseQuittung(string datei, string dateiName, string guid, out Quittung quittung, Variante.DakotaVarianteEnum dakotaVariante, out string err)
        {
            // Same read sequence as LeseStatusabfrage, but the receipt also gets the caller's file
            // name and GUID before it is checked.
            quittung = null;

            if (!File.Exists(datei))
            {
                err = $"Die Datei \"{datei}\" existiert nicht!";
                return false;
            }

            // Dateilänge=0?
            long len = Helper.GetFileLength(datei, out err);

            // A non-empty err from the length query ends the read; the text passes to the caller
            // unchanged.
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            if (len == 0)
            {
                // Empty files are rejected before deserialization, as in the other read methods.
                err = $"Die Datei \"{datei}\" ist leer!";
                return false;
            }

            // Datei deserialisieren
            object o;
            // Deserializes into Quittung; on failure quittung stays null and the helper's error
            // text is returned.
            if (!Xml.XmlDateiLesen(datei, typeof(Quittung), out o, out err))
            {
                return false;
            }

            quittung = (Quittung)o;
            // Dateiname and Guid are marked XmlIgnore, so they never come from the file. They are
            // filled from the arguments here, before validation, because QuittungGueltig rejects
            // either one when empty.
            quittung.Dateiname = dateiName;
            quittung.Guid = guid;

            // Only the caller's own values and the XML elements are checked; DataType, ExtraServer
            // and Url are never examined.
            if (!QuittungGueltig(quittung, dakotaVariante, out err))
            {
                err = $"Die Datei ist ungültig! {err}";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Schreibt die Quittung zum verarbeiteten Package (Sender, Empfänger, Request-ID,
        /// Response-ID, Verfahren, Dateifolgenummern, DataType) im XML-Format in das angegebene Verzeichnis.
        /// </summary>
        /// <param name="package"></param>
        /// <param name="dateifolgeNummerAg"></param>
        /// <param name="verzeichnis"></param>
        public void SchreibeQuittung(Package package, string dateifolgeNummerAg, string verzeichnis)
        {
            // A null package or an empty sequence number ends the method silently: no file is
            // written and nothing is logged.
            if (string.IsNullOrEmpty(package?.DateifolgeNummer))
            {
                return;
            }

            // The DAV sequence number must be exactly six characters, the same length
            // QuittungGueltig later demands of FileNumberDav.
            if (package.DateifolgeNummer.Length != 6)
            {
                return;
            }

            int folgenummer;
            // The number must also parse as an int; "000123" passes, while "00A123" makes the
            // method return without a file.
            if (!int.TryParse(package.DateifolgeNummer, out folgenummer))
            {
                return;
            }

            // At least four characters are required because the procedure is taken from the first
            // four characters of the name below.
            if (package.DateiName == null || package.DateiName.Length < 4)
            {
                return;
            }

            // Example: name "ABCD0001", number "000123", sender "12345678", receiver "87654321"
            // gives "ABCD0001_000123_12345678_87654321.qit.xml" inside the given directory.
            var datei = Path.Combine(verzeichnis, $"{package.DateiName}_{package.DateifolgeNummer}_{package.AbsenderId}_{package.EmpfaengerId}.qit.xml");
            
            // Everything except FileNumberAg comes from the package; for "ABCD0001" the procedure
            // becomes "ABCD". The XmlIgnore properties stay unset because they are not written.
            var quittung = new Quittung
            {
                PackageSenderID = package.AbsenderId,
                PackageReceiverID = package.EmpfaengerId,
                PackageResponseID = package.ResponseId,
                PackageRequestID = package.RequestId,
                Verfahren = package.DateiName.Substring(0, 4),
                FileNumberDav = package.DateifolgeNummer,
                FileNumberAg = dateifolgeNummerAg,
                DataType = package.DataType
            };

            string err;
            // The write outcome is only logged. On failure the warning is written first, then
            // deletion of the target path is tried, and a failed delete adds a second warning.
            if (Xml.XmlDateiSchreiben(datei, typeof(Quittung), quittung, out err))
            {
                _logger.Info($"{datei} erzeugt");
            }
            else
            {
                _logger.Warn(err);
                if (!Helper.LoescheDatei(datei, out err))
                {
                    _logger.Warn(err);
                }
            }
        }

        /// <summary>
        /// Ergebnisdatei lesen
        /// </summary>
        /// <param name="datei"></param>
        /// <param name="ergebnisdatei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public bool LeseErgebnisdatei(string datei, out Ergebnisdatei ergebnisdatei, out string err)
        {
            // No validation follows the deserialization here, so any file that parses as
            // Ergebnisdatei is accepted as is.
            ergebnisdatei = null;

            if (!File.Exists(datei))
            {
                err = $"Die Datei \"{datei}\" existiert nicht!";
                return false;
            }

            // Dateilänge=0?
            long len = Helper.GetFileLength(datei, out err);

            // An error text from the length query counts as failure; the returned text comes
            // straight from the helper.
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            if (len == 0)
            {
                err = $"Die Datei \"{datei}\" ist leer!";
                return false;
            }

            // Datei deserialisieren
            object o;
            // Reads the shape with root element "Result" that SchreibeErgebnisdatei,
            // SchreibeFehlerdatei and SchreibeTrackingdatei produce.
            if (!Xml.XmlDateiLesen(datei, typeof(Ergebnisdatei), out o, out err))
            {
                return false;
            }

            ergebnisdatei = (Ergebnisdatei)o;

            return true;
        }

        /// <summary>
        /// Ergebnisdatei schreiben
        /// </summary>
        /// <param name="response"></param>
        /// <param name="verzeichnis"></param>
        public void SchreibeErgebnisdatei(eXTraResponse response, string verzeichnis)
        {
            // A null response, null package list or empty list produces no files and no log entry.
            if (response?.Packages == null || response.Packages.Count == 0)
            {
                return;
            }

            // Writes one .erg.xml file per package, so a response with three packages gives three
            // files in the same directory.
            foreach (var package in response.Packages)
            {
                // The replacement is written back into the caller's package object, so later users
                // of that package see "Unbekannt" as well.
                if (string.IsNullOrEmpty(package.DateiName))
                {
                    _logger.Warn($"Der Dateiname des Package/der Message ist leer und wird auf \"Unbekannt\" gesetzt\"!");
                    package.DateiName = "Unbekannt";
                }

                // Same naming scheme as the receipt, with extension .erg.xml; a null sequence
                // number or id leaves an empty part between the underscores.
                var datei = Path.Combine(verzeichnis, $"{package.DateiName}_{package.DateifolgeNummer}_{package.AbsenderId}_{package.EmpfaengerId}.erg.xml");

                // Transport fields come from the response and package fields from the package; in
                // both cases only the first report flag's code and text are copied.
                var ergebnisdatei = new Ergebnisdatei
                {
                    TransportRequestID = response.RequestId,
                    TransportResponseID = response.ResponseId,
                    TransportResponseCode = response.ReportFlags[0].Code,
                    TransportResponseInfo = response.ReportFlags[0].Text,
                    PackageFile = package.DateiName,
                    PackageFileNumber = package.DateifolgeNummer,
                    PackageSenderID = package.AbsenderId,
                    PackageReceiverID = package.EmpfaengerId,
                    PackageRequestID = package.RequestId,
                    PackageResponseID = package.ResponseId,
                    PackageResponseCode = package.ReportFlags[0].Code,
                    PackageResponseInfo = package.ReportFlags[0].Text
                };

                string err;
                // A failed write is logged, then deletion of the target is tried; the loop goes on
                // with the next package either way.
                if (Xml.XmlDateiSchreiben(datei, typeof(Ergebnisdatei), ergebnisdatei, out err))
                {
                    _logger.Info($"\"{datei}\" erzeugt");
                }
                else
                {
                    _logger.Warn(err);
                    if (!Helper.LoescheDatei(datei, out err))
                    {
                        _logger.Warn(err);
                    }
                }
            }
        }

        /// <summary>
        /// Fehlerdatei im XML-Format
        /// </summary>
        /// <param name="response"></param>
        /// <param name="dateiName"></param>
        /// <param name="dateifolgeNummer"></param>
        /// <param name="absenderId"></param>
        /// <param name="empfaengerId"></param>
        /// <param name="verzeichnis"></param>
        public void SchreibeFehlerdatei(eXTraResponse response, string dateiName, string dateifolgeNummer, string absenderId, string empfaengerId, string verzeichnis)
        {
            // With no response there is nothing to report, so no file is written and nothing is
            // logged.
            if (response == null)
            {
                return;
            }

            // Two cases: without packages a single error file is built from the explicit
            // parameters; otherwise one error file per package is written, as in
            // SchreibeErgebnisdatei.
            if (response.Packages == null || response.Packages.Count == 0)
            {
                // Any exception in this branch is caught and logged as an error, so the caller
                // never sees it.
                try
                {
                    // Only the local copy of the name is replaced here; in the package branch
                    // below the package object itself is changed.
                    if (string.IsNullOrEmpty(dateiName))
                    {
                        _logger.Warn($"Der Dateiname ist leer und wird auf \"Unbekannt\" gesetzt\"!");
                        dateiName = "Unbekannt";
                    }

                    // Example: name "X", number "000001", sender "12345678", receiver "87654321"
                    // gives "X_000001_12345678_87654321.fhl.xml".
                    var datei = Path.Combine(verzeichnis, $"{dateiName}_{dateifolgeNummer}_{absenderId}_{empfaengerId}.fhl.xml");

                    // Without a package, the package request, response, code and info fields are
                    // left unset; only the transport part and the caller's identifiers are filled.
                    var ergebnisdatei = new Ergebnisdatei
                    {
                        TransportRequestID = response.RequestId,
                        TransportResponseID = response.ResponseId,
                        TransportResponseCode = response.ReportFlags[0].Code,
                        TransportResponseInfo = response.ReportFlags[0].Text,
                        PackageFile = dateiName,
                        PackageFileNumber = dateifolgeNummer,
                        PackageSenderID = absenderId,
                        PackageReceiverID = empfaengerId
                    };

                    string err;
                    // The same log-then-delete handling as the other writers applies to this file.
                    if (Xml.XmlDateiSchreiben(datei, typeof(Ergebnisdatei), ergebnisdatei, out err))
                    {
                        _logger.Info($"\"{datei}\" erzeugt");
                    }
                    else
                    {
                        _logger.Warn(err);
                        if (!Helper.LoescheDatei(datei, out err))
                        {
                            _logger.Warn(err);
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.Error($"Die Fehlerdatei kannn nicht erzeugt werden! {e.Message}");
                }
            }
            else
            {
                // This loop has no try block, so exceptions raised here reach the caller.
                foreach (var package in response.Packages)
                {
                    // The placeholder name is stored in the package, as in SchreibeErgebnisdatei.
                    if (string.IsNullOrEmpty(package.DateiName))
                    {
                        _logger.Warn($"Der Dateiname des Package/der Message ist leer und wird auf \"Unbekannt\" gesetzt\"!");
                        package.DateiName = "Unbekannt";
                    }

                    // Same scheme as the result file, but with extension .fhl.xml, so an error
                    // file and a result file for one package differ only in extension.
                    var datei = Path.Combine(verzeichnis, $"{package.DateiName}_{package.DateifolgeNummer}_{package.AbsenderId}_{package.EmpfaengerId}.fhl.xml");

                    // The content matches SchreibeErgebnisdatei field for field; only the
                    // extension tells the two apart.
                    var ergebnisdatei = new Ergebnisdatei
                    {
                        TransportRequestID = response.RequestId,
                        TransportResponseID = response.ResponseId,
                        TransportResponseCode = response.ReportFlags[0].Code,
                        TransportResponseInfo = response.ReportFlags[0].Text,
                        PackageFile = package.DateiName,
                        PackageFileNumber = package.DateifolgeNummer,
                        PackageSenderID = package.AbsenderId,
                        PackageReceiverID = package.EmpfaengerId,
                        PackageRequestID = package.RequestId,
                        PackageResponseID = package.ResponseId,
                        PackageResponseCode = package.ReportFlags[0].Code,
                        PackageResponseInfo = package.ReportFlags[0].Text
                    };

                    string err;
                    // A failed write logs a warning, then deletion of the target is tried and its
                    // own failure is logged too.
                    if (Xml.XmlDateiSchreiben(datei, typeof(Ergebnisdatei), ergebnisdatei, out err))
                    {
                        _logger.Info($"\"{datei}\" erzeugt");
                    }
                    else
                    {
                        _logger.Warn(err);
                        if (!Helper.LoescheDatei(datei, out err))
                        {
                            _logger.Warn(err);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ergebnisdatei im XML-Format für Tracking-Dateien
        /// </summary>
        /// <param name="package"></param>
        /// <param name="ausgangEntschluesselt"></param>
        /// <param name="kassenArt"></param>
        /// <param name="verzeichnisMitZeitStempel"></param>
        public void SchreibeTrackingdatei(Package package, string ausgangEntschluesselt, string kassenArt, string verzeichnisMitZeitStempel)
        {
            // A null package yields no file and no log entry.
            if (package == null)
            {
                return;
            }

            // The target directory is built as base/kassenArt/verzeichnisMitZeitStempel; for
            // example "out", "K1" and "T1" combine to out/K1/T1.
            var verzeichnis = ausgangEntschluesselt;

            // Kassenart
            verzeichnis = Path.Combine(verzeichnis, kassenArt);

            // Zeitstempel
            verzeichnis = Path.Combine(verzeichnis, verzeichnisMitZeitStempel);

            string err;
            // If the directory cannot be created, the method returns without logging, and the
            // error text is discarded.
            if (!Helper.CreateDirectory(verzeichnis, out err))
            {
                return;
            }

            // The placeholder name is written back into the package, as in the other writers.
            if (string.IsNullOrEmpty(package.DateiName))
            {
                _logger.Warn($"Der Dateiname des Package/der Message ist leer und wird auf \"Unbekannt\" gesetzt\"!");
                package.DateiName = "Unbekannt";
            }

            // Same naming scheme as the other writers, with extension .tid.xml.
            var datei = Path.Combine(verzeichnis, $"{package.DateiName}_{package.DateifolgeNummer}_{package.AbsenderId}_{package.EmpfaengerId}.tid.xml");

            // No response exists here, so the transport fields are filled from the package too;
            // transport and package request id, response id, code and info therefore always hold
            // the same values.
            var ergebnisdatei = new Ergebnisdatei
            {
                TransportRequestID = package.RequestId,
                TransportResponseID = package.ResponseId,
                TransportResponseCode = package.ReportFlags[0].Code,
                TransportResponseInfo = package.ReportFlags[0].Text,
                PackageFile = package.DateiName,
                PackageFileNumber = package.DateifolgeNummer,
                PackageSenderID = package.AbsenderId,
                PackageReceiverID = package.EmpfaengerId,
                PackageRequestID = package.RequestId,
                PackageResponseID = package.ResponseId,
                PackageResponseCode = package.ReportFlags[0].Code,
                PackageResponseInfo = package.ReportFlags[0].Text
            };

            // The err variable from the directory step is reused; on failure the write error is
            // logged, then deletion of the target is tried.
            if (Xml.XmlDateiSchreiben(datei, typeof(Ergebnisdatei), ergebnisdatei, out err))
            {
                _logger.Info($"\"{datei}\" erzeugt");
            }
            else
            {
                _logger.Warn(err);
                if (!Helper.LoescheDatei(datei, out err))
                {
                    _logger.Warn(err);
                }
            }
        }
        #endregion public

        #region private
        /// <summary>
        /// Validierung der Statusabfrage
        /// </summary>
        /// <param name="statusabfrage"></param>
        /// <param name="dakotaVariante"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private static bool StatusabfrageGueltig(ref Statusabfrage statusabfrage, Variante.DakotaVarianteEnum dakotaVariante, out string err)
        {
            // Set empty first so a successful check returns an empty error text.
            err = string.Empty;

            // Procedure checks run first; an empty value stops here before the StartsWith calls.
            if (string.IsNullOrEmpty(statusabfrage.Verfahren))
            {
                err = $"Der Wert für das Verfahren wurde nicht angegeben!";
                return false;
            }

            // Das Verfahren muss mit "E" oder "T" beginnen.
            if (!statusabfrage.Verfahren.StartsWith("E", StringComparison.OrdinalIgnoreCase) &&
                !statusabfrage.Verfahren.StartsWith("T", StringComparison.OrdinalIgnoreCase))
            {
                err = $"Das Verfahren muss mit \"E\" oder \"T\" beginnen!";
                return false;
            }

            // Ein zweistellig angegebenes Verfahren muss mit "*" enden.
            if (statusabfrage.Verfahren.Length == 2 &&
                string.Compare(statusabfrage.Verfahren.Substring(1, 1), "*", StringComparison.OrdinalIgnoreCase) != 0)
            {
                err = $"Der Wert für das Verfahren muss mit \"*\" enden, wenn er 2-stellig angegeben wird!";
                return false;
            }

            // An empty receiving office ends validation before any length checks.
            if (string.IsNullOrEmpty(statusabfrage.Datenannahmestelle))
            {
                err = $"Der Wert für die Datenannahmestelle wurde nicht angegeben!";
                return false;
            }

            // Der Wert für die Datenannahmestelle muss "*" lauten, wenn er 1-stellig angegeben wird.
            if (statusabfrage.Datenannahmestelle.Length == 1
                && string.Compare(statusabfrage.Datenannahmestelle.Substring(0, 1), "*", StringComparison.OrdinalIgnoreCase) != 0)
            {
                // "*" is the only one-character value allowed; with "*" all following office
                // checks are skipped.
                err = $"Der Wert für die Datenannahmestelle muss \"*\" lauten, wenn er 1-stellig angegeben wird!";
                return false;
            }
            
            // Der Wert für die Datenannahmestelle muss bei DAKOSOZV 8-stellig
            // und bei DAKOSEHR 9-stellig angegeben werden.
            if (statusabfrage.Datenannahmestelle.Length != 1)
            {
                // The required length depends on the variant: 8 for DakoSozv, 9 for DakoSehr. Any
                // other variant skips the length check and faces only the numeric check.
                if ((dakotaVariante == Variante.DakotaVarianteEnum.DakoSozv
                     && statusabfrage.Datenannahmestelle.Length != 8) ||
                    (dakotaVariante == Variante.DakotaVarianteEnum.DakoSehr
                     && statusabfrage.Datenannahmestelle.Length != 9))
                {
                    err = $"Der Wert für die Datenannahmestelle muss {(dakotaVariante == Variante.DakotaVarianteEnum.DakoSozv ? 8 : 9)}-stellig angegeben werden!";
                    return false;
                }

                // Muss numerisch sein
                long lng;
                // The value only has to parse as a long, so "12345678" passes for DakoSozv while
                // "1234567A" fails.
                if (!long.TryParse(statusabfrage.Datenannahmestelle, out lng))
                {
                    err = $"Der Wert für die Datenannahmestelle muss {(dakotaVariante == Variante.DakotaVarianteEnum.DakoSozv ? 8 : 9)}-stellig numerisch angegeben werden!";
                    return false;
                }
            }

            // An empty response id is set to "*" on the caller's object; it is never rejected.
            if (string.IsNullOrEmpty(statusabfrage.ResponseID))
            {
                statusabfrage.ResponseID = "*";
            }

            // An empty server is also set to "*", so the checks below always see a non-empty
            // value.
            if (string.IsNullOrEmpty(statusabfrage.Server))
            {
                statusabfrage.Server = "*";
            }

            // As with the office, "*" is the only one-character value allowed.
            if (statusabfrage.Server.Length == 1
                && string.Compare(statusabfrage.Server.Substring(0, 1), "*", StringComparison.OrdinalIgnoreCase) != 0)
            {
                err = $"Der Wert für den Server muss \"*\" lauten, wenn er 1-stellig angegeben wird!";
                return false;
            }

            // Der Wert für den Server muss das externe Kürzel eines zulässigen eXTra-Servers sein
            if (statusabfrage.Server.Length != 1)
            {
                // The allowed-values text is built at the same time as the search, so the error
                // message can list every accepted abbreviation.
                string eXtraServerErlaubt = string.Empty;
                bool serverTypGefunden = false;

                // Every enum member takes part except None and EuBp, in declaration order.
                var eXtraServerListe = ((Konstanten.eXTra.eXTraServerTyp[])Enum.GetValues(typeof(Konstanten.eXTra.eXTraServerTyp)))
                    .Where(eXTraServer => eXTraServer != Konstanten.eXTra.eXTraServerTyp.None &&
                                          eXTraServer != Konstanten.eXTra.eXTraServerTyp.EuBp);

                // The loop never stops early, so the full list is built even after a match.
                foreach (var eXtraServer in eXtraServerListe)
                {
                    // Each new entry turns every earlier " oder " into ", " and then adds " oder
                    // ". For abbreviations A, B, C this gives "A", then "A" oder "B", then "A",
                    // "B" oder "C".
                    if (!string.IsNullOrEmpty(eXtraServerErlaubt))
                    {
                        eXtraServerErlaubt = eXtraServerErlaubt.Replace(" oder ", ", ");
                        eXtraServerErlaubt += " oder ";
                    }

                    eXtraServerErlaubt += $"\"{Konstanten.eXTra.GetExtraServerKuerzelExtern(eXtraServer)}\"";

                    // The match against the external abbreviation ignores case, so "ab" and "AB"
                    // are treated alike.
                    if (string.Compare(Konstanten.eXTra.GetExtraServerKuerzelExtern(eXtraServer), statusabfrage.Server, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        serverTypGefunden = true;
                    }
                }

                // Server nicht gefunden
                if (!serverTypGefunden)
                {
                    // The message lists the accepted abbreviations built by the loop above.
                    err = $"Der Wert für den Server ist nicht zulässig! Es muss {eXtraServerErlaubt} angegeben werden!";
                    return false;
                }
            }

            // Reached only when procedure, office and server all pass; ResponseID gets no check
            // beyond the default.
            return true;
        }

        /// <summary>
        /// Validierung der Qittung
        /// </summary>
        /// <param name="quittung"></param>
        /// <param name="dakotaVariante"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private static bool QuittungGueltig(Quittung quittung, Variante.DakotaVarianteEnum dakotaVariante, out string err)
        {
            // Checks run in a fixed order and the first failure is the only one reported.
            err = string.Empty;

            // Guid
            if (string.IsNullOrEmpty(quittung.Guid))
            {
                // GUID and file name come from LeseQuittung's arguments, not from the XML.
                err = $"Der Wert für die GUID wurde nicht angegeben!";
                return false;
            }

            // Dateiname
            if (string.IsNullOrEmpty(quittung.Dateiname))
            {
                err = $"Der Wert für den Dateinamen wurde nicht angegeben!";
                return false;
            }

            // Package-Sender-Id
            if (string.IsNullOrEmpty(quittung.PackageSenderID))
            {
                err = $"Der Wert für die Package-Sender-Id wurde nicht angegeben!";
                return false;
            }

            // Sender id length depends on the variant: 8 for DakoSozv, 9 for DakoSehr. Other
            // variants skip this and face only the numeric check.
            if ((dakotaVariante == Variante.DakotaVarianteEnum.DakoSozv
                 && quittung.PackageSenderID.Length != 8) ||
                (dakotaVariante == Variante.DakotaVarianteEnum.DakoSehr
                 && quittung.PackageSenderID.Length != 9))
            {
                err = $"Der Wert für die Package-Sender-Id muss {(dakotaVariante == Variante.DakotaVarianteEnum.DakoSozv ? 8 : 9)}-stellig angegeben werden!";
                return false;
            }

            // Muss numerisch sein
            long lng;
            // The length check alone is not enough; "1234567A" has eight characters but fails
            // here.
            if (!long.TryParse(quittung.PackageSenderID, out lng))
            {
                err = $"Der Wert für die Package-Sender-Id muss {(dakotaVariante == Variante.DakotaVarianteEnum.DakoSozv ? 8 : 9)}-stellig numerisch angegeben werden!";
                return false;
            }

            // Package-Empfänger-Id
            if (string.IsNullOrEmpty(quittung.PackageReceiverID))
            {
                err = $"Der Wert für die Package-Receiver-Id wurde nicht angegeben!";
                return false;
            }

            // The receiver id follows the same length and numeric rules as the sender id.
            if ((dakotaVariante == Variante.DakotaVarianteEnum.DakoSozv
                 && quittung.PackageReceiverID.Length != 8) ||
                (dakotaVariante == Variante.DakotaVarianteEnum.DakoSehr
                 && quittung.PackageReceiverID.Length != 9))
            {
                err = $"Der Wert für die Package-Receiver-Id muss {(dakotaVariante == Variante.DakotaVarianteEnum.DakoSozv ? 8 : 9)}-stellig angegeben werden!";
                return false;
            }

            // Muss numerisch sein
            if (!long.TryParse(quittung.PackageReceiverID, out lng))
            {
                err = $"Der Wert für die Package-Receiver-Id muss {(dakotaVariante == Variante.DakotaVarianteEnum.DakoSozv ? 8 : 9)}-stellig numerisch angegeben werden!";
                return false;
            }

            // Package-Response-Id
            if (string.IsNullOrEmpty(quittung.PackageResponseID))
            {
                // Only presence is checked; the response id has no length or format rule.
                err = $"Der Wert für die Package-Response-Id wurde nicht angegeben!";
                return false;
            }

            // Verfahren
            if (string.IsNullOrEmpty(quittung.Verfahren))
            {
                err = $"Der Wert für das Verfahren wurde nicht angegeben!";
                return false;
            }

            // Das Verfahren muss mit "E" oder "T" beginnen.
            if (!quittung.Verfahren.StartsWith("E", StringComparison.OrdinalIgnoreCase) &&
                !quittung.Verfahren.StartsWith("T", StringComparison.OrdinalIgnoreCase))
            {
                // The first letter must be E or T, ignoring case, before the length is checked.
                err = $"Das Verfahren muss mit \"E\" oder \"T\" beginnen!";
                return false;
            }

            // Das Verfahren muss vierstellig angegeben werden.
            if (quittung.Verfahren.Length != 4)
            {
                // Unlike a status query, a receipt allows no "*" wildcard; the procedure is always
                // exactly four characters.
                err = $"Das Verfahren muss 4-stellig angegeben werden!";
                return false;
            }

            // Characters two to four decide whether a request id is needed: "TEBE" or "eebf"
            // require it, "EABC" does not.
            if (string.Compare(quittung.Verfahren.Substring(1), "EBE", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(quittung.Verfahren.Substring(1), "EBF", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Package-Request-Id
                if (string.IsNullOrEmpty(quittung.PackageRequestID))
                {
                    err = $"Der Wert für die Package-Request-Id wurde nicht angegeben!";
                    return false;
                }
            }

            // FileNumberDav
            if (string.IsNullOrEmpty(quittung.FileNumberDav))
            {
                // Both sequence numbers must be present, six characters long and parseable as a
                // long; "000123" passes and "12345" fails.
                err = $"Der Wert für die FileNumber DAV wurde nicht angegeben!";
                return false;
            }

            // Der Wert für die FileNumber DAV muss 6-stellig angegeben werden.
            if (quittung.FileNumberDav.Length != 6)
            {
                err = $"Der Wert für die FileNumber DAV muss 6-stellig angegeben werden!";
                return false;
            }

            // Muss numerisch sein
            if (!long.TryParse(quittung.FileNumberDav, out lng))
            {
                // A six-character value such as "00012X" passes the length check but is rejected
                // here.
                err = $"Der Wert für die FileNumber DAV muss 6-stellig numerisch angegeben werden!";
                return false;
            }

            // FileNumberAg
            if (string.IsNullOrEmpty(quittung.FileNumberAg))
            {
                err = $"Der Wert für die FileNumber AG wurde nicht angegeben!";
                return false;
            }

            // Der Wert für die FileNumber AG muss 6-stellig angegeben werden.
            if (quittung.FileNumberAg.Length != 6)
            {
                // FileNumberAg follows the same six-character numeric rule as FileNumberDav.
                err = $"Der Wert für die FileNumber AG muss 6-stellig angegeben werden!";
                return false;
            }

            // Muss numerisch sein
            if (!long.TryParse(quittung.FileNumberAg, out lng))
            {
                err = $"Der Wert für die FileNumber AG muss 6-stellig numerisch angegeben werden!";
                return false;
            }

            // DataType is never checked, so any value, including none, is accepted.
            return true;
        }
        #endregion private

        #region classes
        /// <summary>
        /// Statusabfrage
        /// </summary>
        [Serializable, XmlRoot("Statusabfrage")]
        public class Statusabfrage
        {
            /// <summary>
            /// Das Verfahren
            /// </summary>
            [XmlElement("Verfahren")]
            public string Verfahren { get; set; }

            /// <summary>
            /// Der DataType
            /// </summary>
            [XmlElement("DataType")]
            public string DataType { get; set; }

            /// <summary>
            /// Datenannahmestelle
            /// </summary>
            [XmlElement("Datenannahmestelle")]
            public string Datenannahmestelle { get; set; }

            /// <summary>
            /// Die parameterisierte eXTra Response-Id
            /// </summary>
            [XmlElement("ResponseID")]
            public string ResponseID { get; set; }

            /// <summary>
            /// Der Server
            /// </summary>
            [XmlElement("Server")]
            public string Server { get; set; }
        }

        /// <summary>
        /// Die Quittung
        /// </summary>
        [Serializable, XmlRoot("Quittung")]
        public class Quittung
        {
            /// <summary>
            /// eXTra-Server-Typ
            /// </summary>
            [XmlIgnore]
            public Konstanten.eXTra.eXTraServerTyp ExtraServer { get; set; }

            /// <summary>
            /// Die URL der Krankenkasse
            /// </summary>
            [XmlIgnore]
            public string Url { get; set; }

            /// <summary>
            /// Die generierte Guid der empfangenen Datei 
            /// </summary>
            [XmlIgnore]
            public string Guid { get; set; }

            /// <summary> 
            /// Der Dateiname der empfangenen Datei
            /// </summary>
            [XmlIgnore]
            public string Dateiname { get; set; }

            /// <summary>
            /// "PackageSenderID" der empfangenen Datei {DAKO-Informationen}
            /// </summary>
            [XmlElement("PackageSenderID")]
            public string PackageSenderID { get; set; }

            /// <summary>
            /// "PackageReceiverID" der empfangenen Datei {DAKO-Informationen}
            /// </summary>
            [XmlElement("PackageReceiverID")]
            public string PackageReceiverID { get; set; }

            /// <summary>
            /// "PackageRequestID" der empfangenen Datei {DAKO-Informationen}
            /// </summary>
            [XmlElement("PackageRequestID")]
            public string PackageRequestID { get; set; }

            /// <summary>
            /// "PackageResponseID" der empfangenen Datei {DAKO-Informationen}
            /// </summary>
            [XmlElement("PackageResponseID")]
            public string PackageResponseID { get; set; }

            /// <summary>
            /// Verfahren der empfangenen Datei
            /// </summary>
            [XmlElement("Verfahren")]
            public string Verfahren { get; set; }

            /// <summary>
            /// Datei-Folgenummer der Daten-Annahme-Stelle
            /// </summary>
            [XmlElement("FileNumberDAV")]
            public string FileNumberDav { get; set; }

            /// <summary>
            /// Datei-Folgenummer der Krankenkasse
            /// </summary>
            [XmlElement("FileNumberAG")]
            public string FileNumberAg { get; set; }

            /// <summary>
            /// DataType der empfangenen Datei
            /// </summary>
            [XmlElement("DataType")]
            public string DataType { get; set; }
        }

        /// <summary>
        /// Die Ergebnisdatei für Quittung, Fehlermeldung und Tracking-File
        /// </summary>
        [Serializable, XmlRoot("Result")]
        public class Ergebnisdatei
        {
            /// <summary>
            /// <see cref="eXTraRequest.RequestId"/>
            /// </summary>
            [XmlElement("TransportRequestID")]
            public string TransportRequestID { get; set; }

            /// <summary>
            /// <see cref="eXTraResponse.ResponseId"/>
            /// </summary>
            [XmlElement("TransportResponseID")]
            public string TransportResponseID { get; set; }

            /// <summary>
            /// <see cref="eXTraResponse.ReportFlags"/> "Code"
            /// </summary>
            [XmlElement("TransportResponseCode")]
            public string TransportResponseCode { get; set; }

            /// <summary>
            /// <see cref="eXTraResponse.ReportFlags"/> "Text"
            /// </summary>
            [XmlElement("TransportResponseInfo")]
            public string TransportResponseInfo { get; set; }

            /// <summary>
            /// <see cref="eXTraResponse.Packages"/> "DateiName"
            /// </summary>
            [XmlElement("PackageFile")]
            public string PackageFile { get; set; }

            /// <summary>
            /// <see cref="eXTraResponse.Packages"/> "DateifolgeNummer"
            /// </summary>
            [XmlElement("PackageFileNumber")]
            public string PackageFileNumber { get; set; }

            /// <summary>
            /// <see cref="eXTraResponse.Packages"/> "AbsenderId"
            /// </summary>
            [XmlElement("PackageSenderID")]
            public string PackageSenderID { get; set; }

            /// <summary>
            /// <see cref="eXTraResponse.Packages"/> "EmpfaengerId"
            /// </summary>
            [XmlElement("PackageReceiverID")]
            public string PackageReceiverID { get; set; }

            /// <summary>
            /// <see cref="eXTraResponse.Packages"/> "RequestId"
            /// </summary>
            [XmlElement("PackageRequestID")]
            public string PackageRequestID { get; set; }

            /// <summary>
            /// <see cref="eXTraResponse.Packages"/> "ResponseId"
            /// </summary>
            [XmlElement("PackageResponseID")]
            public string PackageResponseID { get; set; }

            /// <summary>
            /// <see cref="eXTraResponse.Packages"/> "ReportFlags" "Code"
            /// </summary>
            [XmlElement("PackageResponseCode")]
            public string PackageResponseCode { get; set; }

            /// <summary>
            /// <see cref="eXTraResponse.Packages"/> "ReportFlags" "Text"
            /// </summary>
            [XmlElement("PackageResponseInfo")]
            public string PackageResponseInfo { get; set; }
        }

        /// <summary>
        /// Sortiert die Quittungen nach eXTra-Server, Empfänger-Id, Verfahren
        /// </summary>
        public class QuittungsComparer : IComparer<Quittung>
        {
            /// <summary>
            /// Orders receipts by ExtraServer's enum value first. That property is XmlIgnore, so it
            /// is only set when the caller assigns it after reading.
            /// </summary>
            public int Compare(Quittung a, Quittung b)
            {
                // Within one server, the receiver id decides first and the procedure only breaks
                // ties.
                if (a.ExtraServer == b.ExtraServer)
                {
                    // Receiver ids are compared as text, not numbers: "100" sorts before "99".
                    // With equal-length digit strings, such as the 8 or 9 digits the validation
                    // enforces, this matches numeric order.
                    if (string.Compare(a.PackageReceiverID, b.PackageReceiverID, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return string.Compare(a.PackageReceiverID, b.PackageReceiverID, StringComparison.OrdinalIgnoreCase);
                    }

                    // Procedures are compared ignoring case, so "eebe" and "EEBE" count as equal.
                    return string.Compare(a.Verfahren, b.Verfahren, StringComparison.OrdinalIgnoreCase);
                }

                // Different servers are ordered by their underlying enum values; equal servers
                // never reach this point.
                if (a.ExtraServer < b.ExtraServer)
                {
                    return -1;
                }

                return 1;
            }
        }
        #endregion classes
    }
}
