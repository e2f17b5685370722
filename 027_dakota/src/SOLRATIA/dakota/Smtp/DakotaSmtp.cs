// DakotaSmtp, SmtpEinstellungen, SmtpKommunikation, SmtpEmail, OAuthOutlookSettings and
// EncryptedConnectionType are named by the main code (027, 024, 033, 049) but no file of the first
// commit holds them. Written from their callers after the V1 class Solratia.dakota.Smtp (048
// Smtp.cs, built on the EASendMail library, same defaults and checks); sends with System.Net.Mail.
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using Microsoft.Extensions.Logging;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Kommunikation;

namespace SOLRATIA.dakota.Smtp
{
    /// <summary>
    /// Versand einer E-Mail über einen SMTP-Server.
    /// </summary>
    public class DakotaSmtp
    {
        /// <summary>
        /// Starts with default settings and an empty communication object. Callers fill or replace
        /// both before SendMailSync, which reads them again on every try.
        /// </summary>
        public DakotaSmtp(ILogger<DakotaSmtp> logger)
        {
            ArgumentNullException.ThrowIfNull(logger);
            Logger = logger;
            Einstellungen = new SmtpEinstellungen();
            Kommunikation = new SmtpKommunikation();
        }

        /// <summary>
        /// Allgemeine Smtp-Einstellungen (Server, Anmeldung, Verschlüsselung).
        /// </summary>
        public SmtpEinstellungen Einstellungen { get; set; }

        /// <summary>
        /// Empfänger, Nachricht und Protokolldatei des Versands.
        /// </summary>
        public SmtpKommunikation Kommunikation { get; set; }

        /// <summary>
        /// Receives the warnings for failed tries and for failed protocol writes. The protocol file
        /// itself is written only through Protokolliere.
        /// </summary>
        private ILogger<DakotaSmtp> Logger { get; }

        /// <summary>
        /// Sendet die E-Mail an den Empfänger; es werden bis zu ConnectionSendTries Versuche unternommen.
        /// </summary>
        /// <param name="err">Enthält im Fehlerfall die Fehlermeldung</param>
        /// <returns>True, wenn die E-Mail versandt wurde, andernfalls false</returns>
        public bool SendMailSync(out string err)
        {
            // Validation runs once, before any connection. A failure is written to the protocol
            // file and returns false without a send try.
            if (!ParameterGueltig(out err))
            {
                Protokolliere(err);
                return false;
            }

            // ParameterGueltig ensures at least one try. Tries follow each other without a pause,
            // and err keeps the message of the last failed one. Three failing tries give three
            // warnings and three protocol lines.
            for (var versuch = 1; versuch <= Einstellungen.ConnectionSendTries; versuch++)
            {
                try
                {
                    // Any mode but None sets EnableSsl; DirectSSL never gets here. With
                    // System.Net.Mail, EnableSsl encrypts the connection through STARTTLS.
                    Sende(Einstellungen.EncryptedConnectionType != EncryptedConnectionType.None);
                    Protokolliere($"Die E-Mail an \"{Kommunikation.Receiver.Adresse}\" wurde über \"{Einstellungen.Server}:{Einstellungen.Port}\" versandt.");
                    err = string.Empty;
                    return true;
                }
                catch (Exception e) when (Einstellungen.EncryptedConnectionType == EncryptedConnectionType.STARTTLSWhenAvailable && e is SmtpException)
                {
                    // Bietet der Server kein STARTTLS an, wird unverschlüsselt gesendet.
                    try
                    {
                        // Any SmtpException in STARTTLSWhenAvailable mode leads here, not only a
                        // missing STARTTLS offer. If the unencrypted try also fails, err holds
                        // both messages.
                        Sende(false);
                        Protokolliere($"Die E-Mail an \"{Kommunikation.Receiver.Adresse}\" wurde über \"{Einstellungen.Server}:{Einstellungen.Port}\" unverschlüsselt versandt.");
                        err = string.Empty;
                        return true;
                    }
                    catch (Exception e2)
                    {
                        err = $"Die E-Mail kann nicht über den Server \"{Einstellungen.Server}\" versandt werden! {e.Message} {e2.Message}";
                    }
                }
                catch (Exception e)
                {
                    // Takes every other failure, including non-SMTP exceptions in
                    // STARTTLSWhenAvailable mode, which get no unencrypted fallback.
                    err = $"Die E-Mail kann nicht über den Server \"{Einstellungen.Server}\" versandt werden! {e.Message}";
                }

                // The try number is one-based.
                Logger.LogWarning("{Versuch}. Versandversuch: {Fehler}", versuch, err);
                Protokolliere(err);
            }

            return false;
        }

