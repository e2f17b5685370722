/*
 * Describes the Transport root sent when delivering packages to KomServer. The constructor presets
 * the DEUEVGKV 1.4 profile, version and request schema. Packages becomes a TransportBody wrapper
 * with one Package element per list item; a null list omits the wrapper, and an empty list writes
 * it with no children.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.KomServer.Melden
{
    /// <summary> Transportdaten bei Versand einer Meldung an Server KomServer </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    [System.Xml.Serialization.XmlType("Solratia.Common.eXTra.Melden.Request.eXTraRequestSendBase")]
    public class eXTraRequestSendKomServer : Solratia.Common.eXTra.Melden.Request.eXTraRequestSendBase
    {

        /// <summary>
        /// These defaults also apply to instances XmlSerializer creates while reading, before the
        /// XML values are assigned.
        /// </summary>
        public eXTraRequestSendKomServer() {
            this.Profile = @"http://www.extra-standard.de/profile/DEUEVGKV/1.4";
            this.Version = @"1.4";
            // One namespace-and-path pair; the XSD path is relative.
            this.SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\xsd_KomServer_1_request_senden_datenlieferungen.xsd";
        }

        /// <summary> enthält die zu transportierenden Datenpakete </summary>
        [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
        [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public List<eXTraPackageRequest> Packages { get; set; }
    }
}
