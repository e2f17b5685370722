using System.ComponentModel;

namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Die möglichen Status
    /// </summary>
    public enum eStatus
    {
        /// <summary>
        /// Unbestimmt
        /// </summary>
        [Description("")]
        None = 0,
    }
}//-- Ns
