/*
 * Describes the response envelope for deserializing an XMLTransport root in the response
 * namespace. It matches header and body by element name and namespace, not by property name.
 * GetNameSpaces gives the xres, xcpt and xsi prefixes for when the object is written back out.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

[XmlRoot("XMLTransport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
public class AntragResponse
{
  #region Methods

  public XmlSerializerNamespaces GetNameSpaces()
  {
    XmlSerializerNamespaces ns = new();
    ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
    ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
    ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");

    return ns;
  }

  #endregion Methods

  #region Properties

  [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
  public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ../Schema/OSTC-1b-response-Antrag-2.0.0.xsd";

  [XmlAttribute("profile")]
  public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEVGKV/1.1";

  [XmlAttribute("version")]
  public string Version { get; set; } = "1.1";

  /// <summary>
  /// The property name differs from the XML name. Only ElementName and Namespace decide which
  /// element is read into it.
  /// </summary>
  [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
  public TransportHeaderResponse TransportHeaderResponse { get; set; } = new();

  /// <summary>
  /// Reuses the TransportBody type of the requests, but binds it to the response namespace.
  /// </summary>
  [XmlElement(ElementName = "TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
  public TransportBody TransportBodyResponse { get; set; } = new();

  #endregion Properties
}
