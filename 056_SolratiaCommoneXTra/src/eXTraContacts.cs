using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "Contacts"
    /// </summary>
    [Serializable]
    public class eXTraContacts
    {
        /// <summary>
        /// <para>Freigegebener extra Strandard</para>
        /// </summary>
        [XmlAttribute("version")]
        public string Version { get; set; } = "1.0";

        /// <summary>
        /// <para>Einlieferende Stelle (API XML Object "SenderContact")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/plugins/1", ElementName ="SenderContact")]
        public eXTraSenderContact SenderContact { get; set; }
    }
}
