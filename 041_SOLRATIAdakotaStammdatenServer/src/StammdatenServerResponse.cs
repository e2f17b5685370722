using System.Xml.Serialization;

namespace SOLRATIA.dakota.StammdatenServer
{
    /// <summary>
    /// Enthält die Antwortdaten vom StammdatenServer.exe.
    /// </summary>
    [Serializable]
    public class StammdatenServerResponse
    {
        /// <summary>
        /// "Id" der Registrierung.
        /// </summary>
        [XmlElement("RegistrierungsId")]
        public string RegistrierungsId { get; set; }

        /// <summary>
        /// Ergebnis der Lizenzierung.
        /// </summary>
        [XmlElement("LizenzPruefung")]
        public LicenceValidationResult LizenzPruefung { get; set; }

        /// <summary>
        /// Ergebnis der Programmupdate-Prüfung.
        /// </summary>
        [XmlElement("ProgrammUpdatePruefung")]
        public ProgrammUpdatePruefung ProgrammUpdatePruefung { get; set; }

        /// <summary>
        /// Ergebnis der Stammdatenupdate-Prüfung.
        /// </summary>
        [XmlElement("StammdatenUpdatePruefung")]
        public UpdateResult UpdatePruefung { get; set; }

        /// <summary>
        /// Ggf. auftgetretene Fehlermeldung.
        /// </summary>
        [XmlElement("FehlerMeldung")]
        public string FehlerMeldung { get; set; }

        /// <summary>
        /// Zeitpunkt der endgültigen Registrierung auf dem Server.
        /// </summary>
        [XmlElement("RegistriertAufDemServerAm")]
        public DateTime? RegistriertAufDemServerAm { get; set; }
    }
}
