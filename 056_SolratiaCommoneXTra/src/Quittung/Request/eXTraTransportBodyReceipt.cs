namespace Solratia.Common.eXTra.Quittung.Request
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// eXTraTransBody-Objekt
    /// </summary>
    [Serializable]
    public class eXTraTransportBodyReceipt
    {
        /// <summary>Enthält die Datenelemente der Quittung.</summary>
        [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
        public eXTraDataReceipt Data { get; set; }
    }
}
