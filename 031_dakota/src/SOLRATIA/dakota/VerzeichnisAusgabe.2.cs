/*
 * Copies a list of source files into a subdirectory of an output directory and then writes a text
 * file with a given information text next to them. The caller fills Einstellungen (root directory)
 * and Kommunikation (subdirectory, source files, information text and file name) and then calls
 * KopiereDatei. KopiereDatei validates these values, creating missing directories on the way,
 * checks whether any target file already exists, copies the files and finally writes the
 * information file. Errors are reported through an out string and the returned KopierEnum value
 * rather than by exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SOLRATIA.dakota
{
	/// <summary>
	/// Die Daten und Funktionen für die Ausgabe von Dateien in ein Verzeichnis.
	/// </summary>
	public class VerzeichnisAusgabe
	{
		#region Constructors

		public VerzeichnisAusgabe()
		{
			// Both parts are created here, and the file list starts empty, so ParameterGueltig can
			// read Dateien.Count without the caller assigning a list.
			Einstellungen = new VerzeichnisEinstellungen();
			Kommunikation = new VerzeichnisKommunikation
			{
				Dateien = new List<string>()
			};
		}
		#endregion

		/// <summary>
		/// Numbering starts at 1, so default(KopierEnum), which is 0, is none of the named results.
		/// </summary>
		public enum KopierEnum
		{
			DateiExistiert = 1,
			Kopiert,
			Fehlgeschlagen,
			DateiExistiertNicht
		}

		public VerzeichnisEinstellungen Einstellungen;

		public VerzeichnisKommunikation Kommunikation;

		/// <summary>
		/// The steps run in a fixed order and stop at the first failure, so files may already be
		/// copied when writing the information file fails.
		/// </summary>
		public KopierEnum KopiereDatei(bool ueberschreiben, out string err)
		{
			//Prüfen der Parameter
			if (!ParameterGueltig(out err))
				return KopierEnum.Fehlgeschlagen;

			// DateiExistiert stops the copy only when overwriting is not allowed.
			// DateiExistiertNicht matches no case and falls through to the copy, as does
			// DateiExistiert with ueberschreiben set.
			KopierEnum exists = ZielDateienVorhanden(out err);
			switch (exists)
			{
				case KopierEnum.DateiExistiert:
					if (!ueberschreiben)
						return exists;
					break;
				case KopierEnum.Fehlgeschlagen:
					return exists;
			}


			if (!DateienInZielverzeichnisKopieren(ueberschreiben, out err))
				return KopierEnum.Fehlgeschlagen;

			if (!InformationsdateiErzeugenUndInZielverzeichnisKopieren(out err))
				return KopierEnum.Fehlgeschlagen;

			return KopierEnum.Kopiert;
		}

		private bool DateienInZielverzeichnisKopieren(bool ueberschreiben, out string err)
		{
			err = string.Empty;

			// The target directory is the same for every file; it is still built and checked on
			// each pass.
			foreach (string file in Kommunikation.Dateien)
			{
				string destPath;
				try
				{
					//den Endpfad basteln
					destPath = Path.Combine(Einstellungen.AusgabeVerzeichnis, Kommunikation.UnterVerzeichnis);
				}
				catch (Exception e)
				{

					err = string.Format(StringHelper.FormatProvider, "Das Ausgabeverzeichnis oder das Unterverzeichnis enthält einen ungültigen Wert: {0}", e.Message);
					return false;
				}

				string fileName;
				try
				{
					fileName = Path.GetFileName(file);
				}
				catch (Exception e)
				{

					err = string.Format(StringHelper.FormatProvider, "Der Name der Datei \"{0}\" kann nicht ermittelt werden: {1}", file, e.Message);
					return false;
				}

				// Path.GetFileName returns an empty string for a path that ends in a separator,
				// for example a directory path with a trailing backslash.
				if (string.IsNullOrEmpty(fileName))
				{
					err = string.Format(StringHelper.FormatProvider, "Der Name der Datei \"{0}\" ist leer!", file);
					return false;
				}

				fileName = Path.Combine(destPath, fileName);

				// Each target is checked again right before its copy, so a file that appears after
				// ZielDateienVorhanden ran is still not overwritten unless allowed.
				if (File.Exists(fileName) & !ueberschreiben)
				{
					err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert!", fileName);
					return false;
				}

				try
				{
					// Overwrite is passed as true because the existence rule was already applied
					// just above.
					File.Copy(file, fileName, true);
				}
				catch (Exception e)
				{
					err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden: {2}", file, fileName, e.Message);
					return false;
				}
			}
			return true;
		}

		private bool InformationsdateiErzeugenUndInZielverzeichnisKopieren(out string err)
		{
			err = string.Empty;

			string destPath;
			try
			{
				//den Endpfad basteln
				destPath = Path.Combine(Einstellungen.AusgabeVerzeichnis, Kommunikation.UnterVerzeichnis);
			}
			catch (Exception e)
			{

				err = string.Format(StringHelper.FormatProvider, "Das Ausgabeverzeichnis oder das Unterverzeichnis enthält einen ungültigen Wert: {0}", e.Message);
				return false;
			}

			string fileName = Path.Combine(destPath, Kommunikation.InformationsDatei);

			// An existing information file is deleted regardless of the ueberschreiben flag, so
			// each run writes a fresh one.
			if (File.Exists(fileName))
			{
				try
				{
					//vorhandene löschen
					File.Delete(fileName);
				}
				catch (Exception e)
				{
					err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden: {1}", fileName, e.Message);
					return false;
				}
			}

			// Starting with null lets the finally block close the writer only when the constructor
			// succeeded.
			StreamWriter writer = null;

			try
			{
				writer = new StreamWriter(fileName);
				writer.WriteLine(Kommunikation.InformationsText);
			}
			catch (Exception e)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht geschrieben werden: {1}", fileName, e.Message);
				return false;
			}

			finally { if (writer != null) writer.Close(); }
			return true;
		}

		/// <summary>
		/// Überprüft die Übergabeparameter, ob diese leer sind.
		/// </summary>
		/// <param name="err">Out: enthält em erzeugten Fehler</param>
		/// <returns>True: Die Parameter sind gültig</returns>
		private bool ParameterGueltig(out string err)
		{
			err = string.Empty;

			//wenn das Zielverzeichnis nicht angegeben wurde
			if (string.IsNullOrEmpty(Einstellungen.AusgabeVerzeichnis))
			{
				err = "Das Ausgabeverzeichnis wurde nicht angegeben!";
				return false;
			}

			//das zielverzeichnis wurde nicht gefunden
			if (!Directory.Exists(Einstellungen.AusgabeVerzeichnis))
				if (!Helper.CreateDirectory(Einstellungen.AusgabeVerzeichnis, out err))
					return false;


			//das Unterverzeichnis wurde nicht angegeben
			if (string.IsNullOrEmpty(Kommunikation.UnterVerzeichnis))
			{
				err = "Das Unterverzeichnis wurde nicht angegeben!";
				return false;
			}

			//das Unterverzeichnis wurde nicht gefunden
			if (!Directory.Exists(Path.Combine(Einstellungen.AusgabeVerzeichnis, Kommunikation.UnterVerzeichnis)))
				if (!Helper.CreateDirectory(Path.Combine(Einstellungen.AusgabeVerzeichnis, Kommunikation.UnterVerzeichnis), out err))
					return false;

			// An empty list is rejected here, which also means ZielDateienVorhanden never reaches
			// its final return without having checked at least one file.
			if (Kommunikation.Dateien.Count < 1)
			{
				err = String.Format(StringHelper.FormatProvider, "Die zu kopierende(n) Datei(en) wurde(n) nicht angegeben!");
				return false;
			}

			foreach (string file in Kommunikation.Dateien)
			{
				//wenn die Quelldatei nicht existiert
				if (!File.Exists(file))
				{
					err = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", file);
					return false;
				}
			}
			//Infotext ist leer
			if (string.IsNullOrEmpty(Kommunikation.InformationsText))
			{
				err = "Der Text für die Informationsdatei wurde nicht angegeben!";
				return false;
			}

			if (string.IsNullOrEmpty(Kommunikation.InformationsDatei))
			{
				err = "Der Name der  wurde nicht angegeben!";
				return false;
			}

			if (!Helper.FileNameValid(Kommunikation.InformationsDatei))
			{
				err = "Der Name der Informationsdatei ist ungültig!";
				return false;
			}

			// The information file is written into the same directory as the copies, so a matching
			// name would replace a copied file. The comparison ignores case, so "INFO.TXT" as a
			// source and "info.txt" as the information file are rejected.
			if (Kommunikation.Dateien.Select(Path.GetFileName).Any(file => string.Compare(file, Kommunikation.InformationsDatei, StringComparison.OrdinalIgnoreCase) == 0))
			{
				err = "Der Name der Informationsdatei darf nicht wie eine Quelldatei benannt werden!";
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns DateiExistiert for the first source whose target already exists, with err naming
		/// that target. It returns DateiExistiertNicht only when no target exists, and
		/// Fehlgeschlagen when a path cannot be built.
		/// </summary>
		private KopierEnum ZielDateienVorhanden(out string err)
		{
			err = string.Empty;

			foreach (string file in Kommunikation.Dateien)
			{
				string destPath;
				try
				{
					//den Endpfad basteln
					destPath = Path.Combine(Einstellungen.AusgabeVerzeichnis, Kommunikation.UnterVerzeichnis);
				}
				catch (Exception e)
				{

					err = string.Format(StringHelper.FormatProvider, "Das Ausgabeverzeichnis oder das Unterverzeichnis enthält einen ungültigen Wert: {0}", e.Message);
					return KopierEnum.Fehlgeschlagen;
				}

				string fileName;
				try
				{
					fileName = Path.GetFileName(file);
				}
				catch (Exception e)
				{

					err = string.Format(StringHelper.FormatProvider, "Der Name der Datei \"{0}\" kann nicht ermittelt werden: {1}", file, e.Message);
					return KopierEnum.Fehlgeschlagen;
				}

				if (string.IsNullOrEmpty(fileName))
				{
					err = string.Format(StringHelper.FormatProvider, "Der Name der Datei \"{0}\" ist leer!", file);
					return KopierEnum.Fehlgeschlagen;
				}

				fileName = Path.Combine(destPath, fileName);

				// A missing target moves on to the next file; the first existing one ends the
				// loop.
				if (!File.Exists(fileName)) continue;
				err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert!", fileName);
				return KopierEnum.DateiExistiert;
			}
			return KopierEnum.DateiExistiertNicht;
		}

		#region Nested type: VerzeichnisEinstellungen

		[Serializable]
		public class VerzeichnisEinstellungen
		{
			/// <summary>
			/// Root directory of the output; the subdirectory from VerzeichnisKommunikation is
			/// appended to it.
			/// </summary>
			public string AusgabeVerzeichnis { get; set; }
		}
		#endregion

		#region Nested type: VerzeichnisKommunikation

		[Serializable]
		public class VerzeichnisKommunikation
		{
			/// <summary>
			/// Appended to AusgabeVerzeichnis; it must not be empty and is created when missing.
			/// </summary>
			public string UnterVerzeichnis { get; set; }

			/// <summary>
			/// Full source paths; only their file names are kept in the target directory.
			/// </summary>
			public List<string> Dateien { get; set; }

			public string InformationsText { get; set; }

			/// <summary>
			/// Only a file name, checked by Helper.FileNameValid, combined with the target
			/// directory.
			/// </summary>
			public string InformationsDatei { get; set; }
		}
		#endregion
	}
}
