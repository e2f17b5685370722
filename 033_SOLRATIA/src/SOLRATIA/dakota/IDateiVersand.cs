/*
 * Declares a file-sending contract with three transfer routes (SMTP, MAPI and directory output),
 * each reporting success plus an error text, and settings for a progress window.
 */
using System.Windows.Forms;

namespace Solratia.dakota
{
	public interface IDateiVersand
	{
		IWin32Window FortschrittFormularOwner { get; set; }
		bool ZeigeFortschrittsFormularAn { get; set; }
		bool UebertrageDateiViaSmtp(GefundeneDatei datei, string nachrichtenText, out string err);
		bool UebertrageDateiViaMapi(GefundeneDatei datei, string nachrichtenText, out string err);
		string ErmittlePfadDerVerzeichnisausgabe(GefundeneDatei datei, string verzeichnisMitZeitStempel);
		bool UebertrageDateiViaVerzeichnisAusgabe(GefundeneDatei datei, string nachrichtenText, string verzeichnisMitZeitStempel, out string err);
	}
}
