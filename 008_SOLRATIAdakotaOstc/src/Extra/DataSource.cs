/*
 * Wraps one data container and gives it a version attribute that defaults to 1.1.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

public class DataSource
{
  /// <summary>
  /// Setting it to null leaves the version attribute out.
  /// </summary>
  [XmlAttribute("version")]
  public string? Version { get; set; } = "1.1";

  [XmlElement("DataContainer", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
  public DataContainer DataContainer { get; set; } = new();
}
