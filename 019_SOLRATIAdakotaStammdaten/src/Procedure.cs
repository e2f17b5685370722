/*
 * XML mapping of a procedure entry with fixed element names. Server here is a plain string.
 * Members keep their non-null defaults when XmlSerializer finds no matching element.
 */
using System.Xml.Serialization;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.Stammdaten
{
    public class Procedure
    {
        #region Public

        [XmlElement(ElementName = "Id")]
        public string Id { get; set; } = string.Empty;

        [XmlElement(ElementName = "Identifier")]
        public string Identifier { get; set; } = string.Empty;

        [XmlElement(ElementName = "RecordIdentifier")]
        public RecordIdentifier RecordIdentifier { get; set; } = new RecordIdentifier();

        [XmlElement(ElementName = "Server")]
        public string Server { get; set; } = string.Empty;

        [XmlElement(ElementName = "ValuePath")]
        public string ValuePath { get; set; } = string.Empty;

        #endregion Public
    }
}
