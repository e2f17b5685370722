using System;
using System.Xml.Serialization;


namespace Solratia.dakota
{
	/// <summary>
	/// Header zum XML-Element SendungHeader
	/// </summary>
	[Serializable]
	public class SendungHeader
	{
		/// <summary>
		/// Datenelement des Vorlaufsatz
		/// </summary>
		[XmlElement("Vorlaufsatz")]
		public Vorlaufsatz Vorlaufsatz { get; set; }
	}
}
