using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "ResponseId"
    /// </summary>
    [Serializable]
    public class eXTraResponseId
    {
        /// <summary>
        /// <para>Antwortnr (API XML Object "ResponseId")</para>
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }
}
