using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.KomServer.Quittung
{
    /// <summary>
    /// Daten für den Empfang von eXTra-SOAP oder User Fehlermeldungen am
    /// Client. Fehlerintern, nicht als eXTra-Meldung.
    /// </summary>
    [Serializable()]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    [XmlType("Solratia.Common.eXTra.eXTraResponseReceiptBase")]
    public class eXTraResponseReceiptKomServer : Solratia.Common.eXTra.Quittung.Response.eXTraResponseReceiptBase
    {
        /// <summary>
        /// This is the response counterpart of the receipt request, with version 1.4 and the same
        /// schema number 3.
        /// </summary>
        public eXTraResponseReceiptKomServer() {
            this.Profile = @"http://www.extra-standard.de/profile/DEUEVGKV/1.4";
            this.Version = "1.4";
            this.SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\KomServer-3-response-1.xsd";
        }
    }
}
