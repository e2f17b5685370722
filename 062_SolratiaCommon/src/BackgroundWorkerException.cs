using System;

namespace Solratia.Common
{
    /// <summary>
    /// Represents an exception which occurs during a <see cref="BackgroundWorker"/>
    /// class execution.
    /// <para>
    /// The exception carries with it the input which was being processed at the
    /// time of exception inside of this instance- talk about convenience.
    /// </para>
    /// <para>
    /// You can determine the type of input which caused the error through the
    /// @refbackgroundworkerexception.worker-argument property, which you can then
    /// cast back to its original type to decide to retry / exclude the worker
    /// item from processing again.
    /// </para></summary>
    public class BackgroundWorkerException :
        Exception
    {
        #region Properties

        /// <summary>
        /// Determines the actual worker argument which threw an exception.
        /// </summary>
        /// <remarks>
        /// The exception's handler knows as much as the original object: nothing. You can cast
        /// the <see cref="WorkerArgument"/> to its proper type if needed to properly determine
        /// how to handle the exception. Different items can be handled differently. </remarks>
        public object WorkerArgument
        {
            get;
            // The setter is private, so the argument is fixed once the exception is constructed.
            private set;
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the @refbackgroundworkerexception class with
        /// the actual input and message which threw the execution exception.
        /// </summary>
        /// <param name="workerArgument">Worker argument processed at time of failure.</param>
        /// <param name="innerException">The exception which was thrown
        /// in the execution workflow.</param>
        public BackgroundWorkerException(object workerArgument, Exception innerException)
            : base(null, innerException)
        {
            // The argument can be null, and it is stored unchanged so that handlers can cast it
            // back and decide whether to retry or skip the item.
            this.WorkerArgument = workerArgument;
        }
    }
}
