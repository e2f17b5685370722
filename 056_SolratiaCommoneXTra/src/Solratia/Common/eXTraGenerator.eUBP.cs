/*
 * Converts between the application's internal eXTra request and response objects and their eUBP
 * counterparts, and derives eUBP metadata for outgoing data. GenRequest picks a branch from its
 * type argument, copies selected parts of the internal request into a new eUBP object and writes
 * it as XML through the injected file system. ReadResponse does the reverse: its type argument
 * chooses a mapper, which tries the technical-error, error and success eUBP types in that order,
 * maps the first match to an internal response, and returns null if none match. Static helpers
 * give data-type and procedure URIs per server function. They also build a data container name
 * from fields read out of the first VOSZ record of a data file. The only instance state is the
 * file system, which GenRequest uses; the static members take it as a parameter instead.
 */
using Solratia.Common.eXTra;
using Solratia.Common.eXTra.euBp;
using Solratia.Common.eXTra.euBp.Melden;
using Solratia.Common.eXTra.euBp.Quittung;
using Solratia.Common.eXTra.euBp.Statusanfrage;
using Solratia.Common.eXTra.Melden.Request;
using Solratia.Common.eXTra.Melden.Response;
using Solratia.Common.eXTra.Quittung.Response;
using Solratia.Common.eXTra.Statusanfrage.Request;
using Solratia.Common.eXTra.Statusanfrage.Response;
using Solratia.Common.Fehlercodes;
using Solratia.Common.Konstanten;
using Solratia.Common.Xml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Solratia.Common.Enumeration;

namespace Solratia.Common
{
    /// <summary>
    /// clsEXTRA
    /// </summary>
    ///  
    public class eXTraGeneratoreuBP
    {
        /// <summary>
        /// Used by GenRequest to build the Xml writer, so every request file it produces goes
        /// through this abstraction rather than the disk directly.
        /// </summary>
        private readonly IFileSystem fileSystem;

        /// <summary>
        /// Generisches EXTra
        /// </summary>
        /// <param name="fileSystem"></param>
        public eXTraGeneratoreuBP(IFileSystem fileSystem)
        {
            // Stored as given; nothing here rejects a null file system, so that would only surface
            // when GenRequest writes.
            this.fileSystem = fileSystem;
        }

        /// <summary>
        /// Keine Signatur im Header
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="file"></param>
        /// <param name="request"></param>
        public void GenRequest<T>(string file, object request) where T : class
        {
            // T only selects the branch and is never instantiated. If T matches none of the three
            // eUBP request types, no branch runs, nothing is written and no exception is raised.
            var eXTraGeneratorT = typeof(T);
            //Versenden
            if (eXTraGeneratorT == typeof(eXTraRequestSendeuBP))
            {
                //Senden
                eXTraSendRequest send = request as eXTraSendRequest;
                // The as-cast yields null both for a null request and for a request of the wrong
                // type. All three branches report either case with the same SendRequestNull error
                // code.
                if (send == null)
                {
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SendRequestNull,
                                                              eKomServerType.ExtraXisionUBP.GetEnumDescription()));
                }

                // Transport plug-ins come from the eUBP-specific TransportPlugInseuBP property of
                // the internal request, not from a generic plug-in property.
                var test = new eXTraRequestSendeuBP
                {
                    TransportHeader = send.TransportHeader.Clone(),
                    TransportPlugIns = send.TransportPlugInseuBP.Clone(),
                    Messages = new List<eXTraMessageRequest>()
                };

