/*
 * Root XMLTransport element of a key response in the response namespace, shaped like the request
 * type. Its version and profile attributes are preset. Its header adds response details to the
 * sender, receiver and request details, and its body has the same shape as a request body.
 * GetNameSpaces declares the xsi, xcpt and xres prefixes and no plugins prefix.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

[XmlRoot("XMLTransport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
public class SchluesselResponse
{
    [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
    public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ../Schema/OSTC-3b-response-SchlüsselAnfragen-1.xsd";

    [XmlAttribute("version")]
    public string Version { get; set; } = "1.1";

    [XmlAttribute("profile")]
    public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEVGKV/1.1";

    [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    public TransportHeaderResponse TransportHeaderResponse { get; set; } = new();

    /// <summary>
    /// Deserialization matches the element name TransportBody, not the property name.
    /// </summary>
    [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    public TransportBody TransportBodyResponse { get; set; } = new();

    // Namensräume für die XML-Serialisierung generieren
    public XmlSerializerNamespaces GetNameSpaces()
    {
        XmlSerializerNamespaces namespaces = new();
        namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        namespaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
        namespaces.Add("xres", "http://www.extra-standard.de/namespace/response/1");

        return namespaces;
    }
}
