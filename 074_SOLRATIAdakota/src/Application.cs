using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
		/// <summary>
		/// Konkrete Anwendung, die den Request erzeugt hat
		/// </summary>
		[Serializable]
		public class Application
		{
			/// <summary>
			/// Gets or sets the product.
			/// </summary>
			/// <value>
			/// The product.
			/// </value>
			[XmlElement("Product")]
			public string Product { get; set; }
			/// <summary>
			/// Gets or sets the manufacturer.
			/// </summary>
			/// <value>
			/// The manufacturer.
			/// </value>
			[XmlElement("Manufacturer")]
			public string Manufacturer { get; set; }
		}
    }
}
