/*
 * Maps two error roots in the error namespace: ExtraError, built entirely from its base class, and
 * XMLError, which holds report flags and is marked as technical.
 */
using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.DSRV
{
    [Serializable]
    [XmlRoot("ExtraError", Namespace = "http://www.extra-standard.de/namespace/error/1")]
    public class eXTraResponseErrorDsrv : eXTraResponseErrorBase
    {
    }

    [Serializable]
    [XmlRoot("XMLError", Namespace = "http://www.extra-standard.de/namespace/error/1")]
    public class eXTraResponseTechnicalErrorDsrv
    {
        [XmlIgnore]
        public const bool IsTechnicalError = true;

        /// <summary>
        /// Each flag is a Flag element directly under XMLError, in the components namespace.
        /// </summary>
        [XmlElement("Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
        public eXTraReportFlag[] ReportFlags { get; set; }
    }
}
