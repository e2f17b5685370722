using System;
using System.Xml.Serialization;
using Solratia.Common.eXTra.Melden.Request;

namespace Solratia.Common.eXTra.Statusanfrage.Request
{
    /// <summary>
    /// Allgemeine Freigabe für Status
    /// </summary>
    [Serializable]
    public class eXTraDataStatus
    {
        /// <summary>
        /// Fügt eine Dateiabfrage hinzu
        /// </summary>
        [XmlElement(ElementName = "ElementSequence", Namespace = "http://www.extra-standard.de/namespace/components/1")]
        public eXTraDataRequestStatus DataRequest { get; set; }
    }
}
