/*
 * Attributes of a file data container: type, encoding, name and creation time, with defaults
 * preset for type and encoding.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

public class DataContainer
{
  [XmlAttribute("type")]
  public string Type { get; set; } = "http://www.extra-standard.de/container/FILE";

  [XmlAttribute("encoding")]
  public string Encoding { get; set; } = "U8";

  [XmlAttribute("name")]
  public string Name { get; set; } = string.Empty;

  /// <summary>
  /// Null leaves the created attribute out. An empty Name, by contrast, is still written as
  /// name="".
  /// </summary>
  [XmlAttribute("created")]
  public string? Erzeugt { get; set; }
}
