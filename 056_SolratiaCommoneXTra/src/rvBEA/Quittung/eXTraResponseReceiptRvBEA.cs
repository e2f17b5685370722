namespace Solratia.Common.eXTra.rvBEA.Quittung
{
    using Solratia.Common.eXTra.Quittung.Response;
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Aufbau der StatusReceipt für das rvBEA.
    /// </summary>
    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    [XmlType(TypeName = "Solratia.Common.eXTra.eXTraResponseReceiptBase")]
    public class eXTraResponseReceiptRvBEA : eXTraResponseReceiptBase
    {
        /// <summary>
        /// Konstruktor setzt die Standardwerte, kann samt den Namespaces bei Bedarf überschrieben werden.
        /// </summary>
        public eXTraResponseReceiptRvBEA()
        {
            // Receipt responses use the same schema group as receipt requests (S1G3-S2G2G5), in
            // the response namespace.
            this.Profile = "http://www.extra-standard.de/profile/rvBEA/1.0";
            this.Version = "1.4";
            this.SchemaLocation = "http://www.extra-standard.de/namespace/response/1 ..\\Schema/S1G3-S2G2G5-Response/eXTra-response-1.xsd";
        }
    }
}
