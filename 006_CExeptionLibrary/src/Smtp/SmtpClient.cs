using System.Diagnostics;
using System.Net.Mail;

namespace Smtp
{
    /// <summary>
    /// Versand der Fehlermeldung des ExceptionDialog: über das Standard-E-Mail-Programm (mailto) oder über SMTP
    /// (Server aus den mailSettings der Anwendungskonfiguration).
    /// </summary>
    public static class SmtpClient
    {
        /// <summary>Vom Programm behandelter Meldungstext; leer = Text der unerwarteten Ausnahme</summary>
        public static string HandledMail { get; set; } = "";

        /// <summary>Versand über das Standard-E-Mail-Programm statt über SMTP</summary>
        public static bool Standardclient { get; set; } = true;

        /// <summary>Empfänger der Meldung</summary>
        public static string EmailTo { get; set; } = "";

        /// <summary>Fehlertext des letzten Versuchs, leer bei Erfolg</summary>
        public static string TakeFail { get; private set; } = "";

        /// <summary>Übergibt die Meldung dem Standard-E-Mail-Programm.</summary>
        public static void StandardMail()
        {
            TakeFail = "";
            try
            {
                Process.Start("mailto:" + EmailTo + "?subject=" + Uri.EscapeDataString("Fehlermeldung")
                              + "&body=" + Uri.EscapeDataString(HandledMail ?? ""));
            }
            catch (Exception e)
            {
                TakeFail = e.Message;
            }
        }

        /// <summary>Sendet die Meldung über SMTP.</summary>
        public static void ThreadHandler()
        {
            using (var client = new System.Net.Mail.SmtpClient())
            using (var message = new MailMessage())
            {
                message.To.Add(EmailTo);
                message.Subject = "Fehlermeldung";
                message.Body = HandledMail ?? "";
                client.Send(message);
            }
        }
    }
}
