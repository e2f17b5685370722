/*
 * Holds one byte-to-byte table used in both directions: every pair is listed twice, once each way,
 * so a byte mapped twice comes back unchanged. All sixteen keys are distinct; a duplicate key
 * would make the Dictionary initializer throw when the type is first used.
 */
using System.Collections.Generic;

namespace SOLRATIA.ExtraGenerator.Din66303Drv8
{
  internal static class Din66303Drv8Mapping
  {
    internal static readonly Dictionary<byte, byte> mappingDictionary =
      new Dictionary<byte, byte>()
      {
        { 0xA7, 0x40 },
        { 0xC4, 0x5B },
        { 0xD6, 0x5C },
        { 0xDC, 0x5D },
        { 0xE4, 0x7B },
        { 0xF6, 0x7C },
        { 0xFC, 0x7D },
        { 0xDF, 0x7E },

        { 0x40, 0xA7 },
        { 0x5B, 0xC4 },
        { 0x5C, 0xD6 },
        { 0x5D, 0xDC },
        { 0x7E, 0xDF },
        { 0x7B, 0xE4 },
        { 0x7C, 0xF6 },
        { 0x7D, 0xFC }
      };
  }
}
