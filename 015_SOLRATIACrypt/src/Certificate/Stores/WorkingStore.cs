/*
 * Keeps the working set of private certificates in memory and parses each one's PKCS#12 container
 * once, keyed by serial. Initialize must run before the other members. After that, CheckPassword
 * verifies a caller's password, and GetWorkingSet picks an alias in the cached store and returns
 * its certificate and key. ComputePasswordHash writes the salted PBKDF2 format that
 * VerifyPasswordHash reads back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using SOLRATIA.Crypt.Exceptions;
using SOLRATIA.Crypt.Helper;
using SOLRATIA.Crypt.Interfaces;
using SOLRATIA.Crypt.Model;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;

namespace SOLRATIA.Crypt.Certificate.Stores
{
    internal class WorkingStore : IWorkingCertStore
    {
        private List<PrivateCertItem> _certificates;

        private readonly Dictionary<string, Pkcs12Store> _serialStore;

        public WorkingStore()
        {
            _certificates = new List<PrivateCertItem>();
            _serialStore = new Dictionary<string, Pkcs12Store>();
        }

        /// <summary>
        /// Creates a working set of certificates
        /// </summary>
        /// <param name="certificates"></param>
        public void Initialize(List<PrivateCertItem> certificates)
        {
            // Certificate requests are excluded from both the list and the parsed stores, so
            // PrivateCertCount counts only the rest.
            var certs = certificates.Where(x => !x.IsCertRequest).ToList();

            _certificates = certs;
            _serialStore.Clear();
            foreach (var cert in certs)
            {
                // Any exception from parsing propagates out of Initialize, by which point
                // _certificates is already replaced and the map only partly filled.
                var store = Load(cert.CertificateBytes, cert.Password);
                // With duplicate serials the first parsed store wins, while _certificates still
                // holds every duplicate.
                if (!_serialStore.ContainsKey(cert.Serial))
                {
                    _serialStore.Add(cert.Serial, store);
                }
            }
        }

        public int PrivateCertCount => _certificates?.Count ?? 0;

        public bool CheckPassword(string serial, SecureString password)
        {
            // Only the first item with a matching serial is checked, and an unknown serial simply
            // yields false.
            var cert = _certificates.FirstOrDefault(x => x.Serial == serial);
            if (cert == null) return false;

            var passwordString = SecureStringHelper.GetString(password);
            // A stored hash takes precedence, and the plain Password field is compared only when
            // no hash exists.
            if (cert.PasswordHash != null)
                return VerifyPasswordHash(cert.PasswordHash, passwordString);
            return cert.Password == passwordString;
        }

        /// <summary>
        /// Hashes a password using PBKDF2 with a random salt using BouncyCastle
        /// Returns: Base64(salt) + ":" + Base64(hash)
        /// </summary>
        internal static string ComputePasswordHash(string password)
        {
            // For example, 16 salt bytes become 24 Base64 characters and the 32-byte derived key
            // becomes 44, giving a 69-character string joined by a colon.
            var salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }

            // This is PBKDF2 with SHA-256 and 100000 iterations. VerifyPasswordHash must use the
            // same digest, iteration count and 256-bit length, or no hash will match.
            var pbkdf2 = new Pkcs5S2ParametersGenerator(new Sha256Digest());
            pbkdf2.Init(Encoding.UTF8.GetBytes(password), salt, 100000);
            var hash = ((KeyParameter)pbkdf2.GenerateDerivedParameters("AES", 256)).GetKey();

            return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(hash);
        }

        /// <summary>
        /// Verifies a password against a stored hash using BouncyCastle PBKDF2
        /// </summary>
        internal static bool VerifyPasswordHash(string storedHash, string password)
        {
            var parts = storedHash?.Split(':');
            // A null string, or one without exactly one colon, is rejected rather than thrown.
            if (parts == null || parts.Length != 2) return false;

            byte[] salt, hash;
            try
            {
                salt = Convert.FromBase64String(parts[0]);
                hash = Convert.FromBase64String(parts[1]);
            }
            catch
            {
                return false;
            }

            var pbkdf2 = new Pkcs5S2ParametersGenerator(new Sha256Digest());
            pbkdf2.Init(Encoding.UTF8.GetBytes(password), salt, 100000);
            var computedHash = ((KeyParameter)pbkdf2.GenerateDerivedParameters("AES", 256)).GetKey();

            // Constant-time comparison to prevent timing attacks
            return CryptographicEquals(hash, computedHash);
        }

        private static bool CryptographicEquals(byte[] a, byte[] b)
        {
            // Differing lengths return early. Otherwise every byte pair is XORed into diff, so the
            // loop always runs the full length and diff stays zero only if all bytes match.
            if (a.Length != b.Length) return false;
            int diff = 0;
            for (int i = 0; i < a.Length; i++)
                diff |= a[i] ^ b[i];
            return diff == 0;
        }

        public WorkingSet GetWorkingSet(string serial, string identifier = null)
        {
            if (!_serialStore.ContainsKey(serial)) throw new NoKeyFoundException(serial);

            var pkcsStore = _serialStore[serial];

            string alias = null;
            string notMatchedAlias = null;
            // Without an identifier the first alias is taken. With one, the last alias containing
            // it wins, because later matches overwrite alias. notMatchedAlias always ends as the
            // last alias enumerated.
            foreach (string al in pkcsStore.Aliases)
            {
                notMatchedAlias = al.ToString();
                if (identifier == null)
                {
                    alias = al.ToString();
                    break;
                }

                if (al.ToString().Contains(identifier)) alias = al.ToString();
            }

            // If no alias contained the identifier, the code falls back to the last alias in the
            // store.
            if (alias == null)
            {
                alias = notMatchedAlias;
            }

            // This is reached only when the store has no aliases at all.
            if (alias == null)
            {
                throw new NoKeyFoundException(serial);
            }

            return new WorkingSet {X509CertificateEntry = pkcsStore.GetCertificate(alias), AsymmetricKeyEntry = pkcsStore.GetKey(alias) };
        }

        #region internal

        private Pkcs12Store Load(byte[] certificate, string password)
        {
            var store = new Pkcs12StoreBuilder().Build();

            using (var fileStream = new MemoryStream(certificate))
            {
                var passwordArray = password?.ToCharArray();
                store.Load(fileStream, passwordArray);
            }

            return store;
        }

        #endregion
    }
}
