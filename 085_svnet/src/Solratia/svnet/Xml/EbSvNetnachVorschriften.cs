/*
 * Defines the classes that XmlSerializer maps several XML formats onto: Ablehnung and Bewilligung
 * replies in three namespace versions, replies for Zahlstellennummer, the DXAR structure with
 * Steuerungsdaten and a year and month, and file, record and parser error reports. Each property's
 * XmlElement attribute sets the element name and, where given, the namespace that must match while
 * reading. All leaf values are kept as strings, so nothing is parsed as a number or date, and
 * elements that are missing leave their properties null.
 */
#nullable enable

namespace Solratia.svnet.Xml
{
	using System.Collections.Generic;

	/// <summary>
	/// Ablehnung 1.2
	/// </summary>
	[System.Serializable()]
	public class Ablehnung12 : Ablehnung
	{
	}

	/// <summary>
	/// Ablehnung 1.1
	/// </summary>
	[System.Serializable()]
	public class Ablehnung11 : Ablehnung
	{
	}

	/// <summary>
	/// Bewilligung 1.2
	/// </summary>
	[System.Serializable()]
	public class Bewilligung12 : Bewilligung
	{
	}

	/// <summary>
	/// Bewilligung 1.1
	/// </summary>
	[System.Serializable()]
	public class Bewilligung11 : Bewilligung
	{
	}


	/// <summary>
	/// Both children are read only from the RVBEA_Anforderung namespace given in their attributes;
	/// the element Ebdaten_Kalendermonat fills JahrMonat.
	/// </summary>
	[System.Serializable()]
	public class DXAR
	{
		[System.Xml.Serialization.XmlElementAttribute("Steuerungsdaten", Namespace = "http://www.rvbea.de/XMLSchema/RVBEA_Anforderung_V1_1_0")]
		public DxarSteuerungsdaten? Steuerungsdaten
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElementAttribute("Ebdaten_Kalendermonat", Namespace = "http://www.rvbea.de/XMLSchema/RVBEA_Anforderung_V1_1_0")]
		public DxarJahrMonat? JahrMonat
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Wrapper whose only child is the DXAR element in the same namespace.
	/// </summary>
	[System.Serializable()]
	public class Rvbea_RVTOAG
	{
		[System.Xml.Serialization.XmlElement(ElementName = "DXAR", Namespace = "http://www.rvbea.de/XMLSchema/RVBEA_Anforderung_V1_1_0")]
		public DXAR? DXAR
		{
			get;
			set;
		}
	}

