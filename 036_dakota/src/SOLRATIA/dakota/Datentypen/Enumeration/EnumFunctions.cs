using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota.Datentypen.Enumeration;

/// <summary>
/// Container für spezielle Methoden für statische Typen.
/// </summary>
public static class EnumFunctions
{
	/// <summary>
	/// Gibt einen Fehlergrund zurück.
	/// </summary>
	/// <param name="errorReason">Der Fehler.</param>
	/// <returns></returns>
	public static DakotaConstant.Extra.FehlerReasons GetErrorReason(eXTraErrorReason errorReason)
	{
		// Any value without its own arm, including UnspezifischerFehler and UnbekannterFehler,
		// maps to Unspecified.
		return errorReason switch
		{
			eXTraErrorReason.DienstIstTemporaerNichtVerfuegbar => DakotaConstant.Extra.FehlerReasons.DienstIstTemporaerNichtVerfuegbar,
			eXTraErrorReason.DienstIstNichtVerfuegbar => DakotaConstant.Extra.FehlerReasons.DienstIstNichtVerfuegbar,
			eXTraErrorReason.DienstFehler => DakotaConstant.Extra.FehlerReasons.DienstFehler,
			eXTraErrorReason.UngueltigeAnfrage => DakotaConstant.Extra.FehlerReasons.UngueltigeAnfrage,
			_ => DakotaConstant.Extra.FehlerReasons.UnspezifischerFehler,
		};
	}

	/// <summary>
	/// Gibt den XTRA-Fehler für einen string zurück.
	/// </summary>
	/// <param name="reason">Der Fehler als Text.</param>
	/// <returns></returns>
	public static eXTraErrorReason GetReasonEnum(string reason)
	{
		// Suffix matches ignoring case, so a prefixed code such as "EXTRAREASON_SERVICE_FAILURE"
		// also maps; order matters only if one suffix ended with another.
		if (reason.EndsWith("SERVICE_TEMPORARILY_UNAVAILABLE", StringComparison.OrdinalIgnoreCase)) return eXTraErrorReason.DienstIstTemporaerNichtVerfuegbar;
		if (reason.EndsWith("SERVICE_PERMANENTLY_UNAVAILABLE", StringComparison.OrdinalIgnoreCase)) return eXTraErrorReason.DienstIstNichtVerfuegbar;
		if (reason.EndsWith("SERVICE_FAILURE", StringComparison.OrdinalIgnoreCase)) return eXTraErrorReason.DienstFehler;
		if (reason.EndsWith("INVALID_REQUEST", StringComparison.OrdinalIgnoreCase)) return eXTraErrorReason.UngueltigeAnfrage;
		// Null input throws here on the first check; an empty or unmatched string falls through to
		// UnbekannterFehler.
		if (reason.EndsWith("UNSPECIFIED", StringComparison.OrdinalIgnoreCase)) return eXTraErrorReason.UnspezifischerFehler;

		// Früher (bis 8.0.5) wurde EXTRAREASON_UNDEF angeliefert.
		// Danach wird UNSPECIFIED geliefert und ist somit nicht Bestandteil von Unbekannt.
		return eXTraErrorReason.UnbekannterFehler;
	}

	/// <summary>
	/// Gibt den signierten Report-Typ anhand der String-Information zurück.
	/// </summary>
	/// <param name="weight">Die Gewichtung des Reports als Text.</param>
	/// <returns></returns>
	public static eXTraReportType GetReportEnum(string weight)
	{
		// Checked in order by suffix ignoring case; any text ending in "OK", such as "XOK", counts
		// as Ok, and everything else unmatched becomes UnbekannterFehler.
		if (weight.EndsWith("OK", StringComparison.OrdinalIgnoreCase)) return eXTraReportType.Ok;
		if (weight.EndsWith("INFO", StringComparison.OrdinalIgnoreCase)) return eXTraReportType.Information;
		if (weight.EndsWith("WARNING", StringComparison.OrdinalIgnoreCase)) return eXTraReportType.Warnung;
		if (weight.EndsWith("ERROR", StringComparison.OrdinalIgnoreCase)) return eXTraReportType.Fehler;
		return eXTraReportType.UnbekannterFehler;
	}

	/// <summary>
	/// Gibt den XTRA-Report-Typ zurück.
	/// </summary>
	/// <param name="reportType">Der interne Reporttyp.</param>
	/// <returns></returns>
	public static DakotaConstant.Extra.ReportTyp GetReportType(eXTraReportType reportType)
	{
		// UnbekannterFehler and any undefined numeric value map to Unbekannt.
		return reportType switch
		{
			eXTraReportType.Ok => DakotaConstant.Extra.ReportTyp.Ok,
			eXTraReportType.Information => DakotaConstant.Extra.ReportTyp.Information,
			eXTraReportType.Warnung => DakotaConstant.Extra.ReportTyp.Warnung,
			eXTraReportType.Fehler => DakotaConstant.Extra.ReportTyp.Fehler,
			_ => DakotaConstant.Extra.ReportTyp.UnbekannterFehler,
		};
	}
}
