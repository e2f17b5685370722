namespace Solratia.Common.eXTra.Melden.Request
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public class eXTraRequestSendBase
    {
        #region Eigenschaften: Attribute
        /// <summary>
        /// Attribute "profile" des Wurzelelements
        /// 
        /// Angabe des genutzten Profils des Standards (URN).
        /// Diese Profildefinition ist ein eXTra-Profil nach eXTra-Standard Element ‚Profile‘.
        /// </summary>
        [XmlAttribute("profile")]
        public string Profile { get; set; }

        /// <summary>
        /// Attribute "version" des Wurzelelements
        /// 
        /// Angabe der Version dieses Profils.
        /// Diese Versionsinformation ist ein eXTra-Profil nach eXTra-Standard Element Version
        /// </summary>
        [XmlAttribute("version")]
        public string Version { get; set; }

        /// <summary>
        /// Gibt den NameSpace für dieses Element zurück (nur wenn der Standard-Constructor verwendet wird)
        /// </summary>
        /// <returns>Die darzustellenden NameSpaces</returns>
        public XmlSerializerNamespaces GetNameSpaces()
        {
            // The namespace set for report requests; xreq binds the request namespace of the root
            // and the header.
            var ns = new XmlSerializerNamespaces();

            ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
            ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
            ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");

            return ns;
        }

        /// <summary>
        /// Attribute "schemaLocation" des Wurzelelements
        /// </summary>
        [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string SchemaLocation { get; set; }
        #endregion

        #region Child-Elemente
        /// <summary>
        /// Enthält den TransportHeader
        /// </summary>
        [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 1)]
        public eXTraTransportHeader TransportHeader { get; set; }
        #endregion
    }
}
