/*
 * Response header: the inherited sender, receiver and request details come first, followed by a
 * ResponseDetails element.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

public class TransportHeaderResponse : TransportHeader
{
    [XmlElement("ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
    public ResponseDetails ResponseDetails { get; set; } = new();
}
