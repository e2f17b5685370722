/*
 * Describes the response envelope that answers an order. Its root, version and profile match the
 * request side, but header and body are bound to the response namespace. GetNameSpaces builds the
 * xres, xcpt and xsi prefix map for serializing the object.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

[XmlRoot("XMLTransport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
public class AuftragResponse
{
  /// <summary>
  /// Erzeugt Namespaces für die Serialisierung des Objektes.
  /// </summary>
  /// <returns></returns>
  public XmlSerializerNamespaces GetNameSpaces()
  {
    // A new instance on each call, so callers can't alter a shared prefix map.
    XmlSerializerNamespaces ns = new();
    ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
    ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
    ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");

    return ns;
  }

  /// <summary>
  /// Weist auf die XSD Schemadatei hin.
  /// </summary>
  [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
  public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ../Schema/OSTC-2b-response-Auftrag-1.xsd";

  [XmlAttribute("version")]
  public string Version { get; set; } = "1.1";

  [XmlAttribute("profile")]
  public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEVGKV/1.1";

  /// <summary>
  /// The XML name is TransportHeader. Deserialization finds the element by that name and the
  /// response namespace, not by the property name.
  /// </summary>
  [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
  public TransportHeaderResponse TransportHeaderResponse { get; set; } = new();

  /// <summary>
  /// Same body type as the requests, read from the response namespace.
  /// </summary>
  [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
  public TransportBody TransportBodyResponse { get; set; } = new();
}
