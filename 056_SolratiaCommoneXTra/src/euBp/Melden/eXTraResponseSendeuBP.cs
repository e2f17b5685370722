/*
 * Maps the Transport root of the eBPA server's answer to a message delivery. Each Message element
 * inside TransportBody is read into one eXTraMessageResponse entry of Packages.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.euBp.Melden
{
    /// <summary> Antwort-Daten der Sendung von Datenpaketen an Server eBPA </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    [XmlType("Solratia.Common.eXTra.eXTraResponseSendBase")]
    public class eXTraResponseSendeuBP : Solratia.Common.eXTra.Melden.Response.eXTraResponseSendBase
    {
        /// <summary>
        /// Defaults are set before the serializer assigns the values read from the XML.
        /// </summary>
        public eXTraResponseSendeuBP() {
            this.Profile = @"http://www.extra-standard.de/profile/EUBPDRV/1.0";
            this.Version = "1.3";
            // Three namespace-and-path pairs in one string, each with a relative XSD path.
            this.SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\response-euBPA-senden-https.xsd http://www.extra-standard.de/namespace/plugins/1 ..\xsd\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\xsd\eXTra-euBPA-Base64Data-components-1.xsd";
        }

        /// <summary> enthält die zu transportierenden Datenpakete </summary>
        [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        [XmlArrayItem("Message", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public List<eXTraMessageResponse> Packages { get; set; }

    }
}
