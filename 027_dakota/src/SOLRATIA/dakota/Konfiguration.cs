using System.Collections.Generic;
using System.IO;
using System.Linq;
using NLog;

namespace Solratia.dakota
{
	/// <summary>
	/// Klasse zum Lesen der Werte aus der Konfigurationsdatei dakota.Konfig*.
	/// *.ini oder *.xml
	/// </summary>
	public class Konfiguration : KonfigurationCore
	{
		/// <summary>
		/// Cache of parsed INI files by full path, compared case-insensitively; created lazily by
		/// the first read or write and kept for the lifetime of the instance.
		/// </summary>
		private Dictionary<string, IniFileLight> dateien;

		/// <summary>
		/// The "???" extension is a placeholder that later becomes ".ini" or ".xml"; the order
		/// matters because the first entry whose name ends the given file name decides the type.
		/// </summary>
		private readonly List<KonfigurationsDatei> konfigurationsDateien = new List<KonfigurationsDatei>
		{
			new KonfigurationsDatei("Annahmest.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("Auf.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("ClientSetup.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("Default.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("Email.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("euBPSetting.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("eXTra.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("Konfig.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("GKVCode.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("KuServerAg.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("KuServerLe.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("Lizenz.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("OSTCAG.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("OSTCErr.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("OSTCLE.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("Provider.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("Proxy.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("Sicherung.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("Synchron.xml", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("SPRLSTAG.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("SPRLSTLE.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("SystemClient.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("Stamm.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("UpdateServer.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("Verfahren.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("Zert.???", KonfigurationsTyp.Ini),
			new KonfigurationsDatei("Zertifikat.???", KonfigurationsTyp.Ini),
		};

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="logger">NLogger</param>
		/// <param name="getSystemVerzeichnis">Interface-Lesen des Systemverzeichnis</param>
		/// <param name="dakotaVariante">dakota-Programmvariante</param>
		public Konfiguration(Logger logger, IGetSystemVerzeichnis getSystemVerzeichnis, Variante.DakotaVariante dakotaVariante) : base(getSystemVerzeichnis)
		{
			DakotaVariante = dakotaVariante;
			InstallationsTyp = getSystemVerzeichnis.InstallationsTyp();
			this.logger = logger;
		}

		/// <summary>
		/// Dateinamensprüfung für Konfigurationsdateien.
		/// </summary>
		/// <param name="file">Dateiname</param>
		/// <param name="fileName">gültiger Dateiname ermittelt aus File</param>
		/// <param name="err">Rückgabe mit Fehlertext.</param>
		private static bool PfadnamenDerKonfigurationsdateiZulaessig(string file, out string fileName, out string err)
		{
			fileName = string.Empty;
			err = string.Empty;

			// Fewer than 5 characters cannot hold a name plus a four-character extension, which
			// ErmittleKonfigurationsTyp cuts off with Substring.
			if (string.IsNullOrWhiteSpace(file) || file.Length < 5)
			{
				err = "Die Konfigurationsdatei wurde nicht angegeben!";
				return false;
			}

			fileName = Path.GetFileName(file);
			if (string.IsNullOrWhiteSpace(fileName))
			{
				err = "Die Konfigurationsdatei enthält keinen Dateinamen!";
				return false;
			}

			return true;
		}

		/// <summary>
		/// Liefert den Konfigurationstyp für die uebergebene Datei
		/// </summary>
		/// <param name="fileName">Konfigurationsdatei</param>
		/// <returns>Konfigurationstyp</returns>
		private KonfigurationsTyp ErmittleKonfigurationsTyp(string fileName)
		{
			// Assumes at least four characters; names shorter than that throw
			// ArgumentOutOfRangeException, which the length check in
			// PfadnamenDerKonfigurationsdateiZulaessig prevents for public callers.
			string ext = fileName.Substring(fileName.Length - 4);
			KonfigurationsTyp konfigurationsTyp = KonfigurationsTyp.Unbekannt;

			if (string.Compare(ext, ".ini", System.StringComparison.OrdinalIgnoreCase) == 0)
			{
				konfigurationsTyp = KonfigurationsTyp.Ini;
			}
			else if (string.Compare(ext, ".xml", System.StringComparison.OrdinalIgnoreCase) == 0)
			{
				konfigurationsTyp = KonfigurationsTyp.Xml;
			}

			// is not fully qualified
			if (konfigurationsTyp != KonfigurationsTyp.Unbekannt)
			{
				return konfigurationsTyp;
			}

			// The first filter tests only ext, not the list entry, so every entry passes when the
			// extension is ".???" and none otherwise; e.g. "C:\x\Konfig.???" matches the entry
			// "Konfig.???" and yields Ini.
			var possibles = konfigurationsDateien
				.Where(konfigurationsDatei => string.Compare(ext, ".???", System.StringComparison.OrdinalIgnoreCase) == 0)
				.Where(konfigurationsDatei => fileName.EndsWith(konfigurationsDatei.Datei, System.StringComparison.OrdinalIgnoreCase))
				.ToList();

			// With no match the type stays Unbekannt, which the callers report as not implemented.
			if (possibles.Count > 0) konfigurationsTyp = possibles[0].Source;

			return konfigurationsTyp;
		}

		/// <summary>
		/// Prüft die Existens der Konfigurationsdatei und korrigiert ggf. den Pfad.
		/// </summary>
		/// <param name="file">Konfigurationsdatei</param> (inklusiv Pfad, Pfad aus ref)
		/// <param name="zugriff">Lesen oder Schreiben aus einer Datei.</param>
		/// <returns>true when param zugriff = schreiben oder die Datei exitisert</returns>
		public bool KonfigurationsdateiExistiert(ref string file, AccessType zugriff)
		{
			string curFile = file;

			// The last four characters are replaced by the resolved extension, so "Stamm.???"
			// becomes "Stamm.ini" and is written back to the caller through ref.
			switch (ErmittleKonfigurationsTyp(file))
			{
				case KonfigurationsTyp.Ini:
					curFile = file.Substring(0, file.Length - 4) + ".ini";
					file = curFile;
					break;
				case KonfigurationsTyp.Xml:
					curFile = file.Substring(0, file.Length - 4) + ".xml";
					file = curFile;
					break;
			}

			// For writing, a missing file counts as acceptable because saving creates it.
			return System.IO.File.Exists(curFile) || zugriff == AccessType.Schreiben;
		}
		#region public Hauptschnittstellenmethoden

		/// <summary>
		/// Schreibe einen Wert in eine Konfigurationsdatei.
		/// </summary>
		/// <param name="file">Konfigurationsdatei</param>
		/// <param name="section">Abschnitt in der Konfigurationsdatei</param>
		/// <param name="key">Schlüssel, für den der Wert gelesen werden soll</param>
		/// <param name="value">Schreibewert</param>
		/// <param name="err">Ggf. Fehlermeldung</param>
		public bool SchreibeWert(string file, string section, string key, string value, out string err)
		{
			if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out string fileName, out err))
			{
				return false;
			}

			var konfigurationsTyp = ErmittleKonfigurationsTyp(fileName);
			switch (konfigurationsTyp)
			{
				case KonfigurationsTyp.Ini:
					// The write goes to the cache first and is persisted immediately, so a failed
					// save leaves the new value in the cache but not on disk.
					string configFile = file.Replace(".???", ".ini");
					// The read-only flag is cleared before anything is changed, so a failure here
					// leaves both cache and file untouched.
					if (!Helper.LoescheSchreibschutz(configFile, out err))
					{
						return false;
					}

					if (!WriteIniFile(configFile, section, key, value, out err))
					{
						return false;
					}

					try
					{
						// WriteIniFile has just ensured an entry for configFile, so this lookup
						// cannot miss.
						dateien[configFile].Speichern(configFile);
					}
					catch (System.Exception e)
					{
						err = $"Der Wert des Schlüssels \"{key}\" aus Abschnitt \"{section}\" der Datei \"{configFile}\" kann nicht geschrieben werden! {e.Message}";
						return false;
					}
					break;
				case KonfigurationsTyp.Xml:
					configFile = file.Replace(".???", ".xml");
					if (!Helper.LoescheSchreibschutz(configFile, out err))
					{
						return false;
					}

					var getSetValueXml = new GetSetValueXml();
					if (!getSetValueXml.SetValue(configFile, section, key, value, out err))
					{
						return false;
					}

					break;
				default:
					err = $"Der Value-Writer für >{file}<, >{section}<, >{key}< ist nicht implementiert!";
					return false;
			}

			return true;
		}

		/// <summary>
		/// Schreibt einen Wert in den Zwischenspeicher einer Ini-Datei.
		/// </summary>
		/// <param name="file">Konfigurationsdatei</param>
		/// <param name="section">Abschnitt in der Konfigurationsdatei</param>
		/// <param name="key">Schlüssel, für den der Wert geschrieben werden soll</param>
		/// <param name="value">Schreibewert</param>
		/// <param name="err">Ggf. Fehlermeldung</param>
		private bool WriteIniFile(string file, string section, string key, string value, out string err)
		{
			err = string.Empty;

			// set dict if empty
			if (dateien == null)
			{
				dateien = new Dictionary<string, IniFileLight>(System.StringComparer.OrdinalIgnoreCase);
			}

			// A cached entry is dropped and reloaded when its file no longer exists on disk, so
			// writes after an external deletion start from a fresh object instead of stale
			// content.
			if (!dateien.ContainsKey(file) || !File.Exists(file))
			{
				// remove if not exists
				if (!File.Exists(file))
				{
					dateien.Remove(file);
				}

				// load ini-file
				IniFileLight iniDatei;
				try
				{
					iniDatei = new IniFileLight(file);
				}
				catch (System.Exception e)
				{
					err = $"Der Wert des Schlüssels \"{key}\" aus Abschnitt \"{section}\" der Datei \"{file}\" kann nicht geschrieben werden! {e.Message}";
					return false;
				}

				dateien.Add(file, iniDatei);
			}

			// add section
			if (!dateien[file].Sections.ContainsKey(section))
			{
				dateien[file].Sections.Add(section, new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase));
			}

			// add key and value
			if (!dateien[file].Sections[section].ContainsKey(key))
			{
				// Values are stored trimmed, and null stays null; the following assignment also
				// covers keys that already existed.
				dateien[file].Sections[section].Add(key, value?.Trim());
			}

			// set Value
			dateien[file].Sections[section][key] = value?.Trim();

			return true;
		}

		/// <summary>
		/// Schreibe einen Wert <see cref="bool"/> in eine Konfigurationsdatei.
		/// </summary>
		/// <param name="file">Konfigurationsdatei</param>
		/// <param name="section">Abschnitt in der Konfigurationsdatei</param>
		/// <param name="key">Schlüssel, für den der Wert gelesen werden soll</param>
		/// <param name="value">Schreibewert</param>
		/// <param name="err">Ggf. Fehlermeldung</param>
		public bool SchreibeWert(string file, string section, string key, bool value, out string err)
		{
			// Written as "True" or "False"; LeseWertBool reads either back case-insensitively.
			return SchreibeWert(file, section, key, value ? bool.TrueString : bool.FalseString, out err);
		}

		/// <summary>
		/// Schreibe einen Wert <see cref="int"/> in eine Konfigurationsdatei.
		/// </summary>
		/// <param name="file">Konfigurationsdatei</param>
		/// <param name="section">Abschnitt in der Konfigurationsdatei</param>
		/// <param name="key">Schlüssel, für den der Wert gelesen werden soll</param>
		/// <param name="value">Schreibewert</param>
		/// <param name="err">Ggf. Fehlermeldung</param>
		public bool SchreibeWert(string file, string section, string key, int value, out string err)
		{
			return SchreibeWert(file, section, key, string.Format(DakotaConstant.FormatProvider, "{0}", value), out err);
		}

		/// <summary>
		/// Schreibe einen Wert <see cref="System.DateTime"/> in eine Konfigurationsdatei.
		/// </summary>
		/// <param name="file">Konfigurationsdatei</param>
		/// <param name="section">Abschnitt in der Konfigurationsdatei</param>
		/// <param name="key">Schlüssel, für den der Wert gelesen werden soll</param>
		/// <param name="value">Schreibewert</param>
		/// <param name="err">Ggf. Fehlermeldung</param>
		public bool SchreibeWert(string file, string section, string key, System.DateTime? value, out string err)
		{
			// Null writes an empty string, which LeseWertDateTime reads back as null; e.g. 5 March
			// 2024 14:07:09 becomes "05.03.2024 14:07:09".
			return SchreibeWert(file, section, key, !value.HasValue ? string.Empty : string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", value), out err);
		}

		/// <summary>
		/// Löscht einen Wert in einer Konfigurationsdatei.
		/// </summary>
		/// <param name="file">Konfigurationsdatei</param>
		/// <param name="section">Abschnitt in der Konfigurationsdatei</param>
		/// <param name="key">Schlüssel, der aus der Konfigurationsdatei gelöscht werden soll</param>
		/// <param name="err">Ggf. Fehlermeldung</param>
		public bool LoescheWert(string file, string section, string key, out string err)
		{
			if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out string fileName, out err))
			{
				return false;
			}

			var konfigurationsTyp = ErmittleKonfigurationsTyp(fileName);

			switch (konfigurationsTyp)
			{
				case KonfigurationsTyp.Ini:
					// Unlike a write, reading or deleting uses the cached copy without checking
					// that the file still exists, so external changes are not seen after the first
					// load.
					if (!InitIniFile(file, out string configFile, out err))
					{
						err = $"Der Wert des Schlüssel \"{key}\" aus Abschnitt \"{section}\" der Datei \"{configFile}\" kann nicht gelöscht werden! {err}";
						return false;
					}
					if (dateien.ContainsKey(configFile))
					{
						if (dateien[configFile].Sections.ContainsKey(section))
						{
							if (dateien[configFile].Sections[section].ContainsKey(key))
							{
								dateien[configFile].Sections[section].Remove(key);

								try
								{
									dateien[configFile].Speichern(configFile);
								}
								catch (System.Exception e)
								{
									err = $"Der Wert des Schlüssel \"{key}\" aus Abschnitt \"{section}\" der Datei \"{configFile}\" kann nicht gelöscht werden! {e.Message}";
									return false;
								}
							}
						}
					}
					// A missing section or key is not an error; deleting succeeds without touching
					// the file.
					return true;
				case KonfigurationsTyp.Xml:
					configFile = file.Replace(".???", ".xml");

					var getSetValueXml = new GetSetValueXml();
					return getSetValueXml.DelValue(configFile, section, key, out err);
				default:
					err = $"Der Value-Writer für >{file}<, >{section}<, >{key}< ist nicht implementiert!";
					return false;
			}
		}

		/// <summary>
		/// Liefert den Wert eines bestimmten Schlüssels.
		/// </summary>
		/// <param name="file">Konfigurationsdatei</param>
		/// <param name="section">Abschnitt in der Konfigurationsdatei</param>
		/// <param name="key">Schlüssel, für den der Wert gelesen werden soll</param>
		/// <param name="err">Ggf. Fehlermeldung</param>
		public string LeseWert(string file, string section, string key, out string err)
		{
			if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out string fileName, out err))
			{
				return string.Empty;
			}

			var konfigurationsTyp = ErmittleKonfigurationsTyp(fileName);
			switch (konfigurationsTyp)
			{
				case KonfigurationsTyp.Ini:
					if (!InitIniFile(file, out string configFile, out err))
					{
						err = $"Der Wert des Schlüssel \"{key}\" aus Abschnitt \"{section}\" der Datei \"{configFile}\" kann nicht gelesen werden! {err}";
						return string.Empty;
					}
					// Missing file entry, section, key, or a whitespace-only value all give an
					// empty string with no error, so callers cannot tell absent from empty.
					return dateien.ContainsKey(configFile) && dateien[configFile].Sections.ContainsKey(section) && dateien[configFile].Sections[section].ContainsKey(key) && !string.IsNullOrWhiteSpace(dateien[configFile].Sections[section][key]) ? dateien[configFile].Sections[section][key].Trim() : string.Empty;
				case KonfigurationsTyp.Xml:
					configFile = file.Replace(".???", ".xml");

					var getSetValueXml = new GetSetValueXml();
					var wert = getSetValueXml.GetValue(configFile, section, key, out err);
					if (!string.IsNullOrWhiteSpace(err))
					{
						err = $"Der Wert aus Schlüssel \"{key}\" im Abschnitt \"{section}\" der Datei \"{configFile}\" kann nicht gelesen werden! {err}";
					}
					return wert;
				default:
					err = $"Der Value-Reader für >{file}<, >{section}<, >{key}< ist nicht implementiert!";
					return string.Empty;
			}
		}

		/// <summary>
		/// Liefert den Konfigurationn-Dateinamen und legt IniFileLight-Objekt an.
		/// </summary>
		/// <param name="file">Konfigurationsdatei</param>
		/// <param name="configFile">Konfigurationsdatei</param>
		/// <param name="err">Ggf. Fehlermeldung</param>
		private bool InitIniFile(string file, out string configFile, out string err)
		{
			err = string.Empty;
			configFile = file.Replace(".???", ".ini");

			// initialize file
			if (dateien == null)
			{
				dateien = new Dictionary<string, IniFileLight>(System.StringComparer.OrdinalIgnoreCase);
			}

			// add file if not exists
			if (!dateien.ContainsKey(configFile))
			{

				IniFileLight iniDatei;
				try
				{
					iniDatei = new IniFileLight(configFile);
				}
				catch (System.Exception e)
				{
					err = e.Message;
					return false;
				}

				dateien.Add(configFile, iniDatei);
			}

			return true;
		}

		/// <param name="file">Konfigurationsdatei</param>
		/// <param name="section">Abschnitt in der Konfigurationsdatei</param>
		/// <param name="key">Schlüssel, für den der Wert gelesen werden soll</param>
		/// <param name="err">Ggf. Fehlermeldung</param>
		public int LeseWertInt(string file, string section, string key, out string err)
		{
			// Errors from the read are passed on unchanged and 0 is returned; an absent or empty
			// value also gives 0 but without an error.
			string value = LeseWert(file, section, key, out err);

			if (!string.IsNullOrWhiteSpace(err))
			{
				return 0;
			}

			int wert = LeseWertInt(value, out err);

			if (!string.IsNullOrWhiteSpace(err))
			{
				err = $"Der Wert aus Schlüssel \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelesen werden! {err}";
			}

			return wert;
		}

		/// <param name="s">Wert aus der Konfigurationsdatei</param>
		/// <param name="err">Ggf. Fehlermeldung</param>
		public int LeseWertInt(string s, out string err)
		{
			err = string.Empty;

			if (string.IsNullOrWhiteSpace(s))
			{
				return 0;
			}

			// int.TryParse uses the current culture, unlike the writer, which formats with
			// DakotaConstant.FormatProvider.
			if (int.TryParse(s, out int value))
			{
				return value;
			}

			err = $"Der Wert \"{s}\" kann nicht konvertiert werden!";
			return 0;
		}

		/// <param name="file">Konfigurationsdatei</param>
		/// <param name="section">Abschnitt in der Konfigurationsdatei</param>
		/// <param name="key">Schlüssel, für den der Wert gelesen werden soll</param>
		/// <param name="err">Ggf. Fehlermeldung</param>
		public bool LeseWertBool(string file, string section, string key, out string err)
		{
			string value = LeseWert(file, section, key, out err);

			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			bool wert = LeseWertBool(value, out err);

			if (!string.IsNullOrWhiteSpace(err))
			{
				err = $"Der Wert aus Schlüssel \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelesen werden! {err}";
			}

			return wert;
		}

		/// <param name="s">Wert aus der Konfigurationsdatei</param>
		/// <param name="err">Ggf. Fehlermeldung</param>
		public bool LeseWertBool(string s, out string err)
		{
			err = string.Empty;

			// "-1" counts as true in addition to "1" and "true"; an empty or whitespace value
			// means false without an error.
			if (string.Compare(s, "true", System.StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(s, "1", System.StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(s, "-1", System.StringComparison.OrdinalIgnoreCase) == 0)
			{
				return true;
			}

			if (string.IsNullOrWhiteSpace(s) || string.Compare(s, "false", System.StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(s, "0", System.StringComparison.OrdinalIgnoreCase) == 0)
			{
				return false;
			}

			if (bool.TryParse(s, out bool value))
			{
				return value;
			}

			err = $"Der Wert \"{s}\" kann nicht konvertiert werden!";
			return false;
		}

		/// <param name="file">Konfigurationsdatei</param>
		/// <param name="section">Abschnitt in der Konfigurationsdatei</param>
		/// <param name="key">Schlüssel, für den der Wert gelesen werden soll</param>
		/// <param name="err">Ggf. Fehlermeldung</param>
		public System.DateTime? LeseWertDateTime(string file, string section, string key, out string err)
		{
			string value = LeseWert(file, section, key, out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return null;
			}

			if (string.IsNullOrWhiteSpace(value))
			{
				return null;
			}

			// Both the full timestamp written by SchreibeWert and a date-only form are accepted;
			// the date-only form gives midnight.
			if (System.DateTime.TryParseExact(value, new[] { "dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy" }, DakotaConstant.FormatProvider, System.Globalization.DateTimeStyles.None, out var wert))
			{
				return wert;
			}

			err = $"Der Wert aus Schlüssel \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelesen werden! Der Wert \"{value}\" kann nicht konvertiert werden!";
			return null;
		}

		/// <summary>
		/// Liefert alle Schlüssel eines Abschnitts der Konfigurationsdatei.
		/// </summary>
		/// <param name="file">Konfigurationsdatei</param>
		/// <param name="parent">Abschnitt in der Konfigurationsdatei</param>
		/// <param name="err">Ggf. Fehlermeldung</param>
		public IEnumerable<string> GetAllChildrenFromParent(string file, string parent, out string err)
		{
			if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out string fileName, out err))
			{
				// On error these readers return an array with one null element, not an empty
				// sequence, so callers must check err before iterating.
				return new string[1];
			}

			var konfigurationsTyp = ErmittleKonfigurationsTyp(fileName);
			switch (konfigurationsTyp)
			{
				case KonfigurationsTyp.Ini:
					if (!InitIniFile(file, out string configFile, out err))
					{
						err = $"Die Abschnitte der Datei \"{file}\" können nicht gelesen werden! {err}";
						return new string[1];
					}
					if (dateien.ContainsKey(configFile) && dateien[configFile].Sections.ContainsKey(parent))
					{
						// This hands out the live key collection of the cached section; later
						// writes to that section change what the caller enumerates.
						return dateien[configFile].Sections[parent].Keys;
					}
					return new List<string>();
				case KonfigurationsTyp.Xml:
					configFile = file.Replace(".???", ".xml");

					var getSetValueXml = new GetSetValueXml();
					return getSetValueXml.GetAllChilddrenFromParent(configFile, parent, out err);
				default:
					err = $"Der Children-Reader für >{file}<, >{parent}< ist nicht implementiert!";
					return new string[1];
			}
		}

		/// <summary>
		/// Liefert alle Abschnitte der Konfigurationsdatei.
		/// </summary>
		/// <param name="file">Konfigurationsdatei</param>
		/// <param name="err">Ggf. Fehlermeldung</param>
		public string[] GetAllParents(string file, out string err)
		{
			if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out string fileName, out err))
			{
				return new string[1];
			}

			var konfigurationsTyp = ErmittleKonfigurationsTyp(fileName);
			switch (konfigurationsTyp)
			{
				case KonfigurationsTyp.Ini:
					if (!InitIniFile(file, out string configFile, out err))
					{
						err = $"Die Abschnitte der Datei \"{file}\" können nicht gelesen werden! {err}";
						return new string[1];
					}
					return dateien.ContainsKey(configFile) ? dateien[configFile].Sections.Keys.ToArray() : new List<string>().ToArray();
				case KonfigurationsTyp.Xml:
					configFile = file.Replace(".???", ".xml");

					var getSetValueXml = new GetSetValueXml();
					return getSetValueXml.GetAllParents(configFile, out err);
				default:
					err = $"Der Parent-Reader für >{file}< ist nicht implementiert!";
					return new string[1];
			}
		}
		#endregion

		/// <summary>
		/// Liefert die Fehlerausgabe.
		/// </summary>
		/// <param name="datei">Konfigurationsdatei</param>
		/// <param name="err">Fehlerausgabe</param>
		internal string GetErr(string datei, string err)
		{
			string fileName = datei;

			switch (ErmittleKonfigurationsTyp(datei))
			{
				case KonfigurationsTyp.Ini:
					fileName = datei.Replace(".???", ".ini");
					break;
				case KonfigurationsTyp.Xml:
					fileName = datei.Replace(".???", ".xml");
					break;
			}

			return $"Das Lesen der Konfigurationsdatei \"{fileName}\" ist fehlgeschlagen! {err}";
		}

		/// <summary>
		/// Liefert die Fehlerausgabe für das Schreiben einer Datei.
		/// </summary>
		/// <param name="datei">Konfigurationsdatei</param>
		/// <param name="err">Fehlerausgabe</param>
		internal string SetErr(string datei, string err)
		{
			string fileName = datei;

			switch (ErmittleKonfigurationsTyp(datei))
			{
				case KonfigurationsTyp.Ini:
					fileName = datei.Replace(".???", ".ini");
					break;
				case KonfigurationsTyp.Xml:
					fileName = datei.Replace(".???", ".xml");
					break;
			}

			return $"Die Konfigurationsdatei \"{fileName}\" kann nicht gespeichert werden! {err}";
		}

		/// <summary>
		/// Liefert den Enum-Typs für den Wert aus Konfigurationsdatei dakota.ini [Server] extra2
		/// </summary>
		/// <param name="extraServer">extra2Wert</param>
		/// <param name="err">Rückgabe der Fehlermeldung</param>
		/// <returns>ExtraServerType</returns>
		internal DakotaConstant.Extra.ExtraServerType GetExtraServerValue(string extraServer, out string err)
		{
			err = string.Empty;

			string extraServerWithoutQ = extraServer;
			if (!string.IsNullOrWhiteSpace(extraServerWithoutQ))
			{
				// A trailing ",q" is stripped before matching, so "X,q" and "X" map to the same
				// server type.
				if (extraServerWithoutQ.EndsWith(",q", System.StringComparison.CurrentCultureIgnoreCase))
				{
					extraServerWithoutQ = extraServerWithoutQ.Substring(0, extraServerWithoutQ.Length - ",q".Length);
				}
			}

			foreach (var extraServerType in DakotaConstant.Extra.GetValidExtraServer())
			{
				if (string.Compare(DakotaConstant.Extra.GetExtraServerKuerzel(extraServerType), extraServerWithoutQ, System.StringComparison.CurrentCultureIgnoreCase) == 0)
				{
					return extraServerType;
				}
			}

			// Internal short names are tried before external ones, so a value matching both
			// resolves through the internal name.
			foreach (var extraServerType in DakotaConstant.Extra.GetValidExtraServer())
			{
				if (string.Compare(DakotaConstant.Extra.GetExtraServerKuerzelExtern(extraServerType), extraServerWithoutQ, System.StringComparison.CurrentCultureIgnoreCase) == 0)
				{
					return extraServerType;
				}
			}

			err = $"Der Wert \"{extraServerWithoutQ}\" für einen Kommunikationsserver ist unbekannt!";
			return DakotaConstant.Extra.ExtraServerType.Unbekannt;
		}

		private class KonfigurationsDatei
		{
			public KonfigurationsDatei(string datei, KonfigurationsTyp source)
			{
				Source = source;
				Datei = datei;
			}

			public KonfigurationsTyp Source { get; }
			public string Datei { get; }
		}

		public enum AccessType
		{
			Unbekannt,
			Lesen,
			Schreiben
		}
	}
}
