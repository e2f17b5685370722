namespace Solratia.Common.eXTra.rvBEA.Statusanfrage
{
    using Solratia.Common.eXTra.Statusanfrage.Request;
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Aufbau der StatusInfo für das rvBEA.
    /// </summary>
    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    [XmlType(TypeName = "Solratia.Common.eXTra.eXTraRequestStatusQueryBase")]
    public class eXTraRequestStatusQueryRvBEA : eXTraRequestStatusQueryBase
    {
        /// <summary>
        /// Konstruktor setzt die Standardwerte, kann samt den Namespaces bei Bedarf überschrieben werden.
        /// </summary>
        public eXTraRequestStatusQueryRvBEA()
        {
            // Every rvBEA transport class sets the same profile URN and version 1.4; only the
            // schema path differs between status query, receipt and report.
            this.Profile = "http://www.extra-standard.de/profile/rvBEA/1.0";
            this.Version = "1.4";
            // The schema path points to the status-query request group (S1G2-S2G1G4), so it must
            // not be copied into the receipt or report classes.
            this.SchemaLocation = "http://www.extra-standard.de/namespace/request/1 ..\\Schema/S1G2-S2G1G4-Request/eXTra-request-1.xsd";
        }

        /// <summary>
        /// Gibt die Namespaces für die Serialisierung zurück
        /// </summary>
        /// <returns>Namespaces für die Serialisierung</returns>
        public XmlSerializerNamespaces GetNameSpaces()
        {
            // Declares all five prefixes on the root, because the plug-ins and the body nest
            // elements from the plugins, components and message namespaces below the request
            // namespace.
            var ns = new XmlSerializerNamespaces();

            ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
            ns.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
            ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
            ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");

            return ns;
        }

        /// <summary>
        /// Enthält die in dieser Spezifikation definierten Erweiterungen (PlugIns) zum eXTra-Standard und gibt
        /// genau über diese Einstellungen für die Transportverarbeitung an.
        /// </summary>
        [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
        public eXTraTransportPlugIns TransportPlugIns { get; set; }

        /// <summary>
        /// Enthält die Daten, die im Body des Transport-Datenblocks transportiert werden.
        /// </summary>
        [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 3)]
        public eXTraTransportBodyStatus TransportBody { get; set; }
    }
}
