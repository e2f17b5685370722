/*
 * Maps an ExtraError root in the service namespace onto the shared error base and adds the report
 * flags.
 */
namespace Solratia.Common.eXTra.KomServer
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot("ExtraError", Namespace = "http://www.extra-standard.de/namespace/service/1")]
    public class eXTraResponseErrorKomServer : eXTraResponseErrorBase
    {
        /// <summary>
        /// Each repeated Flag element becomes one entry of this array.
        /// </summary>
        [XmlElement("Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
        public eXTraReportFlag[] ReportFlags { get; set; }
    }
}
