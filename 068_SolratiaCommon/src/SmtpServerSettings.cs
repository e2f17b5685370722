using System;
using System.Net;
using Solratia.Common.Enumeration;
using SOLRATIA.ExtraGenerator.Datentypen;

namespace Solratia.Common {
    /// <summary>
    /// Implementiert Servereinstellungen zum versenden
    /// von SMTP-Mails
    /// </summary>
    public class SmtpServerSettings {
        #region Private membervariables
        private string heloDomain;
        #endregion

        /// <summary>
        /// Liefert oder setzt den SenderEmail
        /// </summary>
        public EmailAddress SenderEmailAdresse { get; set; }

        /// <summary>
        /// Liefert oder setzt den LogOn-Informationen
        /// </summary>
        public LogOnData LogOnInformation { get; set; }

        /// <summary>
        /// Der Server welcher eine Mail versendet
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// Versucht den Hostnamen des aktuellen Computer der Verwendung
        /// als Absendername im SMTP zu ermitteln. Sollte dies schiefgehen wird 
        /// String.Empty geliefert.
        /// </summary>
        internal static string GetHostname() {
            // Any lookup failure is logged and turned into an empty string, so HeloDomain and
            // GetHostname never throw.
            try {
                return Dns.GetHostEntry(Environment.MachineName).HostName;
            }
            catch (Exception ex) {
                Trace.Error(ex.ToString());
                return String.Empty;
            }
        }

        /// <summary>
        /// Der Computernamen, welcher für Indentifikation gegenüber dem SMTP-Server benutzt wird.
        /// Default ist der aktuelle Hostname des ausführenden Computers.
        /// </summary>
        public string HeloDomain {
            // An empty value is looked up again and cached on every read until the lookup returns
            // a name, so a failed DNS lookup repeats each time this is read.
            get {
                if (String.IsNullOrWhiteSpace(this.heloDomain))
                    this.heloDomain = SmtpServerSettings.GetHostname();

                return this.heloDomain;
            }
            // The value is trimmed, so a value of only whitespace counts as empty and brings back
            // the host-name fallback.
            set => this.heloDomain = value?.Trim();
        }

        /// <summary>
        /// Der Port des SMTP-Server
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Die Zeit, die der Client auf eine ankommende Antwort vom
        /// SMTP-Server (wartet).
        /// </summary>
        public int ConnectionTimeOut { get; set; }

        /// <summary>
        /// Wie oft der versuch wird den SMTP-Server bei fehlern 
        /// bis zum erfolg anzusprechen.
        /// </summary>
        public int ConnectionSendTrys { get; set; }

        /// <summary>
        /// Wenn true, dann wird siche während des Sendevorganges am SMTP-Server angemeldet.
        /// </summary>
        public bool SpaRequired { get; set; }

        /// <summary>
        /// Liefert oder setzt den Connectiontyp
        /// </summary>
        public eSmtpConnectionType SmtpConnectionType { get; set; }

        /// <summary>
        /// Liefert oder setzt die SmtpAuthentification
        /// </summary>
        public eSmtpAuthType SmtpAuthType { get; set; }

    }
}
