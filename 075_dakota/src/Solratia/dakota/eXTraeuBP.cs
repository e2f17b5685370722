/*
 * Builds and reads the XML documents of an eXTra exchange for the eubp procedure. It checks caller
 * data, writes three kinds of request document (a receipt confirmation, a submission of payload
 * files that are already encrypted, and a status query) and parses the matching response documents
 * into flat Response objects. Each public ...Erzeugen method runs a fixed pipeline: parameter
 * check, transport header, optional in-place encryption of a temporary XML file, transport
 * plug-ins with algorithm URIs and byte counts, a Base64 body, and a final write through the
 * shared Xml helper. Each Lese...Response method checks that the file exists and is non-empty,
 * classifies it, chooses the matching nested serialization class, validates the object and maps
 * it. Failures come back as false plus a German message in the err out parameter.
 */
using Solratia.dakota.Enumeration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Solratia.Common;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;

namespace Solratia.dakota
{
    /// <summary>
    /// The class has no instance fields. Every public entry point takes its inputs as parameters
    /// and returns results through out parameters, so one instance serves any number of calls. The
    /// nested types play two roles. Some are carrier classes that callers fill (TransportDaten,
    /// MessageDaten, QuittungsParameter). The others are XmlSerializer-mapped classes whose
    /// attributes fix element names, namespaces and order of the documents on the wire.
    /// </summary>
    public class eXTraeuBP
    {
        /// <summary>
        /// Upper bound that MessageDatenGueltig applies to the sender's file reference: 20
        /// characters pass and 21 are rejected. From version 3.1.0 the value becomes a
        /// dash-separated segment of the DataContainer name.
        /// </summary>
        public static readonly int MaximaleLaengeAktenzeichenAbsender = 20;
        /// <summary>
        /// Same bound for the extra parameter. GetDataContainerName appends it for version 2.1.0
        /// and for versions that compare at or above 3.1.0.
        /// </summary>
        public static readonly int MaximaleLaengeZusatzParameter = 20;

        /// <summary>
        /// Selects the scenario URI that GetScenario writes. The receipt request and the submission
        /// use the acknowledgement variant. The status query uses the response variant.
        /// </summary>
        private enum ScenarioType
        {
            RequestWithAcknowledgement,
            RequestWithResponse
        }

        /// <summary>
        /// Test or production flag carried in TransportDaten. Unbekannt is the constructor default
        /// and TransportDatenGueltig rejects it, so a caller must set one of the other two values
        /// before building any request.
        /// </summary>
        public enum TestIndicatorType
        {
            Unbekannt,
            Testdaten,
            Echtdaten
        }

        #region public methoden
        /// <summary>
        /// Reports whether the string contains '-', the character GetDataContainerName uses to join
        /// name segments. MessageDatenGueltig rejects sender references and extra parameters that
        /// contain it, so the segments can still be told apart by position. Callers only pass
        /// strings they have checked as non-blank; a null argument would throw.
        /// </summary>
        public static bool EnthaeltTrennzeichen(string s)
        {
            return (s.IndexOfAny("-".ToCharArray()) >= 0);
        }

        #region private methoden
        /// <summary>
        /// Maps the private scenario enum to its URI. A value outside the two members gives an
        /// empty string, which would then be written as an empty Scenario element.
        /// </summary>
        private string GetScenario(ScenarioType scenarioType)
        {
            string scenario;

            switch (scenarioType)
            {
                case ScenarioType.RequestWithAcknowledgement:
                    {
                        scenario = "http://www.extra-standard.de/scenario/request-with-acknowledgement";
                        break;
                    }
                case ScenarioType.RequestWithResponse:
                    {
                        scenario = "http://www.extra-standard.de/scenario/request-with-response";
                        break;
                    }
                default:
                    {
                        scenario = string.Empty;
                        break;
                    }
            }

            return scenario;
        }
        /// <summary>
        /// Turns a compression enum into the URI written to the Algorithm id attribute. The string
        /// overload below parses it back by suffix. Unbekannt and any unmapped value become an
        /// empty string.
        /// </summary>
        private string GetCompression(DakotaConstant.Kompressionsverfahren kompressionsverfahren)
        {
            string compression;

            switch (kompressionsverfahren)
            {
                case DakotaConstant.Kompressionsverfahren.KeineKompression:
                    {
                        compression = "http://www.extra-standard.de/transforms/compression/NONE";
                        break;
                    }
                case DakotaConstant.Kompressionsverfahren.Zip:
                    {
                        compression = "http://www.extra-standard.de/transforms/compression/ZIP";
                        break;
                    }
                case DakotaConstant.Kompressionsverfahren.Gzip:
                    {
                        compression = "http://www.extra-standard.de/transforms/compression/GZIP";
                        break;
                    }
                case DakotaConstant.Kompressionsverfahren.Jet:
                    {
                        compression = "http://www.extra-standard.de/transforms/compression/JET";
                        break;
                    }
                default:
                    {
                        compression = string.Empty;
                        break;
                    }
            }

            return compression;
        }
        /// <summary>
        /// Parses an algorithm URI back to the enum by its final path segment, ignoring case. Any
        /// prefix is accepted as long as the URI ends in /NONE, /ZIP, /GZIP or /JET. The leading
        /// slash keeps the checks apart: a URI ending in /GZIP does not end in /ZIP. Anything else
        /// stays Unbekannt, which SetzeMessages treats as 'no override'. A null argument throws.
        /// </summary>
        private DakotaConstant.Kompressionsverfahren GetCompression(string kompressionsVerfahrenUri)
        {
            DakotaConstant.Kompressionsverfahren compression = DakotaConstant.Kompressionsverfahren.Unbekannt;

            if (kompressionsVerfahrenUri.EndsWith("/NONE", StringComparison.OrdinalIgnoreCase))
            {
                compression = DakotaConstant.Kompressionsverfahren.KeineKompression;
            }
            else if (kompressionsVerfahrenUri.EndsWith("/ZIP", StringComparison.OrdinalIgnoreCase))
            {
                compression = DakotaConstant.Kompressionsverfahren.Zip;
            }
            else if (kompressionsVerfahrenUri.EndsWith("/GZIP", StringComparison.OrdinalIgnoreCase))
            {
                compression = DakotaConstant.Kompressionsverfahren.Gzip;
            }
            else if (kompressionsVerfahrenUri.EndsWith("/JET", StringComparison.OrdinalIgnoreCase))
            {
                compression = DakotaConstant.Kompressionsverfahren.Jet;
            }

            return compression;
        }
        /// <summary>
        /// Encryption counterpart of the compression mapping. PEM has a URI here, but
        /// ResponseMessagePlugInsGueltig rejects PEM when it appears in a message of a status
        /// response. Unknown gives an empty string, which is why the request validators refuse
        /// Unknown.
        /// </summary>
        private string GetEncryption(Crypt.EncryptionType encryptionType)
        {
            string encryption;

            switch (encryptionType)
            {
                case Crypt.EncryptionType.Plain:
                    {
                        encryption = "http://www.extra-standard.de/transforms/encryption/NONE";
                        break;
                    }
                case Crypt.EncryptionType.PKCS7:
                    {
                        encryption = "http://www.extra-standard.de/transforms/encryption/PKCS7";
                        break;
                    }
                case Crypt.EncryptionType.PEM:
                    {
                        encryption = "http://www.extra-standard.de/transforms/encryption/PEM";
                        break;
                    }
                default:
                    {
                        encryption = string.Empty;
                        break;
                    }
            }

            return encryption;
        }
        /// <summary>
        /// Suffix-based inverse of GetEncryption: /NONE maps to Plain, and any unmatched suffix
        /// stays Unknown. SetzeMessages relies on Unknown to keep the value found at message level.
        /// </summary>
        private Crypt.EncryptionType GetEncryption(string verschluesselungsVerfahrenUri)
        {
            Crypt.EncryptionType encryption = Crypt.EncryptionType.Unknown;

            if (verschluesselungsVerfahrenUri.EndsWith("/NONE", StringComparison.OrdinalIgnoreCase))
            {
                encryption = Crypt.EncryptionType.Plain;
            }
            else if (verschluesselungsVerfahrenUri.EndsWith("/PKCS7", StringComparison.OrdinalIgnoreCase))
            {
                encryption = Crypt.EncryptionType.PKCS7;
            }
            else if (verschluesselungsVerfahrenUri.EndsWith("/PEM", StringComparison.OrdinalIgnoreCase))
            {
                encryption = Crypt.EncryptionType.PEM;
            }

            return encryption;
        }
        /// <summary>
        /// Only Testdaten maps to the PROCESS indicator; Echtdaten and Unbekannt both fall through
        /// to the NONE URI. The request builders call this only after validation has ruled out
        /// Unbekannt, except for the status query, which derives the enum from verfahren.
        /// </summary>
        private static string GetTestIndicator(TestIndicatorType testIndicator)
        {
            string indicator;

            switch (testIndicator)
            {
                case TestIndicatorType.Testdaten:
                    {
                        indicator = "http://www.extra-standard.de/test/PROCESS";
                        break;
                    }
                default:
                    {
                        indicator = "http://www.extra-standard.de/test/NONE";
                        break;
                    }
            }

            return indicator;
        }
        /// <summary>
        /// Compares the whole URI, ignoring case, not just a suffix. PROCESS gives Testdaten and
        /// NONE gives Echtdaten. Anything else, null included, gives Unbekannt, which
        /// GetFileNamePrefix later turns into a '?' file-name prefix.
        /// </summary>
        private TestIndicatorType GetTestIndicator(string testIndicator)
        {
            TestIndicatorType indicator;

            if (string.Compare(testIndicator, "http://www.extra-standard.de/test/PROCESS", StringComparison.OrdinalIgnoreCase) == 0)
            {
                indicator = TestIndicatorType.Testdaten;
            }
            else if (string.Compare(testIndicator, "http://www.extra-standard.de/test/NONE", StringComparison.OrdinalIgnoreCase) == 0)
            {
                indicator = TestIndicatorType.Echtdaten;
            }
            else
            {
                indicator = TestIndicatorType.Unbekannt;
            }

            return indicator;
        }
        /// <summary>
        /// Liefert den passenden DataType für die übergebene Datei zurück.
        /// </summary>
        /// <param name="datei">Die Datei, für die der DataType bestimmt werden soll.</param>
        /// <param name="err">Gibt eine Fehlermeldung zurück.</param>
        /// <returns>Bei Erfolg den DataType bzw. sonst einen leeren <see cref="string"/>.</returns>
        private string GetDataType(string datei, out string err)
        {
            // err starts empty so that callers can treat a non-empty err as failure, which
            // SetzeMessageHeaderRequest does right after the call.
            err = string.Empty;
            try
            {
                string dateiname = Path.GetFileName(datei);
                // Names of four characters or fewer are refused before Substring(1) is taken. For
                // longer names only the characters after the first are inspected, since the first
                // one is the E or T that MessageDatenGueltig requires.
                if (dateiname != null && dateiname.Length > 4)
                {
                    // A name whose second to fourth characters are EBE, in any case, is classed as
                    // payroll; every other name falls back to fibu. For example 'TEBE000001' gives
                    // lohngehalt, while 'TEBF000001' and 'TXYZ0001' both give fibu.
                    return dateiname.Substring(1).StartsWith("EBE", StringComparison.OrdinalIgnoreCase) ? "http://www.extra-standard.de/datatypes/eubp-lohngehalt" : "http://www.extra-standard.de/datatypes/eubp-fibu";
                }
                else
                {
                    // Reached for a null file name or one of up to four characters. The method
                    // then returns an empty string along with this message.
                    err = string.Format(DakotaConstant.FormatProvider, "Die Procedure der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, "Der Dateiname ist leer oder kürzer als 4 Zeichen.");
                }
            }
            catch (Exception ex)
            {
                // Any exception from the name handling is folded into err, with the path quoted.
                // The method then falls through to the empty-string return.
                err = string.Format(DakotaConstant.FormatProvider, "Die Procedure der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
            }

            return string.Empty;
        }
        /// <summary>
        /// Liefert den DataType für eine <see cref="MessageDaten"/>-Liste zurück.
        /// </summary>
        /// <param name="messageDaten">Die zu untersuchende <see cref="MessageDaten"/>-Liste.</param>
        /// <returns>Im Erfolgsfall den passenden DataType bzw. sonst einen leeren <see cref="string"/>.</returns>
        private static string GetDataTypeFromMessages(IEnumerable<MessageDaten> messageDaten)
        {
            // The counters are compared after each message so the loop can stop once both kinds
            // have been seen; eubp-any is returned without reading the remaining messages.
            int lohngehaltDateien = 0;
            int fibuDateien = 0;

            foreach (MessageDaten message in messageDaten)
            {
                // Short or missing names are skipped rather than reported, so they affect neither
                // counter; MessageDatenGueltig has already rejected blank paths.
                string dateiname = Path.GetFileName(message.VerschluesselteNutzdatenDatei);
                if (dateiname != null && dateiname.Length > 4)
                {
                    if (dateiname.Substring(1).StartsWith("EBE", StringComparison.OrdinalIgnoreCase))
                    {
                        lohngehaltDateien++;
                    }
                    // EBE and EBF are tested separately, so a name matching neither counts for
                    // nothing. GetDataType, by contrast, maps every non-EBE name to fibu, so
                    // header and message data types can differ for such names.
                    if (dateiname.Substring(1).StartsWith("EBF", StringComparison.OrdinalIgnoreCase))
                    {
                        fibuDateien++;
                    }

                    if (lohngehaltDateien > 0 && fibuDateien > 0)
                    {
                        return "http://www.extra-standard.de/datatypes/eubp-any";
                    }
                }
            }

            // Traced results: two EBE files give lohngehalt, one EBF file gives fibu, one of each
            // gives any. Only unmatched or short names give an empty string, and
            // TransportHeaderDerMeldeDateiSetzen writes that string as the DataType unchanged.
            if (lohngehaltDateien > 0)
            {
                return "http://www.extra-standard.de/datatypes/eubp-lohngehalt";
            }

            return fibuDateien > 0 ? "http://www.extra-standard.de/datatypes/eubp-fibu" : string.Empty;
        }
        /// <summary>
        /// Liefert den DataContainer-Namen für die übergebene <see cref="MessageDaten"/> zurück.
        /// </summary>
        /// <param name="message">Die Message-Daten, für die der <see cref="string"/> ermittelt werden soll.</param>
        /// <param name="err">Gibt einen Fehler bei der Berechnung des DataContianer-Name zurück.</param>
        /// <returns>Bei Erfolg der <see cref="string"/> mit den DataContainer-Name bzw. sonst einen leeren <see cref="string"/>.</returns>
        private static string GetDataContainerName(MessageDaten message, out string err)
        {
            err = string.Empty;
            try
            {
                // Only the null test on the file name guards this path. The name itself does not
                // appear in the result, which is built entirely from message fields.
                string dateiname = Path.GetFileName(message.VerschluesselteNutzdatenDatei);
                if (dateiname != null)
                {
                    // Base layout is EUBP-{sequence}-{flag}-{Storno}-{version}. For version
                    // exactly 2.0.0 the flag is FolgeMessage; otherwise it is
                    // KennzeichenSendungKomplett. With sequence '000004', flag 'J', Storno 'N' and
                    // version '3.1.0' this gives 'EUBP-000004-J-N-3.1.0'. Characters 5 to 10 hold
                    // the six-digit sequence, the positions GetFileNumber reads from container
                    // names in responses.
                    string dataContainerName = string.Format(DakotaConstant.FormatProvider, "EUBP-{0}-{1}-{2}-{3}", message.DateifolgeNummer, string.Compare(message.VersionsNummer, "2.0.0", StringComparison.OrdinalIgnoreCase) == 0 ? message.FolgeMessage : message.KennzeichenSendungKomplett, message.KennzeichenStornierung, message.VersionsNummer);

                    // For version 2.1.0 the extra parameter follows the version directly, and no
                    // sender reference is added for that version.
                    if ((string.Compare(message.VersionsNummer, "2.1.0", StringComparison.OrdinalIgnoreCase) == 0) && (!string.IsNullOrWhiteSpace(message.ZusatzParameter)))
                    {
                        dataContainerName += string.Format(DakotaConstant.FormatProvider, "-{0}", message.ZusatzParameter);
                    }

                    // The ordinal comparison treats versions as text, character by character:
                    // '3.1.0', '3.2.0' and '4.0.0' qualify, while '2.1.0' and '3.0.0' do not.
                    if ((string.Compare(message.VersionsNummer, "3.1.0", StringComparison.OrdinalIgnoreCase)) >= 0 && (!string.IsNullOrWhiteSpace(message.AktenzeichenAbsender)))
                    {
                        dataContainerName += string.Format(DakotaConstant.FormatProvider, "-{0}", message.AktenzeichenAbsender);
                    }

                    // An extra parameter without a sender reference gets an additional dash, so it
                    // always sits in the last slot. The result is 'EUBP-000004-J-N-3.1.0--ZP'
                    // without a reference and '...-3.1.0-AZ-ZP' with reference 'AZ', so a reader
                    // can tell the segments apart by position.
                    if ((string.Compare(message.VersionsNummer, "3.1.0", StringComparison.OrdinalIgnoreCase)) >= 0 && (!string.IsNullOrWhiteSpace(message.ZusatzParameter)))
                    {
                        if (string.IsNullOrWhiteSpace(message.AktenzeichenAbsender))
                        {
                            dataContainerName += "-";
                        }

                        dataContainerName += string.Format(DakotaConstant.FormatProvider, "-{0}", message.ZusatzParameter);
                    }

                    return dataContainerName;
                }

                // Reached only when Path.GetFileName returns null, which happens for a null path;
                // the method then returns an empty name with this message.
                err = string.Format(DakotaConstant.FormatProvider, "Der DataContainer-Name der Datei \"{0}\" kann nicht ermittelt werden! {1}", message.VerschluesselteNutzdatenDatei, "Der Dateiname ist leer.");
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der DataContainer-Name der Datei \"{0}\" kann nicht ermittelt werden! {1}", message.VerschluesselteNutzdatenDatei, ex.Message);
            }

            return string.Empty;
        }
        /// <summary>
        /// Combines the given prefix, a dash and DateTime.Now formatted as 21 digits, from the
        /// four-digit year down to the seventh fractional-second digit, using the shared format
        /// provider.
        /// </summary>
        public string GetRequestId(string id)
        {
            return string.Format(DakotaConstant.FormatProvider, "{0}-{1:yyyyMMddHHmmssfffffff}", id, DateTime.Now);
        }
        /// <summary>
        /// Checks the sender of a response. Unlike AbsenderDatenGueltig, which looks at the
        /// caller-side Id and Name, it inspects the deserialized SenderID element, because Id is
        /// XmlIgnore and stays null after reading. A missing Name is tolerated; the mappers replace
        /// a blank name with an empty string.
        /// </summary>
        private bool ResponseAbsenderGueltig(Absender absender, out string err)
        {
            err = string.Empty;

            if (absender == null)
            {
                err = "Der Absender wurde nicht angegeben!";
                return false;
            }

            if (absender.SenderId == null)
            {
                err = "Der Absender ist leer!";
                return false;
            }

            if (absender.SenderId.Id == null)
            {
                err = "Die Id des Absender wurde nicht angegeben!";
                return false;
            }

            return true;
        }
        /// <summary>
        /// Receiver counterpart: only the ReceiverID element and its text are required, and Name
        /// may be absent.
        /// </summary>
        private bool ResponseEmpfaengerGueltig(Empfaenger empfaenger, out string err)
        {
            err = string.Empty;

            if (empfaenger == null)
            {
                err = "Der Empfänger wurde nicht angegeben!";
                return false;
            }

            if (empfaenger.ReceiverId == null)
            {
                err = "Der Empfänger ist leer!";
                return false;
            }

            if (empfaenger.ReceiverId.Id == null)
            {
                err = "Die Id des Empfängers wurde nicht angegeben!";
                return false;
            }

            return true;
        }
        /// <summary>
        /// Checks the ResponseDetails of a transport or message header, then hands over to
        /// ReponseReportGueltig, whose err is passed straight through. The mapping methods later
        /// read ResponseId and Report without null checks, so this validation has to run before
        /// them.
        /// </summary>
        private static bool ResponseDetailsGueltig(ResponseDetails responseDetails, out string err)
        {
            if (responseDetails == null)
            {
                err = "Die Responsedetails wurden nicht angegeben!";
                return false;
            }

            if (responseDetails.ResponseId == null)
            {
                err = "Die ResponseId der Responsedetails wurden nicht angegeben!";
                return false;
            }

            if (!ReponseReportGueltig(responseDetails.Report, out err))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// A report needs a non-blank highestWeight and at least one flag. Every flag needs a
        /// non-blank Code and Text, while the flag's own weight attribute is not checked. Messages
        /// number flags from 1, so a blank Code in the third flag is reported for flag 3.
        /// </summary>
        private static bool ReponseReportGueltig(Report report, out string err)
        {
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

            // A Flag list that is present but empty fails as well, so a report without any flag is
            // never accepted.
            if (report.ReportFlags.Length == 0)
            {
                err = "Die Flags zum Report sind leer!";
                return false;
            }

            for (int i = 0; i < report.ReportFlags.Length; i++)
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
        /// Validates the plug-ins of one status-response message. No plug-ins, or plug-ins without
        /// DataTransforms, are accepted. Once DataTransforms is present, it needs an Encryption
        /// with a non-blank algorithm id. Only the NONE and PKCS7 suffixes pass, so PEM and
        /// unrecognised URIs fail. Compression is not examined.
        /// </summary>
        private bool ResponseMessagePlugInsGueltig(MessagePlugIns plugIns, out string err)
        {
            err = string.Empty;

            if (plugIns?.DataTransforms == null)
            {
                return true;
            }

            #region DataTransforms

            if (plugIns.DataTransforms.Encryption == null)
            {
                err = "Die Encryption des DataTransforms des MessagePlugIns wurde nicht angegeben!";
                return false;
            }

            if (plugIns.DataTransforms.Encryption.Algorithmus == null)
            {
                err = "Der Algorithmus der Encryption des DataTransforms des MessagePlugIns wurde nicht angegeben!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId))
            {
                err = "Die Id des Algorithmus der Encryption des DataTransforms des MessagePlugIns wurde nicht angegeben!";
                return false;
            }

            // Parsing goes by suffix and ignores case, so an id ending in '/pkcs7' also counts as
            // PKCS7.
            Crypt.EncryptionType verschluesselungsVerfahren = GetEncryption(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);

            if (verschluesselungsVerfahren != Crypt.EncryptionType.Plain && verschluesselungsVerfahren != Crypt.EncryptionType.PKCS7)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Algorithmus \"{0}\" der Encryption wird nicht unterstützt!", Helper.GetLastPartOfUrl(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId));
                return false;
            }

            #endregion DataTransforms

            // DataSource is optional; without it the message is accepted once the encryption check
            // has passed.
            if (plugIns.DataSource == null)
            {
                return true;
            }

            #region DataSource

            if (plugIns.DataSource.DataContainer == null)
            {
                err = "Der DataContainer des DataSource des MessagePlugIns wurde nicht angegeben!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(plugIns.DataSource.DataContainer.Name))
            {
                err = "Der Name im DataContainer des MessagePlugIns wurde nicht angegeben!";
                return false;
            }

            // Eleven characters is the minimum GetFileNumber's Substring(5, 6) needs:
            // 'EUBP-000004' is exactly 11 long and passes, while 'EUBP-0004' fails.
            if (plugIns.DataSource.DataContainer.Name.Length < 11)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Name \"{0}\" im DataContainer des MessagePlugIns ist zu kurz!", plugIns.DataSource.DataContainer.Name);
                return false;
            }

            #endregion DataSource

            return true;
        }
        /// <summary>
        /// Shared check of transport data for all three request types; it stops at the first
        /// failure. Compression and encryption data are left out because their requirements differ
        /// per request, and each caller adds its own checks after this one.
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

            // Catches the constructor default, so a caller who never sets TestIndicator fails here
            // with this message.
            if (transportDaten.TestIndicator == TestIndicatorType.Unbekannt)
            {
                err = "Der Testindicator der Transportdaten ist unbekannt!";
                return false;
            }

            if (!AbsenderDatenGueltig(transportDaten.Absender, out err))
            {
                return false;
            }

            if (!EmpfaengerDatenGueltig(transportDaten.Empfaenger, out err))
            {
                return false;
            }

            if (!SoftwareInformationsDatenGueltig(transportDaten.Application, out err))
            {
                return false;
            }

            // Only the presence of the address object is checked. StatusParameterGueltig also
            // demands a non-blank address, and MessageDatenGueltig does the same for each
            // message's own address.
            if (transportDaten.KontaktEmailAdresse == null)
            {
                err = "Die Kontakt-E-Mail-Adresse wurde nicht übergeben!";
                return false;
            }

            return true;
        }
        /// <summary>
        /// Checks the caller-side Id and Name rather than SenderId, because the request builders
        /// copy Id into a new SenderReceiverId themselves.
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

