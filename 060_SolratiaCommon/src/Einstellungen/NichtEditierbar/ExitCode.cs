using Solratia.Common.Enumeration;

namespace Solratia.Common.Einstellungen.NichtEditierbar
{
    /// <summary>
    /// Abbildung des letzten Rückgabewertes des Programms
    /// </summary>
    public class ExitCode : FixedSetting<enmExitCode>
    {
        /// <summary>
        /// Wraps the program's exit code as a fixed setting. The value is stored unchanged.
        /// </summary>
        public ExitCode(enmExitCode value) : base(value)
        {

        }
    }
}
