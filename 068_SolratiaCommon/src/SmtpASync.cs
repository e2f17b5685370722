using System.Threading.Tasks;

namespace Solratia.Common {

    /// <summary>
    /// Erweitert Smtp um a-Sync...
    /// </summary>
    public class SmtpASync : Smtp, ISmtpAsync {

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="fileSystem">Der Filesystem-Zugriff</param>
        public SmtpASync(IFileSystemAsync fileSystem) : base(fileSystem) { }

        /// <summary>
        /// Versendet eine Mail aysnchron
        /// </summary>
        /// <returns></returns>
        public async Task SendMailAsync() {
            // The synchronous send runs on a thread-pool thread and blocks that thread, including
            // the 250 ms retry pauses; any exception it throws comes back out of the awaited task.
            await Task.Run(() => { this.SendMailBase(); }).ConfigureAwait(false);
        }

        private void SendMailBase() {
            // This calls the base implementation directly, so a derived type that overrides
            // SendMail cannot change what the async path does.
            base.SendMail();
        }

    }
}
