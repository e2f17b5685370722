using System;
using System.Collections.Generic;
using SOLRATIA.Crypt.Model;

namespace SOLRATIA.Crypt.Interfaces
{
    /// <summary>
    /// PrivateCertStore Interface
    /// 
    /// Contains all certificates the certStore knows (Private and Public)
    /// </summary>
    public interface IPrivateCertStore
    {
        void Initialize();

        List<PrivateCertItem> LoadCertificates();

        void AddCertificate(PrivateCertItem certificate);

        /// <summary>
        /// Serial is the key for adding, replacing and removing entries.
        /// </summary>
        void RemoveCertificate(string serial);

        void Clear();

        event EventHandler CertificatesChanged;
    }
}
