using SOLRATIA.dakota.Common.Exceptions;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.SolratiaFunctions;
using SOLRATIA.dakota.Konfiguration.Enumeration;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Variante;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AccessType = SOLRATIA.dakota.KonfigurationBase.AccessType;

namespace SOLRATIA.dakota.Konfiguration;

/// <summary>
/// Konfigurationseinstellungen für die Verzeichnisse.
/// </summary>
public class Verzeichnis : KonfigurationBase.KonfigurationBase
{
  /// <summary>
  /// Initialisiert eine neue Instanz der <see cref="Verzeichnis"/> Klasse.
  /// </summary>
  /// <param name="getSystemVerzeichnis">Interface für die Abfrage des System-Verzeichnisses.</param>
  /// <param name="helper">Helper für Dakota.</param>
  public Verzeichnis(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper)
    : base(getSystemVerzeichnis, helper)
  {
    // Both checks start switched on; the private getters mean only this class reads them.
    VerzeichnisseBeimLesenPruefen = true;
    VerzeichnisseBeimSchreibenPruefen = true;
  }

  /// <summary>
  /// Legt fest, ob die Verzeichnisse beim Lesen geprüft werden.
  /// </summary>
  public bool VerzeichnisseBeimLesenPruefen { private get; set; }

  /// <summary>
  /// Legt fest, ob die Verzeichnisse beim Schreiben geprüft werden.
  /// </summary>
  public bool VerzeichnisseBeimSchreibenPruefen { private get; set; }

  /// <summary>
  /// Der Backup-Verzeichnispfadname.
  /// </summary>
  public string Backup { get; set; } = String.Empty;

  /// <summary>
  /// Der Daten-Verzeichnispfadname.
  /// </summary>
  public string Daten { get; set; } = String.Empty;

  /// <summary>
  /// Der Eingangsverzeichnis für die verschlüsselten Dateien.
  /// </summary>
  public string EingangVerschluesselt { get; set; } = String.Empty;

  /// <summary>
  /// Der Ausgangsverzeichnis für die entschlüsselten Dateien.
  /// </summary>
  public string AusgangEntschluesselt { get; set; } = String.Empty;

  /// <summary>
  /// Der eXTra-Verzeichnispfadname.
  /// </summary>
  public string Extra { get; set; } = String.Empty;

  /// <summary>
  /// Der eXTra-Info-Verzeichnispfadname.
  /// </summary>
  public string ExtraInfo { get; private set; } = String.Empty;

  /// <summary>
  /// Verzeichnis für die IMG-Ausgabe
  /// </summary>
  public string ImgVerzeichnis { get; set; } = String.Empty;

  /// <summary>
  /// Der Protokoll-Verzeichnispfadname.
  /// </summary>
  public string Protokoll { get; set; } = String.Empty;

  /// <summary>
  /// Der Versand-Verzeichnispfadname.
  /// </summary>
  public string Versand { get; set; } = String.Empty;

  /// <summary>
  /// Liest die Verzeichnispfadnamen aus der Konfigurationsdatei.
  /// </summary>
  /// <param name="err">Rückgabe eventueller Fehlermeldungen.</param>
  /// <returns><c>true</c> falls Fehlerfrei, ansonsten <c>false</c>.</returns>
  public bool GetVerzeichnis(out string err)
  {
    return GetVerzeichnis(String.Empty, out err);
  }

