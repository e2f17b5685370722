using SOLRATIA.ExtraGenerator.Datentypen;

namespace Solratia.dakota
{
    /// <summary>
    /// eXTra Information
    /// </summary>
    public class ExtraInformation
    {
        /// <summary>
        /// eXTra-Server-Typ
        /// </summary>
        public DakotaConstant.Extra.ExtraServerType ExtraServer { get; set; } = default;

        #region Allgemeine Felder

        /// <summary>
        /// eXTra-Server-Url
        /// </summary>
        public string Url { get; set; } = default;

        /// <summary>
        /// eXTra-Verfahren
        /// </summary>
        public string Verfahren { get; set; } = default;

        /// <summary>
        /// eXTra-Request-ID
        /// </summary>
        public string RequestId { get; set; } = default;

        /// <summary>
        /// eXTra-Response-ID
        /// </summary>
        public string ResponseId { get; set; } = default;

        /// <summary>
        /// eXTra-Business-Prozess-ID
        /// </summary>
        public string BusinessProcessId { get; set; } = default;

        /// <summary>
        /// eXTra-eu-BP-Response-ID
        /// </summary>
        public string euBPResponseId { get; set; } = default;

        /// <summary>
        /// eXTra-Absender-ID
        /// </summary>
        public string AbsenderId { get; set; } = default;

        /// <summary>
        /// eXTra-Empfänger-ID
        /// </summary>
        public string EmpfaengerId { get; set; } = default;

        /// <summary>
        /// eXTra-Annahme-Bestätigung
        /// </summary>
        public bool AnnahmeBestaetigt { get; set; } = default;

        /// <summary>
        /// eXTra-Rückmeldungscode
        /// </summary>
        public string ReportCode { get; internal set; } = default;

        /// <summary>
        /// eXTra-Rückmeldungstext
        /// </summary>
        public string ReportText { get; internal set; } = default;
        #endregion

        #region Zusätzliche Felder

        /// <summary>
        /// eXTra-Transport-Rückmeldungscode
        /// </summary>
        public string TransportReportCode { get; set; } = default;

        /// <summary>
        /// eXTra-Transport-Rückmeldungstext
        /// </summary>
        public string TransportReportText { get; set; } = default;

        /// <summary>
        /// Header Procedure aus der Dakota-Dateianwendung ATRBL/0013
        /// und wird mit der KFZ_Kennung erweitert.
        /// </summary>
        public string TransportHeaderProcedure { get; set; } = default;

        /// <summary>
        /// Nachrichtennummer der DAV-NDD bei Eingangsdatei vom Server
        /// </summary>
        public string DateifolgeNummerDav { get; internal set; } = default;

        /// <summary>
        /// eXTra-RückmeldungsDaten
        /// Wurden auch Daten vom Unterprogramm zurückgeliefert(z.B.Jugendamt)?
        /// </summary>
        public ExtraData Response { get; set; } = null;

        #endregion
    }
}
