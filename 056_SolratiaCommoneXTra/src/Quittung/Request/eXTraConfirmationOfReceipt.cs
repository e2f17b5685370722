namespace Solratia.Common.eXTra.Quittung.Request
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public class eXTraConfirmationOfReceipt
    {
        /// <summary>
        /// Attribute "version" des Wurzelelements
        /// </summary>
        [XmlAttribute("version")]
        public string Version { get; set; }

        /// <summary>
        /// Gibt den NameSpace für dieses Element zurück (nur wenn der Standard-Constructor verwendet wird)
        /// </summary>
        /// <returns>Die darzustellenden NameSpaces</returns>
        public XmlSerializerNamespaces GetNameSpaces()
        {
            // A confirmation only needs xsi and xmsg, because its elements all lie in the message
            // namespace.
            var ns = new XmlSerializerNamespaces();

            ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            ns.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");

            return ns;
        }

        /// <summary>
        /// Container für die in der Quittung verwendeten Elemente
        /// </summary>
        [XmlElement("PropertySet", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public eXTraPropertySet PropertySet { get; set; }
    }
}