  /// <summary>
  /// Liest die Verzeichnispfadnamen aus der Konfigurationsdatei.
  /// </summary>
  /// <param name="datei">Der voll qualifiziere Name der Konfigurationsdatei.</param>
  /// <param name="err">Rückgabe eventueller Fehlermeldungen.</param>
  /// <returns><c>true</c> falls Fehlerfrei, ansonsten <c>false</c>.</returns>
  public bool GetVerzeichnis(string datei, out string err)
  {
    // Read-only access suffices unless the backup path is replaced below, which writes back with
    // its own read-write access.
    if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.ReadOnly, out var file, out err))
    {
      return false;
    }

    Konfigurationsdatei = file;

    // Trailing backslashes are removed so the paths compare and combine consistently, for example
    // "D:\Daten\" becomes "D:\Daten"; a missing value becomes an empty string.
    string ReadDir(string key)
    {
      return ReadValueOrThrow<string>(file, "VERZEICHNIS", key)?.TrimEnd('\\') ?? String.Empty;
    }

    try
    {
      Daten = ReadDir("DATEN");
      Protokoll = ReadDir("PROTO");
      Versand = ReadDir("VERSAND");
      Backup = ReadDir("BACKUP");
      EingangVerschluesselt = ReadDir("ENCIN");
      AusgangEntschluesselt = ReadDir("ENCOUT");
      // Only with the read check switched on is an empty backup path or one under the Windows
      // directory replaced by a folder under the common application data; the new value is written
      // back at once.
      if (VerzeichnisseBeimLesenPruefen)
      {
        // Without WINDIR the comparison falls back to the usual Windows folder; the comparison
        // ignores case.
        if (String.IsNullOrWhiteSpace(Backup) ||
            Backup.StartsWith(Environment.GetEnvironmentVariable("WINDIR") ?? @"C:\Windows", StringComparison.OrdinalIgnoreCase))
        {
          Backup = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                "SOLRATIA",
                                GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE ? "dakota_le" : "dakota_s");

          try
          {
            WriteValueOrThrow(Konfigurationsdatei, "VERZEICHNIS", "BACKUP", Backup, AccessType.ReadWrite);
          }
          catch (ConfigWriteException ex)
          {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
            return false;
          }
          catch (Exception ex)
          {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
            return false;
          }
        }
      }

      // Extra folders are read only for AG (the eXTra variant) and the IMG folder only for ImgCloud; for other
      // variants those properties keep their earlier values.
      if (GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
      {
        Extra = ReadDir("EXTRA");
        ExtraInfo = ReadDir("KOMMAILFUNC");
      }
      if (GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
      {
        ImgVerzeichnis = ReadDir("IMG");
        // Default for the IMG folder: every "System" in the system directory path is removed, and
        // "ImgAusgabe" is appended.
        if (String.IsNullOrWhiteSpace(ImgVerzeichnis))
          ImgVerzeichnis = Path.Combine(SystemVerzeichnis.Replace("System", String.Empty), "ImgAusgabe");
      }

      // Validation runs after the variant folders are read, because it also checks them.
      if (!VerzeichnisseZulaessig(out err))
      {
        return false;
      }

      return true;
    }
    catch (Exception ex)
    {
      err = "Fehler beim Lesen der Konfigurationswerte: " + ex.Message;
      return false;
    }
  }

  /// <summary>
  /// Gibt die Bezeichnung des Verzeichnisses zurück.
  /// </summary>
  /// <param name="verzeichnisTyp">Typenbezeichnung des Verzeichnisses.</param>
  /// <returns>Bezeichnung des Verzeichnisses.</returns>
  public string GetVerzeichnisName(DirectoryType verzeichnisTyp)
  {
    // Unknown types fall back to the enum name with "-Verzeichnis" appended.
    switch (verzeichnisTyp)
    {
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
        return $"{verzeichnisTyp}-Verzeichnis";
    }
  }

  /// <summary>
  /// Setzt die Verzeichnispfadnamen in die Konfigurationsdatei.
  /// </summary>
  /// <param name="err">Rückgabe eventueller Fehlermeldungen.</param>
  /// <returns><c>true</c> falls Fehlerfrei, ansonsten <c>false</c>.</returns>
  public bool SetVerzeichnis(out string err)
  {
    return SetVerzeichnis(String.Empty, out err);
  }

  /// <summary>
  /// Setzt die Verzeichnispfadnamen in die Konfigurationsdatei.
  /// </summary>
  /// <param name="datei">Der voll qualifiziere Name der Konfigurationsdatei.</param>
  /// <param name="err">Rückgabe eventueller Fehlermeldungen.</param>
  /// <returns><c>true</c> falls Fehlerfrei, ansonsten <c>false</c>.</returns>
  public bool SetVerzeichnis(string datei, out string err)
  {
    if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.ReadWrite, out var file, out err))
    {
      return false;
    }

    Konfigurationsdatei = file;

    // Nothing is written unless all folders pass validation, so the file never receives a partly
    // invalid set.
    if (!VerzeichnisseZulaessig(out err))
    {
      return FailWithConfigError(file, ref err, AccessType.ReadWrite);
    }

    // Optional entries with an empty value are skipped rather than written as empty keys.
    bool WriteDir(string key, string value, ref string localErr, bool optional = false)
    {
      if (optional && String.IsNullOrWhiteSpace(value))
      {
        return true;
      }

      if (!SchreibeWert(file, "VERZEICHNIS", key, value, out localErr))
      {
        FailWithConfigError(file, ref localErr, AccessType.ReadWrite);
        return false;
      }

      return true;
    }

    // The && chain stops at the first failed write; keys before it have already been written.
    return
      WriteDir("DATEN", Daten, ref err) &&
      WriteDir("PROTO", Protokoll, ref err) &&
      WriteDir("VERSAND", Versand, ref err) &&
      WriteDir("BACKUP", Backup, ref err) &&
      WriteDir("ENCIN", EingangVerschluesselt, ref err) &&
      WriteDir("ENCOUT", AusgangEntschluesselt, ref err) &&
      WriteDir("EXTRA", Extra, ref err, optional: true) &&
      WriteDir("KOMMAILFUNC", ExtraInfo, ref err, optional: true) &&
      WriteDir("IMG", ImgVerzeichnis, ref err, optional: true);
  }

  /// <summary>
  /// Prüft ob auf das gewünschte Verzeichniss geschrieben werden kann. Das
  /// Verzeichniss wird falls notwendig angelegt.
  /// </summary>
  /// <param name="verzeichnis">Verzeichnis, das zu prüfen ist.</param>
  /// <param name="verzeichnisTyp">Der Verzeichnistyp.</param>
  /// <param name="err">Rückgabe eventueller Fehlermeldungen.</param>
  /// <returns><c>true</c> falls Fehlerfrei, ansonsten <c>false</c>.</returns>
  public bool VerzeichnisPruefen(string verzeichnis, DirectoryType verzeichnisTyp, out string err)
  {
    err = String.Empty;
    // With the read check switched off every folder is accepted without checking.
    if (!VerzeichnisseBeimLesenPruefen)
    {
      return true;
    }

    // An empty path is rejected only when the write check is on; the path syntax check runs only
    // when it is off and the path is not empty.
    if (VerzeichnisseBeimSchreibenPruefen && String.IsNullOrWhiteSpace(verzeichnis))
    {
      err = "Der Verzeichniseintrag ist leer!";
      return false;
    }

    if (!VerzeichnisseBeimSchreibenPruefen && !String.IsNullOrWhiteSpace(verzeichnis))
    {
      if (!verzeichnis.IsPathValid())
      {
        err = "Das Verzeichnis \"" + verzeichnis + "\" enthält keinen gültigen Verzeichnisnamen!";
        return false;
      }
    }

    // The drive is checked before the folder is created, so nothing is created on an unsuitable
    // drive.
    if (!LaufwerkGeeignet(verzeichnis, verzeichnisTyp, out err))
    {
      return false;
    }

    if (!Directory.Exists(verzeichnis))
    {
      if (!Helper.CreateDirectory(verzeichnis, ref err))
      {
        return false;
      }
    }

    // Writability is proven by creating and deleting a temporary file; any exception, including
    // missing rights, makes the folder unusable.
    try
    {
      var tempFile = Helper.GetRandomTempFileName();
      var tmp = Path.Combine(verzeichnis, tempFile);
      using (File.Create(tmp))
      {
      }

      if (File.Exists(tmp))
      {
        File.Delete(tmp);
      }
    }
    catch (Exception ex)
    {
      err = "Der Zugriff auf das Verzeichnis \"" + verzeichnis + "\" ist nicht möglich! " + ex.Message;
      return false;
    }

    return true;
  }

  /// <summary>
  /// Prüft ob alle Verzeichnise zulässig sind.
  /// </summary>
  /// <param name="err">Rückgabe eventueller Fehlermeldungen.</param>
  /// <returns><c>true</c> falls Fehlerfrei, ansonsten <c>false</c>.</returns>
  public bool VerzeichnisseZulaessig(out string err)
  {
    err = String.Empty;
    // Folders are checked in a fixed order and the first failure is reported; Backup is not passed
    // through CheckDir.
    if (!CheckDir(Daten, DirectoryType.Daten, out err))
    {
      return false;
    }

    if (!CheckDir(Protokoll, DirectoryType.Protokoll, out err))
    {
      return false;
    }

    if (!CheckDir(Versand, DirectoryType.Versand, out err))
    {
      return false;
    }

    if (!CheckDir(EingangVerschluesselt, DirectoryType.EingangVerschluesselt, out err))
    {
      return false;
    }

    if (!CheckDir(AusgangEntschluesselt, DirectoryType.AusgangEntschluesselt, out err))
    {
      return false;
    }

    if (GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
    {
      if (!CheckDir(Extra, DirectoryType.Extra, out err))
      {
        return false;
      }

      if (!CheckDir(ExtraInfo, DirectoryType.ExtraInfo, out err, optional: true))
      {
        return false;
      }
    }

    if (GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
    {
      if (!CheckDir(ImgVerzeichnis, DirectoryType.ImgVerzeichnis, out err, optional: true))
      {
        return false;
      }
    }

    // Folders are created here only with the read check off, because VerzeichnisPruefen then
    // returned before creating them.
    if (!VerzeichnisseBeimLesenPruefen)
    {
      if (!VerzeichnisseAnlegen(out err))
      {
        return false;
      }
    }

    // The distinctness check runs last, once every folder has passed its own check.
    return VerzeichnisseVerschieden(out err);
  }

  /// <summary>
  /// Gibt den Standardpfad samt Namen der Konfigurationsdatei zurück.
  /// </summary>
  /// <returns>Standardpfad samt Namen der Konfigurationsdatei.</returns>
  protected override string GetDefaultConfigFileName()
  {
    return Path.Combine(SystemVerzeichnis, "Konfig.ini");
  }

  /// <summary>
  /// Prüft ob das Laufwerk das gewünschte Verzeichnis evtl. Wechseldatenträger verwendet wird.
  /// </summary>
  /// <param name="verzeichnis">Das zu prüfende Verzeichnis.</param>
  /// <param name="verzeichnisTyp">Verzeichnistyp des zu prüfenden Verzeichnis.</param>
  /// <param name="err">Rückgabe eventueller Fehlermeldungen.</param>
  /// <returns><c>true</c> falls Fehlerfrei, ansonsten <c>false</c>.</returns>
  private bool LaufwerkGeeignet(string verzeichnis, DirectoryType verzeichnisTyp, out string err)
  {
    err = String.Empty;
    var dir = verzeichnis;
    DriveType drvType;
    // A UNC path starting with two backslashes counts as a network drive without asking the
    // system.
    if (dir.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase))
    {
      drvType = DriveType.Network;
    }
    else
    {
      // A bare drive such as "D:" gets a backslash appended so it can match a drive root name like
      // "D:\".
      if (dir.Length < 3 && !dir.EndsWith(@"\", StringComparison.Ordinal))
      {
        dir = dir + @"\";
      }

      try
      {
        // The first drive whose root name starts the path decides the type; no match counts as
        // Unknown and is rejected.
        var drv = DriveInfo.GetDrives().FirstOrDefault(i => dir.StartsWith(i.Name, StringComparison.OrdinalIgnoreCase));
        drvType = (drv == null)
                    ? DriveType.Unknown
                    : drv.DriveType;
      }
      catch (Exception ex)
      {
        err = "Die Laufwerksinformationen des Verzeichnisses \"" + dir + "\" können nicht ermittelt werden! " + ex.Message;
        return false;
      }
    }

    switch (drvType)
    {
      case DriveType.Unknown:
        return RetVal("Das Verzeichnis \"" + dir + "\" darf sich nicht auf einem unbekannten Laufwerk befinden!", out err);
      case DriveType.CDRom:
        return RetVal("Das Verzeichnis \"" + dir + "\" darf sich nicht auf einem CD- oder DVD-Laufwerk befinden!", out err);
      case DriveType.Ram:
        return RetVal("Das Verzeichnis \"" + dir + "\" darf sich nicht auf einem Arbeitsspeicher-Laufwerk befinden!", out err);
      default:
        // Every type except Backup is refused on removable media, so a backup may lie on a
        // removable drive.
        switch (verzeichnisTyp)
        {
          case DirectoryType.Daten:
          case DirectoryType.Protokoll:
          case DirectoryType.Versand:
          case DirectoryType.EingangVerschluesselt:
          case DirectoryType.AusgangEntschluesselt:
          case DirectoryType.Extra:
          case DirectoryType.ExtraInfo:
          case DirectoryType.AusgabeVerzeichnis:
          case DirectoryType.ImgVerzeichnis:
            if (drvType == DriveType.Removable)
            {
              return RetVal("Das Verzeichnis \"" + dir + "\" darf sich nicht auf einem Wechseldatenträger-Laufwerk befinden!", out err);
            }
            break;
        }

        break;
    }

    return true;

    // Methode zur Rückgabe der Ergebnisse
    static bool RetVal(string message, out string err)
    {
      err = message;
      return false;
    }
  }

  /// <summary>
  /// Setzt die Eigenschaften des Arrayeintrags.
  /// </summary>
  /// <param name="directoryTyp">Der zu setzende Verzeichnistyp.</param>
  /// <param name="path">Der zu setztende Pfad.</param>
  /// <returns>Das gesetzte ArrayEintrag-Objekt</returns>
  private VerzeichnisEintrag SetDirectory(DirectoryType directoryTyp, string path)
  {
    var result = new VerzeichnisEintrag
                 {
                   VerzeichnisTyp = directoryTyp,
                   Pfadnamen = path
                 };
    return result;
  }

  /// <summary>
  /// Prüft ob ein Verzeichnis zulässig bzw. gültig ist.
  /// </summary>
  /// <param name="verzeichnis">Das zu prüfende Verzeichnis.</param>
  /// <param name="type">Verzeichnistyp des Verzeichnis.</param>
  /// <param name="err">Rückgabe eventueller Fehlermeldungen.</param>
  /// <param name="optional">Optional prüfen (kann leer sein).</param>
  /// <returns><c>true</c> falls Fehlerfrei, ansonsten <c>false</c>.</returns>
  private bool CheckDir(string verzeichnis, DirectoryType type, out string err, bool optional = false)
  {
    err = String.Empty;

    // Optional folders may be empty; CheckDir adds the folder name to the message from
    // VerzeichnisPruefen.
    if (optional && String.IsNullOrWhiteSpace(verzeichnis))
    {
      return true;
    }

    if (!VerzeichnisPruefen(verzeichnis, type, out var localErr))
    {
      err = "Der Wert für das " + GetVerzeichnisName(type) + " ist nicht zulässig! " + localErr;
      return false;
    }

    return true;
  }

  /// <summary>
  /// Legt alle Verzeichnisse an.
  /// </summary>
  /// <param name="err">Rückgabe eventueller Fehlermeldungen.</param>
  /// <returns><c>true</c> falls Fehlerfrei, ansonsten <c>false</c>.</returns>
  private bool VerzeichnisseAnlegen(out string err)
  {
    if (!CreateDirectory(Daten, out err))
    {
      return false;
    }

    if (!CreateDirectory(Protokoll, out err))
    {
      return false;
    }

    if (!CreateDirectory(Versand, out err))
    {
      return false;
    }

    if (!CreateDirectory(EingangVerschluesselt, out err))
    {
      return false;
    }

    if (!CreateDirectory(AusgangEntschluesselt, out err))
    {
      return false;
    }

    if (GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
    {
      if (!CreateDirectory(Extra, out err))
      {
        return false;
      }

      if (!String.IsNullOrWhiteSpace(ExtraInfo))
      {
        if (!CreateDirectory(ExtraInfo, out err))
        {
          return false;
        }
      }
    }

    if (GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
    {
      if (!String.IsNullOrWhiteSpace(ImgVerzeichnis))
      {
        if (!CreateDirectory(ImgVerzeichnis, out err))
        {
          return false;
        }
      }
    }

    return true;

    // Legt ein einzelnes Verzeichnis an, falls es noch nicht existiert
    bool CreateDirectory(string path, out string localErr)
    {
      localErr = String.Empty;
      // Empty paths are skipped, which lets optional folders stay unset.
      if (String.IsNullOrWhiteSpace(path) || Directory.Exists(path))
      {
        return true;
      }

      return Helper.CreateDirectory(path, ref localErr);
    }
  }

  /// <summary>
  /// Prüft ob alle Verzeichnise verschieden sind.
  /// </summary>
  /// <param name="err">Rückgabe eventueller Fehlermeldungen.</param>
  /// <returns><c>true</c> falls Fehlerfrei, ansonsten <c>false</c>.</returns>
  private bool VerzeichnisseVerschieden(out string err)
  {
    err = String.Empty;

    // With the read check off, folders may coincide.
    if (!VerzeichnisseBeimLesenPruefen)
    {
      return true;
    }

    err = String.Empty;
    List<VerzeichnisEintrag> directories =
    [
      SetDirectory(DirectoryType.Daten, Daten),
      SetDirectory(DirectoryType.Protokoll, Protokoll),
      SetDirectory(DirectoryType.Versand, Versand),
      SetDirectory(DirectoryType.Backup, Backup),
      SetDirectory(DirectoryType.EingangVerschluesselt, EingangVerschluesselt),
      SetDirectory(DirectoryType.AusgangEntschluesselt, AusgangEntschluesselt),
      SetDirectory(DirectoryType.Extra, Extra),
      SetDirectory(DirectoryType.ExtraInfo, ExtraInfo),
      SetDirectory(DirectoryType.ImgVerzeichnis, ImgVerzeichnis)
    ];

    // Every pair of non-empty paths is compared once; j starts after i, so no pair is checked
    // twice.
    for (var i = 0; i < directories.Count; i++)
    {
      if (!String.IsNullOrWhiteSpace(directories[i].Pfadnamen))
      {
        for (var j = i + 1; j < directories.Count; j++)
        {
          if (!String.IsNullOrWhiteSpace(directories[j].Pfadnamen))
          {
            // A backup folder that does not exist yet cannot be compared on disk, so its path is
            // compared as text, ignoring case.
            if ((directories[i].VerzeichnisTyp == DirectoryType.Backup && !Directory.Exists(directories[i].Pfadnamen)) ||
                (directories[j].VerzeichnisTyp == DirectoryType.Backup && !Directory.Exists(directories[j].Pfadnamen)))
            {
              // Backupverzeichnis darf noch nicht existieren,
              // wird im Lesemodus im laufenden Prozess erzeugt
              if (String.Equals(directories[i].Pfadnamen, directories[j].Pfadnamen, StringComparison.OrdinalIgnoreCase))
              {
                err = $"Die Verzeichnisse für das \"{GetVerzeichnisName(directories[i].VerzeichnisTyp)}\" und das \"{GetVerzeichnisName(directories[j].VerzeichnisTyp)}\" müssen verschieden sein!";
                return false;
              }
            }
            else
            {
              // A false result with an empty err means a folder does not exist yet; the pair is
              // then skipped rather than treated as a conflict.
              if (!Helper.AreDirectoriesIdentical(directories[i].Pfadnamen, directories[j].Pfadnamen, ref err))
              {
                // Wenn einer der beiden Verzeichnisse nicht existiert,
                // wird diese nach dem Einlesen angelegt.
                if (err.IsEmpty())
                {
                  continue;
                }

                return false;
              }

              // A true result with an error message still fails; a true result without one means
              // both paths point to the same folder.
              if (!String.IsNullOrWhiteSpace(err))
              {
                return false;
              }

              err = $"Die Verzeichnisse für das \"{GetVerzeichnisName(directories[i].VerzeichnisTyp)}\" und das \"{GetVerzeichnisName(directories[j].VerzeichnisTyp)}\" müssen verschieden sein!";
              return false;
            }
          }
        }
      }
    }

    return true;
  }
}
