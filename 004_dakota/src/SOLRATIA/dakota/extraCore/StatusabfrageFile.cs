/*
 * Holds one Statusabfrage entry that XmlSerializer maps to four text elements under the root
 * element Statusabfrage. Each property defaults to string.Empty.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.extraCore
{
    /// <summary>
    /// Datenspeicher der Statusabfrage.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("Statusabfrage")]
    [System.Serializable()]
    public class StatusabfrageFile : ICloneable
    {
        #region Public Properties

        [XmlElement("Datenannahmestelle")]
        public string Datenannahmestelle { get; set; } = string.Empty;

        [XmlElement("Server")]
        public string Server { get; set; } = string.Empty;

        [XmlElement("Verfahren")]
        public string Verfahren { get; set; } = string.Empty;

        [XmlElement("Schluessel")]
        public string Schluessel { get; set; } = string.Empty;

        /// <summary>
        /// The copy is shallow, but all four properties are strings, so editing the clone never
        /// changes the source.
        /// </summary>
        public object Clone() => MemberwiseClone();

        #endregion Public Properties
    }
}
