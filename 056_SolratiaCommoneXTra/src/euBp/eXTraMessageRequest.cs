using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.euBp
{
    /// <summary> Nachricht (Message) beim Versand an den eBPA-Server </summary>
    [System.Serializable()]
    public class eXTraMessageRequest
    {
        /// <summary> Header der Nachricht </summary>
        [XmlElement("MessageHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public eXTraPackageHeader PackageHeader { get; set; }

        /// <summary> PlugIn-Informationen der Nachricht </summary>
        [XmlElement("MessagePlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public eXTraPackagePlugInseuBP PackagePlugIns { get; set; }

        /// <summary> Inhalt der Nachricht </summary>
        [XmlElement("MessageBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public eXTraPackageBody PackageBody { get; set; }

        /// <summary> Versionsinformation der Nachricht </summary>
        [XmlAttribute("version")]
        public string Version { get; set; } = "1.0";
    }
}
