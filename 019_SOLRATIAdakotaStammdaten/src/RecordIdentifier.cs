/*
 * XML mapping in which each repeated NodeName element becomes one NodeNames entry, in document
 * order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Stammdaten
{
    public class RecordIdentifier
    {
        #region Public

        [XmlElement(ElementName = "NodeName")]
        public List<string> NodeNames { get; set; } = new List<string>();

        #endregion Public
    }
}
