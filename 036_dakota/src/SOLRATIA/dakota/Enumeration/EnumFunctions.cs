/*
 * Turns satapi status strings into the eXTra enums, and those into the internal Extra enums, so a
 * raw string reaches its internal value in two steps. String matching works only on the ending of
 * the text, ignoring case; anything without a known ending gets a fallback value.
 */
using Solratia.dakota.DakotaConstant;

using System;

namespace Solratia.dakota.Enumeration;

/// <summary>
///   Enthält Extension functions für die Enumerations des satapi-XTra.
/// </summary>
public static class EnumFunctions
{
    /// <summary> Mapping eines satapi-Strings in ein Enum-Wert </summary>
    public static eXTraReportType GetReportEnum(string weight)
    {
        // Only the ending is checked, so both "OK" and a prefixed value such as "STATUS_ok" map to
        // Ok; a null weight throws before any match.
        if (weight.EndsWith("OK", StringComparison.OrdinalIgnoreCase))
            return eXTraReportType.Ok;

        if (weight.EndsWith("INFO", StringComparison.OrdinalIgnoreCase))
            return eXTraReportType.Information;

        if (weight.EndsWith("WARNING", StringComparison.OrdinalIgnoreCase))
            return eXTraReportType.Warnung;

        if (weight.EndsWith("ERROR", StringComparison.OrdinalIgnoreCase))
            return eXTraReportType.Fehler;

        // Empty text and any unknown ending, such as "FATAL", land here.
        return eXTraReportType.UnbekannterFehler;
    }

    /// <summary> Mapping eines satapi-Strings in ein Enum-Wert </summary>
    public static eXTraErrorReason GetReasonEnum(string reason)
    {
        // The five endings are distinct, and none is the end of another, so each input can match
        // at most one branch.
        if (reason.EndsWith("SERVICE_TEMPORARILY_UNAVAILABLE", StringComparison.OrdinalIgnoreCase))
            return eXTraErrorReason.DienstIstTemporaerNichtVerfuegbar;

        if (reason.EndsWith("SERVICE_PERMANENTLY_UNAVAILABLE", StringComparison.OrdinalIgnoreCase))
            return eXTraErrorReason.DienstIstNichtVerfuegbar;

        if (reason.EndsWith("SERVICE_FAILURE", StringComparison.OrdinalIgnoreCase))
            return eXTraErrorReason.DienstFehler;

        if (reason.EndsWith("INVALID_REQUEST", StringComparison.OrdinalIgnoreCase))
            return eXTraErrorReason.UngueltigeAnfrage;

        // UnspezifischerFehler comes only from this ending; GetErrorReason has no case for it and
        // sends it to Unbekannt.
        if (reason.EndsWith("UNSPECIFIED", StringComparison.OrdinalIgnoreCase))
            return eXTraErrorReason.UnspezifischerFehler;

        return eXTraErrorReason.UnbekannterFehler;
    }

    /// <summary> Mapping eines satapi-Enum-Werts in ein internes Enum </summary>
    public static Extra.ReportTyp GetReportType(eXTraReportType reportType)
    {
        switch(reportType)
        {
            case eXTraReportType.Ok: return Extra.ReportTyp.Ok;
            case eXTraReportType.Information: return Extra.ReportTyp.Information;
            case eXTraReportType.Warnung: return Extra.ReportTyp.Warnung;
            case eXTraReportType.Fehler: return Extra.ReportTyp.Fehler;
            // UnbekannterFehler, the fallback from GetReportEnum, reaches this default and becomes
            // NichtVorhanden.
            default: return Extra.ReportTyp.NichtVorhanden;
        }
    }

    /// <summary> Mapping eines satapi-Enum-Werts in ein internes Enum </summary>
    public static Extra.FehlerReasons GetErrorReason(eXTraErrorReason errorReason)
    {
        switch(errorReason)
        {
            case eXTraErrorReason.DienstIstTemporaerNichtVerfuegbar: return Extra.FehlerReasons.DienstIstTemporaerNichtVerfuegbar;
            // The permanent-outage value gets a different name here: DienstIstNichtVerfuegbar
            // becomes DienstIstDauerhaftNichtVerfuegbar.
            case eXTraErrorReason.DienstIstNichtVerfuegbar: return Extra.FehlerReasons.DienstIstDauerhaftNichtVerfuegbar;
            case eXTraErrorReason.DienstFehler: return Extra.FehlerReasons.DienstFehler;
            case eXTraErrorReason.UngueltigeAnfrage: return Extra.FehlerReasons.UngueltigeAnfrage;
            default: return Extra.FehlerReasons.Unbekannt;
        }
    }
}
