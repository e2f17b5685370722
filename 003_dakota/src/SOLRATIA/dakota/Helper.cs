using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;

using Microsoft.Win32;

namespace SOLRATIA.dakota
{
	/// <summary>
	/// Enthalt allgemein nutzbare Hilfen
	/// </summary>
	public static class Helper
	{
		/// <summary>
		/// GetSidAktuellerBenutzer()
		/// </summary>
		/// <returns>
		/// Die SID des aktuellen Benutzers
		/// </returns>
		public static string GetSidAktuellerBenutzer()
		{
			string er;
			return GetSidAktuellerBenutzer(out er);
		}

		/// <summary>
		/// GetSidAktuellerBenutzer()
		/// </summary>
		/// <param name="err">Fehlerinformation</param>
		/// <returns>
		/// Die SID des aktuellen Benutzers
		/// </returns>
		public static string GetSidAktuellerBenutzer(out string err)
		{
			err = string.Empty;

			WindowsIdentity identity;

			try
			{
				// Die WindowsIdentity des der höchsten Anwendungsdomäne zugeordneten Betriebssystem-Threads auslesen.
				identity = WindowsIdentity.GetCurrent();
			}
			catch (Exception ex)
			{
				// Every failure returns an empty string and puts the reason in err; the method
				// does not throw for these cases.
				err = String.Format(StringHelper.FormatProvider, "Der aktuelle Benutzer kann nicht ermittelt werden. {0}", ex.Message);
				return String.Empty;
			}

			// Ist die WindowsIdentity null?
			if (identity == null || identity.User == null)
			{
				err = "Der aktuelle Benutzer kann nicht ermittelt werden.";
				return String.Empty;
			}

			// Die SID (Security Identity) bzw. den UID (User Identity) des zu Windows angemeldeten Benutzer auslesen.
			try
			{
				return identity.User.ToString();
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Der aktuelle Benutzer kann nicht ermittelt werden. {0}", ex.Message);
				return String.Empty;
			}
		}


		/// <summary>
		/// Ermittelt den Fully Qualified Domain Name (FQDN) des Computers
		/// </summary>
		public static String FQDN
		{
			get
			{
				try
				{
					String domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
					String hostName = Dns.GetHostName();
					// When DomainName is empty this adds a single "." to the host name.
					domainName = "." + domainName;
					// The domain is appended only if the host name does not already end with it,
					// so it is never added twice.
					if (!hostName.EndsWith(domainName, StringComparison.OrdinalIgnoreCase)) // If hostname does not already include domain name
					{
						hostName += domainName;   // Add the domain name part
					}

					// return the fully qualified name
					return hostName;
				}
				catch
				{
					return String.Empty;
				}
			}
		}

		/// <summary>
		/// Führt einen DNSLookup aus
		/// </summary>
		/// <param name="domain"></param>
		/// <returns></returns>
		public static String DNSLookup(string domain)
		{
			string hostName = string.Empty;

			try
			{
				// On lookup failure an empty string is returned, the same result as an empty host
				// name.
				hostName = Dns.GetHostEntry(domain).HostName;
			}
			catch
			{
				return hostName;
			}

			return hostName;
		}

		public static Boolean IstEmailStandardProgrammInstalliert()
		{
			bool result = false;
			RegistryKey rk = null;

			try
			{
				rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\Mail", RegistryKeyPermissionCheck.ReadSubTree);

				// Requires a default value under Clients\Mail and at least one registered client
				// subkey; any registry error yields false.
				if (rk != null && rk.GetValue(String.Empty) != null)
				{
					try
					{
						result = rk.GetSubKeyNames().Length != 0;
					}
					catch { }
				}
			}
			catch { }
			finally
			{
				if (rk != null)
				{
					rk.Close();
				}
			}

			return result;
		}

		/// <summary>
		/// Ermittlet aus einem Windows Pfad die Zertifikatsnummer.
		/// </summary>
		/// <param name="path">Windows Pfad aus dem die Zertifikatsnummer ermittelt wird.</param>
		/// <param name="err">Fehlerinformation</param>
		/// <returns>Die Zertifikatsnummer oder 0</returns>
		public static Int32 GetZertifikatsNummerVonPfadName(string path, out string err)
		{
			err = string.Empty;

			if (String.IsNullOrEmpty(path))
			{
				err = "Der Pfad wurde nicht angegeben!";
				return 0;
			}

			string id = "0";

			// @G:\leistung\X_ADT\dev\Zert20:20005\cms82e6aa0d
			// splitten
			var teile = path.Split(new[] {'\\'});

			// von hinten nach vorne, bis die Zert ID bzw. DEL_ZERT<ZertId> zum ersten mal kommt
			// danach kommt ZertId
			for (int i = (teile.Length - 1); i > 0; i--)
			{
				if (teile[i].StartsWith("ZERT", StringComparison.OrdinalIgnoreCase) &&
						(String.Compare(teile[i], "Zert.ini", StringComparison.OrdinalIgnoreCase) != 0) &&
						(String.Compare(teile[i], "Zert.xml", StringComparison.OrdinalIgnoreCase) != 0))
				{
					// A bare "ZERT" segment carries no number, so the search keeps going toward
					// the front.
					if (teile[i].Length <= "ZERT".Length)
						continue;

					id = teile[i].Substring("ZERT".Length);
					break;

				}

				if (teile[i].StartsWith("DEL_ZERT", StringComparison.OrdinalIgnoreCase) && (teile[i].Length > "DEL_ZERT".Length))
				{
					id = teile[i].Substring("DEL_ZERT".Length);
					break;
				}
			}

			int iZertId;
			if (!int.TryParse(id, out iZertId))
			{
				err = String.Format(StringHelper.FormatProvider, "Der Pfad \"{0}\" enthält keine gültige Zertifikatsnummer!", path);
				return 0;
			}
			// Zero, negative numbers and a path with no ZERT segment (id stays "0") all return 0
			// and set err.
			if (iZertId < 1)
			{
				err = String.Format(StringHelper.FormatProvider, "Der Pfad \"{0}\" enthält keine gültige Zertifikatsnummer!", path);
				return 0;
			}

			return iZertId;

		}

