using System;
using System.Collections.Generic;

using System.Xml.Serialization;

using System.IO;

using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.KonfigurationBase;

namespace SOLRATIA.dakota.Stammdaten
{
	/// <summary>
	/// Konfigurationsdatei-Inhalt für Email.ini
	/// </summary>
	public class Email : KonfigurationBase.KonfigurationBase
	{
		#region Konstruktoren

		/// <summary>
		/// Constructor
		/// </summary>
		public Email(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper) : base(getSystemVerzeichnis, helper)
		{
			// Entries are only added, never cleared, so calling GetConfiguration twice lists each
			// client twice.
			NichtUnterstuetzteEmailClients = new List<string>();
		}

		#endregion Konstruktoren

		#region protected Methoden

		/// <summary>
		/// Gibt den defaultwert für den eintrag zurück
		/// </summary>
		/// <returns></returns>
		protected override string GetDefaultConfigFileName()
		{
			return Path.Combine(SystemVerzeichnis, "Email.ini");
		}

		#endregion

		#region Measthoden

		/// <summary>
		/// Einlesen der in der übegebenen Datei enthaltenen Konfigurationseinstellungen.
		/// </summary>
		/// <param name="datei">Vollständige Pfadangabe der einzulesenden Datei.
		/// Falls kein Pfad angegeben wurde, wird die Datei im <see cref="IGetSystemVerzeichnis.ConfigDir" /> gelesen.
		/// Wenn der Dateiname nicht angegeben ist, wird mit <see cref="GetDefaultConfigFileName "/> der Standard-Dateiname ermittelt.</param>
		/// <param name="err">Rückgabe von Fehlermeldungen</param>
		/// <returns>true wenn es funktioniert hat.</returns>
		public bool GetConfiguration(string datei, out String err)
		{
			if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Read, out string tmpDateiname, out err))
			{
				return false;
			}

			Konfigurationsdatei = tmpDateiname;

			try
			{
				// Each key under NOTSUPPORTED is read in turn, and its value, not the key name, is
				// what gets stored.
				List<string> emailClients = GetAllChildrenFromParent(Konfigurationsdatei, "NOTSUPPORTED", out err);
				if (!err.IsEmpty())
				{
					throw new Common.Exceptions.ConfigReadException(err);
				}


				foreach (string key in emailClients)
				{
					// If a value read fails partway, the values added before the failure stay in
					// the list even though false is returned.
					string value = ReadValueOrThrow<string>(Konfigurationsdatei, "NOTSUPPORTED", key);
					NichtUnterstuetzteEmailClients.Add(value);
				}
			}
			catch (Common.Exceptions.ConfigReadException ex)
			{
				err = $"Fehler beim Lesen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
				return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Read);
			}

			return true;
		}
		#endregion Methoden

		#region Eigenschaften

		public List<String> NichtUnterstuetzteEmailClients { get; }

		#endregion Eigenschaften
	}
}
