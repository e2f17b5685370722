/*
 * Sets up the ConfirmationOfReceipt message element for eBPA and fixes its version when
 * constructed.
 */
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.euBp.Quittung
{
    /// <summary> Anfrage Quittung von EuBPA-Bibliothek </summary>
    [System.Serializable()]
    [XmlRoot("ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
    public class eXTraConfirmationOfReceiptEuBp : Solratia.Common.eXTra.Quittung.Request.eXTraConfirmationOfReceipt
    {
        /// <summary>
        /// Version 1.3 applies to new instances and to instances created by the serializer.
        /// </summary>
        public eXTraConfirmationOfReceiptEuBp() {
            this.Version = "1.3";
        }
    }
}
