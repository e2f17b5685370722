using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.euBp
{
    /// <summary> PlugIn-Informationen einer eBPA-Nachricht </summary>
    [System.Serializable()]
    public class eXTraPackagePlugInseuBP
    {
        /// <summary> Angaben zur Datenquelle </summary>
        [XmlElement("DataSource", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
        public eXTraDataSource DataSource { get; set; }

        /// <summary> Encodierungsinformationen der Nachricht </summary>
        [XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
        public eXTraDataTransformseuBP DataTransforms { get; set; }
    }
}
