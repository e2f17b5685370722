/*
 * Groups the plug-in elements of a request, DataTransforms and DataSource, in the plugins
 * namespace. RequestAntrag writes this group as its TransportPlugIns element.
 */
#nullable enable
namespace SOLRATIA.dakota.Ostc;

using Extensions;
using Extra;
using Persistenz;
using System.Xml.Serialization;

public class TransportPlugInsRequest
{
    [XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
    public DataTransforms? DataTransforms { get; set; }

    [XmlElement("DataSource", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
    public DataSource? DataSource { get; set; }
}
