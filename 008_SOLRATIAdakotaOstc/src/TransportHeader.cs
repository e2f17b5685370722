/*
 * Header of a transport document, with Sender, Receiver and RequestDetails elements in the
 * components namespace. Each one is nullable. TransportHeaderResponse extends this header with
 * response details.
 */
#nullable enable
namespace SOLRATIA.dakota.Ostc;

using Extensions;
using Extra;
using System.Xml.Serialization;

public class TransportHeader
{
    [XmlElement("Sender", Namespace = "http://www.extra-standard.de/namespace/components/1")]
    public Absender? Absender { get; set; }

    [XmlElement("Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1")]
    public Empfaenger? Empfaenger { get; set; }

    [XmlElement("RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
    public RequestDetails? RequestDetails { get; set; }
}
