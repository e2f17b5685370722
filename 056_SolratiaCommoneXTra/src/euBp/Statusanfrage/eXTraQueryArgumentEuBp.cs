using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.euBp.Statusanfrage
{
    ///<summary>
    /// Anfrage eBPA für 'Abfrage'.
    /// </summary>
    [System.Serializable()]
    public class eXTraQueryArgumentEuBp : Solratia.Common.eXTra.Statusanfrage.Request.eXTraQueryArgumentBase
    {
        // 'Event' im Bereich-Element
        /// <summary> Event des Statusanfrage-Bereiches (error, packed, success) </summary>
        [System.Xml.Serialization.XmlAttribute("event")]
        public string Event { get; set; }
 
        /// <summary>
        /// Zeitstempel muss größer sein als
        /// </summary>
        [XmlElement("GT", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public eXTraPropertyValue PropertyValueGreaterThen { get; set; }
    }
}
