/*
 * Plugin section of a request holding data transforms and data source elements, both in the
 * plugins namespace that the xplg prefix maps.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

public class TransportPlugInsRequest
{
    [XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
    public DataTransforms DataTransforms { get; set; } = new();

    [XmlElement("DataSource", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
    public DataSource DataSource { get; set; } = new();
}
