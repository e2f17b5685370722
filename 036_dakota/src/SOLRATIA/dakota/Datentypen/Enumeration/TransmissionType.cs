namespace SOLRATIA.dakota.Datentypen.Enumeration;

/// <summary>
/// Legt die Art der Übertragung fest.
/// </summary>
public enum TransmissionType
{
	/// <summary>
	/// Übertragung durch dakota erfolgt über SMTP.
	/// </summary>
	Smtp = 0,

	/// <summary>
	/// Übertragung durch dakota erfolgt über MAPI.
	/// </summary>
	[Obsolete("Nicht mehr unterstützt. Verwenden Sie stattdessen SMTP.")]
	Mapi = 1,

	/// <summary>
	/// Übertragung durch dakota erfolgt über Ausgabe in ein Verzeichnis.
	/// </summary>
	VerzeichnisAusgabe = 2,

	/// <summary>
	/// Übertragung durch dakota erfolgt über HTTP.
	/// </summary>
	Http = 4,

	/// <summary>
	/// Unbekannte TransmissionType wurde festgelegt.
	/// </summary>
	Unbekannt = 5,

	/// <summary>
	/// Übertragung durch dakota erfolgt über SOAP MTOM.
	/// </summary>
	Mtom = 6,

	/// <summary>
	/// Synchrone Übertragung durch dakota.
	/// </summary>
	Synchron = 7
}
