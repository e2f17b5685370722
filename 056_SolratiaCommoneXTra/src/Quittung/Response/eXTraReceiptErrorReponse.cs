namespace Solratia.Common.eXTra.Quittung.Response
{
    using System;
    using Solratia.Common.eXTra.Quittung.Request;

    /// <summary>
    /// Repräsentiert einen eXTra Fehler enthalten im Element 'ExtraFlag'
    /// </summary>
    [Serializable]
    public class eXTraReceiptErrorReponse
    {
        /// <summary>
        /// Zur Abgrenzung Applikations-/technischer Fehler.
        /// </summary>
        public bool IsTechnicalError { get; set; }

        /// <summary>Angabe der Version des Schema (Pattern = [0-9]{2}</summary>
        public string Version { get; set; }

        /// <summary>
        /// Der Fehlercode 
        /// </summary>
        public string Code
        {
            get
            {
                // A null or empty flag array yields an empty string rather than null. Only the
                // first flag's code is exposed; any further flags are reachable only through
                // ReportFlags.
                if (this.ReportFlags == null || this.ReportFlags.Length < 1)
                {
                    return string.Empty;
                }
                return this.ReportFlags[0].Code;
            }
        }

        /// <summary>
        /// Der Grund des Fehlers
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// Der Absender des/der Pakete
        /// </summary>
        public eXTraSender Sender { get; set; }

        /// <summary>
        /// Der Empfänger des/der Pakete
        /// </summary>
        public eXTraReceiver Receiver { get; set; }

        /// <summary>
        /// Durch den Anfrager vergebene Anfrageid. RequestId der empfangenen Anfrage wird zurückgeliefert, falls vorhanden.
        /// </summary>
        public string RequestId { get; set; }

        /// <summary>
        /// Vom Server vergebene Antwortid.
        /// </summary>
        public string ResponseId { get; set; }

        /// <summary>
        /// Antwortmeldung Zeitpunkt. Pattern = [0-9]{8}-[0-9]{2}:[0-9]{2}:[0-9]{2}:[0-9]{3}. Format: JJJJMMTT-HH:mm:ss:fff
        /// </summary>
        public string TimeStamp { get; set; }

        /// <summary>
        /// Die gemeldeten Fehler
        /// </summary>
        public eXTraReportFlag[] ReportFlags { get; set; }
    }
}
