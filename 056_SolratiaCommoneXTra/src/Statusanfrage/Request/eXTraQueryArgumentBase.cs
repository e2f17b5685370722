using System;
using System.Xml.Serialization;
using Solratia.Common.eXTra.Melden.Request;

namespace Solratia.Common.eXTra.Statusanfrage.Request
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "QueryArgument"
    /// </summary>
    [Serializable]
    public class eXTraQueryArgumentBase
    {
        /// <summary>
        /// <para>Property-Related Query Argument (API XML Object "@property")</para>
        /// </summary>
        [XmlAttribute("property")]
        public string PropertyId { get; set; }

        /// <summary>
        /// <para>Abfrage Property Wert Gleichheit</para>
        /// </summary>
        [XmlElement(ElementName = "EQ", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public eXTraPropertyValue PropertyValueEqual { get; set; }
    }
}
