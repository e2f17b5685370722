using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

/// <summary>
/// Verschlueselung nach diesem Algorithmus durchgefuehrt.
/// </summary>
public class Algorithmus
{
  /// <summary>
  /// Verschlüsselungsalgorithmus.
  /// </summary>
  [XmlAttribute("id")]
  public string VerschlueselungsId { get; set; } = string.Empty;

  /// <summary>
  /// Spezifikation des Algorithmus
  /// </summary>
  [XmlElement("Specification", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
  public Specification? Specifikation { get; set; }
}
