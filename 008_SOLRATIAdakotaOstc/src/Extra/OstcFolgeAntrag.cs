/*
 * Follow-up application content: the inherited applicant and info elements plus a billing address.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

[Serializable]
public class OstcFolgeAntrag : OstcAntragBase, ICloneable
{
  #region Properties

  /// <summary>
  /// Enthält die Rechnungsadresse.
  /// </summary>
  [XmlElement(nameof(Rechnungsadresse), Order = 3)]
  public Rechnungsadresse Rechnungsadresse { get; set; } = new();

  #endregion Properties
}
