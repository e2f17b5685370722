using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using SOLRATIA.Crypt.Exceptions;
using SOLRATIA.Crypt.Helper;
using SOLRATIA.Crypt.Interfaces;
using SOLRATIA.Crypt.Model;

namespace SOLRATIA.Crypt.Certificate.Stores
{
    internal class LocalFolderEncryptedStore : IPrivateCertStore
    {
        private const int SaltLength = 16; //gemaess Recommendation for password-based key derivation (S. 20) (http://nvlpubs.nist.gov/nistpubs/Legacy/SP/nistspecialpublication800-132.pdf)
        private const int AesKeySize = 256; //https://msdn.microsoft.com/de-de/library/system.security.cryptography.aes.keysize(v=vs.110).aspx
        private readonly string _path;
        private FileSystemWatcher _watcher = new FileSystemWatcher();

        private List<PrivateCertItem> _cachedCertificates = null;
        private string _storeFileName = "store.dat";

        public LocalFolderEncryptedStore(string storePath, string storeFileName)
        {
            _path = storePath;
            _storeFileName = storeFileName;
        }

        public void Clear()
        {
            var storePath = Path.Combine(_path, _storeFileName);
            _cachedCertificates = null;
            if (File.Exists(storePath))
            {
                File.Delete(storePath);
                SaveFile(new List<PrivateCertItem>());
            }
        }

        #region IPrivateCertStore

        public void Initialize()
        {
            _storeFileName = Globals.StoreFileName;
            _cachedCertificates = null;
            var storePath = Path.Combine(_path, _storeFileName);
            var list = new List<PrivateCertItem>(0);
            if (!File.Exists(storePath)) SaveFile(list);

            _watcher = new FileSystemWatcher(_path, _storeFileName);
            _watcher.Changed += WatcherChanged;
            _watcher.Created += WatcherChanged;
            _watcher.EnableRaisingEvents = true;
        }

        public bool IsStoreLoadable()
        {
            try
            {
                LoadFile(); // test loading from file
            }
            catch (SecurePathNotExistsException) // do not catch SecurePathNotExistsException because this is a level zero exception
            {
                throw;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public List<PrivateCertItem> LoadCertificates()
        {
            if (Globals.EnablePrivateCertificateCaching)
            {
                if (_cachedCertificates == null)
                {
                    _cachedCertificates = LoadFile(); // memory cached
                }

                return _cachedCertificates;
            }

            return LoadFile(); // load from file every time
        }

        public void AddCertificate(PrivateCertItem certificate)
        {
            var certs = LoadFile();
            if (certs.Any(x => x.Serial == certificate.Serial)) certs.RemoveAll(x => x.Serial == certificate.Serial);
            certs.Add(certificate);
            if (_cachedCertificates != null)
            {
                _cachedCertificates.RemoveAll(x => x.Serial == certificate.Serial);
                _cachedCertificates.Add(certificate);
            }

            SaveFile(certs);
        }

        public void RemoveCertificate(string serial)
        {
            var certs = LoadFile();
            if (certs.Any(x => x.Serial == serial))  certs.RemoveAll(x => x.Serial == serial);
            if (_cachedCertificates != null)
            {
                var cert = _cachedCertificates.FirstOrDefault(x => x.Serial == serial);
                _cachedCertificates.Remove(cert);
            }

            SaveFile(certs);
        }

        public event EventHandler CertificatesChanged;

        private void WatcherChanged(object sender, EventArgs args)
        {
            _cachedCertificates = LoadFile();
            CertificatesChanged?.Invoke(sender, null);
        }

        #endregion
        #region internal

        private List<PrivateCertItem> LoadFile()
        {
            var fullPath = Path.Combine(_path, _storeFileName);
            if (!Directory.Exists(_path)) throw new SecurePathNotExistsException(_path);
            return DecryptLoadStore(GetBytes(), fullPath) ?? new List<PrivateCertItem>();
        }

        private void SaveFile(List<PrivateCertItem> certificates)
        {
            var fullPath = Path.Combine(_path, _storeFileName);
            if (!Directory.Exists(_path)) throw new SecurePathNotExistsException(_path);
            if (File.Exists(fullPath))
            {
                BackupStoreFile(fullPath);
                File.Delete(fullPath);
            }

            EncryptSaveFile(certificates, GetBytes(), fullPath);
        }

        private void BackupStoreFile(string storeFullPath)
        {
            var backupFilePath = $"{storeFullPath}.bak";
            if (File.Exists(backupFilePath)) File.Delete(backupFilePath);

            File.Copy(storeFullPath, backupFilePath);
        }

        private void EncryptSaveFile(List<PrivateCertItem> input, byte[] password, string path)
        {
            var saltBytes = new byte[SaltLength];
            RandomByteArray(saltBytes);         //Erzeugt eine neue zufällige 16 Byte große Sequenz
            var key = GenerateKey(password, saltBytes);      //Generierung des Keys mittels übergebenem Passwort
            Array.Clear(password, 0, password.Length); // Loeschen des Passwortes aus dem Hauptspeicher
            Array.Resize(ref password, 1); // Loeschen des Passwortes aus dem Hauptspeicher
            password = null; // Loeschen des Passwortes aus dem Hauptspeicher

            using (var encryptor = new AesManaged()) //Aes = Advanced Encryption Standard (AES) - ist ein NIST-Standard für symmetrische Verschlüsselung.
            {

                encryptor.KeySize = AesKeySize; //KeySize Eigenschaft kann nur auf 128, 192 oder 256 Bit gesetzt werden

                encryptor.Key = key.GetBytes(encryptor.KeySize / 8); //Pseudozufallskeylänge für G-t erzeugen, welcher in keySize-Länge gebraucht wird
                encryptor.IV = key.GetBytes(encryptor.BlockSize / 8); //Pseudozufallsbytelänge für Initialisierungsvektor erzeugen
                //Eigenschaft die angibt, welche Paddingschema verwendet wird.
                encryptor.Padding = PaddingMode.ISO10126; //ISO 10126. Bedeutet, dass zufällige Daten mit dem letzten Bytewert der Padding-Bytes angehängt werden
                encryptor.Mode = CipherMode.CBC; //Cipher Block Chaining: XOR-Verknüpfung (+) der Folgeblöcke mit jeweiligen Vorgängerblockchiffre. Gidf. + InitVector

                using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Write))
                {
                    // Store salt (not private information, see NIST SP 800-132)
                    fs.Write(saltBytes, 0, saltBytes.Length);    // write salt as prefix
                    fs.Flush();

                    using (var cs = new CryptoStream(fs, encryptor.CreateEncryptor(encryptor.Key, encryptor.IV), CryptoStreamMode.Write))
                    {
                        key.Dispose();                          // Loeschen des Passwortes aus dem Hauptspeicher

                        var f = new BinaryFormatter();  // zu speichernde Daten in binaere Daten umwandeln
                        f.Serialize(cs, input);
                        cs.FlushFinalBlock();
                    }
                }

                Array.Clear(saltBytes, 0, saltBytes.Length); //Löschen der Bytewerte aus dem Speicher
                Array.Resize(ref saltBytes, 1); //Löschen der Bytewerte aus dem Speicher
                saltBytes = null; //Löschen der Bytewerte aus dem Speicher
            }
        }

