using System.ComponentModel;

namespace SOLRATIA.dakota.Datentypen.Enumeration;

/// <summary>
/// Verfahren zur Verschlüsselung der ersuchten Daten.
/// </summary>
public enum EncryptionType
{
	/// <summary>
	/// Wird erkannt, wenn ein neues Dokument mit Dokumententyp "Zusatzdaten" erzeugt wird.
	/// Kommt beispielsweise vor, wenn der Metadaten-XML-String generiert wird.
	/// </summary>
	[Description("UNBEKANNT")]
	Unbekannt = 0,

	/// <summary>
	/// Es wird keine Verschlüsselung verwendet.
	/// </summary>
	[Description("NONE")]
	Unverschluesselt = 1,

	/// <summary>
	/// Es wird PKCS #7 (BinaryCMS) verwendet.
	/// </summary>
	[Description( "PKCS7")]
	PKCS7 = 2,
}
