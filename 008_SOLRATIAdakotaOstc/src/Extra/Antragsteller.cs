using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

/// <summary>
/// Properties have no initializers, so unset strings stay null and XmlSerializer leaves out those
/// elements. The Länderkennzeichen element name keeps its umlaut.
/// </summary>
[Serializable]
public class Antragsteller
{
  #region Properties

  /// <summary>
  /// Antragsteller, nur numerisch
  /// </summary>
  [XmlElement("IK_BN")]
  public string Id { get; set; }

  /// <summary>
  /// Name des Unternehmens
  /// </summary>
  [XmlElement("Firma")]
  public string Firma { get; set; }

  /// <summary>
  /// Vorname
  /// </summary>
  [XmlElement("Vorname")]
  public string Vorname { get; set; }

  /// <summary>
  /// Nachname
  /// </summary>
  [XmlElement("Nachname")]
  public string Nachname { get; set; }

  /// <summary>
  /// Straße
  /// </summary>
  [XmlElement("Strasse")]
  public string Strasse { get; set; }

  /// <summary>
  /// Hausnummer
  /// </summary>
  [XmlElement("Hausnummer")]
  public string Hausnummer { get; set; }

  /// <summary>
  /// Landeskennzeichen
  /// </summary>
  [XmlElement("Länderkennzeichen")]
  public string Laenderkennzeichen { get; set; }

  /// <summary>
  /// Postleitzahl
  /// </summary>
  [XmlElement("PLZ")]
  public string Postleitzahl { get; set; }

  /// <summary>
  /// Ort
  /// </summary>
  [XmlElement("Ort")]
  public string Ort { get; set; }

  /// <summary>
  /// Kontaktperson : Telefonanschluss
  /// </summary>
  [XmlElement("Telefon")]
  public string Telefon { get; set; }
  
  /// <summary>
  /// Kontaktperson : E-Mail-Adresse
  /// </summary>
  [XmlElement("Email")]
  public string Email { get; set; }

  #endregion Properties
}
