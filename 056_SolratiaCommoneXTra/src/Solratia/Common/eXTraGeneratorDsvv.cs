/*
 * Converts between the program's generic eXTra objects and the DSVV message types in the same way
 * as the DSRV generator, with a few DSVV-specific differences. GenRequest chooses one of three
 * DSVV request classes from its type argument, fills it from the generic request through
 * SolratiaFunctions.Clone and writes it as XML through the IFileSystem passed to the constructor.
 * ReadResponse dispatches on its type argument to three private readers that try the DSVV
 * technical-error, error and success types in order and convert the first match, or return null.
 * The status-query reader also accepts a DSVV send response. The static helpers map each
 * eKomServerFunction to a data-type URI and a procedure value, and for Send the procedure is
 * whatever the caller supplies.
 */
namespace Solratia.Common
{
    using System;
    using Solratia.Common.Datentypen;
    using Solratia.Common.Dateisystem;
    using Solratia.Common.Enumeration;
    using Solratia.Common.eXTra;
    using Solratia.Common.eXTra.DSVV;
    using Solratia.Common.eXTra.DSVV.Melden;
    using Solratia.Common.eXTra.DSVV.Quittung;
    using Solratia.Common.eXTra.DSVV.Statusanfrage;
    using Solratia.Common.eXTra.Melden.Request;
    using Solratia.Common.eXTra.Melden.Response;
    using Solratia.Common.eXTra.Quittung.Request;
    using Solratia.Common.eXTra.Quittung.Response;
    using Solratia.Common.eXTra.Statusanfrage.Request;
    using Solratia.Common.eXTra.Statusanfrage.Response;
    using Solratia.Common.Fehlercodes;

    /// <summary>Klasse f&uml;r den DSVV - Nachrichten generieren</summary>
    public class eXTraGeneratorDsvv
    {
        /// <summary>
        /// File System - Klasse
        /// </summary>
        private readonly IFileSystem fileSystem;

        /// <summary>Konstruktor der generator-Klasse.</summary>
        ///
        /// <param name="fileSystem">File System - Klasse</param>
        public eXTraGeneratorDsvv(IFileSystem fileSystem)
        {
            // Kept without a null check as the instance's only state, and passed to each Xml
            // writer that GenRequest creates.
            this.fileSystem = fileSystem;
        }

        /// <summary>generiert einen DSVV-Request und schreibt ihn anschlie&szlig;end in eine Datei.</summary>
        ///
        /// <param name="file">Speicherort/Dateiname</param>
        /// <param name="request">Die Request-Daten für eXTra (Metadaten/Files) siehe <seealso cref="Solratia.Common.eXTra.Melden.Request.eXTraSendRequest"/> bzw. <seealso cref="Solratia.Common.eXTra.Statusanfrage.Request.eXTraStatusQueryRequest"/></param>
        /// <typeparam name="T">Der Request-Typ, der mittels des Objektgenerator / Codegenerator [XSD2Code] erzeugt wurde</typeparam>
        public void GenRequest<T>(string file, object request) where T : class
        {
            // T alone selects the request kind; if it is none of the three DSVV request types, the
            // method returns without writing or throwing.
            Type readObjectType = typeof(T);

            // The branches are independent ifs, but since T equals at most one compared type, at
            // most one file is written per call.
            if (readObjectType == typeof(eXTraRequestSendDsvv))
            {
                // The send kind expects the generic eXTraSendRequest; null and wrong types both
                // fail the as-cast.
                eXTraSendRequest eXTraRequest = request as eXTraSendRequest;
                // Both failure cases raise SendRequestNull carrying the DSVV description, so the
                // error does not tell null apart from a wrong type.
                if (eXTraRequest == null)
                {
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SendRequestNull, SolratiaFunctions.GetEnumDescription(eKomServerType.DSVV)));
                }

