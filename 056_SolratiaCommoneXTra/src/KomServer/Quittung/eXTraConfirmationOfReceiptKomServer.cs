using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.KomServer.Quittung
{
    /// <summary> Request-Klasse für eine im Datenpaket KomServer eingepackte eXTra-SOAP oder User-Fehlermeldung </summary>
    [Serializable()]
    [XmlRoot("ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
    public class eXTraConfirmationOfReceiptKomServer : Solratia.Common.eXTra.Quittung.Request.eXTraConfirmationOfReceipt
    {
        /// <summary>
        /// Only the version is set; profile and schema location stay at whatever the base class
        /// gives them.
        /// </summary>
        public eXTraConfirmationOfReceiptKomServer() {
            this.Version = @"1.3";
        }
    }
}
