using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
	public partial class eXTraDsvv
	{
        /// <summary>
        /// Quittung
        /// </summary>
		[XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public class eXTraRequestQuittung
        {
            /// <summary>
            /// Generiert NameSpaces für das Serialisieren
            /// </summary>
            /// <returns>NameSpaces</returns>
            public XmlSerializerNamespaces GetNameSpaces()
			{
				// xmsg is needed because ConfirmationOfReceipt is in the message namespace.
				var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance"); //http://www.w3.org/2001/XMLSchema-instance
                namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1"); //http://www.extra-standard.de/namespace/components/1
                namespaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1"); //http://www.extra-standard.de/namespace/plugins/1
                namespaces.Add("xreq", "http://www.extra-standard.de/namespace/request/1"); //http://www.extra-standard.de/namespace/request/1
                namespaces.Add("xmsg", "http://www.extra-standard.de/namespace/message/1"); //http://www.extra-standard.de/namespace/message/1
				return namespaces;
			}

            /// <summary>
            /// Gets or sets the transport header.
            /// </summary>
            /// <value>
            /// The transport header.
            /// </value>
			[XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportHeader TransportHeader { get; set; }
            /// <summary>
            /// Gets or sets the transport body quittung.
            /// </summary>
            /// <value>
            /// The transport body quittung.
            /// </value>
			[XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportBodyQuittung TransportBodyQuittung { get; set; }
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
            public string SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\DSVV\Schema\03-Request\eXTra-request-1.xsd";
        }
        /// <summary>
        /// Quittung, welches von der eXTra-Anwendung gesendete wird
        /// </summary>
  		[Serializable]
		public class TransportBodyQuittung
		{
            /// <summary>
            /// Gets or sets the data quittung.
            /// </summary>
            /// <value>
            /// The data quittung.
            /// </value>
			[XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
			public DataQuittung DataQuittung { get; set; }
		}
        /// <summary>
        /// DataQuittung, welches von der eXTra-Anwendung gesendete wird
        /// </summary>
   		[Serializable]
		public class DataQuittung
		{

            /// <summary>
            /// Gets or sets the element sequence quittung.
            /// </summary>
            /// <value>
            /// The element sequence quittung.
            /// </value>
			[XmlElement("ElementSequence", Namespace = "http://www.extra-standard.de/namespace/components/1")]
			public ElementSequenceQuittung ElementSequenceQuittung { get; set; }
		}
        /// <summary>
        /// ElementSequenceQuittung, welches von der eXTra-Anwendung gesendete wird
        /// </summary>
        [Serializable]
		public class ElementSequenceQuittung
		{
            /// <summary>
            /// Gets or sets the confirmation of receipt.
            /// </summary>
            /// <value>
            /// The confirmation of receipt.
            /// </value>
			[XmlElement("ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
			public ConfirmationOfReceipt ConfirmationOfReceipt { get; set; }
		}
	}
}
