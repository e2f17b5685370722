using System;
using System.Collections.Generic;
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
        [Serializable]
		[XmlRoot("ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public class Quittung
        {
            /// <summary>
            /// Generiert NameSpaces für das Serialisieren
            /// </summary>
            /// <returns>NameSpaces</returns>
            public XmlSerializerNamespaces GetNameSpaces()
			{
				// Quittung is never serialised on its own; only its PropertySet is copied into
				// ConfirmationOfReceipt, so these prefixes are not used by the request builder.
				var namespaces = new XmlSerializerNamespaces();
				namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance"); //xsi
                namespaces.Add("xmsg", "http://www.extra-standard.de/namespace/message/1"); //xmsg
				return namespaces;
			}

            /// <summary>
            /// Gets or sets the property set.
            /// </summary>
            /// <value>
            /// The property set.
            /// </value>
			[XmlElement("PropertySet", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
            public PropertySet PropertySet { get; set; }
            /// <summary>
            /// ResponseQuittungsdefinition-Version
            /// </summary>
            [XmlAttribute("version")]
            public string Version = "1.3";
            /// <summary>
            /// ResponseQuittungsdefinition-SchemaLocation
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation = @"http://www.extra-standard.de/namespace/message/1 ..\xsd\DSVV\Schema\03-Request\eXTra-messages-1.xsd";
        }
        /// <summary>
        /// Eindeutige Daten
        /// </summary>
        [Serializable]
        public class ConfirmationOfReceipt
        {
            /// <summary>
            /// Gets or sets the property set.
            /// </summary>
            /// <value>
            /// The property set.
            /// </value>
            [XmlElement("PropertySet", Namespace = "http://www.extra-standard.de/namespace/message/1",
                Order = 2)]
            public PropertySet PropertySet { get; set; }

            /// <summary>
            /// ConfirmationOfReceipt-Version
            /// </summary>
            [XmlAttribute("version")]
            public string Version = "1.3";
        }
        /// <summary>
        /// Propertycontainer für die Quittungsnachricht
        /// </summary>
   		[Serializable]
        public class PropertySet
        {
            /// <summary>
            /// Gets or sets the Name der Eigenschaften
            /// </summary>
            /// <value>
            /// The name.
            /// </value>
			[XmlAttribute("name")]
			public string Name { get; set; }
			/// <summary>
			/// Gets or sets the Dokumentenlinks im Property-Container
			/// </summary>
			/// <value>
			/// The values.
			/// </value>
			[XmlElement("Value")]
			public List<Value> Values { get; set; }
        }

        /// <summary>
        /// Propertycontainer einer einzelnen Eigenschaft
        /// </summary>
		[Serializable]
		public class Property
        {
            /// <summary>
            /// Gets or sets the Name der Eigenschaft
            /// </summary>
            /// <value>
            /// The name.
            /// </value>
            [XmlAttribute("name")]
            public string Name { get; set; }
            /// <summary>
            /// Gets or sets the Dokumentenlink im Property-Container
            /// </summary>
            /// <value>
            /// The value.
            /// </value>
            [XmlElement("Value")]
            public Value Value { get; set; }
        }
        /// <summary>
        /// Wert eines Dokumentenlinks
        /// </summary>
		[Serializable]
        public class Value
        {
			/// <summary>
			/// Gets or sets the wert für einen Dokumentenlink
			/// </summary>
			/// <value>
			/// The wet.
			/// </value>
			[XmlText]
			public string Wert { get; set; }
        }

        /// <summary>
        /// Parameter einer zu quittierenden Response
        /// </summary>
        public class QuittungsParameter
        {
            /// <summary>
            /// Gets or sets the response identifier.
            /// </summary>
            /// <value>
            /// The response identifier.
            /// </value>
            public string ResponseId { get; set; }
        }
	}
}
