using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.euBp.Melden
{    /// <summary>
    /// Pflichtfelder eXTra und eBPA
    /// </summary>
    /// <remarks>Für eBPA ist eine Angabe hier NICHT vorgesehen</remarks>
    [System.SerializableAttribute()]
    [XmlType("Solratia.Common.eXTra.eXTraPlugIns")]
    public class eXTraTransportPlugInseuBP : eXTraPlugInseuBP
    {
    }
}