        private void Sende(bool ssl)
        {
            // "using" disposes the message and its attachments after the send, even when Send
            // throws. This releases the attachment files before the next try builds a new message.
            using var nachricht = new MailMessage
            {
                From = new MailAddress(Einstellungen.SenderEmailAdress.Adresse),
                Subject = Kommunikation.Email.Subject ?? string.Empty,
                Body = Kommunikation.Email.Text ?? string.Empty,
                SubjectEncoding = Encoding.UTF8,
                BodyEncoding = Encoding.UTF8
            };
            // Receiver was checked as not blank. BCC entries that are null or blank are skipped,
            // not rejected.
            nachricht.To.Add(Kommunikation.Receiver.Adresse);
            foreach (var bcc in Kommunikation.BccReceiver.Where(b => !string.IsNullOrWhiteSpace(b?.Adresse)))
            {
                nachricht.Bcc.Add(bcc.Adresse);
            }

            foreach (var anhang in Kommunikation.Email.Attachments)
            {
                // Attachment existence was checked before, but a file that is gone or locked by
                // now throws here and counts as a failed try.
                nachricht.Attachments.Add(new Attachment(anhang));
            }

            // Timeout is set in seconds and SmtpClient expects milliseconds: the default 60 gives
            // 60000.
            using var client = new SmtpClient(Einstellungen.Server, Einstellungen.Port)
            {
                EnableSsl = ssl,
                Timeout = Einstellungen.Timeout * 1000,
                DeliveryMethod = SmtpDeliveryMethod.Network
            };

            // Only UserNamePassword sets credentials. Every other logon type sends without
            // authentication, since OutlookOAuth is refused before.
            if (Einstellungen.LogonType == LogonType.UserNamePassword)
            {
                // With SPARequired the credential is put in a CredentialCache for this server and
                // port under the NTLM scheme only. Otherwise the plain NetworkCredential is
                // offered to every scheme.
                var anmeldung = new NetworkCredential(Einstellungen.LogonData.User, Einstellungen.LogonData.Password.Unverschluesselt);
                // SPA ist die NTLM-Anmeldung.
                client.Credentials = Einstellungen.SPARequired
                    ? new CredentialCache { { Einstellungen.Server, Einstellungen.Port, "NTLM", anmeldung } }
                    : anmeldung;
            }

            client.Send(nachricht);
        }

