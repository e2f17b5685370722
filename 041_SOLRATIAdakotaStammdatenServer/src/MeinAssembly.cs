using System.Xml.Serialization;

namespace SOLRATIA.dakota.StammdatenServer
{
	/// <summary>
	/// Datenmodell für die Assemblies
	/// </summary>
	[Serializable]
	public class MeinAssembly
	{
		/// <summary>
		/// Name der Datei ohne Pfad und Dateiendung
		/// </summary>
		[XmlAttribute("Name")]
		public string Name { get; set; } = string.Empty;

		/// <summary>
		/// Version der Datei ohne Pfad)
		/// </summary>
		[XmlAttribute("Version")]
		public string Version { get; set; } = string.Empty;

		/// <summary>
		/// HashId von allen Dateien
		/// </summary>
		[XmlAttribute("Hash")]
		public string Hash { get; set; } = string.Empty;
	}
}
