/*
 * Transport header holding sender, receiver and request details, each in the components namespace.
 * Absender and Empfaenger are written as Sender and Receiver elements. TransportHeaderResponse
 * extends this type.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

public class TransportHeader
{
    [XmlElement("Sender", Namespace = "http://www.extra-standard.de/namespace/components/1")]
    public Sender Absender { get; set; } = new();

    [XmlElement("Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1")]
    public Receiver Empfaenger { get; set; } = new();

    [XmlElement("RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
    public RequestDetails RequestDetails { get; set; } = new();
}
