using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Ostc-Konfiguration
    /// </summary>
	public class OstcKonfiguration
    {
        #region Felder

        /// <summary>
        /// Konfiguration
        /// </summary>
        private readonly Konfiguration _konfiguration;

        #endregion

        #region Konstruktor

        public OstcKonfiguration(Konfiguration konfiguration)
        {
            // The name and password holders and the message list are created here so they are
            // never null, even before any read or after a failed one.
            _konfiguration = konfiguration;
            Benutzername = new VerschlWort();
            Kennwort = new VerschlWort();
            OstcFehlerMeldungen = new List<OstcFehlerMeldung>();
        }

        #endregion

        #region Propertys
        /// <summary>
        /// TrustCenterId
        /// </summary>
        public string TrustCenterId { get; private set; }

        /// <summary>
        /// TrustCenterName
        /// </summary>
        public string TrustCenterName { get; private set; }

        /// <summary>
        /// Timeout in Sek.
        /// </summary>
        public int Timeout { get; private set; }

        /// <summary>
        /// Benutzername (verschlüsselt)
        /// </summary>
        public VerschlWort Benutzername { get; private set; }

        /// <summary>
        /// Kennwort (verschlüsselt)
        /// </summary>
        public VerschlWort Kennwort { get; private set; }

        /// <summary>
        /// Registrierungsid
        /// </summary>
        public string RegistrationId { get; private set; }

        /// <summary>
        /// Url für das Versenden des Antrags
        /// </summary>
        public string UrlAntragSenden { get; private set; }

        /// <summary>
        /// Port für das Versenden des Antrags
        /// </summary>
        public int PortAntragSenden { get; private set; }

        /// <summary>
        /// Ok wenn ssl für das Versenden des Antrags verwendet werden soll, ansonsten false
        /// Wenn in der Konfiguration KEIN Parameter angegegen ist wird der Port überwacht.
        /// Ist der Port 443 wird SSL verwendet!!
        /// Die Konfiguration legt aber fest ob SSL verwendet werden soll!!
        /// </summary>
        public bool SslAntragSenden { get; private set; }

        /// <summary>
        /// Url für das Bestaetigen des Antrags
        /// </summary>
        public string UrlAntragBestaetigen { get; private set; }

        /// <summary>
        /// Port für das Bestätigen des Antrags
        /// </summary>
        public int PortAntragBestaetigen { get; private set; }

        /// <summary>
        /// Ok wenn ssl für das Bestätigen des Antrags verwendet werden soll, ansonsten false
        /// Wenn in der Konfiguration KEIN Parameter angegegen ist wird der Port überwacht.
        /// Ist der Port 443 wird SSL verwendet!!
        /// Die Konfiguration legt aber fest ob SSL verwendet werden soll!!
        /// </summary>
        public bool SslAntragBestaetigen { get; private set; }

        /// <summary>
        /// Url für das Abholen der Zertifikate
        /// </summary>
        public string UrlZertifikatAbholen { get; private set; }

        /// <summary>
        /// Port für das Abholen der Zertifikate
        /// </summary>
        public int PortZertifikatAbholen { get; private set; }

        /// <summary>
        /// Ok wenn ssl für das Abholen der Zertfikate verwendet werden soll, ansonsten false
        /// Wenn in der Konfiguration KEIN Parameter angegegen ist wird der Port überwacht.
        /// Ist der Port 443 wird SSL verwendet!!
        /// Die Konfiguration legt aber fest ob SSL verwendet werden soll!!
        /// </summary>
        public bool SslZertifikatAbholen { get; private set; }

        /// <summary>
        /// Url für das Abholen der Annahmestellenzertifikate
        /// </summary>
        public string UrlAnnahmestellenAbholen { get; private set; }

        /// <summary>
        /// Port für das Abholen der Annahmestellenzertifikate
        /// </summary>
        public int PortAnnahmestellenAbholen { get; private set; }

        /// <summary>
        /// Ok wenn ssl für das Abholen der Annahmestellenzertifikate verwendet werden soll, ansonsten false
        /// Wenn in der Konfiguration KEIN Parameter angegegen ist wird der Port überwacht.
        /// Ist der Port 443 wird SSL verwendet!!
        /// Die Konfiguration legt aber fest ob SSL verwendet werden soll!!
        /// </summary>
        public bool SslAnnahmestellenAbholen { get; private set; }

        /// <summary>
        /// OstcFehlerMeldungen
        /// </summary>
        private List<OstcFehlerMeldung> OstcFehlerMeldungen { get; set; }

        /// <summary>
        /// Die OSTCAG.??? bzw. OSTCLE.??? Konfigurationsdatei
        /// </summary>
        private string Konfigurationsdatei
        {
            get
            {
                // Dvo reads OSTCAG, every other variant reads OSTCLE. The client system directory
                // wins over the system directory whenever it is non-empty; the same rule picks the
                // error file's folder.
                return _konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.Dvo
                           ? Path.Combine(
                               !string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis : _konfiguration.SystemVerzeichnis,
                               "OSTCAG.???") 
                           : Path.Combine(
                               !string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis : _konfiguration.SystemVerzeichnis,
                               "OSTCLE.???");
            }
        }

        /// <summary>
        /// Die OSTCERR.??? Konfigurationsdatei
        /// </summary>
        private string KonfigurationsdateiFehlerMeldungen
        {
            get { return Path.Combine(!string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis : _konfiguration.SystemVerzeichnis, "OSTCERR.???"); }
        }
        #endregion

        #region GetOstc
        /// <summary>
        /// Ostc Konfiguration lesen
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>true wenn Konfguration gelesen werden konnte, ansonsen false</returns>
        public bool GetOstc(string datei, out string err)
        {
            string cfgDatei;
            if (string.IsNullOrEmpty(datei))
            {
                cfgDatei = Konfigurationsdatei;
                // The check may replace cfgDatei through the ref parameter, so the name in the
                // message and the file read afterwards are the ones it settled on, not necessarily
                // the default path.
                if (!_konfiguration.KonfigurationsdateiExistiert(ref cfgDatei, Konfiguration.ZugriffEnum.Lesen))
                {
                    err = string.Format(StringHelper.FormatProvider,
                                        "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", cfgDatei);
                    return false;
                }
            }
            else
            {
                // An explicit path is only checked for existence, not passed through the
                // configuration lookup, so it is used exactly as given.
                if (!File.Exists(datei))
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", datei);
                    return false;
                }
                cfgDatei = datei;
            }


            // Every value is read in this fixed order and the first error stops the read;
            // properties set before the failing one keep their new values while later ones keep
            // their old ones, so the object can be half updated after a false return.
            TrustCenterId = _konfiguration.LeseWert(cfgDatei, "PARAM_OSTC", "TCBNIK", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }

            TrustCenterName = _konfiguration.LeseWert(cfgDatei, "PARAM_OSTC", "NAME", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }

            // Timeout is in seconds according to its property comment; no range check is made
            // here, so zero or a negative number is kept as read.
            Timeout = _konfiguration.LeseWertInt(cfgDatei, "PARAM_OSTC", "TIMEOUT", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }

            // The login name and password are stored in their encrypted form only; the same
            // instances created in the constructor are reused on every read.
            Benutzername.Verschluesselt = _konfiguration.LeseWert(cfgDatei, "PARAM_OSTC", "UID", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }

            Kennwort.Verschluesselt = _konfiguration.LeseWert(cfgDatei, "PARAM_OSTC", "PWD", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }

            RegistrationId = _konfiguration.LeseWert(cfgDatei, "PARAM_OSTC", "REGISTRATIONID", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }

            UrlAntragSenden = _konfiguration.LeseWert(cfgDatei, "PARAM_OSTC", "URL_ANTRAG_SENDEN", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }

            PortAntragSenden = _konfiguration.LeseWertInt(cfgDatei, "PARAM_OSTC", "PORT_ANTRAG_SENDEN", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }

            // The raw text is read first only to tell "not set" from a value; an empty entry falls
            // back to the port rule below, anything else is parsed again as a bool and a value
            // that does not parse fails the whole read.
            var ssl = _konfiguration.LeseWert(cfgDatei, "PARAM_OSTC", "SSL_ANTRAG_SENDEN", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }
            // Wenn keine Information existiert wird der Port überwacht (443 = SSL = true)
            if (string.IsNullOrEmpty(ssl))
                SslAntragSenden = PortAntragSenden == 443;
            else
            {
                SslAntragSenden = _konfiguration.LeseWertBool(cfgDatei, "PARAM_OSTC", "SSL_ANTRAG_SENDEN", out err);
                if (!string.IsNullOrEmpty(err))
                {
                    err = _konfiguration.GetErr(cfgDatei, err);
                    return false;
                }
            }

            UrlAntragBestaetigen = _konfiguration.LeseWert(cfgDatei, "PARAM_OSTC", "URL_ANTRAG_BESTAETIGEN", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }

            PortAntragBestaetigen = _konfiguration.LeseWertInt(cfgDatei, "PARAM_OSTC", "PORT_ANTRAG_BESTAETIGEN", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }

            ssl = _konfiguration.LeseWert(cfgDatei, "PARAM_OSTC", "SSL_ANTRAG_BESTAETIGEN", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }
            // Wenn keine Information existiert wird der Port überwacht (443 = SSL = true)
            if (string.IsNullOrEmpty(ssl))
                SslAntragBestaetigen = PortAntragBestaetigen == 443;
            else
            {
                SslAntragBestaetigen = _konfiguration.LeseWertBool(cfgDatei, "PARAM_OSTC", "SSL_ANTRAG_BESTAETIGEN", out err);
                if (!string.IsNullOrEmpty(err))
                {
                    err = _konfiguration.GetErr(cfgDatei, err);
                    return false;
                }
            }

            UrlZertifikatAbholen = _konfiguration.LeseWert(cfgDatei, "PARAM_OSTC", "URL_ZERTIFIKAT_ABHOLEN", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }

            PortZertifikatAbholen = _konfiguration.LeseWertInt(cfgDatei, "PARAM_OSTC", "PORT_ZERTIFIKAT_ABHOLEN", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }

            ssl = _konfiguration.LeseWert(cfgDatei, "PARAM_OSTC", "SSL_ZERTIFIKAT_ABHOLEN", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }
            // Wenn keine Information existiert wird der Port überwacht (443 = SSL = true)
            if (string.IsNullOrEmpty(ssl))
                SslZertifikatAbholen = PortZertifikatAbholen == 443;
            else
            {
                SslZertifikatAbholen = _konfiguration.LeseWertBool(cfgDatei, "PARAM_OSTC", "SSL_ZERTIFIKAT_ABHOLEN", out err);
                if (!string.IsNullOrEmpty(err))
                {
                    err = _konfiguration.GetErr(cfgDatei, err);
                    return false;
                }
            }

            UrlAnnahmestellenAbholen = _konfiguration.LeseWert(cfgDatei, "PARAM_OSTC", "URL_ANNAHMESTELLEN_ABHOLEN", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }

            PortAnnahmestellenAbholen = _konfiguration.LeseWertInt(cfgDatei, "PARAM_OSTC", "PORT_ANNAHMESTELLEN_ABHOLEN", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }

            ssl = _konfiguration.LeseWert(cfgDatei, "PARAM_OSTC", "SSL_ANNAHMESTELLEN_ABHOLEN", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }
            // Wenn keine Information existiert wird der Port überwacht (443 = SSL = true)
            if (string.IsNullOrEmpty(ssl))
                SslAnnahmestellenAbholen = PortAnnahmestellenAbholen == 443;
            else
            {
                SslAnnahmestellenAbholen = _konfiguration.LeseWertBool(cfgDatei, "PARAM_OSTC", "SSL_ANNAHMESTELLEN_ABHOLEN", out err);
                if (!string.IsNullOrEmpty(err))
                {
                    err = _konfiguration.GetErr(cfgDatei, err);
                    return false;
                }
            }

            // The error texts are read only after every setting has loaded; a failure in the
            // settings returns before this, so the message list stays as it was. The result of
            // this call becomes the result of the whole read.
            return LeseOstcFehlerMeldungen(string.Empty, out err);
        }

        #endregion

        #region LeseOstcFehlerMeldungen
        /// <summary>
        /// Liest Ostc Fehlermeldungen aus der Konfigurations-Datei 
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>true wenn die Fehlermeldungen gelesen werden konnten, ansonsen false</returns>
        public bool LeseOstcFehlerMeldungen(string datei, out string err)
        {
            string cfgDatei;
            if (string.IsNullOrEmpty(datei))
            {
                cfgDatei = KonfigurationsdateiFehlerMeldungen;
                if (!_konfiguration.KonfigurationsdateiExistiert(ref cfgDatei, Konfiguration.ZugriffEnum.Lesen))
                {
                    err = string.Format(StringHelper.FormatProvider,
                                        "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", cfgDatei);
                    return false;
                }
            }
            else
            {
                if (!File.Exists(datei))
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", datei);
                    return false;
                }
                cfgDatei = datei;

            }


            // Lesen der Fehlermeldungen
            var subEintraege = _konfiguration.GetAllChildrenFromParent(cfgDatei, "ERR", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(cfgDatei, err);
                return false;
            }
            foreach (var eintrag in subEintraege) // Je Fehlernummer 
            {
                var text = _konfiguration.LeseWert(cfgDatei, "ERR", eintrag, out err);
                if (!string.IsNullOrEmpty(err))
                {
                    err = _konfiguration.GetErr(cfgDatei, err);
                    return false;
                }
                var ostcFehlerMeldung = new OstcFehlerMeldung
                                            {
                                                Nummer = eintrag, Text = text
                                            };

                // Entries are appended, never cleared, so each successful call adds the full set
                // again; a failure partway through leaves the entries read so far in the list.
                OstcFehlerMeldungen.Add(ostcFehlerMeldung);
            }
            return true;
        }

        #endregion

        #region ErmittleFehlerBescheibung
        /// <summary>
        /// Ermittelt den zur Fehlernummer passenden Text, die Platzhalter werden mit den für die variante entsprechenden Werten ersetzt
        /// </summary>
        /// <param name="fehlerNummer">Fehlernummer</param>
        /// <param name="dakotaVariante">Dakota-Variante</param>
        /// <returns>Fehlertext</returns>
        public string ErmittleFehlerBescheibung(string fehlerNummer, Variante.DakotaVarianteEnum dakotaVariante)
        {
            // Returns the first message whose number matches ignoring case; duplicates from
            // repeated loads are harmless because the earliest one wins. Unknown numbers get the
            // fallback text below instead of null.
            foreach (var ret in
                OstcFehlerMeldungen
                    .Where(
                        ostcFehlerMeldung =>
                        string.Compare(ostcFehlerMeldung.Nummer, fehlerNummer, StringComparison.OrdinalIgnoreCase) == 0)
                    .Select(ostcFehlerMeldung => ostcFehlerMeldung.Text)
                    .Select(text => text.Replace("$BNIK", Variante.GetNameMitArtikelGrossDerId(dakotaVariante)))
                    .Select(
                        text =>
                        text.Replace("$ID",
                                     dakotaVariante == Variante.DakotaVarianteEnum.Dvo
                                         ? "Ihre"
                                         : "Ihr" + Variante.GetBezeichnungDerId(dakotaVariante))))
                return ret;

            // This fallback is also what callers see when no error texts were loaded at all.
            return string.Format(StringHelper.FormatProvider, "Die Beschreibung zu Fehlernummer \"{0}\" ist unbekannt!", fehlerNummer);
        }
        #endregion
    }
}
