using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.Statusanfrage.Request
{
    /// <summary>
    /// Zusammenfassung für die zusatzinformationen eineventuell notwendigen Anfrage
    /// </summary>
    [Serializable]
    public class eXTraRequestStatusQueryBase
    {
        /// <summary>
        /// <para>Einstellungsprofil der eXTraDomain im Follgeverkehr</para>
        /// </summary>
        [XmlAttribute("profile")]
        public string Profile { get; set; }
        
        /// <summary>
        /// <para>eXTraxml Version (API XML Object "@version")</para>
        /// </summary>
        [XmlAttribute("version")]
        public string Version { get; set; }

        /// <summary>
        /// Written as xsi:schemaLocation; it is left out when null.
        /// </summary>
        [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string SchemaLocation { get; set; }


        /// <summary>
        /// <para>Transport-Header für die Kommunikation </para>
        /// </summary>
        [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 1)]
        public eXTraTransportHeader TransportHeader { get; set; }
   }
}
