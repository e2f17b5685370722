using System.Collections.ObjectModel;
using Solratia.Common.Enumeration;

namespace Solratia.Common
{
    /// <summary>
    /// Die Klasse CompleteKomServer ist eine Datenklasse
    /// </summary>
    public class CompleteKomServer : KomServer
    {
        /// <summary>
        /// die Kommunikationsinformationen für die Sendung
        /// </summary>
        public KomServerCommunication CommunicationSettingsSend { get; set; }

        /// <summary>
        /// die Kommunikationsinformationen für die Statusabfrage
        /// </summary>
        public KomServerCommunication CommunicationSettingsStatusQuery { get; set; }

        /// <summary>
        /// die Kommunikationsinformationen für die Abholung/Empfang 
        /// </summary>
        public KomServerCommunication CommunicationSettingsReceipt { get; set; }

        /// <summary>
        /// Ein KomServer hat immer eine Liste der Erreichbarkeiten
        /// </summary>
        public Collection<KomServerReachability> Reachabilities { get; set; }

        /// <summary>
        /// methode zum kopieren des eigenen Inhalts in ein neues Ojekt
        /// </summary>
        /// <returns>das Kopierte Objekt</returns>
        public CompleteKomServer Copy()
        {
            // This is a shallow copy. The three communication settings and the Reachabilities
            // collection are shared with the original, so changing them through the copy also
            // changes the original. The method hides KomServer.Copy, so calling it through a
            // KomServer reference returns only a KomServer.
            return new CompleteKomServer
            {
                KomServerId = this.KomServerId,
                KomServerType = this.KomServerType,
                Description = this.Description,
                ConnectionTimeout = this.ConnectionTimeout,
                ReadTimeout = this.ReadTimeout,
                CommunicationSettingsSend = this.CommunicationSettingsSend,
                CommunicationSettingsStatusQuery = this.CommunicationSettingsStatusQuery,
                CommunicationSettingsReceipt = this.CommunicationSettingsReceipt,
                Reachabilities = this.Reachabilities
            };
        }

    }
}
