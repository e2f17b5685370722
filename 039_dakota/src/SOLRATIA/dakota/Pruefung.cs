using System.Net.Mail;
using System.Xml.Serialization;

using Solratia.dakota.VerschlWort;

namespace Solratia.dakota
{
  /// <summary>
  /// Serialisierung des Pruefergebnisses eines Datenfelds.
  /// </summary>
  public enum PruefFeldFirmaEnum
  {
    /// <summary>
    /// Datenfeld unbekannt
    /// </summary>
    Unbekannt,

    /// <summary>
    /// "Institution"
    /// </summary>
    Institution,

    /// <summary>
    /// "Strasse"
    /// </summary>
    Strasse,

    /// <summary>
    /// "HausNummer"
    /// </summary>
    HausNummer,

    /// <summary>
    /// "Land"
    /// </summary>
    Land,

    /// <summary>
    /// "Postleitzahl"
    /// </summary>
    Postleitzahl,

    /// <summary>
    /// "Ort"
    /// </summary>
    Ort,

    /// <summary>
    /// "Telefon"
    /// </summary>
    Telefon,

    /// <summary>
    /// "Telefax"
    /// </summary>
    Telefax,
  } ;

  /// <summary>
  /// Serialisierung des Pruefergebnisses eines Datenfelds.
  /// </summary>
  public enum PruefFeldAnsprechPartnerEnum
  {
    /// <summary>
    /// Datenfeld unbekannt
    /// </summary>
    Unbekannt,

    /// <summary>
    /// "AnredeAnspechptpartner"
    /// </summary>
    AnredeAnsprechPartner,

    /// <summary>
    /// "VornameAnsprechpartner"
    /// </summary>
    VornameAnsprechPartner,

    /// <summary>
    /// "NachnameAnsprechpartner"
    /// </summary>
    NachnameAnsprechPartner,

    /// <summary>
    /// "EmailAdresse"
    /// </summary>
    EmailAdresse,
  } ;
}
