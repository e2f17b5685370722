using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// Fehlergrund
        /// </summary>
        public enum ReasonEnum
        {
            /// <summary>
            /// Unbekannter Fehler
            /// </summary>
            UnbekannterFehler = 0,
            /// <summary>
            /// Dienst ist temporär nicht verfügbar
            /// </summary>
            DienstIstTemporaerNichtVerfuegbar = 1,
            /// <summary>
            /// Dienst ist permanent nicht verfügbar
            /// </summary>
            DienstIstNichtVerfuegbar = 2,
            /// <summary>
            /// Dienst meldet eine interne Fehlerbedingung
            /// </summary>
            DienstFehler = 3,
            /// <summary>
            /// Anfrage ist formal falsch
            /// </summary>
            UngueltigeAnfrage = 4,
            /// <summary>
            /// Dienst meldet einen allgemeinen Fehler
            /// </summary>
            UnspezifischerFehler = 5
        }

        /// <summary>
        /// Private enum; GetScenario translates each value into the scenario URI of the
        /// RequestDetails. Adding a value without a case there yields an empty scenario.
        /// </summary>
        private enum ScenarioEnum
        {
            /// <summary>
            /// Used by receipt requests and report file requests.
            /// </summary>
            RequestWithAcknowledgement,
            /// <summary>
            /// Used only by the status query request.
            /// </summary>
            RequestWithResponse
        }
    }
}
