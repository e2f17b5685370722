// Stand-in for the Log4Net.Async library (not served by any registry): the two forwarding appenders
// that 059 NORBEMEX.Trace uses. Events are queued and handed to the attached appenders on a
// background thread, so the caller does not wait for the file to be written.
using System.Collections.Concurrent;
using System.Threading;
using log4net.Appender;
using log4net.Core;

namespace Log4Net.Async
{
    public class AsyncForwardingAppender : ForwardingAppender
    {
        private readonly BlockingCollection<LoggingEvent> queue = new BlockingCollection<LoggingEvent>();

        public override void ActivateOptions()
        {
            base.ActivateOptions();
            var thread = new Thread(() =>
            {
                foreach (var loggingEvent in queue.GetConsumingEnumerable())
                    base.Append(loggingEvent);
            }) { IsBackground = true, Name = GetType().Name };
            thread.Start();
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            loggingEvent.Fix = FixFlags.All;
            queue.Add(loggingEvent);
        }

        protected override void OnClose()
        {
            queue.CompleteAdding();
            base.OnClose();
        }
    }

    /// <summary>Same queued forwarding on one background thread.</summary>
    public class ParallelForwardingAppender : AsyncForwardingAppender
    {
    }
}
