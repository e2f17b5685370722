using SOLRATIA.dakota.Datentypen.Enumeration;

namespace SOLRATIA.dakota.Datentypen;

/// <summary>
/// Bezeichnungen der Übertragungsarten (<see cref="TransmissionType"/>).
/// Die Kurzbezeichnungen entsprechen UebertragungCore.UebertragungsartKurzBezeichnung (083).
/// </summary>
public static class Transmission
{
	/// <summary>
	/// Gibt die Kurzbezeichnung der Übertragungsart zurück (z.B. für die Spalte "Übertragungsart" im Kurzprotokoll).
	/// </summary>
	/// <param name="uebertragungsArt">Die Übertragungsart</param>
	/// <returns>Die Kurzbezeichnung, bei unbekannter Übertragungsart "Unbekannt"</returns>
	public static string GetShortDescription(TransmissionType uebertragungsArt)
	{
		switch (uebertragungsArt)
		{
		case TransmissionType.Smtp:
			return "SMTP";
		case TransmissionType.Mapi:
			return "E-Mail";
		case TransmissionType.VerzeichnisAusgabe:
			return "Verzeichnis";
		case TransmissionType.Http:
			return "HTTPS";
		case TransmissionType.Mtom:
			return "SOAP/MTOM";
		case TransmissionType.Synchron:
			return "Synchron";
		default:
			return "Unbekannt";
		}
	}

	/// <summary>
	/// Gibt die Bezeichnung der Übertragungsart zurück, wie UebertragungCore.UebertragungsartBezeichnung (083).
	/// </summary>
	public static string GetDescription(TransmissionType uebertragungsArt) =>
		new UebertragungCore.UebertragungCore().UebertragungsartBezeichnung((UebertragungCore.TransmissionType)uebertragungsArt);
}
