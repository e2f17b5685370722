using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "PackagePlugIns"
    /// </summary>
    /// <inheritdoc />
    [Serializable]
    [XmlType("Solratia.Common.eXTra.eXTraPlugInsBase")]
    public class eXTraPackagePlugIns : eXTraPlugIns
    {
        /// <summary>
        /// <para>(API XML Object "DataSource")</para>
        /// </summary>
        [XmlElement(Namespace = "http://www.extra-standard.de/namespace/plugins/1", ElementName ="DataSource")]
        public eXTraDataSource DataSource { get; set; }
    }
}
