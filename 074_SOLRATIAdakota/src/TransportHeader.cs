using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// Kopf für die TransportHeader-Elemente einer eXTra-Datei
        /// </summary>
        [Serializable]
        public class TransportHeader
        {
            /// <summary>
            /// Gets or sets the absender.
            /// </summary>
            /// <value>
            /// The absender.
            /// </value>
            [XmlElement("Sender", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 2)]
            public Absender Absender { get; set; }
            /// <summary>
            /// Gets or sets the empfaenger.
            /// </summary>
            /// <value>
            /// The empfaenger.
            /// </value>
            [XmlElement("Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 3)]
            public Empfaenger Empfaenger { get; set; }
            /// <summary>
            /// Gets or sets the request release.
            /// </summary>
            /// <value>
            /// The request release.
            /// </value>
            [XmlElement("RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 4)]
            public RequestDetails RequestDetailsTransport { get; set; }
            /// <summary>
            /// Gets or sets the response release.
            /// </summary>
            /// <value>
            /// The response release.
            /// </value>
            [XmlElement("ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 5)]
            public ResponseDetails ResponseDetailsTransport { get; set; }
        }
        /// <summary>
        /// eXTra-Absender
        /// </summary>
        [Serializable]
        public class Absender
        {
            /// <summary>
            /// Gets or sets the identifier.
            /// </summary>
            /// <value>
            /// The identifier.
            /// </value>
            [XmlIgnore]
            public string Id { get; set; }
            /// <summary>
            /// Gets or sets the sender identifier.
            /// </summary>
            /// <value>
            /// The sender identifier.
            /// </value>
            [XmlElement("SenderID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public string SenderId { get; set; }
        }
        /// <summary>
        /// eXTra-Empfaenger
        /// </summary>
        [Serializable]
        public class Empfaenger
        {
            /// <summary>
            /// Gets or sets the identifier.
            /// </summary>
            /// <value>
            /// The identifier.
            /// </value>
            [XmlIgnore]
            public string Id { get; set; }
            /// <summary>
            /// Gets or sets the receiver identifier.
            /// </summary>
            /// <value>
            /// The receiver identifier.
            /// </value>
            [XmlElement("ReceiverID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public string ReceiverId { get; set; }
            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>
            /// The name.
            /// </value>
            [XmlElement("Name")]
            public string Name { get; set; }
        }
    }
}
