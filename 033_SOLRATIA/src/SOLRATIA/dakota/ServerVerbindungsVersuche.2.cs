/*
 * Holds the times of the last server connection attempts and the count of failed ones. The
 * XmlElement attributes let XmlSerializer store these four properties; a time that is null means
 * no attempt of that kind has been recorded.
 */
using System;
using System.Xml.Serialization;
using SOLRATIA.dakota.eXTra;
using NLog;

namespace SOLRATIA.dakota
{
    [Serializable()]
    public class ServerVerbindungsVersuche
    {
        // letzter Verbindungsversuch
        [XmlElement()]
        public DateTime? LetzterVersuch { get; set; }

        // letzter erfolgreicher Verbindungsversuch
        [XmlElement()]
        public DateTime? LetzterErfolgreicherVersuch { get; set; }

        // letzter fehlgeschlagener Verbindungsversuch
        [XmlElement()]
        public DateTime? LetzterFehlVersuch { get; set; }

        // Anzahl fehlgeschlagener Verbindungsversuche
        [XmlElement()]
        public int AnzahlFehlVersuche { get; set; }
    }
}
