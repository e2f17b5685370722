/*
 * Holds the body of a transport document: one Data element in the components namespace, which may
 * be null.
 */
#nullable enable
namespace SOLRATIA.dakota.Ostc;

using Extensions;
using Extra;
using System.Xml.Serialization;

public class TransportBody
{
    [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
    public SOLRATIA.dakota.Ostc.Extra.Data? Data { get; set; }
}
