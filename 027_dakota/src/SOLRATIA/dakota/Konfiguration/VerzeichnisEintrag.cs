using SOLRATIA.dakota.Konfiguration.Enumeration;
using System;

namespace SOLRATIA.dakota.Konfiguration;

/// <summary>
/// Daten eines Verzeichnis-Eintrags.
/// </summary>
public class VerzeichnisEintrag
{
  /// <summary>
  /// Der zugehörige Verzeichnistyp.
  /// </summary>
  public DirectoryType VerzeichnisTyp { get; set; }

  /// <summary>
  /// Der Pfad als String.
  /// </summary>
  public string Pfadnamen { get; set; } = String.Empty;
}
