/*
 * One encryption step: its order attribute and the algorithm element that holds the algorithm id.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

public class Encryption
{
  /// <summary>
  /// Kept as a string, so the default is written verbatim as order="1".
  /// </summary>
  [XmlAttribute("order")]
  public string Reihenfolge { get; set; } = "1";

  [XmlElement("Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
  public Algorithmus Algorithmus { get; set; } = new();
}