            if (string.IsNullOrWhiteSpace(sender.Name))
            {
                err = "Der Name des Absenders wurde nicht angegeben!";
                return false;
            }

            return true;
        }
        /// <summary>
        /// Only the receiver Id is required; Name is copied into headers even when it is empty or
        /// null.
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
        /// Product and Manufacturer are both required because the Application object is cloned into
        /// every transport header.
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
        /// Fills response.ResponseError when at least one error document was read; if neither is
        /// present, the property stays null. Flags from both sources go into one list, those of the
        /// eXTra error document first.
        /// </summary>
        private static void SetResponseError(Response response, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError)
        {
            if (responseExtraError == null && responseXmlError == null)
            {
                return;
            }

            // ErrorReason comes only from the eXTra error document. When only an XML error was
            // read, the reason lookup is called with null.
            response.ResponseError = new ResponseError
            {
                ErrorReason = EnumFunctions.GetReasonEnum(responseExtraError?.Reason)
            };

            if (responseExtraError?.RequestId != null)
            {
                response.ResponseError.RequestId = responseExtraError.RequestId.Value;
            }

            if (responseExtraError?.ResponseId != null)
            {
                response.ResponseError.ResponseId = responseExtraError.ResponseId.Value;
            }

            response.ResponseError.TimeStamp = responseExtraError?.TimeStamp;
            response.ResponseError.ReportHighestWeight = EnumFunctions.GetReportEnum(responseExtraError?.Report.HighestWeight);

            // The flag list is created even when neither source has flags, so consumers of
            // ResponseError find a list, possibly an empty one.
            response.ResponseError.ReportFlags = new List<ResponseReportFlags>();
            if (responseExtraError?.Report?.ReportFlags != null)
            {
                foreach (Solratia.dakota.ReportFlag reportFlag in responseExtraError.Report.ReportFlags)
                {
                    ResponseReportFlags responseReportFlag = new ResponseReportFlags
                    {
                        Weight = reportFlag.Weight.GetReportEnum(),
                        Code = reportFlag.Code,
                        Text = reportFlag.Text
                    };

                    response.ResponseError.ReportFlags.Add(responseReportFlag);
                }
            }

            // Flags of the XML error document are appended after any already taken from the eXTra
            // error, in document order.
            if (responseXmlError?.ReportFlags != null)
            {
                foreach (Solratia.dakota.ReportFlag reportFlag in responseXmlError.ReportFlags)
                {
                    ResponseReportFlags responseReportFlag = new ResponseReportFlags
                    {
                        Weight = reportFlag.Weight.GetReportEnum(),
                        Code = reportFlag.Code,
                        Text = reportFlag.Text
                    };

                    response.ResponseError.ReportFlags.Add(responseReportFlag);
                }
            }
        }
        /// <summary>
        /// Encrypts the XML file in place: the same path is passed as source and target, so after
        /// success the file holds the encrypted bytes. The caller's later length measurement and
        /// Base64 step therefore see the encrypted content. The presence of CryptCore is the only
        /// precondition tested here; the other parameters go to the encryption call as given.
        /// </summary>
        private bool VerschluessleDatei(string xmlDatei, Crypt.VerschluesselungsParameter verschluesselungsParameter, out string err)
        {
            if (verschluesselungsParameter.CryptCore == null)
            {
                err = "Die Verschlüsselungsmethode wurde nicht angegeben!";
                return false;
            }

            Crypt.EncryptionResult result = verschluesselungsParameter.CryptCore.VerschluesseleDatei(verschluesselungsParameter.ZertifikatsVerzeichnis, verschluesselungsParameter.AbsenderId, verschluesselungsParameter.Kennwort, verschluesselungsParameter.VerfahrensPraefix, xmlDatei, xmlDatei, verschluesselungsParameter.EmpfaengerId, verschluesselungsParameter.Protokollierung, string.Empty, out err);

            // Dakota erzeugt immer eine .SICH-Datei!!!
            Helper.LoescheDatei(xmlDatei + ".SICH");

            // The side file has already been removed at this point, whatever the outcome. Any
            // message from the encryption call is prefixed with the file's path.
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht verschlüsselt werden! {1}", xmlDatei, err);
            }

