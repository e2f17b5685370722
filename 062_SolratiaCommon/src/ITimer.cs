/*
 * Abstracts starting, stopping, the interval and the Elapsed event, so AsynchronousTimer can be
 * swapped for another implementation.
 */
using System.Timers;

namespace Solratia.Common
{
    public interface ITimer
    {
        #region Methods

        void Start();

        void Stop();

        event ElapsedEventHandler Elapsed;
        #endregion

        #region Properties

        double Interval { get; set; }
        #endregion
    }
}
