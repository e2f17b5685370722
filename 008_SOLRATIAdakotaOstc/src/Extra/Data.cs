using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

/// <summary>
/// Enthält die übertragenen Daten im Subelement Base64.
/// </summary>
/// <remarks>
/// Base64 kodierte Meldungsdaten, Antragsdaten und Auftragsdaten.
/// </remarks>
public class Data
{
  #region Properties

  /// <summary>
  /// Holds already encoded text. The property does no Base64 encoding or decoding itself.
  /// </summary>
  [XmlElement("Base64CharSequence")]
  public string Base64CharSequence { get; set; } = string.Empty;
  #endregion Properties
}
