using System.ComponentModel;

namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// The Description on each member holds its German day name; Taeglich is written lowercase as
    /// "täglich".
    /// </summary>
    [Description("Tage")]
    public enum eTage
    {
        /// <summary>
        /// Days run Montag = 1 to Sonntag = 7, so they don't line up with DayOfWeek, where Sunday
        /// is 0. Taeglich = 8 sits outside the single-day range.
        /// </summary>
        None = 0,
        /// <summary>
        /// Montag
        /// </summary>
        [Description("Montag")]
        Montag = 1,
        /// <summary>
        /// Dienstag
        /// </summary>
        [Description("Dienstag")]
        Dienstag = 2,
        /// <summary>
        /// Mittwoch
        /// </summary>
        [Description("Mittwoch")]
        Mittwoch = 3,
        /// <summary>
        /// Donnerstag
        /// </summary>
        [Description("Donnerstag")]
        Donnerstag = 4,
        /// <summary>
        /// Freitag
        /// </summary>
        [Description("Freitag")]
        Freitag = 5,
        /// <summary>
        /// Samstag
        /// </summary>
        [Description("Samstag")]
        Samstag = 6,
        /// <summary>
        /// Sonntag
        /// </summary>
        [Description("Sonntag")]
        Sonntag = 7,

        /// <summary>
        /// Täglich
        /// </summary>
        [Description("täglich")]
        Taeglich = 8,
    }
}//-- Ns
