/*
 * Maps an XML element whose Procedure child element becomes a string.
 */
using System.Xml.Serialization;

namespace Solratia.dakota
{
    public class DsrvTransportHeaderProcedureValue
    {
        [XmlElement(ElementName = "Procedure")] public string Procedure { get; set; }
    }
}
