using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "DataSource"
    /// </summary>
    [Serializable]
    public class eXTraDataSource
    {
        /// <summary>
        /// <para>Datensatz wird eingebettet (API XML Object "DataContainer")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/plugins/1", ElementName = "DataContainer")]
        public eXTraDataContainer DataContainer { get; set; }
    }
}
