using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

/// <summary>
/// Infos über den Report : Fehler oder Warnung.
/// </summary>
public class Report
{
  /// <summary>
  /// The highest weight stays a raw string. Mapping it to ReportType happens elsewhere.
  /// </summary>
  [XmlAttribute("highestWeight")]
  public string HighestWeight { get; set; } = string.Empty;

  /// <summary>
  /// Report-Elemente mit Beschreibung zum jeweiligen Fehlerfall.
  /// </summary>
  [XmlElement("Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
  public List<ReportFlag> ReportFlags { get; set; } = [];
}
