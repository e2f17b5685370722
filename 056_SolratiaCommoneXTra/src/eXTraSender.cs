using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "Sender"
    /// </summary>
    [Serializable]
    public class eXTraSender
    {
        /// <summary>
        /// <para>Betriebsnummer/Betriebsnummer der registrierten Stelle im Meldeverfahren (API XML Object "SenderID")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "SenderID")]
        public eXTraSenderReceiverId SenderId { get; set; }

        /// <summary>
        /// <para>Name oder Dienststelle des Absenders  (API XML Object "Name")</para>
        /// </summary>
        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }
    }
}