		/// <summary>
		/// HashDatei
		/// </summary>
		/// <param name="datei"></param>
		/// <returns></returns>
		public static string HashDatei(string datei)
		{
			if (!File.Exists(datei))
			{
				return string.Empty;
			}

			try
			{
				// md5-Erzeugung
				using (FileStream fs = File.OpenRead(datei))
				{
					StringBuilder sb = new StringBuilder();

					// Create an MD5 from the source
					foreach (byte b in MD5.Create().ComputeHash(fs))
					{
						// Convert to hex string
						sb.Append(b.ToString("X2"));
					}

					return sb.ToString();
				}
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// EntferneHtmlTags
		/// </summary>
		/// <param name="zeichenKette"></param>
		/// <returns></returns>
		public static string EntferneHtmlTags(string zeichenKette)
		{
			if (String.IsNullOrEmpty(zeichenKette))
			{
				return zeichenKette;
			}

			var neueZeichenKette = new char[zeichenKette.Length];
			var neuesArrayIndexPosition = 0;
			var innerhalbEinesTags = false;

			foreach (var zeichen in zeichenKette)
			{
				// Everything from '<' up to the next '>' is dropped, including the brackets
				// themselves. A '<' without a closing '>' removes the rest of the string.
				if (zeichen == '<')
				{
					innerhalbEinesTags = true;
				}
				else if (zeichen == '>')
				{
					innerhalbEinesTags = false;
				}
				else if (!innerhalbEinesTags)
				{
					neueZeichenKette[neuesArrayIndexPosition] = zeichen;
					neuesArrayIndexPosition++;
				}
			}

			// The output buffer has the input length because removing tags can only make the
			// string shorter.
			return new string(neueZeichenKette, 0, neuesArrayIndexPosition);
		}

		/// <summary>
		/// Kürzt die Textdatei beginnend am Ende auf die letzten xKB
		/// </summary>
		/// <param name="datei">Die Datei</param>
		/// <param name="vonKb">Die Vorherige Größe der Datei in KB</param>
		/// <param name="aufKb">Die gewünschte Größe der Datei in KB</param>
		/// <param name="info">Eine andere Informationen über den Datei Vorgang</param>
		/// <param name="err">Fehlertext falls der Vorgang nicht erfolgreich ist.</param>
		/// <returns></returns>
		public static bool ShrinkTextFile(string datei, long vonKb, long aufKb, out string info, out string err)
		{
			err = string.Empty;
			info = string.Empty;

			if (!File.Exists(datei))
			{
				return true;
			}

			if (vonKb == 0)
			{
				err = "Der Wert für die max. Größe der Datei vor dem Kürzen ist ungültig!";
				return false;
			}
			// aufKb must be smaller than vonKb, otherwise the file could never get smaller.
			if (aufKb >= vonKb)
			{
				err = "Der Wert für die max. Größe der Datei nach dem Kürzen ist ungültig!";
				return false;
			}

			// Informationen über die Datei einholen
			long quellDateiLaenge;
			try
			{
				FileInfo dateiinfo = new FileInfo(datei);
				// Files below vonKb KB are left untouched; vonKb is a threshold, not the actual
				// current size.
				if (dateiinfo.Length < 1024 * vonKb)
				{
					return true;
				}

				quellDateiLaenge = dateiinfo.Length;
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
				return false;
			}

			// Einen temporären Dateinamen holen
			string tempDatei;
			try
			{
				tempDatei = Path.GetTempFileName();
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Es kann keine temporäre Datei erstellt werden! {0}", ex.Message);
				return false;
			}

			StreamWriter tempStreamWriter = null;
			StreamReader quellStreamReader = null;

			try
			{
				// GetTempFileName creates an empty file, so append mode starts from zero bytes.
				tempStreamWriter = new StreamWriter(tempDatei, true, StringHelper.StandardEncoding);

				try
				{
					quellStreamReader = new StreamReader(datei, StringHelper.StandardEncoding);
					try
					{
						string line;
						int length = 0;
						while ((line = quellStreamReader.ReadLine()) != null)
						{
							// Empty lines are neither counted nor written, so they always
							// disappear from the shortened file.
							if (!String.IsNullOrEmpty(line))
							{
								// Each non-empty line is counted as its length plus 2 for CRLF. A
								// line is kept once the bytes counted so far leave at most aufKb
								// KB behind, so the oldest lines are dropped. Lengths are in
								// chars, so for multi-byte encodings this is only an
								// approximation.
								length = length + line.Length + 2;
								if ((quellDateiLaenge - length) <= 1024 * aufKb)
								{
									tempStreamWriter.WriteLine(line);
								}
							}
						}
					}
					catch (Exception ex)
					{
						err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", datei, ex.Message);
						LoescheDatei(tempDatei);
						return false;
					}
				}
				catch (Exception ex)
				{
					err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht geöffnet werden! {1}", datei, ex.Message);
					LoescheDatei(tempDatei);
					return false;
				}
				finally
				{
					if (quellStreamReader != null)
					{
						quellStreamReader.Close();
					}
				}
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht geöffnet werden! {1}", tempDatei, ex.Message);
				LoescheDatei(tempDatei);
				return false;
			}
			finally
			{
				if (tempStreamWriter != null)
				{
					tempStreamWriter.Close();
				}
			}

			// The original is replaced by deleting it and then moving the temp file over it. If
			// the move fails after the delete, the original is already gone.
			if (!VerschiebeDatei(tempDatei, datei, out err))
			{
				LoescheDatei(tempDatei);
				return false;
			}

			long neueDateiLaenge;
			try
			{
				FileInfo dateiinfo = new FileInfo(datei);
				neueDateiLaenge = dateiinfo.Length;
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
				return false;
			}

			info = string.Format(StringHelper.FormatProvider, "\"{0}\" von {1} auf {2} gekürzt.", datei, FormatiereBytes(quellDateiLaenge), FormatiereBytes(neueDateiLaenge));
			return true;
		}

		/// <summary>
		/// Liefert das Datum formatiert an oder einen leeren String, falls das Datum nicht gesetzt ist
		/// </summary>
		/// <param name="format">übliches Format-Argument für Übergaben an ToString-Methode</param>
		/// <param name="datum">Datum</param>
		/// <returns>Datum formatiert als String</returns>
		public static String FormatDate(string format, DateTime? datum)
		{
			if (datum != null)
			{
				// The format must contain a placeholder such as "{0:dd.MM.yyyy}"; datum is passed
				// as object.
				return String.Format(StringHelper.FormatProvider, format, datum);
			}

			return String.Empty;
		}

		/// <summary>
		/// Konvertiert einen String in einen DateTime-Wert
		/// </summary>
		/// <param name="datum">Datum als String im .NET-Standardformat</param>
		/// <returns>DateTime-Wert bzw. null bei ungültigem oder fehlendem Datum</returns>
		public static DateTime? Text2DateTime(String datum)
		{
			if (String.IsNullOrEmpty(datum))
			{
				return null;
			}

			DateTime dateValue;

			return !DateTime.TryParse(datum, out dateValue) ? (DateTime?)null : dateValue;
		}

		// http://www.w3.org/TR/NOTE-datetime

		// Year:
		//   YYYY (eg 1997)
		// Year and month:
		//   YYYY-MM (eg 1997-07)
		// Complete date:
		//   YYYY-MM-DD (eg 1997-07-16)
		// Complete date plus hours and minutes:
		//   YYYY-MM-DDThh:mmTZD (eg 1997-07-16T19:20+01:00)
		// Complete date plus hours, minutes and seconds:
		//   YYYY-MM-DDThh:mm:ssTZD (eg 1997-07-16T19:20:30+01:00)
		// Complete date plus hours, minutes, seconds and a decimal fraction of a second
		//   YYYY-MM-DDThh:mm:ss.sTZD (eg 1997-07-16T19:20:30.45+01:00)

		/// <summary>
		/// Erzeugt einen Datumswert ohne "Sonderzeichen" für die Verwendung in Dateinamen
		/// </summary>
		/// <param name="datum">Datum</param>
		/// <returns>Datum als String für die Nutzung in Dateinamen</returns>
		public static String UtcDatumFuerDateiname(DateTime? datum)
		{
			if (datum == null)
			{
				return String.Empty;
			}

			// The round-trip format contains ':' and, for local times, '+'; both are replaced to
			// give a valid file name. Example: "2020-01-02T03:04:05.0000000+01:00" →
			// "2020-01-02T03_04_05.0000000_01_00".
			return String.Format(StringHelper.FormatProvider, "{0:o}", datum).Replace(':', '_').Replace('+', '_');
		}


		/// <summary>
		/// Prüft ob der Pfad syntaktisch korrekt ist
		/// </summary>
		/// <param name="path">Verzeichnisinhalt</param>
		/// <returns>true bzw. false</returns>
		public static Boolean PathValid(String path)
		{
			try
			{
				// GetFullPath throws on illegal characters, which sends those cases to false
				// before the regex runs.
				Path.GetFullPath(path);
				// Accepts a drive letter or a leading backslash, followed by "\" alone or by
				// segments without / : * ? < > " |.
				const String pattern = @"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$";
				Regex regEx = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);

				return regEx.IsMatch(path);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Prüft ob der Dateiname syntaktisch korrekt ist
		/// </summary>
		/// <param name="file">Dateiname</param>
		/// <returns>true bzw. false</returns>
		public static Boolean FileNameValid(String file)
		{
			try
			{
				Path.GetFullPath(file);
				Regex regEx = new Regex("[" + Regex.Escape(new string(Path.GetInvalidFileNameChars())) + "]");

				return !regEx.IsMatch(file);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// löscht eine Datei
		/// </summary>
		/// <param name="file">Datei</param>
		/// <returns>true falls die Datei nicht (mehr) existiert</returns>
		public static Boolean LoescheDatei(String file)
		{
			if (String.IsNullOrEmpty(file))
			{
				return true;
			}
			if (!File.Exists(file))
			{
				return true;
			}

			string err;
			// ReadOnly is cleared first because File.Delete throws on read-only files.
			if (!LoescheSchreibschutz(file, out err))
			{
				return false;
			}

			try
			{
				File.Delete(file);
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// löscht eine Datei
		/// </summary>
		/// <param name="file">Datei</param>
		/// <param name="err">Fehlertext falls der Vorgang nicht erfolgreich ist.</param>
		/// <returns>true falls die Datei nicht (mehr) existiert</returns>
		public static Boolean LoescheDatei(String file, out String err)
		{
			err = string.Empty;

			if (String.IsNullOrEmpty(file))
			{
				return true;
			}
			if (!File.Exists(file))
			{
				return true;
			}

			if (!LoescheSchreibschutz(file, out err))
			{
				return false;
			}

			try
			{
				File.Delete(file);
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden! {1}", file, ex.Message);
				return false;
			}

			return true;
		}

		/// <summary>
		/// verschiebt eine Datei, eine bestehende Zieldatei wird vorher gelöscht
		/// </summary>
		/// <param name="sourceFileName">Quelldatei</param>
		/// <param name="destFilename">Zieldatei</param>
		/// <param name="err">Fehlertext falls der Vorgang nicht erfolgreich ist.</param>
		/// <returns>true falls erfolgreich</returns>
		public static Boolean VerschiebeDatei(String sourceFileName, String destFilename, out String err)
		{
			err = string.Empty;

			// A missing source or empty argument counts as success; callers cannot tell "nothing
			// to do" from a completed move.
			if (String.IsNullOrEmpty(sourceFileName))
			{
				return true;
			}
			if (String.IsNullOrEmpty(destFilename))
			{
				return true;
			}
			if (!File.Exists(sourceFileName))
			{
				return true;
			}

			if (File.Exists(destFilename) && !LoescheDatei(destFilename, out err))
			{
				// An existing destination is deleted first because File.Move does not overwrite in
				// .NET Framework 4.5.
				return false;
			}

			try
			{
				File.Move(sourceFileName, destFilename);
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" verschoben werden! {2}", sourceFileName, destFilename, ex.Message);
				return false;
			}

			return true;
		}

		/// <summary>
		/// entfernt den Schreibschutz einer Datei bzw. eines Verzeichnisses
		/// </summary>
		/// <param name="pathName">Pfad</param>
		/// <param name="err">Fehlertext falls der Vorgang nicht erfolgreich ist.</param>
		/// <returns>true falls erfolgreich</returns>
		public static Boolean LoescheSchreibschutz(String pathName, out String err)
		{
			err = string.Empty;
			bool geaendert = false;

			if (!File.Exists(pathName) && !Directory.Exists(pathName))
			{
				return true;
			}

			FileAttributes attributes;
			try
			{
				attributes = File.GetAttributes(pathName);
				if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					// Only the ReadOnly bit is cleared; all other attributes are written back
					// unchanged.
					attributes &= ~FileAttributes.ReadOnly;
					geaendert = true;
				}
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Der Schreibschutz von \"{0}\" kann nicht entfernt werden! {1}", pathName, ex.Message);
				return false;
			}

			if (!geaendert)
			{
				return true;
			}

			try
			{
				File.SetAttributes(pathName, attributes);
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Der Schreibschutz {0} \"{1}\" kann nicht entfernt werden! {2}",
						(attributes & FileAttributes.Directory) == FileAttributes.Directory ? "des Verzeichnisses" : "der Datei", pathName, ex.Message);
				return false;
			}

			return true;
		}

		/// <summary>
		/// ermittelt das Verzeichnis eines Pfades
		/// </summary>
		/// <param name="path">Datei- oder Verzeichnispfad</param>
		/// <param name="directoryName">Das Verzeichnis</param>
		/// <param name="err">Fehlertext falls der Vorgang nicht erfolgreich ist.</param>
		/// <returns>true falls erfolgreich</returns>
		public static Boolean GetDirecoryName(String path, out String directoryName, out String err)
		{
			err = string.Empty;
			directoryName = string.Empty;

			if (!File.Exists(path) && !Directory.Exists(path))
			{
				err = String.Format(StringHelper.FormatProvider, "Der Pfad \"{0}\" existiert nicht!", path);
				return false;
			}

			FileAttributes attributes;
			try
			{
				// FileInfo.Attributes also works for directories, so the Directory bit decides
				// whether the path is returned as is or its parent is used.
				FileInfo fi = new FileInfo(path);
				attributes = fi.Attributes;
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Die Dateiinformation des Verzeichnisses \"{0}\" kann nicht ermittelt werden! {1}", path, ex.Message);
				return false;
			}

			if ((attributes & FileAttributes.Directory) == FileAttributes.Directory)
			{
				directoryName = path;
			}
			else
			{
				try
				{
					directoryName = Path.GetDirectoryName(path);
				}
				catch (Exception ex)
				{
					err = String.Format(StringHelper.FormatProvider, "Die Verzeichnisinformation des Pfades \"{0}\" kann nicht ermittelt werden! {1}", path, ex.Message);
					return false;
				}
			}

			if (!String.IsNullOrEmpty(directoryName))
			{
				return true;
			}

			err = String.Format(StringHelper.FormatProvider, "Die Verzeichnisinformation des Pfades \"{0}\" ist leer!", path);
			return false;
		}

		/// <summary>
		/// ermittelt die Länge einer Datei
		/// </summary>
		/// <param name="fileName">Der Verzeichnis und Dateiname</param>
		/// <param name="err">Fehlertext falls der Vorgang nicht erfolgreich ist.</param>
		/// <returns>Die Länge der Datei oder 0</returns>
		public static Int64 GetFileLength(String fileName, out String err)
		{
			err = string.Empty;

			if (!File.Exists(fileName))
			{
				return 0;
			}

			try
			{
				var info = new FileInfo(fileName);
				return info.Length;
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider,
						"Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", fileName, ex.Message);
				return 0;
			}
		}

		/// <summary>
		/// liefert einen noch nicht existierenden Verzeichnisnamen im temporären Verzeichnis
		/// </summary>
		/// <returns>Der Verzeichnispfad</returns>
		public static String GetTempDirectory()
		{
			try
			{
				String tempDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
				// A new name is drawn until none exists. The directory itself is not created, so
				// another process can claim the name before the caller does.
				while (Directory.Exists(tempDir))
				{
					tempDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
				}
				return tempDir;
			}
			catch
			{
				// If the temp path cannot be used, a random name under the user's documents folder
				// is returned instead, also without creating it.
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.GetRandomFileName());
			}
		}

