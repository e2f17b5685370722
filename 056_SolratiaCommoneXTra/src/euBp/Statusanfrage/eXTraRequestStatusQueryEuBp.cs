/*
 * Describes the Transport root of an eBPA data-retrieval status query. The constructor presets the
 * EUBPDRV 1.0 profile, version 1.3 and four namespace-and-path pairs. TransportPlugIns and
 * TransportBody follow with Order 2 and 3. Before serializing, a caller takes the prefix set from
 * GetNameSpaces, which maps xsi, xcpt, xplg and xreq.
 */
using System;
using System.Xml.Serialization;
using Solratia.Common.eXTra.euBp.Melden;
using Solratia.Common.eXTra.Melden.Request;

namespace Solratia.Common.eXTra.euBp.Statusanfrage
{
    /// <summary> Request-/Response-Datenklasse für die Anforderung des Datenabrufs des eBPA </summary>
    [Serializable()]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    [XmlType("Solratia.Common.eXTra.eXTraRequestStatusQueryBase")]
    public class eXTraRequestStatusQueryeuBP : Solratia.Common.eXTra.Statusanfrage.Request.eXTraRequestStatusQueryBase
    {
        /// <summary>
        /// XmlSerializer builds instances through this constructor, so these defaults hold until
        /// values are set by a caller or read from XML.
        /// </summary>
        public eXTraRequestStatusQueryeuBP() {
            this.Profile = @"http://www.extra-standard.de/profile/EUBPDRV/1.0";
            this.Version = @"1.3";
            // The same four pairs as the eBPA receipt request: request, message, plugins and
            // components.
            this.SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\request-euBPA-abholen-cof-https.xsd http://www.extra-standard.de/namespace/message/1 ..\xsd\eXTra-euBPA-messages-1.xsd http://www.extra-standard.de/namespace/plugins/1 ..\xsd\eXTra-euBPA-Base64AndElementData-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\xsd\eXTra-euBPA-Base64AndElementData-components-1.xsd";
        }

        /// <summary> Rückgabe der benötigten NameSpaces. </summary>
        /// <returns></returns>
        public XmlSerializerNamespaces GetNameSpaces()
        {
            // A new set on each call; adding a namespace here changes only the prefixes written,
            // not which elements appear.
            XmlSerializerNamespaces s = new XmlSerializerNamespaces();
            s.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            s.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
            s.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
            // Example: the root becomes xreq:Transport and the body becomes xreq:TransportBody.
            s.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
            return s;
        }

        /// <summary> eXtraPlugIns-Inhalt des Transport-Headers </summary>
        [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
        public eXTraTransportPlugIns TransportPlugIns { get; set; }

        /// <summary> enthält den zu transportierenden Anfrage-Inhalt </summary>
        [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 3)]
        public eXTraTransportBody TransportBody { get; set; }
    }
}
