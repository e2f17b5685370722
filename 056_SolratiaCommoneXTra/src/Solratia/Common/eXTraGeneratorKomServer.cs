/*
 * Translates between the generic eXTra request and response models and the KomServer-specific wire
 * classes, in both directions. GenRequest picks one of three KomServer request classes from its
 * type argument, fills it with cloned parts of the generic request and writes it as XML through an
 * Xml helper built on the injected file system. ReadResponse goes the other way: it dispatches on
 * the requested generic response type to a private reader. That reader tests the received object
 * first as a KomServer error response and then as the matching success response. Two static
 * lookups map a KomServer function to the procedure name and the data-type URI for a call, and
 * need no instance.
 */
namespace Solratia.Common
{
    using Datentypen;
    using Dateisystem;
    using Enumeration;
    using Fehlercodes;
    using eXTra;
    using eXTra.KomServer;
    using eXTra.KomServer.Melden;
    using eXTra.KomServer.Quittung;
    using eXTra.KomServer.Statusanfrage;
    using eXTra.Melden.Request;
    using eXTra.Melden.Response;
    using eXTra.Quittung.Request;
    using eXTra.Quittung.Response;
    using eXTra.Statusanfrage.Request;
    using eXTra.Statusanfrage.Response;

    public class eXTraGeneratorKomServer
    {
        /// <summary>
        /// Only GenRequest uses it, handing it to a fresh Xml writer on each call; the static
        /// response readers and lookups never touch it.
        /// </summary>
        private readonly IFileSystem fileSystem;

        public eXTraGeneratorKomServer(IFileSystem fileSystem)
        {
            this.fileSystem = fileSystem;
        }
        
