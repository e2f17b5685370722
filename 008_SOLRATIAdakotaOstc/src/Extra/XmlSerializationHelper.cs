/*
 * Maps a number type to an element name and builds overrides that serialize an ignored property
 * under that name. Absendernummer and Hochschulnummer both yield ANR. None or an unmapped value
 * gives empty overrides, so the property stays as declared.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

internal static class XmlSerializationHelper
{
    public static XmlAttributeOverrides CreateIdOverrides<T>(NumberType numberType, string propertyName)
    {
        string? elementName = GetElementNameForNumberType(numberType);

        // Bei None (Antrag) nur ein leeres Overrides-Objekt zurückgeben
        XmlAttributeOverrides overrides = new();
        if (elementName is null)
            return overrides;

        // An override replaces the property's declared attributes, so clearing XmlIgnore and
        // naming the element here is what makes Id appear, for example as BNR.
        XmlAttributes idAttributes = new() { XmlIgnore = false };
        idAttributes.XmlElements.Add(new XmlElementAttribute(elementName));

        overrides.Add(typeof(T), propertyName, idAttributes);
        return overrides;
    }

    // Mapping: NumberType -> XML-Elementname
    private static string? GetElementNameForNumberType(NumberType numberType) =>
        numberType switch
        {
            NumberType.Betriebsnummer => "BNR",
            NumberType.Institutionskennzeichen => "IK",
            NumberType.Zahlstellennummer => "ZNR",
            NumberType.Absendernummer => "ANR",
            NumberType.Hochschulnummer => "ANR",
            _ => null
        };
}
