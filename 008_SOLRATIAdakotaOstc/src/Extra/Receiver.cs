using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

/// <summary>
/// Enthält die Attribute Receiver
/// </summary>
public class Receiver
{
  #region Properties

  /// <summary>
  /// Adresse der Zentralen Stelle
  /// </summary>
  [XmlIgnore]
  public string Id { get; set; } = string.Empty;

  /// <summary>
  /// Eindeutige ID des Empfängers
  /// </summary>
  [XmlElement("ReceiverID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
  public SenderReceiverId ReceiverId { get; set; } = new();

  #endregion Properties
}