        private List<PrivateCertItem> DecryptLoadStore(byte[] password, string path)
        {
            List<PrivateCertItem> deserializedPerson = null;
            var saltBytes = new byte[SaltLength];

            try
            {
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Read salt
                    fs.Read(saltBytes, 0, saltBytes.Length);      //das aus der Datei enthaltene 16-bytige Salt lesen

                    var key = GenerateKey(password, saltBytes);       //Generierung des Keys aus Passwort

                    Array.Clear(password, 0, password.Length); // Loeschen des Passwortes aus dem Hauptspeicher
                    Array.Resize(ref password, 1); // Loeschen des Passwortes aus dem Hauptspeicher
                    password = null; // Loeschen des Passwortes aus dem Hauptspeicher

                    using (var encryptor = new AesManaged())
                    {
                        encryptor.KeySize = AesKeySize;
                        encryptor.Key = key.GetBytes(encryptor.KeySize / 8);
                        encryptor.IV = key.GetBytes(encryptor.BlockSize / 8);
                        encryptor.Padding = PaddingMode.ISO10126;
                        encryptor.Mode = CipherMode.CBC;

                        using (var cs = new CryptoStream(fs, encryptor.CreateDecryptor(), CryptoStreamMode.Read))
                        {
                            var f = new BinaryFormatter { Binder = new StoreBinder() };  //ausgelesene binaere Daten in Originaldatei umwandeln, nur mit den Typen des Stores
                            deserializedPerson = (List<PrivateCertItem>) f.Deserialize(cs);
                            key.Dispose();
                        }
                    }

                    Array.Clear(saltBytes, 0, saltBytes.Length); //Löschen der Bytewerte aus dem Speicher
                    Array.Resize(ref saltBytes, 1); //Löschen der Bytewerte aus dem Speicher
                    saltBytes = null; //Löschen der Bytewerte aus dem Speicher
                }
            }
            catch (Exception e)
            {
                throw new SecureStoreCorruptException(path, e);
            }

            return deserializedPerson;
        }

        /// <summary>
        /// Laesst beim Einlesen nur die Typen zu, die EncryptSaveFile schreibt (Vergleich ohne Assembly-Version).
        /// </summary>
        private sealed class StoreBinder : SerializationBinder
        {
            private static readonly Type[] Typen = { typeof(List<PrivateCertItem>), typeof(PrivateCertItem[]), typeof(PrivateCertItem), typeof(IdentifierTypes) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                return Typen.FirstOrDefault(t => t.FullName.Split(',')[0] == typeName.Split(',')[0]) ?? throw new SerializationException($"Typ {typeName} ist im Store nicht zulaessig.");
            }
        }

        #region keyMaterial

        private byte[] GetBytes()
        {
            return Encoding.UTF8.GetBytes("STORE_KEY_PLACEHOLDER");
        }

        private static byte[] RandomByteArray(byte[] result)
        {
            using (var provider = new RNGCryptoServiceProvider())
            {
                provider.GetBytes(result);
                return result;
            }
        }

        /// <summary>
        /// PKCS5s2 key derivation
        /// </summary>
        private static Rfc2898DeriveBytes GenerateKey(byte[] password, byte[] salt)
        {
            return new Rfc2898DeriveBytes(password, salt, 52768);
        }

        #endregion

        #endregion
    }
}
