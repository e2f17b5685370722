namespace Solratia.Common.eXTra.rvBEA.Melden
{
    using Solratia.Common.eXTra.DSRV.Melden;
    using Solratia.Common.eXTra.DSVV.Melden;
    using Solratia.Common.eXTra.euBp.Melden;
    using Solratia.Common.eXTra.Melden.Request;
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Aufbau des Transports für das rvBEA.
    /// </summary>
    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    [XmlType(TypeName = "Solratia.Common.eXTra.Melden.Request.eXTraRequestSendBase")]
    public class eXTraRequestSendRvBEA : eXTraRequestSendBase
    {
        /// <summary>
        /// Konstruktor setzt die Standardwerte, kann bei Bedarf überschrieben werden
        /// </summary>
        public eXTraRequestSendRvBEA()
        {
            // Report submission uses the schema group S1G1-S2G3; the profile and version are the
            // same as for the query and receipt envelopes.
            this.Profile = "http://www.extra-standard.de/profile/rvBEA/1.0";
            this.Version = "1.4";
            // The XmlType name equals the base type name, so the serializer sees this subclass
            // under the name the base type would have.
            this.SchemaLocation = "http://www.extra-standard.de/namespace/request/1 ..\\Schema/S1G1-S2G3-Request/eXTra-request-1.xsd";
        }

        /// <summary>
        /// Enthält die in dieser Spezifikation definierten Erweiterungen (PlugIns) zum eXTra-Standard und gibt
        /// genau über diese Einstellungen für die Transportverarbeitung an.
        /// </summary>
        [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
        public eXTraTransportPlugInsRvBEA TransportPlugIns { get; set; }

        /// <summary>
        /// Enthält die Daten, die im Body des Transport-Datenblocks transportiert werden.
        /// </summary>
        [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 3)]
        public eXTraTransportBody TransportBody { get; set; }
    }
}
