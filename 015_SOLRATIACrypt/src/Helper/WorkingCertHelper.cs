/*
 * Reloads the private certificates from the configured private store and logs each one. It then
 * initialises the global working store with them and returns how many were loaded.
 */
using SOLRATIA.Crypt.Log;
using SOLRATIA.Crypt.Model;

namespace SOLRATIA.Crypt.Helper
{
    internal class WorkingCertHelper
    {
        internal static int UpdateWorkingStore()
        {
            var certs = Globals.PrivateCertStore.LoadCertificates();
            foreach(var priv in certs)
            {
                Logger.Debug($"Privater Schlüssel geladen - Serial: {priv.Serial}, Identifier: {priv.Identifier}, Alg: {priv.Algorithm}, Schlüssellänge: {priv.KeyLength}");
            }

            Globals.WorkingStore.Initialize(certs);
            return certs.Count;
        }
    }
}