		/// <summary>
		/// Holt die "CreationTime" einer Datei (File.GetCreationTime findet keine Netzlaufwerke)
		/// </summary>
		/// <param name="fileName">Der Verzeichnis und Dateiname</param>
		/// <param name="err">Fehlertext falls der Vorgang nicht erfolgreich ist.</param>
		/// <returns>Die Erstellungszeit der Datei auf dem lokalen Rechner (localtime) </returns>
		public static DateTime? GetFileCreationTime(String fileName, out string err)
		{
			err = string.Empty;

			if ( !File.Exists(fileName))
			{
				return null;
			}

			try
			{
				var info = new FileInfo(fileName);
				return info.CreationTime;
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider,
						"Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", fileName, ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Ermittelt die Dateien der letztn URL
		/// </summary>
		/// <param name="url">Die URL</param>
		/// <returns>Die Datei ohne URL</returns>
		public static String GetLastPartOfUrl(string url)
		{
			if (String.IsNullOrEmpty(url))
				return "";
			try
			{
				var uri = new Uri(url);
				// Only the last URI segment is returned. A string that is not a valid URI is
				// returned unchanged.
				return uri.Segments.Last();
			}
			catch
			{
			}
			return url;
		}

		/// <summary>
		/// löscht ein Verzeichnis
		/// </summary>
		/// <param name="path">Pfad</param>
		/// <param name="err">Fehlertext falls der Vorgang nicht erfolgreich ist.</param>
		/// <returns></returns>
		public static Boolean DeleteDirectory(String path, out String err)
		{
			return DeleteDirectory(path, false, out err);
		}

		/// <summary>
		/// löscht ein Verzeichnis
		/// </summary>
		/// <param name="path">Pfad</param>
		/// <param name="loescheAlleUnterverzeichnisse">auch alle Unterverzeichnisse?</param>
		public static void DeleteDirectory(String path, Boolean loescheAlleUnterverzeichnisse)
		{
			string err;
			DeleteDirectory(path, loescheAlleUnterverzeichnisse, out err);
		}

		/// <summary>
		/// löscht ein Verzeichnis
		/// </summary>
		/// <param name="path">Pfad</param>
		/// <param name="loescheAlleUnterverzeichnisse">auch alle Unterverzeichnisse?</param>
		/// <param name="err">Fehlertext falls der Vorgang nicht erfolgreich ist.</param>
		/// <returns></returns>
		public static Boolean DeleteDirectory(String path, Boolean loescheAlleUnterverzeichnisse, out String err)
		{
			err = string.Empty;

			if (String.IsNullOrEmpty(path))
			{
				return true;
			}
			if (!Directory.Exists(path))
			{
				return true;
			}

			if (loescheAlleUnterverzeichnisse)
			{
				try
				{
					// ReadOnly-Attribute entfernen
					foreach (String filePath in Directory.GetFiles(path, "*.*", SearchOption.AllDirectories))
					{
						try
						{
							File.SetAttributes(filePath, File.GetAttributes(filePath) & ~FileAttributes.ReadOnly);
						}
						catch { }
					}

					DirectoryInfo di = new DirectoryInfo(path);
					di.Delete(true);
				}
				catch (Exception ex)
				{
					err = String.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht gelöscht werden! {1}", path, ex.Message);
					return false;
				}
				return true;
			}

			try
			{
				// Without recursion only the top-level files are deleted. If any subdirectory
				// exists, the final Delete fails and false is returned.
				foreach (string file in Directory.GetFiles(path))
				{
					try
					{
						new FileInfo(file) { IsReadOnly = false }.Delete();
					}
					catch (Exception ex)
					{
						err = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden! {1}", file, ex.Message);
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht gelesen werden! {1}", path, ex.Message);
				return false;
			}

			try
			{
				new DirectoryInfo(path).Delete();
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht gelöscht werden! {1}", path, ex.Message);
				return false;
			}

			return true;
		}

		/// <summary>
		/// löscht rekursiv alle leeren Verzeichnisse
		/// </summary>
		/// <param name="path">Pfad</param>
		/// <param name="err">Fehlertext falls der Vorgang nicht erfolgreich ist.</param>
		/// <returns></returns>
		public static Boolean DeleteEmptyDirs(String path, out String err)
		{
			err = string.Empty;
			if (!Directory.Exists(path)) return true;
			try
			{
				foreach (String subPath in Directory.GetDirectories(path))
				{
					try
					{
						// nur untere Verzeichnis betrachten
						if (Directory.GetDirectories(subPath).Length > 0)
						{
							DeleteEmptyDirs(subPath, out err);
						}

						// checke Unter/untere Verzeichnisse auf leere
						try
						{
							// Only directories without subfolders or files are deleted;
							// directories that contain files are kept.
							if (Directory.GetDirectories(subPath).Length == 0 &&
								Directory.GetFiles(subPath).Length == 0)
							{
								Directory.Delete(subPath);
							}
						}
						catch (Exception ex)
						{
							err = String.Format(StringHelper.FormatProvider, "Die Anzahl der Dateien unter \"{0}\" kann nicht ermittelt werden! {1}", subPath, ex.Message);
							return false;
						}
					}
					catch (Exception ex)
					{
						err = String.Format(StringHelper.FormatProvider, "Die Verzeichnisse unter \"{0}\" können nicht ermittelt werden! {1}", subPath, ex.Message);
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Die Verzeichnisse unter \"{0}\" können nicht ermittelt werden! {1}", path, ex.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// löscht rekursiv alle Verzeichnisse unter path
		/// </summary>
		/// <param name="path">Pfad</param>
		/// <param name="err">Fehlertext falls der Vorgang nicht erfolgreich ist.</param>
		/// <returns></returns>
		public static Boolean DeleteSubDirectories(string path, out String err)
		{
			err = string.Empty;
			if (!Directory.Exists(path)) return true;

			try
			{
				foreach (string subPath in Directory.GetDirectories(path))
				{
					try
					{
						DirectoryInfo di = new DirectoryInfo(subPath);
						di.Delete(true);
					}
					catch (Exception ex)
					{
						err = String.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" unter \"{1}\" kann nicht gelöscht werden! {2}", subPath, path, ex.Message);
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht gelesen werden! {1}", path, ex.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// legt ein Verzeichnis an
		/// </summary>
		/// <param name="path">Verzeichnispfad</param>
		/// <param name="err">Fehlertext falls der Vorgang nicht erfolgreich ist.</param>
		/// <returns>ACHTUNG: bestehende Verzeichnisse lösen keinen Fehler aus</returns>
		public static Boolean CreateDirectory(string path, out String err)
		{
			err = string.Empty;

			if (Directory.Exists(path))
				return true;

			try
			{
				Directory.CreateDirectory(path);
				// This check lets a missing directory after a creation without an error also end
				// up in the error branch.
				if (!Directory.Exists(path))
					throw new IOException();
				return true;
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht angelegt werden! {1}", path, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Kopiert rekusiv Verzeichnisse und Dateien in das Zielverzeichnis
		/// </summary>
		/// <param name="sourceDir">Quellverzeichnis</param>
		/// <param name="destDir">Zielverzeichnis</param>
		/// <param name="withSubDirs">true, wenn Verzeichnisse rekursiv durchsucht werden sollen</param>
		/// <param name="leapDirs">wird Gesprungen wenn leapDir.Match(sourceDir, destDir) true ist</param>
		/// <param name="leapFiles">wird Gesprungen wenn leapFile.Match(file.Name, file.Path, file.Extension) true ist</param>
		/// <param name="err">Fehlertext falls der Vorgang nicht erfolgreich ist.</param>
		/// <returns>ACHTUNG: bestehende Verzeichnisse lösen keinen Fehler aus, bestehende Dateien lösen keinen Fehler aus</returns>
		public static Boolean CopyDirectory(String sourceDir, String destDir, Boolean withSubDirs, List<String> leapDirs, List<String> leapFiles, out String err)
		{
			err = string.Empty;

			// continue wenn leapDir.Match(sourceDir, destDir) true ist
			if (leapDirs != null && leapDirs.Count > 0 && leapDirs.Any(leapDir => String.Compare(leapDir, sourceDir, StringComparison.OrdinalIgnoreCase) == 0))
				return true;

			if (!Directory.Exists(sourceDir))
			{
				err = String.Format(StringHelper.FormatProvider, "Das Quellverzeichnis \"{0}\" existiert nicht!", sourceDir);
				return false;
			}

			// hole Verzeichnisinformationen
			DirectoryInfo quell = new DirectoryInfo(sourceDir);

			// hole Unterverzeichnisse
			DirectoryInfo[] subDirs = quell.GetDirectories();

			// lege das Verzeichnis an, falls es noch nicht existiert
			if (!CreateDirectory(destDir, out err))
				return false;

			// hole Dateien im Quellverzeichnis
			FileInfo[] files = quell.GetFiles();

			// kopiere die Dateien
			foreach (FileInfo file in files)
			{
				// hole Dateiname zum Zielpfad
				String destFileName = Path.Combine(destDir, file.Name);

				// continue wenn leapFile.Match(file.Name, file.Path, file.Extension) true ist
				if (leapFiles != null && leapFiles.Count > 0 && leapFiles.Any(leapFile => String.Compare(leapFile, Path.Combine(sourceDir, file.Name), StringComparison.OrdinalIgnoreCase) == 0))
					continue;

				// Datei kopieren mit überschreiben
				try
				{
					file.CopyTo(destFileName, true);
				}
				catch (Exception ex)
				{
					err = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", file.Name, destDir, ex.Message);
					return false;
				}
			}

			// Unterverzeichnisse kopieren
			if (withSubDirs)
			{
				foreach (DirectoryInfo subDir in subDirs)
				{
					// hole Dateiname zum Zielpfad
					String destSubDir = Path.Combine(destDir, subDir.Name);

					// continue wenn leapDir.Match(sourceDir, destDir) true ist
					if (!CopyDirectory(subDir.FullName, destSubDir, true, leapDirs, leapFiles, out err))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Prüft ob zwei Verzeichnispfade identisch sind
		/// </summary>
		/// <param name="dir1">Verzeichnispfad 1</param>
		/// <param name="dir2">Verzeichnispfad 2</param>
		/// <param name="err">Fehlerausgabe</param>
		/// <returns>true wenn die Verzeichnispfade identisch sind</returns>
		public static Boolean VerzeichnisPfadeIdentisch(String dir1, String dir2, out String err)
		{
			Boolean result = false;
			err = String.Empty;

			// hole einen zufälligen Namen für die Datei
			String filename = Path.GetRandomFileName();

			FileStream fs = null;

			// 1. Versuch: temporäre Datei im Verzeichnis 1 erzeugen
			try
			{
				FileInfo fi = new FileInfo(Path.Combine(dir1, filename));
				fs = fi.Create();
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Der Zugriff auf das Verzeichnis \"{0}\" ist nicht möglich! {1}", dir1, ex.Message);
				return true;
			}
			finally
			{
				if (fs != null)
				{
					fs.Dispose();
				}
			}

			// 2. Versuch: Existenz der temporären Datei im Verzeichnis 2 prüfen
			try
			{
				if (File.Exists(Path.Combine(dir2, filename)))
				{
					result = true;
					LoescheDatei(Path.Combine(dir2, filename));
				}
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Der Zugriff auf das Verzeichnis \"{0}\" ist nicht möglich! {1}", dir2, ex.Message);
				LoescheDatei(Path.Combine(dir1, filename));
				return true;
			}

			LoescheDatei(Path.Combine(dir1, filename));
			return result;
		}


		/// <summary>
		/// Prüft ob zwei Dateipfade identisch sind
		/// </summary>
		/// <param name="datei1">Dateipfad 1</param>
		/// <param name="datei2">Dateipfad 2</param>
		/// <param name="err">Fehlerausgabe</param>
		/// <returns>true wenn die Dateipfade identisch sind</returns>
		public static Boolean DateiPfadeIdentisch(String datei1, String datei2, out String err)
		{
			err = string.Empty;

			if (!File.Exists(datei1) || !File.Exists(datei2))
			{
				return false;
			}

			try
			{
				// datei1 is opened exclusively. If datei2 then cannot be opened, it is assumed to
				// be the same file. A lock held by another process gives the same result, so true
				// may be a false positive.
				using (new FileStream(datei1, FileMode.Open, FileAccess.Read, FileShare.None)) // locke Datei 1
				{
					try
					{
						using (new FileStream(datei2, FileMode.Open, FileAccess.Read, FileShare.None)) // locke Datei 2  
						{
						}
						return false;
					}
					catch (Exception)
					{
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Der Dateipfadvergleich der Dateien \"{0}\" und \"{1}\" ist nicht möglich! {2}", datei1, datei2, ex.Message);
				// As with every error here, true is returned on error, the cautious answer.
				return true;
			}
		}

		public static Boolean FileToByteArray(string datei, out byte[] bytes, out string err)
		{
			err = string.Empty;
			bytes = null;

			FileStream fs = null;
			try
			{
				fs = new FileStream(datei, FileMode.Open, FileAccess.Read, FileShare.Read);
				// Create a byte array of file stream length
				using (BinaryReader br = new BinaryReader(fs))
				{
					long numBytes = fs.Length;
					// fs is set to null once BinaryReader owns the stream, so the finally block
					// does not dispose it a second time.
					fs = null;
					// The cast to Int32 limits the read to files under 2 GB.
					bytes = br.ReadBytes((Int32)numBytes);
				}
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", datei, ex.Message);
				return false;
			}
			finally
			{
				if (fs != null)
				{
					fs.Dispose();
				}
			}

			return true;
		}

		public static Boolean ByteArrayToFile(string datei, byte[] bytes, out string err)
		{
			err = string.Empty;
			FileStream fs = null;
			try
			{
				fs = new FileStream(datei, FileMode.Create, FileAccess.Write, FileShare.None);
				using (BinaryWriter bw = new BinaryWriter(fs))
				{
					// Ownership passes to the BinaryWriter here, and the finally block only
					// disposes fs if the writer was never created.
					fs = null;
					bw.Write(bytes);
					bw.Flush();
				}
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht geschrieben werden! {1}", datei, ex.Message);
				return false;
			}
			finally
			{
				if (fs != null)
				{
					fs.Dispose();
				}
			}

			return true;
		}

		/// <summary>
		/// Prüft die Identität von Verzeichnisinhalten
		/// </summary>
		/// <param name="datei1">Datei 1</param>
		/// <param name="datei2">Datei 2</param>
		/// <param name="err">Fehlerausgabe</param>
		/// <returns>true wenn die Verzeichnisinhalte identisch sind</returns>
		public static Boolean DateiInhaltIdentisch(String datei1, String datei2, out String err)
		{
			err = string.Empty;

			// Missing files and read errors report "identical" (true) with err set. Only a proven
			// difference in length or content returns false.
			if (!File.Exists(datei1))
			{
				err = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei1);
				return true;
			}

			if (!File.Exists(datei2))
			{
				err = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei2);
				return true;
			}

			Int64 fileLength1;
			Int64 fileLength2;

			// hole die Länge der Erste Datei 
			try
			{
				FileInfo info1 = new FileInfo(datei1);
				fileLength1 = info1.Length;
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei1, ex.Message);
				return true;
			}

			try
			{
				FileInfo info2 = new FileInfo(datei2);
				fileLength2 = info2.Length;
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei2, ex.Message);
				return true;
			}

			if (fileLength1 != fileLength2)
				return false;

			BinaryReader binaryReader1 = null;
			BinaryReader binaryReader2 = null;

			// Vergleich der Byte-Reihenfolge der Dateien
			try
			{
				binaryReader1 = new BinaryReader(File.OpenRead(datei1));
				binaryReader2 = new BinaryReader(File.OpenRead(datei2));

				// Byte-by-byte reading is only reached when both lengths are equal, so neither
				// stream hits the end early.
				for (int i = 0; i < fileLength1; i++)
				{
					if (binaryReader1.ReadByte() != binaryReader2.ReadByte())
					{
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				err = String.Format(StringHelper.FormatProvider, "Der Inhaltsvergleich der Dateien \"{0}\" und \"{1}\" ist nicht möglich! {2}", datei1, datei2, ex.Message);
				return true;
			}
			finally
			{
				if (binaryReader1 != null)
				{
					binaryReader1.Close();
				}
				if (binaryReader2 != null)
				{
					binaryReader2.Close();
				}
			}
			return true;
		}

		public static string GetGuid()
		{
			// Uppercase in the invariant culture, so the result does not depend on the user's
			// locale.
			return Guid.NewGuid().ToString().ToUpper(CultureInfo.InvariantCulture);
		}

		public static string FormatiereBytes(Int64 bytes)
		{
			double newbytes = bytes;
			// "{0,00}" is read as an alignment of width 0, not as a number format, so the two
			// decimals come only from the truncation in the loop.
			var slist = new[] { "{0} bytes", "{0,00} KB", "{0,00} MB", "{0,00} GB", "{0,00} TB", "{0,00} PB", "{0,00} EB", "{0,00} ZB", "{0,00} YB" };

			var i = 0;
			// The value is divided by 1024 and truncated to two decimals on each step. The unit
			// index stops when the value is below 1024 or the table ends. Example: 1536 bytes
			// gives 1.5 with "KB".
			for (; i < slist.Length && (newbytes >= 1024); newbytes = ((long)((100.0 * newbytes) / 1024)) / 100.0, i++)
			{
				;
			}

			return String.Format(StringHelper.FormatProvider, slist[i], newbytes);
		}

		#region Betriebsnummer

		public static Boolean IstBetriebsNummer(String betriebsNummer)
		{
			String err;
			Boolean istZahlstelle;
			return IstBetriebsNummer(betriebsNummer, out err, out istZahlstelle);
		}

		/// <param name="betriebsNummer"> Betriebsnummer + Prüfziffer</param>
		/// <param name="info">falls die Betriebsnummer ungültig ist, enthält der Text den Grund</param>
		/// <returns>true falls Betriebsnummer gültig, false, falls ungültig</returns>
		public static Boolean IstBetriebsNummer(String betriebsNummer, out string info)
		{
			Boolean istZahlstelle;
			return IstBetriebsNummer(betriebsNummer, out info, out istZahlstelle);
		}

		/// <param name="betriebsNummer">Betriebsnummer der zu überprüfen ist</param>
		/// <param name="info">Information über die Ergebnis der Überprüfung</param>
		/// <param name="istZahlStelle">Entscheidet ob die Betriebsnummer auch eine Zahlstellennummer gemäß Definition ist.</param>
		/// <returns>true wenn die Betriebsnummer gültig ist, false wenn die Betriebsnummer ungültig ist</returns>
		public static Boolean IstBetriebsNummer(String betriebsNummer, out string info, out bool istZahlStelle)
		{
			Boolean erfolgreich = true;
			int summe = 0;
			istZahlStelle = false;

			info = string.Empty;

			// Leerstring?
			if (string.IsNullOrEmpty(betriebsNummer))
			{
				info = "Die Betriebsnummer ist leer!";
				erfolgreich = false;
			}

			// Stimmt die Länge?
			if (erfolgreich && betriebsNummer.Length != 8)
			{
				info = "Die Betriebsnummer ist ungültig!";
				erfolgreich = false;
			}

			// Nur Zahlen?
			if (erfolgreich && betriebsNummer.Any(t => t < '0' || t > '9'))
			{
				info = "Die Betriebsnummer darf nur Ziffern enthalten!";
				erfolgreich = false;
			}

			// Gültige Betriebsnummernbereiche?
			if (erfolgreich && string.CompareOrdinal(betriebsNummer.Substring(0, 3), "010") < 0)
			{
				info = "Die Betriebsnummer ist ungültig!";
				erfolgreich = false;
			}

			// ist es evtl. eine Zahlstelle
			if (erfolgreich)
			{
				if (String.CompareOrdinal(betriebsNummer.Substring(0, 3), "106") == 0
						|| String.CompareOrdinal(betriebsNummer.Substring(0, 3), "107") == 0
						|| String.CompareOrdinal(betriebsNummer.Substring(0, 3), "108") == 0)
				{
					istZahlStelle = true;
				}
			}

			// nicht im Bereich der Zahlstellennummern
			if (erfolgreich && !istZahlStelle && string.CompareOrdinal(betriebsNummer.Substring(0, 3), "099") > 0
					&& string.CompareOrdinal(betriebsNummer.Substring(0, 3), "111") < 0)
			{
				info = "Die Betriebsnummer ist ungültig!";
				erfolgreich = false;
			}

			// Prüfziffer berechnen;
			if (erfolgreich && !istZahlStelle)
			{
				int multiplikator = 1;

				// Ziffern multipliziert mit 1 2 1 2 ...
				for (int i = 0; i < 7; i++)
				{
					char z = betriebsNummer[i];

					int zahlAnPosition = multiplikator * (z - '0');
					summe += QuerSumme(zahlAnPosition);

					multiplikator = multiplikator == 2 ? 1 : 2;
				}
			}

			if (erfolgreich && !istZahlStelle)
			{
				summe %= 10;
				// es gibt 5 * 2 bzw. ungültige Zahlen wie 9 X 1; bei einer gültigen Summe 4 müsste dann immer eine 96834548 eine 9 & 4 sein welches von der reinen Modulo eine Prüfsumme von 4 hat
				if (Convert.ToChar(betriebsNummer.Substring(7, 1)) != Convert.ToChar(summe + '0')
						&& Convert.ToChar(betriebsNummer.Substring(7, 1)) != Convert.ToChar(((summe + 5) % 10) + '0'))
				{
					info = "Die Betriebsnummer ist ungültig!";
					erfolgreich = false;
				}
			}
			return erfolgreich;
		}

		public static Boolean IstId(String id, int laenge, String idName, out string info)
		{
			Boolean erfolgreich = true;

			info = string.Empty;

			// Leerstring?
			if (string.IsNullOrEmpty(id))
			{
				info = String.Format(StringHelper.FormatProvider, "{0} ist leer!", idName);
				erfolgreich = false;
			}

			// Stimmt die Länge?
			if (erfolgreich && id.Length != laenge)
			{
				info = String.Format(StringHelper.FormatProvider, "{0} ist ungültig!", idName);
				erfolgreich = false;
			}

			// Nur Zahlen?
			if (erfolgreich && id.Any(t => t < '0' || t > '9'))
			{
				info = String.Format(StringHelper.FormatProvider, "{0} darf nur Ziffern enthalten!", idName);
				erfolgreich = false;
			}

			return erfolgreich;
		}

		#endregion betriebsnummer

		#region Zahlstellennummer

		public static Boolean IstZahlStellenNummer(String zahlstellenNummer)
		{
			String err;
			return IstZahlStellenNummer(zahlstellenNummer, out err);
		}

		public static Boolean IstZahlStellenNummer(String zahlstellenNummer, out string info)
		{
			Boolean erfolgreich = true;

			info = string.Empty;

			// Leerstring?
			if (string.IsNullOrEmpty(zahlstellenNummer))
			{
				info = "Die Zahlstellennummer ist leer!";
				erfolgreich = false;
			}

			// Stimmt die Länge?
			if (erfolgreich && zahlstellenNummer.Length != 8)
			{
				info = "Die Zahlstellennummer ist ungültig!";
				erfolgreich = false;
			}

			// Nur Zahlen?
			if (erfolgreich && zahlstellenNummer.Any(t => t < '0' || t > '9'))
			{
				info = "Die Zahlstellennummer darf nur Ziffern enthalten!";
				erfolgreich = false;
			}

			// Zahlstelle?
			if (erfolgreich && string.CompareOrdinal(zahlstellenNummer.Substring(0, 3), "106") != 0
					&& string.CompareOrdinal(zahlstellenNummer.Substring(0, 3), "107") != 0
					&& string.CompareOrdinal(zahlstellenNummer.Substring(0, 3), "108") != 0)
			{
				info = "Die Zahlstellennummer muss mit \"106\", \"107\" oder \"108\" beginnen!";
				erfolgreich = false;
			}

			return erfolgreich;
		}

		#endregion zahlstellenummer

		#region Institutionskennzeichen

		/// <summary>
		/// testet ob institutionsKennzeichen gültig ist.
		/// </summary>
		/// <param name="institutionsKennzeichen">Institutionskennzeichen</param>
		/// <returns>true falls institutionsKennzeichen gültig ist bzw false falls institutionsKennzeichen ungültig</returns>
		public static Boolean IstInstitutionskennzeichen(String institutionsKennzeichen)
		{
			String err;
			return IstInstitutionskennzeichen(institutionsKennzeichen, out err);
		}

		/// <summary>
		/// testet ob institutionsKennzeichen gültig ist. Im Fehlerfall wird ein Text mit der Fehlerinformation in err ausgegeben.
		/// </summary>
		/// <param name="institutionsKennzeichen">Institutionskennzeichen</param>
		/// <param name="err">Fehlerinformation</param>
		/// <returns>true falls institutionsKennzeichen gültig ist bzw false falls institutionsKennzeichen ungültig</returns>
		public static Boolean IstInstitutionskennzeichen(String institutionsKennzeichen, out string err)
		{
			Boolean erfolgreich = true;
			int summe = 0;

			err = string.Empty;

			// Leerstring?
			if (string.IsNullOrEmpty(institutionsKennzeichen))
			{
				err = "Das Institutionskennzeichen ist leer!";
				erfolgreich = false;
			}

			// Stimmt die Länge?
			if (erfolgreich && institutionsKennzeichen.Length != 9)
			{
				err = "Das Institutionskennzeichen ist ungültig!";
				erfolgreich = false;
			}

			// Nur Zahlen?
			if (erfolgreich && institutionsKennzeichen.Any(t => t < '0' || t > '9'))
			{
				err = "Das Institutionskennzeichen darf nur Ziffern enthalten!";
				erfolgreich = false;
			}

			// Prüfziffer berechnen;
			if (erfolgreich)
			{
				int multiplikator = 2;

				// Ziffern multipliziert mit 2 1 2 1 ...
				for (int i = 2; i < 8; i++)
				{
					char z = institutionsKennzeichen[i];

					int zahlAnPosition = multiplikator * (z - '0');
					summe += QuerSumme(zahlAnPosition);

					multiplikator = multiplikator == 2 ? 1 : 2;
				}
			}

			if (!erfolgreich)
			{
				return false;
			}

			// es gibt nur eine gültig Prüfsumme mit dem Modulo
			summe %= 10;
			if (Convert.ToChar(institutionsKennzeichen.Substring(8, 1)) == Convert.ToChar(summe + '0'))
			{
				return true;
			}

			err = "Das Institutionskennzeichen ist ungültig!";
			return false;
		}

		#endregion Institutionskennzeichen

		#region Private Methoden

		private static int QuerSumme(int zahl)
		{
			// Input is at most 2*9 = 18 here, so the result is the sum of one or two digits (for
			// example 14 → 5). A negative value would throw, because "-" cannot be converted.
			return zahl.ToString(CultureInfo.InvariantCulture).Select(ch => Convert.ToInt32(ch.ToString(CultureInfo.InvariantCulture))).ToList().Aggregate(0, (current, i) => current + i);
		}

		#endregion Private Methoden

		#region Assembly Attribute Accessors

		public static string AssemblyCompany
		{
			get
			{
				// This reads the company of the assembly that contains Helper, not of the calling
				// application.
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
				if (attributes.Length > 0)
				{
					return ((AssemblyCompanyAttribute)attributes[0]).Company;
				}
				return "";
			}
		}

		#endregion Assembly Attribute Accessors

		#region WirdProgrammAusgefuehrt

		/// <summary>
		/// Überprüft, ob ein Programm gestartet ist
		/// </summary>
		/// <param name="programmName">Der Programm Name bzw der Pfad und Programm Name</param>
		/// <param name="pid">PID falls das Programm ausgeführt wird</param>
		/// <param name="mainWindowHandle">Handle falls das Programm ausgeführt wird</param>
		/// <returns>true falls das Programm ausgeführt wird, ansonsten false</returns>
		/// <remarks>
		/// Wird die Datei mit der Extension *.exe oder der volle Pfad zu der Exe-Datei angegeben wird die Datei mit der Extension entfernt.
		/// </remarks>
		public static bool WirdProgrammAusgefuehrt(string programmName, out long pid, out IntPtr mainWindowHandle)
		{
			bool erfolgreich = false;
			pid = 0;
			mainWindowHandle = IntPtr.Zero;

			string procName = programmName;

			// entferne Exe-Endung
			if (procName.IndexOf(".exe", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				procName = procName.ToLower(CultureInfo.InvariantCulture).Replace(".exe", string.Empty);
			}

			// bereinige Pfadangaben
			int pos = procName.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase);
			if (pos >= 0)
			{
				procName = procName.Substring(pos + 1);
			}

			// überprüfe durch GetProcesses, ob das Programm bereit gestartet ist
			try
			{
				// seit .NET Framework 4.0 sollte GetProcessesByName die Holzhammer Methode aus GetProcesses, GetProcessById, GetProcessByName ersetzen
				Process[] processList = Process.GetProcessesByName(procName);
				// Only the first matching process is reported; with several instances, which one
				// is returned is not defined.
				foreach (Process theprocess in processList)
				{
					pid = theprocess.Id;
					mainWindowHandle = theprocess.MainWindowHandle;
					erfolgreich = true;
					break;
				}
			}
			catch { }

			return erfolgreich;
		}

		#endregion WirdProgrammAusgefuehrt

		/// <summary>
		/// Stellt statische Methoden zum Klonen von Instanzen bereit
		/// </summary>
		public static class CloneManager
		{
			#region Public Methods

			/// <summary>
			///  Clont die Instanz des T-Objects
			/// </summary>
			/// <param name="instance">Instanz des Objects zum Klonen</param>
			/// <returns>Ein Klon der Instanz</returns>
			public static T Clone<T>(T instance) where T : class
			{
				if (instance == null)
					return default(T);

				// BinaryFormatter makes a deep copy; the whole object graph must be marked
				// [Serializable], otherwise Serialize throws.
				BinaryFormatter formatter = new BinaryFormatter();

				using (MemoryStream memStream = new MemoryStream())
				{
					formatter.Serialize(memStream, instance);
					// The stream is set back to the start, because Deserialize reads from the
					// current position.
					memStream.Seek(0, SeekOrigin.Begin);
					return formatter.Deserialize(memStream) as T;
				}
			}
			#endregion Public Methods
		}
	}
}
