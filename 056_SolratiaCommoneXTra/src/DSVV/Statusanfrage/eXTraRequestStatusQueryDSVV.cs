/*
 * Describes the root Transport element of a DSVV status query in the request namespace and presets
 * its profile, version and schema location in the constructor. A caller fills TransportBody and
 * passes the set from GetNameSpaces to the serializer, so the written XML uses the xsi, xcpt,
 * xmsg, xplg and xreq prefixes.
 */
using System;
using System.Xml.Serialization;
using Solratia.Common.eXTra.Melden.Request;

namespace Solratia.Common.eXTra.DSVV.Statusanfrage
{
    /// <summary> Das Root-Element des DSVV-Nachrichtenabrufes</summary>
    [Serializable()]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    [XmlType("Solratia.Common.eXTra.eXTraRequestStatusQueryBase")]
    public class eXTraRequestStatusQueryDsvv : Solratia.Common.eXTra.Statusanfrage.Request.eXTraRequestStatusQueryBase
    {
        /// <summary>
        /// XmlSerializer creates instances through this parameterless constructor when reading, so
        /// these defaults exist before any values from the XML are assigned.
        /// </summary>
        public eXTraRequestStatusQueryDsvv() {
            // Profile and version are only defaults and can be overwritten by the caller after
            // construction.
            this.Profile = "http://www.extra-standard.de/profile/DEUEV/2.0"; ;
            this.Version = "1.4";
            // A single namespace-and-path pair separated by a space; the XSD path is relative.
            this.SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\DSVV\Schema\02-Request\eXTra-request-1.xsd";
        }

        /// <summary> Rückgabe der benötigten NameSpaces. </summary>
        /// <returns></returns>
        public XmlSerializerNamespaces GetNameSpaces()
        {
            // A new set is built on each call, so a caller may change the returned object without
            // affecting later calls.
            XmlSerializerNamespaces s = new XmlSerializerNamespaces();
            s.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            s.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
            s.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
            s.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
            // Example: with xreq mapped here, the root is written as xreq:Transport and
            // TransportBody as xreq:TransportBody.
            s.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
            return s;
        }

        /// <summary> enthält den zu transportierenden Anfrage-Inhalt </summary>
        [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
        public Solratia.Common.eXTra.Statusanfrage.Request.eXTraTransportBodyStatus TransportBody { get; set; }
    }
}
