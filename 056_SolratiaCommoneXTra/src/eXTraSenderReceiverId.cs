using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "SenderReceiverId"
    /// </summary>
    [Serializable]
    public class eXTraSenderReceiverId
    {
        /// <summary>
        /// <para>Betriebsnummer/Transmitter ID (API XML Object "SenderID/ReceiverID")</para>
        /// </summary>
        [XmlText]
        public string Id { get; set; }

        /// <summary>
        /// <para>Art der SenderId / ReceiverId (API XML Object "SenderID/ReceiverID@class")</para>
        /// </summary>
        [XmlAttribute("class")]
        public string BetriebsnummerClassIDType { get; set; } = "Betriebsnummer";
    }
}
