using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "ContactEndpoint"
    /// </summary>
    [Serializable]
    public class eXTraContactEndpoint
    {
        /// <summary>
        /// <para>Kontakt / E-Mail Adresse (API XML Object "Endpoint")</para>
        /// </summary>
        [XmlText]
        public string Value { get; set; }

        /// <summary>
        /// <para>SMTP E-Mail / FTP  (API XML Object "Endpoint@type")</para>
        /// </summary>
        [XmlAttribute("type")]
        public string Type { get; set; } = "SMTP";
    }
}
