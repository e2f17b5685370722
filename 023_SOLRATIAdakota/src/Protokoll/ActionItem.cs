using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Konstanten;
using System;

namespace SOLRATIA.dakota.Protokoll
{
    /// <summary>
    /// Plain data record of one step for a transferred file, holding no logic of its own. All
    /// string properties start as string.Empty, so a step that does not use a field leaves it empty
    /// rather than null. Readers can test these fields with string.IsNullOrEmpty or a simple empty
    /// check.
    /// </summary>
    public class ActionItem
    {
        /// <summary>
        /// Aktion die von DAKOTA durchgeführt wurde
        /// </summary>
        public DakotaConstant.ActionType Aktion { get; set; }

        /// <summary>
        /// Zeitpunkt an dem die Aktion durchgeführt wurde.
        /// </summary>
        public DateTime? Zeitpunkt { get; set; }

        /// <summary>
        /// Information worüber die Aktion durchgeführt wurde.
        /// Z.B die verwendete Email-Adresse,verwendeter Linux-Server oder... 
        /// </summary>
        public string Information { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to false, so a record is counted as failed until the code that runs the step
        /// sets it to true. Zeitpunkt is the only nullable field here. It stays null when no time
        /// was recorded. The two enum properties below fall back to their zero value when they are
        /// never assigned, and that value may not match the transfer that was actually used.
        /// </summary>
        public bool AktionErfolgreichAusgefuehrt { get; set; }

        /// <summary>
        /// Der Email-Empfaenger der Benachrichtigungsemail.
        /// </summary>
        public string EmpfaengerEmailAdresse { get; set; } = string.Empty;

        /// <summary>
        /// Bei Ausgang nach Verzeichnis: der Verzeichnispfad
        /// </summary>
        public string VerzeichnisBeiVerzeichnisAusgabe { get; set; } = string.Empty;

        /// <summary>
        ///  Wird URL gesetzt muss diese nicht mehr bei XFA-Transfer oder Hermes-Transfer angepasst werden.
        /// </summary>
        public string Url { get; set; } = string.Empty;

        /// <summary>
        /// Bei HTTP-Transfer: die Request-Id
        /// </summary>
        public string RequestId { get; set; } = string.Empty;

        /// <summary>
        /// Bei HTTP-Transfer: die Response-Id
        /// </summary>
        public string ResponseId { get; set; } = string.Empty;

        /// <summary>
        /// Bei HTTP-Transfer: die BusinessProcessId
        /// </summary>
        public string BusinessProcessId { get; set; } = string.Empty;

        /// <summary>
        /// Der Returncode der Anwendung
        /// </summary>
        public string ReportCode { get; set; } = string.Empty;

        /// <summary>
        /// Report-Text der Anwendung
        /// </summary>
        public string ReportText { get; set; } = string.Empty;

        /// <summary>
        /// Der Artbeitschrittname des Eigangstransportes. Z.B FEA_GETCAS
        /// </summary>
        public string TransportReportCode { get; set; } = string.Empty;

        /// <summary>
        ///  Der Prozess des Eigangstransportes. Z.B FEA
        /// </summary>
        public string TransportReportText { get; set; } = string.Empty;

        /// <summary>
        /// Der aufgerufene XFA-Prozess.
        /// </summary>
        public string TransportHeaderProcedure { get; set; } = string.Empty;

        /// <summary>
        /// Der Name der Datei die von/zu DAKOTA transferiert wurde.
        /// </summary>
        public string Dateiname { get; set; } = string.Empty;

        /// <summary>
        /// Der DAG-Prozessnummer der Datei die von/zu DAKOTA transferiert wurde.
        /// </summary>
        public string DateifolgeNummerAg { get; set; } = string.Empty;

        /// <summary>
        /// Der DAV-Prozessnummer der Datei die von/zu DAKOTA transferiert wurde.
        /// </summary>
        public string DateifolgeNummerDav { get; set; } = string.Empty;

        /// <summary>
        /// Die Auftragsnummer der Datei die von/zu DAKOTA transferiert wurde.
        /// </summary>
        public string AuftragsNr { get; set; } = string.Empty;

        /// <summary>
        /// Der Name der Archivdatei. Existiert nur, wenn archiviert wird.
        /// </summary>
        public string ArchivDatei { get; set; } = string.Empty;

        /// <summary>
        /// Bei Transfer nach Verzecihnis: die Übertragungsmethode
        /// </summary>
        public TransmissionType UebertragungsArt { get; set; }

        /// <summary>
        /// Der verwendete Linux-Extraserver.
        /// </summary>
        public DakotaConstant.Extra.ExtraServerType ExtraServer { get; set; }
    }
}
