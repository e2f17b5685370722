using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung des Eintrags "Encryption"
    /// </summary>
    [Serializable]
    public class eXTraEncryption
    {
        /// <summary>
        /// <para>Eine Berechnungsvorschrift (API XML Object "Algorithm")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/plugins/1", ElementName = "Algorithm")]
        public eXTraAlgorithmus Algorithmus { get; set; }

        /// <summary>
        /// <para>Eingabedaten (API XML Object "InputData")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/plugins/1", ElementName = "InputData")]
        public eXTraByteInfo InputData { get; set; }

        /// <summary>
        /// <para>Ausgabedaten (API XML Object "OutputData")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/plugins/1", ElementName = "OutputData")]
        public eXTraByteInfo OutputData { get; set; }

        /// <summary>
        /// <para>Reihenfolge (API XML Object "PlugIn@order")</para>
        /// </summary>
        [XmlAttribute("order")]
        public string Order { get; set; } = "2";
    }
}
