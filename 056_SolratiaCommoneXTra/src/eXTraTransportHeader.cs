using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "TransportHeader"
    /// </summary>
    [Serializable]
    public class eXTraTransportHeader
    {
        /// <summary>
        /// <para>Bezug der Nachricht in der Geschäftsprozess-Software (wird nicht serialisiert)</para>
        /// </summary>
        [XmlIgnore()]
        public string Procedure { get; set; }

        /// <summary>
        /// <para>Flag zur Auswertung im Empfangssystem</para>
        /// <para>Mögtliche Werte laut Spezifikation: 1 = ProdrealesDatz  0 = TestDaten</para>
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
        /// <para>Eingabeinformationen "Transport" (API XML Object "RequestDetails")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "RequestDetails", Order = 4)]
        public eXTraRequestDetails RequestDetailsTransport { get; set; }

        /// <summary>
        /// <para>Antwort auf die Eingabe "Transport" (API XML Object "ResponseDetails")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/components/1", ElementName = "ResponseDetails", Order = 5)]
        public eXTraResponseDetails ResponseDetailsTransport { get; set; }
    }
}
