/*
 * Contract for the in-memory certificate working set: load it once, then count entries, check
 * passwords and fetch key material by serial.
 */
using System.Collections.Generic;
using System.Security;
using SOLRATIA.Crypt.Model;

namespace SOLRATIA.Crypt.Interfaces
{
    internal interface IWorkingCertStore
    {
        int PrivateCertCount { get; }

        void Initialize(List<PrivateCertItem> certificates);

        bool CheckPassword(string serial, SecureString password);

        WorkingSet GetWorkingSet(string serial, string identifier = null);
    }
}
