using System;
using System.Xml.Serialization;

namespace Solratia.dakota
{

	/// <summary>
	/// Vorlaufsatz des KV/PKV Datensatzes
	/// </summary>
	[Serializable]
	public class KvKpPkvVorlaufsatz : ICloneable
	{
		/// <summary>
		/// KP_Verfahren (Wert: "KP")
		/// </summary>
		[XmlElement("KP_Verfahren")]
		public string VerfahrensMerkmal { get; set; }

		/// <summary>
		/// BNR des Absenders
		/// </summary>
		[XmlElement("BBNR_Absender")]
		public string AbsenderBnr { get; set; }

		/// <summary>
		/// BNR des Empfaengers
		/// </summary>
		[XmlElement("BBNR_Empfaenger")]
		public string EmpfaengerBnr { get; set; }

		/// <summary>
		/// Erstellungsdatum
		/// </summary>
		[XmlElement("Erstelldatum")]
		public string Erstellungsdatum { get; set; }

		/// <summary>
		/// Erstellungszeit
		/// </summary>
		[XmlElement("Erstellzeit")]
		public string Erstellzeit { get; set; }

		/// <summary>
		/// Dateinummer
		/// </summary>
		[XmlElement("Dateinummer")]
		public string Dateifolgenummer { get; set; }

		/// <summary>
		/// Shallow Copy erstellen
		/// </summary>
		public object Clone()
		{
			// All properties are immutable strings, so this shallow copy behaves like an
			// independent one: setting a field on the copy leaves the original unchanged. A
			// mutable reference-type member added later would be shared between both. Callers must
			// cast the result.
			return MemberwiseClone();
		}
	}
}
