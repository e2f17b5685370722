using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.euBp
{
    /// <summary> PlugIn-Informationen des Transport-Headers für eBPA </summary>
    [System.Serializable()]
    public class eXTraPlugInseuBP
    {
        /// <summary> Encodierungsinformationen des Transports </summary>
        [XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
        public eXTraDataTransformseuBP DataTransforms { get; set; }
    }
}
