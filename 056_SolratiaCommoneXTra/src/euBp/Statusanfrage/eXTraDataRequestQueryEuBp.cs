using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.euBp.Statusanfrage
{
    /// <summary> Message-Typ für eine Statusanfrage (Anlage M00) des eBPA-Bibliothek </summary>
    /// <remarks>
    /// XSD-Datei im XML-Namensraum 'http://www.extra-standard.de/namespace/message/1'
    /// </remarks>
    [Serializable()]
    [XmlRoot("DataRequest", Namespace = "http://www.extra-standard.de/namespace/message/1")]
    public class eXTraDataRequestQueryEuBp : Solratia.Common.eXTra.Statusanfrage.Request.eXTraDataRequestQuery
    {
        /// <summary>
        /// Only version and message schema are set, because this type is the DataRequest message,
        /// not the Transport root.
        /// </summary>
        public eXTraDataRequestQueryEuBp() {
            this.Version = "1.2";
            this.SchemaLocation = @"http://www.extra-standard.de/namespace/message/1 ..\xsd\eXTra-euBPA-messages-1.xsd";
        }

        /// <summary> Obergrenze der Pakete die abzurufen sind </summary>
        [XmlElement("Control", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
        public Solratia.Common.eXTra.Statusanfrage.Request.eXTraMaximumMessages MaximumMessages { get; set; }
    }
}