	[System.Serializable()]
	public class DxarJahrMonat
	{
		/// <summary>
		/// Year and month are kept as text exactly as in the XML, so "03" keeps its leading zero
		/// and no range check is made.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("Eb_Jahr", Namespace = "http://www.rvbea.de/XMLSchema/RVBEA_Anforderung_V1_1_0")]
		public string? Jahr
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElementAttribute("Eb_Monat", Namespace = "http://www.rvbea.de/XMLSchema/RVBEA_Anforderung_V1_1_0")]
		public string? Monat
		{
			get;
			set;
		}
	}

	[System.Serializable()]
	public class GrundangabeName
	{
		/// <summary>
		/// All six name parts are read from the Basistypen_Complex namespace, whatever namespace
		/// the surrounding element uses.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Geschlecht", Namespace = "http://www.gkv-datenaustausch.de/Grundsaetze_Technik/XML/Basistypen_Complex")]
		public string? Geschlecht
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Vorname", Namespace = "http://www.gkv-datenaustausch.de/Grundsaetze_Technik/XML/Basistypen_Complex")]
		public string? Vorname
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Familienname", Namespace = "http://www.gkv-datenaustausch.de/Grundsaetze_Technik/XML/Basistypen_Complex")]
		public string? FamilienName
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Vorsatzwort", Namespace = "http://www.gkv-datenaustausch.de/Grundsaetze_Technik/XML/Basistypen_Complex")]
		public string? VorsatzWort
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Namenszusatz", Namespace = "http://www.gkv-datenaustausch.de/Grundsaetze_Technik/XML/Basistypen_Complex")]
		public string? NamensZusatz
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Namenstitel", Namespace = "http://www.gkv-datenaustausch.de/Grundsaetze_Technik/XML/Basistypen_Complex")]
		public string? NamensTitel
		{
			get;
			set;
		}
	}

	[System.Serializable()]
	public class AngabenArbeitnehmer
	{
		/// <summary>
		/// Grundangabe_Name itself has no explicit namespace, while its child elements declare
		/// their own.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("Grundangabe_Name")]
		public GrundangabeName? GrundangabeName
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Versicherungsnummer")]
		public string? VersicherungsNummer
		{
			get;
			set;
		}
	}

	[System.Serializable()]
	public class GruendeAblehnungA1
	{
		[System.Xml.Serialization.XmlElement("Ablehnungsgrund")]
		public string? Ablehnungsgrund
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Fehlertext")]
		public string? Fehlertext
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Hinweistext")]
		public string? Hinweistext
		{
			get;
			set;
		}
	}

	[System.Serializable()]
	public class BewilligungNummer
	{
		/// <summary>
		/// Used for both Bewilligung_Absendernummer and Bewilligung_Zahlstellennummer, so the two
		/// elements share this shape.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Angaben_Arbeitgeber")]
		public AngabenArbeitgeber? AngabenArbeitgeber
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Bescheinigung_PDF")]
		public string? BescheinigungPdf
		{
			get;
			set;
		}
	}

	[System.Serializable()]
	public class Bewilligung
	{
		/// <summary>
		/// The serializer sets this field while reading to record which of the two element names
		/// filled AngabenArbeitnehmer; XmlIgnore keeps the field itself out of the XML.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public AngabenArbeitnehmerChoiceType AngabenArbeitnehmerType;

		/// <summary>
		/// The member names Angaben_Arbeitnehmer and Angaben_Person must match the element names in
		/// the XmlElement attributes below; None has no matching element. IncludeInSchema = false
		/// keeps the enum out of generated schemas.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema = false)]
		public enum AngabenArbeitnehmerChoiceType
		{
			None = 0,

			Angaben_Arbeitnehmer = 1,

			Angaben_Person = 2,
		}

		[System.Xml.Serialization.XmlElement("Steuerungsdaten")]
		public Steuerungsdaten? Steuerungsdaten
		{
			get;
			set;
		}

		/// <summary>
		/// Either element fills the same property with the same type, and only the choice field
		/// shows which one was present.
		/// </summary>
		[System.Xml.Serialization.XmlChoiceIdentifier(nameof(AngabenArbeitnehmerType))]
		[System.Xml.Serialization.XmlElement("Angaben_Arbeitnehmer", typeof(AngabenArbeitnehmer))]
		[System.Xml.Serialization.XmlElement("Angaben_Person", typeof(AngabenArbeitnehmer))]
		public AngabenArbeitnehmer? AngabenArbeitnehmer
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Angaben_Arbeitgeber")]
		public AngabenArbeitgeber? AngabenArbeitgeber
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Bewilligung_Absendernummer")]
		public BewilligungNummer? BewilligungAbsendernummer
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Bewilligung_Zahlstellennummer")]
		public BewilligungNummer? BewilligungZahlstellennummer
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Hinweistext")]
		public string? Hinweistext
		{
			get;
			set;
		}

		/// <summary>
		/// With XmlElement on a list, each repeated Bescheinigung_PDF element becomes one entry,
		/// with no wrapping element around them.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Bescheinigung_PDF")]
		public List<string>? BescheinigungPdf
		{
			get;
			set;
		}
	}

	[System.Serializable()]
	public class Ablehnung
	{
		[System.Xml.Serialization.XmlIgnore()]
		public AngabenArbeitnehmerChoiceType AngabenArbeitnehmerType;

		/// <summary>
		/// TypeName gives this nested enum its own XML type name, so it does not clash with
		/// Bewilligung's enum of the same simple name.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(TypeName = "AblehnungAngabenArbeitnehmerChoiceType", IncludeInSchema = false)]
		public enum AngabenArbeitnehmerChoiceType
		{
			None = 0,

			Angaben_zur_Arbeitnehmer = 1,

			Angaben_Person = 2,
		}

		[System.Xml.Serialization.XmlElement("Steuerungsdaten")]
		public Steuerungsdaten? Steuerungsdaten
		{
			get;
			set;
		}

		/// <summary>
		/// Here the first choice is Angaben_zur_Arbeitnehmer instead of Angaben_Arbeitnehmer, so
		/// the element names differ from Bewilligung even though the type is the same.
		/// </summary>
		[System.Xml.Serialization.XmlChoiceIdentifier(nameof(AngabenArbeitnehmerType))]
		[System.Xml.Serialization.XmlElement("Angaben_zur_Arbeitnehmer", typeof(AngabenArbeitnehmer))]
		[System.Xml.Serialization.XmlElement("Angaben_Person", typeof(AngabenArbeitnehmer))]
		public AngabenArbeitnehmer? AngabenArbeitnehmer
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Angaben_Arbeitgeber")]
		public AngabenArbeitgeber? AngabenArbeitgeber
		{
			get;
			set;
		}

		/// <summary>
		/// Gruende_Ablehnung is read as a structure, while Ablehnungsgrund, Gruende_Ablehnung_ABNR
		/// and Gruende_Ablehnung_ZSNR are plain text elements.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Gruende_Ablehnung")]
		public GruendeAblehnungA1? GruendeAblehnungA1
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Ablehnungsgrund")]
		public string? AblehnungsGrund
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Gruende_Ablehnung_ABNR")]
		public string? GruendeAblehnungAbsenderNummer
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Gruende_Ablehnung_ZSNR")]
		public string? GruendeAblehnungZahlstellenNummer
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Bescheinigung_PDF")]
		public List<string>? BescheinigungPdf
		{
			get;
			set;
		}
	}

	[System.Serializable()]
	public class AngabenArbeitgeber
	{
		/// <summary>
		/// The three identifiers of the original report are kept as text.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Datensatz_ID_Ursprungsmeldung")]
		public string? DatensatzIdUrsprungsMeldung
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("AZVU_Ursprungsmeldung")]
		public string? AktenzeichenVerursacherUrsprungsmeldung
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Betriebsnummer_VU")]
		public string? BnrVerursacher
		{
			get;
			set;
		}
	}

	[System.Serializable()]
	public class Dateifehler
	{
		[System.Xml.Serialization.XmlElement("Dateifolgenummer_Original")]
		public string? DateifolgenummerOriginal
		{
			get;
			set;
		}

		/// <summary>
		/// Fehlercode elements repeat directly under Dateifehler, each becoming one list entry.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Fehlercode")]
		public List<Fehlercode>? Fehlercodes
		{
			get;
			set;
		}
	}

	[System.Serializable()]
	public class Datensatzabweisung
	{
		[System.Xml.Serialization.XmlElement("Dateifolgenummer_Original")]
		public string? DateifolgenummerOriginal
		{
			get;
			set;
		}

		/// <summary>
		/// Each repeated Kernpruefung element becomes one entry, holding a record id and its error
		/// codes.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Kernpruefung")]
		public List<Kernpruefung>? Kernpruefung
		{
			get;
			set;
		}
	}

	[System.Serializable()]
	public class Fehlercode
	{
		[System.Xml.Serialization.XmlElement("Fehlernummer")]
		public string? Fehlernummer
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Fehlertext")]
		public string? Fehlertext
		{
			get;
			set;
		}
	}

	[System.Serializable()]
	public class Kernpruefung
	{
		[System.Xml.Serialization.XmlElement("Datensatz_ID")]
		public string? DatensatzId
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElement("Fehlercode")]
		public List<Fehlercode>? Fehlercodes
		{
			get;
			set;
		}
	}


	[System.Serializable()]
	public class ParserFehler
	{
		/// <summary>
		/// Carries only the text of the Fehlertext_Parser element.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Fehlertext_Parser")]
		public string? Fehlertext
		{
			get;
			set;
		}
	}

	[System.Serializable()]
	public class A1Rueckmeldung
	{
		/// <summary>
		/// The same element name A1_Ablehnung is mapped three times, and the serializer chooses the
		/// class by namespace, so a 1.1 element becomes Ablehnung11. The empty subclasses give each
		/// namespace its own type, which XmlSerializer needs when one member carries several
		/// XmlElement attributes without a choice identifier. All entries sit in one
		/// List&lt;Ablehnung&gt;, so the runtime type shows the version.
		/// </summary>
		[System.Xml.Serialization.XmlElement(Type = typeof(Ablehnung), ElementName = "A1_Ablehnung", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/A1_Ablehnung/1.0")]
		[System.Xml.Serialization.XmlElement(Type = typeof(Ablehnung11), ElementName = "A1_Ablehnung", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/A1_Ablehnung/1.1")]
		[System.Xml.Serialization.XmlElement(Type = typeof(Ablehnung12), ElementName = "A1_Ablehnung", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/A1_Ablehnung/1.2")]
		public List<Ablehnung> Ablehnung
		{
			get;
			set;
		}

		/// <summary>
		/// The same scheme for A1_Bewilligung: 1.0 reads into Bewilligung, 1.1 into Bewilligung11
		/// and 1.2 into Bewilligung12, all held in one list.
		/// </summary>
		[System.Xml.Serialization.XmlElement(Type = typeof(Bewilligung), ElementName = "A1_Bewilligung", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/A1_Bewilligung/1.0")]
		[System.Xml.Serialization.XmlElement(Type = typeof(Bewilligung11), ElementName = "A1_Bewilligung", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/A1_Bewilligung/1.1")]
		[System.Xml.Serialization.XmlElement(Type = typeof(Bewilligung12), ElementName = "A1_Bewilligung", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/A1_Bewilligung/1.2")]
		public List<Bewilligung> Bewilligung
		{
			get;
			set;
		}
	}

	[System.Serializable()]
	public class RueckmeldungenNummernvergabe
	{
		/// <summary>
		/// Here each element name has a single namespace and maps to the base class directly;
		/// repeated elements are kept in document order.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("Ablehnung", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/Zahlstellennummer_Ablehnung/1.0")]
		public List<Ablehnung> Ablehnung
		{
			get;
			set;
		}

		[System.Xml.Serialization.XmlElementAttribute("Bewilligung", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/Zahlstellennummer_Bewilligung/1.0")]
		public List<Bewilligung> Bewilligung
		{
			get;
			set;
		}
	}
}
