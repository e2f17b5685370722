/*
 * Loads and saves the FTP, SMTP, HTTP and HTTPS proxy settings through a Konfiguration object,
 * which does the key reads and writes in the PROXY section of a configuration file. GetProxy first
 * settles which file to use: a given path, or the current file with an older file as fallback. It
 * then reads the USEALLPROXY switch and, for each protocol, a set of keys prefixed with the
 * protocol name. Values that are not Base64-encrypted or not in normalised form raise a shared
 * flag, and GetProxyEinstellung then writes that protocol's values straight back. SetProxy writes
 * the four Proxy objects to the same keys.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Marked serializable; only the Konfiguration reference is excluded, so the path, the flag and
    /// the four Proxy objects are part of a serialized instance.
    /// </summary>
    [Serializable]
    public class ProxyKonfiguration
    {
        #region Variables
        /// <summary>
        /// Excluded from serialization, so in a deserialized instance this reference is null and
        /// any read, write or path lookup through it would fail.
        /// </summary>
        [NonSerialized]
        private readonly Konfiguration _konfiguration;

        /// <summary>
        /// Path stored by GetKonfigurationsdatei or SetProxy; while it is null or empty, the
        /// Konfigurationsdatei property computes a default path instead.
        /// </summary>
        private string _konfigurationsdatei;

        /// <summary>
        /// Raised in GetProxyEinstellung when a value read must be rewritten: it is not
        /// Base64-encrypted, or a type or authentication value was replaced. It is reset after the
        /// write-back, so each protocol's rewrite covers only its own values.
        /// </summary>
        private bool DateiAktualisieren { get; set; }
        #endregion

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ProxyKonfiguration(Konfiguration konfiguration)
        {
            // Kept for all file access and for the directories from which the default paths are
            // built.
            _konfiguration = konfiguration;
            // All four protocol proxies start as empty Proxy objects, so the properties are not
            // null before GetProxy has run.
            FtpProxy = new Proxy();
            SmtpProxy = new Proxy();
            HttpProxy = new Proxy();
            HttpsProxy = new Proxy();
        }

        /// <summary>
        /// Property der Pfad zur aktuellen Konfigurationsdatei
        /// </summary>
        private string Konfigurationsdatei
        {
            get
            {
                // With no stored path, builds a fixed file name in ClientSystemVerzeichnis, or in
                // SystemVerzeichnis when the client directory is null or empty. Once a path has
                // been stored, that path is returned instead.
                return string.IsNullOrEmpty(_konfigurationsdatei) ?
                    Path.Combine(!string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis : _konfiguration.SystemVerzeichnis, "Proxy.???") : _konfigurationsdatei;
            }

            set
            {
                _konfigurationsdatei = value;
            }
        }

        /// <summary>
        /// Property der Pfad zur alten Konfigurationsdatei
        /// </summary>
        private string KonfigurationsdateiAlt
        {
            get
            {
                // Uses the same directory choice as Konfigurationsdatei but with the older file
                // name; it is used only as a read fallback in GetKonfigurationsdatei.
                return Path.Combine(!string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis : _konfiguration.SystemVerzeichnis, "Stamm.???");
            }
        }

        /// <summary>
        /// Property die alles Protokolle mit den gleichem Proxy versorgt
        /// </summary>
        public bool ProxyEinstellungFuerAlle { get; set; }

        /// <summary>
        /// Property für die Einstellungen zu FTP Proxy
        /// </summary>
        public Proxy FtpProxy { get; set; }

        /// <summary>
        /// Property für die Einstellungen zu Smtp Proxy
        /// </summary>
        public Proxy SmtpProxy { get; set; }

        /// <summary>
        /// Property für die Einstellungen HTTP Proxy
        /// </summary>
        public Proxy HttpProxy { get; set; }

        /// <summary>
        /// Property für die Einstellungen HTTPS Proxy
        /// </summary>
        public Proxy HttpsProxy { get; set; }

        #region Methoden

        #region Get

        /// <summary>
        /// Methode um die Proxy-Konfiguration aus einer Datei zu lesen
        /// </summary>
        /// <param name="err">Fehler beim lesen</param>
        public bool GetProxy(out string err)
        {
            // An empty path makes GetKonfigurationsdatei use the stored or default file, with the
            // older file as fallback.
            return GetProxy(string.Empty, out err);
        }

        /// <summary>
        /// Methode um die Proxy-Konfiguration aus einer Datei zu lesen
        /// </summary>
        /// <param name="konfigurationsdatei">Pfad zur Konfigurationsdatei</param>
        /// <param name="err">Fehler beim lesen</param>
        public bool GetProxy(string konfigurationsdatei, out string err)
        {

            // Settles Konfigurationsdatei first, since every following read goes to that path.
            if (!GetKonfigurationsdatei(konfigurationsdatei, out err))
            {
                return false;
            }

            // A non-empty err is the only read failure signal here; GetErr builds the returned
            // message from the file path and that error.
            ProxyEinstellungFuerAlle = _konfiguration.LeseWertBool(Konfigurationsdatei, "PROXY", "USEALLPROXY", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // Loops over all enum members. With the all-protocol switch on, only the first pass
            // runs and it reads the HTTP keys. Otherwise each protocol reads with its own prefix,
            // e.g. Ftp becomes FTP and reads FTPSERVER, FTPPORT and so on.
            foreach (Proxy.ProxyProtokollEnum art in Enum.GetValues(typeof(Proxy.ProxyProtokollEnum)))
            {
                var proxyProtokoll = art.ToString().ToUpper(CultureInfo.InvariantCulture);

                if (ProxyEinstellungFuerAlle)
                {
                    proxyProtokoll = "HTTP";
                }
                else
                {
                    // Enum members other than Ftp, Http, Https and Smtp are skipped.
                    if (art != Proxy.ProxyProtokollEnum.Ftp && art != Proxy.ProxyProtokollEnum.Http && art != Proxy.ProxyProtokollEnum.Https && art != Proxy.ProxyProtokollEnum.Smtp)
                    {
                        continue;
                    }
                }

                // ProxyTyp starts as Undefiniert; GetProxyEinstellung keeps that for HTTP and
                // HTTPS and replaces it for SMTP and FTP. USE<prefix>PROXY, e.g. USEHTTPPROXY,
                // decides whether the proxy is used.
                var proxy = new Proxy { ProxyTyp = Proxy.ProxyTypEnum.Undefiniert, UeberProxy = _konfiguration.LeseWertBool(Konfigurationsdatei, "PROXY", "USE" + proxyProtokoll + "PROXY", out err) };
                // Für Http-Verbindungen, können Proxys auch deaktiviert werden, aber weiterhin verwendet werden
                if (art.Equals(Proxy.ProxyProtokollEnum.Http) && proxy.UeberProxy)
                {
                    proxy.ProxyDeaktivieren = false;
                }
                if (!string.IsNullOrEmpty(err))
                {
                    err = _konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }

                // Reads the remaining keys into this same object; any failure ends GetProxy with
                // false, and the properties filled so far stay as they are.
                if (!GetProxyEinstellung(proxyProtokoll, ref proxy, out err))
                {
                    err = _konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }

                // Each matching protocol property gets its own clone. With the switch on, the four
                // properties are therefore separate objects holding equal values, and changing one
                // leaves the others alone. For a proxy in use, ProxyDeaktivieren is cleared on the
                // copy.
                if (ProxyEinstellungFuerAlle || art.Equals(Proxy.ProxyProtokollEnum.Ftp))
                {
                    FtpProxy = CloneManager.Clone(proxy);
                    if (FtpProxy.UeberProxy)
                    {
                        FtpProxy.ProxyDeaktivieren = false;
                    }
                }
                if (ProxyEinstellungFuerAlle || art.Equals(Proxy.ProxyProtokollEnum.Http))
                {
                    HttpProxy = CloneManager.Clone(proxy);
                    if (HttpProxy.UeberProxy)
                    {
                        HttpProxy.ProxyDeaktivieren = false;
                    }
                }
                if (ProxyEinstellungFuerAlle || art.Equals(Proxy.ProxyProtokollEnum.Https))
                {
                    HttpsProxy = CloneManager.Clone(proxy);
                    if (HttpsProxy.UeberProxy)
                    {
                        HttpsProxy.ProxyDeaktivieren = false;
                    }
                }
                if (ProxyEinstellungFuerAlle || art.Equals(Proxy.ProxyProtokollEnum.Smtp))
                {
                    SmtpProxy = CloneManager.Clone(proxy);
                    if (SmtpProxy.UeberProxy)
                    {
                        SmtpProxy.ProxyDeaktivieren = false;
                    }
                }
                // With the switch on, the first pass has already filled all four properties, so
                // the loop ends.
                if (ProxyEinstellungFuerAlle)
                {
                    break;
                }
            }
            return true;
        }


        /// <summary>
        /// Methode um die Proxy-Konfiguration des aktuell gültigen Protokolls zu lesen
        /// </summary>
        /// <param name="protokoll">Gültiges Protokoll</param>
        /// <param name="proxy">Proxy-Konfiguration</param>
        /// <param name="err">Fehler beim lesen</param>
        private bool GetProxyEinstellung(string protokoll, ref Proxy proxy, out string err)
        {
            // Server and password are read into Verschluesselt. If the stored text is not
            // Base64-encrypted, the flag is raised so the value is written back through the same
            // property.
            proxy.Server.Verschluesselt = _konfiguration.LeseWert(Konfigurationsdatei, "PROXY", (protokoll + "SERVER"), out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            DateiAktualisieren |= !proxy.Server.IsBase64Verschluesselt;

            proxy.Port = _konfiguration.LeseWertInt(Konfigurationsdatei, "PROXY", (protokoll + "PORT"), out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            proxy.AnmeldeInformation.Benutzername = _konfiguration.LeseWert(Konfigurationsdatei, "PROXY", (protokoll + "UID"), out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            proxy.AnmeldeInformation.Kennwort.Verschluesselt = _konfiguration.LeseWert(Konfigurationsdatei, "PROXY", (protokoll + "PWD"), out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            DateiAktualisieren |= !proxy.AnmeldeInformation.Kennwort.IsBase64Verschluesselt;

            // The stored type is checked per protocol. HTTP and HTTPS always end as Undefiniert.
            // SMTP and FTP replace Undefiniert with a default and reject types outside their
            // allowed list. Example: SMTPTYPE stored as Undefiniert becomes SystemSettingsDirekt
            // and marks the file for rewriting.
            var type = _konfiguration.LeseWertInt(Konfigurationsdatei, "PROXY", (protokoll + "TYPE"), out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            // For HTTP and HTTPS, a stored type other than Undefiniert is dropped and the file is
            // marked for rewriting.
            if (string.Compare(protokoll, "HTTP", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(protokoll, "HTTPS", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (type != (int)Proxy.ProxyTypEnum.Undefiniert)
                {
                    DateiAktualisieren = true;
                }
                proxy.ProxyTyp = Proxy.ProxyTypEnum.Undefiniert;
            }
            else if (string.Compare(protokoll, "SMTP", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (type == (int)Proxy.ProxyTypEnum.Undefiniert)
                {
                    type = (int)Proxy.ProxyTypEnum.SystemSettingsDirekt;
                    DateiAktualisieren = true;
                }

                // Only three types are valid for SMTP; anything else fails the whole read with a
                // message naming the value and the key, e.g. SMTPTYPE.
                if (type != (int)Proxy.ProxyTypEnum.SystemSettingsDirekt && type != (int)Proxy.ProxyTypEnum.SystemSettingsIndirekt && type != (int)Proxy.ProxyTypEnum.ManuelleEinstellung)
                {
                    err = string.Format(StringHelper.FormatProvider, "Der Wert \"{0}\" für den Proxy-Typ in Schlüssel \"{1}\" ist ungültig!", type, protokoll + "TYPE");
                    return false;
                }
                proxy.ProxyTyp = (Proxy.ProxyTypEnum)type;
            }
            else if (string.Compare(protokoll, "FTP", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (type == (int)Proxy.ProxyTypEnum.Undefiniert)
                {
                    type = (int)Proxy.ProxyTypEnum.SystemSettingsManuell;
                    DateiAktualisieren = true;
                }
                // FTP accepts nine types; an invalid value stops reading with the same message
                // format as SMTP.
                if (type != (int)Proxy.ProxyTypEnum.UserSiteDirekt && type != (int)Proxy.ProxyTypEnum.UserSiteIndirekt && type != (int)Proxy.ProxyTypEnum.UserPasvDirekt && type != (int)Proxy.ProxyTypEnum.UserPasvIndirekt && type != (int)Proxy.ProxyTypEnum.SystemSettingsManuell && type != (int)Proxy.ProxyTypEnum.SystemSettingsUser && type != (int)Proxy.ProxyTypEnum.SystemSettingsIE && type != (int)Proxy.ProxyTypEnum.SystemSettingsPassiv && type != (int)Proxy.ProxyTypEnum.ManuelleEinstellungFtp)
                {
                    err = string.Format(StringHelper.FormatProvider, "Der Wert \"{0}\" für den Proxy-Typ in Schlüssel \"{1}\" ist ungültig!", type, protokoll + "TYPE");
                    return false;
                }
                proxy.ProxyTyp = (Proxy.ProxyTypEnum)type;
            }

            // HTTP, HTTPS and FTP keep one of four accepted methods and reject any other value.
            // SMTP never keeps a method: a stored value other than Undefiniert is reset and marked
            // for rewriting.
            var authentifizierung = _konfiguration.LeseWertInt(Konfigurationsdatei, "PROXY", (protokoll + "AUTHMETHOD"), out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            if (string.Compare(protokoll, "HTTP", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(protokoll, "HTTPS", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(protokoll, "FTP", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (authentifizierung != (int)Proxy.ProxyAuthentifizierungsMethodeEnum.Undefiniert && authentifizierung != (int)Proxy.ProxyAuthentifizierungsMethodeEnum.KeineAuthentifizierung && authentifizierung != (int)Proxy.ProxyAuthentifizierungsMethodeEnum.MitAuthentifizierungRFC1945 && authentifizierung != (int)Proxy.ProxyAuthentifizierungsMethodeEnum.NTLMAuthentifizierung)
                {
                    err = string.Format(StringHelper.FormatProvider, "Der Wert \"{0}\" für die Proxy-AuthentifizierungNotwendig in Schlüssel \"{1}\" ist ungültig!", authentifizierung, protokoll + "AUTHMETHOD");
                    return false;
                }
                proxy.ProxyAuthentifizierungsMethode = (Proxy.ProxyAuthentifizierungsMethodeEnum)authentifizierung;
            }
            else if (string.Compare(protokoll, "SMTP", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (authentifizierung != (int)Proxy.ProxyAuthentifizierungsMethodeEnum.Undefiniert)
                {
                    DateiAktualisieren = true;
                }
                proxy.ProxyAuthentifizierungsMethode = Proxy.ProxyAuthentifizierungsMethodeEnum.Undefiniert;
            }

            // Read for every protocol prefix, including SMTP.
            proxy.ProxyDeaktivieren = _konfiguration.LeseWertBool(Konfigurationsdatei, "PROXY", (protokoll + "OSPROXYDEAKTIVIEREN"), out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // Without a pending change, the file is left untouched.
            if (!DateiAktualisieren)
            {
                return true;
            }

            // Writes this protocol's values back as they now stand in proxy. The write result and
            // err2 are not passed on, so the read still returns true.
            string err2;
            SetProxyEinstellung(protokoll, proxy, out err2);
            // Reset here so the next protocol starts without a pending rewrite, since the flag is
            // otherwise only ever OR-ed.
            DateiAktualisieren = false;
            return true;
        }

        /// <summary>
        /// Methode um die aktuell zu verwendende Konfigurationsdatei zu ermitteln.
        /// </summary>
        /// <param name="konfigurationsdatei">Pfad zur Konfigurationsdatei</param>
        /// <param name="err">Fehler</param>
        private bool GetKonfigurationsdatei(string konfigurationsdatei, out string err)
        {
            // Starts empty, since callers treat an empty err as success.
            err = string.Empty;
            if (!string.IsNullOrEmpty(konfigurationsdatei))
            {
                //Es wurde eine Datei übergeben
                var kfgDatei = konfigurationsdatei;
                // KonfigurationsdateiExistiert takes the path by ref and may change it. The path
                // it leaves is both the one stored and the one named in the error.
                if (!_konfiguration.KonfigurationsdateiExistiert(ref kfgDatei, Konfiguration.ZugriffEnum.Lesen))
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", kfgDatei);
                    return false;
                }
                Konfigurationsdatei = kfgDatei;
            }
            else
            {
                //Ohne Übergabe der Datei wird geprüft, ob es die aktuell zu verwendene Datei und die alte Datei (Parameter - USEPCONFIG) auch existieren
                var kfgDatei = Konfigurationsdatei;
                var kfgDateiAlt = KonfigurationsdateiAlt;
                // Fails only when neither the current nor the older file passes the read check; if
                // the first check succeeds, the older file is not checked. Afterwards the current
                // path is used, unless the check left it empty, in which case the older path is
                // taken.
                if (!_konfiguration.KonfigurationsdateiExistiert(ref kfgDatei, Konfiguration.ZugriffEnum.Lesen) && !_konfiguration.KonfigurationsdateiExistiert(ref kfgDateiAlt, Konfiguration.ZugriffEnum.Lesen))
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", kfgDatei);
                    return false;
                }

                // Wenn eine neue Konfiguration gefunden wurde, continue...
                Konfigurationsdatei = string.IsNullOrEmpty(kfgDatei) ? kfgDateiAlt : kfgDatei;
            }
            return true;
        }

        #endregion

        #region Set

        /// <summary>
        /// Methode um die Proxy-Konfiguration in die Datei zu schreiben
        /// </summary>
        public bool SetProxy(out string err)
        {
            //das Verzeichnis, das System und auch der Konfigurationspfad müssen vorhanden sein.
            var konfigDatei = Konfigurationsdatei;
            // Writing needs write access to the current or default file, with no fallback to the
            // older file. The checked path is stored and used for all writes below.
            if (!_konfiguration.KonfigurationsdateiExistiert(ref konfigDatei, Konfiguration.ZugriffEnum.Schreiben))
            {
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", konfigDatei);
                return false;
            }
            Konfigurationsdatei = konfigDatei;

            // USEALLPROXY is written before any protocol keys.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "PROXY", "USEALLPROXY", ProxyEinstellungFuerAlle, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // Only the four protocols are written, in enum order.
            foreach (var art in Enum.GetValues(typeof(Proxy.ProxyProtokollEnum)).Cast<Proxy.ProxyProtokollEnum>().Where(uebertragungsArt => uebertragungsArt == Proxy.ProxyProtokollEnum.Ftp || uebertragungsArt == Proxy.ProxyProtokollEnum.Http || uebertragungsArt == Proxy.ProxyProtokollEnum.Https || uebertragungsArt == Proxy.ProxyProtokollEnum.Smtp))
            {
                // With the switch on, HttpProxy's values are written under all four prefixes, so
                // every prefix's keys in the file hold the same settings.
                if (ProxyEinstellungFuerAlle)
                {
                    if (!SetProxyEinstellung(art.ToString().ToUpper(CultureInfo.InvariantCulture), HttpProxy, out err))
                    {
                        err = _konfiguration.SetErr(Konfigurationsdatei, err);
                        return false;
                    }
                    continue;
                }

                // Without the switch, each protocol writes a clone of its own property.
                Proxy proxy = null;
                switch (art)
                {
                    case Proxy.ProxyProtokollEnum.Ftp:
                        proxy = CloneManager.Clone(FtpProxy);
                        break;
                    case Proxy.ProxyProtokollEnum.Http:
                        proxy = CloneManager.Clone(HttpProxy);
                        break;
                    case Proxy.ProxyProtokollEnum.Https:
                        proxy = CloneManager.Clone(HttpsProxy);
                        break;
                    case Proxy.ProxyProtokollEnum.Smtp:
                        proxy = CloneManager.Clone(SmtpProxy);
                        break;
                }

                if (!SetProxyEinstellung(art.ToString().ToUpper(CultureInfo.InvariantCulture), proxy, out err))
                {
                    err = _konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Methode um die Konfiguration für ein gültiges Protokoll zu schreiben
        /// </summary>
        /// <param name="protokoll">Gültiges Protokoll</param>
        /// <param name="proxy">Proxy-Konfiguration</param>
        /// <param name="err">Fehler beim Schreiben</param>
        private bool SetProxyEinstellung(string protokoll, Proxy proxy, out string err)
        {
            // Writes eight keys under the protocol prefix, with the same names GetProxyEinstellung
            // reads, e.g. HTTPPORT for HTTP. The first failing write stops the rest and returns
            // its error through SetErr.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "PROXY", "USE" + protokoll + "PROXY", proxy.UeberProxy, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // Server and password are written from Verschluesselt, the same property they are read
            // into.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "PROXY", (protokoll + "SERVER"), proxy.Server.Verschluesselt, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "PROXY", (protokoll + "PORT"), proxy.Port, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "PROXY", (protokoll + "UID"), proxy.AnmeldeInformation.Benutzername, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "PROXY", (protokoll + "PWD"), proxy.AnmeldeInformation.Kennwort.Verschluesselt, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // Enums are stored as integers, which GetProxyEinstellung checks against the allowed
            // lists when reading them back.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "PROXY", (protokoll + "TYPE"), (int)proxy.ProxyTyp, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "PROXY", (protokoll + "AUTHMETHOD"), (int)proxy.ProxyAuthentifizierungsMethode, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "PROXY", (protokoll + "OSPROXYDEAKTIVIEREN"), proxy.ProxyDeaktivieren, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Methode um anhand der übergebenen Uri zu prüfen für ein Http oder Https Proxy zu setzen
        /// </summary>
        /// <param name="uriString">Uri oder Url in Form einer Zeichenkette</param>
        public Proxy GetHttpHttpsProxy(string uriString)
        {
            try
            {
                // new Uri throws for null or an unparseable string; the catch logs a warning and
                // falls through to HttpProxy.
                var uri = new Uri(uriString);
                return uri.Scheme == Uri.UriSchemeHttp ? HttpProxy : HttpsProxy;
            }
            catch (Exception ex)
            {
                _konfiguration.Logger.Warn("Das Schema der URL \"{0}\" kann nicht ermittelt werden. {1}", uriString, ex.Message);
            }
            return HttpProxy;

        }

        #endregion
    }
}
