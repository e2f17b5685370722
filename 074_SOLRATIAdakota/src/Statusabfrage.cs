using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// Statusabfragedefinition
        /// </summary>
        [XmlRoot("DataRequest", Namespace = "http://www.extra-standard.de/namespace/message/1")]
		public class Statusabfrage
		{
            /// <summary>
            /// Generiert NameSpaces für das Serialisieren
            /// </summary>
            /// <returns>NameSpaces</returns>
            public XmlSerializerNamespaces GetNameSpaces()
			{
				// Statusabfrage is never serialised on its own; only its Query is copied into
				// DataRequestQuery, so these prefixes are not used by the request builder.
				var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance"); //http://www.w3.org/2001/XMLSchema-instance
                namespaces.Add("xmsg", "http://www.extra-standard.de/namespace/message/1"); //http://www.extra-standard.de/namespace/message/1
                namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1"); //http://www.extra-standard.de/namespace/components/1
				return namespaces;
			}

			/// <summary>
			///  Message mit Abfragedesignator
			/// </summary>
			[XmlElement("Query", Namespace = "http://www.extra-standard.de/namespace/message/1",
				Order = 1)]
			public Query Query { get; set; }

			/// <summary>
			/// Statusabfrage-Version
			/// </summary>
			[XmlAttribute("version")]
			public string Version = "1.3";
			/// <summary>
			/// Statusabfrage-SchemaLocation
			/// </summary>
			[XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
			public string SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\DSVV\Schema\02-Request\eXTra-request-1.xsd";
		}

        /// <summary>
        /// Statusabfrageabfrage enthält eine Kombination aus Abfrageargumenten
        /// </summary>
		public class Query
		{
            /// <summary>
            /// Gets or sets the argumente.
            /// </summary>
            /// <value>
            /// The argumente.
            /// </value>
			[XmlElement("Argument", Namespace = "http://www.extra-standard.de/namespace/message/1", IsNullable = false)]
			public List<Argument> Argumente { get; set; }
		}

        /// <summary>
        /// Abfrageargumente enthalten Eigenschaft, Typ, Ereignis, und einen Vergleichsoperator, der auf einen
        /// Wert angewendet wird
        /// </summary>
		public class Argument
		{
            /// <summary>
            /// Der für die Abfrage angewendete Eigenschaftsname
            /// </summary>
            /// <value>
            /// The property identifier.
            /// </value>
			[XmlAttribute("property")]
			public string PropertyId { get; set; }
            /// <summary>
            /// Typ des abzufragenden Eigenschaftswertes
            /// </summary>
            /// <value>
            /// The type.
            /// </value>
			[XmlAttribute("type")]
			public string Type { get; set; }
            /// <summary>
            /// Ereignis für das gültige Dokument
            /// </summary>
            /// <value>
            /// The event.
            /// </value>
			[XmlAttribute("event")]
			public string Event { get; set; }
            /// <summary>
            /// Gibt den zu vergleichenden Wert an
            /// </summary>
            /// <value>
            /// The property value gleich.
            /// </value>
			[XmlElement("EQ", Namespace = "http://www.extra-standard.de/namespace/message/1")]
			public PropertyValue PropertyValueGleich { get; set; } //Operator EQ (equals)
            /// <summary>
            /// Gets or sets the property value groesser als.
            /// </summary>
            /// <value>
            /// The property value groesser als.
            /// </value>
			[XmlElement("GT", Namespace = "http://www.extra-standard.de/namespace/message/1")]
			public PropertyValue PropertyValueGroesserAls { get; set; } //Operator GT (Greater than)
		}

		/// <summary>
		/// Maximal zu empfangende Pakete pro "Session"
		/// </summary>
		public class MaximumPackages
		{
			/// <summary>
			/// Maximal zu empfangende Pakete pro "Session"
			/// </summary>
			[XmlElement("MaximumPackages", Namespace = "http://www.extra-standard.de/namespace/message/1")]
			public string MaximaleAnzahlPackages { get; set; }
		}

        /// <summary>
        /// Erlaubt die Definition eines Wertes, der einen Argumenet zugewiesen wird
        /// </summary>
		public class PropertyValue
		{
            /// <summary>
            /// Gets or sets the wert.
            /// </summary>
            /// <value>
            /// The wert.
            /// </value>
			[XmlText]
			public string Wert { get; set; }
		}
	}
}
