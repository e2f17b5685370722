using System.Collections.ObjectModel;
using System.Xml.Serialization;
using SOLRATIA.ExtraGenerator.Datentypen;

namespace Solratia.Common {
    /// <summary>
    /// Implementiert die Einstellungen für Mailkommunikation.
    /// </summary>
    public class SmtpCommunicationSettings {
        #region Con-/Destructor
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public SmtpCommunicationSettings() {
            // Read-only and never null, so senders can enumerate it without a check; an empty
            // collection adds no Bcc recipients.
            this.BccReceiver = new Collection<EmailAddress>();
        }
        #endregion -- Con-/Destructor --

        /// <summary>
        /// Liefert oder setzt den primären EmailEmpfänger
        /// </summary>
        public EmailAddress Receiver { get; set; }

        /// <summary>
        /// Liefert die Liste der BCC-Empfänger (blinde Empfänger)
        /// </summary>
        public Collection<EmailAddress> BccReceiver { get; }

        /// <summary>
        /// Liefert oder setzt das zugrundeliegende Email
        /// </summary>
        public Email Email { get; set; }

        /// <summary>
        /// Liefert oder setzt die Pfad- und Dateiangabe einer 
        /// Logdatei mit vollem Pfad
        /// </summary>
        public string LogFile { get; set; }

        /// <summary>
        /// Liefert oder setzt die Proxyeinstellungen
        /// </summary>
        public Proxy Proxy { get; set; }
    }
}
