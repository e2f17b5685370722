using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.DSVV.Statusanfrage
{
    /// <summary>
    /// Message-Typ für eine Statusanfrage (einfach) des Nachrichtenabruf 
    /// Body-Inhalt
    /// 
    /// </summary>
    /// <remarks>
    /// Für Felder Template bzw. Erweiterungen wird jeweils eine gesonderte Klasse benötigt.
    /// Mehr Informationen zu diesen erweiterten Argumenten können in der Norm gefunden werden. (S. 64)
    /// XSD-Datei im XML-Namensraum 'http://www.extra-standard.de/namespace/message/1'
    /// </remarks>
    [Serializable()]
    [XmlRoot("DataRequest", Namespace = "http://www.extra-standard.de/namespace/message/1")]
    public class eXTraDataRequestQueryDsvv : Solratia.Common.eXTra.Statusanfrage.Request.eXTraDataRequestQuery
    {
        /// <summary>
        /// The schema location names the request namespace and request file, even though this
        /// element lives in the message namespace.
        /// </summary>
        public eXTraDataRequestQueryDsvv() {
            this.Version = "1.3";
            this.SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\DSVV\Schema\02-Request\eXTra-request-1.xsd";
        }
        /// <summary>
        /// Begrenzt die Anzahl der auszugebenden Datenpakete.
        /// Dient auch der Medienplattung z.B. CD-ROM, Diskette usw.
        /// </summary>
        [XmlElement("Control", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
        public Solratia.Common.eXTra.Statusanfrage.Request.eXTraMaximumPackages MaximumPackages { get; set; }
    }
}
