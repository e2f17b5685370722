/*
 * Describes the Transport root that asks the server for a receipt in the eBPA profile. The
 * constructor presets the profile, the version and a schema location with four namespace-and-path
 * pairs for request, message, plugins and components. A caller fills TransportPlugIns and
 * TransportBody. It then serializes with the prefixes from GetNameSpaces, which include xmsg for
 * the message namespace named in the schema location.
 */
using System;
using System.Xml.Serialization;
using Solratia.Common.eXTra.euBp.Melden;
using Solratia.Common.eXTra.Melden.Request;
using Solratia.Common.eXTra.Quittung.Request;

namespace Solratia.Common.eXTra.euBp.Quittung
{
    /// <summary>
    /// Anfrage einer Quittung an den Server
    /// </summary>
    [Serializable()]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public class eXTraRequestReceipteuBP : eXTraReceiptRequest
    {

        /// <summary>
        /// The serializer also calls this constructor, so these defaults exist before any XML
        /// values are assigned.
        /// </summary>
        public eXTraRequestReceipteuBP() {
            this.Profile = @"http://www.extra-standard.de/profile/EUBPDRV/1.0";
            this.Version = "1.3";
            // Four space-separated pairs; the message namespace points to the eBPA messages XSD.
            this.SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\request-euBPA-abholen-cof-https.xsd http://www.extra-standard.de/namespace/message/1 ..\xsd\eXTra-euBPA-messages-1.xsd http://www.extra-standard.de/namespace/plugins/1 ..\xsd\eXTra-euBPA-Base64AndElementData-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\xsd\eXTra-euBPA-Base64AndElementData-components-1.xsd";
        }

        /// <summary> Rückgabe der benötigten NameSpaces. </summary>
        /// <returns></returns>
        public XmlSerializerNamespaces GetNameSpaces()
        {
            // Built fresh on each call, so the caller owns the returned set.
            XmlSerializerNamespaces s = new XmlSerializerNamespaces();
            s.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            s.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
            s.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
            s.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
            // Example: an element in the message namespace, such as ConfirmationOfReceipt, is
            // written as xmsg:ConfirmationOfReceipt.
            s.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
            return s;
        }

        /// <summary> eXtraPlugIns-Inhalt des Transport-Headers </summary>
        [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public eXTraTransportPlugIns TransportPlugIns { get; set; }

        /// <summary> enthält den zu transportierenden Anfrage-Inhalt </summary>
        [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public eXTraTransportBody TransportBody { get; set; }


    }
}
