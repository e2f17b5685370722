/*
 * Describes the algorithm element of an encryption plug-in: its id attribute and an optional
 * nested Specification element in the plugins namespace.
 */
#nullable enable
namespace SOLRATIA.dakota.Ostc;

using Extensions;
using Extra;
using System.Xml.Serialization;

public class Algorithmus
{
    /// <summary>
    /// Verschlüsselungsalgorithmus
    /// </summary>
    [XmlAttribute("id")]
    public string? VerschlueselungsId { get; set; }

    [XmlElement("Specification", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
    public SOLRATIA.dakota.Ostc.Extra.Specification? Specifikation { get; set; }
}
