/*
 * Uploads local files to an FTP server with the Rebex FTP client, or only tests that connecting,
 * logging in and an optional directory change succeed. Both public entry points follow the same
 * chain. They validate the settings in Einstellungen and Kommunikation, optionally switch off the
 * system proxy through UebertragungCore, connect and log in with retries, then change into the
 * target directory. Uploads then put each file, optionally under a ".tmp" name that is renamed
 * afterwards. Every exit after the proxy step goes through FtpCleanUp, which restores the proxy
 * and disconnects, and a failed upload step removes server files for the sources handled so far.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rebex;
using Rebex.Net;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Holds its configuration in two public fields that callers fill before calling
    /// UebertrageDatei or TesteVerbindung; each call builds its own connection and leaves none open
    /// when it returns.
    /// </summary>
    public class Ftp
    {
        #region Felder
        /// <summary>
        /// Server, port, timeout, attempt count, transfer mode, login data, target directory and
        /// log file; read by ParameterGueltig and ConnectToServer on each call.
        /// </summary>
        public FtpEinstellungen Einstellungen;
        /// <summary>
        /// Proxy settings and the list of local source files; the proxy object also decides whether
        /// the system proxy is switched off for the duration of a call.
        /// </summary>
        public FtpKommunikation Kommunikation;
        #endregion

        #region Konstruktor
        /// <summary>
        /// Sets defaults for port 21, a timeout value of 10, 3 connection attempts, passive mode
        /// and a new Benutzer for the login, so these values pass ParameterGueltig without further
        /// setup.
        /// </summary>
        public Ftp()
        {
            Einstellungen = new FtpEinstellungen
            {
                Timeout = 10,
                Port = 21,
                VerbindungsSendeVersuche = 3,
                FtpMode = FtpEinstellungen.FtpModeEnum.Passiv,
                AnmeldeInformation = new UebertragungCore.Benutzer()
            };

            // Proxy and QuellDatei start non-null, so ParameterGueltig and the proxy checks can
            // read them without null tests.
            Kommunikation = new FtpKommunikation
            {
                Proxy = new Proxy(),
                QuellDatei = new List<string>()
            };
        }
        #endregion

        #region Interfacemethoden/-properties
        /// <summary>
        /// Die Datei(en) auf den FTP-Server übertragen.
        /// </summary>
        public bool UebertrageDatei(out string err)
        {
            // Returns true only when every file in QuellDatei was uploaded; on false, err holds
            // the message of the first failing step. Validation runs with the source file checks
            // enabled and before any proxy change, so invalid settings leave the system proxy
            // untouched.
            if (!ParameterGueltig(true, out err))
                return false;

            var uebertragungCore = new UebertragungCore();

            // Proxy global deaktivieren
            if (!Kommunikation.Proxy.UeberProxy && Kommunikation.Proxy.ProxyDeaktivieren)
                if (!uebertragungCore.ProxyDeaktivieren(out err))
                    return false;

            // Stays null when ConnectToServer fails, because that method assigns the client only
            // after a successful login; FtpCleanUp handles the null case.
            Rebex.Net.Ftp ftp = null;

            // Zum FTP-Server verbinden
            if (!ConnectToServer(ref ftp, out err))
            {
                // Cleanup runs on every failure path so that a system proxy switched off above is
                // switched on again.
                FtpCleanUp(ftp, uebertragungCore);
                return false;
            }

            // Gibt es ein Unterverzeichnis, in das gewechselt werden soll?
            if (!WechsleInDasUnterverzeichnis(ftp, out err))
            {
                FtpCleanUp(ftp, uebertragungCore);
                return false;
            }

            // Datei(en) auf den Server übertragen
            if (!UebertrageDateienAufDenServer(ftp, out err))
            {
                // When the upload fails, the files this run placed on the server have already been
                // removed inside UebertrageDateienAufDenServer before this cleanup runs.
                FtpCleanUp(ftp, uebertragungCore);
                return false;
            }

            FtpCleanUp(ftp, uebertragungCore);

            return true;
        }

        /// <summary>
        /// Verbindung zum FTP-Server aufbauen od. Verzeichnisvorhandensein prüfen
        /// </summary>
        public bool TesteVerbindung(out string err)
        {
            // Same steps as UebertrageDatei without the upload: ParameterGueltig is called with
            // false, so an empty QuellDatei or missing local files do not fail the test. A true
            // result means connect, login and, if Verzeichnis is set, the directory change all
            // worked.
            err = string.Empty;

            if (!ParameterGueltig(false, out err))
                return false;

            var uebertragungCore = new UebertragungCore();

            // Proxy global deaktivieren
            if (!Kommunikation.Proxy.UeberProxy && Kommunikation.Proxy.ProxyDeaktivieren)
                if (!uebertragungCore.ProxyDeaktivieren(out err))
                    return false;

            Rebex.Net.Ftp ftp = null;

            // Zum FTP-Server verbinden
            if (!ConnectToServer(ref ftp, out err))
            {
                FtpCleanUp(ftp, uebertragungCore);
                return false;
            }

            // Gibt es ein Unterverzeichnis, in das gewechselt werden soll?
            if (!WechsleInDasUnterverzeichnis(ftp, out err))
            {
                FtpCleanUp(ftp, uebertragungCore);
                return false;
            }

            FtpCleanUp(ftp, uebertragungCore);

            return true;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Uploads the files in list order into the current remote directory, using only each local
        /// file name as the remote name, so sources with the same file name in different folders
        /// share one remote name. With UebertragungMitTemporaeremNamen, "C:\out\a.xml" is put as
        /// "a.xml.tmp", an existing "a.xml" is deleted, and "a.xml.tmp" is renamed to "a.xml". Any
        /// failure stops the loop, rolls back indexes 0 to i and returns false.
        /// </summary>
        private bool UebertrageDateienAufDenServer(Rebex.Net.Ftp ftp, out string err)
        {
            err = string.Empty;

            for (var i = 0; i < Kommunikation.QuellDatei.Count; i++)
            {
                var zielDateiName = Path.GetFileName(Kommunikation.QuellDatei[i]);
                var zielDateiNameTemp = Einstellungen.UebertragungMitTemporaeremNamen
                    ? zielDateiName + ".tmp"
                    : zielDateiName;

                // Übertrage die Datei mit einem temporären Namen auf den Server
                try
                {
                    // Without temporary names the file is written straight to its final name.
                    ftp.PutFile(Kommunikation.QuellDatei[i], zielDateiNameTemp);
                }
                catch (Exception e)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" übertragen werden! {2}",
                         Path.GetFileName(Kommunikation.QuellDatei[i]), zielDateiName, e.Message);

                    // Index i is passed so the rollback also covers the file that just failed,
                    // which may be partly written.
                    LoescheBereitsUebertrageneDateien(ftp, i);

                    return false;
                }

                // Without temporary names there is nothing left to delete or rename for this file.
                if (!Einstellungen.UebertragungMitTemporaeremNamen)
                    continue;

                // Die Datei mit dem Originalnamen existiert schon? -> löschen
                try
                {
                    // The old file is deleted before the rename so the rename target no longer
                    // exists when the temporary file takes its name.
                    if (ftp.FileExists(zielDateiName))
                    {
                        ftp.DeleteFile(zielDateiName);
                    }
                }
                catch (Exception e)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden! {1}",
                        zielDateiName, e.Message);

                    LoescheBereitsUebertrageneDateien(ftp, i);

                    return false;
                }

                // Umbenennen der Datei mit dem temporären Namen
                try
                {
                    ftp.Rename(zielDateiNameTemp, zielDateiName);
                }
                catch (Exception e)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht in \"{1}\" umbenannt werden! {2}",
                                        zielDateiNameTemp, zielDateiName, e.Message);

                    LoescheBereitsUebertrageneDateien(ftp, i);

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the settings in a fixed order and reports only the first problem found. Port and
        /// Timeout must be at least 2, and the attempt count at least 1. When
        /// AuthentifizierungNotwendig is true, both the user name and the plain password must be
        /// non-empty. With uebertrageDatei false the method stops before the source file checks,
        /// which is how TesteVerbindung skips them.
        /// </summary>
        private bool ParameterGueltig(bool uebertrageDatei, out string err)
        {
            err = string.Empty;

            if (string.IsNullOrEmpty(Einstellungen.Server))
            {
                err = "Der Server wurde nicht angegeben!";
                return false;
            }

            if (Einstellungen.Port <= 1)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Serveranschlussnummer (Port) enthält den ungütligen Wert \"{0}\"!", Einstellungen.Port);
                return false;
            }

            if (Einstellungen.Timeout <= 1)
            {
                err = string.Format(StringHelper.FormatProvider, "Das Servertimeout enthält den ungütligen Wert \"{0}\"!", Einstellungen.Timeout);
                return false;
            }

            if (Einstellungen.VerbindungsSendeVersuche < 1)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Anzahl der Verbindungs-/Sendeversuche enthält den ungütligen Wert \"{0}\"!", Einstellungen.VerbindungsSendeVersuche);
                return false;
            }

            // AuthentifizierungNotwendig becomes true as soon as either the user name or the
            // stored password is set, so supplying only one of them fails one of these two checks.
            if (Einstellungen.AuthentifizierungNotwendig() && string.IsNullOrEmpty(Einstellungen.AnmeldeInformation.Benutzername))
            {
                err = "Der Benutzername für die AuthentifizierungNotwendig wurde nicht angegeben!";
                return false;
            }

            if (Einstellungen.AuthentifizierungNotwendig() && string.IsNullOrEmpty(Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt))
            {
                err = "Das Kennwort für die AuthentifizierungNotwendig wurde nicht angegeben!";
                return false;
            }

            if (!uebertrageDatei)
                return true;

            if (Kommunikation.QuellDatei.Count < 1)
            {
                err = "Die Quelldatei(en) wurde(n) nicht angegeben!";
                return false;
            }

            // The Where filter yields missing files lazily and the loop body returns on the first
            // one; with ["a", "b", "c"] where b and c are missing, only b is reported.
            foreach (var datei in Kommunikation.QuellDatei.Where(datei => !File.Exists(datei)))
            {
                err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", datei);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a new client, applies optional logging and proxy settings, connects with retries,
        /// then sets the transfer type and mode and logs in. The client is handed to the caller
        /// through ftp only after login succeeds. On any earlier failure ftp keeps its incoming
        /// value and err describes the cause.
        /// </summary>
        private bool ConnectToServer(ref Rebex.Net.Ftp ftp, out string err)
        {
            var aftp = new Rebex.Net.Ftp();

            // A log file that cannot be opened is ignored, and the connection continues without
            // logging.
            if (!string.IsNullOrEmpty(Einstellungen.ProtokollDatei))
            {
                try
                {
                    //set the log file to use
                    aftp.LogWriter = new FileLogWriter(Einstellungen.ProtokollDatei, LogLevel.Info);
                }
                catch
                {
                }
            }

            // Zum Proxy verbinden
            if (Kommunikation.Proxy.UeberProxy)
            {
                // Maps the configured proxy type to a Rebex proxy type, and any value without a
                // case falls back to HttpConnect. The blocks below then set host, port and
                // credentials according to the chosen Rebex type, and any exception while doing so
                // is reported as a proxy setup error.
                try
                {
                    // Proxy-Typ konvertieren
                    switch (Kommunikation.Proxy.ProxyTyp)
                    {
                        case Proxy.ProxyTypEnum.Http11:
                            aftp.Proxy.ProxyType = FtpProxyType.FtpUser;
                            break;
                        case Proxy.ProxyTypEnum.Http11Tunneling:
                            aftp.Proxy.ProxyType = FtpProxyType.FtpOpen;
                            break;
                        case Proxy.ProxyTypEnum.Http10:
                            aftp.Proxy.ProxyType = FtpProxyType.FtpSite;
                            break;
                        case Proxy.ProxyTypEnum.Http10Tunneling:
                            aftp.Proxy.ProxyType = FtpProxyType.FtpDoubleLogin;
                            break;
                        case Proxy.ProxyTypEnum.Socks4:
                            aftp.Proxy.ProxyType = FtpProxyType.Socks4;
                            break;
                        case Proxy.ProxyTypEnum.Socks4A:
                            aftp.Proxy.ProxyType = FtpProxyType.Socks4a;
                            break;
                        case Proxy.ProxyTypEnum.Socks5:
                            aftp.Proxy.ProxyType = FtpProxyType.Socks5;
                            break;
                        default:
                            aftp.Proxy.ProxyType = FtpProxyType.HttpConnect;
                            break;
                    }

                    // FTP-Proxy
                    if (aftp.Proxy.ProxyType == FtpProxyType.FtpUser ||
                        aftp.Proxy.ProxyType == FtpProxyType.FtpOpen ||
                        aftp.Proxy.ProxyType == FtpProxyType.FtpSite ||
                        aftp.Proxy.ProxyType == FtpProxyType.FtpDoubleLogin)
                    {
                        aftp.Proxy.Host = Kommunikation.Proxy.Server.Unverschluesselt;
                        aftp.Proxy.Port = Kommunikation.Proxy.Port;
                        aftp.Proxy.UserName = Kommunikation.Proxy.AnmeldeInformation.Benutzername;
                        aftp.Proxy.Password = Kommunikation.Proxy.AnmeldeInformation.Kennwort.Unverschluesselt;
                    }

                    // Socks4/4a/5 Proxy
                    if (aftp.Proxy.ProxyType == FtpProxyType.Socks4 ||
                        aftp.Proxy.ProxyType == FtpProxyType.Socks4a ||
                        aftp.Proxy.ProxyType == FtpProxyType.Socks5)
                    {
                        // SOCKS proxies receive host, port and user name but no password.
                        aftp.Proxy.Host = Kommunikation.Proxy.Server.Unverschluesselt;
                        aftp.Proxy.Port = Kommunikation.Proxy.Port;
                        aftp.Proxy.UserName = Kommunikation.Proxy.AnmeldeInformation.Benutzername;
                    }

                    // HTTP Proxy
                    if (aftp.Proxy.ProxyType == FtpProxyType.HttpConnect)
                    {
                        // None und UsernamePassword
                        if (Kommunikation.Proxy.ProxyAuthentifizierungsMethode == Proxy.ProxyAuthentifizierungsMethodeEnum.Keine ||
                            Kommunikation.Proxy.ProxyAuthentifizierungsMethode == Proxy.ProxyAuthentifizierungsMethodeEnum.UsernamePassword)
                        {
                            // "No authentication" and user name/password both use Basic with the
                            // stored proxy credentials.
                            aftp.Proxy.AuthenticationMethod = FtpProxyAuthentication.Basic;
                            aftp.Proxy.Host = Kommunikation.Proxy.Server.Unverschluesselt;
                            aftp.Proxy.Port = Kommunikation.Proxy.Port;
                            aftp.Proxy.UserName = Kommunikation.Proxy.AnmeldeInformation.Benutzername;
                            aftp.Proxy.Password = Kommunikation.Proxy.AnmeldeInformation.Kennwort.Unverschluesselt;
                        }
                    }

                    // HTTP Proxy
                    if (aftp.Proxy.ProxyType == FtpProxyType.HttpConnect &&
                        Kommunikation.Proxy.ProxyAuthentifizierungsMethode == Proxy.ProxyAuthentifizierungsMethodeEnum.Kerberos)
                    {
                        // The Kerberos setting selects NTLM, and GssApi below selects Negotiate;
                        // neither branch sets a user name or password.
                        aftp.Proxy.AuthenticationMethod = FtpProxyAuthentication.Ntlm;
                        aftp.Proxy.Host = Kommunikation.Proxy.Server.Unverschluesselt;
                        aftp.Proxy.Port = Kommunikation.Proxy.Port;
                    }

                    // HTTP Proxy
                    if (aftp.Proxy.ProxyType == FtpProxyType.HttpConnect &&
                        Kommunikation.Proxy.ProxyAuthentifizierungsMethode == Proxy.ProxyAuthentifizierungsMethodeEnum.GssApi)
                    {
                        aftp.Proxy.AuthenticationMethod = FtpProxyAuthentication.Negotiate;
                        aftp.Proxy.Host = Kommunikation.Proxy.Server.Unverschluesselt;
                        aftp.Proxy.Port = Kommunikation.Proxy.Port;
                    }
                }
                catch (Exception e)
                {
                    err = string.Format(StringHelper.FormatProvider, "Das Einstellen der Proxyparameter ist nicht möglich! {0}", e.Message);
                    return false;
                }
            }

            // Counts failed attempts only. With 3 attempts, each failure increments the counter
            // and continue jumps to the while test, so after the third failure the counter is 3,
            // the loop ends with err set, and the method returns false. A success on the second
            // try breaks out with the counter at 1 and err emptied at the top of that pass.
            var sendeVersuch = 0;

            do
            {
                err = string.Empty;

                // Zum Server/Proxy verbinden
                try
                {
                    // The timeout setting is multiplied by 1000 before it is handed to the client,
                    // so the default 10 becomes 10000; it is reapplied on every attempt.
                    aftp.Timeout = Einstellungen.Timeout * 1000;
                    aftp.Connect(Einstellungen.Server, Einstellungen.Port);
                }
                catch (Exception e)
                {
                    sendeVersuch++;

                    // The message names the proxy as well when the connection goes through one.
                    err = !Kommunikation.Proxy.UeberProxy
                              ? string.Format(StringHelper.FormatProvider, "Das Verbinden mit dem Server \"{0}\" ist nicht möglich! {1}", Einstellungen.Server, e.Message)
                              : string.Format(StringHelper.FormatProvider, "Das Verbinden mit dem Server \"{0}\" über den Proxy \"{1}\" ist nicht möglich! {2}", Einstellungen.Server, Kommunikation.Proxy.Server.Verschluesselt, e.Message);

                    continue;
                }

                break;
            } while (sendeVersuch < Einstellungen.VerbindungsSendeVersuche);

            // Both conditions hold only when every attempt failed, because a successful pass
            // empties err before breaking.
            if (sendeVersuch >= Einstellungen.VerbindungsSendeVersuche && !string.IsNullOrEmpty(err))
                return false;

            // Transfer type and mode are set after connecting and before login; Passive is true
            // only for FtpModeEnum.Passiv.
            aftp.TransferType = FtpTransferType.Binary;
            aftp.Passive = Einstellungen.FtpMode == FtpEinstellungen.FtpModeEnum.Passiv;

            try
            {
                if (Einstellungen.AuthentifizierungNotwendig())
                {
                    aftp.Login(Einstellungen.AnmeldeInformation.Benutzername, Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt);
                }
                else
                {
                    // Without credentials the login is sent with an empty user name and password.
                    aftp.Login(string.Empty, string.Empty);
                }
            }
            catch (Exception e)
            {
                err = string.Format(StringHelper.FormatProvider, "Das Anmelden beim Server \"{0}\" ist nicht möglich! {1}", Einstellungen.Server, e.Message);
                return false;
            }

            // Adds these flags to the client's existing options; like the keep-alive value below,
            // they are set only after login succeeded and just before the client is returned.
            aftp.Options = aftp.Options |
                           FtpOptions.SshPath |
                           FtpOptions.DetectTransferMode;
            aftp.KeepAliveDuringTransferInterval = 0x78;

            ftp = aftp;

            return true;
        }

        /// <summary>
        /// Does nothing and succeeds when Verzeichnis is empty; otherwise a failing change is
        /// reported with the directory name. Uploads land in this directory because
        /// UebertrageDateienAufDenServer uses bare file names.
        /// </summary>
        private bool WechsleInDasUnterverzeichnis(Rebex.Net.Ftp ftp, out string err)
        {
            err = string.Empty;

            // Nur ausführen, wenn ein Subverzeichnis angegeben wurde
            if (string.IsNullOrEmpty(Einstellungen.Verzeichnis))
                return true;

            try
            {
                ftp.ChangeDirectory(Einstellungen.Verzeichnis);
            }
            catch (Exception e)
            {
                err = string.Format(StringHelper.FormatProvider, "In das Verzeichnis \"{0}\" kann nicht gewechselt werden! {1}", Einstellungen.Verzeichnis, e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes from the server what uploads 0 to index may have created, swallowing every error
        /// so the message already in err is kept. Without temporary names the temporary name equals
        /// the final name, so the first delete removes the uploaded file. With temporary names both
        /// "x.tmp" and "x" are removed.
        /// </summary>
        private void LoescheBereitsUebertrageneDateien(Rebex.Net.Ftp ftp, int index)
        {
            for (var i = 0; i <= index; i++)
            {
                var zielDateiName = Path.GetFileName(Kommunikation.QuellDatei[i]);
                var zielDateiNameTemp = Einstellungen.UebertragungMitTemporaeremNamen
                    ? zielDateiName + ".tmp"
                    : zielDateiName;

                try
                {
                    if (ftp.FileExists(zielDateiNameTemp))
                    {
                        try
                        {
                            ftp.DeleteFile(zielDateiNameTemp);
                        }
                        catch
                        {
                        }
                    }

                    if (Einstellungen.UebertragungMitTemporaeremNamen && ftp.FileExists(zielDateiName))
                    {
                        try
                        {
                            ftp.DeleteFile(zielDateiName);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Switches the system proxy back on under the same condition used to switch it off,
        /// ignoring the result. It then disconnects the client only if it exists and is still
        /// connected; a null client is normal after a failed connect.
        /// </summary>
        private void FtpCleanUp(Rebex.Net.Ftp ftp, UebertragungCore uebertragungCore)
        {
            // Proxy global aktivieren
            if (!Kommunikation.Proxy.UeberProxy && Kommunikation.Proxy.ProxyDeaktivieren)
            {
                string err;
                uebertragungCore.ProxyAktivieren(out err);
            }

            if (ftp == null)
                return;

            if (ftp.State == FtpState.Disconnected)
                return;

            ftp.Disconnect();
        }
        #endregion

        /// <summary>
        /// Serializable settings object; its values are checked by ParameterGueltig on each call,
        /// not when they are set.
        /// </summary>
        [Serializable]
        public class FtpEinstellungen
        {
            #region Enums
            /// <summary>
            /// In ConnectToServer, Passiv sets the client's Passive flag to true and Aktiv sets it
            /// to false.
            /// </summary>
            public enum FtpModeEnum
            {
                Passiv,
                Aktiv
            }
            #endregion

            #region Methoden
            /// <summary>
            /// True when a user name or the stored encrypted password is present. ConnectToServer
            /// then logs in with the stored credentials, and otherwise with empty strings.
            /// </summary>
            public bool AuthentifizierungNotwendig()
            {
                return !string.IsNullOrEmpty(AnmeldeInformation.Benutzername) ||
                       !string.IsNullOrEmpty(AnmeldeInformation.Kennwort.Verschluesselt);
            }
            #endregion

            #region Properties
            public UebertragungCore.Benutzer AnmeldeInformation { get; set; }
            public string Server { get; set; }
            public int Timeout { get; set; }
            public int Port { get; set; }
            public int VerbindungsSendeVersuche { get; set; }
            public FtpModeEnum FtpMode { get; set; }
            public string Verzeichnis { get; set; }
            public int KillTime { get; set; }
            public Boolean UebertragungMitTemporaeremNamen { get; set; }
            public string ProtokollDatei { get; set; }
            #endregion
        }

        /// <summary>
        /// Serializable holder for the proxy settings and the local source paths.
        /// </summary>
        [Serializable]
        public class FtpKommunikation
        {
            #region Properties
            public Proxy Proxy { get; set; }
            /// <summary>
            /// Local file paths; each must exist before an upload, and only the file name part
            /// becomes the remote name.
            /// </summary>
            public List<string> QuellDatei;
            #endregion
        }
    }
}
