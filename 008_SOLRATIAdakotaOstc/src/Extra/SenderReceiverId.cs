/*
 * The id is written as element text, and its kind goes in the class attribute.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

public class SenderReceiverId
{
    [XmlAttribute("class")] public string Type { get; set; } = string.Empty;

    [XmlText] public string Id { get; set; } = string.Empty;
}
