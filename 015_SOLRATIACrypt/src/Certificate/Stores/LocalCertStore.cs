/*
 * Keeps a list of private certificate items in one encrypted file inside a given directory and
 * serves the load, add, remove and clear calls of IPrivateCertStore. Every read goes through
 * LoadFile, which checks the four-byte header to pick the AES-GCM reader or the older AES-CBC
 * reader. Every write goes through SaveFile, which backs up the current file and then writes a
 * fresh GCM file. The key comes from the master password in Globals when one is set, otherwise
 * from built-in bytes; if decryption fails while a master password is set, it is retried with the
 * built-in bytes and the data is then re-encrypted. An optional in-memory list caches the items,
 * and after Initialize a file watcher reloads that cache and raises CertificatesChanged when the
 * file changes.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;

using SOLRATIA.Crypt.Exceptions;
using SOLRATIA.Crypt.Interfaces;
using SOLRATIA.Crypt.Log;
using SOLRATIA.Crypt.Model;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;

using SysCrypto = System.Security.Cryptography;

namespace SOLRATIA.Crypt.Certificate.Stores
{
    internal class LocalCertStore : IPrivateCertStore
    {
        // =====================================================================
        // Kryptografische Konstanten
        // =====================================================================

        private const int SaltLength = 16;
        /// <summary>
        /// Used as the AES key length in bits for both formats: the GCM key derived in
        /// GenerateKeyV5 and the KeySize of the CBC reader, so 32 bytes each.
        /// </summary>
        private const int AesKeySize = 256;
        /// <summary>
        /// Written as the first Int32 of every V5 plaintext and reported by LoadFile after any
        /// successful CBC load or legacy-key fallback, even when the file itself holds an older
        /// version.
        /// </summary>
        private const int CurrentStoreVersion = 5;
        private const int NonceLengthGcm = 12; // 96 Bit – Standard für AES-GCM
        private const int TagLengthGcmBits = 128; // GCM-Tag: 128 Bit (kryptografisch starker AEAD-Authentifizierungstag)

        // V5-Magic-Header: G C 0x05 0x01
        private static readonly byte[] MagicHeader = new byte[] { 0x47, 0x43, 0x05, 0x01 };

        // =====================================================================
        // Felder
        // =====================================================================

        private readonly string _path;
        /// <summary>
        /// This watcher has no handlers; each Initialize overload replaces it with one filtered to
        /// the store file.
        /// </summary>
        private FileSystemWatcher _watcher = new FileSystemWatcher();
        /// <summary>
        /// Null means not loaded yet; LoadCertificates fills it only when caching is enabled, Add
        /// and Remove patch it in place, and WatcherChanged replaces it.
        /// </summary>
        private List<PrivateCertItem> _cachedCertificates = null;
        private string _storeFileName = "store.dat";

        // =====================================================================
        // Konstruktor
        // =====================================================================

        public LocalCertStore(string storePath, string storeFileName)
        {
            // The constructor does no file I/O; the directory is first checked when LoadFile or
            // SaveFile runs.
            _path = storePath;
            _storeFileName = storeFileName;
        }

        // =====================================================================
        // IPrivateCertStore – öffentliche API
        // =====================================================================

        public event EventHandler CertificatesChanged;

        public void Clear()
        {
            // Clear resets the cache and rewrites an empty store only when the file exists, so a
            // missing file stays missing.
            string filename = Path.Combine(_path, _storeFileName);
            _cachedCertificates = null;
            if (File.Exists(filename))
            {
                File.Delete(filename);
                // The file was deleted just before, so SaveFile finds nothing to back up and the
                // previous .bak copy is kept.
                SaveFile(new List<PrivateCertItem>());
            }
        }

        public void Initialize()
        {
            // The public overload takes the file name from Globals and overrides the name passed
            // to the constructor.
            _storeFileName = Globals.StoreFileName;
            _cachedCertificates = null;

            string filename = Path.Combine(_path, _storeFileName);
            List<PrivateCertItem> certificates = new List<PrivateCertItem>();
            // Writes an empty encrypted store so later loads find a file; an existing file is not
            // read or checked here.
            if (!File.Exists(filename))
                SaveFile(certificates);

            // SaveFile deletes and recreates the store file, so this class's own writes also raise
            // Created or Changed and lead to a reload.
            _watcher = new FileSystemWatcher(_path, _storeFileName);
            _watcher.Changed += WatcherChanged;
            _watcher.Created += WatcherChanged;
            _watcher.EnableRaisingEvents = true;
        }

        internal void Initialize(string storeFileName)
        {
            // Same steps as the public Initialize, but with a caller-supplied file name in place
            // of the one from Globals.
            _storeFileName = storeFileName;
            _cachedCertificates = null;

            string filename = Path.Combine(_path, _storeFileName);
            List<PrivateCertItem> certificates = new List<PrivateCertItem>();
            if (!File.Exists(filename))
                SaveFile(certificates);

            _watcher = new FileSystemWatcher(_path, _storeFileName);
            _watcher.Changed += WatcherChanged;
            _watcher.Created += WatcherChanged;
            _watcher.EnableRaisingEvents = true;
        }

        public bool IsStoreLoadable(out int storeVersion)
        {
            try
            {
                // autoMigrate is false so that a check never rewrites the file; a readable CBC
                // store still reports version 5, because LoadFile sets that after any successful
                // CBC read.
                LoadFile(out storeVersion, autoMigrate: false);
            }
            catch (SecurePathNotExistsException)
            {
                // A missing directory is passed on rather than reported as false, so callers can
                // tell a missing path from an unreadable file.
                throw; // Pfadfehler durchreichen
            }
            catch (Exception)
            {
                // Any other failure, such as a wrong key, a bad header or XML that does not
                // deserialize, counts as not loadable with version 0.
                storeVersion = 0;
                return false;
            }

            return true;
        }

        public List<PrivateCertItem> LoadCertificates()
        {
            // With caching on, the same list instance is returned on every call until something
            // resets or replaces it, so callers that change that list also change the cache.
            if (Globals.EnablePrivateCertificateCaching)
            {
                if (_cachedCertificates == null)
                {
                    int storeVersion;
                    _cachedCertificates = LoadFile(out storeVersion);
                }
                return _cachedCertificates;
            }

            int version;
            // Without caching, each call decrypts the whole file again, including key derivation.
            return LoadFile(out version);
        }

        public void AddCertificate(PrivateCertItem certificate)
        {
            List<PrivateCertItem> items;
            int storeVersion;

            // Reads from disk rather than the cache so the saved list reflects the file's current
            // contents.
            items = LoadFile(out storeVersion);

            // Serials are kept unique: an item with the same serial is replaced, not added twice.
            if (items.Any(x => x.Serial == certificate.Serial))
                items.RemoveAll(x => x.Serial == certificate.Serial);
            items.Add(certificate);

            // The cache is patched only when already loaded; the watcher reload after SaveFile
            // replaces it again anyway.
            if (_cachedCertificates != null)
            {
                _cachedCertificates.RemoveAll(x => x.Serial == certificate.Serial);
                _cachedCertificates.Add(certificate);
            }

            SaveFile(items);
        }

        public void RemoveCertificate(string serial)
        {
            List<PrivateCertItem> items;
            int storeVersion;

            // If the serial is absent, the file is still rewritten, with a new .bak copy, salt and
            // nonce but the same items.
            items = LoadFile(out storeVersion);

            if (items.Any(x => x.Serial == serial))
                items.RemoveAll(x => x.Serial == serial);

            if (_cachedCertificates != null)
            {
                // Only the first match is removed from the cache; when there is none, removed is
                // null and Remove does nothing.
                PrivateCertItem removed = _cachedCertificates.FirstOrDefault(x => x.Serial == serial);
                _cachedCertificates.Remove(removed);
            }

            SaveFile(items);
        }

        // =====================================================================
        // FileSystemWatcher-Reaktion
        // =====================================================================

        private void WatcherChanged(object sender, EventArgs args)
        {
            // Runs on the watcher's thread and loads with autoMigrate on, so a legacy store found
            // here is also rewritten.
            int storeVersion;
            _cachedCertificates = LoadFile(out storeVersion);
            // The watcher's sender is passed on with null event arguments.
            CertificatesChanged?.Invoke(sender, null);
        }

        // =====================================================================
        // Laden / Speichern
        // =====================================================================

        /// <summary>
        /// Liest den Store von der Festplatte. Erkennt automatisch das Format (V5 GCM vs V3/V4 CBC).
        /// Versucht beim Laden einer V3/V4-Datei mit dem Hardcoded-Schlüssel und einem aktiven
        /// Master-Passwort automatisch eine Migration oder Wiederherstellung.
        /// </summary>
        /// <param name="storeVersion">Wird auf die geladene Store-Version gesetzt.</param>
        /// <param name="autoMigrate">Wenn true: bei CBC-Store mit nachträglich gesetztem Master-Passwort
        /// wird der Store stillschweigend in V5 konvertiert und gespeichert.</param>
        private List<PrivateCertItem> LoadFile(out int storeVersion, bool autoMigrate = true)
        {
            // Stays 0 only if an exception ends the method; each successful path sets a version.
            storeVersion = 0;
            string filename = Path.Combine(_path, _storeFileName);

            // The directory check comes first so a missing path gives
            // SecurePathNotExistsException, not a corrupt-store error.
            if (!Directory.Exists(_path))
                throw new SecurePathNotExistsException(_path);

            List<PrivateCertItem> certificates;

            // A missing file also takes the CBC branch, where reading its length fails and
            // surfaces as SecureStoreCorruptException.
            if (IsV5Format(filename))
            {
                // ----------------------------------------------------------
                // V5-Store (AES-GCM + SHA-256)
                // ----------------------------------------------------------
                // Zuerst mit dem aktuell konfigurierten Schlüsselmaterial versuchen.
                // Wenn das fehlschlägt UND ein Master-Passwort gerade erst gesetzt wurde,
                // könnte der Store noch mit dem Hardcoded-Schlüssel verschlüsselt sein.
                try
                {
                    // A null result from deserialization is replaced with an empty list, so
                    // callers never get null.
                    certificates = DecryptLoadStoreGcm(GetKeyMaterial(), filename, out storeVersion)
                                   ?? new List<PrivateCertItem>();
                }
                catch (SecureStoreCorruptException) when (Globals.StoreMasterPassword != null)
                {
                    // Versuche mit Hardcoded-Schlüssel (Recovery / Migration in eine Richtung)
                    certificates = DecryptLoadStoreGcm(GetHardcodedBytes(), filename, out _)
                                   ?? new List<PrivateCertItem>();
                    // The fallback runs only when a master password is set; without one, the first
                    // attempt already used the built-in bytes and its error is passed on.
                    Logger.Info("V5-Store mit Legacy-Schlüssel entschlüsselt – migriere zu Master-Passwort");
                    if (autoMigrate)
                    {
                        // Store neu mit Master-Passwort verschlüsseln (automatische Transparente Migration)
                        MigrateToMasterPassword(certificates);
                    }
                    // The version read from the file is discarded on this path and 5 is reported
                    // instead.
                    storeVersion = CurrentStoreVersion;
                }
            }
            else
            {
                // ----------------------------------------------------------
                // V3/V4-Store (AES-CBC + SHA-1)
                // ----------------------------------------------------------
                try
                {
                    // If this read fails and no master password is set, the exception is not
                    // caught and reaches the caller.
                    certificates = DecryptLoadStoreCbc(GetKeyMaterial(), filename, out storeVersion)
                                   ?? new List<PrivateCertItem>();

                    // Automatisches Upgrade: Alten CBC-Store in V5 GCM konvertieren
                    if (autoMigrate)
                    {
                        Logger.Info("Migriere Store von CBC (V3/V4) zu V5 (AES-GCM + SHA-256)");
                        // SaveFile writes the same items in V5 format with the current key
                        // material, so the next load takes the GCM branch.
                        SaveFile(certificates);
                    }
                    // Reported even when autoMigrate is false and the file on disk is still CBC.
                    storeVersion = CurrentStoreVersion;
                }
                catch (SecureStoreCorruptException) when (Globals.StoreMasterPassword != null)
                {
                    // Entschlüsselung mit Master-Passwort fehlgeschlagen: Vermutlich noch Hardcoded
                    certificates = DecryptLoadStoreCbc(GetHardcodedBytes(), filename, out _)
                                   ?? new List<PrivateCertItem>();
                    // If this retry with the built-in bytes also fails, its exception leaves
                    // LoadFile from inside the catch block.
                    Logger.Info("Store mit Legacy-Schlüssel entschlüsselt – migriere zu Master-Passwort und V5");
                    if (autoMigrate)
                    {
                        // MigrateToMasterPassword ends with SaveFile, which turns the file into V5
                        // under the master-password key.
                        MigrateToMasterPassword(certificates);
                    }
                    storeVersion = CurrentStoreVersion;
                }
            }

            return certificates;
        }

        private void SaveFile(List<PrivateCertItem> certificates)
        {
            // Every write replaces the whole file; there is no append or partial update.
            string filename = Path.Combine(_path, _storeFileName);

            if (!Directory.Exists(_path))
                throw new SecurePathNotExistsException(_path);

            if (File.Exists(filename))
            {
                // Order matters: copy to .bak, then delete, then write; if EncryptSaveFile fails,
                // the previous contents remain only in the .bak copy.
                BackupStoreFile(filename);
                File.Delete(filename);
            }

            EncryptSaveFile(certificates, GetKeyMaterial(), filename);
        }

        private void BackupStoreFile(string storeFullPath)
        {
            // Only one backup generation is kept; each save overwrites the last .bak.
            string backuppath = storeFullPath + ".bak";
            if (File.Exists(backuppath))
                File.Delete(backuppath);
            File.Copy(storeFullPath, backuppath);
        }

        // =====================================================================
        // V5 GCM-Verschlüsselung / -Entschlüsselung
        // =====================================================================

        /// <summary>
        /// Verschlüsselt die Zertifikatsliste mit AES-256-GCM und schreibt im V5-Format.
        ///
        /// Dateiformat V5:
        ///   [4 Byte]  Magic: 0x47 0x43 0x05 0x01
        ///   [16 Byte] Salt  (zufällig, PBKDF2-Eingabe)
        ///   [12 Byte] Nonce (zufällig, GCM-Standard)
        ///   [n Byte]  Ciphertext + 16 Byte GCM-Auth-Tag (angehängt von BouncyCastle)
        /// </summary>
        private void EncryptSaveFile(List<PrivateCertItem> input, byte[] password, string path)
        {
            // A fresh salt and nonce per save means the same list encrypts to a different file
            // each time, and the derived key changes with each salt.
            byte[] salt = new byte[SaltLength];
            byte[] nonce = new byte[NonceLengthGcm];
            RandomByteArray(salt);
            RandomByteArray(nonce);

            byte[] key = GenerateKeyV5(password, salt);
            // Clears the caller's array; callers pass the new array returned by GetKeyMaterial, so
            // no shared buffer is wiped.
            Array.Clear(password, 0, password.Length);
            password = null;

            // Serialisieren in Klartext-Puffer
            byte[] serialized;
            using (MemoryStream ms = new MemoryStream())
            {
                DataContractSerializer serializer =
                    new DataContractSerializer(typeof(List<PrivateCertItem>));
                serializer.WriteObject(ms, input);
                serialized = ms.ToArray();
            }

            // Store-Version (4 Byte) + Länge (4 Byte) + Daten
            byte[] plaintext;
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                // BinaryWriter writes Int32 values little-endian; DecryptLoadStoreGcm reads the
                // same two Int32 values back in this order.
                bw.Write(CurrentStoreVersion); // = 5
                // Example: 1000 bytes of XML give a 1008-byte plaintext, 1024 bytes of ciphertext
                // with tag, and a 1056-byte file after the 4+16+12 header bytes.
                bw.Write(serialized.Length);
                bw.Write(serialized);
                bw.Flush();
                plaintext = ms.ToArray();
            }

            // GCM-Verschlüsselung
            GcmBlockCipher cipher = new GcmBlockCipher(new AesEngine());
            cipher.Init(true, new AeadParameters(
                new KeyParameter(key), TagLengthGcmBits, nonce));

            // When encrypting, GetOutputSize includes the 16 tag bytes, so DoFinal has room to
            // append the tag.
            byte[] ciphertext = new byte[cipher.GetOutputSize(plaintext.Length)];
            int len = cipher.ProcessBytes(plaintext, 0, plaintext.Length, ciphertext, 0);
            cipher.DoFinal(ciphertext, len); // Tag wird angehängt

            // In Datei schreiben: Magic | Salt | Nonce | Ciphertext(+Tag)
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Write))
            {
                fs.Write(MagicHeader, 0, MagicHeader.Length);
                fs.Write(salt, 0, salt.Length);
                fs.Write(nonce, 0, nonce.Length);
                fs.Write(ciphertext, 0, ciphertext.Length);
            }

            Array.Clear(key, 0, key.Length);
            Array.Clear(salt, 0, salt.Length);
            Array.Clear(nonce, 0, nonce.Length);
            Array.Clear(plaintext, 0, plaintext.Length);
        }

        /// <summary>
        /// Liest und entschlüsselt einen V5-Store (AES-GCM).
        /// </summary>
        private List<PrivateCertItem> DecryptLoadStoreGcm(byte[] password, string path, out int storeVersion)
        {
            storeVersion = 0;
            byte[] salt = new byte[SaltLength];
            byte[] nonce = new byte[NonceLengthGcm];

            try
            {
                byte[] ciphertext;

                // Magic überspringen, Salt, Nonce und Ciphertext lesen
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // The magic header is skipped without rechecking, because LoadFile only calls
                    // this method after IsV5Format matched.
                    fs.Seek(MagicHeader.Length, SeekOrigin.Begin);
                    ReadFully(fs, salt);
                    ReadFully(fs, nonce);

                    // Everything after salt and nonce is ciphertext plus the trailing 16-byte tag.
                    int remaining = (int)(fs.Length - fs.Position);
                    ciphertext = new byte[remaining];
                    ReadFully(fs, ciphertext);
                }

                // Schlüssel ableiten
                byte[] key = GenerateKeyV5(password, salt);
                // The caller's key material is cleared here, so each call needs a new array, as
                // LoadFile provides.
                Array.Clear(password, 0, password.Length);
                password = null;

                // GCM-Entschlüsselung + Authentifizierungstag-Prüfung
                GcmBlockCipher cipher = new GcmBlockCipher(new AesEngine());
                cipher.Init(false, new AeadParameters(
                    new KeyParameter(key), TagLengthGcmBits, nonce));

                // When decrypting, GetOutputSize leaves out the tag, so the buffer holds just the
                // plaintext.
                byte[] plaintext = new byte[cipher.GetOutputSize(ciphertext.Length)];
                int len = cipher.ProcessBytes(ciphertext, 0, ciphertext.Length, plaintext, 0);
                cipher.DoFinal(plaintext, len); // wirft InvalidCipherTextException bei Manipulation

                // The key is cleared once the plaintext has been produced.
                Array.Clear(key, 0, key.Length);

                using (MemoryStream ms = new MemoryStream(plaintext))
                using (BinaryReader br = new BinaryReader(ms))
                {
                    // The stored version is returned to the caller but not checked against 5 here.
                    storeVersion = br.ReadInt32();
                    int length = br.ReadInt32();
                    // A zero or negative length is rejected before reading, because an empty or
                    // negative count cannot hold a serialized list.
                    if (length <= 0)
                        throw new SecureStoreCorruptException(path,
                            new Exception($"Ungültige Datenlänge: {length}"));

                    byte[] cipherData = br.ReadBytes(length);
                    using (MemoryStream msData = new MemoryStream(cipherData))
                    {
                        DataContractSerializer serializer =
                            new DataContractSerializer(typeof(List<PrivateCertItem>));
                        return (List<PrivateCertItem>)serializer.ReadObject(msData);
                    }
                }
            }
            catch (InvalidCipherTextException ex)
            {
                // A wrong key and tampered bytes fail the same way, which is why LoadFile reacts
                // to this exception by retrying with the built-in bytes.
                throw new SecureStoreCorruptException(path,
                    new Exception("GCM-Authentifizierung fehlgeschlagen. Store beschädigt oder falsches Passwort.", ex));
            }
            catch (Exception ex) when (!(ex is SecureStoreCorruptException))
            {
                // Other errors, such as EndOfStreamException from ReadFully or an XML error, are
                // wrapped so callers only need to catch SecureStoreCorruptException.
                throw new SecureStoreCorruptException(path, ex);
            }
            finally
            {
                // Salt and nonce are cleared on every path, including failures.
                Array.Clear(salt, 0, salt.Length);
                Array.Clear(nonce, 0, nonce.Length);
            }
        }

        // =====================================================================
        // Abwärtskompatibilität: CBC-Entschlüsselung (V1–V4)
        // =====================================================================

        /// <summary>
        /// Liest und entschlüsselt einen V1–V4-Store (AES-CBC, SHA-1).
        /// Nur für Migration verwendet.
        /// </summary>
        private List<PrivateCertItem> DecryptLoadStoreCbc(byte[] password, string path, out int storeVersion)
        {
            // File layout: 16 bytes of salt, then CBC ciphertext whose plaintext is version,
            // length and XML, as in V5.
            List<PrivateCertItem> result = null;
            byte[] salt = new byte[SaltLength];
            storeVersion = 0;

            try
            {
                FileInfo fileInfo = new FileInfo(path);
                // A file of 16 bytes or fewer holds no ciphertext after the salt.
                if (fileInfo.Length <= 16)
                {
                    throw new SecureStoreCorruptException(path,
                        new Exception("Die Datei ist zu klein für einen gültigen Store."));
                }

                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // A single Read is enough here because the file is longer than 16 bytes,
                    // checked above.
                    if (fs.Read(salt, 0, salt.Length) != SaltLength)
                    {
                        throw new SecureStoreCorruptException(path,
                            new Exception("Salt konnte nicht vollständig gelesen werden."));
                    }

                    SysCrypto.Rfc2898DeriveBytes rfc = GenerateKeyCbc(password, salt);
                    Array.Clear(password, 0, password.Length);
                    password = null;

                    using (SysCrypto.AesManaged aes = new SysCrypto.AesManaged())
                    {
                        aes.KeySize = AesKeySize;
                        // Key and IV come from one PBKDF2 output stream in sequence: the first 32
                        // bytes are the key and the next 16 the IV, so swapping these two lines
                        // would change both.
                        aes.Key = rfc.GetBytes(aes.KeySize / 8);
                        aes.IV = rfc.GetBytes(aes.BlockSize / 8);
                        // The padding mode has to match the one the file was written with, or the
                        // last block fails to unpad.
                        aes.Padding = SysCrypto.PaddingMode.ISO10126;
                        aes.Mode = SysCrypto.CipherMode.CBC;

                        using (CryptoStream cs = new CryptoStream(fs,
                               aes.CreateDecryptor(aes.Key, aes.IV), CryptoStreamMode.Read))
                        {
                            try
                            {
                                using (BinaryReader br = new BinaryReader(cs))
                                {
                                    storeVersion = br.ReadInt32();

                                    // Only versions 1 to 4 are accepted here; any other value,
                                    // such as data read with the wrong key, is reported as
                                    // corrupt.
                                    if (storeVersion < 1 || storeVersion > 4)
                                    {
                                        throw new SecureStoreCorruptException(path,
                                            new Exception($"Store Version {storeVersion} wird im CBC-Format nicht unterstützt."));
                                    }

                                    int length = br.ReadInt32();
                                    if (length <= 0)
                                    {
                                        throw new SecureStoreCorruptException(path,
                                            new Exception($"Ungültige Datenlänge: {length} <= 0"));
                                    }

                                    byte[] cipherdata = br.ReadBytes(length);
                                    // ReadBytes returns fewer bytes at end of stream, so a
                                    // truncated file is caught by this comparison.
                                    if (length != cipherdata.Length)
                                    {
                                        throw new SecureStoreCorruptException(path,
                                            new Exception($"Ungültige Datenlänge: {length} != {cipherdata.Length}"));
                                    }

                                    using (MemoryStream ms = new MemoryStream(cipherdata))
                                    {
                                        DataContractSerializer serializer =
                                            new DataContractSerializer(typeof(List<PrivateCertItem>));
                                        result = (List<PrivateCertItem>)serializer.ReadObject(ms);
                                    }
                                }
                            }
                            catch (SysCrypto.CryptographicException ex)
                            {
                                // With a wrong key, the padding check fails and throws
                                // CryptographicException, which lands here.
                                throw new SecureStoreCorruptException(path,
                                    new Exception("Fehler bei der Entschlüsselung. Möglicherweise ist der Store beschädigt.", ex));
                            }
                        }
                    }

                    // Reached only on success; on failure the exception leaves the using blocks
                    // first.
                    rfc.Dispose();
                }
            }
            catch (Exception ex) when (!(ex is SecureStoreCorruptException))
            {
                throw new SecureStoreCorruptException(path, ex);
            }
            finally
            {
                Array.Clear(salt, 0, salt.Length);
            }

            return result;
        }

        // =====================================================================
        // Hilfsmethoden
        // =====================================================================

        /// <summary>
        /// Prüft, ob die Datei im V5-GCM-Format vorliegt (Magic-Header 0x47 0x43 0x05 0x01).
        /// </summary>
        private bool IsV5Format(string path)
        {
            // A missing file counts as not V5, which sends LoadFile to the CBC reader.
            if (!File.Exists(path))
                return false;

            byte[] header = new byte[MagicHeader.Length];
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Files under 32 bytes (4 magic + 16 salt + 12 nonce) cannot hold a V5 header and
                // are treated as CBC.
                if (fs.Length < MagicHeader.Length + SaltLength + NonceLengthGcm)
                    return false;
                // One Read suffices because the file is at least 32 bytes long, checked above.
                fs.Read(header, 0, header.Length);
            }

            for (int i = 0; i < MagicHeader.Length; i++)
                if (header[i] != MagicHeader[i])
                    return false;

            return true;
        }

        // Fest eingebauter Schlüssel (Standard ohne Master-Passwort und für die Migration)
        private byte[] GetHardcodedBytes()
        {
            // Returns a new array on each call, so callers can clear it without affecting later
            // calls.
            return Encoding.ASCII.GetBytes("<LEGACY_STORE_KEY_PLACEHOLDER>");
        }

        /// <summary>
        /// Gibt das aktuelle Schlüsselmaterial für die Verschlüsselung zurück.
        /// Wenn ein Master-Passwort gesetzt ist, wird es genutzt; andernfalls der Hardcoded-Wert.
        /// </summary>
        private byte[] GetKeyMaterial()
        {
            // The master password is turned into a string and then UTF-8 bytes; each call returns
            // a new array that the decrypt and encrypt methods clear after use.
            if (Globals.StoreMasterPassword != null)
                return Encoding.UTF8.GetBytes(Helper.SecureStringHelper.GetString(Globals.StoreMasterPassword));

            return GetHardcodedBytes();
        }

        /// <summary>
        /// Fills the given array in place; the returned reference is the same array and callers
        /// here ignore it.
        /// </summary>
        private static byte[] RandomByteArray(byte[] result)
        {
            using (RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider())
            {
                provider.GetBytes(result);
                return result;
            }
        }

        /// <summary>
        /// Schlüsselableitung für V5: PBKDF2 + SHA-256 via BouncyCastle.
        /// </summary>
        private static byte[] GenerateKeyV5(byte[] password, byte[] salt)
        {
            // PBKDF2 with HMAC-SHA256 and 250000 iterations: the same password and salt always
            // give the same 32-byte key, which is how decryption rebuilds it from the stored salt.
            Pkcs5S2ParametersGenerator generator =
                new Pkcs5S2ParametersGenerator(new Sha256Digest());
            generator.Init(password, salt, 250_000);
            KeyParameter keyParam = (KeyParameter)generator.GenerateDerivedParameters("AES", AesKeySize);
            return keyParam.GetKey();
        }

        /// <summary>
        /// Schlüsselableitung für V1–V4 (CBC): PBKDF2 + SHA-1 via System.Security.
        /// Nur zur Migration verwenden.
        /// </summary>
        private static SysCrypto.Rfc2898DeriveBytes GenerateKeyCbc(byte[] password, byte[] salt)
        {
            // With a byte password and no hash argument, Rfc2898DeriveBytes uses HMAC-SHA1; the
            // caller draws key and IV from it in sequence.
            return new SysCrypto.Rfc2898DeriveBytes(password, salt, 250_000);
        }

        /// <summary>
        /// Liest exakt <paramref name="buffer"/>.Length Bytes aus dem Stream.
        /// </summary>
        private static void ReadFully(Stream stream, byte[] buffer)
        {
            // Stream.Read may return fewer bytes than asked for, so it loops until the buffer is
            // full; a zero return means end of file.
            int offset = 0;
            while (offset < buffer.Length)
            {
                int read = stream.Read(buffer, offset, buffer.Length - offset);
                if (read == 0)
                    throw new EndOfStreamException("Unerwartetes Dateiende beim Lesen des Stores.");
                offset += read;
            }
        }

        private void MigrateToMasterPassword(List<PrivateCertItem> certificates)
        {
            foreach (PrivateCertItem cert in certificates)
            {
                // Certificate requests and items without certificate bytes have no PKCS#12
                // container to re-encode.
                if (cert.IsCertRequest || cert.CertificateBytes == null)
                {
                    continue;
                }

                // A set PasswordHash marks an item as already handled, so running this again skips
                // it.
                if (cert.PasswordHash != null)
                {
                    // Bereits migriert
                    continue;
                }

                string oldPlainPassword = cert.Password;
                // The new container password is a random GUID string, stored in plain form in
                // Password after the re-encoding.
                string newPlainPassword = System.Guid.NewGuid().ToString();
                try
                {
                    // 1. BouncyCastle: Alten P12-Container laden
                    Pkcs12Store store = LoadP12(cert.CertificateBytes, oldPlainPassword);

                    // 2. BouncyCastle: Container mit neuem P12-Passwort zurückschreiben
                    cert.CertificateBytes = SaveP12(store, newPlainPassword);

                    // 3. PasswordHash für Migration setzen
                    cert.PasswordHash = WorkingStore.ComputePasswordHash(oldPlainPassword ?? string.Empty);

                    // 4. Password auf das neue, zufällige Klartext-P12-Passwort setzen
                    cert.Password = newPlainPassword;
                }
                catch (Exception ex)
                {
                    // A failure is logged and the loop goes on to the next item.
                    Log.Logger.Warn("P12-Re-Encoding für Zertifikat " + cert.Serial + " fehlgeschlagen: " + ex.Message + ". Passwort bleibt im Klartext.");
                }
            }

            // Always saves, even if no item changed, because writing with the current key material
            // is what moves the file onto the master password.
            SaveFile(certificates);
        }

        private static Pkcs12Store LoadP12(byte[] bytes, string password)
        {
            // Builds an empty PKCS#12 store that Load then fills from the bytes.
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes))
            {
                // A null password is passed to Load as a null char array.
                store.Load(ms, password?.ToCharArray());
            }
            return store;
        }

        private static byte[] SaveP12(Pkcs12Store store, string password)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // A new SecureRandom supplies the random values for the re-encoded PKCS#12 output.
                store.Save(ms, password?.ToCharArray(), new SecureRandom());
                return ms.ToArray();
            }
        }
    }
}
