using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung des Eintrages "DataTransforms"
    /// </summary>
    [Serializable]
    public class eXTraDataTransforms
    {
        /// <summary>
        /// <para>Vorschrift zur Komprimierung (API XML Object "Compression")</para>
        /// </summary>
        [XmlElement( Namespace = "http://www.extra-standard.de/namespace/plugins/1", ElementName = "Compression", Order = 1)]
        public eXTraCompression Compression { get; set; }

        /// <summary>
        /// <para>Vorschrift zur Verschlüsselung (API XML Object "Encryption")</para>
        /// </summary>
        [XmlElement( Namespace = "http://www.extra-standard.de/namespace/plugins/1", ElementName = "Encryption", Order = 2)]
        public eXTraEncryption Encryption { get; set; }
    }
}
