namespace SOLRATIA.dakota.Ostc;

/// <summary>
/// Repräsentiert die Daten für den Auftrag.
/// </summary>
public class ResponseAuftrag : Response
{
  /// <summary>
  /// AUFTRAGSNUMMER
  /// </summary>
  public string Auftragsnummer { get; internal set; } = string.Empty;
}
