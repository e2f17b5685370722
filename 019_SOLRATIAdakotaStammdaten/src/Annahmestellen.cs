/*
 * Keeps the list of acceptance offices (Annahmestellen) that are read from and written to
 * INI-style configuration files, and answers lookups by receiver Id and encryption type.
 * GetAnnahmestellen fills Alle from a file, one section per entry, and then appends or flags
 * entries from AnnahmestZusatz.ini in the system directory. SetAnnahmestellen writes Alle back by
 * rebuilding the file inside a backup-and-restore frame. The two Add methods first extend Alle,
 * skipping Ids already present regardless of case, and then save through SetAnnahmestellen. The
 * lookup methods only search Alle, so one of the loading methods has to run before they return
 * anything other than their fallback values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SOLRATIA.dakota.Common.Exceptions;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.Stammdaten;

/// <summary>
/// Alle and the inherited Konfigurationsdatei form the shared state: the read and write methods
/// both resolve and store the file path, and the lookups and the writer all work on the same list.
/// </summary>
public class Annahmestellen : KonfigurationBase.KonfigurationBase
{
  private const string AnnahmestZusatzFileName = "AnnahmestZusatz.ini";

  public Annahmestellen(ILogger<Annahmestellen> logger, IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper)
    : base(getSystemVerzeichnis, helper)
  {
    ArgumentNullException.ThrowIfNull(logger);

    Logger = logger;
    // Starts empty, so lookups made before any load return their fallback values ("Sonstige",
    // empty string or null).
    Alle = [];
  }

  public List<Annahmestelle> Alle { get; set; }

  private ILogger<Annahmestellen> Logger { get; }


  /// <summary>
  /// Adds a single entry to the entries already stored in datei. A missing file is created empty so
  /// that GetAnnahmestellen can resolve it. GetAnnahmestellen then clears Alle and reloads it from
  /// that file, and the new entry is appended only when no entry has the same Id
  /// (case-insensitive). Because the reload also merges AnnahmestZusatz.ini, those merged entries
  /// are in Alle and are written to datei as well.
  /// </summary>
  public bool AddAnnahmestelle(Annahmestelle annahmestelle, string datei, out string err)
  {
    err = string.Empty;

    // Erstelle die Datei, falls sie noch nicht existiert.
    if (!File.Exists(datei))
    {
      File.Create(datei)
          .Dispose();
    }

    if (!GetAnnahmestellen(datei, out err))
      return false;

    if (!Alle.Any(existingAnnahmestelle => string.Equals(existingAnnahmestelle.Id, annahmestelle.Id, StringComparison.InvariantCultureIgnoreCase)))
    {
      Alle.Add(annahmestelle);
    }

    return SetAnnahmestellen(datei, out err);
  }

  /// <summary>
  /// Unlike GetAnnahmestellen, this does not clear Alle. Each section of datei is parsed, an entry
  /// is appended when its Id is not yet in Alle, and the combined list is then written back to
  /// datei. A missing file counts as success and writes nothing.
  /// </summary>
  public bool AddAnnahmestellen(string datei, out string err)
  {
    err = string.Empty;

    // The flag comes only from the file name, compared without case, so "annahmestzusatz.INI" in
    // any directory also marks its entries as additional.
    var isAdditional = string.Equals(Path.GetFileName(datei), AnnahmestZusatzFileName, StringComparison.InvariantCultureIgnoreCase);

    if (!File.Exists(datei))
      return true; // Datei existiert nicht, also keine Konfiguration zum hinzuf\u00FCgen

    // lese prüfmittel auf Datei
    List<string> annahmestellen = GetAllParents(datei, out err);
    if (!err.IsEmpty())
    {
      return FailWithConfigError(datei, ref err);
    }

    foreach (string annahmestellenDetails in annahmestellen)
    {
      Annahmestelle annahmestelle = new()
      {
        IsAdditional = isAdditional
      };
      if (!GetAnnahmestelle(datei, annahmestellenDetails, annahmestelle, out err))
      {
        return FailWithConfigError(Konfigurationsdatei, ref err);
      }

      // existiert in diesen Daten Pr\u00FCfmittel nicht, so f\u00FCge diese hinzu
      if (!Alle.Any(existingAnnahmestelle => string.Equals(existingAnnahmestelle.Id, annahmestelle.Id, StringComparison.InvariantCultureIgnoreCase)))
      {
        Alle.Add(annahmestelle);
      }
    }

    // schreibe alles wieder auf die Datei
    return SetAnnahmestellen(datei, out err);
  }

  /// <summary>
  /// Replaces the contents of Alle with the sections of the resolved file. The first section that
  /// fails to parse stops the load, and Alle then holds only the entries read before it.
  /// </summary>
  public bool GetAnnahmestellen(string datei, out string err)
  {
    // A blank argument clears the stored path before SetConfigurationFile chooses the file to use.
    if (string.IsNullOrWhiteSpace(datei))
      Konfigurationsdatei = string.Empty;

    if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Read, out var konfigurationsdatei, out err))
    {
      return false;
    }

    Konfigurationsdatei = konfigurationsdatei;

    // lese prüfmittel auf Datei
    var annahmestellen = GetAllParents(Konfigurationsdatei, out err);
    if (!string.IsNullOrWhiteSpace(err))
    {
      return FailWithConfigError(Konfigurationsdatei, ref err);
    }

    var isAdditional = string.Equals(Path.GetFileName(Konfigurationsdatei), AnnahmestZusatzFileName, StringComparison.InvariantCultureIgnoreCase);

    Alle.Clear();
    foreach (var annahmestelleDetails in annahmestellen)
    {
      Annahmestelle annahmestelle = new()
      {
        IsAdditional = isAdditional
      };
      if (!GetAnnahmestelle(Konfigurationsdatei, annahmestelleDetails, annahmestelle, out err))
      {
        return FailWithConfigError(Konfigurationsdatei, ref err);
      }

      Alle.Add(annahmestelle);
    }

    // The extra file is merged only into the main list. The nested load in GetAdditional reads
    // AnnahmestZusatz.ini itself, finds isAdditional true and so merges no further, which keeps it
    // from loading that file again and again.
    if (!isAdditional)
    {
      MergeWithAdditional();
    }

    return true;
  }

  /// <summary>
  /// Both the encryption type and the Id (ordinal, case-insensitive) must match, and the first
  /// match wins. Returns null when nothing matches.
  /// </summary>
  public EmailAdresse? GetEmailAdresse(string? empfaengerId, EncryptionType verschluesselungsverfahren)
  {
    return Alle
      .Where(annahmestelle => annahmestelle.VerschluesselungsVerfahren == verschluesselungsverfahren)
      .Where(annahmestelle => string.Equals(annahmestelle.Id, empfaengerId, StringComparison.OrdinalIgnoreCase))
      .Select(annahmestelle => annahmestelle.EmailAdresse)
      .FirstOrDefault();
  }

  /// <summary>
  /// Returns "Sonstige" when no entry matches. Outside the AG variant the first 8 characters of
  /// the Id are returned, so a shorter Id throws ArgumentOutOfRangeException.
  /// </summary>
  public string? GetKassenArt(string? empfaengerId, EncryptionType verschluesselungsverfahren, DakotaVariante variante)
  {
    var annahmestelle = Alle.FirstOrDefault(a =>
      a.VerschluesselungsVerfahren == verschluesselungsverfahren &&
      string.Equals(a.Id, empfaengerId ?? string.Empty, StringComparison.OrdinalIgnoreCase)
    );

    if (annahmestelle is null)
      return "Sonstige";

    if (variante == DakotaVariante.AG)
    {
      // In the AG variant the value is the KASSENART key read from the section, which may be an
      // empty string if the key was empty.
      return annahmestelle.KassenArt;
    }
    return annahmestelle.Id[..8];
  }

  /// <summary>
  /// Uses the same match as GetEmailAdresse and returns the entry's Institution (the NAME key), or
  /// "Sonstige" when no entry matches.
  /// </summary>
  public string GetName(string? empfaengerId, EncryptionType verschluesselungsverfahren)
  {
    var annahmestelle = Alle.FirstOrDefault(a =>
      a.VerschluesselungsVerfahren == verschluesselungsverfahren &&
      string.Equals(a.Id, empfaengerId, StringComparison.OrdinalIgnoreCase)
    );

    return annahmestelle?.Institution ?? "Sonstige";
  }

  public string GetPhysikalischerEmpfaenger(string? empfaengerId, EncryptionType verschluesselungsverfahren)
  {
    var annahmestelle = Alle.FirstOrDefault(a =>
      a.VerschluesselungsVerfahren == verschluesselungsverfahren &&
      string.Equals(a.Id, empfaengerId, StringComparison.OrdinalIgnoreCase)
    );
    // Falls back in steps. With no match the result is an empty string. A matching entry with a
    // blank PEMP returns its own Id, so an entry with Id "A" and no PEMP yields "A", while PEMP
    // "B" yields "B".
    if (annahmestelle is null)
      return string.Empty;
    else if (!string.IsNullOrWhiteSpace(annahmestelle.IdPhysikalischerEmpfaenger))
      return annahmestelle.IdPhysikalischerEmpfaenger;
    else
      return annahmestelle.Id;
  }

  /// <summary>
  /// Rewrites the file from scratch: back it up, delete it, create it empty, then write every entry
  /// with a non-blank Id. Any failure or exception restores the backup in the finally block, and success deletes it.
  /// </summary>
  public bool SetAnnahmestellen(string datei, out string err)
  {
    err = string.Empty;
    var konfigurationsdatei = string.Empty;
    var dateinameDerSicherungsKopie = string.Empty;
    // Kept apart from err so that a failure to delete the backup is only logged and does not
    // change the error text or result of a save that has already succeeded.
    var sicherungskopieNichtLoeschen = string.Empty; // variable, um fehlermeldung zu speichern, wenn die Sicherungskopie nicht gelöscht werden kann
    // Becomes true only after every entry is written. Every earlier return, and any exception,
    // leaves it false so that the finally block restores the backup.
    var ersetzungErfolgreich = false;

    try
    {
      if (string.IsNullOrWhiteSpace(datei))
        Konfigurationsdatei = string.Empty;

      if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Write, out konfigurationsdatei, out err))
      {
        return false;
      }

      Konfigurationsdatei = konfigurationsdatei;

      // The backup has to exist before the delete, because from this point the finally block
      // relies on it to bring back the previous contents.
      if (!ErstelleSicherungskopieDerDatei(konfigurationsdatei, out dateinameDerSicherungsKopie, out err))
        return false;

      if (!Helper.LoescheDatei(konfigurationsdatei, ref err))
      {
        return false;
      }

      // Leer anlegen, damit die Datei auch ohne Annahmestelle bestehen bleibt.
      File.Create(konfigurationsdatei).Dispose();

      // schreibe alles wieder auf die Datei
      var lfdNr = 1;
      // Entries with a blank Id are skipped and do not use up a number, so the section suffixes
      // always run 1, 2, 3 with no gaps.
      foreach (Annahmestelle annahmestelle in Alle.Where(a => !string.IsNullOrWhiteSpace(a.Id)))
      {
        if (!SetAnnahmestelle(konfigurationsdatei, annahmestelle, lfdNr++, out err))
        {
          return FailWithConfigError(konfigurationsdatei, ref err, AccessType.Write);
        }
      }

      ersetzungErfolgreich = true; // Wenn hier angekommen int, war der Erfolgreich m\u00F6ulich
      return true;
    }
    finally
    {
      // Wenn die Erstellung nicht erfolgreich war, stelle die Sicherungskopie wieder her.
      if (!ersetzungErfolgreich)
      {
        // If the failure came before the backup was made, for example when SetConfigurationFile
        // refused the path, the name is still empty and the file is left as it was.
        if (!string.IsNullOrWhiteSpace(dateinameDerSicherungsKopie) && File.Exists(dateinameDerSicherungsKopie))
        {
          // A failed restore is only logged, and the method still returns false with the original
          // error.
          if (!StelleSicherungskopieWiederHer(dateinameDerSicherungsKopie, konfigurationsdatei, out var fehlermeldung))
          {
            Logger.LogWarning("{Meldung}", fehlermeldung);
          }
        }
      }
      else if (!string.IsNullOrWhiteSpace(dateinameDerSicherungsKopie))
      {
        // Versuche, die Sicherungskopie zu l\u00F6schen, wenn die Schreibung erfolgreil war
        if (!Helper.LoescheDatei(dateinameDerSicherungsKopie, ref sicherungskopieNichtLoeschen))
        {
          Logger.LogWarning("{Meldung}", sicherungskopieNichtLoeschen);
        }
      }
    }
  }

  protected override string GetDefaultConfigFileName()
  {
    return Path.Combine(SystemVerzeichnis, "Annahmest.ini");
  }

  /// <summary>
  /// The backup sits beside the file with ".bak" appended, e.g. "Annahmest.ini" becomes
  /// "Annahmest.ini.bak". An older backup with that name is overwritten.
  /// </summary>
  private static bool ErstelleSicherungskopieDerDatei(string datei, out string dateinameDerSicherungsKopie, out string err)
  {
    err = string.Empty;
    dateinameDerSicherungsKopie = datei + ".bak";
    try
    {
      File.Copy(datei, dateinameDerSicherungsKopie, true); // Erstelle oder überschreibe eine Sicherungskopie
    }
    catch (Exception ex)
    {
      err = "Die Sicherungskopie der Datei \"" + datei + "\" kann nicht erstellt werden! " + ex.Message;
      return false;
    }

    return true;
  }

  /// <summary>
  /// Loads the extra file with a separate instance so that this instance's Alle and
  /// Konfigurationsdatei are left alone. A missing file or a failed load both give an empty list,
  /// and the load error text is discarded.
  /// </summary>
  private List<Annahmestelle> GetAdditional()
  {
    var datei = Path.Combine(SystemVerzeichnis, AnnahmestZusatzFileName);
    if (!File.Exists(datei))
      return [];

    var zusatz = new Annahmestellen(Logger, GetSystemVerzeichnis, Helper);
    return zusatz
      .GetAnnahmestellen(datei, out _)
      ? zusatz.Alle
      : [];
  }

  /// <summary>
  /// The section name must parse as an encryption type. The Id key is "BN" for the AG variant and
  /// "IK" otherwise, and it has to match the key used when writing.
  /// </summary>
  private bool GetAnnahmestelle(string datei, string section, Annahmestelle annahmestelle, out string err)
  {
    try
    {
      // The section name chooses the encryption type, and a name the helper cannot map stops the
      // load of this entry.
      annahmestelle.VerschluesselungsVerfahren = EncryptionTypeHelper.GetVerschluesselungsverfahrenEnum(section, out err);
      if (!err.IsEmpty())
      {
        return false;
      }

      string id = GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "BN" : "IK";
      annahmestelle.Id = ReadValueOrThrow<string>(datei, section, id);
      annahmestelle.KassenArt = ReadValueOrThrow<string>(datei, section, "KASSENART");
      annahmestelle.IdPhysikalischerEmpfaenger = ReadValueOrThrow<string>(datei, section, "PEMP");

      annahmestelle.Institution = ReadValueOrThrow<string>(datei, section, "NAME");
      annahmestelle.Strasse = ReadValueOrThrow<string>(datei, section, "STRASSE");
      annahmestelle.Postleitzahl = ReadValueOrThrow<string>(datei, section, "PLZ");
      annahmestelle.Ort = ReadValueOrThrow<string>(datei, section, "ORT");
      annahmestelle.Postfach = ReadValueOrThrow<string>(datei, section, "POSTFACH");

      annahmestelle.AnsprechPartner = ReadValueOrThrow<string>(datei, section, "ANSPRECHPARTNER");
      annahmestelle.EmailAdresse.Adresse = ReadValueOrThrow<string>(datei, section, "EMAIL");
      annahmestelle.Telefon.Nummer = ReadValueOrThrow<string>(datei, section, "TELEFON");
      // Telefax can be null, so it is created before Nummer is set. EmailAdresse and Telefon are
      // written to directly.
      annahmestelle.Telefax ??= new TeleKommNr();
      annahmestelle.Telefax.Nummer = ReadValueOrThrow<string>(datei, section, "FAX");

      annahmestelle.ZertifikatGueltigVon = ReadValueOrThrow<DateTime?>(datei, section, "ZERTAB");
      annahmestelle.ZertifikatGueltigBis = ReadValueOrThrow<DateTime?>(datei, section, "ZERTBIS");
      annahmestelle.SerienNummer = ReadValueOrThrow<string>(datei, section, "SERIENNR");
      annahmestelle.KeyBitLength = ReadValueOrThrow<int>(datei, section, "KEYBITLENGTH");
    }
    catch (ConfigReadException crex)
    {
      err = $"Fehler beim Lesen der Konfigurationsdatei \"{datei}\"! {crex}";
      return false;
    }

    return true;
  }

  /// <summary>
  /// Matches on Id alone, without case and without the encryption type. A match keeps its own data
  /// and only gets IsAdditional set, and an extra entry with an Id not yet in the list is appended.
  /// </summary>
  private void MergeWithAdditional()
  {
    foreach (var additional in GetAdditional())
    {
      var existing = Alle.FirstOrDefault(e => string.Equals(e.Id, additional.Id, StringComparison.InvariantCultureIgnoreCase));
      if (existing != null)
      {
        existing.IsAdditional = true;
      }
      else
      {
        Alle.Add(additional);
      }
    }
  }

  /// <summary>
  /// Builds a section name from the encryption-type text, the Id key and the running number, e.g.
  /// the text followed by "IK1" for the first entry outside AG. The three writers then run in a
  /// fixed order, and the first failure stops the chain and leaves the file partly written for
  /// SetAnnahmestellen to restore.
  /// </summary>
  private bool SetAnnahmestelle(string datei, Annahmestelle annahmestelle, int lfdNr, out string err)
  {
    var verschluesselungsverfahrenText = EncryptionTypeHelper.GetVerschluesselungsverfahrenText(annahmestelle.VerschluesselungsVerfahren, out err);
    var id = GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "BN" : "IK";
    var section = $"{verschluesselungsverfahrenText}{id}{lfdNr}";

    if (!err.IsEmpty())
    {
      return false;
    }

    if (!SetAnnahmestelleAdresse(datei, annahmestelle, section, out err))
      return false;

    if (!SetAnnahmestelleAnsprechPartner(datei, annahmestelle, section, out err))
      return false;

    if (!SetAnnahmestelleZertifikat(datei, annahmestelle, section, out err))
      return false;

    return true;
  }

  private bool SetAnnahmestelleAdresse(string datei, Annahmestelle annahmestelle, string section, out string err)
  {
    err = string.Empty;
    try
    {
      string id = GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "BN" : "IK";

      WriteValueOrThrow(datei, section, id, annahmestelle.Id, AccessType.Write);
      // KASSENART is written only for AG, so in other variants a value read from the file is lost
      // on the next save.
      if (GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
      {
        WriteValueOrThrow(datei, section, "KASSENART", annahmestelle.KassenArt, AccessType.Write);
      }

      // Optional fields are written only when they are non-blank, so empty values leave no key in
      // the section.
      if (!string.IsNullOrWhiteSpace(annahmestelle.IdPhysikalischerEmpfaenger))
      {
        WriteValueOrThrow(datei, section, "PEMP", annahmestelle.IdPhysikalischerEmpfaenger, AccessType.Write);
      }

      if (!string.IsNullOrWhiteSpace(annahmestelle.Institution))
      {
        WriteValueOrThrow(datei, section, "NAME", annahmestelle.Institution, AccessType.Write);
      }

      if (!string.IsNullOrWhiteSpace(annahmestelle.Strasse))
      {
        WriteValueOrThrow(datei, section, "STRASSE", annahmestelle.Strasse, AccessType.Write);
      }

      if (!string.IsNullOrWhiteSpace(annahmestelle.Postleitzahl))
      {
        WriteValueOrThrow(datei, section, "PLZ", annahmestelle.Postleitzahl, AccessType.Write);
      }

      if (!string.IsNullOrWhiteSpace(annahmestelle.Ort))
      {
        WriteValueOrThrow(datei, section, "ORT", annahmestelle.Ort, AccessType.Write);
      }

      if (!string.IsNullOrWhiteSpace(annahmestelle.Postfach))
      {
        WriteValueOrThrow(datei, section, "POSTFACH", annahmestelle.Postfach, AccessType.Write);
      }

      return true;
    }
    catch (ConfigWriteException cwex)
    {
      // The log uses the stored Konfigurationsdatei and err uses datei. When called from
      // SetAnnahmestellen they name the same file.
      Logger.LogError(cwex, "Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"", Konfigurationsdatei);
      err = $"Fehler beim Schreiben der Konfigurationsdatei \"{datei}\"! {cwex}";
      return false;
    }
    catch (Exception ex)
    {
      Logger.LogError(ex, "Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"", Konfigurationsdatei);
      err = $"Fehler beim Schreiben der Konfigurationsdatei \"{datei}\"! {ex}";
      return false;
    }
  }

  private bool SetAnnahmestelleAnsprechPartner(string datei, Annahmestelle annahmestelle, string section, out string err)
  {
    try
    {
      err = string.Empty;

      if (!string.IsNullOrWhiteSpace(annahmestelle.AnsprechPartner))
      {
        WriteValueOrThrow(datei, section, "ANSPRECHPARTNER", annahmestelle.AnsprechPartner, AccessType.Write);
      }

      if (!string.IsNullOrWhiteSpace(annahmestelle.EmailAdresse.Adresse))
      {
        WriteValueOrThrow(datei, section, "EMAIL", annahmestelle.EmailAdresse.Adresse, AccessType.Write);
      }

      if (!string.IsNullOrWhiteSpace(annahmestelle.Telefon.Nummer))
      {
        WriteValueOrThrow(datei, section, "TELEFON", annahmestelle.Telefon.Nummer, AccessType.Write);
      }

      // The null-conditional operator covers a Telefax that was never set on entries added from
      // code rather than read from a file.
      if (!string.IsNullOrWhiteSpace(annahmestelle.Telefax?.Nummer))
      {
        WriteValueOrThrow(datei, section, "FAX", annahmestelle.Telefax.Nummer, AccessType.Write);
      }
      return true;
    }
    catch (ConfigWriteException cwex)
    {
      Logger.LogError(cwex, "Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"", Konfigurationsdatei);
      err = $"Fehler beim Schreiben der Konfigurationsdatei \"{datei}\"! {cwex}";
      return false;
    }
    catch (Exception ex)
    {
      Logger.LogError(ex, "Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"", Konfigurationsdatei);
      err = $"Fehler beim Schreiben der Konfigurationsdatei \"{datei}\"! {ex}";
      return false;
    }
  }

  private bool SetAnnahmestelleZertifikat(string datei, Annahmestelle annahmestelle, string section, out string err)
  {
    try
    {
      err = string.Empty;
      if (annahmestelle.ZertifikatGueltigVon.HasValue)
      {
        WriteValueOrThrow(datei, section, "ZERTAB", annahmestelle.ZertifikatGueltigVon, AccessType.Write);
      }

      if (annahmestelle.ZertifikatGueltigBis.HasValue)
      {
        WriteValueOrThrow(datei, section, "ZERTBIS", annahmestelle.ZertifikatGueltigBis, AccessType.Write);
      }

      // SERIENNR and KEYBITLENGTH are always written, and a missing key length is stored as 0,
      // which is then read back as 0 rather than as null.
      WriteValueOrThrow(datei, section, "SERIENNR", annahmestelle.SerienNummer, AccessType.Write);
      WriteValueOrThrow(datei, section, "KEYBITLENGTH", annahmestelle.KeyBitLength ?? 0, AccessType.Write);
      return true;
    }
    catch (ConfigWriteException cwex)
    {
      Logger.LogError(cwex, "Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"", Konfigurationsdatei);
      err = $"Fehler beim Schreiben der Konfigurationsdatei \"{datei}\"! {cwex}";
      return false;
    }
    catch (Exception ex)
    {
      Logger.LogError(ex, "Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"", Konfigurationsdatei);
      err = $"Fehler beim Schreiben der Konfigurationsdatei \"{datei}\"! {ex}";
      return false;
    }
  }

  /// <summary>
  /// The backup is deleted only after the copy succeeds. If the copy throws, the backup stays on
  /// disk and the error text says so.
  /// </summary>
  private bool StelleSicherungskopieWiederHer(string dateinameDerSicherungsKopie, string datei, out string err)
  {
    err = string.Empty;
    try
    {
      File.Copy(dateinameDerSicherungsKopie, datei, true); // Überschreibe die Originaldatei
      File.Delete(dateinameDerSicherungsKopie);     // Lösche die Sicherungskopie
    }
    catch (Exception ex)
    {
      err = "Die Sicherungskopie der Datei \"" + datei + "\" kann nicht wiederhergestellt werden! " + ex.Message;
      return false;
    }

    Logger.LogDebug("Die Sicherungskopie der Datei \"{Datei}\" wurde wiederhergestellt!", datei);
    return true;
  }

}
