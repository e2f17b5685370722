/*
 * Helpers for processing found files. They move unencrypted files to their target, shorten file
 * names in an output directory, check sender, data prefix and procedure, read order records,
 * remove a temporary output directory, and pick the certificate used to encrypt or decrypt a file.
 * Name shortening runs through KuerzeDateinamen, which splits each path with
 * GetAndValidateFunctionFiles, filters it with IgnoreFileToShorten, renames it with
 * RenamefileWithNewFilename and then renames the files that share its old base name. Certificate
 * selection reads the shared configuration in FunktionenCore.KonfigurationGesamt and writes its
 * results back onto the GefundeneDatei. Most failures come back as false plus an error text rather
 * than an exception.
 */
using SOLRATIA.dakota.ProgArg;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows.Forms;
using SOLRATIA.dakota.Common;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.NorneNia;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.Logging;
using static SOLRATIA.dakota.Konstanten.DakotaConstant;
using CertificateStatus = SOLRATIA.dakota.Datentypen.Enumeration.CertificateStatus;

namespace SOLRATIA.dakota;

public partial class Verarbeiten
{
	/// <summary>
	/// Moves a file that needs no decryption straight to its Zielpfad. The parent folder is created
	/// first because File.Move does not create missing directories. Returns true on success,
	/// otherwise whatever HandleFehler returns.
	/// </summary>
	private bool HandleUnverschluesselteDatei(GefundeneDatei datei)
	{
		Logger.LogInformation("Die Datei \"{Datei}\" ist nicht verschlüsselt", datei.Dateipfad);
		// GetDirectoryName yields null for a root or empty path, and an empty string otherwise.
		// Coalescing to empty lets a single whitespace check reject both cases.
		var zielpfad = Path.GetDirectoryName(datei.Zielpfad) ?? string.Empty;
		if (string.IsNullOrWhiteSpace(zielpfad))
			return HandleFehler(datei, "Der Zielpfad \"" + datei.Zielpfad + "\" ist ungültig!");
		if (!Helper.CreateDirectory(zielpfad, out var e))
			return HandleFehler(datei, e);
		try
		{
			// Without an overwrite flag, File.Move throws when the target already exists. That
			// case lands in the catch block and is reported through HandleFehler.
			File.Move(datei.Dateipfad, datei.Zielpfad);
			Logger.LogInformation("Die Datei \"{Datei}\" wurde in das Zielverzeichnis verschoben", datei.Zielpfad);
			return true;
		}
		catch (Exception ex)
		{
			return HandleFehler(datei, "Die Datei \"" + datei.Dateipfad + "\" kann nicht verschoben werden! " + ex.Message);
		}
	}

	/// <summary>
	/// Decides which files KuerzeDateinamen leaves untouched: the status query file, names ending
	/// in .QIT.XML, and .SICH files, whether .SICH is the extension or sits just before it. Any
	/// other file returns false here and is shortened.
	/// </summary>
	private bool IgnoreFileToShorten(string fileName, string extension, string fileNameWithoutExtension)
	{
		if (string.Equals(fileName, "STATUSABFRAGE.XML", StringComparison.OrdinalIgnoreCase))
			return true;
		if (fileName.EndsWith(".QIT.XML", StringComparison.OrdinalIgnoreCase))
			return true;
		if (string.Equals(extension, ".SICH", StringComparison.OrdinalIgnoreCase))
			return true;
		if (fileNameWithoutExtension.EndsWith(".SICH", StringComparison.OrdinalIgnoreCase))
			return true;
		// This covers both "NAME.AUF" and "NAME.AUF.XML". Such a file is skipped only when its
		// base name already fits within DATEINAME_LENGTH, so a longer one is still shortened.
		if (!fileNameWithoutExtension.EndsWith(".AUF", StringComparison.OrdinalIgnoreCase) && !string.Equals(extension, ".AUF", StringComparison.OrdinalIgnoreCase)) return false;
		return fileNameWithoutExtension.Length <= DATEINAME_LENGTH;
	}

