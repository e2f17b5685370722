using Solratia.Common.Enumeration;
using Solratia.Common.Fehlercodes;

namespace Solratia.Common
{
    /// <summary>
    /// Eine abstrakte Klasse zur einheitlichen Meldung über die Datenabholung und -übergabe
    /// </summary>
    public abstract class FileMessageCore : Message
    {
        /// <inheritdoc />
        protected FileMessageCore(ErrorCode errorCode, params object[] variables) : base(errorCode, variables)
        {
        }

        /// <summary>
        /// Eine ggf. anwendungsspezifische Verwendung ermöglicht die 
        /// Unterscheidung der Fehlermeldung für unterschiedliche (Daten-)Typen
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Der Status des Eintrags <see cref="Solratia.Common.Enumeration.eStatus"/>
        /// </summary>
        public eStatus Status { get; set; }
    }
}
