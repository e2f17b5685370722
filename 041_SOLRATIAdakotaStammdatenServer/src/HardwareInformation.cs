using System.Xml.Serialization;

namespace SOLRATIA.dakota.StammdatenServer
{
	/// <summary>
	/// Kapselung der HardwareInformation
	/// </summary>
	[Serializable]
	public class HardwareInformation
	{
		/// <summary>
		/// Identifikation eines ADLoginNamen
		/// </summary>
		[XmlElement("BenutzerName")]
		public string BenutzerName { get; set; } = string.Empty;

		/// <summary>
		/// Identifikation einer ADSicherheitsKennung (SID)
		/// </summary>
		[XmlElement("BenutzerSid")]
		public string BenutzerSid { get; set; } = string.Empty;

		/// <summary>
		/// Betriebssystemversion
		/// </summary>
		[XmlElement("BetriebsSystem")]
		public BetriebsSystem BetriebsSystem { get; set; } = new BetriebsSystem();

		/// <summary>
		/// Identifikation des Geräts (ComputerSystemProductUuid)
		/// </summary>
		[XmlElement("ComputerSystemProductUuid")]
		public string ComputerSystemProductUuid { get; set; } = string.Empty;

		/// <summary>
		/// Installationsdatum des Betriebssystems auf dem Gerät
		/// </summary>
		[XmlElement("InstallDate")]
		public string InstallDate { get; set; } = string.Empty;

		/// <summary>
		/// Identifikation alle am Gerät vorhandenen MAC-Adressen
		/// </summary>
		[XmlArray("MacIds")]
		[XmlArrayItem("MacId")]
		public List<string> MacIds { get; set; } = new List<string>();

		/// <summary>
		/// Identifikation der Motherboard des Geräts
		/// </summary>
		[XmlElement("MotherBoardId")]
		public string MotherBoardId { get; set; } = string.Empty;

		/// <summary>
		/// Identifikation des Betriebssystems eines Geräts
		/// </summary>
		[XmlElement("ProductKeyId")]
		public string ProductKeyId { get; set; } = string.Empty;

		/// <summary>
		/// Identifikation der SystemPlatte eines Geräts
		/// </summary>
		[XmlElement("SystemPlatteId")]
		public string SystemPlatteId { get; set; } = string.Empty;

		/// <summary>
		/// Attribut, gibt an wie viel Hardware-Komponenten beim Aufbau gesperrt sind
		/// </summary>
		[XmlIgnore]
		public int GesperrtHwKomp { get; set; }

		/// <summary>
		/// Attribut, gibt den Zeitstempel bei der Hardwarekomponente an
		/// welche zur Sperrung führte
		/// </summary>
		[XmlIgnore]
		public DateTime? Zeitstempel { get; set; }
	}
}
