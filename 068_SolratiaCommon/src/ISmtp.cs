namespace Solratia.Common {
    /// <summary>
    /// Smtp Aufgaben: email senden...
    /// </summary>
    public interface ISmtp {
        /// <summary>
        /// Prüft, ob die Angaben für die Verbindung stimmen. Wenn einer der Parameter falsch ist, wird 
        /// eine SolratiaException geworfen.
        /// </summary>
        void TestConnection();

        /// <summary>
        /// Versendet eine Mail gemäß gesetzten ServerSettings und CommunicationSettings.
        /// Im Fehlerfall wird eine SolratiaException geworfen.
        /// </summary>
        void SendMail();

        /// <summary>
        /// Liefert die ServerSettings
        /// </summary>
        SmtpServerSettings ServerSettings { get; }

        /// <summary>
        /// Liefert die CommunicationSettings
        /// </summary>
        SmtpCommunicationSettings CommunicationSettings { get; }

        /// <summary>
        /// Kann von außen aufgerufen werden und wird vom Framework verwendet um
        /// den internen Namen des Hosts zu finden.
        /// </summary>
        /// <returns></returns>
        string GetHostname();
    }
}
