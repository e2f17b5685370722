using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

/// <summary>
/// Report-Element einer OSTC-Meldung
/// </summary>
public class ReportFlag
{
  /// <summary>
  /// Gewichtung der Meldung
  /// </summary>
  [XmlAttribute("weight")]
  public string Weight { get; set; } = string.Empty;

  /// <summary>
  /// Code der Meldung
  /// </summary>
  [XmlElement(nameof(Code))]
  public string Code { get; set; } = string.Empty;

  /// <summary>
  /// Beschreibung der Meldung
  /// </summary>
  [XmlElement(nameof(Text))]
  public string Text { get; set; } = string.Empty;
}
