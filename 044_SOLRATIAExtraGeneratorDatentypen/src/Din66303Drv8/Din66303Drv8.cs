using System.Text;

namespace SOLRATIA.ExtraGenerator.Din66303Drv8
{
  /// <summary>
  /// Zeichensatz DIN 66303 DRV8 (Schluessel I8): Latin-1 mit den deutschen Sonderzeichen auf den
  /// Plaetzen der Tabelle in <see cref="Din66303Drv8Mapping"/>. Ein Byte je Zeichen; die Arbeit tun
  /// <see cref="Din66303Drv8Encoder"/> und <see cref="Din66303Drv8Decoder"/>.
  /// </summary>
  public sealed class Din66303Drv8
    : Encoding
  {
    public override string EncodingName => "DIN 66303 DRV8";

    public override int GetByteCount(char[] chars, int index, int count)
    {
      return GetEncoder().GetByteCount(chars, index, count, true);
    }

    public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
    {
      return GetEncoder().GetBytes(chars, charIndex, charCount, bytes, byteIndex, true);
    }

    public override int GetCharCount(byte[] bytes, int index, int count)
    {
      return GetDecoder().GetCharCount(bytes, index, count);
    }

    public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
    {
      return GetDecoder().GetChars(bytes, byteIndex, byteCount, chars, charIndex);
    }

    public override int GetMaxByteCount(int charCount)
    {
      return charCount;
    }

    public override int GetMaxCharCount(int byteCount)
    {
      return byteCount;
    }

    public override Encoder GetEncoder()
    {
      return new Din66303Drv8Encoder();
    }

    public override Decoder GetDecoder()
    {
      return new Din66303Drv8Decoder();
    }
  }
}
