using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// Interne Response mit den aus einer Antwortdatei gelesenen Daten
        /// </summary>
		public class Response
		{
			/// <summary>
			/// Zugeordnete RequestId zur Response
			/// </summary>
			/// <value>
			/// The request identifier.
			/// </value>
			public string RequestId { get; internal set; }
			/// <summary>
			/// Zugeordnete ResponseId zur Response
			/// </summary>
			/// <value>
			/// The response identifier.
			/// </value>
			public string ResponseId { get; internal set; }
			/// <summary>
			/// Id des Absenders
			/// </summary>
			/// <value>
			/// The absender identifier.
			/// </value>
			public string AbsenderId { get; internal set; }
			/// <summary>
			/// Name des Absenders
			/// </summary>
			/// <value>
			/// The name of the absender.
			/// </value>
			public string AbsenderName { get; internal set; }
			/// <summary>
			/// Id des Empfängers
			/// </summary>
			/// <value>
			/// The empfaenger identifier.
			/// </value>
			public string EmpfaengerId { get; internal set; }
			/// <summary>
			/// Name des Empfängers
			/// </summary>
			/// <value>
			/// The name of the empfaenger.
			/// </value>
			public string EmpfaengerName { get; internal set; }
			/// <summary>
			/// Zusammengefasster ReportEnum
			/// </summary>
			/// <value>
			/// The report highest weight.
			/// </value>
			public ReportEnum ReportHighestWeight { get; internal set; }
			/// <summary>
			/// Enhält einzelne Fehlerschlüssel
			/// </summary>
			/// <value>
			/// The report flags.
			/// </value>
			public List<ResponseReportFlags> ReportFlags { get; internal set; }
			/// <summary>
			/// Enthaltene Pakete
			/// </summary>
			/// <value>
			/// The packages.
			/// </value>
			public List<ResponsePackage> Packages { get; internal set; }
			/// <summary>
			/// Fehlerdaten, wenn die Antwort ein Fehlerbericht ist
			/// </summary>
			/// <value>
			/// The response error.
			/// </value>
			public ResponseError ResponseError { get; internal set; }
		}

        /// <summary>
        /// Gibt alle fehlerrräche der Bearbeitungskette an
        /// </summary>
		public class ResponseError
		{

			/// <summary>
			/// Gets the Fehlergrund
			/// </summary>
			/// <value>
			/// The reason.
			/// </value>
			public ReasonEnum Reason { get; set; }

			/// <summary>
			/// Zugeordnete RequestId zur Response
			/// </summary>
			/// <value>
			/// The request identifier.
			/// </value>
			public string RequestId { get; internal set; }
			/// <summary>
			/// Zugeordnete RequestId zur ResponseId
			/// </summary>
			/// <value>
			/// The response identifier.
			/// </value>
			public string ResponseId { get; internal set; }
			/// <summary>
			/// Zusammengefasster ReportEnum
			/// </summary>
			/// <value>
			/// The report highest weight.
			/// </value>
			public ReportEnum ReportHighestWeight { get; internal set; }
			/// <summary>
			/// Enhält einzelne Fehlerschlüssel
			/// </summary>
			/// <value>
			/// The report flags.
			/// </value>
			public List<ResponseReportFlags> ReportFlags { get; internal set; }

		}
	}
}
