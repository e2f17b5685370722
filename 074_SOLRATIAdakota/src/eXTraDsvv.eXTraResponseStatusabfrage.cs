using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// StatusabfrageResponse-Response auf ein eXTraDatensatzabfrage-Dienstrequest
        /// </summary>
        [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public class eXTraResponseStatusabfrage
        {
            /// <summary>
            /// Generiert NameSpaces für das Serialisieren
            /// </summary>
            /// <returns>NameSpaces</returns>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                // The response namespace is declared under the prefix xreq here, while the other
                // response types use xres. Only the prefix differs, not the namespace, so reading
                // is not affected.
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance"); //http://www.w3.org/2001/XMLSchema-instance
                namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1"); //http://www.extra-standard.de/namespace/components/1
                namespaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1"); //http://www.extra-standard.de/namespace/plugins/1
                namespaces.Add("xreq", "http://www.extra-standard.de/namespace/response/1"); //http://www.extra-standard.de/namespace/response/1
                return namespaces;
            }

            /// <summary>
            /// Gets or sets the transport header.
            /// </summary>
            /// <value>
            /// The transport header.
            /// </value>
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public TransportHeader TransportHeader { get; set; }
            /// <summary>
            /// Gets or sets the packages.
            /// </summary>
            /// <value>
            /// The packages.
            /// </value>
            [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")] //nicht laut XSD
            [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/response/1")] //nicht laut XSD
            public List<PackageResponse> Packages;
            /// <summary>
            /// Statusabfrage-Version
            /// </summary>
            [XmlAttribute("version")]
            public string Version = "1.4";
            /// <summary>
            /// Statusabfrage-Profile
            /// </summary>
            [XmlAttribute("profile")]
            public string Profile = "http://www.extra-standard.de/profile/DEUEV/1.4"; //momentan unbenutzt
            /// <summary>
            /// Statusabfrage-SchemaLocation
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\DSVV\Schema\02-Response\eXTra-response-1.xsd"; //momentan unbenutzt
        }
    }
}
