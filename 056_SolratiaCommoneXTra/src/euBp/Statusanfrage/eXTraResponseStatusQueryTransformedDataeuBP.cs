/*
 * Maps the same eBPA data-retrieval response root as eXTraResponseStatusQueryeuBP, but reads
 * TransportBody as a single element whose TransformedData child is kept as a string instead of a
 * list of messages. Both classes use the same root name, namespace and XmlType name, so the
 * serializer type the caller picks decides which shape the body is read into.
 */
using Solratia.Common.eXTra.euBp.Melden;
using Solratia.Common.eXTra.Melden.Response;
using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.euBp.Statusanfrage
{
    /// <summary> Daten für die Antwort auf die Anforderung des eBPA-Datenabrufs mit Transformation </summary>
    [Serializable()]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    [XmlType("Solratia.Common.eXTra.eXTraResponseStatusQueryBase")]
    public class eXTraResponseStatusQueryTransformedDataeuBP : Solratia.Common.eXTra.Statusanfrage.Response.eXTraResponseStatusQueryBase
    {
        /// <summary>
        /// Profile, version and schema location are the same values eXTraResponseStatusQueryeuBP
        /// sets.
        /// </summary>
        public eXTraResponseStatusQueryTransformedDataeuBP() {
            Profile = "http://www.extra-standard.de/profile/EUBPDRV/1.0";
            Version = "1.3";
            SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\response-euBPA-abholen-https.xsd http://www.extra-standard.de/namespace/plugins/1 ..\xsd\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\xsd\eXTra-euBPA-Base64Data-components-1.xsd";
        }

        /// <summary> eXtraPlugIns-Inhalt des Transport-Headers </summary>
        [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public eXTraTransportPlugIns TransportPlugIns { get; set; }

        /// <summary> enthält die zu transportierenden Datenpakete </summary>
        [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public eXTraTransportBodyTransformedData TransportBody { get; set; }

    }

}
