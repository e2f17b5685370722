namespace Solratia.Common
{
    /// <summary>
    /// Factory implementation which produces <see cref="SynchronousBackgroundWorker"/>
    /// instances. This worker is primarily intended for use in unit-testing scenarios;
    /// Use the <see cref="BackgroundWorkerFactory"/> for general-purpose worker usage.
    /// </summary>
    public class SynchronousBackgroundWorkerFactory :
        IBackgroundWorkerFactory
    {
        /// <summary>
        /// Where > 0, this is the number of items to process before cancelling the worker.
        /// </summary>
        public int CancelWorkerAfterCountProcessing { get; set; }

        /// <summary>
        /// Produces a new instance of a <see cref="SynchronousBackgroundWorker"/>.
        /// </summary>
        /// <returns>Creates a new instance of a <see cref="SynchronousBackgroundWorker"/>.</returns>
        public IBackgroundWorker GetWorker()
        {
            // Any value of zero or less gives a worker whose cancellation count-down is off.
            if (CancelWorkerAfterCountProcessing > 0)
            {
                // Each worker gets its own copy of the count, so reads on one worker do not affect
                // the others made by this factory.
                return new SynchronousBackgroundWorker(CancelWorkerAfterCountProcessing);
            }
            else
            {
                return new SynchronousBackgroundWorker();
            }
        }
    }
}
