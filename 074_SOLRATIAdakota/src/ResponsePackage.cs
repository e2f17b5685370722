using System.Collections.Generic;
using SOLRATIA.dakota.Crypt;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// Internes Reponse-Package
        /// </summary>
		public class ResponsePackage
		{
			/// <summary>
			/// Packagenummer
			/// </summary>
			/// <value>
			/// The package nummer.
			/// </value>
			public int PackageNummer { get; set; }

			/// <summary>
			/// Zugeordnete RequestId zur Package-Response
			/// </summary>
			/// <value>
			/// The request identifier.
			/// </value>
			public string RequestId { get; internal set; }

			/// <summary>
			/// Zugeordnete ResponseId zur Package-Response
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
			/// Ergebnisfile
			/// </summary>
			/// <value>
			/// The base64 character sequence.
			/// </value>
			public string Base64CharSequence { get; internal set; }
			/// <summary>
			/// Gets the datei name.
			/// </summary>
			/// <value>
			/// The datei name.
			/// </value>
			public string DateiName { get; internal set; }
			/// <summary>
			/// Gets the dateifolge nummer.
			/// </summary>
			/// <value>
			/// The dateifolge nummer.
			/// </value>
			public string DateifolgeNummer { get; internal set; }
			/// <summary>
			/// Gets the verschluesselungsverfahren.
			/// </summary>
			/// <value>
			/// The verschluesselungsverfahren.
			/// </value>
			public VerschluesselungsverfahrenEnum Verschluesselungsverfahren { get; internal set; }
			/// <summary>
			/// Gets the kompressionsverfahren.
			/// </summary>
			/// <value>
			/// The kompressionsverfahren.
			/// </value>
			public Konstanten.Kompressionsverfahren Kompressionsverfahren { get; internal set; }
		}
	}
}
