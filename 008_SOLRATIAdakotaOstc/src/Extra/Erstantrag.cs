/*
 * Root object of the first application's data, written as OSTCAntrag. It holds one child element
 * named Erstantrag, plus an xsi:noNamespaceSchemaLocation attribute. GetNameSpaces declares the
 * xsi prefix that attribute needs. Clone gives a shallow copy.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

[Serializable]
[XmlRoot("OSTCAntrag")]
public class Erstantrag : ICloneable
{
  #region Methods

  public XmlSerializerNamespaces GetNameSpaces()
  {
    XmlSerializerNamespaces ns = new();
    ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

    return ns;
  }

  /// <summary>
  /// MemberwiseClone is shallow: the copy and the original share the same Antrag instance.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }

  #endregion Methods

  #region Properties

  /// <summary>
  /// Weist auf die XSD Schemadatei hin.
  /// </summary>
  [XmlAttribute("noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
  public string NoNamespaceSchemaLocation { get; set; } = "../Schema/OSTC 1a-Antragsdaten.xsd";

  /// <summary>
  /// Enthält die Daten des Erstantrages.
  /// </summary>
  [XmlElement(nameof(Erstantrag))]
  public OstcErstAntrag Antrag { get; set; } = new();

  #endregion Properties
}
