using System;
using System.Xml.Serialization;
using Solratia.Common.eXTra.Melden.Request;

namespace Solratia.Common.eXTra.Statusanfrage.Request
{
    /// <summary>
    /// Transport für Status
    /// </summary>
    [Serializable]
    public class eXTraTransportBodyStatus
    {
        /// <summary>
        /// Body im Transport bei Statusanfrage
        /// </summary>
        [XmlElement(ElementName = "Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
        public eXTraDataStatus Data { get; set; }
    }
}
