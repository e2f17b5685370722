using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Solratia.dakota
{
	/// <summary>
	/// Verwaltet das Einlesen und Speichern von Annahmestellenlisten
	/// </summary>
	public class Annahmestellen : KonfigurationBase
	{
		/// <summary>Property für eine Instanz der Klasse <see cref="Konfiguration">Konfiguration</see></summary>
		private readonly Konfiguration konfiguration;

		/// <summary>Property für den Dateinamen der Konfigurationsdatei</summary>
		private string konfigurationsdatei;

		/// <summary>
		/// Initialisiert eine neue Instanz der Klasse <see cref="Annahmestellen"/>.
		/// </summary>
		/// <param name="konfiguration"></param>
		public Annahmestellen(Konfiguration konfiguration)
		{
			// The Konfiguration instance supplies the system directory, the variant and all INI
			// read and write helpers, so every member below depends on it being set.
			this.konfiguration = konfiguration;
			this.AnnahmestellenListe = new List<Annahmestelle>();
		}

		/// <summary>
		/// Liste mit Dateinamen der Annahmestellen
		/// </summary>
		public List<Annahmestelle> AnnahmestellenListe { get; set; }

		/// <summary>
		/// Liste mit Dateinamen der Annahmestellen
		/// des zusätzlichen Bundle
		/// </summary>
		private List<Annahmestelle> AnnahmestellenListeAdditional { get; set; }

		/// <summary>
		/// Property für den Dateinamen der Konfigurationsdatei
		/// </summary>
		private string Konfigurationsdatei
		{
			// With no file chosen yet, the path falls back to the system directory with the
			// pattern "Annahmest.???", which SetConfigurationFile receives as the default
			// candidate.
			get { return string.IsNullOrWhiteSpace(this.konfigurationsdatei) ? Path.Combine(this.konfiguration.SystemVerzeichnis, "Annahmest.???") : this.konfigurationsdatei; }
			set { this.konfigurationsdatei = value; }
		}

		/// <summary>
		/// Rücklieferung der Annahmestellen
		/// </summary>
		/// <param name="datei">Dateiname der Annahmestellendatei</param>
		/// <param name="err">Fehler</param>
		/// <returns></returns>
		public bool GetAnnahmestellen(string datei, out string err)
		{
			// An empty argument resets the remembered file, so the default pattern is used again
			// instead of the file from the previous call.
			if (string.IsNullOrEmpty(datei))
			{
				this.Konfigurationsdatei = string.Empty;
			}

			if (!this.SetConfigurationFile(this.konfiguration, datei, this.Konfigurationsdatei, Konfiguration.AccessType.Lesen, out string tmpKonfigurationsdatei, out err))
			{
				return false;
			}

			this.Konfigurationsdatei = tmpKonfigurationsdatei;

			string[] sections = this.konfiguration.GetAllParents(this.Konfigurationsdatei, out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
				return false;
			}

			// The list is cleared only after the section names were read, so a failing read leaves
			// the previous list in place; a failing section later leaves it partly filled.
			this.AnnahmestellenListe.Clear();
			foreach (string section in sections)
			{
				Annahmestelle annahmestelle = new Annahmestelle();
				if (!this.GetAnnahmestelle(this.Konfigurationsdatei, section, ref annahmestelle, out err))
				{
					err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
					return false;
				}

				// Entries from the additional bundle file are marked as additional at once,
				// because that file is read recursively through GetAdditional.
				if (string.Compare(Path.GetFileName(this.Konfigurationsdatei), "AnnahmestZusatz.ini", StringComparison.InvariantCultureIgnoreCase) == 0)
				{
					annahmestelle.IsAdditional = true;
				}

				this.AnnahmestellenListe.Add(annahmestelle);
			}

			// For the main file every flag is reset and set again only for IDs that also appear in
			// AnnahmestZusatz.ini, compared without regard to case.
			if (string.Compare(Path.GetFileName(datei), "AnnahmestZusatz.ini", StringComparison.InvariantCultureIgnoreCase) != 0)
			{
				foreach (Annahmestelle annahmestelle in this.AnnahmestellenListe)
				{
					annahmestelle.IsAdditional = false;
				}
				// This reads the additional file through a second Annahmestellen instance; because
				// its argument is that file's name, the recursion stops after one level.
				this.AnnahmestellenListeAdditional = this.GetAdditional();
				foreach (Annahmestelle annahmestelleA in this.AnnahmestellenListeAdditional)
				{
					foreach (Annahmestelle annahmestelle in this.AnnahmestellenListe)
					{
						if (string.Compare(annahmestelleA.Id, annahmestelle.Id, StringComparison.InvariantCultureIgnoreCase) == 0)
						{
							annahmestelle.IsAdditional = true;
						}
					}
				}
			}

			return true;
		} 

		/// <summary>
		/// Annahmestelle Liste für zusätzliches Bundle holen
		/// </summary>
		/// <returns>List<Annahmestelle></returns>
		List<Annahmestelle> GetAdditional()
		{
			// A failing or missing additional file yields an empty list, so the main read never
			// fails because of it.
			this.AnnahmestellenListeAdditional?.Clear();
			var fileName = "AnnahmestZusatz.ini";
			fileName = Path.Combine(this.konfiguration.SystemVerzeichnis, fileName);
			if (File.Exists(fileName))
			{
				Annahmestellen annahmestellenA = new Annahmestellen(this.konfiguration);
				if (annahmestellenA.GetAnnahmestellen(fileName, out var err))
				{
					return annahmestellenA.AnnahmestellenListe;
				}
			}

			return new List<Annahmestelle>();
		}

		/// <summary>
		/// Hinzufügen einer Annahmestelle 
		/// </summary>
		/// <param name="annahmestelle"></param>
		/// <param name="datei"></param>
		/// <param name="err"></param>
		/// <returns></returns>
		public bool AddAnnahmestelle(Annahmestelle annahmestelle, string datei, out string err)
		{
			err = string.Empty;

			if (!File.Exists(datei))
			{
				// A missing target file is created empty so that the read below finds a file and
				// the new entry becomes its only section.
				File.Create(datei).Dispose();
			}

			if (!this.GetAnnahmestellen(datei, out err))
			{
				return false;
			}

			// An entry whose ID is already present, compared without regard to case, is not added
			// again, but the file is still rewritten.
			if (!this.AnnahmestellenListe.Any(existingAnnahmestelle => string.Compare(existingAnnahmestelle.Id, annahmestelle.Id, StringComparison.InvariantCultureIgnoreCase) == 0))
			{
				this.AnnahmestellenListe.Add(annahmestelle);
			}

			return this.SetAnnahmestellen(datei, out err);
		}

		/// <summary>
		/// Hinzufügen von Annahmestellen aus einer anderen Datei
		/// </summary>
		/// <param name="datei"></param>
		/// <param name="err"></param>
		/// <returns></returns>
		public bool AddAnnahmestellen(string datei, out string err)
		{
			err = string.Empty;

			if (!File.Exists(datei))
			{
				// A missing source file is no error and leaves both the list and the stored file
				// untouched.
				return true;
			}

			string[] sections = this.konfiguration.GetAllParents(datei, out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				err = this.konfiguration.GetErr(datei, err);
				return false;
			}

			foreach (string section in sections)
			{
				Annahmestelle annahmestelle = new Annahmestelle();
				if (!this.GetAnnahmestelle(datei, section, ref annahmestelle, out err))
				{
					err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
					return false;
				}

				// This checks the remembered target file, not the source file being merged, to
				// decide the additional flag.
				if (string.Compare(Path.GetFileName(this.Konfigurationsdatei), "AnnahmestZusatz.ini", StringComparison.InvariantCultureIgnoreCase) == 0)
				{
					annahmestelle.IsAdditional = true;
				}

				// Prüfen ob die Annahmestelle schon in der Datei enthalten ist
				if (!this.AnnahmestellenListe.Any(existingAnnahmestelle => string.Compare(existingAnnahmestelle.Id, annahmestelle.Id, StringComparison.InvariantCultureIgnoreCase) == 0))
				{
					this.AnnahmestellenListe.Add(annahmestelle);
				}
			}

			// The merged list is written back to the file read earlier; with no file read yet,
			// SetAnnahmestellen falls back to the default file name.
			return this.SetAnnahmestellen(this.konfigurationsdatei, out err);
		}

		/// <summary>
		/// Rücklieferung der Annahmestelle
		/// </summary>
		/// <param name="datei">Dateiname der Annahmestellendatei</param>
		/// <param name="section">Section</param>
		/// <param name="annahmestelle">Entsprechende Annahmestelle der Section</param>
		/// <param name="err">Fehler</param>
		/// <returns></returns>
		private bool GetAnnahmestelle(string datei, string section, ref Annahmestelle annahmestelle, out string err)
		{
			// Verschlüsselungsverfahren
			Crypt crypt = new Crypt();
			// The section name itself encodes the encryption procedure, and an unknown prefix
			// fails the whole entry before any key is read.
			annahmestelle.VerschluesselungsVerfahren = crypt.GetVerschluesselungsverfahrenEnum(section, out err);
			if(!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}
			
			if (!this.GetAnnahmestellePart1(datei, section, ref annahmestelle, out err))
			{
				return false;
			}

			if (!this.GetAnnahmestellePart2(datei, section, ref annahmestelle, out err))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Rücklieferung der Annahmestelle 1. Teil
		/// </summary>
		/// <param name="datei">Dateiname der Annahmestellendatei</param>
		/// <param name="section">Section</param>
		/// <param name="annahmestelle">Entsprechende Annahmestelle der Section</param>
		/// <param name="err">Fehler</param>
		/// <returns></returns>
		private bool GetAnnahmestellePart1(string datei, string section, ref Annahmestelle annahmestelle, out string err)
		{
			// Id
			annahmestelle.Id = this.konfiguration.LeseWert(datei, section, this.konfiguration.DakotaVariante == Variante.DakotaVariante.Berechtigte ? "BN" : "IK", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// KassenArt
			annahmestelle.KassenArt = this.konfiguration.LeseWert(datei, section, "KASSENART", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// ID des physikalischen Empfänger
			annahmestelle.IdPhysikalischerEmpfaenger = this.konfiguration.LeseWert(datei, section, "PEMP", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// Institution
			annahmestelle.Institution = this.konfiguration.LeseWert(datei, section, "NAME", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// Strasse
			annahmestelle.Strasse = this.konfiguration.LeseWert(datei, section, "STRASSE", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// Postleitzahl
			annahmestelle.Postleitzahl = this.konfiguration.LeseWert(datei, section, "PLZ", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// Ort
			annahmestelle.Ort = this.konfiguration.LeseWert(datei, section, "ORT", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// Ansprechpartner
			annahmestelle.AnsprechPartner = this.konfiguration.LeseWert(datei, section, "ANSPRECHPARTNER", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// Email
			annahmestelle.EmailAdresse.Adresse = this.konfiguration.LeseWert(datei, section, "EMAIL", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// Telefon
			annahmestelle.Telefon.Nummer = this.konfiguration.LeseWert(datei, section, "TELEFON", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// Telefax
			annahmestelle.Telefax.Nummer = this.konfiguration.LeseWert(datei, section, "FAX", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Rücklieferung der Annahmestelle 2. Teil
		/// </summary>
		/// <param name="datei">Dateiname der Annahmestellendatei</param>
		/// <param name="section">Section</param>
		/// <param name="annahmestelle">Entsprechende Annahmestelle der Section</param>
		/// <param name="err">Fehler</param>
		/// <returns></returns>
		private bool GetAnnahmestellePart2(string datei, string section, ref Annahmestelle annahmestelle, out string err)
		{
			// GültigVon
			annahmestelle.ZertifikatGueltigVon = this.konfiguration.LeseWertDateTime(datei, section, "ZERTAB", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// GültigBis
			annahmestelle.ZertifikatGueltigBis = this.konfiguration.LeseWertDateTime(datei, section, "ZERTBIS", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// Seriennummer
			annahmestelle.SerienNummer = this.konfiguration.LeseWert(datei, section, "SERIENNR", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// SchlüsselSize
			annahmestelle.KeyBitLength = this.konfiguration.LeseWertInt(datei, section, "KEYBITLENGTH", out err);
			if (!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Die Kassenart einer Annahmestelle einer Kasse zuordnen
		/// </summary>
		/// <param name="empfaengerId">Die Id der Annahmestelle</param>
		/// <param name="verschluesselungsverfahren">Das Verschlüsselungsverfahren</param>
		/// <param name="variante">Die EdifactVariant der Datei</param>
		/// <returns></returns>
		public string GetKassenArt(string empfaengerId, Crypt.EncryptionType verschluesselungsverfahren, Variante.DakotaVariante variante)
		{
			foreach (Annahmestelle annahmestelle in this.AnnahmestellenListe)
			{
				if (annahmestelle.VerschluesselungsVerfahren != verschluesselungsverfahren || string.Compare(annahmestelle.Id, empfaengerId, StringComparison.OrdinalIgnoreCase) != 0)
				{
					continue;
				}

				// Outside the Berechtigte variant the first 8 characters of the ID serve as the
				// health insurer kind; an ID shorter than 8 characters throws here.
				return variante == Variante.DakotaVariante.Berechtigte ? annahmestelle.KassenArt : annahmestelle.Id.Substring(0, 8);
			}

			// "Sonstige" is returned when no entry matches both the ID and the encryption
			// procedure.
			return "Sonstige";
		}

		/// <summary>
		/// Den Namen einer Annahmestelle einer Kasse zuordnen
		/// </summary>
		/// <param name="empfaengerId">Die Id der Annahmestelle</param>
		/// <param name="verschluesselungsverfahren">Das Verschlüsselungsverfahren</param>
		/// <returns></returns>
		public string GetName(string empfaengerId, Crypt.EncryptionType verschluesselungsverfahren)
		{
			foreach (Annahmestelle annahmestelle in this.AnnahmestellenListe)
			{
				if (annahmestelle.VerschluesselungsVerfahren != verschluesselungsverfahren || string.Compare(annahmestelle.Id, empfaengerId, StringComparison.OrdinalIgnoreCase) != 0)
				{
					continue;
				}
				
				return annahmestelle.Institution;
			}
			return "Sonstige";
		}

		/// <summary>
		/// Die E-Mail Adresse für eine Annahmestellen-Id und einem Verschlüsselungsverfahren ermitteln
		/// </summary>
		/// <param name="empfaengerId">Die Id der Annahmestelle</param>
		/// <param name="verschluesselungsverfahren">Das Verschlüsselungsverfahren</param>
		/// <returns></returns>
		public EmailAdresse GetEmailAdresse(string empfaengerId, Crypt.EncryptionType verschluesselungsverfahren)
		{
            // Returns null when no entry matches.
            return this.AnnahmestellenListe
				.Where(annahmestelle => annahmestelle.VerschluesselungsVerfahren == verschluesselungsverfahren) 
				.Where(annahmestelle => string.Compare(annahmestelle.Id, empfaengerId, StringComparison.OrdinalIgnoreCase) == 0)
				.Select(annahmestelle => annahmestelle.EmailAdresse)
				.FirstOrDefault();
		}

		/// <summary>
		/// Den physikalischen Empfänger für eine Annahmestellen-Id und einem Verschlüsselungsverfahren ermitteln
		/// </summary>
		/// <param name="empfaengerId">Die Id der Annahmestelle</param>
		/// <param name="verschluesselungsverfahren">Das Verschlüsselungsverfahren</param>
		/// <returns></returns>
		public string GetPhysikalischerEmpfaenger(string empfaengerId, Crypt.EncryptionType verschluesselungsverfahren)
		{
			foreach (Annahmestelle annahmestelle in this.AnnahmestellenListe)
			{
				if (annahmestelle.VerschluesselungsVerfahren != verschluesselungsverfahren || string.Compare(annahmestelle.Id, empfaengerId, StringComparison.OrdinalIgnoreCase) != 0)
				{
					continue;
				}

				// Without an explicit physical receiver the entry's own ID is the receiver.
				if(!string.IsNullOrWhiteSpace(annahmestelle.IdPhysikalischerEmpfaenger))
				{
					return annahmestelle.IdPhysikalischerEmpfaenger;
				}
				else
				{
					return annahmestelle.Id;
				}
				
			}
			return string.Empty;
		}

		/// <summary>
		/// Speichern der Annahmestellen an die im Konstruktor übergebene Konfigurationsdatei
		/// </summary>
		/// <param name="datei">Dateiname der Annahmestellendatei</param>
		/// <param name="err">Fehler</param>
		/// <returns></returns>
		public bool SetAnnahmestellen(string datei, out string err)
		{
			// As when reading, an empty argument falls back to the default file name.
			if (string.IsNullOrEmpty(datei))
			{
				this.Konfigurationsdatei = string.Empty;
			}

			if (!this.SetConfigurationFile(this.konfiguration, datei,this.Konfigurationsdatei, Konfiguration.AccessType.Schreiben, out string tmpKonfigurationsdatei, out err))
			{
				return false;
			}

			this.Konfigurationsdatei = tmpKonfigurationsdatei;

			// Sicherungskopie erstellen
			if (!ErstelleSicherungskopieDerDatei(tmpKonfigurationsdatei, out var dateinameDerSicherungsKopie, out err))
			{
				return false;
			}

			// Inhalt der Datei löschen
			if (!Helper.LoescheDatei(tmpKonfigurationsdatei, out err))
			{
				if (!this.StelleSicherungskopieWiederHer(dateinameDerSicherungsKopie, tmpKonfigurationsdatei, out string err1))
				{
					this.konfiguration.logger?.Warn(err1);
				}
				return false;
			}
			
			// für jede Annahmestelle einen neue Section in der Datei erzeugen
			int lfdNr = 1;
			foreach (Annahmestelle annahmestelle in this.AnnahmestellenListe)
			{
				if (string.IsNullOrWhiteSpace(annahmestelle.Id))
				{
					continue;
				}

				if (!this.SetAnnahmestelle(tmpKonfigurationsdatei, annahmestelle, lfdNr, out err))
				{
					err = this.konfiguration.SetErr(tmpKonfigurationsdatei, err);
					if (!this.StelleSicherungskopieWiederHer(dateinameDerSicherungsKopie, tmpKonfigurationsdatei, out string err1))
					{
						this.konfiguration.logger?.Warn(err1);
					}
					return false;
				}
				lfdNr++;
			}
			// After success a backup that cannot be deleted is only logged and does not fail the
			// save.
			if (!Helper.LoescheDatei(dateinameDerSicherungsKopie, out string err2))
			{
				this.konfiguration.logger?.Warn(err2);
			}
            return true;
		}

		/// <summary>
		/// Erstellt von der übergebenen Datei eine Sicherungskopie
		/// Datei bekommt den Namen "dateinameDerSicherungsKopie" + ".bak"
		/// </summary>
		/// <param name="datei">Dateiname der Datei. Es ist zu bachten,
		/// dass der Pfad vollständig(inkl. Dateiname) sein muss</param>
		/// <param name="dateinameDerSicherungsKopie">Dateiname der Datei. Es ist zu bachten,
		/// dass der Pfad vollständig(inkl. Dateiname) sein muss</param>
		/// <param name="err">Fehlermeldung</param>
		/// <returns>True wenn die Sicherungskopie erfolgreich erstellt wurde, ansonsten False</returns>
		private static bool ErstelleSicherungskopieDerDatei(string datei, out string dateinameDerSicherungsKopie, out string err)
		{
			err = string.Empty;
			// An existing ".bak" file of the same name is overwritten.
			dateinameDerSicherungsKopie = datei + ".bak";

			try
			{
				File.Copy(datei, dateinameDerSicherungsKopie, true);
			}
			catch (Exception e)
			{
				err = string.Format(DakotaConstant.FormatProvider, "Die Sicherungskopie der Datei \"{0}\" kann nicht erstellt werden! {1}", datei, e.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Stellt von der Datei die Sicherungskopie wieder her.
		/// Nach dem das File geschrieben wurde wird die Sicherungskopie gelöscht.
		/// </summary>
		/// <param name="dateinameDerSicherungsKopie">Dateiname der Datei. Es ist zu bachten,
		/// dass der Pfad vollständig(inkl. Dateiname) sein muss</param>
		/// <param name="datei">Dateiname der Datei. Es ist zu bachten,
		/// dass der Pfad vollständig(inkl. Dateiname) sein muss</param>
		/// <param name="err">Fehlermeldung</param>
		/// <returns></returns>
		private bool StelleSicherungskopieWiederHer(string dateinameDerSicherungsKopie, string datei, out string err)
		{
			err = string.Empty;

			try
			{
				// The backup is deleted only after the copy back succeeded, so a failed copy
				// leaves it on disk.
				File.Copy(dateinameDerSicherungsKopie, datei, true);
				File.Delete(dateinameDerSicherungsKopie);
			}
			catch (Exception e)
			{
				err = string.Format(DakotaConstant.FormatProvider, "Die Sicherungskopie der Datei \"{0}\" kann nicht wiederhergestellt werden! {1}", datei, e.Message);
				return false;
			}
			this.konfiguration.logger?.Debug(string.Format(DakotaConstant.FormatProvider, "Die Sicherungskopie der Datei \"{0}\" wurde wiederhergestellt!", datei));
			return true;
		}

		/// <summary>
		/// Schreibt eine Annahmestelle an die übergebene Stelle in die Annahmestellendatei
		/// </summary>
		/// <param name="datei">Dateiname der Annahmestellendatei</param>
		/// <param name="annahmestelle">Die zie speichernde Annahmestelle</param>
		/// <param name="lfdNr">Erhöhungswert der automatisch zur Section hinzugefügt wird</param>
		/// <param name="err">Fehler</param>
		/// <returns></returns>
		private bool SetAnnahmestelle(string datei, Annahmestelle annahmestelle, int lfdNr, out string err)
		{
			// bilden der Section je nach Verschlüsselungsverfahren
			Crypt crypt = new Crypt();
			// The section name is procedure text + "BN" or "IK" + running number, which
			// GetAnnahmestelle decodes again by its prefix.
			string section = string.Format(DakotaConstant.FormatProvider, "{0}{1}{2}", crypt.GetVerschluesselungsverfahrenText(annahmestelle.VerschluesselungsVerfahren, out err), this.konfiguration.DakotaVariante == Variante.DakotaVariante.Berechtigte ? "BN" : "IK", lfdNr);
			if(!string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			if (!this.SetAnnahmestelleAdresse(datei, annahmestelle, section, out err))
			{
				return false;
			}

			if (!this.SetAnnahmestelleAnsprechPartner(datei, annahmestelle, section, out err))
			{
				return false;
			}

			if (!this.SetAnnahmestelleZertifikat(datei, annahmestelle, section, out err))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Speichert die Annahmestellenadressinformationen an die übergebene Stelle in die Annahmestellendatei
		/// </summary>
		/// <param name="datei">Dateiname der Annahmestellendatei</param>
		/// <param name="annahmestelle">Die zie speichernde Annahmestelle</param>
		/// <param name="section">Section</param>
		/// <param name="err">Fehler</param>
		/// <returns></returns>
		private bool SetAnnahmestelleAdresse(string datei, Annahmestelle annahmestelle, string section, out string err)
		{
			// Schreiben der Id
			var keyName = this.konfiguration.DakotaVariante == Variante.DakotaVariante.Berechtigte ? "BN" : "IK";
			// This step fails only when SchreibeWert returns false and also reports an error text.
			if (!this.konfiguration.SchreibeWert(datei, section, keyName, annahmestelle.Id, out err) && !string.IsNullOrWhiteSpace(err))
			{
				return false;
			}

			// Schreiben der Kassenart (Nur, wenn KassenArt nicht empty ist, bzw. wir nicht im Bund sind)
			if(this.konfiguration.DakotaVariante == Variante.DakotaVariante.Berechtigte 
				&& !this.konfiguration.SchreibeWert(datei, section, "KASSENART", annahmestelle.KassenArt, out err))
			{
				return false;
			}

			// ID des physikalischen Empfänger (wenn vorhanden)
			if(!string.IsNullOrWhiteSpace(annahmestelle.IdPhysikalischerEmpfaenger))
			{
				if (!this.konfiguration.SchreibeWert(datei, section, "PEMP", annahmestelle.IdPhysikalischerEmpfaenger, out err))
				{
					return false;
				}
			}

			// Schreiben des Namen (institution)
			if(!string.IsNullOrWhiteSpace(annahmestelle.Institution))
			{
				if (!this.konfiguration.SchreibeWert(datei, section, "NAME", annahmestelle.Institution, out err))
				{
					return false;
				}
			}

			// Schreiben der Strasse
			if(!string.IsNullOrWhiteSpace(annahmestelle.Strasse))
			{
				if (!this.konfiguration.SchreibeWert(datei, section, "STRASSE", annahmestelle.Strasse, out err))
				{
					return false;
				}
			}
			
			// Schreiben der Postleitzahl
			if(!string.IsNullOrWhiteSpace(annahmestelle.Postleitzahl))
			{
				if (!this.konfiguration.SchreibeWert(datei, section, "PLZ", annahmestelle.Postleitzahl, out err))
				{
					return false;
				}
			}

			// Schreiben des Ortes
			if(!string.IsNullOrWhiteSpace(annahmestelle.Ort))
			{
				if (!this.konfiguration.SchreibeWert(datei, section, "ORT", annahmestelle.Ort, out err))
				{
					return false;
				}
			}
			
			return true;
		}

		/// <summary>
		/// Speichert die Ansprechpartnerinformationen an die übergebene Stelle in die Annahmestellendatei
		/// </summary>
		/// <param name="datei">Dateiname der Annahmestellendatei</param>
		/// <param name="annahmestelle">Die zie speichernde Annahmestelle</param>
		/// <param name="section">Section</param>
		/// <param name="err">Fehler</param>
		/// <returns></returns>
		private bool SetAnnahmestelleAnsprechPartner(string datei, Annahmestelle annahmestelle, string section, out string err)
		{
			err = string.Empty;

			// Schreiben des Ansprechpartner (name)
			if(!string.IsNullOrWhiteSpace(annahmestelle.AnsprechPartner))
			{
				if (!this.konfiguration.SchreibeWert(datei, section, "ANSPRECHPARTNER", annahmestelle.AnsprechPartner, out err))
				{
					return false;
				}
			}

			// Schreiben der EMail 
			if(!string.IsNullOrWhiteSpace(annahmestelle.EmailAdresse.Adresse))
			{
				if (!this.konfiguration.SchreibeWert(datei, section, "EMAIL", annahmestelle.EmailAdresse.Adresse, out err))
				{
					return false;
				}
			}

			// Schreiben der Telefon-Nr.
			if(!string.IsNullOrWhiteSpace(annahmestelle.Telefon.Nummer))
			{
				if (!this.konfiguration.SchreibeWert(datei, section, "TELEFON", annahmestelle.Telefon.Nummer, out err))
				{
					return false;
				}
			}

			// Schreiben der Fax-Nr.
			if(!string.IsNullOrWhiteSpace(annahmestelle.Telefax.Nummer))
			{
				if (!this.konfiguration.SchreibeWert(datei, section, "FAX", annahmestelle.Telefax.Nummer, out err))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Speichert die Zertifikatsinformationen an die übergebene Stelle in die Annahmestellendatei
		/// </summary>
		/// <param name="datei">Dateiname der Annahmestellendatei</param>
		/// <param name="annahmestelle">Die zie speichernde Annahmestelle</param>
		/// <param name="section">Section</param>
		/// <param name="err">Fehler</param>
		/// <returns></returns>
		private bool SetAnnahmestelleZertifikat(string datei, Annahmestelle annahmestelle, string section, out string err)
		{
			// Schreiben des Annahmestellenzertifikatsbeginns
			if(annahmestelle.ZertifikatGueltigVon.HasValue 
				&& !this.konfiguration.SchreibeWert(datei, section, "ZERTAB", annahmestelle.ZertifikatGueltigVon, out err))
			{
				return false;
			}

			// Schreiben des Annahmestellenzertifikatsende
			if(annahmestelle.ZertifikatGueltigBis.HasValue 
				&& !this.konfiguration.SchreibeWert(datei, section, "ZERTBIS", annahmestelle.ZertifikatGueltigBis, out err))
			{
				return false;
			}

			// Schreiben der Seriennummer
			if (!this.konfiguration.SchreibeWert(datei, section, "SERIENNR", annahmestelle.SerienNummer, out err))
			{
				return false;
			}

			// Schreiben der Schlüssellänge
			if (!this.konfiguration.SchreibeWert(datei, section, "KEYBITLENGTH", annahmestelle.KeyBitLength, out err))
			{
				return false;
			}
			return true;
		}
	}
}
