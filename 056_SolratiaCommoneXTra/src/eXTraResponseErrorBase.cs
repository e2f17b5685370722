using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "ExtraResponseError"
    /// </summary>
    [Serializable]
    public class eXTraResponseErrorBase
    {
        /// <summary>
        /// Kennzeichen für einen technischen Fehler
        /// </summary>
        [XmlIgnore]
        public const bool IsTechnicalError = true;

        /// <summary>
        /// <para>eXTraxml Version (API XML Object "@version")</para>
        /// </summary>
        [XmlAttribute("version")]
        public string Version { get; set; }

        /// <summary>
        /// <para>Fehlerursache (API XML Object "Reason")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/service/1", ElementName = "Reason")]
        public string Reason { get; set; }

        /// <summary>
        /// <para>Referenz-Nr. des Absenders (API XML Object "RequestID")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "RequestID")]
        public string RequestId { get; set; }


        /// <summary>
        /// <para>Referenz-Nr. der Antwort (API XML Object "ResponseID")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "ResponseID")]
        public string ResponseId { get; set; }


        /// <summary>
        /// <para>Zeitpunkt der Antwort-Erstellung (ISO 8601 Erweiterungsformat) (API XML Object "TimeStamp")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "TimeStamp")]
        public string TimeStamp { get; set; }

        /// <summary>
        /// <para>Meldung zum Kennzeichen (API XML Object "Report")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "Report")]
        public eXTraReport Report { get; set; }
    }
}
