using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

/// <summary>
/// Order data is serialized without a target namespace, which is why only xsi is declared.
/// </summary>
[XmlRoot("OSTCAuftrag")]
public class AuftragsDaten
{
  /// <summary>
  /// Erzeugt Namespaces für die Serialisierung des Objektes.
  /// </summary>
  /// <returns>XML-Namespaces</returns>
  public XmlSerializerNamespaces GetNameSpaces()
  {
    // Only xsi is needed to write noNamespaceSchemaLocation.
    XmlSerializerNamespaces ns = new();
    ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

    return ns;
  }

  /// <summary>
  /// Weist auf die XSD Schemadatei hin.
  /// </summary>
  [XmlAttribute("noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
  public string NoNamespaceSchemaLocation { get; set; } = "../Schema/OSTC 2a-Auftragsdaten.xsd";

  /// <summary>
  /// AUFTRAGSNUMMER
  /// </summary>
  [XmlElement("Auftragsnummer")]
  public string Auftragsnummer { get; set; } = string.Empty;

  /// <summary>
  /// Eindeutige ID, wird nicht serialisiert.
  /// </summary>
  [XmlIgnore]
  public string Id { get; set; } = string.Empty;

  /// <summary>
  /// Hashwert
  /// </summary>
  [XmlElement("hash")]
  public string Hashcode { get; set; } = string.Empty;

  /// <summary>
  /// Meldestelle ja | nein
  /// </summary>
  [XmlElement("Meldestelle")]
  public bool HasMeldestellenStatus { get; set; }

  /// <summary>
  /// Erzeugt die Overrides für die Umbenennung von XML-Tag(s).
  /// </summary>
  /// <param name="numberType">Wählt NumberType = Auftragsnummer | Id</param>
  /// <returns></returns>
  public XmlAttributeOverrides GetOverrides(NumberType numberType)
  {
    // These overrides rename an XML tag depending on numberType. Id is passed because it is
    // normally excluded by XmlIgnore. Use the same overrides for serializing and deserializing, or
    // the tags will not match.
    return XmlSerializationHelper.CreateIdOverrides<AuftragsDaten>(numberType, nameof(Id));
  }
}
