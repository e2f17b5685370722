using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.rvBEA
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "PlugIns" von RvBea
    /// </summary>
    [Serializable]
    public class eXTraPlugInsRvBEA
    {
        /// <summary>
        /// <para>Kontakte des Absenders (API XML Object "Contacts")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/plugins/1", ElementName = "Contacts")]
        public eXTraContacts Contacts { get; set; }
        
        /// <summary>
        /// <para>Verwendete Komprimierungs-/Verschluesselungsalgorithmen (API XML Object "DataTransforms")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/plugins/1", ElementName = "DataTransforms")]
        public eXTraDataTransformsRvBEA DataTransforms { get; set; }
    }
}
