namespace Solratia.Common.eXTra
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Melden.Request;
    using Melden.Response;
    using Quittung.Request;
    using Quittung.Response;
    using Statusanfrage.Request;
    using Statusanfrage.Response;

    [Serializable]
    public class eXTraResponse
    {
        /// <summary>
        /// Soll TestSend ausgeführt werden
        /// </summary>
        public bool IsTestData { get; set; }
        
        /// <summary>
        /// Indicates a dataset id of the sender
        /// </summary>
        public long extraId { get; set; }
        
        /// <summary>
        /// Dieses Element enthält sec/cm Informationen
        /// </summary>
        public string RequestId
        {
            // ReSharper disable once MergeConditionalExpression
            get
            {
                // The first non-null response in the order send, status query, receipt wins; the
                // later ones are ignored even if set.
                return SendReponse != null
                    ? SendReponse.RequestId
                    : StatusQueryResponse != null
                        ? StatusQueryResponse.RequestId
                        : ReceiptResponse != null  
                            ? ReceiptResponse.RequestId
                            : string.Empty;
            }
        }

        /// <summary>
        /// Gibt die Id des Responses zurück
        /// </summary>
        public string ResponseId
        {
            get
            {
                return SendReponse != null
                    ? SendReponse.ResponseId
                    : StatusQueryResponse != null
                        ? StatusQueryResponse.ResponseId
                        : ReceiptResponse != null
                            ? ReceiptResponse.ResponseId
                            : string.Empty;
            }
        }

        /// <summary>
        /// Gibt ReportFlags auf der Parent-Ebene zurück.
        /// Kann z.B. der Fall sein, wenn etwas in der Umgebung schief gelaufen ist.
        /// </summary>
        public eXTraReportFlag[] ReportFlagParent
        {
            // ReSharper disable once MergeConditionalExpression
            get
            {
                // Same precedence as RequestId, but null instead of empty when no response is set.
                return SendReponse != null
                    ? SendReponse.ReportFlags
                    : StatusQueryResponse != null
                        ? StatusQueryResponse.ReportFlags
                        : ReceiptResponse != null
                            ? ReceiptResponse.ReportFlags
                            : null;
            }
        }

        /// <summary>
        /// Die Id des Senders welcher den Response erhalten hat. Kann bspw. das Melde-Schlüsselwort sein.
        /// </summary>
        public string SenderId
        {
            get
            {
                // Returns null rather than empty when the chosen response has no SenderId; empty
                // only when no response is set.
                return SendReponse != null
                        ? SendReponse.SenderId?.Id
                        : StatusQueryResponse != null
                            ? StatusQueryResponse.SenderId?.Id
                            : ReceiptResponse != null
                                ? ReceiptResponse.SenderId?.Id
                                : string.Empty;
            }
        }

        /// <summary>
        /// Die Id des Empfängers an welchen der Response geht / kam. Kann bspw. der BKCode des Bund sein. 
        /// </summary>
        public string ReceiverId
        {
            get
            {
                return SendReponse != null
                        ? SendReponse.ReceiverId?.Id
                        : StatusQueryResponse != null
                            ? StatusQueryResponse.ReceiverId?.Id
                            : ReceiptResponse != null
                                ? ReceiptResponse.ReceiverId?.Id
                                : string.Empty;
            }
        }

        /// <summary>
        /// Gibt Informationen zu den einzelnen Packages im response wieder
        /// </summary>
        public bool HasRequestSuccesPackages
        {
            get
            {
                // Null and empty lists both give false; otherwise true if at least one package
                // reports success.
                if (this.Packages == null
                    || this.Packages.Count < 1)
                {
                    return false;
                }

                return this.Packages.Any(package => package.IsRequestSucces);
            }
        }

        /// <summary>
        /// Gibt die Packages der "SuccesResponse" bzw, falls nicht vorhanden, von "StatusQueryResponse" zurück.
        /// </summary>
        public List<eXTraPackageResponse> Packages
        {
            get
            {
                // A send error hides any status packages, because it returns null before the
                // status query is looked at.
                if (SendReponse != null)
                {
                    if (SendReponse.ErrorReponse != null)
                    {
                        // Bei Meldern (ErrorResponse) gibt es keine Package-Informationen
                        return null;
                    }

                    if (SendReponse.SuccesReponse?.Packages != null)
                    {
                        return SendReponse.SuccesReponse.Packages;
                    }
                }

                // Also reached when a send success exists but has null Packages.
                if (StatusQueryResponse?.Packages != null)
                {
                    return StatusQueryResponse.Packages;
                }

                return null;
            }
        }

        /// <summary>
        /// Gibt den ursprünglichen Request vom "Send" zurück
        /// </summary>
        public eXTraSendRequest SendRequest { get; set; }

        /// <summary>
        /// Gibt die Response vom "Send"-Aufruf zurück
        /// </summary>
        public eXTraSendReponse SendReponse { get; set; }

        /// <summary>
        /// Gibt den ursprünglichen Request vom "StatusQuery" zurück
        /// </summary>
        public eXTraStatusQueryRequest StatusQueryRequest { get; set; }

        /// <summary>
        /// Gibt die Response vom "StatusQuery"-Aufruf zurück
        /// </summary>
        public eXTraStatusQueryResponse StatusQueryResponse { get; set; }

        /// <summary>
        /// Gibt den ursprünglichen Request vom "ReceiptQuery" zurück
        /// </summary>
        public eXTraReceiptRequest ReceiptRequest { get; set; }

        /// <summary>
        /// Gibt die Response vom "ReceiptQuery"-Aufruf zurück
        /// </summary>
        public eXTraReceiptReponse ReceiptResponse { get; set; }

        /// <summary>
        /// Gibt den Zeitstempel des letzten Response-Aufrufs zurück. Kann immer nur eine TimeStamp zurückgeben, da ja immer nur ein Request durchgeführt wird / werden kann
        /// </summary>
        public string TimeStamp
        {
            get
            {
                // A send error response is skipped and the status query is tried next.
                // TransportHeader and ResponseDetailsTransport are dereferenced without checks, so
                // a response lacking them throws.
                if (SendReponse?.SuccesReponse != null)
                {
                    return this.SendReponse.SuccesReponse.TransportHeader.ResponseDetailsTransport.TimeStamp;
                }
                
                if (StatusQueryResponse != null)
                {
                    return this.StatusQueryResponse.TransportHeader.ResponseDetailsTransport.TimeStamp;
                }
                
                if (ReceiptResponse != null)
                {
                    return this.ReceiptResponse.TransportHeader.ResponseDetailsTransport.TimeStamp;
                }

                return string.Empty;
            }
        }
    }
}
