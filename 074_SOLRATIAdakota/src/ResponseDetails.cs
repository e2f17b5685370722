using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// Generischer Datentyp zur Identifizierung der Antwort
        /// </summary>
        [Serializable]
        public class ResponseDetails
        {
            /// <summary>
            /// Gibt den eindeutigen Schlüssel des Dokuments an.
            /// </summary>
            /// <value>
            /// The response identifier.
            /// </value>
            [XmlElement("ResponseID")]
            public RequestResponseId ResponseId { get; set; }
            /// <summary>
            /// Zeitpunkt der Erzeugung des Dokuments
            /// </summary>
            /// <value>
            /// The time stamp.
            /// </value>
            [XmlElement("TimeStamp")]
            public string TimeStamp { get; set; }
            /// <summary>
            /// Gets or sets the report.
            /// </summary>
            /// <value>
            /// The report.
            /// </value>
            [XmlElement("Report", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Report Report { get; set; }
        }
    }
}
