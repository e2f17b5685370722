using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// DatenKörper für die TransportBody-Elemente einer eXTra-Datei
        /// </summary>
        [Serializable]
        public class TransportBody
        {
            /// <summary>
            /// Gets or sets the data.
            /// </summary>
            /// <value>
            /// The data.
            /// </value>
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Data Data { get; set; }
        }
        /// <summary>
        /// eXTra-Data
        /// </summary>
        [Serializable]
        public class Data
        {
            /// <summary>
            /// Gets or sets the base64 character sequence.
            /// </summary>
            /// <value>
            /// The base64 character sequence.
            /// </value>
            [XmlElement("Base64CharSequence")]
            public string Base64CharSequence { get; set; }
        }
    }
}
