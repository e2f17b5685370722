using System.ComponentModel;

namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Die möglichen Zeichenkodierungen.
    /// </summary>
    [Description("Encoding")]
    public enum eCharacterEncoding
    {
        /// <summary>
        /// Unbekannt
        /// </summary>
        [Description("NONE")]
        None = 0,
        /// <summary>
        /// Den Zeichensatz aus der Meldungsdatei ermitteln.
        /// </summary>
        [Description("I1")]
        I1,
        /// <summary>
        /// 7-Bit-Kodierung UTF.
        /// </summary>
        [Description("I5")]
        I5,
        /// <summary>
        /// 7-Bit-Kodierng ISO.
        /// </summary>
        [Description("I7")]
        I7,
        /// <summary>
        /// 8-Bit-Kodierung UTF.
        /// </summary>
        [Description("I8")]
        I8,
        /// <summary>
        /// EBCDIC-Kodierung.
        /// </summary>
        [Description("EB")]
        EB,
        /// <summary>
        /// IBM PC Kodierung.
        /// </summary>
        [Description("P8")]
        P8,
        /// <summary>
        /// Binärkodierung.
        /// </summary>
        [Description("BI")]
        BI,
        /// <summary>
        /// UTF-8-Kodierung.
        /// </summary>
        [Description("UTF-8")]
        UTF8
    }
}//-- Ns
