/*
 * Builds the Transport request that asks KomServer for receipts, adding plug-in data and a body to
 * the base request's members.
 */
using System;
using System.Xml.Serialization;
using Solratia.Common.eXTra.KomServer.Melden;
using Solratia.Common.eXTra.Quittung.Request;

namespace Solratia.Common.eXTra.KomServer.Quittung
{
    /// <summary>
    /// Root element Transport is in the request namespace; with no XmlType given, the XML type name
    /// is the class name.
    /// </summary>
    [Serializable()]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public class eXTraRequestReceiptKomServer : eXTraReceiptRequest
    {

        /// <summary>
        /// Presets profile, version and the receipt-request schema for every new instance.
        /// </summary>
        public eXTraRequestReceiptKomServer() {
            this.Profile = @"http://www.extra-standard.de/profile/DEUEVGKV/1.4";
            this.Version = "1.4";
            this.SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\KomServer-3-request-1.xsd";
        }

        /// <summary>
        /// Header plug-ins of the transport, written in the request namespace.
        /// </summary>
        [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public eXTraTransportPlugIns TransportPlugIns { get; set; }

        /// <summary>
        /// Request body content, written in the request namespace.
        /// </summary>
        [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public Solratia.Common.eXTra.Melden.Request.eXTraTransportBody TransportBody { get; set; }
    }
}
