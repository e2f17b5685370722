/*
 * Builds eXTra XML request files for three DEUEV exchanges (a receipt confirmation, a report-file
 * transmission and a status query) and reads the matching response files back into a flat result
 * object. Each public builder runs the same sequence: validate the caller's parameters, create the
 * root object in a header setter, fill plug-ins and body through ref parameters, then serialize
 * with Xml.XmlDateiSchreiben and delete the file if writing fails. Each public reader checks that
 * the file exists and is not empty, asks Xml.ResponseIstEinFehlerbericht whether it holds an error
 * report, deserializes it into an error type or the expected response type, validates it, and
 * copies it into Response. Failures never throw to the caller; each method returns false and puts
 * a German message in its out err parameter. The nested classes are XmlSerializer mappings for the
 * eXTra elements, plus the plain parameter holders PaketDaten, TransportDaten and
 * QuittungsParameter.
 */
namespace Solratia.dakota
{
    using Crypt;
    using Enumeration;
    using Konstanten;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml.Serialization;

    /// <summary>
    /// Serverkomponente für die Anbindung an eXTra.
    /// </summary>
    public class eXTraDsrv
    {

        #region Konstanten, Enumerationen und Strukturen

        /// <summary>
        /// Scenario chosen per request kind and turned into a URI by GetScenario: receipt and
        /// report-file requests use the acknowledgement scenario, the status query uses the
        /// response scenario.
        /// </summary>
        private enum ScenarioType
        {
            RequestWithAcknowledgement,
            RequestWithResponse
        }

        /// <summary>
        /// Test or live marker for a transmission. Unbekannt is what a new TransportDaten starts
        /// with, and GetTestIndicator writes it as an empty string, so a caller must replace it
        /// before a receipt request passes validation.
        /// </summary>
        public enum TestIndicatorType
        {
            /// <summary>
            /// Default value; the receipt parameter check rejects it, and the report-file builder
            /// overwrites it from the file name.
            /// </summary>
            Unbekannt,
            /// <summary>
            /// Written into the TransportHeader as the test URI ending in PROCESS.
            /// </summary>
            Testdaten,
            /// <summary>
            /// Written into the TransportHeader as the test URI ending in NONE, so live data
            /// carries the NONE test marker.
            /// </summary>
            Echtdaten
        }

        #endregion

        #region Allgemeine Methoden

