using System;
using System.Xml.Serialization;

namespace Solratia.StammdatenServer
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

    /// <summary>
    /// Result of the program update check. All four members are written as XML attributes on one
    /// element, so each must stay a simple type that XmlSerializer can render as an attribute.
    /// </summary>
    [Serializable]
    public class ProgrammUpdatePruefung
    {
        /// <summary>
        /// Serialized as the enum member name, not its number; renaming a member of
        /// ProgramUpdateValidationResult breaks reading files written earlier.
        /// </summary>
        [XmlAttribute("Ergebnis")]
        public ProgramUpdateValidationResult Ergebnis { get; set; }

        /// <summary>
        /// Also written by member name; when the attribute is missing on read, the property keeps
        /// the enum default Unbekannt.
        /// </summary>
        [XmlAttribute("UpdateTyp")]
        public UpdateKind UpdateTyp { get; set; }

        /// <summary>
        /// A null string is left out as an attribute, so a null here reads back as null.
        /// </summary>
        [XmlAttribute("BenutzerMeldung")]
        public string BenutzerMeldung { get; set; }

        /// <summary>
        /// Written the same way as BenutzerMeldung; a null value is omitted from the element.
        /// </summary>
        [XmlAttribute("LinkMeldung")]
        public string LinkMeldung { get; set; }
    }
}