	/// <summary>
	/// The sender passes in three cases: its trimmed value matches the active certificate's
	/// Antrag.Id, ignoring case; that Id equals the fixed literal below; or sender checking is
	/// switched off in the options. A null sender can only pass through the last two. The method
	/// throws before comparing if no active certificate is configured.
	/// </summary>
	private bool IsAbsenderValid(string? absender)
	{
		if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null) throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.");
		return string.Equals(absender?.Trim(), FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id, StringComparison.OrdinalIgnoreCase) || string.Equals("12345678", FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id, StringComparison.OrdinalIgnoreCase) || !FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.AbsenderPruefen;
	}

	/// <summary>
	/// Prüft, ob Dateien, entschlüsselt werden sollen oder nicht
	/// </summary>
	private bool IsEntschluesseln(VerzeichnisTypEnum verzeichnisTyp)
		=> verzeichnisTyp == VerzeichnisTypEnum.EingangsverzeichnisFuerVerschluesselteDateien &&
		   FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.DateiEntschluesseln;

	/// <summary>
	/// Applies only in the AG variant. Returns true when the transmission type is
	/// VerzeichnisAusgabe and value starts with any configured prefix, ignoring case. An empty
	/// prefix list gives false.
	/// </summary>
	private bool IsFileTransmissionVerzeichnisAusgabe(string value, TransmissionType uebertragungsArt)
	{
		if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG) return false;
		return uebertragungsArt == TransmissionType.VerzeichnisAusgabe && FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.TransmissionVerzeichnisAusgabe.Any(s => value.StartsWith(s, StringComparison.InvariantCultureIgnoreCase));
	}

	/// <summary>
	/// The name prefix is checked first, ignoring case. The file must then be a payload or an
	/// encrypted file. For example, "EDATEN.XML" with prefix "E" counts only if its DateiTyp is one
	/// of those two.
	/// </summary>
	private bool IstDatenMitPräfix(GefundeneDatei datei, string präfix)
	{
		if (!datei.Dateiname.StartsWith(präfix, StringComparison.OrdinalIgnoreCase)) return false;
		return datei.DateiTyp == FileType.NutzdatenDatei || datei.DateiTyp == FileType.VerschluesselteDatei || datei.DateiTyp == FileType.NutzdatenDatei || datei.DateiTyp == FileType.VerschluesselteDatei;
	}

	private bool IstEchtDaten(GefundeneDatei datei) => IstDatenMitPräfix(datei, "E");

	private bool IstTestDaten(GefundeneDatei datei) => IstDatenMitPräfix(datei, "T");

	/// <summary>
	/// "T*" and "E*" act as wildcards that fit any code. Otherwise the first character of
	/// dakotaVerfahren is dropped and the rest is compared, so "EABC" fits "ABC". dakotaVerfahren
	/// must have at least one character, because Substring(1) throws on an empty string.
	/// </summary>
	private bool IsVerfahrenPassend(string dakotaVerfahren, string extraVerfahrensKuerzel)
		=> string.Equals(dakotaVerfahren, "T*", StringComparison.OrdinalIgnoreCase) ||
		   string.Equals(dakotaVerfahren, "E*", StringComparison.OrdinalIgnoreCase) ||
		   string.Equals(dakotaVerfahren.Substring(1), extraVerfahrensKuerzel, StringComparison.OrdinalIgnoreCase);

	/// <summary>
	/// Die Dateinamen für das Ausgabeverzeichnis verkürzen
	/// </summary>
	private bool KuerzeDateinamen(string verzeichnis, out string err)
	{
		// The LE variant and a disabled DateinameKuerzen option both count as success with nothing
		// to do.
		err = string.Empty;
		if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
			return true;

		if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.DateinameKuerzen)
			return true;
		string[] files;
		try
		{
			files = Directory.GetFiles(verzeichnis);
		}
		catch (Exception e)
		{
			err = "Das Verzeichnis \"" + verzeichnis + "\" kann nicht durchsucht werden! " + e.Message;
			return false;
		}

		// Works on a snapshot taken before any rename. Renaming sibling files can remove later
		// entries, which is why each entry is checked for existence first.
		foreach (var file in files)
		{
			if (!File.Exists(file))
				continue;
			// An error while splitting any single path aborts the whole run, and err carries the
			// message.
			if (!GetAndValidateFunctionFiles(file, out var fileName, out var fileNameWithoutExtension, out var extension, out var dir, out err))
				return false;

			if (IgnoreFileToShorten(fileName, extension, fileNameWithoutExtension)) continue;

			// A base name longer than DATEINAME_LENGTH keeps only its first DATEINAME_LENGTH
			// characters. The extension is dropped unless it is ".auf". For example, "NAME.XML"
			// becomes "NAME" and "NAME.auf" keeps ".auf".
			var newFileNameWithoutExtension = fileNameWithoutExtension.Substring(0, Math.Min(fileNameWithoutExtension.Length, DATEINAME_LENGTH));
			var newFileExtension = extension;
			if (!String.Equals(extension, ".auf", StringComparison.OrdinalIgnoreCase))
			{
				newFileExtension = string.Empty;
			}

			// An existing file with the shortened name is never overwritten. The source file then
			// stays under its long name.
			if (File.Exists(Path.Combine(dir, newFileNameWithoutExtension + newFileExtension)))
				continue;

			err = string.Empty;
			if (!RenamefileWithNewFilename(file, dir, newFileNameWithoutExtension, newFileExtension, out err))
			{
				return false;
			}

			// After the main file is renamed, the other files with the same old base name are
			// brought to the shortened name as well.
			if (!RenameFileWithSameFilenameInDirectory(dir, fileNameWithoutExtension, newFileNameWithoutExtension, out err))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Ermittelt Dateiname, Dateiname ohne Erweiterung, Erweiterung und Verzeichnis der zu kürzenden Datei.
	/// </summary>
	private bool GetAndValidateFunctionFiles(string file, out string fileName, out string fileNameWithoutExtension, out string extension, out string dir, out string err)
	{
		err = string.Empty;
		fileName = string.Empty;
		fileNameWithoutExtension = string.Empty;
		extension = string.Empty;
		dir = string.Empty;
		try
		{
			// The Path methods can throw on malformed paths. The catch turns that into an error
			// text instead of an exception.
			fileName = Path.GetFileName(file);
			fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file);
			extension = Path.GetExtension(file);
			var verzeichnis = Path.GetDirectoryName(file);
			// Ohne Verzeichnis kann der gekürzte Zielpfad nicht gebildet werden.
			if (verzeichnis == null)
			{
				err = "Der Verzeichnisname der Datei \"" + file + "\" kann nicht bestimmt und daher nicht gekürzt werden!";
				return false;
			}

			dir = verzeichnis;
			return true;
		}
		catch (Exception e)
		{
			err = "Der Dateiname der Datei \"" + file + "\" kann nicht bestimmt und daher nicht gekürzt werden! " + e.Message;
			return false;
		}
	}

	/// <summary>
	/// Benennt die Datei in den gekürzten Dateinamen um.
	/// </summary>
	private bool RenamefileWithNewFilename(string file, string dir, string newFileNameWithoutExtension, string newFileExtension, out string err)
	{
		err = string.Empty;
		// The target is built from the already shortened base name and extension. An empty
		// extension yields a name without any dot.
		var ziel = Path.Combine(dir, newFileNameWithoutExtension + newFileExtension);
		try
		{
			// Ein nicht entfernbarer Schreibschutz wird nur protokolliert; das Umbenennen wird trotzdem versucht.
			if (!Helper.LoescheSchreibschutz(ziel, out var warnung))
				Logger.LogWarning("{Warning}", warnung);
			File.Move(file, ziel);
			return true;
		}
		catch (Exception e)
		{
			err = "Die Datei \"" + file + "\" kann nicht umbenannt und daher nicht gekürzt werden! " + e.Message;
			return false;
		}
	}

	/// <summary>
	/// Benennt die zugehörigen Dateien (gleicher Dateiname, andere Erweiterung) in den gekürzten Dateinamen um;
	/// außer ".AUF" entfällt die Erweiterung, vorhandene Zieldateien werden nicht überschrieben.
	/// </summary>
	private bool RenameFileWithSameFilenameInDirectory(string dir, string fileNameWithoutExtension, string newFileNameWithoutExtension, out string err)
	{
		err = string.Empty;
		string[] zugehoerigeDateien;
		try
		{
			// The pattern "base.*" finds files whose name is the old base name followed by a dot
			// and any extension, in this folder only.
			zugehoerigeDateien = Directory.GetFiles(dir, fileNameWithoutExtension + ".*", SearchOption.TopDirectoryOnly);
		}
		catch (Exception e)
		{
			err = "Das Verzeichnis \"" + dir + "\" kann nicht durchsucht werden! " + e.Message;
			return false;
		}

		foreach (var zugehoerigeDatei in zugehoerigeDateien)
		{
			var erweiterung = Path.GetExtension(zugehoerigeDatei);
			// Same rule as in KuerzeDateinamen: only .AUF survives, and every other extension is
			// dropped.
			if (!string.Equals(erweiterung, ".AUF", StringComparison.OrdinalIgnoreCase))
				erweiterung = string.Empty;
			// Skips a sibling whose shortened target already exists. This also keeps two siblings
			// from colliding on the same extensionless name.
			if (File.Exists(Path.Combine(dir, newFileNameWithoutExtension + erweiterung)))
				continue;
			if (!RenamefileWithNewFilename(zugehoerigeDatei, dir, newFileNameWithoutExtension, erweiterung, out err))
				return false;
		}

		return true;
	}

	/// <summary>
	/// Die Datei einlesen
	/// </summary>
	private bool LeseAuftragssatzDatei(string path, out AuftragsSatz auftragsSatz, out string err)
	{
		// A fresh AuftragsSatz is always handed out, even when reading fails. Success is decided
		// solely by its Read method.
		auftragsSatz = new AuftragsSatz();

		return auftragsSatz.Read(path, out err);
	}

	/// <summary>
	/// Deletes the folder one level above the directory holding Ausgabepfad. For example, for
	/// "C:\tmp\job\out\a.xml" it deletes "C:\tmp\job". Every failure is only logged, so the caller
	/// never sees an exception.
	/// </summary>
	private void LoescheTemporaeresAusgabeVerzeichnis(GefundeneDatei datei)
	{
		try
		{
			var path = Path.GetDirectoryName(datei.Ausgabepfad);
			if (string.IsNullOrWhiteSpace(path))
			{
				Logger.LogError("Der Verzeichnisname der Datei \"{Datei}\" kann nicht bestimmt werden!", datei.Ausgabepfad);
				return;
			}
			// A path with no backslash gives -1 here. Substring then throws, and the catch block
			// logs that as a warning.
			var i = path.LastIndexOf("\\", path.Length - 1, StringComparison.OrdinalIgnoreCase);
			if (i > path.Length)
				return;
			path = path.Substring(0, i);
			if (!Helper.DeleteDirectory(path, true, out var meldung))
				Logger.LogWarning("{Meldung}", meldung);
		}
		catch (Exception e)
		{
			var meldung = "Das Verzeichnis der Datei \"" + datei.Ausgabepfad + "\" kann nicht ermittelt werden! " + e.Message;
			Logger.LogWarning("{Meldung}", meldung);
		}
	}

	/// <summary>
	/// Synchronous transmissions log EmpfaengerSynchron. All other types log EmpfaengerNutzer.
	/// </summary>
	private void LogEmpfaengerInfos(GefundeneDatei datei)
	{
		if (datei.UebertragungsArt == TransmissionType.Synchron)
			Logger.LogInformation("Verschlüssele \"{Dateipfad}\" für Synchron-Empfänger {Empfaenger}", datei.Dateipfad, datei.EmpfaengerSynchron);
		else
			Logger.LogInformation("Verschlüssele \"{Dateipfad}\" für {Empfaenger}", datei.Dateipfad, datei.EmpfaengerNutzer);
		Logger.LogDebug("AbsenderEigner: {AbsenderEigner}", datei.AbsenderEigner);
		Logger.LogDebug("AbsenderPhysikalisch: {AbsenderPhysikalisch}", datei.AbsenderPhysikalisch);

		var empfaenger = datei.UebertragungsArt == TransmissionType.Synchron ? datei.EmpfaengerSynchron : datei.EmpfaengerNutzer;
		Logger.LogDebug("Empfänger Nutzer: {Empfaenger}", empfaenger);
		Logger.LogDebug("Empfänger Physikalisch: {Empfaenger}", empfaenger);
	}

	/// <summary>
	/// Datei an Zielpfad verschieben, falls vorhanden
	/// </summary>
	private bool MoveFileIfExists(GefundeneDatei datei)
	{
		// A missing source file counts as success. Unlike HandleUnverschluesselteDatei, this does
		// not create the target folder, so that folder must already exist.
		if (!File.Exists(datei.Dateipfad)) return true;
		try
		{
			File.Move(datei.Dateipfad, datei.Zielpfad);
			return true;
		}
		catch (Exception ex)
		{
			return HandleFehler(datei, "Die Datei \"" + datei.Dateipfad + "\" kann nicht verschoben werden! " + ex.Message);
		}
	}

	/// <summary>
	/// Prüft, ob der Empfänger im Zertifikatsspeicher des Zertifikats-Verzeichnisses vorhanden ist.
	/// </summary>
	private bool ReceiverIsInCertificateStore(string securePath, string id, out string err)
		=> CryptServices.CryptService.GetCertificateStore(securePath, out err).Any(entry => string.Equals(entry.Id, id, StringComparison.OrdinalIgnoreCase));

	/// <summary>
	/// Sucht in der Zertifikats-Liste nach dem Zertifikat, mit dem die Datei verschlüsselt wurde
	/// </summary>
	/// <returns>false, wenn das Zertifikat der Datei nicht ermittelt werden konnte</returns>
	private bool SetzeEntschluesselungsZertifikat(GefundeneDatei gefundeneDatei, out Zertifikat entschluesselungsZertifikat, out string err)
	{
		err = string.Empty;
		// Starts from the active certificate. Payload files are not encrypted, so they keep it
		// without any serial number check.
		entschluesselungsZertifikat = CreateAktivesZertifikat();
		if (gefundeneDatei.DateiTyp == FileType.NutzdatenDatei)
			return true;
		HashSet<string> serials;
		try
		{
			// Reads the recipient serial numbers from the CMS file and drops blanks. The set
			// ignores case, so a serial in upper or lower case still matches.
			serials = DakotaCmsAnalyzer.GetSerialNumbersFromFile(gefundeneDatei.Dateipfad).Where(x => !string.IsNullOrWhiteSpace(x)).ToHashSet(StringComparer.OrdinalIgnoreCase);
		}
		catch (Exception e)
		{
			gefundeneDatei.VerOderEntschluesselungsFehler = $"Die Seriennummer der verschlüsselten Datei \"{gefundeneDatei.Dateipfad}\" kann nicht ermittelt werden!";
			Logger.LogError(e, "Die Seriennummer der verschlüsselten Datei \"{Datei}\" kann nicht ermittelt werden!", gefundeneDatei.Dateipfad);

			return false;
		}

		if (serials.Count == 0)
		{
			gefundeneDatei.VerOderEntschluesselungsFehler = $"Die Seriennummer der verschlüsselten Datei \"{gefundeneDatei.Dateipfad}\" kann nicht ermittelt werden!";
			Logger.LogError("Die Seriennummer der verschlüsselten Datei \"{Datei}\" kann nicht ermittelt werden!", gefundeneDatei.Dateipfad);
			return false;
		}

		Logger.LogDebug("Ermittelte Seriennummern der Datei \"{Datei}\": \"{SerienNummern}\"", gefundeneDatei.Dateipfad, string.Join(", ", serials));
		// The active certificate is preferred whenever its serial number appears in the file.
		var serienNummer = entschluesselungsZertifikat?.Antrag?.SerienNummer;
		if (serienNummer != null && serials.Contains(serienNummer))
		{
			return true;
		}

		var list = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe;
		// Otherwise the first certificate in the configured list whose serial appears in the file
		// is chosen. TryCertificate then decides the final result.
		entschluesselungsZertifikat = list.FirstOrDefault(z =>
		{
			var serie = z.Antrag?.SerienNummer;
			return serie != null && serials.Contains(serie);
		});
		if (entschluesselungsZertifikat == null)
		{
			gefundeneDatei.VerOderEntschluesselungsFehler = "Es wurde kein passendes Entschlüsselungszertifikat " +
			                         "für die verschlüsselte Datei " +
			                         $"\"{gefundeneDatei.Dateipfad}\" gefunden.";
			Logger.LogError("Kein passendes Entschlüsselungszertifikat für Datei \"{Datei}\" gefunden. Gesuchte Seriennummern: {SerienNummern}",
				gefundeneDatei.Dateipfad,
				string.Join(", ", serials));
			return false;
		}
		return TryCertificate(gefundeneDatei, entschluesselungsZertifikat);
	}

	/// <summary>
	/// Die Kassenart setzen
	/// </summary>
	private void SetzeKassenArtFallsLeer(GefundeneDatei datei, Zertifikat zertifikat)
	{
		// Only fills an empty KassenArt; a value that is already set is kept.
		if (!string.IsNullOrWhiteSpace(datei.KassenArt))
			return;
		string senderId;
		if (datei.AbsenderEigner.IsEmpty())
		{
			// Without an owner sender, the sender id is read from the file using the certificate's
			// directory. The error output of that call is discarded.
			senderId = CryptServices.CryptService.GetSenderIdFromFile(zertifikat.ZertifikatsVerzeichnis, datei.Dateipfad, out _);
		}
		else
		{
			senderId = datei.AbsenderEigner;
		}

		datei.KassenArt = FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.GetKassenArt(senderId, GetVerschluesselungsVerfahren(), FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp);
	}

	/// <summary>
	/// Setzt das richtige Verschlüsselungszertifikat
	/// zuerst wird das aktive Verschlüsselungszertifikat gesetzt
	/// Wenn der Empfänger aber nicht im Zertifikatsstore ist, dann wird ein anderes gesucht
	///
	/// Wenn der Empfänger nicht gefunden wird, hören wir hier auf
	/// Wenn es ein Zahlstellenzertifikat ist, dann suchen wir nochmal wegen der doppelten Seriennummern -> ANR nach
	/// </summary>
	private bool SetzeVerschluesselungsZertifikat(GefundeneDatei datei, out Zertifikat encryptionCertificate, out string err)
	{
		var cfg = FunktionenCore.FunktionenCore.KonfigurationGesamt;
		if (cfg.Zertifikate.AktivesZertifikat == null)
			throw new InvalidOperationException("cfg.Zertifikate.AktivesZertifikat ist null.");

		err = string.Empty;
		// Builds a working certificate from the active one's directory, Id, serial, password,
		// status and number. The rest of the method adjusts this object rather than the configured
		// one.
		encryptionCertificate = new Zertifikat(ServiceProvider, FunktionenCore.FunktionenCore.GetSystemVerzeichnis, Helper, CryptServices, FunktionenCore.FunktionenCore.KonfigurationGesamt.DefaultWerte)
		{
			ZertifikatsVerzeichnis = cfg.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis,
		};
		encryptionCertificate.Antrag.Id = cfg.Zertifikate.AktivesZertifikat.Antrag.Id;
		encryptionCertificate.Antrag.SerienNummer = cfg.Zertifikate.AktivesZertifikat.Antrag.SerienNummer;
		encryptionCertificate.Antrag.Kennwort = cfg.Zertifikate.AktivesZertifikat.Antrag.Kennwort;
		encryptionCertificate.Antrag.CertificateStatus = cfg.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus;
		encryptionCertificate.ZertifikatsNummer = cfg.Zertifikate.AktivesZertifikat.ZertifikatsNummer;

		// Es wird ein Zertifikat gesucht, dessen Antragssteller dem Sender entspricht und in dessen Zertifikats-Verzeichnis der Empfänger vorhanden ist
		if (!ReceiverIsInCertificateStore(encryptionCertificate.ZertifikatsVerzeichnis, datei.EmpfaengerNutzer, out err))
		{
			if (!TrySwitchToAlternativeCertificate(cfg.Zertifikate.ZertifikatsListe, encryptionCertificate.Antrag.Id, encryptionCertificate.Antrag.SerienNummer ?? string.Empty, ref encryptionCertificate))
			{
				err = "Es konnte kein gültiges Zertifikat für \"" + datei.EmpfaengerNutzer + "\" ermittelt werden";
				return false;
			}

			Logger.LogInformation("Schalte auf (alternatives) Zertifikat \"{ZertifikatsNummer}\" für \"{AntragId}\" um", encryptionCertificate.ZertifikatsNummer, encryptionCertificate.Antrag.Id);
			return true;
		}

		// A further search runs only in the AG variant, when the owner sender differs from the
		// active Id and is a valid ZahlstellenNummer. In every other case the active certificate
		// stands.
		if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG) return true;
		if (string.Equals(encryptionCertificate.Antrag.Id, datei.AbsenderEigner, StringComparison.OrdinalIgnoreCase)) return true;
		if (!ZahlstellenNummer.IsValid(datei.AbsenderEigner)) return true;

		var senderId = datei.AbsenderEigner;
		// Only fully configured certificates whose Id equals the sender are considered. Every path
		// in the body returns, so only the first match is examined. With no match, the method
		// falls through to the error below.
		foreach (var zl in cfg.Zertifikate.ZertifikatsListe.Where(z => string.Equals(z.Antrag.Id, senderId, StringComparison.OrdinalIgnoreCase) && z.Antrag.CertificateStatus == CertificateStatus.FertigKonfiguriert))
		{
			if (!ReceiverIsInCertificateStore(zl.ZertifikatsVerzeichnis, datei.EmpfaengerNutzer, out err))
			{
				// A non-empty err means the store could not be read, which aborts. An empty err
				// means the receiver is simply absent, so an alternative certificate is tried.
				if (!err.IsEmpty()) return false;
				if (!TrySwitchToAlternativeCertificate(cfg.Zertifikate.ZertifikatsListe, datei.AbsenderEigner, zl.Antrag.SerienNummer ?? string.Empty, ref encryptionCertificate))
				{
					err = "Es konnte kein gültiges Zertifikat für \"" + encryptionCertificate.Antrag.Id + "\" ermittelt werden";
					return false;
				}
				// Both sender fields are rewritten to the chosen certificate's Id, so the file's
				// sender matches the certificate used.
				datei.AbsenderEigner = encryptionCertificate.Antrag.Id;
				datei.AbsenderPhysikalisch = encryptionCertificate.Antrag.Id;
				Logger.LogInformation("Schalte auf (alternatives) Zahlstellen-Zertifikat \"{ZertifikatsNummer}\" für AbsenderEigner \"{AbsenderEigner}\" um", encryptionCertificate.ZertifikatsNummer, datei.AbsenderEigner);
				return true;
			}
			// The receiver is present, so this certificate's directory, Id, password and number
			// are taken over. Serial and status remain those copied from the active certificate.
			encryptionCertificate.ZertifikatsVerzeichnis = zl.ZertifikatsVerzeichnis;
			encryptionCertificate.Antrag.Id = zl.Antrag.Id;
			encryptionCertificate.Antrag.Kennwort = zl.Antrag.Kennwort;
			encryptionCertificate.ZertifikatsNummer = zl.ZertifikatsNummer;
			datei.AbsenderEigner = zl.Antrag.Id;
			datei.AbsenderPhysikalisch = zl.Antrag.Id;
			Logger.LogInformation("Schalte auf Zahlstellen-Zertifikat \"{ZertifikatsNummer}\" für AbsenderEigner \"{AbsenderEigner}\" um", encryptionCertificate.ZertifikatsNummer, datei.AbsenderEigner);
			return true;
		}

		err = "Es konnte kein gültiges Zertifikat ermittelt werden";
		return false;
	}
}
