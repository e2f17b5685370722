using SOLRATIA.dakota.Ostc.Extra;

namespace SOLRATIA.dakota.Ostc;

/// <summary>
/// Basis aller OSTC DTOs
/// </summary>
public class Response
{
  /// <summary>
  /// Absender-ID der Meldestelle
  /// </summary>
  public string AbsenderId { get; internal set; } = string.Empty;

  /// <summary>
  /// Name des Absenders vom Response
  /// </summary>
  public string AbsenderName { get; internal set; } = string.Empty;

  /// <summary>
  /// Empfänger-Id der ZSTE
  /// </summary>
  public string EmpfaengerId { get; internal set; } = string.Empty;

  /// <summary>
  /// Flags des Reports
  /// </summary>
  public List<ResponseReportFlags> ReportFlags { get; internal set; } = [];

  /// <summary>
  /// Die höchste Meldung im Result/Report.
  /// </summary>
  public ReportType ReportHighestWeight { get; internal set; }
}
