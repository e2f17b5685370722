using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Variante;
using System;
using System.Collections.Generic;
using System.IO;

namespace SOLRATIA.dakota.Konfiguration;

/// <summary>
/// Konfigurationseinstellungen für die Versionsverwaltung in Dakota.
/// </summary>
public class VersionStammdaten : KonfigurationBase.KonfigurationBase
{
  /// <summary>
  /// Initialisiert eine neue Instanz der <see cref="VersionStammdaten"/> Klasse.
  /// </summary>
  /// <param name="variante">Informationen über die aktuelle Anwendung.</param>
  /// <param name="getSystemVerzeichnis">Interface für die Abfrage des System-Verzeichnisses.</param>
  /// <param name="helper">Helper für Dakota.</param>
  /// <param name="cryptServices">Crypt-Services für die Ver- und Entschlüsselung diverser Einstellungen.</param>
  public VersionStammdaten(DakotaVariante variante,
                           IGetSystemVerzeichnis getSystemVerzeichnis,
                           Helper.Helper helper,
                           CryptServices.CryptServices cryptServices)
    : base(getSystemVerzeichnis, helper)
  {
    // The list starts empty and is only appended to; calling GetStammdatenVersion twice adds the
    // entries of every parent file again.
    Versionen = [];
  }

  /// <summary>
  /// Alle Einträge der Versionsverwaltung in aufsteigender Versionsnummer.
  /// </summary>
  public List<VersionInformation> Versionen { get; }

  /// <summary>
  /// Liest die Versionsinformationen der gewünschten <paramref name="datei"/> ein.
  /// </summary>
  /// <param name="datei">Name der Kundenkonfigurationsdatei, die ausgewertet werden soll.
  /// Aus Kompatibilitätsgründen: Wenn der übergebene Dateiname einen nicht-numerischen Versions-
  /// teil hat, wird die Cloud-Ausprägung geladen. Wenn der übergebene Dateiname keinen Versions-
  /// teil hat, wird die Server-Ausprägung geladen. In allen übrigen Fällen wird die übergebene
  /// Datei geladen.
  /// </param>
  /// <param name="err">Rückgabe eventueller Fehlermeldungen.</param>
  /// <returns><c>true</c> wenn kein Fehler, ansonsten <c>false</c>.</returns>
  public bool GetStammdatenVersion(string datei, out string err)
  {
    // Opened read-write although only values are read here; on failure err already holds the
    // message and Konfigurationsdatei stays unchanged.
    if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.ReadWrite, out var file, out err))
    {
      return false;
    }

    // The resolved file replaces the previous one, so later error messages and calls refer to it.
    Konfigurationsdatei = file;

    try
    {
      // GetAllParents reports problems through err, not by throwing, so err has to be checked
      // before the list is used.
      var files = GetAllParents(datei, out err);
      if (!String.IsNullOrWhiteSpace(err))
      {
        return FailWithConfigError(datei, ref err, AccessType.ReadOnly);
      }

      // One VersionInformation per parent file, added in the order GetAllParents returns them; a
      // missing key throws and stops the loop with the entries read so far left in Versionen.
      foreach (var parentFile in files)
      {
        // All three values are read with the caller's file name as the first argument and the
        // parent file as the section.
        var versionInformation = new VersionInformation
                                 {
      MindestVersion = ReadValueOrThrow<string>(datei, parentFile, "DakotaMindestVersion"),
      Version = ReadValueOrThrow<string>(datei, parentFile, "StammdatenVersion"),
      Url = ReadValueOrThrow<string>(datei, parentFile, "URL")
                                 };
        Versionen.Add(versionInformation);
      }
      return true;
    }
    catch (Common.Exceptions.ConfigReadException ex)
    {
      // Both handlers build the same message, so callers cannot tell a configuration read error
      // from any other exception.
      err = String.Format("Fehler beim Einlesen der Stammdaten-Versionen aus \"{0}\": {1}", Konfigurationsdatei, ex.Message);
      return false;
    }
    catch (Exception ex)
    {
      err = String.Format("Fehler beim Einlesen der Stammdaten-Versionen aus \"{0}\": {1}", Konfigurationsdatei, ex.Message);
      return false;
    }
  }

  /// <summary>
  /// Gibt den Standardpfad samt Namen der Konfigurationsdatei zurück.
  /// </summary>
  /// <returns>Standardpfad samt Namen der Konfigurationsdatei.</returns>
  protected override string GetDefaultConfigFileName()
  {
    // Used when no file name is passed: the version file lies directly in the system directory.
    return Path.Combine(SystemVerzeichnis, "Version.ini");
  }
}
