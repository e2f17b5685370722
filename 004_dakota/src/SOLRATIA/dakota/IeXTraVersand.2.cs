/*
 * Declares a sender of eXTra requests with four write-only properties (procedure prefix,
 * certificate, overall configuration and crypto service) and three send methods. Each method
 * returns a bool and passes back a send result, request and response file names, and an error
 * text.
 */
using System;
using System.Collections.Generic;
using Http = SOLRATIA.dakota.Http;
using Crypt = SOLRATIA.dakota.Crypt;
using DakotaXml = SOLRATIA.dakota.Xml;

namespace SOLRATIA.dakota
{
	public interface IeXTraVersand
	{
		Crypt.VerfahrensPraefixEnum VerfahrensPraefix { set; }

		Zertifikat Zertifikat { set; }

		KonfigurationCore.KonfigurationGesamt KonfigurationGesamt { set; }

		ICryptCore Crypt { set; }

		bool VersendeMeldeDateien(Konstanten.eXTra.eXTraServerTyp server, string zielVerzeichnis, List<eXTra.Datenpaket> datenpakete, out Http.SendFileResult sendeErgebnis, out string requestDatei, out string responseDatei, out string err);
		bool VersendeStatusabfrage(eXTra.Statusabfrage statusabfrage, DateTime startZeit, eXTra.ProgrammInformation programmInformation, out Http.SendFileResult sendeErgebnis, out string requestDatei, out string responseDatei, out string err);
		/// <summary>
		/// Receipts arrive as a list, so this method passes back lists of request and response
		/// files instead of single names.
		/// </summary>
		bool VersendeQuittungen(List<DakotaXml.Quittung> quittungen, eXTra.ProgrammInformation programmInformation, out Http.SendFileResult sendeErgebnis, out List<string> requestDateien, out List<string> responseDateien, out string err);
	}
}
