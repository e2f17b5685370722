/*
 * Records the compression and encryption algorithms applied to a payload, together with three
 * lengths stored as 64-bit values.
 */
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;

namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public enum CompressionAlg
    {
        /// <summary>
        /// NoneDefined (-1) differs from NONE (0), which is the enum default; ExtraData sets
        /// NoneDefined explicitly so an unset value stays recognisable.
        /// </summary>
        NoneDefined = -1,
        NONE,
        ZIP,
        GZIP
    }

    public enum EnryptionAlg
    {
        NoneDefined = -1,
        NONE,
        PKCS7 = 3
    }

    public class DataTransforms
    {
        public CompressionAlg CompressionAlg { get; set; }

        public EnryptionAlg EnryptionAlg { get; set; }

        public long Length1Plain { get; set; }

        public long Length2Compression { get; set; }

        public long Length3Encrypted { get; set; }
    }
}
