/*
 * XML-mapped server settings. Port and TimeOut default to 0 and Ssl to false when their elements
 * are absent.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Stammdaten
{
    public class Server
    {
        #region Public

        [XmlElement(ElementName = "Receiver")]
        public string Receiver { get; set; } = string.Empty;

        [XmlElement(ElementName = "Port")]
        public int Port { get; set; }

        [XmlElement(ElementName = "SSL")]
        public bool Ssl { get; set; }

        [XmlElement(ElementName = "Type")]
        public string Type { get; set; } = string.Empty;

        [XmlElement(ElementName = "Url")]
        public string Url { get; set; } = string.Empty;

        [XmlElement(ElementName = "TimeOut")]
        public int TimeOut { get; set; }

        #endregion Public
    }
}
