/*
 * Holds the fields of an error reply as plain properties. Code is not stored but read from the
 * first entry of ReportFlags.
 */
using System;

namespace Solratia.Common.eXTra.Statusanfrage.Response
{
    /// <summary>
    /// Zusammenfassung für fehlermeldungt
    /// </summary>
    [Serializable]
    public class eXTraStatusQueryErrorReponse
    {
        public bool IsTechnicalError { get; set; }
        public string Version { get; set; }
        public eXTraReportFlag[] ReportFlags { get; set; }
        /// <summary>
        /// Returns "" when ReportFlags is null or empty. Otherwise it returns the first flag's
        /// Code, which may itself be null. For example, flags with codes "A" and "B" give "A".
        /// </summary>
        public string Code { 
            get {
                if (ReportFlags == null || ReportFlags.Length < 1)
                {
                    return string.Empty;
                }

                return ReportFlags[0].Code;
                } 
        }
        public string Reason { get; set; }
        public eXTraSender Sender { get; set; }
        public eXTraReceiver Receiver { get; set; }
        public string RequestId { get; set; }
        public string ResponseId { get; set; }
        public string TimeStamp { get; set; }
    }
}
