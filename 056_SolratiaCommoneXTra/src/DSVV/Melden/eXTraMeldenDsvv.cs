/*
 * Defines the XML shape of a DSVV send request and its response for XmlSerializer, alongside the
 * DSRV send types but with DSVV schema paths. The request declares DEUEV profile 2.0 and a DSVV
 * plug-in block. The response presets profile 1.4 and lists returned packages inside
 * TransportBody. Constructor values serve as defaults that deserialization overwrites when the
 * document has them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.DSVV.Melden
{

    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    [XmlType("Solratia.Common.eXTra.Melden.Request.eXTraRequestSendBase")]
    public class eXTraRequestSendDsvv : Solratia.Common.eXTra.Melden.Request.eXTraRequestSendBase
    {
        public eXTraRequestSendDsvv()
        {
            // The profile is 2.0 here, unlike the DSRV request, while the transport version stays
            // 1.4.
            Profile = "http://www.extra-standard.de/profile/DEUEV/2.0";
            Version = "1.4";
            SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\DSVV\Schema\01-Request\eXTra-request-1.xsd";
        }

        /// <summary>
        /// Order 2 and 3 keep plug-ins before the body, and both come after the base class members.
        /// </summary>
        [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
        public eXTraTransportPlugInsDsvv TransportPlugIns { get; set; }

        [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 3)]
        public Solratia.Common.eXTra.Melden.Request.eXTraTransportBody TransportBody { get; set; }
    }

    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    [XmlType("Solratia.Common.eXTra.eXTraResponseSendBase")]
    public class eXTraResponseSendDsvv : Solratia.Common.eXTra.Melden.Response.eXTraResponseSendBase
    {
        public eXTraResponseSendDsvv()
        {
            Profile = "http://www.extra-standard.de/profile/DEUEV/1.4";
            Version = "1.4";
            // The schema location points to the DSVV response XSD.
            SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\DSVV\Schema\01-Response\eXTra-response-1.xsd";
        }

        /// <summary>
        /// Each list entry becomes one Package element inside a single TransportBody wrapper.
        /// </summary>
        [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public List<eXTraPackageResponse> Packages { get; set; }

    }

    /// <summary>
    /// Adds DataSource after the contacts and transforms inherited from eXTraPlugInsDsvv. XmlType
    /// reuses a general plug-in type name.
    /// </summary>
    [Serializable]
    [XmlType("Solratia.Common.eXTra.eXTraPlugIns")]
    public class eXTraTransportPlugInsDsvv : eXTraPlugInsDsvv
    {
        /// <summary>
        /// Definiert die Herkunft der Daten
        /// </summary>
        [XmlElement("DataSource", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
        public eXTraDataSource DataSource { get; set; }
    }
}
