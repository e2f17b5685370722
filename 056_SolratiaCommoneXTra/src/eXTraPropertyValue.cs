using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "PropertyValue"
    /// </summary>
    [Serializable]
    public class eXTraPropertyValue
    {
        /// <summary>
        /// <para>Wert der Eigenschaft als Text</para>
        /// </summary>
        [XmlText()]
        public string Value { get; set; }
    }
}
