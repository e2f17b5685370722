namespace Solratia.Common.eXTra.Quittung.Request
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public class eXTraReceiptRequest
    {
        #region Constructors
        public eXTraReceiptRequest()
        {
        }
        #endregion

        #region Attributes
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
        /// The xsi:schemaLocation attribute; it stays unset unless a subclass constructor assigns
        /// it.
        /// </summary>
        [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string SchemaLocation { get; set; }
        #endregion

        #region Methoden
        /// <summary>
        /// Gibt den NameSpace für dieses Element zurück (nur wenn der Standard-Constructor verwendet wird)
        /// </summary>
        /// <returns>Die darzustellenden NameSpaces</returns>
        public XmlSerializerNamespaces GetNameSpaces()
        {
            var ns = new XmlSerializerNamespaces();

            // Unlike the other request envelopes, this one also declares the xs prefix.
            ns.Add("xs", "http://www.w3.org/2001/XMLSchema");
            ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
            ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
            ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");

            return ns;
        }
        #endregion

        #region Child-Elemente
        [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public eXTraTransportHeader TransportHeader { get; set; }
        #endregion
    }
}
