/*
 * Maps the generic eXTra requests and responses to and from the rvBEA wire classes, following the
 * same pattern as the KomServer generator but with rvBEA-specific parts. GenRequest chooses the
 * rvBEA request class from its type argument, fills it with cloned parts of the generic request
 * and writes it as XML through the injected file system. ReadResponse hands the received object to
 * one of three private readers. Each reader tests the object first as a technical error, then as
 * an rvBEA error, then as the matching success response. Two static lookups give the procedure
 * name and the data-type URI per function; here the procedure is the same for every supported
 * function.
 */
namespace Solratia.Common
{
    using Datentypen;
    using Dateisystem;
    using Enumeration;
    using Fehlercodes;
    using eXTra;
    using eXTra.Melden.Request;
    using eXTra.Melden.Response;
    using eXTra.Quittung.Request;
    using eXTra.Quittung.Response;
    using eXTra.rvBEA;
    using eXTra.rvBEA.Melden;
    using eXTra.rvBEA.Quittung;
    using eXTra.rvBEA.Statusanfrage;
    using eXTra.Statusanfrage.Request;
    using eXTra.Statusanfrage.Response;

    public class eXTraGeneratorRvBEA
    {
        /// <summary>
        /// Used only by GenRequest to build the Xml writer; the static readers and lookups do not
        /// need it.
        /// </summary>
        private readonly IFileSystem fileSystem;

        public eXTraGeneratorRvBEA(IFileSystem fileSystem)
        {
            this.fileSystem = fileSystem;
        }
        