            // The return value comes from the result code alone; err has been set, or prefixed,
            // independently.
            return result == Crypt.EncryptionResult.Ok;
        }

        #region Quittungsrequest

        /// <summary>
        /// Public entry that writes a plain receipt document listing response ids.
        /// QuittungsRequestErzeugen also calls it for its temporary file. Validation runs first, so
        /// no file is created for bad input.
        /// </summary>
        public bool QuittungsDateiErzeugen(List<QuittungsParameter> quittungen, string quittungsDatei, out string err)
        {
            if (!QuittungsParameterGueltig(quittungen, quittungsDatei, out err))
            {
                return false;
            }

            if (!QuittungsDateiSchreiben(quittungen, quittungsDatei, out err))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Besides a non-empty list with a response id in every entry, this requires a
        /// syntactically valid path whose folder already exists.
        /// </summary>
        private bool QuittungsParameterGueltig(List<QuittungsParameter> quittungen, string quittungsDatei, out string err)
        {
            err = string.Empty;

            if (string.IsNullOrWhiteSpace(quittungsDatei))
            {
                err = "Der Pfadname der Antwortdatei wurde nicht angegeben!";
                return false;
            }

            if (!Helper.PathValid(quittungsDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", quittungsDatei);
                return false;
            }

            string verzeichnis;
            try
            {
                verzeichnis = Path.GetDirectoryName(quittungsDatei);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Verzeichnisname der Antwortdatei \"{0}\" kann nicht ermittelt werden! {1}", quittungsDatei, ex.Message);
                return false;
            }

            // A bare file name has an empty directory part and fails here. The path must therefore
            // name an existing folder, e.g. 'C:\out\q.xml' with 'C:\out' present.
            if (string.IsNullOrWhiteSpace(verzeichnis) || !Directory.Exists(verzeichnis))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis der Antwortdatei \"{0}\" existiert nicht!", quittungsDatei);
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

            // Every entry needs a response id; the first blank one is reported by its 1-based
            // position.
            for (int i = 0; i < quittungen.Count; i++)
            {
                QuittungsParameter quittung = quittungen[i];
                if (string.IsNullOrWhiteSpace(quittung.ResponseId))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Response-ID der {0}. Quittung ist leer!", i + 1);
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Builds a single PropertySet for the ResponseID property with the SendData event, and one
        /// Value per parameter in list order. Parameters 'R1' and 'R2' give two Value elements
        /// under the one PropertySet.
        /// </summary>
        private static bool QuittungsDateiSchreiben(IEnumerable<QuittungsParameter> quittungen, string quittungsDatei, out string err)
        {
            err = string.Empty;

            #region Prepare quittung

            Quittung quittung = new Quittung
            {
                PropertySets = new PropertySet
                {
                    Name = "http://www.extra-standard.de/property/ResponseID",
                    Values = new List<Value>(),
                    Event = "http://www.extra-standard.de/event/SendData"
                }
            };

            foreach (QuittungsParameter quittungsParameter in quittungen)
            {
                Value value = new Value
                {
                    Wert = quittungsParameter.ResponseId
                };

                quittung.PropertySets.Values.Add(value);
            }

            #endregion Prepare quittung

            // Called through QuittungsDateiErzeugen, the list is already non-empty, so the write
            // takes place. Given an empty list, the method would return true without creating a
            // file.
            if (quittung.PropertySets != null && quittung.PropertySets.Values.Count > 0)
            {
                if (!Xml.XmlDateiSchreiben(quittungsDatei, typeof(Quittung), quittung, out err, quittung.GetNameSpaces()))
                {
                    // After a failed write the target path is deleted, and err keeps the writer's
                    // message.
                    Helper.LoescheDatei(quittungsDatei);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the receipt request in a fixed order. It validates, writes the plain receipt to a
        /// temporary file beside the request file and measures it, then builds the header. It
        /// optionally encrypts the temporary file in place and measures again, builds the plug-ins
        /// from those sizes and Base64-encodes the file into the body. Finally it deletes the
        /// temporary file and serializes the request. The plug-ins must come after encryption, or
        /// OutputData would show the unencrypted size.
        /// </summary>
        public bool QuittungsRequestErzeugen(string requestDatei, List<QuittungsParameter> quittungen, TransportDaten transportDaten, Crypt.VerschluesselungsParameter verschluesselungsParameter, out string err)
        {
            if (!QuittungsRequestParameterGueltig(quittungen, requestDatei, out string verzeichnis, transportDaten, out err))
            {
                return false;
            }

            // The temporary receipt goes into the request's folder, which validation has confirmed
            // exists, under a random name such as 'Quittung_' plus Path.GetRandomFileName and
            // '.xml'.
            string tempDatei = Path.Combine(verzeichnis, string.Format(DakotaConstant.FormatProvider, "Quittung_{0}.xml", Path.GetRandomFileName()));

            #region Quittung erstellen und schreiben

            if (!QuittungsDateiErzeugen(quittungen, tempDatei, out err))
            {
                return false;
            }

            #endregion Quittung erstellen und schreiben

            // Length of the plain receipt. It becomes the before and after size of compression and
            // the before size of encryption.
            long laenge = Helper.GetFileLength(tempDatei, out err);

            if (!string.IsNullOrWhiteSpace(err))
            {
                Helper.LoescheDatei(tempDatei);
                return false;
            }

            #region Transport-Header erstellen

            // Creates the request object through the out parameter. Every later step fills it by
            // ref, so this call must come before the plug-in and body steps.
            TransportHeaderDerQuittungSetzen(out eXTraRequestQuittung eXTraRequestQuittung, transportDaten);

            #endregion Transport-Header erstellen

            #region Daten zur Nachverarbeitung setzen

            // These assignments change the caller's Kompression and Verschluesselung objects. Both
            // compression sizes are equal because the receipt is not compressed, and the
            // encryption sizes start out equal in case no encryption parameters are given. A
            // 600-byte receipt without encryption reports 600 for all four values.
            transportDaten.Kompression.DateiGroesseVorTransformation = laenge;
            transportDaten.Kompression.DateiGroesseNachTransformation = laenge;
            transportDaten.Verschluesselung.DateiGroesseVorTransformation = laenge;
            transportDaten.Verschluesselung.DateiGroesseNachTransformation = laenge;

            #endregion Daten zur Nachverarbeitung setzen

            #region Daten verschlüsseln

            // Encryption is optional. With null parameters the body carries the plain receipt XML,
            // while the plug-ins still name whatever encryption algorithm TransportDaten declares.
            if (verschluesselungsParameter != null)
            {
                if (!VerschluessleDatei(tempDatei, verschluesselungsParameter, out err))
                {
                    Helper.LoescheDatei(tempDatei);
                    return false;
                }

                // Measures again after encryption and updates only the after size. A 600-byte
                // receipt that encrypts to 2,100 bytes reports input 600 and output 2,100.
                laenge = Helper.GetFileLength(tempDatei, out err);

                if (!string.IsNullOrWhiteSpace(err))
                {
                    return false;
                }

                transportDaten.Verschluesselung.DateiGroesseNachTransformation = laenge;
            }

            #endregion Daten verschlüsseln

            #region Transport-Plugins erstellen

            // Reads the sizes recorded above, which is why it runs after the encryption step.
            TransportPluginsDerQuittungSetzen(ref eXTraRequestQuittung, transportDaten);

            #endregion Transport-Plugins erstellen

            #region Transport-Body erstellen

            if (!TransportBodyDerQuittungSetzen(ref eXTraRequestQuittung, tempDatei, out err))
            {
                Helper.LoescheDatei(tempDatei);
                return false;
            }

            #endregion Transport-Body erstellen

            // Once the temporary file's bytes are in the body it is no longer needed. Deleting it
            // before the final write means a failed write leaves no temporary file behind.
            Helper.LoescheDatei(tempDatei);

            #region Request-Datei schreiben

            // Prefixes come from GetNameSpaces, so the output uses xsi, xcpt, xplg, xreq and xmsg
            // rather than prefixes the serializer invents.
            if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestQuittung), eXTraRequestQuittung, out err, eXTraRequestQuittung.GetNameSpaces()))
            {
                Helper.LoescheDatei(requestDatei);
                return false;
            }

            #endregion Request-Datei schreiben

            return true;
        }
        /// <summary>
        /// Same path and receipt checks as QuittungsParameterGueltig, plus transport data. It also
        /// returns the request's folder so the temporary receipt can be created there. Path
        /// problems are reported before problems with the receipt list.
        /// </summary>
        private bool QuittungsRequestParameterGueltig(List<QuittungsParameter> quittungen, string requestDatei, out string verzeichnis, TransportDaten transportDaten, out string err)
        {
            verzeichnis = string.Empty;
            if (string.IsNullOrWhiteSpace(requestDatei))
            {
                err = "Der Pfadname der Antwortdatei wurde nicht angegeben!";
                return false;
            }

            if (!Helper.PathValid(requestDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
                return false;
            }

            try
            {
                verzeichnis = Path.GetDirectoryName(requestDatei);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Verzeichnisname der Antwortdatei \"{0}\" kann nicht ermittelt werden! {1}", requestDatei, ex.Message);
                return false;
            }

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

            for (int i = 0; i < quittungen.Count; i++)
            {
                QuittungsParameter quittung = quittungen[i];
                if (string.IsNullOrWhiteSpace(quittung.ResponseId))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Response-ID der {0}. Quittung ist leer!", i + 1);
                    return false;
                }
            }
            if (!TransportDatenGueltig(transportDaten, out err))
            {
                return false;
            }

            if (transportDaten.TestIndicator != TestIndicatorType.Testdaten && transportDaten.TestIndicator != TestIndicatorType.Echtdaten)
            {
                err = "Der Testindicator wurde nicht angegeben!";
                return false;
            }

            // Both objects must exist because QuittungsRequestErzeugen writes the measured sizes
            // into them.
            if (transportDaten.Kompression == null)
            {
                err = "Die Kompressionsdaten wurden nicht angegeben!";
                return false;
            }

            if (transportDaten.Verschluesselung == null)
            {
                err = "Die Verschlüsselungsdaten wurden nicht angegeben!";
                return false;
            }

            return true;
        }
        /// <summary>
        /// Creates the request object through the out parameter and fills only its header; plug-ins
        /// and body are attached later by ref. Sender and receiver ids are copied from the caller's
        /// Id into new SenderReceiverId elements, since Id itself is not serialized.
        /// </summary>
        private void TransportHeaderDerQuittungSetzen(out eXTraRequestQuittung eXTraRequestQuittung, TransportDaten transportDaten)
        {
            eXTraRequestQuittung = new eXTraRequestQuittung
            {
                TransportHeader = new TransportHeader
                {
                    Absender = new Absender(),
                    Empfaenger = new Empfaenger()
                }
            };


            eXTraRequestQuittung.TransportHeader.TestIndicator = GetTestIndicator(transportDaten.TestIndicator);

            eXTraRequestQuittung.TransportHeader.Absender.SenderId = new SenderReceiverId
            {
                Id = transportDaten.Absender.Id
            };
            eXTraRequestQuittung.TransportHeader.Absender.Name = transportDaten.Absender.Name;

            eXTraRequestQuittung.TransportHeader.Empfaenger.ReceiverId = new SenderReceiverId
            {
                Id = transportDaten.Empfaenger.Id
            };
            eXTraRequestQuittung.TransportHeader.Empfaenger.Name = transportDaten.Empfaenger.Name;

            // TimeStamp uses the local clock with a literal '.0' fraction and a trailing 'Z'.
            // Application is cloned so the header does not share the caller's object. The receipt
            // request carries its own ConfirmationOfReceipt data type and the acknowledgement
            // scenario.
            eXTraRequestQuittung.TransportHeader.RequestDetailsTransport = new RequestDetails
            {
                RequestId = new RequestResponseId
                {
                    Wert = transportDaten.RequestId
                },
                TimeStamp = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
                Procedure = "http://www.extra-standard.de/procedures/eubp",
                Application = (Application)transportDaten.Application.Clone(),
                DataType = "http://www.extra-standard.de/datatypes/ConfirmationOfReceipt",
                Scenario = GetScenario(ScenarioType.RequestWithAcknowledgement)
            };
        }
        /// <summary>
        /// Compression names only its algorithm, with no byte counts. Encryption also carries
        /// InputData and OutputData from the recorded sizes, formatted with the shared provider.
        /// </summary>
        private void TransportPluginsDerQuittungSetzen(ref eXTraRequestQuittung eXTraRequestQuittung, TransportDaten transportDaten)
        {
            eXTraRequestQuittung.TransportPlugIns = new PlugIns
            {
                DataTransforms = new DataTransforms
                {
                    Compression = new Compression
                    {
                        Algorithmus = new Algorithmus
                        {
                            AlgorithmusId = GetCompression(transportDaten.Kompression.KompressionsVerfahren)
                        }
                    },
                    Encryption = new Encryption
                    {
                        Algorithmus = new Algorithmus
                        {
                            AlgorithmusId = GetEncryption(transportDaten.Verschluesselung.VerschlueselungsVerfahren)
                        },
                        InputData = new ByteInfo
                        {
                            Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", transportDaten.Verschluesselung.DateiGroesseVorTransformation)
                        },
                        OutputData = new ByteInfo
                        {
                            Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", transportDaten.Verschluesselung.DateiGroesseNachTransformation)
                        }
                    }
                }
            };
        }
        /// <summary>
        /// Reads the temporary file, possibly encrypted, and stores it as Base64 text in the
        /// transport body. Only the Base64 helper's own exception type is caught and turned into
        /// err; any other exception reaches the caller.
        /// </summary>
        private static bool TransportBodyDerQuittungSetzen(ref eXTraRequestQuittung eXTraRequestQuittung, string xmlDatei, out string err)
        {
            if (!Helper.FileToByteArray(xmlDatei, out byte[] bytes, out err))
            {
                return false;
            }

            string base64CharSequence = string.Empty;
            try
            {
                base64CharSequence = Solratia.Common.Base64.ToBase64(bytes);
            }
            catch (SolratiaException solratiaException)
            {
                err = solratiaException.Message;
            }

            // Success is judged by err being empty after the conversion, so err from
            // FileToByteArray has to be empty after a good read.
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            eXTraRequestQuittung.TransportBody = new TransportBody
            {
                Data = new Data
                {
                    Base64CharSequence = base64CharSequence
                }
            };

            return true;
        }

        #endregion Quittungsrequest

        #region Meldedateirequest

        /// <summary>
        /// Builds the submission request from payload files that are already encrypted. No
        /// encryption happens here: each file is Base64-encoded into its own Message. The algorithm
        /// names and byte counts in the plug-ins come from the caller's MessageDaten, and the
        /// header data type is derived from the names of all the files.
        /// </summary>
        public bool MeldeDateiRequestErzeugen(List<MessageDaten> messageDaten, TransportDaten transportDaten, string requestDatei, out string err)
        {
            if (!MeldeParameterGueltig(messageDaten, transportDaten, requestDatei, out err))
            {
                return false;
            }

            #region Transport-Header erstellen

            // Creates the request object through out; MessagesDerMeldeDateiSetzen then fills its
            // Messages by ref, so the order of the two calls matters.
            TransportHeaderDerMeldeDateiSetzen(out eXTraRequestSenden eXTraRequestSenden, transportDaten, messageDaten);

            #endregion Transport-Header erstellen

            #region Messages erstellen

            // A failure in any message ends the method before the write, so no request file is
            // produced for a partly built request.
            if (!MessagesDerMeldeDateiSetzen(ref eXTraRequestSenden, messageDaten, out err))
            {
                return false;
            }

            #endregion Messages erstellen

            #region Request-Datei schreiben

            if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestSenden), eXTraRequestSenden, out err, eXTraRequestSenden.GetNameSpaces()))
            {
                Helper.LoescheDatei(requestDatei);
                return false;
            }

            #endregion Request-Datei schreiben

            return true;
        }
        /// <summary>
        /// Checks messages first, then transport data, then the target path. Unlike the receipt
        /// request, the target's folder is not tested for existence here; only Helper.PathValid is
        /// applied.
        /// </summary>
        private bool MeldeParameterGueltig(List<MessageDaten> messageDaten, TransportDaten transportDaten, string requestDatei, out string err)
        {
            if (!MessageDatenGueltig(messageDaten, out err))
            {
                return false;
            }

            if (!TransportDatenGueltig(transportDaten, out err))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(requestDatei))
            {
                err = "Die Antwortdatei wurde nicht angegeben!";
                return false;
            }

            if (!Helper.PathValid(requestDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Validates each message in list order and stops at the first problem, naming the message
        /// by its 1-based position.
        /// </summary>
        private bool MessageDatenGueltig(List<MessageDaten> messageDaten, out string err)
        {
            err = string.Empty;

            if (messageDaten == null)
            {
                err = "Die Messagedaten wurden nicht angegeben!";
                return false;
            }

            if (messageDaten.Count < 1)
            {
                err = "Die Messagedaten sind leer!";
                return false;
            }

            for (int i = 0; i < messageDaten.Count; i++)
            {
                MessageDaten message = messageDaten[i];

                if (string.IsNullOrWhiteSpace(message.VerschluesselteNutzdatenDatei))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "In der {0}. Message wurde die Nutzdatendatei nicht angegeben!", i + 1);
                    return false;
                }

                // The payload file must already exist, because its bytes, creation time and name
                // are all read later.
                if (!System.IO.File.Exists(message.VerschluesselteNutzdatenDatei))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" der {1}. Message existiert nicht!", message.VerschluesselteNutzdatenDatei, i + 1);
                    return false;
                }

                string dateiname = Path.GetFileName(message.VerschluesselteNutzdatenDatei);

                if (string.IsNullOrWhiteSpace(dateiname))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" der {1}. Message kann nicht ermittelt werden!", message.VerschluesselteNutzdatenDatei, i + 1);
                    return false;
                }

                // Only the first letter is checked here; GetDataType and GetDataTypeFromMessages
                // read the second to fourth letters.
                if (!dateiname.StartsWith("T", StringComparison.OrdinalIgnoreCase) && !dateiname.StartsWith("E", StringComparison.OrdinalIgnoreCase))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" der {1}. Message muss mit \"E\" oder \"T\" beginnen!", message.VerschluesselteNutzdatenDatei, i + 1);
                    return false;
                }

                if (string.IsNullOrWhiteSpace(message.DateifolgeNummer))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "In der {0}. Message wurde die Dateifolgenummer nicht angegeben!", i + 1);
                    return false;
                }

                // Exactly six characters are required, e.g. '000004'; '4' or '0000004' fail on
                // length before any parsing.
                if (message.DateifolgeNummer.Length != 6)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Dateifolgenummer \"{0}\" der {1}. Message ist nicht zulässig! Die Dateifolgenummer muss eine {2}-stellige Ganzzahl mit führenden Nullen sein!", message.DateifolgeNummer, i + 1, 6);
                    return false;
                }

                // The text must also parse as an int of at least 1, so '000000' and 'ABCDEF' are
                // rejected. The six characters themselves, not the parsed number, go into the
                // DataContainer name.
                if (!int.TryParse(message.DateifolgeNummer, out int dateifolge) || dateifolge < 1)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Dateifolgenummer \"{0}\" der {1}. Message ist kein Zahl! Die Dateifolgenummer muss eine {2}-stellige Ganzzahl mit führenden Nullen sein!", message.DateifolgeNummer, i + 1, 6);
                    return false;
                }

                if (string.IsNullOrWhiteSpace(message.RequestId))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Request-ID der {0}. Message ist leer!", i + 1);
                    return false;
                }

                if (message.Kompression == null)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "In der {0}. Message wurden die Kompressionsdaten nicht angegeben!", i + 1);
                    return false;
                }

                // Zero is refused for each of the four size counters, because they are written as
                // the bytes attributes of the message plug-ins.
                if (message.Kompression.DateiGroesseVorTransformation == 0)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Größe der Datei vor der Kompression der {0}. Message muss größer als \"0\" sein!", i + 1);
                    return false;
                }

                if (message.Kompression.DateiGroesseNachTransformation == 0)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Größe der Datei nach der Kompression der {0}. Message muss größer als \"0\" sein!", i + 1);
                    return false;
                }

                if (message.Verschluesselung == null)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "In der {0}. Message wurden die Verschlüsselungsdaten nicht angegeben!", i + 1);
                    return false;
                }

                // GetEncryption would write Unknown as an empty algorithm id, so it is refused
                // here.
                if (message.Verschluesselung.VerschlueselungsVerfahren == Crypt.EncryptionType.Unknown)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "In der {0}. Message wurden das Verschlüsselungsverfahren nicht angegeben!", i + 1);
                    return false;
                }

                if (message.Verschluesselung.DateiGroesseVorTransformation == 0)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Größe der Datei vor der Verschlüsselung der {0}. Message muss größer als \"0\" sein!", i + 1);
                    return false;
                }

                if (message.Verschluesselung.DateiGroesseNachTransformation == 0)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Größe der Datei nach der Verschlüsselung der {0}. Message muss größer als \"0\" sein!", i + 1);
                    return false;
                }

                // Each message carries its own sender and receiver, checked with the same rules as
                // the transport's. The inner message is prefixed with the message number.
                if (!AbsenderDatenGueltig(message.Absender, out err))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Absenderdaten der {0}. Message sind nicht gültig! {1}", i + 1, err);
                    return false;
                }

                if (!EmpfaengerDatenGueltig(message.Empfaenger, out err))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Empfängerdaten der {0}. Message sind nicht gültig! {1}", i + 1, err);
                    return false;
                }

                if (message.KontaktEmailAdresse == null)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "BeIn der {0}. Message wurde die Kontakt-E-Mail-Adresse nicht angegeben!", i + 1);
                    return false;
                }

                // Unlike the transport-level check, a message's address must also be non-blank.
                if (string.IsNullOrWhiteSpace(message.KontaktEmailAdresse.Adresse))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Kontakt-E-Mail-Adresse der {0}. Message ist leer!", i + 1);
                    return false;
                }

                // Sender reference and extra parameter are optional. When present, each must fit
                // its 20-character limit and contain no dash, since both become dash-separated
                // segments of the container name.
                if (!string.IsNullOrWhiteSpace(message.AktenzeichenAbsender) && message.AktenzeichenAbsender.Length > MaximaleLaengeAktenzeichenAbsender)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Das Aktenzeichen des Absenders der {0}. Message enthält mehr als {1} Zeichen!", i + 1, MaximaleLaengeAktenzeichenAbsender);
                    return false;
                }

                if (!string.IsNullOrWhiteSpace(message.AktenzeichenAbsender) && EnthaeltTrennzeichen(message.AktenzeichenAbsender))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Das Aktenzeichen des Absenders der {0}. Message enthält das Trennzeichen!", i + 1);
                    return false;
                }

                if (!string.IsNullOrWhiteSpace(message.ZusatzParameter) && message.ZusatzParameter.Length > MaximaleLaengeZusatzParameter)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Zusatzparameter der {0}. Message enthält mehr als {1} Zeichen!", i + 1, MaximaleLaengeZusatzParameter);
                    return false;
                }

                if (!string.IsNullOrWhiteSpace(message.ZusatzParameter) && EnthaeltTrennzeichen(message.ZusatzParameter))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Zusatzparameter der {0}. Message enthält das Trennzeichen!", i + 1);
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Transport header for the submission. No Procedure is assigned, so the property
        /// initializer supplies the eubp procedure URI. DataType is derived from the names of all
        /// the message files and is empty when no name matches EBE or EBF.
        /// </summary>
        private void TransportHeaderDerMeldeDateiSetzen(out eXTraRequestSenden eXTraRequestSenden, TransportDaten transportDaten, IEnumerable<MessageDaten> messageDaten)
        {
            eXTraRequestSenden = new eXTraRequestSenden
            {
                TransportHeader = new TransportHeader
                {
                    Absender = new Absender(),
                    Empfaenger = new Empfaenger()
                }
            };

            eXTraRequestSenden.TransportHeader.TestIndicator = GetTestIndicator(transportDaten.TestIndicator);

            eXTraRequestSenden.TransportHeader.Absender.SenderId = new SenderReceiverId
            {
                Id = transportDaten.Absender.Id
            };
            eXTraRequestSenden.TransportHeader.Absender.Name = transportDaten.Absender.Name;

            eXTraRequestSenden.TransportHeader.Empfaenger.ReceiverId = new SenderReceiverId
            {
                Id = transportDaten.Empfaenger.Id
            };
            eXTraRequestSenden.TransportHeader.Empfaenger.Name = transportDaten.Empfaenger.Name;

            eXTraRequestSenden.TransportHeader.RequestDetailsTransport = new RequestDetails
            {
                RequestId = new RequestResponseId
                {
                    Wert = transportDaten.RequestId
                },
                TimeStamp = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
                Application = (Application)transportDaten.Application.Clone(),
                DataType = GetDataTypeFromMessages(messageDaten),
                Scenario = GetScenario(ScenarioType.RequestWithAcknowledgement)
            };
        }
        /// <summary>
        /// Builds one MessageRequest per input, in the same order, each with a header, plug-ins and
        /// a Base64 body of its payload file. On the first failure it returns with a partly filled
        /// request object, which the caller does not write.
        /// </summary>
        private bool MessagesDerMeldeDateiSetzen(ref eXTraRequestSenden eXTraRequestSenden, List<MessageDaten> messageDaten, out string err)
        {
            err = string.Empty;

            #region MessageRequest

            for (int i = 0; i < messageDaten.Count; i++)
            {
                MessageDaten messageTemp = messageDaten[i];

                MessageRequest messageRequest = new MessageRequest();

                #region MessageHeader

                if (!SetzeMessageHeaderRequest(out MessageHeader messageHeader, messageTemp, i, out err))
                {
                    return false;
                }

                messageRequest.MessageHeader = messageHeader;

                #endregion MessageHeader

                #region MessagePlugIns

                if (!SetzeMessagePlugInsRequest(out MessagePlugIns messagePlugIns, messageTemp, i, out err))
                {
                    return false;
                }

                messageRequest.MessagePlugIns = messagePlugIns;

                #endregion MessagePlugIns

                #region MessageBody

                if (!Helper.FileToByteArray(messageTemp.VerschluesselteNutzdatenDatei, out byte[] bytes, out err))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" der {1}. Message kann nicht gelesen werden! {2}", messageTemp.VerschluesselteNutzdatenDatei, i + 1, err);
                    return false;
                }

                string base64CharSequence = string.Empty;
                try
                {
                    base64CharSequence = Solratia.Common.Base64.ToBase64(bytes);
                }
                catch (SolratiaException solratiaException)
                {
                    err = solratiaException.Message;
                }

                // Success is judged by err: it must be empty after a good FileToByteArray call,
                // and it stays set if the conversion threw.
                if (!string.IsNullOrWhiteSpace(err))
                {
                    return false;
                }

                // Version is set to 1.0 explicitly, the same value the MessageBody initializer
                // supplies.
                messageRequest.MessageBody = new MessageBody
                {
                    Version = "1.0",
                    Data = new Data
                    {
                        Base64CharSequence = base64CharSequence
                    }
                };

                #endregion MessageBody

                // The list is created lazily on the first message; since validation demands at
                // least one message, a written request always has a TransportBody.
                if (eXTraRequestSenden.Messages == null)
                {
                    eXTraRequestSenden.Messages = new List<MessageRequest>();
                }

                eXTraRequestSenden.Messages.Add(messageRequest);
            }

            #endregion MessageRequest

            return true;
        }
        /// <summary>
        /// The message TimeStamp is the payload file's creation time, not the current time, and is
        /// formatted without fractional seconds. The data type comes from GetDataType for this one
        /// file. Scenario is set only after the data-type check has passed.
        /// </summary>
        private bool SetzeMessageHeaderRequest(out MessageHeader messageHeader, MessageDaten message, int i, out string err)
        {
            messageHeader = null;
            DateTime fileInfo;
            try
            {
                // Exceptions from creating FileInfo or reading CreationTime, for example for an
                // invalid path string, are turned into err with the message number.
                FileInfo info = new FileInfo(message.VerschluesselteNutzdatenDatei);

                fileInfo = info.CreationTime;
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Datei \"{0}\" der {1}. Message kann nicht gelesen werden! {2}", message.VerschluesselteNutzdatenDatei, i + 1, ex.Message);
                return false;
            }

            // Sender and receiver get both Id and the SenderID or ReceiverID element; only the
            // element is serialized, because Id is XmlIgnore.
            messageHeader = new MessageHeader
            {
                Absender = new Absender
                {
                    SenderId = new SenderReceiverId
                    {
                        Id = message.Absender.Id
                    },
                    Id = message.Absender.Id,
                    Name = message.Absender.Name
                },

                Empfaenger = new Empfaenger
                {
                    ReceiverId = new SenderReceiverId
                    {
                        Id = message.Empfaenger.Id
                    },
                    Name = message.Empfaenger.Name,
                    Id = message.Empfaenger.Id
                },

                RequestDetails = new RequestDetails
                {
                    RequestId = new RequestResponseId
                    {
                        Wert = message.RequestId
                    },
                    TimeStamp = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ssZ}", fileInfo),
                    DataType = GetDataType(message.VerschluesselteNutzdatenDatei, out err)
                }
            };

            // err here is the one GetDataType set in the initializer above; on failure the header
            // object already exists but the method reports false.
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Procedure der {0}. Message kann nicht ermittelt werden! {1}", i + 1, err);
                return false;
            }

            messageHeader.RequestDetails.Scenario = GetScenario(ScenarioType.RequestWithAcknowledgement);

            return true;
        }
        /// <summary>
        /// Builds the DataSource and DataTransforms plug-ins of one message. The container name
        /// comes from GetDataContainerName, and whatever err that call sets stays in the out
        /// parameter. The return value is true once the object is built, and the byte counts are
        /// copied from the caller's Kompression and Verschluesselung objects.
        /// </summary>
        private bool SetzeMessagePlugInsRequest(out MessagePlugIns messagePlugIns, MessageDaten message, int i, out string err)
        {
            messagePlugIns = null;
            DateTime fileInfo;
            try
            {
                FileInfo info = new FileInfo(message.VerschluesselteNutzdatenDatei);

                // The creation time is read a second time, for the container's created attribute,
                // in the same format as the header timestamp.
                fileInfo = info.CreationTime;
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Datei \"{0}\" der {1}. Message kann nicht gelesen werden! {2}", message.VerschluesselteNutzdatenDatei, i + 1, ex.Message);
                return false;
            }

            // Unlike the receipt request, both transforms carry InputData and OutputData, taken
            // directly from the four sizes MessageDatenGueltig has checked for non-zero.
            messagePlugIns = new MessagePlugIns
            {
                DataSource = new DataSource
                {
                    DataContainer = new DataContainer
                    {
                        Type = "http://www.extra-standard.de/container/FILE",
                        Name = GetDataContainerName(message, out err),
                        Erzeugt = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ssZ}", fileInfo),
                        Encoding = message.Encoding
                    }
                },

                DataTransforms = new DataTransforms
                {
                    Compression = new Compression
                    {
                        Algorithmus = new Algorithmus
                        {
                            AlgorithmusId = GetCompression(message.Kompression.KompressionsVerfahren)
                        },
                        InputData = new ByteInfo
                        {
                            Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", message.Kompression.DateiGroesseVorTransformation)
                        },
                        OutputData = new ByteInfo
                        {
                            Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", message.Kompression.DateiGroesseNachTransformation)
                        }
                    },

                    Encryption = new Encryption
                    {
                        Algorithmus = new Algorithmus
                        {
                            AlgorithmusId = GetEncryption(message.Verschluesselung.VerschlueselungsVerfahren)
                        },
                        InputData = new ByteInfo
                        {
                            Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", message.Verschluesselung.DateiGroesseVorTransformation)
                        },
                        OutputData = new ByteInfo
                        {
                            Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", message.Verschluesselung.DateiGroesseNachTransformation)
                        }
                    }
                }
            };

            return true;
        }

        #endregion Meldedateirequest

        #region Statusabfragerequest

        /// <summary>
        /// Builds the status query. The datenannahmeStelle argument is the value that
        /// StatusabfrageParameterGueltig and StatusabfrageDateiErzeugen receive as the response id,
        /// so '*' or a specific id ends up in the query arguments. verfahren decides the test
        /// indicator and the data-type filter. Unlike the receipt request, the plug-ins carry only
        /// algorithm URIs, without byte counts.
        /// </summary>
        public bool StatusabfrageRequestErzeugen(string requestDatei, string datenannahmeStelle, string verfahren, int maximaleAnzahlAbzurufenderPackages, TransportDaten transportDaten, Crypt.VerschluesselungsParameter verschluesselungsParameter, out string err)
        {
            if (!StatusParameterGueltig(datenannahmeStelle, verfahren, maximaleAnzahlAbzurufenderPackages, transportDaten, requestDatei, out err))
            {
                return false;
            }

            // The temporary query file has a fixed name in the system temp folder, so every call
            // uses the same path. It is deleted once its bytes are in the body.
            string tempDatei = Path.Combine(Path.GetTempPath(), "Statusabfrage.xml");

            // The sender id from the transport data is what goes into the SenderID query argument
            // when both response id and verfahren are wildcards.
            if (!StatusabfrageDateiErzeugen(datenannahmeStelle, verfahren, maximaleAnzahlAbzurufenderPackages, transportDaten.Absender.Id, tempDatei, out err))
            {
                return false;
            }

            #region Transport-Header erstellen

            TransportHeaderDerStatusabfrageSetzen(out eXTraRequestStatusabfrage eXTraRequestStatusabfrage, verfahren, transportDaten);

            #endregion Transport-Header erstellen

            #region Daten verschlüsseln

            // Encryption is skipped entirely when no parameters are given; the body then carries
            // the plain DataRequest XML.
            if (verschluesselungsParameter != null && !VerschluessleDatei(tempDatei, verschluesselungsParameter, out err))
            {
                Helper.LoescheDatei(tempDatei);
                return false;
            }

            #endregion Daten verschlüsseln

            #region Transport-Plugins erstellen

            TransportPluginsDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage, transportDaten);

            #endregion Transport-Plugins erstellen

            #region Transport-Body erstellen

            if (!TransportBodyDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage, tempDatei, out err))
            {
                return false;
            }

            #endregion Transport-Body erstellen

            Helper.LoescheDatei(tempDatei);

            #region Request-Datei schreiben

            if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestStatusabfrage), eXTraRequestStatusabfrage, out err, eXTraRequestStatusabfrage.GetNameSpaces()))
            {
                Helper.LoescheDatei(requestDatei);
                return false;
            }

            #endregion Request-Datei schreiben

            return true;
        }
        /// <summary>
        /// Runs the query-level checks first, then the transport data, then the status-specific
        /// rules: a non-blank contact address, compression data, known encryption data, a valid
        /// target path and at least one package to fetch.
        /// </summary>
        private bool StatusParameterGueltig(string datenannahmeStelle, string verfahren, int maximaleAnzahlAbzurufenderPackages, TransportDaten transportDaten, string requestDatei, out string err)
        {
            if (!StatusabfrageParameterGueltig(datenannahmeStelle, verfahren, out err))
            {
                return false;
            }

            if (!TransportDatenGueltig(transportDaten, out err))
            {
                return false;
            }
            // TransportDatenGueltig has already ruled out a null address object by the time
            // Adresse is read here.
            if (string.IsNullOrWhiteSpace(transportDaten.KontaktEmailAdresse.Adresse))
            {
                err = "Die Kontakt-E-Mail-Adresse ist leer!";
                return false;
            }
            if (transportDaten.Kompression == null)
            {
                err = "Die Kompressionsdaten wurden nicht angegeben!";
                return false;
            }

            if (transportDaten.Verschluesselung == null)
            {
                err = "Die Verschlüsselungsdaten wurden nicht angegeben!";
                return false;
            }

            if (transportDaten.Verschluesselung.VerschlueselungsVerfahren == Crypt.EncryptionType.Unknown)
            {
                err = "Das Verschlüsselungsverfahren wurde nicht angegeben!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(requestDatei))
            {
                err = "Die Antwortdatei wurde nicht angegeben!";
                return false;
            }

            if (!Helper.PathValid(requestDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
                return false;
            }

            // A maximum of 0 or below fails. 1 is the smallest accepted value, and
            // StatusabfrageSetzen writes it as text into MaximumMessages.
            if (maximaleAnzahlAbzurufenderPackages < 1)
            {
                err = "Die maximale Anzahl abzurufender Rückmeldungen muss größer als \"0\" sein!";
                return false;
            }

            return true;
        }
        /// <summary>
        /// Creates the status request through the out parameter and fills its header. The header
        /// names the DataRequest data type and the request-with-response scenario.
        /// </summary>
        private void TransportHeaderDerStatusabfrageSetzen(out eXTraRequestStatusabfrage eXTraRequestStatusabfrage, string verfahren, TransportDaten transportDaten)
        {
            eXTraRequestStatusabfrage = new eXTraRequestStatusabfrage
            {
                TransportHeader = new TransportHeader
                {
                    Absender = new Absender(),
                    Empfaenger = new Empfaenger()
                }
            };

            // The indicator comes from verfahren, not from TransportDaten.TestIndicator. A value
            // starting with 'T' or 't', such as 'T*', gives PROCESS; anything else, such as 'E*',
            // gives NONE.
            eXTraRequestStatusabfrage.TransportHeader.TestIndicator = GetTestIndicator(verfahren.StartsWith("T", StringComparison.OrdinalIgnoreCase) ? TestIndicatorType.Testdaten : TestIndicatorType.Echtdaten);

            eXTraRequestStatusabfrage.TransportHeader.Absender.SenderId = new SenderReceiverId
            {
                Id = transportDaten.Absender.Id
            };
            eXTraRequestStatusabfrage.TransportHeader.Absender.Name = transportDaten.Absender.Name;

            eXTraRequestStatusabfrage.TransportHeader.Empfaenger.ReceiverId = new SenderReceiverId
            {
                Id = transportDaten.Empfaenger.Id
            };
            eXTraRequestStatusabfrage.TransportHeader.Empfaenger.Name = transportDaten.Empfaenger.Name;

            eXTraRequestStatusabfrage.TransportHeader.RequestDetailsTransport = new RequestDetails
            {
                RequestId = new RequestResponseId
                {
                    Wert = transportDaten.RequestId
                },
                TimeStamp = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
                Application = (Application)transportDaten.Application.Clone(),
                Procedure = "http://www.extra-standard.de/procedures/eubp",
                DataType = "http://www.extra-standard.de/datatypes/DataRequest",
                Scenario = GetScenario(ScenarioType.RequestWithResponse)
            };
        }
        /// <summary>
        /// Only the algorithm ids are written; neither transform receives InputData or OutputData
        /// here.
        /// </summary>
        private void TransportPluginsDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage eXTraRequestStatusabfrage, TransportDaten transportDaten)
        {
            eXTraRequestStatusabfrage.TransportPlugIns = new PlugIns
            {
                DataTransforms = new DataTransforms
                {
                    Compression = new Compression
                    {
                        Algorithmus = new Algorithmus
                        {
                            AlgorithmusId = GetCompression(transportDaten.Kompression.KompressionsVerfahren)
                        }
                    },
                    Encryption = new Encryption
                    {
                        Algorithmus = new Algorithmus
                        {
                            AlgorithmusId = GetEncryption(transportDaten.Verschluesselung.VerschlueselungsVerfahren)
                        }
                    }
                }
            };
        }
        /// <summary>
        /// Same as the receipt body builder apart from the target type. Success again depends on
        /// err being empty afterwards, and only the helper's own exception type is caught.
        /// </summary>
        private bool TransportBodyDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage eXTraRequestStatusabfrage, string xmlDatei, out string err)
        {
            if (!Helper.FileToByteArray(xmlDatei, out byte[] bytes, out err))
            {
                return false;
            }

            string base64CharSequence = string.Empty;
            try
            {
                base64CharSequence = Solratia.Common.Base64.ToBase64(bytes);
            }
            catch (SolratiaException solratiaException)
            {
                err = solratiaException.Message;
            }

            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            eXTraRequestStatusabfrage.TransportBody = new TransportBody
            {
                Data = new Data
                {
                    Base64CharSequence = base64CharSequence
                }
            };

            return true;
        }

        #endregion Statusabfragerequest


        #region Quittungsresponse

        /// <summary>
        /// Reads a receipt-confirmation response. An existing, non-empty file is first classified.
        /// An error report is tried against the eXTra error class and, if that fails, against the
        /// XML error class; any other file is read as eXTraResponseQuittung. When validation
        /// starts, exactly one of the three objects is non-null.
        /// </summary>
        public bool LeseQuittungsResponse(string datei, out Response response, out string err)
        {
            response = null;
            if (!File.Exists(datei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
                return false;
            }

            long len = Helper.GetFileLength(datei, out err);

            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            // A zero-length file is refused before any XML parsing is attempted.
            if (len == 0)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
                return false;
            }

            // A non-empty err from the classification ends the read with that message, before any
            // deserialization.
            bool istFehlerbericht = Xml.ResponseIstEinFehlerbericht(datei, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            eXTraResponseExtraError responseExtraError = null;
            eXTraResponseXmlError responseXmlError = null;
            eXTraResponseQuittung quittungResponse = null;

            if (istFehlerbericht)
            {
                ///Testweise wird das Schema und damit die Zuordnung angepasst, um Fehler von Fremdsoftware abfangen zu können.

                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseExtraError), out object temp, out err))
                {
                    // The second attempt overwrites err, so when both fail the caller sees the XML
                    // error class's message rather than the first one.
                    if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseXmlError), out temp, out err))
                    {
                        return false;
                    }

                    responseXmlError = (eXTraResponseXmlError)temp;
                }
                else
                {
                    responseExtraError = (eXTraResponseExtraError)temp;
                }
            }
            else
            {
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseQuittung), out object temp, out err))
                {
                    return false;
                }

                quittungResponse = (eXTraResponseQuittung)temp;
            }

            // Validation messages get a common prefix. On success, response is mapped from
            // whichever object was read.
            if (!ReponseQuittungGueltig(quittungResponse, responseExtraError, responseXmlError, out err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei ist ungültig! {0}", err);
                return false;
            }

            SetResponseQuittung(quittungResponse, responseExtraError, responseXmlError, out response);

            return true;
        }
        /// <summary>
        /// Only a regular confirmation is checked in depth: sender, receiver and response details.
        /// Error documents are accepted as read, so their content reaches SetResponseError
        /// unchecked.
        /// </summary>
        private bool ReponseQuittungGueltig(eXTraResponseQuittung quittungResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out string err)
        {
            err = string.Empty;

            if (quittungResponse == null && responseExtraError == null && responseXmlError == null)
            {
                err = "Der Response wurde nicht angegeben.";
                return false;
            }


            if (quittungResponse != null)
            {
                if (!ResponseAbsenderGueltig(quittungResponse.TransportHeader.Absender, out err))
                {
                    return false;
                }

                if (!ResponseEmpfaengerGueltig(quittungResponse.TransportHeader.Empfaenger, out err))
                {
                    return false;
                }

                if (!ResponseDetailsGueltig(quittungResponse.TransportHeader.ResponseDetailsTransport, out err))
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Creates the response, attaches any error and, for a regular confirmation, copies ids,
        /// names and report. Blank names become empty strings, while ids are copied as read. Report
        /// flags are copied in document order, with their weight converted by GetReportEnum.
        /// </summary>
        private static void SetResponseQuittung(eXTraResponseQuittung quittungResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out Response response)
        {
            response = null;
            if (quittungResponse == null && responseExtraError == null && responseXmlError == null)
            {
                return;
            }

            response = new Response();

            SetResponseError(response, responseExtraError, responseXmlError);

            if (quittungResponse == null)
            {
                return;
            }

            // The request id is read from the echoed RequestDetails, which the validator does not
            // check; the response id comes from the validated ResponseDetails.
            response.RequestId = quittungResponse.TransportHeader.RequestDetailsTransport.RequestId.Wert;
            response.ResponseId = quittungResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Wert;
            response.AbsenderId = quittungResponse.TransportHeader.Absender.SenderId.Id;
            response.AbsenderName = string.IsNullOrWhiteSpace(quittungResponse.TransportHeader.Absender.Name) ? string.Empty : quittungResponse.TransportHeader.Absender.Name;
            response.EmpfaengerId = quittungResponse.TransportHeader.Empfaenger.ReceiverId.Id;
            response.EmpfaengerName = string.IsNullOrWhiteSpace(quittungResponse.TransportHeader.Empfaenger.Name) ? string.Empty : quittungResponse.TransportHeader.Empfaenger.Name;

            response.ReportHighestWeight = quittungResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight.GetReportEnum();

            response.ReportFlags = new List<ResponseReportFlags>();
            foreach (ReportFlag resultReportFlag in quittungResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
            {
                ResponseReportFlags responseReportFlag = new ResponseReportFlags
                {
                    Weight = resultReportFlag.Weight.GetReportEnum(),
                    Code = resultReportFlag.Code,
                    Text = resultReportFlag.Text
                };

                response.ReportFlags.Add(responseReportFlag);
            }
        }

        #endregion Quittungsresponse

        #region Meldedateiresponse

        /// <summary>
        /// Reader for the submission response, with the same classification and fallback as the
        /// receipt reader; a regular answer is deserialized as eXTraResponseSenden.
        /// </summary>
        public bool LeseMeldeDateiResponse(string datei, out Response response, out string err)
        {
            response = null;
            if (!File.Exists(datei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
                return false;
            }

            long len = Helper.GetFileLength(datei, out err);

            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            if (len == 0)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
                return false;
            }

            bool istFehlerbericht = Xml.ResponseIstEinFehlerbericht(datei, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            eXTraResponseExtraError responseExtraError = null;
            eXTraResponseXmlError responseXmlError = null;
            eXTraResponseSenden sendenResponse = null;

            if (istFehlerbericht)
            {
                ///Testweise wird das Schema und damit die Zuordnung angepasst, um Fehler von Fremdsoftware abfangen zu können.

                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseExtraError), out object temp, out err))
                {
                    if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseXmlError), out temp, out err))
                    {
                        return false;
                    }

                    responseXmlError = (eXTraResponseXmlError)temp;
                }
                else
                {
                    responseExtraError = (eXTraResponseExtraError)temp;
                }
            }
            else
            {
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseSenden), out object temp, out err))
                {
                    return false;
                }

                sendenResponse = (eXTraResponseSenden)temp;
            }

            if (!ReponseSendenGueltig(sendenResponse, responseExtraError, responseXmlError, out err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei ist ungültig! {0}", err);
                return false;
            }

            SetResponseSenden(sendenResponse, responseExtraError, responseXmlError, out response);

            return true;
        }
        /// <summary>
        /// For a regular answer, each message's sender, receiver and response details are validated
        /// as well, and failures are prefixed with the 1-based message number.
        /// </summary>
        private bool ReponseSendenGueltig(eXTraResponseSenden sendenResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out string err)
        {
            err = string.Empty;

            if (sendenResponse == null && responseExtraError == null && responseXmlError == null)
            {
                err = "Der Response wurde nicht angegeben.";
                return false;
            }


            if (sendenResponse != null)
            {
                if (!ResponseAbsenderGueltig(sendenResponse.TransportHeader.Absender, out err))
                {
                    return false;
                }

                if (!ResponseEmpfaengerGueltig(sendenResponse.TransportHeader.Empfaenger, out err))
                {
                    return false;
                }

                if (!ResponseDetailsGueltig(sendenResponse.TransportHeader.ResponseDetailsTransport, out err))
                {
                    return false;
                }

                // Messages are checked in document order, and the first invalid one ends the
                // validation.
                for (int i = 0; i < sendenResponse.Messages.Count; i++)
                {
                    MessageResponse messageResponse = sendenResponse.Messages[i];

                    if (!ResponseAbsenderGueltig(messageResponse.MessageHeader.Absender, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die {0}. Message ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }

                    if (!ResponseEmpfaengerGueltig(messageResponse.MessageHeader.Empfaenger, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die {0}. Message ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }

                    if (!ResponseDetailsGueltig(messageResponse.MessageHeader.ResponseDetails, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die {0}. Message ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Maps header data as for the receipt and adds one ResponseMessage per message, with
        /// MessageNummer starting at 1. Payloads are copied as Base64 text. Unlike SetzeMessages,
        /// no algorithm, data type or file name is derived here.
        /// </summary>
        private void SetResponseSenden(eXTraResponseSenden sendenResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out Response response)
        {
            response = null;
            if (sendenResponse == null && responseExtraError == null && responseXmlError == null)
            {
                return;
            }

            response = new Response();

            SetResponseError(response, responseExtraError, responseXmlError);

            if (sendenResponse == null)
            {
                return;
            }

            response.Messages = new List<ResponseMessage>();
            response.RequestId = sendenResponse.TransportHeader.RequestDetailsTransport.RequestId.Wert;
            response.ResponseId = sendenResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Wert;
            response.AbsenderId = sendenResponse.TransportHeader.Absender.SenderId.Id;
            response.AbsenderName = string.IsNullOrWhiteSpace(sendenResponse.TransportHeader.Absender.Name) ? string.Empty : sendenResponse.TransportHeader.Absender.Name;
            response.EmpfaengerId = sendenResponse.TransportHeader.Empfaenger.ReceiverId.Id;
            response.EmpfaengerName = string.IsNullOrWhiteSpace(sendenResponse.TransportHeader.Empfaenger.Name) ? string.Empty : sendenResponse.TransportHeader.Empfaenger.Name;

            response.ReportHighestWeight = sendenResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight.GetReportEnum();

            response.ReportFlags = new List<ResponseReportFlags>();
            foreach (ReportFlag resultReportFlag in sendenResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
            {
                ResponseReportFlags responseReportFlag = new ResponseReportFlags
                {
                    Weight = resultReportFlag.Weight.GetReportEnum(),
                    Code = resultReportFlag.Code,
                    Text = resultReportFlag.Text
                };

                response.ReportFlags.Add(responseReportFlag);
            }

            for (int i = 0; i < sendenResponse.Messages.Count; i++)
            {
                MessageResponse messageResponse = sendenResponse.Messages[i];
                ResponseMessage responseMessage = new ResponseMessage
                {
                    MessageNummer = i + 1,

                    RequestId = messageResponse.MessageHeader.RequestDetails.RequestId.Wert,
                    ResponseId = messageResponse.MessageHeader.ResponseDetails.ResponseId.Wert,
                    AbsenderId = messageResponse.MessageHeader.Absender.SenderId.Id,
                    AbsenderName = string.IsNullOrWhiteSpace(messageResponse.MessageHeader.Absender.Name) ? string.Empty : messageResponse.MessageHeader.Absender.Name,
                    EmpfaengerId = messageResponse.MessageHeader.Empfaenger.ReceiverId.Id,
                    EmpfaengerName = string.IsNullOrWhiteSpace(messageResponse.MessageHeader.Empfaenger.Name) ? string.Empty : messageResponse.MessageHeader.Empfaenger.Name,
                    ReportHighestWeight = messageResponse.MessageHeader.ResponseDetails.Report.HighestWeight.GetReportEnum(),
                    ReportFlags = new List<ResponseReportFlags>()
                };

                foreach (ReportFlag resultReportFlag in messageResponse.MessageHeader.ResponseDetails.Report.ReportFlags)
                {
                    ResponseReportFlags responseReportFlag = new ResponseReportFlags
                    {
                        Weight = resultReportFlag.Weight.GetReportEnum(),
                        Code = resultReportFlag.Code,
                        Text = resultReportFlag.Text
                    };

                    responseMessage.ReportFlags.Add(responseReportFlag);
                }

                // Missing bodies or data give an empty string rather than null, so consumers can
                // test the payload with one emptiness check.
                responseMessage.Base64CharSequence = string.Empty;
                if (!string.IsNullOrWhiteSpace(messageResponse.MessageBody?.Data?.Base64CharSequence))
                {
                    responseMessage.Base64CharSequence = messageResponse.MessageBody.Data.Base64CharSequence;
                }

                response.Messages.Add(responseMessage);
            }
        }

        #endregion Meldedateiresponse

        #region Statusabfrageresponse

        /// <summary>
        /// LeseStatusabfrageResponse liest das Eingabedatei aus dem Verzeichnis
        /// </summary>
        /// <param name="datei">Pfad des Dateinamen</param>
        /// <param name="response">prüft ob der Dateiinhalt eXTraResponseStatusabfrage,  eXTraResponseStatusabfrageTransformedData, eXTraResponseExtraError enthält.</param>
        /// <param name="err">Ausgabe des Fehlerwertes.</param>
        /// <returns>wenn bei der Übergabedatei kein vollständiger Dateiinhalt und Transaktionsfehler vorhanden ist, dann Rückgabewert false.</returns>
        public bool LeseStatusabfrageResponse(string datei, out Response response, out string err)
        {
            // Status responses come in three shapes: an error report, an answer whose body holds
            // TransformedData, and an answer with a list of messages. The branches are tried in
            // that order, so a file that is both an error report and contains transformed data is
            // read as an error.
            response = null;
            if (!File.Exists(datei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
                return false;
            }

            long len = Helper.GetFileLength(datei, out err);

            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            if (len == 0)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
                return false;
            }

            bool istFehlerbericht = Xml.ResponseIstEinFehlerbericht(datei, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            // Both classifications are made before branching, and a helper failure in either one
            // stops the read.
            bool containsTransformedData = Xml.ResponseEnthaeltTransformedData(datei, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            eXTraResponseExtraError responseExtraError = null;
            eXTraResponseXmlError responseXmlError = null;
            eXTraResponseStatusabfrage statusabfrageResponse = null;
            eXTraResponseStatusabfrageTransformedData statusabfrageResponseTransformedData = null;
            object temp;

            // The fallback from the eXTra error class to the XML error class works as in the other
            // readers.
            if (istFehlerbericht)
            {
                ///Testweise wird das Schema und damit die Zuordnung angepasst, um Fehler von Fremdsoftware abfangen zu können.

                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseExtraError), out temp, out err))
                {
                    if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseXmlError), out temp, out err))
                    {
                        return false;
                    }

                    responseXmlError = (eXTraResponseXmlError)temp;
                }
                else
                {
                    responseExtraError = (eXTraResponseExtraError)temp;
                }
            }
            else if (containsTransformedData)
            {
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseStatusabfrageTransformedData), out temp, out err))
                {
                    return false;
                }

                statusabfrageResponseTransformedData = (eXTraResponseStatusabfrageTransformedData)temp;
            }
            else
            {
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseStatusabfrage), out temp, out err))
                {
                    return false;
                }

                statusabfrageResponse = (eXTraResponseStatusabfrage)temp;
            }

            // On success, SetResponseStatusabfrage maps whichever of the four objects is non-null.
            if (!ReponseStatusabfrageGueltig(statusabfrageResponse, statusabfrageResponseTransformedData, responseExtraError, responseXmlError, out err))
            {
                err = "Die Datei ist ungültig! " + err;
                return false;
            }

            SetResponseStatusabfrage(statusabfrageResponse, statusabfrageResponseTransformedData, responseExtraError, responseXmlError, out response);

            return true;
        }

        ///<summary>
        ///ReponseStatusabfrageGueltig prüft bei der eXTraResponseStatusabfrage, bei der eXTraResponseStatusabfrageTransformedData, bei der  eXTraResponseExtraError und der eXTraResponseXmlError ob ein Wert vorhanden ist.
        ///</summary>
        ///<param name="statusabfrageResponse">Objekt-Parameter eXTraResponseStatusabfrage</param>
        ///<param name="statusabfrageResponseTransformedData">Objekt-Parameter eXTraResponseStatusabfrageTransformedData</param> 
        ///<param name="responseExtraError">Objekt-Parameter eXTraResponseExtraError</param>
        ///<param name="responseXmlError">Objekt-Parameter eXTraResponseXmlError</param>
        ///<param name="err">Abfrage prüft ob bei einem der const.-Wert vorhanden ist. Wenn kein bzw. nicht vollständig Wert/e vorhanden ist.</param>
        ///<returns>Gültige Formatprüfung für Response.</returns>
        private bool ReponseStatusabfrageGueltig(eXTraResponseStatusabfrage statusabfrageResponse, eXTraResponseStatusabfrageTransformedData statusabfrageResponseTransformedData, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out string err)
        {
            // A plain status answer is validated like a submission answer, plus each message's
            // plug-ins. A transformed-data answer gets the header checks and, when its body
            // element is present, a non-blank TransformedData; a missing body is accepted. Error
            // documents pass without checks.
            err = string.Empty;

            if (statusabfrageResponse == null && statusabfrageResponseTransformedData == null && responseExtraError == null && responseXmlError == null)
            {
                err = "Der Response wurde nicht angegeben.";
                return false;
            }

            if (statusabfrageResponse != null)
            {
                if (!ResponseAbsenderGueltig(statusabfrageResponse.TransportHeader.Absender, out err))
                {
                    return false;
                }

                if (!ResponseEmpfaengerGueltig(statusabfrageResponse.TransportHeader.Empfaenger, out err))
                {
                    return false;
                }

                if (!ResponseDetailsGueltig(statusabfrageResponse.TransportHeader.ResponseDetailsTransport, out err))
                {
                    return false;
                }

                for (int i = 0; i < statusabfrageResponse.Messages.Count; i++)
                {
                    MessageResponse messageResponse = statusabfrageResponse.Messages[i];

                    if (!ResponseAbsenderGueltig(messageResponse.MessageHeader.Absender, out err))
                    {
                        err = string.Format("Die {0}. Message ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }

                    if (!ResponseEmpfaengerGueltig(messageResponse.MessageHeader.Empfaenger, out err))
                    {
                        err = string.Format("Die {0}. Message ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }

                    if (!ResponseDetailsGueltig(messageResponse.MessageHeader.ResponseDetails, out err))
                    {
                        err = string.Format("Die {0}. Message ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }

                    if (!ResponseMessagePlugInsGueltig(messageResponse.MessagePlugIns, out err))
                    {
                        err = string.Format("Die {0}. Message ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }
                }
            }

            // Reached after a plain answer passes its checks, and directly for error-only input;
            // both return true here.
            if (statusabfrageResponseTransformedData == null)
            {
                return true;
            }

            if (!ResponseAbsenderGueltig(statusabfrageResponseTransformedData.TransportHeader.Absender, out err))
            {
                return false;
            }

            if (!ResponseEmpfaengerGueltig(statusabfrageResponseTransformedData.TransportHeader.Empfaenger, out err))
            {
                return false;
            }

            if (!ResponseDetailsGueltig(statusabfrageResponseTransformedData.TransportHeader.ResponseDetailsTransport, out err))
            {
                return false;
            }

            // A body that is present but has blank TransformedData fails; an absent body passes.
            if (statusabfrageResponseTransformedData.TransportBodyTransformedData != null && string.IsNullOrWhiteSpace(statusabfrageResponseTransformedData.TransportBodyTransformedData.TransformedData))
            {
                err = "TransformedData wurde nicht angegeben!";
                return false;
            }

            return true;
        }
        ///<summary>
        ///SetResponseStatusabfrage erstellt Ausgabeparameter.
        ///</summary>
        ///<param name="statusabfrageResponse">Die Parameter eXTraResponseStatusabfrage, eXTraResponseStatusabfrageTransformedData und Parameter eXTraResponseExtraError, eXTraResponseXmlError werden, wenn ein const.-Wert vorhanden ist, in das Ausgabebeobjekt überführt.</param>
        ///<param name="statusabfrageResponseTransformedData">Die Parameter eXTraResponseStatusabfrage, eXTraResponseStatusabfrageTransformedData und Parameter eXTraResponseExtraError, eXTraResponseXmlError werden, wenn ein const.-Wert vorhanden ist, in das Ausgabebeobjekt überführt.</param> 
        ///<param name="responseExtraError">Die Parameter eXTraResponseStatusabfrage, eXTraResponseStatusabfrageTransformedData und Parameter eXTraResponseExtraError, eXTraResponseXmlError werden, wenn ein const.-Wert vorhanden ist, in das Ausgabebeobjekt überführt.</param>
        ///<param name="responseXmlError">Die Parameter eXTraResponseStatusabfrage, eXTraResponseStatusabfrageTransformedData und Parameter eXTraResponseExtraError, eXTraResponseXmlError werden, wenn ein const.-Wert vorhanden ist, in das Ausgabebeobjekt überführt.</param>
        ///<param name="response">Die Parameter eXTraResponseStatusabfrage, eXTraResponseStatusabfrageTransformedData und Parameter eXTraResponseExtraError, eXTraResponseXmlError werden, wenn ein const.-Wert vorhanden, in das Ausgabebeobjekt überführt.</param>
        private void SetResponseStatusabfrage(eXTraResponseStatusabfrage statusabfrageResponse, eXTraResponseStatusabfrageTransformedData statusabfrageResponseTransformedData, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out Response response)
        {
            // Maps the status answer. The raw TestIndicator string and the transport plug-ins are
            // passed through, and header fields and flags are copied. For a plain answer the
            // messages come from SetzeMessages with transformedData false, so known
            // transport-level algorithms override message-level ones. A transformed-data answer
            // gets an empty Messages list plus its TransformedData string, unparsed.
            response = null;
            if (statusabfrageResponse == null && statusabfrageResponseTransformedData == null && responseExtraError == null && responseXmlError == null)
            {
                return;
            }

            response = new Response();

            SetResponseError(response, responseExtraError, responseXmlError);

            //ÜB 3.3: Informationen PlugIns zur Statusabfrageantwort
            if (statusabfrageResponse != null)
            {
                // The indicator stays the raw URI string here; SetzeMessages parses it separately
                // to choose file-name prefixes.
                response.TestIndicator = statusabfrageResponse.TransportHeader.TestIndicator;
                response.TransportPlugIns = statusabfrageResponse.TransportPlugIns;

                response.Messages = new List<ResponseMessage>();
                response.RequestId = statusabfrageResponse.TransportHeader.RequestDetailsTransport.RequestId.Wert;
                response.ResponseId = statusabfrageResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Wert;
                response.AbsenderId = statusabfrageResponse.TransportHeader.Absender.SenderId.Id;
                response.AbsenderName = string.IsNullOrWhiteSpace(statusabfrageResponse.TransportHeader.Absender.Name) ? string.Empty : statusabfrageResponse.TransportHeader.Absender.Name;
                response.EmpfaengerId = statusabfrageResponse.TransportHeader.Empfaenger.ReceiverId.Id;
                response.EmpfaengerName = string.IsNullOrWhiteSpace(statusabfrageResponse.TransportHeader.Empfaenger.Name) ? string.Empty : statusabfrageResponse.TransportHeader.Empfaenger.Name;

                response.ReportHighestWeight = statusabfrageResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight.GetReportEnum();

                response.ReportFlags = new List<ResponseReportFlags>();
                foreach (ResponseReportFlags responseReportFlag in statusabfrageResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags.Select(
                    reportFlag => new ResponseReportFlags
                    {
                        Weight = reportFlag.Weight.GetReportEnum(),
                        Code = reportFlag.Code,
                        Text = reportFlag.Text
                    }))
                {
                    response.ReportFlags.Add(responseReportFlag);
                }

                SetzeMessages(statusabfrageResponse.TransportHeader.TestIndicator, statusabfrageResponse.TransportPlugIns, statusabfrageResponse.Messages, false, out List<ResponseMessage> messages);

                response.Messages.AddRange(messages);

                // The plain branch returns here, so the transformed-data mapping below runs only
                // when no plain answer was read.
                return;
            }

            if (statusabfrageResponseTransformedData == null)
            {
                return;
            }

            response.TestIndicator = statusabfrageResponseTransformedData.TransportHeader.TestIndicator;
            response.TransportPlugIns = statusabfrageResponseTransformedData.TransportPlugIns;

            response.Messages = new List<ResponseMessage>();

            response.RequestId = statusabfrageResponseTransformedData.TransportHeader.RequestDetailsTransport.RequestId.Wert;
            response.ResponseId = statusabfrageResponseTransformedData.TransportHeader.ResponseDetailsTransport.ResponseId.Wert;
            response.AbsenderId = statusabfrageResponseTransformedData.TransportHeader.Absender.SenderId.Id;
            response.AbsenderName = string.IsNullOrWhiteSpace(statusabfrageResponseTransformedData.TransportHeader.Absender.Name) ? string.Empty : statusabfrageResponseTransformedData.TransportHeader.Absender.Name;
            response.EmpfaengerId = statusabfrageResponseTransformedData.TransportHeader.Empfaenger.ReceiverId.Id;
            response.EmpfaengerName = string.IsNullOrWhiteSpace(statusabfrageResponseTransformedData.TransportHeader.Empfaenger.Name) ? string.Empty : statusabfrageResponseTransformedData.TransportHeader.Empfaenger.Name;

            response.ReportHighestWeight = statusabfrageResponseTransformedData.TransportHeader.ResponseDetailsTransport.Report.HighestWeight.GetReportEnum();

            response.ReportFlags = new List<ResponseReportFlags>();
            foreach (ResponseReportFlags responseReportFlag in statusabfrageResponseTransformedData.TransportHeader.ResponseDetailsTransport.Report.ReportFlags.Select(
                reportFlag => new ResponseReportFlags
                {
                    Weight = reportFlag.Weight.GetReportEnum(),
                    Code = reportFlag.Code,
                    Text = reportFlag.Text
                }))
            {
                response.ReportFlags.Add(responseReportFlag);
            }

            // A transformed-data answer without a body leaves TransformedData null.
            if (statusabfrageResponseTransformedData.TransportBodyTransformedData == null)
            {
                return;
            }

            response.TransformedData = statusabfrageResponseTransformedData.TransportBodyTransformedData.TransformedData;
        }

        /// <summary>
        /// Converts deserialized response messages into ResponseMessage objects numbered from 1.
        /// For each one it copies header data, flags, encoding and Base64 payload, works out the
        /// compression and encryption algorithms, and then the file name and sequence number. With
        /// transformedData false, a known transport-level algorithm overrides the message-level
        /// one. The header's test indicator decides whether file names start with E, T or '?'.
        /// </summary>
        public void SetzeMessages(string transportHeaderTestIndicator, PlugIns transporPlugIns, List<MessageResponse> messages, bool transformedData, out List<ResponseMessage> responseMessages)
        {
            responseMessages = new List<ResponseMessage>();

            ///MessageResponse
            for (int i = 0; i < messages.Count; i++)
            {
                MessageResponse messageResponse = messages[i];

                ResponseMessage responseMessage = new ResponseMessage
                {
                    MessageNummer = i + 1,

                    RequestId = messageResponse.MessageHeader.RequestDetails.RequestId.Wert,     //Message
                    ResponseId = messageResponse.MessageHeader.ResponseDetails.ResponseId.Wert,  //Message                   

                    AbsenderId = messageResponse.MessageHeader.Absender.SenderId.Id,       //Message
                    AbsenderName = string.IsNullOrWhiteSpace(messageResponse.MessageHeader.Absender.Name) ? string.Empty : messageResponse.MessageHeader.Absender.Name,       //Message
                    EmpfaengerId = messageResponse.MessageHeader.Empfaenger.ReceiverId.Id,   //Message
                    EmpfaengerName = string.IsNullOrWhiteSpace(messageResponse.MessageHeader.Empfaenger.Name) ? string.Empty : messageResponse.MessageHeader.Empfaenger.Name,   //Message

                    ReportHighestWeight = messageResponse.MessageHeader.ResponseDetails.Report.HighestWeight.GetReportEnum(),   //Message

                    ReportFlags = new List<ResponseReportFlags>(),
                    Encoding = messageResponse?.MessagePlugIns?.DataSource?.DataContainer?.Encoding
                };

                foreach (ResponseReportFlags responseReportFlag in messageResponse.MessageHeader.ResponseDetails.Report.ReportFlags.Select(
                    reportFlag => new ResponseReportFlags
                    {
                        Weight = reportFlag.Weight.GetReportEnum(),
                        Code = reportFlag.Code,
                        Text = reportFlag.Text
                    }))
                {                                                                        //Message
                    responseMessage.ReportFlags.Add(responseReportFlag);
                }

                responseMessage.Base64CharSequence = string.Empty;              //Message

                if (!string.IsNullOrWhiteSpace(messageResponse.MessageBody?.Data?.Base64CharSequence))
                {
                    responseMessage.Base64CharSequence = messageResponse.MessageBody.Data.Base64CharSequence;
                }

                // Defaults at message level: DataTransforms without Compression means no
                // compression, and without Encryption means Plain. Without any DataTransforms
                // neither property is set here, so both keep their enum default unless the
                // transport level overrides them.
                if (messageResponse.MessagePlugIns?.DataTransforms != null)
                {
                    responseMessage.Kompressionsverfahren = messageResponse.MessagePlugIns.DataTransforms.Compression != null ? GetCompression(messageResponse.MessagePlugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId) : DakotaConstant.Kompressionsverfahren.KeineKompression;
                    responseMessage.Verschluesselungsverfahren = messageResponse.MessagePlugIns.DataTransforms.Encryption != null ? this.GetEncryption(messageResponse.MessagePlugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId) : Crypt.EncryptionType.Plain;
                }

                if (!transformedData)
                {
                    // Example: message-level /NONE compression and a transport id ending in /GZIP
                    // give Gzip. A transport id ending in /XYZ parses to Unbekannt, so the
                    // message-level value stays.
                    if (transporPlugIns?.DataTransforms?.Compression?.Algorithmus != null)
                    {
                        DakotaConstant.Kompressionsverfahren kompression = this.GetCompression(transporPlugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId);

                        if (kompression != DakotaConstant.Kompressionsverfahren.Unbekannt)
                        {
                            responseMessage.Kompressionsverfahren = kompression;
                        }
                    }
                }

                //bei einigen Datenquelle wird bei response TransFormedData,
                //die Kompression/Encrypt. mit falschen  Algorithm angegeben

                if (!transformedData)
                {
                    if (transporPlugIns?.DataTransforms?.Encryption?.Algorithmus != null)
                    {
                        Crypt.EncryptionType verschluesselungsverfahren = this.GetEncryption(transporPlugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);

                        if (verschluesselungsverfahren != Crypt.EncryptionType.Unknown)
                        {
                            responseMessage.Verschluesselungsverfahren = verschluesselungsverfahren;
                        }
                    }
                }

                responseMessage.DataType = messageResponse.MessageHeader.RequestDetails.DataType;

                // The same transport string is parsed again for every message. A null or
                // unrecognised string gives Unbekannt, and with it file names prefixed with '?'.
                TestIndicatorType testIndicator = GetTestIndicator(transportHeaderTestIndicator);

                // The file name depends on the 0-based index i, which GetFileName formats as the
                // three-digit position i + 1.
                responseMessage.DateiName = GetFileName(messageResponse, testIndicator, i);
                responseMessage.DateifolgeNummer = GetFileNumber(messageResponse);
                responseMessages.Add(responseMessage);
            }
        }

        ///<summary>
        ///GetFileNumber erstellt für die Speicherung im Ausgabeobjekt das Attribut Dateifolgenummer, wenn beim Eingabeobjekt folgende Daten im angegebenen ContainerName vorhanden sind.
        ///</summary>
        ///<param name="message">Das Objekt-Parameter, aus dem ein Datenzeichensatz für das Ausgabeobjekt überführt wird.</param>
        ///<returns>folgende Dateiformat als:{eubp-lohngehalt/quit}, bei einer Eingabeformat als {EUBP-000004-VKZ.....xml} im Ausgabeformat als Dateiname {ETE000004.000}, wird das Format erstellt.</returns>
        private static string GetFileNumber(MessageResponse message)
        {
            // The default sequence number is six zeros. Only the two quit data types, with a
            // container name of at least 11 characters, take characters 5 to 10 of the name:
            // 'EUBP-000004-J-N-3.1.0' gives '000004'. The pdf result and correction types pass the
            // same tests but are reset to zeros afterwards. Any other data type, or a missing
            // name, keeps the zeros.
            string fileNumber = "".PadRight(6, '0');
            if (!string.IsNullOrWhiteSpace(message.MessagePlugIns?.DataSource?.DataContainer?.Name))
            {
                if (string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-lohngehalt/quit", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-fibu/quit", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-pruefergebnis-pdf", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-meldekorrekturen", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (message.MessagePlugIns.DataSource.DataContainer.Name.Length >= 11)
                    {
                        // Substring(5, 6) skips the five-character 'EUBP-' part and takes the six
                        // digits GetDataContainerName placed there when the file was sent.
                        fileNumber = message.MessagePlugIns.DataSource.DataContainer.Name.Substring(5, 6);

                        if (string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-pruefergebnis-pdf", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            fileNumber = "".PadRight(6, '0');
                        }
                        else
                        {
                            if (string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-meldekorrekturen", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                fileNumber = "".PadRight(6, '0');
                            }
                        }
                    }
                }
            }

            return fileNumber;
        }
        ///<summary>
        ///GetFileName erstellt für die Speicherung im Ausgabeobjekt den Attribut-Dateinamen, wenn beim Eingabeobjekt einer der Datentyp: {eubp-lohngehalt/quit}, {eubp-fibu/quit}, {eubp-pruefergebnis-pdf}, {eubp-meldekorrekturen} vorhanden ist..
        ///</summary>
        ///<param name="message">Das Objekt-Parameter, aus dem ein Datenformat für das Ausgabeobjekt überführt wird.</param>
        ///<param name="testIndicator">Das Objekt-Parameter, aus dem ein Datenformat für das Ausgabeobjekt überführt wird.</param>
        ///<param name="i">Das Objekt-Parameter, aus dem ein Datenformat für das Ausgabeobjekt überführt wird.</param>
        ///<returns>folgende Dateiformat als:{eubp-lohngehalt/quit}, bei einer Eingabeformat als {EUBP-000004-VKZ.....xml} im Ausgabeformat als Dateiname {ETE000004.000}, {ETEPackage.000}, {ETE000004_PruefErgebnis.pdf} wird das Format erstellt.</returns>
        private string GetFileName(MessageResponse message, eXTraeuBP.TestIndicatorType testIndicator, int i)
        {
            // Builds the output file name from the data type, the container name, the test
            // indicator and the position i + 1 as three digits. For the second message (i = 1)
            // with test data: a quit type with name 'EUBP-000004-J-N-3.1.0' gives 'EUBP-002'. The
            // pdf result type with that name gives 'TEBR0EUBP-000004-J-N-3.1.0'. A quit type with
            // the short name 'ABC' gives 'TEBR0002'.
            string filename;

            if (!string.IsNullOrWhiteSpace(message.MessagePlugIns?.DataSource?.DataContainer?.Name))
            {
                if (string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-lohngehalt/quit", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-fibu/quit", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-pruefergebnis-pdf", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-meldekorrekturen", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (message.MessagePlugIns.DataSource.DataContainer.Name.Length >= 11)
                    {
                        // Long names keep only their first five characters plus the position, e.g.
                        // 'EUBP-' and '001' for the first message.
                        filename = $"{message.MessagePlugIns.DataSource.DataContainer.Name.Substring(0, 5)}{i + 1:000}";
                        if (string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-pruefergebnis-pdf", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            filename = GetFileNamePrefix(testIndicator) + "EBR0" + message.MessagePlugIns.DataSource.DataContainer.Name;
                        }
                        else
                        {
                            if (string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-meldekorrekturen", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                filename = GetFileNamePrefix(testIndicator) + "EBR0" + message.MessagePlugIns.DataSource.DataContainer.Name;
                            }
                        }
                    }
                    else
                    {
                        // For names under 11 characters, all four qualifying types replace the
                        // 'Package' default with the prefix plus EBR0, so 'Package' is never the
                        // result on this branch.
                        string dateiname = "Package";
                        if (string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-lohngehalt/quit", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-pruefergebnis-pdf", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-meldekorrekturen", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            dateiname = GetFileNamePrefix(testIndicator) + "EBR0";
                        }
                        else
                        {
                            if (string.Compare(message.MessageHeader?.RequestDetails?.DataType, "http://www.extra-standard.de/datatypes/eubp-fibu/quit", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                dateiname = GetFileNamePrefix(testIndicator) + "EBR0";
                            }
                        }

                        filename = $"{dateiname}{i + 1:000}";
                    }
                }
                else
                {
                    filename = GetFileNamePrefix(testIndicator) + "EBR0" + message.MessagePlugIns.DataSource.DataContainer.Name;
                }
            }
            else
            {
                // Without a container name, the data type alone chooses stem and extension: the
                // general pdf type for real data at i = 0 gives 'EEBR0_PdfDokument001.pdf'.
                GetFileNameAndExtension(message.MessageHeader?.RequestDetails?.DataType, testIndicator, out string dateiname, out string extension);
                filename = $"{dateiname}{i + 1:000}{extension}";
            }

            return filename;
        }
        ///<summary>
        ///GetFileNameAndExtension erstellt Dateinamen unter der Berücksichtigung der Datentypen.
        ///</summary>
        ///<param name="dataType">Die abhängigen Datentypen werden herangezogen um den Dateinamen zu erstellen.</param>
        ///<param name="testIndicator">Gibt die Anzeigeart an.</param>
        ///<param name="dateiname">Gibt Datentyp gebundener Dateinamen.</param>
        ///<param name="extension">Gibt die Datendateierweiterung an..</param>
        private void GetFileNameAndExtension(string dataType, eXTraeuBP.TestIndicatorType testIndicator, out string dateiname, out string extension)
        {
            // The defaults are 'Package' and no extension, kept for null or unlisted data types,
            // so the caller produces e.g. 'Package003'. Each known type returns on its first
            // match. The two quit types share the plain prefix-plus-EBR0 stem. The
            // inspection-result pdf, pdf, txt, binary and other types add an extension; correction
            // files get none.
            dateiname = "Package";
            extension = string.Empty;

            string prefix = GetFileNamePrefix(testIndicator);

            if (string.Compare(dataType, "http://www.extra-standard.de/datatypes/eubp-lohngehalt/quit", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dateiname = prefix + "EBR0";
                return;
            }

            if (string.Compare(dataType, "http://www.extra-standard.de/datatypes/eubp-fibu/quit", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dateiname = prefix + "EBR0";
                return;
            }

            if (string.Compare(dataType, "http://www.extra-standard.de/datatypes/eubp-pruefergebnis-pdf", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dateiname = prefix + "EBR0_PruefErgebnis";
                extension = ".pdf";
                return;
            }

            if (string.Compare(dataType, "http://www.extra-standard.de/datatypes/eubp-meldekorrekturen", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dateiname = prefix + "EBR0_MeldeKorrektur";
                return;
            }

            if (string.Compare(dataType, "http://www.extra-standard.de/datatypes/pdf", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dateiname = prefix + "EBR0_PdfDokument";
                extension = ".pdf";
                return;
            }

            if (string.Compare(dataType, "http://www.extra-standard.de/datatypes/txt", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dateiname = prefix + "EBR0_TextDokument";
                extension = ".txt";
                return;
            }

            if (string.Compare(dataType, "http://www.extra-standard.de/datatypes/binary", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dateiname = prefix + "EBR0_Binärdatei";
                extension = ".bin";
                return;
            }

            if (string.Compare(dataType, "http://www.extra-standard.de/datatypes/other", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dateiname = prefix + "EBR0_SonstigeDatei";
                extension = ".dat";
            }
        }
        ///<summary>
        ///GetFileNamePrefix setzt Präfix für Datenmeldung und Testdatenverfahren.
        ///</summary>
        ///<param name="testIndicator">Das Objekt-Parameter, aus dem ein Datenformat für den Datenmeldungdateiname wirksam wird. Das Format wird nach Präfix zugeordnet: E-Datenmeldung, T- Testdatenverfahren übergenommen.</param>
        ///<returns>Präfix. </returns>
        private string GetFileNamePrefix(TestIndicatorType testIndicator)
        {
            // E for real data, T for test data, and '?' for Unbekannt or any other value.
            switch (testIndicator)
            {
                case TestIndicatorType.Echtdaten:
                    {
                        return "E";
                    }
                case TestIndicatorType.Testdaten:
                    {
                        return "T";
                    }
                default:
                    {
                        return "?";
                    }
            }
        }
        ///<summary>
        /// VervollStaendigeTransformedData umschließt den Inhalt der Datei mit einem Root-Element, speichert ihn in einer .erg-Datei und deserialisiert diese.
        ///</summary>
        /// <param name="datei">Die Datei mit den Messages.</param>
        ///<param name="euBPMessages">Die deserialisierten Messages.</param>
        ///<param name="err">Ausgabe des Fehlerwertes.</param>
        ///<returns>false: bei einem Fehler.</returns>
        public bool VervollStaendigeTransformedData(string datei, out TransformedMessages euBPMessages, out string err)
        {
            // Turns a file of bare Message elements into a document XmlSerializer can read. It
            // reads the content as ISO-8859-1 and wraps it in an XML declaration and an xres:Root
            // element that declares the namespaces. It writes the result to the same path with
            // '.erg' appended and deserializes that as TransformedMessages. The input must not
            // have an XML declaration of its own, or the wrapped text is not well-formed.
            euBPMessages = null;
            string file;

            // The reader is opened outside the try block, so a missing or unreadable input file
            // throws from this method instead of returning false.
            using (StreamReader streamReader = new StreamReader(datei, System.Text.Encoding.GetEncoding("iso-8859-1")))
            {
                try
                {
                    // The declared encoding matches the one used for reading and writing, so
                    // Latin-1 characters come through the round trip unchanged.
                    file = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>" + Environment.NewLine;

                    // xres is bound to the response namespace, matching the Root and Message
                    // elements that TransformedMessages expects. Prefixes used inside the spliced
                    // Message elements must be among those declared here.
                    file = file + "<xres:Root xmlns:xplg=\"http://www.extra-standard.de/namespace/plugins/1\" " + Environment.NewLine;
                    file = file + "xmlns:xcpt=\"http://www.extra-standard.de/namespace/components/1\" " + Environment.NewLine;
                    file = file + "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " + Environment.NewLine;
                    file += "xsi:schemaLocation=\"http://www.extra-standard.de/namespace/response/1 ";
                    file += "..\\xsd\\response-euBPA-abholen-https.xsd http://www.extra-standard.de/namespace/plugins/1 ";
                    file += "..\\xsd\\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ";
                    file = file + "..\\xsd\\eXTra-euBPA-Base64Data-components-1.xsd\" xmlns:xres=\"http://www.extra-standard.de/namespace/response/1\">" + Environment.NewLine;

                    file += streamReader.ReadToEnd();
                    file += "</xres:Root>";
                }
                catch (Exception ex)
                {
                    err = "Die Datei \"" + datei + "\" kann nicht gelesen werden! " + ex.Message;
                    return false;
                }
            }

            // append false replaces any .erg file left over from an earlier run.
            using (StreamWriter sw = new StreamWriter(datei + ".erg", false, System.Text.Encoding.GetEncoding("iso-8859-1")))
            {
                try
                {
                    sw.Write(file);
                }
                catch (Exception ex2)
                {
                    err = "Die Datei \"" + datei + "\" kann nicht gespeichert werden! " + ex2.Message;
                    return false;
                }
            }

            // The .erg file is deleted on both outcomes of the read, and err carries the reader's
            // message on failure.
            if (!Xml.XmlDateiLesen(datei + ".erg", typeof(TransformedMessages), out object temp, out err))
            {
                Helper.LoescheDatei(datei + ".erg");
                return false;
            }
            Helper.LoescheDatei(datei + ".erg");

            euBPMessages = (TransformedMessages)temp;

            return true;
        }

        #endregion Statusabfrageresponse

        ///<summary>
        ///StatusabfrageDateiErzeugen schreibt  das Eingabeobjekt in ein Ausgabeobjekt.
        ///</summary>
        ///<param name="responseId">Objekt-Parameter als Response ID.</param>
        ///<param name="verfahren">Objekt-Parameter als TestindikatorFlag und Datenrequestflagtyp.</param>
        ///<param name="maximaleAnzahlAbzurufenderPackages">Objekt-Parameter als maximale Anzahl Daten pro Abfrage.</param>
        ///<param name="absender">Objekt-Parameter als Absender Betriebsnummer</param>
        ///<param name="requestDatei">requestDatei wird bei der Konvertierung von Eingabedatei in die Ausgabedatei besonders behandelt.</param>
        ///<returns>false: bei den Übergabeparameter sind Fehler aufgetreten.</returns>
        public bool StatusabfrageDateiErzeugen(string responseId, string verfahren, int maximaleAnzahlAbzurufenderPackages, string absender, string requestDatei, out string err)
        {
            // Writes the plain DataRequest document. It checks response id and verfahren, then the
            // target path, then builds the query and serializes it. The package maximum is not
            // checked here; StatusParameterGueltig does that on the path through
            // StatusabfrageRequestErzeugen.
            if (!StatusabfrageParameterGueltig(responseId, verfahren, out err))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(requestDatei))
            {
                err = "Die Antwortdatei wurde nicht angegeben!";
                return false;
            }

            if (!Helper.PathValid(requestDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
                return false;
            }

            StatusabfrageSetzen(out Statusabfrage statusabfrage, responseId, verfahren, maximaleAnzahlAbzurufenderPackages, absender);

            #region Methodenaufruf XmlDateiSchreiben

            if (!Xml.XmlDateiSchreiben(requestDatei, typeof(Statusabfrage), statusabfrage, out err, statusabfrage.GetNameSpaces()))
            {
                Helper.LoescheDatei(requestDatei);
                return false;
            }

            #endregion Methodenaufruf XmlDateiSchreiben

            return true;
        }
        ///<summary>
        ///Statusabfragen Parameterprüfung.
        ///</summary>
        ///<param name="responseId">Objekt-Parameter prüft, ob ein vollständige ID mit Mindestlängen-Anzahl vorhanden ist.</param>
        ///<param name="verfahren">Objekt-Parameter prüft, ob folgende Datenmeldung, Datenmeldungpkennzeichner und Datenmeldungpkennzeichner default vorhanden sind.</param>
        ///<returns>1.false: wenn keine gültige ResponseID vorhanden ist,
        ///         2.false: wenn keine gültige Datenmeldung vorhanden ist, 
        ///         3.false: wenn kein gültige gültige Datenmeldungpkennzeichner vorhanden ist, 
        ///         4.false: wenn kein gültige gültige Datenmeldungpkennzeichner default vorhanden ist</returns>
        private static bool StatusabfrageParameterGueltig(string responseId, string verfahren, out string err)
        {
            // Requires a non-blank response id and a non-blank verfahren. Apart from the wildcards
            // 'T*' and 'E*', compared ignoring case, verfahren must be exactly four characters
            // long: 'TEBE' passes, while 'TEB' and 'TEBEX' fail. Any non-blank response id, '*'
            // included, passes.
            err = string.Empty;

            if (string.IsNullOrWhiteSpace(responseId))
            {
                err = "Die Response-ID wurde nicht angegeben!";
                return false;
            }

            if (string.Compare(responseId, "*", StringComparison.OrdinalIgnoreCase) == 0 &&
                responseId.Length != 1)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Response-ID \"{0}\" ist ungültig!", responseId);
                return false;
            }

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

            // Length rule for everything that is not a wildcard; StatusabfrageSetzen later takes
            // the three characters after the first for the data-type filter.
            if (string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) != 0 &&
                string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) != 0 &&
                (verfahren.Length != 4))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Verfahren \"{0}\" ist ungültig!", verfahren);
                return false;
            }

            return true;
        }
        ///<summary>
        ///Methode StatusabfrageSetzen ist eine Query-Objekt für die Eingabe von das aus den Meldedaten zu Datenermittlung in die Statusabfrageerstellung.
        ///</summary>
        ///<param name="statusabfrage">Eingabeobjekt wird mit System.Collections.Generic.List<Argument>,
        ///<param name="responseId">Eingabeobjekt wird mit der Query-Anweisung und dem Attribute: PropertyId,
        ///<param name="verfahren">Eingabeobjekt wird mit der Query-Elemente: PropertyValueGleich,
        ///<param name="maximaleAnzahlAbzurufenderPackages">Eingabeobjekt wird mit der Query-Elemente: PropertyValueGroesserGleich erstellt.</param>
        ///<param name="absender">Gibt die Absenderkennung zuordnung.</param>
        ///<returns>Die Methode StatusabfrageSetzen,erstellt eine allgemeine Abfragemächtigkeit und 
        ///         erstellt eine Anzahl mehr als Null für die zurückgegebenen Datenpakete.</returns>
        private static void StatusabfrageSetzen(out Statusabfrage statusabfrage, string responseId, string verfahren, int maximaleAnzahlAbzurufenderPackages, string absender)
        {
            // Builds the query arguments from response id and verfahren. '*' with 'E*' gives one
            // SenderID equality argument carrying the sender id. 'R1' with 'TEBE' gives ResponseID
            // equal to 'R1' plus a DataType argument for lohngehalt/quit. '*' with 'TEBF' gives
            // ResponseID at least '0' with the RequestData event, plus DataType fibu/quit. 'R1'
            // with 'E*' gives only the ResponseID equality.
            statusabfrage = new Statusabfrage
            {
                Query = new Query
                {
                    Argumente = new List<Argument>()
                },
                MaximumMessages = new MaximumMessages
                {
                    MaximaleAnzahlPackages = maximaleAnzahlAbzurufenderPackages.ToString()
                }
            };

            // When both values are wildcards, the query filters by sender only and the method
            // returns.
            if (string.Compare(responseId, "*", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                if (string.Compare(verfahren, "T*", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                    string.Compare(verfahren, "E*", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    Argument argument = new Argument
                    {
                        PropertyId = "http://www.extra-standard.de/property/SenderID",
                        PropertyValueGleich = new PropertyValue
                        {
                            Wert = absender
                        }
                    };

                    statusabfrage.Query.Argumente.Add(argument);
                    return;
                }
            }

            // A specific id is matched with EQ. The wildcard id, which reaches here only together
            // with a four-character verfahren, asks for every response id at or above '0' and adds
            // the RequestData event.
            Argument argument1 = string.Compare(responseId, "*", StringComparison.InvariantCultureIgnoreCase) != 0 ? new Argument
            {
                PropertyId = "http://www.extra-standard.de/property/ResponseID",
                PropertyValueGleich = new PropertyValue
                {
                    Wert = responseId
                }
            } : new Argument
            {
                PropertyId = "http://www.extra-standard.de/property/ResponseID",
                PropertyValueGroesserGleich = new PropertyValue
                {
                    Wert = "0"
                },
                Event = "http://www.extra-standard.de/event/RequestData"
            };

            statusabfrage.Query.Argumente.Add(argument1);

            // A wildcard verfahren with a specific response id stops after the ResponseID
            // argument, without a data-type filter.
            if
            (
                string.Compare(verfahren, "T*", StringComparison.InvariantCultureIgnoreCase) == 0
                || string.Compare(verfahren, "E*", StringComparison.InvariantCultureIgnoreCase) == 0
            )
            {
                return;
            }

            // The characters after the first pick the data type, ignoring case: 'EBE' selects the
            // payroll quit type, and anything else, 'TEBF' for instance, selects the fibu quit
            // type.
            string
                datenmeldung = string.Compare(
                    verfahren.Substring(1).ToUpper(CultureInfo.InvariantCulture),
                    "EBE",
                    StringComparison.OrdinalIgnoreCase) == 0
                    ? "http://www.extra-standard.de/datatypes/eubp-lohngehalt/quit"
                    : "http://www.extra-standard.de/datatypes/eubp-fibu/quit";

            argument1 = new Argument
            {
                PropertyId = "http://www.extra-standard.de/property/DataType",
                PropertyValueGleich = new PropertyValue
                {
                    Wert = datenmeldung
                }
            };

            statusabfrage.Query.Argumente.Add(argument1);
        }

        #endregion public methoden

        #region XML Transport

        /// <summary>
        /// Serialized shape of the receipt request: a Transport root in the request namespace
        /// holding header, plug-ins and Base64 body. The schemaLocation, profile and version
        /// attributes are written from their initializers unless changed.
        /// </summary>
        [XmlRoot(ElementName = "Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public class eXTraRequestQuittung
        {
            [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportHeader TransportHeader { get; set; }

            [XmlElement(ElementName = "TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public PlugIns TransportPlugIns { get; set; }

            [XmlElement(ElementName = "TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportBody TransportBody { get; set; }

            /// <summary>
            /// The schema paths are relative hints for tools that validate documents; XmlSerializer
            /// writes the value as a plain attribute and does not resolve it.
            /// </summary>
            [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ..\\xsd\\request-euBPA-abholen-cof-https.xsd http://www.extra-standard.de/namespace/message/1 ..\\xsd\\eXTra-euBPA-messages-1.xsd http://www.extra-standard.de/namespace/plugins/1 ..\\xsd\\eXTra-euBPA-Base64AndElementData-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64AndElementData-components-1.xsd";

            /// <summary>
            /// profile has no namespace in its mapping, so it is written as an unqualified
            /// attribute on the root.
            /// </summary>
            [XmlAttribute(AttributeName = "profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/EUBPDRV/1.0";

            [XmlAttribute(AttributeName = "version", Namespace = "")]
            public string Version { get; set; } = "1.3";

            /// <summary>
            /// Returns a new prefix map on each call, telling XmlSerializer to write xsi, xcpt,
            /// xplg, xreq and xmsg; without it the serializer would invent prefixes.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
                ns.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");

                return ns;
            }
        }

        /// <summary>
        /// Submission request. The XmlArray mapping wraps all MessageRequest items as Message
        /// elements inside one TransportBody element, and Order puts the header before the body.
        /// </summary>
        [XmlRoot(ElementName = "Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public class eXTraRequestSenden
        {
            [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 1)]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// With a null Messages list the TransportBody element would be omitted;
            /// MessagesDerMeldeDateiSetzen creates the list for the first message.
            /// </summary>
            [XmlArray(ElementName = "TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
            [XmlArrayItem(ElementName = "Message", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public List<MessageRequest> Messages { get; set; }

            [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ..\\xsd\\request-euBPA-senden-https.xsd http://www.extra-standard.de/namespace/plugins/1 ..\\xsd\\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64Data-components-1.xsd";

            [XmlAttribute(AttributeName = "profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/EUBPDRV/1.0";

            [XmlAttribute(AttributeName = "version", Namespace = "")]
            public string Version { get; set; } = "1.3";

            /// <summary>
            /// Same prefixes as the receipt request, except that no xmsg prefix is bound.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");

                return ns;
            }
        }

        /// <summary>
        /// Status-query request. Its element layout matches the receipt request, and its Base64
        /// body holds the DataRequest document, encrypted or plain.
        /// </summary>
        [XmlRoot(ElementName = "Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public class eXTraRequestStatusabfrage
        {
            [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportHeader TransportHeader { get; set; }

            [XmlElement(ElementName = "TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public PlugIns TransportPlugIns { get; set; }

            [XmlElement(ElementName = "TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportBody TransportBody { get; set; }

            [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ..\\xsd\\request-euBPA-abholen-cof-https.xsd http://www.extra-standard.de/namespace/message/1 ..\\xsd\\eXTra-euBPA-messages-1.xsd http://www.extra-standard.de/namespace/plugins/1 ..\\xsd\\eXTra-euBPA-Base64AndElementData-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64AndElementData-components-1.xsd";

            [XmlAttribute(AttributeName = "profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/EUBPDRV/1.0";

            [XmlAttribute(AttributeName = "version", Namespace = "")]
            public string Version { get; set; } = "1.3";

            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");

                return ns;
            }
        }

        /// <summary>
        /// Receipt-confirmation response. Only TransportHeader is mapped, so XmlSerializer skips
        /// any other elements of the document when reading.
        /// </summary>
        [XmlRoot(ElementName = "Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public class eXTraResponseQuittung
        {
            [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1", Order = 1)]
            public TransportHeader TransportHeader { get; set; }

            [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/response/1 ..\\xsd\\response-euBPA-confirmation-https.xsd http://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64AndElementData-components-1.xsd";

            [XmlAttribute(AttributeName = "profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/EUBPDRV/1.0";

            [XmlAttribute(AttributeName = "version", Namespace = "")]
            public string Version { get; set; } = "1.3";

            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");

                return ns;
            }
        }

        /// <summary>
        /// Submission response: Message elements inside TransportBody become MessageResponse items,
        /// which ReponseSendenGueltig and SetResponseSenden iterate.
        /// </summary>
        [XmlRoot(ElementName = "Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public class eXTraResponseSenden
        {
            [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1", Order = 1)]
            public TransportHeader TransportHeader { get; set; }

            [XmlArray(ElementName = "TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1", Order = 2)]
            [XmlArrayItem(ElementName = "Message", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public List<MessageResponse> Messages { get; set; }

            [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ..\\xsd\\response-euBPA-senden-https.xsd http://www.extra-standard.de/namespace/plugins/1 ..\\xsd\\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64Data-components-1.xsd";

            [XmlAttribute(AttributeName = "profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/EUBPDRV/1.0";

            [XmlAttribute(AttributeName = "version", Namespace = "")]
            public string Version { get; set; } = "1.3";

            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");

                return ns;
            }
        }

        /// <summary>
        /// Plain status response. TransportPlugIns is mapped in the request namespace while the
        /// other elements use the response namespace, so only a TransportPlugIns element in the
        /// request namespace is read into it.
        /// </summary>
        [XmlRoot(ElementName = "Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public class eXTraResponseStatusabfrage
        {
            [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public TransportHeader TransportHeader { get; set; }
            //ÜB 3.3: Informationen PlugIns zur Statusabfrageantwort
            [XmlElement(ElementName = "TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public PlugIns TransportPlugIns { get; set; }

            [XmlArray(ElementName = "TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            [XmlArrayItem(ElementName = "Message", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public List<MessageResponse> Messages { get; set; }

            [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/response/1 ..\\xsd\\response-euBPA-abholen-https.xsd http://www.extra-standard.de/namespace/plugins/1 ..\\xsd\\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64Data-components-1.xsd";

            [XmlAttribute(AttributeName = "profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/EUBPDRV/1.0";

            [XmlAttribute(AttributeName = "version", Namespace = "")]
            public string Version { get; set; } = "1.3";

            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");

                return ns;
            }
        }

        /// <summary>
        /// Status response whose body holds TransformedData text instead of Message elements; the
        /// TransportBody element maps to TransportBodyTransformedData.
        /// </summary>
        [XmlRoot(ElementName = "Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public class eXTraResponseStatusabfrageTransformedData
        {
            [XmlElement(ElementName = "TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public TransportBodyTransformedData TransportBodyTransformedData { get; set; }

            [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public TransportHeader TransportHeader { get; set; }
            //ÜB 3.3: Informationen PlugIns zur Statusabfrageantwort
            [XmlElement(ElementName = "TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public PlugIns TransportPlugIns { get; set; }

            [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/response/1 ..\\xsd\\response-euBPA-abholen-https.xsd http://www.extra-standard.de/namespace/plugins/1 ..\\xsd\\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64Data-components-1.xsd";

            [XmlAttribute(AttributeName = "profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/EUBPDRV/1.0";

            [XmlAttribute(AttributeName = "version", Namespace = "")]
            public string Version { get; set; } = "1.3";

            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");

                return ns;
            }
        }

        /// <summary>
        /// Root type of the wrapper document that VervollStaendigeTransformedData builds. Message
        /// elements sit directly under Root, without a container element, because the list carries
        /// XmlElement rather than XmlArray.
        /// </summary>
        [XmlRoot(ElementName = "Root", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public class TransformedMessages
        {
            [XmlElement(ElementName = "Message", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public List<MessageResponse> Messages { get; set; }

            [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/response/1 ..\\xsd\\response-euBPA-abholen-https.xsd http://www.extra-standard.de/namespace/plugins/1 ..\\xsd\\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64Data-components-1.xsd";

            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");

                return ns;
            }
        }

        #endregion XML Transport

        #region XML Statusabfrage

        /// <summary>
        /// The DataRequest document that becomes the body of the status query: the Query arguments
        /// first, then a Control element holding MaximumMessages.
        /// </summary>
        [XmlRoot(ElementName = "DataRequest", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public class Statusabfrage
        {
            [XmlElement(ElementName = "Query", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 1)]
            public Query Query { get; set; }

            /// <summary>
            /// The property named MaximumMessages maps to the Control element; the count itself
            /// sits in a nested MaximumMessages element.
            /// </summary>
            [XmlElement(ElementName = "Control", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
            public MaximumMessages MaximumMessages { get; set; }

            [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/message/1 ..\\xsd\\eXTra-euBPA-messages-1.xsd";

            [XmlAttribute(AttributeName = "version", Namespace = "")]
            public string Version { get; set; } = "1.2";

            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xs", "http://www.w3.org/2001/XMLSchema");
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
                return ns;
            }
        }

        #endregion XML Statusabfrage

        #region Transport

        /// <summary>
        /// Transport data that callers fill and all request builders share. The constructor
        /// supplies empty sender, receiver, application and contact objects. Kompression and
        /// Verschluesselung start null and TestIndicator starts as Unbekannt, so these must be set
        /// before a receipt or status request is built. QuittungsRequestErzeugen writes the
        /// measured sizes back into these objects.
        /// </summary>
        public class TransportDaten
        {
            public TransportDaten()
            {
                TestIndicator = TestIndicatorType.Unbekannt;
                Absender = new Absender();
                Empfaenger = new Empfaenger();
                Application = new Application();
                KontaktEmailAdresse = new EmailAdresse();
            }

            public TestIndicatorType TestIndicator { get; set; }
            public string RequestId { get; set; }
            public Absender Absender { get; set; }
            public Empfaenger Empfaenger { get; set; }
            public Application Application { get; set; }
            public Kompression Kompression { get; set; }
            public Verschluesselung Verschluesselung { get; set; }
            public EmailAdresse KontaktEmailAdresse { get; set; }
        }

        /// <summary>
        /// Byte counts before and after one transform. The request builders write them as the bytes
        /// attributes of InputData and OutputData.
        /// </summary>
        public class Tranformation
        {
            public long DateiGroesseVorTransformation { get; set; }

            public long DateiGroesseNachTransformation { get; set; }
        }

        /// <summary>
        /// Compression sizes plus the method; GetCompression turns the method into the algorithm
        /// URI.
        /// </summary>
        public class Kompression : Tranformation
        {
            public DakotaConstant.Kompressionsverfahren KompressionsVerfahren { get; set; }
        }

        /// <summary>
        /// Encryption sizes plus the method; the request validators refuse Unknown because it would
        /// give an empty algorithm id.
        /// </summary>
        public class Verschluesselung : Tranformation
        {
            public Crypt.EncryptionType VerschlueselungsVerfahren { get; set; }
        }

        #endregion Transport

        #region Message

        /// <summary>
        /// Caller-filled description of one already encrypted payload file for the submission. The
        /// file name's letters decide the data type. DateifolgeNummer, the flags, the version, the
        /// sender reference and the extra parameter make up the DataContainer name, and the
        /// transform objects supply the plug-in byte counts.
        /// </summary>
        public class MessageDaten
        {
            public MessageDaten()
            {
                Absender = new Absender();
                Empfaenger = new Empfaenger();
                KontaktEmailAdresse = new EmailAdresse();
            }

            public string VerschluesselteNutzdatenDatei { get; set; }
            public string DateifolgeNummer { get; set; }
            public string VersionsNummer { get; set; }
            public Kompression Kompression { get; set; }
            public Verschluesselung Verschluesselung { get; set; }
            public string RequestId { get; set; }
            public Absender Absender { get; set; }
            public Empfaenger Empfaenger { get; set; }
            public EmailAdresse KontaktEmailAdresse { get; set; }

            public string FolgeMessage { get; set; }
            public string KennzeichenSendungKomplett { get; set; }
            public string KennzeichenStornierung { get; set; }
            public string ZusatzParameter { get; set; }
            public string AktenzeichenAbsender { get; set; }

            /// <summary>
            /// Fixed value, with no setter, written to the container's encoding attribute for every
            /// submitted message.
            /// </summary>
            public string Encoding
            {
                get
                {
                    return "ISO-8859-1";
                }
            }

        }

        #endregion Message

        #region Response

        /// <summary>
        /// Flattened result of all three response readers. Most setters are internal, so only code
        /// in this assembly fills them. Which members are set depends on the document: Messages
        /// stays null for receipt confirmations, and TransformedData is set only for transformed
        /// status answers.
        /// </summary>
        public class Response
        {
            public string RequestId { get; internal set; }
            public string ResponseId { get; internal set; }
            public string AbsenderId { get; internal set; }
            public string AbsenderName { get; internal set; }
            public string EmpfaengerId { get; internal set; }
            public string EmpfaengerName { get; internal set; }
            public eXTraReportType ReportHighestWeight { get; internal set; }
            public List<ResponseReportFlags> ReportFlags { get; internal set; }
            public List<ResponseMessage> Messages { get; internal set; }
            public ResponseError ResponseError { get; internal set; }
            public string TransformedData { get; set; }
            public string TestIndicator { get; set; }
            public PlugIns TransportPlugIns { get; set; }
        }

        /// <summary>
        /// One report flag after mapping: the weight converted by GetReportEnum, with Code and Text
        /// copied as read.
        /// </summary>
        public class ResponseReportFlags
        {
            public eXTraReportType Weight { get; set; }
            public string Code { get; set; }
            public string Text { get; set; }
        }

        /// <summary>
        /// Error details merged from an eXTra error document and an XML error document by
        /// SetResponseError. TimeStamp can be set from outside but read only inside the class.
        /// </summary>
        public class ResponseError
        {
            public eXTraErrorReason ErrorReason { get; set; }
            public string RequestId { get; internal set; }
            public string ResponseId { get; internal set; }
            public string TimeStamp { private get; set; }
            public eXTraReportType ReportHighestWeight { get; internal set; }
            public List<ResponseReportFlags> ReportFlags { get; internal set; }
        }

        /// <summary>
        /// One message of a submission or status answer, numbered from 1. DateiName,
        /// DateifolgeNummer, DataType, Encoding and the algorithm fields are filled only by
        /// SetzeMessages, that is, for plain status answers.
        /// </summary>
        public class ResponseMessage
        {
            public int MessageNummer { get; set; }

            public string RequestId { get; internal set; }
            public string ResponseId { get; internal set; }
            public string AbsenderId { get; internal set; }
            public string AbsenderName { private get; set; }
            public string EmpfaengerId { get; internal set; }
            public string EmpfaengerName { get; internal set; }
            public eXTraReportType ReportHighestWeight { get; internal set; }
            public List<ResponseReportFlags> ReportFlags { get; internal set; }
            public string Base64CharSequence { get; internal set; }
            public string DateiName { get; internal set; }
            public string DateifolgeNummer { get; internal set; }
            public Crypt.EncryptionType Verschluesselungsverfahren { get; internal set; }
            public DakotaConstant.Kompressionsverfahren Kompressionsverfahren { get; internal set; }
            public string DataType { get; set; }
            public string Encoding { get; set; }
        }

        #endregion Response

        #region Quittung Drv

        /// <summary>
        /// Root of the receipt document, ConfirmationOfReceipt in the message namespace; its single
        /// PropertySet lists the confirmed response ids.
        /// </summary>
        [Serializable]
        [XmlRoot("ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public class Quittung
        {
            [XmlElement("PropertySet", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
            public PropertySet PropertySets { get; set; }

            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/message/1 ..\\xsd\\eXTra-euBPA-messages-1.xsd";

            [XmlAttribute("version")]
            public string Version { get; set; } = "1.3";

            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xs", "http://www.w3.org/2001/XMLSchema");
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
                return ns;
            }
        }

        /// <summary>
        /// The name and event attributes identify the property. Each entry of Values becomes a
        /// Value element directly under PropertySet, in list order.
        /// </summary>
        [Serializable]
        public class PropertySet
        {
            [XmlAttribute(AttributeName = "name")]
            public string Name { get; set; }

            [XmlAttribute(AttributeName = "event")]
            public string Event { get; set; }

            [XmlElement(ElementName = "Value")]
            public List<Value> Values { get; set; }
        }

        /// <summary>
        /// Single-valued property shape: a name attribute and one Value element.
        /// </summary>
        [Serializable]
        public class Property
        {
            [XmlAttribute(AttributeName = "name")]
            public string Name { get; set; }

            [XmlElement(ElementName = "Value")]
            public Value Value { get; set; }
        }

        /// <summary>
        /// Caller input for one confirmed response; the receipt validators require ResponseId to be
        /// non-blank.
        /// </summary>
        public class QuittungsParameter
        {
            public string ResponseId { get; set; }
        }

        /// <summary>
        /// XmlText makes Wert the text content of the Value element, with no attributes.
        /// </summary>
        [Serializable]
        public class Value
        {
            [XmlText]
            public string Wert { get; set; }
        }

        #endregion Quittung Drv

        #region Statusabfrage XML-Serialisierung

        /// <summary>
        /// Argument elements repeat directly under Query, in the order StatusabfrageSetzen adds
        /// them.
        /// </summary>
        public class Query
        {
            [XmlElement("Argument", Namespace = "http://www.extra-standard.de/namespace/message/1", IsNullable = false)]
            public List<Argument> Argumente { get; set; }
        }

        /// <summary>
        /// Each argument fills either EQ or GE. The other stays null and XmlSerializer leaves it
        /// out, so only one comparison appears per argument.
        /// </summary>
        public class Argument
        {
            [XmlAttribute("property")]
            public string PropertyId { get; set; }

            [XmlAttribute("event")]
            public string Event { get; set; }

            [XmlElement("EQ", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public PropertyValue PropertyValueGleich { get; set; }

            [XmlElement("GE", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public PropertyValue PropertyValueGroesserGleich { get; set; }
        }

        public class PropertyValue
        {
            [XmlText]
            public string Wert { get; set; }
        }

        /// <summary>
        /// Holds the package maximum as text; StatusabfrageSetzen converts the int with ToString.
        /// </summary>
        public class MaximumMessages
        {
            [XmlElement("MaximumMessages", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public string MaximaleAnzahlPackages { get; set; }
        }

        #endregion Statusabfrage XML-Serialisierung

        #region TransportHeader

        /// <summary>
        /// Sender element. Only SenderID and Name are serialized. Id is XmlIgnore: it carries the
        /// caller-side value that the request validators check and the builders copy into SenderID,
        /// and after deserialization it stays null.
        /// </summary>
        [Serializable]
        public class Absender
        {
            [XmlElement(ElementName = "SenderID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public SenderReceiverId SenderId { get; set; }

            [XmlIgnore]
            public string Id { get; set; }

            [XmlElement("Name")]
            public string Name { get; set; }
        }

        /// <summary>
        /// Clone returns a shallow copy. With only string properties, later assignments on the
        /// original do not reach the copy placed in a header.
        /// </summary>
        [Serializable]
        public class Application : ICloneable
        {
            [XmlElement(ElementName = "Product")]
            public string Product { get; set; }
            [XmlElement(ElementName = "Manufacturer")]
            public string Manufacturer { get; set; }

            /// <summary>
            /// MemberwiseClone is protected on object, so this public wrapper is what lets the
            /// builders copy the caller's Application.
            /// </summary>
            public object Clone()
            {
                return MemberwiseClone();
            }
        }

        /// <summary>
        /// Receiver element with the same split as Absender: ReceiverID is serialized and Id is
        /// ignored.
        /// </summary>
        [Serializable]
        public class Empfaenger
        {
            [XmlElement(ElementName = "ReceiverID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public SenderReceiverId ReceiverId { get; set; }

            [XmlIgnore]
            public string Id { get; set; }

            [XmlElement("Name")]
            public string Name { get; set; }
        }

        /// <summary>
        /// Transport-level plug-in container holding only DataTransforms; request builders fill it,
        /// and status responses pass it on unchanged.
        /// </summary>
        [Serializable]
        public class PlugIns
        {
            [XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public DataTransforms DataTransforms { get; set; }
        }

        /// <summary>
        /// Id element used for both request and response ids: Wert is the text, and the class
        /// attribute defaults to '0'.
        /// </summary>
        [Serializable]
        public class RequestResponseId
        {
            [XmlText]
            public string Wert { get; set; }

            [XmlAttribute(AttributeName = "class")]
            public string RequestIdTyp { get; set; } = "0";
        }

        /// <summary>
        /// Order 1 to 6 fixes the element sequence when writing. Procedure defaults to the eubp
        /// procedure URI, so builders that never assign it still write it.
        /// </summary>
        [Serializable]
        public class RequestDetails
        {
            [XmlElement(ElementName = "RequestID", Order = 1)]
            public RequestResponseId RequestId { get; set; }

            [XmlElement(ElementName = "TimeStamp", Order = 2)]
            public string TimeStamp { get; set; }

            [XmlElement(ElementName = "Application", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 3)]
            public Application Application { get; set; }

            /// <summary>
            /// The submission header and the per-message headers rely on this default, because
            /// neither assigns Procedure.
            /// </summary>
            [XmlElement(ElementName = "Procedure", Order = 4)]
            public string Procedure { get; set; } = "http://www.extra-standard.de/procedures/eubp";

            [XmlElement(ElementName = "DataType", Order = 5)]
            public string DataType { get; set; }

            [XmlElement(ElementName = "Scenario", Order = 6)]
            public string Scenario { get; set; }
        }

        /// <summary>
        /// Response-side details that the validators insist on: a ResponseID and a Report with
        /// flags.
        /// </summary>
        [Serializable]
        public class ResponseDetails
        {
            [XmlElement("ResponseID")]
            public RequestResponseId ResponseId { get; set; }

            [XmlElement("TimeStamp")]
            public string TimeStamp { get; set; }

            [XmlElement(ElementName = "Report", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Report Report { get; set; }
        }

        /// <summary>
        /// Used for both requests and responses. On requests ResponseDetailsTransport stays null
        /// and is omitted. On responses RequestDetailsTransport is also read, because the mappers
        /// take the request id from it.
        /// </summary>
        [Serializable]
        public class TransportHeader
        {
            [XmlElement(ElementName = "TestIndicator", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 1)]
            public string TestIndicator { get; set; }

            [XmlElement(ElementName = "Sender", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 2)]
            public Absender Absender { get; set; }

            [XmlElement(ElementName = "Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 3)]
            public Empfaenger Empfaenger { get; set; }

            [XmlElement(ElementName = "RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 4)]
            public RequestDetails RequestDetailsTransport { get; set; }

            [XmlElement(ElementName = "ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 5)]
            public ResponseDetails ResponseDetailsTransport { get; set; }
        }

        #endregion TransportHeader

        #region TransportBody

        /// <summary>
        /// Transport body of the receipt and status requests: one Data element in the components
        /// namespace.
        /// </summary>
        [Serializable]
        public class TransportBody
        {
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Data Data { get; set; }
        }

        /// <summary>
        /// Base64 text of a whole file; the request builders fill it from FileToByteArray and the
        /// Base64 helper.
        /// </summary>
        [Serializable]
        public class Data
        {
            [XmlElement("Base64CharSequence")]
            public string Base64CharSequence { get; set; }
        }

        /// <summary>
        /// Body of a transformed-data status answer: a single TransformedData string, kept
        /// unparsed.
        /// </summary>
        [Serializable]
        public class TransportBodyTransformedData
        {
            [XmlElement("TransformedData", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public string TransformedData { get; set; }
        }

        #endregion TransportBody

        #region SenderReceiverData

        /// <summary>
        /// Sender or receiver id element: the id is the text, and the class attribute defaults to
        /// 'Betriebsnummer'.
        /// </summary>
        [Serializable]
        public class SenderReceiverId
        {
            [XmlText]
            public string Id { get; set; }

            [XmlAttribute(AttributeName = "class")]
            public string BetriebsnummerClassIDType { get; set; } = "Betriebsnummer";
        }

        #endregion SenderReceiverData

        #region DataTransforms

        /// <summary>
        /// Container for the two transform descriptions, with a version attribute that defaults to
        /// '1.2'.
        /// </summary>
        [Serializable]
        public class DataTransforms
        {
            [XmlElement("Compression", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Compression Compression { get; set; }

            [XmlElement("Encryption", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Encryption Encryption { get; set; }

            [XmlAttribute(AttributeName = "version", Namespace = "")]
            public string Version { get; set; } = "1.2";
        }

        /// <summary>
        /// The order attribute defaults to '1', which puts compression before encryption with its
        /// '2'.
        /// </summary>
        [Serializable]
        public class Compression
        {
            [XmlElement("Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Algorithmus Algorithmus { get; set; }

            [XmlElement("InputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo InputData { get; set; }

            [XmlElement("OutputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo OutputData { get; set; }

            [XmlAttribute(AttributeName = "order", Namespace = "")]
            public string Reihenfolge { get; set; } = "1";
        }

        /// <summary>
        /// Encryption transform, whose order attribute defaults to '2'; request builders set
        /// InputData and OutputData only for the receipt and submission requests.
        /// </summary>
        [Serializable]
        public class Encryption
        {
            [XmlElement("Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Algorithmus Algorithmus { get; set; }

            [XmlElement("InputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo InputData { get; set; }

            [XmlElement("OutputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo OutputData { get; set; }

            [XmlAttribute(AttributeName = "order", Namespace = "")]
            public string Reihenfolge { get; set; } = "2";
        }

        /// <summary>
        /// The id attribute holds the algorithm URI that GetCompression or GetEncryption produces
        /// and that their string overloads parse back by suffix.
        /// </summary>
        [Serializable]
        public class Algorithmus
        {
            [XmlAttribute(AttributeName = "id")]
            public string AlgorithmusId { get; set; }
        }

        /// <summary>
        /// Byte count as text; the builders format the long sizes with the shared provider.
        /// </summary>
        [Serializable]
        public class ByteInfo
        {
            [XmlAttribute(AttributeName = "bytes")]

            public string Bytes { get; set; }
        }

        #endregion DataTransforms

        #region PlugIn

        /// <summary>
        /// DataSource plug-in of a message, with a version attribute that defaults to '1.0'.
        /// </summary>
        [Serializable]
        public class DataSource
        {
            [XmlElement("DataContainer", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]

            public DataContainer DataContainer { get; set; }

            [XmlAttribute(AttributeName = "version")]

            public string Version { get; set; } = "1.0";
        }

        /// <summary>
        /// Container attributes: type is the FILE container URI, created the payload file's
        /// creation time, encoding the fixed ISO-8859-1, and name the EUBP name from
        /// GetDataContainerName. On responses GetFileNumber and GetFileName read the name back.
        /// </summary>
        [Serializable]
        public class DataContainer
        {
            [XmlAttribute(AttributeName = "type")]

            public string Type { get; set; }

            [XmlAttribute(AttributeName = "created")]

            public string Erzeugt { get; set; }

            [XmlAttribute(AttributeName = "encoding")]

            public string Encoding { get; set; }

            [XmlAttribute(AttributeName = "name")]

            public string Name { get; set; }
        }

        #endregion PlugIn

        #region Message XML-Serializable
        /// <summary>
        /// Response-side message with all three parts in the response namespace. MessagePlugIns and
        /// MessageBody may be absent, which SetzeMessages handles with null-conditional reads.
        /// </summary>
        [Serializable]
        public class MessageResponse
        {
            [XmlElement("MessageHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public MessageHeader MessageHeader { get; set; }

            [XmlElement("MessagePlugIns", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public MessagePlugIns MessagePlugIns { get; set; }

            [XmlElement("MessageBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public MessageBody MessageBody { get; set; }
        }

        /// <summary>
        /// Request-side message with the same three parts in the request namespace, plus a version
        /// attribute that defaults to '1.0'.
        /// </summary>
        [Serializable]
        public class MessageRequest
        {
            [XmlElement("MessageHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public MessageHeader MessageHeader { get; set; }

            [XmlElement("MessagePlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public MessagePlugIns MessagePlugIns { get; set; }

            [XmlElement("MessageBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public MessageBody MessageBody { get; set; }

            [XmlAttribute(AttributeName = "version")]
            public string Version { get; set; } = "1.0";
        }

        /// <summary>
        /// Shared by requests and responses. A request fills RequestDetails. A response carries
        /// ResponseDetails as well, and the mappers read its RequestDetails for the request id and
        /// the data type.
        /// </summary>
        [Serializable]
        public class MessageHeader
        {
            [XmlElement("Sender", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Absender Absender { get; set; }

            [XmlElement("Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Empfaenger Empfaenger { get; set; }

            [XmlElement("RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public RequestDetails RequestDetails { get; set; }

            [XmlElement("ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public ResponseDetails ResponseDetails { get; set; }

            [XmlAttribute(AttributeName = "version")]
            public string Version { get; set; } = "1.0";
        }

        /// <summary>
        /// Message body: one Data element with Base64 text and a version attribute.
        /// </summary>
        [Serializable]
        public class MessageBody
        {
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Data Data { get; set; }

            [XmlAttribute(AttributeName = "version")]
            public string Version { get; set; } = "1.0";
        }

        /// <summary>
        /// Order puts DataSource before DataTransforms in the written message plug-ins.
        /// </summary>
        [Serializable]
        public class MessagePlugIns
        {
            [XmlElement("DataSource", Namespace = "http://www.extra-standard.de/namespace/plugins/1", Order = 1)]
            public DataSource DataSource { get; set; }

            [XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1", Order = 2)]
            public DataTransforms DataTransforms { get; set; }
        }
        #endregion Message XML-Serializable

        #region Contacts
        /// <summary>
        /// Contact plug-in shape: one SenderContact holding an Endpoint element, with a version
        /// attribute that defaults to '1.0'.
        /// </summary>
        [Serializable]
        public class Contacts
        {
            [XmlElement(ElementName = "SenderContact", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public SenderContact SenderContact { get; set; }

            [XmlAttribute(AttributeName = "version")]
            public string Version { get; set; } = "1.0";
        }

        [Serializable]
        public class SenderContact
        {
            [XmlElement(ElementName = "Endpoint", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ContactEndpoint ContactEndpoint { get; set; }
        }

        /// <summary>
        /// The property named Version maps to the endpoint's type attribute and defaults to 'SMTP'.
        /// EmailAdresse is the element text and also holds 'SMTP' until it is set.
        /// </summary>
        [Serializable]
        public class ContactEndpoint
        {
            [XmlAttribute(AttributeName = "type")]
            public string Version { get; set; } = "SMTP";

            [XmlText]
            public string EmailAdresse { get; set; } = "SMTP";
        }
        #endregion Contacts

        #region Report

        /// <summary>
        /// A highestWeight attribute plus Flag elements in the components namespace;
        /// ReponseReportGueltig requires at least one flag.
        /// </summary>
        public class Report
        {
            [XmlAttribute("highestWeight")]
            public string HighestWeight { get; set; }

            [XmlElement("Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public ReportFlag[] ReportFlags { get; set; }
        }

        /// <summary>
        /// weight is read as text and converted by GetReportEnum during mapping; Code and Text are
        /// required by the validator.
        /// </summary>
        public class ReportFlag
        {
            [XmlAttribute("weight")]
            public string Weight { get; set; }

            [XmlElement("Code")]
            public string Code { get; set; }

            [XmlElement("Text")]
            public string Text { get; set; }
        }
        #endregion Report

    }

    #endregion Report

}
