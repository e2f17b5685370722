using System.Xml.Serialization;

namespace SOLRATIA.dakota.StammdatenServer
{
	/// <summary>
	/// Kapselung Betriebssystem
	/// </summary>
	[Serializable]
	public class BetriebsSystem
	{
		/// <summary>
		/// Architektur des Betriebssystems
		/// </summary>
		[XmlElement("Architektur")]
		public string Architektur { get; set; } = string.Empty;

		/// <summary>
		/// Bezeichnung des Betriebssystems
		/// </summary>
		[XmlElement("Bezeichnung")]
		public string Bezeichnung { get; set; } = string.Empty;

		/// <summary>
		/// ServicePack des Betriebssystems
		/// </summary>
		[XmlElement("ServicePack")]
		public string ServicePack { get; set; } = string.Empty;

		/// <summary>
		/// Versionsnummer des Betriebssystems
		/// </summary>
		[XmlElement("Version")]
		public string Version { get; set; } = string.Empty;
	}
}
