using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.rvBEA
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "DataTransforms" von RvBea mit Version 1.2 anstelle 1.1
    /// </summary>
    /// <inheritdoc />
    [Serializable]
    [XmlType("Solratia.Common.eXTra.eXTraDataTransforms")]
    public class eXTraDataTransformsRvBEA : eXTraDataTransforms
    {
        /// <summary>
        /// <para>eXTraxml Version (API XML Object "@version")</para>
        /// </summary>
        [XmlAttribute("version")] 
        public string Version { get; set; } = "1.2";
    }
}