        /// <summary>
        /// Maps the private scenario enum to its eXTra URI; the default branch returning an empty
        /// string is reached only by a value outside the two declared members.
        /// </summary>
        private string GetScenario(ScenarioType scenarioType)
        {
            switch (scenarioType)
            {
                case ScenarioType.RequestWithAcknowledgement: return "http://www.extra-standard.de/scenario/request-with-acknowledgement";
                case ScenarioType.RequestWithResponse: return "http://www.extra-standard.de/scenario/request-with-response";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Forward mapping from the compression enum to the URI written in the Algorithm id
        /// attribute; UNKNOWN or any other value gives an empty string. The overload below reverses
        /// this mapping when responses are read.
        /// </summary>
        private string GetCompression(DakotaConstant.Kompressionsverfahren kompressionsverfahren)
        {
            switch (kompressionsverfahren)
            {
                case DakotaConstant.Kompressionsverfahren.NONE: return "http://www.extra-standard.de/transforms/compression/NONE";
                case DakotaConstant.Kompressionsverfahren.ZIP: return "http://www.extra-standard.de/transforms/compression/ZIP";
                case DakotaConstant.Kompressionsverfahren.GZIP: return "http://www.extra-standard.de/transforms/compression/GZIP";
                case DakotaConstant.Kompressionsverfahren.JET: return "http://www.extra-standard.de/transforms/compression/JET";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Reverse mapping by case-insensitive suffix, so ".../compression/gzip" yields GZIP.
        /// Because each suffix starts with a slash, "/ZIP" cannot match a URI ending in "/GZIP" and
        /// the order of the tests does not matter. A null argument throws; the only caller passes
        /// an id already checked as non-blank by ResponsePackagePlugInsGueltig.
        /// </summary>
        private DakotaConstant.Kompressionsverfahren GetCompression(string kompressionsVerfahrenUri)
        {
            if (kompressionsVerfahrenUri.EndsWith("/NONE", StringComparison.OrdinalIgnoreCase)) return DakotaConstant.Kompressionsverfahren.NONE;
            if (kompressionsVerfahrenUri.EndsWith("/ZIP", StringComparison.OrdinalIgnoreCase)) return DakotaConstant.Kompressionsverfahren.ZIP;
            if (kompressionsVerfahrenUri.EndsWith("/GZIP", StringComparison.OrdinalIgnoreCase)) return DakotaConstant.Kompressionsverfahren.GZIP;
            if (kompressionsVerfahrenUri.EndsWith("/JET", StringComparison.OrdinalIgnoreCase)) return DakotaConstant.Kompressionsverfahren.JET;
            // Any URI whose last segment is none of the four names, including an empty string,
            // gives UNKNOWN.
            return DakotaConstant.Kompressionsverfahren.UNKNOWN;
        }

        /// <summary>
        /// Forward mapping from the encryption enum to its URI; PEM can be written here even though
        /// response validation accepts only NONE and PKCS7 in received packages.
        /// </summary>
        private string GetEncryption(EncryptionType encryptionType)
        {
            switch (encryptionType)
            {
                case EncryptionType.NONE: return "http://www.extra-standard.de/transforms/encryption/NONE";
                case EncryptionType.PKCS7: return "http://www.extra-standard.de/transforms/encryption/PKCS7";
                case EncryptionType.PEM: return "http://www.extra-standard.de/transforms/encryption/PEM";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Reverse mapping by case-insensitive suffix, used both to validate a received encryption
        /// algorithm and to fill ResponsePackage.Verschluesselungsverfahren; an unmatched URI gives
        /// UNKNOWN.
        /// </summary>
        private EncryptionType GetEncryption(string verschluesselungsVerfahrenUri)
        {
            if (verschluesselungsVerfahrenUri.EndsWith("/NONE", StringComparison.OrdinalIgnoreCase)) return EncryptionType.NONE;
            if (verschluesselungsVerfahrenUri.EndsWith("/PKCS7", StringComparison.OrdinalIgnoreCase)) return EncryptionType.PKCS7;
            if (verschluesselungsVerfahrenUri.EndsWith("/PEM", StringComparison.OrdinalIgnoreCase)) return EncryptionType.PEM;
            return EncryptionType.UNKNOWN;
        }

        /// <summary>
        /// Turns the caller-side test marker into the URI written in TransportHeader.TestIndicator;
        /// Unbekannt and any other value give an empty string.
        /// </summary>
        private string GetTestIndicator(TestIndicatorType testIndicatorType)
        {
            switch (testIndicatorType)
            {
                case TestIndicatorType.Testdaten: return "http://www.extra-standard.de/test/PROCESS";
                case TestIndicatorType.Echtdaten: return "http://www.extra-standard.de/test/NONE";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Builds a request id from a caller prefix and the current local time, for example "ABC"
        /// becomes "ABC-" followed by 21 digits.
        /// </summary>
        public string GetRequestId(string id)
        {
            // The format has 14 digits for year through second and 7 digits of fractional second,
            // so two calls within the same tick of the clock give the same id.
            return string.Format(DakotaConstant.FormatProvider, "{0}-{1:yyyyMMddHHmmssfffffff}", id, DateTime.Now);
        }

        #endregion

        #region Allgemeine Response Complex Types

        /// <summary>
        /// Prüft den Absender der Response.
        /// </summary>
        /// <param name="absender">zu prüfender Wert</param>
        /// <param name="err">wenn der Wert nicht gesetzt ist, dann wird ein Text als Fehlermeldung zurückgeliefert</param>
        /// <returns><b>true</b> wenn der Wert gesetzt ist, sonst <b>false</b></returns>
        private bool ResponseAbsenderGueltig(Absender absender, out string err)
        {
            // Set up front so that the success path hands back an empty message; callers test the
            // message with IsNullOrWhiteSpace.
            err = string.Empty;

            // A missing Sender element in the parsed response leaves Absender null.
            if (absender == null)
            {
                err = "Der Absender wurde nicht angegeben!";
                return false;
            }

            // Checks SenderId, the property filled by deserialization; the Id property is marked
            // XmlIgnore and stays null on parsed objects, which is why input validation and
            // response validation check different properties of the same class.
            if (string.IsNullOrWhiteSpace(absender.SenderId))
            {
                err = "Die Id des Absender wurde nicht angegeben!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prüft den Empfänger der Response.
        /// </summary>
        /// <param name="empfaenger">zu prüfender Wert</param>
        /// <param name="err">wenn der Wert nicht gesetzt ist, dann wird ein Text als Fehlermeldung zurückgeliefert</param>
        /// <returns><b>true</b> wenn der Wert gesetzt ist, sonst <b>false</b></returns>
        private bool ResponseEmpfaengerGueltig(Empfaenger empfaenger, out string err)
        {
            err = string.Empty;

            // A missing Receiver element leaves Empfaenger null.
            if (empfaenger == null)
            {
                err = "Der Empfänger wurde nicht angegeben!";
                return false;
            }

            // ReceiverId is the serialized property; Id is only the caller-side value and is never
            // read from XML.
            if (string.IsNullOrWhiteSpace(empfaenger.ReceiverId))
            {
                err = "Die Id des Empfängers wurde nicht angegeben!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prüft die ResponseDetails.
        /// </summary>
        /// <param name="responseDetails">zu prüfender Wert</param>
        /// <param name="err">wenn der Wert nicht gesetzt ist, dann wird ein Text als Fehlermeldung zurückgeliefert</param>
        /// <returns><b>true</b> wenn der Wert gesetzt ist, sonst <b>false</b></returns>
        private bool ResponseDetailsGueltig(ResponseDetails responseDetails, out string err)
        {
            // Checks in this order: the details object, its ResponseId object, then the nested
            // report; the first failure sets err and returns. Every path assigns err, either
            // directly or through the report check.
            if (responseDetails == null)
            {
                err = "Die Responsedetails wurden nicht angegeben!";
                return false;
            }

            // Only the presence of the ResponseID element is tested here; SetResponse* later reads
            // its Value.
            if (responseDetails.ResponseId == null)
            {
                err = "Die ResponseId der Responsedetails wurden nicht angegeben!";
                return false;
            }

            // The report check's message is passed through unchanged in err.
            if (!ReponseReportGueltig(responseDetails.Report, out err))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prüft die PlugIns eines Package der Response.
        /// </summary>
        /// <param name="plugIns">zu prüfender Wert</param>
        /// <param name="err">wenn der Wert nicht gesetzt ist, dann wird ein Text als Fehlermeldung zurückgeliefert</param>
        /// <returns><b>true</b> wenn der Wert gesetzt ist, sonst <b>false</b></returns>
        private bool ResponsePackagePlugInsGueltig(PlugIns plugIns, out string err)
        {
            // Validates the plug-ins of one package from a status query response; the checks run
            // from compression to encryption to data source, and the first failure wins.
            err = string.Empty;

            // Plug-ins without DataTransforms count as valid and nothing further is checked, not
            // even DataSource; SetResponseStatusabfrage then falls back to NONE for both
            // procedures.
            if (plugIns?.DataTransforms == null) return true;

            if (plugIns.DataTransforms.Compression == null)
            {
                err = "Die Compression des DataTransforms des PackagePlugIns wurde nicht angegeben!";
                return false;
            }

            if (plugIns.DataTransforms.Compression.Algorithmus == null)
            {
                err = "Der Algorithmus der Compression des DataTransforms des PackagePlugIns wurde nicht angegeben!";
                return false;
            }

            // The compression id must be non-blank but is not matched against the known URIs; an
            // unknown one later becomes Kompressionsverfahren.UNKNOWN.
            if (string.IsNullOrWhiteSpace(plugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId))
            {
                err = "Die Id des Algorithmus der Compression des DataTransforms des PackagePlugIns wurde nicht angegeben!";
                return false;
            }

            if (plugIns.DataTransforms.Encryption == null)
            {
                err = "Die Encryption des DataTransforms des PackagePlugIns wurde nicht angegeben!";
                return false;
            }

            if (plugIns.DataTransforms.Encryption.Algorithmus == null)
            {
                err = "Der Algorithmus der Encryption des DataTransforms des PackagePlugIns wurde nicht angegeben!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId))
            {
                err = "Die Id des Algorithmus der Encryption des DataTransforms des PackagePlugIns wurde nicht angegeben!";
                return false;
            }

            // Parses the already non-blank encryption URI; only NONE and PKCS7 are accepted, so a
            // package marked PEM or with an unrecognised URI fails here.
            EncryptionType verschluesselungsVerfahren = GetEncryption(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);
            if (verschluesselungsVerfahren != EncryptionType.NONE &&
               verschluesselungsVerfahren != EncryptionType.PKCS7)
            {
                // The message shows the value Helper.GetLastPartOfUrl returns for the algorithm id
                // rather than the full URI.
                err = string.Format(DakotaConstant.FormatProvider, "Der Algorithmus \"{0}\" der Encryption wird nicht unterstützt!", Helper.GetLastPartOfUrl(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId));
                return false;
            }

            // Data source and container are required whenever DataTransforms is present, because
            // SetResponseStatusabfrage derives the file name and sequence number from the
            // container name.
            if (plugIns.DataSource == null)
            {
                err = "Die DataSource des PackagePlugIns wurde nicht angegeben!";
                return false;

            }
            if (plugIns.DataSource.DataContainer == null)
            {
                err = "Der DataContainer des DataSource des PackagePlugIns wurde nicht angegeben!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(plugIns.DataSource.DataContainer.Name))
            {
                err = "Der Name im DataContainer des PackagePlugIns wurde nicht angegeben!";
                return false;
            }

            // At least eleven characters are needed because SetResponseStatusabfrage slices
            // characters 0 to 4 as the name prefix and 5 to 10 as the sequence number; for example
            // "TABCD000042" passes, "TABCD00004" is rejected.
            if (plugIns.DataSource.DataContainer.Name.Length < 11)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Name \"{0}\" im DataContainer des PackagePlugIns ist zu kurz!", plugIns.DataSource.DataContainer.Name);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prüft den Report einer Antwort.
        /// </summary>
        /// <param name="report">zu prüfender Wert</param>
        /// <param name="err">wenn der Wert nicht gesetzt ist, dann wird ein Text als Fehlermeldung zurückgeliefert</param>
        /// <returns><b>true</b> wenn der Wert gesetzt ist, sonst <b>false</b></returns>
        private static bool ReponseReportGueltig(eXTraDsrv.Report report, out string err)
        {
            // Static check of a response report: the highest weight must be non-blank, the flag
            // array must exist and hold at least one entry, and each flag needs a non-blank code
            // and text. Flag weights are not checked here; EnumFunctions.GetReportEnum converts
            // them later.
            err = string.Empty;

            if (report == null)
            {
                err = "Der Report wurde nicht angegeben!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(report.HighestWeight))
            {
                err = "Das HighestWeight zum Report ist leer!";
                return false;
            }

            if (report.ReportFlags == null)
            {
                err = "Die Flags zum Report wurden nicht angegeben!";
                return false;
            }

            // An empty Flag list is rejected even though the array object exists.
            if (report.ReportFlags.Length == 0)
            {
                err = "Die Flags zum Report sind leer!";
                return false;
            }

            // Stops at the first bad flag; the message counts from one, so a blank code in the
            // second flag reports "Der Code des 2.Flags".
            for (int i = 0; i < report.ReportFlags.Length; ++i)
            {
                ReportFlag reportFlag = report.ReportFlags[i];

                if (string.IsNullOrWhiteSpace(reportFlag.Code))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Code des {0}.Flags des Reports ist leer!", i + 1);
                    return false;
                }

                if (string.IsNullOrWhiteSpace(reportFlag.Text))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Text des {0}.Flags des Reports ist leer!", i + 1);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Prüfe die Transportdaten zum Versand von Dateien.
        /// </summary>
        /// <param name="transportDaten">Transportdaten der Nutzdatendatei</param>
        /// <param name="err">Text der bei einem Fehler zurückgeliefert wird</param>
        /// <returns>wenn alles korrekt ist, <b>true</b>, sonst <b>false</b></returns>
        private static bool TransportDatenSendenGueltig(TransportDaten transportDaten, out string err)
        {
            // Send-specific transport check: runs the common transport check first and then
            // requires the contact address object. Only the object is tested here; the address
            // text itself is checked on PaketDaten.
            if (!TransportDatenGueltig(transportDaten, out err))
                return false;

            // A new TransportDaten already holds an EmailAdresse, so this fails only when a caller
            // sets the property to null.
            if (transportDaten.KontaktEmailAdresse == null)
            {
                err = "Die Kontakt-E-Mail-Adresse wurde nicht übergeben!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Common transport check used by all three request builders: null object, request id,
        /// sender, receiver and software data, in that order with the first failure returned. The
        /// header setters depend on it, since they dereference Absender, Empfaenger and Application
        /// without their own null checks.
        /// </summary>
        private static bool TransportDatenGueltig(TransportDaten transportDaten, out string err)
        {
            if (transportDaten == null)
            {
                err = "Die Transportdaten wurden nicht übergeben!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(transportDaten.RequestId))
            {
                err = "Die Request-Id der Transportdaten ist leer!";
                return false;
            }

            // Sub-checks write their own message into err; this method just returns false.
            if (!AbsenderDatenGueltig(transportDaten.Absender, out err))
                return false;

            if (!EmpfaengerDatenGueltig(transportDaten.Empfaenger, out err))
                return false;

            if (!SoftwareInformationsDatenGueltig(transportDaten.Application, out err))
                return false;

            return true;
        }

        /// <summary>
        /// Checks the caller-side Id, which the header setters copy into the serialized SenderId;
        /// SenderId itself is not inspected on input.
        /// </summary>
        private static bool AbsenderDatenGueltig(Absender sender, out string err)
        {
            err = string.Empty;

            if (sender == null)
            {
                err = "Die Absenderdaten wurden nicht angegeben!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(sender.Id))
            {
                err = "Die Id des Absenders wurde nicht angegeben!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same rule for the receiver: Id is required, while the Name that is also copied into the
        /// header may be blank or null.
        /// </summary>
        private static bool EmpfaengerDatenGueltig(Empfaenger receiver, out string err)
        {
            err = string.Empty;

            if (receiver == null)
            {
                err = "Die Empfängerdaten wurden nicht angegeben!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(receiver.Id))
            {
                err = "Die Id des Empfängers wurde nicht angegeben!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Product and manufacturer are both required because the whole Application object is
        /// cloned into every request header.
        /// </summary>
        private static bool SoftwareInformationsDatenGueltig(Application application, out string err)
        {
            err = string.Empty;

            if (application == null)
            {
                err = "Die Daten zu der übermittelnden Software wurden nicht angegeben!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(application.Product))
            {
                err = "Der Produktname der übermittelnden Software wurde nicht angegeben!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(application.Manufacturer))
            {
                err = "Der Hersteller der übermittelnden Software wurde nicht angegeben!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts a parsed error report into Response.ResponseError. The readers set at most one
        /// of the two error objects, so in practice the flags come from only one source; when both
        /// were given, the eXTra-error flags come first.
        /// </summary>
        private static void SetResponseError(Response response,
            eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError)
        {
            // Normal responses pass two nulls and leave ResponseError null, which is how a caller
            // tells an error report from a regular answer.
            if (responseExtraError == null && responseXmlError == null) return;

            // The error kind and highest weight are fixed values here and are not derived from the
            // parsed flags.
            response.ResponseError = new ResponseError()
            {
                ErrorReason = Enumeration.eXTraErrorReason.SchemaFehler,
                ReportHighestWeight = Enumeration.eXTraReportType.ERROR,
                ReportFlags = [],
            };

            // A missing Report or flag list still leaves a ResponseError, just with an empty flag
            // list.
            if (responseExtraError?.Report?.ReportFlags != null)
            {
                foreach (Solratia.dakota.ReportFlag reportFlag in responseExtraError.Report.ReportFlags)
                {
                    ResponseReportFlags responseReportFlags = new ResponseReportFlags()
                    {
                        Weight = Enumeration.EnumFunctions.GetReportEnum(reportFlag.Weight),
                        Code = reportFlag.Code,
                        Text = reportFlag.Text,
                    };
                    response.ResponseError.ReportFlags.Add(responseReportFlags);
                }
            }

            // The XML-error type carries its flags directly rather than inside a Report element.
            if (responseXmlError?.ReportFlags != null)
            {
                foreach (Solratia.dakota.ReportFlag reportFlag in responseXmlError.ReportFlags)
                {
                    ResponseReportFlags responseReportFlags = new ResponseReportFlags()
                    {
                        Weight = Enumeration.EnumFunctions.GetReportEnum(reportFlag.Weight),
                        Code = reportFlag.Code,
                        Text = reportFlag.Text,
                    };
                    response.ResponseError.ReportFlags.Add(responseReportFlags);
                }
            }
        }

        /// <summary>
        /// Holt den DataContainer-Name der Datei.
        /// </summary>
        /// <param name="datei">Dateiname</param>
        /// <param name="dateifolgeNummer">Dateifolge-Nummer</param>
        /// <param name="err">Errortext, der im Fehlerfall zurückgeliefert wird.</param>
        /// <returns>der DataContainer-Name </returns>
        private static string GetDataContainerName(string datei, string dateifolgeNummer, out string err)
        {
            // Builds the DataContainer name as the first five characters of the file name in upper
            // case followed by the sequence number, for example "tabcd_x.dat" with "000042" gives
            // "TABCD000042", eleven characters, which matches the minimum the response side
            // requires.
            err = string.Empty;

            try
            {
                string dateiName = Path.GetFileName(datei);
                // The name must have more than five characters, so a bare "TABCD" fails here; the
                // directory part of the path is ignored.
                if (dateiName != null && dateiName.Length > 5)
                {
                    return dateiName[..5].ToUpper(CultureInfo.InvariantCulture) + dateifolgeNummer;
                }
                err = string.Format(DakotaConstant.FormatProvider, "Der DataContainer-Name der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, "Der Dateiname ist leer oder kürzer als 5 Zeichen.");
            }
            catch (Exception e)
            {
                // Any exception from the path handling is turned into the same message with the
                // exception text appended instead of the fixed reason.
                err = string.Format(DakotaConstant.FormatProvider, "Der DataContainer-Name der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, e.Message);
            }

            // Both failure paths return an empty name; callers must look at err to detect the
            // failure.
            return string.Empty;
        }

        #endregion

        #region Quittung

        /// <summary>
        /// Erzeuge eine Quittung.
        /// </summary>
        /// <param name="quittungen">Quittungen</param>
        /// <param name="quittung">erzeugte Quittung</param>
        private static void QuittungErzeugen(IEnumerable<QuittungsParameter> quittungen, out Quittung quittung)
        {
            // The receipt starts with an empty unnamed PropertySet, so the out value is never null
            // even when there are no entries.
            quittung = new Quittung()
            {
                PropertySet = new PropertySet()
            };

            // Collects one Value per receipt parameter in input order under the ResponseID
            // property, for example two parameters "R1" and "R2" give two Value elements in that
            // order.
            PropertySet propertySet = new PropertySet()
            {
                Name = "http://www.extra-standard.de/property/ResponseID",
                Values = new List<Value>()
            };

            foreach (QuittungsParameter quittungsParameter in quittungen)
            {
                Value value = new Value()
                {
                    Wert = quittungsParameter.ResponseId
                };
                propertySet.Values.Add(value);
            }

            // With no parameters the prepared set is dropped and the empty one stays in place;
            // QuittungsRequestErzeugen never reaches this case because its validation requires at
            // least one entry.
            if (propertySet.Values == null || (propertySet.Values?.Count ?? 0) <= 0)
                return;

            quittung.PropertySet = propertySet;
        }

        /// <summary>
        /// Erzeuge eine Quittungsanfrage.
        /// </summary>
        /// <param name="requestDatei">Name der zu erzeugenden Datei zum Anfordern der Quittung</param>
        /// <param name="quittungen">Quittungen</param>
        /// <param name="transportDaten">Transportdaten</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>false wenn ein Fehler auftritt, sonst true</returns>
        public bool QuittungsRequestErzeugen(string requestDatei, List<QuittungsParameter> quittungen, TransportDaten transportDaten, out string err)
        {
            // Order matters: validation guarantees the non-null fields the later steps
            // dereference, the header setter creates the root object through its out parameter,
            // and only then can the body setter fill it by ref.
            if (!QuittungsRequestParameterGueltig(quittungen, requestDatei, transportDaten, out string verzeichnis, out err)) return false;

            QuittungErzeugen(quittungen, out Quittung quittung);

            TransportHeaderDerQuittungSetzen(out eXTraRequestQuittung eXTraRequestQuittung, transportDaten);

            TransportBodyDerQuittungSetzen(ref eXTraRequestQuittung, quittung);

            // The namespace prefixes passed in come from the root type, so the file declares xsi,
            // xcpt, xplg, xreq and xmsg.
            if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestQuittung), eXTraRequestQuittung, out err, eXTraRequestQuittung.GetNameSpaces()))
            {
                // A failed write deletes the target file, so no partial request file remains.
                Helper.LoescheDatei(requestDatei);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prüfe die Parameter zur Erzeuguung einer Quittungsanfrage.
        /// </summary>
        /// <param name="requestDatei">Name der zu erzeugenden Datei zum Anfordern der Quittung</param>
        /// <param name="quittungen">Quittungen</param>
        /// <param name="transportDaten">Transportdaten</param>
        /// <param name="verzeichnis">ermitteltes Verzeichnis der zu erzeugenden Datei</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>false wenn ein Fehler auftritt, sonst true</returns>
        private bool QuittungsRequestParameterGueltig(List<QuittungsParameter> quittungen, string requestDatei, TransportDaten transportDaten,
                                                      out string verzeichnis, out string err)
        {
            // Checks the target path first, then the receipt list, then the transport data and
            // test marker. The target file need not exist but its directory must.
            verzeichnis = string.Empty;

            if (string.IsNullOrWhiteSpace(requestDatei))
            {
                err = "Der Pfadname der Antwortdatei wurde nicht angegeben!";
                return false;
            }

            // Helper.PathValid decides whether the name is usable before the directory is looked
            // at.
            if (!Helper.PathValid(requestDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider,
                    "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
                return false;
            }

            try
            {
                verzeichnis = Path.GetDirectoryName(requestDatei);
            }
            catch (Exception e)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Verzeichnisname der Antwortdatei \"{0}\" kann nicht ermittelt werden! {1}", requestDatei, e.Message);
                return false;
            }

            // A bare file name such as "q.xml" has an empty directory name and is rejected, so the
            // caller must pass a path with a directory part.
            if (string.IsNullOrWhiteSpace(verzeichnis) || !Directory.Exists(verzeichnis))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis der Antwortdatei \"{0}\" existiert nicht!", requestDatei);
                return false;
            }

            if (quittungen == null)
            {
                err = "Die Quittungen wurde nicht angegeben!";
                return false;
            }

            if (quittungen.Count == 0)
            {
                err = "Die Quittungen enthalten keine Einträge!";
                return false;
            }

            // Every receipt needs a non-blank response id; the message counts from one, so a blank
            // third entry reports "der 3. Quittung".
            for (int i = 0; i < quittungen.Count; ++i)
            {
                if (string.IsNullOrWhiteSpace(quittungen[i].ResponseId))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Response-ID der {0}. Quittung ist leer!", i + 1);
                    return false;
                }
            }

            // Runs the common transport check but not the send-specific one, so a contact address
            // is not required for receipts.
            if (!TransportDatenGueltig(transportDaten, out err)) return false;

            // Receipts take the test marker from TransportDaten as given, so the default Unbekannt
            // is rejected here; the report-file builder instead derives it from the file name and
            // the status query from the procedure.
            if (transportDaten.TestIndicator != eXTraDsrv.TestIndicatorType.Testdaten &&
                transportDaten.TestIndicator != eXTraDsrv.TestIndicatorType.Echtdaten)
            {
                err = "Der Testindicator wurde nicht angegeben!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Setze die TransportHeaderdatei zur Erzeugung einer Quittung.
        /// </summary>
        /// <param name="eXTraRequestQuittung">Xml-Anfrage der Quittung</param>
        /// <param name="transportDaten">Transportdaten</param>
        private void TransportHeaderDerQuittungSetzen(out eXTraRequestQuittung eXTraRequestQuittung, TransportDaten transportDaten)
        {
            // Creates the receipt request root with empty sender and receiver objects that are
            // filled just below; the profile is set explicitly to the same value its initializer
            // already holds.
            eXTraRequestQuittung = new eXTraRequestQuittung()
            {
                Profile = "http://www.extra-standard.de/profile/DEUEV/1.4",
                TransportHeader = new TransportHeader()
                {
                    Absender = new Absender(),
                    Empfaenger = new Empfaenger()
                }
            };

            eXTraRequestQuittung.TransportHeader.TestIndicator = GetTestIndicator(transportDaten.TestIndicator);

            // The caller-side Id becomes the serialized SenderID here; the same copy happens in
            // the other two header setters.
            eXTraRequestQuittung.TransportHeader.Absender.SenderId = transportDaten.Absender.Id;

            eXTraRequestQuittung.TransportHeader.Empfaenger.ReceiverId = transportDaten.Empfaenger.Id;

            // The receiver name is copied as given and may be null, in which case the serializer
            // leaves the Name element out.
            eXTraRequestQuittung.TransportHeader.Empfaenger.Name = transportDaten.Empfaenger.Name;

            // The timestamp uses the current local clock with a literal T and a literal trailing
            // ".0Z", for example "2000-01-02T03:04:05.0Z" shape. The Application is cloned so that
            // later changes to the caller's object do not alter the built request. The data type
            // marks this request as a confirmation of receipt.
            eXTraRequestQuittung.TransportHeader.RequestDetailsTransport = new RequestDetails() // Vorbelegung
            {
                RequestId = new RequestResponseId()
                {
                    Value = transportDaten.RequestId
                },
                TimeStamp = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
                Application = (Application)transportDaten.Application.Clone(),
                Procedure = "http://www.extra-standard.de/procedures/DEUEV",
                DataType = "http://www.extra-standard.de/datatypes/ConfirmationOfReceipt",
                Scenario = GetScenario(ScenarioType.RequestWithAcknowledgement),
            };
        }

        /// <summary>
        /// Setze den TransportBody zur Erzeugung einer Quittung.
        /// </summary>
        /// <param name="eXTraRequestQuittung">Xml-Anfrage der Quittung</param>
        /// <param name="quittung">Quittung</param>
        private static void TransportBodyDerQuittungSetzen(ref eXTraRequestQuittung eXTraRequestQuittung, Quittung quittung)
        {
            // Wraps the receipt's PropertySet in Data, ElementSequence and ConfirmationOfReceipt.
            // Only the PropertySet reference is carried over; the Quittung object's own root
            // attributes are not part of the request, and ConfirmationOfReceipt writes its own
            // version attribute.
            eXTraRequestQuittung.TransportBodyQuittung = new TransportBodyQuittung()
            {
                DataQuittung = new DataQuittung()
                {
                    ElementSequenceQuittung = new ElementSequenceQuittung()
                    {
                        ConfirmationOfReceipt = new ConfirmationOfReceipt()
                        {
                            PropertySet = quittung.PropertySet
                        }
                    }
                }
            };
        }

        #endregion

        #region Meldedatei Request

        /// <summary>
        /// Erstellt eXTra-Meldedateien.
        /// </summary>
        /// <param name="paketDaten">Pakedaten des Pakets </param>
        /// <param name="transportDaten">Transportdaten für den Versand</param>
        /// <param name="requestDatei">Name der Datei, die für den Versand genutzt werden soll</param>
        /// <param name="err">Fehlertext, der im Fehlerfall zurückgeliefert wird.</param>
        /// <returns>false wenn ein Fehler auftritt, sonst true</returns>
        public bool MeldeDateiRequestErzeugen(PaketDaten paketDaten, TransportDaten transportDaten, string requestDatei, out string err)
        {
            // Validation comes first so that the file name, sequence number, transform data and
            // contact address can be used below without further checks.
            if (!MeldeParameterGueltig(paketDaten, transportDaten, requestDatei, out err)) return false;

            // Used only to print a one-based package number in the message, so the text always
            // says the first package.
            int paketnr = 0;
            // The file name is read again from the path; PaketDatenGueltig has already rejected
            // blank names, so the check below repeats that rule.
            string dateiName = Path.GetFileName(paketDaten.VerschluesselteNutzdatenDatei);
            if (string.IsNullOrWhiteSpace(dateiName))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" des {1}. Pakets kann nicht ermittelt werden!",
                                    paketDaten.VerschluesselteNutzdatenDatei, paketnr + 1);
                return false;
            }

            // The first letter of the encrypted file name sets the test marker,
            // case-insensitively: "T" gives Testdaten and "E" gives Echtdaten. PaketDatenGueltig
            // already requires one of these letters, so one branch always runs. The value is
            // written into the caller's TransportDaten object, which therefore changes as a side
            // effect.
            if (dateiName.StartsWith("T", StringComparison.OrdinalIgnoreCase))
            {
                transportDaten.TestIndicator = TestIndicatorType.Testdaten;
            }
            else if (dateiName.StartsWith("E", StringComparison.OrdinalIgnoreCase))
            {
                transportDaten.TestIndicator = TestIndicatorType.Echtdaten;
            }

            // Builds the root object and header; the data type marks it as a Sofortmeldung.
            TransportHeaderDerMeldeDateiSetzen(out eXTraRequestSenden eXTraRequestSenden, transportDaten);

            // Adds transforms, contact address and data source; fails if the file's creation time
            // or container name cannot be obtained.
            if (!TransportPluginsDerMeldeDateiSetzen(ref eXTraRequestSenden, paketDaten, out err)) return false;

            // Reads the whole encrypted file into memory and embeds it as Base64 text.
            if (!TransportBodyDerMeldeDateiSetzen(ref eXTraRequestSenden, paketDaten.VerschluesselteNutzdatenDatei, out err)) return false;

            // Writing failure deletes the target file, as in the other builders.
            if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestSenden), eXTraRequestSenden, out err, eXTraRequestSenden.GetNameSpaces()))
            {
                Helper.LoescheDatei(requestDatei);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prüfe die übergebenen Parameter zur Versendung von Meldedateien.
        /// </summary>
        /// <param name="paketDaten">Pakedaten des Pakets </param>
        /// <param name="transportDaten">Transportdaten für den Versand</param>
        /// <param name="requestDatei">Name der Datei, die für den Versand genutzt werden soll</param>
        /// <param name="err">Fehlertext, der im Fehlerfall zurückgeliefert wird.</param>
        /// <returns>wenn alles korrekt ist, <b>true</b>, sonst <b>false</b></returns>
        private bool MeldeParameterGueltig(PaketDaten paketDaten, TransportDaten transportDaten, string requestDatei, out string err)
        {
            // Checks package data first, then the send-specific transport data, then the target
            // path; the first failing check's message is returned.
            if (!PaketDatenGueltig(paketDaten, out err))
                return false;

            if (!TransportDatenSendenGueltig(transportDaten, out err))
                return false;

            if (string.IsNullOrWhiteSpace(requestDatei))
            {
                err = "Die Antwortdatei wurde nicht angegeben!";
                return false;
            }

            if (!Helper.PathValid(requestDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider,
                    "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates one package. Every message hard-codes package number 1. Checks run in order:
        /// file, name, sequence number, request id, transforms, sender, receiver, contact address,
        /// character set.
        /// </summary>
        private bool PaketDatenGueltig(PaketDaten paketDaten, out string err)
        {
            if (paketDaten == null)
            {
                err = "Die Paketdaten wurden nicht angegeben!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(paketDaten.VerschluesselteNutzdatenDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Im {0}. Paket wurde die Nutzdatendatei nicht angegeben!", 1);
                return false;
            }

            // The encrypted file must already exist, because its creation time and content are
            // read later.
            if (!File.Exists(paketDaten.VerschluesselteNutzdatenDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" des {1}. Pakets existiert nicht!",
                                    paketDaten.VerschluesselteNutzdatenDatei, 1);
                return false;
            }

            string dateiName = Path.GetFileName(paketDaten.VerschluesselteNutzdatenDatei);
            if (string.IsNullOrWhiteSpace(dateiName))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" des {1}. Pakets kann nicht ermittelt werden!",
                                    paketDaten.VerschluesselteNutzdatenDatei, 1);
                return false;
            }

            // The file name must start with "T" or "E" in either case; MeldeDateiRequestErzeugen
            // relies on this to set the test marker.
            if (!dateiName.StartsWith("T", StringComparison.OrdinalIgnoreCase) &&
                !dateiName.StartsWith("E", StringComparison.OrdinalIgnoreCase))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" des {1}. Pakets muss mit \"E\" oder \"T\" beginnen!",
                                    paketDaten.VerschluesselteNutzdatenDatei, 1);
                return false;
            }

            if (string.IsNullOrWhiteSpace(paketDaten.DateifolgeNummer))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Im {0}. Paket wurde die Dateifolgenummer nicht angegeben!", 1);
                return false;
            }

            // Exactly six characters with leading zeros, for example "000042" passes, "42" and
            // "0000042" fail on length.
            if (paketDaten.DateifolgeNummer.Length != 6)
            {
                err = string.Format(DakotaConstant.FormatProvider,
                        "Die Dateifolgenummer \"{0}\" des {1}. Paket ist nicht zulässig! Die Dateifolgenummer muss eine {2}-stellige Ganzzahl mit führenden Nullen sein!",
                        paketDaten.DateifolgeNummer, 1, 6);
                return false;
            }

            // The six characters must parse as an integer of at least 1, so "000000" and "-00001"
            // are rejected; "ABCDEF" fails to parse.
            if (!int.TryParse(paketDaten.DateifolgeNummer, out int dateifolge) || dateifolge < 1)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Dateifolgenummer \"{0}\" des {1}. Paket ist kein Zahl! Die Dateifolgenummer muss eine {2}-stellige Ganzzahl mit führenden Nullen sein!",
                                    paketDaten.DateifolgeNummer, 1, 6);
                return false;
            }

            if (string.IsNullOrWhiteSpace(paketDaten.RequestId))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Request-ID des {0}. Pakets ist leer!", 1);
                return false;
            }

            // Kompression and Verschluesselung are not created by the PaketDaten constructor, so a
            // caller must set both.
            if (paketDaten.Kompression == null)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Im {0}. Paket wurden die Kompressionsdaten nicht angegeben!", 1);
                return false;
            }

            if (paketDaten.Verschluesselung == null)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Im {0}. Paket wurden die Verschlüsselungsdaten nicht angegeben!", 1);
                return false;
            }

            // Only UNKNOWN is rejected here; the chosen procedure is later mapped to its URI by
            // GetEncryption.
            if (paketDaten.Verschluesselung.VerschlueselungsVerfahren == EncryptionType.UNKNOWN)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Im {0}. Paket wurden das Verschlüsselungsverfahren nicht angegeben!", 1);
                return false;
            }

            // The inner message is kept and prefixed with the package number.
            if (!AbsenderDatenGueltig(paketDaten.Absender, out err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Absenderdaten des {0}. Pakets sind nicht gültig! {1}", 1, err);
                return false;
            }

            if (!EmpfaengerDatenGueltig(paketDaten.Empfaenger, out err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Empfängerdaten des {0}. Pakets sind nicht gültig! {1}", 1, err);
                return false;
            }

            // The constructor creates an address object, so this fails only when a caller sets it
            // to null; the address text itself is checked next and ends up in the SenderContact
            // endpoint.
            if (paketDaten.KontaktEmailAdresse == null)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Beim {0}. Paket wurde die Kontakt-E-Mail-Adresse nicht angegeben!", 1);
                return false;
            }

            if (string.IsNullOrWhiteSpace(paketDaten.KontaktEmailAdresse.Adresse))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Kontakt-E-Mail-Adresse des {0}. Pakets ist leer!", 1);
                return false;
            }

            // The constructor presets "I7", so a blank value here comes from a caller overriding
            // it.
            if (string.IsNullOrWhiteSpace(paketDaten.Encoding))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Zeichensatz des {0}. Pakets ist leer!", 1);
                return false;
            }

            // Accepts only the names of four members of the character-set enum, compared
            // case-insensitively, for example "utf8" matches UTF8 and "i7" matches I7; the
            // accepted value is written unchanged into the DataContainer encoding attribute.
            if (string.Compare(paketDaten.Encoding, DakotaConstant.ZeichensatzAufragssatzdatei.I7.ToString(), StringComparison.OrdinalIgnoreCase) != 0 &&
                string.Compare(paketDaten.Encoding, DakotaConstant.ZeichensatzAufragssatzdatei.I8.ToString(), StringComparison.OrdinalIgnoreCase) != 0 &&
                string.Compare(paketDaten.Encoding, DakotaConstant.ZeichensatzAufragssatzdatei.ILATIN1.ToString(), StringComparison.OrdinalIgnoreCase) != 0 &&
                string.Compare(paketDaten.Encoding, DakotaConstant.ZeichensatzAufragssatzdatei.UTF8.ToString(), StringComparison.OrdinalIgnoreCase) != 0)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Zeichensatz \"{0}\" des {1}. Pakets ist nicht zulässig!", paketDaten.Encoding, 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Setze die TransportHeaderdatei zum Versand von Meldedateien.
        /// </summary>
        /// <param name="eXTraRequestSenden">Xml zu versendende Datei</param>
        /// <param name="transportDaten">Transportdaten</param>
        private void TransportHeaderDerMeldeDateiSetzen(out eXTraRequestSenden eXTraRequestSenden, TransportDaten transportDaten)
        {
            // Creates the report-file request root; the sender and receiver are filled from
            // TransportDaten, not from the PaketDaten copies that PaketDatenGueltig also
            // validated.
            eXTraRequestSenden = new eXTraRequestSenden()
            {
                Profile = "http://www.extra-standard.de/profile/DEUEV/1.4",
                TransportHeader = new TransportHeader()
                {
                    Absender = new Absender(),
                    Empfaenger = new Empfaenger()
                }
            };

            // By now MeldeDateiRequestErzeugen has set the marker from the file name, so the URI
            // is never empty here.
            eXTraRequestSenden.TransportHeader.TestIndicator = GetTestIndicator(transportDaten.TestIndicator);

            eXTraRequestSenden.TransportHeader.Absender.SenderId = transportDaten.Absender.Id;

            eXTraRequestSenden.TransportHeader.Empfaenger.ReceiverId = transportDaten.Empfaenger.Id;

            eXTraRequestSenden.TransportHeader.Empfaenger.Name = transportDaten.Empfaenger.Name;

            // Same header details as the receipt request except for the Sofortmeldung data type;
            // the clone keeps the request independent of later edits to the caller's Application.
            eXTraRequestSenden.TransportHeader.RequestDetailsTransport = new RequestDetails() // Vorbelegung
            {
                RequestId = new RequestResponseId()
                {
                    Value = transportDaten.RequestId
                },
                TimeStamp = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
                Application = (Application)transportDaten.Application.Clone(),
                Procedure = "http://www.extra-standard.de/procedures/DEUEV",
                DataType = "http://www.extra-standard.de/datatypes/Sofortmeldung",
                Scenario = GetScenario(ScenarioType.RequestWithAcknowledgement),
            };
        }

        /// <summary>
        /// Setze die PlugIndatei zum Versand von Meldedateien.
        /// </summary>
        /// <param name="eXTraRequestSenden">Xml zu versendende Datei</param>
        /// <param name="paketDaten">Paketdaten der zu versendenden Datei</param>
        /// <param name="err">Fehlerausgabe falls diese Auftritt</param>
        /// <returns>liefert <b>false</b> wenn ein Fehler auftritt sonst <b>true</b></returns>
        private bool TransportPluginsDerMeldeDateiSetzen(ref eXTraRequestSenden eXTraRequestSenden, PaketDaten paketDaten, out string err)
        {
            // Builds the plug-ins: the compression element records the size before transformation
            // as InputData, the encryption element records the size after transformation as
            // OutputData. The order attributes come from the class defaults, 1 for compression and
            // 2 for encryption. Sizes are written as plain decimal strings, for example 1048576
            // becomes "1048576".
            eXTraRequestSenden.TransportPlugIns = new PlugIns()
            {
                DataTransforms = new DataTransforms()
                {
                    Compression = new eXTraDsrv.Compression()
                    {
                        Algorithmus = new Algorithmus()
                        {
                            AlgorithmusId = GetCompression(paketDaten.Kompression.KompressionsVerfahren)
                        },
                        InputData = new ByteInfo()
                        {
                            Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", paketDaten.Kompression.DateiGroesseVorTransformation)
                        },
                    },
                    Encryption = new eXTraDsrv.Encryption()
                    {
                        Algorithmus = new Algorithmus()
                        {
                            AlgorithmusId = GetEncryption(paketDaten.Verschluesselung.VerschlueselungsVerfahren)
                        },
                        OutputData = new ByteInfo()
                        {
                            Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", paketDaten.Verschluesselung.DateiGroesseNachTransformation)
                        },
                    },
                },
                Contacts = new Contacts()
                {
                    SenderContact = new SenderContact()
                    {
                        ContactEndpoint = new ContactEndpoint()
                        {
                            EmailAdresse = paketDaten.KontaktEmailAdresse.Adresse,
                        }
                    }
                }
            };


            // The file's creation time is read from the file system and written as the container's
            // created attribute.
            DateTime datum;
            try
            {
                var fileInfo = new FileInfo(paketDaten.VerschluesselteNutzdatenDatei);
                datum = fileInfo.CreationTime;
            }
            catch (Exception e)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht gelesen werden! {1}", paketDaten.VerschluesselteNutzdatenDatei, e.Message);
                return false;
            }

            // The container type is FILE, its name is built from the file name and sequence
            // number, and its encoding is the validated character set name.
            eXTraRequestSenden.TransportPlugIns.DataSource = new eXTraDsrv.DataSource()
            {
                DataContainer = new DataContainer()
                {
                    Type = "http://www.extra-standard.de/container/FILE",
                    Name = GetDataContainerName(paketDaten.VerschluesselteNutzdatenDatei, paketDaten.DateifolgeNummer, out err),
                    Erzeugt = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ssZ}", datum),
                    Encoding = paketDaten.Encoding,
                },
            };

            // A non-blank err means the name could not be built; the DataSource stays assigned
            // with an empty name, but the caller stops before anything is written.
            if (!string.IsNullOrWhiteSpace(err)) return false;

            return true;
        }

        /// <summary>
        /// Setze die Nutzdaten der Datei.
        /// </summary>
        /// <param name="eXTraRequestSenden">Xml zu versendende Datei</param>
        /// <param name="xmlDatei">Datei, deren Inhalt als Nutzdaten übertragen wird</param>
        /// <param name="err">der im Fehlerfall zurückgeliefert Text</param>
        /// <returns>liefert <b>false</b> wenn ein Fehler auftritt sonst <b>true</b></returns>
        private bool TransportBodyDerMeldeDateiSetzen(ref eXTraRequestSenden eXTraRequestSenden, string xmlDatei, out string err)
        {
            // Helper.FileToByteArray loads the whole file; its failure message is passed on
            // directly.
            if (!Helper.FileToByteArray(xmlDatei, out byte[] daten, out err)) return false;

            string base64CharSequence = string.Empty;
            try
            {
                // Only a SolratiaException from the conversion is caught and turned into err; the
                // test after the try then stops before the body is assigned.
                base64CharSequence = Common.Base64.ToBase64(daten);
            }
            catch (Common.SolratiaException e)
            {
                err = e.Message;
            }
            if (!string.IsNullOrWhiteSpace(err)) return false;

            // The body is replaced as a whole, holding the Base64 text as its only content.
            eXTraRequestSenden.TransportBody = new TransportBody()
            {
                Data = new Data()
                {
                    Base64CharSequence = base64CharSequence
                }
            };
            return true;
        }

        #endregion

        #region Statusabfrage

        /// <summary>
        /// Erzeuge die Statusabfrage-Datei.
        /// </summary>
        /// <param name="responseId">Response-ID der anzufordernden Rückläufe; z.B. <b>*</b> oder <b>ABCDEF</b></param>
        /// <param name="verfahren">anzufordernde Verfahren; z.B. <b>KLP6</b></param>
        /// <param name="transportDaten">Attribute des Wrapper, wie z.B. Absender und Empfänger</param>
        /// <param name="requestDatei">Datei in die die Informationen geschrieben werden</param>
        /// <param name="err">Fehlertext der bei Problemen zurückgeliefert wird</param>
        /// <returns>true wenn die Datei erfolgreich erzeugt wurde, sonst false</returns>
        public bool StatusabfrageRequestErzeugen(string requestDatei, string responseId, string verfahren, int maximaleAnzahlAbzurufenderPackages, TransportDaten transportDaten, out string err)
        {
            // Validation runs before the query is built, because StatusabfrageSetzen and the
            // header setter read responseId and verfahren without checks.
            if (!StatusParameterGueltig(responseId, verfahren, maximaleAnzahlAbzurufenderPackages, transportDaten, requestDatei, out err)) return false;

            // The query object is built separately and then copied into the body by reference.
            StatusabfrageSetzen(out Statusabfrage statusabfrage, responseId, verfahren, maximaleAnzahlAbzurufenderPackages);

            // The header takes its test marker from verfahren, not from
            // TransportDaten.TestIndicator.
            TransportHeaderDerStatusabfrageSetzen(out eXTraRequestStatusabfrage eXTraRequestStatusabfrage, verfahren, transportDaten);

            TransportBodyDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage, statusabfrage);

            // On a failed write the target file is deleted.
            if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestStatusabfrage), eXTraRequestStatusabfrage, out err, eXTraRequestStatusabfrage.GetNameSpaces()))
            {
                Helper.LoescheDatei(requestDatei);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prüfe die Parameter zur Erzeugung der Statusabfrage-Datei.
        /// </summary>
        /// <param name="responseId">Response-ID der anzufordernden Rückläufe; z.B. <b>*</b> oder <b>ABCDEF</b></param>
        /// <param name="verfahren">anzufordernde Verfahren; z.B. <b>KLP6</b></param>
        /// <param name="transportDaten">Attribute des Wrapper, wie z.B. Absender und Empfänger</param>
        /// <param name="requestDatei">Datei in die die Informationen geschrieben werden</param>
        /// <param name="err">Fehlertext der bei Problemen zurückgeliefert wird</param>
        /// <returns>liefert <b>false</b> wenn ein Fehler auftritt sonst <b>true</b></returns>
        private bool StatusParameterGueltig(string responseId, string verfahren, int maximaleAnzahlAbzurufenderPackages,
                                            TransportDaten transportDaten, string requestDatei, out string err)
        {
            // Response id and procedure are checked first, then transport data, the target path
            // and finally the package limit.
            if (!StatusabfrageParameterGueltig(responseId, verfahren, out err)) return false;

            if (!TransportDatenGueltig(transportDaten, out err))
                return false;

            if (string.IsNullOrWhiteSpace(requestDatei))
            {
                err = "Die Antwortdatei wurde nicht angegeben!";
                return false;
            }

            if (!Helper.PathValid(requestDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider,
                    "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
                return false;
            }

            // The limit must be at least 1; it is written as its decimal text into
            // MaximumPackages.
            if (maximaleAnzahlAbzurufenderPackages < 1)
            {
                err = "Die maximale Anzahl abzurufender Rückmeldungen muss größer als \"0\" sein!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Setze die TransportHeaderdatei zur Erzeuguung einer Statusabfrage.
        /// </summary>
        /// <param name="eXTraRequestStatusabfrage">Xml-Anfrage der Statusabfrage</param>
        /// <param name="verfahren">anzufordernde Verfahren</param>
        /// <param name="transportDaten">Transportdaten</param>
        private void TransportHeaderDerStatusabfrageSetzen(out eXTraRequestStatusabfrage eXTraRequestStatusabfrage, string verfahren, TransportDaten transportDaten)
        {
            // Creates the status query root with the same profile and empty sender and receiver
            // objects as the other builders.
            eXTraRequestStatusabfrage = new eXTraRequestStatusabfrage()
            {
                Profile = "http://www.extra-standard.de/profile/DEUEV/1.4",
                TransportHeader = new TransportHeader()
                {
                    Absender = new Absender(),
                    Empfaenger = new Empfaenger()
                }
            };

            // A procedure starting with "T" in either case marks test data, anything else live
            // data; for example "T*" gives Testdaten while "E*" or "KLP6" give Echtdaten.
            eXTraRequestStatusabfrage.TransportHeader.TestIndicator = GetTestIndicator(verfahren.StartsWith("T", StringComparison.OrdinalIgnoreCase) ? TestIndicatorType.Testdaten : TestIndicatorType.Echtdaten);

            eXTraRequestStatusabfrage.TransportHeader.Absender.SenderId = transportDaten.Absender.Id;

            eXTraRequestStatusabfrage.TransportHeader.Empfaenger.ReceiverId = transportDaten.Empfaenger.Id;

            eXTraRequestStatusabfrage.TransportHeader.Empfaenger.Name = transportDaten.Empfaenger.Name;

            // The data type marks a data request and the scenario is request-with-response, the
            // only place the second scenario value is used.
            eXTraRequestStatusabfrage.TransportHeader.RequestDetailsTransport = new RequestDetails() // Vorbelegung
            {
                RequestId = new RequestResponseId()
                {
                    Value = transportDaten.RequestId
                },
                TimeStamp = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
                Application = (Application)transportDaten.Application.Clone(),
                Procedure = "http://www.extra-standard.de/procedures/DEUEV",
                DataType = "http://www.extra-standard.de/datatypes/DataRequest",
                Scenario = GetScenario(ScenarioType.RequestWithResponse),
            };
        }


        /// <summary>
        /// Setze die Transportbodydatei zur Erzeuguung einer Statusabfrage.
        /// </summary>
        /// <param name="eXTraRequestStatusabfrage">Xml-Anfrage der Statusabfrage</param>
        /// <param name="statusabfrage">Anfrage</param>
        private void TransportBodyDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage eXTraRequestStatusabfrage, Statusabfrage statusabfrage)
        {
            // Nests Data, ElementSequence and DataRequest around the query; only Query and
            // MaximumPackages are taken over, the Statusabfrage object's own version and schema
            // attributes are not.
            eXTraRequestStatusabfrage.TransportBodyStatusabfrage = new TransportBodyStatusabfrage()
            {
                DataStatusabfrage = new DataStatusabfrage()
                {
                    DataRequestStatusabfrage = new DataRequestStatusabfrage()
                    {
                        DataRequestQuery = new DataRequestQuery()
                        {
                            Query = statusabfrage.Query,
                            MaximumPackages = statusabfrage.MaximumPackages
                        }
                    }
                }
            };
        }
        #endregion

        #region Lese Quittungsanforderung
        /// <summary>
        /// Lese die Quittungsantwort.
        /// </summary>
        /// <param name="datei">zu lesende Datei</param>
        /// <param name="response">ermittelte Informationen</param>
        /// <param name="err">Fehlertext der bei Problemen zurückgeliefert wird</param>
        /// <returns>true wenn die Datei erfolgreich gelesen wurde, sonst false</returns>
        public bool LeseQuittungsResponse(string datei, out Response response, out string err)
        {
            // response is null on every failure path and is only set at the end.
            response = null;

            if (!File.Exists(datei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
                return false;
            }

            // Helper.GetFileLength signals problems through err, which is tested before the length
            // value is used.
            long length = Helper.GetFileLength(datei, out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            // A zero-byte file is rejected before any XML parsing.
            if (length == 0)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
                return false;
            }

            object obj;

            // Decides whether the file is an error report; if that decision itself fails, its
            // message is returned.
            bool fehlerBericht = Xml.ResponseIstEinFehlerbericht(datei, out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            eXTraResponseExtraError responseExtraErrorInfo = null;
            eXTraResponseXmlError responseXmlErrorInfo = null;
            eXTraResponseQuittung quittungResponse = null;

            if (fehlerBericht)
            {
                // An error report is first read as an eXTra error; if that fails, the XML-error
                // type is tried, and if that fails too, the message from the second attempt is
                // returned.
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseExtraError), out obj, out err))
                {
                    if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseXmlError), out obj, out err))
                    {
                        return false;
                    }
                    else
                    {
                        responseXmlErrorInfo = (eXTraResponseXmlError)obj;
                    }
                }
                else
                {
                    responseExtraErrorInfo = (eXTraResponseExtraError)obj;
                }
            }
            else
            {
                // A regular answer must deserialize as the receipt response type; there is no
                // fallback.
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseQuittung), out obj, out err))
                {
                    return false;
                }
                else
                {
                    quittungResponse = (eXTraResponseQuittung)obj;
                }
            }

            // The validation message is prefixed with a general "invalid file" text.
            if (!ReponseQuittungGueltig(quittungResponse, responseExtraErrorInfo, responseXmlErrorInfo, out err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei ist ungültig! {0}", err);
                return false;
            }

            // Only one of the three objects is non-null at this point, which decides what the
            // Response contains.
            SetResponseQuittung(quittungResponse, responseExtraErrorInfo, responseXmlErrorInfo, out response);

            return true;
        }

        /// <summary>
        /// Prüft die Antwort der Quittungsanforderungsdatei.
        /// </summary>
        /// <param name="quittungResponse">die zu prüfende Response, aber auch eine Fehlerdatei ist möglich</param>
        /// <param name="err">Fehlertext der bei Problemen zurückgeliefert wird</param>
        /// <returns>Liefert true wenn die Datei in Ordnung ist, sonst false</returns>
        private bool ReponseQuittungGueltig(eXTraResponseQuittung quittungResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out string err)
        {
            // Error reports pass without further checks; only a regular receipt response has its
            // sender, receiver and response details verified.
            err = string.Empty;

            if (quittungResponse == null && responseExtraError == null && responseXmlError == null)
            {
                err = "Der Response wurde nicht angegeben.";
                return false;
            }

            if (quittungResponse != null)
            {
                // A regular response must carry sender id, receiver id, a ResponseID and a
                // complete report; SetResponseQuittung relies on all of these.
                if (!ResponseAbsenderGueltig(quittungResponse.TransportHeader.Absender, out err))
                    return false;

                if (!ResponseEmpfaengerGueltig(quittungResponse.TransportHeader.Empfaenger, out err))
                    return false;

                if (!ResponseDetailsGueltig(quittungResponse.TransportHeader.ResponseDetailsTransport, out err))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Setzt den Quittungs Response.
        /// </summary>
        /// <param name="quittungResponse">die zum setzende Response, aber auch eine Fehlerdatei ist möglich</param>
        /// <param name="response">allgemeiner Response, der aus der Quttung gesetzt wird</param>
        private void SetResponseQuittung(eXTraResponseQuittung quittungResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out Response response)
        {
            // Flattens the parsed receipt answer. For an error report only ResponseError is
            // filled; for a regular answer ResponseError stays null and Packages is never set.
            response = null;

            if (quittungResponse == null && responseExtraError == null && responseXmlError == null) return;

            response = new Response();
            SetResponseError(response, responseExtraError, responseXmlError);

            // Error reports end here with ids and flags unset.
            if (quittungResponse == null) return;

            response.RequestId = quittungResponse.TransportHeader.RequestDetailsTransport.RequestId.Value;
            response.ResponseId = quittungResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
            response.AbsenderId = quittungResponse.TransportHeader.Absender.SenderId;
            response.EmpfaengerId = quittungResponse.TransportHeader.Empfaenger.ReceiverId;
            // A blank or missing receiver name becomes an empty string, so the result never holds
            // null for it.
            response.EmpfaengerName = string.IsNullOrWhiteSpace(quittungResponse.TransportHeader.Empfaenger.Name) ? string.Empty : quittungResponse.TransportHeader.Empfaenger.Name;


            // The highest weight string is converted with EnumFunctions.GetReportEnum;
            // ReponseQuittungGueltig has already required it to be non-blank and the flag array to
            // be non-empty, so the loop below has entries.
            response.ReportHighestWeight = Enumeration.EnumFunctions.GetReportEnum(quittungResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
            response.ReportFlags = [];
            foreach (ReportFlag reportFlag in quittungResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
            {
                var responseReportFlags = new ResponseReportFlags()
                {
                    Weight = Enumeration.EnumFunctions.GetReportEnum(reportFlag.Weight),
                    Code = reportFlag.Code,
                    Text = reportFlag.Text,
                };
                response.ReportFlags.Add(responseReportFlags);
            }
        }

        #endregion

        #region Lese Meldedateiübermittlung

        /// <summary>
        /// Lese die Meldedateiübermittlung.
        /// </summary>
        /// <param name="datei">zu lesende Datei</param>
        /// <param name="response">ermittelte Informationen</param>
        /// <param name="err">Fehlertext der bei Problemen zurückgeliefert wird</param>
        /// <returns>true wenn die Datei erfolgreich gelesen wurde, sonst false</returns>
        public bool LeseMeldeDateiResponse(string datei, out Response response, out string err)
        {
            // Same reading sequence as LeseQuittungsResponse but with the report-file response
            // type; response stays null on failure.
            response = null;

            if (!File.Exists(datei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
                return false;
            }

            // Length errors are reported through err, then an empty file is rejected.
            long length = Helper.GetFileLength(datei, out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            if (length == 0)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
                return false;
            }

            object obj;

            // The error-report decision selects between the two error types and the report-file
            // response type below.
            bool fehlerBericht = Xml.ResponseIstEinFehlerbericht(datei, out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            eXTraResponseExtraError responseExtraErrorInfo = null;
            eXTraResponseXmlError responseXmlErrorInfo = null;
            eXTraResponseSenden responseSenden = null;

            if (fehlerBericht)
            {
                // Tries the eXTra error type first, then the XML-error type; the second attempt's
                // message is returned if both fail.
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseExtraError), out obj, out err))
                {
                    if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseXmlError), out obj, out err))
                    {
                        return false;
                    }
                    else
                    {
                        responseXmlErrorInfo = (eXTraResponseXmlError)obj;
                    }
                }
                else
                {
                    responseExtraErrorInfo = (eXTraResponseExtraError)obj;
                }
            }
            else
            {
                // A regular answer must deserialize as eXTraResponseSenden.
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseSenden), out obj, out err))
                {
                    return false;
                }
                else
                {
                    responseSenden = (eXTraResponseSenden)obj;
                }
            }

            // The validation message is prefixed with the general invalid-file text.
            if (!ReponseSendenGueltig(responseSenden, responseExtraErrorInfo, responseXmlErrorInfo, out err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei ist ungültig! {0}", err);
                return false;
            }

            SetResponseSenden(responseSenden, responseExtraErrorInfo, responseXmlErrorInfo, out response);

            return true;
        }

        /// <summary>
        /// Prüft die Antwort der Meldedateiübermittlungsdatei.
        /// </summary>
        /// <param name="sendenResponse">die zu prüfende Response, aber auch eine Fehlerdatei ist möglich</param>
        /// <param name="err">Fehlertext der bei Problemen zurückgeliefert wird</param>
        /// <returns>Liefert true wenn die Datei in Ordnung ist, sonst false</returns>
        private bool ReponseSendenGueltig(eXTraResponseSenden sendenResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out string err)
        {
            // Beyond the header checks, every package in the response needs its own sender,
            // receiver and response details; package plug-ins are not checked for report-file
            // answers.
            err = string.Empty;

            if (sendenResponse == null && responseExtraError == null && responseXmlError == null)
            {
                err = "Der Response wurde nicht angegeben.";
                return false;
            }

            if (sendenResponse != null)
            {
                if (!ResponseAbsenderGueltig(sendenResponse.TransportHeader.Absender, out err))
                    return false;

                if (!ResponseEmpfaengerGueltig(sendenResponse.TransportHeader.Empfaenger, out err))
                    return false;

                if (!ResponseDetailsGueltig(sendenResponse.TransportHeader.ResponseDetailsTransport, out err))
                    return false;

                // The package loop reports the failing package by its one-based position, for
                // example "Das 2. Package ist nicht gültig!" followed by the inner message.
                for (int i = 0; i < sendenResponse.Packages.Count; ++i)
                {
                    PackageResponse package = sendenResponse.Packages[i];

                    if (!ResponseAbsenderGueltig(package.PackageHeader.Absender, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }

                    if (!ResponseEmpfaengerGueltig(package.PackageHeader.Empfaenger, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }

                    if (!ResponseDetailsGueltig(package.PackageHeader.ResponseDetails, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Setzt den Sendenresponse.
        /// </summary>
        /// <param name="sendenResponse">die zum setzende Response, aber auch eine Fehlerdatei ist möglich</param>
        /// <param name="response">allgemeiner Response, der aus der Antwortdatei gesetzt wird</param>
        private void SetResponseSenden(eXTraResponseSenden sendenResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out Response response)
        {
            // For a regular answer the result is built from the transport header alone, with
            // exactly one package.
            response = null;

            if (sendenResponse == null && responseExtraError == null && responseXmlError == null) return;

            response = new Response();
            SetResponseError(response, responseExtraError, responseXmlError);

            if (sendenResponse == null) return;

            // Starts the result's own package list; the parsed packages are not copied into it.
            response.Packages = [];
            response.RequestId = sendenResponse.TransportHeader.RequestDetailsTransport.RequestId.Value;
            response.ResponseId = sendenResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
            response.AbsenderId = sendenResponse.TransportHeader.Absender.SenderId;
            response.EmpfaengerId = sendenResponse.TransportHeader.Empfaenger.ReceiverId;
            response.EmpfaengerName = string.IsNullOrWhiteSpace(sendenResponse.TransportHeader.Empfaenger.Name) ? string.Empty : sendenResponse.TransportHeader.Empfaenger.Name;

            response.ReportHighestWeight = Enumeration.EnumFunctions.GetReportEnum(sendenResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
            // The header flags are copied into the top-level list and, separately below, into the
            // single package, so both lists hold distinct objects with equal contents.
            response.ReportFlags = [];
            foreach (ReportFlag reportFlag in sendenResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
            {
                var responseReportFlags = new ResponseReportFlags()
                {
                    Weight = Enumeration.EnumFunctions.GetReportEnum(reportFlag.Weight),
                    Code = reportFlag.Code,
                    Text = reportFlag.Text,
                };
                response.ReportFlags.Add(responseReportFlags);
            }

            // The parsed response's package list is replaced by an empty list on the input object.
            sendenResponse.Packages = [];
            // The single package repeats the transport header's ids and highest weight, carries no
            // payload (empty Base64 text) and is numbered 1.
            var package = new ResponsePackage()
            {
                PackageNummer = 1,
                RequestId = sendenResponse.TransportHeader.RequestDetailsTransport.RequestId.Value,
                ResponseId = sendenResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Value,
                AbsenderId = sendenResponse.TransportHeader.Absender.SenderId,
                EmpfaengerId = sendenResponse.TransportHeader.Empfaenger.ReceiverId,
                ReportHighestWeight = Enumeration.EnumFunctions.GetReportEnum(sendenResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight),
                ReportFlags = [],
                Base64CharSequence = string.Empty,
            };

            foreach (ReportFlag reportFlag in sendenResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
            {
                var responseReportFlags = new ResponseReportFlags()
                {
                    Weight = Enumeration.EnumFunctions.GetReportEnum(reportFlag.Weight),
                    Code = reportFlag.Code,
                    Text = reportFlag.Text,
                };
                package.ReportFlags.Add(responseReportFlags);
            }
            // Response.Packages therefore always holds exactly one entry for a regular report-file
            // answer.
            response.Packages.Add(package);
        }

        #endregion

        #region Lese Statusabfrageresponse

        /// <summary>
        /// Lese die Statusabfrageantwort.
        /// </summary>
        /// <param name="datei">zu lesende Datei</param>
        /// <param name="response">ermittelte Informationen</param>
        /// <param name="err">Fehlertext der bei Problemen zurückgeliefert wird</param>
        /// <returns>true wenn die Datei erfolgreich gelesen wurde, sonst false</returns>
        public bool LeseStatusabfrageResponse(string datei, out Response response, out string err)
        {
            // Same reading sequence as the other two readers, with the status query response type.
            response = null;

            if (!File.Exists(datei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
                return false;
            }

            long length = Helper.GetFileLength(datei, out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            if (length == 0)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
                return false;
            }

            object obj;

            // The error-report decision selects between the two error types and the status
            // response type.
            bool fehlerBericht = Xml.ResponseIstEinFehlerbericht(datei, out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            eXTraResponseExtraError responseExtraErrorInfo = null;
            eXTraResponseXmlError responseXmlErrorInfo = null;
            eXTraResponseStatusabfrage statusabfrageResponse = null;

            if (fehlerBericht)
            {
                // Here the fallback to the XML-error type returns directly on failure; the result
                // is the same as in the other readers.
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseExtraError), out obj, out err))
                {
                    if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseXmlError), out obj, out err)) return false;
                    responseXmlErrorInfo = (eXTraResponseXmlError)obj;
                }
                else
                {
                    responseExtraErrorInfo = (eXTraResponseExtraError)obj;
                }
            }
            else
            {
                // A regular answer must deserialize as eXTraResponseStatusabfrage.
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseStatusabfrage), out obj, out err))
                {
                    return false;
                }
                else
                {
                    statusabfrageResponse = (eXTraResponseStatusabfrage)obj;
                }
            }

            // The validation message is prefixed with the general invalid-file text.
            if (!ReponseStatusabfrageGueltig(statusabfrageResponse, responseExtraErrorInfo, responseXmlErrorInfo, out err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei ist ungültig! {0}", err);
                return false;
            }

            SetResponseStatusabfrage(statusabfrageResponse, responseExtraErrorInfo, responseXmlErrorInfo, out response);

            return true;
        }

        /// <summary>
        /// Prüft die Antwort der Statusabfragedatei.
        /// </summary>
        /// <param name="statusabfrageResponse">die zu prüfende Response, aber auch eine Fehlerdatei ist möglich</param>
        /// <param name="err">Fehlertext der bei Problemen zurückgeliefert wird</param>
        /// <returns>Liefert true wenn die Datei in Ordnung ist, sonst false</returns>
        private bool ReponseStatusabfrageGueltig(eXTraResponseStatusabfrage statusabfrageResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out string err)
        {
            // Like the report-file check, plus a plug-in check for every package; that plug-in
            // check guarantees the container name length and algorithm ids
            // SetResponseStatusabfrage reads when transforms are present.
            err = string.Empty;

            if (statusabfrageResponse == null && responseExtraError == null && responseXmlError == null)
            {
                err = "Der Response wurde nicht angegeben.";
                return false;
            }

            if (statusabfrageResponse != null)
            {
                if (!ResponseAbsenderGueltig(statusabfrageResponse.TransportHeader.Absender, out err))
                    return false;

                if (!ResponseEmpfaengerGueltig(statusabfrageResponse.TransportHeader.Empfaenger, out err))
                    return false;

                if (!ResponseDetailsGueltig(statusabfrageResponse.TransportHeader.ResponseDetailsTransport, out err))
                    return false;

                // Packages are checked in order and the first failure is reported with its
                // one-based position.
                for (int i = 0; i < statusabfrageResponse.Packages.Count; ++i)
                {
                    PackageResponse package = statusabfrageResponse.Packages[i];

                    if (!ResponseAbsenderGueltig(package.PackageHeader.Absender, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }

                    if (!ResponseEmpfaengerGueltig(package.PackageHeader.Empfaenger, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }

                    if (!ResponseDetailsGueltig(package.PackageHeader.ResponseDetails, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }

                    // Adds the transform and data-source rules for this response type.
                    if (!ResponsePackagePlugInsGueltig(package.PackagePlugIns, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Setzt den Statusabfragerespone.
        /// </summary>
        /// <param name="statusabfrageResponse">die zum setzende Response, aber auch eine Fehlerdatei ist möglich</param>
        /// <param name="response">allgemeiner Response, der aus der Antwortdatei gesetzt wird</param>
        private void SetResponseStatusabfrage(eXTraResponseStatusabfrage statusabfrageResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out Response response)
        {
            // Flattens a status query answer into Response, producing one ResponsePackage per
            // parsed package in document order.
            response = null;

            if (statusabfrageResponse == null && responseExtraError == null && responseXmlError == null) return;

            response = new Response();
            SetResponseError(response, responseExtraError, responseXmlError);

            // Error reports end here with only ResponseError set.
            if (statusabfrageResponse == null) return;

            response.Packages = [];
            response.RequestId = statusabfrageResponse.TransportHeader.RequestDetailsTransport.RequestId.Value;
            response.ResponseId = statusabfrageResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
            response.AbsenderId = statusabfrageResponse.TransportHeader.Absender.SenderId;
            response.EmpfaengerId = statusabfrageResponse.TransportHeader.Empfaenger.ReceiverId;
            response.EmpfaengerName = string.IsNullOrWhiteSpace(statusabfrageResponse.TransportHeader.Empfaenger.Name) ? string.Empty : statusabfrageResponse.TransportHeader.Empfaenger.Name;

            // Top-level report data comes from the transport header, package report data from each
            // package header.
            response.ReportHighestWeight = Enumeration.EnumFunctions.GetReportEnum(statusabfrageResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
            response.ReportFlags = [];
            foreach (ReportFlag reportFlag in statusabfrageResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
            {
                var responseReportFlags = new ResponseReportFlags()
                {
                    Weight = Enumeration.EnumFunctions.GetReportEnum(reportFlag.Weight),
                    Code = reportFlag.Code,
                    Text = reportFlag.Text,
                };
                response.ReportFlags.Add(responseReportFlags);
            }

            // Packages are numbered from 1 in the order they appear in the file.
            for (int i = 0; i < statusabfrageResponse.Packages.Count; ++i)
            {
                PackageResponse package = statusabfrageResponse.Packages[i];
                // The package-level ids and report are read from the package header; the encoding
                // is taken from the container when present and is null otherwise.
                var responsePackage = new ResponsePackage()
                {
                    PackageNummer = i + 1,
                    RequestId = package.PackageHeader.RequestDetails.RequestId.Value,
                    ResponseId = package.PackageHeader.ResponseDetails.ResponseId.Value,
                    AbsenderId = package.PackageHeader.Absender.SenderId,
                    EmpfaengerId = package.PackageHeader.Empfaenger.ReceiverId,
                    EmpfaengerName = string.IsNullOrWhiteSpace(package.PackageHeader.Empfaenger.Name) ? string.Empty : package.PackageHeader.Empfaenger.Name,
                    ReportHighestWeight = Enumeration.EnumFunctions.GetReportEnum(package.PackageHeader.ResponseDetails.Report.HighestWeight),
                    ReportFlags = [],
                    Encoding = package.PackagePlugIns?.DataSource?.DataContainer?.Encoding,
                };
                // ReponseStatusabfrageGueltig has already required each package report to have at
                // least one flag.
                foreach (ReportFlag reportFlag in package.PackageHeader.ResponseDetails.Report.ReportFlags)
                {
                    var responseReportFlags = new ResponseReportFlags()
                    {
                        Weight = Enumeration.EnumFunctions.GetReportEnum(reportFlag.Weight),
                        Code = reportFlag.Code,
                        Text = reportFlag.Text,
                    };
                    responsePackage.ReportFlags.Add(responseReportFlags);
                }

                // Starts empty and takes the payload only if it is non-blank, so a missing body
                // gives an empty string rather than null.
                responsePackage.Base64CharSequence = string.Empty;
                if (!string.IsNullOrWhiteSpace(package.PackageBody?.Data?.Base64CharSequence))
                {
                    responsePackage.Base64CharSequence = package.PackageBody.Data.Base64CharSequence;
                }

                // With a container name of at least eleven characters the file name is the first
                // five characters plus the three-digit package number, and the sequence number is
                // characters 5 to 10. For example "TABCD000042" in the second package gives
                // DateiName "TABCD002" and DateifolgeNummer "000042".
                if (!string.IsNullOrWhiteSpace(package.PackagePlugIns?.DataSource?.DataContainer?.Name) && package.PackagePlugIns.DataSource.DataContainer.Name.Length >= 11)
                {
                    responsePackage.DateiName = string.Format(DakotaConstant.FormatProvider, "{0}{1:000}", package.PackagePlugIns.DataSource.DataContainer.Name[0..5], i + 1);
                    responsePackage.DateifolgeNummer = package.PackagePlugIns.DataSource.DataContainer.Name[5..11];
                    // Without DataTransforms both procedures default to NONE; with them the
                    // algorithm URIs, already checked as non-blank, are parsed back into enums.
                    responsePackage.Kompressionsverfahren = package.PackagePlugIns.DataTransforms == null ? DakotaConstant.Kompressionsverfahren.NONE : GetCompression(package.PackagePlugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId);
                    responsePackage.Verschluesselungsverfahren = package.PackagePlugIns.DataTransforms == null ? EncryptionType.NONE : GetEncryption(package.PackagePlugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);
                }
                else
                {
                    // Without a usable container name both procedures are NONE and DateiName and
                    // DateifolgeNummer stay null.
                    responsePackage.Kompressionsverfahren = DakotaConstant.Kompressionsverfahren.NONE;
                    responsePackage.Verschluesselungsverfahren = EncryptionType.NONE;
                }
                // Each package is added after its flags, payload and transform data are set.
                response.Packages.Add(responsePackage);
            }
        }

        #endregion

        #region Allgemeine Statusabrage-Methoden

        /// <summary>
        /// Prüfe die Parameter Response-ID und Verfahren der Statusabfrage.
        /// </summary>
        /// <param name="responseId">Response-ID der anzufordernden Rückläufe; z.B. <b>*</b> oder <b>ABCDEF</b></param>
        /// <param name="verfahren">anzufordernde Verfahren; z.B. <b>KLP6</b></param>
        /// <param name="err">Fehlertext der bei Problemen zurückgeliefert wird</param>
        /// <returns>true wenn Response-ID und Verfahren korrekt sind, sonst false</returns>
        private bool StatusabfrageParameterGueltig(string responseId, string verfahren, out string err)
        {
            // The response id must be non-blank; "*" asks for all answers, any other value for one
            // specific id.
            err = string.Empty;
            if (string.IsNullOrWhiteSpace(responseId))
            {
                err = "Die Response-ID wurde nicht angegeben!";
                return false;
            }

            if (string.Compare(responseId, "*", StringComparison.OrdinalIgnoreCase) == 0 && responseId.Length != 1)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Response-ID \"{0}\" ist ungültig!", responseId);
                return false;
            }

            // The procedure must be non-blank before the length rules below are applied.
            if (string.IsNullOrWhiteSpace(verfahren))
            {
                err = "Das Verfahren wurde nicht angegeben!";
                return false;
            }

            if (string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (verfahren.Length != 2)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Das Verfahren \"{0}\" ist ungültig!", verfahren);
                    return false;
                }
            }

            // The effective rule: the procedure is either "T*" or "E*" in either case, or exactly
            // four characters; for example "t*" and "KLP6" pass, "KLP" and "TKLP6" fail.
            if (string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) != 0 &&
                string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) != 0 &&
                verfahren.Length != 4)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Verfahren \"{0}\" ist ungültig!", verfahren);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Setze die Statusabfrage.
        /// </summary>
        /// <param name="responseId">Response-ID der anzufordernden Rückläufe; z.B. <b>*</b> oder <b>ABCDEF</b></param>
        /// <param name="verfahren">anzufordernde Verfahren; z.B. <b>KLP6</b></param>
        private void StatusabfrageSetzen(out Statusabfrage statusabfrage, string responseId, string verfahren, int maximaleAnzahlAbzurufenderPackages)
        {
            // The package limit is written with int.ToString; validation has already ensured it is
            // at least 1, so the text is a plain positive number.
            statusabfrage = new Statusabfrage()
            {
                Query = new Query()
                {
                    Argumente = []
                },
                MaximumPackages = new MaximumPackages()
                {
                    MaximaleAnzahlPackages = maximaleAnzahlAbzurufenderPackages.ToString()
                }
            };

            // One argument on the ResponseID property is always added: an equality test for a
            // specific id, or a greater-or-equal test against "1" for the wildcard "*".
            Argument argument;
            if (string.Compare(responseId, "*", StringComparison.OrdinalIgnoreCase) != 0)
            {
                // The inner braces only group the assignments; they do not change behaviour.
                argument = new Argument();
                {
                    argument.PropertyId = "http://www.extra-standard.de/property/ResponseID";
                    argument.PropertyValueGleich = new PropertyValue()
                    {
                        Wert = responseId
                    };
                }
            }
            else
            {
                // The wildcard becomes a GE element with value "1", so the query covers response
                // ids from 1 upward.
                argument = new Argument();
                {
                    argument.PropertyId = "http://www.extra-standard.de/property/ResponseID";
                    argument.PropertyValueGroesserGleich = new PropertyValue()
                    {
                        Wert = "1"
                    };
                }
            }
            statusabfrage.Query.Argumente.Add(argument);

            // For "T*" or "E*" the query ends with the single ResponseID argument and no procedure
            // filter.
            if (string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return;
            }

            // Otherwise a second argument filters by procedure, using the procedure without its
            // first character in upper case; for example "Tabc" becomes "ABC".
            argument = new Argument()
            {
                PropertyId = "http://www.extra-standard.de/property/Procedure",
                PropertyValueGleich = new PropertyValue()
                {
                    Wert = verfahren[1..].ToUpper(CultureInfo.InvariantCulture)
                }
            };
            statusabfrage.Query.Argumente.Add(argument);
        }
        #endregion

        #region Klassenstruktur

        #region Allgemeine Complex Types

        /// <summary>
        /// Informationen zu den Absender.
        /// </summary>
        [Serializable]
        public class Absender
        {
            /// <summary>
            /// SenderId is the value written to and read from the SenderID element; Id is caller
            /// input that the header setters copy into SenderId and is never serialized.
            /// </summary>
            [XmlElement("SenderID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public string SenderId { get; set; }

            /// <summary>
            /// Input validation checks this property, response validation checks SenderId.
            /// </summary>
            [XmlIgnore]
            public string Id { get; set; }
        }

        /// <summary>
        /// Informationen über den verwendeten Algorithmus.
        /// </summary>
        [Serializable]
        public class Algorithmus
        {
            /// <summary>
            /// Holds the full algorithm URI as the id attribute; GetCompression and GetEncryption
            /// convert between it and the enums.
            /// </summary>
            [XmlAttribute("id")]
            public string AlgorithmusId { get; set; }

        }

        /// <summary>
        /// Informationen zur übermittelnden Software.
        /// </summary>
        [Serializable]
        public class Application : ICloneable
        {
            /// <summary>
            /// Product and Manufacturer are both required by SoftwareInformationsDatenGueltig
            /// before any request is built.
            /// </summary>
            [XmlElement("Product")]
            public string Product { get; set; }

            [XmlElement("Manufacturer")]
            public string Manufacturer { get; set; }

            /// <summary>
            /// MemberwiseClone gives a new object with the same two string values, which the header
            /// setters place in each request so that the caller's object is not shared.
            /// </summary>
            public object Clone()
            {
                return MemberwiseClone();
            }
        }

        /// <summary>
        /// Informationen zur Anzahl der Bytes.
        /// </summary>
        [Serializable]
        public class ByteInfo
        {
            /// <summary>
            /// Anzahl der Bytes vor/nach der Transfomation.
            /// </summary>
            [XmlAttribute("bytes")]
            public string Bytes { get; set; }
        }

        /// <summary>
        /// die am PlugIn ausgeführten Kompressionstransformationen.
        /// </summary>
        [Serializable]
        public class Compression
        {
            /// <summary>
            /// Compression details written into the plug-ins element; on sending only InputData is
            /// filled, so OutputData is omitted from the XML.
            /// </summary>
            [XmlElement("Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public eXTraDsrv.Algorithmus Algorithmus { get; set; }

            [XmlElement("InputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo InputData { get; set; }

            /// <summary>
            /// On sending this stays null and the serializer writes no OutputData element for
            /// compression.
            /// </summary>
            [XmlElement("OutputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo OutputData { get; set; }

            /// <summary>
            /// Reihenfolge in der die Kompression durchgeführt wird.
            /// </summary>
            [XmlAttribute("order")]
            public string Reihenfolge { get; set; } = "1";
        }

        /// <summary>
        /// Sender contact endpoint definition.
        /// </summary>
        [Serializable]
        public class ContactEndpoint
        {
            /// <summary>
            /// Endpoint Type.
            /// </summary>
            [XmlAttribute("type")]
            public string Version { get; set; } = "SMTP";

            /// <summary>
            /// E-Mail address of the recipient.
            /// </summary>
            [XmlText]
            public string EmailAdresse { get; set; } = "SMTP";
        }

        /// <summary>
        /// Die Kontaktinformation eines Senders.
        /// </summary>
        [Serializable]
        public class Contacts
        {
            /// <summary>
            /// Contacts version attribute defaults to "1.0"; the only child is the sender contact.
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.0";

            /// <summary>
            /// Holds the endpoint whose text is the package's contact address.
            /// </summary>
            [XmlElement("SenderContact", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public SenderContact SenderContact { get; set; }
        }

        /// <summary>
        /// Transportiertes Datenobjekt in Base64.
        /// </summary>
        [Serializable]
        public class Data
        {
            /// <summary>
            /// CharSequence im Base64-Format.
            /// </summary>
            [XmlElement("Base64CharSequence")]
            public string Base64CharSequence { get; set; }
        }

        /// <summary>
        /// Informationen zu den Attributen der gelieferten Datei.
        /// </summary>
        [Serializable]
        public class DataSource
        {
            /// <summary>
            /// Data source version attribute defaults to "1.0".
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.0";

            /// <summary>
            /// The container carries the name from which received packages get their file name and
            /// sequence number.
            /// </summary>
            [XmlElement("DataContainer", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public DataContainer DataContainer { get; set; }
        }

        /// <summary>
        /// Informationen zum Container.
        /// </summary>
        [Serializable]
        public class DataContainer
        {
            /// <summary>
            /// The four container attributes: type URI, creation time, character set name and the
            /// container name.
            /// </summary>
            [XmlAttribute("type")]
            public string Type { get; set; }

            /// <summary>
            /// On sending this is the encrypted file's creation time in the yyyy-MM-ddTHH:mm:ss
            /// form with a literal Z.
            /// </summary>
            [XmlAttribute("created")]
            public string Erzeugt { get; set; }

            [XmlAttribute("encoding")]
            public string Encoding { get; set; }

            /// <summary>
            /// On sending this is five upper-case file-name characters plus the six-digit sequence
            /// number.
            /// </summary>
            [XmlAttribute("name")]
            public string Name { get; set; }
        }

        /// <summary>
        /// Information der am PlugIn ausgeführten Transformationen.
        /// </summary>
        [Serializable]
        public class DataTransforms
        {
            /// <summary>
            /// The transforms element carries version "1.2" by default.
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.2";

            /// <summary>
            /// Both transforms are required in a received package once DataTransforms is present.
            /// </summary>
            [XmlElement("Compression", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public eXTraDsrv.Compression Compression { get; set; }

            [XmlElement("Encryption", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public eXTraDsrv.Encryption Encryption { get; set; }
        }

        /// <summary>
        /// Infomation der Empfänger eines Response.
        /// </summary>
        [Serializable]
        public class Empfaenger
        {
            /// <summary>
            /// ReceiverId is the serialized value; Id is caller input copied into it by the header
            /// setters.
            /// </summary>
            [XmlElement("ReceiverID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public string ReceiverId { get; set; }

            /// <summary>
            /// Checked by EmpfaengerDatenGueltig, never written to XML.
            /// </summary>
            [XmlIgnore]
            public string Id { get; set; }

            /// <summary>
            /// Optional: copied from caller input on requests and normalised to an empty string
            /// when responses are read.
            /// </summary>
            [XmlElement("Name")]
            public string Name { get; set; }
        }

        /// <summary>
        /// die am PlugIn ausgeführten Verschlüsselungstransformationen.
        /// </summary>
        [Serializable]
        public class Encryption
        {
            /// <summary>
            /// Encryption details; on sending only OutputData is filled, with the size after
            /// transformation.
            /// </summary>
            [XmlElement("Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public eXTraDsrv.Algorithmus Algorithmus { get; set; }

            /// <summary>
            /// On sending this stays null and is left out of the XML.
            /// </summary>
            [XmlElement("InputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo InputData { get; set; }

            [XmlElement("OutputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo OutputData { get; set; }

            /// <summary>
            /// Reihenfolge in der die Verschlüsselung durchgeführt wird.
            /// </summary>
            [XmlAttribute("order")]
            public string Reihenfolge { get; set; } = "2";
        }

        /// <summary>
        /// die am PlugIn ausgeführten Kompressionstransformationen.
        /// </summary>
        public class Kompression : Tranformation
        {
            /// <summary>
            /// Welches Kompressionsverfahren benutzt wurde.
            /// </summary>
            public DakotaConstant.Kompressionsverfahren KompressionsVerfahren { get; set; }
        }

        /// <summary>
        /// Vom Kommunikationspartner angeforderte PackageHeader-Form.
        /// </summary>
        [Serializable]
        public class PackageHeader
        {
            /// <summary>
            /// Header of one package inside a response; read only, never built by this code.
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.0";

            /// <summary>
            /// The package's test marker is deserialized but not copied into the result.
            /// </summary>
            [XmlElement("TestIndicator", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public string TestIndicator { get; set; }

            [XmlElement("Sender", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Absender Absender { get; set; }

            [XmlElement("Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Empfaenger Empfaenger { get; set; }

            [XmlElement("RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public RequestDetails RequestDetails { get; set; }

            /// <summary>
            /// Its ResponseID and report are required by ReponseSendenGueltig and
            /// ReponseStatusabfrageGueltig.
            /// </summary>
            [XmlElement("ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public ResponseDetails ResponseDetails { get; set; }
        }

        /// <summary>
        /// Nutzdaten eines Package.
        /// </summary>
        [Serializable]
        public class PackageBody
        {
            /// <summary>
            /// Package body version attribute defaults to "1.0".
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.0";

            /// <summary>
            /// Holds the package payload as Base64 text.
            /// </summary>
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Data Data { get; set; }
        }

        /// <summary>
        /// Informationen der Package-Header-Informationen eines Requests.
        /// </summary>
        public class PaketDaten
        {
            /// <summary>
            /// Vorbelegung der Felder.
            /// </summary>
            public PaketDaten()
            {
                // Presets sender, receiver and contact address objects and the character set "I7",
                // which is one of the accepted names; Kompression and Verschluesselung remain null
                // until the caller sets them.
                Absender = new Absender();
                Empfaenger = new Empfaenger();
                KontaktEmailAdresse = new EmailAdresse();
                Encoding = "I7";
            }

            /// <summary>
            /// Path of the already encrypted file. Its name must start with "T" or "E" and have
            /// more than five characters; the content is sent in full as Base64.
            /// </summary>
            public string VerschluesselteNutzdatenDatei { get; set; }

            /// <summary>
            /// Six characters with leading zeros, value at least 1; appended to the container name.
            /// </summary>
            public string DateifolgeNummer { get; set; }

            /// <summary>
            /// Supplies the compression procedure and the size before transformation.
            /// </summary>
            public eXTraDsrv.Kompression Kompression { get; set; }

            /// <summary>
            /// Supplies the encryption procedure, which must not be UNKNOWN, and the size after
            /// transformation.
            /// </summary>
            public eXTraDsrv.Verschluesselung Verschluesselung { get; set; }

            /// <summary>
            /// Identifikationsschlüssel der Anfrage.
            /// </summary>
            public string RequestId { get; set; }

            /// <summary>
            /// Validated by PaketDatenGueltig, while the request header is filled from
            /// TransportDaten.Absender.
            /// </summary>
            public Absender Absender { get; set; }

            public Empfaenger Empfaenger { get; set; }

            /// <summary>
            /// The address text must be non-blank; it becomes the SenderContact endpoint.
            /// </summary>
            public EmailAdresse KontaktEmailAdresse { get; set; }

            /// <summary>
            /// Accepted values are the names of four character-set enum members in any case.
            /// </summary>
            public string Encoding { get; set; }
        }

        /// <summary>
        /// Informationen des PlugIn eines Request.
        /// </summary>
        [Serializable]
        public class PlugIns
        {
            /// <summary>
            /// Shared plug-in layout for sent requests and received packages; on sending all three
            /// parts are set, on receiving any of them may be missing.
            /// </summary>
            [XmlElement("Contacts", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public eXTraDsrv.Contacts Contacts { get; set; }

            [XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public eXTraDsrv.DataTransforms DataTransforms { get; set; }

            /// <summary>
            /// Required in a received package only when DataTransforms is present.
            /// </summary>
            [XmlElement("DataSource", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public eXTraDsrv.DataSource DataSource { get; set; }
        }

        /// <summary>
        /// Report einer Rückantwort.
        /// </summary>
        public class Report
        {
            /// <summary>
            /// The highest weight as text; converted with EnumFunctions.GetReportEnum when a
            /// response is flattened.
            /// </summary>
            [XmlAttribute("highestWeight")]
            public string HighestWeight { get; set; }

            /// <summary>
            /// Repeated Flag elements without a wrapper element; validation requires at least one.
            /// </summary>
            [XmlElement("Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public ReportFlag[] ReportFlags { get; set; }
        }

        /// <summary>
        /// ReportFlag einer Antwort.
        /// </summary>
        public class ReportFlag
        {
            /// <summary>
            /// Weight as text; code and text must both be non-blank.
            /// </summary>
            [XmlAttribute("weight")]
            public string Weight { get; set; }

            [XmlElement("Code")]
            public string Code { get; set; }

            [XmlElement("Text")]
            public string Text { get; set; }
        }

        /// <summary>
        /// Informationen der Requeqst-Informationen eines Requests.
        /// </summary>
        [Serializable]
        public class RequestDetails
        {
            /// <summary>
            /// XmlSerializer requires an Order value on every serialized member once one member has
            /// it, so all six elements here carry one and the XmlIgnore property is exempt.
            /// </summary>
            [XmlElement("RequestID", Order = 1)]
            public RequestResponseId RequestId { get; set; }

            /// <summary>
            /// ReqId is not written; the identifier belongs inside RequestID.
            /// </summary>
            [XmlIgnore]
            public string ReqId { get; set; }

            /// <summary>
            /// Filled on sending from the current local time.
            /// </summary>
            [XmlElement("TimeStamp", Order = 2)]
            public string TimeStamp { get; set; }

            /// <summary>
            /// A clone of the caller's Application, in the components namespace.
            /// </summary>
            [XmlElement("Application", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 3)]
            public Application Application { get; set; }

            /// <summary>
            /// The header setters always write the DEUEV procedure URI.
            /// </summary>
            [XmlElement("Procedure", Order = 4)]
            public string Procedure { get; set; }

            /// <summary>
            /// Differs per request kind: confirmation of receipt, Sofortmeldung or data request.
            /// </summary>
            [XmlElement("DataType", Order = 5)]
            public string DataType { get; set; }

            /// <summary>
            /// Acknowledgement for receipt and report file, response for the status query.
            /// </summary>
            [XmlElement("Scenario", Order = 6)]
            public string Scenario { get; set; }
        }

        /// <summary>
        /// Informationen zum Response.
        /// </summary>
        public class Response
        {
            /// <summary>
            /// Liefert die Request-ID des Requests.
            /// </summary>
            public string RequestId { get; internal set; }

            /// <summary>
            /// Liefert die Response-ID des Requests.
            /// </summary>
            public string ResponseId { get; internal set; }

            /// <summary>
            /// Liefert die ID des Absenders des Requests.
            /// </summary>
            public string AbsenderId { get; internal set; }

            /// <summary>
            /// Liefert den Namen des Absenders des Requests.
            /// </summary>
            public string AbsenderName { get; internal set; }

            /// <summary>
            /// Liefert die ID des Empfängers des Requests.
            /// </summary>
            public string EmpfaengerId { get; internal set; }

            /// <summary>
            /// Liefert den Namen des Empfängers des Requests.
            /// </summary>
            public string EmpfaengerName { get; internal set; }

            /// <summary>
            /// Liefert den Code des höchsten ReportFlags des Requests
            /// </summary>
            public Enumeration.eXTraReportType ReportHighestWeight { get; internal set; }

            /// <summary>
            /// Liefert die ReportFlags des Request.
            /// </summary>
            public List<ResponseReportFlags> ReportFlags { get; internal set; }

            /// <summary>
            /// Liefert die Rückläufe der angefragten Response.
            /// </summary>
            public List<ResponsePackage> Packages { get; internal set; }

            /// <summary>
            /// Liefert ein erzeugtes Fehlerobjekt, falls ein Fehler bei der Anfrage aufgetreten ist.
            /// </summary>
            public ResponseError ResponseError { get; internal set; }
        }

        /// <summary>
        /// Informationen zu den Response-Informationen der Antwortdatei.
        /// </summary>
        [Serializable]
        public class ResponseDetails
        {
            /// <summary>
            /// ResponseID element; only its presence is checked before its Value is read.
            /// </summary>
            [XmlElement("ResponseID")]
            public RequestResponseId ResponseId { get; set; }

            /// <summary>
            /// Deserialized but not copied into the result.
            /// </summary>
            [XmlElement("TimeStamp")]
            public string TimeStamp { get; set; }

            /// <summary>
            /// Required, with its weight and flags, by ResponseDetailsGueltig.
            /// </summary>
            [XmlElement("Report", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Report Report { get; set; }
        }

        /// <summary>
        /// Information zum Fehler.
        /// </summary>
        public class ResponseError
        {
            /// <summary>
            /// Set to SchemaFehler by SetResponseError whenever an error report was read.
            /// </summary>
            public Enumeration.eXTraErrorReason ErrorReason { get; set; }

            /// <summary>
            /// Liefert die Request-ID des Requests.
            /// </summary>
            public string RequestId { get; internal set; }

            /// <summary>
            /// Liefert die Response-ID des Requests.
            /// </summary>
            public string ResponseId { get; internal set; }

            /// <summary>
            /// Liefert den Code des höchsten ReportFlags des Requests
            /// </summary>
            public Enumeration.eXTraReportType ReportHighestWeight { get; internal set; }

            /// <summary>
            /// Liefert die ReportFlags des Request.
            /// </summary>
            public List<ResponseReportFlags> ReportFlags { get; internal set; }
        }

        /// <summary>
        /// Informationen zum Rücklauf.
        /// </summary>
        public class ResponsePackage
        {
            /// <summary>
            /// Liefert die Nummer des PaKet.
            /// </summary>
            public int PackageNummer { get; set; }

            /// <summary>
            /// Liefert die Request-ID des Requests.
            /// </summary>
            public string RequestId { get; internal set; }

            /// <summary>
            /// Liefert die Response-ID des Requests.
            /// </summary>
            public string ResponseId { get; internal set; }

            /// <summary>
            /// Liefert die ID des Absenders des Requests.
            /// </summary>
            public string AbsenderId { get; internal set; }

            /// <summary>
            /// Liefert die ID des Empfängers des Requests.
            /// </summary>
            public string EmpfaengerId { get; internal set; }

            /// <summary>
            /// Liefert den Namen des Empfängers des Requests.
            /// </summary>
            public string EmpfaengerName { get; internal set; }

            /// <summary>
            /// Liefert den Code des höchsten ReportFlags des Requests
            /// </summary>
            public Enumeration.eXTraReportType ReportHighestWeight { get; internal set; }

            /// <summary>
            /// Liefert die ReportFlags des Request.
            /// </summary>
            public List<ResponseReportFlags> ReportFlags { get; internal set; }

            /// <summary>
            /// liefert die Daten im Base64-Format.
            /// </summary>
            public string Base64CharSequence { get; internal set; }

            /// <summary>
            /// Liefert den Namen der zu dekomprimierenden und zu entschlüsselnden Datei.
            /// </summary>
            public string DateiName { get; internal set; }

            /// <summary>
            /// Liefert die Dateifolgenummer der zu dekomprimierenden und zu entschlüsselnden Datei.
            /// </summary>
            public string DateifolgeNummer { get; internal set; }

            /// <summary>
            /// Liefert das Verschlüsselungsverfahren der Datei, aus dem entschlüsselt werden muss.
            /// </summary>
            public EncryptionType Verschluesselungsverfahren { get; internal set; }

            /// <summary>
            /// Liefert das Komptressionsverfahren der Datei, aus dem dekomprimiert werden muss.
            /// </summary>
            public DakotaConstant.Kompressionsverfahren Kompressionsverfahren { get; internal set; }

            /// <summary>
            /// Liefert den in der Quittung mitgelieferte Zeichensatzkodierung der Datei.
            /// </summary>
            public string Encoding { get; set; }
        }

        /// <summary>
        /// ReportFlag einer Quittungsantwort.
        /// </summary>
        public class ResponseReportFlags
        {
            /// <summary>
            /// Converted from the flag's weight text.
            /// </summary>
            public Enumeration.eXTraReportType Weight { get; set; }
            /// <summary>
            /// Copied unchanged from the flag.
            /// </summary>
            public string Code { get; set; }
            /// <summary>
            /// Copied unchanged from the flag.
            /// </summary>
            public string Text { get; set; }
        }

        /// <summary>
        /// Wrapper for the endpoint element inside Contacts.
        /// </summary>
        [Serializable]
        public class SenderContact
        {
            /// <summary>
            /// The endpoint's type attribute defaults to "SMTP" and its text is the contact
            /// address.
            /// </summary>
            [XmlElement("Endpoint", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ContactEndpoint ContactEndpoint { get; set; }
        }

        /// <summary>
        /// die am PlugIn ausgeführten Transformationen.
        /// </summary>
        public class Tranformation
        {
            /// <summary>
            /// Dateigröße vor der Transformation.
            /// </summary>
            public long DateiGroesseVorTransformation { get; set; }

            /// <summary>
            /// Dateigröße nach der Transformation.
            /// </summary>
            public long DateiGroesseNachTransformation { get; set; }
        }

        /// <summary>
        /// Nutzdaten des Transports.
        /// </summary>
        [Serializable]
        public class TransportBody
        {
            /// <summary>
            /// Body of the report-file request, holding the Base64 payload.
            /// </summary>
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Data Data { get; set; }
        }

        /// <summary>
        /// Informationen des Wrapper der E-Mail.
        /// </summary>
        public class TransportDaten
        {
            /// <summary>
            /// Vorbelegung der Felder.
            /// </summary>
            public TransportDaten()
            {
                // Starts as Unbekannt and with non-null sub-objects, so validation errors name
                // blank fields rather than failing on null references.
                TestIndicator = TestIndicatorType.Unbekannt;
                Absender = new Absender();
                Empfaenger = new Empfaenger();
                Application = new Application();
                KontaktEmailAdresse = new EmailAdresse();
            }

            /// <summary>
            /// Used as given by the receipt builder, overwritten by the report-file builder,
            /// ignored by the status query builder.
            /// </summary>
            public TestIndicatorType TestIndicator { get; set; }

            /// <summary>
            /// Identifikationsschlüssel der Anfrage.
            /// </summary>
            public string RequestId { get; set; }

            /// <summary>
            /// Its Id is copied into the header's SenderID.
            /// </summary>
            public Absender Absender { get; set; }

            /// <summary>
            /// Its Id and Name are copied into the header's Receiver element.
            /// </summary>
            public Empfaenger Empfaenger { get; set; }

            /// <summary>
            /// Cloned into RequestDetails; product and manufacturer are required.
            /// </summary>
            public Application Application { get; set; }

            /// <summary>
            /// Must be non-null for report files; not read for the other request kinds.
            /// </summary>
            public EmailAdresse KontaktEmailAdresse { get; set; }
        }

        /// <summary>
        /// Vom Kommunikationspartner angeforderte TransportHeader-Form.
        /// </summary>
        [Serializable]
        public class TransportHeader
        {
            /// <summary>
            /// Order values fix the element sequence; on requests ResponseDetails stays null and
            /// the serializer leaves it out.
            /// </summary>
            [XmlElement("TestIndicator", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 1)]
            public string TestIndicator { get; set; }

            /// <summary>
            /// Sender element; on requests filled from TransportDaten, on responses checked for a
            /// SenderID.
            /// </summary>
            [XmlElement("Sender", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 2)]
            public Absender Absender { get; set; }

            [XmlElement("Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 3)]
            public Empfaenger Empfaenger { get; set; }

            /// <summary>
            /// On responses the readers take RequestID from here without a separate validation
            /// step.
            /// </summary>
            [XmlElement("RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 4)]
            public RequestDetails RequestDetailsTransport { get; set; }

            /// <summary>
            /// Present only in responses, where it must carry a ResponseID and report.
            /// </summary>
            [XmlElement("ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 5)]
            public ResponseDetails ResponseDetailsTransport { get; set; }
        }

        /// <summary>
        /// die am PlugIn ausgeführten Verschlüsselungstransformationen.
        /// </summary>
        public class Verschluesselung : Tranformation
        {
            /// <summary>
            /// Welches Verschlüsselungsverfahren benutzt wurde.
            /// </summary>
            public EncryptionType VerschlueselungsVerfahren { get; set; }
        }

        #endregion

        #region Complex Types Quittung

        /// <summary>
        /// Sende Schema der Quittung.
        /// </summary>
        [Serializable]
        [XmlRoot("ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public class Quittung
        {
            /// <summary>
            /// Namensraum.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/message/1 ..\\xsd\\03-Bestätigen\\Schema\\DSRV\\request\\eXTra-messages-1.xsd";

            /// <summary>
            /// Receipt root version attribute defaults to "1.3".
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.3";

            /// <summary>
            /// The list of response ids that QuittungErzeugen collects; the body setter copies this
            /// reference into ConfirmationOfReceipt.
            /// </summary>
            [XmlElement("PropertySet", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
            public PropertySet PropertySet { get; set; }

            /// <summary>
            /// Namespace prefixes for a standalone receipt document: xsi and xmsg.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                namespaces.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
                return namespaces;
            }
        }

        /// <summary>
        /// Sende Schema der Quittung.
        /// </summary>
        [Serializable]
        public class ConfirmationOfReceipt
        {
            /// <summary>
            /// Version "1.3" is written on the ConfirmationOfReceipt element inside the request
            /// body.
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.3";

            /// <summary>
            /// The same PropertySet instance as the receipt object built by QuittungErzeugen.
            /// </summary>
            [XmlElement("PropertySet", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
            public PropertySet PropertySet { get; set; }
        }

        /// <summary>
        /// Einziger Response-Eintrag an das Schema der Quittung.
        /// </summary>
        [Serializable]
        public class Property
        {
            /// <summary>
            /// Single-value property with a name attribute and one Value element.
            /// </summary>
            [XmlAttribute("name")]
            public string Name { get; set; }

            [XmlElement("Value")]
            public Value Value { get; set; }
        }

        /// <summary>
        /// Response-Eintrag an das Schema der Quittung.
        /// </summary>
        [Serializable]
        public class PropertySet
        {
            /// <summary>
            /// Name attribute holds the ResponseID property URI when set by QuittungErzeugen.
            /// </summary>
            [XmlAttribute("name")]
            public string Name { get; set; }

            /// <summary>
            /// XmlElement on a list writes one Value element per entry with no wrapper element.
            /// </summary>
            [XmlElement("Value")]
            public List<Value> Values { get; set; }
        }

        /// <summary>
        /// Response-Wert.
        /// </summary>
        [Serializable]
        public class Value
        {
            /// <summary>
            /// Written as the element's text content.
            /// </summary>
            [XmlText]
            public string Wert { get; set; }
        }

        /// <summary>
        /// One entry per response id to confirm; QuittungsRequestParameterGueltig requires at least
        /// one entry and every id non-blank.
        /// </summary>
        public class QuittungsParameter
        {
            /// <summary>
            /// Each id becomes one Value in the receipt's PropertySet, in list order.
            /// </summary>
            public string ResponseId { get; set; }
        }


        /// <summary>
        /// Versende Schema der Quittung.
        /// </summary>
        [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public class eXTraRequestQuittung
        {
            /// <summary>
            /// Profil.
            /// </summary>
            [XmlAttribute("profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEV/1.4";

            /// <summary>
            /// Namensraum.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ..\\xsd\\03-Bestätigen\\Schema\\DSRV\\request\\eXTra-request-1.xsd";

            /// <summary>
            /// Version.
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.4";

            /// <summary>
            /// TransportHeader.
            /// </summary>
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// TransportBody.
            /// </summary>
            [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportBodyQuittung TransportBodyQuittung { get; set; }

            /// <summary>
            /// Prefixes for the receipt request: xsi, xcpt, xplg, xreq and xmsg, passed to
            /// Xml.XmlDateiSchreiben so the output uses them.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                namespaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                namespaces.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
                namespaces.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
                return namespaces;
            }
        }

        /// <summary>
        /// Informationen zu den  Wrapper-Body.
        /// </summary>
        [Serializable]
        public class TransportBodyQuittung
        {
            /// <summary>
            /// Body of the receipt request, in the components namespace.
            /// </summary>
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public DataQuittung DataQuittung { get; set; }
        }

        /// <summary>
        /// Informationen zum Data.
        /// </summary>
        [Serializable]
        public class DataQuittung
        {
            /// <summary>
            /// Element sequence that holds the confirmation.
            /// </summary>
            [XmlElement("ElementSequence", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public ElementSequenceQuittung ElementSequenceQuittung { get; set; }
        }

        /// <summary>
        /// Informationen zur Sequenz.
        /// </summary>
        [Serializable]
        public class ElementSequenceQuittung
        {
            /// <summary>
            /// The confirmation element in the message namespace.
            /// </summary>
            [XmlElement("ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public ConfirmationOfReceipt ConfirmationOfReceipt { get; set; }
        }


        #endregion

        #region Complex Types Meldedateiversand

        /// <summary>
        /// Versende Schema der Meldedatei.
        /// </summary>
        [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public class eXTraRequestSenden
        {
            /// <summary>
            /// Version.
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.4";

            /// <summary>
            /// Profil.
            /// </summary>
            [XmlAttribute("profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEV/1.4";

            /// <summary>
            /// Namensraum.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ..\\xsd\\01-Senden\\Schema\\DSRV\\request\\eXTra-request-1.xsd";

            /// <summary>
            /// TransportHeader.
            /// </summary>
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 1)]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// TransportPlugIns.
            /// </summary>
            [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
            public PlugIns TransportPlugIns { get; set; }

            /// <summary>
            /// TransportBody.
            /// </summary>
            [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 3)]
            public TransportBody TransportBody { get; set; }

            /// <summary>
            /// Prefixes for the report-file request: xsi, xcpt, xplg and xreq.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                namespaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                namespaces.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
                return namespaces;
            }
        }

        #endregion

        #region Complex Types Statusabrage

        /// <summary>
        /// Versende Schema der Statusabfrage.
        /// </summary>
        [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public class eXTraRequestStatusabfrage
        {
            /// <summary>
            /// Profil.
            /// </summary>
            [XmlAttribute("profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEV/1.4";

            /// <summary>
            /// Namensraum.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ..\\xsd\\02-Abrufen\\Schema\\DSRV\\request\\eXTra-request-1.xsd";

            /// <summary>
            /// Version.
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.4";

            /// <summary>
            /// TransportHeader.
            /// </summary>
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// TransportBody.
            /// </summary>
            [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportBodyStatusabfrage TransportBodyStatusabfrage { get; set; }

            /// <summary>
            /// Prefixes for the status query request: xsi, xcpt, xmsg, xplg and xreq.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                namespaces.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
                namespaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                namespaces.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
                return namespaces;
            }
        }

        /// <summary>
        /// Informationen zu den  Wrapper-Body.
        /// </summary>
        [Serializable]
        public class TransportBodyStatusabfrage
        {
            /// <summary>
            /// Body of the status query request.
            /// </summary>
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public DataStatusabfrage DataStatusabfrage { get; set; }
        }

        /// <summary>
        /// Informationen zum Data.
        /// </summary>
        [Serializable]
        public class DataStatusabfrage
        {
            /// <summary>
            /// Element sequence that wraps the data request.
            /// </summary>
            [XmlElement("ElementSequence", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public DataRequestStatusabfrage DataRequestStatusabfrage { get; set; }
        }

        /// <summary>
        /// Informationen zur Sequenz.
        /// </summary>
        [Serializable]
        public class DataRequestStatusabfrage
        {
            /// <summary>
            /// The DataRequest element in the message namespace.
            /// </summary>
            [XmlElement("DataRequest", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public DataRequestQuery DataRequestQuery { get; set; }
        }

        /// <summary>
        /// Informationen zur Anfrage.
        /// </summary>
        [Serializable]
        public class DataRequestQuery
        {
            /// <summary>
            /// Query arguments come first, then the Control element, as the Order values fix.
            /// </summary>
            [XmlElement("Query", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 1)]
            public Query Query { get; set; }

            /// <summary>
            /// Control element holding the MaximumPackages child.
            /// </summary>
            [XmlElement("Control", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
            public MaximumPackages MaximumPackages { get; set; }

        }

        /// <summary>
        /// Empfangsschema der Quittung.
        /// </summary>
        [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public class eXTraResponseQuittung
        {
            /// <summary>
            /// Profil.
            /// </summary>
            [XmlAttribute("profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEV/1.4";

            /// <summary>
            /// Namensraum.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/response/1 ..\\xsd\\03-Bestätigen\\Schema\\DSRV\\response\\eXTra-response-1.xsd";

            /// <summary>
            /// Version.
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.4";

            /// <summary>
            /// TransportHeader.
            /// </summary>
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1", Order = 1)]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// Prefixes for the receipt response type: xsi, xcpt, xplg and xres.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                namespaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                namespaces.Add("xres", "http://www.extra-standard.de/namespace/response/1");
                return namespaces;
            }
        }





        /// <summary>
        /// Empfangsschema der Meldedatei.
        /// </summary>
        [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public class eXTraResponseSenden
        {
            /// <summary>
            /// Profil.
            /// </summary>
            [XmlAttribute("profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEV/1.4";

            /// <summary>
            /// Namensraum.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/response/1 ..\\xsd\\01-Senden\\Schema\\DSRV\\response\\eXTra-response-1.xsd";

            /// <summary>
            /// Version.
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.4";

            /// <summary>
            /// TransportHeader.
            /// </summary>
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1", Order = 1)]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// TransportBody.
            /// </summary>
            [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1", Order = 2)]
            [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public List<PackageResponse> Packages { get; set; }

            /// <summary>
            /// Prefixes for the report-file response type: xsi, xcpt, xplg and xres.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                namespaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                namespaces.Add("xres", "http://www.extra-standard.de/namespace/response/1");
                return namespaces;
            }
        }

        /// <summary>
        /// Informationen zum Rücklauf.
        /// </summary>
        [Serializable]
        public class PackageResponse
        {
            /// <summary>
            /// One received package: header with ids and report, optional plug-ins, optional body
            /// with payload.
            /// </summary>
            [XmlElement("PackageHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackageHeader PackageHeader { get; set; }

            /// <summary>
            /// May be missing; SetResponseStatusabfrage then keeps NONE for both procedures and
            /// null for file name and sequence number.
            /// </summary>
            [XmlElement("PackagePlugIns", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PlugIns PackagePlugIns { get; set; }

            /// <summary>
            /// May be missing; the result then holds an empty Base64 string.
            /// </summary>
            [XmlElement("PackageBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackageBody PackageBody { get; set; }
        }

        /// <summary>
        /// Empfangsschema der Statusabfragedatei.
        /// </summary>
        [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public class eXTraResponseStatusabfrage
        {
            /// <summary>
            /// Profil.
            /// </summary>
            [XmlAttribute("profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEV/1.4";

            /// <summary>
            /// Version.
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.4";

            /// <summary>
            /// Namensraum.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/response/1 ..\\xsd\\02-Abrufen\\Schema\\DSRV\\response\\eXTra-response-1.xsd";

            /// <summary>
            /// TransportHeader.
            /// </summary>
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// Response.
            /// </summary>
            [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public List<PackageResponse> Packages { get; set; }

            /// <summary>
            /// Namespace prefixes for the status response type, returned for use with the
            /// serializer.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                namespaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                namespaces.Add("xreq", "http://www.extra-standard.de/namespace/response/1");
                return namespaces;
            }
        }

        /// <summary>
        /// Versende Schema der Statusabfrage.
        /// </summary>
        [XmlRoot("DataRequest", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public class Statusabfrage
        {
            /// <summary>
            /// Version.
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.3";

            /// <summary>
            /// Namensraum.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/message/1 ..\\xsd\\02-Abrufen\\Schema\\DSRV\\request\\eXTra-messages-1.xsd";

            /// <summary>
            /// Request-Query.
            /// </summary>
            [XmlElement("Query", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 1)]
            public Query Query { get; set; }

            /// <summary>
            /// Control element with the package limit, written after the query.
            /// </summary>
            [XmlElement("Control", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
            public MaximumPackages MaximumPackages { get; set; }

            /// <summary>
            /// Prefixes for a standalone data request: xsi, xmsg and xcpt.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                namespaces.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
                namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                return namespaces;
            }
        }

        /// <summary>
        /// Request-Abfrage.
        /// </summary>
        public class Query
        {
            /// <summary>
            /// Argumente.
            /// </summary>
            [XmlElement("Argument", Namespace = "http://www.extra-standard.de/namespace/message/1", IsNullable = false)]
            public List<Argument> Argumente { get; set; }
        }

        /// <summary>
        /// Request-Abfrage-Argument.
        /// </summary>
        public class Argument
        {
            /// <summary>
            /// Argumente.
            /// </summary>
            [XmlAttribute("property")]
            public string PropertyId { get; set; }

            /// <summary>
            /// PropertyValue Gleich.
            /// </summary>
            [XmlElement("EQ", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public PropertyValue PropertyValueGleich { get; set; }

            /// <summary>
            /// PropertyValue Größer gleich.
            /// </summary>
            [XmlElement("GE", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public PropertyValue PropertyValueGroesserGleich { get; set; }

        }

        /// <summary>
        /// Holds the package limit as text inside the Control element.
        /// </summary>
        public class MaximumPackages
        {
            /// <summary>
            /// Maximale Anzahl abzurufender Packages.
            /// </summary>
            [XmlElement("MaximumPackages", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public string MaximaleAnzahlPackages { get; set; }
        }

        /// <summary>
        /// Request-Abfrage-PropertyValue.
        /// </summary>
        public class PropertyValue
        {
            /// <summary>
            /// Written as the text content of the EQ or GE element.
            /// </summary>
            [XmlText]
            public string Wert { get; set; }
        }

        #endregion

        #endregion
    }
}
