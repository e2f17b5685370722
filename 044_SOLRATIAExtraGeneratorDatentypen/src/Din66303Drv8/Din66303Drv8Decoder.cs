using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace SOLRATIA.ExtraGenerator.Din66303Drv8
{
  /// <summary>
  /// Decodes DRV8 bytes by swapping them through the shared table and then reading the result as
  /// Latin-1, one char per byte.
  /// </summary>
  public sealed class Din66303Drv8Decoder
    : Decoder
  {
    internal Din66303Drv8Decoder()
    {
    }

    // <summary>
    // Returns the number of chars produced by decoding <c>count</c> bytes of <c>bytes</c>
    // beginning at index <c>index</c>.
    // </summary>
    public override int GetCharCount(byte[] bytes, int index, int count)
    {
      // One char per byte, so the count passes through unchanged.
      return count;
    }

    // <summary>
    // Bytes from <c>byteIndex</c> forward are decoded and stored in <c>chars</c> beginning at
    // index <c>charIndex</c>. At most <c>byteCount</c> chars will be decoded.
    // </summary>
    public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
    {
      if (chars == null || chars.Length < 1)
      {
        return 0;
      }

      // The whole buffer is decoded so decodedBytes lines up with byte positions. Only byteIndex
      // to byteIndex+byteCount is then copied.
      char[] decodedBytes = DecodeBytes(bytes);

      for (int i = byteIndex; i < byteIndex + byteCount; i++)
      {
        chars[charIndex + (i - byteIndex)] = decodedBytes[i];
      }

      return byteCount;
    }

    private static char[] DecodeBytes(byte[] bytes)
    {
      var decodedBytes = new List<byte>();

      foreach (byte b in bytes)
      {
        decodedBytes.Add(TranslateByte(b));
      }

      return Encoding.GetEncoding("iso-8859-1").GetChars(decodedBytes.ToArray());
    }

    /// <summary>
    /// Looks up by key and returns the value, so 0x5B becomes 0xC4 (Ä). Bytes not in the table pass
    /// through unchanged.
    /// </summary>
    private static byte TranslateByte(byte b)
    {
      foreach (var kvp in Din66303Drv8Mapping.mappingDictionary)
      {
        if (kvp.Key.Equals(b))
        {
          return kvp.Value;
        }
      }
      return b;
    }
  }
}
