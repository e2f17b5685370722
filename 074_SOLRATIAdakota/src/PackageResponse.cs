using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// Package von eXTra
        /// </summary>
        [Serializable]
        public class PackageResponse
        {
            /// <summary>
            /// Gets or sets the packageheader.
            /// </summary>
            /// <value>
            /// The packageheader.
            /// </value>
            [XmlElement("PackageHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackageHeader PackageHeader { get; set; }
            /// <summary>
            /// Gets or sets the packageplugins.
            /// </summary>
            /// <value>
            /// The packageplugins.
            /// </value>
            [XmlElement("PackagePlugIns", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PlugIns PackagePlugIns { get; set; }
            /// <summary>
            /// Gets or sets the package body.
            /// </summary>
            /// <value>
            /// The package body.
            /// </value>
            [XmlElement("PackageBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackageBody PackageBody { get; set; }
        }

        /// <summary>
        /// Kopf eines eXTra-Packages
        /// </summary>
        [Serializable]
        public class PackageHeader
        {
            /// <summary>
            /// Gets or sets the absender.
            /// </summary>
            /// <value>
            /// The absender.
            /// </value>
            [XmlElement("Sender", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Absender Absender { get; set; }
            /// <summary>
            /// Gets or sets the empfaenger.
            /// </summary>
            /// <value>
            /// The empfaenger.
            /// </value>
            [XmlElement("Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Empfaenger Empfaenger { get; set; }
            /// <summary>
            /// Gets or sets the request details.
            /// </summary>
            /// <value>
            /// The request details.
            /// </value>
            [XmlElement("RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public RequestDetails RequestDetails { get; set; }
            /// <summary>
            /// Gets or sets the response details.
            /// </summary>
            /// <value>
            /// The response details.
            /// </value>
            [XmlElement("ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public ResponseDetails ResponseDetails { get; set; }
            /// <summary>
            /// PackageHeader-Version
            /// </summary>
            [XmlAttribute("version")]
            public string Version = "1.0";
        }

        /// <summary>
        /// Datenkörper eines eXTra-Packages
        /// </summary>
        [Serializable]
        public class PackageBody
        {
            /// <summary>
            /// Gets or sets the data.
            /// </summary>
            /// <value>
            /// The data.
            /// </value>
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Data Data { get; set; }
            /// <summary>
            /// PackageBody-Version
            /// </summary>
            [XmlAttribute("version")]
            public string Version = "1.0";
        }
	}
}
