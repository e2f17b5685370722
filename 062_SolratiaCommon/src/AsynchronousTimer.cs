/*
 * Adapts System.Timers.Timer to ITimer. Each explicit interface member forwards straight to the
 * base timer, so code holding ITimer starts, stops and times the real framework timer.
 */
using System.Timers;

namespace Solratia.Common
{
    public class AsynchronousTimer : System.Timers.Timer, ITimer
    {
        #region Methods

        void ITimer.Start()
        {
            base.Start();
        }

        void ITimer.Stop()
        {
            base.Stop();
        }

        /// <summary>
        /// Subscriptions are added to the base Elapsed event, which direct subscribers to the class
        /// also use.
        /// </summary>
        event ElapsedEventHandler ITimer.Elapsed
        {
            add
            {
                base.Elapsed += value;
            }

            remove
            {
                base.Elapsed -= value;
            }
        }

        double ITimer.Interval
        {
            get
            {
                return base.Interval;
            }
            set
            {
                base.Interval = value;
            }
        }

        #endregion
    }
}
