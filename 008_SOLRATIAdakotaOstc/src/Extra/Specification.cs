/*
 * Name, version and url are written as attributes; a null Version is left out of the output.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

public class Specification
{
    [XmlAttribute("name")] public string Name { get; set; } = string.Empty;

    [XmlAttribute("version")] public string? Version { get; set; } // optional

    [XmlAttribute("url")] public string Url { get; set; } = string.Empty;
}
