/*
 * Declares three readers that take a server type and a response file and return a bool, an eXTra
 * response and an error text.
 */
using System.Collections.Generic;

namespace SOLRATIA.dakota
{
	public interface ILeseExtraResponse
	{
		bool LeseStatusabfrageResponse(Konstanten.eXTra.eXTraServerTyp eXTraServer, string responseDatei, out eXTraResponse response, out string err);
		bool LeseQuittungsResponse(Konstanten.eXTra.eXTraServerTyp eXTraServer, string responseDatei, out eXTraResponse response, out string err);
		/// <summary>
		/// Only the message-file reader also receives the list of data packages.
		/// </summary>
		bool LeseMeldeDateiResponse(Konstanten.eXTra.eXTraServerTyp eXTraServer, List<eXTra.Datenpaket> datenpakete, string responseDatei, out eXTraResponse response, out string err);
	}
}
