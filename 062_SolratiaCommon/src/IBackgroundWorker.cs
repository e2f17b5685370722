using System;
using System.ComponentModel;

namespace Solratia.Common
{
    /// <summary>
    /// A wrapper interface which helps us keep track / re-create
    /// asynchronous workloads. We assume that Microsoft provides a fairly current implementation of
    /// @System.ComponentModel.BackgroundWorker so we want to be consistent with the
    /// behavior of that implementation; this basically proxies that Microsoft
    /// implementation.
    /// </summary>
    public interface IBackgroundWorker : IDisposable
    {
        /// <summary>
        /// Raised when work is completed inside of the worker.
        /// </summary>
        event RunWorkerCompletedEventHandler RunWorkerCompleted;

        /// <summary>
        /// Raised when the background worker begins processing.
        /// </summary>
        event DoWorkEventHandler DoWork;

        #region Methods

        /// <summary>
        /// Processes the work event without a parameter into a work vector.
        /// </summary>
        void RunWorkerAsync();

        /// <summary>
        /// Processes the work event with a send argument which is intended to be
        /// combined with the DoWork event.
        /// </summary>
        /// <param name="argument"></param>
        void RunWorkerAsync(object argument);
        #endregion

        #region Properties

        /// <summary>
        /// A flag which can control whether we cancel the worker,
        /// can be used to determine if we should cancel ongoing
        /// processing.
        /// </summary>
        bool IsBusy { get; }

        /// <summary>
        /// Determines if progress reporting is allowed.
        /// </summary>
        bool WorkerReportsProgress { get; set; }

        /// <summary>
        /// Determines if cancellation is allowed.
        /// </summary>
        bool WorkerSupportsCancellation { get; set; }

        /// <summary>
        /// Determines if cancellation is pending on the current processing event.
        /// </summary>
        bool CancellationPending { get; }
        #endregion

        #region Events

        /// <summary>
        /// Raised when progress is made on the processing estimate.
        /// </summary>
        event ProgressChangedEventHandler ProgressChanged;
        #endregion

        #region Methods

        /// <summary>
        /// Reports progress in the background worker.
        /// </summary>
        /// <param name="percentProgress">Progress in percent (0-100)</param>
        /// <param name="message">State information to pass back to listeners</param>
        void ReportProgress(int percentProgress, object message);

        /// <summary>
        /// Cancels the background worker process.
        /// </summary>
        void CancelAsync();

        /// <summary>
        /// Reports progress on execution without an additional message
        /// parameter.
        /// </summary>
        /// <param name="percentProgress">See ReportProgress(int, object)</param>
        void ReportProgress(int percentProgress);
        #endregion
    }
}
