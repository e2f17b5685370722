using System;
using System.Collections.Generic;
using Solratia.Common.eXTra.Melden.Request;

namespace Solratia.Common.eXTra.Statusanfrage.Response
{
    /// <summary>
    /// Zusammenfassung für Antwort einer StatusKomServerAnfrage
    /// </summary>
    [Serializable]
    public class eXTraStatusQueryResponse
    {
        /// <summary>
        /// <para>Flag zur Auswertung im Empfangssystem</para>
        /// <para>Mögtliche Werte laut Spezifikation: 1 = ProdrealesDatz  0 = TestDaten</para>
        /// </summary>
        public bool IsTestData { get; set; }

        /// <summary>
        /// Reads ReportFlags below, so an error response wins over the transport header's report.
        /// Any null link in the chain, or an empty flag array, gives an empty string.
        /// </summary>
        public string Code {
            get {
                if (ReportFlags == null || ReportFlags.Length < 1) {
                    return string.Empty;
                }
                return ReportFlags[0].Code;
            }
        }
        /// <summary>
        /// eXTraxml Version der Antwort
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Beinhaltet alles in transportHeader
        /// </summary>
        public eXTraTransportHeader TransportHeader { get; set; }

        /// <summary>
        /// Beinhaltet alles in transportBody
        /// </summary>
        public eXTraTransportBody TransportBody { get; set; }

        /// <summary>
        /// Beinhaltet alles in transportPlugIns
        /// </summary>
        public eXTraTransportPlugIns TransportPlugIns { get; set; }

        /// <summary>
        /// Beinhaltet alle Statusrückmeldungen zu einem Transferdatenbestand
        /// </summary>
        public List<eXTraPackageResponse> Packages { get; set; }

        /// <summary>
        ///  Fehlerantwort, falls vorhanden
        /// </summary>
        public eXTraStatusQueryErrorReponse ErrorReponse { get; set; }

        /// <summary>
        /// Holt die Ergebnisflaggen in Abhängigkeit, ob es ein Fehler ist oder nicht.
        /// </summary>
        public eXTraReportFlag[] ReportFlags
        {
            get
            {
                // An error response takes priority over the header. Its flags are returned as they
                // are, even when null or empty.
                if (ErrorReponse != null)
                {
                    return ErrorReponse.ReportFlags;
                }

                if (TransportHeader?.ResponseDetailsTransport?.Report != null)
                {
                    // An empty flag array is treated like a missing one, so callers get either
                    // null or at least one flag.
                    if (TransportHeader?.ResponseDetailsTransport?.Report?.ReportFlags?.Length > 0)
                    {
                        return TransportHeader.ResponseDetailsTransport.Report.ReportFlags;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Id des Senders
        /// </summary>
        public eXTraSenderReceiverId SenderId
        {
            get
            {
                // The error response's sender wins when it carries an id. Otherwise the header
                // sender is used, and null comes back when neither has one.
                if (ErrorReponse?.Sender?.SenderId != null)
                {
                    return ErrorReponse?.Sender?.SenderId;
                }

                if (TransportHeader?.Sender?.SenderId != null)
                {
                    return TransportHeader.Sender.SenderId;
                }

                return null;
            }
        }

        /// <summary>
        /// Id des Receivers
        /// </summary>
        public eXTraSenderReceiverId ReceiverId
        {
            get
            {
                // Same order as SenderId: first the error response's receiver, then the transport
                // header, otherwise null.
                if (ErrorReponse?.Receiver?.ReceiverId != null)
                {
                    return ErrorReponse?.Receiver?.ReceiverId;
                }

                if (TransportHeader?.Receiver?.ReceiverId != null)
                {
                    return TransportHeader.Receiver.ReceiverId;
                }

                return null;
            }
        }

        /// <summary>
        /// RequestId des Requetes
        /// </summary>
        public string RequestId
        {
            get
            {
                // Any error response decides the result, even when its RequestId is null; the
                // header is not used as a fallback then.
                if (ErrorReponse != null)
                {
                    return ErrorReponse?.RequestId;
                }

                if (TransportHeader?.RequestDetailsTransport != null)
                {
                    return TransportHeader?.RequestDetailsTransport?.RequestId;
                }

                // With neither an error response nor request details the result is an empty
                // string. If request details exist but hold no id, it is null.
                return string.Empty;
            }
        }

        /// <summary>
        /// ResponseId des Requetes
        /// </summary>
        public string ResponseId
        {
            get
            {
                // As with RequestId, an error response alone decides the result. The header id is
                // read from the text of its ResponseID element.
                if (ErrorReponse != null)
                {
                    return ErrorReponse?.ResponseId;
                }

                if (TransportHeader?.ResponseDetailsTransport?.ResponseId != null)
                {
                    return TransportHeader?.ResponseDetailsTransport?.ResponseId?.Value;
                }

                return string.Empty;
            }
        }
    }
}
