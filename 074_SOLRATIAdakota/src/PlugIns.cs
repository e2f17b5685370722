using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using SOLRATIA.dakota.Crypt;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// eXTra-Plug-Ins
        /// </summary>
        [Serializable]
        public class PlugIns
        {
            /// <summary>
            /// Gets or sets the kontakte.
            /// </summary>
            /// <value>
            /// The kontakte.
            /// </value>
            [XmlElement("Contacts", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Contacts Contacts { get; set; }
            /// <summary>
            /// Gets or sets the datentransformierungen.
            /// </summary>
            /// <value>
            /// The datentransformierungen.
            /// </value>
            [XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public DataTransforms DataTransforms { get; set; }
            /// <summary>
            /// Gets or sets the nutzdatenbehaelter.
            /// </summary>
            /// <value>
            /// The nutzdatenbehaelter.
            /// </value>
            [XmlElement("DataSource", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public DataSource DataSource { get; set; }
        }
        #region ContactsPlugInClass
        /// <summary>
        /// eXTra-Contacts-Plugin
        /// </summary>
        [Serializable]
        public class Contacts
        {
            /// <summary>
            /// The version
            /// </summary>
            [XmlAttribute("version")]
            public string Version = "1.0";
            /// <summary>
            /// Gets or sets the absender.
            /// </summary>
            /// <value>
            /// The absender.
            /// </value>
            [XmlElement("SenderContact", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public SenderContact SenderContact { get; set; }
        }
        /// <summary>
        /// eXTra-SenderContact
        /// </summary>
        [Serializable]
        public class SenderContact
        {
            /// <summary>
            /// Gets or sets the endpunkt.
            /// </summary>
            /// <value>
            /// The endpunkt.
            /// </value>
            [XmlElement("Endpoint", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ContactEndpoint ContactEndpoint { get; set; }
        }
        /// <summary>
        /// eXTra-ContactEndpoint
        /// </summary>
        [Serializable]
        public class ContactEndpoint
        {
            /// <summary>
            /// The version
            /// </summary>
            [XmlAttribute("type")]
            public string Version = "SMTP";
            /// <summary>
            /// The email adresse
            /// </summary>
            [XmlText]
            public string EmailAdresse = "SMTP";
        }
        #endregion

        #region DataTransformationPlugInClass

        /// <summary>
        /// eXTra-DataTransforms
        /// </summary>
        [Serializable]
        public class DataTransforms
        {
            /// <summary>
            /// The version
            /// </summary>
            [XmlAttribute("version")]
            public string Version = "1.2";
            /// <summary>
            /// Gets or sets the kompression.
            /// </summary>
            /// <value>
            /// The kompression.
            /// </value>
            [XmlElement("Compression", Namespace = "http://www.extra-standard.de/namespace/plugins/1", Order = 1)]
            public Compression Compression { get; set; }
            /// <summary>
            /// Gets or sets the verschluesselung.
            /// </summary>
            /// <value>
            /// The verschluesselung.
            /// </value>
            [XmlElement("Encryption", Namespace = "http://www.extra-standard.de/namespace/plugins/1", Order = 2)]
            public Encryption Encryption { get; set; }
        }

        #region Kompression

        /// <summary>
        /// eXTra-Compression
        /// </summary>
        [Serializable]
        public class Compression
        {
            /// <summary>
            /// Gets or sets the algorithmus.
            /// </summary>
            /// <value>
            /// The algorithmus.
            /// </value>
            [XmlElement("Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Algorithmus Algorithmus { get; set; }
            /// <summary>
            /// The reihenfolge
            /// </summary>
            [XmlAttribute("order")]
            public string Reihenfolge = "1";
            /// <summary>
            /// Gets or sets the input data.
            /// </summary>
            /// <value>
            /// The input data.
            /// </value>
            [XmlElement("InputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo InputData { get; set; }
            /// <summary>
            /// Gets or sets the output data.
            /// </summary>
            /// <value>
            /// The output data.
            /// </value>
            [XmlElement("OutputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo OutputData { get; set; }
        }

        /// <summary>
        /// eXTra-Algorithmus
        /// </summary>
        [Serializable]
        public class Algorithmus
        {
            /// <summary>
            /// Gets or sets the algorithmus identifier.
            /// </summary>
            /// <value>
            /// The algorithmus identifier.
            /// </value>
            [XmlAttribute("id")]
            public string AlgorithmusId { get; set; }
        }

        /// <summary>
        /// eXTra-ByteInfo
        /// </summary>
        [Serializable]
        public class ByteInfo
        {
            /// <summary>
            /// Gets or sets the bytes.
            /// </summary>
            /// <value>
            /// The bytes.
            /// </value>
            [XmlAttribute("bytes")]
            public string Bytes { get; set; }
        }

        /// <summary>
        /// Kompression
        /// </summary>
        public class Kompression : Tranformation
        {
            /// <summary>
            /// Gets or sets the kompressions verfahren.
            /// </summary>
            /// <value>
            /// The kompressions verfahren.
            /// </value>
            public Konstanten.Kompressionsverfahren KompressionsVerfahren { get; set; }
        }

        #endregion

        #region Encryption

        /// <summary>
        /// eXTra-Encryption
        /// </summary>
        [Serializable]
        public class Encryption
        {
            /// <summary>
            /// Gets or sets the algorithmus.
            /// </summary>
            /// <value>
            /// The algorithmus.
            /// </value>
            [XmlElement("Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Algorithmus Algorithmus { get; set; }
            /// <summary>
            /// The reihenfolge
            /// </summary>
            [XmlAttribute("order")]
            public string Reihenfolge = "2";
            /// <summary>
            /// Gets or sets the input data.
            /// </summary>
            /// <value>
            /// The input data.
            /// </value>
            [XmlElement("InputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo InputData { get; set; }
            /// <summary>
            /// Gets or sets the output data.
            /// </summary>
            /// <value>
            /// The output data.
            /// </value>
            [XmlElement("OutputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo OutputData { get; set; }
        }

        /// <summary>
        /// Verschlüsselung
        /// </summary>
        public class Verschluesselung : Tranformation
        {
            /// <summary>
            /// Gets or sets the verschlueselungs verfahren.
            /// </summary>
            /// <value>
            /// The verschlueselungs verfahren.
            /// </value>
            public VerschluesselungsverfahrenEnum VerschlueselungsVerfahren { get; set; }
        }
        #endregion
        #endregion

        #region DataSource-PlugInClass
        /// <summary>
        /// eXTra-DataSource
        /// </summary>
        [Serializable]
        public class DataSource
        {
            /// <summary>
            /// The version
            /// </summary>
            [XmlAttribute("version")]
            public string Version = "1.0";
            /// <summary>
            /// Gets or sets the datencontainer.
            /// </summary>
            /// <value>
            /// The datencontainer.
            /// </value>
            [XmlElement("DataContainer", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public DataContainer DataContainer { get; set; }
        }

        /// <summary>
        /// eXTra-DataContainer
        /// </summary>
        [Serializable]
        public class DataContainer
        {
            /// <summary>
            /// Gets or sets the type.
            /// </summary>
            /// <value>
            /// The type.
            /// </value>
            [XmlAttribute("type")]
            public string Type { get; set; }
            /// <summary>
            /// Gets or sets the erzeugt.
            /// </summary>
            /// <value>
            /// The erzeugt.
            /// </value>
            [XmlAttribute("created")]
            public string Erzeugt { get; set; }
            /// <summary>
            /// Gets or sets the encoding.
            /// </summary>
            /// <value>
            /// The encoding.
            /// </value>
            [XmlAttribute("encoding")]
            public string Encoding { get; set; }
            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>
            /// The name.
            /// </value>
            [XmlAttribute("name")]
            public string Name { get; set; }
        }
        #endregion
    }
}
