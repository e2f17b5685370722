using System;
using System.Xml.Serialization;

namespace Solratia.dakota
{

	/// <summary>
	///	KV/PKV-Standard KP-Meldungen
	///	Nutzdatensatz mit den Datensatzbeschreibungen:
	/// Vorlaufsatz
	/// KP-Anmeldung KP-Ummeldung KP-Abmeldung KP-Änderung
	/// </summary>
	[XmlRootAttribute("DSPKV_Daten", Namespace = "http://www.aok-systems.de/xml-schema/kv-kp-pkv-standard_V01.00", IsNullable = false)]
	[Serializable]
	public class KvKpPkv
	{
		/// <summary>
		/// Vorlaufsatz
		/// </summary>
		[XmlElement("Vorlaufsatz")]
		public KvKpPkvVorlaufsatz Vorlaufsatz { get; set; }
	}
}
