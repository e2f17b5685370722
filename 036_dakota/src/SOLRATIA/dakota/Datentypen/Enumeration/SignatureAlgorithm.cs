namespace SOLRATIA.dakota.Datentypen.Enumeration;

/// <summary>
/// Gibt den zu verwendenden Signaturalgorithmus an.
/// </summary>
public enum SignatureAlgorithm
{
	/// <summary>
	/// Implicit values start at 0, so Unbekannt is the default; reordering changes stored numbers.
	/// </summary>
	Unbekannt,
	Sha1,
	Sha256,
	RSASSA_PSS,
	Gemischt
}
