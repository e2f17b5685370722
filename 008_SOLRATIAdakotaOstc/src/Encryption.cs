/*
 * Wraps one Algorithm element in the plugins namespace and writes an order attribute, which is "1"
 * unless a caller changes it.
 */
#nullable enable
namespace SOLRATIA.dakota.Ostc;

using Extensions;
using Extra;
using Persistenz;
using System.Xml.Serialization;

public class Encryption
{
    [XmlElement("Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
    public Algorithmus? Algorithmus { get; set; }

    [XmlAttribute("order")]
    public string Reihenfolge { get; set; } = "1";
}
