using Solratia.Common.Enumeration;

namespace Solratia.Common.Einstellungen.Editierbar
{
    /// <summary>
    /// Abbildung, ob Trace-Datenbanktabelle (SYSTEM_AKTIONEN) beschrieben werden soll
    /// </summary>
    public class TraceEnabled : EditableSetting<bool>
    {
        /// <summary>
        /// Whether trace records are written. The initial value is also kept as the reset value.
        /// </summary>
        public TraceEnabled(bool value, bool required, string description)
            : base(value, required, description) { }
    }
}
