using System.ComponentModel;

namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Der Schweregrad des Transportberichts.
    /// </summary>     
    [Description("extraReportTransport")]
    public enum eReportTransportWeight
    {
        /// <summary>
        /// Unbestimmt.
        /// </summary>
        [Description("")]
        None = 0,
        /// <summary>
        /// Information.
        /// </summary>
        [Description("INFO")]
        Info = 1,
        /// <summary>
        /// Warnung.
        /// </summary>
        [Description("WARNING")]
        Warning = 2,
        /// <summary>
        /// Fehler.
        /// </summary>
        [Description("ERROR")]
        Error = 3
    }
}//-- Ns
