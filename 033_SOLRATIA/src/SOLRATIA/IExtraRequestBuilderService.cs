using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.dakota.extraCore;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.ExtraGenerator.Http;
using System.Collections.Generic;

namespace SOLRATIA
{
    namespace dakota
    {
        namespace FunktionenCore
        {
            namespace Services
            {
                /// <summary>
                /// Interface für die Erstellung der eXTra RequestModelle
                /// </summary>
                public interface IExtraRequestBuilderService
                {
                    #region Öffentliche Methoden

                    /// <summary>
                    /// Erstellt eine die Meldung-Anfrage.
                    /// </summary>
                    /// <param name="datei">Angaben zur Datei</param>
                    /// <param name="extraServer">eXTra-Server Typ</param>
                    /// <returns>Gibt den Meldung-Anfrage zurück.</returns>
                    ExtraData BuildMeldungRequest(GefundeneDatei datei, DakotaConstant.Extra.ExtraServerType extraServer);

                    /// <summary>
                    /// Erstellt die Quittung-Anfrage.
                    /// </summary>
                    /// <param name="quittungen">Quittungsdaten</param>
                    /// <param name="verfahren">ausgewähltes Verfahren</param>
                    /// <param name="extraServer">eXTra-Server Typ aus der GUI-Auswahl</param>
                    /// <param name="extraProfilType">der eXTra-Profiltyp aus der GUI-Auswahl</param>
                    /// <returns>Gibt den Quittung-Anfrage zurück.</returns>
                    ExtraQuittung BuildQuittungRequest(List<QuittungItem> quittungen, string verfahren, DakotaConstant.Extra.ExtraServerType extraServer, SOLRATIA.ExtraGenerator.Datentypen.Enumeration.ExtraProfilType extraProfilType);

                    /// <summary>
                    /// Erstellt die Stausabfrage-Anfrage.
                    /// </summary>
                    /// <param name="statusabfrage">Stausabfrage</param>
                    /// <param name="info">eXTra-Information</param>
                    /// <returns>Gibt den Stausabfrage-Anfrage zurück.</returns>
                    ExtraAnfrage BuildStatusabfrageRequest(StatusabfrageItem statusabfrage, ExtraInformation info);

                    /// <summary>
                    /// Ermittelt die Http-Server-Einstellungen.
                    /// </summary>
                    /// <param name="extraServer">eXTra-Server Typ</param>
                    /// <param name="trackingNummer">eXTra-TrackingNr.</param>
                    /// <param name="extraType">eXTra-Typ</param>
                    /// <returns>Gibt die die Http-Server-Einstellungen zurück.</returns>
                    HttpServerSettings GetHttpServerSettings(DakotaConstant.Extra.ExtraServerType extraServer, string trackingNummer, SOLRATIA.ExtraGenerator.Datentypen.Enumeration.ExtraType extraType);

                    #endregion
                }
            }
        }
    }
}