                // Produces one eUBP message per internal package, in the same order. An empty
                // Packages list yields a request with an empty Messages list.
                foreach (var package in send.Packages)
                {
                    // PackagePlugIns starts as a fresh eUBP object, so only the members assigned
                    // below are taken from the package. Any other plug-ins on the package are not
                    // carried over.
                    var message = new eXTraMessageRequest()
                    {
                        PackageHeader = package.PackageHeader.Clone(),
                        PackagePlugIns = new eXTraPackagePlugInseuBP(),
                        PackageBody = package.PackageBody.Clone()
                    };

                    // Clears the test indicator on the message's copied header, so it is left out
                    // of the generated request whatever the package had set.
                    message.PackageHeader.TestIndicator = null;
                    // Compression and encryption are copied one by one. The package's
                    // DataTransforms, and both of these members, must be non-null, or Clone
                    // throws.
                    message.PackagePlugIns.DataTransforms = new eXTraDataTransformseuBP()
                    {
                        Compression = package.PackagePlugIns.DataTransforms.Compression.Clone(),
                        Encryption = package.PackagePlugIns.DataTransforms.Encryption.Clone()

                    };
                    message.PackagePlugIns.DataSource = package.PackagePlugIns.DataSource.Clone();
                    test.Messages.Add(message);
                }

                //Serialize
                Xml clsXml = new Xml(fileSystem);
                // The serializer is given the concrete eUBP type and the namespaces the object
                // itself reports, so the written XML uses the eUBP element names and prefixes.
                clsXml.FileWrite(file, typeof(eXTraRequestSendeuBP), test, test.GetNameSpaces());
            }

