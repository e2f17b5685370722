namespace Solratia.Common.eXTra.rvBEA.Quittung
{
    using Solratia.Common.eXTra.Quittung.Request;
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Aufbau der Quittung für das rvBEA.
    /// </summary>
    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    [XmlType(TypeName = "Solratia.Common.eXTra.eXTraRequestReceiptBase")]
    public class eXTraRequestReceiptRvBEA : eXTraReceiptRequest
    {
        /// <summary>
        /// Konstruktor setzt die Standardwerte, kann bei Bedarf überschrieben werden.
        /// </summary>
        public eXTraRequestReceiptRvBEA()
        {
            // The profile and version match the other rvBEA envelopes; the receipt uses its own
            // schema group (S1G3-S2G2G5).
            this.Profile = "http://www.extra-standard.de/profile/rvBEA/1.0";
            this.Version = "1.4";
            // The base class constructor sets nothing, so the profile, the version and this path
            // come only from this constructor.
            this.SchemaLocation = "http://www.extra-standard.de/namespace/request/1 ..\\Schema/S1G3-S2G2G5-Request/eXTra-request-1.xsd";
        }

        /// <summary>
        /// Enthält die Daten, die im Body des Transport-Datenblocks transportiert werden.
        /// </summary>
        [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public eXTraTransportBodyReceipt TransportBody { get; set; }
    }
}
