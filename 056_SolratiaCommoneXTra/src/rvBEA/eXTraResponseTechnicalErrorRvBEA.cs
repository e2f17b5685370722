namespace Solratia.Common.eXTra.rvBEA
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Wurzelelement bei einem TechnischenFehler.
    /// </summary>
    [Serializable]
    [XmlRoot("XMLError", Namespace = "http://www.extra-standard.de/namespace/error/1")]
    public class eXTraResponseTechnicalErrorRvBEA
    {
        /// <summary>
        /// Zur Abgrenzung Applikations-/technischer Fehler.
        /// </summary>
        [XmlIgnore]
        public const bool IsTechnicalError = true;

        /// <summary>
        /// Das ReportFlag-Element enthält Informationen über einen Bearbeitungsfehler im Zusammenhang mit dem Request.
        /// </summary>
        [XmlElement("Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
        public eXTraReportFlag[] ReportFlags { get; set; }
    }
}
