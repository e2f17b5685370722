/*
 * Defines the XML shape of a DSRV send request and its response for XmlSerializer. The request is
 * a Transport root in the request namespace. Plug-ins and a body follow the members of its base
 * class. The response is a Transport root in the response namespace that lists returned packages.
 * Constructors preset profile, version and schema location, so a new object is ready to write, and
 * a read object keeps these values when the document omits them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.DSRV.Melden
{

    /// <summary>
    /// XmlType gives this class the name of its base class, so XmlSerializer refers to it by that
    /// name rather than the class name.
    /// </summary>
    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    [XmlType("Solratia.Common.eXTra.Melden.Request.eXTraRequestSendBase")]
    public class eXTraRequestSendDsrv : Solratia.Common.eXTra.Melden.Request.eXTraRequestSendBase
    {
        public eXTraRequestSendDsrv()
        {
            Profile = "http://www.extra-standard.de/profile/DEUEV/1.4";
            Version = "1.4";
            // The value has the schemaLocation form: namespace URI, a space, then a relative XSD
            // path.
            SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\01-Senden\Schema\DSRV\request\eXTra-request-1.xsd";
        }

        /// <summary>
        /// Order 2 and 3 put plug-ins before the body; XmlSerializer writes both after the base
        /// class members.
        /// </summary>
        [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
        public eXTraTransportPlugInsDsrv TransportPlugIns { get; set; }

        [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 3)]
        public Solratia.Common.eXTra.Melden.Request.eXTraTransportBody TransportBody { get; set; }

    }

    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    [XmlType("Solratia.Common.eXTra.eXTraResponseSendBase")]
    public class eXTraResponseSendDsrv : Solratia.Common.eXTra.Melden.Response.eXTraResponseSendBase
    {
        public eXTraResponseSendDsrv()
        {
            Profile = "http://www.extra-standard.de/profile/DEUEV/1.4";
            Version = "1.4";
            SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\01-Senden\Schema\DSRV\response\eXTra-response-1.xsd";
        }

        /// <summary>
        /// The list is written as one TransportBody element holding one Package element per entry.
        /// </summary>
        [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public List<eXTraPackageResponse> Packages { get; set; }

    }

    /// <summary>
    /// The plug-in block writes Contacts and DataTransforms from the base class, then DataSource,
    /// all in the plug-ins namespace.
    /// </summary>
    [Serializable]
    [XmlType("Solratia.Common.eXTra.DSRV.eXTraPlugInseuDsrv")]
    public class eXTraTransportPlugInsDsrv : eXTraPlugInsDsrv
    {
        /// <summary>
        /// Definiert die Herkunft der Daten
        /// </summary>
        [XmlElement("DataSource", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
        public eXTraDataSource DataSource { get; set; }
    }
}
