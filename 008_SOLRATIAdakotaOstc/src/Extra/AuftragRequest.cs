/*
 * Describes the request envelope for an order: the same root, attributes and header and body
 * layout as the first request, but with no plug-in element and with its own schema file.
 * GetNameSpaces gives the prefixes to pass to XmlSerializer.Serialize so that the xsi, xcpt, xplg
 * and xreq prefixes are used.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

[XmlRoot("XMLTransport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
public class AuftragRequest
{
  public XmlSerializerNamespaces GetNameSpaces()
  {
    // Without this map, the serializer picks its own prefixes for these namespaces.
    XmlSerializerNamespaces ns = new();
    ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
    ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
    ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
    ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");

    return ns;
  }

  /// <summary>
  /// Written as xsi:schemaLocation because the attribute is qualified with the schema instance
  /// namespace.
  /// </summary>
  [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
  public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ../Schema/OSTC-2a-request-Auftrag-1.xsd";

  [XmlAttribute("profile")]
  public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEVGKV/1.1";

  [XmlAttribute("version")]
  public string Version { get; set; } = "1.1";

  [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
  public TransportHeader TransportHeader { get; set; } = new();

  [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
  public TransportBody TransportBody { get; set; } = new();
}
