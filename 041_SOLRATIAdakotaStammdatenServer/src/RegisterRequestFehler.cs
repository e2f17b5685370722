/*
 * Holds one error text that XmlSerializer writes as the Fehlermeldung element, empty rather than
 * null by default.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.StammdatenServer
{
	[Serializable]
	public class RegisterRequestFehler
	{
		[XmlElement("Fehlermeldung")]
		public string Fehlermeldung { get; set; } = string.Empty;
	}
}
