using System;

namespace Solratia.dakota {

    /// <summary>Factory class to return encryption instances.</summary>
    public static class CryptFactory {

        /// <summary>Return the requested encryption instance.</summary>
        /// <param name="api">Encryption API desired.</param>
        public static ICryptCore GetCrpytApi(Crypt.EncryptionApi api) {
            if (api == Crypt.EncryptionApi.CryptasHealth50) {
                // Each call returns a new instance.
                return new CryptasHealth50();
            }
            else {
                // Any other value, even an undefined enum cast, throws with the rejected value
                // attached.
                throw new ArgumentOutOfRangeException("api", api, null);
            }
        }
    }
}
