/*
 * Sender element with a class-qualified sender id in the components namespace and a name; Id is
 * held only in memory.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

public class Sender
{
    [XmlElement("SenderID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
    public SenderReceiverId SenderId { get; set; } = new();

    // nicht sserialisieren
    [XmlIgnore]
    public string Id { get; set; } = string.Empty;

    [XmlElement("Name")]
    public string Name { get; set; } = string.Empty;
}
