using System.ComponentModel;

namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Der ausgewählte Komprimierungsalgorithmus.
    /// </summary>
    [Description("KomprimierungAlgorithmus")]
    public enum eCompressionAlgorithm
    {
        /// <summary>
        /// Es wird kein Komprimierungsalgorithmus verwendet.
        /// </summary>
        [Description("NONE")]
        None =0,
        /// <summary>
        /// Als Komprimierungsalgorithmus wird der öffentliche GZIP-Standard verwendet.
        /// </summary>
        [Description("ZIP")]
        Zip= 1,
    }
}//-- Ns
