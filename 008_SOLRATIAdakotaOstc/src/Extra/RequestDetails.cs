using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

/// <summary>
/// Klasse RequestDetails:
/// Enthält Daten mit Informationen zum Request
/// </summary>
public class RequestDetails
{
  #region Properties

  /// <summary>
  /// Eindeutige Kennung des Requests.
  /// </summary>
  [XmlElement("RequestID")]
  public string RequestId { get; set; } = string.Empty;

  /// <summary>
  /// Enthält die Daten zur Application.
  /// </summary>
  [XmlElement("Application", Namespace = "http://www.extra-standard.de/namespace/components/1")]
  public Application Application { get; set; } = new();

  /// <summary>
  /// Datum und Uhrzeit der Übertragung.
  /// </summary>
  [XmlElement("TimeStamp")]
  public string? TimeStamp { get; set; }

  /// <summary>
  /// Prozedur
  /// </summary>
  [XmlElement("Procedure")]
  public string Procedure { get; set; } = string.Empty;

  /// <summary>
  /// Datentyp
  /// </summary>
  [XmlElement("DataType")]
  public string DataType { get; set; } = string.Empty;

  /// <summary>
  /// Szenario
  /// </summary>
  [XmlElement("Scenario")]
  public string Scenario { get; set; } = string.Empty;

  #endregion Properties
}
