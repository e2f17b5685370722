using System.Threading.Tasks;

namespace Solratia.Common {
    /// <summary>
    /// Smtp Aufgaben: email senden...
    /// </summary>
    public interface ISmtpAsync : ISmtp {
        /// <summary>
        /// Versendet eine Mail gemäß gesetzten ServerSettings und CommunicationSettings.
        /// Im Fehlerfall wird eine SolratiaException geworfen.
        /// </summary>
        Task SendMailAsync();
    }
}
