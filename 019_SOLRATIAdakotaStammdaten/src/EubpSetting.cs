/*
 * Reads an INI file of euBP settings for the AG variant. Each section becomes an
 * EubpSettingEintrag with a Kennung, a Version, several integer ranges given as Von/Bis pairs, and
 * an optional Aktenzeichen range. GetConfiguration resolves the file through the base class and
 * lists the section names with GetAllParents. For each section it calls GetSettingEntry to read
 * the keys and IsValid to check the ranges, and only entries that pass are added. The first read
 * or validation failure ends the load through FailWithConfigError and returns false.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

using System.IO;
using SOLRATIA.dakota.Extensions;

namespace SOLRATIA.dakota.Stammdaten
{
	using SOLRATIA.dakota.Helper;
	using SOLRATIA.dakota.KonfigurationBase;

	/// <summary>
	/// Konfigurationsdatei-Inhalt für euBPSetting.ini
	/// </summary>
	public class EubpSetting : KonfigurationBase
	{
		#region Konstruktoren

		/// <summary>
		/// constructor
		/// </summary>
		public EubpSetting(IGetSystemVerzeichnis getSystemVerzeichnis, Helper helper) : base(getSystemVerzeichnis, helper)
		{
			// Settings has no setter, so this one list instance lives as long as the object, and
			// GetConfiguration refills it in place rather than replacing it.
			Settings = new List<EubpSettingEintrag>();
		}
		#endregion Konstruktoren

		#region Eigenschaften

		/// <summary>
		/// Stellt die Einträge der Ini-Datei zur Verfügung.
		/// </summary>
		public List<EubpSettingEintrag> Settings { get; }

		#endregion

		#region protected Methoden

		/// <summary>
		/// Gibt den defaultwert für den eintrag zurück
		/// </summary>
		/// <returns></returns>
		protected override string GetDefaultConfigFileName()
		{
			// The default file name is resolved under SystemVerzeichnis.
			return Path.Combine(SystemVerzeichnis, "euBPSetting.ini");
		}
		#endregion Protected Methoden

		#region public Methoden

		/// <summary>
		/// Einlesen der in der übegebenen Datei enthaltenen Konfigurationseinstellungen.
		/// </summary>
		/// <param name="datei">Vollständige Pfadangabe der einzulesenden Datei.
		/// Falls kein Pfad angegeben wurde, wird die Datei im <see cref="IGetSystemVerzeichnis.ConfigDir" /> gelesen.
		/// Wenn der Dateiname nicht angegeben ist, wird mit <see cref="GetDefaultConfigFileName "/> der Standard-Dateiname ermittelt.</param>
		/// <param name="err">Rückgabe von Fehlermeldungen</param>
		/// <returns>true wenn es funktioniert hat.</returns>
		public bool GetConfiguration(string datei, out string err)
		{
			err = string.Empty;

			// Only the AG variant reads this file. Other variants report success and leave
			// Settings empty.
			if (GetSystemVerzeichnis.Variante.VarianteTyp != Variante.DakotaVariante.AG)
			{
				return true;
			}

			// Any failure from SetConfigurationFile returns false with its err, so a missing file
			// is not treated as optional here.
			if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Read, out string tmpDateiname, out err))
			{
				return false;
			}

			// The resolved path is stored so that the later reads and error messages all refer to
			// the same file.
			Konfigurationsdatei = tmpDateiname;
			// Each section name is one entry. A file with no sections skips the loop and gives a
			// successful load with an empty Settings list.
			List<string> eubpSettingEintraege = GetAllParents(Konfigurationsdatei, out err);
			if (!err.IsEmpty())
			{
				return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Read);
			}
			// Settings is cleared only after the section list was read, so a failure before this
			// point keeps the previous entries. A failure inside the loop leaves the entries
			// already added for earlier sections.
			Settings.Clear();

			foreach (string section in eubpSettingEintraege)
			{
				// GetSettingEntry reports read errors through err instead of throwing, so err must
				// be checked before the entry is validated.
				EubpSettingEintrag setting = GetSettingEntry(Konfigurationsdatei, section, out err);
				if (!err.IsEmpty())
				{
					return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Read);
				}
				// Sections are validated in file order, and the first invalid one aborts the whole
				// load.
				if (!IsValid(setting, out err))
				{
					return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Read);
				}
				Settings.Add(setting);
			}
			return true;
		}

		#endregion

		#region private Methoden

		/// <summary>
		/// Liest einen Eintrag aus dem angegebenen Abschnitt der Ini-Datei.
		/// </summary>
		/// <param name="datei">Datei mit den Daten</param>
		/// <param name="section">Abschnitt in der Ini-Datei</param>
		/// <param name="err">Rückgabe Fehlermeldungen</param>
		private EubpSettingEintrag GetSettingEntry(string datei, string section, out string err)
		{
			err = string.Empty;
			// The entry is created before the try, so a partly filled entry is still returned when
			// a read fails. The caller discards it because err is set.
			EubpSettingEintrag settingEintrag = new EubpSettingEintrag();
			try
			{
				// A ConfigReadException from any of these reads stops filling at that key, and the
				// catch below turns it into err. Fields after the failing key keep their defaults.
				settingEintrag.Kennung = ReadValueOrThrow<string>(datei, section, "Kennung");
				settingEintrag.KennungVon = ReadValueOrThrow<int>(datei, section, "KennungVon");
				settingEintrag.KennungBis = ReadValueOrThrow<int>(datei, section, "KennungBis");
				settingEintrag.Version = ReadValueOrThrow<string>(datei, section, "Version");
				settingEintrag.VersionVon = ReadValueOrThrow<int>(datei, section, "VersionVon");
				settingEintrag.VersionBis = ReadValueOrThrow<int>(datei, section, "VersionBis");
				settingEintrag.VerursacherVon = ReadValueOrThrow<int>(datei, section, "VerursacherVon");
				settingEintrag.VerursacherBis = ReadValueOrThrow<int>(datei, section, "VerursacherBis");
				settingEintrag.SendungsKomplettVon = ReadValueOrThrow<int>(datei, section, "SendungsKomplettVon");
				settingEintrag.SendungsKomplettBis = ReadValueOrThrow<int>(datei, section, "SendungsKomplettBis");
				settingEintrag.StornierungVon = ReadValueOrThrow<int>(datei, section, "StornierungVon");
				settingEintrag.StornierungBis = ReadValueOrThrow<int>(datei, section, "StornierungBis");
				settingEintrag.SchnittstelleVon = ReadValueOrThrow<int>(datei, section, "SchnittstelleVon");
				settingEintrag.SchnittstelleBis = ReadValueOrThrow<int>(datei, section, "SchnittstelleBis");
				// The Aktenzeichen pair is optional. It is read as a string, and blank or
				// non-numeric text gives null rather than an error, e.g. "" gives null, "abc"
				// gives null and "5" gives 5.
				string value = ReadValueOrThrow<string>(datei, section, "AktenzeichenVon");
				if (!string.IsNullOrWhiteSpace(value) && int.TryParse(value, out int parsedValue))
				{
					settingEintrag.AktenzeichenVon = parsedValue;
				}
				else
				{
					settingEintrag.AktenzeichenVon = null;
				}
				value = ReadValueOrThrow<string>(datei, section, "AktenzeichenBis");
				if (!string.IsNullOrWhiteSpace(value) && int.TryParse(value, out parsedValue))
				{
					settingEintrag.AktenzeichenBis = parsedValue;
				}
				else
				{
					settingEintrag.AktenzeichenBis = null;
				}
			}
			catch (Common.Exceptions.ConfigReadException ex)
			{
				err = $"Fehler beim Lesen der Konfigurationsdatei \"{datei}\"! {ex}";
			}

			return settingEintrag;
		}

		/// <summary>
		/// Prüft den euBPSetting Eintrag auf Korrektheit
		/// </summary>
		/// <param name="setting"> der einzelne euBPSetting Eintrag</param>
		/// <param name="err">Fehler wenn es nicht funktioniert</param>
		/// <returns></returns>
		private bool IsValid(EubpSettingEintrag setting, out string err)
		{
			err = string.Empty;

			// Each range must start at 1 or higher and satisfy Von <= Bis. For example, 1..1
			// passes but 3..2 fails.
			if (setting.KennungVon < 1)
			{
				err = $"Der Wert {setting.KennungVon} für KennungVon ist nicht zulässig.";
				return false;
			}
			if (setting.KennungVon > setting.KennungBis)
			{
				err = $"KennungVon {setting.KennungVon} darf nicht größer sein als KennungBis {setting.KennungBis}.";
				return false;
			}
			// The blank Kennung check comes after the Kennung range checks, so a bad range is
			// reported first.
			if (string.IsNullOrWhiteSpace(setting.Kennung))
			{
				err = $"Der Wert für Kennung darf nicht leer sein.";
				return false;
			}

			if (setting.VersionVon < 1)
			{
				err = $"Der Wert {setting.VersionVon} für VersionVon ist nicht zulässig.";
				return false;
			}
			if (setting.VersionVon > setting.VersionBis)
			{
				err = $"VersionVon {setting.VersionVon} darf nicht größer sein als VersionBis {setting.VersionBis}.";
				return false;
			}
			if (string.IsNullOrWhiteSpace(setting.Version))
			{
				err = $"Der Wert für Version darf nicht leer sein.";
				return false;
			}

			if (setting.VerursacherVon < 1)
			{
				err = $"Der Wert {setting.VerursacherVon} für VerursacherVon ist nicht zulässig.";
				return false;
			}
			if (setting.VerursacherVon > setting.VerursacherBis)
			{
				err = $"VerursacherVon {setting.VerursacherVon} darf nicht größer sein als VerursacherBis {setting.VerursacherBis}.";
				return false;
			}

			if (setting.SendungsKomplettVon < 1)
			{
				err = $"Der Wert {setting.SendungsKomplettVon} für SendungsKomplettVon ist nicht zulässig.";
				return false;
			}
			if (setting.SendungsKomplettVon > setting.SendungsKomplettBis)
			{
				err = $"SendungsKomplettVon {setting.SendungsKomplettVon} darf nicht größer sein als SendungsKomplettBis {setting.SendungsKomplettBis}.";
				return false;
			}

			if (setting.StornierungVon < 1)
			{
				err = $"Der Wert {setting.StornierungVon} für StornierungVon ist nicht zulässig.";
				return false;
			}
			if (setting.StornierungVon > setting.StornierungBis)
			{
				err = $"StornierungVon {setting.StornierungVon} darf nicht größer sein als StornierungBis {setting.StornierungBis}.";
				return false;
			}
			if (setting.SchnittstelleVon < 1)
			{
				err = $"Der Wert {setting.SchnittstelleVon} für SchnittstelleVon ist nicht zulässig.";
				return false;
			}
			if (setting.SchnittstelleVon > setting.SchnittstelleBis)
			{
				err = $"SchnittstelleVon {setting.SchnittstelleVon} darf nicht größer sein als SchnittstelleBis {setting.SchnittstelleBis}.";
				return false;
			}
			// The Aktenzeichen checks run only when AktenzeichenVon is present. When Von is null,
			// a Bis of any value, e.g. 0, passes unchecked.
			if (setting.AktenzeichenVon != null && setting.AktenzeichenVon < 1)
			{
				err = $"Der Wert {setting.AktenzeichenVon} für AktenzeichenVon ist nicht zulässig.";
				return false;

			}
			// A Von without a Bis is rejected, e.g. AktenzeichenVon=3 with AktenzeichenBis blank.
			if (setting.AktenzeichenVon != null && setting.AktenzeichenBis == null)
			{
				err = $"Wenn AktenzeichenVon angegeben wird, muss auch AktenzeichenBis angegeben werden.";
				return false;
			}
			// When both bounds are present they must be ordered, e.g. 2..5 passes and 5..2 fails.
			if (setting.AktenzeichenVon != null && setting.AktenzeichenBis != null && setting.AktenzeichenVon > setting.AktenzeichenBis)
			{
				err = $"AktenzeichenVon {setting.AktenzeichenVon} darf nicht größer sein als AktenzeichenBis {setting.AktenzeichenBis}.";
				return false;
			}
			return true;
		}
		#endregion
	}

	/// <summary>
	/// Eintrag in der euBPSetting Ini-Datei.
	/// </summary>
	public class EubpSettingEintrag
	{
		/// <summary>
		/// Strings start empty rather than null. Integer fields start at 0, which IsValid rejects
		/// for every required Von value.
		/// </summary>
		public string Kennung { get; set; } = string.Empty;

		public int KennungVon { get; set; }

		public int KennungBis { get; set; }

		public string Version { get; set; } = string.Empty;

		public int VersionVon { get; set; }

		public int VersionBis { get; set; }

		public int VerursacherVon { get; set; }

		public int VerursacherBis { get; set; }

		public int SendungsKomplettVon { get; set; }

		public int SendungsKomplettBis { get; set; }

		public int StornierungVon { get; set; }

		public int StornierungBis { get; set; }

		public int SchnittstelleVon { get; set; }

		public int SchnittstelleBis { get; set; }

		/// <summary>
		/// Null means the section gave no usable number for this bound.
		/// </summary>
		public int? AktenzeichenVon { get; set; }

		public int? AktenzeichenBis { get; set; }
	}
}
