using System;
using System.Runtime.Serialization;

namespace SOLRATIA.Crypt.Model
{
    /// <summary>
    /// Eintrag des privaten Schlüsselspeichers: eigenes Zertifikat (bzw. Zertifikatsantrag) mit
    /// PKCS#12-Container in CertificateBytes, der mit Password geschützt ist.
    /// [Serializable] für den BinaryFormatter (LocalFolderEncryptedStore), [DataContract] für den
    /// DataContractSerializer (LocalCertStore).
    /// </summary>
    [Serializable]
    [DataContract]
    public class PrivateCertItem
    {
        [DataMember] public string Identifier { get; set; }
        [DataMember] public IdentifierTypes IdentifierType { get; set; }

        [DataMember] public string Organisation { get; set; }
        [DataMember] public string ResponsiblePerson { get; set; }
        [DataMember] public string TrustCenter { get; set; }
        [DataMember] public string Serial { get; set; }

        [DataMember] public DateTime ValidFrom { get; set; }
        [DataMember] public DateTime ValidUntil { get; set; }

        [DataMember] public string Algorithm { get; set; }
        [DataMember] public int KeyLength { get; set; }

        public bool IsValidNow => ValidFrom <= DateTime.Now && DateTime.Now <= ValidUntil;

        /// <summary>
        /// PKCS#12-Container (Zertifikat mit privatem Schlüssel)
        /// </summary>
        [DataMember] public byte[] CertificateBytes { get; set; }

        /// <summary>
        /// Passwort des PKCS#12-Containers
        /// </summary>
        [DataMember] public string Password { get; set; }

        /// <summary>
        /// PBKDF2-Hash des Benutzerpassworts (siehe WorkingStore.ComputePasswordHash), null wenn
        /// Password noch das Benutzerpasswort ist
        /// </summary>
        [DataMember] public string PasswordHash { get; set; }

        [DataMember] public bool PrivateKeyAvailable { get; set; }
        [DataMember] public bool IsCertRequest { get; set; }
    }
}
