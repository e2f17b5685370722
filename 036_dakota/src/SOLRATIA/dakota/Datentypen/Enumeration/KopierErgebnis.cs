namespace SOLRATIA.dakota.Datentypen.Enumeration;

/// <summary>
/// Ergebnis des Kopierprozesses.
/// </summary>
public enum KopierErgebnis
{
	/// <summary>
	/// Nicht ermittelbar.
	/// </summary>
	None,

	/// <summary>
	/// Datei existiert.
	/// </summary>
	DateiExistiert,

	/// <summary>
	/// Datei wurde kopiert.
	/// </summary>
	Kopiert,

	/// <summary>
	/// Kopieren ist fehlgeschlagen.
	/// </summary>
	Fehlgeschlagen,

	/// <summary>
	/// Datei existiert nicht.
	/// </summary>
	DateiExistiertNicht
}
