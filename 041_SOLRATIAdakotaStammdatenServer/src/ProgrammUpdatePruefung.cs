using System.Xml.Serialization;

namespace SOLRATIA.dakota.StammdatenServer
{
	/// <summary>
	/// Klasse zur Kapselung des Ergebnisses einer Programmupdateprüfung
	/// </summary>
	[Serializable]
	public class ProgrammUpdatePruefung
	{
		/// <summary>
		/// Info ob ein Update verfügbar ist
		/// </summary>
		[XmlAttribute("Ergebnis")]
		public ProgramUpdateValidationResult Ergebnis { get; set; }

		/// <summary>
		/// Typ des Updates
		/// </summary>
		[XmlAttribute("UpdateTyp")]
		public UpdateKind UpdateTyp { get; set; }

		/// <summary>
		/// Meldung für den Benutzer
		/// </summary>
		[XmlAttribute("BenutzerMeldung")]
		public string BenutzerMeldung { get; set; } = string.Empty;

		/// <summary>
		/// Link für den Benutzer
		/// </summary>
		[XmlAttribute("LinkMeldung")]
		public string LinkMeldung { get; set; } = string.Empty;
	}
}
