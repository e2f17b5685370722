/*
 * Maps each TransmissionType to a German display label, either a long descriptive name or a short
 * tag, using two switches that cover the same members.
 */
namespace SOLRATIA.dakota.UebertragungCore
{
	public class UebertragungCore
	{
		public string UebertragungsartBezeichnung(TransmissionType uebertragungsArt)
		{
			switch (uebertragungsArt)
			{
			case TransmissionType.Smtp:
				return "dakota E-Mail";
			case TransmissionType.Mapi:
				return "E-Mail-Standardprogramm";
			case TransmissionType.VerzeichnisAusgabe:
				return "Verzeichnisausgabe";
			case TransmissionType.Http:
				return "Kommunikationsserver";
			case TransmissionType.Mtom:
				return "Kommunikationsserver (SOAP/MTOM)";
			case TransmissionType.Synchron:
				return "Kommunikationsserver (Synchronschnittstelle)";
			// Unbekannt lands here, and so does any undefined numeric value cast to the enum, such
			// as 3.
			default:
				return "Unbekannt";
			}
		}

		public string UebertragungsartKurzBezeichnung(TransmissionType uebertragungsArt)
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
			// As in the long form, Unbekannt and undefined values cast to the enum fall through
			// here.
			default:
				return "Unbekannt";
			}
		}
	}
}
