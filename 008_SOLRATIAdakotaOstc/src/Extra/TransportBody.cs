/*
 * Transport body wrapping one Data element in the components namespace.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

public class TransportBody
{
    [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
    public Data Data { get; set; } = new();
}
