/*
 * Serializes as a standalone ConfirmationOfReceipt root in the message namespace. Its constructor
 * fixes the version attribute to 1.3.
 */
namespace Solratia.Common.eXTra.rvBEA.Quittung
{
    using Solratia.Common.eXTra.Quittung.Request;
    using System;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot("ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
    public class eXTraConfirmationOfReceiptRvBEA : eXTraConfirmationOfReceipt
    {
        public eXTraConfirmationOfReceiptRvBEA()
        {
            this.Version = "1.3";
        }
    }
}
