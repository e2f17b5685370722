using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "Receiver"
    /// </summary>
    [Serializable]
    public class eXTraReceiver
    {
        /// <summary>
        /// <para>Betriebsnummer/Betriebsnummer der registrierten Stelle im Meldeverfahren (API XML Object "ReceiverID")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "ReceiverID")]
        public eXTraSenderReceiverId ReceiverId { get; set; }

        /// <summary>
        /// <para>Name oder Dienststelle des Empfängers  (API XML Object "Name")</para>
        /// </summary>
        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }
    }
}
