using System;
using Solratia.Common.Enumeration;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "PackageRequest"
    /// </summary>
    [Serializable]
    public class eXTraPackageRequest
    {
        /// <summary>
        /// <para>Zählernummer der Dateifolge (wird an das MsgHeader:Subject angehangen, wenn kein Random verwednet wird)</para>
        /// </summary>
        [XmlIgnore()]
        public string DateifolgeNumber { get; set; }

        /// <summary>
        /// <para>Zeichencodierung  (UTF-8 = Default)</para>
        /// </summary>
        [XmlIgnore()]
        public eCharacterEncoding CharacterEncoding { get; set; }

        /// <summary>
        /// <para>Dateiname des Packge/Paket-Dateipart ggf. notwendig, falls in Data containerType = File verwendet wird)</para>
        /// </summary>
        [XmlIgnore()]
        public string FileName { get; set; }

        /// <summary>
        /// <para>Bezug der Nachricht in der Geschäftsprozess-Software API XML Object "RequestDetails@procedure")</para>
        /// </summary>
        [XmlIgnore()]
        public string Procedure { get; set; }

        /// <summary>
        /// <para>Paketkopf (API XML Object "PackageHeader")</para>
        /// </summary>
        [XmlElement( Namespace = "http://www.extra-standard.de/namespace/request/1", ElementName = "PackageHeader")]
        public eXTraPackageHeader PackageHeader { get; set; }

        /// <summary>
        /// <para>Erweiterungen des Pakets (API XML Object "PackagePlugIns")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/request/1", ElementName = "PackagePlugIns")]
        public eXTraPackagePlugIns PackagePlugIns { get; set; }

        /// <summary>
        /// <para>Paketinhalt (API XML Object "PackageBody")</para>
        /// </summary>
        [XmlElement( Namespace = "http://www.extra-standard.de/namespace/request/1", ElementName = "PackageBody")]
        public eXTraPackageBody PackageBody { get; set; }
    }
}
