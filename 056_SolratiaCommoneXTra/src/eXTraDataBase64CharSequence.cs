using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "Data"
    /// </summary>
    [Serializable]
    public class eXTraDataBase64CharSequence
    {
        /// <summary>
        /// <para>Base64-kodiertes Element (API XML Object "Base64CharSequence")</para>
        /// </summary>
        [XmlElement(ElementName = "Base64CharSequence")]
        public string Value { get; set; }
    }
}
