using System;
using System.Xml.Serialization;

namespace Solratia.dakota
{

	/// <summary>
	/// KEK-Datensatz Variante "O" (wenn StrukturMeldung gefüllt)
	/// </summary>
	[Serializable]
	public class KekVosz
	{
		/// <summary>
		/// Verfahrensmerkmal (Wert: "OSZ")
		/// </summary>
		[XmlElement("vfmm")]
		public string VerfahrensMerkmal { get; set; }

		/// <summary>
		/// Absender-BNR
		/// </summary>
		[XmlElement("bbnrab")]
		public string AbsenderBnr { get; set; }

		/// <summary>
		/// Empfänger-BNR
		/// </summary>
		[XmlElement("bbnrep")]
		public string EmpfaengerBnr { get; set; }
			
		/// <summary>
		/// Erstellungsdatum
		/// </summary>
		[XmlElement("ed")]
		public string Erstellungsdatum { get; set; }

		/// <summary>
		/// Dateifolgenummer
		/// </summary>
		[XmlElement("dtnr")]
		public string Dateifolgenummer { get; set; }
			
		/// <summary>
		/// Feld 107-A --> Hauptverwaltung des Versenders
		/// </summary>
		[XmlElement("naab")]
		public string NameAbsender { get; set; }

		/// <summary>
		/// Versionsnummer (optional)
		/// </summary>
		[XmlElement("vernr")]
		public string Versionsnummer { get; set; }
		
	}
}
