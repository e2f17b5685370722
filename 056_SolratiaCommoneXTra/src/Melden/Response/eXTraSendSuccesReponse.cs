/*
 * Holds a successful send response, made of the response TransportHeader and the returned
 * packages. Shortcuts read the report flags out of the header's ResponseDetailsTransport.Report
 * without throwing when a level is missing.
 */
namespace Solratia.Common.eXTra.Melden.Response
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Repräsentiert eine erfolgreiche Response auf eine Meldung
    /// </summary>
    [Serializable]
    public class eXTraSendSuccesReponse
    {
        /// <summary>
        /// Angabe der Version des Schema (Pattern = [0-9]{2})
        /// </summary>
        public string Version { get; set; }

        /// <summary>Der Fehlercode</summary>
        public string Code
        {
            get
            {
                // Every level down to a non-empty flag array is checked, and only the first flag's
                // code is reported. For example, flags [A, B] yield A's code, and no flags yield
                // an empty string.
                if (this.TransportHeader != null && 
                    this.TransportHeader.ResponseDetailsTransport != null && 
                    this.TransportHeader.ResponseDetailsTransport.Report != null && 
                    this.TransportHeader.ResponseDetailsTransport.Report.ReportFlags != null &&
                    this.TransportHeader.ResponseDetailsTransport.Report.ReportFlags.Length > 0)
                {
                    return this.TransportHeader.ResponseDetailsTransport.Report.ReportFlags[0].Code;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Container für die TransportHeader-Response
        /// </summary>
        public eXTraTransportHeader TransportHeader { get; set; }

        /// <summary>
        /// Container für die Datenpakete Response
        /// </summary>
        public List<eXTraPackageResponse> Packages { get; set; }

        /// <summary>
        /// ReportFlags
        /// </summary>
        public eXTraReportFlag[] ReportFlags
        {
            get
            {
                // An empty flag array is turned into null, so callers need only a null test.
                // eXTraSendReponse.ReportFlags therefore receives null from here rather than an
                // empty array.
                if (this.TransportHeader != null && this.TransportHeader.ResponseDetailsTransport != null && this.TransportHeader.ResponseDetailsTransport.Report != null)
                {
                    if (this.TransportHeader.ResponseDetailsTransport.Report.ReportFlags != null && this.TransportHeader.ResponseDetailsTransport.Report.ReportFlags.Length > 0)
                    {
                        return this.TransportHeader.ResponseDetailsTransport.Report.ReportFlags;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
