using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.KomServer.Statusanfrage
{
    /// <summary> Datenklassen für die Antwort des KomServer-Servers bei der Anfrage auf Daten-Abruf und Sendeanfragen. </summary>
    [Serializable()]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    [XmlType("Solratia.Common.eXTra.eXTraResponseStatusQueryBase")]
    public class eXTraResponseStatusQueryKomServer : Solratia.Common.eXTra.Statusanfrage.Response.eXTraResponseStatusQueryBase
    {
        /// <summary>
        /// Profile and version are 1.3 here but 1.4 in the request class, so a change on one side
        /// does not carry over to the other.
        /// </summary>
        public eXTraResponseStatusQueryKomServer() {
            Profile = @"http://www.extra-standard.de/profile/DEUEVGKV/1.3";
            Version = "1.3";
            SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\KomServer-2-response-1.xsd";
        }

        /// <summary> enthält die zu transportierenden Datenpakete </summary>
        [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public List<eXTraPackageResponse> Packages { get; set; }

    }
}
