using System.Xml.Serialization;

namespace SOLRATIA.dakota.StammdatenServer
{
	/// <summary>
	/// Klasse zur Sammlung der Anzahl an Verbindungsversuchen
	/// </summary>
	[Serializable]
	public class ServerVerbindungsVersuche
	{
		/// <summary>
		/// Anzahl der fehlgeschlagenen Verbindungsversuche zu dem Server
		/// </summary>
		[XmlElement]
		public int AnzahlFehlVersuche { get; set; } = 0;

		/// <summary>
		/// Datum des letzten erfolgreichen Verbindungsversuch
		/// </summary>
		[XmlElement]
		public DateTime? LetzterErfolgreicherVersuch { get; set; } = null;

		/// <summary>
		/// Datum der letzten fehlgeschlagenen Verbindung
		/// </summary>
		[XmlElement]
		public DateTime? LetzterFehlVersuch { get; set; } = null;

		/// <summary>
		/// Datum des letzten Verbindungsversuchs
		/// </summary>
		[XmlElement]
		public DateTime? LetzterVersuch { get; set; } = null;
	}
}
