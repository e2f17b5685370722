/*
 * Lifecycle states for a processing run, from initialization to outcome.
 */
namespace SOLRATIA.Crypt.Api
{
    public enum ProcessingState
    {
        Initialized,
        Working,
        Success,
        Warning,
        Error
    }
}
