using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.euBp
{
    /// <summary>
    /// XML-Datenklasse für die technische eXTra-Fehlermeldung des eBPA-Servers
    /// </summary>
    [Serializable]
    [XmlRoot("XMLError", Namespace = "http://www.extra-standard.de/namespace/service/1")]
    public class eXTraResponseTechnicalErroreuBP
    {
        /// <summary> flag für technische Fehlermeldung </summary>
        [XmlIgnore]
        public const bool IsTechnicalError = true;

        /// <summary> gibt die Fehlergründe an </summary>
        [XmlElement("Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
        public eXTraReportFlag[] ReportFlags { get; set; }
    }
}
