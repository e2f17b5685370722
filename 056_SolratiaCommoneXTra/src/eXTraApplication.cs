using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "Application"
    /// </summary>
    [Serializable]
    public class eXTraApplication
    {
        /// <summary>
        /// <para>Produktbezeichnug der Anwendung (API XML Object "Product")</para>
        /// </summary>
        [XmlElement(ElementName = "Product")]
        public string Product { get; set; }

        /// <summary>
        /// <para>Bezeichnung des Herstellers der Anwendung (API XML Object "Manufacturer")</para>
        /// </summary>
        [XmlElement(ElementName = "Manufacturer")]
        public string Manufacturer { get; set; }
    }
}
