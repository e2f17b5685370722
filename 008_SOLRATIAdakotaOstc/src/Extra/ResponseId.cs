/*
 * Element whose text is the id and whose class attribute gives its kind.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

public class ResponseId
{
    [XmlAttribute("class")] public string Class { get; set; } = string.Empty;

    [XmlText] public string Text { get; set; } = string.Empty;
}
