using System;
using System.Text;

namespace SOLRATIA.dakota.Datentypen;

/// <summary>
///     Helper class for base64 encoding and decoding
/// </summary>
public static class Base64Helper
{
    /// <summary>
    ///     Decodes a Base64 string to a string
    /// </summary>
    /// <param name="base64">Base64 encoded string</param>
    /// <param name="encoding">Text encoding (default: UTF8)</param>
    /// <returns>Decoded string</returns>
    public static string Decode(string base64, Encoding? encoding = null)
    {
        // A null or empty input gives an empty string instead of throwing. Malformed Base64 still
        // throws FormatException.
        if (string.IsNullOrEmpty(base64))
            return string.Empty;

        encoding ??= Encoding.UTF8;

        var bytes = Convert.FromBase64String(base64);
        return encoding.GetString(bytes);
    }

    /// <summary>
    ///     Decodes a Base64 string to a byte array without text conversion
    /// </summary>
    /// <param name="base64">Base64 encoded string</param>
    /// <returns>Byte array</returns>
    public static byte[] DecodeToBytes(string base64)
    {
        // There is no empty check here, unlike Decode, so null goes straight to
        // Convert.FromBase64String.
        return Convert.FromBase64String(base64);
    }

    /// <summary>
    ///     Encodes a string to Base64
    /// </summary>
    /// <param name="value">String to encode</param>
    /// <param name="encoding">Text encoding (default: UTF8)</param>
    /// <returns>Base64 encoded string</returns>
    public static string Encode(string value, Encoding? encoding = null)
    {
        // Null is rejected here, while an empty string encodes to an empty result.
        if (value == null)
            throw new ArgumentNullException(nameof(value));

        encoding ??= Encoding.UTF8;

        var bytes = encoding.GetBytes(value);
        return Convert.ToBase64String(bytes);
    }

    /// <summary>
    ///     Encodes a byte array to Base64
    /// </summary>
    /// <param name="value">Byte array to encode</param>
    /// <returns>Base64 encoded string</returns>
    public static string Encode(byte[] value)
    {
        if (value == null)
            throw new ArgumentNullException(nameof(value));

        return Convert.ToBase64String(value);
    }

    /// <summary>
    ///     Checks if a string is a valid Base64 string
    /// </summary>
    /// <param name="value">String to check</param>
    /// <returns>True if valid Base64</returns>
    public static bool IsBase64(string value)
    {
        if (string.IsNullOrEmpty(value))
            return false;

        try
        {
            // Decoded Base64 is never longer than three quarters of its input, so a buffer of
            // value.Length bytes is always large enough. A false result therefore means the text
            // is malformed, not that the buffer is too small.
            return Convert.TryFromBase64String(value, new Span<byte>(new byte[value.Length]), out _);
        }
        catch
        {
            return false;
        }
    }
}
