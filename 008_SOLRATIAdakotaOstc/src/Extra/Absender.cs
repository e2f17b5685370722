#nullable enable
namespace SOLRATIA.dakota.Ostc.Extra;

using Extensions;
using System.Xml.Serialization;

/// <summary>
/// The sender block; only SenderID and Name reach the XML.
/// </summary>
public class Absender
{
    /// <summary>
    /// Hier Sender-ID
    /// </summary>
    [XmlElement("SenderID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
    public SenderReceiverId? SenderId { get; set; }

    /// <summary>
    /// dakotaSender
    /// </summary>
    [XmlIgnore]
    public string? Id { get; set; }

    /// <summary>
    /// hier Absendername
    /// </summary>
    [XmlElement("Name")]
    public string? Name { get; set; }
}
