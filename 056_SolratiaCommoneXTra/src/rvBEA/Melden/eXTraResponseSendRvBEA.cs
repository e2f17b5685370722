namespace Solratia.Common.eXTra.rvBEA.Melden
{
    using Solratia.Common.eXTra.DSRV.Melden;
    using Solratia.Common.eXTra.DSVV.Melden;
    using Solratia.Common.eXTra.euBp.Melden;
    using Solratia.Common.eXTra.Melden.Response;
    using Solratia.Common.eXTra.rvBEA.Quittung;
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Statusinformationen als Response im rvBEA.
    /// </summary>
    [Serializable]
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    [XmlType(TypeName = "Solratia.Common.eXTra.eXTraResponseSendBase")]
    public class eXTraResponseSendRvBEA : eXTraResponseSendBase
    {
        /// <summary>
        /// Konstruktor setzt die Standardwerte, kann samt den Namespaces bei Bedarf überschrieben werden.
        /// </summary>
        public eXTraResponseSendRvBEA()
        {
            this.Profile = "http://www.extra-standard.de/profile/rvBEA/1.0";
            this.Version = "1.4";
            // This path uses the ..\xsd folder, while the other rvBEA classes use ..\Schema; it is
            // emitted verbatim as given.
            this.SchemaLocation = "http://www.extra-standard.de/namespace/response/1 ..\\xsd\\S1G1-S2G3-Response/eXTra-response-1.xsd";
        }

        /// <summary>
        /// Container für die Pakete der Response im eXTra-Standard.
        /// </summary>
        [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public List<eXTraPackageResponse> Packages { get; set; }
    }
}
