/*
 * Describes the Transport root for sending messages to the eBPA server. The constructor presets
 * the EUBPDRV 1.0 profile, version 1.3 and a schema location covering the request, plugins and
 * components namespaces. TransportPlugIns (Order 2) comes before TransportBody (Order 3).
 * TransportBody is a wrapper with one Message element per list entry; it is omitted when Messages
 * is null and written empty when the list is empty.
 */
using Solratia.Common.eXTra.Melden.Request;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.euBp.Melden
{
    /// <summary> Transportdaten bei Versand einer Meldung an Server EuBPA/EpBPA/KV-Connect </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    [XmlType("Solratia.Common.eXTra.Melden.Request.eXTraRequestSendBase")]
    public class eXTraRequestSendeuBP : eXTraRequestSendBase
    {
        /// <summary>
        /// Instances created by XmlSerializer while reading also pass through here, so these
        /// defaults exist first.
        /// </summary>
        public eXTraRequestSendeuBP() {
            this.Profile = @"http://www.extra-standard.de/profile/EUBPDRV/1.0";
            this.Version = "1.3";
            // Three namespace-and-path pairs in one space-separated string, each with a relative
            // XSD path.
            this.SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\request-euBPA-senden-https.xsd http://www.extra-standard.de/namespace/plugins/1 ..\xsd\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\xsd\eXTra-euBPA-Base64Data-components-1.xsd";
        }

        /// <summary> Informationen des Transport-Headers </summary>
        [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
        public eXTraTransportPlugInseuBP TransportPlugIns { get; set; }

        /// <summary> enthält die zu transportierenden Datenpakete </summary>
        [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 3)]
        [XmlArrayItem("Message", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public List<eXTraMessageRequest> Messages { get; set; }

    }

}
