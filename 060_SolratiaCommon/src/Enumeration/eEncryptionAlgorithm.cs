using System.ComponentModel;

namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Der ausgewählte Verschlüsselungsalgorithmus.
    /// </summary>
    [Description("VerschluesselungAlgorithmus")]
    public enum eEncryptionAlgorithm
    {
        /// <summary>
        /// Es wird kein Verschlüsselungsalgorithmus verwendet.
        /// </summary>
        [Description("NONE")]
        None =0,
        /// <summary>
        /// Als Verschlüsselungsalgorithmus wird der PKCS7-Standard verwendet.
        /// </summary>
        [Description("PKCS7")]
        PKCS7 = 1,
    }
}//-- Ns
