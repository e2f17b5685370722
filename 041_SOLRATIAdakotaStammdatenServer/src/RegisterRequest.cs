using SOLRATIA.dakota.ZertifizierungsAntrag;
using System.Xml.Serialization;

namespace SOLRATIA.dakota.StammdatenServer
{
	/// <summary>
	/// Kapselt alle Eingabedaten die an den Aktualisierungsdienst Server zur Registrierung zu senden sind
	/// </summary>
	[Serializable]
	public class RegisterRequest
	{
		/// <summary>
		/// Maps a property name to the condition under which XmlSerializer writes it. Only
		/// LizenzPruefung and LizenznummerVorgaenger are registered; any other name passed to Check
		/// counts as serializable.
		/// </summary>
		private Dictionary<string, Func<bool>> serializeRules = new Dictionary<string, Func<bool>>();

		/// <summary>
		/// Registrierungs ID die dem Kunde seine Lizenz zugeordnet ist
		/// </summary>
		[XmlElement("RegistrierungsId")]
		public string RegistrierungsId { get; set; } = string.Empty;

		/// <summary>
		/// Lizenznummer die der Kunde im dakota benutzt
		/// </summary>
		[XmlElement("Lizenznummer")]
		public string Lizenznummer { get; set; } = string.Empty;

		/// <summary>
		/// Vorhandene Assemblies
		/// </summary>
		[XmlArray("Assemblies")]
		[XmlArrayItem("Assembly")]
		public List<MeinAssembly> Assemblies { get; set; } = new List<MeinAssembly>();

		/// <summary>
		/// Vorhandene Hardware Informationen
		/// </summary>
		[XmlArray("HardwareInformationen")]
		[XmlArrayItem("HardwareInformation")]
		public List<HardwareInformation> HardwareInformationen { get; set; } =  new List<HardwareInformation>();

		/// <summary>
		/// Geladene Stammdatenversion
		/// </summary>
		[XmlElement("StammdatenVersion")]
		public string StammdatenVersion { get; set; } = string.Empty;

		/// <summary>
		/// Info zur Lizenzprüfung
		/// </summary>
		[XmlElement("LizenzPruefung")]
		public LicenceValidationResult? LizenzPruefung { get; set; }

		/// <summary>
		/// Vorgänger Lizenznummer
		/// </summary>
		[XmlElement("LizenznummerVorgaenger")]
		public string? LizenznummerVorgaenger { get; set; }

		/// <summary>
		/// Lizenzdaten
		/// </summary>
		[XmlElement("Lizenzdaten")]
		public ZertifizierungsAntrag.ZertifizierungsAntrag? Lizenzdaten { get; set; } = null;

		/// <summary>
		/// Zertifikate
		/// </summary>
		[XmlArray("Zertifikate")]
		[XmlArrayItem("Zertifikat")]
		public List<ZertifikatsDatenRegistrierung>? Zertifikate { get; set; } = null;

		/// <summary>
		/// Datum der erfolgreichen Registrierung
		/// </summary>
		[XmlElement("RegistriertAm")]
		public DateTime? RegistriertAm { get; set; } = null;

		/// <summary>
		/// Freies Feld
		/// </summary>
		[XmlElement("FreiFeld")]
		public string FreiFeld { get; set; } = string.Empty;

		/// <summary>
		/// Flag, gibt an ob sich Registrierdaten seit der letzten Speicherung geändert haben
		/// </summary>
		[XmlElement("RegistrierDatenGeaendert")]
		public bool RegistrierDatenGeaendert { get; set; } = false;

		/// <summary>
		/// Flag, gibt an ob die Registrierdaten historisiert sind
		/// </summary>
		[XmlElement("Historisiert")]
		public bool Historisiert { get; set; } = false;

		/// <summary>
		/// Anzahl der fehlgeschlagenen Registrierungsversuche
		/// </summary>
		[XmlElement("FehlgeschlageneRegistrierVersuche")]
		public int FehlgeschlageneRegistrierVersuche { get; set; } = 0;

		/// <summary>
		/// Default Konstruktor
		/// </summary>
		public RegisterRequest()
		{
			// A nullable enum would otherwise be written as an empty xsi:nil element; with this
			// rule the element is left out while no result is set.
			serializeRules[nameof(LizenzPruefung)] = () => LizenzPruefung.HasValue;
			// Null, empty and whitespace-only values all suppress the element, so "  " is treated
			// the same as no predecessor licence number.
			serializeRules[nameof(LizenznummerVorgaenger)] = () => !string.IsNullOrWhiteSpace(LizenznummerVorgaenger);
		}

		/// <summary>
		/// Gibt an, ob die Lizenzprüfung serialisiert wird
		/// </summary>
		/// <returns>True, wenn die Lizenzprüfung gesetzt ist</returns>
		public bool ShouldSerializeLizenzPruefung()
		{
			// XmlSerializer finds this method by the ShouldSerialize prefix plus the property
			// name; renaming either side silently stops the suppression.
			return Check(nameof(LizenzPruefung));
		}

		/// <summary>
		/// Gibt an, ob die Vorgänger Lizenznummer serialisiert wird
		/// </summary>
		/// <returns>True, wenn die Vorgänger Lizenznummer gefüllt ist</returns>
		public bool ShouldSerializeLizenznummerVorgaenger()
		{
			return Check(nameof(LizenznummerVorgaenger));
		}

		/// <summary>
		/// Prüft die gültigkeit einer Property
		/// </summary>
		/// <param name="propertyName">Propertyname</param>
		/// <returns>True bei Gültigkeit</returns>
		protected bool Check(string propertyName)
		{
			// Returns true when no rule exists for the name, so a missing registration means the
			// property is always written, never dropped.
			return !serializeRules.TryGetValue(propertyName, out var c) || c();
		}
	}
}
