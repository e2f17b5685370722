using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// Meldedatei-Request
        /// </summary>
        [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public class eXTraRequestSenden
        {
            /// <summary>
            /// Generiert NameSpaces für das Serialisieren
            /// </summary>
            /// <returns>NameSpaces</returns>
			public XmlSerializerNamespaces GetNameSpaces()
			{
				// There is no xmsg prefix here, because the report request body contains only
				// Base64 data and no message elements.
				var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance"); //http://www.w3.org/2001/XMLSchema-instance
                namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1"); //http://www.extra-standard.de/namespace/components/1
                namespaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1"); //http://www.extra-standard.de/namespace/plugins/1
                namespaces.Add("xreq", "http://www.extra-standard.de/namespace/request/1"); //http://www.extra-standard.de/namespace/request/1
				return namespaces;
			}

            /// <summary>
            /// Gets or sets the transport header.
            /// </summary>
            /// <value>
            /// The transport header.
            /// </value>
			[XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 1)]
            public TransportHeader TransportHeader { get; set; }
            /// <summary>
            /// Gets or sets the transport plug ins.
            /// </summary>
            /// <value>
            /// The transport plug ins.
            /// </value>
            [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
            public PlugIns TransportPlugIns { get; set; }
            /// <summary>
            /// Gets or sets the transport body.
            /// </summary>
            /// <value>
            /// The transport body.
            /// </value>
			[XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 3)]
            public TransportBody TransportBody { get; set; }
            /// <summary>
            /// The version
            /// </summary>
            [XmlAttribute("version")]
            public string Version = "1.4";   
            /// <summary>
            /// The profile
            /// </summary>
            [XmlAttribute("profile")]
            public string Profile = "http://www.extra-standard.de/profile/DEUEV/1.4";
            /// <summary>
            /// The schema location
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\DSVV\Schema\01-Request\eXTra-request-1.xsd";
        }
    }
}
