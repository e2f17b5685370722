/*
 * Holds Base64 text in Value and offers static helpers that encode bytes or text to Base64, decode
 * Base64 back to bytes or text, and test whether a string is Base64. The instance methods pass
 * Value to those static helpers. Text conversions use DakotaConstant.StandardEncoding unless an
 * encoding is given. Every encoding or decoding failure is rethrown as a plain Exception whose
 * message includes the caught exception.
 */
using SOLRATIA.dakota.Konstanten;
using System;
using System.Text;
using System.Text.RegularExpressions;
using static SOLRATIA.dakota.Extensions.StringExtensions;

namespace SOLRATIA.dakota.Datentypen
{
    public class Base64
    {
        #region Konstruktoren

        public Base64()
        {
            // Starts with an empty string rather than null, so the instance methods never begin
            // from a null Value.
            Value = string.Empty;
        }

        public Base64(string value)
        {
            Value = value;
        }

        #endregion

        #region Eigenschaften

        public string Value { get; set; }

        #endregion

        #region Methoden

        /// <summary>
        /// Testet, ob es sich bei dem übergebenen Wert um einen Base64-String handelt
        /// </summary>
        public static bool IsBase64(string value, Encoding encoding)
        {
            try
            {
                // https://stackoverflow.com/questions/6309379/how-to-check-for-a-valid-base64-encoded-string
                var trimmedValue = value.Trim();
                // The length must be a multiple of four and the text may hold only Base64
                // characters plus up to three trailing '='. For example, "QUJD" passes, while
                // "QUJ" fails the length check.
                var returnValue = (trimmedValue.Length % 4 == 0) && Regex.IsMatch(trimmedValue, "^[a-zA-Z0-9\\+/]*={0,3}$", RegexOptions.None);

                // The decoded text is discarded; the call is made so that input which cannot be
                // decoded throws and ends in the catch.
                ToString(trimmedValue, encoding);
                return returnValue;
            }
            catch
            {
                // Any exception, including a null value reaching Trim, makes the check report
                // false instead of throwing.
                return false;
            }
        }

        public static bool IsBase64(string value)
        {
            return IsBase64(value, DakotaConstant.StandardEncoding);
        }

        public static string ToBase64(byte[] value)
        {
            try
            {
                return Convert.ToBase64String(value);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception($"Die Base64-Kodierung ist nicht möglich! {ex}");
            }
        }

        public static string ToBase64(string value)
        {
            return ToBase64(value, DakotaConstant.StandardEncoding);
        }

        public static string ToBase64(string value, Encoding encoding)
        {
            try
            {
                return Convert.ToBase64String(encoding.GetBytes(value));
            }
            catch (System.Exception ex)
            {
                throw new System.Exception($"Die Base64-Kodierung ist nicht möglich! {ex}");
            }
        }

        public static byte[] ToByteArray(string value)
        {
            try
            {
                return Convert.FromBase64String(value);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception($"Die Base64-Dekodierung ist nicht möglich! {ex}");
            }
        }

        public static string ToString(string value)
        {
            return ToString(value, DakotaConstant.StandardEncoding);
        }

        public static string ToString(string value, Encoding encoding)
        {
            try
            {
                // When IsEmpty reports the value empty, an empty string is returned without
                // calling Convert.
                if (value.IsEmpty()) return string.Empty;
                else
                {
                    var base64String = Convert.FromBase64String(value);
                    return encoding.GetString(base64String);
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception($"Die Base64-Dekodierung ist nicht möglich! {ex}");
            }
        }

        public bool IsBase64()
        {
            return IsBase64(Value);
        }

        public byte[] ToByteArray()
        {
            return ToByteArray(Value);
        }

        /// <summary>
        /// The new modifier hides object.ToString rather than overriding it, so a call through an
        /// object reference does not decode Value.
        /// </summary>
        public new string ToString()
        {
            return ToString(Value);
        }

        #endregion
    }
}
