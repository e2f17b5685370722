using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

/// <summary>
/// Order values 1 and 2 fix the element sequence. Subclasses must continue from 3.
/// </summary>
[Serializable]
public class OstcAntragBase
{
  #region Methods

  /// <summary>
  /// Erzeugt einen Klon des Objektes
  /// </summary>
  /// <returns>Klon des Objektes</returns>
  public object Clone()
  {
    // Shallow copy. Antragsteller and Antragsinfo are not duplicated.
    return MemberwiseClone();
  }

  #endregion Methods

  #region Properties

  /// <summary>
  /// Enthält die Antragsteller Informationen.
  /// </summary>
  [XmlElement(nameof(Antragsteller), Order = 1)]
  public Antragsteller Antragsteller { get; set; } = new();

  /// <summary>
  /// Enthält die Antragsinfo.
  /// </summary>
  [XmlElement(nameof(Antragsinfo), Order = 2)]
  public Antragsinfo Antragsinfo { get; set; } = new();

  #endregion Properties
}
