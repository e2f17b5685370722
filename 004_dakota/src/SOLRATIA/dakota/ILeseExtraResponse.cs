using System.Collections.Generic;
using Solratia.dakota.DakotaConstant;

namespace Solratia.dakota;

/// <summary>
/// Reads response files written after a status query, a receipt acknowledgement or a report upload
/// back into an eXTraResponse; every method returns false with the text in err instead of throwing
/// through the contract.
/// </summary>
public interface ILeseExtraResponse
{
    /// <summary>
    /// Parst die Datei mit den Informationen zur Statusabfrage als eXTra Response.
    /// </summary>
    /// <param name="eXTraServer">Eintrag, ob AL oder DVV</param>
    /// <param name="responseDatei">Pfad zur Datei, die ausgelesen werden soll</param>
    /// <param name="response">Objekt, das mit dem Ergebnis der Antwort gefuellt wird</param>
    /// <param name="err">ErrorText</param>
    /// <returns>true, wenn erfolgreich geparst wurde</returns>
    bool LeseStatusabfrageResponse(DakotaConstant.eXTra.eXTraServerType eXTraServer, string responseDatei, out eXTraResponse response, out string err);

    /// <summary>
    /// Parst die Datei mit den Informationen zu Quittungen als eXTra Response.
    /// </summary>
    /// <param name="eXTraServer">Eintrag, ob AL oder DVV</param>
    /// <param name="responseDatei">Pfad zur Datei, die ausgelesen werden soll</param>
    /// <param name="response">Objekt, das mit dem Ergebnis der Antwort gefuellt wird</param>
    /// <param name="err">ErrorText</param>
    /// <returns>true, wenn erfolgreich geparst wurde</returns>
    bool LeseQuittungsResponse(DakotaConstant.eXTra.eXTraServerType eXTraServer, string responseDatei, out eXTraResponse response, out string err);

    /// <summary>
    /// Parst die Datei mit den Informationen je Meldung als eXTra Response.
    /// </summary>
    /// <param name="eXTraServer">Eintrag, ob AL oder DVV</param>
    /// <param name="datenpakete">Infos zu dem zugehoerigen Datenpaket, das genutzt wurde, um die Anzeige der Log-Meldung je Meldung zu starten.</param>
    /// <param name="responseDatei">Pfad zur Datei, die ausgelesen werden soll</param>
    /// <param name="isSynchron">Hinweis, ob die Kommunkation synchron ablaeuft</param>
    /// <param name="response">Objekt, das mit dem Ergebnis der Antwort gefuellt wird</param>
    /// <param name="err">ErrorText</param>
    /// <returns>true, wenn erfolgreich geparst wurde</returns>
    bool LeseMeldeDateiResponse(DakotaConstant.eXTra.eXTraServerType eXTraServer, List<eXTra.Datenpaket> datenpakete, string responseDatei, bool isSynchron, out eXTraResponse response, out string err);
}
