/*
 * Pairs an encryption type with a trust center name, both fixed at construction; only the
 * certification-request flag can change afterwards.
 */
using SOLRATIA.dakota.Datentypen.Enumeration;

namespace SOLRATIA.dakota.Stammdaten;

public class TrustCenterEintrag(EncryptionType verschluesselungsart, string trustCenterName)
{
    public EncryptionType Verschluesselungsart { get; } = verschluesselungsart;

    public string TrustCenterName { get; } = trustCenterName;

    public bool TrustCenterNameFuerZertifizierungAntrag { get; set; }
}
