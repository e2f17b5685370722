/*
 * Maps a Synchron root whose Procedure and Server elements repeat directly beneath it, without
 * wrapper elements.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Stammdaten;

[XmlRoot("Synchron")]
public class SynchronData
{
    [XmlElement("Procedure")]
    public List<Procedure> Procedures { get; set; } = [];

    [XmlElement("Server")]
    public List<Server> Servers { get; set; } = [];
}
