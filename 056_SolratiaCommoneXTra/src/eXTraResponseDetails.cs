using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "ResponseDetails"
    /// </summary>
    [Serializable]
    public class eXTraResponseDetails
    {
        /// <summary>
        /// <para>technische eindeutige Id</para>
        /// </summary>
        [XmlIgnore]
        public long extraId { get; set; }

        /// <summary>
        /// <para>Kennzeichen (API XML Object "ResponseID")</para>
        /// </summary>
        [XmlElement(ElementName = "ResponseID")]
        public eXTraResponseId ResponseId { get; set; }

        /// <summary>
        /// <para>Zeitpunkt der Antwort (API XML Object "TimeStamp")</para>
        /// </summary>
        [XmlElement(ElementName = "TimeStamp")]
        public string TimeStamp { get; set; }

        /// <summary>
        /// <para>Meldung zum Kennzeichen (API XML Object "Report")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "Report")]
        public eXTraReport Report { get; set; }
    }
}
