using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "DataContainer"
    /// </summary>
    [Serializable]
    public class eXTraDataContainer
    {
        /// <summary>
        /// <para>Datentyp innerhalb von Data (API XML Object "type")</para>
        /// </summary>
        [XmlAttribute("type")]
        public string Type { get; set; }

        /// <summary>
        /// <para>Zeitpunkt der Erstellung der Daten (API XML Object "created")</para>
        /// </summary>
        [XmlAttribute("created")]
        public string Created { get; set; }


        /// <summary>
        /// <para>Zeichenkodierung (API XML Object "encoding")</para>
        /// </summary>
        [XmlAttribute("encoding")]
        public string CharacterEncoding { get; set; }

        /// <summary>
        /// <para>Referenz auf Entity im Content-ID Message Header (API XML Object "name")</para>
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }
    }
}
