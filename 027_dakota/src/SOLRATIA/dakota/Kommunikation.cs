using System;
using System.Collections.Generic;
using System.IO;

namespace Solratia.dakota
{
	/// <summary>
	/// Url-Configuration
	/// </summary>
	public class Url
	{
		/// <summary>
		///URI oder IP-Adresse.
		/// </summary>
		public string URI { get; set; }

		/// <summary>
		///Portnummer
		/// </summary>
		public int Port { get; set; }

		/// <summary>
		/// "J" verwendet SSL, "N" verwendet kein SSL
		/// </summary>
		public bool SSL { get; set; }

		/// <summary>
		/// TimeOut in Millisekunden
		/// </summary>
		public int TimeOut { get; set; }
	}

	/// <summary>
	///  VerfahrensEinstellungen
	/// </summary>
	public class VerfahrensEinstellung
	{
		/// <summary>
		/// Kürzel des Verfahrens
		/// </summary>
		public string VerfahrensKuerzel { get; set; }

		/// <summary>
		/// Referenz auf ExtraKommunikation
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// ExtraServer-Typ
		/// </summary>
		public DakotaConstant.Extra.ExtraServerType ExtraServer { get; set; }

		/// <summary>
		/// ExtraKommunikation "ja/nein"
		/// </summary>
		public bool Senden { get; set; }

		/// <summary>
		/// Statusabfrage "ja/nein"
		/// </summary>
		public bool Statusabfrage { get; set; }

		/// <summary>
		/// Quittung "ja/nein"
		/// </summary>
		public bool Quittung { get; set; }

		/// <summary>
		/// Methode zum Sortieren der Liste nach Id und VerfahrensKuerzel
		/// </summary>
		internal class VerfahrensComparer : IComparer<VerfahrensEinstellung>
		{
			/// <summary>
			/// Compare Methode
			/// </summary>
			/// <param name="x"></param>
			/// <param name="y"></param>
			/// <returns></returns>
			public int Compare(VerfahrensEinstellung x, VerfahrensEinstellung y)
			{
				// Null sorts before any instance, and two nulls are equal.
				if(x == null && y == null)
				{
					return 0;
				}

				if (x == null)
				{
					return -1;
				}

				if (y == null)
				{
					return 1;
				}

				// Wenn 'VerfahrensKuerzel' in beiden Objekten das Gleiche ist, dann Vergleich nur nach 'Id
				if (string.Compare(x.VerfahrensKuerzel, y.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase) == 0)
				{
					// The order is by procedure abbreviation first and by Id within the same
					// abbreviation, both without regard to case.
					return string.Compare(x.Id, y.Id, StringComparison.OrdinalIgnoreCase);
				}
				// Sonst Vergleich nach 'VerfahrensKuerzel'
				return string.Compare(x.VerfahrensKuerzel, y.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase);
			}
		}
	}

	/// <summary>
	/// Konfigurationsdatei "Kommunikation.???" einlesen
	/// </summary>
	public class ExtraKommunikation
	{
		/// <summary>
		/// Initialisiert eine neue Instanz der Klasse <see cref="ExtraKommunikation"/>.
		/// </summary>
		public ExtraKommunikation()
		{
			this.Meldung = new Url();
			this.Statusabfrage = new Url();
			this.Quittung = new Url();
		}

		/// <summary>
		/// ExtraServer-Typ
		/// </summary>
		public DakotaConstant.Extra.ExtraServerType ExtraServer { get; set; }

		/// <summary>
		/// Section oder Referenz auf ExtraKommunikation
		/// </summary>
		public string Id { get; set; }


		/// <summary>
		/// URI für 'Art 69b'
		/// </summary>
		public Url Meldung { get; }


		/// <summary>
		/// URI für die Statusabfrage
		/// </summary>
		public Url Statusabfrage { get; }


		/// <summary>
		/// URI für die Quittung
		/// </summary>
		public Url Quittung { get; }
	}

	/// <summary>
	/// Liefert die im ZIP-File enthaltene Datei(en)
	/// </summary>
	public class rvBeaDataType
	{
		/// <summary>
		/// Typ der BEA-Version
		/// </summary>
		public string Type { get; set; }

		/// <summary>
		/// Regex-Expression für Ermittlung des Dateinamens in der ZIP-Datei
		/// </summary>
		public string Expression { get; set; }
	}
}
