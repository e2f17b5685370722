using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// Statusabfrage
        /// </summary>
        [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public class eXTraRequestStatusabfrage
        {
            /// <summary>
            /// Generiert NameSpaces für das Serialisieren
            /// </summary>
            /// <returns>NameSpaces</returns>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                // Fixed prefixes keep the element names in the written file stable. This request
                // also declares xmsg because the query body lives in the message namespace.
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance"); //http://www.w3.org/2001/XMLSchema-instance
                namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1"); //http://www.extra-standard.de/namespace/components/1
                namespaces.Add("xmsg", "http://www.extra-standard.de/namespace/message/1"); //http://www.extra-standard.de/namespace/message/1
                namespaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1"); //http://www.extra-standard.de/namespace/plugins/1
                // xreq is the prefix of the root Transport element and of its TransportHeader and
                // TransportBody.
                namespaces.Add("xreq", "http://www.extra-standard.de/namespace/request/1"); //http://www.extra-standard.de/namespace/request/1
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
            /// Gets or sets the transport body statusabfrage.
            /// </summary>
            /// <value>
            /// The transport body statusabfrage.
            /// </value>
            [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportBodyStatusabfrage TransportBodyStatusabfrage { get; set; }
            /// <summary>
            /// The profile
            /// </summary>
            [XmlAttribute("profile")]
            public string Profile = "http://www.extra-standard.de/profile/DEUEV/1.4";
            /// <summary>
            /// The schema location
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\DSVV\Schema\02-Request\eXTra-request-1.xsd";
            /// <summary>
            /// The version
            /// </summary>
            [XmlAttribute("version")]
            public string Version = "1.4";
        }
        /// <summary>
        /// Transportbody, welcher von der eXTra-Anwendung gesendete Statusabfrage
        /// </summary>
        [Serializable]
        public class TransportBodyStatusabfrage
        {
            /// <summary>
            /// Gets or sets the data.
            /// </summary>
            /// <value>
            /// The data.
            /// </value>
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public DataStatusabfrage DataStatusabfrage { get; set; }
        }
        /// <summary>
        /// Data, welcher von der eXTra-Anwendung gesendete Statusabfrage
        /// </summary>
        [Serializable]
        public class DataStatusabfrage
        {
            /// <summary>
            /// Gets or sets the element sequence.
            /// </summary>
            /// <value>
            /// The element sequence.
            /// </value>
            [XmlElement("ElementSequence", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public DataRequestStatusabfrage DataRequestStatusabfrage { get; set; }
        }
        /// <summary>
        /// TransportObject, welches von der eXTra-Anwendung gesendete wird
        /// </summary>
        [Serializable]
        public class DataRequestStatusabfrage
        {
            /// <summary>
            /// Gets or sets the data request query.
            /// </summary>
            /// <value>
            /// The data request query.
            /// </value>
            [XmlElement("DataRequest", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public DataRequestQuery DataRequestQuery { get; set; }
        }
        /// <summary>
        /// DataRequestQuery, welcher von der eXTra-Anwendung gesendete wird
        /// </summary>
        [Serializable]
        public class DataRequestQuery
        {
            /// <summary>
            /// Gets or sets the query.
            /// </summary>
            /// <value>
            /// The query.
            /// </value>
            [XmlElement("Query", Namespace = "http://www.extra-standard.de/namespace/message/1",
                Order = 1)]
            public Query Query { get; set; }
            /// <summary>
            /// Gets or sets the maximum packages.
            /// </summary>
            /// <value>
            /// The maximum packages.
            /// </value>
            [XmlElement("Control", Namespace = "http://www.extra-standard.de/namespace/message/1",
                Order = 2)]
            public MaximumPackages MaximumPackages { get; set; }
            /// <summary>
            /// The version
            /// </summary>
            [XmlAttribute("version")]
            public string Version = "1.3";
        }
    }
}
