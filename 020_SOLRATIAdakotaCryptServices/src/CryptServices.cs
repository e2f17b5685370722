/*
 * Bundles an encryption service and a crypt helper into one read-only object, handing consumers
 * both through one dependency.
 */
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.NorneNia;

namespace SOLRATIA.dakota.CryptServices
{
    public class CryptServices
    {
        public CryptServices(IEncryption cryptService, CryptHelper cryptHelper)
        {
            // Fails fast on null, so neither property can be null.
            ArgumentNullException.ThrowIfNull(cryptService, nameof(cryptService));
            ArgumentNullException.ThrowIfNull(cryptHelper, nameof(cryptHelper));
            CryptService = cryptService;
            CryptHelper = cryptHelper;
        }

        public CryptHelper CryptHelper { get; }

        public IEncryption CryptService { get; }
    }
}
