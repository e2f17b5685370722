using System;
using System.Xml.Serialization;

namespace Solratia.dakota
{

	/// <summary>
	/// Vorlaufsatz des Datensatzes
	/// </summary>
	[Serializable]
	public class Vorlaufsatz : ICloneable
	{
		/// <summary>
		/// Verfahrensmerkmal
		/// </summary>
		[XmlElement("Verfahrensmerkmal")]
		public string VerfahrensMerkmal { get; set; }

		/// <summary>
		/// BNR des Absenders
		/// </summary>
		[XmlElement("Absendernummer")]
		public string AbsenderBnr { get; set; }

		/// <summary>
		/// BNR des Empfaengers
		/// </summary>
		[XmlElement("Empfaengernummer")]
		public string EmpfaengerBnr { get; set; }

		/// <summary>
		/// Erstellungsdatum
		/// </summary>
		[XmlElement("Datum_Erstellung")]
		public string Erstellungsdatum { get; set; }

		/// <summary>
		/// Dateifolgenummer
		/// </summary>
		[XmlElement("Dateifolgenummer")]
		public string Dateifolgenummer { get; set; }

		/// <summary>
		/// Shallow Copy erstellen
		/// </summary>
		public object Clone()
		{
			// Every member is a string, so MemberwiseClone gives a copy whose fields can be
			// reassigned without touching the source record. This stops holding once a mutable
			// reference-type member is added. The result needs a cast.
			return MemberwiseClone();
		}
	}
}
