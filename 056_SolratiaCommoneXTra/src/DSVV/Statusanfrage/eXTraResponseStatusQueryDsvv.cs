/*
 * Defines the XML shape of the DSVV status query response: a Transport root in the response
 * namespace whose TransportBody holds one Package element per returned package. The constructor
 * presets profile, version and the DSVV response schema location, which stay in place when an
 * incoming document omits them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.DSVV.Statusanfrage 
{
    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    [XmlType("Solratia.Common.eXTra.eXTraResponseStatusQueryBase")]
    public class eXTraResponseStatusQueryDsvv : Solratia.Common.eXTra.Statusanfrage.Response.eXTraResponseStatusQueryBase
    {
        public eXTraResponseStatusQueryDsvv()
        {
            Profile = "http://www.extra-standard.de/profile/DEUEV/1.4";
            Version = "1.4";
            SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\DSVV\Schema\02-Response\eXTra-response-1.xsd";
        }

        /// <summary>
        /// Packages are read from Package elements under a single TransportBody wrapper.
        /// </summary>
        [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public List<eXTraPackageResponse> Packages { get; set; }

    }
}
