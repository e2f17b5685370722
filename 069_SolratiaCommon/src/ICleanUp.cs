using System.Threading.Tasks;

namespace Solratia.Common
{
    /// <summary>
    /// Interface für das Aufräumen eines Tools (wird von StartBase.CleanUp aufgerufen).
    /// </summary>
    public interface ICleanUp
    {
        /// <summary>
        /// Räumt das aktuelle Tool auf.
        /// </summary>
        Task DoCleanUpAsync();
    }
}
