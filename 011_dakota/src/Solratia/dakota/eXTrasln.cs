using System;
using System.Collections.Generic;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Stellt einen von SOLRATIA geforderten Response dar
    /// 
    /// </summary>
    [Serializable()]
    public class eXTraResponse
    {
        /// <summary>
        /// Definiert das statische Ergebnis der übermittelten Response
        /// </summary>
        public Konstanten.eXTra.ResponseTyp ResponseErgebnis { get; set; }

        /// <summary>
        /// Identifier von Request
        /// </summary>
        public string RequestId { get; set; }

        /// <summary>
        /// Identifier  der Response
        /// </summary>
        public string ResponseId { get; set; }

        /// <summary>
        /// Identifier des Absenders
        /// </summary>
        public string AbsenderId { get; set; }

        /// <summary>
        /// Name Absender
        /// </summary>
        public string AbsenderName { private get; set; }

        /// <summary>
        /// Identifier des Empfängers
        /// </summary>
        public string EmpfaengerId { get; set; }

        /// <summary>
        /// Name Empfaenger
        /// </summary>
        public string EmpfaengerName { private get; set; }

        /// <summary>
        /// Highest weight
        /// </summary>
        public Konstanten.eXTra.ReportTyp ReportHighestWeight { private get; set; }

        /// <summary>
        /// Liste der analysierten Flags
        /// </summary>
        public List<ReportFlags> ReportFlags { get; set; }

        /// <summary>
        /// Liste der enthaltenen Packages
        /// </summary>
        public List<Package> Packages { get; set; }

        /// <summary>
        /// Der zum Fehler gehörige Reason
        /// </summary>
        public Konstanten.eXTra.FehlerReasons Reason { get; set; }

        /// <summary>
        /// Der dem euBP entsprechende 
        /// List of Transformed Data
        /// </summary>
        public string euBPTransformedData { get; set; }

        /// <summary>
        /// euBP Test Indicator entsprechend SOLRATIA 3.3 
        /// string(1)
        /// T-Test
        /// L-Live
        /// </summary>
        public string euBPTestIndicator { get; set; }

        /// <summary>
        /// This type has to be serializable as well, or serializing the whole response fails at run
        /// time.
        /// </summary>
        public eXTraeuBP.PlugIns euBPTransportPlugIns { get; set; }
    }

    /// <summary>
    /// Serializable because it sits in the flag lists of both the response and each package.
    /// </summary>
    [Serializable()]
    public class ReportFlags
    {
        /// <summary>
        /// Severity of this single flag, drawn from the same report type used for the highest
        /// weight.
        /// </summary>
        public Konstanten.eXTra.ReportTyp Weight { get; set; }   
        /// <summary>
        /// Gibt den Statuscode, der zu diesem Flag gehört
        /// Nach außen das FLAG
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Gibt den Text der zum Flag gehört. Der Text wird in der GUI angezeigt
        /// </summary>
        public string Text { get; set; }


    }

    /// <summary>
    /// Lists are not created by the class; ReportFlags stays null until a caller assigns one, so
    /// readers must handle null. Renaming a property changes its stored field name and can stop
    /// older serialized packages from loading.
    /// </summary>
    [System.Serializable()]
    public class Package
    {
        /// <summary>
        /// Defaults to 0 when never set, so 0 cannot be told apart from an unset number.
        /// </summary>
        public int PackageNummer { get; set; }

        /// <summary>
        /// Running Trace Identifier
        /// </summary>
        public string RequestId { get; set; }

        /// <summary>
        /// Running Trace Identifier Response
        /// </summary>
        public string ResponseId { get; set; }

        /// <summary>
        /// Identifier des Absenders
        /// </summary>
        public string AbsenderId { get; set; }

        /// <summary>
        /// Identifier des Empfängers
        /// </summary>
        public string EmpfaengerId { get; set; }

        /// <summary>
        /// Only the setter is public, so outside code can assign the recipient name but cannot read
        /// it back from a package.
        /// </summary>
        public string EmpfaengerName { private get; set; }


        /// <summary>
        /// As with the name above, the highest weight can only be assigned from outside and read
        /// only inside this class.
        /// </summary>
        public Konstanten.eXTra.ReportTyp ReportHighestWeight { private get; set; }

        /// <summary>
        /// Liste der eingegangen Flags
        /// </summary>
        public List<ReportFlags> ReportFlags { get; set; }

        /// <summary>
        /// Base64 Sequence of Data
        /// </summary>
        public string Base64CharSequence { get; set; }

        /// <summary>
        /// Datename
        /// </summary>
        public string DateiName { get; set; }

        /// <summary>
        /// Held as a string rather than a number, so no numeric range or format is enforced on the
        /// sequence number here.
        /// </summary>
        public string DateifolgeNummer { get; set; }

        /// <summary>
        /// Verschlüsselungsverfahren
        /// </summary>
        public Crypt.VerschluesselungsverfahrenEnum Verschluesselungsverfahren { get; set; }

        /// <summary>
        /// Kompressionsverfahren
        /// </summary>
        public Konstanten.Kompressionsverfahren Kompressionsverfahren { private get; set; }

        /// <summary>
        /// Determine if Rückmeldedatei
        /// </summary>
        public bool IstRueckmeldeDatei { get; set; }

        /// <summary>
        /// Is a technical found
        /// </summary>
        public bool IstTechnischerFehler { get; set; }

        /// <summary>
        /// Empfangener/übermittelter Datentyp
        /// </summary>
        public string DataType { get; set; }
    }


}
