namespace Solratia.Common.eXTra.rvBEA.Statusanfrage
{
    using Solratia.Common.eXTra.Statusanfrage.Request;
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Container für die Argumentliste der Daten der Statusanfrage im rvBEA-Profil.
    /// </summary>
    [Serializable]
    [XmlRoot("DataRequest", Namespace = "http://www.extra-standard.de/namespace/message/1")]
    public class eXTraDataRequestQueryRvBEA : eXTraDataRequestQuery
    {
        /// <summary>
        /// Konstruktor setzt die Standardwerte, kann bei Bedarf überschrieben werden
        /// </summary>
        public eXTraDataRequestQueryRvBEA()
        {
            // The message schema version here is 1.3, while the rvBEA transport envelopes in this
            // profile use 1.4.
            this.Version = "1.3";
            // xsi:schemaLocation is a namespace URI followed by a relative path; the path is
            // emitted verbatim and is not resolved during serialization.
            this.SchemaLocation = "http://www.extra-standard.de/namespace/message/1 ..\\Schema/S1G2-S2G1G4-Request/eXTra-messages-1.xsd";
        }

        /// <summary>
        /// Gibt die Namespaces für die Serialisierung zurück
        /// </summary>
        /// <returns>Namespaces für die Serialisierung</returns>
        public XmlSerializerNamespaces GetNameSpaces()
        {
            // Pass this set to XmlSerializer.Serialize so the elements carry the xmsg/xcpt
            // prefixes instead of generated ones; the xsi prefix is needed for the schemaLocation
            // attribute.
            var ns = new XmlSerializerNamespaces();

            ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            ns.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
            ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");

            return ns;
        }

        /// <summary>
        /// Maximale Anzahl der Pakete, die als Antwort auf die Datenanfrage ausgeliefert werden dürfen.
        /// 
        /// 0 = kein Packagecontainer
        /// 1 = genau einen Packagecontainer (genau ein Paket zum Transport) ist zulässig
        /// 2 = einen oder zwei Packagecontainer (ein oder zwei Pakete zum Transport) sind zulässig
        /// </summary>
        [XmlElement("Control", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
        public eXTraMaximumPackages MaximumPackages { get; set; }
    }
}
