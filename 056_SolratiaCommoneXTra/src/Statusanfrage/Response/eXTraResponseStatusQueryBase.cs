/*
 * Base data for a status query response: the profile, version and schemaLocation attributes plus a
 * TransportHeader in the response namespace. GetNameSpaces gives the prefix table to use when
 * serializing it.
 */
using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.Statusanfrage.Response
{
    /// <summary>
    /// Basis Eingabeschema
    /// </summary>
    [Serializable]
    public class eXTraResponseStatusQueryBase
    {
        /// <summary>
        /// <para>Einstellungsprofil im Follgeverkehr</para>
        /// </summary>
        [XmlAttribute("profile")]
        public string Profile { get; set; }

        /// <summary>
        /// <para>eXTraxml Version (API XML Object "@version")</para>
        /// </summary>
        [XmlAttribute("version")]
        public string Version { get; set; }

        /// <summary>
        /// Written as xsi:schemaLocation, which the xsi prefix from GetNameSpaces names.
        /// </summary>
        [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string SchemaLocation { get; set; }

        /// <summary>
        /// Returns a new table on each call. The xcpt and xplg prefixes cover the components and
        /// plugins namespaces that header children and plugin elements use.
        /// </summary>
        public XmlSerializerNamespaces GetNameSpaces()
        {
            var ns = new XmlSerializerNamespaces();
            ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
            ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
            ns.Add("xreq", "http://www.extra-standard.de/namespace/response/1");   // Attribute namespace am Package
            return ns;
        }

        /// <summary>
        /// <para>Transport-Header für die Kommunikation </para>
        /// </summary>
        [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public eXTraTransportHeader TransportHeader { get; set; }
    }
}
