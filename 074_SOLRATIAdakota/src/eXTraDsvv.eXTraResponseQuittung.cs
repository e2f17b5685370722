using System;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// QuittungResponse für DeliveryServer im Request-with-acknowlegde-fähigen Serverkontext und einem reinen
        /// Request-with-acknowledgde-fähigen Dienst
        /// </summary>
  		[XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
		public class eXTraResponseQuittung
		{
            /// <summary>
            /// Generiert NameSpaces für das Serialisieren
            /// </summary>
            /// <returns>NameSpaces</returns>
            public XmlSerializerNamespaces GetNameSpaces()
			{
				// Used only when this type is serialised; reading a response does not depend on
				// these prefixes.
				var namespaces = new XmlSerializerNamespaces();
				namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance"); //http://www.w3.org/2001/XMLSchema-instance
				namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1"); //http://www.extra-standard.de/namespace/components/1
				namespaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1"); //http://www.extra-standard.de/namespace/plugins/1
				namespaces.Add("xres", "http://www.extra-standard.de/namespace/response/1"); //http://www.extra-standard.de/namespace/response/1
				return namespaces;
			}

            /// <summary>
            /// Gets or sets the transport header.
            /// </summary>
            /// <value>
            /// The transport header.
            /// </value>
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1",Order = 1)]
            public TransportHeader TransportHeader { get; set; }
			/// <summary>
			/// ResponseQuittung-Version
			/// </summary>
			[XmlAttribute("version")]
			public string Version = "1.4";
			/// <summary>
			/// ResponseQuittung-Profile
			/// </summary>
			[XmlAttribute("profile")]
			public string Profile = "http://www.extra-standard.de/profile/DEUEV/1.4"; //momentan unbenutzt
			/// <summary>
			/// ResponseQuittung-SchemaLocation
			/// </summary>
			[XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
			public string SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\DSVV\Schema\03-Response\eXTra-response-1.xsd"; //momentan unbenutzt
		}
	}
}
