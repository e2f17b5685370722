/*
 * Sends a plain-text email, or only checks that an SMTP connection can be opened, through the
 * EASendMail library, driven by two serializable settings objects that the constructor fills with
 * defaults. TesteVerbindung and SendeEmail follow the same path: ParameterGueltig validates the
 * settings, UebertragungCore.ProxyDeaktivieren is called when no proxy route is used and
 * ProxyDeaktivieren is set, ConnectToServer builds client and server through SetClient and
 * SetServer and connects, and SmtpCleanUp ends the session and calls ProxyAktivieren under the
 * same condition. SendeEmail additionally fills the message, attaches files and sends it. Both
 * report the first failure as false plus a German message in err.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using EASendMail;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Holds the SMTP settings and message data as two replaceable property objects; the public
    /// methods read them at call time, so changes between calls take effect on the next call.
    /// </summary>
    public class Smtp
    {
        #region Public
        #region Properties

        #region Settings

        /// <summary>
        /// Connection and sign-in settings; the constructor sets Port 25, one attempt, Timeout 60
        /// and an unencrypted connection.
        /// </summary>
        public SmtpEinstellungen Einstellungen { get; set; }

        [Serializable]
        public class SmtpEinstellungen
        {
            /// <summary>
            /// Backing field for HeloDomain; empty or null means the getter falls back to
            /// Helper.FQDN.
            /// </summary>
            private string _heloDomain;

            /// <summary>
            /// True when either a user name or an encrypted password is present, so a password
            /// alone is enough to request sign-in; ParameterGueltig then demands the unencrypted
            /// password and SetServer passes both credentials on.
            /// </summary>
            public bool AuthentifizierungNotwendig()
            {
                return !string.IsNullOrEmpty(AnmeldeInformation.Benutzername) ||
                       !string.IsNullOrEmpty(AnmeldeInformation.Kennwort.Verschluesselt);
            }

            public EmailAdresse AbsenderEmailAdresse { get; set; }

            public UebertragungCore.Benutzer AnmeldeInformation { get; set; }

            public string Server { get; set; }

            /// <summary>
            /// The first read with an empty value stores Helper.FQDN in the field, so later reads
            /// return that cached name until a new value is set.
            /// </summary>
            public string HeloDomain
            {
                get
                {
                    if (string.IsNullOrEmpty(_heloDomain))
                        _heloDomain = Helper.FQDN;
                    return _heloDomain;
                }
                // Trims surrounding spaces; a null value stays null and makes the next read fall
                // back to the FQDN.
                set { _heloDomain = value?.Trim(); }
            }
            public int Port { get; set; }
            /// <summary>
            /// Handed unchanged to the SmtpClient in SetClient; ParameterGueltig rejects values of
            /// 1 or less.
            /// </summary>
            public int Timeout { get; set; }
            /// <summary>
            /// Number of tries for both connecting and sending; ParameterGueltig requires at least
            /// 1.
            /// </summary>
            public int VerbindungsSendeVersuche { get; set; }
            /// <summary>
            /// When true SetServer selects NTLM authentication, otherwise automatic selection.
            /// </summary>
            public bool SPAErforderlich { get; set; }
            public VerschluesselterVerbindungsTypEnum VerschluesselterVerbindungsTyp { get; set; }

            /// <summary>
            /// Returns the German display label for a connection type; SSLAuto and any other value
            /// end in the default branch and give "Automatisch".
            /// </summary>
            public string BezeichnungDesVerschluesseltenVerbindungsTyp(VerschluesselterVerbindungsTypEnum verbindungsTyp)
            {
                switch (verbindungsTyp)
                {
                    case VerschluesselterVerbindungsTypEnum.Normal:
                        return "Keinen";
                    case VerschluesselterVerbindungsTypEnum.DirectSSL:
                        return "SSL";
                    case VerschluesselterVerbindungsTypEnum.STARTTLS:
                        return "TLS";
                    default:
                        return "Automatisch";
                }
            }
        }
        #endregion

        #region Communication
        /// <summary>
        /// Recipient, blind copies, message content, proxy and logging options for one send.
        /// </summary>
        public SmtpKommunikation Kommunikation { get; set; }

        [Serializable]
        public class SmtpKommunikation
        {
            /// <summary>
            /// Passed to the SmtpMail constructor in ConnectToServer; a failure there stops both
            /// public methods.
            /// </summary>
            internal string EaSendMailLicenceKey => "EASENDMAIL-LICENSE-KEY-PLACEHOLDER";

            public EmailAdresse EmpfaengerEmailAdresse { get; set; }
            /// <summary>
            /// Every entry is added as a Bcc address in SendeEmail; an empty list sends no blind
            /// copies.
            /// </summary>
            public List<EmailAdresse> BlindkopienEmpfaenger { get; set; }
            public UebertragungCore.Email Email { get; set; }
            public Proxy Proxy { get; set; }
            /// <summary>
            /// When true ParameterGueltig requires a valid LogFile path and SetClient writes the
            /// session log there.
            /// </summary>
            public bool Logging { get; set; }
            public string LogFile { get; set; }
        }
        #endregion
        #endregion

        /// <summary>
        /// Chosen connection mode; SetServer maps each member one to one onto an EASendMail
        /// SmtpConnectType.
        /// </summary>
        public enum VerschluesselterVerbindungsTypEnum
        {
            /// <summary>
            /// No encrypted connection mode
            /// kein verschlüsselten Verbindungsmodus
            /// </summary>
            Normal,

            /// <summary>
            /// Fully encrypted connection over port 465
            /// Vollständig verschlüsselte Verbindung über Port 465
            /// </summary>
            DirectSSL,

            /// <summary>
            /// Explicit SSL over regular port 25
            /// Expliziter SSL-Modus über normalen Port 25
            /// </summary>
            STARTTLS,

            /// <summary>
            /// Use SSL/TLS automatically.
            /// Automatische Verwendung von SSL/TLS.
            /// </summary>
            SSLAuto
        }

        /// <summary>
        /// Creates every nested object so that the validation and send code can read addresses,
        /// credentials, proxy settings and attachments without null checks.
        /// </summary>
        public Smtp()
        {
            Einstellungen = new SmtpEinstellungen
            {
                AbsenderEmailAdresse = new EmailAdresse(),
                AnmeldeInformation = new UebertragungCore.Benutzer(),
                Port = 25,
                VerbindungsSendeVersuche = 1,
                Timeout = 60,
                VerschluesselterVerbindungsTyp = VerschluesselterVerbindungsTypEnum.Normal
            };
            Kommunikation = new SmtpKommunikation
            {
                EmpfaengerEmailAdresse = new EmailAdresse(),
                BlindkopienEmpfaenger = new List<EmailAdresse>(),
                Email = new UebertragungCore.Email(),
                Proxy = new Proxy
                {
                    AnmeldeInformation = new UebertragungCore.Benutzer()
                },
                Logging = false
            };

            // Replaces the Email object with one whose subject and text are empty and whose
            // attachment list exists, so the foreach loops in ParameterGueltig and SendeEmail run
            // over an empty list instead of failing on null.
            Kommunikation.Email = new UebertragungCore.Email
            {
                Betreff = string.Empty,
                Nachrichtentext = string.Empty,
                Dateianlagen = new List<string>()
            };
        }

        /// <summary>
        /// Connects and disconnects without sending; true means the server accepted the connection
        /// with the current settings.
        /// </summary>
        public bool TesteVerbindung(out string err)
        {
            SmtpMail oMail = null;
            SmtpClient oClient = null;
            SmtpServer oServer = null;

            // Passing true limits the checks to server, port, timeout and attempt count, so no
            // sender, recipient, password, log file or attachment is needed.
            if (!ParameterGueltig(true, out err))
                return false;

            var uebertragungCore = new UebertragungCore();
            // The proxy is only switched off when no proxy route is configured and
            // ProxyDeaktivieren is set; SmtpCleanUp reverses it under the same condition.
            if (!Kommunikation.Proxy.UeberProxy && Kommunikation.Proxy.ProxyDeaktivieren &&
                !uebertragungCore.ProxyDeaktivieren(out err))
            {
                return false;
            }

            // oServer, oMail and oClient are filled by reference so cleanup can quit the session
            // even when connecting fails.
            if (!ConnectToServer(ref oServer, ref oMail, ref oClient, out err))
            {
                SmtpCleanUp(oServer, oClient, uebertragungCore);
                return false;
            }

            SmtpCleanUp(oServer, oClient, uebertragungCore);
            return true;
        }

        /// <summary>
        /// Validates everything, connects, builds the message and sends it; every exit after
        /// connecting goes through SmtpCleanUp.
        /// </summary>
        public bool SendeEmail(out string err)
        {
            SmtpMail oMail = null;
            SmtpClient oClient = null;
            SmtpServer oServer = null;

            // False here means the full check set, including recipient, sender, password, logging
            // path and existence of every attachment file.
            if (!ParameterGueltig(false, out err))
                return false;

            var uebertragungCore = new UebertragungCore();
            if (!Kommunikation.Proxy.UeberProxy && Kommunikation.Proxy.ProxyDeaktivieren &&
                !uebertragungCore.ProxyDeaktivieren(out err))
            {
                return false;
            }

            if (!ConnectToServer(ref oServer, ref oMail, ref oClient, out err))
            {
                SmtpCleanUp(oServer, oClient, uebertragungCore);
                return false;
            }

            oMail.From = new MailAddress(Einstellungen.AbsenderEmailAdresse.Adresse);
            // The single recipient is wrapped in a list so more To addresses could be handled by
            // the same loop.
            var empfaenger = new List<string> {Kommunikation.EmpfaengerEmailAdresse.Adresse};
            foreach (string emailEmpfaengerAdresse in empfaenger)
                oMail.To.Add(new MailAddress(emailEmpfaengerAdresse));
            foreach (EmailAdresse blindkopieEmpfaenger in Kommunikation.BlindkopienEmpfaenger)
                oMail.Bcc.Add(new MailAddress(blindkopieEmpfaenger.Adresse));
            oMail.Subject = Kommunikation.Email.Betreff;
            // Uses the header name of StringHelper.StandardEncoding as charset and falls back to
            // "iso-8859-1" when that name is empty.
            oMail.Charset = !string.IsNullOrEmpty(StringHelper.StandardEncoding.HeaderName)
                ? StringHelper.StandardEncoding.HeaderName
                : "iso-8859-1";
            oMail.DeliveryNotification = DeliveryNotificationOptions.None;
            // An empty HTML part leaves the message as plain text taken from Nachrichtentext.
            oMail.HtmlBody = string.Empty;
            oMail.TextBody = Kommunikation.Email.Nachrichtentext;

            // Attachments were already checked for existence, but attaching can still fail, for
            // example on access rights; the first failure aborts the send.
            foreach (string anlage in Kommunikation.Email.Dateianlagen)
            {
                try
                {
                    oMail.AddAttachment(anlage);
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider,
                        "Die Dateianlage \"{0}\" kann nicht an die E-Mail angehängt werden: {1}", anlage, ex.Message);
                    SmtpCleanUp(oServer, oClient, uebertragungCore);
                    return false;
                }
            }

            // Retries sending only for socket time-outs or too many open sockets; with
            // VerbindungsSendeVersuche 3, attempts 0 and 1 wait 250 ms and try again, while
            // attempt 2 reports the error. Any other exception ends the method at once.
            for (var i = 0; i < Einstellungen.VerbindungsSendeVersuche; i++)
            {
                try
                {
                    oClient.SendMail(oServer, oMail);
                    // Leaves the loop after the first successful send so the mail is not sent
                    // twice.
                    break;
                }
                catch (SmtpTerminatedException smtpTerminatedException)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die E-Mail kann nicht versandt werden! {0}", smtpTerminatedException.Message);
                    SmtpCleanUp(oServer, oClient, uebertragungCore);
                    return false;
                }
                catch (SmtpServerException smtpServerException)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die E-Mail kann nicht versandt werden! {0}", smtpServerException.ErrorMessage);
                    SmtpCleanUp(oServer, oClient, uebertragungCore);
                    return false;
                }
                catch (SocketException socketException)
                {
                    // The last attempt never retries, so its socket error is always reported.
                    if (i != Einstellungen.VerbindungsSendeVersuche - 1 && (
                            socketException.SocketErrorCode == SocketError.TimedOut ||
                            socketException.SocketErrorCode == SocketError.TooManyOpenSockets))
                    {
                        Thread.Sleep(250);
                        continue;
                    }

                    err = string.Format(StringHelper.FormatProvider,
                        "Die E-Mail kann nicht versandt werden! {0} {1}", socketException.ErrorCode, socketException.Message);
                    SmtpCleanUp(oServer, oClient, uebertragungCore);
                    return false;
                }
                catch (Win32Exception win32Exception)
                {
                    err = string.Format(StringHelper.FormatProvider,
                        "Die E-Mail kann nicht versandt werden! {0} {1}", win32Exception.ErrorCode, win32Exception.Message);
                    SmtpCleanUp(oServer, oClient, uebertragungCore);
                    return false;
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die E-Mail kann nicht versandt werden! {0}", ex.Message);
                    SmtpCleanUp(oServer, oClient, uebertragungCore);
                    return false;
                }
            }

            SmtpCleanUp(oServer, oClient, uebertragungCore);
            return true;
        }
        #endregion

        #region Private

        /// <summary>
        /// Creates the message, client and server objects, then connects with the same retry rule
        /// as sending; returns true on the first successful Connect.
        /// </summary>
        private bool ConnectToServer(ref SmtpServer oServer, ref SmtpMail oMail, ref SmtpClient oClient, out string err)
        {
            err = string.Empty;

            try
            {
                // Creating SmtpMail with the license key is the only step before oServer is set,
                // so a failure here leaves oServer null and SmtpCleanUp then skips Quit.
                oMail = new SmtpMail(Kommunikation.EaSendMailLicenceKey);
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, "Das Setzen des des Lizenzschlüssels für EASendMail ist fehlgeschlagen! {0}", ex.Message);
                return false;
            }

            oClient = SetClient();
            // Clears the fresh message before SetServer builds the server description from the
            // settings.
            oMail.Reset();
            oServer = SetServer();

            for (var i = 0; i < Einstellungen.VerbindungsSendeVersuche; i++)
            {
                // Clears the message of a previous retried attempt so a success leaves err empty.
                err = string.Empty;

                try
                {
                    oClient.Connect(oServer);
                    return true;
                }
                catch (SmtpServerException smtpServerException)
                {
                    err = string.Format(StringHelper.FormatProvider,
                        "Die Verbindung mit dem SMTP-Server \"{0}\" kann nicht hergestellt werden! {1}", Einstellungen.Server, smtpServerException.ErrorMessage);
                    return false;
                }
                catch (SocketException socketException)
                {
                    if (i != Einstellungen.VerbindungsSendeVersuche - 1 && (
                            socketException.SocketErrorCode == SocketError.TimedOut ||
                            socketException.SocketErrorCode == SocketError.TooManyOpenSockets))
                    {
                        Thread.Sleep(250);
                        continue;
                    }

                    err = string.Format(StringHelper.FormatProvider,
                        "Die Verbindung mit dem SMTP-Server \"{0}\" kann nicht hergestellt werden:{1} ({2}) {3}", Einstellungen.Server, socketException.ErrorCode, socketException.SocketErrorCode, socketException.Message);
                    return false;
                }
                catch (Win32Exception win32Exception)
                {
                    err = string.Format(StringHelper.FormatProvider,
                        "Die Verbindung mit dem SMTP-Server \"{0}\" kann nicht hergestellt werden: {1} {2}", Einstellungen.Server, win32Exception.ErrorCode, win32Exception.Message);
                    return false;
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider,
                        "Die Verbindung mit dem SMTP-Server \"{0}\" kann nicht hergestellt werden: {1}", Einstellungen.Server, ex.Message);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks settings in a fixed order and stops at the first problem, putting its German
        /// description into err; verbindungsTest true returns after the connection-related checks.
        /// </summary>
        private bool ParameterGueltig(bool verbindungsTest, out string err)
        {
            err = string.Empty;

            if (string.IsNullOrEmpty(Einstellungen.Server))
            {
                err = "Der Server wurde nicht angegeben!";
                return false;
            }

            // Values of 0, 1 and negative numbers are rejected; 25, 465 or 587 pass.
            if (Einstellungen.Port <= 1)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Serveranschlussnummer (Port) enthält den ungütligen Wert \"{0}\"!", Einstellungen.Port);
                return false;
            }

            // Rejects timeouts of 1 or less, so the smallest accepted value is 2.
            if (Einstellungen.Timeout <= 1)
            {
                err = string.Format(StringHelper.FormatProvider, "Das Servertimeout enthält den ungütligen Wert \"{0}\"!", Einstellungen.Timeout);
                return false;
            }

            if (Einstellungen.VerbindungsSendeVersuche < 1)
            {
                err = string.Format(StringHelper.FormatProvider,
                    "Die Anzahl der Verbindungs-/Sendeversuche enthält den ungütligen Wert \"{0}\"!", Einstellungen.VerbindungsSendeVersuche);
                return false;
            }

            // Everything below concerns sending only and is skipped for a connection test.
            if (verbindungsTest)
                return true;

            if (string.IsNullOrEmpty(Einstellungen.AbsenderEmailAdresse.Adresse))
            {
                err = "Der E-Mail-Adresse des Absenders wurde nicht angegeben!";
                return false;
            }

            // A user name or encrypted password requests sign-in, but SetServer sends the
            // unencrypted password, so that one must be present.
            if (Einstellungen.AuthentifizierungNotwendig() &&
                string.IsNullOrEmpty(Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt))
            {
                err = "Das Kennwort für die Authentifizierung wurde nicht angegeben!";
                return false;
            }

            if (string.IsNullOrEmpty(Kommunikation.EmpfaengerEmailAdresse.Adresse))
            {
                err = "Die E-Mail-Adresse des Empfängers wurde nicht angegeben!";
                return false;
            }

            if (Kommunikation.Logging && string.IsNullOrEmpty(Kommunikation.LogFile))
            {
                err = "Der Pfadname der Logging-Datei wurde nicht angegeben!";
                return false;
            }

            // Runs only after the empty-path check above, so Helper.PathValid never receives an
            // empty path.
            if (Kommunikation.Logging && !Helper.PathValid(Kommunikation.LogFile))
            {
                err = string.Format(StringHelper.FormatProvider,
                    "Die Datei \"{0}\" für das Logging enthält keinen gültigen Pfadnamen oder der Zugriff auf ein enthaltenes Verzeichnis ist nicht möglich!", Kommunikation.LogFile);
                return false;
            }

            // Each attachment path must exist at validation time; SendeEmail relies on this before
            // calling AddAttachment.
            foreach (string anlagedatei in Kommunikation.Email.Dateianlagen)
            {
                if (!File.Exists(anlagedatei))
                {
                    err = string.Format(StringHelper.FormatProvider,
                        "Die Dateianlage \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", anlagedatei);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Ends the SMTP session and restores the proxy; called on every exit of both public
        /// methods once ConnectToServer has been reached.
        /// </summary>
        private void SmtpCleanUp(SmtpServer oServer, SmtpClient oClient, UebertragungCore uebertragungCore)
        {
            if (oServer != null)
            {
                // Quit is only sent when SetServer ran, that is when ConnectToServer got past
                // creating the message.
                oClient?.Quit();
            }

            // Same condition as the ProxyDeaktivieren call in the public methods, so the proxy is
            // re-enabled only where it was switched off; its error text is discarded.
            if (!Kommunikation.Proxy.UeberProxy && Kommunikation.Proxy.ProxyDeaktivieren)
            {
                string _;
                uebertragungCore.ProxyAktivieren(out _);
            }
        }

        /// <summary>
        /// Builds the server description from settings: optional sign-in, connection type,
        /// authentication type, EHLO with the HELO domain, and an optional proxy route.
        /// </summary>
        private SmtpServer SetServer()
        {
            // Always plain SMTP on the configured host and port; encryption is chosen separately
            // through ConnectType.
            var oSmtpServer = new SmtpServer(Einstellungen.Server, Einstellungen.Port)
            {
                Protocol = ServerProtocol.SMTP
            };

            if (Einstellungen.AuthentifizierungNotwendig())
            {
                oSmtpServer.User = Einstellungen.AnmeldeInformation.Benutzername;
                oSmtpServer.Password = Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt;
            }

            switch (Einstellungen.VerschluesselterVerbindungsTyp)
            {
                case VerschluesselterVerbindungsTypEnum.DirectSSL:
                    oSmtpServer.ConnectType = SmtpConnectType.ConnectDirectSSL;
                    break;

                case VerschluesselterVerbindungsTypEnum.Normal:
                    oSmtpServer.ConnectType = SmtpConnectType.ConnectNormal;
                    break;

                case VerschluesselterVerbindungsTypEnum.SSLAuto:
                    oSmtpServer.ConnectType = SmtpConnectType.ConnectSSLAuto;
                    break;

                case VerschluesselterVerbindungsTypEnum.STARTTLS:
                    oSmtpServer.ConnectType = SmtpConnectType.ConnectSTARTTLS;
                    break;
            }

            // SPAErforderlich forces NTLM; otherwise the library picks the authentication method.
            oSmtpServer.AuthType = Einstellungen.SPAErforderlich ? SmtpAuthType.AuthNtlm : SmtpAuthType.AuthAuto;
            oSmtpServer.EHLO = true;

            // The HeloDomain getter already falls back to Helper.FQDN; the extra checks keep
            // EASendMail's own default when both are empty.
            var heloDomain = Einstellungen.HeloDomain;
            if (string.IsNullOrEmpty(heloDomain))
                heloDomain = Helper.FQDN;

            if (!string.IsNullOrEmpty(heloDomain))
                oSmtpServer.HeloDomain = heloDomain;

            // Proxy host and port are only applied when a proxy route is requested; the host is
            // read from the unencrypted proxy server value.
            if (Kommunikation.Proxy.UeberProxy)
            {
                oSmtpServer.SocksProxyServer = Kommunikation.Proxy.Server.Unverschluesselt;
                oSmtpServer.SocksProxyPort = Kommunikation.Proxy.Port;

                // SOCKS4 and SOCKS5 map directly; any other proxy type is sent as an HTTP proxy.
                switch (Kommunikation.Proxy.ProxyTyp)
                {
                    case Proxy.ProxyTypEnum.SOCKS4:
                        oSmtpServer.ProxyProtocol = SocksProxyProtocol.Socks4;
                        break;

                    case Proxy.ProxyTypEnum.SOCKS5:
                        oSmtpServer.ProxyProtocol = SocksProxyProtocol.Socks5;
                        break;

                    default:
                        oSmtpServer.ProxyProtocol = SocksProxyProtocol.HttpProxy;
                        break;
                }
            }

            // Proxy credentials are set individually, so a proxy with a user name but no password
            // gets only the user name.
            if (Kommunikation.Proxy.UeberProxy && !string.IsNullOrEmpty(Kommunikation.Proxy.AnmeldeInformation.Benutzername))
                oSmtpServer.SocksProxyUser = Kommunikation.Proxy.AnmeldeInformation.Benutzername;
            
            if (Kommunikation.Proxy.UeberProxy && !string.IsNullOrEmpty(Kommunikation.Proxy.AnmeldeInformation.Kennwort.Unverschluesselt))
                oSmtpServer.SocksProxyPassword = Kommunikation.Proxy.AnmeldeInformation.Kennwort.Unverschluesselt;

            return oSmtpServer;
        }

        /// <summary>
        /// Creates the SMTP client with optional session logging and the configured timeout.
        /// </summary>
        private SmtpClient SetClient()
        {
            var oSmtpClient = new SmtpClient();

            // Logging is switched on only with both the flag and a non-empty path;
            // ParameterGueltig has already checked the path before a send.
            if (Kommunikation.Logging && !string.IsNullOrEmpty(Kommunikation.LogFile))
            {
                oSmtpClient.LogFileName = Kommunikation.LogFile;
            }

            // Einstellungen.Timeout is passed on without conversion.
            oSmtpClient.Timeout = Einstellungen.Timeout;

            return oSmtpClient;
        }
        #endregion
    }
}
