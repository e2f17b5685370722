/*
 * Wraps the result of a send as either an error part or a success part, and exposes common fields
 * by reading them from whichever part is set. Every getter checks ErrorReponse first, so the error
 * part wins if both are set. The success path walks the TransportHeader chain and checks each
 * level for null. When neither part supplies a value, flags and ids end as null, and the request
 * and response ids end as an empty string.
 */
namespace Solratia.Common.eXTra.Melden.Response
{
    using System;

    /// <summary>
    /// Repräsentiert die Antwort auf eine Meldung.
    /// </summary>
    [Serializable]
    public class eXTraSendReponse
    {
        /// <summary>Zeigt an ob es sich bei dem Testdatum handelt</summary>
        public bool IsTestData { get; set; }

        /// <summary>Der Fehler</summary>
        public eXTraSendErrorReponse ErrorReponse { get; set; }

        /// <summary>Die erfolgreiche Antwort</summary>
        public eXTraSendSuccesReponse SuccesReponse { get; set; }

        /// <summary>ReportFlags</summary>
        public eXTraReportFlag[] ReportFlags
        {
            get
            {
                // Error flags take precedence. The error part returns its array as stored,
                // possibly empty. The success part's getter already turns an empty array into
                // null.
                if (this.ErrorReponse != null)
                {
                    return this.ErrorReponse.ReportFlags;
                }
                else if (this.SuccesReponse != null)
                {
                    return this.SuccesReponse.ReportFlags;
                }
                return null;
            }
        }

        /// <summary>SenderId</summary>
        public eXTraSenderReceiverId SenderId
        {
            get
            {
                // The whole Sender chain in the error part must be present. If it is incomplete,
                // the success header is tried instead of returning null at once.
                if (this.ErrorReponse != null && this.ErrorReponse.Sender != null && this.ErrorReponse.Sender.SenderId != null)
                {
                    return this.ErrorReponse.Sender.SenderId;
                }
                else if (this.SuccesReponse != null && this.SuccesReponse.TransportHeader != null && this.SuccesReponse.TransportHeader.Sender != null && this.SuccesReponse.TransportHeader.Sender.SenderId != null)
                {
                    return this.SuccesReponse.TransportHeader.Sender.SenderId;
                }
                return null;
            }
        }

        /// <summary>ReceiverId</summary>
        public eXTraSenderReceiverId ReceiverId
        {
            get
            {
                if (this.ErrorReponse != null && this.ErrorReponse.Receiver != null && this.ErrorReponse.Receiver.ReceiverId != null)
                {
                    return this.ErrorReponse.Receiver.ReceiverId;
                }
                else if (this.SuccesReponse != null && this.SuccesReponse.TransportHeader != null && this.SuccesReponse.TransportHeader.Receiver != null && this.SuccesReponse.TransportHeader.Receiver.ReceiverId != null)
                {
                    return this.SuccesReponse.TransportHeader.Receiver.ReceiverId;
                }
                return null;
            }
        }

        /// <summary>RequestId</summary>
        public string RequestId
        {
            get
            {
                // Unlike SenderId, any set error part decides the result even when its RequestId
                // is null, so this can return null rather than an empty string.
                if (this.ErrorReponse != null)
                {
                    return this.ErrorReponse.RequestId;
                }
                else if (this.SuccesReponse != null && this.SuccesReponse.TransportHeader != null && this.SuccesReponse.TransportHeader.RequestDetailsTransport != null)
                {
                    return this.SuccesReponse.TransportHeader.RequestDetailsTransport.RequestId;
                }
                return string.Empty;
            }
        }

        /// <summary>ResponseId</summary>
        public string ResponseId
        {
            get
            {
                if (this.ErrorReponse != null)
                {
                    return this.ErrorReponse.ResponseId;
                }
                else if (this.SuccesReponse != null && this.SuccesReponse.TransportHeader != null && this.SuccesReponse.TransportHeader.ResponseDetailsTransport != null && this.SuccesReponse.TransportHeader.ResponseDetailsTransport.ResponseId != null)
                {
                    // The success id is a wrapper object and only its Value is returned. A missing
                    // wrapper falls through to an empty string.
                    return this.SuccesReponse.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
                }
                return string.Empty;
            }
        }
    }
}
