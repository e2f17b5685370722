using System.Linq;
using System.Text;

namespace SOLRATIA.ExtraGenerator.Din66303Drv8
{
  /// <summary>
  /// Encodes text by converting it to Latin-1 bytes and then swapping them through the shared
  /// table. Each char yields exactly one byte.
  /// </summary>
  public sealed class Din66303Drv8Encoder
    : Encoder
  {
    internal Din66303Drv8Encoder()
    {
    }

    // <summary>
    // Chars from <c>charIndex</c> forward are converted and stored in <c>bytes</c> beginning at index
    // <c>byteIndex</c>. At most <c>charCount</c> chars will be encoded.
    // </summary>
    public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex, bool flush)
    {
      if (bytes == null || bytes.Length < 1)
      {
        return 0;
      }

      // The whole array is converted, not just the requested range. This lets convertedBytes be
      // indexed by char position, because Latin-1 uses one byte per char.
      var convertedBytes = Encoding.GetEncoding("iso-8859-1").GetBytes(chars)
        .Select(TranslateCharacter).ToList();
      // The caller must leave room for charCount bytes from byteIndex onward.
      for (int i = charIndex; i < charIndex + charCount; i++)
      {
        bytes[byteIndex + (i - charIndex)] = convertedBytes[i];
      }

      // The byte count equals charCount because the encoding is one byte per char.
      return charCount;
    }

    // <summary>
    // Returns the number of bytes produced by encoding <c>count</c> chars of <c>chars</c>
    // beginning at index <c>index</c>.
    // </summary>
    public override int GetByteCount(char[] chars, int index, int count, bool flush)
    {
      var bytes = new System.Collections.Generic.List<byte>();
      var charBytes = Encoding.GetEncoding("iso-8859-1").GetBytes(chars);

      for (int i = index; i < index + count; i++)
      {
        bytes.Add(TranslateCharacter(charBytes[i]));
      }

      return bytes.Count;
    }

    /// <summary>
    /// Looks up by value and returns the key, so Latin-1 0xC4 becomes 0x5B. Bytes not in the table
    /// pass through unchanged.
    /// </summary>
    private static byte TranslateCharacter(byte b)
    {
      foreach (var kvp in Din66303Drv8Mapping.mappingDictionary)
      {
        if (kvp.Value.Equals(b))
        {
          return kvp.Key;
        }
      }
      return b;
    }
  }
}
