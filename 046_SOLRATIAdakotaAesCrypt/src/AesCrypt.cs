/*
 * Encrypts and decrypts strings and text files with AES-128 in CBC mode with PKCS7 padding, with
 * the ciphertext stored as Base64. The string methods pair UTF-8 conversion and Base64 with a
 * cipher built by GetAes. The file methods read the whole source with the project's standard
 * encoding, pass the content through the matching string method and write the result to the
 * target. Failures are reported through the out parameter err, which stays empty on success, and
 * the file methods also return false.
 */
using System;
using System.IO;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Extensions;
using System.Security.Cryptography;
using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota.AesCrypt
{
    public class AesCrypt
    {
        /// <summary>
        /// Reverses VerschluesselnToBase64 in three steps: Base64 to bytes, AES decryption, then
        /// UTF-8 decoding. Malformed Base64, a byte length that is not a multiple of 16 or bad
        /// padding throws, and the exception is caught. Callers must test err rather than the
        /// return value, because a correctly decrypted empty text also comes back empty.
        /// </summary>
        public string Entschluesseln(string base64AesText, out string err)
        {
            err = string.Empty;
            byte[] bytesToBeDecrypted;
            string texZumVerschluesseln;

            try
            {
                bytesToBeDecrypted = Convert.FromBase64String(base64AesText);
                using (Aes aes = GetAes("<SECRET_KEY>"))
                {
                    texZumVerschluesseln = System.Text.Encoding.UTF8.GetString(Decrypt(bytesToBeDecrypted, aes));
                }

            }
            catch (Exception ex)
            {
                err = "Das Entschlüsseln ist nicht möglich! " + GetExceptionMessage(ex);
                return string.Empty;
            }

            return texZumVerschluesseln;
        }

        /// <summary>
        /// Leaves no target file behind when it fails, because a failed write deletes the partly
        /// written file.
        /// </summary>
        public bool EntschluessleDatei(string quellDatei, string zielDatei, out string err)
        {
            err = string.Empty;

            if (!File.Exists(quellDatei))
            {
                err = $"Die Datei \"{quellDatei}\" existiert nicht!";
                return false;
            }
            var encodedBase64String = string.Empty;
            try
            {
                using (StreamReader sr = new StreamReader(quellDatei, DakotaConstant.StandardEncoding))
                {
                    encodedBase64String = sr.ReadToEnd();
                }

            }
            catch (Exception ex)
            {
                err = $"Das Lesen der Datei \"{quellDatei}\" ist nicht möglich! " + ex.Message;
                return false;
            }

            // An empty source counts as success but returns before writing, so no target file is
            // created or overwritten.
            if (encodedBase64String.IsEmpty()) return true;
            // Decryption failures keep the message from Entschluesseln, prefixed with the source
            // file name.
            string resultString = Entschluesseln(encodedBase64String, out err);
            if (!err.IsEmpty())
            {
                err = $"Das Lesen der Datei \"{quellDatei}\" ist nicht möglich! " + err;
                return false;
            }

            try
            {
                using (StreamWriter sw = new StreamWriter(zielDatei, false, DakotaConstant.StandardEncoding))
                {
                    sw.Write(resultString);
                }

            }
            catch (Exception ex)
            {
                err = $"Die Datei \"{zielDatei}\" kann nicht geschrieben werden! " + ex.Message;
                // Removes a partly written target, and a failing delete is swallowed so the write
                // error stays in err.
                try
                {
                    File.Delete(zielDatei);
                }
                catch
                {
                    // ignored
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// A 5-byte UTF-8 text pads to one 16-byte block, which gives 24 Base64 characters. A
        /// 16-byte text gains a full padding block and becomes 32 bytes, which gives 44 characters.
        /// </summary>
        public string VerschluesselnToBase64(string text, out string err)
        {
            err = string.Empty;
            byte[] bytesToEncrypt;
            string base64String;
            try
            {
                bytesToEncrypt = System.Text.Encoding.UTF8.GetBytes(text);
                using (Aes aes = GetAes("<SECRET_KEY>"))
                {
                    base64String = Convert.ToBase64String(Encrypt(bytesToEncrypt, aes));
                }
            }
            catch (Exception ex)
            {
                err = "Das Verschlüsseln ist nicht möglich! " + GetExceptionMessage(ex);
                return string.Empty;
            }

            return base64String;
        }

        public bool VerschluessleDatei(string quellDatei, string zielDatei, out string err)
        {
            if (!File.Exists(quellDatei))
            {
                err = $"Die Datei \"{quellDatei}\" existiert nicht!";
                return false;
            }
            string fileContentSource = string.Empty;
            try
            {
                using (StreamReader sr = new StreamReader(quellDatei, DakotaConstant.StandardEncoding))
                {
                    fileContentSource = sr.ReadToEnd();
                }
                    
            }
            catch (Exception ex)
            {
                err =  $"Das Lesen der Datei \"{quellDatei}\" ist nicht möglich! " + ex.Message;
                return false;
            }

            // A source that Base64Helper judges to be Base64 is decoded first, so its decoded text
            // is what gets encrypted. Decrypting that target later yields the decoded text, not
            // the source's original Base64 form.
            if (Base64Helper.IsBase64(fileContentSource))
            {
                try
                {
                    fileContentSource =
                        Base64Helper.Decode(fileContentSource, DakotaConstant.StandardEncoding);
                }
                catch (Exception ex)
                {
                    err = $"Das Dekodieren der Datei \"{quellDatei}\" ist nicht möglich! {ex.ToString()}";
                    return false;
                }
            }

            // Unlike the decryption path, the error from VerschluesselnToBase64 is passed on
            // without the file name.
            var resultBase64String = VerschluesselnToBase64(fileContentSource, out err);
            if (!err.IsEmpty()) return false;

            try
            {
                using (StreamWriter sw = new StreamWriter(zielDatei, false, DakotaConstant.StandardEncoding))
                {
                    sw.Write(resultBase64String);
                }
                   
            }
            catch (Exception ex) 
            {
                err = $"Die Datei \"{zielDatei}\" kann nicht geschrieben werden! " + ex.Message;
                try
                {
                    File.Delete(zielDatei);
                }
                catch
                {
                    // ignored
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// TransformFinalBlock handles the whole buffer in one call and strips the PKCS7 padding.
        /// It throws on a wrong length or padding, and the callers catch this.
        /// </summary>
        private byte[] Decrypt(byte[] encryptedData, SymmetricAlgorithm aes)
        {
            var decryptor = aes.CreateDecryptor();
            return decryptor.TransformFinalBlock(encryptedData, 0, encryptedData.Length);
        }

        private byte[] Encrypt(byte[] plainBytes, SymmetricAlgorithm aes)
        {
            var encryptor = aes.CreateEncryptor();
            return encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);
        }

        /// <summary>
        /// Decrypt only recovers text encrypted here because both directions build the same key and
        /// IV from the same string.
        /// </summary>
        private Aes GetAes(string secretKey)
        {
            byte[] data = new byte[16];
            byte[] secretkeyBytes = System.Text.Encoding.UTF8.GetBytes(secretKey);
            // The UTF-8 key bytes are cut to 16, and a shorter key leaves the remaining bytes of
            // data at zero.
            Array.Copy(secretkeyBytes, data, Math.Min(data.Length, secretkeyBytes.Length));
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.KeySize = 128;
            aes.BlockSize = 128;
            aes.Key = data;
            // The same 16 bytes serve as both key and IV.
            aes.IV = data;
            return aes;
        }

        /// <summary>
        /// Walks the InnerException chain until it reaches null, appending each level's ToString
        /// after the outer exception, separated by spaces.
        /// </summary>
        private string GetExceptionMessage(Exception ex)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(ex.ToString());
            var innerex = ex;
            while (true)
            {
                if (innerex.InnerException == null) break;
                sb.Append(' ');
                sb.Append(innerex.InnerException.ToString());
                innerex = innerex.InnerException;
            }

            return sb.ToString();
        }
    }
}
