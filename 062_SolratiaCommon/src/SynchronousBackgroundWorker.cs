using System.ComponentModel;

namespace Solratia.Common
{
    /// <summary>
    /// Provides a <see cref="IBackgroundWorker"/> which
    /// does not run on a separate thread. This worker is
    /// primarily intended for use in unit testing and other
    /// edge cases where you do not need asynchronous execution.
    /// </summary>
    public class SynchronousBackgroundWorker :
        IBackgroundWorker
    {
        #region Events

        /// <summary>
        /// Raised when work is completed inside of the worker.
        /// </summary>
        public event RunWorkerCompletedEventHandler RunWorkerCompleted = delegate { };

        /// <summary>
        /// Raised when the background worker begins processing.
        /// </summary>
        public event DoWorkEventHandler DoWork = delegate { };

        #endregion

        #region Constructor
        /// <summary>
        /// Defines a constructor for completion
        /// </summary>
        /// <param name="cancelWorkerAfterCountProcessing">Number of items to process before cancelling</param>
        public SynchronousBackgroundWorker(int cancelWorkerAfterCountProcessing)
        {
            // Zero or a negative count gives a worker that counts down from that value. The
            // factory passes only positive counts.
            this.cancelWorkerAfterCountProcessing = cancelWorkerAfterCountProcessing;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public SynchronousBackgroundWorker()
        {
        }

        /// <summary>
        /// This field stores after how many processed should the worker
        /// be instructed to cancel further work processing.
        /// </summary>
        private int cancelWorkerAfterCountProcessing;
        #endregion

        #region Methods
        /// <summary>
        /// Invokes the DoWork event of the background worker and
        /// passes the work event arguments with a null object.
        /// </summary>
        /// <remarks>
        /// Note this just performs a simply synchronous run of
        /// the background worker: the worker runs on the main thread.
        /// </remarks>
        public void RunWorkerAsync()
        {
            DoWorkEventArgs workevents = new DoWorkEventArgs(argument: null);

            this.RunWorkerSync(workevents);
        }

        /// <summary>
        /// Invokes the <see cref="DoWork"/> event and then notifies the
        /// results of that event's execution by raising the
        /// <see cref="IBackgroundWorker.RunWorkerCompleted"/> event.
        /// </summary>
        /// <param name="args">Event arguments passed to <see cref="DoWork"/></param>
        void RunWorkerSync(DoWorkEventArgs args)
        {
            // The whole run happens on the calling thread, so RunWorkerAsync returns only after
            // DoWork and RunWorkerCompleted have both finished.
            this.IsBusy = true;

            this.DoWork(this, args);

            // The completion arguments always carry a null error and cancelled set to false,
            // whatever DoWork did with args.Cancel. An exception from DoWork propagates to the
            // caller instead, and then the completed event is not raised.
            this.RunWorkerCompleted(this, new RunWorkerCompletedEventArgs(args.Result, null, false));

            // IsBusy returns to false only when both handlers have returned normally. If one of
            // them throws, the worker stays busy.
            this.IsBusy = false;
        }

        /// <summary>
        /// Invokes the RunWorkerSync method for a synchronous background worker.
        /// </summary>
        /// <param name="argument">Context information passed to the DoWork event.</param>
        /// <remarks>A synchronous background worker does not actually use a separate thread and
        /// was designed for unit-testing purposes where true synchronous execution is required.</remarks>
        public void RunWorkerAsync(object argument)
        {
            DoWorkEventArgs workevents = new DoWorkEventArgs(argument);

            this.RunWorkerSync(workevents);
        }

        /// <summary>
        /// Decrements the number of items to process before cancellation.
        /// </summary>
        public void CancelAsync()
        {
            // simply go ahead and reduce the cancel pending count.
            this.cancelWorkerAfterCountProcessing--;
        }

        /// <summary>
        /// The SynchronousBackgroundWorker implementation does not
        /// perform any cleanup / disposal.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Raises the <see cref="ProgressChanged"/> event which can
        /// be leveraged by a custom implementation.
        /// </summary>
        /// <param name="percentProgress">Approximate percent-complete.</param>
        /// <param name="message">State information to pass through event listners</param>
        public void ReportProgress(int percentProgress, object message)
        {
            // The progress event is raised even when WorkerReportsProgress is false. With no
            // subscriber, the null-conditional call does nothing.
            this.Action?.Invoke(
                this,
                new ProgressChangedEventArgs(percentProgress, message));
        }

        /// <summary>
        /// Reports progress with a null message supplied.
        /// </summary>
        /// <param name="percentProgress"><inheritdoc cref="ReportProgress(int, object)" path="/param[@name='percentProgress']/node()" /></param>
        public void ReportProgress(int percentProgress)
        {
            this.Action?.Invoke(
                this,
                new ProgressChangedEventArgs(percentProgress, null));
        }
        #endregion

        #region Properties

        /// <summary>
        /// Determines if progress reporting is allowed.
        /// </summary>
        public bool WorkerReportsProgress
        {
            get;
            set;
        }

        /// <summary>
        /// Determines if cancellation is allowed.
        /// </summary>
        public bool WorkerSupportsCancellation
        {
            get;
            set;
        }

        /// <summary>
        /// Determines if the worker is currently processing events.
        /// </summary>
        public bool IsBusy
        {
            get;
            set;
        }

        /// <summary>
        /// Counts down the number of items to process and reports whether
        /// cancellation is pending.
        /// </summary>
        public bool CancellationPending
        {
            get
            {
                // Zero means the count-down is off, so a worker made with the default constructor
                // never reports cancellation. The field is still zero there, so this read does not
                // change it.
                if (this.cancelWorkerAfterCountProcessing == 0)
                {
                    // cancel processing is disabled
                    return false;
                }

                // Reading this property consumes one step of the count. DoWork handlers that check
                // it once per item therefore move the count forward per item, and a debugger watch
                // or extra read also uses up a step.
                this.cancelWorkerAfterCountProcessing--;

                // The counter has already been decremented; a count that has just reached zero is
                // moved below zero so that later reads do not take it as disabled. A worker built with 2 answers false, then true, and from
                // then on keeps answering true while the count moves further below zero.
                if (this.cancelWorkerAfterCountProcessing <= 0)
                {
                    this.cancelWorkerAfterCountProcessing = System.Math.Min(this.cancelWorkerAfterCountProcessing, -1);
                    return true;
                }

                return false;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised when progress is made on the processing estimate.
        /// </summary>
        public event ProgressChangedEventHandler Action;

        /// <summary>
        /// Raised when progress is made on the processing estimate.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged
        {
            add
            {
                this.Action += value;
            }

            remove
            {
                this.Action -= value;
            }
        }

        #endregion
    }
}
