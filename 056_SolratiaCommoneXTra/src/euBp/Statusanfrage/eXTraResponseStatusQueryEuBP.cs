/*
 * Maps the Transport root of the eBPA server's answer to a data-retrieval request. The constructor
 * presets profile EUBPDRV 1.0, version 1.3 and the response schema location. TransportPlugIns
 * holds the header plug-ins, and each Message element under TransportBody is read into one
 * eXTraMessageResponse entry of Packages.
 */
using Solratia.Common.eXTra.euBp.Melden;
using Solratia.Common.eXTra.Melden.Response;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.euBp.Statusanfrage
{
    /// <summary> Daten für die Antwort auf die Anforderung des eBPA-Datenabrufs </summary>
    [Serializable()]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    [XmlType("Solratia.Common.eXTra.eXTraResponseStatusQueryBase")]
    public class eXTraResponseStatusQueryeuBP : Solratia.Common.eXTra.Statusanfrage.Response.eXTraResponseStatusQueryBase
    {
        /// <summary>
        /// Defaults are in place before the serializer applies the values from the XML.
        /// </summary>
        public eXTraResponseStatusQueryeuBP() {
            Profile = "http://www.extra-standard.de/profile/EUBPDRV/1.0";
            Version = "1.3";
            // Three pairs covering the response, plugins and components namespaces, each with a
            // relative XSD path.
            SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\response-euBPA-abholen-https.xsd http://www.extra-standard.de/namespace/plugins/1 ..\xsd\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\xsd\eXTra-euBPA-Base64Data-components-1.xsd";
        }

        /// <summary> eXtraPlugIns-Inhalt des Transport-Headers </summary>
        [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public eXTraTransportPlugIns TransportPlugIns { get; set; }

        /// <summary> enthält die zu transportierenden Datenpakete </summary>
        [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        [XmlArrayItem("Message", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public List<eXTraMessageResponse> Packages { get; set; }

    }
}
