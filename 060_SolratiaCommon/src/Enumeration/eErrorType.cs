/*
 * Classifies how severe an error is; ErrorRepository reads it from the fourth semicolon field of
 * each line and keeps None when that field does not parse.
 */
using System.ComponentModel;

namespace Solratia.Common.Enumeration {
    /// <summary>
    /// Fehlerart
    /// </summary>
    [Description("Fehlerart")]
    public enum eErrorType {
        /// <summary>
        /// default: kein Fehler
        /// </summary>
        None = 0,
        [Description("Fehler")]
        Error = 1,
        [Description("Info")]
        Info = 2,
        [Description("Warnung")]
        Warning = 3,
        [Description("Kritisch")]
        Critical = 4
    }
}
