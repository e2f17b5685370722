/*
 * Key-data root element holding an order number and an xsi schema location attribute. Id is
 * ignored by default. GetOverrides yields overrides that, given to an XmlSerializer, write Id as
 * an element named for the number type. GetNameSpaces declares the xsi prefix used by the
 * attribute.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra
{
    [XmlRoot("OSTCSchlüssel")]
    public class SchluesselDaten
    {
        [XmlAttribute("noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string NoNamespaceSchemaLocation { get; set; } = "../Schema/OSTC 3a-Schlüsseldaten.xsd";

        [XmlElement("Auftragsnummer")]
        public string Auftragsnummer { get; set; } = string.Empty;


        // nicht sserialisieren
        [XmlIgnore]
        public string Id { get; set; } = string.Empty;


        // Namensräume für die XML-Serialisierung generieren
        public XmlSerializerNamespaces GetNameSpaces()
        {
            XmlSerializerNamespaces namespaces = new();
            namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            return namespaces;
        }

        // BNR vs. ANR-Overrides aus zentraler Helper-Klasse
        public XmlAttributeOverrides GetOverrides(NumberType numberType)
        {
            // For NumberType.None the overrides are empty, so Id stays ignored and only
            // Auftragsnummer is written.
            return XmlSerializationHelper.CreateIdOverrides<SchluesselDaten>(
                numberType,
                propertyName: nameof(SchluesselDaten.Id));
        }
    }
}
