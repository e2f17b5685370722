/*
 * Wraps the encryption step of the data transforms, with a version attribute that defaults to 1.1.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

public class DataTransforms
{
  /// <summary>
  /// Setting it to null leaves the version attribute out.
  /// </summary>
  [XmlAttribute("version")]
  public string? Version { get; set; } = "1.1";

  [XmlElement("Encryption", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
  public Encryption Encryption { get; set; } = new();
}
