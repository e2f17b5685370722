/*
 * Maps the Transport root of KomServer's answer to a package delivery in the response namespace.
 * Each Package element inside TransportBody is read into one eXTraPackageResponse entry of
 * Packages.
 */
using Solratia.Common.eXTra.Melden.Response;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.KomServer.Melden
{
    /// <summary> Antwort-Daten der Sendung von Datenpaketen an Server KomServer </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    [XmlType("Solratia.Common.eXTra.eXTraResponseSendBase")]
    public class eXTraResponseSendKomServer : eXTraResponseSendBase
    {

        /// <summary>
        /// XmlSerializer builds response objects through this constructor, so these 1.3 defaults
        /// are in place before values from the XML are applied.
        /// </summary>
        public eXTraResponseSendKomServer() {
            this.Profile = @"http://www.extra-standard.de/profile/DEUEVGKV/1.3";
            this.Version = "1.3";
            // Pairs the response namespace with a relative XSD path.
            this.SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\KomServer-1-response-1.xsd";
        }

        /// <summary> enthält die zu transportierenden Datenpakete </summary>
        [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public List<eXTraPackageResponse> Packages { get; set; }

    }
}