            //Abfrage
            if (eXTraGeneratorT == typeof(eXTraRequestStatusQueryeuBP))
            {
                // Unlike the send branch, the status query keeps its transport body as a whole and
                // builds no per-message list.
                eXTraStatusQueryRequest statusRequest = request as eXTraStatusQueryRequest;
                if (statusRequest == null)
                {
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SendRequestNull,
                                                              eKomServerType.ExtraXisionUBP.GetEnumDescription()));
                }

                var statusRequesteuBP = new eXTraRequestStatusQueryeuBP
                {
                    TransportHeader = statusRequest.TransportHeader.Clone(),
                    TransportPlugIns = statusRequest.TransportPlugIns.Clone(),
                    TransportBody = statusRequest.TransportBody.Clone()
                };

                Xml clsXml = new Xml(fileSystem);
                clsXml.FileWrite(file, typeof(eXTraRequestStatusQueryeuBP), statusRequesteuBP,
                                 statusRequesteuBP.GetNameSpaces());

            }

            //Quittung
            if (eXTraGeneratorT == typeof(eXTraRequestReceipteuBP))
            {
                // Here the caller passes an object that is already of the eUBP receipt type. It is
                // still rebuilt from its three cloned transport parts before writing.
                eXTraRequestReceipteuBP quittungRequest = request as eXTraRequestReceipteuBP;
                if (quittungRequest == null)
                {
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SendRequestNull,
                                                              eKomServerType.ExtraXisionUBP.GetEnumDescription()));
                }

                var quittungRequesteuBP = new eXTraRequestReceipteuBP
                {
                    TransportHeader = quittungRequest.TransportHeader.Clone(),
                    TransportPlugIns = quittungRequest.TransportPlugIns.Clone(),
                    TransportBody = quittungRequest.TransportBody.Clone()
                };

                Xml clsXml = new Xml(fileSystem);
                clsXml.FileWrite(file, typeof(eXTraRequestReceipteuBP), quittungRequesteuBP,
                                 quittungRequesteuBP.GetNameSpaces());
            }
        }

        /// <summary>
        /// Transformiert internes Reponse
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="response"></param>
        /// <returns>Interner Response</returns>
        public T ReadResponse<T>(object response) where T : class
        {
            // T both selects the mapper and is the type returned. Callers must ask for exactly
            // eXTraSendReponse, eXTraStatusQueryResponse or eXTraReceiptReponse; any other T
            // returns null.
            var eXTraGeneratorT = typeof(T);

            //Versenden
            if (eXTraGeneratorT == typeof(eXTraSendReponse))
            {
                return (T)ReadResponseSend<T>(response);
            }

            //Abfrage
            if (eXTraGeneratorT == typeof(eXTraStatusQueryResponse))
            {
                return (T)ReadResponseStatusQuery<T>(response);
            }

            //Quittung
            if (eXTraGeneratorT == typeof(eXTraReceiptReponse))
            {
                return (T)ReadResponseReceipt<T>(response);
            }

            // Reached only for an unsupported T; a response of the wrong kind also ends as null,
            // but inside the mapper.
            return null;
        }

        /// <summary>
        /// The (T)(object) casts below always succeed, because ReadResponse calls this only after
        /// checking that T is eXTraSendReponse. Technical errors are tested first, then plain
        /// errors, then success; an unrecognised response object gives null.
        /// </summary>
        private static object ReadResponseSend<T>(object response)
        {
            // Fehler von eBP
            eXTraResponseTechnicalErroreuBP eXTraResponseTechnicalError = response as eXTraResponseTechnicalErroreuBP;
            if (eXTraResponseTechnicalError != null)
            {
                eXTraSendReponse sendeReponse = new eXTraSendReponse();
                sendeReponse.ErrorReponse = new eXTraSendErrorReponse();

                // 3.1.0 TechnicalError aus eUBP
                if (eXTraResponseTechnicalError.ReportFlags != null)
                {
                    // A technical error may lack report flags. The error response then keeps no
                    // flags, and its Version is never set on this path.
                    sendeReponse.ErrorReponse.ReportFlags = eXTraResponseTechnicalError.ReportFlags.Clone();
                }

                return (T)(object)sendeReponse;
            }

            // Fehler von eBP
            eXTraResponseErroreuBP eXTraResponseError = response as eXTraResponseErroreuBP;
            if (eXTraResponseError != null)
            {
                // Plain errors also carry the version. Their report flags are cloned without a
                // null check, so they must be present.
                var eXTraSendReponse = new eXTraSendReponse()
                {
                    ErrorReponse = new eXTraSendErrorReponse()
                    {
                        Version = eXTraResponseError.Version,
                        ReportFlags = eXTraResponseError.ReportFlags.Clone()
                    }
                };
                return (T)(object)eXTraSendReponse;
            }

            eXTraResponseSendeuBP eXTraResponse = response as eXTraResponseSendeuBP;
            if (eXTraResponse != null)
            {
                // Success results are wrapped in SuccesReponse, and each eUBP message becomes one
                // internal package with cloned header, plug-ins and body.
                var eXTraSendReponse = new eXTraSendReponse
                {
                    SuccesReponse = new eXTraSendSuccesReponse
                    {
                        Version = eXTraResponse.Version,
                        TransportHeader = eXTraResponse.TransportHeader.Clone(),
                        Packages = new List<eXTraPackageResponse>()
                    }
                };
                foreach (eXTraMessageResponse message in eXTraResponse.Packages)
                {
                    var eXTraPackage = new eXTraPackageResponse()
                    {
                        PackageHeader = message.PackageHeader.Clone(),
                        PackagePlugIns = message.PackagePlugIns.Clone(),
                        PackageBody = message.PackageBody.Clone()
                    };

                    eXTraSendReponse.SuccesReponse.Packages.Add(eXTraPackage);
                }
                return (T)(object)eXTraSendReponse;
            }
            return null;
        }

        /// <summary>
        /// Same three-step order as the send mapper, and the casts are safe for the same reason: T
        /// is known to be eXTraStatusQueryResponse.
        /// </summary>
        private static object ReadResponseStatusQuery<T>(object response)
        {
            eXTraResponseTechnicalErroreuBP eXTraResponseTechnicalError = response as eXTraResponseTechnicalErroreuBP;
            if (eXTraResponseTechnicalError != null)
            {
                eXTraStatusQueryResponse sendeReponse = new eXTraStatusQueryResponse();
                sendeReponse.ErrorReponse = new eXTraStatusQueryErrorReponse();

                // 3.1.0 TechnicalError aus eUBP
                if (eXTraResponseTechnicalError.ReportFlags != null)
                {
                    sendeReponse.ErrorReponse.ReportFlags = eXTraResponseTechnicalError.ReportFlags.Clone();
                }

                return (T)(object)sendeReponse;
            }

            // Fehler von eBP
            eXTraResponseErroreuBP eXTraResponseError = response as eXTraResponseErroreuBP;
            if (eXTraResponseError != null)
            {
                eXTraStatusQueryResponse statusquery = new eXTraStatusQueryResponse()
                {
                    ErrorReponse = new eXTraStatusQueryErrorReponse()
                    {
                        Version = eXTraResponseError.Version,
                        ReportFlags = eXTraResponseError.ReportFlags.Clone()
                    }
                };
                return (T)(object)statusquery;
            }

            eXTraResponseStatusQueryeuBP eXTraResponse = response as eXTraResponseStatusQueryeuBP;
            if (eXTraResponse != null)
            {
                // Unlike the send mapper, success data is set directly on the response rather than
                // in a success wrapper. Transport body and plug-ins are explicitly left null, so
                // only the header and the packages reach the caller.
                var eXTraStatusQueryResponse = new eXTraStatusQueryResponse
                {
                    Version = eXTraResponse.Version,
                    TransportHeader = eXTraResponse.TransportHeader.Clone(),
                    TransportBody = null,
                    TransportPlugIns = null,
                    Packages = new List<eXTraPackageResponse>()
                };

                foreach (eXTraMessageResponse message in eXTraResponse.Packages)
                {

                    var eXTraPackage = new eXTraPackageResponse()
                    {
                        PackageHeader = message.PackageHeader.Clone(),
                        PackagePlugIns = message.PackagePlugIns.Clone(),
                        PackageBody = message.PackageBody.Clone()
                    };

                    eXTraStatusQueryResponse.Packages.Add(eXTraPackage);
                }
                return (T)(object)eXTraStatusQueryResponse;
            }

            return null;
        }

        /// <summary>
        /// Follows the same order as the other mappers; T is known to be eXTraReceiptReponse.
        /// </summary>
        private static object ReadResponseReceipt<T>(object response)
        {
            // Fehler von eBP
            eXTraResponseTechnicalErroreuBP eXTraResponseTechnicalError = response as eXTraResponseTechnicalErroreuBP;
            if (eXTraResponseTechnicalError != null)
            {
                eXTraReceiptReponse sendeReponse = new eXTraReceiptReponse();
                sendeReponse.ErrorReponse = new eXTraReceiptErrorReponse();

                if (eXTraResponseTechnicalError.ReportFlags != null)
                {
                    sendeReponse.ErrorReponse.ReportFlags = eXTraResponseTechnicalError.ReportFlags.Clone();
                }

                return (T)(object)sendeReponse;
            }

            eXTraResponseErroreuBP eXTraResponseError = response as eXTraResponseErroreuBP;
            if (eXTraResponseError != null)
            {
                // Receipt errors carry more detail than the other error mappings. Reason, request
                // and response IDs and the timestamp are copied as well as version and report
                // flags.
                eXTraReceiptReponse eXTraReceiptReponseeUBP = new eXTraReceiptReponse()
                {
                    ErrorReponse = new eXTraReceiptErrorReponse()
                    {
                        Version = eXTraResponseError.Version,
                        Reason = eXTraResponseError.Reason,
                        RequestId = eXTraResponseError.RequestId,
                        ResponseId = eXTraResponseError.ResponseId,
                        TimeStamp = eXTraResponseError.TimeStamp,
                        ReportFlags = eXTraResponseError.ReportFlags.Clone()
                    }
                };

                return (T)(object)eXTraReceiptReponseeUBP;
            }

            eXTraResponseReceipteuBP eXTraResponse = response as eXTraResponseReceipteuBP;
            if (eXTraResponse != null)
            {
                // A successful receipt keeps only the version and a cloned transport header; no
                // packages or body are mapped.
                eXTraReceiptReponse eXTraReceiptReponseeUBP = new eXTraReceiptReponse()
                {
                    Version = eXTraResponse.Version,
                    TransportHeader = eXTraResponse.TransportHeader.Clone()
                };
                return (T)(object)eXTraReceiptReponseeUBP;
            }

            return null;
        }

        /// <summary>
        /// Inhaltsdatentyp einer eUBP-Nachricht
        /// http://www.eubp.de/ressources/components/eubp_header_der.xsd
        /// Quelle: ELSTER-Datensatz: http://www.eubp.de/ressources/LStAnm.txt
        /// </summary>
        /// <param name="komServerFunction"></param>
        /// <param name="euBPData"></param>
        /// <returns>datatypes/eubp-any</returns>
        public static string GetGetDataTypeUri(eKomServerFunction komServerFunction, eeuBPData euBPData)
        {
            // Only the Melden case looks at the data flags. Status query and receipt return fixed
            // URIs whatever euBPData holds.
            switch (komServerFunction)
            {
                //Datentyp der Melden Funktion
                case eKomServerFunction.Melden:
                    // The combined check must come first. For example, Fibu|Gehalt passes both
                    // single checks below as well, but must map to the any type rather than to the
                    // Fibu type.
                    if ((euBPData & eeuBPData.Fibu) == eeuBPData.Fibu && (euBPData & eeuBPData.Gehalt) == eeuBPData.Gehalt)
                    {
                        return "http://www.extra-standard.de/datatypes/eubp-any";
                    }

                    if ((euBPData & eeuBPData.Fibu) == eeuBPData.Fibu)
                    {
                        return "http://www.extra-standard.de/datatypes/eubp-fibu";
                    }

                    if ((euBPData & eeuBPData.Gehalt) == eeuBPData.Gehalt)
                    {
                        return "http://www.extra-standard.de/datatypes/eubp-lohngehalt";
                    }
                    // Reached for Melden when neither Fibu nor Gehalt is set. It falls through to
                    // the throw after the switch, which uses the same unknown-data-type error as
                    // the default case.
                    break;
                //Datentyp der Status Funktion
                case eKomServerFunction.Statusanfrage:
                    return "http://www.extra-standard.de/datatypes/DataRequest";
                //Datentyp der Quittungs Funktion
                case eKomServerFunction.Quittung:
                    return "http://www.extra-standard.de/datatypes/ConfirmationOfReceipt";
                default:
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.eXTraGeneratorDataTypeUnknown, eKomServerType.ExtraXisionUBP, komServerFunction));
            }
            throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.eXTraGeneratorDataTypeUnknown, eKomServerType.ExtraXisionUBP, komServerFunction));
        }

        /// <summary>
        /// Datentyp: http://www.extra-standard.de/datatypes/eubp-any
        /// </summary>
        /// <param name="komServerFunction"></param>
        /// <returns></returns>
        public static string GetProcedureValue(eKomServerFunction komServerFunction)
        {
            // All three supported functions map to the same procedure URI; any other function
            // value throws the procedure-unknown error.
            switch (komServerFunction)
            {
                case eKomServerFunction.Melden:
                    return "http://www.extra-standard.de/procedures/eubp";
                case eKomServerFunction.Statusanfrage:
                    return "http://www.extra-standard.de/procedures/eubp";
                case eKomServerFunction.Quittung:
                    return "http://www.extra-standard.de/procedures/eubp";
                default:
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.eXTraGeneratorProcedureUnknown, eKomServerType.ExtraXisionUBP, komServerFunction));
            }
        }

        public static string GetDataContainerNameeuBP(IFileSystem fileSystem, string file, string dateifolgeNumber)
        {
            string datetyp = "EUBP";
            // Path.GetFileName returns null only for a null path, so a null file gives an empty
            // name before any file access.
            if (Path.GetFileName(file) == null)
            {
                return string.Empty;
            }

            // Opens and scans the file, so the file must exist and be readable through the given
            // file system.
            euBPFileInfo fileinfo = GetFileInfoeuBP(fileSystem, file);

            // Example: number "7", shipment flag "1", cancellation "0" and version "3.1.0" give
            // "EUBP-7-1-0-3.1.0". Fields left null when no VOSZ record is found format as empty
            // text, giving for example "EUBP-7---".
            string containername = string.Format(ConstantSolratiaCommon.FormatProvider, "{0}-{1}-{2}-{3}-{4}", datetyp, dateifolgeNumber,
                                                 fileinfo.ShipmentComplet, fileinfo.Cancellation, fileinfo.InterfaceVersion);
            // The version is compared ordinally as text, character by character, not as numbers.
            // With "3.1.0" or above and a non-blank sender "ABC", the example name becomes
            // "EUBP-7-1-0-3.1.0-ABC".
            if (string.Compare(fileinfo.InterfaceVersion, "3.1.0", StringComparison.OrdinalIgnoreCase) >= 0 && !string.IsNullOrWhiteSpace(fileinfo.DocketSender))
            {
                containername += string.Format(ConstantSolratiaCommon.FormatProvider, "-{0}", fileinfo.DocketSender);
            }

            return containername;

        }

        /// <summary>
        /// Returns a fresh euBPFileInfo whose fields stay at their initial values unless a matching
        /// VOSZ record is found.
        /// </summary>
        private static euBPFileInfo GetFileInfoeuBP(IFileSystem fileSystem, string file)
        {
            euBPFileInfo fileinfo = new euBPFileInfo();

            // fs is kept outside the using so the finally can dispose it if creating the
            // StreamReader fails.
            FileStream fs = null;
            try
            {
                fs = fileSystem.FileOpen(file, FileMode.Open, FileAccess.Read);

                using (StreamReader fsread = new StreamReader(fs, Encoding.Default))
                {
                    // From here the reader owns the stream and disposes it when the using block
                    // ends. Clearing fs keeps the finally from disposing it a second time.
                    fs = null;
                    string line;
                    bool found = false;

                    // Only the first line that starts with VOSZ, in any case, and has at least 53
                    // characters is used. Shorter VOSZ lines are skipped, and the loop stops right
                    // after the match.
                    while ((line = fsread.ReadLine()) != null && !found)
                    {
                        //VOSZ1501010000      3114
                        if (line.StartsWith("VOSZ", StringComparison.InvariantCultureIgnoreCase) && line.Length >= 53)
                        {
                            string version = string.Empty;

                            //VOSZ1/4 
                            if (line.Length >= 106)
                            {
                                // Reads a two-character record version from offsets 103-104. Lines
                                // of 53 to 105 characters leave version empty, which sorts below
                                // "03", so the long-record block below is skipped.
                                version = line.Substring(103, 2).Trim();
                                fileinfo.MultipleMessages = line.Substring(105, 1).Trim();
                                // The character at offset 105 fills both MultipleMessages and
                                // ShipmentComplet. For version "03" and above on long lines,
                                // ShipmentComplet is then overwritten below.
                                fileinfo.ShipmentComplet = line.Substring(105, 1).Trim();

                            }

                            //Stornierung
                            if (line.Length >= 107)
                            {
                                // Cancellation at offset 106 needs one more character than the
                                // version block. A 106-character line sets the version but not
                                // this field.
                                fileinfo.Cancellation = line.Substring(106, 1).Trim();
                            }

                            //VOSZ1/4 
                            if (line.Length >= 153 && string.Compare(version, "03", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                //Abschlussmeldung
                                fileinfo.ShipmentComplet = line.Substring(108, 1).Trim();

                                //Stornierung
                                fileinfo.Cancellation = line.Substring(109, 1).Trim();

                                //Schnittstellenversion
                                fileinfo.InterfaceVersion = line.Substring(125, 8).Trim();

                                //Absender
                                fileinfo.DocketSender = line.Substring(133, 20).Trim();
                            }
                            // Set even when the line was too short for any field, so a
                            // 53-character VOSZ line ends the search with all fields unset.
                            found = true;
                            break;
                        }
                    }
                    fsread.Close();
                }
            }
            finally
            {
                // Runs only when the reader was never created, since fs is cleared once the reader
                // owns the stream.
                fs?.Dispose();
            }
            return fileinfo;
        }
    }
}
