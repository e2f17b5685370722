namespace SOLRATIA.dakota.Datentypen.Enumeration;

/// <summary>
/// Fehlergründe
/// </summary>
public enum eXTraErrorReason
{
	/// <summary>
	/// Unbekannter Fehler.
	/// </summary>
	UnbekannterFehler,

	/// <summary>
	/// Dienst ist temporär nicht verfügbar.
	/// </summary>
	DienstIstTemporaerNichtVerfuegbar,

	/// <summary>
	/// Dienst ist nicht verfügbar.
	/// </summary>
	DienstIstNichtVerfuegbar,

	/// <summary>
	/// Dienstfehler.
	/// </summary>
	DienstFehler,

	/// <summary>
	/// Anfrage ist ungültig.
	/// </summary>
	UngueltigeAnfrage,

	/// <summary>
	/// Unspezifischer Fehler.
	/// </summary>
	UnspezifischerFehler,
}
