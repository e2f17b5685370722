using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "PackageHeader"
    /// </summary>
    [Serializable]
    public class eXTraPackageHeader
    {
        /// <summary>
        /// <para>Kennzeichen für Testdaten (API XML Object "TestIndicator")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "TestIndicator", Order = 1)]
        public string TestIndicator { get; set; }

        /// <summary>
        /// <para>Einlieferende Stelle (API XML Object "Sender")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "Sender", Order = 2)]
        public eXTraSender Sender { get; set; }

        /// <summary>
        /// <para>Empfangende Stelle (API XML Object "Receiver")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "Receiver", Order = 3)]
        public eXTraReceiver Receiver { get; set; }

        /// <summary>
        /// <para>Eingabeinformationen "Paket"(API XML Object "RequestDetails")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "RequestDetails", Order = 4)]
        public eXTraRequestDetails RequestDetailsPackage { get; set; }

        /// <summary>
        /// <para>Antwort auf  die Eingabe "Paket" (API XML Object "ResponseDetails")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "ResponseDetails", Order = 5)]
        public eXTraResponseDetails ResponseDetailsPackage { get; set; }
    }
}
