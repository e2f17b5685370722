using System.Collections.Generic;

namespace SOLRATIA.Crypt.Interfaces
{
    /// <summary>
    /// PublicCertStore Interface
    /// 
    /// Contains all known public certificates 
    /// </summary>
    public interface IPublicCertStore
    {
        string CertStoreName { get; }

        /// <summary>
        /// Returns raw certificate bytes; one identifier can match several certificates.
        /// </summary>
        List<byte[]> GetCertificatesByIdentifier(string identifier);

        byte[] GetCertificateBySerial(string serial);
    }
}
