using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// eXtra-Report erhält optional Berichte über Fehler, Warnungen und technische Informationen über
        /// ausgelöste Schritte in der Bearbeitung des Requests
        /// </summary>
        public class Report
        {
            /// <summary>
            /// Gibt den höchsten aller im Report enthaltenen Schweregrade an.
            /// </summary>
            /// <value>
            /// The highest weight.
            /// </value>
            [XmlAttribute("highestWeight")]
            public string HighestWeight { get; set; }
            /// <summary>
            /// Gets or sets the report flags.
            /// </summary>
            /// <value>
            /// The report flags.
            /// </value>
            [XmlElement("Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public ReportFlag[] ReportFlags { get; set; }
        }
        /// <summary>
        /// Fehlerbericht
        /// </summary>
        public class ReportFlag
        {
            /// <summary>
            /// Gibt an,wie schwerwiegend oder unkritisch ein Bericht ist.
            /// </summary>
            /// <value>
            /// The weight.
            /// </value>
            [XmlAttribute("weight")]
            public string Weight { get; set; }
            /// <summary>
            /// Gets or sets the code.
            /// </summary>
            /// <value>
            /// The code.
            /// </value>
            [XmlElement("Code")]
            public string Code { get; set; }
            /// <summary>
            /// Gets or sets the text.
            /// </summary>
            /// <value>
            /// The text.
            /// </value>
            [XmlElement("Text")]
            public string Text { get; set; }
        }
    }
}
