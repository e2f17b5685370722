using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.dakota
{
    /// <summary>
    /// Klasse für die abruf_s.xml
    /// </summary>
    [XmlRoot(ElementName = "Synchron")]
    public class SynchronData
    {
        /// <summary>
        /// Procedures
        /// </summary>
        [XmlElement(ElementName = "Procedure")]
        public List<Procedure> Procedures { get; set; }

        /// <summary>
        /// Server
        /// </summary>
        [XmlElement(ElementName = "Server")]
        public List<Server> Servers { get; set; }
    }

    /// <summary>
    /// Klasse für die Procedure
    /// </summary>
    public class Procedure
    {
        /// <summary>
        /// Verfahrenskürzel
        /// </summary>
        [XmlElement(ElementName = "Identifier")]
        public string Identifier { get; set; }

        /// <summary>
        /// Server 
        /// </summary>
        [XmlElement(ElementName = "Server")]
        public string Server { get; set; }

        /// <summary>
        /// Id 
        /// </summary>
        [XmlElement(ElementName = "Id")]
        public string Id { get; set; }

        /// <summary>
        /// Absolute Path aus der Cons-Definition
        /// </summary>
        [XmlElement(ElementName = "ValuePath")]
        public string ValuePath { get; set; }

        /// <summary>
        /// RecordIdentifier
        /// </summary>
        [XmlElement(ElementName = "RecordIdentifier")]
        public RecordIdentifier RecordIdentifier { get; set; }
    }

    /// <summary>
    /// Klasse für die RecordIdentifier
    /// </summary>
    public class RecordIdentifier
    {
        /// <summary>
        /// NodeNames
        /// </summary>
        [XmlElement(ElementName = "NodeName")]
        public List<string> NodeNames { get; set; }
    }

    /// <summary>
    /// Klasse für daten zum Kommunikationsserver
    /// </summary>
    public class Server
    {
        /// <summary>
        /// Typ des KommunikationsServers 
        /// </summary>
        [XmlElement(ElementName = "Type")]
        public string Type { get; set; }

        /// <summary>
        /// Empfänger aus Sicht des KommunikationsServers 
        /// </summary>
        [XmlElement(ElementName = "Receiver")]
        public string Receiver { get; set; }

        /// <summary>
        /// TimeOut in Sekunden 
        /// </summary>
        [XmlElement(ElementName = "TimeOut")]
        public int TimeOut { get; set; }

        /// <summary>
        /// URL des KommunikationsServers 
        /// </summary>
        [XmlElement(ElementName = "Url")]
        public string Url { get; set; }

        /// <summary>
        /// Port des KommunikationsServers 
        /// </summary>
        [XmlElement(ElementName = "Port")]
        public int Port { get; set; }

        /// <summary>
        /// SSL aktiv 
        /// </summary>
        [XmlElement(ElementName = "SSL")]
        public bool Ssl { get; set; }
    }
}
