/*
 * Defines the XML shape of DSRV receipt messages: the ConfirmationOfReceipt message, the Transport
 * request for receipts and the Transport response to it. Each constructor presets the format
 * version, and the two Transport types also preset profile and schema location. GetNameSpaces
 * supplies the prefixes for serializing the request, and it takes effect only when the caller
 * passes it to XmlSerializer.Serialize.
 */
using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.DSRV.Quittung
{
    [Serializable]
    [XmlRoot("ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
    public class eXTraConfirmationOfReceiptDsrv : Solratia.Common.eXTra.Quittung.Request.eXTraConfirmationOfReceipt
    {
        public eXTraConfirmationOfReceiptDsrv()
        {
            // The message uses version 1.3, while both Transport wrappers in this file use 1.4.
            Version = "1.3";
        }
    }

    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    [XmlType("Solratia.Common.eXTra.eXTraRequestReceiptBase")]
    public class eXTraRequestReceiptDsrv : Solratia.Common.eXTra.Quittung.Request.eXTraReceiptRequest
    {
        public eXTraRequestReceiptDsrv()
        {
            Profile = "http://www.extra-standard.de/profile/DEUEV/1.4";
            Version = "1.4";
            SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\03-Bestätigen\Schema\DSRV\request\eXTra-request-1.xsd";

        }

        /// <summary>
        /// Builds a new prefix map on each call. When it is passed to XmlSerializer.Serialize, the
        /// output declares these five prefixes on the root instead of generated ones.
        /// </summary>
        public XmlSerializerNamespaces GetNameSpaces()
        {
            var xmlsn = new XmlSerializerNamespaces();
            xmlsn.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            xmlsn.Add("xcpt", @"http://www.extra-standard.de/namespace/components/1");
            xmlsn.Add("xplg", @"http://www.extra-standard.de/namespace/plugins/1");
            xmlsn.Add("xreq", @"http://www.extra-standard.de/namespace/request/1");
            xmlsn.Add("xmsg", @"http://www.extra-standard.de/namespace/message/1");

            return xmlsn;

        }

        /// <summary>
        /// The receipt body is the only element this class adds to the base receipt request.
        /// </summary>
        [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public Solratia.Common.eXTra.Quittung.Request.eXTraTransportBodyReceipt TransportBody { get; set; }

    }

    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    [XmlType("Solratia.Common.eXTra.eXTraResponseReceiptBase")]
    public class eXTraResponseReceiptDsrv : Solratia.Common.eXTra.Quittung.Response.eXTraResponseReceiptBase
    {

        /// <summary>
        /// Only defaults are set here, and values read from an incoming document overwrite them.
        /// </summary>
        public eXTraResponseReceiptDsrv()
        {
            Profile = "http://www.extra-standard.de/profile/DEUEV/1.4";
            Version = "1.4";
            SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\03-Bestätigen\Schema\DSRV\response\eXTra-response-1.xsd";
        }
    }
}
