/*
 * Maps the root TransportHeader XML element, whose repeated Verfahren elements deserialize into a
 * list of per-procedure settings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.dakota
{
    [XmlRoot(ElementName = "TransportHeader")]
    public class DsrvTransportHeaderSetting
    {
        [XmlElement(ElementName = "Verfahren")] public List<DsrvTransportHeaderProcedureSetting> ProcedureSettings { get; set; }
    }
}
