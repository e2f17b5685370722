using System.ComponentModel;

namespace Solratia.Common
{
    /// <summary>
    /// Wrapper class which proxies the Microsoft <see cref="BackgroundWorker"/> implementation
    /// behind the <see cref="IBackgroundWorker"/> interface.
    /// </summary>
    public class BackgroundWorkerWrapper : BackgroundWorker, IBackgroundWorker
    {
    }
}
