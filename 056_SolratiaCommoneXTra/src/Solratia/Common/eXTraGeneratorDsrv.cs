/*
 * Builds DSRV-specific eXTra messages from the program's generic request objects and turns DSRV
 * responses back into the generic response types. GenRequest picks one of three DSRV request
 * classes by its type argument. It fills that class from the generic request through
 * SolratiaFunctions.Clone and writes it as XML to a file, using the IFileSystem given to the
 * constructor. ReadResponse dispatches on its type argument to one of three private readers; each
 * tests the response against the DSRV technical-error, error and success types in that order and
 * returns the first match converted, or null. Two static helpers return the fixed data-type URI
 * and procedure value for each supported eKomServerFunction and throw for any other value.
 */
namespace Solratia.Common
{
    using System;
    using Solratia.Common.Datentypen;
    using Solratia.Common.Dateisystem;
    using Solratia.Common.Enumeration;
    using Solratia.Common.eXTra;
    using Solratia.Common.eXTra.DSRV;
    using Solratia.Common.eXTra.DSRV.Melden;
    using Solratia.Common.eXTra.DSRV.Quittung;
    using Solratia.Common.eXTra.DSRV.Statusanfrage;
    using Solratia.Common.eXTra.Melden.Request;
    using Solratia.Common.eXTra.Melden.Response;
    using Solratia.Common.eXTra.Quittung.Request;
    using Solratia.Common.eXTra.Quittung.Response;
    using Solratia.Common.eXTra.Statusanfrage.Request;
    using Solratia.Common.eXTra.Statusanfrage.Response;
    using Solratia.Common.Fehlercodes;

    /// <summary>Klasse f&uml;r den DatenServer - Nachrichten generieren</summary>
    public class eXTraGeneratorDsrv
    {
        /// <summary>
        /// File System - Klasse
        /// </summary>
        private readonly IFileSystem fileSystem;

        /// <summary>Konstruktor der generator-Klasse.</summary>
        ///
        /// <param name="fileSystem">File System - Klasse</param>
        public eXTraGeneratorDsrv(IFileSystem fileSystem)
        {
            // Stored as given, with no null check; it is the only state of an instance and is
            // handed to each Xml writer that GenRequest creates.
            this.fileSystem = fileSystem;
        }

        /// <summary>generiert einen DatenServer-Request und schreibt ihn anschlie&szlig;end in eine Datei.</summary>
        ///
        /// <param name="file">Speicherort/Dateiname</param>
        /// <param name="request">Die Request-Daten für eXTra (Metadaten/Files) siehe <seealso cref="Solratia.Common.eXTra.Melden.Request.eXTraSendRequest"/> bzw. <seealso cref="Solratia.Common.eXTra.Statusanfrage.Request.eXTraStatusQueryRequest"/></param>
        /// <typeparam name="T">Der Request-Typ, der mittels des Objektgenerator / Codegenerator [XSD2Code] erzeugt wurde</typeparam>
        public void GenRequest<T>(string file, object request) where T : class
        {
            // The request kind is chosen from T alone, and the runtime type of request is checked
            // afterwards inside the matching branch. If T is none of the three DSRV request types,
            // no branch runs and nothing is written or thrown.
            Type readObjectType = typeof(T);

            // The three ifs are separate rather than chained, but T can equal at most one of the
            // compared types, so at most one branch writes a file per call.
            if (readObjectType == typeof(eXTraRequestSendDsrv))
            {
                // For the send kind the caller passes the generic eXTraSendRequest, not an object
                // of the DSRV type named by T.
                eXTraSendRequest eXTraRequest = request as eXTraSendRequest;
                // The as-cast yields null both for a null request and for an object of another
                // type, so both cases end in the same SendRequestNull error carrying the DSRV
                // description.
                if (eXTraRequest == null)
                {
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SendRequestNull, SolratiaFunctions.GetEnumDescription(eKomServerType.DSRV)));
                }

