namespace Solratia.Common.eXTra.rvBEA.Melden
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Definiert die Erweiterungen gegenüber dem eXTra-Standard im rvBEA.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "Solratia.Common.eXTra.eXTraPlugIns")]
    public class eXTraTransportPlugInsRvBEA : eXTraPlugInsRvBEA
    {
        /// <summary>
        /// Bestimmen der Datensenke im rvBEA.
        /// </summary>
        [XmlElement("DataSource", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
        public eXTraDataSource DataSource { get; set; }
    }
}
