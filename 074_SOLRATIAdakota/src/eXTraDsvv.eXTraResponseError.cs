using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// ResponseError
        /// </summary>
		[XmlRoot("XMLError", Namespace = "http://www.extra-standard.de/namespace/error/1")]
		public class eXTraResponseError
		{
            /// <summary>
            /// Generiert NameSpaces für das Serialisieren
            /// </summary>
            /// <returns>NameSpaces</returns>
            public XmlSerializerNamespaces GetNameSpaces()
			{
				// The prefix for the error namespace is xsrv, unlike the request and response
				// prefixes used by the other types.
				var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance"); //http://www.w3.org/2001/XMLSchema-instance
                namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1"); //http://www.extra-standard.de/namespace/components/1
                namespaces.Add("xsrv", "http://www.extra-standard.de/namespace/error/1"); //http://www.extra-standard.de/namespace/error/1
				return namespaces;
			}

            /// <summary>
            /// Gets or sets the report flags.
            /// </summary>
            /// <value>
            /// The report flags.
            /// </value>
			[XmlElement("Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
			public ReportFlag[] ReportFlags { get; set; }
			
			/// <summary>
			/// ResponseError-Version
			/// </summary>
			[XmlAttribute("version")]
			public string Version = "1.1";
		}
	}
}