                // Header, plug-ins (taken from the DSRV-specific TransportPlugInsDsrv property)
                // and body each go through SolratiaFunctions.Clone into a new DSRV send object.
                // Only these three parts are set on what gets written.
                eXTraRequestSendDsrv eXTraRequestSend = new eXTraRequestSendDsrv { TransportHeader = SolratiaFunctions.Clone(eXTraRequest.TransportHeader), TransportPlugIns = SolratiaFunctions.Clone(eXTraRequest.TransportPlugInsDsrv), TransportBody = SolratiaFunctions.Clone(eXTraRequest.TransportBody) };
                // A new Xml writer is made for each call; FileWrite gets the path, the target
                // type, the object and the namespaces from that object's own GetNameSpaces.
                new Xml(this.fileSystem).FileWrite(file, typeof(eXTraRequestSendDsrv), eXTraRequestSend, eXTraRequestSend.GetNameSpaces());
            }

            if (readObjectType == typeof(eXTraRequestStatusQueryDsrv))
            {
                // The status query takes the generic eXTraStatusQueryRequest and throws the same
                // SendRequestNull error when the cast fails.
                eXTraStatusQueryRequest eXTraStatusQueryReq = request as eXTraStatusQueryRequest;
                if (eXTraStatusQueryReq == null)
                {
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SendRequestNull, SolratiaFunctions.GetEnumDescription(eKomServerType.DSRV)));
                }

                // Unlike the send branch, plug-ins come from the generic TransportPlugIns property
                // and the body from TransportBodyStatus instead of TransportBody.
                eXTraRequestStatusQueryDsrv eXTraStatusQueryRequestStatusQuery = new eXTraRequestStatusQueryDsrv { TransportHeader = SolratiaFunctions.Clone(eXTraStatusQueryReq.TransportHeader), TransportPlugIns = SolratiaFunctions.Clone(eXTraStatusQueryReq.TransportPlugIns), TransportBody = SolratiaFunctions.Clone(eXTraStatusQueryReq.TransportBodyStatus) };
                new Xml(this.fileSystem).FileWrite(file, typeof(eXTraRequestStatusQueryDsrv), eXTraStatusQueryRequestStatusQuery, eXTraStatusQueryRequestStatusQuery.GetNameSpaces());
            }

            if (readObjectType == typeof(eXTraRequestReceiptDsrv))
            {
                // Here request must already be the DSRV receipt type itself, not a generic receipt
                // request; anything else, null included, fails the cast and throws.
                eXTraRequestReceiptDsrv eXTraRequestReceiptDsrv = request as eXTraRequestReceiptDsrv;
                if (eXTraRequestReceiptDsrv == null)
                {
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SendRequestNull, SolratiaFunctions.GetEnumDescription(eKomServerType.DSRV)));
                }

                // A fresh receipt object is built from header and body only, so just these two
                // parts of the passed receipt reach the file.
                eXTraRequestReceiptDsrv eXTraRequestReceiptDsrvNew = new eXTraRequestReceiptDsrv { TransportHeader = SolratiaFunctions.Clone(eXTraRequestReceiptDsrv.TransportHeader), TransportBody = SolratiaFunctions.Clone(eXTraRequestReceiptDsrv.TransportBody) };
                new Xml(this.fileSystem).FileWrite(file, typeof(eXTraRequestReceiptDsrv), eXTraRequestReceiptDsrvNew, eXTraRequestReceiptDsrvNew.GetNameSpaces());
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
            // Dispatch is by T only. Each reader returns object, which is cast back to T; because
            // T has just been compared to that exact type, a non-null result casts cleanly and a
            // null result stays null.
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

            // Any other T yields null, the default of a class type, without looking at response.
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
            // The technical-error, general-error and success types are tried in this order and the
            // first match returns. A null response, or one of any other type, matches none and
            // ends in null.
            eXTraResponseTechnicalErrorDsrv eXTraResponseTechnicalError = response as eXTraResponseTechnicalErrorDsrv;
            if (eXTraResponseTechnicalError != null)
            {
                // A technical error gives an error response with no Version; only ReportFlags,
                // read directly from the technical-error object, are carried over when present.
                eXTraSendReponse eXTraErrorReponse = new eXTraSendReponse { ErrorReponse = new eXTraSendErrorReponse() };
                if (eXTraResponseTechnicalError.ReportFlags != null)
                {
                    eXTraErrorReponse.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(eXTraResponseTechnicalError.ReportFlags);
                }

                return (T)(object)eXTraErrorReponse;
            }

            eXTraResponseErrorDsrv eXTraResponseErrorDsrv = response as eXTraResponseErrorDsrv;
            if (eXTraResponseErrorDsrv != null)
            {
                // A general error sets Version and takes ReportFlags from the nested Report. The
                // null-conditional covers a missing Report as well as missing flags; for example,
                // with Report null the result has Version set and ReportFlags left unset.
                eXTraSendReponse eXTraReport = new eXTraSendReponse() { ErrorReponse = new eXTraSendErrorReponse() { Version = eXTraResponseErrorDsrv.Version } };
                if (eXTraResponseErrorDsrv.Report?.ReportFlags != null)
                {
                    eXTraReport.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(eXTraResponseErrorDsrv.Report.ReportFlags);
                }

                return (T)(object)eXTraReport;
            }

            eXTraResponseSendDsrv eXTraResponseSendDsrv = response as eXTraResponseSendDsrv;
            if (eXTraResponseSendDsrv != null)
            {
                // Success fills SuccesReponse instead of ErrorReponse, taking over Version, header
                // and packages, so of the two only SuccesReponse is set.
                return (T)(object)new eXTraSendReponse { SuccesReponse = new eXTraSendSuccesReponse() { Version = eXTraResponseSendDsrv.Version, TransportHeader = SolratiaFunctions.Clone(eXTraResponseSendDsrv.TransportHeader), Packages = SolratiaFunctions.Clone(eXTraResponseSendDsrv.Packages) } };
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
            // Same three-step order as ReadResponseSend, but the result type is
            // eXTraStatusQueryResponse.
            eXTraResponseTechnicalErrorDsrv eXTraResponseTechnicalError = response as eXTraResponseTechnicalErrorDsrv;
            if (eXTraResponseTechnicalError != null)
            {
                eXTraStatusQueryResponse eXTraErrorReponse = new eXTraStatusQueryResponse { ErrorReponse = new eXTraStatusQueryErrorReponse() };
                if (eXTraResponseTechnicalError.ReportFlags != null)
                {
                    eXTraErrorReponse.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(eXTraResponseTechnicalError.ReportFlags);
                }

                return (T)(object)eXTraErrorReponse;
            }

            eXTraResponseErrorDsrv eXTraResponseErrorDsrv = response as eXTraResponseErrorDsrv;
            if (eXTraResponseErrorDsrv != null)
            {
                eXTraStatusQueryResponse eXTraReport = new eXTraStatusQueryResponse() { ErrorReponse = new eXTraStatusQueryErrorReponse() { Version = eXTraResponseErrorDsrv.Version } };
                if (eXTraResponseErrorDsrv.Report?.ReportFlags != null)
                {
                    eXTraReport.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(eXTraResponseErrorDsrv.Report.ReportFlags);
                }

                return (T)(object)eXTraReport;
            }

            eXTraResponseStatusQueryDsrv eXTraResponseStatusQuery = response as eXTraResponseStatusQueryDsrv;
            if (eXTraResponseStatusQuery != null)
            {
                // Unlike the send result, a successful status answer is not wrapped. Version,
                // header and packages go on the top-level response, and body and plug-ins are set
                // to null explicitly.
                return (T)(object)new eXTraStatusQueryResponse
                {
                    Version = eXTraResponseStatusQuery.Version, 
                    TransportHeader = SolratiaFunctions.Clone(eXTraResponseStatusQuery.TransportHeader),
                    TransportBody = null,
                    TransportPlugIns = null, 
                    Packages = SolratiaFunctions.Clone(eXTraResponseStatusQuery.Packages),
                };
            }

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
            // Same order again; the general-error branch here carries more fields than in the
            // other two readers.
            eXTraResponseTechnicalErrorDsrv eXTraResponseTechnicalError = response as eXTraResponseTechnicalErrorDsrv;
            if (eXTraResponseTechnicalError != null)
            {
                eXTraReceiptReponse eXTraReport = new eXTraReceiptReponse() { ErrorReponse = new eXTraReceiptErrorReponse() };
                if (eXTraResponseTechnicalError.ReportFlags != null)
                {
                    eXTraReport.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(eXTraResponseTechnicalError.ReportFlags);
                }

                return (T)(object)eXTraReport;
            }

            eXTraResponseErrorDsrv eXTraResponseErrorDsrv = response as eXTraResponseErrorDsrv;
            if (eXTraResponseErrorDsrv != null)
            {
                // Besides Version, the error's Reason, RequestId, ResponseId and TimeStamp are
                // taken over into the receipt error response.
                eXTraReceiptReponse eXTraReport = new eXTraReceiptReponse() { ErrorReponse = new eXTraReceiptErrorReponse() };
                eXTraReport.ErrorReponse.Version = eXTraResponseErrorDsrv.Version;
                eXTraReport.ErrorReponse.Reason = eXTraResponseErrorDsrv.Reason;
                eXTraReport.ErrorReponse.RequestId = eXTraResponseErrorDsrv.RequestId;
                eXTraReport.ErrorReponse.ResponseId = eXTraResponseErrorDsrv.ResponseId;
                eXTraReport.ErrorReponse.TimeStamp = eXTraResponseErrorDsrv.TimeStamp;
                // Only Report is tested here, not Report.ReportFlags, so the flags value reaches
                // Clone whether or not it is null.
                if (eXTraResponseErrorDsrv.Report != null)
                {
                    eXTraReport.ErrorReponse.ReportFlags = SolratiaFunctions.Clone(eXTraResponseErrorDsrv.Report.ReportFlags);
                }

                return (T)(object)eXTraReport;
            }

            eXTraResponseReceiptDsrv eXTraResponseReceiptDsrv = response as eXTraResponseReceiptDsrv;
            if (eXTraResponseReceiptDsrv != null)
            {
                // A successful receipt keeps just Version and header; no packages are taken over.
                return (T)(object)new eXTraReceiptReponse
                {
                    Version = eXTraResponseReceiptDsrv.Version,
                    TransportHeader = SolratiaFunctions.Clone(eXTraResponseReceiptDsrv.TransportHeader),
                };
            }

            // Reached for a null response or one of an unrecognised type; ReadResponse then
            // returns null as well.
            return null;
        }

        /// <summary>
        /// Gibt die GetData-DataType-Uri je nach Anwendugszweck zurück
        /// </summary>
        /// <param name="komServerFunction">Mögliche Werte <seealso cref="Solratia.Common.Enumeration.eKomServerFunction"/>.<br /></param>
        /// <returns>GetData-Uri zum Anwendugszweck</returns>
        public static string GetGetDataTypeUri(Solratia.Common.Enumeration.eKomServerFunction komServerFunction)
        {
            // Maps each of the three supported functions to a fixed data-type URI: Send uses the
            // Sofortmeldung data type, while DataRequest and Receipt use their own URIs.
            switch (komServerFunction)
            {
                case Solratia.Common.Enumeration.eKomServerFunction.Send:
                    return "http://www.extra-standard.de/datatypes/Sofortmeldung";
                case Solratia.Common.Enumeration.eKomServerFunction.DataRequest:
                    return "http://www.extra-standard.de/datatypes/DataRequest";
                case Solratia.Common.Enumeration.eKomServerFunction.Receipt:
                    return "http://www.extra-standard.de/datatypes/ConfirmationOfReceipt";
                // Any other enum value, including an integer cast to the enum, throws
                // eXTraGeneratorDataTypeUnknown with DSRV and the function value.
                default:
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.eXTraGeneratorDataTypeUnknown, eKomServerType.DSRV, komServerFunction));
            }
        }

        /// <summary>
        /// Gibt den procedure-Wert je nach Anwendugszweck zurück
        /// </summary>
        /// <param name="komServerFunction">Mögliche Werte <seealso cref="Solratia.Common.Enumeration.eKomServerFunction"/>.<br /></param>
        /// <returns>procedure-Wert je nach Anwendungszweck</returns>
        public static string GetProcedureValue(Solratia.Common.Enumeration.eKomServerFunction komServerFunction)
        {
            // All three supported functions share one DEUEV procedure URI for DSRV; the result
            // does not depend on which of them is passed.
            switch (komServerFunction)
            {
                case Solratia.Common.Enumeration.eKomServerFunction.Send:
                case Solratia.Common.Enumeration.eKomServerFunction.DataRequest:
                case Solratia.Common.Enumeration.eKomServerFunction.Receipt:
                    return "http://www.extra-standard.de/procedures/DEUEV";
                // Other values throw eXTraGeneratorProcedureUnknown, naming DSRV and the function.
                default:
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.eXTraGeneratorProcedureUnknown, eKomServerType.DSRV, komServerFunction));
            }
        }
    }
}
