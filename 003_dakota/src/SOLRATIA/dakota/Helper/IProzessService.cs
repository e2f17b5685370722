using System.Collections.Generic;

namespace SOLRATIA.dakota.Helper
{
    /// <summary>
    /// Schnittstelle der Prozess- und Benutzerabfragen.
    /// </summary>
    public interface IProzessService
    {
        /// <summary>
        /// Liefert die SID des Prozessbesitzers zur Process-ID zurueck.
        /// </summary>
        string GetProcessOwnerSid(int pid);

        /// <summary>
        /// True if a process with one of the names, other than the caller, runs for any user.
        /// </summary>
        bool WirdProgrammAusgefuehrt(IEnumerable<string> programmNamen, out string programmBeschreibung);

        /// <summary>
        /// Like the method above, but only processes whose owner SID equals sid, ignoring case, are
        /// counted. A blank sid matches every owner.
        /// </summary>
        bool WirdProgrammVonBenutzerAusgefuehrt(IEnumerable<string> programmNamen, string sid, out string programmBeschreibung);
    }
}
