/*
 * Sends plain-text email through the EASendMail library, using the settings held in ServerSettings
 * and CommunicationSettings. SendMail checks the settings, creates the mail object and the client,
 * builds the server configuration and connects. It then fills in sender, receivers, subject,
 * attachments and body and hands the mail to the client. TestConnection runs only the server-level
 * checks and the connect step, then quits. Connecting and sending each retry only on socket
 * time-outs or too many open sockets, up to ConnectionSendTrys times with a 250 ms pause; other
 * errors caught in those steps are logged through Trace and rethrown as SolratiaException.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Threading;
using EASendMail;
using Solratia.Common.Enumeration;
using Solratia.Common.Fehlercodes;
using Solratia.Common.Properties;

namespace Solratia.Common
{
    /// <summary>
    /// Implementiert einen einfachen Smtp Client
    /// </summary>
    public class Smtp : ISmtp {

        /// <summary>
        /// Der FileSystemzugriff
        /// </summary>
        private readonly IFileSystem fileSystem;

        /// <summary>
        /// Der Licencekey des Moduls
        /// </summary>
        private const String EaSendMailLicenceKey = "EASENDMAIL-LICENCE-KEY-PLACEHOLDER";

        /// <summary>
        /// Welcher CharSet wird benutzt
        /// </summary>
        private const String EmailCharSet = "ISO-8859-1";

        /// <summary>
        /// Liefert oder setzt die Serevereinstellungen
        /// </summary>
        public SmtpServerSettings ServerSettings { get; set; }

        /// <summary>
        /// Liefert oder setzt die Kommunikationsinfos
        /// </summary>
        public SmtpCommunicationSettings CommunicationSettings { get; set; }

        /// <summary>
        /// Versucht den Hostnamen des aktuellen Computer der Verwendung
        /// als Absendername im SMTP zu ermitteln. Sollte dies schiefgehen wird String.Empty
        /// geliefert.
        /// </summary>
        public string GetHostname() {
            // Delegates to the static helper on SmtpServerSettings, which returns String.Empty
            // instead of throwing when the DNS lookup fails.
            return SmtpServerSettings.GetHostname();
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Smtp(IFileSystem fileSystem) {
            // The file system is used only by ValidSettings, to check that each attachment path
            // exists before any network work starts.
            this.fileSystem = fileSystem;

            // Server is left unset here, so ValidSettings rejects the object until a caller
            // assigns a server name. The defaults give one connect or send attempt, port 25 and
            // STARTTLS.
            this.ServerSettings = new SmtpServerSettings {
                SenderEmailAdresse = new EmailAddress(),
                LogOnInformation = new LogOnData(),
                Port = 25,
                ConnectionSendTrys = 1,
                ConnectionTimeOut = 60,
                SmtpConnectionType = eSmtpConnectionType.ObfuscatedWithStartTLS
            };

            // Receiver, Email and Proxy are created up front so that the later helpers can read
            // their members without null checks. BccReceiver is already created by the
            // SmtpCommunicationSettings constructor.
            this.CommunicationSettings = new SmtpCommunicationSettings {
                Receiver = new EmailAddress(),
                Email = new Email(),
                Proxy = new Proxy()
            };

            // This second assignment replaces the Email created just above and is the one in
            // effect, with an empty subject, an empty body and no attachments. It can set
            // Attachments because the setter is internal to this assembly.
            this.CommunicationSettings.Email = new Email {
                Subject = String.Empty,
                Body = String.Empty,
                Attachments = new System.Collections.Generic.List<string>()
            };
        }

        /// <summary>
        /// Testet die Verbindung zum SMTP-Server
        /// oder wirft eine SolratiaException in Fehlerfall.
        /// </summary>
        public void TestConnection() {
            SmtpMail oMail = null;
            SmtpClient oClient = null;
            SmtpServer oServer = null;

            // There is no catch here, so the SolratiaException from validation or connecting
            // reaches the caller unchanged.
            try {
                ValidSettings(true);

                ConnectToServer(ref oServer, ref oMail, ref oClient);
            }
            finally {
                // Runs on success as well, so a successful test still ends the session with Quit
                // instead of leaving the connection open.
                SmtpCleanUp(oServer, oClient);
            }
        }


        /// <summary>
        /// Sendet eine Mail gemäß der eingestellten
        /// Serversettings und der Mailsettings (CommunicationSettings).
        /// Im Fehlerfall wird eine SolratiaException geworfen.
        /// </summary>
        public void SendMail() {
            SmtpMail oMail = null;
            SmtpClient oClient = null;
            SmtpServer oServer = null;

            // Daten prüfen
            try {
                // Passing false runs the full check, including sender, receiver and attachment
                // files, so a missing file fails before any connection is attempted.
                this.ValidSettings(false);

                ConnectToServer(ref oServer, ref oMail, ref oClient);
            }
            catch {
                // Cleanup happens here only on failure; on success the connection must stay open
                // for the send loop, and Sending quits it in its finally block.
                SmtpCleanUp(oServer, oClient);
                throw;
            }

            this.SetSenderReceiver(ref oMail);

            this.SetSubject(ref oMail);

            // The server and client are passed in so that a failing attachment can end the open
            // session before the exception is thrown.
            this.SetAttachments(oServer, oClient, ref oMail);

            this.SetMailProperties(ref oMail);

            // Mehrmals versenden  probieren...
            bool verstanden = false;

            // Sending returns true on success, returns false only for a retryable socket error
            // that is not on the last attempt, and throws in every other case. The loop therefore
            // ends either on success or with an exception. With ConnectionSendTrys = 3 and two
            // time-outs in a row, the third attempt either sends or throws.
            for (int i = 0; (i < this.ServerSettings.ConnectionSendTrys && !verstanden); i++) {
                verstanden = this.Sending(i, oServer, oClient, oMail);
            }
        }

        /// <summary>
        /// Setzt die Sender-/EmpfängerDaten
        /// </summary>
        /// <param name="oMail"></param>
        private void SetSenderReceiver(ref SmtpMail oMail) {
            // Den EmailSender
            oMail.From = new MailAddress(this.ServerSettings.SenderEmailAdresse.Value);

            // Den/die EmailEmpfänger
            var receiverList = new System.Collections.Generic.List<string>();

            // Only the single primary Receiver goes into the To list. Additional receivers are
            // added only as Bcc entries.
            receiverList.Add(this.CommunicationSettings.Receiver.Value);

            foreach (var s in receiverList) {
                oMail.To.Add(new MailAddress(s));
            }

            // BccReceiver may be empty, in which case the mail has only the To receiver.
            foreach (var bccReceiver in this.CommunicationSettings.BccReceiver) {
                oMail.Bcc.Add(new MailAddress(bccReceiver.Value));
            }
        }

        /// <summary>
        /// Setzt den Betreff an die Mail an.
        /// </summary>
        /// <param name="oMail"></param>
        private void SetSubject(ref SmtpMail oMail) {
            // Copied unchanged; ValidSettings does not check the subject, so the empty string set
            // by the constructor is sent as is.
            oMail.Subject = this.CommunicationSettings.Email.Subject;
        }

        /// <summary>
        /// Hängt die Anlagen an die Mail
        /// </summary>
        /// <param name="oMail">Die zu ergänzende Mail</param>
        private void SetAttachments(SmtpServer oServer, SmtpClient oClient, ref SmtpMail oMail) {
            // Paths were already checked with the file system in ValidSettings. This catch covers
            // errors that the library itself raises while reading a file.
            foreach (var attachment in this.CommunicationSettings.Email.Attachments) {
                try {
                    oMail.AddAttachment(attachment);
                }
                catch (Exception ex) {
                    Trace.Error(ex.ToString());
                    SmtpCleanUp(oServer, oClient);

                    // The message carries the failing path and the library's message, so the
                    // caller can tell which attachment stopped the mail.
                    throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.SmtpAddAttachmentError,
                        attachment, ex.Message));
                }
            }
        }

        /// <summary>
        /// Setzt die Mailbodyeigenschaften
        /// </summary>
        /// <param name="oMail"></param>
        private void SetMailProperties(ref SmtpMail oMail) {
            // ISO-8859-1 is fixed here and cannot be changed through the settings.
            oMail.Charset = EmailCharSet;

            oMail.DeliveryNotification = DeliveryNotificationOptions.None;

            // Nur Text
            oMail.HtmlBody = String.Empty;
            // HtmlBody is cleared on the line above, so only this text part is sent.
            oMail.TextBody = this.CommunicationSettings.Email.Body;
        }


        /// <summary>
        /// Versendet die Mail
        /// </summary>
        /// <param name="attempt">Welcher Loop-Durchlauf wird gerade probiert</param>
        /// <param name="oServer"></param>
        /// <param name="oClient"></param>
        /// <param name="oMail"></param>
        private bool Sending(int attempt, SmtpServer oServer, SmtpClient oClient, SmtpMail oMail) {
            try {
                // On success the finally block below still runs, so the client quits straight
                // after sending.
                oClient.SendMail(oServer, oMail);
                return true;
            }
            catch (SmtpTerminatedException ex) {
                Trace.Error(ex.ToString());

                throw new SolratiaException(new SystemMessage(
                    ErrorCodesSolratiaCommon.SmtpSendMailError,
                    ex.Message, String.Empty));
            }
            catch (SmtpServerException ex) {
                Trace.Error(ex.ToString());

                throw new SolratiaException(new SystemMessage(
                    ErrorCodesSolratiaCommon.SmtpSendMailError,
                    ex.ErrorMessage, String.Empty));
            }
            catch (SocketException ex) {
                Trace.Error(ex.ToString());

                // So lange er es sendet... Ansonsten Exception
                if (attempt == this.ServerSettings.ConnectionSendTrys - 1
                    || (ex.SocketErrorCode != SocketError.TimedOut
                        && ex.SocketErrorCode != SocketError.TooManyOpenSockets)) { throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.SmtpSendMailError,
                        ex.ErrorCode, ex.Message)); }
                else {
                    Thread.Sleep(250);
                    return false;
                }
            }
            catch (Win32Exception ex) {
                Trace.Error(ex.ToString());

                throw new SolratiaException(new SystemMessage(
                    ErrorCodesSolratiaCommon.SmtpSendMailError,
                    ex.ErrorCode, ex.Message));
            }
            catch (Exception ex) {
                Trace.Error(ex.ToString());

                throw new SolratiaException(new SystemMessage(
                    ErrorCodesSolratiaCommon.SmtpSendMailError, ex.Message, String.Empty));
            }
            // aber Client wird auf jeden Fall verworfen
            finally {
                // Runs on every path, including the retry path that returns false.
                SmtpCleanUp(oServer, oClient);
            }
        }

        /// <summary>
        /// Verbindet sich mit dem Server
        /// </summary>
        /// <param name="oMail"></param>
        /// <param name="oServer"></param>
        /// <param name="oClient"></param>
        private void ConnectToServer(ref SmtpServer oServer, ref SmtpMail oMail, ref SmtpClient oClient) {
            // The licence key is passed to the SmtpMail constructor; a failure here is reported
            // with the licence-key error code rather than the connect error code.
            try {
                // EASendmail-Instanz
                oMail = new SmtpMail(EaSendMailLicenceKey);
            }
            catch (Exception ex) {
                Trace.Error(ex.ToString());

                throw new SolratiaException(new SystemMessage(
                    ErrorCodesSolratiaCommon.SmtpLicenceKeyError,
                    ex.Message));
            }

            // The client is created before the server. If SetServer throws, oServer stays null and
            // SmtpCleanUp sends no Quit.
            oClient = this.SetClient();

            // Resetten
            oMail.Reset();

            // Server-Einstellungen
            oServer = this.SetServer();

            // Connecten ...
            for (int i = 0; i < this.ServerSettings.ConnectionSendTrys; i++) {
                try {
                    // The break leaves the retry loop at the first successful connect, so later
                    // attempts run only after a retryable socket error.
                    oClient.Connect(oServer);
                    break;
                }
                catch (SmtpServerException ex) {
                    Trace.Error(ex.ToString());

                    throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.SmtpConnectError
                        , this.ServerSettings.Server, ex.ErrorMessage, String.Empty, String.Empty));
                }
                catch (SocketException ex) {
                    Trace.Error(ex.ToString());

                    // So lange er es versucht... Ansonsten ann Exceopt!
                    if (i == this.ServerSettings.ConnectionSendTrys - 1
                          || (ex.SocketErrorCode != SocketError.TimedOut
                              && ex.SocketErrorCode != SocketError.TooManyOpenSockets)) {
                        throw new SolratiaException(new SystemMessage(
                            ErrorCodesSolratiaCommon.SmtpConnectError,
                            this.ServerSettings.Server, ex.ErrorCode, ex.SocketErrorCode, ex.Message));
                    }
                    // Reached only for a time-out or too many open sockets on an attempt before
                    // the last, after which the loop tries again.
                    Thread.Sleep(250);
                }
                catch (Win32Exception ex) {
                    Trace.Error(ex.ToString());

                    throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.SmtpConnectError, this.ServerSettings.Server
                        , ex.ErrorCode, ex.Message, String.Empty));
                }
                catch (Exception ex) {
                    Trace.Error(ex.ToString());

                    throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.SmtpConnectError, this.ServerSettings.Server, ex.Message, String.Empty, String.Empty));
                }
            }
        }

        /// <summary>
        /// Prüft die SMTP-Einstellungen
        /// </summary>
        private void ValidSettings(bool verbindungsTest) {
            // The checks up to the return below apply to both the connection test and sending;
            // they cover only server-level values.
            if (String.IsNullOrWhiteSpace(this.ServerSettings.Server)) {
                throw new SolratiaException(new SystemMessage(
                    ErrorCodesSolratiaCommon.SmtpParameterInvalid
                    , Properties.Smtp.Default.SmtpServerEmpty));
            }

            // Rejects 0, 1 and negative ports; for example, 25 passes and 1 throws. Values above
            // 65535 are not checked here.
            if (this.ServerSettings.Port <= 1) {
                throw new SolratiaException(new SystemMessage(
                    ErrorCodesSolratiaCommon.SmtpParameterInvalid
                    , String.Format(ConstantSolratiaCommon.CultureInfo,
                        Properties.Smtp.Default.SmtpPortInvald, this.ServerSettings.Port)));
            }

            // Timeouts of 1 or less throw, so the smallest accepted value is 2.
            if (this.ServerSettings.ConnectionTimeOut <= 1) {
                throw new SolratiaException(new SystemMessage(
                    ErrorCodesSolratiaCommon.SmtpParameterInvalid
                    , String.Format(ConstantSolratiaCommon.CultureInfo,
                        Properties.Smtp.Default.SmtpTimeoutInvald, this.ServerSettings.ConnectionTimeOut)));
            }

            // Zero or negative attempts are rejected. Without this check the connect and send
            // loops would not run even once, and SendMail would return without sending.
            if (this.ServerSettings.ConnectionSendTrys < 1) {
                throw new SolratiaException(new SystemMessage(
                    ErrorCodesSolratiaCommon.SmtpParameterInvalid
                    , String.Format(ConstantSolratiaCommon.CultureInfo,
                        Properties.Smtp.Default.SmtpSendTrysInvalid, this.ServerSettings.ConnectionSendTrys)));
            }

            // A connection test stops here, so a test can succeed even without sender, receiver or
            // attachments.
            if (verbindungsTest) return;

            if (String.IsNullOrWhiteSpace(this.ServerSettings.SenderEmailAdresse.Value)) {
                throw new SolratiaException(new SystemMessage(
                    ErrorCodesSolratiaCommon.SmtpParameterInvalid
                    , Properties.Smtp.Default.SmtpEmailSenderMiss));
            }

            if (String.IsNullOrWhiteSpace(this.CommunicationSettings.Receiver.Value)) {
                throw new SolratiaException(new SystemMessage(
                    ErrorCodesSolratiaCommon.SmtpParameterInvalid
                    , Properties.Smtp.Default.SmtpEmailReceiverMiss));
            }

            foreach (var s in CommunicationSettings.Email.Attachments) {
                // Each path is checked through the injected file system, which lets callers
                // replace disk access. The first missing file aborts with its path in the message.
                if (!this.fileSystem.FileExists(s)) {
                    throw new SolratiaException(new SystemMessage(
                        ErrorCodesSolratiaCommon.SmtpParameterInvalid
                        , String.Format(ConstantSolratiaCommon.CultureInfo,
                            Properties.Smtp.Default.SmtpAttachmentMiss, s)));
                }
            }
        }

        /// <summary>
        /// Räumt noch ein wenig auf
        /// </summary>
        private static void SmtpCleanUp(SmtpServer oServer, SmtpClient oClient) {
            // Quit is sent only when both the server and the client exist, which after
            // ConnectToServer means SetServer completed.
            if (oServer != null) {
                oClient?.Quit();
            }
        }

        /// <summary>
        /// Konfiguriert den SMTP-Server
        /// </summary>
        private SmtpServer SetServer() {
            // The AuthAuto value set here is replaced at the end of the setup by the configured
            // auth type.
            var oServer = new SmtpServer(this.ServerSettings.Server, this.ServerSettings.Port) {
                Protocol = ServerProtocol.SMTP,
                AuthType = MapAuthType(eSmtpAuthType.AutoSelect)
            };

            // SetLogOnInformation and SetConnectionType change the same instance and return it, so
            // the reassignment keeps the same object.
            oServer = this.SetLogOnInformation(oServer);
            oServer = this.SetConnectionType(oServer);

            // The configured type is mapped here; an unknown enum value throws
            // ArgumentOutOfRangeException, which reaches the caller without being wrapped in
            // SolratiaException.
            oServer.AuthType = MapAuthType(this.ServerSettings.SmtpAuthType);

            // Enhanced Hello
            oServer.EHLO = true;

            // Den HeloDomain holen
            var heloDomain = this.ServerSettings.HeloDomain;

            // The HeloDomain getter falls back to the machine host name. The library's default is
            // kept only when both the configured value and the host name lookup are empty.
            if (!String.IsNullOrWhiteSpace(heloDomain)) oServer.HeloDomain = heloDomain;

            oServer = this.SetProxy(oServer);

            return oServer;
        }

        /// <summary>
        /// Konfiguriert den SMTP-Server
        /// </summary>
        private SmtpServer SetLogOnInformation(SmtpServer oServer) {
            var temp = oServer;

            // Without a user name no credentials are set at all, even if a password is stored.
            if (String.IsNullOrWhiteSpace(ServerSettings.LogOnInformation.User))
                return temp;

            temp.User = ServerSettings.LogOnInformation.User;

            // The password is used only together with a user name and only when its decrypted form
            // is not blank.
            if (!String.IsNullOrWhiteSpace(this.ServerSettings.LogOnInformation.Password.DecryptedString))
                temp.Password = ServerSettings.LogOnInformation.Password.DecryptedString;

            return temp;
        }

        /// <summary>
        /// Konfiguriert des SMTP-Servers auf die richtige ConnectionTyp
        /// </summary>
        private SmtpServer SetConnectionType(SmtpServer oServer) {
            // Den ConnectTyp bestimmen
            var temp = oServer;

            // Unmapped enum values fall to the default branch and use automatic SSL detection.
            switch (ServerSettings.SmtpConnectionType) {
                case eSmtpConnectionType.Obfuscated:
                    temp.ConnectType = SmtpConnectType.ConnectDirectSSL;
                    break;
                // ClearText connects without TLS at the start; with Passthrough the
                // library's default connect type stays in place.
                case eSmtpConnectionType.ObfuscatedWithStartTLS:
                    temp.ConnectType = SmtpConnectType.ConnectSTARTTLS;
                    break;
                case eSmtpConnectionType.ClearText:
                    temp.ConnectType = SmtpConnectType.ConnectNormal;
                    break;
                case eSmtpConnectionType.ExplicitTLS:
                    temp.ConnectType = SmtpConnectType.ConnectSTARTTLS;
                    break;
                case eSmtpConnectionType.Passthrough:
                    break;
                default:
                    temp.ConnectType = SmtpConnectType.ConnectSSLAuto;
                    break;
            }

            return temp;
        }

        /// <summary>
        /// Konfiguriert den Proxy des SMTP-Servers
        /// </summary>
        private SmtpServer SetProxy(SmtpServer oServer) {
            var temp = oServer;

            // Proxy
            if (CommunicationSettings.Proxy.UseProxy) {
                temp.SocksProxyServer = CommunicationSettings.Proxy.Server.DecryptedString;
                temp.SocksProxyPort = CommunicationSettings.Proxy.Port;

                // Any type other than Socks4 or Socks5 is treated as an HTTP proxy.
                switch (this.CommunicationSettings.Proxy.ProxyTyp) {
                    case eProxyTyp.Socks4:
                        temp.ProxyProtocol = SocksProxyProtocol.Socks4;
                        break;
                    case eProxyTyp.Socks5:
                        temp.ProxyProtocol = SocksProxyProtocol.Socks5;
                        break;
                    default:
                        temp.ProxyProtocol = SocksProxyProtocol.Http;
                        break;
                }
            }

            // Nun das Login dazu
            if (CommunicationSettings.Proxy.UseProxy) {
                // User and password are each set only when not blank, so a proxy can be used
                // without a login or with only a user name.
                if (!String.IsNullOrWhiteSpace(CommunicationSettings.Proxy.LogOnInformation.User))
                    temp.SocksProxyUser = CommunicationSettings.Proxy.LogOnInformation.User;

                if (!String.IsNullOrWhiteSpace(CommunicationSettings.Proxy.LogOnInformation.Password.DecryptedString))
                    temp.SocksProxyPassword = CommunicationSettings.Proxy.LogOnInformation.Password.DecryptedString;
            }

            return temp;
        }

        /// <summary>
        /// Mappt die eigene Smtpauthentifizierungsmöglichkeiten auf den EASendMail-eigenen
        /// </summary>
        /// <param name="smtpAuthType"></param>
        /// <returns></returns>
        private static SmtpAuthType MapAuthType(eSmtpAuthType smtpAuthType) {
            // Keine and AutoSelect both map to automatic selection, so choosing no authentication
            // still lets the library negotiate one.
            switch (smtpAuthType) {
                case eSmtpAuthType.Keine:
                case eSmtpAuthType.AutoSelect:
                    return SmtpAuthType.AuthAuto;
                case eSmtpAuthType.Login:
                    return SmtpAuthType.AuthLogin;
                case eSmtpAuthType.Ntlm:
                    return SmtpAuthType.AuthNtlm;
                case eSmtpAuthType.CramMd5:
                    return SmtpAuthType.AuthCramMd5;
                case eSmtpAuthType.Plain:
                    return SmtpAuthType.AuthPlain;
                case eSmtpAuthType.Msn:
                    return SmtpAuthType.AuthMsn;
                case eSmtpAuthType.XOauth2:
                    return SmtpAuthType.XOAUTH2;
                default:
                    throw new ArgumentOutOfRangeException(nameof(smtpAuthType), smtpAuthType, null);
            }
        }

        /// <summary>
        /// Den Client setzen
        /// </summary>
        /// <returns>den konfigurierten Client</returns>
        private SmtpClient SetClient() {
            var oClient = new SmtpClient();

            // A blank LogFile leaves the client without a log file.
            if (!String.IsNullOrWhiteSpace(this.CommunicationSettings.LogFile))
                oClient.LogFileName = this.CommunicationSettings.LogFile;

            // The value is passed on unconverted and uses whatever unit the library's Timeout
            // property expects; the constructor sets it to 60 by default.
            oClient.Timeout = this.ServerSettings.ConnectionTimeOut;

            return oClient;
        }

    }
}
