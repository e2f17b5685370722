using SOLRATIA.dakota.Datentypen.Enumeration;

namespace SOLRATIA.dakota.Datentypen;

/// <summary>
/// Bezeichnungen der Übertragungsarten (<see cref="TransmissionType"/>), aus UebertragungCore (083).
/// </summary>
public static class Transmission
{
	/// <summary>
	/// Gibt die Kurzbezeichnung der Übertragungsart zurück (z.B. für die Spalte "Übertragungsart" im Kurzprotokoll),
	/// wie UebertragungCore.UebertragungsartKurzBezeichnung (083).
	/// </summary>
	public static string GetShortDescription(TransmissionType uebertragungsArt) =>
		new UebertragungCore.UebertragungCore().UebertragungsartKurzBezeichnung((UebertragungCore.TransmissionType)uebertragungsArt);

	/// <summary>
	/// Gibt die Bezeichnung der Übertragungsart zurück, wie UebertragungCore.UebertragungsartBezeichnung (083).
	/// </summary>
	public static string GetDescription(TransmissionType uebertragungsArt) =>
		new UebertragungCore.UebertragungCore().UebertragungsartBezeichnung((UebertragungCore.TransmissionType)uebertragungsArt);
}
