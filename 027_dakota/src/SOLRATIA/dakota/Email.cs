using System.Collections.Generic;
using System.IO;

namespace Solratia.dakota
{
	/// <summary>
	/// Konfigurationsdatei "Email.???" einlesen
	/// </summary>
	public class Email : KonfigurationBase
	{
		/// <summary>Property für eine Instanz der Klasse <see cref="Konfiguration">Konfiguration</see></summary>
		private readonly Konfiguration konfiguration;

		/// <summary>
		/// Property für den konstruierten Dateinamen
		/// </summary>
		private string konfigurationsdatei;

		/// <summary>
		/// Initialisiert eine neue Instanz der Klasse <see cref="Email"/>.
		/// </summary>
		/// <param name="konfiguration"></param>
		public Email(Konfiguration konfiguration)
		{
			this.konfiguration = konfiguration;
			this.NichtUnterstuetzteEmailClients = new List<string>();
		}

		/// <summary>
		/// Liste der nicht unterstützten E-Mail-Clients
		/// </summary>
		public List<string> NichtUnterstuetzteEmailClients { get; }

		/// <summary>
		/// Property für den konstruierten Dateinamen
		/// </summary>
		private string Konfigurationsdatei
		{
			// With no file chosen the default pattern "Email.???" in the system directory is
			// offered.
			get { return string.IsNullOrWhiteSpace(this.konfigurationsdatei) ? Path.Combine(this.konfiguration.SystemVerzeichnis, "Email.???") : this.konfigurationsdatei; }
			set { this.konfigurationsdatei = value; }
		}

		/// <summary>
		/// Lesen der nicht unterstützten E-Mail-Clients
		/// </summary>
		/// <param name="datei">Dateiname</param>
		/// <param name="err">Rückmeldung bei Fehler</param>
		/// <returns></returns>
		public bool GetNichtUnterstuetzteEmailClients(string datei, out string err)
		{
			if (!this.SetConfigurationFile(this.konfiguration, datei, this.Konfigurationsdatei, Konfiguration.AccessType.Lesen, out var tmpKonfigurationsdatei, out err))
			{
				return false;
			}
			
			this.Konfigurationsdatei = tmpKonfigurationsdatei;

			// Section 'NOTSUPPORTED' einlesen
			var notSupportedValues = this.konfiguration.GetAllChildrenFromParent(this.Konfigurationsdatei, "NOTSUPPORTED", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
				return false;
			}
			foreach (var untersuetzteEmail in notSupportedValues)
			{
				var value = this.konfiguration.LeseWert(this.Konfigurationsdatei, "NOTSUPPORTED", untersuetzteEmail, out err);
				if (!string.IsNullOrWhiteSpace(err))
				{
					err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
					return false;
				}
				
				// Values are appended without clearing, so repeated calls duplicate the entries;
				// the key names themselves are not kept.
				this.NichtUnterstuetzteEmailClients.Add(value);
			}
			return true;
		}
	}
}
