/*
 * Serializes an identifier as element text, with its type carried in a class attribute.
 */
#nullable enable
namespace SOLRATIA.dakota.Ostc;

using Extensions;
using Extra;
using Persistenz;
using System.Xml.Serialization;

public class SenderReceiverId
{
    [XmlAttribute("class")]
    public string? SenderTyp { get; set; }

    [XmlText]
    public string? Id { get; set; }
}
