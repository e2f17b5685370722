using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.Statusanfrage.Request
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "DataRequest"
    /// </summary>
    [Serializable]
    public class eXTraDataRequestStatus
    {
        /// <summary>
        /// <para>Datenanfrage zum KomServer</para>
        /// </summary>
        [XmlElement(ElementName = "DataRequest", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public eXTraDataRequestQuery DataRequestQuery { get; set; }
    }
}
