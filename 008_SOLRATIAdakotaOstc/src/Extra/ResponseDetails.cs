/*
 * Response details element: a class-qualified response id, a timestamp kept as plain text, and a
 * report in the components namespace.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

public class ResponseDetails
{
    [XmlElement("ResponseID")] public ResponseId ResponseId { get; set; } = new();

    [XmlElement("TimeStamp")] public string TimeStamp { get; set; } = string.Empty;
    
    [XmlElement("Report", Namespace = "http://www.extra-standard.de/namespace/components/1")]
    public Report Report { get; set; } = new();
}
