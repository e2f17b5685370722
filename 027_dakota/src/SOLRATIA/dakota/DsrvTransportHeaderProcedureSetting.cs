/*
 * Maps one Verfahren element of the transport header XML: its Kennung attribute and its optional
 * Meldung, Anfrage and Quittung children, each carrying a Procedure value.
 */
using System.Xml.Serialization;

namespace Solratia.dakota
{
    public class DsrvTransportHeaderProcedureSetting
    {
        [XmlAttribute] public string Kennung { get; set; }

        [XmlElement(ElementName = "Meldung")] public DsrvTransportHeaderProcedureValue Meldung { get; set; }

        [XmlElement(ElementName = "Anfrage")] public DsrvTransportHeaderProcedureValue Anfrage { get; set; }

        [XmlElement(ElementName = "Quittung")] public DsrvTransportHeaderProcedureValue Quittung { get; set; }
    }
}
