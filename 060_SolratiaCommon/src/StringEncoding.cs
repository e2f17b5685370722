using System;
using System.Security.Cryptography;
using System.Text;

namespace Solratia.Common
{
    /// <summary>
    /// Klasse zum ver- und entschlüsseln von strings
    /// </summary>
    public sealed class StringEncoding : IDisposable
    {
        #region private Felder

        /// <summary>
        /// Every instance derives its key from this same constant, so text encrypted by one
        /// instance can be decrypted by any other.
        /// </summary>
        private const string KennwortSalt = "PLACEHOLDER_SALT";

        private RijndaelManaged _rijndaelManaged;

        #endregion

        #region Konstruktoren & Finalizer

        /// <summary>
        /// Konstruktor 
        /// </summary>
        public StringEncoding()
        {
            this.DecryptedString = string.Empty;
            // Encrypt already sets EncryptedString, so the constructor always leaves a matching
            // encrypted value.
            this.EncryptedString = Encrypt(this.DecryptedString);
        }

        /// <summary>
        /// Konstruktor 
        /// </summary>
        public StringEncoding(string plainText)
        {
            // A null plainText throws in Encoding.UTF8.GetBytes inside Encrypt.
            this.DecryptedString = plainText;
            this.EncryptedString = Encrypt(this.DecryptedString);
        }

        /// <summary>
        /// Destruktor
        /// </summary>
        ~StringEncoding()
        {
            Dispose(false);
        }

        #endregion

        #region öffentliche Eigenschaften

        /// <summary>
        /// der enschlüsselten String
        /// </summary>
        public string EncryptedString { get; set; }

        /// <summary>
        /// der dekodierte String
        /// </summary>
        public string DecryptedString { get; set; }

        #endregion

        #region private Hilfsmethoden

        /// <summary>
        /// erstellt die benötigte Verschlüsselungs-Instanz
        /// </summary>
        /// <param name="secretKey">der Wert für die "geheime" Passwort-Bildung</param>
        private void SetRijndaelManaged(string secretKey)
        {
            try
            {
                // The key is 16 bytes, which is 128 bits. Longer secrets are cut to 16 UTF-8 bytes
                // and shorter ones are padded with zero bytes.
                byte[] keyArray = new byte[16];

                byte[] saltArray = Encoding.UTF8.GetBytes(secretKey);
                Array.Copy(saltArray, keyArray, Math.Min(keyArray.Length, saltArray.Length));

                this._rijndaelManaged = null;
                // CBC with PKCS7 always produces a whole number of 16-byte blocks. Empty input
                // gives 16 bytes, which is 24 Base64 characters. A 16-byte input gives 32 bytes,
                // which is 44 characters.
                this._rijndaelManaged = new RijndaelManaged
                {
                    Mode = CipherMode.CBC,
                    Padding = PaddingMode.PKCS7,
                    KeySize = 128,
                    BlockSize = 128,
                    Key = keyArray,
                    IV = keyArray
                };
            }
            catch (Exception ex)
            {
                Trace.Error(ex.ToString());
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Die eigentliche Verschlüsselungsmethode
        /// </summary>
        /// <param name="plainBytes">die "Rohdatei-Daten"</param>
        /// <param name="rijndaelManaged">die zu verwendete Verschlüsselungsinstanz</param>
        /// <returns>die verschlüsselte bytefolge</returns>
        private static byte[] EncryptRijndaelManaged(byte[] plainBytes, RijndaelManaged rijndaelManaged)
        {
            return rijndaelManaged.CreateEncryptor().TransformFinalBlock(plainBytes, 0, plainBytes.Length);
        }

        /// <summary>
        /// Die eigentliche Enschlüsselungsmethode
        /// </summary>
        /// <param name="encryptedData">die verschlüsselten "Rohdatei-Daten"</param>
        /// <param name="rijndaelManaged">die zu verwendete Verschlüsselungsinstanz</param>
        /// <returns>die entschlüsselte bytefolge</returns>
        private static byte[] DecryptRijndaelManaged(byte[] encryptedData, RijndaelManaged rijndaelManaged)
        {
            return rijndaelManaged.CreateDecryptor().TransformFinalBlock(encryptedData, 0, encryptedData.Length);
        }

        #endregion

        /// <summary>
        /// Methode zum Verschlüsseln des übergebenden Wertes
        /// </summary>
        /// <param name="value">der zu verschlüsselnde Wert</param>
        /// <returns>der verschlüsselte Wert</returns>
        public string Encrypt(string value)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(value);

            // The cipher is rebuilt on every call, so Encrypt still works after Dispose.
            SetRijndaelManaged(KennwortSalt);

            // Only EncryptedString is updated here. After Encrypt is called with some other value,
            // DecryptedString may no longer match EncryptedString.
            this.EncryptedString = Convert.ToBase64String(EncryptRijndaelManaged(buffer, this._rijndaelManaged));

            return this.EncryptedString;
        }

        /// <summary>
        /// Methode zum Entschlüsseln des übergebenden Wertes
        /// </summary>
        /// <param name="value">der zu entschlüsselnde Wert</param>
        /// <returns>der entschlüsselte Wert</returns>
        public string Decrypt(string value)
        {
            // Invalid Base64 throws FormatException. Data not encrypted with this key usually
            // fails the padding check and throws CryptographicException.
            byte[] buffer = Convert.FromBase64String(value);

            SetRijndaelManaged(KennwortSalt);

            this.DecryptedString = Encoding.UTF8.GetString(DecryptRijndaelManaged(buffer, this._rijndaelManaged));

            return this.DecryptedString;
        }

        #region IDisposable Members
        /// <summary>
        /// The finalizer passes false, so the cipher is released only through an explicit
        /// Dispose().
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && _rijndaelManaged != null)
            {
                this._rijndaelManaged.Dispose();
                this._rijndaelManaged = null;
            }
        }

        /// <summary>
        /// methode that is called when an implementing class is disposed 
        /// with a parameter that marks that the method was explicitly called from a programm
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed because Dispose has already released everything.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
