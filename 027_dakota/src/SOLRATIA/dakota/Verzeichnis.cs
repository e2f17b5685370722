/*
 * Loads, checks and stores the program's working folder paths, which live as keys of the
 * "VERZEICHNIS" section in a configuration file reached through the shared Konfiguration object.
 * GetVerzeichnis reads each key, strips trailing backslashes, fills in defaults for the backup and
 * image folders, and then validates the whole set. SetVerzeichnis validates first and only then
 * writes the keys back. Validation follows two flags: with the reading flag off it passes
 * everything, and with only the writing flag off it checks path syntax alone. The resolved
 * configuration file path is remembered between calls, so later reads and writes hit the same
 * file.
 */
using Solratia.dakota.Crypt;
using Solratia.dakota.General;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace Solratia.dakota {
	/// <summary>
	/// Verzeichnisse
	/// </summary>
	public class Verzeichnis : KonfigurationBase {
		#region private fields

		/// <summary>
		/// Supplies the system folder, the program variant and the installation type, and performs
		/// every key read, key write and error-text wrapping this class needs.
		/// </summary>
		private readonly Konfiguration konfiguration;

		/// <summary>
		/// Konfigurationsdatei
		/// </summary>
		private string konfigurationsdatei;

		#endregion

		#region ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="Verzeichnis"/> class.
		/// </summary>
		public Verzeichnis(Konfiguration konfiguration) {
			this.konfiguration = konfiguration;
			// Both check flags start as true, so a new instance runs the full set of checks until
			// a caller switches them off. With the reading flag off, VerzeichnisPruefen and
			// VerzeichnisseVerschieden pass at once and GetVerzeichnis keeps whatever Backup value
			// it reads.
			this.VerzeichnisseBeimLesenPruefen = true;
			this.VerzeichnisseBeimSchreibenPruefen = true;
		}

		#endregion

		#region public and internal properties

		/// <summary>
		/// Konfigurationsdatei
		/// </summary>
		private string Konfigurationsdatei {
			get {
				// Whitespace counts as unset, so assigning an empty or blank value restores the
				// default file inside the system folder.
				if (string.IsNullOrWhiteSpace(this.konfigurationsdatei)) {
					return System.IO.Path.Combine(this.konfiguration.SystemVerzeichnis, "Konfig.???");
				}
				else {
					return this.konfigurationsdatei;
				}
			}
			set {
				this.konfigurationsdatei = value;
			}
		}

		/// <summary>
		/// Verzeichnisse beim Lesen prüfen
		/// </summary>
		public bool VerzeichnisseBeimLesenPruefen { private get; set; }

		/// <summary>
		/// Verzeichnisse beim Schreiben prüfen
		/// </summary>
		public bool VerzeichnisseBeimSchreibenPruefen { private get; set; }


		/// <summary>
		/// Privates Datenverzeichnis
		/// Wird auf das Verzeichnis "Eigene Dateien| SOLRATIA\dakota_le\Daten" gesetzt
		/// </summary>
		/// <example>C:\Dokumente und Einstellungen\Mustermann\Eigene Dateien\SOLRATIA\dakota_le\Daten</example>
		public string Daten { get; set; }

		/// <summary>
		/// Protokollverzeichnis
		/// Wird auf das Verzeichnis "Eigene Dateien| SOLRATIA\dakota_le\Protokoll" gesetzt
		/// </summary>
		/// <example>C:\Dokumente und Einstellungen\Mustermann\Eigene Dateien\SOLRATIA\dakota_le\Protokoll</example>
		public string Protokoll { get; set; }

		/// <summary>
		/// Schlüsselverzeichnis
		/// Wird auf das Verzeichnis "Eigene Dateien| SOLRATIA\dakota_le\Versand" gesetzt
		/// </summary>
		/// <example>C:\Dokumente und Einstellungen\Mustermann\Eigene Dateien\SOLRATIA\dakota_le\Versand</example>
		public string Versand { get; set; }

		/// <summary>
		/// Backupverzeichnis
		/// Wird auf das Verzeichnis "Eigene Dateien| SOLRATIA\dakota_le\Backup" gesetzt
		/// </summary>
		/// <example>C:\Dokumente und Einstellungen\Mustermann\Eigene Dateien\SOLRATIA\dakota_le\Backup</example>
		public string Backup { get; set; }

		/// <summary>
		/// Eingangsverzeichnis für verschlüsselte Dateien ( .PGP, .SEC, .PKE )
		/// Wird auf das Verzeichnis "Eigene Dateien| SOLRATIA\dakota_le\EncIn" gesetzt
		/// </summary>
		/// <example>C:\Dokumente und Einstellungen\Mustermann\Eigene Dateien\SOLRATIA\dakota_le\EncIn</example>
		public string EingangVerschluesselt { get; set; }

		/// <summary>
		/// Ausgangsverzeichnis für entschlüsselte Dateien
		/// Wird auf das Verzeichnis "Eigene Dateien| SOLRATIA\dakota_le\EncOut" gesetzt
		/// </summary>
		/// <example>C:\Dokumente und Einstellungen\Mustermann\Eigene Dateien\SOLRATIA\dakota_le\EncOut</example>
		public string AusgangEntschluesselt { get; set; }

		/// <summary>
		/// Pfad der freien eXTra-Nutzdatendateien (für eXTra.Mail)
		/// Wird auf das Verzeichnis "Eigene Dateien| SOLRATIA\dakota_le\Extra" gesetzt
		/// </summary>
		/// <example>C:\Dokumente und Einstellungen\Mustermann\Eigene Dateien\SOLRATIA\dakota_le\Extra</example>
		public string Extra { get; set; }
		/// <summary>
		/// Only GetVerzeichnis assigns this value, from the key KOMMAILFUNC, and only for the
		/// DakotaLE variant. SetVerzeichnis writes it back only when it is non-blank.
		/// </summary>
		public string ExtraInfo { get; private set; }

		/// <summary>
		/// Ausgabeverzeichnis
		/// </summary>
		public string ImgVerzeichnis { get; set; }

		/// <summary>
		/// Gets the specified err.
		/// </summary>
		/// <param name="err">The err.</param>
		/// <returns>Returns the directions or an error text</returns>
		public bool GetVerzeichnis(out string err) {
			// Passes an empty file name, so the overload has only the remembered
			// Konfigurationsdatei to resolve the file from.
			return this.GetVerzeichnis(string.Empty, out err);
		}

		/// <summary>
		/// Gets the verzeichnis.
		/// </summary>
		/// <param name="datei">The datei.</param>
		/// <param name="err">The err.</param>
		/// <returns>Returns the directions or an error text</returns>
		public bool GetVerzeichnis(string datei, out string err) {
			string dateiLoc;
			// Resolves the file to read from the given name and the current Konfigurationsdatei.
			// On failure err already carries the text, so it is returned as is.
			if (!this.SetConfigurationFile(this.konfiguration, datei, this.Konfigurationsdatei, Konfiguration.AccessType.Lesen, out dateiLoc, out err)) {
				return false;
			}
			this.Konfigurationsdatei = dateiLoc;

			// Each key uses the same pattern: a non-blank err after LeseWert means the read
			// failed, and GetErr adds the file to the message. Properties assigned before the
			// failing key keep their new values.
			this.Daten = this.konfiguration.LeseWert(dateiLoc, "VERZEICHNIS", "DATEN", out err);
			if (!string.IsNullOrWhiteSpace(err)) {
				err = this.konfiguration.GetErr(dateiLoc, err);
				return false;
			}

			// The trim applies only above three characters so that a drive root keeps its
			// backslash. "D:\Daten\\" becomes "D:\Daten", while "C:\" stays "C:\".
			if (!string.IsNullOrWhiteSpace(this.Daten) && this.Daten.Length > 3) {
				this.Daten = this.Daten.TrimEnd('\\');
			}

			this.Protokoll = this.konfiguration.LeseWert(dateiLoc, "VERZEICHNIS", "PROTO", out err);
			if (!string.IsNullOrWhiteSpace(err)) {
				err = this.konfiguration.GetErr(dateiLoc, err);
				return false;
			}

			if (!string.IsNullOrWhiteSpace(this.Protokoll) && this.Protokoll.Length > 3) {
				this.Protokoll = this.Protokoll.TrimEnd('\\');
			}

			this.Versand = this.konfiguration.LeseWert(dateiLoc, "VERZEICHNIS", "VERSAND", out err);
			if (!string.IsNullOrWhiteSpace(err)) {
				err = this.konfiguration.GetErr(dateiLoc, err);
				return false;
			}

			if (!string.IsNullOrWhiteSpace(this.Versand) && this.Versand.Length > 3) {
				this.Versand = this.Versand.TrimEnd('\\');
			}

			this.Backup = this.konfiguration.LeseWert(dateiLoc, "VERZEICHNIS", "BACKUP", out err);
			if (!string.IsNullOrWhiteSpace(err)) {
				err = this.konfiguration.GetErr(dateiLoc, err);
				return false;
			}

			// b ends up true when Backup is blank, or when it starts with the Windows folder
			// (case-insensitive). The Windows folder comes from WINDIR, or "C:\Windows" if that is
			// unset or cannot be read. For example, "c:\windows\temp" gives true.
			bool b = string.IsNullOrWhiteSpace(this.Backup);
			if (!b) {
				string windir;
				try {
					windir = Environment.GetEnvironmentVariable("WINDIR");
					if (string.IsNullOrWhiteSpace(windir)) {
						windir = "C:\\Windows";
					}
				}
				catch {
					windir = "C:\\Windows";
				}
				b = this.Backup.StartsWith(windir, StringComparison.OrdinalIgnoreCase);
			}
			// A blank Backup, or one inside the Windows folder, is replaced only while the reading
			// checks are on. Otherwise it is kept unchanged.
			if (this.VerzeichnisseBeimLesenPruefen && b) {
				// The default is built from the shared application data folder plus "SOLRATIA"
				// when the system folder is not user-related, otherwise from the user's documents
				// folder alone, since combining with an empty string leaves the first part
				// unchanged. The variant then picks the last folder name.
				this.Backup = Environment.GetFolderPath(!this.konfiguration.getSystemVerzeichnis.IsUserRelated ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.Personal);
				this.Backup = System.IO.Path.Combine(this.Backup, !this.konfiguration.getSystemVerzeichnis.IsUserRelated ? "SOLRATIA" : string.Empty);
				this.Backup = System.IO.Path.Combine(this.Backup, this.konfiguration.DakotaVariante == Variante.DakotaVariante.DakotaLE ? "dakota_le" : "dakota_s");
				// The computed default is written straight back to the file, so the next read
				// finds it. A write failure aborts loading with SetErr's text.
				if (!this.konfiguration.SchreibeWert(dateiLoc, "VERZEICHNIS", "BACKUP", this.Backup, out err)) {
					err = this.konfiguration.SetErr(dateiLoc, err);
					return false;
				}
			}

			if (!string.IsNullOrWhiteSpace(this.Backup) && this.Backup.Length > 3) {
				this.Backup = this.Backup.TrimEnd('\\');
			}

			this.EingangVerschluesselt = this.konfiguration.LeseWert(dateiLoc, "VERZEICHNIS", "ENCIN", out err);
			if (!string.IsNullOrWhiteSpace(err)) {
				err = this.konfiguration.GetErr(dateiLoc, err);
				return false;
			}

			if (!string.IsNullOrWhiteSpace(this.EingangVerschluesselt) && this.EingangVerschluesselt.Length > 3) {
				this.EingangVerschluesselt = this.EingangVerschluesselt.TrimEnd('\\');
			}

			this.AusgangEntschluesselt = this.konfiguration.LeseWert(dateiLoc, "VERZEICHNIS", "ENCOUT", out err);
			if (!string.IsNullOrWhiteSpace(err)) {
				err = this.konfiguration.GetErr(dateiLoc, err);
				return false;
			}

			if (!string.IsNullOrWhiteSpace(this.AusgangEntschluesselt) && this.AusgangEntschluesselt.Length > 3) {
				this.AusgangEntschluesselt = this.AusgangEntschluesselt.TrimEnd('\\');
			}

			// Extra and ExtraInfo are read only for DakotaLE. For other variants they keep
			// whatever they held before this call.
			if (this.konfiguration.DakotaVariante == Variante.DakotaVariante.DakotaLE) {
				this.Extra = this.konfiguration.LeseWert(dateiLoc, "VERZEICHNIS", "EXTRA", out err);
				if (!string.IsNullOrWhiteSpace(err)) {
					err = this.konfiguration.GetErr(dateiLoc, err);
					return false;
				}

				if (!string.IsNullOrWhiteSpace(this.Extra) && this.Extra.Length > 3) {
					this.Extra = this.Extra.TrimEnd('\\');
				}

				this.ExtraInfo = this.konfiguration.LeseWert(dateiLoc, "VERZEICHNIS", "KOMMAILFUNC", out err);
				if (!string.IsNullOrWhiteSpace(err)) {
					err = this.konfiguration.GetErr(dateiLoc, err);
					return false;
				}

				if (!string.IsNullOrWhiteSpace(this.ExtraInfo) && this.ExtraInfo.Length > 3) {
					this.ExtraInfo = this.ExtraInfo.TrimEnd('\\');
				}
			}

			// Read only for DakotaImg. A blank value falls back to "ImgAusgabe" under the system
			// folder with every "System" removed. For example, "D:\App\System" becomes "D:\App\"
			// and then "D:\App\ImgAusgabe".
			if (this.konfiguration.DakotaVariante == Variante.DakotaVariante.DakotaImg) {
				this.ImgVerzeichnis = this.konfiguration.LeseWert(dateiLoc, "VERZEICHNIS", "IMG", out err);

				if (!string.IsNullOrWhiteSpace(err)) {
					err = this.konfiguration.GetErr(dateiLoc, err);
					return false;
				}

				if (string.IsNullOrWhiteSpace(this.ImgVerzeichnis)) {
					this.ImgVerzeichnis = Path.Combine(this.konfiguration.SystemVerzeichnis.Replace("System", string.Empty), "ImgAusgabe");
				}

				if (!string.IsNullOrWhiteSpace(this.ImgVerzeichnis) && this.ImgVerzeichnis.Length > 3) {
					this.ImgVerzeichnis = this.ImgVerzeichnis.TrimEnd('\\');
				}
			}

			// Runs after every property is assigned, so on failure the loaded values remain in
			// place while false is returned.
			if (!this.VerzeichnisseZulaessig(out err)) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Sets the specified err.
		/// </summary>
		/// <param name="err">The err.</param>
		/// <returns>Returns the directions or an error text</returns>
		public bool SetVerzeichnis(out string err) {
			// Passes an empty file name, so the overload has only the remembered
			// Konfigurationsdatei to resolve the file from.
			return this.SetVerzeichnis(string.Empty, out err);
		}

		/// <summary>
		/// Sets the verzeichnis.
		/// </summary>
		/// <param name="datei">The datei.</param>
		/// <param name="err">The err.</param>
		/// <returns>Returns the directions or an error text</returns>
		public bool SetVerzeichnis(string datei, out string err) {
			string dateiLoc;
			// Same file resolution as when reading, but in write mode. The result is remembered
			// for later calls.
			if (!this.SetConfigurationFile(this.konfiguration, datei, this.Konfigurationsdatei, Konfiguration.AccessType.Schreiben, out dateiLoc, out err)) {
				return false;
			}
			this.Konfigurationsdatei = dateiLoc;

			// Validation comes before any write, so a rejected set of folders triggers no
			// SchreibeWert call.
			if (!this.VerzeichnisseZulaessig(out err)) {
				err = this.konfiguration.SetErr(dateiLoc, err);
				return false;
			}

			// Keys are written one after another. A failure stops at that key, and the keys
			// already written stay in the file.
			if (!this.konfiguration.SchreibeWert(dateiLoc, "VERZEICHNIS", "DATEN", this.Daten, out err)) {
				err = this.konfiguration.SetErr(dateiLoc, err);
				return false;
			}

			if (!this.konfiguration.SchreibeWert(dateiLoc, "VERZEICHNIS", "PROTO", this.Protokoll, out err)) {
				err = this.konfiguration.SetErr(dateiLoc, err);
				return false;
			}

			if (!this.konfiguration.SchreibeWert(dateiLoc, "VERZEICHNIS", "VERSAND", this.Versand, out err)) {
				err = this.konfiguration.SetErr(dateiLoc, err);
				return false;
			}

			if (!this.konfiguration.SchreibeWert(dateiLoc, "VERZEICHNIS", "BACKUP", this.Backup, out err)) {
				err = this.konfiguration.SetErr(dateiLoc, err);
				return false;
			}

			if (!this.konfiguration.SchreibeWert(dateiLoc, "VERZEICHNIS", "ENCIN", this.EingangVerschluesselt, out err)) {
				err = this.konfiguration.SetErr(dateiLoc, err);
				return false;
			}

			if (!this.konfiguration.SchreibeWert(dateiLoc, "VERZEICHNIS", "ENCOUT", this.AusgangEntschluesselt, out err)) {
				err = this.konfiguration.SetErr(dateiLoc, err);
				return false;
			}

			// The three optional keys are written only when non-blank, whatever the variant. A
			// blank value therefore causes no write attempt for its key.
			if (!string.IsNullOrWhiteSpace(this.Extra) && !this.konfiguration.SchreibeWert(dateiLoc, "VERZEICHNIS", "EXTRA", this.Extra, out err)) {
				err = this.konfiguration.SetErr(dateiLoc, err);
				return false;
			}

			if (!string.IsNullOrWhiteSpace(this.ExtraInfo) && !this.konfiguration.SchreibeWert(dateiLoc, "VERZEICHNIS", "KOMMAILFUNC", this.ExtraInfo, out err)) {
				err = this.konfiguration.SetErr(dateiLoc, err);
				return false;
			}

			if (!string.IsNullOrWhiteSpace(this.ImgVerzeichnis) && !this.konfiguration.SchreibeWert(dateiLoc, "VERZEICHNIS", "IMG", this.ImgVerzeichnis, out err)) {
				err = this.konfiguration.SetErr(dateiLoc, err);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Gets the verzeichnis name.
		/// </summary>
		/// <param name="verzeichnisTyp"></param>
		/// <returns></returns>
		public string GetVerzeichnisName(DirectoryType verzeichnisTyp) {
			// Gives the German display names used in every error message of this class. None, and
			// any value outside the enum, falls to the default; None yields "None-Verzeichnis" and
			// an undefined 42 yields "42-Verzeichnis".
			switch (verzeichnisTyp) {
				case DirectoryType.Daten:
					return "Datenverzeichnis";
				case DirectoryType.Protokoll:
					return "Protokollverzeichnis";
				case DirectoryType.Versand:
					return "Versandverzeichnis";
				case DirectoryType.Backup:
					return "Backupverzeichnis";
				case DirectoryType.EingangVerschluesselt:
					return "Eingangsverzeichnis verschlüsselter Dateien";
				case DirectoryType.AusgangEntschluesselt:
					return "Ausgangsverzeichnis entschlüsselter Dateien";
				case DirectoryType.Extra:
					return "eXTra-Verzeichnis";
				case DirectoryType.ExtraInfo:
					return "eXTra-Informationsverzeichnis";
				case DirectoryType.AusgabeVerzeichnis:
					return "Ausgabeverzeichnis";
				case DirectoryType.ImgVerzeichnis:
					return "Ausgabeverzeichnis für IMG-Dateien";
				default:
					return string.Format(DakotaConstant.FormatProvider, "{0}-Verzeichnis", verzeichnisTyp);
			}
		}

		/// <summary>
		/// Verzeichnisse prüfen
		/// </summary>
		/// <param name="err">Gets an error text when an error occurs</param>
		/// <returns>Returns true if all is OK</returns>
		public bool VerzeichnisseZulaessig(out string err) {
			// Folders are checked in a fixed order, and the first failure returns with the
			// folder's display name put before the detail text. Backup is never passed to
			// VerzeichnisPruefen here; it only takes part in the distinctness check.
			if (!this.VerzeichnisPruefen(this.Daten, DirectoryType.Daten, this.konfiguration.InstallationsTyp, out err)) {
				err = string.Format(DakotaConstant.FormatProvider, "Der Wert für das {0} ist nicht zulässig! {1}", this.GetVerzeichnisName(DirectoryType.Daten), err);
				return false;
			}

			if (!this.VerzeichnisPruefen(this.Protokoll, DirectoryType.Protokoll, this.konfiguration.InstallationsTyp, out err)) {
				err = string.Format(DakotaConstant.FormatProvider, "Der Wert für das {0} ist nicht zulässig! {1}", this.GetVerzeichnisName(DirectoryType.Protokoll), err);
				return false;
			}

			if (!this.VerzeichnisPruefen(this.Versand, DirectoryType.Versand, this.konfiguration.InstallationsTyp, out err)) {
				err = string.Format(DakotaConstant.FormatProvider, "Der Wert für das {0} ist nicht zulässig! {1}", this.GetVerzeichnisName(DirectoryType.Versand), err);
				return false;
			}

			if (!this.VerzeichnisPruefen(this.EingangVerschluesselt, DirectoryType.EingangVerschluesselt, this.konfiguration.InstallationsTyp, out err)) {
				err = string.Format(DakotaConstant.FormatProvider, "Der Wert für das {0} ist nicht zulässig! {1}", this.GetVerzeichnisName(DirectoryType.EingangVerschluesselt), err);
				return false;
			}

			if (!this.VerzeichnisPruefen(this.AusgangEntschluesselt, DirectoryType.AusgangEntschluesselt, this.konfiguration.InstallationsTyp, out err)) {
				err = string.Format(DakotaConstant.FormatProvider, "Der Wert für das {0} ist nicht zulässig! {1}", this.GetVerzeichnisName(DirectoryType.AusgangEntschluesselt), err);
				return false;
			}

			// For DakotaLE, Extra is always checked, so with both flags on a blank Extra fails.
			// ExtraInfo, and for DakotaImg the image folder, are checked only when non-blank.
			if (this.konfiguration.DakotaVariante == Variante.DakotaVariante.DakotaLE) {
				if (!this.VerzeichnisPruefen(this.Extra, DirectoryType.Extra, this.konfiguration.InstallationsTyp, out err)) {
					err = string.Format(DakotaConstant.FormatProvider, "Der Wert für das {0} ist nicht zulässig! {1}", this.GetVerzeichnisName(DirectoryType.Extra), err);
					return false;
				}

				if (!string.IsNullOrWhiteSpace(this.ExtraInfo) && !this.VerzeichnisPruefen(this.ExtraInfo, DirectoryType.ExtraInfo, this.konfiguration.InstallationsTyp, out err)) {
					err = string.Format(DakotaConstant.FormatProvider, "Der Wert für das {0} ist nicht zulässig! {1}", this.GetVerzeichnisName(DirectoryType.ExtraInfo), err);
					return false;
				}
			}

			if (this.konfiguration.DakotaVariante == Variante.DakotaVariante.DakotaImg && !string.IsNullOrWhiteSpace(this.ImgVerzeichnis) && !this.VerzeichnisPruefen(this.ImgVerzeichnis, DirectoryType.ImgVerzeichnis, this.konfiguration.InstallationsTyp, out err)) {
				err = string.Format(DakotaConstant.FormatProvider, "Der Wert für das {0} ist nicht zulässig! {1}", this.GetVerzeichnisName(DirectoryType.ImgVerzeichnis), err);
				return false;
			}

			// Missing folders are created here only when the reading checks are off. With them on,
			// VerzeichnisPruefen has already created each checked folder that was missing.
			if (!this.VerzeichnisseBeimLesenPruefen && !this.VerzeichnisseAnlegen(out err)) {
				return false;
			}

			// Distinctness is checked last, once every single folder has passed.
			if (!this.VerzeichnisseVerschieden(out err)) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Verzeichnis prüfen
		/// </summary>
		/// <param name="verzeichnis">mit dem zu prüfendem Verzeichnis</param>
		/// <param name="verzeichnisTyp"></param>
		/// <param name="installationsTyp"></param>
		/// <param name="err">Gets an error text when an error occurs</param>
		/// <returns>Returns true if all is OK</returns>
		public bool VerzeichnisPruefen(string verzeichnis, DirectoryType verzeichnisTyp, KonfigurationCore.InstallationType installationsTyp, out string err) {
			// The check has three levels. With the reading flag off, everything passes. With only
			// the writing flag off, a path must be blank or syntactically valid. With both on, the
			// full chain runs: non-blank, drive type, existence or creation, write probe, and
			// location rule.
			err = string.Empty;
			if (!this.VerzeichnisseBeimLesenPruefen) {
				return true;
			}

			if (this.VerzeichnisseBeimSchreibenPruefen && string.IsNullOrWhiteSpace(verzeichnis)) {
				err = "Der Verzeichniseintrag ist leer!";
				return false;
			}

			if (!this.VerzeichnisseBeimSchreibenPruefen) {
				if (string.IsNullOrWhiteSpace(verzeichnis) || Helper.PathValid(verzeichnis)) {
					return true;
				}
				else {
					err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" enthält keinen gültigen Verzeichnisnamen!", verzeichnis);
					return false;
				}
			}

			#region Prüfung auf gültiges Laufwerk

			// The drive type is checked before anything is created, so no folder is made on a CD,
			// RAM, unknown or (for most types) removable drive.
			if (!Verzeichnis.LaufwerkGeeignet(verzeichnis, verzeichnisTyp, out err)) {
				return false;
			}

			#endregion

			#region Prüfung auf vorhandenem und zuweisbaren Zugriff

			// A missing folder is created as a side effect of the check. If creation fails,
			// Helper's err is returned unchanged.
			if (!Directory.Exists(verzeichnis) && !Helper.CreateDirectory(verzeichnis, out err)) {
				return false;
			}

			// Proves write access by creating and then deleting an empty file with a random name.
			// Any exception on the way becomes the access error, with the exception message added.
			string temp = Helper.GetRandomTempFileName();
			try {
				FileInfo f = new FileInfo(Path.Combine(verzeichnis, temp));
				using (FileStream fs = f.Create()) {
					fs.Close();
				}
				if (File.Exists(Path.Combine(verzeichnis, temp))) {
					File.Delete(Path.Combine(verzeichnis, temp));
				}
			}
			catch (Exception ex) {
				err = string.Format(DakotaConstant.FormatProvider, "Der Zugriff auf das Verzeichnis \"{0}\" ist nicht möglich! {1}", verzeichnis, ex.Message);
				return false;
			}

			#endregion

			#region Backupverzeichnis ist durch das Administratorkonto nutzbar

			// Backup is exempt from the location rule below, so it may lie outside the user's or
			// the shared folders once it has passed the drive and write checks.
			if (verzeichnisTyp == DirectoryType.Backup) {
				return true;
			}

			#endregion

			#region Prüfung, ob Verzeichnis nicht im Programmverzeichnis liegt

			// A client installation requires the path to start with the user's documents folder,
			// and a server installation with the shared application data folder. Any other
			// installation type passes. For example, on a client "D:\Daten" fails.
			switch (installationsTyp) {
				case KonfigurationCore.InstallationType.ClientInstallation:
					try {
						string eigeneDateiVZ = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
						if (!verzeichnis.StartsWith(eigeneDateiVZ, StringComparison.OrdinalIgnoreCase)) {
							err = string.Format(DakotaConstant.FormatProvider, "Das {0} muss sich unter \"{1}\" befinden!", this.GetVerzeichnisName(verzeichnisTyp), Win32.GetDisplayName(eigeneDateiVZ));
							return false;
						}
					}
					catch (Exception ex) {
						err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis der eigenen Dateien kann nicht bestimmt werden! {0}", ex.Message);
						return false;
					}
					break;
				case KonfigurationCore.InstallationType.ServerInstallation:
					try {
						string commonEigeneDateien = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
						if (!verzeichnis.StartsWith(commonEigeneDateien, StringComparison.OrdinalIgnoreCase)) {
							err = string.Format(DakotaConstant.FormatProvider, "Das {0} muss sich unter \"{1}\" befinden!", this.GetVerzeichnisName(verzeichnisTyp), Win32.GetDisplayName(commonEigeneDateien));
							return false;
						}
					}
					catch (Exception ex) {
						err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis für programmspezifische Dateien kann nicht bestimmt werden! {0}", ex.Message);
						return false;
					}
					break;
			}
			#endregion

			return true;
		}

		/// <summary>
		/// Laufwerke und Verzeichnis prüfung
		/// </summary>
		/// <param name="verzeichnis"></param>
		/// <param name="verzeichnisTyp"></param>
		/// <param name="err"></param>
		/// <returns>Returns true if all is OK</returns>
		private static bool LaufwerkGeeignet(string verzeichnis, DirectoryType verzeichnisTyp, out string err) {
			err = string.Empty;

			string dir = verzeichnis;
			DriveType laufwerkstyp;
			#region Zugriff auf Laufwerkstyp
			// A path starting with two backslashes is taken as a network share without asking the
			// drive list. Network drives then pass the type checks.
			if (dir.StartsWith("\\\\", StringComparison.OrdinalIgnoreCase)) {
				// ist gegenwärtig ein Netzwerkpfad
				laufwerkstyp = DriveType.Network;
			}
			else {
				// auf einen echten Laufwerkswert zwingen, da ein reiner Laufwerkswert ohne "\" nicht akzeptiert wird

				if (dir.Length < 3 && !dir.EndsWith("\\", StringComparison.Ordinal)) {
					// A bare drive such as "C:" becomes "C:\" so it can match a drive root name.
					// Longer paths are left as they are and matched by prefix.
					dir += "\\";
				}

				try {
					DriveInfo[] lstDrives = System.IO.DriveInfo.GetDrives();

					// Takes the first drive whose root name is a case-insensitive prefix of the
					// path, so "d:\daten" matches "D:\". A relative path such as "Daten" matches
					// no drive and becomes Unknown.
					DriveInfo lbl1 = (from i in lstDrives
									  where dir.StartsWith(i.Name, StringComparison.OrdinalIgnoreCase)
									  select i).FirstOrDefault<DriveInfo>();

					laufwerkstyp = lbl1 == null ? DriveType.Unknown : lbl1.DriveType;
				}
				catch (Exception ex) {
					err = string.Format(DakotaConstant.FormatProvider, "Die Laufwerksinformationen des Verzeichnisses \"{0}\" können nicht ermittelt werden! {1}", dir, ex.Message);
					return false;
				}
			}
			#endregion

			#region Prülung auf passenden Laufwerkstyp

			// Unknown, CD/DVD and RAM drives are rejected for every folder type. Removable drives
			// are rejected for all listed types except Backup, and None is not listed either.
			// Fixed and network drives pass.
			switch (laufwerkstyp) {
				case DriveType.Unknown:
					err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" darf sich nicht auf einem unbekannten Laufwerk befinden!", dir);
					return false;
				case DriveType.CDRom:
					err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" darf sich nicht auf einem CD- oder DVD-Laufwerk befinden!", dir);
					return false;
				case DriveType.Ram:
					err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" darf sich nicht auf einem Arbeitsspeicher-Laufwerk befinden!", dir);
					return false;
				default:
					switch (verzeichnisTyp) {
						case DirectoryType.Daten:
						case DirectoryType.Protokoll:
						case DirectoryType.Versand:
						case DirectoryType.EingangVerschluesselt:
						case DirectoryType.AusgangEntschluesselt:
						case DirectoryType.Extra:
						case DirectoryType.ExtraInfo:
						case DirectoryType.AusgabeVerzeichnis:
						case DirectoryType.ImgVerzeichnis:
							if (laufwerkstyp == DriveType.Removable) {
								err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" darf sich nicht auf einem Wechseldatenträger-Laufwerk befinden!", dir);
								return false;
							}
							break;
					}
					break;
			}

			#endregion Prülung auf passenden Laufwerkstyp

			return true;
		}

		/// <summary>
		/// Verzeichnisse anlegen
		/// </summary>
		/// <param name="err">Gets an error text when an error occurs</param>
		/// <returns>Returns true if all is OK</returns>
		private bool VerzeichnisseAnlegen(out string err) {
			// Creates each missing folder in turn, and the first failure stops the run, leaving
			// folders already created in place. Backup is never created here; Extra is created for
			// DakotaLE, while ExtraInfo and the image folder are created only when set.
			err = string.Empty;
			if (!Directory.Exists(this.Daten) && !Helper.CreateDirectory(this.Daten, out err)) {
				return false;
			}

			if (!Directory.Exists(this.Protokoll) && !Helper.CreateDirectory(this.Protokoll, out err)) {
				return false;
			}

			if (!Directory.Exists(this.Versand) && !Helper.CreateDirectory(this.Versand, out err)) {
				return false;
			}

			if (!Directory.Exists(this.EingangVerschluesselt) && !Helper.CreateDirectory(this.EingangVerschluesselt, out err)) {
				return false;
			}

			if (!Directory.Exists(this.AusgangEntschluesselt) && !Helper.CreateDirectory(this.AusgangEntschluesselt, out err)) {
				return false;
			}

			if (this.konfiguration.DakotaVariante == Variante.DakotaVariante.DakotaLE) {
				if (!Directory.Exists(this.Extra) && !Helper.CreateDirectory(this.Extra, out err)) {
					return false;
				}

				if (!string.IsNullOrEmpty(this.ExtraInfo) && !Directory.Exists(this.ExtraInfo) && !Helper.CreateDirectory(this.ExtraInfo, out err)) {
					return false;
				}
			}

			if (this.konfiguration.DakotaVariante == Variante.DakotaVariante.DakotaImg && !string.IsNullOrWhiteSpace(this.ImgVerzeichnis) && !Directory.Exists(this.ImgVerzeichnis) && !Helper.CreateDirectory(this.ImgVerzeichnis, out err)) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Prüft, ob die Verzeichnisse verschieden sind
		/// </summary>
		/// <param name="verzeichnis"></param>
		/// <param name="err">Gets an error text when an error occurs</param>
		/// <returns>Returns true if all is OK</returns>
		private bool VerzeichnisseVerschieden(string verzeichnis, out string err) {
			// Compares every pair among nine entries, including Backup and the variant-specific
			// folders whatever the variant is. Blank entries are skipped, and the first equal pair
			// produces a message naming both folders.
			err = string.Empty;
			if (!this.VerzeichnisseBeimLesenPruefen) {
				return true;
			}

			err = string.Empty;

			// Each entry takes the shared path when it is non-empty, and its own property
			// otherwise. From the parameterless overload the path is null, so every entry holds
			// its own folder.
			List<VerzeichnisEintrag> lst = new List<VerzeichnisEintrag>() {
				this.SetDirectory(DirectoryType.Daten, verzeichnis, this.Daten),
				this.SetDirectory(DirectoryType.Protokoll, verzeichnis, this.Protokoll),
				this.SetDirectory(DirectoryType.Versand, verzeichnis, this.Versand),
				this.SetDirectory(DirectoryType.Backup, verzeichnis, this.Backup),
				this.SetDirectory(DirectoryType.EingangVerschluesselt, verzeichnis, this.EingangVerschluesselt),
				this.SetDirectory(DirectoryType.AusgangEntschluesselt, verzeichnis, this.AusgangEntschluesselt),
				this.SetDirectory(DirectoryType.Extra, verzeichnis, this.Extra),
				this.SetDirectory(DirectoryType.ExtraInfo, verzeichnis, this.ExtraInfo),
				this.SetDirectory(DirectoryType.ImgVerzeichnis, verzeichnis, this.ImgVerzeichnis)
			};

			for (int i = 0; i < lst.Count; i++) {
				if (string.IsNullOrWhiteSpace(lst[i].Pfadnamen)) {
					continue;
				}

				for (int k = i + 1; k < lst.Count; k++) {
					if (string.IsNullOrWhiteSpace(lst[k].Pfadnamen)) {
						continue;
					}

					// If either side is a Backup folder that does not exist yet, only plain
					// case-insensitive text is compared. So a missing Backup "C:\X" clashes with
					// "c:\x" but not with "C:\X\".
					if (
						(lst[i].VerzeichnisTyp == DirectoryType.Backup &&
							!Directory.Exists(lst[i].Pfadnamen))
						||
						(lst[k].VerzeichnisTyp == DirectoryType.Backup &&
							!Directory.Exists(lst[k].Pfadnamen))
						) {
						if (string.Compare(lst[i].Pfadnamen, lst[k].Pfadnamen, StringComparison.OrdinalIgnoreCase) == 0) {
							err = string.Format(
									DakotaConstant.FormatProvider, "Die Verzeichnisse für das \"{0}\" und das \"{1}\" müssen verschieden sein!",
									this.GetVerzeichnisName(lst[i].VerzeichnisTyp),
									this.GetVerzeichnisName(lst[k].VerzeichnisTyp)
							);
							return false;
						}
						continue;
					}

					// Otherwise Helper decides whether the two paths are the same folder. A
					// non-blank err from it means the comparison itself failed, and that text is
					// returned whichever answer it gave.
					if (Helper.VerzeichnisPfadeIdentisch(lst[i].Pfadnamen, lst[k].Pfadnamen, out err)) {
						if (!string.IsNullOrWhiteSpace(err)) {
							return false;
						}
						err = string.Format(
								DakotaConstant.FormatProvider, "Die Verzeichnisse für das \"{0}\" und das \"{1}\" müssen verschieden sein!",
								this.GetVerzeichnisName(lst[i].VerzeichnisTyp),
								this.GetVerzeichnisName(lst[k].VerzeichnisTyp)
						);
						return false;
					}
					else {
						if (!string.IsNullOrWhiteSpace(err)) {
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Sets the directory.
		/// </summary>
		/// <param name="directoryTyp">Type of the directory.</param>
		/// <param name="path">The path.</param>
		/// <param name="defaultPath">The default path.</param>
		/// <returns>Returns a new instance of the <see cref="VerzeichnisEintrag" /> class</returns>
		private VerzeichnisEintrag SetDirectory(DirectoryType directoryTyp, string path, string defaultPath) {
			// The path argument wins whenever it is non-empty. The parameter named defaultPath
			// carries the folder's own current value.
			if (!string.IsNullOrEmpty(path)) {
				return new VerzeichnisEintrag() { VerzeichnisTyp = directoryTyp, Pfadnamen = path };
			}
			else {
				return new VerzeichnisEintrag() { VerzeichnisTyp = directoryTyp, Pfadnamen = defaultPath };
			}
		}


		/// <summary>
		/// Prüft ob die Verzeichnisen verschieden sind
		/// </summary>
		/// <param name="err">Eventuell aufgetretene Fehler werden zurückgegeben</param>
		/// <returns>Returns true if all is OK</returns>
		private bool VerzeichnisseVerschieden(out string err) {
			// Passes null so that every entry compares its own property value.
			return this.VerzeichnisseVerschieden(null, out err);
		}

		/// <summary>
		/// Folder kinds, used for display names, drive rules and the distinctness check. The
		/// numeric values are fixed. None and AusgabeVerzeichnis have no matching property in this
		/// class.
		/// </summary>
		public enum DirectoryType {
			None = 0,

			Daten = 1,

			Protokoll = 2,

			Versand = 3,

			Backup = 4,

			EingangVerschluesselt = 5,

			AusgangEntschluesselt = 6,

			Extra = 7,

			ExtraInfo = 8,

			AusgabeVerzeichnis = 9,

			ImgVerzeichnis = 10
		}

		/// <summary>
		/// Pairs a folder kind with its path so the distinctness check can name both folders of a
		/// clashing pair.
		/// </summary>
		public class VerzeichnisEintrag {
			public DirectoryType VerzeichnisTyp { get; set; }

			public string Pfadnamen { get; set; }
		}
		#endregion
	}
}
