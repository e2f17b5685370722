using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "RequestDetails"
    /// </summary>
    [Serializable]
    public class eXTraRequestDetails
    {
        /// <summary>
        /// <para>Referenz-Nr. des Absenders (API XML Object "RequestID")</para>
        /// </summary>
        [XmlElement(ElementName = "RequestID", Order = 1)]
        public string RequestId { get; set; }

        /// <summary>
        /// <para>Zeitpunkt der Erstellung der Nachricht (ISO 8601 Erweiterungsformat) (API XML Object "TimeStamp")</para>
        /// </summary>
        [XmlElement(ElementName = "TimeStamp", Order = 2)]
        public string TimeStamp { get; set; }

        /// <summary>
        /// <para>Eindeutige Programmversion der Sende-Anwendung (API XML Object "Application")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "Application", Order = 3)]
        public eXTraApplication Application { get; set; }

        /// <summary>
        /// <para>Bezug der Nachricht in der Geschäftsprozess-Software (API XML Object "Procedure")</para>
        /// </summary>
        [XmlElement(ElementName = "Procedure", Order = 4)]
        public string Procedure { get; set; }

        /// <summary>
        /// <para>Datentyp der Nutzdaten (API XML Object "DataType")</para>
        /// </summary>
        [XmlElement(ElementName = "DataType", Order = 5)]
        public string DataType { get; set; }

        /// <summary>
        /// <para>Szenario-Eigenschaften laut Standards (API XML Object "Scenario")</para>
        /// </summary>
        [XmlElement(ElementName = "Scenario", Order = 6)]
        public string Scenario { get; set; }
    }
}
