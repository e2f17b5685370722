using System.Xml.Serialization;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Ostc.Extra;

namespace SOLRATIA.dakota.Ostc;

/// <summary>
/// Result of an application request. It adds the order number to the common response fields.
/// </summary>
public class ResponseAntrag : Response
{
  /// <summary>
  /// Auftragsnummer, muss jeder Meldestelle eindeutig zugewiesen werden.
  /// </summary>
  public string Auftragsnummer { get; internal set; } = string.Empty;
}
