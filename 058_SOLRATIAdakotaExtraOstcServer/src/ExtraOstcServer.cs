/*
 * Supplies fixed strings that identify an encryption algorithm and the specification it follows,
 * maps each scenario type to its scenario URI, and builds request ids by appending a local
 * timestamp to a caller-given id; the methods share no state.
 */
using System;

namespace SOLRATIA.dakota.ExtraOstcServer
{
    public class ExtraOstcServer
    {
        public static readonly string EncryptionAlgorithmId = "http://www.extra-standard.de/transforms/encryption/";

        public static readonly string EncryptionAlgorithmusSpecifikationUrl = "http://www.gkv-datenaustausch.de";

        public static readonly string EncryptionAlgorithmusSpecifikationName = "Security-Schnittstelle fuer den Datenaustausch im Gesundheitswesen";

        public enum ScenarioType { RequestWithAcknowledgement, RequestWithResponse };

        /// <summary>
        /// Liefert die konkrete Szenariobezeichnung anhand des Szenariotyps
        /// </summary>
        public string GetScenario(ScenarioType scenarioType)
        {
            switch (scenarioType)
            {
                case ScenarioType.RequestWithAcknowledgement:
                    return "http://www.extra-standard.de/scenario/request-with-acknowledgement";
                case ScenarioType.RequestWithResponse:
                    return "http://www.extra-standard.de/scenario/request-with-response";
                default:
                    // Any value outside the two named members, such as an integer cast to
                    // ScenarioType, yields an empty string rather than an exception.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Liefert die konkrete RequestId 
        /// </summary>
        /// <param name="id">RequestId</param>
        public string GetRequestId(string id)
        {
            // The suffix is 21 digits, from the year through the seconds followed by seven
            // fractional-second digits of local time; a null id leaves the result starting with
            // the hyphen.
            return string.Format("{0}-{1:yyyyMMddHHmmssfffffff}", id, DateTime.Now);
        }
    }
}
