using System;

namespace Solratia.Common.eXTra.euBp.Statusanfrage
{
    /// <summary>
    /// Package Element des PackageElement
    /// </summary>
    [Serializable()]
    public class eXTraTransportBodyTransformedData
    {
        /// <summary> Header-Inhalt des encodierten Daten-Inhalts des Datenpakets </summary>
        [System.Xml.Serialization.XmlElement("TransformedData", Namespace = "http://www.extra-standard.de/namespace/components/1")]
        public string Base64Binary { get; set; }

    }
}
