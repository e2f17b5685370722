/*
 * Maps the Receiver element: ReceiverID is written in the components namespace, while Id is kept
 * out of the XML by XmlIgnore.
 */
namespace SOLRATIA.dakota.Ostc.Extra;

using Extensions;
using System.Xml.Serialization;

public class Empfaenger
{
    [XmlElement("ReceiverID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
    public SenderReceiverId? ReceiverId { get; set; }

    /// <summary>
    /// dakotaEmpfänger
    /// </summary>
    [XmlIgnore]
    public string? Id { get; set; }
}
