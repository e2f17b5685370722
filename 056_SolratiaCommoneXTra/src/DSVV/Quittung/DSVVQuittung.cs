/*
 * Defines the XML shape of DSVV receipt messages: the ConfirmationOfReceipt message, the Transport
 * request for receipts and the Transport response to it. Constructors preset versions, and the
 * Transport types also preset profile and schema location. GetNameSpaces returns the prefix map to
 * pass to XmlSerializer.Serialize when the request is written, so the output uses fixed prefixes.
 */
using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.DSVV.Quittung
{
    [Serializable]
    [XmlRoot("ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
    public class eXTraConfirmationOfReceiptDsvv : Solratia.Common.eXTra.Quittung.Request.eXTraConfirmationOfReceipt
    {
        public eXTraConfirmationOfReceiptDsvv()
        {
            // The message keeps version 1.3 while the Transport wrappers use 1.4.
            Version = "1.3";
        }
    }

    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    [XmlType("Solratia.Common.eXTra.eXTraRequestReceiptBase")]
    public class eXTraRequestReceiptDsvv : Solratia.Common.eXTra.Quittung.Request.eXTraReceiptRequest
    {
        public eXTraRequestReceiptDsvv()
        {
            // The request declares profile 2.0 and a DSVV request schema path.
            Profile = "http://www.extra-standard.de/profile/DEUEV/2.0";
            Version = "1.4";
            SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\DSVV\Schema\03-Request\eXTra-request-1.xsd";
        }

        /// <summary>
        /// Builds a new map per call with five fixed prefixes, which are declared on the root
        /// element of the serialized request.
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
    public class eXTraResponseReceiptDsvv : Solratia.Common.eXTra.Quittung.Response.eXTraResponseReceiptBase
    {
        /// <summary>
        /// The response presets profile 1.4, and a read document overwrites these defaults where it
        /// carries them.
        /// </summary>
        public eXTraResponseReceiptDsvv()
        {
            Profile = "http://www.extra-standard.de/profile/DEUEV/1.4";
            Version = "1.4";
            SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\03-Bestätigen\Schema\DSRV\response\eXTra-response-1.xsd";
        }
    }
}
