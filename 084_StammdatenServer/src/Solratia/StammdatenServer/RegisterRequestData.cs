/*
 * Defines the data a client sends when it registers a license: the request itself, its hardware
 * and operating system details, certificate entries, a list of assemblies with name, version and
 * hash, an error holder and a request result enum. All of these are plain property bags shaped for
 * XmlSerializer. The XmlElement, XmlArray and XmlAttribute names fix the XML layout, not the C#
 * property names. A property can therefore be renamed in code without effect on the wire, but
 * changing an attribute name changes the XML a receiver must read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SOLRATIA.dakota;

namespace SOLRATIA.StammdatenServer
{
  [Serializable]
  public class RegisterRequest
  {
    [XmlElement("RegistrierungsId")]
    public string RegistrierungsId { get; set; }

    [XmlElement("Lizenznummer")]
    public string Lizenznummer { get; set; }

    [XmlElement("LizenzPruefung")]
    public LizenzPruefungsErgebnisEnum LizenzPruefung { get; set; }

    [XmlElement("LizenznummerVorgaenger")]
    public string LizenznummerVorgaenger { get; set; }

    [XmlElement("Lizenzdaten")]
    public ZertifizierungsAntrag Lizenzdaten { get; set; }

    /// <summary>
    /// XmlArray with XmlArrayItem produces a Zertifikate wrapper element holding one Zertifikat
    /// element per list entry. Assemblies and HardwareInformationen below follow the same pattern,
    /// and so does MacIds inside HardwareInformation.
    /// </summary>
    [XmlArray("Zertifikate"), XmlArrayItem("Zertifikat")]
    public List<ZertifikatsDatenRegistrierung> Zertifikate { get; set; }

    [XmlArray("Assemblies"), XmlArrayItem("Assembly")]
    public List<MeinAssembly> Assemblies { get; set; }

    [XmlArray("HardwareInformationen"), XmlArrayItem("HardwareInformation")]
    public List<HardwareInformation> HardwareInformationen { get; set; }

    [XmlElement("RegistriertAm")]
    public DateTime? RegistriertAm { get; set; }

    [XmlElement("RegistrierDatenGeaendert")]
    public bool RegistrierDatenGeaendert { get; set; }

    [XmlElement("StammdatenVersion")]
    public string StammdatenVersion { get; set; }

    [XmlElement("FreiFeld")]
    public string FreiFeld { get; set; }

    [XmlElement("Historisiert")]
    public bool Historisiert { get; set; }

    /// <summary>
    /// Plain int and bool properties are always written because this class has no Specified or
    /// ShouldSerialize members. A zero count or a false flag still appears as an element.
    /// </summary>
    [XmlElement("FehlgeschlageneRegistrierVersuche")]
    public int FehlgeschlageneRegistrierVersuche { get; set; }
  }

  [Serializable]
  public class HardwareInformation
  {
    [XmlElement("MotherBoardId")]
    public string MotherBoardId { get; set; }

    [XmlElement("ProductKeyId")]
    public string ProductKeyId { get; set; }

    [XmlElement("BenutzerSid")]
    public string BenutzerSid { get; set; }

    [XmlElement("BenutzerName")]
    public string BenutzerName { get; set; }

    [XmlElement("InstallDate")]
    public string InstallDate { get; set; }

    [XmlArray("MacIds"), XmlArrayItem("MacId")]
    public List<string> MacIds { get; set; }

    [XmlElement("BetriebsSystem")]
    public BetriebsSystem BetriebsSystem { get; set; }

    [XmlElement("SystemPlatteId")]
    public string SystemPlatteId { get; set; }

    [XmlElement("ComputerSystemProductUuid")]
    public string ComputerSystemProductUuid { get; set; }

    /// <summary>
    /// Hinweis: Wird nicht übertragen!
    /// </summary>
    [XmlIgnore]
    public int GesperrtHwKomp { get; set; }

    /// <summary>
    /// Hinweis: Wird nicht übertragen!
    /// </summary>
    [XmlIgnore]
    public DateTime? Zeitstempel { get; set; }
  }

  [Serializable]
  public class BetriebsSystem
  {
    [XmlElement("Bezeichnung")]
    public string Bezeichnung { get; set; }

    [XmlElement("Architektur")]
    public string Architektur { get; set; }

    [XmlElement("Version")]
    public string Version { get; set; }

    [XmlElement("ServicePack")]
    public string ServicePack { get; set; }
  }

  [Serializable]
  public class ZertifikatsDatenRegistrierung
  {
    [XmlElement("LizenzNummer")]
    public string LizenzNummer { get; set; }

    /// <summary>
    /// This property has no XML attribute but is still serialized, under an element named after the
    /// property itself. Renaming it does change the XML, unlike its neighbours.
    /// </summary>
    public bool IstStandardZertifikat { get; set; }

    [XmlElement("ZertifizierungsAntrag")]
    public ZertifizierungsAntrag ZertifizierungsAntrag { get; set; }
  }

  [Serializable]
  public class MeinAssembly
  {
    /// <summary>
    /// All three values are written as XML attributes on each Assembly element, not as child
    /// elements.
    /// </summary>
    [XmlAttribute("Name")]
    public string Name { get; set; }

    [XmlAttribute("Version")]
    public string Version { get; set; }

    [XmlAttribute("Hash")]
    public string Hash { get; set; }
  }

  [Serializable]
  public class RegisterRequestFehler
  {
    [XmlElement("Fehlermeldung")]
    public string Fehlermeldung { get; set; }
  }

  /// <summary>
  /// None of the members has an explicit number, so Unbekannt is 0 and is the value of any unset
  /// field of this type.
  /// </summary>
  public enum AnfrageErgebnisEnum
  {
    Unbekannt,
    Ok,
    FehlerAufgetreten,
    ParameterUngueltig,
    UebertragungFehlgeschlagen,
    Offline,
    ServerAntwortetNichtAufDieseAnfrage,    
    WartungsArbeiten,
    VerbindungNichtNotwendig
  }
}
