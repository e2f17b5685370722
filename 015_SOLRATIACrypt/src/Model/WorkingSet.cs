using Org.BouncyCastle.Pkcs;

namespace SOLRATIA.Crypt.Model
{
    /// <summary>
    /// Zertifikat und privater Schlüssel eines geladenen PKCS#12-Containers aus dem WorkingStore
    /// </summary>
    internal class WorkingSet
    {
        public X509CertificateEntry X509CertificateEntry { get; set; }
        public AsymmetricKeyEntry AsymmetricKeyEntry { get; set; }
    }
}
