/*
 * XML-serializable registration data: a licence number, a standard-certificate flag and a
 * certification request; the flag has no XmlElement attribute, so XmlSerializer names its element
 * after the property.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.StammdatenServer
{
  [Serializable]
  public class ZertifikatsDatenRegistrierung
  {
    [XmlElement("LizenzNummer")]
    public string LizenzNummer { get; set; }

    public bool IstStandardZertifikat { get; set; }

    [XmlElement("ZertifizierungsAntrag")]
    public ZertifizierungsAntrag.ZertifizierungsAntrag ZertifizierungsAntrag { get; set; }
  }
}
