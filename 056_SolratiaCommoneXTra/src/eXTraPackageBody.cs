using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "PackageBody"
    /// </summary>
    [Serializable]
    public class eXTraPackageBody
    {
        /// <summary>
        /// <para>Daten des Pakets (API XML Object "Data")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "Data")]
        public eXTraDataBase64CharSequence Base64CharSequence { get; set; }
   }
}
