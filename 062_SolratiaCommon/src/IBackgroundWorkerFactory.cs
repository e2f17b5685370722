namespace Solratia.Common
{
    /// <summary>
    /// An abstract factory method / interface which makes it easier
    /// to ensure background workers get created consistently
    /// in the application. This makes it easier to work with dependency
    /// injection and other storage methods for retrieving background workers
    /// since you wont have to create anything explicitly in the code.
    /// </summary>
    /// <remarks>
    /// It is tempting to try to simply convert BackgtoundWorker instances to
    /// singletons in the application - just remove the whole object construction
    /// in favor of a singleton. Note that the caller is responsible for ensuring
    /// the background worker is completed!
    /// </remarks>
    public interface IBackgroundWorkerFactory
    {
        /// <summary>
        /// Produces a new @IBackgroundWorker instance.
        /// </summary>
        /// <returns>A new instance of an @IBackgroundWorker.</returns>
        IBackgroundWorker GetWorker();
    }
}
