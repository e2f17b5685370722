namespace Solratia.Common
{
    /// <summary>
    /// Simple implementation of a <see cref="IBackgroundWorkerFactory"/> which delegates creation to allow overrides.
    /// </summary>
    public class BackgroundWorkerFactory : IBackgroundWorkerFactory
    {
        #region Methods 
        /// <summary>
        /// Creates a new instance of a <see cref="IBackgroundWorker"/> for processing.
        /// </summary>
        /// <returns>
        /// An initialized <see cref="IBackgroundWorker"/> instance prepared for execution.
        /// </returns>
        IBackgroundWorker IBackgroundWorkerFactory.GetWorker()
        {
            //delegate creation to a protected method so that we can provide test-specific implementations.
            return this.GetWorker();
        }

        /// <summary>
        /// Creates an @IBackgroundWorker instance for processing.
        /// </summary>
        protected IBackgroundWorker GetWorker()
        {
            //under normal circumstances, just return our wrapper class.
            return new BackgroundWorkerWrapper();
        }
        #endregion
    }
}
