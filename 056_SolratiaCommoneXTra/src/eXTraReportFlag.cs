using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "eXTraReportFlag"
    /// </summary>
    [Serializable]
    public class eXTraReportFlag
    {
        /// <summary>
        /// <para>Wertigkeit der Meldung (API XML Object "weight")</para>
        /// </summary>
        [XmlAttribute("weight")]
        public string Weight { get; set; }
        
        /// <summary>
        /// <para>Code, Kennzeichnung der Meldung (API XML Object "Code")</para>
        /// </summary>
        [XmlElement(ElementName = "Code")]
        public string Code { get; set; }

        /// <summary>
        /// <para>Freitext (API XML Object "Text")</para>
        /// </summary>
        [XmlElement(ElementName = "Text")]
        public string Text { get; set; }
    }
}