        /// <summary>
        /// At most one branch matches T. An unsupported T writes nothing and throws nothing.
        /// </summary>
        public void GenRequest<T>(string file, object request) where T : class
        {
            if (typeof(T) == typeof(eXTraRequestSendRvBEA))
            {
                // Expects the generic send request. A wrong type or null fails the as-cast and
                // throws SendRequestNull with the rvBEA description.
                eXTraSendRequest requestSend = request as eXTraSendRequest;
                if (requestSend == null)
                {
                    throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.SendRequestNull, 
                        SolratiaFunctions.GetEnumDescription(eKomServerType.RvBEA)));
                }
                // Unlike KomServer, rvBEA sends plug-ins and a body instead of packages. The
                // plug-ins come from the rvBEA-specific TransportPlugInsRvBEA property of the
                // generic request.
                var send = new eXTraRequestSendRvBEA
                           {
                               TransportHeader = requestSend.TransportHeader.Clone(),
                               TransportPlugIns = requestSend.TransportPlugInsRvBEA.Clone(),
                               TransportBody = requestSend.TransportBody.Clone()
                           };
                var xml = new Xml(this.fileSystem);
                xml.FileWrite(file, typeof(eXTraRequestSendRvBEA), send, send.GetNameSpaces());
            }
            if (typeof(T) == typeof(eXTraRequestStatusQueryRvBEA))
            {
                eXTraStatusQueryRequest requestStatus = request as eXTraStatusQueryRequest;
                if (requestStatus == null)
                {
                    throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.SendRequestNull, 
                        SolratiaFunctions.GetEnumDescription(eKomServerType.RvBEA)));
                }
                // The status query copies only the header and the status-specific
                // TransportBodyStatus, not the plain TransportBody.
                var status = new eXTraRequestStatusQueryRvBEA
                {
                    TransportHeader = requestStatus.TransportHeader.Clone(),
                    TransportBody = requestStatus.TransportBodyStatus.Clone()
                };
                var xml = new Xml(this.fileSystem);
                xml.FileWrite(file, typeof(eXTraRequestStatusQueryRvBEA), status, status.GetNameSpaces());
            }
            if (typeof(T) == typeof(eXTraRequestReceiptRvBEA))
            {
                // The receipt branch requires the rvBEA receipt class itself, so passing a generic
                // receipt request throws here.
                eXTraRequestReceiptRvBEA requestReceipt = request as eXTraRequestReceiptRvBEA;
                if (requestReceipt == null)
                {
                    throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.SendRequestNull,
                        SolratiaFunctions.GetEnumDescription(eKomServerType.RvBEA)));
                }
                // Only the header and the body are copied; rvBEA receipt requests carry no
                // plug-ins.
                var receipt = new eXTraRequestReceiptRvBEA
                              {
                                  TransportHeader = requestReceipt.TransportHeader.Clone(),
                                  TransportBody = requestReceipt.TransportBody.Clone()
                              };
                var xml = new Xml(this.fileSystem);
                xml.FileWrite(file, typeof(eXTraRequestReceiptRvBEA), receipt, receipt.GetNameSpaces());
            }
        }
        
        /// <summary>
        /// Uses the same dispatch as the KomServer generator: the reader chosen by T returns that
        /// exact type or null, and an unsupported T returns null.
        /// </summary>
        public T ReadResponse<T>(object response) where T : class
        {
            if (typeof(T) == typeof(eXTraSendReponse))
            {
                return (T)ReadResponseSend<T>(response);
            }
            if (typeof(T) == typeof(eXTraStatusQueryResponse))
            {
                return (T)ReadResponseStatusQuery<T>(response);
            }
            if (typeof(T) == typeof(eXTraReceiptReponse))
            {
                return (T)ReadResponseReceipt<T>(response);
            }

            return default(T);
        }

        /// <summary>
        /// Checks three shapes in a fixed order: technical error, rvBEA error, successful send.
        /// Anything else gives null.
        /// </summary>
        private static object ReadResponseSend<T>(object response)
        {
            eXTraResponseTechnicalErrorRvBEA responseTechError = response as eXTraResponseTechnicalErrorRvBEA;
            if (responseTechError != null)
            {
                // A technical error gives an empty error response. Only its report flags, if
                // present, are carried over, so the version, reason and ids stay unset.
                var rep = new eXTraSendReponse
                          {
                              ErrorReponse = new eXTraSendErrorReponse()
                          };
                if (responseTechError.ReportFlags != null)
                {
                    rep.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(responseTechError.ReportFlags);
                }

                return (T)(object)rep;
            }

            eXTraResponseErrorRvBEA responseError = response as eXTraResponseErrorRvBEA;
            if (responseError != null)
            {
                // An rvBEA error maps only the version and the nested report flags; the reason,
                // ids and time stamp are not copied for send.
                var rep = new eXTraSendReponse
                          {
                              ErrorReponse = new eXTraSendErrorReponse { Version = responseError.Version }
                          };

                if (responseError.Report?.ReportFlags != null)
                {
                    rep.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(responseError.Report.ReportFlags);
                }

                return (T)(object)rep;
            }

            eXTraResponseSendRvBEA responseSend = response as eXTraResponseSendRvBEA;
            if (responseSend != null)
            {
                // A success maps the version, the cloned header and the cloned packages, as the
                // KomServer reader does.
                return (T)(object)new eXTraSendReponse
                               {
                                   SuccesReponse = new eXTraSendSuccesReponse
                                                   {
                                                       Version = responseSend.Version,
                                                       TransportHeader = responseSend.TransportHeader.Clone(),
                                                       Packages = responseSend.Packages.Clone()
                                                   }
                               };
            }

            return null;
        }
        
        /// <summary>
        /// Works like the send reader, but adds a fourth case that accepts a send response as a
        /// status result.
        /// </summary>
        private static object ReadResponseStatusQuery<T>(object response)
        {
            eXTraResponseTechnicalErrorRvBEA responseTechError = response as eXTraResponseTechnicalErrorRvBEA;
            if (responseTechError != null)
            {
                var rep = new eXTraStatusQueryResponse
                          {
                              ErrorReponse = new eXTraStatusQueryErrorReponse()
                          };

                if (responseTechError.ReportFlags != null)
                {
                    rep.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(responseTechError.ReportFlags);
                }

                return (T)(object)rep;
            }

            eXTraResponseErrorRvBEA responseError = response as eXTraResponseErrorRvBEA;
            if (responseError != null)
            {
                // As for send, only the version and the nested report flags are taken over.
                var rep = new eXTraStatusQueryResponse
                          {
                              ErrorReponse = new eXTraStatusQueryErrorReponse { Version = responseError.Version }
                          };

                if (responseError.Report?.ReportFlags != null)
                {
                    rep.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(responseError.Report.ReportFlags);
                }

                return (T)(object)rep;
            }

            eXTraResponseStatusQueryRvBEA resStatus = response as eXTraResponseStatusQueryRvBEA;
            if (resStatus != null)
            {
                // Body and plug-ins are set to null; the version, header and packages are copied.
                return (T)(object)new eXTraStatusQueryResponse
                               {
                                   Version = resStatus.Version,
                                   TransportHeader = resStatus.TransportHeader.Clone(),
                                   TransportBody = null,
                                   TransportPlugIns = null,
                                   Packages = resStatus.Packages.Clone()
                               };
            }

            // Für den Statusstandard reicht als Response auch die Melderückgabe
            eXTraResponseSendRvBEA resSend = response as eXTraResponseSendRvBEA;
            // Mapped field for field like the status branch above. Example:
            // ReadResponse<eXTraStatusQueryResponse> given an eXTraResponseSendRvBEA fails the
            // three earlier casts and lands here. It returns a status response with that send's
            // version, header and packages.
            if (resSend != null)
            {
                return (T)(object)new eXTraStatusQueryResponse
                               {
                                   Version = resSend.Version,
                                   TransportHeader = resSend.TransportHeader.Clone(),
                                   TransportBody = null, 
                                   TransportPlugIns = null, 
                                   Packages = resSend.Packages.Clone()
                               };
            }

            // No match, including null input, gives null.
            return null;
        }
        
        /// <summary>
        /// Receipt reader with the same order: technical error, then error, then success.
        /// </summary>
        private static object ReadResponseReceipt<T>(object response)
        {
            eXTraResponseTechnicalErrorRvBEA responseTechError = response as eXTraResponseTechnicalErrorRvBEA;
            if (responseTechError != null)
            {
                var rep = new eXTraReceiptReponse
                          {
                              ErrorReponse = new eXTraReceiptErrorReponse()
                          };

                if (responseTechError.ReportFlags != null)
                {
                    rep.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(responseTechError.ReportFlags);
                }

                return (T)(object)rep;
            }

            eXTraResponseErrorRvBEA responseError = response as eXTraResponseErrorRvBEA;
            if (responseError != null)
            {
                // The receipt error maps more fields than the send and status errors do: the
                // version, the reason, the request and response ids, and the time stamp.
                var rep = new eXTraReceiptReponse
                          {
                              ErrorReponse = new eXTraReceiptErrorReponse()
                          };
                rep.ErrorReponse.Version = responseError.Version;
                rep.ErrorReponse.Reason = responseError.Reason;
                rep.ErrorReponse.RequestId = responseError.RequestId;
                rep.ErrorReponse.ResponseId = responseError.ResponseId;
                rep.ErrorReponse.TimeStamp = responseError.TimeStamp;
                // Flags are cloned whenever Report exists, even if its ReportFlags is null.
                // Without a report, ReportFlags stays unset.
                if (responseError.Report != null)
                {
                    rep.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(responseError.Report.ReportFlags);
                }
                return (T)(object)rep;
            }

            eXTraResponseReceiptRvBEA resReceipt = response as eXTraResponseReceiptRvBEA;
            if (resReceipt != null)
            {
                // A successful receipt keeps only the version and the cloned header.
                return (T)(object)new eXTraReceiptReponse
                       {
                           Version = resReceipt.Version,
                           TransportHeader = resReceipt.TransportHeader.Clone()
                       };
            }

            return null;
        }

        /// <summary>
        /// Findet den DataType anhand des Functions im RvBEA-Service
        /// </summary>
        /// <param name="komServerFunction">Die Application (Function) zu welchen der DataTyp ermittelt werden soll.</param>
        public static string GetGetDataTypeUri(eKomServerFunction komServerFunction)
        {
            // Only Anfrage and Quittung have a data-type URI here. Melden has no case and throws
            // the DataTypeUnknown error, like any other value.
            switch (komServerFunction)
            {
                case eKomServerFunction.Anfrage:
                    return "http://www.extra-standard.de/datatypes/DataRequest";
                case eKomServerFunction.Quittung:
                    return "http://www.extra-standard.de/datatypes/ConfirmationOfReceipt";
                default:
                    throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.eXTraGeneratorDataTypeUnknown,
                        eKomServerType.RvBEA,
                        komServerFunction));
            }
        }

        /// <summary>
        /// Gibt die zu nutzende Procedure abhängig vom RvBEAService (Function) zurück.
        /// </summary>
        /// <param name="komServerFunction">Die Application (Function) zu welchen die Procedure ermittelt werden soll.</param>
        public static string GetProcedureValue(eKomServerFunction komServerFunction)
        {
            // All three supported functions return the same rvBEA procedure; unlike the KomServer
            // lookup, this one takes no caller-supplied procedure. Any other value throws
            // ProcedureUnknown with the rvBEA type.
            switch (komServerFunction)
            {
                case eKomServerFunction.Melden:
                    return "rvBEA";
                case eKomServerFunction.Anfrage:
                    return "rvBEA";
                case eKomServerFunction.Quittung:
                    return "rvBEA";
                default:
                    throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.eXTraGeneratorProcedureUnknown,
                        eKomServerType.RvBEA,
                        komServerFunction));
            }
        }
    }
}
