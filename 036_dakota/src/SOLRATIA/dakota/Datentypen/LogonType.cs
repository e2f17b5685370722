using System.ComponentModel;
namespace SOLRATIA.dakota.Datentypen;

/// <summary>
/// Der Typ der Anmeldung (Mailserver).
/// </summary>
public enum LogonType
{
	/// <summary>
	/// Description texts are only display labels; the numeric values 0, 1 and 2 follow from
	/// declaration order.
	/// </summary>
	[Description("Keine Anmeldung erforderlich")]
	None = 0,

	[Description("Anmeldung mit Benutzername und Kennwort")]
	UserNamePassword,

	[Description("Anmeldung mit Outlook OAuth")]
	OutlookOAuth
}
