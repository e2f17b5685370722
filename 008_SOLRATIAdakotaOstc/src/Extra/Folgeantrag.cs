/*
 * Root object of a follow-up application. It has the same OSTCAntrag root and schema file as the
 * first application, but its child element is named Folgeantrag and carries a billing address too.
 * Clone gives a shallow copy that shares the Antrag instance.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

[Serializable]
[XmlRoot("OSTCAntrag")]
public class Folgeantrag : ICloneable
{
  public XmlSerializerNamespaces GetNameSpaces()
  {
    XmlSerializerNamespaces ns = new();
    ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

    return ns;
  }

  /// <summary>
  /// Shallow copy: Antrag and its billing address stay shared with the original.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }

  #region Properties

  /// <summary>
  /// Weist auf die XSD Schemadatei hin.
  /// </summary>
  [XmlAttribute("noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
  public string NoNamespaceSchemaLocation { get; set; } = "../Schema/OSTC 1a-Antragsdaten.xsd";

  /// <summary>
  /// Enthält die Daten des Folgeantrages.
  /// </summary>
  [XmlElement(nameof(Folgeantrag))]
  public OstcFolgeAntrag Antrag { get; set; } = new();

  #endregion Properties
}
