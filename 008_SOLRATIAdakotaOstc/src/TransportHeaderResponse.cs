/*
 * Reuses the header's Sender, Receiver and RequestDetails elements and adds a ResponseDetails
 * element in the components namespace.
 */
#nullable enable
namespace SOLRATIA.dakota.Ostc;

using Extensions;
using Extra;
using System.Xml.Serialization;

public class TransportHeaderResponse : TransportHeader
{
    [XmlElement("ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
    public ResponseDetails? ResponseDetails { get; set; }
}
