namespace Solratia.Common.eXTra.rvBEA.Statusanfrage
{
    using Solratia.Common.eXTra.Statusanfrage.Response;
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Statusinformationen als Response im rvBEA.
    /// </summary>
    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    [XmlType(TypeName = "Solratia.Common.eXTra.eXTraResponseStatusQueryBase")]
    public class eXTraResponseStatusQueryRvBEA : eXTraResponseStatusQueryBase
    {
        /// <summary>
        /// Konstruktor setzt die Standardwerte, kann samt den Namespaces bei Bedarf überschrieben werden.
        /// </summary>
        public eXTraResponseStatusQueryRvBEA()
        {
            this.Profile = "http://www.extra-standard.de/profile/rvBEA/1.0";
            this.Version = "1.4";
            // The response schema path mirrors the request path of the same status-query group,
            // with Response in place of Request.
            this.SchemaLocation = "http://www.extra-standard.de/namespace/response/1 ..\\Schema/S1G2-S2G1G4-Response/eXTra-response-1.xsd";
        }

        /// <summary>
        /// Container für die Pakete der Response im eXTra-Standard.
        /// </summary>
        [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public List<eXTraPackageResponse> Packages { get; set; }
    }
}