                // Header, plug-ins from the DSVV-specific TransportPlugInsDsvv property and body
                // go through SolratiaFunctions.Clone into a new DSVV send object.
                eXTraRequestSendDsvv eXTraRequestSend = new eXTraRequestSendDsvv { TransportHeader = SolratiaFunctions.Clone(eXTraRequest.TransportHeader), TransportPlugIns = SolratiaFunctions.Clone(eXTraRequest.TransportPlugInsDsvv), TransportBody = SolratiaFunctions.Clone(eXTraRequest.TransportBody) };
                // A new Xml writer per call receives path, target type, object and the namespaces
                // from the object's own GetNameSpaces.
                new Xml(this.fileSystem).FileWrite(file, typeof(eXTraRequestSendDsvv), eXTraRequestSend, eXTraRequestSend.GetNameSpaces());
            }

            if (readObjectType == typeof(eXTraRequestStatusQueryDsvv))
            {
                // The status query takes the generic eXTraStatusQueryRequest and throws the same
                // error on a failed cast.
                eXTraStatusQueryRequest eXTraStatusQueryReq = request as eXTraStatusQueryRequest;
                if (eXTraStatusQueryReq == null)
                {
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SendRequestNull, SolratiaFunctions.GetEnumDescription(eKomServerType.DSVV)));
                }

                // Unlike the DSRV status request, no plug-ins are set here; only the header and
                // the TransportBodyStatus body are filled.
                eXTraRequestStatusQueryDsvv eXTraStatusQueryRequestStatusQuery = new eXTraRequestStatusQueryDsvv { TransportHeader = SolratiaFunctions.Clone(eXTraStatusQueryReq.TransportHeader), TransportBody = SolratiaFunctions.Clone(eXTraStatusQueryReq.TransportBodyStatus) };
                new Xml(this.fileSystem).FileWrite(file, typeof(eXTraRequestStatusQueryDsvv), eXTraStatusQueryRequestStatusQuery, eXTraStatusQueryRequestStatusQuery.GetNameSpaces());
            }

            if (readObjectType == typeof(eXTraRequestReceiptDsvv))
            {
                // Request must already be the DSVV receipt type, not a generic receipt request;
                // any other object or null throws.
                eXTraRequestReceiptDsvv eXTraRequestReceiptDsvv = request as eXTraRequestReceiptDsvv;
                if (eXTraRequestReceiptDsvv == null)
                {
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SendRequestNull, SolratiaFunctions.GetEnumDescription(eKomServerType.DSVV)));
                }

                // Only header and body of the passed receipt are placed into the new object, so
                // only these reach the file.
                eXTraRequestReceiptDsvv eXTraRequestReceiptDsvvNew = new eXTraRequestReceiptDsvv { TransportHeader = SolratiaFunctions.Clone(eXTraRequestReceiptDsvv.TransportHeader), TransportBody = SolratiaFunctions.Clone(eXTraRequestReceiptDsvv.TransportBody) };
                new Xml(this.fileSystem).FileWrite(file, typeof(eXTraRequestReceiptDsvv), eXTraRequestReceiptDsvvNew, eXTraRequestReceiptDsvvNew.GetNameSpaces());
            }
        }

        /// <summary>
        /// liest eine eXTra-Response
        /// </summary>
        /// <param name="response">Response von eXTra</param>
        /// <typeparam name="T">Die zu erzeugende Response <seealso cref="Solratia.Common.eXTra.Melden.Response.eXTraSendReponse"/> oder <seealso cref="Solratia.Common.eXTra.Statusanfrage.Response.eXTraStatusQueryResponse"/></typeparam>
        /// <returns>Die Antwort von eXTra <seealso cref="Solratia.Common.eXTra.Melden.Response.eXTraSendReponse"/> oder <seealso cref="Solratia.Common.eXTra.Statusanfrage.Response.eXTraStatusQueryResponse"/></returns>
        public T ReadResponse<T>(object response) where T : class
        {
            // Each reader returns object, cast back to T; since T was compared to that exact type
            // first, a non-null result casts cleanly and null passes through.
            Type readObjectType = typeof(T);

            if (readObjectType == typeof(eXTraSendReponse))
            {
                return (T)ReadResponseSend<T>(response);
            }

            if (readObjectType == typeof(eXTraStatusQueryResponse))
            {
                return (T)ReadResponseStatusQuery<T>(response);
            }

            if (readObjectType == typeof(eXTraReceiptReponse))
            {
                return (T)ReadResponseReceipt<T>(response);
            }

            // Any other T returns null without inspecting response.
            return default(T);
        }

        /// <summary>
        /// Liest die Antwort zum Senden von eXTra
        /// </summary>
        /// <param name="response">RückgabeObjekt aus eXtra</param>
        /// <typeparam name="T">Die zu erzeugende Response <seealso cref="Solratia.Common.eXTra.Melden.Response.eXTraSendReponse"/></typeparam>
        /// <returns>Die Antwort eXtra-Send</returns>
        private static object ReadResponseSend<T>(object response)
        {
            // The technical-error, general-error and success types are tried in this order,
            // returning on the first match; null or an unknown type ends in null.
            eXTraResponseTechnicalErrorDsvv eXTraResponseTechnicalError = response as eXTraResponseTechnicalErrorDsvv;
            if (eXTraResponseTechnicalError != null)
            {
                // A technical error yields an error response without Version; ReportFlags from the
                // technical-error object itself are carried over only when present.
                eXTraSendReponse eXTraErrorReponse = new eXTraSendReponse { ErrorReponse = new eXTraSendErrorReponse() };
                if (eXTraResponseTechnicalError.ReportFlags != null)
                {
                    eXTraErrorReponse.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(eXTraResponseTechnicalError.ReportFlags);
                }

                return (T)(object)eXTraErrorReponse;
            }

            eXTraResponseErrorDsvv eXTraResponseErrorDsvv = response as eXTraResponseErrorDsvv;
            if (eXTraResponseErrorDsvv != null)
            {
                // A general error sets Version and reads ReportFlags from the nested Report; for
                // example, with Report null the null-conditional skips the flags and only Version
                // is set.
                eXTraSendReponse eXTraReport = new eXTraSendReponse() { ErrorReponse = new eXTraSendErrorReponse() { Version = eXTraResponseErrorDsvv.Version } };
                if (eXTraResponseErrorDsvv.Report?.ReportFlags != null)
                {
                    eXTraReport.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(eXTraResponseErrorDsvv.Report.ReportFlags);
                }

                return (T)(object)eXTraReport;
            }

            eXTraResponseSendDsvv eXTraResponseSendDsvv = response as eXTraResponseSendDsvv;
            if (eXTraResponseSendDsvv != null)
            {
                // Success fills only SuccesReponse, with Version, header and packages taken from
                // the DSVV send response.
                return (T)(object)new eXTraSendReponse { SuccesReponse = new eXTraSendSuccesReponse() { Version = eXTraResponseSendDsvv.Version, TransportHeader = SolratiaFunctions.Clone(eXTraResponseSendDsvv.TransportHeader), Packages = SolratiaFunctions.Clone(eXTraResponseSendDsvv.Packages) } };
            }

            // Reached for a null response or one of an unrecognised type.
            return null;
        }

        /// <summary>
        /// Liest die Antwort zur Statusanfrage von eXTra
        /// </summary>
        /// <param name="response">RückgabeObjekt aus eXtra</param>
        /// <typeparam name="T">Die zu erzeugende Response <seealso cref="Solratia.Common.eXTra.Statusanfrage.Response.eXTraStatusQueryResponse"/></typeparam>
        /// <returns>Die Antwort der Statusanfrage <seealso cref="Solratia.Common.eXTra.Statusanfrage.Response.eXTraStatusQueryResponse"/></returns>
        private static object ReadResponseStatusQuery<T>(object response)
        {
            // Same three-step order as ReadResponseSend, producing eXTraStatusQueryResponse
            // instead.
            eXTraResponseTechnicalErrorDsvv eXTraResponseTechnicalError = response as eXTraResponseTechnicalErrorDsvv;
            if (eXTraResponseTechnicalError != null)
            {
                eXTraStatusQueryResponse eXTraErrorReponse = new eXTraStatusQueryResponse { ErrorReponse = new eXTraStatusQueryErrorReponse() };
                if (eXTraResponseTechnicalError.ReportFlags != null)
                {
                    eXTraErrorReponse.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(eXTraResponseTechnicalError.ReportFlags);
                }

                return (T)(object)eXTraErrorReponse;
            }

            eXTraResponseErrorDsvv eXTraResponseErrorDsvv = response as eXTraResponseErrorDsvv;
            if (eXTraResponseErrorDsvv != null)
            {
                eXTraStatusQueryResponse eXTraReport = new eXTraStatusQueryResponse() { ErrorReponse = new eXTraStatusQueryErrorReponse() { Version = eXTraResponseErrorDsvv.Version } };
                if (eXTraResponseErrorDsvv.Report?.ReportFlags != null)
                {
                    eXTraReport.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(eXTraResponseErrorDsvv.Report.ReportFlags);
                }

                return (T)(object)eXTraReport;
            }

            eXTraResponseStatusQueryDsvv eXTraResponseStatusQuery = response as eXTraResponseStatusQueryDsvv;
            if (eXTraResponseStatusQuery != null)
            {
                // A successful status answer is not wrapped: Version, header and packages sit on
                // the top-level response, with body and plug-ins set to null explicitly.
                return (T)(object)new eXTraStatusQueryResponse
                {
                    Version = eXTraResponseStatusQuery.Version,
                    TransportHeader = SolratiaFunctions.Clone(eXTraResponseStatusQuery.TransportHeader),
                    TransportBody = null,
                    TransportPlugIns = null,
                    Packages = SolratiaFunctions.Clone(eXTraResponseStatusQuery.Packages),
                };
            }

            // Checked only after the status type fails: a DSVV send response is also accepted as a
            // status answer and converted the same way. For example, passing an
            // eXTraResponseSendDsvv to ReadResponse with eXTraStatusQueryResponse returns a status
            // response holding its Version, header and packages.
            eXTraResponseSendDsvv eXTraResponseSend = response as eXTraResponseSendDsvv;
            if (eXTraResponseSend != null)
            {
                return (T)(object)new eXTraStatusQueryResponse
                {
                    Version = eXTraResponseSend.Version,
                    TransportHeader = SolratiaFunctions.Clone(eXTraResponseSend.TransportHeader),
                    TransportBody = null,
                    TransportPlugIns = null,
                    Packages = SolratiaFunctions.Clone(eXTraResponseSend.Packages),
                };
            }

            // Reached only if none of the four accepted types matched, including a null response.
            return null;
        }

        /// <summary>
        /// Liest die Antwort zur Quittung von eXTra
        /// </summary>
        /// <param name="response">RückgabeObjekt aus eXtra</param>
        /// <typeparam name="T">Die zu erzeugende Response <seealso cref="Solratia.Common.eXTra.Quittung.Response.eXTraReceiptReponse"/></typeparam>
        /// <returns>Die Antwort der Quittung <seealso cref="Solratia.Common.eXTra.Quittung.Response.eXTraReceiptReponse"/></returns>
        private static object ReadResponseReceipt<T>(object response)
        {
            // Same order as the other readers; the general-error branch here takes over more
            // fields.
            eXTraResponseTechnicalErrorDsvv eXTraResponseTechnicalError = response as eXTraResponseTechnicalErrorDsvv;
            if (eXTraResponseTechnicalError != null)
            {
                eXTraReceiptReponse eXTraReport = new eXTraReceiptReponse() { ErrorReponse = new eXTraReceiptErrorReponse() };
                if (eXTraResponseTechnicalError.ReportFlags != null)
                {
                    eXTraReport.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(eXTraResponseTechnicalError.ReportFlags);
                }

                return (T)(object)eXTraReport;
            }

            eXTraResponseErrorDsvv eXTraResponseErrorDsvv = response as eXTraResponseErrorDsvv;
            if (eXTraResponseErrorDsvv != null)
            {
                // Besides Version, the error's Reason, RequestId, ResponseId and TimeStamp are
                // copied into the receipt error response.
                eXTraReceiptReponse eXTraReport = new eXTraReceiptReponse() { ErrorReponse = new eXTraReceiptErrorReponse() };
                eXTraReport.ErrorReponse.Version = eXTraResponseErrorDsvv.Version;
                eXTraReport.ErrorReponse.Reason = eXTraResponseErrorDsvv.Reason;
                eXTraReport.ErrorReponse.RequestId = eXTraResponseErrorDsvv.RequestId;
                eXTraReport.ErrorReponse.ResponseId = eXTraResponseErrorDsvv.ResponseId;
                eXTraReport.ErrorReponse.TimeStamp = eXTraResponseErrorDsvv.TimeStamp;
                // Only Report is tested, not Report.ReportFlags, so the flags value goes to Clone
                // whether or not it is null.
                if (eXTraResponseErrorDsvv.Report != null)
                {
                    eXTraReport.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(eXTraResponseErrorDsvv.Report.ReportFlags);
                }
                return (T)(object)eXTraReport;
            }

            eXTraResponseReceiptDsvv eXTraResponseReceiptDsvv = response as eXTraResponseReceiptDsvv;
            if (eXTraResponseReceiptDsvv != null)
            {
                // A successful receipt keeps only Version and header; packages are not taken over.
                return (T)(object)new eXTraReceiptReponse
                {
                    Version = eXTraResponseReceiptDsvv.Version,
                    TransportHeader = SolratiaFunctions.Clone(eXTraResponseReceiptDsvv.TransportHeader),
                };
            }

            // Reached for a null response or one of an unrecognised type.
            return null;
        }

        /// <summary>
        /// Gibt die GetData-DataType-Uri je nach Anwendugszweck zurück
        /// </summary>
        /// <param name="komServerFunction">Mögliche Werte <seealso cref="Solratia.Common.Enumeration.eKomServerFunction"/>.<br /></param>
        /// <returns>GetData-Uri zum Anwendugszweck</returns>
        public static string GetGetDataTypeUri(Solratia.Common.Enumeration.eKomServerFunction komServerFunction)
        {
            // Each of the three supported functions has a fixed data-type URI. Send uses the
            // VSNRAnfrage data type, while DataRequest and Receipt use the same URIs as the DSRV
            // generator.
            switch (komServerFunction)
            {
                case Solratia.Common.Enumeration.eKomServerFunction.Send:
                    return "http://www.extra-standard.de/datatypes/VSNRAnfrage";
                case Solratia.Common.Enumeration.eKomServerFunction.DataRequest:
                    return "http://www.extra-standard.de/datatypes/DataRequest";
                case Solratia.Common.Enumeration.eKomServerFunction.Receipt:
                    return "http://www.extra-standard.de/datatypes/ConfirmationOfReceipt";
                default:
                    // Any other enum value throws eXTraGeneratorDataTypeUnknown with DSVV and the
                    // function.
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.eXTraGeneratorDataTypeUnknown, eKomServerType.DSVV, komServerFunction));
            }
        }

        /// <summary>
        /// Gibt den procedure-Wert je nach Anwendugszweck zurück
        /// </summary>
        /// <param name="komServerFunction">Mögliche Werte <seealso cref="Solratia.Common.Enumeration.eKomServerFunction"/>.<br /></param>
        /// <param name="procedure">procedure-String, der versendet werden soll</param>
        /// <returns>procedure-Wert je nach Anwendungszweck</returns>
        public static string GetProcedureValue(Solratia.Common.Enumeration.eKomServerFunction komServerFunction, string procedure)
        {
            // Unlike the DSRV variant this takes a second argument, which only the Send case uses.
            switch (komServerFunction)
            {
                case Solratia.Common.Enumeration.eKomServerFunction.Send:
                    // Send returns the supplied procedure unchanged, null included; for example,
                    // Send with procedure "P" gives "P".
                    return procedure;
                case Solratia.Common.Enumeration.eKomServerFunction.DataRequest:
                    // DataRequest and Receipt both return the fixed value DeliveryServer and
                    // ignore the procedure argument.
                    return "DeliveryServer";
                case Solratia.Common.Enumeration.eKomServerFunction.Receipt:
                    return "DeliveryServer";
                default:
                    // Other values throw eXTraGeneratorProcedureUnknown, naming DSVV and the
                    // function.
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.eXTraGeneratorProcedureUnknown, eKomServerType.DSVV, komServerFunction));
            }
        }
    }
}
