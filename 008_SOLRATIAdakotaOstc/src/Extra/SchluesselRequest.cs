/*
 * Root XMLTransport element of a key request in the request namespace. Its schema location,
 * profile and version attributes are preset, and it holds a transport header and a body.
 * GetNameSpaces supplies the prefixes to pass when serializing, so the output uses xsi, xcpt, xplg
 * and xreq rather than generated prefixes.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

[XmlRoot("XMLTransport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
public class SchluesselRequest
{
    [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
    public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ../Schema/OSTC-3a-request-SchlüsselAnfragen-1.xsd";

    [XmlAttribute("profile")]
    public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEVGKV/1.1";

    [XmlAttribute("version")]
    public string Version { get; set; } = "1.1";

    [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public TransportHeader TransportHeader { get; set; } = new();

    [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public TransportBody TransportBody { get; set; } = new();

    // Namensräume für die XML-Serialisierung generieren
    public XmlSerializerNamespaces GetNameSpaces()
    {
        XmlSerializerNamespaces namespaces = new();
        namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
        namespaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
        // xreq maps the root's own namespace, so the root, header and body elements are written
        // with that prefix instead of a default namespace declaration.
        namespaces.Add("xreq", "http://www.extra-standard.de/namespace/request/1");

        return namespaces;
    }
}
