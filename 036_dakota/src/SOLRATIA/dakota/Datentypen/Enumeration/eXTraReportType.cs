namespace SOLRATIA.dakota.Datentypen.Enumeration;

/// <summary>
/// Reporttypen
/// </summary>
public enum eXTraReportType
{
	/// <summary>
	/// Unbekannter Report.
	/// </summary>
	UnbekannterFehler,

	/// <summary>
	/// Eine positive Rückmeldung.
	/// </summary>
	Ok,

	/// <summary>
	/// Eine Information.
	/// </summary>
	Information,

	/// <summary>
	/// Eine Warnung.
	/// </summary>
	Warnung,

	/// <summary>
	/// Ein Fehler.
	/// </summary>
	Fehler
}
