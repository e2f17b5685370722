/*
 * Holds the data read from one certificate block. CryptHelper.GetCertificateDetails sets the id,
 * serial number, institution, contact, raw block, validity dates and root flag. It leaves
 * Signaturalgorithmus, CertificateStatus and KeyBitLength at their defaults.
 */
using SOLRATIA.dakota.Datentypen.Enumeration;

namespace SOLRATIA.dakota.Crypt;

public class ZertifikatsDetails
{
  public string Id { get; set; } = String.Empty;

  public string SerienNummer { get; set; } = String.Empty;

  public string Institution { get; set; } = String.Empty;

  public string Ansprechpartner { get; set; } = String.Empty;

  public string CertificateData { get; set; } = String.Empty;

  public DateTime? GueltigVon { get; set; } = null;

  public DateTime? GueltigBis { get; set; } = null;

  public SignatureAlgorithm Signaturalgorithmus { get; set; } = SignatureAlgorithm.Unbekannt;

  public CertificateStatus CertificateStatus { get; set; } = CertificateStatus.Unbekannt;

  public int KeyBitLength { get; set; } = 0;

  public bool IsRootCertificate { get; set; } = false;
}
