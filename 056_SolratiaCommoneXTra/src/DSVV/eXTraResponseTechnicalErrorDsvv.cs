using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.DSVV
{
    /// <summary>
    /// XML-Datenklasse für die eXTra-fachlich Fehlermeldung
    /// </summary>
    [Serializable]
    [XmlRoot("XMLError", Namespace = "http://www.extra-standard.de/namespace/error/1")]
    public class eXTraResponseTechnicalErrorDsvv
    {
        /// <summary> flag für technische Fehlermeldung </summary>
        [System.Xml.Serialization.XmlIgnore]
        public const bool IsTechnicalError = true;

        /// <summary> gibt eine fachliche Fehlergründe an </summary>
        [System.Xml.Serialization.XmlElement("Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
        public eXTraReportFlag[] ReportFlags { get; set; }
    }
}
