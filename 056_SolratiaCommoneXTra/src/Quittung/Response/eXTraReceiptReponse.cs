/*
 * Represents a receipt response as either an error part or a response TransportHeader. Its getters
 * read common values from whichever one is present. Every getter checks the error part first, so
 * it wins if both are set. Code builds on ReportFlags. A missing link in the header chain ends in
 * null or an empty string rather than an exception.
 */
namespace Solratia.Common.eXTra.Quittung.Response
{
    using System;

    /// <summary>
    /// Repräsentiert die Antwort auf eine Quittung.
    /// </summary>
    [Serializable]
    public class eXTraReceiptReponse
    {
        /// <summary>
        /// Zur Abgrenzung Applikations-/technischer Fehler.
        /// </summary>
        public bool IsTechnicalError { get; set; }

        /// <summary>
        /// Zeigt an ob es sich bei dem Testdatum handelt
        /// </summary>
        public bool IsTestData { get; set; }

        /// <summary>
        /// Der Fehlercode 
        /// </summary>
        public string Code
        {
            get
            {
                // Uses the report flags (error response first, then header) so that a response with
                // any missing level yields an empty code instead of throwing.
                eXTraReportFlag[] flags = this.ReportFlags;
                // Flags [X, Y] give X's code, and a null or zero-length array gives an empty
                // string.
                if (flags != null &&
                    flags.Length > 0)
                {
                    return flags[0].Code;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Angabe der Version des Schema (Pattern = [0-9]{2}
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Der TransportHeader 
        /// </summary>
        public eXTraTransportHeader TransportHeader { get; set; }

        /// <summary>
        /// Der Fehler 
        /// </summary>
        public eXTraReceiptErrorReponse ErrorReponse { get; set; }

        /// <summary>
        /// ReportFlags
        /// </summary>
        public eXTraReportFlag[] ReportFlags
        {
            get
            {
                // The error part's array is returned as stored, even when it is null or empty.
                // Unlike the send success path, an empty header array is not turned into null
                // here.
                if (this.ErrorReponse != null)
                {
                    return this.ErrorReponse.ReportFlags;
                }
                else if (this.TransportHeader != null &&
                         this.TransportHeader.ResponseDetailsTransport != null && 
                         this.TransportHeader.ResponseDetailsTransport.Report != null)
                {
                    return this.TransportHeader.ResponseDetailsTransport.Report.ReportFlags;
                }
                // This is reached when there is no error part and the header lacks response
                // details or a report.
                return null;
            }
        }

        /// <summary>
        /// SenderId
        /// </summary>
        public eXTraSenderReceiverId SenderId
        {
            get
            {
                // If the error part lacks a full sender chain, the header's sender is used
                // instead.
                if (this.ErrorReponse != null &&
                    this.ErrorReponse.Sender != null && 
                    this.ErrorReponse.Sender.SenderId != null)
                {
                    return this.ErrorReponse.Sender.SenderId;
                }
                else if (this.TransportHeader != null &&
                         this.TransportHeader.Sender != null && 
                         this.TransportHeader.Sender.SenderId != null)
                {
                    return this.TransportHeader.Sender.SenderId;
                }
                return null;
            }
        }

        /// <summary>
        /// ReceiverId
        /// </summary>
        public eXTraSenderReceiverId ReceiverId
        {
            get
            {
                // Uses the same fallback order as SenderId, applied to the receiver chain.
                if (this.ErrorReponse != null && 
                    this.ErrorReponse.Receiver != null && 
                    this.ErrorReponse.Receiver.ReceiverId != null)
                {
                    return this.ErrorReponse.Receiver.ReceiverId;
                }
                else if (this.TransportHeader != null &&
                         this.TransportHeader.Receiver != null &&
                         this.TransportHeader.Receiver.ReceiverId != null)
                {
                    return this.TransportHeader.Receiver.ReceiverId;
                }
                return null;
            }
        }

        /// <summary>
        /// RequestId
        /// </summary>
        public string RequestId
        {
            get
            {
                // Any set error part decides the result, even when its RequestId is null. The
                // header is read only when no error part exists.
                if (this.ErrorReponse != null)
                {
                    return this.ErrorReponse.RequestId;
                }
                else if ( this.TransportHeader != null && 
                          this.TransportHeader.RequestDetailsTransport != null)
                {
                    return this.TransportHeader.RequestDetailsTransport.RequestId;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// ResponseId
        /// </summary>
        public string ResponseId
        {
            get
            {
                if (this.ErrorReponse != null)
                {
                    // A technical error yields an empty ResponseId even if one was stored, so only
                    // application errors pass their id on.
                    if (this.ErrorReponse.IsTechnicalError)
                    {
                        return string.Empty;
                    }
                    return this.ErrorReponse.ResponseId;
                }
                else if (this.TransportHeader != null &&
                         this.TransportHeader.ResponseDetailsTransport != null && 
                         this.TransportHeader.ResponseDetailsTransport.ResponseId != null)
                {
                    // The header holds an id object, and only its Value is returned.
                    return this.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
                }
                return string.Empty;
            }
        }
    }
}
