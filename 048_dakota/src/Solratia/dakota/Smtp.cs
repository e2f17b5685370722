/*
 * Sends plain-text e-mail through the EASendMail library, and can also just test whether an SMTP
 * server accepts a connection. TesteVerbindung and SendeEmail follow the same path:
 * ParameterGueltig checks the settings, the system proxy may be switched off, then ConnectToServer
 * builds client, mail and server objects from Einstellungen and Kommunikation and connects.
 * SendeEmail then fills in addresses, subject, body and attachments and sends, retrying only on
 * some socket errors. Every path after a successful validation and proxy step ends in SmtpCleanUp,
 * which quits the session and switches the proxy back on under the same condition that switched it
 * off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using EASendMail;
using static Solratia.dakota.UebertragungCore;

namespace Solratia.dakota
{
    /// <summary>
    /// Aufbau einer Verbindung mit einem SMTP-Server, um mit diesem zu kommunizieren
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
    public class Smtp
    {
        /// <summary>
        /// Smtp-Klasse
        /// </summary>
        public Smtp()
        {
            // Defaults: port 25, a 60-second timeout, one connection/send attempt and an
            // unencrypted connection; these pass ParameterGueltig's numeric checks once a server
            // name is set.
            Einstellungen = new SmtpEinstellungen
            {
                AbsenderEmailAdresse = new EmailAdresse(),
                AnmeldeInformation = new Benutzer(),
                Port = 25,
                VerbindungsSendeVersuche = 1,
                Timeout = 60,
                VerschluesselterVerbindungsTyp = EncryptedConnectionType.Normal
            };

            // Every nested object is created here so the sending code can read Proxy,
            // AnmeldeInformation or the Bcc list without null checks.
            Kommunikation = new SmtpKommunikation
            {
                EmpfaengerEmailAdresse = new EmailAdresse(),
                BlindkopienEmpfaenger = new List<EmailAdresse>(),
                Email = new Email(),
                Proxy = new Proxy
                {
                    AnmeldeInformation = new Benutzer()
                },
                Logging = false
            };

            // Replaces the Email created just above with one whose subject, body and attachment
            // list are non-null, so SendeEmail and ParameterGueltig can loop over Dateianlagen and
            // assign Betreff without meeting null.
            Kommunikation.Email = new Email
            {
                Betreff = string.Empty,
                Nachrichtentext = string.Empty,
                Dateianlagen = new List<string>()
            };
        }


        /// <summary>
        /// Deklaration der Eigenschaft für die allgemeinen Smtp-Einstellungen
        /// </summary>
        public SmtpEinstellungen Einstellungen { get; set; }


        /// <summary>
        /// Deklaration der Eigenschaft für die Smtp-Kommunikation
        /// </summary>
        public SmtpKommunikation Kommunikation { get; set; }


        /// <summary>
        /// Testet die Verbindung zum SMTP-Server
        /// </summary>
        /// <param name="err">Enthält im Fehlerfall die Fehlermeldung</param>
        /// <returns>True, wenn die Verbindung hergestellt werden konnte, andernfalls false</returns>
        public bool TesteVerbindung(out string err)
        {
            #region Variablen

            // Filled in by ConnectToServer through ref parameters; they stay null if it fails
            // before creating them.
            SmtpMail oMail = null;
            SmtpClient oClient = null;
            SmtpServer oServer = null;

            #endregion

            // Passing true limits the check to server, port, timeout and attempt count; sender,
            // recipient, log file and attachments are not required for a test.
            if (!ParameterGueltig(true, out err)) return false;
            var ueCore = new UebertragungCore();

            // The system proxy is switched off only when no SOCKS proxy is used and
            // ProxyDeaktivieren is set; SmtpCleanUp re-enables it under the same condition.
            if (!Kommunikation.Proxy.UeberProxy && Kommunikation.Proxy.ProxyDeaktivieren && !ueCore.ProxyDeaktivieren(ref err))
                return false;

            if (!ConnectToServer(ref oServer, ref oMail, ref oClient, out err))
            {
                // Cleanup runs on failure too, so a proxy switched off above is switched back on.
                SmtpCleanUp(oServer, oClient, ueCore);
                return false;
            }

            // On success the session is closed straight away, because connecting was the whole
            // test.
            SmtpCleanUp(oServer, oClient, ueCore);
            return true;
        }


        /// <summary>
        /// Sendet eine E-Mail an den Empfänger
        /// </summary>
        /// <param name="err">Enthält im Fehlerfall die Fehlermeldung</param>
        /// <returns>True, wenn die E-Mail erfolgreich versandt wurde, andernfalls false</returns>
        public bool SendeEmail(out string err)
        {
            #region Variablen

            SmtpMail oMail = null;
            SmtpClient oClient = null;
            SmtpServer oServer = null;

            #endregion

            // Passing false runs every check, including sender, recipient, password, log file and
            // the existence of each attachment.
            if (!ParameterGueltig(false, out err))
                return false;

            var ueCore = new UebertragungCore();

            if (!Kommunikation.Proxy.UeberProxy && Kommunikation.Proxy.ProxyDeaktivieren && !ueCore.ProxyDeaktivieren(ref err))
                return false;

            // Connects before the message is built, so address and attachment errors below are
            // reported after a session already exists and must be followed by cleanup.
            if (!ConnectToServer(ref oServer, ref oMail, ref oClient, out err))
            {
                SmtpCleanUp(oServer, oClient, ueCore);
                return false;
            }

            try
            {
                // MailAddress throws on an address it cannot parse; the catch below turns that
                // into the returned message for sender, recipient and Bcc alike.
                oMail.From = new MailAddress(Einstellungen.AbsenderEmailAdresse.Adresse);

                // Empfänger hinterlegen
                var empfaenger = new List<string> {Kommunikation.EmpfaengerEmailAdresse.Adresse};

                // The single configured recipient is wrapped in a list, so To always gets exactly
                // one address here.
                foreach (var s in empfaenger)
                    oMail.To.Add(new MailAddress(s));

                // An empty Bcc list adds nothing; a null Adresse in any entry reaches MailAddress
                // and ends in the catch below.
                foreach (var bk in Kommunikation.BlindkopienEmpfaenger)
                    oMail.Bcc.Add(new MailAddress(bk.Adresse));
            }
            catch (Exception ex)
            {
                // The first invalid address stops the whole send; no partial recipient list is
                // used.
                err = string.Format(DakotaConstant.FormatProvider,
                    "Eine E-Mail-Adresse ist ungültig! {0}", ex.Message);
                SmtpCleanUp(oServer, oClient, ueCore);
                return false;
            }

            // Only a text body is sent; HtmlBody is set to empty, and the text is encoded with the
            // ISO-8859-1 charset from SmtpKommunikation.
            oMail.Subject = Kommunikation.Email.Betreff;
            oMail.Charset = SmtpKommunikation.EmailCharSet;
            oMail.DeliveryNotification = DeliveryNotificationOptions.None;

            oMail.HtmlBody = string.Empty;
            oMail.TextBody = Kommunikation.Email.Nachrichtentext;

            // Attachments are added in list order; the first one that fails aborts the send with
            // its file name in the message, even though ParameterGueltig already checked that each
            // file exists.
            foreach (var anlage in Kommunikation.Email.Dateianlagen)
            {
                try
                {
                    oMail.AddAttachment(anlage);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider,
                        "Die Dateianlage \"{0}\" kann nicht an die E-Mail angehängt werden: {1}", anlage, ex.Message);
                    SmtpCleanUp(oServer, oClient, ueCore);
                    return false;
                }
            }

            // EMail versenden
            for (var iVersuch = 0; iVersuch < Einstellungen.VerbindungsSendeVersuche; iVersuch++)
            {
                try
                {
                    // Sends over the session opened by ConnectToServer; break leaves the loop on
                    // the first success so the mail is sent once.
                    oClient.SendMail(oServer, oMail);
                    break;
                }

                catch (SmtpTerminatedException ex)
                {
                    // SmtpTerminatedException, SmtpServerException and Win32Exception are never
                    // retried; they end the send with cleanup on the first occurrence.
                    err = string.Format(DakotaConstant.FormatProvider, "Die E-Mail kann nicht versandt werden! {0}",
                        ex.Message);
                    SmtpCleanUp(oServer, oClient, ueCore);
                    return false;
                }

                catch (SmtpServerException ex)
                {
                    // SmtpServerException carries its text in ErrorMessage, which is used here
                    // instead of Message.
                    err = string.Format(DakotaConstant.FormatProvider, "Die E-Mail kann nicht versandt werden! {0}",
                        ex.ErrorMessage);
                    SmtpCleanUp(oServer, oClient, ueCore);
                    return false;
                }

                catch (SocketException ex)
                {
                    // Retry rule: only TimedOut and TooManyOpenSockets are retried, after a 250 ms
                    // pause, and never on the last attempt. With VerbindungsSendeVersuche = 3,
                    // attempts 0 and 1 may retry, and a timeout on attempt 2 is reported.
                    if (iVersuch != Einstellungen.VerbindungsSendeVersuche - 1)
                    {
                        var retrySocketErrors = new[]
                            {SocketError.TimedOut, SocketError.TooManyOpenSockets};

                        if (Array.Exists(retrySocketErrors, zc => zc == ex.SocketErrorCode))
                        {
                            Thread.Sleep(250);
                            continue;
                        }
                    }

                    // Any other socket error, or a retryable one on the last attempt, is reported
                    // with its numeric code and message.
                    err = string.Format(DakotaConstant.FormatProvider, "Die E-Mail kann nicht versandt werden! {0} {1}",
                        ex.ErrorCode, ex.Message);
                    SmtpCleanUp(oServer, oClient, ueCore);
                    return false;
                }

                catch (Win32Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die E-Mail kann nicht versandt werden! {0} {1}",
                        ex.ErrorCode, ex.Message);
                    SmtpCleanUp(oServer, oClient, ueCore);
                    return false;
                }

                catch (Exception ex)
                {
                    // Catch-all for every other exception; it also ends the send without a retry.
                    err = string.Format(DakotaConstant.FormatProvider, "Die E-Mail kann nicht versandt werden! {0}",
                        ex.Message);
                    SmtpCleanUp(oServer, oClient, ueCore);
                    return false;
                }
            }

            // Reached only after the break on a successful send.
            SmtpCleanUp(oServer, oClient, ueCore);
            return true;
        }


        /// <summary>
        /// Stellt die Verbindung zum SMTP-Server her
        /// </summary>
        /// <param name="oServer">Referenz auf den SMTP-Server</param>
        /// <param name="oMail">Referenz auf die E-Mail</param>
        /// <param name="oClient">Referenz auf den SMTP-Client</param>
        /// <param name="err">Enthält im Fehlerfall die Fehlermeldung</param>
        /// <returns>True, wenn die Verbindung erfolgreich hergestellt wurde, andernfalls false</returns>
        private bool ConnectToServer(ref SmtpServer oServer, ref SmtpMail oMail, ref SmtpClient oClient, out string err)
        {
            #region Rückgabewerte initialisieren

            // Starts empty so a successful connection returns an empty message.
            err = string.Empty;

            #endregion

            // Lizenzschlüssel setzen
            try
            {
                // The SmtpMail object is created with the library licence key; if the library
                // rejects it, no client or server exists yet, and SmtpCleanUp will not call Quit
                // because oServer stays null.
                oMail = new SmtpMail(SmtpKommunikation.EaSendMailLicenceKey);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider,
                    "Das Setzen des des Lizenzschlüssels für EASendMail ist fehlgeschlagen! {0}", ex.Message);
                return false;
            }

            // SMTP Client/Server erzeugen
            oClient = SetClient();
            // Clears the freshly created mail object before SendeEmail fills it with sender,
            // recipients and content.
            oMail.Reset();
            // The server object carries host, port, credentials, encryption, HELO domain and SOCKS
            // proxy settings; the client only carries timeout and log file.
            oServer = SetServer();

            // SMTP Server verbinden
            for (var iVersuch = 0; iVersuch < Einstellungen.VerbindungsSendeVersuche; iVersuch++)
            {
                // Cleared at the start of every attempt so a message from a retried socket error
                // does not survive a later success.
                err = string.Empty;

                try
                {
                    // Returning true at once leaves the connection open for SendeEmail;
                    // TesteVerbindung closes it through SmtpCleanUp.
                    oClient.Connect(oServer);
                    return true;
                }

                catch (SmtpServerException ex)
                {
                    // A server-side rejection is final; no retry is made.
                    err = string.Format(DakotaConstant.FormatProvider,
                        "Die Verbindung mit dem SMTP-Server \"{0}\" kann nicht hergestellt werden! {1}",
                        Einstellungen.Server, ex.ErrorMessage);
                    return false;
                }

                catch (SocketException ex)
                {
                    // Same retry rule as when sending: TimedOut or TooManyOpenSockets before the
                    // last attempt wait 250 ms and reconnect with the same client and server
                    // objects.
                    if (iVersuch != Einstellungen.VerbindungsSendeVersuche - 1)
                    {
                        var retrySocketErrors = new[]
                            {SocketError.TimedOut, SocketError.TooManyOpenSockets};

                        if (Array.Exists(retrySocketErrors, zc => zc == ex.SocketErrorCode))
                        {
                            Thread.Sleep(250);
                            continue;
                        }
                    }

                    // The message includes the server name, the numeric error code and the
                    // SocketError name, e.g. TimedOut.
                    err = string.Format(DakotaConstant.FormatProvider,
                        "Die Verbindung mit dem SMTP-Server \"{0}\" kann nicht hergestellt werden:{1} ({2}) {3}",
                        Einstellungen.Server, ex.ErrorCode, ex.SocketErrorCode, ex.Message);
                    return false;
                }

                catch (Win32Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider,
                        "Die Verbindung mit dem SMTP-Server \"{0}\" kann nicht hergestellt werden: {1} {2}",
                        Einstellungen.Server, ex.ErrorCode, ex.Message);
                    return false;
                }

                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider,
                        "Die Verbindung mit dem SMTP-Server \"{0}\" kann nicht hergestellt werden: {1}",
                        Einstellungen.Server, ex.Message);
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Prüft, ob alle benötigten Parameter (auch hinsichtlich ihrer "Gültigkeit") zur Verfügung gestellt wurden
        /// </summary>
        /// <param name="verbindungsTest">Wird nur ein Verbindungstest durchgeführt, dann werden nicht alle Parameter benötigt</param>
        /// <param name="err">Enthält im Fehlerfall die Fehlermeldung</param>
        /// <returns>True, wenn alle benötigten Parameter vorhanden sind, andernfalls false</returns>
        private bool ParameterGueltig(bool verbindungsTest, out string err)
        {
            // Variablen und Rückgabewert initialisieren
            err = string.Empty;

            // Checks run in a fixed order and the first failure is returned, so only one problem
            // is reported per call.
            if (string.IsNullOrWhiteSpace(Einstellungen.Server))
            {
                err = "Der Server wurde nicht angegeben!";
                return false;
            }

            // Values of 1 or less are rejected: port 1 fails, port 2 passes. No upper bound is
            // checked here.
            if (Einstellungen.Port <= 1)
            {
                err = string.Format(DakotaConstant.FormatProvider,
                    "Die Serveranschlussnummer (Port) enthält den ungütligen Wert \"{0}\"!", Einstellungen.Port);
                return false;
            }

            // The timeout is given in seconds (see SetClient), so 1 second or less is refused and
            // 2 is the smallest accepted value.
            if (Einstellungen.Timeout <= 1)
            {
                err = string.Format(DakotaConstant.FormatProvider,
                    "Das Servertimeout enthält den ungütligen Wert \"{0}\"!", Einstellungen.Timeout);
                return false;
            }

            // At least one attempt is required; both retry loops run exactly this many times at
            // most.
            if (Einstellungen.VerbindungsSendeVersuche < 1)
            {
                err = string.Format(DakotaConstant.FormatProvider,
                    "Die Anzahl der Verbindungs-/Sendeversuche enthält den ungütligen Wert \"{0}\"!",
                    Einstellungen.VerbindungsSendeVersuche);
                return false;
            }

            // The connection test ends here; everything below is only needed to build and send a
            // message.
            if (verbindungsTest) return true;

            if (string.IsNullOrWhiteSpace(Einstellungen.AbsenderEmailAdresse.Adresse))
            {
                err = "Der E-Mail-Adresse des Absenders wurde nicht angegeben!";
                return false;
            }

            // Authentication counts as needed if a user name or an encrypted password is present,
            // but the plain-text password is what is checked here and later passed to the server.
            if (Einstellungen.AuthentifizierungNotwendig())
            {
                if (string.IsNullOrWhiteSpace(Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt))
                {
                    err = "Das Kennwort für die Authentifizierung wurde nicht angegeben!";
                    return false;
                }
            }

            if (string.IsNullOrWhiteSpace(Kommunikation.EmpfaengerEmailAdresse.Adresse))
            {
                err = "Die E-Mail-Adresse des Empfängers wurde nicht angegeben!";
                return false;
            }

            // With logging on, a log file path must be given and Helper.PathValid must accept it;
            // with logging off, LogFile is ignored.
            if (Kommunikation.Logging && string.IsNullOrWhiteSpace(Kommunikation.LogFile))
            {
                err = "Der Pfadname der Logging-Datei wurde nicht angegeben!";
                return false;
            }

            if (Kommunikation.Logging && !Helper.PathValid(Kommunikation.LogFile))
            {
                err = string.Format(DakotaConstant.FormatProvider,
                    "Die Datei \"{0}\" für das Logging enthält keinen gültigen Pfadnamen oder der Zugriff auf ein enthaltenes Verzeichnis ist nicht möglich!",
                    Kommunikation.LogFile);
                return false;
            }

            // Only the existence of each file is checked; the first missing file is named in the
            // message.
            foreach (var s in Kommunikation.Email.Dateianlagen)
            {
                if (File.Exists(s)) continue;

                err = string.Format(DakotaConstant.FormatProvider,
                    "Die Dateianlage \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", s);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Aufräumen
        /// </summary>
        /// <param name="oServer">Referenz auf den SMTP-Server</param>
        /// <param name="oClient">Referenz auf den SMTP-Client</param>
        /// <param name="uebertragungCore">Umgebende Core-Klasse</param>
        private void SmtpCleanUp(SmtpServer oServer, SmtpClient oClient, UebertragungCore uebertragungCore)
        {
            // Quit is called only once a server object exists, and only if there is a client;
            // after a licence failure both are null and nothing is quit.
            if (oServer != null) oClient?.Quit();

            // Mirrors the condition used to switch the proxy off, so the proxy is re-enabled
            // exactly when it was disabled; the result of ProxyAktivieren is discarded.
            if (!Kommunikation.Proxy.UeberProxy && Kommunikation.Proxy.ProxyDeaktivieren)
                uebertragungCore.ProxyAktivieren(out _);
        }


        /// <summary>
        /// Definition der Einstellungen für den SMTP-Server
        /// </summary>
        /// <returns>SMTP-Server</returns>
        private SmtpServer SetServer()
        {
            // Protocol is always plain SMTP; encryption is chosen separately through ConnectType
            // below.
            var oServer = new SmtpServer(Einstellungen.Server, Einstellungen.Port) {Protocol = ServerProtocol.SMTP};

            // Anmeldung am SMTP-Server erforderlich?
            if (Einstellungen.AuthentifizierungNotwendig())
            {
                // Benutzerkennung als User-Adresse einsetzen
                oServer.User = Einstellungen.AnmeldeInformation.Benutzername;
                // Credentials are set only when AuthentifizierungNotwendig is true; otherwise the
                // server object keeps the library defaults and no login data is sent.
                oServer.Password = Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt;
            }

            #region Verbindungstyp festlegen

            // Verbindungstyp legt fest, ob das Protokoll SMTP oder SMTPs verwendet wird
            switch (Einstellungen.VerschluesselterVerbindungsTyp)
            {
                // Each enum value maps to the library connect type of the same meaning; a value
                // not listed here leaves ConnectType at the library default.
                case EncryptedConnectionType.DirectSSL:
                    oServer.ConnectType = SmtpConnectType.ConnectDirectSSL;
                    break;

                case EncryptedConnectionType.Normal:
                    oServer.ConnectType = SmtpConnectType.ConnectNormal;
                    break;

                case EncryptedConnectionType.SSLAuto:
                    oServer.ConnectType = SmtpConnectType.ConnectSSLAuto;
                    break;

                case EncryptedConnectionType.STARTTLS:
                    oServer.ConnectType = SmtpConnectType.ConnectSTARTTLS;
                    break;
            }

            #endregion

            // SMTP-Verbindungstyp festlegen normal (Anmelde- und Kennwortdaten können als Klartext übertragen werden - LOGIN, PLAIN) oder verschlüsselt (CRAM-MD5, NTLM)
            oServer.AuthType = SmtpAuthType.AuthAuto;

            // Erweiterter SMTP-Dialog wird verwendet
            oServer.EHLO = true;

            // The HeloDomain getter already substitutes Helper.FQDN when the stored value is
            // blank; if both are blank, the library's own HELO domain is kept.
            var heloDL = Einstellungen.HeloDomain;
            if (string.IsNullOrWhiteSpace(heloDL))
                heloDL = Helper.FQDN;

            if (!string.IsNullOrWhiteSpace(heloDL))
                oServer.HeloDomain = heloDL;

            #region Optionen für die Verwendung eines Proxy-Server setzen

            // SOCKS proxy settings are applied only when UeberProxy is set; host and port come
            // from the Proxy object, the host through its Unverschluesselt value.
            if (Kommunikation.Proxy.UeberProxy)
            {
                oServer.SocksProxyServer = Kommunikation.Proxy.Server.Unverschluesselt;
                oServer.SocksProxyPort = Kommunikation.Proxy.Port;

                switch (Kommunikation.Proxy.ProxyTyp)
                {
                    // Socket4 and Socket4A are mapped explicitly; every other ProxyTyp becomes
                    // SOCKS5.
                    case Proxy.ProxyType.Socket4:
                        oServer.ProxyProtocol = SocksProxyProtocol.Socket4;
                        break;
                    case Proxy.ProxyType.Socket4A:
                        oServer.ProxyProtocol = SocksProxyProtocol.Socket4A;
                        break;
                    default:
                        oServer.ProxyProtocol = SocksProxyProtocol.Socket5;
                        break;
                }
            }

            // Benutzer-/Kennworddaten für den Zugriff auf den Socks-Proxy-Server
            if (Kommunikation.Proxy.UeberProxy &&
                !string.IsNullOrWhiteSpace(Kommunikation.Proxy.AnmeldeInformation.Benutzername))
                oServer.SocksProxyUser = Kommunikation.Proxy.AnmeldeInformation.Benutzername;
            // Proxy user and password are set independently, each only when non-blank, so a user
            // without a password is allowed.
            if (Kommunikation.Proxy.UeberProxy && !string.IsNullOrWhiteSpace(Kommunikation.Proxy.AnmeldeInformation.Kennwort.Unverschluesselt))
                oServer.SocksProxyPassword = Kommunikation.Proxy.AnmeldeInformation.Kennwort.Unverschluesselt;

            #endregion

            return oServer;
        }


        /// <summary>
        /// Definition der Einstellungen für den SMTP-Client
        /// </summary>
        /// <returns>SMTP-Client</returns>
        private SmtpClient SetClient()
        {
            // Log file and timeout are set only here; SendeEmail and TesteVerbindung use the
            // client as returned.
            var oClient = new SmtpClient();

            // SMTP-Kommunikation protokollieren
            if (Kommunikation.Logging && !string.IsNullOrWhiteSpace(Kommunikation.LogFile))
                oClient.LogFileName = Kommunikation.LogFile;

            // Timeout in Sekunden
            oClient.Timeout = Einstellungen.Timeout;

            return oClient;
        }


        /// <summary>
        /// Klasse für die Smtp-Einstellungen
        /// </summary>
        [Serializable]
        public class SmtpEinstellungen : ICloneable
        {
            #region Deklarationen

            /// <summary>
            /// Deklaration der privaten Eigenschaft "heloDomain">
            /// </summary>
            private string heloDomain;

            #endregion

            /// <summary>
            /// Prüft, ob eine Authentifizierung erforderlich ist
            /// </summary>
            /// <returns></returns>
            public bool AuthentifizierungNotwendig()
            {
                // True when either a user name or an encrypted password is present, e.g. a
                // password without a user name still enables authentication.
                return !string.IsNullOrWhiteSpace(AnmeldeInformation.Benutzername) || !string.IsNullOrWhiteSpace(AnmeldeInformation.Kennwort.Verschluesselt);
            }


            /// <summary>
            /// Absender-E-Mail-Adresse
            /// </summary>
            public EmailAdresse AbsenderEmailAdresse { get; set; }


            /// <summary>
            /// Deklaration der Eigenschaft "Anmeldeinformation"
            /// </summary>
            public Benutzer AnmeldeInformation { get; set; }

            /// <summary>
            /// Deklaration der Eigenschaft "Server"
            /// </summary>
            public string Server { get; set; }


            /// <summary>
            /// Deklaration der Eigenschaft "HeloDomain"
            /// </summary>
            public string HeloDomain
            {
                #region get

                // Reading a blank value stores Helper.FQDN in the field, so later reads return
                // that cached name even if the machine name changes.
                get
                {
                    if (string.IsNullOrWhiteSpace(heloDomain))
                        heloDomain = Helper.FQDN;

                    return heloDomain;
                }

                #endregion

                #region set

                // Values are trimmed; null stays null and makes the next read fall back to
                // Helper.FQDN.
                set { heloDomain = value?.Trim(); }
                #endregion
            }


            /// <summary>
            /// Deklaration der Eigenschaft für Port
            /// </summary>
            public int Port { get; set; }


            /// <summary>
            /// Deklaration der Eigenschaft für Timeout
            /// </summary>
            public int Timeout { get; set; }


            /// <summary>
            /// Deklaration der Eigenschaft "VerbindungsSendeVersuche"
            /// </summary>
            public int VerbindungsSendeVersuche { get; set; }


            /// <summary>
            /// Deklaration der Eigenschaft "SPAErforderlich"
            /// </summary>
            public bool SPAErforderlich { get; set; }


            /// <summary>
            /// Deklaration der Eigenschaft "VerschluesselterVerbindungsTyp"
            /// </summary>
            public EncryptedConnectionType VerschluesselterVerbindungsTyp { get; set; }


            /// <summary>
            /// Bezeichnung des verschlüsselten Verbindungstyps mit erklärendem Text
            /// </summary>
            /// <param name="verbindungsTyp">Verbindungstyp</param>
            /// <returns>Text des Verbindungstyps</returns>
            public string BezeichnungDesVerschluesseltenVerbindungsTyp(EncryptedConnectionType verbindungsTyp)
            {
                // Maps the connection type to a short display text; SSLAuto and any unlisted value
                // give "Automatisch".
                switch (verbindungsTyp)
                {
                    case EncryptedConnectionType.Normal:
                        return "Keinen";
                    case EncryptedConnectionType.DirectSSL:
                        return "SSL";
                    case EncryptedConnectionType.STARTTLS:
                        return "TLS";
                    default:
                        return "Automatisch";
                }
            }


            /// <summary>
            /// Kopiert die Klasse
            /// </summary>
            /// <returns></returns>
            public object Clone()
            {
                // MemberwiseClone copies only this object; AbsenderEmailAdresse and
                // AnmeldeInformation are shared between the original and the copy.
                return MemberwiseClone();
            }
        }


        /// <summary>
        /// Klasse für die SMTP-Kommunikation
        /// </summary>
        [Serializable]
        public class SmtpKommunikation : ICloneable
        {
            #region Konstanten

            /// <summary>
            /// Used as the Charset of every outgoing mail, so the subject and body are encoded as
            /// ISO-8859-1.
            /// </summary>
            internal const string EmailCharSet = "ISO-8859-1";

            /// <summary>
            /// EASendMail Lizenzschlüssel
            /// </summary>
            internal static string EaSendMailLicenceKey
            {
                // Passed to the SmtpMail constructor in ConnectToServer whenever a connection is
                // made.
                get { return "EASENDMAIL-LICENSE-KEY"; }
            }
            #endregion

            /// <summary>
            /// Deklaration der Eigenschaft "EmpfängerEmailAdresse"
            /// </summary>
            public EmailAdresse EmpfaengerEmailAdresse { get; set; }


            /// <summary>
            /// Deklaration der Eigenschaft "BlindkopienEmpfänger"
            /// </summary>
            public List<EmailAdresse> BlindkopienEmpfaenger { get; set; }

            /// <summary>
            /// Deklaration der Eigenschaft ""Email
            /// </summary>
            public Email Email { get; set; }


            /// <summary>
            /// Deklaration der Eigenschaft "ProxyServer"
            /// </summary>
            public Proxy Proxy { get; set; }


            /// <summary>
            /// Deklaration der Eigenschaft "Logging"
            /// </summary>
            public bool Logging { get; set; }


            /// <summary>
            /// Deklaration der Eigenschaft "LogFile"
            /// </summary>
            public string LogFile { get; set; }


            /// <summary>
            /// Kopiert die Klasse
            /// </summary>
            /// <returns></returns>
            public object Clone()
            {
                // Shallow copy: the recipient, Bcc list, Email and Proxy objects stay shared with
                // the original, so changing them through the clone changes both.
                return MemberwiseClone();
            }
        }


        /// <summary>
        /// Used by SmtpEinstellungen, which is marked Serializable; changing the order of the
        /// members would change their numeric values and the meaning of stored settings.
        /// </summary>
        public enum EncryptedConnectionType
        {
            Normal,
            DirectSSL,
            STARTTLS,
            SSLAuto
        }
    }
}
