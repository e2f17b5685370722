using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// Jeder Request enthält, wenn die Verarbeitung des Requests zu weiteren Dokumenten führt, einen eindeutigen Schlüssel, die RequestID. Über diese ID wird eine Beziehung zwischen dem Request und den in der weiteren Bearbeitung entstehenden Dokumenten hergestellt. Antworten einer Bearbeitungsstation enthalten die RequestID.
        /// </summary>
        [Serializable]
        public class RequestDetails
        {
            /// <summary>
            /// Gets or sets the request identifier.
            /// </summary>
            /// <value>
            /// The request identifier.
            /// </value>
            [XmlElement("RequestID", Order = 1)]
            public RequestResponseId RequestId { get; set; }
            /// <summary>
            /// Gets or sets the req identifier.
            /// </summary>
            /// <value>
            /// The req identifier.
            /// </value>
            [XmlIgnore]
            public string ReqId { get; set; }
            /// <summary>
            /// Gets or sets the time stamp.
            /// </summary>
            /// <value>
            /// The time stamp.
            /// </value>
            [XmlElement("TimeStamp", Order = 2)]
            public string TimeStamp { get; set; }
            /// <summary>
            /// Gets or sets the application.
            /// </summary>
            /// <value>
            /// The application.
            /// </value>
            [XmlElement("Application", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 3)]
            public Application Application { get; set; }
            /// <summary>
            /// Gets or sets the procedure.
            /// </summary>
            /// <value>
            /// The procedure.
            /// </value>
            [XmlElement("Procedure", Order = 4)]
            public string Procedure { get; set; }
            /// <summary>
            /// Gets or sets the type of the data.
            /// </summary>
            /// <value>
            /// The type of the data.
            /// </value>
            [XmlElement("DataType", Order = 5)]
            public string DataType { get; set; }
            /// <summary>
            /// Gets or sets the scenario.
            /// </summary>
            /// <value>
            /// The scenario.
            /// </value>
            [XmlElement("Scenario", Order = 6)]
            public string Scenario { get; set; }
        }
    }
}
