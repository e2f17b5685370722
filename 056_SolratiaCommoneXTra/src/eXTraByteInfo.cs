using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung des Eintrages "ByteInfoType"
    /// </summary>
    [Serializable]
    public class eXTraByteInfo
    {
        /// <summary>
        /// <para>gibt die Größe in Byte an (API XML Object "byteInfo")</para>
        /// </summary>
        [XmlAttribute("bytes")]
        public string Bytes { get; set; }
    }
}
