/*
 * Models the server's reply to a registration: the license check result, a nested program update
 * check, a master data update result, an error text and the time the server registered the client.
 * It also defines the enums these fields use.
 */
using System;
using System.Xml.Serialization;

namespace SOLRATIA.StammdatenServer
{
  [Serializable]
  public class StammdatenServerResponse
  {
    [XmlElement("RegistrierungsId")]
    public string RegistrierungsId { get; set; }

    [XmlElement("LizenzPruefung")]
    public LizenzPruefungsErgebnisEnum LizenzPruefung { get; set; }

    [XmlElement("ProgrammUpdatePruefung")]
    public ProgrammUpdatePruefung ProgrammUpdatePruefung { get; set; }

    [XmlElement("StammdatenUpdatePruefung")]
    public StammdatenUpdatePruefungsErgebnisEnum StammdatenUpdatePruefung { get; set; }

    [XmlElement("FehlerMeldung")]
    public string FehlerMeldung { get; set; }

    [XmlElement("RegistriertAufDemServerAm")]
    public DateTime? RegistriertAufDemServerAm { get; set; }
  }


  [Serializable]
  public class ProgrammUpdatePruefung
  {
    /// <summary>
    /// The properties of ProgrammUpdatePruefung are XML attributes, so they appear on the
    /// ProgrammUpdatePruefung element itself rather than as children.
    /// </summary>
    [XmlAttribute("Ergebnis")]
    public ProgrammUpdatePruefungsErgebnisEnum Ergebnis { get; set; }

    [XmlAttribute("UpdateTyp")]
    public UpdateTypEnum UpdateTyp { get; set; }

    [XmlAttribute("BenutzerMeldung")]
    public string BenutzerMeldung { get; set; }

    [XmlAttribute("LinkMeldung")]
    public string LinkMeldung { get; set; }
  }

  /// <summary>
  /// No member has an explicit number, so FehlerAufgetreten is 0. An unset LizenzPruefung holds
  /// that value, both in this response and in a new RegisterRequest. XmlSerializer writes enum
  /// member names, so renaming a member alters the XML.
  /// </summary>
  public enum LizenzPruefungsErgebnisEnum
  {
    FehlerAufgetreten,
    AnfrageUngueltig,
    Testversion,
    IdFehlt,
    LizenzGesperrt,
    LizenzNichtFreigeschaltet,
    LizenzFreigeschaltet,
    LizenzBereitsAufAnderemSystemInstalliert,
    LizenzUngueltig,
    SchnittstelleIstUngueltig,
    LizenzMussFreigeschaltetWerden
  }

  public enum ProgrammUpdatePruefungsErgebnisEnum
  {
    Unbekannt,
    UpdateVorhanden,
    KeinUpdateVorhanden
  }

  public enum StammdatenUpdatePruefungsErgebnisEnum
  {
    Unbekannt,
    UpdateVorhanden,
    KeinUpdateVorhanden
  }

  public enum UpdateTypEnum
  {
    Unbekannt,
    UpdateErforderlich,
    UpdateOptional
  }
}
