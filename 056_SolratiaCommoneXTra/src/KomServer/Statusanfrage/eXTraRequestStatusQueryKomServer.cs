/*
 * Describes the Transport root of a KomServer status query, which requests data retrieval and the
 * transmission of send requests. The constructor presets the DEUEVGKV 1.4 profile, version and
 * request schema. A caller fills TransportPlugIns and TransportBody, which are written in that
 * order because of their Order values 2 and 3, and serializes with the prefix set from
 * GetNameSpaces.
 */
using Solratia.Common.eXTra.KomServer.Melden;
using Solratia.Common.eXTra.Melden.Request;
using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.KomServer.Statusanfrage
{
    /// <summary> Request für die Anforderung des Datenabruf und der Übertragung von Sendeanfragen in KomServer. </summary>
    [Serializable()]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    [XmlType("Solratia.Common.eXTra.eXTraRequestStatusQueryBase")]
    public class eXTraRequestStatusQueryKomServer : Solratia.Common.eXTra.Statusanfrage.Request.eXTraRequestStatusQueryBase
    {
        /// <summary>
        /// XmlSerializer also uses this constructor when reading, so these defaults hold until the
        /// XML or a caller replaces them.
        /// </summary>
        public eXTraRequestStatusQueryKomServer() {
            this.Profile = @"http://www.extra-standard.de/profile/DEUEVGKV/1.4";
            this.Version = @"1.4";
            this.SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\KomServer-2-request-1.xsd";
        }

        /// <summary> Rückgabe der Namensräume </summary>
        /// <returns></returns>
        public XmlSerializerNamespaces GetNameSpaces()
        {
            // A fresh set on every call; it maps four prefixes to the xsi, components, plugins and
            // request namespaces.
            XmlSerializerNamespaces s = new XmlSerializerNamespaces();
            s.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            s.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
            s.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
            // Example: TransportPlugIns lies in the request namespace, so it is written as
            // xreq:TransportPlugIns.
            s.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
            return s;
        }

        /// <summary> Plugin - Profilinformationen der Anfrage </summary>
        [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
        public eXTraTransportPlugIns TransportPlugIns { get; set; }

        /// <summary> enthält den zu transportierenden Anfrage-Inhalt </summary>
        [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 3)]
        public eXTraTransportBody TransportBody { get; set; }
    }
}
