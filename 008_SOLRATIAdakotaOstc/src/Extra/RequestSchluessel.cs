/*
 * Root object for the XMLTransport key request, with TransportHeader and TransportBody in the
 * request namespace and no plug-ins element. GetNameSpaces gives the four xsi, xcpt, xplg and xreq
 * prefixes. GetOverrides gives overrides that set an element name from the number type. Each call
 * creates new objects and ignores instance state. The schemaLocation attribute points at the 3a
 * key query schema, and profile and version are preset defaults.
 */
namespace SOLRATIA.dakota.Ostc.Extra;

using Extensions;
using SOLRATIA.dakota.Ostc.Extra;
using System;
using System.Xml.Serialization;

[XmlRoot("XMLTransport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
public class RequestSchluessel
{
    [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public TransportHeader? TransportHeader { get; set; }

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
    /// For example, Zahlstellennummer adds an element named ZNR, and Hochschulnummer adds ANR just
    /// as Absendernummer does. A value not listed adds nothing.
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

        // The override is stored for RequestSchluessel under member name "class", and only a
        // serializer created with these overrides uses it.
        xmlAttributeOverrides.Add(typeof(RequestSchluessel), "class", xmlAttribute);

        return xmlAttributeOverrides;
    }

    [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
    public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ..\\Schema\\OSTC-3a-request-SchlüsselAnfragen-1.xsd";

    [XmlAttribute("profile")]
    public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEVGKV/1.1";

    [XmlAttribute("version")]
    public string Version { get; set; } = "1.1";
}
