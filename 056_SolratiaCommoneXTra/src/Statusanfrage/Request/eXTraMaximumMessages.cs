using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.Statusanfrage.Request
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "MaximumMessages"
    /// </summary>
    [Serializable]
    public class eXTraMaximumMessages
    {
        /// <summary>
        /// <para>Enthält die Maximale Anzahl von Nachrichten in der Abfrage</para>
        /// </summary>
        [XmlElement(ElementName = "MaximumMessages", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public string Value { get; set; }
    }
}
