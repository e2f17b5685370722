using System;
using System.Text;
using System.Text.RegularExpressions;
using Solratia.Common.Fehlercodes;
using Solratia.Common.Konstanten;

namespace Solratia.Common
{
    /// <summary>
    /// Klasse Base64
    /// </summary>
    public class Base64
    {
        #region Eigenschaften
        /// <summary>
        /// Eigenschaft zum Speichern des eigentlichen Wertes
        /// </summary>
        public string Value { get; set; }

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Konstruktor 
        /// </summary>
        public Base64()
        {
            Value = string.Empty;
        }

        /// <summary>
        /// Konstruktor 
        /// </summary>
        /// <param name="value">der zu codierene Wert</param>
        public Base64(string value)
        {
            this.Value = value;
        }

        #endregion

        #region Prüfmethoden

        /// <summary>
        /// methode zum prüfen ob der eigentliche Wert als Basis64 codiert ist
        /// </summary>
        /// <returns>true wenn Base64 codiert</returns>
        public bool IsBase64()
        {
            return IsBase64(Value);
        }

        /// <summary>
        /// methode zimu prüfen ob der Wert als Base64 codiert ist
        /// </summary>
        /// <param name="value">der zu prüfende Wert</param>
        /// <param name="encoding">das encoding der Zeichenkette</param>
        /// <returns>true wenn der Wert Base64 codiert ist</returns>
        public static bool IsBase64(string value, Encoding encoding)
        {
            try
            {
                // A null value throws on Trim and ends up in the catch, so it returns false.
                string str = value.Trim();

                // The length must be a multiple of 4, the characters must be A–Z, a–z, 0–9, '+' or
                // '/', and up to three '=' may come at the end. Whitespace-only input trims to an
                // empty string and passes.
                bool checkLengthAndPatter = str.Length % 4 == 0 && Regex.IsMatch(str, "^[a-zA-Z0-9\\+/]*={0,3}$", RegexOptions.None);

                // Wenn der Wert base64 codiert ist, muss es möglich sein
                // ihn zu decodieren nachzu prüfen ob der Wert Base64 codiert ist
                ToString(str, encoding);

                // The decode call above is made only for its exception: undecodable input throws
                // and returns false through the catch. Its result is discarded.
                return checkLengthAndPatter;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// methode zum prüfen ob der Wert als Base64 codiert ist
        /// es wird als encoding StandardEncoding aus dem Constant verwendet
        /// </summary>
        /// <param name="value">der zu prüfende Wert</param>
        /// <returns>true wenn der Wert Base64 codiert ist</returns>
        public static bool IsBase64(string value)
        {
            return IsBase64(value, Constant.StandardEncoding);
        }

        #endregion

        #region Codiermethoden

        /// <summary>
        /// methode zum codieren eines byt[]
        /// </summary>
        /// <param name="value">der zu codierende Wert</param>
        /// <returns>die Base64 codierte Zeichenkette</returns>
        public static string ToBase64(byte[] value)
        {
            try
            {
                // A null array throws inside Convert. The exception is rethrown as a
                // SolratiaException that carries the original message.
                return Convert.ToBase64String(value);
            }
            catch (Exception ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.Base64DecodeError, ex.Message));
            }
                  }

        /// <summary>
        /// methode zum codieren einer Zeichenkette
        /// es wird als encoding StandardEncoding aus dem Constant verwendet
        /// </summary>
        /// <param name="value">der zu codierende Wert</param>
        /// <returns>die Base64 codierte Zeichenkette</returns>
        public static string ToBase64(string value)
        {
            return ToBase64(value, Constant.StandardEncoding);
        }

        /// <summary>
        /// methode zum codieren einer Zeichenkette
        /// </summary>
        /// <param name="value">der zu codierende Wert</param>
        /// <param name="encoding">das encoding der Zeichenkette</param>
        /// <returns>die Base64 codierte Zeichenkette</returns>
        public static string ToBase64(string value, Encoding encoding)
        {
            try
            {
                // A null value throws in GetBytes and is wrapped the same way.
                return Convert.ToBase64String(encoding.GetBytes(value));
            }
            catch (Exception ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.Base64DecodeError, ex.Message));
            }
        }

        #endregion

        #region Decodiermethoden

        /// <summary>
        /// methode zum decodieren des eigentlichen Wertes
        /// </summary>
        /// <returns>der decodierte Wert</returns>
        public string ToString()
        {
            // This method has no override keyword, so it hides object.ToString. A call through an
            // object reference returns the type name instead of the decoded text.
            return ToString(this.Value);
        }

        /// <summary>
        /// methode zum decodieren eines als Base64 codierten Strings
        /// es wird als encoding StandardEncoding aus dem Constant verwendet
        /// </summary>
        /// <param name="value">der Base64 codierte Wert</param>
        /// <returns>der zu decodierende Wert</returns>
        public static string ToString(string value)
        {
            return ToString(value, Constant.StandardEncoding);
        }

        /// <summary>
        /// methode zum decodieren eines als Base64 codierten Strings
        /// </summary>
        /// <param name="value">der Base64 codierte Wert</param>
        /// <param name="encoding">das encoding der Zeichenkette</param>
        /// <returns>der zu decodierende Wert</returns>
        public static string ToString(string value, Encoding encoding)
        {
            try
            {
                // Null and whitespace give an empty string. ToByteArray has no such shortcut.
                if (string.IsNullOrWhiteSpace(value))
                {
                    return string.Empty;
                }

                byte[] bytes = Convert.FromBase64String(value);

                return encoding.GetString(bytes);
            }
            catch (Exception ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.Base64EncodeError, ex.Message));
            }
        }

        /// <summary>
        /// methode zum decodieren eines als Base64 codierten Strings
        /// </summary>
        /// <returns>der Byte Array</returns>
        public byte[] ToByteArray()
        {
            return ToByteArray(this.Value);
        }

        /// <summary>
        /// methode zum decodieren eines als Base64 codierten Strings
        /// </summary>
        /// <param name="value">der Base64 codierte Wert</param>
        /// <returns>der Byte Array</returns>
        public static byte[] ToByteArray(string value)
        {
            try
            {
                // Null or malformed input throws here and is wrapped in a SolratiaException.
                return Convert.FromBase64String(value);
            }
            catch (Exception ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.Base64EncodeError, ex.Message));
            }
        }
        #endregion
    }
}
