using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "TransportPlugIns"
    /// </summary>
    /// <inheritdoc />
    [Serializable]
    [XmlType("Solratia.Common.eXTra.eXTraPlugInsBase")]
    public class eXTraTransportPlugIns : eXTraPlugIns
    {
    }
}