        /// <summary>
        /// The checks run in a fixed order and the first failure sets err. A true result leaves err
        /// empty.
        /// </summary>
        private bool ParameterGueltig(out string err)
        {
            err = string.Empty;

            if (string.IsNullOrWhiteSpace(Einstellungen.Server))
            {
                err = "Der Server wurde nicht angegeben!";
                return false;
            }

            // The port must be at least 2; the default 25 passes.
            if (Einstellungen.Port <= 1)
            {
                err = $"Die Serveranschlussnummer (Port) enthält den ungültigen Wert \"{Einstellungen.Port}\"!";
                return false;
            }

            // Timeouts of 0 or 1 second are refused, as are negative values.
            if (Einstellungen.Timeout <= 1)
            {
                err = $"Das Servertimeout enthält den ungültigen Wert \"{Einstellungen.Timeout}\"!";
                return false;
            }

            if (Einstellungen.ConnectionSendTries < 1)
            {
                err = $"Die Anzahl der Verbindungs-/Sendeversuche enthält den ungültigen Wert \"{Einstellungen.ConnectionSendTries}\"!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(Einstellungen.SenderEmailAdress?.Adresse))
            {
                err = "Der E-Mail-Adresse des Absenders wurde nicht angegeben!";
                return false;
            }

            // Only the password is required for UserNamePassword; the user name is not checked.
            if (Einstellungen.LogonType == LogonType.UserNamePassword && string.IsNullOrWhiteSpace(Einstellungen.LogonData?.Password?.Unverschluesselt))
            {
                err = "Das Kennwort für die Authentifizierung wurde nicht angegeben!";
                return false;
            }

            if (Einstellungen.LogonType == LogonType.OutlookOAuth)
            {
                err = "Die Anmeldung mit Outlook OAuth wird für den Versand per SMTP nicht unterstützt!";
                return false;
            }

            // DirectSSL is refused because EnableSsl in Sende gives only STARTTLS-style
            // encryption.
            if (Einstellungen.EncryptedConnectionType == EncryptedConnectionType.DirectSSL)
            {
                err = "Eine direkte SSL-Verbindung (SSL/TLS) wird nicht unterstützt! Verwenden Sie STARTTLS.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(Kommunikation.Receiver?.Adresse))
            {
                err = "Die E-Mail-Adresse des Empfängers wurde nicht angegeben!";
                return false;
            }

            // Only the first missing attachment is reported.
            foreach (var anhang in Kommunikation.Email.Attachments.Where(anhang => !File.Exists(anhang)))
            {
                err = $"Die Datei \"{anhang}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Schreibt eine Zeile in die Protokolldatei, wenn eine angegeben ist.
        /// </summary>
        private void Protokolliere(string text)
        {
            // A blank LogFile turns the protocol off.
            if (string.IsNullOrWhiteSpace(Kommunikation.LogFile)) return;

            try
            {
                // Each line is appended with a local timestamp; the file is created if it does not
                // exist.
                File.AppendAllText(Kommunikation.LogFile, $"{DateTime.Now:dd.MM.yyyy HH:mm:ss} {text}{Environment.NewLine}");
            }
            catch (Exception e)
            {
                // Write failures are only logged, so protocol problems never change the result of
                // SendMailSync.
                Logger.LogWarning("Die Protokolldatei \"{LogFile}\" kann nicht geschrieben werden: {Fehler}", Kommunikation.LogFile, e.Message);
            }
        }
    }

    /// <summary>
    /// Allgemeine Smtp-Einstellungen. Neue Instanzen: Port 25, 60 Sekunden Timeout, ein Versuch, keine Verschlüsselung.
    /// </summary>
    public class SmtpEinstellungen : ICloneable
    {
        public string Server { get; set; } = string.Empty;

        public int Port { get; set; } = 25;

        /// <summary>
        /// Timeout in Sekunden.
        /// </summary>
        public int Timeout { get; set; } = 60;

        public int ConnectionSendTries { get; set; } = 1;

        public EmailAdresse SenderEmailAdress { get; set; } = new EmailAdresse();

        public LogonData LogonData { get; set; } = new LogonData();

        public LogonType LogonType { get; set; }

        public bool SPARequired { get; set; }

        public EncryptedConnectionType EncryptedConnectionType { get; set; }

        public string EhloDomain { get; set; } = string.Empty;

        public OAuthOutlookSettings? OAuthOulook { get; set; }

        /// <summary>
        /// Shallow copy: the clone shares SenderEmailAdress, LogonData and OAuthOulook with the
        /// original, so changing their members through the clone changes the original too.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// Empfänger, Nachricht und Protokolldatei eines Versands.
    /// </summary>
    public class SmtpKommunikation : ICloneable
    {
        public EmailAdresse Receiver { get; set; } = new EmailAdresse();

        public List<EmailAdresse> BccReceiver { get; set; } = [];

        public SmtpEmail Email { get; set; } = new SmtpEmail();

        /// <summary>
        /// Protokolldatei des Versands; leer = kein Protokoll.
        /// </summary>
        public string LogFile { get; set; } = string.Empty;

        /// <summary>
        /// Shallow copy: the clone shares Receiver, the BccReceiver list and Email with the
        /// original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// Betreff, Text und Dateianlagen der E-Mail.
    /// </summary>
    public class SmtpEmail
    {
        public string Subject { get; set; } = string.Empty;

        public string Text { get; set; } = string.Empty;

        /// <summary>
        /// File paths. ParameterGueltig requires each one to exist, and each becomes one
        /// attachment.
        /// </summary>
        public List<string> Attachments { get; set; } = [];
    }

    /// <summary>
    /// Anmeldedaten für Outlook (OAuth).
    /// </summary>
    public class OAuthOutlookSettings
    {
        /// <summary>
        /// DakotaSmtp does not read these settings, because the OutlookOAuth logon type is refused
        /// before sending.
        /// </summary>
        public OAuthOutlookSettings(string clientId, string tenantId, string redirectUri, string scopes)
        {
            ClientId = clientId;
            TenantId = tenantId;
            RedirectUri = redirectUri;
            Scopes = scopes;
        }

        public string ClientId { get; set; }

        public string TenantId { get; set; }

        public string RedirectUri { get; set; }

        public string Scopes { get; set; }
    }

    /// <summary>
    /// Art der verschlüsselten Verbindung zum SMTP-Server; gespeichert wird der Zahlenwert (SMTPUSESSL).
    /// </summary>
    public enum EncryptedConnectionType
    {
        /// <summary>
        /// None sends unencrypted and DirectSSL is refused by ParameterGueltig. STARTTLS and
        /// STARTTLSWhenAvailable both encrypt, and only the latter falls back to an unencrypted
        /// send after an SmtpException.
        /// </summary>
        [Description("Keine Verschlüsselung")]
        None = 0,

        [Description("SSL/TLS")]
        DirectSSL = 1,

        [Description("STARTTLS")]
        STARTTLS = 2,

        [Description("STARTTLS, wenn verfügbar")]
        STARTTLSWhenAvailable = 3
    }
}
