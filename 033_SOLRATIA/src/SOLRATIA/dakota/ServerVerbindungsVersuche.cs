using System;
using System.Xml.Serialization;

namespace Solratia.dakota
{
    /// <summary>
    /// Class hält alle Informationen über die erfolgreichen und fehlerhaften Verbindungsversuchen
    /// </summary>
    [Serializable]
    public class ServerVerbindungsVersuche
    {
        /// <summary>
        /// Zeitstempel des letzten Verbindungsversuch (unabhängig davon ob er erfolgreich war oder nicht)
        /// </summary>
        [XmlElement]
        public DateTime? LetzterVersuch { get; set; }

        /// <summary>
        /// Zeitstempel des letzten erfolgreichen Verbindungsversuch
        /// </summary>
        [XmlElement]
        public DateTime? LetzterErfolgreicherVersuch { get; set; }

        /// <summary>
        /// Zeitstempel des letzten nicht erfolgreichen Verbindungsversuchs
        /// </summary>
        [XmlElement]
        public DateTime? LetzterFehlVersuch { get; set; }

        /// <summary>
        /// Anzahl der fehlerhaften Verbindungsversuche
        /// </summary>
        [XmlElement]
        public int AnzahlFehlVersuche { get; set; }
    }
}
