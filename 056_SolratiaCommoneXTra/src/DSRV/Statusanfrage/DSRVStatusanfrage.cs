/*
 * Defines the XML shape of a DSRV status query: the DataRequest message with its query arguments,
 * the Transport request around a status body, and the Transport response listing returned
 * packages. Constructors preset version and schema location, and the Transport types also preset
 * the profile. GetNameSpaces gives the prefixes for writing the request and applies only when it
 * is handed to the serializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.DSRV.Statusanfrage
{
    [Serializable]
    [XmlRoot("DataRequest", Namespace = "http://www.extra-standard.de/namespace/message/1")]
    public class eXTraDataRequestQueryDsrv : Solratia.Common.eXTra.Statusanfrage.Request.eXTraDataRequestQuery
    {
        /// <summary>
        /// The message schema uses version 1.3 and sets no profile, unlike the Transport types
        /// below.
        /// </summary>
        public eXTraDataRequestQueryDsrv()
        {
            Version = "1.3";
            SchemaLocation = @"http://www.extra-standard.de/namespace/message/1 ..\xsd\02-Abrufen\Schema\DSRV\request\eXTra-messages-1.xsd";
        }

        /// <summary>
        /// The property is written under the element name Control, not its own name. Order = 2
        /// places it after the base query members, which XmlSerializer writes first.
        /// </summary>
        [XmlElement("Control", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
        public Solratia.Common.eXTra.Statusanfrage.Request.eXTraMaximumPackages MaximumPackages { get; set; }
    }

    [Serializable]
    public class eXTraQueryArgumentDsrv : Solratia.Common.eXTra.Statusanfrage.Request.eXTraQueryArgumentBase
    {

        /// <summary>
        /// Adds a GT element next to the members of the base argument class.
        /// </summary>
        [XmlElement("GT", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public eXTraPropertyValue PropertyValueGreaterThen { get; set; }
    }

    [Serializable]
    public class eXTraQueryDsrv
    {
        /// <summary>
        /// Because XmlElement sits on a list, each entry becomes its own Argument element with no
        /// wrapper. A null list writes nothing.
        /// </summary>
        [XmlElement("Argument", Namespace = "http://www.extra-standard.de/namespace/message/1", IsNullable = false)]
        public List<eXTraQueryArgumentDsrv> Argumente { get; set; }
    }

    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    [XmlType("Solratia.Common.eXTra.eXTraRequestStatusQueryBase")]
    public class eXTraRequestStatusQueryDsrv : Solratia.Common.eXTra.Statusanfrage.Request.eXTraRequestStatusQueryBase
    {
        /// <summary>
        /// Profile, version and schema location are defaults that a read document overwrites when
        /// it carries them.
        /// </summary>
        public eXTraRequestStatusQueryDsrv()
        {
            Profile = "http://www.extra-standard.de/profile/DEUEV/1.4";
            Version = "1.4";
            SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\02-Abrufen\Schema\DSRV\request\eXTra-request-1.xsd";
        }

        /// <summary>
        /// Returns the same five prefixes as the receipt request, added in a different order, as a
        /// new instance per call.
        /// </summary>
        public XmlSerializerNamespaces GetNameSpaces()
        {
            var xmlsn = new XmlSerializerNamespaces();
            xmlsn.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            xmlsn.Add("xcpt", @"http://www.extra-standard.de/namespace/components/1");
            xmlsn.Add("xmsg", @"http://www.extra-standard.de/namespace/message/1");
            xmlsn.Add("xplg", @"http://www.extra-standard.de/namespace/plugins/1");
            xmlsn.Add("xreq", @"http://www.extra-standard.de/namespace/request/1");

            return xmlsn;

        }

        /// <summary>
        /// This uses the general eXTraTransportPlugIns type rather than the DSRV plug-in class of
        /// the send request. A null value leaves the element out.
        /// </summary>
        [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
        public eXTraTransportPlugIns TransportPlugIns { get; set; }

        /// <summary>
        /// Order 3 keeps the status body after the plug-ins.
        /// </summary>
        [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 3)]
        public Solratia.Common.eXTra.Statusanfrage.Request.eXTraTransportBodyStatus TransportBody { get; set; }

    }

    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    [XmlType("Solratia.Common.eXTra.eXTraResponseStatusQueryBase")]
    public class eXTraResponseStatusQueryDsrv : Solratia.Common.eXTra.Statusanfrage.Response.eXTraResponseStatusQueryBase
    {
        public eXTraResponseStatusQueryDsrv()
        {
            Profile = "http://www.extra-standard.de/profile/DEUEV/1.4";
            Version = "1.4";
            SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\02-Abrufen\Schema\DSRV\response\eXTra-response-1.xsd";
        }

        /// <summary>
        /// On reading, this list gets one entry for each Package element inside TransportBody.
        /// </summary>
        [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public List<eXTraPackageResponse> Packages { get; set; }

    }
}
