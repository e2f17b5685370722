using SOLRATIA.dakota.Ostc.Extra;

namespace SOLRATIA.dakota.Ostc;

/// <summary>
/// Klasse TransportDaten. Enthält die Daten der Meldestelle mit XML Datei (Base64 kodiert) und Header Infos.
/// </summary>
public class TransportDaten
{
  /// <summary>
  /// Attribute zu Sender
  /// </summary>
  public Sender Sender { get; set; } = new();

  /// <summary>
  /// Attribute zu Empfänger
  /// </summary>
  public Receiver Receiver { get; set; } = new();

  /// <summary>
  /// Attribute zu XmlDaten
  /// </summary>
  public Data Daten { get; } = new();

  /// <summary>
  /// Attribute zu Anwendung
  /// </summary>
  public Application Application { get; set; } = new();
}
