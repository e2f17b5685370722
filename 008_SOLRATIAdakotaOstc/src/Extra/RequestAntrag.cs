/*
 * Root object for the XMLTransport request document, with TransportHeader, TransportPlugIns and
 * TransportBody elements in the request namespace. GetNameSpaces gives the xsi, xcpt, xplg and
 * xreq prefixes to write with. GetOverrides builds serializer overrides whose element name depends
 * on the number type. Both methods build a new object on each call and read no instance state. The
 * schemaLocation, profile and version attributes start with fixed values that a caller can
 * replace.
 */
namespace SOLRATIA.dakota.Ostc.Extra;

using Extensions;
using SOLRATIA.dakota.Ostc.Extra;
using System;
using System.Xml.Serialization;

[XmlRoot("XMLTransport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
public class RequestAntrag
{
    [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public TransportHeader? TransportHeader { get; set; }

    [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public TransportPlugInsRequest? TransportPlugInsRequest { get; set; }

    [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public TransportBody? TransportBody { get; set; }

    public XmlSerializerNamespaces GetNameSpaces()
    {
        var nameSpace = new XmlSerializerNamespaces();
        nameSpace.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        nameSpace.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
        nameSpace.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
        nameSpace.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
        return nameSpace;
    }

    /// <summary>
    /// Picks one element name from the number type: Betriebsnummer gives BNR,
    /// Institutionskennzeichen IK and Zahlstellennummer ZNR, while Absendernummer and
    /// Hochschulnummer both give ANR. Any other value adds no element name.
    /// </summary>
    public XmlAttributeOverrides GetOverrides(NumberType numberType)
    {
        var xmlAttributeOverrides = new XmlAttributeOverrides();

        var xmlAttribute = new XmlAttributes() { XmlIgnore = false };

        switch (numberType)
        {
            case NumberType.Betriebsnummer:
                xmlAttribute.XmlElements.Add(new XmlElementAttribute("BNR"));
                break;

            case NumberType.Institutionskennzeichen:
                xmlAttribute.XmlElements.Add(new XmlElementAttribute("IK"));
                break;

            case NumberType.Zahlstellennummer:
                xmlAttribute.XmlElements.Add(new XmlElementAttribute("ZNR"));
                break;

            case NumberType.Absendernummer:
            case NumberType.Hochschulnummer:
                xmlAttribute.XmlElements.Add(new XmlElementAttribute("ANR"));
                break;
        }

        // The attributes are keyed to this type and the member name "class". They only take effect
        // in a serializer that is built for this type with these overrides.
        xmlAttributeOverrides.Add(typeof(RequestAntrag), "class", xmlAttribute);

        return xmlAttributeOverrides;
    }

    [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
    public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ..\\Schema\\OSTC-1a-request-Antrag-1.xsd";

    [XmlAttribute("profile")]
    public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEVGKV/1.1";

    [XmlAttribute("version")]
    public string Version { get; set; } = "1.1";
}