        /// <summary>
        /// The type argument selects the KomServer request class to write, while request carries
        /// the content. The three checks are independent ifs, but T is one type, so at most one
        /// branch runs. A T that matches none of them writes no file and raises no error.
        /// </summary>
        public void GenRequest<T>(string file, object request) where T : class
        {
            if (typeof(T) == typeof(eXTraRequestSendKomServer))
            {
                // The send branch expects the generic send request, not the KomServer class. Any
                // other object, including null, makes the as-cast yield null and throws the
                // SendRequestNull error with the KomServer type description.
                eXTraSendRequest requestSend = request as eXTraSendRequest;
                if (requestSend == null)
                {
                    throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.SendRequestNull, 
                        SolratiaFunctions.GetEnumDescription(eKomServerType.KomServer)));
                }
                // Only the transport header and the packages are copied, each through Clone, so
                // the written object does not share those parts with the caller's request.
                var send = new eXTraRequestSendKomServer
                {
                    TransportHeader = requestSend.TransportHeader.Clone(),
                    Packages = requestSend.Packages.Clone()
                };
                // The namespaces come from the built object itself, so the XML carries the
                // prefixes declared by the KomServer send class.
                var xml = new Xml(this.fileSystem);
                xml.FileWrite(file, typeof(eXTraRequestSendKomServer), send, send.GetNameSpaces());
            }
            if (typeof(T) == typeof(eXTraRequestStatusQueryKomServer))
            {
                eXTraStatusQueryRequest requestStatus = request as eXTraStatusQueryRequest;
                if (requestStatus == null)
                {
                    throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.SendRequestNull, 
                        SolratiaFunctions.GetEnumDescription(eKomServerType.KomServer)));
                }
                // Unlike the send branch, the status query copies header, plug-ins and body, and
                // carries no packages.
                var status = new eXTraRequestStatusQueryKomServer
                {
                    TransportHeader = requestStatus.TransportHeader.Clone(),
                    TransportPlugIns = requestStatus.TransportPlugIns.Clone(),
                    TransportBody = requestStatus.TransportBody.Clone()
                };
                var xml = new Xml(this.fileSystem);
                xml.FileWrite(file, typeof(eXTraRequestStatusQueryKomServer), status, status.GetNameSpaces());
            }
            if (typeof(T) == typeof(eXTraRequestReceiptKomServer))
            {
                // Here the caller must already pass the KomServer receipt class itself. A generic
                // receipt request fails the as-cast and throws the same SendRequestNull error used
                // by the other branches.
                eXTraRequestReceiptKomServer requestReceipt = request as eXTraRequestReceiptKomServer;
                if (requestReceipt == null)
                {
                    throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.SendRequestNull,
                        SolratiaFunctions.GetEnumDescription(eKomServerType.KomServer)));
                }
                // A new instance with cloned parts is written rather than the passed object, so
                // serialisation never works on the caller's instance.
                var receipt = new eXTraRequestReceiptKomServer
                {
                    TransportHeader = requestReceipt.TransportHeader.Clone(),
                    TransportPlugIns = requestReceipt.TransportPlugIns.Clone(),
                    TransportBody = requestReceipt.TransportBody.Clone()
                };
                var xml = new Xml(this.fileSystem);
                xml.FileWrite(file, typeof(eXTraRequestReceiptKomServer), receipt, receipt.GetNameSpaces());
            }
        }
        
        /// <summary>
        /// Dispatches on T to one of three private readers. Each reader returns an object of
        /// exactly that type or null, so the cast to T cannot fail. For an unsupported T the result
        /// is null, because T is constrained to a class.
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
        /// Error responses are tested before successes, so an error object is never mapped as a
        /// send result.
        /// </summary>
        private static object ReadResponseSend<T>(object response)
        {
            eXTraResponseErrorKomServer responseError = response as eXTraResponseErrorKomServer;
            if (responseError != null)
            {
                // Only ErrorReponse is set and SuccesReponse stays empty. eXTraResponse.Packages
                // relies on this: it returns null when ErrorReponse is present.
                var rep = new eXTraSendReponse
                            {
                                ErrorReponse = new eXTraSendErrorReponse
                                               {
                                                   Version = responseError.Version,
                                                   Reason = responseError.Reason,
                                                   ReportFlags = SolratiaFunctions.Clone(responseError.Report?.ReportFlags),
                                                   RequestId = responseError.RequestId,
                                                   ResponseId = responseError.ResponseId,
                                                   TimeStamp = responseError.TimeStamp
                                               }
                            };

                // This second attempt applies only when the first Clone returned null although the
                // report does contain flags. A missing report or missing flags leave ReportFlags
                // null.
                if (rep.ErrorReponse.ReportFlags == null && responseError.Report?.ReportFlags != null)
                {
                    rep.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(responseError.Report.ReportFlags);
                }

                // T equals eXTraSendReponse here because ReadResponse calls this method only for
                // that type. The cast goes through object because the compiler cannot relate the
                // generic T to a concrete class.
                return (T)(object)rep;
            }

            eXTraResponseSendKomServer responseSend = response as eXTraResponseSendKomServer;
            if (responseSend != null)
            {
                // A successful send maps to SuccesReponse with the version, the cloned header and
                // the cloned packages; ErrorReponse stays unset.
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

            // Any other object yields null, including null itself or a response to another kind of
            // call, and ReadResponse passes that null on to its caller.
            return null;
        }
        
        /// <summary>
        /// Follows the same pattern as the send reader: error first, then the KomServer status
        /// response, otherwise null.
        /// </summary>
        private static object ReadResponseStatusQuery<T>(object response)
        {
            eXTraResponseErrorKomServer responseError = response as eXTraResponseErrorKomServer;
            if (responseError != null)
            {
                var rep = new eXTraStatusQueryResponse
                          {
                              ErrorReponse = new eXTraStatusQueryErrorReponse
                                             {
                                                 Version = responseError.Version,
                                                 Reason = responseError.Reason,
                                                 ReportFlags = SolratiaFunctions.Clone(responseError.Report?.ReportFlags),
                                                 RequestId = responseError.RequestId,
                                                 ResponseId = responseError.ResponseId,
                                                 TimeStamp = responseError.TimeStamp
                                             }
                          };

                if (rep.ErrorReponse.ReportFlags == null && responseError.Report?.ReportFlags != null)
                {
                    rep.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(responseError.Report.ReportFlags);
                }

                return (T)(object)rep;
            }

            eXTraResponseStatusQueryKomServer resStatus = response as eXTraResponseStatusQueryKomServer;
            if (resStatus != null)
            {
                return (T)(object)new eXTraStatusQueryResponse
                                  {
                                      // The status result is filled directly, not through a
                                      // success wrapper. Body and plug-ins are explicitly set to
                                      // null; only the version, header and packages are taken
                                      // over.
                                      Version = resStatus.Version,
                                      TransportHeader = resStatus.TransportHeader.Clone(),
                                      TransportBody = null,
                                      TransportPlugIns = null,
                                      Packages = resStatus.Packages.Clone()
                                  };
            }

            return null;
        }
        
        /// <summary>
        /// Receipt reader with the same error-then-success order.
        /// </summary>
        private static object ReadResponseReceipt<T>(object response)
        {
            eXTraResponseErrorKomServer responseError = response as eXTraResponseErrorKomServer;
            if (responseError != null)
            {
                // Unlike the send and status readers, the error flags are first taken from the
                // top-level ReportFlags of the error response.
                var rep = new eXTraReceiptReponse
                          {
                              ErrorReponse = new eXTraReceiptErrorReponse
                                             {
                                                 Version = responseError.Version,
                                                 Reason = responseError.Reason,
                                                 RequestId = responseError.RequestId,
                                                 ResponseId = responseError.ResponseId,
                                                 TimeStamp = responseError.TimeStamp,
                                                 ReportFlags = SolratiaFunctions.Clone(responseError.ReportFlags)
                                             }
                          };

                // If the top-level flags gave nothing, the flags nested in Report are used
                // instead; when both exist, the top-level ones win.
                if (rep.ErrorReponse.ReportFlags == null && responseError.Report?.ReportFlags != null)
                {
                    rep.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(responseError.Report.ReportFlags);
                }

                return (T)(object)rep;
            }

            eXTraResponseReceiptKomServer resReceipt = response as eXTraResponseReceiptKomServer;
            if (resReceipt != null)
            {
                // A successful receipt carries only the version and the cloned transport header;
                // no packages or body are mapped.
                return (T)(object)new eXTraReceiptReponse
                                  {
                                      Version = resReceipt.Version,
                                      TransportHeader = resReceipt.TransportHeader.Clone()
                                  };
            }

            return null;
        }

        /// <summary>
        /// Gibt die zu nutzende Procedure abhängig vom KomServerService (Function) zurück.
        /// </summary>
        /// <param name="komServerFunction">Die Application (Function) zu welchen die Procedure ermittelt werden soll.</param>
        /// <param name="procedure">Optionale zweite Procedure</param>
        public static string GetProcedureValue(eKomServerFunction komServerFunction, string procedure)
        {
            // Example: (Melden, "ABC") returns "ABC" unchanged, and returns null if null was
            // passed. (Anfrage, "ABC") and (Quittung, "ABC") both return the fixed DeliveryServer
            // value and ignore the argument.
            switch (komServerFunction)
            {
                case eKomServerFunction.Melden:
                    return procedure;
                case eKomServerFunction.Anfrage:
                    return "DeliveryServer";
                case eKomServerFunction.Quittung:
                    return "DeliveryServer";
                // Any enum value beyond these three throws, with the KomServer type and the
                // function in the message.
                default:
                    throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.eXTraGeneratorProcedureUnknown,
                        eKomServerType.KomServer,
                        komServerFunction));
            }
        }

        /// <summary>
        /// Findet den DataType anhand des Functions im KomServer-Service
        /// </summary>
        /// <param name="komServerFunction">Die Application (Function) zu welchen der DataTyp ermittelt werden soll.</param>
        public static string GetGetDataTypeUri(eKomServerFunction komServerFunction)
        {
            // Each of the three functions maps to its own fixed KomServer data-type URI, returned
            // unchanged. Any other value throws the DataTypeUnknown error.
            switch (komServerFunction)
            {
                case eKomServerFunction.Melden:
                    return "http://kommunikationsserver.solratia.de/meldung";
                case eKomServerFunction.Anfrage:
                    return "http://kommunikationsserver.solratia.de/anfrage";
                case eKomServerFunction.Quittung:
                    return "http://kommunikationsserver.solratia.de/quittung";
                default:
                    throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.eXTraGeneratorDataTypeUnknown,
                        eKomServerType.KomServer,
                        komServerFunction));
            }
        }
    }
}
