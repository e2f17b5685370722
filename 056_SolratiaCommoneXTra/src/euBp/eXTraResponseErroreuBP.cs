using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.euBp
{
    /// <summary>
    /// XML Datenstruktur einer eXTra-Fehlermeldung des eBPA-Servers
    /// </summary>
    [Serializable]
    [XmlRoot("ExtraError", Namespace = "http://www.extra-standard.de/namespace/service/1")]
    public class eXTraResponseErroreuBP : eXTraResponseErrorBase
    {
        /// <summary> gibt die Fehlergründe an </summary>
        [XmlElement("Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
        public eXTraReportFlag[] ReportFlags { get; set; }
    }
}
