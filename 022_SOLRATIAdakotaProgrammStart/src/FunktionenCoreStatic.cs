using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.ProgrammStart
{
    /// <summary>
    /// Funktionen, die kein zugriff auf öffentliche Funktionen benötigen
    /// </summary>
    public class FunktionenCoreStatic
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FunktionenCoreStatic"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public FunktionenCoreStatic(ILogger<FunktionenCoreStatic> logger)
        {
        // Stores the injected logger; a null argument is accepted unchecked, so later use of
        // Logger would fail then.
        Logger = logger;
        }

        /// <summary>
        /// Getter-only, so the logger is fixed at construction.
        /// </summary>
        private ILogger<FunktionenCoreStatic> Logger { get; }

    }
}
