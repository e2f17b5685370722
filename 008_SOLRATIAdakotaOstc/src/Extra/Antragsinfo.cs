using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

/// <summary>
/// Every element name here is fixed, including the umlaut in Requestschlüssel. The XML must match
/// these names exactly.
/// </summary>
[Serializable]
public class Antragsinfo
{
  #region Properties

  /// <summary>
  /// GUID des Vorgangs
  /// </summary>
  [XmlElement("GUID")]
  public string? VorgangsnummerGuid { get; set; }

  /// <summary>
  /// Datum
  /// </summary>
  [XmlElement("Datum")]
  public string Datum { get; set; } = string.Empty;

  /// <summary>
  /// Uhrzeit
  /// </summary>
  [XmlElement("Uhrzeit")]
  public string Uhrzeit { get; set; } = string.Empty;

  /// <summary>
  /// Requestschluessel
  /// </summary>
  [XmlElement("Requestschlüssel")]
  public string RequestSchluessel { get; set; } = string.Empty;

  /// <summary>
  /// Softwarehaus
  /// </summary>
  [XmlElement("Softwarehaus")]
  public string? Softwarehaus { get; set; }

  /// <summary>
  /// Fachanwendung
  /// </summary>
  [XmlElement("Fachanwendung")]
  public string? Fachanwendung { get; set; }

  /// <summary>
  /// Lizenz der Anwendung.
  /// </summary>
  [XmlElement("Dakota_Lizenz")]
  public string? Dakota_Lizenz { get; set; }
  
  #endregion Properties
}
