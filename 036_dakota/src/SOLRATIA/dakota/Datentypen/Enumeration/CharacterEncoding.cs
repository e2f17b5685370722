using System.ComponentModel;

namespace SOLRATIA.dakota.Datentypen.Enumeration;

/// <summary>
/// Enum für die Encodings.
/// </summary>
[Description("Encoding")]
public enum CharacterEncoding
{
	/// <summary>
	/// Nicht spezifiziert.
	/// </summary>
	None,

	/// <summary>
	/// ISO 8859-1
	/// </summary>
	[Description("ISO 8859-1")]
	I1,

	/// <summary>
	/// ISO 8859-15
	/// </summary>
	[Description("ISO 8859-15")]
	I5,

	/// <summary>
	/// ISO 7-Bit, Code gemäß DIN 66003 DRV
	/// </summary>
	[Description("ISO 7-Bit, Code gemäß DIN 66003 DRV")]
	I7,

	/// <summary>
	/// DIN 66303 in der Fassung von 1986-11(DRV8)
	/// </summary>
	[Description("DIN 66303 in der Fassung von 1986-11(DRV8)")]
	I8,

	/// <summary>
	/// EBCDIC (Im Datenaustausch mit den Leistungserbringern gemäß § 294 ff. SGB V nicht zulässig)
	/// </summary>
	[Description("EBCDIC (Im Datenaustausch mit den Leistungserbringern gemäß § 294 ff. SGB V nicht zulässig)")]
	EB,

	/// <summary>
	/// IBM-CODEPAGE 850
	/// </summary>
	[Description("IBM-CODEPAGE 850")]
	P8,

	/// <summary>
	/// bilaterale Vereinbarung
	/// </summary>
	[Description("bilaterale Vereinbarung")]
	BI,

	/// <summary>
	/// UTF-8 (ohne BOM)
	/// </summary>
	[Description("UTF-8 (ohne BOM)")]
	U8
}
