using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Solratia.Common.eXTra.Melden.Request;

namespace Solratia.Common.eXTra.Statusanfrage.Request
{
    /// <summary>
    /// Zusammenfassung für die zusatzinformationen eineventuell notwendigen Anfrage
    /// </summary>
    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public class eXTraStatusQueryRequest
    {
        /// <summary>
        /// <para>eXTraxml Version (API XML Object "@version")</para>
        /// </summary>
        [XmlAttribute("version")]
        public string Version { get; set; }

        /// <summary>
        /// <para>Einstellungsprofil der eXTraDomain im Follgeverkehr</para>
        /// </summary>
        [XmlAttribute("profile")]
        public string Profile { get; set; }

        /// <summary>
        /// Becomes xsi:schemaLocation; it is left out when null.
        /// </summary>
        [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string SchemaLocation { get; set; }

        /// <summary>
        /// <para>Flag zur Auswertung im Empfangssystem</para>
        /// <para>Mögtliche Werte laut Spezifikation: 1 = ProdrealesDatz  0 = TestDaten</para>
        /// </summary>
        public string TestIndicator { get; set; }

        /// <summary>
        /// <para>Transport-Header für die Kommunikation </para>
        /// </summary>
        [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public eXTraTransportHeader TransportHeader { get; set; }

        /// <summary>
        /// <para>Body für der Kommunikation (statusDatum oder statusKK) </para>
        /// </summary>
        [XmlElement(ElementName = "TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 1)]
        public eXTraTransportBody TransportBody { get; set; }

        /// <summary>
        /// <para>Body für der Statusabfrage</para>
        /// </summary>
        [XmlElement(ElementName = "TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
        public eXTraTransportBodyStatus TransportBodyStatus { get; set; }

        /// <summary>
        /// <para>Freitextfilter für der Abfragen</para>
        /// </summary>
        [XmlElement(ElementName = "Argument", Namespace = "http://www.extra-standard.de/namespace/message/1", IsNullable = false)]
        public List<eXTraQueryArgumentBase> Argumente { get; set; }

        /// <summary>
        /// <para>Transport-PlugIns für die Kommunikation </para>
        /// </summary>
        [XmlElement(ElementName = "TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public eXTraTransportPlugIns TransportPlugIns { get; set; }
    }
}
