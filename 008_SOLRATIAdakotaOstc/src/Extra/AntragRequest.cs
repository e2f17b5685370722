/*
 * Describes the first request envelope (XMLTransport in the request namespace) for XmlSerializer:
 * header, body and optional plug-ins as child elements, and schema location, profile and version
 * as root attributes. GetNameSpaces supplies the prefix map to hand to the serializer so that the
 * output uses the xsi, xcpt, xplg and xreq prefixes.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

[XmlRoot("XMLTransport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
public class AntragRequest
{
  #region Methods

  /// <summary>
  /// Each call builds a new prefix map. Without it, XmlSerializer makes up its own prefixes for the
  /// four namespaces.
  /// </summary>
  public XmlSerializerNamespaces GetNameSpaces()
  {
    XmlSerializerNamespaces ns = new();
    ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
    ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
    ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
    ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");

    return ns;
  }

  #endregion Methods

  #region Properties

  /// <summary>
  /// Nullable, so with no plug-ins set the serializer leaves out the TransportPlugIns element.
  /// </summary>
  [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
  public TransportPlugInsRequest? TransportPlugInsRequest { get; set; }

  /// <summary>
  /// Qualified with the XML Schema instance namespace, so it is written as xsi:schemaLocation.
  /// </summary>
  [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
  public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ../Schema/OSTC-1a-request-Antrag-2.0.0.xsd";

  [XmlAttribute("profile")]
  public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEVGKV/1.1";

  [XmlAttribute("version")]
  public string Version { get; set; } = "1.1";

  [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
  public TransportHeader TransportHeader { get; set; } = new();

  [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
  public TransportBody TransportBody { get; set; } = new();

  #endregion Properties
}
