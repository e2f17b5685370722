using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "SenderContact"
    /// </summary>
    [Serializable]
    public class eXTraSenderContact
    {
        /// <summary>
        /// <para>Kontakt / E-Mail Adresse (API XML Object "Endpoint")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/plugins/1", ElementName = "Endpoint")]
        public eXTraContactEndpoint ContactEndpoint { get; set; }
    }
}
