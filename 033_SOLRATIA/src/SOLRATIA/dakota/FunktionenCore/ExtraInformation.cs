/*
 * Holds one exchange with a server: its endpoint and type, the identifiers of request, response
 * and process, report and transport results, the full response data and an acceptance flag.
 * Strings start empty and Response starts as a new ExtraData, so none of them begin as null.
 */
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.ExtraGenerator.Datentypen;

namespace SOLRATIA.dakota.FunktionenCore;

public class ExtraInformation
{
    public string Url { get; set; } = string.Empty;

    public DakotaConstant.Extra.ExtraServerType ExtraServer { get; set; }

    public string Verfahren { get; set; } = string.Empty;

    public string RequestId { get; set; } = string.Empty;

    public string ResponseId { get; set; } = string.Empty;

    public string BusinessProcessId { get; set; } = string.Empty;

    public string euBPResponseId { get; set; } = string.Empty;

    public string AbsenderId { get; set; } = string.Empty;

    public string EmpfaengerId { get; set; } = string.Empty;

    /// <summary>
    /// ReportCode, ReportText and DateifolgeNummerDav have internal setters, so only code in this
    /// assembly can change them.
    /// </summary>
    public string ReportCode { get; internal set; } = string.Empty;

    public string ReportText { get; internal set; } = string.Empty;

    public string TransportReportCode { get; set; } = string.Empty;

    public string TransportReportText { get; set; } = string.Empty;

    public string TransportHeaderProcedure { get; set; } = string.Empty;

    public string DateifolgeNummerDav { get; internal set; } = string.Empty;

    public ExtraData Response { get; set; } = new ExtraData();

    public bool AnnahmeBestaetigt { get; set; }
}
