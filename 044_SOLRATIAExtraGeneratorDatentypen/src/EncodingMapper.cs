/*
 * Translates between the CharacterEncoding enum and .NET Encoding objects or encoding names. The
 * enum overload returns an Encoding instance, creating a new Din66303Drv8 for I8 and returning the
 * shared Constant.Utf8Encoding for U8. The string overload maps a name back to the enum using
 * case-insensitive ordinal comparison. Both overloads fall back to ISO-8859-1 (I1) for anything
 * they do not recognise, including None and null.
 */
using System;
using System.Text;
using SOLRATIA.ExtraGenerator.Constant;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Din66303Drv8;

namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public class EncodingMapper
    {
        public Encoding GetCharacterEncoding(CharacterEncoding encoding)
        {
            switch (encoding)
            {
                case CharacterEncoding.I1:
                    return Encoding.GetEncoding("iso-8859-1");

                case CharacterEncoding.I5:
                    return Encoding.GetEncoding("iso-8859-15");

                case CharacterEncoding.I7:
                    return Encoding.UTF7;

                case CharacterEncoding.I8:
                    // I8 has no framework encoding, so a new instance of this Encoding subclass is
                    // created on each call.
                    return new SOLRATIA.ExtraGenerator.Din66303Drv8.Din66303Drv8();

                case CharacterEncoding.EB:
                    return Encoding.GetEncoding("IBM273");

                case CharacterEncoding.P8:
                    return Encoding.GetEncoding("ibm850");

                case CharacterEncoding.BI:
                    return Encoding.ASCII;

                case CharacterEncoding.U8:
                    return Constant.Constant.Utf8Encoding;

                // None and any undefined enum value fall back to ISO-8859-1, the same default the
                // string overload uses.
                default:
                    return Encoding.GetEncoding("iso-8859-1");
            }
        }

        /// <summary>
        /// Accepts the names passed to Encoding.GetEncoding above, plus "utf-7", "ascii", "utf-8"
        /// and "DIN 66303 DRV8". Only these exact spellings match, so aliases such as "latin1" or
        /// "UTF8" fall through to I1.
        /// </summary>
        public CharacterEncoding GetCharacterEncoding(string encoding)
        {
            if (string.Equals(encoding, "iso-8859-1", StringComparison.OrdinalIgnoreCase))
            {
                return CharacterEncoding.I1;
            }
            if (string.Equals(encoding, "iso-8859-15", StringComparison.OrdinalIgnoreCase))
            {
                return CharacterEncoding.I5;
            }
            if (string.Equals(encoding, "utf-7", StringComparison.OrdinalIgnoreCase))
            {
                return CharacterEncoding.I7;
            }
            if (string.Equals(encoding, "DIN 66303 DRV8", StringComparison.OrdinalIgnoreCase))
            {
                return CharacterEncoding.I8;
            }
            if (string.Equals(encoding, "IBM273", StringComparison.OrdinalIgnoreCase))
            {
                return CharacterEncoding.EB;
            }
            if (string.Equals(encoding, "ibm850", StringComparison.OrdinalIgnoreCase))
            {
                return CharacterEncoding.P8;
            }
            if (string.Equals(encoding, "ascii", StringComparison.OrdinalIgnoreCase))
            {
                return CharacterEncoding.BI;
            }
            if (string.Equals(encoding, "utf-8", StringComparison.OrdinalIgnoreCase))
            {
                return CharacterEncoding.U8;
            }

            // Null or unrecognised names, after all the checks above have failed, default to I1.
            return CharacterEncoding.I1;
        }
    }
}
