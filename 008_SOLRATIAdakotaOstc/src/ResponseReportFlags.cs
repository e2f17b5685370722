/*
 * Report flag for callers, holding the weight as a ReportType where the XML form has a string.
 */
using SOLRATIA.dakota.Ostc.Extra;

namespace SOLRATIA.dakota.Ostc;

public class ResponseReportFlags
{
  public ReportType Weight { get; set; }
  public string Code { get; set; } = string.Empty;
  public string Text { get; set; } = string.Empty;

  public ResponseReportFlags() { }
}
