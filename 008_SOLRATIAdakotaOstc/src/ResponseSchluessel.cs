using System.Xml.Serialization;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Ostc.Extra;

namespace SOLRATIA.dakota.Ostc;

/// <summary>
/// The key stays null when the response carried none, so callers must check before decoding.
/// </summary>
public class ResponseSchluessel : Response
{
  /// <summary>
  /// Öffentlicher Schlüssel der ZSTE, mit Base64-codiert
  /// </summary>
  public string? OeffentlicherSchluesselBase64 { get; internal set; }
}
