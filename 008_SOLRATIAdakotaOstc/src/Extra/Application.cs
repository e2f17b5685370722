using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

/// <summary>
/// Enthält die Attribute Application
/// </summary>
[Serializable]
public class Application : ICloneable
{
  #region Methods

  /// <summary>
  /// Shallow copy. All members are strings, so the copy can change its properties without touching
  /// the source.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
  #endregion Methods

  #region Properties

  /// <summary>
  /// Product
  /// </summary>
  [XmlElement("Product")]
  public string Product { get; set; } = string.Empty;

  /// <summary>
  /// Hersteller
  /// </summary>
  [XmlElement("Manufacturer")]
  public string Manufacturer { get; set; } = string.Empty;

  /// <summary>
  /// Registrierungsnummer des Herstellers
  /// </summary>
  [XmlElement("RegistrationID")]
  public string? RegistrationId { get; set; }

  #endregion Properties
}
